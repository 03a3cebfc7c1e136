/*
 * Builds game-server requests and runs a separate chat connection for a partial singleton network
 * manager. Most Request methods first check session state and login, then fill a protobuf request.
 * They wrap it in a RequestIFun holding the send type, the expected response type and the caller's
 * callback, and pass it to AddSend, some with a second true argument. The chat side creates its
 * own FunapiSession on demand and builds a FunapiMulticastClient once the TCP transport reports
 * started. Channel traffic, joins, leaves and errors go to ChatManager. A stop, disconnect or
 * transport error while the game is not being destroyed tears the chat session down and arms a
 * timed reconnect loop.
 */
using System;
using System.Text;
using System.Collections.Generic;
using UnityEngine;
using ProtoBuf;
using Fun;

using the_nine_define;
using the_nine_messages;
using the_nine_messages_game;
using the_nine_messages_game_async_pvp;
using the_nine_messages_game_cheat;
using the_nine_messages_game_mail;
using the_nine_messages_game_market;
using the_nine_messages_game_quest;
using the_nine_messages_game_skill;
using the_nine_messages_game_town;
using the_nine_messages_game_event;
using the_nine_messages_result;

using funapi.network.fun_message;
using funapi.service.multicast_message;


using funapi.service;


public partial class IFunNetworkManager : Singleton<IFunNetworkManager> 
{
	/// <summary>
	/// Chat connection kept apart from session_; null until Connect_Chat_Server creates it, and
	/// reset to null by ClearChatSessoin so the next connect builds a fresh one.
	/// </summary>
	private FunapiSession _chat_session = null;
	/// <summary>
	/// Re-read from NativePlatformManager on every Connect_Chat_Server call, but only passed to
	/// FunapiSession.Create when a new session is made; otherwise it only appears in the kStarted
	/// log.
	/// </summary>
	private string kServerIp_Chat = string.Empty;
	
	/// <summary>
	/// Exists only between a kStarted transport event and the next ClearChatSessoin, which is why
	/// every chat entry point checks it for null first.
	/// </summary>
	private FunapiMulticastClient _multicast = null;
	/// <summary>
	/// Holds only the most recent callback given to RequestChannelList; a second request before the
	/// reply replaces the first, and onMulticastChannelList invokes whichever is stored.
	/// </summary>
	private Action<List<FunMulticastChannelListMessage>> _channelListCallback = null;
	
	/// <summary>
	/// Set by RunRetryChatConnect and cleared on kStarted; while true, further retry triggers are
	/// ignored and OnUpdateRetryChatConnect keeps attempting connects. Its value at kStarted also
	/// tells InitChatMulticast whether this is a reconnect.
	/// </summary>
	public bool _bRunRetryChatConnect = false;
	/// <summary>
	/// Seconds spent in the current retry cycle, accumulated in fixedDeltaTime steps and reset to
	/// zero on each new cycle and on success.
	/// </summary>
	private float _fNowRetryChatConnectTime = 0.0f;
	/// <summary>
	/// Once the elapsed retry time reaches this many seconds, OnUpdateRetryChatConnect makes no
	/// further connect attempts.
	/// </summary>
	private float _fMaxRetryChatConnectTime = 20.0f;
	/// <summary>
	/// Countdown between connect attempts, reset to 1.0 after each attempt; it is not reset when a
	/// new cycle starts, so the first attempt of a cycle can come sooner than one second.
	/// </summary>
	private float _retryChatConnectTerm = 1.0f;
	
	
	public Action	NotifyLearnSkillEvent;

	public bool m_bDirectMoveOpenField = false;
	public bool UseTestGUI = false;
	/// <summary>
	/// C# has no octal literals, so the leading zero is ignored and this is the decimal port 8022.
	/// </summary>
	public int	m_nPort = 08022;
	public bool bContentOpen = true;
	public bool bSystemMsgConvert = true;
	public string kServerIp = string.Empty;
	private FunapiSession session_ = null;
	private string kClientProtocolVersion = "1.0.10";	
	public string m_strUserId = string.Empty;

	bool m_bSendmessage = false;
	bool versionCheckComplete_ = false;
	[HideInInspector]
	public  bool		m_bRunRetryConnect = false;
	private List<RequestIFun>	m_listSend = new List<RequestIFun>();
	private float		m_fNowRetryConnectTime = 0.0f;
	private float		m_fMaxRetryConnectTime = 20.0f;

	private TransportProtocol m_transportProtocolType = TransportProtocol.kTcp;
	private FunEncoding m_encodingType = FunEncoding.kProtobuf;

	public E_NINE_NET_SESSION_TYPE m_nowGameSessionType;

	private bool m_bRunning = false;
	private bool connected_ = false;
	private bool m_bDestory = false;


