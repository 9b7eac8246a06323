/*
 * Keeps a static handle to the live instance from Awake until OnDestroy and, on each SecretFound
 * call, increments the current player's secrets count.
 */
using UnityEngine;

public class AchievementCounter : MonoBehaviour {
	private int SecretAchievementTreshold = 666;
	
	public static AchievementCounter Singleton
	{
		get;
		private set;
	}

	void Awake()
	{
		Singleton = this;	
	}
	
	void OnDestroy()
	{
		Singleton = null;	
	}
	
	public void SecretFound()
	{
		Game.Singleton.CurrentPlayer.secretsFound++;
		
		if (Game.Singleton.CurrentPlayer.secretsFound >= SecretAchievementTreshold)
		{
		}
	}
}
