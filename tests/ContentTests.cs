/*
 * Drives the lobby the way a player does: each Fact taps named objects through Play.Click, lets
 * EngineLoop run frames, then asserts on labels, the selected screen and the account that
 * MainGameManager holds. Town, or StartPopups after a login, must run first, because the
 * attendance popups and banners cover the lobby at each entry. Open reaches a screen through the
 * all-menu. Most tests run inside LobbyTests.Log and then require that no logged line starts with
 * "Exception", so an error thrown in game code fails the test even when every assert held. Money
 * and inventory counts are read before an action and compared after it.
 */
using System;
using System.Collections.Generic;
using the_nine_define;
using the_nine_messages_game_account;
using UnityEngine;
using Xunit;

/// <summary>The Lobby's content: quests and NPCs, events and attendance, the shops.</summary>
public class ContentTests
{
	/// <summary>
	/// UI and Game call GetClass on each access rather than storing the result.
	/// </summary>
	static LobbySceneUIManager UI { get { return LobbySceneUIManager.GetClass(); } }
	static MainGameManager Game { get { return MainGameManager.GetClass(); } }

	/// <summary>Logs in and taps through the start: the three attendance popups, then the banners.</summary>
	internal static void Town()
	{
		LoginTests.Login();
		StartPopups();
	}

	/// <summary>Taps through the town's start popups (shown at each entry until the sequence is
	/// completed): the three attendance popups, then the banners.</summary>
	internal static void StartPopups()
	{
		// The monthly attendance popup opens the start sequence; the bound of 600 leaves room for
		// the lobby to load after login.
		Play.Until(() => UI.m_eventPopupforAttendMonth.gameObject.activeSelf, 600);
		for (int i = 0; i < 3; i++)
		{
			// One tap per attendance popup. The frames after each tap let the next popup appear
			// before it is tapped.
			Play.Click("btn_screen");
			EngineLoop.Frames(10);
		}
		// The banner comes only after the attendance popups, and closing it ends the sequence.
		Play.Until(() => GameObject.Find("BannerUI") != null, 30);
		Play.Click("BannerUI/btn_close");
		EngineLoop.Frames(5);
	}

	/// <summary>
	/// Opening a screen needs the lobby to be showing. The menu button's name is built from the
	/// enum value, so SHOP gives "btn_menu_SHOP". The wait ends once the lobby reports that screen
	/// as selected.
	/// </summary>
	static void Open(E_LOBBY_UI_SUB_TYPE screen)
	{
		Play.Click("btn_all_menu");
		Play.Click("btn_menu_" + screen);
		Play.Until(() => UI.m_nowSelectUISubType == screen, 10);
		EngineLoop.Frames(1);
	}

	/// <summary>A click, then a frame, as the example runs each command.</summary>
	static void Click(string name, int n = 0)
	{
		// n chooses which of several objects sharing the name is tapped.
		Play.Click(name, n);
		EngineLoop.Frame();
	}

	/// <summary>
	/// row picks the btn_buy of one shop row, and btn_yes confirms the purchase. Nothing here waits
	/// for the reply, so callers poll for its effect.
	/// </summary>
	static void Buy(int row)
	{
		Click("btn_buy", row);
		Click("btn_yes");
	}

	/// <summary>
	/// If nothing is found at path, this throws, and the test fails at that step.
	/// </summary>
	static string Text(string path)
	{
		return GameObject.Find(path).GetComponent<UILabel>().text;
	}

