using UnityEngine;
using System.Collections.Generic;
using the_nine_messages_game_item;

/// <summary>
/// Scroll list of an equipment item's abilities at its level. Given the item worn in the same slot,
/// each row also shows how the value differs from the worn item's.
/// </summary>
public class InvenOptionScrollView : MonoBehaviour
{
	public UIDraggablePanel2 m_draggablePanel;

	List<KeyValuePair<string, string>> m_listAbility = new List<KeyValuePair<string, string>>();
	List<float> m_listValue = new List<float>();
	List<float> m_listCompareValue = null;

	/// <summary>
	/// Lists the item's abilities. equippedItem is the item worn in the same slot; when it is
	/// another item, each row shows the difference to it.
	/// </summary>
	public void ResetData(PbufEquipItem item, PbufEquipItem equippedItem = null)
	{
		m_listAbility.Clear();
		m_listValue.Clear();
		m_listCompareValue = null;

		if (m_draggablePanel != null)
			m_draggablePanel.RemoveAll();

		if (item == null)
			return;

		DTEquipItemInfo dt = GameDataManager.GetClass().GetDTEquipItemInfo(item.tid);
		if (dt == null)
			return;

		// Levels start at 1 and the table index at 0, as in EquipItemAbilityControl.
		m_listAbility = dt.RepresentAbilities(item.level - 1);
		m_listValue = dt.DataRepresentAbilities(item.level - 1);

		if (equippedItem != null && equippedItem.uid != item.uid)
		{
			DTEquipItemInfo dtEquipped = GameDataManager.GetClass().GetDTEquipItemInfo(equippedItem.tid);
			if (dtEquipped != null && dtEquipped.m_equipType == dt.m_equipType)
				m_listCompareValue = dtEquipped.DataRepresentAbilities(equippedItem.level - 1);
		}

		if (m_draggablePanel != null && m_listAbility.Count > 0)
			m_draggablePanel.Init(m_listAbility.Count, SetRow);
	}

	void SetRow(UIListItem item, int index)
	{
		UILabel lblName = item.Target.transform.FindChildComponent<UILabel>("lbl_name");
		UILabel lblValue = item.Target.transform.FindChildComponent<UILabel>("lbl_value");
		UILabel lblCompare = item.Target.transform.FindChildComponent<UILabel>("lbl_compare");

		if (lblName != null)
			lblName.text = m_listAbility[index].Key;

		if (lblValue != null)
			lblValue.text = m_listAbility[index].Value;

		if (lblCompare != null)
		{
			lblCompare.text = string.Empty;

			// Both lists come from the same equipment type, so a row means the same ability in each.
			if (m_listCompareValue != null && index < m_listValue.Count && index < m_listCompareValue.Count)
			{
				float diff = m_listValue[index] - m_listCompareValue[index];
				if (diff > 0f)
					lblCompare.text = "[00ff00]+" + UtilityEx.SetCountComma(diff);
				else if (diff < 0f)
					lblCompare.text = "[ff0000]-" + UtilityEx.SetCountComma(-diff);
			}
		}
	}
}