	#region : PVP
	/// <summary>
	/// Same shape as RequestStartAsyncPVP but with the continue message pair; when the session is
	/// bad or the user is not logged in it only logs and returns, so recvFunc is never invoked.
	/// </summary>
	public void RequestStartAsyncPVPContinue(string except_name, DeleFuncIFun recvFunc)
	{
		if(SessionConditionIsBad())
			return;
	
		if(false == IsLogin)
		{
			FunDebug.Log("You should Login first.");
			return;
		}
		
		FunDebug.Log("RequestStartAsyncPVP  char Name : " + except_name);
		
		ReqStartAsyncPVPContinue send_msg = new ReqStartAsyncPVPContinue ();
		send_msg.except_name = except_name;
		

		RequestIFun request = new RequestIFun();
		request.m_objSend = send_msg;
		request.m_sendMsgType = MessageType.REQ_START_ASYNC_PVP_CONTINUE;
		request.m_recvMsgType = MessageType.RES_START_ASYNC_PVP_CONTINUE;
		request.RecvFun = recvFunc;
		// Passed with true, as are the other PVP, defense-stage and coupon requests; the
		// character, GM, test-data, event and user-creation requests omit it.
		AddSend(request, true);
	}

	public void RequestStartAsyncPVP(string except_name, DeleFuncIFun recvFunc)
	{
		if(SessionConditionIsBad())
			return;
	
		if(false == IsLogin)
		{
			FunDebug.Log("You should Login first.");
			return;
		}
		
		FunDebug.Log("RequestStartAsyncPVP  char Name : " + except_name);
		
		ReqStartAsyncPVP send_msg = new ReqStartAsyncPVP ();
		send_msg.except_name = except_name;
		

		RequestIFun request = new RequestIFun();
		request.m_objSend = send_msg;
		request.m_sendMsgType = MessageType.REQ_START_ASYNC_PVP;
		request.m_recvMsgType = MessageType.RES_START_ASYNC_PVP;
		request.RecvFun = recvFunc;
		AddSend(request, true);
	}
	
	/// <summary>
	/// Runs the same session and login checks as the other PVP requests before touching any game
	/// state.
	/// </summary>
	public void RequestEndAsyncPVP(the_nine_define.E_PVP_RESULT result, int retryCount, DeleFuncIFun recvFunc)
	{
		if(SessionConditionIsBad()) return;
	
		if(false == IsLogin)
		{
			FunDebug.Log("You should Login first.");
			return;
		}

		// Reached only after both checks pass, so a rejected request leaves PVP_TEST unchanged.
		MainGameManager.GetClass().PVP_TEST = false;
		
		FunDebug.Log("RequestEndAsyncPVP  result : " + result.ToString());
		
		ReqEndAsyncPVP send_msg = new ReqEndAsyncPVP ();
		send_msg.result = result;
		
		
		RequestIFun request = new RequestIFun();
		request.m_objSend = send_msg;
		request.m_sendMsgType = MessageType.REQ_END_ASYNC_PVP;
		request.m_recvMsgType = MessageType.RES_END_ASYNC_PVP;
		request.RecvFun = recvFunc;
		AddSend(request, true);
	}

	public void RequestAsyncPvpReward(DeleFuncIFun recvFunc)
	{
		if(SessionConditionIsBad()) return;
	
		if(false == IsLogin)
		{
			FunDebug.Log("You should Login first.");
			return;
		}

		FunDebug.Log("RequestAsyncPvpReward");
		
		// The reward request carries no fields; the server identifies the player by the session.
		ReqGetAsyncPVPReward send_msg = new ReqGetAsyncPVPReward ();
		
		RequestIFun request = new RequestIFun();
		request.m_objSend = send_msg;
		request.m_sendMsgType = MessageType.REQ_GET_ASYNC_PVP_REWARD;
		request.m_recvMsgType = MessageType.RES_GET_ASYNC_PVP_REWARD;
		request.RecvFun = recvFunc;
		AddSend(request, true);
	}

	/// <summary>
	/// Handles the fixed-reward notification by unpacking it as NTF_CHALLENGE_FIX_REWARD; if the
	/// payload does not hold that message, GetMessage yields null and the handler returns without
	/// logging.
	/// </summary>
	private void OnNotifyChallengePvpFixReward( string msg_type, object body )
	{
		FunDebug.Assert(body is FunMessage);
		FunMessage message = body as FunMessage;
		
		object recv_body = FunapiMessage.GetMessage(message, MessageType.NTF_CHALLENGE_FIX_REWARD);
		if (recv_body == null)
		{
			return;
		}

		NotifyChallengeFixReward recv_msg = recv_body as NotifyChallengeFixReward;

		FunDebug.Log("ChallengePvp Fix Win Count " + recv_msg.win_count );		
	}
	#endregion
	


	#region : About Char
	/// <summary>
	/// Sends the chosen character index as given, with no range check on the client side.
	/// </summary>
	public void RequestChangeCharacter(int charIndex, DeleFuncIFun recvFunc)
	{
		if(SessionConditionIsBad()) return;
	
		if(false == IsLogin)
		{
			FunDebug.Log("You should Login first.");
			return;
		}
		
		ReqChangeCharacter send_msg = new ReqChangeCharacter ();
		
		send_msg.char_idx = charIndex;
		FunDebug.Log("Change Character index " + send_msg.char_idx.ToString());
		
		RequestIFun request = new RequestIFun();
		request.m_objSend = send_msg;
		request.m_sendMsgType = MessageType.REQ_CHANGE_CHARACTER;
		request.m_recvMsgType = MessageType.RES_CHANGE_CHARACTER;
		request.RecvFun = recvFunc;
		AddSend(request);
	}
	#endregion
	
	

