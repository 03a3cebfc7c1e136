/*
 * Runs a character's multi-step motion sequence and the camera, time-scale and shader effects
 * attached to it. InitData picks which MotionData array becomes the active sequence for the
 * current battle mode or scene and fills each step's base play time from its animation clip.
 * StartPlayMotion resets all per-play state and starts step zero; after that, ProcMotionStateInfo
 * is meant to be called every frame. It computes overall progress, advances steps through
 * GoNextStep, and drives the MotionCamInfo entries through ProcCamInfo. StopMotionState tears down
 * a play's effects, sounds and unfinished camera effects, and OnDestroy destroys the effect
 * entries of all six arrays.
 */
using System.Collections.Generic;
using UnityEngine;

public class MotionStateInfo : MonoBehaviour
{
    // player, monster는 ExcuteState를 담당한다.
    // 여기 클래스는 보조적인 기능.
    // spine셋은 내가 원하는 움직임에 따라 설정. ("그렇다면 러닝만 가능한거 아닌가?")
    // 그래도 확장성을 위해 만든다.
    public E_CHAR_MOTION_STATE m_charMotionState;
    /// <summary>
    /// The inverse of this flag is passed as the second argument of PlayAnimation each time a step
    /// starts.
    /// </summary>
    public bool m_bCrossPlay = true;
    public bool m_bUsingSkill = false;
    /// <summary>
    /// The active step sequence that every playback method indexes. InitData may replace it with
    /// one of the arrays below; that assignment shares the array, so later writes to slot 0 also
    /// land in the source array.
    /// </summary>
    public MotionData[] m_motionDatas;
    /// <summary>
    /// These are alternative step sets. InitData chooses among them by battle mode or scene, and
    /// the two random sets feed slot 0 of m_motionDatas in PlayMotion.
    /// </summary>
    public MotionData[] m_motionDatasForPvp;
    public MotionData[] m_motionDatasForRandom;
    public MotionData[] m_motionDatasForLobby;
    public MotionData[] m_motionDatasForLobbyRandom;
    public MotionData[] m_motionDatasForDefeneceTown;
    /// <summary>
    /// Index of the current step in m_motionDatas. GoNextStep keeps it at or below the last index.
    /// </summary>
    public int m_nNowStep = 0;
    public float m_fStayTimeMax = 0.0f;    //단계와 단계 사이에 유지하는 시간(완전 끝나지는 않음, 단순 출발 동작이 끝나고 대기하는 시간)
                                           //(LOOP인 경우에 필요하다. 끊지 않으면 무한으로 플레이 되니깐.))
    public float m_fNowstayTime = 0.0f;
    public float m_fTotalPlayRate = 1;  //(ex. motionDatas.Length가 4이고,그중 2단계터가 두번쨰 재생이라면, 1/4(0.25) +2/4(0.25)=0.5)
    /// <summary>
    /// Overall progress of the current play, clamped to 0..1. ProcCamInfo compares each camera
    /// entry's normals against this value.
    /// </summary>
    public float m_fNowTotalPlayRate = 0;
    /// <summary>
    /// The same progress as above, divided by m_fTotalPlayRateForCustom instead of the step count,
    /// and also clamped to 1.
    /// </summary>
    public float m_fNowTotalPlayRateForCustom = 0;
    public CAniMotionCtrl m_aniMotionCtrl;
    /// <summary>
    /// True from StartPlayMotion until StopMotionState. While false, ProcMotionStateInfo does
    /// nothing after its null checks.
    /// </summary>
    public bool m_bPlayMotion = false;
    /// <summary>
    /// When set, GoNextStep restarts the whole sequence from step zero after the last step ends.
    /// </summary>
    public bool m_bLoop = false;
    public bool m_bCancelPlay = false;  //취소 되는 명령어는 마지막 명령을 수행하지 않고 끝낸다.
    public float m_fTotalPlayRateForCustom;    //reset된 진행량
    /// <summary>
    /// Filled by StartPlayMotion as the sum of every step's m_fBasePlayTime. That includes the slot
    /// 0 entry PlayMotion just chose.
    /// </summary>
    public float m_fTotalPlayLenght;    //총 플레이타임
    /// <summary>
    /// Camera and time effects keyed to overall progress. StartPlayMotion clears their start and
    /// end flags, so each one fires at most once per play.
    /// </summary>
    public MotionCamInfo[] m_camInfos;
    /// <summary>
    /// Holds the camera target that was active before a TARGET effect, so MotionCamDirectionEnd can
    /// restore it.
    /// </summary>
    public GameObject m_objTargetBuffer;
    /// <summary>
    /// Selects which effect list PreLoadFx binds to bone links. StartPlayMotion also copies it into
    /// steps whose m_bCheckFxAttribute is set.
    /// </summary>
    public the_nine_define.E_ATTRIBUTE_TYPE m_fxAttributeType;
    /// <summary>
    /// Taken lazily from the battle scene manager's camera when it is null. Without a camera, only
    /// TIME_SCALE effects apply.
    /// </summary>
    public MoveCamera m_directionCam;
    public bool m_bActiveCamDirection = true;

    /// <summary>
    /// Set only in StartPlayMotion, and only when this object's layer is PLAYER or MONSTER.
    /// ProcMotionStateInfo returns early while it is null.
    /// </summary>
    private Character m_charOnwer;

    /// <summary>
    /// A 0/1 toggle used in the lobby. A value of 1 means entry 0 of the lobby random set was just
    /// placed; 0 means a variant was placed, or nothing yet.
    /// </summary>
    public int m_nRandomForLobbyNowStep = 0;



