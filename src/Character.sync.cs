/*
 * Moves a character toward objects or points, steers open-field quest auto-navigation, and syncs
 * position, motion, model height and bullets over the network for real-time PvP and town or
 * open-field scenes. Object targets go through RunTargetMove, which either fires an arrival
 * callback by SendMessage when close enough or starts the NavMeshAgent and switches to RUN; the
 * quest action picks a target from quest data and feeds it into that same method. For the local
 * character, ProcRealTimePvpMine and ProcRealTimeTownOpenFieldMine add up
 * m_fNowRealTimeNetCheckGap and send data only when it has changed enough. For remote characters,
 * SetTransformData, SetTransformDataForTownOpenField, SetAniMotion and MakeBulletForNetOther apply
 * received data, and the per-frame Proc...Other methods move the character toward
 * m_posTargetForRealTime. Battle-mark colouring and camera-target helpers finish the class.
 */
using UnityEngine;
using UnityEngine.UI;
using System;

using the_nine_messages_game;
using the_nine_define;

public partial class Character : MonoBehaviour
{
#region func_move

    /// <summary>
    /// Starts or cancels movement toward a GameObject. A null target clears the stored target and
    /// stops the agent. Otherwise the horizontal distance is compared with fLimitLenght (default
    /// 2.0). For example, a target 1.5 units away gives IDEL, then strFunc is sent to the target,
    /// then the target is cleared. A target 5 units away enables the agent and runs toward it.
    /// m_bMoveTargetPosition is cleared so the Vector3 overload's point target no longer applies.
    /// </summary>
    public void RunTargetMove( GameObject objTarget, string strFunc, float fLimitLenght = 2.0f )
    {
        // A dead character ignores the request and keeps its earlier target fields.
        if ( m_nowCharMotionState == E_CHAR_MOTION_STATE.DIE )
            return;

        m_bMoveTargetPosition = false;
        m_objTargetForMove = objTarget;
        m_strTargetForMoveEndFunc = strFunc;

        if ( m_objTargetForMove != null )
        {
            //npc로 가는거
            if ( m_navMesh == null )
                m_navMesh = GetComponent<NavMeshAgent>();

            // Outside world raid, the agent radius drops to 0.01 while a target is being chased.
            // The null-target branch sets it back to 0.3, except in the lobby and in world raid.
            if ( MainGameManager.GetClass().m_reqSceneType != E_SCENE_TYPE.WORLD_RAID )
            { m_navMesh.radius = 0.01f; }

            Vector3 targetPos = m_objTargetForMove.transform.position;
            Vector3 myPos = m_transform.position;
            // Zeroing y measures only horizontal distance, so a height gap between the character
            // and the target never blocks arrival.
            targetPos.y = 0.0f;
            myPos.y = 0.0f;

            float fDis = UtilityEx.GetDistance( targetPos, myPos );

            if ( fDis <= fLimitLenght )
            {
                SetMotionState( E_CHAR_MOTION_STATE.IDEL, true );

                // An empty callback name skips SendMessage. Otherwise Unity calls the method with
                // that name on every MonoBehaviour of the target object.
                if ( m_strTargetForMoveEndFunc.Length > 0 )
                    m_objTargetForMove.SendMessage( m_strTargetForMoveEndFunc );

                // The recursive call with null clears the target and the callback and stops the
                // agent, so the arrival callback fires only once per request.
                RunTargetMove( null, string.Empty );
            }
            else
            {
                if ( !m_navMesh.enabled )
                    m_navMesh.enabled = true;

                // In the lobby the camera follows from behind while the character moves. The
                // null-target branch turns this off again.
                if ( LobbySceneManager.GetClass() != null )
                    LobbySceneManager.GetClass().m_cam.GetComponent<SimpleCamera>().stayBehindTarget = true;

                if ( !m_navMesh.enabled )
                    m_navMesh.enabled = true;

                // Resume is called only when the agent is placed on a navmesh. SetDestination gets
                // the target's full position, including height, unlike the flat distance check.
                if ( m_navMesh.isOnNavMesh )
                    m_navMesh.Resume();

                m_navMesh.SetDestination( m_objTargetForMove.transform.position );

                // When the agent has no path yet, the idle animation is started and any skill in
                // use is stopped. The state is then marked RUN directly, bypassing SetMotionState.
                if ( !m_navMesh.hasPath )
                {
                    if ( m_nowMotionStateInfo.m_charMotionState != E_CHAR_MOTION_STATE.IDEL )
                    {
                        m_nowMotionStateInfo = m_dicMotionStateInfo[E_CHAR_MOTION_STATE.IDEL];
                        m_nowMotionStateInfo.StartPlayMotion();
                    }

                    if ( m_nowCharMotionState == E_CHAR_MOTION_STATE.UES_SKILL )
                        m_charStatus.StopSkillInfo();

                    m_nowCharMotionState = E_CHAR_MOTION_STATE.RUN;
                }
                else
                    SetMotionState( E_CHAR_MOTION_STATE.RUN, true );
            }
        }
        else
        {
            if ( m_navMesh == null )
                m_navMesh = GetComponent<NavMeshAgent>();

            if ( MainGameManager.GetClass().m_nowSceneType != E_SCENE_TYPE.LOBBY && MainGameManager.GetClass().m_reqSceneType != E_SCENE_TYPE.WORLD_RAID )
            { m_navMesh.radius = 0.3f; }

            m_navMesh = null;

            // In the lobby the agent is fetched again, enabled and stopped, and the camera no
            // longer stays behind the character.
            if ( MainGameManager.GetClass().m_nowSceneType == E_SCENE_TYPE.LOBBY )
            {
                if ( m_navMesh == null )
                    m_navMesh = GetComponent<NavMeshAgent>();

                m_navMesh.enabled = true;

                if ( m_navMesh != null )
                    m_navMesh.Stop();

                if ( LobbySceneManager.GetClass().m_cam.stayBehindTarget )
                    LobbySceneManager.GetClass().m_cam.stayBehindTarget = false;
            }
            else if ( m_navMesh != null && m_navMesh.enabled == true )
            {
                m_navMesh.Stop();
            }
        }
    }