	#region : Chatting
	/// <summary>
	/// False before the chat transport first reports kStarted and again after ClearChatSessoin
	/// drops the multicast client.
	/// </summary>
	public bool Connected_Chat_Server{
		get{
			if(null != _multicast && _multicast.Connected){
				return true;
			}
			return false;
		}
	}
	
	/// <summary>
	/// Write-only; if the multicast client does not exist yet the value is dropped with a log line
	/// rather than remembered for later.
	/// </summary>
	public string Chat_Sender{
		set{
			if(null == _multicast)
			{ 
				FunDebug.Log("Multicast is null"); 
				return;
			}
			_multicast.sender = value;
		}
	}
	
	/// <summary>
	/// The callback is stored before the request goes out so the asynchronous channel-list reply
	/// can reach it through onMulticastChannelList.
	/// </summary>
	public void RequestChannelList(Action<List<FunMulticastChannelListMessage>> channelListCallback)
	{
		if(null == _multicast)
		{
			FunDebug.Log("Multicast is null");
			return;
		}
		this._channelListCallback = channelListCallback;
		_multicast.RequestChannelList();
	}
	
	/// <summary>
	/// Returns false without joining when chat is not set up; messages on a joined channel arrive
	/// through onMulticastChannelReceived.
	/// </summary>
	public bool JoinChannel(string channel_id){
		if(null == _multicast)
		{
			FunDebug.Log("IFunNetworkManager JoinChannel Multicast is null");
			return false;
		}
		return _multicast.JoinChannel (channel_id, new FunapiMulticastClient.ChannelMessage(onMulticastChannelReceived));
	}
	
	public bool LeaveChannel(string channel_id)
	{
		if(null == _multicast){
			FunDebug.Log("IFunNetworkManager LeaveChannel Multicast is null");
			return false;
		}
		return _multicast.LeaveChannel (channel_id);
	}

	public bool InChannel(string channel_id){
		if(null == _multicast){
			FunDebug.Log("IFunNetworkManager InChannel Multicast is null");
			return false;
		}
		return _multicast.InChannel (channel_id);
	}
	
	/// <summary>
	/// message_type and param are copied into the chat message's type and message_variable fields;
	/// the message is wrapped as a chat-type multicast and addressed to channel_id.
	/// </summary>
	public void SendChatMessag(string uid, string nickname, string channel_id, string message, string message_id, int message_type, int param){
		if(null == _multicast)
		{
			FunDebug.Log("IFunNetworkManager SendChatMessag Multicast is Null!!");
			return;
		}
		
        //식별할 id, 보여질 닉네임, 채팅방 id, 보내질 메시지, 메시지 타입
        PbufTheNineChatMessage chatInfo_msg = new PbufTheNineChatMessage ();
        chatInfo_msg.account_uid = uid;
        chatInfo_msg.nickname = nickname;
        chatInfo_msg.message_id = message_id;
        chatInfo_msg.type = message_type;
        chatInfo_msg.message = message;
        chatInfo_msg.message_variable = param;

        FunMulticastMessage MsgClass = FunapiMessage.CreateMulticastMessage(chatInfo_msg, MulticastMessageType.chat);
        MsgClass.channel = channel_id;
		MsgClass.bounce = true;
		
        _multicast.SendToChannel (MsgClass);
	}

	/// <summary>
	/// The first call creates the session, hooks the transport, session and error handlers once,
	/// and connects over TCP with protobuf on the configured chat port. Later calls reuse that
	/// session and connect again only if it is not connected. After ClearChatSessoin nulls it, the
	/// next call builds and hooks a new one.
	/// </summary>
	public void Connect_Chat_Server()
	{
		kServerIp_Chat = NativePlatformManager.GetClass().GetSelectChattingServerAddr();
		if ( (null == _chat_session) ) 
		{
			_chat_session = FunapiSession.Create(kServerIp_Chat, true);
			_chat_session.DefaultProtocol = TransportProtocol.kTcp;
			_chat_session.TransportEventCallback += new FunapiSession.TransportEventHandler(onTransportEvent_Chat);
			_chat_session.SessionEventCallback += new FunapiSession.SessionEventHandler(onSessionEvent_Chat);
            _chat_session.TransportErrorCallback += onTransportError_Chat;
			
            // The port is cast to ushort, so a configured value above 65535 would wrap to a
            // different port.
            ushort chName = (ushort)NativePlatformManager.GetClass().GetSelectChattingServerPort(); 
            _chat_session.Connect(TransportProtocol.kTcp, FunEncoding.kProtobuf, chName);
            
		}
		else if ( false == _chat_session.Connected ) 
		{
			ushort chName = (ushort)NativePlatformManager.GetClass().GetSelectChattingServerPort(); 
			_chat_session.Connect(TransportProtocol.kTcp, FunEncoding.kProtobuf, chName);
		}
	}
	
