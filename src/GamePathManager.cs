using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// One downloadable file of the patch list.
/// </summary>
public class PathInfoEx
{
	public Hash128 m_hash;
}

/// <summary>
/// The patch: which asset bundles the resource server holds, their dependencies, and at the title
/// how far the download of the patch list's files has come. In local mode
/// (MainGameManager.m_bLocalResLoadMode) the resources ship with the game and the patch is complete
/// at once.
/// </summary>
public class GamePathManager : MonoBehaviour
{
	static GamePathManager s_Instance = null;

	public AssetBundleManifest m_assetBundleManifest = new AssetBundleManifest();

	Dictionary<string, PathInfoEx> m_dicPathInfo = new Dictionary<string, PathInfoEx>();

	/// <summary>The number of files to download; 0 while the patch list is not read yet.</summary>
	public int m_nMaxDownStep = 0;
	/// <summary>The number of files downloaded so far.</summary>
	public float m_fNowDownStep = 0f;
	public bool m_bCompletePath = false;

	/// <summary>The patch list on the resource server: one asset bundle name a line.</summary>
	[SerializeField] string m_strPathListName = "PathList.txt";

	void Awake()
	{
		m_bCompletePath = MainGameManager.GetClass().m_bLocalResLoadMode;
	}

	void OnDestroy()
	{
		s_Instance = null;
	}

	public static GamePathManager GetClass()
	{
		if (s_Instance == null)
		{
			s_Instance = FindObjectOfType(typeof(GamePathManager)) as GamePathManager;
		}

		if (s_Instance == null)
		{
			GameObject go = new GameObject("GamePathManager");
			s_Instance = go.AddComponent(typeof(GamePathManager)) as GamePathManager;
			DontDestroyOnLoad(go);
		}

		return s_Instance;
	}

	/// <summary>
	/// Null for a file that the patch list does not name.
	/// </summary>
	public PathInfoEx FindPathInfo(string strName)
	{
		PathInfoEx info = null;
		m_dicPathInfo.TryGetValue(strName, out info);
		return info;
	}

	/// <summary>
	/// Starts the patch; the title moves to its download step and follows the steps from there.
	/// </summary>
	public void RunPathMode()
	{
		StopAllCoroutines();

		m_nMaxDownStep = 0;
		m_fNowDownStep = 0f;
		m_bCompletePath = false;

		if (TitleSceneUIManager.GetClass() != null)
			TitleSceneUIManager.GetClass().SetLoginStep(E_LOGIN_STEP.RES_DOWN);

		if (MainGameManager.GetClass().m_bLocalResLoadMode)
		{
			m_nMaxDownStep = 1;
			m_fNowDownStep = 1f;
			m_bCompletePath = true;
			return;
		}

		StartCoroutine(DownloadPath());
	}

	IEnumerator DownloadPath()
	{
		string strResUrl = GatewayManager.GetClass().GetResUrl();

		WWW listWWW = new WWW(strResUrl + m_strPathListName + GatewayManager.GetClass().GetUnixTime());
		yield return listWWW;
		if (listWWW.error != null)
		{
			ShowRetryPopup(listWWW.error);
			yield break;
		}

		m_dicPathInfo.Clear();
		string[] lines = listWWW.text.Split('\n');
		for (int i = 0; i < lines.Length; i++)
		{
			string strName = lines[i].Trim();
			if (strName.Length > 0 && !m_dicPathInfo.ContainsKey(strName))
				m_dicPathInfo.Add(strName, new PathInfoEx());
		}

		m_nMaxDownStep = m_dicPathInfo.Count;
		foreach (string strName in m_dicPathInfo.Keys)
		{
			using (WWW fileWWW = WWW.LoadFromCacheOrDownload(strResUrl + strName + GatewayManager.GetClass().GetUnixTime(), m_dicPathInfo[strName].m_hash))
			{
				yield return fileWWW;
				if (fileWWW.error != null)
				{
					ShowRetryPopup(fileWWW.error);
					yield break;
				}
			}
			m_fNowDownStep += 1f;
		}

		if (m_nMaxDownStep == 0)
		{
			m_nMaxDownStep = 1;
			m_fNowDownStep = 1f;
		}
		m_bCompletePath = true;
	}

	/// <summary>A failed download is reported, and confirming starts the patch again.</summary>
	void ShowRetryPopup(string strError)
	{
		Debug.LogError("GamePathManager: " + strError);

		OKPopup popup = SystemCommonPopupManager.Instance.GetPopup<OKPopup>();
		popup.Show(delegate { RunPathMode(); }, GameDataManager.GetClass().GetText(29004), strError, string.Empty);
	}
}
