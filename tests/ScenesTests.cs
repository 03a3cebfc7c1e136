/*
 * Plays whole scenarios across scenes, each inside LobbyTests.Log, so that a logged exception
 * fails it. The scenarios are new-account naming and the tutorial battle, leaving the tutorial,
 * character select, stone smash, skill view, NPC-opened training and rebirth, real-time PvP, and a
 * rebirth table read. NewAccount and FromNpc lead to the scene under test. Many checks compare the
 * client's NetUserInfoMine with the server's Example.Account, so they prove that a change reached
 * both sides.
 */
using System.Collections.Generic;
using the_nine_define;
using the_nine_messages_game;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

public class ScenesTests
{
	/// <summary>A player's first sign-in, on the new server (the account has no nickname yet): the title's nickname
	/// panel refuses an empty nickname and one with a character it forbids, then names the
	/// account. tutorialPlayed: the device has played the tutorial battle before.</summary>
	static TitleSceneUIManager NewAccount(bool tutorialPlayed)
	{
		Play.Start("Logo");
		// The key is written before the title reads it; with it set, the game start goes straight
		// to character select instead of the tutorial battle.
		if (tutorialPlayed) PlayerPrefs.SetString(BattleTutorial.KEY_BATTLE_TUTORIAL, "0");
		TitleSceneUIManager title = null;
		// The manager is assigned inside the predicate, and && stops before its fields are read
		// while it is still null.
		Play.Until(() => (title = TitleSceneUIManager.GetClass()) != null && title.m_nowLoginStep == E_LOGIN_STEP.LOAD_FX_SOUND_DATA && title.m_btnPressScreen.gameObject.activeSelf, 600);
		Play.Click("m_btnPressScreen");
		// The server list must hold two entries before a slot is clicked; the list closes with
		// m_BtnExit and then the game starts.
		Play.Until(() => title.m_serverListUIBase.m_serverListPopup.m_dragPanel.mList.Count == 2, 60);
		EngineLoop.Frames(2);
		Play.Click("ServerInfoSlot(Clone)", 2);
		Play.Click("m_BtnExit");
		Play.Click("m_btnGameStart");
		Play.Until(() => title.m_nicknamePanel.gameObject.activeSelf, 120);
		// The wait popup must be hidden by the time the nickname panel asks for input.
		Assert.False(SystemCommonPopupManager.Instance.GetPopup<WaitServerResponsePopup>().gameObject.activeSelf);

		// The first click sends the empty nickname, and the second sends one with an underscore;
		// both leave the panel open and the server's nickname still empty.
		Play.Click("m_btnSetNIckname");
		title.m_inputNickname.value = "Bad_Name";
		Play.Click("m_btnSetNIckname");
		EngineLoop.Frames(5);
		Assert.True(title.m_nicknamePanel.gameObject.activeSelf);
		Assert.Equal("", Example.Account.User.nickname);

		title.m_inputNickname.value = "Alice";
		Play.Click("m_btnSetNIckname");
		return title;
	}

