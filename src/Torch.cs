using UnityEngine;

/// <summary>
/// A checkpoint's torch: green once the checkpoint is reached, blue otherwise.
/// </summary>
public class Torch : MonoBehaviour {
	public Color greenFlame = Color.green;
	public Color blueFlame = Color.blue;
	
	public void SetGreen() {
		renderer.material.color = greenFlame;
	}
	
	public void SetBlue() {
		renderer.material.color = blueFlame;
	}
}
