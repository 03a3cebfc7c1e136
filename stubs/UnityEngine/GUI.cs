// Stand-in for the Unity engine's immediate-mode GUI (GUI, GUILayout), which only debug viewers
// use: nothing is drawn. The engine calls OnGUI once a frame; a press of a control arrives from the
// host by the control's label (Press): in the next frame's OnGUI the first enabled button or toggle
// of that label reads it (a button answers true, a toggle flips). A scroll view keeps its position.

namespace UnityEngine
{
	public static class GUI
	{
		static string s_pressed;
		static int s_pressFrame = -1;

		public static Color contentColor = Color.white;
		/// <summary>While false, the controls drawn answer no press.</summary>
		public static bool enabled = true;

		/// <summary>A press of the control labelled text, read in the next frame.</summary>
		public static void Press(string text)
		{
			s_pressed = text;
			s_pressFrame = Time.frameCount + 1;
		}

		/// <summary>Whether the control labelled text is pressed now (the press is then used up).</summary>
		internal static bool Pressed(string text)
		{
			if (!enabled || s_pressed == null || s_pressed != text || s_pressFrame != Time.frameCount) return false;
			s_pressed = null;
			return true;
		}

		public static bool Button(Rect position, string text) { return Pressed(text); }
	}

	public sealed class GUILayoutOption { }

	public static class GUILayout
	{
		public static void BeginArea(Rect screenRect) { }
		public static void EndArea() { }
		public static void BeginHorizontal(params GUILayoutOption[] options) { }
		public static void EndHorizontal() { }
		public static void BeginVertical(params GUILayoutOption[] options) { }
		public static void EndVertical() { }
		public static Vector2 BeginScrollView(Vector2 scrollPosition, params GUILayoutOption[] options) { return scrollPosition; }
		public static void EndScrollView() { }
		public static bool Button(string text, params GUILayoutOption[] options) { return GUI.Pressed(text); }
		public static bool Toggle(bool value, string text, params GUILayoutOption[] options) { return GUI.Pressed(text) ? !value : value; }
		public static GUILayoutOption Width(float width) { return new GUILayoutOption(); }
		public static GUILayoutOption Height(float height) { return new GUILayoutOption(); }
	}
}
