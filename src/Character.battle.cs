using UnityEngine;
using System.Collections.Generic;
using the_nine_define;
using the_nine_messages_game;

/// <summary>
/// The character's setup per type, its motion state machine, targets and skills, and the frame
/// loop that drives the per-state Proc methods of the other parts.
/// </summary>
public partial class Character : MonoBehaviour
{
    // 소폭행동 슈퍼아머: hits counted in the current check window
    int m_nCheckCountForSubSuperArmour = 0;
    const int SUB_SUPER_ARMOUR_HIT_COUNT = 5;

    #region Init
    /// <summary>
    /// Sets the character up for its m_charType. m_charType, m_nCharListIndex and the status must
    /// be set before.
    /// </summary>
    public void InitData()
    {
        switch (m_charType)
        {
            case E_CHAR_TYPE.MINE:
                InitDataForMine();
                break;

            case E_CHAR_TYPE.PARTY_AI:
                InitDataForPartyAi();
                break;

            case E_CHAR_TYPE.PARTY_NET:
            case E_CHAR_TYPE.REAL_TIME_OTHER_NET:
            case E_CHAR_TYPE.OPEN_FIELD_OTHER:
            case E_CHAR_TYPE.WORLD_RAID_OTHER:
                InitDataForPartyNet();
                break;

            case E_CHAR_TYPE.ENEMY_AI:
                InitDataForEnemyAi();
                break;

            default:
                // Monsters, the stone and the defended target.
                InitDataForMonster();
                break;
        }

        m_bInitData = true;
        m_bDestory = false;

        // The status may be new (skills rebuilt), so no old skill stays selected.
        m_nowSelectSkillInfo = null;
        m_nNowUseSkillSlot = -1;
        m_nCheckCountForSubSuperArmour = 0;

        FindNameLabel();
    }

    public void SetListMotionStateInfos(MotionStateInfo[] motionStateInfos)
    {
        m_listMotionStateInfos.Clear();

        if (motionStateInfos != null)
        {
            m_listMotionStateInfos.AddRange(motionStateInfos);
        }
    }

    /// <summary>
    /// Turns every motion object on or off. Before the list is set it takes them from the
    /// children, inactive ones included.
    /// </summary>
    public void SetActiveAllMotionStateInfo(bool bActive)
    {
        if (m_listMotionStateInfos.Count == 0)
        {
            SetListMotionStateInfos(GetComponentsInChildren<MotionStateInfo>(true));
        }

        for (int i = 0; i < m_listMotionStateInfos.Count; ++i)
        {
            if (m_listMotionStateInfos[i] != null)
            {
                m_listMotionStateInfos[i].gameObject.SetActive(bActive);
            }
        }
    }
    #endregion

