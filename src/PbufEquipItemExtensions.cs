/*
 * Computes a piece of equipment's stat contributions by combining its table row, looked up by tid
 * through JalnoDexDataManager, with the abilities of the jewels in its sockets, fetched from the
 * account inventory. Each stat getter takes the same steps. It returns zero when the table row is
 * missing. Otherwise it starts from a base field where one exists, with level scaling for attack,
 * defence and shield HP. It then adds every table ability slot whose type matches, and the
 * matching GetJewelAbility value of each socketed jewel the inventory returns.
 * GetEquipItemCombatPower calls these getters and folds their weighted results into one integer
 * score.
 */
using UnityEngine;
using the_nine_messages_game_item;
using the_nine_messages_game;

public static class PbufEquipItemExtensions
{
	/// <summary>
	/// Returns true at the first socket whose value is a non-empty string, so an empty-string value
	/// counts as an empty socket; an item with no sockets returns false.
	/// </summary>
	public static bool UseJewelItem(this PbufEquipItem equipItem)
	{
        for (int i = 0; i < equipItem.map_jewel_socket.Count; i++)
        {
            if (!string.IsNullOrEmpty(equipItem.map_jewel_socket[i].value))
                return true;
        }
        return false;
    }

    /// <summary>
    /// Any non-zero equipped value counts as equipped, negative values included.
    /// </summary>
    public static bool isEquipItem(this PbufEquipItem equipItem)
    {
        return equipItem.equipped != 0;
    }

    //체력수치
    public static long GetMaxHpForAddValue(this PbufEquipItem equipItem, PbufAccountInven inven)
    {
        // Flat HP is the table's nAddHp, plus a per-level bonus for shields, plus HP ability slots
        // and socketed jewels; a missing table row returns 0 before any jewel is read.
        long result = 0;

        DTEquipItemInfo dtEquipItemInfo = GameDataManager.GetClass<JalnoDexDataManager>().GetDTEquipItemInfo(equipItem.tid);
        if (dtEquipItemInfo == null) return result;

        result = dtEquipItemInfo.nAddHp;

        if (dtEquipItemInfo.m_equipType == the_nine_define.E_EQUIP_TYPE.E_EQUIP_SHIELD)
        {
            // Level 1 adds nothing; e.g. nHpLvAdd 50 at level 4 adds 50 * 3 = 150. Non-shield
            // equipment gets no level scaling on HP.
            result += dtEquipItemInfo.nHpLvAdd * (equipItem.level - 1);
        }

        for (int j = 0; j < dtEquipItemInfo.m_abilityTypes.Length; j++)
        {
            if (dtEquipItemInfo.m_abilityTypes[j] == the_nine_define.E_ABILITY_TYPE.E_ABILITY_TYPE_HP)
            {
                // Each float ability value is cast to long per slot, so fractions are dropped
                // before summing.
                result += (long)dtEquipItemInfo.GetabilityValues(j);
            }
        }

        for (int j = 0; j < equipItem.map_jewel_socket.Count; j++)
        {
            // Null socket entries are skipped; a jewel the inventory does not return is skipped by
            // the null check below.
            if (equipItem.map_jewel_socket[j] == null) continue;

            PbufJewelItem jewelitem = inven.GetJewelItem(equipItem.map_jewel_socket[j].value);
            if (jewelitem != null)
            {
                // The jewel's float HP total is truncated to long per jewel, e.g. 12.7 adds 12.
                result += (long)jewelitem.GetJewelAbility(the_nine_define.E_ABILITY_TYPE.E_ABILITY_TYPE_HP);
            }
        }

        return result;
    }

    //체력퍼센트
    public static float GetMaxHpForAddRate(this PbufEquipItem equipItem, PbufAccountInven inven)
    {
        // HP percentage has no base field and no level scaling: it is the HP_PER ability slots
        // plus the HP_PER values of socketed jewels, kept as float.
        float result = 0;

        DTEquipItemInfo dtEquipItemInfo = GameDataManager.GetClass<JalnoDexDataManager>().GetDTEquipItemInfo(equipItem.tid);
        if (dtEquipItemInfo == null) return result;

        for (int j = 0; j < dtEquipItemInfo.m_abilityTypes.Length; j++)
        {
            if (dtEquipItemInfo.m_abilityTypes[j] == the_nine_define.E_ABILITY_TYPE.E_ABILITY_TYPE_HP_PER)
            {
                result += dtEquipItemInfo.GetabilityValues(j);
            }
        }

        for (int j = 0; j < equipItem.map_jewel_socket.Count; j++)
        {
            if (equipItem.map_jewel_socket[j] == null) continue;

            PbufJewelItem jewelitem = inven.GetJewelItem(equipItem.map_jewel_socket[j].value);
            if (jewelitem != null)
            {
                result += jewelitem.GetJewelAbility(the_nine_define.E_ABILITY_TYPE.E_ABILITY_TYPE_HP_PER);
            }
        }

        return result;
    }

