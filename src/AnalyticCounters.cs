/*
 * Holds counters in public fields, reachable through a static handle that is set in Awake and
 * cleared in OnDestroy.
 */
using UnityEngine;

public class AnalyticCounters : MonoBehaviour {
	
	/// <summary>
	/// Incremented by Ball.Die when analytics is enabled.
	/// </summary>
	public int deathsBeforeQuit;
	public int framesAtLevelStart;
	public float timeAtLevelStart;
	
	public static AnalyticCounters Singleton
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
}