    #region Frame loop
    /// <summary>
    /// The frame of the character: its states and timers, then the Proc of its motion.
    /// </summary>
    void Update()
    {
        if (m_bInitData == false || m_charStatus == null)
        {
            return;
        }

        // A paused battle freezes everyone.
        if (BattleSceneManager.GetClass() != null && BattleSceneManager.GetClass().m_battleState == E_BATTLE_STATE.PAUSE)
        {
            return;
        }

        if (m_nowMotionStateInfo != null)
        {
            m_nowMotionStateInfo.ProcMotionStateInfo();
        }

        ProcAbilityStateInfo();
        ProcHealthState();
        ProcStiffen();
        ProcGodMode();
        ProcSubSuperArmour();
        ProcCombo();

        // Networked characters follow what their owner sends.
        if (m_charType == E_CHAR_TYPE.REAL_TIME_OTHER_NET || m_charType == E_CHAR_TYPE.OPEN_FIELD_OTHER)
        {
            if (BattleSceneManager.GetClass() != null && BattleSceneManager.GetClass().m_battleModeType == E_BATTLE_MODE_TYPE.REAL_TIME_PVP)
                ProcRealTimePvpOther();
            else
                ProcRealTimeTownFieldOther();
        }
        else
        {
            ProcDirection();
        }

        if (m_charType == E_CHAR_TYPE.MINE)
        {
            if (BattleSceneManager.GetClass() != null && BattleSceneManager.GetClass().m_battleModeType == E_BATTLE_MODE_TYPE.REAL_TIME_PVP)
            {
                ProcRealTimePvpMine();
            }
            else if (MainGameManager.GetClass().m_reqSceneType == E_SCENE_TYPE.LOBBY || MainGameManager.GetClass().m_reqSceneType == E_SCENE_TYPE.OPEN_FIELD)
            {
                ProcRealTimeTownOpenFieldMine();
            }
        }

        if (m_nowMotionStateInfo == null)
        {
            return;
        }

        switch (m_nowCharMotionState)
        {
            case E_CHAR_MOTION_STATE.UES_SKILL:
                // A real-time fighter of another player only shows its skill: its hits come from its own game.
                if (m_charType != E_CHAR_TYPE.REAL_TIME_OTHER_NET)
                    ProcSkill();
                break;
            case E_CHAR_MOTION_STATE.RUN:				ProcMove(); break;
            case E_CHAR_MOTION_STATE.DASH:				ProcDash(); break;
            case E_CHAR_MOTION_STATE.DODGE:				ProcDodge(); break;
            case E_CHAR_MOTION_STATE.KNOCKBACK:			ProcKnockBack(); break;
            case E_CHAR_MOTION_STATE.AIRBORNE:			ProcAirborne(); break;
            case E_CHAR_MOTION_STATE.DRAG:				ProcDrag(); break;
            case E_CHAR_MOTION_STATE.FLYING_KNOCKBACK:	ProcFlyingKnockBack(); break;
            case E_CHAR_MOTION_STATE.BOUNCE_WALL:		ProcBounceWall(); break;
            case E_CHAR_MOTION_STATE.DOWN:				ProcDown(); break;
            case E_CHAR_MOTION_STATE.FALL_DOWN:			ProcFallDown(); break;
            case E_CHAR_MOTION_STATE.FLYING_HIT:		ProcFlyingHit(); break;

            case E_CHAR_MOTION_STATE.DIE:
                // The death motion plays out first, then the fade.
                if (m_nowMotionStateInfo.m_bPlayMotion)
                    ProcDieBase();
                else
                    ProcDie();
                break;

            case E_CHAR_MOTION_STATE.APPEAR:
            case E_CHAR_MOTION_STATE.HIT:
            case E_CHAR_MOTION_STATE.REVIVAL:
            case E_CHAR_MOTION_STATE.COLLECTING_1:
            case E_CHAR_MOTION_STATE.COLLECTING_2:
                // One-shot motions go back to idle when they end.
                if (m_nowMotionStateInfo.m_bPlayMotion == false)
                    SetMotionState(E_CHAR_MOTION_STATE.IDEL, true);
                break;
        }

        ProcCharSubEvent();
    }

    /// <summary>
    /// Runs the oldest queued request once the current motion is over.
    /// </summary>
    void ProcCharSubEvent()
    {
        if (m_listCharSubEvent.Count == 0)
        {
            return;
        }

        if (m_nowCharMotionState == E_CHAR_MOTION_STATE.UES_SKILL && m_nowMotionStateInfo.m_bPlayMotion)
        {
            return;
        }

        if (m_nowCharMotionState == E_CHAR_MOTION_STATE.DIE)
        {
            m_listCharSubEvent.Clear();
            return;
        }

        CharSubEvenet subEvent = m_listCharSubEvent[0];
        m_listCharSubEvent.RemoveAt(0);

        if (subEvent.m_motionState == E_CHAR_MOTION_STATE.UES_SKILL)
        {
            RunUseSkill(subEvent.m_nSkillSlotIndex);
        }
        else
        {
            SetMotionState(subEvent.m_motionState, true, true);
        }
    }

