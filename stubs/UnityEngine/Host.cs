// Part of the stand-in for the Unity engine: the host's side. The console player, the game's start and the
// tests drive the engine through this: frames, touches and keys, quitting, a fresh world.
using System;
using System.Collections.Generic;
using System.IO;

namespace UnityEngine
{
	public static class Host
	{
		static string resourcesRoot;

		/// <summary>Folder Resources.Load reads from; default "Resources" beside the program.</summary>
		public static string ResourcesRoot
		{
			get { return resourcesRoot ?? Path.Combine(AppContext.BaseDirectory, "Resources"); }
			set { resourcesRoot = value; }
		}

		/// <summary>Overrides Application.persistentDataPath; null = $GAME_DATA_PATH or ~/.fortdefence.</summary>
		public static string PersistentDataPath { get; set; }

		/// <summary>Unscaled seconds per frame that Step() advances.</summary>
		public static float FrameStep = 1f / 30f;

		/// <summary>Where Debug output goes; default Console.WriteLine.</summary>
		public static Action<string> LogSink = Console.WriteLine;

		/// <summary>A fresh world: every object gone (no messages), queues, input, time, caches and the random seed reset.</summary>
		public static void Reset() { Engine.Reset(); }

		/// <summary>One frame: input, Start for new scripts, Update, coroutines and invokes, animations,
		/// Start for scripts created since, physics and triggers, LateUpdate, end-of-frame coroutines,
		/// then the destroys of the frame.</summary>
		public static void Step() { Engine.Step(); }

		/// <summary>Steps until that much unscaled time has passed.</summary>
		public static void Run(float seconds)
		{
			int frames = (int)Math.Ceiling(seconds / FrameStep - 1e-4);
			for (int i = 0; i < frames; i++) Step();
		}

		/// <summary>Touch down at a screen point (mouse button 0); GetMouseButtonDown is true during the next frame.</summary>
		public static void Press(Vector3 screenPoint) { Input.Press(screenPoint); }

		/// <summary>Touch up; GetMouseButtonUp is true during the next frame.</summary>
		public static void Release() { Input.Release(); }

		/// <summary>The key is down during the next frame.</summary>
		public static void KeyDown(KeyCode key) { Input.KeyDown(key); }

		/// <summary>As the device quits: OnApplicationQuit, OnDisable and OnDestroy to everything, then PlayerPrefs saved.</summary>
		public static void Quit() { Engine.Quit(); }

		/// <summary>Live scene objects (not prefab templates) in creation order.</summary>
		public static IEnumerable<GameObject> SceneObjects()
		{
			List<GameObject> l = new List<GameObject>();
			foreach (GameObject g in Engine.gameObjects)
				if (!g.destroyed) l.Add(g);
			return l;
		}
	}
}
