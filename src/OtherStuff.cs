using UnityEngine;

/// <summary>
/// An item to collect; the player touching it counts it in the level and it is gone.
/// </summary>
public class OtherStuff : MonoBehaviour {
	public enum Type {
		BatWings,
		Bones,
		Bottle,
		Pumpkin,
		Diamond,
		Worm
	}
	
	public Type type;
	
	void Start() {
		Level.Current.otherStuffInLevel++;
	}
	
	void OnTriggerEnter(Collider col) {
		if (col.tag == "Player") {
			Level.Current.otherStuffCollected.Add((int)type);
			Destroy(gameObject);
		}
	}
}
