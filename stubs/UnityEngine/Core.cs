// Stand-in for the Unity engine's services: Time (simulated: one frame is captureDeltaTime of game
// time), Debug (the engine's log, printed to standard output), Application, Screen, PlayerPrefs
// (kept in a file on this machine, as the engine keeps them), coroutine yield instructions and the
// inspector attributes.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;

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
		/// <summary>Whether the game runs in the editor; the host says (false: a player build).</summary>
		public static bool isEditor { get; set; }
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

	/// <summary>Kept in memory, and in the host's file (file: null keeps them in memory only). As the
	/// engine does, the values are written to the file on Save and when the game ends (the host
	/// calls Save then), and read from it at the start (when the file is set).</summary>
	public static class PlayerPrefs
	{
		static readonly Dictionary<string, object> s_values = new Dictionary<string, object>();
		static string s_file;

		/// <summary>The file the values are kept in; setting it reads the values it holds.</summary>
		public static string file
		{
			get { return s_file; }
			set
			{
				s_file = value;
				s_values.Clear();
				if (s_file == null || !File.Exists(s_file)) return;
				foreach (string line in File.ReadAllLines(s_file))
				{
					string[] cells = line.Split('\t');
					if (cells.Length != 3) continue;
					int n;
					if (cells[0] == "i" && int.TryParse(cells[2], out n)) s_values[Unescape(cells[1])] = n;
					else if (cells[0] == "s") s_values[Unescape(cells[1])] = Unescape(cells[2]);
				}
			}
		}

		public static bool HasKey(string key) { return s_values.ContainsKey(key); }
		public static void DeleteKey(string key) { s_values.Remove(key); }
		public static void DeleteAll() { s_values.Clear(); }
		/// <summary>Writes the values to the file: a line per key (type, key, value, tab separated).</summary>
		public static void Save()
		{
			if (s_file == null) return;
			List<string> lines = new List<string>();
			foreach (KeyValuePair<string, object> v in s_values)
				lines.Add((v.Value is int ? "i" : "s") + "\t" + Escape(v.Key) + "\t" + (v.Value is int ? v.Value.ToString() : Escape((string)v.Value)));
			string dir = Path.GetDirectoryName(Path.GetFullPath(s_file));
			Directory.CreateDirectory(dir);
			File.WriteAllLines(s_file, lines);
		}
		public static void SetInt(string key, int value) { s_values[key] = value; }
		public static void SetString(string key, string value) { s_values[key] = value ?? ""; }
		public static int GetInt(string key, int defaultValue = 0) { object v; return s_values.TryGetValue(key, out v) && v is int ? (int)v : defaultValue; }
		public static string GetString(string key, string defaultValue = "") { object v; return s_values.TryGetValue(key, out v) && v is string ? (string)v : defaultValue; }

		static string Escape(string s) { return s.Replace("\\", "\\\\").Replace("\t", "\\t").Replace("\n", "\\n").Replace("\r", "\\r"); }
		static string Unescape(string s)
		{
			System.Text.StringBuilder b = new System.Text.StringBuilder();
			for (int i = 0; i < s.Length; i++)
			{
				if (s[i] != '\\' || i + 1 == s.Length) { b.Append(s[i]); continue; }
				char c = s[++i];
				b.Append(c == 't' ? '\t' : c == 'n' ? '\n' : c == 'r' ? '\r' : c);
			}
			return b.ToString();
		}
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
