using System;

/// <summary>
/// Package box item row: its icon, name and description.
/// </summary>
[Serializable]
public class DTPackageItemBoxInfo
{
	public int _nTid;
	public int _itemIconAtlas;
	public string _itemIconNameId;
	public int _nameId;
	public int _desId;
}
