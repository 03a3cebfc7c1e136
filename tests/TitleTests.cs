/*
 * Drives the title scene from Logo: server choice, user-ID login and account creation, the
 * editor-only cheat console, a closed session, the viewer and tester scenes, and settings kept in
 * PlayerPrefs. ServerList waits through the login steps to the two-entry server list;
 * LoggedOutOnTheNewServer builds on it to reach the user-ID panel logged out, where the login
 * tests begin. Tests that need the console set Application.isEditor and reset it in finally, so
 * later tests run as outside the editor.
 */
using System.Collections.Generic;
using System.IO;
using the_nine_define;
using UnityEngine;
using Xunit;

public class TitleTests
{
	/// <summary>From Logo to the server list the title shows after the tap.</summary>
	static TitleSceneUIManager ServerList()
	{
		Play.Until(() => TitleSceneUIManager.GetClass() != null, 120);
		TitleSceneUIManager title = TitleSceneUIManager.GetClass();
		// The press-screen button is tapped only at LOAD_FX_SOUND_DATA with the button shown; the
		// list must then hold two servers, and two frames pass before rows are clicked.
		Play.Until(() => title.m_nowLoginStep == E_LOGIN_STEP.LOAD_FX_SOUND_DATA && title.m_btnPressScreen.gameObject.activeSelf, 600);
		Play.Click("m_btnPressScreen");
		Play.Until(() => title.m_serverListUIBase.m_serverListPopup.m_dragPanel.mList.Count == 2, 60);
		EngineLoop.Frames(2);
		return title;
	}

	/// <summary>The second server picked, the login leaves its guest (no nickname yet) at the
	/// title: the logout shows the user ID panel.</summary>
	static TitleSceneUIManager LoggedOutOnTheNewServer()
	{
		TitleSceneUIManager title = ServerList();
		// Row 2 is the new server, confirmed as "2 New" once the popup is closed with m_BtnExit.
		Play.Click("ServerInfoSlot(Clone)", 2);
		Play.Click("m_BtnExit");
		Assert.Equal("2 New", title.m_serverListUIBase.m_nowServerPopup.m_lblServerName.text);
		Play.Click("m_btnGameStart");
		// The guest has no nickname, so login stops at the nickname panel; both the panel and
		// IsLogin are awaited.
		Play.Until(() => title.m_nicknamePanel.gameObject.activeSelf && Singleton<IFunNetworkManager>.Instance.IsLogin, 300);

		Play.Click("m_btnLogout");
		// Logging out shows the account panel with the network logged out.
		Play.Until(() => title.m_panel_createAccount.gameObject.activeSelf, 30);
		Assert.False(Singleton<IFunNetworkManager>.Instance.IsLogin);
		return title;
	}

	[Fact]
	public void TheSecondServerIsPickedAndAfterALogoutAUserIDLogsIn()
	{
		Play.Start("Logo");
		TitleSceneUIManager title = LoggedOutOnTheNewServer();

		Play.Type("m_inputUserID", "nobody");
		Play.Click("m_btnLogin");
		// An unknown ID leaves the panel up with a popup.
		Play.Until(() => title.m_panel_createAccount.gameObject.activeSelf, 30);
		Assert.Equal("There is no account with this ID.", Object.FindObjectOfType<OKPopup>().lbl_msg.text);

		Play.Type("m_inputUserID", "player");
		Play.Click("m_btnLogin");
		// A known ID goes on to the Lobby as "player".
		Play.Until(() => MainGameManager.GetClass().m_nowSceneType == E_SCENE_TYPE.LOBBY, 300);
		Assert.Equal("player", MainGameManager.GetClass().NetUserInfoMine.User.name);
	}

	[Fact]
	public void AnEmptyOrTakenIDCreatesNoAccountAndANewOneIsCreatedAndSignedIn()
	{
		Play.Start("Logo");
		TitleSceneUIManager title = LoggedOutOnTheNewServer();

		Play.Click("m_btnCreateAccount");
		EngineLoop.Frame();
		Assert.True(title.m_panel_createAccount.gameObject.activeSelf);

		Play.Type("m_inputUserID", "player");
		Play.Click("m_btnCreateAccount");
		Play.Type("m_inputNickname", "Other");
		Play.Click("m_btnSetNIckname");
		// A taken ID is refused only after the nickname step, and the ID field is emptied.
		Play.Until(() => title.m_panel_createAccount.gameObject.activeSelf, 30);
		Assert.Equal("This ID is already taken.", Object.FindObjectOfType<OKPopup>().lbl_msg.text);
		Assert.Equal("", title.m_inputUserID.value);

		Play.Type("m_inputUserID", "newbie");
		Play.Click("m_btnCreateAccount");
		Play.Type("m_inputNickname", "Newbie");
		Play.Click("m_btnSetNIckname");
		// The wait ends on m_bFirstConnecting; the nickname is then checked on the server account.
		Play.Until(() => MainGameManager.GetClass().m_bFirstConnecting, 60);
		Assert.Equal("newbie", MainGameManager.GetClass().NetUserInfoMine.User.name);
		Assert.Equal("Newbie", Example.Account.User.nickname);
	}

