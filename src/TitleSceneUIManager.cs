/*
 * Runs the title scene's login sequence as a state machine over E_LOGIN_STEP. SetLoginStep does
 * each step's one-time entry work, such as starting the resource download, loading tables or
 * sounds, connecting, starting the version check or sending the platform login. Update calls
 * ProcStep every frame, which polls the flag that step waits on and moves to the next step. Start
 * wires the buttons and schedules StartLoginMode, which enters RES_CHECK. Steps run through
 * download, data tables and BGM and FX sounds, then wait for the press-screen button. The Recv
 * callbacks store the user and inventory on MainGameManager and end in StartDownloadJson, which
 * leaves the scene.
 */
using System;
using UnityEngine;
using Fun;

public class TitleSceneUIManager : MonoBehaviour
{
    /// <summary>
    /// Wait popup shared by several steps. LOAD_DATA_TABLE and CHECK_SEVER_HEALTH open it, and the
    /// FX-sound poll and GAME_LOGIN hide it. Null means none is showing, so the null checks keep a
    /// second popup from opening over the first.
    /// </summary>
    private WaitServerResponsePopup _waitServerResponsePopup;
    /// <summary>
    /// Set in Awake and cleared in OnDestroy. GetClass returns it, so callers get null before Awake
    /// or after the scene object is destroyed.
    /// </summary>
    private static TitleSceneUIManager s_instance;

    public eMain_Tutorial_Steps dummyTutorialStep;
    public UILabel lbl_version;

    public CButton m_btnPressScreen;
    public CButton m_btnCreateAccount;
    public CButton m_btnLogin;
    public CButton m_btnLogout;
    public UIPanel m_panel_createAccount;
    public YesNoPopup m_InvalidUserIDNotPopup;
    public WellFired.USSequencer PressScreenEffectSequencer;

    public UIInput m_inputUserID;

    public CButton m_btnSetNIckname;
    public UIInput m_inputNickname;
    public UIPanel m_nicknamePanel;

    public DownloadProgressBar m_downloadProgressBar = null;

    /// <summary>
    /// Current step. SetLoginStep returns early when asked for this same step, so each step's entry
    /// work runs once per change and not on repeated calls.
    /// </summary>
    public E_LOGIN_STEP m_nowLoginStep = E_LOGIN_STEP.STAND;

    /// <summary>
    /// Set false by the login inventory reply and true by the create-user inventory reply.
    /// StartDownloadJson reads it at the end of its init chain to choose character select or
    /// entering the town.
    /// </summary>
    public bool m_bUserCreate = false;   
    public int m_DownloadDataManagerInitCount = 0;
    public GameObject TitleAni;
    Animator TitleAnimator;
    /// <summary>
    /// Starts true. It is false from the moment the press-screen button appears until the player
    /// presses it, and CHECK_PROTOCOL_VERSION_END waits on it, so game login cannot start while
    /// that button is still waiting.
    /// </summary>
    private bool _showPressScreenTrigger = true;

    public ServerListUIBase m_serverListUIBase = null;

    public string user_name = null;

    /// <summary>
    /// Created by AddMovie. It is ended when the download finishes or when GAME_LOGIN starts, and
    /// the MovieEnd callback clears it so the movie is ended only once.
    /// </summary>
    private MovieLoader _moveLoader;

    public UILabel lbl_test;

    /// <summary>
    /// True while the protocol version check is still pending, false once it completes; kept
    /// current by CheckingServerResponse.
    /// </summary>
    private bool _waitingSeverResponse;

