using UnityEngine;

/// <summary>
/// Lobby panel of the challenge PvP battle scene, with the give-up button.
/// </summary>
public class ChallengePvpBattleLobby : MonoBehaviour
{
	public CButton m_btnGiveUp;

	void Awake()
	{
		if (m_btnGiveUp != null)
		{
			m_btnGiveUp.m_btnFun = BtnGiveUp;
		}
	}

	/// <summary>
	/// Gives the fight up: it ends as a loss the way the retry popup's cancel does.
	/// </summary>
	public void BtnGiveUp()
	{
		gameObject.SetActive(false);

		if (BattleSceneUIManager.GetClass() != null && BattleSceneUIManager.GetClass().m_popupStageModeRetry != null)
		{
			BattleSceneUIManager.GetClass().m_popupStageModeRetry.OnBtnCancel();
		}
	}
}
