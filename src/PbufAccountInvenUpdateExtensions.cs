/// <summary>
/// Acquiring with one flag, updateNeed: the item also counts as new (new mark, quest counting),
/// and a high grade is announced, as the two-flag form does with both set.
/// </summary>
public static class PbufAccountInvenUpdateExtensions
{
	public static void AcquireEquipItem(this the_nine_messages_game.PbufAccountInven inven, the_nine_messages_game_item.PbufEquipItem equipItem, bool updateNeed)
	{
		inven.AcquireEquipItem(equipItem, updateNeed, true);
	}

	public static void AcquireJewelItem(this the_nine_messages_game.PbufAccountInven inven, the_nine_messages_game_item.PbufJewelItem jewelItem, bool updateNeed)
	{
		inven.AcquireJewelItem(jewelItem, updateNeed, true);
	}
}