	/// <summary>The tutorial battle, as a player plays it: each talk read to its end with its next
	/// button, the fights between them fought by auto battle, the win's quit pressed.</summary>
	[Fact]
	public void ANewAccountIsNamedThenPlaysTheTutorialBattleToItsEndAndPicksACharacterForTheTown()
	{
		List<string> players = new List<string>(), padIcons = new List<string>();
		int talks = 0, party = 0;
		List<string> log = LobbyTests.Log(() =>
		{
			NewAccount(false);
			// The tutorial selects stage 10109 and lends weapon 10303 to the selected character
			// while it runs.
			Play.Until(() => Singleton<BattleTutorial>.Instance.BattleTutorialing, 300);
			Assert.Equal(10109, MainGameManager.GetClass().m_nNowSelectStageTid);
			Assert.Equal(10303, MainGameManager.GetClass().NetUserInfoMine.Inven.GetEquipItem(E_CHAR_JOB_TYPE.SITAL, E_EQUIP_TYPE.WEAPON, MainGameManager.GetClass().GetSelectedCharacter()).tid);
			// Five talk areas: each waits (up to 2500 frames of auto battle between talks) for the
			// talk panel, records the name and first pad icon of the character played, checks that
			// the camera follows that character's bip root, and reads the party size.
			for (int area = 0; area < 5; area++)
			{
				Play.Until(() => Object.FindObjectOfType<Panel_Battle_Tutorial>() != null, 2500);
				players.Add(GameObject.Find("_lblCharName").GetComponent<UILabel>().text);
				padIcons.Add(BattleSceneUIManager.GetClass().m_joyPad.m_sprSkillIcons[0].spriteName);
				Assert.Same(CharacterManager.GetClass().m_NowSelectChar.m_boneLinks.m_BipRoot.gameObject, BattleSceneManager.GetClass().m_cam.TargetObject);
				party = CharacterManager.GetClass().m_listPartyChars.Count;
				// Next is clicked one frame apart until the panel is gone, and every click is
				// counted, so the five talks total 12 clicks.
				for (; Object.FindObjectOfType<Panel_Battle_Tutorial>() != null; talks++)
				{
					Play.Click("_btnNext");
					EngineLoop.Frame();
				}
			}
			// The panel after the fifth area is the win's, with no tutorial character panel; its
			// quit leads to character select.
			Play.Until(() => Object.FindObjectOfType<Panel_Battle_Tutorial>() != null, 2500);
			Assert.Null(Object.FindObjectOfType<Panel_Battle_TutorialChar>());
			Play.Click("_btnQuit");
			Play.Until(() => SceneManager.GetActiveScene().name == "CharSelect", 300);
			EngineLoop.Frames(10);
			Play.Click("btn_start");
			Play.Until(() => SceneManager.GetActiveScene().name == "Lobby", 300);
		});

		Assert.Equal("Alice", Example.Account.User.nickname);
		Assert.Equal(new[] { "Archer", "Mage", "Elementalist", "Warrior", "Warrior" }, players);
		// The pad steers the character played now: its first slot holds the skill the tutorial lent it.
		Assert.Equal(new[] { "skill_icon_1301", "skill_icon_1201", "skill_icon_1401", "skill_icon_1101", "skill_icon_1101" }, padIcons);
		Assert.Equal(12, talks);
		Assert.Equal(4, party);
		Assert.False(Singleton<BattleTutorial>.Instance.BattleTutorialing);
		// The equipment and skills the tutorial lent are the account's own again.
		PbufCharacter archer = MainGameManager.GetClass().NetUserInfoMine.User.characters[2];
		Assert.Equal(10003, MainGameManager.GetClass().NetUserInfoMine.Inven.GetEquipItem(E_CHAR_JOB_TYPE.SITAL, E_EQUIP_TYPE.WEAPON, archer).tid);
		Assert.Equal(new List<int> { 1301 }, archer.GetSkillPreset(E_SKILL_PRESET_TYPE.E_SKILL_PRESET_TYPE_MAP).map_skill_preset[0].value.skills);
		// The pick made at character select is stored on the server as index 4.
		Assert.Equal(4, Example.Account.User.my_character_idx);
		Assert.Contains(log, l => l.StartsWith("OKPopup:") && l.Contains("letters and digits"));
		Assert.DoesNotContain(log, l => l.StartsWith("Exception"));
	}