	[Fact]
	public void TheStageNpcGivesAMissionWhoseRewardIsTakenInItsTalkThenTheGuideLeadsToTheNextOne()
	{
		// The whole journey runs inside LobbyTests.Log so its lines are collected for the check at
		// the end.
		List<string> log = LobbyTests.Log(() =>
		{
			Town();
			// NPC 80001's talk lists its content button and its first mission.
			Click("npc_80001");
			Play.Until(() => UI.m_npcText.gameObject.activeSelf, 600);
			Assert.Equal("Captain Roan", Text("PopupNPCText/lbl_name"));
			Assert.Equal("Go to battle", Text("btn_contents/lbl_name"));
			Assert.Equal("Get a piece of equipment", Text("btn_quest_1/lbl_name"));

			// The mission talk's OK sends the player to the shop, where the mission's piece of
			// equipment can be bought.
			Click("btn_quest_1");
			Assert.StartsWith("Gear up", Text("MissionQuestTalkPopup/lbl_talk"));
			Click("MissionQuestTalkPopup/btn_ok");
			Assert.Equal(E_LOBBY_UI_SUB_TYPE.SHOP, UI.m_nowSelectUISubType);
			Click("tab_gear");
			// Items of tid 10001 are counted before the buy, so the wait below detects the new one
			// however many were already held.
			int swords = Game.NetUserInfoMine.Inven.inven_equip.FindAll(e => e.tid == 10001).Count;
			Buy(1);
			Play.Until(() => Game.NetUserInfoMine.Inven.inven_equip.FindAll(e => e.tid == 10001).Count > swords, 30);
			Click("btn_back");

			int gold = Game.GetMoney(E_MONEY_TYPE.GOLD);
			Click("npc_80001");
			Play.Until(() => UI.m_missionQuestTalkPopup.gameObject.activeSelf, 600);
			Assert.StartsWith("Well equipped", Text("MissionQuestTalkPopup/lbl_talk"));
			// A double tap: the second completion is refused.
			Play.Click("MissionQuestTalkPopup/btn_ok");
			Click("MissionQuestTalkPopup/btn_ok");
			// Gold must rise by exactly 1000, once, even though btn_ok was tapped twice. The
			// "Already taken." popup shows that the second completion was refused.
			Play.Until(() => Game.GetMoney(E_MONEY_TYPE.GOLD) == gold + 1000, 30);
			EngineLoop.Frames(5);
			Assert.Equal("Already taken.", Text("OKPopup(Clone)/lbl_msg"));
			Click("OKPopup(Clone)/btn_ok");
			// The top bar must show the new total in the same comma format.
			Assert.Equal(UtilityEx.SetCountComma(gold + 1000), UI.m_baseTopbarController.lbl_gold.text);
			// Finishing the mission puts 70102, the next mission of the line, in the sequence
			// list.
			Assert.Contains(Game.GetQuestManager().GetUserQuestList(E_QUEST_TYPE.SEQUENCE), q => q.nTid == 70102);

			Open(E_LOBBY_UI_SUB_TYPE.QUEST_INFO);
			Assert.NotNull(GameObject.Find("quest_list_ui/quest_list/panel"));
			Click("tab_achievement");
			Click("btn_get_all");
			// Get-all on the achievement tab adds 500 more gold, so the total reaches gold + 1500,
			// and the popup message ends with "x500".
			Play.Until(() => Game.GetMoney(E_MONEY_TYPE.GOLD) == gold + 1500, 30);
			Assert.EndsWith("x500", Text("OKPopup(Clone)/lbl_msg"));
			Click("btn_ok");
			Click("btn_back");

			// The quest navigation's go button leads to the SINSU_BATTLE screen.
			Click("QuestNavigationUI/content/btn_go");
			Assert.Equal(E_LOBBY_UI_SUB_TYPE.SINSU_BATTLE, UI.m_nowSelectUISubType);

			Click("btn_back");
			Click("npc_80001");
			Play.Until(() => UI.m_npcText.gameObject.activeSelf, 600);
			// The NPC's content button opens stage select.
			Click("btn_contents");
			Assert.Equal(E_LOBBY_UI_SUB_TYPE.STAGE_SELECT, UI.m_nowSelectUISubType);
		});
		// Any logged line starting with "Exception" fails the test.
		Assert.DoesNotContain(log, l => l.StartsWith("Exception"));
	}