    /// <summary>
    /// Stores a point target and sets m_bMoveTargetPosition. It then only picks the motion: IDEL
    /// within 1.0 horizontal unit, RUN otherwise. For example, a point 0.8 away gives IDEL. This
    /// overload does not steer the NavMeshAgent itself.
    /// </summary>
    public void RunTargetMove( Vector3 targetPos )
    {
        m_targetPositionForMove = targetPos;
        m_bMoveTargetPosition = true;

        Vector3 targetPos2 = m_targetPositionForMove;
        Vector3 myPos = m_transform.position;
        targetPos2.y = 0.0f;
        myPos.y = 0.0f;

        float fDis = UtilityEx.GetDistance( targetPos2, myPos );

        if ( fDis <= 1.0f )
        {
            SetMotionState( E_CHAR_MOTION_STATE.IDEL, true );
        }
        else
        {

            SetMotionState(E_CHAR_MOTION_STATE.RUN, true );
        }
    }

    /// <summary>
    /// A null target only clears m_collectTarget and leaves the motion unchanged. Otherwise the
    /// character turns toward the object. nCollectMotionType 1 picks COLLECTING_1; any other value
    /// picks COLLECTING_2.
    /// </summary>
    public void SetCollectTarget( OpenFieldCollectObject target)
    {
        m_collectTarget = target;

        if (m_collectTarget != null)
        {
            setLookPosSlerp(target.transform.position);

            if (target._dtCollectInfo.nCollectMotionType == 1)
                SetMotionState(E_CHAR_MOTION_STATE.COLLECTING_1, true);
            else
                SetMotionState(E_CHAR_MOTION_STATE.COLLECTING_2, true);
        }
    }

    /// <summary>
    /// Takes the pending open-field quest tid and resets it to -1 before looking it up, so the
    /// request is used up even when no quest is found. If the quest's fast-go stage is the current
    /// field, the character walks to the goal. That goal is an area point, the nearest collect
    /// object (callback "StartCollect") or an NPC (callback "TalkStart"). Otherwise it walks toward
    /// the gate for the next stage on the route.
    /// </summary>
    public void ExcuteOpenFieldQuestAction()
    {
        DTQuestInfo qInfo = GameDataManager.GetClass().GetDTQuestInfo(MainGameManager.GetClass().m_nHaveToGoOpenFieldQuestTid);
        MainGameManager.GetClass().m_nHaveToGoOpenFieldQuestTid = -1;
        if(qInfo != null )
        {
            int fastgoStageTid = qInfo.nFastgoStageTidForOpenField;
            bool bWriteInSameField = (fastgoStageTid == MainGameManager.GetClass().m_nNowSelectOpenFieldStageTid);
            if(bWriteInSameField)
            {
                if(qInfo.m_eGoalType == the_nine_define.E_QUEST_GOALTYPE.AREA_POINT)
                {
                    BattleAreaInfo ai = BattleAreaManager.GetClass().GetAreaInfo(qInfo.nFastgoAreaNumForOpenField);
                    if (ai != null)
                        RunTargetMove(ai.gameObject, string.Empty);
                }
                else if(qInfo.m_eGoalType == the_nine_define.E_QUEST_GOALTYPE.COLLECT)
                {
                    if (OpenFieldObjectManager.GetClass() != null)
                    {
                        GameObject obj = OpenFieldObjectManager.GetClass().GetNearestCollectObject(qInfo.nGoalTypeValue, this.gameObject);
                        if (obj != null)
                            RunTargetMove(obj, "StartCollect");
                    }
                }
                else if(qInfo.m_eGoalType == the_nine_define.E_QUEST_GOALTYPE.TALK)
                {
                    if (OpenFieldObjectManager.GetClass() != null)
                    {
                        GameObject obj = OpenFieldObjectManager.GetClass().FindNPCObject(qInfo.nGoalTypeValue);
                        if (obj != null)
                            RunTargetMove(obj, "TalkStart");
                    }
                }
            }
            else
            {
                // FindNextMoveToStageTid returns -1 when it has no next stage, and then nothing
                // moves.
                int wantMoveFieldTid = GameDataManager.GetClass().FindNextMoveToStageTid(MainGameManager.GetClass().m_nNowSelectOpenFieldStageTid, fastgoStageTid);
                if(wantMoveFieldTid != -1)
                {
                    // Every gate whose target stage matches calls RunTargetMove. Each call
                    // overwrites the stored target, so the last matching gate is the one pursued.
                    for(int i=0; i<BattleAreaManager.GetClass().m_openFieldGates.Length; i++)
                    {
                        if(BattleAreaManager.GetClass().m_openFieldGates[i].m_nTargetOpenFieldStageTid == wantMoveFieldTid)
                        {
                            GameObject gameObject = BattleAreaManager.GetClass().m_openFieldGates[i].gameObject;
                            RunTargetMove(gameObject, string.Empty);
                        }
                    }
                }
            }
        }
    }

