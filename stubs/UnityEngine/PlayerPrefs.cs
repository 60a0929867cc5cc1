// Stand-in for the Unity engine (UnityEngine): PlayerPrefs, kept in the file PlayerPrefs.txt under persistentDataPath.
using System.Collections.Generic;
using System.Globalization;
using System.IO;

namespace UnityEngine
{
	public static class PlayerPrefs
	{
		// One line a key: its type (i or f), a tab, the key, a tab, the value.
		static string FilePath
		{
			get { return Path.Combine(Application.persistentDataPath, "PlayerPrefs.txt"); }
		}

		static Dictionary<string, string[]> Read()
		{
			Dictionary<string, string[]> prefs = new Dictionary<string, string[]>();
			if (!File.Exists(FilePath)) return prefs;
			foreach (string line in File.ReadAllLines(FilePath))
			{
				string[] parts = line.Split('\t');
				if (parts.Length == 3) prefs[parts[1]] = parts;
			}
			return prefs;
		}

		/// <summary>
		/// Every set reads and rewrites the whole file at once, whereas Unity keeps changes in
		/// memory until PlayerPrefs.Save or the application quits.
		/// </summary>
		static void Write(string type, string key, string value)
		{
			Dictionary<string, string[]> prefs = Read();
			prefs[key] = new string[] { type, key, value };
			List<string> lines = new List<string>();
			foreach (string[] parts in prefs.Values) lines.Add(string.Join("\t", parts));
			File.WriteAllLines(FilePath, lines);
		}

		static string Get(string type, string key)
		{
			string[] parts;
			if (Read().TryGetValue(key, out parts) && parts[0] == type) return parts[2];
			return null;
		}

		public static int GetInt(string key, int defaultValue)
		{
			string value = Get("i", key);
			return value == null ? defaultValue : int.Parse(value, CultureInfo.InvariantCulture);
		}

		public static float GetFloat(string key, float defaultValue)
		{
			string value = Get("f", key);
			return value == null ? defaultValue : float.Parse(value, CultureInfo.InvariantCulture);
		}

		public static void SetInt(string key, int value)
		{
			Write("i", key, value.ToString(CultureInfo.InvariantCulture));
		}

		public static void SetFloat(string key, float value)
		{
			Write("f", key, value.ToString("R", CultureInfo.InvariantCulture));
		}
	}
}