    //공격력수치
    public static int GetAtkForAddValue(this PbufEquipItem equipItem, PbufAccountInven inven)
    {
        // Returns 0 when the table row is missing; otherwise the integer sum of base attack with
        // level scaling, ATK ability slots and socketed jewels.
        int result = 0;

        DTEquipItemInfo dtEquipItemInfo = GameDataManager.GetClass<JalnoDexDataManager>().GetDTEquipItemInfo(equipItem.tid);
        if (dtEquipItemInfo == null) return result;

        // Unlike HP, attack scales with level whatever the equipment type; e.g. nAtk 10, nAtkLvAdd
        // 2 at level 5 gives 10 + 2 * 4 = 18.
        result = dtEquipItemInfo.nAtk + (dtEquipItemInfo.nAtkLvAdd * (equipItem.level - 1));

        for (int j = 0; j < dtEquipItemInfo.m_abilityTypes.Length; j++)
        {
            if (dtEquipItemInfo.m_abilityTypes[j] == the_nine_define.E_ABILITY_TYPE.E_ABILITY_TYPE_ATK)
            {
                // Each ability value is truncated to int before adding, so 2.9 contributes 2.
                result += (int)dtEquipItemInfo.GetabilityValues(j);
            }
        }

        for (int j = 0; j < equipItem.map_jewel_socket.Count; j++)
        {
            if (equipItem.map_jewel_socket[j] == null) continue;

            PbufJewelItem jewelitem = inven.GetJewelItem(equipItem.map_jewel_socket[j].value);
            if (jewelitem != null)
            {
                // Jewel attack is also truncated per jewel, so two jewels of 0.5 each add nothing.
                result += (int)jewelitem.GetJewelAbility(the_nine_define.E_ABILITY_TYPE.E_ABILITY_TYPE_ATK);
            }
        }

        return result;
    }

    //공격력퍼센트
    public static float GetAtkForAddRate(this PbufEquipItem equipItem, PbufAccountInven inven)
    {
        // Attack percentage is the ATK_PER ability slots plus the socketed jewels' ATK_PER values,
        // with no base field; it stays float, so nothing is truncated.
        float result = 0;

        DTEquipItemInfo dtEquipItemInfo = GameDataManager.GetClass<JalnoDexDataManager>().GetDTEquipItemInfo(equipItem.tid);
        if (dtEquipItemInfo == null) return result;

        for (int j = 0; j < dtEquipItemInfo.m_abilityTypes.Length; j++)
        {
            if (dtEquipItemInfo.m_abilityTypes[j] == the_nine_define.E_ABILITY_TYPE.E_ABILITY_TYPE_ATK_PER)
            {
                result += dtEquipItemInfo.GetabilityValues(j);
            }
        }

        for (int j = 0; j < equipItem.map_jewel_socket.Count; j++)
        {
            if (equipItem.map_jewel_socket[j] == null) continue;

            PbufJewelItem jewelitem = inven.GetJewelItem(equipItem.map_jewel_socket[j].value);
            if (jewelitem != null)
            {
                result += jewelitem.GetJewelAbility(the_nine_define.E_ABILITY_TYPE.E_ABILITY_TYPE_ATK_PER);
            }
        }

        return result;
    }


    //방어력 수치
    public static int GetDefForAddValue(this PbufEquipItem equipItem, PbufAccountInven inven)
    {
        // Flat defence is built like flat attack: base plus level scaling, then DEF ability slots
        // and jewels, each float value truncated to int as it is added.
        int result = 0;

        DTEquipItemInfo dtEquipItemInfo = GameDataManager.GetClass<JalnoDexDataManager>().GetDTEquipItemInfo(equipItem.tid);
        if (dtEquipItemInfo == null) return result;

        // e.g. nDef 8 and nDefLvAdd 3 give 8 at level 1 and 8 + 3 * 5 = 23 at level 6.
        result = dtEquipItemInfo.nDef + (dtEquipItemInfo.nDefLvAdd * (equipItem.level - 1));
        for (int j = 0; j < dtEquipItemInfo.m_abilityTypes.Length; j++)
        {
            if (dtEquipItemInfo.m_abilityTypes[j] == the_nine_define.E_ABILITY_TYPE.E_ABILITY_TYPE_DEF)
            {
                result += (int)dtEquipItemInfo.GetabilityValues(j);
            }
        }

        for (int j = 0; j < equipItem.map_jewel_socket.Count; j++)
        {
            if (equipItem.map_jewel_socket[j] == null) continue;

            PbufJewelItem jewelitem = inven.GetJewelItem(equipItem.map_jewel_socket[j].value);
            if (jewelitem != null)
            {
                result += (int)jewelitem.GetJewelAbility(the_nine_define.E_ABILITY_TYPE.E_ABILITY_TYPE_DEF);
            }
        }

        return result;
    }
    
    //방어력 퍼센트
    public static float GetDefForAddRate(this PbufEquipItem equipItem, PbufAccountInven inven)
    {
        // Defence percentage is summed from DEF_PER ability slots and jewels, without a base field
        // or level term.
        float result = 0;

        DTEquipItemInfo dtEquipItemInfo = GameDataManager.GetClass<JalnoDexDataManager>().GetDTEquipItemInfo(equipItem.tid);
        if (dtEquipItemInfo == null) return result;

        for (int j = 0; j < dtEquipItemInfo.m_abilityTypes.Length; j++)
        {
            if (dtEquipItemInfo.m_abilityTypes[j] == the_nine_define.E_ABILITY_TYPE.E_ABILITY_TYPE_DEF_PER)
            {
                result += dtEquipItemInfo.GetabilityValues(j);
            }
        }

        for (int j = 0; j < equipItem.map_jewel_socket.Count; j++)
        {
            if (equipItem.map_jewel_socket[j] == null) continue;

            PbufJewelItem jewelitem = inven.GetJewelItem(equipItem.map_jewel_socket[j].value);
            if (jewelitem != null)
            {
                result += jewelitem.GetJewelAbility(the_nine_define.E_ABILITY_TYPE.E_ABILITY_TYPE_DEF_PER);
            }
        }

        return result;
    }

