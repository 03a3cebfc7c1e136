using UnityEngine;
using System.Collections.Generic;
using the_nine_define;

/// <summary>
/// Items, jewels, compose prices and money: their parsers and lookups.
/// </summary>
public partial class GameDataManager : MonoBehaviour
{
	#region DTEquipItemInfo
	/// <summary>
	/// 65 columns in the row's field order: tid, name tid, event check, tier, grade, grade tid,
	/// class, equip type, max level, sell enable, sell price, use jewel slot, 8 jewel slot types,
	/// item res, item sub res, icon atlas, icon name, desc tid, atk, atk per level, def, def per
	/// level, hp, hp per level, cool time, move speed, atk speed, critical rate, critical damage,
	/// 6 ability types, their 6 values, buff tid, add-on skill tid, set item tid, promotion money
	/// type, cost, material tid, material count, result tid, then 3 set abilities (target skill
	/// tid, ability type, value). A repeated tid throws.
	/// </summary>
	public void ParserDTEquipItemInfo(object obj)
	{
		foreach (string[] v in TableRows(obj))
		{
			DTEquipItemInfo info = new DTEquipItemInfo();

			int i = 0;
			info._nTid = Value.GetInt(ref v[i++], false);
			info._nTidForName = Value.GetInt(ref v[i++], true);
			info._nEvent_Check = Value.GetInt(ref v[i++], true);
			info._nTier = Value.GetInt(ref v[i++], true);
			info.m_grade = (E_ITEM_GRADE)Value.GetInt(ref v[i++]);
			info._nTidForGrade = Value.GetInt(ref v[i++], true);
			info.m_classType = (E_CHAR_JOB_TYPE)Value.GetInt(ref v[i++]);
			info.m_equipType = (E_EQUIP_TYPE)Value.GetInt(ref v[i++]);
			info._nMaxLv = Value.GetInt(ref v[i++], true);

			info.m_bSellEnable = Value.GetBool(ref v[i++]);
			info._nSellPrice = Value.GetInt(ref v[i++], true);

			info.m_bUseJewelSlot = Value.GetBool(ref v[i++]);
			info.m_jewelSlotTypes = new E_BOJU_TYPE[8];
			for (int j = 0; j < info.m_jewelSlotTypes.Length; j++)
			{
				info.m_jewelSlotTypes[j] = (E_BOJU_TYPE)Value.GetInt(ref v[i++]);
			}

			info._nResIdForItem = Value.GetInt(ref v[i++], true);
			info._nResIdForItemSub = Value.GetInt(ref v[i++], true);
			info._nResIdForItemIconAtlas = Value.GetInt(ref v[i++], true);
			info._strIconName = Value.GetString(ref v[i++], true);

			info._nTIDForDes = Value.GetInt(ref v[i++], true);

			info._nAtk = Value.GetInt(ref v[i++], true);
			info._nAtkLvAdd = Value.GetInt(ref v[i++], true);
			info._nDef = Value.GetInt(ref v[i++], true);
			info._nDefLvAdd = Value.GetInt(ref v[i++], true);
			info._nAddHp = Value.GetInt(ref v[i++], true);
			info._nHpLvAdd = Value.GetInt(ref v[i++], true);
			info._fAddReduceCoolTimeRate = Base64.SecureFloat(Value.GetFloat(ref v[i++]));
			info._fAddMoveSpeed = Base64.SecureFloat(Value.GetFloat(ref v[i++]));
			info._fAddAtkSpeed = Base64.SecureFloat(Value.GetFloat(ref v[i++]));
			info._fAddCriticalRate = Base64.SecureFloat(Value.GetFloat(ref v[i++]));
			info._fAddCriticalDamageRate = Base64.SecureFloat(Value.GetFloat(ref v[i++]));

			// The two arrays stay parallel: 6 type columns, then the 6 values in the same order.
			// An empty slot has type Normal.
			info.m_abilityTypes = new E_ABILITY_TYPE[6];
			info.m_abilityValues = new string[6];
			for (int j = 0; j < info.m_abilityTypes.Length; j++)
			{
				info.m_abilityTypes[j] = (E_ABILITY_TYPE)Value.GetInt(ref v[i++]);
			}
			for (int j = 0; j < info.m_abilityValues.Length; j++)
			{
				info.m_abilityValues[j] = Base64.SecureFloat(Value.GetFloat(ref v[i++]));
			}

			info._nBuffTid = Value.GetInt(ref v[i++], true);
			info._nAddOnSkillTableTid = Value.GetInt(ref v[i++], true);
			info._nSetItemTableTid = Value.GetInt(ref v[i++], true);

			info.m_promotionUpGradeMoneyType = (E_MONEY_TYPE)Value.GetInt(ref v[i++]);
			info._nPromotionUpGradeCost = Value.GetInt(ref v[i++], true);
			info._nPromotionUpGradeNeedConsumeItemTid = Value.GetInt(ref v[i++], true);
			info._nPromotionUpGradeNeedConsumeItemCount = Value.GetInt(ref v[i++], true);
			info._nPromotionUpGradeResultEquipItemTid = Value.GetInt(ref v[i++], true);

			for (int j = 0; j < 3; j++)
			{
				DTEquipItemInfo.SetAbility setAbility = new DTEquipItemInfo.SetAbility();
				setAbility._nTargetSkillTid = Value.GetInt(ref v[i++], true);
				setAbility.m_abilityType = (E_ABILITY_TYPE)Value.GetInt(ref v[i++]);
				setAbility._fAbilityValue = Base64.SecureFloat(Value.GetFloat(ref v[i++]));
				info.m_listSetAbility.Add(setAbility);
			}

			m_dicEquipItemInfo.Add(info.nTid, info);
		}
	}

