/*
 * Checks the menus from the splash screen on: main menu buttons, settings (camera mode,
 * sensitivity, sound, tilt), pause, the other menu with reset, credits, calibration and hiscores,
 * the buy and rate dialogs, and the GUIHelper drawing calls. Clicks name a button by its style or
 * text, and Drawn checks what the last GUI pass put on Host.Screen. A "frame" between clicks lets
 * the GUI redraw so the next click can find buttons that have just appeared.
 */
using UnityEngine;
using Xunit;

public class MenuTests : GameTest {
	[Fact]
	public void SplashLoadsTheMainMenuOnAnyKey() {
		// Three frames alone do not leave the splash scene. Only a key press does, and the main
		// menu then draws without logging errors.
		Run("frame 3");
		Assert.Equal("splash", Application.loadedLevelName);
		Run("key Space");
		Assert.Equal("mainmenu", Application.loadedLevelName);
		Assert.True(Drawn("playButton"));
		Assert.True(Drawn("settingsButton"));
		Assert.Empty(Host.Errors);
	}

	[Fact]
	public void PlayGoesToTheStartingLevelUntilItIsFinished() {
		ToMenu();
		Run("click playButton");
		Assert.Equal("level1", Application.loadedLevelName);
		// Until level1 is completed, Play loads level1. Afterwards Play goes to level selection,
		// and with the lite game and analytics on it also adds the main menu ad.
		Game.LevelCompleted("level1", new Game.LevelStats());
		Load("mainmenu");
		Run("set Main.Game.lite true", "set Main.Game.flurryEnabled true", "click playButton");
		Assert.Equal("levelselection", Application.loadedLevelName);
		Assert.True(Said("Flurry ad added: mainmenuad"));
	}

	[Fact]
	public void EscapeInTheMainMenuQuitsAfterTheAnalyticsEvent() {
		ToMenu();
		Run("set Main.Game.flurryEnabled true", "key Escape");
		Assert.True(Host.QuitRequested);
		// The "Time spent in Main menu" log line must come before the quit line, so the analytics
		// event is sent before quitting.
		Assert.True(Host.Log.FindIndex(l => l.Contains("Time spent in Main menu")) < Host.Log.IndexOf("Application.Quit"));
	}

	[Fact]
	public void MainMenuShowsWhatTheSettingsAsk() {
		ToMenu();
		// With default settings neither the buy button nor the debug level list is shown. Lite,
		// debug and expiry settings add the expiry text, the version, "Jump to level" and the buy
		// screen.
		Assert.False(Drawn("buyMenuButton") || Drawn("Jump to level"));
		Run("set Main.Game.lite true", "set Main.Game.debugFeatures true", "set Main.Game.CanExpire true", "click settingsButton", "frame");
		Assert.Contains(Host.Screen, d => d.text.Contains("will expire on"));
		Assert.Contains(Host.Screen, d => d.text.EndsWith("v1.0"));
		Run("click Jump to level", "frame");
		Assert.True(Drawn("levelselection"));
		Run("key Escape", "frame", "click buyMenuButton", "frame");
		Assert.True(Drawn("buyNowButton"));
	}

	[Fact]
	public void SettingsCycleTheCameraModesWithoutTheJoystickMode() {
		ToMenu();
		// The camera mode cycle is TopDown, then SlantManualRotation, then SlantAutoRotation, then
		// back to TopDown. Joystick mode is reached only through joystickButtonOff. From joystick
		// mode, both the topdown button and joystickButtonOn lead to SlantManualRotation.
		Run("click settingsButton", "frame", "click topdownCameraModeButton");
		Assert.Equal(MainCamera.Mode.SlantManualRotation, Game.CurrentPlayer.cameraMode);
		Run("frame", "click slantManualCameraModeButton", "frame", "click slantAutoCameraModeButton");
		Assert.Equal(MainCamera.Mode.TopDown, Game.CurrentPlayer.cameraMode);
		Run("frame", "click joystickButtonOff");
		Assert.Equal(MainCamera.Mode.VirtualJoystickControl, Game.CurrentPlayer.cameraMode);
		Run("frame", "click topdownCameraModeButton");
		Assert.Equal(MainCamera.Mode.SlantManualRotation, Game.CurrentPlayer.cameraMode);
		Run("frame", "click joystickButtonOff", "frame", "click joystickButtonOn");
		Assert.Equal(MainCamera.Mode.SlantManualRotation, Game.CurrentPlayer.cameraMode);
		Run("click settingsButton", "frame");
		Assert.False(Drawn("joystickButtonOff"));
	}

