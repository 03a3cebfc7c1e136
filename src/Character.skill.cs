/*
 * Runs a character's skill use and restores its look after equipment or skill changes. Input
 * reaches RunUseSkill, which starts a skill, chains the next step of the same skill, switches
 * skills or queues a sub-event, depending on the current motion state. UseSkill then picks a
 * target, checks distance, switches the motion state and prepares bullet positions. ProcSkill
 * advances or ends the skill when the motion stops; while the motion plays, it fires each attack
 * of the motion data at its normalized time through SetSkillForRealTime or SetSkillForBullet. The
 * skill state lives in shared fields such as m_nowSelectSkillInfo, m_nowMotionStateInfo,
 * m_nNowUseSkillSlot and m_listBulletPosInfo.
 */
using UnityEngine;
using System.Collections.Generic;
using the_nine_define;
using the_nine_messages_game;

public partial class Character : MonoBehaviour
{
	/// <summary>
	/// Reapplies status to CharacterManager's selected character with the local user's info and
	/// reinitialises data. The current motion data is read before the reset and replayed
	/// afterwards, so the same motion keeps playing.
	/// </summary>
	public void ResetCharForSkillChange()
	{
		MotionData nowMotionData = m_nowMotionStateInfo.GetNowMotionData();
		CharacterManager.GetClass().SetStatusChar(CharacterManager.GetClass ().m_NowSelectChar, MainGameManager.GetClass().NetUserInfoMine, false);
        InitData();
        SetActiveMesh(true);
		m_aniMotionCtrl.PlayAnimation(nowMotionData, true);
	}

	public void ResetEquips ()
	{
		// The cached renderer and particle arrays are dropped so that SetActiveMesh collects them
		// again from the newly equipped children rather than toggling the old objects.
		m_skinnedMeshs = null;
		m_meshs = null;
		m_particles = null;
        m_bInitData = false;

        MotionData nowMotionData = m_nowMotionStateInfo.GetNowMotionData();
        // Re-equips CharacterManager's selected character from the local user's info, which is not
        // necessarily this character. The motion captured above is then replayed.
        CharacterManager.GetClass().ResetCharEquips(MainGameManager.GetClass().NetUserInfoMine, CharacterManager.GetClass().m_NowSelectChar);
        SetActiveMesh(true);
		m_aniMotionCtrl.PlayAnimation(nowMotionData, true);
    }

    /// <summary>
    /// Does the same reset for this character with a given user's equipment, but shows the meshes
    /// and replays the motion 0.05 seconds later through Invoke. Invoke finds
    /// PlayAniMotionForEquipReset by its name string, so renaming that method breaks the call
    /// without a compile error.
    /// </summary>
    public void ResetEquips(NetUserInfo userInfo)
    {
        m_skinnedMeshs = null;
        m_meshs = null;
        m_particles = null;
        m_bInitData = false;

        CharacterManager.GetClass().ResetCharEquips(userInfo, this);
        Invoke("PlayAniMotionForEquipReset", 0.05f);
    }

    #region Active Mesh
    public void SetActiveMesh(bool bActive)
    {
        // Each array is filled once, lazily, and reused until ResetEquips clears it.
        // GetComponentsInChildren without arguments skips inactive objects, so anything inactive
        // when the cache is filled stays out until the cache is cleared.
        if (m_skinnedMeshs == null)
            m_skinnedMeshs = GetComponentsInChildren<SkinnedMeshRenderer>();

        if (m_meshs == null)
            m_meshs = GetComponentsInChildren<MeshRenderer>();

        if (m_particles == null)
            m_particles = GetComponentsInChildren<ParticleSystem>();

        // Whole GameObjects are toggled rather than the renderers' enabled flags, so any other
        // components and children on those objects turn on or off with them.
        for (int i = 0; i < m_skinnedMeshs.Length; ++i)
        {
            SkinnedMeshRenderer child = m_skinnedMeshs[i];
            child.gameObject.SetActive(bActive);
        }

        for (int i = 0; i < m_meshs.Length; ++i)
        {
            MeshRenderer child = m_meshs[i];
            child.gameObject.SetActive(bActive);
        }
        for (int i = 0; i < m_particles.Length; ++i)
        {
            ParticleSystem child = m_particles[i];
            child.gameObject.SetActive(bActive);
        }
    }

