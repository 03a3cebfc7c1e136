/*
 * Keeps a character's timed ability buffs, combo counter, facing yaw and name label in step with
 * the game. AddAbilityStateInfo adds each buff to the CharStatus numbers at once and records the
 * exact amount on the info. ProcAbilityStateInfo ticks the buffs and subtracts that recorded
 * amount once an info is flagged for destruction. Facing is split in two: SetDirection and the
 * setLook...Slerp methods only choose m_fTargetDirection, ProcDirection turns the transform toward
 * it over frames, and setLookTarget, setLookPos and setLookDirection snap at once. Combo counting
 * runs only for the MASTER type, and hits queued in m_nAddComboCount drip into the count from
 * ProcCombo.
 */
using UnityEngine;
using System.Collections.Generic;
using the_nine_messages_game;
using the_nine_define;

public partial class Character : MonoBehaviour
{
    //능력info
    public List<AbilityStateInfo> m_listAbilityStateInfo = new List<AbilityStateInfo>();

    //콤보 관련
    float m_fComboCheckTime = 2.0f;
    /// <summary>
    /// Seconds since the last combo hit; ProcCombo ends the combo when this reaches
    /// m_fComboCheckTime (2 seconds), and AddComboCount resets it to 0.
    /// </summary>
    float m_fNowComboCheckTime = 0.0f;
	/// <summary>
	/// Current combo count, shown by the combo viewer and passed to m_comboListener; EndCombo sets
	/// it back to 0.
	/// </summary>
	public int m_nComboCount = 0;
	/// <summary>
	/// Hits waiting to be counted; ProcCombo moves one of them into m_nComboCount every 0.05
	/// seconds, so a burst of 6 queued hits shows as a count rising over about 0.3 seconds rather
	/// than jumping at once.
	/// </summary>
	public int m_nAddComboCount = 0;
    /// <summary>
    /// Accumulator for that 0.05-second drip; it only advances while m_nAddComboCount is above
    /// zero.
    /// </summary>
    float m_fNowTimeForComboCheckGap = 0.0f;

    //방향 정보
    public float m_fNowDirection = 0.0f;
    /// <summary>
    /// Yaw in degrees that ProcDirection turns toward; m_fNowDirection mirrors the transform's yaw
    /// after each turn, and ProcDirection does nothing while the two are equal.
    /// </summary>
    public float m_fTargetDirection = 0.0f;

    public bool m_bCheckDirectionMoveForAuto = false;
    public float m_fBeforeDirection = 0.0f;

    //NameLabel
    public UILabel m_nameLabel;

    //베이스 레이어
    [HideInInspector]
    public int m_nBaseLayer = (int)E_GAME_LAYER.CHAR;

    [HideInInspector]
    public bool m_bDodgeMove = false;        //닷지 무브 체크

    //신 들린거

    public bool m_bGodMod = false;
    float m_fNowStayTimeForGodMode = 0.0f;
    float m_fMaxStayTimeForGodMode = 5.0f;
    float m_fNowTimeForGodModeColorValue = 0.0f;
    private bool m_bGodModeColorValue = false;

    //체력 관련
    public List<HealthStateInfo> m_listHealthStateInfo = new List<HealthStateInfo>();

    //다이나믹 본
    [HideInInspector]
    public DynamicBone m_dynamicBone = null;

    //홀드 기능
    public bool m_bPlayingHoldSkill = false;
	 public Character m_charHoldSkillTarget = null; //Hold 스킬 사용 대상

    //HP 게이지
    GauageCtrl m_hpGauageCtrl = null;

    //하드 경직
    public List<StiffenInfo> m_listStiffenTime = new List<StiffenInfo>();

    //Hit 이펙트
    public EffectData[] m_hitFxDatas;
    public EffectData[] m_hitFxDatasForCritical;

    //도전의 탑 마스터 모드용
    public bool m_bMasterModeRetryCancel;

    //테스트 Hard Airborne
    float m_fTestAirbonePlayTime = 0.8f;
    float m_fTestAirboneLenght = 1.8f;
    float m_fTestAirboneHight = 1.6f;
    float m_fTestAirboneMoveSpeed = 1.0f;

    //웨이브 몬스터 체크
    public int m_nNowKillCount = 0;
    public bool m_bAddWaveInfo = false;

    //보스 스타트
    float m_fStartHight;
    StartCamCtrl m_startCamCtrl = null;

    //모션 상태 정보
    List<MotionStateInfo> m_listMotionStateInfos = new List<MotionStateInfo>();
    public E_CHAR_MOTION_STATE m_nowCharMotionState;
    /// <summary>
    /// Motion data of the current motion; SetDirection ignores every request while it is null and,
    /// when its m_bActiveAngleChange is set, accepts the new direction whatever the skill step or
    /// playing animation.
    /// </summary>
    public MotionData m_nowMotionData;
    /// <summary>
    /// Current motion state; its m_nNowStep decides in SetDirection whether a skill in use may
    /// still be turned.
    /// </summary>
    public MotionStateInfo m_nowMotionStateInfo;
    public MotionStateInfo m_beforeMotionStateInfo;

    //자유이동 후 승리시 셋포지션을 한번만 호출
    private bool m_bSetPositionForPartyWin = false;

    //실패 처리 완료를 했는지 체크
    private bool m_bSendStageFailRequest = false;

    //승리자의 고정 위치
    Vector3 m_posWinFixed = new Vector3(0, 0, 0);

    //상대방 공격 방향에 의한 날아가는 벡터
    Vector3 m_directionForBounce = new Vector3();

    //Destory 체크
    private bool m_bDestory = false;

    //다이 이펙트 타임
    float m_fNowTimeDieFx = 0.0f;

    //컨트롤러 체크
    public CharacterController m_characterConteroller;
    public UnityEngine.NavMeshAgent m_navMesh;
    public UnityEngine.NavMeshAgent m_navMeshBuffer;

    public GameObject m_objAreaTargetForMove;
    public GameObject m_objTargetForMove = null;
    public string m_strTargetForMoveEndFunc = "";