	[Fact]
	public void SensitivityButtonAndSliderChooseTheIcon() {
		// The dpi is fixed before the menu starts. The tablet button sets sensitivity 1.5 and the
		// icon changes to the phone button. A slider value of 2.2 shows the "other" icon, and
		// pressing that icon sets 1.5 again. In joystick mode slider 1 and its button set the
		// joystick sensitivity to 2.75 and leave the controller sensitivity at 1.5.
		Screen.dpi = 100;
		ToMenu();
		Assert.Equal(3f, Game.controllerSensitivity);
		Run("click settingsButton", "frame", "click tabletSensitivityButton", "frame");
		Assert.Equal(1.5f, Game.controllerSensitivity);
		Assert.True(Drawn("phoneSensitivityButton"));
		Run("slide 1 2.2", "frame");
		Assert.True(Drawn("otherSensitivityButton"));
		Run("slide 1 9", "click otherSensitivityButton");
		Assert.Equal(1.5f, Game.controllerSensitivity);
		Run("frame", "click joystickButtonOff", "frame", "slide 1 0.7", "click joystickSensitivityButton");
		Assert.Equal(2.75f, Game.CurrentPlayer.joystickSensitivity);
		Assert.Equal(1.5f, Game.controllerSensitivity);
	}

	[Fact]
	public void SoundTogglesRememberTheVolume() {
		ToMenu();
		// Turning music off sets its volume and the Music source to 0, and turning it on restores
		// the 0.4 set before. The sound toggle does the same with the listener volume and 0.6.
		Run("click settingsButton", "frame", "slide 2 0.4", "frame", "click musicToggle", "frame");
		Assert.Equal(0f, Game.musicVolume);
		Assert.Equal(0f, Get<AudioSource>("Music").volume);
		Run("click musicToggle");
		Assert.Equal(0.4f, Game.musicVolume, 3);
		Run("frame", "slide 3 0.6", "frame", "click soundToggle", "frame");
		Assert.Equal(0f, AudioListener.volume);
		Run("click soundToggle");
		Assert.Equal(0.6f, AudioListener.volume, 3);
		Assert.True(Get<AudioSource>("Main").isPlaying);
	}

	[Fact]
	public void TiltSliderWorksInSlantModesInALevel() {
		ToMenu();
		// In the main menu the tilt slider does not change the offset. In a paused level it does:
		// 40 is stored, and the next frame gives the camera a pitch of 50.
		Run("set Main.Game.CurrentPlayer.cameraMode SlantManualRotation", "click settingsButton", "frame", "slide 0 40");
		Assert.NotEqual(40f, Game.CurrentPlayerTiltOffset);
		Run("click playButton", "key Escape", "frame", "slide 0 40");
		Assert.Equal(40f, Game.CurrentPlayerTiltOffset);
		Run("frame");
		Assert.Equal(50f, Get<MainCamera>("Main_Camera").transform.eulerAngles.x, 1);
	}

	[Fact]
	public void PauseStopsTimeWithTheSettingsOpenAndMusicPreviewEnds() {
		ToPlayLevel();
		Run("key Escape");
		// Pausing sets timeScale to 0.000001 rather than 0, opens the settings and stops the
		// music. Moving the music slider plays a preview that has stopped after 510 more frames.
		Assert.Equal(0.000001f, Time.timeScale);
		Assert.True(Get<SettingsMenu>("Main").settingsOpen);
		Assert.False(Get<AudioSource>("Music").isPlaying);
		Run("slide 2 0.5", "frame 2");
		Assert.True(Get<AudioSource>("Music").isPlaying);
		Run("frame 510");
		Assert.False(Get<AudioSource>("Music").isPlaying);
		Run("key Escape", "frame");
		Assert.Equal(1f, Time.timeScale);
		Assert.False(Drawn("settingsButton"));
		// With the buy menu on, Escape does not pause. With the rate dialog launched, Escape does
		// not open the settings.
		Run("set Main.PauseMenu.buyMenuOn true", "key Escape");
		Assert.Equal(1f, Time.timeScale);
		Get<RateThisAppDialog>("Main").Launch();
		Run("set Main.PauseMenu.buyMenuOn false", "key Escape");
		Assert.False(Get<SettingsMenu>("Main").settingsOpen);
	}

	[Fact]
	public void OtherMenuResetsProgressOnlyWhenConfirmed() {
		ToMenu();
		Game.LevelCompleted("level1", new Game.LevelStats());
		// Asking to reset shows the confirmation text and disables the credits and calibration
		// buttons. Cancel keeps the progress, and confirm clears it and shows the done text
		// without a cancel button.
		Run("click otherButton", "frame", "click resetButton", "frame");
		Assert.Contains(Host.Screen, d => d.text == Loc.Str("other_reallyresetprogress"));
		Assert.Contains(Host.Screen, d => d.style == "creditsButton" && !d.enabled);
		Assert.Contains(Host.Screen, d => d.style == "calibrationButton" && !d.enabled);
		Run("click cancelButton", "frame");
		Assert.True(Game.HasLevelBeenCompletedByCurrentPlayer("level1"));
		Run("click resetButton", "frame", "click confirmButton", "frame");
		Assert.False(Game.HasLevelBeenCompletedByCurrentPlayer("level1"));
		Assert.Contains(Host.Screen, d => d.text == Loc.Str("other_resetprogress_done"));
		Assert.False(Drawn("cancelButton"));
		Run("click confirmButton", "frame", "click everyplayButton");
		Assert.True(Said("Everyplay.Show"));
	}

