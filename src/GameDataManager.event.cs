/*
 * Loads challenge win-streak rewards from CSV into a list in file order, then finds either the
 * exact reward for a win count or the next reward above it.
 */
using UnityEngine;
using System;
using System.IO;
using System.Collections.Generic;
using the_nine_define;

public partial class GameDataManager : MonoBehaviour
{
	public List<DTChallengeWinFixReward> m_listDTChallengeWinFixReward = new List<DTChallengeWinFixReward>();

    public void ParserDTChallengeWinFixReward(object obj)
    {
        string strText = (string)obj;

		StringReader reader = new StringReader( strText );

		// 첫줄 스킵
		string lineText = reader.ReadLine();
		while ( (lineText = reader.ReadLine()) != null )
		{
			var vecText = lineText.Split(',');

			int index = 0;

			DTChallengeWinFixReward newInfo = new DTChallengeWinFixReward();

			// Five columns: tid, win count, reward category, reward tid and reward value.
			newInfo._nTId = Value.GetInt( ref vecText[index++], false );
            newInfo._winFixCount = Value.GetInt(ref vecText[index++], true);
            newInfo.m_winFixRewardCategoryType = (E_CATEGORY_TYPE)int.Parse( vecText[index++] );
            newInfo._winFixRewardtId = Value.GetInt(ref vecText[index++], true);
            newInfo._winFixRewardValue = Value.GetInt(ref vecText[index++], true);

			m_listDTChallengeWinFixReward.Add( newInfo );
		}

		reader.Close();
    }

    /// <summary>
    /// Returns the first entry in file order whose win count exceeds WinCount, so it is the nearest
    /// one only if rows ascend. For example, thresholds 3, 5, 10 with WinCount 5 give the 10 row.
    /// Returns null once WinCount reaches the last threshold.
    /// </summary>
    public DTChallengeWinFixReward GetNextFixReward(int WinCount)
    {
        DTChallengeWinFixReward retInfo = null;

        for (int i = 0; i < m_listDTChallengeWinFixReward.Count; i++)
        {
            if (m_listDTChallengeWinFixReward[i].winFixCount > WinCount)
            {
                retInfo = m_listDTChallengeWinFixReward[i];
                break;
            }
        }
        return retInfo;
    }

    /// <summary>
    /// Exact threshold match, first in file order, or null.
    /// </summary>
    public DTChallengeWinFixReward GetFixReward(int WinCount)
    {
        DTChallengeWinFixReward retInfo = null;

        for (int i = 0; i < m_listDTChallengeWinFixReward.Count; i++)
        {
            if (m_listDTChallengeWinFixReward[i].winFixCount == WinCount)
            {
                retInfo = m_listDTChallengeWinFixReward[i];
                break;
            }
        }
        return retInfo;
    }
}
