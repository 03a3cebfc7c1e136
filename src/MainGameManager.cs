using UnityEngine;

/// <summary>
/// The game's state across scenes. Created on first use and kept for the whole run.
/// </summary>
public partial class MainGameManager : MonoBehaviour
{
	static MainGameManager s_Instance = null;

	public E_SCENE_TYPE m_nowSceneType = E_SCENE_TYPE.LOGO;

	/// <summary>
	/// Resources come from the Resources folder instead of downloaded asset bundles.
	/// </summary>
	public bool m_bLocalResLoadMode = true;
	public bool m_bTestMode = false;

	void Awake()
	{
		s_Instance = this;
		DontDestroyOnLoad(gameObject);

		// The text table has one element per language; this picks the device's.
		GameDataManager.GetClass().m_strNowLangage = GetLanguageCode(Application.systemLanguage);
	}

	void OnDestroy()
	{
		s_Instance = null;
	}

	public static MainGameManager GetClass()
	{
		if (s_Instance == null)
		{
			s_Instance = FindObjectOfType(typeof(MainGameManager)) as MainGameManager;
		}

		if (s_Instance == null)
		{
			GameObject go = new GameObject("MainGameManager");
			s_Instance = go.AddComponent(typeof(MainGameManager)) as MainGameManager;
		}

		return s_Instance;
	}

	static string GetLanguageCode(SystemLanguage language)
	{
		switch (language)
		{
			case SystemLanguage.Korean:
				return "kr";
			case SystemLanguage.Thai:
				return "ta";
		}
		return "en";
	}
}
