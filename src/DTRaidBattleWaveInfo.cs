using System;

/// <summary>
/// One wave of a raid wave group's area: ten monster slots, each with its spawn position index.
/// </summary>
[Serializable]
public class DTRaidBattleWaveInfo
{
	public int _nTid;
	public int _nGroupTid;
	public int _nAreaNum;
	public int _nWaveNum;
	public int[] m_BattleWaveStateMobTids = new int[10];	// : encoded wave monster ids
	public int[] m_CreatePosIndex = new int[10];			// : encoded spawn position indexes

	public int nWaveNum
	{
		get			{ return Base64.SecureInt(_nWaveNum); }
	}

	public int GetBattleWaveStateMobTids(int index)
	{
		return Base64.SecureInt(m_BattleWaveStateMobTids[index]);
	}

	public int GetCreatePosIndex(int index)
	{
		return Base64.SecureInt(m_CreatePosIndex[index]);
	}
}
