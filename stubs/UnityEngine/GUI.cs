// Stand-in for Unity's immediate-mode GUI: records what each OnGUI pass draws; a button is pressed by a tap released over it or by the host by its text.
using System.Collections.Generic;

namespace UnityEngine
{
	public enum TextAnchor { UpperLeft, UpperCenter, UpperRight, MiddleLeft, MiddleCenter, MiddleRight, LowerLeft, LowerCenter, LowerRight }

	public enum FontStyle { Normal, Bold, Italic, BoldAndItalic }

	public class GUIStyleState
	{
		public Color textColor { get; set; } = Color.black;
	}

	public class GUIStyle
	{
		public GUIStyle() { name = ""; }
		public GUIStyle(string styleName) { name = styleName; }

		public string name { get; set; }
		public GUIStyleState normal { get; set; } = new GUIStyleState();
		public GUIStyleState hover { get; set; } = new GUIStyleState();
		public GUIStyleState active { get; set; } = new GUIStyleState();
		public TextAnchor alignment { get; set; }
		public FontStyle fontStyle { get; set; }
		public int fontSize { get; set; }
	}

	public static class GUI
	{
		public delegate void WindowFunction(int id);

		static List<string> s_Presses = new List<string>();
		static List<string> s_Pending = new List<string>();
		static List<string> s_Frame = new List<string>();
		static Vector2? s_Tap;
		static Vector2 s_Window;

		// What the latest OnGUI pass drew, e.g. "button: Play", "box: points: 3".
		public static List<string> Drawn = new List<string>();

		public static Matrix4x4 matrix { get; set; } = Matrix4x4.Scale(Vector3.one);
		public static Color color { get; set; } = Color.white;
		public static Color backgroundColor { get; set; } = Color.white;

		// Queues a press for the next OnGUI pass: the first Button drawn there with this text returns true once; an unmatched press lapses with that pass.
		public static void Press(string text)
		{
			s_Pending.Add(text);
		}

		internal static void BeginFrame()
		{
			s_Frame = new List<string>();
			s_Presses = s_Pending;
			s_Pending = new List<string>();
			s_Tap = Input.GetMouseButtonUp(0) ? new Vector2(Input.mousePosition.x, Screen.height - Input.mousePosition.y) : (Vector2?)null;
			color = Color.white;
			backgroundColor = Color.white;
		}

		// Each script's OnGUI starts from the identity matrix: a matrix one script sets does not carry into the next.
		internal static void BeginOnGUI()
		{
			matrix = Matrix4x4.Scale(Vector3.one);
		}

		internal static void EndFrame()
		{
			Drawn = s_Frame;
		}

		public static bool Button(Rect position, string text)
		{
			s_Frame.Add("button: " + text);
			// The first button under a released tap (GUI space: y down, through the matrix, inside the window drawn) takes it.
			if (s_Tap is Vector2 tap && position.Contains((Vector2)matrix.inverse.MultiplyPoint(tap) - s_Window))
			{
				s_Tap = null;
				return true;
			}
			return s_Presses.Remove(text);
		}

		public static bool Button(Rect position, string text, GUIStyle style) { return Button(position, text); }
		public static void Box(Rect position, string text) { s_Frame.Add("box: " + text); }
		public static void Label(Rect position, string text, GUIStyle style) { s_Frame.Add("label: " + text); }

		public static Rect Window(int id, Rect clientRect, WindowFunction func, string text)
		{
			s_Frame.Add("window: " + text);
			s_Window = new Vector2(clientRect.x, clientRect.y);
			func(id);
			s_Window = Vector2.zero;
			return clientRect;
		}

		public static Vector2 BeginScrollView(Rect position, Vector2 scrollPosition, Rect viewRect) { return scrollPosition; }
		public static void EndScrollView() { }
	}
}
