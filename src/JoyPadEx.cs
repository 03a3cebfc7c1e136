/*
 * Turns touch, mouse and WASD input into movement, dodge and skill commands for one Character, and
 * keeps the on-screen joystick, dodge button and skill buttons in step with them. Update checks
 * the scene type each frame, runs a one-time lazy init, then calls the move, skill and dodge
 * handlers that fit the scene: lobby only moves, skill view only handles skills, battle does all
 * three. Button callbacks are wired into CButton delegates during init, so no input is handled
 * until SetTarget has supplied a Character and Update has run once. Cooldown display is pushed in
 * from outside through SetDodgeCoolTime and SetSkillCoolTime.
 */
using UnityEngine;

/// <summary>
/// Expects m_charTarget to be set before any input arrives, because most handlers read it without a
/// null check; m_bFreeze stops Update and all button handlers at once.
/// </summary>
public class JoyPadEx : MonoBehaviour
{
    // 다회피 버튼.
    public CButton m_btnDodge;
    /// <summary>
    /// Text shows whole seconds left on the dodge cooldown and is empty when the dodge is ready.
    /// </summary>
    public UILabel m_labelDodgeCoolTime;
    /// <summary>
    /// Its fillAmount is set straight from the cooldown step, so a step of 0 hides the mask.
    /// </summary>
    public UISprite m_sprDodgeMask;

    public UISprite m_sprBackMove;                          // 움직임 뒤 백그라운드.
    public UISprite m_sprBarMove;                           // 움직임 게이지.

    /// <summary>
    /// Alpha given to both joystick sprites while a touch drag is active; OnClickEndMove and Stop
    /// put it back to 1.
    /// </summary>
    public float m_alphaValueWhenMoving;

    public CButton m_btnMove;                               // 이동 버튼.
    public Collider m_colliderMove;                         // 이동범위.
    /// <summary>
    /// Set from UICamera.currentTouchID when the drag starts, so later frames follow the same
    /// finger even when several are down.
    /// </summary>
    private int m_nSelectTouchID = 0;                       // 터치 된 손 번호.
    private Vector3 m_vNowTouchPos;                         // 현재 터치 된 좌표.
    /// <summary>
    /// True from the first press on the move button until release; it chooses the touch branch over
    /// the keyboard branch in ProcMove and the dodge direction in OnBtnDodge.
    /// </summary>
    public bool m_bCheckMove = false;                       // 움직임 버튼을 눌렀는지.
    private Vector3 m_vInitialBackMovePos;                  // 움직임 뒤 백그라운드 최초값.
    private Vector3 m_vInitialBarMovePos;                   // 움직임 게이지 최초값.

    /// <summary>
    /// Last direction from either joystick or keyboard, after camera adjustment; OnBtnDodge uses it
    /// while the joystick is held.
    /// </summary>
    public float m_fNowDirection;                           // 현재 방향.
    /// <summary>
    /// Cleared at the start of every ProcMove and set only while W, A, S or D is held that frame.
    /// </summary>
    public bool m_bPressKey;                                // 키를 눌렀는지.

    /// <summary>
    /// When false the keyboard branch reads no keys, so the bar only drifts back to centre.
    /// </summary>
    public bool m_bAcitveKey = true;                        // 키 자체를 사용할 것인지.

    // 스킬 버튼.
    public CButton[] m_btnSkills;
    public UILabel[] m_labelCoolTimes;
    public UISprite[] m_sprMasks;
    public UISprite[] m_sprSkillIcons;
    public UISprite[] m_sprAbleEffect;
    public CButton m_btnBaseSkill;
    /// <summary>
    /// Per-slot flag that a cooldown was seen running, so the ready effect plays once when it ends;
    /// four entries, so slot indexes passed in must be below 4.
    /// </summary>
    bool[] b_skill_able = new bool[4];

    public GameObject m_objTarget;                          // 조이패드 조작 대상.
    public Camera m_uiCamera;                               // UI 카메라.
    public bool m_bFreeze = false;                          // 조작을 막는가.

    private Character m_charTarget;                         // 대상 캐릭터.

    /// <summary>
    /// Shared by InitData and InitDataForSkillView; once either has run, neither runs again.
    /// </summary>
    bool m_bInitData = false;

    private void InitDodge()
    {
        if (m_btnDodge != null)
        {
            // Wired only outside the lobby, because InitData calls InitDodge only then.
            m_btnDodge.m_btnFunPress = OnBtnDodge;
        }
    }

    private void ProcDodge()
    {
        // CoolTime.
        // 클래스에서 처리중.
    }

    /// <summary>
    /// fStep 0 means ready: the button is enabled and the label cleared. Any other value disables
    /// the button and shows nSec + 1, so nSec 2 shows "3"; when nSec equals -9999 the label is left
    /// empty instead of showing a number.
    /// </summary>
    public void SetDodgeCoolTime(float fStep, int nSec)
    {
        if (fStep == 0)
        {
            if (m_btnDodge != null)
            {
                m_btnDodge.SetActiveButton(true);
            }
            m_labelDodgeCoolTime.text = string.Empty;
        }
        else
        {
            if (m_btnDodge != null)
            {
                m_btnDodge.SetActiveButton(false);
            }
            // Compared as an exact int value passed in by the caller.
            if (nSec == -9999)
            {
                m_labelDodgeCoolTime.text = string.Empty;
            }
            else
            {
                m_labelDodgeCoolTime.text = (nSec + 1).ToString();
            }
        }
        if (m_sprDodgeMask != null)
        {
            m_sprDodgeMask.fillAmount = fStep;
        }
    }