	[Fact]
	public void AClearedScenarioQuestsRewardIsTakenOnTheScenarioTabTheLobbyOpens()
	{
		List<string> log = LobbyTests.Log(() =>
		{
			Town();
			// Gold and the equipment count are taken before both stages, for the reward checks
			// below.
			int gold = Game.GetMoney(E_MONEY_TYPE.GOLD);
			int equips = Game.NetUserInfoMine.Inven.inven_equip.Count;
			foreach (int stage in new[] { 0, 1 })
			{
				BattleTests.OpenStage(stage);
				BattleTests.StartStage();
				Play.Click("btn_auto_on");
				// Auto battle runs until the quest talk appears mid-stage, which needs the long
				// bound of 3000. btn_next then lets the stage reach its clear popup.
				Play.Until(() => GameObject.Find("QuestTalk") != null, 3000);
				Play.Click("btn_next");
				Play.Until(() => GameObject.Find("PopupStageClear/Panel") != null, 300);
				BattleTests.BackToTown("btn_ok");

				// The lobby opens the scenario tab after its start popups, if it shows them.
				Play.Until(() => GameObject.Find("quest_list_ui") != null || UI.m_eventPopupforAttendMonth.gameObject.activeSelf, 600);
				// If the attendance popup came up first, tapping through it is what lets the
				// scenario tab open.
				if (GameObject.Find("quest_list_ui") == null)
					StartPopups();
				Play.Until(() => GameObject.Find("quest_list_ui") != null, 300);
				// Each cleared stage leaves a reward waiting, so the lobby's quest mark is on
				// after each return.
				Assert.True(LobbyBaseController.GetClass().obj_questNotiMark.activeSelf);
				// After stage 0 the test leaves the tab so the next stage can be opened. After
				// stage 1 it stays on the tab to take the rewards.
				if (stage == 0)
					Click("btn_back");
			}

			// Both rewards wait; the first quest's reply gives the second again, which keeps its clear.
			Click("btn_get_reward", 1);
			EngineLoop.Frames(5);
			Click("btn_get_reward", 1);
			EngineLoop.Frames(5);

			// Together the two rewards give 500 gold and one piece of equipment, and they complete
			// quest 70002.
			Assert.Equal(gold + 500, Game.GetMoney(E_MONEY_TYPE.GOLD));
			Assert.Equal(equips + 1, Game.NetUserInfoMine.Inven.inven_equip.Count);
			Assert.True(Game.GetQuestManager().IsCompleteQuest(70002));

			// 70002's equipment makes mission 70101 (listed on this tab) and achievement 70201 ready;
			// each reward taken redraws the tab's mark and the lobby's.
			GameObject[] marks = UI.FindLobbySubUIObject<QuestUIController>().m_tabNewMarks;
			// marks[0] belongs to this tab; marks[1] is checked after switching to the achievement
			// tab.
			Assert.True(marks[0].activeSelf);
			// Taking the ready mission's reward on row 4 clears this tab's mark.
			Click("btn_get_reward", 4);
			EngineLoop.Frames(5);
			Assert.False(marks[0].activeSelf);
			Click("tab_achievement");
			Click("btn_get_reward", 1);
			EngineLoop.Frames(5);
			Assert.False(marks[1].activeSelf);
			// With both rewards taken, nothing waits and the lobby's quest mark is off.
			Assert.False(LobbyBaseController.GetClass().obj_questNotiMark.activeSelf);
		});
		Assert.DoesNotContain(log, l => l.StartsWith("Exception"));
	}