    //이동속도
    public static float GetMoveSpeed(this PbufEquipItem equipItem, PbufAccountInven inven)
    {
        // Move speed starts from fAddMoveSpeed, then adds MOVE_SPEED ability slots and jewels;
        // there is no level term.
        float result = 0;

        DTEquipItemInfo dtEquipItemInfo = GameDataManager.GetClass<JalnoDexDataManager>().GetDTEquipItemInfo(equipItem.tid);
        if (dtEquipItemInfo == null) return result;

        result = dtEquipItemInfo.fAddMoveSpeed;
        for (int j = 0; j < dtEquipItemInfo.m_abilityTypes.Length; j++)
        {
            if (dtEquipItemInfo.m_abilityTypes[j] == the_nine_define.E_ABILITY_TYPE.E_ABILITY_TYPE_MOVE_SPEED)
            {
                result += dtEquipItemInfo.GetabilityValues(j);
            }
        }

        for (int j = 0; j < equipItem.map_jewel_socket.Count; j++)
        {
            if (equipItem.map_jewel_socket[j] == null) continue;

            PbufJewelItem jewelitem = inven.GetJewelItem(equipItem.map_jewel_socket[j].value);
            if (jewelitem != null)
            {
                result += jewelitem.GetJewelAbility(the_nine_define.E_ABILITY_TYPE.E_ABILITY_TYPE_MOVE_SPEED);
            }
        }

        return result;
    }

    //공격속도
    public static float GetAtkSpeed(this PbufEquipItem equipItem, PbufAccountInven inven)
    {
        // Attack speed starts from fAddAtkSpeed and adds ATK_SPEED slots and jewels; the combat
        // power score weights this result by 2500, so 0.02 here adds 50 points.
        float result = 0;

        DTEquipItemInfo dtEquipItemInfo = GameDataManager.GetClass<JalnoDexDataManager>().GetDTEquipItemInfo(equipItem.tid);
        if (dtEquipItemInfo == null) return result;

        result = dtEquipItemInfo.fAddAtkSpeed;
        for (int j = 0; j < dtEquipItemInfo.m_abilityTypes.Length; j++)
        {
            if (dtEquipItemInfo.m_abilityTypes[j] == the_nine_define.E_ABILITY_TYPE.E_ABILITY_TYPE_ATK_SPEED)
            {
                result += dtEquipItemInfo.GetabilityValues(j);
            }
        }

        for (int j = 0; j < equipItem.map_jewel_socket.Count; j++)
        {
            if (equipItem.map_jewel_socket[j] == null) continue;

            PbufJewelItem jewelitem = inven.GetJewelItem(equipItem.map_jewel_socket[j].value);
            if (jewelitem != null)
            {
                result += jewelitem.GetJewelAbility(the_nine_define.E_ABILITY_TYPE.E_ABILITY_TYPE_ATK_SPEED);
            }
        }

        return result;
    }

    //크리확률
    public static float GetCriticalRate(this PbufEquipItem equipItem, PbufAccountInven inven)
    {
        // Critical rate starts from fAddCriticalRate, then adds CRITICAL_RATE ability slots and
        // jewel values.
        float result = 0;

        DTEquipItemInfo dtEquipItemInfo = GameDataManager.GetClass<JalnoDexDataManager>().GetDTEquipItemInfo(equipItem.tid);
        if (dtEquipItemInfo == null) return result;

        result = dtEquipItemInfo.fAddCriticalRate;
        for (int j = 0; j < dtEquipItemInfo.m_abilityTypes.Length; j++)
        {
            if (dtEquipItemInfo.m_abilityTypes[j] == the_nine_define.E_ABILITY_TYPE.E_ABILITY_TYPE_CRITICAL_RATE)
            {
                result += dtEquipItemInfo.GetabilityValues(j);
            }
        }

        for (int j = 0; j < equipItem.map_jewel_socket.Count; j++)
        {
            if (equipItem.map_jewel_socket[j] == null) continue;

            PbufJewelItem jewelitem = inven.GetJewelItem(equipItem.map_jewel_socket[j].value);
            if (jewelitem != null)
            {
                result += jewelitem.GetJewelAbility(the_nine_define.E_ABILITY_TYPE.E_ABILITY_TYPE_CRITICAL_RATE);
            }
        }
        return result;
    }

