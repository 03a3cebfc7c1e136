// The Lobby's ways into the other scenes: stone smash, and the town view's button to the real-time
// PvP lobby; the skill screen, which the SkillView scene holds too.
using System;
using UnityEngine;
using static Example.Scenes;

namespace Example
{
	static partial class Lobby
	{
		static void OtherScenes(LobbySceneUIManager m)
		{
			Screen<StoneSmashController>(m, E_LOBBY_UI_SUB_TYPE.STONESMASH, StoneSmash);
			LobbyBaseController town = (LobbyBaseController)m.m_uiControllers[(int)E_LOBBY_UI_SUB_TYPE.BASE];
			Button(town, "btn_realtime_pvp").m_btnFun = town.OnRealTimePvpLobby;
		}

		/// <summary>The skill screen as the SkillView scene holds it: the Lobby's.</summary>
		internal static void SkillScreen(LobbySkillController s) { Skill(s); }

		/// <summary>The player's character, damage, combo and rank; the ranked players; the reward
		/// list (hidden until asked for).</summary>
		static void StoneSmash(StoneSmashController s)
		{
			Kids<UILabel>(Child(s, "my_info").transform, "lbl_name", "lbl_level", "lbl_accumulation_level", "lbl_combo");
			Path<UILabel>(s, "my_ranking_info/lbl_my_rank ", l => { });
			Path<UILabel>(s, "my_dmg_info/lbl_total_dmg", l => { });
			s.obj_showUser_panel = new[] { Child(s, "obj_user_panel"), Child(s, "obj_empty_panel") };
			s.m_scrollview_userInfo = Path<StoneSmashUserScrollView>(s, "obj_user_panel/UserList", v =>
			{
				v.m_draggablePanel = Path<UIDraggablePanel2>(v, "Panel", p => p.itemPrefab = Prefab<StoneSmashUserSlot>("StoneSmashUserSlot"));
			});
			s.m_scrollvie_rewardList = Path<StoneSmashRewardListScrollView>(s, "RewardList_Panel", v =>
			{
				v.gameObject.SetActive(false);
				Button(v, "btn_ok");
				v.m_draggablePanel = Path<UIDraggablePanel2>(v, "Panel", p => p.itemPrefab = Prefab<StoneSmashRewardSlot>("StoneSmashRewardSlot", slot =>
				{
					slot.sprIcon = new UISprite[2];
					slot.lbl_count = new UILabel[2];
					for (int i = 0; i < 2; i++)
					{
						GameObject reward = Child(slot, "reward_" + i);
						slot.sprIcon[i] = Kid<UISprite>(reward.transform, "spr_icon");
						slot.lbl_count[i] = Kid<UILabel>(reward.transform, "lbl_count");
					}
				}));
			});
		}
	}
}
