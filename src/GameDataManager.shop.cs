/*
 * Loads comma-separated game data tables from text into collections on this manager and answers
 * lookups against them. The tables cover quest steps and rewards, raid waves, random item boxes,
 * real-time PvP rewards, rebirth bonuses, resource paths, set items, cash and regular shop
 * entries, shop tabs, skill books and skill chains. Each parser takes a whole table as one string
 * and skips its first line as a header. It splits every later line on commas, reads the columns
 * strictly by position into a new record, and adds that record to a field that the matching
 * getters read. The getters only read those fields, so a table's getters find entries only after
 * its parser has run.
 */
using UnityEngine;
using System.Linq;
using System.Collections.Generic;
using the_nine_define;
using System;
using System.IO;

public partial class GameDataManager: MonoBehaviour {

	/// <summary>
	/// Scans the group's list in stored order and returns the first entry whose nStep equals the
	/// requested step. An unknown group, or a step with no entry, gives null.
	/// </summary>
	public DTQuestInfo GetDTQuestInfoWithGroupIDAndStep(int nGroupID, int nStep)
	{
		if( m_dicQuestByGroup.ContainsKey(nGroupID) )
		{
			List<DTQuestInfo> listQuestInfo = m_dicQuestByGroup[nGroupID];
			for(int i = 0; i < listQuestInfo.Count; i++)
			{
				if( listQuestInfo[i].nStep == nStep ) 
				{
					return listQuestInfo[i];
				}
			}
		}

		return null;
	}

	/// <summary>
	/// Returns the entry with the highest nStep in the group. OrderBy is a stable sort, so with
	/// steps 3, 1, 3 the later of the two step-3 entries is returned. An unknown group gives null,
	/// but a group key mapped to an empty list makes Last throw InvalidOperationException.
	/// </summary>
	public DTQuestInfo GetGroupLastDTQuestInfo(int nGroupID)
	{
		if( m_dicQuestByGroup.ContainsKey(nGroupID) )
		{
			List<DTQuestInfo> listQuest = m_dicQuestByGroup[nGroupID];
            return listQuest.OrderBy(info => info.nStep).Last();
		}

		return null;
	}

	/// <summary>
	/// Expects four columns per line: tid, category, reward item tid and reward amount. The
	/// category goes through int.Parse, so a non-numeric cell throws FormatException. The enum cast
	/// accepts any integer without checking that it is a defined member.
	/// </summary>
	public void ParseDTQuestRewardInfo(object obj) {
		// A non-string argument throws InvalidCastException here, and a null one makes the
		// StringReader constructor throw ArgumentNullException.
		var strData = (String)obj;
		var reader = new StringReader(strData);
		// Reads and drops the header line; the loop reads the data lines. For an empty string both
		// reads return null and no rows are added.
		var line = reader.ReadLine();
		while (true) {
			line = reader.ReadLine();
			if (line == null) {
				break;
			}
			// A blank line or one with fewer than four columns throws IndexOutOfRangeException at
			// the first missing index; extra columns are ignored.
			var splitString = line.Split(',');

			var kInfo = new DTQuestRewardInfo();
			var i = 0;
			kInfo._nTid= Value.GetInt(ref splitString[i++], false);
			kInfo.m_category = (the_nine_define.E_CATEGORY_TYPE)(int.Parse(splitString[i++]));
			kInfo._rewardItemTid= Value.GetInt(ref splitString[i++], true );
			kInfo._rewardAmount= Value.GetInt(ref splitString[i++], true );
			
			// Dictionary.Add throws ArgumentException on a repeated tid, so tids in this table
			// must be unique. Running the parser again over the same rows into the same dictionary
			// throws as well.
			m_dicQuestRewardInfo.Add(kInfo._nTid , kInfo);
		}
		reader.Close();
	}

	/// <summary>
	/// Returns null for an unknown tid.
	/// </summary>
	public DTQuestRewardInfo GetDTQuestRewardInfo(int nTid)
	{
		DTQuestRewardInfo info = null;
		if( m_dicQuestRewardInfo.TryGetValue(nTid, out info) )
		{
			return info;
		}

		return null;
	}