    /// <summary>
    /// Dodges only from RUN, IDEL or UES_SKILL; all other states, and a dodge already in progress,
    /// are ignored.
    /// </summary>
    private void OnBtnDodge()
    {
        if (m_bFreeze)
        {
            return;
        }

        if( m_charTarget.m_nowCharMotionState == E_CHAR_MOTION_STATE.DODGE )
        {
            return;
        }

        if( m_charTarget.m_nowCharMotionState == E_CHAR_MOTION_STATE.RUN ||
            m_charTarget.m_nowCharMotionState == E_CHAR_MOTION_STATE.IDEL )
        {
            // Dodges toward the joystick direction while it is held, otherwise toward where the
            // character already faces.
            if (m_bCheckMove)
            {
                m_charTarget.RunDodge(m_fNowDirection);
            }
            else
            {
                m_charTarget.RunDodge(m_charTarget.m_fNowDirection);
            }

            if (BattleSceneManager.GetClass() != null && BattleSceneManager.GetClass().m_battleModeType == E_BATTLE_MODE_TYPE.OPEN_FIELD)
            {
                // 몬스터 추적 취소.
                m_charTarget.RunTargetMove(null, string.Empty, 2.0f);
            }
        }
        else if( m_charTarget.m_nowCharMotionState == E_CHAR_MOTION_STATE.UES_SKILL )
        {
            // True here means the dodge is blocked: the current skill step is a hold skill, so it
            // is not cut short.
            bool bDodge = false;
            // Reads the skill entry at m_nNowStep, so that step index must be valid for
            // m_dtSkillInfos.
            if (m_charTarget.m_nowSelectSkillInfo.m_dtSkillInfos[m_charTarget.m_nowSelectSkillInfo.m_nNowStep].CheckHoldSkill() )
            {
                bDodge = true;
            }

            if (!bDodge)
            {
                if (m_bCheckMove)
                {
                    m_charTarget.RunDodge(m_fNowDirection);
                }
                else
                {
                    m_charTarget.RunDodge(m_charTarget.m_fNowDirection);
                }
            }
        }
    }

    #region move.
    /// <summary>
    /// Press and stay both call OnClickStartMove; its m_bCheckMove guard turns every later stay
    /// call into a no-op until release.
    /// </summary>
    private void InitMove()
    {
        if (m_btnMove != null)
        {
            m_btnMove.m_btnFunPress = OnClickStartMove;
            m_btnMove.m_btnFunStay = OnClickStartMove;
            m_btnMove.m_btnFunRelease = OnClickEndMove;
        }
        if (m_sprBackMove != null)
        {
            // These saved positions are where OnClickEndMove sends the joystick sprites back on
            // release.
            m_vInitialBackMovePos = m_sprBackMove.transform.position;
            m_vInitialBarMovePos = m_sprBarMove.transform.position;
        }

        // Runs once per frame from the battle and lobby updates; the touch branch steers from the
        // finger's offset from the joystick centre, otherwise the keyboard branch reads WASD and
        // recentres the bar.
        m_bPressKey = false;
    }

