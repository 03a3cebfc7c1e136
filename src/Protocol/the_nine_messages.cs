namespace the_nine_messages
{
	/// <summary>
	/// What kind of thing a reward is.
	/// </summary>
	public enum RewardCategoryType
	{
		DT_ITEM_CATEGORY_NONE = 0,
	}
}
