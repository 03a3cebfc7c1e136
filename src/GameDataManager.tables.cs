using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using UnityEngine;

/// <summary>
/// The table lookups that the other parts and the game call.
/// </summary>
public partial class GameDataManager : MonoBehaviour
{
	/// <summary>
	/// Every table the game reads (Resources/DataTables/key) with its parser. No parser looks up
	/// another table while it parses, so the order is free.
	/// </summary>
	KeyValuePair<string, DeleFuncObject>[] DataTables()
	{
		return new KeyValuePair<string, DeleFuncObject>[]
		{
			new KeyValuePair<string, DeleFuncObject>("DTResourcesInfo", ParserDTResourcesInfo),
			new KeyValuePair<string, DeleFuncObject>("DTAbilityTextInfo", ParserDTAbilityTextInfo),
			new KeyValuePair<string, DeleFuncObject>("DTMoneyInfo", ParserDTMoneyInfo),
			new KeyValuePair<string, DeleFuncObject>("DTEquipItemInfo", ParserDTEquipItemInfo),
			new KeyValuePair<string, DeleFuncObject>("DTEquipItemLevelInfo", ParserDTEquipItemLevelInfo),
			new KeyValuePair<string, DeleFuncObject>("DTSetItemInfo", ParserDTSetItemInfo),
			new KeyValuePair<string, DeleFuncObject>("DTConsumeItemInfo", ParserDTConsumeItemInfo),
			new KeyValuePair<string, DeleFuncObject>("DTJewelInfo", ParserDTJewelInfo),
			new KeyValuePair<string, DeleFuncObject>("DTItemComposeInfo", ParserDTItemComposeInfo),
			new KeyValuePair<string, DeleFuncObject>("DTEvolutionStoneComposeInfo", ParserDTEvolutionStoneComposeInfo),
			new KeyValuePair<string, DeleFuncObject>("DTRandomItemInfo", ParserDTRandomItemInfo),
			new KeyValuePair<string, DeleFuncObject>("DTQuestRewardInfo", ParseDTQuestRewardInfo),
			new KeyValuePair<string, DeleFuncObject>("DTRaidBattleWaveInfo", ParserDTRaidBattleWaveInfo),
			new KeyValuePair<string, DeleFuncObject>("DTRealTimePvpRewardPercent", ParserDTRealTimePvpRewardPercent),
			new KeyValuePair<string, DeleFuncObject>("DTRealTimePvpRewardRank", ParserDTRealTimePvpRewardRank),
			new KeyValuePair<string, DeleFuncObject>("DTRebirthInfo", ParserDTRebirthInfo),
			new KeyValuePair<string, DeleFuncObject>("DTShopCashItemInfo", ParserDTShopCashItemInfo),
			new KeyValuePair<string, DeleFuncObject>("DTShopInfo", ParserDTShopInfo),
			new KeyValuePair<string, DeleFuncObject>("DTShopTabInfo", ParserDTShopTabInfo),
			new KeyValuePair<string, DeleFuncObject>("DTSkillChainActionInfo", ParserDTSkillChainActionInfo),
			new KeyValuePair<string, DeleFuncObject>("DTSkillbookExp", ParserDTSkillbookExp),
			new KeyValuePair<string, DeleFuncObject>("DTSkillbookInfo", ParserDTSkillbookInfo),
			new KeyValuePair<string, DeleFuncObject>("DTCharacterInfo", ParserDTCharacterInfo),
			new KeyValuePair<string, DeleFuncObject>("DTCharacterExpInfo", ParserDTCharacterExpInfo),
			new KeyValuePair<string, DeleFuncObject>("DTSkillInfo", ParserDTSkillInfo),
			new KeyValuePair<string, DeleFuncObject>("DTWeaponBlessingInfo", ParserDTWeaponBlessingInfo),
			new KeyValuePair<string, DeleFuncObject>("DTStageInfo", ParserDTStageInfo),
			new KeyValuePair<string, DeleFuncObject>("DTStageClearReward", ParserDTStageClearReward),
			new KeyValuePair<string, DeleFuncObject>("DTStageEventDefenceInfo", ParserDTStageEventDefenceInfo),
			new KeyValuePair<string, DeleFuncObject>("DTStageEventEscortInfo", ParserDTStageEventEscortInfo),
			new KeyValuePair<string, DeleFuncObject>("DTStageTowerInfo", ParserDTStageTowerInfo),
			new KeyValuePair<string, DeleFuncObject>("DTDefenseStageInfo", ParserDTDefenseStageInfo),
			new KeyValuePair<string, DeleFuncObject>("DTFixValue", ParserDTFixValue),
			new KeyValuePair<string, DeleFuncObject>("DTAiPartyRaidStageInfo", ParserDTAiPartyRaidStageInfo),
			new KeyValuePair<string, DeleFuncObject>("DTBattleReadyItemInfo", ParserDTBattleReadyItemInfo),
			new KeyValuePair<string, DeleFuncObject>("DTBattleWaveInfo", ParserDTBattleWaveInfo),
			new KeyValuePair<string, DeleFuncObject>("DTBattleWaveMonsterInfo", ParserDTBattleWaveMonsterInfo),
			new KeyValuePair<string, DeleFuncObject>("DTBuffInfo", ParserDTBuffInfo),
			new KeyValuePair<string, DeleFuncObject>("DTChapterInfo", ParserDTChapterInfo),
			new KeyValuePair<string, DeleFuncObject>("DTChallengeWinFixReward", ParserDTChallengeWinFixReward),
			new KeyValuePair<string, DeleFuncObject>("DTBattleTutorialCharacterInfo", ParserBattleTutorialCharacter),
			new KeyValuePair<string, DeleFuncObject>("DTBattleTutorialTalk", ParserBattleTutorialTalk),
			new KeyValuePair<string, DeleFuncObject>("DTBattleTutorialStageInfo", ParserBattleTutorialStage),
			new KeyValuePair<string, DeleFuncObject>("DTContentInfo", ParserDTContentInfo),
			new KeyValuePair<string, DeleFuncObject>("DTContentsDayInfo", ParserDTContentsDayInfo),
			new KeyValuePair<string, DeleFuncObject>("DTContentsTimeInfo", ParserDTContentsTimeInfo),
			new KeyValuePair<string, DeleFuncObject>("DTEventRewardInfo", ParserDTEventRewardInfo),
			new KeyValuePair<string, DeleFuncObject>("DTEnumTextInfo", ParserDTEnumTextInfo),
			new KeyValuePair<string, DeleFuncObject>("DTBgmSoundInfo", ParserDTBgmSoundInfo),
			new KeyValuePair<string, DeleFuncObject>("DTFxSoundInfo", ParserDTFxSoundInfo),
			new KeyValuePair<string, DeleFuncObject>("DTClanConnectReward", ParserDTClanConnectReward),
			new KeyValuePair<string, DeleFuncObject>("DTClanGrade", ParserDTClanGrade),
			new KeyValuePair<string, DeleFuncObject>("DTClanMark", ParserDTClanMark),
			new KeyValuePair<string, DeleFuncObject>("DTColorRGB", ParserDTColorRGB),
			new KeyValuePair<string, DeleFuncObject>("DTStoneSmashRewardRankInfo", ParserDTStoneSmashRewardRankInfo),
			new KeyValuePair<string, DeleFuncObject>("TabooWord", ParserTabooWord),
			new KeyValuePair<string, DeleFuncObject>("TabooNickName", ParserTabooNickName),
			new KeyValuePair<string, DeleFuncObject>("DTMonsterInfo", ParserDTMonsterInfo),
			new KeyValuePair<string, DeleFuncObject>("DTCollectInfo", ParserDTCollectInfo),
			new KeyValuePair<string, DeleFuncObject>("DTNPCInfo", ParserDTNPCInfo),
			new KeyValuePair<string, DeleFuncObject>("DTOpenFieldBossBalanceInfo", ParserDTOpenFieldBossBalanceInfo),
			new KeyValuePair<string, DeleFuncObject>("DTOpenFieldBossInfo", ParserDTOpenFieldBossInfo),
			new KeyValuePair<string, DeleFuncObject>("DTOpenFieldGroup", ParserDTOpenFieldGroup),
			new KeyValuePair<string, DeleFuncObject>("DTOpenFieldQuestGroupInfo", ParserDTOpenFieldQuestGroupInfo),
			new KeyValuePair<string, DeleFuncObject>("DTOpenFieldStage", ParserDTOpenFieldStage),
			new KeyValuePair<string, DeleFuncObject>("DTPackageItemBoxGroupInfo", ParserDTPackageItemBoxGroupInfo),
			new KeyValuePair<string, DeleFuncObject>("DTPackageItemBoxInfo", ParserDTPackageItemBoxInfo),
			new KeyValuePair<string, DeleFuncObject>("DTQuestInfo", ParserDTQuestInfo),
			new KeyValuePair<string, DeleFuncObject>("DTTicketInfo", ParserDTTicketInfo),
			new KeyValuePair<string, DeleFuncObject>("DTTownInfo", ParserDTTownInfo),
			new KeyValuePair<string, DeleFuncObject>("DTTrainingTimeInfo", ParserDTTrainingTimeInfo),
			new KeyValuePair<string, DeleFuncObject>("DTTreasureBoxInfo", ParserDTTreasureBoxInfo),
			new KeyValuePair<string, DeleFuncObject>("DTTutorialInfo", ParserDTTutorialInfo),
			new KeyValuePair<string, DeleFuncObject>("DTTutorialResourceInfo", ParserDTTutorialResourceInfo),
			new KeyValuePair<string, DeleFuncObject>("DTWeaponBlessingStageInfo", ParserDTWeaponBlessingStageInfo),
			new KeyValuePair<string, DeleFuncObject>("DTWorldRaidRankInfo", ParserDTWorldRaidRankInfo),
			new KeyValuePair<string, DeleFuncObject>("DTWorldRaidRankPercentInfo", ParserDTWorldRaidRankPercentInfo),
			new KeyValuePair<string, DeleFuncObject>("DTWorldRaidStageInfo", ParserDTWorldRaidStageInfo),
		};
	}