    /// <summary>
    /// Clears the object references, then passes every effect entry in all four attribute lists of
    /// all six step arrays to Destroy. Each array is nulled once its loops finish. PreLoadFx
    /// replaces a null lobby, lobby random or defense array with an empty one, so those loops run
    /// zero times instead.
    /// </summary>
    void OnDestroy()
    {
        m_directionCam = null;
        m_charOnwer = null;
        m_objTargetBuffer = null;

        int i;
        int j = 0;
        // The same four-list loop repeats for each of the six arrays below. The inner index j is
        // reset by each for header.
        for (i = 0; i < m_motionDatas.Length; i++)
        {
            for (j = 0; j < m_motionDatas[i].m_effectData.Length; j++)
            {
                GameObject.Destroy(m_motionDatas[i].m_effectData[j]);
            }

            for (j = 0; j < m_motionDatas[i].m_effectDataFire.Length; j++)
            {
                GameObject.Destroy(m_motionDatas[i].m_effectDataFire[j]);
            }

            for (j = 0; j < m_motionDatas[i].m_effectDataWater.Length; j++)
            {
                GameObject.Destroy(m_motionDatas[i].m_effectDataWater[j]);
            }

            for (j = 0; j < m_motionDatas[i].m_effectDataThunder.Length; j++)
            {
                GameObject.Destroy(m_motionDatas[i].m_effectDataThunder[j]);
            }
        }
        m_motionDatas = null;
        
        for (i = 0; i < m_motionDatasForPvp.Length; i++)
        {
            for (j = 0; j < m_motionDatasForPvp[i].m_effectData.Length; j++)
            {
                GameObject.Destroy(m_motionDatasForPvp[i].m_effectData[j]);
            }

            for (j = 0; j < m_motionDatasForPvp[i].m_effectDataFire.Length; j++)
            {
                GameObject.Destroy(m_motionDatasForPvp[i].m_effectDataFire[j]);
            }

            for (j = 0; j < m_motionDatasForPvp[i].m_effectDataWater.Length; j++)
            {
                GameObject.Destroy(m_motionDatasForPvp[i].m_effectDataWater[j]);
            }

            for (j = 0; j < m_motionDatasForPvp[i].m_effectDataThunder.Length; j++)
            {
                GameObject.Destroy(m_motionDatasForPvp[i].m_effectDataThunder[j]);
            }
        }
        m_motionDatasForPvp = null;

        for (i = 0; i < m_motionDatasForRandom.Length; i++)
        {
            for (j = 0; j < m_motionDatasForRandom[i].m_effectData.Length; j++)
            {
                GameObject.Destroy(m_motionDatasForRandom[i].m_effectData[j]);
            }

            for (j = 0; j < m_motionDatasForRandom[i].m_effectDataFire.Length; j++)
            {
                GameObject.Destroy(m_motionDatasForRandom[i].m_effectDataFire[j]);
            }

            for (j = 0; j < m_motionDatasForRandom[i].m_effectDataWater.Length; j++)
            {
                GameObject.Destroy(m_motionDatasForRandom[i].m_effectDataWater[j]);
            }

            for (j = 0; j < m_motionDatasForRandom[i].m_effectDataThunder.Length; j++)
            {
                GameObject.Destroy(m_motionDatasForRandom[i].m_effectDataThunder[j]);
            }
        }
        m_motionDatasForRandom = null;

        for (i = 0; i < m_motionDatasForLobby.Length; i++)
        {
            for (j = 0; j < m_motionDatasForLobby[i].m_effectData.Length; j++)
            {
                GameObject.Destroy(m_motionDatasForLobby[i].m_effectData[j]);
            }

            for (j = 0; j < m_motionDatasForLobby[i].m_effectDataFire.Length; j++)
            {
                GameObject.Destroy(m_motionDatasForLobby[i].m_effectDataFire[j]);
            }

            for (j = 0; j < m_motionDatasForLobby[i].m_effectDataWater.Length; j++)
            {
                GameObject.Destroy(m_motionDatasForLobby[i].m_effectDataWater[j]);
            }

            for (j = 0; j < m_motionDatasForLobby[i].m_effectDataThunder.Length; j++)
            {
                GameObject.Destroy(m_motionDatasForLobby[i].m_effectDataThunder[j]);
            }
        }
        m_motionDatasForLobby = null;

        for (i = 0; i < m_motionDatasForLobbyRandom.Length; i++)
        {
            for (j = 0; j < m_motionDatasForLobbyRandom[i].m_effectData.Length; j++)
            {
                GameObject.Destroy(m_motionDatasForLobbyRandom[i].m_effectData[j]);
            }

            for (j = 0; j < m_motionDatasForLobbyRandom[i].m_effectDataFire.Length; j++)
            {
                GameObject.Destroy(m_motionDatasForLobbyRandom[i].m_effectDataFire[j]);
            }

            for (j = 0; j < m_motionDatasForLobbyRandom[i].m_effectDataWater.Length; j++)
            {
                GameObject.Destroy(m_motionDatasForLobbyRandom[i].m_effectDataWater[j]);
            }

            for (j = 0; j < m_motionDatasForLobbyRandom[i].m_effectDataThunder.Length; j++)
            {
                GameObject.Destroy(m_motionDatasForLobbyRandom[i].m_effectDataThunder[j]);
            }
        }
        m_motionDatasForLobbyRandom = null;

        for (i = 0; i < m_motionDatasForDefeneceTown.Length; i++)
        {
            for (j = 0; j < m_motionDatasForDefeneceTown[i].m_effectData.Length; j++)
            {
                GameObject.Destroy(m_motionDatasForDefeneceTown[i].m_effectData[j]);
            }

            for (j = 0; j < m_motionDatasForDefeneceTown[i].m_effectDataFire.Length; j++)
            {
                GameObject.Destroy(m_motionDatasForDefeneceTown[i].m_effectDataFire[j]);
            }

            for (j = 0; j < m_motionDatasForDefeneceTown[i].m_effectDataWater.Length; j++)
            {
                GameObject.Destroy(m_motionDatasForDefeneceTown[i].m_effectDataWater[j]);
            }

            for (j = 0; j < m_motionDatasForDefeneceTown[i].m_effectDataThunder.Length; j++)
            {
                GameObject.Destroy(m_motionDatasForDefeneceTown[i].m_effectDataThunder[j]);
            }
        }
        m_motionDatasForDefeneceTown = null;
    }

