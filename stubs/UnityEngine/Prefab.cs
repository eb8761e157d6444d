// Part of the stand-in for the Unity engine: reads prefab files (plain XML) into template objects.
//
//   <GameObject name="Root" tag="..." layer="NGUI|8" active="false" position="x:y:z" rotation="x:y:z" scale="x:y:z">
//     <SomeComponent field="value" other="/Child/Path" clip="res:Enemies/WARDER_1">
//       <listField><ItemClass a="1" /><ItemClass a="2" /></listField>
//     </SomeComponent>
//     <Animation clip="Walk"><Clip name="Walk" length="1" wrapMode="Loop"><Event time="0.5" function="Hit" /></Clip></Animation>
//     <GameObject name="Child"> ... </GameObject>
//   </GameObject>
//
// Attributes set serialized fields or public settable properties. Values: numbers, strings, bools, enum names,
// vectors "x:y:z", colours "r:g:b:a", rects "x:y:w:h"; for GameObject/Component fields a path inside the
// prefab ("/" = root, "A/B" = child path from the root, "." = this object); "res:path" loads another resource
// with the field's type; other asset types (AudioClip, Texture, ...) get a blank placeholder; arrays/lists are
// comma separated. Items of a list of [Serializable] classes are child elements, either inside an element
// named after the field or directly inside the owner, named after the item class (<Item a="1"/><Item a="2"/>).
// Unknown element types or members are errors naming the file.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Reflection;
using System.Xml;

namespace UnityEngine
{
	internal static class PrefabReader
	{
		sealed class Context
		{
			public string file;
			public GameObject root;
			public readonly List<Action> fixups = new List<Action>();
			public readonly List<GameObject> objects = new List<GameObject>();
			/// <summary>Lists already started by item elements named after their item type.</summary>
			public readonly HashSet<(object, string)> started = new HashSet<(object, string)>(new StartedComparer());
		}

		sealed class StartedComparer : IEqualityComparer<(object, string)>
		{
			public bool Equals((object, string) a, (object, string) b) { return ReferenceEquals(a.Item1, b.Item1) && a.Item2 == b.Item2; }
			public int GetHashCode((object, string) k) { return System.Runtime.CompilerServices.RuntimeHelpers.GetHashCode(k.Item1) ^ k.Item2.GetHashCode(); }
		}

		sealed class Member
		{
			public FieldInfo fieldInfo;
			public PropertyInfo property;
			public Type Type { get { return fieldInfo != null ? fieldInfo.FieldType : property.PropertyType; } }
			public object Get(object target) { return fieldInfo != null ? fieldInfo.GetValue(target) : property.GetValue(target); }
			public void Set(object target, object value)
			{
				if (fieldInfo != null) fieldInfo.SetValue(target, value);
				else property.SetValue(target, value);
			}
		}

		static readonly object Deferred = new object();

		static Exception Error(Context ctx, string message)
		{
			return new UnityException("Prefab " + ctx.file + ": " + message);
		}

		/// <summary>Builds the template; register is called before references to other resources are resolved,
		/// so prefabs that refer to each other end.</summary>
		internal static GameObject Read(string file, string defaultName, Action<GameObject> register)
		{
			Context ctx = new Context { file = file };
			XmlDocument doc = new XmlDocument();
			try { doc.Load(file); }
			catch (XmlException ex) { throw Error(ctx, ex.Message); }
			XmlElement rootEl = doc.DocumentElement;
			if (rootEl == null || rootEl.Name != "GameObject") throw Error(ctx, "the root element must be <GameObject>");
			bool saved = Engine.buildingAsset;
			Engine.buildingAsset = true;
			try
			{
				ctx.root = BuildObject(rootEl, null, ctx, defaultName);
				foreach (GameObject go in ctx.objects)
					foreach (Component c in go.components.ToArray())
						Engine.AddRequiredComponents(go, c.GetType(), false);
			}
			finally { Engine.buildingAsset = saved; }
			register(ctx.root);
			try
			{
				foreach (Action fix in ctx.fixups) fix();
			}
			catch (Exception)
			{
				// After a failed fixup, register is given null, so Resources.LoadPrefab keeps no
				// half-built template and a later load rebuilds the file. Unity has no matching
				// step, because its prefabs are not built from text when they are loaded.
				register(null);
				throw;
			}
			return ctx.root;
		}