    // 움직임 진행.
    private void ProcMove()
    {
        // 키 입력 체크.
        m_bPressKey = false;

        // 조작 대상이 없으면 리턴.
        if (m_objTarget == null)
        {
            return;
        }

        #region 로비에서는 잠금 처리.
        // 로비는 움직임 막기.
        if (MainGameManager.GetClass().m_nowSceneType == E_SCENE_TYPE.LOBBY)
        {
            // During a lobby tutorial any drag is ended every frame, so the joystick stays locked
            // until the tutorial ends.
            if (Singleton<TutorialManager>.Instance.IS_PLAYING || Singleton<TutorialManager>.Instance.IS_PLAYING_TIME_LIMIT_TUTORIAL)
            {
                // 이동 버튼 잠금.
                OnClickEndMove();

                // Lerp with t of 1 returns the second argument, so this snaps the bar onto the
                // centre of the background.
                Vector3 vRe = Vector3.Lerp(m_sprBarMove.transform.position, m_sprBackMove.transform.position, 1.0f);
                m_sprBarMove.transform.position = vRe;

                return;
            }
        }
        #endregion

        // 배틀상황이 아닌경우.
        if (BattleSceneUIManager.GetClass() != null)
        {
            // Popups or a non-PLAY battle state release the joystick every frame, so movement
            // cannot carry on behind a popup.
            if (BattleSceneUIManager.GetClass().m_bRunPopup || BattleSceneManager.GetClass().m_battleState != E_BATTLE_STATE.PLAY)
            {
                // 이동 버튼 잠금.
                OnClickEndMove();

                Vector3 vRe = Vector3.Lerp(m_sprBarMove.transform.position, m_sprBackMove.transform.position, 1.0f);
                m_sprBarMove.transform.position = vRe;

                return;
            }
        }

        // m_nSelectTouchID에 해당하는 터치 정보 갱신.
        if (m_bCheckMove)
        {
            // If the touch is no longer found, m_vNowTouchPos keeps last frame's value and the
            // joystick holds its last direction.
            UICamera.MouseOrTouch touch = UICamera.GetTouch(m_nSelectTouchID);
            if (touch != null)
            {
                m_vNowTouchPos = touch.pos;
            }

            // 현재 터치된 좌표의 월드 포지션.
            Vector3 vTouchPointByScreen = m_uiCamera.ScreenToWorldPoint(m_vNowTouchPos);
            // 역으로 m_sprBackMove를 기준으로 하여 m_vNowTouchPos 에 대한 방향벡터 구하기.
            Vector3 v = m_uiCamera.ScreenToWorldPoint(m_vNowTouchPos) - m_sprBackMove.transform.position;
            // Holds the unclamped offset; only its normalized direction is used below, while v may
            // be shortened.
            Vector3 normalVector = v;

            // 방향벡터 길이 체크.(지정된 길이보다 방향벡터가 길지 않게.)
            float fDistanceValue = UtilityEx.GetDistance(vTouchPointByScreen, m_sprBackMove.transform.position);
            // Half the magnitude of the collider's extents; the drag length is capped at this
            // value.
            float fExtentsValue = m_colliderMove.bounds.extents.magnitude * 0.5f;

            // 배경이미지의 크기를 체크.
            float fInBackValue = fDistanceValue / fExtentsValue;    // 콜라이더 크기는 / 2.0 인 상태이므로 따로 나누지 않음.

            // When the finger is further than the cap, v keeps its direction but is cut to length
            // fExtentsValue.
            if (fInBackValue > 1.0f)
            {
                v.x = normalVector.normalized.x * (fExtentsValue);
                v.y = normalVector.normalized.y * (fExtentsValue);
                v.z = normalVector.normalized.z * (fExtentsValue);
            }

            // The bar first follows the finger exactly and is then pulled back below if it leaves
            // the background circle.
            m_sprBarMove.transform.position = vTouchPointByScreen;

            // Limit is half the background sprite width in local units; for a width of 200 the bar
            // may be at most 100 from the centre.
            float fMaxRadius = m_sprBackMove.width * 0.5f;
            // 게이지 바의 위치가 배경바의 반지름 이상으로 넘어가지 못하게 막는다.
            fDistanceValue = UtilityEx.GetDistance(m_sprBackMove.transform.localPosition, m_sprBarMove.transform.localPosition);
            // At or beyond the limit the bar is set to centre plus the drag direction times the
            // radius, keeping its own z; a bar 150 away with radius 100 ends up 100 away on the
            // same line.
            if (fMaxRadius <= fDistanceValue)
            {
                Vector3 vTemp = Vector3.zero;

                vTemp.x = m_sprBackMove.transform.localPosition.x + normalVector.normalized.x * (fMaxRadius);
                vTemp.y = m_sprBackMove.transform.localPosition.y + normalVector.normalized.y * (fMaxRadius);
                vTemp.z = m_sprBarMove.transform.localPosition.z;

                m_sprBarMove.transform.localPosition = vTemp;
            }

            // 방향 계산.
            float fDirection = ContAngle(new Vector3(0, 1, 0), v) * (-1.0f) + 360;
            fDirection = UtilityEx.GetDirectionAddCamDirection(fDirection);
            m_fNowDirection = fDirection;

            // 이동방향 변경.
            if (m_charTarget.m_nowCharMotionState == E_CHAR_MOTION_STATE.IDEL ||
                m_charTarget.m_nowCharMotionState == E_CHAR_MOTION_STATE.RUN ||
                m_charTarget.m_nowCharMotionState == E_CHAR_MOTION_STATE.UES_SKILL ||
                m_charTarget.m_nowCharMotionState == E_CHAR_MOTION_STATE.COLLECTING_1 ||
                m_charTarget.m_nowCharMotionState == E_CHAR_MOTION_STATE.COLLECTING_2)
            {
                // Facing changes in these states even when CheckRunMove then refuses RUN, as
                // during UES_SKILL.
                m_charTarget.SetDirection(fDirection);
            }

            // 이동 가능여부 체크.
            if (CheckRunMove())
            {
                // Starts RUN only for states CheckRunMove accepts, then cancels any auto target
                // chase so manual steering takes over.
                m_charTarget.SetMotionState(E_CHAR_MOTION_STATE.RUN, true, true);
                if (BattleSceneManager.GetClass() != null && BattleSceneManager.GetClass().m_battleModeType == E_BATTLE_MODE_TYPE.OPEN_FIELD)
                {
                    // 몬스터 추적 취소.
                    m_charTarget.RunTargetMove(null, string.Empty, 2.0f);
                    // A target already set is kept while the character is dashing.
                    if (m_charTarget.m_nowCharMotionState != E_CHAR_MOTION_STATE.DASH)
                    {
                        m_charTarget.SetTarget(null);
                    }
                    // 퀘스트 자동진행 중이라면 끊어야 한다.
                    if (BattleSceneUIManager.GetClass() != null && BattleSceneUIManager.GetClass().IsOpenFieldQuestAuto())
                    {
                        BattleSceneUIManager.GetClass().SetOpenFieldQuestAuto(false);
                    }
                }
                else if(MainGameManager.GetClass().m_reqSceneType == E_SCENE_TYPE.LOBBY )
                {
                    m_charTarget.RunTargetMove(null, string.Empty, 2.0f);
                    m_charTarget.SetTarget(null);
                }
            }
        }
        // 키보드 조작.
        else
        {
            // 활성여부 체크.
            if (m_bAcitveKey)
            {
                // Any one of the four keys counts as a press; the direction itself comes from the
                // Horizontal and Vertical axes below.
                if (Input.GetKey(KeyCode.W) || Input.GetKey(KeyCode.A) || Input.GetKey(KeyCode.S) || Input.GetKey(KeyCode.D))
                {
                    m_bPressKey = true;

                    // 목표가 있었다면 취소.
                    if (MainGameManager.GetClass().m_nowSceneType == E_SCENE_TYPE.LOBBY ||
                            MainGameManager.GetClass().m_nowSceneType == E_SCENE_TYPE.OPEN_FIELD)
                    {
                        m_charTarget.RunTargetMove(null, string.Empty, 2.0f);
                        m_charTarget.RunAreaMove(null);
                        if (m_charTarget.m_nowCharMotionState != E_CHAR_MOTION_STATE.DASH)
                        {
                            m_charTarget.SetTarget(null);
                        }
                    }
                    else
                    {
                        // 영역서 이동중이었다면 취소.
                        m_charTarget.RunAreaMove(null);
                    }
                }

                if (m_bPressKey)
                {
                    // 방향값 가져오기.
                    Vector3 v = new Vector3(Mathf.Clamp(Input.GetAxis("Horizontal") / 64.0f, -1.0f, 1.0f),
                                                    Mathf.Clamp(Input.GetAxis("Vertical") / 64.0f, -1.0f, 1.0f), 0);

                    float fDirection = ContAngle(new Vector3(0, 1, 0), v);
                    // Unlike the joystick path no 360 is added here, so a press to the right gives
                    // -270 and to the left -90 before camera adjustment.
                    fDirection *= (-1.0f); // new Vector3(0, 1, 0) 을 하면 북이 아니라 남쪽이 0도이다 그래서 -1 해줌.
                    fDirection = UtilityEx.GetDirectionAddCamDirection(fDirection);
                    m_fNowDirection = fDirection;

                    // 이동방향 변경.
                    if (m_charTarget.m_nowCharMotionState == E_CHAR_MOTION_STATE.IDEL ||
                            m_charTarget.m_nowCharMotionState == E_CHAR_MOTION_STATE.RUN ||
                            m_charTarget.m_nowCharMotionState == E_CHAR_MOTION_STATE.UES_SKILL ||
                            m_charTarget.m_nowCharMotionState == E_CHAR_MOTION_STATE.COLLECTING_1 ||
                            m_charTarget.m_nowCharMotionState == E_CHAR_MOTION_STATE.COLLECTING_2)
                    {
                        m_charTarget.SetDirection(fDirection);
                    }

                    if (CheckRunMove())
                    {
                        // 오픈 필드에서는 몬스터 추적 막기.
                        if (BattleSceneManager.GetClass() != null && BattleSceneManager.GetClass().m_battleModeType == E_BATTLE_MODE_TYPE.OPEN_FIELD)
                        {
                            // 몬스터 추적 취소.
                            m_charTarget.RunTargetMove(null, string.Empty, 2.0f);
                            if (m_charTarget.m_nowCharMotionState != E_CHAR_MOTION_STATE.DASH)
                            {
                                m_charTarget.SetTarget(null);
                            }
                            // 퀘스트 자동진행 중이라면 끊어야 한다.
                            if (BattleSceneUIManager.GetClass() != null && BattleSceneUIManager.GetClass().IsOpenFieldQuestAuto())
                            {
                                BattleSceneUIManager.GetClass().SetOpenFieldQuestAuto(false);
                            }
                        }
                        // In open field the chase and quest auto are cancelled before RUN is set,
                        // the reverse of the touch branch's order.
                        m_charTarget.SetMotionState(E_CHAR_MOTION_STATE.RUN, true, true);
                    }
                }
                else
                {
                    // With no key held OnClickEndMove runs every frame; with m_bCheckMove already
                    // false it only resets idle state and sprite positions.
                    OnClickEndMove();
                }
            }

            // 조이스틱 이동.
            if (!m_bPressKey)
            {
                // Moves the bar a fraction of the way back each frame; at 60 fps t is about 0.42,
                // so about 42 percent of the remaining gap closes per frame, and t above 1 just
                // snaps it.
                Vector3 vMove = Vector3.Lerp(m_sprBarMove.transform.position, m_sprBackMove.transform.position, Time.deltaTime * 25.0f);
                m_sprBarMove.transform.position = vMove;
            }
        }
    }