    /// <summary>
    /// Each line holds tid, group tid, area number and wave number, followed by ten interleaved
    /// pairs of monster slot tid and spawn position index, 24 columns in all. Rows are grouped in
    /// two levels: the dictionary maps a group key to a list of area records, and each area record
    /// holds its waves in file order.
    /// </summary>
    public void ParserDTRaidBattleWaveInfo(object obj)
    {
        var strData = (String)obj;
        var reader = new StringReader(strData);
        var line = reader.ReadLine();
        while (true)
        {
            line = reader.ReadLine();
            if (line == null)
            {
                break;
            }
            var splitString = line.Split(',');

            var kInfo = new DTRaidBattleWaveInfo();
            var i = 0;
            kInfo._nTid = Value.GetInt(ref splitString[i++], false);
            kInfo._nGroupTid = Value.GetInt(ref splitString[i++], true);
            kInfo._nAreaNum = Value.GetInt(ref splitString[i++], true);
            kInfo._nWaveNum = Value.GetInt(ref splitString[i++], true);
            // i advances twice per pass, so slot j's mob tid comes from column 4 + 2j and its
            // position from column 5 + 2j; for slot 2 that is columns 8 and 9. Both arrays must
            // already have at least ten elements.
            for (int j = 0; j < 10; j++)
            {
                kInfo.m_BattleWaveStateMobTids[j] = Value.GetInt(ref splitString[i++], true);
                kInfo.m_CreatePosIndex[j] = Value.GetInt(ref splitString[i++], true);
            }

            // The dictionary key is Base64.SecureInt of the group field, not the raw field. Every
            // read and write in this method uses that same expression.
            if (m_dicDTRaidBattleWaveInfo.ContainsKey(Base64.SecureInt(kInfo._nGroupTid)))
            {
                RaidBattleWaveAreaInfo findAreaInfo = null;
                // The loop does not break, so if a group ever held two area records with the same
                // index, the last one would receive the wave. This method itself creates only one
                // record per area.
                foreach (var item in m_dicDTRaidBattleWaveInfo[Base64.SecureInt(kInfo._nGroupTid)])
                {
                    if (item._nAreaIndex == kInfo._nAreaNum)
                    {
                        findAreaInfo = item;
                    }
                }
                if (findAreaInfo != null)
                {
                    findAreaInfo.m_listDTRaidBattleWaveInfos.Add(kInfo);
                    // continue skips the new-area code below, so the wave is not stored a second
                    // time.
                    continue;
                }

                // First wave seen for this area within an existing group. A new area record is
                // appended after the group's earlier areas, so areas keep the order in which they
                // first appear.
                RaidBattleWaveAreaInfo areaInfo = new RaidBattleWaveAreaInfo();
                areaInfo._nAreaIndex = kInfo._nAreaNum;

                areaInfo.m_listDTRaidBattleWaveInfos.Add(kInfo);
                m_dicDTRaidBattleWaveInfo[Base64.SecureInt(kInfo._nGroupTid)].Add(areaInfo);
            }
            else
            {
                // First row for this group. Its area list is created before the first area record
                // is added, because the indexer read used in the other branch would throw
                // KeyNotFoundException for a missing key.
                m_dicDTRaidBattleWaveInfo[Base64.SecureInt(kInfo._nGroupTid)] = new List<RaidBattleWaveAreaInfo>();

                RaidBattleWaveAreaInfo areaInfo = new RaidBattleWaveAreaInfo();
                areaInfo._nAreaIndex = kInfo._nAreaNum;
                areaInfo.m_listDTRaidBattleWaveInfos.Add(kInfo);

                m_dicDTRaidBattleWaveInfo[Base64.SecureInt(kInfo._nGroupTid)].Add(areaInfo);
            }
        }
        reader.Close();
    }

    /// <summary>
    /// Looks up the group by nGruopTid directly and picks the first area whose nAreaIndex equals
    /// nAreaNum. It returns the first wave in that area with a matching nWaveNum; anything not
    /// found gives null.
    /// </summary>
    public DTRaidBattleWaveInfo GetDTRaidBattleWaveInfo(int nGruopTid, int nAreaNum, int nWave)
    {
        DTRaidBattleWaveInfo info = null;

        // 그룹
        if (m_dicDTRaidBattleWaveInfo.ContainsKey(nGruopTid) == true)
        {
            // bGetArea carries the inner loop's success out to the outer loop, so both stop at the
            // first hit. Without it the outer loop would keep scanning the remaining areas.
            bool bGetArea = false;
            for (int i = 0; i < m_dicDTRaidBattleWaveInfo[nGruopTid].Count; i++)
            {
                RaidBattleWaveAreaInfo areaInfo = m_dicDTRaidBattleWaveInfo[nGruopTid][i];
                if (areaInfo.nAreaIndex == nAreaNum)
                {
                    for (int j = 0; j < areaInfo.m_listDTRaidBattleWaveInfos.Count; j++)
                    {
                        DTRaidBattleWaveInfo waveInfo = areaInfo.m_listDTRaidBattleWaveInfos[j];
                        if (waveInfo.nWaveNum == nWave)
                        {
                            info = waveInfo;
                            bGetArea = true;
                            break;
                        }
                    }
                    if (bGetArea == true)
                        break;
                }
            }
        }
        return info;
    }

    // 그룹 아이디 로 해당 지역 웨이브 리스트 받기
    public RaidBattleWaveAreaInfo GetRaidBattleWaveAreaInfo(int nGroupTid, int nAreaNum)
    {
        // Returns the first area record of the group whose nAreaIndex matches, or null when the
        // group or the area is absent.
        RaidBattleWaveAreaInfo info = null;

        // 그룹
        if (m_dicDTRaidBattleWaveInfo.ContainsKey(nGroupTid) == true)
        {
            for (int i = 0; i < m_dicDTRaidBattleWaveInfo[nGroupTid].Count; i++)
            {
                RaidBattleWaveAreaInfo areaInfo = m_dicDTRaidBattleWaveInfo[nGroupTid][i];
                if (areaInfo.nAreaIndex == nAreaNum)
                {
                    info = areaInfo;
                    break;
                }
            }
        }
        return info;
    }

