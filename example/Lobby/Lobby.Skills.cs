// The Lobby's skill screens: skills (with the skill detail screen) and skill books.
using UnityEngine;
using static Example.Scenes;

namespace Example
{
	static partial class Lobby
	{
		static void Skills(LobbySceneUIManager m)
		{
			Screen<LobbySkillController>(m, E_LOBBY_UI_SUB_TYPE.SKILL, Skill);
			Screen<SKillBookInvenController>(m, E_LOBBY_UI_SUB_TYPE.SKILLBOOK, SkillBook);
			Screen<LobbySkillDetailInfoController>(m, E_LOBBY_UI_SUB_TYPE.SKILL_DETAIL_INFO, SkillDetail);
		}

		/// <summary>The skill screen: the list of the job's skills (an icon dragged onto a preset's
		/// slot equips it), the preset's four slots, the skill's info with its book slot, the book
		/// screen, its confirmation and the book level-up.</summary>
		static void Skill(LobbySkillController s)
		{
			Path<ActiveSkillListUI>(s, "panel_skill_list", list =>
			{
				for (int i = 0; i < 15; i++)
				{
					CButton item = Button(list, "skill_list/item_" + i);
					item.gameObject.AddComponent<SkillListItem>();
					Kid<UISprite>(item, "spr_icon").gameObject.AddComponent<DraggableSkillIcon>().IconType = DraggableSkillIcon.eIconType.Skill_List;
					Kids<UISprite>(item, "spr_lock", "spr_select", "spr_register");
				}
			});
			Path<EquipSkillSlotPanel>(s, "panel_equip_slot", EquipSlots);
			Path<SkillInfoControl>(s, "panel_skill_info", info =>
			{
				Kid<UISprite>(info, "spr_icon");
				Kids<UILabel>(info, "lbl_name", "lbl_desc", "lbl_cost", "lbl_attr");
				Button(info, "btn_detail");
				Path<SkillBookSlotInfo>(info, "book_slot", slot =>
				{
					slot.m_reward = Path<RewardIcon>(slot, "m_reward", BookIcon);
					slot.obj_select_etc = new[] { Child(slot, "select"), Child(slot, "nonselect") };
				});
			});
			Path<SkillBookLearn>(s, "panel_book_learn", BookLearn);
			Path<SkillLearnConfirmPopup>(s, "panel_learn_confirm", Hide);
			Path<SkillBookLevelUpController>(s, "panel_book_levelUp", BookLevelUp);
		}

		/// <summary>The preset's four slots (each with its four skill icons and the marks of linked
		/// skills) in a grid with the sub slot that details one, the preset tabs (DEFAULT, PVP), the
		/// cost and the buttons.</summary>
		static void EquipSlots(EquipSkillSlotPanel p)
		{
			Transform grid = Path<UIGrid>(p, "slots/Grid", x => { }).transform;
			for (int i = 0; i < 4; i++)
				Path<EquipSkillSlotControl>(grid, "slot_" + i, slot =>
				{
					slot.manager_slotpanel = p;
					Button(slot, "btn_clear_slot");
					Button(slot, "btn_hideInfo").gameObject.AddComponent<UISprite>();
					Kid<UILabel>(slot, "lbl_slot_num");
					Kid<UISprite>(slot, "line");
					Child(slot, "normal");
					Child(slot, "pvp");
					for (int j = 0; j < 4; j++)
						Path<DraggableSkillIcon>(slot, "skill_icon/icon_" + j, icon => { icon.IconType = DraggableSkillIcon.eIconType.Equip_Skill; icon.gameObject.AddComponent<UISprite>(); });
					for (int j = 0; j < 5; j++) Path<UITexture>(slot, "skill_relation/skill_" + j, x => { });
					for (int j = 0; j < 4; j++) Path<UITexture>(slot, "skill_relation/skill_line_" + j, x => { });
				});
			Path<EquipSkillSubSlotControl>(grid, "sub_slot", sub =>
			{
				for (int i = 0; i < 5; i++) Path<UISprite>(sub, "condition_icon/skill_condition_" + i, x => { });
				Kids<UILabel>(sub, "lbl_cost", "lbl_skill_atk", "lbl_cooltime");
			});
			foreach (string btn in new[] { "btn_recommend_setting", "btn_confirm", "btn_preview" }) Button(p, btn);
			Kid<UISprite>(Button(p, "btn_skillbook"), "spr_new");
			Tabs(p, "preset_tab", "tab_default", "tab_pvp");
			Kid<UILabel>(p, "lbl_total_cost");
		}

