using UnityEngine;

/// <summary>
/// Gauge of the defended target in the event defense modes, and the result panel: won or lost,
/// with the time the defense lasted; its ok button goes back to town.
/// </summary>
public class EventDefenseUI : GauageCtrl
{
	public GameObject m_objResult;
	public GameObject m_objWin;
	public GameObject m_objLose;
	public UILabel m_lblTime;
	public CButton m_btnOk;

	/// <summary>
	/// Shows the result and moves the battle to it. fPlayTime in seconds, shown as mm:ss.
	/// </summary>
	public void ResultState(E_BATTLE_STATE state, float fPlayTime)
	{
		// Shown once, whichever fall or give-up comes first.
		if (m_objResult != null && m_objResult.activeInHierarchy)
			return;

		bool bWin = (state == E_BATTLE_STATE.WIN);

		// The gauge that holds the panel is gone when the target fell.
		gameObject.SetActive(true);
		if (m_objResult != null) m_objResult.SetActive(true);
		if (m_objWin != null) m_objWin.SetActive(bWin);
		if (m_objLose != null) m_objLose.SetActive(bWin == false);

		if (m_lblTime != null)
		{
			int nSec = Mathf.Max(0, (int)fPlayTime);
			m_lblTime.text = string.Format("{0:00}:{1:00}", nSec / 60, nSec % 60);
		}

		if (BattleSceneManager.GetClass() != null)
		{
			BattleSceneManager.GetClass().SetBattleState(state);
		}

		if (m_btnOk != null)
		{
			m_btnOk.m_btnFun = OnBtnOk;
		}

		if (BattleSceneUIManager.GetClass() != null)
		{
			BattleSceneUIManager.GetClass().SetRunPopup(true);
		}

		Debug.Log("EventDefenseUI: the defense is " + (bWin ? "won" : "lost"));
	}

	/// <summary>
	/// Back to town, as the won event battle goes.
	/// </summary>
	void OnBtnOk()
	{
		if (m_objResult != null)
		{
			m_objResult.SetActive(false);
		}

		Singleton<IFunNetworkManager>.Instance.SendEnterTown(MainGameManager.GetClass().GetSelectedCharacter().town_tid);
	}
}
