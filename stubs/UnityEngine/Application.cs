// Part of the stand-in for the Unity engine: Application, PlayerPrefs (kept in a file), Debug and Time.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text;

namespace UnityEngine
{
	/// <summary>
	/// Stands in for Unity's Application, PlayerPrefs, Debug and Time, using values from the host
	/// instead of the device. Unlike Unity, the language comes from the LANG variable and the data
	/// folder from Host, GAME_DATA_PATH or the home folder. Preferences live in one tab-separated
	/// text file that only Save writes, and log lines go to Host.LogSink or the console. deltaTime
	/// is the host's fixed Host.FrameStep times timeScale, not measured frame time.
	/// </summary>
	public enum RuntimePlatform
	{
		IPhonePlayer = 8, Android = 11
	}

	public enum SystemLanguage
	{
		English = 10,
		Russian = 30
	}

	public static class Application
	{
		/// <summary>
		/// Always Android in this stub, whatever machine runs it, unlike Unity, which reports the
		/// platform it really runs on.
		/// </summary>
		public static RuntimePlatform platform { get { return RuntimePlatform.Android; } }

		/// <summary>Russian when the environment's LANG starts with "ru", English otherwise.</summary>
		public static SystemLanguage systemLanguage
		{
			get
			{
				string lang = Environment.GetEnvironmentVariable("LANG") ?? "";
				return lang.StartsWith("ru", StringComparison.OrdinalIgnoreCase) ? SystemLanguage.Russian : SystemLanguage.English;
			}
		}

		/// <summary>Host.PersistentDataPath if set, else $GAME_DATA_PATH, else ~/.fortdefence; created if missing.</summary>
		public static string persistentDataPath
		{
			get
			{
				string path = PersistentDataPathRule();
				Directory.CreateDirectory(path);
				return path;
			}
		}

		internal static string PersistentDataPathRule()
		{
			string path = Host.PersistentDataPath;
			if (string.IsNullOrEmpty(path)) path = Environment.GetEnvironmentVariable("GAME_DATA_PATH");
			if (string.IsNullOrEmpty(path)) path = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.UserProfile), ".fortdefence");
			return path;
		}
	}

	/// <summary>Stored in PlayerPrefs.txt in persistentDataPath, one "key TAB type TAB value" line each.</summary>
	public static class PlayerPrefs
	{
		sealed class Entry
		{
			public char type; // i, f, s
			public string value;
		}

		static Dictionary<string, Entry> entries;
		static string loadedFrom;

		const string FileName = "PlayerPrefs.txt";

		internal static void ClearCache()
		{
			entries = null;
			loadedFrom = null;
		}

		static Dictionary<string, Entry> Data
		{
			get
			{
				string file = Path.Combine(Application.PersistentDataPathRule(), FileName);
				if (entries != null && loadedFrom == file) return entries;
				entries = new Dictionary<string, Entry>();
				loadedFrom = file;
				if (File.Exists(file))
				{
					foreach (string line in File.ReadAllLines(file, Encoding.UTF8))
					{
						string[] parts = line.Split('\t');
						if (parts.Length != 3 || parts[1].Length != 1) continue;
						entries[Unescape(parts[0])] = new Entry { type = parts[1][0], value = Unescape(parts[2]) };
					}
				}
				return entries;
			}
		}

		static string Escape(string s)
		{
			return s.Replace("\\", "\\\\").Replace("\t", "\\t").Replace("\n", "\\n").Replace("\r", "\\r");
		}

		static string Unescape(string s)
		{
			StringBuilder sb = new StringBuilder(s.Length);
			for (int i = 0; i < s.Length; i++)
			{
				char c = s[i];
				if (c == '\\' && i + 1 < s.Length)
				{
					char n = s[++i];
					sb.Append(n == 't' ? '\t' : n == 'n' ? '\n' : n == 'r' ? '\r' : n);
				}
				else sb.Append(c);
			}
			return sb.ToString();
		}

		static void Put(string key, char type, string value)
		{
			if (key == null) throw new ArgumentNullException("key");
			Data[key] = new Entry { type = type, value = value ?? "" };
		}

		static Entry Find(string key, char type)
		{
			Entry e;
			if (key != null && Data.TryGetValue(key, out e) && e.type == type) return e;
			return null;
		}

		public static void SetInt(string key, int value) { Put(key, 'i', value.ToString(CultureInfo.InvariantCulture)); }
		public static void SetFloat(string key, float value) { Put(key, 'f', value.ToString("R", CultureInfo.InvariantCulture)); }
		public static void SetString(string key, string value) { Put(key, 's', value); }

		public static int GetInt(string key) { return GetInt(key, 0); }
		public static int GetInt(string key, int defaultValue)
		{
			Entry e = Find(key, 'i');
			int v;
			return e != null && int.TryParse(e.value, NumberStyles.Integer, CultureInfo.InvariantCulture, out v) ? v : defaultValue;
		}

		public static float GetFloat(string key) { return GetFloat(key, 0f); }
		public static float GetFloat(string key, float defaultValue)
		{
			Entry e = Find(key, 'f');
			float v;
			return e != null && float.TryParse(e.value, NumberStyles.Float, CultureInfo.InvariantCulture, out v) ? v : defaultValue;
		}

		public static string GetString(string key) { return GetString(key, ""); }
		public static string GetString(string key, string defaultValue)
		{
			Entry e = Find(key, 's');
			return e != null ? e.value : defaultValue;
		}

		public static bool HasKey(string key) { return key != null && Data.ContainsKey(key); }
		public static void DeleteAll() { Data.Clear(); }

		public static void Save()
		{
			Dictionary<string, Entry> data = Data;
			StringBuilder sb = new StringBuilder();
			foreach (KeyValuePair<string, Entry> kv in data)
				sb.Append(Escape(kv.Key)).Append('\t').Append(kv.Value.type).Append('\t').Append(Escape(kv.Value.value)).Append('\n');
			Directory.CreateDirectory(Path.GetDirectoryName(loadedFrom));
			string tmp = loadedFrom + ".tmp";
			File.WriteAllText(tmp, sb.ToString(), new UTF8Encoding(false));
			File.Move(tmp, loadedFrom, true);
		}
	}

	public static class Debug
	{
		static string Text(object message) { return message == null ? "Null" : message.ToString(); }

		public static void Log(object message) { Engine.Log(Text(message)); }
		public static void LogWarning(object message) { Engine.Log("Warning: " + Text(message)); }
		public static void LogError(object message) { Engine.Log("Error: " + Text(message)); }
	}

	/// <summary>Frame time as the host steps it: fixed steps of Host.FrameStep, scaled by timeScale.</summary>
	public static class Time
	{
		public static float deltaTime { get { return Engine.deltaTime; } }
		public static float time { get { return (float)Engine.time; } }
		public static float realtimeSinceStartup { get { return (float)Engine.unscaledTime; } }
		public static float fixedDeltaTime { get; set; } = 0.02f;

		public static float timeScale
		{
			get { return Engine.timeScale; }
			set { Engine.timeScale = value < 0f ? 0f : value; }
		}
	}
}
