// Stand-in for Unity's Resources and its assets. Files under the Resources folder beside the built game:
// text files (.txt, .tsv, .json, .csv) load as TextAssets; a prefab is a JSON description NAME.prefab.json
// (see PrefabDescription); art (Sprite, AudioClip, Material, Shader) is a blank placeholder carrying the
// requested name; anything else missing is null, as in Unity.
using System;
using System.Collections.Generic;
using System.IO;

namespace UnityEngine
{
	public static class Resources
	{
		static readonly Dictionary<string, Object> cache = new Dictionary<string, Object>();
		static readonly string[] textExtensions = { ".txt", ".tsv", ".json", ".csv", ".bytes" };

		/// <summary>The folder the assets are read from: Resources beside the running program.</summary>
		public static string Folder { get; set; } = Path.Combine(AppContext.BaseDirectory, "Resources");

		public static Object Load(string path) { return Load(path, typeof(Object)); }

		public static T Load<T>(string path) where T : Object { return Load(path, typeof(T)) as T; }

		public static Object Load(string path, Type type)
		{
			bool wantsObject = type == typeof(Object);
			if (wantsObject || type == typeof(GameObject) || typeof(Component).IsAssignableFrom(type))
			{
				GameObject prefab = LoadPrefab(path);
				if (prefab != null) return type == typeof(GameObject) || wantsObject ? prefab : (Object)prefab.GetComponent(type);
			}
			if (wantsObject || type == typeof(TextAsset))
			{
				foreach (string ext in textExtensions)
				{
					string file = Path.Combine(Folder, path + ext);
					if (File.Exists(file)) return Cached("text:" + path, () => new TextAsset(File.ReadAllText(file)) { name = Path.GetFileName(path) });
				}
			}
			if (Placeholder.IsArt(type)) return Placeholder.Get(type, Path.GetFileName(path));
			return null;
		}

		public static void UnloadAsset(Object assetToUnload) { }

		static GameObject LoadPrefab(string path)
		{
			string file = Path.Combine(Folder, path + ".prefab.json");
			if (!File.Exists(file)) return null;
			return (GameObject)Cached("prefab:" + path, () => PrefabDescription.Build(Path.GetFileName(path), File.ReadAllText(file)));
		}

		static Object Cached(string key, Func<Object> create)
		{
			Object asset;
			if (!cache.TryGetValue(key, out asset) || asset == null) cache[key] = asset = create();
			return asset;
		}
	}

	public class TextAsset : Object
	{
		readonly string content;

		public TextAsset() : this("") { }

		public TextAsset(string text) { content = text; }

		public string text { get { return content; } }

		public override string ToString() { return content; }
	}

	/// <summary>Blank art: it only carries the name it was asked for.</summary>
	internal static class Placeholder
	{
		static readonly Dictionary<string, Object> art = new Dictionary<string, Object>();

		internal static bool IsArt(Type type)
		{
			return type == typeof(Sprite) || type == typeof(AudioClip) || type == typeof(Material) || type == typeof(Shader);
		}

		internal static Object Get(Type type, string name)
		{
			string key = type.Name + ":" + name;
			Object asset;
			if (!art.TryGetValue(key, out asset))
			{
				asset = (Object)Activator.CreateInstance(type, true);
				asset.name = name;
				art[key] = asset;
			}
			return asset;
		}
	}

	public class Sprite : Object { }

	public class AudioClip : Object
	{
		public float length { get { return 1f; } }
	}

	public class Shader : Object
	{
		public static Shader Find(string name) { return (Shader)Placeholder.Get(typeof(Shader), name); }
	}

	public class Material : Object
	{
		public Material() { }

		public Material(Shader shader) { this.shader = shader; name = shader != null ? shader.name : ""; }

		public Shader shader { get; set; }
		public Color color { get; set; } = Color.white;
	}
}