    // 그룹 아이디 로 해당 지역 웨이브 리스트 받기
    public List<RaidBattleWaveAreaInfo> GetRaidBattleWaveAreaInfoList(int nGroupTid)
    {
        // Returns the stored list itself, not a copy. Callers that add to or remove from it change
        // what every later lookup sees.
        if (m_dicDTRaidBattleWaveInfo.ContainsKey(nGroupTid) == true)
        {
            return m_dicDTRaidBattleWaveInfo[nGroupTid];
        }
        return null;
    }

    /// <summary>
    /// Walks every area, wave and monster slot of the group in stored order. It returns the monster
    /// info behind the first slot whose battle-wave monster entry is flagged m_bBoss. Slots whose
    /// tid has no battle-wave entry are skipped. The result is null if no boss is found or if the
    /// final monster lookup finds nothing.
    /// </summary>
    public DTMonsterInfo GetRaidBossMonsterInfo(int nGroupTid)
    {
        if (m_dicDTRaidBattleWaveInfo.ContainsKey(nGroupTid) == true)
        {
            for (int i = 0; i < m_dicDTRaidBattleWaveInfo[nGroupTid].Count; i++)
            {
                RaidBattleWaveAreaInfo areaInfo = m_dicDTRaidBattleWaveInfo[nGroupTid][i];
                for (int j = 0; j < areaInfo.m_listDTRaidBattleWaveInfos.Count; j++)
                {
                    DTRaidBattleWaveInfo waveInfo = areaInfo.m_listDTRaidBattleWaveInfos[j];
                    for (int k = 0; k < waveInfo.m_BattleWaveStateMobTids.Length; k++)
                    {
                        DTBattleWaveMonsterInfo battleWaveMonsterInfo =  GetClass().GetDTBattleWaveMonsterInfo(waveInfo.GetBattleWaveStateMobTids(k));
                        if (battleWaveMonsterInfo != null && battleWaveMonsterInfo.m_bBoss == true)
                        {
                            DTMonsterInfo monsterInfo = GetClass().GetDTMonsterInfo(battleWaveMonsterInfo.m_nMobTID);
                            return monsterInfo;
                        }
                    }
                }
            }
        }
        return null;
    }

    /// <summary>
    /// Seven columns per line: tid, name text tid, gacha type, box tid, icon atlas resource id,
    /// icon name and description tid. Records are keyed by tid, so a duplicate tid throws on Add.
    /// </summary>
    public void ParserDTRandomItemInfo(object obj)
    {
        var strData = (String)obj;
        var reader = new StringReader(strData);
        var line = reader.ReadLine();
        while (true)
        {
            line = reader.ReadLine();
            if (line == null)
            {
                break;
            }
            var splitString = line.Split(',');

            var kInfo = new DTRandomItemInfo();

            var i = 0;
            kInfo._nTid = Value.GetInt(ref splitString[i++], false);
            kInfo._nTidForName = Value.GetInt(ref splitString[i++], true);
            kInfo.m_gachaType = (the_nine_define.E_GACHA_TYPE)(int.Parse(splitString[i++]));
            kInfo._nRandomItemBoxTid = Value.GetInt(ref splitString[i++], true);
            kInfo._nResIDForItemIconAtlas = Value.GetInt(ref splitString[i++], true);
            kInfo._strIconName = Value.GetString(ref splitString[i++], true);
            kInfo._nTidForDes = Value.GetInt(ref splitString[i++], true);
            m_listDTRandomItemInfo.Add(kInfo._nTid, kInfo);
        }
        reader.Close();
    }

    /// <summary>
    /// On a miss TryGetValue leaves info null, so both return paths give the same result.
    /// </summary>
    public DTRandomItemInfo GetDTRandomItemInfo(int tid)
    {
        DTRandomItemInfo info = null;
        if (m_listDTRandomItemInfo.TryGetValue(tid, out info))
        {
            return info;
        }
        return info;
    }

    /// <summary>
    /// Twelve columns per line: tid, the two rank range bounds, then three reward slots of category
    /// type, reward tid and value. Rows go into a list, so duplicate tids are kept and the getter
    /// returns the first of them.
    /// </summary>
    public void ParserDTRealTimePvpRewardPercent(object obj)
    {
        var strData = (String)obj;
        var reader = new StringReader(strData);
        var line = reader.ReadLine();
        while (true)
        {
            line = reader.ReadLine();
            if (line == null)
            {
                break;
            }
            var splitString = line.Split(',');

            var i = 0;
            var kInfo = new DTRealTimePvpRewardPercent();
            kInfo._nTid = Value.GetInt(ref splitString[i++], false); 
            kInfo._nRankRangeMin = Value.GetInt(ref splitString[i++], true); 
            kInfo._nRankRangeMax = Value.GetInt(ref splitString[i++], true); 

            kInfo.m_nRewardType01 = (the_nine_define.E_CATEGORY_TYPE)(int.Parse(splitString[i++]));
            kInfo._nRewardTid01 = Value.GetInt(ref splitString[i++], true);
            kInfo._nRewardValue01 = Value.GetInt(ref splitString[i++], true);
            kInfo.m_nRewardType02 = (the_nine_define.E_CATEGORY_TYPE)(int.Parse(splitString[i++]));
            kInfo._nRewardTid02 = Value.GetInt(ref splitString[i++], true);
            kInfo._nRewardValue02 = Value.GetInt(ref splitString[i++], true);
            kInfo.m_nRewardType03 = (the_nine_define.E_CATEGORY_TYPE)(int.Parse(splitString[i++]));
            kInfo._nRewardTid03 = Value.GetInt(ref splitString[i++], true);
            kInfo._nRewardValue03 = Value.GetInt(ref splitString[i++], true);
            m_listDTRealTimePvpRewardPercent.Add(kInfo);
        }
        reader.Close();
    }
    /// <summary>
    /// Linear search by nTid in file order; null when no row matches.
    /// </summary>
    public DTRealTimePvpRewardPercent GetDTRealTimePvpRewardPercent(int nTid) 
    {
        DTRealTimePvpRewardPercent info = null;
        for (int i = 0; i < m_listDTRealTimePvpRewardPercent.Count; i++)
        {
            if (m_listDTRealTimePvpRewardPercent[i].nTid == nTid)
            {
                return m_listDTRealTimePvpRewardPercent[i];
            }
        }
        return info;
    }


