/*
 * Draws a settings panel at the bottom left and writes the choices straight into Game.Singleton
 * and the global audio listener. A settings button opens and closes the panel. When open, the
 * panel has rows for camera mode and tilt, virtual joystick, control sensitivity, music volume and
 * master volume, each an image button or toggle beside a slider. Fields hold the current camera,
 * sensitivity and joystick button icons; Start, DetectControllerSensitivity and OnGUI choose them
 * again whenever the mode or value changes. While time runs below half speed, moving the music
 * slider plays the track briefly and Update pauses it again.
 */
using UnityEngine;

public class SettingsMenu : MonoBehaviour {
	public GUIStyle slider;
	public GUIStyle sliderThumb;
	public GUIStyle musicToggle;
	public GUIStyle soundToggle;
	public GUIStyle settingsButton;
	public bool settingsOpen = false;
	
	public GUIStyle phoneSensitivityButton;
	public GUIStyle tabletSensitivityButton;
	public GUIStyle otherSensitivityButton;
	public GUIStyle joystickSensitivityButton;
	public GUIStyle topdownCameraModeButton;
	public GUIStyle slantManualCameraModeButton;
	public GUIStyle slantAutoCameraModeButton;
	
	private GUIStyle joystickButton;
	public GUIStyle joystickButtonOn;
	public GUIStyle joystickButtonOff;
	
	public GUIStyle furtherMenuButton;
	
	
	public int spaceBetweenSliders = 10;
	public float leftSpace = 10;
	public float bottomSpace = 10;
	
	public bool showSettingsButton = true;
	
	/// <summary>
	/// The sensitivity icon is chosen by exact float equality with these two defaults, so a slider
	/// value anywhere else shows the other-sensitivity icon.
	/// </summary>
	public float defaultPhoneSensitivity = 1.5f;
	public float defaultTabletSensitivity = 3f;
	public float minSensitivityFactor = 0.5f;
	public float maxSensitivityFactor = 4f;
	public float devicesAreTabletsAfterInches = 6f;
	public float minTiltOffset = 1f;
	public float maxTiltOffset = 89f;
	public float defaultTiltOffset = 19f;
	
	private float sliderAudioVolume = 1f;

	private float joystickSensitivityHigh = 5f;
	private float joystickSensitivityLow = 0.5f;
	
	/// <summary>
	/// With afterwards false, the method first guesses the device class from the screen diagonal.
	/// In either case it picks the sensitivity icon again and resets the tilt offset. Example: 1536
	/// by 2048 pixels at 264 dpi is about 5.8 by 7.8 inches, a diagonal of about 9.7 inches, which
	/// exceeds 6 and gives the tablet default.
	/// </summary>
	public void DetectControllerSensitivity(bool afterwards = false) {
		if(!afterwards) {
			Game.Singleton.controllerSensitivity = defaultPhoneSensitivity;
			
			// A dpi of zero skips the size test, which keeps the phone default and avoids dividing
			// by zero.
			if(Screen.dpi > 0f) {
				Vector2 screenSizeInInches = new Vector2(Screen.width/Screen.dpi, Screen.height/Screen.dpi);
				float diagonalSizeInInches = screenSizeInInches.magnitude;
			 	if(diagonalSizeInInches > this.devicesAreTabletsAfterInches) {
					Game.Singleton.controllerSensitivity = defaultTabletSensitivity;
				}
			}
		}
		
		if(Game.Singleton.CurrentPlayer.cameraMode == MainCamera.Mode.VirtualJoystickControl) {
			sensitivityButton = joystickSensitivityButton;
		} else if(Game.Singleton.controllerSensitivity == defaultPhoneSensitivity) {
			sensitivityButton = phoneSensitivityButton;
		} else if (Game.Singleton.controllerSensitivity == defaultTabletSensitivity) {
			sensitivityButton = tabletSensitivityButton;
		} else {
			sensitivityButton = otherSensitivityButton;
		}
		
		Game.Singleton.CurrentPlayerTiltOffset = defaultTiltOffset;
	}
		
