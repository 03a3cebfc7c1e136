using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// A UITexture whose image is downloaded from an address. Images are kept by address, so a row
/// showing the same product again does not download it twice.
/// </summary>
public class WWWUITexture : MonoBehaviour
{
	static Dictionary<string, Texture2D> s_textureCache = new Dictionary<string, Texture2D>();

	UITexture _uiTexture = null;
	string _url = string.Empty;
	Coroutine _download = null;

	public void Init()
	{
		_uiTexture = GetComponent<UITexture>();
	}

	/// <summary>
	/// Shows the image at url; an empty url clears the texture.
	/// </summary>
	public void SetTexture(string url)
	{
		if (_uiTexture == null)
			Init();

		StopDownload();
		_url = url;

		if (string.IsNullOrEmpty(url))
		{
			ApplyTexture(null);
			return;
		}

		Texture2D cached;
		if (s_textureCache.TryGetValue(url, out cached))
		{
			ApplyTexture(cached);
			return;
		}

		ApplyTexture(null);
		if (gameObject.activeInHierarchy)
			_download = StartCoroutine(DownloadTexture(url));
	}

	/// <summary>
	/// Stops a download under way and drops the texture shown.
	/// </summary>
	public void Clear()
	{
		StopDownload();
		_url = string.Empty;
		ApplyTexture(null);
	}

	void StopDownload()
	{
		if (_download != null)
		{
			StopCoroutine(_download);
			_download = null;
		}
	}

	IEnumerator DownloadTexture(string url)
	{
		using (WWW www = new WWW(url))
		{
			yield return www;

			_download = null;

			if (string.IsNullOrEmpty(www.error) && www.texture != null)
			{
				s_textureCache[url] = www.texture;

				// The row may have moved on to another address while this one downloaded.
				if (_url == url)
					ApplyTexture(www.texture);
			}
		}
	}

	void ApplyTexture(Texture2D texture)
	{
		if (_uiTexture != null)
			_uiTexture.mainTexture = texture;
	}
}
