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
		List<string> lines = new List<string>();
		System.Action<string> was = Debug.logger;
		Debug.logger = l => { lines.Add(l); was(l); };
		try { action(); }
		finally { Debug.logger = was; }
		return lines;
	}

	[Fact]
	public void TheLobbyMakesTheAccountsCharacterWithItsEquipmentAndLeavesWithoutAnError()
	{
		List<string> log = Log(() => { LoginTests.Login(); EngineLoop.Frames(60); });

		Character me = LobbySceneManager.GetClass().m_char;
		Assert.NotNull(me.m_aniMotionCtrl);
		Assert.NotNull(me.m_aniMotionCtrl.m_animation);
		Assert.StartsWith("char_blade", me.name);
		Assert.StartsWith("armour_blade", me.m_objArmour.name);
		Assert.StartsWith("weapon_blade", me.m_objWeaponRight.name);
		Assert.Equal(E_CHAR_MOTION_STATE.IDEL, me.m_nowCharMotionState);
		Assert.Equal(3, TreasureBoxManager.GetClass().m_listTreasureBox.Count);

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
}
