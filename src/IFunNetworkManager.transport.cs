/*
 * Reacts to the network session's transport events and errors, keeps a queue of outgoing requests
 * and matches incoming replies to them. Transport failures only arm a retry flag. FixedUpdate then
 * calls Connect every fixed step until a TCP start event disarms it, or until the retry time runs
 * out, which ends in a popup and a game exit. Requests enter m_listSend through AddSend; the
 * ProcCheckSend coroutine sends waiting ones each frame and drops completed ones, and
 * OnRecvDataWithProtobuf finds the pending request for each reply, checks its result field and
 * hands the reply over. session_, connected_, versionCheckComplete_ and the retry fields are
 * shared by all of these.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using funapi;

public partial class IFunNetworkManager : Singleton<IFunNetworkManager>
{
    /// <summary>
    /// For TCP and UDP alike, a stop, disconnect, time-out or failed connection arms the retry. A
    /// start marks the link live only for TCP. For either protocol, a start sends the real-time PvP
    /// reconnect sync when the user is logged in and the requested scene is the 1:1 real-time PvP
    /// scene.
    /// </summary>
    void onTransportEvent(Fun.TransportProtocol protocol, Fun.TransportEventType type)
    {
        if (protocol == Fun.TransportProtocol.kTcp)
        {
            switch (type)
            {
                case Fun.TransportEventType.kStopped:
                {
                    Fun.FunDebug.Log("{0} TransportEventType.kStopped.", protocol);

                    // Retries are skipped while the game is tearing down and once session_ has
                    // been cleared by RunDisconnect or RunDisconnectEx.
                    if (!MainGameManager.GetClass().m_bRunDestory && session_ != null)
                        RunRetryConnect();
                }
                break;
                case Fun.TransportEventType.kStarted:
                {
                    Fun.FunDebug.Log("{0} TransportEventType.kStarted.", protocol);

                    // Reaching kStarted ends any retry in progress: the flag and timer are reset,
                    // so FixedUpdate stops calling Connect and the next outage counts from zero.
                    connected_ = true;
                    m_bRunRetryConnect = false;
                    m_fNowRetryConnectTime = 0f;

                    if (!IsLogin)
                        return;

                    // The sync is sent on every start event, so each reconnect during a real-time
                    // match sends it again.
                    if (MainGameManager.GetClass().m_reqSceneType == E_SCENE_TYPE.REAL_TIME_PVP_1_1)
                        SendSyncPvpReconnect();
                }
                break;
                case Fun.TransportEventType.kDisconnected:
                {
                    Fun.FunDebug.Log("{0} TransportEventType.kDisconnected.", protocol);

                    if (!MainGameManager.GetClass().m_bRunDestory && session_ != null)
                        RunRetryConnect();
                }
                break;
                case Fun.TransportEventType.kConnectionTimedOut:
                {
                    Fun.FunDebug.Log("{0} TransportEventType.kConnectionTimedOut.", protocol);

                    if (!MainGameManager.GetClass().m_bRunDestory && session_ != null)
                        RunRetryConnect();
                }
                break;
                case Fun.TransportEventType.kConnectionFailed:
                {
                    Fun.FunDebug.Log("{0} TransportEventType.kConnectionFailed.", protocol);

                    if (!MainGameManager.GetClass().m_bRunDestory && session_ != null)
                        RunRetryConnect();
                }
                break;
            }
        }
        else if (protocol == Fun.TransportProtocol.kUdp)
        {
            switch (type)
            {
                case Fun.TransportEventType.kStopped:
                {
                    Fun.FunDebug.Log("{0} TransportEventType.kStopped.", protocol);

                    if (!MainGameManager.GetClass().m_bRunDestory && session_ != null)
                        RunRetryConnect();
                }
                break;
                case Fun.TransportEventType.kStarted:
                {
                    Fun.FunDebug.Log("{0} TransportEventType.kStarted.", protocol);

                    // A UDP start leaves connected_ and the retry flag untouched, so an armed TCP
                    // retry keeps running.
                    if (!IsLogin)
                        return;

                    if (MainGameManager.GetClass().m_reqSceneType == E_SCENE_TYPE.REAL_TIME_PVP_1_1)
                        SendSyncPvpReconnect();
                }
                break;
                case Fun.TransportEventType.kDisconnected:
                {
                    Fun.FunDebug.Log("{0} TransportEventType.kDisconnected.", protocol);

                    if (!MainGameManager.GetClass().m_bRunDestory && session_ != null)
                        RunRetryConnect();
                }
                break;
                case Fun.TransportEventType.kConnectionTimedOut:
                {
                    Fun.FunDebug.Log("{0} TransportEventType.kConnectionTimedOut.", protocol);

                    if (!MainGameManager.GetClass().m_bRunDestory && session_ != null)
                        RunRetryConnect();
                }
                break;
                case Fun.TransportEventType.kConnectionFailed:
                {
                    Fun.FunDebug.Log("{0} TransportEventType.kConnectionFailed.", protocol);

                    if (!MainGameManager.GetClass().m_bRunDestory && session_ != null)
                        RunRetryConnect();
                }
                break;
            }
        }
        else if (!session_.Started)
        {
            connected_ = false;
        }
    }

    /// <summary>
    /// Every error type except kNone arms the retry, under the same teardown and session guard as
    /// transport events; the TCP and non-TCP branches act the same.
    /// </summary>
    void onTransportError(Fun.TransportProtocol protocol, Fun.TransportError error)
    {
        if (protocol == Fun.TransportProtocol.kTcp)
        {
            switch (error.type)
            {
                case Fun.TransportError.Type.kConnectingFailed:
                {
                    if (!MainGameManager.GetClass().m_bRunDestory && session_ != null)
                        RunRetryConnect();
                }
                break;
                case Fun.TransportError.Type.kDisconnected:
                {
                    if (!MainGameManager.GetClass().m_bRunDestory && session_ != null)
                        RunRetryConnect();
                }
                break;
                case Fun.TransportError.Type.kEncryptionFailed:
                {
                    if (!MainGameManager.GetClass().m_bRunDestory && session_ != null)
                        RunRetryConnect();
                }
                break;
                case Fun.TransportError.Type.kInvalidSequence:
                {
                    if (!MainGameManager.GetClass().m_bRunDestory && session_ != null)
                        RunRetryConnect();
                }
                break;
                case Fun.TransportError.Type.kNone:
                {
                }
                break;
                case Fun.TransportError.Type.kReceivingFailed:
                {
                    if (!MainGameManager.GetClass().m_bRunDestory && session_ != null)
                        RunRetryConnect();
                }
                break;
                case Fun.TransportError.Type.kRequestFailed:
                {
                    if (!MainGameManager.GetClass().m_bRunDestory && session_ != null)
                        RunRetryConnect();
                }
                break;
                case Fun.TransportError.Type.kSendingFailed:
                {
                    if (!MainGameManager.GetClass().m_bRunDestory && session_ != null)
                        RunRetryConnect();
                }
                break;
                case Fun.TransportError.Type.kStartingFailed:
                {
                    if (!MainGameManager.GetClass().m_bRunDestory && session_ != null)
                        RunRetryConnect();
                }
                break;
            }
        }
        else
        {
            switch (error.type)
            {
                case Fun.TransportError.Type.kConnectingFailed:
                {
                    if (!MainGameManager.GetClass().m_bRunDestory && session_ != null)
                        RunRetryConnect();
                }
                break;
                case Fun.TransportError.Type.kDisconnected:
                {
                    if (!MainGameManager.GetClass().m_bRunDestory && session_ != null)
                        RunRetryConnect();
                }
                break;
                case Fun.TransportError.Type.kEncryptionFailed:
                {
                    if (!MainGameManager.GetClass().m_bRunDestory && session_ != null)
                        RunRetryConnect();
                }
                break;
                case Fun.TransportError.Type.kInvalidSequence:
                {
                    if (!MainGameManager.GetClass().m_bRunDestory && session_ != null)
                        RunRetryConnect();
                }
                break;
                case Fun.TransportError.Type.kNone:
                {
                }
                break;
                case Fun.TransportError.Type.kReceivingFailed:
                {
                    if (!MainGameManager.GetClass().m_bRunDestory && session_ != null)
                        RunRetryConnect();
                }
                break;
                case Fun.TransportError.Type.kRequestFailed:
                {
                    if (!MainGameManager.GetClass().m_bRunDestory && session_ != null)
                        RunRetryConnect();
                }
                break;
                case Fun.TransportError.Type.kSendingFailed:
                {
                    if (!MainGameManager.GetClass().m_bRunDestory && session_ != null)
                        RunRetryConnect();
                }
                break;
                case Fun.TransportError.Type.kStartingFailed:
                {
                    if (!MainGameManager.GetClass().m_bRunDestory && session_ != null)
                        RunRetryConnect();
                }
                break;
            }
        }
    }

    /// <summary>
    /// When the session is not connected the method only logs and returns, leaving session_ and the
    /// flags as they were. Otherwise it stops and drops the session and clears
    /// versionCheckComplete_, so StartVersionCheck runs again on the next connection.
    /// </summary>
    public void RunDisconnect()
    {
        if (session_ != null)
        {
            if (!session_.Connected)
            {
                Fun.FunDebug.Log("You should connect first.");
                return;
            }

            session_.Stop();
            session_ = null;
            connected_ = false;
            versionCheckComplete_ = false;
        }
    }

    /// <summary>
    /// 강제로 게임 종료시 실행은 함 수
    /// </summary>
    public void RunDisconnectEx()
    {
        // Unlike RunDisconnect, this stops the session without checking Connected, so a session
        // that is still connecting is torn down too.
        if (session_ != null)
        {
            session_.Stop();
            session_ = null;
            connected_ = false;
            versionCheckComplete_ = false;
        }
    }

    /// <summary>
    /// The logout request is sent before RunDisconnect because RunDisconnect sets session_ to null;
    /// chat is cleared between the two. When the user is not logged in or no user info is loaded,
    /// only the disconnect runs.
    /// </summary>
    void OnApplicationQuit()
    {
        if (IsLogin && MainGameManager.GetClass().NetUserInfoMine.User != null)
        {
            var req = new the_nine_messages_game.ReqLogout();
            req.uid = MainGameManager.GetClass().NetUserInfoMine.User.uid;

            var message = Fun.FunapiMessage.CreateFunMessage(req, Fun.MessageType.kReqLogout);
            session_.SendMessage(Fun.MessageType.kReqLogout, message, Fun.TransportProtocol.kDefault, Fun.EncryptionType.kDefaultEncryption);

            ClearChatSessoin(false);
        }
        RunDisconnect();
    }

    /// <summary>
    /// Only arms the retry that FixedUpdate drives. The timer is reset only on the first call, so
    /// further errors during a retry do not push the deadline back: errors at 0 and 2 seconds still
    /// time out at the same moment.
    /// </summary>
    void RunRetryConnect()
    {
        if (m_bRunRetryConnect)
            return;

        m_bRunRetryConnect = true;
        m_fNowRetryConnectTime = 0f;
    }

    // 명령어 송신
    public void AddSend(RequestIFun request, bool bIgnoreWhenDuplicated = false)
    {
        // The duplicate check compares send message types against every queued request in any
        // state, including completed ones not yet purged; a second request of a type already
        // waiting or sent is dropped.
        if (bIgnoreWhenDuplicated)
        {
            //이미 리스트 안에 있으면 추가 하지 않음.
            for (int i = 0, iCount = m_listSend.Count; i < iCount; ++i)
            {
                // A null slot is skipped rather than compared.
                if (m_listSend[i] != null && m_listSend[i].m_sendMsgType == request.m_sendMsgType)
                    return;
            }
        }

        m_listSend.Add(request);
    }

    /// <summary>
    /// A false result leaves the request in WAIT, so CheckSendList tries it again on the next
    /// frame. A reliable session may take messages before it has started.
    /// </summary>
    bool SendData(RequestIFun request)
    {
        if (session_ == null)
            return false;

        if (!session_.Started && !session_.ReliableSession)
        {
            Fun.FunDebug.Log("You should connect first.");
            return false;
        }

        // Only the protobuf encoding path builds and sends a message.
        if (m_encodingType == Fun.FunEncoding.kProtobuf)
        {
            var message = Fun.FunapiMessage.CreateFunMessage(request.m_objSend, request.m_sendMsgType);
            // Fun.EncryptionType.kDefaultEncryption 값에 약속된 encryptionType 사용함.
            session_.SendMessage(request.m_sendMsgType, message, request.m_protocol, Fun.EncryptionType.kDefaultEncryption);
        }

        Fun.FunDebug.Log("C -> S : " + request.m_sendMsgType);
        return true;
    }

    /// <summary>
    /// The reply is matched to a pending request by message type, unwrapped as that request's
    /// receive type and checked for an error result. The check's return value is not used, so
    /// RecvData runs even after an error popup has been shown.
    /// </summary>
    void OnRecvDataWithProtobuf(string msg_type, object body)
    {
        Fun.FunDebug.Assert(body is funapi.network.fun_message.FunMessage);

        funapi.network.fun_message.FunMessage wrappedMessage = body as funapi.network.fun_message.FunMessage;

        // Matches the first non-completed request in queue order, so if two requests share a
        // receive type, the older one takes the reply.
        RequestIFun requestIFunData = GetRequestIFunData(msg_type);
        if (requestIFunData == null)
        {
            Fun.FunDebug.Log("error not found RequestIFun :" + msg_type);
            return;
        }

        object responseMessage = Fun.FunapiMessage.GetMessage(wrappedMessage, requestIFunData.m_recvMsgType);
        if (responseMessage == null)
        {
            Fun.FunDebug.LogError("error msg_type:" + requestIFunData.m_recvMsgType);
            return;
        }

        CheckMessageSuccessForBuild(responseMessage, requestIFunData);

        requestIFunData.RecvData(responseMessage);
    }

    //결과값이 성공이 아니라면 false를 리턴
    //S_BATTLE_00006::res_boss_hp_close가 false이면 반응을 하지 않는다.
    bool CheckMessageSuccessForBuild(object message, RequestIFun req = null)
    {
        // Reads a field named _result by reflection, matched without regard to case, whether
        // public or private. Messages that are not protobuf extensible, that lack the field or
        // that hold null in it pass as success. Results in the list below also pass and are left
        // to each request's handler.
        if (message is ProtoBuf.IExtensible)
        {
            System.Reflection.FieldInfo fieldInfo = message.GetType().GetField("_result",
                System.Reflection.BindingFlags.IgnoreCase
                | System.Reflection.BindingFlags.Instance
                | System.Reflection.BindingFlags.Public
                | System.Reflection.BindingFlags.NonPublic);

            if (fieldInfo != null)
            {
                System.Object resultObject = fieldInfo.GetValue(message);
                if (resultObject != null)
                {
                    the_nine_messages_result.E_PROTO_RESULT result = (the_nine_messages_result.E_PROTO_RESULT)resultObject;
                    // This list allows UID_ALREADY_LOGIN, which CheckMessageSuccess does not; a
                    // reply carrying it passes here but is shown as an error there.
                    if (result != the_nine_messages_result.E_PROTO_RESULT.E_PROTO_RESULT_OK
                        && result != the_nine_messages_result.E_PROTO_RESULT.E_PROTO_RESULT_INVALID_TIME_VAL

                        && result != the_nine_messages_result.E_PROTO_RESULT.E_PROTO_RESULT_INCORRECT_PASSWORD
                        && result != the_nine_messages_result.E_PROTO_RESULT.E_PROTO_RESULT_DAILY_GICHA_MAXIMUM_OVER

                        && result != the_nine_messages_result.E_PROTO_RESULT.E_PROTO_RESULT_UID_ALREADY_LOGIN
                        && result != the_nine_messages_result.E_PROTO_RESULT.E_PROTO_RESULT_ACTION_POINT_NOT_EXIST

                        && result != the_nine_messages_result.E_PROTO_RESULT.E_PROTO_RESULT_INVALID_SESSION
                        && result != the_nine_messages_result.E_PROTO_RESULT.E_PROTO_RESULT_TEMP_SESSION_EXPIRED_AFTER_RETRY_LOGIN

                        && result != the_nine_messages_result.E_PROTO_RESULT.E_PROTO_RESULT_PART_BOSS_RAID_ALREADY_CLOSED)
                    {
                        // A closed session is handled by OnSessionClosed; every other failure gets
                        // an OK popup.
                        if (result == the_nine_messages_result.E_PROTO_RESULT.E_PROTO_RESULT_SESSION_CLOSED)
                        {
                            OnSessionClosed();
                        }
                        else
                        {
                            string strErrorCodeText = GameDataManager.GetClass().GetEnumText(result);
                            // Falls back to the enum name when no localized text exists for the
                            // result, so the popup never shows an empty message.
                            if (strErrorCodeText == null || strErrorCodeText == string.Empty)
                                strErrorCodeText = result.ToString();

                            var popup = SystemCommonPopupManager.Instance.GetPopup<OKPopup>();
                            if (popup != null)
                                popup.Show(null, GameDataManager.GetClass().GetStaticText(30000685), strErrorCodeText, string.Empty);
                        }

                        return false;
                    }
                }
            }
        }

        return true;
    }

    bool CheckMessageSuccess(object message, RequestIFun req = null)
    {
        // Same reflection check and pass rules as CheckMessageSuccessForBuild, minus
        // UID_ALREADY_LOGIN, but the popup shows the message type and the raw result name.
        if (message is ProtoBuf.IExtensible)
        {
            System.Reflection.FieldInfo fieldInfo = message.GetType().GetField("_result",
                System.Reflection.BindingFlags.IgnoreCase
                | System.Reflection.BindingFlags.Instance
                | System.Reflection.BindingFlags.Public
                | System.Reflection.BindingFlags.NonPublic);

            if (fieldInfo != null)
            {
                System.Object resultObject = fieldInfo.GetValue(message);
                if (resultObject != null)
                {
                    the_nine_messages_result.E_PROTO_RESULT result = (the_nine_messages_result.E_PROTO_RESULT)resultObject;
                    if (result != the_nine_messages_result.E_PROTO_RESULT.E_PROTO_RESULT_OK
                        && result != the_nine_messages_result.E_PROTO_RESULT.E_PROTO_RESULT_INVALID_TIME_VAL
                        && result != the_nine_messages_result.E_PROTO_RESULT.E_PROTO_RESULT_INCORRECT_PASSWORD
                        && result != the_nine_messages_result.E_PROTO_RESULT.E_PROTO_RESULT_DAILY_GICHA_MAXIMUM_OVER
                        && result != the_nine_messages_result.E_PROTO_RESULT.E_PROTO_RESULT_ACTION_POINT_NOT_EXIST
                        && result != the_nine_messages_result.E_PROTO_RESULT.E_PROTO_RESULT_INVALID_SESSION
                        && result != the_nine_messages_result.E_PROTO_RESULT.E_PROTO_RESULT_TEMP_SESSION_EXPIRED_AFTER_RETRY_LOGIN

                        && result != the_nine_messages_result.E_PROTO_RESULT.E_PROTO_RESULT_PART_BOSS_RAID_ALREADY_CLOSED)
                    {
                        if (result == the_nine_messages_result.E_PROTO_RESULT.E_PROTO_RESULT_SESSION_CLOSED)
                        {
                            OnSessionClosed();
                        }
                        else
                        {
                            OKPopup popup = SystemCommonPopupManager.Instance.GetPopup<OKPopup>();
                            if (popup != null)
                            {
                                popup.Show(null, "CheckCommonErrorMessage", message.GetType().ToString() + "\n" + result.ToString());
                            }

                            // An invalid-argument result also breaks into an attached native
                            // debugger.
                            if (result == the_nine_messages_result.E_PROTO_RESULT.E_PROTO_RESULT_ERROR_INVALID_ARG)
                                Debug.DebugBreak();
                        }

                        return false;
                    }
                }
            }
        }

        return true;
    }

    int GetSendListCount()
    {
        int count = 0;

        count = m_listSend.Count;

        return count;
    }

    /// <summary>
    /// Stepping i back after each removal keeps the next item from being skipped: with [A complete,
    /// B waiting], A is removed at 0, i goes to -1 and then 0, and B is checked.
    /// </summary>
    void ClearSendList()
    {
        for (int i = 0; i < m_listSend.Count; i++)
        {
            RequestIFun request = m_listSend[i];
            if (request.m_state == E_REQUEST_STATE.COMPLETE)
            {
                m_listSend.Remove(request);
                i--;
            }
        }
    }

    /// <summary>
    /// Runs two passes. The first sends every WAIT request and moves it to SEND; a request whose
    /// send fails stays in WAIT for the next call. The second pass drops COMPLETE requests. This
    /// method never changes SEND or RECV requests; they stay queued until their state is moved to
    /// COMPLETE.
    /// </summary>
    void CheckSendList()
    {
        if (GetSendListCount() <= 0) return;

        // 보낸다
        for (int i = 0; i < m_listSend.Count; i++)
        {
            RequestIFun request = m_listSend[i];
            switch (request.m_state)
            {
                case E_REQUEST_STATE.WAIT:
                    if (SendData(request))
                        request.m_state = E_REQUEST_STATE.SEND;
                    break;
                case E_REQUEST_STATE.SEND:
                    // recv대기
                    break;
                case E_REQUEST_STATE.RECV:
                    // recv대기
                    break;
                case E_REQUEST_STATE.COMPLETE:
                    // 처리 끝 delete 예정
                    break;
            }
        }

        // complete 짖거
        for (int i = 0; i < m_listSend.Count; i++)
        {
            RequestIFun request = m_listSend[i];
            if (request.m_state == E_REQUEST_STATE.COMPLETE)
            {
                // Removal shifts later items down, so i is stepped back to visit the item that
                // moved into this slot.
                m_listSend.Remove(m_listSend[i]);
                i--;
                Fun.FunDebug.Log("S -> C : " + request.m_recvMsgType);
            }
        }
    }

    /// <summary>
    /// Runs one send pass per frame while m_bRunning holds and ends once it turns false.
    /// </summary>
    IEnumerator ProcCheckSend()
    {
        while (m_bRunning)
        {
            if (GetSendListCount() > 0)
                CheckSendList();

            yield return null;
        }
    }

    /// <summary>
    /// Stays true until completed requests are purged, since it counts every queued request in any
    /// state.
    /// </summary>
    public bool CheckSendingData()
    {
        if (GetSendListCount() > 0)
            return true;

        return false;
    }

    public void ClearSendListInfo()
    {
        if (m_listSend != null)
            m_listSend.Clear();
    }

    /// <summary>
    /// Does nothing once a check has passed since the last disconnect. In the reply, OK marks the
    /// check complete; UPDATE shows a popup that quits the app on close; FORCE_UPDATE shows one
    /// that opens the store page. Any other result, or a null reply, does nothing.
    /// </summary>
    public void StartVersionCheck()
    {
        UnityEngine.Debug.Log("StarVersionCheck ();");

        if (versionCheckComplete_)
            return;

        RequestVerifyVersion(delegate (RequestIFun reqIFun)
        {
            if (reqIFun.m_objRecv == null)
                return;

            the_nine_messages_game.ResVerifyVersion resVerifyVersion = reqIFun.m_objRecv as the_nine_messages_game.ResVerifyVersion;

            Fun.FunDebug.Log("Received an echo message: {0}", resVerifyVersion.result);
            if (resVerifyVersion.result == the_nine_messages_result.E_PROTO_RESULT.E_PROTO_RESULT_OK)
            {
                // 끊어져서 재시도 시 한번만
                versionCheckComplete_ = true;
            }
            else if (resVerifyVersion.result == the_nine_messages_result.E_PROTO_RESULT.E_PROTO_RESULT_UPDATE)
            {
                OKPopup popup = SystemCommonPopupManager.Instance.GetPopup<OKPopup>();
                if (popup != null)
                {
                    popup.Show(delegate (bool b) { UnityEngine.Application.Quit(); }, GameDataManager.GetClass().GetText(30000685),
                        GameDataManager.GetClass().GetText(30000684), string.Empty);
                }
            }
            else if (resVerifyVersion.result == the_nine_messages_result.E_PROTO_RESULT.E_PROTO_RESULT_FORCE_UPDATE)
            {
                OKPopup popup = SystemCommonPopupManager.Instance.GetPopup<OKPopup>();
                if (popup != null)
                {
                    popup.Show(delegate (bool b) { GatewayManager.GetClass().OpenAppStore(); }, GameDataManager.GetClass().GetText(30000686),
                        GameDataManager.GetClass().GetText(29000), string.Empty);
                }
            }
        });
    }

    /// <summary>
    /// Inside FixedUpdate, Time.deltaTime is the fixed step, so the timer counts fixed steps and
    /// Connect is called once per step until the deadline. With a 0.02 s step and a 5 s limit that
    /// is about 250 calls, unless a TCP start event disarms the retry first.
    /// </summary>
    void FixedUpdate()
    {
        if (MainGameManager.GetClass().m_bRunDestory)
            return;

        if (m_bDestory)
            return;

        if (m_bRunRetryConnect)
        {
            m_fNowRetryConnectTime += Time.deltaTime;

            if (m_fNowRetryConnectTime >= m_fMaxRetryConnectTime)
            {
                // In a loading scene the failure is only recorded as a system event. Elsewhere the
                // tutorial is hidden and a popup is shown whose close logs the failure and exits
                // the game.
                if (MainGameManager.GetClass().InLoadingScene())
                {
                    MainGameManager.GetClass().SaveSystemEvent(MainGameManager.SystemEvent_Type.RetryConnectFailed);
                }
                else
                {
                    Singleton<TutorialManager>.Instance.ForceHideTutorial();

                    KeyListener.GetClass().isPlaySequence = true;

                    OKPopup popup = SystemCommonPopupManager.Instance.GetPopup<OKPopup>();
                    if (popup != null)
                    {
                        popup.Show(delegate (bool b) {
                            // 로그 남기기
                            NativePlatformManager.GetClass().SendLog("GAME_SEVER_CONNECT_FAIL");

                            MainGameManager.GetClass().RunGameExit();
                        }, GameDataManager.GetClass().GetText(29004), GameDataManager.GetClass().GetText(30000681));
                    }
                }
                // m_bDestory makes every later FixedUpdate return at once, so neither this retry
                // nor the chat retry below runs again.
                m_bRunRetryConnect = false;
                m_bDestory = true;
            }
            else
            {
                Connect();
            }
        }

        // Chat reconnection is driven every fixed step, whether or not the game retry is armed.
        OnUpdateRetryChatConnect();
    }

    /// <summary>
    /// Compares the incoming type name with each request's receive type as a string and skips
    /// completed requests.
    /// </summary>
    RequestIFun GetRequestIFunData(string strType)
    {
        for (int i = 0; i < m_listSend.Count; i++)
        {
            if (strType.CompareTo(m_listSend[i].m_recvMsgType.ToString()) == 0
                && m_listSend[i].m_state != E_REQUEST_STATE.COMPLETE)
                return m_listSend[i];
        }

        return null;
    }

    // ==================================================================
    // 접속 Check
    // ==================================================================

    bool SessionConditionIsBad()
    {
        // Always reports the session as good.
        return false;
    }

    // session인 경우
    void OnSessionClosed()
    {
        // Acts only for a logged-in user. It hides the real-time wait popup and disarms the retry
        // so FixedUpdate stops reconnecting. It then either records a session time-out in a
        // loading scene or shows a popup that logs out on close.
        if (IsLogin && SystemCommonPopupManager.Instance != null)
        {
            if (SystemCommonPopupManager.Instance.HasCacheObject<WaitSeverRealTimeResponse>())
                SystemCommonPopupManager.Instance.GetPopup<WaitSeverRealTimeResponse>().Hide();

            m_bRunRetryConnect = false;

            if (MainGameManager.GetClass().InLoadingScene())
            {
                MainGameManager.GetClass().SaveSystemEvent(MainGameManager.SystemEvent_Type.Session_Timeout);
            }
            else
            {
                Singleton<TutorialManager>.Instance.ForceHideTutorial();

                KeyListener.GetClass().isPlaySequence = true;

                OKPopup popup = SystemCommonPopupManager.Instance.GetPopup<OKPopup>();
                if (popup != null)
                {
                    popup.Show(delegate (bool b) { MainGameManager.GetClass().OnLogout(); },
                        GameDataManager.GetClass().GetText(29004), GameDataManager.GetClass().GetText(30000680));
                }
            }
        }
    }
}
