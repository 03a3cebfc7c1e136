/*
 * Parses chapter rows into lists grouped by chapter level, kept in file order, and counts the
 * rows. The getters search those lists: by chapter tid, by chapter number, by stage tid (within
 * one level or across all levels), and by position. Getters that index m_dicDTChapterInfo[level]
 * directly throw KeyNotFoundException for a level that had no rows.
 */
using UnityEngine;
using System;
using System.IO;
using System.Collections.Generic;
using the_nine_define;

public partial class GameDataManager : MonoBehaviour
{
    /// <summary>
    /// Each level's list keeps file order. GetChapterIndex and the first-match getters depend on
    /// that order.
    /// </summary>
    public Dictionary<E_CHAPTER_LEVEL, List<DTChapterInfo>> m_dicDTChapterInfo = new Dictionary<E_CHAPTER_LEVEL, List<DTChapterInfo>>();
    /// <summary>
    /// Counts every parsed row across all levels. Parsing the same text again adds to the count.
    /// </summary>
    public int m_nTotalChapterCount = 0;

    public void ParserDTChapterInfo(object obj)
    {
        string strText = (string)obj;

        StringReader reader = new StringReader(strText);

        string lineText = reader.ReadLine();
        while ((lineText = reader.ReadLine()) != null)
        {
            string[] vecText = lineText.Split(',');
            DTChapterInfo newInfo = new DTChapterInfo();

            int index = 0;
            // 20 columns: seven leading fields, ten stage tids, then three resource tids.
            newInfo._nChapterTID = Value.GetInt(ref vecText[index++], true);
            newInfo.m_limitType = (E_STAGE_LIMIT_TYPE)int.Parse(vecText[index++]);
            newInfo._nLImitChapterTid = Value.GetInt(ref vecText[index++], true);
            newInfo._nLimitStageTid = Value.GetInt(ref vecText[index++], true);
            newInfo.m_chapterLevel = (E_CHAPTER_LEVEL)int.Parse(vecText[index++]);
            newInfo._nChapterNum = Value.GetInt(ref vecText[index++], true);
            newInfo._nTIDForName = Value.GetInt(ref vecText[index++], true);
            newInfo._StageTIDs = new int[10];
            for (int i = 0; i < 10; i++)
            {
                newInfo._StageTIDs[i] = Value.GetInt(ref vecText[index++], true);
            }
            newInfo._nChapterMapResTid = Value.GetInt(ref vecText[index++], true);
            newInfo._nResTidForMapScene = Value.GetInt(ref vecText[index++], true);
            newInfo._nResChapterBGId = Value.GetInt(ref vecText[index++], true);

            List<DTChapterInfo> listDTChapterInfo = null;
            // Creates a level's list the first time that level appears.
            if (m_dicDTChapterInfo.ContainsKey(newInfo.m_chapterLevel))
            {
                listDTChapterInfo = m_dicDTChapterInfo[newInfo.m_chapterLevel];
            }
            else
            {
                listDTChapterInfo = new List<DTChapterInfo>();

                m_dicDTChapterInfo[newInfo.m_chapterLevel] = listDTChapterInfo;
            }

            listDTChapterInfo.Add(newInfo);
            m_nTotalChapterCount++;
        }

        reader.Close();
    }

    public DTChapterInfo GetDTChapterInfo(int nTID)
    {
        // Searches every level in dictionary enumeration order and returns the first chapter with
        // this tid, or null.
        foreach (KeyValuePair<E_CHAPTER_LEVEL, List<DTChapterInfo>> iter in m_dicDTChapterInfo)
        {
            List<DTChapterInfo> chapterList = iter.Value;
            foreach (DTChapterInfo chapterInfo in chapterList)
            {
                if (chapterInfo.nChapterTID == nTID)
                    return chapterInfo;
            }
        }

        return null;
    }

