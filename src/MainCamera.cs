using UnityEngine;

/// <summary>
/// Follows the ball from above: straight down in the top-down and joystick modes, pitched up by the
/// player's tilt offset in the slant modes.
/// </summary>
public class MainCamera : MonoBehaviour {
	// SettingsMenu steps through these by number.
	public enum Mode {
		TopDown,
		VirtualJoystickControl,
		SlantManualRotation,
		SlantAutomaticRotation
	}
	
	public static MainCamera Singleton {
		get; private set;
	}
	
	public float distance = 12f;
	public float followSpeed = 5f;
	
	void Awake() {
		Singleton = this;
	}
	
	void OnDestroy() {
		Singleton = null;
	}
	
	void LateUpdate() {
		Follow(followSpeed * Time.deltaTime);
	}
	
	/// <summary>
	/// Places the camera over the ball at once.
	/// </summary>
	public void BallReset() {
		Follow(1f);
	}
	
	void Follow(float amount) {
		Ball ball = Game.Singleton.GetBall();
		if (ball == null) {
			return;
		}
		
		float pitch = 90f;
		if (Game.Singleton.CurrentPlayer.cameraMode == Mode.SlantManualRotation ||
			Game.Singleton.CurrentPlayer.cameraMode == Mode.SlantAutomaticRotation) {
			pitch -= Game.Singleton.CurrentPlayerTiltOffset;
		}
		transform.rotation = Quaternion.Euler(pitch, 0f, 0f);
		transform.position = Vector3.Lerp(transform.position, ball.transform.position - transform.forward * distance, amount);
	}
}