    /// <summary>
    /// This is the target of the delayed Invoke in ResetEquips(NetUserInfo). By then the new
    /// equipment exists, so SetActiveMesh rebuilds its caches from it before the current motion is
    /// replayed.
    /// </summary>
    public void PlayAniMotionForEquipReset()
    {
        SetActiveMesh(true);

        MotionData nowMotionData = m_nowMotionStateInfo.GetNowMotionData();
        m_aniMotionCtrl.PlayAnimation(nowMotionData, true);
    }
    #endregion
    void ResetModelRotation()
    {
        // Does nothing until the motion controller is set. Otherwise it puts the animation
        // object's local rotation back to identity, undoing any turn applied to the model under
        // the character.
        if (m_aniMotionCtrl == null)
        {
            return;
        }
        m_aniMotionCtrl.m_animation.gameObject.transform.localRotation = Quaternion.identity;
        
    }
    #region Skill Func
    /// <summary>
    /// Only stores the four references, and the ref parameters are never written back.
    /// RestoreEquipItemObject later destroys these objects; a null entry is allowed and skipped
    /// there.
    /// </summary>
    public void SetEquipItemObject(ref GameObject objArmour, ref GameObject objWeaponL, ref GameObject objWeaponR, ref GameObject objWing)
    {
        m_objArmour = objArmour;
        m_objWeaponLeft = objWeaponL;
        m_objWeaponRight = objWeaponR;
        m_objWing = objWing;
    }

    /// <summary>
    /// Destroys each stored object at once, together with its own renderer's material, then clears
    /// the fields so a second call does nothing.
    /// </summary>
    public void RestoreEquipItemObject()
    {
        if (m_objArmour != null)
        {
            DestroyRendererMaterial(m_objArmour);
            DestroyImmediate(m_objArmour);
        }
        if (m_objWeaponLeft != null)
        {
            DestroyRendererMaterial(m_objWeaponLeft);
            DestroyImmediate(m_objWeaponLeft);
        }
        if (m_objWeaponRight != null)
        {
            DestroyRendererMaterial(m_objWeaponRight);
            DestroyImmediate(m_objWeaponRight);
        }
        if (m_objWing != null)
        {
            DestroyRendererMaterial(m_objWing);
            DestroyImmediate(m_objWing);
        }

        m_objArmour = null;
        m_objWeaponLeft = null;
        m_objWeaponRight = null;
        m_objWing = null;
    }

    /// <summary>
    /// Only the renderer on the object itself is checked, not those on its children. Reading
    /// renderer.material gives the per-renderer material instance, which is destroyed explicitly
    /// because destroying the GameObject does not free it.
    /// </summary>
    private static void DestroyRendererMaterial(GameObject obj)
    {
        Renderer renderer = obj.GetComponent<Renderer>();
        if (renderer != null)
            DestroyImmediate(renderer.material);
    }

    #endregion
	#region SkillChangeAction
	/// <summary>
	/// Sets the motion to step 1 with play rate 0.1, exactly the point where RunUseSkill (step 1,
	/// rate at least 0.1) lets a press of the same skill chain into its next step. Does nothing
	/// when no skill is selected.
	/// </summary>
	public void CancelNowSkillGoNext()
	{
		if (m_nowSelectSkillInfo == null) return;

        m_nowMotionStateInfo.StopMotionState();
		m_nowMotionStateInfo.m_nNowStep = 1;
		m_nowMotionStateInfo.m_fNowTotalPlayRate = 0.1f;
	}

