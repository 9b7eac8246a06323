/*
 * Draws a row of six item icons centred at the bottom of the GUI area. The row appears only while
 * the ball is an egg, a level is loaded and no powerup shop is active. An icon is tinted with
 * notCollectedItemColor and drawn disabled while the current level reports zero of that item. Once
 * the count is at least one, the icon is drawn in the entry colour.
 */
using UnityEngine;

public class WitchItemIndicator : MonoBehaviour {

	private Rect tmpRect = new Rect();
	
	public Vector2 iconSize = Vector2.one * 100f;
	
	public Color notCollectedItemColor = Color.gray;
	
	public Texture2D batWingsIcon;
	public Texture2D bonesIcon;
	public Texture2D bottleIcon;
	public Texture2D pumpkinIcon;
	public Texture2D diamondIcon;
	public Texture2D wormIcon;

	// Use this for initialization
	void Start () {
	
	}
	
	void OnGUI() {
		if(!Game.Singleton.BallIsEgg || Level.Current == null || (PowerupShop.Current != null && PowerupShop.Current.Activated)) {
			return;
		}
		
		GUI.matrix = Game.Singleton.GUIMatrix;
		
		GUI.depth = 4; //to have font above it
		
		// One rectangle is reused on every call, spanning the whole GUI resolution under the GUI
		// matrix set above.
		tmpRect.Set(0f, 0f, Game.Singleton.guiResolution.x, Game.Singleton.guiResolution.y);
		GUILayout.BeginArea(tmpRect); 
		GUILayout.BeginVertical();
		GUILayout.FlexibleSpace();
		GUILayout.BeginHorizontal();
		GUILayout.FlexibleSpace();
		
		// The colour from entry is restored after the row, but GUI.enabled is reset to true rather
		// than to its value on entry.
		Color originalColor = GUI.color;
		// Example: a bones count of 0 disables and greys the bones icon, and a count of 2 draws it
		// in the entry colour.
		GUI.enabled = Level.Current.GetCurrentOtherStuffAmount(OtherStuff.Type.BatWings) > 0;
		GUI.color = GUI.enabled ? originalColor : notCollectedItemColor;
		GUILayout.Label(batWingsIcon, GUILayout.Width(iconSize.x), GUILayout.Height(iconSize.y));
		GUI.enabled = Level.Current.GetCurrentOtherStuffAmount(OtherStuff.Type.Bones) > 0;
		GUI.color = GUI.enabled ? originalColor : notCollectedItemColor;
		GUILayout.Label(bonesIcon, GUILayout.Width(iconSize.x), GUILayout.Height(iconSize.y));
		GUI.enabled = Level.Current.GetCurrentOtherStuffAmount(OtherStuff.Type.Bottle) > 0;
		GUI.color = GUI.enabled ? originalColor : notCollectedItemColor;
		GUILayout.Label(bottleIcon, GUILayout.Width(iconSize.x), GUILayout.Height(iconSize.y));
		GUI.enabled = Level.Current.GetCurrentOtherStuffAmount(OtherStuff.Type.Pumpkin) > 0;
		GUI.color = GUI.enabled ? originalColor : notCollectedItemColor;
		GUILayout.Label(pumpkinIcon, GUILayout.Width(iconSize.x), GUILayout.Height(iconSize.y));
		GUI.enabled = Level.Current.GetCurrentOtherStuffAmount(OtherStuff.Type.Diamond) > 0;
		GUI.color = GUI.enabled ? originalColor : notCollectedItemColor;
		GUILayout.Label(diamondIcon, GUILayout.Width(iconSize.x), GUILayout.Height(iconSize.y));
		GUI.enabled = Level.Current.GetCurrentOtherStuffAmount(OtherStuff.Type.Worm) > 0;
		GUI.color = GUI.enabled ? originalColor : notCollectedItemColor;
		GUILayout.Label(wormIcon, GUILayout.Width(iconSize.x), GUILayout.Height(iconSize.y));
		GUI.color = originalColor;
		GUI.enabled = true;
		
		GUILayout.FlexibleSpace();
		GUILayout.EndHorizontal();
		GUILayout.EndVertical();
		
		GUILayout.EndArea();
	}
}