    /// <summary>
    /// Starts a joystick drag: records the finger, turns off auto battle and quest auto, and places
    /// the joystick under the finger.
    /// </summary>
    private void OnClickStartMove()
    {
        if (m_bFreeze)
        {
            return;
        }

        if (m_objTarget == null)
        {
            return;
        }

        if (BattleSceneManager.GetClass() != null && BattleSceneManager.GetClass().m_battleState != E_BATTLE_STATE.PLAY)
        {
            return;
        }

        if (m_bCheckMove)
        {
            return;
        }

        // The touch ID must be caught here, during the press callback, while UICamera still
        // reports it as current.
        m_nSelectTouchID = UICamera.currentTouchID;
        m_bCheckMove = true;

        // RUN is forced at press time only when the character's AI controller is off; otherwise
        // ProcMove sets RUN on the next frame.
        if( m_charTarget.m_aiController.enabled == false )
        {
            if (CheckRunMove())
            {
                m_charTarget.SetMotionState(E_CHAR_MOTION_STATE.RUN, true, true);
            }
        }

        // 자동전투모드 해제.
        if (BattleSceneManager.GetClass() != null)
        {
            // 캐릭터 자동전투 해제.
            if (MainGameManager.GetClass().m_localSaveData.IsAutoBattle())
            {
                // Auto mode is turned off only on the character; the saved auto battle setting is
                // left as is, and OnClickEndMove reads it to turn auto back on.
                m_charTarget.SetAutoMode(false);
            }

            if (BattleSceneManager.GetClass().m_battleModeType == E_BATTLE_MODE_TYPE.OPEN_FIELD && BattleSceneUIManager.GetClass() != null)
            {
                BattleSceneUIManager.GetClass().SetOpenFieldQuestAuto(false);
            }
        }

        Vector3 vTouchTemp = Vector3.zero;
        UICamera.MouseOrTouch touch = UICamera.GetTouch(m_nSelectTouchID);
        if (touch != null)
        {
            vTouchTemp = touch.pos;
        }

        Vector3 vScreenToWorld = m_uiCamera.ScreenToWorldPoint(vTouchTemp);
        // Both sprites jump to the press point, so the joystick appears where the finger first
        // touches.
        m_sprBackMove.transform.position = vScreenToWorld;
        m_sprBarMove.transform.position = vScreenToWorld;

        m_sprBackMove.alpha = m_alphaValueWhenMoving;
        m_sprBarMove.alpha = m_alphaValueWhenMoving;
    }

