using UnityEngine;
using System;
using System.Collections.Generic;
using the_nine_define;

/// <summary>
/// Characters, skills and stages: their table parsers and lookups.
/// </summary>
public partial class GameDataManager : MonoBehaviour
{
	#region DTCharacterInfo
	/// <summary>
	/// 49 columns: tid, job, name, model, icon atlas, three icon names, base weapon, armour and
	/// chain action, six int stats, eleven float stats, then the arrays: 5 active skill tids, their
	/// 5 slot numbers, 2 passive skill tids, and 3 each of the select scene armour, weapon and wing
	/// tids.
	/// </summary>
	public void ParserDTCharacterInfo(object obj)
	{
		foreach (string[] vecText in TableRows(obj))
		{
			DTCharacterInfo newInfo = new DTCharacterInfo();

			int index = 0;
			newInfo._nTid = Value.GetInt(ref vecText[index++], false);
			newInfo.m_charJobType = (E_CHAR_JOB_TYPE)int.Parse(vecText[index++]);
			newInfo._nTidCharName = Value.GetInt(ref vecText[index++], true);
			newInfo._nCharResTid = Value.GetInt(ref vecText[index++], true);

			newInfo._nIconAtlasResTid = Value.GetInt(ref vecText[index++], true);
			newInfo._strIconName01 = Value.GetString(ref vecText[index++], true);
			newInfo._strIconName02 = Value.GetString(ref vecText[index++], true);
			newInfo._strIconName03 = Value.GetString(ref vecText[index++], true);

			newInfo._nBaseItemWeaponTid = Value.GetInt(ref vecText[index++], true);
			newInfo._nBaseItemArmourTid = Value.GetInt(ref vecText[index++], true);
			newInfo._nBaseChainActionTid = Value.GetInt(ref vecText[index++], true);

			newInfo._nMaxHp = Value.GetInt(ref vecText[index++], true);
			newInfo._nAtk = Value.GetInt(ref vecText[index++], true);
			newInfo._nDef = Value.GetInt(ref vecText[index++], true);
			newInfo._nLvAddMaxHp = Value.GetInt(ref vecText[index++], true);
			newInfo._nLvAddAtk = Value.GetInt(ref vecText[index++], true);
			newInfo._nLvAddDef = Value.GetInt(ref vecText[index++], true);
			newInfo._fCriticalRate = Base64.SecureFloat(Value.GetFloat(ref vecText[index++]));
			newInfo._fCriticalAddDamageRate = Base64.SecureFloat(Value.GetFloat(ref vecText[index++]));
			newInfo._fAtkSpeed = Base64.SecureFloat(Value.GetFloat(ref vecText[index++]));
			newInfo._fMoveSpeed = Base64.SecureFloat(Value.GetFloat(ref vecText[index++]));
			newInfo._fReduceSkillCoolTimeRate = Base64.SecureFloat(Value.GetFloat(ref vecText[index++]));
			newInfo._fFireAtkAddRate = Base64.SecureFloat(Value.GetFloat(ref vecText[index++]));
			newInfo._fWaterAtkAddRate = Base64.SecureFloat(Value.GetFloat(ref vecText[index++]));
			newInfo._fThunderAtkAddRate = Base64.SecureFloat(Value.GetFloat(ref vecText[index++]));
			newInfo._fFireDefAddRate = Base64.SecureFloat(Value.GetFloat(ref vecText[index++]));
			newInfo._fWaterDefAddRate = Base64.SecureFloat(Value.GetFloat(ref vecText[index++]));
			newInfo._fThunderDefAddRate = Base64.SecureFloat(Value.GetFloat(ref vecText[index++]));

			// The skill tids stay plain; the slot numbers and the select scene items are encoded.
			newInfo._activeSkillTids = new int[5];
			for (int i = 0; i < 5; i++)
				newInfo._activeSkillTids[i] = Value.GetInt(ref vecText[index++], false);

			newInfo._activeSkillSlotNums = new int[5];
			for (int i = 0; i < 5; i++)
				newInfo._activeSkillSlotNums[i] = Value.GetInt(ref vecText[index++], true);

			newInfo._PassiveSkillTids = new int[2];
			for (int i = 0; i < 2; i++)
				newInfo._PassiveSkillTids[i] = Value.GetInt(ref vecText[index++], false);

			newInfo._charSelectSceneItemArmourTids = new int[3];
			for (int i = 0; i < 3; i++)
				newInfo._charSelectSceneItemArmourTids[i] = Value.GetInt(ref vecText[index++], true);

			newInfo._charSelectSceneItemWeaponTids = new int[3];
			for (int i = 0; i < 3; i++)
				newInfo._charSelectSceneItemWeaponTids[i] = Value.GetInt(ref vecText[index++], true);

			newInfo._charSelectSceneItemWingTids = new int[3];
			for (int i = 0; i < 3; i++)
				newInfo._charSelectSceneItemWingTids[i] = Value.GetInt(ref vecText[index++], true);

			m_listDTCharacterInfo.Add(newInfo);
		}
	}

