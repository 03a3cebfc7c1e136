using System.Collections.Generic;
using the_nine_messages_game;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

public class BattleTests
{
	/// <summary>From the login to the stage info popup of the stage at that place of the chapter map.</summary>
	static void OpenStage(int nIndex)
	{
		Play.Click("btn_all_menu");
		EngineLoop.Frame();
		Play.Click("btn_menu_STAGE_SELECT");
		EngineLoop.Frames(10);
		Play.Click("stage_" + nIndex);
		EngineLoop.Frames(5);
	}

	/// <summary>Starts the stage of the popup and waits until the fight is on.</summary>
	static void StartStage()
	{
		Play.Click("btn_start");
		Play.Until(() => BattleSceneManager.GetClass() != null && BattleSceneManager.GetClass().m_battleState == E_BATTLE_STATE.PLAY, 300);
		EngineLoop.Frame();
	}

	[Fact]
	public void AStageIsChosenFoughtOnAutoAndClearedAndItsStarsOpenTheNextStage()
	{
		List<string> log = LobbyTests.Log(() =>
		{
			LoginTests.Login();
			OpenStage(1);
			Assert.Null(GameObject.Find("StageInfoPopup"));
			Play.Click("stage_0");
			EngineLoop.Frames(5);
			StartStage();
			Play.Click("btn_auto_on");
			Play.Until(() => GameObject.Find("QuestTalk") != null, 3000);
			Play.Click("btn_next");
			Play.Until(() => GameObject.Find("PopupStageClear/Panel") != null, 300);
		});

		Assert.Contains(log, l => l.StartsWith("Damage") && l.EndsWith("to the enemy"));
		Assert.Contains(log, l => l.StartsWith("Damage") && l.EndsWith("to the player's side"));
		Assert.Equal(E_BATTLE_STATE.WIN, BattleSceneManager.GetClass().m_battleState);
		Assert.Equal(12, log.FindAll(l => l.EndsWith("leaves the field")).Count);
		PbufCharacter mine = MainGameManager.GetClass().GetSelectedCharacter();
		Assert.True(mine.IsClearStage(101));
		Assert.Equal(mine.stage_star_count, int.Parse(BattleSceneUIManager.GetClass().m_popupStageClear.m_lblTotalStar.text));

		log.AddRange(LobbyTests.Log(() =>
		{
			Play.Click("btn_ok");
			Play.Until(() => SceneManager.GetActiveScene().name == "Lobby" && MainGameManager.GetClass().m_nowSceneType == E_SCENE_TYPE.LOBBY, 300);
			EngineLoop.Frames(10);
			OpenStage(1);
		}));
		Assert.NotNull(GameObject.Find("StageInfoPopup"));
		Assert.DoesNotContain(log, l => l.StartsWith("Exception"));
	}

	[Fact]
	public void AFallenCharacterIsOfferedTheRetryWhichRevivesItForItsPrice()
	{
		LoginTests.Login();
		OpenStage(0);
		StartStage();
		Play.Click("btn_auto_off");
		Character mine = CharacterManager.GetClass().m_NowSelectChar;
		Play.Until(() => GameObject.Find("PopupStageModeRetry") != null, 3000);
		Assert.Equal(0, mine.m_charStatus.m_lNowHp);
		int nMoney = MainGameManager.GetClass().GetMoney(GameDataManager.GetClass().m_dtFixValue.m_stageModeRetryMoneyType);

		Play.Click("btn_ok");
		Play.Until(() => mine.m_charStatus.m_lNowHp > 0, 30);

		Assert.Equal(mine.m_charStatus.m_lMaxHp, mine.m_charStatus.m_lNowHp);
		Assert.Equal(nMoney - GameDataManager.GetClass().m_dtFixValue.nStageModeRetryCost, MainGameManager.GetClass().GetMoney(GameDataManager.GetClass().m_dtFixValue.m_stageModeRetryMoneyType));
		Assert.Null(GameObject.Find("PopupStageModeRetry"));
		Assert.Equal(E_BATTLE_STATE.PLAY, BattleSceneManager.GetClass().m_battleState);
	}

