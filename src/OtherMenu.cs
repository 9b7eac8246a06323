/*
 * Shows the secondary menu with credits, progress reset, high scores, an optional Everyplay
 * button, a calibration level and a back button that returns to the main menu. The reset goes
 * through two dialogs that call back into this object by method name, and confirmAsk greys out the
 * menu from the first dialog until the last one is dismissed.
 */
using UnityEngine;

public class OtherMenu : MonoBehaviour 
{
	
	public GUIStyle		creditsButton;
	public GUIStyle		guidesButton;
	public GUIStyle		resetButton;
	public GUIStyle		achievementsAndHiscoreButton;
	public GUIStyle		gameCenterButton;
	public GUIStyle		storyButton;
	public GUIStyle		everyplayButton;
	
	// calibration
	public GUIStyle		calibrationButton;
	
	public float		spaceBetweenButtons = 10;
	
	public float		backButtonRightSpace = 10;
	public float		backButtonBottomSpace = 10;
	
	bool				confirmAsk;
	
	public string calibrationLevel = "calibration";
	
	private GUIHelper guiHelper;
	private Rect tmpRect = new Rect();
	
	
	// Use this for initialization
	void Start () 
	{
		guiHelper = Game.Singleton.GetComponent<GUIHelper>();
	}
	
	void OnGUI()
	{
		// Greying out the whole menu stops its buttons from being pressed behind the open dialog;
		// Escape in Update still works, since it does not go through the GUI.
		if(confirmAsk)
		{
			GUI.enabled = false;
		}
		
		GUI.matrix = Game.Singleton.GUIMatrix;
		
		
		tmpRect.Set(0, 0, Game.Singleton.guiResolution.x, Game.Singleton.guiResolution.y);
		
		GUILayout.BeginArea(tmpRect);
		GUILayout.BeginVertical();
		GUILayout.FlexibleSpace();
		GUILayout.BeginHorizontal();
		GUILayout.FlexibleSpace();
	
		if(GUILayout.Button("", creditsButton))
		{
			enabled = false;
			LoadingScreen.Singleton.enabled = true;
			
			LoadingScreen.LoadLevel(Game.Singleton.creditsLevel);
		}
		
		GUILayout.Space(spaceBetweenButtons);
		if(GUILayout.Button("", resetButton))
		{
			confirmAsk = true;
			
			// The dialog receives this object and the names of the methods to call for each
			// answer, so ResetConfirmed and ResetCancelled must keep those names.
			ConfirmDialog.Singleton.Show(this.gameObject, Loc.Str("other_reallyresetprogress"), "ResetConfirmed", "ResetCancelled");			
		}
		

		GUILayout.Space(spaceBetweenButtons);
		if(GUILayout.Button("", achievementsAndHiscoreButton))
		{
			GetComponent<HiScoreList>().enabled = true;
			enabled = false;
		}
		
		
		if(Everyplay.SharedInstance.IsSupported())
		{
			GUILayout.Space(spaceBetweenButtons);
			if(GUILayout.Button("", everyplayButton))
			{
				Everyplay.SharedInstance.Show();
			}
		}
		GUILayout.Space(spaceBetweenButtons);
		
		// Saved so the calibration button can be disabled in virtual-joystick camera mode, then
		// the earlier state, which may be off because of the dialog, restored afterwards.
		bool oldEnabled = GUI.enabled;
		
		GUI.enabled = oldEnabled && Game.Singleton.CurrentPlayer.cameraMode != MainCamera.Mode.VirtualJoystickControl;
		
		
		if(GUILayout.Button("", calibrationButton))
		{
			if(Game.Singleton.flurryEnabled)
			{
				FlurryAnalyticHandler.Singleton.LogEvent("Calibration started", null, false);
			}
			
			// Unlike the credits button, this loads without disabling the menu or enabling the
			// loading screen.
			LoadingScreen.LoadLevel(calibrationLevel);
		}
		

		GUI.enabled = oldEnabled;
		
		GUILayout.FlexibleSpace();
		GUILayout.EndHorizontal();
		GUILayout.FlexibleSpace();
		GUILayout.EndVertical();
		GUILayout.EndArea();
		

		
		GUILayout.BeginArea(Game.Singleton.GetFullscreenGUIRect());
		GUILayout.BeginVertical();
		GUILayout.FlexibleSpace();

		GUILayout.BeginHorizontal();
		GUILayout.FlexibleSpace();
		
		if(GUILayout.Button("", guiHelper.backButton))
		{
			Close();	
		}
		
		GUILayout.Space(backButtonRightSpace);
		
		GUILayout.EndHorizontal();
		
		GUILayout.Space(backButtonBottomSpace);
		
		GUILayout.EndVertical();
		GUILayout.EndArea();
	}
	
	void ResetCancelled()
	{
		confirmAsk = false;
	}
	
	void ResetConfirmed()
	{
		Game.Singleton.ResetState();
		
		// The success notice calls back ResetMessageConfirmed, which re-enables the menu, so
		// confirmAsk stays set until that notice is answered.
		ConfirmDialog.Singleton.Show(this.gameObject, Loc.Str("other_resetprogress_done"), "ResetMessageConfirmed", string.Empty);
	}
	
	void ResetMessageConfirmed()
	{
		confirmAsk = false;
	}

	
	void Update()
	{
		if(Input.GetKeyDown(KeyCode.Escape))
		{
			Close();
		}
	}
	
	void Close()
	{
		GetComponent<MainMenu>().enabled = true;
		enabled = false;
	}
}
