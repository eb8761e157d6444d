// Part of the stand-in for the Unity engine: Transform (hierarchy, local and world position, rotation, scale).
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public enum Space { World = 0, Self = 1 }

	public class Transform : Component, IEnumerable
	{
		internal Vector3 lp = Vector3.zero;
		internal Quaternion lr = Quaternion.identity;
		internal Vector3 ls = Vector3.one;
		internal Transform parentT;
		internal readonly List<Transform> children = new List<Transform>();

		internal Transform() { }

		public Transform parent
		{
			get { return parentT; }
			set { SetParent(value, true); }
		}

		public void SetParent(Transform parent) { SetParent(parent, true); }

		public void SetParent(Transform parent, bool worldPositionStays)
		{
			if (parent == null) parent = null; // a destroyed parent counts as none
			if (parent == parentT) return;
			for (Transform t = parent; t != null; t = t.parentT)
			{
				if (t == this)
				{
					Debug.LogError("Cannot make " + name + " a child of its own child " + parent.name);
					return;
				}
			}
			Vector3 wp = position, wscale = lossyScale;
			Quaternion wr = rotation;
			if (parentT != null) parentT.children.Remove(this);
			parentT = parent;
			if (parent != null) parent.children.Add(this);
			if (worldPositionStays)
			{
				position = wp;
				rotation = wr;
				ls = parent == null ? wscale : Div(wscale, parent.lossyScale);
			}
			Engine.UpdateActivation(go, false);
		}

		/// <summary>Puts the transform under a parent keeping its local values (used when building objects).</summary>
		internal void AttachRaw(Transform parent)
		{
			if (parentT != null) parentT.children.Remove(this);
			parentT = parent;
			if (parent != null) parent.children.Add(this);
		}

		static Vector3 Div(Vector3 a, Vector3 b)
		{
			return new Vector3(b.x == 0f ? 0f : a.x / b.x, b.y == 0f ? 0f : a.y / b.y, b.z == 0f ? 0f : a.z / b.z);
		}

		public Transform root
		{
			get
			{
				Transform t = this;
				while (t.parentT != null) t = t.parentT;
				return t;
			}
		}

		public int childCount { get { return children.Count; } }

		public Transform GetChild(int index)
		{
			if (index < 0 || index >= children.Count) throw new UnityException("Transform child out of bounds");
			return children[index];
		}

		public int GetSiblingIndex() { return parentT == null ? 0 : parentT.children.IndexOf(this); }

		public void SetSiblingIndex(int index)
		{
			if (parentT == null) return;
			List<Transform> l = parentT.children;
			l.Remove(this);
			l.Insert(Mathf.Clamp(index, 0, l.Count), this);
		}

		public void SetAsFirstSibling() { SetSiblingIndex(0); }
		public void SetAsLastSibling() { SetSiblingIndex(int.MaxValue); }

		public void DetachChildren()
		{
			foreach (Transform c in children.ToArray()) c.parent = null;
		}

		public bool IsChildOf(Transform parent)
		{
			for (Transform t = this; t != null; t = t.parentT)
				if (t == parent) return true;
			return false;
		}

		/// <summary>Child by name, or by a path of names "A/B" below this transform; inactive ones too.</summary>
		public Transform Find(string name)
		{
			if (name == null) return null;
			Transform cur = this;
			foreach (string part in name.Split('/'))
			{
				if (part.Length == 0) continue;
				Transform next = null;
				foreach (Transform c in cur.children)
				{
					if (!c.destroyed && c.go.name == part) { next = c; break; }
				}
				if (next == null) return null;
				cur = next;
			}
			return cur;
		}

		public Transform FindChild(string name) { return Find(name); }

		/// <summary>Iterates over a copy of the children, so the loop may reparent or destroy them.</summary>
		public IEnumerator GetEnumerator() { return children.ToArray().GetEnumerator(); }

		public Vector3 localPosition { get { return lp; } set { lp = value; } }
		public Quaternion localRotation { get { return lr; } set { lr = Quaternion.Normalize(value); } }
		public Vector3 localScale { get { return ls; } set { ls = value; } }

		public Vector3 lossyScale
		{
			get { return parentT == null ? ls : Vector3.Scale(parentT.lossyScale, ls); }
		}

		public Vector3 position
		{
			get { return parentT == null ? lp : parentT.TransformPoint(lp); }
			set { lp = parentT == null ? value : parentT.InverseTransformPoint(value); }
		}

		public Quaternion rotation
		{
			get { return parentT == null ? lr : parentT.rotation * lr; }
			set { lr = Quaternion.Normalize(parentT == null ? value : Quaternion.Inverse(parentT.rotation) * value); }
		}

		public Vector3 eulerAngles
		{
			get { return rotation.eulerAngles; }
			set { rotation = Quaternion.Euler(value); }
		}

		public Vector3 localEulerAngles
		{
			get { return lr.eulerAngles; }
			set { lr = Quaternion.Euler(value); }
		}

		public Vector3 forward
		{
			get { return rotation * Vector3.forward; }
			set { rotation = Quaternion.LookRotation(value); }
		}

		public Vector3 right
		{
			get { return rotation * Vector3.right; }
			set { rotation = Quaternion.FromToRotation(Vector3.right, value); }
		}

		public Vector3 up
		{
			get { return rotation * Vector3.up; }
			set { rotation = Quaternion.FromToRotation(Vector3.up, value); }
		}

		public Vector3 TransformPoint(Vector3 p)
		{
			Vector3 local = lp + lr * Vector3.Scale(ls, p);
			return parentT == null ? local : parentT.TransformPoint(local);
		}

		public Vector3 TransformPoint(float x, float y, float z) { return TransformPoint(new Vector3(x, y, z)); }

		public Vector3 InverseTransformPoint(Vector3 p)
		{
			Vector3 local = parentT == null ? p : parentT.InverseTransformPoint(p);
			return Div(Quaternion.Inverse(lr) * (local - lp), ls);
		}

		public Vector3 InverseTransformPoint(float x, float y, float z) { return InverseTransformPoint(new Vector3(x, y, z)); }

		public Vector3 TransformDirection(Vector3 d) { return rotation * d; }
		public Vector3 TransformDirection(float x, float y, float z) { return TransformDirection(new Vector3(x, y, z)); }
		public Vector3 InverseTransformDirection(Vector3 d) { return Quaternion.Inverse(rotation) * d; }
		public Vector3 InverseTransformDirection(float x, float y, float z) { return InverseTransformDirection(new Vector3(x, y, z)); }

		public void Translate(Vector3 translation) { Translate(translation, Space.Self); }

		public void Translate(Vector3 translation, Space relativeTo)
		{
			if (relativeTo == Space.World) position += translation;
			else position += TransformDirection(translation);
		}

		public void Translate(float x, float y, float z) { Translate(new Vector3(x, y, z), Space.Self); }
		public void Translate(float x, float y, float z, Space relativeTo) { Translate(new Vector3(x, y, z), relativeTo); }

		public void Translate(Vector3 translation, Transform relativeTo)
		{
			if (relativeTo != null) position += relativeTo.TransformDirection(translation);
			else position += translation;
		}

		public void Rotate(Vector3 eulerAngles) { Rotate(eulerAngles, Space.Self); }

		public void Rotate(Vector3 eulerAngles, Space relativeTo)
		{
			Quaternion q = Quaternion.Euler(eulerAngles);
			if (relativeTo == Space.Self) localRotation = lr * q;
			else rotation = q * rotation;
		}

		public void Rotate(float x, float y, float z) { Rotate(new Vector3(x, y, z), Space.Self); }
		public void Rotate(float x, float y, float z, Space relativeTo) { Rotate(new Vector3(x, y, z), relativeTo); }
		public void Rotate(Vector3 axis, float angle) { Rotate(axis, angle, Space.Self); }

		public void Rotate(Vector3 axis, float angle, Space relativeTo)
		{
			if (relativeTo == Space.Self) localRotation = lr * Quaternion.AngleAxis(angle, axis);
			else rotation = Quaternion.AngleAxis(angle, axis) * rotation;
		}

		public void RotateAround(Vector3 point, Vector3 axis, float angle)
		{
			Quaternion q = Quaternion.AngleAxis(angle, axis);
			position = point + q * (position - point);
			rotation = q * rotation;
		}

		public void LookAt(Transform target) { LookAt(target.position, Vector3.up); }
		public void LookAt(Transform target, Vector3 worldUp) { LookAt(target.position, worldUp); }
		public void LookAt(Vector3 worldPosition) { LookAt(worldPosition, Vector3.up); }

		public void LookAt(Vector3 worldPosition, Vector3 worldUp)
		{
			Vector3 d = worldPosition - position;
			if (d.sqrMagnitude < 1e-12f) return;
			rotation = Quaternion.LookRotation(d, worldUp);
		}

		internal override void CopyFrom(Component source, Engine.CloneMap map)
		{
			Transform s = (Transform)source;
			lp = s.lp;
			lr = s.lr;
			ls = s.ls;
		}
	}

	public class UnityException : Exception
	{
		public UnityException() { }
		public UnityException(string message) : base(message) { }
	}

	public class MissingReferenceException : Exception
	{
		public MissingReferenceException(string message) : base(message) { }
	}
}
