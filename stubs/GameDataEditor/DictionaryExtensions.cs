// Stand-in for Game Data Editor's DictionaryExtensions (GDE plug-in, not available here): typed reads of the parsed JSON values.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using UnityEngine;

namespace GameDataEditor {
	public static class DictionaryExtensions {
		private static bool TryGet<TKey, TValue, T>(Dictionary<TKey, TValue> dict, TKey key, Func<object, T> convert, out T value) {
			value = default(T);
			TValue raw;
			if (dict == null || !dict.TryGetValue(key, out raw) || raw == null) {
				return false;
			}
			try {
				value = convert(raw);
				return true;
			} catch (Exception) {
				return false;
			}
		}

		private static float Float(object o) {
			return Convert.ToSingle(o, CultureInfo.InvariantCulture);
		}

		public static bool TryGetInt<TKey, TValue>(this Dictionary<TKey, TValue> dict, TKey key, out int value) {
			return TryGet(dict, key, o => Convert.ToInt32(o, CultureInfo.InvariantCulture), out value);
		}

		public static bool TryGetFloat<TKey, TValue>(this Dictionary<TKey, TValue> dict, TKey key, out float value) {
			return TryGet(dict, key, Float, out value);
		}

		public static bool TryGetString<TKey, TValue>(this Dictionary<TKey, TValue> dict, TKey key, out string value) {
			return TryGet(dict, key, o => Convert.ToString(o, CultureInfo.InvariantCulture), out value);
		}

		public static bool TryGetVector3<TKey, TValue>(this Dictionary<TKey, TValue> dict, TKey key, out Vector3 value) {
			return TryGet(dict, key, o => {
				Dictionary<string, object> v = (Dictionary<string, object>)o;
				return new Vector3(Float(v["x"]), Float(v["y"]), Float(v["z"]));
			}, out value);
		}

		public static bool TryGetIntList<TKey, TValue>(this Dictionary<TKey, TValue> dict, TKey key, out List<int> value) {
			bool ok = TryGet(dict, key, o => {
				List<int> list = new List<int>();
				foreach (object item in (IList)o) {
					list.Add(Convert.ToInt32(item, CultureInfo.InvariantCulture));
				}
				return list;
			}, out value);
			value = value ?? new List<int>();
			return ok;
		}

		public static bool TryGetFloatList<TKey, TValue>(this Dictionary<TKey, TValue> dict, TKey key, out List<float> value) {
			bool ok = TryGet(dict, key, o => {
				List<float> list = new List<float>();
				foreach (object item in (IList)o) {
					list.Add(Float(item));
				}
				return list;
			}, out value);
			value = value ?? new List<float>();
			return ok;
		}

		public static bool TryGetCustom<TKey, TValue, TCustom>(this Dictionary<TKey, TValue> dict, TKey key, out TCustom value) where TCustom : IGDEData, new() {
			value = null;
			TValue raw;
			if (dict == null || !dict.TryGetValue(key, out raw)) {
				return false;
			}
			string name = key.ToString();
			Dictionary<string, object> item = raw as Dictionary<string, object>;
			if (item == null && raw is string) {
				name = raw as string;
				GDEDataManager.Get(name, out item);
			}
			if (item == null) {
				return false;
			}
			value = new TCustom();
			value.LoadFromDict(name, item);
			return true;
		}
	}
}
