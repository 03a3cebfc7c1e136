using UnityEngine;
using the_nine_messages_game_guild;

/// <summary>
/// A guild member's card opened from the member list: grade, level and guild points, and for the
/// guild master the buttons to hand the guild over to the member or expel them. Either request
/// reloads the member list when it goes through.
/// </summary>
public class ManageGuildMemberPopup : MonoBehaviour
{
	public UILabel m_lblGrade;
	public UILabel m_lblLevel;
	public UILabel m_lblPoint;
	public CButton m_btnClose;
	public CButton m_btnHandOver;
	public CButton m_btnBanish;

	PbufGuildMember m_member;

	public void Init()
	{
		if (m_btnClose != null)
			m_btnClose.m_btnFun = Hide;

		if (m_btnHandOver != null)
			m_btnHandOver.m_btnFun = OnHandOver;

		if (m_btnBanish != null)
			m_btnBanish.m_btnFun = OnBanish;

		gameObject.SetActive(false);
	}

	public void Show(PbufGuildMember member)
	{
		m_member = member;
		gameObject.SetActive(true);

		if (m_lblGrade != null)
			m_lblGrade.text = member.grade.ToString();
		if (m_lblLevel != null)
			m_lblLevel.text = "LV " + member.level;
		if (m_lblPoint != null)
			m_lblPoint.text = UtilityEx.SetCountComma(member.point);

		NetUserInfo userInfo = MainGameManager.GetClass().NetUserInfoMine;
		bool bMaster = (userInfo.Guild != null && userInfo.Guild.master_name == userInfo.User.nickname);

		if (m_btnHandOver != null)
			m_btnHandOver.gameObject.SetActive(bMaster);
		if (m_btnBanish != null)
			m_btnBanish.gameObject.SetActive(bMaster);
	}

	public void Hide()
	{
		gameObject.SetActive(false);
		m_member = null;
	}

	void OnEnable()
	{
		KeyListener.GetClass().AddPopupObj(gameObject);
	}

	void OnDisable()
	{
		KeyListener.GetClass().RemovePopup(gameObject);
	}

	void OnHandOver()
	{
		if (m_member == null)
			return;

		Singleton<IFunNetworkManager>.Instance.RequestGuildMasterHandover(m_member.account_uid, RecvManageMember);
	}

	void OnBanish()
	{
		if (m_member == null)
			return;

		Singleton<IFunNetworkManager>.Instance.RequestGuildBanish(m_member.account_uid, RecvManageMember);
	}

	void RecvManageMember(RequestIFun reqIFun)
	{
		if (reqIFun.m_objRecv == null)
			return;

		Hide();

		GuildSubsciberController subController = GetComponentInParent<GuildSubsciberController>();
		if (subController != null)
		{
			subController.GetGuildInfo();
			subController.RefreshGuildMemberList();
		}
	}
}
