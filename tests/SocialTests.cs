/*
 * Plays the Lobby's friend, guild, chat and mail screens from a fresh login, mostly inside
 * LobbyTests.Log, and checks MainGameManager's state, on-screen labels and the logged requests.
 * The log's "C -> S :" lines are the requests the client sends, so a refused input is proven by
 * its request line being absent. CreateGuild is the entry for the guild tests and leaves its
 * result popup open for the btn_ok most of them tap next.
 */
using System.Collections.Generic;
using the_nine_define;
using UnityEngine;
using Xunit;

/// <summary>The Lobby's friends, guild, chat and mail screens, played from the login.</summary>
public class SocialTests
{
	static void Click(string name, int n = 0)
	{
		// Five frames follow each click; n selects among matching objects, counting from 1, as the
		// second recommended guild, Storm, shows.
		Play.Click(name, n);
		EngineLoop.Frames(5);
	}

	static MainGameManager Game { get { return MainGameManager.GetClass(); } }

	/// <summary>A login, then the guild made with that name (the popup's create button).</summary>
	static void CreateGuild(string name)
	{
		LoginTests.Login();
		Play.Open("GUILD");
		Click("btn_create_guild");
		Play.Type("input_guild_name", name);
		Click("Common/btn_create");
		// Five further frames beyond the click's own, before the caller reads the result.
		EngineLoop.Frames(5);
	}

	/// <summary>
	/// The first OKPopup found; the tests read its message to see why an input was refused.
	/// </summary>
	static OKPopup Popup() { return Object.FindObjectOfType<OKPopup>(); }

	[Fact]
	public void FriendsTakeAPointAcceptARequestAndRemoveAFriend()
	{
		List<string> log = LobbyTests.Log(() =>
		{
			LoginTests.Login();
			Play.Open("FRIEND");
			// Takes row 2's friendship point, which ends with friend cash of 30.
			Click("btn_accept", 2);
			// Removal needs the yes that follows.
			Click("btn_remove", 3);
			Click("btn_yes");
			Click("tab_accept");
			Click("btn_accept_friend", 1);
			Click("tab_friend");
			// 180 frames pass before the refresh button is checked as enabled.
			EngineLoop.Frames(180);
		});

		Assert.Equal(30, Game.GetMoney(E_MONEY_TYPE.EMT_FRIENDCASH));
		Assert.Equal(new[] { "Aria", "Borin", "Finn" }, Game.m_listFriendInfo.ConvertAll(f => f.info.name));
		Assert.Equal(2, Game.m_listRequestFriendInfo.Count);
		Assert.True(GameObject.Find("btn_refresh").GetComponent<BoxCollider>().enabled);
		Assert.DoesNotContain(log, l => l.StartsWith("Exception"));
	}

	[Fact]
	public void AnEmptySearchSendsNothingAndTheOwnNameIsRefused()
	{
		List<string> log = LobbyTests.Log(() =>
		{
			LoginTests.Login();
			Play.Open("FRIEND");
			Click("tab_recommend");
			// With the search box still empty this click sends nothing: one FRIEND_ReqFindFriend
			// is logged, from the "Hero" search.
			Click("btn_search");
			Play.Type("m_inputSearch", "Hero");
			Click("btn_search");
		});

		Assert.Single(log, l => l == "C -> S : FRIEND_ReqFindFriend");
		// "Hero" is refused with table text 29086, and no friend request follows.
		Assert.Equal(GameDataManager.GetClass().GetText(29086), Popup().lbl_msg.text);
		Assert.DoesNotContain(log, l => l == "C -> S : FRIEND_ReqRequestFriend");
	}

	[Fact]
	public void AFriendsInfoShowsTheirCharacterAndEquipment()
	{
		LoginTests.Login();
		Play.Open("FRIEND");
		Click("btn_info", 2);
		EngineLoop.Frames(5);

		NetUserInfo borin = FriendInfoController.GetClass().GetFriendUserInfo();
		Assert.Equal("Borin", borin.User.nickname);
		Assert.True(FriendInfoController.GetClass().gameObject.activeSelf);
		Assert.Equal("LV 8/8", GameObject.Find("FriendEquipSlotInfoPopup/lbl_lv").GetComponent<UILabel>().text);
	}

