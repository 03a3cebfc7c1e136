// Stand-in for the Unity engine's assets and their loading: Resources.Load reads the game's
// Resources folder (copied beside the program), giving text files as TextAsset, a prefab that the
// host registered (the example's prefab table) as what its file holds, and anything else as a
// blank placeholder of the asset's kind; asset bundles and WWW downloads are kept as state.
// Audio does nothing audible but keeps its state.
using System;
using System.Collections.Generic;
using System.IO;

namespace UnityEngine
{
	public class TextAsset : Object
	{
		readonly byte[] m_bytes;
		internal TextAsset(byte[] bytes) { m_bytes = bytes; }
		public string text { get { return System.Text.Encoding.UTF8.GetString(m_bytes).TrimStart('\uFEFF'); } }
	}

	public class Texture : Object { }
	public class Texture2D : Texture
	{
		/// <summary>The image file it was loaded from.</summary>
		internal byte[] m_data;
		public Texture2D() { }
		public Texture2D(int width, int height) { }
	}

	/// <summary>Image files are kept as they are: nothing is decoded or drawn.</summary>
	public static class ImageConversion
	{
		/// <summary>False for data that is no PNG or JPEG file.</summary>
		public static bool LoadImage(this Texture2D tex, byte[] data)
		{
			bool png = data.Length > 4 && data[0] == 0x89 && data[1] == (byte)'P' && data[2] == (byte)'N' && data[3] == (byte)'G';
			bool jpg = data.Length > 2 && data[0] == 0xFF && data[1] == 0xD8;
			if (!png && !jpg) return false;
			tex.m_data = data;
			return true;
		}

		public static byte[] EncodeToPNG(this Texture2D tex) { return tex.m_data ?? new byte[0]; }
	}
	/// <summary>Keeps the shader properties set on it (colours, numbers, texture offsets and scales);
	/// one never set reads as zero.</summary>
	public class Material : Object
	{
		public Texture mainTexture;
		/// <summary>The draw order; 2000 is the engine's opaque geometry queue.</summary>
		public int renderQueue = 2000;
		Dictionary<string, Color> m_colors = new Dictionary<string, Color>();
		Dictionary<string, float> m_floats = new Dictionary<string, float>();
		Dictionary<string, Vector2> m_offsets = new Dictionary<string, Vector2>();
		Dictionary<string, Vector2> m_scales = new Dictionary<string, Vector2>();

		public Color GetColor(string name) { Color c; return m_colors.TryGetValue(name, out c) ? c : default(Color); }
		public void SetColor(string name, Color value) { m_colors[name] = value; }
		public float GetFloat(string name) { float f; return m_floats.TryGetValue(name, out f) ? f : 0f; }
		public void SetFloat(string name, float value) { m_floats[name] = value; }
		public Vector2 GetTextureOffset(string name) { Vector2 v; return m_offsets.TryGetValue(name, out v) ? v : Vector2.zero; }
		public void SetTextureOffset(string name, Vector2 value) { m_offsets[name] = value; }
		public void SetTextureScale(string name, Vector2 value) { m_scales[name] = value; }

		/// <summary>A renderer's own copy, as the engine makes on first use of Renderer.material.</summary>
		internal Material Copy()
		{
			return new Material
			{
				name = name + " (Instance)",
				mainTexture = mainTexture,
				renderQueue = renderQueue,
				m_colors = new Dictionary<string, Color>(m_colors),
				m_floats = new Dictionary<string, float>(m_floats),
				m_offsets = new Dictionary<string, Vector2>(m_offsets),
				m_scales = new Dictionary<string, Vector2>(m_scales),
			};
		}
	}
	public class AudioClip : Object { }
	public class AnimationClip : Object
	{
		/// <summary>In seconds; a placeholder clip lasts one second.</summary>
		public float length = 1f;
	}

	public class AudioSource : Behaviour
	{
		public AudioClip clip;
		public bool loop, playOnAwake = true;
		public float volume = 1f;
		public bool isPlaying { get; private set; }
		public void Play() { isPlaying = clip != null; }
		public void Stop() { isPlaying = false; }
		public void Pause() { isPlaying = false; }
		public void UnPause() { isPlaying = clip != null; }
	}

	public static class Resources
	{
		/// <summary>The Resources folder: the one copied beside the program.</summary>
		public static string root = Path.Combine(AppContext.BaseDirectory, "Resources");
		static readonly string[] s_textExtensions = { ".txt", ".xml", ".bytes", ".json", ".csv" };

		/// <summary>The prefab files of the folder, by path: the host registers what each holds,
		/// built once, on its first load.</summary>
		public static readonly Dictionary<string, Func<GameObject>> prefabs = new Dictionary<string, Func<GameObject>>(StringComparer.OrdinalIgnoreCase);
		static readonly Dictionary<string, GameObject> s_prefabs = new Dictionary<string, GameObject>(StringComparer.OrdinalIgnoreCase);

		public static Object Load(string path) { return Load(path, null); }

		/// <summary>A text file gives a TextAsset, a registered prefab its object (or, asked for a
		/// component type, that component of its root). Other assets (art, sound) are not in the
		/// folder: a file of that name, or a load asking for a type, gives a blank placeholder.</summary>
		public static Object Load(string path, Type type)
		{
			Func<GameObject> build;
			if (prefabs.TryGetValue(path, out build))
			{
				GameObject prefab;
				if (!s_prefabs.TryGetValue(path, out prefab)) s_prefabs[path] = prefab = build();
				if (type == null || type.IsInstanceOfType(prefab)) return prefab;
				return typeof(Component).IsAssignableFrom(type) ? prefab.GetComponent(type) : null;
			}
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
		/// <summary>Images aren't decoded: the texture keeps the downloaded image file.</summary>
		public Texture2D texture
		{
			get
			{
				if (bytes == null) return null;
				Texture2D tex = new Texture2D();
				tex.LoadImage(bytes);
				return tex;
			}
		}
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
