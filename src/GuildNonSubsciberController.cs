using System.Collections.Generic;
using UnityEngine;
using the_nine_messages_game_guild;

/// <summary>
/// The guild screen of a player without a guild: it offers to create one (GuildCreatePopup, which
/// sends the request and closes this screen on success), lists the recommended guilds or those a
/// search by name found, each with a join request, and the player's join requests still waiting,
/// each with its cancel. A guild whose master approves a request tells the player by
/// NotifyJoinGuild, which brings up the member screen.
/// </summary>
public class GuildNonSubsciberController : MonoBehaviour
{
	public CButton m_btnCreate;
	public GuildCreatePopup m_createPopup;
	public GuildScrollView m_scrollView_recommend;
	public GuildScrollView m_scrollView_waiting;
	public UIInput m_inputSearch;
	public CButton m_btnSearch;

	public void Init()
	{
		if (m_createPopup != null)
		{
			m_createPopup.Init();
			m_createPopup.gameObject.SetActive(false);
		}

		if (m_btnCreate != null)
			m_btnCreate.m_btnFun = OnCreateGuild;

		if (m_btnSearch != null)
			m_btnSearch.m_btnFun = OnSearchGuild;
	}

	public void Show()
	{
		gameObject.SetActive(true);

		Singleton<IFunNetworkManager>.Instance.RequestRecommendGuild(RecvRecommendGuild);
		RefreshWaiting();
	}

	public void Hide()
	{
		gameObject.SetActive(false);
	}

	void OnCreateGuild()
	{
		if (m_createPopup != null)
			m_createPopup.Show();
	}

	/// <summary>
	/// An empty name is refused here; a name no guild has, by the reply.
	/// </summary>
	void OnSearchGuild()
	{
		string strName = m_inputSearch.value;
		if (string.IsNullOrEmpty(strName))
		{
			OKPopup popup = SystemCommonPopupManager.Instance.GetPopup<OKPopup>();
			if (popup != null)
				popup.Show(null, GameDataManager.GetClass().GetText(29004), GameDataManager.GetClass().GetStaticText(30000766), string.Empty);
			return;
		}

		Singleton<IFunNetworkManager>.Instance.RequestSearchGuild(strName, RecvSearchGuild);
	}

	void OnJoinGuild(PbufGuild guild)
	{
		Singleton<IFunNetworkManager>.Instance.RequestJoinGuild(guild.info.uuid, RecvChangeWaiting);
	}

	void OnCancelJoinGuild(PbufGuild guild)
	{
		Singleton<IFunNetworkManager>.Instance.RequestCancelJoinGuild(guild.info.uuid, RecvChangeWaiting);
	}

	void RefreshWaiting()
	{
		Singleton<IFunNetworkManager>.Instance.RequestWaitforJoinGuildInfo(RecvWaitforJoinGuildInfo);
	}

	void RecvRecommendGuild(RequestIFun reqIFun)
	{
		if (reqIFun.m_objRecv == null)
			return;

		ResRecommendGuild res = reqIFun.m_objRecv as ResRecommendGuild;
		if (res.result == the_nine_messages_result.E_PROTO_RESULT.OK)
			ShowGuilds(res.guild_list);
	}

	void RecvSearchGuild(RequestIFun reqIFun)
	{
		if (reqIFun.m_objRecv == null)
			return;

		ResSearchGuild res = reqIFun.m_objRecv as ResSearchGuild;
		if (res.result == the_nine_messages_result.E_PROTO_RESULT.OK)
			ShowGuilds(res.guild_list);
	}

	void ShowGuilds(List<PbufGuild> listGuild)
	{
		m_scrollView_recommend.e_type = E_GUILD_SCROLL_TYPE.RECOMMANG;
		m_scrollView_recommend.GuildResetData(listGuild, OnJoinGuild);
	}

	/// <summary>
	/// A join request sent or cancelled: the waiting requests again, whatever the result.
	/// </summary>
	void RecvChangeWaiting(RequestIFun reqIFun)
	{
		if (reqIFun.m_objRecv == null)
			return;

		RefreshWaiting();
	}

	void RecvWaitforJoinGuildInfo(RequestIFun reqIFun)
	{
		if (reqIFun.m_objRecv == null)
			return;

		ResWaitForJoinGuildInfo res = reqIFun.m_objRecv as ResWaitForJoinGuildInfo;
		if (res.result == the_nine_messages_result.E_PROTO_RESULT.OK)
		{
			m_scrollView_waiting.e_type = E_GUILD_SCROLL_TYPE.WAITING;
			m_scrollView_waiting.GuildResetData(res.guild_list, OnCancelJoinGuild);
		}
	}
}