    //어시스트
    [HideInInspector]
    public Vector3 m_posBefore;

    //파티 위치 목표점
    [HideInInspector]
    public GameObject[] m_objPartyPos = null;

    [HideInInspector]
    public Vector3 m_targetPositionForMove;
    [HideInInspector]
    public bool m_bMoveTargetPosition = false;

    //본 위치
    [HideInInspector]
    public Transform m_bornTransform = null;

    //랜스 워크 체크용
    [HideInInspector]
    public bool m_bRunWait = false;

    //허공에 유저가 날라가는 현상 방지 변수
    float m_fGoundPosY = 0;
    bool m_bGroundPosSetting = false;

    //이속관련
    float m_fNowSpeedForRealTime = 0.0f;

    //파일 퀘스트
    public OpenFieldCollectObject m_collectTarget = null;
    public OpenFieldQuestAutoController m_openFieldQuestAutoController = null;

    public bool m_bIgnoreDamageWhenOpenFieldQuestMove = false;

    //실                                                               
    Vector3 m_posTargetForRealTime;
    [HideInInspector]
    public Vector3 m_beforePosForRealTime;

    //충돌처리 강제 조정
    float m_fBeforeModelHeight = 0;
    float m_fNowRealTimeNetCheckGap = 0;
    float m_fMaxRealTimeNetCheckGap = 0.11f;
    float m_fTargetModelHeight = 0;

    //실시간 타겟 이동일 경우 속도
    float m_fMoveSpeedForRealTime = 1.0f;

    //싱크 체크
    float m_fBeforeSyncDistance = 0.0f;

    //보간법
    private float lastSynchronizationTime = 0f;
    private float syncDelay = 0f;
    private float syncTime = 0f;
    private Vector3 syncStartPosition = Vector3.zero;
    private Vector3 syncEndPosition = Vector3.zero;

    //스킨을 조정하기 위한 렌더러의 정보
    [HideInInspector]
    public SkinnedMeshRenderer[] m_skinnedMeshs;
    MeshRenderer[] m_meshs;
    ParticleSystem[] m_particles;

    //라이트
    public Light m_lightForMotion;

    //본 위치 조정
    public BoneLinks m_boneLinks;

    //전투 알림 표시
    public GameObject m_objBattleMark;

    //캐릭터의 인사이드 좌표
    private Transform m_transformForRoot = null;

    //캐릭터 원래 범위

    float m_fCharBaseRadius = 0.0f;
    float m_fCharBaseHight = 0.0f;
    Vector3 m_charBaseCenter = Vector3.zero;

    //퀘스트 시 몬스터 삭제를 위한 몬스터 리스트 인덱스
    public int m_nCharListIndex = 0;            //0= 몬스터

    //사정거리 나타내는 마크
    public AtkRangeMarkCtrl m_atkRangeMarkCtrl;

    //사운드 비활성
    public bool m_bEnableSound = true;

    //장착중인 오브젝트
    [HideInInspector]
    public GameObject m_objArmour;
    [HideInInspector]
    public GameObject m_objWeaponLeft;
    [HideInInspector]
    public GameObject m_objWeaponRight;
    [HideInInspector]
    public GameObject m_objWing;


    //사용중인 스킬					
    [HideInInspector]
    public int m_nNowUseSkillSlot = -1;

    [HideInInspector]
    public CharStatusSkillInfo m_nowSelectSkillInfo = null;

    //슈퍼아머 체크
    float m_fSuperArmourCheckRate = 0.0f;

    //스킬 타겟 체크
    List<Vector3> m_listSkillTargetInfo;

    //총알 발사 위치
    List<List<BulletPosInfo>> m_listBulletPosInfo = new List<List<BulletPosInfo>>();

    //스킬 변경됨
    public System.Action<Character, int> m_skillChangeListener;
    /// <summary>
    /// Called with the new count on every AddComboCount and with 0 on EndCombo.
    /// </summary>
    public System.Action<int> m_comboListener;
    public System.Action m_skillFinishListener;

    //타겟 라인
    LineRenderer m_line;

    //데미지 콜라이더
    public BoxCollider m_colliderBoxForAtk;
    public MeshRenderer m_meshAtkAtkRange;

    [HideInInspector]
    public AtkColliderChecker m_atkColliderChecker = null;

    //소폭행동 이벤트
    public List<CharSubEvenet> m_listCharSubEvent = new List<CharSubEvenet>();

    //슈퍼아머 표시
    [HideInInspector]
    public bool m_bNowSuperArmour = false;
   
    //소폭행동 슈퍼아머 연출
    [HideInInspector]
    public bool m_bSubSuperArmour =false;
    [HideInInspector]
    public float m_fCheckGapForSubSuperArmour = 2.0f;
    float m_fNowCheckGapForSubSuperArmour = 0.0f;
    float m_fNowCheckTimeForSubSuperArmour = 0.0f;
    [HideInInspector]
    public float m_fMaxCheckTimeForSubSuperArmour = 3.0f;
    bool m_bCheckSubSuperArmour = false;
    float m_fNowStayTimeForSubSuperArmour = 0.0f;
    [HideInInspector]
    public float m_fMaxStayTimeForSubSuperArmour = 4.5f;
    private bool m_bSuperArmourColorValue = false;
    float m_fNowTimeForSuperArmourColorValue = 0.0f;

    //타겟
    public Character m_objTarget;
    public bool m_bNeedSetFirstTarget = false;
    public bool m_bSetFirstHit = false;
    float m_fTargetSetTime = 0.0f;

    public GameObject m_objTargetGateDirection;

    //구역
    public int m_nNowStayAreaNum = -1;
	
    public CapsuleCollider m_capsuleCollider;

    [HideInInspector]
    public string m_userUid = "";

