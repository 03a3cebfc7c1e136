using UnityEngine;
using the_nine_messages_game_quest;
using the_nine_messages_result;

/// <summary>
/// A quest NPC's talk for one mission quest. A quest whose reward can be taken shows its closing
/// talk and completes it on OK; any other shows its opening talk and OK moves the player towards the
/// quest's goal. While it is open the lobby screen does not change.
/// </summary>
public class MissionQuestTalkPopup : MonoBehaviour
{
	public UILabel m_lblNpcName;
	public UILabel m_lblTitle;
	public UILabel m_lblTalk;
	public CButton m_btnOk;
	public CButton m_btnClose;

	int m_nQuestTid;
	bool m_bComplete;

	public void Init()
	{
		if (m_btnOk != null)
			m_btnOk.m_btnFun = OnOk;

		if (m_btnClose != null)
			m_btnClose.m_btnFun = Hide;

		gameObject.SetActive(false);
	}

	/// <summary>
	/// An unknown quest tid shows nothing.
	/// </summary>
	public void Show(int nQuestTid)
	{
		DTQuestInfo dtQuest = GameDataManager.GetClass().GetDTQuestInfo(nQuestTid);
		if (dtQuest == null)
			return;

		m_nQuestTid = nQuestTid;

		UserQuestData questData = FindUserQuest(dtQuest);
		m_bComplete = (questData != null && questData.EnableQuestReward());

		if (m_lblTitle != null)
			m_lblTitle.text = dtQuest.GetTitle();

		if (m_lblTalk != null)
			m_lblTalk.text = GameDataManager.GetClass().GetText(m_bComplete ? dtQuest.nTalkEnd : Base64.SecureInt(dtQuest._nTalkStart));

		if (m_lblNpcName != null)
		{
			DTNPCInfo dtNPC = GameDataManager.GetClass().GetDTNPCInfo(dtQuest.nNpcTid);
			m_lblNpcName.text = (dtNPC != null) ? dtNPC.GetName() : string.Empty;
		}

		gameObject.SetActive(true);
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

	static UserQuestData FindUserQuest(DTQuestInfo dtQuest)
	{
		int nTid = dtQuest.nTid;
		return MainGameManager.GetClass().GetQuestManager().GetUserQuestList(dtQuest.m_eQuestType).Find(quest => quest.nTid == nTid);
	}

	void OnOk()
	{
		DTQuestInfo dtQuest = GameDataManager.GetClass().GetDTQuestInfo(m_nQuestTid);
		if (dtQuest == null)
		{
			Hide();
			return;
		}

		if (m_bComplete)
		{
			Singleton<IFunNetworkManager>.Instance.RequestQuestCompleted(dtQuest.m_eQuestType, m_nQuestTid, RecvQuestComplete);
		}
		else
		{
			Hide();
			MainGameManager.GetClass().GetQuestManager().FastGoQuest(dtQuest);
		}
	}

	/// <summary>
	/// Applies the rewards, moves the quest on to its follow-up, and redraws the NPC marks and the
	/// quest navigation.
	/// </summary>
	void RecvQuestComplete(RequestIFun reqIFun)
	{
		if (reqIFun.m_objRecv == null)
			return;

		ResQuestCompleted recv = reqIFun.m_objRecv as ResQuestCompleted;
		if (recv.result != E_PROTO_RESULT.PROTO_SUCCESS)
			return;

		DailyQuestListItem.ApplyQuestCompleted(recv);
		LobbySubTopBarController.GetClass().UpdateMoney();
		MainGameManager.GetClass().GetQuestManager().UpdateQuestStateUI();

		Hide();

		if (LobbySceneManager.GetClass() != null)
			LobbySceneManager.GetClass().UpdateNPCObjectQuestState();

		if (LobbySceneUIManager.GetClass() != null)
			LobbySceneUIManager.GetClass().UpdateQuestNavigationUI();
	}
}
