using UnityEngine;

/// <summary>
/// The banner saying a quest's goal is reached. It closes by itself after m_fShowTime; a click on it
/// reserves a quick move to the quest, which the lobby runs at once when open (or on the next town
/// entry).
/// </summary>
public class QuestCompleteNotiUI : SystemCommonPopupBase
{
	public UILabel m_lblTitle;
	public CButton m_btnGo;
	public float m_fShowTime = 3.0f;

	int m_nQuestTid;

	public override void Init()
	{
		base.Init();

		if (m_btnGo != null)
			m_btnGo.m_btnFun = OnGo;
	}

	public void Show(int nQuestTid)
	{
		DTQuestInfo dtQuest = GameDataManager.GetClass().GetDTQuestInfo(nQuestTid);
		if (dtQuest == null)
			return;

		m_nQuestTid = nQuestTid;

		if (m_lblTitle != null)
			m_lblTitle.text = dtQuest.GetTitle();

		base.Show();

		CancelInvoke("Hide");
		Invoke("Hide", m_fShowTime);
	}

	public override void Hide()
	{
		CancelInvoke("Hide");
		base.Hide();
	}

	void OnGo()
	{
		MainGameManager.GetClass().GetQuestManager().CompleteNotiQuickMoveQuestTid = m_nQuestTid;

		Hide();

		if (LobbySceneManager.GetClass() != null)
			LobbySceneManager.GetClass().CheckQuestReserveAction();
	}
}
