// Stand-in for the Unity engine's Input: there is no keyboard, joystick or touch screen here, so no
// key reads as pressed and every axis is at rest. A tap on the screen arrives from the host (Tap):
// the mouse button reads as gone down in the frame that follows; so does a key pressed and let go
// (Key: the device's back button is Escape). No finger touches but the one a
// typed hold keeps down on the UI (the example sets touchCount while it is held). (Clicks and
// typed text reach the UI through the stand-in UI's own events instead.)

namespace UnityEngine
{
	public enum KeyCode { Escape = 27, A = 97, D = 100, S = 115, W = 119 }

	public static class Input
	{
		static int s_button = -1;
		static int s_downFrame = -1;

		/// <summary>A tap with that mouse button: GetMouseButtonDown reads it in the next frame.</summary>
		public static void Tap(int button = 0)
		{
			s_button = button;
			s_downFrame = Time.frameCount + 1;
		}

		/// <summary>A key pressed and let go: GetKeyUp reads it in the next frame.</summary>
		public static void Key(KeyCode key)
		{
			s_key = key;
			s_keyFrame = Time.frameCount + 1;
		}

		static KeyCode s_key;
		static int s_keyFrame = -1;

		/// <summary>A fresh engine: no tap or key waits to be read.</summary>
		internal static void Reset()
		{
			s_downFrame = -1;
			s_keyFrame = -1;
		}

		public static bool GetKey(KeyCode key) { return false; }
		public static bool GetKeyDown(string name) { return false; }
		public static bool GetKeyUp(KeyCode key) { return key == s_key && Time.frameCount == s_keyFrame; }
		public static bool GetMouseButtonDown(int button) { return button == s_button && Time.frameCount == s_downFrame; }
		public static float GetAxis(string axisName) { return 0f; }
		public static int touchCount { get; set; }
	}
}
