using System.Collections.Generic;

[System.Serializable]
public class DTJewelInfo
{
	/// <summary>
	/// The tid is stored plain; the other ints, the strings and the option value are encoded and
	/// read through their properties.
	/// </summary>
	public int								_nTid;
	public int								_nTidForName;
	public the_nine_define.E_BOJU_TYPE		m_jewelType;		// slot type the jewel fits
	public the_nine_define.E_ITEM_GRADE		m_jewelGrade;
	public int								_nResTIdForIconAtlas;
	public string							_strIconName;

	// Main option: the ability the jewel always raises and by how much.
	public the_nine_define.E_ABILITY_TYPE	m_mainOptionAbilityType;
	public string							_fMainOptionValue;

	public int nTid
	{
		get			{ return _nTid; }
	}

	public int nTidForName
	{
		get			{ return Base64.SecureInt(_nTidForName); }
	}

	public int nResTIdForIconAtlas
	{
		get			{ return Base64.SecureInt(_nResTIdForIconAtlas); }
	}

	public string strIconName
	{
		get			{ return Base64.Decode(_strIconName); }
	}

	public string GetItemName()
	{
		return GameDataManager.GetClass().GetText(nTidForName);
	}

	/// <summary>
	/// The main option as (ability name, value with its unit): GameDataManager.GetAbilityOption.
	/// </summary>
	public KeyValuePair<string, string> MainOptionString()
	{
		return GameDataManager.GetClass().GetAbilityOption(m_mainOptionAbilityType, Base64.GetSecureFloat(_fMainOptionValue));
	}

	/// <summary>
	/// The main option on one line: GameDataManager.GetAbilityOptionString.
	/// </summary>
	public string GetMainOptionString()
	{
		return GameDataManager.GetClass().GetAbilityOptionString(m_mainOptionAbilityType, Base64.GetSecureFloat(_fMainOptionValue));
	}
}
