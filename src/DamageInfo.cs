using UnityEngine;
using the_nine_define;

/// <summary>
/// One attack's damage figures, made by the attacker (Character.MakeDamageInfo) and applied by the
/// target. Positions are kept as plain floats so the record can be copied for real-time play.
/// </summary>
public class DamageInfo
{
	public Character			m_charOnwer = null;			// 공격자

	public E_HIT_FX_TYPE		m_hitFxType;				// 피격 이펙트 타입
	public E_ATTRIBUTE_TYPE		m_attrivuteType;			// 속성
	public uint					m_nAtk;						// 공격력
	public float				m_fAttributeAtkRate;		// 속성 공격 비율(%)
	public float				m_fSkillDamageRate;			// 스킬 데미지 비율(%)
	public float				m_fAddSkillDamageRate;		// 추가 스킬 데미지 비율(%)
	public int					m_nFixedDamageValue;		// 고정 데미지
	public float				m_fCriticalRate;			// 크리티컬 확률(1~10000)
	public float				m_fCriticalAddDamageRate;	// 크리티컬 추가 데미지(%)
	public float				m_fEndAddDamageRate;		// 최종 추가 데미지(%)
	public bool					m_bCriticalActive;			// 크리티컬 발생
	public float				m_fStiffenTime;				// 경직 시간

	// 공격 위치
	public float				m_posBaseX;
	public float				m_posBaseY;
	public float				m_posBaseZ;

	// 공격 방향
	public float				m_posBaseForwardX;
	public float				m_posBaseForwardY;
	public float				m_posBaseForwardZ;

	public int					m_nSkillTid;				// 스킬 tid
	public int					m_nSkillAtkIndex;			// 공격 인덱스

	/// <summary>
	/// Copies every figure of info into this record, all but the attacker: the copy is what goes
	/// over the network, where the other side fills in its own character.
	/// </summary>
	public void SetDataForRealTime(DamageInfo info)
	{
		if (info == null)
			return;

		m_hitFxType = info.m_hitFxType;
		m_attrivuteType = info.m_attrivuteType;
		m_nAtk = info.m_nAtk;
		m_fAttributeAtkRate = info.m_fAttributeAtkRate;
		m_fSkillDamageRate = info.m_fSkillDamageRate;
		m_fAddSkillDamageRate = info.m_fAddSkillDamageRate;
		m_nFixedDamageValue = info.m_nFixedDamageValue;
		m_fCriticalRate = info.m_fCriticalRate;
		m_fCriticalAddDamageRate = info.m_fCriticalAddDamageRate;
		m_fEndAddDamageRate = info.m_fEndAddDamageRate;
		m_bCriticalActive = info.m_bCriticalActive;
		m_fStiffenTime = info.m_fStiffenTime;

		m_posBaseX = info.m_posBaseX;
		m_posBaseY = info.m_posBaseY;
		m_posBaseZ = info.m_posBaseZ;

		m_posBaseForwardX = info.m_posBaseForwardX;
		m_posBaseForwardY = info.m_posBaseForwardY;
		m_posBaseForwardZ = info.m_posBaseForwardZ;

		m_nSkillTid = info.m_nSkillTid;
		m_nSkillAtkIndex = info.m_nSkillAtkIndex;

		m_charOnwer = null;
	}
}
