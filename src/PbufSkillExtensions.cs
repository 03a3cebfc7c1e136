using the_nine_messages_game_skill;
using the_nine_messages_game_item;

public static class PbufSkillExtensions
{
	/// <summary>
	/// The combat power the signed-in user's equipped skill books add to this skill: the books of
	/// the skill's series (seriesId is the skill tid) that are equipped.
	/// </summary>
	public static int GetSkillBookCombatPower(this PbufSkill skill)
	{
		int nCombatPower = 0;

		the_nine_messages_game.PbufAccountInven inven = MainGameManager.GetClass().NetUserInfoMine.Inven;
		if (inven == null)
			return nCombatPower;

		for (int i = 0; i < inven.inven_skillbook.Count; i++)
		{
			if (inven.inven_skillbook[i].equipped == false)
				continue;

			DTSkillbookInfo dtSkillBookInfo = GameDataManager.GetClass().GetDTSkillBookInfo(inven.inven_skillbook[i].tid);
			if (dtSkillBookInfo != null && dtSkillBookInfo.seriesId == skill.tid)
				nCombatPower += dtSkillBookInfo.m_nCombatPower;
		}

		return nCombatPower;
	}

	/// <summary>
	/// The slot the skill is equipped in for the preset, or -1 when it is in none.
	/// </summary>
	public static int GetContainedSlot(this PbufSkill skill, the_nine_define.E_SKILL_PRESET_TYPE presetType)
	{
		MapEquipSlotEntry slotEntry = skill.map_equip_slot.Find((MapEquipSlotEntry entry) => entry.key == presetType);

		if (slotEntry == null)
			return -1;

		return slotEntry.value;
	}
}
