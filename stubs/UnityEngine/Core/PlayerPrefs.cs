// Stand-in for Unity (UnityEngine): PlayerPrefs, kept in a JSON file (environment variable UNITY_PLAYERPREFS_FILE, else under the user's folder).
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text.Json;

namespace UnityEngine
{
	/// <summary>
	/// Loads the values lazily from the JSON file at the current path, and reloads them, after
	/// writing the old ones, when that path changes; an unreadable file is logged and leaves an
	/// empty set. A setter marks the values dirty and hooks process exit, and Flush writes the file
	/// and unhooks it.
	/// </summary>
	public static class PlayerPrefs
	{
		// Each key holds one value and its kind ("int", "float" or "string"); the file maps keys to {"type":..., "value":...}.
		sealed class Entry
		{
			public string type { get; set; }
			public string value { get; set; }
		}

		static Dictionary<string, Entry> s_Values;
		static string s_Path;
		static bool s_Dirty;

		static string FilePath()
		{
			string path = Environment.GetEnvironmentVariable("UNITY_PLAYERPREFS_FILE");
			if (string.IsNullOrEmpty(path))
				path = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "UnityStandIn", "PlayerPrefs.json");
			return path;
		}

		static Dictionary<string, Entry> Values()
		{
			string path = FilePath();
			if (s_Values == null || path != s_Path)
			{
				if (s_Values != null)
					Flush();
				s_Path = path;
				s_Values = new Dictionary<string, Entry>();
				if (File.Exists(path))
				{
					try
					{
						s_Values = JsonSerializer.Deserialize<Dictionary<string, Entry>>(File.ReadAllText(path)) ?? s_Values;
					}
					catch (Exception e)
					{
						Debug.LogWarning("PlayerPrefs: can't read " + path + ": " + e.Message);
					}
				}
			}
			return s_Values;
		}

		static string Get(string key, string type)
		{
			Entry e;
			return Values().TryGetValue(key, out e) && e.type == type ? e.value : null;
		}

		static void Set(string key, string type, string value)
		{
			Values()[key] = new Entry { type = type, value = value };
			if (!s_Dirty)
			{
				s_Dirty = true;
				AppDomain.CurrentDomain.ProcessExit += OnExit;
			}
		}

		public static void SetInt(string key, int value) { Set(key, "int", value.ToString(CultureInfo.InvariantCulture)); }
		public static void SetFloat(string key, float value) { Set(key, "float", value.ToString("R", CultureInfo.InvariantCulture)); }
		public static void SetString(string key, string value) { Set(key, "string", value ?? ""); }

		public static int GetInt(string key) { return GetInt(key, 0); }
		public static int GetInt(string key, int defaultValue)
		{
			string v = Get(key, "int");
			return v == null ? defaultValue : int.Parse(v, CultureInfo.InvariantCulture);
		}

		public static float GetFloat(string key) { return GetFloat(key, 0f); }
		public static float GetFloat(string key, float defaultValue)
		{
			string v = Get(key, "float");
			return v == null ? defaultValue : float.Parse(v, CultureInfo.InvariantCulture);
		}

		public static string GetString(string key) { return GetString(key, ""); }
		public static string GetString(string key, string defaultValue) { return Get(key, "string") ?? defaultValue; }

		public static bool HasKey(string key) { return Values().ContainsKey(key); }

		public static void Save() { Flush(); }

		// Writes the values to the file (the frame loop calls this once a frame when something changed).
		internal static void Flush()
		{
			if (!s_Dirty || s_Values == null)
				return;
			s_Dirty = false;
			AppDomain.CurrentDomain.ProcessExit -= OnExit;
			string dir = Path.GetDirectoryName(Path.GetFullPath(s_Path));
			Directory.CreateDirectory(dir);
			File.WriteAllText(s_Path, JsonSerializer.Serialize(s_Values, new JsonSerializerOptions { WriteIndented = true }));
		}

		static void OnExit(object sender, EventArgs e) { Flush(); }
	}
}