    /// <summary>
    /// For each step, collects only the effect list that matches m_fxAttributeType, then points
    /// each non-null entry's m_startTransform at the bone link its m_nBulletLinkIndex names.
    /// Entries are skipped when no link array is given or the index is not below its length. An
    /// attribute value outside the four cases leaves the list empty, so nothing is bound for that
    /// step.
    /// </summary>
    private void PreLoadFxMotion(MotionData[] motionDatas, BoneLinks boneLink= null)
    {
        for (int i = 0; i < motionDatas.Length; i++)
        {
            MotionData motionData = motionDatas[i];

            // A fresh list per step, cleared at the end. It only gathers references to existing
            // EffectData objects, so the binding below changes the stored entries themselves.
            List<EffectData> listEffectData = new List<EffectData>();

            switch (m_fxAttributeType)
            {
                case the_nine_define.E_ATTRIBUTE_TYPE.BASIC:
                {
                    for (int j = 0; j < motionData.m_effectData.Length; j++)
                    {
                        EffectData effectData = motionData.m_effectData[j];
                        listEffectData.Add(effectData);
                    }
                    break;
                }
                case the_nine_define.E_ATTRIBUTE_TYPE.FIRE:
                {
                    for (int j = 0; j < motionData.m_effectDataFire.Length; j++)
                    {
                        EffectData effectData = motionData.m_effectDataFire[j];
                        listEffectData.Add(effectData);
                    }
                    break;
                }
                case the_nine_define.E_ATTRIBUTE_TYPE.WATER:
                {
                    for (int j = 0; j < motionData.m_effectDataWater.Length; j++)
                    {
                        EffectData effectData = motionData.m_effectDataWater[j];
                        listEffectData.Add(effectData);
                    }
                    break;
                }
                case the_nine_define.E_ATTRIBUTE_TYPE.THUNDER:
                {
                    for (int j = 0; j < motionData.m_effectDataThunder.Length; j++)
                    {
                        EffectData effectData = motionData.m_effectDataThunder[j];
                        listEffectData.Add(effectData);
                    }
                    break;
                }
            }
            
            for(int j = 0; j < listEffectData.Count; j++)
            {
                EffectData effectData = listEffectData[j];

                if (effectData == null)
                    continue;

                // Example: with 3 bullet links, index 2 binds links[2] and index 3 is skipped,
                // leaving that entry's start transform unchanged.
                if (boneLink != null && boneLink.m_bulletLinks != null && boneLink.m_bulletLinks.Length > effectData.m_nBulletLinkIndex)
                {
                    effectData.m_startTransform = boneLink.m_bulletLinks[effectData.m_nBulletLinkIndex];
                }
            }

            listEffectData.Clear();
        }
    }

    /// <summary>
    /// Binds effect start points for every step set. The PvP, main and random arrays are used as
    /// they are. The lobby, lobby random and defense arrays become empty arrays when null, which
    /// also lets later Length-based loops over them run.
    /// </summary>
    public void PreLoadFx(BoneLinks boneLink=null)
    {
        PreLoadFxMotion(m_motionDatasForPvp, boneLink);
        PreLoadFxMotion(m_motionDatas, boneLink);
        PreLoadFxMotion(m_motionDatasForRandom, boneLink);

        if (m_motionDatasForLobby == null)
            m_motionDatasForLobby = new MotionData[0];

        PreLoadFxMotion(m_motionDatasForLobby, boneLink);

        if (m_motionDatasForLobbyRandom == null)
            m_motionDatasForLobbyRandom = new MotionData[0];

        PreLoadFxMotion(m_motionDatasForLobbyRandom, boneLink);

        if (m_motionDatasForDefeneceTown == null)
            m_motionDatasForDefeneceTown = new MotionData[0];

        PreLoadFxMotion(m_motionDatasForDefeneceTown, boneLink);
    }

    /// <summary>
    /// Chooses the active step set, then caches each step's clip length as m_fBasePlayTime. With a
    /// battle scene manager present, the choice follows the battle mode; without one, it uses the
    /// lobby set in the lobby scene. In every case a replacement happens only when the candidate
    /// array is non-null and non-empty; otherwise m_motionDatas stays as configured.
    /// </summary>
    public void InitData()
    {

        if (BattleSceneManager.GetClass() != null)
        {
            // Both PvP modes share the PvP set.
            if (BattleSceneManager.GetClass().m_battleModeType == E_BATTLE_MODE_TYPE.PVP ||
                BattleSceneManager.GetClass().m_battleModeType == E_BATTLE_MODE_TYPE.REAL_TIME_PVP)
            {
                if (m_motionDatasForPvp != null && m_motionDatasForPvp.Length > 0)
                    m_motionDatas = m_motionDatasForPvp;
            }
            else if (BattleSceneManager.GetClass().m_battleModeType == E_BATTLE_MODE_TYPE.DEFENSE_STAGE)
            {
                if (m_motionDatasForDefeneceTown != null && m_motionDatasForDefeneceTown.Length > 0)
                    m_motionDatas = m_motionDatasForDefeneceTown;
            }
            else if (BattleSceneManager.GetClass().m_battleModeType == E_BATTLE_MODE_TYPE.OPEN_FIELD && m_charMotionState == E_CHAR_MOTION_STATE.IDEL &&
                m_motionDatasForLobbyRandom != null && m_motionDatasForLobbyRandom.Length > 0)
            {
                // Open-field idle gets a new one-element array holding the first lobby random
                // entry. Because the array is new, writes to slot 0 do not touch
                // m_motionDatasForLobbyRandom.
                m_motionDatas = new MotionData[1];
                m_motionDatas[0] = m_motionDatasForLobbyRandom[0];
            }
        }
        else
        {
            if (MainGameManager.GetClass().m_reqSceneType == E_SCENE_TYPE.LOBBY)
            {
                if (m_motionDatasForLobby != null && m_motionDatasForLobby.Length > 0)
                    m_motionDatas = m_motionDatasForLobby;
            }

        }

        // Base play time comes from the Animation component's state for the step's m_aniName.
        // Steps are skipped when the component is missing or has no state of that name, keeping
        // their configured time.
        for(int i = 0; i < m_motionDatasForRandom.Length; i++)
        {
            MotionData motionData = m_motionDatasForRandom[i];

            if (m_aniMotionCtrl.m_animation == null)
                continue;
 
            if (m_aniMotionCtrl.m_animation[motionData.m_aniName] != null)
                motionData.m_fBasePlayTime = m_aniMotionCtrl.m_animation[motionData.m_aniName].length;
        }

        for (int i = 0; i < m_motionDatasForLobbyRandom.Length; i++)
        {
            MotionData motionData = m_motionDatasForLobbyRandom[i];

            if (m_aniMotionCtrl.m_animation == null)
                continue;

            if (m_aniMotionCtrl.m_animation[motionData.m_aniName] != null)
                motionData.m_fBasePlayTime = m_aniMotionCtrl.m_animation[motionData.m_aniName].length;
        }

        // Runs after the set is chosen, so the times are filled on whichever array is now active.
        for (int i = 0; i < m_motionDatas.Length; i++)
        {
            MotionData motionData = m_motionDatas[i];

            if (m_aniMotionCtrl.m_animation == null)
                continue;

            if (m_aniMotionCtrl.m_animation[motionData.m_aniName] != null)
                motionData.m_fBasePlayTime = m_aniMotionCtrl.m_animation[motionData.m_aniName].length;
        }
    }