    /// <summary>
    /// Runs at the target until the skill reaches it, then starts the skill that asked for the
    /// dash. Without a target the dash ends in idle.
    /// </summary>
    void ProcDash()
    {
        if (m_objTarget == null || m_nowSelectSkillInfo == null || m_objTarget.m_charStatus == null || m_objTarget.m_charStatus.m_lNowHp <= 0)
        {
            SetMotionState(E_CHAR_MOTION_STATE.IDEL, true);
            return;
        }

        setLookTargetSlerpForce();

        if (CheckSkillDistence(m_nowSelectSkillInfo))
        {
            UseSkill(true, false);
            return;
        }

        // Dashing is twice the move speed.
        float fSpeed = Mathf.Max(1.0f, m_charStatus.m_fCha_MoveSpeed) * 2.0f;

        Vector3 dir = m_objTarget.m_transform.position - m_transform.position;
        dir.y = 0f;
        CharMove(dir.normalized * (fSpeed * Time.deltaTime));
    }
    #endregion

    #region Motion state
    /// <summary>
    /// Changes the motion. A dead character only takes DIE again unless bForce (revival). The same
    /// motion while it still plays is kept unless bRestart. Leaving a skill ends the skill.
    /// </summary>
    public void SetMotionState(E_CHAR_MOTION_STATE state, bool bForce = false, bool bRestart = false)
    {
        if (m_bInitData == false || m_dicMotionStateInfo == null)
        {
            return;
        }

        if (m_nowCharMotionState == E_CHAR_MOTION_STATE.DIE && state != E_CHAR_MOTION_STATE.DIE && bForce == false)
        {
            return;
        }

        MotionStateInfo nextInfo = null;
        if (state == E_CHAR_MOTION_STATE.UES_SKILL)
        {
            if (m_nowSelectSkillInfo != null && m_nowSelectSkillInfo.m_motionStateInfos != null &&
                m_nowSelectSkillInfo.m_nNowStep >= 0 && m_nowSelectSkillInfo.m_nNowStep < m_nowSelectSkillInfo.m_motionStateInfos.Length)
            {
                nextInfo = m_nowSelectSkillInfo.m_motionStateInfos[m_nowSelectSkillInfo.m_nNowStep];
            }
        }
        else if (m_dicMotionStateInfo.ContainsKey(state))
        {
            nextInfo = m_dicMotionStateInfo[state];
        }

        if (nextInfo == null)
        {
            return;
        }

        if (bRestart == false && nextInfo == m_nowMotionStateInfo && m_nowCharMotionState == state && m_nowMotionStateInfo.m_bPlayMotion)
        {
            return;
        }

        // Leaving a skill for any other motion ends the skill (its cooldown starts).
        if (m_nowCharMotionState == E_CHAR_MOTION_STATE.UES_SKILL && state != E_CHAR_MOTION_STATE.UES_SKILL)
        {
            if (m_nowSelectSkillInfo != null)
            {
                SetNowSkillStateInfo(null);
            }
            m_bNowSuperArmour = false;
        }

        if (m_nowMotionStateInfo != null)
        {
            m_nowMotionStateInfo.StopMotionState();
            m_nowMotionStateInfo.gameObject.SetActive(false);
        }

        m_beforeMotionStateInfo = m_nowMotionStateInfo;
        m_nowMotionStateInfo = nextInfo;
        m_nowCharMotionState = state;

        m_nowMotionStateInfo.gameObject.SetActive(true);
        m_nowMotionStateInfo.m_aniMotionCtrl = m_aniMotionCtrl;
        m_nowMotionStateInfo.StartPlayMotion(0);
        m_nowMotionData = m_nowMotionStateInfo.GetNowMotionData();

        // Stopping motions give the agent back; the others leave it to the movement code.
        if (m_navMesh != null && m_navMesh.enabled && m_navMesh.isOnNavMesh)
        {
            if (state != E_CHAR_MOTION_STATE.RUN && state != E_CHAR_MOTION_STATE.DASH)
            {
                m_navMesh.Stop();
            }
        }

        if (state == E_CHAR_MOTION_STATE.APPEAR || state == E_CHAR_MOTION_STATE.REVIVAL)
        {
            SetActiveMesh(true);
        }

        // Entering the death motion starts the death handling; the motion then runs it out.
        if (state == E_CHAR_MOTION_STATE.DIE && m_beforeMotionStateInfo != nextInfo)
        {
            StartDieBase();
        }
    }