    /// <summary>
    /// Nothing happens while a sub-event is queued. Otherwise there are four cases: no skill in
    /// use, the same skill pressed again, skill state held but the motion stopped, or another skill
    /// pressed while a motion plays.
    /// </summary>
    public void RunUseSkill(int nSkillSlotIndex)
    {
        if (m_listCharSubEvent.Count > 0) return;

        if (m_nowCharMotionState != E_CHAR_MOTION_STATE.UES_SKILL)
        {
            // Fresh start: the slot and its skill become current, and UseSkill runs with
            // bStartSkill true so that the target and distance are checked.
            m_nNowUseSkillSlot = nSkillSlotIndex;
            SetNowSkillStateInfo(m_charStatus.GetSkillInfoBySlotIdx(nSkillSlotIndex));
            UseSkill(false, true);
        }
        else if (m_nowSelectSkillInfo == m_charStatus.GetSkillInfoBySlotIdx(nSkillSlotIndex))
        {
            // 현재 사용중인 스킬일때
            if (m_nowMotionStateInfo.m_nNowStep == 1)
            {
                // Chaining window for the same skill. Example with three skill steps: at step 0 or
                // 1, Length 3 exceeds m_nNowStep + 1, so the next step is flagged and the current
                // play cancelled. At step 2 nothing remains, and only a non-monster's base slot
                // keeps bGoNextSkill true; ProcSkill then wraps it back to step 0, so the base
                // combo loops.
                if (m_nowMotionStateInfo.m_fNowTotalPlayRate >= 0.1f)
                {
                    if (m_nowSelectSkillInfo.m_dtSkillInfos.Length > m_nowSelectSkillInfo.m_nNowStep + 1)
                    {
                        m_nowSelectSkillInfo.m_bGoNextSkill = true;
                        m_nowMotionStateInfo.m_bCancelPlay = true;
                    }
                    else
                    {
                        if (m_charType == E_CHAR_TYPE.MONSTER || m_nNowUseSkillSlot != E_SKILL_SLOT.BASE)
                        {
                            m_nowSelectSkillInfo.m_bGoNextSkill = false;
                        }
                        else
                        {
                            m_nowSelectSkillInfo.m_bGoNextSkill = true;
                        }
                    }
                }
            }
        }
        else if (m_nowMotionStateInfo.m_bPlayMotion == false)
        {
            //if check : 스킬이 사용중이 아닐 때 현재슬롯 변경으로 스킬 사용
            if (nSkillSlotIndex != E_SKILL_SLOT.BASE)
            {
                // The skill state remains but the motion has stopped, so a non-base skill replaces
                // it straight away; the old state is cleared before the new skill is set. Pressing
                // base in this case does nothing.
                SetNowSkillStateInfo(null);

                m_nNowUseSkillSlot = nSkillSlotIndex;
                SetNowSkillStateInfo(m_charStatus.GetSkillInfoBySlotIdx(nSkillSlotIndex));
                UseSkill(false, true);
            }
        }
        else
        {
            // A different skill pressed while a motion plays never interrupts a running non-base
            // skill. A base attack is replaced at once when its motion is at step 2, with
            // bMotionCancel true. At any other step the press is queued as a UES_SKILL sub-event,
            // which blocks further input until it is handled.
            if (m_nNowUseSkillSlot != E_SKILL_SLOT.BASE)
            {
                return;
            }

            if (m_nowMotionStateInfo.m_nNowStep == 2)
            {
                m_nNowUseSkillSlot = nSkillSlotIndex;
                SetNowSkillStateInfo(m_charStatus.GetSkillInfoBySlotIdx(nSkillSlotIndex));
                UseSkill(true, true);
            }
            else
            {
                CharSubEvenet newEvent = new CharSubEvenet();
                newEvent.m_motionState = E_CHAR_MOTION_STATE.UES_SKILL;
                newEvent.m_nSkillSlotIndex = nSkillSlotIndex;
                AddCharSubEvent(newEvent);
            }
        }
    }