    /// <summary>
    /// Per-frame poll of the current step. Only the download, data-table, sound, connect and
    /// version-check steps do anything here. The other steps wait for a button or for an outside
    /// call to the public SetLoginStep.
    /// </summary>
    private void ProcStep()
    {
        switch (m_nowLoginStep)
        {
            case E_LOGIN_STEP.STAND: // Title UI Enable setp
                break;
            case E_LOGIN_STEP.RES_CHECK: // Resource Check setp

                break;
            case E_LOGIN_STEP.RES_DOWN: // Resource down check setp 
                // Nothing is shown until the download knows its total step count; this guard also
                // keeps the division below from dividing by zero.
                if (GamePathManager.GetClass().m_nMaxDownStep != 0)
                {
                    // Fraction of the download finished. Example: 3 steps done of 4 gives 0.75,
                    // shown as "75.00%" after the static text prefix.
                    float fNowPercent = GamePathManager.GetClass().m_fNowDownStep / GamePathManager.GetClass().m_nMaxDownStep;

                    // Clamped so the bar and label never go past 100 percent even if the step
                    // count passes the maximum.
                    if (fNowPercent >= 1.0f)
                        fNowPercent = 1.0f;

                    m_downloadProgressBar.SetLabelInfo(GameDataManager.GetClass().GetStaticText(30000913) + (fNowPercent * 100).ToString("0.00") + "%");
                    m_downloadProgressBar.SetProgressValue(fNowPercent);

                    // Both a complete path and a full bar are needed. Then the bar is hidden and
                    // table loading starts, so this branch runs once, because the step changes.
                    if (GamePathManager.GetClass().m_bCompletePath && fNowPercent >= 1.0f)
                    {
                        SetLoginStep(E_LOGIN_STEP.LOAD_DATA_TABLE);
                        m_downloadProgressBar.gameObject.SetActive(false);

                        if (_moveLoader != null)
                        {
                            // The callback clears the field so GAME_LOGIN does not end the same
                            // movie a second time.
                            _moveLoader.MovieEnd(() =>
                            {
                                _moveLoader = null;
                            });
                        }
                    }
                }

                break;
            case E_LOGIN_STEP.LOAD_DATA_TABLE:
                // Waits for the tables started in SetLoginStep's LOAD_DATA_TABLE entry.
                if (GameDataManager.GetClass().m_bBaseDownloadComplete == true)
                {
                    SetLoginStep(E_LOGIN_STEP.LOAD_BGM_SOUND_DATA);
                }

                break;
            case E_LOGIN_STEP.LOAD_BGM_SOUND_DATA:
                // Waits for the BGM load started when this step was entered.
                if (SoundBGMManager.GetClass().m_bLoadComplete == true)
                {
                    SetLoginStep(E_LOGIN_STEP.LOAD_FX_SOUND_DATA);
                }

                break;
            case E_LOGIN_STEP.LOAD_FX_SOUND_DATA:
                // The step stays LOAD_FX_SOUND_DATA after the sounds load, so this runs every
                // frame until the button is pressed. The activeSelf check lets the button show and
                // the effect get scheduled only once.
                if (SoundFXManager.GetClass().m_bLoadComplete == true)
                {
                    if (!m_btnPressScreen.gameObject.activeSelf)
                    {
                        m_btnPressScreen.gameObject.SetActive(true);
                        _showPressScreenTrigger = false;
                        // First effect plays 1.5 seconds after the button appears. Later plays are
                        // rescheduled by the PlaybackFinished handler set in Start. The method is
                        // called by name, so renaming it breaks this without a compile error.
                        Invoke("PlayPressButtonEffect", 1.5f);
                    }

                    // Closes the wait popup opened on entering LOAD_DATA_TABLE, now that loading
                    // is done and the player can press the screen.
                    if (_waitServerResponsePopup != null)
                    {
                        _waitServerResponsePopup.Hide();
                        _waitServerResponsePopup = null;
                    }
                }
                break;
            case E_LOGIN_STEP.SELECT_SERVER_LIST:
                break;
            case E_LOGIN_STEP.CHECK_SEVER_INFO:
                break;
            case E_LOGIN_STEP.CLOUD_LOGIN:

                break;
            case E_LOGIN_STEP.CHECK_SEVER_HEALTH: // Server sever Health check

                break;
            case E_LOGIN_STEP.CONNECT_GAMESEVER: // Game Server connect step

                // Entering this step called Connect, so once the manager reports a connection the
                // version check is started.
                if (Singleton<IFunNetworkManager>.Instance.IsConnected == true)
                {
                    SetLoginStep(E_LOGIN_STEP.CHECK_PROTOCOL_VERSION);
                }
                break;

            case E_LOGIN_STEP.CHECK_PROTOCOL_VERSION:   //서버에 게임 버젼 체크 
                // Keeps _waitingSeverResponse in step with the version check on every frame of
                // this step.
                CheckingServerResponse();

                if (Singleton<IFunNetworkManager>.Instance.IsVersionCheckComplete == true)
                {
                    SetLoginStep(E_LOGIN_STEP.CHECK_PROTOCOL_VERSION_END);
                }
                break;
            case E_LOGIN_STEP.CHECK_PROTOCOL_VERSION_END: //서버에 게임 버젼 체크 완료 

                // Needs both a finished version check and a pressed press-screen button, in either
                // order, before the platform login is sent.
                if (_showPressScreenTrigger == true &&
                    Singleton<IFunNetworkManager>.Instance.IsVersionCheckComplete == true)
                {
                    SetLoginStep(E_LOGIN_STEP.GAME_LOGIN);
                }

                break;
            case E_LOGIN_STEP.GAME_LOGIN: // Game login step
                break;
        }
    }

