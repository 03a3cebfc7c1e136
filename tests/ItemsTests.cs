/*
 * Drives the equipment, jewel and consumable screens with simulated clicks under xUnit, then
 * checks the account's inventory, its gold and the labels shown. Most tests log in and open a
 * screen through Open. They then alternate Click, which clicks and runs engine frames so the reply
 * can land, with assertions against the account inventory reached through MainGameManager. Several
 * tests wrap their steps in LobbyTests.Log and afterwards check the captured lines for exceptions,
 * notices or the outgoing request. Steps inside one test depend on their order, because each sale,
 * grade-up or compose removes items that later rows and assertions count on.
 */
using System.Collections.Generic;
using the_nine_define;
using the_nine_messages_game;
using the_nine_messages_game_item;
using UnityEngine;
using Xunit;

public class ItemsTests
{
	/// <summary>
	/// Read afresh on every use, so each assertion sees the inventory as it stands after the latest
	/// reply, not as a snapshot.
	/// </summary>
	static PbufAccountInven Inven { get { return MainGameManager.GetClass().NetUserInfoMine.Inven; } }

	/// <summary>
	/// Assert.Null on the result is how the tests confirm that an item was sold or consumed.
	/// </summary>
	static PbufEquipItem Equip(string uid) { return Inven.FindEquipItemFromAllItemList(uid); }

	static string Worn(E_EQUIP_TYPE type)
	{
		// The selected character's equip map is keyed by the slot type cast to int.
		MapEquipEntry entry = MainGameManager.GetClass().GetSelectedCharacter().map_equip_item.Find(e => e.key == (int)type);
		// A slot with no entry reads as "", which is what the unequip step expects.
		return entry != null ? entry.value : "";
	}

	/// <summary>A click as the player gives it, then frames for the reply.</summary>
	static void Click(string name, int n = 0, int frames = 5)
	{
		Play.Click(name, n);
		// The default of 5 frames suits local UI changes; callers pass 20, 30 or 120 frames where
		// a request and its reply, or a result popup, must finish before the next assertion.
		EngineLoop.Frames(frames);
	}

	/// <summary>Logs in and opens a screen from the all-menu.</summary>
	static void Open(string screen)
	{
		LoginTests.Login();
		// The 30 frames let the lobby settle after login before the menu button is looked up.
		EngineLoop.Frames(30);
		Click("btn_all_menu");
		Click("btn_menu_" + screen, 0, 20);
	}

	/// <summary>The list's n-th row (from 1) opens its item's info popup.</summary>
	static PbufEquipItem Row(int n)
	{
		// n picks which clone of the slot prefab is clicked, counted from 1.
		Click("inven_slot(Clone)", n);
		// Reads the item bound to the info popup that the click opened.
		return InvenBaseController.GetClass().m_itemInfoPopup.m_equipItem;
	}