	[Fact]
	public void TheAttendancePopupsShowTheirDaysAndTakeTodaysRewardThenTheEventScreenReopensThem()
	{
		List<string> log = LobbyTests.Log(() =>
		{
			// Login only, without Town, because the start popups are what this test examines.
			LoginTests.Login();
			Play.Until(() => UI.m_eventPopupforAttendMonth.gameObject.activeSelf, 400);
			NGUIScrollList days = UI.m_eventPopupforAttendMonth.m_dayList;
			// The month list holds exactly ten days: item 9 exists and item 10 does not.
			Assert.NotNull(days.GetItem(9));
			Assert.Null(days.GetItem(10));
			// Commas are stripped before parsing, so a label of "1,000" reads as 1000.
			Assert.Equal(1000, int.Parse(days.GetItem(0).transform.Find("item_slot").GetComponent<CItemSlot>().m_labelCount.text.Replace(",", "")));
			// Days 1 to 4 carry the attend mark and day 5 does not.
			Assert.True(days.GetItem(3).transform.Find("attend_mark").gameObject.activeSelf);
			Assert.False(days.GetItem(4).transform.Find("attend_mark").gameObject.activeSelf);
			Click("btn_screen");
			// The week popup is up once its seventh day exists.
			Play.Until(() => UI.m_eventPopupforAttendWeek.m_dayList.GetItem(6) != null, 10);
			Click("btn_screen");
			Click("btn_screen");
			// The wait ends when the week event has no reward left to receive.
			Play.Until(() => !Singleton<NineEventManager>.Instance.GetUserEvent("event-attend-week").ExistEnableReceiveRewardConditions(), 30);

			Play.Until(() => GameObject.Find("BannerUI") != null, 30);
			// There are two banner pages. The second is the attendance banner, and its go button
			// opens the event screen.
			Assert.Equal("1/2", Text("BannerUI/lbl_page"));
			Click("BannerUI/btn_next");
			Assert.Equal("Log in every day for rewards", Text("BannerUI/lbl_desc"));
			Click("BannerUI/btn_go");
			Assert.Equal(E_LOBBY_UI_SUB_TYPE.EVENT, UI.m_nowSelectUISubType);
			Assert.True(GameObject.Find("EventUI/event_reward_mark") != null);

			// btn_attend reopens the month popup, this time without today's stamp.
			Click("btn_attend");
			Assert.True(UI.m_eventPopupforAttendMonth.gameObject.activeSelf);
			Assert.False(UI.m_eventPopupforAttendMonth.m_objTodayStamp.activeSelf);
		});
		Assert.DoesNotContain(log, l => l.StartsWith("Exception"));
	}

