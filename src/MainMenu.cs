/*
 * Draws the title screen and routes the player from it to play, level selection, the secondary
 * menu, the buy screen or quitting. Start caches the sibling menus and opens a timed analytics
 * event, which is closed again by Escape in Update or by the play button. OnGUI lays out four
 * separate full-screen areas drawn over one another, so each block places itself without shifting
 * the others. The settings menu is switched on and off together with this component.
 */
using System.Collections.Generic;
using UnityEngine;

public class MainMenu : MonoBehaviour {

	
	public GUIStyle			playButton;
	public GUIStyle			otherButton;
	
	
	public GUIStyle			slider;
	public GUIStyle			sliderThumb;
	
	public int				spaceBetweenSliders = 10;
	
	SettingsMenu			settingsMenu;
	LevelSelectingMenu		levelSelectingMenu;
	AdjustmentUI			debugUI;
	public GUIStyle			buyMenuButton;
	
	public float			analyticEnterTime;
	
		
	// Use this for initialization
	void Start () {
		
		
		analyticEnterTime = Time.realtimeSinceStartup;
		
		if(Game.Singleton.flurryEnabled)
		{
			FlurryAnalyticHandler.Singleton.LogEvent("Time spent in Main menu", null, true);
		}
		
		levelSelectingMenu = GetComponent<LevelSelectingMenu>();
		
		settingsMenu = GameObject.Find("Main").GetComponent<SettingsMenu>();
		debugUI = GameObject.Find("Main").GetComponent<AdjustmentUI>();
		
		// OnEnable runs before Start on the first activation, while settingsMenu is still null and
		// its check skips it, so the settings menu has to be switched on explicitly here.
		settingsMenu.enabled = true;
		
		if(Game.Singleton.lastLevelWasGameEnd)
		{
			Game.Singleton.lastLevelWasGameEnd = false;
		}
		
		Screen.lockCursor = false;
	}
	