    /// <summary>
    /// Returns the step at m_nNowStep, or null once the index reaches the array length.
    /// ProcMotionStateInfo uses that null to stop processing.
    /// </summary>
    public MotionData GetNowMotionData()
    {
        if (m_motionDatas.Length <= m_nNowStep)
            return null;

        return m_motionDatas[m_nNowStep];
    }

    /// <summary>
    /// Advances one step. Past the last step, it stays on the last index, stops the motion, and
    /// restarts from step zero when looping. Otherwise a cancelled play stops instead of starting
    /// the next step. Example: with 3 steps at step 2, the index becomes 3, is moved back to 2, and
    /// StopMotionState runs.
    /// </summary>
    public void GoNextStep()
    {
        m_nNowStep++;
        if (m_motionDatas.Length <= m_nNowStep)
        {
            // Keeping the index on the last valid step means GetNowMotionData still returns a step
            // after the sequence ends.
            m_nNowStep--;

            StopMotionState();

            if(m_bLoop)
                StartPlayMotion();
        }
        else
        {
            if (m_bCancelPlay)
                StopMotionState();
            else
                PlayMotion();
        }

        // Runs after any restart, so the next step or the restarted play begins its stay timer at
        // zero.
        m_fNowstayTime = 0.0f;
    }

    /// <summary>
    /// The per-frame driver. It does nothing without an owner, a controller, a current step, or an
    /// active play. Otherwise it updates both progress values, decides whether the current step is
    /// finished, runs the camera effects, and in the lobby swaps idle variants.
    /// </summary>
    public void ProcMotionStateInfo()
    {
        if (m_charOnwer == null)
            return;

        if (m_aniMotionCtrl == null)
            return;

        MotionData motionData = GetNowMotionData();
        if (motionData == null)
            return;

       


        if (!m_bPlayMotion)
            return;
    
        // Progress counts completed steps as whole units, plus the current step's animation rate
        // capped at 1. Example: 4 steps, step 1, rate 0.5 gives 1.5 / 4 = 0.375.
        float nowbuffer = 1 * m_nNowStep;
        float nowStepPlayLate = m_aniMotionCtrl.GetNowAniPlayRate();
        if (nowStepPlayLate >= 1)
            nowStepPlayLate = 1;

        nowbuffer += nowStepPlayLate;

        // m_fTotalPlayRate is the step count set in StartPlayMotion, so this stays within 0..1
        // until clamped at the end.
        m_fNowTotalPlayRate = nowbuffer / m_fTotalPlayRate;
        if (m_fNowTotalPlayRate >= 1)
            m_fNowTotalPlayRate = 1;

        m_fNowTotalPlayRateForCustom = nowbuffer / m_fTotalPlayRateForCustom;
        if (m_fNowTotalPlayRateForCustom >= 1)
            m_fNowTotalPlayRateForCustom = 1;


        // A looping step with a nonzero stay time advances after that many seconds of
        // Time.deltaTime. That is scaled time, so a TIME_SCALE effect lengthens or shortens the
        // wait. Every other step advances when the controller reports its animation is no longer
        // playing.
        if (motionData.m_wrap == WrapMode.Loop && m_fStayTimeMax != 0.0f)
        {
            m_fNowstayTime += Time.deltaTime;
            if (m_fNowstayTime >= m_fStayTimeMax)
            {
                GoNextStep();
            }
        }
        else
        {
            if (!m_aniMotionCtrl.CheckNowAniPlaying())
            {
                GoNextStep();
            }

        }

        //cam 관련.
        ProcCamInfo();


        // Lobby idle alternation runs after the step logic, and PlayMotion here leaves m_nNowStep
        // unchanged. A toggle of 1 means entry 0 of the lobby random set is playing; it is
        // replaced once the reported rate reaches 7. A toggle of 0 means a variant is playing; it
        // is replaced at 0.95.
        if (MainGameManager.GetClass().m_reqSceneType == E_SCENE_TYPE.LOBBY )
        {
            if (m_motionDatasForLobbyRandom.Length > 0)
            {
                if (m_nRandomForLobbyNowStep == 1)
                {
                    if (m_aniMotionCtrl.GetNowAniPlayRate() >= 7)
                    {
                        PlayMotion();
                    }
                }
                else if (m_nRandomForLobbyNowStep == 0)
                {
                    if (m_aniMotionCtrl.GetNowAniPlayRate() >= 0.95f)
                    {
                        PlayMotion();
                    }
                }
            }
        }
    }

