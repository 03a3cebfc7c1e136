/*
 * Plays the Lobby's skill, skill book and options screens through clicks and drags, then checks
 * the labels, the client's character and the server-side account in Example.Account. Every helper
 * waits a few frames after each input so the UI can settle before the next input or an assertion.
 * Most tests run inside LobbyTests.Log and afterwards require that no logged line starts with
 * "Exception". FirstSkillsBookLevelUp is the shared entry for the level-up tests: it logs in,
 * leaves the first skill's book open for level-up and returns the controller whose registered list
 * the tests read.
 */
using System.Collections.Generic;
using the_nine_define;
using the_nine_messages_game;
using the_nine_messages_game_skill;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

public class SkillsTests
{
	/// <summary>
	/// The character currently selected in MainGameManager, looked up again on each access, so the
	/// IsLearnSkill and GetSkillSlot checks see the latest state.
	/// </summary>
	static PbufCharacter Me { get { return MainGameManager.GetClass().GetSelectedCharacter(); } }

	/// <summary>
	/// Text of the UILabel on the object that GameObject.Find resolves for this name or path.
	/// </summary>
	static string Text(string name) { return GameObject.Find(name).GetComponent<UILabel>().text; }

	/// <summary>Clicks, a few frames after each, as a player taps.</summary>
	static void Tap(params string[] names)
	{
		foreach (string name in names) { Play.Click(name); EngineLoop.Frames(3); }
	}

	/// <summary>A click on the n-th row of a list.</summary>
	static void Row(string name, int n)
	{
		// n counts from 1: the fifth row is the grade 2 book that follows four grade 1 ones.
		Play.Click(name, n);
		EngineLoop.Frames(3);
	}

	/// <summary>
	/// A material book row; on the skill book screen it is prefixed with SkillBookLevelUp/ to reach
	/// the rows inside the level-up panel.
	/// </summary>
	const string Materials = "BookScrollview/Panel/SkillBookSlot(Clone)";

	static void Open(E_LOBBY_UI_SUB_TYPE screen)
	{
		// The button name is built from the enum's name, so SKILL taps btn_menu_SKILL.
		Tap("btn_all_menu", "btn_menu_" + screen);
	}

	/// <summary>From the skill screen, the first skill's book at its level-up.</summary>
	static SkillBookLevelUpController FirstSkillsBookLevelUp()
	{
		LoginTests.Login();
		Open(E_LOBBY_UI_SUB_TYPE.SKILL);
		Tap("item_0", "btn_equip", "btn_levelup");
		// Read after btn_levelup, so the returned controller is the one showing the first skill's
		// book.
		return LobbySkillController.GetClass().GetBookLeveupController();
	}

	static void Drag(string name, string target)
	{
		// Both objects are looked up by name at the moment of the drag, then three frames pass for
		// the drop to be handled.
		Example.Program.Drag(GameObject.Find(name), GameObject.Find(target));
		EngineLoop.Frames(3);
	}

	[Fact]
	public void ALearnedSkillDraggedOntoAnEmptySlotJoinsThePresetAndIsSavedButOnePastTheCostIsRefused()
	{
		List<string> log = LobbyTests.Log(() =>
		{
			LoginTests.Login();
			Open(E_LOBBY_UI_SUB_TYPE.SKILL);
			// item_4's cost does not fit in slot 2, so the drop brings a popup and changes
			// nothing; after the log, slot 2 of the default preset is still empty on the account.
			Drag("item_4/spr_icon", "slot_2/skill_icon/icon_0");
			Assert.Equal("Not enough skill cost.", Text("OKPopup(Clone)/lbl_msg"));
			Tap("btn_ok");
			// Slot 1 takes it: the total reads 6/8 and the saved default slot 1 holds 1105 alone.
			Drag("item_4/spr_icon", "slot_1/skill_icon/icon_0");
			Assert.Null(GameObject.Find("OKPopup(Clone)"));
			Assert.Equal("6/8", Text("lbl_total_cost"));
			Tap("tab_pvp");
			// The PVP preset keeps its own cost total, 4/8 once item_0 lands in its slot 1, which
			// the account then holds as 1101.
			Drag("item_0/spr_icon", "slot_1/skill_icon/icon_0");
			Assert.Equal("4/8", Text("lbl_total_cost"));
			// Back with yes saves the presets; the checks below read the account, so they pass
			// only if the save reached it.
			Tap("btn_back", "btn_yes");
		});

		Assert.Equal(new List<int> { 1101 }, Example.Account.User.characters[0].GetSkillSlot(E_SKILL_PRESET_TYPE.PVP, 1).skills);
		Assert.Empty(Example.Account.User.characters[0].GetSkillSlot(E_SKILL_PRESET_TYPE.DEFAULT, 2).skills);
		Assert.Equal(new List<int> { 1105 }, Example.Account.User.characters[0].GetSkillSlot(E_SKILL_PRESET_TYPE.DEFAULT, 1).skills);
		Assert.DoesNotContain(log, l => l.StartsWith("Exception"));
	}

