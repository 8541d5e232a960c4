// Stand-in for UnityEngine's assets and their components: Resources loading placeholder files, TextAsset,
// Texture, Texture2D, Material, Mesh, MeshFilter, Renderer, MeshRenderer and Animation.
using System;
using System.Collections.Generic;
using System.IO;

namespace UnityEngine
{
	public static class Resources
	{
		static readonly Dictionary<string, Object> loaded = new Dictionary<string, Object>();

		public static string RootPath { get; set; } = Path.Combine(AppContext.BaseDirectory, "Resources");

		/// <summary>
		/// The asset in "RootPath/path.ending", typed by its ending; the same object until it is unloaded; null if missing.
		/// </summary>
		public static Object Load(string path)
		{
			if (string.IsNullOrEmpty(path))
				return null;
			string key = Path.Combine(RootPath, path);
			if (loaded.TryGetValue(key, out Object asset))
				return asset;
			string directory = Path.GetDirectoryName(key);
			if (!Directory.Exists(directory))
				return null;
			string[] files = Directory.GetFiles(directory);
			Array.Sort(files, StringComparer.Ordinal);
			foreach (string file in files)
			{
				if (Path.GetFileNameWithoutExtension(file) != Path.GetFileName(key) || (asset = Read(file)) == null)
					continue;
				asset.name = Path.GetFileName(key);
				loaded[key] = asset;
				return asset;
			}
			return null;
		}

		public static T Load<T>(string path) where T : Object => Load(path) as T;

		static Object Read(string file)
		{
			switch (Path.GetExtension(file).ToLowerInvariant())
			{
				case ".png":
				case ".jpg":
					return new Texture2D();
				case ".wav":
				case ".ogg":
				case ".mp3":
					return new AudioClip();
				case ".txt":
				case ".xml":
				case ".bytes":
					return new TextAsset(File.ReadAllText(file));
			}
			return null;
		}

		/// <summary>
		/// Forgets the asset, so the next Load of its path reads a new one.
		/// </summary>
		public static void UnloadAsset(Object asset)
		{
			foreach (KeyValuePair<string, Object> entry in new List<KeyValuePair<string, Object>>(loaded))
				if (ReferenceEquals(entry.Value, asset))
					loaded.Remove(entry.Key);
		}

		public static AsyncOperation UnloadUnusedAssets() => new AsyncOperation();

		internal static void Clear() => loaded.Clear();
	}

	public class TextAsset : Object
	{
		public TextAsset(string text)
		{
			this.text = text;
		}

		public string text { get; }
	}

	public class Texture : Object
	{
	}

	public class Texture2D : Texture
	{
	}

	public class Material : Object
	{
		Dictionary<string, Color> colors = new Dictionary<string, Color>();
		Dictionary<string, float> floats = new Dictionary<string, float>();

		public Material()
		{
		}

		public Material(Material source)
		{
			name = source.name;
			mainTexture = source.mainTexture;
			colors = new Dictionary<string, Color>(source.colors);
			floats = new Dictionary<string, float>(source.floats);
		}

		public Texture mainTexture { get; set; }

		/// <summary>
		/// A colour property never set reads as white.
		/// </summary>
		public Color GetColor(string propertyName) => colors.TryGetValue(propertyName, out Color value) ? value : Color.white;
		public void SetColor(string propertyName, Color value) => colors[propertyName] = value;
		public void SetFloat(string propertyName, float value) => floats[propertyName] = value;
	}

	public class Mesh : Object
	{
		Vector3[] vertexList = new Vector3[0];
		Color[] colorList = new Color[0];

		public Mesh()
		{
		}

		internal Mesh(Mesh source)
		{
			name = source.name + " Instance";
			vertexList = source.vertices;
			colorList = source.colors;
		}

		/// <summary>
		/// Reading gives a copy of the array, as the engine does; writing stores a copy.
		/// </summary>
		public Vector3[] vertices
		{
			get => (Vector3[])vertexList.Clone();
			set => vertexList = (Vector3[])value.Clone();
		}

		public int vertexCount => vertexList.Length;

		public Color[] colors
		{
			get => (Color[])colorList.Clone();
			set => colorList = (Color[])value.Clone();
		}

		public Color32[] colors32
		{
			get => Array.ConvertAll(colorList, color => (Color32)color);
			set => colorList = Array.ConvertAll(value, color => (Color)color);
		}
	}

	public class MeshFilter : Component
	{
		[NonSerialized] Mesh ownMesh;

		public Mesh sharedMesh { get; set; }

		/// <summary>
		/// On first read this filter gets its own copy of the shared mesh.
		/// </summary>
		public Mesh mesh
		{
			get
			{
				if (sharedMesh != null && sharedMesh != ownMesh)
					sharedMesh = ownMesh = new Mesh(sharedMesh);
				return sharedMesh;
			}
			set => sharedMesh = ownMesh = value;
		}
	}

	public class Renderer : Component
	{
		[NonSerialized] Material ownMaterial;

		public bool enabled { get; set; } = true;
		public Material sharedMaterial { get; set; }

		/// <summary>
		/// On read, a material this renderer does not own yet is replaced by its own copy.
		/// </summary>
		public Material material
		{
			get
			{
				if (sharedMaterial != null && sharedMaterial != ownMaterial)
					sharedMaterial = ownMaterial = new Material(sharedMaterial) { name = sharedMaterial.name + " (Instance)" };
				return sharedMaterial;
			}
			set => sharedMaterial = value;
		}
	}

	public class MeshRenderer : Renderer
	{
	}

	/// <summary>
	/// Holds no clips: Play only says whether it could play.
	/// </summary>
	public class Animation : Behaviour
	{
		public bool Play(string animation) => isActiveAndEnabled;
	}
}
