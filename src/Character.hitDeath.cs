/*
 * Handles the hit and death side of a battle character: it builds outgoing damage records, shows
 * incoming hits, tracks HP on the gauge, and runs revival and death. MakeDamageInfo fills a
 * DamageInfo from the current skill step and the character's stats, and rolls the critical.
 * SetDamageForRealTimeSelf takes one of these records and shows the damage text. It then refreshes
 * the gauge through SetHpGauage, flashes the meshes through SetHitColorPower, has TimerEx call
 * RestoreHitColor, and finally calls CreateHitFx. StartDie or StartDieBase begin a death. EndDie
 * finishes it only once, guarded by m_bDestory, which RunRevival clears again.
 */
using the_nine_define;

using UnityEngine;
using System.Collections.Generic;

using the_nine_messages;
using the_nine_messages_game;

using the_nine_messages_result;

using System;

using the_nine_messages_game_town;

using ICSharpCode.SharpZipLib;
using ICSharpCode.SharpZipLib.BZip2;
using ICSharpCode.SharpZipLib.Core;
using ICSharpCode.SharpZipLib.GZip;
using ICSharpCode.SharpZipLib.Tar;
using ICSharpCode.SharpZipLib.Zip;
using ICSharpCode.SharpZipLib.Zip.Compression;
using ICSharpCode.SharpZipLib.Zip.Compression.Streams;


using JsonFx.Json;

public partial class Character : MonoBehaviour
{
    /// <summary>
    /// Chooses and starts the effect for one incoming hit. Outside test mode, the local graphics
    /// setting m_nHitFxState can route a hit to a light path: init the effect, play only its sound,
    /// and return without spawning anything. Otherwise the normal or critical table, indexed by
    /// m_hitFxType, spawns a visual effect. Only null and empty tables are screened, so the index
    /// must lie inside the table.
    /// </summary>
    private void CreateHitFx(DamageInfo damageInfo, bool bCritical)
    {
        if(MainGameManager.GetClass().m_bTestMode == false)
        {
            bool bCheckFx = false;

            // State 0 takes the sound-only path unless the owner is involved. Example: a monster
            // hitting a party AI gives bCheckFx true, so only the sound plays. A hit from or on
            // the OWNER keeps the full effect. A null attacker also counts as not the owner.
            if (MainGameManager.GetClass().m_nineLocalUserInfo.m_grapicStateInfo.m_nHitFxState == 0)
            {
                if (damageInfo.m_charOnwer != null)
                {
                    if ((damageInfo.m_charOnwer.m_charType == E_CHAR_TYPE.OWNER) || (m_charType == E_CHAR_TYPE.OWNER))
                    {
                        bCheckFx = false;
                    }
                    else
                    {
                        bCheckFx = true;
                    }
                }
                else
                {
                    bCheckFx = true;
                }
            }
            else if (MainGameManager.GetClass().m_nineLocalUserInfo.m_grapicStateInfo.m_nHitFxState == 1)
            {
                // State 1 makes every hit sound-only. Any other state value leaves bCheckFx false,
                // so the full visual path below runs.
                bCheckFx = true;
            }


            if (bCheckFx)
            {
                if (m_hitFxDatas != null)
                {
                    if (m_hitFxDatas.Length > 0)
                    {
                        if (m_hitFxDatas[(int)damageInfo.m_hitFxType] != null)
                        {
                            m_hitFxDatas[(int)damageInfo.m_hitFxType].InitEffectData(this);
                            m_hitFxDatas[(int)damageInfo.m_hitFxType].PlayFxSound();
                        }
                    }
                }

                // Returning here keeps the light path from also spawning the visual effect. In
                // test mode this block is skipped, so hits always spawn the visual effect.
                return;
            }
        }

        if(bCritical == false)        
        {
            if (m_hitFxDatas != null)
            {
                if (m_hitFxDatas.Length > 0)
                {
                    if (m_hitFxDatas[(int)damageInfo.m_hitFxType] != null)
                    {
                        m_hitFxDatas[(int)damageInfo.m_hitFxType].InitEffectData(this);


                        // The effect spawns at the root transform if one is set. Otherwise it
                        // spawns at the pivot raised by half the CharacterController height; a
                        // height of 2 puts it 1 unit up. That fallback needs
                        // m_characterConteroller to be set.
                        Vector3 fxPosition = Vector3.zero;
                        if(m_transformForRoot != null)
                        {
                            fxPosition = m_transformForRoot.position;
                        }
                        else
                        {
                            fxPosition = m_transform.position;
                            fxPosition.y += m_characterConteroller.height * 0.5f;
                        }

                        m_hitFxDatas[(int)damageInfo.m_hitFxType].StartCreateEffect(fxPosition);
                    }
                }
            }
        }
        else
        {
            // Critical hits use their own table with the same index. When that slot is empty
            // nothing is spawned; there is no fallback to the normal table.
            if (m_hitFxDatasForCritical != null)
            {
                if (m_hitFxDatasForCritical.Length > 0)
                {
                    if (m_hitFxDatasForCritical[(int)damageInfo.m_hitFxType] != null)
                    {
                        m_hitFxDatasForCritical[(int)damageInfo.m_hitFxType].InitEffectData(this);


                        Vector3 fxPosition = Vector3.zero;
                        if (m_transformForRoot != null)
                        {
                            fxPosition = m_transformForRoot.position;
                        }
                        else
                        {
                            fxPosition = m_transform.position;
                            fxPosition.y += m_characterConteroller.height * 0.5f;
                        }

                        m_hitFxDatasForCritical[(int)damageInfo.m_hitFxType].StartCreateEffect(fxPosition);
                    }
                }
            }
        }
    }

