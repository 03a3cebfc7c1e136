/*
 * Drives the game's battles end to end as xUnit facts: each fact logs in, steers the UI by clicks,
 * pad holds and key presses, and runs engine frames until a condition holds, then checks the
 * game's state, the UI's labels and the log lines. OpenStage, StartStage, BackToTown, SecondTown,
 * OpenFieldNpc, EnterOpenField and TownDefense chain into one another, each starting where the one
 * before it leaves the UI. Reply sends one network request straight to IFunNetworkManager and
 * waits for its typed answer, so server rules such as stars, revival prices, tickets and soul
 * stone exp are tested without the battle UI. Every fact begins with LoginTests.Login, which the
 * helpers expect to have run first.
 */
using System.Collections.Generic;
using the_nine_define;
using the_nine_messages_game;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

public class BattleTests
{
	/// <summary>From the login to the stage info popup of the stage at that place of the chapter map.</summary>
	internal static void OpenStage(int nIndex)
	{
		// The frame waits after each click give the menu and the chapter map time to open before
		// the next click looks for its button by name.
		Play.Click("btn_all_menu");
		EngineLoop.Frame();
		Play.Click("btn_menu_STAGE_SELECT");
		EngineLoop.Frames(10);
		// Stage buttons are named by their place on the chapter map, so nIndex 0 is the map's
		// first stage.
		Play.Click("stage_" + nIndex);
		EngineLoop.Frames(5);
	}

	/// <summary>Starts the stage of the popup and waits until the fight is on.</summary>
	internal static void StartStage()
	{
		Play.Click("btn_start");
		// The state is read only once the manager exists, because GetClass returns null until the
		// battle scene is up.
		Play.Until(() => BattleSceneManager.GetClass() != null && BattleSceneManager.GetClass().m_battleState == E_BATTLE_STATE.PLAY, 300);
		// One more frame so the battle UI has run once in the PLAY state before the caller clicks
		// in it.
		EngineLoop.Frame();
	}

	[Fact]
	public void AfterTheLastChaptersFirstStageTheStageSelectStaysOnThatChapter()
	{
		List<string> log = LobbyTests.Log(() =>
		{
			LoginTests.Login();
			PbufCharacter character = MainGameManager.GetClass().GetSelectedCharacter();
			// Marks these stages cleared with three stars in the client's character data only,
			// before the map opens, so the map opens on the chapter of the last one.
			foreach (int stage in new[] { 101, 102, 103, 104, 105, 201 })
				character.UpdateClearStage(new PbufStage { stage_id = stage, star_count = 3 });
			OpenStage(0);
		});
		Assert.DoesNotContain(log, l => l.StartsWith("Exception"));
		// The popup's log line ends with the title of the stage at place 0, which shows that the
		// map stayed on that chapter.
		Assert.Contains(log, l => l.StartsWith("StageInfoPopup:") && l.EndsWith("Old Mine 1-1"));
	}

	[Fact]
	public void AStageIsChosenFoughtOnAutoAndClearedAndItsStarsOpenTheNextStage()
	{
		List<string> log = LobbyTests.Log(() =>
		{
			LoginTests.Login();
			OpenStage(1);
			// With nothing cleared yet, the map's second stage opens no popup.
			Assert.Null(GameObject.Find("StageInfoPopup"));
			Play.Click("stage_0");
			EngineLoop.Frames(5);
			StartStage();
			Play.Click("btn_auto_on");
			// The stage ends in a quest talk whose btn_next then brings up the clear popup.
			Play.Until(() => GameObject.Find("QuestTalk") != null, 3000);
			Play.Click("btn_next");
			Play.Until(() => GameObject.Find("PopupStageClear/Panel") != null, 300);
		});

		Assert.Contains(log, l => l.StartsWith("Damage") && l.EndsWith("to the enemy"));
		Assert.Contains(log, l => l.StartsWith("Damage") && l.EndsWith("to the player's side"));
		Assert.Equal(E_BATTLE_STATE.WIN, BattleSceneManager.GetClass().m_battleState);
		// Twelve characters leave the field over the whole auto fight.
		Assert.Equal(12, log.FindAll(l => l.EndsWith("leaves the field")).Count);
		PbufCharacter mine = MainGameManager.GetClass().GetSelectedCharacter();
		Assert.True(mine.IsClearStage(101));
		// The popup's star total must match the character's stage_star_count after the clear.
		Assert.Equal(mine.stage_star_count, int.Parse(BattleSceneUIManager.GetClass().m_popupStageClear.m_lblTotalStar.text));

		// The town part is logged on its own and appended, so the last exception check covers both
		// parts.
		log.AddRange(LobbyTests.Log(() =>
		{
			Play.Click("btn_ok");
			Play.Until(() => SceneManager.GetActiveScene().name == "Lobby" && MainGameManager.GetClass().m_nowSceneType == E_SCENE_TYPE.LOBBY, 300);
			EngineLoop.Frames(10);
			OpenStage(1);
		}));
		// Clearing the first stage unlocks the second: the same click that opened nothing before
		// now opens its popup.
		Assert.NotNull(GameObject.Find("StageInfoPopup"));
		Assert.DoesNotContain(log, l => l.StartsWith("Exception"));
	}

	[Fact]
	public void AFallenCharacterIsOfferedTheRetryWhichRevivesItForItsPrice()
	{
		LoginTests.Login();
		OpenStage(0);
		StartStage();
		// With auto off the player's character does not fight back, so the wait ends with it
		// fallen and the retry popup shown.
		Play.Click("btn_auto_off");
		Character mine = CharacterManager.GetClass().m_NowSelectChar;
		Play.Until(() => GameObject.Find("PopupStageModeRetry") != null, 3000);
		Assert.Equal(0, mine.m_charStatus.m_lNowHp);
		// The money of the retry's money type is read before the ok so that the price can be
		// checked against it.
		int nMoney = MainGameManager.GetClass().GetMoney(GameDataManager.GetClass().m_dtFixValue.m_stageModeRetryMoneyType);

		Play.Click("btn_ok");
		Play.Until(() => mine.m_charStatus.m_lNowHp > 0, 30);

		Assert.Equal(mine.m_charStatus.m_lMaxHp, mine.m_charStatus.m_lNowHp);
		// The first revival of a battle costs exactly one nStageModeRetryCost, matching the
		// revival test below.
		Assert.Equal(nMoney - GameDataManager.GetClass().m_dtFixValue.nStageModeRetryCost, MainGameManager.GetClass().GetMoney(GameDataManager.GetClass().m_dtFixValue.m_stageModeRetryMoneyType));
		Assert.Null(GameObject.Find("PopupStageModeRetry"));
		Assert.Equal(E_BATTLE_STATE.PLAY, BattleSceneManager.GetClass().m_battleState);
	}

