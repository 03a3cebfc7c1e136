using System;

/// <summary>
/// Equipment set row: the set's name and the bonus percentage a full set adds.
/// </summary>
[Serializable]
public class DTSetItemInfo
{
	public int _nTid;
	public int _nSetNameTid;
	public int _nSetMaxEquipBonus;

	public int nTid
	{
		get			{ return _nTid; }
	}

	public int nSetMaxEquipBonus
	{
		get			{ return Base64.SecureInt(_nSetMaxEquipBonus); }
	}

	public string GetName()
	{
		return GameDataManager.GetClass().GetText(Base64.SecureInt(_nSetNameTid));
	}
}
