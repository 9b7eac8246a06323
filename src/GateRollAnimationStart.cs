/*
 * Plays the gateroll clip; being private, it runs only when invoked by name.
 */
using UnityEngine;

public class GateRollAnimationStart : MonoBehaviour {
	private void StartRoll() {
		animation.Play("gateroll");
	}
}