	/// <summary>
	/// Every enable starts with the panel closed.
	/// </summary>
	void OnEnable() {
		settingsOpen = false;
	}
	
	// Use this for initialization
	void Start () {
		if(Game.Singleton.CurrentPlayer.cameraMode == MainCamera.Mode.VirtualJoystickControl) {
			sensitivityButton = joystickSensitivityButton;
		} else if(Game.Singleton.controllerSensitivity == defaultPhoneSensitivity) {
			sensitivityButton = phoneSensitivityButton;
		} else if(Game.Singleton.controllerSensitivity == defaultTabletSensitivity) {
			sensitivityButton = tabletSensitivityButton;
		} else {
			sensitivityButton = otherSensitivityButton;
		}
		
		switch (Game.Singleton.CurrentPlayer.cameraMode) {
			case MainCamera.Mode.TopDown:
				cameraModeButton = topdownCameraModeButton;
				break;
			case MainCamera.Mode.VirtualJoystickControl:
				cameraModeButton = topdownCameraModeButton;
				break;
			case MainCamera.Mode.SlantManualRotation:
				cameraModeButton = slantManualCameraModeButton;
				break;
			case MainCamera.Mode.SlantAutomaticRotation:
				cameraModeButton = slantAutoCameraModeButton;
				break;
		}
		
		// Keeps the startup volume of this object's AudioSource, which the master volume controls
		// apply again before they replay it as a sample.
		sliderAudioVolume = audio.volume;
		
		if(Game.Singleton.CurrentPlayer.cameraMode == MainCamera.Mode.VirtualJoystickControl) {
			joystickButton = joystickButtonOn;
		} else {
			joystickButton = joystickButtonOff;
		}
	}
	
	float savedMusicVolume = 1f;
	float savedMasterVolume = 1f;
	
	float analyticsSavedMusicVolume = 0f;
	float analyticSavedMasterVolume = 0f;
	
	/// <summary>
	/// Real seconds left before a previewed music track is paused; a negative value means no
	/// countdown is running.
	/// </summary>
	private float musicVolumeSampleTimer = -1f;
	
	void Update () {
		if(Time.timeScale < 0.5f && musicVolumeSampleTimer >= 0f) {
			// Time.deltaTime is scaled, so dividing by the time scale gives real seconds: at a
			// time scale of 0.1, a delta of 0.0016 counts as 0.016.
			musicVolumeSampleTimer -= Time.deltaTime/Time.timeScale;
			if(musicVolumeSampleTimer < 0f) {
				MusicVolumeController.Current.Pause();
			}
		}
	}
	
	GUIStyle sensitivityButton;
	GUIStyle cameraModeButton;
	
	GUIContent emptyGC;
	
	/// <summary>
	/// Reserves a layout rectangle sized by the style alone and draws an empty-content button or
	/// toggle there, so all of the look comes from the style images. It returns the click for a
	/// button, or the new state for a toggle.
	/// </summary>
	bool GUILayoutButtonOrToggleWithMaybeShadow(GUIStyle style, bool toggle = false, bool toggleValue = true) {
		if(emptyGC == null) {
			emptyGC = new GUIContent(string.Empty);
		}
		Rect rect = GUILayoutUtility.GetRect(emptyGC, style);
		
		if(toggle) {
			return GUI.Toggle(rect, toggleValue, emptyGC, style);
		} else {
			return GUI.Button(rect, emptyGC, style);
		}
	}
	
