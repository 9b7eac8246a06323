// Stand-in for the game engine (UnityEngine): immediate-mode GUI with a simple flow layout; what is drawn is recorded as the "screen".
using System;
using System.Collections.Generic;

namespace UnityEngine {
	public enum EventType { MouseDown = 0, MouseUp = 1, Repaint = 7, Layout = 8, repaint = 7 }
	public enum ScaleMode { StretchToFill, ScaleAndCrop, ScaleToFit }

	public class Event {
		public static Event current = new Event();
		/// <summary>
		/// Nothing here changes this type, while in Unity OnGUI runs once per event, so code there
		/// also sees Layout and input events.
		/// </summary>
		public EventType type = EventType.Repaint;
	}

	[Serializable]
	public class GUIStyleState {
		public Color textColor = Color.black;
		public Texture2D background;
	}

	[Serializable]
	public class RectOffset {
		public int left, right, top, bottom;
	}

	[Serializable]
	public class GUIStyle {
		public string name = "";
		public float fixedWidth, fixedHeight;
		public GUIStyleState normal = new GUIStyleState(), active = new GUIStyleState();
		public RectOffset padding = new RectOffset();
	}

	public class GUIContent {
		public string text = "";
		public Texture image;
		public GUIContent() { }
		public GUIContent(string text) { this.text = text; }
	}

	public class GUILayoutOption {
		internal bool width;
		internal float value;
	}

	public static class GUI {
		public static Matrix4x4 matrix = Matrix4x4.identity;
		public static Color color = Color.white;
		public static bool enabled = true;
		/// <summary>
		/// The depth is only stored and drawing order follows call order, while Unity draws
		/// controls with a lower depth on top.
		/// </summary>
		public static int depth;

		internal static void BeginCall() {
			matrix = Matrix4x4.identity;
			color = Color.white;
			enabled = true;
			GUILayoutUtility.groups.Clear();
		}

		public static void Label(Rect position, string text, GUIStyle style) { GUILayoutUtility.Draw("Label", position, text, style, "label"); }
		public static void Label(Rect position, Texture image) { GUILayoutUtility.Draw("Texture", position, image ? image.name : "", null, "label"); }
		public static void DrawTexture(Rect position, Texture image, ScaleMode scaleMode) { GUILayoutUtility.Draw("Texture", position, image ? image.name : "", null, "texture"); }
		public static bool Button(Rect position, GUIContent content, GUIStyle style) { return GUILayoutUtility.Draw("Button", position, content.text, style, "button"); }
		public static bool RepeatButton(Rect position, string text, GUIStyle style) { return GUILayoutUtility.Draw("RepeatButton", position, text, style, "button"); }
		public static bool RepeatButton(Rect position, GUIContent content, GUIStyle style) { return RepeatButton(position, content.text, style); }
		public static bool Toggle(Rect position, bool value, GUIContent content, GUIStyle style) {
			return GUILayoutUtility.Draw("Toggle" + (value ? " on" : " off"), position, content.text, style, "toggle") ? !value : value;
		}
	}

	public static class GUILayout {
		public static GUILayoutOption Width(float width) { return new GUILayoutOption { width = true, value = width }; }
		public static GUILayoutOption Height(float height) { return new GUILayoutOption { value = height }; }

		public static void BeginArea(Rect screenRect) { GUILayoutUtility.groups.Push(new GUILayoutUtility.Group { x = screenRect.x, y = screenRect.y, area = true }); }
		public static void EndArea() { GUILayoutUtility.End(); }
		public static void BeginHorizontal(params GUILayoutOption[] options) { GUILayoutUtility.Begin(true); }
		public static void BeginHorizontal(GUIStyle style, params GUILayoutOption[] options) { GUILayoutUtility.Begin(true); }
		public static void EndHorizontal() { GUILayoutUtility.End(); }
		public static void BeginVertical(params GUILayoutOption[] options) { GUILayoutUtility.Begin(false); }
		public static void EndVertical() { GUILayoutUtility.End(); }
		public static void Space(float pixels) { GUILayoutUtility.Place(pixels, pixels, true); }
		/// <summary>
		/// This takes no room here, so later controls follow straight on, while in Unity it expands
		/// to push them to the far end of the group.
		/// </summary>
		public static void FlexibleSpace() { }