		static GameObject BuildObject(XmlElement el, Transform parent, Context ctx, string defaultName)
		{
			string name = el.HasAttribute("name") ? el.GetAttribute("name") : (defaultName ?? "GameObject");
			GameObject go = new GameObject(name);
			ctx.objects.Add(go);
			if (parent != null) go.tr.AttachRaw(parent);
			foreach (XmlAttribute a in el.Attributes)
			{
				string v = a.Value;
				switch (a.Name)
				{
					case "name": break;
					case "tag": go.tag = v; break;
					case "layer": go.layer = ParseLayer(v, ctx); break;
					case "active": go.activeSelfFlag = ParseBool(v, ctx); break;
					case "position": go.tr.lp = (Vector3)ParseVector(v, 3, ctx); break;
					// The XML gives rotation as Euler angles, which are turned into a quaternion
					// here. Unity's own prefab files store the local rotation as the four
					// quaternion components.
					case "rotation": go.tr.lr = Quaternion.Euler((Vector3)ParseVector(v, 3, ctx)); break;
					case "scale": go.tr.ls = (Vector3)ParseVector(v, 3, ctx); break;
					default: throw Error(ctx, "unknown attribute '" + a.Name + "' on <GameObject name=\"" + name + "\">");
				}
			}
			foreach (XmlNode n in el.ChildNodes)
			{
				XmlElement child = n as XmlElement;
				if (child == null) continue;
				if (child.Name == "GameObject") BuildObject(child, go.tr, ctx, null);
				else BuildComponent(child, go, ctx);
			}
			return go;
		}

		static void BuildComponent(XmlElement el, GameObject go, Context ctx)
		{
			Type t = Engine.FindType(el.Name, typeof(Component));
			// A component type that cannot be found stops the whole load with an exception here.
			// Unity instead loads a prefab whose script is missing and leaves that component
			// empty.
			if (t == null || t.IsAbstract) throw Error(ctx, "unknown component type '" + el.Name + "' on object '" + go.name + "'");
			Component c = t == typeof(Transform) ? go.tr : Engine.AddComponentRaw(go, t, true);
			if (c is Animation) BuildAnimation((Animation)c, el, ctx);
			else Apply(c, el, ctx, go);
		}

		/// <summary>Attributes and child elements of an element set the members of target.</summary>
		static void Apply(object target, XmlElement el, Context ctx, GameObject owner)
		{
			foreach (XmlAttribute a in el.Attributes) SetMember(target, a.Name, a.Value, ctx, owner);
			foreach (XmlNode n in el.ChildNodes)
			{
				XmlElement child = n as XmlElement;
				if (child != null) ApplyChild(target, child, ctx, owner);
			}
		}

		static Member FindMember(Type type, string name, Context ctx)
		{
			Member m = TryFindMember(type, name);
			if (m != null) return m;
			throw Error(ctx, "'" + type.Name + "' has no serialized field or settable property '" + name + "'");
		}

		static Member TryFindMember(Type type, string name)
		{
			foreach (bool ignoreCase in new[] { false, true })
			{
				StringComparison cmp = ignoreCase ? StringComparison.OrdinalIgnoreCase : StringComparison.Ordinal;
				foreach (FieldInfo f in Engine.SerializedFields(type))
					if (string.Equals(f.Name, name, cmp)) return new Member { fieldInfo = f };
				foreach (PropertyInfo p in type.GetProperties(BindingFlags.Instance | BindingFlags.Public))
					if (string.Equals(p.Name, name, cmp) && p.GetIndexParameters().Length == 0 && p.SetMethod != null && p.SetMethod.IsPublic)
						return new Member { property = p };
			}
			return null;
		}

		static Type ItemType(Type collection)
		{
			if (collection.IsArray) return collection.GetElementType();
			return Engine.IsList(collection) ? collection.GetGenericArguments()[0] : null;
		}

		/// <summary>The array or list field whose items are of the type with that name.</summary>
		static Member FindListByItemType(Type type, string itemTypeName)
		{
			foreach (FieldInfo f in Engine.SerializedFields(type))
			{
				Type et = ItemType(f.FieldType);
				if (et != null && (et.Name == itemTypeName || et.FullName == itemTypeName)) return new Member { fieldInfo = f };
			}
			return null;
		}

		/// <summary>An item element named after its type, directly inside the owner: appended to that list.</summary>
		static void AppendItem(object target, Member m, XmlElement item, Context ctx, GameObject owner)
		{
			Type mt = m.Type, et = ItemType(mt);
			if (!Engine.IsSerializableClass(et) && !IsInlineStruct(et))
				throw Error(ctx, "<" + item.Name + "> items need a list field of [Serializable] items; use <" + m.fieldInfo.Name + "> around the values");
			object obj = et.IsValueType ? Activator.CreateInstance(et) : Engine.NewSerializable(et, 1);
			Apply(obj, item, ctx, owner);
			IList old = ctx.started.Add((target, m.fieldInfo.Name)) ? null : (IList)m.Get(target);
			int count = old == null ? 0 : old.Count;
			if (mt.IsArray)
			{
				Array arr = Array.CreateInstance(et, count + 1);
				if (old != null) ((Array)old).CopyTo(arr, 0);
				arr.SetValue(obj, count);
				m.Set(target, arr);
			}
			else
			{
				IList list = old ?? (IList)Activator.CreateInstance(mt);
				list.Add(obj);
				m.Set(target, list);
			}
		}

