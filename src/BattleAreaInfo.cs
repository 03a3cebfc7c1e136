/*
 * Runs one battle area in the scene. A trigger collider notices the selected character entering;
 * it then applies the DEFAULT camera, reports the area number to BattleAreaManager, raises the
 * walls and starts the area's monster wave and start event. The area also plays camera presets
 * (Camproperty entries matched by CAM_USE_TYPE) for boss and master appearance and death, clear,
 * fail and start moments. These presets change Time.timeScale and schedule ReleaseCamProperty
 * through TimerEx, which hands the camera back to the selected character. m_nowCamProperty is the
 * shared state: PlayCamProperty sets it, FixedUpdate keeps reapplying parts of it, and
 * ReleaseCamProperty reads it to choose what to restore. Awake must run before the rest, because
 * it finds the MoveCamera and the child MonsterWaveController that most methods use without null
 * checks.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using WellFired;

/// <summary>
/// Area 씬 오브젝트에 붙이는 스크립트.
/// m_startEvent : Area 시작 시 실행된다.
/// m_mobWaveCtrl : 영역 진입 시 생성되는 몬스터. Area에 원하는 만큼 붙이면 된다. 파라미터로 생성 위치 설정하는 옵션이 있다.
/// m_endEvent : 몬스터를 모두 잡으면 실행된다.
/// </summary>
public class BattleAreaInfo : MonoBehaviour
{
    /// <summary>
    /// Hold the target and character given to SetCamProperty for BOSS_DIE, so that RunBossDie can
    /// replay the preset on them later; as a timer callback it receives no arguments.
    /// </summary>
    GameObject m_bufferTarget;
    Character m_bufferCharacter;

    // Area 진입 시 실행되는 이벤트 클래스
    public AreaEventInfo m_startEvent;

    // 몬스터 생성 클래스
    public MonsterWaveController m_mobWaveCtrl;

    // Area 탈출 시 실행되는 이벤트 클래스
    public AreaEventInfo m_endEvent;

    // 영역 내 이벤트 연출 시 필요한 카메라 속성을 정의한 배열
    public Camproperty[] m_arrCamProperty = null;

    // 영역 이동을 위한 번호. 리스트의 인덱스번호와 동일하며, 0번부터 순차적으로 증가시켜서 설정하면 된다.
    public int m_nAreaNum = 0;

    // 진입용 벽
    public BattleAreaWall m_areaWallIn = null;
    // 나가기용 벽
    public BattleAreaWall m_areaWallOut = null;

    // 영역 이동 시 이동하게 될 포지션

    public GameObject m_areaMoveBasePos;

    /// <summary>
    /// Set only by its initializer or the inspector; no method in this class reads it.
    /// </summary>
    public AREA_TYPE m_eAreaType = AREA_TYPE.START;

    /// <summary>
    /// Preset currently in effect, or null. PlayCamProperty sets it (to null when no preset
    /// matches), and FixedUpdate and ReleaseCamProperty branch on its use type.
    /// </summary>
    public Camproperty m_nowCamProperty;

    // 21-04-26 스테이지 보기 기능 개선
    public bool m_bNowStay;

    // Area 타일 모형 활성 상태에 대한 설정 여부
    public bool m_bShowAreaBox = true;

    /// <summary>
    /// Candidate points for GetRandomPosition. OnDestroy walks this array, so it must not be null.
    /// </summary>
    public GameObject[] m_randomPosInfos;

    // 21-07-20
    public WellFired.USSequencer m_bossAppearSequence;
    /// <summary>
    /// Boss position saved by MakeBossAppearSequence before the boss is moved away for the
    /// cutscene; EndBossAppearSequence puts the boss back here.
    /// </summary>
    Vector3 bossMonsterPos = Vector3.zero;
    /// <summary>
    /// True from MakeBossAppearSequence until EndBossAppearSequence finishes.
    /// </summary>
    public bool m_bPlayBossCutScene = false;

    /// <summary>
    /// Found on Camera.main in Awake. Most camera code below dereferences it directly.
    /// </summary>
    MoveCamera m_movingCam;

    /// <summary>
    /// Boss rotation saved at cutscene start and put back when the sequence ends.
    /// </summary>
    Quaternion m_fBossAppearRotationBuffer;

    /// find current event campproperty ////////////////////////////////////////////////
    public Camproperty FindCurrentCamProperty(CAM_USE_TYPE eType)
    {
        // Linear scan that returns the first preset whose use type matches, so a later duplicate
        // of the same type is never returned. Returns null when none matches; callers that go
        // straight to its fields need that preset to exist.
        for(int i = 0; i < m_arrCamProperty.Length; i++)
        {
            if(m_arrCamProperty[i].m_eUseType == eType)
            {
                return m_arrCamProperty[i];
            }
        }

        return null;
    }

    /// <summary>
    /// Prepares some presets in code before playing them. In SOLO mode a START_EVENT request
    /// returns here and plays nothing.
    /// </summary>
    public void SetCamProperty(CAM_USE_TYPE type, GameObject objTarget = null, Character character = null)
    {
        if (BattleSceneManager.GetClass().m_battleModeType == E_BATTLE_MODE_TYPE.SOLO)
        {
            if (type == CAM_USE_TYPE.START_EVENT)
            {
                return;
            }
        }

        if (type == CAM_USE_TYPE.BOSS_DIE)
        {
            // BOSS_DIE is built in code: if the inspector array has no such entry, the array is
            // copied into one that is one element longer and a new preset is appended, so later
            // lookups find it.
            Camproperty cam = FindCurrentCamProperty(type);

            if(cam == null)
            {
                Camproperty[] newCams = new Camproperty[m_arrCamProperty.Length + 1];

                for(int i = 0; i < m_arrCamProperty.Length; i++)
                {
                    newCams[i] = m_arrCamProperty[i];
                }

                cam = new Camproperty();
                cam.m_eUseType = type;
                newCams[newCams.Length - 1] = cam;

                m_arrCamProperty = newCams;
            }

            // These values overwrite whatever the preset held. The horizontal angle is added to
            // rather than set, so each boss death turns it a further 20 degrees, e.g. 10 -> 30 ->
            // 50 over repeated calls.
            cam.fTimeScale = 0.02f;
            cam.fTimeScaleSpeed = 20f;

            cam.fCamDis = 3.4f;
            cam.fPlayTime = 1.4f;
            cam.bShakeCam = false;

            cam.fShakePower = 10.0f;
            cam.fShakeTime = 0.2f;

            cam.fMoveSpeed = 20f;
            cam.fRoateSpeed = 6f;
            cam.fCamAngleV = 30f;
            cam.fCamAngleH += 20f;

            if (character != null)
            {
                character.RestoreHitColor();
            }

            // Near-freeze at 2% speed. The camera's real-time flag lets it keep moving while the
            // game is slowed.
            Time.timeScale = 0.02f;

            m_movingCam.m_bRealTime = true;
            
            m_movingCam.RunShakeCam(0.2f, 20.0f);

            // In the two raid modes the camera's current target replaces the passed target, and
            // the character comes from that object, so the caller's arguments are ignored there.
            if (BattleSceneManager.GetClass().m_battleModeType == E_BATTLE_MODE_TYPE.SINSU_RAID || BattleSceneManager.GetClass().m_battleModeType == E_BATTLE_MODE_TYPE.FRIEND_RAID)
            {
                cam.fPlayTime = 0.4f;
                objTarget = m_movingCam.TargetObject;
                character = objTarget.GetComponent<Character>();
            }

            m_bufferCharacter = character;
            m_bufferTarget = objTarget;

            // One-shot timer that runs RunBossDie after 1.0. Meanwhile the PlayCamProperty call at
            // the end of this method already plays BOSS_DIE once at the frozen speed, and
            // RunBossDie plays it a second time at 0.4.
            TimerEx.GetClass().AddTimerExInfo(1.0f, 1, RunBossDie, true);
        }

        // Defense event modes need a CLEAR_EVENT preset. One is created with fixed values only
        // when missing; an existing entry is left as the inspector set it.
        if (BattleSceneManager.GetClass().m_battleModeType == E_BATTLE_MODE_TYPE.EVENT_BATTLE_DEFENSE ||
           BattleSceneManager.GetClass().m_battleModeType == E_BATTLE_MODE_TYPE.EVENT_BATTLE_MOVING_DEFENSE)
        {
            if (type == CAM_USE_TYPE.CLEAR_EVENT)
            {
                Camproperty cam = FindCurrentCamProperty(type);

                if (cam == null)
                {
                    Camproperty[] newCams = new Camproperty[m_arrCamProperty.Length + 1];

                    for (int i = 0; i < m_arrCamProperty.Length; i++)
                    {
                        newCams[i] = m_arrCamProperty[i];
                    }

                    cam = new Camproperty();
                    cam.m_eUseType = type;
                    cam.fTimeScale = 1f;
                    cam.fCamDis = 3.4f;
                    cam.fPlayTime = 1.4f;
                    cam.bShakeCam = true;
                    cam.fShakePower = 10.0f;
                    cam.fShakeTime = 0.2f;

                    cam.fMoveSpeed = 20f;
                    cam.fRoateSpeed = 6f;
                    cam.fCamAngleV = 30f;
                    // Added to whatever value a new Camproperty starts with.
                    cam.fCamAngleH += 20f;
                    newCams[newCams.Length - 1] = cam;

                    m_arrCamProperty = newCams;
                }
            }
        }

        PlayCamProperty(type, objTarget, character);
    }

    /// <summary>
    /// Applies a preset to the MoveCamera and starts its side effects: time scale, UI hiding,
    /// battle state, BGM and release timers. m_nowCamProperty is set before the null check, so an
    /// unknown type clears the current preset and returns.
    /// </summary>
    void PlayCamProperty(CAM_USE_TYPE type, GameObject objTarget = null, Character character = null)
    {
        Camproperty cam = FindCurrentCamProperty(type);

        m_nowCamProperty = cam;

        if (cam == null)
        {
            return;
        }
        m_nowCamProperty.m_bPlaying = true;

        if (BattleSceneManager.GetClass().m_battleModeType == E_BATTLE_MODE_TYPE.SOLO || BattleSceneManager.GetClass().m_battleModeType == E_BATTLE_MODE_TYPE.FRIEND_RAID ||
            BattleSceneManager.GetClass().m_battleModeType == E_BATTLE_MODE_TYPE.PVP || BattleSceneManager.GetClass().m_battleModeType == E_BATTLE_MODE_TYPE.REAL_TIME_PVP ||
            BattleSceneManager.GetClass().m_battleModeType == E_BATTLE_MODE_TYPE.DEFENSE_STAGE || BattleSceneManager.GetClass().m_battleModeType == E_BATTLE_MODE_TYPE.EVENT_BATTLE_DEFENSE ||
            BattleSceneManager.GetClass().m_battleModeType == E_BATTLE_MODE_TYPE.EVENT_BATTLE_MOVING_DEFENSE || BattleSceneManager.GetClass().m_battleModeType == E_BATTLE_MODE_TYPE.INFINITI_TOWER ||
            BattleSceneManager.GetClass().m_battleModeType == E_BATTLE_MODE_TYPE.SINSU_RAID || BattleSceneManager.GetClass().m_battleModeType == E_BATTLE_MODE_TYPE.ELITE_DUNGEON)
        {
            // In these modes the clear shot needs a DEFAULT preset. Only its horizontal angle is
            // kept; the distance ends at 2.7 and the vertical angle at 0.61.
            if (type == CAM_USE_TYPE.CLEAR_EVENT)
            {
                Camproperty defaultCam = FindCurrentCamProperty(CAM_USE_TYPE.DEFAULT);

                cam.fCamDis = defaultCam.fCamDis;
                cam.fCamAngleH = defaultCam.fCamAngleH;
                cam.fCamAngleV = defaultCam.fCamAngleV;

                // 2021-09-28 로비에서 캐릭터 x축 반대방향으로 셋팅되어있어 값 변경
                cam.fCamDis = 2.4f;
                cam.fCamDis = 2.7f;
                cam.fCamAngleV = 0.61f;

                if (BattleSceneManager.GetClass().m_battleModeType != E_BATTLE_MODE_TYPE.SINSU_RAID)
                {
                    if (BattleSceneManager.GetClass().m_battleModeType == E_BATTLE_MODE_TYPE.EVENT_BATTLE_DEFENSE ||
                        BattleSceneManager.GetClass().m_battleModeType == E_BATTLE_MODE_TYPE.EVENT_BATTLE_MOVING_DEFENSE)
                    {
                        // The current camera-to-offset-transform displacement becomes the follow
                        // offset, so the camera does not jump when the new distance and angles
                        // take over. For example, camera (0,5,-10) and offset transform (0,1,0)
                        // give offset (0,4,-10).
                        Vector3 vecResult = m_movingCam.transform.position - m_movingCam.m_transformForOffset.position;

                        m_movingCam.fOffsetX = vecResult.x;
                        m_movingCam.fOffsetY = vecResult.y;
                        m_movingCam.fOffsetZ = vecResult.z;
                    }
                    else
                    {
                        // 2021-04-26
                        Vector3 vecResult = m_movingCam.transform.position - m_movingCam.m_transformForOffset.position;

                        m_movingCam.fOffsetX = vecResult.x; // 2021-09-18 이벤트 연출 중 캐릭터 마스터 생성 시 캐릭터 정면이 카메라를 바라봤던 현상 방지
                        m_movingCam.fOffsetY = vecResult.y;
                        m_movingCam.fOffsetZ = vecResult.z;
                    }
                }

                // The clear shot also narrows the field of view to 25 and hides the defense NPC.
                m_movingCam.SetFov(25.0f);

                CharacterManager.GetClass().SetVisibleDefenseNpc(false);
            }
        }

        m_movingCam.EndShakeCam();

        if (m_movingCam != null)
        {
            // Game speed follows the preset: 1 for normal play, small values for slow motion.
            Time.timeScale = cam.fTimeScale;

            m_movingCam.m_bTargetStandardMode = false;

            switch (type)
            {
                case CAM_USE_TYPE.DEFAULT:
                    // Only DEFAULT writes the base values as well as the next values; every other
                    // case below changes only the next values or the target.
                    m_movingCam.baseNextDistance = cam.fCamDis;
                    m_movingCam.baseNextCamAngleH = cam.fCamAngleH;
                    m_movingCam.baseNextCamAngleV = cam.fCamAngleV;
                    m_movingCam.nextDistance = cam.fCamDis;
                    m_movingCam.nextCamAngleH = cam.fCamAngleH;
                    m_movingCam.nextCamAngleV = cam.fCamAngleV;
                    break;
                case CAM_USE_TYPE.BOSS_EVENT:
                    m_movingCam.TargetObject = objTarget;
                    m_movingCam.nextDistance = cam.fCamDis;
                    m_movingCam.nextCamAngleH = cam.fCamAngleH;
                    m_movingCam.nextCamAngleV = cam.fCamAngleV;
                    // Raises the framing by 1 during the boss intro. ReleaseCamProperty subtracts
                    // the same 1, so these two must stay paired or the offset drifts after each
                    // boss.
                    m_movingCam.fOffsetY += 1.0f;
                    m_movingCam.moveSpeed = cam.fMoveSpeed;
                    m_movingCam.rotationSpeed = cam.fRoateSpeed;
                    TimerEx.GetClass().AddTimerExInfo(cam.fPlayTime, 1, ReleaseCamProperty);

                    BattleSceneUIManager.GetClass().ShowBaseUI(false);

                    BattleSceneManager.GetClass().SetBattleState(E_BATTLE_STATE.EVENT);

                    // Auto battle is switched off and the character idled during the intro;
                    // RunFreeBossEvent switches auto back on when the save data still asks for it.
                    if (MainGameManager.GetClass().m_localSaveData.IsAutoBattle())
                    {
                        CharacterManager.GetClass().m_NowSelectChar.SetAutoMode(false);
                        CharacterManager.GetClass().m_NowSelectChar.SetMotionState(E_CHAR_MOTION_STATE.IDEL, true, true);
                    }

                    BattleSceneUIManager.GetClass().CreateBossAppreaDirection(character.m_uId, "Prefabs/UI/BossApprear/Panel_Boss_Appear_Direction");

                    // The freeze begins at the smaller of the freeze start and the play time, so
                    // it never starts after the release timer. Freeze 0.8 and play 1.4 give 0.8;
                    // freeze 2.0 and play 1.4 give 1.4.
                    float timing = (cam.fFreezeStartTime < cam.fPlayTime) ? cam.fFreezeStartTime : cam.fPlayTime;

                    TimerEx.GetClass().AddTimerExInfo(timing, 1, StartBossAppearDirection);

                    // Boss BGM comes from each mode's own stage table. SINSU_RAID and unlisted
                    // modes keep the current music.
                    if (BattleSceneManager.GetClass().m_battleModeType == E_BATTLE_MODE_TYPE.SOLO)
                    {
                        DTStageInfo stageInfo = GameDataManager.GetClass().GetDTStageInfo(MainGameManager.GetClass().m_nNowSelectStageTid);

                        if (stageInfo != null)
                        {
                            SoundBGMManager.GetClass().PlayBgm(stageInfo.nBgmTidForBoss);
                        }
                    }
                    else if (BattleSceneManager.GetClass().m_battleModeType == E_BATTLE_MODE_TYPE.SINSU_RAID)
                    {

                    }
                    else if (BattleSceneManager.GetClass().m_battleModeType == E_BATTLE_MODE_TYPE.FRIEND_RAID)
                    {
                        DTAiPartyRaidStageInfo stageInfo = GameDataManager.GetClass().GetDTAiPartyRaidStageInfo(MainGameManager.GetClass().m_nNowSelectAiPartyRaidStageTid);

                        if (stageInfo != null)
                        {
                            SoundBGMManager.GetClass().PlayBgm(stageInfo.nBgmTidForBoss);
                        }
                    }
                    // Raid 2.0
                    else if (BattleSceneManager.GetClass().m_battleModeType == E_BATTLE_MODE_TYPE.DEFENSE_STAGE)
                    {
                        the_nine_define.E_DEFENSE_STAGE_LEVEL eStageLevel = MainGameManager.GetClass().m_eNowSelectDefenseLevel;
                        int townTid = MainGameManager.GetClass().m_townInfo.town_tid;

                        DTDefenseStageInfo stageInfo = GameDataManager.GetClass().GetDTDefenseStageInfo(townTid, eStageLevel);

                        if (stageInfo != null)
                        {
                            SoundBGMManager.GetClass().PlayBgm(stageInfo.nBgmTidForBoss);
                        }
                    }

                    if (CharacterManager.GetClass().m_NowSelectChar.m_characterConteroller != null)
                    {
                        CharacterManager.GetClass().m_NowSelectChar.SetMotionState(E_CHAR_MOTION_STATE.IDEL, true, true);
                    }

                    // 2021-09-04 보스 컷씬 다운 수정
                    BattleAreaManager.GetClass().GetNowMonsterWaveController().ShowMonster(false);

                    break;
                case CAM_USE_TYPE.CLEAR_EVENT:
                    // No release timer is scheduled, and the horizontal angle is not set here.
                    // FixedUpdate keeps driving the clear framing every fixed step, and
                    // ReleaseCamProperty returns early for this type.
                    m_movingCam.nextDistance = cam.fCamDis;
                    m_movingCam.nextCamAngleV = cam.fCamAngleV;
                    m_movingCam.moveSpeed = cam.fMoveSpeed;
                    m_movingCam.rotationSpeed = cam.fRoateSpeed;
                    break;
                case CAM_USE_TYPE.FAIL_EVENT:
                    m_movingCam.nextDistance = cam.fCamDis;
                    m_movingCam.nextCamAngleH = cam.fCamAngleH;
                    m_movingCam.nextCamAngleV = cam.fCamAngleV;
                    m_movingCam.moveSpeed = cam.fMoveSpeed;
                    m_movingCam.rotationSpeed = cam.fRoateSpeed;

                    if (BattleSceneManager.GetClass() != null &&
                        BattleSceneManager.GetClass().m_battleModeType == E_BATTLE_MODE_TYPE.FRIEND_RAID)
                    {
                        Vector3 vecResult = m_movingCam.transform.position - m_movingCam.m_transformForOffset.position;

                        m_movingCam.fOffsetX = vecResult.x;
                        m_movingCam.fOffsetY = vecResult.y;
                        m_movingCam.fOffsetZ = vecResult.z;
                    }


                    // The vertical angle ends at 32.5 whatever the preset holds.
                    m_movingCam.nextCamAngleV = 32.5f;
                    break;
                case CAM_USE_TYPE.START_EVENT:
                    m_movingCam.nextDistance = cam.fCamDis;
                    m_movingCam.nextCamAngleH = cam.fCamAngleH;
                    m_movingCam.nextCamAngleV = cam.fCamAngleV;
                    m_movingCam.moveSpeed = cam.fMoveSpeed;
                    m_movingCam.rotationSpeed = cam.fRoateSpeed;
                    // The battle stays in the EVENT state until ReleaseCamProperty runs after the
                    // play time.
                    TimerEx.GetClass().AddTimerExInfo(cam.fPlayTime, 1, ReleaseCamProperty);

                    BattleSceneManager.GetClass().SetBattleState(E_BATTLE_STATE.EVENT);

                    if(cam.m_bTargetFreeMode)
                        CharacterManager.GetClass().m_NowSelectChar.SetBaseCamTarget();

                    break;
                case CAM_USE_TYPE.BOSS_DIE:
                    // These writes change the stored preset after Time.timeScale was already set
                    // from it above. The 0.5 takes effect only where FixedUpdate reapplies the
                    // preset, which is SOLO while the preset is playing.
                    cam.fCamDis = 3.0f;
                    cam.fTimeScale = 0.5f;

                    m_movingCam.TargetObject = objTarget;
                    m_movingCam.nextDistance = cam.fCamDis;
                    m_movingCam.nextCamAngleH = cam.fCamAngleH;
                    m_movingCam.nextCamAngleV = cam.fCamAngleV;
                    TimerEx.GetClass().AddTimerExInfo(cam.fPlayTime, 1, ReleaseCamProperty);

                    m_movingCam.m_coolMotionBlur.enabled = true;

                    // Blur runs for 40% of the play time: 1.4 gives 0.56, and the raid play time
                    // of 0.4 gives 0.16.
                    m_movingCam.m_coolMotionBlur.Play(cam.fPlayTime * 0.4f);

                    BattleSceneUIManager.GetClass().ShowBaseUI(false);
                    BattleSceneUIManager.GetClass().m_raidBattleUIController.BattleUIShowHide(false);
                    BattleSceneUIManager.GetClass().m_defenseTargetGauageCtrl.gameObject.SetActive(false);

                    if (BattleSceneManager.GetClass().m_battleModeType != E_BATTLE_MODE_TYPE.SINSU_RAID ||
                       BattleSceneManager.GetClass().m_battleModeType != E_BATTLE_MODE_TYPE.FRIEND_RAID)
                    {
                        m_movingCam.m_coolMotionBlur.enabled = true;

                        m_movingCam.m_coolMotionBlur.Play(cam.fPlayTime * 0.4f);
                    }

                    BattleSceneManager.GetClass().SetBattleState(E_BATTLE_STATE.EVENT);

                    // A running character is put back to idle, so it does not keep running through
                    // the slow-motion shot.
                    if (CharacterManager.GetClass().m_NowSelectChar.m_nowCharMotionState == E_CHAR_MOTION_STATE.RUN)
                    {
                        CharacterManager.GetClass().m_NowSelectChar.SetMotionState(E_CHAR_MOTION_STATE.IDEL, true, true);
                    }
                    break;
                // Mirrors BOSS_EVENT for a master, with two differences: the offset is not raised
                // and other monsters stay visible. BGM comes from the solo stage table in every
                // mode.
                case CAM_USE_TYPE.MASTER_EVENT:
                    m_movingCam.TargetObject = objTarget;
                    m_movingCam.nextDistance = cam.fCamDis;
                    m_movingCam.nextCamAngleH = cam.fCamAngleH;
                    m_movingCam.nextCamAngleV = cam.fCamAngleV;
                    m_movingCam.moveSpeed = cam.fMoveSpeed;
                    m_movingCam.rotationSpeed = cam.fRoateSpeed;
                    TimerEx.GetClass().AddTimerExInfo(cam.fPlayTime, 1, ReleaseCamProperty);

                    BattleSceneUIManager.GetClass().ShowBaseUI(false);

                    BattleSceneManager.GetClass().SetBattleState(E_BATTLE_STATE.EVENT);

                    if (MainGameManager.GetClass().m_localSaveData.IsAutoBattle())
                    {
                        CharacterManager.GetClass().m_NowSelectChar.SetAutoMode(false);
                        CharacterManager.GetClass().m_NowSelectChar.SetMotionState(E_CHAR_MOTION_STATE.IDEL, true, true);
                    }

                    BattleSceneUIManager.GetClass().CreateBossAppreaDirection(character.m_uId, "Prefabs/UI/BossApprear/Panel_Boss_Appear_Direction");

                    float timing1 = (cam.fFreezeStartTime < cam.fPlayTime) ? cam.fFreezeStartTime : cam.fPlayTime;

                    // Same min(freeze start, play time) timing as BOSS_EVENT, but it triggers
                    // StartMasterAppearDirection.
                    TimerEx.GetClass().AddTimerExInfo(timing1, 1, StartMasterAppearDirection);

                    {
                        DTStageInfo stageInfo = GameDataManager.GetClass().GetDTStageInfo(MainGameManager.GetClass().m_nNowSelectStageTid);

                        if (stageInfo != null)
                        {
                            SoundBGMManager.GetClass().PlayBgm(stageInfo.nBgmTidForMaster);
                        }
                    }

                    if (CharacterManager.GetClass().m_NowSelectChar.m_characterConteroller != null)
                    {
                        CharacterManager.GetClass().m_NowSelectChar.SetMotionState(E_CHAR_MOTION_STATE.IDEL, true, true);
                    }
                    break;
                case CAM_USE_TYPE.MASTER_DIE:
                    m_movingCam.TargetObject = objTarget;
                    m_movingCam.nextDistance = cam.fCamDis;
                    m_movingCam.nextCamAngleH = cam.fCamAngleH;
                    m_movingCam.nextCamAngleV = cam.fCamAngleV;
                    m_movingCam.moveSpeed = cam.fMoveSpeed;
                    m_movingCam.rotationSpeed = cam.fRoateSpeed;
                    TimerEx.GetClass().AddTimerExInfo(cam.fPlayTime, 1, ReleaseCamProperty);

                    BattleSceneUIManager.GetClass().ShowBaseUI(false);

                    BattleSceneManager.GetClass().SetBattleState(E_BATTLE_STATE.EVENT);

                    break;
            }

            m_nowCamProperty = cam;

            // Shake only starts when the preset enables it.
            RunCamShake(cam);
        }
    }

    /// <summary>
    /// Timer callback that ends a timed preset. It resets the camera onto the selected character,
    /// runs the follow-up for the preset type and puts game speed back to 1.
    /// </summary>
    public void ReleaseCamProperty()
    { 
        // 2021-09-18 클리어 연출 중 가끔 마우스 이동 거리만큼 위치 이동하는 현상 방지
        if (m_nowCamProperty != null && m_nowCamProperty.m_eUseType == CAM_USE_TYPE.CLEAR_EVENT)
            return;

        if (m_nowCamProperty != null)
            m_nowCamProperty.m_bPlaying = false;

        if (m_movingCam != null)
        {
            m_movingCam.ResetCamInfo();

            // The camera follows the bone root when the character has bone links, otherwise the
            // character's root object.
            if (CharacterManager.GetClass().m_NowSelectChar.m_boneLinks != null)
            {
                m_movingCam.TargetObject = CharacterManager.GetClass().m_NowSelectChar.m_boneLinks.m_BipRoot.gameObject;
            }
            else
            {
                m_movingCam.TargetObject = CharacterManager.GetClass().m_NowSelectChar.gameObject;
            }

            if (m_nowCamProperty != null)
            {
                switch (m_nowCamProperty.m_eUseType)
                {
                    case CAM_USE_TYPE.DEFAULT:
                        break;
                    case CAM_USE_TYPE.BOSS_EVENT:
                        m_movingCam.fOffsetY -= 1.0f;

                        BattleAreaManager.GetClass().GetNowMonsterWaveController().ShowMonster(true);

                        // Unity's Invoke finds the method by its name string, so renaming
                        // RunFreeBossEvent would silently stop this call. The one-second delay
                        // counts in scaled time, which is reset to 1 at the end of this method.
                        Invoke("RunFreeBossEvent", 1.0f);
                        break;
                    case CAM_USE_TYPE.CLEAR_EVENT:
                        break;
                    case CAM_USE_TYPE.FAIL_EVENT:
                        break;
                    case CAM_USE_TYPE.START_EVENT:
                        // Only SOLO returns to the PLAY state here; in other modes the start event
                        // leaves the EVENT state for other code to change.
                        if (BattleSceneManager.GetClass().m_battleModeType == E_BATTLE_MODE_TYPE.SOLO)
                        {
                            BattleSceneManager.GetClass().SetBattleState(E_BATTLE_STATE.PLAY);
                        }

                        // solo 모드 일경우 스테이지 모드 시작 되면 영역 이벤트시 카메라 셋팅 초기화 위해서 필요함
                        CharacterManager.GetClass().m_NowSelectChar.SetBoneCamTarget();

                        break;
                    case CAM_USE_TYPE.BOSS_DIE:
                        BattleSceneUIManager.GetClass().ShowBaseUI(false);
                        break;
                    case CAM_USE_TYPE.MASTER_EVENT:
                        Invoke("RunFreeMasterEvent", 1.0f);
                        break;
                    case CAM_USE_TYPE.MASTER_DIE:
                        BattleSceneUIManager.GetClass().ShowBaseUI(false);
                        break;
                }
            }
        }

        // Runs even when no camera or preset was found, so game speed is restored whatever state
        // the release finds.
        OnSetTimeScale(1.0f);
    }

    /// <summary>
    /// Takes object so that it can serve as a timer callback. The unbox requires a boxed float:
    /// passing an int such as 1 throws InvalidCastException, which is why the calls here pass 1.0f.
    /// </summary>
    public void OnSetTimeScale(object obj)
    {
        Time.timeScale = (float)obj;
    }

    /// <summary>
    /// Schedules one shake after the preset's start delay. Time goes in slot 0 and power in slot 1,
    /// and StartCamShake reads them back in that order.
    /// </summary>
    public void RunCamShake(Camproperty cam)
    {
        if (!cam.bShakeCam)
        {
            return;
        }

        object[] arrObj = new object[2];

        TimerExInfo info = new TimerExInfo();
        info.m_fDelayTime = cam.fStartDelayShakeTime;
        info.m_nMaxCallCount = 1;
        arrObj[0] = cam.fShakeTime;
        arrObj[1] = cam.fShakePower;

        info.m_objectsForCallBack = arrObj;
        info.m_OnCallBackForArray = StartCamShake;
    
        TimerEx.GetClass().AddTimerExInfo(info, false);
    }

    /// <summary>
    /// Receives the array built by RunCamShake: slot 0 is the duration, slot 1 the power.
    /// </summary>
    public void StartCamShake(object[] values)
    {
        float fShakeTime = (float)values[0];
        float fShakePower = (float)values[1];

        m_movingCam.RunShakeCam(fShakeTime, fShakePower);
    }

    // Sinsu : 카메라 속성.
    public void RunCamRaidMode()
    {
        BattleSceneManager.GetClass().m_cam.m_bRaidMode = true;
    }

    /// <summary>
    /// Second stage of a boss death, run once by the timer from SetCamProperty. It lifts the
    /// near-freeze to 0.4 and puts the camera back on scaled time before replaying BOSS_DIE on the
    /// buffered target. PlayCamProperty then rewrites the preset's time scale to 0.5.
    /// </summary>
    void RunBossDie()
    {
        Camproperty cam = FindCurrentCamProperty(CAM_USE_TYPE.BOSS_DIE);
        cam.fTimeScale = 0.4f;

        m_movingCam.m_bRealTime = false;

        Time.timeScale = 0.4f;

        PlayCamProperty(CAM_USE_TYPE.BOSS_DIE, m_bufferTarget, m_bufferCharacter);
    }

    // Area Event 갱신
    public void ProcAreaEvent()
    {
        m_startEvent.UpdateEx();
        m_endEvent.UpdateEx();
    }
    /// <summary>
    /// True while either event runs. Both trigger handlers use it to ignore entry and exit during
    /// an event.
    /// </summary>
    public bool CheckAreaEventPlaying()
    {
        if(m_startEvent.m_bEventPlaying || m_endEvent.m_bEventPlaying)
        {
            return true;
        }

        return false;
    }

    // 21-07-20 : 보스 등장 시퀀서 실행
    public void MakeBossAppearSequence(Character character)
    {
        if (BattleSceneManager.GetClass() != null)
        {
            BattleSceneManager.GetClass().SetBattleState(E_BATTLE_STATE.EVENT);
        }

        if (BulletManager.GetClass() != null)
        {
            BulletManager.GetClass().ClearAllBullets();
        }

        m_bPlayBossCutScene = true;
        // Position and rotation are saved first so that the sequence end can put the boss back
        // exactly where it was.
        bossMonsterPos = character.transform.position;
        // The NavMeshAgent is disabled first, because an enabled agent controls the transform and
        // would override the direct position change.
        character.GetComponent<NavMeshAgent>().enabled = false;
        character.transform.position = BattleAreaManager.GetClass().m_transformStart.position;
        character.transform.localScale = new Vector3(0.01f, 0.01f, 0.01f);

        m_fBossAppearRotationBuffer = character.transform.rotation;
        BattleSceneUIManager.GetClass().ShowBaseUI(false);
        if (BattleSceneManager.GetClass().m_battleModeType == E_BATTLE_MODE_TYPE.FRIEND_RAID)
        {
            BattleSceneUIManager.GetClass().m_raidBattleUIController.BattleUIShowHide(false);
        }
        BattleSceneManager.GetClass().SetBattleState(E_BATTLE_STATE.EVENT);

        if (MainGameManager.GetClass().m_localSaveData.IsAutoBattle())
        {
            CharacterManager.GetClass().m_NowSelectChar.SetAutoMode(false);
            CharacterManager.GetClass().m_NowSelectChar.SetMotionState(E_CHAR_MOTION_STATE.IDEL, true, true);
        }

        if (BattleSceneManager.GetClass().m_battleModeType == E_BATTLE_MODE_TYPE.SOLO)
        {
            DTStageInfo stageInfo = GameDataManager.GetClass().GetDTStageInfo(MainGameManager.GetClass().m_nNowSelectStageTid);

            if (stageInfo != null)
            {
                SoundBGMManager.GetClass().PlayBgm(stageInfo.nBgmTidForBoss);
            }
        }
        else if (BattleSceneManager.GetClass().m_battleModeType == E_BATTLE_MODE_TYPE.FRIEND_RAID)
        {
            DTAiPartyRaidStageInfo stageInfo = GameDataManager.GetClass().GetDTAiPartyRaidStageInfo(MainGameManager.GetClass().m_nNowSelectAiPartyRaidStageTid);

            if (stageInfo != null)
            {
                SoundBGMManager.GetClass().PlayBgm(stageInfo.nBgmTidForBoss);
            }
        }
        else if (BattleSceneManager.GetClass().m_battleModeType == E_BATTLE_MODE_TYPE.DEFENSE_STAGE)
        {
            DTDefenseStageInfo stageInfo = GameDataManager.GetClass().GetDTDefenseStageInfo(MainGameManager.GetClass().m_townInfo.town_tid, MainGameManager.GetClass().m_eNowSelectDefenseLevel);

            if (stageInfo != null)
            {
                SoundBGMManager.GetClass().PlayBgm(stageInfo.nBgmTidForBoss);
            }
        }

        if (CharacterManager.GetClass().m_NowSelectChar.m_characterConteroller != null)
        {
            CharacterManager.GetClass().m_NowSelectChar.SetMotionState(E_CHAR_MOTION_STATE.IDEL, true, true);
        }

        // Every party member is idled as well, not only the selected character.
        for(int i = 0; i < CharacterManager.GetClass().m_listPartyChars.Count; i++)
        {
            CharacterManager.GetClass().m_listPartyChars[i].SetMotionState(E_CHAR_MOTION_STATE.IDEL, true, true);
        }

        // The finish delegate is set before Play, so EndBossAppearSequence runs when playback
        // ends, including playback that the tutorial starts later.
        m_bossAppearSequence.PlaybackFinished = new USSequencer.PlaybackDelegate(EndBossAppearSequence);

        // During the battle tutorial playback is handed to the tutorial as a callback instead of
        // starting now.
        if (!Singleton<BattleTutorial>.Instance.BattleTutorialing)
        {
            m_bossAppearSequence.Play();
        }
        else
        {
            Singleton<BattleTutorial>.Instance.Set_BossAppearSequence(() => { m_bossAppearSequence.Play(); });
        }

        Time.timeScale = 1.0f;

        // 21-07-19 : 보스 등장 방향지시 로드
        string boss_direction_prefabpath = "Prefabs/UI/BossApprear/Panel_Boss_Appear_Direction";
        BattleSceneUIManager.GetClass().CreateBossAppreaDirection(character.m_uId, boss_direction_prefabpath);
    }

    public void ShowBossAppearDirection()
    {
        BattleSceneUIManager.GetClass().ShowBossAppearDirection();
    }

    public void HideBossAppearDirection()
    {
        BattleSceneUIManager.GetClass().HideBossAppearDirection();
    }

    /// <summary>
    /// Finish handler for the boss sequence. It returns the battle to PLAY, shows the boss,
    /// restores UI and auto mode, and moves the boss back from its parked spot.
    /// </summary>
    public void EndBossAppearSequence(WellFired.USSequencer seq)
    {
        if (BattleSceneManager.GetClass() != null)
        {
            BattleSceneManager.GetClass().SetBattleState(E_BATTLE_STATE.PLAY);
        }

        CharacterManager.GetClass().SetVisibleBossMonster(true);

        RunFreeBossEvent();

        Character boss = CharacterManager.GetClass().GetBoss();

        if(boss != null)
        {
            // The agent is disabled while the position is written and enabled afterwards, so the
            // boss is placed back at its saved position and rotation.
            boss.GetComponent<NavMeshAgent>().enabled = false;
            boss.transform.localScale = new Vector3(1f, 1f, 1f);
            boss.transform.position = bossMonsterPos;
            boss.GetComponent<NavMeshAgent>().enabled = true;
            boss.transform.rotation = m_fBossAppearRotationBuffer;
        }

        // Sinsu Event Cam
        if (BattleSceneManager.GetClass() != null)
        {
            if(BattleSceneManager.GetClass().m_battleModeType == E_BATTLE_MODE_TYPE.SINSU_RAID ||
               BattleSceneManager.GetClass().m_battleModeType == E_BATTLE_MODE_TYPE.FRIEND_RAID)
               Invoke("RunCamRaidMode", 2.0f);
        }

        // The flag is cleared only here, so it stays true until the sequence reports that it has
        // finished.
        m_bPlayBossCutScene = false;
    }

    /// <summary>
    /// Counterpart of the BOSS_EVENT setup: it restores the base UI and raid UI, returns to PLAY,
    /// turns auto battle back on when the save data asks for it, and advances the tutorial.
    /// </summary>
    void RunFreeBossEvent()
    {
        BattleSceneUIManager.GetClass().ShowBaseUI(true);
        if (BattleSceneManager.GetClass().m_battleModeType == E_BATTLE_MODE_TYPE.FRIEND_RAID)
        {
            BattleSceneUIManager.GetClass().m_raidBattleUIController.BattleUIShowHide(true);
        }
        BattleSceneManager.GetClass().SetBattleState(E_BATTLE_STATE.PLAY);

        if (MainGameManager.GetClass().m_localSaveData.IsAutoBattle())
        {
            CharacterManager.GetClass().m_NowSelectChar.SetAutoMode(true);
        }

        if (Singleton<BattleTutorial>.Instance.BattleTutorialing)
        {
            Singleton<BattleTutorial>.Instance.ProcTutorial();
        }
    }

    /// <summary>
    /// Counterpart of MASTER_EVENT. It does not touch the raid UI or the tutorial.
    /// </summary>
    void RunFreeMasterEvent()
    {
        BattleSceneUIManager.GetClass().ShowBaseUI(true);
        BattleSceneManager.GetClass().SetBattleState(E_BATTLE_STATE.PLAY);

        if (MainGameManager.GetClass().m_localSaveData.IsAutoBattle())
        {
            CharacterManager.GetClass().m_NowSelectChar.SetAutoMode(true);
        }
    }

    /// <summary>
    /// Timer callback that freezes the game at the BOSS_EVENT preset's freeze scale while the boss
    /// direction UI shows. The UI callback puts speed back to 1 and shows the base UI. It needs a
    /// BOSS_EVENT preset, as the lookup result is used directly.
    /// </summary>
    void StartBossAppearDirection()
    {
        BattleSceneUIManager.GetClass().ShowBaseUI(false);

        Camproperty cam = FindCurrentCamProperty(CAM_USE_TYPE.BOSS_EVENT);

        OnSetTimeScale(cam.fFreezeTimeScale);
        BattleSceneUIManager.GetClass().ShowBossAppearDirection(() =>
        {
            OnSetTimeScale(1.0f);

            BattleSceneUIManager.GetClass().ShowBaseUI(true);
            BattleSceneUIManager.GetClass().SetRunPopup(false);
        }, true);
    }

    /// <summary>
    /// Same as StartBossAppearDirection, but it reads the freeze scale from the MASTER_EVENT
    /// preset.
    /// </summary>
    void StartMasterAppearDirection()
    {
        BattleSceneUIManager.GetClass().ShowBaseUI(false);

        Camproperty cam = FindCurrentCamProperty(CAM_USE_TYPE.MASTER_EVENT);

        OnSetTimeScale(cam.fFreezeTimeScale);
        BattleSceneUIManager.GetClass().ShowBossAppearDirection(() =>
        {
            OnSetTimeScale(1.0f);

            BattleSceneUIManager.GetClass().ShowBaseUI(true);
            BattleSceneUIManager.GetClass().SetRunPopup(false);
        }, true);
    }

    /// <summary>
    /// In OPEN_FIELD the wave is started and paused at once; OnTriggerEnter resumes it with
    /// PlayWave. In other modes walls, wave and start event all begin together.
    /// </summary>
    public void StartArea()
    {
        if (BattleSceneManager.GetClass().m_battleModeType == E_BATTLE_MODE_TYPE.OPEN_FIELD)
        {
            if (m_mobWaveCtrl != null)
            {
                m_mobWaveCtrl.StartWave();
                m_mobWaveCtrl.PauseWave();
            }
        }
        else
        {
            if (m_areaWallIn != null)
            {
                m_areaWallIn.RunStart();
            }

            if (m_areaWallOut != null)
            {
                m_areaWallOut.RunStart();
            }

            if (m_mobWaveCtrl != null)
            {
                m_mobWaveCtrl.StartWave();
            }

            m_startEvent.StartEvent();
        }
    }

    /// <summary>
    /// OPEN_FIELD areas have no closing step; other modes close the out wall and play the end
    /// event.
    /// </summary>
    public void EndArea()
    {
        if (BattleSceneManager.GetClass().m_battleModeType != E_BATTLE_MODE_TYPE.OPEN_FIELD)
        {
            if (m_areaWallOut != null)
            {
                m_areaWallOut.EndStart();
            }

            m_endEvent.StartEvent();
        }
    }

    /// <summary>
    /// Needs a Collider on this object. Awake turns it off, so the area ignores triggers until
    /// other code enables it.
    /// </summary>
    public void SetAcitveCollider(bool bActive)
    {
        this.gameObject.GetComponent<Collider>().enabled = bActive;
    }

    /// <summary>
    /// Entry handler. Any Character entering records this area number, even one on a layer the
    /// later checks ignore.
    /// </summary>
    public void OnTriggerEnter(Collider other)
    {
        Character otherChar = other.gameObject.GetComponent<Character>();

        if (otherChar != null)
        {
            otherChar.m_nNowStayAreaNum = m_nAreaNum;
        }

        // Only local and remote character layers continue, and WORLD_RAID ignores entry
        // altogether.
        if (other.gameObject.layer != (int)E_LAYER_NUM.CHARACTER && other.gameObject.layer != (int)E_LAYER_NUM.REMOTE_CHARACTER)
        {
            return;
        }

        if (BattleSceneManager.GetClass().m_battleModeType == E_BATTLE_MODE_TYPE.WORLD_RAID)
        {
            return;
        }

        if (BattleSceneManager.GetClass().m_battleModeType == E_BATTLE_MODE_TYPE.OPEN_FIELD)
        {
            // In OPEN_FIELD only the selected character counts. Entry applies the default camera,
            // sets the current area number and resumes the paused wave.
            if (CharacterManager.GetClass() != null && CharacterManager.GetClass().m_NowSelectChar != null && CharacterManager.GetClass().m_NowSelectChar.gameObject == other.gameObject)
            {
                m_bNowStay = true;
                SetCamProperty(CAM_USE_TYPE.DEFAULT);
                BattleAreaManager.GetClass().SetNowAreaNum(m_nAreaNum);

                if (m_mobWaveCtrl != null)
                {
                    m_mobWaveCtrl.PlayWave();
                }
            }
        }
        else
        {
            // Other modes also act only for the selected character; entry is ignored while dead or
            // while an area event plays.
            if (CharacterManager.GetClass() != null && CharacterManager.GetClass().m_NowSelectChar != null && CharacterManager.GetClass().m_NowSelectChar.gameObject != other.gameObject)
            {
                return;
            }

            if(BattleSceneManager.GetClass().m_battleState == E_BATTLE_STATE.DIE)
            {
                return;
            }

            if (CheckAreaEventPlaying())
            {
                return;
            }

            m_bNowStay = true;
            
            SetCamProperty(CAM_USE_TYPE.DEFAULT);
                    
            BattleAreaManager.GetClass().SetNowAreaNum(m_nAreaNum);

            // An area whose wave has ended only updates the camera and area number. Its walls and
            // wave are not started again, so re-entering a cleared area is harmless.
            if(m_mobWaveCtrl.m_bEndWave)
            {
                m_mobWaveCtrl.m_bPlay = false;
                return;
            }
                  
            // Walls are activated before StartArea calls RunStart on them.
            if(m_areaWallIn != null)
            {
                m_areaWallIn.gameObject.SetActive(true);
            }

            if(m_areaWallOut != null)
            {
                m_areaWallOut.gameObject.SetActive(true);
            }

            StartArea();

            // The tutorial receives the area number as its step check.
            if (Singleton<BattleTutorial>.Instance.BattleTutorialing)
            {
                Singleton<BattleTutorial>.Instance.TutorialCheckStep(m_nAreaNum);
            }
        }
    }

    /// <summary>
    /// Exit handler. Only the local CHARACTER layer counts here, unlike entry, which also accepts
    /// remote characters.
    /// </summary>
    void OnTriggerExit(Collider other)
    {
        if (BattleSceneManager.GetClass().m_battleModeType == E_BATTLE_MODE_TYPE.OPEN_FIELD)
        {
            return;
        }

        if (BattleSceneManager.GetClass().m_battleModeType == E_BATTLE_MODE_TYPE.WORLD_RAID)
        {
            return;
        }

        if (CheckAreaEventPlaying())
        {
            return;
        }

        if (other.gameObject.layer != (int)E_LAYER_NUM.CHARACTER)
        {
            return;
        }

        // While the wave plays, leaving is ignored and m_bNowStay stays true.
        if (m_mobWaveCtrl.m_bPlay)
        {
            return;
        }

        m_bNowStay = false;

        m_mobWaveCtrl.m_bPlay = false;
    }

    void OnTriggerStay(Collider other)
    {

    }

    /// <summary>
    /// Drops references when the area is destroyed. m_randomPosInfos must be non-null for the loop.
    /// </summary>
    void OnDestroy()
    {
        m_mobWaveCtrl = null;
        m_areaWallIn = null;
        m_areaWallOut = null;
        m_areaMoveBasePos = null;
        m_nowCamProperty = null;

        for(int i=0;i<m_randomPosInfos.Length;i++)
        {
            m_randomPosInfos[i] = null;
        }

        m_bossAppearSequence = null;
        m_movingCam = null;
    }

    /// <summary>
    /// One-time setup that the rest of the class depends on. The main camera must carry a
    /// MoveCamera, and a MonsterWaveController must sit on this object or a child.
    /// </summary>
    void Awake()
    {
        if(m_bossAppearSequence != null)
        {
            // Detaching moves the sequence to the scene root, so it no longer follows this area's
            // transform or its active state.
            m_bossAppearSequence.transform.SetParent(null);
        }

        m_movingCam = Camera.main.gameObject.GetComponent<MoveCamera>();

        for (int i = 0; i < m_arrCamProperty.Length; i++)
        {
            // Each preset is given the MoveCamera found above.
            m_arrCamProperty[i].SetCurrentCamera(m_movingCam);
        }

        // The child controller replaces whatever the inspector assigned, and it learns this area's
        // number.
        m_mobWaveCtrl = this.GetComponentInChildren<MonsterWaveController>();
        m_mobWaveCtrl.m_nAreaNum = m_nAreaNum;

        SetAcitveCollider(false);
    }
    
    /// <summary>
    /// Per fixed step: updates both area events, then keeps the current preset's effects applied.
    /// </summary>
    void FixedUpdate()
    {
        ProcAreaEvent();
        
        if(BattleSceneManager.GetClass() != null)
        {
            if(BattleSceneManager.GetClass().m_battleModeType == E_BATTLE_MODE_TYPE.SOLO)
            {
                // In SOLO a playing BOSS_DIE preset reasserts its time scale every step,
                // overriding other changes to Time.timeScale until the preset stops playing.
                if(m_nowCamProperty != null && m_nowCamProperty.m_eUseType == CAM_USE_TYPE.BOSS_DIE)
                {
                    if (m_nowCamProperty.m_bPlaying)
                    {
                        Time.timeScale = m_nowCamProperty.fTimeScale;
                    }
                }
            }

            if (m_nowCamProperty != null)
            {
                // During CLEAR_EVENT the offset is reset each step to the camera's current
                // displacement, and the angles are held at the DEFAULT horizontal angle and 0.61
                // vertical. SINSU_RAID keeps its offsets and uses distance 5 instead of 2.5. A
                // DEFAULT preset must exist.
                if (m_nowCamProperty.m_eUseType == CAM_USE_TYPE.CLEAR_EVENT)
                {
                    Vector3 vecResult = m_movingCam.transform.position - m_movingCam.m_transformForOffset.position;

                    Camproperty defaultCam = FindCurrentCamProperty(CAM_USE_TYPE.DEFAULT);

                    m_movingCam.nextCamAngleH = defaultCam.fCamAngleH;
                    m_movingCam.nextCamAngleV = 0.61f;

                    if (BattleSceneManager.GetClass().m_battleModeType != E_BATTLE_MODE_TYPE.SINSU_RAID)
                    {
                        m_movingCam.fOffsetX = vecResult.x;
                        m_movingCam.fOffsetY = vecResult.y;
                        m_movingCam.fOffsetZ = vecResult.z;
                        m_movingCam.nextDistance = 2.5f;
                    }
                    else
                    {
                        m_movingCam.nextDistance = 5f;
                    }
                }
            }
        }
    }

    // Area Safe Position 반환
    public Vector3 GetRandomPosition(Vector3 basePos)
    {
        Vector3 vecTargetPosition = Vector3.zero;

        GameObject checkBasePos = null;
        float lastBaseDis = 9999f;

        for (int i = 0; i < m_randomPosInfos.Length; i++)
        {
            GameObject randomPosInfo = m_randomPosInfos[i];
            float nowDis = UtilityEx.GetDistance(basePos, randomPosInfo.transform.position);
            if(nowDis > lastBaseDis)
            {
                lastBaseDis = nowDis;
                checkBasePos = randomPosInfo;
            }
        }
        
        // The candidate list holds every entry except checkBasePos.
        List<GameObject> listPos = new List<GameObject>();

        for (int i = 0; i < m_randomPosInfos.Length; i++)
        {
            GameObject randomPosInfo = m_randomPosInfos[i];

            if (randomPosInfo == checkBasePos)
                continue;

            listPos.Add(randomPosInfo);
        }

        if (listPos.Count > 0)
        {
            // Random.Range with ints excludes the upper bound, so each index from 0 to Count-1 is
            // equally likely; with 3 candidates the result is 0, 1 or 2.
            int randomIndex = UnityEngine.Random.Range(0, listPos.Count);

            vecTargetPosition = listPos[randomIndex].transform.position;
            
            // The chosen point is tinted translucent green, which needs a PositionView on every
            // candidate.
            listPos[randomIndex].GetComponent<PositionView>().m_Color = new Color(0f, 1f, 0f, 0.7f);
        }

        return vecTargetPosition;
    }

    // 세계 레이드 보스 등장 위치
    public Transform GetBossCreatePosForWorldRaid()
    {
        int worldRaidTid = MainGameManager.GetClass().m_nNowWorldRaidStageTid;
        int wavStageNum = m_nAreaNum;

        DTWorldRaidStageInfo worldRaidStageInfo = GameDataManager.GetClass().GetDTWorldRaidStageInfo(worldRaidTid);
        // The stage info is used without a null check, so the current world raid stage tid must
        // exist in the table.
        RaidBattleWaveAreaInfo raidBattleWaveAreaInfo = GameDataManager.GetClass().GetRaidBattleWaveAreaInfo(worldRaidStageInfo.nRaidBattleWaveTid, wavStageNum);

        if (raidBattleWaveAreaInfo != null)
        {
            List<DTRaidBattleWaveInfo> listWave = raidBattleWaveAreaInfo.m_listDTRaidBattleWaveInfos;

            for (int i = 0; i < listWave.Count; i++)
            {
                for (int j = 0; j < listWave[i].m_BattleWaveStateMobTids.Length; j++)
                {
                    // A mob tid of 0 ends a wave's list; entries after it are skipped.
                    if (listWave[i].GetBattleWaveStateMobTids(j) == 0)
                    {
                        break;
                    }

                    DTBattleWaveMonsterInfo monsterInfo = GameDataManager.GetClass().GetDTBattleWaveMonsterInfo(listWave[i].GetBattleWaveStateMobTids(j));

                    if (monsterInfo.m_bBoss)
                    {
                        if (m_mobWaveCtrl != null)
                        {
                            // The mob's create position index is resolved through this area's wave
                            // controller. Null is returned when there is no boss or no controller.
                            return m_mobWaveCtrl.GetCreateInfo(listWave[i].GetCreatePosIndex(j)).m_trans;
                        }
                    }
                }
            }
        }

        return null;
    }
}
