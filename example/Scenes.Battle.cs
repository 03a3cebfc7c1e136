// The battle scene: "BattleSceneBase", where the stages and the special modes are fought. Its roots:
// the battle's managers, the areas the player walks through (each with its trigger, its monster
// waves and their appear points, its walls), the main camera and the battle UI.
using System;
using UnityEngine;

namespace Example
{
	public static partial class Scenes
	{
		/// <summary>The areas, in the order they are walked (the last one ends the battle), along the
		/// z axis from the start.</summary>
		static readonly float[] s_areaZ = { 6f, 30f };

		static partial void RegisterBattle()
		{
			Add("BattleSceneBase", () =>
			{
				Root<UIAtlasManager>("UIAtlasManager", AtlasSlots);
				Root<UIRoot>("UI Root", m => { });
				Root<MoveCamera>("Main Camera", BattleCamera);
				Root<CharacterManager>("CharacterManager", m => { });
				Root<BattleAreaManager>("BattleAreaManager", Areas);
				Root<BattleSceneManager>("BattleSceneManager", m => { });
				Root<BattleSceneUIManager>("BattleSceneUIManager", BattleUI);
			});
		}

		static void BattleCamera(MoveCamera cam)
		{
			cam.gameObject.tag = "MainCamera";
			cam.gameObject.AddComponent<Camera>();
		}

		/// <summary>The start point and the areas: each a trigger box holding its wave controller
		/// (with two appear points), its walls and the place the player walks to.</summary>
		static void Areas(BattleAreaManager m)
		{
			m.m_transformStart = Child(m, "StartPos").transform;
			// Where the defense modes' defended target stands, in the first area.
			m.m_transformDefenseTargetPoint = Child(m, "DefenseTargetPoint").transform;
			m.m_transformDefenseTargetPoint.position = new Vector3(0f, 0f, 4f);
			RealTimePvpStart(m);
			// The open field's gate to its first warp stage, past the last area.
			OpenFieldGate gate = Kid<OpenFieldGate>(m, "OpenFieldGate_0");
			gate.transform.position = new Vector3(0f, 0f, s_areaZ[s_areaZ.Length - 1] + 12f);
			gate.gameObject.AddComponent<BoxCollider>().size = new Vector3(60f, 4f, 2f);
			m.m_openFieldGates = new[] { gate };
			m.m_areaInfos = new BattleAreaInfo[s_areaZ.Length];
			for (int i = 0; i < s_areaZ.Length; i++)
			{
				int num = i;
				m.m_areaInfos[i] = Path<BattleAreaInfo>(m, "Area_" + i, area => Area(area, num));
			}
		}

		static void Area(BattleAreaInfo area, int num)
		{
			area.transform.position = new Vector3(0f, 0f, s_areaZ[num]);
			area.m_nAreaNum = num;
			area.m_eAreaType = num == s_areaZ.Length - 1 ? AREA_TYPE.END : AREA_TYPE.START;
			area.gameObject.AddComponent<BoxCollider>().size = new Vector3(16f, 4f, 16f);
			area.m_arrCamProperty = new[] { new Camproperty { m_eUseType = CAM_USE_TYPE.DEFAULT } };
			area.m_mobWaveCtrl = Path<MonsterWaveController>(area, "MonsterWave", waves =>
			{
				// The event defense brings its next wave on after this long.
				waves.m_fGoNextWaveGapTime = 15f;
				waves.m_mobAppearPointList = Kid<MonsterAppearPointList>(waves, "AppearPoints");
				for (int p = 0; p < 2; p++)
				{
					Transform point = Child(waves.m_mobAppearPointList, "Point_" + p).transform;
					point.localPosition = new Vector3(p == 0 ? -3f : 3f, 0f, 3f);
					waves.m_mobAppearPointList.m_listAppearPointInfo.Add(new AppearPointInfo { m_trans = point });
				}
			});
			area.m_areaWallIn = Kid<BattleAreaWall>(area, "WallIn");
			area.m_areaWallIn.transform.localPosition = new Vector3(0f, 0f, -8f);
			area.m_areaWallOut = Kid<BattleAreaWall>(area, "WallOut");
			area.m_areaWallOut.transform.localPosition = new Vector3(0f, 0f, 8f);
			area.m_areaMoveBasePos = Child(area, "MoveBasePos");
		}

