// Stand-in for Unity's Transform and RectTransform (hierarchy, local and world position/rotation/scale): plain, for this game's code to run; not Unity's code.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public class Transform : Component, IEnumerable
	{
		[NonSerialized] internal Transform parentTr;
		[NonSerialized] internal List<Transform> children = new List<Transform>();
		internal Vector3 localPos;
		internal Quaternion localRot = Quaternion.identity;
		internal Vector3 localScl = Vector3.one;

		public Vector3 localPosition { get { return localPos; } set { localPos = value; } }
		internal Quaternion localRotation { get { return localRot; } set { localRot = value; } }
		public Vector3 localScale { get { return localScl; } set { localScl = value; } }
		public Vector3 localEulerAngles { get { return localRot.eulerAngles; } set { localRot = Quaternion.Euler(value); } }

		public Vector3 position
		{
			get { return parentTr == null ? localPos : parentTr.TransformPoint(localPos); }
			set { localPos = parentTr == null ? value : parentTr.InverseTransformPoint(value); }
		}
		public Quaternion rotation
		{
			get { return parentTr == null ? localRot : parentTr.rotation * localRot; }
			set { localRot = parentTr == null ? value : Quaternion.Inverse(parentTr.rotation) * value; }
		}
		public Vector3 eulerAngles { get { return rotation.eulerAngles; } set { rotation = Quaternion.Euler(value); } }
		internal Vector3 lossyScale { get { return parentTr == null ? localScl : Vector3.Scale(parentTr.lossyScale, localScl); } }
		public Vector3 forward { get { return rotation * Vector3.forward; } set { rotation = Quaternion.LookRotation(value); } }
		public Vector3 right { get { return rotation * Vector3.right; } }
		public Vector3 up { get { return rotation * Vector3.up; } }

		public Vector3 TransformPoint(Vector3 p)
		{
			Vector3 w = localPos + localRot * Vector3.Scale(localScl, p);
			return parentTr == null ? w : parentTr.TransformPoint(w);
		}
		internal Vector3 InverseTransformPoint(Vector3 p)
		{
			if (parentTr != null) p = parentTr.InverseTransformPoint(p);
			Vector3 v = Quaternion.Inverse(localRot) * (p - localPos);
			return new Vector3(Div(v.x, localScl.x), Div(v.y, localScl.y), Div(v.z, localScl.z));
		}
		static float Div(float a, float b) { return b == 0 ? 0 : a / b; }

		public Transform parent { get { return parentTr; } set { SetParent(value, true); } }
		internal Transform root { get { Transform t = this; while (t.parentTr != null) t = t.parentTr; return t; } }
		public int childCount { get { return children.Count; } }
		// on scene or prefab content (a placeholder) a child it lacks gets a blank placeholder
		public Transform GetChild(int index)
		{
			while (index >= children.Count && go.placeholder && !go.destroyed) Placeholders.Make("Child " + children.Count, this);
			// Unity throws for an index past the last child, while this stub adds blank children
			// on a placeholder; on other objects the list index throws.
			return children[index];
		}
		public IEnumerator GetEnumerator() { return children.ToArray().GetEnumerator(); }

		public void SetParent(Transform p, bool worldPositionStays)
		{
			Vector3 wp = position, ws = lossyScale;
			Quaternion wr = rotation;
			List<MonoBehaviour> wasOn = Lifecycle.Running(go);
			bool before = go.activeInHierarchy;
			if (parentTr != null) parentTr.children.Remove(this);
			parentTr = null;
			if (p != null) AttachTo(p);
			if (worldPositionStays)
			{
				rotation = wr;
				position = wp;
				Vector3 ps = p == null ? Vector3.one : p.lossyScale;
				localScl = new Vector3(Div(ws.x, ps.x), Div(ws.y, ps.y), Div(ws.z, ps.z));
			}
			if (before == go.activeInHierarchy) return;
			if (before) foreach (MonoBehaviour b in wasOn) Messages.Send(b, Msg.OnDisable);
			else Lifecycle.Activate(go);
		}
		internal void AttachTo(Transform p) { parentTr = p; p.children.Add(this); }

		internal Transform Child(string name)
		{
			foreach (Transform c in children) if (c.go.name == name && !c.destroyed) return c;
			return null;
		}

		// By path "a/b"; on scene or prefab content (a placeholder) a missing path gets blank placeholders, once per path.
		public Transform Find(string path)
		{
			Transform t = this;
			foreach (string p in path.Split('/'))
			{
				if (t == null) break;
				t = t.Child(p);
			}
			// Unity returns null for a path that is not there, but on a placeholder the first
			// search for a path builds it here.
			if (t != null || !go.placeholder || go.destroyed) return t;
			HashSet<string> made;
			if (!Engine.placeholderChildren.TryGetValue(this, out made)) Engine.placeholderChildren[this] = made = new HashSet<string>();
			if (!made.Add(path)) return null;
			t = this;
			foreach (string p in path.Split('/')) t = t.Child(p) ?? Placeholders.Make(p, t);
			return t;
		}
		public Transform FindChild(string path) { return Find(path); }

		public void Translate(Vector3 v) { position += rotation * v; }
		public void Translate(float x, float y, float z, Transform relativeTo)
		{
			Vector3 v = new Vector3(x, y, z);
			position += relativeTo == null ? v : relativeTo.rotation * v;
		}
		public void Rotate(Vector3 eulers) { localRot = localRot * Quaternion.Euler(eulers); }
		public void LookAt(Transform target) { LookAt(target.position); }
		public void LookAt(Vector3 worldPosition)
		{
			Vector3 d = worldPosition - position;
			if (d.sqrMagnitude > 1e-10f) rotation = Quaternion.LookRotation(d, Vector3.up);
		}

		// AddComponent<RectTransform>: the object's Transform becomes a RectTransform in place.
		internal void ReplaceWith(Transform n)
		{
			n.go = go;
			n.localPos = localPos; n.localRot = localRot; n.localScl = localScl;
			n.parentTr = parentTr;
			if (parentTr != null) parentTr.children[parentTr.children.IndexOf(this)] = n;
			n.children = children;
			foreach (Transform c in children) c.parentTr = n;
			go.comps[go.comps.IndexOf(this)] = n;
			go.tr = n;
			destroyed = true;
		}
	}

	public class RectTransform : Transform
	{
		/// <summary>
		/// anchoredPosition here is just the local x and y, unlike Unity, where it is measured from
		/// the anchors' reference point, so the two differ whenever the anchors sit away from the
		/// parent's pivot.
		/// </summary>
		public Vector2 anchoredPosition { get { return localPosition; } set { localPosition = new Vector3(value.x, value.y, localPosition.z); } }
		public Vector2 sizeDelta;
	}
}
