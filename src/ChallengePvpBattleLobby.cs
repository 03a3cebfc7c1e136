using UnityEngine;

/// <summary>
/// Lobby panel of the challenge PvP battle scene; the back key gives up from it.
/// </summary>
public class ChallengePvpBattleLobby : MonoBehaviour
{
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