	[Fact]
	public void OtherMenuLeadsToCreditsCalibrationAndBack() {
		ToMenu();
		Run("click otherButton", "frame", "key Escape", "frame");
		Assert.True(Drawn("playButton"));
		// In joystick mode the calibration button is drawn disabled. After switching to TopDown it
		// loads the calibration scene.
		Run("set Main.Game.CurrentPlayer.cameraMode VirtualJoystickControl", "click otherButton", "frame");
		Assert.Contains(Host.Screen, d => d.style == "calibrationButton" && !d.enabled);
		Run("set Main.Game.CurrentPlayer.cameraMode TopDown", "click calibrationButton");
		Assert.Equal("calibration", Application.loadedLevelName);
		Load("mainmenu");
		Run("click otherButton", "frame", "click creditsButton");
		Assert.Equal("credits", Application.loadedLevelName);
		Run("key Return");
		Assert.Equal("mainmenu", Application.loadedLevelName);
	}

	[Fact]
	public void HiScoresListTheFinishedLevels() {
		ToMenu();
		Game.LevelCompleted("level1", new Game.LevelStats { stars = 2, time = 83.456f, totalCoinsInLevel = 2, coinsCollected = { 3 } });
		Run("click otherButton", "frame", "click achievementsAndHiscoreButton", "frame");
		// The hiscore line joins the level name, the time cut to hundredths, the coins as
		// collected/total and one asterisk per star, with two spaces between the parts.
		Assert.True(Drawn("level1  1:23.45  1/2  **"));
		Run("click backButton", "frame");
		Assert.True(Drawn("creditsButton"));
	}

	[Fact]
	public void LevelListLoadsTheLevelPressed() {
		ToMenu();
		Run("set Main.Game.debugFeatures true", "frame", "click Jump to level", "frame", "click backButton", "frame");
		Assert.True(Drawn("playButton"));
		Run("click Jump to level", "frame", "click level1");
		Assert.Equal("level1", Application.loadedLevelName);
	}

	[Fact]
	public void CalibrationStoresTheDeviceAngle() {
		ToMenu();
		// A device vector of (0.5, 0, -0.866) is stored as a calibration angle of about 30°. The
		// reset button sets it back to 0.
		Run("click otherButton", "frame", "click calibrationButton", "tilt 0.5 0 -0.866", "click setStyle");
		Assert.Equal(30f, Game.CurrentPlayer.calibrationAngle, 1);
		Run("click resetStyle");
		Assert.Equal(0f, Game.CurrentPlayer.calibrationAngle);
		Run("click backButton");
		Assert.Equal("mainmenu", Application.loadedLevelName);
	}

	[Fact]
	public void BuyScreenFreezesALevelUntilItCloses() {
		ToPlayLevel();
		// Sending Show to Main opens the buy screen, which freezes the ball and turns off the
		// gravity controller. A press and release at (15, 758) opens no URL, while a press at
		// (900, 700) opens the full version's store page. Escape unfreezes both.
		Run("send Main Show");
		Assert.True(Get<Ball>("Ball").rigidbody.isKinematic);
		Assert.False(Level.Current.gravityController.enabled);
		Run("mouse 15 758", "mouse up");
		Assert.False(Said("OpenURL"));
		Run("mouse 900 700");
		Assert.True(Said("Application.OpenURL: market://details?id=example.ballgame.full"));
		Run("mouse up", "key Escape");
		Assert.False(Get<Ball>("Ball").rigidbody.isKinematic);
		Assert.True(Level.Current.gravityController.enabled);
		Assert.False(Get<PauseMenu>("Main").buyMenuOn);
	}

	[Fact]
	public void BuyScreenReturnsToTheMenuItCameFrom() {
		ToMenu();
		Run("set Main.Game.lite true", "frame", "click buyMenuButton", "frame", "click backButton", "frame");
		Assert.True(Drawn("playButton"));
		Run("click buyMenuButton", "frame", "click buyNowButton", "key Escape", "frame");
		Assert.True(Said("Application.OpenURL"));
		Assert.True(Drawn("playButton"));
		// The buy screen opened from the credits scene returns to the main menu when closed.
		Run("click otherButton", "frame", "click creditsButton", "send Main Show", "click backButton");
		Assert.Equal("mainmenu", Application.loadedLevelName);
	}