    /// <summary>
    /// Decides whether combo counting runs (MASTER only) and which turning rule ProcDirection uses.
    /// </summary>
    public E_CHAR_TYPE m_charType = 0;
    public CAniMotionCtrl m_aniMotionCtrl;
    /// <summary>
    /// Cached transform that every facing method reads and rotates.
    /// </summary>
    public Transform m_transform;
    /// <summary>
    /// Live stat values that ability buffs add to on arrival and subtract from on removal.
    /// </summary>
    public CharStatus m_charStatus;
    public Dictionary<E_CHAR_MOTION_STATE, MotionStateInfo> m_dicMotionStateInfo;
    public bool m_bBoss;
    public PbufCharacter m_charInfo;
    public AiController m_aiController = null; //AI 컨트롤러
	public bool m_bAutoMode = false;
	public System.Int32 m_uId; //캐릭터 고유 아이디
    [HideInInspector]
    public bool m_bMaster = false;
    [HideInInspector]
    public bool m_bInitData = false;

    [HideInInspector]
    public bool m_bFieldBoss = false;

    //====================================

    private void ProcAbilityStateInfo()
    {
        // First pass updates each info not yet flagged. Any info that is flagged by the time the
        // second pass runs has its bonus undone in this same call.
        for (int i = 0; i < m_listAbilityStateInfo.Count; i++)
        {
            AbilityStateInfo info = m_listAbilityStateInfo[i];
            
            if (info.m_bDestory == false)
            {
                info.updateEx();
            }
        }

        // Second pass: for each flagged info, subtract exactly the amount AddAbilityStateInfo
        // stored on it, not an amount recomputed from the current stat. For example, a 10% buff
        // that raised Atk from 1000 to 1100 stored 100, and its removal takes back exactly those
        // 100 even if other buffs changed Atk in between.
        for (int i = 0; i < m_listAbilityStateInfo.Count; i++)
        {
            if (m_listAbilityStateInfo[i].m_bDestory == true)
            {
                AbilityStateInfo info = m_listAbilityStateInfo[i];

                // Each case here mirrors a case in AddAbilityStateInfo and must read the same
                // stored field (int, long or float) and touch the same stats. A new ability type
                // needs a matching entry in both switches, and a type with no case in either
                // changes no stat.
                switch (info.m_abilitType)
                {
                    case E_ABILITY_TYPE.PLUS_ATK:
                        // Atk is a uint, so the subtraction is done in int and cast back.
                        m_charStatus.m_nCha_Atk = (uint)((int)m_charStatus.m_nCha_Atk - info.m_nBufferApplyValue);
                        break;
                    case E_ABILITY_TYPE.PLURS_ATK_RATE:
                        m_charStatus.m_nCha_Atk = (uint)((int)m_charStatus.m_nCha_Atk - info.m_nBufferApplyValue);
                        break;
                    case E_ABILITY_TYPE.PLUS_DEF:
                        m_charStatus.m_nCha_Def = m_charStatus.m_nCha_Def - info.m_nBufferApplyValue;
                        break;
                    case E_ABILITY_TYPE.PLURS_DEF_RATE:
                        m_charStatus.m_nCha_Def = m_charStatus.m_nCha_Def - info.m_nBufferApplyValue;
                        break;
                    case E_ABILITY_TYPE.PLUS_HP:
                        m_charStatus.m_lMaxHp = m_charStatus.m_lMaxHp - info.m_nBufferApplyValue;
                        break;
                    case E_ABILITY_TYPE.PLUS_HP_RATE:
                        // PLUS_HP_RATE is the one case whose amount sits in the long field
                        // m_lBufferApplyValue; plain PLUS_HP uses the int field.
                        m_charStatus.m_lMaxHp = m_charStatus.m_lMaxHp - info.m_lBufferApplyValue;
                        break;
                    case E_ABILITY_TYPE.PLUS_MOVESPEED:
                        m_charStatus.m_fCha_MoveSpeed = m_charStatus.m_fCha_MoveSpeed - info.m_fBufferApplyValue;
                        break;
                    case E_ABILITY_TYPE.PLUS_MOTION_SPEED:
                        m_charStatus.m_fCha_AtkSpeed = m_charStatus.m_fCha_AtkSpeed - info.m_fBufferApplyValue;
                        break;
                    case E_ABILITY_TYPE.CRITICAL:
                        m_charStatus.m_fCha_Critical = m_charStatus.m_fCha_Critical - info.m_fBufferApplyValue;
                        break;
                    case E_ABILITY_TYPE.CRITICAL_DAMAGE:
                        m_charStatus.m_fCha_CriticalDamage = m_charStatus.m_fCha_CriticalDamage - info.m_fBufferApplyValue;
                        break;
                    case E_ABILITY_TYPE.REDUCE_DAMAGE_RATE:
                        m_charStatus.m_fReduceDamageRate = m_charStatus.m_fReduceDamageRate - info.m_fBufferApplyValue;
                        break;
                    case E_ABILITY_TYPE.ADD_SKILL_DAMAGE_RATE:
                        m_charStatus.m_fAddSkillDamageRate = m_charStatus.m_fAddSkillDamageRate - info.m_fBufferApplyValue;
                        break;
                    case E_ABILITY_TYPE.REDUCE_SKILL_COOLTIME_RATE:
                        m_charStatus.m_fReduceSkillCoolTimeRate = m_charStatus.m_fReduceSkillCoolTimeRate - info.m_fBufferApplyValue;
                        break;
                    // PLUS_ALL_GATHER_RATE added its one value to all three element attack rates,
                    // so it is taken back from all three.
                    case E_ABILITY_TYPE.PLUS_ALL_GATHER_RATE:
                        m_charStatus.m_fCha_FireAtkAddRate = m_charStatus.m_fCha_FireAtkAddRate - info.m_fBufferApplyValue;
                        m_charStatus.m_fCha_WaterAtkAddRate = m_charStatus.m_fCha_WaterAtkAddRate - info.m_fBufferApplyValue;
                        m_charStatus.m_fCha_ThunderAtkAddRate = m_charStatus.m_fCha_ThunderAtkAddRate - info.m_fBufferApplyValue;
                        break;
                    case E_ABILITY_TYPE.ENDMISSION_PLUS_DAMAGE_RATE:
                        m_charStatus.m_fEndAddDamageRate = m_charStatus.m_fEndAddDamageRate - info.m_fBufferApplyValue;
                        break;
                    case E_ABILITY_TYPE.ENDMISSION_PLUS_REDUCE_DAMAGE:
                        m_charStatus.m_fEndReduceDamageRate = m_charStatus.m_fEndReduceDamageRate - info.m_fBufferApplyValue;
                        break;
                    case E_ABILITY_TYPE.ENDMISSION_PLUS_DAMAGE_RATE_ADD:
                        m_charStatus.m_fEndAddDamageRate = m_charStatus.m_fEndAddDamageRate - info.m_fBufferApplyValue;
                        break;
                    case E_ABILITY_TYPE.ENDMISSION_PLUS_REDUCE_DAMAGE_ADD:
                        m_charStatus.m_fEndReduceDamageRate = m_charStatus.m_fEndReduceDamageRate - info.m_fBufferApplyValue;
                        break;
                    case E_ABILITY_TYPE.PLUS_GATHER_RATE_FIRE:
                        m_charStatus.m_fCha_FireAtkAddRate = m_charStatus.m_fCha_FireAtkAddRate - info.m_fBufferApplyValue;
                        break;
                    case E_ABILITY_TYPE.PLUS_GATHER_RATE_WATER:
                        m_charStatus.m_fCha_WaterAtkAddRate = m_charStatus.m_fCha_WaterAtkAddRate - info.m_fBufferApplyValue;
                        break;
                    case E_ABILITY_TYPE.PLUS_GATHER_RATE_THUNDER:
                        m_charStatus.m_fCha_ThunderAtkAddRate = m_charStatus.m_fCha_ThunderAtkAddRate - info.m_fBufferApplyValue;
                        break;
                    case E_ABILITY_TYPE.PLUS_MONSTER_STATUS_FIRE:
                        m_charStatus.m_fCha_FireDefAddRate = m_charStatus.m_fCha_FireDefAddRate - info.m_fBufferApplyValue;
                        break;
                    case E_ABILITY_TYPE.PLUS_MONSTER_STATUS_WATER:
                        m_charStatus.m_fCha_WaterDefAddRate = m_charStatus.m_fCha_WaterDefAddRate - info.m_fBufferApplyValue;
                        break;
                    case E_ABILITY_TYPE.PLUS_MONSTER_STATUS_THUNDER:
                        m_charStatus.m_fCha_ThunderDefAddRate = m_charStatus.m_fCha_ThunderDefAddRate - info.m_fBufferApplyValue;
                        break;
                }

                // Remove drops the first list entry equal to this info. Removing shifts later
                // entries down by one, which is why the loop index is reset below. Each restart
                // rescans the entries already kept, so a list of n entries with k flagged can cost
                // up to about k times n checks.
                m_listAbilityStateInfo.Remove(m_listAbilityStateInfo[i]);

                //리무브 후엔 재 검색
                i = -1;
            }
        }
    }