    /// <summary>
    /// Stores the new step and runs its entry work. Calling it with the current step does nothing.
    /// RES_CHECK may call it again from inside itself to jump straight to LOAD_DATA_TABLE.
    /// </summary>
    public void SetLoginStep(E_LOGIN_STEP step)
    {
        if (m_nowLoginStep == step)
            return;

        m_nowLoginStep = step;

        switch (m_nowLoginStep)
        {
            case E_LOGIN_STEP.STAND: // Title UI Enable setp
                break;
            case E_LOGIN_STEP.RES_CHECK: // Resource Check setp

                // If the resource path is already complete the download is skipped. Otherwise
                // RunPathSystem starts it and shows the bar, which ProcStep updates once the step
                // is RES_DOWN.
                if (GamePathManager.GetClass().m_bCompletePath == true)
                {
                    SetLoginStep(E_LOGIN_STEP.LOAD_DATA_TABLE);
                }

                else
                {
                    RunPathSystem();
                }

                break;

            case E_LOGIN_STEP.RES_DOWN: // Resource down check setp 

                break;

            case E_LOGIN_STEP.LOAD_DATA_TABLE:                
                // Opens the wait popup only if none is showing. It stays open through both sound
                // steps and is hidden by the FX-sound poll.
                if (_waitServerResponsePopup == null)
                {
                    _waitServerResponsePopup = SystemCommonPopupManager.Instance.GetPopup<WaitServerResponsePopup>();
                    if (_waitServerResponsePopup != null)
                    {
                        _waitServerResponsePopup.Show();
                    }
                }

                // Starts the table load whose m_bBaseDownloadComplete flag ProcStep polls.
                GameDataManager.GetClass().StartLoadBaseDataTables();

                break;

            case E_LOGIN_STEP.LOAD_BGM_SOUND_DATA:

                // Starts the BGM load; ProcStep moves on when m_bLoadComplete is set.
                SoundBGMManager.GetClass().LoadSoundAsset();

                break;

            case E_LOGIN_STEP.LOAD_FX_SOUND_DATA:

                // Starts the FX load. When it completes, ProcStep shows the press-screen button.
                SoundFXManager.GetClass().LoadSoundAsset();

                break;

            case E_LOGIN_STEP.SELECT_SERVER_LIST:

                NativePlatformManager.GetClass().RequestServerList();

                break;

            case E_LOGIN_STEP.CHECK_SEVER_INFO:

                GatewayManager.GetClass().RunCheckSeverInfo();

                break;
            case E_LOGIN_STEP.CLOUD_LOGIN:
                // Hides the server list before cloud login starts.
                ShowServerListUIBase(false);

                NativePlatformManager.GetClass().OnCloudToastInitialize();

                break;

            case E_LOGIN_STEP.CHECK_SEVER_HEALTH: // Server sever Health check

                // Opens the wait popup if none is showing; GAME_LOGIN hides it later.
                if (_waitServerResponsePopup == null)
                {
                    _waitServerResponsePopup = SystemCommonPopupManager.Instance.GetPopup<WaitServerResponsePopup>();
                    if (_waitServerResponsePopup != null)
                    {
                        _waitServerResponsePopup.Show();
                    }
                }

                NativePlatformManager.GetClass().DefaulRegisterPush();

                break;

            case E_LOGIN_STEP.CONNECT_GAMESEVER: // Game Server connect step

                // Disconnect is called before Connect, so the IsConnected flag polled by ProcStep
                // comes from this new connection attempt.
                Singleton<IFunNetworkManager>.Instance.RunDisconnectEx();
                Singleton<IFunNetworkManager>.Instance.Connect();

                break;

            case E_LOGIN_STEP.CHECK_PROTOCOL_VERSION:

                // ProcStep polls IsVersionCheckComplete after this starts the check.
                Singleton<IFunNetworkManager>.Instance.StartVersionCheck();

                break;

            case E_LOGIN_STEP.CHECK_PROTOCOL_VERSION_END:

                break;

            case E_LOGIN_STEP.GAME_LOGIN: // Game login step
                // Tears down the title UI: the bar, the movie, the press-screen effect and button,
                // the wait popup and the account panel. It disables the login buttons, then sends
                // the platform login with the native access token and user ID. The reply arrives
                // in RecvPlatformLogin.
                m_downloadProgressBar.gameObject.SetActive(false);

                if (_moveLoader != null)
                {
                    _moveLoader.MovieEnd(() =>
                    {
                        _moveLoader = null;
                    });
                }

                PressScreenEffectSequencer.Stop();
                m_btnPressScreen.gameObject.SetActive(false);
                if (_waitServerResponsePopup != null)
                {
                    _waitServerResponsePopup.Hide();
                    _waitServerResponsePopup = null;
                }

                m_panel_createAccount.gameObject.SetActive(false);
                m_btnCreateAccount.SetActiveButton(false);
                m_btnLogin.SetActiveButton(false);
                Singleton<IFunNetworkManager>.Instance.RequestPlatformLogin(NativePlatformManager.GetClass().GetAccessToken(),
                    NativePlatformManager.GetClass().GetUserID(), RecvPlatformLogin);

                break;
        }
    }

    /// <summary>
    /// Loads the movie prefab from Resources and adds it under the first UIRoot. The MovieLoader it
    /// finds is kept so later steps can end the movie.
    /// </summary>
    public void AddMovie()
    {
        GameObject go = null;
        go = Resources.Load("Prefabs/MOVIE/GoMovie") as GameObject;
        _moveLoader = NGUITools.AddChild(UIRoot.list[0].gameObject, go).GetComponent<MovieLoader>();
    }

    /// <summary>
    /// Loads the three title atlases each time the object is enabled; OnDisable unloads the same
    /// three, so the two stay paired.
    /// </summary>
    private void OnEnable()
    {
        UIAtlasManager.Instance.LoadResourceAtlas(E_ATLAS_TYPE.Light_Line_under1);
        UIAtlasManager.Instance.LoadResourceAtlas(E_ATLAS_TYPE.TitleAtlas);
        UIAtlasManager.Instance.LoadResourceAtlas(E_ATLAS_TYPE.LoginEffectAtlas1);
    }
    private void OnDisable()
    {
        // The atlas manager may already be gone during scene teardown, so unloading is skipped
        // when its instance is null.
        if (UIAtlasManager.Instance != null)
        {
            UIAtlasManager.Instance.UnLoadUIAtlasMat(E_ATLAS_TYPE.Light_Line_under1);
            UIAtlasManager.Instance.UnLoadUIAtlasMat(E_ATLAS_TYPE.TitleAtlas);
            UIAtlasManager.Instance.UnLoadUIAtlasMat(E_ATLAS_TYPE.LoginEffectAtlas1);
        }
    }