	[Fact]
	public void TheShopSellsForGameMoneyAndDrawsLotteryCardsThePackageShopShowsItsPackagesAndACashBuyGrantsNothing()
	{
		List<string> log = LobbyTests.Log(() =>
		{
			Town();
			Open(E_LOBBY_UI_SUB_TYPE.SHOP);
			// The shop's first row is the keys.
			Assert.Equal("Keys", Text("ShopItem(Clone)/lbl_name"));
			Click("btn_event");
			// The event info popup lists at least three items.
			Assert.NotNull(GameObject.Find("PaymentEventItemInfoPopup/item_list").GetComponent<NGUIScrollList>().GetItem(2));
			Click("PaymentEventItemInfoPopup/btn_close");

			Click("tab_etc");
			// Crystals are E_MONEY_TYPE.MONEY. The single draw costs 30. The total spent after
			// both draws is 300, so the eleven-card draw costs 270.
			int crystals = Game.GetMoney(E_MONEY_TYPE.MONEY);
			Buy(2);
			Play.Until(() => GameObject.Find("Lottery_Direction_Card_One/btn_open") != null, 30);
			Assert.Equal(crystals - 30, Game.GetMoney(E_MONEY_TYPE.MONEY));
			Click("Lottery_Direction_Card_One/btn_open");
			Play.Until(() => GameObject.Find("Lottery_Direction_Card_One/btn_close") != null, 120);
			Assert.Equal("Training Sword", Text("one_card_open/card/lbl_itemname"));
			Click("Lottery_Direction_Card_One/btn_close");

			Buy(3);
			Play.Until(() => GameObject.Find("Lottery_Direction_Card_Eleven/btn_open") != null, 30);
			Click("Lottery_Direction_Card_Eleven/btn_open");
			Play.Until(() => GameObject.Find("Lottery_Direction_Card_Eleven/btn_close") != null, 300);
			Assert.Equal("Tempered Sword", Text("card_4/card/lbl_itemname"));
			Click("Lottery_Direction_Card_Eleven/btn_close");
			Assert.Equal(crystals - 300, Game.GetMoney(E_MONEY_TYPE.MONEY));
			// The single draw and the eleven-card draw together leave 12 equipment items whose
			// uids start with "content-".
			Assert.Equal(12, Game.NetUserInfoMine.Inven.inven_equip.FindAll(e => e.uid.StartsWith("content-")).Count);

			Click("btn_back");
			Open(E_LOBBY_UI_SUB_TYPE.PACKAGE_SHOP);
			Play.Until(() => GameObject.Find("PackageShopItem(Clone)/lbl_package_name") != null, 10);
			Assert.Equal("Starter Package", Text("PackageShopItem(Clone)/lbl_package_name"));
			// The diamond tab shows a level package. Its get-reward popup lists one row per level,
			// and row 2 is Lv. 10.
			Click("tab_diamond");
			EngineLoop.Frames(2);
			Assert.Equal("Paid at once; level rewards arrive by mail.", Text("PackageShopItem(Clone)/lbl_notice"));
			Click("btn_get_reward");
			NGUIScrollList rows = GameObject.Find("LevelupPackagePopup/item_list").GetComponent<NGUIScrollList>();
			Assert.Equal("Lv. 10", rows.GetItem(2).transform.Find("lbl_level").GetComponent<UILabel>().text);
			Click("LevelupPackagePopupPiece(Clone)/btn_get_reward");
			// The wait ends when the first condition of goods 61003 is marked received.
			Play.Until(() => Singleton<MarketManager>.Instance.GetMarketGoods(61003).market_condition[0].receive_reward, 120);
			Click("LevelupPackagePopup/btn_close");

			Click("tab_package");
			EngineLoop.Frames(2);
			int gems = Game.GetMoney(E_MONEY_TYPE.MONEY);
			// A cash buy on the package tab. Afterwards the market has no goods 61001 and the
			// crystals are unchanged.
			Click("btn_buy", 1);
			EngineLoop.Frames(10);
			Assert.Null(Singleton<MarketManager>.Instance.GetMarketGoods(61001));
			Assert.Equal(gems, Game.GetMoney(E_MONEY_TYPE.MONEY));
		});
		Assert.DoesNotContain(log, l => l.StartsWith("Exception"));
		// The log must record that item 1001's purchase was not paid.
		Assert.Contains("Gamebase: purchase of item 1001 not paid", log);
	}

	[Fact]
	public void ABuyShortOfMoneyIsRefusedWithoutARequestAndOffersThePackages()
	{
		// Setup runs outside Log, so only the buy attempt's lines are checked.
		Town();
		Open(E_LOBBY_UI_SUB_TYPE.SHOP);
		Click("tab_etc");
		// 30 crystals pay for a single draw but fall short of the eleven-card draw's 270 on row 3.
		Game.UpdateMoney(new PbufMoney { type = E_MONEY_TYPE.MONEY, count = 30 });

		List<string> log = LobbyTests.Log(() =>
		{
			Click("btn_buy", 3);
			Assert.Equal("Not enough money. Visit the package shop?", Text("YesNoPopup(Clone)/lbl_msg"));
			Click("btn_yes");
			EngineLoop.Frames(5);
		});
		// No ReqBuyShopItems line means the refusal came before any request was sent.
		Assert.DoesNotContain(log, l => l.Contains("ReqBuyShopItems"));
		// Answering yes opens the buy popup, and the crystals stay at 30.
		Assert.NotNull(GameObject.Find("ItemBuyPopup(Clone)/btn_close"));
		Assert.Equal(30, Game.GetMoney(E_MONEY_TYPE.MONEY));
	}