	[Fact]
	public void J5_TheEquipmentScreenEquipsSellsComposesGradesUpAndSetsAJewel()
	{
		// Log runs the body and returns the lines captured while it ran; they are checked once all
		// steps are done.
		List<string> log = LobbyTests.Log(() =>
		{
			Open("INVEN");

			// The weapon list: the magic weapon first, then the level 10 ones, then the worn one.
			Assert.Equal("6", Row(1).uid);
			Click("btn_equip", 0, 20);
			Assert.Equal("6", Worn(E_EQUIP_TYPE.WEAPON));
			// The weapon worn before the swap now reports equipped as 0.
			Assert.Equal(0, Equip("1").equipped);

			// The worn weapon's slot opens its info popup, and the unequip button acts from that
			// popup.
			Click("equip_slot_1");
			Click("btn_unequip", 0, 20);
			Assert.Equal("", Worn(E_EQUIP_TYPE.WEAPON));

			Click("btn_auto_equip");
			// The confirm dialog's value is read before confirming. It is then compared with the
			// combat power computed after auto-equip, formatted with commas.
			string after = GameObject.Find("lbl_title_value1").GetComponent<UILabel>().text;
			Click("AutoEquipConfirm/btn_equip", 0, 30);
			Assert.Equal("6", Worn(E_EQUIP_TYPE.WEAPON));
			Assert.Equal(after, UtilityEx.SetCountComma(InvenBaseController.GetClass().m_equipCtrl.GetCharacterCombatPower()));

			// Sell the spare armour (after another job's level 10 one and the worn one), then the
			// two wings of other jobs at once.
			int gold = MainGameManager.GetClass().GetMoney(E_MONEY_TYPE.GOLD);
			Click("tab_armor");
			Assert.Equal("7", Row(3).uid);
			Click("btn_sell");
			Click("btn_sell_ok", 0, 20);
			Assert.Null(Equip("7"));
			Click("btn_batch_sell");
			Click("panel_grade/btn_0", 0, 2);
			Click("panel_parts/btn_3", 0, 2);
			Click("EquipItemBatchSellPopup/btn_sell");
			Click("btn_yes", 0, 20);
			Assert.Null(Equip("8"));
			Assert.Null(Equip("9"));
			// Gold was read before item 7 was sold, so the 300 covers item 7 and the two wings
			// together.
			Assert.Equal(gold + 300, MainGameManager.GetClass().GetMoney(E_MONEY_TYPE.GOLD));

			// Grade up a level 10 weapon: the stone and gold go, the magic weapon comes.
			Click("tab_weapon");
			Assert.Equal("3", Row(2).uid);
			Click("btn_upgrade");
			// 120 frames allow for the request and the result popup before the inventory is
			// checked.
			Click("btn_Gradeup", 0, 120);
			Assert.Null(Equip("3"));
			Assert.Equal(0, Inven.GetConsumeItemCount(20101));
			// Kept so that the same result popup can be checked again after the compose step.
			ItemReinforceResultPopup result = InvenBaseController.GetClass().m_resultPopup;
			Assert.True(result.gameObject.activeSelf);
			Assert.Equal(10301, Equip("100").tid);
			Click("common/btn_close");

			// The other level 10 weapon: no stone left, no request goes.
			Assert.Equal("5", Row(3).uid);
			Click("btn_upgrade");
			// With the stone spent on item 3, the click sends no request, so item 5 is still held.
			Click("btn_Gradeup", 0, 20);
			Assert.NotNull(Equip("5"));
			Click("InvenItemGradeupPopup/btn_exit");

			// Compose it with the level 10 armour of another job: the two go for a magic weapon.
			Assert.Equal("5", Row(3).uid);
			Click("btn_compose");
			// Item 3 is already gone, so the first offered source is item 4, which the assertion
			// below expects to vanish.
			Click("ComposeSourceSelectControl/slot_0");
			Click("InvenItemComposePopup/btn_compose");
			Click("btn_yes", 0, 120);
			Assert.Null(Equip("5"));
			Assert.Null(Equip("4"));
			Assert.Equal(10301, Equip("101").tid);
			Assert.True(result.gameObject.activeSelf);
			Click("common/btn_close");

			// A jewel into the worn weapon's first socket.
			Click("equip_slot_1");
			Click("btn_jewel");
			Click("base/panel_source_select/slot_0");
			Click("JewelItemInfoPopup_right/btn_action", 0, 30);
			// Socket key 0 is the first socket, and its value holds the jewel's uid.
			Assert.Equal("j1", Equip("6").map_jewel_socket.Find(s => s.key == 0).value);
		});
		// Any exception logged at any step fails the test, even if every assertion passed.
		Assert.DoesNotContain(log, l => l.StartsWith("Exception"));
	}

	[Fact]
	public void EquippingAStrongerWeaponRaisesTheCombatPowerShown()
	{
		// Declared outside the lambda so that values set inside it can still be read after Log
		// returns.
		PopupChangeCombatPower popup = null;
		int before = 0;
		List<string> log = LobbyTests.Log(() =>
		{
			Open("INVEN");
			before = InvenBaseController.GetClass().m_equipCtrl.GetCharacterCombatPower();
			Assert.Equal(10301, Row(1).tid);
			Click("btn_equip", 0, 20);
			popup = Object.FindObjectOfType<PopupChangeCombatPower>();
		});
		int after = InvenBaseController.GetClass().m_equipCtrl.GetCharacterCombatPower();
		// The message shows both values if the check fails.
		Assert.True(before > 0 && after > before, before + " -> " + after);
		Assert.Equal(UtilityEx.SetCountComma(before), popup.lbl_before.text);
		Assert.Equal(UtilityEx.SetCountComma(after), popup.lbl_after.text);
		Assert.DoesNotContain(log, l => l.StartsWith("Exception"));
	}

	static PbufJewelItem Jewel(string uid) { return Inven.GetJewelItem(uid); }

	/// <summary>The jewels the source list shows, in order.</summary>
	static List<string> Listed()
	{
		List<string> uids = new List<string>();
		// Slots without an item are skipped, so the result is only the filled slots in display
		// order.
		foreach (CItemSlot slot in GameObject.Find("Panel_RootControl/panel_source_select").GetComponentsInChildren<CItemSlot>())
			if (slot.m_itemObject != null) uids.Add(((PbufJewelItem)slot.m_itemObject).uid);
		return uids;
	}