	void OnGUI () {

		GUI.matrix = Game.Singleton.GUIMatrix;
		GUI.depth = 1; //to be on top of HUD
		
		GUILayout.BeginArea(Game.Singleton.GetFullscreenGUIRect());
		GUILayout.BeginHorizontal();
		GUILayout.Space(leftSpace);
		GUILayout.BeginVertical();
		// This flexible space pushes the open panel rows and the settings button below them to the
		// bottom edge.
		GUILayout.FlexibleSpace();
		if(settingsOpen) {		
			GUILayout.BeginHorizontal();	
			// Cycles the camera modes. Leaving joystick mode fixes the camera rotation. The mode
			// then advances to the next enum value, wrapping to 0 after 3, and a mode that lands
			// on VirtualJoystickControl moves one value further.
			if(GUILayoutButtonOrToggleWithMaybeShadow(cameraModeButton, false, true)) {
				
				if(Game.Singleton.CurrentPlayer.cameraMode == MainCamera.Mode.VirtualJoystickControl) {			
					Game.Singleton.FixedCameraRotation = true;
				}
				
				if((int)Game.Singleton.CurrentPlayer.cameraMode < 3) {
					Game.Singleton.CurrentPlayer.cameraMode = Game.Singleton.CurrentPlayer.cameraMode + 1;
				} else {
					Game.Singleton.CurrentPlayer.cameraMode = 0;
				}
				
				
				if(Game.Singleton.CurrentPlayer.cameraMode == MainCamera.Mode.VirtualJoystickControl) {
					Game.Singleton.CurrentPlayer.cameraMode = Game.Singleton.CurrentPlayer.cameraMode + 1;
				}
				
				
				// Switching mode resets the tilt and picks the sensitivity icon again without
				// measuring the screen.
				Game.Singleton.CurrentPlayerTiltOffset = defaultTiltOffset;
				DetectControllerSensitivity (true);
				
			}
			GUILayout.BeginHorizontal();
			GUILayout.BeginVertical();
			// Half the button height minus half the thumb height, above and below, centres the
			// thumb on the button: a button 80 high and a thumb 40 high give 20 on each side.
			GUILayout.Space(cameraModeButton.fixedHeight/2f - sliderThumb.fixedHeight/2f);
			// The tilt slider is disabled in top-down and joystick modes and when no
			// GravityController exists. The earlier GUI.enabled value is then restored, so later
			// controls are unaffected.
			bool enabledValue = GUI.enabled;
			GUI.enabled = Game.Singleton.CurrentPlayer.cameraMode != MainCamera.Mode.TopDown  
				&& Game.Singleton.CurrentPlayer.cameraMode != MainCamera.Mode.VirtualJoystickControl && GravityController.Current != null;
			Game.Singleton.CurrentPlayerTiltOffset = GUILayout.HorizontalSlider(Game.Singleton.CurrentPlayerTiltOffset, minTiltOffset, maxTiltOffset, slider, sliderThumb);
			GUI.enabled = enabledValue;
			GUILayout.Space(cameraModeButton.fixedHeight/2f - sliderThumb.fixedHeight/2f);
			GUILayout.EndVertical ();
			
			if(Game.Singleton.CurrentPlayer.cameraMode == MainCamera.Mode.VirtualJoystickControl) {
				joystickButton = joystickButtonOn;
			} else {
				joystickButton = joystickButtonOff;
			}
			
			// Entering joystick mode saves the current mode in previousCameraMode and frees the
			// camera rotation. Leaving joystick mode restores that saved mode, fixes the rotation
			// and picks the sensitivity icon again.
			if(GUILayoutButtonOrToggleWithMaybeShadow(joystickButton, false, true)) {
				
				if(Game.Singleton.CurrentPlayer.cameraMode == MainCamera.Mode.VirtualJoystickControl) {
					Game.Singleton.CurrentPlayer.cameraMode = Game.Singleton.CurrentPlayer.previousCameraMode;
					Game.Singleton.FixedCameraRotation = true;
					DetectControllerSensitivity (true);
				} else {
					Game.Singleton.CurrentPlayer.previousCameraMode = Game.Singleton.CurrentPlayer.cameraMode;
					Game.Singleton.CurrentPlayer.cameraMode = MainCamera.Mode.VirtualJoystickControl;
					Game.Singleton.FixedCameraRotation = false;
					sensitivityButton = joystickSensitivityButton;
				}
				
			}
			
			GUILayout.FlexibleSpace();
			GUILayout.EndHorizontal();
			GUILayout.EndHorizontal();
			// Chooses the camera icon again after any mode change in this frame, so the next draw
			// matches.
			switch (Game.Singleton.CurrentPlayer.cameraMode) {
				case MainCamera.Mode.TopDown:
					cameraModeButton = topdownCameraModeButton;
					break;
				case MainCamera.Mode.VirtualJoystickControl:
					cameraModeButton = topdownCameraModeButton;
					break;
				case MainCamera.Mode.SlantManualRotation:
					cameraModeButton = slantManualCameraModeButton;
					break;
				case MainCamera.Mode.SlantAutomaticRotation:
					cameraModeButton = slantAutoCameraModeButton;
					break;
			}
			
			GUILayout.Space(spaceBetweenSliders);
			// This snapshot lets the code below pick the sensitivity icon again only when the
			// controller sensitivity changed in this frame.
			float tmp = Game.Singleton.controllerSensitivity;
			GUILayout.BeginHorizontal();
			// In joystick mode the button resets the joystick sensitivity to 2.75. In other modes
			// it swaps between the phone and tablet defaults, and a custom value goes back to the
			// phone default.
			if(GUILayoutButtonOrToggleWithMaybeShadow(sensitivityButton, false, true)) {
				if(Game.Singleton.CurrentPlayer.cameraMode == MainCamera.Mode.VirtualJoystickControl) {
					Game.Singleton.CurrentPlayer.joystickSensitivity = 2.75f;
				} else if(Game.Singleton.controllerSensitivity == defaultPhoneSensitivity) {
					Game.Singleton.controllerSensitivity = defaultTabletSensitivity;
				} else if(Game.Singleton.controllerSensitivity == defaultTabletSensitivity) {
					Game.Singleton.controllerSensitivity = defaultPhoneSensitivity;
				} else {
					Game.Singleton.controllerSensitivity = defaultPhoneSensitivity;
				}
			}
			GUILayout.BeginVertical();
			GUILayout.Space(sensitivityButton.fixedHeight/2f - sliderThumb.fixedHeight/2f);

			// Joystick mode edits the joystick sensitivity within 0.5 to 5; other modes edit the
			// controller sensitivity within the min and max factors.
			if(Game.Singleton.CurrentPlayer.cameraMode == MainCamera.Mode.VirtualJoystickControl) {
				Game.Singleton.CurrentPlayer.joystickSensitivity = GUILayout.HorizontalSlider(Game.Singleton.CurrentPlayer.joystickSensitivity, joystickSensitivityLow, joystickSensitivityHigh, slider, sliderThumb);
			} else {
				Game.Singleton.controllerSensitivity = GUILayout.HorizontalSlider(Game.Singleton.controllerSensitivity, minSensitivityFactor, maxSensitivityFactor, slider, sliderThumb);
			}
			
			GUILayout.Space(sensitivityButton.fixedHeight/2f - sliderThumb.fixedHeight/2f);

			GUILayout.EndVertical ();
			GUILayout.EndHorizontal();
			
			
			if(tmp != Game.Singleton.controllerSensitivity) {
				if(Game.Singleton.CurrentPlayer.cameraMode == MainCamera.Mode.VirtualJoystickControl) {
					sensitivityButton = joystickSensitivityButton;
				} else if(Game.Singleton.controllerSensitivity == defaultPhoneSensitivity) {
					sensitivityButton = phoneSensitivityButton;
				} else if(Game.Singleton.controllerSensitivity == defaultTabletSensitivity) {
					sensitivityButton = tabletSensitivityButton;
				} else if(sensitivityButton != otherSensitivityButton) {
					sensitivityButton = otherSensitivityButton;
				}
			}
			GUILayout.Space(spaceBetweenSliders);
			GUILayout.BeginHorizontal();
			// Turning music back on restores the last nonzero volume (full volume before any); while
			// on, that volume is saved continually.
			if(GUILayoutButtonOrToggleWithMaybeShadow(musicToggle, true, Game.Singleton.musicVolume != 0f)) {
				if(Game.Singleton.musicVolume == 0f) {
					
					Game.Singleton.musicVolume = savedMusicVolume;
				}
				
				savedMusicVolume = Game.Singleton.musicVolume;
			} else {
				Game.Singleton.musicVolume = 0f;
			}
			GUILayout.BeginVertical();
			GUILayout.Space(soundToggle.fixedHeight/2f - sliderThumb.fixedHeight/2f);
			
			float tmpMusicVolume = Game.Singleton.musicVolume;
			Game.Singleton.musicVolume = GUILayout.HorizontalSlider(Game.Singleton.musicVolume, 0f, 1f, slider, sliderThumb);
			
			// With time below half speed, moving the music slider starts the stopped track. While
			// the track is stopped, the countdown is set back to 10 on every call. Once the track
			// plays, nothing resets the countdown, so Update pauses the track about ten real
			// seconds after it starts.
			if(Time.timeScale < 0.5f && 	MusicVolumeController.Current != null && MusicVolumeController.Current.audio != null) {
				if(tmpMusicVolume != Game.Singleton.musicVolume) {
					if(!MusicVolumeController.Current.audio.isPlaying) {
						MusicVolumeController.Current.Play();
					}
				} else if(!MusicVolumeController.Current.audio.isPlaying) {
					musicVolumeSampleTimer = 10f;
				}
			}
			
			GUILayout.Space(soundToggle.fixedHeight/2f - sliderThumb.fixedHeight/2f);
			GUILayout.EndVertical ();
			GUILayout.EndHorizontal();
			GUILayout.Space(spaceBetweenSliders);
			GUILayout.BeginHorizontal();
			// Turning the master toggle on restores the last volume saved while it was on. If this
			// object's sample sound is not playing, it is replayed at its startup volume and
			// scaled by the listener volume. Turning the toggle off sets AudioListener.volume to
			// 0.
			if(GUILayoutButtonOrToggleWithMaybeShadow(soundToggle, true, AudioListener.volume != 0f)) {
				if(AudioListener.volume == 0f) {
					AudioListener.volume = savedMasterVolume;

					if(audio != null && !audio.isPlaying) {
						audio.Stop();
							audio.ignoreListenerVolume = false;
							audio.volume = sliderAudioVolume;
							audio.Play();
					}
				}
				
				savedMasterVolume = AudioListener.volume;
			} else {
				AudioListener.volume = 0;
			}
			GUILayout.BeginVertical();
			GUILayout.Space(soundToggle.fixedHeight/2f - sliderThumb.fixedHeight/2f);
			
			float tmpMasterVolume = AudioListener.volume;
			AudioListener.volume = GUILayout.HorizontalSlider(AudioListener.volume, 0f, 1f, slider, sliderThumb);
			
			// Any change on the master slider replays the sample so the new loudness can be heard,
			// unless the sample is still playing.
			if(tmpMasterVolume != AudioListener.volume && audio != null && !audio.isPlaying) {
				audio.Stop();
				audio.ignoreListenerVolume = false;
				audio.volume = sliderAudioVolume;
				audio.Play();
			}
			
			GUILayout.Space(soundToggle.fixedHeight/2f - sliderThumb.fixedHeight/2f);
			GUILayout.EndVertical ();
			GUILayout.EndHorizontal();

			GUILayout.Space(spaceBetweenSliders);
		}
			

		GUILayout.BeginHorizontal();
		// Hiding the settings button still draws a panel that is already open. Analytics logs only
		// openings, not closings.
		if(showSettingsButton  &&
			GUILayoutButtonOrToggleWithMaybeShadow(settingsButton, false, true)) //toggle settings open
		{
			settingsOpen = !settingsOpen;
			if(Game.Singleton.flurryEnabled && settingsOpen) {
				FlurryAnalyticHandler.Singleton.LogEvent("Settings opened", null, false);
			}
		}
		GUILayout.EndHorizontal();
		GUILayout.Space(bottomSpace);
		GUILayout.EndVertical();
		GUILayout.EndHorizontal();
		GUILayout.EndArea();			
	}
}
