/*
 * Sends the friend and party raid requests to the server. Each method builds its request message
 * from its arguments, wraps it in a RequestIFun with the send message type, the reply message type
 * expected and the caller's callback, and hands it to AddSend. The callback later receives that
 * RequestIFun, whose m_objRecv holds the reply. Nothing here waits for the answer or retries.
 */
using System.Collections.Generic;

using UnityEngine;
using ICSharpCode.SharpZipLib.Zip;
using ICSharpCode.SharpZipLib.Core;
using Fun;

using the_nine_messages;
using the_nine_messages_game_event;
using the_nine_messages_game;
using the_nine_messages_game_friend;

using the_nine_define;

public partial class IFunNetworkManager : Singleton<IFunNetworkManager>
{
	/// <summary>
	/// Set by the login flow. Friend, party raid and the first guild requests refuse to send while
	/// it is false. Several guild requests skip this check and test only the session.
	/// </summary>
	public bool IsLogin{ set; get; }

	/// <summary>
	/// Every request method first checks SessionConditionIsBad, then IsLogin, and returns without
	/// calling recvFunc when either fails. A caller waiting on the callback then gets no reply.
	/// </summary>
	public void ReqFriendList( DeleFuncIFun recvFunc )
	{
		// The session is tested before the login flag, so a bad session returns without the login
		// log line.
		if( SessionConditionIsBad() )
			return;

		if( IsLogin == false)
		{
			// A debug log only; the caller is not told.
			FunDebug.Log( "You should Login first." );
			return;
		}

		// The list request carries no fields; the whole list comes back in the reply.
		ReqFriendList sendMsg = new ReqFriendList();

		// Each request pairs its send type with the matching reply type and the callback that will
		// receive it.
		var request = new RequestIFun()
		{
			m_objSend = sendMsg,
			m_sendMsgType = MessageType.FRIEND_ReqFriendList,
			m_recvMsgType = MessageType.FRIEND_ResFriendList,
			RecvFun = recvFunc,
		};
		// List reads use the one-argument AddSend.
		AddSend( request );
	}

	public void ReqAcceptFriendList( DeleFuncIFun recvFunc )
	{
		if( SessionConditionIsBad() )
			return;

		if( IsLogin == false)
		{
			FunDebug.Log( "You should Login first." );
			return;
		}

		// The example server answers this with the players who asked the account to be friends.
		ReqAcceptFriendList sendMsg = new ReqAcceptFriendList();

		var request = new RequestIFun()
		{
			m_objSend = sendMsg,
			m_sendMsgType = MessageType.FRIEND_ReqAcceptFriendList,
			m_recvMsgType = MessageType.FRIEND_ResAcceptFriendList,
			RecvFun = recvFunc,
		};
		AddSend( request );
	}

	public void ReqRequestFriendList( DeleFuncIFun recvFunc )
	{
		if( SessionConditionIsBad() )
			return;

		if( IsLogin == false)
		{
			FunDebug.Log( "You should Login first." );
			return;
		}

		// Answered with the players the account has asked.
		ReqRequestFriendList sendMsg = new ReqRequestFriendList();

		var request = new RequestIFun()
		{
			m_objSend = sendMsg,
			m_sendMsgType = MessageType.FRIEND_ReqRequestFriendList,
			m_recvMsgType = MessageType.FRIEND_ResRequestFriendList,
			RecvFun = recvFunc,
		};
		AddSend( request );
	}

	public void ReqRecommendFriendList( DeleFuncIFun recvFunc )
	{
		if( SessionConditionIsBad() )
			return;

		if( IsLogin == false)
		{
			FunDebug.Log( "You should Login first." );
			return;
		}

		// Answered with the players recommended as new friends.
		ReqRecommendFriendList sendMsg = new ReqRecommendFriendList();

		var request = new RequestIFun()
		{
			m_objSend = sendMsg,
			m_sendMsgType = MessageType.FRIEND_ReqRecommendFriendList,
			m_recvMsgType = MessageType.FRIEND_ResRecommendFriendList,
			RecvFun = recvFunc,
		};
		AddSend( request );
	}

	public void ReqSendFriendPoint(string friend_uid, DeleFuncIFun recvFunc)
	{
		if( SessionConditionIsBad() )
			return;

		if( IsLogin == false)
		{
			FunDebug.Log( "You should Login first." );
			return;
		}

		ReqSendFriendPoint sendMsg = new ReqSendFriendPoint();
		// The uid names the friend the point goes to; the example server only clears that friend's
		// send flag.
		sendMsg.friend_uid = friend_uid;

		var request = new RequestIFun()
		{
			m_objSend = sendMsg,
			m_sendMsgType = MessageType.FRIEND_ReqSendFriendPoint,
			m_recvMsgType = MessageType.FRIEND_ResSendFriendPoint,
			RecvFun = recvFunc,
		};
		AddSend( request );
	}

