// Stand-in for UnityEngine's PlayerPrefs (Unity engine, not available here): typed int/float/string values, in memory or kept in a JSON file the host names.
using System.Collections.Generic;
using System.IO;
using System.Text.Json;

namespace UnityEngine {
	public static class PlayerPrefs {
		static Dictionary<string, object> store = new Dictionary<string, object>();
		static string file;

		internal static void Reset() {
			store = new Dictionary<string, object>();
			file = null;
		}

		internal static void UseFile(string path) {
			Reset();
			file = path;
			if (!File.Exists(path)) return;
			var data = JsonSerializer.Deserialize<Dictionary<string, Dictionary<string, JsonElement>>>(File.ReadAllText(path));
			foreach (var kv in data) {
				foreach (var e in kv.Value) {
					if (kv.Key == "int") store[e.Key] = e.Value.GetInt32();
					else if (kv.Key == "float") store[e.Key] = e.Value.GetSingle();
					else if (kv.Key == "string") store[e.Key] = e.Value.GetString();
				}
			}
		}

		static void Save() {
			if (file == null) return;
			var data = new SortedDictionary<string, SortedDictionary<string, object>> {
				{ "int", new SortedDictionary<string, object>() }, { "float", new SortedDictionary<string, object>() }, { "string", new SortedDictionary<string, object>() }
			};
			foreach (var kv in store) data[kv.Value is int ? "int" : kv.Value is float ? "float" : "string"][kv.Key] = kv.Value;
			File.WriteAllText(file, JsonSerializer.Serialize(data, new JsonSerializerOptions { WriteIndented = true }));
		}

		static void Set(string key, object value) {
			store[key] = value;
			// Every set, and every DeleteKey that removes something, rewrites the whole file at
			// once; Unity keeps changes in memory until PlayerPrefs.Save is called or the
			// application quits.
			Save();
		}

		public static int GetInt(string key) { return GetInt(key, 0); }
		public static float GetFloat(string key) { return GetFloat(key, 0f); }
		public static string GetString(string key) { return GetString(key, ""); }

		public static int GetInt(string key, int defaultValue) {
			return store.TryGetValue(key, out object v) && v is int i ? i : defaultValue;
		}

		public static float GetFloat(string key, float defaultValue) {
			return store.TryGetValue(key, out object v) && v is float f ? f : defaultValue;
		}

		public static string GetString(string key, string defaultValue) {
			return store.TryGetValue(key, out object v) && v is string s ? s : defaultValue;
		}

		public static void SetInt(string key, int value) { Set(key, value); }
		public static void SetFloat(string key, float value) { Set(key, value); }
		public static void SetString(string key, string value) { Set(key, value ?? ""); }

		public static void DeleteKey(string key) {
			if (store.Remove(key)) Save();
		}
	}
}