		/// <summary>The battle UI: the party's HP bars, the joypad with its skill buttons, the auto
		/// battle buttons; the result, retry and quest talk popups, the defended target's gauges,
		/// the wave alarm (hidden) and the open field's quest rows.</summary>
		static void BattleUI(BattleSceneUIManager m)
		{
			m.m_objBaseUI = Child(m, "BaseUI");
			m.m_objBaseUI.SetActive(false);
			// The player's and its two party members' (friends in the friend raid).
			for (int i = 0; i < 3; i++)
			{
				BattleCharcterUI info = Kid<BattleCharcterUI>(m.m_objBaseUI.transform, "CharInfo_" + i);
				// Its HP gauge, whose fill the character sets.
				Kid<UISprite>(info.m_gaugeCtrl = Kid<GauageCtrl>(info, "hp_gauge"), "spr_fill");
				m.m_listBattleCharInfoUi.Add(info);
			}
			m.m_joyPad = Path<JoyPadEx>(m, "JoyPad", JoyPad);
			m.m_joyPad.m_objTarget = null;
			m.m_joyPad.gameObject.SetActive(false);
			Button(m.m_objBaseUI.transform, "btn_auto_on").m_btnFun = () => m.SetAutoBattle(true);
			Button(m.m_objBaseUI.transform, "btn_auto_off").m_btnFun = () => m.SetAutoBattle(false);
			m.m_objAutoOn = Child(m.m_objBaseUI.transform, "auto_on");
			m.m_popupStageClear = Path<PopupStageClear>(m, "PopupStageClear", p =>
			{
				p.m_objPanel = Child(p, "Panel");
				p.m_objPanel.SetActive(false);
				p.m_objStars = new[] { Child(p.m_objPanel.transform, "star_0"), Child(p.m_objPanel.transform, "star_1"), Child(p.m_objPanel.transform, "star_2") };
				p.m_btnOk = Button(p.m_objPanel.transform, "btn_ok");
			});
			m.m_popupStageModeRetry = Path<PopupStageModeRetry>(m, "PopupStageModeRetry", p =>
			{
				Button(p, "btn_ok");
				Button(p, "btn_cancel");
				Kids<UILabel>(p, "label_title", "label_retry_msg", "label_have_money_num");
				Path<UILabel>(p, "World/Rank/lbl_rank", l => { });
				Path<UILabel>(p, "World/Total_Dmg/lbl_damage", l => { });
				foreach (string btn in new[] { "btn_Skill", "btn_Skilbook", "btn_JewelItem", "btn_EquipItem", "btn_shop" }) Button(p, "Normal/" + btn);
			});
			m.m_objQuestTalk = Child(m, "QuestTalk");
			m.m_objQuestTalk.SetActive(false);
			m.m_lblQuestTalkTitle = Kid<UILabel>(m.m_objQuestTalk.transform, "lbl_title");
			m.m_lblQuestTalkTarget = Kid<UILabel>(m.m_objQuestTalk.transform, "lbl_target");
			m.m_btnQuestTalkNext = Button(m.m_objQuestTalk.transform, "btn_next");
			foreach (string hidden in new[] { "m_objBloodEffect", "m_objSinsuFirstGetFx" }) Child(m, hidden).SetActive(false);
			Path<PopupEventText>(m, "m_popupEventText", p => p.gameObject.SetActive(false));
			Path<PopupDefenseResult>(m, "m_defenseResult", p => p.gameObject.SetActive(false));
			m.m_raidBattleUIController = Path<RaidBattleUIController>(m, "RaidBattleUI", raid =>
			{
				raid.m_objResult = Child(raid, "Result");
				raid.m_objResult.SetActive(false);
				raid.m_lblResult = Kid<UILabel>(raid.m_objResult.transform, "lbl_result");
				raid.m_lblReward = Kid<UILabel>(raid.m_objResult.transform, "lbl_reward");
				raid.m_btnResultOk = Button(raid.m_objResult.transform, "btn_ok");
				raid.m_objReward = Child(raid, "Reward");
				raid.m_objReward.SetActive(false);
				raid.m_rewardIcon = Path<ItemIcon>(raid.m_objReward.transform, "reward_icon", ItemIconKids);
			});
			// The defended target's gauges (hidden until it stands): the town defense's, and the
			// event defenses' with their result panel.
			m.m_defenseTargetGauageCtrl = Path<GauageCtrl>(m, "DefenseTargetGauge", g =>
			{
				Kid<UISprite>(g, "spr_fill");
				g.gameObject.SetActive(false);
			});
			m.m_eventDefenseUI = Path<EventDefenseUI>(m, "EventDefenseUI", ui =>
			{
				ui.m_objResult = Child(ui, "Result");
				ui.m_objWin = Child(ui.m_objResult.transform, "win");
				ui.m_objLose = Child(ui.m_objResult.transform, "lose");
				ui.m_lblTime = Kid<UILabel>(ui.m_objResult.transform, "lbl_time");
				ui.m_btnOk = Button(ui.m_objResult.transform, "btn_ok");
				ui.m_objResult.SetActive(false);
				Kid<UISprite>(ui, "spr_fill");
				ui.gameObject.SetActive(false);
			});
			// The wave alarm: a piece per alarm type (1: the boss's), each hidden until shown.
			m.m_waveAlarmManager = Path<WaveAlarmManager>(m, "WaveAlarm", w =>
			{
				w.obj_alarmType = new WaveAlarmPiece[2];
				for (int i = 0; i < w.obj_alarmType.Length; i++)
					w.obj_alarmType[i] = Path<WaveAlarmPiece>(w, "alarm_" + i, p =>
					{
						p.m_playTime = 0.5f;
						p.gameObject.SetActive(false);
					});
			});
			// The open field's quest rows and its alarm for a quest's monster (hidden until shown).
			m.m_openFieldQuestNavigationUI = Path<OpenFieldQuestNavigationUI>(m, "OpenFieldQuestNavigation", nav =>
			{
				nav.m_lblQuestTitles = new UILabel[3];
				nav.m_lblQuestTargets = new UILabel[3];
				for (int i = 0; i < 3; i++)
				{
					nav.m_lblQuestTitles[i] = Kid<UILabel>(nav, "lbl_title_" + i);
					nav.m_lblQuestTargets[i] = Kid<UILabel>(nav, "lbl_target_" + i);
				}
				nav.m_objAlarm = Child(nav, "alarm");
				nav.m_lblAlarm = Kid<UILabel>(nav.m_objAlarm.transform, "lbl_alarm");
				nav.m_objAlarm.SetActive(false);
			});
			RealTimePvpUI(m);
		}

