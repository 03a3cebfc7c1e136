public static class PbufOtherCharacterInfoExtensions
{
    /// <summary>
    /// 캐릭터가 가지고 있는 특정 능력치 정보를 가지고 옵니다.
    /// </summary>
    /// <param name="statType">타입 </param>
    /// <returns>능력치 정보 Entry</returns>
    public static the_nine_messages_game.MapCharacterAbilityEntry GetAbility(this the_nine_messages_game.PbufOtherCharacterInfo character, the_nine_define.E_CHAR_STAT_TYPE statType)
    {
        // This returns the first entry whose key matches, and null when none does. Callers treat
        // null as no growth for that stat. If the server sends duplicate keys, only the first one
        // counts.
        return character.map_character_stat.Find((the_nine_messages_game.MapCharacterAbilityEntry ability) => { return ability.key == statType; });
    }

    /// <summary>
    /// 캐릭터 최대 HP 구하기
    /// </summary>
    /// <param name="inven">장비 계산을 위한 계정 인벤 정보(진각 등)</param>
    /// <returns></returns>
    public static long GetMaxHp(this the_nine_messages_game.PbufOtherCharacterInfo character, the_nine_messages_game.PbufAccountInven inven)
    {

        long retVal = 0;
        // The base row is read from the character table by char_id. The lookup result is used
        // without a null check, so an unknown char_id fails on the next line.
        DTCharacterInfo tableData = GameDataManager.GetClass().GetDTCharacterInfo(character.char_id);
        float rate = 0;
        retVal = tableData.nMaxHp;
        // The inventory is passed to every item getter because item bonuses depend on account-wide
        // inventory state.
        for (int i = 0; i < character.equip_item.Count; i++)
        {
            retVal += character.equip_item[i].GetMaxHpForAddValue(inven);
            rate += character.equip_item[i].GetMaxHpForAddRate(inven);
        }
        the_nine_messages_game.MapCharacterAbilityEntry ability = character.GetAbility(the_nine_define.E_CHAR_STAT_TYPE.E_CHAR_STAT_MAX_HP_LEVEL);
        if (ability != null)
        {
            // Level growth is added before the percentage is applied, so the equipment rate also
            // scales it. At level 1 the term is zero. Example: base 1000, flat +200, growth 50 at
            // level 11, rate 10 gives (1000+200+500)*1.1 = 1870.
            retVal += (character.level - 1) * ability.value;
        }
        // Equipment rates are summed as whole percents, so they are turned into a fraction only
        // once, after the loop. A total of 15 becomes 0.15.
        rate *= 0.01f;
        // The multiplication is done in float and then truncated toward zero, so fractional bonus
        // points are lost. Large totals also lose precision in the float product.
        retVal += (long)(retVal * rate);
        return retVal;
    }

    /// <summary>
    /// 캐릭터 공격력 구하기
    /// </summary>
    /// <param name="inven">장비 계산을 위한 계정 인벤 정보(진각 등)</param>
    /// <returns></returns>
    public static uint GetAtk(this the_nine_messages_game.PbufOtherCharacterInfo character, the_nine_messages_game.PbufAccountInven inven)
    {

        uint retVal = 0;
        DTCharacterInfo tableData = GameDataManager.GetClass().GetDTCharacterInfo(character.char_id);
        float rate = 0;
        // The table value is cast to uint, so a negative table entry wraps around instead of
        // staying negative.
        retVal = (uint)(tableData.nAtk);
        for (int i = 0; i < character.equip_item.Count; i++)
        {
            // Each item's flat bonus is cast to uint before it is added. Because this is uint
            // arithmetic, a negative bonus wraps and then subtracts only through overflow.
            retVal += (uint)(character.equip_item[i].GetAtkForAddValue(inven));
            rate += character.equip_item[i].GetAtkForAddRate(inven);
        }
        the_nine_messages_game.MapCharacterAbilityEntry ability = character.GetAbility(the_nine_define.E_CHAR_STAT_TYPE.E_CHAR_STAT_ATK_LEVEL);
        if (ability != null)
        {
            // The growth product is computed in the operand types and only then cast to uint. If
            // it comes out negative, the cast wraps it.
            retVal += (uint)((character.level - 1) * ability.value);
        }
        rate *= 0.01f;
        // Here the float product is cast to uint. A negative total rate makes this product
        // negative, and that cast has no defined wraparound, so the result depends on the
        // platform.
        retVal += (uint)(retVal * rate);

        return retVal;
    }
    /// <summary>
    /// 캐릭터 방어력 구하기
    /// </summary>
    /// <param name="inven">장비 계산을 위한 계정 인벤 정보(진각 등)</param>
    /// <returns></returns>
    public static int GetDef(this the_nine_messages_game.PbufOtherCharacterInfo character, the_nine_messages_game.PbufAccountInven inven)
    {

        int retVal = 0;
        DTCharacterInfo tableData = GameDataManager.GetClass().GetDTCharacterInfo(character.char_id);
        float rate = 0;
        retVal = tableData.nDef;
        for (int i = 0; i < character.equip_item.Count; i++)
        {
            retVal += (character.equip_item[i].GetDefForAddValue(inven));
            rate += character.equip_item[i].GetDefForAddRate(inven);
        }
        the_nine_messages_game.MapCharacterAbilityEntry ability = character.GetAbility(the_nine_define.E_CHAR_STAT_TYPE.E_CHAR_STAT_DEF_LEVEL);
        if (ability != null)
        {
            // This is int arithmetic, so a very high level or growth value can overflow silently
            // in an unchecked context.
            retVal += (character.level - 1) * ability.value;
        }
        rate *= 0.01f;
        // The truncation goes toward zero, so a total rate below 1 percent adds nothing to a small
        // defence value.
        retVal += (int)(retVal * rate);

        return retVal;
    }
    /// <summary>
    /// 이동 속도 구하기
    /// </summary>
    /// <param name="inven">장비 계산을 위한 계정 인벤 정보(진각 등)</param>
    /// <returns></returns>
    public static float GetMoveSpeed(this the_nine_messages_game.PbufOtherCharacterInfo character, the_nine_messages_game.PbufAccountInven inven)
    {

        float retVal = 0;
        DTCharacterInfo tableData = GameDataManager.GetClass().GetDTCharacterInfo(character.char_id);
        // Speed stats are additive only. They get no rate pass and no level growth, unlike HP,
        // attack and defence.
        retVal = tableData.fMoveSpeed;
        for (int i = 0; i < character.equip_item.Count; i++)
        {
            retVal += (character.equip_item[i].GetMoveSpeed(inven));
        }
        return retVal;
    }
    /// <summary>
    /// 공격 속도 구하기
    /// </summary>
    /// <param name="inven">장비 계산을 위한 계정 인벤 정보(진각 등)</param>
    /// <returns></returns>
    public static float GetAtkSpeed(this the_nine_messages_game.PbufOtherCharacterInfo character, the_nine_messages_game.PbufAccountInven inven)
    {

        float retVal = 0;
        DTCharacterInfo tableData = GameDataManager.GetClass().GetDTCharacterInfo(character.char_id);
        retVal = tableData.fAtkSpeed;
        for (int i = 0; i < character.equip_item.Count; i++)
        {
            retVal += (character.equip_item[i].GetAtkSpeed(inven));
        }
        return retVal;
    }
    /// <summary>
    /// 치명타 확률 구하기
    /// </summary>
    /// <param name="inven">장비 계산을 위한 계정 인벤 정보(진각 등)</param>
    /// <returns></returns>
    public static float GetCriticalRate(this the_nine_messages_game.PbufOtherCharacterInfo character, the_nine_messages_game.PbufAccountInven inven)
    {
        float retVal = 0;
        DTCharacterInfo tableData = GameDataManager.GetClass().GetDTCharacterInfo(character.char_id);
        retVal = tableData.fCriticalRate;
        for (int i = 0; i < character.equip_item.Count; i++)
        {
            retVal += (character.equip_item[i].GetCriticalRate(inven));
        }
        return retVal;
    }
    /// <summary>
    /// 치명타 데미지 확률 구하기
    /// </summary>
    /// <param name="inven">장비 계산을 위한 계정 인벤 정보(진각 등)</param>
    /// <returns></returns>
    public static float GetCriticalDamageRate(this the_nine_messages_game.PbufOtherCharacterInfo character, the_nine_messages_game.PbufAccountInven inven)
    {
        float retVal = 0;
        DTCharacterInfo tableData = GameDataManager.GetClass().GetDTCharacterInfo(character.char_id);
        retVal = tableData.fCriticalAddDamageRate;
        for (int i = 0; i < character.equip_item.Count; i++)
        {
            retVal += (character.equip_item[i].GetCriticalDamageRate(inven));
        }

        return retVal;
    }
    /// <summary>
    /// 화속성 데미지 증가 확률 구하기
    /// </summary>
    /// <param name="inven">장비 계산을 위한 계정 인벤 정보(진각 등)</param>
    /// <returns></returns>
    public static float GetFireAttDamageAddRate(this the_nine_messages_game.PbufOtherCharacterInfo character, the_nine_messages_game.PbufAccountInven inven)
    {
        float retVal = 0;
        DTCharacterInfo tableData = GameDataManager.GetClass().GetDTCharacterInfo(character.char_id);
        retVal = tableData.fFireAtkAddRate;
        for (int i = 0; i < character.equip_item.Count; i++)
        {
            retVal += (character.equip_item[i].GetAddFireAttDamageRate(inven));
            // The all-element bonus from each item is added on top of the element-specific bonus.
            // This means one all-element item raises fire, water and thunder alike.
            retVal += (character.equip_item[i].GetAddAllAttDamage(inven));
        }

        the_nine_messages_game_account.PbufSoulStone soulStone = character.soulstone;
        // The blessing stone adds to this element only when its type matches. Otherwise it
        // contributes nothing, and so does a missing stone.
        if (null != soulStone && soulStone.type == the_nine_define.E_SOULSTONE_TYPE.E_SOULSTONE_TYPE_FIRE)
        {
            // Blessing rows are keyed by stone type and level. If no row exists for that level,
            // the stone is skipped instead of throwing.
            DTWeaponBlessingInfo tableData2 = GameDataManager.GetClass().GetDTWeaponBlessingInfo(soulStone.type, soulStone.level);
            if (tableData2 != null)
            {
                retVal += tableData2.fAbilityValue;
            }
        }

        return retVal;
    }
    /// <summary>
    /// 수속성 데미지 증가 확률 구하기
    /// </summary>
    /// <param name="inven">장비 계산을 위한 계정 인벤 정보(진각 등)</param>
    /// <returns></returns>
    public static float GetWaterAttDamageAddRate(this the_nine_messages_game.PbufOtherCharacterInfo character, the_nine_messages_game.PbufAccountInven inven)
    {
        float retVal = 0;
        DTCharacterInfo tableData = GameDataManager.GetClass().GetDTCharacterInfo(character.char_id);
        retVal = tableData.fWaterAtkAddRate;
        for (int i = 0; i < character.equip_item.Count; i++)
        {
            retVal += (character.equip_item[i].GetAddWaterAttDamageRate(inven));
            retVal += (character.equip_item[i].GetAddAllAttDamage(inven));
        }

        the_nine_messages_game_account.PbufSoulStone soulStone = character.soulstone;
        if (null != soulStone && soulStone.type == the_nine_define.E_SOULSTONE_TYPE.E_SOULSTONE_TYPE_WATER)
        {
            DTWeaponBlessingInfo tableData2 = GameDataManager.GetClass().GetDTWeaponBlessingInfo(soulStone.type, soulStone.level);
            if (tableData2 != null)
            {
                retVal += tableData2.fAbilityValue;
            }
        }
        return retVal;
    }
    /// <summary>
    /// 뇌속성 데미지 증가 확률 구하기
    /// </summary>
    /// <param name="inven">장비 계산을 위한 계정 인벤 정보(진각 등)</param>
    /// <returns></returns>
    public static float GetThunderAttDamageAddRate(this the_nine_messages_game.PbufOtherCharacterInfo character, the_nine_messages_game.PbufAccountInven inven)
    {
        float retVal = 0;
        DTCharacterInfo tableData = GameDataManager.GetClass().GetDTCharacterInfo(character.char_id);
        retVal = tableData.fThunderAtkAddRate;
        for (int i = 0; i < character.equip_item.Count; i++)
        {
            retVal += (character.equip_item[i].GetAddThunderAttDamageRate(inven));
            retVal += (character.equip_item[i].GetAddAllAttDamage(inven));
        }

        the_nine_messages_game_account.PbufSoulStone soulStone = character.soulstone;
        if (null != soulStone && soulStone.type == the_nine_define.E_SOULSTONE_TYPE.E_SOULSTONE_TYPE_THUNDER)
        {
            DTWeaponBlessingInfo tableData2 = GameDataManager.GetClass().GetDTWeaponBlessingInfo(soulStone.type, soulStone.level);
            if (tableData2 != null)
            {
                retVal += tableData2.fAbilityValue;
            }
        }

        return retVal;
    }
    /// <summary>
    /// 화속성 데미지 저항 확률 구하기
    /// </summary>
    /// <param name="inven">장비 계산을 위한 계정 인벤 정보(진각 등)</param>
    /// <returns></returns>
    public static float GetFireAttDefAddRate(this the_nine_messages_game.PbufOtherCharacterInfo character, the_nine_messages_game.PbufAccountInven inven)
    {
        float retVal = 0;
        DTCharacterInfo tableData = GameDataManager.GetClass().GetDTCharacterInfo(character.char_id);
        // Resistance sums the table value and item values only. Unlike the attack side, there is
        // no all-element term and no blessing stone here.
        retVal = tableData.fFireDefAddRate;
        for (int i = 0; i < character.equip_item.Count; i++)
        {
            retVal += (character.equip_item[i].GetFireAttDefRate(inven));
        }
        return retVal;
    }
    /// <summary>
    /// 수속성 데미지 저항 확률 구하기
    /// </summary>
    /// <param name="inven">장비 계산을 위한 계정 인벤 정보(진각 등)</param>
    /// <returns></returns>
    public static float GetWaterAttDefAddRate(this the_nine_messages_game.PbufOtherCharacterInfo character, the_nine_messages_game.PbufAccountInven inven)
    {
        float retVal = 0;
        DTCharacterInfo tableData = GameDataManager.GetClass().GetDTCharacterInfo(character.char_id);
        retVal = tableData.fWaterDefAddRate;
        for (int i = 0; i < character.equip_item.Count; i++)
        {
            retVal += (character.equip_item[i].GetAddWaterAttDefRate(inven));
        }
        return retVal;
    }
    /// <summary>
    /// 뇌속성 데미지 저항 확률 구하기
    /// </summary>
    /// <param name="inven">장비 계산을 위한 계정 인벤 정보(진각 등)</param>
    /// <returns></returns>
    public static float GetThunderAttDefAddRate(this the_nine_messages_game.PbufOtherCharacterInfo character, the_nine_messages_game.PbufAccountInven inven)
    {
        float retVal = 0;
        DTCharacterInfo tableData = GameDataManager.GetClass().GetDTCharacterInfo(character.char_id);
        retVal = tableData.fThunderDefAddRate;
        for (int i = 0; i < character.equip_item.Count; i++)
        {
            retVal += (character.equip_item[i].GetAddThunderAttDefRate(inven));
        }
        return retVal;
    }
    /// <summary>
    /// 스킬 데미지 증폭 능력치 얻기
    /// </summary>
    public static float GetAddSkillDamageRate(this the_nine_messages_game.PbufOtherCharacterInfo character, the_nine_messages_game.PbufAccountInven inven)
    {
        float retVal = 0;
        // These stats have no base in the character table, so they start at zero and come only
        // from equipment. With no items equipped the result is 0.
        for (int i = 0; i < character.equip_item.Count; i++)
        {
            retVal += (character.equip_item[i].GetAddAllSkillDamageRate(inven));
        }
        return retVal;
    }
    /// <summary>
    /// 스킬 쿨 타임 감소 능력치 얻기
    /// </summary>
    public static float GetReduceSkillCoolTimeRate(this the_nine_messages_game.PbufOtherCharacterInfo character, the_nine_messages_game.PbufAccountInven inven)
    {
        float retVal = 0;
        for (int i = 0; i < character.equip_item.Count; i++)
        {
            retVal += (character.equip_item[i].GetReduceAllSkillCoolTime(inven));
        }
        return retVal;
    }
    /// <summary>
    /// 적에게 받는 데미지 감소 능력치 얻기
    /// </summary>
    public static float GetReduceDamageRate(this the_nine_messages_game.PbufOtherCharacterInfo character, the_nine_messages_game.PbufAccountInven inven)
    {
        float retVal = 0;
        for (int i = 0; i < character.equip_item.Count; i++)
        {
            retVal += (character.equip_item[i].GetReduceDamageRate(inven));
        }
        return retVal;
    }
    /// <summary>
    /// 레이드 몬스터에게 주는 데미지 증폭 확률 구하기
    /// </summary>
    /// <param name="inven">장비 계산을 위한 계정 인벤 정보(진각 등)</param>
    /// <returns></returns>
    public static float GetRaidAddDamageRate(this the_nine_messages_game.PbufOtherCharacterInfo character, the_nine_messages_game.PbufAccountInven inven)
    {
        float retVal = 0;
        for (int i = 0; i < character.equip_item.Count; i++)
        {
            retVal += character.equip_item[i].GetAddDamageRateForRaid(inven);
        }
        return retVal;
    }
    /// <summary>
    /// 레이드 몬스터에게서 받는 데미지 감소 확률 구하기
    /// </summary>
    /// <param name="inven">장비 계산을 위한 계정 인벤 정보(진각 등)</param>
    /// <returns></returns>
    public static float GetRaidReduceDamageRate(this the_nine_messages_game.PbufOtherCharacterInfo character, the_nine_messages_game.PbufAccountInven inven)
    {
        float retVal = 0;
        for (int i = 0; i < character.equip_item.Count; i++)
        {
            retVal += (character.equip_item[i].GetReduceDamageRateForRaid(inven));
        }
        return retVal;
    }
    /// <summary>
    /// 다른 유저에게 주는 데미지 증폭 확률 구하기
    /// </summary>
    /// <param name="inven">장비 계산을 위한 계정 인벤 정보(진각 등)</param>
    /// <returns></returns>
    public static float GetPvpAddDamageRate(this the_nine_messages_game.PbufOtherCharacterInfo character, the_nine_messages_game.PbufAccountInven inven)
    {
        float retVal = 0;
        for (int i = 0; i < character.equip_item.Count; i++)
        {
            retVal += character.equip_item[i].GetAddDamageRateForPvp(inven);
        }
        return retVal;
    }
    /// <summary>
    /// 다른 유저에게서 받는 데미지 감소 확률 구하기
    /// </summary>
    /// <param name="inven">장비 계산을 위한 계정 인벤 정보(진각 등)</param>
    /// <returns></returns>
    public static float GetPvpReduceDamageRate(this the_nine_messages_game.PbufOtherCharacterInfo character, the_nine_messages_game.PbufAccountInven inven)
    {
        float retVal = 0;
        for (int i = 0; i < character.equip_item.Count; i++)
        {
            retVal += (character.equip_item[i].GetReduceDamageRateForPvp(inven));
        }
        return retVal;
    }
}
