/*
 * Runs the lobby's UI: a scene-wide singleton that switches between lobby sub-screens and runs the
 * popup sequence shown on entering the lobby. Awake publishes the instance. Start calls Init,
 * which initializes child controllers, polls alarm badges every second, shows any chapter-open
 * notice after two seconds and selects the first screen through InitData. The entry sequence is a
 * counter stepped by GoNextStepStartPopup: each step either shows one popup and waits for a later
 * call, or calls GoNextStepStartPopup again at once to skip ahead. SetNowSelectUISubType hides the
 * controller whose UI_TYPE matches the previous screen, shows the one matching the new screen, and
 * sets the top bars, joypad and inventory character view to suit it.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using System.Collections.Generic;

using the_nine_messages_game;
using the_nine_messages_game_town;
using the_nine_define;

public class LobbySceneUIManager : MonoBehaviour
{
    /// <summary>
    /// Attendance popups for the monthly, weekly and continuity events, which may be left
    /// unassigned. Both popup sequences hide all three on every step, then show at most one.
    /// </summary>
    public EvenetPopupForAttendMonth m_eventPopupforAttendMonth;
    public EvenetPopupForAttendWeek m_eventPopupforAttendWeek;
    public EvenetPopupForAttendContinuity m_evenetPopupForAttendContinuity;

    /// <summary>
    /// Once true, GoNextStepStartPopupForStart returns at once, so the entry sequence can't advance
    /// any further.
    /// </summary>
    [HideInInspector] private bool m_bCompleteStartPopup = false;

    /// <summary>
    /// Current step of the popup sequence. It is -1 before the first advance, so the first call
    /// runs step 0. OnBackKey reads it to send the back key to the attendance popup for steps 0 to
    /// 2.
    /// </summary>
    private int m_nNowStepForStartPopup = -1;
    /// <summary>
    /// Chooses which sequence GoNextStepStartPopup runs. ShowEventPopupForAttend sets it to false,
    /// and nothing in this class sets it back to true.
    /// </summary>
    private bool m_bStartMode = true;

    /// <summary>
    /// The previous screen is kept so that SetNowSelectUISubType can hide its controller before it
    /// shows the new one.
    /// </summary>
    public E_LOBBY_UI_SUB_TYPE m_nowSelectUISubType = E_LOBBY_UI_SUB_TYPE.NONE;
    public E_LOBBY_UI_SUB_TYPE m_beforeSelectUISubType = E_LOBBY_UI_SUB_TYPE.NONE;
    /// <summary>
    /// Written only when BASE, STAGE_SELECT, CALLENGE_PVP or STONESMASH is selected. Other screens
    /// leave the last of these in place.
    /// </summary>
    public E_LOBBY_UI_SUB_TYPE m_classify_ui_subType = E_LOBBY_UI_SUB_TYPE.NONE;

    /// <summary>
    /// Step 8 of the entry sequence reads this to decide whether to show the town name popup.
    /// </summary>
    public bool m_bVisibleTownName = false;

    static LobbySceneUIManager s_instance;

    //////////////////////////////////////////////////////////////////////////////////
    private bool m_bStart = true;
    /// <summary>
    /// Sub-screen controllers matched by UI_TYPE. Entries that are null are skipped everywhere.
    /// </summary>
    public LobbyUIControllerBase[] m_uiControllers;
    public LobbySubBaseTopBarController m_baseTopbarController;
    public LobbySubTopBarController m_lobbySubTobBarController;
    public LobbyAllMenuPopup m_lobbyAllMenuPopup;
    public CharViewController m_charViewControllerForInven;
    public JoyPadEx m_joyPad;
    public PopupNPCText m_npcText;
    public MissionQuestTalkPopup m_missionQuestTalkPopup;
    public TownNamePopup m_townNamePopup;
    public ChapterOpenNotiPopup m_chapterOpenNotiPopup;
    public LobbyDefenceStage m_defenceUIController;
    public LobbyRealTimePvpPopup m_realTimePvpePopup;
    public LobbyWorldRaidPopup m_worldRaidPopup;
    public TreasureBoxGetPopup m_treasureBoxGetPopup;
    public TreasureBoxResultPopup m_treasureBoxResultPopup;
    public LobbyUserPopup m_lobbyuserPopup;
    /// <summary>
    /// Filled by the CollectContentLimistControl context menu command. Null entries are skipped
    /// when updating.
    /// </summary>
    public List<ContentLimitControl> m_contentLimitControls;
    public LobbyQuestNavigationUI m_questNavigationUI;
    public QuestRewardSkillPopup m_rewardSkillPopup;
    public LobbyStoneSmashAlarmPopup m_stoneSmashAlarmPopup;
    /// <summary>
    /// Found through a hierarchy path on first use if it is not assigned.
    /// </summary>
    public GameObject obj_block;
    private bool m_bIgnoreTownName = false;

    public ChatUIController m_chatUIController;

    /// <summary>
    /// Badge objects that UpdateAlarm switches on and off once a second.
    /// </summary>
    public GameObject obj_newAlarm;
    public GameObject obj_newEventAlarm;
    public GameObject obj_newLoginEventAlarm;

    public ItemAcquireBroadcastUI m_itemAcquireBroadcastUI;
    #region API
    public bool GetCompleteStartPopup()
    {
        return m_bCompleteStartPopup;
    }

    /// <summary>
    /// Setting false only stores the flag. Setting true ends the first-entry state, because
    /// m_bFirstEnterTown gates the attendance and banner steps. It then shows the defence
    /// continuous popup if defence is open, the world raid popup during world boss time, and runs
    /// any reserved quest action.
    /// </summary>
    public void SetCompleteStartPopup(bool bComplete)
    {
        m_bCompleteStartPopup = bComplete;

        if (m_bCompleteStartPopup)
        {
            MainGameManager.GetClass().m_bFirstEnterTown = false;

            PbufCharacter m_curMainChar = MainGameManager.GetClass().GetSelectedCharacter();
            bool bDefenseOpen = m_curMainChar.IsContentOpen(E_CONTENT_TYPE.E_CONTENT_DEFENSE);

            if (bDefenseOpen)
            { 
                m_defenceUIController.DefenceContinuousPopupShow();
            }

            if (GameDataManager.GetClass().InContentsTime(E_CONTENT_TYPE.E_CONTENT_WORLDBOSS))
            {
                m_worldRaidPopup.Show();
            }
          
            LobbySceneManager.GetClass().CheckQuestReserveAction();
        }
    }

    /// <summary>
    /// Invoke looks the method up by its name string, so renaming GoNextStepStartPopup breaks this
    /// call without any compile error.
    /// </summary>
    public void GoNextStepStartPopupDelay(float delay)
    {
        Invoke("GoNextStepStartPopup", delay);
    }

    /// <summary>
    /// All popups and callbacks advance the sequence through this entry point, so it runs the start
    /// or event-view sequence according to m_bStartMode.
    /// </summary>
    public void GoNextStepStartPopup()
    {
        if (m_bStartMode)
        {
            GoNextStepStartPopupForStart();
        }
        else
        {
            GoNextStepStartPopupForEventView();
        }
    }

    /// <summary>
    /// Steps 0 to 8 of the entry sequence. A step that has nothing to show recurses, so one call
    /// can run through several steps. For example, if this is not the first town entry, a call from
    /// step -1 skips steps 0, 1 and 2 and lands on step 3.
    /// </summary>
    public void GoNextStepStartPopupForStart()
    {
        if (m_bCompleteStartPopup)
        {
            return;
        }

        // The counter is incremented before the attendance popups are hidden, so each call closes
        // whatever the previous step opened.
        m_nNowStepForStartPopup++;

        if (m_eventPopupforAttendMonth != null)
        {
            m_eventPopupforAttendMonth.gameObject.SetActive(false);
        }

        if (m_eventPopupforAttendWeek != null)
        {
            m_eventPopupforAttendWeek.gameObject.SetActive(false);
        }

        if (m_evenetPopupForAttendContinuity != null)
            m_evenetPopupForAttendContinuity.gameObject.SetActive(false);

        // There is no default case, so calls after step 8 only hide the attendance popups.
        switch (m_nNowStepForStartPopup)
        {
            case 0:
                {
                    if (MainGameManager.GetClass().m_bFirstEnterTown)
                    {
                        if (m_eventPopupforAttendMonth != null)
                        {
                            m_eventPopupforAttendMonth.gameObject.SetActive(true);
                        }
                        else
                        {
                            GoNextStepStartPopup();
                        }
                    }
                    else
                    {
                        GoNextStepStartPopup();
                    }
                }
                break;
            case 1:
                {
                    if (MainGameManager.GetClass().m_bFirstEnterTown)
                    {
                        if (m_eventPopupforAttendWeek != null)
                        {
                            m_eventPopupforAttendWeek.gameObject.SetActive(true);
                        }
                        else
                        {
                            GoNextStepStartPopup();
                        }
                    }
                    else
                    {
                        GoNextStepStartPopup();
                    }
                }
                break;
            case 2:
                {
                    if(MainGameManager.GetClass().m_bFirstEnterTown)
                    {
                        if (m_evenetPopupForAttendContinuity != null)
                            m_evenetPopupForAttendContinuity.gameObject.SetActive(true);
                        else
                            GoNextStepStartPopup();
                    }
                    else
                    {
                        GoNextStepStartPopup();
                    }
                }
                break;
            case 3:
                {
                    // Both tutorials are requested first. If either is playing, the sequence is
                    // marked complete here and steps 4 to 8 never run.
                    Singleton<TutorialManager>.Instance.PlayTutorial(eMain_Tutorial_Steps.Scenario);
                    Singleton<TutorialManager>.Instance.PlayTutorial(eMain_Tutorial_Steps.Use_Jewel);

                    if (Singleton<TutorialManager>.Instance.IS_PLAYING)
                        SetCompleteStartPopup(true);
                    else
                        GoNextStepStartPopup();
                }
                break;
            case 4:
                {
                    if (MainGameManager.GetClass().m_bFirstEnterTown)
                    {
                        // The banner receives GoNextStepStartPopup as its callback, so the
                        // sequence continues when the banner calls it. If the player chose not to
                        // see the banner today, the step is skipped.
                        if (MainGameManager.GetClass().IsNeverSeeTodayBanner() == false)
                            transform.FindChild("UI Root/Camera/BannerUI").gameObject.GetComponent<BannerUI>().Show(GoNextStepStartPopup);
                        else
                            GoNextStepStartPopup();
                    }
                    else
                    {
                        GoNextStepStartPopup();
                    }
                }
                break;
            case 5:
                {
                    // Step 5 shows the real-time PvP popup only during its content time and only
                    // while bRealTimePvpEnterPopup is false. The popup is passed
                    // OnRealTimePvpLobby as its callback.
                    if (GameDataManager.GetClass().InContentsTime(E_CONTENT_TYPE.E_CONTENT_PVP_REALTIME))
                    {
                        if (MainGameManager.GetClass().bRealTimePvpEnterPopup == false)
                        {
                            m_realTimePvpePopup.StartPopupShow(LobbyBaseController.GetClass().OnRealTimePvpLobby);
                        }
                        else
                        {
                            GoNextStepStartPopup();
                        }
                    }
                    else
                    {
                        GoNextStepStartPopup();
                    }
                }
                break;
            case 6:
                {
                    PbufCharacter m_curMainChar = MainGameManager.GetClass().GetSelectedCharacter();
                    bool bDefenseOpen = m_curMainChar.IsContentOpen(E_CONTENT_TYPE.E_CONTENT_DEFENSE);

                    // Step 6 shows the defence start popup only if defence is open for the
                    // selected character and isDefensePopupRepeat is false. The controller object
                    // is activated first.
                    if (bDefenseOpen)
                    {
                        if (MainGameManager.GetClass().isDefensePopupRepeat == false)
                        {
                            m_defenceUIController.gameObject.SetActive(true);
                            m_defenceUIController.DefenceStartPopupShow();
                        }
                        else
                        {
                            GoNextStepStartPopup();
                        }
                    }
                    else
                    {
                        GoNextStepStartPopup();
                    }
                }
                break;
            case 7:
                {
                    PbufCharacter curMainChar = MainGameManager.GetClass().GetSelectedCharacter();
                    bool isContentOpen = curMainChar.IsContentOpen(E_CONTENT_TYPE.E_CONTENT_STONESMASH);
                    bool inContentTime = GameDataManager.GetClass().InContentsTime(E_CONTENT_TYPE.E_CONTENT_STONESMASH);
                    
                    // Step 7 needs stone smash to be both open and inside its content time. The
                    // alarm popup is shown at most once, going by isStoneSmashAlarmPopupShown, and
                    // resumes the sequence through its callback.
                    if (isContentOpen && inContentTime)
                    {
                        if (MainGameManager.GetClass().isStoneSmashAlarmPopupShown)
                        {
                            GoNextStepStartPopup();
                        }
                        else
                        {
                            m_stoneSmashAlarmPopup.Show(GoNextStepStartPopup);
                        }
                    }
                    else
                    {
                        GoNextStepStartPopup();
                    }
                }
                break;
            case 8:
                {
                    // Last step. The popup is shown with an empty name if the town table has no
                    // entry for town_tid, and skipped entirely if there is no town info. This step
                    // does not set m_bCompleteStartPopup.
                    if (m_bVisibleTownName)
                    {
                        string strTownName = string.Empty;
                        if (null != MainGameManager.GetClass().m_townInfo)
                        {
                            DTTownInfo dtTown = GameDataManager.GetClass().GetDTTownInfo(MainGameManager.GetClass().m_townInfo.town_tid);

                            if (dtTown != null)
                            {
                                strTownName = dtTown.GetTownNameBig();
                            }

                            m_townNamePopup.Show(strTownName);
                        }
                    }

                    LobbySceneManager.GetClass().CheckQuestReserveAction();
                }
                break;
        }
    }

    /// <summary>
    /// Replays only the three attendance popups in order, with no check for completion or first
    /// entry. An unassigned popup is skipped by recursing through GoNextStepStartPopup, which lands
    /// back here because m_bStartMode is false. From step 3 on, each call only clears m_bStartMode
    /// on the three popups.
    /// </summary>
    public void GoNextStepStartPopupForEventView()
    {
        m_nNowStepForStartPopup++;

        if (m_eventPopupforAttendMonth != null)
        {
            m_eventPopupforAttendMonth.gameObject.SetActive(false);
        }

        if (m_eventPopupforAttendWeek != null)
        {
            m_eventPopupforAttendWeek.gameObject.SetActive(false);
        }

        if (m_evenetPopupForAttendContinuity != null)
            m_evenetPopupForAttendContinuity.gameObject.SetActive(false);

        switch (m_nNowStepForStartPopup)
        {
            case 0:
                {
                    if (m_eventPopupforAttendMonth != null)
                    {
                        m_eventPopupforAttendMonth.gameObject.SetActive(true);
                    }
                    else
                    {
                        GoNextStepStartPopup();
                    }
                }
                break;
            case 1:
                {
                    if (m_eventPopupforAttendWeek != null)
                    {
                        m_eventPopupforAttendWeek.gameObject.SetActive(true);
                    }
                    else
                    {
                        GoNextStepStartPopup();
                    }
                }
                break;
            case 2:
                {
                    if (m_evenetPopupForAttendContinuity != null)
                        m_evenetPopupForAttendContinuity.gameObject.SetActive(true);
                    else
                        GoNextStepStartPopup();
                }
                break;
            default:
                {
                    m_eventPopupforAttendMonth.m_bStartMode = false;
                    m_eventPopupforAttendWeek.m_bStartMode = false;
                    m_evenetPopupForAttendContinuity.m_bStartMode = false;
                }
                break;
        }
    }

    /// <summary>
    /// Reopens the attendance popups on demand. The counter is reset to -1, so the first call below
    /// shows step 0 (the monthly popup, if assigned).
    /// </summary>
    public void ShowEventPopupForAttend()
    {
        Singleton<NineEventManager>.Instance.SetRewardInLoginTypes(false);

        m_bStartMode = false;

        m_nNowStepForStartPopup = -1;

        m_eventPopupforAttendMonth.m_bStartMode = false;
        m_eventPopupforAttendWeek.m_bStartMode = false;
        m_evenetPopupForAttendContinuity.m_bStartMode = false;

        GoNextStepStartPopupForEventView();
        // Marking the sequence complete also runs the defence continuous popup, world raid and
        // reserved quest checks in SetCompleteStartPopup.
        SetCompleteStartPopup(true);
    }

    /// <summary>
    /// Only steps 0 to 2 react, by passing the back key to that step's attendance popup as a screen
    /// tap. Any other step ignores the key.
    /// </summary>
    public void OnBackKey()
    {
        switch (m_nNowStepForStartPopup)
        {
            case 0:
                m_eventPopupforAttendMonth.OnBtnScreen();
                break;

            case 1:
                m_eventPopupforAttendWeek.OnBtnScreen();
                break;

            case 2:
                m_evenetPopupForAttendContinuity.OnBtnScreen();
                break;
        }
    }

    /// <summary>
    /// Returns true while any of the three attendance popups is active. Unlike the step code, it
    /// reads all three without a null check.
    /// </summary>
    public bool CheckRunEventPopup()
    {
        if (m_eventPopupforAttendMonth.gameObject.activeSelf)
            return true;

        if (m_eventPopupforAttendWeek.gameObject.activeSelf)
            return true;

        if (m_evenetPopupForAttendContinuity.gameObject.activeSelf)
            return true;

        return false;
    }
    #endregion API

    /// <summary>
    /// Clears the static instance, so GetClass returns null once this object is gone, and drops the
    /// serialized references.
    /// </summary>
    private void OnDestroy()
    {
        s_instance = null;

        for (int i = 0; i < m_uiControllers.Length; ++i)
            m_uiControllers[i] = null;
        m_baseTopbarController = null;
        m_lobbySubTobBarController = null;
        m_lobbyAllMenuPopup = null;
        m_charViewControllerForInven = null;
        m_joyPad = null;
        m_npcText = null;
        m_missionQuestTalkPopup = null;
        m_townNamePopup = null;
        m_chapterOpenNotiPopup = null;
        m_defenceUIController = null;
        m_realTimePvpePopup = null;
        m_treasureBoxGetPopup = null;
        m_treasureBoxResultPopup = null;
        m_lobbyuserPopup = null;

        for (int i = 0; i < m_contentLimitControls.Count; ++i)
            m_contentLimitControls[i] = null;

        m_questNavigationUI = null;
        m_rewardSkillPopup = null;
        m_stoneSmashAlarmPopup = null;

        obj_block = null;

        m_chatUIController = null;
                
        obj_newAlarm = null;
        obj_newEventAlarm = null;
        obj_newLoginEventAlarm = null;
    }

    /// <summary>
    /// Returns null before Awake has run and after OnDestroy.
    /// </summary>
    public static LobbySceneUIManager GetClass()
    {
        return s_instance;
    }

    /// <summary>
    /// The instance is published in Awake so that other objects can reach it through GetClass in
    /// their own Start.
    /// </summary>
    void Awake()
    {
        s_instance = this;
        // Found by hierarchy path. Renaming or moving that child breaks this lookup.
        m_itemAcquireBroadcastUI = transform.FindChild("UI Root/Camera/ItemAcquireBroadcastUI").gameObject.GetComponent<ItemAcquireBroadcastUI>();

        SystemCommonPopupManager.Instance.ShowSceneCover();
    }

    void Start()
    {
        Init();
    }

    /// <summary>
    /// Start calls this after every Awake has run. It initializes child controllers and popups,
    /// then selects the first screen through InitData. HuntQuestPopup and BannerUI are found by
    /// path, so those children must exist.
    /// </summary>
    public void Init()
    {
        foreach (LobbyUIControllerBase uiController in m_uiControllers)
        {
            if (null != uiController)
                uiController.Init();
        }

        if (m_townNamePopup) m_townNamePopup.gameObject.SetActive(true);

        // UpdateAlarm is called by name every second, starting one second from now.
        InvokeRepeating("UpdateAlarm", 1f, 1f);

        m_npcText.Init();
        m_lobbyuserPopup.Init();
        if (m_missionQuestTalkPopup)
            m_missionQuestTalkPopup.Init();
        if (m_chapterOpenNotiPopup)
            m_chapterOpenNotiPopup.Init();

        // The chapter-open notice is shown two seconds after Init.
        Invoke("ShowStageOpenNotiPopup", 2f);

        if (LobbyBaseController.GetClass() != null)
            LobbyBaseController.GetClass().UpdateQuestNotiMark();
        if (m_questNavigationUI)
            m_questNavigationUI.Init();
        UpdateQuestNavigationUI();
        if (m_rewardSkillPopup)
            m_rewardSkillPopup.Init();

        UpdateContentLimitControl();

        transform.FindChild("UI Root/Camera/HuntQuestPopup").gameObject.GetComponent<HuntQuestPopup>().Init();

        InitData();

        m_chatUIController.Init();

        transform.FindChild("UI Root/Camera/BannerUI").gameObject.GetComponent<BannerUI>().Init();
        if (m_stoneSmashAlarmPopup)
            m_stoneSmashAlarmPopup.Init();
        MainGameManager.GetClass().UpdatePartsCombatPower();
    }

    /// <summary>
    /// Loads the lobby scene data. Platform user info is sent only on the first entry into town.
    /// </summary>
    void DelayInitData()
    {
        LobbySceneManager.GetClass().InitData();

        if (MainGameManager.GetClass().m_bFirstEnterTown)
            MainGameManager.GetClass().SendPlatformUserInfo();
    }

    void InitData()
    {
        // The screen the previous scene asked for (m_lobbyStartSubType, cleared once the lobby is
        // set up) is selected only if no screen is chosen yet, so an earlier selection is kept.
        if (m_nowSelectUISubType == E_LOBBY_UI_SUB_TYPE.NONE)
            SetNowSelectUISubType(MainGameManager.GetClass().m_lobbyStartSubType);

        DelayInitData();
        // BASE is stored so that a later lobby entry with no request made starts on the base
        // screen.
        MainGameManager.GetClass().m_lobbyStartSubType = E_LOBBY_UI_SUB_TYPE.BASE;
    }

    public void ShowCharViewCtrlBase(bool bShow)
    {
    }

    /// <summary>
    /// Switches the visible sub-screen. The camera is turned on for BASE or NONE and off for other
    /// types, but STAGE_SELECT leaves it as it is. This runs even when the call then returns early.
    /// m_bStart lets the first call through even if the type matches the current one. While the
    /// mission talk popup is showing, the camera change and the m_bStart clear still happen, but
    /// the screen doesn't change.
    /// </summary>
    public void SetNowSelectUISubType(E_LOBBY_UI_SUB_TYPE type)
    {
        bool bShowBaseCharCtrl = (type == E_LOBBY_UI_SUB_TYPE.BASE || type == E_LOBBY_UI_SUB_TYPE.NONE);

        if (type != E_LOBBY_UI_SUB_TYPE.STAGE_SELECT)
            LobbySceneManager.GetClass().SetCameraActive(bShowBaseCharCtrl);

        if (!m_bStart && type == m_nowSelectUISubType)
            return;

        m_bStart = false;

        if (m_missionQuestTalkPopup.isActiveAndEnabled)
            return;

        m_beforeSelectUISubType = m_nowSelectUISubType;
        m_nowSelectUISubType = type;

        // Default layout for a sub-screen. The switch below overrides it per type.
        m_lobbySubTobBarController.gameObject.SetActive(true);
        m_baseTopbarController.gameObject.SetActive(false);
        m_joyPad.gameObject.SetActive(false);

        HideHuntQuestPopup();
        if (type != E_LOBBY_UI_SUB_TYPE.BASE)
        {
            HideTownName();
        }
        else
        {
            if (KeyListener.GetClass().isPlaySequence == true)
                KeyListener.GetClass().isPlaySequence = false;

            if (GetCompleteStartPopup() == true)
                m_defenceUIController.DefenceContinuousPopupShow();
        }

        // Hides every controller whose UI_TYPE matches the previous screen.
        for (int i = 0; i < m_uiControllers.Length; ++i)
        {
            if (m_uiControllers[i] != null && m_uiControllers[i].UI_TYPE == m_beforeSelectUISubType)
                m_uiControllers[i].Hide();
        }

        // Only the first matching controller is shown. The lobby NPC sound is stopped on any
        // screen other than BASE.
        for (int i = 0; i < m_uiControllers.Length; ++i)
        {
            if (m_uiControllers[i] != null && m_uiControllers[i].UI_TYPE == m_nowSelectUISubType)
            {
                if (m_uiControllers[i].UI_TYPE != E_LOBBY_UI_SUB_TYPE.BASE)
                    SoundFXManager.GetClass().StopFx((int)SOUND_FX_IDX.EFF_LOBBY_NPC);

                m_uiControllers[i].Show();
                break;
            }
        }

        // SuperHide closes the all-menu popup if it is open, so callers that want the menu must
        // show it after this call.
        if (m_lobbyAllMenuPopup.gameObject.activeSelf)
            m_lobbyAllMenuPopup.SuperHide();

        float charViewWaitTime = 0.5f;

        m_baseTopbarController.gameObject.SetActive(false);
        switch (type)
        {
            case E_LOBBY_UI_SUB_TYPE.NONE:
                m_lobbySubTobBarController.gameObject.SetActive(false);
                m_charViewControllerForInven.gameObject.SetActive(false);
                break;
            case E_LOBBY_UI_SUB_TYPE.BASE:
                m_classify_ui_subType = m_nowSelectUISubType;

                m_baseTopbarController.gameObject.SetActive(true);
                m_lobbySubTobBarController.gameObject.SetActive(false);

                m_charViewControllerForInven.gameObject.SetActive(false);

                m_joyPad.gameObject.SetActive(true);
                break;
            case E_LOBBY_UI_SUB_TYPE.INVEN:
                m_lobbySubTobBarController.gameObject.SetActive(true);
                m_lobbySubTobBarController.InitSubTypeInfo();

                m_charViewControllerForInven.gameObject.SetActive(true);
                break;
            case E_LOBBY_UI_SUB_TYPE.STAGE_SELECT:
                m_lobbySubTobBarController.gameObject.SetActive(true);
                m_classify_ui_subType = m_nowSelectUISubType;
                m_charViewControllerForInven.gameObject.SetActive(false);
                break;
            case E_LOBBY_UI_SUB_TYPE.WEAPON_BLESSING:
                m_lobbySubTobBarController.gameObject.SetActive(true);
                m_charViewControllerForInven.gameObject.SetActive(false);
                break;
            case E_LOBBY_UI_SUB_TYPE.CONSUME_ITEM_INVEN:
                m_lobbySubTobBarController.gameObject.SetActive(true);

                m_charViewControllerForInven.gameObject.SetActive(false);
                break;
            case E_LOBBY_UI_SUB_TYPE.SKILL:
                m_lobbySubTobBarController.gameObject.SetActive(true);
                m_lobbySubTobBarController.OnEnable();

                m_charViewControllerForInven.gameObject.SetActive(false);
                break;
            case E_LOBBY_UI_SUB_TYPE.SKILLBOOK:
                m_lobbySubTobBarController.gameObject.SetActive(true);
                m_lobbySubTobBarController.OnEnable();

                m_charViewControllerForInven.gameObject.SetActive(false);
                break;
            case E_LOBBY_UI_SUB_TYPE.JEWEL_ITEM_INVEN:
                m_lobbySubTobBarController.gameObject.SetActive(true);
                m_lobbySubTobBarController.InitSubTypeInfo();
                
                m_charViewControllerForInven.gameObject.SetActive(false);
                break;
            case E_LOBBY_UI_SUB_TYPE.SINSU_BATTLE:
                m_lobbySubTobBarController.gameObject.SetActive(true);

                m_charViewControllerForInven.gameObject.SetActive(false);
                break;
            case E_LOBBY_UI_SUB_TYPE.CALLENGE_PVP:
                m_classify_ui_subType = m_nowSelectUISubType;
                m_lobbySubTobBarController.gameObject.SetActive(true);
                m_charViewControllerForInven.gameObject.SetActive(false);
                break;
            case E_LOBBY_UI_SUB_TYPE.STONESMASH:
                m_classify_ui_subType = m_nowSelectUISubType;
                m_lobbySubTobBarController.gameObject.SetActive(true);
                m_charViewControllerForInven.gameObject.SetActive(false);
                break;
            case E_LOBBY_UI_SUB_TYPE.REALTIME_USER_INFO:
                m_lobbySubTobBarController.gameObject.SetActive(true);
                m_charViewControllerForInven.gameObject.SetActive(false);
                break;
            case E_LOBBY_UI_SUB_TYPE.FRIEND:
                m_lobbySubTobBarController.gameObject.SetActive(true);
                m_charViewControllerForInven.gameObject.SetActive(false);
                break;
            case E_LOBBY_UI_SUB_TYPE.FRIEND_INFO:
                m_lobbySubTobBarController.gameObject.SetActive(true);
                m_charViewControllerForInven.gameObject.SetActive(false);
                break;
            case E_LOBBY_UI_SUB_TYPE.POST_BOX:
                m_lobbySubTobBarController.gameObject.SetActive(true);
                m_charViewControllerForInven.gameObject.SetActive(false);
                break;
            case E_LOBBY_UI_SUB_TYPE.QUEST_INFO:
                m_lobbySubTobBarController.gameObject.SetActive(true);
                m_charViewControllerForInven.gameObject.SetActive(false);
                break;
            case E_LOBBY_UI_SUB_TYPE.SHOP:
                m_lobbySubTobBarController.gameObject.SetActive(true);
                m_charViewControllerForInven.gameObject.SetActive(false);
                break;
            case E_LOBBY_UI_SUB_TYPE.PACKAGE_SHOP:
                m_lobbySubTobBarController.gameObject.SetActive(true);
                m_charViewControllerForInven.gameObject.SetActive(false);
                break;
            case E_LOBBY_UI_SUB_TYPE.EVENT:
                m_lobbySubTobBarController.gameObject.SetActive(true);
                m_charViewControllerForInven.gameObject.SetActive(false);
                break;
            case E_LOBBY_UI_SUB_TYPE.RANKING_BOARD:
                m_lobbySubTobBarController.gameObject.SetActive(true);
                break;
            case E_LOBBY_UI_SUB_TYPE.INFINITI_TOWER:
                m_lobbySubTobBarController.gameObject.SetActive(true);
                m_charViewControllerForInven.gameObject.SetActive(false);
                break;
        }

        // Uses the static accessor rather than the m_lobbySubTobBarController field.
        LobbySubTopBarController.GetClass().CheckNewItem();

        // The popup is hidden only when the popup manager already holds one in its cache.
        if(SystemCommonPopupManager.Instance.HasCacheObject<QuestCompleteNotiUI>())
            SystemCommonPopupManager.Instance.GetPopup<QuestCompleteNotiUI>().Hide();
    }

    IEnumerator setDelay(E_LOBBY_UI_SUB_TYPE type, float time)
    {
        yield return new WaitForSecondsRealtime(time);

        yield return null;
    }

    public void ShowOptionUI()
    {
        GameOptionController popup = SystemCommonPopupManager.Instance.GetPopup<GameOptionController>();
        popup.Show();
    }

    /// <summary>
    /// Matches the exact runtime type, so a subclass of T is not found. Returns the first match, or
    /// null if none.
    /// </summary>
    public T FindLobbySubUIObject<T>() where T : LobbyUIControllerBase
    {
        foreach (LobbyUIControllerBase uiController in m_uiControllers)
        {
            if (null != uiController && uiController.GetType() == typeof(T))
            {
                return uiController as T;
            }
        }

        return null;
    }

    /// <summary>
    /// Briefly activates the character view, then HideCharView turns it off after 0.5 s unless the
    /// inventory screen is showing by then.
    /// </summary>
    public void InitCharacterView()
    {
        m_charViewControllerForInven.gameObject.SetActive(true);
        Invoke("HideCharView", 0.5f);
    }

    void HideCharView()
    {
        if (m_nowSelectUISubType != E_LOBBY_UI_SUB_TYPE.INVEN)
            m_charViewControllerForInven.gameObject.SetActive(false);
    }

    public void SetVisibleBaseView(bool b)
    {
    }

    /// <summary>
    /// Also hides the defence UI. SetNowSelectUISubType calls this for every screen except BASE.
    /// </summary>
    public void HideTownName()
    {
        if (m_townNamePopup)
            m_townNamePopup.Hide();

        m_defenceUIController.Hided();
        m_bIgnoreTownName = true;
    }

    public void ShowTreasureBoxGetPopup(MapTreasureBoxEntry entry)
    {
        m_treasureBoxGetPopup.gameObject.SetActive(true);
        m_treasureBoxGetPopup.InitData(entry);
    }

    /// <summary>
    /// The grade comes from the box currently selected in TreasureBoxManager, so a box must be
    /// selected before this is called.
    /// </summary>
    public void ShowTreasureBoxResultPopup(PbufStageReward rewardInfo)
    {
        m_treasureBoxResultPopup.gameObject.SetActive(true);
        m_treasureBoxResultPopup.InitData(rewardInfo, (E_ITEM_GRADE)TreasureBoxManager.GetClass().m_nowSelectTreasureBox.m_boxInfo.nGrade);
    }

    /// <summary>
    /// Login-type rewards light both the login badge and the general badge. Event UI rewards light
    /// only the event badge. SetActive is called only when the state actually changes.
    /// </summary>
    void UpdateAlarm()
    {
        bool bCheckNewSign = false;

        bool bNew = Singleton<NineEventManager>.Instance.HaveRewardInEventUI();
        bool bLoginNew = Singleton<NineEventManager>.Instance.HaveRewardInLoginTypes();
        if (bLoginNew)
            bCheckNewSign = true;
      
        if(obj_newEventAlarm.activeSelf != bNew)
            obj_newEventAlarm.SetActive(bNew);

        if(obj_newLoginEventAlarm.activeSelf != bLoginNew)
            obj_newLoginEventAlarm.SetActive(bLoginNew);

        if(obj_newAlarm.activeSelf != bCheckNewSign)
            obj_newAlarm.SetActive(bCheckNewSign);
    }

    /// <summary>
    /// Refreshes every assigned content limit control.
    /// </summary>
    public void UpdateContentLimitControl()
    {
        for (int i = 0; i < m_contentLimitControls.Count; ++i)
        {
            if (m_contentLimitControls[i])
                m_contentLimitControls[i].UpdateControl();
        }
    }

    /// <summary>
    /// Refreshes only the controls that match contentType.
    /// </summary>
    public void UpdateContentLimitControl(E_CONTENT_TYPE contentType)
    {
        for (int i = 0; i < m_contentLimitControls.Count; ++i)
        {
            if (null != m_contentLimitControls[i] && m_contentLimitControls[i].MatchContentTypes(contentType))
            {
                m_contentLimitControls[i].UpdateControl();
            }
        }
    }

    /// <summary>
    /// A tid of 0 means there is nothing to announce. The tid is reset after showing, so each
    /// chapter notice appears once.
    /// </summary>
    public void ShowStageOpenNotiPopup()
    {
        if (null != m_chapterOpenNotiPopup && MainGameManager.GetClass().m_nNextOpenChapterTid != 0)
        {
            m_chapterOpenNotiPopup.Show(MainGameManager.GetClass().m_nNextOpenChapterTid);
            MainGameManager.GetClass().m_nNextOpenChapterTid = 0;
        }
    }

    public void UpdateQuestNavigationUI()
    {
        if (m_questNavigationUI)
            m_questNavigationUI.UpdateNavigationUI();
    }

    /// <summary>
    /// Editor command that replaces the list with every active ContentLimitControl that
    /// FindObjectsOfType finds in the loaded scenes.
    /// </summary>
    [ContextMenu("Collect Content Limist Ctrl")]
    public void CollectContentLimistControl()
    {
        ContentLimitControl[] ctrls = FindObjectsOfType<ContentLimitControl>();
        m_contentLimitControls = new List<ContentLimitControl>();
        for (int i = 0; i < ctrls.Length; ++i)
        {
            m_contentLimitControls.Add(ctrls[i]);
        }
    }

    /// <summary>
    /// Hides the block panel if it is active or not yet found, then selects NONE, which hides the
    /// sub top bar and character view. The menu is shown last, because selecting a screen closes
    /// it.
    /// </summary>
    public void ShowAllMenuPopup()
    {
        if (null != m_lobbyAllMenuPopup)
        {
            if (obj_block == null || obj_block.gameObject.activeSelf)
                SetVisibleBlockPanel(false);
            SetNowSelectUISubType(E_LOBBY_UI_SUB_TYPE.NONE);
            m_lobbyAllMenuPopup.Show();
        }
    }

    public void ShowMainChatUI()
    {
        if (m_chatUIController)
            m_chatUIController.Show();
    }

    /// <summary>
    /// Looks up the popup by hierarchy path on every call.
    /// </summary>
    public void ShowHuntQuestPopup()
    {
        transform.FindChild("UI Root/Camera/HuntQuestPopup").gameObject.GetComponent<HuntQuestPopup>().Show();
    }

    public void HideHuntQuestPopup()
    {
        transform.FindChild("UI Root/Camera/HuntQuestPopup").gameObject.GetComponent<HuntQuestPopup>().Hide();
    }

    /// <summary>
    /// The hunt quest popup is hidden whether or not the talk popup is assigned.
    /// </summary>
    public void ShowMissionQuestTalkPopup(int questTid)
    {
        if (null != m_missionQuestTalkPopup)
        {
            m_missionQuestTalkPopup.Show(questTid);
        }

        HideHuntQuestPopup();
    }

    /// <summary>
    /// Looks up the block panel by path on first use and reuses it after that.
    /// </summary>
    public void SetVisibleBlockPanel(bool b)
    {
        if (obj_block == null)
            obj_block = transform.FindChild("UI Root/Camera/BlockPanel").gameObject;
        obj_block.SetActive(b);
    }
}