	/// <summary>
	/// By character tid (a job's character tid is the job + 1). Null for an unknown tid.
	/// </summary>
	public DTCharacterInfo GetDTCharacterInfo(int nTid)
	{
		return m_listDTCharacterInfo.Find(info => info._nTid == nTid);
	}

	/// <summary>
	/// The first character of that job in file order, or null.
	/// </summary>
	public DTCharacterInfo GetDTCharacterInfo(E_CHAR_JOB_TYPE eJob)
	{
		return m_listDTCharacterInfo.Find(info => info.m_charJobType == eJob);
	}
	#endregion

	#region DTCharacterExpInfo
	/// <summary>
	/// 2 columns: level, total exp to reach it. A repeated level throws from Dictionary.Add.
	/// </summary>
	public void ParserDTCharacterExpInfo(object obj)
	{
		foreach (string[] vecText in TableRows(obj))
		{
			DTCharacterExpInfo newInfo = new DTCharacterExpInfo();

			int index = 0;
			newInfo.m_nLevel = Value.GetInt(ref vecText[index++], false);
			newInfo.m_lExp = Value.GetLong(ref vecText[index++]);

			m_dicDTCharacterExpInfo.Add(newInfo.m_nLevel, newInfo);
		}
	}

	/// <summary>
	/// Null for a level the table lacks (past the max level, say).
	/// </summary>
	public DTCharacterExpInfo GetDTCharacterExpInfo(int nLevel)
	{
		DTCharacterExpInfo info;
		m_dicDTCharacterExpInfo.TryGetValue(nLevel, out info);
		return info;
	}
	#endregion