    //크리 대미지 배율
    public static float GetCriticalDamageRate(this PbufEquipItem equipItem, PbufAccountInven inven)
    {
        // Critical damage rate starts from fAddCriticalDamageRate and adds CRITICAL_DAMAGE_RATE
        // slots and jewels.
        float result = 0;

        DTEquipItemInfo dtEquipItemInfo = GameDataManager.GetClass<JalnoDexDataManager>().GetDTEquipItemInfo(equipItem.tid);
        if (dtEquipItemInfo == null) return result;

        result = dtEquipItemInfo.fAddCriticalDamageRate;
        for (int j = 0; j < dtEquipItemInfo.m_abilityTypes.Length; j++)
        {
            if (dtEquipItemInfo.m_abilityTypes[j] == the_nine_define.E_ABILITY_TYPE.E_ABILITY_TYPE_CRITICAL_DAMAGE_RATE)
            {
                result += dtEquipItemInfo.GetabilityValues(j);
            }
        }

        for (int j = 0; j < equipItem.map_jewel_socket.Count; j++)
        {
            if (equipItem.map_jewel_socket[j] == null) continue;

            PbufJewelItem jewelitem = inven.GetJewelItem(equipItem.map_jewel_socket[j].value);
            if (jewelitem != null)
            {
                result += jewelitem.GetJewelAbility(the_nine_define.E_ABILITY_TYPE.E_ABILITY_TYPE_CRITICAL_DAMAGE_RATE);
            }
        }

        return result;
    }

    //스킬 쿨타임 감소 ( 전체스킬 )
    public static float GetReduceAllSkillCoolTime(this PbufEquipItem equipItem, PbufAccountInven inven)
    {
        // Cooldown reduction starts from fAddReduceCoolTimeRate, then adds
        // REDUCE_SKILL_COOL_TIME_PER slots and jewels.
        float result = 0;

        DTEquipItemInfo dtEquipItemInfo = GameDataManager.GetClass<JalnoDexDataManager>().GetDTEquipItemInfo(equipItem.tid);
        if (dtEquipItemInfo == null) return result;

        result = dtEquipItemInfo.fAddReduceCoolTimeRate;
        for (int j = 0; j < dtEquipItemInfo.m_abilityTypes.Length; j++)
        {
            if(dtEquipItemInfo.m_abilityTypes[j] == the_nine_define.E_ABILITY_TYPE.E_ABILITY_TYPE_REDUCE_SKILL_COOL_TIME_PER)
            {
                result += dtEquipItemInfo.GetabilityValues(j);
            }
        }

        for (int j = 0; j < equipItem.map_jewel_socket.Count; j++)
        {
            if (equipItem.map_jewel_socket[j] == null) continue;

            PbufJewelItem jewelitem = inven.GetJewelItem(equipItem.map_jewel_socket[j].value);
            if (jewelitem != null)
            {
                result += jewelitem.GetJewelAbility(the_nine_define.E_ABILITY_TYPE.E_ABILITY_TYPE_REDUCE_SKILL_COOL_TIME_PER);
            }
        }

        return result;
    }

    //피해량 감소
    public static float GetReduceDamageRate(this PbufEquipItem equipItem, PbufAccountInven inven)
    {
        // This getter and the ones after it have no base field: the result is the matching ability
        // slots plus the matching jewel values, or 0 when the table row is missing.
        float result = 0;

        DTEquipItemInfo dtEquipItemInfo = GameDataManager.GetClass<JalnoDexDataManager>().GetDTEquipItemInfo(equipItem.tid);
        if (dtEquipItemInfo == null) return result;

        for (int j = 0; j < dtEquipItemInfo.m_abilityTypes.Length; j++)
        {
            if (dtEquipItemInfo.m_abilityTypes[j] == the_nine_define.E_ABILITY_TYPE.E_ABILITY_TYPE_REDUCE_DAMAGE_RATE)
            {
                result += dtEquipItemInfo.GetabilityValues(j);
            }
        }

        for (int j = 0; j < equipItem.map_jewel_socket.Count; j++)
        {
            if (equipItem.map_jewel_socket[j] == null) continue;

            PbufJewelItem jewelitem = inven.GetJewelItem(equipItem.map_jewel_socket[j].value);
            if (jewelitem != null)
            {
                result += jewelitem.GetJewelAbility(the_nine_define.E_ABILITY_TYPE.E_ABILITY_TYPE_REDUCE_DAMAGE_RATE);
            }
        }

        return result;
    }

    //모든 스킬 대미지
    public static float GetAddAllSkillDamageRate(this PbufEquipItem equipItem, PbufAccountInven inven)
    {
        // Skill damage rate comes from ALL_SKILL_DAMAGE_RATE slots and jewels; the combat score
        // weights it by 30.
        float result = 0;

        DTEquipItemInfo dtEquipItemInfo = GameDataManager.GetClass<JalnoDexDataManager>().GetDTEquipItemInfo(equipItem.tid);
        if (dtEquipItemInfo == null) return result;

        for (int j = 0; j < dtEquipItemInfo.m_abilityTypes.Length; j++)
        {
            if (dtEquipItemInfo.m_abilityTypes[j] == the_nine_define.E_ABILITY_TYPE.E_ABILITY_TYPE_ALL_SKILL_DAMAGE_RATE)
            {
                result += dtEquipItemInfo.GetabilityValues(j);
            }
        }

        for (int j = 0; j < equipItem.map_jewel_socket.Count; j++)
        {
            if (equipItem.map_jewel_socket[j] == null) continue;

            PbufJewelItem jewelitem = inven.GetJewelItem(equipItem.map_jewel_socket[j].value);
            if (jewelitem != null)
            {
                result += jewelitem.GetJewelAbility(the_nine_define.E_ABILITY_TYPE.E_ABILITY_TYPE_ALL_SKILL_DAMAGE_RATE);
            }
        }

        return result;
    }