    /// <summary>
    /// True when any info not flagged for destruction has this type. Flagged infos still waiting in
    /// the list for ProcAbilityStateInfo are ignored, so a buff counts as gone as soon as it is
    /// flagged.
    /// </summary>
    public bool CheckAbilityStateInfo(E_ABILITY_TYPE type)
    {
        foreach (AbilityStateInfo info in m_listAbilityStateInfo)
        {
            if (info.m_bDestory == false)
            {
                if (info.m_abilitType == type)
                {
                    return true;
                }
            }
        }

        return false;
    }

    /// <summary>
    /// Returns the first unflagged info of this type in list order, or null; with several stacked
    /// buffs of one type only the earliest added is returned.
    /// </summary>
    public AbilityStateInfo GetAbilityStateInfo(E_ABILITY_TYPE type)
    {
        foreach (AbilityStateInfo info in m_listAbilityStateInfo)
        {
            if (info.m_bDestory == false)
            {
                if (info.m_abilitType == type)
                {
                    return info;
                }
            }
        }

        return null;
    }

    /// <summary>
    /// Applies a buff at once in four steps: it stores the info, computes the amount, records that
    /// amount on the info and adds it to the stat. ProcAbilityStateInfo later subtracts the
    /// recorded amount. Dead characters and null infos are turned away before anything is stored.
    /// </summary>
    public void AddAbilityStateInfo(AbilityStateInfo info)
    {
        if (this.m_nowCharMotionState == E_CHAR_MOTION_STATE.DIE)
        {
            return;
        }

        if (info == null)
        {
            return;
        }

        // The info is listed before its type is checked, so a type without a case below is still
        // kept and ticked but changes no stat.
        m_listAbilityStateInfo.Add(info);

        switch (info.m_abilitType)
        {
            case E_ABILITY_TYPE.PLUS_ATK:
                // Flat int buffs truncate the float value toward zero, so 12.7 becomes 12.
                info.m_nBufferApplyValue = (int)info.m_fApplyValue;
                m_charStatus.m_nCha_Atk = (uint)((int)m_charStatus.m_nCha_Atk + info.m_nBufferApplyValue);
                break;
            case E_ABILITY_TYPE.PLURS_ATK_RATE:
                // Rate buffs read m_fApplyValue as a percentage of the current stat. For example,
                // Atk 1000 with value 15 stores 1000 × 0.15 = 150 and sets Atk to 1150. A second
                // 10% buff then reads 1150 and stores 115, so stacked rate buffs compound, yet
                // each removal still takes back only its own stored amount.
                info.m_nBufferApplyValue = (int)((float)m_charStatus.m_nCha_Atk * (info.m_fApplyValue * 0.01f));
                m_charStatus.m_nCha_Atk = (uint)((int)m_charStatus.m_nCha_Atk + info.m_nBufferApplyValue);
                break;
            case E_ABILITY_TYPE.PLUS_DEF:
                info.m_nBufferApplyValue = (int)info.m_fApplyValue;
                m_charStatus.m_nCha_Def = m_charStatus.m_nCha_Def + info.m_nBufferApplyValue;
                break;
            case E_ABILITY_TYPE.PLURS_DEF_RATE:
                info.m_nBufferApplyValue = (int)((float)m_charStatus.m_nCha_Def * (info.m_fApplyValue * 0.01f));
                m_charStatus.m_nCha_Def = m_charStatus.m_nCha_Def + info.m_nBufferApplyValue;
                break;
            case E_ABILITY_TYPE.PLUS_HP:
                info.m_nBufferApplyValue = (int)info.m_fApplyValue;
                m_charStatus.m_lMaxHp = m_charStatus.m_lMaxHp + info.m_nBufferApplyValue;
                break;
            case E_ABILITY_TYPE.PLUS_HP_RATE:
                // The HP rate amount is kept as a long to match max HP; max HP 200000 with value 5
                // stores 10000.
                info.m_lBufferApplyValue = (long)((float)m_charStatus.m_lMaxHp * (info.m_fApplyValue * 0.01f));
                m_charStatus.m_lMaxHp = m_charStatus.m_lMaxHp + info.m_lBufferApplyValue;
                break;
            case E_ABILITY_TYPE.PLUS_MOVESPEED:
                // From here on each buff is a float whose applied amount is m_fApplyValue
                // unchanged.
                info.m_fBufferApplyValue = info.m_fApplyValue;
                m_charStatus.m_fCha_MoveSpeed = m_charStatus.m_fCha_MoveSpeed + info.m_fBufferApplyValue;
                break;
            case E_ABILITY_TYPE.PLUS_MOTION_SPEED:
                info.m_fBufferApplyValue = info.m_fApplyValue;
                m_charStatus.m_fCha_AtkSpeed = m_charStatus.m_fCha_AtkSpeed + info.m_fBufferApplyValue;
                break;
            case E_ABILITY_TYPE.CRITICAL:
                info.m_fBufferApplyValue = info.m_fApplyValue;
                m_charStatus.m_fCha_Critical = m_charStatus.m_fCha_Critical + info.m_fBufferApplyValue;
                break;
            case E_ABILITY_TYPE.CRITICAL_DAMAGE:
                info.m_fBufferApplyValue = info.m_fApplyValue;
                m_charStatus.m_fCha_CriticalDamage = m_charStatus.m_fCha_CriticalDamage + info.m_fBufferApplyValue;
                break;
            case E_ABILITY_TYPE.REDUCE_DAMAGE_RATE:
                info.m_fBufferApplyValue = info.m_fApplyValue;
                m_charStatus.m_fReduceDamageRate = m_charStatus.m_fReduceDamageRate + info.m_fBufferApplyValue;
                break;

            case E_ABILITY_TYPE.ADD_SKILL_DAMAGE_RATE:
                {
                    info.m_fBufferApplyValue = info.m_fApplyValue;
                    m_charStatus.m_fAddSkillDamageRate = m_charStatus.m_fAddSkillDamageRate + info.m_fBufferApplyValue;
                    break;
                }
            case E_ABILITY_TYPE.REDUCE_SKILL_COOLTIME_RATE:
                {
                    info.m_fBufferApplyValue = info.m_fApplyValue;
                    m_charStatus.m_fReduceSkillCoolTimeRate = m_charStatus.m_fReduceSkillCoolTimeRate + info.m_fBufferApplyValue;
                    break;
                }
            case E_ABILITY_TYPE.PLUS_ALL_GATHER_RATE:
                {
                    // One value is added to each of the fire, water and thunder attack rates.
                    info.m_fBufferApplyValue = info.m_fApplyValue;
                    m_charStatus.m_fCha_FireAtkAddRate = m_charStatus.m_fCha_FireAtkAddRate + info.m_fBufferApplyValue;
                    m_charStatus.m_fCha_WaterAtkAddRate = m_charStatus.m_fCha_WaterAtkAddRate + info.m_fBufferApplyValue;
                    m_charStatus.m_fCha_ThunderAtkAddRate = m_charStatus.m_fCha_ThunderAtkAddRate + info.m_fBufferApplyValue;
                    break;
                }
            // The ..._ADD variants below change the same two end-mission rates as these two, so
            // both kinds stack onto one stat.
            case E_ABILITY_TYPE.ENDMISSION_PLUS_DAMAGE_RATE:
                {
                    info.m_fBufferApplyValue = info.m_fApplyValue;
                    m_charStatus.m_fEndAddDamageRate = m_charStatus.m_fEndAddDamageRate + info.m_fBufferApplyValue;
                    break;
                }
            case E_ABILITY_TYPE.ENDMISSION_PLUS_REDUCE_DAMAGE:
                {
                    info.m_fBufferApplyValue = info.m_fApplyValue;
                    m_charStatus.m_fEndReduceDamageRate = m_charStatus.m_fEndReduceDamageRate + info.m_fBufferApplyValue;
                    break;
                }
            case E_ABILITY_TYPE.ENDMISSION_PLUS_DAMAGE_RATE_ADD:
                {
                    info.m_fBufferApplyValue = info.m_fApplyValue;
                    m_charStatus.m_fEndAddDamageRate = m_charStatus.m_fEndAddDamageRate + info.m_fBufferApplyValue;
                    break;
                }
            case E_ABILITY_TYPE.ENDMISSION_PLUS_REDUCE_DAMAGE_ADD:
                {
                    info.m_fBufferApplyValue = info.m_fApplyValue;
                    m_charStatus.m_fEndReduceDamageRate = m_charStatus.m_fEndReduceDamageRate + info.m_fBufferApplyValue;
                    break;
                }
            case E_ABILITY_TYPE.PLUS_GATHER_RATE_FIRE:
                {
                    info.m_fBufferApplyValue = info.m_fApplyValue;
                    m_charStatus.m_fCha_FireAtkAddRate = m_charStatus.m_fCha_FireAtkAddRate + info.m_fBufferApplyValue;
                    break;
                }
            case E_ABILITY_TYPE.PLUS_GATHER_RATE_WATER:
                {
                    info.m_fBufferApplyValue = info.m_fApplyValue;
                    m_charStatus.m_fCha_WaterAtkAddRate = m_charStatus.m_fCha_WaterAtkAddRate + info.m_fBufferApplyValue;
                    break;
                }
            case E_ABILITY_TYPE.PLUS_GATHER_RATE_THUNDER:
                {
                    info.m_fBufferApplyValue = info.m_fApplyValue;
                    m_charStatus.m_fCha_ThunderAtkAddRate = m_charStatus.m_fCha_ThunderAtkAddRate + info.m_fBufferApplyValue;
                    break;
                }
            case E_ABILITY_TYPE.PLUS_MONSTER_STATUS_FIRE:
                {
                    info.m_fBufferApplyValue = info.m_fApplyValue;
                    m_charStatus.m_fCha_FireDefAddRate = m_charStatus.m_fCha_FireDefAddRate + info.m_fBufferApplyValue;
                    break;
                }
            case E_ABILITY_TYPE.PLUS_MONSTER_STATUS_WATER:
                {
                    info.m_fBufferApplyValue = info.m_fApplyValue;
                    m_charStatus.m_fCha_WaterDefAddRate = m_charStatus.m_fCha_WaterDefAddRate + info.m_fBufferApplyValue;
                    break;
                }
            case E_ABILITY_TYPE.PLUS_MONSTER_STATUS_THUNDER:
                {
                    info.m_fBufferApplyValue = info.m_fApplyValue;
                    m_charStatus.m_fCha_ThunderDefAddRate = m_charStatus.m_fCha_ThunderDefAddRate + info.m_fBufferApplyValue;
                    break;
                }
        }
    }

