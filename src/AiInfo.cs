/*
 * Runs one AI phase: it walks m_aiSubInfos in order and wraps to the first step flagged
 * m_bLoopStart. It ends the phase by raising m_bGoNext when owner HP falls under m_fLimitHpRate
 * percent. In random mode InitData picks one AiSubInfosEx set, and SetAiRandomModeState can swap
 * in that set's hit or miss list, saving the base position so it can resume. The controller sets
 * m_ownerChar, calls PlayAi on entry, calls UpdateEx each frame, and reads m_bGoNext.
 */
using UnityEngine;

/// <summary>
/// Tells which list of the chosen random set is active; NONE and COUNT are never assigned in this
/// class.
/// </summary>
public enum E_AI_RANDOM_MODE_STATE
{
	NONE = -1,
	BASE_AI = 0,
	HIT_AI = 1,
	MISS_AI = 2,

	COUNT,
}

[System.Serializable]
public class AiInfo {

	/// <summary>
	/// A percentage. For example, 30 ends the phase once HP is under 30% of max; 0 never triggers
	/// for non-negative HP.
	/// </summary>
	public float m_fLimitHpRate;

	public AiSubInfo[] m_aiSubInfos;//실행 순서 배열
	public AiSubInfo m_nowAiSubInfo;
	public Character m_ownerChar;

	public bool m_bGoNext;
	public bool m_bUseRandomMode;
	public int m_nNowRandomIndex;
	public E_AI_RANDOM_MODE_STATE m_nowAiRandomModeState;
	public AiSubInfosEx[] m_aiSubInfosExForRandom;

	int m_nLoopStartIndex;
	int m_nNowPlayIndex;
	/// <summary>
	/// Base-list position saved while a hit or miss list plays, and restored when it ends.
	/// </summary>
	int m_nNowPlayIndexBuffer;

	/// <summary>
	/// UpdateEx does nothing until InitData has run.
	/// </summary>
	bool m_bInitData;

	public AiInfo () 
	{
		m_aiSubInfos = new AiSubInfo[0];
		m_aiSubInfosExForRandom = new AiSubInfosEx[0];
	}
	

	public void PlayAi ()
	{
		InitData ();
	}

	/// <summary>
	/// Hit and miss reactions do not interrupt each other; leaving one needs bGoBaseAi. Example:
	/// base at index 2 when a hit arrives, so 2 is saved and the hit list plays from 0. On return,
	/// step 2 is restored and marked ended, so the next tick advances to 3. A set with no hit or
	/// miss list falls back to base.
	/// </summary>
	public void SetAiRandomModeState(E_AI_RANDOM_MODE_STATE state, bool bCheckEqual = true, bool bGoBaseAi = false)
	{
		if (!m_bUseRandomMode) return;
		if (bCheckEqual && m_nowAiRandomModeState == state) return;

		if (m_nowAiRandomModeState == E_AI_RANDOM_MODE_STATE.HIT_AI ||
			m_nowAiRandomModeState == E_AI_RANDOM_MODE_STATE.MISS_AI) 
		{
			if (!bGoBaseAi) return;
		}

		if (m_nowAiRandomModeState == E_AI_RANDOM_MODE_STATE.BASE_AI)
			m_nNowPlayIndexBuffer = m_nNowPlayIndex;

		m_bGoNext = false;
		m_nowAiSubInfo = null;
		m_nNowPlayIndex = 0;

		m_nowAiRandomModeState = state;

		switch (m_nowAiRandomModeState)
		{
		case E_AI_RANDOM_MODE_STATE.BASE_AI:
			m_aiSubInfos = m_aiSubInfosExForRandom[m_nNowRandomIndex].m_aiSubInfos;
			m_nNowPlayIndex = m_nNowPlayIndexBuffer;
			break;
		case E_AI_RANDOM_MODE_STATE.HIT_AI:
			if (m_aiSubInfosExForRandom[m_nNowRandomIndex].m_aiSubInfosForHit.Length > 0)
			{
				m_aiSubInfos = m_aiSubInfosExForRandom[m_nNowRandomIndex].m_aiSubInfosForHit;
			}
			else 
			{
				m_aiSubInfos = m_aiSubInfosExForRandom[m_nNowRandomIndex].m_aiSubInfos;
				m_nowAiRandomModeState = E_AI_RANDOM_MODE_STATE.BASE_AI;
				m_nNowPlayIndex = m_nNowPlayIndexBuffer;
			}
			break;
		case E_AI_RANDOM_MODE_STATE.MISS_AI:
			if (m_aiSubInfosExForRandom[m_nNowRandomIndex].m_aiSubInfosForMiss.Length > 0)
			{
				m_aiSubInfos = m_aiSubInfosExForRandom[m_nNowRandomIndex].m_aiSubInfosForMiss;
			}
			else 
			{
				m_aiSubInfos = m_aiSubInfosExForRandom[m_nNowRandomIndex].m_aiSubInfos;
				m_nowAiRandomModeState = E_AI_RANDOM_MODE_STATE.BASE_AI;
				m_nNowPlayIndex = m_nNowPlayIndexBuffer;
			}
			break;
		}

		// The loop-start search falls back to the first entry when the new list has no marked entry.
		m_nLoopStartIndex = 0;
		for (int i = 0; i < m_aiSubInfos.Length; i++)
		{
			if (m_aiSubInfos [i].m_bLoopStart)
			{
				m_nLoopStartIndex = i;
				break;
			}
		}

		if (m_nowAiRandomModeState == E_AI_RANDOM_MODE_STATE.BASE_AI)
		{
			m_nowAiSubInfo = m_aiSubInfos [m_nNowPlayIndex];
			m_aiSubInfos [m_nNowPlayIndex].m_bEndAi = true;
		}
		else m_nowAiSubInfo = null;
	}

