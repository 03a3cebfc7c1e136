/*
 * Turns comma-separated table text into record objects for monsters, NPCs, open-field bosses,
 * groups, quest groups, stages, package boxes and quests, and answers lookups on them. Each parser
 * skips a header line, splits every later line on commas and reads columns in a fixed order
 * through a running index. It then stores the record in this manager's lists or dictionaries.
 * Getters either use TryGetValue on a dictionary or scan a list and return the first match in file
 * order. The parsers must run before the matching getters. FindNextMoveToStageTid walks the stage
 * warp links to pick the next stage on a route.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Globalization;
using the_nine_define;

public partial class GameDataManager : MonoBehaviour
{
    #region Monster

    /// <summary>
    /// obj must be the whole table as a string, because the cast throws InvalidCastException for
    /// any other type. A row needs at least 35 columns in this order: tid, name, level, weak
    /// attribute, atk, def, hp, four speed and critical floats, armour type, AI, ten skill tids,
    /// six elemental rates, mob resource, icon atlas, icon name, description, drop exp and drop
    /// gold. Extra trailing columns are ignored.
    /// </summary>
    public void ParserDTMonsterInfo(System.Object obj)
    {
        string tableString = (string)obj;

        StringReader reader = new StringReader(tableString);
        // This first ReadLine takes the header row, and the loop overwrites its result, so header
        // text is never parsed as data.
        string lineString = reader.ReadLine();

        // The loop stops when ReadLine returns null at the end of the text. A blank line splits
        // into one empty field, so reading the second column of that row throws
        // IndexOutOfRangeException.
        while (true)
        {
            lineString = reader.ReadLine();
            if (lineString == null) break;

            // The split has no quoting, so a comma inside a cell shifts every later column by one
            // and misaligns the rest of that row.
            string[] _data = lineString.Split(',');
            // Each read uses _index and then increments it, so the order of the statements below
            // is the column mapping. Adding, removing or moving one read shifts every column after
            // it.
            Int32 _index = 0;

            DTMonsterInfo _read = new DTMonsterInfo();

            _read._nTid = Value.GetInt(ref _data[_index++], false);
            _read._nTidForName = Value.GetInt(ref _data[_index++], true);
            _read._nLevel = Value.GetInt(ref _data[_index++], true);

            // int.Parse throws FormatException on an empty or non-numeric cell. The enum cast
            // accepts any integer, including one that no E_ATTRIBUTE_TYPE member defines.
            _read.m_weakAttribute = (E_ATTRIBUTE_TYPE)int.Parse(_data[_index++]);

            _read._nAtk = Value.GetInt(ref _data[_index++], true);
            _read._nDef = Value.GetInt(ref _data[_index++], true);
            _read._lHp = Value.GetLong(ref _data[_index++]);
            _read._fMoveSpeed = Base64.SecureFloat(Value.GetFloat(ref _data[_index++]));
            _read._fAtkSpeed = Base64.SecureFloat(Value.GetFloat(ref _data[_index++]));
            _read._fCriticalRate = Base64.SecureFloat(Value.GetFloat(ref _data[_index++]));
            _read._fCriticalAddDamageRate = Base64.SecureFloat(Value.GetFloat(ref _data[_index++]));

            _read.m_mobArmourType = (E_MOB_ARMOUR_TYPE)int.Parse(_data[_index++]);

            _read._nAIUid = Value.GetInt(ref _data[_index++], true);

            // The ten skill columns sit at zero-based indices 13 to 22 and fill slots 0 to 9 in
            // order. Empty skill slots are kept as read, not filtered out.
            _read.m_skillTids = new int[10];
            _read.m_skillTids[0] = Value.GetInt(ref _data[_index++], true);
            _read.m_skillTids[1] = Value.GetInt(ref _data[_index++], true);
            _read.m_skillTids[2] = Value.GetInt(ref _data[_index++], true);
            _read.m_skillTids[3] = Value.GetInt(ref _data[_index++], true);
            _read.m_skillTids[4] = Value.GetInt(ref _data[_index++], true);
            _read.m_skillTids[5] = Value.GetInt(ref _data[_index++], true);
            _read.m_skillTids[6] = Value.GetInt(ref _data[_index++], true);
            _read.m_skillTids[7] = Value.GetInt(ref _data[_index++], true);
            _read.m_skillTids[8] = Value.GetInt(ref _data[_index++], true);
            _read.m_skillTids[9] = Value.GetInt(ref _data[_index++], true);

            // The six elemental rates are read as fire, water and thunder attack, then fire, water
            // and thunder defence, in that column order.
            _read._fFireAtkAddRate = Base64.SecureFloat(Value.GetFloat(ref _data[_index++]));
            _read._fWaterAtkAddRate = Base64.SecureFloat(Value.GetFloat(ref _data[_index++]));
            _read._fThunderAtkAddRate = Base64.SecureFloat(Value.GetFloat(ref _data[_index++]));
            _read._fFireDefAddRate = Base64.SecureFloat(Value.GetFloat(ref _data[_index++]));
            _read._fWaterDefAddRate = Base64.SecureFloat(Value.GetFloat(ref _data[_index++]));
            _read._fThunderDefAddRate = Base64.SecureFloat(Value.GetFloat(ref _data[_index++]));

            _read._nMobResTid = Value.GetInt(ref _data[_index++], true);

            _read._nIconAtlasResTid = Value.GetInt(ref _data[_index++], true);
            _read._strIconName = Value.GetString(ref _data[_index++], true); 
            _read._nTidDes = Value.GetInt(ref _data[_index++], true);
            _read._nDropExp = Value.GetInt(ref _data[_index++], true);
            _read._nDropGold = Value.GetInt(ref _data[_index++], true);

            // Dictionary.Add throws ArgumentException when a tid appears twice, whether in one
            // table or because the parser is called a second time.
            m_dicMonsterInfo.Add(_read._nTid, _read);
        }
        reader.Close();
    }

    /// <summary>
    /// TryGetValue leaves _info at null for an unknown tid, so the result is null in that case.
    /// </summary>
    public DTMonsterInfo GetDTMonsterInfo(Int32 nTID)
    {
        DTMonsterInfo _info = null;
        if (m_dicMonsterInfo.TryGetValue(nTID, out _info))
            return _info;

        return null;
    }

    #endregion // Monster

    #region NPC

    /// <summary>
    /// NPC rows need 50 columns, listed in the Korean notes below in the same order as the reads.
    /// Rows go into a list, not a dictionary, so duplicate tids are accepted, and the tid lookup
    /// returns the first one.
    /// </summary>
    public void ParserDTNPCInfo(System.Object obj)
    {
        // TID			고유 아이디	
		// NameTid		이름 (고유 TID)	
		// NPCType		NPC 종류	
		// NPCType2		NPC 종류	
		// ContentsNameTid	컨텐츠 아이콘 이름(고유 TID)	
		// ContentsType1	컨텐츠 종류	
		// ContentsType2	컨텐츠 종류	
		// ContentsType3	컨텐츠 종류	
		// ContentsType4	컨텐츠 종류	
		// ContentsType5	컨텐츠 종류	
		// TownTid1		타운 아이디
		// TownTid2		타운 아이디
		// TownTid3		타운 아이디
		// TownTid4		타운 아이디
		// OpenFieldStageGroup1		오픈필드 스테이지 그룹 아이디 (OpenFieldStageGroup.xlsx 파일 참조) NPCType 이 TOWN_TELEPORT 가 아닐 경우 0	
		// OpenFieldStageGroup2		오픈필드 스테이지 그룹 아이디 (OpenFieldStageGroup.xlsx 파일 참조) npc 종류가 town_teleport가 아닐 경우 0	
		// OpenFieldStageGroup3		오픈필드 스테이지 그룹 아이디 (OpenFieldStageGroup.xlsx 파일 참조) NPCType 이 TOWN_TELEPORT 가 아닐 경우 0	
		// OpenFieldStageGroup4		오픈필드 스테이지 그룹 아이디 (OpenFieldStageGroup.xlsx 파일 참조) npc 종류가 town_teleport가 아닐 경우 0	
		// OpenFieldStageGroup5		오픈필드 스테이지 그룹 아이디 (OpenFieldStageGroup.xlsx 파일 참조) npc 종류가 town_teleport가 아닐 경우 0	
		// SoundFXTid	효과음	
		// JobMenuTextTid	텍스트 아이디(고유 TID)	
		// TalkPositive	대사 (고유 TID)	
		// TalkNagative01	대사 (고유 TID)	
		// TalkNagative02	대사 (고유 TID)	
		// TalkNagative03	대사 (고유 TID)	
		// MessageBallonTextTid01	카페에 설정된 텍스트 아이디(고유 TID)	
		// MessageBallonTextTid02	카페에 설정된 텍스트 아이디(고유 TID)	
		// MessageBallonTextTid03	카페에 설정된 텍스트 아이디(고유 TID)	
		// MessageBallonTextTid04	카페에 설정된 텍스트 아이디(고유 TID)	
		// MessageBallonTextTid05	카페에 설정된 텍스트 아이디(고유 TID)	
		// MessageBallonTextTid06	카페에 설정된 텍스트 아이디(고유 TID)	
		// MessageBallonTextTid07	카페에 설정된 텍스트 아이디(고유 TID)	
		// MessageBallonTextTid08	카페에 설정된 텍스트 아이디(고유 TID)	
		// MessageBallonTextTid09	카페에 설정된 텍스트 아이디(고유 TID)	
		// MessageBallonTextTid10	카페에 설정된 텍스트 아이디(고유 TID)	
		// ResourceTid	이펙트 아이디	
		// ScaleValue1	NPC 스케일 값	
		// ScaleValue2	NPC 스케일 값	
		// ScaleValue3	NPC 스케일 값	
		// PortraitResTid	캐릭터 포트레이틑 아틀라스 이미지 아이디	
		// PortraitPivotScale	캐릭터 포트레이틑 스케일값	
		// PortraitCenterPos_X	캐릭터 포트레이틑 X 좌표	
		// PositiveSoundFx01	캐릭터 대화 보이스(준비 됨) 사운드 아이디	
		// PositiveSoundFx02	캐릭터 대화 보이스(준비 됨) 사운드 아이디	
		// PositiveSoundFx03	캐릭터 대화 보이스(준비 됨) 사운드 아이디	
		// PositiveSoundFx04	캐릭터 대화 보이스(준비 됨) 사운드 아이디	
		// PositiveSoundFx05	캐릭터 대화 보이스(준비 됨) 사운드 아이디	
		// NagativeSoundFx01	캐릭터 대화 보이스(Empty) 사운드 아이디	
		// NagativeSoundFx02	캐릭터 대화 보이스(Empty) 사운드 아이디	
		// NagativeSoundFx03	캐릭터 대화 보이스(Empty) 사운드 아이디	
        string tableString = (string)obj;

        StringReader reader = new StringReader(tableString);
        string lineString = reader.ReadLine();

        while (true)
        {
            lineString = reader.ReadLine();
            if (lineString == null) break;

            string[] _data = lineString.Split(',');

            DTNPCInfo _read = new DTNPCInfo();

            Int32 _index = 0;
            _read._nTid = Value.GetInt(ref _data[_index++], false);
            _read._nNameTid = Value.GetInt(ref _data[_index++], true);

            // The two NPC type columns are parsed with int.Parse, so an empty cell throws
            // FormatException instead of falling back to a default.
            _read.m_eNPCType = (E_NPC_TYPE)int.Parse(_data[_index++]);
            _read.m_eNPCType2 = (E_NPC_TYPE2)int.Parse(_data[_index++]);

            _read._nContentsNameTid = Value.GetInt(ref _data[_index++], true);

            // The array length drives the loop, so exactly five content-type columns are read.
            _read.m_contentsType = new E_CONTENT_TYPE[5];
            for (int ii = 0; ii < _read.m_contentsType.Length; ii++)
                _read.m_contentsType[ii] = (E_CONTENT_TYPE)int.Parse(_data[_index++]);

            Int32 _townGroup = 0;
            // Four town columns in a row; only non-zero ids are kept, so m_nTownTids holds just
            // the towns that are set, as plain tids (the NPC talk looks the towns up by them).
            for (int ii = 0; ii < 4; ii++ )
            {
                _townGroup = Value.GetInt(ref _data[_index++], true);
                if (Base64.SecureInt(_townGroup) != 0)
                    _read.m_nTownTids.Add(Base64.SecureInt(_townGroup));
            }

            // Unlike the town columns, all five stage-group values are kept, zeros included, so
            // index ii always matches column OpenFieldStageGroup(ii+1).
            _read.m_nOpenFieldStageGroup = new Int32[5];
            for (int ii = 0; ii < _read.m_nOpenFieldStageGroup.Length; ii++)
            {
                _read.m_nOpenFieldStageGroup[ii] = Value.GetInt(ref _data[_index++], true);
            }
            
            _read._nSoundFXTid = Value.GetInt(ref _data[_index++], true);

            _read._nJobMenuTextTid = Value.GetInt(ref _data[_index++], true);
            
            _read._nTalkPositive = Value.GetInt(ref _data[_index++], true);

            _read._nTalkNagative01 = Value.GetInt(ref _data[_index++], true);
            _read._nTalkNagative02 = Value.GetInt(ref _data[_index++], true);
            _read._nTalkNagative03 = Value.GetInt(ref _data[_index++], true);
            // All ten balloon text ids are appended without a zero filter, so every parsed NPC
            // gets ten entries here, and empty slots stay in the list.
            _read.m_listMessageBallonTextTids.Add(Value.GetInt(ref _data[_index++], true));
            _read.m_listMessageBallonTextTids.Add(Value.GetInt(ref _data[_index++], true));
            _read.m_listMessageBallonTextTids.Add(Value.GetInt(ref _data[_index++], true));
            _read.m_listMessageBallonTextTids.Add(Value.GetInt(ref _data[_index++], true));
            _read.m_listMessageBallonTextTids.Add(Value.GetInt(ref _data[_index++], true));
            _read.m_listMessageBallonTextTids.Add(Value.GetInt(ref _data[_index++], true));
            _read.m_listMessageBallonTextTids.Add(Value.GetInt(ref _data[_index++], true));
            _read.m_listMessageBallonTextTids.Add(Value.GetInt(ref _data[_index++], true));
            _read.m_listMessageBallonTextTids.Add(Value.GetInt(ref _data[_index++], true));
            _read.m_listMessageBallonTextTids.Add(Value.GetInt(ref _data[_index++], true));

            _read._nResourceTid = Value.GetInt(ref _data[_index++], true);
            // The arguments are evaluated left to right, so the three scale columns map to x, y, z
            // in that order. float.Parse uses the invariant culture, so '.' is the decimal separator.
            _read.m_npcScaleValue.Set(float.Parse(_data[_index++], CultureInfo.InvariantCulture),
                                        float.Parse(_data[_index++], CultureInfo.InvariantCulture),
                                        float.Parse(_data[_index++], CultureInfo.InvariantCulture));

            _read._nPortraitResTid = Value.GetInt(ref _data[_index++], true);

            // The portrait scale and X position are the last float pair before the voice columns;
            // the portrait resource tid is read just before them.
            _read._fPortraitScale = Base64.SecureFloat(Value.GetFloat(ref _data[_index++]));
            _read._fPortraitX = Base64.SecureFloat(Value.GetFloat(ref _data[_index++]));

            // Up to five positive voice ids are kept, skipping zeros. The value added is the one
            // GetInt returned, while the town loop adds the SecureInt result.
            Int32 _sound = 0;
            for (int ii = 0; ii < 5; ii++ )
            {
                _sound = Value.GetInt(ref _data[_index++], true);
                if (Base64.SecureInt(_sound) != 0)
                    _read.m_listPositiveSoundFx.Add(_sound);
            }
            
            // The same zero filter applies to the three negative voice columns, which close the
            // row at index 49.
            for (int ii = 0; ii < 3; ii++)
            {
                _sound = Value.GetInt(ref _data[_index++], true);
                if (Base64.SecureInt(_sound) != 0)
                    _read.m_listNagativeSoundFx.Add(_sound);
            }
            // Records are kept in file order, which decides which NPC the linear lookups below
            // find first.
            m_listDTNPCInfo.Add(_read);
        }
        reader.Close();
    }

    /// <summary>
    /// 위상과 무관하게 한개만 있는 NPC 찾기
    /// </summary>
    /// <param name="tid"></param>
    /// <returns></returns>
    public DTNPCInfo GetDTNPCInfo(int tid)
    {
        // Linear scan in file order that returns the first NPC with this tid, or null when none
        // matches.
        for (int i = 0; i < m_listDTNPCInfo.Count; i++)
        {
            if (m_listDTNPCInfo[i].nTid == tid)
            {
                return m_listDTNPCInfo[i];
            }
        }
        return null;
    }

    /// <summary>
    /// 위상으 무관하게 고유한 npc 타입으로 찾기
    /// </summary>
    /// <param name="eNPCType"></param>
    /// <returns></returns>
    public DTNPCInfo GetDTNPCInfoByType(E_NPC_TYPE eNPCType)
    {
        // Only the first NPC of the given type in file order is returned. Other NPCs sharing that
        // type are never reached through this method.
        for (int i = 0; i < m_listDTNPCInfo.Count; i++)
        {
            if (m_listDTNPCInfo[i].m_eNPCType == eNPCType)
            {
                return m_listDTNPCInfo[i];
            }
        }
        return null;
    }

    #endregion // NPC

    #region OpenField
    /// <summary>
    /// Six integer columns per row: tid, minimum and maximum character level, and the attack,
    /// defence and HP add rates. Rows are appended in file order, which the level lookup depends
    /// on.
    /// </summary>
    public void ParserDTOpenFieldBossBalanceInfo(System.Object obj)
    {
        // [보스 몬스터 난이도 밸런스 정보 테이블]
        //  명칭 테이블          Tid              CharLvMin         CharLvMax            BossAttAddRate        BossDefAddRate        BossHpAddRate          
        //  변수 타입            Int              Int              Int                     Int                    Int                   Int
        string tableString = (string)obj;

        StringReader reader = new StringReader(tableString);
        string lineString = reader.ReadLine();

        while (true)
        {
            lineString = reader.ReadLine();
            if (lineString == null) break;

            string[] _data = lineString.Split(',');

            DTOpenFieldBossBalanceInfo _read = new DTOpenFieldBossBalanceInfo();

            Int32 _index = 0;
            _read._nTid = Value.GetInt(ref _data[_index++], false);
            _read._nCharLvMin = Value.GetInt(ref _data[_index++], true);
            _read._nCharLvMax = Value.GetInt(ref _data[_index++], true);
            _read._nAttAddRate = Value.GetInt(ref _data[_index++], true);
            _read._nDefAddRate = Value.GetInt(ref _data[_index++], true);
            _read._nHpAddRate = Value.GetInt(ref _data[_index++], true);

            m_listDTOpenFieldBossBalanceInfo.Add(_read);
        }
        reader.Close();
    }

    /// <summary>
    /// Returns the first row whose tid matches, or null.
    /// </summary>
    public DTOpenFieldBossBalanceInfo GetDTOpenFieldBossBalanceInfo(Int32 nTid)
    {
        DTOpenFieldBossBalanceInfo _info = null;
        for (int i = 0; i < m_listDTOpenFieldBossBalanceInfo.Count; i++)
        {
            if (m_listDTOpenFieldBossBalanceInfo[i].nTid == nTid)
            {
                _info = m_listDTOpenFieldBossBalanceInfo[i]; 
                break;
            }
        }
        return _info;
    }

    /// <summary>
    /// Picks the first row in file order whose inclusive range nCharLvMin..nCharLvMax contains
    /// nCharLv. With rows 1-10 and 11-20, level 15 gets the second row. Level 25 or level 0 matches
    /// nothing and falls back to the last row, which is again 11-20. The list must hold at least
    /// one row, or the fallback index is -1 and throws ArgumentOutOfRangeException.
    /// </summary>
    public DTOpenFieldBossBalanceInfo GetDTOpenFieldBossBalanceInfoForLevel(Int32 nCharLv)
    {
        DTOpenFieldBossBalanceInfo _info = null;
        for(int i = 0; i < m_listDTOpenFieldBossBalanceInfo.Count; i++)
        {
            if(m_listDTOpenFieldBossBalanceInfo[i].nCharLvMin <= nCharLv && m_listDTOpenFieldBossBalanceInfo[i].nCharLvMax >= nCharLv)
            {
                _info = m_listDTOpenFieldBossBalanceInfo[i]; 
                break;
            }
        }
        if (_info == null)
            _info = m_listDTOpenFieldBossBalanceInfo[m_listDTOpenFieldBossBalanceInfo.Count - 1];

        return _info;
    }

    /// <summary>
    /// Seven columns per row; the appear interval is the only float. Each row goes both into the
    /// flat list for tid lookups and into a per-stage list keyed by OpenFieldStageTid.
    /// </summary>
    public void ParserDTOpenFieldBossInfo(System.Object obj)
    {
        // [오픈필드 보스 정보 테이블]
        //  명칭 테이블          Tid              OpenFieldStageTid         BossMonsterTid            AppearPosId        AppearTimeInterval        MsgStartTid          MsgEndTid
        //  변수 타입            Int              Int                         Int                       Int                Int                       Int                  Int
        string tableString = (string)obj;

        StringReader reader = new StringReader(tableString);
        string lineString = reader.ReadLine();

        while (true)
        {
            lineString = reader.ReadLine();
            if (lineString == null) break;

            string[] _data = lineString.Split(',');
            Int32 _index = 0;

            DTOpenFieldBossInfo _read = new DTOpenFieldBossInfo();

            _read._nTid = Value.GetInt(ref _data[_index++], false);
            _read._nOpenFieldStageTid = Value.GetInt(ref _data[_index++], true);
            _read._nBossMonsterTid = Value.GetInt(ref _data[_index++], true);
            _read._nAppearPosId = Value.GetInt(ref _data[_index++], true);
            _read._fAppearTimeInterval = Base64.SecureFloat(Value.GetFloat(ref _data[_index++]));
            _read._nMsgStartTid = Value.GetInt(ref _data[_index++], true);
            _read._nMsgEndTid = Value.GetInt(ref _data[_index++], true);

            m_listDTOpenFieldBossInfo.Add(_read);
            // Rows for one stage are grouped in file order. The first row of a stage creates the
            // list, and later rows append to it.
            if(m_dicDTOpenFieldBossInfo.ContainsKey(_read.nOpenFieldStageTid))
            {
                m_dicDTOpenFieldBossInfo[_read.nOpenFieldStageTid].Add(_read);
            }
            else
            {
                m_dicDTOpenFieldBossInfo[_read.nOpenFieldStageTid] = new List<DTOpenFieldBossInfo>();
                m_dicDTOpenFieldBossInfo[_read.nOpenFieldStageTid].Add(_read);
            }
        }
        reader.Close();
    }

    /// <summary>
    /// Linear scan that returns the first boss row with this tid, or null.
    /// </summary>
    public DTOpenFieldBossInfo GetDTOpenFieldBossInfo(Int32 nTid)
    {
        DTOpenFieldBossInfo _info = null;
        for (int i = 0; i < m_listDTOpenFieldBossInfo.Count; i++)
        {
            if (m_listDTOpenFieldBossInfo[i].nTid == nTid)
            {
                _info = m_listDTOpenFieldBossInfo[i]; 
                break;
            }
        }
        return _info;
    }

    /// <summary>
    /// Returns the stored per-stage list itself, not a copy, so changes a caller makes to it also
    /// change what later calls see. Returns null for a stage with no bosses.
    /// </summary>
    public List<DTOpenFieldBossInfo> GetDTOpenFieldBossInfos(Int32 nOpenFieldStageTid)
    {
        List<DTOpenFieldBossInfo> _info = null;
        if(m_dicDTOpenFieldBossInfo.ContainsKey(nOpenFieldStageTid))
        {
            _info = m_dicDTOpenFieldBossInfo[nOpenFieldStageTid];
        }
        return _info;
    }

    /// <summary>
    /// Returns exactly two strings, start message then end message, for the first boss row on this
    /// stage whose monster matches. Returns null when no row matches. GetDTOpenFieldBossInfos
    /// returns null for a stage with no bosses, and then this also returns null.
    /// </summary>
    public List<string> GetDTOpenFieldBossAppeareString(Int32 nOpenFieldStageTid, Int32 nMobTid)
    {
        List<DTOpenFieldBossInfo> _info = GetDTOpenFieldBossInfos(nOpenFieldStageTid);
        if (_info == null)
            return null;

        List<string> _strings = new List<string>();
        // Only the first row whose boss monster matches counts. Its start and end message ids are
        // passed to GetText, and the results are added in that order.
        for(int i = 0; i < _info.Count; i++)
        {
            if(_info[i].nBossMonsterTid == nMobTid)
            {
                string strStart = GetText(_info[i].nMsgStartTid);
                string strEnd = GetText(_info[i].nMsgEndTid);
                _strings.Add(strStart);
                _strings.Add(strEnd);

                return _strings;
            }
        }
        return null;
    }

    /// <summary>
    /// Eleven columns per row: tid, name text, four stage tids, ticket type, ticket count, quest
    /// group id, max exp and battle-ready text. Rows are kept in a list in file order.
    /// </summary>
    public void ParserDTOpenFieldGroup(System.Object obj)
    {
        // [오픈필드 Group 테이블]
        //  명칭 테이블        Tid              FieldGroupNameTextTid       OpenFieldStageTid1        OpenFieldStageTid2        OpenFieldStageTid3       OpenFieldStageTid4       TicketType      TicketCount     QUEST GROUP ID	맥스 경험치	전투준비 텍스트 아이디
        //  변수 타입          Int32              Int32                       Int32                     Int32                     Int32                    Int32                 Int32          Int32		    Int32           Int32       Int32
        string tableString = (string)obj;

        StringReader reader = new StringReader(tableString);
        string lineString = reader.ReadLine();

        while (true)
        {
            lineString = reader.ReadLine();
            if (lineString == null) break;

            string[] _data = lineString.Split(',');
            int _index = 0;

            DTOpenFieldGroup _read = new DTOpenFieldGroup();

            _read._nTid = Value.GetInt(ref _data[_index++], false);
            _read._nFieldGroupNameTextTid = Value.GetInt(ref _data[_index++], true);
            // All four stage slots are stored as read, zeros included, so slot k always holds
            // column OpenFieldStageTid(k+1).
            _read.m_openFieldStageTids = new Int32[4];
            _read.m_openFieldStageTids[0] = Value.GetInt(ref _data[_index++], true);
            _read.m_openFieldStageTids[1] = Value.GetInt(ref _data[_index++], true);
            _read.m_openFieldStageTids[2] = Value.GetInt(ref _data[_index++], true);
            _read.m_openFieldStageTids[3] = Value.GetInt(ref _data[_index++], true);
            // Int32.Parse throws FormatException on an empty ticket-type cell, and the enum cast
            // does not check that the value is defined.
            _read.m_ticketType = (E_TICKET_TYPE)System.Int32.Parse(_data[_index++]);
            _read._nTicketCount = Value.GetInt(ref _data[_index++], true);
            _read._nQuestGroupID = Value.GetInt(ref _data[_index++], true);
            _read._nLimitMaxExp = Value.GetInt(ref _data[_index++], true);
            _read._nbattleReadyText = Value.GetInt(ref _data[_index++], true);

            m_listDTOpenFieldGroup.Add(_read);
        }
        reader.Close();
    }

    /// <summary>
    /// Returns the first group with this tid, or null.
    /// </summary>
    public DTOpenFieldGroup GetDTOpenFieldGroup(Int32 nTid)
    {
        DTOpenFieldGroup _info = null;
        for(int i = 0; i < m_listDTOpenFieldGroup.Count; i++)
        {
            if(m_listDTOpenFieldGroup[i].nTid == nTid)
            {
                _info = m_listDTOpenFieldGroup[i];
                break;
            }
        }
        return _info;
    }

    /// <summary>
    /// Three columns per row: tid, group id and quest tid. Each row goes into the flat list and
    /// into a per-group list keyed by the group id.
    /// </summary>
    public void ParserDTOpenFieldQuestGroupInfo(System.Object obj)
    {
        // [오픈필드 퀘스트 Group 테이블]
        //  명칭 테이블         Tid        groupID        QuestID
        //  변수 타입           Int32      Int32          Int32
        string tableString = (string)obj;

        StringReader reader = new StringReader(tableString);
        string lineString = reader.ReadLine();

        while (true)
        {
            lineString = reader.ReadLine();
            if (lineString == null) break;

            string[] _data = lineString.Split(',');
            int _index = 0;

            DTOpenFieldQuestGroupInfo _read = new DTOpenFieldQuestGroupInfo();

            _read._nTid = Value.GetInt(ref _data[_index++], false);
            _read._nGroupID = Value.GetInt(ref _data[_index++], true);
            _read._nQuestTid = Value.GetInt(ref _data[_index++], true);

            m_listDTOpenFieldQuestGroupInfo.Add(_read);

            // Rows for one group keep file order. The first row of a group creates and registers
            // the list, and later rows append to it.
            if (m_dicDTOpenFieldQuestGroupInfo.ContainsKey(_read.nGroupID))
            {
                m_dicDTOpenFieldQuestGroupInfo[_read.nGroupID].Add(_read);
            }
            else
            {
                List<DTOpenFieldQuestGroupInfo> _listDTFieldQuetInfo = new List<DTOpenFieldQuestGroupInfo>();
                _listDTFieldQuetInfo.Add(_read);
                m_dicDTOpenFieldQuestGroupInfo.Add(_read.nGroupID, _listDTFieldQuetInfo);
            }
        }
        reader.Close();
    }

    /// <summary>
    /// Linear scan that returns the first entry with this tid, or null.
    /// </summary>
    public DTOpenFieldQuestGroupInfo GetDTOpenFieldQuestGroupInfo(Int32 nTid)
    {
        for (int i = 0; i < m_listDTOpenFieldQuestGroupInfo.Count; i++)
        {
            if (m_listDTOpenFieldQuestGroupInfo[i].nTid == nTid)
            {
                return m_listDTOpenFieldQuestGroupInfo[i];
            }
        }
        return null;
    }

    /// <summary>
    /// 클라이언트 온리, 클리어 조건이 정해진 퀘스트 그룹
    /// </summary>
    /// <param name="nGroupID"></param>
    /// <returns></returns>
    public List<DTOpenFieldQuestGroupInfo> GetDTOpenFieldQuestGroupInfoList(Int32 nGroupID)
    {
        // Returns the stored list for the group, not a copy, or null when the group id never
        // appeared.
        if (m_dicDTOpenFieldQuestGroupInfo.ContainsKey(nGroupID))
        {
            return m_dicDTOpenFieldQuestGroupInfo[nGroupID];
        }
        return null;
    }

    /// <summary>
    /// Stage rows need 29 columns: tid, name text, scene resource, raid wave group, ten NPC tids,
    /// zone-name atlas, ten zone-name file names, three warp stage tids and the BGM tid.
    /// </summary>
    public void ParserDTOpenFieldStage(System.Object obj)
    {
        // [오픈필드 Stage 정보 테이블]
        //  명칭 테이블        Tid             FieldStageNameTextTid           ResTidForScene        RaidBattleWaveGroupTid        NpcTid1       NpcTid2      NpcTid3     NpcTid4     NpcTid5       NpcTid6       NpcTid7         NpcTid8     NpcTid9     NpcTid10        ZoneNameResAtlasTid     ZoneNameFileName1       ZoneNameFileName2      ZoneNameFileName3        ZoneNameFileName4       ZoneNameFileName5       ZoneNameFileName6      ZoneNameFileName7       ZoneNameFileName8       ZoneNameFileName9         ZoneNameFileName10        WarpStage1        WarpStage2        WarpStage3        BgmResourceTid
        //  변수 타입          Int32              Int32                         Int32                    Int32                     Int32         Int32        Int32       Int32       Int32         Int32         Int32           Int32       Int32        Int32        Int32                   String               String              String                  String               String                 String                String                  String                 String                            String          Int32             Int32             Int32             Int32
        string tableString = (string)obj;

        StringReader reader = new StringReader(tableString);
        string lineString = reader.ReadLine();

        while (true)
        {
            lineString = reader.ReadLine();
            if (lineString == null) break;

            string[] _data = lineString.Split(',');
            int _index = 0;

            DTOpenFieldStage _read = new DTOpenFieldStage();

            _read._nTid = Value.GetInt(ref _data[_index++], false);
            _read._nFieldStageNameTextTid = Value.GetInt(ref _data[_index++], true);

            _read._nResTidForScene = Value.GetInt(ref _data[_index++], true);

            _read._nRaidBattleWaveGroupTid = Value.GetInt(ref _data[_index++], true);

            // All ten NPC slots are kept, zeros included, so each slot position matches its
            // column.
            _read.m_npcTids = new Int32[10];
            for (int ii = 0; ii < _read.m_npcTids.Length; ii++ )
            {
                _read.m_npcTids[ii] = Value.GetInt(ref _data[_index++], true);
            }

            _read._nZoneNameResAtlasTid = Value.GetInt(ref _data[_index++], true);

            // Zone-name file names are read with GetString. These cells cannot contain commas,
            // because the split would cut them.
            _read.m_zoneNameFileNames = new string[10];
            for (int ii = 0; ii < _read.m_zoneNameFileNames.Length; ii++ )
            {
                _read.m_zoneNameFileNames[ii] = Value.GetString(ref _data[_index++], true);
            }
            
            // The three warp tids are the stage links that FindNextMoveToStageTid follows. A slot
            // that names no existing stage is skipped during the search because its lookup returns
            // null.
            _read.m_nWarpStageTids = new Int32[3];
            for(int ii = 0; ii < _read.m_nWarpStageTids.Length; ii++ )
            {
                _read.m_nWarpStageTids[ii] = Value.GetInt(ref _data[_index++], true);
            }

            _read._nBgmTid = Value.GetInt(ref _data[_index++], true);

            m_listDTOpenFieldStage.Add(_read);
        }
        reader.Close();
    }

    /// <summary>
    /// Linear scan that returns the first stage with this tid, or null. The route search calls it
    /// many times.
    /// </summary>
    public DTOpenFieldStage GetDTOpenFieldStage(Int32 nTid)
    {
        DTOpenFieldStage _info = null;
        for (int i = 0; i < m_listDTOpenFieldStage.Count; i++)
        {
            if (m_listDTOpenFieldStage[i].nTid == nTid)
            {
                _info = m_listDTOpenFieldStage[i]; 
                break;
            }
        }
        return _info;
    }

    /// <summary>
    /// 현위치 정보와 목적지 위치정흐를 활용하여 다음 이동 지역을 찾아준다.
    /// </summary>
    /// <param name="nTargetStageTid"></param>
    /// <returns></returns>
    public Int32 FindNextMoveToStageTid(Int32 nCurrentStageTid, Int32 nTargetStageTid)
    {
        // The search runs in three complete passes, one for each route length from one to three
        // warps, so a shorter route is always preferred. The return value is the neighbour of the
        // current stage to move to next, not the target. For example, A warps to B and C, B warps
        // to D, and D warps to T. With target T, pass 1 finds no T among A's warps, and pass 2
        // finds no T among B's or C's warps. Pass 3 finds A→B→D→T and returns B.
        DTOpenFieldStage dtCurrent = GetDTOpenFieldStage(nCurrentStageTid);
        if(dtCurrent != null)
        {
            for(int i = 0; i < dtCurrent.m_nWarpStageTids.Length; i++)
            {
                DTOpenFieldStage temp = GetDTOpenFieldStage(dtCurrent.GetnWarpStageTids(i));
                // This is a direct link, so the stage to move to is the target itself, and
                // temp.nTid equals nTargetStageTid.
                if (temp != null && temp.nTid == nTargetStageTid ) return temp.nTid;
            }

            for(int i = 0; i < dtCurrent.m_nWarpStageTids.Length; i++)
            {
                DTOpenFieldStage dtWarpMap01 = GetDTOpenFieldStage(dtCurrent.GetnWarpStageTids(i));
                if( dtWarpMap01 != null)
                {
                    for (int ii = 0; ii < dtWarpMap01.m_nWarpStageTids.Length; ii++ )
                    {
                        DTOpenFieldStage temp = GetDTOpenFieldStage(dtWarpMap01.GetnWarpStageTids(ii));
                        // This is a two-warp route, so the first hop dtWarpMap01 is returned, not
                        // the target.
                        if (temp != null && temp.nTid == nTargetStageTid) return dtWarpMap01.nTid;
                    }
                }
            }

            for (int i = 0; i < dtCurrent.m_nWarpStageTids.Length; i++)
            {
                DTOpenFieldStage dtWarpMap01 = GetDTOpenFieldStage(dtCurrent.GetnWarpStageTids(i));
                if (dtWarpMap01 != null )
                {
                    for (int ii = 0; ii < dtWarpMap01.m_nWarpStageTids.Length; ii++)
                    {
                        DTOpenFieldStage dtWarpMap02 = GetDTOpenFieldStage(dtWarpMap01.GetnWarpStageTids(ii));
                        if (dtWarpMap02 != null)
                        {
                            for (int iii = 0; iii < dtWarpMap02.m_nWarpStageTids.Length; iii++)
                            {
                                DTOpenFieldStage dtWarpMap03 = GetDTOpenFieldStage(dtWarpMap02.GetnWarpStageTids(iii));
                                if (dtWarpMap03 != null && dtWarpMap03.nTid == nTargetStageTid)
                                {
                                    // This is a three-warp route, and the first hop is returned
                                    // again. Within one pass, the first match in slot order wins
                                    // when several routes have the same length.
                                    return dtWarpMap01.nTid;   
                                }
                            }
                        }
                    }
                }
            }
        }

        // Also reached when no route of up to three warps is found: falls back to the first warp
        // slot of the current stage, which may be 0. If nCurrentStageTid has no row, there is no
        // move: -1.
        return (dtCurrent != null) ? dtCurrent.GetnWarpStageTids(0) : -1;
    }
    #endregion // OpenField

    #region package
    /// <summary>
    /// Rows need 61 columns: the tid, then 20 triplets of category type, reward item tid and reward
    /// count. All 20 slots are created for every row, even when a triplet is empty.
    /// </summary>
    public void ParserDTPackageItemBoxGroupInfo(System.Object obj)
    {
        // [소비 아이템 박스 그룹 정보 테이블]
        string tableString = (string)obj;

        StringReader reader = new StringReader(tableString);
        string lineString = reader.ReadLine();

        while (true)
        {
            lineString = reader.ReadLine();
            if (lineString == null) break;

            string[] _data = lineString.Split(',');
            int _index = 0;

            DTPackageItemBoxGroupInfo _read = new DTPackageItemBoxGroupInfo();
            _read._nTid = Value.GetInt(ref _data[_index++], false);
            _read.m_packageItemBoxGroupSubInfos = new DTPackageItemBoxGroupSubInfo[20];
            for (int ii = 0; ii < _read.m_packageItemBoxGroupSubInfos.Length; ii++ )
            {
                DTPackageItemBoxGroupSubInfo _info = new DTPackageItemBoxGroupSubInfo();
                // The category cell uses int.Parse, so an empty category in any of the 20 triplets
                // throws FormatException for the whole row.
                _info.m_categoryType = (E_CATEGORY_TYPE)int.Parse(_data[_index++]);
                _info._nRewardItemTid = Value.GetInt(ref _data[_index++], true);
                _info._nRewardItemCount = Value.GetInt(ref _data[_index++], true);
                _read.m_packageItemBoxGroupSubInfos[ii] = _info;
            }

            // Each box group is stored under its tid, and GetDTPackageItemBoxGroupInfo reads it
            // back with TryGetValue.
            m_listDTPackageItemBoxGroupInfo.Add(_read._nTid, _read);
        }
        reader.Close();
    }

    /// <summary>
    /// Both return paths hand back _info, which stays null when the tid is missing.
    /// </summary>
    public DTPackageItemBoxGroupInfo GetDTPackageItemBoxGroupInfo(Int32 nTid)
    {
        DTPackageItemBoxGroupInfo _info = null;
        if (m_listDTPackageItemBoxGroupInfo.TryGetValue(nTid, out _info))
            return _info;

        return _info;
    }

    /// <summary>
    /// Five columns per row: tid, icon atlas, icon name, name text id and description text id. The
    /// icon name is read as a string, and the other four are read as integers.
    /// </summary>
    public void ParserDTPackageItemBoxInfo(System.Object obj)
    {
        // [소비 아이템 박스 정보 테이블]
//        //  명칭 테이블        Tid              ItemIconAtlasTid        ItemIconNameId            NameTid             DescTid
//        //  변수 타입          Int32              Int32                     Int32                 Int32               Int32
        string tableString = (string)obj;

        StringReader reader = new StringReader(tableString);
        string lineString = reader.ReadLine();

        while (true)
        {
            lineString = reader.ReadLine();
            if (lineString == null) break;

            string[] _data = lineString.Split(',');
            int _index = 0;

            DTPackageItemBoxInfo _read = new DTPackageItemBoxInfo();

            _read._nTid = Value.GetInt(ref _data[_index++], false);
            _read._itemIconAtlas = Value.GetInt(ref _data[_index++], true);
            _read._itemIconNameId = Value.GetString(ref _data[_index++], true);
            _read._nameId = Value.GetInt(ref _data[_index++], true);
            _read._desId = Value.GetInt(ref _data[_index++], true);

            m_listDTPackageItemBoxInfo.Add(_read._nTid, _read);
        }
        reader.Close();
    }

    /// <summary>
    /// Returns null for an unknown tid, because TryGetValue leaves _info at its null default.
    /// </summary>
    public DTPackageItemBoxInfo GetDTPackageItemBoxInfo(Int32 nTid)
    {
        DTPackageItemBoxInfo _info = null;
        if (m_listDTPackageItemBoxInfo.TryGetValue(nTid, out _info))
            return _info;

        return _info;
    }
    #endregion

    #region Quest
    /// <summary>
    /// An empty list is created for every E_QUEST_TYPE value before any row is read. That way, the
    /// type-list indexing below and in the scenario getters finds a list for any defined type. A
    /// second call throws ArgumentException, because those keys already exist. Quest rows need 52
    /// columns in the order of the reads.
    /// </summary>
    public void ParserDTQuestInfo(System.Object obj)
    {
        // 퀘스트 타입 만큼 딕셔너리를 만들어 놓는다.
        foreach (E_QUEST_TYPE val in System.Enum.GetValues(typeof(E_QUEST_TYPE)))
        {
            m_dicQuestByType.Add(val,new List<DTQuestInfo>());
        }

        // [퀘스트 정보 테이블]

        string tableString = (string)obj;

        StringReader reader = new StringReader(tableString);
        string lineString = reader.ReadLine();

        while (true)
        {
            lineString = reader.ReadLine();
            if (lineString == null) break;

            string[] _data = lineString.Split(',');

            DTQuestInfo _info = new DTQuestInfo();
            int _index = 0;

            // Basic
            _info._nTid = Value.GetInt(ref _data[_index++], false);
            // A quest type that no enum member defines has no pre-created list, so the later
            // m_dicQuestByType indexing throws KeyNotFoundException for that row.
            _info.m_eQuestType = (E_QUEST_TYPE)System.Int32.Parse(_data[_index++]);
            _info._nGroup = Value.GetInt(ref _data[_index++], true);
            _info._nStep = Value.GetInt(ref _data[_index++], true);
            _info._nNextQuest = Value.GetInt(ref _data[_index++], true);

            _info.m_eLimitClass = (E_CHAR_JOB_TYPE)System.Int32.Parse(_data[_index++]);

            // 퀘스트 가능 조건
            for (int ii = 0; ii < 3; ii++ )
            {
                // The three limit conditions are interleaved: the type column comes first, then
                // its value, then the next pair.
                _info.m_eLimits[ii] = (E_QUEST_LIMIT_TYPE)System.Int32.Parse(_data[_index++]);
                _info.m_nLimitValues[ii] = Value.GetInt(ref _data[_index++], true);
            }

            _info._nNpcTid = Value.GetInt(ref _data[_index++], true);
            _info._nGuideResourceTid = Value.GetInt(ref _data[_index++], true);

            _info._nTitleTid = Value.GetInt(ref _data[_index++], true);
            _info._nDescTid = Value.GetInt(ref _data[_index++], true);
            _info._nTargetTid = Value.GetInt(ref _data[_index++], true);

            _info.m_eFastGoType = (E_QUEST_TALK_ACTION_TYPE)System.Int32.Parse(_data[_index++]);
            _info._nFastGo = Value.GetInt(ref _data[_index++], true);

            _info._nFastgoStageTidForOpenField = Value.GetInt(ref _data[_index++], true);
            _info._nFastgoAreaNumForOpenField = Value.GetInt(ref _data[_index++], true);
            // The show-in-open-field flag is the only column read with GetBool.
            _info.m_bShowOpenField = Value.GetBool(ref _data[_index++]);

            _info._nTalkStart = Value.GetInt(ref _data[_index++], true);
            _info._nTalkStartTownName = Value.GetInt(ref _data[_index++], true);
            _info._nTalkStartSubTitle = Value.GetInt(ref _data[_index++], true);
            _info._nTalkEnd = Value.GetInt(ref _data[_index++], true);
            _info._nTalkEndTownName = Value.GetInt(ref _data[_index++], true);
            _info._nTalkEndSubTitle = Value.GetInt(ref _data[_index++], true);

            // Talk
            _info.m_eTalkAfterType = (E_QUEST_TALK_ACTION_TYPE)System.Int32.Parse(_data[_index++]);
            _info._nTalkAfter = Value.GetInt(ref _data[_index++], true);
                        
            // Goal
            _info.m_eGoalType = (E_QUEST_GOALTYPE)System.Int32.Parse(_data[_index++]);
            _info._nGoalTypeValue = Value.GetInt(ref _data[_index++], true);
            _info._nGoalValue = Value.GetInt(ref _data[_index++], true);

            _info.m_eQuestGoalCountType = (E_QUEST_GOAL_COUNT_TYPE)System.Int32.Parse(_data[_index++]);
            _info.m_eCreateObjectType = (E_CREATE_QUEST_OBJECT_TYPE)System.Int32.Parse(_data[_index++]);
            _info._nCreateNPC = Value.GetInt(ref _data[_index++], true);
            _info.m_eRequestItemType = (E_CATEGORY_TYPE)int.Parse(_data[_index++]);
            _info._nRequestItemTid = Value.GetInt(ref _data[_index++], true);
            _info._nRequestItemValue = Value.GetInt(ref _data[_index++], true);

            // NextAction
            _info._nActive = Value.GetInt(ref _data[_index++], true);

            _info._nBGMResourceTid = Value.GetInt(ref _data[_index++], true);

            // OpenContents
            _info._nOpenContentTid = Value.GetInt(ref _data[_index++], true);

            // Reward
            _info.m_listReward.Add(Value.GetInt(ref _data[_index++], true));
            _info.m_listReward.Add(Value.GetInt(ref _data[_index++], true));
            _info.m_listReward.Add(Value.GetInt(ref _data[_index++], true));

            _info._nExp = Value.GetInt(ref _data[_index++], true);
            // The four reward skill columns are written into m_rewardSkills slots 0 to 3 in order,
            // right after the exp column.
            _info.m_rewardSkills[0] = Value.GetInt(ref _data[_index++], true);
            _info.m_rewardSkills[1] = Value.GetInt(ref _data[_index++], true);
            _info.m_rewardSkills[2] = Value.GetInt(ref _data[_index++], true);
            _info.m_rewardSkills[3] = Value.GetInt(ref _data[_index++], true);
            
            _info._difficulty = Value.GetInt(ref _data[_index++], true);
            _info._difficultyImg = Value.GetString(ref _data[_index++], true);

            // Add throws ArgumentException on a duplicate quest tid.
            m_dicQuestInfo.Add(_info._nTid, _info);

            // Quests are grouped in file order, not step order. GetDTQuestListByGroup sorts each
            // group when it is read.
            if (m_dicQuestByGroup.ContainsKey(_info.nGroup))
            {
                m_dicQuestByGroup[_info.nGroup].Add(_info);
            }
            else
            {
                List<DTQuestInfo> _list = new List<DTQuestInfo>();
                _list.Add(_info);

                m_dicQuestByGroup.Add(_info.nGroup, _list);
            }

            // Every quest also goes into the list for its type, which the type and scenario
            // queries scan.
            m_dicQuestByType[_info.m_eQuestType].Add(_info);
        }
        reader.Close();
    }

    /// <summary>
    /// Returns null for an unknown tid, because TryGetValue leaves _info at its default. The empty
    /// branch does nothing.
    /// </summary>
    public DTQuestInfo GetDTQuestInfo(Int32 nTid)
    {
        DTQuestInfo _info = null;
        if (m_dicQuestInfo.TryGetValue(nTid, out _info))
        {

        }
        return _info;
    }

    /// <summary>
    /// 해당 그룹의 시간순 정렬 리스트
    /// </summary>
    /// <param name="nGroupId"></param>
    /// <returns></returns>
    public List<DTQuestInfo> GetDTQuestListByGroup(Int32 nGroupId)
    {
        // An unknown group yields an empty list instead of null.
        List<DTQuestInfo> _list = new List<DTQuestInfo>();

        if (m_dicQuestByGroup.ContainsKey(nGroupId))
        {
            _list = m_dicQuestByGroup[nGroupId];
        }

        // OrderBy is a stable sort that builds a new list, so equal steps keep file order, and
        // callers cannot reorder the stored group. Steps 3, 1, 2 come back as 1, 2, 3.
        return _list.OrderBy(info => info.nStep).ToList();
    }

    /// <summary>
    /// 퀘스트 타입, 캐릭터 직업, '무직' 퀘스에 대한 리스트
    /// </summary>
    /// <param name="eQuestType"></param>
    /// <param name="eClassType"></param>
    /// <returns></returns>
    public List<DTQuestInfo> GetDTQuestListByQuestType(E_QUEST_TYPE eQuestType, E_CHAR_JOB_TYPE eClassType)
    {
        // Returns a new list holding the quests of this type that are for the given class or for
        // CLASS_All. An unknown type gives an empty list.
        List<DTQuestInfo> _tempList = new List<DTQuestInfo>();

        if (m_dicQuestByType.ContainsKey(eQuestType))
        {
            List<DTQuestInfo> _list = m_dicQuestByType[eQuestType];
            for (int ii = 0; ii < _list.Count; ii++ )
            {
                // The lists in m_dicQuestByType are already split by type, so this check matches
                // every entry.
                if (_list[ii].m_eQuestType == eQuestType)
                {
                    if (_list[ii].m_eLimitClass == eClassType || _list[ii].m_eLimitClass == E_CHAR_JOB_TYPE.CLASS_All)
                    {
                        _tempList.Add(_list[ii]);
                    }
                }
            }
        }
        return _tempList;
    }

    /// <summary>
    /// Total is the number of quests in the group, and current is the quest's nStep value, not its
    /// position. A quest with step 2 in a group of 4 gives 4 and 2. If steps start at 0 or skip
    /// numbers, current is not a 1-based position.
    /// </summary>
    public bool GetQuestSequenceInfo(Int32 nQuestTid, out Int32 nTotalSquence, out Int32 nCurrentSequence)
    {
        nTotalSquence = 0;
        nCurrentSequence = 0;

        DTQuestInfo dt = GetDTQuestInfo(nQuestTid);
        // The parser adds every quest to its group, so for a parsed quest this returns true.
        // False, with both outputs left at 0, comes from an unknown tid.
        if(dt != null)
        {
            if (m_dicQuestByGroup.ContainsKey(dt.nGroup))
            {
                List<DTQuestInfo> _quests = m_dicQuestByGroup[dt.nGroup];

                nTotalSquence = _quests.Count;
                nCurrentSequence = dt.nStep;

                return true;
            }
        }
        return false;
    }

    /// <summary>
    /// Only an exact class match counts; CLASS_All quests are not returned here, unlike the list
    /// method below. The first scenario quest in file order with this goal value wins. The indexer
    /// throws KeyNotFoundException if ParserDTQuestInfo has not run.
    /// </summary>
    public DTQuestInfo GetDTScenarioQuestInfoByGoalTypeValue(E_CHAR_JOB_TYPE eClassType, Int32 nGoalTypeValue)
    {
        List<DTQuestInfo> _list = m_dicQuestByType[E_QUEST_TYPE.QUEST_SCANARIO];
        for(int ii = 0; ii < _list.Count; ii++)
        {
            if(_list[ii].m_eLimitClass == eClassType && _list[ii].nGoalTypeValue == nGoalTypeValue)
            {
                return _list[ii];
            }
        }
        return null;
    }

    /// <summary>
    /// Returns a new list of scenario quests for the given class plus those marked CLASS_All, in
    /// file order. It also needs ParserDTQuestInfo to have created the type lists.
    /// </summary>
    public List<DTQuestInfo> GetDTScenarioQuestLIstByClassType(E_CHAR_JOB_TYPE eClassType)
    {
        List<DTQuestInfo> _scenarioList = new List<DTQuestInfo>();

        List<DTQuestInfo> _list = m_dicQuestByType[E_QUEST_TYPE.QUEST_SCANARIO];
        for (int ii = 0; ii < _list.Count; ii++)
        {
            if (_list[ii].m_eLimitClass == eClassType || _list[ii].m_eLimitClass == E_CHAR_JOB_TYPE.CLASS_All)
            {
                _scenarioList.Add(_list[ii]);
            }
        }
        return _scenarioList;
    }
    #endregion // Quest
}