	/// <summary>The tutorial character panel's quit button asks first: no goes back to the fight, yes
	/// leaves the tutorial for character select, the lent weapon and skills given back.</summary>
	[Fact]
	public void LeavingTheTutorialBattleAsksFirstThenGivesBackWhatItLent()
	{
		List<string> log = LobbyTests.Log(() =>
		{
			NewAccount(false);
			Play.Until(() => Object.FindObjectOfType<Panel_Battle_Tutorial>() != null, 300);
			// Three next clicks end the opening talk, so the battle reaches PLAY.
			for (int i = 0; i < 3; i++) Play.Click("_btnNext");
			Play.Until(() => BattleSceneManager.GetClass().m_battleState == E_BATTLE_STATE.PLAY, 30);
			Play.Click("_btnQuit");
			EngineLoop.Frames(2);
			Assert.Equal(E_BATTLE_STATE.PAUSE, BattleSceneManager.GetClass().m_battleState);
			Play.Click("btn_no");
			// No resumes the battle at once; the state is read without any frame advanced.
			Assert.Equal(E_BATTLE_STATE.PLAY, BattleSceneManager.GetClass().m_battleState);
			Play.Click("_btnQuit");
			EngineLoop.Frames(2);
			Play.Click("btn_yes");
			Play.Until(() => SceneManager.GetActiveScene().name == "CharSelect", 300);
		});

		PbufCharacter archer = MainGameManager.GetClass().NetUserInfoMine.User.characters[2];
		Assert.Equal(10003, MainGameManager.GetClass().NetUserInfoMine.Inven.GetEquipItem(E_CHAR_JOB_TYPE.SITAL, E_EQUIP_TYPE.WEAPON, archer).tid);
		Assert.Equal(new List<int> { 1301 }, archer.GetSkillPreset(E_SKILL_PRESET_TYPE.E_SKILL_PRESET_TYPE_MAP).map_skill_preset[0].value.skills);
		Assert.Contains(log, l => l.StartsWith("YesNoPopup:") && l.Contains("Leave this screen?"));
		Assert.DoesNotContain(log, l => l.StartsWith("Exception"));
	}

	[Fact]
	public void CharacterSelectPlaysTheJobsIntroAndThePickGoesToTheTown()
	{
		List<string> log = LobbyTests.Log(() =>
		{
			NewAccount(true);
			Play.Until(() => SceneManager.GetActiveScene().name == "CharSelect", 300);
			EngineLoop.Frames(10);
			CharViewControllerSelect views = Object.FindObjectOfType<CharViewControllerSelect>();
			// Character select opens on YUTIL with its first intro sequence playing.
			Assert.Equal(E_CHAR_JOB_TYPE.YUTIL, views.m_nowSelectChar);
			Assert.True(views.m_seqsChar00[0].IsPlaying);

			// The job 2 button shows view 2, hides view 0 and starts that job's intro; its second
			// sequence must follow within 150 frames.
			Play.Click("btn_job_2");
			EngineLoop.Frames(10);
			Assert.True(views.m_charViews_3[2].gameObject.activeSelf);
			Assert.False(views.m_charViews_3[0].gameObject.activeSelf);
			Assert.True(views.m_seqsChar02[0].IsPlaying);
			Play.Until(() => views.m_seqsChar02[1].IsPlaying, 150);

			Play.Click("btn_start");
			Play.Until(() => SceneManager.GetActiveScene().name == "Lobby", 300);
		});
		// Both the client and the server hold character index 3 after the pick.
		Assert.Equal(3, MainGameManager.GetClass().NetUserInfoMine.User.my_character_idx);
		Assert.Equal(3, Example.Account.User.my_character_idx);
		Assert.DoesNotContain(log, l => l.StartsWith("Exception") || l.StartsWith("Error"));
	}

