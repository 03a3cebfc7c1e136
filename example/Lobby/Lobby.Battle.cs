// The Lobby's battle screens: stage select and the special modes.
using System;
using UnityEngine;
using static Example.Scenes;

namespace Example
{
	static partial class Lobby
	{
		static void Battle(LobbySceneUIManager m)
		{
			Screen<StageSelectBaseController>(m, E_LOBBY_UI_SUB_TYPE.STAGE_SELECT, StageSelect);
			Screen<WeaponBlessingBaseController>(m, E_LOBBY_UI_SUB_TYPE.WEAPON_BLESSING, WeaponBlessing);
			Screen<SinsuBattleBaseController>(m, E_LOBBY_UI_SUB_TYPE.SINSU_BATTLE, Sinsu);
			Screen<PartyRaidController>(m, E_LOBBY_UI_SUB_TYPE.FRIEND_RAID, PartyRaid);
			Screen<DefenseStageController>(m, E_LOBBY_UI_SUB_TYPE.DEFENSE_STAGE, DefenseStage);
		}

		/// <summary>The chapter map (difficulty tabs, chapter arrows, a button per stage) and the
		/// stage's info popup, both hidden until the screen shows the map.</summary>
		static void StageSelect(StageSelectBaseController s)
		{
			s.m_stageInfoPopup = Path<StageInfoPopup>(s, "Anchor_c/StageInfoPopup", p =>
			{
				p.gameObject.SetActive(false);
				Button(p, "btn_start");
				Button(p, "btn_close");
			});
			Path<StageSelectUI>(s, "Anchor_c/StageSelectUI", ui =>
			{
				ui.m_levelTab = Tabs(ui, "level_tab", "tab_normal", "tab_hero", "tab_hard");
				ui.m_btnPrevChapter = Button(ui, "btn_prev_chapter");
				ui.m_btnNextChapter = Button(ui, "btn_next_chapter");
				ui.m_stageButtons = new CButton[10];
				for (int i = 0; i < ui.m_stageButtons.Length; i++) ui.m_stageButtons[i] = Button(ui, "stage_" + i);
			});
		}

		/// <summary>The weapon blessing: a slot per soul stone and the popup that puts the chosen
		/// weapon into one (hidden).</summary>
		static void WeaponBlessing(WeaponBlessingBaseController s)
		{
			s.m_slots = SoulStoneSlots(s);
			s.m_popupEquip = Path<PopupEquipWeaponBlessing>(s, "PopupEquipWeaponBlessing", p =>
			{
				p.gameObject.SetActive(false);
				Button(p, "btn_ok");
				Button(p, "btn_cancel");
			});
			s.Sprite_back = Kid<UITexture>(s, "Sprite_back");
		}

		/// <summary>The soul stone battles: a slot per soul stone (its ready button opens the ready
		/// popup) and the ready popup (hidden) with a button per stage, the tickets and start.</summary>
		static void Sinsu(SinsuBattleBaseController s)
		{
			s.m_objAction = Child(s, "Action");
			SoulStoneSlots(s.m_objAction.transform);
			s.m_popupReady = Child(s, "PopupReady");
			s.m_lblReadyTitle = Kid<UILabel>(s.m_popupReady.transform, "lbl_title");
			s.m_lblTicket = Kid<UILabel>(s.m_popupReady.transform, "lbl_ticket");
			s.m_stageTids = new[] { 601, 602, 603 };
			s.m_btnStages = new CButton[s.m_stageTids.Length];
			for (int i = 0; i < s.m_btnStages.Length; i++) s.m_btnStages[i] = Button(s.m_popupReady.transform, "btn_stage_" + i);
			s.m_btnStart = Button(s.m_popupReady.transform, "btn_start");
			s.m_btnReadyClose = Button(s.m_popupReady.transform, "btn_close");
		}

		/// <summary>A slot per soul stone, in type order ("slot_SHOUT"...): its names, weapon slot,
		/// ready and equip buttons, exp bar, and the lock and active panels.</summary>
		static WeaponBlessingSlotInfo[] SoulStoneSlots(Component parent)
		{
			the_nine_define.E_SOULSTONE_TYPE[] types = { the_nine_define.E_SOULSTONE_TYPE.SHOUT, the_nine_define.E_SOULSTONE_TYPE.SLEEP, the_nine_define.E_SOULSTONE_TYPE.BITE };
			return Array.ConvertAll(types, type => Path<WeaponBlessingSlotInfo>(parent, "slot_" + type, slot =>
			{
				slot.m_type = type;
				slot.m_btnGoReady = Button(slot, "btn_ready");
				slot.m_btnEquip = Button(slot, "btn_equip");
				Kid<UILabel>(slot.m_btnEquip, "Label");
				slot.m_itemSlot = Path<CItemSlot>(slot, "item_slot", i => i.m_sprIcon = Kid<UISprite>(i, "spr_icon"));
			}));
		}