	[Fact]
	public void J6_TheJewelScreenSellsComposesAndGradesUpAndTheConsumablesScreenListsTheStones()
	{
		List<string> log = LobbyTests.Log(() =>
		{
			Open("JEWEL_ITEM_INVEN");
			// The list begins with j6, which the later jewel compose test expects to drop out
			// after the first pick.
			Assert.Equal(new[] { "j6", "j1", "j2", "j3", "j4", "j5" }, Listed());

			// Sell the one magic jewel.
			Click("btn_sell_all");
			// Two frames are enough for a checkbox, which changes only local state.
			Click("grade_2/btn_check", 0, 2);
			Click("JewelItemBatchSellPopup/btn_sell", 0, 30);
			Assert.Null(Jewel("j6"));

			// Compose the three common jewels for a magic one, for the compose price.
			int gold = MainGameManager.GetClass().GetMoney(E_MONEY_TYPE.GOLD);
			Click("tab_all");
			Click("panel_source_select/slot_1", 0, 2);
			Click("panel_source_select/slot_2", 0, 2);
			// It takes three picks; the jewel compose test below shows the button stays disabled
			// after two.
			Click("panel_source_select/slot_3", 0, 2);
			Click("Panel_jewel_compose/btn_compose", 0, 30);
			Assert.Null(Jewel("j2"));
			// The compose costs exactly 500 gold.
			Assert.Equal(gold - 500, MainGameManager.GetClass().GetMoney(E_MONEY_TYPE.GOLD));
			// The new jewel's uid is not known here, so it is found by its tid.
			PbufJewelItem made = Inven.inven_jewel.Find(j => j.tid == 30005);
			Assert.NotNull(made);
			Assert.True(GameObject.Find("JewelItemSimpleInfoPopup") != null);
			Click("JewelItemSimpleInfoPopup/btn_close");

			// Grade up the defence jewel.
			Click("tab_gradeup");
			Click("tab_defence");
			// Under the grade-up tab, the defence filter leaves only j5.
			Assert.Equal(new[] { "j5" }, Listed());
			Click("panel_source_select/slot_0", 0, 2);
			Click("btn_gradeup", 0, 30);
			Assert.Equal(30007, Jewel("j5").tid);
			Click("JewelItemSimpleInfoPopup/btn_close");
			// Leaving the jewel screen lets the all-menu button be found again for the consumables
			// screen.
			Click("btn_back", 0, 10);

			// The consumables: a row per stone recipe with the stones held.
			Click("btn_all_menu");
			Click("btn_menu_CONSUME_ITEM_INVEN", 0, 20);
			// Program picks the n-th label of that name, counted from 1, so the rows are checked
			// in the order they appear.
			Assert.Equal("1/5", Program("lbl_count", 1).GetComponent<UILabel>().text);
			Assert.Equal("6/5", Program("lbl_count", 2).GetComponent<UILabel>().text);
		});
		Assert.DoesNotContain(log, l => l.StartsWith("Exception"));
	}

	/// <summary>
	/// A short alias for Example.Program.Nth, which returns the n-th object with that name.
	/// </summary>
	static GameObject Program(string name, int n) { return Example.Program.Nth(name, n); }

	/// <summary>
	/// Reads UIButton.isEnabled, so a test can see whether the button would act without clicking
	/// it.
	/// </summary>
	static bool Enabled(string name) { return GameObject.Find(name).GetComponent<UIButton>().isEnabled; }

	static void SetGold(int count)
	{
		// Sets the balance locally, with no request sent, to put gold just under or exactly at a
		// cost.
		MainGameManager.GetClass().UpdateMoney(new the_nine_messages_game_account.PbufMoney { type = E_MONEY_TYPE.GOLD, count = count });
	}

	[Fact]
	public void AGradeUpNeedsTheFullGoldCostAsWellAsTheStone()
	{
		List<string> log = LobbyTests.Log(() =>
		{
			Open("INVEN");
			SetGold(999);
			Assert.Equal("3", Row(2).uid);
			Click("btn_upgrade");
			// 999 gold is one short of the cost, so the button is disabled and the click below
			// changes nothing.
			Assert.False(Enabled("btn_Gradeup"));
			Click("btn_Gradeup", 0, 20);
			Assert.NotNull(Equip("3"));

			SetGold(1000);
			Assert.True(Enabled("btn_Gradeup"));
			Click("btn_Gradeup", 0, 20);
			Assert.Null(Equip("3"));
		});
		// Exactly one upgrade request in the log proves that the click made while disabled sent
		// nothing.
		Assert.Single(log, l => l == "C -> S : game_item_ReqUpgradeEquipItem");
	}