    /// <summary>
    /// Seconds one play of the motion takes, all its steps at their speeds; 0 without the motion.
    /// </summary>
    public float GetMotionPlayTime(E_CHAR_MOTION_STATE state)
    {
        if (m_dicMotionStateInfo == null || m_dicMotionStateInfo.ContainsKey(state) == false)
        {
            return 0.0f;
        }

        MotionStateInfo info = m_dicMotionStateInfo[state];
        float fTime = 0.0f;

        for (int i = 0; info.m_motionDatas != null && i < info.m_motionDatas.Length; ++i)
        {
            MotionData data = info.m_motionDatas[i];
            if (data == null)
                continue;

            fTime += (data.m_aniSpeed > 0.0f) ? data.m_fBasePlayTime / data.m_aniSpeed : data.m_fBasePlayTime;
        }

        return fTime;
    }

    public void RunIdleMotionDelay(float fDelay)
    {
        CancelInvoke("RunIdleMotion");
        Invoke("RunIdleMotion", fDelay);
    }

    public void RunWinMotionDelay(float fDelay)
    {
        CancelInvoke("RunWinMotion");
        Invoke("RunWinMotion", fDelay);
    }

    void RunIdleMotion()
    {
        SetMotionState(E_CHAR_MOTION_STATE.IDEL, true, true);
    }

    void RunWinMotion()
    {
        // The winner turns to the camera.
        if (BattleSceneManager.GetClass() != null && BattleSceneManager.GetClass().m_cam != null)
        {
            setLookCamSlerp();
        }

        SetMotionState(E_CHAR_MOTION_STATE.WIN, true, true);
    }

    /// <summary>
    /// bDestory true takes the character off the field as a fallen one: AI off and hidden. It stays
    /// the scene's character (the waves still face it) until the scene goes. False only clears the
    /// flag.
    /// </summary>
    public void SetDestory(bool bDestory)
    {
        m_bDestory = bDestory;

        if (bDestory == false)
        {
            return;
        }

        if (m_aiController != null)
        {
            m_aiController.enabled = false;
        }

        m_listCharSubEvent.Clear();
        SetActiveMesh(false);
    }
    #endregion

    #region Auto
    /// <summary>
    /// Auto battle: the AI fights for the character (as a party fighter). Off hands control back
    /// and stops the character.
    /// </summary>
    public void SetAutoMode(bool bAuto)
    {
        m_bAutoMode = bAuto;

        if (m_aiController == null)
        {
            m_aiController = GetComponent<AiController>();
        }

        if (m_aiController == null)
        {
            return;
        }

        m_aiController.enabled = bAuto;

        if (bAuto)
        {
            if (m_aiController.m_bPlayAi == false && m_aiController.m_aiInfos != null && m_aiController.m_aiInfos.Length > 0)
            {
                m_aiController.Play(AiController.E_AI_PLAY_TYPE.PARTY_AI);
                m_aiController.GoNext();
            }
        }
        else
        {
            if (m_nowCharMotionState == E_CHAR_MOTION_STATE.RUN || m_nowCharMotionState == E_CHAR_MOTION_STATE.DASH)
            {
                SetMotionState(E_CHAR_MOTION_STATE.IDEL, true);
            }

            m_bCheckDirectionMoveForAuto = false;
        }
    }
    #endregion

