// Stand-in for Unity's Input: mouse button 0, one mirrored touch and keys, all set by the host and rolled each frame.
using System.Collections.Generic;

namespace UnityEngine
{
	public enum TouchPhase { Began = 0, Moved = 1, Stationary = 2, Ended = 3, Canceled = 4 }

	public enum KeyCode { None = 0, Escape = 27 }

	public struct Touch
	{
		public int fingerId { get; internal set; }
		public Vector2 position { get; internal set; }
		public Vector2 deltaPosition { get; internal set; }
		public TouchPhase phase { get; internal set; }
		public int tapCount { get; internal set; }
	}

	public static class Input
	{
		static Vector3 s_Mouse;
		static Vector3 s_PrevMouse;
		static bool s_Held, s_Down, s_Up, s_TouchLive;
		static readonly HashSet<KeyCode> s_Keys = new HashSet<KeyCode>();
		static readonly HashSet<KeyCode> s_KeysDown = new HashSet<KeyCode>();

		public static void SetMouse(Vector3 position, bool pressed)
		{
			s_Mouse = position;
			if (pressed && !s_Held)
			{
				s_Down = true;
				s_PrevMouse = position;
			}
			if (!pressed && s_Held)
				s_Up = true;
			s_Held = pressed;
			if (pressed)
				s_TouchLive = true;
		}

		public static void SetKey(KeyCode key, bool pressed)
		{
			if (pressed && s_Keys.Add(key))
				s_KeysDown.Add(key);
			if (!pressed)
				s_Keys.Remove(key);
		}

		internal static void EndFrame()
		{
			if (s_Up && !s_Held)
				s_TouchLive = false;
			s_Down = false;
			s_Up = false;
			s_PrevMouse = s_Mouse;
			s_KeysDown.Clear();
		}

		public static Vector3 mousePosition { get { return s_Mouse; } }
		/// <summary>
		/// Only button 0 is tracked: buttons 1 and 2 always read false here, unlike Unity.
		/// </summary>
		public static bool GetMouseButton(int button) { return button == 0 && s_Held; }
		public static bool GetMouseButtonDown(int button) { return button == 0 && s_Down; }
		public static bool GetMouseButtonUp(int button) { return button == 0 && s_Up; }

		public static bool anyKey { get { return s_Keys.Count > 0 || s_Held; } }
		public static bool GetKey(KeyCode key) { return s_Keys.Contains(key); }
		public static bool GetKeyDown(KeyCode key) { return s_KeysDown.Contains(key); }

		public static int touchCount { get { return s_TouchLive ? 1 : 0; } }

		public static Touch GetTouch(int index)
		{
			if (!s_TouchLive || index != 0)
				throw new System.ArgumentException("Index out of bounds.");
			TouchPhase phase = s_Down ? TouchPhase.Began : s_Up ? TouchPhase.Ended : s_Mouse != s_PrevMouse ? TouchPhase.Moved : TouchPhase.Stationary;
			Touch t = new Touch();
			t.fingerId = 0;
			t.position = s_Mouse;
			t.deltaPosition = s_Mouse - s_PrevMouse;
			t.phase = phase;
			// Always 1, unlike Unity, which counts quick successive taps at one spot.
			t.tapCount = 1;
			return t;
		}

		public static Touch[] touches { get { return s_TouchLive ? new Touch[] { GetTouch(0) } : new Touch[0]; } }
	}
}