	/// <summary>
	/// Returns null for an unknown tid.
	/// </summary>
	public DTEquipItemInfo GetDTEquipItemInfo(int nTid)
	{
		DTEquipItemInfo info;
		m_dicEquipItemInfo.TryGetValue(nTid, out info);
		return info;
	}

	/// <summary>
	/// The equipment of a set, in table order.
	/// </summary>
	public List<DTEquipItemInfo> GetDTEquipItemInfoListBySet(int nSetItemTid)
	{
		List<DTEquipItemInfo> list = new List<DTEquipItemInfo>();
		foreach (DTEquipItemInfo info in m_dicEquipItemInfo.Values)
		{
			if (info.nSetItemTableTid == nSetItemTid)
				list.Add(info);
		}
		return list;
	}
	#endregion

	#region DTEquipItemLevelInfo
	/// <summary>
	/// Columns: tid, grade, level, exp need, sacrifice exp, sacrifice cost. One row per grade and
	/// level.
	/// </summary>
	public void ParserDTEquipItemLevelInfo(object obj)
	{
		foreach (string[] v in TableRows(obj))
		{
			DTEquipItemLevelInfo info = new DTEquipItemLevelInfo();

			int i = 0;
			info._nTID = Value.GetInt(ref v[i++], false);
			info.m_grade = (E_ITEM_GRADE)Value.GetInt(ref v[i++]);
			info._nLevel = Value.GetInt(ref v[i++], true);
			info._nExpNeed = Value.GetInt(ref v[i++], true);
			info._nExpSacrifice = Value.GetInt(ref v[i++], true);
			info._nCostSacrifice = Value.GetInt(ref v[i++], true);

			m_listDTEquipItemLevelInfo.Add(info);
		}
	}

	/// <summary>
	/// The row of this grade and level, or null when the table has none.
	/// </summary>
	public DTEquipItemLevelInfo GetEquipItemLevelInfo(E_ITEM_GRADE grade, int nLevel)
	{
		return m_listDTEquipItemLevelInfo.Find(info => info.m_grade == grade && info.nLevel == nLevel);
	}

	/// <summary>
	/// True once the level has reached the item's max level (a level past it counts as max).
	/// </summary>
	public bool EquipItemIsMaxLevel(int nLevel, int nMaxLv)
	{
		return nLevel >= nMaxLv;
	}
	#endregion