    /// <summary>
    /// Turning quest auto on also turns battle auto off if the saved data says it is on. Turning it
    /// off stops a RUN by switching to IDEL. The controller must already exist through
    /// MakeOpenFieldAutoController, because it is used here without a null check.
    /// </summary>
    public void OnChangeOpenFieldAutoState(bool auto, int nQuestTid)
    {
        if(auto)
        {
            if (MainGameManager.GetClass().m_localSaveData.IsAutoBattle() == true)
                BattleSceneUIManager.GetClass().SetAutoBattle(false);
        }
        else
        {
            if (m_nowCharMotionState == E_CHAR_MOTION_STATE.RUN)
                SetMotionState(E_CHAR_MOTION_STATE.IDEL, true);
        }
        m_openFieldQuestAutoController.SetPlay(auto, nQuestTid);
    }

    /// <summary>
    /// Reuses or adds an OpenFieldQuestAutoController on this object and sets its owner again on
    /// every call.
    /// </summary>
    public void MakeOpenFieldAutoController()
    {
        if(m_openFieldQuestAutoController == null)
            m_openFieldQuestAutoController = gameObject.transform.GetOrAddComponent<OpenFieldQuestAutoController>();
        m_openFieldQuestAutoController.characerOwner = this;
    }

    /// <summary>
    /// Returns false when no controller has been made yet; otherwise it returns the controller's
    /// play flag.
    /// </summary>
    public bool CheckOpenfieldQuestAuto()
    {
        if (m_openFieldQuestAutoController == null)
            return false;
        return m_openFieldQuestAutoController.bPlay;
    }

#endregion

#region orthor

    //real time
    void ProcRealTimePvpOther()
    {
        // Per-frame update for the remote PvP character: it sets facing during skills, eases its
        // position toward the last received target, and handles hold and model height.
        ProcDirection();

        if ( m_nowCharMotionState == E_CHAR_MOTION_STATE.UES_SKILL )
        {
            // InverseTransformPoint gives the enemy's offset in local space. Atan2(x, z) turns it
            // into a yaw relative to forward, and adding the current yaw makes it a world yaw. For
            // example, a local offset (1, 0, 0) gives 90 degrees plus the current yaw.
            Vector3 diff = m_transform.InverseTransformPoint(RealTimeBattleManager.GetClass().m_battleUserInfoEnemy.m_charCtrl.transform.position);
            float toDirection = Mathf.Atan2(diff.x, diff.z) * Mathf.Rad2Deg + m_transform.eulerAngles.y;
            m_fTargetDirection = toDirection;
            setLookDirection(m_fTargetDirection);
        }



        // The lerp factor is deltaTime×15 when idle and deltaTime×5 otherwise. At 60 fps that
        // closes about 25% or about 8% of the gap per frame. Height snaps straight to the target's
        // y.
        if (m_nowCharMotionState == E_CHAR_MOTION_STATE.IDEL)
        {
            Vector3 targetPos = Vector3.Lerp(m_transform.position, m_posTargetForRealTime, Time.deltaTime * 15.0f);
            targetPos.y = m_posTargetForRealTime.y;
            m_transform.position = targetPos;
        }
        else
        {
            Vector3 targetPos = Vector3.Lerp(m_transform.position, m_posTargetForRealTime,  Time.deltaTime * 5.0f);
            targetPos.y = m_posTargetForRealTime.y;
            m_transform.position = targetPos;
        }

        // In HOLD, the local position and rotation are reset every frame, which pins the character
        // to its parent's origin. In other states, a parented character is released unless the
        // local character is using a skill.
        if ( m_nowCharMotionState == E_CHAR_MOTION_STATE.HOLD )
        {
            m_transform.localPosition = Vector3.zero;
            m_transform.localRotation = Quaternion.identity;
        }
        else
        {
            if (RealTimeBattleManager.GetClass().m_battleUserInfoMine != null)
            {
                if (RealTimeBattleManager.GetClass().m_battleUserInfoMine.m_charCtrl != null)
                {
                    if (RealTimeBattleManager.GetClass().m_battleUserInfoMine.m_charCtrl.m_nowCharMotionState != E_CHAR_MOTION_STATE.UES_SKILL)
                    {
                        if (m_transform.parent != null)
                            ReleaseHold();
                    }
                }
            }
            else
            {
                if(m_transform.parent != null)
                    ReleaseHold();
            }

            // Outside AIRBORNE and BOUNCE_WALL, the target model height is reset to 0. The model's
            // local y then eases toward m_fTargetModelHeight at deltaTime×7 per frame.
            if (m_nowCharMotionState != E_CHAR_MOTION_STATE.AIRBORNE && m_nowCharMotionState != E_CHAR_MOTION_STATE.BOUNCE_WALL)
            {
				if(m_aniMotionCtrl.m_animation.gameObject.transform.localPosition.y != 0.0f)
					SetModelHeight(0.0f);
			}
		
            Vector3 targetHeight = m_aniMotionCtrl.m_animation.gameObject.transform.localPosition;
            targetHeight.y = m_fTargetModelHeight;

            Vector3 nowHeight = Vector3.Lerp(m_aniMotionCtrl.m_animation.gameObject.transform.localPosition, targetHeight, Time.deltaTime * 7.0f);
            m_aniMotionCtrl.m_animation.gameObject.transform.localPosition = nowHeight;
        }
    }



