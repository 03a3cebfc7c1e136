// The engine's part of the game's prefab files: for each path that the code loads (Resources.Load,
// the asset bundles' local path), what the prefab holds: the project's own components, the
// children the code looks up, the data a prefab file gives them. Art (models, clips, effects) is
// blank. A path that is not here loads a blank placeholder.
using System;
using UnityEngine;

namespace Example
{
	public static partial class Prefabs
	{
		/// <summary>The bodies' resource names, in job order (DTResourcesInfo, DTCharacterInfo).</summary>
		static readonly string[] s_jobs = { "blade", "shadow", "arrow", "spirit" };

		/// <summary>The motions a body plays outside its skills.</summary>
		static readonly E_CHAR_MOTION_STATE[] s_motions =
		{
			E_CHAR_MOTION_STATE.STAND_BY, E_CHAR_MOTION_STATE.APPEAR, E_CHAR_MOTION_STATE.IDEL, E_CHAR_MOTION_STATE.RUN,
			E_CHAR_MOTION_STATE.DASH, E_CHAR_MOTION_STATE.STUN, E_CHAR_MOTION_STATE.KNOCKBACK, E_CHAR_MOTION_STATE.HIT,
			E_CHAR_MOTION_STATE.AIRBORNE, E_CHAR_MOTION_STATE.DODGE, E_CHAR_MOTION_STATE.DIE, E_CHAR_MOTION_STATE.WIN,
			E_CHAR_MOTION_STATE.DOWN, E_CHAR_MOTION_STATE.REVIVAL, E_CHAR_MOTION_STATE.LOBBY_IDEL_1,
			E_CHAR_MOTION_STATE.LOBBY_IDEL_2, E_CHAR_MOTION_STATE.LOBBY_IDEL_3, E_CHAR_MOTION_STATE.LOBBY_IDEL_4,
			E_CHAR_MOTION_STATE.LOBBY_IDEL_5, E_CHAR_MOTION_STATE.LOBBY_TOWN_WARP, E_CHAR_MOTION_STATE.PVP_INTRO,
		};
		/// <summary>Motions that play on until another starts.</summary>
		static readonly E_CHAR_MOTION_STATE[] s_loops = { E_CHAR_MOTION_STATE.STAND_BY, E_CHAR_MOTION_STATE.IDEL, E_CHAR_MOTION_STATE.RUN, E_CHAR_MOTION_STATE.STUN };

		public static void Register()
		{
			for (int job = 0; job < s_jobs.Length; job++)
			{
				string name = s_jobs[job];
				Add("Character/char_" + name, () => Body("char_" + name));
				Add("Item/Armour/armour_" + name, () => Armour("armour_" + name));
				Add("Item/Weapon/weapon_" + name, () => Scenes.Prefab<FxCtrlForWeapon>("weapon_" + name));
				Add("Item/Weapon/weapon_" + name + "_sub", () => Scenes.Prefab<FxCtrlForWeapon>("weapon_" + name + "_sub"));
				Add("Item/Wing/wing_" + name, () => Scenes.Prefab<FxCtrlForWing>("wing_" + name));
			}
			for (int i = 1; i <= 9; i++)
			{
				string name = "monster_0" + i;
				Add("Monster/" + name, () => Monster(name, true));
			}
			Add("Monster/defense_target", () => Monster("defense_target", false));
			Add("Object/treasure_box", () => Scenes.Prefab<TreasureBox>("treasure_box", box =>
			{
				box.gameObject.AddComponent<CAniMotionCtrl>();
				box.gameObject.AddComponent<CharacterController>();
				box.gameObject.AddComponent<BoxCollider>();
				box.m_motionDatas = Motions(Scenes.Kid<Animation>(box, "model"), Enum.GetNames(typeof(E_TRASURE_BOX_MOTION_TYPE)));
			}, false));
			Add("StartCamDirection/StartCamCtrlForStage", () => Scenes.Prefab<StartCamCtrl>("StartCamCtrlForStage"));

			// The common popups that SystemCommonPopupManager makes: each holds the children its
			// fields name (as the scene loader fills them) and those it looks up by path.
			Popup<OKPopup>();
			Popup<YesNoPopup>();
			Popup<GeneralItemInfoPopup>();
			Popup<PopupChangeCombatPower>();
			Popup<QuestCompleteNotiUI>();
			Popup<SystemNoticePopup>();
			Popup<WaitServerResponsePopup>();
			Popup<WaitSeverRealTimeResponse>();
			Popup<AlarmPopup>(p =>
			{
				Scenes.Path<UISprite>(p, "lbl_msg/spr_bg", x => x.transform.parent.gameObject.AddComponent<UILabel>());
				Scenes.Path<UISprite>(p, "Panel_Effect/ef_pvp_gold", x => { });
				Scenes.Path<UISprite>(p, "Panel_Effect/effct_light_big", x => { });
			});
			Popup<SpecialStageBattleReadyPopup>(p =>
			{
				foreach (string btn in new[] { "btn_enter_event_stage", "btn_enter_openfield", "btn_close" }) Scenes.Button(p, btn);
				Scenes.Kids<UILabel>(p, "lbl_title", "lbl_desc_openField", "lbl_desc_quest");
				Scenes.Kids<UILabel>(p.transform.Find("btn_enter_openfield"), "lbl_title", "lbl_ticket_count");
				// Each item icon is its own button: the item's icon and price, and the check mark the popup shows.
				for (int i = 1; i <= 5; i++) Scenes.Path<StageItemIcon>(p, "stage_item_icons/icon_" + i, x =>
				{
					x.gameObject.AddComponent<CButton>();
					x.gameObject.AddComponent<BoxCollider>();
					Scenes.Kid<UISprite>(x, "spr_icon");
					Scenes.Kid<UILabel>(x, "lbl_price");
					Scenes.Kid<UISprite>(x, "spr_check").gameObject.SetActive(false);
				});
			});
			RegisterItems();
			RegisterSkills();
			RegisterSocial();
			RegisterContent();
			RegisterBattle();
			RegisterScenes();
			RegisterTitle();
		}