	/// <summary>
	/// Title's table step: loads every table, then sets m_bBaseDownloadComplete and, every table
	/// being in, m_bDownloadComplete.
	/// </summary>
	public void StartLoadBaseDataTables()
	{
		StartCoroutine(LoadDataTables());
	}

	/// <summary>
	/// The viewers' table load: the same tables, and the text table that the Logo scene parses
	/// where they start without it.
	/// </summary>
	public void StartLoadDataTables()
	{
		if (m_dicDTTextInfo.Count == 0)
		{
			// In the language that MainGameManager picks as it wakes.
			MainGameManager.GetClass();
			ParserDTTextInfoXMLAtOnce((Resources.Load("Text/ResourcesText_Table") as TextAsset).text);
		}
		StartCoroutine(LoadDataTables());
	}

	IEnumerator LoadDataTables()
	{
		// The tables are read once: the title shown again (after a logout) finds them loaded.
		foreach (KeyValuePair<string, DeleFuncObject> table in m_bBaseDownloadComplete ? new KeyValuePair<string, DeleFuncObject>[0] : DataTables())
		{
			Debug.Log("Loading table " + table.Key);
			yield return StartCoroutine(LoadLocalDataTable(table.Key, table.Value));
		}

		m_bBaseDownloadComplete = true;
		m_bDownloadComplete = true;
	}

