// Stand-in for the Unity engine's assets and renderers: Resources read from the output's Resources/ folder,
// TextAsset, Texture2D (LoadImage reads a PNG's size), Material, Shader, Mesh, MeshFilter, MeshRenderer,
// SpriteRenderer, Sprite, Font, AudioClip. No picture is drawn: each keeps what is set on it.
using System;
using System.Collections.Generic;
using System.IO;

namespace UnityEngine
{
	public static class Resources
	{
		static string Root { get { return Path.Combine(AppContext.BaseDirectory, "Resources"); } }

		static string FindFile(string path)
		{
			string p = Path.Combine(Root, path.Replace('\\', '/'));
			string dir = Path.GetDirectoryName(p), file = Path.GetFileName(p);
			if (!Directory.Exists(dir)) return null;
			foreach (string f in Directory.GetFiles(dir))
				if (Path.GetFileNameWithoutExtension(f) == file) return f;
			return null;
		}

		public static Object Load(string path) { return Load(path, typeof(Object)); }
		public static T Load<T>(string path) where T : Object { return Load(path, typeof(T)) as T; }
		public static Object Load(string path, Type type)
		{
			string f = FindFile(path);
			if (f == null) return null;
			string name = Path.GetFileNameWithoutExtension(f);
			if (f.EndsWith(".png") && (type == typeof(Texture2D) || type == typeof(Texture) || type == typeof(Object)))
			{
				Texture2D t = new Texture2D(1, 1);
				t.LoadImage(File.ReadAllBytes(f));
				t.name = name;
				return t;
			}
			if (f.EndsWith(".shader") || type == typeof(Shader)) return new Shader { name = name };
			// Any requested type other than a texture or shader gets a TextAsset here, so
			// Load<Sprite> gives null, whereas Unity returns the Sprite of an image imported as
			// one.
			return new TextAsset(File.ReadAllBytes(f)) { name = name };
		}
		/// <summary>
		/// Does nothing here, whereas Unity frees the asset's memory.
		/// </summary>
		public static void UnloadAsset(Object o) { }
	}

	public class TextAsset : Object
	{
		byte[] data;
		public TextAsset(byte[] data) { this.data = data; }
		public byte[] bytes { get { return data; } }
		public string text { get { return System.Text.Encoding.UTF8.GetString(data); } }
	}

	public enum TextureFormat { ARGB32, RGBA32, RGB24 }
	public enum FilterMode { Point, Bilinear, Trilinear }
	public enum TextureWrapMode { Repeat, Clamp }

	public class Texture : Object
	{
		public int width, height;
		public FilterMode filterMode;
		public TextureWrapMode wrapMode;
	}

	public class Texture2D : Texture
	{
		public Texture2D(int width, int height) { this.width = width; this.height = height; }
		public Texture2D(int width, int height, TextureFormat format, bool mipmap) : this(width, height) { }
		/// <summary>Reads the width and height of a PNG; the pixels are not kept.</summary>
		public bool LoadImage(byte[] data)
		{
			// Only PNG data is accepted, and no pixels are kept; Unity's LoadImage also decodes
			// JPG, which this stub refuses with false.
			if (data == null || data.Length < 24 || data[1] != 'P' || data[2] != 'N' || data[3] != 'G') return false;
			width = (data[16] << 24) | (data[17] << 16) | (data[18] << 8) | data[19];
			height = (data[20] << 24) | (data[21] << 16) | (data[22] << 8) | data[23];
			return true;
		}
		public void Apply() { }
	}

	public class Shader : Object
	{
		/// <summary>
		/// Always gives a new Shader with the given name, whereas Unity returns null when no shader
		/// of that name exists.
		/// </summary>
		public static Shader Find(string name) { return new Shader { name = name }; }
	}