    /// <summary>
    /// Shows a hit that has already been resolved; HP is not changed here, and the gauge simply
    /// shows the current m_lNowHp. The damage is computed twice with the same random roll, once
    /// before and once after adding m_fAddSkillDamageRate to the skill rate. The difference between
    /// the two is the bonus from that extra rate alone. The passed damageInfo is changed, so
    /// calling this twice with the same object adds the extra rate twice.
    /// </summary>
    public void SetDamageForRealTimeSelf(DamageInfo damageInfo)
    {
        bool bCriticalProc = damageInfo.m_bCriticalActive;

        long lBeforeDamage = 0;
        long lAfterDamage = 0;
        long lAddDamage = 0;

        // The integer Range excludes its maximum, so the roll is 90 to 110. Using one roll for
        // both totals keeps randomness out of their difference.
        int nRandomAttack = UnityEngine.Random.Range(90, 111);

        lBeforeDamage = GetTotalDamage(damageInfo, bCriticalProc, nRandomAttack);

        damageInfo.m_fSkillDamageRate += damageInfo.m_fAddSkillDamageRate;

        lAfterDamage = GetTotalDamage(damageInfo, bCriticalProc, nRandomAttack);

        // Example: 1000 before and 1200 after gives an extra board showing 200.
        lAddDamage = lAfterDamage - lBeforeDamage;


        if((BattleSceneManager.GetClass() != null) && (BattleSceneManager.GetClass().m_battleModeType == E_BATTLE_MODE_TYPE.PVP))
        {
            lAfterDamage = (long)(lAfterDamage * 0.6f);
        }


        Vector3 nowPosition = m_transform.position;

        // The collider is fetched lazily because the fallback text height below needs it.
        if (m_capsuleCollider == null)
        {
            m_capsuleCollider = this.gameObject.GetComponent<CapsuleCollider>();
        }

        // The text anchor is the bone link m_damageFontPos when present. Otherwise it is the
        // collider height plus 0.5 above the pivot; a height of 1.8 gives 2.3.
        // GetDamagefontPosition uses the same rule.
        if (m_boneLinks == null)
        {
            nowPosition.y += m_capsuleCollider.height + 0.5f;
        }
        else if (m_boneLinks.m_damageFontPos == null)
        {
            nowPosition.y += m_capsuleCollider.height + 0.5f;
        }
        else
        {
            nowPosition = m_boneLinks.m_damageFontPos.position;
        }

        // The board gets the pre-bonus damage and the critical flag. Its last argument is false
        // for the owner and true for every other character.
        if (m_charType == E_CHAR_TYPE.OWNER)
        {
            DamageTextGenerator.GetClass().ShowDamageBoard(nowPosition, lBeforeDamage, bCriticalProc, false);
        }
        else
        {
            DamageTextGenerator.GetClass().ShowDamageBoard(nowPosition, lBeforeDamage, bCriticalProc, true);
        }

        // The extra board appears only for a positive bonus; zero or a negative bonus shows
        // nothing more.
        if (lAddDamage > 0)
        {
            DamageTextGenerator.GetClass().ShowAddDamageBoard(nowPosition, lAddDamage);
        }

        SetHpGauage();

        // The flash starts at full power, and TimerEx calls RestoreHitColor after 0.15 seconds to
        // set it back to 0.
        SetHitColorPower(1.0f);

        TimerEx.GetClass().AddTimerExInfo(0.15f, 1, RestoreHitColor, false);
        // The effect uses the same critical flag as the damage board, so the critical table
        // matches the critical text.
        CreateHitFx(damageInfo, bCriticalProc);
    }

    /// <summary>
    /// Returns the damage text anchor by the same rule as SetDamageForRealTimeSelf, and fills
    /// m_capsuleCollider lazily on the way.
    /// </summary>
    public Vector3 GetDamagefontPosition()
    {
        Vector3 nowPosition = m_transform.position;

        if (m_capsuleCollider == null)
        {
            m_capsuleCollider = this.gameObject.GetComponent<CapsuleCollider>();
        }

        if (m_boneLinks == null)
        {
            nowPosition.y += m_capsuleCollider.height + 0.5f;
        }
        else if (m_boneLinks.m_damageFontPos == null)
        {
            nowPosition.y += m_capsuleCollider.height + 0.5f;
        }
        else
        {
            nowPosition = m_boneLinks.m_damageFontPos.position;
        }

        return nowPosition;
    }

    public void RestartAni()
	{
		m_aniMotionCtrl.StartAnimation();
	}