	/// <summary>Signs in to the Lobby in an editor run and opens the cheat console with three taps.</summary>
	static void OpenConsole()
	{
		LoginTests.Login();
		// Each tap gets its own frame; the console's btn_send proves it opened.
		for (int i = 0; i < 3; i++)
		{
			Input.Tap();
			EngineLoop.Frame();
		}
		Assert.NotNull(GameObject.Find("btn_send"));
	}

	static void Cheat(string type, string input)
	{
		// Picks the command type by name, then types and sends its argument, with five frames for
		// the result.
		Play.Type("cheat_type_list", type);
		Play.Type("command_input", input);
		Play.Click("btn_send");
		EngineLoop.Frames(5);
	}

	[Fact]
	public void InTheEditorThreeTapsOpenTheCheatConsoleWhoseCommandsChangeTheAccount()
	{
		// Reset in finally, so a failing assertion cannot leave later tests in editor mode.
		Application.isEditor = true;
		try
		{
			List<string> log = LobbyTests.Log(() =>
			{
				OpenConsole();
				Cheat("Money", "500");
				Cheat("Character_Levelup", "7");
				Cheat("Equip_Item", "10002");
			});

			// 50,000 at login plus 500, shown on the top bar with a thousands comma.
			Assert.Equal(50500, MainGameManager.GetClass().GetMoney(E_MONEY_TYPE.GOLD));
			Assert.Equal("50,500", LobbySceneUIManager.GetClass().m_baseTopbarController.lbl_gold.text);
			Assert.Equal(7, MainGameManager.GetClass().GetSelectedCharacter().level);
			// The level change reaches the server account as well as the client.
			Assert.Equal(7, Example.Account.User.characters[0].level);
			Assert.Contains(MainGameManager.GetClass().NetUserInfoMine.Inven.inven_equip, e => e.tid == 10002);
			Assert.DoesNotContain(log, l => l.StartsWith("Exception"));
		}
		finally { Application.isEditor = false; }
	}

	[Fact]
	public void AMalformedCheatIsRefusedAndOutsideTheEditorThereIsNoConsole()
	{
		Application.isEditor = true;
		try
		{
			OpenConsole();
			Cheat("Money", "lots");
			// "lots" is not a number: the popup refuses it and gold stays at 50,000.
			Assert.Equal("That request is not valid.", Object.FindObjectOfType<OKPopup>().lbl_msg.text);
			Assert.Equal(50000, MainGameManager.GetClass().GetMoney(E_MONEY_TYPE.GOLD));

			// The client's own check: a test account needs "name,first,last".
			List<string> log = LobbyTests.Log(() => Cheat("Create_Test_Account", "x1,2"));
			// "x1,2" has two fields, so no REQ_CREATE_TEST_USER line is logged.
			Assert.DoesNotContain(log, l => l.Contains("REQ_CREATE_TEST_USER"));
		}
		finally { Application.isEditor = false; }

		// Outside the editor a fresh Logo start has no CheatUI.
		Play.Start("Logo");
		EngineLoop.Frames(2);
		Assert.Null(Object.FindObjectOfType<CheatUI>());
	}

	[Fact]
	public void AClosedSessionGoesBackToTheTitleWhereTheNextLoginReachesTheLobby()
	{
		Application.isEditor = true;
		try
		{
			OpenConsole();
			// Closing the host's server makes the next cheat fail with the closed-connection
			// message.
			Example.Host.Server.Close();
			List<string> log = LobbyTests.Log(() =>
			{
				Cheat("Money", "500");
				// Its ok goes back to the title, where the server list and game start lead back to
				// the Lobby.
				Play.Click("btn_ok");
				TitleSceneUIManager title = ServerList();
				Play.Click("m_BtnExit");
				Play.Click("m_btnGameStart");
				Play.Until(() => MainGameManager.GetClass().m_nowSceneType == E_SCENE_TYPE.LOBBY, 300);
			});

			Assert.Contains(log, l => l.Contains("The connection to the server was closed."));
			// No "Loading table" line: the tables loaded before the close are not loaded again.
			Assert.DoesNotContain(log, l => l.StartsWith("Loading table"));
			Assert.DoesNotContain(log, l => l.StartsWith("Exception"));
		}
		finally { Application.isEditor = false; }
	}

