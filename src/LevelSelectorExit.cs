/*
 * Opens the exit's trigger and twirl only if every listed level is empty or completed by the
 * current player; an empty list keeps it closed.
 */
using UnityEngine;

public class LevelSelectorExit : MonoBehaviour {
	public string[] levelsNeededCompleteToOpen;
	public GameObject twirl;
	public Collider passTrigger;
	
	private bool open = false;
	
	private void Start() {
		
		foreach(string levelThatNeedsToBeCompleted in levelsNeededCompleteToOpen) {
			if (levelThatNeedsToBeCompleted == string.Empty || 
			Game.Singleton.HasLevelBeenCompletedByCurrentPlayer(levelThatNeedsToBeCompleted)) {
				open = true;
			} else {
				open = false;
				break;
			}
		}
		
		passTrigger.enabled = open;
		
		twirl.SetActiveRecursively(open);
		
	}
}
