// The Lobby's content screens: quests and NPCs, events and attendance, the shops.
using System;
using UnityEngine;
using the_nine_define;
using static Example.Scenes;

namespace Example
{
	static partial class Lobby
	{
		static void Content(LobbySceneUIManager m)
		{
			Screen<QuestUIController>(m, E_LOBBY_UI_SUB_TYPE.QUEST_INFO, Quest);
			Screen<ShopUI>(m, E_LOBBY_UI_SUB_TYPE.SHOP, Shop);
			Screen<PackageShopUI>(m, E_LOBBY_UI_SUB_TYPE.PACKAGE_SHOP, PackageShop);
			Screen<EventUI>(m, E_LOBBY_UI_SUB_TYPE.EVENT, Event);
			m.m_eventPopupforAttendMonth = Path<EvenetPopupForAttendMonth>(m, Cam + "EventPopupForAttendMonth", AttendMonth);
			m.m_eventPopupforAttendWeek = Path<EvenetPopupForAttendWeek>(m, Cam + "EventPopupForAttendWeek", AttendWeek);
			m.m_evenetPopupForAttendContinuity = Path<EvenetPopupForAttendContinuity>(m, Cam + "EventPopupForAttendContinuity", AttendContinuity);
			Path<BannerUI>(m, Cam + "BannerUI", Banner);
			m.m_npcText = Path<PopupNPCText>(m, Cam + "PopupNPCText", NpcText);
			m.m_missionQuestTalkPopup = Path<MissionQuestTalkPopup>(m, Cam + "MissionQuestTalkPopup", MissionTalk);
			// The quest guide stands in the town view.
			m.m_questNavigationUI = Path<LobbyQuestNavigationUI>(m, Cam + "LobbyBaseController/QuestNavigationUI", QuestNavigation);
		}

		/// <summary>The town: the NPCs of its town table row, each where the player walks to talk
		/// to it, and the close-up view of each that its talk shows.</summary>
		internal static void Town(LobbySceneManager m)
		{
			m.m_npcObjectGroup = Child(m, "NPC");
			m.m_npcTalkViewOjbectGroup = Child(m, "NPCTalkView");
			int town = MainGameManager.GetClass() != null && MainGameManager.GetClass().m_townInfo != null ? MainGameManager.GetClass().m_townInfo.town_tid : 1;
			DTTownInfo info = GameDataManager.GetClass().GetDTTownInfo(town);
			for (int i = 0; info != null && i < info.m_npcTids.Length; i++)
			{
				int tid = info.GetnpcTids(i);
				if (tid == 0) continue;
				LobbyNPCObject npc = Kid<LobbyNPCObject>(m.m_npcObjectGroup.transform, "npc_" + tid);
				npc.NPCTid = tid;
				npc.transform.position = new Vector3(4f * i - 8f, 0f, 10f);
				npc.gameObject.AddComponent<BoxCollider>();
				npc.questProgressMark = Child(npc, "quest_progress_mark");
				npc.questCompleteMark = Child(npc, "quest_complete_mark");
				npc.lbl_npc_name = Kid<UILabel>(npc, "lbl_npc_name");
				npc.lbl_npc_contents = Kid<UILabel>(npc, "lbl_npc_contents");
				npc.m_sprMessageBallonBG = Kid<UISprite>(npc, "spr_message_ballon");
				npc.m_lblMessageBallon = Kid<UILabel>(npc.m_sprMessageBallonBG, "lbl_message_ballon");
				npc.meetNPCPos = Child(npc, "meet_pos").transform;
				npc.meetNPCPos.localPosition = new Vector3(0f, 0f, -2f);
				// The area near it, where its balloon shows: narrower than the 4 between the NPCs, so
				// a walk that stops beside the next NPC leaves it.
				LobbyArea area = Kid<LobbyArea>(npc, "npc_area");
				area.areaType = LobbyArea.E_AREA_TYPE.NPC_AREA;
				area.target = npc.gameObject;
				area.gameObject.AddComponent<BoxCollider>().size = new Vector3(3f, 4f, 4f);

				LobbyNPCTalkViewObject view = Kid<LobbyNPCTalkViewObject>(m.m_npcTalkViewOjbectGroup.transform, "npc_talk_view_" + tid);
				view.nNPCTid = tid;
				view.gameObject.SetActive(false);
			}
		}