	/// <summary>
	/// Sends one request and waits until its callback carries a reply of type T; the cast with as
	/// leaves the reply null for any other type, so the wait then runs on without an answer.
	/// </summary>
	static T Reply<T>(System.Action<DeleFuncIFun> request) where T : class
	{
		T reply = null;
		// The lambda writes the captured local, which the wait's condition then reads.
		request(r => reply = r.m_objRecv as T);
		Play.Until(() => reply != null, 30);
		return reply;
	}

	[Fact]
	public void AStageKeepsItsBestStarsAndAFailedRunChangesNothing()
	{
		LoginTests.Login();
		IFunNetworkManager net = Singleton<IFunNetworkManager>.Instance;
		Reply<ResEnterStage>(f => net.RequestEnterStage(the_nine_define.E_CHAPTER_LEVEL.Normal, 0, 101, f));

		// Stage 101 cleared with 2 stars: the total is 2.
		Assert.Equal(2, Reply<ResClearStage>(f => net.RequestClearStage(true, 2, f)).total_star_count);
		ResClearStage worse = Reply<ResClearStage>(f => net.RequestClearStage(true, 1, f));
		ResClearStage failed = Reply<ResClearStage>(f => net.RequestClearStage(false, 0, f));

		// A worse clear keeps the best: the total stays at 2, while the stage's star_count reports
		// this run's 1 star.
		Assert.Equal(2, worse.total_star_count);
		Assert.Equal(1, worse.stage.star_count);
		// A failed run reports 0 stars and leaves the total at 2.
		Assert.Equal(2, failed.total_star_count);
		Assert.Equal(0, failed.stage.star_count);
		Reply<ResEnterStage>(f => net.RequestEnterStage(the_nine_define.E_CHAPTER_LEVEL.Normal, 0, 102, f));
		// The next stage's 3 stars add to the kept best: 2 + 3 = 5.
		Assert.Equal(5, Reply<ResClearStage>(f => net.RequestClearStage(true, 3, f)).total_star_count);
	}

	[Fact]
	public void EachRevivalOfABattleCostsOnePriceMoreAndANewBattleStartsAgainAtOne()
	{
		LoginTests.Login();
		IFunNetworkManager net = Singleton<IFunNetworkManager>.Instance;
		DTFixValue fix = GameDataManager.GetClass().m_dtFixValue;
		int nMoney = MainGameManager.GetClass().GetMoney(fix.m_stageModeRetryMoneyType);
		Reply<ResEnterStage>(f => net.RequestEnterStage(the_nine_define.E_CHAPTER_LEVEL.Normal, 0, 101, f));

		// Each reply's money.count is the balance after that revival.
		int nFirst = Reply<ResRevival>(f => net.ReqRevival(the_nine_define.E_CONTENT_TYPE.STAGE, f)).money.count;
		int nSecond = Reply<ResRevival>(f => net.ReqRevival(the_nine_define.E_CONTENT_TYPE.STAGE, f)).money.count;
		// Entering the stage again starts a new battle, whose revival price starts again at one.
		Reply<ResEnterStage>(f => net.RequestEnterStage(the_nine_define.E_CHAPTER_LEVEL.Normal, 0, 101, f));
		int nThird = Reply<ResRevival>(f => net.ReqRevival(the_nine_define.E_CONTENT_TYPE.STAGE, f)).money.count;

		Assert.Equal(nMoney - fix.nStageModeRetryCost, nFirst);
		// The second revival costs twice the price: with a price of 100 and 1000 to start, the
		// balances run 900, 700 and then, after the new entry, 600.
		Assert.Equal(nFirst - 2 * fix.nStageModeRetryCost, nSecond);
		Assert.Equal(nSecond - fix.nStageModeRetryCost, nThird);
	}

	[Fact]
	public void AMonsterThatFellComesBackFromThePoolOnItsLayer()
	{
		LoginTests.Login();
		DTResourcesInfo res = GameDataManager.GetClass().GetDTResourcesInfo(GameDataManager.GetClass().GetDTMonsterInfo(50001).nMobResTid);
		GameObject mob;
		// The monster's resource is rented out of the pool, its layer is changed, and it is given
		// back, so the next rent must hand out the same object.
		ResPoolManager.GetClass().RentResOut(ref res, out mob);
		mob.layer = 15;
		ResPoolManager.GetClass().RestoreRes(mob);

		GameObject again;
		ResPoolManager.GetClass().RentResOut(ref res, out again);

		Assert.Same(mob, again);
		// The pool puts the monster back on the monster layer whatever layer it was left on.
		Assert.Equal((int)CHARACTER_LAYER.MONSTER, again.layer);
	}

	/// <summary>The battle's result popup's ok, then the town again.</summary>
	internal static void BackToTown(string ok)
	{
		Play.Click(ok);
		// The lobby scene type alone is not enough: the wait also needs the lobby's UI manager,
		// which later clicks depend on.
		Play.Until(() => MainGameManager.GetClass().m_nowSceneType == E_SCENE_TYPE.LOBBY && LobbySceneUIManager.GetClass() != null, 300);
		EngineLoop.Frames(10);
	}