    /// <summary>
    /// Every m_fMaxRealTimeNetCheckGap seconds, the local PvP character sends its transform if it
    /// moved at least 0.01 since the last send. It sends its model height if that changed at least
    /// 0.01 since the previous check.
    /// </summary>
    void ProcRealTimePvpMine()
    {
        m_fNowRealTimeNetCheckGap += Time.deltaTime;

        if ( m_fNowRealTimeNetCheckGap >= m_fMaxRealTimeNetCheckGap )
        {
            float betweenDistance = UtilityEx.GetDistance( m_transform.position, m_beforePosForRealTime );

            if ( betweenDistance >= 0.01f )
            {
                SendTransform();
            }

            float betweenModelHeight = Mathf.Abs( m_fBeforeModelHeight - m_aniMotionCtrl.m_animation.gameObject.transform.localPosition.y );

            if ( betweenModelHeight >= 0.01f )
            {
                SendModelHeight();
            }

            // The height baseline is updated at every check, whether or not a send happened, so
            // the 0.01 threshold measures change per interval.
            m_fBeforeModelHeight = m_aniMotionCtrl.m_animation.gameObject.transform.localPosition.y;
            m_fNowRealTimeNetCheckGap = 0.0f;
        }
    }

    /// <summary>
    /// Runs only in a real-time PvP battle scene with a motion controller. It sends the transform
    /// together with the motion.
    /// </summary>
    public void SendAniMotionData()
    {
        if ( BattleSceneManager.GetClass() == null )
            return;

        if ( BattleSceneManager.GetClass().m_battleModeType != E_BATTLE_MODE_TYPE.REAL_TIME_PVP )
            return;
        //  send ani

        if ( m_aniMotionCtrl == null )
            return;

        SendTransform();
        // Setting the gap to its maximum makes the next ProcRealTimePvpMine frame run a check at
        // once.
        m_fNowRealTimeNetCheckGap = m_fMaxRealTimeNetCheckGap;

        if ( m_aniMotionCtrl.m_nowMotionData != null )
        {
            // A skill sends its button slot index and skill step; any other state sends 0 for
            // both.
            if ( m_nowCharMotionState == E_CHAR_MOTION_STATE.UES_SKILL )
            {
                RealTimeBattleManager.GetClass().SendMyDataAniMotion( m_nowCharMotionState, m_nowMotionStateInfo.m_nNowStep, m_nowSelectSkillInfo.m_nIngameUseBtnSlotIndex, m_nowSelectSkillInfo.m_nNowStep, m_fTargetDirection );
            }
            else
            {
                RealTimeBattleManager.GetClass().SendMyDataAniMotion( m_nowMotionStateInfo.m_charMotionState, m_nowMotionStateInfo.m_nNowStep, 0, 0, m_fTargetDirection );
            }
        }
    }

    /// <summary>
    /// Estimates speed as the distance from m_posBefore divided by deltaTime. For example, 0.1
    /// units in 0.02 s gives 5. A frame with no movement reuses the last nonzero speed instead of
    /// sending 0. The world position is sent, while the local position is kept as the baseline.
    /// </summary>
    public void SendTransform()
    {
        float moveDirection = m_fNowDirection;
        float fX = SinCosTables.GetClass().GetSin(moveDirection);
        float fY = 0;
        float fZ = SinCosTables.GetClass().GetCos(moveDirection);

        Vector3 stateNowDir = new Vector3(fX, fY, fZ);

        stateNowDir.Normalize();

        Vector3 position = m_transform.position;
       
        float nowDistance = Vector3.Distance(m_posBefore, m_transform.position);
        var nowSpeedC = nowDistance / Time.deltaTime;

        if ( nowSpeedC != 0.0f)
        {
            m_fMoveSpeedForRealTime = nowSpeedC;
        }
        else
        {
            nowSpeedC = m_fMoveSpeedForRealTime;
        }

        RealTimeBattleManager.GetClass().SendMyDataTransform(position, m_fNowDirection, nowSpeedC);
        m_beforePosForRealTime = m_transform.localPosition;
    }

    public void SendModelHeight()
    {
        RealTimeBattleManager.GetClass().SendMyDataHeight(m_aniMotionCtrl.m_animation.gameObject.transform.localPosition.y);
    }

    /// <summary>
    /// Applies a received remote transform, and ignores it while in HOLD. syncDelay is the time
    /// since the previous update. syncEndPosition extrapolates the received position along the
    /// current facing, before SetDirection applies the new one. For example, speed 4, delay 0.1 s
    /// and facing 0° (sin 0, cos 1) give pos + (0, 0, 0.4).
    /// </summary>
    public void SetTransformData( Vector3 pos, float fDirection, float fSpeed )
    {
        if ( m_nowCharMotionState == E_CHAR_MOTION_STATE.HOLD )
            return;

        m_posTargetForRealTime = pos;
        m_fMoveSpeedForRealTime = fSpeed;

        m_fBeforeSyncDistance = Vector3.Distance(this.transform.position, pos);

        syncTime = 0.0f;
        syncDelay = Time.time - lastSynchronizationTime;
        lastSynchronizationTime = Time.time;
        syncStartPosition = this.transform.position;

        float fX = SinCosTables.GetClass().GetSin(m_fNowDirection);
        float fY = 0;
        float fZ = SinCosTables.GetClass().GetCos(m_fNowDirection);

        Vector3 stateNowDir = new Vector3(fX, fY, fZ);

        stateNowDir.Normalize();

        syncEndPosition = pos + stateNowDir * fSpeed * syncDelay;

        SetDirection(fDirection);
    }