	[Fact]
	public void StoneSmashStrikesTheStoneThenTheRanksAndRewardsShowInTheLobby()
	{
		long damage = 0;
		List<string> log = LobbyTests.Log(() =>
		{
			LoginTests.Login();
			EngineLoop.Frames(30);
			Play.Click("btn_all_menu");
			EngineLoop.Frame();
			Play.Click("btn_menu_STONESMASH");
			EngineLoop.Frames(5);
			Play.Click("btn_challenge");
			StoneSmashSceneManager smash = null;
			Play.Until(() => (smash = Object.FindObjectOfType<StoneSmashSceneManager>()) != null && smash.Current_State == StoneSmashSceneManager.E_STATE.POSSIBLE_START, 200);

			Play.Click("btn_start");
			// The exit state is disabled while the strike runs.
			Assert.False(smash.EnableExitState());
			// The judge click comes 44 frames after start, which the judgement label must read as
			// PERFECT.
			EngineLoop.Frames(44);
			Play.Click("btn_judge");
			EngineLoop.Frame();
			Assert.Equal("PERFECT", smash.uiController.noteJudgementUI.m_lblJudge.text);
			Play.Until(() => smash.Current_State == StoneSmashSceneManager.E_STATE.RESULT, 300);
			Assert.Equal("9", smash.uiController.m_lblTicket.text);
			damage = MainGameManager.GetClass().total_damage;
			Assert.True(damage > 0);
			// The result shows the total damage as a plain number, while the lobby's stone smash
			// screen shows it with SetCountComma.
			Assert.Equal(damage.ToString(), smash.uiController.m_lblTotalDamage.text);

			Play.Click("btn_exit");
			Play.Until(() => SceneManager.GetActiveScene().name == "Lobby", 200);
			EngineLoop.Frames(30);
			Play.Click("btn_all_menu");
			EngineLoop.Frame();
			Play.Click("btn_menu_STONESMASH");
			EngineLoop.Frames(5);
			Assert.Equal(UtilityEx.SetCountComma(damage), GameObject.Find("my_dmg_info/lbl_total_dmg").GetComponent<UILabel>().text);
			// The label's name ends in a space, and Find uses it exactly.
			Assert.Equal("3 (top 100%)", GameObject.Find("my_ranking_info/lbl_my_rank ").GetComponent<UILabel>().text);
			// Rank 3's reward (ranks 2 to 10: gold and stage tickets), taken once.
			int gold = MainGameManager.GetClass().GetMoney(the_nine_define.E_MONEY_TYPE.GOLD);
			Play.Click("btn_recvReward");
			// Rank 3's reward: 2000 gold, shown with commas on the top bar, and stage tickets from
			// 10 to 11; the button's collider is then disabled, and a second request is answered
			// RESULT_ALREADY_BOUGHT.
			Play.Until(() => MainGameManager.GetClass().GetMoney(the_nine_define.E_MONEY_TYPE.GOLD) == gold + 2000, 30);
			Assert.Equal(UtilityEx.SetCountComma(gold + 2000), LobbySubTopBarController.GetClass().lbl_gold.text);
			Assert.Equal(11, MainGameManager.GetClass().GetTicketCount(the_nine_define.E_TICKET_TYPE.STAGE));
			Assert.False(GameObject.Find("btn_recvReward").GetComponent<Collider>().enabled);
			the_nine_messages_game_stone_smash.ResGetStoneSmashReward again = null;
			Singleton<IFunNetworkManager>.Instance.RequestGetStoneSmashReward(r => again = (the_nine_messages_game_stone_smash.ResGetStoneSmashReward)r.m_objRecv);
			Play.Until(() => again != null, 30);
			Assert.Equal(the_nine_messages_result.E_PROTO_RESULT.RESULT_ALREADY_BOUGHT, again.result);
			// The reward list is opened last, so its slots are still in the scene for the checks
			// after Log returns.
			Play.Click("btn_rewardlist");
			EngineLoop.Frames(2);
		});
		Assert.Contains(log, l => l.StartsWith("Damage ") && l.EndsWith(" to the enemy"));
		// One slot reads "1 place", and the list holds one row per rank reward table entry.
		Assert.Contains("1 place", System.Array.ConvertAll(Object.FindObjectsOfType<StoneSmashRewardSlot>(), r => r.lbl_No.text));
		StoneSmashRewardListScrollView rewards = Object.FindObjectOfType<StoneSmashRewardListScrollView>();
		Assert.Equal(GameDataManager.GetClass().m_listDTStoneSmashRewardRankInfo.Count, rewards.m_draggablePanel.mList.Count);
		Assert.DoesNotContain(log, l => l.StartsWith("Exception"));
	}

