// Stand-in for the Unity engine (not Unity): assets and files. Resources reads text from
// <Application.dataPath>/Resources, builds prefabs from Resources.prefabTable, and answers art the
// project doesn't ship with blank placeholders; PlayerPrefs lives in a file under
// Application.persistentDataPath; Application and Screen hold what the host sets.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text;

namespace UnityEngine
{
	public enum RuntimePlatform { OSXEditor, OSXPlayer, WindowsPlayer, WindowsEditor, IPhonePlayer, Android, LinuxPlayer }

	public static class Application
	{
		/// <summary>
		/// dataPath, persistentDataPath and platform can be set by the host here; in Unity they are
		/// read-only.
		/// </summary>
		public static string dataPath { get; set; } = Directory.GetCurrentDirectory();
		public static string persistentDataPath { get; set; } = Directory.GetCurrentDirectory();
		public static RuntimePlatform platform { get; set; } = RuntimePlatform.LinuxPlayer;
		/// <summary>
		/// Always true here; in the Unity editor it is false outside play mode.
		/// </summary>
		public static bool isPlaying { get { return true; } }
		public static bool quitRequested { get; internal set; }

		/// <summary>
		/// OpenURL and Quit only log (Quit also sets quitRequested) here, while Unity opens the URL
		/// or closes the player.
		/// </summary>
		public static void OpenURL(string url) { Debug.Log("OpenURL: " + url); }
		public static void Quit() { quitRequested = true; Debug.Log("Application.Quit"); }
	}

	public sealed class Screen
	{
		/// <summary>
		/// Fixed at 960x640 unless the host sets it; Unity's width and height are read-only and
		/// report the real screen.
		/// </summary>
		public static int width { get; set; } = 960;
		public static int height { get; set; } = 640;
	}

	public class Texture : Object
	{
		public int width { get; set; }
		public int height { get; set; }
		[NonSerialized] internal string placeholderFor;
	}

	public class Texture2D : Texture
	{
		public Texture2D(int width, int height) { this.width = width; this.height = height; }

		// Reads the size from PNG or JPEG data; the pixels themselves are not kept.
		public bool LoadImage(byte[] data)
		{
			if (data == null || data.Length < 24) return false;
			if (data[0] == 0x89 && data[1] == 'P')
			{
				width = (data[16] << 24) | (data[17] << 16) | (data[18] << 8) | data[19];
				height = (data[20] << 24) | (data[21] << 16) | (data[22] << 8) | data[23];
				return true;
			}
			if (data[0] == 0xFF && data[1] == 0xD8)
			{
				for (int i = 2; i + 8 < data.Length;)
				{
					if (data[i] != 0xFF) return false;
					int marker = data[i + 1], len = (data[i + 2] << 8) | data[i + 3];
					if (marker >= 0xC0 && marker <= 0xC3)
					{
						height = (data[i + 5] << 8) | data[i + 6];
						width = (data[i + 7] << 8) | data[i + 8];
						return true;
					}
					i += 2 + len;
				}
			}
			return false;
		}
	}

	public class AudioClip : Object { }

	public class Shader : Object
	{
		/// <summary>
		/// Always returns a new shader here, even for an unknown name, for which Unity gives null.
		/// </summary>
		public static Shader Find(string name) { Shader s = new Shader(); s.name = name; return s; }
	}

	public class Material : Object
	{
		public Color color { get; set; } = Color.white;
		public Texture mainTexture { get; set; }
		public Vector2 mainTextureOffset { get; set; }
		public Vector2 mainTextureScale { get; set; } = Vector2.one;

		public Material(Shader shader) { }
		public Material(Material source)
		{
			name = source.name;
			color = source.color;
			mainTexture = source.mainTexture;
			mainTextureOffset = source.mainTextureOffset;
			mainTextureScale = source.mainTextureScale;
		}
	}

	public class TextAsset : Object
	{
		public string text { get; internal set; }
	}

	public static class Resources
	{
		// The project's prefabs: path -> fills a fresh GameObject (named by the path's last part).
		public static Dictionary<string, Action<GameObject>> prefabTable = new Dictionary<string, Action<GameObject>>();
		static Dictionary<string, Object> cache = new Dictionary<string, Object>();
		static readonly string[] textExtensions = { "", ".txt", ".xml", ".bytes", ".json", ".csv", ".html" };

		internal static void ClearCache() { cache.Clear(); }

		public static Object Load(string path) { return Load(path, typeof(Object)); }

		public static Object Load(string path, Type type)
		{
			if (path == null) return null;
			bool prefab = type.IsAssignableFrom(typeof(GameObject)) && prefabTable.ContainsKey(path);
			string key = prefab ? "prefab:" + path : type.Name + ":" + path;
			Object found;
			if (cache.TryGetValue(key, out found) && found) return found;
			found = Find(path, type);
			if (found != null) cache[key] = found;
			return found;
		}

