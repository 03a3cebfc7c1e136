using System.Collections.Generic;
using UnityEngine;
using the_nine_define;

/// <summary>
/// The hunt quest card over the town view: the hunt quest in progress, with a button that moves the
/// player towards its goal. With no hunt quest in progress it stays hidden.
/// </summary>
public class HuntQuestPopup : MonoBehaviour
{
	public UILabel m_lblTitle;
	public UILabel m_lblTarget;
	public CButton m_btnGo;
	public CButton m_btnClose;

	int m_nQuestTid;

	public void Init()
	{
		if (m_btnGo != null)
			m_btnGo.m_btnFun = OnGo;

		if (m_btnClose != null)
			m_btnClose.m_btnFun = Hide;

		gameObject.SetActive(false);
	}

	public void Show()
	{
		UserQuestData quest = FindProgressHuntQuest();
		if (quest == null)
		{
			Hide();
			return;
		}

		DTQuestInfo dtQuest = GameDataManager.GetClass().GetDTQuestInfo(quest.nTid);
		if (dtQuest == null)
		{
			Hide();
			return;
		}

		m_nQuestTid = quest.nTid;

		if (m_lblTitle != null)
			m_lblTitle.text = dtQuest.GetTitle();
		if (m_lblTarget != null)
			m_lblTarget.text = dtQuest.GetTarget();

		gameObject.SetActive(true);
	}

	public void Hide()
	{
		gameObject.SetActive(false);
	}

	static UserQuestData FindProgressHuntQuest()
	{
		List<UserQuestData> listQuest = MainGameManager.GetClass().GetQuestManager().GetUserQuestList(E_QUEST_TYPE.HUNT);
		return listQuest.Find(quest => quest.eState != E_QUEST_STATE.QUEST_STATE_COMPLETE);
	}

	void OnGo()
	{
		DTQuestInfo dtQuest = GameDataManager.GetClass().GetDTQuestInfo(m_nQuestTid);

		Hide();

		if (dtQuest != null)
			MainGameManager.GetClass().GetQuestManager().FastGoQuest(dtQuest);
	}
}
