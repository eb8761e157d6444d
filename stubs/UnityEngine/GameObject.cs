// Part of the stand-in for the Unity engine: GameObject, Component, Behaviour, MonoBehaviour.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public enum SendMessageOptions { RequireReceiver = 0, DontRequireReceiver = 1 }

	public sealed class GameObject : Object
	{
		internal readonly List<Component> components = new List<Component>();
		internal Transform tr;
		internal bool activeSelfFlag = true;
		/// <summary>Active state as the components were told it (Awake/OnEnable/OnDisable sent).</summary>
		internal bool activeCached;
		/// <summary>Part of a prefab template loaded by Resources: never in the scene, never awake.</summary>
		internal bool isAsset;
		string mTag = "Untagged";
		int mLayer;

		public GameObject() : this("New Game Object") { }

		public GameObject(string name)
		{
			this.name = name;
			isAsset = Engine.buildingAsset;
			tr = new Transform();
			tr.go = this;
			components.Add(tr);
			Engine.RegisterGameObject(this);
			activeCached = !isAsset;
		}

		public GameObject gameObject { get { return this; } }
		public Transform transform { get { return tr; } }
		public Collider collider { get { return GetComponent<Collider>(); } }
		public Rigidbody rigidbody { get { return GetComponent<Rigidbody>(); } }

		/// <summary>
		/// Any string is taken as a tag here and null becomes "Untagged", unlike Unity, which
		/// throws when the tag is not defined in the tag manager.
		/// </summary>
		public string tag { get { return mTag; } set { mTag = value ?? "Untagged"; } }
		/// <summary>
		/// Any integer is stored here, unlike Unity, which rejects a layer outside 0 to 31 with an
		/// error and keeps the old layer.
		/// </summary>
		public int layer { get { return mLayer; } set { mLayer = value; } }

		public bool activeSelf { get { return activeSelfFlag; } }

		public bool activeInHierarchy
		{
			get
			{
				if (destroyed || isAsset) return false;
				for (Transform t = tr; t != null; t = t.parentT)
					if (!t.go.activeSelfFlag) return false;
				return true;
			}
		}

		/// <summary>Unity 4's old flag: reads as activeInHierarchy, writes as SetActive.</summary>
		public bool active
		{
			get { return activeInHierarchy; }
			set { SetActive(value); }
		}

		public void SetActive(bool value)
		{
			if (activeSelfFlag == value) return;
			activeSelfFlag = value;
			Engine.UpdateActivation(this, false);
		}

		public void SetActiveRecursively(bool state)
		{
			SetFlagRecursively(tr, state);
			Engine.UpdateActivation(this, true);
		}

		static void SetFlagRecursively(Transform t, bool state)
		{
			t.go.activeSelfFlag = state;
			foreach (Transform c in t.children) SetFlagRecursively(c, state);
		}

		public T AddComponent<T>() where T : Component { return (T)Engine.AddComponent(this, typeof(T)); }

		public Component GetComponent(Type type)
		{
			foreach (Component c in components)
				if (!c.destroyed && type.IsInstanceOfType(c)) return c;
			return null;
		}

		public T GetComponent<T>() { return (T)(object)GetComponent(typeof(T)); }

		public T[] GetComponents<T>() { return Collect(typeof(T), false, false).ConvertAll(c => (T)(object)c).ToArray(); }

		internal List<Component> Collect(Type type, bool children, bool includeInactive)
		{
			List<Component> result = new List<Component>();
			CollectInto(result, type, children, includeInactive);
			return result;
		}

		void CollectInto(List<Component> result, Type type, bool children, bool includeInactive)
		{
			// The "InChildren" searches skip inactive objects (templates count as active here).
			bool visible = !children || includeInactive || isAsset || activeInHierarchy;
			if (visible)
				foreach (Component c in components)
					if (!c.destroyed && type.IsInstanceOfType(c)) result.Add(c);
			if (!children) return;
			foreach (Transform child in tr.children.ToArray())
				child.go.CollectInto(result, type, true, includeInactive);
		}

		public void SendMessage(string methodName, object value) { Engine.SendMessage(this, methodName, value, true, SendMessageOptions.RequireReceiver); }
		public void SendMessage(string methodName, SendMessageOptions options) { Engine.SendMessage(this, methodName, null, false, options); }
		public void SendMessage(string methodName, object value, SendMessageOptions options) { Engine.SendMessage(this, methodName, value, true, options); }

		public void BroadcastMessage(string methodName) { Engine.BroadcastMessage(this, methodName, null, false, SendMessageOptions.RequireReceiver); }
		public void BroadcastMessage(string methodName, SendMessageOptions options) { Engine.BroadcastMessage(this, methodName, null, false, options); }
		public void BroadcastMessage(string methodName, object parameter, SendMessageOptions options) { Engine.BroadcastMessage(this, methodName, parameter, true, options); }
	}

	public class Component : Object
	{
		internal GameObject go;
		internal bool awakened;
		internal bool started;

		public GameObject gameObject { get { return go; } }
		public Transform transform { get { return go == null ? null : go.tr; } }
		public string tag { get { return go.tag; } set { go.tag = value; } }

		internal override string GetName() { return go == null ? base.GetName() : go.name; }
		internal override void SetName(string value) { if (go == null) base.SetName(value); else go.name = value; }

		public Collider collider { get { return go.GetComponent<Collider>(); } }
		public Rigidbody rigidbody { get { return go.GetComponent<Rigidbody>(); } }
		public Renderer renderer { get { return go.GetComponent<Renderer>(); } }
		public Animation animation { get { return go.GetComponent<Animation>(); } }
		public AudioSource audio { get { return go.GetComponent<AudioSource>(); } }
		public Camera camera { get { return go.GetComponent<Camera>(); } }

		public T GetComponent<T>() { return go.GetComponent<T>(); }

		/// <summary>Copies the state of an engine component for Instantiate (scripts copy their serialized fields instead).</summary>
		internal virtual void CopyFrom(Component source, Engine.CloneMap map) { }

		/// <summary>Engine components: the component became enabled in an active object.</summary>
		internal virtual void EngineEnable() { }
		/// <summary>Engine components: the component became disabled or its object inactive.</summary>
		internal virtual void EngineDisable() { }
	}

	public class Behaviour : Component
	{
		internal bool enabledFlag = true;
		/// <summary>True between OnEnable and OnDisable.</summary>
		internal bool enabledNow;

		public bool enabled
		{
			get { return enabledFlag; }
			set
			{
				if (enabledFlag == value) return;
				enabledFlag = value;
				Engine.EnabledChanged(this);
			}
		}

		internal override void CopyFrom(Component source, Engine.CloneMap map)
		{
			enabledFlag = ((Behaviour)source).enabledFlag;
		}
	}

	public class MonoBehaviour : Behaviour
	{
		public static void print(object message) { Debug.Log(message); }

		public void Invoke(string methodName, float time) { Engine.AddInvoke(this, methodName, time, -1f); }
		public void InvokeRepeating(string methodName, float time, float repeatRate) { Engine.AddInvoke(this, methodName, time, repeatRate); }
		public void CancelInvoke() { Engine.CancelInvoke(this, null); }
		public void CancelInvoke(string methodName) { Engine.CancelInvoke(this, methodName); }

		public Coroutine StartCoroutine(IEnumerator routine) { return Engine.StartCoroutine(this, routine, null); }
		public Coroutine StartCoroutine(string methodName) { return Engine.StartCoroutine(this, methodName, null, false); }
		public void StopCoroutine(string methodName) { Engine.StopCoroutines(this, c => c.methodName == methodName); }
	}
}
