// The Lobby's item screens: equipment, consumables and jewels, with their lists' rows and popups.
using System;
using UnityEngine;
using static Example.Scenes;

namespace Example
{
	static partial class Lobby
	{
		static void Items(LobbySceneUIManager m)
		{
			CharViewController view = Path<CharViewController>(m, Cam + "CharViewForInven", CharViewForInven);
			Screen<InvenBaseController>(m, E_LOBBY_UI_SUB_TYPE.INVEN, s => Inven(s, view));
			Screen<ConsumeItemInvenBaseController>(m, E_LOBBY_UI_SUB_TYPE.CONSUME_ITEM_INVEN, ConsumeInven);
			Screen<JewelItemInvenBaseController>(m, E_LOBBY_UI_SUB_TYPE.JEWEL_ITEM_INVEN, JewelInven);
		}

		/// <summary>The character shown with the inventory: a view per job, in job order.</summary>
		static void CharViewForInven(CharViewController v)
		{
			v.gameObject.SetActive(false);
			v.m_charViews = JobViews(v);
		}

		/// <summary>The equipment screen: the worn slots with the stats, the list (a tab and a list per
		/// equip type, the grade tabs), auto-equip and batch sell, and the item popups.</summary>
		static void Inven(InvenBaseController s, CharViewController view)
		{
			s.m_charView = view;
			s.m_equipCtrl = Path<EquipSlotController>(s, "equip_slots", e =>
			{
				// By equip type value, 0 to the last (SetAllItemInfo's loop).
				int count = UtilityEx.GetEnumFieldCount<the_nine_define.E_EQUIP_TYPE>();
				e.m_equipSlots = new CItemSlot[count];
				e.m_lblSetName = new UILabel[count];
				for (int i = 0; i < count; i++)
				{
					e.m_equipSlots[i] = Slot(e, "equip_slot_" + i);
					e.m_lblSetName[i] = Kid<UILabel>(e, "lbl_set_" + i);
				}
				e.m_btnShowCharInfo = Button(e, "btn_char_info");
			});
			s.m_invenItemController = Path<CInvenItemController>(s, "item_list", c =>
			{
				the_nine_define.E_EQUIP_TYPE[] types = { the_nine_define.E_EQUIP_TYPE.WEAPON, the_nine_define.E_EQUIP_TYPE.ARMOR, the_nine_define.E_EQUIP_TYPE.WING };
				c.m_radioTab = Tabs(c, "tab_type", "tab_weapon", "tab_armor", "tab_wing");
				GameObject row = Prefab<CItemSlot>("inven_slot", SlotData);
				c.m_scrollViews = new CInvenItemScrollView[types.Length];
				for (int i = 0; i < types.Length; i++)
				{
					c.m_scrollViews[i] = Path<CInvenItemScrollView>(c, "list_" + types[i].ToString().ToLowerInvariant(), v =>
					{
						v.m_nIndex = i;
						v.m_itemLimits = types[i];
						v.m_invenItemController = c;
						v.m_draggablePanel = List(v, "Panel", row);
					});
				}
				c.m_gradeTab = Tabs(c, "tab_grade", "grade_all", "grade_normal", "grade_magic", "grade_rare");
				c.m_btnOnlyMyType = Button(c, "btn_only_my_type");
				c.m_objOnlyMyTypeCheck = Child(c, "only_my_type_check");
			});
			s.m_btnAutoEquip = Button(s, "btn_auto_equip");
			s.m_btnBatchSell = Button(s, "btn_batch_sell");
			s.m_itemInfoPopup = Path<ItemInfoPopup>(s, "ItemInfoPopup", ItemInfo);
			s.m_gradeupPopup = Path<InvenItemGradeupPopup>(s, "InvenItemGradeupPopup", Gradeup);
			s.m_levelupPopup = Path<InvenItemLevelupPopup>(s, "InvenItemLevelupPopup", Levelup);
			s.m_composePopup = Path<InvenItemComposePopup>(s, "InvenItemComposePopup", Compose);
			s.m_jewelEquipPopup = Path<InvenItemJewelEquipPopup>(s, "InvenItemJewelEquipPopup", JewelEquip);
			s.m_resultPopup = Path<ItemReinforceResultPopup>(s, "ItemReinforceResultPopup", ReinforceResult);
			// The set popup: the set's name, a row per piece (a set has a piece per equip type at most),
			// the full set's bonus under its fixed title.
			s.m_setItemInfoPopup = Path<Transform>(s, "SetItemInfoPopup", p =>
			{
				Kids<UILabel>(p, "lbl_set_name", "lbl_bonus");
				Kid<UILabel>(p, "lbl_bonus_title").text = "Full set bonus";
				for (int i = 0; i < 8; i++) Path<UILabel>(p, "pieces/lbl_piece_" + i, l => { });
			}).gameObject;
			s.m_autoEquipConfirm = Path<AutoEquipConfirm>(s, "AutoEquipConfirm", p =>
			{
				Button(p, "btn_cancel");
				Button(p, "btn_equip");
				Kids<UILabel>(p, "lbl_noticeMsg", "lbl_title_value0", "lbl_title_value1", "lbl_title_value2");
			});
			s.m_batchSellPopup = Path<EquipItemBatchSellPopup>(s, "EquipItemBatchSellPopup", p =>
			{
				// Grades: normal, magic, rare; parts: weapon, armour, accessories, wing.
				for (int i = 0; i < 3; i++) Check(p, "panel_grade/btn_" + i);
				for (int i = 0; i < 4; i++) Check(p, "panel_parts/btn_" + i);
				Path<UILabel>(p, "spr_gold/lbl_price", l => { });
				Button(p, "btn_close");
				Button(p, "btn_sell");
			});
			s.m_sequenceBG = new[] { Child(s, "sequence_bg_gradeup"), Child(s, "sequence_bg_compose") };
		}

