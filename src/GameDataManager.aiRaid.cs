/*
 * Turns CSV text into AI party raid stage rows and keeps each row in two places: a flat list in
 * file order and a per-open-day index of groups. In that index, each group holds one slot per
 * difficulty level. The parser must run before any of the getters, which only read these two
 * structures. Stage lookup by tid, dungeon type by group, and stage name by dungeon type are
 * linear scans of the flat list that return the first match. Open-day lookup is a dictionary read.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using System.IO;
using the_nine_define;

public partial class GameDataManager : MonoBehaviour
{
    /// <summary>
    /// Every parsed row in file order. A row whose level slot in the grouped index was later
    /// overwritten by a duplicate is still kept here.
    /// </summary>
    public List<DTAiPartyRaidStageInfo> m_listDTAiPartyRaidStageInfo = new List<DTAiPartyRaidStageInfo>();
    /// <summary>
    /// Key is the open-day enum cast to int. Each value is the list of groups seen for that day, in
    /// first-seen order.
    /// </summary>
    public Dictionary<int, List<DTAiPartyRaidStageGroupInfo>> m_dicAiPartyRaidStageInfo = new Dictionary<int, List<DTAiPartyRaidStageGroupInfo>>();

    /// <summary>
    /// The first line is a header and is discarded. A row with fewer than 22 columns throws
    /// IndexOutOfRange, and a non-numeric enum column throws from int.Parse.
    /// </summary>
    public void ParserDTAiPartyRaidStageInfo(object obj)
    {
        string strText = (string)obj;

        StringReader reader = new StringReader(strText);

        // 첫줄 스킵
        string lineText = reader.ReadLine();
        while ((lineText = reader.ReadLine()) != null)
        {
            var vecText = lineText.Split(',');

            int index = 0;

            DTAiPartyRaidStageInfo newInfo = new DTAiPartyRaidStageInfo();

            // Columns are read strictly in sequence through index++, so adding or removing a
            // column shifts every field that follows it.
            newInfo._nTid = Value.GetInt(ref vecText[index++], false);
            newInfo._nTidName = Value.GetInt(ref vecText[index++], true);
            newInfo._nResTidForScene = Value.GetInt(ref vecText[index++], true);
            newInfo.m_ticketType = (E_GAME_TICKET_TYPE)int.Parse(vecText[index++]);
            newInfo._nTicketCount = Value.GetInt(ref vecText[index++], true);
            newInfo.m_dungeonType = (E_BOJU_TYPE)int.Parse(vecText[index++]);
            newInfo._nGroupIndex = Value.GetInt(ref vecText[index++], true);
            newInfo.m_nOpenDay = (E_DAY_TYPE)int.Parse(vecText[index++]);
            newInfo.m_nlevel = (E_PARTY_RAID_LEVEL)int.Parse(vecText[index++]);
            newInfo._nAiPartyRaidBattleWaveTid = Value.GetInt(ref vecText[index++], true);
            newInfo._nClearRewardTableTid = Value.GetInt(ref vecText[index++], true);
            newInfo._nAdviceAttack = Value.GetInt(ref vecText[index++], true);
            newInfo._nAdviceDefence = Value.GetInt(ref vecText[index++], true);
            newInfo._nBgmTidForNormal = Value.GetInt(ref vecText[index++], true);
            newInfo._nBgmTidForBoss = Value.GetInt(ref vecText[index++], true);
            newInfo._nBossPreviewScale = Base64.SecureFloat(Value.GetFloat(ref vecText[index++]));
            newInfo._nBossPreviewPositionX = Base64.SecureFloat(Value.GetFloat(ref vecText[index++]));
            newInfo._nBossPreviewPositionY = Base64.SecureFloat(Value.GetFloat(ref vecText[index++]));
            newInfo._nBossPreviewPositionZ = Base64.SecureFloat(Value.GetFloat(ref vecText[index++]));
            newInfo._nBossPreviewRotationX = Base64.SecureFloat(Value.GetFloat(ref vecText[index++]));
            newInfo._nBossPreviewRotationY = Base64.SecureFloat(Value.GetFloat(ref vecText[index++]));
            newInfo._nBossPreviewRotationZ = Base64.SecureFloat(Value.GetFloat(ref vecText[index++]));

            // The first row for an open day creates that day's list together with its first group.
            if (!m_dicAiPartyRaidStageInfo.ContainsKey((int)newInfo.m_nOpenDay))
            {
                m_dicAiPartyRaidStageInfo[(int)newInfo.m_nOpenDay] = new List<DTAiPartyRaidStageGroupInfo>();
                DTAiPartyRaidStageGroupInfo newGroupInfo = new DTAiPartyRaidStageGroupInfo();
                newGroupInfo.m_nGroupIndex = newInfo.nGroupIndex;
                // Six null placeholders let a level be assigned by index. A level outside 0–5
                // throws ArgumentOutOfRangeException. For example, level 2 fills slot 2 and the
                // other slots stay null until later rows fill them.
                newGroupInfo.m_listStageInfo.Add(null);
                newGroupInfo.m_listStageInfo.Add(null);
                newGroupInfo.m_listStageInfo.Add(null);
                newGroupInfo.m_listStageInfo.Add(null);
                newGroupInfo.m_listStageInfo.Add(null);
                newGroupInfo.m_listStageInfo.Add(null);
                newGroupInfo.m_listStageInfo[(int)newInfo.m_nlevel] = newInfo;
                m_dicAiPartyRaidStageInfo[(int)newInfo.m_nOpenDay].Add(newGroupInfo);
            }
            else
            {
                //있으면,
                List<DTAiPartyRaidStageGroupInfo> listGroupInfo = m_dicAiPartyRaidStageInfo[(int)newInfo.m_nOpenDay];

                DTAiPartyRaidStageGroupInfo groupinfo = null;
                // Linear search for a group with the same group index within this day's list.
                for (int i = 0; i < listGroupInfo.Count; i++)
                {
                    if (listGroupInfo[i].m_nGroupIndex == newInfo.nGroupIndex)
                    {
                        groupinfo = listGroupInfo[i];
                        break;
                    }
                }

                //그런 그룹 없으면
                if (groupinfo == null)
                {
                    groupinfo = new DTAiPartyRaidStageGroupInfo();
                    groupinfo.m_nGroupIndex = newInfo.nGroupIndex;
                    groupinfo.m_listStageInfo.Add(null);
                    groupinfo.m_listStageInfo.Add(null);
                    groupinfo.m_listStageInfo.Add(null);
                    groupinfo.m_listStageInfo.Add(null);
                    groupinfo.m_listStageInfo.Add(null);
                    groupinfo.m_listStageInfo.Add(null);
                    m_dicAiPartyRaidStageInfo[(int)newInfo.m_nOpenDay].Add(groupinfo);
                }

                //난이도 대입
                groupinfo.m_listStageInfo[(int)newInfo.m_nlevel] = newInfo;
            }

            m_listDTAiPartyRaidStageInfo.Add(newInfo);
        }

        reader.Close();
    }

    /// <summary>
    /// Linear scan over all rows that returns the first tid match, or null when no row matches.
    /// </summary>
    public DTAiPartyRaidStageInfo GetDTAiPartyRaidStageInfo(int nTid)
    {
        DTAiPartyRaidStageInfo retInfo = null;

        for (int i = 0; i < m_listDTAiPartyRaidStageInfo.Count; i++)
        {
            if (m_listDTAiPartyRaidStageInfo[i].nTid == nTid)
            {
                retInfo = m_listDTAiPartyRaidStageInfo[i];
                break;
            }
        }

        return retInfo;
    }

	/// <summary>
	/// Returns the stored list itself, so a caller that changes it changes the table. Returns null
	/// for a day that has no rows.
	/// </summary>
	public List<DTAiPartyRaidStageGroupInfo> GetDTAiPartyRaidStageGroupList(int nOpenDay)
	{
		List<DTAiPartyRaidStageGroupInfo> info = null;

		if ( this.m_dicAiPartyRaidStageInfo.ContainsKey( nOpenDay ) ) {
			info = this.m_dicAiPartyRaidStageInfo[ nOpenDay ];
		}

		return info;
	}
	/// <summary>
	/// Returns, as an int, the dungeon type of the first row in file order with this group index.
	/// Returns 0 when no row matches.
	/// </summary>
	public int GetDTAiPartyRaidStageType(int groupId){
		int index = 0;
		for (int i = 0; i < m_listDTAiPartyRaidStageInfo.Count; i++)
		{
			if(m_listDTAiPartyRaidStageInfo[i].nGroupIndex == groupId)
			{
				index = (int)m_listDTAiPartyRaidStageInfo[i].m_dungeonType;
				break;
			}
		}

		return index;
	}
	/// <summary>
	/// Takes the first row whose dungeon type matches and fetches its name text through
	/// GetClass().GetText on Base64.SecureInt of nTidName. Returns an empty string when no row
	/// matches.
	/// </summary>
	public string GetDTAiPartyRaidStageName(int dg_boju_type){
		string strBattelName = string.Empty;

		for (int i = 0; i < m_listDTAiPartyRaidStageInfo.Count; i++)
		{
			if((int)m_listDTAiPartyRaidStageInfo[i].m_dungeonType == dg_boju_type)
			{
				 strBattelName = GetClass().GetText(Base64.SecureInt(m_listDTAiPartyRaidStageInfo[ i ].nTidName));
				break;
			}
		}
		return strBattelName;
	}
}
