using System.Collections.Generic;
using UnityEngine;
using the_nine_define;

/// <summary>
/// The defense stage result: won or lost, and the rewards as they arrive, one line each.
/// "btn_ok" leaves the battle for the town.
/// </summary>
public class PopupDefenseResult : SystemCommonPopupBase
{
	public UILabel lbl_result;
	public UILabel lbl_reward;
	public CButton btn_ok;

	List<string> m_listReward = new List<string>();

	/// <summary>
	/// Opens the result with no rewards listed yet.
	/// </summary>
	public void Show(bool bWin)
	{
		// The screen that holds this popup never calls Init: its children are bound here.
		Init();
		btn_ok.m_btnFun = OnBtnOK;

		m_listReward.Clear();
		lbl_reward.text = string.Empty;
		lbl_result.text = GameDataManager.GetClass().GetEnumText(bWin ? E_PVP_RESULT.WIN : E_PVP_RESULT.LOSE);

		Show();
		Debug.Log("PopupDefenseResult: " + (bWin ? "WIN" : "LOSE"));
	}

	/// <summary>
	/// Adds a reward line: the item's name and the count received. itemObject is the received
	/// record; the line needs only the table row.
	/// </summary>
	public void SetReward(E_CATEGORY_TYPE category, int nTid, int nCount, object itemObject)
	{
		m_listReward.Add(string.Format("{0} x{1}", GeneralItemInfoPopup.GetItemName(category, nTid), nCount));
		lbl_reward.text = string.Join("\n", m_listReward.ToArray());
		Debug.Log("PopupDefenseResult: reward " + m_listReward[m_listReward.Count - 1]);
	}

	void OnBtnOK()
	{
		Hide();

		Singleton<IFunNetworkManager>.Instance.SendEnterTown(MainGameManager.GetClass().GetSelectedCharacter().town_tid);
		MainGameManager.GetClass().m_lobbyStartSubType = E_LOBBY_UI_SUB_TYPE.BASE;
	}
}