		static Object Find(string path, Type type)
		{
			if (type.IsAssignableFrom(typeof(GameObject)) && prefabTable.ContainsKey(path)) return Template(path);
			if (type.IsAssignableFrom(typeof(TextAsset)) && !type.IsAssignableFrom(typeof(Texture2D)) || type == typeof(Object))
			{
				string file = FindFile(path, textExtensions);
				if (file != null)
				{
					TextAsset t = new TextAsset();
					t.name = Path.GetFileNameWithoutExtension(path);
					t.text = File.ReadAllText(file);
					return t;
				}
			}
			string last = path.Substring(path.LastIndexOf('/') + 1);
			if (type.IsAssignableFrom(typeof(Texture2D)))
			{
				// A Texture2D request always gets a 64x64 texture here, resized from a file when
				// one is found; Unity returns null when no such asset exists.
				Texture2D tex = new Texture2D(64, 64);
				tex.name = last;
				tex.placeholderFor = path;
				string img = FindFile(path, new[] { ".png", ".jpg" });
				if (img != null) tex.LoadImage(File.ReadAllBytes(img));
				return tex;
			}
			if (type == typeof(AudioClip)) { AudioClip c = new AudioClip(); c.name = last; return c; }
			if (type == typeof(Material)) { Material m = new Material((Shader)null); m.name = last; return m; }
			return null;
		}

		static string FindFile(string path, string[] extensions)
		{
			string basePath = Path.Combine(Application.dataPath, "Resources", path);
			foreach (string ext in extensions)
				if (File.Exists(basePath + ext)) return basePath + ext;
			return null;
		}

		// Builds the prefab once as a template: not in the scene, never awoken.
		static GameObject Template(string path)
		{
			Scene.building++;
			try
			{
				GameObject go = new GameObject(path.Substring(path.LastIndexOf('/') + 1));
				prefabTable[path](go);
				return go;
			}
			finally { Scene.building--; }
		}

		public static Object[] LoadAll(string folder, Type type)
		{
			List<Object> list = new List<Object>();
			string prefix = folder.TrimEnd('/') + "/";
			if (type.IsAssignableFrom(typeof(GameObject)))
			{
				List<string> keys = new List<string>(prefabTable.Keys);
				keys.Sort(StringComparer.Ordinal);
				foreach (string k in keys)
					if (k.StartsWith(prefix, StringComparison.Ordinal)) list.Add(Load(k, typeof(GameObject)));
			}
			return list.ToArray();
		}

		/// <summary>
		/// Does nothing here; Unity unloads assets nothing references.
		/// </summary>
		public static void UnloadUnusedAssets() { }
	}

	// Kept as "key<TAB>type<TAB>value" lines in <persistentDataPath>/PlayerPrefs.txt, written on
	// every change.
	public static class PlayerPrefs
	{
		static Dictionary<string, object> values;
		static string loadedFrom;

		public static string FilePath { get { return Path.Combine(Application.persistentDataPath, "PlayerPrefs.txt"); } }

		internal static void Reload() { values = null; }

		static Dictionary<string, object> Values
		{
			get
			{
				if (values != null && loadedFrom == FilePath) return values;
				values = new Dictionary<string, object>();
				loadedFrom = FilePath;
				if (File.Exists(loadedFrom))
					foreach (string line in File.ReadAllLines(loadedFrom))
					{
						string[] p = line.Split('\t');
						if (p.Length < 3) continue;
						string key = Unescape(p[0]), v = Unescape(p[2]);
						if (p[1] == "int") values[key] = int.Parse(v, CultureInfo.InvariantCulture);
						else values[key] = v;
					}
				return values;
			}
		}

		static string Escape(string s) { return s.Replace("\\", "\\\\").Replace("\t", "\\t").Replace("\n", "\\n").Replace("\r", "\\r"); }
		static string Unescape(string s)
		{
			StringBuilder b = new StringBuilder();
			for (int i = 0; i < s.Length; i++)
			{
				if (s[i] != '\\' || i + 1 == s.Length) { b.Append(s[i]); continue; }
				char c = s[++i];
				b.Append(c == 't' ? '\t' : c == 'n' ? '\n' : c == 'r' ? '\r' : c);
			}
			return b.ToString();
		}

		public static void Save()
		{
			StringBuilder b = new StringBuilder();
			foreach (KeyValuePair<string, object> kv in Values)
			{
				string type = kv.Value is int ? "int" : "string";
				b.Append(Escape(kv.Key)).Append('\t').Append(type).Append('\t')
					.Append(Escape(Convert.ToString(kv.Value, CultureInfo.InvariantCulture))).Append('\n');
			}
			Directory.CreateDirectory(Application.persistentDataPath);
			File.WriteAllText(FilePath, b.ToString());
		}

		public static void DeleteKey(string key) { if (Values.Remove(key)) Save(); }

		public static int GetInt(string key) { return GetInt(key, 0); }
		public static int GetInt(string key, int defaultValue) { object v; return Values.TryGetValue(key, out v) && v is int i ? i : defaultValue; }
		public static string GetString(string key, string defaultValue) { object v; return Values.TryGetValue(key, out v) && v is string s ? s : defaultValue; }

		/// <summary>
		/// Each set writes the file at once here; Unity writes to disk on Save or when the
		/// application quits.
		/// </summary>
		public static void SetInt(string key, int value) { Values[key] = value; Save(); }
		public static void SetString(string key, string value) { Values[key] = value ?? ""; Save(); }
	}
}
