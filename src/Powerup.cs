using UnityEngine;

/// <summary>
/// A power-up carried by the ball; it works while enabled.
/// </summary>
public class Powerup : MonoBehaviour {
	public void Reset() {
		enabled = false;
	}
}
