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
			Screen<WeaponBlessingBaseController>(m, E_LOBBY_UI_SUB_TYPE.WEAPON_BLESSING, WeaponBlessing);
			Screen<SinsuBattleBaseController>(m, E_LOBBY_UI_SUB_TYPE.SINSU_BATTLE, Sinsu);
			Screen<PartyRaidController>(m, E_LOBBY_UI_SUB_TYPE.FRIEND_RAID, PartyRaid);
		}

		static void StageSelect(StageSelectBaseController s) { }

		static void WeaponBlessing(WeaponBlessingBaseController s) { }

		static void Sinsu(SinsuBattleBaseController s) { }

		static void PartyRaid(PartyRaidController s) { }

		static void DefenseStage(DefenseStageController s) { }
	}
}
