/// <summary>
/// Weapon blessing table row for one soul stone type and level, keyed by tid and grouped by type.
/// nNeedExpForLvUp is cumulative exp, so the exp of one level is the difference between two rows.
/// </summary>
[System.Serializable]
public class DTWeaponBlessingInfo
{
	public int									_nTid;					// : Tid (plain)
	public the_nine_define.E_SOULSTONE_TYPE		m_soulStoneType;		// : 영혼석 타입
	public int									_nTidForName;			// : 이름 Text Tid
	public int									_nLv;					// : 레벨
	public string								_fAbilityValue;			// : 능력치 값
	public int									_nNeedExpForLvUp;		// : 레벨업 누적 경험치

	public int nTidForName
	{
		get			{ return Base64.SecureInt(_nTidForName); }
	}

	public int nLv
	{
		get			{ return Base64.SecureInt(_nLv); }
	}

	public float fAbilityValue
	{
		get			{ return Base64.GetSecureFloat(_fAbilityValue); }
	}

	public int nNeedExpForLvUp
	{
		get			{ return Base64.SecureInt(_nNeedExpForLvUp); }
	}
}
