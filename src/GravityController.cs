using UnityEngine;

/// <summary>
/// Tilts gravity, keeping its strength, by the device tilt or the on-screen joystick, never past
/// maxTilt degrees on either axis.
/// </summary>
public class GravityController : MonoBehaviour {
	public static GravityController Current {
		get; private set;
	}
	
	public float maxTilt = 30f;
	// Degrees of tilt at full joystick deflection for each unit of joystick sensitivity.
	public float joystickDegrees = 10f;
	public bool ballReleased = false;
	
	private float gravityMagnitude = 9.81f;
	private Joystick joystick;
	
	void Awake() {
		Current = this;
		Reset();
	}
	
	void OnDestroy() {
		Current = null;
	}
	
	void Start() {
		GameObject joystickObject = GameObject.Find("Single Joystick");
		if (joystickObject) {
			joystick = joystickObject.GetComponent<Joystick>();
		}
	}
	
	/// <summary>
	/// Gravity straight down.
	/// </summary>
	public void Reset() {
		Physics.gravity = Vector3.down * gravityMagnitude;
	}
	
	void FixedUpdate() {
		// A released ball falls straight down.
		if (ballReleased) {
			Reset();
			return;
		}
		
		Vector2 tilt;
		if (Game.Singleton.CurrentPlayer.cameraMode == MainCamera.Mode.VirtualJoystickControl) {
			tilt = (joystick ? joystick.direction : Vector2.zero) * joystickDegrees * Game.Singleton.CurrentPlayer.joystickSensitivity;
		} else {
			// Input.acceleration is (0, 0, -1) with the device flat.
			Vector3 a = Input.acceleration;
			tilt = new Vector2(Mathf.Atan2(a.x, -a.z) * Mathf.Rad2Deg - Game.Singleton.CurrentPlayer.calibrationAngle,
				Mathf.Atan2(a.y, -a.z) * Mathf.Rad2Deg) * Game.Singleton.controllerSensitivity;
		}
		
		Vector3 down = new Vector3(Mathf.Sin(Mathf.Clamp(tilt.x, -maxTilt, maxTilt) * Mathf.Deg2Rad), 0f,
			Mathf.Sin(Mathf.Clamp(tilt.y, -maxTilt, maxTilt) * Mathf.Deg2Rad));
		down.y = -Mathf.Sqrt(Mathf.Max(0f, 1f - down.x * down.x - down.z * down.z));
		Physics.gravity = down * gravityMagnitude;
	}
}
