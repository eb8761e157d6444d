// Part of the stand-in for the Unity engine: the world (object registries), component lifecycle, messages by
// name, Unity-style serialization and Instantiate, Destroy, coroutines, invokes and the frame loop.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.CompilerServices;

#pragma warning disable SYSLIB0050 // Unity's [Serializable]/[NonSerialized] rules are what is wanted here

namespace UnityEngine
{
	/// <summary>
	/// Runs a Unity-like world in plain .NET. Objects and components register in lists, activation
	/// drives Awake, OnEnable and OnDisable, and messages are found and called by reflection.
	/// Instantiate clones a hierarchy and copies serialized fields by Unity's rules, while Destroy,
	/// coroutines and invokes are queued. Each Step runs starts, Update, coroutines, invokes,
	/// animations, physics, LateUpdate, end-of-frame coroutines and due destroys in that order.
	/// Reset and Quit tear the world down, and Quit also saves PlayerPrefs.
	/// </summary>
	internal static class Engine
	{
		internal static readonly Assembly EngineAssembly = typeof(Engine).Assembly;

		// ---- world -------------------------------------------------------------------------------------

		/// <summary>Set while a prefab file is built: objects made then are templates, not scene objects.</summary>
		internal static bool buildingAsset;

		internal static readonly List<GameObject> gameObjects = new List<GameObject>();
		internal static readonly List<GameObject> assetObjects = new List<GameObject>();
		internal static readonly List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
		internal static readonly List<Collider> colliders = new List<Collider>();
		internal static readonly List<Rigidbody> rigidbodies = new List<Rigidbody>();
		internal static readonly List<Animation> animations = new List<Animation>();
		internal static readonly List<Camera> cameras = new List<Camera>();
		internal static readonly List<AudioSource> audioSources = new List<AudioSource>();
		internal static readonly List<ScriptableObject> scriptables = new List<ScriptableObject>();

		// ---- time --------------------------------------------------------------------------------------

		internal static double time;
		internal static double unscaledTime;
		internal static float deltaTime;
		internal static float timeScale = 1f;
		internal static int frameCount;
		internal static bool inEndOfFrame;

		internal static void RegisterGameObject(GameObject go)
		{
			if (go.isAsset) assetObjects.Add(go);
			else gameObjects.Add(go);
		}

		internal static void RegisterComponent(Component c)
		{
			if (c.go.isAsset) return;
			switch (c)
			{
				case MonoBehaviour mb: behaviours.Add(mb); break;
				case Collider col: colliders.Add(col); break;
				case Rigidbody rb: rigidbodies.Add(rb); break;
				case Animation an: animations.Add(an); break;
				case Camera cam: cameras.Add(cam); break;
				case AudioSource au: audioSources.Add(au); break;
			}
		}

		static void UnregisterComponent(Component c)
		{
			switch (c)
			{
				case MonoBehaviour mb: behaviours.Remove(mb); CancelInvoke(mb, null); StopCoroutines(mb, co => true); break;
				case Collider col: colliders.Remove(col); break;
				case Rigidbody rb: rigidbodies.Remove(rb); break;
				case Animation an: animations.Remove(an); break;
				case Camera cam: cameras.Remove(cam); break;
				case AudioSource au: audioSources.Remove(au); break;
			}
		}

		internal static Object FindObjectOfType(Type type)
		{
			if (typeof(ScriptableObject).IsAssignableFrom(type))
			{
				foreach (ScriptableObject so in scriptables)
					if (!so.destroyed && type.IsInstanceOfType(so)) return so;
				return null;
			}
			foreach (GameObject g in gameObjects)
			{
				if (g.destroyed || !g.activeCached) continue;
				if (type.IsInstanceOfType(g)) return g;
				foreach (Component c in g.components)
					if (!c.destroyed && type.IsInstanceOfType(c)) return c;
			}
			return null;
		}

		// ---- logging -----------------------------------------------------------------------------------

		internal static void Log(string line)
		{
			// Lines go to Host.LogSink, or to standard output when none is set, unlike Unity,
			// which writes to its console and log file with stack traces.
			Action<string> sink = Host.LogSink ?? Console.WriteLine;
			sink(line);
		}

		internal static void LogException(Exception ex)
		{
			while (ex is TargetInvocationException && ex.InnerException != null) ex = ex.InnerException;
			Log("Error: " + ex);
		}

		// ---- type lookup -------------------------------------------------------------------------------

		static readonly Dictionary<string, Type> typeCache = new Dictionary<string, Type>();
		static readonly HashSet<string> loadedReferences = new HashSet<string>();

		static bool IsSystemAssembly(string name)
		{
			return name.StartsWith("System", StringComparison.Ordinal) || name.StartsWith("Microsoft", StringComparison.Ordinal)
				|| name == "mscorlib" || name == "netstandard" || name.StartsWith("xunit", StringComparison.Ordinal)
				|| name.StartsWith("testhost", StringComparison.Ordinal) || name.StartsWith("NuGet", StringComparison.Ordinal);
		}

