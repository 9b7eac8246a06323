using UnityEngine;

public class LevelEndScreen : MonoBehaviour {
	/// <summary>
	/// Minutes, seconds and hundredths: 83.456 seconds gives "1:23.45".
	/// </summary>
	public static string TimeToString(float time) {
		int hundredths = Mathf.FloorToInt(time * 100f);
		return string.Format("{0}:{1:00}.{2:00}", hundredths / 6000, hundredths / 100 % 60, hundredths % 100);
	}
}
