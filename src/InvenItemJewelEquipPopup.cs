/*
 * Runs a popup for socketing jewels into one equipment item's eight sockets. Show builds the
 * scrollable slot list from the item's socket map and the table's slot types, selects slot 0, and
 * refreshes the fixed row of slot objects. Selecting a slot switches the jewel-type filter to that
 * slot's type and asks the source-select control to collect again through CollectSourceItem.
 * Picking a jewel opens the right info popup, and choosing an occupied slot opens the left one
 * with its installed jewel. When either info popup calls back, Refresh reloads the item from
 * inventory and redraws everything.
 */
using System.Linq;
using UnityEngine;
using System;
using ProtoBuf;
using System.Collections.Generic;

using Fun;
using the_nine_define;
using the_nine_messages_game;
using the_nine_messages_game_item;
using the_nine_messages_result;

public class InvenItemJewelEquipPopup : MonoBehaviour
{
    #region Member
    /// <summary>
    /// Called by Hide before the popup deactivates.
    /// </summary>
    public System.Action CloseListener;

    CRadioBtnCtrl   _jewelItemCategoryTab;
    CItemSlot           _itemSlot;
    UILabel             _lblItemName;
    UILabel             _lblItemType;
    UILabel             _lblNoticeMsg;

    InvenItemSourceSelectControl _sourceSelectControl;
    UIDraggablePanel2                       _jewelSlotPanel;
    JewelItemInfoPopup                      _leftJewelInfoPopup;
    JewelItemInfoPopup                      _rightJewelInfoPopup;

    List<JewelSlotListItem>                 _jewelSlots = new List<JewelSlotListItem>();

    /// <summary>
    /// Jewel type CollectSourceItem keeps. It is set from the selected slot's type or from the tab.
    /// </summary>
    E_BOJU_TYPE _categoryFilter = E_BOJU_TYPE.E_BOJU_TYPE_HEAD;
    /// <summary>
    /// E_ITEM_GRADE_NONE disables grade filtering.
    /// </summary>
    E_ITEM_GRADE _gradeFilter = E_ITEM_GRADE.E_ITEM_GRADE_NONE;
    #endregion
    #region Data
    PbufEquipItem _targetItem;
    /// <summary>
    /// Returns an empty string until Show has set a target item.
    /// </summary>
    public string TARGET_ITEM_UID
    {
        get
        {
            if ( _targetItem != null)
                return _targetItem.uid;
            else 
                return string.Empty;
        }
    }
    /// <summary>
    /// Socket index of the selected slot, from 0 to 7. It decides which row is highlighted and
    /// which socket the info popups act on.
    /// </summary>
    int _selectIndex = 0;
    #endregion
    #region Init
    public void Init()
    {
        // Init must run before Show. It resolves children by fixed paths and builds the eight
        // fixed slot objects.
        _jewelItemCategoryTab = transform.FindChild("base/tab_jewel_type").GetComponent<CRadioBtnCtrl>();
        _jewelItemCategoryTab.m_funcSelect = OnCategoryChanged;
        _lblNoticeMsg = transform.FindChild("base/lbl_notice").GetComponent<UILabel>();

        _itemSlot = transform.FindChild("base/panel_top_info/item_slot").GetComponent<CItemSlot>();
        _lblItemName = transform.FindChild("base/panel_top_info/label_name").GetComponent<UILabel>();
        _lblItemType = transform.FindChild("base/panel_top_info/label_equip_type").GetComponent<UILabel>();

        CButton btnExit = transform.FindChild("base/btn_exit").GetComponent<CButton>();
        btnExit.m_btnFun = Hide;


        _sourceSelectControl = transform.FindChild("base/panel_source_select").GetComponent<InvenItemSourceSelectControl>();
        _sourceSelectControl.Init(null, null);
        _sourceSelectControl.CategoryType = E_CATEGORY_TYPE.E_CATEGORY_TYPE_JEWEL;
        _sourceSelectControl.Use_Disable_Filter = true;
        // The second Init call runs after CategoryType and Use_Disable_Filter are set. It installs
        // the selection and collection callbacks.
        _sourceSelectControl.Init(SelectItemListChanged, CollectSourceItem);


        _jewelSlotPanel = transform.FindChild("base/panel_jewel_slot/Panel").GetComponent<UIDraggablePanel2>();
        
        _leftJewelInfoPopup = transform.FindChild("popup/JewelItemInfoPopup_left").GetComponent<JewelItemInfoPopup>();
        _leftJewelInfoPopup.Init();
        _leftJewelInfoPopup.Hide();
        // Both info popups route their change notification to Refresh, so any socket change
        // redraws this popup.
        _leftJewelInfoPopup.RefreshItemlistAction = () => { Refresh(); };

        _rightJewelInfoPopup = transform.FindChild("popup/JewelItemInfoPopup_right").GetComponent<JewelItemInfoPopup>();
        _rightJewelInfoPopup.Init();
        _rightJewelInfoPopup.Hide();
        _rightJewelInfoPopup.RefreshItemlistAction = () => { Refresh(); };

        // Fixed slot objects jewel_slot_0 to jewel_slot_7. UpdateJewelSlotList treats their list
        // position as the socket index.
        for(int i=0; i<8; ++i)
        {
            JewelSlotListItem _item = transform.FindChildComponent<JewelSlotListItem>("base/boju_slots/jewel_slot_" + i);
            _item.Init();
            _jewelSlots.Add(_item);
        }
    }

