// Stand-in for Unity's PlayerPrefs: typed int/float/string values kept in a JSON file under
// Application.persistentDataPath, so progress survives a restart. Written at the end of every frame that changed it.
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text.Json;

namespace UnityEngine
{
	public static class PlayerPrefs
	{
		static Dictionary<string, JsonElement> values;
		static bool dirty;

		/// <summary>
		/// Unity keeps these values in the platform's own store, such as the registry on Windows or
		/// shared preferences on Android. This stub keeps them in a single JSON file under the data
		/// path instead.
		/// </summary>
		static string FilePath { get { return Path.Combine(Application.persistentDataPath, "playerprefs.json"); } }

		static Dictionary<string, JsonElement> Values
		{
			get
			{
				if (values == null)
				{
					values = File.Exists(FilePath)
						? JsonSerializer.Deserialize<Dictionary<string, JsonElement>>(File.ReadAllText(FilePath))
						: new Dictionary<string, JsonElement>();
				}
				return values;
			}
		}

		static void Set(string key, object typedValue)
		{
			Values[key] = JsonSerializer.SerializeToElement(typedValue);
			dirty = true;
		}

		static bool TryGet(string key, string type, out JsonElement value)
		{
			JsonElement entry;
			value = default(JsonElement);
			if (!Values.TryGetValue(key, out entry) || entry.GetProperty("type").GetString() != type) return false;
			value = entry.GetProperty("value");
			return true;
		}

		public static void SetInt(string key, int value) { Set(key, new { type = "int", value }); }

		public static void SetFloat(string key, float value) { Set(key, new { type = "float", value = value.ToString("R", CultureInfo.InvariantCulture) }); }

		public static void SetString(string key, string value) { Set(key, new { type = "string", value }); }

		public static int GetInt(string key) { return GetInt(key, 0); }

		public static int GetInt(string key, int defaultValue) { JsonElement v; return TryGet(key, "int", out v) ? v.GetInt32() : defaultValue; }

		public static float GetFloat(string key) { return GetFloat(key, 0f); }

		public static float GetFloat(string key, float defaultValue)
		{
			JsonElement v;
			return TryGet(key, "float", out v) ? float.Parse(v.GetString(), CultureInfo.InvariantCulture) : defaultValue;
		}

		public static string GetString(string key) { return GetString(key, ""); }

		public static string GetString(string key, string defaultValue) { JsonElement v; return TryGet(key, "string", out v) ? v.GetString() : defaultValue; }

		public static bool HasKey(string key) { return Values.ContainsKey(key); }

		public static void DeleteKey(string key) { dirty |= Values.Remove(key); }

		public static void DeleteAll()
		{
			Values.Clear();
			dirty = true;
		}

		public static void Save()
		{
			dirty = true;
			Flush();
		}

		internal static void Flush()
		{
			if (!dirty || values == null) return;
			dirty = false;
			File.WriteAllText(FilePath, JsonSerializer.Serialize(values));
		}

		/// <summary>Forgets what was read, so that the next access reads the file of the current data path.</summary>
		internal static void Unload()
		{
			// Unity's PlayerPrefs has no such call. It drops the cached values without writing
			// them, so the next access reads the file again.
			values = null;
			dirty = false;
			SystemInfo.Forget();
		}
	}
}
