using UnityEngine;
using the_nine_define;
using the_nine_messages_game;
using the_nine_messages_game_item;

/// <summary>
/// One reward equipment slot of the battle result, offered because it beats what is worn. Its button
/// ("btn_equip") equips the item; the result screen around it then names the item, plays the equip
/// sequence and drops the slots that no longer beat the worn items.
/// </summary>
public class PopupEquipLearn : SystemCommonPopupBase
{
	public UILabel lbl_name;
	public CButton btn_equip;

	/// <summary>The uid of the reward item this slot shows.</summary>
	public string _itemUid;

	int m_nItemTid;

	public override void Init()
	{
		base.Init();
		btn_equip.m_btnFun = OnBtnEquip;
	}

	public void SetIcon(E_CATEGORY_TYPE category, int nTid)
	{
		m_nItemTid = nTid;
		lbl_name.text = GeneralItemInfoPopup.GetItemName(category, nTid);
	}

	/// <summary>
	/// The slot grows into view.
	/// </summary>
	public void StartAppearItemSequence()
	{
		TweenScale tween = transform.GetOrAddComponent<TweenScale>();
		tween.from = Vector3.zero;
		tween.to = Vector3.one;
		tween.duration = 0.2f;
		tween.ResetToBeginning();
		tween.PlayForward();
	}

	void OnBtnEquip()
	{
		if (string.IsNullOrEmpty(_itemUid))
			return;

		btn_equip.SetActiveButton(false);
		Singleton<IFunNetworkManager>.Instance.RequestEquipItem(_itemUid, RecvEquipItem);
	}

	void RecvEquipItem(RequestIFun reqIFun)
	{
		btn_equip.SetActiveButton(true);

		if (reqIFun.m_objRecv == null)
			return;

		ResEquipItem res = reqIFun.m_objRecv as ResEquipItem;
		if (res.result != the_nine_messages_result.E_PROTO_RESULT.OK)
			return;

		PbufCharacter character = MainGameManager.GetClass().GetSelectedCharacter();
		PbufAccountInven inven = MainGameManager.GetClass().NetUserInfoMine.Inven;
		for (int i = 0; i < res.equip_item.Count; i++)
		{
			inven.UpdateEquip(res.equip_item[i]);
			DTEquipItemInfo info = GameDataManager.GetClass().GetDTEquipItemInfo(res.equip_item[i].tid);
			character.SetEquipItem(info.m_equipType, res.equip_item[i].isEquipItem() ? res.equip_item[i].uid : string.Empty);
		}

		ResultItemController result = GetComponentInParent<ResultItemController>();
		if (result != null)
		{
			result.SetEquipItemName(GeneralItemInfoPopup.GetItemName(E_CATEGORY_TYPE.EQUIP, m_nItemTid));
			result.EquipSequencer();
			result.RemoveAndRefreshResultItem();
		}
	}
}
