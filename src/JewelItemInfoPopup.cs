using System;
using UnityEngine;
using the_nine_messages_game;
using the_nine_messages_game_item;

/// <summary>
/// A jewel's details in the socket screen: name, main option and the number of extra options.
/// "btn_action" sets the jewel into the chosen socket of the equipment, or takes it out; after the
/// server has done it the inventory is read again and RefreshItemlistAction runs.
/// </summary>
public class JewelItemInfoPopup : SystemCommonPopupBase
{
	public UILabel lbl_name;
	public UILabel lbl_main_option;
	public UILabel lbl_random_option;
	public CButton btn_action;
	public UILabel lbl_action;
	public CButton btn_close;

	/// <summary>Runs once the inventory is up to date after a jewel went in or out.</summary>
	public Action RefreshItemlistAction;

	PbufJewelItem m_jewelItem;
	int m_nSlotIndex;
	string m_strEquipItemUid;
	bool m_bEquip;

	public override void Init()
	{
		base.Init();
		btn_action.m_btnFun = OnBtnAction;
		btn_close.m_btnFun = Hide;
	}

	/// <summary>
	/// bEquip: the jewel is offered for socket nSlotIndex of the equipment strEquipItemUid;
	/// otherwise it sits there and can be taken out.
	/// </summary>
	public void ShowFromJewelEquip(PbufJewelItem jewelItem, int nSlotIndex, string strEquipItemUid, bool bEquip)
	{
		m_jewelItem = jewelItem;
		m_nSlotIndex = nSlotIndex;
		m_strEquipItemUid = strEquipItemUid;
		m_bEquip = bEquip;

		DTJewelInfo info = (jewelItem != null) ? GameDataManager.GetClass().GetDTJewelInfo(jewelItem.tid) : null;
		if (info != null)
		{
			lbl_name.text = UtilityEx.GetItemGradeColorText((int)info.m_jewelGrade) + info.GetItemName() + "[-]";
			lbl_main_option.text = info.GetMainOptionString();
		}
		else
		{
			lbl_name.text = string.Empty;
			lbl_main_option.text = string.Empty;
		}
		lbl_random_option.text = (jewelItem != null) ? string.Format("+{0}", jewelItem.random_option.Count) : string.Empty;
		lbl_action.text = bEquip ? "EQUIP" : "UNEQUIP";

		btn_action.SetActiveButton(jewelItem != null);
		Show();
		Debug.Log("JewelItemInfoPopup: " + lbl_name.text + " " + lbl_action.text);
	}

	void OnBtnAction()
	{
		btn_action.SetActiveButton(false);

		if (m_bEquip)
			Singleton<IFunNetworkManager>.Instance.RequestEquipJewelItem(m_strEquipItemUid, m_nSlotIndex, m_jewelItem.uid, delegate { ReloadInven(this, btn_action, RefreshItemlistAction); });
		else
			Singleton<IFunNetworkManager>.Instance.RequestUnEquipJewelItem(m_nSlotIndex, m_strEquipItemUid, delegate { ReloadInven(this, btn_action, RefreshItemlistAction); });
	}

	/// <summary>
	/// The server changed the jewels: the inventory, which holds them and the sockets, is read again
	/// and kept; then the popup closes and funcDone runs. btn is usable again once the reply is in.
	/// </summary>
	internal static void ReloadInven(SystemCommonPopupBase popup, CButton btn, Action funcDone)
	{
		Singleton<IFunNetworkManager>.Instance.RequestAccountInven(delegate (RequestIFun reqIFun)
		{
			btn.SetActiveButton(true);

			ResAccountInven res = reqIFun.m_objRecv as ResAccountInven;
			if (res == null || res.result != the_nine_messages_result.E_PROTO_RESULT.OK)
				return;

			MainGameManager.GetClass().NetUserInfoMine.Inven = res.inven;
			MainGameManager.GetClass().UpdateMoneyList(res.inven.moneys);
			LogJewels();
			popup.Hide();

			if (funcDone != null)
				funcDone();
		});
	}

	/// <summary>
	/// Logs the jewels held (those set in equipment with their socket's item) and the gold.
	/// </summary>
	internal static void LogJewels()
	{
		PbufAccountInven inven = MainGameManager.GetClass().NetUserInfoMine.Inven;
		System.Collections.Generic.List<string> jewels = new System.Collections.Generic.List<string>();
		foreach (PbufJewelItem jewel in inven.inven_jewel)
		{
			DTJewelInfo info = GameDataManager.GetClass().GetDTJewelInfo(jewel.tid);
			string name = info != null ? info.GetItemName() : jewel.tid.ToString();
			jewels.Add(string.IsNullOrEmpty(jewel.equip_uid) ? name : name + " (in " + jewel.equip_uid + ")");
		}

		Debug.Log(string.Format("Jewels: {0}; {1} gold", string.Join(", ", jewels.ToArray()), MainGameManager.GetClass().GetMoney(the_nine_define.E_MONEY_TYPE.GOLD).SetCountComma()));
	}
}