		/// <summary>Loads the assemblies the game's assemblies reference, so plug-in types can be found by name.</summary>
		static void LoadReferencedAssemblies()
		{
			bool again = true;
			while (again)
			{
				again = false;
				foreach (Assembly a in AppDomain.CurrentDomain.GetAssemblies())
				{
					string an = a.GetName().Name;
					if (a.IsDynamic || IsSystemAssembly(an) || !loadedReferences.Add(an)) continue;
					foreach (AssemblyName r in a.GetReferencedAssemblies())
					{
						if (IsSystemAssembly(r.Name)) continue;
						try { Assembly.Load(r); again = true; }
						catch (Exception) { }
					}
				}
			}
		}

		static bool scannedBaseDirectory;

		/// <summary>Last resort: loads the program's own assemblies lying beside it.</summary>
		static bool LoadBaseDirectoryAssemblies()
		{
			if (scannedBaseDirectory) return false;
			scannedBaseDirectory = true;
			HashSet<string> loaded = new HashSet<string>();
			foreach (Assembly a in AppDomain.CurrentDomain.GetAssemblies()) loaded.Add(a.GetName().Name);
			bool any = false;
			foreach (string file in System.IO.Directory.GetFiles(AppContext.BaseDirectory, "*.dll"))
			{
				string n = System.IO.Path.GetFileNameWithoutExtension(file);
				if (loaded.Contains(n) || IsSystemAssembly(n)) continue;
				try { Assembly.Load(new AssemblyName(n)); any = true; }
				catch (Exception) { }
			}
			if (any) LoadReferencedAssemblies();
			return any;
		}

		/// <summary>A type by full name or by simple class name across the loaded assemblies, derived from baseType.</summary>
		internal static Type FindType(string name, Type baseType)
		{
			string key = baseType.FullName + "|" + name;
			Type found;
			if (typeCache.TryGetValue(key, out found)) return found;
			LoadReferencedAssemblies();
			found = SearchType(name, baseType);
			if (found == null && LoadBaseDirectoryAssemblies()) found = SearchType(name, baseType);
			if (found != null) typeCache[key] = found;
			return found;
		}

		static Type SearchType(string name, Type baseType)
		{
			Type found = null;
			Assembly[] asms = AppDomain.CurrentDomain.GetAssemblies();
			foreach (Assembly a in asms)
			{
				if (a.IsDynamic) continue;
				Type t = a.GetType(name, false);
				if (t != null && baseType.IsAssignableFrom(t)) { found = t; break; }
			}
			if (found == null)
			{
				foreach (Assembly a in asms)
				{
					if (a.IsDynamic || (IsSystemAssembly(a.GetName().Name) && a != EngineAssembly)) continue;
					Type[] types;
					try { types = a.GetTypes(); }
					catch (ReflectionTypeLoadException ex) { types = ex.Types; }
					foreach (Type t in types)
					{
						if (t == null || t.Name != name || !baseType.IsAssignableFrom(t)) continue;
						if (found == null || (found.IsNested && !t.IsNested)) found = t;
					}
				}
			}
			return found;
		}

		// ---- serialization -----------------------------------------------------------------------------

		const int MaxDepth = 7;
		static readonly Dictionary<Type, FieldInfo[]> fieldCache = new Dictionary<Type, FieldInfo[]>();

		internal static bool IsList(Type t) { return t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>); }

		static bool IsSystemType(Type t)
		{
			string ns = t.Namespace ?? "";
			return ns == "System" || ns.StartsWith("System.", StringComparison.Ordinal) || ns.StartsWith("Microsoft", StringComparison.Ordinal);
		}

		static bool IsUserSerializable(Type t)
		{
			return (t.Attributes & TypeAttributes.Serializable) != 0 && !t.IsGenericType && !t.IsInterface
				&& !typeof(Delegate).IsAssignableFrom(t) && !IsSystemType(t) && !typeof(Object).IsAssignableFrom(t);
		}

		/// <summary>A plain [Serializable] class that Unity stores inline (and so never leaves null).</summary>
		internal static bool IsSerializableClass(Type t)
		{
			return t.IsClass && !t.IsAbstract && t != typeof(string) && !t.IsArray && IsUserSerializable(t);
		}

		static bool IsSerializableElement(Type t) { return !t.IsArray && !IsList(t) && IsSerializableType(t); }

		internal static bool IsSerializableType(Type t)
		{
			if (t.IsPrimitive || t.IsEnum || t == typeof(string)) return true;
			if (typeof(Object).IsAssignableFrom(t)) return true;
			if (t.IsArray) return t.GetArrayRank() == 1 && IsSerializableElement(t.GetElementType());
			if (IsList(t)) return IsSerializableElement(t.GetGenericArguments()[0]);
			if (t.IsValueType) return t.Assembly == EngineAssembly || IsUserSerializable(t);
			return IsSerializableClass(t);
		}

		internal static bool IsSerializedField(FieldInfo f)
		{
			if (f.IsStatic || f.IsInitOnly || f.IsLiteral || f.IsNotSerialized) return false;
			if (!f.IsPublic && !f.IsDefined(typeof(SerializeField), false)) return false;
			return IsSerializableType(f.FieldType);
		}