	static string Text(string path) { return GameObject.Find(path).GetComponent<UILabel>().text; }

	/// <summary>The goods of that name bought from the open buy popup, which then closes.</summary>
	static void BuyGoods(string name)
	{
		foreach (UILabel label in GameObject.Find("ItemBuyPopup(Clone)").GetComponentsInChildren<UILabel>())
			if (label.name == "lbl_name" && label.text.StartsWith(name)) Example.Program.Click(label.transform.parent.Find("btn_buy").gameObject);
		EngineLoop.Frames(5);
		Click("ItemBuyPopup(Clone)/btn_close");
	}

	[Fact]
	public void ALevelUpTakesItsMaterialsAndTheirGoldAndOneShortOfGoldIsRefusedTakingNothing()
	{
		List<string> log = LobbyTests.Log(() =>
		{
			Open("INVEN");
			Click("equip_slot_1");
			Click("btn_levelup");
			// The two level 10 weapons: 500 exp and 1,000 gold each take the +1 weapon to level 5.
			Click("LevelupSourceSelectControl/slot_0", 0, 2);
			Click("LevelupSourceSelectControl/slot_2", 0, 2);
			// Two sources at 500 exp each reach Lv.5, and the price of 2,000 is 1,000 gold per
			// source.
			Assert.Equal("Lv.5", Text("label_next_level"));
			Assert.Equal("2,000", Text("InvenItemLevelupPopup/Label_price"));
			Click("InvenItemLevelupPopup/btn_levelup", 0, 20);
			Assert.Null(Equip("3"));
			Assert.Null(Equip("5"));
			Assert.Equal(5, Equip("1").level);
			// 2,000 spent leaves 48,000, so the account starts this test with 50,000 gold.
			Assert.Equal(48000, MainGameManager.GetClass().GetMoney(E_MONEY_TYPE.GOLD));
			Assert.Equal("Lv.1", Text("label_prev_level"));
			Click("common/btn_close");

			// The gold spent on crystals and potions: another job's level 10 armour (1,000 gold) is short.
			SystemCommonPopupManager.Instance.ShowItemBuyPopup(E_SHOP_TAB.E_SHOP_TAB_PACKAGE_DIAMOND);
			BuyGoods("Crystal Chest");
			SystemCommonPopupManager.Instance.ShowItemBuyPopup(E_SHOP_TAB.E_SHOP_TAB_PACKAGE);
			BuyGoods("Potion Package");
			// The two purchases bring gold to exactly zero, below the 1,000 needed for one source.
			Assert.Equal(0, MainGameManager.GetClass().GetMoney(E_MONEY_TYPE.GOLD));
			Click("equip_slot_1");
			Click("btn_levelup");
			Click("LevelupSourceSelectControl/slot_0", 0, 2);
			Click("InvenItemLevelupPopup/btn_levelup", 0, 20);
			Assert.NotNull(Equip("4"));
			// The refused level-up takes nothing: item 4 stays, and the level is still 5.
			Assert.Equal(5, Equip("1").level);
		});
		Assert.Contains("OKPopup: Notice | This cannot be done now.", log);
		Assert.DoesNotContain(log, l => l.StartsWith("Exception"));
	}

	[Fact]
	public void TheSetPopupShowsTheSetsNameItsPiecesWithTheWornOnesMarkedAndItsBonus()
	{
		// No Log wrapper here, so exceptions logged during these steps are not checked.
		Open("INVEN");
		Click("equip_slot_1");
		Click("btn_set_info");
		Assert.Equal("Blade Set", Text("SetItemInfoPopup/lbl_set_name"));
		Assert.Equal("+10%", Text("SetItemInfoPopup/lbl_bonus"));
		// Piece labels carry a colour code before the name, and the worn and unworn pieces show
		// different codes.
		Assert.Equal("[76fe41]Training Sword", Text("pieces/lbl_piece_0"));
		Assert.Equal("[808080]Plain Wings", Text("pieces/lbl_piece_2"));
	}

	[Fact]
	public void TheWornWeaponsInfoPopupNamesEachOfItsAbilities()
	{
		Open("INVEN");
		Click("equip_slot_1");
		List<string> names = new List<string>();
		foreach (UILabel label in InvenBaseController.GetClass().m_itemInfoPopup.m_scrollView.GetComponentsInChildren<UILabel>())
			if (label.name == "lbl_name") names.Add(label.text);
		// The first ability name has no colour code, while the later ones each carry one.
		Assert.Equal(new[] { "Attack", "[D1B498]Critical Rate", "[D1B498]Critical Damage", "[D1B498]Attack Speed", "[FFFFFF]Attack" }, names);
	}

