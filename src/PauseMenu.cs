using UnityEngine;

/// <summary>
/// In a level, Escape pauses the game with the settings panel open and resumes it again; it does
/// nothing while the buy screen or the rate dialog is up.
/// </summary>
public class PauseMenu : MonoBehaviour {
	public bool buyMenuOn = false;
	
	private bool paused = false;
	
	void Update() {
		if (Level.Current == null || buyMenuOn || (RateThisAppDialog.Singleton != null && RateThisAppDialog.Singleton.isOn) || !Input.GetKeyDown(KeyCode.Escape)) {
			return;
		}
		
		paused = !paused;
		// The files test for this value to tell a pause from normal play.
		Time.timeScale = paused ? 0.000001f : 1f;
		
		SettingsMenu settingsMenu = GetComponent<SettingsMenu>();
		settingsMenu.enabled = paused;
		settingsMenu.settingsOpen = paused;
		
		if (MusicVolumeController.Current != null) {
			if (paused) {
				MusicVolumeController.Current.Pause();
			} else {
				MusicVolumeController.Current.Play();
			}
		}
	}
}
