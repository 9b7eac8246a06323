/*
 * Draws a column of 50-pixel level buttons inside a full-screen area scaled by the game's GUI
 * matrix, with the back button pushed to the bottom right by flexible spaces. A level press shows
 * the loading screen before loading, and closing hands the screen over to the MainMenu component
 * on the same object.
 */
using UnityEngine;

/// <summary>
/// One button per level name; a press loads that level. Escape or the back button returns to
/// MainMenu.
/// </summary>
public class LevelSelectingMenu : MonoBehaviour {
	public string[] levels;
	
	public float backButtonRightSpace = 10;
	public float backButtonBottomSpace = 10;
	
	void OnGUI() {
		GUI.matrix = Game.Singleton.GUIMatrix;
		
		GUILayout.BeginArea(Game.Singleton.GetFullscreenGUIRect());
		GUILayout.BeginVertical();
		
		foreach (string level in levels) {
			if (GUILayout.Button(level, GUILayout.Height(50))) {
				// Turned off first so the list stops drawing and stops taking Escape while the
				// loading screen shows.
				enabled = false;
				LoadingScreen.Singleton.enabled = true;
				LoadingScreen.LoadLevel(level);
			}
		}
		
		GUILayout.FlexibleSpace();
		GUILayout.BeginHorizontal();
		GUILayout.FlexibleSpace();
		if (GUILayout.Button("", GUIHelper.Singleton.backButton)) {
			Close();
		}
		GUILayout.Space(backButtonRightSpace);
		GUILayout.EndHorizontal();
		GUILayout.Space(backButtonBottomSpace);
		
		GUILayout.EndVertical();
		GUILayout.EndArea();
	}
	
	void Update() {
		if (Input.GetKeyDown(KeyCode.Escape)) {
			Close();
		}
	}
	
	void Close() {
		GetComponent<MainMenu>().enabled = true;
		enabled = false;
	}
}
