/*
 * Shows a full-screen offer to buy the full game, with a back button and a pulsing buy button that
 * opens the store page. Show enables the component and, outside the main menu and credits levels,
 * pauses play: it flags the PauseMenu, makes the ball's rigidbody kinematic, disables
 * GravityController, unlocks the cursor and removes the "mainmenuad" ad. Escape or the back button
 * undoes these steps and adds the ad back. OnGUI stores the back button's rectangle on each
 * repaint, and Update reads it to treat every other click as a buy tap.
 */
using UnityEngine;

public class BuyFullGameMenu : MonoBehaviour
{
    const float minGrowScale = 1f;
    const float maxGrowScale = 1.2f;
    public GUIStyle buyNowButton;
    public GUIStyle iOSBuyNowButton;
    public GUIStyle backButton;
    public Texture backGroundImage;
    public bool oneShot = false;
    /// <summary>
    /// Seconds into the current half of the buy button's pulse; reset to 0 each time the scale
    /// reaches an end.
    /// </summary>
    float t;
    float buyNowScale = 1;
    /// <summary>
    /// True while the buy button scales up from minGrowScale toward maxGrowScale, false while it
    /// shrinks back.
    /// </summary>
    bool growing = true;
    public Texture2D cropBackground;
    float pulseTime = 0.9f;
    public string iosFullUrl;
    public string androidFullUrl;
    /// <summary>
    /// Back button area in GUI coordinates from the last Repaint; it stays an empty rectangle until
    /// the first repaint, so an early click anywhere counts as a buy tap.
    /// </summary>
    Rect backButtonRect;
	
		public void Show() {
			// The main menu and credits have no ball or level to freeze, so there only the
			// component is enabled.
			if (Application.loadedLevelName != Game.Singleton.mainMenuLevel && Application.loadedLevelName != Game.Singleton.creditsLevel) {
				GameObject.Find("Main").GetComponent<PauseMenu>().buyMenuOn = true;
				Game.Singleton.GetBall().rigidbody.isKinematic = true;
				GameObject.Find("Level").GetComponent<GravityController>().enabled = false;
				Screen.lockCursor = false;
				
				if (Game.Singleton.flurryEnabled)
					FlurryAdLauncher.Singleton.DeleteAd("mainmenuad");
			}
			
			enabled = true;
		}
	
    void Update() {
		// Escape does the same as the back button; on the credits level it returns to the main
		// menu through the loading screen.
		if (Input.GetKeyDown(KeyCode.Escape)) {
            if (Application.loadedLevelName == Game.Singleton.mainMenuLevel) {
                GameObject.Find("MainMenu").GetComponent<MainMenu>().enabled = true;
                enabled = false;
            }
            else if (Application.loadedLevelName == Game.Singleton.creditsLevel) {
                enabled = false;
                LoadingScreen.Singleton.enabled = true;
                LoadingScreen.LoadLevel(Game.Singleton.mainMenuLevel);
            }
            else {
				
				GameObject.Find("Main").GetComponent<PauseMenu>().buyMenuOn = false;
                Game.Singleton.GetBall().rigidbody.isKinematic = false;
                GameObject.Find("Level").GetComponent<GravityController>().enabled = true;
                Screen.lockCursor = true;
                // With oneShot the whole GameObject is deactivated, not only this component.
                if (oneShot) {
                    gameObject.active = false;
                }
                enabled = false;
                if (Game.Singleton.flurryEnabled)
                    FlurryAdLauncher.Singleton.AddAd("mainmenuad", 1, true, 1000);
            }
        }
	
		Vector2 touchGUIPos = Input.mousePosition;
		// The inverse GUI matrix maps the screen-space mouse position into the scaled GUI space
		// that OnGUI lays out in, so it can be compared with backButtonRect.
		touchGUIPos = Game.Singleton.GUIMatrix.inverse.MultiplyPoint(touchGUIPos);
		touchGUIPos.y = Game.Singleton.guiResolution.y - touchGUIPos.y; // y position is upside down so we flip it back
		
		// Any press outside the back button opens the store, so the whole screen acts as the buy
		// button, not only the drawn one.
		if (Input.GetMouseButtonDown(0) && !backButtonRect.Contains(touchGUIPos)) {
			Application.OpenURL(androidFullUrl);
			if (Game.Singleton.flurryEnabled)
				FlurryAnalyticHandler.Singleton.LogEvent("Playstore opened for full game");
		}
    }