		/// <summary>The book screen of a skill's slot: the book in it, the spare books of its series
		/// and the popups of a spare book and of taking the book out; shown by the code.</summary>
		static void BookLearn(SkillBookLearn l)
		{
			Hide(l);
			Path<RewardIcon>(l, "spr_skill_icon", BookIcon);
			Kids<UILabel>(l, "lbl_apply_book_desc", "lbl_book_name", "lbl_skillbook_grade", "label_exp");
			Kid<UISprite>(l, "Spr_lv_bar");
			foreach (string btn in new[] { "btn_exit", "btn_levelup", "btn_unequip" }) Button(l, btn);
			Path<SkillBookLearnScrollView>(l, "Scrollview/Panel", view =>
			{
				view.m_skillbookLearn = l;
				view.m_draggablePanel = BookList(view);
			});
			Path<SkillBookDetailInfoPopup>(l, "SkillBookItemInfoPopup", Hide);
			l.m_UnEquipPopup = Path<PegwanWarningPopup>(l, "m_UnEquipPopup", Hide);
		}

		/// <summary>A book's icon: its sprite on the skill book icon atlas (the icon loads the atlas
		/// its sprite is on).</summary>
		static void BookIcon(RewardIcon icon)
		{
			icon.spr_icon = Kid<UISprite>(icon, "spr_icon");
			icon.spr_icon.atlas = Prefab<UIAtlas>(E_ATLAS_TYPE.SkillBookIconAtlas.ToString(), null, false).GetComponent<UIAtlas>();
		}

		/// <summary>A list of skill book cells.</summary>
		static UIDraggablePanel2 BookList(Component view)
		{
			UIDraggablePanel2 panel = view.gameObject.AddComponent<UIDraggablePanel2>();
			panel.itemPrefab = Prefab<CItemSlot>("SkillBookSlot", BookCell);
			return panel;
		}

		/// <summary>A cell that shows a book; a tap on it selects it.</summary>
		static void BookCell(CItemSlot cell)
		{
			cell.gameObject.AddComponent<BoxCollider>();
			cell.m_btnSelect = cell.gameObject.AddComponent<CButton>();
		}

