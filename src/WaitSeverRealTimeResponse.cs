using UnityEngine;

/// <summary>
/// Blocks input while a request of the running game waits for its reply. The turning mark appears
/// only when the reply takes longer than m_fShowDelay, so quick replies do not flash it.
/// </summary>
public class WaitSeverRealTimeResponse : SystemCommonPopupBase
{
	public UISprite spr_wait;

	[SerializeField] float m_fShowDelay = 0.5f;
	[SerializeField] float m_fTurnSpeed = 360f;

	float m_fWaitTime;

	void OnEnable()
	{
		m_fWaitTime = 0f;
		if (spr_wait != null)
			spr_wait.gameObject.SetActive(false);
	}

	void Update()
	{
		m_fWaitTime += Time.unscaledDeltaTime;
		if (m_fWaitTime < m_fShowDelay)
			return;

		if (!spr_wait.gameObject.activeSelf)
			spr_wait.gameObject.SetActive(true);

		spr_wait.transform.Rotate(0f, 0f, -m_fTurnSpeed * Time.unscaledDeltaTime);
	}
}