    /// <summary>
    /// Returns false for a null collection or for any index outside 0 to Count−1.
    /// </summary>
    private static bool IsIndexInRange( System.Collections.ICollection items, int index )
    {
        return items != null && index >= 0 && index < items.Count;
    }

    /// <summary>
    /// For the BASE slot, the step must index both the base motion infos and the base skill data.
    /// For other slots, the slot must index m_listSkillInfos, the entry must be non-null, and the
    /// step must index both of its lists.
    /// </summary>
    private bool IsSkillStepInRange( int nSkillSlot, int nSkillStep )
    {
        if ( nSkillSlot == E_SKILL_SLOT.BASE )
            return IsIndexInRange( m_charStatus.m_baseSkillMotionStateInfos, nSkillStep )
                && IsIndexInRange( m_charStatus.m_baseSkillInfo.m_dtSkillInfos, nSkillStep );

        if ( !IsIndexInRange( m_charStatus.m_listSkillInfos, nSkillSlot ) )
            return false;

        var skillInfo = m_charStatus.m_listSkillInfos[nSkillSlot];
        return skillInfo != null
            && IsIndexInRange( skillInfo.m_motionStateInfos, nSkillStep )
            && IsIndexInRange( skillInfo.m_dtSkillInfos, nSkillStep );
    }

    /// <summary>
    /// Applies a received motion. Indices are checked before any state changes, so out-of-range
    /// data leaves the current motion as it is. A state missing from m_dicMotionStateInfo skips
    /// that check. HOLD always plays FLYING_KNOCKBACK step 1, whatever nStep is. Any other missing
    /// state only updates m_nowCharMotionState.
    /// </summary>
    public void SetAniMotion( E_CHAR_MOTION_STATE motionState, int nStep, int nSkillSlot, int nNowSkillStep )
    {
        if ( motionState == E_CHAR_MOTION_STATE.UES_SKILL )
        {
            if ( !IsSkillStepInRange( nSkillSlot, nNowSkillStep ) )
                return;
        }
        else if ( m_dicMotionStateInfo.ContainsKey( motionState ) )
        {
            if ( !IsIndexInRange( m_dicMotionStateInfo[motionState].m_motionDatas, nStep ) )
                return;
        }

        m_nowCharMotionState = motionState;

        if ( motionState == E_CHAR_MOTION_STATE.UES_SKILL )
        {
            if ( nSkillSlot == E_SKILL_SLOT.BASE )
                m_nowMotionStateInfo = m_charStatus.m_baseSkillMotionStateInfos[nNowSkillStep];
            else
                m_nowMotionStateInfo = m_charStatus.m_listSkillInfos[nSkillSlot].m_motionStateInfos[nNowSkillStep];

            E_ATTRIBUTE_TYPE attributeType = E_ATTRIBUTE_TYPE.NON;

            if ( nSkillSlot == E_SKILL_SLOT.BASE )
                attributeType = m_charStatus.m_baseSkillInfo.m_dtSkillInfos[nNowSkillStep].m_attType;
            else
                attributeType = m_charStatus.m_listSkillInfos[nSkillSlot].m_dtSkillInfos[nNowSkillStep].m_attType;

            // A skill step with attribute NON takes its effect attribute from the weapon in the
            // enemy user's inventory. Any other attribute sets the effect attribute to NON.
            if ( attributeType == E_ATTRIBUTE_TYPE.NON )
            {
                PbufAccountInven pbufInven = RealTimeBattleManager.GetClass().m_battleUserInfoEnemy.m_userInfo.Inven;
                E_ATTRIBUTE_TYPE weaponAttributeType = pbufInven.GetEquipItemAttributeType( m_charInfo, E_EQUIP_TYPE.WEAPON );
                m_nowMotionStateInfo.m_fxAttributeType = weaponAttributeType;
            }
            else
            {
                m_nowMotionStateInfo.m_fxAttributeType = E_ATTRIBUTE_TYPE.NON;
            }

            m_nowMotionStateInfo.StartPlayMotion( nStep );
        }
        else if ( m_dicMotionStateInfo.ContainsKey( m_nowCharMotionState ) )
        {
            m_nowMotionStateInfo = m_dicMotionStateInfo[m_nowCharMotionState];
            m_nowMotionData = m_dicMotionStateInfo[m_nowCharMotionState].m_motionDatas[nStep];
            m_nowMotionStateInfo.StartPlayMotion( nStep );
        }
        else if (m_nowCharMotionState == E_CHAR_MOTION_STATE.HOLD)
        {
            // HOLD reuses the FLYING_KNOCKBACK motion at step 1 with cross-play turned off.
            m_nowMotionStateInfo = m_dicMotionStateInfo[E_CHAR_MOTION_STATE.FLYING_KNOCKBACK];
            m_nowMotionData = m_dicMotionStateInfo[E_CHAR_MOTION_STATE.FLYING_KNOCKBACK].m_motionDatas[1];

            m_nowMotionStateInfo.m_bCrossPlay = false;

            m_nowMotionStateInfo.StartPlayMotion(1);
        }

        // Once validation has passed, Unity calls ResetModelRotation on this component by name 0.2
        // s later.
        Invoke("ResetModelRotation", 0.2f);
    }

