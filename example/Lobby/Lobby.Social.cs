// The Lobby's social screens: friends, guild, chat and mail.
using System;
using UnityEngine;
using static Example.Scenes;

namespace Example
{
	static partial class Lobby
	{
		/// <summary>The friends, friend info, mail and guild screens, the main chat, and the small
		/// chat on the town view that opens it.</summary>
		static void Social(LobbySceneUIManager m)
		{
			Screen<FriendController>(m, E_LOBBY_UI_SUB_TYPE.FRIEND, Friend);
			FriendInfoController info = Screen<FriendInfoController>(m, E_LOBBY_UI_SUB_TYPE.FRIEND_INFO, FriendInfo);
			Screen<MailPushController>(m, E_LOBBY_UI_SUB_TYPE.POST_BOX, Mail);
			Screen<GuildController>(m, E_LOBBY_UI_SUB_TYPE.GUILD, s => Guild(s, info));
			m.m_chatUIController = Path<ChatUIController>(m, Cam + "ChatUI", Chat);
			LobbyBaseController town = (LobbyBaseController)m.m_uiControllers[(int)E_LOBBY_UI_SUB_TYPE.BASE];
			town.m_simpleChatUI = Path<SimpleChatUIController>(town, "SimpleChatUI", SimpleChat);
		}

		/// <summary>The main chat: its buttons, channel popup, tabs (all, guild), filters, input and
		/// the two message lists. It shows when opened.</summary>
		static void Chat(ChatUIController chat)
		{
			chat.gameObject.SetActive(false);
			Button(chat, "btn_close");
			Button(chat, "btn_channel_change");
			Path<ChatChannelChangePopup>(chat, "popup_channel_change", p => p.m_draggablePanel = List(p, Row<UILabel>("ChannelSlot", r => r.gameObject.AddComponent<CButton>())));
			Tabs(chat, "Tab", "tab_all", "tab_guild").m_bIgnoreSelectOnStart = true;
			Path<UICheckbox>(chat, "check_broadcast", c => { });
			Path<UICheckbox>(chat, "check_whisper", c => { });
			Button(chat, "btn_send");
			Path<UIInput>(chat, "chat_input", Input);
			Path<UILabel>(Button(chat, "btn_chat_target"), "lbl_name", l => l.text = "Everyone");
			Path<ChatUI>(chat, "chat_normal", ChatLog);
			Path<ChatUI>(chat, "chat_guild", ChatLog);
		}

		static void ChatLog(ChatUI log) { log.m_draggablePanel = List(log, Row<UILabel>("ChatSlot", null)); }

		/// <summary>The town view's small chat: its log, the channel choice (all, guild) and the
		/// button that opens the main chat.</summary>
		static void SimpleChat(SimpleChatUIController s)
		{
			Path<ChatUI>(s, "chat_ui", ChatLog);
			Path<PopupListControl>(s, "popup_list", p =>
			{
				p.btn_open = Button(p, "btn_open");
				p.lbl_select = Kid<UILabel>(p, "lbl_select");
				p.list = Tabs(p, "list", "opt_all", "opt_guild");
			});
			Button(s, "btn_show_main_chat");
		}

		/// <summary>The friends screen: a tab, a list (its rows' buttons), a sub view and an empty
		/// message per E_FRIEND_TAP, the accept tab's refresh cooldown, the point and search
		/// controls.</summary>
		static void Friend(FriendController s)
		{
			s.m_radioTab = Tabs(s, "Tab", "tab_friend", "tab_recommend", "tab_accept", "tab_request");
			s.m_radioTab.m_bIgnoreSelectOnStart = true;
			string[][] buttons =
			{
				new[] { "btn_send", "btn_accept", "btn_remove" }, new[] { "btn_plz_friend" },
				new[] { "btn_accept_friend", "btn_reject_friend" }, new[] { "btn_cancel_friend" },
			};
			s.scrollview_friend = new FriendListScrollView[buttons.Length];
			s.m_subUI = new GameObject[buttons.Length];
			s.lbl_nolist = new UILabel[buttons.Length];
			for (int i = 0; i < buttons.Length; i++)
			{
				E_FRIEND_TAP tab = (E_FRIEND_TAP)i;
				string[] rowButtons = buttons[i];
				s.m_subUI[i] = Child(s, "sub_" + tab);
				s.scrollview_friend[i] = Path<FriendListScrollView>(s, "ScrollView_" + tab, v =>
				{
					v.m_tabType = tab;
					v.m_draggablePanel = List(v, Row<FriendInfoSlot>("FriendSlot_" + tab, slot =>
					{
						Fields<UISprite>(slot, "spr_charIcon");
						Fields<UILabel>(slot, "lbl_lv", "lbl_name", "lbl_guild", "lbl_rebirth_count", "lbl_combat_power", "lbl_state");
						Fields<CButton>(slot, "btn_info");
						Fields<CButton>(slot, rowButtons);
					}));
				});
				s.lbl_nolist[i] = Kid<UILabel>(s, "lbl_nolist_" + tab);
			}
			s.lbl_limit_time[(int)E_FRIEND_TAP.ACCEPT_FRIEND] = Kid<UILabel>(s, "lbl_limit_time");
			s.btn_refresh = Button(s, "btn_refresh");
			s.btn_refresh.gameObject.AddComponent<UISprite>();
			s.m_inputSearch = Path<UIInput>(s, "m_inputSearch", Input);
			s.popup_freindPoint = Path<PopupGetFriendPoint>(s, "popup_freindPoint", Hide);
		}

