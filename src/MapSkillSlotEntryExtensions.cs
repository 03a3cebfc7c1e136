using the_nine_messages_game_skill;

public static class MapSkillSlotEntryExtensions
{
	/// <summary>
	/// A slot is active while it holds at least one skill; -1 positions are empty.
	/// </summary>
	public static bool CheckActive(this MapSkillSlotEntry slotEntry)
	{
		if (slotEntry == null || slotEntry.value == null)
			return false;

		return slotEntry.value.skills.Exists((int tid) => tid != -1);
	}
}
