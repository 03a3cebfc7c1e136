/*
 * Holds one ability type's display data as serialized fields, and each field is read through a
 * property that passes the stored value through a Base64 helper, so callers should use the
 * properties and not the raw fields. GetDesc1 and GetDesc2 pass the two text ids to
 * GameDataManager's text lookup.
 */
using UnityEngine;

[System.Serializable]
public class DTAbilityTextInfo
{
	public the_nine_define.E_ABILITY_TYPE	m_abilityType;

	public int								_nTidForDec1;
	public int								_nTidForDec2;

	public int								_nResIdForItemIconAtlas;

	public string							_strIconName;
	
	/// <summary>
	/// Stored as a string even though nLimitValue returns a float, because the conversion is done
	/// by Base64.GetSecureFloat on every read. _nShowUIValue works the same way.
	/// </summary>
	public string							_nLimitValue;
	
	public int								_nShowUIPointEnable;
	public string							_nShowUIValue;

	public int nTidForDec1
	{
		get			{ return Base64.SecureInt(_nTidForDec1); }
	}

	public int nTidForDec2
	{
		get			{ return Base64.SecureInt(_nTidForDec2); }
	}

	public int nResIdForItemIconAtlas
	{
		get			{ return Base64.SecureInt(_nResIdForItemIconAtlas); }
	}

	public string strIconName
	{
		get			{ return Base64.Decode(_strIconName); }
	}
	
	public float nLimitValue
	{
		get			{ return Base64.GetSecureFloat(_nLimitValue); }
	}
	
	public int nShowUIPointEnable
	{
		get			{ return Base64.SecureInt(_nShowUIPointEnable); }
	}
	
	public float nShowUIValue
	{
		get			{ return Base64.GetSecureFloat(_nShowUIValue); }
	}

	public string GetDesc1()
	{
		return GameDataManager.GetClass().GetText(nTidForDec1);
	}

	public string GetDesc2()
	{
		return GameDataManager.GetClass().GetText(nTidForDec2);
	}
}
