using UnityEngine;

/// <summary>
/// A light flash: enabling the component (Light_Particle_Trigger does it with each particle burst)
/// turns the light on, and after m_fFadeTime the light goes out and the component disables itself,
/// ready for the next burst.
/// </summary>
public class Light_Fade : MonoBehaviour
{
	public float	m_fFadeTime = 0.5f;		// 빛 유지 시간

	Light			m_light;
	float			m_fNowTime;

	void OnEnable()
	{
		if (m_light == null)
			m_light = GetComponent<Light>();

		m_fNowTime = 0.0f;

		if (m_light != null)
			m_light.enabled = true;
	}

	void Update()
	{
		m_fNowTime += Time.deltaTime;

		if (m_fNowTime >= m_fFadeTime)
		{
			if (m_light != null)
				m_light.enabled = false;

			enabled = false;
		}
	}
}
