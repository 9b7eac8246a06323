/*
 * Sends end-of-level results to Everyplay as recording metadata, but only while a component
 * instance exists in the scene; Awake registers the newest instance, and OnDestroy clears it only
 * if no later instance replaced it.
 */
using UnityEngine;

public class VideoShareSettings : MonoBehaviour
{
	private static VideoShareSettings singleton;

	void Awake ()
	{
		singleton = this;
	}

	void OnDestroy ()
	{
		if (singleton == this) {
			singleton = null;
		}
	}

	public static void Set (string level_name, int rescued, int maxRescued, int coins, int maxCoins, double time, int stars)
	{
		if (singleton && Everyplay.SharedInstance.IsSupported()) {
			Everyplay.SharedInstance.SetMetadata ("level_name", level_name);
			Everyplay.SharedInstance.SetMetadata ("rescued", rescued);
			Everyplay.SharedInstance.SetMetadata ("max_rescued", maxRescued);
			Everyplay.SharedInstance.SetMetadata ("coins", coins);
			Everyplay.SharedInstance.SetMetadata ("max_coins", maxCoins);
			// Time is narrowed to float and stored as formatted text, not a number.
			Everyplay.SharedInstance.SetMetadata ("time", LevelEndScreen.TimeToString ((float) time));
			Everyplay.SharedInstance.SetMetadata ("stars", stars);
		}
	}
}