    void ProcSkill()
    {
        // A character with health below 1 does no skill processing.
        if(m_charStatus.m_lNowHp < 1) return;

        if (m_charInfo != null)
        {
            // Each time ProcSkill runs, the current slot is sent through RunUseSkill again, so the
            // same rules decide whether the skill chains, starts or waits.
            if(m_nNowUseSkillSlot >= 0)
                RunUseSkill(m_nNowUseSkillSlot);
        }
		// The attack range mark is hidden as soon as the motion has moved past step 0.
		if (m_nowMotionStateInfo.m_nNowStep != 0)
		{
			if (m_atkRangeMarkCtrl != null)
			{
				m_atkRangeMarkCtrl.ShowAtkRangeMArk (false);
			}
		}
        // The motion has finished, so super armour ends. A flagged next step advances m_nNowStep,
        // wrapping to 0 past the last skill step, and starts that step with bStartSkill false. A
        // base skill wrapped to step 0 still counts as a start inside UseSkill. Without a flag,
        // the character returns to IDEL and the skill is cleared before the finish listener runs.
        if (m_nowMotionStateInfo.m_bPlayMotion == false)
        {
            m_bNowSuperArmour = false;
            m_fSuperArmourCheckRate = 0f;

            if (m_nowSelectSkillInfo != null)
            {
                if (m_nowSelectSkillInfo.m_bGoNextSkill)
                {
                    m_nowSelectSkillInfo.m_nNowStep = m_nowSelectSkillInfo.m_nNowStep + 1;

                    m_nowSelectSkillInfo.m_bNowStepChange = true;

                    if (m_nowSelectSkillInfo.m_dtSkillInfos.Length <= m_nowSelectSkillInfo.m_nNowStep)
                        m_nowSelectSkillInfo.m_nNowStep = 0;

                    UseSkill(false, false);
                    setLookTargetSlerpForce();
                }
                else
                {
                    if (m_aiController == null)
                    {
                        SetMotionState(E_CHAR_MOTION_STATE.IDEL, true, true);
                    }
                    else if (m_aiController.enabled == false)
                    {
                        SetMotionState(E_CHAR_MOTION_STATE.IDEL, true, true);
                    }
                    else if (m_listCharSubEvent.Count > 0)
                    {
                        SetMotionState(E_CHAR_MOTION_STATE.IDEL, true, true);
                    }

                    if(m_nowSelectSkillInfo != null)
                    {
                        // 스킬 사용이 끝나고도 현재사용중인 스킬이 참조되고 있을 경우 스킬 사용이 끝나지 않은 것으로 처리 되므로 현재 스킬 정보를 null 처리
                        SetMotionState(E_CHAR_MOTION_STATE.IDEL, true, true);
                        SetNowSkillStateInfo(null);
                    }


                    if (m_skillFinishListener != null)
                        m_skillFinishListener();
                }
            }


        }
        else
        {
            // fNowNormal is the animation's own play rate, used for attack timing; fPlayRate is
            // the motion state's total rate, used for super armour. Example: with
            // m_fSuperArmourCheckRate at 0.4, super armour ends on the first call after the total
            // rate passes 0.4.
            float fNowNormal = m_aniMotionCtrl.GetNowAniPlayRate ();
			float fPlayRate = m_nowMotionStateInfo.m_fNowTotalPlayRate;

            if (m_bNowSuperArmour == true && fPlayRate > m_fSuperArmourCheckRate)
            {
                m_bNowSuperArmour = false;
            }

			MotionData nowMotionData = m_nowMotionStateInfo.GetNowMotionData();
			for (int i = 0; i < nowMotionData.m_attackDatas.Length; ++i)
			{
				AttackInfo tempInfo = nowMotionData.m_attackDatas[i];
				if (tempInfo.m_bCheck)	continue;

				// Section attacks apply on each call while fNowNormal lies within [m_fCheckNormal,
				// m_fEndCheckNormal]. A real-time attack stops retrying only once it finds a
				// target; a bullet fires once. Example: for 0.3 to 0.5, a miss at 0.35 is retried
				// at 0.4, and past 0.5 the attack is marked done whether or not it hit.
				if (tempInfo.m_bCheckSection)
				{
					if (tempInfo.m_fCheckNormal <= fNowNormal && tempInfo.m_fEndCheckNormal >= fNowNormal)
					{
						switch (m_nowSelectSkillInfo.m_dtSkillInfos[m_nowSelectSkillInfo.m_nNowStep].m_applyType)
						{
						case E_SKILL_APPLY_TYPE.NONE:
							break;
						case E_SKILL_APPLY_TYPE.REAL_TIME:
							if (SetSkillForRealTime(i))
								tempInfo.m_bCheck = true;
							break;
						case E_SKILL_APPLY_TYPE.BULLET:
							SetSkillForBullet(i);
							tempInfo.m_bCheck = true;
							break;
						}
					}
					if (tempInfo.m_fEndCheckNormal < fNowNormal)
						tempInfo.m_bCheck = true;
				}
				else
				{
					// Point attacks fire once, hit or miss, on the first call where the normalized
					// time reaches m_fCheckNormal.
					if (tempInfo.m_fCheckNormal <= fNowNormal)
					{
						tempInfo.m_bCheck = true;
						switch (m_nowSelectSkillInfo.m_dtSkillInfos[m_nowSelectSkillInfo.m_nNowStep].m_applyType)
						{
						case E_SKILL_APPLY_TYPE.NONE:
							break;
						case E_SKILL_APPLY_TYPE.REAL_TIME:
							SetSkillForRealTime(i);
							break;
						case E_SKILL_APPLY_TYPE.BULLET:
							SetSkillForBullet(i);
							break;
						}
					}
				}
			}
		}
    }