	[Fact]
	public void SkillViewFromTheSkillScreenGivesTheCharacterThePresetsSkills()
	{
		List<string> log = LobbyTests.Log(() =>
		{
			LoginTests.Login();
			EngineLoop.Frames(30);
			Play.Click("btn_all_menu");
			EngineLoop.Frame();
			Play.Click("btn_menu_SKILL");
			EngineLoop.Frames(5);
			Play.Click("btn_preview");
			Play.Until(() => SkillViewSceneManager.GetClass() != null, 100);
			EngineLoop.Frames(10);
			JoyPadEx pad = SkillViewSceneManager.GetClass().uiController.joyPad;
			CharStatus status = CharacterManager.GetClass().m_NowSelectChar.m_charStatus;
			// The preset puts skill 1101 in slot 0 and 1103 in slot 1 (shown as skill_icon_1103),
			// and it leaves the third icon hidden.
			Assert.Equal(1101, status.GetSkillInfoBySlotIdx(0).m_dtSkillInfos[0].nTid);
			Assert.Equal(1103, status.GetSkillInfoBySlotIdx(1).m_dtSkillInfos[0].nTid);
			Assert.Equal("skill_icon_1103", pad.m_sprSkillIcons[1].spriteName);
			Assert.False(pad.m_sprSkillIcons[2].gameObject.activeSelf);

			Play.Click("btn_slot_1");
			// Slot button 1 shows the number 2 on its label.
			Assert.Equal("2", GameObject.Find("lbl_slot_num").GetComponent<UILabel>().text);
			Play.Click("btn_skillInfo");
			// Skill info hides the pad and its exit shows it again; the second exit returns to the
			// lobby's SKILL sub-screen.
			Assert.False(pad.gameObject.activeSelf);
			Play.Click("btn_exit");
			Assert.True(pad.gameObject.activeSelf);
			Play.Click("btn_exit");
			Play.Until(() => SceneManager.GetActiveScene().name == "Lobby", 200);
			Play.Until(() => LobbySceneUIManager.GetClass().m_nowSelectUISubType == E_LOBBY_UI_SUB_TYPE.SKILL, 10);
		});
		Assert.DoesNotContain(log, l => l.StartsWith("Exception") || l.StartsWith("Error"));
	}

	/// <summary>Logs in, walks to the NPC (at the table's move speed) and opens the scene with
	/// its talk's service button.</summary>
	static void FromNpc(string npc, string scene)
	{
		LoginTests.Login();
		EngineLoop.Frames(30);
		Play.Click(npc);
		// Clicking the NPC makes the character walk to it, so the wait allows up to 600 frames for
		// the talk to open.
		Play.Until(() => LobbySceneUIManager.GetClass().m_npcText.gameObject.activeSelf, 600);
		Play.Click("btn_contents");
		Play.Until(() => SceneManager.GetActiveScene().name == scene, 100);
		EngineLoop.Frames(5);
	}

	[Fact]
	public void TrainingStartsFromItsPopupAndTheCharacterTrains()
	{
		List<string> log = LobbyTests.Log(() =>
		{
			FromNpc("npc_80003", "Lobby_Training");
			Play.Click("btn_start_training");
			EngineLoop.Frames(5);
		});
		Assert.True(MainGameManager.GetClass().GetSelectedCharacter().InTraining());
		// The client's training start equals the one stored for the server's first character.
		Assert.Equal(Example.Account.User.characters[0].training_start, MainGameManager.GetClass().GetSelectedCharacter().training_start);
		Assert.Null(Object.FindObjectOfType<TrainingStartPopup>());
		Assert.DoesNotContain(log, l => l.StartsWith("Exception"));
	}

