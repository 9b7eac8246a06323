using UnityEngine;

public class PowerupShop : MonoBehaviour {
	public static PowerupShop Current {
		get; private set;
	}
	
	// True while the shop is open.
	public bool Activated = false;
	
	void Awake() {
		Current = this;
	}
	
	void OnDestroy() {
		Current = null;
	}
}