	static T Reply<T>(System.Action<DeleFuncIFun> request) where T : class
	{
		T reply = null;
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

		Assert.Equal(2, Reply<ResClearStage>(f => net.RequestClearStage(true, 2, f)).total_star_count);
		ResClearStage worse = Reply<ResClearStage>(f => net.RequestClearStage(true, 1, f));
		ResClearStage failed = Reply<ResClearStage>(f => net.RequestClearStage(false, 0, f));

		Assert.Equal(2, worse.total_star_count);
		Assert.Equal(1, worse.stage.star_count);
		Assert.Equal(2, failed.total_star_count);
		Assert.Equal(0, failed.stage.star_count);
		Reply<ResEnterStage>(f => net.RequestEnterStage(the_nine_define.E_CHAPTER_LEVEL.Normal, 0, 102, f));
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

		int nFirst = Reply<ResRevival>(f => net.ReqRevival(the_nine_define.E_CONTENT_TYPE.STAGE, f)).money.count;
		int nSecond = Reply<ResRevival>(f => net.ReqRevival(the_nine_define.E_CONTENT_TYPE.STAGE, f)).money.count;
		Reply<ResEnterStage>(f => net.RequestEnterStage(the_nine_define.E_CHAPTER_LEVEL.Normal, 0, 101, f));
		int nThird = Reply<ResRevival>(f => net.ReqRevival(the_nine_define.E_CONTENT_TYPE.STAGE, f)).money.count;

		Assert.Equal(nMoney - fix.nStageModeRetryCost, nFirst);
		Assert.Equal(nFirst - 2 * fix.nStageModeRetryCost, nSecond);
		Assert.Equal(nSecond - fix.nStageModeRetryCost, nThird);
	}

	[Fact]
	public void AMonsterThatFellComesBackFromThePoolOnItsLayer()
	{
		LoginTests.Login();
		DTResourcesInfo res = GameDataManager.GetClass().GetDTResourcesInfo(GameDataManager.GetClass().GetDTMonsterInfo(50001).nMobResTid);
		GameObject mob;
		ResPoolManager.GetClass().RentResOut(ref res, out mob);
		mob.layer = 15;
		ResPoolManager.GetClass().RestoreRes(mob);

		GameObject again;
		ResPoolManager.GetClass().RentResOut(ref res, out again);

		Assert.Same(mob, again);
		Assert.Equal((int)CHARACTER_LAYER.MONSTER, again.layer);
	}

	static void OpenScreen(string menu)
	{
		Play.Click("btn_all_menu");
		EngineLoop.Frame();
		Play.Click("btn_menu_" + menu);
		EngineLoop.Frames(10);
	}

	[Fact]
	public void ASoulStoneBattleIsWonAndRaisesTheStoneWhoseBlessingThenTakesTheWeapon()
	{
		List<string> log = LobbyTests.Log(() =>
		{
			LoginTests.Login();
			OpenScreen("SINSU_BATTLE");
			Play.Click("slot_SHOUT/btn_ready");
			Play.Click("btn_stage_1");
			StartStage();
			Play.Click("btn_auto_on");
			Play.Until(() => GameObject.Find("RaidBattleUI/Result/btn_ok") != null, 3500);
			Play.Click("RaidBattleUI/Result/btn_ok");
			Play.Until(() => MainGameManager.GetClass().m_nowSceneType == E_SCENE_TYPE.LOBBY && LobbySceneUIManager.GetClass() != null, 300);
			EngineLoop.Frames(10);

			// What the weapon's info popup does on its blessing button: the blessing opens for it.
			PbufCharacter mine = MainGameManager.GetClass().GetSelectedCharacter();
			Assert.Equal(1, mine.GetSoulStone(the_nine_define.E_SOULSTONE_TYPE.SHOUT).level);
			string weapon = mine.map_equip_item.Find(e => e.key == (int)the_nine_define.E_EQUIP_TYPE.WEAPON).value;
			WeaponBlessingBaseController.GetClass().m_bEquipMode = true;
			WeaponBlessingBaseController.GetClass().m_equipModeSelectItemUId = weapon;
			OpenScreen("WEAPON_BLESSING");
			Play.Click("slot_SHOUT/btn_equip");
			EngineLoop.Frame();
			Play.Click("PopupEquipWeaponBlessing/btn_ok");
			Play.Until(() => mine.GetWeaponBlessingSlot(the_nine_define.E_SOULSTONE_TYPE.SHOUT).uid == weapon, 30);
		});

		Assert.Equal(WeaponUid(), Example.Account.User.GetSelectedCharacter().GetWeaponBlessingSlot(the_nine_define.E_SOULSTONE_TYPE.SHOUT).uid);
		Assert.DoesNotContain(log, l => l.StartsWith("Exception"));
	}

	static string WeaponUid()
	{
		return MainGameManager.GetClass().GetSelectedCharacter().map_equip_item.Find(e => e.key == (int)the_nine_define.E_EQUIP_TYPE.WEAPON).value;
	}