	/// <summary>
	/// Stopped, disconnected, timed-out and failed transports all start the retry cycle unless
	/// MainGameManager is being destroyed; started builds the multicast layer and ends any retry
	/// cycle.
	/// </summary>
	private void onTransportEvent_Chat(TransportProtocol protocol, TransportEventType type) 
	{
		if(type == TransportEventType.kStopped) {
			FunDebug.Log ("{0} Chat TransportEventType.kStopped.", protocol);
			if(false == MainGameManager.GetClass().m_bRunDestory)
			{
				RunRetryChatConnect();
			}
		}
		else if(type == TransportEventType.kStarted) {
			//연결 성공
			FunDebug.Log("{0} Chat TransportEventType.kStarted. ip : [{1}]",protocol, kServerIp_Chat);
			
			// The retry flag is read before it is cleared below, so ChatManager.Init is told true
			// when this connection came from the retry loop and false on a first connect.
			InitChatMulticast(_bRunRetryChatConnect);
						
			_bRunRetryChatConnect = false;
			_fNowRetryChatConnectTime = 0.0f;
		}
		else if(type == TransportEventType.kDisconnected) {
			FunDebug.Log ("{0} Chat TransportEventType.kDisconnected.", protocol);	
			if(false == MainGameManager.GetClass().m_bRunDestory)
			{
				RunRetryChatConnect();
			}
		}
		else if(type == TransportEventType.kConnectionTimedOut) {
			FunDebug.Log ("{0} Chat TransportEventType.kConnectionTimedOut.", protocol);
			if(false == MainGameManager.GetClass().m_bRunDestory)
			{
				RunRetryChatConnect();
			}
		}
		else if(type == TransportEventType.kConnectionFailed) {
			FunDebug.Log ("{0} Chat TransportEventType.kConnectionFailed.", protocol);
			if(false == MainGameManager.GetClass().m_bRunDestory)
			{
				RunRetryChatConnect();
			}
		}
	}
	
	/// <summary>
	/// Session events only log, except kStopped, which starts the retry cycle under the same
	/// destroy check as the transport handler.
	/// </summary>
	private void onSessionEvent_Chat(SessionEventType type, string session_id)
	{
		switch (type)
		{
		case SessionEventType.kRedirectSucceeded:
			FunDebug.Log("Chat SessionEventType.kRedirectSucceeded");
			break;
			
		case SessionEventType.kRedirectStarted:
			FunDebug.Log("Chat SessionEventType.kRedirectStarted");
			break;
			
		case SessionEventType.kRedirectFailed:
			FunDebug.Log("Chat SessionEventType.kRedirectFailed");
			break;
			
		case SessionEventType.kOpened:
			FunDebug.Log("Chat SessionEventType.kOpened");
			break;
			
		case SessionEventType.kClosed:
			FunDebug.Log("Chat SessionEventType.kClosed");
			break;
			
		case SessionEventType.kChanged:
			FunDebug.Log("Chat SessionEventType.kChanged");
			break;
			
		case SessionEventType.kStopped:
			FunDebug.Log("Chat SessionEventType.kStopped");
			if(false == MainGameManager.GetClass().m_bRunDestory)
			{
				RunRetryChatConnect();
			}
			break;
			
		default:
			break;
		}
	}
	
	/// <summary>
	/// Only TCP errors are handled; every error type except kNone starts the retry cycle, and
	/// repeated errors collapse into one cycle through the guard in RunRetryChatConnect.
	/// </summary>
	private void onTransportError_Chat(TransportProtocol protocol, TransportError error)
	{
		if (protocol == TransportProtocol.kTcp)
		{
            switch (error.type)
            {
                case TransportError.Type.kConnectingFailed:
				{
					if(false == MainGameManager.GetClass().m_bRunDestory)
					{
						RunRetryChatConnect();
					}
				}
				break;
                
                case TransportError.Type.kDisconnected:
				{
					if(false == MainGameManager.GetClass().m_bRunDestory)
					{
						RunRetryChatConnect();
					}

				}
				break;
                
                case TransportError.Type.kEncryptionFailed:
				{
					if(false == MainGameManager.GetClass().m_bRunDestory)
					{
						RunRetryChatConnect();
					}
				}
				break;
                
                case TransportError.Type.kInvalidSequence:
				{
					if(false == MainGameManager.GetClass().m_bRunDestory)
					{
						RunRetryChatConnect();
					}
				}
				break;
                
                case TransportError.Type.kNone:
				break;
                
                case TransportError.Type.kReceivingFailed:
				{
					if(false == MainGameManager.GetClass().m_bRunDestory)
					{
						RunRetryChatConnect();
					}
				}
				break;
                
                case TransportError.Type.kRequestFailed:
				{
					if(false == MainGameManager.GetClass().m_bRunDestory)
					{
						RunRetryChatConnect();
					}
				}
				break;
                
                case TransportError.Type.kSendingFailed:
				{
					if(false == MainGameManager.GetClass().m_bRunDestory)
					{
						RunRetryChatConnect();
					}
				}
				break;
                
                case TransportError.Type.kStartingFailed:
				{
					if(false == MainGameManager.GetClass().m_bRunDestory)
					{
						RunRetryChatConnect();
					}
				}
				break;
            }
		}
	}
	
