using System.IO;
using UnityEngine;

/// <summary>
/// Saves downloaded textures to disk as PNG files and loads them back.
/// </summary>
public static class TextureUtility
{
	/// <summary>
	/// The texture of a PNG file on disk, or null when the file is missing or not an image.
	/// </summary>
	public static Texture2D LoadTexture(string path)
	{
		string fullPath = GetFullPath(path);
		if (File.Exists(fullPath) == false)
			return null;

		Texture2D texture = new Texture2D(2, 2);
		if (texture.LoadImage(File.ReadAllBytes(fullPath)) == false)
			return null;

		return texture;
	}

	/// <summary>
	/// Writes the texture as a PNG file, creating its folder; a null texture writes nothing.
	/// </summary>
	public static void SaveTexture(string path, Texture2D texture)
	{
		if (texture == null)
			return;

		string fullPath = GetFullPath(path);
		string directory = Path.GetDirectoryName(fullPath);
		if (string.IsNullOrEmpty(directory) == false)
			Directory.CreateDirectory(directory);

		File.WriteAllBytes(fullPath, texture.EncodeToPNG());
	}

	/// <summary>
	/// Relative paths are taken under the persistent data folder, where downloads are kept.
	/// </summary>
	static string GetFullPath(string path)
	{
		return Path.IsPathRooted(path) ? path : Path.Combine(Application.persistentDataPath, path);
	}
}
