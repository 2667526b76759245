// The host's command loop: turns typed commands into touches, keys and GUI clicks for the engine
// stand-in, runs frames, and prints what the screen shows as text.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Text;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

namespace Host
{
	/// <summary>
	/// Holds a table from each command word to a handler. The handler takes the rest of the line
	/// and returns the reply, and Run is the way in.
	/// </summary>
	public class Shell
	{
		/// <summary>
		/// Each frame advances time by one sixtieth of a second, and Wait converts seconds into
		/// frames at this rate.
		/// </summary>
		public const float FrameTime = 1f / 60f;
		readonly Dictionary<string, Func<string, string>> commands = new Dictionary<string, Func<string, string>>();

		public Shell()
		{
			commands["show"] = a => Show();
			commands["scene"] = a => "scene: " + SceneManager.GetActiveScene().name;
			commands["tap"] = Tap;
			commands["swipe"] = Swipe;
			commands["key"] = Key;
			commands["gui"] = Gui;
			commands["click"] = Click;
			commands["type"] = Type;
			commands["wait"] = a => { Wait(ParseFloat(a)); return "waited " + a + " s"; };
			commands["frames"] = a => { Frames(int.Parse(a)); return "ran " + a + " frames"; };
			// Every static method in the assembly carrying CommandAttribute becomes a command. It
			// is invoked as (this shell, args), so it must take those two arguments and return a
			// string. Because these are registered after the built-ins, a command of the same name
			// replaces one of them.
			foreach (Type t in typeof(Shell).Assembly.GetTypes())
				foreach (MethodInfo m in t.GetMethods(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic))
				{
					CommandAttribute c = m.GetCustomAttribute<CommandAttribute>();
					if (c != null) commands[c.Name] = a => (string)m.Invoke(null, new object[] { this, a });
				}
		}

		/// <summary>Registers the scenes, loads the main menu and runs its first frames.</summary>
		public void Start(string scene = "MainMenuScene")
		{
			// The scenes must be registered before LoadScene can find the one named.
			SceneKit.RegisterScenes();
			EngineHost.LoadScene(scene);
			Frames(2);
		}

		/// <summary>
		/// The invariant culture makes "0.5" parse the same under every locale.
		/// </summary>
		public static float ParseFloat(string s) { return float.Parse(s, CultureInfo.InvariantCulture); }

		public string Run(string line)
		{
			line = line.Trim();
			// Blank lines and lines starting with # get null, meaning no reply.
			if (line.Length == 0 || line.StartsWith("#")) return null;
			int sp = line.IndexOf(' ');
			// The line splits at the first space. "type Player1 A B" gives the name "type" and the
			// args "Player1 A B".
			string name = sp < 0 ? line : line.Substring(0, sp), args = sp < 0 ? "" : line.Substring(sp + 1).Trim();
			Func<string, string> cmd;
			if (!commands.TryGetValue(name, out cmd)) return "unknown command: " + name + " (commands: " + string.Join(", ", commands.Keys) + ")";
			// Only format, argument and index errors become a reply; "frames x", for example,
			// answers "bad arguments for frames". Any other exception passes to the caller.
			try { return cmd(args); }
			catch (Exception e) when (e is FormatException || e is ArgumentException || e is IndexOutOfRangeException)
			{
				return "bad arguments for " + name + ": " + e.Message;
			}
		}

		public void Frames(int n) { for (int i = 0; i < n; i++) EngineHost.Frame(FrameTime); }
		/// <summary>
		/// "wait 0.5" runs 30 frames, and "wait 0" still runs one.
		/// </summary>
		public void Wait(float seconds) { Frames(Math.Max(1, (int)Math.Round(seconds / FrameTime))); }

		/// <summary>A finger that goes down on a screen point and lifts there (or at end) on the next frame.</summary>
		public void Touch(Vector2 start, Vector2 end)
		{
			// Down, an optional move carrying its delta, and up each take a frame. Three more
			// frames follow so that reactions to the touch can run, five or six frames in all.
			Input.FeedTouch(TouchPhase.Began, start, Vector2.zero);
			Frames(1);
			if (end != start)
			{
				Input.FeedTouch(TouchPhase.Moved, end, end - start);
				Frames(1);
			}
			Input.FeedTouch(TouchPhase.Ended, end, Vector2.zero);
			Frames(1);
			Frames(3);
		}

