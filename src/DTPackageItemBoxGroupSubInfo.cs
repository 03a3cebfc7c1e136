using System;

/// <summary>
/// One reward slot of a package box: what kind of thing, which one and how many.
/// </summary>
[Serializable]
public class DTPackageItemBoxGroupSubInfo
{
	public the_nine_define.E_CATEGORY_TYPE m_categoryType;
	public int _nRewardItemTid;
	public int _nRewardItemCount;
}