	[Fact]
	public void ASoulStoneBattleIsWonAndRaisesTheStoneWhoseBlessingThenTakesTheWeaponFromItsInfoAndGivesItBack()
	{
		List<string> log = LobbyTests.Log(() =>
		{
			LoginTests.Login();
			// The soul stone battle's menu, the SHOUT stone's ready popup, then its first stage.
			Play.Open("SINSU_BATTLE");
			Play.Click("slot_SHOUT/btn_ready");
			Play.Click("btn_stage_1");
			StartStage();
			Play.Click("btn_auto_on");
			Play.Until(() => GameObject.Find("RaidBattleUI/Result/btn_ok") != null, 3500);
			BackToTown("RaidBattleUI/Result/btn_ok");
			PbufCharacter mine = MainGameManager.GetClass().GetSelectedCharacter();
			Assert.Equal(1, mine.GetSoulStone(the_nine_define.E_SOULSTONE_TYPE.SHOUT).level);
			// One of the raid tickets is spent on the battle, which leaves four.
			Assert.Equal(4, MainGameManager.GetClass().GetTicketCount(E_TICKET_TYPE.AI_PARTY_RAID_TICKET));

			// The worn weapon's info, its blessing button, the slot's equip button.
			Play.Open("INVEN");
			Play.Click("equip_slot_1");
			EngineLoop.Frames(5);
			Play.Click("btn_blessing");
			EngineLoop.Frames(5);
			Assert.Equal(E_LOBBY_UI_SUB_TYPE.WEAPON_BLESSING, LobbySceneUIManager.GetClass().m_nowSelectUISubType);
			// The slot's equip button opens a confirm popup; its ok sends the weapon to the SHOUT
			// blessing slot.
			Play.Click("slot_SHOUT/btn_equip");
			EngineLoop.Frame();
			Play.Click("PopupEquipWeaponBlessing/btn_ok");
			Play.Until(() => mine.GetWeaponBlessingSlot(the_nine_define.E_SOULSTONE_TYPE.SHOUT).uid == WeaponUid(), 30);
			EngineLoop.Frame();
			// The slot is checked through Example.Account as well as through the client's
			// character, and the button's label turns to Take out.
			Assert.Equal(WeaponUid(), Example.Account.User.GetSelectedCharacter().GetWeaponBlessingSlot(the_nine_define.E_SOULSTONE_TYPE.SHOUT).uid);
			Assert.Equal("Take out", GameObject.Find("slot_SHOUT/btn_equip/Label").GetComponent<UILabel>().text);

			// A second press on the same button, once confirmed, takes the weapon out again, which
			// leaves the slot's uid empty.
			Play.Click("slot_SHOUT/btn_equip");
			EngineLoop.Frame();
			Play.Click("PopupEquipWeaponBlessing/btn_ok");
			Play.Until(() => mine.GetWeaponBlessingSlot(the_nine_define.E_SOULSTONE_TYPE.SHOUT).uid == "", 30);
		});

		Assert.Equal("", Example.Account.User.GetSelectedCharacter().GetWeaponBlessingSlot(the_nine_define.E_SOULSTONE_TYPE.SHOUT).uid);
		Assert.DoesNotContain(log, l => l.StartsWith("Exception"));
	}

	[Fact]
	public void ALostSoulStoneBattleShowsTheRaidsResultWhoseOkGoesToTownAndTheReadyPopupThenShowsOneTicketFewer()
	{
		List<string> log = LobbyTests.Log(() =>
		{
			LoginTests.Login();
			Play.Open("SINSU_BATTLE");
			Play.Click("slot_SHOUT/btn_ready");
			// The ready popup's ticket label reads 5/1 before the battle and 4/1 after it, so a
			// lost battle spends its ticket too.
			Assert.Equal("5/1", GameObject.Find("PopupReady/lbl_ticket").GetComponent<UILabel>().text);
			Play.Click("btn_stage_1");
			StartStage();
			// Without auto on, the battle is lost and the raid's result popup shows.
			Play.Until(() => GameObject.Find("RaidBattleUI/Result/btn_ok") != null, 3500);
			Assert.Equal(E_BATTLE_STATE.DIE, BattleSceneManager.GetClass().m_battleState);
			BackToTown("RaidBattleUI/Result/btn_ok");
			Play.Open("SINSU_BATTLE");
			Play.Click("slot_SHOUT/btn_ready");
			Assert.Equal("4/1", GameObject.Find("PopupReady/lbl_ticket").GetComponent<UILabel>().text);
		});

		Assert.Contains("RaidBattleUIController: the raid is lost", log);
		Assert.DoesNotContain(log, l => l.StartsWith("Exception"));
	}

	static string WeaponUid()
	{
		// The uid of the item worn in the weapon slot of the selected character's equipment.
		return MainGameManager.GetClass().GetSelectedCharacter().map_equip_item.Find(e => e.key == (int)the_nine_define.E_EQUIP_TYPE.WEAPON).value;
	}

	[Fact]
	public void TheDefenseIsHeldByTheOtherJobsAndOnlyAWonOneGivesTheLevelsRewards()
	{
		LoginTests.Login();
		IFunNetworkManager net = Singleton<IFunNetworkManager>.Instance;
		// The defense's characters are the account's other jobs: ids 2, 3 and 4.
		Assert.Equal(new List<int> { 2, 3, 4 }, MainGameManager.GetClass().GetDefenseCharaterIdList());
		int nTickets = MainGameManager.GetClass().GetTicketCount(the_nine_define.E_TICKET_TYPE.STAGE);

		// Two of those characters enter the defense at level 1, then one run is lost and one is
		// won.
		the_nine_messages_game_town.ResEnterDefenseStage enter = Reply<the_nine_messages_game_town.ResEnterDefenseStage>(f => net.RequestEnterDefenseStage(new List<int> { 2, 3 }, (the_nine_define.E_DEFENSE_STAGE_LEVEL)1, f));
		the_nine_messages_game_town.ResClearDefenseStage lost = Reply<the_nine_messages_game_town.ResClearDefenseStage>(f => net.RequestClearDefenseStage(false, f));
		the_nine_messages_game_town.ResClearDefenseStage won = Reply<the_nine_messages_game_town.ResClearDefenseStage>(f => net.RequestClearDefenseStage(true, f));

		// Entering costs one stage ticket.
		Assert.Equal(nTickets - 1, enter.ticket.count);
		// Only the won run gives the level's rewards: the lost one's reward has no jewels.
		Assert.Empty(lost.reward.inven_jewel);
		Assert.Equal(new[] { 30001, 30002 }, won.reward.inven_jewel.ConvertAll(j => j.tid).ToArray());
		Assert.Equal(2, won.defense_stage_enter_count);
	}

