// Stand-in for the Unity engine (UnityEngine): renderers, materials, meshes and lights, holding their state; nothing is drawn.
using System.Collections.Generic;

namespace UnityEngine
{
	public class Renderer : Component
	{
		public bool enabled = true;
		[SerializeField]
		Material shared;
		bool ownMaterial;

		// As in Unity, the renderer's own copy of its material, made the first time it is asked for.
		public Material material
		{
			get
			{
				if (!ownMaterial && shared != null)
				{
					shared = new Material(shared);
					ownMaterial = true;
				}
				return shared;
			}
			set
			{
				shared = value;
				ownMaterial = false;
			}
		}
	}

	public class MeshRenderer : Renderer
	{
	}

	public class SpriteRenderer : Renderer
	{
		public Sprite sprite;
		public Color color = Color.white;

		// The box the sprite covers in the world: its rect at 100 pixels a unit around its pivot, through the transform.
		public Bounds bounds
		{
			get
			{
				if (sprite == null) return new Bounds(transform.position, Vector3.zero);
				// Unlike Unity, which divides by the sprite's own pixelsPerUnit, this stub always
				// uses 100 pixels a unit.
				Vector3 size = new Vector3(sprite.rect.size.x / 100f, sprite.rect.size.y / 100f, 0f);
				Vector3 center = new Vector3((0.5f - sprite.pivot.x) * size.x, (0.5f - sprite.pivot.y) * size.y, 0f);
				Vector3 min = transform.TransformPoint(center), max = min;
				for (int i = 0; i < 4; i++)
				{
					Vector3 corner = center + new Vector3((i & 1) == 0 ? -size.x / 2 : size.x / 2, (i & 2) == 0 ? -size.y / 2 : size.y / 2, 0f);
					Vector3 p = transform.TransformPoint(corner);
					min = Vector3.Min(min, p);
					max = Vector3.Max(max, p);
				}
				return new Bounds((min + max) / 2f, max - min);
			}
		}
	}

	public class Material : Object
	{
		readonly Dictionary<string, Color> colors = new Dictionary<string, Color>();
		readonly Dictionary<string, Texture> textures = new Dictionary<string, Texture>();
		readonly Dictionary<string, Vector2> offsets = new Dictionary<string, Vector2>();

		// a material made in the editor: blank
		Material()
		{
		}

		public Material(Material source)
		{
			name = source.name + " (Instance)";
			colors = new Dictionary<string, Color>(source.colors);
			textures = new Dictionary<string, Texture>(source.textures);
			offsets = new Dictionary<string, Vector2>(source.offsets);
		}

		public Texture mainTexture
		{
			get
			{
				Texture texture;
				textures.TryGetValue("_MainTex", out texture);
				return texture;
			}
			set { textures["_MainTex"] = value; }
		}

		public void SetColor(string name, Color color)
		{
			colors[name] = color;
		}

		public void SetTexture(string name, Texture texture)
		{
			textures[name] = texture;
		}

		public void SetTextureOffset(string name, Vector2 offset)
		{
			offsets[name] = offset;
		}

		internal override Object Copy()
		{
			Material copy = new Material(this);
			copy.name = name + "(Clone)";
			return copy;
		}
	}

	public class MeshFilter : Component
	{
		/// <summary>
		/// This is a plain field, so reading mesh gives the shared mesh; in Unity, reading mesh
		/// gives a copy.
		/// </summary>
		public Mesh mesh;
	}

	public class Mesh : Object
	{
	}

	public class Light : Behaviour
	{
		public Color color = Color.white;
		public float intensity = 1f;
		public float range = 10f;
		public LightShadows shadows;
	}

	public enum LightShadows
	{
		None = 0
	}

	public static class RenderSettings
	{
		public static Color ambientLight = new Color(0.2f, 0.2f, 0.2f, 1f);
		public static Color fogColor = new Color(0.5f, 0.5f, 0.5f, 1f);
		public static float fogDensity = 0.01f;
	}

	public static class QualitySettings
	{
		public static int antiAliasing;
	}
}