		/// <summary>An item's details and what can be done with it; the sell question is in it.</summary>
		static void ItemInfo(ItemInfoPopup p)
		{
			p.m_btnExit = Button(p, "btn_exit");
			p.m_btnUnEquip = Button(p, "btn_unequip");
			p.m_btnEquip = Button(p, "btn_equip");
			p.m_btnSell = Button(p, "btn_sell");
			p.m_btnLvUp = Button(p, "btn_levelup");
			p.m_btnUpGrade = Button(p, "btn_upgrade");
			p.m_btnCombin = Button(p, "btn_compose");
			p.m_btnBojuSetting = Button(p, "btn_jewel");
			p.m_BtnShowSetitmeInfo = Button(p, "btn_set_info");
			p.m_btnWeaponBlessing = Button(p, "btn_blessing");
			p.m_itemSlot = Slot(p, "item_slot");
			p.m_labelInfoNames = new UILabel[0];
			p.m_labelInfoValues = new UILabel[0];
			p.m_sellConfirmPopup = Path<SimpleSellPopup>(p, "SimpleSellPopup", q =>
			{
				Hide(q);
				q._btnOk = Button(q, "btn_sell_ok");
				q._btnClose = Button(q, "btn_sell_cancel");
			});
			p.m_jewelSlots = new JewelSlotListItem[8];
			for (int i = 0; i < p.m_jewelSlots.Length; i++) p.m_jewelSlots[i] = JewelSlot(Path<Transform>(p, "jewel_slots/jewel_slot_" + i, t => { }));
			// The set pieces' icons, by equip type value.
			p.m_setIconRoot = Child(p, "set_icons").transform;
			p.m_setIcons = new GameObject[8];
			for (int i = 0; i < p.m_setIcons.Length; i++) p.m_setIcons[i] = Child(p.m_setIconRoot, "set_icon_" + i);
			p.m_scrollView = Path<InvenOptionScrollView>(p, "option_list", v => v.m_draggablePanel = List(v, "Panel", Prefab<cUIScrollListBase>("option_row", r => Kids<UILabel>(r, "lbl_name", "lbl_value", "lbl_compare"), false)));
		}

		/// <summary>The grade-up popup's children at the paths its Init reads.</summary>
		static void Gradeup(InvenItemGradeupPopup p)
		{
			Button(p, "btn_exit");
			Button(p, "btn_Gradeup");
			Kids<UILabel>(p, "Label_price", "Label_price_text");
			Slot(p, "inven_slot_item_Panel");
			TopInfo(p);
			Slot(p, "Panel_consume_item_info/consume_item_slot");
			foreach (string name in new[] { "label_consume_item_name", "label_need_count", "label_have_count", "label_have" })
				Path<UILabel>(p, "Panel_consume_item_info/" + name, l => { });
			Button(p, "Panel_consume_item_info/btn_consume_item_buy");
			Slot(p, "panel_direction/direction_item_slot");
			Path<UITexture>(p, "panel_direction/bg_texture", t => { });
		}