    /// <summary>
    /// Per-frame combo tick for the MASTER type only. While hits are queued, it counts one every
    /// 0.05 seconds through AddComboCount. With none queued and a combo running, it ends the combo
    /// after m_fComboCheckTime seconds without a new hit. For example, with count 4 and nothing
    /// queued at 60 fps, the timer reaches 2.0 after about 120 frames and EndCombo shows 0.
    /// </summary>
    void ProcCombo()
    {
        if(m_charType != E_CHAR_TYPE.MASTER)
        {
            //리얼타임 콤보
            return;
        }


        // The timeout only advances once the queue is empty, so draining queued hits keeps the
        // combo alive, and each AddComboCount also restarts the timer.
        if(m_nAddComboCount == 0)
        {
            if (m_nComboCount == 0)
            {
                return;
            }

            //콤보체크
            m_fNowComboCheckTime += Time.deltaTime;
            if (m_fNowComboCheckTime >= m_fComboCheckTime)
            {
                EndCombo();
            }
        }
        else
        {
            m_fNowTimeForComboCheckGap += Time.deltaTime;
            // Only one queued hit is moved per step, even if a long frame spans several
            // 0.05-second gaps, because the accumulator is set to 0 rather than reduced by 0.05.
            if(m_fNowTimeForComboCheckGap >= 0.05f)
            {
                m_fNowTimeForComboCheckGap = 0.0f;

                m_nAddComboCount--;
                AddComboCount();
            }
        }
    }