	[Fact]
	public void ADefenseEntryShortOfTicketsIsRefusedAndTakesNone()
	{
		LoginTests.Login();
		IFunNetworkManager net = Singleton<IFunNetworkManager>.Instance;
		System.Func<the_nine_messages_game_town.ResEnterDefenseStage> enter = () =>
			Reply<the_nine_messages_game_town.ResEnterDefenseStage>(f => net.RequestEnterDefenseStage(new List<int> { 2, 3 }, (the_nine_define.E_DEFENSE_STAGE_LEVEL)1, f));
		// The count is read once, so the loop makes exactly as many entries as there were tickets,
		// each one answered OK.
		for (int n = MainGameManager.GetClass().GetTicketCount(the_nine_define.E_TICKET_TYPE.STAGE); n > 0; n--)
			Assert.Equal(the_nine_messages_result.E_PROTO_RESULT.OK, enter().result);

		// With no ticket left the entry is refused with E_PROTO_INVALID_STATE, and the account's
		// inventory still shows 0 tickets, so the refusal took none.
		Assert.Equal(the_nine_messages_result.E_PROTO_RESULT.E_PROTO_INVALID_STATE, enter().result);
		Assert.Equal(0, Reply<ResAccountInven>(f => net.RequestAccountInven(f)).inven.tickets.Find(t => t.type == the_nine_define.E_TICKET_TYPE.STAGE).count);
	}

	[Fact]
	public void ASoulStoneRisesALevelOnlyWhenItsExpReachesThatLevelsTotal()
	{
		LoginTests.Login();
		IFunNetworkManager net = Singleton<IFunNetworkManager>.Instance;
		// Each call clears a stage of the SLEEP stone with a win or a loss and waits for its
		// reply.
		System.Func<int, bool, ResClearWeaponBlessingStage> clear = (stage, win) =>
			Reply<ResClearWeaponBlessingStage>(f => net.RequestClearSinsuStage(the_nine_define.E_SOULSTONE_TYPE.SLEEP, stage, win, f));

		ResClearWeaponBlessingStage half = clear(601, true);
		ResClearWeaponBlessingStage lost = clear(603, false);
		ResClearWeaponBlessingStage full = clear(601, true);
		ResClearWeaponBlessingStage under = clear(603, true);

		// The first win of 601 leaves the stone at level 0.
		Assert.Equal(0, half.soulstone.level);
		// After the loss the exp still reads 50, so the loss added none.
		Assert.Equal(50, lost.soulstone.exp);
		// A second win of 601 reaches the level's total and raises the stone to level 1.
		Assert.True(full.soulstone_levelup);
		Assert.Equal(1, full.soulstone.level);
		// The win of 603 takes the exp to 250 without another level.
		Assert.False(under.soulstone_levelup);
		Assert.Equal(250, under.soulstone.exp);
	}

	[Fact]
	public void EveryDayOffersTheFriendRaidsStagesOfEveryLevel()
	{
		LoginTests.Login();
		// Days 0 to 6: each day's group list must be non-empty.
		for (int day = 0; day < 7; day++)
		{
			List<DTAiPartyRaidStageGroupInfo> groups = GameDataManager.GetClass().GetDTAiPartyRaidStageGroupList(day);
			Assert.NotEmpty(groups);
			// Index 0 of a group's stage list is not checked; every later level must have a stage.
			foreach (DTAiPartyRaidStageGroupInfo group in groups)
				for (int level = 1; level < group.m_listStageInfo.Count; level++)
					Assert.NotNull(group.m_listStageInfo[level]);
		}
	}

	/// <summary>From the login through the town gate to the second town.</summary>
	static void SecondTown()
	{
		LoginTests.Login();
		// Thirty frames let the town settle before the NPC is clicked.
		EngineLoop.Frames(30);
		Play.Click("npc_80005");
		// The NPC's talk text shows once the click has reached the NPC.
		Play.Until(() => LobbySceneUIManager.GetClass().m_npcText.gameObject.activeSelf, 600);
		Play.Click("btn_contents");
		// The move is done once the town info names town 2, the lobby manager exists and the
		// second town's NPC object can be found.
		Play.Until(() => MainGameManager.GetClass().m_townInfo != null && MainGameManager.GetClass().m_townInfo.town_tid == 2 && LobbySceneManager.GetClass() != null && GameObject.Find("npc_80007") != null, 400);
		EngineLoop.Frames(5);
	}

	/// <summary>From the login to the second town, to the talk of its open field NPC.</summary>
	static void OpenFieldNpc()
	{
		SecondTown();
		Play.Click("npc_80007");
		Play.Until(() => LobbySceneUIManager.GetClass().m_npcText.gameObject.activeSelf, 600);
	}

	/// <summary>From the open field NPC's ready popup into the field, until the fight is on.</summary>
	static void EnterOpenField()
	{
		OpenFieldNpc();
		Play.Click("btn_contents");
		// One frame for the ready popup to open before its enter button is clicked.
		EngineLoop.Frame();
		Play.Click("btn_enter_openfield");
		Play.Until(() => BattleSceneManager.GetClass() != null && BattleSceneManager.GetClass().m_battleState == E_BATTLE_STATE.PLAY, 300);
	}

	/// <summary>
	/// A hold on a named object at an offset, and its release, through the host program's pad
	/// input.
	/// </summary>
	static void Hold(string name, float x, float y) { Example.Program.Hold(GameObject.Find(name), x, y); }
	static void Release(string name) { Example.Program.Release(GameObject.Find(name)); }

