/*
 * Drives the lobby end to end through the engine loop and checks the state of its singleton
 * managers after a login from Logo. Log swaps Debug.logger for a hook that records every line and
 * still forwards it to the previous logger, so each test can assert that nothing logged starts
 * with "Exception". DefensePopup walks the lobby's start popups (real-time PvP closed, then the
 * defense start popup) and returns the UI manager. The last two tests branch from that point: one
 * joins the defense and the other closes the popup.
 */
using System.Collections.Generic;
using the_nine_define;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

public class LobbyTests
{
	/// <summary>The engine's log while the action runs.</summary>
	public static List<string> Log(System.Action action)
	{
		// Lines are kept in the order they were logged; the list is returned only when the action
		// completes, because an exception passes out through the finally.
		List<string> lines = new List<string>();
		// The previous logger is saved so the hook can forward to it and the finally can restore
		// it even when the action throws.
		System.Action<string> was = Debug.logger;
		Debug.logger = l => { lines.Add(l); was(l); };
		try { action(); }
		finally { Debug.logger = was; }
		return lines;
	}

	[Fact]
	public void TheLobbyMakesTheAccountsCharacterWithItsEquipmentAndLeavesWithoutAnError()
	{
		// Sixty frames after the login give the lobby time to build the account's character,
		// equipment and treasure boxes before the assertions read them.
		List<string> log = Log(() => { LoginTests.Login(); EngineLoop.Frames(60); });

		Character me = LobbySceneManager.GetClass().m_char;
		Assert.NotNull(me.m_aniMotionCtrl);
		Assert.NotNull(me.m_aniMotionCtrl.m_animation);
		Assert.StartsWith("char_blade", me.name);
		Assert.StartsWith("armour_blade", me.m_objArmour.name);
		Assert.StartsWith("weapon_blade", me.m_objWeaponRight.name);
		// IDEL is the enum member as the code spells it.
		Assert.Equal(E_CHAR_MOTION_STATE.IDEL, me.m_nowCharMotionState);
		Assert.Equal(3, TreasureBoxManager.GetClass().m_listTreasureBox.Count);
		Assert.False(LobbySceneUIManager.GetClass().m_defenceUIController.gameObject.activeSelf);
		Assert.False(LobbyBaseController.GetClass().m_worldRankingPopup.gameObject.activeSelf);

		// Loading Title afterwards checks that tearing down the lobby also logs no exception; its
		// lines join the login's lines for the one check below.
		log.AddRange(Log(() => { SceneManager.LoadScene("Title"); EngineLoop.Frames(10); }));
		Assert.DoesNotContain(log, l => l.StartsWith("Exception"));
	}

	[Fact]
	public void TheTopBarShowsTheAccountsMoneyAndEachMenuScreenOpensWithItsTitleAndGoesBack()
	{
		LoginTests.Login();
		EngineLoop.Frames(30);
		LobbySceneUIManager lobby = LobbySceneUIManager.GetClass();
		Assert.Equal("50,000", lobby.m_baseTopbarController.lbl_gold.text);
		Assert.Equal(10, MainGameManager.GetClass().GetTicketCount(E_TICKET_TYPE.STAGE));

		List<string> log = Log(() =>
		{
			// Each listed menu type is opened from the all-menu popup by its button "btn_menu_"
			// plus the enum name (STONESMASH gives btn_menu_STONESMASH), its sub-top-bar title
			// must equal the enum's non-empty text, and back must return the lobby to BASE before
			// the next type.
			foreach (E_LOBBY_UI_SUB_TYPE type in lobby.m_lobbyAllMenuPopup.m_menuTypes)
			{
				Play.Click("btn_all_menu");
				Play.Click("btn_menu_" + type);
				EngineLoop.Frames(5);
				Assert.Equal(type, lobby.m_nowSelectUISubType);
				Assert.Equal(GameDataManager.GetClass().GetEnumText(type), lobby.m_lobbySubTobBarController.lbl_title.text);
				Assert.NotEqual("", lobby.m_lobbySubTobBarController.lbl_title.text);
				Play.Click("btn_back");
				EngineLoop.Frames(5);
				Assert.Equal(E_LOBBY_UI_SUB_TYPE.BASE, lobby.m_nowSelectUISubType);
			}
		});
		Assert.DoesNotContain(log, l => l.StartsWith("Exception"));
	}