    /// <summary>
    /// Same twelve-column layout as the percent table, read into its own list.
    /// </summary>
    public void ParserDTRealTimePvpRewardRank(object obj)
    {
        var strData = (String)obj;
        var reader = new StringReader(strData);
        var line = reader.ReadLine();
        while (true)
        {
            line = reader.ReadLine();
            if (line == null)
            {
                break;
            }
            var splitString = line.Split(',');
            var i = 0;
            var kInfo = new DTRealTimePvpRewardRank();
            kInfo._nTid = Value.GetInt(ref splitString[i++], false); 
            kInfo._nRankRangeMin = Value.GetInt(ref splitString[i++], true); 
            kInfo._nRankRangeMax = Value.GetInt(ref splitString[i++], true); 

            kInfo.m_nRewardType01 = (the_nine_define.E_CATEGORY_TYPE)(int.Parse(splitString[i++]));
            kInfo._nRewardTid01 = Value.GetInt(ref splitString[i++], true);
            kInfo._nRewardValue01 = Value.GetInt(ref splitString[i++], true);
            kInfo.m_nRewardType02 = (the_nine_define.E_CATEGORY_TYPE)(int.Parse(splitString[i++]));
            kInfo._nRewardTid02 = Value.GetInt(ref splitString[i++], true);
            kInfo._nRewardValue02 = Value.GetInt(ref splitString[i++], true);
            kInfo.m_nRewardType03 = (the_nine_define.E_CATEGORY_TYPE)(int.Parse(splitString[i++]));
            kInfo._nRewardTid03 = Value.GetInt(ref splitString[i++], true);
            kInfo._nRewardValue03 = Value.GetInt(ref splitString[i++], true);
            m_listDTRealTimePvpRewardRank.Add(kInfo);
        }
        reader.Close();
    }
    /// <summary>
    /// Returns the first row in file order with a matching nTid, else null.
    /// </summary>
    public DTRealTimePvpRewardRank GetDTRealTimePvpRewardRank(int nTid)
    {
        DTRealTimePvpRewardRank info = null;
        for (int i = 0; i < m_listDTRealTimePvpRewardRank.Count; i++)
        {
            if (m_listDTRealTimePvpRewardRank[i].nTid == nTid)
            {
                return m_listDTRealTimePvpRewardRank[i];
            }
        }
        return info;
    }

    /// <summary>
    /// Eighteen columns per line: tid, rebirth count, two pairs of money type and amount, then four
    /// triples of attack, defense and HP bonus. The triples are appended to m_listAddAbilityValues
    /// in column order, so element 0 comes from columns 6 to 8.
    /// </summary>
    public void ParserDTRebirthInfo(object obj)
    {
        var strData = (String)obj;
        var reader = new StringReader(strData);
        var line = reader.ReadLine();
        while (true)
        {
            line = reader.ReadLine();
            if (line == null)
            {
                break;
            }
            var splitString = line.Split(',');
            var i = 0;
            var kInfo = new DTRebirthInfo();
            kInfo._nTid = Value.GetInt(ref splitString[i++], false);
            kInfo._nRebirthCount = Value.GetInt(ref splitString[i++], false);

            kInfo.m_eMoneyType01 = (the_nine_define.E_MONEY_TYPE)(int.Parse(splitString[i++]));
            kInfo._nMoneyValue01 = Value.GetInt(ref splitString[i++], true);
            kInfo.m_eMoneyType02 = (the_nine_define.E_MONEY_TYPE)(int.Parse(splitString[i++]));
            kInfo._nMoneyValue02 = Value.GetInt(ref splitString[i++], true);

            for (int j = 0; j < 4; j++)
            {
                DTRebirthInfo.RebirthAddAbilityValue addAbilityValue = new DTRebirthInfo.RebirthAddAbilityValue();
                addAbilityValue._nAtk = Value.GetInt(ref splitString[i++], true);
                addAbilityValue._nDef = Value.GetInt(ref splitString[i++], true);
                addAbilityValue._nHP = Value.GetInt(ref splitString[i++], true);
                kInfo.m_listAddAbilityValues.Add(addAbilityValue);
            }

            // m_nRebirthMaxCount keeps the largest rebirth count seen so far and never decreases
            // here. With rows for counts 0, 1 and 2 it ends at 2 if it started lower.
            if (kInfo.nRebirthCount > m_nRebirthMaxCount)
            {
                m_nRebirthMaxCount = kInfo.nRebirthCount;
            }
            m_listDTRebirthInfo.Add(kInfo);
        }
        reader.Close();
    }
    /// <summary>
    /// Matches on nRebirthCount, not on tid, and returns the first row with that count. Returns
    /// null when no row has it.
    /// </summary>
    public DTRebirthInfo GetDTRebirthInfo(int nRebirtCount)
    {
        DTRebirthInfo info = null;
        for (int i = 0; i < m_listDTRebirthInfo.Count; i++)
        {
            if (m_listDTRebirthInfo[i].nRebirthCount == nRebirtCount)
            {
                info = m_listDTRebirthInfo[i];
                break;
            }
        }
        
        return info;
    }

