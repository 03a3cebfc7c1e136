/*
 * Holds game table data as lists and dictionaries on a partial MonoBehaviour, and handles the
 * ability text table. ParserDTAbilityTextInfo turns comma-separated text into DTAbilityTextInfo
 * entries keyed by ability type. GetMaxValueText calls GetLimitValue, which calls
 * GetDTAbilityTextInfo to read that dictionary. The parser must run before these lookups, or they
 * behave as if the table were empty: no entry, a limit of 0 and an empty result text. The parser
 * only adds entries and never clears the dictionary, so feeding it the same table twice fails at
 * the first repeated ability type.
 */
using System;
using System.Diagnostics;
using System.Collections.Generic;
using System.IO;

using Debug = UnityEngine.Debug;

using Object = UnityEngine.Object;

using UnityEngine;
using UnityEngine.UI;

using the_nine_define;

using ICSharpCode.SharpZipLib.Zip;

public partial class GameDataManager : MonoBehaviour
{	
	/// <summary>
	/// ParserDTAbilityTextInfo adds one entry per ability type here, and GetDTAbilityTextInfo reads
	/// it back. Because the key is the type itself, each ability type can hold only one row.
	/// </summary>
	public Dictionary<E_ABILITY_TYPE, DTAbilityTextInfo> m_listDTAbilityTextInfo = new Dictionary<E_ABILITY_TYPE, DTAbilityTextInfo>();

	public Dictionary<E_CHAR_TYPE, List<DTCharSubSuperArmourInfo>> m_dicDTCharSubSuperArmourInfo = new Dictionary<E_CHAR_TYPE, List<DTCharSubSuperArmourInfo>>();

	public Dictionary<int, DTCharacterExpInfo> m_dicDTCharacterExpInfo = new Dictionary<int, DTCharacterExpInfo>();

	public List<DTCharacterInfo> m_listDTCharacterInfo = new List<DTCharacterInfo>();

	public List<DTClanConnectReward> m_listDTClanConnectReward = new List<DTClanConnectReward>();
    
    List<DTClanGrade> m_listDTClanGrade = new List<DTClanGrade>();
    List<DTClanMark> m_listDTClanMark = new List<DTClanMark>();

	public Dictionary<int, DTCollectInfo> m_listDTCollectInfo = new Dictionary<int, DTCollectInfo>(); 

	/// <summary>
	/// Both caps are 10, and being static they are the same for every instance rather than stored
	/// per object.
	/// </summary>
	public static readonly int MAX_SACRIFICE_ITEM_COUNT = 10;
	public static readonly int MAX_SACRIFICE_SKILLBOOK_COUNT = 10;

	public Dictionary<int, List<int>> m_dicColorRGB = new Dictionary<int, List<int>>();

	public List<DTColorRGB> m_listDTColorRgm = new List<DTColorRGB>();

	Dictionary<int, DTConsumeItemInfo> m_dicConsumeItem = new Dictionary<int, DTConsumeItemInfo>();
	Dictionary<E_CONSUME_ITEM_TYPE, List<DTConsumeItemInfo>> m_dicConsumeItemByType = new Dictionary<E_CONSUME_ITEM_TYPE, List<DTConsumeItemInfo>>();

	public List<DTContentsDayInfo> m_listDTContentsDayInfo = new List<DTContentsDayInfo>();   //컨텐츠 Sort 정보
	public List<DTContentInfo> m_listDTContentInfo = new List<DTContentInfo>();       //컨텐츠 Sort 에서 해당 정보(테이블) 참조
	public List<DTContentsTimeInfo> m_listDTContentsTimeInfo = new List<DTContentsTimeInfo>(); //컨텐츠 이벤트 시간 정보

	/// <summary>
	/// Being static, this one reference is shared by every GameDataManager, and it starts as null.
	/// </summary>
	static GameDataManager s_Instance = null;

	public Dictionary<int, List<DTDefenseStageInfo>> m_dicDTDefenseStageInfo = new Dictionary<int, List<DTDefenseStageInfo>>();
    
