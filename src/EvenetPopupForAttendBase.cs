using UnityEngine;
using the_nine_messages_game_event;

/// <summary>
/// An attendance popup of the lobby's popup sequence (month, week or continuous attendance). A tap
/// anywhere (OnBtnScreen, also the back key) closes it and moves the sequence on. In start mode,
/// when shown on entering town, today's attendance stamp is played and the rewards of the days
/// attended are taken; reopened from the lobby it only shows the record. Its days are those of the
/// running attendance event of its kind, each with its reward.
/// </summary>
public abstract class EvenetPopupForAttendBase : MonoBehaviour
{
	public bool m_bStartMode = true;
	public CButton m_btnScreen;
	public GameObject m_objTodayStamp;
	/// <summary>One row per day: "lbl_day", "item_slot" (the day's reward), "attend_mark".</summary>
	public NGUIScrollList m_dayList;

	/// <summary>The attendance kind the popup shows.</summary>
	protected abstract NineEventData.E_ATTEND_TYPE AttendType { get; }

	protected virtual void OnEnable()
	{
		UIAtlasManager.Instance.LoadUIAtlasMat(E_ATLAS_TYPE.AttendEffect);

		if (m_btnScreen != null)
			m_btnScreen.m_btnFun = OnBtnScreen;

		if (m_objTodayStamp != null)
			m_objTodayStamp.SetActive(m_bStartMode);

		ShowDays();
	}

	/// <summary>
	/// A row per day of the attendance event, with the day's reward; the days attended marked.
	/// </summary>
	void ShowDays()
	{
		if (m_dayList == null)
			return;

		m_dayList.RemoveAllItems();

		NineEventData data = Singleton<NineEventManager>.Instance.GetAttendEvent(AttendType);
		if (data == null)
			return;

		PbufEvent userEvent = Singleton<NineEventManager>.Instance.GetUserEvent(data.UUID);
		m_dayList.AddItem(0, data.RewardTID.Count);

		for (int i = 0; i < data.RewardTID.Count; ++i)
		{
			Transform row = m_dayList.GetItem(i).transform;
			PbufCondition day = (userEvent != null) ? userEvent.GetCondition(i + 1) : null;

			row.FindChildComponent<UILabel>("lbl_day").text = (i + 1).ToString();

			DTEventRewardInfo reward = GameDataManager.GetClass().GetDTEventRewardInfo(data.RewardTID[i]);
			if (reward != null)
				row.FindChildComponent<CItemSlot>("item_slot").SetItemID(reward.m_eCategoryType, reward.nItemTid, reward.nCount);

			row.Find("attend_mark").gameObject.SetActive(day != null && day.complete);

			if (m_bStartMode && day != null && day.EnableReceiveReward())
				Singleton<IFunNetworkManager>.Instance.RequestGetEventReward(data.UUID, 0, day.condition, RecvGetEventReward);
		}

		m_dayList.Reposition();
	}

	/// <summary>
	/// A day's reward was taken: the events' state is asked for again.
	/// </summary>
	void RecvGetEventReward(RequestIFun reqIFun)
	{
		ResGetEventReward res = reqIFun.m_objRecv as ResGetEventReward;
		if (res != null && res.result == the_nine_messages_result.E_PROTO_RESULT.SUCCESS)
			Singleton<NineEventManager>.Instance.RequestEventList(null);
	}

	protected virtual void OnDisable()
	{
		if (UIAtlasManager.Instance != null)
			UIAtlasManager.Instance.UnLoadUIAtlasMat(E_ATLAS_TYPE.AttendEffect);
	}

	public void OnBtnScreen()
	{
		gameObject.SetActive(false);

		if (LobbySceneUIManager.GetClass() != null)
			LobbySceneUIManager.GetClass().GoNextStepStartPopup();
	}
}
