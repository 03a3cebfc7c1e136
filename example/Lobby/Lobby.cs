// The Lobby scene's UI, under LobbySceneUIManager: its screens (LobbyUIControllerBase) in
// m_uiControllers in E_LOBBY_UI_SUB_TYPE order, the top bars, the all-menu and the popups. What the
// code shows itself is hidden at load; the buttons that the scene wires are wired here. Each
// screen's children are in the file of its part of the game (Lobby.*.cs).
using System;
using UnityEngine;
using static Example.Scenes;

namespace Example
{
	static partial class Lobby
	{
		const string Cam = "UI Root/Camera/";

		internal static void UI(LobbySceneUIManager m)
		{
			m.m_uiControllers = new LobbyUIControllerBase[(int)E_LOBBY_UI_SUB_TYPE.COUNT];
			Screen<LobbyBaseController>(m, E_LOBBY_UI_SUB_TYPE.BASE, s => Base(m, s));
			Items(m);
			Skills(m);
			Social(m);
			Content(m);
			Battle(m);
			OtherScenes(m);

			m.m_baseTopbarController = Path<LobbySubBaseTopBarController>(m, Cam + "BaseTopBar", bar =>
			{
				bar.lbl_gold = Kid<UILabel>(bar, "lbl_gold");
				bar.lbl_crystal = Kid<UILabel>(bar, "lbl_crystal");
				bar.obj_newItem = Child(bar, "obj_newItem");
			});
			m.m_lobbySubTobBarController = Path<LobbySubTopBarController>(m, Cam + "SubTopBar", bar =>
			{
				bar.gameObject.SetActive(false);
				SubTopBar(bar);
			});
			m.m_lobbyAllMenuPopup = Path<LobbyAllMenuPopup>(m, Cam + "AllMenuPopup", menu =>
			{
				menu.gameObject.SetActive(false);
				E_LOBBY_UI_SUB_TYPE[] types =
				{
					E_LOBBY_UI_SUB_TYPE.INVEN, E_LOBBY_UI_SUB_TYPE.CONSUME_ITEM_INVEN, E_LOBBY_UI_SUB_TYPE.JEWEL_ITEM_INVEN,
					E_LOBBY_UI_SUB_TYPE.SKILL, E_LOBBY_UI_SUB_TYPE.SKILLBOOK, E_LOBBY_UI_SUB_TYPE.STAGE_SELECT,
					E_LOBBY_UI_SUB_TYPE.WEAPON_BLESSING, E_LOBBY_UI_SUB_TYPE.SINSU_BATTLE, E_LOBBY_UI_SUB_TYPE.STONESMASH,
					E_LOBBY_UI_SUB_TYPE.FRIEND, E_LOBBY_UI_SUB_TYPE.FRIEND_RAID, E_LOBBY_UI_SUB_TYPE.POST_BOX,
					E_LOBBY_UI_SUB_TYPE.QUEST_INFO, E_LOBBY_UI_SUB_TYPE.SHOP, E_LOBBY_UI_SUB_TYPE.PACKAGE_SHOP,
					E_LOBBY_UI_SUB_TYPE.EVENT, E_LOBBY_UI_SUB_TYPE.DEFENSE_STAGE, E_LOBBY_UI_SUB_TYPE.GUILD,
				};
				menu.m_menuTypes = types;
				menu.m_btnMenus = Array.ConvertAll(types, t => Button(menu, "btn_menu_" + t));
				menu.m_btnClose = Button(menu, "btn_close");
				menu.m_btnOption = Button(menu, "btn_option");
			});
			m.m_charViewControllerForInven = Path<CharViewController>(m, Cam + "CharViewForInven", v => v.gameObject.SetActive(false));
			m.m_itemAcquireBroadcastUI = Path<ItemAcquireBroadcastUI>(m, Cam + "ItemAcquireBroadcastUI", ui => Path<TweenPanelAlpha>(ui, "Panel", p =>
			{
				p.gameObject.AddComponent<UIPanel>();
				Kid<UILabel>(p, "lbl_message");
			}));
			Path<HuntQuestPopup>(m, Cam + "HuntQuestPopup", Hide);
			Path<BannerUI>(m, Cam + "BannerUI", Hide);
			m.obj_block = Path<Transform>(m, Cam + "BlockPanel", Hide).gameObject;
			m.m_stoneSmashAlarmPopup = Path<LobbyStoneSmashAlarmPopup>(m, Cam + "StoneSmashAlarmPopup", p =>
			{
				p.gameObject.SetActive(false);
				Kid<UILabel>(p, "lbl_title").text = "Stone Smash";
				Kid<UILabel>(p, "lbl_text").text = "The stone smash is open: strike the stone for a rank reward!";
				Button(p, "btn_hide");
				Button(p, "btn_go_stone_smash");
			});
			m.m_treasureBoxGetPopup = Path<TreasureBoxGetPopup>(m, Cam + "TreasureBoxGetPopup", TreasureBoxGet);
			m.m_treasureBoxResultPopup = Path<TreasureBoxResultPopup>(m, Cam + "TreasureBoxResultPopup", TreasureBoxResult);
			m.m_lobbyuserPopup = Path<LobbyUserPopup>(m, Cam + "LobbyUserPopup", Hide);
			m.m_chapterOpenNotiPopup = Path<ChapterOpenNotiPopup>(m, Cam + "ChapterOpenNotiPopup", Hide);
			m.m_realTimePvpePopup = Path<LobbyRealTimePvpPopup>(m, Cam + "RealTimePvpPopup", Hide);
			// The town's name shows and hides with its content (hidden until the town is entered).
			m.m_townNamePopup = Path<TownNamePopup>(m, Cam + "TownNamePopup", p =>
			{
				p.m_objContent = Child(p, "content");
				p.m_lblTownName = Kid<UILabel>(p.m_objContent.transform, "lbl_town_name");
				p.m_objContent.SetActive(false);
			});
			// The world raid notice fades its sprite in and out (the tween is the code's to play).
			m.m_worldRaidPopup = Path<LobbyWorldRaidPopup>(m, Cam + "WorldRaidPopup", p =>
			{
				p.gameObject.SetActive(false);
				p.playTime = 1f;
				p.spr_popup = Kid<UISprite>(p, "spr_popup");
				p.spr_popup.gameObject.AddComponent<TweenAlpha>().enabled = false;
			});
			// The defense event popup: its start popup (join, close) and its small continuous one,
			// all shown by the code.
			m.m_defenceUIController = Path<LobbyDefenceStage>(m, Cam + "DefenceStagePopup", d =>
			{
				d.gameObject.SetActive(false);
				d.obj_startPopup = Child(d, "obj_startPopup");
				d.obj_startPopup.SetActive(false);
				d.btn_join = Button(d.obj_startPopup.transform, "btn_join");
				d.btn_close = Button(d.obj_startPopup.transform, "btn_close");
				d.obj_continuousPopup = Child(d, "obj_continuousPopup");
				d.obj_continuousPopup.SetActive(false);
			});
			m.m_rewardSkillPopup = Path<QuestRewardSkillPopup>(m, Cam + "QuestRewardSkillPopup", Hide);
		}

		/// <summary>A screen of the lobby, in its m_uiControllers slot; all but the town view are
		/// hidden at load.</summary>
		static T Screen<T>(LobbySceneUIManager m, E_LOBBY_UI_SUB_TYPE type, Action<T> data) where T : LobbyUIControllerBase
		{
			T screen = Path<T>(m, Cam + typeof(T).Name, s =>
			{
				if (type != E_LOBBY_UI_SUB_TYPE.BASE) s.gameObject.SetActive(false);
				data(s);
			});
			m.m_uiControllers[(int)type] = screen;
			return screen;
		}

		static void Hide(Component c) { c.gameObject.SetActive(false); }

		/// <summary>The town view: the buttons that open the all-menu and the main chat.</summary>
		static void Base(LobbySceneUIManager m, LobbyBaseController s)
		{
			Button(s, "btn_all_menu").m_btnFun = m.ShowAllMenuPopup;
			s.obj_questNotiMark = Child(s, "obj_questNotiMark");
			s.m_worldRankingPopup = Path<LobbyWorldRaidRankingPopup>(s, "WorldRankingPopup", Hide);
		}
	}
}