	public class Material : Object
	{
		public Shader shader;
		public Color color = Color.white;
		public Dictionary<string, Texture> textures = new Dictionary<string, Texture>();
		public Dictionary<string, float> floats = new Dictionary<string, float>();
		public Dictionary<string, Vector2> offsets = new Dictionary<string, Vector2>();
		public Dictionary<string, Vector2> scales = new Dictionary<string, Vector2>();
		public Material(Shader shader) { this.shader = shader; name = shader == null ? "" : shader.name; }
		public Material(Material source)
		{
			shader = source.shader; color = source.color; name = source.name;
			textures = new Dictionary<string, Texture>(source.textures); floats = new Dictionary<string, float>(source.floats);
			offsets = new Dictionary<string, Vector2>(source.offsets); scales = new Dictionary<string, Vector2>(source.scales);
		}
		public Texture mainTexture { get { return GetTexture("_MainTex"); } set { SetTexture("_MainTex", value); } }
		public void SetTexture(string n, Texture t) { textures[n] = t; }
		public Texture GetTexture(string n) { Texture t; return textures.TryGetValue(n, out t) ? t : null; }
		public void SetFloat(string n, float v) { floats[n] = v; }
		public float GetFloat(string n) { float v; return floats.TryGetValue(n, out v) ? v : 0; }
		public void SetTextureOffset(string n, Vector2 v) { offsets[n] = v; }
		public Vector2 GetTextureOffset(string n) { Vector2 v; return offsets.TryGetValue(n, out v) ? v : Vector2.zero; }
		public void SetTextureScale(string n, Vector2 v) { scales[n] = v; }
		/// <summary>
		/// Only _Color is kept and any other colour property is dropped, whereas Unity stores it on
		/// the material.
		/// </summary>
		public void SetColor(string n, Color c) { if (n == "_Color") color = c; }
	}

	public class Mesh : Object
	{
		public Vector3[] vertices = new Vector3[0];
		public Vector2[] uv = new Vector2[0];
		public Vector2[] uv2 = new Vector2[0];
		public int[] triangles = new int[0];
		public Vector3[] normals = new Vector3[0];
		public Color[] colors = new Color[0];
		public void Clear() { Clear(true); }
		public void Clear(bool keepVertexLayout) { vertices = new Vector3[0]; uv = new Vector2[0]; triangles = new int[0]; normals = new Vector3[0]; colors = new Color[0]; }
		public void RecalculateBounds() { }
		public void RecalculateNormals() { }
	}

	public class MeshFilter : Component
	{
		public Mesh sharedMesh;
		public Mesh mesh { get { return sharedMesh ?? (sharedMesh = new Mesh()); } set { sharedMesh = value; } }
	}

	namespace Rendering { public enum ShadowCastingMode { Off, On } public enum ReflectionProbeUsage { Off, BlendProbes } }

	public class Renderer : Component
	{
		public bool enabled = true;
		public Material sharedMaterial;
		public int sortingOrder;
		public string sortingLayerName = "Default";
		public Rendering.ShadowCastingMode shadowCastingMode;
		public bool receiveShadows, useLightProbes;
		public Rendering.ReflectionProbeUsage reflectionProbeUsage;
		/// <summary>Like Unity, reading material gives this renderer its own copy of the shared one.</summary>
		public Material material
		{
			get { if (sharedMaterial != null && !ownMaterial) { sharedMaterial = new Material(sharedMaterial); ownMaterial = true; } return sharedMaterial; }
			set { sharedMaterial = value; ownMaterial = true; }
		}
		bool ownMaterial;
	}
	public class MeshRenderer : Renderer { }

	public class SpriteRenderer : Renderer
	{
		public Sprite sprite;
		public Color color = Color.white;
		public bool flipX, flipY;
	}

	public class Sprite : Object
	{
		public Texture2D texture;
		public Rect rect;
		public Vector2 pivot;
		public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot) { return new Sprite { texture = texture, rect = rect, pivot = pivot, name = texture == null ? "" : texture.name }; }
	}

	public class Font : Object { }
	public class AudioClip : Object { public float length; }
}
