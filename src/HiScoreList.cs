/*
 * Draws the current player's finished levels, one text line each in the dictionary's order, with a
 * back button at the bottom right; that button or Escape re-enables OtherMenu and disables this
 * list.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Lists the current player's finished levels with their time, coins and stars. Escape or the back
/// button returns to OtherMenu.
/// </summary>
public class HiScoreList : MonoBehaviour {
	public GUIStyle entryStyle;
	
	public float backButtonRightSpace = 10;
	public float backButtonBottomSpace = 10;
	
	void OnGUI() {
		GUI.matrix = Game.Singleton.GUIMatrix;
		
		GUILayout.BeginArea(Game.Singleton.GetFullscreenGUIRect());
		GUILayout.BeginVertical();
		
		foreach (KeyValuePair<string, Game.LevelStats> level in Game.Singleton.CurrentPlayer.completedLevels) {
			Game.LevelStats s = level.Value;
			// A level with 3 of 5 coins and 2 stars shows '3/5' and '**'.
			GUILayout.Label(string.Format("{0}  {1}  {2}/{3}  {4}", level.Key, LevelEndScreen.TimeToString(s.time),
				s.coinsCollected.Count, s.totalCoinsInLevel, new string('*', s.stars)), entryStyle);
		}
		
		GUILayout.FlexibleSpace();
		GUILayout.BeginHorizontal();
		GUILayout.FlexibleSpace();
		if (GUILayout.Button("", GUIHelper.Singleton.backButton)) {
			Close();
		}
		GUILayout.Space(backButtonRightSpace);
		GUILayout.EndHorizontal();
		GUILayout.Space(backButtonBottomSpace);
		
		GUILayout.EndVertical();
		GUILayout.EndArea();
	}
	
	void Update() {
		if (Input.GetKeyDown(KeyCode.Escape)) {
			Close();
		}
	}
	
	void Close() {
		GetComponent<OtherMenu>().enabled = true;
		enabled = false;
	}
}
