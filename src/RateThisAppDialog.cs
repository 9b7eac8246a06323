/*
 * Shows a modal rate-this-app prompt with three image buttons over a nearly frozen game. Launch
 * slows time, unlocks the cursor and, in virtual joystick mode, hides the joystick; it then sets
 * isOn so that OnGUI draws the dialog. Each button, and Escape, ends in Dismiss, which restores
 * normal time and locks the cursor again. Rate now and never both set
 * Game.Singleton.dontInvokeRateDialog, and rate now also opens a store link. Each of the three
 * buttons logs its choice to analytics when it is enabled.
 */
using UnityEngine;
using System.Collections.Generic;

public class RateThisAppDialog : MonoBehaviour {
	
	/// <summary>
	/// Awake sets this and OnDestroy clears it, so it holds the most recently awakened instance or
	/// null.
	/// </summary>
	public static RateThisAppDialog Singleton { get; set; }
		
	private void Awake() {
		Singleton = this;
	}
	
	private void OnDestroy() {
		Singleton = null;
	}
	
	public string iosLiteUrl;
	public string iosFullUrl;
	public string andLiteUrl;
	public string andFullUrl;
	
	public GUIStyle BackgroundStyle;
	public GUIStyle RatenowButtonStyle;
	public GUIStyle LaterButtonStyle;
	public GUIStyle NoneverButtonStyle;
	public GUIStyle QuestionTextStyle;
	
	private int sideSpace = 50;
	public int spaceBetweenButtons = 15;
	
	public int dialogPropability = 0;
	
	public bool isOn = false;
	
	public string launchInLiteAtStartOfLevel = "Jumping is Fun";
	public string launchInFullAlwaysAtEndOfLevel = "Dungeons";
	
	public List<string> doNotLaunchInFullAfterLevels;
	
	private void Update() {
		// Escape closes an open dialog as not now does, but it logs no analytics event.
		if(Input.GetKeyDown(KeyCode.Escape)) {
			if(isOn) {
				Dismiss();
			}
		}
	}
	
	/// <summary>
	/// The value is tiny but nonzero, so the game looks paused while Time.deltaTime/Time.timeScale
	/// in SettingsMenu.Update still gives finite real time.
	/// </summary>
	float RateThisAppDialogTimeScale {
		get { 
			return 1.11112e-06f;
		}
	}
	
	public void Launch() {
		Time.timeScale = RateThisAppDialogTimeScale;
		Screen.lockCursor = false;
		
		if(Game.Singleton.CurrentPlayer.cameraMode == MainCamera.Mode.VirtualJoystickControl) {
			GameObject.Find("Single Joystick").GetComponent<GUITexture>().enabled = false;
		}
		
		isOn = true;		
	}
	
	void RateNow() {
		Game.Singleton.dontInvokeRateDialog = true;
		
		if(Game.Singleton.flurryEnabled) {
			FlurryAnalyticHandler.Singleton.LogEvent("Rate this app dialog terminated", 
				new Dictionary<string, string> { {"method", "store opened"} }, false);
		}
		if(Game.Singleton.lite) {
			Application.OpenURL(andLiteUrl);
		} else {
			Application.OpenURL(andFullUrl);
		}
		
		// Passing store true leaves the virtual joystick hidden after the store link opens.
		Dismiss(store:true);
	}
	
	void Dismiss(bool store = false) {
		Time.timeScale = 1f;
		Screen.lockCursor =true;
		
		if(Game.Singleton.CurrentPlayer.cameraMode == MainCamera.Mode.VirtualJoystickControl && !store) {
			GameObject.Find("Single Joystick").GetComponent<GUITexture>().enabled = true;
		}
		
		isOn = false;
	}
	
	void Never( ) {
		if(Game.Singleton.flurryEnabled) {
			FlurryAnalyticHandler.Singleton.LogEvent("Rate this app dialog terminated", 
				new Dictionary<string, string> { {"method", "never clicked"} }, false);
		}
		Game.Singleton.dontInvokeRateDialog = true;	
		Dismiss(store:false);
	}
	
	void OnGUI() {
		if(isOn) {
			GUI.depth = 0; //besides shop
			GUI.matrix = Game.Singleton.GUIMatrix;	
			
			GUILayout.BeginArea(Game.Singleton.GetFullscreenGUIRect());
			GUILayout.BeginVertical();
			GUILayout.FlexibleSpace();
			GUILayout.BeginHorizontal();
			GUILayout.FlexibleSpace();
			GUILayout.BeginHorizontal(BackgroundStyle);
			GUILayout.BeginVertical();
			GUILayout.FlexibleSpace();
			GUILayout.BeginHorizontal();
			GUILayout.Space(sideSpace);
			GUILayout.Label(Loc.Str("ratethisappdialog_question"), QuestionTextStyle);
			GUILayout.Space(sideSpace);
			GUILayout.EndHorizontal();
			GUILayout.FlexibleSpace();
			GUILayout.BeginHorizontal();
			// This places the centre of the middle button at half the background width. With a
			// background of 600, buttons of 150 each and spacing of 15, the gap is 300-150-15-75 =
			// 60, so not now spans 225 to 375 around 300.
			GUILayout.Space(BackgroundStyle.fixedWidth/2f-RatenowButtonStyle.fixedWidth-spaceBetweenButtons-LaterButtonStyle.fixedWidth/2f);
			if(GUILayout.Button(string.Empty, RatenowButtonStyle)) {
				RateNow();
			}
			GUILayout.Space(spaceBetweenButtons);
			if(GUILayout.Button(string.Empty, LaterButtonStyle)) {
				if(Game.Singleton.flurryEnabled) {
					FlurryAnalyticHandler.Singleton.LogEvent("Rate this app dialog terminated", 
						new Dictionary<string, string> { {"method", "not now clicked"} }, false);
				}
				Dismiss();
			}
			GUILayout.Space(spaceBetweenButtons);				
			if(GUILayout.Button(string.Empty, NoneverButtonStyle)) {
				Never();
			}
			GUILayout.EndHorizontal();
			GUILayout.FlexibleSpace();
			GUILayout.EndVertical();
			GUILayout.EndHorizontal();
			GUILayout.FlexibleSpace();
			GUILayout.EndHorizontal();
			GUILayout.FlexibleSpace();
			GUILayout.EndVertical();	
			GUILayout.EndArea();
		}	
	}
}