		// Each part of the game's prefabs, in its own file (Prefabs.*.cs).
		static partial void RegisterItems();
		static partial void RegisterSkills();
		static partial void RegisterSocial();
		static partial void RegisterContent();
		static partial void RegisterBattle();
		static partial void RegisterScenes();
		static partial void RegisterTitle();

		/// <summary>A common popup's prefab at "Prefabs/UI/Popup/" and its type's name: kept hidden,
		/// on a panel of its own.</summary>
		static void Popup<T>(Action<T> data = null) where T : Component
		{
			string name = typeof(T).Name;
			Add("Prefabs/UI/Popup/" + name, () => Scenes.Prefab<T>(name, p =>
			{
				p.gameObject.SetActive(false);
				p.gameObject.AddComponent<UIPanel>();
				if (data != null) data(p);
			}));
		}

		static void Add(string path, Func<GameObject> build) { Resources.prefabs[path] = build; }

		/// <summary>A character's body: its motions (the common ones, the basic attack chain's
		/// "MotionStateInfosBaseSkill/Base__N" and the class skills' "MotionStateInfosSkill/Skill_N",
		/// on the player layer), the places its party stands, its attack range marks, its AI (for
		/// auto play; the viewers switch it off). The armour put on it brings the model.</summary>
		static GameObject Body(string name)
		{
			return Scenes.Prefab<CAniMotionCtrl>(name, ctrl =>
			{
				Character(ctrl);
				ctrl.gameObject.AddComponent<AiController>();
				LobbyUserObject plate = ctrl.gameObject.AddComponent<LobbyUserObject>();
				plate.m_lblGuildName = Scenes.Kid<UILabel>(ctrl, "lbl_guild_name");
				plate.m_lblNickName = Scenes.Kid<UILabel>(ctrl, "lbl_nickname");
				plate.m_lblTitle = Scenes.Kid<UILabel>(ctrl, "lbl_title");
				plate.m_sprMessageBallonBG = Scenes.Kid<UISprite>(ctrl, "spr_message_ballon");
				plate.m_lblMessageBallon = Scenes.Kid<UILabel>(plate.m_sprMessageBallonBG, "lbl_message_ballon");
				Scenes.Child(ctrl, "PartyPos_0");
				Scenes.Child(ctrl, "PartyPos_1");
				for (int i = 0; i < 3; i++) Motion(Scenes.Child(ctrl.transform.Find("MotionStateInfosBaseSkill") ?? Scenes.Child(ctrl, "MotionStateInfosBaseSkill").transform, "Base__" + i), E_CHAR_MOTION_STATE.UES_SKILL, "attack_" + i);
				for (int i = 0; i < 5; i++) Motion(Scenes.Child(ctrl.transform.Find("MotionStateInfosSkill") ?? Scenes.Child(ctrl, "MotionStateInfosSkill").transform, "Skill_" + i), E_CHAR_MOTION_STATE.UES_SKILL, "skill_" + i);
				Layer(ctrl, CHARACTER_LAYER.PLAYER);
			}, false);
		}

