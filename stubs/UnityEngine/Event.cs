// Stand-in for the Unity engine: Event, built from the stand-in's Input for this frame (one GUI event per frame).

namespace UnityEngine
{
	public enum EventType
	{
		MouseDown = 0,
		MouseUp = 1,
		KeyDown = 4,
		Repaint = 7,
		// Unity's old lower-case names, still used by src.
		mouseDown = 0,
		mouseUp = 1,
		keyDown = 4
	}

	public sealed class Event
	{
		// A key pressed this frame gives KeyDown; else a mouse press or release; else Repaint.
		public static Event current
		{
			get
			{
				Event e = new Event();
				e.keyCode = Input.lastKeyDown;
				e.mousePosition = GUI.MousePoint();
				e.type = EventType.Repaint;
				if (e.keyCode != KeyCode.None)
				{
					e.type = EventType.KeyDown;
					return e;
				}
				for (int b = 0; b < 3; b++)
				{
					if (Input.GetMouseButtonDown(b)) { e.type = EventType.MouseDown; return e; }
					if (Input.GetMouseButtonUp(b)) { e.type = EventType.MouseUp; return e; }
				}
				return e;
			}
		}

		public EventType type { get; private set; }
		public KeyCode keyCode { get; private set; }
		// In GUI space: top-left origin, through GUI.matrix and the open scroll views.
		public Vector2 mousePosition { get; private set; }

		public EventType GetTypeForControl(int controlID) { return type; }
	}
}