    /// <summary>
    /// Only sets the target height; ProcRealTimePvpOther eases the model toward it each frame.
    /// </summary>
    public void SetModelHeight(float fHeight)
    {
        m_fTargetModelHeight = fHeight;
    }

    /// <summary>
    /// Builds the remote character's bullets from received data. It rejects null data, a negative
    /// slot, or a step out of range. For each effect marked as a bullet, a pooled instance is set
    /// up on layer 15 and registered with BulletManager. Position, direction, uid and speed come
    /// from the message; type, lifetime, homing, thunder timing and explosion values come from the
    /// skill data.
    /// </summary>
    public void MakeBulletForNetOther( RealTimeDataInfoMakeBullet bulletMakeInfo )
    {
        if ( bulletMakeInfo == null || bulletMakeInfo.m_nNowSkillSlot < 0
            || !IsSkillStepInRange( bulletMakeInfo.m_nNowSkillSlot, bulletMakeInfo.m_nNowSkillStep ) )
            return;
        m_nowSelectSkillInfo = m_charStatus.m_listSkillInfos[bulletMakeInfo.m_nNowSkillSlot];
        m_nowSelectSkillInfo.m_nNowStep = bulletMakeInfo.m_nNowSkillStep;
        float fDirection = bulletMakeInfo.m_fDirection;
        Vector3 bulletPos = new Vector3( bulletMakeInfo.m_fPosX, bulletMakeInfo.m_fPosY, bulletMakeInfo.m_fPosZ );
        MotionData skillMotionData = m_nowSelectSkillInfo.m_motionStateInfos[m_nowSelectSkillInfo.m_nNowStep].GetNowMotionData();

        for ( int i = 0; i < skillMotionData.m_effectData.Length; ++i )
        {
            if ( skillMotionData.m_effectData[i].m_bBullet == true )
            {
                GameObject inst = null;
                // The pool hands back the instance through the out parameter.
                ResPoolManager.GetClass().RentResOut(ref skillMotionData.m_effectData[i].m_effectObject, out inst);
                inst.layer = 15;
                Bullet bullet = inst.GetComponent<Bullet>();
                bullet.gameObject.SetActive(true);
                inst.transform.rotation = Quaternion.identity;
                inst.transform.position = skillMotionData.m_effectData[i].m_startTransform.position;

                Quaternion lookRotation = Quaternion.Euler( 0, fDirection, 0 );
                inst.transform.rotation = lookRotation;

                E_BULLET_TYPE bulletType = m_nowSelectSkillInfo.m_dtSkillInfos[m_nowSelectSkillInfo.m_nNowStep].m_bulletType;

                if ( bulletType == E_BULLET_TYPE.AREA_CIRCLE || bulletType == E_BULLET_TYPE.AREA_ALL )
                {
                    inst.transform.position = bulletPos;
                }

                // Every bullet type ends at the received position, which overrides the effect
                // start transform set above.
                bullet.transform.position = bulletPos;
                bullet.m_posTargetForNet = bulletPos;
                bullet.m_bulletType = bulletType;
                bullet.m_fLifeTime = m_nowSelectSkillInfo.m_dtSkillInfos[m_nowSelectSkillInfo.m_nNowStep].fBulletLifeTime;
                bullet.m_fDirection = fDirection;
                bullet.m_fNowTime = 0.0f;
                bullet.m_bBulletNet = true;
                bullet.m_strBulletUid = bulletMakeInfo.m_strBulletUid;
                bullet.m_fSpeed = bulletMakeInfo.m_fSpeed;
                
                // Homing types reuse or add a Homing component with a 360° active angle and the
                // skill's homing speed. No target is set. Other types clear bullet.m_homing.
                if ( m_nowSelectSkillInfo.m_dtSkillInfos[m_nowSelectSkillInfo.m_nNowStep].m_bulletType == E_BULLET_TYPE.HOMING_START_END
                    || m_nowSelectSkillInfo.m_dtSkillInfos[m_nowSelectSkillInfo.m_nNowStep].m_bulletType == E_BULLET_TYPE.HOMING_CONTINUOUS )
                {
                    Homing homing = bullet.gameObject.GetComponent<Homing>();
                    
                    if( homing == null )
                    {
                        homing = inst.AddComponent<Homing>();
                    }

                    homing.m_fHomingActiveAngle = 360.0f;
                    homing.m_fASpeed = m_nowSelectSkillInfo.m_dtSkillInfos[m_nowSelectSkillInfo.m_nNowStep].fBulletHomingSpeed;
                    homing.m_fDirection = bullet.m_fDirection;
                    
                    homing.SetTarget(null);

                    bullet.m_homing = homing;
                }
                else
                {
                    bullet.m_homing = null;
                }
                
                // An AREA_THUNDER bullet starts at its spawn point, rises to 10 units above it,
                // then drops onto the received target point. The up, wait and down times come from
                // the skill data.
                if ( bulletType == E_BULLET_TYPE.AREA_THUNDER )
                {
                    Vector3 tempPosForTargetUp = bullet.transform.position;
                    tempPosForTargetUp.y = tempPosForTargetUp.y + 10.0f;
                    Vector3 tempPosForTargetDown = new Vector3( bulletMakeInfo.m_posTargetForDownX, bulletMakeInfo.m_posTargetForDownY, bulletMakeInfo.m_posTargetForDownZ );

                    bullet.m_posStart = bullet.transform.position;
                    bullet.m_posTargetForUp = tempPosForTargetUp;
                    bullet.m_posTargetForDown = tempPosForTargetDown;
                    bullet.m_fBulletUpTime = m_nowSelectSkillInfo.m_dtSkillInfos[m_nowSelectSkillInfo.m_nNowStep].fBulletUpTime;
                    bullet.m_fBulletWaitTime = m_nowSelectSkillInfo.m_dtSkillInfos[m_nowSelectSkillInfo.m_nNowStep].fBulletWaitTime;
                    bullet.m_fBulletDownTime = m_nowSelectSkillInfo.m_dtSkillInfos[m_nowSelectSkillInfo.m_nNowStep].fBulletDownTime;
                }

                bullet.m_bulletType = m_nowSelectSkillInfo.m_dtSkillInfos[m_nowSelectSkillInfo.m_nNowStep].m_bulletType;
                bullet.m_explosionType = m_nowSelectSkillInfo.m_dtSkillInfos[m_nowSelectSkillInfo.m_nNowStep].m_bulletSubType;
                bullet.m_fExplosionLenght = m_nowSelectSkillInfo.m_dtSkillInfos[m_nowSelectSkillInfo.m_nNowStep].fApplyDistance;

                BulletManager.GetClass().AddBullet(inst);
            }
        }
    }
#endregion

#region member var
    /// <summary>
    /// When true, SetTransformDataForTownOpenField ignores received positions.
    /// </summary>
    public bool m_bRealTimeUserBattle
    {
        get;
        set;
    }
#endregion



