using UnityEngine;

/// <summary>
/// Open field quest walk: while playing, the owner is sent toward the quest's goal each time it
/// stands idle, until the quest is complete.
/// </summary>
public class OpenFieldQuestAutoController : MonoBehaviour
{
	public Character characerOwner;
	public bool bPlay = false;

	public int m_nQuestTid = -1;

	// Seconds between checks.
	public float m_fCheckGap = 1.0f;

	float m_fNowTime = 0.0f;

	public void SetPlay(bool bAuto, int nQuestTid)
	{
		bPlay = bAuto;
		m_fNowTime = m_fCheckGap;

		if (bAuto)
		{
			m_nQuestTid = nQuestTid;
		}
	}

	void Update()
	{
		if (bPlay == false || characerOwner == null)
		{
			return;
		}

		m_fNowTime += Time.deltaTime;
		if (m_fNowTime < m_fCheckGap)
		{
			return;
		}
		m_fNowTime = 0.0f;

		if (m_nQuestTid <= 0 || MainGameManager.GetClass().GetQuestManager().IsCompleteQuest(m_nQuestTid))
		{
			bPlay = false;
			return;
		}

		// Fights and walks in progress are left alone.
		if (characerOwner.m_nowCharMotionState != E_CHAR_MOTION_STATE.IDEL)
		{
			return;
		}

		MainGameManager.GetClass().m_nHaveToGoOpenFieldQuestTid = m_nQuestTid;
		characerOwner.ExcuteOpenFieldQuestAction();
	}
}
