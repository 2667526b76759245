// Stand-in for the Unity engine (not Unity itself): PlayerPrefs in a file under persistentDataPath,
// Resources.Load over the game's Resources folder (text assets; blank placeholders for art), Debug
// to standard error, and the touch/key/mouse Input that the host feeds.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Newtonsoft.Json;

namespace UnityEngine
{
	public static class PlayerPrefs
	{
		static Dictionary<string, object> values;
		static string loadedFrom;

		static string FilePath { get { return Path.Combine(Application.persistentDataPath, "PlayerPrefs.json"); } }
		static Dictionary<string, object> Values
		{
			get
			{
				string path = FilePath;
				if (values == null || loadedFrom != path)
				{
					values = File.Exists(path)
						? JsonConvert.DeserializeObject<Dictionary<string, object>>(File.ReadAllText(path)) ?? new Dictionary<string, object>()
						: new Dictionary<string, object>();
					loadedFrom = path;
				}
				return values;
			}
		}
		public static int GetInt(string key) { return GetInt(key, 0); }
		public static int GetInt(string key, int defaultValue)
		{
			object v;
			return Values.TryGetValue(key, out v) && (v is long || v is int) ? Convert.ToInt32(v) : defaultValue;
		}
		public static string GetString(string key) { return GetString(key, ""); }
		public static string GetString(string key, string defaultValue)
		{
			object v;
			return Values.TryGetValue(key, out v) && v is string ? (string)v : defaultValue;
		}
		public static void SetInt(string key, int value) { Values[key] = (long)value; Save(); }
		public static void SetString(string key, string value) { Values[key] = value; Save(); }
		public static void Save() { File.WriteAllText(FilePath, JsonConvert.SerializeObject(Values)); }
	}

	public static class Resources
	{
		static readonly string[] textExtensions = { ".xml", ".txt", ".bytes", ".json", ".csv" };

		/// <summary>The Resources folder shipped beside the program (copied from src/Resources by the build).</summary>
		public static string Root = Path.Combine(AppContext.BaseDirectory, "Resources");

		public static Object Load(string path) { return Load(path, null); }
		public static T Load<T>(string path) where T : Object { return Load(path, typeof(T)) as T; }
		public static Object Load(string path, Type type)
		{
			foreach (string ext in textExtensions)
			{
				string file = Path.Combine(Root, path + ext);
				if (File.Exists(file) && (type == null || type == typeof(TextAsset)))
					return new TextAsset(File.ReadAllText(file)) { name = Path.GetFileName(path) };
			}
			if (type == typeof(TextAsset)) return null;
			if (type == null) type = path.StartsWith("Fonts/") ? typeof(Font) : typeof(Texture2D);
			return Placeholder(type, path);
		}

		/// <summary>Art is not shipped: any picture, font, sound or material is a blank placeholder named by its path.</summary>
		static Object Placeholder(Type type, string path)
		{
			if (type == typeof(Sprite)) return new Sprite { name = path };
			if (type == typeof(Texture2D) || type == typeof(Texture)) return new Texture2D(256, 256) { name = path };
			if (type == typeof(Font)) return new Font { name = path };
			if (type == typeof(AudioClip)) return new AudioClip { name = path };
			if (type == typeof(Material)) return new Material(path);
			if (type == typeof(GameObject)) return null;
			Object o = (Object)Activator.CreateInstance(type);
			o.name = path;
			return o;
		}
	}

	public static class Debug
	{
		public static void Log(object message) { Console.Error.WriteLine(message); }
		public static void LogWarning(object message) { Console.Error.WriteLine("Warning: " + message); }
		public static void LogError(object message) { Console.Error.WriteLine("Error: " + message); }
		public static void LogException(Exception e) { Console.Error.WriteLine("Exception: " + e); }
	}

	public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }

	public struct Touch
	{
		public Vector2 position;
		public Vector2 deltaPosition;
		public float deltaTime;
		public TouchPhase phase;
	}

	public enum KeyCode { None, Space, Escape, Return, Backspace, A, B, C, D, E, F, G, H, I, J, K, L, M, N, O, P, Q, R, S, T, U, V, W, X, Y, Z, Mouse0 }

	/// <summary>What the host feeds for the next frame; cleared after the frame.</summary>
	public static class Input
	{
		static readonly List<Touch> touchList = new List<Touch>();
		static readonly HashSet<KeyCode> down = new HashSet<KeyCode>(), up = new HashSet<KeyCode>();
		static bool mouseDown, mouseUp;
		public static bool multiTouchEnabled = true;
		public static Vector3 mousePosition { get; private set; }

		public static Touch[] touches { get { return touchList.ToArray(); } }
		public static int touchCount { get { return touchList.Count; } }
		public static Touch GetTouch(int index) { return touchList[index]; }
		public static bool GetKeyDown(KeyCode key) { return down.Contains(key); }
		public static bool GetKeyUp(KeyCode key) { return up.Contains(key); }
		public static bool GetMouseButtonDown(int button) { return button == 0 && mouseDown; }
		public static bool GetMouseButtonUp(int button) { return button == 0 && mouseUp; }

		/// <summary>A finger at a screen point for the next frame; the mouse follows it, as on a phone.</summary>
		public static void FeedTouch(TouchPhase phase, Vector2 position, Vector2 delta)
		{
			touchList.Clear();
			touchList.Add(new Touch { position = position, deltaPosition = delta, deltaTime = Time.unscaledDeltaTime, phase = phase });
			mousePosition = new Vector3(position.x, position.y, 0);
			mouseDown = phase == TouchPhase.Began;
			mouseUp = phase == TouchPhase.Ended || phase == TouchPhase.Canceled;
		}
		/// <summary>A key pressed and released: down on the next frame, up on the one after.</summary>
		public static void FeedKeyDown(KeyCode key) { down.Add(key); }
		public static void FeedKeyUp(KeyCode key) { up.Add(key); }

		internal static void EndFrame()
		{
			touchList.Clear();
			down.Clear();
			up.Clear();
			mouseDown = mouseUp = false;
		}
	}
}
