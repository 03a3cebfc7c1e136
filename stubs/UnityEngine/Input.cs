// Stand-in for the Unity engine's Input: there is no keyboard, mouse, joystick or touch screen
// here, so no key or button reads as pressed and every axis is at rest. (Clicks and typed text
// reach the UI through the stand-in UI's own events instead.) No finger touches but the one a
// typed press holds down on the UI (the example sets touchCount while it is held).

namespace UnityEngine
{
	public enum KeyCode { Escape = 27, A = 97, D = 100, S = 115, W = 119 }

	public static class Input
	{
		public static bool GetKey(KeyCode key) { return false; }
		public static bool GetKeyDown(string name) { return false; }
		public static bool GetKeyUp(KeyCode key) { return false; }
		public static bool GetMouseButtonDown(int button) { return false; }
		public static float GetAxis(string axisName) { return 0f; }
		public static int touchCount { get; set; }
	}
}