	#region DTSkillInfo
	/// <summary>
	/// 48 columns: 20 single values (tid to apply count), then 5 damage rates, 5 fixed damages and
	/// 5 buff tids (one per attack index), then the self buff, the add damage pair and the 9 bullet
	/// values. A repeated tid throws from Dictionary.Add.
	/// </summary>
	public void ParserDTSkillInfo(object obj)
	{
		foreach (string[] vecText in TableRows(obj))
		{
			DTSkillInfo newInfo = new DTSkillInfo();

			int index = 0;
			newInfo._nTid = Value.GetInt(ref vecText[index++], false);
			newInfo._nTidForName = Value.GetInt(ref vecText[index++], true);
			newInfo._nTidForDesc = Value.GetInt(ref vecText[index++], true);

			newInfo._nResTIdForSkillIconAtlas = Value.GetInt(ref vecText[index++], true);
			newInfo._strSkillIconName = Value.GetString(ref vecText[index++], true);

			newInfo.m_controlType = (E_SKILL_CONTROL_TYPE)int.Parse(vecText[index++]);
			newInfo.m_attType = (E_ATTRIBUTE_TYPE)int.Parse(vecText[index++]);
			newInfo.m_hitFxType = (E_HIT_FX_TYPE)int.Parse(vecText[index++]);

			newInfo._nEquipCost = Value.GetInt(ref vecText[index++], true);
			newInfo._fMaxCoolTime = Base64.SecureFloat(Value.GetFloat(ref vecText[index++]));

			newInfo._fCastTime = Base64.SecureFloat(Value.GetFloat(ref vecText[index++]));
			newInfo._fActionTime = Base64.SecureFloat(Value.GetFloat(ref vecText[index++]));
			newInfo._fEndActionTime = Base64.SecureFloat(Value.GetFloat(ref vecText[index++]));
			newInfo._fSupperArmourRate = Base64.SecureFloat(Value.GetFloat(ref vecText[index++]));
			newInfo._fStiffenTime = Base64.SecureFloat(Value.GetFloat(ref vecText[index++]));

			newInfo.m_applyType = (E_SKILL_APPLY_TYPE)int.Parse(vecText[index++]);
			newInfo.m_applyCheckTargetType = (E_SKILL_APPLY_CHECK_TARGET_TYPE)int.Parse(vecText[index++]);
			newInfo._fApplyDistance = Base64.SecureFloat(Value.GetFloat(ref vecText[index++]));
			newInfo._fApplyDistanceWidth = Base64.SecureFloat(Value.GetFloat(ref vecText[index++]));
			newInfo._nApplyCount = Value.GetInt(ref vecText[index++], true);

			newInfo.m_damageValueRates = new string[5];
			for (int i = 0; i < 5; i++)
				newInfo.m_damageValueRates[i] = Base64.SecureFloat(Value.GetFloat(ref vecText[index++]));

			newInfo._fixedDamageValues = new int[5];
			for (int i = 0; i < 5; i++)
				newInfo._fixedDamageValues[i] = Value.GetInt(ref vecText[index++], true);

			newInfo._nBuffTids = new int[5];
			for (int i = 0; i < 5; i++)
				newInfo._nBuffTids[i] = Value.GetInt(ref vecText[index++], true);

			newInfo._nBuffTidForSelf = Value.GetInt(ref vecText[index++], true);

			newInfo.m_addDamageRateType = (E_CC_TOKEN_TYPE)int.Parse(vecText[index++]);
			newInfo._addDamageRateValue = Base64.SecureFloat(Value.GetFloat(ref vecText[index++]));

			newInfo.m_bulletType = (E_BULLET_TYPE)int.Parse(vecText[index++]);
			newInfo.m_bulletSubType = Value.GetInt(ref vecText[index++], false);
			newInfo.m_bulletMakeType = Value.GetInt(ref vecText[index++], false);
			newInfo._fBulletMakeRandomRange = Base64.SecureFloat(Value.GetFloat(ref vecText[index++]));
			newInfo._fBulletSpeed = Base64.SecureFloat(Value.GetFloat(ref vecText[index++]));
			newInfo._fBulletLifeTime = Base64.SecureFloat(Value.GetFloat(ref vecText[index++]));
			newInfo._fBulletHomingSpeed = Base64.SecureFloat(Value.GetFloat(ref vecText[index++]));
			newInfo._fBulletUpTime = Base64.SecureFloat(Value.GetFloat(ref vecText[index++]));
			newInfo._fBulletWaitTime = Base64.SecureFloat(Value.GetFloat(ref vecText[index++]));
			newInfo._fBulletDownTime = Base64.SecureFloat(Value.GetFloat(ref vecText[index++]));

			m_dicSkillInfo.Add(newInfo._nTid, newInfo);
		}
	}

	/// <summary>
	/// The skill row of a skill tid (a skill book's series id is one) as its base; null for an
	/// unknown tid.
	/// </summary>
	public DTSkillbaseInfo GetSkillInfo(int nSkillTid)
	{
		return GetDTSkillInfo(nSkillTid);
	}
	#endregion

	#region DTWeaponBlessingInfo
	/// <summary>
	/// 6 columns: tid, soul stone type, name, level, ability value, cumulative exp. Rows of one
	/// type are kept in file order.
	/// </summary>
	public void ParserDTWeaponBlessingInfo(object obj)
	{
		foreach (string[] vecText in TableRows(obj))
		{
			DTWeaponBlessingInfo newInfo = new DTWeaponBlessingInfo();

			int index = 0;
			newInfo._nTid = Value.GetInt(ref vecText[index++], false);
			newInfo.m_soulStoneType = (E_SOULSTONE_TYPE)int.Parse(vecText[index++]);
			newInfo._nTidForName = Value.GetInt(ref vecText[index++], true);
			newInfo._nLv = Value.GetInt(ref vecText[index++], true);
			newInfo._fAbilityValue = Base64.SecureFloat(Value.GetFloat(ref vecText[index++]));
			newInfo._nNeedExpForLvUp = Value.GetInt(ref vecText[index++], true);

			m_dicWeaponBlessingInfo.Add(newInfo._nTid, newInfo);

			List<DTWeaponBlessingInfo> listByType = null;
			if (m_dicWeaponBlessingInfoByType.TryGetValue(newInfo.m_soulStoneType, out listByType) == false)
			{
				listByType = new List<DTWeaponBlessingInfo>();
				m_dicWeaponBlessingInfoByType[newInfo.m_soulStoneType] = listByType;
			}

			listByType.Add(newInfo);
		}
	}
	#endregion

