using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// Plays one FX id once, after the given delay in seconds, when the object starts.
/// </summary>
public class SoundFxPlayer : MonoBehaviour
{
	public int m_nFxSoundIndex = -1;

	public float m_fDelayTime = 0.0f;

	// Use this for initialization
	void Start()
	{
		StartCoroutine(PlayFxSound());
	}

	// Update is called once per frame
	void Update()
	{

	}

	IEnumerator PlayFxSound()
	{
		yield return new WaitForSeconds(m_fDelayTime);
		SoundFXManager.GetClass().PlayFx(m_nFxSoundIndex, true, false);
	}
}