    /// <summary>
    /// Moves each camera entry through start and end by comparing overall progress with its
    /// normalized start, middle and end points. Nothing runs when direction is disabled. After a
    /// battle win, only monsters continue. Start and end flags make each entry's activate and end
    /// calls happen at most once per play.
    /// </summary>
    public void ProcCamInfo()
    {
        if (!m_bActiveCamDirection)
            return;
        
        if (m_directionCam == null && BattleSceneManager.GetClass() != null)
            m_directionCam = BattleSceneManager.GetClass().m_cam;

        if (BattleSceneManager.GetClass() != null)
        {
            if (BattleSceneManager.GetClass().m_battleState == E_BATTLE_STATE.WIN)
            {
                if (m_charOnwer.m_charType != E_CHAR_TYPE.MONSTER)
                    return;
            }
        }

        // Without a camera, entries only flip their start and end flags at the right progress.
        // MotionCamDirectionActive and MotionCamDirectionEnd then apply only the time-scale part.
        if (m_directionCam == null)
        {
            float nowbuffer = m_fNowTotalPlayRate;

            for (int i = 0; i < m_camInfos.Length; i++)
            {
                MotionCamInfo infoBuffer = m_camInfos[i];
                if (!infoBuffer.m_bCamDirectionStart)
                {
                    if (nowbuffer >= infoBuffer.m_fStartNormal)
                    {
                        infoBuffer.m_bCamDirectionStart = true;

                        MotionCamDirectionActive(infoBuffer);
                    }
                }
                else
                {
                    if (!infoBuffer.m_bCamDirectionEnd)
                    {
                        if (nowbuffer >= infoBuffer.m_fEndNormal)
                        {
                            infoBuffer.m_bCamDirectionEnd = true;

                            MotionCamDirectionEnd(infoBuffer);
                        }
                    }
                }
            }
        }
        else if (m_camInfos.Length > 0)
        {
            float nowbuffer = m_fNowTotalPlayRate;

            for (int i = 0; i < m_camInfos.Length; i++)
            {
                MotionCamInfo infoBuffer = m_camInfos[i];
                // An entry that starts this frame gets its per-type updates from the next frame
                // on, because the update code is in the else branch.
                if (!infoBuffer.m_bCamDirectionStart)
                {
                    if (nowbuffer >= infoBuffer.m_fStartNormal)
                    {
                        infoBuffer.m_bCamDirectionStart = true;

                        MotionCamDirectionActive(infoBuffer);
                    }
                }
                else
                {
                    if (!infoBuffer.m_bCamDirectionEnd)
                    {
                        if (infoBuffer.m_camType == E_MOTION_CAM_TYPE.TARGET)
                        {
                            // Example: with a middle normal of 0.5, progress 0.25 sets the target
                            // step to 0.5, and it holds at 1 from progress 0.5 on.
                            m_directionCam.m_fTargetModeStep = nowbuffer / infoBuffer.m_fMiddleNormal;
                            if (m_directionCam.m_fTargetModeStep >= 1)
                                m_directionCam.m_fTargetModeStep = 1;

                            float fEndBuffer = nowbuffer / infoBuffer.m_fEndNormal;
                            if (fEndBuffer >= 1)
                            {
                                infoBuffer.m_bCamDirectionEnd = true;

                                MotionCamDirectionEnd(infoBuffer);
                            }
                        }
                        else if (infoBuffer.m_camType == E_MOTION_CAM_TYPE.BLACK)
                        {
                            // The darkening ramps the same way as the target step.
                            // SetColorBlackStep is still called on the frame the entry ends, after
                            // MotionCamDirectionEnd.
                            float fMiddleNormalBuffer = nowbuffer / infoBuffer.m_fMiddleNormal;
                            if (fMiddleNormalBuffer > 1.0f)
                            {
                                fMiddleNormalBuffer = 1;
                            }

                            float fEndBuffer = (nowbuffer) / infoBuffer.m_fEndNormal;
                            if (fEndBuffer >= 1)
                            {
                                infoBuffer.m_bCamDirectionEnd = true;

                                MotionCamDirectionEnd(infoBuffer);
                            }

                            m_directionCam.SetColorBlackStep(fMiddleNormalBuffer, infoBuffer.m_fMaxBlackAlpha);
                        }
                        else if (infoBuffer.m_camType == E_MOTION_CAM_TYPE.SHADER_VALUE)
                        {
                            // This is the fraction of the way from the start normal to the end
                            // normal. Example: start 0.2, end 0.6, progress 0.4 gives 0.5, so the
                            // shader value is midway. Mathf.Lerp also clamps its factor to 0..1.
                            float fStepBuffer = (nowbuffer - infoBuffer.m_fStartNormal) / (infoBuffer.m_fEndNormal - infoBuffer.m_fStartNormal);

                            if (fStepBuffer > 1)
                                fStepBuffer = 1.0f;

                            float fValueBuffer = Mathf.Lerp(infoBuffer.m_fStartShaderValue, infoBuffer.m_fEndShaderValue, fStepBuffer);

                            m_charOnwer.SetShaderValue(infoBuffer.m_strShaderValueName, fValueBuffer);

                            float fEndBuffer = (nowbuffer) / infoBuffer.m_fEndNormal;
                            if (fEndBuffer >= 1)
                            {
                                infoBuffer.m_bCamDirectionEnd = true;

                                MotionCamDirectionEnd(infoBuffer);
                            }
                        }
                        else if (infoBuffer.m_camType == E_MOTION_CAM_TYPE.TIME_SCALE)
                        {
                            // While the entry is active, the time scale is reapplied every frame,
                            // so other changes to Time.timeScale are overwritten until the end
                            // normal.
                            if (nowbuffer >= infoBuffer.m_fStartNormal)
                            {
                                MotionCamDirectionActive(infoBuffer);
                            }

                            if (nowbuffer >= infoBuffer.m_fEndNormal)
                            {
                                infoBuffer.m_bCamDirectionEnd = true;

                                MotionCamDirectionEnd(infoBuffer);
                            }
                        }
                        else
                        {
                            if (nowbuffer >= infoBuffer.m_fEndNormal)
                            {
                                infoBuffer.m_bCamDirectionEnd = true;

                                MotionCamDirectionEnd(infoBuffer);
                            }
                        }
                    }
                }
            }
        }
    }