    #region Target / Skill
    /// <summary>
    /// The character the attacks aim at; null clears it and its line.
    /// </summary>
    public void SetTarget(Character target)
    {
        m_objTarget = target;

        if (target == null)
        {
            m_fTargetSetTime = 0.0f;
            if (m_line != null)
            {
                m_line.enabled = false;
            }
            return;
        }

        m_fTargetSetTime = Time.time;
        m_bNeedSetFirstTarget = false;
    }

    /// <summary>
    /// The opponent the skill should aim at: a defense mode's attacker's first target is the
    /// defended target (m_bNeedSetFirstTarget); else the nearest one that can be aimed at; null when
    /// none is left.
    /// </summary>
    public Character FindTargetForSkill(CharStatusSkillInfo skillInfo)
    {
        if (CharacterManager.GetClass() == null)
        {
            return null;
        }

        Character defenseTarget = CharacterManager.GetClass().GetDefenseTarget();
        if (m_bNeedSetFirstTarget && defenseTarget != null)
        {
            return defenseTarget;
        }

        List<Character> listOpponent = CharacterManager.GetClass().GetOpponents(this);

        Character nearest = null;
        float fNearest = float.MaxValue;

        for (int i = 0; i < listOpponent.Count; ++i)
        {
            Character opponent = listOpponent[i];
            if (opponent == this || CharacterManager.CheckTargetable(opponent) == false)
                continue;

            float fDis = UtilityEx.GetDistance(m_transform.position, opponent.m_transform.position);
            if (fDis < fNearest)
            {
                fNearest = fDis;
                nearest = opponent;
            }
        }

        return nearest;
    }

    /// <summary>
    /// Whether the target stands within the current step's reach (its apply distance, the
    /// target's radius included). Without a target there is nothing to walk to, so it is true.
    /// </summary>
    public bool CheckSkillDistence(CharStatusSkillInfo skillInfo)
    {
        if (m_objTarget == null || skillInfo == null)
        {
            return true;
        }

        DTSkillInfo dtSkill = skillInfo.GetNowDtSkillInfo();
        float fReach = dtSkill.fApplyDistance;

        if (m_objTarget.m_characterConteroller != null)
        {
            fReach += m_objTarget.m_characterConteroller.radius;
        }

        return UtilityEx.GetDistance(m_transform.position, m_objTarget.m_transform.position) <= fReach;
    }

    /// <summary>
    /// The skill being used. A finished or dropped skill leaves play: its chain goes back to the
    /// first step and a slot skill starts its cooldown. A slot skill still cooling down is not
    /// taken.
    /// </summary>
    public void SetNowSkillStateInfo(CharStatusSkillInfo skillInfo)
    {
        if (m_nowSelectSkillInfo != null && m_nowSelectSkillInfo != skillInfo)
        {
            CharStatusSkillInfo endInfo = m_nowSelectSkillInfo;

            endInfo.m_nNowStep = 0;
            endInfo.m_bNowStepChange = true;
            endInfo.m_bGoNextSkill = false;

            if (endInfo.m_nIngameUseBtnSlotIndex != E_SKILL_SLOT.BASE && endInfo.m_bPlay)
            {
                endInfo.m_bPlay = false;
                endInfo.m_bAcitveSkill = false;
                endInfo.m_fNowCoolTime = 0.0f;
            }
        }

        if (skillInfo != null && skillInfo.m_nIngameUseBtnSlotIndex != E_SKILL_SLOT.BASE && skillInfo.m_bAcitveSkill == false && skillInfo.m_bPlay == false)
        {
            skillInfo = null;
        }

        m_nowSelectSkillInfo = skillInfo;

        if (skillInfo != null)
        {
            skillInfo.m_bPlay = true;
        }
    }