		static void SetMember(object target, string name, string value, Context ctx, GameObject owner)
		{
			Member m = FindMember(target.GetType(), name, ctx);
			object v = Convert(value, m.Type, ctx, owner, resolved => m.Set(target, resolved));
			if (v != Deferred) m.Set(target, v);
		}

		static bool IsInlineStruct(Type t)
		{
			return t.IsValueType && !t.IsPrimitive && !t.IsEnum && t.Assembly != Engine.EngineAssembly;
		}

		static void ApplyChild(object target, XmlElement child, Context ctx, GameObject owner)
		{
			Member m = TryFindMember(target.GetType(), child.Name);
			if (m == null)
			{
				Member list = FindListByItemType(target.GetType(), child.Name);
				if (list == null) throw Error(ctx, "'" + target.GetType().Name + "' has no field '" + child.Name + "' (nor a list of " + child.Name + " items)");
				AppendItem(target, list, child, ctx, owner);
				return;
			}
			Type mt = m.Type;
			if (mt.IsArray || Engine.IsList(mt))
			{
				Type et = mt.IsArray ? mt.GetElementType() : mt.GetGenericArguments()[0];
				List<XmlElement> items = new List<XmlElement>();
				foreach (XmlNode n in child.ChildNodes)
					if (n is XmlElement) items.Add((XmlElement)n);
				IList coll = NewCollection(mt, et, items.Count);
				for (int i = 0; i < items.Count; i++)
				{
					XmlElement item = items[i];
					if (Engine.IsSerializableClass(et) || IsInlineStruct(et))
					{
						object obj = et.IsValueType ? Activator.CreateInstance(et) : Engine.NewSerializable(et, 1);
						Apply(obj, item, ctx, owner);
						coll[i] = obj;
					}
					else
					{
						int index = i;
						string text = item.HasAttribute("value") ? item.GetAttribute("value") : item.InnerText;
						object v = Convert(text, et, ctx, owner, resolved => coll[index] = resolved);
						if (v != Deferred) coll[i] = v;
					}
				}
				m.Set(target, coll);
			}
			else if (Engine.IsSerializableClass(mt) || IsInlineStruct(mt))
			{
				object cur = m.Get(target);
				if (cur == null) cur = Engine.NewSerializable(mt, 1);
				Apply(cur, child, ctx, owner);
				m.Set(target, cur);
			}
			else
			{
				string text = child.HasAttribute("value") ? child.GetAttribute("value") : child.InnerText;
				SetMember(target, child.Name, text, ctx, owner);
			}
		}

		/// <summary>An array of that length, or a list holding that many empty slots.</summary>
		static IList NewCollection(Type collType, Type elemType, int count)
		{
			if (collType.IsArray) return Array.CreateInstance(elemType, count);
			IList list = (IList)Activator.CreateInstance(collType);
			object empty = elemType.IsValueType ? Activator.CreateInstance(elemType) : null;
			for (int i = 0; i < count; i++) list.Add(empty);
			return list;
		}

		/// <summary>Text to a value of type t; references return Deferred and are assigned by later() after the build.</summary>
		static object Convert(string s, Type t, Context ctx, GameObject owner, Action<object> later)
		{
			try
			{
				if (t == typeof(string)) return s;
				if (t == typeof(bool)) return ParseBool(s, ctx);
				if (t.IsEnum) return Enum.Parse(t, s.Replace('|', ',').Trim(), true);
				if (t.IsPrimitive || t == typeof(decimal)) return System.Convert.ChangeType(s.Trim(), t, CultureInfo.InvariantCulture);
				if (t == typeof(Vector2) || t == typeof(Vector3) || t == typeof(Vector4) || t == typeof(Color) || t == typeof(Rect) || t == typeof(Quaternion) || t == typeof(Color32))
					return ParseStruct(s, t, ctx);
				if (t == typeof(LayerMask)) return ParseLayerMask(s, ctx);
			}
			catch (FormatException) { throw Error(ctx, "'" + s + "' is not a " + t.Name); }
			catch (OverflowException) { throw Error(ctx, "'" + s + "' is out of range for " + t.Name); }
			catch (ArgumentException) { throw Error(ctx, "'" + s + "' is not a " + t.Name); }