	/// <summary>
	/// bMotionCancel is passed to SetMotionState when the character is already in the skill state;
	/// bStartSkill enables the facing and distance check. Returns at once when no skill is
	/// selected.
	/// </summary>
	void UseSkill(bool bMotionCancel = false, bool bStartSkill = false)
	{
        if (m_nowSelectSkillInfo == null) return;

        if (m_nNowUseSkillSlot == E_SKILL_SLOT.BASE)
        {
            // In the open field, a target is picked only when none is held. Elsewhere, a new
            // target is also picked whenever the character is not already in the skill state, so
            // each fresh skill retargets.
            if (MainGameManager.GetClass().m_reqSceneType == E_SCENE_TYPE.OPEN_FIELD)
            {
                if (m_objTarget == null)
                 SetTarget(FindTargetForSkill(m_nowSelectSkillInfo));
            }
            else
            {
                if (m_objTarget == null)
                    SetTarget(FindTargetForSkill (m_nowSelectSkillInfo));
                else if (m_nowCharMotionState != E_CHAR_MOTION_STATE.UES_SKILL)
                    SetTarget(FindTargetForSkill (m_nowSelectSkillInfo));
            }

			// A base skill back at step 0 is treated as a new start, so each loop of the base
			// combo faces the target and checks distance again.
			if (m_nowSelectSkillInfo.m_nNowStep == 0)
				bStartSkill = true;
        }
        else
        {
            if (MainGameManager.GetClass().m_reqSceneType == E_SCENE_TYPE.OPEN_FIELD)
            {
                if (m_objTarget == null)
                    SetTarget(FindTargetForSkill (m_nowSelectSkillInfo));
            }
            else
            {
                if (m_objTarget == null)
                    SetTarget(FindTargetForSkill (m_nowSelectSkillInfo));
                else if (m_nowCharMotionState != E_CHAR_MOTION_STATE.UES_SKILL)
                    SetTarget(FindTargetForSkill (m_nowSelectSkillInfo));
            }
        }

        bool checkDistence = true;

        //거리체크
        if (m_nowCharMotionState != E_CHAR_MOTION_STATE.DASH)
        {
            if (m_charType != E_CHAR_TYPE.MONSTER)
            {
                if (bStartSkill && m_objTarget != null)
                {
                    setLookTarget();

                    if (m_nNowUseSkillSlot == E_SKILL_SLOT.BASE && MainGameManager.GetClass().m_reqSceneType != E_SCENE_TYPE.OPEN_FIELD
						&& MainGameManager.GetClass().m_reqSceneType != E_SCENE_TYPE.WORLD_RAID)
                    {
                        if (CheckSkillDistence(m_nowSelectSkillInfo) == false)
                        {
                            checkDistence = false;
                            SetMotionState(E_CHAR_MOTION_STATE.DASH, true, true);
                           
                            return;
                        }
                    }
                }
            }
        }

        if (checkDistence)
        {
            DTSkillInfo dtSkillInfo = m_nowSelectSkillInfo.GetNowDtSkillInfo();

            // Hold skills turn off the battle camera's raid-mode target angle.
            if(dtSkillInfo.CheckHoldSkill() && BattleSceneManager.GetClass() != null)
            {
                BattleSceneManager.GetClass().m_cam.m_bSetTargetAngleForRaidMode = false;
            }

            // When already in the skill state, only the cancel flag decides whether the running
            // motion is cut. From any other state, the skill motion is set with both flags true.
            if (m_nowCharMotionState == E_CHAR_MOTION_STATE.UES_SKILL)
            {
                SetMotionState(E_CHAR_MOTION_STATE.UES_SKILL, bMotionCancel, false);
            }
            else
            {
                SetMotionState(E_CHAR_MOTION_STATE.UES_SKILL, true, true);
            }

            // Bullet positions are built after the motion state is set, from m_nowMotionStateInfo
            // as it then stands. bGoNextSkill is reset so the new step needs a fresh press to
            // chain.
            MakeBulletPosInfo();
            m_nowSelectSkillInfo.m_bGoNextSkill = false;
            // Super armour is on only for a positive fSupperArmourRate; ProcSkill turns it off
            // once the total play rate passes this value.
            m_fSuperArmourCheckRate = m_nowSelectSkillInfo.GetNowDtSkillInfo().fSupperArmourRate;

            if (m_fSuperArmourCheckRate > 0f)
            {
                m_bNowSuperArmour = true;
            }
            else
            {
                m_bNowSuperArmour = false;
            }

            if (m_bAutoMode)
            {
                m_bCheckDirectionMoveForAuto = true;
            }

            if (m_skillChangeListener != null)
                m_skillChangeListener(this, m_nowSelectSkillInfo.GetNowDtSkillInfo().nTid);

            // skill name view
            if(m_nNowUseSkillSlot != E_SKILL_SLOT.BASE && m_charType == E_CHAR_TYPE.USER)
            {
                if(BattleSceneUIManager.GetClass() != null)
                {
                    if (BattleSceneUIManager.GetClass().m_skillNameViewr.gameObject.activeSelf == false)
                        BattleSceneUIManager.GetClass().m_skillNameViewr.gameObject.SetActive(true);

                    BattleSceneUIManager.GetClass().m_skillNameViewr.SkillNameSetting(dtSkillInfo.nTidForName);
                    BattleSceneUIManager.GetClass().m_skillNameViewr.StartMotion();
                }
            }
            // For real-time distance-and-angle skills, the attack collider is scaled to the step's
            // area: X is fApplyDistanceWidth, Z is fApplyDistance and Y stays 1.
            if (m_nowSelectSkillInfo.m_dtSkillInfos[m_nowSelectSkillInfo.m_nNowStep].m_applyType == E_SKILL_APPLY_TYPE.REAL_TIME)
            {
                if (m_nowSelectSkillInfo.m_dtSkillInfos[m_nowSelectSkillInfo.m_nNowStep].m_applyCheckTargetType ==
                    E_SKILL_APPLY_CHECK_TARGET_TYPE.DISTENCE_ANGLE)
                {
                    if (m_atkColliderChecker != null)
                    {
                        m_atkColliderChecker.transform.localScale = new Vector3(m_nowSelectSkillInfo.m_dtSkillInfos[m_nowSelectSkillInfo.m_nNowStep].fApplyDistanceWidth,
                            1f, m_nowSelectSkillInfo.m_dtSkillInfos[m_nowSelectSkillInfo.m_nNowStep].fApplyDistance);
                    }
                }
            }
        }
	}

