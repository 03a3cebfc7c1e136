using UnityEngine;
using System.Collections.Generic;
using the_nine_messages_game;
using the_nine_messages_game_item;

/// <summary>
/// Base of the jewel screen's sub tabs (compose, grade-up). The screen feeds the tab the jewel
/// picked in its source list and rebuilds that list through RefreshItemListAction after the tab
/// changed the inventory.
/// </summary>
public abstract class JewelInvenSubTab : MonoBehaviour
{
	/// <summary>Run after the tab's request changed the inventory.</summary>
	public System.Action RefreshItemListAction;

	protected JewelItemInfoPopup _jewelItemInfoPopup = null;
	protected JewelItemSimpleInfoPopup _jewelItemSimpleInfoPopup = null;

	/// <summary>True from a request until the inventory has been reloaded.</summary>
	protected bool _isWaitServer = false;

	/// <summary>Jewel uids held before the request, to find the jewel it produced.</summary>
	List<string> _beforeJewelUids = new List<string>();

	public abstract JewelItemInvenBaseController.SubTabType SubTabType { get; }

	public virtual void Init()
	{
	}

	public virtual void Show()
	{
		gameObject.SetActive(true);
	}

	public virtual void Hide()
	{
		gameObject.SetActive(false);
	}

	public void SetJewelItemInfoPopup(JewelItemInfoPopup infoPopup, JewelItemSimpleInfoPopup simpleInfoPopup)
	{
		_jewelItemInfoPopup = infoPopup;
		_jewelItemSimpleInfoPopup = simpleInfoPopup;
	}

	public bool IsWaitServer()
	{
		return _isWaitServer;
	}

	/// <summary>
	/// A jewel picked in the screen's source list.
	/// </summary>
	public abstract void SelectItem(PbufJewelItem item);

	/// <summary>
	/// Marks the tab busy and remembers the jewels held, before a request that changes them.
	/// </summary>
	protected void BeginRequest()
	{
		_isWaitServer = true;

		_beforeJewelUids.Clear();
		PbufAccountInven inven = MainGameManager.GetClass().NetUserInfoMine.Inven;
		for (int i = 0; i < inven.inven_jewel.Count; ++i)
			_beforeJewelUids.Add(inven.inven_jewel[i].uid);
	}

	/// <summary>
	/// Reply of a compose or grade-up request. The reply message carries no class of its own in
	/// the protocol set, so the inventory is loaded again to pick up the result.
	/// </summary>
	protected void RecvChangeJewel(RequestIFun reqIFun)
	{
		Singleton<IFunNetworkManager>.Instance.RequestAccountInven(RecvAccountInven);
	}

	void RecvAccountInven(RequestIFun reqIFun)
	{
		_isWaitServer = false;

		ResAccountInven res = reqIFun.m_objRecv as ResAccountInven;
		if (res == null || res.inven == null)
			return;

		MainGameManager.GetClass().NetUserInfoMine.Inven = res.inven;
		MainGameManager.GetClass().UpdateMoneyList(res.inven.moneys);
		LobbySubTopBarController.GetClass().UpdateMoney();

		// The jewel the request produced is the one not held before.
		PbufJewelItem newJewel = res.inven.inven_jewel.Find(item => !_beforeJewelUids.Contains(item.uid));
		JewelItemInfoPopup.LogJewels();
		OnJewelChanged(newJewel);
		RefreshList();
	}

	protected void RefreshList()
	{
		if (RefreshItemListAction != null)
			RefreshItemListAction();
	}

	/// <summary>
	/// After the inventory reload: newJewel is the jewel produced, or null if none was.
	/// </summary>
	protected virtual void OnJewelChanged(PbufJewelItem newJewel)
	{
		if (newJewel != null && _jewelItemSimpleInfoPopup != null)
			_jewelItemSimpleInfoPopup.Show(newJewel);
	}
}