	[Fact]
	public void AnOpenFieldFromItsNpcIsFoughtSteeredWithThePadAfterAutoThroughItsGateAndLeftWithTheBackKey()
	{
		List<string> log = LobbyTests.Log(() =>
		{
			EnterOpenField();
			// The NPC's field starts on stage 98603.
			Assert.Equal(98603, MainGameManager.GetClass().m_nNowSelectOpenFieldStageTid);

			// Auto battle for a while, then the pad held to the right turns and runs the character so.
			Play.Click("btn_auto_on");
			EngineLoop.Frames(600);
			Play.Click("btn_auto_off");
			Character mine = CharacterManager.GetClass().m_NowSelectChar;
			Vector3 from = mine.transform.position;
			// The pad held 100 to the right, then released after 60 frames.
			Hold("btn_move", 100f, 0f);
			EngineLoop.Frames(60);
			Release("btn_move");
			// Facing +x is a yaw of 90 degrees; the precision of 0 decimal places lets any small
			// drift round away.
			Assert.Equal(90f, mine.transform.eulerAngles.y, 0);
			// Nothing blocks a character controller's move, so 60 frames of running take it more
			// than one unit along x.
			Assert.True(mine.transform.position.x - from.x > 1f);

			// Forward to the gate: the field's warp stage.
			BattleSceneManager first = BattleSceneManager.GetClass();
			Hold("btn_move", 0f, 100f);
			// Held forward until the gate switches the stage to 98602.
			Play.Until(() => MainGameManager.GetClass().m_nNowSelectOpenFieldStageTid == 98602, 2000);
			Release("btn_move");
			Play.Until(() => BattleSceneManager.GetClass() != null && BattleSceneManager.GetClass() != first && BattleSceneManager.GetClass().m_battleState == E_BATTLE_STATE.PLAY, 300);

			EngineLoop.Frames(60);
			// Input.Key is read in the frame after it is given, so two frames let the back key be
			// read and its popup open.
			Input.Key(KeyCode.Escape);
			EngineLoop.Frames(2);
			Play.Click("btn_yes");
			Play.Until(() => MainGameManager.GetClass().m_nowSceneType == E_SCENE_TYPE.LOBBY && LobbySceneUIManager.GetClass() != null, 300);
		});

		// Scene loads log Scene loaded: and the scene's name, so two lines mean the field and the
		// warp each loaded the battle scene once.
		Assert.Equal(2, log.FindAll(l => l == "Scene loaded: BattleSceneBase").Count);
		Assert.Contains("C -> S : game_town_ReqLeaveOpenField", log);
		Assert.DoesNotContain(log, l => l.StartsWith("Exception"));
	}

	[Fact]
	public void AnOpenFieldsMonstersAttackThePlayerStandingAmongThemWhoFallsAndTheRetrysCancelGoesToTown()
	{
		List<string> log = LobbyTests.Log(() =>
		{
			EnterOpenField();
			UISprite hpFill = GameObject.Find("CharInfo_0/hp_gauge/spr_fill").GetComponent<UISprite>();
			// The wait needs the player's HP bar below half but not empty, which shows that the
			// monsters' hits landed before the fall.
			Play.Until(() => hpFill.fillAmount > 0f && hpFill.fillAmount < 0.5f, 4000);
			Play.Until(() => GameObject.Find("PopupStageModeRetry/btn_cancel") != null, 4000);
			Assert.Equal(0, CharacterManager.GetClass().m_NowSelectChar.m_charStatus.m_lNowHp);
			// The retry popup's cancel gives up the field and returns to the town, where the
			// field's NPC stands again.
			Play.Click("PopupStageModeRetry/btn_cancel");
			Play.Until(() => MainGameManager.GetClass().m_nowSceneType == E_SCENE_TYPE.LOBBY && LobbySceneUIManager.GetClass() != null, 300);
			EngineLoop.Frame();
			Assert.NotNull(GameObject.Find("npc_80007"));
		});

		Assert.Contains(log, l => l.StartsWith("Damage") && l.EndsWith("to the player's side"));
		Assert.Contains("C -> S : game_town_ReqLeaveOpenField", log);
		Assert.DoesNotContain(log, l => l.StartsWith("Exception"));
	}

	[Fact]
	public void AHuntShownInTheTownIsWalkedToInItsFieldWhereItsMonstersKillsCompleteItAndTheTownThenShowsTheNext()
	{
		QuestManager quests = null;
		List<string> log = LobbyTests.Log(() =>
		{
			ContentTests.Town();
			quests = MainGameManager.GetClass().GetQuestManager();
			// The real-time PvP popup shows first on entering the town; only once it is closed
			// does the hunt popup appear.
			Play.Until(() => LobbySceneUIManager.GetClass().m_realTimePvpePopup.gameObject.activeSelf, 30);
			Play.Click("RealTimePvpPopup/m_btnClose");
			Play.Until(() => GameObject.Find("HuntQuestPopup") != null, 60);
			Assert.Equal("Goblin Hunt", GameObject.Find("HuntQuestPopup/m_lblTitle").GetComponent<UILabel>().text);
			// The hunt's go button opens the field's ready popup, whose enter button leads to
			// field 98601.
			Play.Click("HuntQuestPopup/m_btnGo");
			EngineLoop.Frame();
			Play.Click("btn_enter_openfield");
			Play.Until(() => BattleSceneManager.GetClass() != null && BattleSceneManager.GetClass().m_battleState == E_BATTLE_STATE.PLAY, 300);
			Assert.Equal(98601, MainGameManager.GetClass().m_nNowSelectOpenFieldStageTid);

			// The player walks toward the hunt's area until the pad takes over.
			Character mine = CharacterManager.GetClass().m_NowSelectChar;
			// The quest auto walks the player forward; past z 10 it is checked as on.
			Play.Until(() => mine.transform.position.z > 10f, 600);
			Assert.True(BattleSceneUIManager.GetClass().IsOpenFieldQuestAuto());
			Hold("btn_move", 0f, 100f);
			// One frame of the pad held is enough to switch the quest auto off.
			EngineLoop.Frame();
			Assert.False(BattleSceneUIManager.GetClass().IsOpenFieldQuestAuto());
			// The pad takes the player on into area 1, where the hunt's monsters are.
			Play.Until(() => BattleAreaManager.GetClass().m_nNowAreaNum == 1, 600);
			Release("btn_move");

			// Each goblin counts on the field's quest rows; the tenth completes the hunt.
			UserQuestData hunt = quests.GetUserQuestList(E_QUEST_TYPE.HUNT).Find(q => q.nTid == 70007);
			Play.Click("btn_auto_on");
			Play.Until(() => hunt.nCount > 0, 1200);
			// The row's count is built from hunt.nCount at that moment, so this check matches
			// whatever count the kills have reached.
			Assert.Equal("Defeat 10 Cave Goblins (" + hunt.nCount + "/10)", GameObject.Find("OpenFieldQuestNavigation/lbl_target_0").GetComponent<UILabel>().text);
			Assert.Equal("Cave Goblin", GameObject.Find("OpenFieldQuestNavigation/alarm/lbl_alarm").GetComponent<UILabel>().text);
			Play.Until(() => quests.IsCompleteQuest(70007), 2400);

			Input.Key(KeyCode.Escape);
			EngineLoop.Frames(2);
			// The back key's popup, then its yes, leads back to the town; StartPopups lets the
			// town's popups show again so that the next hunt is offered.
			BackToTown("btn_yes");
			ContentTests.StartPopups();
			Play.Until(() => GameObject.Find("HuntQuestPopup") != null, 120);
			Assert.Equal("The Goblin Pack", GameObject.Find("HuntQuestPopup/m_lblTitle").GetComponent<UILabel>().text);
		});

		// The hunt is completed exactly once: a single ReqQuestCompleted request in the log.
		Assert.Single(log, l => l == "C -> S : game_quest_ReqQuestCompleted");
		Assert.DoesNotContain(log, l => l.StartsWith("Exception"));
	}