	#region DTConsumeItemInfo
	/// <summary>
	/// 26 columns in the row's field order: tid, name tid, item type, sub type, grade, stack
	/// amount, use condition, condition tid, condition value, 3 use types, 3 use target tids,
	/// 3 use tids, 3 use values, sell enable, sell price, icon atlas, icon name, desc tid. A
	/// repeated tid throws.
	/// </summary>
	public void ParserDTConsumeItemInfo(object obj)
	{
		foreach (string[] v in TableRows(obj))
		{
			DTConsumeItemInfo info = new DTConsumeItemInfo();

			int i = 0;
			info._nTid = Value.GetInt(ref v[i++], false);
			info._nTidForName = Value.GetInt(ref v[i++], true);
			info.m_itemType = (E_CONSUME_ITEM_TYPE)Value.GetInt(ref v[i++]);
			info._nItemSubType = Value.GetInt(ref v[i++], true);
			info.m_grade = (E_ITEM_GRADE)Value.GetInt(ref v[i++]);
			info._nStackAmount = Value.GetInt(ref v[i++], true);
			info.m_usePossibleType = (E_ITEM_USE_CONDITION)Value.GetInt(ref v[i++]);
			info._nUsePossibleTid = Value.GetInt(ref v[i++], true);
			info._nUsePossibleValue = Value.GetInt(ref v[i++], true);

			// Each array takes 3 consecutive columns; entry j of all four describes use j.
			info.m_useTypes = new E_ITEM_USE_TYPE[3];
			info._nUseTypeTargetTids = new int[3];
			info._nUseTypeTids = new int[3];
			info._fUseTypeValues = new string[3];
			for (int j = 0; j < 3; j++)
			{
				info.m_useTypes[j] = (E_ITEM_USE_TYPE)Value.GetInt(ref v[i++]);
			}
			for (int j = 0; j < 3; j++)
			{
				info._nUseTypeTargetTids[j] = Value.GetInt(ref v[i++], true);
			}
			for (int j = 0; j < 3; j++)
			{
				info._nUseTypeTids[j] = Value.GetInt(ref v[i++], true);
			}
			for (int j = 0; j < 3; j++)
			{
				info._fUseTypeValues[j] = Base64.SecureFloat(Value.GetFloat(ref v[i++]));
			}

			info.m_bSellEnable = Value.GetBool(ref v[i++]);
			info._nSellPrice = Value.GetInt(ref v[i++], true);
			info._nIconAtlasId = Value.GetInt(ref v[i++], true);
			info._strIconName = Value.GetString(ref v[i++], true);
			info._nDescTid = Value.GetInt(ref v[i++], true);

			m_dicConsumeItem.Add(info.nTid, info);
		}
	}

	/// <summary>
	/// Returns null for an unknown tid.
	/// </summary>
	public DTConsumeItemInfo GetDTConsumeItemInfo(int nTid)
	{
		DTConsumeItemInfo info;
		m_dicConsumeItem.TryGetValue(nTid, out info);
		return info;
	}
	#endregion

	#region DTJewelInfo
	/// <summary>
	/// Columns: tid, name tid, jewel (slot) type, grade, icon atlas, icon name, main option
	/// ability type, main option value. A repeated tid throws.
	/// </summary>
	public void ParserDTJewelInfo(object obj)
	{
		foreach (string[] v in TableRows(obj))
		{
			DTJewelInfo info = new DTJewelInfo();

			int i = 0;
			info._nTid = Value.GetInt(ref v[i++], false);
			info._nTidForName = Value.GetInt(ref v[i++], true);
			info.m_jewelType = (E_BOJU_TYPE)Value.GetInt(ref v[i++]);
			info.m_jewelGrade = (E_ITEM_GRADE)Value.GetInt(ref v[i++]);
			info._nResTIdForIconAtlas = Value.GetInt(ref v[i++], true);
			info._strIconName = Value.GetString(ref v[i++], true);
			info.m_mainOptionAbilityType = (E_ABILITY_TYPE)Value.GetInt(ref v[i++]);
			info._fMainOptionValue = Base64.SecureFloat(Value.GetFloat(ref v[i++]));

			m_dicJewelInfo.Add(info.nTid, info);
			m_listDTJewelInfo.Add(info);
		}
	}

	/// <summary>
	/// Returns null for an unknown tid.
	/// </summary>
	public DTJewelInfo GetDTJewelInfo(int nTid)
	{
		DTJewelInfo info;
		m_dicJewelInfo.TryGetValue(nTid, out info);
		return info;
	}
	#endregion

	#region DTItemComposeInfo
	/// <summary>
	/// Columns: category, grade, cost. One row per category and grade.
	/// </summary>
	public void ParserDTItemComposeInfo(object obj)
	{
		foreach (string[] v in TableRows(obj))
		{
			DTItemComposeInfo info = new DTItemComposeInfo();

			int i = 0;
			info.m_category = (E_CATEGORY_TYPE)Value.GetInt(ref v[i++]);
			info.m_grade = (E_ITEM_GRADE)Value.GetInt(ref v[i++]);
			info._costValue = Value.GetInt(ref v[i++], true);

			m_listDTComposeInfo.Add(info);
		}
	}

	/// <summary>
	/// The compose price row of this category and grade, or null when the table has none.
	/// </summary>
	public DTItemComposeInfo GetDtItemComponseInfo(E_CATEGORY_TYPE category, E_ITEM_GRADE grade)
	{
		return m_listDTComposeInfo.Find(info => info.m_category == category && info.m_grade == grade);
	}
	#endregion