		/// <summary>The level-up of a book with material books: the book, its exp bar, the list of
		/// books to pick from, the ten picked ones, the auto pick popup, the labels, the buttons and
		/// the level-up sequence with a light per grade; shown by the code.</summary>
		static void BookLevelUp(SkillBookLevelUpController c)
		{
			Hide(c);
			Path<CItemSlot>(c, "inven_slot_item_Panel", x => { });
			Path<ItemExpCtrl>(c, "Panel_top_info/Spr_lv_back/Spr_lv_bar", exp =>
			{
				exp.targetSprite = exp.gameObject.AddComponent<UISprite>();
				exp.curve = AnimationCurve.Linear(0f, 0f, 1f, 1f);
			});
			SkillBookInvenScrollView books = Path<SkillBookInvenScrollView>(c, "BookScrollview/Panel", view =>
			{
				view.isRegisterMode = true;
				view.m_levelupController = c;
				view.m_draggablePanel = BookList(view);
			});
			Path<AutoSkillBookRegister>(c, "AutoBookRegisterPopup", auto =>
			{
				auto.m_bookInvenScrollView = books;
				auto.m_btnGrades = new CButton[(int)the_nine_define.E_ITEM_GRADE.GRADE_7 + 1];
				for (int i = 1; i < auto.m_btnGrades.Length; i++) auto.m_btnGrades[i] = Button(auto, "btn_grade_" + i);
			});
			foreach (string btn in new[] { "btn_release_select", "btn_auto_select", "btn_only_type", "btn_exit" }) Button(c, btn);
			Kid<UILabel>(Button(c, "btn_Levelup"), "Label_price");
			Kids<UILabel>(c, "Label_price_text", "lbl_book_count", "lbl_before_grade", "lbl_after_grade");
			foreach (string label in new[] { "Panel_top_info/label_item_select_count", "Panel_top_info/label_equip_type", "Panel_top_info/label_name", "Panel_top_info/Spr_lv_back/label_exp", "GameObject/lbl_book_before_solution", "GameObject/lbl_book_after_solution" })
				Path<UILabel>(c, label, x => { });
			for (int i = 0; i < 10; i++)
			{
				Path<UISprite>(c, "SelectBookScrollview/Panel_back/none_" + i, x => { });
				Path<CItemSlot>(c, "SelectBookScrollview/Panel_item/select_book" + i, BookCell);
			}
			// The sequence shows the book's new state halfway through.
			c.seq_levelup = Path<WellFired.USSequencer>(c, "seq_levelup", seq => Path<WellFired.USSendMessageEvent>(seq, "SequenceSecondStep", e =>
			{
				e.receiver = c.gameObject;
				e.action = "SequenceSecondStep";
				e.FireTime = 0.5f;
			}));
			Transform lights = Child(c, "grade_light").transform;
			c.obj_grade_light_effect = new GameObject[(int)the_nine_define.E_ITEM_GRADE.GRADE_7 + 1];
			for (int i = 0; i < c.obj_grade_light_effect.Length; i++) c.obj_grade_light_effect[i] = Child(lights, "light_" + i);
		}

		/// <summary>The skill book screen: the book list with its grade tabs (every grade, then each
		/// grade), its filters and count, and the book level-up.</summary>
		static void SkillBook(SKillBookInvenController s)
		{
			s.m_levelUpController = Path<SkillBookLevelUpController>(s, "SkillBookLevelUp", BookLevelUp);
			s.m_bookInvenScrollView = Path<SkillBookInvenScrollView>(s, "BookScrollview/Panel", view =>
			{
				view.m_levelupController = s.m_levelUpController;
				view.m_draggablePanel = BookList(view);
			});
			s.m_gradeTab = Tabs(s, "grade_tab", "tab_all", "tab_grade_1", "tab_grade_2", "tab_grade_3", "tab_grade_4", "tab_grade_5", "tab_grade_6", "tab_grade_7");
			s.m_btnSeriesType = Button(s, "btn_series_type");
			s.m_btnOnlyMyType = Button(s, "btn_only_my_type");
		}

		/// <summary>The skill detail screen: the job's skills in a list, the chosen one's name,
		/// description and option, and the button back to the skill screen.</summary>
		static void SkillDetail(LobbySkillDetailInfoController s)
		{
			foreach (string label in new[] { "lbl_skill_name", "lbl_skill_desc", "lbl_skill_attr" }) Path<UILabel>(s, "Anchor_BR/" + label, x => { });
			Button(s, "Anchor_BR/btn_confirm");
			Path<UIDraggablePanel2>(s, "Anchor_C/panel_skill/Panel", list => list.itemPrefab = Prefab<SkillInfoListItem>("SkillInfoListItem", row =>
			{
				row.gameObject.AddComponent<BoxCollider>();
				row.gameObject.AddComponent<CButton>();
				Kid<UISprite>(row, "spr_icon");
				Kids<UILabel>(row, "lbl_name", "lbl_slot");
				Kid<UISprite>(row, "spr_select");
			}));
		}
	}
}