    Dictionary<string, DTEnumTextInfo> m_dicEnumTextInfo = new Dictionary<string, DTEnumTextInfo>();
    
    Dictionary<int, DTEquipItemInfo> m_dicEquipItemInfo = new Dictionary<int, DTEquipItemInfo>();
    public Dictionary<int, List<DTEquipItemInfo>> m_dicSetItemTable = new Dictionary<int, List<DTEquipItemInfo>>();
    Dictionary<int, int> m_dicEquipItemCombatPower = new Dictionary<int, int>();

	public List<DTEquipItemLevelInfo> m_listDTEquipItemLevelInfo = new List<DTEquipItemLevelInfo>();

	Dictionary<int, DTEventInfo> m_dicDTEventInfo = new Dictionary<int, DTEventInfo>();
	Dictionary<E_EVENT_TYPE, List<DTEventInfo>> m_dicDTEventInfoByType = new Dictionary<E_EVENT_TYPE, List<DTEventInfo>>();
	Dictionary<int, DTEventRewardInfo> m_dicEventRewardInfo = new Dictionary<int, DTEventRewardInfo>();

	public List<DTEvolutionStoneComposeInfo> m_listDTEvolutionStoneComposeInfo = new List<DTEvolutionStoneComposeInfo>();

	public DTFixValue m_dtFixValue = new DTFixValue();

	public bool m_bDownloadComplete = false;
	public bool m_bBaseDownloadComplete = false;

	public List<DTItemComposeInfo> m_listDTComposeInfo = new List<DTItemComposeInfo>();

	public List<DTJewelInfo> m_listDTJewelInfo = new List<DTJewelInfo>();
	Dictionary<int, DTJewelInfo> m_dicJewelInfo = new Dictionary<int, DTJewelInfo>();
	Dictionary<E_BOJU_TYPE, List<DTJewelInfo>> m_dicJewelInfoByType = new Dictionary<E_BOJU_TYPE, List<DTJewelInfo>>();

	public List<DTMoneyInfo> m_listDTMoneyInfo = new List<DTMoneyInfo>();
    
	Dictionary<int, DTMonsterInfo> m_dicMonsterInfo = new Dictionary<int, DTMonsterInfo>();

	public List<DTNPCInfo> m_listDTNPCInfo = new List<DTNPCInfo>();

	public List<DTOpenFieldBossBalanceInfo> m_listDTOpenFieldBossBalanceInfo = new List<DTOpenFieldBossBalanceInfo>();
	public List<DTOpenFieldBossInfo> m_listDTOpenFieldBossInfo = new List<DTOpenFieldBossInfo>();
	public Dictionary<int, List<DTOpenFieldBossInfo>> m_dicDTOpenFieldBossInfo = new Dictionary<int, List<DTOpenFieldBossInfo>>();
	public List<DTOpenFieldGroup> m_listDTOpenFieldGroup = new List<DTOpenFieldGroup>();
	public List<DTOpenFieldQuestGroupInfo> m_listDTOpenFieldQuestGroupInfo = new List<DTOpenFieldQuestGroupInfo>();
	public Dictionary<int, List<DTOpenFieldQuestGroupInfo>> m_dicDTOpenFieldQuestGroupInfo = new Dictionary<int, List<DTOpenFieldQuestGroupInfo>>();
	public List<DTOpenFieldStage> m_listDTOpenFieldStage = new List<DTOpenFieldStage>();

	public Dictionary<int, DTPackageItemBoxGroupInfo> m_listDTPackageItemBoxGroupInfo = new Dictionary<int, DTPackageItemBoxGroupInfo>();
	public Dictionary<int, DTPackageItemBoxInfo> m_listDTPackageItemBoxInfo = new Dictionary<int, DTPackageItemBoxInfo>();

	Dictionary<int, DTQuestInfo> m_dicQuestInfo = new Dictionary<int, DTQuestInfo>();
	Dictionary<int, List<DTQuestInfo>> m_dicQuestByGroup = new Dictionary<int, List<DTQuestInfo>>();
	Dictionary<E_QUEST_TYPE, List<DTQuestInfo>> m_dicQuestByType = new Dictionary<E_QUEST_TYPE, List<DTQuestInfo>>();
	Dictionary<int, DTQuestRewardInfo> m_dicQuestRewardInfo = new Dictionary<int, DTQuestRewardInfo>();

