// Stand-in for UnityEngine's PlayerPrefs: ints, floats and strings by key, kept in memory and saved to the
// file the host names, one "type<tab>key<tab>value" line per key.
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text;

namespace UnityEngine
{
	public static class PlayerPrefs
	{
		static readonly Dictionary<string, object> values = new Dictionary<string, object>();
		static string filePath;

		/// <summary>
		/// Setting it replaces the store with that file's keys (none if it is missing); null keeps them in memory only.
		/// </summary>
		public static string FilePath
		{
			get => filePath;
			set
			{
				filePath = value;
				values.Clear();
				if (value == null || !File.Exists(value))
					return;
				foreach (string line in File.ReadAllLines(value))
				{
					string[] parts = line.Split('\t');
					if (parts.Length != 3)
						continue;
					string key = Unescape(parts[1]), text = Unescape(parts[2]);
					if (parts[0] == "i")
						values[key] = int.Parse(text, CultureInfo.InvariantCulture);
					else if (parts[0] == "f")
						values[key] = float.Parse(text, CultureInfo.InvariantCulture);
					else
						values[key] = text;
				}
			}
		}

		public static int GetInt(string key, int defaultValue = 0) => values.TryGetValue(key, out object value) && value is int number ? number : defaultValue;
		public static float GetFloat(string key, float defaultValue = 0f) => values.TryGetValue(key, out object value) && value is float number ? number : defaultValue;
		public static string GetString(string key, string defaultValue = "") => values.TryGetValue(key, out object value) && value is string text ? text : defaultValue;
		public static void SetInt(string key, int value) => values[key] = value;
		public static void SetFloat(string key, float value) => values[key] = value;
		public static void SetString(string key, string value) => values[key] = value ?? "";
		public static void DeleteAll() => values.Clear();

		public static void Save()
		{
			// With FilePath null this stub writes nothing, while Unity's PlayerPrefs.Save always
			// writes the preferences to its own persistent storage.
			if (filePath == null)
				return;
			StringBuilder file = new StringBuilder();
			foreach (KeyValuePair<string, object> entry in values)
			{
				string type = entry.Value is int ? "i" : entry.Value is float ? "f" : "s";
				string text = entry.Value is float number ? number.ToString("R", CultureInfo.InvariantCulture) : System.Convert.ToString(entry.Value, CultureInfo.InvariantCulture);
				file.Append(type).Append('\t').Append(Escape(entry.Key)).Append('\t').Append(Escape(text)).Append('\n');
			}
			File.WriteAllText(filePath, file.ToString());
		}

		static string Escape(string text) => text.Replace("\\", "\\\\").Replace("\t", "\\t").Replace("\n", "\\n").Replace("\r", "\\r");

		static string Unescape(string text)
		{
			StringBuilder plain = new StringBuilder();
			for (int i = 0; i < text.Length; i++)
			{
				char character = text[i];
				if (character == '\\' && i + 1 < text.Length)
				{
					char code = text[++i];
					character = code == 't' ? '\t' : code == 'n' ? '\n' : code == 'r' ? '\r' : code;
				}
				plain.Append(character);
			}
			return plain.ToString();
		}
	}
}
