/*
 * Plays one looping background track at a time with volume fades, as a singleton that persists
 * across scene loads. Clips are cached by id in m_dicBgmClip, which LoadSoundAsset fills either
 * straight from Resources or after an asset bundle loads. PlayBgm only sets the clip and flags;
 * Update then moves the volume, fading out, swapping to m_nNextPlayBgmID at zero and fading back
 * in to 0.6. m_bEnableBGMSound controls audible playback by pausing and unpausing the same source.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class SoundBGMManager : MonoBehaviour
{

	private static SoundBGMManager s_Instance = null;

	public AudioSource m_BgmAudioSource;

	Dictionary<int, AudioClip> m_dicBgmClip = new Dictionary<int, AudioClip>();

	bool m_bNowBgmPlay = false;
	/// <summary>
	/// -1 means no current track; PlayBgm ignores a request for the id that is already current.
	/// </summary>
	int m_nNowPlayBgmID = -1;
	int m_nNextPlayBgmID = -1;

	/// <summary>
	/// While set, Update runs the fade state machine: with m_bVolumeDown it fades out and swaps
	/// clips, otherwise it fades in to 0.6 and then clears itself.
	/// </summary>
	bool m_bChangeing = false;

	bool m_bVolumeDown = false;

	public bool m_bEnableBGMSound = true;

	public bool m_bLoadComplete = false;

	/// <summary>
	/// Disabling pauses the music; re-enabling resumes the paused source for the current id.
	/// </summary>
	public void SetEnableBGMSound(bool bEnable)
	{
		// Asking for the setting already in place does nothing.
		if (m_bEnableBGMSound == bEnable)
		{
			return;
		}

		m_bEnableBGMSound = bEnable;

		if (!m_bEnableBGMSound)
		{
			StopBGM();
		}
		else
		{
			if (m_nNowPlayBgmID != -1)
			{
				m_BgmAudioSource.UnPause();
			}
		}
	}

	public void LoadSoundAsset()
	{
		if (MainGameManager.GetClass().m_bLocalResLoadMode == true)
		{
			LoadBgm();
		}
		else
		{
			// Loads the bundle named by the third BGM entry's resource and runs LoadBgm once the
			// bundle is ready; LoadBgm then reads each entry from its own bundle name.
			DTResourcesInfo dTResourcesInfo = GameDataManager.GetClass().GetDTResourcesInfo(GameDataManager.GetClass().m_listDTBgmSoundInfo[2].nResUid);

			StartCoroutine(AssetBundleManager.GetClass().LoadAssetBundle(dTResourcesInfo.StrAsserBundlName, false, true, LoadBgm));

		}
	}

	void LoadBgm()
	{
		if (MainGameManager.GetClass().m_bLocalResLoadMode == true)
		{
			for (int i = 0; i < GameDataManager.GetClass().m_listDTBgmSoundInfo.Count; i++)
			{
				DTSoundInfo dtSoundInfo = GameDataManager.GetClass().m_listDTBgmSoundInfo[i];
				DTResourcesInfo dtResInfo = GameDataManager.GetClass().GetDTResourcesInfo(dtSoundInfo.nResUid);
				if (dtResInfo != null)
				{
					// An id that is already cached, such as 1 from Awake, is not loaded again.
					if (m_dicBgmClip.ContainsKey(dtSoundInfo.nTid) == false)
					{
						string strPath = dtResInfo.StrPath + dtResInfo.StrFileName;

						m_dicBgmClip[dtSoundInfo.nTid] = Resources.Load(strPath) as AudioClip;
					}
				}
			}
		}
		else
		{
			for (int i = 0; i < GameDataManager.GetClass().m_listDTBgmSoundInfo.Count; i++)
			{

				DTSoundInfo dtSoundInfo = GameDataManager.GetClass().m_listDTBgmSoundInfo[i];
				DTResourcesInfo dtResInfo = GameDataManager.GetClass().GetDTResourcesInfo(dtSoundInfo.nResUid);

				if (dtResInfo != null)
				{

					if (m_dicBgmClip.ContainsKey(dtSoundInfo.nTid) == false)
					{
						m_dicBgmClip[dtSoundInfo.nTid] = AssetBundleManager.GetClass().LoadObj(dtResInfo.StrAsserBundlName, dtResInfo.StrFileName) as AudioClip;
					}

				}
			}
		}
		m_bLoadComplete = true;
	}

	public void AddAudioComponet()
	{
		// The source starts silent with looping on; Update raises the volume after Play.
		m_BgmAudioSource = this.gameObject.AddComponent(typeof(AudioSource)) as AudioSource;
		m_BgmAudioSource.playOnAwake = false;
		m_BgmAudioSource.loop = true;
		m_BgmAudioSource.volume = 0.0f;
	}

	// Use this for initialization
	void Awake()
	{
		s_Instance = this;
		DontDestroyOnLoad(this);

		m_dicBgmClip[1] = Resources.Load("BaseSound/Bgm/Bgm_Title") as AudioClip;

	}


	public static SoundBGMManager GetClass()
	{
		if (s_Instance == null)
		{
			s_Instance = FindObjectOfType(typeof(SoundBGMManager)) as SoundBGMManager;
		}

		if (s_Instance == null)
		{
			GameObject NewObject = new GameObject("SoundBGMManager");
			s_Instance = NewObject.AddComponent(typeof(SoundBGMManager)) as SoundBGMManager;
		}

		// Requesting the BGM manager also makes sure the sound-effect manager exists.
		SoundFXManager.GetClass();

		return s_Instance;
	}

	public void PlayBgm(int nBGM_ID)
	{
		if (m_dicBgmClip == null)
		{
			return;
		}

		if (m_nNowPlayBgmID == nBGM_ID)
		{
			return;
		}

		if (m_BgmAudioSource == null)
		{
			AddAudioComponet();
		}

		if (m_dicBgmClip.ContainsKey(nBGM_ID) == false)
		{
			return;
		}

		// With music disabled, the requested clip is still set and started at zero volume and then
		// paused, so SetEnableBGMSound(true) can resume it with UnPause.
		if (m_bEnableBGMSound == false)
		{
			if (m_nNowPlayBgmID != nBGM_ID)
			{
				m_nNowPlayBgmID = nBGM_ID;
				m_BgmAudioSource.clip = m_dicBgmClip[m_nNowPlayBgmID];
				m_BgmAudioSource.loop = true;
				m_BgmAudioSource.volume = 0;
				m_BgmAudioSource.Play();
				m_bNowBgmPlay = true;
				m_bVolumeDown = false;
				m_bChangeing = true;
			}

			StopBGM();
			return;
		}

		// A track that is already playing is not cut: the new id is queued and Update fades out
		// before swapping. When nothing is playing, the clip starts at once at volume 0 and fades
		// in.
		if (m_BgmAudioSource.isPlaying)
		{
			if (m_nNowPlayBgmID == nBGM_ID)
			{
				return;
			}

			m_nNextPlayBgmID = nBGM_ID;

			m_bChangeing = true;

			m_bVolumeDown = true;

		}
		else
		{
			m_nNowPlayBgmID = nBGM_ID;
			m_BgmAudioSource.clip = m_dicBgmClip[m_nNowPlayBgmID];
			m_BgmAudioSource.loop = true;
			m_BgmAudioSource.volume = 0;
			m_BgmAudioSource.Play();
			m_bNowBgmPlay = true;
			m_bVolumeDown = false;
			m_bChangeing = true;
		}


	}

	public void StopBGM()
	{
		if (m_BgmAudioSource == null)
		{
			return;
		}

		if (m_BgmAudioSource.isPlaying)
		{
			m_BgmAudioSource.Pause();
		}
	}

	public void StopFadeBGM()
	{
		if (m_BgmAudioSource == null)
		{
			return;
		}

		m_bChangeing = false;
		m_bVolumeDown = true;

		// Forgets the current id so the same track can be requested again; the source keeps
		// running silently after the fade. A later PlayBgm then takes the queued path, and because
		// the volume is already 0, the next Update swaps clips at once and fades in.
		m_nNowPlayBgmID = -1;
	}

	public void RePlayBgm()
	{
		if (m_bNowBgmPlay == true)
		{
			m_BgmAudioSource.Play();
		}
		else
		{
			PlayBgm(0);
		}
	}



	void Update()
	{
		if (m_bChangeing)
		{
			// Volume moves 0.5 per second, so a fade between the 0.6 ceiling and silence takes 1.2
			// seconds; at 60 fps each frame changes it by about 0.0083.
			float fValue = Time.deltaTime * 0.5f;
			if (m_bVolumeDown)
			{
				m_BgmAudioSource.volume -= fValue;
				if (m_BgmAudioSource.volume <= 0)
				{
					m_bVolumeDown = false;
					m_BgmAudioSource.volume = 0;

					// Clips are swapped only at zero volume. m_bChangeing stays set with
					// m_bVolumeDown cleared, so the frames that follow fade the new clip in.
					m_nNowPlayBgmID = m_nNextPlayBgmID;
					m_BgmAudioSource.Stop();
					m_BgmAudioSource.clip = m_dicBgmClip[m_nNowPlayBgmID];
					m_BgmAudioSource.Play();
					m_bNowBgmPlay = true;

				}
			}
			else
			{
				m_BgmAudioSource.volume += fValue;
				if (m_BgmAudioSource.volume >= 0.6f)
				{
					m_BgmAudioSource.volume = 0.6f;
					m_bChangeing = false;
					m_bVolumeDown = false;
				}
			}

		}
		else
		{
			// Fade-out with no queued track, as started by StopFadeBGM; the volume stops at 0 and
			// the clip is left in place.
			float fValue = Time.deltaTime * 0.5f;
			if (m_bVolumeDown)
			{
				m_BgmAudioSource.volume -= fValue;
				if (m_BgmAudioSource.volume <= 0)
				{
					m_bVolumeDown = false;
					m_BgmAudioSource.volume = 0;

					m_bNowBgmPlay = true;
				}
			}
		}



	}

	public void SetBgmVolume(float fVolume)
	{
		if (m_BgmAudioSource != null)
		{
			m_BgmAudioSource.volume = fVolume;
		}
	}

	public int GetNowGameStateBGMID()
	{
		return 0;
	}


	public void PlayBgmNowGameState()
	{
		StartCoroutine(CourotinePlayBgmNowGameState());
	}

	IEnumerator CourotinePlayBgmNowGameState()
	{
		while (true)
		{
			// Polls every 0.1 seconds until the active scene reports build index -1, then plays
			// the id from GetNowGameStateBGMID, which is always 0.
			if (UnityEngine.SceneManagement.SceneManager.GetActiveScene().buildIndex == -1)
			{
				GetClass().PlayBgm(GetNowGameStateBGMID());
				break;
			}

			yield return new WaitForSeconds(0.1f);
		}
	}

	void OnApplicationPause(bool pause)
	{
		// Pauses again on application pause or resume events only while music is disabled; enabled
		// music is not touched here.
		if (m_bEnableBGMSound == false)
		{
			StopBGM();
		}
	}
}