    /// <summary>
    /// Builds the outgoing damage for attack nAtkIndex of the skill's current step, m_nNowStep. The
    /// step gives the hit effect, attribute, skill rate, fixed damage, stiffen time and tid. The
    /// character's stats and skill ability values add the attribute, critical and end rates. The
    /// attacker's position and facing are copied in at this moment. The critical is decided here,
    /// so every later reader of this record sees the same outcome.
    /// </summary>
    public DamageInfo MakeDamageInfo(CharStatusSkillInfo skillInfo, int nAtkIndex)
    {
        DamageInfo damageInfo = new DamageInfo();

        damageInfo.m_charOnwer = this;
        damageInfo.m_hitFxType = skillInfo.m_dtSkillInfos[skillInfo.m_nNowStep].m_hitFxType;

        damageInfo.m_attrivuteType = skillInfo.m_dtSkillInfos[skillInfo.m_nNowStep].m_attType;

        damageInfo.m_nAtk = m_charStatus.m_nCha_Atk;

        switch (damageInfo.m_attrivuteType)
        {
            // For an attribute of NONE, the attribute comes from the weapon equipped in the local
            // account's inventory, as long as m_charInfo exists. FIRE and WATER then set their
            // matching effect and rate. DARK maps to the THUNDER effect, the thunder stat and
            // THUNDERSTATE. Any other weapon attribute only overwrites the attribute type and
            // leaves the rate and effect untouched.
            case E_ATTRIBUTE_TYPE.NONE:
                {
                    if (m_charInfo != null)
                    {
                        PbufAccountInven attributeInven = MainGameManager.GetClass().NetUserInfoMine.Inven;
                        E_ATTRIBUTE_TYPE attributeType = attributeInven.GetEquipItemAttributeType(m_charInfo, E_EQUIP_TYPE.WEAPON);

                        damageInfo.m_attrivuteType = attributeType;

                        if (attributeType == E_ATTRIBUTE_TYPE.FIRE)
                        {
                            damageInfo.m_hitFxType = E_HIT_FX_TYPE.FIRE;

                            damageInfo.m_fAttributeAtkRate = m_charStatus.m_fCha_FireAtkAddRate;

                            damageInfo.m_fAttributeAtkRate += skillInfo.GetSkillAbilityStateInfoValue(skillInfo.m_nNowStep, E_ABILITY_TYPE.FIRESTATE);
                            damageInfo.m_fAttributeAtkRate += skillInfo.GetSkillAbilityStateInfoValue(skillInfo.m_nNowStep, E_ABILITY_TYPE.ALLATT1);
                        }
                        else if (attributeType == E_ATTRIBUTE_TYPE.WATER)
                        {
                            damageInfo.m_hitFxType = E_HIT_FX_TYPE.WATER;

                            damageInfo.m_fAttributeAtkRate = m_charStatus.m_fCha_WaterAtkAddRate;

                            damageInfo.m_fAttributeAtkRate += skillInfo.GetSkillAbilityStateInfoValue(skillInfo.m_nNowStep, E_ABILITY_TYPE.WATERSTATE);
                            damageInfo.m_fAttributeAtkRate += skillInfo.GetSkillAbilityStateInfoValue(skillInfo.m_nNowStep, E_ABILITY_TYPE.ALLATT1);
                        }
                        else if (attributeType == E_ATTRIBUTE_TYPE.DARK)
                        {
                            damageInfo.m_hitFxType = E_HIT_FX_TYPE.THUNDER;

                            damageInfo.m_fAttributeAtkRate = m_charStatus.m_fCha_ThunderAtkAddRate;

                            damageInfo.m_fAttributeAtkRate += skillInfo.GetSkillAbilityStateInfoValue(skillInfo.m_nNowStep, E_ABILITY_TYPE.THUNDERSTATE);
                            damageInfo.m_fAttributeAtkRate += skillInfo.GetSkillAbilityStateInfoValue(skillInfo.m_nNowStep, E_ABILITY_TYPE.ALLATT1);
                        }
                    }
                }
                break;

            // For an explicit attribute, the rate is the character's add rate for that element,
            // plus the skill's element ability value, plus ALLATT1. The hit effect from the step
            // is kept.
            case E_ATTRIBUTE_TYPE.FIRE:
                {
                    damageInfo.m_fAttributeAtkRate = m_charStatus.m_fCha_FireAtkAddRate;

                    damageInfo.m_fAttributeAtkRate += skillInfo.GetSkillAbilityStateInfoValue(skillInfo.m_nNowStep, E_ABILITY_TYPE.FIRESTATE);
                    damageInfo.m_fAttributeAtkRate += skillInfo.GetSkillAbilityStateInfoValue(skillInfo.m_nNowStep, E_ABILITY_TYPE.ALLATT1);
                }
                break;
            case E_ATTRIBUTE_TYPE.WATER:
                {
                    damageInfo.m_fAttributeAtkRate = m_charStatus.m_fCha_WaterAtkAddRate;

                    damageInfo.m_fAttributeAtkRate += skillInfo.GetSkillAbilityStateInfoValue(skillInfo.m_nNowStep, E_ABILITY_TYPE.WATERSTATE);
                    damageInfo.m_fAttributeAtkRate += skillInfo.GetSkillAbilityStateInfoValue(skillInfo.m_nNowStep, E_ABILITY_TYPE.ALLATT1);
                }
                break;
            case E_ATTRIBUTE_TYPE.DARK:
                {
                    damageInfo.m_fAttributeAtkRate = m_charStatus.m_fCha_ThunderAtkAddRate;

                    damageInfo.m_fAttributeAtkRate += skillInfo.GetSkillAbilityStateInfoValue(skillInfo.m_nNowStep, E_ABILITY_TYPE.THUNDERSTATE);
                    damageInfo.m_fAttributeAtkRate += skillInfo.GetSkillAbilityStateInfoValue(skillInfo.m_nNowStep, E_ABILITY_TYPE.ALLATT1);
                }
                break;
        }

        // The skill rate is the step's rate for this attack index, plus the character's flat add
        // rate, plus the ALLATTPERCENT ability value.
        damageInfo.m_fSkillDamageRate = skillInfo.m_dtSkillInfos[skillInfo.m_nNowStep].GetdamageValueRates(nAtkIndex) + m_charStatus.m_fAddSkillDamageRate
            + skillInfo.GetSkillAbilityStateInfoValue(skillInfo.m_nNowStep, E_ABILITY_TYPE.ALLATTPERCENT);

        damageInfo.m_nFixedDamageValue = skillInfo.m_dtSkillInfos[skillInfo.m_nNowStep].GetfixedDamageValues(nAtkIndex);

        // The critical chance is compared below with a roll of 1 to 10000, so it works on a 10000
        // scale: 2500 means 25%. The cast to int drops any fraction.
        damageInfo.m_fCriticalRate = m_charStatus.m_fCha_Critical + skillInfo.GetSkillAbilityStateInfoValue(skillInfo.m_nNowStep, E_ABILITY_TYPE.CRICRIT);
        damageInfo.m_fCriticalAddDamageRate = m_charStatus.m_fCha_CriticalDamage + skillInfo.GetSkillAbilityStateInfoValue(skillInfo.m_nNowStep, E_ABILITY_TYPE.CRICHT);

		damageInfo.m_fEndAddDamageRate = m_charStatus.m_fEndAddDamageRate;

        // The HEART_ADD buff value is multiplied by 100 before it joins the end rate, so 0.1 adds
        // 10.
        float fTempAddHeart = this.GetSystemBuffActvieValue(E_SYSTEM_BUFF_TYPE.HEART_ADD);
        if (fTempAddHeart != 0)
        {
            damageInfo.m_fEndAddDamageRate += fTempAddHeart * 100.0f;
        }

        // PVP adds PVPDAMAGE, and the three raid modes add RAIDDAMAGE. Other modes, or a missing
        // battle scene manager, add nothing.
        if ((BattleSceneManager.GetClass() != null))
        {
            if ((BattleSceneManager.GetClass().m_battleModeType == E_BATTLE_MODE_TYPE.PVP))
            {
                damageInfo.m_fEndAddDamageRate += skillInfo.GetSkillAbilityStateInfoValue(skillInfo.m_nNowStep, E_ABILITY_TYPE.PVPDAMAGE);
            }
            else if ((BattleSceneManager.GetClass().m_battleModeType == E_BATTLE_MODE_TYPE.FRIEND_RAID) ||
                (BattleSceneManager.GetClass().m_battleModeType == E_BATTLE_MODE_TYPE.SINSU_RAID) ||
                (BattleSceneManager.GetClass().m_battleModeType == E_BATTLE_MODE_TYPE.WORLD_RAID))
            {
                damageInfo.m_fEndAddDamageRate += skillInfo.GetSkillAbilityStateInfoValue(skillInfo.m_nNowStep, E_ABILITY_TYPE.RAIDDAMAGE);
            }
        }

        // Position and forward are copied as plain floats, so the record keeps where the attacker
        // stood when it was made.
        damageInfo.m_posBaseX = m_transform.position.x;
        damageInfo.m_posBaseY = m_transform.position.y;
        damageInfo.m_posBaseZ = m_transform.position.z;

        damageInfo.m_posBaseForwardX = m_transform.forward.x;
        damageInfo.m_posBaseForwardY = m_transform.forward.y;
        damageInfo.m_posBaseForwardZ = m_transform.forward.z;
        
		damageInfo.m_fStiffenTime = skillInfo.m_dtSkillInfos[skillInfo.m_nNowStep].fStiffenTime;

        // The roll runs from 1 to 10000. A critical happens when the roll is at most the truncated
        // rate, so a rate of 0 never crits and 10000 or more always crits.
        int nRandValue = UnityEngine.Random.Range(1, 10001);
        if (nRandValue <= (int)damageInfo.m_fCriticalRate)
        {
            damageInfo.m_bCriticalActive = true;
        }
        else
        {
            damageInfo.m_bCriticalActive = false;
        }        
        

        damageInfo.m_nSkillTid = skillInfo.m_dtSkillInfos[skillInfo.m_nNowStep].nTid;
        damageInfo.m_nSkillAtkIndex = nAtkIndex;

        return damageInfo;
    }


