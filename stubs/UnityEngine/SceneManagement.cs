// Stand-in for the Unity engine's UnityEngine.SceneManagement. Scenes are not files here: the
// program that hosts the game (the example) registers its scene table, a builder per scene name.
// A scene loaded additively can be unloaded again: its root objects are destroyed.
using System;
using System.Collections.Generic;

namespace UnityEngine.SceneManagement
{
	public enum LoadSceneMode { Single, Additive }

	public struct Scene
	{
		public string name { get; internal set; }
		public int buildIndex { get; internal set; }
	}

	public static class SceneManager
	{
		static readonly List<string> s_names = new List<string>();
		static readonly Dictionary<string, Action> s_builders = new Dictionary<string, Action>();
		static readonly List<KeyValuePair<string, AsyncOperation>> s_pending = new List<KeyValuePair<string, AsyncOperation>>();
		static Scene s_active = new Scene { name = "", buildIndex = -1 };
		/// <summary>The root objects each scene loaded additively created.</summary>
		static readonly Dictionary<string, List<GameObject>> s_additive = new Dictionary<string, List<GameObject>>();

		/// <summary>Whether a load waits to be carried out.</summary>
		internal static bool isLoading { get { return s_pending.Count > 0; } }

		/// <summary>The host's scene table: the builder creates the scene's root objects.</summary>
		public static void AddScene(string name, Action build)
		{
			if (!s_builders.ContainsKey(name)) s_names.Add(name);
			s_builders[name] = build;
		}

		public static Scene GetActiveScene() { return s_active; }

		public static void LoadScene(string name) { LoadScene(name, LoadSceneMode.Single); }
		public static void LoadScene(string name, LoadSceneMode mode) { LoadSceneAsync(name, mode).progress = 0.9f; }
		public static AsyncOperation LoadSceneAsync(string name) { return LoadSceneAsync(name, LoadSceneMode.Single); }
		public static AsyncOperation LoadSceneAsync(string name, LoadSceneMode mode)
		{
			AsyncOperation op = new AsyncOperation();
			if (!s_builders.ContainsKey(name))
			{
				Debug.LogError("Scene '" + name + "' couldn't be loaded: it is not in the scene table");
				op.isDone = true;
				return op;
			}
			s_pending.Add(new KeyValuePair<string, AsyncOperation>(mode == LoadSceneMode.Additive ? "+" + name : name, op));
			return op;
		}

		/// <summary>At the end of a frame: a load reaches 0.9 in its first frame, then waits for
		/// allowSceneActivation before the scene replaces the active one.</summary>
		internal static void Process()
		{
			foreach (KeyValuePair<string, AsyncOperation> p in s_pending.ToArray())
			{
				AsyncOperation op = p.Value;
				if (op.progress < 0.9f) { op.progress = 0.9f; continue; }
				if (!op.allowSceneActivation) continue;
				s_pending.Remove(p);
				bool additive = p.Key.StartsWith("+");
				string name = additive ? p.Key.Substring(1) : p.Key;
				if (!additive)
				{
					EngineLoop.UnloadScene();
					s_additive.Clear();
					s_active = new Scene { name = name, buildIndex = s_names.IndexOf(name) };
				}
				Debug.Log("Scene loaded: " + name);
				List<GameObject> before = additive ? EngineLoop.Objects() : null;
				EngineLoop.LoadScene(s_builders[name]);
				if (additive)
					s_additive[name] = EngineLoop.Objects().FindAll(go => go.transform.parent == null && !before.Contains(go));
				op.progress = 1f;
				op.isDone = true;
			}
		}

		/// <summary>Destroys the objects of a scene loaded additively.</summary>
		public static bool UnloadScene(string name)
		{
			List<GameObject> roots;
			if (!s_additive.TryGetValue(name, out roots)) return false;
			s_additive.Remove(name);
			foreach (GameObject go in roots) Object.Destroy(go);
			return true;
		}

		internal static void Reset()
		{
			s_pending.Clear();
			s_additive.Clear();
			s_active = new Scene { name = "", buildIndex = -1 };
		}
	}
}