			if (t.IsArray || Engine.IsList(t))
			{
				Type et = t.IsArray ? t.GetElementType() : t.GetGenericArguments()[0];
				// items are separated by ',' (also ';' unless the items are text)
				char[] seps = et == typeof(string) ? new[] { ',' } : new[] { ',', ';' };
				string[] parts = s.Trim().Length == 0 ? new string[0] : s.Split(seps);
				IList coll = NewCollection(t, et, parts.Length);
				for (int i = 0; i < parts.Length; i++)
				{
					int index = i;
					object v = Convert(parts[i].Trim(), et, ctx, owner, resolved => coll[index] = resolved);
					if (v != Deferred) coll[i] = v;
				}
				return coll;
			}

			if (typeof(Object).IsAssignableFrom(t))
			{
				string v = s.Trim();
				if (v.Length == 0) return null;
				if (v.StartsWith("res:", StringComparison.Ordinal))
				{
					string path = v.Substring(4);
					ctx.fixups.Add(() =>
					{
						Object o = Resources.Load(path, t == typeof(Object) ? typeof(Object) : t);
						// A missing "res:" target throws and fails the prefab load here.
						// Resources.Load itself only returns null for a path it cannot find.
						if (o == null) throw Error(ctx, "no resource '" + path + "' of type " + t.Name);
						later(o);
					});
					return Deferred;
				}
				if (t == typeof(GameObject) || t == typeof(Object) || typeof(Component).IsAssignableFrom(t))
				{
					ctx.fixups.Add(() => later(Resolve(v, t, ctx, owner)));
					return Deferred;
				}
				Object placeholder = Resources.CreatePlaceholder(t, v);
				if (placeholder == null) throw Error(ctx, "cannot make a " + t.Name + " from '" + v + "' (use res:path)");
				return placeholder;
			}
			throw Error(ctx, "cannot set a member of type " + t.Name + " from text");
		}

		static Object Resolve(string path, Type t, Context ctx, GameObject owner)
		{
			GameObject target;
			if (path == "/") target = ctx.root;
			else if (path == ".") target = owner;
			else
			{
				string p = path.TrimStart('/');
				Transform found = ctx.root.tr.Find(p);
				if (found == null)
				{
					string[] parts = p.Split(new[] { '/' }, 2);
					if (parts[0] == ctx.root.name) found = parts.Length == 1 ? ctx.root.tr : ctx.root.tr.Find(parts[1]);
				}
				if (found == null) throw Error(ctx, "no object at path '" + path + "'");
				target = found.go;
			}
			if (t == typeof(GameObject) || t == typeof(Object)) return target;
			Component c = target.GetComponent(t);
			// A path or component that cannot be resolved is an error here. In Unity, a broken
			// reference in a prefab loads as a null field without throwing.
			if (c == null) throw Error(ctx, "object '" + target.name + "' at '" + path + "' has no " + t.Name);
			return c;
		}

		static void BuildAnimation(Animation anim, XmlElement el, Context ctx)
		{
			string clipName = null;
			foreach (XmlAttribute a in el.Attributes)
			{
				if (a.Name == "clip") clipName = a.Value;
				else SetMember(anim, a.Name, a.Value, ctx, anim.go);
			}
			foreach (XmlNode n in el.ChildNodes)
			{
				XmlElement child = n as XmlElement;
				if (child == null) continue;
				if (child.Name != "Clip") throw Error(ctx, "<Animation> holds <Clip> elements, not <" + child.Name + ">");
				AnimationClip clip = BuildClip(child, ctx);
				anim.AddClip(clip, clip.name);
			}
			if (!string.IsNullOrEmpty(clipName))
			{
				anim.clip = anim.GetClip(clipName);
				if (anim.clip == null) throw Error(ctx, "<Animation clip=\"" + clipName + "\"> names no <Clip> of it");
			}
		}

