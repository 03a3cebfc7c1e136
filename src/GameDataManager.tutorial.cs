/*
 * Loads three tutorial tables (characters, talk scripts and stages) from CSV text, skipping each
 * header line. Characters and talks are kept both in a tid dictionary and in a file-order list.
 * Stages are only kept by tid, and the area getters look inside a stage's five area entries by
 * area number. Each parser must run before its getters.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using the_nine_define;
using System.IO;

public partial class GameDataManager : MonoBehaviour
{
    /// <summary>
    /// The dictionary and the list hold the same objects. The list exists for the search by job.
    /// </summary>
    private Dictionary<int, DTBattleTutorialCharacterInfo> m_dicTutorialCharacterInfo = new Dictionary<int, DTBattleTutorialCharacterInfo>();
    private List<DTBattleTutorialCharacterInfo> m_listTutorialCharacterInfo = new List<DTBattleTutorialCharacterInfo>();
    /// <summary>
    /// Talks are held the same way as characters. Only the dictionary is read by the getters here.
    /// </summary>
    private Dictionary<int, DTBattleTutorialTalk> m_dicTutorialTalkInfo = new Dictionary<int, DTBattleTutorialTalk>();
    private List<DTBattleTutorialTalk> m_listTutorialTalkInfo = new List<DTBattleTutorialTalk>();
    /// <summary>
    /// Stages are held only by tid. Both area getters go through GetDTTutorialStageInfo.
    /// </summary>
    private Dictionary<int, DTBattleTutorialStageInfo> m_dicTutorialStageInfo = new Dictionary<int, DTBattleTutorialStageInfo>();

    public void ParserBattleTutorialCharacter(object obj)
    {
        string strText = (string)obj;

        StringReader reader = new StringReader(strText);
        string lineText = reader.ReadLine();

        // 첫줄 스킵
        while ((lineText = reader.ReadLine()) != null)
        {
            string[] vecText = lineText.Split(',');
            DTBattleTutorialCharacterInfo newInfo = new DTBattleTutorialCharacterInfo();

            int index = 0;
            // 27 columns: six leading fields, then four slots of five skill numbers each, then the
            // tip description.
            newInfo._nTid = Value.GetInt(ref vecText[index++]);
            newInfo._eJob = (E_CHAR_JOB_TYPE)Value.GetInt(ref vecText[index++]);
            newInfo._nLevel = Value.GetInt(ref vecText[index++]);
            newInfo._nWeaponTid = Value.GetInt(ref vecText[index++]);
            newInfo._nArmorTid = Value.GetInt(ref vecText[index++]);
            newInfo._nWingTid = Value.GetInt(ref vecText[index++]);
            // Each slot reads five consecutive columns. Slot 1, for example, uses columns 11–15.
            for (int i = 0; i < 4; i++)
            {
                DTBattleTutorialCharacterInfo.SLOTSKILLINFO slotInfo = new DTBattleTutorialCharacterInfo.SLOTSKILLINFO();
                slotInfo._listSKillNumber.Add(Value.GetInt(ref vecText[index++]));
                slotInfo._listSKillNumber.Add(Value.GetInt(ref vecText[index++]));
                slotInfo._listSKillNumber.Add(Value.GetInt(ref vecText[index++]));
                slotInfo._listSKillNumber.Add(Value.GetInt(ref vecText[index++]));
                slotInfo._listSKillNumber.Add(Value.GetInt(ref vecText[index++]));
                newInfo._listSlotSkills.Add(slotInfo);
            }
            newInfo._nTipDesc = Value.GetInt(ref vecText[index++]);

            // The dictionary Add comes first, so a duplicate tid throws before the list gains an
            // entry the dictionary lacks.
            m_dicTutorialCharacterInfo.Add(newInfo._nTid, newInfo);
            m_listTutorialCharacterInfo.Add(newInfo);
        }
    }

    public DTBattleTutorialCharacterInfo GetDTTutorialCharacterInfo(int nTid)
    {
        DTBattleTutorialCharacterInfo info = null;

        if (m_dicTutorialCharacterInfo.TryGetValue(nTid, out info))
            return info;

        return null;
    }

    public DTBattleTutorialCharacterInfo GetDTTutorialCharacterInfo(E_CHAR_JOB_TYPE eJob)
    {
        DTBattleTutorialCharacterInfo retInfo = null;

        // Returns the first character in file order with this job, or null.
        retInfo = m_listTutorialCharacterInfo.Find(j => j._eJob == eJob);

        return retInfo;
    }

    public void ParserBattleTutorialTalk(object obj)
    {
        string strText = (string)obj;

        StringReader reader = new StringReader(strText);
        string lineText = reader.ReadLine();
        // 첫줄 스킵
        while ((lineText = reader.ReadLine()) != null)
        {
            string[] vecText = lineText.Split(',');
            DTBattleTutorialTalk newInfo = new DTBattleTutorialTalk();

            int index = 0;
            newInfo._nTid = Value.GetInt(ref vecText[index++]);

            // Five talks of three columns each follow the tid. Talk i starts at column 1+3i, so a
            // row needs 16 columns.
            for (int i = 0; i < 5; i++)
            {
                DTBattleTutorialTalk.CharacterAppearTalk characterTalk = new DTBattleTutorialTalk.CharacterAppearTalk();

                characterTalk._Dialogue_text = Value.GetInt(ref vecText[index++]);
                characterTalk._PortraitTextureTid = Value.GetInt(ref vecText[index++]);
                characterTalk._PortraitPos = Value.GetInt(ref vecText[index++]);

                newInfo._listAppearTalk.Add(characterTalk);
            }

            m_dicTutorialTalkInfo.Add(newInfo._nTid, newInfo);
            m_listTutorialTalkInfo.Add(newInfo);
        }
    }

    public DTBattleTutorialTalk GetDTTutorialTalkInfo(int nTid)
    {
        DTBattleTutorialTalk info = null;

        if (m_dicTutorialTalkInfo.TryGetValue(nTid, out info))
            return info;

        return null;
    }

    public void ParserBattleTutorialStage(object obj)
    {
        string strText = (string)obj;

        StringReader reader = new StringReader(strText);
        string lineText = reader.ReadLine();

        // 첫줄 스킵
        while ((lineText = reader.ReadLine()) != null)
        {
            string[] vecText = lineText.Split(',');
            DTBattleTutorialStageInfo newInfo = new DTBattleTutorialStageInfo();

            int index = 0;
            newInfo._nTid = Value.GetInt(ref vecText[index++]);
            newInfo._nTidForName = Value.GetInt(ref vecText[index++]);
            newInfo._nMonsterWaveInfo = Value.GetInt(ref vecText[index++]);

            // Five areas of three columns each follow the three leading fields. Area i starts at
            // column 3+3i, so a row needs 18 columns.
            for (int i = 0; i < 5; i++)
            {
                DTBattleTutorialStageInfo.AREAINFO areaInfo = new DTBattleTutorialStageInfo.AREAINFO();
                areaInfo._nAreaNum = Value.GetInt(ref vecText[index++]);
                areaInfo._nAreaCharacterNum = Value.GetInt(ref vecText[index++]);
                areaInfo._nAreaDialogue = Value.GetInt(ref vecText[index++]);

                newInfo._listAreaInfo.Add(areaInfo);
            }

            m_dicTutorialStageInfo.Add(newInfo._nTid, newInfo);
        }
    }

    public DTBattleTutorialStageInfo GetDTTutorialStageInfo(int nTid)
    {
        DTBattleTutorialStageInfo info = null;

        if (m_dicTutorialStageInfo.TryGetValue(nTid, out info))
            return info;

        return null;
    }

    /// <summary>
    /// Returns 0 when the stage or the area is missing, which looks the same as a stored count of
    /// 0.
    /// </summary>
    public int GetDTTutorialAreaCharacter(int nTid, int nAreaNum)
    {
        DTBattleTutorialStageInfo stageInfo = GetDTTutorialStageInfo(nTid);
        if (stageInfo != null)
        {
            // Takes the first of the five area entries with this area number.
            DTBattleTutorialStageInfo.AREAINFO areaInfo = stageInfo._listAreaInfo.Find(l => l._nAreaNum == nAreaNum);
            if (areaInfo != null)
                return areaInfo._nAreaCharacterNum;
            else
            {
                return 0;
            }
        }
        else
        {
            return 0;
        }
    }

    /// <summary>
    /// Same lookup as GetDTTutorialAreaCharacter, but returns the whole area entry, or null on any
    /// miss.
    /// </summary>
    public DTBattleTutorialStageInfo.AREAINFO GetDTTutorialAreaInfo(int nTid, int nAreaNum)
    {
        DTBattleTutorialStageInfo stageInfo = GetDTTutorialStageInfo(nTid);
        if (stageInfo != null)
        {
            DTBattleTutorialStageInfo.AREAINFO areaInfo = stageInfo._listAreaInfo.Find(l => l._nAreaNum == nAreaNum);
            if (areaInfo != null)
                return areaInfo;
            else
            {
                return null;
            }
        }
        else
        {
            return null;
        }
    }
}
