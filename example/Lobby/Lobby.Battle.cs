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

		static void WeaponBlessing(WeaponBlessingBaseController s) { }

		static void Sinsu(SinsuBattleBaseController s) { }

		static void PartyRaid(PartyRaidController s) { }

		static void DefenseStage(DefenseStageController s) { }
	}
}
