/*
 * Shows, for each combine recipe, how much of its material the account holds, the cost and a
 * combine button, and runs one combine at a time. Init copies the recipes and Show redraws the
 * rows from the current inventory. A press sends a combine request, and its reply starts a full
 * inventory reload whose answer replaces the stored inventory and money, clears the wait flag and
 * redraws. While the flag is set, every redrawn button is inactive and presses are ignored.
 */
using UnityEngine;
using System.Collections.Generic;
using the_nine_define;
using the_nine_messages_game;
using the_nine_messages_game_item;

/// <summary>
/// Consumable tab that combines evolution stones: one row per combine recipe, with the material
/// held against the amount needed, the stone it makes and its combine button.
/// </summary>
public class EvolutionStoneConsumeTab : ConsumeInvenSubTab
{
	public UIDraggablePanel2 m_draggablePanel;

	List<DTEvolutionStoneComposeInfo> _recipeList = new List<DTEvolutionStoneComposeInfo>();
	/// <summary>
	/// True from a combine request until the inventory reload answers.
	/// </summary>
	bool _isWaitServer = false;

	public override ConsumeItemInvenBaseController.SubTabType SubTabType
	{
		get { return ConsumeItemInvenBaseController.SubTabType.EvolutonStoneConsume; }
	}

	public override void Init()
	{
		// Copied, so the tab keeps its own list.
		_recipeList = new List<DTEvolutionStoneComposeInfo>(GameDataManager.GetClass().m_listDTEvolutionStoneComposeInfo);
	}

	public override void Show()
	{
		base.Show();
		UpdateList();
	}

	void UpdateList()
	{
		if (m_draggablePanel == null)
			return;

		// Old rows are removed first; an empty recipe list leaves the panel empty.
		m_draggablePanel.RemoveAll();
		if (_recipeList.Count > 0)
			m_draggablePanel.Init(_recipeList.Count, SetRow);
	}

	int GetHaveCount(int consumeTid)
	{
		PbufAccountInven inven = MainGameManager.GetClass().NetUserInfoMine.Inven;
		PbufConsumeItem item = inven.inven_consume.Find(it => it.tid == consumeTid);
		// No stack of that tid counts as 0.
		return item != null ? item.num : 0;
	}

	bool HaveCost(DTEvolutionStoneComposeInfo recipe)
	{
		if (recipe.costValue <= 0)
			return true;

		// Only money and gold costs are checked, against the money type in costSubType; any other
		// cost category passes.
		if (recipe.m_costType == E_CATEGORY_TYPE.MONEY || recipe.m_costType == E_CATEGORY_TYPE.GOLD)
			return MainGameManager.GetClass().GetMoney((E_MONEY_TYPE)recipe.costSubType) >= recipe.costValue;

		return true;
	}

	void SetRow(UIListItem item, int index)
	{
		DTEvolutionStoneComposeInfo recipe = _recipeList[index];
		Transform row = item.Target.transform;

		// Child widgets are looked up by name, and any that is not found is skipped below.
		CItemSlot materialSlot = row.FindChildComponent<CItemSlot>("material_slot");
		CItemSlot resultSlot = row.FindChildComponent<CItemSlot>("result_slot");
		UILabel lblCount = row.FindChildComponent<UILabel>("lbl_count");
		UILabel lblPrice = row.FindChildComponent<UILabel>("lbl_price");
		CButton btnCompose = row.FindChildComponent<CButton>("btn_compose");

		int have = GetHaveCount(recipe.nMaterialTid);

		if (materialSlot != null)
			materialSlot.SetItemID(E_CATEGORY_TYPE.CONSUME_ITEM, recipe.nMaterialTid);

		if (resultSlot != null)
			resultSlot.SetItemID(E_CATEGORY_TYPE.CONSUME_ITEM, recipe.nTid);

		if (lblCount != null)
			lblCount.text = string.Format("{0}/{1}", have, recipe.nNeedMaterialCount);

		DTConsumeItemInfo material = GameDataManager.GetClass().GetDTConsumeItemInfo(recipe.nMaterialTid);
		Debug.Log(string.Format("EvolutionStoneConsumeTab: {0} {1}/{2}, {3} gold; {4} made", material != null ? material.GetItemName() : recipe.nMaterialTid.ToString(), have, recipe.nNeedMaterialCount, recipe.costValue, GetHaveCount(recipe.nTid)));

		if (lblPrice != null)
			lblPrice.text = UtilityEx.SetCountComma(recipe.costValue);

		if (btnCompose != null)
		{
			// Active only when no request is pending, the material count is reached and the cost
			// is affordable: holding 3 of 5 leaves it inactive.
			btnCompose.SetActiveButton(!_isWaitServer && have >= recipe.nNeedMaterialCount && HaveCost(recipe));
			btnCompose.m_btnFun = () => OnBtnCompose(recipe);
		}
	}

	void OnBtnCompose(DTEvolutionStoneComposeInfo recipe)
	{
		// Checked again at press time, since the row may have been drawn before the inventory or
		// money changed.
		if (_isWaitServer || GetHaveCount(recipe.nMaterialTid) < recipe.nNeedMaterialCount || !HaveCost(recipe))
			return;

		_isWaitServer = true;
		// Asks for one stone of the recipe's result tid.
		Singleton<IFunNetworkManager>.Instance.RequestComposeEvolutionItem(recipe.nTid, 1, RecvComposeEvolutionItem);
	}

	/// <summary>
	/// The reply message carries no class of its own in the protocol set, so the inventory is
	/// loaded again to pick up the combined stone.
	/// </summary>
	void RecvComposeEvolutionItem(RequestIFun reqIFun)
	{
		Singleton<IFunNetworkManager>.Instance.RequestAccountInven(RecvAccountInven);
	}

	void RecvAccountInven(RequestIFun reqIFun)
	{
		// Cleared before the reply is checked, so a null inventory still lets the buttons come
		// back on the redraw.
		_isWaitServer = false;

		ResAccountInven res = reqIFun.m_objRecv as ResAccountInven;
		if (res != null && res.inven != null)
		{
			MainGameManager.GetClass().NetUserInfoMine.Inven = res.inven;
			MainGameManager.GetClass().UpdateMoneyList(res.inven.moneys);
		}

		if (LobbySubTopBarController.GetClass() != null)
			LobbySubTopBarController.GetClass().UpdateMoney();

		UpdateList();
	}
}