	public Dictionary<int, List<RaidBattleWaveAreaInfo>> m_dicDTRaidBattleWaveInfo = new Dictionary<int, List<RaidBattleWaveAreaInfo>>();

	public Dictionary<int, DTRandomItemInfo> m_listDTRandomItemInfo = new Dictionary<int, DTRandomItemInfo>();

	public List<DTRealTimePvpRewardPercent> m_listDTRealTimePvpRewardPercent = new List<DTRealTimePvpRewardPercent>();
	public List<DTRealTimePvpRewardRank> m_listDTRealTimePvpRewardRank = new List<DTRealTimePvpRewardRank>();

	public List<DTRebirthInfo> m_listDTRebirthInfo = new List<DTRebirthInfo>();
	/// <summary>
	/// Has no initializer, so it reads 0 until something assigns it.
	/// </summary>
	public int m_nRebirthMaxCount;

	Dictionary<int, DTResourcesInfo> m_resourceInfoTable = new Dictionary<int, DTResourcesInfo>();

	public Dictionary<int, DTSetItemInfo> m_listDTSetItemInfo = new Dictionary<int, DTSetItemInfo>();

	Dictionary<int, DTShopCashItemInfo> m_dicShopCashItemInfo = new Dictionary<int, DTShopCashItemInfo>();
	Dictionary<int, DTShopInfo> m_dicShopInfo = new Dictionary<int, DTShopInfo>();
	Dictionary<E_SHOP_TAB, List<DTShopInfo>> m_dicShopInfoByTab = new Dictionary<E_SHOP_TAB, List<DTShopInfo>>();

	Dictionary<E_SHOP_TAB, DTShopTabInfo> m_dicShopTabInfo = new Dictionary<E_SHOP_TAB, DTShopTabInfo>();

	public Dictionary<E_ITEM_GRADE, DTSkillbookExp> m_listDTSkillbookExp = new Dictionary<E_ITEM_GRADE, DTSkillbookExp>();

	public List<DTSkillbookInfo> m_listDTSkillbookInfo = new List<DTSkillbookInfo>();

	public List<DTSkillChainActionInfo> m_listDTSkillChainActionInfo = new List<DTSkillChainActionInfo>();
    
	Dictionary<int, DTSkillInfo> m_dicSkillInfo = new Dictionary<int, DTSkillInfo>();

	public List<DTSoundInfo> m_listDTFxSoundInfo = new List<DTSoundInfo>();
	public List<DTSoundInfo> m_listDTBgmSoundInfo = new List<DTSoundInfo>();

	Dictionary<int, DTStageClearReward> m_dicStageClearReward = new Dictionary<int, DTStageClearReward>();

	public Dictionary<int, DTStageEventDefenceInfo> m_listDTStageEventDefenceInfo = new Dictionary<int, DTStageEventDefenceInfo>();

	public Dictionary<int, DTStageEventEscortInfo> m_listDTStageEventEscortInfo = new Dictionary<int, DTStageEventEscortInfo>();

	Dictionary<int, DTStageInfo> m_dicStageInfo = new Dictionary<int, DTStageInfo>();

	public List<DTStageStarRewardInfo> m_listDTStageStarRewardInfo = new List<DTStageStarRewardInfo>();
	public Dictionary<E_CHAR_JOB_TYPE, List<DTStageStarRewardInfo>> m_dicDTStageStarRewardInfo = new Dictionary<E_CHAR_JOB_TYPE, List<DTStageStarRewardInfo>>();
	public Dictionary<E_CHAR_JOB_TYPE, int> m_dicTotalStarTable = new Dictionary<E_CHAR_JOB_TYPE, int>();

	public List<DTStageTowerInfo> m_listDTStageTowerInfo = new List<DTStageTowerInfo>();

