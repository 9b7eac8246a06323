using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Persistent game state on "Main": settings, level names, the current player and the results of the
/// levels they finished.
/// </summary>
public class Game : MonoBehaviour {
	public static Game Singleton {
		get; private set;
	}
	
	/// <summary>
	/// The recorded result of one finished level.
	/// </summary>
	[Serializable]
	public class LevelStats {
		public int stars;
		public float time;
		public List<int> coinsCollected = new List<int>();
		public int totalCoinsInLevel;
	}
	
	public class Player {
		public int secretsFound;
		public MainCamera.Mode cameraMode = MainCamera.Mode.TopDown;
		public MainCamera.Mode previousCameraMode = MainCamera.Mode.TopDown;
		public float calibrationAngle;
		public float joystickSensitivity = 2.75f;
		public float tiltOffset;
		public Dictionary<string, LevelStats> completedLevels = new Dictionary<string, LevelStats>();
	}
	
	public bool lite = false;
	public bool flurryEnabled = false;
	public bool debugFeatures = false;
	public string version = "1.0";
	public Texture2D logoImage;
	public Vector2 guiResolution = new Vector2(1024, 768);
	
	public string mainMenuLevel = "mainmenu";
	public string creditsLevel = "credits";
	public string LevelSelectionLevel = "levelselection";
	public string startingLevel = "level1";
	public string startComicLevel = "level1";
	
	public bool CanExpire = false;
	public DateTime ExpiryDate = new DateTime(2030, 1, 1);
	
	public Player CurrentPlayer = new Player();
	public float controllerSensitivity;
	public float musicVolume = 1f;
	public bool FixedCameraRotation = true;
	public bool BallIsEgg = false;
	// The level the player came from; none before the first level change.
	public string PreviousLevelName { get; set; }
	public bool dontInvokeRateDialog = false;
	public bool lastLevelWasGameEnd = false;
	
	public float CurrentPlayerTiltOffset {
		get { return CurrentPlayer.tiltOffset; }
		set { CurrentPlayer.tiltOffset = value; }
	}
	
	/// <summary>
	/// Scales the virtual GUI resolution to the screen.
	/// </summary>
	public Matrix4x4 GUIMatrix {
		get { return Matrix4x4.Scale(new Vector3(Screen.width / guiResolution.x, Screen.height / guiResolution.y, 1f)); }
	}
	
	void Awake() {
		Singleton = this;
		DontDestroyOnLoad(gameObject);
	}
	
	void OnDestroy() {
		Singleton = null;
	}
	
	void Start() {
		GetComponent<SettingsMenu>().DetectControllerSensitivity();
	}
	
	public Rect GetFullscreenGUIRect() {
		return new Rect(0, 0, guiResolution.x, guiResolution.y);
	}
	
	/// <summary>
	/// The ball of the loaded level, or null outside levels.
	/// </summary>
	public Ball GetBall() {
		return Level.Current ? Level.Current.ball : null;
	}
	
	public bool HasLevelBeenCompletedByCurrentPlayer(string level) {
		return CurrentPlayer.completedLevels.ContainsKey(level);
	}
	
	public LevelStats StatsByCurrentPlayer(string level) {
		LevelStats stats;
		CurrentPlayer.completedLevels.TryGetValue(level, out stats);
		return stats;
	}
	
	/// <summary>
	/// Keeps the better result: more stars, or as many stars in less time.
	/// </summary>
	public void LevelCompleted(string level, LevelStats stats) {
		LevelStats old = StatsByCurrentPlayer(level);
		if (old == null || stats.stars > old.stars || (stats.stars == old.stars && stats.time < old.time)) {
			CurrentPlayer.completedLevels[level] = stats;
		}
	}
	
	/// <summary>
	/// Clears the current player's progress; the settings stay.
	/// </summary>
	public void ResetState() {
		CurrentPlayer.completedLevels.Clear();
		CurrentPlayer.secretsFound = 0;
	}
}