		/// <summary>The friend raid: a tile per raid type (the types in order), the raid's info
		/// with its stages (a slot each, with their rewards) and its boss model, and the party
		/// composition (hidden): the two friend slots, the recommended and friend lists, the
		/// player's own card, the level marks and the ready panel.</summary>
		static void PartyRaid(PartyRaidController s)
		{
			s.obj_base = Child(s, "Base");
			s.obj_DungeonNotice = Child(s, "DungeonNotice");
			s.m_partyDungeon = new PartyDungeonBase[4];
			for (int i = 0; i < s.m_partyDungeon.Length; i++)
			{
				int type = i + 1;
				s.m_partyDungeon[i] = Path<PartyDungeonBase>(s.obj_base.transform, "dungeon_" + type, d =>
				{
					d.boju_type = type;
					d.btn_enter = Button(d, "btn_enter");
				});
			}
			s.m_objBossmob = Child(Child(s, "BossModel").transform, "m_objBossmob");
			s.m_infoDungeon = Path<PartyDungeonInfo>(s, "InfoDungeon", info =>
			{
				info.gameObject.SetActive(false);
				info.spr_boss_bg = new GameObject[3];
				info.obj_openday = new GameObject[3];
				for (int i = 0; i < 3; i++)
				{
					info.spr_boss_bg[i] = Child(info, "spr_boss_bg_" + i);
					info.obj_openday[i] = Child(info, "obj_openday_" + i);
				}
				info.btn_start = Button(info, "btn_start");
				info.btn_close = Button(info, "btn_close");
				info.btn_close.m_btnFun = s.OnBackBtn;
				info._scrollView = Path<AiRaidRewardBojuScrollView>(info, "RewardList", list =>
				{
					list.m_draggablePanel = list.gameObject.AddComponent<UIDraggablePanel2>();
					list.m_draggablePanel.itemPrefab = Prefab<RewardBojuSlot>("RewardBojuSlot", slot =>
					{
						for (int j = 0; j < slot.spr_mark.Length; j++)
						{
							slot.spr_mark[j] = Kid<UISprite>(slot, "spr_mark_" + j);
							slot.spr_bg[j] = Kid<UISprite>(slot, "spr_bg_" + j);
							slot.lbl_stage_lv[j] = Kid<UILabel>(slot, "lbl_stage_lv_" + j);
						}
						slot.slot_reward = new RewardIcon[2];
						for (int j = 0; j < slot.slot_reward.Length; j++) slot.slot_reward[j] = Reward(slot, "reward_" + j);
						slot.btn_icon = Button(slot, "btn_icon");
					});
				});
			});
			s.m_partyCompose = Path<PartyComposeBase>(s, "PartyCompose", c =>
			{
				c.gameObject.SetActive(false);
				c.m_radioTab = Tabs(c, "Tab", "tab_recommend", "tab_friend");
				c.m_memberSmallInfo = new MemberInfoSlot[2];
				for (int i = 0; i < 2; i++) c.m_memberSmallInfo[i] = Member(c, "member_" + i, null);
				c.m_scrollViews = new GameObject[2];
				for (int i = 0; i < 2; i++)
				{
					int index = i;
					c.m_scrollViews[i] = Path<PartyMemberScrollView>(c, "scroll_" + i, v =>
					{
						v.m_partyComposeBase = c;
						v.slot_type = index == 0 ? PartyMemberScrollView.E_FRIEND_SLOT_TYPE.RECOMAND : PartyMemberScrollView.E_FRIEND_SLOT_TYPE.NORMAL;
						v.m_draggablePanel = v.gameObject.AddComponent<UIDraggablePanel2>();
						v.m_draggablePanel.itemPrefab = Prefab<MemberInfoSlot>("MemberInfoSlot", slot => Member(slot, null, slot));
					}).gameObject;
				}
				c.obj_mySmallInfo = new[] { Kid<UISprite>(c, "my_icon").gameObject, Kid<UILabel>(c, "my_name").gameObject, Kid<UILabel>(c, "my_lv").gameObject, Kid<UILabel>(c, "my_power").gameObject };
				c.obj_raid_level = new GameObject[5];
				for (int i = 0; i < 5; i++) c.obj_raid_level[i] = Child(c, "raid_level_" + i);
				c.m_readyForBattle = Path<PopupReadyForBattle>(c, "ReadyForBattle", p => Button(p, "btn_start"));
			});
			s.partyRaidBack = Kid<UITexture>(s, "Sprite_back");
		}