    //모든 속성 대미지
    public static float GetAddAllAttDamage(this PbufEquipItem equipItem, PbufAccountInven inven)
    {
        // GetEquipItemCombatPower adds this all-attribute value into each of the fire, water and
        // thunder damage terms, so it counts three times in the score.
        float result = 0;

        DTEquipItemInfo dtEquipItemInfo = GameDataManager.GetClass<JalnoDexDataManager>().GetDTEquipItemInfo(equipItem.tid);
        if (dtEquipItemInfo == null) return result;

        for (int j = 0; j < dtEquipItemInfo.m_abilityTypes.Length; j++)
        {
            if (dtEquipItemInfo.m_abilityTypes[j] == the_nine_define.E_ABILITY_TYPE.E_ABILITY_TYPE_ALL_ATTRIBUTE_DAMAGE_RATE)
            {
                result += dtEquipItemInfo.GetabilityValues(j);
            }
        }

        for (int j = 0; j < equipItem.map_jewel_socket.Count; j++)
        {
            if (equipItem.map_jewel_socket[j] == null) continue;

            PbufJewelItem jewelitem = inven.GetJewelItem(equipItem.map_jewel_socket[j].value);
            if (jewelitem != null)
            {
                result += jewelitem.GetJewelAbility(the_nine_define.E_ABILITY_TYPE.E_ABILITY_TYPE_ALL_ATTRIBUTE_DAMAGE_RATE);
            }
        }

        return result;
    }


    /// <summary>
    /// Raid damage bonus from DAMAGE_ADD_FOR_RAID slots and jewels; it is not part of the combat
    /// power score.
    /// </summary>
    public static float GetAddDamageRateForRaid(this PbufEquipItem equipItem, PbufAccountInven inven)
    {
        float result = 0;

        DTEquipItemInfo dtEquipItemInfo = GameDataManager.GetClass<JalnoDexDataManager>().GetDTEquipItemInfo(equipItem.tid);
        if (dtEquipItemInfo == null) return result;

        for (int j = 0; j < dtEquipItemInfo.m_abilityTypes.Length; j++)
        {
            if (dtEquipItemInfo.m_abilityTypes[j] == the_nine_define.E_ABILITY_TYPE.E_ABILITY_TYPE_DAMAGE_ADD_FOR_RAID)
            {
                result += dtEquipItemInfo.GetabilityValues(j);
            }
        }

        for (int j = 0; j < equipItem.map_jewel_socket.Count; j++)
        {
            if (equipItem.map_jewel_socket[j] == null) continue;

            PbufJewelItem jewelitem = inven.GetJewelItem(equipItem.map_jewel_socket[j].value);
            if (jewelitem != null)
            {
                result += jewelitem.GetJewelAbility(the_nine_define.E_ABILITY_TYPE.E_ABILITY_TYPE_DAMAGE_ADD_FOR_RAID);
            }
        }

        return result;
    }
    /// <summary>
    /// Raid damage reduction from DAMAGE_REDUCE_FOR_RAID slots and jewels; it is not part of the
    /// combat power score.
    /// </summary>
    public static float GetReduceDamageRateForRaid(this PbufEquipItem equipItem, PbufAccountInven inven)
    {
        float result = 0;

        DTEquipItemInfo dtEquipItemInfo = GameDataManager.GetClass<JalnoDexDataManager>().GetDTEquipItemInfo(equipItem.tid);
        if (dtEquipItemInfo == null) return result;

        for (int j = 0; j < dtEquipItemInfo.m_abilityTypes.Length; j++)
        {
            if (dtEquipItemInfo.m_abilityTypes[j] == the_nine_define.E_ABILITY_TYPE.E_ABILITY_TYPE_DAMAGE_REDUCE_FOR_RAID)
            {
                result += dtEquipItemInfo.GetabilityValues(j);
            }
        }

        for (int j = 0; j < equipItem.map_jewel_socket.Count; j++)
        {
            if (equipItem.map_jewel_socket[j] == null) continue;

            PbufJewelItem jewelitem = inven.GetJewelItem(equipItem.map_jewel_socket[j].value);
            if (jewelitem != null)
            {
                result += jewelitem.GetJewelAbility(the_nine_define.E_ABILITY_TYPE.E_ABILITY_TYPE_DAMAGE_REDUCE_FOR_RAID);
            }
        }

        return result;
    }

