using System.Collections.Generic;

/// <summary>
/// The game's texts by key, in English.
/// </summary>
public class Loc {
	static Dictionary<string, string> texts = new Dictionary<string, string> {
		{ "checkpoint", "Checkpoint!" },
		{ "other_reallyresetprogress", "Do you really want to reset all progress?" },
		{ "other_resetprogress_done", "All progress has been reset." },
		{ "ratethisappdialog_question", "Enjoying the game? Please take a moment to rate it!" },
		{ "calibration_guide", "Hold the device the way you like to play and press Set. Reset returns to flat." }
	};
	
	/// <summary>
	/// An unknown key comes back as itself.
	/// </summary>
	public static string Str(string key) {
		string text;
		return texts.TryGetValue(key, out text) ? text : key;
	}
}