		/// <summary>A monster's body (the defended target's too, whose gauge is the battle UI's): as a
		/// character's, with its HP gauge, model, bones and AI on it; its skills' motions in table
		/// order; its motions on the monster layer.</summary>
		static GameObject Monster(string name, bool bGauge)
		{
			return Scenes.Prefab<CAniMotionCtrl>(name, ctrl =>
			{
				Character(ctrl);
				if (bGauge) Scenes.Kid<UISprite>(Scenes.Kid<GauageCtrl>(ctrl, "hp_gauge"), "spr_fill");
				GameObject model = Scenes.Child(ctrl, "model");
				Animation ani = model.AddComponent<Animation>();
				Bones(model.AddComponent<BoneLinks>());
				Transform skills = Scenes.Child(ctrl, "MotionStateInfosSkill").transform;
				for (int i = 0; i < 3; i++) Motion(Scenes.Child(skills, "Skill_" + i), E_CHAR_MOTION_STATE.UES_SKILL, "skill_" + i);
				foreach (MotionStateInfo info in ctrl.GetComponentsInChildren<MotionStateInfo>(true))
					foreach (MotionData data in info.m_motionDatas) ani.AddClip(new AnimationClip(), data.m_aniName);
				Layer(ctrl, CHARACTER_LAYER.MONSTER);
			}, false);
		}

		/// <summary>What every body holds: its character, controller, status, range marks and common
		/// motions.</summary>
		static void Character(CAniMotionCtrl ctrl)
		{
			ctrl.gameObject.AddComponent<Character>();
			ctrl.gameObject.AddComponent<CharacterController>();
			ctrl.gameObject.AddComponent<CapsuleCollider>();
			ctrl.gameObject.AddComponent<NavMeshAgent>();
			ctrl.gameObject.AddComponent<CharStatus>();
			Ai(ctrl.gameObject.AddComponent<AiController>());
			RangeMarks(Scenes.Child(ctrl, "AtkRangeMark").AddComponent<AtkRangeMarkCtrl>());
			Transform motions = Scenes.Child(ctrl, "MotionStateInfos").transform;
			foreach (E_CHAR_MOTION_STATE state in s_motions) Motion(Scenes.Child(motions, state.ToString()), state, state.ToString().ToLowerInvariant());
		}

		static void Motion(GameObject go, E_CHAR_MOTION_STATE state, string clip)
		{
			MotionStateInfo info = go.AddComponent<MotionStateInfo>();
			info.m_charMotionState = state;
			info.m_bLoop = Array.IndexOf(s_loops, state) >= 0;
			info.m_motionDatas = new[] { new MotionData { m_aniName = clip, m_wrap = info.m_bLoop ? WrapMode.Loop : WrapMode.Default } };
			info.m_motionDatasForPvp = info.m_motionDatasForRandom = info.m_motionDatasForLobby = new MotionData[0];
			info.m_motionDatasForLobbyRandom = info.m_motionDatasForDefeneceTown = new MotionData[0];
			info.m_camInfos = new MotionCamInfo[0];
			Fight(info);
		}

		/// <summary>An armour: the model (its Animation holding a clip for each motion of the
		/// bodies) and the bones that weapons, wings, effects and damage texts are put on.</summary>
		static GameObject Armour(string name)
		{
			return Scenes.Prefab<BoneLinks>(name, bones =>
			{
				Animation ani = bones.gameObject.AddComponent<Animation>();
				foreach (E_CHAR_MOTION_STATE state in s_motions) ani.AddClip(new AnimationClip(), state.ToString().ToLowerInvariant());
				for (int i = 0; i < 3; i++) ani.AddClip(new AnimationClip(), "attack_" + i);
				for (int i = 0; i < 5; i++) ani.AddClip(new AnimationClip(), "skill_" + i);
				bones.gameObject.AddComponent<FxCtrlForArmour>();
				Bones(bones);
			}, false);
		}

		static void Bones(BoneLinks bones)
		{
			bones.m_BipRoot = Scenes.Child(bones, "Bip01").transform;
			bones.m_weaponLinkRight = Scenes.Child(bones.m_BipRoot, "weapon_r").transform;
			bones.m_weaponLinkLeft = Scenes.Child(bones.m_BipRoot, "weapon_l").transform;
			bones.m_dodgeFixedPos = Scenes.Child(bones.m_BipRoot, "dodge_pos").transform;
			bones.m_holdLinkPos = Scenes.Child(bones.m_BipRoot, "hold_pos").transform;
			bones.m_damageFontPos = Scenes.Child(bones.m_BipRoot, "damage_font_pos").transform;
			bones.m_wingPos = Scenes.Child(bones.m_BipRoot, "wing_pos").transform;
			bones.m_bulletLinks = new[] { Scenes.Child(bones.m_BipRoot, "bullet_0").transform };
			bones.m_otherFxPos = new[] { Scenes.Child(bones.m_BipRoot, "fx_0").transform };
		}

		/// <summary>One motion step per name, its clip on ani.</summary>
		static MotionData[] Motions(Animation ani, string[] names)
		{
			MotionData[] datas = new MotionData[names.Length];
			for (int i = 0; i < names.Length; i++)
			{
				datas[i] = new MotionData { m_aniName = names[i].ToLowerInvariant(), m_wrap = i == 0 ? WrapMode.Loop : WrapMode.ClampForever };
				ani.AddClip(new AnimationClip(), datas[i].m_aniName);
			}
			return datas;
		}
	}
}
