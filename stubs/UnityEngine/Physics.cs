// Part of the stand-in for the Unity engine: colliders, rigidbodies, raycasts, overlap queries, trigger
// messages and layers.
using System;
using System.Collections.Generic;
using System.IO;

namespace UnityEngine
{
	public enum ForceMode { Force = 0, Impulse = 1, VelocityChange = 2, Acceleration = 5 }

	public struct RaycastHit
	{
		internal Vector3 mPoint;
		internal float mDistance;

		public Vector3 point { get { return mPoint; } set { mPoint = value; } }
		public float distance { get { return mDistance; } set { mDistance = value; } }
	}

	public class Collider : Component
	{
		internal bool enabledFlag = true;
		bool mIsTrigger;

		public bool enabled { get { return enabledFlag; } set { enabledFlag = value; } }
		public bool isTrigger { get { return mIsTrigger; } set { mIsTrigger = value; } }

		public Rigidbody attachedRigidbody
		{
			get
			{
				for (Transform t = transform; t != null; t = t.parentT)
				{
					Rigidbody rb = t.go.GetComponent<Rigidbody>();
					if (rb != null) return rb;
				}
				return null;
			}
		}

		/// <summary>World-space axis-aligned box around the collider.</summary>
		public Bounds bounds { get { return ComputeBounds(); } }

		internal virtual Bounds ComputeBounds() { return new Bounds(transform.position, Vector3.zero); }

		internal bool Live { get { return !destroyed && enabledFlag && !ReferenceEquals(go, null) && go.activeCached; } }

		public bool Raycast(Ray ray, out RaycastHit hitInfo, float distance)
		{
			hitInfo = new RaycastHit();
			float d;
			Vector3 n;
			if (!RayTest(ray, out d, out n) || d > distance) return false;
			// RayTest finds a surface normal, but only the distance and point are kept. Unity's
			// RaycastHit also carries the normal and the collider that was hit.
			hitInfo.mDistance = d;
			hitInfo.mPoint = ray.GetPoint(d);
			return true;
		}

		/// <summary>Distance along the (normalized) ray to the surface; a ray starting inside does not hit.</summary>
		internal virtual bool RayTest(Ray ray, out float distance, out Vector3 normal)
		{
			normal = Vector3.zero;
			Bounds b = bounds;
			return Physics.RayBox(ray.origin, ray.direction, b.min, b.max, out distance, out normal);
		}

		/// <summary>Sphere shapes answer true with their world centre and radius (used for overlap tests).</summary>
		internal virtual bool GetSphere(out Vector3 center, out float radius)
		{
			center = Vector3.zero;
			radius = 0f;
			return false;
		}

		internal override void CopyFrom(Component source, Engine.CloneMap map)
		{
			Collider s = (Collider)source;
			enabledFlag = s.enabledFlag;
			mIsTrigger = s.mIsTrigger;
		}
	}

	public class BoxCollider : Collider
	{
		Vector3 mCenter = Vector3.zero, mSize = Vector3.one;

		public Vector3 center { get { return mCenter; } set { mCenter = value; } }
		public Vector3 size { get { return mSize; } set { mSize = value; } }

		internal override Bounds ComputeBounds()
		{
			Transform t = transform;
			Vector3 e = mSize * 0.5f;
			Bounds b = new Bounds(t.TransformPoint(mCenter), Vector3.zero);
			for (int i = 0; i < 8; i++)
			{
				Vector3 corner = mCenter + new Vector3((i & 1) == 0 ? -e.x : e.x, (i & 2) == 0 ? -e.y : e.y, (i & 4) == 0 ? -e.z : e.z);
				b.Encapsulate(t.TransformPoint(corner));
			}
			return b;
		}

		internal override bool RayTest(Ray ray, out float distance, out Vector3 normal)
		{
			// In the box's own space the box is axis-aligned; the map is affine, so the ray parameter is the same.
			Transform t = transform;
			Vector3 o = t.InverseTransformPoint(ray.origin);
			Vector3 d = t.InverseTransformPoint(ray.origin + ray.direction) - o;
			Vector3 e = mSize * 0.5f;
			Vector3 localNormal;
			if (!Physics.RayBox(o, d, mCenter - e, mCenter + e, out distance, out localNormal))
			{
				normal = Vector3.zero;
				return false;
			}
			normal = t.TransformDirection(localNormal).normalized;
			return true;
		}

		internal override void CopyFrom(Component source, Engine.CloneMap map)
		{
			base.CopyFrom(source, map);
			BoxCollider s = (BoxCollider)source;
			mCenter = s.mCenter;
			mSize = s.mSize;
		}
	}

	public class SphereCollider : Collider
	{
		Vector3 mCenter = Vector3.zero;
		float mRadius = 0.5f;