    /// <summary>
    /// Sums the per-class bonus of every rebirth row up to and including nRebirthCount. With rows
    /// for counts 0, 1 and 2 whose attack bonuses for the class are 5, 7 and 9, a count of 1 gives
    /// attack 12. A count below every row returns the freshly constructed value with nothing added.
    /// </summary>
    public DTRebirthInfo.RebirthAddAbilityValue GetTotalRebirthAbility(the_nine_define.E_CHAR_JOB_TYPE eClassType, int nRebirthCount)
    {
        DTRebirthInfo.RebirthAddAbilityValue info = new DTRebirthInfo.RebirthAddAbilityValue();

        // 어차피 0 부터 카운팅이니까 소팅이나 다른 추가 계산은 없어도 될거같다
        List<DTRebirthInfo> RebirthInfoList = new List<DTRebirthInfo>();
        // Rows are selected by comparison, not by position, and addition does not depend on order,
        // so the order of the file does not change the total.
        for (int i = 0; i < m_listDTRebirthInfo.Count; i++)
        {
            if (m_listDTRebirthInfo[i].nRebirthCount <= nRebirthCount)
            {
                RebirthInfoList.Add(m_listDTRebirthInfo[i]);
            }

        }

        for (int i = 0; i < RebirthInfoList.Count; i++)
        {
            DTRebirthInfo.RebirthAddAbilityValue addAbility = RebirthInfoList[i].GetAddAbilityValue(eClassType);
            info._nAtk += addAbility._nAtk;
            info._nDef += addAbility._nDef;
            info._nHP += addAbility._nHP;
        }

        return info;
    }

    /// <summary>
    /// Four columns read by fixed index: tid, asset bundle name, path and file name. Records are
    /// keyed by nTid, so a repeated tid throws on Add.
    /// </summary>
    public void ParserDTResourcesInfo(object obj)
    {
        var dt = (String)obj;
        var reader = new StringReader(dt);
        var line = reader.ReadLine();
        while (true)
        {
            line = reader.ReadLine();
            if (line == null)
            {
                break;
            }
            var v = line.Split(',');

            var info = new DTResourcesInfo();
            info._nTid = Value.GetInt(ref v[0], false);
            info._strAsserBundlName = Value.GetString(ref v[1], true);
            info._strPath = Value.GetString(ref v[2], true);
            info._strFileName = Value.GetString(ref v[3], true);
            m_resourceInfoTable.Add(info.nTid, info);
        }
        reader.Close();
    }
    /// <summary>
    /// On a miss TryGetValue sets info to the type's default value, and that value is what gets
    /// returned.
    /// </summary>
    public DTResourcesInfo GetDTResourcesInfo(int nTid)
    {
        DTResourcesInfo info;
        if (m_resourceInfoTable.TryGetValue(nTid, out info))
        {
            return info;
        }
        return info;
    }

    /// <summary>
    /// Three columns: tid, set name text tid and max equip bonus. Records are keyed by tid, so a
    /// repeated tid throws on Add.
    /// </summary>
    public void ParserDTSetItemInfo(object obj)
    {
        var strData = (String)obj;
        var reader = new StringReader(strData);
        var line = reader.ReadLine();
        while (true)
        {
            line = reader.ReadLine();
            if (line == null)
            {
                break;
            }
            var splitString = line.Split(',');

            var kInfo = new DTSetItemInfo();
            var i = 0;
            kInfo._nTid = Value.GetInt(ref splitString[i++], false);
            kInfo._nSetNameTid = Value.GetInt(ref splitString[i++], true);
            kInfo._nSetMaxEquipBonus = Value.GetInt(ref splitString[i++], true);

            m_listDTSetItemInfo.Add(kInfo._nTid, kInfo);
        }
        reader.Close();
    }
    public DTSetItemInfo GetDTSetItemInfo(int nTid)
    {
        DTSetItemInfo info = null;
        if (m_listDTSetItemInfo.TryGetValue(nTid, out info))
        {
            return info;
        }
        return info;
    }