	[Fact]
	public void J7TheSkillScreensShowTheSlotsAndDetailLearnAndLevelUpSkillsAndBooks()
	{
		List<string> log = LobbyTests.Log(() =>
		{
			LoginTests.Login();
			Open(E_LOBBY_UI_SUB_TYPE.SKILL);
			// A changed preset, back, and no: the town, and the preset as it was.
			Tap("slot_1/btn_clear_slot", "btn_back", "btn_no");
			Assert.Equal(E_LOBBY_UI_SUB_TYPE.BASE, LobbySceneUIManager.GetClass().m_nowSelectUISubType);
			Open(E_LOBBY_UI_SUB_TYPE.SKILL);
			Assert.Equal("6/8", Text("lbl_total_cost"));
			Tap("tab_pvp");
			Assert.Equal("3/8", Text("lbl_total_cost"));
			// Clearing with confirm does send: the wait is for the client's slot to empty, after
			// which the account's skill 1103 reports no slot, -1.
			Tap("tab_default", "slot_1/btn_clear_slot", "btn_confirm");
			Play.Until(() => Me.GetSkillSlot(E_SKILL_PRESET_TYPE.DEFAULT, 1).skills.Count == 0, 10);
			Assert.Equal(-1, Example.Account.User.characters[0].skills.Find(s => s.tid == 1103).GetContainedSlot(E_SKILL_PRESET_TYPE.DEFAULT));
			Tap("btn_ok");

			Tap("item_0");
			Assert.Equal("Rising Slash", Text("panel_skill_info/lbl_name"));
			Assert.Equal("Attack 10", Text("panel_skill_info/lbl_attr"));
			Tap("btn_detail");
			Assert.Equal(E_LOBBY_UI_SUB_TYPE.SKILL_DETAIL_INFO, LobbySceneUIManager.GetClass().m_nowSelectUISubType);
			Assert.Equal("Rising Slash", Text("lbl_skill_name"));
			Tap("Anchor_BR/btn_confirm");

			// Learning the fourth skill with its book.
			Assert.False(Me.IsLearnSkill(E_SKILL_TYPE.ACTIVE, 1104));
			Tap("item_3", "btn_equip", "SkillBookSlot(Clone)", "btn_use", "btn_yes");
			Play.Until(() => Me.IsLearnSkill(E_SKILL_TYPE.ACTIVE, 1104), 10);
			Assert.Equal("Attack 50%", Text("panel_skill_info/lbl_attr"));

			// The first skill's book up a grade with two books of its series: 150 + 2 x 40 exp of 200.
			Tap("item_0", "btn_equip", "btn_levelup");
			Row(Materials, 1);
			Row(Materials, 2);
			// 150 + 80 = 230 of the 200 needed, which the label shows capped at 100%.
			Assert.Equal("100%", Text("Panel_top_info/Spr_lv_back/label_exp"));
			Assert.Equal("1,000", Text("btn_Levelup/Label_price"));
			Tap("btn_Levelup");
			Play.Until(() => Me.GetLearnSkillInfo(E_SKILL_TYPE.ACTIVE, 1101).ability_value == 20f, 10);
			Assert.Equal(3102, MainGameManager.GetClass().NetUserInfoMine.Inven.GetSkillBookItem("sb1").tid);
			// 50,000 gold at login less the 1,000 price.
			Assert.Equal(49000, MainGameManager.GetClass().GetMoney(E_MONEY_TYPE.GOLD));
			// Ninety frames pass before the selection count is read as 0/10, with the used
			// materials gone from it.
			EngineLoop.Frames(90);
			Assert.Equal("0/10", Text("Panel_top_info/label_item_select_count"));
			Tap("btn_exit", "btn_back");

			// The skill book screen: the grade 2 spare book up with the last book of its series.
			Open(E_LOBBY_UI_SUB_TYPE.SKILLBOOK);
			Tap("tab_grade_2", Materials, "SkillBookLevelUp/" + Materials);
			Assert.Equal("13.33%", Text("Panel_top_info/Spr_lv_back/label_exp"));
			Tap("btn_Levelup");
			Play.Until(() => MainGameManager.GetClass().NetUserInfoMine.Inven.GetSkillBookItem("sb4").exp == 40, 10);
			// The material book is consumed: sb7 no longer exists in the inventory.
			Assert.Null(MainGameManager.GetClass().NetUserInfoMine.Inven.GetSkillBookItem("sb7"));
			EngineLoop.Frames(90);
			Tap("btn_exit", "btn_back");

			SceneManager.LoadScene("Title");
			EngineLoop.Frames(10);
		});
		Assert.DoesNotContain(log, l => l.StartsWith("Exception"));
	}

	[Fact]
	public void ABookAtItsNextGradesExpTakesNoMoreMaterials()
	{
		SkillBookLevelUpController levelUp = FirstSkillsBookLevelUp();
		Row(Materials, 1);
		Row(Materials, 2);
		Assert.Equal(2, levelUp.list_registerBookItem.Count);

		// Only the third row's click is logged, so the popup line must come from it.
		List<string> log = LobbyTests.Log(() => Row(Materials, 3));
		Assert.Equal(2, levelUp.list_registerBookItem.Count);
		Assert.Contains("OKPopup: Notice | The book has the exp its next grade needs.", log);
	}

