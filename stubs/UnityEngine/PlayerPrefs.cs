// Stand-in for Unity's PlayerPrefs: kept in a file (PlayerPrefs.txt) under Application.persistentDataPath.
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text;

namespace UnityEngine
{
	public static class PlayerPrefs
	{
		static Dictionary<string, string> s_Values;
		static string s_File;
		static bool s_Dirty;

		static Dictionary<string, string> Values
		{
			get
			{
				string file = Path.Combine(Application.persistentDataPath, "PlayerPrefs.txt");
				if (s_Values == null || s_File != file)
				{
					s_File = file;
					s_Values = new Dictionary<string, string>();
					if (File.Exists(file))
						foreach (string line in File.ReadAllLines(file, Encoding.UTF8))
						{
							int tab = line.IndexOf('\t');
							if (tab > 0)
								s_Values[Unescape(line.Substring(0, tab))] = Unescape(line.Substring(tab + 1));
						}
				}
				return s_Values;
			}
		}

		static string Escape(string s) { return s.Replace("\\", "\\\\").Replace("\t", "\\t").Replace("\n", "\\n").Replace("\r", "\\r"); }
		static string Unescape(string s)
		{
			StringBuilder b = new StringBuilder();
			for (int i = 0; i < s.Length; i++)
				if (s[i] == '\\' && i + 1 < s.Length)
				{
					char c = s[++i];
					b.Append(c == 't' ? '\t' : c == 'n' ? '\n' : c == 'r' ? '\r' : c);
				}
				else
					b.Append(s[i]);
			return b.ToString();
		}

		static void Set(string key, string typed)
		{
			Values[key] = typed;
			s_Dirty = true;
		}

		static bool TryGet(string key, char type, out string value)
		{
			value = null;
			if (!Values.TryGetValue(key, out string typed) || typed.Length < 2 || typed[0] != type)
				return false;
			value = typed.Substring(2);
			return true;
		}

		public static void SetInt(string key, int value) { Set(key, "i:" + value.ToString(CultureInfo.InvariantCulture)); }
		public static void SetFloat(string key, float value) { Set(key, "f:" + value.ToString("R", CultureInfo.InvariantCulture)); }
		public static void SetString(string key, string value) { Set(key, "s:" + value); }
		public static int GetInt(string key) { return GetInt(key, 0); }
		public static int GetInt(string key, int defaultValue) { return TryGet(key, 'i', out string v) ? int.Parse(v, CultureInfo.InvariantCulture) : defaultValue; }
		public static float GetFloat(string key, float defaultValue) { return TryGet(key, 'f', out string v) ? float.Parse(v, CultureInfo.InvariantCulture) : defaultValue; }
		public static string GetString(string key) { return GetString(key, ""); }
		public static string GetString(string key, string defaultValue) { return TryGet(key, 's', out string v) ? v : defaultValue; }
		public static bool HasKey(string key) { return Values.ContainsKey(key); }
		public static void DeleteKey(string key) { s_Dirty |= Values.Remove(key); }
		public static void DeleteAll()
		{
			Values.Clear();
			s_Dirty = true;
		}
		public static void Save() { Flush(); }

		internal static void Flush()
		{
			if (!s_Dirty || s_Values == null)
				return;
			s_Dirty = false;
			StringBuilder b = new StringBuilder();
			foreach (KeyValuePair<string, string> kv in s_Values)
				b.Append(Escape(kv.Key)).Append('\t').Append(Escape(kv.Value)).Append('\n');
			File.WriteAllText(s_File, b.ToString(), Encoding.UTF8);
		}
	}
}
