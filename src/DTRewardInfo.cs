using System;

/// <summary>
/// A reward in the common form other reward rows convert to: a category, an id and a count.
/// The id and count are set and read as plain values and kept encoded.
/// </summary>
[Serializable]
public class DTRewardInfo
{
	public the_nine_define.E_CATEGORY_TYPE m_CategoryType;
	public int _RewardItemTid;
	public int _RewardItemCount;

	public int RewardItemTid
	{
		get			{ return Base64.SecureInt(_RewardItemTid); }
		set			{ _RewardItemTid = Base64.SecureInt(value); }
	}

	public int RewardItemCount
	{
		get			{ return Base64.SecureInt(_RewardItemCount); }
		set			{ _RewardItemCount = Base64.SecureInt(value); }
	}
}
