// Part of the stand-in for the Unity engine: Object (with Unity's "destroyed == null"), ScriptableObject,
// the attributes and yield instructions scripts use.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public enum HideFlags { }

	public class Object
	{
		static int nextId = 1;
		int instanceId = nextId++;
		string objectName = "";
		internal bool destroyed;

		public string name
		{
			get { return GetName(); }
			set { SetName(value); }
		}

		internal virtual string GetName() { return objectName; }
		internal virtual void SetName(string value) { objectName = value ?? ""; }

		public HideFlags hideFlags { get; set; }

		public int GetInstanceID() { return instanceId; }

		internal void NewInstanceId() { instanceId = nextId++; }

		static bool IsNull(Object o) { return ReferenceEquals(o, null) || o.destroyed; }

		static bool Compare(Object x, Object y)
		{
			bool xn = IsNull(x), yn = IsNull(y);
			if (xn && yn) return true;
			if (xn || yn) return false;
			return ReferenceEquals(x, y);
		}

		public static bool operator ==(Object x, Object y) { return Compare(x, y); }
		public static bool operator !=(Object x, Object y) { return !Compare(x, y); }
		public static implicit operator bool(Object exists) { return !IsNull(exists); }

		public override bool Equals(object other)
		{
			if (other == null) return destroyed;
			Object o = other as Object;
			return !ReferenceEquals(o, null) && Compare(this, o);
		}

		public override int GetHashCode() { return instanceId; }

		public override string ToString() { return name + " (" + GetType().FullName + ")"; }

		public static Object Instantiate(Object original)
		{
			return Engine.Instantiate(original, null, null);
		}

		public static Object Instantiate(Object original, Vector3 position, Quaternion rotation)
		{
			return Engine.Instantiate(original, position, rotation);
		}

		public static T Instantiate<T>(T original) where T : Object
		{
			return (T)Engine.Instantiate(original, null, null);
		}

		/// <summary>Destroys at the end of the current frame.</summary>
		public static void Destroy(Object obj) { Engine.Destroy(obj, 0f); }

		/// <summary>There is a single scene, so nothing is unloaded; kept for the calls.</summary>
		public static void DontDestroyOnLoad(Object target) { }

		public static Object FindObjectOfType(Type type) { return Engine.FindObjectOfType(type); }

		/// <summary>Copy for Instantiate of a plain asset (not a GameObject, Component or ScriptableObject).</summary>
		internal virtual Object CloneAsset()
		{
			Object copy = (Object)MemberwiseClone();
			copy.NewInstanceId();
			copy.destroyed = false;
			return copy;
		}
	}

	public class ScriptableObject : Object
	{
		public static ScriptableObject CreateInstance(Type type) { return Engine.CreateScriptableObject(type); }
		public static T CreateInstance<T>() where T : ScriptableObject { return (T)Engine.CreateScriptableObject(typeof(T)); }
	}

	[AttributeUsage(AttributeTargets.Field)]
	public sealed class SerializeField : Attribute { }

	[AttributeUsage(AttributeTargets.Class, AllowMultiple = true, Inherited = true)]
	public sealed class RequireComponent : Attribute
	{
		public Type m_Type0, m_Type1, m_Type2;
		public RequireComponent(Type requiredComponent) { m_Type0 = requiredComponent; }
		public RequireComponent(Type requiredComponent, Type requiredComponent2) { m_Type0 = requiredComponent; m_Type1 = requiredComponent2; }
		public RequireComponent(Type requiredComponent, Type requiredComponent2, Type requiredComponent3) { m_Type0 = requiredComponent; m_Type1 = requiredComponent2; m_Type2 = requiredComponent3; }
	}

	[AttributeUsage(AttributeTargets.Class)]
	public sealed class ExecuteInEditMode : Attribute { }

	[AttributeUsage(AttributeTargets.Class)]
	public sealed class AddComponentMenu : Attribute
	{
		public AddComponentMenu(string menuName) { componentMenu = menuName; }
		public string componentMenu { get; private set; }
	}

	public class YieldInstruction { }

	public sealed class WaitForSeconds : YieldInstruction
	{
		internal readonly float seconds;
		public WaitForSeconds(float seconds) { this.seconds = seconds; }
	}

	public sealed class WaitForEndOfFrame : YieldInstruction { }

	/// <summary>Loads here finish at once, so an operation is always done.</summary>
	public class AsyncOperation : YieldInstruction
	{
	}

	/// <summary>A running coroutine; yield it from another coroutine to wait for it.</summary>
	public sealed class Coroutine : YieldInstruction
	{
		internal MonoBehaviour owner;
		internal System.Collections.IEnumerator routine;
		internal string methodName;
		internal bool done;
		internal int resumeFrame;
		internal double resumeTime;
		internal bool atEndOfFrame;
		internal Coroutine waitingFor;
		internal List<Coroutine> waiters;

		internal Coroutine() { }
	}

	/// <summary>Java bridge of the device; on this host it holds nothing and answers defaults.</summary>
	public class AndroidJavaObject : IDisposable
	{
		public void Dispose() { }
	}
}