	#region DTEvolutionStoneComposeInfo
	/// <summary>
	/// Columns: tid, material tid, material count, cost category, cost sub type, cost value.
	/// </summary>
	public void ParserDTEvolutionStoneComposeInfo(object obj)
	{
		foreach (string[] v in TableRows(obj))
		{
			DTEvolutionStoneComposeInfo info = new DTEvolutionStoneComposeInfo();

			int i = 0;
			info._nTid = Value.GetInt(ref v[i++], false);
			info._nMaterialTid = Value.GetInt(ref v[i++], true);
			info._nNeedMaterialCount = Value.GetInt(ref v[i++], true);
			info.m_costType = (E_CATEGORY_TYPE)Value.GetInt(ref v[i++]);
			info._costSubType = Value.GetInt(ref v[i++], true);
			info._costValue = Value.GetInt(ref v[i++], true);

			m_listDTEvolutionStoneComposeInfo.Add(info);
		}
	}
	#endregion

	#region DTMoneyInfo
	/// <summary>
	/// Columns: tid, money type, name tid, icon atlas 1, icon name 1, icon atlas 2, icon name 2.
	/// </summary>
	public void ParserDTMoneyInfo(object obj)
	{
		foreach (string[] v in TableRows(obj))
		{
			DTMoneyInfo info = new DTMoneyInfo();

			int i = 0;
			info._nTid = Value.GetInt(ref v[i++], false);
			info.m_moneyType = (E_MONEY_TYPE)Value.GetInt(ref v[i++]);
			info._nTidForName = Value.GetInt(ref v[i++], true);
			info._nIconAtlasId01 = Value.GetInt(ref v[i++], true);
			info._strIconName01 = Value.GetString(ref v[i++], true);
			info._nIconAtlasId02 = Value.GetInt(ref v[i++], true);
			info._strIconName02 = Value.GetString(ref v[i++], true);

			m_listDTMoneyInfo.Add(info);
		}
	}

	/// <summary>
	/// The first row with the tid, or null.
	/// </summary>
	public DTMoneyInfo GetDTMoneyInfo(int nTid)
	{
		return m_listDTMoneyInfo.Find(info => info.nTid == nTid);
	}

	/// <summary>
	/// The first row of the money type, or null.
	/// </summary>
	public DTMoneyInfo GetDTMoneyInfoByType(E_MONEY_TYPE moneyType)
	{
		return m_listDTMoneyInfo.Find(info => info.m_moneyType == moneyType);
	}
	#endregion

	#region Ability option text
	/// <summary>
	/// One ability as (name, value with its unit). The value is shown in display units as
	/// DTEquipItemInfo shows extra abilities (critical rate x 0.01, attack speed x 1000). An ability
	/// with no text row gives an empty name and the bare value.
	/// </summary>
	public KeyValuePair<string, string> GetAbilityOption(E_ABILITY_TYPE abilityType, float fValue)
	{
		if (abilityType == E_ABILITY_TYPE.CRITICAL_RATE)
			fValue *= 0.01f;
		else if (abilityType == E_ABILITY_TYPE.ATK_SPEED)
			fValue *= 1000.0f;

		DTAbilityTextInfo textInfo = GetDTAbilityTextInfo(abilityType);
		if (textInfo == null)
			return new KeyValuePair<string, string>(string.Empty, UtilityEx.SetCountComma(fValue));

		return new KeyValuePair<string, string>(textInfo.GetDesc1(), UtilityEx.SetCountComma(fValue) + textInfo.GetDesc2());
	}

	/// <summary>
	/// GetAbilityOption on one line: the name, a space, then the value, e.g. "Attack 120"; the bare
	/// value when there is no name.
	/// </summary>
	public string GetAbilityOptionString(E_ABILITY_TYPE abilityType, float fValue)
	{
		KeyValuePair<string, string> option = GetAbilityOption(abilityType, fValue);
		if (string.IsNullOrEmpty(option.Key))
			return option.Value;

		return option.Key + " " + option.Value;
	}

	/// <summary>
	/// A jewel option as (name, value with its unit) pairs; the list always has at least one
	/// entry, since the popup reads the first. Option type 1 is an ability option (as
	/// PBufJewelItemExtensions reads it) and gives the pair of GetAbilityOption; any other option
	/// type gives one pair of empty strings. The active type does not change the text.
	/// </summary>
	public List<KeyValuePair<string, string>> RepresentOptionAbilities(E_BOJU_OPTION_TYPE optionType, int nActiveType, E_ABILITY_TYPE abilityType, float fValue)
	{
		List<KeyValuePair<string, string>> retList = new List<KeyValuePair<string, string>>();

		if ((int)optionType == 1)
			retList.Add(GetAbilityOption(abilityType, fValue));
		else
			retList.Add(new KeyValuePair<string, string>(string.Empty, string.Empty));

		return retList;
	}
	#endregion
}
