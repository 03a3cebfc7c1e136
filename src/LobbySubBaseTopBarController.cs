using UnityEngine;
using the_nine_define;

/// <summary>
/// Top bar of the lobby's base view: the player's money and the badge for newly acquired items.
/// LobbySceneUIManager shows it only while the base view is selected; the sub screens' bar
/// (LobbySubTopBarController) adds the screen title and the back button to it.
/// </summary>
public class LobbySubBaseTopBarController : MonoBehaviour
{
	public UILabel lbl_gold;
	public UILabel lbl_crystal;
	public GameObject obj_newItem;

	/// <summary>
	/// While shown, the bar hears every change of money (UpdateMoneyEvent).
	/// </summary>
	public virtual void OnEnable()
	{
		MainGameManager.GetClass().UpdateMoneyEvent += UpdateMoney;
		UpdateMoney();
		CheckNewItem();
	}

	void OnDisable()
	{
		MainGameManager.GetClass().UpdateMoneyEvent -= UpdateMoney;
	}

	/// <summary>
	/// Shows the money the player holds now; called after anything that spends or grants money.
	/// Callers name the sub screens' bar; in the town the base view's bar is the one shown.
	/// </summary>
	public void UpdateMoney()
	{
		if (MainGameManager.GetClass() == null)
			return;

		if (LobbySceneUIManager.GetClass() != null && LobbySceneUIManager.GetClass().m_baseTopbarController != this)
			LobbySceneUIManager.GetClass().m_baseTopbarController.UpdateMoney();

		if (lbl_gold != null)
			lbl_gold.text = UtilityEx.SetCountComma(MainGameManager.GetClass().GetMoney(E_MONEY_TYPE.GOLD));

		if (lbl_crystal != null)
			lbl_crystal.text = UtilityEx.SetCountComma(MainGameManager.GetClass().GetMoney(E_MONEY_TYPE.MONEY));
	}

	/// <summary>
	/// The new badge is lit while any new equipment, jewel, consumable or skill book flag is set.
	/// </summary>
	public void CheckNewItem()
	{
		if (obj_newItem == null || MainGameManager.GetClass() == null)
			return;

		MainGameManager mgr = MainGameManager.GetClass();
		bool bNew = mgr.m_newItemType[3] || mgr.m_newItemType[4] || mgr.m_newItemType[5] || mgr.m_newItemType[9];

		if (obj_newItem.activeSelf != bNew)
			obj_newItem.SetActive(bNew);
	}
}
