using UnityEngine;
using the_nine_messages_game;

/// <summary>
/// The rebirth scene (from the rebirth NPC): the player's character and the rebirth button, on
/// only while the character may be reborn. Once the server has done the rebirth the character
/// plays its rebirth motion and the result popup shows the counts and levels.
/// </summary>
public class LobbyRebirthController : MonoBehaviour
{
	public CharViewController m_charViewController;
	public RebirthResultPopup m_rebirthResultPopup;
	public CButton m_btnRebirth;

	void Start()
	{
		PbufCharacter character = MainGameManager.GetClass().GetSelectedCharacter();
		m_charViewController.SetSelectChar(character.class_type, false);

		m_rebirthResultPopup.Init();
		m_btnRebirth.m_btnFun = OnBtnRebirth;
		m_btnRebirth.SetActiveButton(character.RebirthIsPossible());
	}

	void OnBtnRebirth()
	{
		if (MainGameManager.GetClass().GetSelectedCharacter().RebirthIsPossible() == false)
			return;

		Singleton<IFunNetworkManager>.Instance.RequestRebirth(RecvRebirth);
	}

	void RecvRebirth(RequestIFun reqIFun)
	{
		ResRebirth res = reqIFun.m_objRecv as ResRebirth;
		if (res == null || res.result != the_nine_messages_result.E_PROTO_RESULT.OK)
			return;

		PbufCharacter character = MainGameManager.GetClass().GetSelectedCharacter();
		character.SetRebirthCount(res.rebirth_count);
		MainGameManager.GetClass().UpdateMoneyList(res.moneys);
		if (LobbySubTopBarController.GetClass() != null)
			LobbySubTopBarController.GetClass().UpdateMoney();

		m_btnRebirth.SetActiveButton(character.RebirthIsPossible());
		m_charViewController.PlayMotionForRebirth();
		m_rebirthResultPopup.Show();
	}
}
