// Stand-in for UnityEngine's Object (Unity engine, not available here): name, identity, Destroy at the end of the frame, a destroyed object equals null.
using System;
using System.Collections.Generic;

namespace UnityEngine {
	public partial class Object {
		static int lastId;
		internal int id = ++lastId;
		internal bool destroyed, destroying;
		string objectName = "";

		public virtual string name { get { return objectName; } set { objectName = value; } }

		internal static bool Dead(Object o) {
			return (object)o == null || o.destroyed;
		}

		public static bool operator ==(Object x, Object y) {
			bool xd = Dead(x), yd = Dead(y);
			if (xd || yd) return xd && yd;
			return ReferenceEquals(x, y);
		}

		public static bool operator !=(Object x, Object y) {
			return !(x == y);
		}

		public static implicit operator bool(Object exists) {
			return !Dead(exists);
		}

		public override bool Equals(object other) {
			if (other == null) return destroyed;
			Object o = other as Object;
			return (object)o != null && this == o;
		}

		public override int GetHashCode() {
			return id;
		}

		public override string ToString() {
			return name + " (" + GetType().Name + ")";
		}

		public static void Destroy(Object obj) {
			Host.MarkDestroy(obj);
		}

		public static void DontDestroyOnLoad(Object target) {
			Component c = target as Component;
			GameObject g = (object)c != null ? c.gameObject : target as GameObject;
			// This marks any GameObject, child or root; Unity keeps only root objects and just
			// warns when given a child.
			if ((object)g != null) g.keep = true;
		}

		public static T[] FindObjectsOfType<T>() where T : Object {
			List<T> found = new List<T>();
			if (typeof(T) == typeof(GameObject)) {
				foreach (GameObject g in Host.objects)
					if (!g.destroyed && g.activeInHierarchy) found.Add(g as T);
			} else {
				foreach (Component c in Host.comps)
					if (c is T t && !c.destroyed && c.gameObject.activeInHierarchy) found.Add(t);
			}
			return found.ToArray();
		}
	}
}
