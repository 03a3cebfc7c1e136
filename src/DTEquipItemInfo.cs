/*
 * Holds one serializable equipment-item table row and turns its stored fields into values for
 * display and for a combat-power score. Most numbers sit in underscore-prefixed raw fields and are
 * read through properties that pass them to Base64.SecureInt, Base64.GetSecureFloat or
 * Base64.Decode, and the methods below use those properties. DataRepresentAbilities,
 * UpgradeRepresentAbilities and RepresentAbilities pick a fixed set of stats by m_equipType and
 * scale the per-level parts by a level. RepresentAbilities also appends the extra entries of the
 * parallel arrays m_abilityTypes and m_abilityValues, which PureItemCombatPower also reads through
 * GetAbilityValue. Set bonuses come from m_listSetAbility through GetSetAbilityValue and
 * GetSetAbilityText.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Serializable on a class with public fields lets Unity's serializer store and restore every field
/// below.
/// </summary>
[Serializable]
public class DTEquipItemInfo
{
    /// <summary>
    /// Unlike the other int fields, this one is returned by nTid exactly as stored, without
    /// Base64.SecureInt.
    /// </summary>
    public int _nTid;                                   // : 아이템 Tid
    public int _nTidForName;                            // : 아이템 이름용 Tid
    public int _nEvent_Check;                           // : 이벤트 체크

    public int _nTier;
    /// <summary>
    /// The enum fields have no property and are read as stored by the methods below.
    /// </summary>
    public the_nine_define.E_ITEM_GRADE m_grade;        // : 등급
    public int _nTidForGrade;                           // : 등급용 Tid
	public the_nine_define.E_CHAR_JOB_TYPE m_classType; // : 배치 위치(직업 타입)
	public the_nine_define.E_EQUIP_TYPE m_equipType;    // : 배치 위치(장비 타입)
	public int _nMaxLv;                                 // : 최대 레벨

    public bool m_bSellEnable;                          // : 판매 가능 여부
	public int _nSellPrice;                             // : 판매 가격

	public bool m_bUseJewelSlot;                        // : 보석 슬롯 여부
	/// <summary>
	/// Read only through GetJewelSlotType, which turns an index outside this array into NONE.
	/// </summary>
	public the_nine_define.E_BOJU_TYPE[] m_jewelSlotTypes;// : 보석 슬롯 타입들

	public int _nResIdForItem;                          // : 아이템 이미지 리소스ID
	public int _nResIdForItemSub;                       // : 속성 아이콘
	public int _nResIdForItemIconAtlas;                 // : 아이템 아이콘 Atlas
	public string _strIconName;                         // : 아이콘 이름

    public int _nTIDForDes;                             // : 설명Text용 Tid

    public int _nAtk;                                   // : 공격력
    public int _nAtkLvAdd;                              // : 공격력 레벨에 의한 수치 표현 값
    public int _nDef;                                   // : 방어력
    public int _nDefLvAdd;                              // : 방어력 레벨에 의한 수치 표현 값
    public int _nAddHp;                                 // : 체력
    public int _nHpLvAdd;                               // : 체력 레벨에 의한 수치 표현 값
    /// <summary>
    /// These stat fields are strings, not floats; the matching properties turn them into float
    /// through Base64.GetSecureFloat on every read.
    /// </summary>
    public string _fAddReduceCoolTimeRate;              // : AddReduceCoolTimeRate
    public string _fAddMoveSpeed;                       // : AddMoveSpeed
    public string _fAddAtkSpeed;                        // : AddAtkSpeed
    public string _fAddCriticalRate;                    // : AddCriticalRate
    public string _fAddCriticalDamageRate;              // : AddCriticalDamageRate

    /// <summary>
    /// Parallel to m_abilityValues: the value for m_abilityTypes[i] is m_abilityValues[i], so
    /// m_abilityValues must be at least as long as this array. Entries of type Normal are skipped
    /// by RepresentAbilities.
    /// </summary>
    public the_nine_define.E_ABILITY_TYPE[] m_abilityTypes; // : 능력치 타입들   썬더2, 그레이6
    public string[] m_abilityValues;                        // : 그에 따른 수치값

    public int _nBuffTid;                               // : 버프 Tid
    public int _nAddOnSkillTableTid;                    // : AddOn Skill Tid
    public int _nSetItemTableTid;                       // : SetItem Tid

    public the_nine_define.E_MONEY_TYPE m_promotionUpGradeMoneyType;    // : 승급 비용 타입
    public int _nPromotionUpGradeCost;                                  // : 승급 비용
    public int _nPromotionUpGradeNeedConsumeItemTid;                    // : 승급 필요재료 Tid
    public int _nPromotionUpGradeNeedConsumeItemCount;                  // : 승급 필요재료 Count
    public int _nPromotionUpGradeResultEquipItemTid;                    // : 승급 결과 Equip Tid
	
	/// <summary>
	/// Starts as an empty list, so the set-ability loops see zero entries instead of null when no
	/// rows are assigned.
	/// </summary>
	public List<SetAbility> m_listSetAbility = new List<SetAbility>();
	
    /// <summary>
    /// One set bonus row; a nonzero target skill tid ties the bonus to one skill, which
    /// GetSetAbilityValue matches and GetSetAbilityText names.
    /// </summary>
    [Serializable]
    public class SetAbility
    {
        public int _nTargetSkillTid;                    // : 적용 대상 스킬 Tid
        public the_nine_define.E_ABILITY_TYPE m_abilityType;     // : 세트능력에 대한 type
        public string _fAbilityValue;                   // : 세트능력에 대한 수치
		
		// non display fields
        public int nTargetSkillTid
        {
            get { return Base64.SecureInt(_nTargetSkillTid); }
        }
        public float fAbilityValue
        {
            get { return Base64.GetSecureFloat(_fAbilityValue); }
        }
		
		/// <summary>
		/// Scales the stored value for display: CRITICAL_RATE is multiplied by 0.01 and ATK_SPEED
		/// by 1000, and every other type is returned unchanged. For example, a stored critical rate
		/// of 1500 gives 15.
		/// </summary>
		public float GetRealAbilityValue()
		{
			float fRealAbilityValue = fAbilityValue;
            
			if(m_abilityType == the_nine_define.E_ABILITY_TYPE.CRITICAL_RATE)
			{
				fRealAbilityValue = fAbilityValue * 0.01f;
			}
			else if(m_abilityType == the_nine_define.E_ABILITY_TYPE.ATK_SPEED)
			{
				fRealAbilityValue = fAbilityValue * 1000.0f;
			}
			
			return fRealAbilityValue;
		}
    }

	// non display fields
    public int nTid
    {
        get { return _nTid; }
    }
    public int nTidForName
    {
        get { return Base64.SecureInt(_nTidForName); }
    }
    public int nEvent_Check
    {
        get { return Base64.SecureInt(_nEvent_Check); }
    }
    public int nTier
    {
        get { return Base64.SecureInt(_nTier); }
    }
    public int nTidForGrade
    {
        get { return Base64.SecureInt(_nTidForGrade); }
    }
    public int nMaxLv
    {
        get { return Base64.SecureInt(_nMaxLv); }
    }
    public int nSellPrice
    {
        get { return Base64.SecureInt(_nSellPrice); }
    }
    public int nResIdForItem
    {
        get { return Base64.SecureInt(_nResIdForItem); }
    }
    public int nResIdForItemSub
    {
        get { return Base64.SecureInt(_nResIdForItemSub); }
    }
    public int nResIdForItemIconAtlas
    {
        get { return Base64.SecureInt(_nResIdForItemIconAtlas); }
    }
    public string strIconName
    {
        get { return Base64.Decode(_strIconName); }
    }
    public int nTIDForDes
    {
        get { return Base64.SecureInt(_nTIDForDes); }
    }
    public int nAtk
    {
        get { return Base64.SecureInt(_nAtk); }
    }
    public int nAtkLvAdd
    {
        get { return Base64.SecureInt(_nAtkLvAdd); }
    }
    public int nDef
    {
        get { return Base64.SecureInt(_nDef); }
    }
    public int nDefLvAdd
    {
        get { return Base64.SecureInt(_nDefLvAdd); }
    }
    public int nAddHp
    {
        get { return Base64.SecureInt(_nAddHp); }
    }
    public int nHpLvAdd
    {
        get { return Base64.SecureInt(_nHpLvAdd); }
    }
    public float fAddReduceCoolTimeRate
    {
        get { return Base64.GetSecureFloat(_fAddReduceCoolTimeRate); }
    }
    public float fAddMoveSpeed
    {
        get { return Base64.GetSecureFloat(_fAddMoveSpeed); }
    }
    public float fAddAtkSpeed
    {
        get { return Base64.GetSecureFloat(_fAddAtkSpeed); }
    }
    public float fAddCriticalRate
    {
        get { return Base64.GetSecureFloat(_fAddCriticalRate); }
    }
    public float fAddCriticalDamageRate
    {
        get { return Base64.GetSecureFloat(_fAddCriticalDamageRate); }
    }
    /// <summary>
    /// Has no bounds check: an index outside m_abilityValues throws, and a null entry goes to
    /// GetSecureFloat as is.
    /// </summary>
    public float GetabilityValues(int index)
    {
        return Base64.GetSecureFloat(m_abilityValues[index]);
    }
    public int nBuffTid
    {
        get { return Base64.SecureInt(_nBuffTid); }
    }
    public int nAddOnSkillTableTid
    {
        get { return Base64.SecureInt(_nAddOnSkillTableTid); }
    }
    public int nSetItemTableTid
    {
        get { return Base64.SecureInt(_nSetItemTableTid); }
    }
    public int nPromotionUpGradeCost
    {
        get { return Base64.SecureInt(_nPromotionUpGradeCost); }
    }
    public int nPromotionUpGradeNeedConsumeItemTid
    {
        get { return Base64.SecureInt(_nPromotionUpGradeNeedConsumeItemTid); }
    }
    public int nPromotionUpGradeNeedConsumeItemCount
    {
        get { return Base64.SecureInt(_nPromotionUpGradeNeedConsumeItemCount); }
    }
    public int nPromotionUpGradeResultEquipItemTid
    {
        get { return Base64.SecureInt(_nPromotionUpGradeResultEquipItemTid); }
    }

	/// <summary>
	/// A negative index or one at or past the array length gives NONE instead of throwing. A null
	/// m_jewelSlotTypes still throws on Length.
	/// </summary>
	public the_nine_define.E_BOJU_TYPE GetJewelSlotType(int slotIndex)
	{
		if(slotIndex < 0 || slotIndex >= m_jewelSlotTypes.Length)
		{
			return the_nine_define.E_BOJU_TYPE.NONE;
		}
		
		return m_jewelSlotTypes[slotIndex];
	}
	
    /// <summary>
    /// Returns raw numbers, without labels, in an order set by the equip type. WEAPON gives 4
    /// values, BOOTS 5, and ARMOR, HELMET, GLOVE and NECKLACE 2 each. A value's meaning comes only
    /// from its position in that branch.
    /// </summary>
    public List<float> DataRepresentAbilities(int level)
    {
        float fValue;
		List<float> retAbilities = new List<float>();

        if (m_equipType == the_nine_define.E_EQUIP_TYPE.WEAPON)
        {
            // The level term is computed in int and widened to float on assignment. For example,
            // nAtk 50, nAtkLvAdd 5 and level 3 give 65.
            fValue = nAtk + nAtkLvAdd * level;
            retAbilities.Add(fValue);

			// Critical rate is scaled by 0.01 and rounded to two decimals. For example, 1234
			// becomes 12.34. Math.Round with no mode rounds midpoints to the even digit.
			double doubleValue = fAddCriticalRate * 0.01f;
			fValue = (float)System.Math.Round(doubleValue, 2);
            retAbilities.Add(fValue);

            fValue = fAddCriticalDamageRate;
            retAbilities.Add(fValue);	

			// Attack speed is scaled by 1000 and rounded to two decimals. For example, 0.0015
			// becomes 1.5.
			doubleValue = fAddAtkSpeed * 1000.0f;
			fValue = (float)System.Math.Round(doubleValue, 2);
            retAbilities.Add(fValue);	
        }
        else if (m_equipType == the_nine_define.E_EQUIP_TYPE.ARMOR)
        {
            fValue = nDef + nDefLvAdd * level;
            retAbilities.Add(fValue);

            fValue = nAddHp + nHpLvAdd * level;
            retAbilities.Add(fValue);
        }

        // These are separate ifs after the WEAPON/ARMOR else-if, but m_equipType holds one value,
        // so at most one branch adds entries.
        if (m_equipType == the_nine_define.E_EQUIP_TYPE.HELMET)
        {
            fValue = nDef + nDefLvAdd * level;
            retAbilities.Add(fValue);

            fValue = fAddAtkSpeed * 1000.0f;
            retAbilities.Add(fValue);
        }

        if (m_equipType == the_nine_define.E_EQUIP_TYPE.GLOVE)
        {
            fValue = nAtk + nAtkLvAdd * level;
            retAbilities.Add(fValue);

            fValue = fAddCriticalDamageRate;
            retAbilities.Add(fValue);
        }

        if (m_equipType == the_nine_define.E_EQUIP_TYPE.NECKLACE)
        {
            fValue = nAddHp + nHpLvAdd * level;
            retAbilities.Add(fValue);

            fValue = fAddReduceCoolTimeRate;
            retAbilities.Add(fValue);
        }

        if (m_equipType == the_nine_define.E_EQUIP_TYPE.BOOTS)
        {
			// Move speed is rounded to two decimals with no scaling.
			double doubleValue = fAddMoveSpeed;
			fValue = (float)System.Math.Round(doubleValue, 2);
            retAbilities.Add(fValue);

            fValue = nAtk + nAtkLvAdd * level;
            retAbilities.Add(fValue);

            fValue = nDef + nDefLvAdd * level;
            retAbilities.Add(fValue);

            fValue = nAddHp + nHpLvAdd * level;
            retAbilities.Add(fValue);

            fValue = fAddReduceCoolTimeRate;
            retAbilities.Add(fValue);
        }
        // An equip type that matches no branch gives an empty list.
        return retAbilities;
    }
    /// <summary>
    /// Returns only the per-level increment (LvAdd × level) as a single entry. WEAPON, GLOVE and
    /// BOOTS use attack, ARMOR and HELMET use defense, and NECKLACE uses HP. Other types give an
    /// empty list.
    /// </summary>
    public List<float> UpgradeRepresentAbilities(int level)
    {
        float fValue;
		List<float> retAbilities = new List<float>();

        if (m_equipType == the_nine_define.E_EQUIP_TYPE.WEAPON)
        {
            fValue = nAtkLvAdd * level;
            retAbilities.Add(fValue);
        }
        else if (m_equipType == the_nine_define.E_EQUIP_TYPE.ARMOR)
        {
            fValue = nDefLvAdd * level;
            retAbilities.Add(fValue);
        }

        if (m_equipType == the_nine_define.E_EQUIP_TYPE.HELMET)
        {
            fValue = nDefLvAdd * level;
            retAbilities.Add(fValue);
        }
        if (m_equipType == the_nine_define.E_EQUIP_TYPE.GLOVE)
        {
            fValue = nAtkLvAdd * level;
            retAbilities.Add(fValue);
        }

        if (m_equipType == the_nine_define.E_EQUIP_TYPE.NECKLACE)
        {
            fValue = nHpLvAdd * level;
            retAbilities.Add(fValue);
        }

        if (m_equipType == the_nine_define.E_EQUIP_TYPE.BOOTS)
        {
            fValue = nAtkLvAdd * level;
            retAbilities.Add(fValue);
        }
        return retAbilities;
    }

    /// <summary>
    /// Builds label/value text pairs: first the fixed rows chosen by m_equipType, then one row for
    /// each non-Normal entry in m_abilityTypes. Labels and unit suffixes come from
    /// GameDataManager's ability text table. Each fixed-row label after the first gets the
    /// "[D1B498]" prefix, and the extra rows get "[FFFFFF]".
    /// </summary>
    public List<KeyValuePair<string, string>> RepresentAbilities(int level)
    {
        GameDataManager gameDataManager = GameDataManager.GetClass();

		float fValue;
		List<KeyValuePair<string, string>> retList = new List<KeyValuePair<string, string>>();
        DTAbilityTextInfo dTAbilityTextInfo = null;

        if (m_equipType == the_nine_define.E_EQUIP_TYPE.WEAPON)
        {
            fValue = nAtk + nAtkLvAdd * level;
            // The first row of a branch labels itself with GetEnumText. Later rows take GetDesc1
            // as the label and append GetDesc2 after the formatted number.
            retList.Add(new KeyValuePair<string, string>(gameDataManager.GetEnumText(E_SIMPLE_TEXT_ENUM.ITEM_INFO_ATK), UtilityEx.SetCountComma(fValue)));

			// Uses the same 0.01 and 1000 scaling as DataRepresentAbilities, but without the
			// two-decimal rounding.
			fValue = fAddCriticalRate * 0.01f;
            dTAbilityTextInfo = GameDataManager.GetClass().GetDTAbilityTextInfo(the_nine_define.E_ABILITY_TYPE.CRITICAL_RATE);
			retList.Add(new KeyValuePair<string, string>("[D1B498]" + dTAbilityTextInfo.GetDesc1(), UtilityEx.SetCountComma(fValue) + dTAbilityTextInfo.GetDesc2()));

			fValue = fAddCriticalDamageRate;
            dTAbilityTextInfo = GameDataManager.GetClass().GetDTAbilityTextInfo(the_nine_define.E_ABILITY_TYPE.CRITICAL_DAMAGE_RATE);
			retList.Add(new KeyValuePair<string, string>("[D1B498]" + dTAbilityTextInfo.GetDesc1(), UtilityEx.SetCountComma(fValue) + dTAbilityTextInfo.GetDesc2()));

			fValue = fAddAtkSpeed * 1000.0f;
            dTAbilityTextInfo = GameDataManager.GetClass().GetDTAbilityTextInfo(the_nine_define.E_ABILITY_TYPE.ATK_SPEED);
			retList.Add(new KeyValuePair<string, string>("[D1B498]" + dTAbilityTextInfo.GetDesc1(), UtilityEx.SetCountComma(fValue) + dTAbilityTextInfo.GetDesc2()));
        }
        else if (m_equipType == the_nine_define.E_EQUIP_TYPE.ARMOR)
        {
            fValue = nDef + nDefLvAdd * level;
            retList.Add(new KeyValuePair<string, string>(gameDataManager.GetEnumText(E_SIMPLE_TEXT_ENUM.ITEM_INFO_DEF), UtilityEx.SetCountComma(fValue)));

            fValue = nAddHp + nHpLvAdd * level;
            dTAbilityTextInfo = GameDataManager.GetClass().GetDTAbilityTextInfo(the_nine_define.E_ABILITY_TYPE.HP);
			retList.Add(new KeyValuePair<string, string>("[D1B498]" + dTAbilityTextInfo.GetDesc1(), UtilityEx.SetCountComma(fValue) + dTAbilityTextInfo.GetDesc2()));
        }

        if (m_equipType == the_nine_define.E_EQUIP_TYPE.HELMET)
        {
            fValue = nDef + nDefLvAdd * level;
            retList.Add(new KeyValuePair<string, string>(gameDataManager.GetEnumText(E_SIMPLE_TEXT_ENUM.ITEM_INFO_DEF), UtilityEx.SetCountComma(fValue)));

            fValue = fAddAtkSpeed * 1000.0f;
            dTAbilityTextInfo = GameDataManager.GetClass().GetDTAbilityTextInfo(the_nine_define.E_ABILITY_TYPE.ATK_SPEED);
			retList.Add(new KeyValuePair<string, string>("[D1B498]" + dTAbilityTextInfo.GetDesc1(), UtilityEx.SetCountComma(fValue) + dTAbilityTextInfo.GetDesc2()));
        }

        if (m_equipType == the_nine_define.E_EQUIP_TYPE.GLOVE)
        {
            fValue = nAtk + nAtkLvAdd * level;
            retList.Add(new KeyValuePair<string, string>(gameDataManager.GetEnumText(E_SIMPLE_TEXT_ENUM.ITEM_INFO_ATK), UtilityEx.SetCountComma(fValue)));

            fValue = fAddCriticalDamageRate;
            dTAbilityTextInfo = GameDataManager.GetClass().GetDTAbilityTextInfo(the_nine_define.E_ABILITY_TYPE.CRITICAL_DAMAGE_RATE);
			retList.Add(new KeyValuePair<string, string>("[D1B498]" + dTAbilityTextInfo.GetDesc1(), UtilityEx.SetCountComma(fValue) + dTAbilityTextInfo.GetDesc2()));
        }

        if (m_equipType == the_nine_define.E_EQUIP_TYPE.NECKLACE)
        {
            fValue = nAddHp + nHpLvAdd * level;
            // Here the HP label comes from the GetEnumText overload that takes an ability type,
            // not the simple-text enum used for ATK and DEF.
            retList.Add(new KeyValuePair<string, string>(gameDataManager.GetEnumText(the_nine_define.E_ABILITY_TYPE.HP), UtilityEx.SetCountComma(fValue)));

            fValue = fAddReduceCoolTimeRate;
            dTAbilityTextInfo = GameDataManager.GetClass().GetDTAbilityTextInfo(the_nine_define.E_ABILITY_TYPE.REDUCE_COOL_TIME_RATE);
			// Cooldown reduction goes through DecimalPointForUI instead of SetCountComma.
			retList.Add(new KeyValuePair<string, string>("[D1B498]" + dTAbilityTextInfo.GetDesc1(), UtilityEx.DecimalPointForUI(fValue) + dTAbilityTextInfo.GetDesc2()));
        }

        if (m_equipType == the_nine_define.E_EQUIP_TYPE.BOOTS)
        {
            fValue = fAddMoveSpeed;
            // Move speed is shown with float.ToString, which formats by the current culture and
            // adds no suffix.
            retList.Add(new KeyValuePair<string, string>(gameDataManager.GetEnumText(the_nine_define.E_ABILITY_TYPE.MOVE_SPEED), fValue.ToString()));

            fValue = nAtk + nAtkLvAdd * level;
            dTAbilityTextInfo = GameDataManager.GetClass().GetDTAbilityTextInfo(the_nine_define.E_ABILITY_TYPE.ATTACK_POWER);
			retList.Add(new KeyValuePair<string, string>("[D1B498]" + dTAbilityTextInfo.GetDesc1(), UtilityEx.SetCountComma(fValue) + dTAbilityTextInfo.GetDesc2()));

            fValue = nDef + nDefLvAdd * level;
            dTAbilityTextInfo = GameDataManager.GetClass().GetDTAbilityTextInfo(the_nine_define.E_ABILITY_TYPE.INCREASE_DEF);
			retList.Add(new KeyValuePair<string, string>("[D1B498]" + dTAbilityTextInfo.GetDesc1(), UtilityEx.SetCountComma(fValue) + dTAbilityTextInfo.GetDesc2()));

            fValue = nAddHp + nHpLvAdd * level;
            dTAbilityTextInfo = GameDataManager.GetClass().GetDTAbilityTextInfo(the_nine_define.E_ABILITY_TYPE.HP);
			retList.Add(new KeyValuePair<string, string>("[D1B498]" + dTAbilityTextInfo.GetDesc1(), UtilityEx.SetCountComma(fValue) + dTAbilityTextInfo.GetDesc2()));

            fValue = fAddReduceCoolTimeRate;
            dTAbilityTextInfo = GameDataManager.GetClass().GetDTAbilityTextInfo(the_nine_define.E_ABILITY_TYPE.REDUCE_COOL_TIME_RATE);
			retList.Add(new KeyValuePair<string, string>(dTAbilityTextInfo.GetDesc1(), UtilityEx.DecimalPointForUI(fValue) + dTAbilityTextInfo.GetDesc2()));
        }

        // m_abilityTypes must be non-null here. Each non-Normal index also reads m_abilityValues
        // at the same position.
        for (int i = 0; i < m_abilityTypes.Length; ++i)
        {
            if (m_abilityTypes[i] != the_nine_define.E_ABILITY_TYPE.Normal)
            {
                if (m_abilityTypes[i] == the_nine_define.E_ABILITY_TYPE.CRITICAL_RATE)
                {
                    // Same scaling as SetAbility.GetRealAbilityValue: critical rate × 0.01 and
                    // attack speed × 1000.
                    fValue = GetabilityValues(i) * 0.01f;
                }
                else if (m_abilityTypes[i] == the_nine_define.E_ABILITY_TYPE.ATK_SPEED)
                {
                    fValue = GetabilityValues(i) * 1000.0f;
                }
                else
                {
                    fValue = GetabilityValues(i);
                }

                dTAbilityTextInfo = GameDataManager.GetClass().GetDTAbilityTextInfo(m_abilityTypes[i]);
                // Extra ability rows are marked with "[FFFFFF]", so the fixed rows above and these
                // rows stay distinguishable in the text.
                retList.Add(new KeyValuePair<string, string>("[FFFFFF]" + dTAbilityTextInfo.GetDesc1(), UtilityEx.SetCountComma(fValue) + dTAbilityTextInfo.GetDesc2()));
            }
        }

		return retList;
    }
	
	/// <summary>
	/// Pures the item combat power.
	/// [순수 장비 전투력]
	/// </summary>
	/// <returns>The item combat power.</returns>
	public int PureItemCombatPower()
	{
		// Sums weighted base stats and weighted extra abilities, then floors the sum. The inputs
		// are raw values, without the display scaling, so a critical rate of 1234 adds 123.4. For
		// example, nAtk 100, nDef 20 and nAddHp 1000 with nothing else give 300 + 180 + 100 = 580.
		float fValue = 0.0f;
		
		//공격력 계산
		float fAtkPowerValue = (nAtk + GetAbilityValue(the_nine_define.E_ABILITY_TYPE.ATTACK_POWER)) * 3.0f;     //공격력은 전투력 3배
		
		//공격력% 계산
		float fAtkPercentValue = GetAbilityValue(the_nine_define.E_ABILITY_TYPE.ATTACK_POWER_PERCENT) * 20.0f;   //공격력%는 전투력 20배
		
		// Attack part: (nAtk + flat ATTACK_POWER) × 3 plus ATTACK_POWER_PERCENT × 20.
		float fAtkTotalPowerValue = 
			fAtkPowerValue + 			//공격력
			fAtkPercentValue;			//공격력%
		
		// Each base float is added to the extra ability of the matching type before weighting. A
		// type missing from m_abilityTypes adds 0.
		float fCrititalRateValue = (fAddCriticalRate + GetAbilityValue(the_nine_define.E_ABILITY_TYPE.CRITICAL_RATE)) * 0.1f;                    //치명타 확률은 전투력 0.1배
		float fCriticalDmgRateValue = (fAddCriticalDamageRate + GetAbilityValue(the_nine_define.E_ABILITY_TYPE.CRITICAL_DAMAGE_RATE)) * 1.5f; //치명타 피해는 전투력 1.5배
		float fAtkSpeedValue = (fAddAtkSpeed + GetAbilityValue(the_nine_define.E_ABILITY_TYPE.ATK_SPEED)) * 2500.0f;                         //공격 속도는 전투력 2500배
		
		//방어력 계산
		float fDefPowerValue = (nDef + GetAbilityValue(the_nine_define.E_ABILITY_TYPE.INCREASE_DEF)) * 9.0f;						//방어력은 전투력 9배
		// Defense part: (nDef + INCREASE_DEF) × 9 plus DEFENSE_POWER_PERCENT × 30.
		float fDefPercentValue = GetAbilityValue(the_nine_define.E_ABILITY_TYPE.DEFENSE_POWER_PERCENT) * 30.0f;					//방어력%는 전투력 30배
		
		float fDefTotalPowerValue =
			fDefPowerValue +
			fDefPercentValue;
		
		//체력 계산
		float fHPPercentValue = GetAbilityValue(the_nine_define.E_ABILITY_TYPE.HP_PERCENT) * 50.0f;
		// HP part: HP_PERCENT × 50 plus (nAddHp + HP) × 0.1.
		float fHPValue2 = (nAddHp + GetAbilityValue(the_nine_define.E_ABILITY_TYPE.HP)) * 0.1f;                          //체력은 전투력 0.1배
		
		float fHpTotalPowerValue =
			fHPPercentValue +
			fHPValue2;

		float fCoolTimeValue = (fAddReduceCoolTimeRate + GetAbilityValue(the_nine_define.E_ABILITY_TYPE.REDUCE_COOL_TIME_RATE)) * 27.0f;    //재사용 대기 시간 전투력 27배
	
		// Each of the six resistance types is weighted by 15, and each comes only from the extra
		// abilities.
		float fStunResistanceRate = GetAbilityValue(the_nine_define.E_ABILITY_TYPE.STUN_RESISTANCE_RATE) * 15.0f;    //기절 저항
		float fPushResistanceRate = GetAbilityValue(the_nine_define.E_ABILITY_TYPE.PUSH_RESISTANCE_RATE) * 15.0f;    //밀치기 저항
		float fFlyResistanceRate = GetAbilityValue(the_nine_define.E_ABILITY_TYPE.FLY_RESISTANCE_RATE) * 15.0f;    //날림 저항
		float fStiffnessResistanceRate = GetAbilityValue(the_nine_define.E_ABILITY_TYPE.STIFFNESS_RESISTANCE_RATE) * 15.0f;    //경직 저항
		float fSlowResistanceRate = GetAbilityValue(the_nine_define.E_ABILITY_TYPE.SLOW_RATE_RESISTANCE_RATE) * 15.0f;    //둔화 저항
		float fOverlapHardAttackResistance = GetAbilityValue(the_nine_define.E_ABILITY_TYPE.OVERLAP_HARD_ATTACK_ABILITY_DOWN_RESISTANCE_RATE) * 15.0f;    //중복 강공격 저항
		// Move speed uses only the base field; no extra ability type is added to it.
		float fMoveSpeedValue = fAddMoveSpeed * 50.0f;                        //이동속도 전투력 50배
		float fGiganticDmgPowerValue = GetAbilityValue(the_nine_define.E_ABILITY_TYPE.GIGANTIC_DAMAGE_POWER) * 30.0f;    //거대한 적 대상 공격력 전투력 30배
		
		fValue = fAtkTotalPowerValue + fCrititalRateValue + fCriticalDmgRateValue + fAtkSpeedValue + fDefTotalPowerValue + fHpTotalPowerValue + 
			fCoolTimeValue + fStunResistanceRate + fPushResistanceRate + fFlyResistanceRate + fStiffnessResistanceRate + fSlowResistanceRate +
			fOverlapHardAttackResistance + fMoveSpeedValue + fGiganticDmgPowerValue;
		
		// FloorToInt rounds toward negative infinity, so 580.9 gives 580 and -0.5 gives -1.
		return Mathf.FloorToInt(fValue);
	}
	
	/// <summary>
	/// Gets the ability value.
	/// [능력치 값 가져오기]
	/// </summary>
	/// <returns>The ability value.</returns>
	private float GetAbilityValue(the_nine_define.E_ABILITY_TYPE type)
	{
		// Scans every entry without stopping, so when a type appears more than once the last one
		// wins. For example, types [ATTACK_POWER, HP, ATTACK_POWER] with values [10, 20, 30] give
		// 30 for ATTACK_POWER. No match gives 0.
		float fValue = 0.0f;
		for(int i = 0; i < m_abilityTypes.Length; ++i)
		{
			if(m_abilityTypes[i] == type)
			{
				fValue = GetabilityValues(i);
			}
		}
		
		return fValue;
	}
	
	/// <summary>
	/// Looks up the name text through nTidForName, the converted id, not the raw field.
	/// </summary>
	public string GetItemName()
	{
		return GameDataManager.GetClass().GetText(this.nTidForName);
	}
	
	/// <summary>
	/// [풀셋시 능력치 수치]
	/// skillTid : 스킬별 분류.
	/// </summary>
	/// <returns>The set ability value.</returns>
	/// <param name="type">Type.</param>
	/// <param name="skillTid">Skill tid.</param>
	/// <param name="fFullSetAddValue">F full set add value.</param>
	public float GetSetAbilityValue(the_nine_define.E_ABILITY_TYPE type, int skillTid, float fFullSetAddValue)
	{
		// Looks for the set bonus matching both skillTid and type; when several match, the last
		// wins. The result is the bonus × fFullSetAddValue, but a zero product falls back to the
		// plain bonus. For example, bonus 10 with multiplier 1.5 gives 15, and with multiplier 0
		// gives 10. No match gives 0.
		float fValue = 0.0f;
		float fFullSetValue = 0.0f;
		
		for(int i = 0; i < m_listSetAbility.Count; ++i)
		{
			SetAbility setAbility = m_listSetAbility[i];
			if(setAbility.nTargetSkillTid == skillTid &&
				setAbility.m_abilityType == type)
			{
				fValue = setAbility.fAbilityValue;				
				fFullSetValue = setAbility.fAbilityValue * fFullSetAddValue;
			}
		}
		
		// A zero product comes from a zero multiplier, a zero bonus or no match, and each of these
		// leaves fValue as set in the loop.
		if(fFullSetValue != 0.0f)
		{
			fValue = fFullSetValue;
		}
		
		return fValue;
	}
	
	/// <summary>
	/// An index outside the list gives an empty string.
	/// </summary>
	public string GetSetAbilityText(int nIndex)
	{
		if(nIndex >= 0 && nIndex < m_listSetAbility.Count)
		{
			SetAbility setAbility = m_listSetAbility[nIndex];
			
			// A nonzero target skill puts the skill name first. The leading space in the format
			// string separates that name from the ability label.
			if(setAbility.nTargetSkillTid != 0)
			{
				DTSkillInfo dTSkillInfo = GameDataManager.GetClass().GetDTSkillInfo(setAbility.nTargetSkillTid);
				DTAbilityTextInfo dTAbilityTextInfo = GameDataManager.GetClass().GetDTAbilityTextInfo(setAbility.m_abilityType);

				// The value is the GetRealAbilityValue result formatted by string.Format with
				// default float formatting, not SetCountComma.
				string strAbilityDesc = string.Format(" {0} {1}{2}", dTAbilityTextInfo.GetDesc1(), setAbility.GetRealAbilityValue(), dTAbilityTextInfo.GetDesc2());
				return dTSkillInfo.GetName() + strAbilityDesc;
			}
			else if(setAbility.m_abilityType != the_nine_define.E_ABILITY_TYPE.Normal)
			{
				// A row with no target skill is shown only when its type is not Normal; a Normal
				// row falls through to the empty string.
				DTAbilityTextInfo dTAbilityTextInfo = GameDataManager.GetClass().GetDTAbilityTextInfo(setAbility.m_abilityType);

				string strAbilityDesc = string.Format("{0} {1}{2}", dTAbilityTextInfo.GetDesc1(), setAbility.GetRealAbilityValue(), dTAbilityTextInfo.GetDesc2());
				
				return strAbilityDesc;
			}
		}
		
		return string.Empty;
	}
	
	/// <summary>
	/// Any nonzero set-item tid, negative ones included, counts as a set item.
	/// </summary>
	public bool IsSetItem()
	{
		return !(this.nSetItemTableTid == 0);
	}
	
}
