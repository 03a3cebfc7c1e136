/// <summary>
/// Skill table row for one skill step. Values are kept encoded and read through the matching
/// property; the per-attack arrays (damage rates, fixed damages, buff tids) are parallel, one
/// entry per attack index.
/// </summary>
[System.Serializable]
public class DTSkillInfo : DTSkillbaseInfo
{
	public int												_nTid;
	public int												_nTidForName;				// : 이름 Text Tid
	public int												_nTidForDesc;				// : 설명 Text Tid

	public int												_nResTIdForSkillIconAtlas;	// : 아이콘 Atlas
	public string											_strSkillIconName;			// : 아이콘 이름

	public the_nine_define.E_SKILL_CONTROL_TYPE				m_controlType;				// : 조작 타입
	public the_nine_define.E_ATTRIBUTE_TYPE					m_attType;					// : 속성
	public the_nine_define.E_HIT_FX_TYPE					m_hitFxType;				// : 피격 이펙트 타입

	public int												_nEquipCost;				// : 장착 코스트
	public string											_fMaxCoolTime;				// : 재사용 대기 시간

	public string											_fCastTime;					// : 준비 동작 속도
	public string											_fActionTime;				// : 동작 속도
	public string											_fEndActionTime;			// : 마무리 동작 속도
	public string											_fSupperArmourRate;			// : 슈퍼아머 비율
	public string											_fStiffenTime;				// : 경직 시간

	public the_nine_define.E_SKILL_APPLY_TYPE				m_applyType;				// : 적용 타입
	public the_nine_define.E_SKILL_APPLY_CHECK_TARGET_TYPE	m_applyCheckTargetType;		// : 대상 검사 타입
	public string											_fApplyDistance;			// : 적용 거리
	public string											_fApplyDistanceWidth;		// : 적용 폭
	public int												_nApplyCount;				// : 최대 적용 대상 수

	public string[]											m_damageValueRates;			// : 공격별 데미지 비율
	public int[]											_fixedDamageValues;			// : 공격별 고정 데미지
	public int[]											_nBuffTids;					// : 공격별 버프 Tid
	public int												_nBuffTidForSelf;			// : 자신에게 거는 버프 Tid

	public the_nine_define.E_CC_TOKEN_TYPE					m_addDamageRateType;		// : 추가 데미지 대상 상태
	public string											_addDamageRateValue;		// : 추가 데미지 비율

	public the_nine_define.E_BULLET_TYPE					m_bulletType;				// : 발사체 타입
	public int										m_bulletSubType;			// : 발사체 폭발 타입
	public int										m_bulletMakeType;			// : 발사체 생성 위치 타입
	public string											_fBulletMakeRandomRange;	// : 생성 위치 랜덤 범위
	public string											_fBulletSpeed;
	public string											_fBulletLifeTime;
	public string											_fBulletHomingSpeed;
	public string											_fBulletUpTime;
	public string											_fBulletWaitTime;
	public string											_fBulletDownTime;

	public int nTid
	{
		get			{ return _nTid; }
	}

	public int nTidForName
	{
		get			{ return Base64.SecureInt(_nTidForName); }
	}

	public int nResTIdForSkillIconAtlas
	{
		get			{ return Base64.SecureInt(_nResTIdForSkillIconAtlas); }
	}

	public string strSkillIconName
	{
		get			{ return Base64.Decode(_strSkillIconName); }
	}

	public int nEquipCost
	{
		get			{ return Base64.SecureInt(_nEquipCost); }
	}

	public float fMaxCoolTime
	{
		get			{ return Base64.GetSecureFloat(_fMaxCoolTime); }
	}

	public float fCastTime
	{
		get			{ return Base64.GetSecureFloat(_fCastTime); }
	}

	public float fActionTime
	{
		get			{ return Base64.GetSecureFloat(_fActionTime); }
	}

