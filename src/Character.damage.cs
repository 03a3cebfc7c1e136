/*
 * Applies a hit to a character. SetDamage first runs a chain of early-return guards, then may
 * replace the hit with an automatic dodge. Otherwise it calls GetTotalDamage twice with one shared
 * random roll, the second time after adding the extra skill rate, so that base damage and bonus
 * damage can be shown apart. It then lowers HP according to scene and battle mode, and either runs
 * the death handling for the current mode or plays a hit reaction. Last, it refreshes the HP text,
 * the boss bar, the damage numbers, the hit flash, the effects and the network HP sync. Both
 * methods read this character's m_charStatus and several singleton managers, and SetDamage also
 * changes damageInfo.m_fSkillDamageRate.
 */
using UnityEngine;
using the_nine_define;

public partial class Character : MonoBehaviour
{
    /// <summary>
    /// Computes the damage this character takes from damageInfo, with all rates in percent. Worked
    /// example: Atk 1000, Def 200, defence buff 0.5 gives defence 300 and base 700. FLAME rate 120
    /// minus fire resist 20 gives 100, so 700 stays. Roll 90 gives 630. Skill rate 150 gives 945,
    /// plus fixed 0. A critical add of 50 gives 945+472=1417. An end add of 10 gives 1417+141=1558.
    /// A reduction of 10 gives 1558-155=1403. Each cast to long truncates the fraction.
    /// </summary>
    public long GetTotalDamage(DamageInfo damageInfo, bool bCritical, int nRandomRange)
    {
        // During the battle tutorial, party and party AI characters get 0. This return skips the
        // floor of 1 at the end, so it is the only path that yields less than 1.
        if (BattleTutorial.Instance.BattleTutorialing)
        {
            if (m_charType == E_CHAR_TYPE.PARTY ||
                m_charType == E_CHAR_TYPE.PARTY_AI)
            {
                return 0;
            }
        }

        // In real-time PvP the caller's roll is overwritten with 100, so the random factor is
        // always 1 there.
        if (BattleSceneManager.GetClass() != null)
        {
            if (BattleSceneManager.GetClass().m_battleModeType == E_BATTLE_MODE_TYPE.REAL_TIME_PVP)
            {
                nRandomRange = 100;
            }
        }

        long nDamageValue = 0;
        long nTotalDamageValue = 0;

        // The DEFENCE_RATE system buff is a fraction of base defence. For example, 0.2 on 500
        // defence adds (int)100, giving 600. Any nonzero value, negative included, is applied.
        int nAfterDef = m_charStatus.m_nCha_Def;

        float fSystemBuffDefValue = GetSystemBuffActvieValue(E_SYSTEM_BUFF_TYPE.DEFENCE_RATE);
        if (fSystemBuffDefValue != 0.0f)
        {
            nAfterDef += (int)(m_charStatus.m_nCha_Def * fSystemBuffDefValue);
        }

        // Defence is subtracted before any rate is applied. If defence is at least the attack, the
        // scaled part becomes 0, and only the fixed damage and the final floor of 1 remain.
        nDamageValue = damageInfo.m_nAtk - nAfterDef;
        if( nDamageValue < 0 ) { nDamageValue = 0; }

        // The attribute rate is a percent multiplier. NOMAL uses a flat 100 and ignores
        // m_fAttributeAtkRate. The three elements subtract the matching resist. For example, rate
        // 130 against thunder resist 40 gives 90. Any attribute value not listed keeps 0, which
        // zeroes the defence-based part.
        float _fAttributeAtkRate = 0.0f;
        switch (damageInfo.m_attrivuteType)
        {
            case E_ATTRIBUTE_TYPE.NOMAL:
                _fAttributeAtkRate = 100.0f;
                break;

            case E_ATTRIBUTE_TYPE.FLAME:
                _fAttributeAtkRate = damageInfo.m_fAttributeAtkRate - m_charStatus.m_fCha_FireDefAddRate;
                break;

            case E_ATTRIBUTE_TYPE.RIVER:
                _fAttributeAtkRate = damageInfo.m_fAttributeAtkRate - m_charStatus.m_fCha_WaterDefAddRate;
                break;

            case E_ATTRIBUTE_TYPE.THUNDER:
                _fAttributeAtkRate = damageInfo.m_fAttributeAtkRate - m_charStatus.m_fCha_ThunderDefAddRate;
                break;
        }

        // A resist larger than the attack rate clamps to 0 here. The result is never negative, so
        // it can never heal.
        if (_fAttributeAtkRate <= 0.0f)
        {
            _fAttributeAtkRate = 0.0f;
        }

        nDamageValue = (long)(nDamageValue * (_fAttributeAtkRate * 0.01f));

        // The roll is a percent. SetDamage passes 90 to 110, so a base of 1000 can become anywhere
        // from 900 to 1100.
        nDamageValue = (long)(nDamageValue * (nRandomRange * 0.01f));

        // The fixed damage is added after the skill rate. It is therefore not touched by defence,
        // attribute, roll or skill rate, but it is scaled by the critical, end-add and reduction
        // steps below.
        nTotalDamageValue = (long)(((float)nDamageValue * damageInfo.m_fSkillDamageRate) * 0.01f) + damageInfo.m_nFixedDamageValue;

        if (bCritical)
        {
            // A critical hit raises the running total by m_fCriticalAddDamageRate percent of
            // itself. A rate of 50 turns 1000 into 1500.
            nTotalDamageValue += (long)((float)nTotalDamageValue * (damageInfo.m_fCriticalAddDamageRate * 0.01f));
        }

        // The end-add rate also compounds on the total, after any critical bonus.
        nTotalDamageValue += (long)((float)nTotalDamageValue * (damageInfo.m_fEndAddDamageRate * 0.01f));

        // Both reduction rates add up and cut the total by that percent. A sum of 100 or more
        // makes the total 0 or negative, which the floor below turns into 1.
        nTotalDamageValue -= (long)((float)nTotalDamageValue * ((m_charStatus.m_fReduceDamageRate + m_charStatus.m_fEndReduceDamageRate) * 0.01f));

        if (BattleSceneManager.GetClass() != null)
        {
            if (BattleSceneManager.GetClass().m_battleModeType == E_BATTLE_MODE_TYPE.REAL_TIME_PVP)
            {
                // Real-time PvP keeps 30% of the result, after the roll has already been fixed at
                // 100. For example, 1403 becomes 420.
                nTotalDamageValue = (long)(nTotalDamageValue * 1.0f * 0.3f);
            }
        }

        // Every path but the tutorial one returns at least 1.
        if (nTotalDamageValue <= 0)
        {
            nTotalDamageValue = 1;
        }

        return nTotalDamageValue;
    }

