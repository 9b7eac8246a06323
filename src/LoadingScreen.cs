using UnityEngine;

/// <summary>
/// Loads levels and draws a loading label while enabled; it turns itself off once the level is in.
/// </summary>
public class LoadingScreen : MonoBehaviour {
	public static LoadingScreen Singleton {
		get; private set;
	}
	
	public GUIStyle loadingLabel;
	
	/// <summary>
	/// Set by a portal that fades the sound out before it loads; restored after the load. Negative
	/// when no portal set it.
	/// </summary>
	public float originalAudioVolume = -1f;
	
	void Awake() {
		Singleton = this;
	}
	
	void OnDestroy() {
		Singleton = null;
	}
	
	public static void LoadLevel(string levelName) {
		Application.LoadLevel(levelName);
	}
	
	void OnLevelWasLoaded(int level) {
		if (originalAudioVolume >= 0f) {
			AudioListener.volume = originalAudioVolume;
			originalAudioVolume = -1f;
		}
		enabled = false;
	}
	
	void OnGUI() {
		GUI.matrix = Game.Singleton.GUIMatrix;
		GUI.depth = -1;
		GUILayout.BeginArea(Game.Singleton.GetFullscreenGUIRect());
		GUILayout.FlexibleSpace();
		GUILayout.Label("Loading...", loadingLabel);
		GUILayout.EndArea();
	}
}