		/// <summary>A friend's card: its marks, icon, light, labels, the shown and empty panels; a
		/// list's card is also its button.</summary>
		static MemberInfoSlot Member(Component parent, string path, MemberInfoSlot slot)
		{
			Action<MemberInfoSlot> data = m =>
			{
				foreach (string sprite in new[] { "spr_selectMark", "spr_selectMark_disapear", "spr_icon" }) Kid<UISprite>(m, sprite);
				// The mark fades out as it is set; the light sweeps over a card as a friend fills it.
				m.transform.Find("spr_selectMark_disapear").gameObject.AddComponent<TweenAlpha>();
				SelectLightMove light = Kid<SelectLightMove>(m, "light_mover");
				light.gameObject.AddComponent<TweenAlpha>();
				light.gameObject.AddComponent<TweenPosition>();
				light.gameObject.SetActive(false);
			};
			if (slot != null)
			{
				data(slot);
				slot.gameObject.AddComponent<CButton>();
				slot.gameObject.AddComponent<BoxCollider>();
				return slot;
			}
			return Path<MemberInfoSlot>(parent, path, data);
		}

		/// <summary>The town defense: a flag, level, power and select mark per defender (the
		/// account's other characters, each shown by a character view), the five level slots with
		/// their rewards, the totals, and the ready panel with the start button.</summary>
		static void DefenseStage(DefenseStageController s)
		{
			for (int i = 0; i < 3; i++)
			{
				Path<UILabel>(s, "Status/lv_" + i, l => { });
				Path<UILabel>(s, "Status/combatPower_" + i, l => { });
				s.btn_select[i] = Button(s, "spr_flag_" + i);
				Kid<UISprite>(s.btn_select[i], "spr_flag");
				Kid<UILabel>(s, "lbl_select_msg_" + i);
				s.obj_selectIcon[i] = Child(s, "select_icon_" + i);
				s.m_charView[i] = CharViews(s, "CharView_" + i);
			}
			Kids<UILabel>(s, "lbl_advise_power_value", "lbl_party_power_value");
			for (int i = 0; i < s.levelRewardSlot.Length; i++)
			{
				s.obj_smallSelectLevel[i] = Child(s, "small_select_" + i);
				int level = i;
				s.levelRewardSlot[i] = Path<DefenceStageLevelSlot>(s, "level_" + i, slot =>
				{
					slot.stagelevel = level;
					for (int j = 0; j < slot.spr_mark.Length; j++)
					{
						slot.spr_mark[j] = Kid<UISprite>(slot, "spr_mark_" + j);
						slot.spr_bg[j] = Kid<UISprite>(slot, "spr_bg_" + j);
						slot.lbl_stage_lv[j] = Kid<UILabel>(slot, "lbl_stage_lv_" + j);
					}
					slot.btn_icon = Button(slot, "btn_icon");
					for (int j = 0; j < slot.slot_reward.Length; j++) slot.slot_reward[j] = Reward(slot, "reward_" + j);
				});
			}
			s.m_readyForBattle = Path<PopupReadyForBattle>(s, "ReadyForBattle", p => Button(p, "btn_start"));
			s.btnStart = s.m_readyForBattle.btn_start;
		}

		/// <summary>A character view with a model place per job, in job order.</summary>
		static CharViewController CharViews(Component parent, string path)
		{
			return Path<CharViewController>(parent, path, v => v.m_charViews = JobViews(v));
		}

		/// <summary>A reward icon: its icon (on the goods atlas), grade marks and labels.</summary>
		static RewardIcon Reward(Component parent, string path)
		{
			return Path<RewardIcon>(parent, path, r =>
			{
				r.spr_icon = Kid<UISprite>(r, "spr_icon");
				r.spr_icon.atlas = Kid<UIAtlas>(r.spr_icon, E_ATLAS_TYPE.GoodsIconAtlas.ToString());
				r.spr_grade = new UISprite[6];
				for (int k = 0; k < r.spr_grade.Length; k++) r.spr_grade[k] = Kid<UISprite>(r, "spr_grade_" + k);
			});
		}
	}
}