    /// <summary>
    /// Per-frame update for another player in town or the open field. A zero target means no
    /// position has been received yet, so the agent is held where the character stands.
    /// </summary>
    void ProcRealTimeTownFieldOther()
    {
        // 진입하지 못했으면 보지 않음
        if( m_posTargetForRealTime.x == 0.0f && m_posTargetForRealTime.y == 0.0f && m_posTargetForRealTime.z == 0.0f )
        {
            if( m_navMesh == null )
                m_navMesh = gameObject.GetComponent<NavMeshAgent>();

            if( m_navMesh.enabled == false )
                m_navMesh.enabled = true;

            if( m_navMesh.isOnNavMesh )
                m_navMesh.SetDestination( m_transform.position );

            return;
        }
        
        Vector3 dir = m_transform.position;
        Vector3 destDir = m_posTargetForRealTime;
        
        dir.y = 0f;
        destDir.y = 0f;

        float distance = UtilityEx.GetDistance( dir, destDir );

        // At 0.1 horizontal units or more, the character runs through the agent at its own move
        // speed, with zero stopping distance. If SetDestination fails or the agent is off the
        // navmesh, the target collapses to the current position, so the next frame falls into the
        // idle branch.
        if( distance >= 0.1f )
        {
            if( m_nowCharMotionState != E_CHAR_MOTION_STATE.RUN )
            {
                SetMotionState( E_CHAR_MOTION_STATE.RUN, true );
            }

            if( m_navMesh == null )
                m_navMesh = gameObject.GetComponent<NavMeshAgent>();

            if( m_navMesh.enabled == false )
                m_navMesh.enabled = true;

            m_navMesh.speed = m_charStatus.m_fCha_MoveSpeed;
            m_navMesh.stoppingDistance = 0.0f;

            if( m_navMesh.isOnNavMesh == true )
            {
                if( !m_navMesh.SetDestination( m_posTargetForRealTime ) )
                {
                    m_posTargetForRealTime = m_transform.position;
                }
            }
            else
            {
                m_posTargetForRealTime = m_transform.position;
            }
        }
        else
        {
            if( m_navMesh == null )
                m_navMesh = gameObject.GetComponent<NavMeshAgent>();

            if( m_navMesh.enabled == false )
                m_navMesh.enabled = true;

            if( m_navMesh.isOnNavMesh )
                m_navMesh.SetDestination( m_transform.position );

            SetMotionState( E_CHAR_MOTION_STATE.IDEL, true );
        }
    }

    /// <summary>
    /// Every 2 s, when the local position has changed, the position is sent if it is at least 0.5
    /// units from the last sent one. The baseline moves only when a send happens, so small steps
    /// add up. For example, moves of 0.3 and then 0.3 reach 0.6 at the second check and are sent.
    /// </summary>
    void ProcRealTimeTownOpenFieldMine()
    {
        m_fNowRealTimeNetCheckGap += Time.deltaTime;

        if( m_fNowRealTimeNetCheckGap >= 2.0f && m_transform.localPosition != m_beforePosForRealTime )
        {
            float betweenDistance = UtilityEx.GetDistance( m_transform.localPosition, m_beforePosForRealTime );

            if( betweenDistance >= 0.5f )
            {
                SendMinePositionForTownOpenField();
                m_beforePosForRealTime = m_transform.localPosition;
            }

            m_fNowRealTimeNetCheckGap = 0.0f;
        }
    }