    /// <summary>
    /// Clears the UI references, the animator controller and the title object before
    /// UnloadUnusedAssets runs, so assets held only through them can be freed. It also clears the
    /// static instance, so GetClass returns null afterwards.
    /// </summary>
    private void OnDestroy()
    {
        m_downloadProgressBar = null;

        m_btnPressScreen = null;
        m_btnCreateAccount = null;
        m_btnLogin = null;
        m_btnLogout = null;
        m_panel_createAccount = null;
        m_InvalidUserIDNotPopup = null;
        PressScreenEffectSequencer = null;

        m_inputUserID = null;

        m_btnSetNIckname = null;
        m_inputNickname = null;
        m_nicknamePanel = null;

        if (TitleAnimator != null)
        {
            TitleAnimator.runtimeAnimatorController = null;
        }
        Destroy(TitleAnimator);
        Destroy(TitleAni);
        StopAllCoroutines();

        s_instance = null;
        Resources.UnloadUnusedAssets();
    }

    public static TitleSceneUIManager GetClass()
    {
        return s_instance;
    }
    /// <summary>
    /// Registers the instance first so other objects can reach it through GetClass. It loads local
    /// options, finds the title animation object by name if the inspector left it empty, and
    /// switches to low graphics on low-spec devices.
    /// </summary>
    private void Awake()
    {
        s_instance = this;

        KeyListener.GetClass().isPlaySequence = false;
        
        MainGameManager.GetClass().LocalOptionDataLoad();

        if(TitleAni == null)
        {
            TitleAni = GameObject.Find("Title_ani");
        }
        MainGameManager gameManager = MainGameManager.GetClass();
        NineEventManager nineEventManager = Singleton<NineEventManager>.Instance;
        BannerManager bannerManager = Singleton<BannerManager>.Instance;
        MarketManager marketManager = Singleton<MarketManager>.Instance;


        if (gameManager.CheckLowDeviceSpec())
        {
            gameManager.Grapic_Setting(E_OPTION_GRAPIC_STATE.LOW, null);
        }   
    }

    /// <summary>
    /// Depends on Awake having set TitleAni. The press-screen button and the account and nickname
    /// panels start hidden; the FX-sound poll reveals the button later. Login starts 2.5 seconds
    /// after Start.
    /// </summary>
    private void Start()
    {
        TitleAnimator = TitleAni.GetComponent<Animator>();
        m_downloadProgressBar.gameObject.SetActive(false);

        m_btnPressScreen.m_btnFun = OnBtnPressScreen;
        m_btnCreateAccount.m_btnFun = OnBtnCreateAccount;
        m_btnLogin.m_btnFun = OnBtnLogin;
        m_btnLogout.m_btnFun = OnBtnLogout;
        SoundBGMManager.GetClass().PlayBgm(1);

        m_btnSetNIckname.m_btnFun = OnBtnSetNickName;

        m_panel_createAccount.gameObject.SetActive(false);
        m_btnPressScreen.gameObject.SetActive(false);

        m_InvalidUserIDNotPopup.Init();
        m_InvalidUserIDNotPopup.Hided(false);
        m_nicknamePanel.gameObject.SetActive(false);

        // Every finished playback schedules the next one at a random delay between 5 and 8
        // seconds, so the effect repeats while the title screen stays up.
        PressScreenEffectSequencer.PlaybackFinished += (WellFired.USSequencer sequencer) =>
         {
             Invoke("PlayPressButtonEffect", UnityEngine.Random.Range(5f, 8f));
         };

        // Puts the client version into the format string looked up by static text id.
        lbl_version.text = string.Format(GameDataManager.GetClass().GetStaticText(30000905), GatewayManager.GetClass().m_strClientVersion);

        // Invoked by method name, so renaming StartLoginMode stops login from starting without a
        // compile error.
        Invoke("StartLoginMode", 2.5f);
    }

    /// <summary>
    /// Sets _waitingSeverResponse to false once the version check completes and true while it is
    /// pending. Each branch writes only when the flag would change.
    /// </summary>
    private void CheckingServerResponse()
    {
        if (Singleton<IFunNetworkManager>.Instance.IsVersionCheckComplete)
        {
            if (_waitingSeverResponse)
            {
                _waitingSeverResponse = false;
            }
        }
        else if (!_waitingSeverResponse)
        {
            _waitingSeverResponse = true;
        }
    }
    private void Update()
    {
        ProcStep();
    }

    /// <summary>
    /// Shows the bar at zero with its starting label and starts the path download. ProcStep then
    /// updates the bar from the download's step counts.
    /// </summary>
    private void RunPathSystem()
    {
        m_downloadProgressBar.gameObject.SetActive(true);
        GamePathManager.GetClass().RunPathMode();
        m_downloadProgressBar.SetLabelInfo(GameDataManager.GetClass().GetStaticText(30000906));
        m_downloadProgressBar.SetProgressValue(0);
    }
    #region BTN

    /// <summary>
    /// Stops the effect and hides the button, then enters server selection. Setting the flag
    /// afterwards lets CHECK_PROTOCOL_VERSION_END go on to game login.
    /// </summary>
    private void OnBtnPressScreen()
    {
        PressScreenEffectSequencer.Stop();
        m_btnPressScreen.gameObject.SetActive(false);
        SetLoginStep(E_LOGIN_STEP.SELECT_SERVER_LIST);        
        _showPressScreenTrigger = true;
    }