	[Fact]
	public void AMaterialOfAHigherGradeWaitsForTheYes()
	{
		SkillBookLevelUpController levelUp = FirstSkillsBookLevelUp();
		// The grade 2 book comes after the four grade 1 ones.
		Row(Materials, 5);
		Assert.Empty(levelUp.list_registerBookItem);
		// A higher-grade material asks first; only the yes registers it, as sb4.
		Tap("btn_yes");
		Assert.Equal("sb4", levelUp.list_registerBookItem[0].uid);
	}

	[Fact]
	public void ShortOfGoldTheLevelUpButtonStaysOff()
	{
		FirstSkillsBookLevelUp();
		// 499 gold is one short: a single material's level-up costs 500, half the 1,000 shown for
		// two.
		MainGameManager.GetClass().UpdateMoney(new the_nine_messages_game_account.PbufMoney { type = E_MONEY_TYPE.GOLD, count = 499 });
		Row(Materials, 1);

		Assert.False(GameObject.Find("btn_Levelup").GetComponent<BoxCollider>().enabled);
		// The button turns on from the money update alone, with no further click.
		MainGameManager.GetClass().UpdateMoney(new the_nine_messages_game_account.PbufMoney { type = E_MONEY_TYPE.GOLD, count = 500 });
		Assert.True(GameObject.Find("btn_Levelup").GetComponent<BoxCollider>().enabled);
	}

	[Fact]
	public void TheAllMenuShowsNoSkillScreen()
	{
		LoginTests.Login();
		Tap("btn_all_menu");

		Assert.False(LobbySceneUIManager.GetClass().FindLobbySubUIObject<LobbySkillDetailInfoController>().gameObject.activeSelf);
		Assert.False(LobbySkillController.GetClass().gameObject.activeSelf);
	}

	[Fact]
	public void J20TheOptionsGraphicsPresetsAndCustomOptionsStaySetAndPushGoesOnAndOff()
	{
		List<string> log = LobbyTests.Log(() =>
		{
			LoginTests.Login();
			Tap("btn_all_menu", "btn_option", "btn_high");
			GrapicStateInfo info = MainGameManager.GetClass().m_nineLocalUserInfo.m_grapicStateInfo;
			Assert.Equal(45, info.m_nFrameRate);
			// The high preset gives a frame rate of 45 and selects the second skill-fx button.
			Assert.True(GameObject.Find("slot_SKILL_FX/TwoButton/btn_1").GetComponent<SimpleSelectButton>().isSelect);

			Tap("slot_HDR/TwoButton/btn_0", "slot_FRAME_RATE/ThreeButton/btn_0", "slot_RESOLUTION/ThreeButton/btn_1",
				"slot_BRIGHTNESS/Slider/btn_minus", "slot_HIT_FX/ThreeButton/btn_1", "slot_SKILL_FX/TwoButton/btn_0");
			// Closing and reopening the option screen checks that the custom values are redrawn,
			// not only held.
			Tap("m_btnClose", "btn_all_menu", "btn_option");
			// The changes move the state to CUSTOM, stored under KEY_GRAPIC_STATE in PlayerPrefs.
			Assert.Equal((int)E_OPTION_GRAPIC_STATE.CUSTOM, PlayerPrefs.GetInt("KEY_GRAPIC_STATE"));
			Assert.False(info.m_bHdr);
			Assert.Equal(35, info.m_nFrameRate);
			Assert.Equal(1024, info.m_nScreenWidth);
			Assert.Equal(64, info.m_nScreenBrightness);
			Assert.Equal(1, info.m_nHitFxState);
			Assert.Equal(0, info.m_nSkillFxState);
			Assert.True(GameObject.Find("slot_RESOLUTION/ThreeButton/btn_1").GetComponent<SimpleSelectButton>().isSelect);
			Assert.Equal("Frame Rate", Text("slot_FRAME_RATE/title_name"));

			bool on = NativePlatformManager.GetClass().bPushEnable;
			Tap("m_checkPush");
			Assert.Equal(!on, NativePlatformManager.GetClass().bPushEnable);
			Tap("m_checkPush");
			Assert.Equal(on, NativePlatformManager.GetClass().bPushEnable);
		});
		Assert.DoesNotContain(log, l => l.StartsWith("Exception"));
		// After two taps the state is back where it started, so the expected line is the first
		// tap's: starting on, it logs "push off".
		Assert.Contains("GameOptionController: push " + (NativePlatformManager.GetClass().bPushEnable ? "off" : "on"), log);
	}

	[Fact]
	public void BrightnessStopsAtItsTop()
	{
		LoginTests.Login();
		MainGameManager.GetClass().m_nineLocalUserInfo.m_grapicStateInfo.m_nScreenBrightness = 100;
		// At 100 the plus button leaves brightness unchanged.
		Tap("btn_all_menu", "btn_option", "slot_BRIGHTNESS/Slider/btn_plus");

		Assert.Equal(100, MainGameManager.GetClass().m_nineLocalUserInfo.m_grapicStateInfo.m_nScreenBrightness);
	}
}
