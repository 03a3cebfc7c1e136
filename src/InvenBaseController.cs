using UnityEngine;
using System.Collections.Generic;
using the_nine_define;
using the_nine_messages_game;
using the_nine_messages_game_item;

/// <summary>
/// Lobby inventory screen: the equipped slots with the character's stats, the equipment list, the
/// character view, and the item popups opened from them (info, level-up, grade-up, compose, jewel
/// sockets, set and the result popup). One instance is reachable through GetClass while it is alive.
/// </summary>
public class InvenBaseController : LobbyUIControllerBase
{
	static InvenBaseController s_instance = null;

	public CharViewController m_charView;
	public EquipSlotController m_equipCtrl;
	public CInvenItemController m_invenItemController;

	/// <summary>Background of the grade-up direction.</summary>
	public Texture promotion_BG;

	public ItemInfoPopup m_itemInfoPopup;
	public InvenCharInfoPopup m_invenCharInfoPopup;
	public InvenItemGradeupPopup m_gradeupPopup;
	public InvenItemLevelupPopup m_levelupPopup;
	public InvenItemComposePopup m_composePopup;
	public InvenItemJewelEquipPopup m_jewelEquipPopup;
	public ItemReinforceResultPopup m_resultPopup;
	public GameObject m_setItemInfoPopup;
	public AutoEquipConfirm m_autoEquipConfirm;
	public EquipItemBatchSellPopup m_batchSellPopup;

	public CButton m_btnAutoEquip;
	public CButton m_btnBatchSell;

	/// <summary>Backgrounds behind the reinforce directions: [0] grade-up, [1] compose.</summary>
	public GameObject[] m_sequenceBG;

	public override E_LOBBY_UI_SUB_TYPE UI_TYPE
	{
		get { return E_LOBBY_UI_SUB_TYPE.INVEN; }
	}

	public static InvenBaseController GetClass()
	{
		return s_instance;
	}

	protected override void OnAwake()
	{
		base.OnAwake();
		s_instance = this;
	}

	void OnDestroy()
	{
		if (s_instance == this)
			s_instance = null;
	}

	/// <summary>
	/// Wires the item popups to the inventory: each popup that changes an item refreshes the list
	/// and the equipped slots when it closes.
	/// </summary>
	public override void Init()
	{
		s_instance = this;

		if (m_itemInfoPopup != null)
		{
			m_itemInfoPopup.m_funcEquipWithInvenItemInfo = OnEquipChanged;
			m_itemInfoPopup.m_funcUnEquipWithInvenItemInfo = OnEquipChanged;
			m_itemInfoPopup.m_funcShowItemLevelupPopup = ShowLevelupPopup;
			m_itemInfoPopup.m_funcShowGradeupPopup = ShowGradeupPopup;
			m_itemInfoPopup.m_funcShowItemComposePopup = ShowComposePopup;
			m_itemInfoPopup.m_funcJewelEquipPopup = ShowJewelEquipPopup;
			m_itemInfoPopup.m_funShowSetItemPopup = ShowSetItemInfoPopup;
			m_itemInfoPopup.m_funcRefreshItemList = Refresh;
			m_itemInfoPopup.gameObject.SetActive(false);
		}

		if (m_gradeupPopup != null)
		{
			m_gradeupPopup.Init(ShowGradeupResult, Refresh);
			m_gradeupPopup.gameObject.SetActive(false);
		}

		if (m_levelupPopup != null)
		{
			m_levelupPopup.Init(ShowLevelupResult, Refresh);
			m_levelupPopup.gameObject.SetActive(false);
		}

		if (m_composePopup != null)
		{
			m_composePopup.Init(ShowComposeResult, Refresh);
			m_composePopup.gameObject.SetActive(false);
		}

		if (m_jewelEquipPopup != null)
		{
			m_jewelEquipPopup.Init();
			m_jewelEquipPopup.CloseListener = Refresh;
			m_jewelEquipPopup.gameObject.SetActive(false);
		}

		if (m_resultPopup != null)
		{
			m_resultPopup.Init(Refresh);
			m_resultPopup.gameObject.SetActive(false);
		}

		if (m_invenCharInfoPopup != null)
			m_invenCharInfoPopup.gameObject.SetActive(false);

		if (m_autoEquipConfirm != null)
		{
			m_autoEquipConfirm.Init();
			m_autoEquipConfirm.gameObject.SetActive(false);
		}

		if (m_batchSellPopup != null)
		{
			m_batchSellPopup.Init();
			m_batchSellPopup.Hide();
		}

		if (m_btnAutoEquip != null)
			m_btnAutoEquip.m_btnFun = ShowAutoEquipConfirm;

		if (m_btnBatchSell != null && m_batchSellPopup != null)
			m_btnBatchSell.m_btnFun = m_batchSellPopup.Show;

		CloseSetItemInfoPopup();
		SetSequenceBG(-1);
	}