    /// <summary>
    /// Does not create anything yet. It only moves from the account panel to the nickname panel,
    /// and OnBtnSetNickName later sends the creation request with the user ID still in the input.
    /// </summary>
    private void OnBtnCreateAccount()
    {
        if (!(string.IsNullOrEmpty(m_inputUserID.value)))
        {
            m_panel_createAccount.gameObject.SetActive(false);
            m_nicknamePanel.gameObject.SetActive(true);
        }
    }
    
    /// <summary>
    /// Empty input is ignored. Otherwise the account panel closes and the login request is sent,
    /// with the reply handled by RecvLogin.
    /// </summary>
    private void OnBtnLogin()
    {
        string strID = m_inputUserID.value;
        
        if (!string.IsNullOrEmpty(strID))
        {
            m_panel_createAccount.gameObject.SetActive(false);
            Singleton<IFunNetworkManager>.Instance.SendLoginMessage(m_inputUserID.value, RecvLogin);
        }
    }

    // The reply (RecvLogout) shows the user ID panel.
    private void OnBtnLogout()
    {
        Singleton<IFunNetworkManager>.Instance.SendLogoutMessage(RecvLogout);
    }


    /// <summary>
    /// Returns true only when the text contains none of hyphen, underscore or newline. For example,
    /// "ab_c" returns false and "abc" returns true.
    /// </summary>
    private bool CheckSpecialChar(string msg)
    {
        string[] specials = new string[]{"-", "_", "\n"};

        for (int i = 0; i < specials.Length; ++i)
        {
            if (msg.Contains(specials[i])) return false;
        }

        return true;
    }

    /// <summary>
    /// Empty input is ignored silently. Any other nickname must pass both the regex and
    /// CheckSpecialChar, or an error popup is shown and the nickname panel stays open.
    /// </summary>
    private void OnBtnSetNickName()
    {
        string strNickname = m_inputNickname.value;
        
        if (!string.IsNullOrEmpty(strNickname))
        {
            // Allows only ASCII letters, digits and Hangul syllables. For example, "Hero7" matches
            // but "Hero 7" fails on the space.
            System.Text.RegularExpressions.Regex regexNickName = new System.Text.RegularExpressions.Regex("^[a-zA-Z0-9가-힣]*$"); // 숫자 문자 허락
            bool bCheckNickName = regexNickName.IsMatch(strNickname);
            bool bLineAndUnderStroke = CheckSpecialChar(strNickname);
            if (bCheckNickName && bLineAndUnderStroke)
            {
                m_nicknamePanel.gameObject.SetActive(false);
                // A user ID from the account panel creates that user; without one the platform
                // account gets its game user.
                if (!string.IsNullOrEmpty(m_inputUserID.value))
                    Singleton<IFunNetworkManager>.Instance.SendCreateUserMessage(m_inputUserID.value, strNickname, RecvCreateUser);
                else
                    Singleton<IFunNetworkManager>.Instance.RequestPlatformCreateUser(NativePlatformManager.GetClass().GetAccessToken(), NativePlatformManager.GetClass().GetUserID(), strNickname, RecvPlatformCreateUser);
            }
            else
            {
                OKPopup PopupPlatformLogout = SystemCommonPopupManager.Instance.GetPopup<OKPopup>();
                if (PopupPlatformLogout != null)
                {
                    PopupPlatformLogout.Show(null, string.Empty, GameDataManager.GetClass().GetStaticText(30000907), string.Empty);
                }
            }
        }
    }

    // 계정 입력이 있는지 판단.
    public void OnUserIDInputValueChanged()
    {
        string strID = m_inputUserID.value;
        bool bActive = string.IsNullOrEmpty(strID);

        m_btnCreateAccount.SetActiveButton(!bActive);
        m_btnLogin.SetActiveButton(!bActive);
    }

    #endregion
    #region RECV

    /// <summary>
    /// A reply with no message object returns without changing the UI. Success stores the user and
    /// either loads the inventory or asks for a nickname. A missing account reopens the account
    /// panel, and a blocked account exits the game when its popup closes.
    /// </summary>
    private void RecvLogin(RequestIFun reqIFun)
    {
        if (reqIFun.m_objRecv == null)
        {
            return;
        }
        var res = reqIFun.m_objRecv as the_nine_messages_game.ResLogin;
        FunDebug.Log("Received an echo message: {0}", res.result);
        // The wait popup stays up while the inventory request runs. It is hidden only on the
        // branch that asks for a nickname.
        if (res.result == the_nine_messages_result.E_PROTO_RESULT.PROTO_RESULT_SUCCESS) // 로그인 성공
        {
            WaitServerResponsePopup popup = SystemCommonPopupManager.Instance.GetPopup<WaitServerResponsePopup>();
            if (popup != null)
            {
                popup.Show();
            }

            if (res.user != null)
            {
                // Stores the user, server time, tutorial step and login flag on the shared
                // managers, and saves the user name in PlayerPrefs.
                MainGameManager.GetClass().NetUserInfoMine.User = res.user;
                MainGameManager.GetClass().Server_Time = res.server_time;
				Singleton<TutorialManager>.Instance.Init(res.user.tutorial_step);
				Singleton<IFunNetworkManager>.Instance.IsLogin = true;


                PlayerPrefs.SetString("USER_NAME", res.user.name);

                // A user without a nickname is sent to the nickname panel. With the user ID still
                // in its input, OnBtnSetNickName then sends a create-user request.
                if (MainGameManager.GetClass().NetUserInfoMine.User.HaveNickname())
                {
                    Singleton<IFunNetworkManager>.Instance.RequestAccountInven(RecvAccountInvenLogin);
                }
                else
                {
                    if (popup != null)
                    {
                        popup.Hide();
                    }
                    m_panel_createAccount.gameObject.SetActive(false);
                    m_nicknamePanel.gameObject.SetActive(true);
                }
            }
        }
        else if (res.result == the_nine_messages_result.E_PROTO_RESULT.PROTO_RESULT_ACCESS_FAIL_NO_GAME_ACCOUNT) // 해당 닉네임의 유저가 존재하지 않을 때
        {
            OKPopup PopupPlatformLogout = SystemCommonPopupManager.Instance.GetPopup<OKPopup>();
            if (PopupPlatformLogout != null)
            {
                PopupPlatformLogout.Show(null, GameDataManager.GetClass().GetStaticText(30000908),
                    GameDataManager.GetClass().GetStaticText(30000909), string.Empty);
            }

            // Clears the rejected ID and reopens the account panel so another ID can be entered.
            m_inputUserID.value = string.Empty;
            m_panel_createAccount.gameObject.SetActive(true);
        }
        else if (res.result == the_nine_messages_result.E_PROTO_RESULT.PROTO_RESULT_BLOCK_USER) // 블락된 계정.
        {
            OKPopup PopupPlatformLogout = SystemCommonPopupManager.Instance.GetPopup<OKPopup>();
            if (PopupPlatformLogout != null)
            {
                // The popup's close callback exits the game, so a blocked account cannot go on
                // past this popup.
                PopupPlatformLogout.Show(b =>
                {
                    MainGameManager.GetClass().RunGameExit();
                }, GameDataManager.GetClass().GetText(111), string.Empty, string.Empty);
            }
        }
    }