	public void ReqReceiveFriendPoint(string friend_uid, DeleFuncIFun recvFunc)
	{
		if( SessionConditionIsBad() )
			return;

		if( IsLogin == false)
		{
			FunDebug.Log( "You should Login first." );
			return;
		}

		ReqReceiveFriendPoint sendMsg = new ReqReceiveFriendPoint();
		// The reply carries the friend and the account's friend point total after receiving.
		sendMsg.friend_uid = friend_uid;

		var request = new RequestIFun()
		{
			m_objSend = sendMsg,
			m_sendMsgType = MessageType.FRIEND_ReqReceiveFriendPoint,
			m_recvMsgType = MessageType.FRIEND_ResReceiveFriendPoint,
			RecvFun = recvFunc,
		};
		AddSend( request );
	}

	public void ReqReceiveFriendPointAll( DeleFuncIFun recvFunc )
	{
		if( SessionConditionIsBad() )
			return;

		if( IsLogin == false)
		{
			FunDebug.Log( "You should Login first." );
			return;
		}

		// No uid is sent: the server receives from every friend who has a point waiting.
		ReqReceiveAllFriendPoint sendMsg = new ReqReceiveAllFriendPoint();

		var request = new RequestIFun()
		{
			m_objSend = sendMsg,
			m_sendMsgType = MessageType.FRIEND_ReqReceiveAllFriendPoint,
			m_recvMsgType = MessageType.FRIEND_ResReceiveAllFriendPoint,
			RecvFun = recvFunc,
		};
		AddSend( request );
	}


	public void ReqSendFriendPointAll( DeleFuncIFun recvFunc )
	{
		if( SessionConditionIsBad() )
			return;

		if( IsLogin == false)
		{
			FunDebug.Log( "You should Login first." );
			return;
		}
		
		// No uid is sent: the point goes to every friend who can still be sent one.
		ReqSendAllFriendPoint sendMsg = new ReqSendAllFriendPoint();
		
		var request = new RequestIFun()
		{
			m_objSend = sendMsg,
			m_sendMsgType = MessageType.FRIEND_ReqSendAllFriendPoint,
			m_recvMsgType = MessageType.FRIEND_ResSendAllFriendPoint,
			RecvFun = recvFunc,
		};
		AddSend( request );
	}


	public void ReqRemoveFriend(string friend_uid, DeleFuncIFun recvFunc)
	{
		if( SessionConditionIsBad() )
			return;

		if( IsLogin == false)
		{
			FunDebug.Log( "You should Login first." );
			return;
		}

		ReqRemoveFriend sendMsg = new ReqRemoveFriend();
		// Answered with the count of removals so far.
		sendMsg.friend_uid = friend_uid;

		var request = new RequestIFun()
		{
			m_objSend = sendMsg,
			m_sendMsgType = MessageType.FRIEND_ReqRemoveFriend,
			m_recvMsgType = MessageType.FRIEND_ResRemoveFriend,
			RecvFun = recvFunc,
		};
		// The second argument to AddSend is true for requests that change friend state or search.
		// List and info reads use the one-argument overload.
		AddSend( request, true );
	}

	public void ReqFindFriend(string friend_name, DeleFuncIFun recvFunc)
	{
		if( SessionConditionIsBad() )
			return;

		if( IsLogin == false)
		{
			FunDebug.Log( "You should Login first." );
			return;
		}

		ReqFindFriend sendMsg = new ReqFindFriend();
		// The example server matches the whole name exactly and also finds the account's own
		// nickname.
		sendMsg.friend_name = friend_name;

		var request = new RequestIFun()
		{
			m_objSend = sendMsg,
			m_sendMsgType = MessageType.FRIEND_ReqFindFriend,
			m_recvMsgType = MessageType.FRIEND_ResFindFriend,
			RecvFun = recvFunc,
		};
		AddSend( request, true );
	}

	public void ReqAcceptAcceptFriend(string friend_uid, DeleFuncIFun recvFunc)
	{
		if( SessionConditionIsBad() )
			return;

		if( IsLogin == false)
		{
			FunDebug.Log( "You should Login first." );
			return;
		}

		ReqAcceptAcceptFriend sendMsg = new ReqAcceptAcceptFriend();
		// The parameter goes into accept_friend_uid, the uid of the player whose request is
		// accepted.
		sendMsg.accept_friend_uid = friend_uid;

		var request = new RequestIFun()
		{
			m_objSend = sendMsg,
			m_sendMsgType = MessageType.FRIEND_ReqAcceptAcceptFriend,
			m_recvMsgType = MessageType.FRIEND_ResAcceptAcceptFriend,
			RecvFun = recvFunc,
		};
		AddSend( request, true );
	}

