using UnityEngine;
using the_nine_define;
using the_nine_messages_game;
using the_nine_messages_game_account;

/// <summary>
/// Asks whether to put the chosen weapon into a blessing slot, or take it out (m_bUnEquip). The
/// weapon blessing screen sets the fields and then turns the object on; it shows them on enable.
/// "btn_ok" sends the request, "btn_cancel" closes.
/// </summary>
public class PopupEquipWeaponBlessing : MonoBehaviour
{
	public DTEquipItemInfo m_itemInfo;
	public E_SOULSTONE_TYPE m_soulStoneType;
	public bool m_bUnEquip;

	public UILabel lbl_item_name;
	public UILabel lbl_msg;
	public CButton btn_ok;
	public CButton btn_cancel;

	void Awake()
	{
		btn_ok.m_btnFun = OnBtnOK;
		btn_cancel.m_btnFun = OnBtnCancel;
	}

	void OnEnable()
	{
		lbl_item_name.text = (m_itemInfo != null) ? m_itemInfo.GetItemName() : string.Empty;
		lbl_msg.text = GameDataManager.GetClass().GetEnumText(m_soulStoneType);
		btn_ok.SetActiveButton(true);
		Debug.Log("PopupEquipWeaponBlessing: " + lbl_item_name.text + (m_bUnEquip ? " <- " : " -> ") + m_soulStoneType);
	}

	void OnBtnOK()
	{
		string strItemUid = WeaponBlessingBaseController.GetClass().m_equipModeSelectItemUId;
		btn_ok.SetActiveButton(false);

		if (m_bUnEquip)
			Singleton<IFunNetworkManager>.Instance.RequestSoulStoneUnEquip(m_soulStoneType, strItemUid, RecvSoulStone);
		else
			Singleton<IFunNetworkManager>.Instance.RequestSoulStoneEquip(m_soulStoneType, strItemUid, RecvSoulStone);
	}

	void OnBtnCancel()
	{
		gameObject.SetActive(false);
	}

	/// <summary>
	/// The server has moved the weapon: the selected character's slots follow (a weapon sits in one
	/// slot at most), and the blessing screen redraws.
	/// </summary>
	void RecvSoulStone(RequestIFun reqIFun)
	{
		string strItemUid = WeaponBlessingBaseController.GetClass().m_equipModeSelectItemUId;
		PbufCharacter character = MainGameManager.GetClass().GetSelectedCharacter();

		for (int i = 0; i < character.soulstone_slots.Count; i++)
		{
			PbufSoulStoneSlot slot = character.soulstone_slots[i];
			if (slot.type == m_soulStoneType)
				slot.uid = m_bUnEquip ? string.Empty : strItemUid;
			else if (!m_bUnEquip && slot.uid == strItemUid)
				slot.uid = string.Empty;
		}

		if (!m_bUnEquip)
			WeaponBlessingBaseController.GetClass().PlaySinsuSoud();

		WeaponBlessingBaseController.GetClass().InitData();
		gameObject.SetActive(false);
	}
}
