// Stand-in for UnityEngine's GameObject (Unity engine, not available here): components (Transform first), active flags, layer, Find.
using System;
using System.Collections.Generic;

namespace UnityEngine {
	public sealed class GameObject : Object {
		internal readonly List<Component> components = new List<Component>();
		internal bool self = true, scene, keep;
		readonly Transform tr;
		public int layer;

		public GameObject() : this("New Game Object") {
		}

		public GameObject(string name) {
			this.name = name;
			Host.Created(this);
			tr = (Transform)Attach(typeof(Transform));
		}

		public Transform transform { get { return tr; } }
		public bool activeSelf { get { return self; } }

		public bool activeInHierarchy {
			get {
				for (Transform t = tr; t != null; t = t.parentT)
					if (!t.gameObject.self) return false;
				return true;
			}
		}

		public void SetActive(bool value) {
			if (value == self) return;
			bool was = activeInHierarchy;
			self = value;
			// Deactivating calls nothing here, whereas Unity calls OnDisable on the object's
			// scripts.
			if (!was && activeInHierarchy) Host.Activated(this);
		}

		// Creates and attaches a component without any Unity message.
		internal Component Attach(Type type) {
			Component c = (Component)Activator.CreateInstance(type, true);
			c.go = this;
			components.Add(c);
			if (scene) Host.comps.Add(c);
			return c;
		}

		public Component AddComponent(Type type) {
			if (type == typeof(Transform)) return tr;
			foreach (RequireComponent r in type.GetCustomAttributes(typeof(RequireComponent), true))
				if ((object)GetComponent(r.type) == null) AddComponent(r.type);
			Component c = Attach(type);
			Host.Added(c);
			return c;
		}

		public T AddComponent<T>() where T : Component {
			return (T)AddComponent(typeof(T));
		}

		public T GetComponent<T>() {
			foreach (Component c in components)
				if (c is T t && !c.destroyed) return t;
			return default(T);
		}

		public Component GetComponent(Type type) {
			foreach (Component c in components)
				if (type.IsInstanceOfType(c) && !c.destroyed) return c;
			return null;
		}

		public T[] GetComponentsInChildren<T>() {
			List<T> found = new List<T>();
			if (activeInHierarchy) Collect(this, found);
			return found.ToArray();
		}

		static void Collect<T>(GameObject g, List<T> found) {
			if (!g.self || g.destroyed) return;
			foreach (Component c in g.components)
				if (c is T t && !c.destroyed) found.Add(t);
			foreach (Transform ch in g.tr.children) Collect(ch.gameObject, found);
		}

		/// <summary>
		/// This compares the whole name only. Unity's Find also treats a name that contains '/' as
		/// a path down the hierarchy.
		/// </summary>
		public static GameObject Find(string name) {
			foreach (GameObject g in Host.objects)
				if (!g.destroyed && g.name == name && g.activeInHierarchy) return g;
			return null;
		}
	}
}