    /// <summary>
    /// Begins a play at step nStep, 0 by default. Progress is still divided by the full step count,
    /// so starting at step 2 of 4 begins at 0.5. StopMotionState runs before PlayMotion to clear
    /// effects, sounds and camera entries left from any earlier play. m_bPlayMotion is set
    /// afterwards because StopMotionState clears it.
    /// </summary>
    public void StartPlayMotion(int nStep=0)
    {
        if (m_aniMotionCtrl == null)
            return;

        if (m_charOnwer == null)
        {
            // The owner is looked up once, on the controller's object, and only for the player and
            // monster layers. Other layers keep a null owner, and ProcMotionStateInfo returns
            // early for them.
            if (gameObject.layer == (int)CHARACTER_LAYER.PLAYER ||
                gameObject.layer == (int)CHARACTER_LAYER.MONSTER)
            {
                m_charOnwer = m_aniMotionCtrl.GetComponent<Character>();
            }
        }

        m_nRandomForLobbyNowStep = 0;

        m_nNowStep = nStep;
        m_bCancelPlay = false;
        m_fNowTotalPlayRate = 0;
        // This is the divisor for overall progress in ProcMotionStateInfo.
        m_fTotalPlayRate = m_motionDatas.Length;
       
        StopMotionState();
        
        PlayMotion();
        m_bPlayMotion = true;

        m_fTotalPlayLenght = 0;
        // Runs after PlayMotion, so a random entry just placed in slot 0 gets the attribute copy
        // and counts toward the total length.
        for (int i = 0; i < m_motionDatas.Length; i++)
        {
            MotionData motionData = m_motionDatas[i];

            if (motionData.m_bCheckFxAttribute)
            {
                motionData.m_fxAttributeType = m_fxAttributeType;
            }

            // Every step's back-idle move is ignored while playing. StopMotionState sets this back
            // to false.
            motionData.m_moveDataForBackIdle.m_bIgnoreMove = true;

            m_fTotalPlayLenght += motionData.m_fBasePlayTime;
        }

        for (int i = 0; i < m_motionDatas.Length; i++)
        {
            MotionData motionData = m_motionDatas[i];
            for (int j = 0; j < motionData.m_attackDatas.Length; j++)
            {
                AttackInfo attackInfo = motionData.m_attackDatas[j];
                // Every attack entry of every step is reset to unchecked at the start of each
                // play.
                attackInfo.m_bCheck = false;
            }

            motionData.m_moveDataForBackIdle.m_bIgnoreMove = true;
        }

        // Camera flags are cleared only after StopMotionState has ended any entry still running
        // from the previous play.
        for (int i = 0; i < m_camInfos.Length; i++)
        {
            MotionCamInfo infoBuffer = m_camInfos[i];
            infoBuffer.m_bCamDirectionStart = false;
            infoBuffer.m_bCamDirectionEnd = false;
        }

        m_objTargetBuffer = null;
    }

    /// <summary>
    /// Starts the animation for the current step, first replacing slot 0 of m_motionDatas when a
    /// random set applies. Only slot 0 is replaced, whatever the current step is. The step passed
    /// to PlayAnimation is m_nNowStep, which may be a later slot.
    /// </summary>
    void PlayMotion()
    {
        if (m_aniMotionCtrl == null)
            return;
        if (MainGameManager.GetClass().m_reqSceneType == E_SCENE_TYPE.LOBBY)
        {
            // In the lobby the toggle alternates between entry 0 of the lobby random set and a
            // variant. With one entry it always uses 0; with two it uses 1; with more it uses
            // Random.Range(1, Length), which excludes the upper bound. Example: Length 4 picks 1,
            // 2 or 3.
            if (m_motionDatasForLobbyRandom.Length > 0)
            {
                if (m_nRandomForLobbyNowStep == 0)
                {
                    m_motionDatas[0] = m_motionDatasForLobbyRandom[0];

                    m_nRandomForLobbyNowStep = 1;
                }
                else if (m_nRandomForLobbyNowStep == 1)
                {
                    int r = 1;
                    if (m_motionDatasForLobbyRandom.Length == 1)
                    {
                        r = 0;
                    }
                    else if (m_motionDatasForLobbyRandom.Length > 2)
                    {
                        r = Random.Range(1, m_motionDatasForLobbyRandom.Length);
                    }

                    m_motionDatas[0] = m_motionDatasForLobbyRandom[r];

                    m_nRandomForLobbyNowStep = 0;
                }
            }
        }
        else
        {
            // Outside the lobby, with more than one random entry, draws repeat until the chosen
            // entry is a different reference from the one in slot 0. This prevents the same motion
            // from playing twice in a row.
            if (m_motionDatasForRandom.Length > 0)
            {
                int r = 0;
                if(m_motionDatasForRandom.Length > 1)
                {
                    while (true)
                    {
                        r = Random.Range(0, m_motionDatasForRandom.Length);
                        
                        if (m_motionDatas[0] != m_motionDatasForRandom[r])
                            break;
                    }
                }
                m_motionDatas[0] = m_motionDatasForRandom[r];
            }
        }

        m_aniMotionCtrl.PlayAnimation(GetNowMotionData(), !m_bCrossPlay);
    }

