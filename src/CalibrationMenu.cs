/*
 * Lets the player record a tilt calibration angle on the current player. Holding Set keeps
 * recomputing it from the accelerometer and camera, holding Reset sets it to 0, and Back loads the
 * main menu through the loading screen.
 */
using UnityEngine;

public class CalibrationMenu : MonoBehaviour {

	public GUIStyle setStyle;
	public GUIStyle resetStyle;
	public GUIStyle sliderStyle;
	public GUIStyle thumbStyle;
	public GUIStyle guideLabelStyle;
	
	public float backButtonRightSpace = 10.0f;
	public float backButtonBottomSpace = 10.0f;

	// Use this for initialization
	void Start () {
		// Unlocks the cursor so the mouse can press the buttons.
		Screen.lockCursor = false;
	}

	void OnGUI () {
		GUI.matrix = Game.Singleton.GUIMatrix;
		GUI.depth = 3;
		
		GUILayout.BeginArea(Game.Singleton.GetFullscreenGUIRect());
		GUILayout.BeginVertical();
		GUILayout.Label(Loc.Str("calibration_guide"), guideLabelStyle);
		GUILayout.FlexibleSpace();
		GUILayout.BeginHorizontal();
		GUILayout.Space(backButtonRightSpace);
		GUILayout.BeginVertical();
		GUILayout.FlexibleSpace();
		GUILayout.BeginHorizontal();

		// RepeatButton returns true while the button is held, so the angle keeps following the
		// device until release.
		if(GUILayout.RepeatButton("", setStyle)) {
			// The first term is the device's tilt away from lying flat face-up, signed by the x
			// reading; the second is the camera's pitch away from looking straight down. Example:
			// a device lying flat reads about (0,0,-1), giving 0, so only the camera angle is
			// stored.
			Game.Singleton.CurrentPlayer.calibrationAngle = Vector3.Angle(Input.acceleration, -Vector3.forward) * Mathf.Sign(Input.acceleration.x) + Vector3.Angle(Camera.main.transform.forward, Vector3.down);
		}

		GUILayout.Space(backButtonRightSpace);

		if(GUILayout.RepeatButton("", resetStyle)) {
			Game.Singleton.CurrentPlayer.calibrationAngle = 0;
		}

		GUILayout.EndHorizontal();
		GUILayout.EndVertical();
		GUILayout.FlexibleSpace();
		
		GUILayout.BeginVertical();
		GUILayout.FlexibleSpace();
	
		
		
		if (GUILayout.Button("", GUIHelper.Singleton.backButton)) {
			enabled = false;
			LoadingScreen.Singleton.enabled = true;			
			LoadingScreen.LoadLevel(Game.Singleton.mainMenuLevel);
		}
		GUILayout.EndVertical();
		
		GUILayout.Space(backButtonRightSpace);
		GUILayout.EndHorizontal();

		GUILayout.Space(backButtonBottomSpace);
		
		GUILayout.EndVertical();
		
		GUILayout.EndArea();
	}
}
