// The other scenes: character select, stone smash, skill view, the real-time PvP lobby, training
// and rebirth.
using UnityEngine;
using WellFired;

namespace Example
{
	public static partial class Scenes
	{
		static partial void RegisterScenes()
		{
			Add("CharSelect", () =>
			{
				Root<UIAtlasManager>("UIAtlasManager", AtlasSlots);
				Root<UIRoot>("UI Root", m => { });
				Root<CharViewControllerSelect>("CharViewControllerSelect", CharSelectViews);
				Root<CharSelectSceneUIManager>("CharSelectSceneUIManager", m =>
				{
					m.m_btnJobs = new CButton[4];
					for (int i = 0; i < 4; i++) m.m_btnJobs[i] = Button(m, "UI Root/btn_job_" + i);
					m.m_btnStart = Button(m, "UI Root/btn_start");
				});
			});
			Add("StoneSmash", () =>
			{
				Root<UIAtlasManager>("UIAtlasManager", AtlasSlots);
				Root<UIRoot>("UI Root", m => { });
				Root<MoveCamera>("Main Camera", MainCamera);
				Root<CharacterManager>("CharacterManager", m => { });
				Root<StoneSmashSceneManager>("StoneSmashSceneManager", StoneSmash);
			});
			Add("PvpRealTimeLobby", () =>
			{
				Root<UIAtlasManager>("UIAtlasManager", AtlasSlots);
				Root<UIRoot>("UI Root", SubTopBar);
				Root<LobbyRealTimePvpController>("LobbyRealTimePvpController", m => m.m_btnMatch = Button(m, "btn_match"));
				Root<PvpRealTimeLobbyController>("PvpRealTimeLobbyController", m => m.m_battleWait = Path<LobbyRealTimePvpBattleWait>(m, "BattleWait", BattleWait));
			});
			Add("SkillView", () =>
			{
				Root<UIAtlasManager>("UIAtlasManager", AtlasSlots);
				Root<UIRoot>("UI Root", SubTopBar);
				Root<MoveCamera>("Main Camera", MainCamera);
				Root<CharacterManager>("CharacterManager", m => { });
				Root<SkillViewSceneManager>("SkillViewSceneManager", SkillView);
			});
			Add("Lobby_Training", () =>
			{
				Root<UIAtlasManager>("UIAtlasManager", AtlasSlots);
				Root<UIRoot>("UI Root", SubTopBar);
				Root<CharViewController>("CharViewController", CharViews);
				Root<LobbyTrainingController>("LobbyTrainingController", m =>
				{
					m.m_trainingStartPopup = Path<TrainingStartPopup>(m, "TrainingStartPopup", p =>
					{
						p.gameObject.SetActive(false);
						Kid<UILabel>(p, "lbl_training_time");
						foreach (string btn in new[] { "btn_x", "btn_cancel", "btn_distribute_point", "btn_start_training" }) Button(p, btn);
					});
				});
			});
			Add("Lobby_Rebirth", () =>
			{
				Root<UIAtlasManager>("UIAtlasManager", AtlasSlots);
				Root<UIRoot>("UI Root", SubTopBar);
				Root<CharViewController>("CharViewController", CharViews);
				Root<LobbyRebirthController>("LobbyRebirthController", m =>
				{
					m.m_btnRebirth = Button(m, "btn_rebirth");
					m.m_rebirthResultPopup = Path<RebirthResultPopup>(m, "RebirthResultPopup", p =>
					{
						p.gameObject.SetActive(false);
						Button(p, "panel_rebirth_count/btn_confirm");
						Kids<UILabel>(p.transform.Find("panel_rebirth_count"), "lbl_prev_rebirth_count", "lbl_current_rebirth_count", "lbl_prev_rebirth_level", "lbl_current_rebirth_level");
					});
				});
			});
		}

		/// <summary>A scene's view of the player's character: a view per job, in job order.</summary>
		static void CharViews(CharViewController c)
		{
			c.m_charViews = JobViews(c);
			c.m_transSelect = Child(c, "m_transSelect").transform;
		}

		static void SubTopBar(UIRoot root)
		{
			Path<LobbySubTopBarController>(root, "Camera/SubTopBar", SubTopBar);
		}