	/// <summary>
	/// A new multicast client is built on each successful transport start, so the four handlers are
	/// registered on that new object rather than on an earlier one.
	/// </summary>
	private void InitChatMulticast(bool reconnect)
	{
		_multicast = new FunapiMulticastClient(_chat_session, FunEncoding.kProtobuf);
		_multicast.ChannelListCallback	+= new FunapiMulticastClient.ChannelList(onMulticastChannelList);
        _multicast.JoinedCallback 		+= new FunapiMulticastClient.ChannelNotify(onJoinUser);
        _multicast.LeftCallback 		+= new FunapiMulticastClient.ChannelNotify(onLeftUser);
        _multicast.ErrorCallback 		+= new FunapiMulticastClient.ErrorNotify(onMulticastError);
		
		// Called after the client and its handlers are in place, so ChatManager can use chat calls
		// during Init.
		Singleton<ChatManager>.Instance.Init(reconnect);
	}
	
	/// <summary>
	/// Leaves channels only while the client is still connected, then clears and drops the client
	/// and stops and drops the session, so the next Connect_Chat_Server starts from scratch.
	/// </summary>
	public void ClearChatSessoin(bool keepMessage)
	{									
		if(_multicast != null){
			
			if(_multicast.Connected){
				_multicast.LeaveAllChannels();
			}	
			_multicast.Clear();
			_multicast = null;						
		}

		if( _chat_session != null ) {
			_chat_session.Stop();
			_chat_session = null;
		}
		
		// At this point _multicast is already null, so the Chat_Sender setter only logs.
		Chat_Sender = string.Empty;
	}

    /// <summary>
    /// Unpacks the payload as a chat-type multicast message; anything that is not a
    /// PbufTheNineChatMessage is ignored, otherwise it is logged and handed to ChatManager with its
    /// channel and sender.
    /// </summary>
    private void onMulticastChannelReceived(string channel_id, string sender, object body)
    {
		FunDebug.Assert(body is FunMulticastMessage);
		FunMulticastMessage message = body as FunMulticastMessage;
		
		object recv_body = FunapiMessage.GetMulticastMessage(message, MulticastMessageType.chat);
		the_nine_messages.PbufTheNineChatMessage Recv_msg = recv_body as the_nine_messages.PbufTheNineChatMessage;
		if (Recv_msg == null)
		{
			return;
		}
		
		FunDebug.Log("Received a multicast message from the '{0}' channel.\nMessage: {1}", channel_id, Recv_msg.message);

        Singleton<ChatManager>.Instance.onChattingMessageReceived(channel_id, sender, Recv_msg);
    }
	
	/// <summary>
	/// Logs each channel's name and member count, or a single line when the list is empty, then
	/// passes the same list to the callback stored by RequestChannelList.
	/// </summary>
	private void onMulticastChannelList(object channel_list)
	{	
		List<FunMulticastChannelListMessage> channelList = channel_list as List<FunMulticastChannelListMessage>;
				
		if (channelList.Count <= 0)
		{
			FunDebug.Log("[Channel List] There are no channels.");
		}
		else
		{
			StringBuilder stringBuilder = new StringBuilder();
			stringBuilder.Append("[Channel List]\n");
			for (int i = 0; i < channelList.Count; ++i)
			{
				FunMulticastChannelListMessage channel = channelList[i];
				stringBuilder.AppendFormat("name:{0} members:{1}", channel.channel_name, channel.num_members);
				stringBuilder.AppendLine();
			}
			FunDebug.Log(stringBuilder.ToString());
		}
		
		if (_channelListCallback != null)
		{
			_channelListCallback(channelList);
		}
	}
	
	/// <summary>
	/// Forwards the join to ChatManager after logging it; onLeftUser checks ChatManager for null,
	/// this handler does not.
	/// </summary>
	private void onJoinUser(string channel_id, string sender)
	{
	    FunDebug.Log("onJoinUser channel {0}  sender {1} ", channel_id, sender);
      	Singleton<ChatManager>.Instance.onJoinUser(channel_id, sender);
	}
	
	private void onLeftUser(string channel_id, string sender)
	{
      	FunDebug.Log("onLeftUser channel {0}  sender {1} ", channel_id, sender);
		if(Singleton<ChatManager>.Instance != null)
				Singleton<ChatManager>.Instance.onLeftUser(channel_id, sender);
	}
	
	private void onMulticastError(string channel_id, FunMulticastMessage.ErrorCode code)
	{
      	Singleton<ChatManager>.Instance.onMulticastError(channel_id, code);
	}
	
