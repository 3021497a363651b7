// Part of the stand-in for the Unity 4 engine: PlayerPrefs, kept in <GAME_PREFS_DIR or ~/.local/share/racing-game>/prefs.json.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text.Json;

namespace UnityEngine
{
	public static class PlayerPrefs
	{
		// Values by key; an int, a float or a string, each type read only by its own getter.
		static Dictionary<string, object> values = new Dictionary<string, object>();

		internal static string Folder
		{
			get
			{
				string dir = Environment.GetEnvironmentVariable("GAME_PREFS_DIR");
				return string.IsNullOrEmpty(dir) ? Path.Combine(Environment.GetEnvironmentVariable("HOME") ?? "", ".local", "share", "racing-game") : dir;
			}
		}
		static string FilePath { get { return Path.Combine(Folder, "prefs.json"); } }

		internal static void Reload()
		{
			values.Clear();
			if (!File.Exists(FilePath))
				return;
			using (JsonDocument doc = JsonDocument.Parse(File.ReadAllText(FilePath)))
				foreach (JsonProperty section in doc.RootElement.EnumerateObject())
					foreach (JsonProperty p in section.Value.EnumerateObject())
						values[p.Name] = section.Name == "int" ? p.Value.GetInt32() : section.Name == "float" ? p.Value.GetSingle() : (object)p.Value.GetString();
		}

		/// <summary>
		/// Writes every value into prefs.json, grouped under an int, float or string section by its
		/// runtime type, while Unity keeps PlayerPrefs in a store of each platform, such as the
		/// Windows registry or a macOS plist.
		/// </summary>
		public static void Save()
		{
			var sections = new Dictionary<string, Dictionary<string, object>> { { "int", new Dictionary<string, object>() }, { "float", new Dictionary<string, object>() }, { "string", new Dictionary<string, object>() } };
			foreach (var kv in values)
				sections[kv.Value is int ? "int" : kv.Value is float ? "float" : "string"][kv.Key] = kv.Value;
			Directory.CreateDirectory(Folder);
			File.WriteAllText(FilePath, JsonSerializer.Serialize(sections));
		}

		static T Get<T>(string key, T defaultValue) { object v; return values.TryGetValue(key, out v) && v is T ? (T)v : defaultValue; }

		public static int GetInt(string key, int defaultValue = 0) { return Get(key, defaultValue); }
		public static float GetFloat(string key, float defaultValue = 0f) { return Get(key, defaultValue); }
		public static string GetString(string key, string defaultValue = "") { return Get(key, defaultValue); }
		public static void SetInt(string key, int value) { values[key] = value; }
		public static void SetFloat(string key, float value) { values[key] = value; }
		public static void SetString(string key, string value) { values[key] = value; }
		public static bool HasKey(string key) { return values.ContainsKey(key); }
	}
}