    /// <summary>
    /// Leaves result null when no chapter in the level has this number.
    /// </summary>
    public void GetDTChapterInfoByChapterNum(E_CHAPTER_LEVEL level, int chapterNum, out DTChapterInfo result)
    {
        result = null;

        for (int i = 0; i < m_dicDTChapterInfo[level].Count; ++i)
        {
            if (m_dicDTChapterInfo[level][i].nChapterNum == chapterNum)
            {
                result = m_dicDTChapterInfo[level][i];
                break;
            }
        }
    }

    public DTChapterInfo GetDTChapterInfoForStageTid(E_CHAPTER_LEVEL level, int nStageTID)
    {
        DTChapterInfo result = null;

        foreach (DTChapterInfo chapterData in m_dicDTChapterInfo[level])
        {
            foreach (int stageTid in chapterData._StageTIDs)
            {
                // Each stored stage value is passed through Base64.SecureInt before comparing.
                // GetStageIndex compares through GetStageTID instead.
                if (Base64.SecureInt(stageTid) == nStageTID)
                {
                    result = chapterData;
                    break;
                }
            }

            if (result != null)
                break;
        }

        return result;
    }

    /// <summary>
    /// Searches all levels using ContainsStage and returns the first chapter that holds the stage.
    /// </summary>
    public DTChapterInfo GetDTChapterInfoForStageTid(int nStageTID)
    {
        foreach (KeyValuePair<E_CHAPTER_LEVEL, List<DTChapterInfo>> iter in m_dicDTChapterInfo)
        {
            List<DTChapterInfo> chapterList = iter.Value;
            foreach (DTChapterInfo chapterInfo in chapterList)
            {
                if (chapterInfo.ContainsStage(nStageTID))
                    return chapterInfo;
            }
        }

        return null;
    }

    public DTChapterInfo GetDTChapterInfoForFirst(E_CHAPTER_LEVEL level)
    {
        DTChapterInfo result = null;

        foreach (DTChapterInfo chapterData in m_dicDTChapterInfo[level])
        {
            // Chapter number 0 is treated as the level's first chapter.
            if (chapterData.nChapterNum == 0)
            {
                result = chapterData;
                break;
            }
        }

        return result;
    }

    public int GetChapterTidForStageTid(E_CHAPTER_LEVEL level, int nStageTID)
    {
        DTChapterInfo result = GetDTChapterInfoForStageTid(level, nStageTID);
        if (result != null)
            return result.nChapterTID;

        return 0;
    }

    public int GetChapterNumForStageTid(E_CHAPTER_LEVEL level, int nStageTID)
    {
        DTChapterInfo result = GetDTChapterInfoForStageTid(level, nStageTID);
        if (result != null)
            return result.nChapterNum;

        // Returns -1 rather than 0 when not found, because 0 is a real chapter number (the first
        // chapter).
        return -1;
    }

    /// <summary>
    /// Returns the 1-based slot of the stage within the first chapter that holds it. For example, a
    /// stage in _StageTIDs[2] gives 3. Returns 0 when not found.
    /// </summary>
    public int GetStageIndex(E_CHAPTER_LEVEL level, int nStageTID)
    {
        foreach (DTChapterInfo chapterData in m_dicDTChapterInfo[level])
        {
            for (int i = 0; i < chapterData._StageTIDs.Length; ++i)
            {
                if (chapterData.GetStageTID(i) == nStageTID)
                    return i + 1;
            }
        }

        return 0;
    }

    /// <summary>
    /// Zero-based position within the level's list, which is file order. Returns -1 when the
    /// chapter is absent.
    /// </summary>
    public int GetChapterIndex(E_CHAPTER_LEVEL level, int nChapterTID)
    {
        for (int i = 0; i < m_dicDTChapterInfo[level].Count; ++i)
        {
            if (m_dicDTChapterInfo[level][i].nChapterTID == nChapterTID)
                return i;
        }

        return -1;
    }

}
