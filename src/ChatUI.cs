using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// One chat log: the cached lines of a message group that pass a type filter, one row per line,
/// kept scrolled to the newest. New lines arrive through ChatManager while the log is shown. A click
/// on a row hands its [tag=...] contents (the sender's whisper tag) to the handler given to Init.
/// </summary>
public class ChatUI : MonoBehaviour
{
	public UIDraggablePanel2 m_draggablePanel;

	System.Action<string> m_funcCustomTagClick;
	eChat_Message_Group m_group = eChat_Message_Group.Normal;
	eChat_Message_Type m_filter = eChat_Message_Type.Normal;
	List<ChatMessageItem> m_listMessage = new List<ChatMessageItem>();
	bool m_bListening;

	public void Init(System.Action<string> funcCustomTagClick = null)
	{
		m_funcCustomTagClick = funcCustomTagClick;
	}

	public void Show(eChat_Message_Group group, eChat_Message_Type filter)
	{
		gameObject.SetActive(true);

		m_group = group;
		m_filter = filter;

		if (m_bListening == false && ChatManager.Instance != null)
		{
			ChatManager.Instance.AddMessageCallback += OnAddMessage;
			m_bListening = true;
		}

		RefreshMessages();
	}

	public void Hide()
	{
		StopListening();
		gameObject.SetActive(false);
	}

	public void OnFilterChanged(eChat_Message_Type filter)
	{
		m_filter = filter;
		RefreshMessages();
	}

	void OnDestroy()
	{
		StopListening();
	}

	void StopListening()
	{
		if (m_bListening && ChatManager.Instance != null)
			ChatManager.Instance.AddMessageCallback -= OnAddMessage;

		m_bListening = false;
	}

	void OnAddMessage(ChatMessageItem item)
	{
		if (gameObject.activeInHierarchy)
			RefreshMessages();
	}

	void RefreshMessages()
	{
		// A guild log shows the guild's chat, a type of its own, whatever the filter holds.
		eChat_Message_Type filter = (m_group == eChat_Message_Group.Guild) ? (m_filter | eChat_Message_Type.Guild) : m_filter;
		m_listMessage = ChatManager.Instance.GetMessages(m_group, filter);
		if (m_listMessage.Count > 0)
			Debug.Log("ChatUI " + name + ": " + m_listMessage[m_listMessage.Count - 1].GetCompleteMessage());

		if (m_draggablePanel == null)
			return;

		if (m_listMessage.Count == 0)
		{
			m_draggablePanel.RemoveAll();
			return;
		}

		m_draggablePanel.Init(m_listMessage.Count, (item, index) =>
		{
			string strMessage = m_listMessage[index].GetCompleteMessage();

			UILabel label = item.Target.GetComponentInChildren<UILabel>();
			if (label != null)
				label.text = strMessage;

			string strTag = GetCustomTag(strMessage);
			if (strTag != null)
			{
				CButton btn = item.Target.GetComponent<CButton>();
				if (btn == null)
					btn = item.Target.AddComponent<CButton>();
				btn.m_btnFun = () => OnCustomTagClick(strTag);
			}
		}, true);

		m_draggablePanel.GoEndPos();
	}

	void OnCustomTagClick(string strTag)
	{
		if (m_funcCustomTagClick != null)
			m_funcCustomTagClick(strTag);
	}

	/// <summary>
	/// The text between the first "[tag=" and its "]", or null when the line has no tag.
	/// </summary>
	static string GetCustomTag(string strMessage)
	{
		const string kTagStart = "[tag=";

		int nStart = strMessage.IndexOf(kTagStart);
		if (nStart < 0)
			return null;

		nStart += kTagStart.Length;
		int nEnd = strMessage.IndexOf(']', nStart);
		if (nEnd < 0)
			return null;

		return strMessage.Substring(nStart, nEnd - nStart);
	}
}
