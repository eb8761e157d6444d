// Part of the stand-in for the Unity engine: Input driven by the host (one touch = mouse button 0, keys),
// KeyCode, Touch and Gizmos (no-op).
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public enum TouchPhase { Began = 0, Moved = 1, Stationary = 2, Ended = 3, Canceled = 4 }

	public struct Touch
	{
		public int fingerId { get; internal set; }
		public Vector2 position { get; internal set; }
		public Vector2 deltaPosition { get; internal set; }
		public float deltaTime { get; internal set; }
		public int tapCount { get; internal set; }
		public TouchPhase phase { get; internal set; }
	}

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
		static readonly HashSet<KeyCode> keysUp = new HashSet<KeyCode>();
		static Vector3 mPosition;
		static bool held, down, up;

		internal static void Reset()
		{
			queue.Clear();
			keysDown.Clear();
			keysUp.Clear();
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
			keysUp.Clear();
			keysUp.UnionWith(keysDown);
			keysDown.Clear();
			bool touchChanged = false;
			while (queue.Count > 0)
			{
				HostEvent e = queue.Peek();
				if (e.kind == Kind.Key)
				{
					if (keysDown.Contains(e.key)) break;
					keysDown.Add(e.key);
					keysUp.Remove(e.key);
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
		public static bool GetMouseButton(int button) { return button == 0 && held; }
		public static bool GetMouseButtonDown(int button) { return button == 0 && down; }
		public static bool GetMouseButtonUp(int button) { return button == 0 && up; }

		public static bool GetKeyDown(KeyCode key) { return keysDown.Contains(key) || (key == KeyCode.Mouse0 && down); }
		public static bool GetKey(KeyCode key) { return keysDown.Contains(key) || (key == KeyCode.Mouse0 && held); }
		public static bool GetKeyUp(KeyCode key) { return keysUp.Contains(key) || (key == KeyCode.Mouse0 && up); }
		public static bool anyKey { get { return keysDown.Count > 0 || held; } }
		public static bool anyKeyDown { get { return keysDown.Count > 0 || down; } }
		public static float GetAxis(string axisName) { return 0f; }
		public static float GetAxisRaw(string axisName) { return 0f; }
		public static bool GetButton(string buttonName) { return false; }
		public static bool GetButtonDown(string buttonName) { return false; }
		public static bool GetButtonUp(string buttonName) { return false; }
		public static bool multiTouchEnabled { get; set; }
		public static Vector3 acceleration { get { return Vector3.zero; } }

		public static int touchCount { get { return held || up ? 1 : 0; } }

		public static Touch GetTouch(int index)
		{
			if (index != 0 || touchCount == 0) throw new ArgumentException("Index out of bounds.");
			return new Touch
			{
				fingerId = 0,
				position = mPosition,
				deltaTime = Time.deltaTime,
				tapCount = 1,
				phase = down ? TouchPhase.Began : up ? TouchPhase.Ended : TouchPhase.Stationary
			};
		}

		public static Touch[] touches { get { return touchCount == 0 ? new Touch[0] : new[] { GetTouch(0) }; } }
	}

	public enum KeyCode
	{
		None = 0, Backspace = 8, Tab = 9, Clear = 12, Return = 13, Pause = 19, Escape = 27, Space = 32,
		Exclaim = 33, DoubleQuote = 34, Hash = 35, Dollar = 36, Ampersand = 38, Quote = 39, LeftParen = 40, RightParen = 41,
		Asterisk = 42, Plus = 43, Comma = 44, Minus = 45, Period = 46, Slash = 47,
		Alpha0 = 48, Alpha1 = 49, Alpha2 = 50, Alpha3 = 51, Alpha4 = 52, Alpha5 = 53, Alpha6 = 54, Alpha7 = 55, Alpha8 = 56, Alpha9 = 57,
		Colon = 58, Semicolon = 59, Less = 60, Equals = 61, Greater = 62, Question = 63, At = 64,
		LeftBracket = 91, Backslash = 92, RightBracket = 93, Caret = 94, Underscore = 95, BackQuote = 96,
		A = 97, B = 98, C = 99, D = 100, E = 101, F = 102, G = 103, H = 104, I = 105, J = 106, K = 107, L = 108, M = 109,
		N = 110, O = 111, P = 112, Q = 113, R = 114, S = 115, T = 116, U = 117, V = 118, W = 119, X = 120, Y = 121, Z = 122,
		Delete = 127,
		Keypad0 = 256, Keypad1 = 257, Keypad2 = 258, Keypad3 = 259, Keypad4 = 260, Keypad5 = 261, Keypad6 = 262, Keypad7 = 263,
		Keypad8 = 264, Keypad9 = 265, KeypadEnter = 271,
		UpArrow = 273, DownArrow = 274, RightArrow = 275, LeftArrow = 276, Insert = 277, Home = 278, End = 279, PageUp = 280, PageDown = 281,
		F1 = 282, F2 = 283, F3 = 284, F4 = 285, F5 = 286, F6 = 287, F7 = 288, F8 = 289, F9 = 290, F10 = 291, F11 = 292, F12 = 293,
		RightShift = 303, LeftShift = 304, RightControl = 305, LeftControl = 306, RightAlt = 307, LeftAlt = 308,
		Menu = 319,
		Mouse0 = 323, Mouse1 = 324, Mouse2 = 325, Mouse3 = 326, Mouse4 = 327, Mouse5 = 328, Mouse6 = 329
	}

	/// <summary>Editor drawing; nothing to draw on this host.</summary>
	public static class Gizmos
	{
		public static Color color { get; set; } = Color.white;
		public static void DrawCube(Vector3 center, Vector3 size) { }
		public static void DrawWireCube(Vector3 center, Vector3 size) { }
		public static void DrawSphere(Vector3 center, float radius) { }
		public static void DrawWireSphere(Vector3 center, float radius) { }
		public static void DrawLine(Vector3 from, Vector3 to) { }
		public static void DrawRay(Vector3 from, Vector3 direction) { }
		public static void DrawIcon(Vector3 center, string name) { }
	}
}
