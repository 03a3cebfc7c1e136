[System.Serializable]
public class DTBuffInfo
{
	/// <summary>
	/// The tid is stored plain; the other ints and the floats are encoded and read through their
	/// properties.
	/// </summary>
	public int											_nTid;
	public int											_nTidForName;
	public the_nine_define.E_SKILL_APPLY_TARGET_TYPE	m_buffApplyTarget;

	// Crowd-control token the buff applies, with its duration, tick and values.
	public the_nine_define.E_CC_TOKEN_TYPE				m_ccTokenType;
	public string										_fCcTokenDuration;
	public int											_nCcTokenBuffTick;
	public int											_nCcTokenValue;
	public string										_fCcTokenValue1;
	public string										_fCcTokenValue2;

	/// <summary>
	/// Three parallel arrays: entry i of each describes the same ability.
	/// </summary>
	public the_nine_define.E_ABILITY_TYPE[]			m_abilityTypes;
	public string[]										_fAbilityDurations;
	public string[]										_fAbilityValues;

	public int											_nResIdForItemIconAtlas;
	public string										_strIconName;
	public string										_strSmallIconName;
	public int											_nTidDesc;

	public float fCcTokenDuration
	{
		get			{ return Base64.GetSecureFloat(_fCcTokenDuration); }
	}

	public int nCcTokenBuffTick
	{
		get			{ return Base64.SecureInt(_nCcTokenBuffTick); }
	}

	public int nCcTokenValue
	{
		get			{ return Base64.SecureInt(_nCcTokenValue); }
	}

	public float fCcTokenValue1
	{
		get			{ return Base64.GetSecureFloat(_fCcTokenValue1); }
	}

	public float fCcTokenValue2
	{
		get			{ return Base64.GetSecureFloat(_fCcTokenValue2); }
	}

	public int nResIdForItemIconAtlas
	{
		get			{ return Base64.SecureInt(_nResIdForItemIconAtlas); }
	}

	public string strSmallIconName
	{
		get			{ return Base64.Decode(_strSmallIconName); }
	}

	/// <summary>
	/// Throws if index is outside the ability arrays.
	/// </summary>
	public float GetAbilityDuration(int index)
	{
		return Base64.GetSecureFloat(_fAbilityDurations[index]);
	}

	public float GetAbilityValue(int index)
	{
		return Base64.GetSecureFloat(_fAbilityValues[index]);
	}
}
