using UnityEngine;

/// <summary>
/// A friend inside a breakable object; breaking it free counts as a rescue.
/// </summary>
public class RescuableFriendly : MonoBehaviour {
	void Start() {
		Level.Current.friendsInLevel++;
	}
	
	public void OnRescued() {
		Level.Current.friendsRescued++;
		Destroy(gameObject);
	}
}
