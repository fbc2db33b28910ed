// Stands in for the Unity engine's immediate-mode GUI: each call records what it draws, and the frame's event drives its controls.
using System.Collections.Generic;

namespace UnityEngine
{
	public enum EventType { MouseDown = 0, MouseUp = 1, ScrollWheel = 6, Repaint = 7, Used = 12, mouseDown = 0, mouseUp = 1 }

	public enum ScaleMode { StretchToFill }

	public class Event
	{
		public static Event current;
		public EventType type;
		public Vector2 mousePosition;
		public Vector2 delta;
	}

	public class GUIStyleState
	{
		public Color textColor;
	}

	public class GUIStyle
	{
		public Font font;
		public int fontSize;
		public GUIStyleState normal = new GUIStyleState();
		public GUIStyle() { }
		public GUIStyle(GUIStyle other) { font = other.font; fontSize = other.fontSize; normal.textColor = other.normal.textColor; }
	}

	// One thing a GUI call drew: its kind, rect, text or texture name, whether GUI.enabled held, and a control's value.
	public class GUIRecord
	{
		public string kind, text, value;
		public Rect rect;
		public bool enabled;
	}

	public static class GUI
	{
		public static readonly List<GUIRecord> drawn = new List<GUIRecord>();
		public static bool enabled = true;
		public static Color color = Color.white;
		public static int depth;
		static Rect? focused;

		static void Record(string kind, Rect rect, string text, string value = null)
		{
			drawn.Add(new GUIRecord { kind = kind, rect = rect, text = text, enabled = enabled, value = value });
		}

		static bool Clicked(Rect rect)
		{
			Event e = Event.current;
			// Fires on mouse-down here, unlike Unity, where a button reports a click when the
			// mouse is released over it.
			if (!enabled || e.type != EventType.MouseDown || !rect.Contains(e.mousePosition)) return false;
			e.type = EventType.Used;
			return true;
		}

		static string Name(Texture t) { return t == null ? "" : t.name; }

		public static bool Button(Rect rect, string text) { Record("Button", rect, text); return Clicked(rect); }
		public static bool Button(Rect rect, Texture image) { Record("Button", rect, Name(image)); return Clicked(rect); }
		/// <summary>
		/// Ignores the style, which Unity draws with.
		/// </summary>
		public static bool Button(Rect rect, string text, GUIStyle style) { return Button(rect, text); }
		public static void Box(Rect rect, string text, GUIStyle style) { Record("Box", rect, text); }
		public static void Label(Rect rect, string text) { Record("Label", rect, text); }
		public static void Label(Rect rect, string text, GUIStyle style) { Record("Label", rect, text); }
		public static void DrawTexture(Rect rect, Texture image) { Record("Texture", rect, Name(image)); }
		public static void DrawTexture(Rect rect, Texture image, ScaleMode scaleMode) { DrawTexture(rect, image); }

		public static int Toolbar(Rect rect, int selected, string[] texts, GUIStyle style)
		{
			float w = rect.width / texts.Length;
			for (int i = 0; i < texts.Length; i++) {
				var segment = new Rect(rect.x + i * w, rect.y, w, rect.height);
				Record("Toolbar", segment, texts[i], i == selected ? "selected" : null);
				if (Clicked(segment)) selected = i;
			}
			return selected;
		}

		public static float HorizontalSlider(Rect rect, float value, float leftValue, float rightValue)
		{
			// Jumps to the clicked point only on mouse-down with no dragging; Unity's slider also
			// follows a drag.
			if (Clicked(rect)) value = leftValue + (rightValue - leftValue) * (Event.current.mousePosition.x - rect.x) / rect.width;
			Record("Slider", rect, "", value.ToString("0.##"));
			return value;
		}

		public static string TextField(Rect rect, string text)
		{
			Event e = Event.current;
			if (e.type == EventType.MouseDown) focused = rect.Contains(e.mousePosition) ? rect : (focused.Equals(rect) ? null : focused);
			if (focused.Equals(rect)) text += Input.inputString;
			Record("TextField", rect, text, focused.Equals(rect) ? "focus" : null);
			return text;
		}
	}
}