    /// <summary>
    /// Ends a drag: restores auto battle when it was saved as on, stops RUN unless a move target
    /// still drives it, and puts the sprites back at their initial spots with full alpha.
    /// </summary>
    private void OnClickEndMove()
    {
        // m_objTarget 가 없이 큰일남.
        if (m_objTarget == null)
        {
            return;
        }

        // 조이스틱 사용하다가 잠겼을 경우도 있다. - 배틀 or 로비공통
        if (m_bCheckMove)
        {
            // Auto mode comes back only when the joystick was really held, so keyboard frames
            // calling this method do not turn it back on.
            if ( BattleSceneManager.GetClass() != null && MainGameManager.GetClass().m_localSaveData.IsAutoBattle())
            {
                m_charTarget.SetAutoMode(true);
            }
        }
        // Cleared before the RUN check, so a new press is accepted again right after this call.
        m_bCheckMove = false;

        if (m_charTarget.m_nowCharMotionState == E_CHAR_MOTION_STATE.RUN)
        {
            bool bQuestAuto = false;
            // While quest auto is moving the character, RUN is left running.
            if (m_charTarget.m_openFieldQuestAutoController != null && m_charTarget.m_openFieldQuestAutoController.bPlay)
            {
                bQuestAuto = true;
            }
            // 자동진행 중인 경우는 제외.
            if (!bQuestAuto)
            {
                if (BattleSceneManager.GetClass() != null)
                {
                    // 오픈필드는 타겟에 또는 영역에 목표지점이 있는상황.
                    if (BattleSceneManager.GetClass().m_battleModeType == E_BATTLE_MODE_TYPE.OPEN_FIELD || BattleSceneManager.GetClass().m_battleModeType == E_BATTLE_MODE_TYPE.WORLD_RAID)
                    {
                        // 지형 차단.
                        if (m_charTarget.m_objTargetForMove == null)
                        {
                            m_charTarget.SetMotionState(E_CHAR_MOTION_STATE.IDEL, true, true);
                        }
                    }
                    // AI 꺼진 상태.
                    else if( m_charTarget.m_aiController.enabled == false )
                    {
                        // 지형 차단.
                        if (m_charTarget.m_objTargetForMove == null)
                        {
                            m_charTarget.SetMotionState(E_CHAR_MOTION_STATE.IDEL, true, true);
                        }
                    }
                    // 레이드는 영역에 목표지점이 있는 상황.
                    else
                    {
                        // 지형 차단.
                        if (m_charTarget.m_objAreaTargetForMove == null)
                        {
                            m_charTarget.SetMotionState(E_CHAR_MOTION_STATE.IDEL, true, true);
                        }
                    }
                }
                else
                {
                    // 타겟을 가지고 있는상황.
                    // 지형 차단.
                    if (m_charTarget.m_objTargetForMove == null)
                    {
                        m_charTarget.SetMotionState(E_CHAR_MOTION_STATE.IDEL, true, true);
                    }
                }
            }
        }

        // Uses positions saved by InitMove or Start, not the press point.
        m_sprBackMove.transform.position = m_vInitialBackMovePos;
        m_sprBarMove.transform.position = m_vInitialBarMovePos;

        m_sprBackMove.alpha = 1.0f;
        m_sprBarMove.alpha = 1.0f;
    }

    // 콘텐츠 입장등에서 사용.
    public void Stop()
    {
        m_bCheckMove = false;
        // Sets IDEL unconditionally and ends the drag; the button's press and stay flags are
        // cleared so the stay callback does not start a new drag.
        m_charTarget.SetMotionState(E_CHAR_MOTION_STATE.IDEL, true, true);

        Vector3 vRe = Vector3.Lerp(m_sprBarMove.transform.position, m_sprBackMove.transform.position, 1.0f);
        m_sprBarMove.transform.position = vRe;

        m_sprBackMove.alpha = 1.0f;
        m_sprBarMove.alpha = 1.0f;

        m_btnMove.m_bPress = false;
        m_btnMove.m_bStay = false;
    }

    /// <summary>
    /// True for IDEL, RUN and both collecting states; UES_SKILL is left out, so a skill is not cut
    /// by RUN though its facing can still change.
    /// </summary>
    public bool CheckRunMove()
    {
        // 대기중, 뜀, 채집중는 Run 모션 처리.
        if( m_charTarget.m_nowCharMotionState == E_CHAR_MOTION_STATE.IDEL ||
            m_charTarget.m_nowCharMotionState == E_CHAR_MOTION_STATE.RUN ||
            m_charTarget.m_nowCharMotionState == E_CHAR_MOTION_STATE.COLLECTING_1 ||
            m_charTarget.m_nowCharMotionState == E_CHAR_MOTION_STATE.COLLECTING_2 )
        {
            return true;
        }

        return false;
    }

    /// <summary>
    /// Called from OnEnable so a drag that was active when the object was disabled is ended
    /// cleanly.
    /// </summary>
    private void OnEnableMove()
    {
        if (m_bCheckMove)
        {
            OnClickEndMove();
        }
    }
    #endregion

