// Stand-in for Game Data Editor's GDEDataManager (GDE plug-in, not available here): reads the embedded JSON data file; saved values live in PlayerPrefs.
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text.Json;
using UnityEngine;

namespace GameDataEditor {
	public static class GDEDataManager {
		private static Dictionary<string, object> dataDictionary = new Dictionary<string, object>();

		public static Dictionary<string, object> DataDictionary {
			get { return dataDictionary; }
		}

		/// <summary>
		/// In this stub the data is read from a resource embedded in the assembly, named by the
		/// path plus ".json", whereas GDE loads the data file as a TextAsset from Unity's
		/// Resources.
		/// </summary>
		public static bool Init(string dataFilePath) {
			using (Stream stream = typeof(GDEDataManager).Assembly.GetManifestResourceStream(dataFilePath + ".json")) {
				if (stream == null) {
					Debug.LogError("GDE: no data file " + dataFilePath + ".json");
					return false;
				}
				using (StreamReader reader = new StreamReader(stream)) {
					dataDictionary = Parse(reader.ReadToEnd());
				}
			}
			return true;
		}

		private static Dictionary<string, object> Parse(string json) {
			using (JsonDocument doc = JsonDocument.Parse(json)) {
				return (Dictionary<string, object>)Convert(doc.RootElement);
			}
		}

		private static object Convert(JsonElement e) {
			switch (e.ValueKind) {
				case JsonValueKind.Object:
					Dictionary<string, object> dict = new Dictionary<string, object>();
					foreach (JsonProperty p in e.EnumerateObject()) {
						dict[p.Name] = Convert(p.Value);
					}
					return dict;
				case JsonValueKind.Array:
					return e.EnumerateArray().Select(Convert).ToList();
				case JsonValueKind.Number:
					long l;
					return e.TryGetInt64(out l) ? (object)l : e.GetDouble();
				case JsonValueKind.String:
					return e.GetString();
				case JsonValueKind.True:
					return true;
				case JsonValueKind.False:
					return false;
				default:
					return null;
			}
		}

		public static bool Get(string key, out Dictionary<string, object> data) {
			object value;
			dataDictionary.TryGetValue(key, out value);
			data = value as Dictionary<string, object>;
			return data != null;
		}

		public static void ResetToDefault(string itemName, string fieldName) {
			PlayerPrefs.DeleteKey(itemName + "_" + fieldName);
		}

		public static int GetInt(string key, int defaultVal) {
			return PlayerPrefs.GetInt(key, defaultVal);
		}

		public static float GetFloat(string key, float defaultVal) {
			return PlayerPrefs.GetFloat(key, defaultVal);
		}

		public static string GetString(string key, string defaultVal) {
			return PlayerPrefs.GetString(key, defaultVal);
		}

		public static Vector3 GetVector3(string key, Vector3 defaultVal) {
			float[] v = Floats(PlayerPrefs.GetString(key, null));
			return v != null && v.Length == 3 ? new Vector3(v[0], v[1], v[2]) : defaultVal;
		}

		public static List<int> GetIntList(string key, List<int> defaultVal) {
			float[] v = Floats(PlayerPrefs.GetString(key, null));
			return v != null ? v.Select(f => (int)f).ToList() : defaultVal;
		}

		public static List<float> GetFloatList(string key, List<float> defaultVal) {
			float[] v = Floats(PlayerPrefs.GetString(key, null));
			return v != null ? v.ToList() : defaultVal;
		}

		public static void SetInt(string key, int val) {
			PlayerPrefs.SetInt(key, val);
		}

		public static void SetFloat(string key, float val) {
			PlayerPrefs.SetFloat(key, val);
		}

		public static void SetString(string key, string val) {
			PlayerPrefs.SetString(key, val);
		}

		public static void SetVector3(string key, Vector3 val) {
			SetFloats(key, new float[] { val.x, val.y, val.z });
		}

		public static void SetIntList(string key, List<int> val) {
			SetFloats(key, val.Select(i => (float)i));
		}

		public static void SetFloatList(string key, List<float> val) {
			SetFloats(key, val);
		}

		// Vectors and lists are saved as one string of numbers, "[]" for an empty list.
		private static void SetFloats(string key, IEnumerable<float> values) {
			PlayerPrefs.SetString(key, "[" + string.Join(",", values.Select(f => f.ToString("R", CultureInfo.InvariantCulture))) + "]");
		}

		private static float[] Floats(string saved) {
			if (saved == null || !saved.StartsWith("[")) {
				return null;
			}
			string inner = saved.Trim('[', ']');
			return inner.Length == 0 ? new float[0] : inner.Split(',').Select(s => float.Parse(s, CultureInfo.InvariantCulture)).ToArray();
		}
	}
}