	[Fact]
	public void ABattleItemTappedInTheOpenFieldsReadyPopupIsBoughtForItsPriceOnEntry()
	{
		List<string> log = LobbyTests.Log(() =>
		{
			OpenFieldNpc();
			Play.Click("btn_contents");
			EngineLoop.Frame();
			// The item's price comes from the shop table, and the gold is read before the item is
			// chosen.
			int price = GameDataManager.GetClass().GetDTShopInfo(60003).priceValue;
			int gold = MainGameManager.GetClass().GetMoney(E_MONEY_TYPE.GOLD);
			Assert.Equal(price.ToString(), GameObject.Find("stage_item_icons/icon_1/lbl_price").GetComponent<UILabel>().text);
			// No check mark shows until the item's icon is tapped.
			Assert.Null(GameObject.Find("icon_1/spr_check"));

			Play.Click("stage_item_icons/icon_1");
			EngineLoop.Frame();
			Assert.NotNull(GameObject.Find("icon_1/spr_check"));
			Play.Click("btn_enter_openfield");
			Play.Until(() => BattleSceneManager.GetClass() != null && BattleSceneManager.GetClass().m_battleState == E_BATTLE_STATE.PLAY, 300);
			// The item is paid for only when the field is entered: gold falls by the price then.
			Assert.Equal(gold - price, MainGameManager.GetClass().GetMoney(E_MONEY_TYPE.GOLD));
		});

		Assert.Contains("C -> S : game_ReqBuyShopItems", log);
		Assert.DoesNotContain(log, l => l.StartsWith("Exception"));
	}

	[Fact]
	public void TheOpenFieldNpcsMissionsEventDefensesWonCompleteTheMissionsBackInTheSecondTownWhereTheNpcGivesTheReward()
	{
		QuestManager quests = null;
		List<string> log = LobbyTests.Log(() =>
		{
			OpenFieldNpc();
			quests = MainGameManager.GetClass().GetQuestManager();
			foreach (int quest in new[] { 1, 2 })
			{
				// Mission quests are numbered 70009 plus the button's number: 70010 and 70011.
				UserQuestData mission = quests.GetUserQuestList(E_QUEST_TYPE.SEQUENCE).Find(q => q.nTid == 70009 + quest);
				Play.Click("btn_quest_" + quest);
				EngineLoop.Frame();
				Play.Click("MissionQuestTalkPopup/btn_ok");
				EngineLoop.Frame();
				Assert.Equal(quest == 1 ? "Hold the Gate" : "Guard the Wagon", GameObject.Find("SpecialStageBattleReadyPopup(Clone)/lbl_title").GetComponent<UILabel>().text);
				Play.Click("btn_enter_event_stage");
				Play.Until(() => BattleSceneManager.GetClass() != null && BattleSceneManager.GetClass().m_battleState == E_BATTLE_STATE.PLAY, 300);
				// The first mission is a defense, the second a moving defense.
				Assert.Equal(quest == 1 ? E_BATTLE_MODE_TYPE.EVENT_BATTLE_DEFENSE : E_BATTLE_MODE_TYPE.EVENT_BATTLE_MOVING_DEFENSE, BattleSceneManager.GetClass().m_battleModeType);
				// The reward can be taken only after the won battle, not before.
				Assert.False(mission.EnableQuestReward());
				Play.Click("btn_auto_on");
				Play.Until(() => GameObject.Find("RaidBattleUI/Result/btn_ok") != null, 5000);
				Assert.True(mission.EnableQuestReward());

				// Back in the second town, beside the NPC.
				BackToTown("RaidBattleUI/Result/btn_ok");
				Assert.Equal(2, MainGameManager.GetClass().m_townInfo.town_tid);
				// The NPC is talked to again so that the next pass, or the hand-in below, finds
				// its quest buttons.
				Play.Click("npc_80007");
				Play.Until(() => LobbySceneUIManager.GetClass().m_npcText.gameObject.activeSelf, 600);
			}

			// The first mission's closing talk takes its reward, a box: its first draw, 10,000 gold.
			int gold = MainGameManager.GetClass().GetMoney(E_MONEY_TYPE.GOLD);
			// Only the first mission is handed in; the second stays open, as the check on 70011
			// after the run shows.
			Play.Click("btn_quest_1");
			EngineLoop.Frame();
			Assert.Equal("The gate held. Well fought.", GameObject.Find("MissionQuestTalkPopup/lbl_talk").GetComponent<UILabel>().text);
			Play.Click("MissionQuestTalkPopup/btn_ok");
			Play.Until(() => quests.IsCompleteQuest(70010), 30);
			// The reward box's first draw gives 10,000 gold.
			Assert.Equal(gold + 10000, MainGameManager.GetClass().GetMoney(E_MONEY_TYPE.GOLD));
		});

		Assert.Equal(2, log.FindAll(l => l == "RaidBattleUIController: the raid is won").Count);
		Assert.False(quests.IsCompleteQuest(70011));
		Assert.DoesNotContain(log, l => l.StartsWith("Exception"));
	}

