using UnityEngine;

/// <summary>
/// Motion blur screen effect of the battle camera. Play runs it for a while and switches it off
/// when the time is up.
/// </summary>
public class CoolMotionBlur : MonoBehaviour
{
	float m_fRemainTime = 0.0f;

	/// <summary>
	/// Blurs for fTime seconds of unscaled time (the area events slow the game down meanwhile).
	/// </summary>
	public void Play(float fTime)
	{
		m_fRemainTime = fTime;
		enabled = true;
	}

	void Update()
	{
		if (m_fRemainTime <= 0.0f)
		{
			return;
		}

		m_fRemainTime -= Time.unscaledDeltaTime;
		if (m_fRemainTime <= 0.0f)
		{
			m_fRemainTime = 0.0f;
			enabled = false;
		}
	}
}
