// Stand-in for UnityEngine's Object.Instantiate (Unity engine, not available here): copies a GameObject tree with its components by Unity's serialization rules.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.CompilerServices;

namespace UnityEngine {
	public partial class Object {
		const BindingFlags Fields = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
		static readonly object Skip = new object();

		public static Object Instantiate(Object original) {
			return Clone(original, false, Vector3.zero, Quaternion.identity);
		}

		public static Object Instantiate(Object original, Vector3 position, Quaternion rotation) {
			return Clone(original, true, position, rotation);
		}

		static Object Clone(Object original, bool place, Vector3 position, Quaternion rotation) {
			if (original == null) throw new ArgumentException("The Object you want to instantiate is null.");
			Component comp = original as Component;
			GameObject src = (object)comp != null ? comp.gameObject : original as GameObject;
			if ((object)src == null) {
				Object plain = (Object)original.MemberwiseClone();
				plain.id = ++lastId;
				plain.name = original.name + "(Clone)";
				return plain;
			}
			var map = new Dictionary<Object, Object>(ReferenceEqualityComparer.Instance);
			var pairs = new List<Component>();
			GameObject copy = CopyTree(src, null, map, pairs);
			copy.name = src.name + "(Clone)";
			for (int i = 0; i < pairs.Count; i += 2) CopyFields(pairs[i], pairs[i + 1], map);
			Transform t = copy.transform;
			if (place) {
				t.localPosition = position;
				t.localRotation = rotation;
			} else {
				t.localPosition = src.transform.position;
				t.localRotation = src.transform.rotation;
			}
			t.localScale = src.transform.lossyScale;
			Host.Instantiated(copy);
			return (object)comp != null ? map[comp] : copy;
		}

		static GameObject CopyTree(GameObject src, Transform parent, Dictionary<Object, Object> map, List<Component> pairs) {
			GameObject g = new GameObject(src.name);
			g.self = src.self;
			g.layer = src.layer;
			map[src] = g;
			map[src.transform] = g.transform;
			g.transform.CopyLocal(src.transform);
			if (parent != null) g.transform.SetParentRaw(parent);
			foreach (Component c in src.components.ToArray()) {
				if (c is Transform || c.destroyed) continue;
				Component n = g.Attach(c.GetType());
				map[c] = n;
				pairs.Add(c);
				pairs.Add(n);
			}
			foreach (Transform ch in src.transform.children.ToArray())
				if (!ch.destroyed) CopyTree(ch.gameObject, g.transform, map, pairs);
			return g;
		}

		static void CopyFields(Component from, Component to, Dictionary<Object, Object> map) {
			for (Type t = from.GetType(); t != typeof(MonoBehaviour) && t != typeof(Behaviour) && t != typeof(Component); t = t.BaseType) {
				bool engine = t.Namespace == "UnityEngine";
				foreach (FieldInfo f in t.GetFields(Fields)) {
					if (f.IsInitOnly || (!engine && !Serialized(f))) continue;
					object v = CopyValue(f.GetValue(from), f.FieldType, map, 0);
					if (v != Skip) f.SetValue(to, v);
				}
			}
			if (from is Behaviour b) ((Behaviour)to).on = b.on;
		}

		static bool Serialized(FieldInfo f) {
			if (f.IsInitOnly || f.IsLiteral || f.IsNotSerialized) return false;
			return f.IsPublic || f.IsDefined(typeof(SerializeField), true);
		}

		static bool SystemType(Type t) {
			return t.Namespace != null && t.Namespace.StartsWith("System");
		}

		// Copies a serialized value of the declared type ft; Skip when Unity would not serialize that type.
		static object CopyValue(object v, Type ft, Dictionary<Object, Object> map, int depth) {
			if (typeof(Delegate).IsAssignableFrom(ft)) return Skip;
			if (typeof(Object).IsAssignableFrom(ft)) {
				Object o = v as Object;
				if ((object)o == null) return null;
				Object m;
				return map.TryGetValue(o, out m) ? m : o;
			}
			// Any struct is returned whole, with every field it holds, even when it lacks
			// [Serializable] or has fields Unity would not serialize; Unity's Instantiate copies
			// only serialized data, so those values would be left at their defaults there.
			if (ft.IsValueType || ft == typeof(string)) return v;
			if (depth > 7) return null;
			if (ft.IsArray) {
				Type et = ft.GetElementType();
				if (ft.GetArrayRank() != 1 || !Copyable(et)) return Skip;
				Array a = v as Array;
				Array r = Array.CreateInstance(et, a == null ? 0 : a.Length);
				for (int i = 0; i < r.Length; i++) r.SetValue(CopyValue(a.GetValue(i), et, map, depth + 1), i);
				return r;
			}
			if (ft.IsGenericType && ft.GetGenericTypeDefinition() == typeof(List<>)) {
				Type et = ft.GetGenericArguments()[0];
				if (!Copyable(et)) return Skip;
				IList r = (IList)Activator.CreateInstance(ft);
				if (v != null) foreach (object e in (IList)v) r.Add(CopyValue(e, et, map, depth + 1));
				return r;
			}
			if (!Copyable(ft)) return Skip;
			object n;
			try {
				n = Activator.CreateInstance(ft, true);
			} catch (MissingMethodException) {
				n = RuntimeHelpers.GetUninitializedObject(ft);
			}
			for (Type t = ft; t != null && t != typeof(object); t = t.BaseType)
				foreach (FieldInfo f in t.GetFields(Fields)) {
					if (!Serialized(f)) continue;
					object c = CopyValue(v == null ? null : f.GetValue(v), f.FieldType, map, depth + 1);
					if (c != Skip) f.SetValue(n, c);
				}
			return n;
		}

		static bool Copyable(Type t) {
			if (typeof(Delegate).IsAssignableFrom(t)) return false;
			if (t.IsValueType || t == typeof(string) || typeof(Object).IsAssignableFrom(t)) return true;
			if (t.IsArray || (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>))) return false;
			return t.IsClass && !t.IsAbstract && t.IsSerializable && !SystemType(t);
		}
	}
}
