/*
 * Wraps one pooled effect slot. PlaySoundFX looks the clip up in SoundFXManager's table, adds an
 * AudioSource to the host GameObject on first use, and plays it, while GetNowPlay tells the
 * manager whether the slot is busy.
 */
using UnityEngine;

public class SoundFX : MonoBehaviour
{

	[HideInInspector]
	public AudioSource m_AudioSource = null;

	public int m_nFXIndex = -1;


	public void PlaySoundFX(int nFXIndex, bool bLoop = false)
	{
		if (SoundFXManager.GetClass().m_dicFxClip.ContainsKey(nFXIndex) == false)
		{
			return;
		}

		// Kept after playback ends; the manager pairs it with GetNowPlay when counting.
		m_nFXIndex = nFXIndex;

		if (m_AudioSource == null)
		{
			m_AudioSource = this.gameObject.AddComponent(typeof(AudioSource)) as AudioSource;
		}

		m_AudioSource.playOnAwake = false;

		m_AudioSource.clip = SoundFXManager.GetClass().m_dicFxClip[nFXIndex];
		m_AudioSource.loop = bLoop;
		m_AudioSource.Play();
		

	}

	public bool GetNowPlay()
	{
		if (m_AudioSource == null)
		{
			return false;
		}

		return m_AudioSource.isPlaying;
	}

	public void StopPlaySoundFx()
	{
		if (m_AudioSource != null)
		{
			m_AudioSource.Stop();
		}
	}
}