	#region DTStageInfo
	/// <summary>
	/// 8 columns: tid, chapter level, limit type, limit stage, star times for 2 and 3 stars, boss
	/// and master BGM.
	/// </summary>
	public void ParserDTStageInfo(object obj)
	{
		foreach (string[] vecText in TableRows(obj))
		{
			DTStageInfo newInfo = new DTStageInfo();

			int index = 0;
			newInfo._nTid = Value.GetInt(ref vecText[index++], false);
			newInfo.m_chapterLevel = (E_CHAPTER_LEVEL)int.Parse(vecText[index++]);
			newInfo.m_limitType = (E_STAGE_LIMIT_TYPE)int.Parse(vecText[index++]);
			newInfo._limitStageTid = Value.GetInt(ref vecText[index++], true);
			newInfo._nStarLimitTime2 = Value.GetInt(ref vecText[index++], true);
			newInfo._nStarLimitTime3 = Value.GetInt(ref vecText[index++], true);
			newInfo._nBgmTidForBoss = Value.GetInt(ref vecText[index++], true);
			newInfo._nBgmTidForMaster = Value.GetInt(ref vecText[index++], true);

			m_dicStageInfo.Add(newInfo._nTid, newInfo);
		}
	}

	public DTStageInfo GetDTStageInfo(int nStageTid)
	{
		DTStageInfo info;
		m_dicStageInfo.TryGetValue(nStageTid, out info);
		return info;
	}

	/// <summary>
	/// Every story stage tid in play order: levels from Normal up, each level's chapters in file
	/// order, each chapter's stages in slot order. A new queue on each call.
	/// </summary>
	public Queue<int> GetAllStageTids()
	{
		Queue<int> queue = new Queue<int>();

		foreach (E_CHAPTER_LEVEL level in Enum.GetValues(typeof(E_CHAPTER_LEVEL)))
		{
			List<DTChapterInfo> listChapter = null;
			if (m_dicDTChapterInfo.TryGetValue(level, out listChapter) == false)
				continue;

			for (int i = 0; i < listChapter.Count; i++)
			{
				int nStageCount = listChapter[i].GetStageCount();
				for (int j = 0; j < nStageCount; j++)
				{
					queue.Enqueue(listChapter[i].GetStageTID(j));
				}
			}
		}

		return queue;
	}

	/// <summary>
	/// The highest chapter number of the chapter table (numbers count from 0), or -1 when it has
	/// no chapter.
	/// </summary>
	public int GetLastChapterNum()
	{
		int nLastChapterNum = -1;

		foreach (KeyValuePair<E_CHAPTER_LEVEL, List<DTChapterInfo>> iter in m_dicDTChapterInfo)
		{
			for (int i = 0; i < iter.Value.Count; i++)
			{
				if (iter.Value[i].nChapterNum > nLastChapterNum)
					nLastChapterNum = iter.Value[i].nChapterNum;
			}
		}

		return nLastChapterNum;
	}
	#endregion

	#region DTStageClearReward
	/// <summary>
	/// 10 columns: tid, then 3 rewards of category, item tid and count.
	/// </summary>
	public void ParserDTStageClearReward(object obj)
	{
		foreach (string[] vecText in TableRows(obj))
		{
			DTStageClearReward newInfo = new DTStageClearReward();

			int index = 0;
			newInfo._nTid = Value.GetInt(ref vecText[index++], false);

			newInfo.m_arrRewardItem = new DTRewardInfo[3];
			for (int i = 0; i < 3; i++)
			{
				DTRewardInfo reward = new DTRewardInfo();
				reward.m_CategoryType = (E_CATEGORY_TYPE)int.Parse(vecText[index++]);
				reward._RewardItemTid = Value.GetInt(ref vecText[index++], true);
				reward._RewardItemCount = Value.GetInt(ref vecText[index++], true);

				newInfo.m_arrRewardItem[i] = reward;
			}

			m_dicStageClearReward.Add(newInfo._nTid, newInfo);
		}
	}

