// Stand-in for the Unity engine (not Unity): immediate-mode GUI that draws nothing. Each OnGUI
// pass is recorded as text, one element a line, in screen pixels with y down from the top:
//   <Kind> <x> <y> <w> <h> <content>
// Kind is Button, Label, Box, Texture, TextField, Window, ScrollView, Scrollbar;
// content is "text", [textureName], and for styled elements style=<name> / bg=[texture];
// elements inside a window or scroll view are indented by two spaces. GUI.matrix, windows and
// scroll views move the rects. A Button answers true in the pass where mouse button 0 is released
// and both the press and the release fell inside its rect; the first such button takes the click.
// Windows are on top: outside a window, no control takes a click that falls on a button of a window
// drawn in the last pass (a window of labels lets it through to what lies beneath).
// A scroll view clips what is drawn and clicked in it to its rect, less its scrollbar (recorded as
// the thumb's rect), which the host drags to scroll it.
// The one pass a frame is Unity's Repaint (Event.current.type); Unity also runs OnGUI for Layout
// and for each input event of the frame, and Input reads the same in all of them.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Text;

namespace UnityEngine
{
	public enum TextAnchor { UpperCenter }
	public enum FontStyle { Bold }

	[Serializable]
	public class GUIStyleState
	{
		public Texture2D background;
		public Color textColor = Color.black;
	}

	[Serializable]
	public class GUIStyle
	{
		public string name = "";
		public GUIStyleState normal = new GUIStyleState();
		public TextAnchor alignment;
		public FontStyle fontStyle;

		// No fonts here: every character is 7 pixels wide (half the 14-pixel font size), a line 16.8 high.
		public Vector2 CalcSize(GUIContent content)
		{
			return new Vector2((content.text ?? "").Length * 7f, 14 * 1.2f);
		}
	}

	public enum EventType { Layout, Repaint }

	public class Event
	{
		public EventType type { get; set; }
		public static Event current { get; set; }
	}

	public class GUIContent
	{
		public string text = "";
		public GUIContent(string text) { this.text = text; }
	}

	public static class GUI
	{
		public delegate void WindowFunction(int id);

		public static Matrix4x4 matrix { get; set; } = Matrix4x4.identity;

		internal static List<string> lastPass = new List<string>();
		static List<string> current = new List<string>();
		static Stack<Vector2> offsets = new Stack<Vector2>();
		static Vector2 offset;
		static bool clickUsed, typedTaken;
		static int textFieldIndex, windowDepth, scrollIndex, scrollDragged = -1;
		static float scrollDragFrom;
		static Stack<Rect> clips = new Stack<Rect>();
		static List<Rect> windows = new List<Rect>(), lastWindows = new List<Rect>(); // buttons in windows
		static string focusedField;

		internal static void BeginPass()
		{
			current = new List<string>();
			Event.current = new Event { type = EventType.Repaint };
			matrix = Matrix4x4.identity;
			offsets.Clear();
			offset = Vector2.zero;
			clickUsed = typedTaken = false;
			textFieldIndex = windowDepth = scrollIndex = 0;
			windows = new List<Rect>();
			clips.Clear();
			if (!Input.GetMouseButton(0)) scrollDragged = -1;
		}

		internal static void EndPass() { lastPass = current; lastWindows = windows; }

		internal static void Reset() { lastWindows = new List<Rect>(); lastPass = new List<string>(); current = new List<string>(); focusedField = null; scrollDragged = -1; matrix = Matrix4x4.identity; }

		// ---- helpers ----
		static Vector2 MouseGui(Vector3 p) { return new Vector2(p.x, Screen.height - p.y); }

		static Rect ScreenRect(Rect r)
		{
			Vector3 a = matrix.MultiplyPoint3x4(new Vector3(r.x + offset.x, r.y + offset.y, 0));
			Vector3 b = matrix.MultiplyPoint3x4(new Vector3(r.x + offset.x + r.width, r.y + offset.y + r.height, 0));
			Rect sr = new Rect(Math.Min(a.x, b.x), Math.Min(a.y, b.y), Math.Abs(b.x - a.x), Math.Abs(b.y - a.y));
			if (clips.Count == 0) return sr;
			Rect c = clips.Peek();
			float x = Math.Max(sr.x, c.x), y = Math.Max(sr.y, c.y);
			return new Rect(x, y, Math.Max(0, Math.Min(sr.x + sr.width, c.x + c.width) - x), Math.Max(0, Math.Min(sr.y + sr.height, c.y + c.height) - y));
		}

		static void Record(string kind, Rect sr, string content)
		{
			if (clips.Count > 0 && (sr.width <= 0 || sr.height <= 0)) return; // clipped away
			current.Add(string.Format(CultureInfo.InvariantCulture, "{0}{1} {2} {3} {4} {5} {6}", new string(' ', offsets.Count * 2), kind,
				Math.Round(sr.x), Math.Round(sr.y), Math.Round(sr.width), Math.Round(sr.height), content).TrimEnd());
		}

		static string Q(string text) { return text == null ? "" : "\"" + text.Replace("\n", "\\n") + "\""; }
		static string T(Texture t) { return "[" + (t ? t.name : "null") + "]"; }

		static string S(GUIStyle style)
		{
			if (style == null) return "";
			StringBuilder b = new StringBuilder();
			if (!string.IsNullOrEmpty(style.name)) b.Append(" style=").Append(style.name);
			if (style.normal != null && style.normal.background) b.Append(" bg=").Append(T(style.normal.background));
			return b.ToString();
		}