    /// <summary>
    /// PvP damage bonus from DAMAGE_ADD_FOR_PVP slots and jewels; it is not part of the combat
    /// power score.
    /// </summary>
    public static float GetAddDamageRateForPvp(this PbufEquipItem equipItem, PbufAccountInven inven)
    {
        float result = 0;

        DTEquipItemInfo dtEquipItemInfo = GameDataManager.GetClass<JalnoDexDataManager>().GetDTEquipItemInfo(equipItem.tid);
        if (dtEquipItemInfo == null) return result;

        for (int j = 0; j < dtEquipItemInfo.m_abilityTypes.Length; j++)
        {
            if (dtEquipItemInfo.m_abilityTypes[j] == the_nine_define.E_ABILITY_TYPE.E_ABILITY_TYPE_DAMAGE_ADD_FOR_PVP)
            {
                result += dtEquipItemInfo.GetabilityValues(j);
            }
        }

        for (int j = 0; j < equipItem.map_jewel_socket.Count; j++)
        {
            if (equipItem.map_jewel_socket[j] == null) continue;

            PbufJewelItem jewelitem = inven.GetJewelItem(equipItem.map_jewel_socket[j].value);
            if (jewelitem != null)
            {
                result += jewelitem.GetJewelAbility(the_nine_define.E_ABILITY_TYPE.E_ABILITY_TYPE_DAMAGE_ADD_FOR_PVP);
            }
        }

        return result;
    }
    /// <summary>
    /// PvP damage reduction from DAMAGE_REDUCE_FOR_PVP slots and jewels; it is not part of the
    /// combat power score.
    /// </summary>
    public static float GetReduceDamageRateForPvp(this PbufEquipItem equipItem, PbufAccountInven inven)
    {
        float result = 0;

        DTEquipItemInfo dtEquipItemInfo = GameDataManager.GetClass<JalnoDexDataManager>().GetDTEquipItemInfo(equipItem.tid);
        if (dtEquipItemInfo == null) return result;

        for (int j = 0; j < dtEquipItemInfo.m_abilityTypes.Length; j++)
        {
            if (dtEquipItemInfo.m_abilityTypes[j] == the_nine_define.E_ABILITY_TYPE.E_ABILITY_TYPE_DAMAGE_REDUCE_FOR_PVP)
            {
                result += dtEquipItemInfo.GetabilityValues(j);
            }
        }

        for (int j = 0; j < equipItem.map_jewel_socket.Count; j++)
        {
            if (equipItem.map_jewel_socket[j] == null) continue;

            PbufJewelItem jewelitem = inven.GetJewelItem(equipItem.map_jewel_socket[j].value);
            if (jewelitem != null)
            {
                result += jewelitem.GetJewelAbility(the_nine_define.E_ABILITY_TYPE.E_ABILITY_TYPE_DAMAGE_REDUCE_FOR_PVP);
            }
        }

        return result;
    }

    /// <summary>
    /// Fire damage rate from E_DAMAGE_ADD_FIRE_ATTRIBUTE slots and jewels; the score adds the
    /// all-attribute value to it before weighting by 15.
    /// </summary>
    public static float GetAddFireAttDamageRate(this PbufEquipItem equipItem, PbufAccountInven inven)
    {
        float result = 0;

        DTEquipItemInfo dtEquipItemInfo = GameDataManager.GetClass<JalnoDexDataManager>().GetDTEquipItemInfo(equipItem.tid);
        if (dtEquipItemInfo == null) return result;

        for (int j = 0; j < dtEquipItemInfo.m_abilityTypes.Length; j++)
        {
            if (dtEquipItemInfo.m_abilityTypes[j] == the_nine_define.E_ABILITY_TYPE.E_DAMAGE_ADD_FIRE_ATTRIBUTE)
            {
                result += dtEquipItemInfo.GetabilityValues(j);
            }
        }

        for (int j = 0; j < equipItem.map_jewel_socket.Count; j++)
        {
            if (equipItem.map_jewel_socket[j] == null) continue;

            PbufJewelItem jewelitem = inven.GetJewelItem(equipItem.map_jewel_socket[j].value);
            if (jewelitem != null)
            {
                result += jewelitem.GetJewelAbility(the_nine_define.E_ABILITY_TYPE.E_DAMAGE_ADD_FIRE_ATTRIBUTE);
            }
        }

        return result;
    }
    /// <summary>
    /// Water damage rate from E_DAMAGE_ADD_WATER_ATTRIBUTE slots and jewels; the score combines it
    /// with the all-attribute value like fire.
    /// </summary>
    public static float GetAddWaterAttDamageRate(this PbufEquipItem equipItem, PbufAccountInven inven)
    {
        float result = 0;

        DTEquipItemInfo dtEquipItemInfo = GameDataManager.GetClass<JalnoDexDataManager>().GetDTEquipItemInfo(equipItem.tid);
        if (dtEquipItemInfo == null) return result;

        for (int j = 0; j < dtEquipItemInfo.m_abilityTypes.Length; j++)
        {
            if (dtEquipItemInfo.m_abilityTypes[j] == the_nine_define.E_ABILITY_TYPE.E_DAMAGE_ADD_WATER_ATTRIBUTE)
            {
                result += dtEquipItemInfo.GetabilityValues(j);
            }
        }

        for (int j = 0; j < equipItem.map_jewel_socket.Count; j++)
        {
            if (equipItem.map_jewel_socket[j] == null) continue;

            PbufJewelItem jewelitem = inven.GetJewelItem(equipItem.map_jewel_socket[j].value);
            if (jewelitem != null)
            {
                result += jewelitem.GetJewelAbility(the_nine_define.E_ABILITY_TYPE.E_DAMAGE_ADD_WATER_ATTRIBUTE);
            }
        }

        return result;
    }
    /// <summary>
    /// Thunder damage rate from E_DAMAGE_ADD_THUNDER_ATTRIBUTE slots and jewels; the score combines
    /// it with the all-attribute value like fire.
    /// </summary>
    public static float GetAddThunderAttDamageRate(this PbufEquipItem equipItem, PbufAccountInven inven)
    {
        float result = 0;

        DTEquipItemInfo dtEquipItemInfo = GameDataManager.GetClass<JalnoDexDataManager>().GetDTEquipItemInfo(equipItem.tid);
        if (dtEquipItemInfo == null) return result;

        for (int j = 0; j < dtEquipItemInfo.m_abilityTypes.Length; j++)
        {
            if (dtEquipItemInfo.m_abilityTypes[j] == the_nine_define.E_ABILITY_TYPE.E_DAMAGE_ADD_THUNDER_ATTRIBUTE)
            {
                result += dtEquipItemInfo.GetabilityValues(j);
            }
        }

        for (int j = 0; j < equipItem.map_jewel_socket.Count; j++)
        {
            if (equipItem.map_jewel_socket[j] == null) continue;

            PbufJewelItem jewelitem = inven.GetJewelItem(equipItem.map_jewel_socket[j].value);
            if (jewelitem != null)
            {
                result += jewelitem.GetJewelAbility(the_nine_define.E_ABILITY_TYPE.E_DAMAGE_ADD_THUNDER_ATTRIBUTE);
            }
        }

        return result;
    }