	/// <summary>
	/// Starts one retry cycle: the first trigger sets the flag, resets the timer and tears the
	/// session down, and later triggers return at the guard until kStarted clears it.
	/// </summary>
	private void RunRetryChatConnect()
	{
		if(_bRunRetryChatConnect)
		{
			return;
		}

		// The flag is set before ClearChatSessoin so that any retry trigger raised while the
		// session is being stopped returns at the guard instead of starting a second teardown.
		_bRunRetryChatConnect = true;
		_fNowRetryChatConnectTime = 0.0f;
		
		ClearChatSessoin(true);
	}
	
	/// <summary>
	/// Advances the retry clock by Time.fixedDeltaTime per call, so its timing matches real seconds
	/// only when it runs once per fixed step. With a 1-second term and a 20-second window, that
	/// gives about twenty connect attempts before it stops trying.
	/// </summary>
	private void OnUpdateRetryChatConnect()
	{
		if(_bRunRetryChatConnect)
		{
			_fNowRetryChatConnectTime += Time.fixedDeltaTime;
			if(_fNowRetryChatConnectTime < _fMaxRetryChatConnectTime)
			{
				_retryChatConnectTerm -= Time.fixedDeltaTime;
				// The countdown must go strictly below zero; with a 0.02 step that takes about 51
				// calls from 1.0.
				if(0 > _retryChatConnectTerm)
				{
					// Reset to a full second rather than carrying the overshoot, so intervals
					// drift slightly longer than one second.
					_retryChatConnectTerm = 1.0f;
					Connect_Chat_Server();
				}
			}
		}
	}
	#endregion
	


	#region : GM
	/// <summary>
	/// Each GM wrapper sends the same REQ_GM_COMMAND message; only the expected response type
	/// differs, which decides which reply reaches recvFunc.
	/// </summary>
	public void RequestGMCommand_Error(string command, DeleFuncIFun recvFunc)
	{
		RequestGMCommand(command, MessageType.RES_CHECK_ERROR_CODE, recvFunc);
	}
		
	public void RequestGMCommand_Money(string command, DeleFuncIFun recvFunc)
	{
		RequestGMCommand(command, MessageType.RES_CHANGE_MONEY, recvFunc);
	}

	public void RequestGMCommand_Consume_Item(string command, DeleFuncIFun recvFunc)
	{
		RequestGMCommand(command, MessageType.RES_CHANGE_CONSUME_ITEM, recvFunc);
	}

	public void RequestGMCommand_Equip_Item(string command, DeleFuncIFun recvFunc)
	{
		RequestGMCommand(command, MessageType.RES_CHANGE_EQUIP_ITEM, recvFunc);
	}

	public void RequestGMCommand_Jewel_Item(string command, DeleFuncIFun recvFunc)
	{
		RequestGMCommand(command, MessageType.RES_CHANGE_JEWEL_ITEM, recvFunc);
	}

	public void RequestGMCommand_Skill(string command, DeleFuncIFun recvFunc)
	{
		RequestGMCommand(command, MessageType.RES_CHANGE_SKILL, recvFunc);
	}

	public void RequestGMCommand_Character_Levelup(string command, DeleFuncIFun recvFunc)
	{
		RequestGMCommand(command, MessageType.RES_CHANGE_CHARACTER_LEVELUP, recvFunc);
	}

	public void RequestGMCommand_Character_FreeStage(string command, DeleFuncIFun recvFunc)
	{
		RequestGMCommand(command, MessageType.RES_CHANGE_CHARACTER_FREESTAGE, recvFunc);
	}
	public void RequestGMCommand_Character_TrainingPoint(string command, DeleFuncIFun recvFunc)
	{
		RequestGMCommand(command, MessageType.RES_CHANGE_CHARACTER_TRAININGPOINT, recvFunc);
	}

	public void RequestGMCommand_Ticket(string command, DeleFuncIFun recvFunc)
	{
		RequestGMCommand(command, MessageType.RES_CHANGE_TICKET, recvFunc);
	}

	public void RequestGMCommand_SoulStone_Levelup(string command, DeleFuncIFun recvFunc)
	{
		RequestGMCommand(command, MessageType.RES_CHANGE_SOULSTONE_LEVELUP, recvFunc);
	}

	public void RequestGMCommand_Mail(string command, DeleFuncIFun recvFunc)
	{
		RequestGMCommand(command, MessageType.RES_CHANGE_MAIL, recvFunc);
	}

	public void RequestGMCommand_SkillBook(string command, DeleFuncIFun recvFunc)
	{
		RequestGMCommand(command, MessageType.RES_CHANGE_SKILLBOOK, recvFunc);
	}

	public void RequestGMCommand_Tutorial(string command, DeleFuncIFun recvFunc)
	{
		RequestGMCommand(command, MessageType.RES_CHANGE_TUTORIAL, recvFunc);
	}

	public void RequestGMCommand_Quest(string command, DeleFuncIFun recvFunc)
	{
		RequestGMCommand(command, MessageType.RES_CHANGE_QUEST, recvFunc);
	}

	public void RequestGMCommand_ContentsOpen(string command, DeleFuncIFun recvFunc)
	{
		RequestGMCommand(command, MessageType.RES_CHANGE_CONTENT_OPEN, recvFunc);
	}