		/// <summary>The fields Unity would serialize, base class fields first; engine base classes hold none.</summary>
		internal static FieldInfo[] SerializedFields(Type type)
		{
			FieldInfo[] result;
			if (fieldCache.TryGetValue(type, out result)) return result;
			List<Type> chain = new List<Type>();
			for (Type t = type; t != null && t != typeof(object) && t.Assembly != EngineAssembly; t = t.BaseType) chain.Insert(0, t);
			List<FieldInfo> fields = new List<FieldInfo>();
			foreach (Type t in chain)
				foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
					if (IsSerializedField(f)) fields.Add(f);
			result = fields.ToArray();
			fieldCache[type] = result;
			return result;
		}

		/// <summary>An instance made as Unity's serializer makes one: parameterless constructor if any, else bare.</summary>
		internal static object CreateRaw(Type t)
		{
			ConstructorInfo ctor = t.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null);
			if (ctor == null) return RuntimeHelpers.GetUninitializedObject(t);
			try { return ctor.Invoke(null); }
			catch (TargetInvocationException ex) { throw ex.InnerException ?? ex; }
		}

		internal static object NewSerializable(Type t, int depth)
		{
			object o = CreateRaw(t);
			InitSerialized(o, depth);
			return o;
		}

		/// <summary>What Unity leaves in a serialized field that had nothing: "", empty array/list, a new instance.</summary>
		internal static object DefaultValueFor(Type t, int depth)
		{
			if (t == typeof(string)) return "";
			if (t.IsArray) return Array.CreateInstance(t.GetElementType(), 0);
			if (IsList(t)) return Activator.CreateInstance(t);
			// Inline serializable classes nest only while depth is below 7 in this stub, whereas
			// Unity's serializer allows a depth of 10 before it stops.
			if (IsSerializableClass(t) && depth < MaxDepth) return NewSerializable(t, depth + 1);
			return null;
		}

		/// <summary>Fills null serialized fields the way Unity's serializer does.</summary>
		internal static void InitSerialized(object obj, int depth)
		{
			foreach (FieldInfo f in SerializedFields(obj.GetType()))
			{
				object v = f.GetValue(obj);
				if (v == null)
				{
					object nv = DefaultValueFor(f.FieldType, depth);
					if (nv != null) f.SetValue(obj, nv);
				}
				else if (depth < MaxDepth && IsSerializableClass(f.FieldType))
				{
					InitSerialized(v, depth + 1);
				}
			}
		}

		internal sealed class CloneMap
		{
			internal readonly Dictionary<Object, Object> map = new Dictionary<Object, Object>(ReferenceEqualityComparer.Instance);
			internal readonly List<KeyValuePair<Component, Component>> pairs = new List<KeyValuePair<Component, Component>>();

			internal Object Remap(Object o)
			{
				if (ReferenceEquals(o, null)) return null;
				Object m;
				return map.TryGetValue(o, out m) ? m : o;
			}
		}

		/// <summary>Copies a serialized value: references into the copied hierarchy are re-pointed, data is deep-copied.</summary>
		internal static object DeepCopy(object v, Type declared, CloneMap map, int depth)
		{
			if (typeof(Object).IsAssignableFrom(declared)) return map.Remap((Object)v);
			if (v == null) return DefaultValueFor(declared, depth);
			if (declared.IsPrimitive || declared.IsEnum || declared == typeof(string) || declared.IsValueType) return v;
			if (declared.IsArray)
			{
				Type et = declared.GetElementType();
				Array src = (Array)v;
				Array dst = Array.CreateInstance(et, src.Length);
				for (int i = 0; i < src.Length; i++) dst.SetValue(DeepCopy(src.GetValue(i), et, map, depth), i);
				return dst;
			}
			if (IsList(declared))
			{
				Type et = declared.GetGenericArguments()[0];
				IList src = (IList)v;
				IList dst = (IList)Activator.CreateInstance(declared);
				foreach (object item in src) dst.Add(DeepCopy(item, et, map, depth));
				return dst;
			}
			if (IsSerializableClass(declared))
			{
				if (depth >= MaxDepth) return null;
				object copy = CreateRaw(declared);
				foreach (FieldInfo f in SerializedFields(declared))
					f.SetValue(copy, DeepCopy(f.GetValue(v), f.FieldType, map, depth + 1));
				return copy;
			}
			return v;
		}

		static void CopySerialized(object src, object dst, CloneMap map)
		{
			foreach (FieldInfo f in SerializedFields(src.GetType()))
				f.SetValue(dst, DeepCopy(f.GetValue(src), f.FieldType, map, 0));
		}

		// ---- creating components and objects -----------------------------------------------------------

		static Component NewComponent(Type t)
		{
			try { return (Component)Activator.CreateInstance(t, true); }
			catch (TargetInvocationException ex) { throw ex.InnerException ?? ex; }
		}

		/// <summary>Adds a component without Awake/OnEnable and without required components (prefab building, cloning).</summary>
		internal static Component AddComponentRaw(GameObject go, Type t, bool initSerialized)
		{
			Component c = NewComponent(t);
			c.go = go;
			go.components.Add(c);
			if (initSerialized) InitSerialized(c, 0);
			RegisterComponent(c);
			return c;
		}

		internal static void AddRequiredComponents(GameObject go, Type t, bool lifecycle)
		{
			foreach (RequireComponent rc in t.GetCustomAttributes(typeof(RequireComponent), true))
			{
				foreach (Type rt in new[] { rc.m_Type0, rc.m_Type1, rc.m_Type2 })
				{
					if (rt == null || rt.IsAbstract || go.GetComponent(rt) != null) continue;
					if (lifecycle) AddComponent(go, rt);
					else { AddRequiredComponents(go, rt, false); AddComponentRaw(go, rt, true); }
				}
			}
		}

		internal static Component AddComponent(GameObject go, Type t)
		{
			if (ReferenceEquals(go, null) || go.destroyed) throw new MissingReferenceException("The object of type 'GameObject' has been destroyed but you are still trying to access it.");
			if (t == null) throw new ArgumentNullException("componentType");
			if (!typeof(Component).IsAssignableFrom(t) || t.IsAbstract || t == typeof(Transform))
			{
				Debug.LogError("AddComponent asking for invalid type " + t.FullName);
				return null;
			}
			AddRequiredComponents(go, t, true);
			Component c = AddComponentRaw(go, t, true);
			if (go.activeCached) Activate(c);
			return c;
		}

		internal static ScriptableObject CreateScriptableObject(Type t)
		{
			if (t == null || !typeof(ScriptableObject).IsAssignableFrom(t) || t.IsAbstract)
			{
				Debug.LogError("Instance of " + (t == null ? "null" : t.FullName) + " couldn't be created.");
				return null;
			}
			ScriptableObject so;
			try { so = (ScriptableObject)Activator.CreateInstance(t, true); }
			catch (TargetInvocationException ex) { throw ex.InnerException ?? ex; }
			InitSerialized(so, 0);
			StartScriptableObject(so);
			return so;
		}

		static void StartScriptableObject(ScriptableObject so)
		{
			scriptables.Add(so);
			CallMessage(so, "Awake");
			if (!so.destroyed) CallMessage(so, "OnEnable");
		}

		internal static Object Instantiate(Object original, Vector3? position, Quaternion? rotation)
		{
			if (original == null) throw new ArgumentException("The Object you want to instantiate is null.");
			GameObject srcGo = original as GameObject;
			if (srcGo == null && original is Component) srcGo = ((Component)original).go;
			if (srcGo != null)
			{
				CloneMap map = new CloneMap();
				bool saved = buildingAsset;
				buildingAsset = false;
				GameObject root;
				try { root = CloneHierarchy(srcGo.tr, map, null); }
				finally { buildingAsset = saved; }
				root.name = srcGo.name + "(Clone)";
				foreach (KeyValuePair<Component, Component> p in map.pairs)
				{
					p.Value.CopyFrom(p.Key, map);
					if (p.Key.GetType().Assembly != EngineAssembly) CopySerialized(p.Key, p.Value, map);
				}
				// Instantiate puts the copy at the root, where the original was in the world.
				root.tr.lp = position ?? srcGo.tr.position;
				root.tr.lr = rotation ?? srcGo.tr.rotation;
				root.tr.ls = srcGo.tr.ls;
				UpdateActivation(root, false);
				return original is GameObject ? root : map.Remap(original);
			}
			if (original is ScriptableObject)
			{
				ScriptableObject so;
				try { so = (ScriptableObject)Activator.CreateInstance(original.GetType(), true); }
				catch (TargetInvocationException ex) { throw ex.InnerException ?? ex; }
				CopySerialized(original, so, new CloneMap());
				so.name = original.name + "(Clone)";
				StartScriptableObject(so);
				return so;
			}
			Object copy = original.CloneAsset();
			copy.name = original.name + "(Clone)";
			return copy;
		}

		static GameObject CloneHierarchy(Transform src, CloneMap map, Transform parent)
		{
			GameObject s = src.go;
			GameObject g = new GameObject(s.name);
			g.activeCached = false;
			g.activeSelfFlag = s.activeSelfFlag;
			g.tag = s.tag;
			g.layer = s.layer;
			g.hideFlags = s.hideFlags;
			map.map[s] = g;
			map.map[src] = g.tr;
			map.pairs.Add(new KeyValuePair<Component, Component>(src, g.tr));
			if (parent != null) g.tr.AttachRaw(parent);
			foreach (Component c in s.components)
			{
				if (c is Transform || c.destroyed) continue;
				Component copy = AddComponentRaw(g, c.GetType(), false);
				map.map[c] = copy;
				map.pairs.Add(new KeyValuePair<Component, Component>(c, copy));
			}
			foreach (Transform child in src.children)
				if (!child.destroyed) CloneHierarchy(child, map, g.tr);
			return g;
		}

		// ---- activation and enabling -------------------------------------------------------------------

		static bool ComputeActive(GameObject go)
		{
			if (go.destroyed || go.isAsset || !go.activeSelfFlag) return false;
			Transform p = go.tr.parentT;
			return p == null || p.go.activeCached;
		}

		/// <summary>Brings the object's components (and its children's) in line with its active state:
		/// Awake and OnEnable when it becomes active, OnDisable when it becomes inactive.</summary>
		internal static void UpdateActivation(GameObject go, bool force)
		{
			if (ReferenceEquals(go, null) || go.destroyed || go.isAsset) return;
			bool now = ComputeActive(go);
			if (now != go.activeCached)
			{
				go.activeCached = now;
				if (now)
				{
					foreach (Component c in go.components.ToArray())
					{
						if (!go.activeCached) break;
						Activate(c);
					}
				}
				else
				{
					StopCoroutinesOf(go);
					foreach (Component c in go.components.ToArray()) Deactivate(c);
				}
			}
			else if (!force) return;
			foreach (Transform child in go.tr.children.ToArray()) UpdateActivation(child.go, force);
		}

		static void Activate(Component c)
		{
			if (c.destroyed) return;
			if (!c.awakened)
			{
				c.awakened = true;
				if (c is MonoBehaviour) CallMessage(c, "Awake");
			}
			if (c.destroyed || !c.go.activeCached) return;
			Behaviour b = c as Behaviour;
			if (b != null)
			{
				if (b.enabledFlag) Enable(b);
			}
			else c.EngineEnable();
		}

		static void Deactivate(Component c)
		{
			if (c.destroyed) return;
			Behaviour b = c as Behaviour;
			if (b != null) Disable(b);
			else c.EngineDisable();
		}

		static void Enable(Behaviour b)
		{
			if (b.enabledNow) return;
			b.enabledNow = true;
			if (b is MonoBehaviour) CallMessage(b, "OnEnable");
			else b.EngineEnable();
		}

		static void Disable(Behaviour b)
		{
			if (!b.enabledNow) return;
			b.enabledNow = false;
			if (b is MonoBehaviour) CallMessage(b, "OnDisable");
			else b.EngineDisable();
		}

		internal static void EnabledChanged(Behaviour b)
		{
			if (b.destroyed || ReferenceEquals(b.go, null) || !b.go.activeCached || !b.awakened) return;
			if (b.enabledFlag) Enable(b);
			else Disable(b);
		}

		// ---- destroying --------------------------------------------------------------------------------

		struct PendingDestroy
		{
			public Object obj;
			public double due;
		}

		static readonly List<PendingDestroy> pending = new List<PendingDestroy>();

		internal static void Destroy(Object obj, float t)
		{
			if (ReferenceEquals(obj, null) || obj.destroyed) return;
			if ((obj is GameObject && ((GameObject)obj).isAsset) || (obj is Component && ((Component)obj).go != null && ((Component)obj).go.isAsset))
			{
				Debug.LogError("Destroying assets is not permitted to avoid data loss.");
				return;
			}
			pending.Add(new PendingDestroy { obj = obj, due = time + Math.Max(0f, t) });
		}

		static void ProcessDestroys()
		{
			for (int pass = 0; pass < 100; pass++)
			{
				List<Object> due = new List<Object>();
				for (int i = 0; i < pending.Count; i++)
				{
					if (pending[i].due <= time + 1e-6)
					{
						due.Add(pending[i].obj);
						pending.RemoveAt(i);
						i--;
					}
				}
				if (due.Count == 0) break;
				foreach (Object o in due) DestroyNow(o);
			}
		}

		internal static void DestroyNow(Object obj)
		{
			if (ReferenceEquals(obj, null) || obj.destroyed) return;
			if (obj is GameObject) DestroyGameObject((GameObject)obj);
			else if (obj is Transform) Debug.LogError("Can't destroy Transform component of '" + obj.name + "'. If you want to destroy the game object, please call 'Destroy' on the game object instead.");
			else if (obj is Component) DestroyComponent((Component)obj);
			else if (obj is ScriptableObject)
			{
				ScriptableObject so = (ScriptableObject)obj;
				CallMessage(so, "OnDisable");
				CallMessage(so, "OnDestroy");
				so.destroyed = true;
				scriptables.Remove(so);
			}
			else obj.destroyed = true;
		}

		static void CollectHierarchy(GameObject g, List<GameObject> into)
		{
			into.Add(g);
			foreach (Transform c in g.tr.children.ToArray())
				if (!c.go.destroyed) CollectHierarchy(c.go, into);
		}

		static void DestroyGameObject(GameObject g)
		{
			List<GameObject> all = new List<GameObject>();
			CollectHierarchy(g, all);
			foreach (GameObject o in all)
			{
				if (!o.activeCached) continue;
				StopCoroutinesOf(o);
				foreach (Component c in o.components.ToArray()) Deactivate(c);
			}
			foreach (GameObject o in all)
				foreach (Component c in o.components.ToArray())
					if (c is MonoBehaviour && c.awakened && !c.destroyed) CallMessage(c, "OnDestroy");
			if (g.tr.parentT != null)
			{
				g.tr.parentT.children.Remove(g.tr);
				g.tr.parentT = null;
			}
			foreach (GameObject o in all)
			{
				o.destroyed = true;
				o.activeCached = false;
				foreach (Component c in o.components)
				{
					c.destroyed = true;
					UnregisterComponent(c);
				}
				if (o.isAsset) assetObjects.Remove(o);
				else gameObjects.Remove(o);
			}
		}

		static void DestroyComponent(Component c)
		{
			Behaviour b = c as Behaviour;
			if (b != null && c.go.activeCached) Disable(b);
			if (c is MonoBehaviour && c.awakened) CallMessage(c, "OnDestroy");
			c.go.components.Remove(c);
			c.destroyed = true;
			UnregisterComponent(c);
		}

		// ---- messages ----------------------------------------------------------------------------------

		static readonly Dictionary<(Type, string, bool), MethodInfo> methodCache = new Dictionary<(Type, string, bool), MethodInfo>();

		/// <summary>The method Unity would call for a message: the first declaration of that name from the
		/// runtime type up its base classes, private ones included (so a hiding "new" method wins).</summary>
		internal static MethodInfo FindMethod(Type type, string name, bool withArg)
		{
			var key = (type, name, withArg);
			MethodInfo found;
			if (methodCache.TryGetValue(key, out found)) return found;
			for (Type t = type; t != null && t != typeof(object) && t.Assembly != EngineAssembly; t = t.BaseType)
			{
				MethodInfo zero = null, one = null;
				foreach (MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					if (m.Name != name || m.IsGenericMethodDefinition || m.IsAbstract) continue;
					int n = m.GetParameters().Length;
					if (n == 0 && zero == null) zero = m;
					else if (n == 1 && one == null) one = m;
				}
				if (zero != null || one != null)
				{
					found = withArg ? (one ?? zero) : (zero ?? one);
					break;
				}
			}
			methodCache[key] = found;
			return found;
		}

		/// <summary>Calls a message method; exceptions are logged as Unity does, and an IEnumerator result runs as a coroutine.</summary>
		internal static void CallMethod(Object target, MethodInfo m, object arg)
		{
			ParameterInfo[] ps = m.GetParameters();
			object[] args = null;
			if (ps.Length == 1)
			{
				Type pt = ps[0].ParameterType;
				object a = arg;
				if (a == null)
				{
					if (pt.IsValueType) a = Activator.CreateInstance(pt);
				}
				else if (!pt.IsInstanceOfType(a))
				{
					try { a = pt.IsEnum ? Enum.ToObject(pt, a) : Convert.ChangeType(a, pt, System.Globalization.CultureInfo.InvariantCulture); }
					catch (Exception)
					{
						Debug.LogError("Failed to call function " + m.Name + " of class " + target.GetType().Name + ": argument of type " + arg.GetType().Name + " does not fit " + pt.Name);
						return;
					}
				}
				args = new[] { a };
			}
			object result;
			try { result = m.Invoke(target, args); }
			catch (TargetInvocationException ex) { LogException(ex.InnerException ?? ex); return; }
			IEnumerator routine = result as IEnumerator;
			MonoBehaviour mb = target as MonoBehaviour;
			if (routine != null && mb != null) StartCoroutine(mb, routine, m.Name);
		}

		/// <summary>Sends a parameterless engine message (Awake, Start, OnDestroy, ...) if the script has it.</summary>
		internal static void CallMessage(Object target, string name)
		{
			MethodInfo m = FindMethod(target.GetType(), name, false);
			if (m != null && m.GetParameters().Length == 0) CallMethod(target, m, null);
		}

		static bool SendTo(GameObject go, string name, object arg, bool hasArg)
		{
			bool received = false;
			if (ReferenceEquals(go, null) || go.destroyed || !go.activeCached) return false;
			foreach (Component c in go.components.ToArray())
			{
				if (c.destroyed || !(c is MonoBehaviour)) continue;
				MethodInfo m = FindMethod(c.GetType(), name, hasArg);
				if (m == null) continue;
				received = true;
				CallMethod(c, m, hasArg ? arg : null);
			}
			return received;
		}

		static void NoReceiver(string name, SendMessageOptions options)
		{
			if (options == SendMessageOptions.RequireReceiver) Debug.LogError("SendMessage " + name + " has no receiver!");
		}

		internal static void SendMessage(GameObject go, string name, object arg, bool hasArg, SendMessageOptions options)
		{
			if (!SendTo(go, name, arg, hasArg)) NoReceiver(name, options);
		}

		internal static void BroadcastMessage(GameObject go, string name, object arg, bool hasArg, SendMessageOptions options)
		{
			List<GameObject> all = new List<GameObject>();
			CollectHierarchy(go, all);
			bool received = false;
			foreach (GameObject g in all) received |= SendTo(g, name, arg, hasArg);
			if (!received) NoReceiver(name, options);
		}

		// ---- coroutines --------------------------------------------------------------------------------

		static readonly List<Coroutine> coroutines = new List<Coroutine>();

		static bool OwnerAlive(Coroutine co)
		{
			return !co.owner.destroyed && !ReferenceEquals(co.owner.go, null) && co.owner.go.activeCached;
		}

		internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine, string methodName)
		{
			if (routine == null)
			{
				Debug.LogError("Coroutine couldn't be started because the routine is null!");
				return null;
			}
			if (owner.destroyed || ReferenceEquals(owner.go, null) || !owner.go.activeCached)
			{
				Debug.LogError("Coroutine couldn't be started because the the game object '" + owner.name + "' is inactive!");
				return null;
			}
			Coroutine co = new Coroutine { owner = owner, routine = routine, methodName = methodName };
			coroutines.Add(co);
			Advance(co);
			return co;
		}

		internal static Coroutine StartCoroutine(MonoBehaviour owner, string methodName, object value, bool hasArg)
		{
			MethodInfo m = FindMethod(owner.GetType(), methodName, hasArg);
			if (m == null || !typeof(IEnumerator).IsAssignableFrom(m.ReturnType))
			{
				Debug.LogError("Coroutine '" + methodName + "' couldn't be started!");
				return null;
			}
			object[] args = m.GetParameters().Length == 1 ? new[] { value } : null;
			IEnumerator routine;
			try { routine = (IEnumerator)m.Invoke(owner, args); }
			catch (TargetInvocationException ex) { LogException(ex.InnerException ?? ex); return null; }
			catch (ArgumentException ex) { LogException(ex); return null; }
			return StartCoroutine(owner, routine, methodName);
		}

		static void Advance(Coroutine co)
		{
			if (co.done) return;
			bool more;
			try { more = co.routine.MoveNext(); }
			catch (Exception ex)
			{
				LogException(ex);
				Finish(co, true);
				return;
			}
			if (co.done) return;
			if (!more)
			{
				Finish(co, true);
				return;
			}
			SetWait(co, co.routine.Current);
		}

		static void SetWait(Coroutine co, object y)
		{
			co.resumeFrame = frameCount + 1;
			co.resumeTime = double.MinValue;
			co.atEndOfFrame = false;
			co.waitingFor = null;
			if (y is WaitForSeconds)
			{
				co.resumeTime = time + ((WaitForSeconds)y).seconds;
			}
			else if (y is WaitForEndOfFrame)
			{
				co.atEndOfFrame = true;
				co.resumeFrame = inEndOfFrame ? frameCount + 1 : frameCount;
			}
			else if (y is Coroutine)
			{
				WaitFor(co, (Coroutine)y);
			}
			else if (y is IEnumerator)
			{
				Coroutine child = StartCoroutine(co.owner, (IEnumerator)y, null);
				if (child != null) WaitFor(co, child);
			}
		}

		static void WaitFor(Coroutine co, Coroutine child)
		{
			if (child.done) return;
			co.waitingFor = child;
			if (child.waiters == null) child.waiters = new List<Coroutine>();
			child.waiters.Add(co);
		}

		static void Finish(Coroutine co, bool resumeWaitersNow)
		{
			if (co.done) return;
			co.done = true;
			if (co.waiters == null) return;
			foreach (Coroutine w in co.waiters.ToArray())
			{
				if (w.done || w.waitingFor != co) continue;
				w.waitingFor = null;
				if (resumeWaitersNow && OwnerAlive(w)) Advance(w);
				else w.resumeFrame = frameCount;
			}
		}

		internal static void StopCoroutines(MonoBehaviour owner, Predicate<Coroutine> which)
		{
			foreach (Coroutine co in coroutines.ToArray())
				if (co.owner == (object)owner && !co.done && which(co)) Finish(co, false);
		}

		static void StopCoroutinesOf(GameObject go)
		{
			foreach (Coroutine co in coroutines.ToArray())
				if (!co.done && co.owner.go == (object)go) Finish(co, false);
		}

		static void ProcessCoroutines(bool endOfFrame)
		{
			inEndOfFrame = endOfFrame;
			foreach (Coroutine co in coroutines.ToArray())
			{
				if (co.done) continue;
				if (!OwnerAlive(co)) { Finish(co, false); continue; }
				if (co.waitingFor != null)
				{
					if (!co.waitingFor.done) continue;
					co.waitingFor = null;
				}
				if (co.atEndOfFrame != endOfFrame) continue;
				if (frameCount < co.resumeFrame) continue;
				if (time + 1e-5 < co.resumeTime) continue;
				Advance(co);
			}
			coroutines.RemoveAll(c => c.done);
			inEndOfFrame = false;
		}

		// ---- invokes -----------------------------------------------------------------------------------

		sealed class InvokeEntry
		{
			public MonoBehaviour owner;
			public string name;
			public double due;
			public float rate;
			public bool cancelled;
		}

		static readonly List<InvokeEntry> invokes = new List<InvokeEntry>();

		internal static void AddInvoke(MonoBehaviour owner, string name, float delay, float rate)
		{
			if (owner.destroyed) return;
			invokes.Add(new InvokeEntry { owner = owner, name = name, due = time + delay, rate = rate });
		}

		internal static void CancelInvoke(MonoBehaviour owner, string name)
		{
			foreach (InvokeEntry e in invokes)
				if (e.owner == (object)owner && (name == null || e.name == name)) e.cancelled = true;
		}

		static void ProcessInvokes()
		{
			foreach (InvokeEntry e in invokes.ToArray())
			{
				if (e.cancelled) continue;
				if (e.owner.destroyed) { e.cancelled = true; continue; }
				if (time + 1e-5 < e.due) continue;
				if (e.rate >= 0f) e.due += e.rate > 0f ? e.rate : 0.0;
				else e.cancelled = true;
				MethodInfo m = FindMethod(e.owner.GetType(), e.name, false);
				if (m == null)
				{
					Debug.LogError("Trying to Invoke method: " + e.owner.GetType().Name + "." + e.name + " couldn't be called.");
					e.cancelled = true;
					continue;
				}
				CallMethod(e.owner, m, null);
			}
			invokes.RemoveAll(i => i.cancelled);
		}

		// ---- the frame ---------------------------------------------------------------------------------

		static bool Runs(MonoBehaviour mb)
		{
			return !mb.destroyed && mb.started && mb.enabledFlag && mb.go.activeCached;
		}

		static void RunStarts()
		{
			for (int pass = 0; pass < 20; pass++)
			{
				bool any = false;
				foreach (MonoBehaviour mb in behaviours.ToArray())
				{
					if (mb.started || !mb.awakened || mb.destroyed || !mb.enabledFlag || !mb.go.activeCached) continue;
					mb.started = true;
					any = true;
					CallMessage(mb, "Start");
				}
				if (!any) break;
			}
		}

		static void RunUpdates(string name)
		{
			foreach (MonoBehaviour mb in behaviours.ToArray())
			{
				if (!Runs(mb)) continue;
				MethodInfo m = FindMethod(mb.GetType(), name, false);
				if (m != null && m.GetParameters().Length == 0) CallMethod(mb, m, null);
			}
		}

		internal static void Step()
		{
			frameCount++;
			// Each frame is one fixed Host.FrameStep, unlike Unity, which measures real frame
			// time. Physics is simulated once per frame with the frame's deltaTime after Update,
			// where Unity steps physics in fixedDeltaTime steps before Update.
			float dt = Host.FrameStep;
			unscaledTime += dt;
			deltaTime = dt * timeScale;
			time += deltaTime;

			Input.BeginFrame();
			RunStarts();
			RunUpdates("Update");
			ProcessCoroutines(false);
			ProcessInvokes();
			foreach (Animation a in animations.ToArray())
				if (!a.destroyed && a.enabledFlag && a.go.activeCached) a.Advance(deltaTime);
			RunStarts();   // scripts created during this frame start before their first physics step
			Physics.Simulate(deltaTime);
			RunUpdates("LateUpdate");
			ProcessCoroutines(true);
			ProcessDestroys();
		}

		static void MarkWorldDestroyed()
		{
			foreach (GameObject g in gameObjects) MarkDestroyed(g);
			foreach (GameObject g in assetObjects) MarkDestroyed(g);
			foreach (ScriptableObject so in scriptables) so.destroyed = true;
			gameObjects.Clear();
			assetObjects.Clear();
			behaviours.Clear();
			colliders.Clear();
			rigidbodies.Clear();
			animations.Clear();
			cameras.Clear();
			audioSources.Clear();
			scriptables.Clear();
			pending.Clear();
			coroutines.Clear();
			invokes.Clear();
			Physics.ClearContacts();
		}

		static void MarkDestroyed(GameObject g)
		{
			g.destroyed = true;
			g.activeCached = false;
			foreach (Component c in g.components) c.destroyed = true;
		}

		internal static void Reset()
		{
			MarkWorldDestroyed();
			time = 0;
			unscaledTime = 0;
			deltaTime = 0f;
			timeScale = 1f;
			frameCount = 0;
			inEndOfFrame = false;
			Time.fixedDeltaTime = 0.02f;
			Physics.gravity = new Vector3(0f, -9.81f, 0f);
			Input.Reset();
			Random.seed = 0;
			Resources.ClearCache();
			PlayerPrefs.ClearCache();
		}

		internal static void Quit()
		{
			foreach (MonoBehaviour mb in behaviours.ToArray())
				if (!mb.destroyed && mb.go.activeCached) CallMessage(mb, "OnApplicationQuit");
			foreach (MonoBehaviour mb in behaviours.ToArray())
				if (!mb.destroyed) Disable(mb);
			foreach (ScriptableObject so in scriptables.ToArray())
				if (!so.destroyed) CallMessage(so, "OnDisable");
			foreach (MonoBehaviour mb in behaviours.ToArray())
				if (!mb.destroyed && mb.awakened) CallMessage(mb, "OnDestroy");
			foreach (ScriptableObject so in scriptables.ToArray())
				if (!so.destroyed) CallMessage(so, "OnDestroy");
			MarkWorldDestroyed();
			PlayerPrefs.Save();
		}
	}
}
