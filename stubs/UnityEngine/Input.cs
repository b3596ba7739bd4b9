// Stand-in for the Unity engine: Input, Touch, TouchPhase. Stand-in-only: SetMousePosition, PressMouse, ReleaseMouse, SetKey, SetTouches, SetAxis, SetButton, Touch's constructor; internal NextFrame, Clear, lastKeyDown, GetMouseButtonDown.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public enum TouchPhase
	{
		Began = 0,
		Moved = 1,
		Stationary = 2,
		Ended = 3,
		Canceled = 4
	}

	public struct Touch
	{
		int m_FingerId;
		Vector2 m_Position;
		internal TouchPhase m_Phase;
		int m_TapCount;

		public Touch(int fingerId, Vector2 position, TouchPhase phase, int tapCount)
		{
			m_FingerId = fingerId;
			m_Position = position;
			m_Phase = phase;
			m_TapCount = tapCount;
		}

		public int fingerId { get { return m_FingerId; } }
		public Vector2 position { get { return m_Position; } }
		public TouchPhase phase { get { return m_Phase; } }
		public int tapCount { get { return m_TapCount; } }
	}

	public sealed class Input
	{
		const int MouseButtons = 7;

		static Vector3 s_MousePosition;
		static bool[] s_MouseHeld = new bool[MouseButtons];
		static bool[] s_MouseDown = new bool[MouseButtons];
		static bool[] s_MouseUp = new bool[MouseButtons];
		static HashSet<KeyCode> s_KeysHeld = new HashSet<KeyCode>();
		static HashSet<KeyCode> s_KeysDown = new HashSet<KeyCode>();
		static HashSet<KeyCode> s_KeysUp = new HashSet<KeyCode>();
		static Dictionary<string, float> s_Axes = new Dictionary<string, float>();
		static HashSet<string> s_ButtonsHeld = new HashSet<string>();
		static HashSet<string> s_ButtonsDown = new HashSet<string>();
		static List<Touch> s_Touches = new List<Touch>();
		static Dictionary<string, KeyCode> s_KeyNames;

		// The key pressed this frame (None otherwise); Event.current reads it.
		internal static KeyCode lastKeyDown = KeyCode.None;

		public static Vector3 mousePosition { get { return s_MousePosition; } }

		public static bool GetMouseButton(int button)
		{
			return button >= 0 && button < MouseButtons && s_MouseHeld[button];
		}

		// Not used by the game; the GUI reads it.
		internal static bool GetMouseButtonDown(int button)
		{
			return button >= 0 && button < MouseButtons && s_MouseDown[button];
		}

		public static bool GetMouseButtonUp(int button)
		{
			return button >= 0 && button < MouseButtons && s_MouseUp[button];
		}

		// Mouse0..Mouse6 answer for the mouse buttons, as in Unity.
		public static bool GetKey(KeyCode key)
		{
			int m = MouseIndex(key);
			if (m >= 0) return s_MouseHeld[m];
			return s_KeysHeld.Contains(key);
		}

		public static bool GetKeyDown(KeyCode key)
		{
			int m = MouseIndex(key);
			if (m >= 0) return s_MouseDown[m];
			return s_KeysDown.Contains(key);
		}

		public static bool GetKeyUp(KeyCode key)
		{
			int m = MouseIndex(key);
			if (m >= 0) return s_MouseUp[m];
			return s_KeysUp.Contains(key);
		}

		public static bool GetKeyDown(string name)
		{
			return GetKeyDown(KeyFromName(name));
		}

		// Axes and buttons come from Unity's Input Manager settings; here they are what was set (0 / false otherwise).
		public static float GetAxis(string axisName)
		{
			float v;
			// An axis that was never set reads 0 in this stub, unlike Unity, which throws an
			// ArgumentException for an axis not set up in the Input Manager.
			return s_Axes.TryGetValue(axisName, out v) ? v : 0f;
		}

		public static bool GetButton(string buttonName)
		{
			// A button that was never set reads false here, for this and GetButtonDown alike,
			// whereas Unity throws an ArgumentException for a button not set up in the Input
			// Manager.
			return s_ButtonsHeld.Contains(buttonName);
		}

		public static bool GetButtonDown(string buttonName)
		{
			return s_ButtonsDown.Contains(buttonName);
		}

		public static Touch[] touches { get { return s_Touches.ToArray(); } }
		public static int touchCount { get { return s_Touches.Count; } }

		// Stand-in-only setters (the host or a test drives input through these).

		public static void SetMousePosition(Vector3 position)
		{
			s_MousePosition = position;
		}

		// Down this frame, held until released.
		public static void PressMouse(int button)
		{
			if (!s_MouseHeld[button]) s_MouseDown[button] = true;
			s_MouseHeld[button] = true;
		}

		// Up this frame.
		public static void ReleaseMouse(int button)
		{
			if (s_MouseHeld[button]) s_MouseUp[button] = true;
			s_MouseHeld[button] = false;
		}

		public static void SetKey(KeyCode key, bool down)
		{
			int m = MouseIndex(key);
			if (m >= 0)
			{
				if (down) PressMouse(m);
				else ReleaseMouse(m);
				return;
			}
			if (down)
			{
				if (s_KeysHeld.Add(key))
				{
					s_KeysDown.Add(key);
					lastKeyDown = key;
				}
			}
			else if (s_KeysHeld.Remove(key))
				s_KeysUp.Add(key);
		}

		// Replaces the touches of this frame.
		public static void SetTouches(params Touch[] touches)
		{
			s_Touches.Clear();
			s_Touches.AddRange(touches);
		}

		public static void SetAxis(string axisName, float value)
		{
			s_Axes[axisName] = value;
		}

		public static void SetButton(string buttonName, bool down)
		{
			if (down)
			{
				if (s_ButtonsHeld.Add(buttonName)) s_ButtonsDown.Add(buttonName);
			}
			else
				s_ButtonsHeld.Remove(buttonName);
		}

		// After each frame: this frame's down/up flags end; new touches become stationary, ended ones go.
		internal static void NextFrame()
		{
			Array.Clear(s_MouseDown, 0, MouseButtons);
			Array.Clear(s_MouseUp, 0, MouseButtons);
			s_KeysDown.Clear();
			s_KeysUp.Clear();
			s_ButtonsDown.Clear();
			lastKeyDown = KeyCode.None;
			for (int i = s_Touches.Count - 1; i >= 0; i--)
			{
				Touch t = s_Touches[i];
				if (t.m_Phase == TouchPhase.Ended || t.m_Phase == TouchPhase.Canceled)
				{
					s_Touches.RemoveAt(i);
					continue;
				}
				t.m_Phase = TouchPhase.Stationary;
				s_Touches[i] = t;
			}
		}

		internal static void Clear()
		{
			s_MousePosition = Vector3.zero;
			Array.Clear(s_MouseHeld, 0, MouseButtons);
			Array.Clear(s_MouseDown, 0, MouseButtons);
			Array.Clear(s_MouseUp, 0, MouseButtons);
			s_KeysHeld.Clear();
			s_KeysDown.Clear();
			s_KeysUp.Clear();
			s_Axes.Clear();
			s_ButtonsHeld.Clear();
			s_ButtonsDown.Clear();
			s_Touches.Clear();
			lastKeyDown = KeyCode.None;
		}

		static int MouseIndex(KeyCode key)
		{
			if (key >= KeyCode.Mouse0 && key <= KeyCode.Mouse6) return key - KeyCode.Mouse0;
			return -1;
		}

		// Unity's key names: "a", "1", "[1]", "up", "left shift", "escape", "f1", "mouse 0", "joystick 1 button 0"... (punctuation keys left out)
		static KeyCode KeyFromName(string name)
		{
			if (s_KeyNames == null)
			{
				Dictionary<string, KeyCode> d = new Dictionary<string, KeyCode>();
				for (int i = 0; i < 26; i++) d[((char)('a' + i)).ToString()] = KeyCode.A + i;
				for (int i = 0; i < 10; i++)
				{
					d[i.ToString()] = KeyCode.Alpha0 + i;
					d["[" + i + "]"] = KeyCode.Keypad0 + i;
				}
				for (int i = 1; i <= 15; i++) d["f" + i] = KeyCode.F1 + (i - 1);
				for (int i = 0; i < MouseButtons; i++) d["mouse " + i] = KeyCode.Mouse0 + i;
				for (int i = 0; i < 20; i++)
				{
					d["joystick button " + i] = KeyCode.JoystickButton0 + i;
					for (int j = 1; j <= 4; j++) d["joystick " + j + " button " + i] = KeyCode.JoystickButton0 + 20 * j + i;
				}
				d["[.]"] = KeyCode.KeypadPeriod;
				d["[/]"] = KeyCode.KeypadDivide;
				d["[*]"] = KeyCode.KeypadMultiply;
				d["[-]"] = KeyCode.KeypadMinus;
				d["[+]"] = KeyCode.KeypadPlus;
				d["enter"] = KeyCode.KeypadEnter;
				d["equals"] = KeyCode.KeypadEquals;
				d["up"] = KeyCode.UpArrow;
				d["down"] = KeyCode.DownArrow;
				d["right"] = KeyCode.RightArrow;
				d["left"] = KeyCode.LeftArrow;
				d["backspace"] = KeyCode.Backspace;
				d["tab"] = KeyCode.Tab;
				d["clear"] = KeyCode.Clear;
				d["return"] = KeyCode.Return;
				d["pause"] = KeyCode.Pause;
				d["escape"] = KeyCode.Escape;
				d["space"] = KeyCode.Space;
				d["delete"] = KeyCode.Delete;
				d["insert"] = KeyCode.Insert;
				d["home"] = KeyCode.Home;
				d["end"] = KeyCode.End;
				d["page up"] = KeyCode.PageUp;
				d["page down"] = KeyCode.PageDown;
				d["numlock"] = KeyCode.Numlock;
				d["caps lock"] = KeyCode.CapsLock;
				d["scroll lock"] = KeyCode.ScrollLock;
				d["right shift"] = KeyCode.RightShift;
				d["left shift"] = KeyCode.LeftShift;
				d["right ctrl"] = KeyCode.RightControl;
				d["left ctrl"] = KeyCode.LeftControl;
				d["right alt"] = KeyCode.RightAlt;
				d["left alt"] = KeyCode.LeftAlt;
				d["right cmd"] = KeyCode.RightCommand;
				d["left cmd"] = KeyCode.LeftCommand;
				d["left super"] = KeyCode.LeftWindows;
				d["right super"] = KeyCode.RightWindows;
				d["alt gr"] = KeyCode.AltGr;
				d["help"] = KeyCode.Help;
				d["print screen"] = KeyCode.Print;
				d["sys req"] = KeyCode.SysReq;
				d["break"] = KeyCode.Break;
				d["menu"] = KeyCode.Menu;
				s_KeyNames = d;
			}
			KeyCode k;
			if (s_KeyNames.TryGetValue(name, out k)) return k;
			// Unity throws for a name it does not know.
			throw new ArgumentException("Input Key named: " + name + " is unknown");
		}
	}
}
