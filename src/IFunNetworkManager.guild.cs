/*
 * Sends guild requests and handles guild notices for the player. Each Request method returns early
 * when SessionConditionIsBad is true. It then builds a typed message and wraps it in RequestIFun
 * with the matching request and response MessageType and the caller's callback, so that the reply
 * reaches recvFunc. Finally it queues the request with AddSend(request, true). Of the request
 * methods, only recommend, search and create also require IsLogin. The notice handlers extract
 * payloads with FunapiMessage.GetMessage and update MainGameManager.NetUserInfoMine, the guild
 * chat channel and, when a GuildController exists, the guild screen.
 */
using UnityEngine;
using ICSharpCode.SharpZipLib.Zip;
using ICSharpCode.SharpZipLib.Core;
using Fun;

using the_nine_messages;
using the_nine_messages_game_guild;

using the_nine_define;

public partial class IFunNetworkManager : Singleton<IFunNetworkManager>
{
	/// <summary>
	/// The request carries no fields. When not logged in, it logs a message and returns without
	/// sending.
	/// </summary>
	public void RequestRecommendGuild( DeleFuncIFun recvFunc )
	{
		if( SessionConditionIsBad() )
			return;

		if( IsLogin == false)
		{
			FunDebug.Log( "You should Login first.");
			return;
		}

		FunDebug.Log( "RequestRecommendGuild." );

		ReqRecommendGuild sendMsg = new ReqRecommendGuild();

		var request = new RequestIFun()
		{
			m_objSend = sendMsg,
			m_sendMsgType = MessageType.GUILD_ReqRecommendGuild,
			m_recvMsgType = MessageType.GUILD_ResRecommendGuild,
			RecvFun = recvFunc,
		};
		// Every guild request in this file passes true as the second AddSend argument.
		AddSend( request, true );
	}

	/// <summary>
	/// The name is passed to the server as given, with no empty or length check here.
	/// </summary>
	public void RequestSearchGuild( string strGuildName, DeleFuncIFun recvFunc )
	{
		if( SessionConditionIsBad() )
			return;

		if( IsLogin == false)
		{
			FunDebug.Log( "You should Login first.");
			return;
		}

		FunDebug.Log( "RequestSearchGuild." );

		ReqSearchGuild sendMsg = new ReqSearchGuild();
		sendMsg.name = strGuildName;

		var request = new RequestIFun()
		{
			m_objSend = sendMsg,
			m_sendMsgType = MessageType.GUILD_ReqSearchGuild,
			m_recvMsgType = MessageType.GUILD_ResSearchGuild,
			RecvFun = recvFunc,
		};
		AddSend( request, true );
	}

	/// <summary>
	/// The name, notice, emblem number and join type are copied into the create message unchanged.
	/// </summary>
	public void RequestCreateGuild( string strGuildName, string strNotice, int nEmblem, E_GUILD_JOIN_TYPE nJoin, DeleFuncIFun recvFunc)
	{
		if( SessionConditionIsBad() )
			return;

		if (IsLogin == false)
		{
			FunDebug.Log("You should Login first.");
			return;
		}

		FunDebug.Log( "RequestCreateGuild." );

		ReqCreateGuild sendMsg = new ReqCreateGuild();
		sendMsg.name = strGuildName;
		sendMsg.notice = strNotice;
		sendMsg.emblem = nEmblem;
		sendMsg.join_type = nJoin;

		var request = new RequestIFun()
		{
			m_objSend = sendMsg,
			m_sendMsgType = MessageType.GUILD_ReqCreateGuild,
			m_recvMsgType = MessageType.GUILD_ResCreateGuild,
			RecvFun = recvFunc,
		};
		AddSend( request, true );
	}

	/// <summary>
	/// Unlike the three requests above, joining checks only the session, not IsLogin.
	/// </summary>
	public void RequestJoinGuild( string strGuildUid, DeleFuncIFun recvFunc)
	{
		if( SessionConditionIsBad() )
			return;


		FunDebug.Log("RequestJoinGuild.");

		ReqJoinGuild sendMsg = new ReqJoinGuild();
		sendMsg.uuid = strGuildUid;

		var request = new RequestIFun()
		{
			m_objSend = sendMsg,
			m_sendMsgType = MessageType.GUILD_ReqJoinGuild,
			m_recvMsgType = MessageType.GUILD_ResJoinGuild,
			RecvFun = recvFunc,
		};
		AddSend( request, true );
	}