    /// <summary>
    /// Counts one hit: it bumps the count, restarts the timeout, shows the new count if the battle
    /// UI exists and notifies m_comboListener. It is called directly or by ProcCombo while draining
    /// m_nAddComboCount.
    /// </summary>
    public void AddComboCount()
    {
        if (m_charType != E_CHAR_TYPE.MASTER)
        {
            //리얼타임 콤보
            return;
        }

        m_nComboCount++;
        m_fNowComboCheckTime = 0.0f;

        // Outside a battle scene the count still changes but nothing is shown.
        if (BattleSceneUIManager.GetClass() != null)
        {
            BattleSceneUIManager.GetClass().m_comboViewer.ShowComboView(m_nComboCount);
        }

        if(m_comboListener != null)
        {
            m_comboListener(m_nComboCount);
        }
    }

    /// <summary>
    /// Resets the count and timer, shows 0 if the battle UI exists and reports 0 to
    /// m_comboListener.
    /// </summary>
    void EndCombo()
    {
        if (m_charType != E_CHAR_TYPE.MASTER)
        {
            //리얼타임 콤보
            return;
        }

        m_nComboCount = 0;
        m_fNowComboCheckTime = 0.0f;

        if (BattleSceneUIManager.GetClass() != null)
        {
            BattleSceneUIManager.GetClass().m_comboViewer.ShowComboView(0);
        }

        if (m_comboListener != null)
        {
            m_comboListener(m_nComboCount);
        }
    }

    /// <summary>
    /// Requests a new facing yaw, subject to the motion state. Accepted values go to
    /// m_fTargetDirection for ProcDirection to turn toward, and rejected ones are dropped without
    /// any signal.
    /// </summary>
    public void SetDirection(float fDirection)
    {
        if(m_nowMotionData == null)
        {
            return;
        }

        if(m_nowMotionData.m_bActiveAngleChange == true)
        {
            //액티브 처리
            m_fTargetDirection = fDirection;
            // Syncing m_fNowDirection with the actual yaw here bases ProcDirection's equality
            // check on the real rotation.
            m_fNowDirection = this.m_transform.rotation.eulerAngles.y;
            return;
        }


        // While a skill is in use, the step of the current motion gates turning. NORMAL skills
        // ignore requests through step 1. STEP skills ignore steps below 1 and take step 1 at
        // once, even while an animation plays. From step 2, both kinds fall through to the
        // animation check below.
        if (m_nowCharMotionState == E_CHAR_MOTION_STATE.UES_SKILL)
        {
            if (m_nowSelectSkillInfo != null)
            {
                DTSkillInfo dt = m_nowSelectSkillInfo.GetNowDtSkillInfo();
                if (dt != null)
                {
                    switch (dt.m_controlType)
                    {
                        case E_SKILL_CONTROL_TYPE.NORMAL:
                            {
                                if (m_nowMotionStateInfo.m_nNowStep <= 1)
                                {
                                    return;
                                }

                                break;
                            }
                        case E_SKILL_CONTROL_TYPE.STEP:
                            {
                                if (m_nowMotionStateInfo.m_nNowStep < 1)
                                {
                                    return;
                                }

                                if (m_nowMotionStateInfo.m_nNowStep == 1)
                                {
                                    m_fTargetDirection = fDirection;
                                    return;
                                }

                                //마지막 돌진 전이 아니면 적용안함

                                break;
                            }
                    }
                }
            }
        }

        // In every other case a direction is only taken while no animation is playing, so requests
        // made during an animation are lost rather than queued.
        if (m_aniMotionCtrl.CheckNowAniPlaying() == false)
        {
            m_fTargetDirection = fDirection;
        }

    }

