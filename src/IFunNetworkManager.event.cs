/*
 * Handles server notices about completed events, changed game-data keys and the server time, and
 * sends one request for a game-data key. Each handler asserts that the body is a FunMessage and
 * extracts the typed payload with FunapiMessage.GetMessage. While the current scene is TITLE, the
 * handlers do nothing further. In other scenes they reload event, banner or market data. In the
 * lobby they then call UpdateUI on whichever sub-UI is open, shop or event.
 */
using UnityEngine;
using System;
using Fun;
using the_nine_messages_game_event;

using the_nine_define;

public partial class IFunNetworkManager : Singleton<IFunNetworkManager>
{
	private void OnNotifyEventCompleted(string msg_type, object body)
	{
		FunDebug.Assert( body is funapi.network.fun_message.FunMessage );
		funapi.network.fun_message.FunMessage msg = body as funapi.network.fun_message.FunMessage;

		// A null result means no payload was extracted, and the handler stops before using rec.
		object msgData = FunapiMessage.GetMessage( msg, MessageType.EVENT_NotifyEventCompleted );

		if( msgData == null )
			return;

		NotifyEventCompleted rec = msgData as NotifyEventCompleted;

		FunDebug.Log( "OnNotifyEventCompleted", string.Empty );
		// rec is never read, so the notice only triggers a fresh event-list request; it passes no
		// callback.
		if( MainGameManager.GetClass().m_nowSceneType != E_SCENE_TYPE.TITLE )
			Singleton<NineEventManager>.Instance.RequestEventList( null );
	}

	private void OnNotifyChangeGameDataKey(string msg_type, object body)
	{
		FunDebug.Assert( body is funapi.network.fun_message.FunMessage );
		funapi.network.fun_message.FunMessage msg = body as funapi.network.fun_message.FunMessage;

		object msgData = FunapiMessage.GetMessage( msg, MessageType.EVENT_NotifyChangeGameDataKey );

		if( msgData == null )
			return;

		NotifyChangeGameDataKey rec = msgData as NotifyChangeGameDataKey;

		FunDebug.Log( string.Format( "OnNotifyChangeGameDataKey key :  {0}", rec.Value ), string.Empty );

		if( MainGameManager.GetClass().m_nowSceneType == E_SCENE_TYPE.TITLE )
			return;

		// rec.Type picks which manager reloads. Any value other than the three strings has no
		// effect.
		if( rec.Type == "banner" )
		{
			BannerManager.Instance.Init();
		}
		else if( rec.Type == "event" )
		{
			// The completion callback checks the scene again inside itself before touching lobby
			// UI.
			NineEventManager.Instance.Init(() =>
			{
				if( MainGameManager.GetClass().m_nowSceneType == E_SCENE_TYPE.LOBBY )
				{
					// Without a lobby UI manager there is no sub-UI to refresh.
					if( LobbySceneUIManager.GetClass() == null )
						return;

					if( LobbySceneUIManager.GetClass().m_nowSelectUISubType == E_LOBBY_UI_SUB_TYPE.SHOP )
						LobbySceneUIManager.GetClass().FindLobbySubUIObject<ShopUI>().UpdateUI();
					else if( LobbySceneUIManager.GetClass().m_nowSelectUISubType == E_LOBBY_UI_SUB_TYPE.EVENT )
						LobbySceneUIManager.GetClass().FindLobbySubUIObject<EventUI>().UpdateUI();
				}
			});
		}
		else if( rec.Type == "market" )
		{
			MarketManager.Instance.Init();
		}
	}

	/// <summary>
	/// RequestGameDataKey silently does nothing when the session is bad. Otherwise it pairs
	/// EVENT_ReqGameDataKey with EVENT_ResGameDataKey so that recvFunc receives the reply.
	/// </summary>
	public void RequestGameDataKey(string key_name, DeleFuncIFun recvFunc)
	{
		if( SessionConditionIsBad() )
			return;

		FunDebug.Log( string.Format( "RequestGameDataKey  key_name : {0}  ", key_name ), string.Empty );

		ReqGameDataKey sendMsg = new ReqGameDataKey();
		sendMsg.key_name = key_name;

		var request = new RequestIFun()
		{
			m_objSend = sendMsg,
			m_sendMsgType = MessageType.EVENT_ReqGameDataKey,
			m_recvMsgType = MessageType.EVENT_ResGameDataKey,
			RecvFun = recvFunc,
		};
		// This uses the one-argument AddSend, whereas the guild requests pass true as a second
		// argument.
		AddSend( request );
	}

	private void OnNotifySystemDateTime(string msg_type, object body)
	{
		FunDebug.Assert(body is funapi.network.fun_message.FunMessage);
		funapi.network.fun_message.FunMessage msg = body as funapi.network.fun_message.FunMessage;

		object msgData = FunapiMessage.GetMessage(msg, MessageType.NOTIFY_SystemDateTime);

		if (msgData == null)
			return;

		the_nine_messages_game.NotifySystemDateTime rec = msgData as the_nine_messages_game.NotifySystemDateTime;

		if( MainGameManager.GetClass().m_nowSceneType == E_SCENE_TYPE.TITLE )
			return;

		// Server_Time is set before the event list is requested. The refresh callback below then
		// re-runs UpdateUI on the open lobby sub-UI, as the event-key handler does.
		MainGameManager.GetClass().Server_Time = rec.server_time;
		NineEventManager.Instance.RequestEventList(() =>
		{
			if (MainGameManager.GetClass().m_nowSceneType == E_SCENE_TYPE.LOBBY)
			{
				if( LobbySceneUIManager.GetClass() == null )
					return;

				if (LobbySceneUIManager.GetClass().m_nowSelectUISubType == E_LOBBY_UI_SUB_TYPE.SHOP)
					LobbySceneUIManager.GetClass().FindLobbySubUIObject<ShopUI>().UpdateUI();
				else if (LobbySceneUIManager.GetClass().m_nowSelectUISubType == E_LOBBY_UI_SUB_TYPE.EVENT)
					LobbySceneUIManager.GetClass().FindLobbySubUIObject<EventUI>().UpdateUI();
			}

		});
	}
}