    /// <summary>
    /// Writes _HitColorPower to every material of each skinned mesh and to each mesh renderer's
    /// material. Unity's materials and material accessors return per-renderer instances, so only
    /// this character is tinted. m_skinnedMeshs and m_meshs are not fetched here, so they must
    /// already be filled, for example by SetShaderValue.
    /// </summary>
    public void SetHitColorPower(float fValue)
    {
        for (int i = 0; i < m_skinnedMeshs.Length; ++i )
        {
            SkinnedMeshRenderer _mesh = m_skinnedMeshs[i];

            for (int _ix = 0; _ix < _mesh.materials.Length; _ix++)
            {
                Material _m = _mesh.materials[_ix];
                _m.SetFloat("_HitColorPower", fValue);
            }
        }

        for (int i = 0; i < m_meshs.Length; ++i)
        {
            MeshRenderer _mesh = m_meshs[i];
            _mesh.material.SetFloat("_HitColorPower", fValue);
        }
    }

    public void RestoreHitColor()
    {
        SetHitColorPower(0.0f);
    }

    /// <summary>
    /// Sets a float shader property, collecting child renderers on first use. Skinned meshes write
    /// through sharedMaterials, so the value lands on the shared material assets and on any other
    /// renderer that uses them. Mesh renderers write to their own instance.
    /// </summary>
    public void SetShaderValue(string strValueName, float fValue)
    {
		if (m_skinnedMeshs == null)
		{
            m_skinnedMeshs = GetComponentsInChildren<SkinnedMeshRenderer>();
		}

		if (m_meshs == null)
		{
            m_meshs = GetComponentsInChildren<MeshRenderer>();
		}


        for (int i = 0; i < m_skinnedMeshs.Length; ++i)
        {
            SkinnedMeshRenderer _mesh = m_skinnedMeshs[i];

            for (int _ix = 0; _ix < _mesh.sharedMaterials.Length; _ix++)
            {
                Material _m = _mesh.sharedMaterials[_ix];
                _m.SetFloat(strValueName, fValue);
            }
        }

        for (int i = 0; i < m_meshs.Length; ++i)
        {
            MeshRenderer _mesh = m_meshs[i];
            _mesh.material.SetFloat(strValueName, fValue);
        }
    }