    /// <summary>
    /// The self buff of the current step is put on at its first attack, and this hit already
    /// counts with it.
    /// </summary>
    void AddBuff(int nAtkIndex, DamageInfo damageInfo)
    {
        if (nAtkIndex != 0 || m_nowSelectSkillInfo == null)
        {
            return;
        }

        DTBuffInfo dtBuffInfo = GameDataManager.GetClass().GetDTBuffInfo(m_nowSelectSkillInfo.GetNowDtSkillInfo().nBuffTidForSelf);
        if (dtBuffInfo == null)
        {
            return;
        }

        for (int i = 0; i < dtBuffInfo.m_abilityTypes.Length; ++i)
        {
            if (dtBuffInfo.m_abilityTypes[i] == E_BUFF_BASIC_ABILITY.NONE)
                continue;

            AbilityStateInfo abilityInfo = new AbilityStateInfo();
            abilityInfo.m_abilitType = dtBuffInfo.m_abilityTypes[i];
            abilityInfo.m_fLifeTime = dtBuffInfo.GetAbilityDuration(i);
            abilityInfo.m_fApplyValue = dtBuffInfo.GetAbilityValue(i);

            AddAbilityStateInfo(abilityInfo);
        }

        if (damageInfo != null)
        {
            damageInfo.m_nAtk = m_charStatus.m_nCha_Atk;
        }
    }

    /// <summary>
    /// Queues a request (a skill press, a motion) to run when the current motion ends.
    /// </summary>
    public void AddCharSubEvent(CharSubEvenet subEvent)
    {
        if (subEvent == null)
        {
            return;
        }

        m_listCharSubEvent.Add(subEvent);
    }

    /// <summary>
    /// Stone smash: the given skills become the slot skills in order (slot 0 first), ready to use.
    /// </summary>
    public void SetSkillForStoneSmash(List<int> listSkillTid)
    {
        if (m_charStatus == null || listSkillTid == null)
        {
            return;
        }

        DTCharacterInfo dtCharInfo = (m_charInfo != null) ? GameDataManager.GetClass().GetDTCharacterInfo(m_charInfo.char_id) : null;
        MotionStateInfo[] motions = GetComponentsInChildren<MotionStateInfo>(true);
        List<CharStatusSkillInfo> listSkill = new List<CharStatusSkillInfo>();

        for (int i = 0; i < listSkillTid.Count; ++i)
        {
            DTSkillInfo dtSkill = GameDataManager.GetClass().GetDTSkillInfo(listSkillTid[i]);
            if (dtSkill == null)
                continue;

            MotionStateInfo motion = (dtCharInfo != null) ? CharacterManager.FindSkillMotion(dtCharInfo, motions, dtSkill.nTid) : null;

            CharStatusSkillInfo skillInfo = CharacterManager.MakeSkillInfo(new DTSkillInfo[] { dtSkill }, new MotionStateInfo[] { motion });
            skillInfo.m_fMaxCoolTime = 0.0f;
            skillInfo.m_nIngameUseBtnSlotIndex = listSkill.Count;

            listSkill.Add(skillInfo);
        }

        m_charStatus.m_listSkillInfos = listSkill;
        SetNowSkillStateInfo(null);
    }
    #endregion