		public static void Label(string text, params GUILayoutOption[] options) { Label(text, null, options); }
		public static void Label(string text, GUIStyle style, params GUILayoutOption[] options) {
			GUI.Label(GUILayoutUtility.GetRect(new GUIContent(text), style, options), text, style);
		}
		public static void Label(Texture image, params GUILayoutOption[] options) {
			GUI.Label(GUILayoutUtility.GetRect(new GUIContent { image = image }, null, options), image);
		}
		public static bool Button(string text, params GUILayoutOption[] options) { return Button(text, null, options); }
		public static bool Button(string text, GUIStyle style, params GUILayoutOption[] options) {
			return GUI.Button(GUILayoutUtility.GetRect(new GUIContent(text), style, options), new GUIContent(text), style);
		}
		public static bool RepeatButton(string text, GUIStyle style, params GUILayoutOption[] options) {
			return GUI.RepeatButton(GUILayoutUtility.GetRect(new GUIContent(text), style, options), text, style);
		}
		public static float HorizontalSlider(float value, float leftValue, float rightValue, GUIStyle slider, GUIStyle thumb, params GUILayoutOption[] options) {
			Rect rect = GUILayoutUtility.GetRect(new GUIContent(new string(' ', 12)), slider, options);
			if (GUI.enabled && Host.SlideIndex == GUILayoutUtility.slider) {
				value = Mathf.Clamp(Host.SlideValue, Mathf.Min(leftValue, rightValue), Mathf.Max(leftValue, rightValue));
				Host.SlideIndex = -1;
			}
			GUILayoutUtility.Draw("Slider " + GUILayoutUtility.slider++, rect, value.ToString("0.###"), slider, "horizontalslider");
			return value;
		}
	}

	public static class GUILayoutUtility {
		public class Drawn {
			public string kind, text, style;
			public Rect rect;
			public bool enabled;
			public override string ToString() { return kind + " '" + text + "' [" + style + "] " + rect + (enabled ? "" : " disabled"); }
		}

		internal class Group {
			public bool horizontal, area;
			public float x, y, width, height;
		}

		internal static List<Drawn> drawn = new List<Drawn>();
		internal static Stack<Group> groups = new Stack<Group>();
		internal static int slider;
		static Rect last;

		// Buttons and toggles return true when the host's click names their style or text.
		internal static bool Draw(string kind, Rect rect, string text, GUIStyle style, string defaultStyle) {
			string styleName = style != null && style.name != "" ? style.name : defaultStyle;
			drawn.Add(new Drawn { kind = kind, text = text, style = styleName, rect = rect, enabled = GUI.enabled });
			bool clickable = kind.Contains("Button") || kind.StartsWith("Toggle");
			if (clickable && GUI.enabled && !Host.ClickUsed && Host.Click != null && (Host.Click == styleName || Host.Click == text)) {
				Host.ClickUsed = true;
				return true;
			}
			return false;
		}

		internal static Rect Place(float width, float height, bool space = false) {
			if (groups.Count == 0) { groups.Push(new Group { area = true }); }
			Group g = groups.Peek();
			Rect r = g.horizontal ? new Rect(g.x + g.width, g.y, width, height) : new Rect(g.x, g.y + g.height, width, height);
			if (g.horizontal) {
				g.width += width;
				g.height = space ? g.height : Mathf.Max(g.height, height);
			} else {
				g.height += height;
				g.width = space ? g.width : Mathf.Max(g.width, width);
			}
			if (!space) { last = r; }
			return r;
		}

		internal static void Begin(bool horizontal) {
			Rect r = Place(0, 0);
			groups.Push(new Group { horizontal = horizontal, x = r.x, y = r.y });
		}

		internal static void End() {
			if (groups.Count == 0) { return; }
			Group g = groups.Pop();
			if (!g.area && groups.Count > 0) {
				Group parent = groups.Peek();
				if (parent.horizontal) {
					parent.width += g.width;
					parent.height = Mathf.Max(parent.height, g.height);
				} else {
					parent.height += g.height;
					parent.width = Mathf.Max(parent.width, g.width);
				}
				last = new Rect(g.x, g.y, g.width, g.height);
			}
		}

		public static Rect GetRect(GUIContent content, GUIStyle style, params GUILayoutOption[] options) {
			// Size is estimated as 8 pixels per character plus 16 wide and 20 high, where Unity
			// measures the text with the style's font and padding.
			float width = content.image ? content.image.width : 8 * content.text.Length + 16;
			float height = content.image ? content.image.height : 20;
			if (style != null && style.fixedWidth > 0) { width = style.fixedWidth; }
			if (style != null && style.fixedHeight > 0) { height = style.fixedHeight; }
			foreach (GUILayoutOption o in options) {
				if (o.width) { width = o.value; } else { height = o.value; }
			}
			return Place(width, height);
		}

		public static Rect GetLastRect() { return last; }
	}

	public static class GUIUtility {
		public static Vector2 ScreenToGUIPoint(Vector2 screenPoint) { return GUI.matrix.inverse.MultiplyPoint(screenPoint); }
		public static void ScaleAroundPivot(Vector2 scale, Vector2 pivotPoint) {
			Vector3 pivot = pivotPoint;
			GUI.matrix = Matrix4x4.TRS(pivot, Quaternion.identity, Vector3.one) * Matrix4x4.Scale(new Vector3(scale.x, scale.y, 1))
				* Matrix4x4.TRS(-pivot, Quaternion.identity, Vector3.one) * GUI.matrix;
		}
	}
}