    /// <summary>
    /// Casts a ray from the main camera through a screen point, up to 1000 units, and reports
    /// whether any hit is on the UI check layer.
    /// </summary>
    private bool CheckObjectCollision(Vector3 pos)
    {
        Ray myRay = Camera.main.ScreenPointToRay(pos);
        RaycastHit[] hit = Physics.RaycastAll(myRay, 1000.0f);

        for (int i = 0; i < hit.Length; ++i)
        {
            if (hit[i].collider.gameObject.layer == (int)E_COLLISION_LAYER.UI_CHECK_LAYER)
            {
                return true;
            }
        }

        return false;
    }

    #region skill.
    private void InitSkill()
    {
        // Assumes every slot in m_btnSkills is assigned; each button gets its index so the shared
        // callback knows which slot was pressed.
        for (int i = 0; i < m_btnSkills.Length; ++i)
        {
            m_btnSkills[i].m_btnFunStayWithIndex = OnClickStartSkill;
            m_btnSkills[i].m_nBtnIndex = i;

            // 스킬 아이콘 갱신.
            SetAllSkillIcon(i);
        }

        if (m_btnBaseSkill != null)
        {
            m_btnBaseSkill.m_btnFunStay = OnClickStartBaseSkill;
        }
    }

    /// <summary>
    /// Same button wiring as InitSkill, but it hides every cooldown label and mask and leaves the
    /// base skill and dodge buttons unwired.
    /// </summary>
    private void InitSkillForSkillView()
    {
        for (int i = 0; i < m_btnSkills.Length; ++i)
        {
            m_btnSkills[i].m_btnFunStayWithIndex = OnClickStartSkill;
            m_btnSkills[i].m_nBtnIndex = i;

            // 스킬 아이콘 갱신.
            SetAllSkillIcon(i);
        }

        // 배틀용입니다. skillview 에서는 무시.
        for (int i = 0; i < m_labelCoolTimes.Length; ++i)
        {
            UILabel temp = m_labelCoolTimes[i];
            temp.gameObject.SetActive(false);
        }
        for (int i = 0; i < m_sprMasks.Length; ++i)
        {
            UISprite temp = m_sprMasks[i];
            temp.gameObject.SetActive(false);
        }
    }

    private void ProcSkill()
    {
        // CoolTime.
        // 클래스에서 처리중.
    }

    /// <summary>
    /// Uses a slot only when the character is idle, running or already using a skill, and only if
    /// that slot has an active skill.
    /// </summary>
    private void OnClickStartSkill(int nSlotIndex)
    {
        if (m_bFreeze)
        {
            return;
        }

        if(m_charTarget.m_nowCharMotionState == E_CHAR_MOTION_STATE.IDEL ||
            m_charTarget.m_nowCharMotionState == E_CHAR_MOTION_STATE.RUN ||
            m_charTarget.m_nowCharMotionState == E_CHAR_MOTION_STATE.UES_SKILL )
        {
            CharStatusSkillInfo skillInfo = m_charTarget.m_charStatus.GetSkillInfoBySlotIdx(nSlotIndex);
            if(skillInfo != null && skillInfo.m_bAcitveSkill )
            {
                if (nSlotIndex == E_SKILL_SLOT.BASE)
                {
                    m_charTarget.RunUseSkill(nSlotIndex);
                }
                else
                {
                    m_charTarget.RunUseSkill(nSlotIndex);
                }

                // Slot 0 is not refreshed here; other slots reload their icon because a use can
                // advance the skill step.
                if (nSlotIndex != 0)
                {
                    SetAllSkillIcon(nSlotIndex);
                }

                // In the skill view one use freezes the pad; nothing in this class clears
                // m_bFreeze again, so all input stops until it is set elsewhere.
                if( SkillViewSceneManager.GetClass() != null )
                {
                    SkillViewSceneManager.GetClass().LockSkillIcon();
                    m_bFreeze = true;
                }

                if (BattleSceneManager.GetClass() != null && BattleSceneManager.GetClass().m_battleModeType == E_BATTLE_MODE_TYPE.OPEN_FIELD)
                {
                    // 몬스터 추적 취소.
                    m_charTarget.RunTargetMove(null, string.Empty, 2.0f);
                }
            }
        }
    }

    /// <summary>
    /// Fired on every stay frame of the base skill button. In manual mode it simply uses the base
    /// slot; in auto mode only a HERO character uses it and the AI is pointed at the same slot.
    /// </summary>
    private void OnClickStartBaseSkill()
    {
        if (m_bFreeze)
        {
            return;
        }

        if (m_charTarget.m_nowCharMotionState == E_CHAR_MOTION_STATE.IDEL ||
            m_charTarget.m_nowCharMotionState == E_CHAR_MOTION_STATE.RUN ||
            m_charTarget.m_nowCharMotionState == E_CHAR_MOTION_STATE.UES_SKILL)
        {
            CharStatusSkillInfo skillInfo = m_charTarget.m_charStatus.m_baseSkillInfo;
            if (skillInfo != null && skillInfo.m_bAcitveSkill)
            {
                if (m_charTarget.m_bAutoMode == false)
                {
                    m_charTarget.RunUseSkill(E_SKILL_SLOT.BASE);
                    if (BattleSceneManager.GetClass() != null && BattleSceneManager.GetClass().m_battleModeType == E_BATTLE_MODE_TYPE.OPEN_FIELD)
                    {
                        // 몬스터 추적 취소.
                        m_charTarget.RunTargetMove(null, string.Empty, 2.0f);
                    }
                }
                else
                {
                    if( m_charTarget.m_charType == E_CHARACTER_TYPE.HERO )
                    {
                        // 오토모드에서는 기본 공격을 하지 못하던 것을 수정.
                        m_charTarget.RunUseSkill(E_SKILL_SLOT.BASE);
                        // 캐릭터 AI 스킬 슬롯도 같이 설정해준다.
                        m_charTarget.m_aiController.SetUseSkillSlotIndex(E_SKILL_SLOT.BASE);
                    }

                    if (BattleSceneManager.GetClass() != null && BattleSceneManager.GetClass().m_battleModeType == E_BATTLE_MODE_TYPE.OPEN_FIELD)
                    {
                        // 몬스터 추적 취소.
                        m_charTarget.RunTargetMove(null, string.Empty, 2.0f);
                        // 퀘스트 자동진행 중이라면 끊어야 한다.
                        if(BattleSceneUIManager.GetClass().IsOpenFieldQuestAuto() )
                        {
                            BattleSceneUIManager.GetClass().SetOpenFieldQuestAuto(false);
                        }
                    }
                }
            }
        }
    }