    /// <summary>
    /// Main entry for a hit. Because damageInfo is passed by ref, the caller's variable keeps the
    /// skill rate raised below. bEndWorldRaid only matters for world-raid bosses, where it sets HP
    /// to 0 directly.
    /// </summary>
    public void SetDamage(ref DamageInfo damageInfo, bool bEndWorldRaid = false)
    {
        if (damageInfo == null)
        {
            return;
        }

        // Whether the hit is critical is decided before this call and read from the DamageInfo. It
        // is not rolled here.
        bool bCritical = damageInfo.m_bCriticalActive;

        // In the open field, a REAL_TIME_OTHER_NET character ignores local hits completely, with
        // no effects and no HP change.
        if (MainGameManager.GetClass().m_reqSceneType == E_SCENE_TYPE.OPEN_FIELD &&
            m_charType == E_CHAR_TYPE.REAL_TIME_OTHER_NET)
        {
            return;
        }

        // A character that is still appearing takes no hit and shows no effect.
        if (m_nowCharMotionState == E_CHAR_MOTION_STATE.APPEAR)
        {
            return;
        }

        // The skill-view scene only shows visuals: the hit effect and a flash that RestoreHitColor
        // undoes through TimerEx. HP is never changed there. This check comes before the state,
        // dodge and god-mode guards, so the flash shows even in those states.
        if (MainGameManager.GetClass().m_nowSceneType == E_SCENE_TYPE.SKILL_VIEW)
        {
            CreateHitFx(damageInfo, bCritical);
            SetHitColorPower(1.0f);
            TimerEx.GetClass().AddTimerExInfo(0.15f, 1, RestoreHitColor);
            return;
        }

        // When no BattleSceneManager exists, this state check is skipped and damage can still
        // apply.
        if (BattleSceneManager.GetClass() != null)
        {
            if (BattleSceneManager.GetClass().m_battleState != E_BATTLE_STATE.PLAY)
            {
                return;
            }
        }

        // A character in the DODGE motion takes no damage and shows no effect.
        if (m_nowCharMotionState == E_CHAR_MOTION_STATE.DODGE)
        {
            return;
        }

        if (m_bIgnoreDamageWhenOpenFieldQuestMove)
        {
            return;
        }

        // God mode blocks all damage, but only after the skill-view branch above has already run.
        if (m_bGodMod)
        {
            return;
        }

        // Objects on the EVADE layer take no damage.
        if (gameObject.layer == (int)E_GAME_LAYER.EVADE)
        {
            return;
        }

        // A character at 0 HP ignores further hits, so the death handling below runs only once per
        // death.
        if (m_charStatus.m_lNowHp <= 0)
        {
            return;
        }

        // Party members stop taking damage once the wave's boss has died, once the enemy list is
        // empty, or once the boss exists with no HP left. GetBoss returning null just skips the
        // last check.
        if (m_charType == E_CHAR_TYPE.PARTY)
        {
            if (BattleAreaManager.GetClass().GetNowMonsterWaveController().BossDie)
            {
                return;
            }

            if (CharacterManager.GetClass().m_listEnemys.Count == 0)
            {
                return;
            }

            if (CharacterManager.GetClass().GetBoss() != null)
            {
                if (CharacterManager.GetClass().GetBoss().m_charStatus.m_lNowHp <= 0)
                {
                    return;
                }
            }
        }
        else if (m_charType != E_CHAR_TYPE.PARTY)
        {
            // Non-party characters ignore hits once m_NowSelectChar has no HP left.
            if (CharacterManager.GetClass().m_NowSelectChar.m_charStatus.m_lNowHp <= 0)
            {
                return;
            }
        }

        //
        // 자동 모드 닷지 처리.
        //

        if (m_charType == E_CHAR_TYPE.PARTY)
        {
            // An auto dodge needs all of these: a party member in auto mode or open-field quest
            // auto, m_bActiveDodge, the auto-dodge item, a battle scene that is not real-time PvP,
            // and none of the listed crowd-control tokens.
            if (m_bAutoMode || CheckOpenfieldQuestAuto())
            {
                if (m_charStatus.m_bActiveDodge &&
                    MainGameManager.GetClass().HaveAutoAutoDodgeItem() &&
                    BattleSceneManager.GetClass() != null)
                {
                    if (BattleSceneManager.GetClass().m_battleModeType != E_BATTLE_MODE_TYPE.REAL_TIME_PVP)
                    {
                        if (CheckHealthState(E_CC_TOKEN_TYPE.STUN) == false &&
                            CheckHealthState(E_CC_TOKEN_TYPE.KNOCK_BACK) == false &&
                            CheckHealthState(E_CC_TOKEN_TYPE.AIRBORNE) == false &&
                            CheckHealthState(E_CC_TOKEN_TYPE.DOWN) == false &&
                            CheckHealthState(E_CC_TOKEN_TYPE.FLY_SIGN) == false &&
                            CheckHealthState(E_CC_TOKEN_TYPE.FLY_DOWN) == false &&
                            CheckHealthState(E_CC_TOKEN_TYPE.BOUNCE_WALL) == false &&
                            CheckHealthState(E_CC_TOKEN_TYPE.NO_DIE) == false)
                        {

                            // While a skill is in use, a dodge is allowed only when the current
                            // step of that skill is not a hold skill. A null skill info, or any
                            // other motion, allows it.
                            bool bCanDodge = false;

                            if (m_nowCharMotionState == E_CHAR_MOTION_STATE.UES_SKILL)
                            {
                                if (m_nowSelectSkillInfo != null)
                                {
                                    if (m_nowSelectSkillInfo.m_dtSkillInfos[m_nowSelectSkillInfo.m_nNowStep].CheckHoldSkill() == false)
                                    {
                                        bCanDodge = true;
                                    }
                                }
                                else
                                {
                                    bCanDodge = true;
                                }
                            }
                            else
                            {
                                bCanDodge = true;
                            }

                            if (bCanDodge)
                            {
                                // The dodge replaces the hit entirely. It runs away from the
                                // attacker's gameObject, and the method returns before any damage,
                                // UI or effect.
                                RunRateDodgeForAuto(damageInfo.m_charOnwer.gameObject);

                                return;
                            }
                        }
                    }
                }
            }
        }

        // Bosses keep their floating gauge hidden, since they use the boss HP bar updated further
        // down.
        if (m_hpGauageCtrl != null)
        {
            if (!m_bBoss)
            {
                m_hpGauageCtrl.gameObject.SetActive(true);
            }
        }

        //
        // 스톤 스매쉬 체크.
        //

        bool isStoneSmashScene = MainGameManager.GetClass().IsInStoneSmashScene();

        //
        // 데미지 계산.
        //
        long damageValue = 0;
        // damageValue is the base number shown, resultDamageValue is the damage applied, and
        // damageValueByOwerAdd is the bonus shown separately. The stone-smash flag read just above
        // changes both the HP step and the number shown.
        long resultDamageValue = 0;
        long damageValueByOwerAdd = 0;

        // The int overload of Random.Range excludes its maximum, so the roll is 90 to 110
        // inclusive. The same roll feeds both GetTotalDamage calls, so their difference comes only
        // from the added skill rate.
        int randomRange = UnityEngine.Random.Range(90, 111);

        damageValue = GetTotalDamage(damageInfo, bCritical, randomRange);

        // This addition lasts after the call, so reusing the same DamageInfo for another hit would
        // add m_fAddSkillDamageRate again.
        damageInfo.m_fSkillDamageRate += damageInfo.m_fAddSkillDamageRate;

        //
        // 스킬에 걸린 데미지 값을 합놈으로 부터 가져와 손님 값으로 만든다.
        //

        resultDamageValue = GetTotalDamage(damageInfo, bCritical, randomRange);

        // For example, skill rate 100 plus an added 20 turns 1000 into 1200, and this gives 200.
        // Truncation and the floor of 1 can make it 0 or negative, and it is then not shown.
        damageValueByOwerAdd = resultDamageValue - damageValue;

        // The non-real-time PvP mode keeps 60% of the applied damage. Values of 1 are skipped, so
        // the floor stays at 1. The shown damageValue is not scaled.
        if (BattleSceneManager.GetClass() != null)
        {
            if (BattleSceneManager.GetClass().m_battleModeType == E_BATTLE_MODE_TYPE.PVP)
            {
                if (resultDamageValue > 1)
                {
                    resultDamageValue = (long)(resultDamageValue * (double)0.6f);
                }
            }
        }

        // In world raids, WORLD_RAID_OTHER characters lose HP but never drop below 1 here. A boss
        // monster's HP is not lowered by hits: party damage goes to AddDamageBuffer instead, and
        // HP is set to 0 only when bEndWorldRaid is true. Non-boss monsters and other types lose
        // HP normally.
        if (MainGameManager.GetClass().m_reqSceneType == E_SCENE_TYPE.WORLD_RAID)
        {
            if (m_charType == E_CHAR_TYPE.WORLD_RAID_OTHER)
            {
                if (isStoneSmashScene == false)
                {
                    m_charStatus.m_lNowHp -= resultDamageValue;
                }

                if (m_charStatus.m_lNowHp <= 0)
                {
                    m_charStatus.m_lNowHp = 1;
                }
            }
            else if (m_charType == E_CHAR_TYPE.MONSTER)
            {
                if (bEndWorldRaid == false)
                {
                    if (m_bBoss &&
                        damageInfo.m_charOnwer != null)
                    {
                        if (damageInfo.m_charOnwer.m_charType == E_CHAR_TYPE.PARTY)
                        {
                            BattleSceneManager.GetClass().AddDamageBuffer(resultDamageValue);
                        }
                    }
                }
                else
                {
                    if (m_bBoss)
                    {
                        m_charStatus.m_lNowHp = 0;
                    }
                }

                if (m_bBoss == false)
                {
                    if (isStoneSmashScene == false)
                    {
                        m_charStatus.m_lNowHp -= resultDamageValue;
                    }
                }
            }
            else
            {
                if (isStoneSmashScene == false)
                {
                    m_charStatus.m_lNowHp -= resultDamageValue;
                }
            }
        }
        else
        {
            // Outside world raids, HP drops by the applied damage unless this is a stone-smash
            // scene. There no character loses HP from a hit.
            if (isStoneSmashScene == false)
            {
                m_charStatus.m_lNowHp -= resultDamageValue;
            }
        }

        if (isStoneSmashScene &&
            m_charType == E_CHAR_TYPE.STONE)
        {
            // For the stone, the shown number becomes whatever AddTurnDamage returns for this hit,
            // and no bonus number is shown.
            damageValue = StoneSmashSceneManager.Instance.AddTurnDamage(resultDamageValue);
            damageValueByOwerAdd = 0;
        }

        // On a monster's first hit, SetTarget(null) runs once, and m_bNeedSetFirstTarget is
        // cleared so later hits skip it.
        if (BattleSceneManager.GetClass() != null)
        {
            if (m_charType == E_CHAR_TYPE.MONSTER &&
                m_bNeedSetFirstTarget == true)
            {
                m_bNeedSetFirstTarget = false;
                SetTarget(null);
            }
        }

        m_bSetFirstHit = true;

        // With the NO_DIE token, HP is kept at 1 or more. The death branch below is then never
        // reached while the token lasts.
        if (CheckHealthState(E_CC_TOKEN_TYPE.NO_DIE))
        {
            if (m_charStatus.m_lNowHp <= 1)
            {
                m_charStatus.m_lNowHp = 1;
            }
        }

        //
        // 체크 체력 관련 설정.
        //

        if (m_charStatus.m_lNowHp <= 0)
        {
            // In test mode, party members are held at 1 HP instead of dying.
            if (MainGameManager.GetClass().m_bTestMode && m_charType == E_CHAR_TYPE.PARTY)
            {
                m_charStatus.m_lNowHp = 1;
            }
        }

        // Death handling. The attacker gets a kill, the damage owners are cleared, and any
        // character this one holds with a skill loses all its health states and is released.
        if (m_charStatus.m_lNowHp <= 0)
        {
            if (damageInfo.m_charOnwer != null)
            {
                damageInfo.m_charOnwer.AddKillCount();
            }

            ClearDamageInfoOnwer();

            if (m_charHoldSkillTarget != null)
            {
                m_charHoldSkillTarget.AllDelHealthState();
                m_charHoldSkillTarget = null;
            }

            // In the open field, a monster killed by the party reports the kill to the quest
            // manager, drops gold at its position when a GoldObjectManager exists, and sends the
            // kill to the network. When KillMonster returns true, the quest navigation is
            // refreshed and shows an alarm. A kill by OPEN_FIELD_OTHER only sets m_bAddWaveInfo.
            if (m_charType == E_CHAR_TYPE.MONSTER)
            {
                if (BattleSceneManager.GetClass().m_battleModeType == E_BATTLE_MODE_TYPE.OPEN_FIELD &&
                    damageInfo.m_charOnwer != null)
                {
                    if (damageInfo.m_charOnwer.m_charType == E_CHAR_TYPE.PARTY)
                    {
                        bool isQuestMonsterNID = MainGameManager.GetClass().GetQuestManager().KillMonster(m_charStatus.m_dtMonsterInfo.nTid);

                        if (GoldObjectManager.GetClass() != null)
                        {
                            GoldObjectManager.GetClass().AddDropPos(m_transform.position);
                        }

                        IFunNetworkManager.Instance.SendKillMonster(m_charStatus.m_dtMonsterInfo.nTid);

                        if (isQuestMonsterNID)
                        {
                            if (BattleSceneUIManager.GetClass() != null)
                            {
                                BattleSceneUIManager.GetClass().m_openFieldQuestNavigationUI.UpdateNavigationUI();

                                BattleSceneUIManager.GetClass().m_openFieldQuestNavigationUI.ShowQuestAlarmMsg(m_charStatus.m_dtMonsterInfo.nTid);
                            }
                        }
                    }
                    else if (damageInfo.m_charOnwer.m_charType == E_CHAR_TYPE.OPEN_FIELD_OTHER)
                    {
                        m_bAddWaveInfo = true;
                    }
                }
            }

            if (m_atkRangeMarkCtrl != null)
            {
                m_atkRangeMarkCtrl.ShowAtkRangeMArk(false, E_SKILL_APPLY_CHECK_TARGET_TYPE.FORWARD_RECT, 0.0f, 0.0f, 0.0f);
            }

            // Overkill damage can leave HP negative, so it is reset to 0 before the HP text and
            // the bar rate are built.
            m_charStatus.m_lNowHp = 0;

            //
            // 죽음 모션 설정.
            //

            if (BattleSceneManager.GetClass().m_battleModeType == E_BATTLE_MODE_TYPE.NORMAL ||
                BattleSceneManager.GetClass().m_battleModeType == E_BATTLE_MODE_TYPE.SINSU_RAID ||
                BattleSceneManager.GetClass().m_battleModeType == E_BATTLE_MODE_TYPE.FRIEND_RAID ||
                BattleSceneManager.GetClass().m_battleModeType == E_BATTLE_MODE_TYPE.OPEN_FIELD ||
                BattleSceneManager.GetClass().m_battleModeType == E_BATTLE_MODE_TYPE.DEFENSE_STAGE ||
                BattleSceneManager.GetClass().m_battleModeType == E_BATTLE_MODE_TYPE.INFINITI_TOWER ||
                BattleSceneManager.GetClass().m_battleModeType == E_BATTLE_MODE_TYPE.WORLD_RAID)
            {
                // For NORMAL, SINSU_RAID, FRIEND_RAID, OPEN_FIELD, DEFENSE_STAGE, INFINITI_TOWER
                // and WORLD_RAID, bosses play the DIE motion. Non-bosses still in an airborne-type
                // state go through StartDie instead.
                if (m_bBoss)
                {
                    SetMotionState(E_CHAR_MOTION_STATE.DIE);
                }
                else
                {
                    if (CheckHealthState(E_CC_TOKEN_TYPE.FLY_SIGN) ||
                        CheckHealthState(E_CC_TOKEN_TYPE.FLY_DOWN) ||
                        CheckHealthState(E_CC_TOKEN_TYPE.AIRBORNE) ||
                        CheckHealthState(E_CC_TOKEN_TYPE.BOUNCE_WALL))
                    {
                        StartDie();
                    }
                    else
                    {
                        SetMotionState(E_CHAR_MOTION_STATE.DIE);
                    }
                }

                if (m_charType == E_CHAR_TYPE.MONSTER)
                {
                    // A dead monster is removed as the target of every party character.
                    BattleAreaManager.GetClass().ClearTargetForPartyChars(this);
                }

                if (m_bBoss)
                {
                    // A boss death kills the remaining mobs of the current wave and empties both
                    // its wave list and its spawn buffer, so no further monsters are created in
                    // that wave.
                    BattleAreaManager.GetClass().GetNowMonsterWaveController().AllKillMob();
                    BattleAreaManager.GetClass().GetNowMonsterWaveController().m_listMonsterWaveInfo.Clear();
                    BattleAreaManager.GetClass().GetNowMonsterWaveController().m_listCreateBuffer.Clear();
                    BattleSceneUIManager.GetClass().ShowBossHpInfo(BossHpInfo.E_HP_TYPE.NORMAL_BOSS, false);
                }

                if (BattleSceneManager.GetClass().m_battleModeType == E_BATTLE_MODE_TYPE.SINSU_RAID)
                {

                    if (m_bBoss)
                    {
                        BattleSceneUIManager.GetClass().ShowBossHpInfo(BossHpInfo.E_HP_TYPE.SINSU, false);
                    }
                }
                else if (BattleSceneManager.GetClass().m_battleModeType == E_BATTLE_MODE_TYPE.FRIEND_RAID)
                {
                    if (m_bBoss)
                    {
                        BattleSceneUIManager.GetClass().ShowBossHpInfo(BossHpInfo.E_HP_TYPE.FRIEND_BOSS, false);
                    }
                }
                else if (BattleSceneManager.GetClass().m_battleModeType == E_BATTLE_MODE_TYPE.DEFENSE_STAGE)
                {
                    if (m_charType == E_CHAR_TYPE.DEFENSE_TARGET)
                    {
                        // In the defense stage, the death of the DEFENSE_TARGET asks the server to
                        // clear the stage as failed, and RecvClearDefenseStageFail handles the
                        // reply.
                        IFunNetworkManager.Instance.RequestClearDefenseStage(false, RecvClearDefenseStageFail);
                    }
                }
                else if (BattleSceneManager.GetClass().m_battleModeType == E_BATTLE_MODE_TYPE.INFINITI_TOWER)
                {
                    if (m_bBoss)
                    {
                        BattleSceneUIManager.GetClass().ShowBossHpInfo(BossHpInfo.E_HP_TYPE.TOWER_BOSS, false);
                    }
                }
                else if (BattleSceneManager.GetClass().m_battleModeType == E_BATTLE_MODE_TYPE.WORLD_RAID)
                {
                    if (m_bBoss)
                    {
                        BattleSceneUIManager.GetClass().ShowBossHpInfo(BossHpInfo.E_HP_TYPE.WORLD_BOSS, false);
                    }

                    if (m_charType == E_CHAR_TYPE.PARTY)
                    {
                        // In the world raid, the death of a party member sends
                        // SendAttackWorldBoss(false).
                        BattleSceneManager.GetClass().SendAttackWorldBoss(false);
                    }
                }
            }
            else
            {
                // The event defense modes and the elite dungeon use the same motion and target
                // rules as above. In the two event defense modes, the death of a DEFENSE_TARGET or
                // party member ends the battle in the DIE state.
                if (BattleSceneManager.GetClass().m_battleModeType == E_BATTLE_MODE_TYPE.EVENT_BATTLE_DEFENSE ||
                    BattleSceneManager.GetClass().m_battleModeType == E_BATTLE_MODE_TYPE.EVENT_BATTLE_MOVING_DEFENSE ||
                    BattleSceneManager.GetClass().m_battleModeType == E_BATTLE_MODE_TYPE.ELITE_DUNGEON)
                {
                    if (m_bBoss)
                    {
                        SetMotionState(E_CHAR_MOTION_STATE.DIE);
                    }
                    else
                    {
                        if (CheckHealthState(E_CC_TOKEN_TYPE.FLY_SIGN) ||
                        CheckHealthState(E_CC_TOKEN_TYPE.FLY_DOWN) ||
                        CheckHealthState(E_CC_TOKEN_TYPE.AIRBORNE) ||
                        CheckHealthState(E_CC_TOKEN_TYPE.BOUNCE_WALL))
                        {
                            StartDie();
                        }
                        else
                        {
                            SetMotionState(E_CHAR_MOTION_STATE.DIE);
                        }
                    }

                    if (m_charType == E_CHAR_TYPE.MONSTER)
                    {
                        BattleAreaManager.GetClass().ClearTargetForPartyChars(this);
                    }

                    if (BattleSceneManager.GetClass().m_battleModeType == E_BATTLE_MODE_TYPE.EVENT_BATTLE_DEFENSE)
                    {
                        // This sets DIE a second time for every character in this mode, after the
                        // boss or airborne choice made above.
                        SetMotionState(E_CHAR_MOTION_STATE.DIE);

                        if (m_charType == E_CHAR_TYPE.DEFENSE_TARGET ||
                            m_charType == E_CHAR_TYPE.PARTY)
                        {
                            BattleSceneManager.GetClass().SetBattleState(E_BATTLE_STATE.DIE);
                        }
                    }
                    else if (BattleSceneManager.GetClass().m_battleModeType == E_BATTLE_MODE_TYPE.EVENT_BATTLE_MOVING_DEFENSE)
                    {
                        if (m_bBoss)
                        {
                            BattleAreaManager.GetClass().GetNowMonsterWaveController().AllKillMob();
                            BattleAreaManager.GetClass().GetNowMonsterWaveController().m_listMonsterWaveInfo.Clear();
                            BattleAreaManager.GetClass().GetNowMonsterWaveController().m_listCreateBuffer.Clear();
                            BattleSceneUIManager.GetClass().ShowBossHpInfo(BossHpInfo.E_HP_TYPE.NORMAL_BOSS, false);
                        }

                        if (m_charType == E_CHAR_TYPE.DEFENSE_TARGET ||
                            m_charType == E_CHAR_TYPE.PARTY)
                        {
                            BattleSceneManager.GetClass().SetBattleState(E_BATTLE_STATE.DIE);
                        }
                    }
                }
                else if (BattleSceneManager.GetClass().m_battleModeType == E_BATTLE_MODE_TYPE.PVP)
                {
                    // In non-real-time PvP, the death of an ENEMY_AI sets the battle state to WIN
                    // before its DIE motion. Any other type gets no motion here.
                    if (m_charType == E_CHAR_TYPE.PARTY)
                    {
                        SetMotionState(E_CHAR_MOTION_STATE.DIE);
                    }
                    else if (m_charType == E_CHAR_TYPE.ENEMY_AI)
                    {
                        BattleSceneManager.GetClass().SetBattleState(E_BATTLE_STATE.WIN);
                        SetMotionState(E_CHAR_MOTION_STATE.DIE);
                    }
                }
                else if (BattleSceneManager.GetClass().m_battleModeType == E_BATTLE_MODE_TYPE.REAL_TIME_PVP)
                {
                    // In real-time PvP, only the master client records the result, enemy WIN and
                    // own LOSE, and sends the end sync with the enemy uid. This branch sets no
                    // death motion.
                    if (m_charType == E_CHAR_TYPE.PARTY)
                    {
                        if (RealTimeBattleManager.GetClass().m_battleUserInfoMine.m_bMaster)
                        {
                            RealTimeBattleManager.GetClass().m_battleUserInfoEnemy.m_pvpResult = E_PVP_RESULT.WIN;
                            RealTimeBattleManager.GetClass().m_battleUserInfoMine.m_pvpResult = E_PVP_RESULT.LOSE;
                            IFunNetworkManager.Instance.SendSyncPvpEnd(RealTimeBattleManager.GetClass().m_battleUserInfoEnemy.m_userInfo.User.uid);
                        }
                    }
                }
            }
        }
        else
        {
            // The character survived. Without NO_DIE, a hit during the first 80% of an AIRBORNE
            // motion, or at any time during BOUNCE_WALL, launches it again. At a play rate of
            // exactly 0, or above 0.8, no new launch is made.
            if (CheckHealthState(E_CC_TOKEN_TYPE.NO_DIE) == false)
            {
                if (m_nowCharMotionState == E_CHAR_MOTION_STATE.AIRBORNE)
                {
                    if (m_nowMotionStateInfo.m_fNowTotalPlayRate <= 0.8f &&
                        m_nowMotionStateInfo.m_fNowTotalPlayRate > 0.0f)
                    {
                        // The new AIRBORNE state takes its lifetime of 999 and its launch values
                        // from the m_fTest fields.
                        HealthStateInfo _healthStateInfo = new HealthStateInfo();

                        _healthStateInfo.m_fLifeTime = 999f;
                        _healthStateInfo.m_fAirboneMiddleStepPlayTime = m_fTestAirbonePlayTime;
                        _healthStateInfo.m_fKnockBackLenght = m_fTestAirboneLenght;
                        _healthStateInfo.m_fAirboneHight = m_fTestAirboneHight;
                        _healthStateInfo.m_healthState = E_CC_TOKEN_TYPE.AIRBORNE;

                        // The attacker's forward is flattened onto the XZ plane. A forward that
                        // points straight up or down becomes a zero vector after Unity's
                        // Normalize.
                        Vector3 vDir = new Vector3(damageInfo.m_posBaseForwardX, damageInfo.m_posBaseForwardY, damageInfo.m_posBaseForwardZ);
                        vDir.y = 0.0f;
                        vDir.Normalize();

                        _healthStateInfo.m_KnockBackDirectionX = vDir.x;
                        _healthStateInfo.m_KnockBackDirectionY = vDir.y;
                        _healthStateInfo.m_KnockBackDirectionZ = vDir.z;

                        _healthStateInfo.m_fSpeed = m_fTestAirboneMoveSpeed;

                        AddHealthState(_healthStateInfo);
                    }
                }
                else if (m_nowCharMotionState == E_CHAR_MOTION_STATE.BOUNCE_WALL)
                {
                    HealthStateInfo _healthStateInfo = new HealthStateInfo();

                    _healthStateInfo.m_fLifeTime = 999f;
                    _healthStateInfo.m_fAirboneMiddleStepPlayTime = m_fTestAirbonePlayTime;
                    _healthStateInfo.m_fKnockBackLenght = m_fTestAirboneLenght;
                    _healthStateInfo.m_fAirboneHight = m_fTestAirboneHight;
                    _healthStateInfo.m_healthState = E_CC_TOKEN_TYPE.AIRBORNE;

                    Vector3 vDir = new Vector3(damageInfo.m_posBaseForwardX, damageInfo.m_posBaseForwardY, damageInfo.m_posBaseForwardZ);
                    vDir.y = 0.0f;
                    vDir.Normalize();

                    _healthStateInfo.m_KnockBackDirectionX = vDir.x;
                    _healthStateInfo.m_KnockBackDirectionY = vDir.y;
                    _healthStateInfo.m_KnockBackDirectionZ = vDir.z;

                    _healthStateInfo.m_fSpeed = m_fTestAirboneMoveSpeed;

                    AddHealthState(_healthStateInfo);
                }
                else
                {
                    // 무슨일이 있어도 슈퍼아머 부분은 예외처리.
                    if (m_bNowSuperArmour == false &&
                        m_nowCharMotionState != E_CHAR_MOTION_STATE.AIRBORNE &&
                        m_nowCharMotionState != E_CHAR_MOTION_STATE.KNOCKBACK &&
                        m_nowCharMotionState != E_CHAR_MOTION_STATE.FLYING_KNOCKBACK &&
                        m_nowCharMotionState != E_CHAR_MOTION_STATE.BOUNCE_WALL &&
                        m_nowCharMotionState != E_CHAR_MOTION_STATE.DOWN &&
                        m_nowCharMotionState != E_CHAR_MOTION_STATE.DRAG &&
                        m_nowCharMotionState != E_CHAR_MOTION_STATE.STUN &&
                        m_nowCharMotionState != E_CHAR_MOTION_STATE.FALL_DOWN)
                    {
                        // A hit motion plays unless the current AI sub step has super armour or
                        // the mode is PvP. The character still turns toward the hit below, unless
                        // it is a boss.
                        bool bHitMotion = true;

                        if (m_aiController != null)
                        {
                            if (m_aiController.m_NowAiInfo != null)
                            {
                                if (m_aiController.m_NowAiInfo.m_nowAiSubInfo != null)
                                {
                                    if (m_aiController.m_NowAiInfo.m_nowAiSubInfo.m_bSuperArmour == true)
                                    {
                                        bHitMotion = false;
                                    }
                                }
                            }
                        }

                        if (BattleSceneManager.GetClass() != null)
                        {
                            if (BattleSceneManager.GetClass().m_battleModeType == E_BATTLE_MODE_TYPE.PVP)
                            {
                                // PVP때는 히트 모션 처리 하지 않기로 합의함.
                                bHitMotion = false;
                            }
                        }

                        if (bHitMotion)
                        {
                            SetMotionState(E_CHAR_MOTION_STATE.HIT);
                        }

                        if (m_bBoss == false)
                        {
                            // m_posBase holds the position the hit came from. setLookPosSlerp
                            // turns non-boss characters toward it.
                            Vector3 vHitPos = new Vector3(damageInfo.m_posBaseX, damageInfo.m_posBaseY, damageInfo.m_posBaseZ);

                            setLookPosSlerp(vHitPos);
                        }
                    }
                }
            }

            //
            // 몬스터가 맞았을때 쉬고 있으면 바쁘게 움직이도록 플래그 설정.
            //

            if (m_charType == E_CHAR_TYPE.ENEMY_AI)
            {
                // m_aiController is used here with no null check, so every ENEMY_AI that survives
                // a hit needs one.
                if (m_aiController.m_NowAiInfo != null)
                {
                    m_aiController.m_NowAiInfo.SetAiRandomModeState(E_AI_RANDOM_MODE_STATE.HIT_AI, true);
                }
            }
        }

        //
        // UI 갱신.
        //

        string strHp = UtilityEx.SetCountComma(m_charStatus.m_lNowHp);
        string strMaxHp = UtilityEx.SetCountComma(m_charStatus.m_lMaxHp);

        // The "now / max" HP text is built with comma grouping and is updated only for party
        // members. FRIEND_RAID and DEFENSE_STAGE write to slot m_nCharListIndex, the other listed
        // modes to slot 0. Modes not listed get no update.
        if (BattleSceneManager.GetClass() != null)
        {
            switch (BattleSceneManager.GetClass().m_battleModeType)
            {
                case E_BATTLE_MODE_TYPE.NORMAL:
                    if (m_charType == E_CHAR_TYPE.PARTY)
                    {
                        BattleSceneUIManager.GetClass().SetCharHpInfo(0, strHp + " / " + strMaxHp);
                    }
                    break;
                case E_BATTLE_MODE_TYPE.SINSU_RAID:
                    if (m_charType == E_CHAR_TYPE.PARTY)
                    {
                        BattleSceneUIManager.GetClass().SetCharHpInfo(0, strHp + " / " + strMaxHp);
                    }
                    break;
                case E_BATTLE_MODE_TYPE.PVP:
                    if (m_charType == E_CHAR_TYPE.PARTY)
                    {
                        BattleSceneUIManager.GetClass().SetCharHpInfo(0, strHp + " / " + strMaxHp);
                    }
                    break;
                case E_BATTLE_MODE_TYPE.REAL_TIME_PVP:
                    if (m_charType == E_CHAR_TYPE.PARTY)
                    {
                        BattleSceneUIManager.GetClass().SetCharHpInfo(0, strHp + " / " + strMaxHp);
                    }
                    break;
                case E_BATTLE_MODE_TYPE.FRIEND_RAID:
                    if (m_charType == E_CHAR_TYPE.PARTY)
                    {
                        BattleSceneUIManager.GetClass().SetCharHpInfo(m_nCharListIndex, strHp + " / " + strMaxHp);
                    }
                    break;
                case E_BATTLE_MODE_TYPE.OPEN_FIELD:
                    if (m_charType == E_CHAR_TYPE.PARTY)
                    {
                        BattleSceneUIManager.GetClass().SetCharHpInfo(0, strHp + " / " + strMaxHp);
                    }
                    break;
                case E_BATTLE_MODE_TYPE.DEFENSE_STAGE:
                    if (m_charType == E_CHAR_TYPE.PARTY)
                    {
                        BattleSceneUIManager.GetClass().SetCharHpInfo(m_nCharListIndex, strHp + " / " + strMaxHp);
                    }
                    break;
                case E_BATTLE_MODE_TYPE.EVENT_BATTLE_DEFENSE:
                    if (m_charType == E_CHAR_TYPE.PARTY)
                    {
                        BattleSceneUIManager.GetClass().SetCharHpInfo(0, strHp + " / " + strMaxHp);
                    }
                    break;
                case E_BATTLE_MODE_TYPE.EVENT_BATTLE_MOVING_DEFENSE:
                    if (m_charType == E_CHAR_TYPE.PARTY)
                    {
                        BattleSceneUIManager.GetClass().SetCharHpInfo(0, strHp + " / " + strMaxHp);
                    }
                    break;
                case E_BATTLE_MODE_TYPE.INFINITI_TOWER:
                    if (m_charType == E_CHAR_TYPE.PARTY)
                    {
                        BattleSceneUIManager.GetClass().SetCharHpInfo(0, strHp + " / " + strMaxHp);
                    }
                    break;
                case E_BATTLE_MODE_TYPE.WORLD_RAID:
                    if (m_charType == E_CHAR_TYPE.PARTY)
                    {
                        BattleSceneUIManager.GetClass().SetCharHpInfo(0, strHp + " / " + strMaxHp);
                    }
                    break;
            }
        }

        if (m_bBoss)
        {
            // The boss bar rate is HP over max HP, computed in double and clamped to 1 above.
            // Modes with no branch here get no bar update.
            float fBossHpRate = (float)((double)m_charStatus.m_lNowHp / (double)m_charStatus.m_lMaxHp);

            if (fBossHpRate >= 1)
            {
                fBossHpRate = 1;
            }

            if (BattleSceneManager.GetClass().m_battleModeType == E_BATTLE_MODE_TYPE.SINSU_RAID)
            {
                BattleSceneUIManager.GetClass().SetBossHpRate(BossHpInfo.E_HP_TYPE.SINSU, fBossHpRate);
            }
            else if (BattleSceneManager.GetClass().m_battleModeType == E_BATTLE_MODE_TYPE.NORMAL)
            {
                BattleSceneUIManager.GetClass().SetBossHpRate(BossHpInfo.E_HP_TYPE.NORMAL_BOSS, fBossHpRate);
            }
            else if (BattleSceneManager.GetClass().m_battleModeType == E_BATTLE_MODE_TYPE.FRIEND_RAID)
            {
                BattleSceneUIManager.GetClass().SetBossHpRate(BossHpInfo.E_HP_TYPE.FRIEND_BOSS, fBossHpRate);
            }
            else if (BattleSceneManager.GetClass().m_battleModeType == E_BATTLE_MODE_TYPE.DEFENSE_STAGE)
            {
                BattleSceneUIManager.GetClass().SetBossHpRate(BossHpInfo.E_HP_TYPE.DEFENS_BOSS, fBossHpRate);
            }
            else if (BattleSceneManager.GetClass().m_battleModeType == E_BATTLE_MODE_TYPE.INFINITI_TOWER)
            {
                BattleSceneUIManager.GetClass().SetBossHpRate(BossHpInfo.E_HP_TYPE.TOWER_BOSS, fBossHpRate);
            }
            else if (BattleSceneManager.GetClass().m_battleModeType == E_BATTLE_MODE_TYPE.WORLD_RAID)
            {
                // float keeps only about seven digits. HP 99,999,999 of 100,000,000 gives
                // 0.99999999, which rounds to 1.0f. The rate is then forced to 0.9999 so that a
                // damaged boss never shows a full bar. Only hits from the party update this bar.
                if (damageInfo.m_charOnwer.m_charType == E_CHAR_TYPE.PARTY)
                {
                    if (fBossHpRate >= 1)
                    {
                        if (m_charStatus.m_lNowHp != m_charStatus.m_lMaxHp)
                        {
                            fBossHpRate = 0.9999f;
                        }
                    }

                    BattleSceneUIManager.GetClass().SetBossHpRate(BossHpInfo.E_HP_TYPE.WORLD_BOSS, fBossHpRate);
                }
            }
        }

        //
        //  데미지 폰트 출력.
        //

        Vector3 vDamageFontPos = m_transform.position;

        // The damage number goes at the m_damageFontPos bone when one is linked. Otherwise it goes
        // 0.5 above the top of the capsule, which is fetched once and then cached.
        if (m_capsuleCollider == null)
        {
            m_capsuleCollider = gameObject.GetComponent<CapsuleCollider>();
        }

        if (m_boneLinks == null)
        {
            //데미지 폰트 목위에 출력하도록.
            vDamageFontPos.y += m_capsuleCollider.height + 0.5f;
        }
        else if (m_boneLinks.m_damageFontPos == null)
        {
            //데미지 폰트 목위에 출력하도록.
            vDamageFontPos.y += m_capsuleCollider.height + 0.5f;
        }
        else
        {
            //목 본의 위치로 출력하도록.
            vDamageFontPos = m_boneLinks.m_damageFontPos.position;
        }

        // For a world-raid boss, the number moves from its centre toward the attacker by 0.8 of
        // the controller radius and rises to half the capsule height. The direction is normalized
        // in 3D, and its y part is kept.
        if (MainGameManager.GetClass().m_reqSceneType == E_SCENE_TYPE.WORLD_RAID)
        {
            if (m_bBoss)
            {
                vDamageFontPos = m_transform.position;

                Vector3 vTargetXZ = Vector3.Normalize(damageInfo.m_charOnwer.transform.position - vDamageFontPos);

                vDamageFontPos += vTargetXZ * m_characterConteroller.radius * 0.8f;

                vDamageFontPos.y += m_capsuleCollider.height * 0.5f;
            }
        }

        // damageValue, the base number or the stone-smash turn value, is shown. The last argument
        // differs only by whether the target is a party member.
        if (m_charType == E_CHAR_TYPE.PARTY)
        {
            DamageTextGenerator.GetClass().ShowDamageBoard(vDamageFontPos, damageValue, bCritical, false);
        }
        else
        {
            DamageTextGenerator.GetClass().ShowDamageBoard(vDamageFontPos, damageValue, bCritical, true);
        }

        // The bonus from the added skill rate appears as a second number, and only when it is
        // positive.
        if (damageValueByOwerAdd > 0)
        {
            DamageTextGenerator.GetClass().ShowAddDamageBoard(vDamageFontPos, damageValueByOwerAdd);
        }

        SetHpGauage();

        // A boss that just died skips the hit flash. Every other target flashes on each hit that
        // reaches this point, including a killing hit.
        if (m_bBoss)
        {
            if (m_charStatus.m_lNowHp > 0)
            {
                SetHitColorPower(1.0f);
                TimerEx.GetClass().AddTimerExInfo(0.15f, 1, RestoreHitColor);
            }
        }
        else
        {
            SetHitColorPower(1.0f);
            TimerEx.GetClass().AddTimerExInfo(0.15f, 1, RestoreHitColor);
        }

        CreateHitFx(damageInfo, bCritical);

        // In real-time PvP, a party member's HP after the hit is sent with the local user's uid.
        if (BattleSceneManager.GetClass() != null)
        {
            if (BattleSceneManager.GetClass().m_battleModeType == E_BATTLE_MODE_TYPE.REAL_TIME_PVP)
            {
                if (m_charType == E_CHAR_TYPE.PARTY)
                {
                    RealTimeBattleManager.GetClass().SendDataHpInfo(RealTimeBattleManager.GetClass().m_battleUserInfoMine.m_userInfo.User.uid, m_charStatus.m_lNowHp);
                }
            }
        }

        // This runs for every hit that gets past the guards, whether the target died or not.
        AddCheckCountForSubSuperArmour();

        //
        // 돌아다니지 않는 잡몹에 대한 예외 처리.
        // 누적된 조건 지랄 개판...
        //

        if (BattleSceneManager.GetClass() != null)
        {
            // An open-field monster whose current AI sub step is CHECK_SKILL_DELAY has m_bEndAi
            // set when hit, so that step is marked as ended.
            if (BattleSceneManager.GetClass().m_battleModeType == E_BATTLE_MODE_TYPE.OPEN_FIELD)
            {
                if (m_charType == E_CHAR_TYPE.MONSTER)
                {
                    if (m_aiController != null)
                    {
                        if (m_aiController.m_NowAiInfo != null)
                        {
                            if (m_aiController.m_NowAiInfo.m_nowAiSubInfo != null)
                            {
                                if (m_aiController.m_NowAiInfo.m_nowAiSubInfo.m_aiType == E_AI_TYPE.CHECK_SKILL_DELAY)
                                {
                                    m_aiController.m_NowAiInfo.m_nowAiSubInfo.m_bEndAi = true;
                                }
                            }
                        }
                    }
                }
            }
        }
    }
}
