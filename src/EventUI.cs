using UnityEngine;

/// <summary>
/// Lobby event screen: the entry to the attendance events, with marks for rewards waiting in the
/// event list and in the attendance events.
/// </summary>
public class EventUI : LobbyUIControllerBase
{
	public CButton m_btnAttend;
	public GameObject m_objEventRewardMark;
	public GameObject m_objLoginRewardMark;

	public override E_LOBBY_UI_SUB_TYPE UI_TYPE
	{
		get { return E_LOBBY_UI_SUB_TYPE.EVENT; }
	}

	public override void Init()
	{
		if (m_btnAttend != null)
			m_btnAttend.m_btnFun = OnBtnAttend;
	}

	public override void Show()
	{
		base.Show();
		UpdateUI();
	}

	/// <summary>
	/// Redraws the reward marks from the event state held now.
	/// </summary>
	public void UpdateUI()
	{
		if (m_objEventRewardMark != null)
			m_objEventRewardMark.SetActive(Singleton<NineEventManager>.Instance.HaveRewardInEventUI());

		if (m_objLoginRewardMark != null)
			m_objLoginRewardMark.SetActive(Singleton<NineEventManager>.Instance.HaveRewardInLoginTypes());
	}

	/// <summary>
	/// Reopens the attendance popups over the lobby.
	/// </summary>
	void OnBtnAttend()
	{
		LobbySceneUIManager.GetClass().ShowEventPopupForAttend();
		UpdateUI();
	}
}
