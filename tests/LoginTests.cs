/*
 * Brings the game from the Logo scene to the title's tap screen and then into the lobby, as a
 * player would by clicking. Login is the shared entry point that the lobby, chat and scene tests
 * all call first. ChatTests checks chat in both directions: one message is sent by the player, and
 * the other comes from a second Funapi session that joins the town channel as another account.
 * NetworkTests connects straight after Logo. It checks a normal request reply, a reply whose
 * result is rewritten by the server's Handle hook (error popup, callback still called), and a
 * pushed notification.
 */
using System.Collections.Generic;
using Fun;
using funapi.service.multicast_message;
using the_nine_messages;
using the_nine_messages_game;
using the_nine_messages_result;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

public class LoginTests
{
	/// <summary>From Logo to the title's tap screen.</summary>
	static TitleSceneUIManager Title()
	{
		Play.Start("Logo");
		// The title manager exists only after Logo hands over, so it is waited for (up to 120
		// frames) before its login step is read.
		Play.Until(() => TitleSceneUIManager.GetClass() != null, 120);
		TitleSceneUIManager title = TitleSceneUIManager.GetClass();
		// The tap button counts only once the login step has reached LOAD_FX_SOUND_DATA, when the
		// tables and sounds the next test asserts on have loaded.
		Play.Until(() => title.m_nowLoginStep == E_LOGIN_STEP.LOAD_FX_SOUND_DATA && title.m_btnPressScreen.gameObject.activeSelf, 600);
		return title;
	}

	[Fact]
	public void TitleLoadsTheTablesAndSoundsThenAsksForATap()
	{
		Title();

		Assert.True(GameDataManager.GetClass().m_bBaseDownloadComplete);
		Assert.True(SoundBGMManager.GetClass().m_bLoadComplete);
		Assert.True(SoundFXManager.GetClass().m_bLoadComplete);
		Assert.Equal("Cave Goblin", GameDataManager.GetClass().GetDTMonsterInfo(50001).GetName());
	}

	/// <summary>From Logo through the title's login to the lobby, as a player clicks.</summary>
	public static void Login()
	{
		Title();
		Play.Click("m_btnPressScreen");
		Play.Until(() => GameObject.Find("m_btnGameStart") != null, 60);
		// Ten frames after the start button appears, before it is clicked.
		EngineLoop.Frames(10);
		Play.Click("m_btnGameStart");
		Play.Until(() => MainGameManager.GetClass().m_nowSceneType == E_SCENE_TYPE.LOBBY, 300);
	}

	[Fact]
	public void ALoginReachesTheLobbyWithTheStandInsAccount()
	{
		Login();

		Assert.Equal("Lobby", SceneManager.GetActiveScene().name);
		Assert.True(Singleton<IFunNetworkManager>.Instance.IsLogin);
		Assert.Equal("Hero", MainGameManager.GetClass().NetUserInfoMine.User.nickname);
		Assert.NotNull(LobbySceneUIManager.GetClass());
	}
}

public class ChatTests
{
	[Fact]
	public void AChatMessageGoesThroughTheChannelToTheChatList()
	{
		LoginTests.Login();
		// The message is not put in the list directly: it must go out through the channel and come
		// back before GetMessages holds it.
		Singleton<ChatManager>.Instance.SendChatMessage("hello town", eChat_Message_Type.Chat);

		Play.Until(() => Singleton<ChatManager>.Instance.GetMessages(eChat_Message_Group.Normal, eChat_Message_Type.Chat).Exists(m => m.Message == "hello town"), 30);
	}