    /// <summary>
    /// Ten columns per line: tid, cash item type, shop tab, atlas resource tid, icon name, product
    /// code, Android price text, iOS price text, log price and tracking code tid.
    /// </summary>
    public void ParserDTShopCashItemInfo(object obj)
    {
        var strData = (String)obj;
        var reader = new StringReader(strData);
        var line = reader.ReadLine();
        while (true)
        {
            line = reader.ReadLine();
            if (line == null)
            {
                break;
            }
            var splitString = line.Split(',');

            var i = 0;
            var kInfo = new DTShopCashItemInfo();
            kInfo._nTid = Value.GetInt(ref splitString[i++], false);
            kInfo.m_eType = (the_nine_define.E_SHOP_CASH_ITEM_TYPE)(int.Parse(splitString[i++]));
            kInfo.m_eShopTab = (the_nine_define.E_SHOP_TAB)(int.Parse(splitString[i++]));
            kInfo._nAtlasResTid = Value.GetInt(ref splitString[i++], true);
            kInfo._iconName = Value.GetString(ref splitString[i++], true);
            kInfo._productCode = Value.GetString(ref splitString[i++], true);

            // Lines are split on commas, so a comma inside a price is stored as a backtick and
            // restored here; a cell of 1`200 becomes 1,200. The restored text is held in a local
            // so it can be passed by ref.
            string priceAOS = splitString[i++].Replace('`', ',');
            kInfo._price_AOS = Value.GetString(ref priceAOS, true);

            string priceIOS = splitString[i++].Replace('`', ',');
            kInfo._price_IOS = Value.GetString(ref priceIOS, true);

            kInfo._price_LOG = Value.GetInt(ref splitString[i++], true);
            kInfo._trackingCodeTid = Value.GetInt(ref splitString[i++], true);

            // The market comes from the tid range, not from a column. Tid 10000 maps to Android
            // and tid 10001 to iOS.
            if(kInfo.nTid <= 10000)
            {
                kInfo.m_eSellMarket = E_SHOP_SELL_MARKET_TYPE.E_SHOP_SELL_MARKET_TYPE_ANDROID;
            }
            else
            {
                kInfo.m_eSellMarket = E_SHOP_SELL_MARKET_TYPE.E_SHOP_SELL_MARKET_TYPE_IOS;
            }

            m_dicShopCashItemInfo.Add(kInfo._nTid, kInfo);
        }
        reader.Close();
    }
    public DTShopCashItemInfo GetDTShopCashItemInfo(int nTid)
    {
        DTShopCashItemInfo info = null;
        if (m_dicShopCashItemInfo.TryGetValue(nTid, out info))
        {
            return info;
        }
        return null;
    }

    /// <summary>
    /// Fifteen columns per line. Each row is stored twice, by tid in m_dicShopInfo and in a per-tab
    /// list in m_dicShopInfoByTab, and both collections hold the same record objects.
    /// </summary>
    public void ParserDTShopInfo(object obj)
    {
        // Creates an empty list for every defined tab first, so the per-tab Add below finds its
        // key and tabs without rows still get an empty list. A row whose tab number is not a
        // defined member throws KeyNotFoundException. Running this parser again without emptying
        // the dictionary throws ArgumentException here, because the tab keys already exist.
        foreach (E_SHOP_TAB tab in Enum.GetValues(typeof(E_SHOP_TAB)))
        {
            m_dicShopInfoByTab.Add(tab, new List<DTShopInfo>());
        }

        String strData = (String)obj;
        StringReader r = new StringReader(strData);
        string line = r.ReadLine();
        while (true)
        {
            line = r.ReadLine();
            if (line == null)
            {
                break;
            }

            string[] str = line.Split(',');
            DTShopInfo kInfo = new DTShopInfo();

            int i = 0;
            kInfo._nTid = Value.GetInt(ref str[i++], false);

            kInfo.m_tab = (E_SHOP_TAB)(int.Parse(str[i++]));
            kInfo.m_itemDivision = (E_SHOP_ITEM_DIVISION)(int.Parse(str[i++]));
            kInfo.m_itemType = (E_CATEGORY_TYPE)(int.Parse(str[i++]));
            kInfo._itemTid = Value.GetInt(ref str[i++], true);
            kInfo._itemAmountValue = Value.GetInt(ref str[i++], true);
            kInfo.m_priceType = (E_MONEY_TYPE)(int.Parse(str[i++]));
            kInfo._priceValue = Value.GetInt(ref str[i++], true);
            kInfo._itemNameTid = Value.GetInt(ref str[i++], true);
            kInfo._itemDescTid = Value.GetInt(ref str[i++], true);
            kInfo._atlasTid = Value.GetInt(ref str[i++], true);
            kInfo._iconName = Value.GetString(ref str[i++], true);
            kInfo._shopItemSubIconAtlas = Value.GetInt(ref str[i++], true);
            kInfo._shopItemSubIconName = Value.GetString(ref str[i++], true);
            kInfo._nColorTid = Value.GetInt(ref str[i++], true);
            

            // If Add throws on a repeated tid, the exception ends the parse before the row reaches
            // its tab list.
            m_dicShopInfo.Add(kInfo.nTid, kInfo);
            m_dicShopInfoByTab[kInfo.m_tab].Add(kInfo);
        }
        r.Close();

        // Sorts each tab list with higher m_itemDivision first and, within a division, by
        // ascending nTid. Rows (division 2, tid 5), (division 1, tid 3) and (division 2, tid 4)
        // end up in the order tid 4, tid 5, tid 3.
        foreach (E_SHOP_TAB tab in Enum.GetValues(typeof(E_SHOP_TAB)))
        {
            m_dicShopInfoByTab[tab].Sort(delegate(DTShopInfo lhs, DTShopInfo rhs)
            {
                if (lhs.m_itemDivision != rhs.m_itemDivision)
                {
                    return rhs.m_itemDivision.CompareTo(lhs.m_itemDivision);
                }
                return lhs.nTid.CompareTo(rhs.nTid);
            });
        }
    }