    void OnEnable()
    {
        UIAtlasManager.Instance.LoadUIAtlasMat(E_ATLAS_TYPE.JewelManageAtlas);
        KeyListener.GetClass().AddPopupObj(this.gameObject);
    }

    void OnDisable()
    {
        if (UIAtlasManager.Instance != null)
            UIAtlasManager.Instance.UnLoadUIAtlasMat(E_ATLAS_TYPE.JewelManageAtlas);

        KeyListener.GetClass().RemovePopup(this.gameObject);
    }
    #endregion
    #region Show Hide
    public void Show(PbufEquipItem equipItem)
    {
        gameObject.SetActive(true);

        _targetItem = equipItem;
        _itemSlot.SetItemID(_targetItem, E_CATEGORY_TYPE.E_CATEGORY_TYPE_EQUIP, false);

        DTEquipItemInfo targetItemInfo = GameDataManager.GetClass().GetDTEquipItemInfo(_targetItem.tid);
        _lblItemName.text = GameDataManager.GetClass().GetText(targetItemInfo.nTidForName);
        _lblItemType.text = GameDataManager.GetClass().GetEnumText(targetItemInfo.m_equipType);

        _lblNoticeMsg.text = GameDataManager.GetClass().GetText(29856);
        _leftJewelInfoPopup.gameObject.SetActive(false);
        _rightJewelInfoPopup.gameObject.SetActive(false);


        // Must come before JewelSlotSelected(0), because selection highlights rows in the panel
        // list built here.
        InitJewelSlot();

        JewelSlotSelected(0);

        _jewelItemCategoryTab.Freeze(1f);
        UpdateJewelSlotList();

        Singleton<TutorialManager>.Instance.PlayTutorial(eMain_Tutorial_Steps.Use_Jewel);
    }

    public void Hide()
    {
        if (CloseListener != null)
            CloseListener();

        gameObject.SetActive(false);
    }
    #endregion
    #region SelectEvent
    /// <summary>
    /// The tab value is cast directly to E_BOJU_TYPE. Changing it collects the source list again
    /// and clears new-item markers for that jewel type.
    /// </summary>
    public void OnCategoryChanged(int value)
    {
        _categoryFilter = (E_BOJU_TYPE)value;
        _sourceSelectControl.CollectSourceItems(1);
        MainGameManager.GetClass().ClearNewJewelItemWithJewelType(_categoryFilter);
        LobbySubTopBarController.GetClass().CheckNewItem();
    }

    public void OnItemGradeChanged(int value)
    {
        // The value is cast directly to E_ITEM_GRADE, and the source list is collected again with
        // the new grade.
        _gradeFilter = (E_ITEM_GRADE)value;
        _sourceSelectControl.CollectSourceItems(1);
    }