		/// <summary>Where the character stands, and the screen: the pad with its four skill
		/// buttons, the skill screen (as the Lobby's) whose four equip slots are the pages, a button
		/// per page, the skill list's open and close buttons and the exit.</summary>
		static void SkillView(SkillViewSceneManager m)
		{
			m.m_transformStart = Child(m, "m_transformStart").transform;
			m.uiController = Path<SkillViewSceneUIController>(m, "UI/SkillViewUI", ui =>
			{
				ui.joyPad = Path<JoyPadEx>(ui, "JoyPad", JoyPad);
				ui.m_skillController = Path<LobbySkillController>(ui, "LobbySkillController", Lobby.SkillScreen);
				ui.m_equipSkillSlot = new EquipSkillSlotControl[4];
				ui.btn_skillViewSlot = new SkillViewSlotButton[4];
				for (int i = 0; i < 4; i++)
				{
					ui.m_equipSkillSlot[i] = Path<EquipSkillSlotControl>(ui.m_skillController, "panel_equip_slot/slots/Grid/slot_" + i, x => { });
					ui.btn_skillViewSlot[i] = Button(ui, "btn_slot_" + i).gameObject.AddComponent<SkillViewSlotButton>();
					ui.btn_skillViewSlot[i].m_nSlotIndex = i;
					ui.btn_skillViewSlot[i].m_objSelectMark = Child(ui.btn_skillViewSlot[i], "select");
				}
				ui.btn_skillClose = Button(ui, "btn_skillClose");
				ui.btn_exit = Button(ui, "btn_exit");
				ui.btn_skillInfo = Button(ui, "btn_skillInfo");
				SkillViewSkillOpenButton open = ui.btn_skillInfo.gameObject.AddComponent<SkillViewSkillOpenButton>();
				open.m_objOpen = Child(open, "open");
				open.m_objClose = Child(open, "close");
			});
		}

		/// <summary>The real-time PvP wait screen: both fighters' status, the cancel button, the
		/// searching label, the count and the intro sequence; the two fighters' models (hidden until
		/// the wait shows).</summary>
		static void BattleWait(LobbyRealTimePvpBattleWait w)
		{
			Kids<UILabel>(Path<Transform>(w, "StatusInfo/my_status_info", t => { }), "lbl_name", "lbl_value_0");
			Path<UILabel>(w, "StatusInfo/victories_my_info/lbl_victories", l => { });
			Kids<UILabel>(Path<Transform>(w, "EnemyStatusInfo/pUser_status_info", t => { }), "lbl_name", "lbl_value_0");
			Button(w, "btnCancel");
			Child(w, "lbl_matching");
			Path<UISprite>(w, "direction/spr_countDown", x => { });
			w.seq_battleStart = Kid<USSequencer>(w, "seq_battleStart");
			w.seq_battleStart.Duration = 3f;
			w.m_charViewParents = Child(w, "CharViews");
			w.m_charViewParents.SetActive(false);
			w.m_charAniViewerMine = Kid<CharAniViewerForSingle>(w.m_charViewParents.transform, "viewer_mine");
			w.m_charAniViewerEnemy = Kid<CharAniViewerForSingle>(w.m_charViewParents.transform, "viewer_enemy");
		}

		/// <summary>The camera that follows the player's character.</summary>
		static void MainCamera(MoveCamera cam)
		{
			cam.gameObject.tag = "MainCamera";
			cam.gameObject.AddComponent<Camera>();
		}

		/// <summary>Where the character and the stone stand (facing each other), what holds them
		/// there, and the screen: start and exit, the notes and their judge button, the damage,
		/// rate, tickets, skill and combo.</summary>
		static void StoneSmash(StoneSmashSceneManager m)
		{
			m.characterPosition = Child(m, "characterPosition").transform;
			m.stonePosition = Child(m, "stonePosition").transform;
			m.stonePosition.position = new Vector3(0f, 0f, 3f);
			m.stonePosition.rotation = Quaternion.Euler(0f, 180f, 0f);
			m.uiController = Path<StoneSmashUIController>(m, "UI/StoneSmashUI", ui =>
			{
				ui.m_btnStart = Button(ui, "btn_start");
				ui.m_btnExit = Button(ui, "btn_exit");
				ui.noteJudgementUI = Path<NoteJudgementUI>(ui, "NoteJudgement", n => n.m_btnJudge = Button(n, "btn_judge"));
			});
		}

		/// <summary>The four view sets (a view per job, in job order), and per job its map, its
		/// event object and its intro sequences: the intro, then the pose that follows it.</summary>
		static void CharSelectViews(CharViewControllerSelect c)
		{
			CharView[][] sets = new CharView[4][];
			for (int set = 0; set < 4; set++) sets[set] = JobViews(Child(c, "CharViews_" + set).transform);
			c.m_charViews_0 = sets[0];
			c.m_charViews_1 = sets[1];
			c.m_charViews_2 = sets[2];
			c.m_charViews_3 = sets[3];

			c.m_objsCharEvent = new GameObject[4];
			c.m_objMaps = new GameObject[4];
			USSequencer[][] seqs = new USSequencer[4][];
			for (int job = 0; job < 4; job++)
			{
				c.m_objsCharEvent[job] = Child(c, "CharEvent_" + job);
				c.m_objMaps[job] = Child(c, "Map_" + job);
				seqs[job] = new USSequencer[2];
				seqs[job][0] = Kid<USSequencer>(c.m_objsCharEvent[job].transform, "seq_intro");
				seqs[job][0].Duration = 2f;
				seqs[job][1] = Kid<USSequencer>(c.m_objsCharEvent[job].transform, "seq_pose");
				seqs[job][1].Duration = 4f;
			}
			c.m_seqsChar00 = seqs[0];
			c.m_seqsChar01 = seqs[1];
			c.m_seqsChar02 = seqs[2];
			c.m_seqsChar03 = seqs[3];
		}
	}
}
