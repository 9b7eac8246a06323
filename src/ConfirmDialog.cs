/*
 * Centred dialog with a message, a confirm button and an optional cancel button; the choice goes
 * back to the caller as a SendMessage call to the named method. Show stores the arguments and
 * enables the component. OnGUI then draws the dialog at depth 0, in front of GUI drawn at higher
 * depths, until a button is pressed.
 */
using UnityEngine;

public class ConfirmDialog : MonoBehaviour {
    string message;
    string confirmCall;
    string cancelCall;
    GameObject caller;
    public int sideSpace = 50;
    public GUIStyle confirmButton;
    public GUIStyle cancelButton;
    public GUIStyle confirmQuestionTextStyle;
    public GUIStyle confirmBackgroundStyle;
	/// <summary>
	/// Set in Awake, so the last ConfirmDialog to wake is the one reached through it.
	/// </summary>
	public static ConfirmDialog Singleton {
		get; private set;
	}
	void Awake() {
		Singleton = this;
	}
	
    public void Show(GameObject caller, string message, string confirmCall, string cancelCall) {
        this.message = message;
        this.confirmCall = confirmCall;
        this.cancelCall = cancelCall;
        this.caller = caller;
        enabled = true;
    }

    void OnGUI() {
        GUI.depth = 0;
        GUI.matrix = Game.Singleton.GUIMatrix;
        GUILayout.BeginArea(Game.Singleton.GetFullscreenGUIRect());
        GUILayout.BeginVertical();
        GUILayout.FlexibleSpace();
        GUILayout.BeginHorizontal();
        GUILayout.FlexibleSpace();
        GUILayout.BeginHorizontal(confirmBackgroundStyle);
        GUILayout.Space(sideSpace);
        GUILayout.BeginVertical();
        GUILayout.FlexibleSpace();
        GUILayout.Label(message, confirmQuestionTextStyle);
        GUILayout.FlexibleSpace();
        GUILayout.BeginHorizontal();
        // An empty cancelCall means a confirm-only dialog, and this extra space centres the lone
        // confirm button between two flexible spaces; cancelCall must not be null.
        if (cancelCall.Length == 0)
            GUILayout.FlexibleSpace();

        if (GUILayout.Button("", confirmButton)) {
            // Disabling before SendMessage lets the handler call Show again and keep the new
            // dialog open.
            enabled = false;
            caller.SendMessage(confirmCall);
        }
        GUILayout.FlexibleSpace();
        if (cancelCall.Length > 0 && GUILayout.Button("", cancelButton)) {
            enabled = false;
            caller.SendMessage(cancelCall);
        }

        GUILayout.EndHorizontal();
        GUILayout.FlexibleSpace();
        GUILayout.EndVertical();
        GUILayout.Space(sideSpace);
        GUILayout.EndHorizontal();
        GUILayout.FlexibleSpace();
        GUILayout.EndHorizontal();
        GUILayout.FlexibleSpace();
        GUILayout.EndVertical();
        GUILayout.EndArea();
    }
}
