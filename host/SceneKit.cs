// The host's part of Unity's editor: helpers that scene builders use to make the objects a scene
// file would hold, and the registry of builders and extra commands found by their attributes.
using System;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace Host
{
	/// <summary>Marks a static method that builds the objects of the named scene.</summary>
	[AttributeUsage(AttributeTargets.Method)]
	public class SceneAttribute : Attribute
	{
		public string Name;
		public SceneAttribute(string name) { Name = name; }
	}

	/// <summary>Marks a static method string M(Shell shell, string args) that runs a host command.</summary>
	[AttributeUsage(AttributeTargets.Method)]
	public class CommandAttribute : Attribute
	{
		public string Name;
		public CommandAttribute(string name) { Name = name; }
	}

	public static class SceneKit
	{
		/// <summary>What selecting an input field calls (an EventTrigger in the editor), keyed by the field's object.</summary>
		public static readonly Dictionary<GameObject, Action<BaseEventData>> SelectHandlers = new Dictionary<GameObject, Action<BaseEventData>>();

		static bool registered;

		/// <summary>Registers every [Scene] builder with the engine stand-in.</summary>
		public static void RegisterScenes()
		{
			if (registered) return;
			registered = true;
			foreach (Type t in typeof(SceneKit).Assembly.GetTypes())
				foreach (MethodInfo m in t.GetMethods(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic))
				{
					SceneAttribute a = m.GetCustomAttribute<SceneAttribute>();
					if (a != null) EngineHost.RegisterScene(a.Name, (Action)m.CreateDelegate(typeof(Action)));
				}
		}

		public static GameObject Obj(string name, Transform parent = null, float x = 0, float y = 0, float z = 0)
		{
			GameObject go = new GameObject(name);
			if (parent != null) go.transform.SetParent(parent, false);
			go.transform.localPosition = new Vector3(x, y, z);
			return go;
		}

		public static T Add<T>(string name, Transform parent = null) where T : Component
		{
			return Obj(name, parent).AddComponent<T>();
		}

		/// <summary>The 2D screens' camera: world units are the 480x800 design pixels, origin in the middle.</summary>
		public static Camera Camera2D()
		{
			GameObject go = Obj("Main Camera", null, 0, 0, -10);
			go.tag = "MainCamera";
			Camera cam = go.AddComponent<Camera>();
			cam.orthographic = true;
			cam.orthographicSize = Screen.height / 2f;
			return cam;
		}

		/// <summary>A sprite with a 2D collider of the given size, tappable by name.</summary>
		public static GameObject Button2D(string name, string sprite, float x, float y, float w = 200, float h = 60, Transform parent = null, string tag = "Untagged")
		{
			GameObject go = Sprite(name, sprite, x, y, parent);
			go.tag = tag;
			go.AddComponent<BoxCollider2D>().size = new Vector2(w, h);
			return go;
		}

		public static GameObject Sprite(string name, string sprite, float x, float y, Transform parent = null, float z = 0)
		{
			GameObject go = Obj(name, parent, x, y, z);
			SpriteRenderer sr = go.AddComponent<SpriteRenderer>();
			if (sprite != null) sr.sprite = Resources.Load<Sprite>(sprite);
			return go;
		}

		public static TextMesh TextMesh(string name, Transform parent = null, float x = 0, float y = 0, float z = 0)
		{
			return Obj(name, parent, x, y, z).AddComponent<TextMesh>();
		}

		public static RectTransform UIObj(string name, Transform parent = null, float x = 0, float y = 0)
		{
			GameObject go = new GameObject(name, typeof(RectTransform));
			if (parent != null) go.transform.SetParent(parent, false);
			go.transform.localPosition = new Vector3(x, y, 0);
			return (RectTransform)go.transform;
		}

		public static Text UIText(string name, Transform parent = null, string text = "")
		{
			Text t = UIObj(name, parent).gameObject.AddComponent<Text>();
			t.text = text;
			return t;
		}

		public static Image UIImage(string name, Transform parent = null, string sprite = null)
		{
			Image i = UIObj(name, parent).gameObject.AddComponent<Image>();
			if (sprite != null) i.sprite = Resources.Load<Sprite>(sprite);
			return i;
		}

		/// <summary>A uGUI button (with its Image) calling onClick; the host's `click NAME` presses it.</summary>
		public static Button UIButton(string name, Transform parent, UnityEngine.Events.UnityAction onClick, string label = null)
		{
			RectTransform rt = UIObj(name, parent);
			rt.gameObject.AddComponent<Image>();
			Button b = rt.gameObject.AddComponent<Button>();
			if (onClick != null) b.onClick.AddListener(onClick);
			if (label != null) UIText("Text", rt, label);
			return b;
		}

		public static InputField UIInput(string name, Transform parent, Action<BaseEventData> onSelect = null)
		{
			RectTransform rt = UIObj(name, parent);
			rt.gameObject.AddComponent<Image>();
			InputField f = rt.gameObject.AddComponent<InputField>();
			if (onSelect != null) SelectHandlers[rt.gameObject] = onSelect;
			return f;
		}

		/// <summary>An inactive template object, as a prefab is in the editor.</summary>
		public static GameObject Prefab(string name)
		{
			GameObject go = new GameObject(name);
			go.SetActive(false);
			return go;
		}
	}
}