	[Fact]
	public void AGuildIsCreatedTakesAnApplicantAndChangesItsName()
	{
		List<string> log = LobbyTests.Log(() =>
		{
			CreateGuild("Knights");
			Click("btn_ok");
			Click("tab_awaiter");
			// Approval waits for the yes; the awaiting list logged beforehand is Lia, Mo.
			Click("btn_approve", 1);
			Click("btn_yes");
			Click("tab_manage");
			Click("btn_change_name");
			// The rename reuses the input_guild_name field.
			Play.Type("input_guild_name", "Lions");
			Click("btn_change");
		});

		Assert.Equal("g1", Game.NetUserInfoMine.User.guild_uuid);
		Assert.Equal("Lions", Game.NetUserInfoMine.User.guild);
		// 1300 crystals less the creation (300) and the new name (300).
		Assert.Equal(700, Game.GetMoney(E_MONEY_TYPE.MONEY));
		Assert.Contains(log, l => l == "GuildScrollView MEMBER_WAITING: Lia, Mo");
		Assert.DoesNotContain(log, l => l.StartsWith("Exception"));
	}

	[Fact]
	public void AGuildWhoseMasterApprovesIsJoinedFromTheRecommendedListAndLeft()
	{
		List<string> log = LobbyTests.Log(() =>
		{
			LoginTests.Login();
			Play.Open("GUILD");
			Click("btn_join", 2);
			Click("btn_ok");
			// The second recommended guild is joined at once, its master approving: the info panel
			// names Storm.
			Assert.Equal("Storm", GameObject.Find("Info/lbl_guild_name").GetComponent<UILabel>().text);
			Click("btn_withdraw");
			// Withdrawing empties guild_uuid and brings back the NonSubscriber panel.
			Assert.Equal("", Game.NetUserInfoMine.User.guild_uuid);
			Assert.True(GameObject.Find("NonSubscriber") != null);
			Click("btn_join", 2);
			Click("btn_ok");
			Click("btn_back");
			Click("btn_show_main_chat");
			Click("tab_guild");
			// After rejoining, guild chat reaches the log as a chat_guild line.
			Play.Type("chat_input", "back again");
			Click("btn_send");
			EngineLoop.Frames(5);
		});

		Assert.Contains(log, l => l == "GuildScrollView RECOMMANG: Dawn, Storm, Tide");
		Assert.Contains(log, l => l.StartsWith("ChatUI chat_guild:") && l.EndsWith("back again"));
		Assert.DoesNotContain(log, l => l.StartsWith("Exception"));
	}

	[Fact]
	public void AGuildNameWithAHyphenIsRefusedBeforeAnyRequest()
	{
		List<string> log = LobbyTests.Log(() => CreateGuild("bad-name"));

		// The hyphen is caught on the client: text 29084, no GUILD_ReqCreateGuild line, and
		// guild_uuid stays empty.
		Assert.Equal(GameDataManager.GetClass().GetText(29084), Popup().lbl_msg.text);
		Assert.DoesNotContain(log, l => l == "C -> S : GUILD_ReqCreateGuild");
		Assert.Equal("", Game.NetUserInfoMine.User.guild_uuid);
	}

	[Fact]
	public void AGuildAttendanceRewardAddsTheTablesMoney()
	{
		CreateGuild("Knights");
		Click("btn_ok");
		int gold = Game.GetMoney(E_MONEY_TYPE.GOLD);
		// Reward 2 adds 1000 gold, shown in its popup as x1000.
		Click("btn_reward_2");

		Assert.Equal(gold + 1000, Game.GetMoney(E_MONEY_TYPE.GOLD));
		Assert.Equal("x1000", GameObject.Find("GuildRewardPopup/icon/lbl_count").GetComponent<UILabel>().text);
	}