	public List<DTStoneSmashNoteSpeedInfo> m_listDTStoneSmashNoteSpeedInfo = new List<DTStoneSmashNoteSpeedInfo>();
	public List<DTStoneSmashRewardRankInfo> m_listDTStoneSmashRewardRankInfo = new List<DTStoneSmashRewardRankInfo>();
	public List<DTStoneSmashSkillNoteInfo> m_listDTStoneSmashSkillNoteInfo = new List<DTStoneSmashSkillNoteInfo>();

	public List<DTSystemBuffInfo> m_listDTSystemBuffInfo = new List<DTSystemBuffInfo>();

	public List<string> m_listTabooWord = new List<string>();
	public Dictionary<string, List<string>> m_listCharForword = new Dictionary<string, List<string>>();

	public List<string> m_listTabooNickName = new List<string>();
	public Dictionary<string, List<string>> m_listCharForNickName = new Dictionary<string, List<string>>();

	Dictionary<int, List<DTTalkInfo>> m_dicTalkInfoByGroup = new Dictionary<int, List<DTTalkInfo>>();

	/// <summary>
	/// Has no initializer, so it is null until something assigns it.
	/// </summary>
	public string m_strNowLangage;

	public Dictionary<int, DTTextInfo> m_dicDTTextInfo = new Dictionary<int, DTTextInfo>();

	public List<DTTicketInfo> m_listDTTicketInfo = new List<DTTicketInfo>();

	Dictionary<E_TICKET_TYPE, DTTicketInfo> m_dicTicketInfo = new Dictionary<E_TICKET_TYPE,DTTicketInfo>();

	public List<DTTownInfo> m_listDTTownInfo = new List<DTTownInfo>();

	Dictionary<int, DTTrainingTimeInfo> m_dicTrainingTimeInfoByLevel = new Dictionary<int, DTTrainingTimeInfo>();

	public List<DTTreasureBoxInfo> m_listDTTreasureBoxInfo = new List<DTTreasureBoxInfo>();

	public List<DTTutorialInfo> m_listDTTutorialInfo = new List<DTTutorialInfo>();
	Dictionary<int, DTTutorialResourceInfo> m_dicTutorialResource = new Dictionary<int, DTTutorialResourceInfo>();

	Dictionary<int, DTWeaponBlessingInfo> m_dicWeaponBlessingInfo = new Dictionary<int, DTWeaponBlessingInfo>();
	Dictionary<E_SOULSTONE_TYPE, List<DTWeaponBlessingInfo>> m_dicWeaponBlessingInfoByType = new Dictionary<E_SOULSTONE_TYPE, List<DTWeaponBlessingInfo>>();

	Dictionary<int, DTWeaponBlessingStageInfo> m_dicWeaponBlessingStageInfo = new Dictionary<int, DTWeaponBlessingStageInfo>();

