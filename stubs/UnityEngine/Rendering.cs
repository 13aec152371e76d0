// Stand-in for Unity's rendering, camera and screen types (renderers, sprites, textures, materials, canvas, GUIText, Camera, Screen, Cursor): they hold their values, nothing is drawn; plain, for this game's code to run; not Unity's code.
using System;

namespace UnityEngine
{
	public class Material : Object
	{
		public Color color = Color.white;
	}

	public class Texture : Object
	{
		internal int w = 100, h = 100;
		public int width { get { return w; } }
		public int height { get { return h; } }
	}

	public enum TextureFormat { Alpha8 = 1, ARGB4444 = 2, RGB24 = 3, RGBA32 = 4, ARGB32 = 5, RGB565 = 7, DXT1 = 10, DXT5 = 12 }

	public class Texture2D : Texture
	{
		internal Texture2D() { }
		public Texture2D(int width, int height, TextureFormat format, bool mipmap) { w = width; h = height; }
	}

	// A blank sprite is 1024 x 1024 pixels, an art sheet's usual size (10.24 units at 100 pixels per unit): the arena lays its tiles
	// and the fans' seats out by the sprites' widths.
	public class Sprite : Object
	{
		public Rect rect = new Rect(0, 0, 1024, 1024);
		public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot) { return new Sprite { rect = rect }; }
	}

	public class Renderer : Component
	{
		public bool enabled = true;
		public int sortingOrder;
		internal Material sharedMaterial;
		[NonSerialized] bool ownMaterial;
		// This renderer's own copy of its shared material, made at first use.
		public Material material
		{
			get
			{
				if (!ownMaterial) sharedMaterial = sharedMaterial == null ? new Material { name = "Default (Instance)" } : Instantiate(sharedMaterial);
				ownMaterial = true;
				return sharedMaterial;
			}
			set { sharedMaterial = value; ownMaterial = true; }
		}
	}

	public class MeshRenderer : Renderer { }

	public class SpriteRenderer : Renderer
	{
		public Sprite sprite;
		public Color color = Color.white;
		// The sprite's size at 100 pixels per unit, scaled like the object.
		public Bounds bounds
		{
			get
			{
				if (sprite == null) return new Bounds(transform.position, Vector3.zero);
				Vector3 s = transform.lossyScale;
				return new Bounds(transform.position, new Vector3(Math.Abs(sprite.rect.width / 100f * s.x), Math.Abs(sprite.rect.height / 100f * s.y), 0));
			}
		}
	}

	public class Canvas : Behaviour
	{
		public int sortingOrder;
	}

	public enum TextAlignment { Left, Center, Right }
	public enum TextAnchor { UpperLeft, UpperCenter, UpperRight, MiddleLeft, MiddleCenter, MiddleRight, LowerLeft, LowerCenter, LowerRight }

	public class GUIText : Behaviour
	{
		public string text = "";
		public TextAlignment alignment;
		public TextAnchor anchor;
	}

	// Orthographic: viewport (0,0)-(1,1) spans 2 * orthographicSize high and aspect times that wide around the camera.
	public class Camera : Behaviour
	{
		public float orthographicSize = 5;
		internal float aspect { get { return (float)Screen.width / Screen.height; } }

		// The object named "Main Camera", else the first camera (scene content: a placeholder "Main Camera" when there is none).
		public static Camera main
		{
			get
			{
				Camera first = null;
				foreach (GameObject g in Engine.objects)
				{
					if (!g.activeInHierarchy) continue;
					foreach (Component c in g.comps)
					{
						Camera cam = c as Camera;
						if (cam == null || !cam.isEnabled) continue;
						if (g.name == "Main Camera") return cam;
						if (first == null) first = cam;
					}
				}
				if (first != null) return first;
				GameObject m = GameObject.Find("Main Camera");
				return m != null ? m.GetComponent<Camera>() : null;
			}
		}

		public Vector3 WorldToViewportPoint(Vector3 p)
		{
			Vector3 l = Quaternion.Inverse(transform.rotation) * (p - transform.position);
			return new Vector3(l.x / (2 * orthographicSize * aspect) + 0.5f, l.y / (2 * orthographicSize) + 0.5f, l.z);
		}
		public Vector3 ViewportToWorldPoint(Vector3 v)
		{
			Vector3 l = new Vector3((v.x - 0.5f) * 2 * orthographicSize * aspect, (v.y - 0.5f) * 2 * orthographicSize, v.z);
			return transform.position + transform.rotation * l;
		}
	}

	public struct Resolution
	{
		public int width, height;
	}

	public static class Screen
	{
		static int w = 1920, h = 1080;
		public static int width { get { return w; } }
		public static int height { get { return h; } }
		public static Resolution currentResolution { get { return new Resolution { width = 1920, height = 1080 }; } }
		public static void SetResolution(int width, int height, bool fullscreen) { w = width; h = height; }
	}

	public static class Cursor
	{
		public static bool visible { get; set; } = true;
	}
}
