// Stand-in for the Unity engine (UnityEngine): Resources.Load reading a plain folder (StandIn.ResourcesPath).
// .xml/.txt -> TextAsset, .png -> Texture2D (size from the header), .ttf/.otf/.fontsettings -> Font,
// .wav -> AudioClip (format from the header), .prefab -> placeholder prefab (one component type per line).
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;

namespace UnityEngine
{
	public sealed class Resources
	{
		// Loaded assets per file path.
		static readonly Dictionary<string, Object> s_Cache = new Dictionary<string, Object>(StringComparer.Ordinal);

		public static Object Load(string path)
		{
			return Load(path, typeof(Object));
		}

		/// The first file named `path` (extension ignored, case-insensitive) whose asset is of systemTypeInstance; null if none.
		public static Object Load(string path, Type systemTypeInstance)
		{
			if (string.IsNullOrEmpty(path))
				return null;
			if (systemTypeInstance == null)
				systemTypeInstance = typeof(Object);
			foreach (string file in FindFiles(path))
			{
				Object asset = LoadFile(file);
				if (asset != null && systemTypeInstance.IsInstanceOfType(asset))
					return asset;
			}
			return null;
		}

		public static AsyncOperation UnloadUnusedAssets()
		{
			// Nothing is unloaded here and a new operation is simply returned, unlike Unity, which
			// frees assets that nothing references any more.
			return new AsyncOperation();
		}

		internal static void ResetAll()
		{
			foreach (Object o in s_Cache.Values)
			{
				GameObject go = o as GameObject;
				if (!ReferenceEquals(go, null))
					StandInWorld.MarkDestroyed(go);
			}
			s_Cache.Clear();
		}

		static List<string> FindFiles(string path)
		{
			List<string> result = new List<string>();
			string root = StandIn.ResourcesPath;
			if (string.IsNullOrEmpty(root) || !Directory.Exists(root))
				return result;
			string[] parts = path.Replace('\\', '/').Trim('/').Split('/');
			string dir = root;
			for (int i = 0; i < parts.Length - 1; ++i)
			{
				dir = MatchEntry(Directory.GetDirectories(dir), parts[i]);
				if (dir == null)
					return result;
			}
			string name = parts[parts.Length - 1];
			string[] files = Directory.GetFiles(dir);
			Array.Sort(files, StringComparer.Ordinal);
			foreach (string f in files)
			{
				if (f.EndsWith(".meta", StringComparison.OrdinalIgnoreCase))
					continue;
				if (string.Equals(Path.GetFileNameWithoutExtension(f), name, StringComparison.Ordinal))
					result.Add(f);
			}
			if (result.Count == 0)
			{
				foreach (string f in files)
					if (!f.EndsWith(".meta", StringComparison.OrdinalIgnoreCase) && string.Equals(Path.GetFileNameWithoutExtension(f), name, StringComparison.OrdinalIgnoreCase))
						result.Add(f);
			}
			return result;
		}

		static string MatchEntry(string[] entries, string name)
		{
			foreach (string e in entries)
				if (string.Equals(Path.GetFileName(e), name, StringComparison.Ordinal))
					return e;
			foreach (string e in entries)
				if (string.Equals(Path.GetFileName(e), name, StringComparison.OrdinalIgnoreCase))
					return e;
			return null;
		}

		static Object LoadFile(string file)
		{
			Object cached;
			if (s_Cache.TryGetValue(file, out cached) && !cached.m_bDestroyed)
				return cached;
			Object asset = null;
			string name = Path.GetFileNameWithoutExtension(file);
			string ext = Path.GetExtension(file).ToLowerInvariant();
			try
			{
				switch (ext)
				{
					case ".xml":
					case ".txt":
					case ".json":
					case ".csv":
						asset = new TextAsset(File.ReadAllText(file));
						break;
					case ".png":
						// Only the width and height are read from the file and no pixels are
						// decoded, unlike Unity, whose loaded texture holds the image.
						asset = LoadPng(file);
						break;
					case ".ttf":
					case ".otf":
					case ".fontsettings":
						// The font takes only the file's name and no glyph data is read, unlike
						// Unity, which loads the font from the file.
						asset = new Font(name);
						break;
					case ".wav":
						asset = LoadWav(file, name);
						break;
					case ".prefab":
						asset = LoadPrefab(file, name);
						break;
				}
			}
			catch (Exception e)
			{
				Debug.LogError("Resources.Load: could not read '" + file + "': " + e.Message);
				return null;
			}
			if (asset == null)
				return null;
			asset.m_szName = name;
			s_Cache[file] = asset;
			return asset;
		}

