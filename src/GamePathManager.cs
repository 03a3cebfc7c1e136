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
/// The patch: which asset bundles the resource server holds, and their dependencies.
/// </summary>
public partial class GamePathManager : MonoBehaviour
{
	static GamePathManager s_Instance = null;

	public AssetBundleManifest m_assetBundleManifest = new AssetBundleManifest();

	Dictionary<string, PathInfoEx> m_dicPathInfo = new Dictionary<string, PathInfoEx>();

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
}