		/// <summary>The treasure box's get popup: the box model of each grade (m_boxs by the box
		/// table's grade), the free box's open button on its panel, the key box's counts, infos
		/// and buttons on its.</summary>
		static void TreasureBoxGet(TreasureBoxGetPopup p)
		{
			p.gameObject.SetActive(false);
			p.m_boxs = new TreasureBox[4];
			for (int grade = 1; grade < p.m_boxs.Length; grade++)
			{
				p.m_boxs[grade] = UnityEngine.Object.Instantiate((GameObject)Resources.Load("Object/treasure_box"), p.transform).GetComponent<TreasureBox>();
				p.m_boxs[grade].name = "box_" + grade;
			}
			p.m_btnOpen = Button(p, "m_panelFree/m_btnOpen");
			p.m_btnUseKey = Button(p, "m_panelKey/m_btnUseKey");
			p.m_btnBuyKey = Button(p, "m_panelKey/m_btnBuyKey");
			p.m_labelNowKeyCount = Path<UILabel>(p, "m_panelKey/m_labelNowKeyCount", x => { });
			p.m_labelNeedKeyCount = Path<UILabel>(p, "m_panelKey/m_labelNeedKeyCount", x => { });
			p.m_labelInfoForKey = Path<UILabel>(p, "m_panelKey/m_labelInfoForKey", x => { });
			p.m_labelInfoForNeedKey = Path<UILabel>(p, "m_panelKey/m_labelInfoForNeedKey", x => { });
		}

		/// <summary>The treasure box's result popup: the item slot and each money's count and icon
		/// on their panels.</summary>
		static void TreasureBoxResult(TreasureBoxResultPopup p)
		{
			p.gameObject.SetActive(false);
			p.m_itemSlot = Path<CItemSlot>(p, "m_panelForItem/m_itemSlot", x => { });
			p.m_labelForGold = Path<UILabel>(p, "m_panelForGold/m_labelForGold", x => { });
			p.m_sprIconForGold = Path<UISprite>(p, "m_panelForGold/m_sprIconForGold", x => { });
			p.m_labelForCash = Path<UILabel>(p, "m_panelForCash/m_labelForCash", x => { });
			p.m_sprIconForCash = Path<UISprite>(p, "m_panelForCash/m_sprIconForCash", x => { });
		}

		/// <summary>The quest screen: the tabs (quests, achievements), their panels and marks.</summary>
		static void Quest(QuestUIController s)
		{
			s.m_radioTab = Tabs(s, "Tab", "tab_quest", "tab_achievement");
			s.m_tabUIs = new ChildUIBase[]
			{
				Path<QuestListUI>(s, "quest_list_ui", ui => ui.m_questListPanel = QuestList<DailyQuestListItem>(ui, "quest_list/panel", "QuestListItem")),
				Path<AchievementQuestUI>(s, "achievement_ui", ui =>
				{
					QuestList<AchievementQuestListItem>(ui, "quest_list/panel", "AchievementQuestListItem");
					Button(ui, "btn_get_all");
				}),
			};
			s.m_tabNewMarks = new[] { Child(s.m_radioTab.m_radioBtns[0], "new_mark"), Child(s.m_radioTab.m_radioBtns[1], "new_mark") };
			s.m_btnClose = Button(s, "btn_close");
		}

		/// <summary>A quest list panel and its row: title, goal, first reward, claim button and
		/// complete mark.</summary>
		static UIDraggablePanel2 QuestList<T>(Component parent, string path, string row) where T : DailyQuestListItem
		{
			return Path<UIDraggablePanel2>(parent, path, panel => panel.itemPrefab = Prefab<T>(row, item =>
			{
				Kids<UILabel>(item, "lbl_title", "lbl_target", "lbl_reward_count");
				Path<CItemSlot>(item, "reward_slot", slot => { });
				Button(item, "btn_get_reward");
				Child(item, "complete_mark");
			}));
		}

		/// <summary>The quest guide: the quest under way, its goal and its go button.</summary>
		static void QuestNavigation(LobbyQuestNavigationUI s)
		{
			s.m_objContent = Child(s, "content");
			s.m_lblTitle = Kid<UILabel>(s.m_objContent.transform, "lbl_title");
			s.m_lblTarget = Kid<UILabel>(s.m_objContent.transform, "lbl_target");
			s.obj_completeMark = Child(s.m_objContent.transform, "complete_mark");
			s.m_btnGo = Button(s.m_objContent.transform, "btn_go");
		}