    /// <summary>
    /// Ends the current play. Effect entries in all four attribute lists of every step get DeleteFx
    /// with a first argument that depends on whether the animation rate reached 1. It then resets
    /// the stay timer, clears the playing flag, and re-enables back-idle movement. Camera entries
    /// that started but did not finish are closed, and each step's stay sound is stopped.
    /// </summary>
    public void StopMotionState()
    {
         //100%이상이면, 모든 이펙트 삭제
        float nowPlayRate = m_aniMotionCtrl.GetNowAniPlayRate();
        if (nowPlayRate >= 1)
        {
            for(int i = 0; i < m_motionDatas.Length; i++)
            {
                MotionData motionData = m_motionDatas[i];

                for (int j = 0; j < motionData.m_effectData.Length; j++)
                {
                    EffectData effectData = motionData.m_effectData[j];
                    effectData.DeleteFx(false, false);
                }

                for (int j = 0; j < motionData.m_effectDataFire.Length; j++)
                {
                    EffectData effectData = motionData.m_effectDataFire[j];
                    effectData.DeleteFx(false, false);
                }

                for (int j = 0; j < motionData.m_effectDataWater.Length; j++)
                {
                    EffectData effectData = motionData.m_effectDataWater[j];
                    effectData.DeleteFx(false, false);
                }

                for (int j = 0; j < motionData.m_effectDataThunder.Length; j++)
                {
                    EffectData effectData = motionData.m_effectDataThunder[j];
                    effectData.DeleteFx(false, false);
                }
            }
        }
        else
        {
            for (int i = 0; i < m_motionDatas.Length; i++)
            {
                MotionData motionData = m_motionDatas[i];

                for (int j = 0; j < motionData.m_effectData.Length; j++)
                {
                    EffectData effectData = motionData.m_effectData[j];
                    effectData.DeleteFx(true, false); 
                }

                for (int j = 0; j < motionData.m_effectDataFire.Length; j++)
                {
                    EffectData effectData = motionData.m_effectDataFire[j];
                    effectData.DeleteFx(true, false);
                }

                for (int j = 0; j < motionData.m_effectDataWater.Length; j++)
                {
                    EffectData effectData = motionData.m_effectDataWater[j];
                    effectData.DeleteFx(true, false);
                }

                for (int j = 0; j < motionData.m_effectDataThunder.Length; j++)
                {
                    EffectData effectData = motionData.m_effectDataThunder[j];
                    effectData.DeleteFx(true, false);
                }
            }
        }

        m_fNowstayTime = 0.0f;
        m_bPlayMotion = false;

        for (int i = 0; i < m_motionDatas.Length; i++)
        {
            MotionData motionData = m_motionDatas[i];
            motionData.m_moveDataForBackIdle.m_bIgnoreMove = false;
        }

        //cam 관련 끝내기
        if (m_camInfos.Length > 0)
        {
            for (int i = 0; i < m_camInfos.Length; i++)
            {
                MotionCamInfo infoBuffer = m_camInfos[i];
                // Marking these entries as ended before calling MotionCamDirectionEnd keeps
                // ProcCamInfo from ending them a second time.
                if (infoBuffer.m_bCamDirectionStart && !infoBuffer.m_bCamDirectionEnd)
                {
                    infoBuffer.m_bCamDirectionEnd = true;

                    MotionCamDirectionEnd(infoBuffer);
                }
            }
        }

        for(int i = 0; i < m_motionDatas.Length; i++)
        {
            MotionData motionData = m_motionDatas[i];
            SoundFXManager.GetClass().StopFx(motionData.m_nFxSoundIndexForStay);
        }
    }