	[Fact]
	public void TheFriendRaidTakesTwoOfTheAccountsFriendsWhoFightBesideThePlayerToItsEnd()
	{
		List<string> log = LobbyTests.Log(() =>
		{
			LoginTests.Login();
			Play.Open("FRIEND_RAID");
			Play.Click("dungeon_2/btn_enter");
			EngineLoop.Frames(5);
			Play.Click("InfoDungeon/btn_start");
			EngineLoop.Frames(5);
			Play.Click("tab_friend");
			EngineLoop.Frames(5);
			// Two of the friend slots are chosen, which the count label reads as 2/2.
			Play.Click("MemberInfoSlot(Clone)", 1);
			EngineLoop.Frames(5);
			Play.Click("MemberInfoSlot(Clone)", 3);
			EngineLoop.Frames(5);
			Assert.Equal("2/2", GameObject.Find("PartyCompose/lbl_select_friend_count").GetComponent<UILabel>().text);
			Play.Click("btn_back");
			EngineLoop.Frames(5);
			Play.Open("FRIEND_RAID");
			Play.Click("dungeon_2/btn_enter");
			EngineLoop.Frames(5);
			Play.Click("InfoDungeon/btn_start");
			EngineLoop.Frames(5);
			// Leaving and coming back drops the choice: the label reads 0/2, so the two friends
			// are chosen again before the start.
			Assert.Equal("0/2", GameObject.Find("PartyCompose/lbl_select_friend_count").GetComponent<UILabel>().text);
			Play.Click("tab_friend");
			EngineLoop.Frames(5);
			Play.Click("MemberInfoSlot(Clone)", 1);
			EngineLoop.Frames(5);
			Play.Click("MemberInfoSlot(Clone)", 3);
			EngineLoop.Frames(5);
			Play.Click("ReadyForBattle/btn_start");
			Play.Until(() => BattleSceneManager.GetClass() != null && BattleSceneManager.GetClass().m_battleState == E_BATTLE_STATE.PLAY, 300);

			List<Character> party = CharacterManager.GetClass().m_listPartyChars;
			// The party's AI members are matched, by user uid, to the names of the account's
			// friends.
			Assert.Equal(new[] { "Aria", "Cleo" }, party.FindAll(c => c.m_charType == E_CHAR_TYPE.PARTY_AI).ConvertAll(c => FriendName(c.m_userUid)).ToArray());

			// The player stands; the friends clear the first wave.
			Play.Click("btn_auto_off");
			// With auto off the player stands; the wait is for the first wave of three enemies,
			// kept in a copy because the live list changes.
			Play.Until(() => CharacterManager.GetClass().m_listEnemys.Count == 3, 300);
			List<Character> wave = new List<Character>(CharacterManager.GetClass().m_listEnemys);
			// The wave is cleared when none of its characters is left in the enemy list.
			Play.Until(() => wave.TrueForAll(c => !CharacterManager.GetClass().m_listEnemys.Contains(c)), 1500);
			// The player is still idle, so the friends alone cleared the wave.
			Assert.Equal(E_CHAR_MOTION_STATE.IDEL, CharacterManager.GetClass().m_NowSelectChar.m_nowCharMotionState);

			Play.Click("btn_auto_on");
			Play.Until(() => GameObject.Find("RaidBattleUI/Result/btn_ok") != null, 3500);
			BackToTown("RaidBattleUI/Result/btn_ok");
		});

		Assert.Contains("C -> S : FRIEND_ReqClearPartyRaidStage", log);
		Assert.DoesNotContain(log, l => l.StartsWith("Exception"));
	}

	static string FriendName(string uid)
	{
		return MainGameManager.GetClass().m_listFriendInfo.Find(f => f.uid == uid).info.name;
	}

	static void ChooseDefenders()
	{
		foreach (string flag in new[] { "spr_flag_0", "spr_flag_1" })
		{
			// A hold and its release at no offset acts as a tap on each of the two defender flags.
			Hold(flag, 0f, 0f);
			Release(flag);
		}
	}

	/// <summary>The town defense from the menu, its two defenders chosen, at a level (0 to 2).</summary>
	static void TownDefense(int level)
	{
		Play.Open("DEFENSE_STAGE");
		ChooseDefenders();
		// The level button's place is 0-based, while the level sent to the server starts at 1:
		// level_0 sends stageLevel 1.
		Play.Click("level_" + level + "/btn_icon");
		Play.Click("ReadyForBattle/btn_start");
		Play.Until(() => BattleSceneManager.GetClass() != null && BattleSceneManager.GetClass().m_battleState == E_BATTLE_STATE.PLAY, 300);
	}