	Dictionary<int, DTWorldRaidRankInfo> _dicWorldRaidRankInfo = new Dictionary<int, DTWorldRaidRankInfo>();
	public List<DTWorldRaidRankInfo> m_listDTWorldRaidRankInfo = new List<DTWorldRaidRankInfo>();
	Dictionary<int, DTWorldRaidRankPercentInfo> _dicWorldRaidRankPercentInfo = new Dictionary<int, DTWorldRaidRankPercentInfo>();
	public List<DTWorldRaidRankPercentInfo> m_listDTWorldRaidRankPercentInfo = new List<DTWorldRaidRankPercentInfo>();
	Dictionary<int, DTWorldRaidStageInfo> _dicWorldRaidStageInfo = new Dictionary<int, DTWorldRaidStageInfo>();
	public List<DTWorldRaidStageInfo> m_listDTWorldRaidStageInfo = new List<DTWorldRaidStageInfo>(); 
    #region DTAbilityTextInfo
    /// <summary>
    /// Takes a whole table as one string, skips its first line, and builds one DTAbilityTextInfo
    /// per remaining line. Each line is read as eight columns in a fixed order, and the finished
    /// entry is added to m_listDTAbilityTextInfo under its ability type. The parameter is typed
    /// System.Object, so any caller can pass the text in as a plain object.
    /// </summary>
    public void ParserDTAbilityTextInfo(System.Object obj)
    {
        // A direct cast, so passing anything other than a string throws InvalidCastException
        // before any line is read.
        string strData = (string)obj;
        StringReader ms = new StringReader(strData);
        // Reads the first line and throws it away, treating it as a header row; a table with only
        // that line adds nothing.
        string strRead = ms.ReadLine();
        while (true)
        {
            // ReadLine returns null only at the end of the text, and that is the only way out of
            // the loop.
            strRead = ms.ReadLine();
            if (strRead == null)
            {
                break;
            }
            // Splits on every comma, with no handling of quotes, so no field can hold a comma
            // without shifting every later column. Columns past the eighth are ignored.
            string[] temp = strRead.Split(new char[] { ',' });
            DTAbilityTextInfo info = new DTAbilityTextInfo();
            // n is a cursor through the columns, so the order of the statements below fixes the
            // column order. For example, the line "3,10,11,2,ico,50.5,1,20" gives type 3,
            // description ids 10 and 11, atlas id 2, icon "ico", limit 50.5, show flag 1 and show
            // value 20.
            int n = 0;
            // int.Parse has no fallback, so an empty line (which splits to a single empty string)
            // or a non-number in the first column throws FormatException. A line with fewer than
            // eight columns throws IndexOutOfRangeException further down.
            info.m_abilityType = (E_ABILITY_TYPE)int.Parse(temp[n++]);
            info._nTidForDec1 = Value.GetInt(ref temp[n++], true);
            info._nTidForDec2 = Value.GetInt(ref temp[n++], true);
            info._nResIdForItemIconAtlas = Value.GetInt(ref temp[n++], true);
            info._strIconName = Value.GetString(ref temp[n++], true);
            // The sixth column is the limit that GetMaxValueText later compares against, after the
            // code passes it through Base64.SecureFloat.
            info._nLimitValue = Base64.SecureFloat(Value.GetFloat(ref temp[n++]));
            info._nShowUIPointEnable = Value.GetInt(ref temp[n++], true);
            info._nShowUIValue = Base64.SecureFloat(Value.GetFloat(ref temp[n++]));
            // Dictionary.Add throws ArgumentException when the ability type is already present,
            // which stops the parse with any earlier rows already stored.
            this.m_listDTAbilityTextInfo.Add(info.m_abilityType, info);
        }
        ms.Close();
    }
    // 최대 수치에 도달했다면 텍스트를 얻는다.
    public string GetMaxValueText(E_ABILITY_TYPE type, float value)
    {
        // The text is fetched on every call, even when the method ends up returning an empty
        // string.
        string txt = GetClass().GetText(30000675);
        // Uses exact float equality, so a value of 99.999 against a limit of 100 returns
        // string.Empty. When the type has no entry, GetLimitValue gives 0f, so a value of exactly
        // 0 for that type returns the text.
        if (value == this.GetLimitValue(type))
        {
            return txt;
        }
        return string.Empty;
    }
    /// <summary>
    /// Falls back to 0f when the type has no entry, so callers cannot tell a missing row apart from
    /// a stored limit of 0.
    /// </summary>
    public float GetLimitValue(E_ABILITY_TYPE type)
    {
        DTAbilityTextInfo info = this.GetDTAbilityTextInfo(type);
        if (info != null)
        {
            // Returns the entry's nLimitValue property, not the _nLimitValue field that the parser
            // assigns directly.
            return info.nLimitValue;
        }
        return 0f;
    }
    public DTAbilityTextInfo GetDTAbilityTextInfo(E_ABILITY_TYPE type)
    {
        DTAbilityTextInfo info = new DTAbilityTextInfo();
        // TryGetValue replaces info through the out parameter, so a missing key leaves info as
        // null. The branch below then returns null rather than an empty entry.
        bool flag = this.m_listDTAbilityTextInfo.TryGetValue(type, out info);
        if (flag)
        {
            return info;
        }
        return null;
    }
    #endregion
}
