using System.Collections.Generic;
using UnityEngine;
using Fun;

/// <summary>
/// The game server session: connecting it, the handlers of what the server sends, and the state
/// the title reads while it connects.
/// </summary>
public partial class IFunNetworkManager : Singleton<IFunNetworkManager>
{
	/// <summary>
	/// Handlers of the notifications (messages the server sends on its own), by message type name.
	/// Everything else the session receives is a reply and goes to OnRecvDataWithProtobuf.
	/// </summary>
	private Dictionary<string, FunapiSession.ReceivedMessageHandler> m_dicNotifyHandler = null;

	/// <summary>
	/// True from the TCP transport's start until the session stops or is released.
	/// </summary>
	public bool IsConnected
	{
		get { return connected_ && session_ != null && session_.Connected; }
	}

	/// <summary>
	/// Set by StartVersionCheck's reply; cleared when the session is released.
	/// </summary>
	public bool IsVersionCheckComplete
	{
		get { return versionCheckComplete_; }
	}

	/// <summary>
	/// The manager lives through scene changes, and its send list is worked from the start.
	/// </summary>
	protected override void OnStart()
	{
		SetDontDestroyOnLoad();

		if (!m_bRunning)
		{
			m_bRunning = true;
			StartCoroutine(ProcCheckSend());
		}
	}

	/// <summary>
	/// Connects to the game server. The address and port are those of the server picked from the
	/// server list, like the chat server's in Connect_Chat_Server; without a list they are the
	/// settings kServerIp (empty: this machine) and m_nPort. The session is made once and kept
	/// (RunDisconnect releases it); a session that is already connecting or connected is left
	/// alone, so the retry loop in FixedUpdate can call this on every step.
	/// </summary>
	public void Connect()
	{
		if (NativePlatformManager.GetClass().m_listSeverListInfo.Count > 0)
		{
			ServerListInfo info = NativePlatformManager.GetClass().GetSelectServerInfo();
			if (info != null)
			{
				kServerIp = NativePlatformManager.GetClass().ResolveIPv4Address(info.m_strAddr);

				int nPort;
				if (int.TryParse(info.m_strPort, out nPort))
					m_nPort = nPort;
			}
		}

		// An empty address setting means this machine.
		if (string.IsNullOrEmpty(kServerIp))
			kServerIp = "localhost";

		if (session_ == null)
		{
			FunDebug.Log("Connect game server. ip : [{0}] port : [{1}]", kServerIp, m_nPort);

			session_ = FunapiSession.Create(kServerIp, true);
			session_.DefaultProtocol = m_transportProtocolType;
			session_.TransportEventCallback += new FunapiSession.TransportEventHandler(onTransportEvent);
			session_.TransportErrorCallback += new FunapiSession.TransportErrorHandler(onTransportError);
			session_.ReceivedMessageCallback += new FunapiSession.ReceivedMessageHandler(OnReceivedMessage);

			RegisterNotifyHandlers();
		}

		if (!session_.Started)
			session_.Connect(m_transportProtocolType, m_encodingType, (ushort)m_nPort);

		if (!m_bRunning)
		{
			m_bRunning = true;
			StartCoroutine(ProcCheckSend());
		}
	}

	/// <summary>
	/// The notifications the game handles, each with the handler that reads it.
	/// </summary>
	private void RegisterNotifyHandlers()
	{
		if (m_dicNotifyHandler != null)
			return;

		m_dicNotifyHandler = new Dictionary<string, FunapiSession.ReceivedMessageHandler>();

		m_dicNotifyHandler.Add(MessageType.game_NotifyKickoutUser.ToString(), OnNotifyKickoutUser);
		m_dicNotifyHandler.Add(MessageType.game_NotifySystemNotice.ToString(), OnNotifySystemNotice);
		m_dicNotifyHandler.Add(MessageType.game_NotifyDirectChatMessage.ToString(), OnNotifyDirectChatMessage);
		m_dicNotifyHandler.Add(MessageType.NOTIFY_SystemDateTime.ToString(), OnNotifySystemDateTime);
		m_dicNotifyHandler.Add(MessageType.NTF_CHALLENGE_FIX_REWARD.ToString(), OnNotifyChallengePvpFixReward);
		m_dicNotifyHandler.Add(MessageType.EVENT_NotifyEventCompleted.ToString(), OnNotifyEventCompleted);
		m_dicNotifyHandler.Add(MessageType.EVENT_NotifyChangeGameDataKey.ToString(), OnNotifyChangeGameDataKey);
		m_dicNotifyHandler.Add(MessageType.game_guild_NotifyChangeGuildPoint.ToString(), OnNotifyChangeGuildPoint);
		m_dicNotifyHandler.Add(MessageType.GUILD_NotifyJoinGuild.ToString(), OnNotifyJoinGuild);
		m_dicNotifyHandler.Add(MessageType.GUILD_NotifyGuildBanish.ToString(), OnNotifyGuildBanish);
		m_dicNotifyHandler.Add(MessageType.GUILD_NotifyGuildMasterHandover.ToString(), OnNotifyGuildMasterHandover);
		m_dicNotifyHandler.Add(MessageType.game_sync_pvp_NotifySyncPvpMessage.ToString(), OnNotifySyncPvpMessage);
	}

	/// <summary>
	/// Everything the game session receives: a notification goes to its handler, anything else is
	/// taken as the reply to a request in the send list.
	/// </summary>
	private void OnReceivedMessage(string msg_type, object body)
	{
		FunapiSession.ReceivedMessageHandler handler;
		if (m_dicNotifyHandler != null && m_dicNotifyHandler.TryGetValue(msg_type, out handler))
		{
			FunDebug.Log("S -> C (notify) : " + msg_type);
			handler(msg_type, body);
			return;
		}

		OnRecvDataWithProtobuf(msg_type, body);
	}
}