    void OnGUI() {
        GUI.matrix = Game.Singleton.GUIMatrix;
        GUILayout.BeginArea(Game.Singleton.GetFullscreenGUIRect());

        GUI.DrawTexture(Game.Singleton.GetFullscreenGUIRect(), cropBackground, ScaleMode.StretchToFill);
        GUI.DrawTexture(Game.Singleton.GetFullscreenGUIRect(), backGroundImage, ScaleMode.ScaleToFit);
        GUILayout.BeginVertical();
        GUILayout.FlexibleSpace();
        GUILayout.BeginHorizontal();
        GUILayout.Space(10f);
        GUILayout.BeginVertical();
        // The spacer equals the height difference, so the back button's bottom lines up with the
        // bottom of the taller buy button in the same row.
        GUILayout.Space(buyNowButton.fixedHeight - backButton.fixedHeight);
        if (GUILayout.Button("", backButton)) {
            if (Application.loadedLevelName == Game.Singleton.mainMenuLevel) {
                GameObject.Find("MainMenu").GetComponent<MainMenu>().enabled = true;
                enabled = false;
            }
            else if (Application.loadedLevelName == Game.Singleton.creditsLevel) {
                enabled = false;
                LoadingScreen.Singleton.enabled = true;
                LoadingScreen.LoadLevel(Game.Singleton.mainMenuLevel);
            }
            else {
				GameObject.Find("Main").GetComponent<PauseMenu>().buyMenuOn = false;
                Game.Singleton.GetBall().rigidbody.isKinematic = false;
                GameObject.Find("Level").GetComponent<GravityController>().enabled = true;
                Screen.lockCursor = true;
                if (oneShot) {
                    gameObject.active = false;
                }
                if (Game.Singleton.flurryEnabled)
                    FlurryAdLauncher.Singleton.AddAd("mainmenuad", 1, true, 1000);
            }
            enabled = false;
        }
        
        // Layout rectangles are only final outside the Layout event, so the rect is saved during
        // Repaint for Update to use.
        if (Event.current.type == EventType.Repaint) {
            backButtonRect = GUILayoutUtility.GetLastRect();
        }
		
        GUILayout.EndVertical();
        // Gap that centres the buy button: half the GUI width minus half the buy width, the back
        // width and the 10-unit left margin. Example with width 960, buy 300 and back 100: 480 -
        // 150 - 100 - 10 = 220, so the buy button spans 330 to 630, centred on 480.
        GUILayout.Space(Game.Singleton.guiResolution.x / 2f - buyNowButton.fixedWidth / 2f - backButton.fixedWidth - 10f);
        // Scales everything drawn after this by buyNowScale around the buy button's centre, which
        // sits 25 units above the bottom. GUI.matrix is set again at the start of each OnGUI, so
        // the scale does not build up.
        GUIUtility.ScaleAroundPivot(Vector2.one * buyNowScale, new Vector2(Game.Singleton.guiResolution.x / 2f, Game.Singleton.guiResolution.y - buyNowButton.fixedHeight / 2f - 25f));
        if (GUILayout.Button("", buyNowButton)) {
            Application.OpenURL(androidFullUrl);
            if (Game.Singleton.flurryEnabled)
                FlurryAnalyticHandler.Singleton.LogEvent("Playstore opened for full game");
        }
        // Mathf.Lerp clamps its fraction to 1, so once t reaches pulseTime the scale equals the
        // end value exactly and the equality test flips direction. Example: with t at 0.45 of
        // pulseTime 0.9, the scale is 1.1.
        if (growing) {
            t += Time.deltaTime;
            buyNowScale = Mathf.Lerp(minGrowScale, maxGrowScale, t / pulseTime);
            if (buyNowScale == maxGrowScale) {
                t = 0;
                growing = false;
            }
        }
        else {
            t += Time.deltaTime;
            buyNowScale = Mathf.Lerp(maxGrowScale, minGrowScale, t / pulseTime);
            if (buyNowScale == minGrowScale) {
                t = 0;
                growing = true;
            }
        }
        GUILayout.FlexibleSpace();
        GUILayout.EndHorizontal();
        GUILayout.Space(25f);
        GUILayout.EndVertical();
        GUILayout.EndArea();
    }
}