		/// <summary>The level-up popup: the item, the materials picked from the list, the exp they add,
		/// the level it reaches and their gold.</summary>
		static void Levelup(InvenItemLevelupPopup p)
		{
			Slot(p, "inven_slot_item_Panel");
			Button(p, "btn_levelup");
			Button(p, "btn_exit");
			Kid<UILabel>(p, "Label_price");
			Kid<UILabel>(p, "Label_price_text").text = "Level-up cost";
			Path<UILabel>(p, "Panel_top_info/label_name", l => { });
			Path<UILabel>(p, "Panel_top_info/label_Lv", l => { });
			Path<UILabel>(p, "Panel_levelup_info/label_add_exp", l => { });
			Path<UILabel>(p, "Panel_levelup_info/label_next_level", l => { });
			Source(p, "LevelupSourceSelectControl");
		}

		/// <summary>The name, type, level and exp bar at the top of the grade-up and compose popups.</summary>
		static void TopInfo(Component p)
		{
			foreach (string name in new[] { "label_name", "label_equip_type", "label_Lv", "Spr_lv_back/label_exp" })
				Path<UILabel>(p, "Panel_top_info/" + name, l => { });
			Path<ItemExpCtrl>(p, "Panel_top_info/Spr_lv_back/Spr_lv_bar", x => x.targetSprite = x.gameObject.AddComponent<UISprite>());
		}

		/// <summary>The compose popup: the target, the material picked from the list of the same grade,
		/// the price; its own yes/no question.</summary>
		static void Compose(InvenItemComposePopup p)
		{
			Slot(p, "inven_slot_item_Panel");
			Button(p, "btn_compose");
			Button(p, "btn_exit");
			Kids<UILabel>(p, "Label_price", "Label_price_text");
			TopInfo(p);
			Source(p, "ComposeSourceSelectControl");
			Slot(p, "Panel_compose_info/compose_target_item");
			Slot(p, "Panel_compose_info/compose_source_item");
			Slot(p, "panel_direction/item_slots/direction_item_slot_left");
			Slot(p, "panel_direction/item_slots/direction_item_slot_right");
			Path<YesNoPopup>(p, "panel_yesno_popup", Hide);
			p.bg_texture = Path<UITexture>(p, "panel_direction/bg_texture", t => { });
		}

		/// <summary>The jewel socket popup: the eight sockets (fixed and in a list), the jewels of the
		/// chosen socket's type, a jewel's details on either side.</summary>
		static void JewelEquip(InvenItemJewelEquipPopup p)
		{
			JewelTypeTabs(p, "base/tab_jewel_type", 0);
			Kid<UILabel>(Path<Transform>(p, "base", t => { }), "lbl_notice");
			Slot(p, "base/panel_top_info/item_slot");
			Path<UILabel>(p, "base/panel_top_info/label_name", l => { });
			Path<UILabel>(p, "base/panel_top_info/label_equip_type", l => { });
			Button(p, "base/btn_exit");
			Source(p, "base/panel_source_select");
			List(p, "base/panel_jewel_slot/Panel", Prefab<JewelSlotListItem>("jewel_slot", q => JewelSlot(q.transform), false));
			Path<JewelItemInfoPopup>(p, "popup/JewelItemInfoPopup_left", Hide);
			Path<JewelItemInfoPopup>(p, "popup/JewelItemInfoPopup_right", Hide);
			for (int i = 0; i < 8; i++) JewelSlot(Path<Transform>(p, "base/boju_slots/jewel_slot_" + i, t => { }));
		}