    /// <summary>
    /// The lobby sends a town move. The open field sends only in RUN, APPEAR or IDEL. Any other
    /// scene sends nothing.
    /// </summary>
    public void SendMinePositionForTownOpenField()
    {
        if( MainGameManager.GetClass().m_reqSceneType == E_SCENE_TYPE.LOBBY )
        {
            Singleton<IFunNetworkManager>.Instance.SendTownMove( m_transform.localPosition );
        }
        else if( MainGameManager.GetClass().m_reqSceneType == E_SCENE_TYPE.OPEN_FIELD )
        {
            if( m_nowCharMotionState == E_CHAR_MOTION_STATE.RUN || m_nowCharMotionState == E_CHAR_MOTION_STATE.APPEAR || m_nowCharMotionState == E_CHAR_MOTION_STATE.IDEL )
            {
                Singleton<IFunNetworkManager>.Instance.SendOpenFieldMove( m_transform.localPosition );
            }
        }
    }

    /// <summary>
    /// A received position is used only when the agent exists, is on a navmesh, and the character
    /// is not in a real-time user battle. The target is stored only when SetDestination accepts it,
    /// so a rejected position keeps the previous target.
    /// </summary>
    public void SetTransformDataForTownOpenField( Vector3 pos )
    {
        if ( m_navMesh != null && m_bRealTimeUserBattle == false && m_navMesh.isOnNavMesh )
        {
            if ( m_navMesh.SetDestination( pos ) )
            {
                m_posTargetForRealTime = pos;
            }
        }
    }

    /// <summary>
    /// GetComponentInChildren without includeInactive skips inactive objects, so the mark is shown
    /// briefly to find its particle system and then hidden. Colour depends on the mode and the
    /// character type. In PvP, the player is white and others are red. In friend raid or defense,
    /// the player is white and party AI is green. In open field and world raid, other players are
    /// green. All other cases stay hidden.
    /// </summary>
    void SettingBattleMark()
    {
        if ( m_objBattleMark == null )
            return;

        m_objBattleMark.gameObject.SetActive( true );
        ParticleSystem markParticle = m_objBattleMark.GetComponentInChildren<ParticleSystem>();
        m_objBattleMark.gameObject.SetActive( false );

        if ( BattleSceneManager.GetClass() == null )
            return;

        E_BATTLE_MODE_TYPE modeType = BattleSceneManager.GetClass().m_battleModeType;
        Color friendColor = new Color( 0.156f, 1.0f, 0.0f );

        if ( modeType == E_BATTLE_MODE_TYPE.PVP )
        {
            if ( m_charType == E_CHAR_TYPE.PLAYER )
                markParticle.startColor = new Color( 1.0f, 1.0f, 1.0f );
            else
                markParticle.startColor = Color.red;

            m_objBattleMark.SetActive( true );
        }
        else if ( modeType == E_BATTLE_MODE_TYPE.FRIEND_RAID || modeType == E_BATTLE_MODE_TYPE.DEFENSE_STAGE )
        {
            if ( m_charType == E_CHAR_TYPE.PLAYER )
            {
                markParticle.startColor = new Color( 1.0f, 1.0f, 1.0f );
                m_objBattleMark.SetActive( true );
            }

            if ( m_charType == E_CHAR_TYPE.PARTY_AI )
            {
                markParticle.startColor = friendColor;
                m_objBattleMark.SetActive( true );
            }
        }
        else if ( modeType == E_BATTLE_MODE_TYPE.OPEN_FIELD )
        {
            if ( m_charType == E_CHAR_TYPE.OPEN_FIELD_OTHER )
            {
                markParticle.startColor = friendColor;
                m_objBattleMark.SetActive( true );
            }
        }
        else if ( modeType == E_BATTLE_MODE_TYPE.WORLD_RAID && m_charType == E_CHAR_TYPE.WORLD_RAID_OTHER )
        {
            markParticle.startColor = friendColor;
            m_objBattleMark.SetActive( true );
        }
    }

    /// <summary>
    /// The colour is applied only when the mark is being shown.
    /// </summary>
    public void ShowBattleMark( bool b, Color c )
    {
        if ( m_objBattleMark == null )
            return;

        m_objBattleMark.SetActive( b );

        if ( b )
        {
            ParticleSystem markParticle = m_objBattleMark.GetComponentInChildren<ParticleSystem>();
            markParticle.startColor = c;
        }
    }

    /// <summary>
    /// Caches BoneLinks from the children on first use, then preloads the state's effects against
    /// those bones.
    /// </summary>
    public void PerLoadFx( MotionStateInfo stateInfo )
    {
        if ( m_boneLinks == null )
            m_boneLinks = GetComponentInChildren<BoneLinks>();

        stateInfo.PreLoadFx( m_boneLinks );
    }

    /// <summary>
    /// Clears the target of the battle camera, or, when there is no battle scene, of the main
    /// camera's MoveCamera.
    /// </summary>
    public void SetBaseCamTarget()
    {
        if ( BattleSceneManager.GetClass() != null )
            BattleSceneManager.GetClass().m_cam.TargetObject = null;
        else
            Camera.main.GetComponent<MoveCamera>().TargetObject = null;
    }

    /// <summary>
    /// Points the camera at the bone root. m_boneLinks must already be set, for example by
    /// PerLoadFx, because this method does not fetch it.
    /// </summary>
    public void SetBoneCamTarget()
    {
        GameObject boneRoot = m_boneLinks.m_BipRoot.gameObject;

        if ( BattleSceneManager.GetClass() != null )
            BattleSceneManager.GetClass().m_cam.TargetObject = boneRoot;
        else
            Camera.main.GetComponent<MoveCamera>().TargetObject = boneRoot;
    }
}
