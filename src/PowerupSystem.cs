using UnityEngine;

public class PowerupSystem : MonoBehaviour {
	public static PowerupSystem Singleton {
		get; private set;
	}
	
	// Where the power-up buttons are, in the GUI resolution.
	public Rect ButtonsArea = new Rect(824, 568, 200, 200);
	
	void Awake() {
		Singleton = this;
	}
	
	void OnDestroy() {
		Singleton = null;
	}
}