    /// <summary>
    /// Fire defence rate reads the E_DAMAGE_ADD_FIRE_DEFECNCE ability type from both the table
    /// slots and the jewels; the score weights it by 15.
    /// </summary>
    public static float GetFireAttDefRate(this PbufEquipItem equipItem, PbufAccountInven inven)
    {
        float result = 0;

        DTEquipItemInfo dtEquipItemInfo = GameDataManager.GetClass<JalnoDexDataManager>().GetDTEquipItemInfo(equipItem.tid);
        if (dtEquipItemInfo == null) return result;

        for (int j = 0; j < dtEquipItemInfo.m_abilityTypes.Length; j++)
        {
            if (dtEquipItemInfo.m_abilityTypes[j] == the_nine_define.E_ABILITY_TYPE.E_DAMAGE_ADD_FIRE_DEFECNCE)
            {
                result += dtEquipItemInfo.GetabilityValues(j);
            }
        }

        for (int j = 0; j < equipItem.map_jewel_socket.Count; j++)
        {
            if (equipItem.map_jewel_socket[j] == null) continue;

            PbufJewelItem jewelitem = inven.GetJewelItem(equipItem.map_jewel_socket[j].value);
            if (jewelitem != null)
            {
                result += jewelitem.GetJewelAbility(the_nine_define.E_ABILITY_TYPE.E_DAMAGE_ADD_FIRE_DEFECNCE);
            }
        }

        return result;
    }
    /// <summary>
    /// Water defence rate reads E_DAMAGE_ADD_WATER_DEFECNCE from both the table and the jewels; the
    /// score weights it by 15.
    /// </summary>
    public static float GetAddWaterAttDefRate(this PbufEquipItem equipItem, PbufAccountInven inven)
    {
        float result = 0;

        DTEquipItemInfo dtEquipItemInfo = GameDataManager.GetClass<JalnoDexDataManager>().GetDTEquipItemInfo(equipItem.tid);
        if (dtEquipItemInfo == null) return result;

        for (int j = 0; j < dtEquipItemInfo.m_abilityTypes.Length; j++)
        {
            if (dtEquipItemInfo.m_abilityTypes[j] == the_nine_define.E_ABILITY_TYPE.E_DAMAGE_ADD_WATER_DEFECNCE)
            {
                result += dtEquipItemInfo.GetabilityValues(j);
            }
        }

        for (int j = 0; j < equipItem.map_jewel_socket.Count; j++)
        {
            if (equipItem.map_jewel_socket[j] == null) continue;

            PbufJewelItem jewelitem = inven.GetJewelItem(equipItem.map_jewel_socket[j].value);
            if (jewelitem != null)
            {
                result += jewelitem.GetJewelAbility(the_nine_define.E_ABILITY_TYPE.E_DAMAGE_ADD_WATER_DEFECNCE);
            }
        }

        return result;
    }
    /// <summary>
    /// Thunder defence rate reads E_DAMAGE_ADD_THUNDER_DEFECNCE from both the table and the jewels;
    /// the score weights it by 15.
    /// </summary>
    public static float GetAddThunderAttDefRate(this PbufEquipItem equipItem, PbufAccountInven inven)
    {
        float result = 0;

        DTEquipItemInfo dtEquipItemInfo = GameDataManager.GetClass<JalnoDexDataManager>().GetDTEquipItemInfo(equipItem.tid);
        if (dtEquipItemInfo == null) return result;

        for (int j = 0; j < dtEquipItemInfo.m_abilityTypes.Length; j++)
        {
            if (dtEquipItemInfo.m_abilityTypes[j] == the_nine_define.E_ABILITY_TYPE.E_DAMAGE_ADD_THUNDER_DEFECNCE)
            {
                result += dtEquipItemInfo.GetabilityValues(j);
            }
        }

        for (int j = 0; j < equipItem.map_jewel_socket.Count; j++)
        {
            if (equipItem.map_jewel_socket[j] == null) continue;

            PbufJewelItem jewelitem = inven.GetJewelItem(equipItem.map_jewel_socket[j].value);
            if (jewelitem != null)
            {
                result += jewelitem.GetJewelAbility(the_nine_define.E_ABILITY_TYPE.E_DAMAGE_ADD_THUNDER_DEFECNCE);
            }
        }

        return result;
    }

    /// <summary>
    /// True only when level equals nMaxLv exactly, so a level above nMaxLv returns false.
    /// </summary>
    public static bool IsMaxLevel(this PbufEquipItem equipItem)
    {
        DTEquipItemInfo dtEquipItemInfo = GameDataManager.GetClass<JalnoDexDataManager>().GetDTEquipItemInfo(equipItem.tid);
        return equipItem.level == dtEquipItemInfo.nMaxLv;
    }