	[Fact]
	public void AnotherPlayersItemMessageOnTheChatShowsOnTheItemBroadcast()
	{
		List<string> log = LobbyTests.Log(() =>
		{
			LoginTests.Login();
			// The chat's second client: another player in the town's channel.
			FunapiSession session = FunapiSession.Create("localhost", true);
			session.Connect(TransportProtocol.kTcp, FunEncoding.kProtobuf, (ushort)NativePlatformManager.GetClass().GetSelectChattingServerPort());
			// The sender "2" matches the account_uid of the message below, so the chat treats it
			// as another account's message.
			FunapiMulticastClient other = new FunapiMulticastClient(session, FunEncoding.kProtobuf) { sender = "2" };
			Play.Until(() => other.Connected, 30);
			other.JoinChannel("normal_1", null);
			// Two frames after joining normal_1, before sending.
			EngineLoop.Frames(2);
			// The message text is empty: the broadcast builds its text from the Get_Equip_Item
			// type and message_variable 10001, and the test expects that item's name to appear.
			PbufTheNineChatMessage item = new PbufTheNineChatMessage { account_uid = "2", nickname = "Rival", message_id = "2-1", message = "", type = (int)eChat_Message_Type.Get_Equip_Item, message_variable = 10001 };
			FunMulticastMessage message = FunapiMessage.CreateMulticastMessage(item, MulticastMessageType.chat);
			message.channel = "normal_1";
			other.SendToChannel(message);

			UILabel broadcast = LobbySceneUIManager.GetClass().m_itemAcquireBroadcastUI.transform.Find("Panel/lbl_message").GetComponent<UILabel>();
			Play.Until(() => broadcast.text.Contains("Training Sword"), 30);
		});
		Assert.DoesNotContain(log, l => l.StartsWith("Exception"));
	}
}

public class NetworkTests
{
	static IFunNetworkManager Connected()
	{
		Play.Start("Logo");
		IFunNetworkManager net = Singleton<IFunNetworkManager>.Instance;
		net.Connect();
		Play.Until(() => net.IsConnected, 30);
		return net;
	}

	[Fact]
	public void ARequestReachesItsRecvFunWithTheServersReply()
	{
		IFunNetworkManager net = Connected();
		RequestIFun answered = null;
		// The callback receives the whole request object; the server's reply is in its m_objRecv.
		net.RequestVerifyVersion(r => answered = r);

		Play.Until(() => answered != null, 30);
		ResVerifyVersion reply = Assert.IsType<ResVerifyVersion>(answered.m_objRecv);
		Assert.Equal(E_PROTO_RESULT.OK, reply.result);
	}

	[Fact]
	public void AReplyThatFailsShowsTheErrorPopupAndStillReachesItsRecvFun()
	{
		IFunNetworkManager net = Connected();
		// Handle rewrites the reply's result before it is sent, so the client receives
		// E_PROTO_INVALID_STATE for this request.
		Example.Host.Server.Handle("game_ReqVerifyVersion", r => ((ResVerifyVersion)r.Reply).result = E_PROTO_RESULT.E_PROTO_INVALID_STATE);
		RequestIFun answered = null;
		net.RequestVerifyVersion(r => answered = r);

		Play.Until(() => answered != null, 30);
		Assert.Equal(E_PROTO_RESULT.E_PROTO_INVALID_STATE, ((ResVerifyVersion)answered.m_objRecv).result);
		// A failed result opens an OKPopup whose message names the result, and the request's
		// callback is still called with the reply.
		OKPopup popup = Object.FindObjectOfType<OKPopup>();
		Assert.NotNull(popup);
		Assert.Contains("E_PROTO_INVALID_STATE", popup.lbl_msg.text);
	}

	[Fact]
	public void ANotificationFromTheServerReachesItsHandler()
	{
		Connected();
		// A pushed system notice is routed into the chat's System_Noti messages, where the wait
		// looks for its text.
		Example.Host.Server.Notify("game_NotifySystemNotice", new NotifySystemNotice { notice_msg = "Maintenance at noon" });

		Play.Until(() => Singleton<ChatManager>.Instance.GetMessages(eChat_Message_Group.Normal, eChat_Message_Type.System_Noti).Exists(m => m.Message == "Maintenance at noon"), 10);
	}
}
