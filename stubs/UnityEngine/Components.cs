// Stand-in for the Unity engine's built-in components and assets: cameras (screen and world are
// one plane), box colliders, renderers, text meshes, audio (what plays is printed), textures.
using System;
using System.Linq;

namespace UnityEngine
{
	public class Camera : Behaviour
	{
		static readonly Camera fallback = new Camera();

		public float orthographicSize = 5f;

		/// <summary>The camera tagged MainCamera in the scene.</summary>
		public static Camera main
		{
			get
			{
				GameObject go = Engine.All().FirstOrDefault(o => o.tag == "MainCamera" && o.GetComponent<Camera>() != null);
				// With no such camera this gives a shared default camera, where Unity gives null.
				return go == null ? fallback : go.GetComponent<Camera>();
			}
		}

		public static Camera mainCamera { get { return main; } }

		public Vector3 ScreenToWorldPoint(Vector3 position) { return position; }
		public Ray ScreenPointToRay(Vector3 position) { return new Ray { origin = new Vector3(position.x, position.y, -1000f) }; }
	}

	/// <summary>A box one unit wide around its object.</summary>
	public class Collider : Component
	{
		public bool Raycast(Ray ray, out RaycastHit hitInfo, float distance)
		{
			Vector3 p = transform.position;
			hitInfo = new RaycastHit();
			// Only the ray's origin is tested, not its direction, unlike Unity, which casts along
			// the ray against the collider's real shape.
			return Math.Abs(ray.origin.x - p.x) <= 0.5f && Math.Abs(ray.origin.y - p.y) <= 0.5f && Math.Abs(p.z - ray.origin.z) <= distance;
		}
	}

	public class Material : Object
	{
		public int renderQueue = 2000;
	}

	public class Renderer : Component
	{
		/// <summary>
		/// Unity's materials getter returns instanced copies, but here the same array is returned
		/// each time.
		/// </summary>
		public Material[] materials = { new Material() };
	}

	public class SpriteRenderer : Renderer
	{
		public Sprite sprite;
		public Color color = Color.white;
	}

	public class TextMesh : Component
	{
		public string text = string.Empty;
		public Color color = Color.white;
	}

	public class AudioClip : Object { }

	public class AudioSource : Behaviour
	{
		public AudioClip clip;
		public bool loop;
		public bool isPlaying { get; private set; }

		public void Play()
		{
			isPlaying = true;
			Engine.Print("sound: " + (clip == null ? "(none)" : clip.name) + (loop ? " (loop)" : string.Empty));
		}

		public void Stop()
		{
			isPlaying = false;
			Engine.Print("sound stopped: " + (clip == null ? "(none)" : clip.name));
		}

		public void PlayOneShot(AudioClip clip) { Engine.Print("sound: " + clip.name); }
	}

	public class Texture : Object
	{
		public virtual int width { get { return 0; } }
		public virtual int height { get { return 0; } }
	}

	public class Texture2D : Texture
	{
		int w, h;
		Color[] pixels;

		public Texture2D(int width, int height)
		{
			w = width;
			h = height;
			pixels = Enumerable.Repeat(Color.white, width * height).ToArray();
		}

		public override int width { get { return w; } }
		public override int height { get { return h; } }

		public Color[] GetPixels() { return (Color[])pixels.Clone(); }

		public bool Resize(int width, int height)
		{
			w = width;
			h = height;
			pixels = new Color[width * height];
			return true;
		}

		public void SetPixels(Color[] colors) { pixels = (Color[])colors.Clone(); }
		public void Apply() { }
	}

	public class Sprite : Object
	{
		public Texture2D texture { get; private set; }

		/// <summary>As in Unity, a rect that does not lie inside the texture gives no sprite.</summary>
		public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot)
		{
			if (rect.x < 0 || rect.y < 0 || rect.x + rect.width > texture.width || rect.y + rect.height > texture.height)
			{
				Debug.LogException(new ArgumentException(string.Format("Could not create sprite ({0}, {1}, {2}, {3}) from a {4}x{5} texture.",
					rect.x, rect.y, rect.width, rect.height, texture.width, texture.height)));
				return null;
			}
			return new Sprite { texture = texture, name = texture.name };
		}
	}

	public class TextAsset : Object
	{
		public string text { get; internal set; }
	}
}
