using System;

/// <summary>
/// Monster table row. Ids and stats are kept encoded and read back through the properties.
/// </summary>
[Serializable]
public class DTMonsterInfo
{
	public int _nTid;
	public int _nTidForName;
	public int _nLevel;
	public the_nine_define.E_ATTRIBUTE_TYPE m_weakAttribute;	// : 약점 속성

	public int _nAtk;
	public int _nDef;
	public long _lHp;
	public string _fMoveSpeed;
	public string _fAtkSpeed;
	public string _fCriticalRate;
	public string _fCriticalAddDamageRate;

	public the_nine_define.E_MOB_ARMOUR_TYPE m_mobArmourType;
	public int _nAIUid;

	/// <summary>
	/// Always ten encoded slots, empty ones included.
	/// </summary>
	public int[] m_skillTids;

	public string _fFireAtkAddRate;
	public string _fWaterAtkAddRate;
	public string _fThunderAtkAddRate;
	public string _fFireDefAddRate;
	public string _fWaterDefAddRate;
	public string _fThunderDefAddRate;

	public int _nMobResTid;
	public int _nIconAtlasResTid;
	public string _strIconName;
	public int _nTidDes;
	public int _nDropExp;
	public int _nDropGold;

	public int nTid
	{
		get			{ return _nTid; }
	}

	public int nTidForName
	{
		get			{ return Base64.SecureInt(_nTidForName); }
	}

	public int nMobResTid
	{
		get			{ return Base64.SecureInt(_nMobResTid); }
	}

	public string GetName()
	{
		return GameDataManager.GetClass().GetText(nTidForName);
	}
}