    #region Bullet
    /// <summary>
    /// Fires the bullets of one attack entry: nApplyCount bullets from the motion's bullet effect,
    /// carrying the hit's damage.
    /// </summary>
    void SetSkillForBullet(int nAtkIndex)
    {
        if (m_nowSelectSkillInfo == null || m_nowMotionStateInfo == null)
        {
            return;
        }

        DamageInfo damageInfo = MakeDamageInfo(m_nowSelectSkillInfo, nAtkIndex);
        if (damageInfo == null)
        {
            return;
        }

        AddBuff(nAtkIndex, damageInfo);

        DTSkillInfo dtSkill = m_nowSelectSkillInfo.GetNowDtSkillInfo();
        MotionData motionData = m_nowMotionStateInfo.GetNowMotionData();
        if (motionData == null || motionData.m_effectData == null)
        {
            return;
        }

        EffectData bulletEffect = null;
        for (int i = 0; i < motionData.m_effectData.Length; ++i)
        {
            if (motionData.m_effectData[i] != null && motionData.m_effectData[i].m_bBullet)
            {
                bulletEffect = motionData.m_effectData[i];
                break;
            }
        }

        if (bulletEffect == null)
        {
            return;
        }

        for (int k = 0; k < dtSkill.nApplyCount; ++k)
        {
            GameObject inst = null;
            ResPoolManager.GetClass().RentResOut(ref bulletEffect.m_effectObject, out inst);
            if (inst == null)
                continue;

            Bullet bullet = inst.GetComponent<Bullet>();
            if (bullet == null)
            {
                ResPoolManager.GetClass().RestoreRes(inst);
                continue;
            }

            inst.layer = gameObject.layer;
            inst.SetActive(true);

            BulletPosSubInfo posSubInfo = GetBulletPosSubInfo(m_nowMotionStateInfo.m_nNowStep, nAtkIndex, k);

            Vector3 posMake;
            if (posSubInfo != null)
                posMake = posSubInfo.m_posMake;
            else if (bulletEffect.m_startTransform != null)
                posMake = bulletEffect.m_startTransform.position;
            else
                posMake = GetBulletMakePos(dtSkill.m_bulletMakeType, dtSkill.fBulletMakeRandomRange);

            float fDirection = m_transform.eulerAngles.y;

            inst.transform.position = posMake;
            inst.transform.rotation = Quaternion.Euler(0, fDirection, 0);

            bullet.m_damageInfo = damageInfo;
            bullet.m_bulletType = dtSkill.m_bulletType;
            bullet.m_explosionType = dtSkill.m_bulletSubType;
            bullet.m_fExplosionLenght = dtSkill.fApplyDistance;
            bullet.m_fLifeTime = dtSkill.fBulletLifeTime;
            bullet.m_fSpeed = dtSkill.fBulletSpeed;
            bullet.m_fDirection = fDirection;
            bullet.m_fNowTime = 0.0f;
            bullet.m_bBulletNet = false;
            bullet.m_posTargetForNet = posMake;

            if (dtSkill.m_bulletType == E_BULLET_TYPE.HOMING_START_END || dtSkill.m_bulletType == E_BULLET_TYPE.HOMING_CONTINUOUS)
            {
                Homing homing = inst.GetComponent<Homing>();
                if (homing == null)
                {
                    homing = inst.AddComponent<Homing>();
                }

                homing.m_fHomingActiveAngle = 360.0f;
                homing.m_fASpeed = dtSkill.fBulletHomingSpeed;
                homing.m_fDirection = fDirection;
                homing.SetTarget(null);

                bullet.m_homing = homing;
            }
            else
            {
                bullet.m_homing = null;
            }

            // The thunder rises 10 units, waits, then comes down on the aimed point.
            if (dtSkill.m_bulletType == E_BULLET_TYPE.AREA_THUNDER)
            {
                Vector3 posDown = (posSubInfo != null) ? posSubInfo.m_posEnd
                    : ((m_objTarget != null) ? m_objTarget.m_transform.position : posMake);

                Vector3 posUp = posMake;
                posUp.y += 10.0f;

                bullet.m_posStart = posMake;
                bullet.m_posTargetForUp = posUp;
                bullet.m_posTargetForDown = posDown;
                bullet.m_fBulletUpTime = dtSkill.fBulletUpTime;
                bullet.m_fBulletWaitTime = dtSkill.fBulletWaitTime;
                bullet.m_fBulletDownTime = dtSkill.fBulletDownTime;
            }

            BulletManager.GetClass().AddBullet(inst);
        }

        m_nAddComboCount += 1;
    }