		// PNG: 8-byte signature, then the IHDR chunk with big-endian width and height at bytes 16..23.
		static Texture2D LoadPng(string file)
		{
			byte[] head = new byte[24];
			using (FileStream fs = File.OpenRead(file))
			{
				if (fs.Read(head, 0, 24) < 24 || head[1] != (byte)'P' || head[2] != (byte)'N' || head[3] != (byte)'G')
				{
					Debug.LogWarning("Resources.Load: '" + file + "' is not a PNG; using an 8x8 texture.");
					return new Texture2D(8, 8);
				}
			}
			int w = (head[16] << 24) | (head[17] << 16) | (head[18] << 8) | head[19];
			int h = (head[20] << 24) | (head[21] << 16) | (head[22] << 8) | head[23];
			return new Texture2D(w, h);
		}

		// WAV: RIFF chunks; "fmt " gives channels, rate and bits, "data" gives the byte count.
		static AudioClip LoadWav(string file, string name)
		{
			byte[] b = File.ReadAllBytes(file);
			int channels = 1, rate = 44100, bits = 16, dataBytes = 0;
			if (b.Length >= 12 && Encoding.ASCII.GetString(b, 0, 4) == "RIFF" && Encoding.ASCII.GetString(b, 8, 4) == "WAVE")
			{
				int pos = 12;
				while (pos + 8 <= b.Length)
				{
					string id = Encoding.ASCII.GetString(b, pos, 4);
					int size = BitConverter.ToInt32(b, pos + 4);
					int body = pos + 8;
					if (id == "fmt " && body + 16 <= b.Length)
					{
						channels = BitConverter.ToInt16(b, body + 2);
						rate = BitConverter.ToInt32(b, body + 4);
						bits = BitConverter.ToInt16(b, body + 14);
					}
					else if (id == "data")
					{
						dataBytes = Math.Min(size, b.Length - body);
						break;
					}
					pos = body + size + (size & 1);
				}
			}
			else
				Debug.LogWarning("Resources.Load: '" + file + "' is not a WAV file; using an empty clip.");
			int frameBytes = Math.Max(1, channels) * Math.Max(1, bits / 8);
			// Only the sample count is derived from the header, for example 88200 data bytes at 2
			// channels of 16 bits give 22050 samples; no sample data is kept, unlike Unity's clip.
			return new AudioClip(name, rate, dataBytes / frameBytes);
		}

		// A template object (not in the scene, never updated) with the listed components; Instantiate makes live copies.
		static GameObject LoadPrefab(string file, string name)
		{
			// Each non-comment line names one component type and no field values are read, unlike
			// a Unity prefab, which stores every serialized value.
			GameObject go = new GameObject(name, false);
			foreach (string raw in File.ReadAllLines(file))
			{
				string line = raw.Trim();
				if (line.Length == 0 || line.StartsWith("#") || line.StartsWith("//"))
					continue;
				Type t = FindType(line);
				if (t == null)
				{
					Debug.LogError("Resources.Load: prefab '" + name + "' names unknown component type '" + line + "'.");
					continue;
				}
				if (t == typeof(Transform))
					continue;
				go.AddComponent(t);
			}
			return go;
		}

		static Type FindType(string fullName)
		{
			Type t = Type.GetType(fullName, false);
			if (t != null)
				return t;
			foreach (System.Reflection.Assembly a in AppDomain.CurrentDomain.GetAssemblies())
			{
				t = a.GetType(fullName, false);
				if (t != null)
					return t;
			}
			return null;
		}
	}
}