	[Fact]
	public void AfterLoginEachNpcHasTheFirstUnfinishedMissionOfItsLineAndAFinishedOneIsNotOfferedAgain()
	{
		// Only quest manager state is read here, so no start popups are tapped.
		LoginTests.Login();
		QuestManager quests = Game.GetQuestManager();
		// After login the sequence list holds one mission per line, in this order.
		Assert.Equal(new[] { 70101, 70111, 70010, 70011 }, quests.GetUserQuestList(E_QUEST_TYPE.SEQUENCE).ConvertAll(q => q.nTid));
		// NPC 80001 offers exactly one mission in progress.
		Assert.Single(quests.GetProgressMissionQuestFromNPC(80001));

		// 70101 is marked complete and the count is cleared before the list is requested again.
		// The new list drops 70101 and appends 70102 at the end.
		quests.SetQuestState(E_QUEST_TYPE.SEQUENCE, 70101, E_QUEST_STATE.COMPLETE);
		quests.ClearQuestCount(E_QUEST_TYPE.SEQUENCE);
		quests.RequestMissionQuestList();
		Assert.Equal(new[] { 70111, 70010, 70011, 70102 }, quests.GetUserQuestList(E_QUEST_TYPE.SEQUENCE).ConvertAll(q => q.nTid));
	}

	[Fact]
	public void ATownTreasureBoxOpensForItsKeysWithItsRewardInTheAccountAndOneShortOfKeysIsRefused()
	{
		List<string> log = LobbyTests.Log(() =>
		{
			Town();
			int gold = Game.GetMoney(E_MONEY_TYPE.GOLD);
			// Index 2 picks the third of the objects named treasure_box.
			Click("treasure_box", 2);
			Play.Until(() => UI.m_treasureBoxGetPopup.gameObject.activeSelf, 500);
			EngineLoop.Frame();
			Click("m_btnUseKey");
			Play.Until(() => UI.m_treasureBoxResultPopup.gameObject.activeSelf, 300);
			// Opening the box leaves one key, adds 30000 gold shown in the top bar, and leaves two
			// boxes in the town info.
			Assert.Equal(1, Game.GetMoney(E_MONEY_TYPE.KEY));
			Assert.Equal(gold + 30000, Game.GetMoney(E_MONEY_TYPE.GOLD));
			Assert.Equal(UtilityEx.SetCountComma(gold + 30000), UI.m_baseTopbarController.lbl_gold.text);
			Assert.Equal(2, Game.m_townInfo.treasure_boxes.Count);
			Click("m_btnOk");

			Click("treasure_box", 3);
			Play.Until(() => UI.m_treasureBoxGetPopup.gameObject.activeSelf, 500);
			// With the keys short, the popup shows no use-key button.
			Assert.Null(GameObject.Find("m_btnUseKey"));
			// ACK serves as "no reply yet". The wait below ends when the callback stores the
			// server's result.
			the_nine_messages_result.E_PROTO_RESULT result = the_nine_messages_result.E_PROTO_RESULT.ACK;
			// The open request is sent straight to the network manager, skipping the UI, to see
			// the server refuse it.
			Singleton<IFunNetworkManager>.Instance.SendOpenTreasureBox(1, 2, 98103, r => result = ((the_nine_messages_game_town.ResOpenTreasureBox)r.m_objRecv).result);
			Play.Until(() => result != the_nine_messages_result.E_PROTO_RESULT.ACK, 30);
			Assert.Equal(the_nine_messages_result.E_PROTO_RESULT.E_PROTO_INVALID_STATE, result);
			// The refused open takes no key.
			Assert.Equal(1, Game.GetMoney(E_MONEY_TYPE.KEY));
		});
		Assert.DoesNotContain(log, l => l.StartsWith("Exception"));
	}
}
