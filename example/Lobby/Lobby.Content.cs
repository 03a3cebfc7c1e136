// The Lobby's content screens: quests and NPCs, events and attendance, the shops.
using System;
using UnityEngine;
using static Example.Scenes;

namespace Example
{
	static partial class Lobby
	{
		static void Content(LobbySceneUIManager m)
		{
			Screen<QuestUIController>(m, E_LOBBY_UI_SUB_TYPE.QUEST_INFO, Quest);
			Screen<ShopUI>(m, E_LOBBY_UI_SUB_TYPE.SHOP, Shop);
			Screen<EventUI>(m, E_LOBBY_UI_SUB_TYPE.EVENT, Event);
			m.m_eventPopupforAttendMonth = Path<EvenetPopupForAttendMonth>(m, Cam + "EventPopupForAttendMonth", AttendMonth);
			m.m_eventPopupforAttendWeek = Path<EvenetPopupForAttendWeek>(m, Cam + "EventPopupForAttendWeek", AttendWeek);
			m.m_evenetPopupForAttendContinuity = Path<EvenetPopupForAttendContinuity>(m, Cam + "EventPopupForAttendContinuity", AttendContinuity);
			m.m_npcText = Path<PopupNPCText>(m, Cam + "PopupNPCText", NpcText);
			m.m_missionQuestTalkPopup = Path<MissionQuestTalkPopup>(m, Cam + "MissionQuestTalkPopup", MissionTalk);
		}

		/// <summary>The town: its NPCs.</summary>
		internal static void Town(LobbySceneManager m) { }

		static void Quest(QuestUIController s) { }

		static void Shop(ShopUI s) { }

		static void PackageShop(PackageShopUI s) { }

		static void Event(EventUI s) { }

		static void AttendMonth(EvenetPopupForAttendMonth s) { Hide(s); }

		static void AttendWeek(EvenetPopupForAttendWeek s) { Hide(s); }

		static void AttendContinuity(EvenetPopupForAttendContinuity s) { Hide(s); }

		static void NpcText(PopupNPCText s) { Hide(s); }

		static void MissionTalk(MissionQuestTalkPopup s) { Hide(s); }
	}
}
