// Stand-in for the Unity engine: GUIStyle, GUIStyleState, GUIContent and GUISkin; holders, nothing is drawn.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public class GUIStyle
	{
		internal string name = "";

		public GUIStyleState normal { get; } = new GUIStyleState();

		// No font data: every style is one fixed line tall.
		public float CalcHeight(GUIContent content, float width) { return 20f; }

		// A style name means the current skin's style of that name.
		public static implicit operator GUIStyle(string str) { return GUI.skin.GetStyle(str); }
	}

	public class GUIStyleState
	{
		public Texture2D background { get; set; }
	}

	public class GUIContent
	{
	}

	public class GUISkin : ScriptableObject
	{
		// Unity looks styles up without regard to case; an unknown name makes a new blank style here.
		Dictionary<string, GUIStyle> styles = new Dictionary<string, GUIStyle>(StringComparer.OrdinalIgnoreCase);

		internal GUISkin() { }

		public GUIStyle button { get { return GetStyle("button"); } }

		public GUIStyle GetStyle(string styleName)
		{
			GUIStyle style;
			if (!styles.TryGetValue(styleName, out style))
			{
				style = new GUIStyle();
				style.name = styleName;
				styles[styleName] = style;
			}
			return style;
		}
	}
}