	[Fact]
	public void TheDefenseIsHeldByTheOtherJobsAndOnlyAWonOneGivesTheLevelsRewards()
	{
		LoginTests.Login();
		IFunNetworkManager net = Singleton<IFunNetworkManager>.Instance;
		Assert.Equal(new List<int> { 2, 3, 4 }, MainGameManager.GetClass().GetDefenseCharaterIdList());
		int nTickets = MainGameManager.GetClass().GetTicketCount(the_nine_define.E_TICKET_TYPE.STAGE);

		the_nine_messages_game_town.ResEnterDefenseStage enter = Reply<the_nine_messages_game_town.ResEnterDefenseStage>(f => net.RequestEnterDefenseStage(new List<int> { 2, 3 }, (the_nine_define.E_DEFENSE_STAGE_LEVEL)1, f));
		the_nine_messages_game_town.ResClearDefenseStage lost = Reply<the_nine_messages_game_town.ResClearDefenseStage>(f => net.RequestClearDefenseStage(false, f));
		the_nine_messages_game_town.ResClearDefenseStage won = Reply<the_nine_messages_game_town.ResClearDefenseStage>(f => net.RequestClearDefenseStage(true, f));

		Assert.Equal(nTickets - 1, enter.ticket.count);
		Assert.Empty(lost.reward.inven_jewel);
		Assert.Equal(new[] { 30001, 30002 }, won.reward.inven_jewel.ConvertAll(j => j.tid).ToArray());
		Assert.Equal(2, won.defense_stage_enter_count);
	}

	[Fact]
	public void ASoulStoneRisesALevelOnlyWhenItsExpReachesThatLevelsTotal()
	{
		LoginTests.Login();
		IFunNetworkManager net = Singleton<IFunNetworkManager>.Instance;
		System.Func<int, bool, ResClearWeaponBlessingStage> clear = (stage, win) =>
			Reply<ResClearWeaponBlessingStage>(f => net.RequestClearSinsuStage(the_nine_define.E_SOULSTONE_TYPE.SLEEP, stage, win, f));

		ResClearWeaponBlessingStage half = clear(601, true);
		ResClearWeaponBlessingStage lost = clear(603, false);
		ResClearWeaponBlessingStage full = clear(601, true);
		ResClearWeaponBlessingStage under = clear(603, true);

		Assert.Equal(0, half.soulstone.level);
		Assert.Equal(50, lost.soulstone.exp);
		Assert.True(full.soulstone_levelup);
		Assert.Equal(1, full.soulstone.level);
		Assert.False(under.soulstone_levelup);
		Assert.Equal(250, under.soulstone.exp);
	}

	[Fact]
	public void EveryDayOffersTheFriendRaidsStagesOfEveryLevel()
	{
		LoginTests.Login();
		for (int day = 0; day < 7; day++)
		{
			List<DTAiPartyRaidStageGroupInfo> groups = GameDataManager.GetClass().GetDTAiPartyRaidStageGroupList(day);
			Assert.NotEmpty(groups);
			foreach (DTAiPartyRaidStageGroupInfo group in groups)
				for (int level = 1; level < group.m_listStageInfo.Count; level++)
					Assert.NotNull(group.m_listStageInfo[level]);
		}
	}

	[Fact]
	public void AnOpenFieldIsEnteredFromItsReadyPopupAndItsGateLeadsToTheFieldsWarpStage()
	{
		List<string> log = LobbyTests.Log(() =>
		{
			LoginTests.Login();
			// What the open field NPC's talk does.
			SystemCommonPopupManager.Instance.GetPopup<SpecialStageBattleReadyPopup>().ShowForOpenField(98501);
			EngineLoop.Frame();
			Play.Click("btn_enter_openfield");
			Play.Until(() => BattleSceneManager.GetClass() != null && BattleSceneManager.GetClass().m_battleState == E_BATTLE_STATE.PLAY, 300);
			Assert.Equal(98601, MainGameManager.GetClass().m_nNowSelectOpenFieldStageTid);

			// The joypad held forward, as the example's press does.
			Input.touchCount = 1;
			try
			{
				GameObject.Find("btn_move").SendMessage("OnPress", true, SendMessageOptions.DontRequireReceiver);
				Play.Until(() => MainGameManager.GetClass().m_nNowSelectOpenFieldStageTid == 98602, 2000);
			}
			finally { Input.touchCount = 0; }
		});

		Assert.Contains(log, l => l == "Scene loaded: BattleSceneBase");
		Assert.DoesNotContain(log, l => l.StartsWith("Exception"));
	}
}