	/// <summary>
	/// Identifies by guild uuid the join application to withdraw.
	/// </summary>
	public void RequestCancelJoinGuild( string strGuildUid, DeleFuncIFun recvFunc)
	{
		if( SessionConditionIsBad() )
			return;

		FunDebug.Log( "RequestCancelJoinGuild." );

		ReqCancelJoinGuild sendMsg = new ReqCancelJoinGuild();

		sendMsg.uuid = strGuildUid;

		var request = new RequestIFun()
		{
			m_objSend = sendMsg,
			m_sendMsgType = MessageType.GUILD_ReqCancelJoinGuild,
			m_recvMsgType = MessageType.GUILD_ResCancelJoinGuild,
			RecvFun = recvFunc,
		};
		AddSend( request, true );
	}

	/// <summary>
	/// strAccountUid identifies the applicant whose join request is approved.
	/// </summary>
	public void RequestApproveJoinGuild( string strAccountUid, DeleFuncIFun recvFunc)
	{
		if( SessionConditionIsBad() )
			return;

		FunDebug.Log( "RequestApproveJoinGuild." );

		ReqApproveJoinGuild sendMsg = new ReqApproveJoinGuild();
		sendMsg.account_uid = strAccountUid;

		var request = new RequestIFun()
		{
			m_objSend = sendMsg,
			m_sendMsgType = MessageType.GUILD_ReqApproveJoinGuild,
			m_recvMsgType = MessageType.GUILD_ResApproveJoinGuild,
			RecvFun = recvFunc,
		};
		AddSend( request, true );
	}

	/// <summary>
	/// This is the only notice handler here that first checks SessionConditionIsBad. When the
	/// session is bad, the notice is dropped and local guild state is left unchanged.
	/// </summary>
	public void OnNotifyJoinGuild(string msg_type, object body)
	{
		if( SessionConditionIsBad() )
			return;

		FunDebug.Assert(body is funapi.network.fun_message.FunMessage);
		funapi.network.fun_message.FunMessage msg = body as funapi.network.fun_message.FunMessage;

		object msgData = FunapiMessage.GetMessage(msg, MessageType.GUILD_NotifyJoinGuild);

		if (msgData == null)
			return;	

		NotifyJoinGuild rec = msgData as NotifyJoinGuild;

		// Caches the guild, the player's own member info, and the guild uuid and name on the user
		// record. rec.guild.info is dereferenced without a null check.
		MainGameManager.GetClass().NetUserInfoMine.Guild = rec.guild;
		MainGameManager.GetClass().NetUserInfoMine.GuilMemberInfoMine = rec.my_info;
		MainGameManager.GetClass().NetUserInfoMine.User.guild_uuid = rec.guild.info.uuid;
		MainGameManager.GetClass().NetUserInfoMine.User.guild = rec.guild.info.name;

		// The chat channel is keyed by the guild uuid, the same value stored in User.guild_uuid.
		Singleton<ChatManager>.Instance.JoinGuildChannel(rec.guild.info.uuid);

		// The screen refresh and popup happen only while a GuildController exists; the cached data
		// above is updated either way.
		if (GuildController.GetClass() != null)
		{
			GuildController.GetClass().Show();
			OKPopup popup = SystemCommonPopupManager.Instance.GetPopup<OKPopup>();
			if(popup != null)
			{
				// The popup callback is empty. The message is the guild name wrapped in a colour
				// tag, followed by a localized text.
				popup.Show((bool b) =>
				           {
				}, GameDataManager.GetClass().GetText(29004), string.Format("{0}{1}{2}{3}", "[FFB93B]", rec.guild.info.name, "[-]", GameDataManager.GetClass().GetText(30000687)));
			}
		}
	}

	// 길드 가입 신청 거절
	public void RequestRefuseJoinGuild( string strAccountUid, DeleFuncIFun recvFunc)
	{
		if( SessionConditionIsBad() )
			return;

		FunDebug.Log( "RequestRefuseJoinGuild." );

		ReqRefuseJoinGuild sendMsg = new ReqRefuseJoinGuild();
		sendMsg.account_uid = strAccountUid;

		var request = new RequestIFun()
		{
			m_objSend = sendMsg,
			m_sendMsgType = MessageType.GUILD_ReqRefuseJoinGuild,
			m_recvMsgType = MessageType.GUILD_ResRefuseJoinGuild,
			RecvFun = recvFunc,
		};
		AddSend( request, true );
	}