    /// <summary>
    /// Builds a fresh item for the given tid at level 1 with a new GUID string as uid, so the
    /// getters' level terms contribute nothing; it is a plain static method, not an extension.
    /// </summary>
    public static PbufEquipItem MakeDummyItem(int itemTid)
    {
        return new PbufEquipItem()
        {
            tid = itemTid,
            level = 1,
            uid = System.Guid.NewGuid().ToString()
        };
    }

    //전투력 계산
    public static int GetEquipItemCombatPower(this PbufEquipItem equipItem, PbufAccountInven inven)
    {
        // The score is a weighted sum of 21 getter calls, floored to int, and is 0 when the table
        // row is missing. Each call repeats its own table lookup and jewel scan.
        float result = 0;

        DTEquipItemInfo dtEquipItemInfo = GameDataManager.GetClass<JalnoDexDataManager>().GetDTEquipItemInfo(equipItem.tid);
        if (dtEquipItemInfo == null) return 0;

        // 공격력 관련
        float atkValue = PbufEquipItemExtensions.GetAtkForAddValue(equipItem, inven) * 3f;
        // Attack weights: 3 per flat point and 20 per percentage point, e.g. 18 flat and 5 percent
        // give 54 + 100 = 154.
        float atkRate = PbufEquipItemExtensions.GetAtkForAddRate(equipItem, inven) * 20;
        float tempTotalAtk = atkValue + atkRate;

        // 치명타 관련
        float criticalRate = PbufEquipItemExtensions.GetCriticalRate(equipItem, inven) * 0.1f;
        // Critical rate counts 0.1 per point and critical damage 1.5 per point.
        float criticalDamage = PbufEquipItemExtensions.GetCriticalDamageRate(equipItem, inven) * 1.5f;

        // 공격속도
        float atkSpeed = PbufEquipItemExtensions.GetAtkSpeed(equipItem, inven) * 2500;

        // 방어 관련
        float defRate = PbufEquipItemExtensions.GetDefForAddRate(equipItem, inven) * 30;
        // Defence weights: 30 per percentage point, 9 per flat point.
        float defValue = PbufEquipItemExtensions.GetDefForAddValue(equipItem, inven) * 9f;
        float tempTotalDef = defRate + defValue;

        // 체력 관련
        float hpRate = PbufEquipItemExtensions.GetMaxHpForAddRate(equipItem, inven) * 50;
        // HP weights: 50 per percentage point and 0.1 per flat point, so 1500 flat HP adds 150.
        float hpValue = PbufEquipItemExtensions.GetMaxHpForAddValue(equipItem, inven) * 0.1f;
        // Flat HP is a long; it is already converted to float by the 0.1f multiplication, so the
        // sum here is in float.
        float tempTotalHp = hpRate + hpValue;

        // 스펠 쿨다운
        float reduceSkillCoolTime = PbufEquipItemExtensions.GetReduceAllSkillCoolTime(equipItem, inven) * 27;

        // 대미지 계열
        float fireDamageRate = ( PbufEquipItemExtensions.GetAddFireAttDamageRate(equipItem, inven) + PbufEquipItemExtensions.GetAddAllAttDamage(equipItem, inven) ) * 15;
        // The all-attribute value is added into the fire, water and thunder terms alike, so one
        // point of it adds 15 * 3 = 45 to the score.
        float waterDamageRate = ( PbufEquipItemExtensions.GetAddWaterAttDamageRate(equipItem, inven) + PbufEquipItemExtensions.GetAddAllAttDamage(equipItem, inven) ) * 15;
        float thunderDamageRate = ( PbufEquipItemExtensions.GetAddThunderAttDamageRate(equipItem, inven) + PbufEquipItemExtensions.GetAddAllAttDamage(equipItem, inven) ) * 15;

        // 대미지 방어관련
        float fireDefRate = PbufEquipItemExtensions.GetFireAttDefRate(equipItem, inven) * 15;
        float waterDefRate = PbufEquipItemExtensions.GetAddWaterAttDefRate(equipItem, inven) * 15;
        // Elemental defence counts 15 per point for each element, with no shared all-attribute
        // term.
        float thunderDefRate = PbufEquipItemExtensions.GetAddThunderAttDefRate(equipItem, inven) * 15;

        // 이동속도
        float moveSpeed = PbufEquipItemExtensions.GetMoveSpeed(equipItem, inven) * 50;

        // 스킬 대미지
        float allSkillDamgeRate = PbufEquipItemExtensions.GetAddAllSkillDamageRate(equipItem, inven) * 30;

        // The fifteen weighted terms are summed as float before flooring, so fractional parts from
        // different stats can add up to whole points.
        result = tempTotalAtk
                + criticalRate
                + criticalDamage
                + atkSpeed
                + tempTotalDef
                + tempTotalHp
                + reduceSkillCoolTime
                + fireDamageRate
                + waterDamageRate
                + thunderDamageRate
                + fireDefRate
                + waterDefRate
                + thunderDefRate
                + moveSpeed
                + allSkillDamgeRate;

        // Mathf.FloorToInt rounds toward negative infinity, so 154.9 gives 154 and a total of -0.5
        // gives -1.
        return Mathf.FloorToInt(result);
    }
}
