using System;

/// <summary>
/// Money table row: the money's type, its name and its icons in two sizes.
/// </summary>
[Serializable]
public class DTMoneyInfo
{
	public int _nTid;
	public the_nine_define.E_MONEY_TYPE m_moneyType;	// : GetDTMoneyInfoByType's key
	public int _nTidForName;
	public int _nIconAtlasId01;
	public string _strIconName01;
	public int _nIconAtlasId02;
	public string _strIconName02;

	public int nTid
	{
		get			{ return _nTid; }
	}

	public int nIconAtlasId01
	{
		get			{ return Base64.SecureInt(_nIconAtlasId01); }
	}

	public string strIconName01
	{
		get			{ return Base64.Decode(_strIconName01); }
	}

	public int nIconAtlasId02
	{
		get			{ return Base64.SecureInt(_nIconAtlasId02); }
	}

	public string strIconName02
	{
		get			{ return Base64.Decode(_strIconName02); }
	}

	public string GetName()
	{
		return GameDataManager.GetClass().GetText(Base64.SecureInt(_nTidForName));
	}
}