    /// <summary>
    /// Reads from the first shared material of the first skinned mesh, since each loop returns on
    /// its first pass. With no skinned meshes it reads the first mesh renderer's material, and with
    /// no renderers at all it returns 0.
    /// </summary>
    public float GetShaderValue(string strValueName)
    {
        if (m_skinnedMeshs == null)
        {
            m_skinnedMeshs = GetComponentsInChildren<SkinnedMeshRenderer>();
        }

        if (m_meshs == null)
        {
            m_meshs = GetComponentsInChildren<MeshRenderer>();
        }

        for (int i = 0; i < m_skinnedMeshs.Length; ++i)
        {
            SkinnedMeshRenderer _mesh = m_skinnedMeshs[i];

            for (int _ix = 0; _ix < _mesh.sharedMaterials.Length; _ix++)
            {
                Material _m = _mesh.sharedMaterials[_ix];
                return _m.GetFloat(strValueName);
            }
        }

        for (int i = 0; i < m_meshs.Length; ++i)
        {
            MeshRenderer _mesh = m_meshs[i];
            return _mesh.material.GetFloat(strValueName);
        }

        return 0.0f;
    }


    /// <summary>
    /// Works like SetShaderValue for a color, but uses instance materials for skinned meshes too,
    /// so other renderers are not affected.
    /// </summary>
    public void SetShaderValueColor(string strValueName, Color color)
    {
        if (m_skinnedMeshs == null)
        {
            m_skinnedMeshs = GetComponentsInChildren<SkinnedMeshRenderer>();
        }

        if (m_meshs == null)
        {
            m_meshs = GetComponentsInChildren<MeshRenderer>();
        }


        for (int i = 0; i < m_skinnedMeshs.Length; ++i)
        {
            SkinnedMeshRenderer _mesh = m_skinnedMeshs[i];

            for (int _ix = 0; _ix < _mesh.materials.Length; _ix++)
            {
                Material _m = _mesh.materials[_ix];
                _m.SetColor(strValueName, color);
            }
        }

        for (int i = 0; i < m_meshs.Length; ++i)
        {
            MeshRenderer _mesh = m_meshs[i];
            _mesh.material.SetColor(strValueName, color);
        }
    }


