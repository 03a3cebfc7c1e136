using Fun;
using System;
using System.Collections.Generic;
using the_nine_define;
using the_nine_messages_game;
using the_nine_messages_game_item;
using the_nine_messages_result;
using UnityEngine;

/// <summary>
/// Popup that levels an equipment item up with other equipment as materials: each material gives
/// the exp and costs the gold of its grade and level (DTEquipItemLevelInfo). Init must run before
/// Show, because every UI reference is resolved there.
/// </summary>
public class InvenItemLevelupPopup : MonoBehaviour
{
    CItemSlot _itemSlot;
    CButton _btnLevelup;
    UILabel _lblPrice;
    UILabel _lblItemName;
    UILabel _lblItemLevel;
    UILabel _lblAddExp;
    UILabel _lblNextLevel;

    InvenItemSourceSelectControl _sourceSelectControl;

    Action<PbufEquipItem, int, int> _showResultAction;
    Action _closeListener;

    PbufEquipItem _targetItemInfo;
    readonly List<PbufEquipItem> _materialItems = new List<PbufEquipItem>();

    public void Init(Action<PbufEquipItem, int, int> showResultAction, Action closeListener)
    {
        _showResultAction = showResultAction;
        _closeListener = closeListener;

        _itemSlot = transform.FindChild("inven_slot_item_Panel").GetComponent<CItemSlot>();

        _btnLevelup = transform.FindChild("btn_levelup").GetComponent<CButton>();
        _btnLevelup.m_btnFun = LevelupButtonPressed;

        CButton btCancel = transform.FindChild("btn_exit").GetComponent<CButton>();
        btCancel.m_btnFun = Hide;

        _lblPrice = transform.FindChild("Label_price").GetComponent<UILabel>();
        _lblItemName = transform.FindChild("Panel_top_info/label_name").GetComponent<UILabel>();
        _lblItemLevel = transform.FindChild("Panel_top_info/label_Lv").GetComponent<UILabel>();
        _lblAddExp = transform.FindChild("Panel_levelup_info/label_add_exp").GetComponent<UILabel>();
        _lblNextLevel = transform.FindChild("Panel_levelup_info/label_next_level").GetComponent<UILabel>();

        // Each tap reports the tapped item alone; the popup keeps the picked materials and marks
        // them.
        _sourceSelectControl = transform.FindChild("LevelupSourceSelectControl").GetComponent<InvenItemSourceSelectControl>();
        _sourceSelectControl.Init(SelectItemListChanged, CollectSourceItem);
        _sourceSelectControl.SelectItemCheckFunc = item => _materialItems.Contains(item as PbufEquipItem);
    }

    void OnEnable()
    {
        KeyListener.GetClass().AddPopupObj(gameObject);
    }

    void OnDisable()
    {
        KeyListener.GetClass().RemovePopup(gameObject);
    }

    public void Show(PbufEquipItem itemInfo)
    {
        gameObject.SetActive(true);

        _targetItemInfo = itemInfo;
        _materialItems.Clear();

        _itemSlot.SetItemID(_targetItemInfo, E_CATEGORY_TYPE.EQUIP_ITEM, false);
        _sourceSelectControl.CollectSourceItems(1);

        UpdateLevelupInfo();

        // Show subscribes and Hide unsubscribes, as in the grade-up and compose popups.
        MainGameManager.GetClass().UpdateMoneyEvent += UpdateLevelupInfo;
    }

    public void Hide()
    {
        _targetItemInfo = null;
        gameObject.SetActive(false);

        if (_closeListener != null)
            _closeListener();

        MainGameManager.GetClass().UpdateMoneyEvent -= UpdateLevelupInfo;
    }

    /// <summary>A tapped material is picked, or put back when it was picked.</summary>
    void SelectItemListChanged(List<object> selectItemList)
    {
        PbufEquipItem item = selectItemList[0] as PbufEquipItem;

        if (_materialItems.Remove(item) == false)
            _materialItems.Add(item);

        UpdateLevelupInfo();
    }

