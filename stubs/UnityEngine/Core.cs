// Stand-in for the Unity engine's services: Time (simulated: one frame is captureDeltaTime of game
// time), Debug (the engine's log, printed to standard output), Application, Screen, PlayerPrefs
// (kept in memory), coroutine yield instructions and the inspector attributes.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public static class Time
	{
		/// <summary>The game time one frame stands for.</summary>
		public static float captureDeltaTime = 1f / 30f;
		public static float timeScale = 1f;
		public static float fixedDeltaTime = 0.02f;
		public static int frameCount { get; private set; }
		public static float deltaTime { get; private set; }
		public static float unscaledDeltaTime { get { return captureDeltaTime; } }
		public static float time { get; private set; }
		public static float realtimeSinceStartup { get; private set; }

		internal static void Advance()
		{
			frameCount++;
			deltaTime = captureDeltaTime * timeScale;
			time += deltaTime;
			realtimeSinceStartup += captureDeltaTime;
		}
		internal static void Reset()
		{
			frameCount = 0;
			deltaTime = 0f;
			time = realtimeSinceStartup = 0f;
			timeScale = 1f;
		}
	}

	public static class Debug
	{
		/// <summary>Where the log goes; standard output unless a test listens.</summary>
		public static Action<string> logger = Console.WriteLine;
		public static void Log(object message) { logger(Convert.ToString(message)); }
		public static void LogWarning(object message) { logger("Warning: " + message); }
		public static void LogError(object message) { logger("Error: " + message); }
		public static void LogException(Exception e) { logger("Exception: " + e); }
		/// <summary>Would pause the editor: there is none.</summary>
		public static void DebugBreak() { }
	}

	public enum RuntimePlatform { IPhonePlayer = 8, Android = 11, LinuxPlayer = 13 }
	public enum SystemLanguage { Chinese = 6, English = 10, Japanese = 22, Korean = 23, Thai = 38 }

	public static class Application
	{
		public static bool isEditor { get { return false; } }
		/// <summary>While a scene load waits to be carried out.</summary>
		public static bool isLoadingLevel { get { return SceneManagement.SceneManager.isLoading; } }
		public static RuntimePlatform platform { get { return RuntimePlatform.LinuxPlayer; } }
		public static SystemLanguage systemLanguage = SystemLanguage.English;
		public static string version = "1.0.0";
		public static int targetFrameRate = -1;
		public static string persistentDataPath { get { return System.IO.Path.Combine(System.IO.Path.GetTempPath(), "game-persistent"); } }
		/// <summary>Set by Quit; the example ends its loop when it is.</summary>
		public static bool quitRequested;
		public static void Quit() { quitRequested = true; Debug.Log("Application.Quit"); }
		public static void OpenURL(string url) { Debug.Log("Application.OpenURL " + url); }
	}

	public static class Screen
	{
		public static int width = 1280, height = 720;
		public static bool fullScreen;
		public static void SetResolution(int w, int h, bool full) { width = w; height = h; fullScreen = full; }
	}

	/// <summary>Kept in memory for the run.</summary>
	public static class PlayerPrefs
	{
		static readonly Dictionary<string, object> s_values = new Dictionary<string, object>();
		public static bool HasKey(string key) { return s_values.ContainsKey(key); }
		public static void DeleteKey(string key) { s_values.Remove(key); }
		public static void DeleteAll() { s_values.Clear(); }
		public static void Save() { }
		public static void SetInt(string key, int value) { s_values[key] = value; }
		public static void SetString(string key, string value) { s_values[key] = value; }
		public static int GetInt(string key, int defaultValue = 0) { object v; return s_values.TryGetValue(key, out v) && v is int ? (int)v : defaultValue; }
		public static string GetString(string key, string defaultValue = "") { object v; return s_values.TryGetValue(key, out v) && v is string ? (string)v : defaultValue; }
	}

	public class YieldInstruction { }

	public sealed class Coroutine : YieldInstruction
	{
		internal MonoBehaviour m_owner;
		internal IEnumerator m_routine;
		internal string m_methodName;
		internal object m_wait;
		internal int m_frame;
		internal float m_until;
		internal bool m_done;
	}

	public sealed class WaitForSeconds : YieldInstruction
	{
		internal readonly float m_seconds;
		public WaitForSeconds(float seconds) { m_seconds = seconds; }
	}


	public abstract class CustomYieldInstruction : IEnumerator
	{
		public abstract bool keepWaiting { get; }
		public object Current { get { return null; } }
		public bool MoveNext() { return keepWaiting; }
		public void Reset() { }
	}

	public class WaitForSecondsRealtime : CustomYieldInstruction
	{
		public float waitTime;
		readonly float m_until;
		public WaitForSecondsRealtime(float time) { waitTime = time; m_until = Time.realtimeSinceStartup + time; }
		public override bool keepWaiting { get { return Time.realtimeSinceStartup < m_until; } }
	}

	public class AsyncOperation : YieldInstruction
	{
		public bool isDone { get; internal set; }
		public float progress { get; internal set; }
		public bool allowSceneActivation = true;
	}

	[AttributeUsage(AttributeTargets.Field)] public sealed class HideInInspector : Attribute { }
	public sealed class SerializeField : Attribute { }
	[AttributeUsage(AttributeTargets.Field)] public sealed class RangeAttribute : Attribute { public RangeAttribute(float min, float max) { } }
	[AttributeUsage(AttributeTargets.Class, AllowMultiple = true)] public sealed class RequireComponent : Attribute { public RequireComponent(Type type) { } }
	[AttributeUsage(AttributeTargets.Class)] public sealed class AddComponentMenu : Attribute { public AddComponentMenu(string menu) { } }
	[AttributeUsage(AttributeTargets.Class)] public sealed class ExecuteInEditMode : Attribute { }
	[AttributeUsage(AttributeTargets.Method)] public sealed class ContextMenu : Attribute { public ContextMenu(string item) { } }
}