    /// <summary>
    /// nSlot must be a valid index for the button, label and mask arrays and for b_skill_able. Same
    /// display rule as the dodge: step 0 enables the button and clears the label, any other step
    /// disables it and shows nSec + 1, with the exact value -9999 giving an empty label.
    /// </summary>
    public void SetSkillCoolTime(int nSlot, float fStep, int nSec)
    {
        if (fStep == 0)
        {
            if (m_btnSkills[nSlot] != null)
            {
                m_btnSkills[nSlot].SetActiveButton(true);
            }
            m_labelCoolTimes[nSlot].text = string.Empty;

            // 스킬 아이콘 갱신.
            SetAllSkillIcon(nSlot);

            // The ready effect plays only if a running cooldown was seen for this slot since the
            // last effect.
            if (b_skill_able[nSlot])
            {
                ShowSkillAbleEffect(nSlot);
            }
        }
        else
        {
            // Marked on every cooldown frame so the first frame with step 0 triggers the effect.
            b_skill_able[nSlot] = true;
            if (m_btnSkills[nSlot] != null)
            {
                m_btnSkills[nSlot].SetActiveButton(false);
            }
            if (nSec == -9999)
            {
                m_labelCoolTimes[nSlot].text = string.Empty;
            }
            else
            {
                m_labelCoolTimes[nSlot].text = (nSec + 1).ToString();
            }

            // 스킬 아이콘 갱신.
            SetAllSkillIcon(nSlot);
        }
        if (m_sprMasks[nSlot] != null)
        {
            m_sprMasks[nSlot].fillAmount = fStep;
        }
    }

