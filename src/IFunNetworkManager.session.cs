using UnityEngine;
using Fun;

/// <summary>
/// The game server session: connecting it, the handlers of what the server sends, and the state
/// the title reads while it connects.
/// </summary>
public partial class IFunNetworkManager : Singleton<IFunNetworkManager>
{
	/// <summary>
	/// True while the game session's transport is connected.
	/// </summary>
	public bool IsConnected
	{
		get { return session_ != null && session_.Connected; }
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

		m_bRunning = true;
		StartCoroutine(ProcCheckSend());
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
		}

		if (!session_.Started)
			session_.Connect(m_transportProtocolType, m_encodingType, (ushort)m_nPort);
	}

	/// <summary>
	/// The handler of a notification (a message the server sends on its own); null for anything
	/// else, which is a reply.
	/// </summary>
	private FunapiSession.ReceivedMessageHandler NotifyHandler(string msg_type)
	{
		switch (msg_type)
		{
			case nameof(MessageType.game_NotifyKickoutUser): return OnNotifyKickoutUser;
			case nameof(MessageType.game_NotifySystemNotice): return OnNotifySystemNotice;
			case nameof(MessageType.game_NotifyDirectChatMessage): return OnNotifyDirectChatMessage;
			case nameof(MessageType.NOTIFY_SystemDateTime): return OnNotifySystemDateTime;
			case nameof(MessageType.NTF_CHALLENGE_FIX_REWARD): return OnNotifyChallengePvpFixReward;
			case nameof(MessageType.EVENT_NotifyEventCompleted): return OnNotifyEventCompleted;
			case nameof(MessageType.EVENT_NotifyChangeGameDataKey): return OnNotifyChangeGameDataKey;
			case nameof(MessageType.game_guild_NotifyChangeGuildPoint): return OnNotifyChangeGuildPoint;
			case nameof(MessageType.GUILD_NotifyJoinGuild): return OnNotifyJoinGuild;
			case nameof(MessageType.GUILD_NotifyGuildBanish): return OnNotifyGuildBanish;
			case nameof(MessageType.GUILD_NotifyGuildMasterHandover): return OnNotifyGuildMasterHandover;
			case nameof(MessageType.game_sync_pvp_NotifySyncPvpMessage): return OnNotifySyncPvpMessage;
			case nameof(MessageType.game_sync_pvp_NotifySyncPvpEnterRoom): return OnNotifySyncPvpEnterRoom;
			case nameof(MessageType.game_sync_pvp_NotifySyncPvpCountDown): return OnNotifySyncPvpCountDown;
			case nameof(MessageType.game_sync_pvp_NotifySyncPvpMatchCancel): return OnNotifySyncPvpMatchCancel;
			case nameof(MessageType.game_sync_pvp_NotifySyncPvpEnd): return OnNotifySyncPvpEnd;
		}
		return null;
	}

	/// <summary>
	/// Everything the game session receives: a notification goes to its handler, anything else is
	/// taken as the reply to a request in the send list.
	/// </summary>
	private void OnReceivedMessage(string msg_type, object body)
	{
		FunapiSession.ReceivedMessageHandler handler = NotifyHandler(msg_type);
		if (handler != null)
		{
			FunDebug.Log("S -> C (notify) : " + msg_type);
			handler(msg_type, body);
			return;
		}

		OnRecvDataWithProtobuf(msg_type, body);
	}
}