    /// <summary>
    /// Callback for the platform login sent in GAME_LOGIN. Success follows the same path as
    /// RecvLogin. A missing game account goes straight to the nickname panel. If the user ID input
    /// is empty there, OnBtnSetNickName sends a platform create-user request. Other results change
    /// nothing.
    /// </summary>
    public void RecvPlatformLogin(RequestIFun reqIFun)
    {
        if (reqIFun.m_objRecv == null)
        {
            return;
        }
        var res = reqIFun.m_objRecv as the_nine_messages_game.ResPlatformLogin;
        Fun.FunDebug.Log("Received an echo message: {0}", res.result);
        if (res.result == the_nine_messages_result.E_PROTO_RESULT.PROTO_RESULT_SUCCESS) // 로그인 성공
        {
            if (res.user != null)
            {
                WaitServerResponsePopup popup = SystemCommonPopupManager.Instance.GetPopup<WaitServerResponsePopup>();
                if (popup != null)
                {
                    popup.Show();
                }

                MainGameManager.GetClass().NetUserInfoMine.User = res.user;
                MainGameManager.GetClass().Server_Time = res.server_time;
                Singleton<TutorialManager>.Instance.Init(res.user.tutorial_step);
                Singleton<IFunNetworkManager>.Instance.IsLogin = true;
                
                PlayerPrefs.SetString("USER_NAME", res.user.name);

                if (MainGameManager.GetClass().NetUserInfoMine.User.HaveNickname())
                {
                    Singleton<IFunNetworkManager>.Instance.RequestAccountInven(RecvAccountInvenLogin);
                }
                else
                {
                    if (popup != null)
                    {
                        popup.Hide();
                    }
                    m_panel_createAccount.gameObject.SetActive(false);
                    m_nicknamePanel.gameObject.SetActive(true);
                }
            }
        }
        else if (res.result == the_nine_messages_result.E_PROTO_RESULT.PROTO_RESULT_ACCESS_FAIL_NO_GAME_ACCOUNT) // 해당 닉네임의 유저가 존재하지 않을 때
        {
            m_panel_createAccount.gameObject.SetActive(false);
            m_nicknamePanel.gameObject.SetActive(true);
        }
    }

    /// <summary>
    /// Success stores the user and requests the inventory with the create-user callback, which
    /// later leads to character select. A duplicate name shows a popup. Any failure returns to the
    /// account panel with both inputs cleared.
    /// </summary>
    private void RecvCreateUser(RequestIFun reqIFun)
    {
        if (reqIFun.m_objRecv == null)
        {
            return;
        }
        var res = reqIFun.m_objRecv as the_nine_messages_game.ResCreateUser;
        Fun.FunDebug.Log("Received an echo message: {0}", res.result);
        if (res.result == the_nine_messages_result.E_PROTO_RESULT.PROTO_RESULT_SUCCESS) // 유저 생성 성공
        {
            if (res.user != null)
            {
                WaitServerResponsePopup popup = SystemCommonPopupManager.Instance.GetPopup<WaitServerResponsePopup>();
                if (popup != null)
                {
                    popup.Show();
                }

                FunDebug.Log("Received User Info: {0}", res.user.ToString());
                MainGameManager.GetClass().NetUserInfoMine.User = res.user;
                MainGameManager.GetClass().Server_Time = res.server_time;
                Singleton<TutorialManager>.Instance.Init(res.user.tutorial_step);
                Singleton<IFunNetworkManager>.Instance.IsLogin = true;
				
                PlayerPrefs.SetString("USER_NAME", res.user.name);

                //유저 정보 갱신 요청
                Singleton<IFunNetworkManager>.Instance.RequestAccountInven(RecvAccountInvenCreateUser);
            }
        }
        else if (res.result == the_nine_messages_result.E_PROTO_RESULT.PROTO_RESULT_ALREADY_EXIST_USERNAME) // 닉네임 중복.
        {
            OKPopup PopupPlatformLogout = SystemCommonPopupManager.Instance.GetPopup<OKPopup>();
            if (PopupPlatformLogout != null)
            {
                PopupPlatformLogout.Show(null, GameDataManager.GetClass().GetStaticText(30000908), GameDataManager.GetClass().GetStaticText(30000910), string.Empty);
            }

            m_nicknamePanel.gameObject.SetActive(false);
            m_panel_createAccount.gameObject.SetActive(true);

            m_inputUserID.value = string.Empty;
            m_inputNickname.value = string.Empty;
        }
        else
        {
            m_nicknamePanel.gameObject.SetActive(false);
            m_panel_createAccount.gameObject.SetActive(true);
            m_inputUserID.value = string.Empty;
            m_inputNickname.value = string.Empty;
        }
    }

