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

		public int childCount { get { return children.Count; } }

		public Transform GetChild(int index)
		{
			if (index < 0 || index >= children.Count) throw new UnityException("Transform child out of bounds");
			return children[index];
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

		/// <summary>Iterates over a copy of the children, so the loop may reparent or destroy them.</summary>
		public IEnumerator GetEnumerator() { return children.ToArray().GetEnumerator(); }

		public Vector3 localPosition { get { return lp; } set { lp = value; } }
		public Quaternion localRotation { get { return lr; } set { lr = Quaternion.Normalize(value); } }
		public Vector3 localScale { get { return ls; } set { ls = value; } }

		public Vector3 lossyScale
		{
			// Multiplies the scales up the parent chain axis by axis and ignores every rotation.
			// Unity derives lossyScale from the world matrix, so under a rotated parent with
			// uneven scale the two give different values.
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

		public Vector3 TransformPoint(Vector3 p)
		{
			Vector3 local = lp + lr * Vector3.Scale(ls, p);
			return parentT == null ? local : parentT.TransformPoint(local);
		}

		public Vector3 InverseTransformPoint(Vector3 p)
		{
			Vector3 local = parentT == null ? p : parentT.InverseTransformPoint(p);
			return Div(Quaternion.Inverse(lr) * (local - lp), ls);
		}

		public Vector3 TransformDirection(Vector3 d) { return rotation * d; }

		public void Translate(Vector3 translation) { Translate(translation, Space.Self); }

		public void Translate(Vector3 translation, Space relativeTo)
		{
			if (relativeTo == Space.World) position += translation;
			else position += TransformDirection(translation);
		}

		public void LookAt(Transform target) { LookAt(target.position, Vector3.up); }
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
		public UnityException(string message) : base(message) { }
	}

	public class MissingReferenceException : Exception
	{
		public MissingReferenceException(string message) : base(message) { }
	}
}
