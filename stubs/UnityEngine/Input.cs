// Part of the stand-in for the Unity engine: Input driven by the host (one touch = mouse button 0, keys),
// KeyCode and Gizmos (no-op).
using System.Collections.Generic;

namespace UnityEngine
{
	public static class Input
	{
		enum Kind { Press, Release, Key }

		struct HostEvent
		{
			public Kind kind;
			public Vector3 point;
			public KeyCode key;
		}

		static readonly Queue<HostEvent> queue = new Queue<HostEvent>();
		static readonly HashSet<KeyCode> keysDown = new HashSet<KeyCode>();
		static Vector3 mPosition;
		static bool held, down, up;

		internal static void Reset()
		{
			queue.Clear();
			keysDown.Clear();
			mPosition = Vector3.zero;
			held = down = up = false;
		}

		internal static void Press(Vector3 point) { queue.Enqueue(new HostEvent { kind = Kind.Press, point = point }); }
		internal static void Release() { queue.Enqueue(new HostEvent { kind = Kind.Release }); }
		internal static void KeyDown(KeyCode key) { queue.Enqueue(new HostEvent { kind = Kind.Key, key = key }); }

		/// <summary>Applies queued host input: at most one touch change per frame, so Down and Up each last one frame.</summary>
		internal static void BeginFrame()
		{
			down = up = false;
			keysDown.Clear();
			bool touchChanged = false;
			while (queue.Count > 0)
			{
				HostEvent e = queue.Peek();
				if (e.kind == Kind.Key)
				{
					if (keysDown.Contains(e.key)) break;
					keysDown.Add(e.key);
				}
				else
				{
					if (touchChanged) break;
					touchChanged = true;
					if (e.kind == Kind.Press)
					{
						mPosition = e.point;
						held = true;
						down = true;
					}
					else if (held)
					{
						held = false;
						up = true;
					}
				}
				queue.Dequeue();
			}
		}

		public static Vector3 mousePosition { get { return mPosition; } }
		public static bool GetMouseButtonDown(int button) { return button == 0 && down; }
		public static bool GetMouseButtonUp(int button) { return button == 0 && up; }

		public static bool GetKeyDown(KeyCode key) { return keysDown.Contains(key) || (key == KeyCode.Mouse0 && down); }
	}

	public enum KeyCode
	{
		Escape = 27,
		Mouse0 = 323
	}

	/// <summary>Editor drawing; nothing to draw on this host.</summary>
	public static class Gizmos
	{
		public static void DrawCube(Vector3 center, Vector3 size) { }
	}
}
