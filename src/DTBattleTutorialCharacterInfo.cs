using System.Collections.Generic;

/// <summary>
/// The character the battle tutorial lends the player: job, level, equipment and the skills put
/// in each slot. Values are stored plain.
/// </summary>
[System.Serializable]
public class DTBattleTutorialCharacterInfo
{
	[System.Serializable]
	public class SLOTSKILLINFO
	{
		// Skill numbers for one slot; 0 marks an empty entry.
		public List<int>		_listSKillNumber = new List<int>();
	}

	public int									_nTid;
	public the_nine_define.E_CHAR_JOB_TYPE		_eJob;
	public int									_nLevel;
	public int									_nWeaponTid;
	public int									_nArmorTid;
	public int									_nWingTid;
	public List<SLOTSKILLINFO>					_listSlotSkills = new List<SLOTSKILLINFO>();
	public int									_nTipDesc;
}