		internal override bool GetSphere(out Vector3 c, out float r)
		{
			Transform t = transform;
			c = t.TransformPoint(mCenter);
			Vector3 s = t.lossyScale;
			r = mRadius * Math.Max(Math.Abs(s.x), Math.Max(Math.Abs(s.y), Math.Abs(s.z)));
			return true;
		}

		internal override Bounds ComputeBounds()
		{
			Vector3 c;
			float r;
			GetSphere(out c, out r);
			return new Bounds(c, Vector3.one * (2f * r));
		}

		internal override bool RayTest(Ray ray, out float distance, out Vector3 normal)
		{
			Vector3 c;
			float r;
			GetSphere(out c, out r);
			distance = 0f;
			normal = Vector3.zero;
			Vector3 oc = ray.origin - c;
			float b = Vector3.Dot(oc, ray.direction);
			float cc = Vector3.Dot(oc, oc) - r * r;
			if (cc <= 0f) return false;
			float disc = b * b - cc;
			if (disc < 0f) return false;
			float tHit = -b - (float)Math.Sqrt(disc);
			if (tHit < 0f) return false;
			distance = tHit;
			normal = (ray.GetPoint(tHit) - c).normalized;
			return true;
		}

		internal override void CopyFrom(Component source, Engine.CloneMap map)
		{
			base.CopyFrom(source, map);
			SphereCollider s = (SphereCollider)source;
			mCenter = s.mCenter;
			mRadius = s.mRadius;
		}
	}

	public class Rigidbody : Component
	{
		Vector3 force, torque;

		public Vector3 velocity { get; set; }
		public Vector3 angularVelocity { get; set; }
		public float mass { get; set; } = 1f;
		public float drag { get; set; }
		public float angularDrag { get; set; } = 0.05f;
		public bool useGravity { get; set; } = true;
		public bool isKinematic { get; set; }
		public bool freezeRotation { get; set; }
		/// <summary>
		/// Unity turns off collision detection for the body when this is false. Here the flag is
		/// only stored and copied, and triggers still fire for the body's colliders.
		/// </summary>
		public bool detectCollisions { get; set; } = true;

		public void AddForce(Vector3 f, ForceMode mode)
		{
			if (isKinematic) return;
			float m = mass > 0f ? mass : 1f;
			switch (mode)
			{
				case ForceMode.Force: force += f / m; break;
				case ForceMode.Acceleration: force += f; break;
				case ForceMode.Impulse: velocity += f / m; break;
				case ForceMode.VelocityChange: velocity += f; break;
			}
		}

		/// <summary>The body is taken as a unit sphere of its mass (inertia = mass).</summary>
		public void AddTorque(Vector3 t, ForceMode mode)
		{
			if (isKinematic || freezeRotation) return;
			float m = mass > 0f ? mass : 1f;
			switch (mode)
			{
				case ForceMode.Force: torque += t / m; break;
				case ForceMode.Acceleration: torque += t; break;
				case ForceMode.Impulse: angularVelocity += t / m; break;
				case ForceMode.VelocityChange: angularVelocity += t; break;
			}
		}

		internal void Integrate(float dt)
		{
			if (isKinematic)
			{
				force = torque = Vector3.zero;
				return;
			}
			Vector3 v = velocity;
			if (useGravity) v += Physics.gravity * dt;
			v += force * dt;
			v *= Mathf.Clamp01(1f - drag * dt);
			velocity = v;
			// The body moves along its velocity with no contact solving. Solid colliders therefore
			// pass through each other here, where Unity would block them.
			if (v != Vector3.zero) transform.position += v * dt;
			Vector3 w = angularVelocity + torque * dt;
			w *= Mathf.Clamp01(1f - angularDrag * dt);
			angularVelocity = w;
			if (!freezeRotation && w.sqrMagnitude > 1e-12f)
				transform.rotation = Quaternion.AngleAxis(w.magnitude * dt * Mathf.Rad2Deg, w) * transform.rotation;
			force = torque = Vector3.zero;
		}

		internal override void CopyFrom(Component source, Engine.CloneMap map)
		{
			Rigidbody s = (Rigidbody)source;
			velocity = s.velocity;
			angularVelocity = s.angularVelocity;
			mass = s.mass;
			drag = s.drag;
			angularDrag = s.angularDrag;
			useGravity = s.useGravity;
			isKinematic = s.isKinematic;
			freezeRotation = s.freezeRotation;
			detectCollisions = s.detectCollisions;
		}
	}

	public static class Physics
	{
		public const int AllLayers = -1;

		public static Vector3 gravity { get; set; } = new Vector3(0f, -9.81f, 0f);

		// ---- raycasts ----

