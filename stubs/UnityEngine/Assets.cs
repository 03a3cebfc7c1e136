// Stand-in for the Unity engine's assets and their loading: Resources.Load reads the game's
// Resources folder (copied beside the program), giving text files as TextAsset and anything else
// as a blank placeholder of the asset's kind; asset bundles and WWW downloads are kept as state.
// Audio does nothing audible but keeps its state.
using System;
using System.Collections.Generic;
using System.IO;

namespace UnityEngine
{
	public class TextAsset : Object
	{
		readonly byte[] m_bytes;
		public TextAsset(string text) : this(System.Text.Encoding.UTF8.GetBytes(text)) { }
		internal TextAsset(byte[] bytes) { m_bytes = bytes; }
		public string text { get { return System.Text.Encoding.UTF8.GetString(m_bytes).TrimStart('\uFEFF'); } }
		public byte[] bytes { get { return m_bytes; } }
	}

	public class Texture : Object { }
	public class Texture2D : Texture { }
	public class Material : Object
	{
		public Texture mainTexture;
	}
	public class AudioClip : Object { }
	public class AnimationClip : Object { }

	public class AudioSource : Behaviour
	{
		public AudioClip clip;
		public bool loop, playOnAwake = true, mute;
		public float volume = 1f;
		public bool isPlaying { get; private set; }
		public void Play() { isPlaying = clip != null; }
		public void Stop() { isPlaying = false; }
		public void Pause() { isPlaying = false; }
	}

	public static class Resources
	{
		/// <summary>The Resources folder: the one copied beside the program.</summary>
		public static string root = Path.Combine(AppContext.BaseDirectory, "Resources");
		static readonly string[] s_textExtensions = { ".txt", ".xml", ".bytes", ".json", ".csv" };

		public static Object Load(string path) { return Load(path, null); }
		public static T Load<T>(string path) where T : Object { return Load(path, typeof(T)) as T; }

		/// <summary>A text file gives a TextAsset. Other assets (art, sound, prefabs) are not in the
		/// folder: a file of that name, or a load asking for a type, gives a blank placeholder.</summary>
		public static Object Load(string path, Type type)
		{
			string file = Find(path);
			Object asset = null;
			if (file != null && Array.IndexOf(s_textExtensions, Path.GetExtension(file).ToLowerInvariant()) >= 0)
				asset = new TextAsset(File.ReadAllBytes(file));
			else if (file != null)
				asset = Placeholder(PlaceholderType(Path.GetExtension(file).ToLowerInvariant()) ?? type);
			else if (type != null && type != typeof(TextAsset) && type != typeof(Object))
				asset = Placeholder(type);
			if (asset == null) return null;
			asset.name = Path.GetFileName(path);
			return type == null || type.IsInstanceOfType(asset) ? asset : null;
		}

		static string Find(string path)
		{
			string dir = Path.Combine(root, Path.GetDirectoryName(path) ?? "");
			if (!Directory.Exists(dir)) return null;
			foreach (string f in Directory.GetFiles(dir))
				if (string.Equals(Path.GetFileNameWithoutExtension(f), Path.GetFileName(path), StringComparison.OrdinalIgnoreCase)) return f;
			return null;
		}

		static Type PlaceholderType(string extension)
		{
			switch (extension)
			{
				case ".mat": return typeof(Material);
				case ".png": case ".jpg": case ".tga": return typeof(Texture2D);
				case ".wav": case ".ogg": case ".mp3": return typeof(AudioClip);
				case ".anim": return typeof(AnimationClip);
				case ".prefab": return typeof(GameObject);
			}
			return null;
		}

		static Object Placeholder(Type type)
		{
			if (type == null) return null;
			if (type == typeof(GameObject)) return EngineLoop.CreateAsset("placeholder");
			if (typeof(Component).IsAssignableFrom(type)) return EngineLoop.CreateAsset("placeholder").AddComponent(type);
			return (Object)Activator.CreateInstance(type);
		}

		public static void UnloadAsset(Object asset) { }
		public static AsyncOperation UnloadUnusedAssets() { return new AsyncOperation { isDone = true, progress = 1f }; }
	}

	/// <summary>A bundle holds the assets put into it, by name.</summary>
	public class AssetBundle : Object
	{
		public readonly Dictionary<string, Object> assets = new Dictionary<string, Object>();
		public Object mainAsset;
		public Object LoadAsset(string name) { return LoadAsset(name, typeof(Object)); }
		public Object LoadAsset(string name, Type type)
		{
			Object o;
			return assets.TryGetValue(name, out o) && type.IsInstanceOfType(o) ? o : null;
		}
		public T LoadAsset<T>(string name) where T : Object { return LoadAsset(name, typeof(T)) as T; }
		public void Unload(bool unloadAllLoadedObjects) { }
	}

	/// <summary>Downloads its address at once (http or file); a bundle can't be rebuilt from the
	/// bytes, so assetBundle stays null.</summary>
	public class WWW : CustomYieldInstruction, IDisposable
	{
		static readonly System.Net.Http.HttpClient s_http = new System.Net.Http.HttpClient { Timeout = TimeSpan.FromSeconds(10) };
		public readonly string url;
		public readonly byte[] bytes;
		public readonly string error;
		public WWW(string url)
		{
			this.url = url;
			try { bytes = url.StartsWith("file://") ? File.ReadAllBytes(url.Substring(7)) : s_http.GetByteArrayAsync(url).Result; }
			catch (Exception e) { error = (e.InnerException ?? e).Message; }
		}
		public static WWW LoadFromCacheOrDownload(string url, Hash128 hash) { return new WWW(url); }
		public string text { get { return bytes == null ? "" : System.Text.Encoding.UTF8.GetString(bytes); } }
		public AssetBundle assetBundle { get { return null; } }
		public bool isDone { get { return true; } }
		public override bool keepWaiting { get { return false; } }
		public void Dispose() { }
	}

	public struct Hash128 { }

	public class AssetBundleManifest : Object
	{
		public readonly Dictionary<string, string[]> dependencies = new Dictionary<string, string[]>();
		public string[] GetAllDependencies(string bundle) { string[] d; return dependencies.TryGetValue(bundle, out d) ? d : new string[0]; }
	}
}