	public void InitData ()
	{
		m_bInitData = true;

		m_bGoNext = false;
		m_nowAiSubInfo = null;
		m_nNowPlayIndex = 0;

		// ENEMY_AI owners always use random mode. Random.Range picks an int from 0 up to Length
		// minus 1, so the set array must not be empty.
		if (m_ownerChar.m_charType == E_CHAR_TYPE.ENEMY_AI)
		{
			m_bUseRandomMode = true;
		}

		if (m_bUseRandomMode)
		{
			m_nNowRandomIndex = Random.Range (0, m_aiSubInfosExForRandom.Length);
			m_nowAiRandomModeState = E_AI_RANDOM_MODE_STATE.BASE_AI;
			m_aiSubInfos = m_aiSubInfosExForRandom [m_nNowRandomIndex].m_aiSubInfos;
		}

		m_nLoopStartIndex = 0;
		for (int i = 0; i < m_aiSubInfos.Length; i++)
		{
			if (m_aiSubInfos [i].m_bLoopStart)
			{
				m_nLoopStartIndex = i;
				break;
			}
		}		
	}

	public void UpdateEx ()
	{
		if (!m_bInitData) return;
		if (m_bGoNext) return;

		if (m_nowAiSubInfo == null) 
		{
			GoNextStep ();
		}
		else 
		{
			if (m_nowAiSubInfo.m_bEndAi) 
			{
				// The division is done in double because HP is integral; for example, 250 over
				// 1000 gives 0.25.
				float rate = (float)(m_ownerChar.m_charStatus.m_lNowHp / (double)m_ownerChar.m_charStatus.m_lMaxHp);
				
				if (rate < m_fLimitHpRate * 0.01f) 
				{
					m_bGoNext = true;
					return;
				}

				switch (m_nowAiRandomModeState)
				{
				case E_AI_RANDOM_MODE_STATE.BASE_AI:
					GoNextStep ();
					break;
				case E_AI_RANDOM_MODE_STATE.HIT_AI:
					SetAiRandomModeState(E_AI_RANDOM_MODE_STATE.BASE_AI, false, true);
					break;
				case E_AI_RANDOM_MODE_STATE.MISS_AI:
					SetAiRandomModeState(E_AI_RANDOM_MODE_STATE.BASE_AI, false, true);
					break;
				}
			}
			else 
			{
				m_nowAiSubInfo.UpdateEx ();
			}
		}
	}

	public AiSubInfo GetAiSubInfo (int nIndex)
	{
		return m_aiSubInfos [nIndex];
	}

	public AiSubInfo GetNowAiSubInfo ()
	{
		return m_nowAiSubInfo;
	}

	/// <summary>
	/// With 4 steps and the loop start at 1, the order is 0,1,2,3,1,2,3. Open-field-other owners
	/// start at a random step instead of 0.
	/// </summary>
	public void GoNextStep ()
	{
		if (m_nowAiSubInfo == null) 
		{			
			if (m_ownerChar.m_charType == E_CHAR_TYPE.OPEN_FIELD_OTHER)
			{
				m_nNowPlayIndex = Random.Range (0, m_aiSubInfos.Length);
				SetNowAiSubInfo (m_aiSubInfos [m_nNowPlayIndex]);
			}
			else 
			{
				SetNowAiSubInfo (m_aiSubInfos [0]);
				m_nNowPlayIndex = 0;
			}
		}
		else 
		{		
			m_nNowPlayIndex++;
			if (m_nNowPlayIndex >= m_aiSubInfos.Length) 
			{
				m_nNowPlayIndex = m_nLoopStartIndex;

				if (m_bUseRandomMode)
				{
					// When a hit or miss list runs out, play returns to base, and the line below
					// then plays the saved base step again.
					if (m_nowAiRandomModeState == E_AI_RANDOM_MODE_STATE.HIT_AI ||
						m_nowAiRandomModeState == E_AI_RANDOM_MODE_STATE.MISS_AI)
					{
						SetAiRandomModeState(E_AI_RANDOM_MODE_STATE.BASE_AI, true, true);
					}
				}
			}

			SetNowAiSubInfo (m_aiSubInfos [m_nNowPlayIndex]);
		}
	}

	public void SetNowAiSubInfo (AiSubInfo info)
	{
		m_nowAiSubInfo = info;
		m_nowAiSubInfo.PlaySubAi ();
	}

	/// <summary>
	/// Called from AiController.ActiveCheckChaseArea; it affects only the active list, not the
	/// other lists in the random sets.
	/// </summary>
	public void ActiveCheckChaseArea (float fChaseRange, float fMoveRange, float fChaseRamdomMoveDelayTime)
	{
		for (int i = 0; i < m_aiSubInfos.Length; i++) 
		{
			m_aiSubInfos [i].m_bCheckChaseArea = true;
			m_aiSubInfos [i].m_fChaseRange = fChaseRange;
			m_aiSubInfos [i].m_fMoveRange = fMoveRange;
			m_aiSubInfos [i].m_fMaxStayTime = fChaseRamdomMoveDelayTime;
		}
	}
}