	public DTStageClearReward GetDTStageClearReward(int nTid)
	{
		DTStageClearReward info;
		m_dicStageClearReward.TryGetValue(nTid, out info);
		return info;
	}
	#endregion

	#region DTStageEventDefenceInfo
	/// <summary>
	/// 3 columns: stage tid, raid wave group tid, defended target's monster tid.
	/// </summary>
	public void ParserDTStageEventDefenceInfo(object obj)
	{
		foreach (string[] vecText in TableRows(obj))
		{
			DTStageEventDefenceInfo newInfo = new DTStageEventDefenceInfo();

			int index = 0;
			newInfo._nTid = Value.GetInt(ref vecText[index++], false);
			newInfo._nRaidBattleWaveTid = Value.GetInt(ref vecText[index++], true);
			newInfo._nDefenseTargetMonsterTid = Value.GetInt(ref vecText[index++], true);

			m_listDTStageEventDefenceInfo.Add(newInfo._nTid, newInfo);
		}
	}

	public DTStageEventDefenceInfo GetDTStageEventDefenceInfo(int nStageTid)
	{
		DTStageEventDefenceInfo info;
		m_listDTStageEventDefenceInfo.TryGetValue(nStageTid, out info);
		return info;
	}
	#endregion

	#region DTStageEventEscortInfo
	/// <summary>
	/// 3 columns: stage tid, raid wave group tid, defended target's monster tid.
	/// </summary>
	public void ParserDTStageEventEscortInfo(object obj)
	{
		foreach (string[] vecText in TableRows(obj))
		{
			DTStageEventEscortInfo newInfo = new DTStageEventEscortInfo();

			int index = 0;
			newInfo._nTid = Value.GetInt(ref vecText[index++], false);
			newInfo._nRaidBattleWaveTid = Value.GetInt(ref vecText[index++], true);
			newInfo._nDefenseTargetMonsterTid = Value.GetInt(ref vecText[index++], true);

			m_listDTStageEventEscortInfo.Add(newInfo._nTid, newInfo);
		}
	}

	public DTStageEventEscortInfo GetDTStageEventEscortInfo(int nStageTid)
	{
		DTStageEventEscortInfo info;
		m_listDTStageEventEscortInfo.TryGetValue(nStageTid, out info);
		return info;
	}
	#endregion

	#region DTStageTowerInfo
	/// <summary>
	/// 2 columns: stage tid, raid wave group tid. Kept in file order.
	/// </summary>
	public void ParserDTStageTowerInfo(object obj)
	{
		foreach (string[] vecText in TableRows(obj))
		{
			DTStageTowerInfo newInfo = new DTStageTowerInfo();

			int index = 0;
			newInfo._nTid = Value.GetInt(ref vecText[index++], false);
			newInfo._raidBattleWaveGroupTid = Value.GetInt(ref vecText[index++], true);

			m_listDTStageTowerInfo.Add(newInfo);
		}
	}

	/// <summary>
	/// The first tower stage with this tid, or null.
	/// </summary>
	public DTStageTowerInfo GetDTStageTowerInfoForTid(int nStageTid)
	{
		return m_listDTStageTowerInfo.Find(info => info._nTid == nStageTid);
	}
	#endregion

	#region DTDefenseStageInfo
	/// <summary>
	/// 13 columns: tid, name, scene, town, ticket type and count, target monster, level, raid wave
	/// group, reward, combat point, normal and boss BGM. Stages are grouped by town in file order.
	/// </summary>
	public void ParserDTDefenseStageInfo(object obj)
	{
		foreach (string[] vecText in TableRows(obj))
		{
			DTDefenseStageInfo newInfo = new DTDefenseStageInfo();

			int index = 0;
			newInfo._nTid = Value.GetInt(ref vecText[index++], false);
			newInfo._nTidName = Value.GetInt(ref vecText[index++], true);
			newInfo._nResTidForScene = Value.GetInt(ref vecText[index++], true);
			newInfo._nTownTid = Value.GetInt(ref vecText[index++], true);
			newInfo.m_ticketType = (E_TICKET_TYPE)int.Parse(vecText[index++]);
			newInfo._nTicketCount = Value.GetInt(ref vecText[index++], true);
			newInfo._nDefenseTargetMonsterTid = Value.GetInt(ref vecText[index++], true);
			newInfo.m_gameLevel = (E_DEFENSE_STAGE_LEVEL)int.Parse(vecText[index++]);
			newInfo._nRaidBattleWaveTid = Value.GetInt(ref vecText[index++], true);
			newInfo._nStageRewardTid = Value.GetInt(ref vecText[index++], true);
			newInfo._nCombatPoint = Value.GetInt(ref vecText[index++], true);
			newInfo._nBgmTidForNormal = Value.GetInt(ref vecText[index++], true);
			newInfo._nBgmTidForBoss = Value.GetInt(ref vecText[index++], true);

			List<DTDefenseStageInfo> listStage = null;
			if (m_dicDTDefenseStageInfo.TryGetValue(newInfo.nTownTid, out listStage) == false)
			{
				listStage = new List<DTDefenseStageInfo>();
				m_dicDTDefenseStageInfo[newInfo.nTownTid] = listStage;
			}

			listStage.Add(newInfo);
		}
	}

