// Stand-in for the Unity engine (not Unity itself): immediate-mode GUI. Each OnGUI pass records
// what it draws (labels' text, buttons' label or background name, window contents) for the host
// to print; a click the host queued makes the matching GUI.Button return true once.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public enum TextAnchor { UpperLeft, UpperCenter, UpperRight, MiddleLeft, MiddleCenter, MiddleRight, LowerLeft, LowerCenter, LowerRight }
	public enum ScaleMode { StretchToFill, ScaleAndCrop, ScaleToFit }

	public class GUIStyleState
	{
		public Texture2D background;
		public Color textColor = Color.black;
	}

	public class GUIStyle
	{
		public GUIStyleState normal = new GUIStyleState(), active = new GUIStyleState();
		public TextAnchor alignment;
		public Font font;
		public int fontSize;
		public bool wordWrap;
		public GUIStyle() { }
		public GUIStyle(GUIStyle other)
		{
			normal = new GUIStyleState { background = other.normal.background, textColor = other.normal.textColor };
			active = new GUIStyleState { background = other.active.background, textColor = other.active.textColor };
			alignment = other.alignment; font = other.font; fontSize = other.fontSize; wordWrap = other.wordWrap;
		}
		public static GUIStyle none { get { return new GUIStyle(); } }
	}

	public class Event
	{
		/// <summary>
		/// One fixed instance, unlike Unity, whose current event changes with each event being
		/// processed.
		/// </summary>
		public static Event current { get; } = new Event();
		/// <summary>
		/// Does nothing, unlike Unity, which marks the event as used so that later controls ignore
		/// it.
		/// </summary>
		public void Use() { }
	}

	/// <summary>One thing an OnGUI pass drew: kind is "label", "button", "window" or "image" (a textless layout label's background).</summary>
	public class GUIEntry
	{
		public string kind, text;
		public Rect rect;
		public override string ToString() { return kind + " " + text; }
	}

	public static class GUI
	{
		public delegate void WindowFunction(int id);
		public static bool enabled = true;
		public static int depth;
		static List<GUIEntry> current = new List<GUIEntry>();
		static string pendingClick;
		static bool clickUsed;

		/// <summary>What the last finished pass drew.</summary>
		public static List<GUIEntry> LastPass { get; private set; } = new List<GUIEntry>();
		/// <summary>Whether the last queued click met its button.</summary>
		public static bool LastClickUsed { get; private set; }

		/// <summary>The next pass's GUI.Button drawn with this label (or background name) returns true once.</summary>
		public static void QueueClick(string labelOrBackground) { pendingClick = labelOrBackground; clickUsed = false; }

		internal static void BeginPass() { current = new List<GUIEntry>(); enabled = true; }
		internal static void EndPass()
		{
			LastPass = current;
			if (pendingClick != null) { LastClickUsed = clickUsed; pendingClick = null; }
		}

		public static string ButtonName(string text, GUIStyle style)
		{
			if (!string.IsNullOrEmpty(text)) return text;
			Texture2D bg = style == null ? null : style.normal.background;
			return bg == null || string.IsNullOrEmpty(bg.name) ? "" : bg.name;
		}

		internal static bool Matches(string name, string wanted)
		{
			if (string.IsNullOrEmpty(name)) return false;
			return string.Equals(name.Trim(), wanted.Trim(), StringComparison.OrdinalIgnoreCase)
				|| string.Equals(name.Substring(name.LastIndexOf('/') + 1), wanted, StringComparison.OrdinalIgnoreCase);
		}

		static void Record(string kind, string text, Rect rect = default(Rect))
		{
			if (!string.IsNullOrEmpty(text)) current.Add(new GUIEntry { kind = kind, text = text, rect = rect });
		}

		/// <summary>A button with neither text nor a named background is known by the first label drawn inside it this pass.</summary>
		static string LabelWithin(Rect r)
		{
			GUIEntry e = current.FirstOrDefault(c => c.kind == "label" && r.Contains(c.rect.center));
			return e == null ? "" : e.text;
		}

		public static bool Button(Rect r, string text) { return Button(r, text, null); }
		public static bool Button(Rect r, string text, GUIStyle style)
		{
			string name = ButtonName(text, style);
			if (name == "") name = LabelWithin(r);
			Record("button", name);
			if (pendingClick != null && !clickUsed && enabled && Matches(name, pendingClick))
			{
				clickUsed = true;
				return true;
			}
			return false;
		}
		public static void Label(Rect r, string text) { Record("label", text, r); }
		public static void Label(Rect r, string text, GUIStyle style) { Record("label", text, r); }
		/// <summary>
		/// Draws and records nothing, unlike Unity, which draws the texture in the rectangle.
		/// </summary>
		public static void DrawTexture(Rect r, Texture image) { }
		public static void DrawTexture(Rect r, Texture image, ScaleMode mode) { }
		public static void DrawTexture(Rect r, Texture image, ScaleMode mode, bool alphaBlend) { }
		public static Rect Window(int id, Rect r, WindowFunction func, string title, GUIStyle style) { return ModalWindow(id, r, func, title, style); }
		public static Rect ModalWindow(int id, Rect r, WindowFunction func, string title, GUIStyle style)
		{
			Record("window", title);
			func(id);
			return r;
		}
		public static Rect ModalWindow(int id, Rect r, WindowFunction func, string title) { return ModalWindow(id, r, func, title, null); }
		internal static void RecordLayoutLabel(string text, GUIStyle style = null)
		{
			if (string.IsNullOrEmpty(text) && style != null && style.normal.background != null) Record("image", style.normal.background.name);
			else Record("label", text);
		}
	}

	public class GUILayoutOption { }

	public static class GUILayout
	{
		/// <summary>
		/// Both return an option that carries no size, so every layout width and height is ignored,
		/// unlike Unity.
		/// </summary>
		public static GUILayoutOption Width(float w) { return new GUILayoutOption(); }
		public static GUILayoutOption Height(float h) { return new GUILayoutOption(); }
		public static void BeginArea(Rect r) { }
		public static void BeginArea(Rect r, GUIStyle style) { }
		public static void EndArea() { }
		/// <summary>
		/// Hands back the position it was given, unlike Unity, which returns it moved by any
		/// scrolling.
		/// </summary>
		public static Vector2 BeginScrollView(Vector2 pos, GUIStyle horizontal, GUIStyle vertical, params GUILayoutOption[] options) { return pos; }
		public static Vector2 BeginScrollView(Vector2 pos, params GUILayoutOption[] options) { return pos; }
		public static void EndScrollView() { }
		public static void BeginHorizontal(params GUILayoutOption[] options) { }
		public static void BeginHorizontal(GUIStyle style, params GUILayoutOption[] options) { }
		public static void EndHorizontal() { }
		public static void BeginVertical(params GUILayoutOption[] options) { }
		public static void BeginVertical(GUIStyle style, params GUILayoutOption[] options) { }
		public static void EndVertical() { }
		public static void Space(float pixels) { }
		public static void Label(string text, params GUILayoutOption[] options) { GUI.RecordLayoutLabel(text); }
		public static void Label(string text, GUIStyle style, params GUILayoutOption[] options) { GUI.RecordLayoutLabel(text, style); }
	}
}
