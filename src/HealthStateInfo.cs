using UnityEngine;
using the_nine_define;

/// <summary>
/// One crowd-control state on a character (stun, knockback, airborne, drag, hold, ...), with the
/// figures its motion reads. updateEx runs its timer: m_fStep goes from 0 to 1 over m_fLifeTime
/// and the state is flagged for removal at the end; a lifetime of -1 never ends by time (a hold
/// is ended by its release).
/// </summary>
public class HealthStateInfo
{
	public E_CC_TOKEN_TYPE	m_healthState;				// 상태 타입
	public float			m_fLifeTime;				// 유지 시간
	float					m_fNowTime;					// 경과 시간
	public float			m_fStep;					// 진행(0~1)
	public float			m_fTickTime;				// 틱 간격
	public int				m_nApplyValue;				// 적용 값
	public int				m_nSkillSlot = -1;			// 원인 스킬 슬롯
	public bool				m_bBoss = false;			// 보스가 건 상태
	public DamageInfo		m_damageInfo = null;

	public float			m_fSpeed;					// 이동 속도

	// 넉백
	public float			m_fKnockBackLenght;
	public float			m_KnockBackDirectionX;
	public float			m_KnockBackDirectionY;
	public float			m_KnockBackDirectionZ;

	// 당김
	public float			m_fDragLenght;
	public float			m_dragDirectionX;
	public float			m_dragDirectionY;
	public float			m_dragDirectionZ;

	// 에어본 (시작, 중간, 끝 베지어)
	public float			m_fAirboneHight;
	public float			m_fAirboneMiddleStepPlayTime;
	public float			m_fNowAirboneMiddleStepPlayTime;
	public float			m_fAirboneStayStep;
	public float			m_posAirboneStartX;
	public float			m_posAirboneStartY;
	public float			m_posAirboneStartZ;
	public float			m_posAirboneMiddleX;
	public float			m_posAirboneMiddleY;
	public float			m_posAirboneMiddleZ;
	public float			m_posAirboneEndX;
	public float			m_posAirboneEndY;
	public float			m_posAirboneEndZ;

	// 잡기
	public Transform		m_holdParent = null;

	public bool				m_bDestory = false;

	public void updateEx()
	{
		if (m_bDestory)
			return;

		if (m_fLifeTime == -1f)
			return;

		m_fNowTime += Time.deltaTime;

		// Example: lifetime 0.5 and 0.25 elapsed give step 0.5; at the end the step is 1 and the
		// state is flagged, so ProcHealthState removes it.
		if (m_fLifeTime > 0.0f)
			m_fStep = m_fNowTime / m_fLifeTime;
		else
			m_fStep = 1.0f;

		if (m_fNowTime >= m_fLifeTime)
		{
			m_fStep = 1.0f;
			m_bDestory = true;
		}
	}
}
