// Stand-in for Unity's engine (UnityEngine, 4.x API), not the engine itself: immediate-mode GUI that
// records what each OnGUI pass drew, in screen pixels, and lets a pending click press a button.
using System.Collections.Generic;

namespace UnityEngine
{
	public enum TextAnchor { MiddleLeft, MiddleCenter, MiddleRight }

	public class GUIStyle
	{
		public int fontSize;
		public TextAnchor alignment;
		public static implicit operator GUIStyle(string styleName) { return GUI.skin.GetStyle(styleName); }
	}

	public class GUISkin : Object
	{
		public GUIStyle button = new GUIStyle(), label = new GUIStyle(), box = new GUIStyle();
		public GUIStyle GetStyle(string styleName) { return styleName.ToLower() == "box" ? box : styleName.ToLower() == "button" ? button : label; }
	}

	public static class GUI
	{
		/// <summary>Stand-in member: one thing drawn, its kind (button, label or texture), its text or texture name, and its screen rect.</summary>
		public struct Item { public string kind, text; public Rect rect; }

		public static GUISkin skin;
		public static Color color = Color.white;
		/// <summary>Stand-in members: what the last OnGUI pass drew, and a click at a screen point pending for this frame.</summary>
		public static List<Item> drawn = new List<Item>();
		public static Vector2? click;
		static Vector2 group;

		static Rect Draw(string kind, string text, Rect position)
		{
			Rect onScreen = new Rect(position.x + group.x, position.y + group.y, position.width, position.height);
			drawn.Add(new Item { kind = kind, text = text, rect = onScreen });
			return onScreen;
		}

		public static void Label(Rect position, string text) { Draw("label", text, position); }
		public static void DrawTexture(Rect position, Texture image) { Draw("texture", image.name, position); }
		public static bool Button(Rect position, string text, GUIStyle style) { return Button(position, text); }

		/// <summary>True once, for the button whose rect holds the pending click.</summary>
		public static bool Button(Rect position, string text)
		{
			Rect onScreen = Draw("button", text, position);
			if (!click.HasValue || !onScreen.Contains(click.Value)) return false;
			click = null;
			return true;
		}

		public static void BeginGroup(Rect position) { group = new Vector2(position.x, position.y); }
		public static void EndGroup() { group = Vector2.zero; }
	}
}