	/// <summary>
	/// Text cells write a line break as "\n"; it becomes a real one.
	/// </summary>
	string ReplaceCharacter(string strText)
	{
		return strText.Replace("\\n", "\n");
	}

	/// <summary>
	/// The rows of a table's text, each split into its cells. The first line is a header row and
	/// is left out.
	/// </summary>
	static IEnumerable<string[]> TableRows(object obj)
	{
		StringReader reader = new StringReader((string)obj);

		// 첫줄 스킵
		string lineText = reader.ReadLine();
		while ((lineText = reader.ReadLine()) != null)
			yield return lineText.Split(',');

		reader.Close();
	}

	/// <summary>
	/// Two columns: tid, collect motion type. A repeated tid throws from Dictionary.Add.
	/// </summary>
	public void ParserDTCollectInfo(object obj)
	{
		foreach (string[] strArray in TableRows(obj))
		{
			DTCollectInfo info = new DTCollectInfo();
			info._nTid = Value.GetInt(ref strArray[0], true);
			info._nCollectMotionType = Value.GetInt(ref strArray[1], true);
			m_listDTCollectInfo.Add(info.nTid, info);
		}
	}

	public DTContentsTimeInfo GetDTContentsTimeInfo(int nTid)
	{
		return m_listDTContentsTimeInfo.Find(info => info.nTid == nTid);
	}

	/// <summary>
	/// The text of an enum value: the enum text row whose category is the enum's name and whose
	/// sub category is one of the value's member names (a value may have several). string.Empty
	/// when there is none.
	/// </summary>
	public string GetEnumText(Enum value)
	{
		Type type = value.GetType();
		foreach (string name in Enum.GetNames(type))
		{
			DTEnumTextInfo info;
			if (Enum.Parse(type, name).Equals(value) && m_dicEnumTextInfo.TryGetValue(type.Name + "." + name, out info))
				return GetText(info.m_textTid);
		}

		return string.Empty;
	}

	public DTSkillInfo GetDTSkillInfo(int nTid)
	{
		DTSkillInfo info;
		m_dicSkillInfo.TryGetValue(nTid, out info);
		return info;
	}
}
