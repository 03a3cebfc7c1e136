/*
 * Plays short sound effects through a fixed pool of 30 SoundFX slots, all created in Awake on one
 * child GameObject and kept across scene loads. Clips are cached by id in m_dicFxClip, filled from
 * Resources or from asset bundles through LoadSoundAsset. PlayFx checks the enable flag, the clip
 * and the duplicate rule, then hands the clip to the first idle slot. The stop methods and the
 * counters scan the same pool.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class SoundFXManager : MonoBehaviour
{

	private static SoundFXManager s_Instance = null;

	public AudioSource m_AudioSource;
	public Dictionary<int, AudioClip> m_dicFxClip = new Dictionary<int, AudioClip>();

	public List<SoundFX> m_NowPlayList = new List<SoundFX>();

	private GameObject m_objSoundFx;

	/// <summary>
	/// Only controls new PlayFx calls; effects already playing keep going.
	/// </summary>
	public bool m_bEnableFx = true;

	/// <summary>
	/// Pool size. When every slot is busy, a new effect is dropped rather than cutting off one that
	/// is playing.
	/// </summary>
	int m_nMaxPlayCount = 30;

	public bool m_bLoadComplete = false;

	public void SetEnableFx(bool _bEnable)
	{
		m_bEnableFx = _bEnable;
	}

	public void LoadSoundAsset()
	{
		if (MainGameManager.GetClass().m_bLocalResLoadMode == true)
		{
			LoadFx();
			return;
		}

		// In bundle mode the first effect entry names the bundle to load, and LoadFx runs as the
		// completion callback.
		DTResourcesInfo ResInfo = GameDataManager.GetClass().GetDTResourcesInfo(GameDataManager.GetClass().m_listDTFxSoundInfo[0].nResUid);
		StartCoroutine(AssetBundleManager.GetClass().LoadAssetBundle(ResInfo.StrAsserBundlName, false, true, LoadFx));
	}

	/// <summary>
	/// Does all of its loading before the single yield, so StartCoroutine finishes the work inside
	/// the call that starts it. Local mode overwrites cached ids while bundle mode keeps them.
	/// m_bLoadComplete is set either way, even when some entries have no resource info.
	/// </summary>
	public IEnumerator LoadFxForAsync()
	{
		if (MainGameManager.GetClass().m_bLocalResLoadMode == true)
		{
			for (int i = 0; i < GameDataManager.GetClass().m_listDTFxSoundInfo.Count; i++)
			{
				DTSoundInfo dtSoundInfo = GameDataManager.GetClass().m_listDTFxSoundInfo[i];
				DTResourcesInfo dtResInfo = GameDataManager.GetClass().GetDTResourcesInfo(dtSoundInfo.nResUid);
				if (dtResInfo != null)
				{
					string strPath = dtResInfo.StrPath + dtResInfo.StrFileName;

					m_dicFxClip[dtSoundInfo.nTid] = Resources.Load(strPath) as AudioClip;
				}

			}
		}
		else
		{
			for (int i = 0; i < GameDataManager.GetClass().m_listDTFxSoundInfo.Count; i++)
			{

				DTSoundInfo dtSoundInfo = GameDataManager.GetClass().m_listDTFxSoundInfo[i];
				DTResourcesInfo dtResInfo = GameDataManager.GetClass().GetDTResourcesInfo(dtSoundInfo.nResUid);

				if (dtResInfo != null)
				{

					if (m_dicFxClip.ContainsKey(dtSoundInfo.nTid) == false)
					{

												m_dicFxClip[dtSoundInfo.nTid] = AssetBundleManager.GetClass().LoadObj(dtResInfo.StrAsserBundlName, dtResInfo.StrFileName) as AudioClip;
					}

				}
			}
		}

		m_bLoadComplete = true;

		yield return null;
	}

	public void LoadFx()
	{
		StartCoroutine(LoadFxForAsync());
	}

	void LoadFxForDev()
	{
		for (int i = 0; i < GameDataManager.GetClass().m_listDTFxSoundInfo.Count; i++)
		{
			DTSoundInfo dtSoundInfo = GameDataManager.GetClass().m_listDTFxSoundInfo[i];
			DTResourcesInfo dtResInfo = GameDataManager.GetClass().GetDTResourcesInfo(dtSoundInfo.nResUid);
			if (dtResInfo != null)
			{
				string strPath = dtResInfo.StrPath + dtResInfo.StrFileName;

				m_dicFxClip[dtSoundInfo.nTid] = Resources.Load(strPath) as AudioClip;
			}
		}
	}

	void Awake()
	{
		s_Instance = this;

		DontDestroyOnLoad(this);

		m_objSoundFx = new GameObject("SoundFX");
		m_objSoundFx.transform.parent = this.transform;

		//준비
		for (int i = 0; i < m_nMaxPlayCount; i++)
		{
			// Every slot shares the m_objSoundFx GameObject, so each one adds its own AudioSource
			// to it on first play.
			SoundFX kSoundFX = m_objSoundFx.AddComponent(typeof(SoundFX)) as SoundFX;
			m_NowPlayList.Add(kSoundFX);
		}
	}

	public static SoundFXManager GetClass()
	{
		if (s_Instance == null)
		{
			s_Instance = FindObjectOfType(typeof(SoundFXManager)) as SoundFXManager;
		}

		if (s_Instance == null)
		{
			GameObject NewObject = new GameObject("SoundFXManager");
			s_Instance = NewObject.AddComponent(typeof(SoundFXManager)) as SoundFXManager;
		}

		return s_Instance;
	}

	public void PlayFx(int nFxIndex, bool bDuplicate = true, bool bLoop = false)
	{
		if (m_bEnableFx == false)
		{
			return;
		}

		if (m_dicFxClip.ContainsKey(nFxIndex) == false)
		{
			return;
		}

		// With bDuplicate false, the effect plays only when no slot is playing this id; otherwise
		// this check allows up to 50 copies at once.
		if (bDuplicate == false)
		{
			if (GetNowPlayingFxCount(nFxIndex) != 0)
			{
				return;
			}
		}
		else
		{
			if (GetNowPlayingFxCount(nFxIndex) >= 50)
			{
				return;
			}
		}


		SoundFX kSoundFX = GetFreeSoundFx();

		if (kSoundFX == null)
		{
			return;
		}

		kSoundFX.PlaySoundFX(nFxIndex, bLoop);
	}

	public void StopFx(int nFxIndex)
	{
		for (int i = 0; i < m_NowPlayList.Count; i++)
		{
			if (m_NowPlayList[i] != null)
			{
				// Matches the last id a slot was given, which stays after playback ends; stopping
				// an idle slot changes nothing.
				if (m_NowPlayList[i].m_nFXIndex == nFxIndex)
				{
					m_NowPlayList[i].StopPlaySoundFx();
				}
			}
		}
	}

	public void StopFxAll()
	{
		for (int i = 0; i < m_NowPlayList.Count; i++)
		{
			if (m_NowPlayList[i] != null)
			{
				m_NowPlayList[i].StopPlaySoundFx();
			}
		}
	}

	/// <summary>
	/// Stops only slots whose AudioSource loops, as set from PlayFx's bLoop.
	/// </summary>
	public void StopLoopFxAll()
	{
		for (int i = 0; i < m_NowPlayList.Count; i++)
		{
			if (m_NowPlayList[i] != null)
			{
				if (m_NowPlayList[i].m_AudioSource != null)
				{
					if (m_NowPlayList[i].m_AudioSource.loop)
					{
						m_NowPlayList[i].StopPlaySoundFx();
					}
				}
			}
		}
	}

	public int GetNowPlayingFxCount(int nFxIndex)
	{
		int nCount = 0;
		for (int i = 0; i < m_NowPlayList.Count; i++)
		{
			if (m_NowPlayList[i].GetNowPlay() == true)
			{
				if (m_NowPlayList[i].m_nFXIndex == nFxIndex)
				{
					nCount += 1;
				}
			}
		}
		return nCount;
	}

	public int GetNowTotalPlayingFxCount()
	{
		int nCount = 0;
		for (int i = 0; i < m_NowPlayList.Count; i++)
		{
			if (m_NowPlayList[i].GetNowPlay() == true)
			{
				nCount += 1;
			}
		}
		return nCount;
	}

	/// <summary>
	/// Returns the first slot that is not playing, or null when all 30 are busy. Slots never used
	/// count as idle, because GetNowPlay is false while they have no AudioSource.
	/// </summary>
	SoundFX GetFreeSoundFx()
	{
		for (int i = 0; i < m_NowPlayList.Count; i++)
		{
			if (m_NowPlayList[i].GetNowPlay() == false)
			{
				return m_NowPlayList[i];
			}
		}
		return null;
	}
}