		/// <summary>The shop: a tab per shop tab it sells (keys, tickets, gear, lottery and
		/// others), each a list of goods rows, and the payment event popup.</summary>
		static void Shop(ShopUI s)
		{
			s.m_shopTabs = new[] { E_SHOP_TAB.KEY, E_SHOP_TAB.TICKET, E_SHOP_TAB.GOODS_GEAR, E_SHOP_TAB.E_SHOP_TAB_ETC };
			s.m_radioTab = Tabs(s, "Tab", "tab_key", "tab_ticket", "tab_gear", "tab_etc");
			GameObject row = Prefab<UISprite>("ShopItem", item =>
			{
				Kid<UISprite>(item, "spr_icon");
				Kids<UILabel>(item, "lbl_name", "lbl_amount");
				Kid<UILabel>(Button(item, "btn_buy"), "lbl_price");
				Button(item, "btn_event");
			});
			s.m_tabLists = new ShopItemListUI[s.m_shopTabs.Length];
			for (int i = 0; i < s.m_tabLists.Length; i++)
				s.m_tabLists[i] = Path<ShopItemListUI>(s, "shop_list_" + i, list => list.gameObject.AddComponent<NGUIScrollList>().itemPrefab = row);
			s.m_lblTabDesc = Kid<UILabel>(s, "lbl_tab_desc");
			s.m_paymentEventItemInfoPopup = Path<PaymentEventItemInfoPopup>(s, "PaymentEventItemInfoPopup", p =>
			{
				Button(p, "btn_close");
				Button(p, "btn_confirm");
				Path<NGUIScrollList>(p, "item_list", list => list.itemPrefab = Prefab<PaymentEventItemInfoPiece>("PaymentEventItemInfoPiece", piece =>
				{
					Kids<UILabel>(piece, "lbl_name", "lbl_count");
					Slot(piece, "item_slot");
				}));
			});
		}

		/// <summary>The package shop: a tab per package tab, each a list of package rows, and the
		/// package popups (contents, level rewards).</summary>
		static void PackageShop(PackageShopUI s)
		{
			s.m_radioTab = Tabs(s, "Tab", "tab_package", "tab_diamond", "tab_etc");
			GameObject row = Prefab<PackageShopItemControl>("PackageShopItem", item =>
			{
				Kids<UILabel>(item, "lbl_package_name", "lbl_notice", "lbl_buy_count", "lbl_sell_finish_time", "lbl_remain_days");
				Kid<UILabel>(Button(item, "btn_buy"), "lbl_price");
				Kid<UILabel>(Button(item, "btn_get_reward"), "lbl_reward_state");
				Button(item, "btn_help");
				Kid<UITexture>(item, "product_icon").gameObject.AddComponent<WWWUITexture>();
			});
			s.m_tabLists = new PackageShopItemListUI[3];
			for (int i = 0; i < s.m_tabLists.Length; i++)
				s.m_tabLists[i] = Path<PackageShopItemListUI>(s, "package_list_" + i, list => list.gameObject.AddComponent<NGUIScrollList>().itemPrefab = row);
			s.m_normalPackagePopup = Path<NormalPackagePopup>(s, "NormalPackagePopup", p =>
			{
				Button(p, "btn_close");
				Button(p, "btn_confirm");
				Kids<UILabel>(p, "lbl_sell_finish_time", "lbl_buy_count");
				Path<NGUIScrollList>(p, "item_list", list => list.itemPrefab = Prefab<NormalPackagePopupPiece>("NormalPackagePopupPiece", piece =>
				{
					Kid<UILabel>(piece, "lbl_name");
					Slot(piece, "item_slot");
				}));
			});
			s.m_levelupPackagePopup = Path<LevelupPackagePopup>(s, "LevelupPackagePopup", p =>
			{
				Button(p, "btn_close");
				Path<NGUIScrollList>(p, "item_list", list => list.itemPrefab = Prefab<LevelupPackagePopupPiece>("LevelupPackagePopupPiece", piece =>
				{
					Kids<UILabel>(piece, "lbl_name", "lbl_level");
					Slot(piece, "item_slot");
					Button(piece, "btn_get_reward");
					foreach (string mark in new[] { "btn_deco", "btn_complete", "complete_mark", "enable_reward_effect" }) Child(piece, mark);
					piece.RewardSequence = Kid<WellFired.USSequencer>(piece, "reward_sequence");
				}));
			});
		}

