// Stand-in for the Unity engine (not Unity itself): the frame loop, messages called by name,
// coroutines, scene loading through builders the host registers, Time, Application, Screen and
// SceneManager. EngineHost is the stand-in's own door for the host program and tests.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	public static class EngineHost
	{
		static readonly List<GameObject> objects = new List<GameObject>();
		static readonly Dictionary<string, Action> builders = new Dictionary<string, Action>();
		static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();
		static string pendingScene;
		static bool building, inFrame;
		internal static string activeScene = "";
		public static int frameCount { get; private set; }
		/// <summary>Called once a frame after the scripts' Update (the tween stand-in hooks in here).</summary>
		public static event Action AfterUpdate;

		public static void RegisterScene(string name, Action builder) { builders[name] = builder; }

		internal static void Register(GameObject go) { objects.Add(go); }
		public static IEnumerable<GameObject> ActiveObjects() { return objects.Where(o => o.activeInHierarchy).ToList(); }

		/// <summary>Loads a scene now: everything not kept by DontDestroyOnLoad goes, the builder makes the new objects, then they wake.</summary>
		public static void LoadScene(string name)
		{
			if (!builders.ContainsKey(name)) { Debug.LogError("Scene '" + name + "' couldn't be loaded: no builder for it"); return; }
			foreach (GameObject go in objects.ToList())
				if (!go.destroyed && go.transform.parent == null && !go.keepOnLoad) DestroyObject(go);
			activeScene = name;
			building = true;
			try { builders[name](); }
			finally { building = false; }
			foreach (GameObject go in objects.ToList()) if (go.activeInHierarchy && !go.woken) Activated(go);
		}
		internal static void RequestScene(string name)
		{
			if (inFrame || building) pendingScene = name;
			else LoadScene(name);
		}
		public static bool SceneLoadPending { get { return pendingScene != null; } }

		/// <summary>Runs one frame of dt unscaled seconds.</summary>
		public static void Frame(float dt)
		{
			inFrame = true;
			frameCount++;
			Time.Advance(dt);
			try
			{
				// Physics moves once a frame by the frame's deltaTime, and no FixedUpdate is sent,
				// unlike Unity, which steps physics on a fixed timestep and calls FixedUpdate for
				// each step.
				Rigidbody.StepAll(Time.deltaTime);
				List<MonoBehaviour> live = Behaviours();
				foreach (MonoBehaviour b in live)
				{
					if (!Live(b) || b.started) continue;
					b.started = true;
					object r = Send(b, "Start");
					if (r is IEnumerator) b.StartCoroutine((IEnumerator)r);
				}
				foreach (MonoBehaviour b in live) if (Live(b)) Send(b, "Update");
				foreach (MonoBehaviour b in live) if (Live(b) || (!b.destroyed && b.gameObject.activeInHierarchy)) StepCoroutines(b, false);
				foreach (MonoBehaviour b in live) if (!b.destroyed && b.gameObject.activeInHierarchy) RunInvocations(b);
				AfterUpdate?.Invoke();
				foreach (MonoBehaviour b in live) if (Live(b)) Send(b, "LateUpdate");
				GUI.BeginPass();
				// OnGUI is sent once a frame here, unlike Unity, which calls it once per GUI
				// event, several times a frame.
				foreach (MonoBehaviour b in Behaviours()) if (Live(b) && b.started) Send(b, "OnGUI");
				GUI.EndPass();
				foreach (MonoBehaviour b in live) if (!b.destroyed && b.gameObject.activeInHierarchy) StepCoroutines(b, true);
			}
			finally
			{
				Input.EndFrame();
				inFrame = false;
			}
			if (pendingScene != null)
			{
				string s = pendingScene;
				pendingScene = null;
				LoadScene(s);
			}
		}

		/// <summary>The app goes to the background (true) or comes back (false): OnApplicationPause to every live script.</summary>
		public static void ApplicationPause(bool paused)
		{
			foreach (MonoBehaviour b in Behaviours()) if (Live(b)) Send(b, "OnApplicationPause", paused);
		}

		static bool Live(MonoBehaviour b) { return !b.destroyed && b.enabled && b.gameObject.activeInHierarchy; }
		static List<MonoBehaviour> Behaviours()
		{
			List<MonoBehaviour> list = new List<MonoBehaviour>();
			foreach (GameObject go in objects.ToList())
				if (go.activeInHierarchy)
					foreach (Component c in go.components.ToList()) if (c is MonoBehaviour && !c.destroyed) list.Add((MonoBehaviour)c);
			return list;
		}

		static void StepCoroutines(MonoBehaviour b, bool endOfFrame)
		{
			foreach (Coroutine c in b.coroutines.ToList())
				if (!c.done && c.Ready(endOfFrame)) c.Step();
			b.coroutines.RemoveAll(c => c.done);
		}

		static void RunInvocations(MonoBehaviour b)
		{
			foreach (Invocation i in b.invocations.ToList())
			{
				if (Time.time < i.next) continue;
				i.next += Math.Max(i.rate, 0.0001f);
				Call(b, i.method);
			}
		}

		internal static void ComponentAdded(Component c)
		{
			if (building || !(c is MonoBehaviour)) return;
			if (c.gameObject.activeInHierarchy) Wake((MonoBehaviour)c);
		}

		static void Wake(MonoBehaviour b)
		{
			if (!b.awoken)
			{
				b.awoken = true;
				Send(b, "Awake");
			}
			if (!b.destroyed && b.enabled && b.gameObject.activeInHierarchy) Send(b, "OnEnable");
		}

		internal static void Activated(GameObject go)
		{
			if (building) return;
			go.woken = true;
			foreach (Component c in go.components.ToList())
			{
				if (!go.activeInHierarchy) return;
				if (c is MonoBehaviour && !c.destroyed) Wake((MonoBehaviour)c);
			}
			foreach (Transform t in go.transform.children.ToList())
				if (t.gameObject.activeSelf && !t.destroyed) Activated(t.gameObject);
		}

		internal static void Deactivated(GameObject go)
		{
			foreach (Component c in go.components.ToList())
			{
				MonoBehaviour b = c as MonoBehaviour;
				if (b == null || b.destroyed) continue;
				foreach (Coroutine co in b.coroutines.ToList()) co.Stop();
				if (b.awoken && b.enabled) Send(b, "OnDisable");
			}
			foreach (Transform t in go.transform.children.ToList())
				if (t.gameObject.activeSelf && !t.destroyed) Deactivated(t.gameObject);
		}

		internal static void DestroyObject(GameObject go)
		{
			if (go.destroyed) return;
			if (go.activeInHierarchy) Deactivated(go);
			foreach (Transform t in go.transform.children.ToList()) DestroyObject(t.gameObject);
			foreach (Component c in go.components.ToList())
			{
				if (c is MonoBehaviour && ((MonoBehaviour)c).awoken) Send(c, "OnDestroy");
				c.destroyed = true;
			}
			go.destroyed = true;
			if (go.transform.parentRef != null) go.transform.parentRef.children.Remove(go.transform);
			objects.Remove(go);
		}

		internal static void DestroyComponent(Component c)
		{
			MonoBehaviour b = c as MonoBehaviour;
			if (b != null && b.awoken && b.enabled && b.gameObject.activeInHierarchy) Send(b, "OnDisable");
			c.destroyed = true;
			c.gameObject.components.Remove(c);
		}

		internal static GameObject Clone(GameObject original, Transform parent)
		{
			bool wasBuilding = building;
			building = true;
			GameObject copy = new GameObject(original.name, original.transform is RectTransform ? new[] { typeof(RectTransform) } : new Type[0]);
			copy.tag = original.tag;
			copy.layer = original.layer;
			copy.activeSelfFlag = original.activeSelfFlag;
			Transform t = copy.transform, o = original.transform;
			t.localPosition = o.localPosition; t.localRotation = o.localRotation; t.localScale = o.localScale;
			if (parent != null) t.SetParent(parent, false);
			foreach (Component c in original.components)
			{
				if (c is Transform) continue;
				Component n = (Component)c.MemberwiseCloneFor();
				n.gameObjectRef = copy;
				n.destroyed = false;
				if (n is MonoBehaviour) ((MonoBehaviour)n).ResetRuntimeState();
				copy.components.Add(n);
			}
			foreach (Transform child in o.children) Clone(child.gameObject, t);
			building = wasBuilding;
			if (parent == null && copy.activeInHierarchy) Activated(copy);
			return copy;
		}

		static MethodInfo Find(Type type, string name)
		{
			MethodInfo m;
			if (methods.TryGetValue((type, name), out m)) return m;
			for (Type t = type; t != null && m == null; t = t.BaseType)
				m = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
					.FirstOrDefault(x => x.Name == name);
			methods[(type, name)] = m;
			return m;
		}

		/// <summary>Calls a message by name, as Unity does; an exception is logged and the frame goes on.</summary>
		internal static object Send(Component c, string name, params object[] args)
		{
			MethodInfo m = Find(c.GetType(), name);
			if (m == null) return null;
			try { return m.Invoke(c, m.GetParameters().Length == 0 ? null : args); }
			catch (TargetInvocationException e) { Debug.LogException(e.InnerException); return null; }
		}

		internal static object Call(Component c, string name)
		{
			MethodInfo m = Find(c.GetType(), name);
			if (m == null) { Debug.LogError("Method " + name + " not found on " + c.GetType().Name); return null; }
			try { return m.Invoke(c, null); }
			catch (TargetInvocationException e) { Debug.LogException(e.InnerException); return null; }
		}
	}

	internal static class CloneExtension
	{
		static readonly MethodInfo clone = typeof(object).GetMethod("MemberwiseClone", BindingFlags.Instance | BindingFlags.NonPublic);
		public static object MemberwiseCloneFor(this object o) { return clone.Invoke(o, null); }
		public static void ResetRuntimeState(this MonoBehaviour b)
		{
			typeof(MonoBehaviour).GetField("coroutines", BindingFlags.Instance | BindingFlags.NonPublic).SetValue(b, new List<Coroutine>());
			typeof(MonoBehaviour).GetField("invocations", BindingFlags.Instance | BindingFlags.NonPublic).SetValue(b, new List<Invocation>());
			b.awoken = false;
			b.started = false;
		}
	}

	public class YieldInstruction { }

	public sealed class WaitForSeconds : YieldInstruction
	{
		internal float seconds;
		public WaitForSeconds(float seconds) { this.seconds = seconds; }
	}

	public sealed class WaitForEndOfFrame : YieldInstruction { }

	public sealed class Coroutine : YieldInstruction
	{
		readonly MonoBehaviour owner;
		readonly Stack<IEnumerator> stack = new Stack<IEnumerator>();
		object waiting;
		float resumeAt;
		int steppedFrame = -1;
		internal bool done;

		internal Coroutine(MonoBehaviour owner, IEnumerator routine)
		{
			this.owner = owner;
			stack.Push(routine);
		}

		internal void Stop() { done = true; }

		internal bool Ready(bool endOfFrame)
		{
			if (waiting is WaitForEndOfFrame) return endOfFrame;
			if (endOfFrame || steppedFrame == EngineHost.frameCount) return false;
			if (waiting is WaitForSeconds) return Time.time >= resumeAt;
			if (waiting is Coroutine) return ((Coroutine)waiting).done;
			return true;
		}

		internal void Step()
		{
			steppedFrame = EngineHost.frameCount;
			while (!done)
			{
				IEnumerator top = stack.Peek();
				bool moved;
				try { moved = top.MoveNext(); }
				catch (Exception e) { Debug.LogException(e); done = true; return; }
				if (!moved)
				{
					stack.Pop();
					if (stack.Count == 0) done = true;
					continue;
				}
				object y = top.Current;
				if (y is IEnumerator) { stack.Push((IEnumerator)y); continue; }
				waiting = y;
				if (y is WaitForSeconds) resumeAt = Time.time + ((WaitForSeconds)y).seconds;
				return;
			}
		}
	}

	public static class Time
	{
		public static float time { get; private set; }
		public static float deltaTime { get; private set; }
		public static float unscaledDeltaTime { get; private set; }
		public static float realtimeSinceStartup { get; private set; }
		public static float timeScale = 1f;
		internal static void Advance(float dt)
		{
			unscaledDeltaTime = dt;
			realtimeSinceStartup += dt;
			deltaTime = dt * timeScale;
			time += deltaTime;
		}
	}

	public static class Screen
	{
		/// <summary>
		/// Fixed, writable values that no display sets, unlike Unity, where Screen.width and
		/// Screen.height are read-only and report the real screen.
		/// </summary>
		public static int width = 480;
		public static int height = 800;
	}

	public enum RuntimePlatform { OSXEditor, OSXPlayer, WindowsPlayer, OSXDashboardPlayer, WindowsEditor, IPhonePlayer, Android, LinuxPlayer, WP8Player }
	public enum SystemLanguage { English, Polish, German, French, Spanish, Unknown }

	public static class Application
	{
		/// <summary>
		/// Always Android, unlike Unity, which reports the platform the player actually runs on.
		/// </summary>
		public static RuntimePlatform platform { get { return RuntimePlatform.Android; } }
		public static bool isPlaying { get { return true; } }
		public static int targetFrameRate = 60;
		public static SystemLanguage systemLanguage
		{
			get
			{
				string lang = Environment.GetEnvironmentVariable("GAME_LANGUAGE") ?? System.Globalization.CultureInfo.CurrentCulture.TwoLetterISOLanguageName;
				// Gives only Polish or English, taken from GAME_LANGUAGE or the process culture,
				// unlike Unity, which reports the operating system's language among many.
				return lang.StartsWith("pl", StringComparison.OrdinalIgnoreCase) ? SystemLanguage.Polish : SystemLanguage.English;
			}
		}
		/// <summary>From the GAME_DATA environment variable, else a folder under the user's home.</summary>
		public static string persistentDataPath
		{
			get
			{
				string path = Environment.GetEnvironmentVariable("GAME_DATA");
				if (string.IsNullOrEmpty(path))
					path = System.IO.Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.UserProfile), ".volleyball-game");
				System.IO.Directory.CreateDirectory(path);
				return path;
			}
		}
		[Obsolete] public static bool isLoadingLevel { get { return EngineHost.SceneLoadPending; } }
		[Obsolete] public static string loadedLevelName { get { return EngineHost.activeScene; } }
		[Obsolete] public static void LoadLevel(string name) { SceneManagement.SceneManager.LoadScene(name); }
		/// <summary>
		/// Only logs the URL, unlike Unity, which opens it.
		/// </summary>
		public static void OpenURL(string url) { Debug.Log("OpenURL: " + url); }
		/// <summary>
		/// Only logs, unlike Unity, which closes the player.
		/// </summary>
		public static void Quit() { Debug.Log("Application.Quit"); }
	}
}

namespace UnityEngine.SceneManagement
{
	public struct Scene
	{
		public string name { get; internal set; }
	}

	public static class SceneManager
	{
		/// <summary>
		/// Outside a frame or a scene build the scene is loaded at once, before this returns,
		/// unlike Unity, where SceneManager.LoadScene completes in the next frame.
		/// </summary>
		public static void LoadScene(string name) { EngineHost.RequestScene(name); }
		public static Scene GetActiveScene() { return new Scene { name = EngineHost.activeScene }; }
	}
}