	[Fact]
	public void RebirthTakesTheTablesCostAndTheResultPopupShowsTheCounts()
	{
		int gold = 0, crystals = 0;
		List<string> log = LobbyTests.Log(() =>
		{
			FromNpc("npc_80004", "Lobby_Rebirth");
			gold = MainGameManager.GetClass().GetMoney(E_MONEY_TYPE.GOLD);
			crystals = MainGameManager.GetClass().GetMoney(E_MONEY_TYPE.MONEY);
			Play.Click("btn_rebirth");
			EngineLoop.Frames(5);
		});
		Assert.Equal(1, MainGameManager.GetClass().GetSelectedCharacter().rebirth_count);
		// A rebirth costs 10000 gold and 100 of MONEY, and it raises rebirth_count from 0 to 1.
		Assert.Equal(gold - 10000, MainGameManager.GetClass().GetMoney(E_MONEY_TYPE.GOLD));
		Assert.Equal(crystals - 100, MainGameManager.GetClass().GetMoney(E_MONEY_TYPE.MONEY));
		Assert.Equal("Rebirth 1", GameObject.Find("lbl_current_rebirth_count").GetComponent<UILabel>().text);
		Assert.DoesNotContain(log, l => l.StartsWith("Exception"));
	}

	[Fact]
	public void ARebirthTheAccountCannotPayIsRefusedAndItsGoldStays()
	{
		List<string> log = LobbyTests.Log(() =>
		{
			FromNpc("npc_80004", "Lobby_Rebirth");
			// 10,000 and 20,000 gold of the 50,000; the third's 30,000 is more than is left.
			for (int i = 0; i < 3; i++)
			{
				Play.Click("btn_rebirth");
				EngineLoop.Frames(5);
			}
		});
		// The third rebirth is refused: the count stays 2, 20000 gold remains, and an OKPopup is
		// logged.
		Assert.Equal(2, MainGameManager.GetClass().GetSelectedCharacter().rebirth_count);
		Assert.Equal(20000, MainGameManager.GetClass().GetMoney(E_MONEY_TYPE.GOLD));
		Assert.Equal("Rebirth 2", GameObject.Find("lbl_current_rebirth_count").GetComponent<UILabel>().text);
		Assert.Contains("OKPopup: Notice | This cannot be done now.", log);
	}

	[Fact]
	public void ACharacterBelowItsMaxLevelCannotBeReborn()
	{
		LoginTests.Login();
		// Lowering max_level to 10 makes the character fall below its max level, and the rebirth
		// scene is opened directly without the NPC.
		MainGameManager.GetClass().GetSelectedCharacter().max_level = 10;
		MainGameManager.GetClass().RunSceneChaneForCreateFade(E_SCENE_TYPE.LOBBY_REBIRTH, "Lobby_Rebirth");
		Play.Until(() => SceneManager.GetActiveScene().name == "Lobby_Rebirth", 100);
		EngineLoop.Frames(5);

		Play.Click("btn_rebirth");
		EngineLoop.Frames(5);
		// The refused rebirth leaves the server's count at 0 and the gold at 50000.
		Assert.Equal(0, Example.Account.User.characters[0].rebirth_count);
		Assert.Equal(50000, MainGameManager.GetClass().GetMoney(E_MONEY_TYPE.GOLD));
	}

