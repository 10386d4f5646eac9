// Stand-in for UnityEngine's Component and Behaviour (Unity engine, not available here): the owner object, its transform, component lookups, enabled.

namespace UnityEngine {
	public class Component : Object {
		internal GameObject go;
		internal bool awoken, started;

		public GameObject gameObject { get { return go; } }
		public Transform transform { get { return go.transform; } }
		public override string name { get { return go.name; } set { go.name = value; } }

		public T GetComponent<T>() {
			return go.GetComponent<T>();
		}

		public T[] GetComponentsInChildren<T>() {
			return go.GetComponentsInChildren<T>();
		}

		// Unity 4 shortcut properties.
		public Collider collider { get { return go.GetComponent<Collider>(); } }
		public AudioSource audio { get { return go.GetComponent<AudioSource>(); } }
		public GUIText guiText { get { return go.GetComponent<GUIText>(); } }
	}

	public class Behaviour : Component {
		internal bool on = true;

		public bool enabled {
			get { return on; }
			set {
				if (on == value) return;
				on = value;
				if (value) Host.Enabled(this);
			}
		}
	}
}
