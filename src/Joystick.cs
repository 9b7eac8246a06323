using UnityEngine;

/// <summary>
/// On-screen joystick, shown only in joystick mode and never under the rate dialog. A press held
/// inside its pixel inset gives the direction the gravity controller reads, each axis from -1 to 1.
/// </summary>
[RequireComponent(typeof(GUITexture))]
public class Joystick : MonoBehaviour {
	public Vector2 direction = Vector2.zero;
	
	private GUITexture joystickTexture;
	private MainCamera.Mode shownForMode;
	
	void Awake() {
		joystickTexture = GetComponent<GUITexture>();
		ShowForMode();
	}
	
	void Update() {
		// Follows mode changes only, so others may hide it meanwhile.
		if (Game.Singleton.CurrentPlayer.cameraMode != shownForMode) {
			ShowForMode();
		}
		
		direction = Vector2.zero;
		if (Input.GetMouseButton(0) && GetJoystickArea(Input.mousePosition)) {
			Rect inset = joystickTexture.pixelInset;
			direction = new Vector2((Input.mousePosition.x - inset.center.x) / (inset.width / 2f),
				(Input.mousePosition.y - inset.center.y) / (inset.height / 2f));
		}
	}
	
	void ShowForMode() {
		shownForMode = Game.Singleton.CurrentPlayer.cameraMode;
		joystickTexture.enabled = shownForMode == MainCamera.Mode.VirtualJoystickControl &&
			!(RateThisAppDialog.Singleton != null && RateThisAppDialog.Singleton.isOn);
	}
	
	/// <summary>
	/// True where the joystick is shown and the screen point is inside it.
	/// </summary>
	public bool GetJoystickArea(Vector2 screenPoint) {
		return joystickTexture.enabled && joystickTexture.pixelInset.Contains(screenPoint);
	}
}