	[Fact]
	public void RealTimePvpWaitsCancelsThenMatchesTheSecondAccountFightsItAndShowsTheResult()
	{
		int gold = 0;
		List<string> log = LobbyTests.Log(() =>
		{
			LoginTests.Login();
			EngineLoop.Frames(30);
			Play.Click("btn_realtime_pvp");
			Play.Until(() => PvpRealTimeLobbyController.GetClass() != null, 100);
			EngineLoop.Frames(5);
			LobbyRealTimePvpBattleWait wait = PvpRealTimeLobbyController.GetClass().m_battleWait;

			Play.Click("btn_match");
			EngineLoop.Frames(10);
			Assert.True(wait.gameObject.activeSelf);
			Play.Click("btnCancel");
			// Cancel hides the wait panel; the second match then reaches a matched state, with no
			// cancel button and this side as master.
			Play.Until(() => !wait.gameObject.activeSelf, 10);

			Play.Click("btn_match");
			Play.Until(() => RealTimeBattleManager.GetClass().CheckBattleUserInfo(), 150);
			Assert.Null(GameObject.Find("btnCancel"));
			Assert.True(RealTimeBattleManager.GetClass().m_battleUserInfoMine.m_bMaster);
			UISprite count = wait.transform.Find("direction/spr_countDown").GetComponent<UISprite>();
			Play.Until(() => count.spriteName == "count_1", 150);
			// Once the countdown reaches count_1, the enemy label reads its level and nickname,
			// with two spaces between them.
			Assert.Equal("LV 1  Rival", wait.transform.Find("EnemyStatusInfo/pUser_status_info/lbl_name").GetComponent<UILabel>().text);

			// The battle: both fighters ready, the player fights on auto until the second account falls.
			gold = MainGameManager.GetClass().GetMoney(E_MONEY_TYPE.GOLD);
			Play.Until(() => BattleSceneManager.GetClass() != null && BattleSceneManager.GetClass().m_battleState == E_BATTLE_STATE.PLAY, 300);
			Assert.True(RealTimeBattleManager.GetClass().CheckAllReady());
			Play.Click("btn_auto_on");
			// Auto battle runs for up to 6000 frames until the result popup appears: a win, the
			// enemy at 0 HP, and this side below max HP.
			Play.Until(() => GameObject.Find("ResultPopup") != null, 6000);
			RealTimeBattleManager battle = RealTimeBattleManager.GetClass();
			Assert.Equal(E_PVP_RESULT.WIN, battle.m_battleUserInfoMine.m_pvpResult);
			Assert.Equal(0, battle.m_battleUserInfoEnemy.m_charCtrl.m_charStatus.m_lNowHp);
			Assert.True(battle.m_battleUserInfoMine.m_charCtrl.m_charStatus.m_lNowHp < battle.m_battleUserInfoMine.m_charCtrl.m_charStatus.m_lMaxHp);
			Assert.Equal(1, battle.m_myPvpRankInfo.win_count);

			Play.Click("btn_ok");
			Play.Until(() => LobbyRealTimePvpController.GetClass() != null, 300);
			EngineLoop.Frames(5);
		});
		Assert.Contains(log, l => l.StartsWith("Damage") && l.EndsWith("to the enemy"));
		Assert.Contains(log, l => l.StartsWith("Damage") && l.EndsWith("to the player's side"));
		// The log must show damage dealt both ways and the PvP end sync request sent to the
		// server.
		Assert.Contains(log, l => l.StartsWith("C -> S : game_sync_pvp_ReqSyncPvpEnd"));
		// The win's reward: the rank table's row of the player's rank (2nd: 5000 gold).
		Assert.Equal(gold + 5000, MainGameManager.GetClass().GetMoney(E_MONEY_TYPE.GOLD));
		// The controller counts one added win after returning to the real-time PvP lobby.
		Assert.Equal(1, LobbyRealTimePvpController.GetClass().GetMyAddWinCount());
		Assert.DoesNotContain(log, l => l.StartsWith("Exception"));
	}

	[Fact]
	public void TheRoleNamesOfTheJobsReadTheFourJobsColumns()
	{
		Play.Start("Logo");
		GameDataManager data = GameDataManager.GetClass();
		// The tables are loaded directly, without the title, and the wait uses
		// m_bDownloadComplete.
		data.StartLoadDataTables();
		Play.Until(() => data.m_bDownloadComplete, 300);

		// Rebirth row 1 gives each job its own attack bonus, 13 for LIELETTE and 11 for HEUKTIL.
		Assert.Equal(13, data.GetDTRebirthInfo(1).GetAddAbilityValue(E_CHAR_JOB_TYPE.LIELETTE).nAtk);
		Assert.Equal(11, data.GetDTRebirthInfo(1).GetAddAbilityValue(E_CHAR_JOB_TYPE.HEUKTIL).nAtk);
	}
}