	[Fact]
	public void TheViewersStartByNameAndTheirButtonsPlayTheBodiesMotions()
	{
		List<string> log = LobbyTests.Log(() =>
		{
			Play.Start("CharAniViewer");
			CharAniViewer chars = Object.FindObjectOfType<CharAniViewer>();
			// The character viewer starts on YUTIL; the named button switches to HEUKTIL, and
			// Base__1 plays attack_1.
			Play.Until(() => chars.m_charJob == E_CHAR_JOB_TYPE.YUTIL, 300);
			GUI.Press("패륵");
			EngineLoop.Frame();
			GUI.Press("Base__1");
			EngineLoop.Frames(3);
			Assert.Equal(E_CHAR_JOB_TYPE.HEUKTIL, chars.m_charJob);
			Assert.Equal("Base__1", chars.m_nowMotionStateInfo.name);
			Assert.True(chars.m_nowCharAniCtrl.m_animation.IsPlaying("attack_1"));

			Play.Start("MobAniViewer");
			MobAniViewer mobs = Object.FindObjectOfType<MobAniViewer>();
			Play.Until(() => GameDataManager.GetClass().m_bDownloadComplete, 300);
			EngineLoop.Frames(3);
			// Pressing monster_03(Clone) makes index 2 the selection; the "9" button sets the
			// camera's next distance to 9.
			GUI.Press("monster_03(Clone)");
			EngineLoop.Frame();
			GUI.Press("Skill_1");
			EngineLoop.Frame();
			GUI.Press("9");
			EngineLoop.Frame();
			Assert.Equal(2, mobs.m_nNowSelectMobIndex);
			Assert.Equal("Skill_1", mobs.m_nowMotionStateInfo.name);
			Assert.Equal(9f, mobs.m_cam.nextDistance);
		});
		Assert.DoesNotContain(log, l => l.StartsWith("Exception"));
	}

	[Fact]
	public void TheLotteryTesterRevealsTheCardsAndTheTestButtonGoesToItsBattle()
	{
		List<string> log = LobbyTests.Log(() =>
		{
			Play.Start("ShopLotteryUITester");
			Play.Until(() => GameDataManager.GetClass().m_bDownloadComplete, 300);
			EngineLoop.Frames(2);
			GUI.Press("Eleven");
			Play.Until(() => Object.FindObjectOfType<ShopElevenLotteryResult>() != null, 30);
			// 170 frames pass before btn_open is clicked; once btn_close appears, all 11 cards are
			// expected OPENED.
			EngineLoop.Frames(170);
			Play.Click("Lottery_Direction_Card_Eleven/btn_open");
			Play.Until(() => GameObject.Find("Lottery_Direction_Card_Eleven/btn_close") != null, 200);
			LotteryCardObject[] cards = Object.FindObjectOfType<ShopElevenLotteryResult>().GetComponentsInChildren<LotteryCardObject>();
			Assert.Equal(11, cards.Length);
			Assert.All(cards, c => Assert.Equal(LotteryCardObject.E_CARD_STATE.OPENED, c.State));
			Assert.Equal("Training Sword", GameObject.Find("card/lbl_itemname").GetComponent<UILabel>().text);

			Play.Start("TestGo");
			EngineLoop.Frame();
			Play.Click("TestGoBattle");
			// The click sets m_reqSceneType at once; no frame passes before it is read.
			Assert.Equal(E_SCENE_TYPE.EVENT_BATTLE_DEFENSE, MainGameManager.GetClass().m_reqSceneType);
		});
		Assert.DoesNotContain(log, l => l.StartsWith("Exception"));
	}

	[Fact]
	public void TheServerPickedAndTheGraphicsChosenAreThereAtTheNextStart()
	{
		// A fresh temp file per run, deleted in finally, keeps these prefs apart from other tests.
		string file = Path.Combine(Path.GetTempPath(), "TitleTests-" + System.Guid.NewGuid().ToString("N") + ".prefs");
		try
		{
			Play.Start("Logo");
			// Set after each Play.Start, before the title or options read or write settings.
			PlayerPrefs.file = file;
			LoggedOutOnTheNewServer();
			Play.Type("m_inputUserID", "player");
			Play.Click("m_btnLogin");
			Play.Until(() => MainGameManager.GetClass().m_nowSceneType == E_SCENE_TYPE.LOBBY, 300);
			Play.Click("btn_all_menu");
			Play.Click("btn_option");
			Play.Click("btn_high");
			// Save writes the server choice and the high graphics preset to the file that the
			// second start reads back.
			PlayerPrefs.Save();

			Play.Start("Logo");
			PlayerPrefs.file = file;
			TitleSceneUIManager title = ServerList();
			Play.Click("m_BtnExit");
			Assert.Equal("2 New", title.m_serverListUIBase.m_nowServerPopup.m_lblServerName.text);
			Assert.Equal(45, MainGameManager.GetClass().m_nineLocalUserInfo.m_grapicStateInfo.m_nFrameRate);
		}
		finally { File.Delete(file); }
	}
}
