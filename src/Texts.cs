using UnityEngine;

public class Texts : MonoBehaviour {
	/// <summary>
	/// A 3D text at the position, gone after the seconds.
	/// </summary>
	public static void ShowTextAt(string text, Vector3 position, float seconds) {
		GameObject textObject = new GameObject("Text");
		textObject.transform.position = position;
		textObject.AddComponent<TextMesh>().text = text;
		Destroy(textObject, seconds);
	}
}
