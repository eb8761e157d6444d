// Part of the stand-in for the Unity engine: Resources.Load from the Resources folder (text assets, prefab
// files as templates, blank placeholders for art) and TextAsset.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;

namespace UnityEngine
{
	public class TextAsset : Object
	{
		readonly byte[] data;

		public TextAsset() { data = new byte[0]; }

		internal TextAsset(byte[] data) { this.data = data; }

		public byte[] bytes { get { return (byte[])data.Clone(); } }

		/// <summary>The bytes read as UTF-8 (a leading byte-order mark is dropped).</summary>
		public string text
		{
			get
			{
				int skip = data.Length >= 3 && data[0] == 0xEF && data[1] == 0xBB && data[2] == 0xBF ? 3 : 0;
				return Encoding.UTF8.GetString(data, skip, data.Length - skip);
			}
		}

		public override string ToString() { return text; }
	}

	public static class Resources
	{
		static readonly string[] TextExtensions = { ".xml", ".txt", ".json", ".bytes" };
		static readonly Dictionary<string, GameObject> prefabs = new Dictionary<string, GameObject>();
		static readonly Dictionary<string, TextAsset> texts = new Dictionary<string, TextAsset>();
		static readonly Dictionary<string, Object> placeholders = new Dictionary<string, Object>();

		static string Root { get { return Host.ResourcesRoot; } }

		static string Normalize(string path) { return (path ?? "").Replace('\\', '/').Trim('/'); }

		internal static void ClearCache()
		{
			prefabs.Clear();
			texts.Clear();
			placeholders.Clear();
		}

		/// <summary>
		/// TextAsset: the first of path.xml/.txt/.json/.bytes. GameObject or a component type: path.prefab,
		/// built once and kept as a template (or that component of its root). Other asset types (AudioClip,
		/// Texture, Material, ...): a blank placeholder named after the file. Missing: null.
		/// </summary>
		public static Object Load(string path, Type systemTypeInstance)
		{
			if (systemTypeInstance == null) systemTypeInstance = typeof(Object);
			path = Normalize(path);
			Type t = systemTypeInstance;
			if (t == typeof(GameObject) || typeof(Component).IsAssignableFrom(t))
			{
				GameObject prefab = LoadPrefab(path);
				if (prefab == null) return null;
				if (t == typeof(GameObject)) return prefab;
				return prefab.GetComponent(t);
			}
			if (typeof(TextAsset).IsAssignableFrom(t)) return LoadText(path);
			if (t == typeof(Object))
			{
				Object o = LoadPrefab(path);
				if (o != null) return o;
				return LoadText(path);
			}
			if (typeof(ScriptableObject).IsAssignableFrom(t)) return null;
			return Placeholder(path, t);
		}

		public static AsyncOperation UnloadUnusedAssets() { return new AsyncOperation(); }

		static TextAsset LoadText(string path)
		{
			TextAsset asset;
			if (texts.TryGetValue(path, out asset)) return asset;
			foreach (string ext in TextExtensions)
			{
				string file = Path.Combine(Root, path + ext);
				if (!File.Exists(file)) continue;
				asset = new TextAsset(File.ReadAllBytes(file));
				asset.name = Path.GetFileName(path);
				texts[path] = asset;
				return asset;
			}
			return null;
		}

		static GameObject LoadPrefab(string path)
		{
			GameObject prefab;
			if (prefabs.TryGetValue(path, out prefab) && prefab != null) return prefab;
			string file = Path.Combine(Root, path + ".prefab");
			if (!File.Exists(file)) return null;
			return PrefabReader.Read(file, Path.GetFileName(path), root => prefabs[path] = root);
		}

		static Object Placeholder(string path, Type t)
		{
			if (t.IsAbstract) return null;
			string key = t.FullName + "|" + path;
			Object o;
			if (placeholders.TryGetValue(key, out o)) return o;
			o = CreatePlaceholder(t, Path.GetFileName(path));
			if (o != null) placeholders[key] = o;
			return o;
		}

		/// <summary>A blank art object (AudioClip, Texture, Material, ...) with that name.</summary>
		internal static Object CreatePlaceholder(Type t, string name)
		{
			if (t == typeof(Object)) t = typeof(TextAsset);
			if (t.IsAbstract || typeof(Component).IsAssignableFrom(t) || t == typeof(GameObject)) return null;
			Object o;
			try { o = (Object)Activator.CreateInstance(t, true); }
			catch (MissingMethodException) { return null; }
			o.name = name;
			return o;
		}
	}
}
