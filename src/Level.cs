using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The level on "Level": times the run, kills a ball that falls below its limit, counts the rescued
/// friends and collected items, and records the result when the exit is reached.
/// </summary>
public class Level : MonoBehaviour {
	public enum State {
		INTRO_PANNING,
		PLAYING
	}
	
	public static Level Current {
		get; private set;
	}
	
	public State state = State.PLAYING;
	public Ball ball;
	public GravityController gravityController;
	public bool isLevelSelectionLevel = false;
	public bool isCalibrationLevel = false;
	public bool witchLevelSelector = false;
	public Transform enterGate;
	
	public bool timerStopped = false;
	public float time = 0f;
	
	// Friends and items add themselves when they start.
	public int friendsInLevel = 0;
	public int friendsRescued = 0;
	public int otherStuffInLevel = 0;
	public List<int> otherStuffCollected = new List<int>();
	
	void Awake() {
		Current = this;
		gravityController = GetComponent<GravityController>();
	}
	
	void OnDestroy() {
		Current = null;
	}
	
	void Start() {
		RateThisAppDialog dialog = RateThisAppDialog.Singleton;
		if (dialog != null && Game.Singleton.lite && !Game.Singleton.dontInvokeRateDialog &&
			Application.loadedLevelName == dialog.launchInLiteAtStartOfLevel) {
			dialog.Launch();
		}
	}
	
	void Update() {
		if (!timerStopped) {
			time += Time.deltaTime;
		}
		
		if (ball && ball.alive && ball.transform.position.y < ball.fallLimit) {
			if (!ball.fallingSoundPlayed) {
				if (ball.fallingSound) {
					AudioSource.PlayClipAtPoint(ball.fallingSound, ball.transform.position);
				}
				ball.fallingSoundPlayed = true;
			}
			ball.Die();
		}
	}
	
	public void StopTimer() {
		timerStopped = true;
	}
	
	/// <summary>
	/// Puts the ball back at its checkpoint.
	/// </summary>
	public void KillBall() {
		ball.Reset();
	}
	
	public int GetCurrentOtherStuffAmount(OtherStuff.Type type) {
		return otherStuffCollected.FindAll(t => t == (int)type).Count;
	}
	
	/// <summary>
	/// Stars: one for finishing, one when every item is collected, one when every friend is rescued.
	/// The items are the level's coins.
	/// </summary>
	public void ExitReached() {
		StopTimer();
		string levelName = Application.loadedLevelName;
		
		Game.LevelStats stats = new Game.LevelStats();
		stats.time = time;
		stats.coinsCollected.AddRange(otherStuffCollected);
		stats.totalCoinsInLevel = otherStuffInLevel;
		stats.stars = 1;
		if (otherStuffCollected.Count >= otherStuffInLevel) {
			stats.stars++;
		}
		if (friendsRescued >= friendsInLevel) {
			stats.stars++;
		}
		Game.Singleton.LevelCompleted(levelName, stats);
		// The level selection puts the ball at this level's gate.
		Game.Singleton.PreviousLevelName = levelName;
		
		VideoShareSettings.Set(levelName, friendsRescued, friendsInLevel, otherStuffCollected.Count, otherStuffInLevel, time, stats.stars);
		
		RateThisAppDialog dialog = RateThisAppDialog.Singleton;
		if (dialog != null && !Game.Singleton.lite && !Game.Singleton.dontInvokeRateDialog &&
			(levelName == dialog.launchInFullAlwaysAtEndOfLevel ||
			(!dialog.doNotLaunchInFullAfterLevels.Contains(levelName) && Random.Range(0, 100) < dialog.dialogPropability))) {
			dialog.Launch();
		}
		
		LoadingScreen.Singleton.enabled = true;
		LoadingScreen.LoadLevel(Game.Singleton.LevelSelectionLevel);
	}
}
