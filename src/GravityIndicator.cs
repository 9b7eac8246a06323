/*
 * Draws a background image at the bottom-right of the GUI area with a caret showing how far
 * gravity is tilted. The caret is scaled so that GravityController.Current.maxTilt reaches the
 * inner edge set by border. Nothing is drawn while there is no current controller.
 */
using UnityEngine;

public class GravityIndicator : MonoBehaviour {
    public Texture2D background;
    public int border;
    public Texture2D caret;
    void OnGUI() {
        GUI.matrix = Game.Singleton.GUIMatrix;
        if (GravityController.Current) {
            GUI.depth = 6;
            GUILayout.BeginArea(Game.Singleton.GetFullscreenGUIRect());
            GUILayout.BeginVertical();
            GUILayout.FlexibleSpace();
            GUILayout.BeginHorizontal();
            GUILayout.FlexibleSpace();
            GUILayout.Label(background, GUILayout.Width(background.width), GUILayout.Height(background.height));
            Rect lastRect = GUILayoutUtility.GetLastRect();
            float tilt = (Mathf.Deg2Rad*GravityController.Current.maxTilt);
            // The asin of the normalized component is the tilt angle, and dividing by maxTilt in
            // radians gives -1 to 1 within the allowed tilt. Example: maxTilt 30 with a 15-degree
            // x tilt gives 0.2618 / 0.5236 = 0.5, placing the caret halfway from the centre to the
            // edge.
            float x = Mathf.Asin(Physics.gravity.normalized.x) / tilt;
            float y = -Mathf.Asin(Physics.gravity.normalized.z) / tilt;
            Vector2 caretPos = new Vector2(lastRect.x + lastRect.width / 2f + x * ((lastRect.width - 2 * border) / 2f), lastRect.y + lastRect.height / 2f + y * ((lastRect.height - 2 * border) / 2f));
            Rect caretRect = new Rect(caretPos.x - caret.width/2, caretPos.y - caret.height/2, caret.width, caret.height);
            GUI.Label(caretRect, caret);
            GUILayout.EndHorizontal();
            GUILayout.EndVertical();
            GUILayout.EndArea(); 
        }
    }
}