		/// <summary>
		/// GameObject.Find returns only active objects, and only the first one with the name.
		/// </summary>
		public static GameObject FindActive(string name) { return GameObject.Find(name); }

		/// <summary>Where a tap on an object lands: the middle of its collider, seen through the main camera.</summary>
		public static Vector2? ScreenPointOf(GameObject go)
		{
			Camera cam = Camera.main;
			if (cam == null) return null;
			// A 2D collider is preferred over a 3D one. With neither, the object cannot be tapped.
			Bounds? b = go.GetComponent<Collider2D>() != null ? go.GetComponent<Collider2D>().bounds
				: go.GetComponent<Collider>() != null ? go.GetComponent<Collider>().bounds : (Bounds?)null;
			if (b == null) return null;
			Vector3 c = b.Value.center;
			// The 2D collider's centre takes the object's own depth before projection.
			if (go.GetComponent<Collider2D>() != null) c.z = go.transform.position.z;
			Vector3 s = cam.WorldToScreenPoint(c);
			return new Vector2(s.x, s.y);
		}

		string Tap(string name)
		{
			GameObject go = FindActive(name);
			if (go == null) return "no active object named '" + name + "'";
			Vector2? p = ScreenPointOf(go);
			if (p == null) return "'" + name + "' has no collider to tap";
			// Each action notes the scene before it, so SceneChange can append " -> scene X" when
			// the action led to a load.
			string before = SceneManager.GetActiveScene().name;
			Touch(p.Value, p.Value);
			return "tapped " + name + SceneChange(before);
		}

		string Swipe(string dir)
		{
			// The swipe is 150 pixels wide and centred on the screen. "left" runs from mid.x + 75
			// to mid.x - 75.
			float d = dir == "left" ? -150 : dir == "right" ? 150 : 0;
			if (d == 0) return "swipe left or swipe right";
			Vector2 mid = new Vector2(Screen.width / 2f, Screen.height / 2f);
			string before = SceneManager.GetActiveScene().name;
			Touch(mid - new Vector2(d / 2, 0), mid + new Vector2(d / 2, 0));
			return "swiped " + dir + SceneChange(before);
		}

		string Key(string keyName)
		{
			KeyCode key;
			// Key names match without regard to case, so "escape" finds Escape.
			if (!Enum.TryParse(keyName, true, out key)) return "unknown key: " + keyName + " (keys: " + string.Join(", ", Enum.GetNames(typeof(KeyCode))) + ")";
			string before = SceneManager.GetActiveScene().name;
			Input.FeedKeyDown(key);
			Frames(1);
			Input.FeedKeyUp(key);
			Frames(4);
			return "pressed " + key + SceneChange(before);
		}

		string Gui(string text)
		{
			// The click is queued only if the last GUI pass drew a matching button.
			if (!GUI.LastPass.Any(e => e.kind == "button" && GuiMatches(e.text, text)))
				return "no GUI button '" + text + "' on screen";
			string before = SceneManager.GetActiveScene().name;
			GUI.QueueClick(text);
			Frames(1);
			// LastClickUsed is read right after the frame that handled the click, before the next
			// frames replace it.
			bool used = GUI.LastClickUsed;
			Frames(4);
			return (used ? "clicked GUI button " : "GUI button did not respond: ") + text + SceneChange(before);
		}

		static bool GuiMatches(string name, string wanted)
		{
			// A match is a trimmed, case-insensitive equality, or the part after the last '/'. An
			// entry "TableScene/dropdown" therefore matches "dropdown".
			return string.Equals(name.Trim(), wanted.Trim(), StringComparison.OrdinalIgnoreCase)
				|| string.Equals(name.Substring(name.LastIndexOf('/') + 1), wanted, StringComparison.OrdinalIgnoreCase);
		}