	public void RequestGMCommand_Market(string command, DeleFuncIFun recvFunc)
	{
		RequestGMCommand(command, MessageType.RES_CHANGE_TEST_MARKET, recvFunc);
	}

	public void RequestGMCommand_WorldRaid(string command, DeleFuncIFun recvFunc)
	{
		RequestGMCommand(command, MessageType.RES_REFRESH_WORLDRAID, recvFunc);
	}
	
	/// <summary>
	/// Unlike the other requests, this checks neither SessionConditionIsBad nor IsLogin. It returns
	/// only when the session is neither started nor reliable, so a reliable session that has not
	/// started still sends.
	/// </summary>
	private void RequestGMCommand(string command, MessageType recvMsgType, DeleFuncIFun recvFunc)
	{
		if(false == session_.Started && false == session_.ReliableSession)
		{
			FunDebug.Log("You should connect first.");
			return;
		}
		
		FunDebug.Log(string.Format("Request GmCommnad Type : {0}  param : {1}",recvMsgType, command));
		ReqGMCommand send_msg = new ReqGMCommand ();
		// Leading and trailing whitespace is trimmed so the server receives the bare command text.
		send_msg.command = command.Trim();
		
		RequestIFun request = new RequestIFun();
		request.m_objSend = send_msg;
		request.m_sendMsgType = MessageType.REQ_GM_COMMAND;
		request.m_recvMsgType = recvMsgType;
		request.RecvFun = recvFunc;
		AddSend(request);
	}
	#endregion
	


	#region : Create Test Data
	/// <summary>
	/// Test-data requests skip both the session and login checks and go straight to AddSend.
	/// </summary>
	public void Request_CreateDummyUser(DeleFuncIFun recvFunc)
	{
		ReqChallengeDummyData  send_msg = new ReqChallengeDummyData();
		
		RequestIFun request = new RequestIFun();
		request.m_objSend = send_msg;
		request.m_sendMsgType = MessageType.REQ_CREATE_DUMMY_CHARACTER;
		request.m_recvMsgType = MessageType.RES_CREATE_DUMMY_CHARACTER;
		request.RecvFun = recvFunc;
		AddSend(request);
	}

	/// <summary>
	/// Passes the name prefix and the min and max bounds to the server unchanged, with no
	/// client-side validation of their order.
	/// </summary>
	public void Request_CreateTestAccount(DeleFuncIFun recvFunc, string name, int nMin, int nMax)
	{
		ReqCreateTestUser  send_msg = new ReqCreateTestUser();
		send_msg.prefix = name;
		send_msg.min = nMin;
		send_msg.max = nMax;
		
		RequestIFun request = new RequestIFun();
		request.m_objSend = send_msg;
		request.m_sendMsgType = MessageType.REQ_CREATE_TEST_USER;
		request.m_recvMsgType = MessageType.RES_CREATE_TEST_USER;
		request.RecvFun = recvFunc;
		AddSend(request);
	}
	#endregion

	#region : Coupon
	/// <summary>
	/// Checks the session but not IsLogin; the log reads the uid from NetUserInfoMine, so that user
	/// info must already be set.
	/// </summary>
	public void ReqUseCoupon(string strCoupon, DeleFuncIFun recvFunc)
	{
		if(SessionConditionIsBad()) return;
		
		FunDebug.Log("[ReqUseCoupon] CharUid : " + MainGameManager.GetClass().NetUserInfoMine.User.uid);
		ReqUseCoupon send_msg = new ReqUseCoupon ();
		send_msg.coupon_key = strCoupon;
		
		RequestIFun request = new RequestIFun();
		request.m_objSend = send_msg;
		request.m_sendMsgType = MessageType.REQ_USE_COUPON;
		request.m_recvMsgType = MessageType.RES_USE_COUPON;
		request.RecvFun = recvFunc;
		AddSend(request, true);
	}	
	#endregion

	#region : User Create
	/// <summary>
	/// Checks the session but not IsLogin, and logs only after AddSend has been given the request.
	/// </summary>
	public void SendCreateUserMessage( string userID , string nickName, DeleFuncIFun recvFunc)
	{ 
		if(SessionConditionIsBad()) return;
		
		ReqCreateUser send_msg = new ReqCreateUser ();
		send_msg.name = userID;
		send_msg.nick_name = nickName;
		
		RequestIFun request = new RequestIFun();
		request.m_objSend = send_msg;
		request.m_sendMsgType = MessageType.REQ_CREATE_USER;
		request.m_recvMsgType = MessageType.RES_CREATE_USER;
		request.RecvFun = recvFunc;
		AddSend(request);

		FunDebug.Log("SendMessage. ReqCreateUser");
	}