	void Update () 
	{
		if(Input.GetKeyDown(KeyCode.Escape))
		{
			if(Game.Singleton.flurryEnabled)
			{
				FlurryAnalyticHandler.Singleton.EndTimedEvent("Time spent in Main menu", null);
				
				// The same end-and-log pair runs under the play button, so both ways out of the
				// menu close the timed event opened in Start.
				if(Game.Singleton.CurrentPlayer.cameraMode == MainCamera.Mode.VirtualJoystickControl)
				{
					FlurryAnalyticHandler.Singleton.LogEvent("Joystick use start", 
						new Dictionary<string,string>() { 
						{ "start point", "at main menu" }
					}, false);
				}
		
			}
			Application.Quit();
		}
	}
	
	
	void OnGUI () 
	{
		// All sizes below are in the coordinates set by this matrix, and depth 2 draws this menu
		// behind OnGUI scripts with a lower depth.
		GUI.matrix = Game.Singleton.GUIMatrix;
		GUI.depth = 2;
		
		
		// First area is the top row: the expiry notice at the left, then, pushed right by the
		// flexible space, the version label while settings are open and the lite build's buy
		// button.
		GUILayout.BeginArea(Game.Singleton.GetFullscreenGUIRect());
		GUILayout.BeginHorizontal();
		
		if(Game.Singleton.CanExpire)
		{
			GUILayout.Label(string.Format("This testing/development copy of the game will expire on {0}.", Game.Singleton.ExpiryDate.ToShortDateString()));
		}
		
		
		GUILayout.FlexibleSpace();
		
		
		if(settingsMenu.settingsOpen)
			GUILayout.Label("Mazement v" + Game.Singleton.version);
		
		if(Game.Singleton.lite)
		{
			GUILayout.BeginVertical();
			// Centres the buy button vertically, so with a GUI height of 768 and a button height
			// of 100 the gap is 384 - 50 = 334.
			GUILayout.Space(Game.Singleton.guiResolution.y/2-buyMenuButton.fixedHeight/2);
			if(GUILayout.Button("", buyMenuButton))
			{
				Game.Singleton.GetComponent<BuyFullGameMenu>().Show();
				this.enabled = false;
			}
			GUILayout.EndVertical();
			GUILayout.Space(10);
		}
		
		GUILayout.EndHorizontal();
		GUILayout.EndArea();
		
		
		GUILayout.BeginArea(Game.Singleton.GetFullscreenGUIRect());
		GUILayout.BeginVertical();
		
		GUILayout.Space(Game.Singleton.guiResolution.y*0.05f);
		
		GUILayout.BeginHorizontal();
		GUILayout.FlexibleSpace();
		GUILayout.Label(Game.Singleton.logoImage);
		GUILayout.FlexibleSpace();
		GUILayout.EndHorizontal();
		
		GUILayout.Space(80);
		GUILayout.FlexibleSpace();
		
		GUILayout.EndVertical();
		GUILayout.EndArea();
		
		GUILayout.BeginArea(Game.Singleton.GetFullscreenGUIRect());
		GUILayout.BeginVertical();
		GUILayout.FlexibleSpace();

		GUILayout.BeginHorizontal();
		// Third area runs along the bottom, and this left gap is as wide as the settings menu's
		// button with its left margin on each side, so the row starts clear of that space.
		GUILayout.Space(Game.Singleton.GetComponent<SettingsMenu>().leftSpace);
		GUILayout.Space(Game.Singleton.GetComponent<SettingsMenu>().settingsButton.fixedWidth);
		GUILayout.Space(Game.Singleton.GetComponent<SettingsMenu>().leftSpace);
		
		
		if(Game.Singleton.debugFeatures)
		{
			GUILayout.BeginVertical();
			GUILayout.FlexibleSpace();
			if(GUILayout.Button("Jump to level", GUILayout.Height(50)))
			{
				this.enabled = false;
				levelSelectingMenu.enabled = true;
			}
			GUILayout.EndVertical();
		}
		
		GUILayout.FlexibleSpace();
		GUILayout.Space(Game.Singleton.GetComponent<SettingsMenu>().leftSpace);
		
		GUILayout.BeginVertical();
		GUILayout.FlexibleSpace();
		if(GUILayout.Button("", otherButton))
		{
			if(Game.Singleton.flurryEnabled)
			{
				FlurryAnalyticHandler.Singleton.LogEvent("... opened", null, false);
			}
			
			GetComponent<OtherMenu>().enabled = true;
			enabled = false;
		}
		GUILayout.EndVertical();
		
		GUILayout.Space(Game.Singleton.GetComponent<SettingsMenu>().leftSpace);
		GUILayout.EndHorizontal();
		
		GUILayout.Space(Game.Singleton.GetComponent<SettingsMenu>().bottomSpace);
		
		GUILayout.EndVertical();
		GUILayout.EndArea();
		

		GUILayout.BeginArea(Game.Singleton.GetFullscreenGUIRect());
		GUILayout.BeginVertical();
		GUILayout.FlexibleSpace();
		
		GUILayout.BeginHorizontal();
		GUILayout.FlexibleSpace();
		if(GUILayout.Button("", playButton))
		{
			if(Game.Singleton.flurryEnabled)
			{
				FlurryAnalyticHandler.Singleton.EndTimedEvent("Time spent in Main menu", null);
				
				if(Game.Singleton.CurrentPlayer.cameraMode == MainCamera.Mode.VirtualJoystickControl)
				{
					FlurryAnalyticHandler.Singleton.LogEvent("Joystick use start", 
						new Dictionary<string,string>() { 
						{ "start point", "at main menu" }
					}, false);
				}
		
			}
			
			this.enabled = false;
			
			LoadingScreen.Singleton.enabled = true;
			
			
			// There are three ways in. A player who finished the starting level goes to the
			// level-selection level; otherwise, with a non-empty starting level and the debug
			// panel hidden, the comic level loads; in any other case the level selector opens. The
			// loading screen is enabled before any branch, including the last one, which loads
			// nothing.
			if(Game.Singleton.HasLevelBeenCompletedByCurrentPlayer(Game.Singleton.startingLevel))
			{
				LoadingScreen.LoadLevel(Game.Singleton.LevelSelectionLevel);
				
				if(Game.Singleton.lite && Game.Singleton.flurryEnabled)
				{
					FlurryAdLauncher.Singleton.AddAd("mainmenuad", 1, true, 1000);
				}
			}
			else if(Game.Singleton.startingLevel != string.Empty && debugUI.shown == false)
			{
				LoadingScreen.LoadLevel(Game.Singleton.startComicLevel);
			}
			else
			{
				if(debugUI.shown)
					debugUI.shown = false;
				
				levelSelectingMenu.enabled = true;
			}
		}
		GUILayout.FlexibleSpace();
		GUILayout.EndHorizontal();
		GUILayout.Space(10);
		GUILayout.EndVertical();
		GUILayout.EndArea();
	}
	
	/// <summary>
	/// Keeps the settings menu's enabled state tied to this component, so it shows only while the
	/// main menu does.
	/// </summary>
	void OnEnable()
	{
		if(settingsMenu)
			settingsMenu.enabled = true;
	}
	
	void OnDisable()
	{
		if(settingsMenu)
			settingsMenu.enabled = false;
	}
}