		static bool Clicked(Rect sr)
		{
			if (clickUsed || !Input.GetMouseButtonUp(0)) return false;
			Vector2 at = MouseGui(Input.mousePosition);
			if (!sr.Contains(at) || !sr.Contains(MouseGui(Input.pressPosition))) return false;
			if (windowDepth == 0 && lastWindows.Exists(w => w.Contains(at))) return false;
			clickUsed = true;
			return true;
		}

		static bool DoButton(string kind, Rect r, string content, GUIStyle style)
		{
			Rect sr = ScreenRect(r);
			Record(kind, sr, content + S(style));
			if (windowDepth > 0) windows.Add(sr);
			return Clicked(sr);
		}

		// ---- controls ----
		public static bool Button(Rect r, string text) { return DoButton("Button", r, Q(text), null); }
		public static bool Button(Rect r, string text, GUIStyle style) { return DoButton("Button", r, Q(text), style); }
		public static bool Button(Rect r, Texture image) { return DoButton("Button", r, T(image), null); }

		public static int SelectionGrid(Rect r, int selected, string[] texts, int xCount)
		{
			if (texts == null || texts.Length == 0) return selected;
			xCount = Math.Max(1, xCount);
			int rows = (texts.Length + xCount - 1) / xCount;
			float w = r.width / xCount, h = r.height / rows;
			int result = selected;
			for (int i = 0; i < texts.Length; i++)
			{
				Rect cell = new Rect(r.x + (i % xCount) * w, r.y + (i / xCount) * h, w, h);
				if (DoButton("Button", cell, Q(texts[i]) + (i == selected ? " selected" : ""), null)) result = i;
			}
			return result;
		}

		public static void Label(Rect r, string text) { Record("Label", ScreenRect(r), Q(text)); }
		public static void Label(Rect r, string text, GUIStyle style) { Record("Label", ScreenRect(r), Q(text) + S(style)); }
		public static void Label(Rect r, Texture image) { Record("Label", ScreenRect(r), T(image)); }

		public static void Box(Rect r, string text) { Record("Box", ScreenRect(r), Q(text)); }

		public static void DrawTexture(Rect r, Texture image) { Record("Texture", ScreenRect(r), T(image)); }

		// Clicking inside focuses the field; text the host types goes to the focused field (or, if
		// none is focused, to the first field drawn). '\b' deletes the last character.
		public static string TextField(Rect r, string text)
		{
			text = text ?? "";
			Rect sr = ScreenRect(r);
			string key = "field" + textFieldIndex++;
			if (Input.GetMouseButtonDown(0))
			{
				if (sr.Contains(MouseGui(Input.mousePosition))) focusedField = key;
				else if (focusedField == key) focusedField = null;
			}
			if (focusedField == null && Input.inputString.Length > 0 && !typedTaken) focusedField = key;
			if (focusedField == key && !typedTaken)
			{
				typedTaken = true;
				StringBuilder b = new StringBuilder(text);
				foreach (char c in Input.inputString)
				{
					if (c == '\b') { if (b.Length > 0) b.Length--; }
					else if (c != '\n' && c != '\r') b.Append(c);
				}
				text = b.ToString();
			}
			Record("TextField", sr, Q(text) + (focusedField == key ? " focused" : ""));
			return text;
		}

		// ---- containers ----
		static void Push(Vector2 by) { offsets.Push(offset); offset += by; }
		static void Pop() { if (offsets.Count > 0) offset = offsets.Pop(); }

		// Vertical only: content taller than the view gets a 15-pixel scrollbar at the right; pressing
		// on it and dragging moves the content as far as the thumb is dragged.
		public static Vector2 BeginScrollView(Rect position, Vector2 scrollPosition, Rect viewRect)
		{
			Record("ScrollView", ScreenRect(position), "");
			int id = scrollIndex++;
			float over = Math.Max(0, viewRect.height - position.height);
			Rect clip = ScreenRect(new Rect(position.x, position.y, position.width - (over > 0 ? 15 : 0), position.height));
			if (over > 0)
			{
				Rect bar = ScreenRect(new Rect(position.x + position.width - 15, position.y, 15, position.height));
				if (Input.GetMouseButtonDown(0) && bar.Contains(MouseGui(Input.mousePosition))) { scrollDragged = id; scrollDragFrom = scrollPosition.y; }
				if (scrollDragged == id) scrollPosition.y = scrollDragFrom + (MouseGui(Input.mousePosition).y - MouseGui(Input.pressPosition).y) * viewRect.height / bar.height;
				scrollPosition.y = Math.Clamp(scrollPosition.y, 0, over);
				Record("Scrollbar", new Rect(bar.x, bar.y + bar.height * scrollPosition.y / viewRect.height, bar.width, bar.height * position.height / viewRect.height), "");
			}
			else scrollPosition.y = 0;
			clips.Push(clip);
			Push(new Vector2(position.x - scrollPosition.x, position.y - scrollPosition.y));
			return scrollPosition;
		}
		public static void EndScrollView() { Pop(); if (clips.Count > 0) clips.Pop(); }

		public static Rect Window(int id, Rect r, WindowFunction func, string title) { return Window(id, r, func, title, null); }
		public static Rect Window(int id, Rect r, WindowFunction func, string title, GUIStyle style)
		{
			Rect sr = ScreenRect(r);
			Record("Window", sr, ("id=" + id + " " + Q(title)).Trim() + S(style));
			Push(new Vector2(r.x, r.y));
			windowDepth++;
			try { func(id); }
			finally { Pop(); windowDepth--; }
			return r;
		}
	}
}