	[Fact]
	public void TheGradeUpsMaterialBuyOffersTheStoneAndTheBattleItemsTabNone()
	{
		Open("INVEN");
		Assert.Equal("3", Row(2).uid);
		Click("btn_upgrade");
		// The first grade-up spends the only stone, so the second one needs the buy below.
		Click("btn_Gradeup", 0, 120);
		Click("common/btn_close");
		Assert.Equal("5", Row(3).uid);
		Click("btn_upgrade");
		Click("Panel_consume_item_info/btn_consume_item_buy");
		BuyGoods("Evolution Stone");
		Click("btn_Gradeup", 0, 120);
		Assert.Null(Equip("5"));
		Assert.True(InvenBaseController.GetClass().m_resultPopup.gameObject.activeSelf);
		// The battle-item tab's shop data must list neither stone tid.
		Assert.DoesNotContain(GameDataManager.GetClass().GetDTShopInfoByTab(E_SHOP_TAB.BATTLE_ITEM), g => g.itemTid == 20101 || g.itemTid == 20102);
	}

	[Fact]
	public void ComposeOffersOnlyUnwornTopLevelItemsOfTheTargetsGradeAndNeedsItsGold()
	{
		Open("INVEN");
		Assert.Equal("5", Row(3).uid);
		Click("btn_compose");
		List<string> offered = new List<string>();
		foreach (CItemSlot slot in GameObject.Find("ComposeSourceSelectControl").GetComponentsInChildren<CItemSlot>())
			if (slot.m_itemObject != null) offered.Add(((PbufEquipItem)slot.m_itemObject).uid);
		// Only items 3 and 4 are offered for target 5; the worn item and the target itself are
		// not.
		Assert.Equal(new[] { "3", "4" }, offered);

		SetGold(999);
		Click("ComposeSourceSelectControl/slot_0");
		Assert.False(Enabled("InvenItemComposePopup/btn_compose"));
		// 1,000 gold is exactly the compose cost, enough to enable the button.
		SetGold(1000);
		Assert.True(Enabled("InvenItemComposePopup/btn_compose"));
	}

	[Fact]
	public void ABatchSellLeavesTheWornItemAndOtherPartsAndOnlyMyTypeHidesOtherJobsItems()
	{
		Open("INVEN");
		int gold = MainGameManager.GetClass().GetMoney(E_MONEY_TYPE.GOLD);
		Click("btn_batch_sell");
		Click("panel_grade/btn_0", 0, 2);
		Click("panel_parts/btn_0", 0, 2);
		Click("EquipItemBatchSellPopup/btn_sell");
		Click("btn_yes", 0, 20);
		Assert.NotNull(Equip("1"));
		Assert.Null(Equip("3"));
		Assert.Null(Equip("5"));
		Assert.NotNull(Equip("6"));
		// Gold rises by 200 for items 3 and 5 together. The worn item 1 and item 6 are kept.
		Assert.Equal(gold + 200, MainGameManager.GetClass().GetMoney(E_MONEY_TYPE.GOLD));

		// Another job's level 10 armour shows until the list is asked for the character's own job's items.
		Click("tab_armor");
		Assert.Equal("4", ((PbufEquipItem)Example.Program.Nth("inven_slot(Clone)", 1).GetComponent<CItemSlot>().m_itemObject).uid);
		Click("btn_only_my_type");
		// With only-my-type on, the third row is empty, so the other job's armour is no longer
		// listed.
		Assert.Null(Example.Program.Nth("inven_slot(Clone)", 3).GetComponent<CItemSlot>().m_itemObject);
	}

	[Fact]
	public void JewelComposeTakesThreeJewelsOfTheFirstOnesGradeOnly()
	{
		Open("JEWEL_ITEM_INVEN");
		Click("panel_source_select/slot_1", 0, 2);
		// Once the first jewel is picked, j6, which has a different grade, leaves the list.
		Assert.DoesNotContain("j6", Listed());
		Click("panel_source_select/slot_2", 0, 2);
		Assert.False(Enabled("Panel_jewel_compose/btn_compose"));
		Click("panel_source_select/slot_3", 0, 2);
		Assert.True(Enabled("Panel_jewel_compose/btn_compose"));

		// Tapping a registered jewel takes it out again.
		Click("register_slot_2", 0, 2);
		Assert.False(Enabled("Panel_jewel_compose/btn_compose"));
	}
}