    /// <summary>
    /// Per-frame turn toward m_fTargetDirection using Quaternion.Slerp with a fraction of rate ×
    /// deltaTime; Unity clamps that fraction to 1, so a long frame completes the turn at once. It
    /// skips the HOLD state, the EVADE layer and, in the cases below, characters with m_navMesh
    /// set.
    /// </summary>
    public void ProcDirection()
    {
        // Compares exactly. m_fNowDirection comes from eulerAngles.y, which lies in 0 to 360, and
        // a target such as −105 matches 255 only as a rotation. In that case the Slerp below keeps
        // running once the rotation is reached, which leaves the rotation as it is.
        if (m_fNowDirection == m_fTargetDirection)
        {
            return;
        }

        if (m_nowCharMotionState == E_CHAR_MOTION_STATE.HOLD)
        {
            return;
        }


        // Characters on the EVADE layer are never rotated here.
        if (this.gameObject.layer == (int)E_GAME_LAYER.EVADE)
        {
            return;
        }

        //로비 네비 무브 회전
        if(m_charType == E_CHAR_TYPE.MASTER)
        {
            // A MASTER outside the lobby scene that has a NavMeshAgent is not turned here; in the
            // lobby, or without an agent, it is.
            if (LobbySceneManager.GetClass() == null)
            {
                if (m_navMesh != null)
                {
                    return;
                }
            }
        }
        else if(m_charType == E_CHAR_TYPE.REAL_TIME_OTHER_NET)
        {
            // Network-driven others with an agent are skipped only in REAL_TIME_PVP battles.
            if (BattleSceneManager.GetClass() != null)
            {
                if(BattleSceneManager.GetClass().m_battleModeType == E_BATTLE_MODE_TYPE.REAL_TIME_PVP)
                { 
                    if (m_navMesh != null)
                    {
                        return;
                    }
                }
            }
        }

        // Monsters turn at rate 10, lowered to 5 in REAL_TIME_PVP, and in WORLD_RAID a monster
        // with an agent is not turned here. At 60 fps a rate of 10 covers about 17% of the
        // remaining angle per frame.
        if (m_charType == E_CHAR_TYPE.MONSTER)
        {
            //PVP 스피드 업!
            float rotSpeed = 10.0f;

            if (BattleSceneManager.GetClass() != null)
            {
                if (BattleSceneManager.GetClass().m_battleModeType == E_BATTLE_MODE_TYPE.REAL_TIME_PVP)
                {
                    rotSpeed = 5.0f;
                }

                //던전 네비 무브 회전
                if (BattleSceneManager.GetClass().m_battleModeType == E_BATTLE_MODE_TYPE.WORLD_RAID)
                {
                    if (m_navMesh != null)
                    {
                        return;
                    }
                }
            }
            //바라보는 방향의 각도에 따라 회전의 
            float normalAngle = Mathf.Abs(m_transform.rotation.eulerAngles.y - m_fTargetDirection);
            if (180 >= normalAngle)
            {
                normalAngle = 180.0f;
            }

            normalAngle /= 180.0f;
            rotSpeed *= normalAngle;

            Quaternion targetRotation = Quaternion.Euler(0.0f, m_fTargetDirection, 0.0f);
            m_transform.rotation = Quaternion.Slerp(m_transform.rotation, targetRotation, rotSpeed * Time.deltaTime);
            m_fNowDirection = m_transform.rotation.eulerAngles.y;
        }
        else
        {
            // Every other character type turns at rate 30, about half the remaining angle per
            // frame at 60 fps, so it lines up within a few frames.
            Quaternion targetRotation = Quaternion.Euler(0.0f, m_fTargetDirection, 0.0f);
            m_transform.rotation = Quaternion.Slerp(m_transform.rotation, targetRotation, 30.0f * Time.deltaTime);
            m_fNowDirection = m_transform.rotation.eulerAngles.y;
        }


    }

    /// <summary>
    /// Aims at m_objTarget through SetDirection, so the request passes the same skill-step and
    /// animation gates and takes effect over frames in ProcDirection.
    /// </summary>
    public void setLookTargetSlerp()
    {
        if (m_nowCharMotionState == E_CHAR_MOTION_STATE.DIE)
        {
            return;
        }

        if (m_objTarget == null)
        {
            return;
        }

        // The target is moved into local space so Atan2(x, z) gives its angle from the character's
        // forward, and adding the current yaw makes it a world yaw. For example, with yaw 30, a
        // target straight to the local right (x 1, z 0) gives 90 + 30 = 120, and a target behind
        // on the left (x −1, z −1) gives −135 + 30 = −105.
        Vector3 relative = m_transform.InverseTransformPoint(m_objTarget.m_transform.position);
        float angle = Mathf.Atan2(relative.x, relative.z) * Mathf.Rad2Deg + this.m_transform.eulerAngles.y;

        SetDirection(angle);
    }

