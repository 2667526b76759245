// Stand-in for the Unity engine (not Unity itself): cameras whose screen/world conversions are
// exact inverses, colliders hit by their bounds, a Rigidbody under gravity, renderers, materials,
// placeholder art, text meshes and audio that "plays" for its clip length and is logged.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public class Camera : Behaviour
	{
		public bool orthographic;
		public float orthographicSize = 5f;
		public float fieldOfView = 60f;
		public float nearClipPlane = 0.3f;
		float? aspectOverride;
		public float aspect
		{
			get { return aspectOverride ?? (float)Screen.width / Screen.height; }
			set { aspectOverride = value; }
		}

		/// <summary>The first active camera tagged MainCamera.</summary>
		public static Camera main
		{
			get
			{
				foreach (GameObject go in EngineHost.ActiveObjects())
					if (go.tag == "MainCamera" && go.GetComponent<Camera>() != null) return go.GetComponent<Camera>();
				return null;
			}
		}

		float HalfHeightAt(float depth) { return orthographic ? orthographicSize : (float)Math.Tan(fieldOfView * Mathf.Deg2Rad / 2) * depth; }

		public Vector3 WorldToScreenPoint(Vector3 p)
		{
			Vector3 local = Quaternion.Inverse(transform.rotation) * (p - transform.position);
			float h = HalfHeightAt(local.z);
			return new Vector3((local.x / (h * aspect) + 1) / 2 * Screen.width, (local.y / h + 1) / 2 * Screen.height, local.z);
		}

		public Vector3 ScreenToWorldPoint(Vector3 s)
		{
			float h = HalfHeightAt(s.z);
			Vector3 local = new Vector3((s.x / Screen.width * 2 - 1) * h * aspect, (s.y / Screen.height * 2 - 1) * h, s.z);
			return transform.position + transform.rotation * local;
		}

		public Ray ScreenPointToRay(Vector3 s)
		{
			if (orthographic)
				return new Ray(ScreenToWorldPoint(new Vector3(s.x, s.y, nearClipPlane)), transform.forward);
			Vector3 far = ScreenToWorldPoint(new Vector3(s.x, s.y, 1));
			return new Ray(transform.position, far - transform.position);
		}
	}

	public class Collider : Component
	{
		public bool enabled = true;
		public virtual Bounds bounds { get { return new Bounds(transform.position, transform.lossyScale); } }
	}

	public class BoxCollider : Collider
	{
		public Vector3 center;
		public Vector3 size = Vector3.one;
		public override Bounds bounds
		{
			get
			{
				Vector3 s = transform.lossyScale;
				Vector3 abs = new Vector3(Math.Abs(s.x), Math.Abs(s.y), Math.Abs(s.z));
				return new Bounds(transform.position + Vector3.Scale(s, center), Vector3.Scale(abs, size));
			}
		}
	}

	public class Collider2D : Behaviour
	{
		public Vector2 offset;
		public virtual Bounds bounds { get { return new Bounds(transform.position + (Vector3)offset, transform.lossyScale); } }
	}

	public class BoxCollider2D : Collider2D
	{
		public Vector2 size = new Vector2(1, 1);
		public override Bounds bounds
		{
			get
			{
				Vector3 s = transform.lossyScale;
				return new Bounds(transform.position + new Vector3(offset.x * s.x, offset.y * s.y, 0),
					new Vector3(Math.Abs(s.x * size.x), Math.Abs(s.y * size.y), float.MaxValue));
			}
		}
	}

	public struct RaycastHit
	{
		public Collider collider;
		public float distance;
		public Vector3 point;
		public Transform transform { get { return collider == null ? null : collider.transform; } }
	}

	/// <summary>A class here, so the scripts' "hit != null" compiles; collider is null when nothing was hit.</summary>
	public class RaycastHit2D
	{
		public Collider2D collider;
		public Transform transform { get { return collider == null ? null : collider.transform; } }
		public static implicit operator bool(RaycastHit2D hit) { return hit != null && hit.collider != null; }
	}

	public static class Physics
	{
		public static Vector3 gravity = new Vector3(0, -9.81f, 0);

		public static bool Raycast(Ray ray, out RaycastHit hit) { return Raycast(ray, out hit, float.PositiveInfinity); }
		/// <summary>The nearest enabled, active collider whose bounds the ray crosses.</summary>
		public static bool Raycast(Ray ray, out RaycastHit hit, float maxDistance)
		{
			hit = new RaycastHit();
			float best = float.PositiveInfinity;
			foreach (GameObject go in EngineHost.ActiveObjects())
				foreach (Collider c in go.GetComponents<Collider>())
				{
					float d;
					if (c.enabled && c.bounds.IntersectRay(ray, out d) && d < best && d <= maxDistance)
					{
						best = d;
						hit = new RaycastHit { collider = c, distance = d, point = ray.GetPoint(d) };
					}
				}
			return hit.collider != null;
		}
	}

	public static class Physics2D
	{
		/// <summary>The topmost (nearest the camera, lowest z) enabled 2D collider under the point.</summary>
		public static RaycastHit2D Raycast(Vector2 origin, Vector2 direction)
		{
			// The direction argument is ignored here: the hit is the collider whose bounds contain
			// the origin point, unlike Unity, which casts a ray from the origin along the
			// direction and reports the first collider on it.
			RaycastHit2D hit = new RaycastHit2D();
			float bestZ = float.PositiveInfinity;
			foreach (GameObject go in EngineHost.ActiveObjects())
				foreach (Collider2D c in go.GetComponents<Collider2D>())
				{
					Bounds b = c.bounds;
					Vector3 p = new Vector3(origin.x, origin.y, b.center.z);
					if (c.enabled && b.Contains(p) && go.transform.position.z < bestZ)
					{
						bestZ = go.transform.position.z;
						hit.collider = c;
					}
				}
			return hit;
		}
	}

	/// <summary>Velocity integrated under gravity once a frame; no collisions.</summary>
	public class Rigidbody : Component
	{
		public Vector3 velocity;
		public Vector3 angularVelocity;

		/// <summary>
		/// The torque is added to angularVelocity unscaled, and StepAll never turns the transform
		/// by angularVelocity, unlike Unity, which scales torque by the body's inertia and rotates
		/// the body.
		/// </summary>
		public void AddTorque(float x, float y, float z) { angularVelocity += new Vector3(x, y, z); }

		internal static void StepAll(float dt)
		{
			if (dt <= 0) return;
			foreach (GameObject go in EngineHost.ActiveObjects())
				foreach (Rigidbody rb in go.GetComponents<Rigidbody>())
				{
					rb.velocity += Physics.gravity * dt;
					rb.transform.position += rb.velocity * dt;
				}
		}
	}

	public class Texture : Object
	{
		public int width = 256, height = 256;
	}

	public class Texture2D : Texture
	{
		public Texture2D(int width, int height) { this.width = width; this.height = height; name = ""; }
		/// <summary>
		/// SetPixel and Apply do nothing in this stub, so no pixel is stored; Unity keeps the pixel
		/// and uploads the changes on Apply.
		/// </summary>
		public void SetPixel(int x, int y, Color c) { }
		public void Apply() { }
	}

	public class Sprite : Object
	{
		/// <summary>
		/// Each read gives a new blank texture that only carries the sprite's name, unlike Unity,
		/// which returns the same texture the sprite was made from.
		/// </summary>
		public Texture2D texture { get { return new Texture2D(256, 256) { name = name }; } }
	}

	public class Font : Object { }

	public class TextAsset : Object
	{
		public string text { get; private set; }
		public TextAsset(string text) { this.text = text; }
	}

	public class Material : Object
	{
		public Color color = Color.white;
		public Texture mainTexture;
		public Material(string name) { this.name = name; }
		public Material(Material source) { name = source.name; color = source.color; mainTexture = source.mainTexture; }
		/// <summary>
		/// Only "_Color" is kept and SetFloat drops every value; Unity stores any property the
		/// material's shader declares.
		/// </summary>
		public void SetColor(string property, Color value) { if (property == "_Color") color = value; }
		public void SetFloat(string property, float value) { }
		public void SetTexture(string property, Texture value) { if (property == "_MainTex") mainTexture = value; }
	}

	public class Renderer : Component
	{
		public bool enabled = true;
		Material _material;
		public Material material
		{
			get { return _material ?? (_material = new Material("Default-Material")); }
			set { _material = value; }
		}
	}

	public class MeshRenderer : Renderer { }

	public class SpriteRenderer : Renderer
	{
		public Sprite sprite;
		public Color color = Color.white;
	}

	public class TextMesh : Component
	{
		public string text = "";
		public Color color = Color.white;
		public int fontSize;
	}

	[Obsolete("GUIText was removed from Unity; kept here for the scripts that still use it.")]
	public class GUIText : Behaviour
	{
		public string text = "";
		public int fontSize;
		public Color color = Color.white;
	}

	public class AudioClip : Object
	{
		/// <summary>Placeholder clips last one second.</summary>
		public float length = 1f;
	}

	public class AudioSource : Behaviour
	{
		public AudioClip clip;
		public float volume = 1f;
		public float pitch = 1f;
		public bool loop;
		float endsAt = -1;

		public bool isPlaying { get { return endsAt >= 0 && (loop || Time.realtimeSinceStartup < endsAt); } }
		public void Play() { Play(0); }
		/// <summary>The delay is in samples at 44.1 kHz, as Unity's.</summary>
		public void Play(ulong delay)
		{
			if (clip == null) return;
			endsAt = Time.realtimeSinceStartup + delay / 44100f + clip.length / Math.Max(pitch, 0.01f);
			Debug.Log("sound: " + clip.name + (volume <= 0 ? " (muted)" : ""));
		}
		public void Stop() { endsAt = -1; }
		/// <summary>
		/// Pause is the same as Stop here, so the position is lost; Unity keeps the playback
		/// position so that UnPause can carry on.
		/// </summary>
		public void Pause() { endsAt = -1; }
	}
}