		public static bool Raycast(Ray ray, float distance, int layerMask) { RaycastHit h; return Raycast(ray, out h, distance, layerMask); }

		/// <summary>Nearest hit of the ray against enabled colliders (triggers included) on the masked layers.</summary>
		public static bool Raycast(Ray ray, out RaycastHit hitInfo, float distance, int layerMask)
		{
			hitInfo = new RaycastHit();
			bool any = false;
			foreach (RaycastHit h in RaycastAll(ray, distance, layerMask))
			{
				if (!any || h.distance < hitInfo.distance) hitInfo = h;
				any = true;
			}
			return any;
		}

		public static RaycastHit[] RaycastAll(Ray ray, float distance, int layerMask)
		{
			List<RaycastHit> hits = new List<RaycastHit>();
			foreach (Collider c in Engine.colliders.ToArray())
			{
				if (!c.Live || (layerMask & (1 << c.go.layer)) == 0) continue;
				RaycastHit h;
				if (c.Raycast(ray, out h, distance)) hits.Add(h);
			}
			hits.Sort((a, b) => a.distance.CompareTo(b.distance));
			return hits.ToArray();
		}

		// ---- overlap ----

		public static Collider[] OverlapSphere(Vector3 position, float radius) { return OverlapSphere(position, radius, AllLayers); }

		/// <summary>Colliders whose bounding box reaches into the sphere (Unity 4 also tests bounding volumes).</summary>
		public static Collider[] OverlapSphere(Vector3 position, float radius, int layerMask)
		{
			List<Collider> result = new List<Collider>();
			foreach (Collider c in Engine.colliders.ToArray())
			{
				if (!c.Live || (layerMask & (1 << c.go.layer)) == 0) continue;
				if (c.bounds.SqrDistance(position) <= radius * radius) result.Add(c);
			}
			return result.ToArray();
		}

		/// <summary>Slab test of a ray against a box; false when the origin is inside or the box is behind.</summary>
		internal static bool RayBox(Vector3 o, Vector3 d, Vector3 min, Vector3 max, out float distance, out Vector3 normal)
		{
			distance = 0f;
			normal = Vector3.zero;
			float tmin = float.NegativeInfinity, tmax = float.PositiveInfinity;
			int axis = -1;
			float sign = 0f;
			for (int i = 0; i < 3; i++)
			{
				if (Math.Abs(d[i]) < 1e-12f)
				{
					if (o[i] < min[i] || o[i] > max[i]) return false;
					continue;
				}
				float t1 = (min[i] - o[i]) / d[i], t2 = (max[i] - o[i]) / d[i];
				float s = -1f;
				if (t1 > t2) { float tmp = t1; t1 = t2; t2 = tmp; s = 1f; }
				if (t1 > tmin) { tmin = t1; axis = i; sign = s; }
				if (t2 < tmax) tmax = t2;
				if (tmin > tmax) return false;
			}
			if (axis < 0 || tmax < 0f || tmin < 0f) return false;
			distance = tmin;
			normal[axis] = sign;
			return true;
		}

		// ---- simulation and triggers ----

		static Dictionary<long, KeyValuePair<Collider, Collider>> contacts = new Dictionary<long, KeyValuePair<Collider, Collider>>();

		internal static void ClearContacts() { contacts.Clear(); }

		struct Shape
		{
			public Collider c;
			public bool sphere;
			public Vector3 center;
			public float radius;
			public Bounds box;
			public Rigidbody body;
		}

		/// <summary>Colliders of one body (same Rigidbody, or one object inside the other) do not touch each other.</summary>
		static bool SameBody(ref Shape a, ref Shape b)
		{
			if (a.body != null && a.body == b.body) return true;
			return a.c.transform.IsChildOf(b.c.transform) || b.c.transform.IsChildOf(a.c.transform);
		}

		static bool Overlap(ref Shape a, ref Shape b)
		{
			if (a.sphere && b.sphere)
			{
				float r = a.radius + b.radius;
				return (a.center - b.center).sqrMagnitude <= r * r;
			}
			if (a.sphere) return b.box.SqrDistance(a.center) <= a.radius * a.radius;
			if (b.sphere) return a.box.SqrDistance(b.center) <= b.radius * b.radius;
			return a.box.Intersects(b.box);
		}

		internal static void Simulate(float dt)
		{
			foreach (Rigidbody rb in Engine.rigidbodies.ToArray())
				if (!rb.destroyed && rb.go.activeCached) rb.Integrate(dt);
			UpdateTriggers();
		}