		/// <summary>The result of a grade-up or compose (and of a level-up): the item, its abilities,
		/// the grades or levels before and after.</summary>
		static void ReinforceResult(ItemReinforceResultPopup p)
		{
			Button(p, "common/btn_close");
			Slot(p, "common/target_item_slot");
			foreach (string path in new[] { "common/label_name", "common/label_Lv", "common/label_exp", "deco/label_press_screen", "level_up_root/label_prev_level", "level_up_root/label_current_level", "grade_up_root/label_prev_grade", "grade_up_root/label_current_grade", "compose_root/label_compose" })
				Path<UILabel>(p, path, l => { });
			Path<UISprite>(p, "common/Spr_lv_back/Spr_lv_bar", x => { });
			Path<UISprite>(p, "effect_group/item_slot_light", x => { });
			foreach (string path in new[] { "common/ability_slot_pos_levelup", "common/ability_slot_pos_normal", "effect_group/effect_slot/effect_level_up", "effect_group/effect_slot/effect_grade_up", "effect_group/effect_slot/effect_compose" })
				Path<Transform>(p, path, t => { });
			Path<EquipItemAbilityControl>(p, "common/panel_ability_slot", a =>
			{
				for (int i = 0; i < 6; i++)
				{
					string row = "panel_ability_" + i + "/";
					foreach (string name in new[] { "lbl_ability_name", "lbl_ability_value", "lbl_ability_up_value" })
						Path<UILabel>(a, row + name, l => { });
					Path<UISprite>(a, row + "spr_ability_up", x => { });
				}
			});
			Path<WellFired.USSequencer>(p, "Sequence_reinforce_result", q => { });
			p.bg_levelup = Path<UITexture>(p, "level_up_root/bg_levelup", t => { });
			p.bg_gradeup = Path<UITexture>(p, "grade_up_root/bg_gradeup", t => { });
			p.bg_compose = Path<UITexture>(p, "compose_root/bg_compose", t => { });
		}

		/// <summary>The consumables screen: the evolution stone recipes, a row each.</summary>
		static void ConsumeInven(ConsumeItemInvenBaseController s)
		{
			Tabs(s, "Panel_RootControl/TabButtons_Right", "tab_evolution_stone", "tab_skill_book");
			Path<EvolutionStoneConsumeTab>(s, "Panel_EvolutionStoneConsume", t => t.m_draggablePanel = List(t, "Panel", Prefab<cUIScrollListBase>("evolution_row", r =>
			{
				Slot(r, "material_slot");
				Slot(r, "result_slot");
				Kids<UILabel>(r, "lbl_count", "lbl_price");
				Button(r, "btn_compose");
			}, false)));
		}

		/// <summary>The jewels screen: compose and grade-up tabs, the jewel list with its type tabs and
		/// grade filter, the batch popups, a jewel's details and the new jewel's.</summary>
		static void JewelInven(JewelItemInvenBaseController s)
		{
			const string Root = "Panel_RootControl/";
			Tabs(s, Root + "tab_compose_or_gradeup", "tab_compose", "tab_gradeup");
			JewelTypeTabs(s, Root + "tab_jewel_type", 1);
			Source(s, Root + "panel_source_select");
			// The grade filter's options by grade value, every grade first.
			Path<PopupListControl>(s, Root + "grade_select_popup_list", g =>
			{
				g.btn_open = Button(g, "btn_open");
				g.lbl_select = Kid<UILabel>(g, "lbl_select");
				g.list = Tabs(g, "list", "grade_all", "grade_normal", "grade_magic", "grade_rare");
			});
			Button(s, Root + "btn_sell_all");
			Button(s, Root + "btn_compose_batch_register");
			Path<JewelItemBatchSellPopup>(s, Root + "JewelItemBatchSellPopup", p => GradeRows(p, "btn_check", "spr_check", "lbl_count"));
			Path<JewelItemComposeBatchRegisterPopup>(s, Root + "ComposeBatchRegisterPopup", p => GradeRows(p, "btn_select", "spr_select", null));
			foreach (string name in new[] { "spr_new_all", "spr_new_atk", "spr_new_def", "spr_new_spd" })
				Path<UISprite>(s, Root + "new_marks/" + name, x => { });
			Path<UILabel>(s, Root + "Label_Count", l => { });
			Path<JewelItemInfoPopup>(s, "JewelItemInfoPopup", Hide);
			Path<JewelItemSimpleInfoPopup>(s, "JewelItemSimpleInfoPopup", p =>
			{
				Slot(p, "item_slot");
				Button(p, "btn_close");
				Button(p, "btn_close_bottom");
				Kids<UILabel>(p, "label_itemName", "label_enable_slot");
				Path<UILabel>(p, "panel_option/lbl_mainOption", l => { });
				Path<UILabel>(p, "panel_option/lbl_mainOption_name", l => { });
				for (int i = 0; i < 8; i++)
				{
					Path<UILabel>(p, "panel_option/lbl_option_" + i, l => { });
					Path<UILabel>(p, "panel_option/lbl_option_name_" + i, l => { });
				}
				Kid<UISprite>(p, "finish_effct").gameObject.AddComponent<TweenAlpha>();
				for (int i = 0; i < 4; i++) Path<UISprite>(p, "spr_enable_slot/slot_" + i, x => { });
			});
			Path<JewelItemComposeTab>(s, "Panel_jewel_compose", t =>
			{
				t.m_registerSlots = new CItemSlot[3];
				for (int i = 0; i < t.m_registerSlots.Length; i++) t.m_registerSlots[i] = Slot(t, "register_slot_" + i);
				t.m_btnCompose = Button(t, "btn_compose");
				t.m_lblPrice = Kid<UILabel>(t, "lbl_price");
			});
			Path<JewelItemGradeupTab>(s, "Panel_jewel_gradeup", t =>
			{
				t.m_registerSlot = Slot(t, "register_slot");
				t.m_btnGradeup = Button(t, "btn_gradeup");
				t.m_lblName = Kid<UILabel>(t, "lbl_name");
			});
		}

