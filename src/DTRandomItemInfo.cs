using System;

/// <summary>
/// Random item box (gacha) row: its name, gacha type, box and icon.
/// </summary>
[Serializable]
public class DTRandomItemInfo
{
	public int _nTid;
	public int _nTidForName;
	public the_nine_define.E_GACHA_TYPE m_gachaType;
	public int _nRandomItemBoxTid;
	public int _nResIDForItemIconAtlas;
	public string _strIconName;
	public int _nTidForDes;

	public int nTid
	{
		get			{ return _nTid; }
	}

	public int nResIDForItemIconAtlas
	{
		get			{ return Base64.SecureInt(_nResIDForItemIconAtlas); }
	}

	public string strIconName
	{
		get			{ return Base64.Decode(_strIconName); }
	}

	public string GetItemName()
	{
		return GameDataManager.GetClass().GetText(Base64.SecureInt(_nTidForName));
	}
}
