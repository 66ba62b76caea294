// Stands in for UnityEngine.Transform and RectTransform: a hierarchy with plain position maths
// (position = parent.position + localPosition; rotation and scale do not enter it).
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine {
	public class Transform : Component, IEnumerable {
		internal Transform parentT;
		internal List<Transform> children = new List<Transform>();
		public Vector3 localPosition { get; set; }
		public Quaternion localRotation { get; set; } = Quaternion.identity;
		public Vector3 localScale { get; set; } = Vector3.one;

		public Vector3 position {
			get => parentT == null ? localPosition : parentT.position + localPosition;
			set => localPosition = parentT == null ? value : value - parentT.position;
		}
		public Quaternion rotation => parentT == null ? localRotation : parentT.rotation * localRotation;
		public Vector3 eulerAngles => rotation.eulerAngles;
		public void Rotate(float xAngle, float yAngle, float zAngle) => localRotation = localRotation * Quaternion.Euler(xAngle, yAngle, zAngle);
		public void Rotate(Vector3 eulers) => Rotate(eulers.x, eulers.y, eulers.z);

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
		public Transform GetChild(int index) => children[index];
		public void SetAsLastSibling() { if (parentT != null) { parentT.children.Remove(this); parentT.children.Add(this); } }
		public Transform Find(string n) => children.Find(c => c.go.name == n);
		public IEnumerator GetEnumerator() => children.ToArray().GetEnumerator();

		internal virtual void CopyFrom(Transform o) {
			localPosition = o.localPosition; localRotation = o.localRotation; localScale = o.localScale;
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
		public Vector2 pivot { get; set; } = new Vector2(0.5f, 0.5f);
		public Vector2 anchoredPosition {
			get => localPosition;
			set => localPosition = new Vector3(value.x, value.y, localPosition.z);
		}
		public Rect rect => new Rect(-pivot.x * sizeDelta.x, -pivot.y * sizeDelta.y, sizeDelta.x, sizeDelta.y);
		internal override void CopyFrom(Transform o) {
			base.CopyFrom(o);
			if (o is RectTransform r) { anchorMin = r.anchorMin; anchorMax = r.anchorMax; sizeDelta = r.sizeDelta; pivot = r.pivot; }
		}
	}
}
