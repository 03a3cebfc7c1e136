using System.Collections.Generic;

/// <summary>
/// Editable mirror of MapSkillSlotEntry: the slot index and the skills it holds.
/// </summary>
[System.Serializable]
public class DevMapSkillSlotEntry {
	public int							key;
	public DevPbufSkillSlot				value;
};

/// <summary>
/// Editable mirror of PbufSkillSlot: skill tids in slot order, -1 for an empty position.
/// </summary>
[System.Serializable]
public class DevPbufSkillSlot {
	public List<int>					skills			= new List<int>();
};