    public DTShopInfo GetDTShopInfo(int tid)
    {
        if ( m_dicShopInfo.ContainsKey(tid) )
        {
            return m_dicShopInfo[tid];
        }
        return null;
    }

    /// <summary>
    /// Returns the sorted list stored for the tab, not a copy. It is null only for a tab value that
    /// had no list created.
    /// </summary>
    public List<DTShopInfo> GetDTShopInfoByTab(E_SHOP_TAB tab)
    {
        if (m_dicShopInfoByTab.ContainsKey(tab))
        {
            return m_dicShopInfoByTab[tab];
        }
        return null;
    }

    /// <summary>
    /// Three columns: tid, shop tab and description tid. Records are keyed by tab, so two rows for
    /// the same tab throw on Add.
    /// </summary>
    public void ParserDTShopTabInfo(object obj)
    {
        String strData = (String)obj;
        StringReader r = new StringReader(strData);

        string line = r.ReadLine();
        while (true)
        {
            line = r.ReadLine();
            if (line == null)
            {
                break;
            }
            string[] str = line.Split(',');

            DTShopTabInfo kInfo = new DTShopTabInfo();
            int i = 0;
            kInfo._nTid = Value.GetInt(ref str[i++], false);
            kInfo.m_shopTab = (E_SHOP_TAB)(int.Parse(str[i++]));
            kInfo._nDesc = Value.GetInt(ref str[i++], true);

            m_dicShopTabInfo.Add(kInfo.m_shopTab, kInfo);
        }
        r.Close();
    }

    public DTShopTabInfo GetDTShopTabInfo(E_SHOP_TAB tab)
    {
        if (m_dicShopTabInfo.ContainsKey(tab) )
        {
            return m_dicShopTabInfo[tab];
        }
        return null;
    }

    /// <summary>
    /// Three columns: tid, item grade and experience needed. Records are keyed by grade, so each
    /// grade may appear only once.
    /// </summary>
    public void ParserDTSkillbookExp(object obj)
    {
        var dt = (String)obj;
        var reader = new StringReader(dt);
        var line = reader.ReadLine();
        while (true)
        {
            line = reader.ReadLine();
            if (line == null)
            {
                break;
            }

            var v = line.Split(',');
            var i = 0;

            var info = new DTSkillbookExp();
            info._nTid = Value.GetInt (ref v[i++], false);
            info.m_gradeType = (the_nine_define.E_ITEM_GRADE)(int.Parse(v[i++]));
            info._skillBookExpNeed = Value.GetInt(ref v[i++], true);
            m_listDTSkillbookExp.Add(info.m_gradeType, info);
        }
        reader.Close();
    }
    /// <summary>
    /// The int argument is cast to the grade enum without a range check; an unmatched value returns
    /// null.
    /// </summary>
    public DTSkillbookExp GetSkillbookExp(int m_gradeType)
    {
        DTSkillbookExp info = null;
        if (m_listDTSkillbookExp.TryGetValue((the_nine_define.E_ITEM_GRADE)m_gradeType, out info))
        {
            return info;
        }
        return info;
    }

    /// <summary>
    /// Twenty-four columns per line, read in order; the effect value is the only float and sell
    /// enable the only bool. Rows go into a list, so duplicate tids are kept and lookups by tid
    /// return the first.
    /// </summary>
    public void ParserDTSkillbookInfo(object obj)
    {
        var dt = (String)obj;
        var reader = new StringReader(dt);
        var line = reader.ReadLine();
        while (true)
        {
            line = reader.ReadLine();
            if (line == null)
            {
                break;
            }
            var v = line.Split(',');
            var i = 0;
            var info = new DTSkillbookInfo();
            info._nTid = Value.GetInt(ref v[i++], false);
            info._nTidForName = Value.GetInt(ref v[i++], true);
            info.m_classType = (the_nine_define.E_CHAR_JOB_TYPE)(int.Parse(v[i++]));
            info.m_skillBookType = (the_nine_define.E_SKILL_BOOK_TYPE)(int.Parse(v[i++]));
            info.m_gradeType = (the_nine_define.E_ITEM_GRADE)(int.Parse(v[i++]));
            info._seriesId = Value.GetInt(ref v[i++], true);
            info.m_usePossibleDefineTid = (the_nine_define.E_ITEM_USE_CONDITION)(int.Parse(v[i++]));
            info._usePossibleTid = Value.GetInt(ref v[i++], true);
            info.m_useEffectDefineTid = (the_nine_define.E_ITEM_USE_TYPE)(int.Parse(v[i++]));
            info._useEffectTargetTid = Value.GetInt(ref v[i++], true );
            info._useEffectTid = Value.GetInt(ref v[i++], true);
            info._useEffectValue = Base64.SecureFloat(Value.GetFloat(ref v[i++]));
            info._nextGradeSkillBookTid = Value.GetInt(ref v[i++], true);
            info._skillBookExpSacrifice = Value.GetInt(ref v[i++], true);

            info.m_composeCostType = (the_nine_define.E_MONEY_TYPE)(int.Parse(v[i++]));
            info._composeCostValue = Value.GetInt(ref v[i++], true);
            info._CombatPower = Value.GetInt(ref v[i++], true);
            info._m_releaseCostType = (the_nine_define.E_MONEY_TYPE)(int.Parse(v[i++]));            
            info._releaseCostValue = Value.GetInt(ref v[i++], true);
            info.m_sellEnable = Value.GetBool (ref v[i++]);
            info._sellPrice = Value.GetInt(ref v[i++], true );
            info._itemIconAtlas = Value.GetInt(ref v[i++], true );
            info._itemIconNameId = Value.GetString(ref v[i++], true );
            info._desId = Value.GetInt(ref v[i++], true );
            m_listDTSkillbookInfo.Add(info);
        }
        reader.Close();
    }
    /// <summary>
    /// Returns the first skill book whose effect tid, effect value, class and series id all equal
    /// the arguments, else null. The float is compared with ==, so the value must match exactly.
    /// </summary>
    public DTSkillbookInfo GetApplyTrainingSkillBook(the_nine_define.E_CHAR_JOB_TYPE charId, int skillTid, int ablityType, float ablityValue)
    {
        for (int i = 0; i < m_listDTSkillbookInfo.Count; i++)
        {
            if (m_listDTSkillbookInfo[i].useEffectTid == ablityType &&
                m_listDTSkillbookInfo[i].useEffectValue == ablityValue &&
                m_listDTSkillbookInfo[i].m_classType == charId &&
                m_listDTSkillbookInfo[i].seriesId == skillTid)
            {
                return m_listDTSkillbookInfo[i];
            }
        }
        return null;
    }