		/// <summary>OnTriggerEnter/Stay/Exit for overlapping pairs where at least one collider is a trigger
		/// (no Rigidbody needed here; colliders of one body are skipped). Like Unity 4, a pair that ends by
		/// disabling or destroying sends no Exit.</summary>
		static void UpdateTriggers()
		{
			List<Shape> shapes = new List<Shape>();
			foreach (Collider c in Engine.colliders)
			{
				if (!c.Live) continue;
				Shape s = new Shape { c = c };
				s.sphere = c.GetSphere(out s.center, out s.radius);
				s.box = c.bounds;
				s.body = c.attachedRigidbody;
				shapes.Add(s);
			}
			Dictionary<long, KeyValuePair<Collider, Collider>> now = new Dictionary<long, KeyValuePair<Collider, Collider>>();
			for (int i = 0; i < shapes.Count; i++)
			{
				Shape a = shapes[i];
				for (int j = i + 1; j < shapes.Count; j++)
				{
					Shape b = shapes[j];
					// Pairs where neither collider is a trigger are skipped. So, unlike Unity, no
					// OnCollisionEnter, OnCollisionStay or OnCollisionExit messages are ever sent.
					if (!a.c.isTrigger && !b.c.isTrigger) continue;
					if (!Overlap(ref a, ref b) || SameBody(ref a, ref b)) continue;
					int ia = a.c.GetInstanceID(), ib = b.c.GetInstanceID();
					long key = ia < ib ? ((long)ia << 32) | (uint)ib : ((long)ib << 32) | (uint)ia;
					now[key] = new KeyValuePair<Collider, Collider>(a.c, b.c);
				}
			}
			List<KeyValuePair<string, KeyValuePair<Collider, Collider>>> events = new List<KeyValuePair<string, KeyValuePair<Collider, Collider>>>();
			foreach (KeyValuePair<long, KeyValuePair<Collider, Collider>> kv in now)
				events.Add(new KeyValuePair<string, KeyValuePair<Collider, Collider>>(contacts.ContainsKey(kv.Key) ? "OnTriggerStay" : "OnTriggerEnter", kv.Value));
			foreach (KeyValuePair<long, KeyValuePair<Collider, Collider>> kv in contacts)
				if (!now.ContainsKey(kv.Key) && kv.Value.Key.Live && kv.Value.Value.Live)
					events.Add(new KeyValuePair<string, KeyValuePair<Collider, Collider>>("OnTriggerExit", kv.Value));
			contacts = now;
			foreach (KeyValuePair<string, KeyValuePair<Collider, Collider>> e in events)
			{
				Collider a = e.Value.Key, b = e.Value.Value;
				if (a.destroyed || b.destroyed) continue;
				SendTrigger(e.Key, a, b);
				if (a.destroyed || b.destroyed) continue;
				SendTrigger(e.Key, b, a);
			}
		}

		static void SendTrigger(string message, Collider self, Collider other)
		{
			SendTriggerTo(self.go, message, other);
			Rigidbody rb = self.attachedRigidbody;
			if (rb != null && rb.go != self.go) SendTriggerTo(rb.go, message, other);
		}

		/// <summary>Collision messages reach every script of an active object, disabled ones too.</summary>
		static void SendTriggerTo(GameObject go, string message, Collider other)
		{
			if (go.destroyed || !go.activeCached) return;
			foreach (Component c in go.components.ToArray())
			{
				if (c.destroyed || !(c is MonoBehaviour)) continue;
				System.Reflection.MethodInfo m = Engine.FindMethod(c.GetType(), message, true);
				if (m != null) Engine.CallMethod(c, m, other);
			}
		}
	}

	public struct LayerMask
	{
		int mMask;

		public static implicit operator LayerMask(int intVal) { LayerMask m = new LayerMask(); m.mMask = intVal; return m; }

		static string[] names;

		/// <summary>Layer names from ProjectSettings/Layers.txt ("index name" lines).</summary>
		static string[] Names
		{
			get
			{
				if (names != null) return names;
				string[] n = new string[32];
				string file = Path.Combine(AppContext.BaseDirectory, "ProjectSettings", "Layers.txt");
				if (File.Exists(file))
				{
					foreach (string raw in File.ReadAllLines(file))
					{
						string line = raw.Trim();
						if (line.Length == 0 || line.StartsWith("#")) continue;
						int sp = line.IndexOf(' ');
						int index;
						if (sp <= 0 || !int.TryParse(line.Substring(0, sp), out index) || index < 0 || index > 31) continue;
						n[index] = line.Substring(sp + 1).Trim();
					}
				}
				names = n;
				return names;
			}
		}

		/// <summary>
		/// Only names listed in Layers.txt are known. Unity also has built-in layers such as
		/// "Default" at 0. Here such a name gives -1 unless the file lists it.
		/// </summary>
		public static int NameToLayer(string layerName)
		{
			string[] n = Names;
			for (int i = 0; i < 32; i++)
				if (n[i] != null && n[i] == layerName) return i;
			return -1;
		}
	}
}