		/// <summary>A friend's or guild member's details: stats, equipment (a slot per
		/// E_EQUIP_TYPE), an item's card, and the character shown in its job's view.</summary>
		static void FriendInfo(FriendInfoController s)
		{
			Path<FriendDetailInfo>(s, "FriendDetailInfoPopup", Hide);
			Path<FriendEquipSlotController>(s, "FriendEquipSlotInfoPopup", c =>
			{
				Hide(c);
				int count = UtilityEx.GetEnumFieldCount<the_nine_define.E_EQUIP_TYPE>();
				c.m_equipSlots = new CItemSlot[count];
				c.m_lblSetName = new UILabel[count];
				for (int i = (int)the_nine_define.E_EQUIP_TYPE.WEAPON; i < count; i++)
				{
					c.m_equipSlots[i] = Path<CItemSlot>(c, "slot_" + i, x => { });
					c.m_lblSetName[i] = Kid<UILabel>(c, "lbl_set_name_" + i);
				}
			});
			Path<FriendEquipItemInfo>(s, "FriendItemInfoPopup", Hide);
			s.m_charView = Path<CharViewController>(s, "CharView", v =>
			{
				Hide(v);
				v.m_isFriendInfoMode = true;
				v.m_charViews = JobViews(v);
				foreach (CharView view in v.m_charViews) view.gameObject.SetActive(false);
			});
		}

		/// <summary>The mailbox: its buttons, count and messages, the list (a row per mail with its
		/// take button), the take one / take all popups and the new-mail marks.</summary>
		static void Mail(MailPushController s)
		{
			Button(s, "btnX");
			Button(s, "btnAcceptAll");
			Path<AcceptAllItemPopup>(s, "AcceptAllItem_Popup", Hide);
			Path<AcceptItemPopup>(s, "AcceptItem_Popup", Hide);
			Path<UILabel>(s, "Post/lbl_postcount", x => { });
			Kids<UILabel>(s, "lbl_no_mail", "lbl_notice_msg");
			s.m_scrollViews = Path<MailMoneyScrollView>(s, "ScrollView_Mail", v => v.m_draggablePanel = List(v, Row<UISprite>("MailSlot", row =>
			{
				Kid<UILabel>(row, "lbl_title");
				Button(row, "btn_accept");
			}))).gameObject;
			s.m_new = new[] { Child(s, "obj_new_0"), Child(s, "obj_new_1") };
		}