    /// <summary>
    /// Success stores the user and requests the inventory as a new user. A taken nickname shows a
    /// popup. Any failure reopens the nickname panel with the typed nickname kept so it can be
    /// edited.
    /// </summary>
    private void RecvPlatformCreateUser(RequestIFun reqIFun)
    {
        if (reqIFun.m_objRecv == null)
        {
            return;
        }
        var res = reqIFun.m_objRecv as the_nine_messages_game.ResPlatformCreateUser;
        Fun.FunDebug.Log("Received an echo message: {0}", res.result);
        if (res.result == the_nine_messages_result.E_PROTO_RESULT.PROTO_RESULT_SUCCESS) // 유저 생성 성공
        {
            if (res.user != null)
            {
                FunDebug.Log("Received User Info: {0}", res.user.ToString());
                MainGameManager.GetClass().NetUserInfoMine.User = res.user;
                MainGameManager.GetClass().Server_Time = res.server_time;
                Singleton<TutorialManager>.Instance.Init(res.user.tutorial_step);
                Singleton<IFunNetworkManager>.Instance.IsLogin = true;
				
                PlayerPrefs.SetString("USER_NAME", res.user.name);

                //유저 정보 갱신 요청
                m_panel_createAccount.gameObject.SetActive(false);
                Singleton<IFunNetworkManager>.Instance.RequestAccountInven(RecvAccountInvenCreateUser);
            }
        }
        else if (res.result == the_nine_messages_result.E_PROTO_RESULT.PROTO_RESULT_EXIST_USERNICKNAME)
        {
            OKPopup PopupPlatformLogout = SystemCommonPopupManager.Instance.GetPopup<OKPopup>();
            if (PopupPlatformLogout != null)
            {
                PopupPlatformLogout.Show(null, string.Empty, GameDataManager.GetClass().GetStaticText(30000911), string.Empty);
            }

            m_nicknamePanel.gameObject.SetActive(true);
        }
        else
        {
            m_nicknamePanel.gameObject.SetActive(true);
        }
    }

    /// <summary>
    /// Inventory reply after a login. It starts the chat connection, stores the inventory, money
    /// and tickets, and starts the content reset timer. It then marks the user as existing, so
    /// StartDownloadJson enters the town.
    /// </summary>
    private void RecvAccountInvenLogin(RequestIFun reqIFun)
    {
        if (reqIFun.m_objRecv == null)
        {
            return;
        }
        the_nine_messages_game.ResAccountInven res = reqIFun.m_objRecv as the_nine_messages_game.ResAccountInven;
        Fun.FunDebug.Log("Received an echo message: {0}", res.result);

        if (res.result == the_nine_messages_result.E_PROTO_RESULT.PROTO_RESULT_SUCCESS)
        {
            Singleton<IFunNetworkManager>.Instance.Connect_Chat_Server();
            MainGameManager.GetClass().NetUserInfoMine.Inven = res.inven;
            MainGameManager.GetClass().UpdateMoneyList(res.inven.moneys);
            MainGameManager.GetClass().UpdateTicketList(res.inven.tickets);
            MainGameManager.GetClass().StartContentResetTimeCheck();
            m_bUserCreate = false;
            StartDownloadJson();
        }
    }

    /// <summary>
    /// Same as RecvAccountInvenLogin except that it marks the user as newly created, so
    /// StartDownloadJson goes to the tutorial or character select.
    /// </summary>
    private void RecvAccountInvenCreateUser(RequestIFun reqIFun)
    {
        if (reqIFun.m_objRecv == null)
        {
            return;
        }
        the_nine_messages_game.ResAccountInven res = reqIFun.m_objRecv as the_nine_messages_game.ResAccountInven;
        Fun.FunDebug.Log("Received an echo message: {0}", res.result);

        if (res.result == the_nine_messages_result.E_PROTO_RESULT.PROTO_RESULT_SUCCESS)
        {
            Singleton<IFunNetworkManager>.Instance.Connect_Chat_Server();

            MainGameManager.GetClass().NetUserInfoMine.Inven = res.inven;
            MainGameManager.GetClass().UpdateMoneyList(res.inven.moneys);
            MainGameManager.GetClass().UpdateTicketList(res.inven.tickets);
            MainGameManager.GetClass().StartContentResetTimeCheck();
            m_bUserCreate = true;
            StartDownloadJson();
        }
    }