	[Fact]
	public void RateDialogStopsTimeAndHidesTheJoystickWhileItIsUp() {
		ToMenu();
		// In the lite game, Play launches the rate dialog at once: time is nearly stopped and the
		// joystick texture is off until "Later" is pressed. "Rate now" opens the lite store page,
		// keeps the joystick off and stops the dialog from being launched again.
		Run("set Main.Game.lite true", "set Main.Game.CurrentPlayer.cameraMode VirtualJoystickControl", "click playButton");
		Assert.True(Drawn("RatenowButtonStyle"));
		Assert.True(Time.timeScale < 0.00001f);
		Assert.False(Get<GUITexture>("Single_Joystick").enabled);
		Run("click LaterButtonStyle", "frame");
		Assert.Equal(1f, Time.timeScale);
		Assert.True(Get<GUITexture>("Single_Joystick").enabled);
		Assert.False(Drawn("RatenowButtonStyle"));
		Get<RateThisAppDialog>("Main").Launch();
		Run("key Escape");
		Assert.Equal(1f, Time.timeScale);
		Get<RateThisAppDialog>("Main").Launch();
		Run("frame", "click RatenowButtonStyle");
		Assert.True(Said("Application.OpenURL: market://details?id=example.ballgame.lite"));
		Assert.False(Get<GUITexture>("Single_Joystick").enabled);
		Assert.True(Game.dontInvokeRateDialog);
	}

	[Fact]
	public void RateDialogIsLaunchedAsItsFieldsSay() {
		ToPlayLevel();
		RateThisAppDialog dialog = Get<RateThisAppDialog>("Main");
		Assert.False(dialog.isOn);
		Run("set Main.Game.CurrentPlayer.cameraMode VirtualJoystickControl");
		// The dialog launches at the end of the level at first and not after "Never". After the
		// flag is cleared, with a 100 probability and no always-launch level, it launches unless
		// level1 is in the excluded list.
		Assert.True(LaunchedAtTheEnd(dialog));
		Assert.False(Get<GUITexture>("Single_Joystick").enabled);
		Run("click NoneverButtonStyle");
		Assert.False(LaunchedAtTheEnd(dialog));
		Game.dontInvokeRateDialog = false;
		dialog.launchInFullAlwaysAtEndOfLevel = "";
		dialog.dialogPropability = 100;
		dialog.doNotLaunchInFullAfterLevels.Add("level1");
		Assert.False(LaunchedAtTheEnd(dialog));
		dialog.doNotLaunchInFullAfterLevels.Clear();
		Assert.True(LaunchedAtTheEnd(dialog));
	}

	/// <summary>
	/// Reloads level1, reaches its exit, and runs one frame so the end-of-level launch can happen
	/// before isOn is read.
	/// </summary>
	static bool LaunchedAtTheEnd(RateThisAppDialog dialog) {
		Load("level1");
		Level.Current.ExitReached();
		Run("frame");
		return dialog.isOn;
	}

	/// <summary>
	/// Calls three GUIHelper layout functions in each OnGUI pass and keeps the two button results
	/// in public fields for the test to read.
	/// </summary>
	class Probe : MonoBehaviour {
		public GUIStyle tap, hold;
		public bool tapped, held;

		void OnGUI() {
			GUIHelper.LayoutOutlinedLabel("Hello", GUIHelper.Singleton.timeStyle, Color.green);
			tapped = GUIHelper.LayoutMuToButton(tap);
			held = GUIHelper.LayoutMuToRepeatButton(new GUIContent("hold"), hold, new Vector2(100, 50));
		}
	}

	[Fact]
	public void GuiHelperOutlinesLabelsAndCountsTouches() {
		Probe probe = new GameObject("Probe").AddComponent<Probe>();
		// probe.tap is used straight after AddComponent, so the test relies on AddComponent having
		// given the public GUIStyle fields values.
		probe.tap.fixedWidth = 100;
		probe.tap.fixedHeight = 50;
		Run("frame");
		// The outlined label is drawn more than once: once at (2, 2) and once at x 0. Afterwards
		// the time style's text colour is black.
		Assert.Contains(Host.Screen, d => d.text == "Hello" && d.rect.x == 2 && d.rect.y == 2);
		Assert.Contains(Host.Screen, d => d.text == "Hello" && d.rect.x == 0);
		Assert.Equal(Color.black, GUIHelper.Singleton.timeStyle.normal.textColor);
		// A touch inside the tap button makes tapped true for that GUI pass, and the next frame
		// sets it back to false. The repeat button reads true while the touch is held on it and
		// false after release.
		Run("touch 50 723");
		Assert.True(probe.tapped);
		Run("frame");
		Assert.False(probe.tapped);
		Run("touch up", "touch 50 673", "frame");
		Assert.True(probe.held);
		Run("touch up");
		Assert.False(probe.held);
	}
}