    /// <summary>
    /// Linear search in file order; null when no book has the tid.
    /// </summary>
    public DTSkillbookInfo GetDTSkillBookInfo(int nTid)
    {
        for (int i = 0; i < m_listDTSkillbookInfo.Count; i++)
    	{
            if (m_listDTSkillbookInfo[i].nTid == nTid )
            {
                return m_listDTSkillbookInfo[i];
            }
    	}

       
        return null;
    }

    /// <summary>
    /// Unlike the other lookups, this loop does not break, so if a tid appears more than once the
    /// last row's class is returned. With no match the result is 100 cast to the job enum.
    /// </summary>
    public the_nine_define.E_CHAR_JOB_TYPE GetSkillBookJobType(int skillBookTid)
    {
        E_CHAR_JOB_TYPE jobType = (E_CHAR_JOB_TYPE)100;
        for (int i=0;i < m_listDTSkillbookInfo.Count; ++i)
        {
            if(m_listDTSkillbookInfo[i].nTid == skillBookTid)
            {
                jobType = m_listDTSkillbookInfo[i].m_classType;
            }
        }

        return jobType;
    }


    /// <summary>
    /// Twelve columns per line: tid, apply type, then ten skill tids in columns 2 to 11. The array
    /// is allocated here with exactly ten slots.
    /// </summary>
    public void ParserDTSkillChainActionInfo(object obj)
    {
        String strData = (String)obj;
        StringReader r = new StringReader(strData);
        string line = r.ReadLine();
        while (true)
        {
            line = r.ReadLine();
            if (line == null)
            {
                break;
            }

            string[] str = line.Split(',');
            DTSkillChainActionInfo kInfo = new DTSkillChainActionInfo();
            kInfo._nTid = Value.GetInt(ref str[0], false);
            kInfo.m_applyType = (E_SKILL_CHAIN_ACTION_APPLY_TYPE)(int.Parse(str[1]));

            kInfo.m_skillTids = new int[10];
            for (int column = 0; column < 10; column++)
            {
                kInfo.m_skillTids[column] = Value.GetInt(ref str[2 + column], true);
            }
            
            m_listDTSkillChainActionInfo.Add(kInfo);
        }
        r.Close();
    }
    /// <summary>
    /// Returns the first chain in file order with a matching nTid, or null.
    /// </summary>
    public DTSkillChainActionInfo GetDTSkillChainActionInfo(int nUID)
    {
        DTSkillChainActionInfo info = null;
        for (int i = 0; i < m_listDTSkillChainActionInfo.Count; i++)
        {
            if (m_listDTSkillChainActionInfo[i].nTid == nUID)
            {
                info = m_listDTSkillChainActionInfo[i];
                break;
            }
        }
        return info;
    }
    /// <summary>
    /// Returns the first chain in file order that lists the skill in any of its slots, so a skill
    /// used by several chains resolves to the earliest one. Returns null when no chain contains it.
    /// </summary>
    public DTSkillChainActionInfo GetDTSkillChainActionInfoByContainedSkillUid(int nSkillUid)
    {
        for (int i = 0; i < m_listDTSkillChainActionInfo.Count; i++)
        {
            DTSkillChainActionInfo kInfo = m_listDTSkillChainActionInfo[i];
            for( int j = 0; j < kInfo.m_skillTids.Length; ++j)
            {
                if(kInfo.GetskillTids(j) == nSkillUid)
                {
                    return kInfo;
                }
            }
        }
        return null;

    }
}
