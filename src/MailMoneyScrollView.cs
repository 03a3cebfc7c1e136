using UnityEngine;
using System.Collections.Generic;
using the_nine_messages_game_mail;

/// <summary>
/// Scrolling list of the mailbox's mails. Each row names what the mail holds and claims it through
/// MailPushController.OnAcceptItem.
/// </summary>
public class MailMoneyScrollView : MonoBehaviour
{
	public UIDraggablePanel2 m_draggablePanel;

	List<PbufMail> m_listMail = new List<PbufMail>();

	public void ResetData(List<PbufMail> mailList)
	{
		DelAllItem();

		// A copy is kept, so the mailbox can change its own list while rows still point at mails.
		m_listMail = new List<PbufMail>(mailList);
		Debug.Log("MailMoneyScrollView: " + string.Join(", ", m_listMail.ConvertAll(mail => mail.attach_category.ToString())));

		if (m_listMail.Count > 0)
			m_draggablePanel.Init(m_listMail.Count, SetRow);
	}

	public void DelAllItem()
	{
		m_listMail.Clear();
		m_draggablePanel.RemoveAll();
	}

	void SetRow(UIListItem item, int index)
	{
		PbufMail mail = m_listMail[index];
		Transform row = item.Target.transform;

		UILabel lblTitle = row.FindChildComponent<UILabel>("lbl_title");
		if (lblTitle != null)
			lblTitle.text = GameDataManager.GetClass().GetEnumText(mail.attach_category);

		CButton btnAccept = row.FindChildComponent<CButton>("btn_accept");
		if (btnAccept != null)
		{
			btnAccept.m_btnFun = () =>
			{
				if (MailPushController.GetClass() != null)
					MailPushController.GetClass().OnAcceptItem(mail);
			};
		}
	}
}