    /// <summary>
    /// Selects by index without checking the slot type; Show uses it for slot 0. The tab is updated
    /// without its callback because OnCategoryChanged has already collected again.
    /// </summary>
    public void JewelSlotSelected(int index)
    {
        _selectIndex = index;
        _jewelSlotPanel.mList.ForEach(listItem =>
        {
            JewelSlotListItem slot = listItem.Target.GetComponent<JewelSlotListItem>();
            slot.SetSelect(slot.Index == _selectIndex);
        });

        DTEquipItemInfo equipITemInfo = GameDataManager.GetClass().GetDTEquipItemInfo(_targetItem.tid);
        E_BOJU_TYPE type = equipITemInfo.GetJewelSlotType(_selectIndex);
        OnCategoryChanged((int)type);
        _jewelItemCategoryTab.SetSelectWithOutCallback((int)type);

        Singleton<TutorialManager>.Instance.PlayTutorial(eMain_Tutorial_Steps.Use_Jewel);
    }

    public void JewelSlotSelected(JewelSlotListItem slotItem)
    {
        // Slots whose table type is NONE cannot be selected and leave the current selection
        // unchanged.
        DTEquipItemInfo equipITemInfo = GameDataManager.GetClass().GetDTEquipItemInfo(_targetItem.tid);
        E_BOJU_TYPE type = equipITemInfo.GetJewelSlotType(slotItem.Index);
        if (type == E_BOJU_TYPE.E_BOJU_TYPE_NONE)
            return;


        _selectIndex = slotItem.Index;
        _jewelSlotPanel.mList.ForEach(listItem =>
        {
            JewelSlotListItem slot = listItem.Target.GetComponent<JewelSlotListItem>();
            slot.SetSelect(slot.Index == _selectIndex);
        });

        // An empty socket just switches the filter. An occupied one also shows its jewel in the
        // left popup and hides the right one.
        if (string.IsNullOrEmpty(slotItem.UID))
        {
            _rightJewelInfoPopup.Hide();
            OnCategoryChanged((int)type);
            _jewelItemCategoryTab.SetSelectWithOutCallback((int)type);
        }
        else
        {
            OnCategoryChanged((int)type);
            _jewelItemCategoryTab.SetSelectWithOutCallback((int)type);

            PbufAccountInven account = MainGameManager.GetClass().NetUserInfoMine.Inven;
            PbufJewelItem jewelItem = account.GetJewelItem(slotItem.UID);
            _rightJewelInfoPopup.Hide();
            // Passes false here, while a jewel picked from the source list opens the right popup
            // with true.
            _leftJewelInfoPopup.ShowFromJewelEquip(jewelItem, _selectIndex, _targetItem.uid, false);
        }

        _jewelItemCategoryTab.Freeze(1f);
    }

    void UpdateJewelSlotControl()
    {
        // Socket entries are keyed by slot index. A slot with no entry is shown empty.
        _jewelSlotPanel.mList.ForEach(listItem =>
        {
            JewelSlotListItem slot = listItem.Target.GetComponent<JewelSlotListItem>();
            MapEquipJewelEntry entry = _targetItem.map_jewel_socket.Find(socket => socket.key == slot.Index);
            if (entry != null)
                slot.SetItem(entry.value);
            else
                slot.SetItem(string.Empty);
        });
    }

    void SelectItemListChanged(List<object> selectItemList)
    {
        // Only the first selected object is shown, so the list must hold at least one item.
        PbufJewelItem selectItem = selectItemList[0] as PbufJewelItem;

        _leftJewelInfoPopup.Hide();
        _rightJewelInfoPopup.ShowFromJewelEquip(selectItem, _selectIndex, _targetItem.uid, true);

        if (selectItemList.Count == 1)
        {
            Singleton<TutorialManager>.Instance.PlayTutorial(eMain_Tutorial_Steps.Use_Jewel);
        }
    }

