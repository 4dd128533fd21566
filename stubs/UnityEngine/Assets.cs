// Stand-in of the Unity engine: assets (Texture, Texture2D, Font, AudioClip, TextAsset), Resources and PlayerPrefs.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text;
using System.Text.Json;

namespace UnityEngine
{
	/// <summary>
	/// Imitates Unity's assets from files under EngineHost.ResourcesRoot: images keep only their
	/// pixel size, WAV files only their length, fonts and other files give a plain Font or their
	/// raw bytes, while PlayerPrefs keep values as typed strings in a dictionary written out as
	/// JSON.
	/// </summary>
	public class Texture : Object
	{
		public int width { get; internal set; }
		public int height { get; internal set; }
	}

	public class Texture2D : Texture
	{
		public Texture2D(int width, int height) { this.width = width; this.height = height; }

		/// <summary>A texture of the PNG's or JPEG's size, or null if the bytes are neither.</summary>
		internal static Texture2D FromImage(byte[] b)
		{
			if (b.Length >= 24 && b[0] == 0x89 && b[1] == 'P' && b[2] == 'N' && b[3] == 'G')
				return new Texture2D(Be(b, 16, 4), Be(b, 20, 4));
			if (b.Length < 4 || b[0] != 0xFF || b[1] != 0xD8) return null;
			for (int i = 2; i + 9 < b.Length && b[i] == 0xFF; i += 2 + Be(b, i + 2, 2))
				if (b[i + 1] >= 0xC0 && b[i + 1] <= 0xC3) return new Texture2D(Be(b, i + 7, 2), Be(b, i + 5, 2));
			return null;
		}

		static int Be(byte[] b, int at, int n)
		{
			int v = 0;
			for (int i = 0; i < n; i++) v = v << 8 | b[at + i];
			return v;
		}
	}

	public class Font : Object
	{
		public Material material = new Material((Shader)null);
	}

	public class AudioClip : Object
	{
		/// <summary>Seconds.</summary>
		public float length { get; internal set; }

		internal static float WavLength(byte[] b)
		{
			int byteRate = 0;
			for (int i = 12; i + 8 <= b.Length; )
			{
				string id = Encoding.ASCII.GetString(b, i, 4);
				int size = BitConverter.ToInt32(b, i + 4);
				if (size < 0) break;
				if (id == "fmt " && i + 16 <= b.Length) byteRate = BitConverter.ToInt32(b, i + 16);
				if (id == "data") return byteRate > 0 ? Math.Min(size, b.Length - i - 8) / (float)byteRate : 0;
				i += 8 + size + (size & 1);
			}
			return 0;
		}
	}

	public class TextAsset : Object
	{
		public byte[] bytes { get; internal set; }
		public string text { get { return Encoding.UTF8.GetString(bytes); } }
	}

	public static class Resources
	{
		static readonly Dictionary<string, Object> cache = new Dictionary<string, Object>();

		internal static void ClearCache() { cache.Clear(); }

		public static Object Load(string path) { return Load(path, null); }

		/// <summary>A registered prefab (or its component of that type), else the file
		/// ResourcesRoot/path.(png|jpg|wav|ttf|otf|json|txt|bytes); null if none or of another type.</summary>
		public static Object Load(string path, Type type)
		{
			GameObject prefab = EngineHost.FindPrefab(path);
			if (prefab != null)
			{
				if (type == null || type.IsInstanceOfType(prefab)) return prefab;
				return type.IsInterface || typeof(Component).IsAssignableFrom(type) ? prefab.GetComponent(type) : null;
			}
			Object asset;
			if (!cache.TryGetValue(path, out asset) || asset == null)
			{
				asset = Read(path);
				if ((object)asset != null) cache[path] = asset;
			}
			return asset != null && (type == null || type.IsInstanceOfType(asset)) ? asset : null;
		}

		static Object Read(string path)
		{
			string root = Path.Combine(EngineHost.ResourcesRoot, path);
			foreach (string ext in new[] { ".png", ".jpg", ".wav", ".ttf", ".otf", ".json", ".txt", ".bytes" })
			{
				if (!File.Exists(root + ext)) continue;
				byte[] b = File.ReadAllBytes(root + ext);
				Object asset;
				// Only the image's width and height are taken, never its pixels; bytes that are
				// neither format still give a texture, of size 0 by 0.
				if (ext == ".png" || ext == ".jpg") asset = Texture2D.FromImage(b) ?? new Texture2D(0, 0);
				else if (ext == ".wav") asset = new AudioClip { length = AudioClip.WavLength(b) };
				else if (ext == ".ttf" || ext == ".otf") asset = new Font();
				else asset = new TextAsset { bytes = b };
				asset.name = Path.GetFileName(path);
				return asset;
			}
			return null;
		}

		/// <summary>
		/// Does nothing in this stub, unlike Unity, which frees the loaded assets that nothing
		/// references.
		/// </summary>
		public static void UnloadUnusedAssets() { }
	}

	/// <summary>Kept in memory and written to EngineHost.PrefsPath (JSON of typed values) on each change.</summary>
	public static class PlayerPrefs
	{
		static Dictionary<string, string> data;

		internal static void Load(string path)
		{
			data = path != null && File.Exists(path)
				? JsonSerializer.Deserialize<Dictionary<string, string>>(File.ReadAllText(path))
				: new Dictionary<string, string>();
		}

		static Dictionary<string, string> Data { get { if (data == null) Load(EngineHost.PrefsPath); return data; } }

		static string Get(string key, string prefix)
		{
			string v;
			return Data.TryGetValue(key, out v) && v.StartsWith(prefix) ? v.Substring(prefix.Length) : null;
		}

		static void Set(string key, string value) { Data[key] = value; Save(); }

		public static int GetInt(string key, int defaultValue = 0)
		{
			string v = Get(key, "i:");
			return v != null ? int.Parse(v, CultureInfo.InvariantCulture) : defaultValue;
		}
		public static void SetInt(string key, int value) { Set(key, "i:" + value.ToString(CultureInfo.InvariantCulture)); }
		public static string GetString(string key, string defaultValue = "") { return Get(key, "s:") ?? defaultValue; }
		public static void SetString(string key, string value) { Set(key, "s:" + value); }
		public static bool HasKey(string key) { return Data.ContainsKey(key); }
		public static void DeleteKey(string key) { Data.Remove(key); Save(); }
		public static void DeleteAll() { Data.Clear(); Save(); }

		public static void Save()
		{
			if (EngineHost.PrefsPath != null) File.WriteAllText(EngineHost.PrefsPath, JsonSerializer.Serialize(Data));
		}
	}
}
