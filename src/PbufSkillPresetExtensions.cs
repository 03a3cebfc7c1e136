using System.Collections.Generic;
using the_nine_messages_game_skill;

/// <summary>
/// Edits of a skill preset. A location is (slot key, position in that slot's skill list); -1 in a
/// skill list marks an empty position.
/// </summary>
public static class PbufSkillPresetExtensions
{
	/// <summary>
	/// Finds the first position holding skillTid. location is (-1, -1) when the preset lacks it.
	/// </summary>
	public static bool GetSkillLocation(this PbufSkillPreset preset, int skillTid, out KeyValuePair<int, int> location)
	{
		location = new KeyValuePair<int, int>(-1, -1);

		if (preset == null)
			return false;

		for (int i = 0; i < preset.map_skill_preset.Count; i++)
		{
			MapSkillSlotEntry slotEntry = preset.map_skill_preset[i];
			if (slotEntry.value == null)
				continue;

			int nIndex = slotEntry.value.skills.IndexOf(skillTid);
			if (nIndex != -1)
			{
				location = new KeyValuePair<int, int>(slotEntry.key, nIndex);
				return true;
			}
		}

		return false;
	}

	/// <summary>
	/// Takes skillTid out of every slot; the skills after it move up, so each slot stays packed.
	/// </summary>
	public static void RemoveSkill(this PbufSkillPreset preset, int skillTid)
	{
		if (preset == null)
			return;

		for (int i = 0; i < preset.map_skill_preset.Count; i++)
		{
			MapSkillSlotEntry slotEntry = preset.map_skill_preset[i];
			if (slotEntry.value != null)
				slotEntry.value.skills.RemoveAll((int tid) => tid == skillTid);
		}
	}

	/// <summary>
	/// Puts skillTid after the last skill of the slot: into its first empty (-1) position, or at
	/// the end. A slot missing from the preset is added.
	/// </summary>
	public static void AddSkillTail(this PbufSkillPreset preset, int slotIndex, int skillTid)
	{
		if (preset == null)
			return;

		PbufSkillSlot slot = GetOrAddSlot(preset, slotIndex);

		int nEmpty = slot.skills.IndexOf(-1);
		if (nEmpty != -1)
			slot.skills[nEmpty] = skillTid;
		else
			slot.skills.Add(skillTid);
	}

	/// <summary>
	/// Exchanges the positions of two skills in the preset; nothing changes unless both are in it.
	/// </summary>
	public static void SwapSkill(this PbufSkillPreset preset, int skillTid1, int skillTid2)
	{
		KeyValuePair<int, int> location1;
		KeyValuePair<int, int> location2;

		if (preset.GetSkillLocation(skillTid1, out location1) == false)
			return;
		if (preset.GetSkillLocation(skillTid2, out location2) == false)
			return;

		GetOrAddSlot(preset, location1.Key).skills[location1.Value] = skillTid2;
		GetOrAddSlot(preset, location2.Key).skills[location2.Value] = skillTid1;
	}

	/// <summary>
	/// Writes skillTid over the skill at location (slot key, position); the old skill leaves the
	/// preset. A position past the end of the slot adds the skill at the end.
	/// </summary>
	public static void ReplaceSkill(this PbufSkillPreset preset, KeyValuePair<int, int> location, int skillTid)
	{
		if (preset == null)
			return;

		PbufSkillSlot slot = GetOrAddSlot(preset, location.Key);

		if (location.Value >= 0 && location.Value < slot.skills.Count)
			slot.skills[location.Value] = skillTid;
		else
			slot.skills.Add(skillTid);
	}

	static PbufSkillSlot GetOrAddSlot(PbufSkillPreset preset, int slotIndex)
	{
		MapSkillSlotEntry slotEntry = preset.map_skill_preset.Find((MapSkillSlotEntry entry) => entry.key == slotIndex);

		if (slotEntry == null)
		{
			slotEntry = new MapSkillSlotEntry();
			slotEntry.key = slotIndex;
			preset.map_skill_preset.Add(slotEntry);
		}

		if (slotEntry.value == null)
			slotEntry.value = new PbufSkillSlot();

		return slotEntry.value;
	}
}