    List<object> CollectSourceItem()
    {
        // Keeps only jewels that are known to the table, not socketed (empty equip_uid), of the
        // current type, and of the current grade unless the filter is NONE.
        List<object> bojuList = new List<object>();

        PbufAccountInven inven = MainGameManager.GetClass().NetUserInfoMine.Inven;
        foreach( PbufJewelItem itemInfo in inven.inven_jewel)
        {
            var DTItemInfo = GameDataManager.GetClass().GetDTJewelInfo(itemInfo.tid);
            if (DTItemInfo == null)
                continue;

            if (string.IsNullOrEmpty(itemInfo.equip_uid) == false)
                continue;

            if (DTItemInfo.m_jewelType != _categoryFilter)
                continue;

            if (_gradeFilter != E_ITEM_GRADE.E_ITEM_GRADE_NONE && _gradeFilter != DTItemInfo.m_jewelGrade)
                continue;

            bojuList.Add(itemInfo);
        }

        // Sorts by descending grade: a lower grade in a returns 1, so higher grades come first.
        // List.Sort is unstable, so equal grades keep no guaranteed order.
        bojuList.Sort((a, b) =>
        {
            PbufJewelItem items1 = (PbufJewelItem)a;
            DTJewelInfo DTItemInfo1 = GameDataManager.GetClass().GetDTJewelInfo(items1.tid);

            PbufJewelItem items2 = (PbufJewelItem)b;
            DTJewelInfo DTItemInfo2 = GameDataManager.GetClass().GetDTJewelInfo(items2.tid);

            if (DTItemInfo1.m_jewelGrade < DTItemInfo2.m_jewelGrade)
                return 1;
            if (DTItemInfo1.m_jewelGrade > DTItemInfo2.m_jewelGrade)
                return -1;

            return 0;
        });

        return bojuList;
    }
    #endregion
    #region Func
    void InitJewelSlot()
    {
        DTEquipItemInfo dtEquipImteInfo = GameDataManager.GetClass().GetDTEquipItemInfo(_targetItem.tid);

        // Rebuilds eight rows. Each row gets its index, selection action, installed jewel and slot
        // type, and is highlighted if it matches _selectIndex.
        _jewelSlotPanel.RemoveAll();
        _jewelSlotPanel.Init(8, (item, index) =>
        {
            JewelSlotListItem slot = item.Target.GetComponent<JewelSlotListItem>();
            slot.Init();
            slot.Index = index;
            slot.SlotSelectAction = JewelSlotSelected;

            MapEquipJewelEntry entry = _targetItem.map_jewel_socket.Find(socket => socket.key == index);
            if (entry != null)
                slot.SetItem(entry.value);
            else
                slot.SetItem(string.Empty);

            slot.SetJewelType(dtEquipImteInfo.GetJewelSlotType(index), false);
            slot.SetSelect(slot.Index == _selectIndex);
        }, true);
    }

    private void Refresh()
    {
        PbufAccountInven inven = MainGameManager.GetClass().NetUserInfoMine.Inven;
        // Looks the item up again by uid so that its socket map reflects the change an info popup
        // just made.
        _targetItem = inven.FindEquipItemFromAllItemList(_targetItem.uid);

        UpdateJewelSlotControl();
        _sourceSelectControl.CollectSourceItems(1);

        UpdateJewelSlotList();

        // 장비쪽 능력치에 반영
        InvenBaseController.GetClass().m_equipCtrl.SetAllItemInfo();
    }

    private void UpdateJewelSlotList()
    {
        // Updates the fixed slot objects the same way as the panel rows, skipping null entries.
        // The jewel type is applied here with true, where InitJewelSlot passes false.
        DTEquipItemInfo dtEquipImteInfo = GameDataManager.GetClass().GetDTEquipItemInfo(_targetItem.tid);
        for (int index = 0; index < _jewelSlots.Count; index++ )
        {
            JewelSlotListItem _slot = _jewelSlots[index];
            if (_slot != null )
            {
                E_BOJU_TYPE jewelType = dtEquipImteInfo.GetJewelSlotType(index);
                _slot.SetJewelType(jewelType, true);

                MapEquipJewelEntry entry = _targetItem.map_jewel_socket.Find(socket => socket.key == index);
                if (entry != null)
                    _slot.SetItem(entry.value);
                else
                    _slot.SetItem(string.Empty);
            }
        }
    }

    #endregion
}