		/// <summary>The event screen: the button that reopens the attendance popups and the
		/// marks of rewards waiting.</summary>
		static void Event(EventUI s)
		{
			s.m_btnAttend = Button(s, "btn_attend");
			s.m_objEventRewardMark = Child(s, "event_reward_mark");
			s.m_objLoginRewardMark = Child(s.m_btnAttend, "login_reward_mark");
		}

		static void AttendMonth(EvenetPopupForAttendMonth s) { Attend(s); }

		static void AttendWeek(EvenetPopupForAttendWeek s) { Attend(s); }

		static void AttendContinuity(EvenetPopupForAttendContinuity s) { Attend(s); }

		/// <summary>An attendance popup: the screen-wide button that closes it, today's stamp
		/// and the days (number, reward, attended mark).</summary>
		static void Attend(EvenetPopupForAttendBase s)
		{
			Hide(s);
			s.m_btnScreen = Button(s, "btn_screen");
			s.m_objTodayStamp = Child(s, "today_stamp");
			s.m_dayList = Path<NGUIScrollList>(s, "day_list", list => list.itemPrefab = Prefab<UISprite>("AttendDay", day =>
			{
				Kid<UILabel>(day, "lbl_day");
				Path<CItemSlot>(day, "item_slot", slot => { });
				Child(day, "attend_mark");
			}));
		}

		/// <summary>The banners: the banner, its text and page, paging, close and the button to
		/// the screen it names.</summary>
		static void Banner(BannerUI s)
		{
			Hide(s);
			s.m_texBanner = Kid<UITexture>(s, "tex_banner");
			s.m_lblDesc = Kid<UILabel>(s, "lbl_desc");
			s.m_lblPage = Kid<UILabel>(s, "lbl_page");
			s.m_btnClose = Button(s, "btn_close");
			s.m_btnPrev = Button(s, "btn_prev");
			s.m_btnNext = Button(s, "btn_next");
			s.m_btnGo = Button(s, "btn_go");
		}

		/// <summary>The NPC talk: name, talk, portrait, the quest choices (one per mission the NPC
		/// has under way), the NPC's service button and its locked twin, close.</summary>
		static void NpcText(PopupNPCText s)
		{
			Hide(s);
			s.m_labelName = Kid<UILabel>(s, "lbl_name");
			s.m_labelText = Kid<UILabel>(s, "lbl_text");
			s.m_btnClose = Button(s, "btn_close");
			s.m_npcPortraitTexture = Kid<UITexture>(s, "npc_portrait");
			s.distracterBtnAligner = Kid<ChildTransformAligner>(s, "distracter");
			s.btn_distracterSelect = new DistracterSelectButton[3];
			for (int i = 0; i < s.btn_distracterSelect.Length; i++)
				s.btn_distracterSelect[i] = Choice(s.distracterBtnAligner, "btn_quest_" + (i + 1));
			s.btn_contentsSelect = Choice(s.distracterBtnAligner, "btn_contents");
			s.btn_contentsSelectDisable = Choice(s.distracterBtnAligner, "btn_contents_disable");
		}

		/// <summary>A choice of the NPC talk: a button with its sprite and text.</summary>
		static DistracterSelectButton Choice(Component parent, string name)
		{
			CButton btn = Button(parent, name);
			btn.gameObject.AddComponent<UISprite>();
			DistracterSelectButton choice = btn.gameObject.AddComponent<DistracterSelectButton>();
			choice.m_lblText = btn.GetComponentInChildren<UILabel>();
			return choice;
		}

		static void MissionTalk(MissionQuestTalkPopup s)
		{
			Hide(s);
			s.m_lblNpcName = Kid<UILabel>(s, "lbl_npc_name");
			s.m_lblTitle = Kid<UILabel>(s, "lbl_title");
			s.m_lblTalk = Kid<UILabel>(s, "lbl_talk");
			s.m_btnOk = Button(s, "btn_ok");
			s.m_btnClose = Button(s, "btn_close");
		}
	}
}