	[Fact]
	public void TheTownDefenseFromTheMenuIsHeldByThePlayerAndTheTwoChosenCharactersAndWonForItsReward()
	{
		List<string> log = LobbyTests.Log(() =>
		{
			LoginTests.Login();
			int jewels = MainGameManager.GetClass().NetUserInfoMine.Inven.inven_jewel.Count;
			Play.Open("DEFENSE_STAGE");
			ChooseDefenders();
			Play.Click("btn_back");
			EngineLoop.Frames(5);
			Play.Open("DEFENSE_STAGE");
			// The chosen defenders are not kept after leaving the menu, so the start button is off
			// until they are chosen again.
			Assert.False(GameObject.Find("ReadyForBattle/btn_start").GetComponent<UIButton>().isEnabled);
			Play.Click("btn_back");
			EngineLoop.Frames(5);
			TownDefense(0);
			// The party's AI members are characters 2 and 3, the first two of the defense's list.
			Assert.Equal(new[] { 2, 3 }, CharacterManager.GetClass().m_listPartyChars.FindAll(c => c.m_charType == E_CHAR_TYPE.PARTY_AI).ConvertAll(c => c.m_charInfo.char_id).ToArray());

			Play.Click("btn_auto_on");
			// The boss alarm shows as the wave before the boss's starts.
			WaveAlarmPiece bossAlarm = BattleSceneUIManager.GetClass().m_waveAlarmManager.obj_alarmType[1];
			Play.Until(() => bossAlarm.gameObject.activeSelf, 3000);
			MonsterWaveController waves = BattleAreaManager.GetClass().GetNowMonsterWaveController();
			// When the alarm shows, the current wave is not the boss's and the next one is.
			Assert.False(waves.m_listMonsterWaveInfo[waves.m_nNowWaveCount].m_bBossWave);
			Assert.True(waves.m_listMonsterWaveInfo[waves.m_nNowWaveCount + 1].m_bBossWave);
			Assert.Equal("The boss is coming!", bossAlarm.lbl_msg.text);

			Play.Until(() => GameObject.Find("m_defenseResult/btn_ok") != null, 3500);
			Assert.Equal("Victory", GameObject.Find("m_defenseResult/lbl_result").GetComponent<UILabel>().text);
			// The won defense adds one jewel to the inventory.
			Assert.Equal(jewels + 1, MainGameManager.GetClass().NetUserInfoMine.Inven.inven_jewel.Count);
			BackToTown("m_defenseResult/btn_ok");
		});

		Assert.DoesNotContain(log, l => l.StartsWith("Exception"));
	}

	[Fact]
	public void TheSecondTownsDefenseIsWonForOneTicketAndGoesBackToTheSecondTown()
	{
		List<string> log = LobbyTests.Log(() =>
		{
			SecondTown();
			int tickets = MainGameManager.GetClass().GetTicketCount(E_TICKET_TYPE.STAGE);
			TownDefense(0);
			Play.Click("btn_auto_on");
			Play.Until(() => GameObject.Find("m_defenseResult/btn_ok") != null, 6500);
			Assert.Equal("Victory", GameObject.Find("m_defenseResult/lbl_result").GetComponent<UILabel>().text);
			BackToTown("m_defenseResult/btn_ok");
			Assert.Equal(2, MainGameManager.GetClass().m_townInfo.town_tid);
			// The defense costs one stage ticket and returns to town 2, not the first town.
			Assert.Equal(tickets - 1, MainGameManager.GetClass().GetTicketCount(E_TICKET_TYPE.STAGE));
		});

		// The request logs the server's level, which is one more than the button's place
		// (level_0).
		Assert.Contains("RequestEnterDefenseStage  stageLevel : 1", log);
		Assert.DoesNotContain(log, l => l.StartsWith("Exception"));
	}

	[Fact]
	public void TheTownDefensesTargetStandsOnItsGaugeAndItsFallLosesTheDefense()
	{
		List<string> log = LobbyTests.Log(() =>
		{
			LoginTests.Login();
			TownDefense(2);
			Play.Click("btn_auto_off");
			Character target = CharacterManager.GetClass().GetDefenseTarget();
			// TownDefense(2) is server level 3; the stage info of that level names the target
			// monster.
			DTDefenseStageInfo stage = GameDataManager.GetClass().GetDTDefenseStageInfo(1, (the_nine_define.E_DEFENSE_STAGE_LEVEL)3);
			Assert.Equal(stage.nDefenseTargetMonsterTid, target.m_charStatus.m_dtMonsterInfo.nTid);
			Assert.True(BattleSceneUIManager.GetClass().m_defenseTargetGauageCtrl.gameObject.activeInHierarchy);

			// With auto off, the target falls and the defense is lost.
			Play.Until(() => GameObject.Find("m_defenseResult/btn_ok") != null, 1500);
			Assert.Equal(0, target.m_charStatus.m_lNowHp);
			Assert.Equal(E_BATTLE_STATE.DIE, BattleSceneManager.GetClass().m_battleState);
			Assert.Equal("Defeat", GameObject.Find("m_defenseResult/lbl_result").GetComponent<UILabel>().text);
			BackToTown("m_defenseResult/btn_ok");
		});

		Assert.DoesNotContain(log, l => l.StartsWith("Exception"));
	}

	[Fact]
	public void AMonstersFireOrThunderHitHurtsAsMuchAsItsPlainHitAgainstNoResistance()
	{
		LoginTests.Login();
		OpenStage(0);
		StartStage();
		Play.Click("btn_auto_on");
		Character mine = CharacterManager.GetClass().m_NowSelectChar;
		// The loop waits for an enemy that has the skill, builds that skill's hit, and copies it
		// into a hit with no attribute.
		foreach (int skill in new[] { 1901, 1903 })
		{
			Play.Until(() => CharacterManager.GetClass().m_listEnemys.Exists(c => c.m_charStatus.GetSkillInfoBySkillTid(skill) != null), 2000);
			Character mob = CharacterManager.GetClass().m_listEnemys.Find(c => c.m_charStatus.GetSkillInfoBySkillTid(skill) != null);
			DamageInfo hit = mob.MakeDamageInfo(mob.m_charStatus.GetSkillInfoBySkillTid(skill), 0);
			DamageInfo plain = new DamageInfo();
			plain.SetDataForRealTime(hit);
			plain.m_attrivuteType = the_nine_define.E_ATTRIBUTE_TYPE.NONE;

			Assert.Equal(skill == 1901 ? the_nine_define.E_ATTRIBUTE_TYPE.FIRE : the_nine_define.E_ATTRIBUTE_TYPE.THUNDER, hit.m_attrivuteType);
			// The plain hit hurts more than the hit's fixed part alone.
			Assert.True(mine.GetTotalDamage(plain, false, 100) > hit.m_nFixedDamageValue);
			// Against no resistance, the fire or thunder hit and the copy with no attribute must
			// do the same damage.
			Assert.Equal(mine.GetTotalDamage(plain, false, 100), mine.GetTotalDamage(hit, false, 100));
		}
	}
}
