using System;

/// <summary>
/// Open field stage row: its scene, wave group, NPCs, zone name images and the stages its warps
/// lead to.
/// </summary>
[Serializable]
public class DTOpenFieldStage
{
	public int _nTid;
	public int _nFieldStageNameTextTid;
	public int _nResTidForScene;
	public int _nRaidBattleWaveGroupTid;
	public int[] m_npcTids;						// : 10 encoded NPC ids
	public int _nZoneNameResAtlasTid;
	public string[] m_zoneNameFileNames;		// : 10 encoded file names
	public int[] m_nWarpStageTids;				// : 3 encoded stage ids, 0 for an unused warp
	public int _nBgmTid;

	public int nTid
	{
		get			{ return _nTid; }
	}

	public int nRaidBattleWaveGroupTid
	{
		get			{ return Base64.SecureInt(_nRaidBattleWaveGroupTid); }
	}

	public int GetnWarpStageTids(int index)
	{
		return Base64.SecureInt(m_nWarpStageTids[index]);
	}
}
