using UnityEngine;

/// <summary>
/// A full-screen fade drawn with fadeOutTexture: fadeOut darkens the screen over fadeSpeed
/// seconds and fadeIn clears it again. Made at run time with AddComponent.
/// </summary>
public class FadeInOutEx : MonoBehaviour
{
	public Texture2D fadeOutTexture;
	// Seconds a fade takes from clear to covered or back.
	public float fadeSpeed = 0.5f;
	// Starts covered and fades in as soon as the object starts.
	public bool fadeOnStart = true;
	// Keeps the object through a scene load, so a fade begun in one scene ends in the next.
	public bool sceneChange = true;

	// 0 is clear, 1 fully covered; m_nFadeDir is +1 while fading out, -1 while fading in.
	float m_fAlpha = 0.0f;
	int m_nFadeDir = 0;

	void Start()
	{
		if (sceneChange)
			DontDestroyOnLoad(gameObject);

		if (fadeOnStart)
		{
			m_fAlpha = 1.0f;
			fadeIn();
		}
	}

	void Update()
	{
		if (m_nFadeDir == 0)
			return;

		// Unscaled time, so a paused or slowed battle still finishes its fade.
		float fStep = (fadeSpeed > 0.0f) ? Time.unscaledDeltaTime / fadeSpeed : 1.0f;
		m_fAlpha = Mathf.Clamp01(m_fAlpha + m_nFadeDir * fStep);

		if ((m_nFadeDir > 0 && m_fAlpha >= 1.0f) || (m_nFadeDir < 0 && m_fAlpha <= 0.0f))
			m_nFadeDir = 0;
	}

	public void fadeIn()
	{
		m_nFadeDir = -1;
	}

	public void fadeOut()
	{
		m_nFadeDir = 1;
	}
}