	[Fact]
	public void AShortGuildNoticeIsRefused()
	{
		List<string> log = LobbyTests.Log(() =>
		{
			CreateGuild("Knights");
			Click("btn_ok");
			Click("tab_manage");
			Click("btn_change_notice");
			// The notice is typed into input_guild_name too; "Hi all" is too short and is refused
			// with static text 30000762 before any change request.
			Play.Type("input_guild_name", "Hi all");
			Click("btn_change");
		});

		Assert.Equal(GameDataManager.GetClass().GetStaticText(30000762), Popup().lbl_msg.text);
		Assert.DoesNotContain(log, l => l == "C -> S : game_guild_ReqChangeGuildNotice");
	}

	[Fact]
	public void TheMainChatOpensFromTheSmallOneAndSendsToTheGuildButNotBlanks()
	{
		List<string> log = LobbyTests.Log(() =>
		{
			CreateGuild("Knights");
			Click("btn_ok");
			Click("btn_back");
			Click("btn_show_main_chat");
			Click("tab_guild");
			// Spaces alone are not sent: the guild group ends with a single message, from "hello
			// guild".
			Play.Type("chat_input", "   ");
			Click("btn_send");
			Play.Type("chat_input", "hello guild");
			Click("btn_send");
			EngineLoop.Frames(5);
		});

		Assert.True(LobbySceneUIManager.GetClass().m_chatUIController.gameObject.activeSelf);
		Assert.Contains(log, l => l.StartsWith("ChatUI chat_guild:") && l.EndsWith("hello guild"));
		Assert.Single(Singleton<ChatManager>.Instance.GetMessages(eChat_Message_Group.Guild, eChat_Message_Type.Guild), m => m.MessageType == eChat_Message_Type.Guild);
	}

	[Fact]
	public void AnotherPlayersNameTappedInTheChatTakesAWhisperAndAnUnknownUidIsRefused()
	{
		// Declared outside the lambda so the label can be checked after the log ends.
		UILabel target = null;
		List<string> log = LobbyTests.Log(() =>
		{
			LoginTests.Login();
			// Say puts Aria's line in the town chat, whose second slot is then tapped to target
			// her.
			Assert.True(Example.Program.Say("Aria", "hello town"));
			Click("btn_show_main_chat");
			Click("chat_normal/ChatSlot(Clone)", 2);
			target = GameObject.Find("btn_chat_target/lbl_name").GetComponent<UILabel>();
			Assert.Equal("Aria", target.text);
			Play.Type("chat_input", "see you");
			Click("btn_send");
			// Tapping the target button clears it back to Everyone.
			Click("btn_chat_target");
			// Uid 999 names no known player; the request brings the "That request is not valid."
			// popup.
			Singleton<IFunNetworkManager>.Instance.RequestDirectChatMessage("999", "Nobody", "anyone?", eChat_Message_Type.Whisper);
			EngineLoop.Frames(5);
		});

		Assert.Contains("ChatUI chat_normal: [FF80FF]To Aria:[FFFFFF]see you", log);
		Assert.Single(Singleton<ChatManager>.Instance.GetMessages(eChat_Message_Group.Normal, eChat_Message_Type.Whisper), m => m.MessageType == eChat_Message_Type.Whisper);
		Assert.Equal("Everyone", target.text);
		Assert.Equal("That request is not valid.", Popup().lbl_msg.text);
		Assert.DoesNotContain(log, l => l.StartsWith("Exception"));
	}

	[Fact]
	public void MailGivesOneAttachmentThenAllTheOthersItCanTake()
	{
		LoginTests.Login();
		Play.Open("POST_BOX");
		int gold = Game.GetMoney(E_MONEY_TYPE.GOLD);
		int stones = Game.NetUserInfoMine.Inven.GetConsumeItemCount(20001);
		// Row 1 is taken alone first, then accept-all takes the rest it can.
		Click("btn_accept", 1);
		Click("AcceptItem_Popup/btn_ok");
		Click("btnAcceptAll");
		Click("AcceptAllItem_Popup/btn_ok");
		EngineLoop.Frames(5);

		Assert.Equal(gold + 1000, Game.GetMoney(E_MONEY_TYPE.GOLD));
		Assert.Equal(stones + 3, Game.NetUserInfoMine.Inven.GetConsumeItemCount(20001));
		// The equipment stays in its mail: the accept-all takes money, tickets and items.
		Assert.Equal("1/", GameObject.Find("Post/lbl_postcount").GetComponent<UILabel>().text);
	}
}
