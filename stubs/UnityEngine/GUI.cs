// Stand-in for the Unity engine's immediate-mode GUI (GUI, GUILayout), which only debug viewers
// use: nothing is drawn, no button is ever clicked, a toggle keeps its value and a scroll view
// its position.

namespace UnityEngine
{
	public static class GUI
	{
		public static Color contentColor = Color.white;
		public static bool enabled = true;
		public static bool Button(Rect position, string text) { return false; }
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
		public static bool Button(string text, params GUILayoutOption[] options) { return false; }
		public static bool Toggle(bool value, string text, params GUILayoutOption[] options) { return value; }
		public static GUILayoutOption Width(float width) { return new GUILayoutOption(); }
		public static GUILayoutOption Height(float height) { return new GUILayoutOption(); }
	}
}
