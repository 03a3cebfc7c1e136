using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The waves of one area of a raid wave group, in table order.
/// </summary>
public class RaidBattleWaveAreaInfo
{
	public int _nAreaIndex;
	public List<DTRaidBattleWaveInfo> m_listDTRaidBattleWaveInfos = new List<DTRaidBattleWaveInfo>();

	public int nAreaIndex
	{
		get			{ return Base64.SecureInt(_nAreaIndex); }
	}
}