	public float fEndActionTime
	{
		get			{ return Base64.GetSecureFloat(_fEndActionTime); }
	}

	public float fSupperArmourRate
	{
		get			{ return Base64.GetSecureFloat(_fSupperArmourRate); }
	}

	public float fStiffenTime
	{
		get			{ return Base64.GetSecureFloat(_fStiffenTime); }
	}

	public float fApplyDistance
	{
		get			{ return Base64.GetSecureFloat(_fApplyDistance); }
	}

	public float fApplyDistanceWidth
	{
		get			{ return Base64.GetSecureFloat(_fApplyDistanceWidth); }
	}

	public int nApplyCount
	{
		get			{ return Base64.SecureInt(_nApplyCount); }
	}

	public int nBuffTidForSelf
	{
		get			{ return Base64.SecureInt(_nBuffTidForSelf); }
	}

	public float addDamageRateValue
	{
		get			{ return Base64.GetSecureFloat(_addDamageRateValue); }
	}

	public float fBulletMakeRandomRange
	{
		get			{ return Base64.GetSecureFloat(_fBulletMakeRandomRange); }
	}

	public float fBulletSpeed
	{
		get			{ return Base64.GetSecureFloat(_fBulletSpeed); }
	}

	public float fBulletLifeTime
	{
		get			{ return Base64.GetSecureFloat(_fBulletLifeTime); }
	}

	public float fBulletHomingSpeed
	{
		get			{ return Base64.GetSecureFloat(_fBulletHomingSpeed); }
	}

	public float fBulletUpTime
	{
		get			{ return Base64.GetSecureFloat(_fBulletUpTime); }
	}

	public float fBulletWaitTime
	{
		get			{ return Base64.GetSecureFloat(_fBulletWaitTime); }
	}

	public float fBulletDownTime
	{
		get			{ return Base64.GetSecureFloat(_fBulletDownTime); }
	}

	public float GetdamageValueRates(int index)
	{
		return Base64.GetSecureFloat(m_damageValueRates[index]);
	}

	public int GetfixedDamageValues(int index)
	{
		return Base64.SecureInt(_fixedDamageValues[index]);
	}

	public int GetnBuffTids(int index)
	{
		return Base64.SecureInt(_nBuffTids[index]);
	}

	/// <summary>
	/// A zero buff tid ends the list, so the last buff is the entry before the first zero (or the
	/// final entry when there is no zero). -1 when the first entry is already zero.
	/// </summary>
	public int GetLastBuffIndex()
	{
		int nLastIndex = -1;

		for (int i = 0; i < _nBuffTids.Length; i++)
		{
			if (GetnBuffTids(i) == 0)
				break;

			nLastIndex = i;
		}

		return nLastIndex;
	}

	/// <summary>
	/// 0 when the skill has no buff.
	/// </summary>
	public int GetLastBuffTid()
	{
		int nLastIndex = GetLastBuffIndex();

		if (nLastIndex < 0)
			return 0;

		return GetnBuffTids(nLastIndex);
	}

	/// <summary>
	/// A hold skill grabs its target: one of its attack buffs carries the HOLD token.
	/// </summary>
	public bool CheckHoldSkill()
	{
		for (int i = 0; i < _nBuffTids.Length; i++)
		{
			int nBuffTid = GetnBuffTids(i);
			if (nBuffTid == 0)
				continue;

			DTBuffInfo dtBuffInfo = GameDataManager.GetClass().GetDTBuffInfo(nBuffTid);
			if (dtBuffInfo != null && dtBuffInfo.m_ccTokenType == the_nine_define.E_CC_TOKEN_TYPE.HOLD)
				return true;
		}

		return false;
	}

	public string GetName()
	{
		return GameDataManager.GetClass().GetText(nTidForName);
	}

	public string GetDesc()
	{
		return GameDataManager.GetClass().GetText(Base64.SecureInt(_nTidForDesc));
	}
}