    /// <summary>
    /// Brings the character back at full HP. Clearing m_bDestory lets EndDie run again on the next
    /// death. The owner's HP text is written as "now / max" with digit grouping. Non-boss gauges
    /// are shown again before SetHpGauage refreshes them. The REVIVAL motion plays, the area's
    /// camera setup is released, and god mode is turned on.
    /// </summary>
    public void RunRevival()
    {
        m_bDestory = false;
        m_charStatus.m_lNowHp = m_charStatus.m_lMaxHp;


        if (m_charType == E_CHAR_TYPE.OWNER)
        {
            string strNowHp = UtilityEx.SetCountComma(m_charStatus.m_lNowHp);
            string strMaxHp = UtilityEx.SetCountComma(m_charStatus.m_lMaxHp);

            BattleSceneUIManager.GetClass().SetCharHpInfo(0, strNowHp + " / " + strMaxHp);
        }



        if (m_hpGauageCtrl != null)
        {
            if ((m_bBoss == false))
            {
                m_hpGauageCtrl.gameObject.SetActive(true);
            }
        }

        SetHpGauage();

        SetMotionState(E_CHAR_MOTION_STATE.REVIVAL, true, true);


        BattleAreaManager.GetClass().GetNowAreaInfo().ReleaseCamProperty();


		ActiveGodMode();
	}

    /// <summary>
    /// The result is not clamped. Because the divisor is a float, an m_lMaxHp of 0 gives infinity
    /// or NaN rather than an exception.
    /// </summary>
    public float GetHpRate()
    {
        return m_charStatus.m_lNowHp / (float)m_charStatus.m_lMaxHp;
    }

    /// <summary>
    /// Updates the overhead gauge. It does nothing when there is no gauge or for a boss, and that
    /// also skips the blood effect for them. The rate is clamped at 1 but not at 0. At 0.15 or less
    /// for the owner it turns the blood effect on; for example, 150 of 1000 HP triggers it. Nothing
    /// here turns that effect off.
    /// </summary>
    public void SetHpGauage()
    {
        if (m_hpGauageCtrl == null)
        {
            return;
        }

        if (m_bBoss)
        {
            return;
        }

        float fRate = m_charStatus.m_lNowHp / (float)m_charStatus.m_lMaxHp;

        if (fRate >= 1.0f)
        {
            fRate = 1.0f;
        }

        if (fRate <= 0.15f && m_charType == E_CHAR_TYPE.OWNER)
        {
            BattleSceneUIManager.GetClass().SetBloodEffect(true);
        }
        

        m_hpGauageCtrl.SetFillValue(fRate);

        // A full non-boss monster hides its gauge, and any partial positive rate shows it. A rate
        // of 0 or below leaves its visibility unchanged.
        if (fRate == 1.0f)
        {
            if ((m_hpGauageCtrl != null) && (m_charType == E_CHAR_TYPE.MONSTER))
            {
                if (m_bBoss == false)
                {
                    m_hpGauageCtrl.gameObject.SetActive(false);
                }
            }
        }
        else if (fRate > 0.0f)
        {
            m_hpGauageCtrl.gameObject.SetActive(true);
        }
    }

    /// <summary>
    /// Handles only the first entry of m_listStiffenTime on each call, because every path ends in
    /// break. A new entry pauses the animation. Later calls add deltaTime until the stiffen time is
    /// reached, then mark the entry destroyed and restart the animation. The entry is removed on
    /// the next call. Example: a 0.3 second stiffen pauses on the first call, counts up on the
    /// calls after, and is removed on the call after it reaches 0.3.
    /// </summary>
    private void ProcStiffen()
    {
        for (int i = 0; i < m_listStiffenTime.Count; ++i)
        {
            StiffenInfo stiffenInfo = m_listStiffenTime[i];

            if (stiffenInfo.m_bDestory)
            {
                m_listStiffenTime.Remove(stiffenInfo);
                break;
            }

            if (stiffenInfo.m_bPlay == false)
            {
                stiffenInfo.m_bPlay = true;
                m_aniMotionCtrl.PauseAnimation();
                break;
            }

            stiffenInfo.m_fNow += Time.deltaTime;

            if (stiffenInfo.m_fNow >= stiffenInfo.m_fStiffenTime)
            {
                stiffenInfo.m_bDestory = true;
                m_aniMotionCtrl.ReStartAnimation();
            }

            // Re-applying the buffered weight and time holds the clip on its frozen frame. This
            // also runs on the call that restarts the animation.
            string strAniName = m_aniMotionCtrl.m_nowMotionData.m_aniName;

            m_aniMotionCtrl.m_animation[strAniName].weight = m_aniMotionCtrl.m_fBufferweight;
            m_aniMotionCtrl.m_animation[strAniName].time = m_aniMotionCtrl.m_fBufferTime;
            break;
        }
    }