	/// <summary>
	/// Sends an empty message. The response carries the pending join-application info to recvFunc.
	/// </summary>
	public void RequestWaitforJoinGuildInfo( DeleFuncIFun recvFunc)
	{
		if( SessionConditionIsBad() )
			return;

		FunDebug.Log( "RequestWaitforJoinGuildInfo." );

		ReqWaitForJoinGuildInfo sendMsg = new ReqWaitForJoinGuildInfo();

		var request = new RequestIFun()
		{
			m_objSend = sendMsg,
			m_sendMsgType = MessageType.GUILD_ReqWaitforJoinGuildInfo,
			m_recvMsgType = MessageType.GUILD_ResWaitforJoinGuildInfo,
			RecvFun = recvFunc,
		};
		AddSend( request, true );
	}

	/// <summary>
	/// strGuildUid identifies the guild the player leaves.
	/// </summary>
	public void RequestGuildWithdraw( string strGuildUid, DeleFuncIFun recvFunc)
	{
		if( SessionConditionIsBad() )
			return;

		FunDebug.Log( "RequestGuildWithdraw." );

		ReqGuildWithdraw sendMsg = new ReqGuildWithdraw();
		sendMsg.uuid = strGuildUid;

		var request = new RequestIFun()
		{
			m_objSend = sendMsg,
			m_sendMsgType = MessageType.GUILD_ReqGuildWithdraw,
			m_recvMsgType = MessageType.GUILD_ResGuildWithdraw,
			RecvFun = recvFunc,
		};
		AddSend( request, true );
	}

	/// <summary>
	/// Marks attendance for the guild identified by strGuildUid.
	/// </summary>
	public void RequestGuildAttendance( string strGuildUid, DeleFuncIFun recvFunc)
	{
		if( SessionConditionIsBad() )
			return;

		FunDebug.Log( "RequestGuildAttendance." );

		ReqGuildAttendance sendMsg = new ReqGuildAttendance();
		sendMsg.uuid = strGuildUid;

		var request = new RequestIFun()
		{
			m_objSend = sendMsg,
			m_sendMsgType = MessageType.GUILD_ReqGuildAttendance,
			m_recvMsgType = MessageType.GUILD_ResGuildAttendance,
			RecvFun = recvFunc,
		};
		AddSend( request, true );
	}

	/// <summary>
	/// nRewardStep is sent as reward_step, selecting which attendance reward to claim.
	/// </summary>
	public void RequestGuildAttendanceReward( string strGuildUid, int nRewardStep, DeleFuncIFun recvFunc)
	{
		if( SessionConditionIsBad() )
			return;

		FunDebug.Log( "RequestGuildAttendanceReward." );

		ReqGuildAttendanceReward sendMsg = new ReqGuildAttendanceReward();
		sendMsg.uuid = strGuildUid;
		sendMsg.reward_step = nRewardStep;

		var request = new RequestIFun()
		{
			m_objSend = sendMsg,
			m_sendMsgType = MessageType.GUILD_ReqGuildAttendanceReward,
			m_recvMsgType = MessageType.GUILD_ResGuildAttendanceReward,
			RecvFun = recvFunc,
		};
		AddSend( request, true );
	}

	/// <summary>
	/// No parameters are sent. The member list arrives only through recvFunc, and this class does
	/// not cache it.
	/// </summary>
	public void RequestGuildMemberList( DeleFuncIFun recvFunc)
	{
		if( SessionConditionIsBad() )
			return;

		FunDebug.Log( "RequestGuildMemberList." );

		ReqGuildMemberList sendMsg = new ReqGuildMemberList();

		var request = new RequestIFun()
		{
			m_objSend = sendMsg,
			m_sendMsgType = MessageType.GUILD_ReqGuildMemberList,
			m_recvMsgType = MessageType.GUILD_ResGuildMemberList,
			RecvFun = recvFunc,
		};

		AddSend( request, true );
	}

	/// <summary>
	/// Looks up a single member by account uid.
	/// </summary>
	public void RequestGuildMemberInfo( string strAccountUid, DeleFuncIFun recvFunc)
	{
		if( SessionConditionIsBad() )
			return;

		FunDebug.Log( "RequestGuildMemberInfo." );

		ReqGuildMemberInfo sendMsg = new ReqGuildMemberInfo();
		sendMsg.account_uid = strAccountUid;

		var request = new RequestIFun()
		{
			m_objSend = sendMsg,
			m_sendMsgType = MessageType.GUILD_ReqGuildMemberInfo,
			m_recvMsgType = MessageType.GUILD_ResGuildMemberInfo,
			RecvFun = recvFunc,
		};
		AddSend( request, true );
	}