    /// <summary>
    /// Computes the same angle as setLookTargetSlerp but writes it straight into
    /// m_fTargetDirection, bypassing SetDirection's gates; ProcDirection still does the turning.
    /// </summary>
    public void setLookTargetSlerpForce()
    {
        if (m_nowCharMotionState == E_CHAR_MOTION_STATE.DIE)
        {
            return;
        }

        if (m_objTarget == null)
        {
            return;
        }

        Vector3 relative = m_transform.InverseTransformPoint(m_objTarget.m_transform.position);
        float angle = Mathf.Atan2(relative.x, relative.z) * Mathf.Rad2Deg + this.m_transform.eulerAngles.y;

        m_fTargetDirection = angle;
    }

    /// <summary>
    /// Snaps to face m_objTarget in the same frame, sets the rotation directly and refreshes both
    /// direction fields from it.
    /// </summary>
    public void setLookTarget()
    {
        if (m_nowCharMotionState == E_CHAR_MOTION_STATE.DIE)
        {
            return;
        }

        if (m_objTarget == null)
        {
            return;
        }

        Vector3 relative = m_transform.InverseTransformPoint(m_objTarget.m_transform.position);
        float angle =  Mathf.Atan2(relative.x, relative.z) * Mathf.Rad2Deg + this.m_transform.eulerAngles.y;

        m_fTargetDirection = angle;
        Quaternion targetRotation = Quaternion.Euler(0.0f, m_fTargetDirection, 0.0f);
        m_transform.rotation = targetRotation;
        m_fNowDirection = m_transform.rotation.eulerAngles.y;
    }

    /// <summary>
    /// Snaps to a given world yaw with no dead-state check; m_fNowDirection is read back from the
    /// transform, which reports yaw in the 0 to 360 range.
    /// </summary>
    public void setLookDirection(float fDirection)
    {
        m_fTargetDirection = fDirection;
        Quaternion targetRotation = Quaternion.Euler(0.0f, m_fTargetDirection, 0.0f);
        m_transform.rotation = targetRotation;
        m_fNowDirection = m_transform.rotation.eulerAngles.y;
    }

    /// <summary>
    /// Despite the slerp name this turns at once with LookAt. The camera point is lowered to the
    /// character's height, so only yaw changes. It requires a battle scene manager and leaves both
    /// direction fields unchanged.
    /// </summary>
    public void setLookCamSlerp()
    {
        if (m_nowCharMotionState == E_CHAR_MOTION_STATE.DIE)
        {
            return;
        }

        Vector3 camPos = BattleSceneManager.GetClass().m_cam.transform.position;
        camPos.y = this.m_transform.position.y;
        this.m_transform.LookAt(camPos);
    }

    /// <summary>
    /// Works like setLookTargetSlerp but for a world position. The dead-state check is made only in
    /// a battle scene whose mode is not PVP, so in PVP or with no battle scene a dead character
    /// still turns.
    /// </summary>
    public void setLookPosSlerp(Vector3 pos)
    {
        if (BattleSceneManager.GetClass() != null)
        {
            if (BattleSceneManager.GetClass().m_battleModeType != E_BATTLE_MODE_TYPE.PVP)
            {
                if (m_nowCharMotionState == E_CHAR_MOTION_STATE.DIE)
                {
                    return;
                }
            }
        }


        Vector3 relative = m_transform.InverseTransformPoint(pos);
        float angle = Mathf.Atan2(relative.x, relative.z) * Mathf.Rad2Deg + this.m_transform.eulerAngles.y;

        SetDirection(angle);
    }

    /// <summary>
    /// Snapping counterpart of setLookPosSlerp, with the same PVP exception to the dead-state
    /// check.
    /// </summary>
    public void setLookPos(Vector3 pos)
    {
        if (BattleSceneManager.GetClass() != null)
        {
            if (BattleSceneManager.GetClass().m_battleModeType != E_BATTLE_MODE_TYPE.PVP)
            {
                if (m_nowCharMotionState == E_CHAR_MOTION_STATE.DIE)
                {
                    return;
                }
            }
        }

        Vector3 relative = m_transform.InverseTransformPoint(pos);
        float angle = Mathf.Atan2(relative.x, relative.z) * Mathf.Rad2Deg + this.m_transform.eulerAngles.y;

        m_fTargetDirection = angle;
        Quaternion targetRotation = Quaternion.Euler(0.0f, m_fTargetDirection, 0.0f);
        m_transform.rotation = targetRotation;
        m_fNowDirection = m_transform.rotation.eulerAngles.y;
    }

    /// <summary>
    /// Turns at once toward m_bornTransform, flattened to the character's height so only yaw
    /// changes. m_bornTransform must be set, and the direction fields are left as they were.
    /// </summary>
    public void setLookBornTrasform()
    {
        if(m_nowCharMotionState == E_CHAR_MOTION_STATE.DIE)
        {
            return;
        }

        Vector3 tempPos = m_bornTransform.position;
        tempPos.y = this.m_transform.position.y;
        this.m_transform.LookAt(tempPos);
    }

    /// <summary>
    /// Takes the first UILabel found on this object or its children and empties its text, so
    /// nothing shows until a name is set.
    /// </summary>
    private void FindNameLabel()
    {
        m_nameLabel = this.GetComponentInChildren<UILabel>();

        if(m_nameLabel != null)
        {
            m_nameLabel.text = string.Empty;
        }
    }

    /// <summary>
    /// Fills the label with the name from the monster's data; it acts only for MONSTER characters
    /// that have both a label and a status.
    /// </summary>
    public void SetMonsterName()
    {
        if (m_nameLabel == null)
        {
            return;
        }

        if (m_charType != E_CHAR_TYPE.MONSTER)
        {
            return;
        }

        if (m_charStatus == null)
        {
            return;
        }

        m_nameLabel.text = m_charStatus.m_dtMonsterInfo.GetName();
    }

    /// <summary>
    /// Unity's object truth test treats a destroyed label like a null one, so both are skipped.
    /// </summary>
    public void SetDisplayNameColor(Color color)
    {
        if (m_nameLabel)
        {
            m_nameLabel.color = color;
        }
    }
}