    /// <summary>
    /// Starts a death. A monster moves to layer 15, and a party AI gets its die icon. If this is
    /// the selected character the fail camera plays; otherwise it is removed from the area's
    /// monster list. A boss dying during PLAY gets the boss-death camera.
    /// </summary>
    private void StartDie()
    {
        if (m_charType == E_CHAR_TYPE.MONSTER)
        {
            this.gameObject.layer = 15;
        }

        if (m_charType == E_CHAR_TYPE.PARTY_AI)
        {
            BattleSceneUIManager.GetClass().SetCharDieIcon(m_nCharListIndex);
        }

        if (m_hpGauageCtrl != null)
        {
            m_hpGauageCtrl.DisAppearGuage();
        }

        if (CharacterManager.GetClass().m_NowSelectChar == this)
        {
            BattleAreaManager.GetClass().GetNowAreaInfo().SetCamProperty(CAM_USE_TYPE.FAIL_EVENT, null, null);
        }
        else
        {
            BattleAreaManager.GetClass().RemoveMonsterForList(this.gameObject);
        }

        if (m_bBoss && (BattleSceneManager.GetClass().m_battleState == E_BATTLE_STATE.PLAY))
        {
            // The camera target is looked up in order: a child named "Bip001", then "Bip01", then
            // the root transform, and finally the character's own object.
            GameObject camTarget = UtilityEx.FindChildGameObjectByName(this.gameObject, "Bip001");

            if (camTarget == null)
            {
                camTarget = UtilityEx.FindChildGameObjectByName(this.gameObject, "Bip01");
            }

            if (camTarget == null)
            {
                if (m_transformForRoot != null)
                {
                    camTarget = m_transformForRoot.gameObject;
                }
                else
                {
                    camTarget = this.gameObject;
                }
            }

            BattleAreaManager.GetClass().GetNowAreaInfo().SetCamProperty(CAM_USE_TYPE.BOSS_DIE, camTarget, this);
        }
    }

    /// <summary>
    /// Does the same as StartDie, with more steps. The owner in PVP turns to face the camera. All
    /// health states are cleared. The current motion state info and data are read again from
    /// m_dicMotionStateInfo, so m_nowCharMotionState must be a key there.
    /// </summary>
    private void StartDieBase()
    {
        if (m_charType == E_CHAR_TYPE.MONSTER)
        {
            this.gameObject.layer = 15;
        }

        if ((m_charType == E_CHAR_TYPE.OWNER) && (BattleSceneManager.GetClass().m_battleModeType == E_BATTLE_MODE_TYPE.PVP))
        {
            setLookPosSlerp(BattleSceneManager.GetClass().m_cam.transform.position);
        }

        if (m_charType == E_CHAR_TYPE.PARTY_AI)
        {
            BattleSceneUIManager.GetClass().SetCharDieIcon(m_nCharListIndex);
        }

        AllDelHealthState();

        m_nowMotionStateInfo = m_dicMotionStateInfo[m_nowCharMotionState];
        m_nowMotionData = m_dicMotionStateInfo[m_nowCharMotionState].GetNowMotionData();

        if (m_hpGauageCtrl != null)
        {
            m_hpGauageCtrl.DisAppearGuage();
        }

        if (CharacterManager.GetClass().m_NowSelectChar == this)
        {
            BattleAreaManager.GetClass().GetNowAreaInfo().SetCamProperty(CAM_USE_TYPE.FAIL_EVENT, null, null);
        }
        else
        {
            BattleAreaManager.GetClass().RemoveMonsterForList(this.gameObject);
        }

        if (m_bBoss && (BattleSceneManager.GetClass().m_battleState == E_BATTLE_STATE.PLAY))
        {
            GameObject camTarget = UtilityEx.FindChildGameObjectByName(this.gameObject, "Bip001");

            if (camTarget == null)
            {
                camTarget = UtilityEx.FindChildGameObjectByName(this.gameObject, "Bip01");
            }

            if (camTarget == null)
            {
                if (m_transformForRoot != null)
                {
                    camTarget = m_transformForRoot.gameObject;
                }
                else
                {
                    camTarget = this.gameObject;
                }
            }

            BattleAreaManager.GetClass().GetNowAreaInfo().SetCamProperty(CAM_USE_TYPE.BOSS_DIE, camTarget, this);
        }
    }