	/// <summary>The login with the defense and stone smash open to the character, through the start
	/// popups (attendance, banner, real-time PvP) to the defense popup of step 6.</summary>
	static LobbySceneUIManager DefensePopup()
	{
		ContentTests.Town();
		// The OR sets both content flags in open_contents and keeps the bits already set, so the
		// defense and stone smash popups are included in the start sequence.
		MainGameManager.GetClass().GetSelectedCharacter().open_contents |= (int)(E_CONTENT_TYPE.DEFENSE_STAGE | E_CONTENT_TYPE.STONE_SMASH);
		LobbySceneUIManager lobby = LobbySceneUIManager.GetClass();
		// The real-time PvP popup comes before the defense popup, so it must be waited for and
		// closed first; each wait is bounded by the frame count given.
		Play.Until(() => lobby.m_realTimePvpePopup.gameObject.activeSelf, 30);
		Play.Click("RealTimePvpPopup/m_btnClose");
		Play.Until(() => GameObject.Find("DefenceStagePopup/obj_startPopup") != null, 30);
		// One more frame after the start popup appears, so its buttons can be clicked.
		EngineLoop.Frame();
		return lobby;
	}

	[Fact]
	public void TheOpenDefensesStartPopupJoinsTheDefenseAndTheDaysWorldRaidNoticeFadesInAndOut()
	{
		List<string> log = Log(() =>
		{
			LobbySceneUIManager lobby = DefensePopup();
			Assert.False(lobby.m_defenceUIController.obj_continuousPopup.activeSelf);
			Play.Click("obj_startPopup/btn_join");
			EngineLoop.Frames(5);
			Assert.Equal(E_LOBBY_UI_SUB_TYPE.DEFENSE_STAGE, lobby.m_nowSelectUISubType);
			// The world raid notice is shown after joining exactly when InContentsTime reports
			// WORLDBOSS open, so the assertion holds on any day.
			Assert.Equal(GameDataManager.GetClass().InContentsTime(E_CONTENT_TYPE.WORLDBOSS), lobby.m_worldRaidPopup.gameObject.activeSelf);

			// The alarm flag is cleared and Show is called directly; 25 frames later the notice's
			// alpha must be mid-fade (0.1 to 0.9), then it must hide itself within 1000 frames.
			MainGameManager.GetClass().m_nConfirmWorldRaidAlarm = false;
			lobby.m_worldRaidPopup.Show();
			EngineLoop.Frames(25);
			Assert.InRange(lobby.m_worldRaidPopup.spr_popup.alpha, 0.1f, 0.9f);
			Play.Until(() => !lobby.m_worldRaidPopup.gameObject.activeSelf, 1000);
		});
		Assert.DoesNotContain(log, l => l.StartsWith("Exception"));

		// Each day the world raid opens has its stage, whose boss the notice names.
		Assert.NotEqual("", GameDataManager.GetClass().GetText(42001));
		// Each WORLDBOSS day row leads through its day type to a world raid stage, and then
		// through nBossMonsterTid to a monster whose name must not be empty.
		foreach (DTContentsDayInfo day in GameDataManager.GetClass().m_listDTContentsDayInfo.FindAll(d => d.m_contentsType == E_CONTENT_TYPE.WORLDBOSS))
			Assert.NotEqual("", GameDataManager.GetClass().GetDTMonsterInfo(GameDataManager.GetClass().GetDTWorldRaidStageInfo(day.m_dayType).nBossMonsterTid).GetName());
	}

	[Fact]
	public void TheDefensePopupClosedTheStoneSmashAlarmRemindsOfItThenTheStartPopupsEnd()
	{
		List<string> log = Log(() =>
		{
			LobbySceneUIManager lobby = DefensePopup();
			Play.Click("obj_startPopup/btn_close");
			EngineLoop.Frame();
			// Closing the defense start popup brings up the stone smash alarm next; hiding the
			// alarm ends the start popups, with the defense popup also closed.
			Assert.True(lobby.m_stoneSmashAlarmPopup.gameObject.activeSelf);
			Assert.Equal("Stone Smash", GameObject.Find("StoneSmashAlarmPopup/lbl_title").GetComponent<UILabel>().text);
			Assert.NotEqual("", GameObject.Find("StoneSmashAlarmPopup/lbl_text").GetComponent<UILabel>().text);
			Play.Click("btn_hide");
			EngineLoop.Frame();
			Assert.False(lobby.m_stoneSmashAlarmPopup.gameObject.activeSelf);
			Assert.False(lobby.m_defenceUIController.obj_startPopup.activeSelf);
		});
		Assert.DoesNotContain(log, l => l.StartsWith("Exception"));
	}
}
