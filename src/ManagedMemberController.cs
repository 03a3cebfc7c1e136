using UnityEngine;
using the_nine_messages_game_guild;

/// <summary>
/// The guild management tab: changing the guild emblem (ChangeSymbolPopup), name
/// (ChangeGuildNamePopup) and notice (ChangeNotiPopup).
/// </summary>
public class ManagedMemberController : MonoBehaviour
{
	public CButton m_btnChangeEmblem;
	public ChangeSymbolPopup m_changeSymbolPopup;
	public CButton m_btnChangeName;
	public ChangeGuildNamePopup m_changeNamePopup;
	public CButton m_btnChangeNotice;
	public ChangeNotiPopup m_changeNotiPopup;

	// the notice last set from here; the guild record carries none
	string m_strNotice = string.Empty;

	public void Init()
	{
		if (m_changeSymbolPopup != null)
		{
			m_changeSymbolPopup.Init(OnChangeEmblem);
			m_changeSymbolPopup.gameObject.SetActive(false);
		}

		if (m_btnChangeEmblem != null)
			m_btnChangeEmblem.m_btnFun = OnBtnChangeEmblem;

		if (m_changeNamePopup != null)
		{
			m_changeNamePopup.Init(OnChangeName);
			m_changeNamePopup.gameObject.SetActive(false);
		}

		if (m_btnChangeName != null)
			m_btnChangeName.m_btnFun = OnBtnChangeName;

		if (m_changeNotiPopup != null)
		{
			m_changeNotiPopup.Init(OnChangeNotice);
			m_changeNotiPopup.gameObject.SetActive(false);
		}

		if (m_btnChangeNotice != null)
			m_btnChangeNotice.m_btnFun = OnBtnChangeNotice;
	}

	void OnBtnChangeEmblem()
	{
		if (m_changeSymbolPopup != null)
			m_changeSymbolPopup.Show();
	}

	void OnBtnChangeName()
	{
		if (m_changeNamePopup != null)
			m_changeNamePopup.Show(MainGameManager.GetClass().NetUserInfoMine.User.guild);
	}

	void OnBtnChangeNotice()
	{
		if (m_changeNotiPopup != null)
			m_changeNotiPopup.Show(m_strNotice);
	}

	/// <summary>
	/// The popup has checked the price; the emblem id is sent as it is.
	/// </summary>
	void OnChangeEmblem(int nEmblem)
	{
		Singleton<IFunNetworkManager>.Instance.RequestChangeGuildEmblem(nEmblem, RecvChangeEmblem);
	}

	/// <summary>
	/// The popup has checked the name and the price.
	/// </summary>
	void OnChangeName(string strName)
	{
		Singleton<IFunNetworkManager>.Instance.RequestChangeGuildName(strName, RecvChangeName);
	}

	void OnChangeNotice(string strNotice)
	{
		Singleton<IFunNetworkManager>.Instance.RequestChangeGuildNotice(strNotice, RecvChangeNotice);
	}

	void RecvChangeEmblem(RequestIFun reqIFun)
	{
		if (reqIFun.m_objRecv == null)
			return;

		ResChangeGuildEmblem res = reqIFun.m_objRecv as ResChangeGuildEmblem;
		if (res.result == the_nine_messages_result.E_PROTO_RESULT.OK)
			UpdateMoney(res.money);
	}

	/// <summary>
	/// The new name goes on the player's guild and its name tag.
	/// </summary>
	void RecvChangeName(RequestIFun reqIFun)
	{
		if (reqIFun.m_objRecv == null)
			return;

		ResChangeGuildName res = reqIFun.m_objRecv as ResChangeGuildName;
		if (res.result == the_nine_messages_result.E_PROTO_RESULT.OK)
		{
			ReqChangeGuildName req = reqIFun.m_objSend as ReqChangeGuildName;
			MainGameManager.GetClass().NetUserInfoMine.User.guild = req.change_name;
			MainGameManager.GetClass().SetUserCharacterName();
			UpdateMoney(res.money);
		}
	}

	void RecvChangeNotice(RequestIFun reqIFun)
	{
		if (reqIFun.m_objRecv == null)
			return;

		ResChangeGuildNotice res = reqIFun.m_objRecv as ResChangeGuildNotice;
		if (res.result == the_nine_messages_result.E_PROTO_RESULT.OK)
			m_strNotice = (reqIFun.m_objSend as ReqChangeGuildNotice).change_notice;
	}

	/// <summary>
	/// The price taken, then the guild info again.
	/// </summary>
	void UpdateMoney(the_nine_messages_game_account.PbufMoney money)
	{
		MainGameManager.GetClass().UpdateMoney(money);
		LobbySubTopBarController.GetClass().UpdateMoney();

		GuildSubsciberController subController = GetComponentInParent<GuildSubsciberController>();
		if (subController != null)
			subController.GetGuildInfo();
	}
}
