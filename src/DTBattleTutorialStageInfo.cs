using System.Collections.Generic;

/// <summary>
/// The battle tutorial stage: its monster waves and, per area, which character plays it and which
/// dialogue runs. Values are stored plain.
/// </summary>
[System.Serializable]
public class DTBattleTutorialStageInfo
{
	[System.Serializable]
	public class AREAINFO
	{
		public int			_nAreaNum;
		public int			_nAreaCharacterNum;
		public int			_nAreaDialogue;
	}

	public int					_nTid;
	public int					_nTidForName;
	public int					_nMonsterWaveInfo;
	public List<AREAINFO>		_listAreaInfo = new List<AREAINFO>();
}