	public void ReqRefuseAcceptFriend(string friend_uid, DeleFuncIFun recvFunc)
	{
		if( SessionConditionIsBad() )
			return;

		if( IsLogin == false)
		{
			FunDebug.Log( "You should Login first." );
			return;
		}

		ReqRefuseAcceptFriend sendMsg = new ReqRefuseAcceptFriend();
		// Refusing only drops that player's request to the account.
		sendMsg.accept_friend_uid = friend_uid;

		var request = new RequestIFun()
		{
			m_objSend = sendMsg,
			m_sendMsgType = MessageType.FRIEND_ReqRefuseAcceptFriend,
			m_recvMsgType = MessageType.FRIEND_ResRefuseAcceptFriend,
			RecvFun = recvFunc,
		};
		AddSend( request, true );
	}

	public void ReqCancelRequestFriend(string friend_uid, DeleFuncIFun recvFunc)
	{
		if( SessionConditionIsBad() )
			return;

		if( IsLogin == false)
		{
			FunDebug.Log( "You should Login first." );
			return;
		}

		ReqCancelRequestFriend sendMsg = new ReqCancelRequestFriend();
		// request_friend_uid is the player the account asked earlier.
		sendMsg.request_friend_uid = friend_uid;

		var request = new RequestIFun()
		{
			m_objSend = sendMsg,
			m_sendMsgType = MessageType.FRIEND_ReqCancelRequestFriend,
			m_recvMsgType = MessageType.FRIEND_ResCancelRequestFriend,
			RecvFun = recvFunc,
		};
		AddSend( request, true );
	}

	public void ReqRequestFriend(string friend_uid, DeleFuncIFun recvFunc)
	{
		if( SessionConditionIsBad() )
			return;

		if( IsLogin == false)
		{
			FunDebug.Log( "You should Login first." );
			return;
		}

		ReqRequestFriend sendMsg = new ReqRequestFriend();
		// Sends a friend request to friend_uid; the example server also takes that player off the
		// recommendations.
		sendMsg.friend_uid = friend_uid;

		var request = new RequestIFun()
		{
			m_objSend = sendMsg,
			m_sendMsgType = MessageType.FRIEND_ReqRequestFriend,
			m_recvMsgType = MessageType.FRIEND_ResRequestFriend,
			RecvFun = recvFunc,
		};
		AddSend( request, true );
	}

	public void ReqFriendInfo(string friend_uid, DeleFuncIFun recvFunc)
	{
		if( SessionConditionIsBad() )
			return;

		if( IsLogin == false)
		{
			FunDebug.Log( "You should Login first." );
			return;
		}

		ReqFriendInfo sendMsg = new ReqFriendInfo();
		// Info is a read, so it uses the one-argument AddSend despite its uid argument.
		sendMsg.friend_uid = friend_uid;

		var request = new RequestIFun()
		{
			m_objSend = sendMsg,
			m_sendMsgType = MessageType.FRIEND_ReqFriendInfo,
			m_recvMsgType = MessageType.FRIEND_ResFriendInfo,
			RecvFun = recvFunc,
		};
		AddSend( request );
	}

	/// <summary>
	/// buy_stageItem is accepted but never copied into the message. Only the friend uids, stage
	/// type, level and id are sent.
	/// </summary>
	public void ReqEnterPartyRaidStage(List<string> friends_uid, List<int> buy_stageItem, int stgaeType, E_PARTY_RAID_LEVEL stage_level, int stageId, DeleFuncIFun recvFunc)
	{
		if( SessionConditionIsBad() )
			return;

		if( IsLogin == false)
		{
			FunDebug.Log( "You should Login first." );
			return;
		}

		ReqEnterPartyRaidStage sendMsg = new ReqEnterPartyRaidStage();
		// AddRange throws when friends_uid is null. An empty list sends no friend uids.
		sendMsg.friend_uid.AddRange(friends_uid);
		// stgaeType is sent as the int stage_type, and stage_level as the raid level enum.
		sendMsg.stage_type = stgaeType;
		sendMsg.stage_level = stage_level;
		sendMsg.stage_id = stageId;

		var request = new RequestIFun()
		{
			m_objSend = sendMsg,
			m_sendMsgType = MessageType.FRIEND_ReqEnterPartyRaidStage,
			m_recvMsgType = MessageType.FRIEND_ResEnterPartyRaidStage,
			RecvFun = recvFunc,
		};
		AddSend( request, true );
	}


	/// <summary>
	/// Reports the end of the party raid stage entered through ReqEnterPartyRaidStage. isClear
	/// tells the server whether the stage was cleared or failed.
	/// </summary>
	public void ReqClearPartyRaidStage(bool isClear, DeleFuncIFun recvFunc)
	{
		if( SessionConditionIsBad() )
			return;

		if( IsLogin == false)
		{
			FunDebug.Log( "You should Login first." );
			return;
		}

		// The message carries only the clear flag.
		ReqClearPartyRaidStage sendMsg = new ReqClearPartyRaidStage();


		sendMsg.IsClear = isClear;

		var request = new RequestIFun()
		{
			m_objSend = sendMsg,
			m_sendMsgType = MessageType.FRIEND_ReqClearPartyRaidStage,
			m_recvMsgType = MessageType.FRIEND_ResClearPartyRaidStage,
			RecvFun = recvFunc,
		};
		AddSend( request, true );
	}

}