    /// <summary>
    /// Refreshes one slot's icon from the character's skill data; when the slot has no skill, its
    /// label, mask and icon are hidden.
    /// </summary>
    public void SetAllSkillIcon(int nSlotIndex)
    {
        if(m_sprSkillIcons[nSlotIndex] == null)
        {
            return;
        }

        if(m_charTarget == null )
        {
            return;
        }

        if(m_charTarget.m_charStatus == null )
        {
            return;
        }

        CharStatusSkillInfo skillInfo = m_charTarget.m_charStatus.GetSkillInfoBySlotIdx(nSlotIndex);

        if (skillInfo != null)
        {
            m_sprSkillIcons[nSlotIndex].gameObject.SetActive(true);

            // The atlas is reloaded only when the skill step has changed, and the flag is cleared
            // so later calls skip the reload.
            if (skillInfo.m_bNowStepChange == true)
            {
                UtilityEx.SetAtlasAndSpr(

                    skillInfo.m_dtSkillInfos[skillInfo.m_nNowStep].nResTIdForSkillIconAtlas,
                    m_sprSkillIcons[nSlotIndex],
                    skillInfo.m_dtSkillInfos[skillInfo.m_nNowStep].strSkillIconName,
                    false
                );

                skillInfo.m_bNowStepChange = false;
            }
        }
        else
        {
            // These arrays must have an entry at this index, since they are not null-checked
            // before use.
            m_labelCoolTimes[nSlotIndex].gameObject.SetActive(false);
            m_sprMasks[nSlotIndex].gameObject.SetActive(false);
            m_sprSkillIcons[nSlotIndex].gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// Adds a fresh UISpriteAnimation each time, playing frames named with the prefix once at 16
    /// fps; when it finishes it removes itself and hides the effect sprite.
    /// </summary>
    void ShowSkillAbleEffect(int nSlot)
    {
        b_skill_able[nSlot] = false;
        m_sprAbleEffect[nSlot].gameObject.SetActive(true);

        UISpriteAnimation ani = m_sprAbleEffect[nSlot].gameObject.AddComponent<UISpriteAnimation>();
        ani.framesPerSecond = 16;
        ani.namePrefix = "ef_skill_active-";
        ani.loop = false;
        ani.FinishListener = (s) =>
        {
            // Destroying the component keeps the next call's AddComponent from stacking a second
            // animation on the same object.
            Destroy(ani);
            m_sprAbleEffect[nSlot].gameObject.SetActive(false);
        };
    }

    public void ActiveSkillIcon(bool b)
    {
        for (int i = 0; i < m_btnSkills.Length; ++i)
        {
            m_btnSkills[i].SetActiveButton(b);
        }
    }

    /// <summary>
    /// Rewires all skill buttons and refreshes their icons, as after the character's skill set
    /// changes.
    /// </summary>
    public void UpdateSkillIcon()
    {
        for (int i = 0; i < m_btnSkills.Length; ++i)
        {
            m_btnSkills[i].m_btnFunStayWithIndex = OnClickStartSkill;
            m_btnSkills[i].m_nBtnIndex = i;

            // 스킬 아이콘 갱신.
            SetAllSkillIcon(i);
        }
    }
    #endregion

    // 캐릭터가 생성 된 후에 호출 되므로. 캐릭터 비동기 처리 끝난 후 호출된다.
    public void SetTarget( GameObject obj )
    {
        // A null obj clears m_objTarget but leaves the previous m_charTarget in place.
        m_objTarget = obj;
        if(m_objTarget != null )
        {
            m_charTarget = m_objTarget.GetComponent<Character>();
        }
    }

    void Start()
    {
        // UI 카메라 연결.
        if (m_uiCamera == null)
        {
            // When no camera is assigned, the one NGUI renders this object's layer with is used
            // for screen-to-world conversion.
            m_uiCamera = NGUITools.FindCameraForLayer(gameObject.layer).gameObject.GetComponent<Camera>();
        }

        // Run again so a target assigned in the inspector also gets its Character component.
        SetTarget(m_objTarget);

        if (m_sprBackMove != null)
        {
            m_vInitialBackMovePos = m_sprBackMove.transform.position;
        }

        if (m_sprBackMove != null)
        {
            m_vInitialBarMovePos = m_sprBarMove.transform.position;
        }
    }

    /// <summary>
    /// Per-frame dispatch by scene type; m_bFreeze blocks all of it, including the lazy init.
    /// </summary>
    void Update()
    {
        if (m_bFreeze)
        {
            return;
        }

        if (MainGameManager.GetClass().m_nowSceneType == E_SCENE_TYPE.LOBBY)
        {
            UpdateForLobby();
        }
        else if(MainGameManager.GetClass().m_nowSceneType == E_SCENE_TYPE.SKILL_VIEW )
        {
            UpdateForSkillView();
        }
        else
        {
            UpdateForBattleScene();
        }
    }

    // 배틀.
    void UpdateForBattleScene()
    {
        if (BattleSceneManager.GetClass() == null)
        {
            return;
        }

        // Clearing m_bCheckMove without OnClickEndMove leaves the sprites where they were until a
        // later release resets them.
        if ( BattleSceneManager.GetClass().m_battleState != E_BATTLE_STATE.PLAY )
        {
            m_bCheckMove = false;
            return;
        }

        if (BattleSceneUIManager.GetClass().m_bRunPopup)
        {
            m_bCheckMove = false;
            return;
        }

        // Init runs only once the battle is playing and no popup is open, so callbacks are not
        // wired during intro states.
        if (m_bInitData == false)
        {
            InitData();
        }

        ProcMove();
        ProcSkill();
        ProcDodge();
    }

    // 로비.
    void UpdateForLobby()
    {
        if (m_bInitData == false)
        {
            InitData();
        }

        ProcMove();
    }

    // 스킬뷰.
    void UpdateForSkillView()
    {
        if (m_bInitData == false)
        {
            InitDataForSkillView();
        }
        ProcSkill();
    }

    void OnEnable()
    {
        // The JoyPad atlas material is loaded on enable and unloaded on disable, so each enable is
        // paired with one disable.
        UIAtlasManager.Instance.LoadUIAtlasMat(E_ATLAS_TYPE.JoyPad);

        OnEnableMove();
    }

    void OnDisable()
    {
        if (UIAtlasManager.Instance != null)
        {
            UIAtlasManager.Instance.UnLoadUIAtlasMat(E_ATLAS_TYPE.JoyPad);
        }
    }

    /// <summary>
    /// Gives the angle from fwd to targetDir over 0..360, counting counterclockwise about the z
    /// axis: with fwd up, a target to the left gives 90 and one to the right gives 270.
    /// </summary>
    public float ContAngle(Vector3 fwd, Vector3 targetDir)
    {
        float angle = Vector3.Angle(fwd, targetDir);

        if (AngleDir(fwd, targetDir, Vector3.forward) == -1)
        {
            // Vector3.Angle only gives 0..180, so the clockwise side is mirrored to 180..360.
            angle = 360f - angle;

            // A result just under 360 from a nearly zero clockwise angle is folded back to about
            // 0.
            if (angle > 359.9999f)
            {
                angle -= 360f;
            }
            return angle;
        }
        else
        {
            return angle;
        }
    }

    /// <summary>
    /// Returns the sign of the cross product projected on up: 1 for counterclockwise, -1 for
    /// clockwise, 0 when the two are parallel or opposite; fwd up and target right give a cross of
    /// (0,0,-1), so -1.
    /// </summary>
    public int AngleDir(Vector3 fwd, Vector3 targetDir, Vector3 up)
    {
        Vector3 perp = Vector3.Cross(fwd, targetDir);
        float dir = Vector3.Dot(perp, up);

        if (dir > 0.0)
        {
            return 1;
        }
        else if (dir < 0.0)
        {
            return -1;
        }
        else
        {
            return 0;
        }
    }

    public void InitData()
    {
        // Set first, so the init runs only once even if a later step fails.
        m_bInitData = true;

        InitMove();

        // The lobby only needs movement, so skill and dodge buttons are never wired there.
        if (MainGameManager.GetClass().m_nowSceneType != E_SCENE_TYPE.LOBBY)
        {
            InitSkill();
            InitDodge();
        }
    }

    public void InitDataForSkillView()
    {
        m_bInitData = true;

        // 스킬 빼고 모두 비활성화.
        InitSkillForSkillView();
    }
}