    /// <summary>
    /// On success, clears the stored user, the login flag, the saved user name and the ID input,
    /// then shows the account panel and hides the press-screen button.
    /// </summary>
    private void RecvLogout(RequestIFun reqIFun)
    {
        if (reqIFun.m_objRecv == null)
        {
            return;
        }
        the_nine_messages_game.ResLogout res = reqIFun.m_objRecv as the_nine_messages_game.ResLogout;
        Fun.FunDebug.Log("Received an echo message: {0}", res.result);
        if (res.result == the_nine_messages_result.E_PROTO_RESULT.PROTO_RESULT_SUCCESS)
        {
			MainGameManager.GetClass().NetUserInfoMine.User = null;
			Singleton<IFunNetworkManager>.Instance.IsLogin = false;
            PlayerPrefs.SetString("USER_NAME", string.Empty);

            m_inputUserID.value = string.Empty;
			m_panel_createAccount.gameObject.SetActive(true);
            m_btnPressScreen.gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// On success, stores the new nickname and requests the inventory as a new user. A taken
    /// nickname shows a popup and leaves the state unchanged.
    /// </summary>
    private void RecvSetNickname(RequestIFun reqIFun)
    {
        if (reqIFun.m_objRecv == null)
        {
            return;
        }
        the_nine_messages_game.ResSetNickname res = reqIFun.m_objRecv as the_nine_messages_game.ResSetNickname;
        Fun.FunDebug.Log("Received an echo message: {0}", res.result);
        if (res.result == the_nine_messages_result.E_PROTO_RESULT.PROTO_RESULT_SUCCESS)
        {
            MainGameManager.GetClass().NetUserInfoMine.User.nickname = res.nickname;
            Singleton<IFunNetworkManager>.Instance.RequestAccountInven(RecvAccountInvenCreateUser);
        }
        else if (res.result == the_nine_messages_result.E_PROTO_RESULT.PROTO_RESULT_EXIST_USERNICKNAME)
        {
            OKPopup popup = SystemCommonPopupManager.Instance.GetPopup<OKPopup>();
            if (popup != null)
            {
                popup.Show(null, string.Empty, GameDataManager.GetClass().GetStaticText(30000912), string.Empty);
            }
        }
    }
    #endregion

    #region Utility
    /// <summary>
    /// Restarts the effect from the beginning while the button is visible. Once the button is
    /// hidden, any scheduled call only stops the sequencer.
    /// </summary>
    private void PlayPressButtonEffect()
    {
        if (m_btnPressScreen.gameObject.activeSelf)
        {
            PressScreenEffectSequencer.Stop();
            PressScreenEffectSequencer.Play();
        }
        else
        {
            PressScreenEffectSequencer.Stop();
        }
    }

    #endregion
    
    /// <summary>
    /// Public entry into the chain. Start invokes it by name after its delay.
    /// </summary>
    public void StartLoginMode()
    {
        SetLoginStep(E_LOGIN_STEP.RES_CHECK);
    }

    /// <summary>
    /// The nested callbacks make event, banner and market init run one after another. Only the last
    /// one decides where to go, using m_bUserCreate. If any init never calls back, the scene stays
    /// here.
    /// </summary>
    private void StartDownloadJson()
    {
        Singleton<NineEventManager>.Instance.Init(() =>
        {
            Singleton<BannerManager>.Instance.Init(() =>
            {
                Singleton<MarketManager>.Instance.Init(() =>
                {
                    if (m_bUserCreate == true)
                    {
                        MainGameManager.GetClass().m_bFirstConnecting = true;
                        
                        // A new user goes to character select only when the battle tutorial does
                        // not start.
                        if (!Singleton<BattleTutorial>.Instance.TutorialStart())
                        {
                            MainGameManager.GetClass().RunSceneChaneForCreateFade(E_SCENE_TYPE.SELECT_CHAR, "CharSelect");
                        }                        
                    }
                    else
                    {
                        
                        // An existing user enters the town of the selected character, and the
                        // lobby opens on its base sub-view.
                        Singleton<IFunNetworkManager>.Instance.SendEnterTown(MainGameManager.GetClass().GetSelectedCharacter().town_tid);
                        MainGameManager.GetClass().m_lobbyStartSubType = E_LOBBY_UI_SUB_TYPE.BASE;
                    }
                });
            });
        });
    }

    /// <summary>
    /// Called when the server list is ready. From NONE or SERVER_LIST it sets the SERVER_LIST view
    /// and shows the list. From any other server-list step it leaves the UI unchanged.
    /// </summary>
    public void CompleteMakeServerList()
    {
        if (m_serverListUIBase.m_nowServerListUIStep == E_SERVER_LIST_UI_STEP.NONE)
        {
            m_serverListUIBase.SetServerListUIStep(E_SERVER_LIST_UI_STEP.SERVER_LIST);
            ShowServerListUIBase(true);
        }

        else if (m_serverListUIBase.m_nowServerListUIStep == E_SERVER_LIST_UI_STEP.SERVER_LIST)
        {
            m_serverListUIBase.SetServerListUIStep(E_SERVER_LIST_UI_STEP.SERVER_LIST);
            ShowServerListUIBase(true);
        }
    }
    /// <summary>
    /// Shows or hides the whole server list object; CLOUD_LOGIN hides it and CompleteMakeServerList
    /// shows it.
    /// </summary>
    public void ShowServerListUIBase(bool bShow)
    {
        m_serverListUIBase.gameObject.SetActive(bShow);
    }

}