		/// <summary>The guild screen: the view without a guild (create, with its popup; the
		/// recommended or searched guilds, a join button a row; the join requests, a cancel button a
		/// row; the search by name) and the member view (its tabs: info with attendance and rewards,
		/// members, management, join requests); a member's details open in the friend info screen.</summary>
		static void Guild(GuildController s, FriendInfoController info)
		{
			s.m_friendInfoController = info;
			s.m_nonSubController = Path<GuildNonSubsciberController>(s, "NonSubscriber", n =>
			{
				n.m_btnCreate = Button(n, "btn_create_guild");
				n.m_createPopup = Path<GuildCreatePopup>(n, "GuildCreatePopup", p =>
				{
					p.m_radioTab = SymbolTabs(p);
					p.m_scrollview = Symbols(p);
					p.spr_symbol = SymbolSprites(p);
					foreach (string b in new[] { "Common/btnClose", "Common/btn_create", "Common/btn_random" }) Button(p, b);
					Path<UILabel>(p, "Gold/lbl_price", x => { });
					Path<UIInput>(p, "input_guild_name", Input).onChange = p.CheckGuildName;
				});
				n.m_scrollView_recommend = Path<GuildScrollView>(n, "ScrollView_Recommend", v => v.m_draggablePanel = List(v, GuildRow("RecommendSlot", "btn_join")));
				n.m_scrollView_waiting = Path<GuildScrollView>(n, "ScrollView_Waiting", v => v.m_draggablePanel = List(v, GuildRow("WaitingSlot", "btn_cancel")));
				n.m_inputSearch = Path<UIInput>(n, "input_search_guild", Input);
				n.m_btnSearch = Button(n, "btn_search_guild");
			});
			s.m_SubController = Path<GuildSubsciberController>(s, "Subscriber", g =>
			{
				g.m_popupListControl = Path<PopupListControl>(g, "popup_sort", p =>
				{
					p.btn_open = Button(p, "btn_open");
					p.lbl_select = Kid<UILabel>(p, "lbl_select");
					p.list = Tabs(p, "list", "sort_login", "sort_grade", "sort_level", "sort_point", "sort_login_2");
				});
				g.m_radioTab = Tabs(g, "Tab", "tab_info", "tab_member", "tab_2", "tab_3", "tab_4", "tab_manage", "tab_awaiter");
				g.m_radioTab.m_bIgnoreSelectOnStart = true;
				g.obj_tap = new GameObject[7];
				g.obj_tap[0] = Path<GuildInfoController>(g, "Info", GuildInfo).gameObject;
				g.obj_tap[1] = Path<GuildScrollView>(g, "Member/ScrollView_Member/ScrollView_Member", v =>
				{
					v.e_type = E_GUILD_SCROLL_TYPE.MEMBER;
					v.m_draggablePanel = List(v, MemberRow("MemberSlot", "btn_info", "btn_manage"));
				}).transform.parent.parent.gameObject;
				for (int i = 2; i < 5; i++) g.obj_tap[i] = Child(g, "tap_" + i);
				g.obj_tap[5] = Path<ManagedMemberController>(g, "ManageGuild", ManageGuild).gameObject;
				g.obj_tap[6] = Path<GuildScrollView>(g, "Waiting/ScollView_Awaiter/ScrollView_Awaiter", v =>
				{
					v.e_type = E_GUILD_SCROLL_TYPE.MEMBER_WAITING;
					v.m_draggablePanel = List(v, MemberRow("AwaiterSlot", "btn_approve", "btn_refuse"));
				}).transform.parent.parent.gameObject;
				g.obj_new = new[] { Child(g, "obj_new_attendance"), Child(g, "obj_new_awaiter") };
				Kid<UILabel>(g, "empty_awaiter");
				Path<ManageGuildMemberPopup>(g, "ManageMemeberPopup", p =>
				{
					p.m_btnClose = Button(p, "btn_close");
					p.m_btnHandOver = Button(p, "btn_hand_over");
					p.m_btnBanish = Button(p, "btn_banish");
				});
			});
		}

		/// <summary>The guild info tab: the guild's name and master, the player's grade and points,
		/// the attendance button, a reward button per step, the popup that shows a reward and the
		/// button that leaves the guild.</summary>
		static void GuildInfo(GuildInfoController s)
		{
			s.m_lblGuildName = Kid<UILabel>(s, "lbl_guild_name");
			s.m_lblMasterName = Kid<UILabel>(s, "lbl_master_name");
			s.m_lblMyGrade = Kid<UILabel>(s, "lbl_my_grade");
			s.m_lblMyPoint = Kid<UILabel>(s, "lbl_my_point");
			s.m_btnWithdraw = Button(s, "btn_withdraw");
			s.m_btnAttendance = Button(s, "btn_attendance");
			s.m_btnRewards = new[] { Button(s, "btn_reward_1"), Button(s, "btn_reward_2"), Button(s, "btn_reward_3") };
			s.m_rewardPopup = Path<GuildRewardPopup>(s, "GuildRewardPopup", p =>
			{
				Hide(p);
				p.btn_ok = Button(p, "btn_ok");
				p.icon = Path<RewardIcon>(p, "icon", i => (i.spr_icon = Kid<UISprite>(i, "spr_icon")).atlas = Atlas(E_ATLAS_TYPE.GoodsIconAtlas));
			});
		}