    /// <summary>
    /// Applies one attack of the current step to the targets found at this moment and returns true
    /// when any target was found; ProcSkill uses that result to stop retrying a section attack. A
    /// null DamageInfo means no hit and a return of false.
    /// </summary>
    bool SetSkillForRealTime(int nAtkIndex)
    {
        bool bApply = false;

		DamageInfo damageInfo = MakeDamageInfo(m_nowSelectSkillInfo, nAtkIndex);

		if (damageInfo != null)
		{
            List<Character> listTarget = new List<Character>();

			switch (m_nowSelectSkillInfo.m_dtSkillInfos[m_nowSelectSkillInfo.m_nNowStep].m_applyCheckTargetType)
			{
			// With NONE the list stays empty, so only the buff below applies.
			case E_SKILL_APPLY_CHECK_TARGET_TYPE.NONE:
                
				break;
			case E_SKILL_APPLY_CHECK_TARGET_TYPE.DISTENCE_ANGLE:
                    listTarget = CharacterManager.GetClass().GetDistanceTargetListForSkillAngle(this, m_nowSelectSkillInfo, m_transform.position, 
                        m_nowSelectSkillInfo.m_dtSkillInfos[m_nowSelectSkillInfo.m_nNowStep].fApplyDistance);
				break;
			case E_SKILL_APPLY_CHECK_TARGET_TYPE.BOX:
                    listTarget = CharacterManager.GetClass().GetTargetListForSkillBox(this, m_nowSelectSkillInfo, m_colliderBoxForAtk);
				break;
			default:
				break;
			}

            // In STONESMASH scenes, every enemy in CharacterManager becomes a target, whatever the
            // check type.
            if(MainGameManager.GetClass().m_reqSceneType == E_SCENE_TYPE.STONESMASH)
            {
                listTarget = CharacterManager.GetClass().m_listEnemys;
            }

            // The buff is added once per attack, before targets are processed and even when none
            // are found.
            AddBuff(nAtkIndex, damageInfo);

            float fSkillDamageRate = damageInfo.m_fSkillDamageRate;
            // At most nApplyCount targets are hit, in list order: with five targets and
            // nApplyCount 3, the first three take damage.
            for (int i = 0; i < m_nowSelectSkillInfo.m_dtSkillInfos[m_nowSelectSkillInfo.m_nNowStep].nApplyCount; ++i)
            {
                if (listTarget.Count <= i) break;

                // Each target starts from the attack's own rate (a hit folds the extra rate into the
                // shared damageInfo), and the extra rate goes only to a target that meets its health
                // condition.
                damageInfo.m_fSkillDamageRate = fSkillDamageRate;
                damageInfo.m_fAddSkillDamageRate = 0f;
                if (listTarget[i].CheckHealthStateForIgnoreDestoryValue(m_nowSelectSkillInfo.m_dtSkillInfos[m_nowSelectSkillInfo.m_nNowStep].m_addDamageRateType))
                    damageInfo.m_fAddSkillDamageRate = m_nowSelectSkillInfo.m_dtSkillInfos[m_nowSelectSkillInfo.m_nNowStep].addDamageRateValue;

				// 실시간 pvp에서는 서버로 패킷 전송
				if (BattleSceneManager.GetClass () != null && BattleSceneManager.GetClass ().m_battleModeType == E_BATTLE_MODE_TYPE.REAL_TIME_PVP) {
					string uid = RealTimeBattleManager.GetClass ().GetBattleUserUid (listTarget [i]);
					RealTimeBattleManager.GetClass ().SendDataDamageInfo (damageInfo, uid);
					listTarget [i].SetDamageForRealTimeSelf (damageInfo);
				} else {
					listTarget [i].SetDamage (ref damageInfo);
				}
                if(m_nowSelectSkillInfo == null)
                {
                    // 처리 대상의 연속 스킬로 인해 스킬이 끊길 경우 종료
                    break;
                }
			}
                
            // The combo count grows by the whole list's size, not by the number hit: with five
            // found and nApplyCount 3, it grows by five.
            if (listTarget.Count > 0)
            {
                m_nAddComboCount += listTarget.Count;
                bApply = true;
            }
		}

        return bApply;
    }
    #endregion

