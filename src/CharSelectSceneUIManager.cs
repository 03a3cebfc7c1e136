using UnityEngine;
using the_nine_messages_game;

/// <summary>
/// The character select scene (a new account, after the tutorial battle): a button per job shows
/// that job's view and plays its intro; the start button picks the shown job's character, and the
/// game goes on to its town.
/// </summary>
public class CharSelectSceneUIManager : MonoBehaviour
{
	public CharViewControllerSelect m_charViewControllerSelect;

	// One per job, in job order.
	public CButton[] m_btnJobs = new CButton[4];
	public CButton m_btnStart;

	// The views show the account's own equipment (view set 3).
	const int EQUIP_INDEX_NORMAL = 3;

	void Start()
	{
		m_charViewControllerSelect.RunEquipItemsForCharSelect();

		for (int i = 0; i < m_btnJobs.Length; i++)
		{
			the_nine_define.E_CHAR_JOB_TYPE job = (the_nine_define.E_CHAR_JOB_TYPE)i;
			m_btnJobs[i].m_btnFun = () => SelectJob(job);
		}
		m_btnStart.m_btnFun = OnBtnStart;

		// The character the account plays now is shown first; with none, the first job.
		PbufCharacter character = MainGameManager.GetClass().GetSelectedCharacter();
		SelectJob(character != null ? character.class_type : the_nine_define.E_CHAR_JOB_TYPE.YUTIL);
	}

	void SelectJob(the_nine_define.E_CHAR_JOB_TYPE job)
	{
		m_charViewControllerSelect.SetSelectChar(job, EQUIP_INDEX_NORMAL);
	}

	void OnBtnStart()
	{
		PbufCharacter character = MainGameManager.GetClass().GetCharacter(m_charViewControllerSelect.m_nowSelectChar);
		Singleton<IFunNetworkManager>.Instance.RequestChangeCharacter(character.char_id, RecvChangeCharacter);
	}

	void RecvChangeCharacter(RequestIFun reqIFun)
	{
		ResChangeCharacter res = reqIFun.m_objRecv as ResChangeCharacter;
		if (res == null || res.result != the_nine_messages_result.E_PROTO_RESULT.OK)
			return;

		MainGameManager.GetClass().NetUserInfoMine.User.my_character_idx = res.char_idx;
		Singleton<IFunNetworkManager>.Instance.SendEnterTown(MainGameManager.GetClass().GetSelectedCharacter().town_tid);
		MainGameManager.GetClass().m_lobbyStartSubType = E_LOBBY_UI_SUB_TYPE.BASE;
	}
}