		/// <summary>The guild management tab: the buttons that open the emblem, name and notice
		/// popups, and the popups with the children they look up.</summary>
		static void ManageGuild(ManagedMemberController s)
		{
			s.m_btnChangeEmblem = Button(s, "btn_change_emblem");
			s.m_btnChangeName = Button(s, "btn_change_name");
			s.m_btnChangeNotice = Button(s, "btn_change_notice");
			s.m_changeSymbolPopup = Path<ChangeSymbolPopup>(s, "ChangeSymbolPopup", p =>
			{
				p.m_radioTab = SymbolTabs(p);
				p.m_scrollview = Symbols(p);
				p.spr_symbol = SymbolSprites(p);
				foreach (string b in new[] { "Common/btnClose", "Common/btn_change", "Common/btn_random" }) Button(p, b);
				Path<UILabel>(p, "Gold/lbl_price", x => { });
			});
			s.m_changeNamePopup = Path<ChangeGuildNamePopup>(s, "ChangeGuildNamePopup", p =>
			{
				Button(p, "btnClose");
				Button(p, "btn_change");
				Kid<UILabel>(p, "lbl_pre_guildName");
				Path<UILabel>(p, "Gold/lbl_price", x => { });
				Path<UIInput>(p, "input_guild_name", Input).onChange = p.NameCheck;
			});
			s.m_changeNotiPopup = Path<ChangeNotiPopup>(s, "ChangeNotiPopup", p =>
			{
				Button(p, "btnClose");
				Button(p, "btn_change");
				Path<UIInput>(p, "input_guild_name", Input);
			});
		}

		/// <summary>The emblem part tabs, by part type: main 1, color 2, outline 3.</summary>
		static CRadioBtnCtrl SymbolTabs(Component popup)
		{
			CRadioBtnCtrl tabs = Tabs(popup, "Tab", "tab_main", "tab_color", "tab_outline");
			tabs.m_bIgnoreSelectOnStart = true;
			foreach (CRadioBtn tab in tabs.m_radioBtns) tab.m_nIndex++;
			return tabs;
		}

		static SymbolScrollView Symbols(Component popup)
		{
			return Path<SymbolScrollView>(popup, "ScrollView_Symbol", v => v.m_draggablePanel = List(v, Row<UISprite>("SymbolSlot", r => r.gameObject.AddComponent<CButton>())));
		}

		/// <summary>The emblem's sprites: main, background, outline.</summary>
		static UISprite[] SymbolSprites(Component popup)
		{
			return new[] { Kid<UISprite>(popup, "spr_symbol_main"), Kid<UISprite>(popup, "spr_symbol_bg"), Kid<UISprite>(popup, "spr_symbol_outline") };
		}

		/// <summary>A guild list's row: the member's labels and its two buttons.</summary>
		static GameObject MemberRow(string name, string button1, string button2)
		{
			return Row<UISprite>(name, row =>
			{
				Kids<UILabel>(row, "lbl_name", "lbl_grade", "lbl_level", "lbl_point", "lbl_last_login");
				Button(row, button1);
				Button(row, button2);
			});
		}

		/// <summary>A guild list's row: the guild's name and master, and its button.</summary>
		static GameObject GuildRow(string name, string button)
		{
			return Row<UISprite>(name, row =>
			{
				Kids<UILabel>(row, "lbl_name", "lbl_master");
				Button(row, button);
			});
		}

		/// <summary>The atlas asset of that type, as a sprite of a scene holds it.</summary>
		static UIAtlas Atlas(E_ATLAS_TYPE type)
		{
			return Prefab<UIAtlas>(type.ToString(), null, false).GetComponent<UIAtlas>();
		}

		/// <summary>A text field with the label that shows its value.</summary>
		static void Input(UIInput input) { input.label = Kid<UILabel>(input, "label"); }

		/// <summary>A scroll list on this object, its rows made from row.</summary>
		static UIDraggablePanel2 List(Component c, GameObject row)
		{
			UIDraggablePanel2 list = c.gameObject.AddComponent<UIDraggablePanel2>();
			list.itemPrefab = row;
			return list;
		}

		/// <summary>A list row's prefab: T with the children data makes, nothing else filled.</summary>
		static GameObject Row<T>(string name, Action<T> data) where T : Component
		{
			return Prefab<T>(name, data, false);
		}

		/// <summary>The fields of these names get a child of that name holding T (a button is made
		/// as one).</summary>
		static void Fields<T>(Component c, params string[] names) where T : Component
		{
			foreach (string name in names)
				c.GetType().GetField(name).SetValue(c, typeof(T) == typeof(CButton) ? (Component)Button(c, name) : Kid<T>(c, name));
		}
	}
}