    /// <summary>
    /// Finishes a death once; m_bDestory blocks repeats until RunRevival clears it. The owner gets
    /// the end-of-battle handling for its mode. Another open-field user's character is deleted by
    /// its uid. Any other character is removed from CharacterManager, but only outside PVP and with
    /// HP at 0 or below.
    /// </summary>
    private void EndDie()
    {
        if (m_bDestory)
        {
            return;
        }

        m_bDestory = true;

        if (m_charType == E_CHAR_TYPE.OWNER)
        {
            bool bDead = (m_charStatus.m_lNowHp <= 0);

            // STAGE and WORLD_RAID always show the retry popup. FRIEND_RAID, PVP, OPEN_FIELD and
            // DEFENSE_STAGE show it only when HP is 0 or below. REAL_TIME_PVP does nothing, and
            // modes not listed do nothing.
            switch (BattleSceneManager.GetClass().m_battleModeType)
            {
                case E_BATTLE_MODE_TYPE.STAGE:
                    BattleSceneUIManager.GetClass().ShowPopupStageModeRetry(true);
                    break;

                case E_BATTLE_MODE_TYPE.FRIEND_RAID:
                case E_BATTLE_MODE_TYPE.PVP:
                case E_BATTLE_MODE_TYPE.OPEN_FIELD:
                case E_BATTLE_MODE_TYPE.DEFENSE_STAGE:
                    if (bDead)
                    {
                        BattleSceneUIManager.GetClass().ShowPopupStageModeRetry(true);
                    }
                    break;

                case E_BATTLE_MODE_TYPE.SINSU_RAID:
                    // m_bSendStageFailRequest lets the sinsu fail request go out only once; it is
                    // not reset here. RecvClearSinsuStageFail handles the reply.
                    if (m_bSendStageFailRequest == false)
                    {
                        m_bSendStageFailRequest = true;
                        Singleton<IFunNetworkManager>.Instance.RequestClearSinsuStage(MainGameManager.GetClass().m_nowSoulStoneType,
                            MainGameManager.GetClass().m_nNowSelectSinsuBattleStageTid, false, RecvClearSinsuStageFail);
                    }
                    break;

                case E_BATTLE_MODE_TYPE.REAL_TIME_PVP:
                    break;

                case E_BATTLE_MODE_TYPE.EVENT_BATTLE_DEFENSE:
                case E_BATTLE_MODE_TYPE.EVENT_BATTLE_MOVING_DEFENSE:
                    BattleSceneUIManager.GetClass().m_eventDefenseUI.ResultState(E_BATTLE_STATE.DIE, 0.0f);
                    break;

                case E_BATTLE_MODE_TYPE.INFINITI_TOWER:
                    // The infinity tower acts only on a real death: it shows the run popup and
                    // sets the battle state to DIE.
                    if (bDead)
                    {
                        BattleSceneUIManager.GetClass().SetRunPopup(true);
                        BattleSceneManager.GetClass().SetBattleState(E_BATTLE_STATE.DIE);
                    }
                    break;

                case E_BATTLE_MODE_TYPE.WORLD_RAID:
                    BattleSceneUIManager.GetClass().ShowPopupStageModeRetry(true);
                    break;
            }
        }
        else if (m_charType == E_CHAR_TYPE.OPEN_FIELD_OTHER)
        {
            MainGameManager.GetClass().DeleteOpenFieldRealTimeUserChar(m_userUid);
        }
        else if ((BattleSceneManager.GetClass().m_battleModeType != E_BATTLE_MODE_TYPE.PVP) && (m_charStatus.m_lNowHp <= 0))
        {
            CharacterManager.GetClass().RemoveChar(this);
        }
    }

    public void AddKillCount()
    {
        m_nNowKillCount++;
    }

    public void ClearKillCount()
    {
        m_nNowKillCount = 0;
    }

    /// <summary>
    /// Clears references to this character as the attacker. It nulls m_charOnwer in the damage info
    /// of each bullet and of each health state on party characters and enemies. Afterwards those
    /// hits and ticks carry a null attacker, which CreateHitFx treats as not the owner. Bullet
    /// entries without a Bullet component are skipped.
    /// </summary>
    private void ClearDamageInfoOnwer()
    {
        for (int i = 0; i < BulletManager.GetClass().m_BulletList.Count; ++i)
        {
            Bullet bullet = BulletManager.GetClass().m_BulletList[i].GetComponent<Bullet>();

            if ((bullet != null) && (bullet.m_damageInfo != null) && (bullet.m_damageInfo.m_charOnwer == this))
            {
                bullet.m_damageInfo.m_charOnwer = null;
            }
        }

        for (int i = 0; i < CharacterManager.GetClass().m_listPartyChars.Count; ++i)
        {
            Character partyChar = CharacterManager.GetClass().m_listPartyChars[i];

            if (partyChar != null)
            {
                for (int j = 0; j < partyChar.m_listHealthStateInfo.Count; ++j)
                {
                    DamageInfo stateDamageInfo = partyChar.m_listHealthStateInfo[j].m_damageInfo;

                    if ((stateDamageInfo != null) && (stateDamageInfo.m_charOnwer == this))
                    {
                        stateDamageInfo.m_charOnwer = null;
                    }
                }
            }
        }

        for (int i = 0; i < CharacterManager.GetClass().m_listEnemys.Count; ++i)
        {
            Character enemyChar = CharacterManager.GetClass().m_listEnemys[i];

            if (enemyChar != null)
            {
                for (int j = 0; j < enemyChar.m_listHealthStateInfo.Count; ++j)
                {
                    DamageInfo stateDamageInfo = enemyChar.m_listHealthStateInfo[j].m_damageInfo;

                    if ((stateDamageInfo != null) && (stateDamageInfo.m_charOnwer == this))
                    {
                        stateDamageInfo.m_charOnwer = null;
                    }
                }
            }
        }
    }

    /// <summary>
    /// A null response is ignored. On SUCCESS the battle state becomes DIE. Any other result is
    /// only logged.
    /// </summary>
    private void RecvClearDefenseStageFail(RequestIFun reqIFun)
    {
        if (reqIFun.m_objRecv == null)
        {
            return;
        }

        ResClearDefenseStage resClearDefenseStage = reqIFun.m_objRecv as ResClearDefenseStage;

        Fun.FunDebug.Log("Received an RecvClearDefenseStageFail message: {0}", resClearDefenseStage.result);

        if (resClearDefenseStage.result == E_PROTO_RESULT.SUCCESS)
        {
            BattleSceneManager.GetClass().SetBattleState(E_BATTLE_STATE.DIE);
        }
    }
}
