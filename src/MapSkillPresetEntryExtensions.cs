using System.Text;
using the_nine_messages_game_skill;

public static class MapSkillPresetEntryExtensions
{
	/// <summary>
	/// True when both presets have the same type and every slot holds the same skills in the same
	/// order. Slots are matched by key, so their order in the list does not matter; a missing slot
	/// counts as an empty one.
	/// </summary>
	public static bool CompareData(this MapSkillPresetEntry entry, MapSkillPresetEntry other)
	{
		if (entry == null || other == null)
			return entry == other;

		if (entry.key != other.key)
			return false;

		return ContainsSameSlots(entry.value, other.value) && ContainsSameSlots(other.value, entry.value);
	}

	/// <summary>
	/// The preset as text for the log, e.g. "DEFAULT { 0:[101,102] 1:[] }".
	/// </summary>
	public static string ToStringEx(this MapSkillPresetEntry entry)
	{
		if (entry == null)
			return "null";

		StringBuilder sb = new StringBuilder();
		sb.Append(entry.key.ToString()).Append(" {");

		if (entry.value != null)
		{
			for (int i = 0; i < entry.value.map_skill_preset.Count; i++)
			{
				MapSkillSlotEntry slotEntry = entry.value.map_skill_preset[i];
				sb.Append(' ').Append(slotEntry.key).Append(":[");
				if (slotEntry.value != null)
					sb.Append(string.Join(",", slotEntry.value.skills));
				sb.Append(']');
			}
		}

		sb.Append(" }");
		return sb.ToString();
	}

	static bool ContainsSameSlots(PbufSkillPreset preset, PbufSkillPreset other)
	{
		if (preset == null)
			return true;

		for (int i = 0; i < preset.map_skill_preset.Count; i++)
		{
			MapSkillSlotEntry slotEntry = preset.map_skill_preset[i];
			MapSkillSlotEntry otherEntry = (other != null) ? other.map_skill_preset.Find((MapSkillSlotEntry e) => e.key == slotEntry.key) : null;

			int nCount = (slotEntry.value != null) ? slotEntry.value.skills.Count : 0;
			int nOtherCount = (otherEntry != null && otherEntry.value != null) ? otherEntry.value.skills.Count : 0;

			if (nCount != nOtherCount)
				return false;

			for (int j = 0; j < nCount; j++)
			{
				if (slotEntry.value.skills[j] != otherEntry.value.skills[j])
					return false;
			}
		}

		return true;
	}
}
