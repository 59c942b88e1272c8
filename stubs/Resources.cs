// Stand-in for the game engine's Resources: prefabs the host registered, else the files under
// Resources/ beside the program (.txt as TextAsset, images as Texture2D, sounds as AudioClip,
// named after the file; placeholders are not decoded).
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;

namespace UnityEngine
{
	public class TextAsset : Object
	{
		public byte[] bytes { get; internal set; }

		public string text { get { return Encoding.UTF8.GetString(bytes); } }
	}

	public class Texture : Object
	{
	}

	public class Texture2D : Texture
	{
		public Texture2D(int width, int height)
		{
		}
	}

	public class AudioClip : Object
	{
	}

	public static class Resources
	{
		static readonly Dictionary<string, GameObject> prefabs = new Dictionary<string, GameObject>();

		/// <summary>A prefab as the engine's asset would hold it: a template that never runs itself.</summary>
		public static void RegisterPrefab(string path, GameObject prefab)
		{
			prefab.template = true;
			Engine.roots.Remove(prefab);
			prefabs[path] = prefab;
		}

		public static Object Load(string path)
		{
			if (prefabs.TryGetValue(path, out GameObject prefab)) return prefab;
			string folder = Path.Combine(System.AppContext.BaseDirectory, "Resources", Path.GetDirectoryName(path));
			string file = Directory.Exists(folder) ? Directory.GetFiles(folder, Path.GetFileName(path) + ".*").FirstOrDefault() : null;
			if (file == null) return null;
			Object asset;
			switch (Path.GetExtension(file))
			{
				case ".txt": asset = new TextAsset { bytes = File.ReadAllBytes(file) }; break;
				case ".png": asset = new Texture2D(1, 1); break;
				case ".wav": asset = new AudioClip(); break;
				default: return null;
			}
			asset.name = Path.GetFileName(path);
			return asset;
		}

		public static T Load<T>(string path) where T : Object { return Load(path) as T; }

		public static void UnloadAsset(Object asset) { asset.destroyed = true; }
	}

	public static class PlayerPrefs
	{
		static Dictionary<string, int> values;
		static string loadedFrom;

		static string FilePath { get { return Path.Combine(Application.persistentDataPath, "prefs.txt"); } }

		static Dictionary<string, int> Values()
		{
			if (values == null || loadedFrom != FilePath)
			{
				loadedFrom = FilePath;
				values = File.Exists(FilePath)
					? File.ReadAllLines(FilePath).Select(l => l.Split('=')).ToDictionary(p => p[0], p => int.Parse(p[1]))
					: new Dictionary<string, int>();
			}
			return values;
		}

		public static int GetInt(string key, int defaultValue)
		{
			return Values().TryGetValue(key, out int v) ? v : defaultValue;
		}

		/// <summary>Kept in prefs.txt under Application.persistentDataPath, written at once.</summary>
		public static void SetInt(string key, int value)
		{
			Values()[key] = value;
			Directory.CreateDirectory(Application.persistentDataPath);
			File.WriteAllLines(FilePath, values.Select(p => p.Key + "=" + p.Value));
		}
	}
}