    /// <summary>
    /// Shows the exp the picked materials add, the level the item would reach with it (not past
    /// its max level) and their gold; the button is offered once a material is picked.
    /// </summary>
    void UpdateLevelupInfo()
    {
        DTEquipItemInfo equipItemInfo = GameDataManager.GetClass().GetDTEquipItemInfo(_targetItemInfo.tid);

        int addExp = 0;
        int cost = 0;
        foreach (PbufEquipItem material in _materialItems)
        {
            DTEquipItemLevelInfo levelInfo = GameDataManager.GetClass().GetEquipItemLevelInfo(GameDataManager.GetClass().GetDTEquipItemInfo(material.tid).m_grade, material.level);
            addExp += levelInfo.nExpSacrifice;
            cost += levelInfo.nCostSacrifice;
        }

        int nextLevel = _targetItemInfo.level;
        DTEquipItemLevelInfo nextLevelInfo;
        while (nextLevel < equipItemInfo.nMaxLv
            && (nextLevelInfo = GameDataManager.GetClass().GetEquipItemLevelInfo(equipItemInfo.m_grade, nextLevel + 1)) != null
            && nextLevelInfo.nExpNeed <= _targetItemInfo.exp + addExp)
        {
            ++nextLevel;
        }

        _lblItemName.text = GameDataManager.GetClass().GetText(equipItemInfo.nTidForName);
        _lblItemLevel.text = string.Format("{0}/{1}", _targetItemInfo.level, equipItemInfo.nMaxLv);
        _lblAddExp.text = string.Format("+{0}", addExp);
        _lblNextLevel.text = string.Format(GameDataManager.GetClass().GetText(29025), nextLevel);

        _lblPrice.text = UtilityEx.SetCountComma(cost);
        _lblPrice.color = MainGameManager.GetClass().GetMoney(E_MONEY_TYPE.GOLD) >= cost ? Color.white : Color.red;

        _btnLevelup.SetActiveButton(_materialItems.Count > 0);
    }

    void LevelupButtonPressed()
    {
        if (_materialItems.Count == 0)
            return;

        // Disabled until the reply, so repeated taps send no second request.
        _btnLevelup.SetActiveButton(false);

        List<string> materialUids = _materialItems.ConvertAll(item => item.uid);
        Singleton<IFunNetworkManager>.Instance.RequestReinforceEquipItem(_targetItemInfo.uid, materialUids, RecvReinforceEquipItem);
    }

    void RecvReinforceEquipItem(RequestIFun reqIFun)
    {
        if (reqIFun.m_objRecv == null)
            return;

        ResReinforceEquipItem rs = reqIFun.m_objRecv as ResReinforceEquipItem;
        FunDebug.Log("Received an echo message: {0}", rs.result);

        // A refusal has had its message from the common result check; nothing was taken.
        if (rs.result != E_PROTO_RESULT.SUCCESS)
        {
            UpdateLevelupInfo();
            return;
        }

        int prevLevel = _targetItemInfo.level;

        PbufAccountInven inven = MainGameManager.GetClass().NetUserInfoMine.Inven;
        inven.AcquireJewelItemList(rs.change_jewel_items, false, false);
        inven.AcquireEquipItem(rs.reinforce_item, false, false);
        foreach (string uid in rs.material_item_uid)
        {
            MainGameManager.GetClass().RemoveNewEquipItem(uid);
            inven.RemoveEquipItem(uid);
        }

        MainGameManager.GetClass().UpdateMoney(rs.money);
        LobbySubTopBarController.GetClass().UpdateMoney();
        MainGameManager.GetClass().GetQuestManager().UpdateCharacterAbilityValue();

        _showResultAction(rs.reinforce_item, prevLevel, rs.reinforce_item.level);
        Hide();
    }

    /// <summary>The materials: equipment that is not the item itself and not worn.</summary>
    List<object> CollectSourceItem()
    {
        PbufAccountInven accountInven = MainGameManager.GetClass().NetUserInfoMine.Inven;

        return accountInven.inven_equip.FindAll(item => item.uid != _targetItemInfo.uid && !item.isEquipItem()).ConvertAll(item => (object)item);
    }
}
