/*
 * Loads three battle tables from CSV text and answers lookups against them. Ready items and wave
 * monsters are plain dictionaries keyed by tid. Wave rows are folded into a chapter → stage → area
 * → wave hierarchy, and the getters descend that hierarchy with nested linear scans, returning
 * null on any miss. The boss lookup joins the wave hierarchy with the wave-monster table and the
 * monster table, so it only finds something after both wave tables have been parsed.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using the_nine_define;
using System.IO;

public partial class GameDataManager : MonoBehaviour
{
    /// <summary>
    /// Keyed by tid. A duplicate tid makes Dictionary.Add throw ArgumentException, which stops the
    /// rest of the parse.
    /// </summary>
    public Dictionary<int, DTBattleReadyItemInfo> m_listDTBattleReadyItemInfo = new Dictionary<int, DTBattleReadyItemInfo>();
    /// <summary>
    /// Chapter tid maps to its stages. Each stage holds its areas, and each area holds its wave
    /// rows in file order.
    /// </summary>
    public Dictionary<int, List<BattleWaveInfoEx>> m_dicDTBattleWaveInfo = new Dictionary<int, List<BattleWaveInfoEx>>();
    /// <summary>
    /// Keyed by mob tid and read by GetDTBossMonsterInfo through GetDTBattleWaveMonsterInfo.
    /// </summary>
    private Dictionary<int, DTBattleWaveMonsterInfo> m_dicBattleWaveMonsterInfo = new Dictionary<int, DTBattleWaveMonsterInfo>();

    public void ParserDTBattleReadyItemInfo(object obj)
    {
        string strText = (string)obj;

        StringReader reader = new StringReader(strText);

        // 첫줄 스킵
        string lineText = reader.ReadLine();
        while ((lineText = reader.ReadLine()) != null)
        {
            var vecText = lineText.Split(',');
            DTBattleReadyItemInfo newInfo = new DTBattleReadyItemInfo();

            int index = 0;
            // Four columns in fixed order: tid, item type, ability type and ability value.
            newInfo._nTid = Value.GetInt(ref vecText[index++]);
            newInfo.m_eItemType = (E_BATTLE_READY_ITEM_TYPE)int.Parse(vecText[index++]);
            newInfo.m_eAbilityType = (E_ABILITY_TYPE)int.Parse(vecText[index++]);
            newInfo._fAbilityValue = Base64.SecureFloat(Value.GetFloat(ref vecText[index++]));

            m_listDTBattleReadyItemInfo.Add(newInfo._nTid, newInfo);
        }

        reader.Close();
    }

    public DTBattleReadyItemInfo GetDTBattleReadyItemInfo(int nTid)
    {
        DTBattleReadyItemInfo retInfo = null;

        if (m_listDTBattleReadyItemInfo.TryGetValue(nTid, out retInfo))
            return retInfo;

        return retInfo;
    }

	//=======================================================================================
	// 팀 레이드 ( AI 파티 ) 의 범위( 웨이브 정보 파서 )
	//=======================================================================================
	public void ParserDTBattleWaveInfo(object obj)
	{
		string strText = (string)obj;

		StringReader reader = new StringReader(strText);

		// 첫줄 스킵
		string lineText = reader.ReadLine();
		while ((lineText = reader.ReadLine()) != null)
		{
			var vecText = lineText.Split(',');

			int index = 0;

			DTBattleWaveInfo newInfo = new DTBattleWaveInfo();
			newInfo.m_nTID = Value.GetInt(ref vecText[index++], false);
			newInfo.m_nChapterTID = Value.GetInt(ref vecText[index++], false);
			newInfo.m_nStageTID = Value.GetInt(ref vecText[index++], false);
			newInfo.m_nAreaNum = Value.GetInt(ref vecText[index++], false);
			newInfo.m_nWaveNum = Value.GetInt(ref vecText[index++], false);

			// Ten mob/position pairs are interleaved after the five leading fields. Slot i takes
			// its mob from column 5+2i and its position from column 6+2i, so a row needs 25
			// columns. For example, slot 3 reads columns 11 and 12.
			for (int i = 0; i < 10; ++i)
			{
				newInfo.m_BattleWaveStateMobTids[i] = Value.GetInt(ref vecText[index++], false);
				newInfo.m_CreatePosIndex[i] = Value.GetInt(ref vecText[index++], false);
			}

			// For a known chapter, this finds or creates the stage, then finds or creates the
			// area, then appends the wave.
			if (m_dicDTBattleWaveInfo.ContainsKey(newInfo.m_nChapterTID))
			{
				BattleWaveInfoEx stage = null;
				BattleWaveAreaInfo area = null;

				// There is no break here, but a stage UID is only added when it is not found, so
				// at most one stage matches.
				for (int i = 0; i < this.m_dicDTBattleWaveInfo[newInfo.m_nChapterTID].Count; ++i)
				{
					BattleWaveInfoEx tempStage = m_dicDTBattleWaveInfo[newInfo.m_nChapterTID][i];
					if (tempStage.m_nStageUID == newInfo.m_nStageTID)
						stage = tempStage;
				}

				// A newly created stage comes with its area already attached, which makes the area
				// search below skip.
				if (stage == null)
				{
					stage = new BattleWaveInfoEx();
					stage.m_nStageUID = newInfo.m_nStageTID;
					area = new BattleWaveAreaInfo();
					area.m_nAreaIndex = newInfo.m_nAreaNum;
					stage.m_listBattleWaveAreaInfo.Add(area);
					m_dicDTBattleWaveInfo[newInfo.m_nChapterTID].Add(stage);
				}

				if (area == null)
				{
					for (int i = 0; i < stage.m_listBattleWaveAreaInfo.Count; ++i)
					{
						if (stage.m_listBattleWaveAreaInfo[i].m_nAreaIndex == newInfo.m_nAreaNum)
						{
							area = stage.m_listBattleWaveAreaInfo[i];
							break;
						}
					}

					if (area == null)
					{
						area = new BattleWaveAreaInfo();
						area.m_nAreaIndex = newInfo.m_nAreaNum;
						stage.m_listBattleWaveAreaInfo.Add(area);
					}
				}

				// Waves keep file order within an area. GetDTBattleWaveInfo returns the first wave
				// with a matching number.
				area.m_listDTBattleWaveInfos.Add(newInfo);
			}
			else
			{
				// The first row for a chapter builds the whole chain in one step: chapter list,
				// stage, area and wave.
				m_dicDTBattleWaveInfo[newInfo.m_nChapterTID] = new List<BattleWaveInfoEx>();
				BattleWaveInfoEx stage = new BattleWaveInfoEx();
				stage.m_nStageUID = newInfo.m_nStageTID;
				BattleWaveAreaInfo area = new BattleWaveAreaInfo();
				area.m_nAreaIndex = newInfo.m_nAreaNum;
				area.m_listDTBattleWaveInfos.Add(newInfo);
				stage.m_listBattleWaveAreaInfo.Add(area);
				m_dicDTBattleWaveInfo[newInfo.m_nChapterTID].Add(stage);
			}
		}

		reader.Close();
	}

	/// <summary>
	/// Descends chapter → stage → area → wave. The bOut flag breaks the outer loops once the
	/// innermost match is found. Returns null if any level is missing.
	/// </summary>
	public DTBattleWaveInfo GetDTBattleWaveInfo(int nChapterUID, int nStageUID, int nAreaNum, int nWave)
	{
		DTBattleWaveInfo returnInfo = null;

		if (m_dicDTBattleWaveInfo.ContainsKey(nChapterUID))
		{
			bool bOut = false;

			for (int i = 0; i < m_dicDTBattleWaveInfo[nChapterUID].Count; ++i)
			{
				var stageInfo = m_dicDTBattleWaveInfo[nChapterUID][i];
				if (stageInfo.m_nStageUID == nStageUID)
				{
					for (int j = 0; j < stageInfo.m_listBattleWaveAreaInfo.Count; ++j)
					{
						var areaInfo = stageInfo.m_listBattleWaveAreaInfo[j];
						if (areaInfo.m_nAreaIndex == nAreaNum)
						{
							for (int a = 0; a < areaInfo.m_listDTBattleWaveInfos.Count; ++a)
							{
								DTBattleWaveInfo waveInfo = areaInfo.m_listDTBattleWaveInfos[a];
								if (waveInfo.m_nWaveNum == nWave)
								{
									returnInfo = waveInfo;
									bOut = true;
									break;
								}
							}

							if (bOut == true)
								break;
						}
					}
				}

				if (bOut == true)
					break;
			}
		}

		return returnInfo;
	}

	/// <summary>
	/// Same descent as GetDTBattleWaveInfo, but stops at the area.
	/// </summary>
	public BattleWaveAreaInfo GetBattleWaveAreaInfo(int nChapterUID, int nStageUID, int nAreaNum)
	{
		BattleWaveAreaInfo returnInfo = null;

		if (m_dicDTBattleWaveInfo.ContainsKey(nChapterUID))
		{
			bool bOut = false;

			for (int i = 0; i < m_dicDTBattleWaveInfo[nChapterUID].Count; ++i)
			{
				var stageInfo = m_dicDTBattleWaveInfo[nChapterUID][i];
				if (stageInfo.m_nStageUID == nStageUID)
				{
					for (int j = 0; j < stageInfo.m_listBattleWaveAreaInfo.Count; ++j)
					{
						var areaInfo = stageInfo.m_listBattleWaveAreaInfo[j];
						if (areaInfo.m_nAreaIndex == nAreaNum)
						{
							returnInfo = areaInfo;
							bOut = true;
							break;
						}
					}
				}

				if (bOut == true)
					break;
			}
		}

		return returnInfo;
	}

	public BattleWaveInfoEx GetBattleWaveInfoEx(int nChapterTID, int nStageUID)
	{
		BattleWaveInfoEx waveInfo = null;

		if (m_dicDTBattleWaveInfo.ContainsKey(nChapterTID))
		{
			for (int i = 0; i < m_dicDTBattleWaveInfo[nChapterTID].Count; ++i)
			{
				BattleWaveInfoEx tempWaveInfo = m_dicDTBattleWaveInfo[nChapterTID][i];
				if (tempWaveInfo.m_nStageUID == nStageUID)
				{
					waveInfo = tempWaveInfo;
					break;
				}
			}
		}

		return waveInfo;
	}

	/// <summary>
	/// Scans areas, then waves, then the ten mob slots in stored order. Returns the monster info
	/// for the first slot whose wave-monster entry is flagged as a boss and whose DTMonsterInfo
	/// exists. Returns null when there is no such slot or the stage is unknown.
	/// </summary>
	public DTMonsterInfo GetDTBossMonsterInfo(int nChapterUID, int nStageUID)
	{
		BattleWaveInfoEx waveInfoEx = GetClass().GetBattleWaveInfoEx(nChapterUID, nStageUID);
		if (waveInfoEx == null)
			return null;

		for (int i = 0; i < waveInfoEx.m_listBattleWaveAreaInfo.Count; ++i)
		{
			BattleWaveAreaInfo areaInfo = waveInfoEx.m_listBattleWaveAreaInfo[i];
			if (areaInfo == null)
				continue;

			for (int j = 0; j < areaInfo.m_listDTBattleWaveInfos.Count; ++j)
			{
				DTBattleWaveInfo battleWaveInfo = areaInfo.m_listDTBattleWaveInfos[j];
				if (battleWaveInfo == null)
					continue;

				for (int k = 0; k < battleWaveInfo.m_BattleWaveStateMobTids.Length; ++k)
				{
					int mobTid = battleWaveInfo.m_BattleWaveStateMobTids[k];
					DTBattleWaveMonsterInfo battleMonsterInfo = GetClass().GetDTBattleWaveMonsterInfo(mobTid);
					// A slot whose mob tid has no wave-monster entry is skipped.
					if (battleMonsterInfo == null)
						continue;

					if (battleMonsterInfo.m_bBoss == true)
					{
						DTMonsterInfo monsterInfo = GetClass().GetDTMonsterInfo(battleMonsterInfo.m_nMobTID);
						if (monsterInfo != null)
						{
							return monsterInfo;
						}
					}
				}
			}
		}

		return null;
	}



    /// /////////////////////////////////////////////////////////////////////////////
    // 배틀웨이브 몬스터

    public void ParserDTBattleWaveMonsterInfo(object obj)
    {
        string strText = (string)obj;

        StringReader reader = new StringReader(strText);

        // 첫줄 스킵
        string lineText = reader.ReadLine();
        while ((lineText = reader.ReadLine()) != null)
        {
            var vecText = lineText.Split(',');

            DTBattleWaveMonsterInfo newInfo = new DTBattleWaveMonsterInfo();

            newInfo.m_nMobTID = Value.GetInt(ref vecText[0]);
            newInfo.m_nMobCount = Value.GetInt(ref vecText[1]);

            // Column 2 as an integer: 0 means not a boss, and any other value means a boss.
            // Non-numeric text throws from int.Parse.
            if (int.Parse(vecText[2]) == 0)

                newInfo.m_bBoss = false;
            else
                newInfo.m_bBoss = true;

            m_dicBattleWaveMonsterInfo.Add(newInfo.m_nMobTID, newInfo);
        }

        reader.Close();
    }

    /// <summary>
    /// Returns null for a mob tid that is not in the table.
    /// </summary>
    public DTBattleWaveMonsterInfo GetDTBattleWaveMonsterInfo(int nMobTid)
    {
        DTBattleWaveMonsterInfo retInfo = null;

        if (m_dicBattleWaveMonsterInfo.TryGetValue(nMobTid, out retInfo))
            return retInfo;

        return null;
    }
}
