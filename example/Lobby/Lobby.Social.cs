// The Lobby's social screens: friends, guild, chat and mail.
using System;
using UnityEngine;
using static Example.Scenes;

namespace Example
{
	static partial class Lobby
	{
		/// <summary>The main chat: its buttons, channel popup, tabs (all, guild), filters, input and
		/// the two message lists. It shows when opened.</summary>
		static void Social(LobbySceneUIManager m)
		{
			Screen<FriendController>(m, E_LOBBY_UI_SUB_TYPE.FRIEND, Friend);
			m.m_chatUIController = Path<ChatUIController>(m, Cam + "ChatUI", Chat);
		}

		static void Chat(ChatUIController chat)
		{
			chat.gameObject.SetActive(false);
			Button(chat, "btn_close");
			Button(chat, "btn_channel_change");
			Path<ChatChannelChangePopup>(chat, "popup_channel_change", p => { });
			Tabs(chat, "Tab", "tab_all", "tab_guild");
			Path<UICheckbox>(chat, "check_broadcast", c => { });
			Path<UICheckbox>(chat, "check_whisper", c => { });
			Button(chat, "btn_send");
			Path<UIInput>(chat, "chat_input", i => { });
			Button(chat, "btn_chat_target");
			Path<ChatUI>(chat, "chat_normal", c => { });
			Path<ChatUI>(chat, "chat_guild", c => { });
		}

		static void Friend(FriendController s) { }

		static void FriendInfo(FriendInfoController s) { }

		static void Guild(GuildController s) { }

		static void Mail(MailPushController s) { }
	}
}
