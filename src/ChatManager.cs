/*
 * Routes chat for the local user. It joins a numbered normal channel and a guild channel through
 * the network manager, sends messages with fresh ids, and files incoming messages into per-group
 * caches that callers read through GetMessages or receive through AddMessageCallback. A channel
 * move takes two steps: JoinChannel or JoinGuildChannel records the target, and onJoinUser, when
 * the joining sender is this user, leaves the old channel and commits the target. Init must run
 * once user info exists, because it sets the sender id used for sending and for the mine check.
 * System notices are queued under a lock and drained by a popup.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Runtime;
using funapi;
using funapi.service.multicast_message;

public partial class
ChatManager : Singleton<ChatManager>
{
	public const string kNormalChannel_Prefix = "normal";
	public const string kGuildChannel_Prefix  = "guild";
	/// <summary>
	/// A normal channel with this many members or more is skipped when picking a default channel.
	/// </summary>
	public const int kUserLimitWhenConnect = 80;

	public const int kMaxChannelUser = 100;

	/// <summary>
	/// Channel 0 means none: _joinedChannel holds it before the first join, and _moveToChannel
	/// holds it when no move is pending.
	/// </summary>
	private int _joinedChannel   = 0;
	private int _moveToChannel   = 0;
	private string _sender;
	private string _nickname;

	private string _joinedGuildChannel = string.Empty;
	private string _moveToGuildChannel = string.Empty;

	/// <summary>
	/// The Normal and Guild caches are built with this size, while the acquire-item list uses the
	/// parameterless constructor.
	/// </summary>
	private int _messageCacheCount = 50;
	private Dictionary<eChat_Message_Group, ChatMessageItemList> _dicMessageList = new Dictionary<eChat_Message_Group, ChatMessageItemList>();
	private Queue<string> _systemNotiMessage = new Queue<string>();

	static System.Object _notiMessageLock = new object();
	
	public event System.Action<int> ChannelChangeCallback;
	public event System.Action<ChatMessageItem> AddMessageCallback;

	public int JoinedChannel
	{
		get
		{
			return _joinedChannel;
		}
	}

	public string Sender
	{
		get
		{
			return _sender;
		}
	}

	protected override void OnStart()
	{
		SetDontDestroyOnLoad();

		_dicMessageList.Add(eChat_Message_Group.Normal, new ChatMessageItemList(_messageCacheCount));
		_dicMessageList.Add(eChat_Message_Group.Guild, new ChatMessageItemList(_messageCacheCount));
		_dicMessageList.Add(eChat_Message_Group.BroadCast_Acquire_Item, new ChatMessageItemList());
	}

	
	public void Init(bool reconnect)
	{
		if (MainGameManager.GetClass().NetUserInfoMine.User == null)
		{
			return;
		}

		_sender = MainGameManager.GetClass().NetUserInfoMine.User.uid;
		_nickname = MainGameManager.GetClass().NetUserInfoMine.User.nickname;
		
		Singleton<IFunNetworkManager>.Instance.Chat_Sender = _sender;

		// Clearing the joined guild first makes JoinGuildChannel request the guild again even when
		// its id has not changed.
		_joinedGuildChannel = string.Empty;
		JoinGuildChannel(MainGameManager.GetClass().NetUserInfoMine.User.guild_uuid);

		if (reconnect)
		{
			// On reconnect the fetched list is ignored and the previous normal channel is
			// rejoined.
			Singleton<IFunNetworkManager>.Instance.RequestChannelList((List<FunMulticastChannelListMessage> channel_list)
				      => JoinChannel(_joinedChannel));
		}
		else
		{
			_joinedChannel = 0;
			Singleton<IFunNetworkManager>.Instance.RequestChannelList(JoinDefaultChannel);
		}
	}
	
	public void AddMessage(string sender_uid, string sender_nickname, string receiver_nickname, string message_id, string message, eChat_Message_Type messageType, int param)
	{
		bool isMine = (_sender == sender_uid);

		ChatMessageItem newMessageItem = null; 
		
		// Each message type picks its caches. Normal and Guild go to their own list, whisper,
		// channel-change and system notices go to both, and item acquisitions go to both plus the
		// broadcast list. Other types are filed nowhere and fire no callback.
		switch (messageType)
		{
		case eChat_Message_Type.Normal:
			newMessageItem = _dicMessageList[eChat_Message_Group.Normal].AddMessage(isMine, sender_uid, sender_nickname, receiver_nickname, message_id, message, messageType, param);
			break;

		case eChat_Message_Type.Guild:
			newMessageItem = _dicMessageList[eChat_Message_Group.Guild].AddMessage(isMine, sender_uid, sender_nickname, receiver_nickname, message_id, message, messageType, param);
			break;

		case eChat_Message_Type.Whisper:
		case eChat_Message_Type.Channel_Changed:
		case eChat_Message_Type.System_Noti:

			newMessageItem = _dicMessageList[eChat_Message_Group.Normal].AddMessage(isMine, sender_uid, sender_nickname, receiver_nickname, message_id, message, messageType, param);
			// The callback receives the Guild list's item, because this line overwrites the Normal
			// one.
			newMessageItem = _dicMessageList[eChat_Message_Group.Guild].AddMessage(isMine, sender_uid, sender_nickname, receiver_nickname, message_id, message, messageType, param);
			break;
			
		case eChat_Message_Type.Get_Equip_Item:
		case eChat_Message_Type.Get_Jewel_Item:
		case eChat_Message_Type.Get_SkillBook_Item:
			newMessageItem = _dicMessageList[eChat_Message_Group.Normal].AddMessage(isMine, sender_uid, sender_nickname, receiver_nickname, message_id, message, messageType, param);
			_dicMessageList[eChat_Message_Group.Guild].AddMessage(isMine, sender_uid, sender_nickname, receiver_nickname, message_id, message, messageType, param);
			_dicMessageList[eChat_Message_Group.BroadCast_Acquire_Item].AddMessage(isMine, sender_uid, sender_nickname, receiver_nickname, message_id, message, messageType, param);
			break;
		}
		
		if(newMessageItem != null && AddMessageCallback != null)
		{
			AddMessageCallback(newMessageItem);
		}

		// The user's own normal messages in the lobby also appear as a speech balloon over the
		// selected character.
		if (isMine && messageType == eChat_Message_Type.Normal && MainGameManager.GetClass().m_nowSceneType == E_SCENE_TYPE.LOBBY)
		{
			if(CharacterManager.GetClass() != null)
			{
				CharacterManager.GetClass().m_NowSelectChar.gameObject.GetComponent<LobbyUserObject>().ShowMessageBallon(message);
			}
		}

		if (messageType == eChat_Message_Type.System_Noti)
		{
			lock (_notiMessageLock)
			{
				_systemNotiMessage.Enqueue(message);
				// A popup opens only when none is cached; otherwise the queued text waits until
				// the popup pulls it through GetQueuedSystemNoti.
				if (!SystemCommonPopupManager.Instance.HasCacheObject<SystemNoticePopup>())
				{
					SystemNoticePopup popup = SystemCommonPopupManager.Instance.GetPopup<SystemNoticePopup>();
					popup.Show(GetQueuedSystemNoti);
				}
			}
		}
	}

	public List<ChatMessageItem> GetMessages(eChat_Message_Group group, eChat_Message_Type message_filter = eChat_Message_Type.Normal)
	{
		if (_dicMessageList.ContainsKey(group))
		{
			return _dicMessageList[group].GetMessages(message_filter);
		}
	
		// Unknown groups yield a new empty list rather than null.
		return new List<ChatMessageItem>();
	}

	public ChatMessageItem GetItemBroadcastMessage()
	{
		return _dicMessageList[eChat_Message_Group.BroadCast_Acquire_Item].DequeueMessage();
	}

	

	public void JoinChannel(int moveToChannel)
	{
		// The target is committed to _joinedChannel only in onJoinUser.
		_moveToChannel = moveToChannel;
		Singleton<IFunNetworkManager>.Instance.JoinChannel(MakeNormalChannelID(moveToChannel));
	}

	public void JoinGuildChannel(string guild_uuid)
	{

		// An empty id sends no request, and a guild that is already joined is not requested again.
		if (guild_uuid == string.Empty)
		{
			return;
		}

		if (_joinedGuildChannel != guild_uuid)
		{
			_moveToGuildChannel = guild_uuid;
			Singleton<IFunNetworkManager>.Instance.JoinChannel(MakeGuildChannelID(guild_uuid));
		}
	}

	public void LeaveGuildChannel()
	{
		string channelID	= MakeGuildChannelID(_joinedGuildChannel);

		if(Singleton<IFunNetworkManager>.Instance.InChannel(channelID) == true)
			Singleton<IFunNetworkManager>.Instance.LeaveChannel(channelID);

		_joinedGuildChannel = string.Empty;
	}
	
	public void SendChatMessage(string message, eChat_Message_Type messageType, int param)
	{
		string channelID = string.Empty;
		
		// Normal and item-acquire messages go to the current normal channel and Guild messages to
		// the guild channel. Any other type is sent with an empty channel id.
		if (messageType == eChat_Message_Type.Normal
		    || messageType == eChat_Message_Type.Get_Equip_Item
		    || messageType == eChat_Message_Type.Get_Jewel_Item
		    || messageType == eChat_Message_Type.Get_SkillBook_Item)
		{
			channelID = MakeNormalChannelID(_joinedChannel);
		}
		else if (messageType == eChat_Message_Type.Guild)
		{
			channelID = MakeGuildChannelID(_joinedGuildChannel);
		}

		string message_id = Guid.NewGuid().ToString();
		Singleton<IFunNetworkManager>.Instance.SendChatMessag(_sender, _nickname, channelID, message, message_id, (int)messageType, param);
		
		// Normal messages in the lobby, and item-acquire messages in any scene, are also mirrored
		// to the town manager with the same message id.
		if (messageType == eChat_Message_Type.Normal && MainGameManager.GetClass().m_nowSceneType == E_SCENE_TYPE.LOBBY
		    && RealTimeTownManager.GetClass() != null)
		{
			RealTimeTownManager.GetClass().SendMyDataChat(message, message_id, messageType, param);
		}

		if (messageType == eChat_Message_Type.Get_Equip_Item
			|| messageType == eChat_Message_Type.Get_Jewel_Item
			|| messageType == eChat_Message_Type.Get_SkillBook_Item)
		{
			if(RealTimeTownManager.GetClass() != null)
			{
				RealTimeTownManager.GetClass().SendMyDataChat(message, message_id, messageType, param);
			}
		}
	}

	public void onChattingMessageReceived(string channel_id, string sender, the_nine_messages.PbufTheNineChatMessage message)
	{
		AddMessage(message.account_uid, message.nickname, string.Empty, message.message_id, message.message, (eChat_Message_Type)message.type, message.message_variable);
	}



	public void onJoinUser(string channel_id, string sender)
	{
		// Joins by other users are ignored; only this user's own join confirms a pending move.
		if (_sender == sender)
		{
			if (channel_id.StartsWith(kNormalChannel_Prefix))
			{
				if(ChannelChangeCallback != null)
				{
					// Subscribers get the target channel even when it equals the current one.
					ChannelChangeCallback(_moveToChannel) ;
				}

				if(_joinedChannel != _moveToChannel)
				{
					// The old channel is left only after the new join is confirmed, and only if
					// the network manager reports being in it.
					string leaveChannel = MakeNormalChannelID(_joinedChannel);
					if(Singleton<IFunNetworkManager>.Instance.InChannel(leaveChannel) == true)
					{
						Singleton<IFunNetworkManager>.Instance.LeaveChannel(leaveChannel);
					}

					_joinedChannel = _moveToChannel;

					// The change is announced locally as a Channel_Changed message, which
					// AddMessage files in both caches.
					AddMessage(
						_sender,
						_nickname,
						string.Empty,
						Guid.NewGuid().ToString(),
						string.Format(GameDataManager.GetClass().GetText(30000667), JoinedChannel), 
						eChat_Message_Type.Channel_Changed,
						0
					);
				}
				 
				_moveToChannel = 0;
			}
			else if (channel_id.StartsWith(kGuildChannel_Prefix))
			{
				if (_joinedGuildChannel != _moveToGuildChannel)
				{
					string leaveGuildChannel = MakeGuildChannelID(_joinedGuildChannel);
					if(Singleton<IFunNetworkManager>.Instance.InChannel(leaveGuildChannel) == true)
					{
						Singleton<IFunNetworkManager>.Instance.LeaveChannel(leaveGuildChannel);
					}
					_joinedGuildChannel = _moveToGuildChannel;
				}
				_moveToGuildChannel = string.Empty;
			}
		}
	}

	public void onLeftUser(string channel_id, string sender)
	{

	}

	public void onMulticastError(string channel_id, FunMulticastMessage.ErrorCode code)
	{
		if (channel_id.StartsWith(kNormalChannel_Prefix))
		{

		}
	}

	public string GetQueuedSystemNoti ()
	{
		lock (_notiMessageLock)
		{
			// An empty queue yields string.Empty.
			if (_systemNotiMessage.Count > 0)
			{
				return _systemNotiMessage.Dequeue ();
			}
		}

		return string.Empty;
	}

	private void JoinDefaultChannel(List<FunMulticastChannelListMessage> channel_list)
	{
		int nJoinPossibleChannel = 0;

		if (channel_list.Count > 0)
		{
			List<FunMulticastChannelListMessage> normalChannel = channel_list.FindAll((FunMulticastChannelListMessage channel)
					=> { return channel.channel_name.StartsWith(kNormalChannel_Prefix);}
				    ).ToList();



			Dictionary<int, System.UInt32> dicJoinedChannel = new Dictionary<int, System.UInt32>();
			for (int i = 0; i < normalChannel.Count; i++)
			{
				FunMulticastChannelListMessage msg = normalChannel[i];

				// Only names with exactly one underscore count. The part after the underscore must
				// parse as an int, and a repeated number would make Add throw.
				string[] channel_id = msg.channel_name.Split('_');
				if (channel_id.Length == 2)
				{
					dicJoinedChannel.Add(int.Parse(channel_id[1]), msg.num_members);
				}
			}



			if (dicJoinedChannel.Count > 0)
			{
				int maxChannelCount = GameDataManager.GetClass().m_dtFixValue.nChatChannelMaxCount;

				// Channels 1 up to the configured maximum are scanned in order for the first
				// number that is unused or has under 80 members. For example, with channel 1 at 85
				// members and channel 2 at 40, channel 2 is chosen.
				for (int nChannel = 1; nChannel <= maxChannelCount; nChannel++)
				{
					if (dicJoinedChannel.ContainsKey(nChannel))
					{
						if (dicJoinedChannel[nChannel] < kUserLimitWhenConnect)
						{
							nJoinPossibleChannel = nChannel;
						}
					}
					else
					{
						nJoinPossibleChannel = nChannel;
					}

					if (nJoinPossibleChannel != 0)
					{
						break;
					}
				}
			}

			if (nJoinPossibleChannel == 0)
			{
				// If none qualifies, the number after the count of normal channels is used; for
				// example, three full channels give 4.
				nJoinPossibleChannel = (normalChannel.Count + 1);
			}
		}
		else
		{
			// With no channels at all, channel 1 is joined.
			nJoinPossibleChannel = 1;
		}

		
		bool bRequest = Singleton<IFunNetworkManager>.Instance.JoinChannel(MakeNormalChannelID(nJoinPossibleChannel));
		if (bRequest)
		{
			// The target is recorded only when the request was accepted, so that onJoinUser can
			// commit it.
			_moveToChannel = nJoinPossibleChannel;
		}
	}
	
	private string MakeNormalChannelID(int channelNumber)
	{
		// Ids take the form of the prefix, an underscore and a channel number or guild id, such as
		// normal_3. onJoinUser tells them apart by prefix.
		return string.Format("{0}_{1}", kNormalChannel_Prefix, channelNumber);
	}
	
	private string MakeGuildChannelID(string guild_uuid)
	{
		return string.Format("{0}_{1}", kGuildChannel_Prefix, guild_uuid);
	}
}
