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
	/// The main option as (ability name, value with its unit), from the ability text table. An
	/// ability with no text row gives an empty name and the bare value.
	/// </summary>
	public KeyValuePair<string, string> MainOptionString()
	{
		float fValue = Base64.GetSecureFloat(_fMainOptionValue);
		DTAbilityTextInfo textInfo = GameDataManager.GetClass().GetDTAbilityTextInfo(m_mainOptionAbilityType);
		if (textInfo == null)
			return new KeyValuePair<string, string>(string.Empty, UtilityEx.SetCountComma(fValue));

		return new KeyValuePair<string, string>(textInfo.GetDesc1(), UtilityEx.SetCountComma(fValue) + textInfo.GetDesc2());
	}

	/// <summary>
	/// The main option on one line: name, a space, then the value.
	/// </summary>
	public string GetMainOptionString()
	{
		KeyValuePair<string, string> option = MainOptionString();
		return string.Format("{0} {1}", option.Key, option.Value);
	}
}