		string Click(string name)
		{
			GameObject go = FindActive(name);
			Button b = go == null ? null : go.GetComponent<Button>();
			if (b == null) return "no active UI button named '" + name + "'";
			if (!b.interactable || !b.enabled) return "button " + name + " is not interactable";
			string before = SceneManager.GetActiveScene().name;
			// onClick is called directly, not through a pointer. An exception is logged and the
			// frames still run, so the reply stays "clicked".
			try { b.onClick.Invoke(); }
			catch (Exception e) { Debug.LogException(e); }
			Frames(4);
			return "clicked " + name + SceneChange(before);
		}

		string Type(string args)
		{
			int sp = args.IndexOf(' ');
			// The text is everything after the field name, spaces included, and is empty when
			// nothing follows the name.
			string name = sp < 0 ? args : args.Substring(0, sp), text = sp < 0 ? "" : args.Substring(sp + 1);
			GameObject go = FindActive(name);
			InputField f = go == null ? null : go.GetComponent<InputField>();
			if (f == null) return "no active input field named '" + name + "'";
			Action<BaseEventData> select;
			try
			{
				// The select handler registered for this field runs first, as selecting the field
				// would.
				if (SceneKit.SelectHandlers.TryGetValue(go, out select)) select(new BaseEventData { selectedObject = go });
				f.text = text;
				f.onValueChanged.Invoke(text);
				Frames(1);
				// The end-edit event receives the field's current text, which the value-changed
				// handlers or the frame may have altered.
				f.onEndEdit.Invoke(f.text);
			}
			catch (Exception e) { Debug.LogException(e); }
			Frames(3);
			// The reply reports the text the field holds after all handlers, which can differ from
			// what was typed.
			return "typed into " + name + ": " + f.text;
		}

		static string SceneChange(string before)
		{
			string now = SceneManager.GetActiveScene().name;
			return now != before ? " -> scene " + now : "";
		}

		/// <summary>The screen as text: scene, active objects' pictures and texts, then the last GUI pass.</summary>
		public static string Show()
		{
			StringBuilder sb = new StringBuilder();
			sb.AppendLine("scene: " + SceneManager.GetActiveScene().name);
			foreach (GameObject go in EngineHost.ActiveObjects())
			{
				string line = Describe(go);
				if (line != null) sb.AppendLine("  " + go.name + line);
			}
			foreach (GUIEntry e in GUI.LastPass)
				sb.AppendLine(e.kind == "button" ? "  gui [" + e.text + "]" : "  gui " + e.kind + ": " + e.text.Replace("\n", " / "));
			return sb.ToString().TrimEnd();
		}

		static string Describe(GameObject go)
		{
			List<string> parts = new List<string>();
			SpriteRenderer sr = go.GetComponent<SpriteRenderer>();
			if (sr != null && sr.enabled && sr.sprite != null) parts.Add("picture " + sr.sprite.name);
			Image img = go.GetComponent<Image>();
			// A fully transparent image is not listed.
			if (img != null && img.enabled && img.sprite != null && img.color.a > 0) parts.Add("picture " + img.sprite.name);
			TextMesh tm = go.GetComponent<TextMesh>();
			if (tm != null && !string.IsNullOrEmpty(tm.text)) parts.Add("\"" + tm.text.Replace("\n", " / ") + "\"");
			GUIText gt = go.GetComponent<GUIText>();
			if (gt != null && gt.enabled && !string.IsNullOrEmpty(gt.text)) parts.Add("\"" + gt.text + "\"");
			Text t = go.GetComponent<Text>();
			if (t != null && t.enabled && !string.IsNullOrEmpty(t.text)) parts.Add("\"" + t.text.Replace("\n", " / ") + "\"");
			InputField f = go.GetComponent<InputField>();
			// Input fields are listed even when empty.
			if (f != null) parts.Add("input \"" + f.text + "\"");
			Button b = go.GetComponent<Button>();
			if (b != null) parts.Add(b.interactable && b.enabled ? "(click)" : "(click, disabled)");
			Collider2D c2 = go.GetComponent<Collider2D>();
			Collider c3 = go.GetComponent<Collider>();
			// A 3D collider counts as tappable only on a sprite or a TextMesh, like the tutorial's
			// board buttons.
			if ((c2 != null && c2.enabled) || (c3 != null && c3.enabled && (sr != null || tm != null))) parts.Add("(tap)");
			return parts.Count == 0 ? null : "  " + string.Join("  ", parts);
		}
	}
}