	public override void Show()
	{
		base.Show();

		if (m_equipCtrl != null)
			m_equipCtrl.SetAllItemInfo();

		if (m_invenItemController != null)
			m_invenItemController.ResetData();

		if (m_charView != null)
		{
			m_charView.gameObject.SetActive(true);
			m_charView.RunEquipItemsForNormal();
		}
	}

	/// <summary>
	/// Leaving the screen closes its popups.
	/// </summary>
	public override void Hide()
	{
		base.Hide();

		if (m_itemInfoPopup != null)
			m_itemInfoPopup.gameObject.SetActive(false);

		if (m_invenCharInfoPopup != null)
			m_invenCharInfoPopup.gameObject.SetActive(false);

		CloseSetItemInfoPopup();
		SetSequenceBG(-1);
	}

	/// <summary>
	/// Redraws the equipped slots and stats and collects the equipment list again, after an item
	/// was equipped, sold, reinforced or granted.
	/// </summary>
	public void Refresh()
	{
		if (m_equipCtrl != null)
			m_equipCtrl.SetAllItemInfo();

		if (m_invenItemController != null)
		{
			m_invenItemController.Refresh();
			m_invenItemController.UpdateNewMark();
		}

		LogInven();
	}

	/// <summary>
	/// Logs the equipment held (the character's worn pieces marked) and the gold.
	/// </summary>
	void LogInven()
	{
		PbufAccountInven inven = MainGameManager.GetClass().NetUserInfoMine.Inven;
		PbufCharacter charInfo = MainGameManager.GetClass().GetSelectedCharacter();
		List<string> items = new List<string>();
		foreach (PbufEquipItem item in inven.inven_equip)
			items.Add(GameDataManager.GetClass().GetDTEquipItemInfo(item.tid).GetItemName() + " +" + item.level + (item.equipped == charInfo.char_id ? " (worn)" : string.Empty));

		Debug.Log(string.Format("Inven: {0}; {1} gold", string.Join(", ", items.ToArray()), MainGameManager.GetClass().GetMoney(E_MONEY_TYPE.GOLD).SetCountComma()));
	}

	public void ShowInvenCharInfoPopup()
	{
		if (m_invenCharInfoPopup == null)
			return;

		m_invenCharInfoPopup.gameObject.SetActive(true);
		m_invenCharInfoPopup.InitData();
	}

	/// <summary>
	/// Opens the info popup for an item of the list. Opening it clears the item's new mark.
	/// </summary>
	public void ShowItemInfoPopupForInven(PbufEquipItem item)
	{
		if (item == null)
			return;

		MainGameManager.GetClass().RemoveNewEquipItem(item.uid);
		ShowItemInfoPopup(item);

		if (m_invenItemController != null)
			m_invenItemController.UpdateNewMark();
	}

	/// <summary>
	/// Opens the info popup for an item in an equipped slot.
	/// </summary>
	public void ShowItemInfoPopupForEquip(PbufEquipItem item)
	{
		if (item == null)
			return;

		ShowItemInfoPopup(item);
	}

	void ShowItemInfoPopup(PbufEquipItem item)
	{
		if (m_itemInfoPopup == null)
			return;

		m_itemInfoPopup.gameObject.SetActive(true);
		m_itemInfoPopup.SetInvenItemInfo(item);
		Debug.Log(string.Format("ItemInfoPopup: {0} +{1}{2}", m_itemInfoPopup.m_labelName.text, item.level, item.isEquipItem() ? " (worn)" : string.Empty));
	}

	public void CloseSetItemInfoPopup()
	{
		if (m_setItemInfoPopup != null)
			m_setItemInfoPopup.SetActive(false);
	}

	/// <summary>
	/// Shows the item's set: its name, a row per piece of the table (those in setItems, the worn
	/// ones, marked green) and the bonus of the full set.
	/// </summary>
	void ShowSetItemInfoPopup(PbufEquipItem item, List<PbufEquipItem> setItems)
	{
		if (m_setItemInfoPopup == null)
			return;

		m_setItemInfoPopup.SetActive(true);
		Transform popup = m_setItemInfoPopup.transform;
		DTSetItemInfo setInfo = GameDataManager.GetClass().GetDTSetItemInfo(GameDataManager.GetClass().GetDTEquipItemInfo(item.tid).nSetItemTableTid);
		popup.FindChildComponent<UILabel>("lbl_set_name").text = setInfo.GetName() + " " + GameDataManager.GetClass().GetText(900000);
		popup.FindChildComponent<UILabel>("lbl_bonus").text = string.Format("+{0}%", setInfo.nSetMaxEquipBonus);

		List<DTEquipItemInfo> pieces = GameDataManager.GetClass().GetDTEquipItemInfoListBySet(setInfo.nTid);
		UILabel[] rows = popup.FindChild("pieces").GetComponentsInChildren<UILabel>(true);
		for (int i = 0; i < rows.Length; ++i)
		{
			if (i < pieces.Count)
				rows[i].text = (setItems.Exists(setItem => setItem.tid == pieces[i].nTid) ? "[76fe41]" : "[808080]") + pieces[i].GetItemName();
			else
				rows[i].text = string.Empty;
		}
	}

