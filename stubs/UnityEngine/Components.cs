// Stand-in for Unity 4's built-in components: renderers, 2-D physics, camera, GUI, sound and animation.
// Only what the scripts call; no drawing and no real audio: what plays is printed through Host.Log.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public class Texture : Object
	{
		[SerializeField] internal int widthValue = 64, heightValue = 64;
		public int width { get { return widthValue; } }
		public int height { get { return heightValue; } }
	}

	public class Texture2D : Texture
	{
		public Texture2D(int width, int height) { widthValue = width; heightValue = height; }
	}

	public class Sprite : Object
	{
		internal Vector2 size;
		public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot)
		{
			return new Sprite { objectName = texture.name, size = new Vector2(rect.width / 100f, rect.height / 100f) };
		}
	}

	public class Renderer : Component
	{
		[SerializeField] internal bool enabledValue = true;
		public bool enabled { get { return enabledValue; } set { enabledValue = value; } }
		internal virtual Vector2 BaseSize { get { return new Vector2(1, 1); } }
		// The placeholder art's size times the scale, around the position.
		public Bounds bounds
		{
			get
			{
				Vector3 s = transform.lossyScale;
				Vector2 b = BaseSize;
				return new Bounds(transform.position, new Vector3(Math.Abs(b.x * s.x), Math.Abs(b.y * s.y), 0));
			}
		}
	}

	public class SpriteRenderer : Renderer
	{
		public Sprite sprite;
		internal override Vector2 BaseSize { get { return sprite != null ? sprite.size : base.BaseSize; } }
	}

	public class ParticleRenderer : Renderer { }

	public class ParticleSystem : Component
	{
		public float startLifetime = 1;
	}

	public class Collider2D : Behaviour
	{
		public bool isTrigger;
		internal virtual Vector2 Offset { get { return Vector2.zero; } }
		internal virtual Vector2 Size { get { return new Vector2(1, 1); } }
		public Bounds bounds
		{
			get
			{
				Vector3 s = transform.lossyScale;
				Vector2 o = Offset, b = Size;
				return new Bounds(transform.position + new Vector3(o.x * s.x, o.y * s.y, 0), new Vector3(Math.Abs(b.x * s.x), Math.Abs(b.y * s.y), 0));
			}
		}
		internal Rigidbody2D attachedRigidbody
		{
			get
			{
				for (Transform t = transform; t != null; t = t.parent)
				{
					Rigidbody2D body = t.gameObject.GetComponent<Rigidbody2D>();
					if (body != null) return body;
				}
				return null;
			}
		}
	}

	public class BoxCollider2D : Collider2D
	{
		public Vector2 size = new Vector2(1, 1);
		internal override Vector2 Size { get { return size; } }
	}

	public class CircleCollider2D : Collider2D
	{
		public float radius = 0.5f;
		internal override Vector2 Size { get { return new Vector2(2 * radius, 2 * radius); } }
	}

	public class PolygonCollider2D : Collider2D
	{
		public Vector2[] points = { new Vector2(-0.5f, -0.5f), new Vector2(0.5f, -0.5f), new Vector2(0.5f, 0.5f), new Vector2(-0.5f, 0.5f) };
		internal override Vector2 Offset { get { return new Vector2((points.Max(p => p.x) + points.Min(p => p.x)) / 2, (points.Max(p => p.y) + points.Min(p => p.y)) / 2); } }
		internal override Vector2 Size { get { return new Vector2(points.Max(p => p.x) - points.Min(p => p.x), points.Max(p => p.y) - points.Min(p => p.y)); } }
	}

	public enum ForceMode2D { Force = 0, Impulse = 1 }

	/// <summary>
	/// Only velocity and mass are modelled here. There is no gravity, drag or rotation, whereas a
	/// Unity Rigidbody2D falls under gravity by default.
	/// </summary>
	public class Rigidbody2D : Component
	{
		public Vector2 velocity;
		public float mass = 1;
		public void AddForce(Vector2 force, ForceMode2D mode)
		{
			// Force mode scales by the frame's Time.deltaTime, whereas Unity applies forces over
			// the fixed physics step.
			velocity += force * ((mode == ForceMode2D.Impulse ? 1 : Time.deltaTime) / mass);
		}
	}

	public class Collision2D
	{
		/// <summary>
		/// Only gameObject is filled in. Unity's Collision2D also reports the collider, contacts
		/// and relative velocity.
		/// </summary>
		internal Collision2D(Collider2D other) { gameObject = other.gameObject; }
		public GameObject gameObject { get; private set; }
	}

	// An orthographic camera looking along +z.
	public class Camera : Behaviour
	{
		public float orthographicSize = 5;
		public float nearClipPlane = 0.3f, farClipPlane = 1000;
		public float aspect { get { return Screen.width / (float)Screen.height; } }

		public static Camera main
		{
			get
			{
				return Engine.objects.Where(o => o.tag == "MainCamera" && !o.destroyed && o.activeInHierarchy)
					.Select(o => o.GetComponent<Camera>()).FirstOrDefault(c => c != null);
			}
		}

		public Vector3 ViewportToWorldPoint(Vector3 position)
		{
			Vector3 p = transform.position;
			return new Vector3(p.x + (position.x - 0.5f) * 2 * orthographicSize * aspect, p.y + (position.y - 0.5f) * 2 * orthographicSize, p.z + position.z);
		}
	}

	public static class GeometryUtility
	{
		public static Plane[] CalculateFrustumPlanes(Camera camera)
		{
			Vector3 p = camera.transform.position;
			float h = camera.orthographicSize, w = h * camera.aspect;
			// Only an orthographic box along +z is built, and camera rotation is ignored. Unity
			// derives the planes from the camera's real projection.
			return new[]
			{
				new Plane(new Vector3(1, 0, 0), p + new Vector3(-w, 0, 0)),
				new Plane(new Vector3(-1, 0, 0), p + new Vector3(w, 0, 0)),
				new Plane(new Vector3(0, 1, 0), p + new Vector3(0, -h, 0)),
				new Plane(new Vector3(0, -1, 0), p + new Vector3(0, h, 0)),
				new Plane(new Vector3(0, 0, 1), p + new Vector3(0, 0, camera.nearClipPlane)),
				new Plane(new Vector3(0, 0, -1), p + new Vector3(0, 0, camera.farClipPlane)),
			};
		}

		public static bool TestPlanesAABB(Plane[] planes, Bounds bounds)
		{
			Vector3 c = bounds.center, e = bounds.extents;
			foreach (Plane plane in planes)
			{
				Vector3 n = plane.normal;
				Vector3 farthest = c + new Vector3(n.x >= 0 ? e.x : -e.x, n.y >= 0 ? e.y : -e.y, n.z >= 0 ? e.z : -e.z);
				if (plane.GetDistanceToPoint(farthest) < 0) return false;
			}
			return true;
		}
	}

	// Placed at transform.position in viewport units, sized by the scale as a part of the screen, plus pixelInset.
	public class GUITexture : Behaviour
	{
		public Texture texture;
		public Color color = new Color(0.5f, 0.5f, 0.5f, 0.5f);
		public Rect pixelInset;

		public Rect GetScreenRect()
		{
			Vector3 p = transform.position, s = transform.lossyScale;
			return new Rect(p.x * Screen.width - s.x * Screen.width / 2 + pixelInset.x, p.y * Screen.height - s.y * Screen.height / 2 + pixelInset.y,
				s.x * Screen.width + pixelInset.width, s.y * Screen.height + pixelInset.height);
		}

		public bool HitTest(Vector3 screenPosition) { return GetScreenRect().Contains(screenPosition); }
	}

	public class GUIText : Behaviour
	{
		public string text = "";
	}

	public static class GUI
	{
		internal static readonly List<KeyValuePair<Rect, Texture>> drawn = new List<KeyValuePair<Rect, Texture>>();
		/// <summary>
		/// Nothing is drawn; the stub only records the call, unlike Unity, which renders the
		/// texture.
		/// </summary>
		public static void DrawTexture(Rect position, Texture image) { drawn.Add(new KeyValuePair<Rect, Texture>(position, image)); }
	}

	public class AudioClip : Object
	{
		[SerializeField] internal float lengthValue;
		public float length { get { return lengthValue; } }
	}

	public class AudioSource : Behaviour
	{
		public AudioClip clip;
		public bool loop;
		public bool playOnAwake = true;
		public float volume = 1;
		public float minDistance = 1;
		[SerializeField] internal bool muteValue;
		[NonSerialized] double playingUntil = -1;

		public bool mute
		{
			get { return muteValue; }
			set
			{
				if (value != muteValue && isPlaying) Host.Log("sound: " + clip.name + (value ? " muted" : " unmuted"));
				muteValue = value;
			}
		}

		public bool isPlaying { get { return playingUntil >= 0 && (loop || Time.unscaled < playingUntil); } }

		public void Play()
		{
			if (!enabled || !gameObject.activeInHierarchy || clip == null) return;
			playingUntil = Time.unscaled + clip.length;
			Host.Log("sound: " + clip.name + (mute ? " (muted)" : ""));
		}

		public static void PlayClipAtPoint(AudioClip clip, Vector3 position)
		{
			// The stub only logs the clip, while Unity creates a temporary object with an
			// AudioSource to play it.
			if (clip != null) Host.Log("sound: " + clip.name);
		}

		internal override void EngineAwake()
		{
			if (playOnAwake) Play();
		}
	}

	public class AnimationClip : Object
	{
		[SerializeField] internal float lengthValue;
		public float length { get { return lengthValue; } }
	}

	public struct AnimationInfo
	{
		internal AnimationClip clipValue;
		public AnimationClip clip { get { return clipValue; } }
	}

	public class Animator : Behaviour
	{
		[SerializeField] internal AnimationClip clip;
		[NonSerialized] internal readonly Dictionary<string, int> integers = new Dictionary<string, int>();
		public void SetInteger(string name, int value) { integers[name] = value; }
		public AnimationInfo[] GetCurrentAnimationClipState(int layerIndex)
		{
			// The layerIndex argument is ignored, and at most the one stored clip is returned.
			return clip == null ? new AnimationInfo[0] : new[] { new AnimationInfo { clipValue = clip } };
		}
	}
}