		/// <summary>An item icon's children as it looks them up: the icon, its count and grade
		/// labels, a background per item grade, and its button.</summary>
		internal static void ItemIconKids(ItemIcon icon)
		{
			Kid<UISprite>(icon, "spr_icon");
			Kids<UILabel>(icon, "label_count", "label_grade");
			for (int i = 0; i < UtilityEx.GetEnumFieldCount<the_nine_define.E_ITEM_GRADE>(); i++) Path<UISprite>(icon, "grade_bg/grade_" + i, g => { });
			icon.gameObject.AddComponent<CButton>();
			icon.gameObject.AddComponent<BoxCollider>();
		}

		/// <summary>The joypad: the move pad (its button, range and sprites), the dodge button, the
		/// base attack and the four skill buttons with their cool time labels, masks and icons.</summary>
		static void JoyPad(JoyPadEx pad)
		{
			pad.m_btnMove = Button(pad, "btn_move");
			pad.m_colliderMove = pad.m_btnMove.GetComponent<BoxCollider>();
			pad.m_btnDodge = Button(pad, "btn_dodge");
			pad.m_btnBaseSkill = Button(pad, "btn_attack");
			const int skills = 4;
			pad.m_btnSkills = new CButton[skills];
			pad.m_labelCoolTimes = new UILabel[skills];
			pad.m_sprMasks = new UISprite[skills];
			pad.m_sprSkillIcons = new UISprite[skills];
			pad.m_sprAbleEffect = new UISprite[skills];
			for (int i = 0; i < skills; i++)
			{
				CButton btn = pad.m_btnSkills[i] = Button(pad, "btn_skill_" + i);
				pad.m_labelCoolTimes[i] = Kid<UILabel>(btn, "lbl_cool_time");
				pad.m_sprMasks[i] = Kid<UISprite>(btn, "spr_mask");
				pad.m_sprSkillIcons[i] = Kid<UISprite>(btn, "spr_icon");
				pad.m_sprAbleEffect[i] = Kid<UISprite>(btn, "spr_able");
				pad.m_sprAbleEffect[i].gameObject.SetActive(false);
			}
			pad.m_uiCamera = Kid<Camera>(pad, "UICamera");
			pad.m_uiCamera.orthographic = true;
		}
	}
}
