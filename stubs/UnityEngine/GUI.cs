// Stand-in for the Unity engine: immediate-mode GUI (GUI, GUIUtility, ScaleMode, FocusType).
// Nothing is drawn; a control reports a click when the stand-in's left mouse button is released this
// frame inside its rect (through GUI.matrix and open scroll views) while GUI.enabled is true.
// Stand-in only: internal GUI.Clear() and GUI.MousePoint().
using System.Collections.Generic;

namespace UnityEngine
{
	public enum ScaleMode
	{
		ScaleAndCrop = 1,
		ScaleToFit = 2
	}

	public enum FocusType
	{
		Passive = 2
	}

	public class GUI
	{
		static GUISkin currentSkin = new GUISkin();
		// Open scroll views, outermost first: the visible rect in the parent's space and the scroll offset.
		static List<Rect> clips = new List<Rect>();
		static List<Vector2> scrolls = new List<Vector2>();

		public static Matrix4x4 matrix { get; set; } = Matrix4x4.identity;
		public static bool enabled { get; set; } = true;

		// Setting null gives the default skin back, as in Unity.
		public static GUISkin skin
		{
			get { return currentSkin; }
			set { currentSkin = value != null ? value : new GUISkin(); }
		}

		// Engine.Reset calls this between tests and runs; it also resets the other holder statics.
		internal static void Clear()
		{
			matrix = Matrix4x4.identity;
			enabled = true;
			currentSkin = new GUISkin();
			clips.Clear();
			scrolls.Clear();
			GUIUtility.Clear();
			QualitySettings.Reset();
			RenderSettings.Reset();
			AudioListener.Reset();
		}

		// The mouse in the current GUI space: top-left origin, GUI.matrix undone, open scroll views applied.
		internal static Vector2 MousePoint()
		{
			bool inside;
			return MousePoint(out inside);
		}

		static Vector2 MousePoint(out bool inside)
		{
			Vector3 mouse = Input.mousePosition;
			Vector3 p = matrix.inverse.MultiplyPoint3x4(new Vector3(mouse.x, Screen.height - mouse.y, 0f));
			Vector2 point = new Vector2(p.x, p.y);
			inside = true;
			for (int i = 0; i < clips.Count; i++)
			{
				if (!clips[i].Contains(point)) inside = false;
				point = point - new Vector2(clips[i].x, clips[i].y) + scrolls[i];
			}
			return point;
		}

		// True when the left button was released this frame over the rect.
		static bool Clicked(Rect position)
		{
			if (!enabled || !Input.GetMouseButtonUp(0)) return false;
			bool inside;
			Vector2 point = MousePoint(out inside);
			return inside && position.Contains(point);
		}

		public static void Label(Rect position, string text) { }
		public static void Label(Rect position, string text, GUIStyle style) { }
		public static void Label(Rect position, GUIContent content, GUIStyle style) { }

		public static void Box(Rect position, string text) { }
		public static void Box(Rect position, string text, GUIStyle style) { }

		public static void DrawTexture(Rect position, Texture image) { }
		public static void DrawTexture(Rect position, Texture image, ScaleMode scaleMode) { }

		public static bool Button(Rect position, string text) { return Clicked(position); }
		public static bool Button(Rect position, string text, GUIStyle style) { return Clicked(position); }
		public static bool Button(Rect position, Texture image) { return Clicked(position); }
		public static bool Button(Rect position, Texture image, GUIStyle style) { return Clicked(position); }

		public static bool Toggle(Rect position, bool value, string text, GUIStyle style)
		{
			return Clicked(position) ? !value : value;
		}

		// One row of equal cells; a click picks its cell.
		public static int Toolbar(Rect position, int selected, string[] texts)
		{
			return Grid(position, selected, texts.Length, texts.Length);
		}

		public static int SelectionGrid(Rect position, int selected, GUIContent[] content, int xCount, GUIStyle style)
		{
			return Grid(position, selected, content.Length, xCount);
		}

		static int Grid(Rect position, int selected, int count, int xCount)
		{
			if (count == 0) return selected;
			int rows = (count + xCount - 1) / xCount;
			float w = position.width / xCount, h = position.height / rows;
			for (int i = 0; i < count; i++)
			{
				Rect cell = new Rect(position.x + (i % xCount) * w, position.y + (i / xCount) * h, w, h);
				if (Clicked(cell)) return i;
			}
			return selected;
		}

		// The view never scrolls by itself here; the position comes back unchanged.
		public static Vector2 BeginScrollView(Rect position, Vector2 scrollPosition, Rect viewRect, bool alwaysShowHorizontal, bool alwaysShowVertical)
		{
			clips.Add(position);
			scrolls.Add(scrollPosition);
			return scrollPosition;
		}

		public static void EndScrollView()
		{
			clips.RemoveAt(clips.Count - 1);
			scrolls.RemoveAt(scrolls.Count - 1);
		}
	}

	public class GUIUtility
	{
		static int lastID;

		public static int hotControl { get; set; }

		public static int GetControlID(int hint, FocusType focus) { return ++lastID; }

		internal static void Clear()
		{
			lastID = 0;
			hotControl = 0;
		}
	}
}
