/*
 * Holds shared GUI styles, images and outline settings, reached through a static singleton set in
 * Awake, plus static drawing helpers. The label overloads fill in missing colour and thickness
 * from the singleton and all end in one OutlinedLabel, so a GUIHelper must have woken first. The
 * two MuTo button helpers reserve a layout rectangle and detect touches by reading Input touches
 * on the Repaint event, rather than relying on GUI button results.
 */
using UnityEngine;

public class GUIHelper : MonoBehaviour
{
   

    static GUIHelper singleton;
    public static GUIHelper Singleton {
        get {
            return singleton;
        }
    }
    public Color outlineColor = Color.black;
    public int outlineThickness = 2;
    public Texture coinImage;
    public Texture timeImage;
	public Texture rescuedImage;
	public GUIStyle coinStyle;
    public GUIStyle timeStyle;
    public int spaceBetweenTimeAndCoin;
    public int spaceBeforeCoinImage;
	public int spaceBeforeRescuedImage;
    public GUIStyle backButton;
	public GUIStyle rescuedStyle;
	public Vector2 coinImageSize;
	public Vector2 timeImageSize;
	public Vector2 rescuedImageSize;

    void Awake() {
        singleton = this;
    }

    public static void LayoutOutlinedLabel(string text, GUIStyle style) {
        Rect position = GUILayoutUtility.GetRect(new GUIContent(text), style);
        OutlinedLabel(position, text, style, Singleton.outlineColor, Singleton.outlineThickness);
    }

    public static void LayoutOutlinedLabel(string text, GUIStyle style, Color outColor) {
        Rect position = GUILayoutUtility.GetRect(new GUIContent(text), style);
        OutlinedLabel(position, text, style, outColor, Singleton.outlineThickness);
    }

    public static void LayoutOutlinedLabel(string text, GUIStyle style, Color outColor, int thickness) {
		Rect position = GUILayoutUtility.GetRect(new GUIContent(text), style);
        OutlinedLabel(position, text, style, outColor, thickness);
    }

    public static void OutlinedLabel(Rect position, string text, GUIStyle style) {
        OutlinedLabel(position, text, style, Singleton.outlineColor, Singleton.outlineThickness);
    }

    public static void OutlinedLabel(Rect position, string text, GUIStyle style, Color outColor) {
        OutlinedLabel(position, text, style, outColor, Singleton.outlineThickness);
    }

    /// <summary>
    /// Draws the text twice: first in the outline colour, shifted right and down by thickness, then
    /// in its own colour at the original spot, giving a one-sided shadow. Example: thickness 2 puts
    /// the outline copy at (x+2, y+2).
    /// </summary>
    public static void OutlinedLabel(Rect position, string text, GUIStyle style, Color outColor, int thickness) {
        // The style is shared, so its text colour is changed only for the first draw and then
        // restored.
        Color backupColor = style.normal.textColor;
        style.normal.textColor = outColor;
        position.x += thickness;
        position.y += thickness;
        GUI.Label(position, text, style);
        position.x -= thickness;
        position.y -= thickness;

        style.normal.textColor = backupColor;
        GUI.Label(position, text, style);
    }

    // GUI.RepeatButton does not work when two fingers touching the holding button
    // we have to roll back to Input.GetMouseButton and drag the button finger away from holding button to end it
    // this causes ball acts like user want it to
    
	static bool GUIRectContainsScreenPoint(Rect rect, Vector2 point) {
		// Screen coordinates start at the bottom-left and GUI coordinates at the top-left, so y is
		// flipped before ScreenToGUIPoint applies the current GUI matrix.
		point.y = Screen.height - point.y; // y position is upside down
		Vector2 p = GUIUtility.ScreenToGUIPoint(point);
		return rect.Contains(p);
	}

    /// <summary>
    /// Returns true only on the Repaint in which a touch began inside the button, so one press
    /// reports once.
    /// </summary>
    public static bool LayoutMuToButton(GUIStyle buttonStyle) {
        bool isTouched = false;
		Rect buttonRect = GUILayoutUtility.GetRect(new GUIContent(""), buttonStyle);

        // OnGUI runs for several events per frame; checking touches only on Repaint counts each
        // touch once per frame and uses the rect from the finished layout.
        if (GUI.enabled && Event.current.type == EventType.repaint) {
            for (int i = 0; i < Input.touchCount; i++) {
                if (Input.GetTouch(i).phase == TouchPhase.Began) {
                    if (GUIRectContainsScreenPoint(buttonRect, Input.GetTouch(i).position)) {
                        isTouched = true;
                        break;
                    }
                }
            }
        }

        // With at most one touch, or no touch on the button, a normal RepeatButton is drawn and
        // its result is ignored. Otherwise the pressed background is drawn inside the style's
        // padding to show the press.
        if (Input.touchCount <= 1 || !isTouched) {
			GUI.RepeatButton(buttonRect, "", buttonStyle);
        }
        else {
            buttonRect.xMin += buttonStyle.padding.left;
            buttonRect.yMin += buttonStyle.padding.top;
            buttonRect.xMax -= buttonStyle.padding.right;
            buttonRect.yMax -= buttonStyle.padding.bottom;
            GUI.DrawTexture(buttonRect, buttonStyle.active.background, ScaleMode.StretchToFill);
        }

        return isTouched;
    }

    /// <summary>
    /// Unlike LayoutMuToButton, any touch that has not ended or been cancelled counts, so this
    /// returns true on every repaint while a finger rests on the button; the size is fixed to
    /// buttonSize.
    /// </summary>
    public static bool LayoutMuToRepeatButton(GUIContent guiContent, GUIStyle buttonStyle, Vector2 buttonSize) {
        bool isTouched = false;
		Rect buttonRect = GUILayoutUtility.GetRect(guiContent, buttonStyle, GUILayout.Width(buttonSize.x), GUILayout.Height(buttonSize.y));

        if (GUI.enabled && Event.current.type == EventType.repaint) {
            for (int i = 0; i < Input.touchCount; i++) {
                if ((Input.GetTouch(i).phase != TouchPhase.Ended) && (Input.GetTouch(i).phase != TouchPhase.Canceled)) {
                    if (GUIRectContainsScreenPoint(buttonRect, Input.GetTouch(i).position)) {
                        isTouched = true;
                        break;
                    }
                }
            }
        }

        if (Input.touchCount <= 1 || !isTouched) {
            GUI.RepeatButton(buttonRect, guiContent, buttonStyle);
        } else {
            // Here the pressed background fills the whole rectangle, without the padding inset.
            GUI.DrawTexture(buttonRect, buttonStyle.active.background, ScaleMode.StretchToFill);
        }

        return isTouched;
    }
}