		static AnimationClip BuildClip(XmlElement el, Context ctx)
		{
			AnimationClip clip = new AnimationClip();
			if (!el.HasAttribute("name")) throw Error(ctx, "<Clip> needs a name");
			foreach (XmlAttribute a in el.Attributes)
			{
				switch (a.Name)
				{
					case "name": clip.name = a.Value; break;
					case "length": clip.length = ParseFloat(a.Value, ctx); break;
					case "frameRate": clip.frameRate = ParseFloat(a.Value, ctx); break;
					case "wrapMode": clip.wrapMode = (WrapMode)Convert(a.Value, typeof(WrapMode), ctx, null, null); break;
					default: throw Error(ctx, "unknown attribute '" + a.Name + "' on <Clip>");
				}
			}
			foreach (XmlNode n in el.ChildNodes)
			{
				XmlElement ev = n as XmlElement;
				if (ev == null) continue;
				if (ev.Name != "Event") throw Error(ctx, "<Clip> holds <Event> elements, not <" + ev.Name + ">");
				AnimationEvent e = new AnimationEvent();
				foreach (XmlAttribute a in ev.Attributes)
				{
					switch (a.Name)
					{
						case "time": e.time = ParseFloat(a.Value, ctx); break;
						case "function": case "functionName": e.functionName = a.Value; break;
						case "string": case "stringParameter": e.stringParameter = a.Value; break;
						case "float": case "floatParameter": e.floatParameter = ParseFloat(a.Value, ctx); break;
						case "int": case "intParameter": e.intParameter = (int)ParseFloat(a.Value, ctx); break;
						case "options": case "messageOptions": e.messageOptions = (SendMessageOptions)Convert(a.Value, typeof(SendMessageOptions), ctx, null, null); break;
						default: throw Error(ctx, "unknown attribute '" + a.Name + "' on <Event>");
					}
				}
				if (string.IsNullOrEmpty(e.functionName)) throw Error(ctx, "<Event> needs a function");
				clip.AddEvent(e);
			}
			return clip;
		}

		// ---- value parsing ----

		static bool ParseBool(string s, Context ctx)
		{
			switch (s.Trim().ToLowerInvariant())
			{
				case "true": case "1": case "yes": return true;
				case "false": case "0": case "no": case "": return false;
			}
			throw Error(ctx, "'" + s + "' is not a bool");
		}

		static float ParseFloat(string s, Context ctx)
		{
			float f;
			if (!float.TryParse(s.Trim(), NumberStyles.Float, CultureInfo.InvariantCulture, out f)) throw Error(ctx, "'" + s + "' is not a number");
			return f;
		}

		static float[] ParseFloats(string s, Context ctx)
		{
			string[] parts = s.Split(':');
			float[] r = new float[parts.Length];
			for (int i = 0; i < parts.Length; i++) r[i] = ParseFloat(parts[i], ctx);
			return r;
		}

		static object ParseVector(string s, int n, Context ctx)
		{
			float[] f = ParseFloats(s, ctx);
			if (f.Length != n) throw Error(ctx, "'" + s + "' needs " + n + " numbers separated by ':'");
			return new Vector3(f[0], f[1], f[2]);
		}

		static object ParseStruct(string s, Type t, Context ctx)
		{
			float[] f = ParseFloats(s, ctx);
			Func<int, bool> need = n => { if (f.Length != n) throw Error(ctx, "'" + s + "' needs " + n + " numbers separated by ':' for " + t.Name); return true; };
			if (t == typeof(Vector2)) { need(2); return new Vector2(f[0], f[1]); }
			if (t == typeof(Vector3)) { need(3); return new Vector3(f[0], f[1], f[2]); }
			if (t == typeof(Vector4)) { need(4); return new Vector4(f[0], f[1], f[2], f[3]); }
			if (t == typeof(Rect)) { need(4); return new Rect(f[0], f[1], f[2], f[3]); }
			if (t == typeof(Quaternion))
			{
				if (f.Length == 3) return Quaternion.Euler(f[0], f[1], f[2]);
				need(4);
				return new Quaternion(f[0], f[1], f[2], f[3]);
			}
			Color c;
			if (f.Length == 3) c = new Color(f[0], f[1], f[2], 1f);
			else { need(4); c = new Color(f[0], f[1], f[2], f[3]); }
			if (t == typeof(Color32)) return (Color32)c;
			return c;
		}

		static int ParseLayer(string s, Context ctx)
		{
			int n;
			if (int.TryParse(s.Trim(), NumberStyles.Integer, CultureInfo.InvariantCulture, out n)) return n;
			int l = LayerMask.NameToLayer(s.Trim());
			if (l < 0) throw Error(ctx, "unknown layer '" + s + "' (see ProjectSettings/Layers.txt)");
			return l;
		}

		static LayerMask ParseLayerMask(string s, Context ctx)
		{
			int n;
			if (int.TryParse(s.Trim(), NumberStyles.Integer, CultureInfo.InvariantCulture, out n)) return n;
			int mask = 0;
			foreach (string part in s.Split('|'))
				if (part.Trim().Length > 0) mask |= 1 << ParseLayer(part, ctx);
			return mask;
		}
	}
}