    /// <summary>
    /// Applies a camera entry's start effect. The argument must be a MotionCamInfo, or the cast
    /// throws. During a battle EVENT nothing is applied. Real-time PvP skips time scaling, and
    /// open-field and world-raid modes skip BLACK, TARGET and motion blur. The callers still set
    /// the start flag in these cases, so the matching end call runs later anyway.
    /// </summary>
    void MotionCamDirectionActive(object value)
    {
        MotionCamInfo info = (MotionCamInfo)value;

        if (BattleSceneManager.GetClass() != null)
        {
            if (BattleSceneManager.GetClass().m_battleState == E_BATTLE_STATE.EVENT)
                return;

            if (BattleSceneManager.GetClass().m_battleModeType == E_BATTLE_MODE_TYPE.REAL_TIME_PVP)
            {
                if (info.m_camType == E_MOTION_CAM_TYPE.TIME_SCALE)
                    return;
            }
            else if (BattleSceneManager.GetClass().m_battleModeType == E_BATTLE_MODE_TYPE.OPEN_FIELD || BattleSceneManager.GetClass().m_battleModeType == E_BATTLE_MODE_TYPE.WORLD_RAID )
            {
                if (info.m_camType == E_MOTION_CAM_TYPE.BLACK || info.m_camType == E_MOTION_CAM_TYPE.TARGET ||
                    info.m_camType == E_MOTION_CAM_TYPE.MOTION_BLUR)
                    return;
            }
        }

        if (m_directionCam == null && BattleSceneManager.GetClass() != null)
            m_directionCam = BattleSceneManager.GetClass().m_cam;


        // With no camera available, time scaling is the only effect applied.
        if (m_directionCam == null)
        {
            switch (info.m_camType)
            {
                case E_MOTION_CAM_TYPE.TIME_SCALE:
                    {
                        Time.timeScale = info.m_fTimeScale;
                        break;
                    }
            }
        }
        else
        {
            switch (info.m_camType)
            {
                case E_MOTION_CAM_TYPE.BASE:
                    {
                        // These offsets are added to the camera's next values and taken back off
                        // by the BASE case of MotionCamDirectionEnd. The two calls therefore need
                        // to stay paired.
                        m_directionCam.nextDistance += info.m_fCamAddValueLenght;
                        m_directionCam.nextCamAngleH += info.m_fCamAddAngleH;
                        m_directionCam.nextCamAngleV += info.m_fCamAddAngleV;
                        break;
                    }
                case E_MOTION_CAM_TYPE.SHAKE:
                    {
                        m_directionCam.RunShakeCam(-1, info.m_fShakePower);
                        break;
                    }
                case E_MOTION_CAM_TYPE.BLACK:
                    {
                        m_directionCam.PlayTargetImpactBlack(true);
                        break;
                    }
                case E_MOTION_CAM_TYPE.TARGET:
                    {
                        m_directionCam.m_bTargetStandardMode = true;
                        m_directionCam.m_fTargetModeStep = 0;
                        // The current target is saved before switching, so MotionCamDirectionEnd
                        // can restore it.
                        m_objTargetBuffer = m_directionCam.TargetObject;

                        //제일 가까운 순으로 찾는다.
                        GameObject target = null;
                        // Picks the target closest to the camera. Because the comparison uses <=,
                        // ties go to the later entry. With an empty list the target becomes null,
                        // and objects farther than this starting distance are never chosen.
                        float nowNearDis = 9.999999e+006f;
                        for (int i = 0; i < info.m_objTargets.Length; i++)
                        {
                            GameObject obj = info.m_objTargets[i];

                            float disBuffer = Vector3.Distance(obj.transform.position, m_directionCam.transform.position);
                            if (disBuffer <= nowNearDis)
                            {
                                target = obj;
                                nowNearDis = disBuffer;
                            }
                        }

                        m_directionCam.TargetObject = target;
                        break;
                    }
                case E_MOTION_CAM_TYPE.TIME_SCALE:
                    {
                        Time.timeScale = info.m_fTimeScale;
                        break;
                    }
                case E_MOTION_CAM_TYPE.LIGHT:
                    {
                        
                        break;
                    }
                case E_MOTION_CAM_TYPE.SHADER_VALUE:
                    {
                        break;
                    }
                case E_MOTION_CAM_TYPE.MOTION_BLUR:
                    {
                        // Motion blur only turns on when the local user's graphics settings allow
                        // it. Turning it off in MotionCamDirectionEnd is not gated.
                        if (MainGameManager.GetClass().m_nineLocalUserInfo.m_grapicStateInfo.m_bMotionBlur)
                        {
                            m_directionCam.ActiveMotionBlur(true, info.m_fMotionBlurAmount);
                        }
                        break;
                    }
            }
        }
    }
    /// <summary>
    /// Undoes what MotionCamDirectionActive applied for the same entry type. Time scale returns to
    /// 1 and BASE offsets are subtracted except during a battle EVENT. Without a camera, only the
    /// time-scale reset runs.
    /// </summary>
    void MotionCamDirectionEnd(object value)
    {
        MotionCamInfo info = (MotionCamInfo)value;

        if (m_directionCam == null && BattleSceneManager.GetClass() != null)
            m_directionCam = BattleSceneManager.GetClass().m_cam;


        if (m_directionCam == null)
        {
            switch(info.m_camType)
            {
                case E_MOTION_CAM_TYPE.TIME_SCALE:
                    {
                        if (BattleSceneManager.GetClass() != null)
                        {
                            if (BattleSceneManager.GetClass().m_battleState != E_BATTLE_STATE.EVENT)
                            {
                                Time.timeScale = 1;
                            }
                        }
                        else
                        {
                            Time.timeScale = 1;
                        }

                        break;
                    }
            }
            return;
        }

        switch (info.m_camType)
        {
            case E_MOTION_CAM_TYPE.BASE:
                {
                    if (BattleSceneManager.GetClass() != null)
                    {
                        if (BattleSceneManager.GetClass().m_battleState != E_BATTLE_STATE.EVENT)
                        {
                            m_directionCam.nextDistance -= info.m_fCamAddValueLenght;
                            m_directionCam.nextCamAngleH -= info.m_fCamAddAngleH;
                            m_directionCam.nextCamAngleV -= info.m_fCamAddAngleV;
                        }
                    }
                    else
                    {
                        m_directionCam.nextDistance -= info.m_fCamAddValueLenght;
                        m_directionCam.nextCamAngleH -= info.m_fCamAddAngleH;
                        m_directionCam.nextCamAngleV -= info.m_fCamAddAngleV;
                    }
                    break;
                }
            case E_MOTION_CAM_TYPE.SHAKE:
                {
                    m_directionCam.EndShakeCam();
                    break;
                }
            case E_MOTION_CAM_TYPE.BLACK:
                {
                    m_directionCam.PlayTargetImpactBlack(false);
                    break;
                }
            case E_MOTION_CAM_TYPE.TARGET:
                {
                    // During an EVENT, the target is restored only if the current battle area has
                    // a boss appearance sequence. Otherwise the camera stays in target mode on the
                    // chosen object.
                    if (BattleSceneManager.GetClass() != null)
                    {
                        if (BattleSceneManager.GetClass().m_battleState != E_BATTLE_STATE.EVENT)
                        {
                            m_directionCam.m_bTargetStandardMode = false;
                            m_directionCam.m_fTargetModeStep = 0;
                            if (m_objTargetBuffer != null)
                            {
                                m_directionCam.TargetObject = m_objTargetBuffer;
                            }
                        }
                        else
                        {
                            BattleAreaInfo areaInfoBuffer = BattleAreaManager.GetClass().GetNowAreaInfo();
                            if (areaInfoBuffer != null)
                            {
                                if (areaInfoBuffer.m_bossAppearSequence != null)
                                {
                                    m_directionCam.m_bTargetStandardMode = false;
                                    m_directionCam.m_fTargetModeStep = 0;
                                    if (m_objTargetBuffer != null)
                                    {
                                        m_directionCam.TargetObject = m_objTargetBuffer;
                                    }
                                }
                            }
                        }
                    }
                    else
                    {
                        m_directionCam.m_bTargetStandardMode = false;
                        m_directionCam.m_fTargetModeStep = 0;
                        if (m_objTargetBuffer != null)
                        {
                            m_directionCam.TargetObject = m_objTargetBuffer;
                        }
                    }
                    break;
                }
            case E_MOTION_CAM_TYPE.TIME_SCALE:
                {
                    if (BattleSceneManager.GetClass() != null)
                    {
                        if (BattleSceneManager.GetClass().m_battleState != E_BATTLE_STATE.EVENT)
                        {
                            Time.timeScale = 1;
                        }
                    }
                    else
                    {
                        Time.timeScale = 1;
                    }

                    break;
                }
            case E_MOTION_CAM_TYPE.LIGHT:
                {
                    
                    break;
                }
            case E_MOTION_CAM_TYPE.SHADER_VALUE:
                {
                    break;
                }
            case E_MOTION_CAM_TYPE.MOTION_BLUR:
                {
                    m_directionCam.ActiveMotionBlur(false, info.m_fMotionBlurAmount);
                    break;
                }
        }
    }

    /// <summary>
    /// Returns the first effect, in step order, whose bullet marker flag is set. Only the basic
    /// effect lists are searched, not the fire, water or thunder lists, and the result is null when
    /// none is flagged.
    /// </summary>
    public EffectData GetBulletMarkerEffectData()
    {
        for (int i = 0; i < m_motionDatas.Length; i++)
        {
            MotionData motionData = m_motionDatas[i];

            for (int j = 0; j < motionData.m_effectData.Length; j++)
            {
                if (motionData.m_effectData[j].m_bBulletMarker)
                {
                    return motionData.m_effectData[j];
                }
            }
        }

        return null;
    }

    /// <summary>
    /// Forwards to the controller's play time, or returns 0 when no controller is assigned.
    /// </summary>
    public float GetNowPlayAniBaseTime()
    {
        if(m_aniMotionCtrl != null)
            return m_aniMotionCtrl.GetAniPlayTime();

        return 0.0f;
    }
}
