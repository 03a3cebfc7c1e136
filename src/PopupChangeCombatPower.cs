using UnityEngine;

/// <summary>
/// Tells the combat power change after equipping or learning: the power before, after, and the
/// change with its sign. It closes itself after m_fShowTime seconds.
/// </summary>
public class PopupChangeCombatPower : SystemCommonPopupBase
{
	public UILabel lbl_before;
	public UILabel lbl_after;
	public UILabel lbl_change;

	[SerializeField] float m_fShowTime = 2f;

	/// <summary>
	/// nDiff is the size of the change and bIncrease its direction; a change of 0 counts as up.
	/// </summary>
	public void Show(int nBeforeCombatPower, int nDiff, bool bIncrease)
	{
		int nAfterCombatPower = bIncrease ? nBeforeCombatPower + nDiff : nBeforeCombatPower - nDiff;

		lbl_before.text = UtilityEx.SetCountComma(nBeforeCombatPower);
		lbl_after.text = UtilityEx.SetCountComma(nAfterCombatPower);
		lbl_change.text = string.Format("{0}{1}[-]", bIncrease ? "[00FF00]+" : "[FF0000]-", UtilityEx.SetCountComma(nDiff));

		CancelInvoke("Hide");
		Show();
		Invoke("Hide", m_fShowTime);
		Debug.Log("PopupChangeCombatPower: " + lbl_before.text + " -> " + lbl_after.text);
	}
}
