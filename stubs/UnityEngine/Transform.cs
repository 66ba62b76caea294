// Stands in for UnityEngine.Transform and RectTransform: a hierarchy with plain position maths
// (position = parent.position + localPosition; rotation and scale do not enter it). Rotate adds its
// angles to the object's own: exact for turns about one axis, the only kind the game makes.
using System.Collections.Generic;

namespace UnityEngine {
	public class Transform : Component {
		internal Transform parentT;
		internal List<Transform> children = new List<Transform>();
		public Vector3 localPosition { get; set; }
		Vector3 localAngles;
		public Vector3 localScale { get; set; } = Vector3.one;

		public Vector3 position {
			get => parentT == null ? localPosition : parentT.position + localPosition;
			set => localPosition = parentT == null ? value : value - parentT.position;
		}
		/// <summary>
		/// This property is read only here, while Unity's eulerAngles can also be set.
		/// </summary>
		public Vector3 eulerAngles => Wrap(parentT == null ? localAngles : parentT.eulerAngles + localAngles);
		public void Rotate(float xAngle, float yAngle, float zAngle) => localAngles = Wrap(localAngles + new Vector3(xAngle, yAngle, zAngle));
		static Vector3 Wrap(Vector3 e) => new Vector3(Mathf.Repeat(e.x, 360), Mathf.Repeat(e.y, 360), Mathf.Repeat(e.z, 360));

		public Transform parent { get => parentT; set => SetParent(value, true); }
		public void SetParent(Transform p) => SetParent(p, true);
		public void SetParent(Transform p, bool worldPositionStays) {
			if (ReferenceEquals(p, parentT)) return;
			Vector3 pos = position;
			bool wasActive = go.activeInHierarchy, rootDdol = root.go.ddol;
			parentT?.children.Remove(this);
			parentT = p;
			p?.children.Add(this);
			if (p == null) go.ddol = rootDdol;
			if (worldPositionStays) position = pos;
			if (wasActive != go.activeInHierarchy) Engine.Propagate(go, !wasActive);
		}
		public Transform root { get { Transform t = this; while (t.parentT != null) t = t.parentT; return t; } }
		public int childCount => children.Count;
		/// <summary>
		/// A root object keeps its place here, while Unity moves a root to the end of its scene's
		/// roots.
		/// </summary>
		public void SetAsLastSibling() { if (parentT != null) { parentT.children.Remove(this); parentT.children.Add(this); } }

		internal virtual void CopyFrom(Transform o) {
			localPosition = o.localPosition; localAngles = o.localAngles; localScale = o.localScale;
		}
		// AddComponent<RectTransform>() swaps the object's Transform for the new one.
		internal void ReplaceWith(Transform t) {
			t.CopyFrom(this);
			t.go = go;
			t.parentT = parentT;
			if (parentT != null) parentT.children[parentT.children.IndexOf(this)] = t;
			t.children = children;
			foreach (Transform c in children) c.parentT = t;
			go.components[go.components.IndexOf(this)] = t;
			go.tr = t;
			destroyed = true;
		}
	}

	public sealed class RectTransform : Transform {
		public Vector2 anchorMin { get; set; } = new Vector2(0.5f, 0.5f);
		public Vector2 anchorMax { get; set; } = new Vector2(0.5f, 0.5f);
		public Vector2 sizeDelta { get; set; } = new Vector2(100, 100);
		internal override void CopyFrom(Transform o) {
			base.CopyFrom(o);
			if (o is RectTransform r) { anchorMin = r.anchorMin; anchorMax = r.anchorMax; sizeDelta = r.sizeDelta; }
		}
	}
}