	/// <summary>
	/// A null response returns early and leaves m_bSendmessage unchanged. A non-OK result or a
	/// missing user also leaves the login state unchanged but still clears m_bSendmessage.
	/// </summary>
	private void OnCreateUserWithProtobuf(RequestIFun reqIFun)
	{
		if(null == reqIFun.m_objRecv)
			return;
		
		ResCreateUser recv_msg = reqIFun.m_objRecv	as ResCreateUser;
		
		FunDebug.Log("Received an ResCreateUser Result : {0}", recv_msg.result); 
		
		if(recv_msg.result == E_PROTO_RESULT.RESULT_OK && null != recv_msg.user)
		{				  	
			FunDebug.Log("Received Create User Info: {0}", recv_msg.user.ToString());
			// Stores the user from the response as the local player's user and marks the session
			// as logged in.
			MainGameManager.GetClass().NetUserInfoMine.User = recv_msg.user;
			IsLogin = true;
		}
		
		m_bSendmessage = false;
	
	}	
	#endregion

	#region : Town
	/// <summary>
	/// The character ids are appended to player_tid in list order, together with the chosen
	/// difficulty.
	/// </summary>
	public void RequestEnterDefenseStage(List<int> charIdList, E_DEFENSE_STAGE_LEVEL stageLevel, DeleFuncIFun recvFunc)
	{
		if(SessionConditionIsBad()) return;
	
		if(false == IsLogin)
		{
			FunDebug.Log("You should Login first.");
			return;
		}

		FunDebug.Log("RequestEnterDefenseStage  stageLevel : " + stageLevel);

		ReqEnterDefenseStage send_msg = new ReqEnterDefenseStage ();
		send_msg.player_tid.AddRange(charIdList);
		send_msg.stage_level = stageLevel;

		RequestIFun request = new RequestIFun();
		request.m_objSend = send_msg;
		request.m_sendMsgType = MessageType.REQ_ENTER_DEFENSE_STAGE;
		request.m_recvMsgType = MessageType.RES_ENTER_DEFENSE_STAGE;
		request.RecvFun = recvFunc;
		AddSend(request, true);
	}

	/// <summary>
	/// The clear result is sent as a single boolean with no further stage data.
	/// </summary>
	public void RequestClearDefenseStage(bool isClear, DeleFuncIFun recvFunc)
	{
		if(SessionConditionIsBad()) return;
	
		if(false == IsLogin)
		{
			FunDebug.Log("You should Login first.");
			return;
		}
		
		ReqClearDefenseStage send_msg = new ReqClearDefenseStage ();
		send_msg.isclear = isClear;

		RequestIFun request = new RequestIFun();
		request.m_objSend = send_msg;
		request.m_sendMsgType = MessageType.REQ_CLEAR_DEFENSE_STAGE;
		request.m_recvMsgType = MessageType.RES_CLEAR_DEFENSE_STAGE;
		request.RecvFun = recvFunc;
		AddSend(request, true);
	}
	#endregion

	#region : Event
	/// <summary>
	/// The key is sent as given and logged first; this request and the other event requests go to
	/// AddSend without the true flag.
	/// </summary>
	public void RequestEventKey(string key, DeleFuncIFun recvFunc)
	{
		if(SessionConditionIsBad()) return;
	
		if(false == IsLogin)
		{
			FunDebug.Log("You should Login first.");
			return;
		}
		
		FunDebug.Log(string.Format("RequestEventKey  event key {0}  ", key ));
		
		ReqEventKey send_msg = new ReqEventKey ();
		send_msg.event_key = key;
		
		RequestIFun request = new RequestIFun();
		request.m_objSend = send_msg;
		request.m_sendMsgType = MessageType.REQ_EVENT_KEY;
		request.m_recvMsgType = MessageType.RES_EVENT_KEY;
		request.RecvFun = recvFunc;
		AddSend(request);
	}

	public void RequestGetEventList(DeleFuncIFun recvFunc)
	{
		if(SessionConditionIsBad()) return;
	
		if(false == IsLogin)
		{
			FunDebug.Log("You should Login first.");
			return;
		}
		
		ReqGetEventList send_msg = new ReqGetEventList ();

		RequestIFun request = new RequestIFun();
		request.m_objSend = send_msg;
		request.m_sendMsgType = MessageType.REQ_GET_EVENT_LIST;
		request.m_recvMsgType = MessageType.RES_GET_EVENT_LIST;
		request.RecvFun = recvFunc;
		AddSend(request);
	}

	/// <summary>
	/// event_uid goes into the message's event_uuid field; condition is sent as a long alongside
	/// the event's tid.
	/// </summary>
	public void RequestGetEventReward(string event_uid, int event_tid, long condition, DeleFuncIFun recvFunc)
	{
		if(SessionConditionIsBad()) return;
	
		if(false == IsLogin)
		{
			FunDebug.Log("You should Login first.");
			return;
		}
		
		FunDebug.Log(string.Format("RequestGetEventReward uid {0} tid {1}  ", event_uid, event_tid ));
		
		ReqGetEventReward send_msg = new ReqGetEventReward ();
		send_msg.event_uuid = event_uid;
		send_msg.event_tid = event_tid;
		send_msg.condition = condition;

		RequestIFun request = new RequestIFun();
		request.m_objSend = send_msg;
		request.m_sendMsgType = MessageType.REQ_GET_EVENT_REWARD;
		request.m_recvMsgType = MessageType.RES_GET_EVENT_REWARD;
		request.RecvFun = recvFunc;
		AddSend(request);
	}
	#endregion
	
}