	#region SkillBulletInfo
    /// <summary>
    /// Indexed by motion data, attack index and bullet index. Any index out of range gives null, as
    /// does a bullet whose type has no precomputed position.
    /// </summary>
    BulletPosSubInfo GetBulletPosSubInfo(int nMostionStateStep, int m_nAtkIndex, int nBulletIndex)
    {
        if (m_listBulletPosInfo.Count > nMostionStateStep && m_listBulletPosInfo[nMostionStateStep].Count > m_nAtkIndex &&
            m_listBulletPosInfo[nMostionStateStep][m_nAtkIndex].m_listBulletPosSubInfo.Count > nBulletIndex)
            return m_listBulletPosInfo[nMostionStateStep][m_nAtkIndex].m_listBulletPosSubInfo[nBulletIndex];
        else return null;
    }

    void MakeBulletPosInfo()
    {
        // Cleared on every skill start, so a non-bullet step leaves the list empty and
        // GetBulletPosSubInfo returns null for it.
        m_listBulletPosInfo.Clear();

        if (m_nowSelectSkillInfo.GetNowDtSkillInfo().m_applyType != E_SKILL_APPLY_TYPE.BULLET) return;

        // Builds one list per motion data, one BulletPosInfo per attack in it, and nApplyCount
        // entries per attack. Every entry is added even when null, so bullet indices line up with
        // GetBulletPosSubInfo.
        for (int i = 0; i < m_nowMotionStateInfo.m_motionDatas.Length; ++i)
        {
            m_listBulletPosInfo.Add(new List<BulletPosInfo>());

            for (int j = 0; j < m_nowMotionStateInfo.m_motionDatas[i].m_attackDatas.Length; ++j)
            {
                BulletPosInfo newPosInfo = new BulletPosInfo();
                newPosInfo.m_listBulletPosSubInfo = new List<BulletPosSubInfo>();
                for (int k = 0, max = m_nowSelectSkillInfo.m_dtSkillInfos[m_nowSelectSkillInfo.m_nNowStep].nApplyCount; k < max; ++k)
                {
                    BulletPosSubInfo temp = new BulletPosSubInfo();
                    switch (m_nowSelectSkillInfo.m_dtSkillInfos[m_nowSelectSkillInfo.m_nNowStep].m_bulletType)
                    {
                        case E_BULLET_TYPE.STRAIGHT_MOVE:
                            newPosInfo.m_listBulletPosSubInfo.Add(null);
                            break;
                        // Ground-aimed bullets with zero speed, and gravity throws, get a fixed
                        // position from GetBulletMakePos, with the end equal to the spawn point;
                        // other types get null.
                        case E_BULLET_TYPE.GROUND_AIMING:
                            if (m_nowSelectSkillInfo.m_dtSkillInfos[m_nowSelectSkillInfo.m_nNowStep].fBulletSpeed == 0)
                            {
                                temp.m_posMake = GetBulletMakePos(m_nowSelectSkillInfo.m_dtSkillInfos[m_nowSelectSkillInfo.m_nNowStep].m_bulletMakeType,
                                    m_nowSelectSkillInfo.m_dtSkillInfos[m_nowSelectSkillInfo.m_nNowStep].fBulletMakeRandomRange);
                                temp.m_posEnd = temp.m_posMake;
                                newPosInfo.m_listBulletPosSubInfo.Add(temp);
                            }
                            else
                            {
                                newPosInfo.m_listBulletPosSubInfo.Add(null);
                            }
                            break;
                        case E_BULLET_TYPE.GRAVITY_THROW:
                            temp.m_posMake = GetBulletMakePos(m_nowSelectSkillInfo.m_dtSkillInfos[m_nowSelectSkillInfo.m_nNowStep].m_bulletMakeType,
                                    m_nowSelectSkillInfo.m_dtSkillInfos[m_nowSelectSkillInfo.m_nNowStep].fBulletMakeRandomRange);
                            temp.m_posEnd = temp.m_posMake;
                            newPosInfo.m_listBulletPosSubInfo.Add(temp);
                            break;
                        default:
                            newPosInfo.m_listBulletPosSubInfo.Add(null);
                            break;
                    }
                }
                m_listBulletPosInfo[i].Add(newPosInfo);
            }
        }

        EffectData bulletMarkerEffectData = null;

        // The marker effect comes from the motion state info at the skill's current step index.
        bulletMarkerEffectData = m_nowSelectSkillInfo.m_motionStateInfos[m_nowSelectSkillInfo.m_nNowStep].GetBulletMarkerEffectData();

        if (bulletMarkerEffectData != null)
        {
            for (int i = 0; i < m_listBulletPosInfo.Count; ++i )
            {
                for (int j = 0; j < m_listBulletPosInfo[i].Count; ++j)
                {
                    BulletPosInfo tempPosInfo = m_listBulletPosInfo[i][j];

                    if(tempPosInfo == null) continue;

                    for (int k = 0; k < tempPosInfo.m_listBulletPosSubInfo.Count; ++k )
                    {
                        BulletPosSubInfo tempSubPosInfo = tempPosInfo.m_listBulletPosSubInfo[k];
                        if (tempSubPosInfo != null)
                        {
							// A marker effect is spawned at each precomputed position and kept in
							// m_objFx on that entry; entries left null get no marker.
							GameObject newBulletMarker = bulletMarkerEffectData.StartCreateEffect(tempSubPosInfo.m_posMake);
                            if (newBulletMarker != null)
                            {
                                tempSubPosInfo.m_objFx = newBulletMarker;
                                TargetMarker targetMarker = newBulletMarker.GetComponent<TargetMarker>();
                                if (targetMarker != null)
                                {
                                    targetMarker.m_fLifeTime = -1f;
                                }
                            }
                        }
                    }
                }
            }
        }
	}
    #endregion
}