	/// <summary>
	/// strAccountUid names the member who receives the master role.
	/// </summary>
	public void RequestGuildMasterHandover( string strAccountUid, DeleFuncIFun recvFunc)
	{
		if( SessionConditionIsBad() )
			return;

		FunDebug.Log( "RequestGuildMasterHandover." );

		ReqGuildMasterHandOver sendMsg = new ReqGuildMasterHandOver();
		sendMsg.account_uid = strAccountUid;

		var request = new RequestIFun()
		{
			m_objSend = sendMsg,
			m_sendMsgType = MessageType.GUILD_ReqGuildMasterHandover,
			m_recvMsgType = MessageType.GUILD_ResGuildMasterHandover,
			RecvFun = recvFunc,
		};
		AddSend( request, true );
	}

	/// <summary>
	/// The cached guild, the member info and guild_uuid are cleared only inside the popup callback,
	/// after the player dismisses the popup. If GetPopup returns null, they stay as they were.
	/// </summary>
	public void OnNotifyGuildBanish(string msg_type, object body)
	{
		FunDebug.Assert(body is funapi.network.fun_message.FunMessage);
		funapi.network.fun_message.FunMessage msg = body as funapi.network.fun_message.FunMessage;

		object msgData = FunapiMessage.GetMessage(msg, MessageType.GUILD_NotifyGuildBanish);

		if (msgData == null)
			return;	

		NotifyGuildBanish rec = msgData as NotifyGuildBanish;

		OKPopup popup = SystemCommonPopupManager.Instance.GetPopup<OKPopup>();
		if(popup != null)
		{
			popup.Show((bool b) =>
			           {
				MainGameManager.GetClass().NetUserInfoMine.Guild = null;
				MainGameManager.GetClass().NetUserInfoMine.GuilMemberInfoMine = null;
				MainGameManager.GetClass().NetUserInfoMine.User.guild_uuid = string.Empty;
				if (GuildController.GetClass() != null)
				{
					GuildController.GetClass().Show();
				}
			}, GameDataManager.GetClass().GetText(29004), GameDataManager.GetClass().GetText(30000688));
		}
		// Leaving the chat channel happens right away, whether or not a popup was shown.
		Singleton<ChatManager>.Instance.LeaveGuildChannel();
	}

	/// <summary>
	/// Only master_name on the cached guild is updated. NetUserInfoMine.Guild is dereferenced
	/// without a null check.
	/// </summary>
	public void OnNotifyGuildMasterHandover(string msg_type, object body)
	{
		FunDebug.Assert(body is funapi.network.fun_message.FunMessage);
		funapi.network.fun_message.FunMessage msg = body as funapi.network.fun_message.FunMessage;

		object msgData = FunapiMessage.GetMessage(msg, MessageType.GUILD_NotifyGuildMasterHandover);

		if (msgData == null)
			return;	

		NotifyGuildMasterHandOver rec = msgData as NotifyGuildMasterHandOver;

		// rec.master is stored as the master's display name.
		MainGameManager.GetClass().NetUserInfoMine.Guild.master_name = rec.master;
	}

	/// <summary>
	/// The account uid is sent in the member_uid field.
	/// </summary>
	public void RequestGuildBanish( string strAccountUid, DeleFuncIFun recvFunc)
	{
		if( SessionConditionIsBad() )
			return;

		FunDebug.Log( "RequestGuildBanish." );

		ReqGuildBanish sendMsg = new ReqGuildBanish();
		sendMsg.member_uid = strAccountUid;

		var request = new RequestIFun()
		{
			m_objSend = sendMsg,
			m_sendMsgType = MessageType.GUILD_ReqGuildBanish,
			m_recvMsgType = MessageType.GUILD_ResGuildBanish,
			RecvFun = recvFunc,
		};
		AddSend( request, true );
	}
	
	/// <summary>
	/// Sends the new emblem value. The cached guild is not changed here.
	/// </summary>
	public void RequestChangeGuildEmblem( int nEmblemValue, DeleFuncIFun recvFunc)
	{
		if( SessionConditionIsBad() )
			return;

		FunDebug.Log( "RequestChangeGuildEmblem." );

		ReqChangeGuildEmblem sendMsg = new ReqChangeGuildEmblem();
		sendMsg.emblem_value = nEmblemValue;

		var request = new RequestIFun()
		{
			m_objSend = sendMsg,
			m_sendMsgType = MessageType.GUILD_ReqChangeGuildEmblem,
			m_recvMsgType = MessageType.GUILD_ResChangeGuildEmblem,
			RecvFun = recvFunc,
		};
		AddSend( request, true );
	}
}
