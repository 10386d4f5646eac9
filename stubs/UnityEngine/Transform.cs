// Stand-in for UnityEngine's Transform and Space (Unity engine, not available here): hierarchy and local/world position, rotation and scale (world = parent TRS * local).
using System.Collections.Generic;

namespace UnityEngine {
	/// <summary>
	/// Getter only in this stub; Unity's Transform.eulerAngles can also be set.
	/// </summary>
	public enum Space { World = 0, Self = 1 }

	public class Transform : Component {
		internal Transform parentT;
		internal readonly List<Transform> children = new List<Transform>();
		Vector3 lp, ls = Vector3.one;
		Quaternion lr = Quaternion.identity;

		public Vector3 localPosition { get { return lp; } set { lp = value; } }
		public Quaternion localRotation { get { return lr; } set { lr = value; } }
		public Vector3 localScale { get { return ls; } set { ls = value; } }

		public Vector3 localEulerAngles {
			get { return lr.eulerAngles; }
			set { lr = Quaternion.Euler(value); }
		}

		public Vector3 position {
			get { return parentT == null ? lp : parentT.TransformPoint(lp); }
			set { lp = parentT == null ? value : parentT.InverseTransformPoint(value); }
		}

		public Quaternion rotation {
			get { return parentT == null ? lr : parentT.rotation * lr; }
			set { lr = parentT == null ? value : Quaternion.Inverse(parentT.rotation) * value; }
		}

		public Vector3 eulerAngles { get { return rotation.eulerAngles; } }

		/// <summary>
		/// Internal here and a plain component-wise product of the scales, while Unity's public
		/// lossyScale is taken from the world matrix and so also reflects the parents' rotations.
		/// </summary>
		internal Vector3 lossyScale {
			get { return parentT == null ? ls : Vector3.Scale(parentT.lossyScale, ls); }
		}

		public Vector3 forward {
			get { return rotation * Vector3.forward; }
			set { rotation = Quaternion.LookRotation(value); }
		}

		/// <summary>
		/// Getters only in this stub; Unity can also set right and up.
		/// </summary>
		public Vector3 right { get { return rotation * Vector3.right; } }
		public Vector3 up { get { return rotation * Vector3.up; } }

		internal Vector3 TransformPoint(Vector3 p) {
			Vector3 r = lr * Vector3.Scale(ls, p) + lp;
			return parentT == null ? r : parentT.TransformPoint(r);
		}

		internal Vector3 InverseTransformPoint(Vector3 p) {
			if (parentT != null) p = parentT.InverseTransformPoint(p);
			return Vector3.Unscale(Quaternion.Inverse(lr) * (p - lp), ls);
		}

		public Transform parent {
			get { return parentT; }
			set {
				if (Dead(value)) value = null;
				if (value == parentT) return;
				for (Transform t = value; t != null; t = t.parentT)
					if (t == this) return;
				Vector3 wp = position, ws = lossyScale;
				Quaternion wr = rotation;
				bool was = gameObject.activeInHierarchy;
				SetParentRaw(value);
				position = wp;
				rotation = wr;
				ls = value == null ? ws : Vector3.Unscale(ws, value.lossyScale);
				if (!was && gameObject.activeInHierarchy) Host.Activated(gameObject);
			}
		}

		internal void SetParentRaw(Transform p) {
			if (parentT != null) parentT.children.Remove(this);
			parentT = p;
			if (p != null) p.children.Add(this);
		}

		internal void CopyLocal(Transform from) {
			lp = from.lp;
			lr = from.lr;
			ls = from.ls;
		}

		public Transform root {
			get {
				Transform t = this;
				while (t.parentT != null) t = t.parentT;
				return t;
			}
		}

		public int childCount { get { return children.Count; } }

		/// <summary>
		/// A bad index throws the list's ArgumentOutOfRangeException, where Unity throws a
		/// UnityException.
		/// </summary>
		public Transform GetChild(int index) {
			return children[index];
		}

		public Transform Find(string name) {
			Transform t = this;
			foreach (string part in name.Split('/')) {
				Transform next = null;
				foreach (Transform c in t.children)
					if (c.name == part && !c.destroyed) { next = c; break; }
				if (next == null) return null;
				t = next;
			}
			return t;
		}

		public Transform FindChild(string name) {
			return Find(name);
		}

		public void Translate(float x, float y, float z) {
			Translate(x, y, z, Space.Self);
		}

		public void Translate(float x, float y, float z, Space relativeTo) {
			Vector3 v = new Vector3(x, y, z);
			position += relativeTo == Space.Self ? rotation * v : v;
		}
	}
}
