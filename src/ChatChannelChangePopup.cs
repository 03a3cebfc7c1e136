using System.Collections.Generic;
using UnityEngine;
using funapi.service.multicast_message;

/// <summary>
/// Lists the normal chat channels (1 to the table's maximum) with their member counts; picking one
/// moves the chat there.
/// </summary>
public class ChatChannelChangePopup : MonoBehaviour
{
	public UIDraggablePanel2 m_draggablePanel;
	public CButton m_btnClose;

	// member count of each normal channel by number, from the last channel list
	Dictionary<int, uint> m_dicChannelMembers = new Dictionary<int, uint>();

	public void Init()
	{
		if (m_btnClose != null)
			m_btnClose.m_btnFun = Hide;
	}

	/// <summary>
	/// The list fills when the channel list reply arrives.
	/// </summary>
	public void Show()
	{
		gameObject.SetActive(true);

		Singleton<IFunNetworkManager>.Instance.RequestChannelList(OnChannelList);
	}

	public void Hide()
	{
		gameObject.SetActive(false);
	}

	void OnEnable()
	{
		KeyListener.GetClass().AddPopupObj(gameObject);
	}

	void OnDisable()
	{
		KeyListener.GetClass().RemovePopup(gameObject);
	}

	void OnChannelList(List<FunMulticastChannelListMessage> channelList)
	{
		m_dicChannelMembers.Clear();

		// Normal channels are named "normal_N".
		for (int i = 0; i < channelList.Count; i++)
		{
			string[] names = channelList[i].channel_name.Split('_');
			int nChannel;
			if (names.Length == 2 && names[0] == ChatManager.kNormalChannel_Prefix && int.TryParse(names[1], out nChannel))
				m_dicChannelMembers[nChannel] = channelList[i].num_members;
		}

		if (m_draggablePanel == null || gameObject.activeSelf == false)
			return;

		int nMaxChannel = GameDataManager.GetClass().m_dtFixValue.nChatChannelMaxCount;
		m_draggablePanel.Init(nMaxChannel, (item, index) =>
		{
			int nChannel = index + 1;

			uint nMembers;
			m_dicChannelMembers.TryGetValue(nChannel, out nMembers);

			UILabel label = item.Target.GetComponentInChildren<UILabel>();
			if (label != null)
			{
				label.text = string.Format("{0} ({1}/{2})", string.Format(GameDataManager.GetClass().GetStaticText(30000709), nChannel), nMembers, ChatManager.kMaxChannelUser);
			}

			CButton btn = item.Target.GetComponent<CButton>();
			if (btn == null)
				btn = item.Target.AddComponent<CButton>();
			btn.m_btnFun = () => OnSelectChannel(nChannel);
		});
	}

	void OnSelectChannel(int nChannel)
	{
		// Joining is confirmed by the channel's join notice, which renames the channel button.
		if (nChannel != ChatManager.Instance.JoinedChannel)
			ChatManager.Instance.JoinChannel(nChannel);

		Hide();
	}
}