	/// <summary>
	/// Shows the background of the given direction; -1 hides them all.
	/// </summary>
	public void SetSequenceBG(int index)
	{
		if (m_sequenceBG == null)
			return;

		for (int i = 0; i < m_sequenceBG.Length; ++i)
		{
			if (m_sequenceBG[i] != null)
				m_sequenceBG[i].SetActive(i == index);
		}
	}

	/// <summary>
	/// Offers, for each equipment type, the unworn item of the character's class with the highest
	/// combat power when it beats the one worn; the power after is the character's with them worn.
	/// </summary>
	void ShowAutoEquipConfirm()
	{
		NetUserInfo userInfo = MainGameManager.GetClass().NetUserInfoMine;
		PbufCharacter charInfo = MainGameManager.GetClass().GetSelectedCharacter();
		PbufAccountInven inven = userInfo.Inven;
		uint beforePower = charInfo.GetCombatPower(userInfo);
		PbufCharacter afterInfo = UtilityEx.DeepCopy(charInfo) as PbufCharacter;
		NetUserInfo afterUser = new NetUserInfo { Inven = UtilityEx.DeepCopy(inven) as PbufAccountInven };
		List<string> listUid = new List<string>();

		foreach (E_EQUIP_TYPE equipType in new[] { E_EQUIP_TYPE.WEAPON, E_EQUIP_TYPE.ARMOR, E_EQUIP_TYPE.HELMET, E_EQUIP_TYPE.GLOVE, E_EQUIP_TYPE.NECKLACE, E_EQUIP_TYPE.BOOTS, E_EQUIP_TYPE.WING })
		{
			PbufEquipItem worn = inven.GetEquipItem(charInfo.class_type, equipType, charInfo);
			int bestPower = worn != null ? worn.GetEquipItemCombatPower(inven) : 0;
			PbufEquipItem best = null;

			foreach (PbufEquipItem item in inven.inven_equip)
			{
				DTEquipItemInfo info = GameDataManager.GetClass().GetDTEquipItemInfo(item.tid);
				if (info == null || info.m_equipType != equipType || item.isEquipItem())
					continue;
				if (info.m_classType != charInfo.class_type && info.m_classType != E_CHAR_JOB_TYPE.COMMON)
					continue;

				int power = item.GetEquipItemCombatPower(inven);
				if (power > bestPower)
				{
					bestPower = power;
					best = item;
				}
			}

			if (best != null)
			{
				listUid.Add(best.uid);
				// Worn in the copies: the slot, and the flags that the set bonuses count.
				afterInfo.SetEquipItem(equipType, best.uid);
				afterUser.Inven.FindEquipItemFromAllItemList(best.uid).equipped = charInfo.char_id;
				if (worn != null)
					afterUser.Inven.FindEquipItemFromAllItemList(worn.uid).equipped = 0;
			}
		}

		if (listUid.Count == 0 || m_autoEquipConfirm == null)
			return;

		m_autoEquipConfirm.Show(beforePower, afterInfo.GetCombatPower(afterUser), listUid);
	}

	void OnEquipChanged(object item)
	{
		Refresh();

		if (m_charView != null)
			m_charView.RunEquipItemsForNormal();
	}

	void ShowGradeupPopup(PbufEquipItem item)
	{
		if (m_itemInfoPopup != null)
			m_itemInfoPopup.gameObject.SetActive(false);

		if (m_gradeupPopup != null)
			m_gradeupPopup.Show(item);
	}

	void ShowLevelupPopup(PbufEquipItem item)
	{
		if (m_itemInfoPopup != null)
			m_itemInfoPopup.gameObject.SetActive(false);

		if (m_levelupPopup != null)
			m_levelupPopup.Show(item);
	}

	void ShowComposePopup(PbufEquipItem item)
	{
		if (m_itemInfoPopup != null)
			m_itemInfoPopup.gameObject.SetActive(false);

		if (m_composePopup != null)
			m_composePopup.Show(item);
	}

	void ShowJewelEquipPopup(PbufEquipItem item)
	{
		if (m_itemInfoPopup != null)
			m_itemInfoPopup.gameObject.SetActive(false);

		if (m_jewelEquipPopup != null)
			m_jewelEquipPopup.Show(item);
	}

	void ShowGradeupResult(PbufEquipItem item)
	{
		SetSequenceBG(0);

		if (m_resultPopup != null)
			m_resultPopup.ShowGradeupResult(item);
	}

	void ShowLevelupResult(PbufEquipItem item, int prevLevel, int currentLevel)
	{
		if (m_resultPopup != null)
			m_resultPopup.ShowLevelupResult(item, prevLevel, currentLevel);
	}

	void ShowComposeResult(PbufEquipItem item)
	{
		SetSequenceBG(1);

		if (m_resultPopup != null)
			m_resultPopup.ShowComposeResult(item);
	}
}