    /// <summary>
    /// Where a bullet starts: type 1 at the target (in front of the character without one), any
    /// other type at the character, then moved at random within fRandomRange on the ground.
    /// </summary>
    Vector3 GetBulletMakePos(int nBulletMakeType, float fRandomRange)
    {
        Vector3 pos = m_transform.position;

        if (nBulletMakeType == 1)
        {
            if (m_objTarget != null)
                pos = m_objTarget.m_transform.position;
            else
                pos = m_transform.position + m_transform.forward * 2.0f;
        }

        if (fRandomRange > 0.0f)
        {
            pos.x += Random.Range(-fRandomRange, fRandomRange);
            pos.z += Random.Range(-fRandomRange, fRandomRange);
        }

        return pos;
    }
    #endregion

    #region Sub super armour
    /// <summary>
    /// A monster hit SUB_SUPER_ARMOUR_HIT_COUNT times within m_fMaxCheckTimeForSubSuperArmour
    /// gets super armour for m_fMaxStayTimeForSubSuperArmour; after it, counting waits
    /// m_fCheckGapForSubSuperArmour.
    /// </summary>
    void AddCheckCountForSubSuperArmour()
    {
        if (m_charType != E_CHAR_TYPE.MONSTER || m_bSubSuperArmour)
        {
            return;
        }

        if (m_fNowCheckGapForSubSuperArmour > 0.0f)
        {
            return;
        }

        if (m_bCheckSubSuperArmour == false)
        {
            m_bCheckSubSuperArmour = true;
            m_fNowCheckTimeForSubSuperArmour = 0.0f;
            m_nCheckCountForSubSuperArmour = 0;
        }

        m_nCheckCountForSubSuperArmour++;

        if (m_nCheckCountForSubSuperArmour >= SUB_SUPER_ARMOUR_HIT_COUNT)
        {
            m_bCheckSubSuperArmour = false;
            m_nCheckCountForSubSuperArmour = 0;

            m_bSubSuperArmour = true;
            m_fNowStayTimeForSubSuperArmour = 0.0f;
            SetShaderValue("_SuperArmor", 1.0f);
        }
    }

    void ProcSubSuperArmour()
    {
        float fDT = Time.deltaTime;

        if (m_fNowCheckGapForSubSuperArmour > 0.0f)
        {
            m_fNowCheckGapForSubSuperArmour -= fDT;
        }

        if (m_bCheckSubSuperArmour)
        {
            m_fNowCheckTimeForSubSuperArmour += fDT;
            if (m_fNowCheckTimeForSubSuperArmour >= m_fMaxCheckTimeForSubSuperArmour)
            {
                m_bCheckSubSuperArmour = false;
                m_nCheckCountForSubSuperArmour = 0;
            }
        }

        if (m_bSubSuperArmour)
        {
            m_fNowStayTimeForSubSuperArmour += fDT;
            if (m_fNowStayTimeForSubSuperArmour >= m_fMaxStayTimeForSubSuperArmour)
            {
                m_bSubSuperArmour = false;
                m_fNowStayTimeForSubSuperArmour = 0.0f;
                m_fNowCheckGapForSubSuperArmour = m_fCheckGapForSubSuperArmour;
                SetShaderValue("_SuperArmor", 0.0f);
            }
        }
    }
    #endregion

    #region Network
    /// <summary>
    /// Reply to the failed sinsu stage: the battle ends as lost once the server has it.
    /// </summary>
    private void RecvClearSinsuStageFail(RequestIFun reqIFun)
    {
        if (reqIFun.m_objRecv == null)
        {
            return;
        }

        ResClearWeaponBlessingStage recv = reqIFun.m_objRecv as ResClearWeaponBlessingStage;
        if (recv == null)
        {
            return;
        }

        Fun.FunDebug.Log("Received an RecvClearSinsuStageFail message: {0}", recv.result);

        if (recv.result == the_nine_messages_result.E_PROTO_RESULT.RESULT_SUCCESS)
        {
            MainGameManager.GetClass().UpdateTicket(recv.ticket);
            BattleSceneManager.GetClass().SetBattleState(E_BATTLE_STATE.DIE);
        }
    }
    #endregion
}
