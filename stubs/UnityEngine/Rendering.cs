// Stand-in for Unity's rendering types, held only (nothing is drawn): textures with real pixel
// arrays, meshes, materials, shaders, renderers, particle systems, gizmos, the UI image, and the
// orthographic camera's mapping between viewport, screen and world.
using System.Collections.Generic;

namespace UnityEngine
{
	public enum TextureFormat { RGBA32, ARGB32 }

	public class Texture : Object
	{
		public int width { get; protected set; }
		public int height { get; protected set; }
	}

	public class Texture2D : Texture
	{
		Color32[] pixels;
		public TextureFormat format { get; }

		public Texture2D(int width, int height) : this(width, height, TextureFormat.RGBA32, false) { }
		public Texture2D(int width, int height, TextureFormat format, bool mipChain)
		{
			this.width = width;
			this.height = height;
			this.format = format;
			pixels = new Color32[width * height];
		}

		public Color32[] GetPixels32() { return (Color32[])pixels.Clone(); }
		public void SetPixels32(Color32[] colors) { pixels = (Color32[])colors.Clone(); }
		public void Apply() { }
	}

	public class Mesh : Object
	{
		public Vector3[] vertices = new Vector3[0];
		public int[] triangles = new int[0];
		public Vector3[] normals = new Vector3[0];
		public Vector2[] uv = new Vector2[0];
		public Vector2[] uv2 = new Vector2[0];
	}

	public class Shader : Object
	{
		static readonly Dictionary<string, Shader> shaders = new Dictionary<string, Shader>();
		/// <summary>
		/// An unknown name gives a new, empty Shader. Unity's Shader.Find returns null when no
		/// shader has that name.
		/// </summary>
		public static Shader Find(string name)
		{
			if (!shaders.TryGetValue(name, out Shader shader))
				shaders[name] = shader = new Shader { name = name };
			return shader;
		}
	}

	public class Material : Object
	{
		readonly Dictionary<string, Color> colors = new Dictionary<string, Color>();
		public Shader shader;
		public Texture mainTexture;

		public Material(Shader shader) { this.shader = shader; }
		public Material(Material source)
		{
			shader = source.shader;
			mainTexture = source.mainTexture;
			colors = new Dictionary<string, Color>(source.colors);
		}

		public void SetColor(string propertyName, Color color) { colors[propertyName] = color; }
		/// A colour never set is the shader's default tint, white.
		public Color GetColor(string propertyName) { return colors.TryGetValue(propertyName, out Color c) ? c : Color.white; }
	}

	public class Renderer : Component
	{
		public bool enabled = true;
		/// <summary>
		/// Reading material gives the shared object itself, as sharedMaterial does. In Unity,
		/// reading material first makes a copy for this renderer, so changes to it reach no other
		/// renderer.
		/// </summary>
		public Material material;
		public Material sharedMaterial { get { return material; } set { material = value; } }
	}

	public class MeshRenderer : Renderer { }

	public class MeshFilter : Component
	{
		public Mesh mesh;
	}

	public class ParticleSystem : Component
	{
		public Color startColor = Color.white;
		public bool isStopped { get; private set; }
		public void Stop() { isStopped = true; }
	}

	public static class Graphics
	{
		public static void DrawMesh(Mesh mesh, Matrix4x4 matrix, Material material, int layer) { }
	}

	public static class Gizmos
	{
		public static Color color;
		public static void DrawCube(Vector3 center, Vector3 size) { }
		public static void DrawWireCube(Vector3 center, Vector3 size) { }
		public static void DrawLine(Vector3 from, Vector3 to) { }
	}

	/// Orthographic: the view is 2 * orthographicSize high, as wide as the screen's aspect makes it,
	/// centred on the camera and turned with it.
	public class Camera : Behaviour
	{
		public float orthographicSize = 5f;

		Vector2 HalfSize { get { return new Vector2(orthographicSize * Screen.width / Screen.height, orthographicSize); } }

		public Vector3 ViewportToWorldPoint(Vector3 viewport)
		{
			Vector2 h = HalfSize;
			Vector3 offset = new Vector3((viewport.x * 2f - 1f) * h.x, (viewport.y * 2f - 1f) * h.y, viewport.z);
			return transform.position + transform.TransformDirection(offset);
		}

		public Vector3 WorldToViewportPoint(Vector3 world)
		{
			Vector2 h = HalfSize;
			Vector3 local = Transform.Turn(world - transform.position, -transform.rotation.angle);
			return new Vector3((local.x / h.x + 1f) * .5f, (local.y / h.y + 1f) * .5f, local.z);
		}

		public Vector3 ScreenToViewportPoint(Vector3 screen)
		{
			return new Vector3(screen.x / Screen.width, screen.y / Screen.height, screen.z);
		}
	}
}

namespace UnityEngine.UI
{
	public class RawImage : MonoBehaviour
	{
		public Color color = Color.white;
	}
}
