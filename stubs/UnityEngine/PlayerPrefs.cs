// Stand-in for UnityEngine's PlayerPrefs (not Unity's code): ints, floats and strings kept in a JSON file named by the
// environment variable PLAYERPREFS_FILE (default playerprefs.json in the working folder), read on first use and
// written by Save() (and by Engine.Quit). File: {"int": {...}, "float": {...}, "string": {...}}.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text.Json;

namespace UnityEngine
{
	public static class PlayerPrefs
	{
		/// <summary>
		/// Null until first access, and again after Forget, so that the next access reads the file
		/// anew.
		/// </summary>
		static Dictionary<string, object> prefs;

		static string FilePath
		{
			get
			{
				string path = Environment.GetEnvironmentVariable("PLAYERPREFS_FILE");
				return string.IsNullOrEmpty(path) ? "playerprefs.json" : path;
			}
		}

		static Dictionary<string, object> Prefs
		{
			get
			{
				if (prefs != null) return prefs;
				prefs = new Dictionary<string, object>();
				if (!File.Exists(FilePath)) return prefs;
				using (JsonDocument doc = JsonDocument.Parse(File.ReadAllText(FilePath)))
					foreach (JsonProperty section in doc.RootElement.EnumerateObject())
						foreach (JsonProperty p in section.Value.EnumerateObject())
						{
							// An entry in any section other than int or float is read as a string.
							if (section.Name == "int") prefs[p.Name] = p.Value.GetInt32();
							else if (section.Name == "float") prefs[p.Name] = p.Value.GetSingle();
							else prefs[p.Name] = p.Value.GetString();
						}
				return prefs;
			}
		}

		public static int GetInt(string key, int defaultValue = 0) { return Prefs.TryGetValue(key, out object v) && v is int i ? i : defaultValue; }
		public static float GetFloat(string key, float defaultValue = 0f) { return Prefs.TryGetValue(key, out object v) && v is float f ? f : defaultValue; }
		public static string GetString(string key, string defaultValue = "") { return Prefs.TryGetValue(key, out object v) && v is string s ? s : defaultValue; }
		public static void SetInt(string key, int value) { Prefs[key] = value; }
		public static void SetFloat(string key, float value) { Prefs[key] = value; }
		public static void SetString(string key, string value) { Prefs[key] = value; }
		public static bool HasKey(string key) { return Prefs.ContainsKey(key); }
		public static void DeleteKey(string key) { Prefs.Remove(key); }
		public static void DeleteAll() { Prefs.Clear(); }

		public static void Save()
		{
			// If nothing was read or set since start or Forget, nothing is written and the file
			// stays as it is.
			if (prefs == null) return;
			using (var stream = new MemoryStream())
			{
				using (var w = new Utf8JsonWriter(stream, new JsonWriterOptions { Indented = true }))
				{
					w.WriteStartObject();
					foreach (string section in new[] { "int", "float", "string" })
					{
						w.WriteStartObject(section);
						foreach (KeyValuePair<string, object> p in prefs)
						{
							if (section == "int" && p.Value is int i) w.WriteNumber(p.Key, i);
							else if (section == "float" && p.Value is float f) w.WriteNumber(p.Key, f);
							else if (section == "string" && p.Value is string s) w.WriteString(p.Key, s);
						}
						w.WriteEndObject();
					}
					w.WriteEndObject();
				}
				File.WriteAllBytes(FilePath, stream.ToArray());
			}
		}

		/// <summary>
		/// Drops unsaved changes, unlike anything Unity's class offers; the next access reloads the
		/// file.
		/// </summary>
		internal static void Forget() { prefs = null; }
	}
}