		/// <summary>Tabs by jewel type value from first (0: no type, 1: every type); they wait for the
		/// screen to pick one.</summary>
		static void JewelTypeTabs(Component parent, string path, int first)
		{
			string[] names = { "tab_none", "tab_all", "tab_attack", "tab_defence", "tab_speed" };
			string[] used = new string[names.Length - first];
			Array.Copy(names, first, used, 0, used.Length);
			CRadioBtnCtrl tabs = Tabs(parent, path, used);
			tabs.m_bIgnoreSelectOnStart = true;
			foreach (CRadioBtn tab in tabs.m_radioBtns) tab.m_nIndex += first;
		}

		/// <summary>A row per jewel grade, six ("grade_1" the lowest): its name, check or select button,
		/// mark and count.</summary>
		static void GradeRows(Component p, string btn, string mark, string count)
		{
			for (int i = 1; i <= 6; i++)
			{
				Transform row = Path<Transform>(p, "grade_" + i, t => { });
				Kid<UILabel>(row, "lbl_grade");
				Button(row, btn);
				Kid<UISprite>(row, mark);
				if (count != null) Kid<UILabel>(row, count);
			}
		}

		/// <summary>A check box of the batch sell popup: its button and check mark.</summary>
		static void Check(Component p, string path)
		{
			Path<SimpleSelectButton>(p, path, c =>
			{
				c.gameObject.AddComponent<CButton>();
				c.gameObject.AddComponent<BoxCollider>();
				c.SprSelect = Kid<UISprite>(c, "spr_select");
			});
		}

		/// <summary>A paged list of items to pick from: six slots, the page buttons.</summary>
		static void Source(Component p, string path)
		{
			Path<InvenItemSourceSelectControl>(p, path, c =>
			{
				c.m_slots = new CItemSlot[6];
				for (int i = 0; i < c.m_slots.Length; i++) c.m_slots[i] = Slot(c, "slot_" + i);
				c.m_btnPrev = Button(c, "btn_prev");
				c.m_btnNext = Button(c, "btn_next");
			});
		}

		/// <summary>A scrolling list at path whose rows are made from row.</summary>
		static UIDraggablePanel2 List(Component p, string path, GameObject row)
		{
			return Path<UIDraggablePanel2>(p, path, d => d.itemPrefab = row);
		}

		/// <summary>An item slot at path: it is its own button.</summary>
		static CItemSlot Slot(Component p, string path)
		{
			return Path<CItemSlot>(p, path, SlotData);
		}

		static void SlotData(CItemSlot slot)
		{
			slot.m_btnSelect = slot.gameObject.AddComponent<CButton>();
			slot.gameObject.AddComponent<BoxCollider>();
		}

		/// <summary>A jewel socket: its button, name, ability, icon, select mark, back and the backs of
		/// the four jewel types.</summary>
		static JewelSlotListItem JewelSlot(Transform t)
		{
			JewelSlotListItem slot = t.GetComponent<JewelSlotListItem>() ?? t.gameObject.AddComponent<JewelSlotListItem>();
			t.gameObject.AddComponent<CButton>();
			t.gameObject.AddComponent<BoxCollider>();
			Kids<UILabel>(t, "lbl_name", "lbl_attr");
			Kids<UISprite>(t, "spr_icon", "spr_select", "bg", "spr_attr_bg_0", "spr_attr_bg_1", "spr_attr_bg_2", "spr_attr_bg_3");
			return slot;
		}
	}
}