	/// <summary>
	/// The town's defense stages in file order; an empty list for a town with none.
	/// </summary>
	public List<DTDefenseStageInfo> GetDefenseStageList(int nTownTid)
	{
		List<DTDefenseStageInfo> listStage = null;
		if (m_dicDTDefenseStageInfo.TryGetValue(nTownTid, out listStage))
			return listStage;

		return new List<DTDefenseStageInfo>();
	}

	/// <summary>
	/// The town's stage of that level, or null.
	/// </summary>
	public DTDefenseStageInfo GetDTDefenseStageInfo(int nTownTid, E_DEFENSE_STAGE_LEVEL eLevel)
	{
		List<DTDefenseStageInfo> listStage = null;
		if (m_dicDTDefenseStageInfo.TryGetValue(nTownTid, out listStage) == false)
			return null;

		return listStage.Find(info => info.m_gameLevel == eLevel);
	}
	#endregion

	#region DTFixValue
	/// <summary>
	/// A one-row table of 17 columns, in the order DTFixValue declares its fields. Only the first
	/// row after the header is read.
	/// </summary>
	public void ParserDTFixValue(object obj)
	{
		foreach (string[] vecText in TableRows(obj))
		{
			DTFixValue newInfo = new DTFixValue();

			int index = 0;
			newInfo._nChatChannelMaxCount = Value.GetInt(ref vecText[index++], true);

			newInfo.m_nChangeClanNameMoneyType = (E_MONEY_TYPE)int.Parse(vecText[index++]);
			newInfo._nChangeClanNameValue = Value.GetInt(ref vecText[index++], true);
			newInfo.m_nChangeClanMarkMoneyType = (E_MONEY_TYPE)int.Parse(vecText[index++]);
			newInfo._nChangeClanMarkValue = Value.GetInt(ref vecText[index++], true);

			newInfo.m_stageModeRetryMoneyType = (E_MONEY_TYPE)int.Parse(vecText[index++]);
			newInfo._nStageModeRetryCost = Value.GetInt(ref vecText[index++], true);
			newInfo._nChallengeWinRetryCalculation = Value.GetInt(ref vecText[index++], true);
			newInfo.m_friendRaidModeRivivalMoneyType = (E_MONEY_TYPE)int.Parse(vecText[index++]);
			newInfo._nFriendRaidModeRivivalCost = Value.GetInt(ref vecText[index++], true);

			newInfo.m_nOpenFieldCostMoneyType = (E_MONEY_TYPE)int.Parse(vecText[index++]);
			newInfo._nOpenFieldCostMoneyValue = Value.GetInt(ref vecText[index++], true);

			newInfo._nDefenseStagePlayAbleCount = Value.GetInt(ref vecText[index++], true);
			newInfo.m_nDefenseStageCostMoneyType = (E_MONEY_TYPE)int.Parse(vecText[index++]);
			newInfo._nDefenseStageCostMoneyValue = Value.GetInt(ref vecText[index++], true);

			newInfo.m_nWorldRaidRetryMoneyType = (E_MONEY_TYPE)int.Parse(vecText[index++]);
			newInfo._nWorldRaidRetryValue = Value.GetInt(ref vecText[index++], true);

			m_dtFixValue = newInfo;
			break;
		}
	}
	#endregion
}
