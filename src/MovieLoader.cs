using System;
using System.Collections;
using UnityEngine;

/// <summary>
/// The movie that plays on the title while the patch downloads; the title ends it when the patch or
/// the login moves on.
/// </summary>
public class MovieLoader : MonoBehaviour
{
	/// <summary>Seconds the movie takes to fade out when it is ended.</summary>
	[SerializeField] float m_fFadeTime = 0.5f;

	bool m_bEnd = false;

	/// <summary>
	/// Ends the movie: it fades out, its object goes, then onEnd runs. A call while it is already
	/// ending does nothing.
	/// </summary>
	public void MovieEnd(Action onEnd)
	{
		if (m_bEnd)
			return;
		m_bEnd = true;

		StartCoroutine(FadeOut(onEnd));
	}

	IEnumerator FadeOut(Action onEnd)
	{
		UIPanel panel = GetComponent<UIPanel>();
		float fTime = 0f;
		while (fTime < m_fFadeTime)
		{
			fTime += Time.deltaTime;
			if (panel != null)
				panel.alpha = 1f - Mathf.Clamp01(fTime / m_fFadeTime);
			yield return null;
		}

		Destroy(gameObject);

		if (onEnd != null)
			onEnd();
	}
}
