using System;
using System.Collections;
using System.IO;
using UnityEngine;

/// <summary>
/// Downloads one of the server's JSON data files (the banner list, say) and keeps the last copy on
/// disk. The caller hears whether the data came fresh (and whether it changed since the copy on
/// disk), came from the copy because it is unchanged or the server could not be reached, or could
/// not be had at all.
/// </summary>
public class NineJsonDataDownloader : MonoBehaviour
{
	public enum eKeyType
	{
		Banner,
		Event,
		Market,
	}

	public enum eDownLoadResult
	{
		Complete_Cached,
		Complete_Download,
		Failed,
	}

	const string LOCAL_FOLDER_NAME = "JsonData";

	/// <summary>
	/// Fetches the file of the given kind and reports the result, whether the data changed, and the
	/// JSON text (empty on failure).
	/// </summary>
	public void Download(eKeyType keyType, Action<eDownLoadResult, bool, string> onComplete)
	{
		StartCoroutine(DownloadRoutine(keyType, onComplete));
	}

	IEnumerator DownloadRoutine(eKeyType keyType, Action<eDownLoadResult, bool, string> onComplete)
	{
		string localPath = GetLocalPath(keyType);
		string cached = File.Exists(localPath) ? File.ReadAllText(localPath) : null;

		string url = GatewayManager.GetClass().GetBaseUrl() + keyType + "/" + keyType + ".json";
		using (WWW www = new WWW(url))
		{
			yield return www;

			eDownLoadResult result;
			bool keyChanged = false;
			string value;

			if (string.IsNullOrEmpty(www.error) && string.IsNullOrEmpty(www.text) == false)
			{
				value = www.text;

				if (cached != null && cached == value)
				{
					result = eDownLoadResult.Complete_Cached;
				}
				else
				{
					result = eDownLoadResult.Complete_Download;
					keyChanged = true;

					Directory.CreateDirectory(Path.GetDirectoryName(localPath));
					File.WriteAllText(localPath, value);
				}
			}
			else if (cached != null)
			{
				// The server could not be reached: the copy on disk stands in.
				result = eDownLoadResult.Complete_Cached;
				value = cached;
			}
			else
			{
				result = eDownLoadResult.Failed;
				value = string.Empty;
			}

			if (onComplete != null)
				onComplete(result, keyChanged, value);
		}
	}

	static string GetLocalPath(eKeyType keyType)
	{
		return Path.Combine(Path.Combine(Application.persistentDataPath, LOCAL_FOLDER_NAME), keyType + ".json");
	}
}
