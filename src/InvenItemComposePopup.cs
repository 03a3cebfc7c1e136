/*
 * Runs a popup in which the player fuses a chosen equipment item (the target) with one other owned
 * item (the source) for a gold cost. Init wires the child widgets and callbacks once. Show fills
 * in the target and asks the selection control for candidates, which CollectSourceItem supplies.
 * Picking a source in SelectItemListChanged enables the compose button when gold is enough, and
 * pressing it sends both uids to the server. On success RecvEquipCompose updates the inventory,
 * money and quests and plays the direction sequence if one is assigned; its end runs
 * FinishDirection, which hands over the composed item and hides the popup.
 */
using Fun;
using System;
using System.Collections.Generic;
using the_nine_define;
using the_nine_messages_game;
using the_nine_messages_game_item;
using the_nine_messages_result;
using UnityEngine;
using WellFired;

public class InvenItemComposePopup : MonoBehaviour
{
    public bool IsVisible
    {
        get
        {
            return _isVisible;
        }
    }

    CItemSlot _itemSlot;

    CButton _btnCompose;

    UILabel _lblPrice;

    UILabel _lblPriceTypeText;

    UILabel _lblItemName;

    UILabel _lblEquipType;

    UILabel _lblItemLevel;

    ItemExpCtrl _itemExpCtrl;

    UILabel _lblExpValue;

    /// <summary>
    /// The target and source slots in the compose info panel; _itemSlot at the top also shows the
    /// target.
    /// </summary>
    CItemSlot _targetItemSlot;

    CItemSlot _sourceItemSlot;

    /// <summary>
    /// Slots inside the direction animation, filled with the target and source only when a compose
    /// succeeds and a sequence is assigned.
    /// </summary>
    CItemSlot _directionTargetItemSlot;
    CItemSlot _directionSourceItemSlot;

    /// <summary>
    /// Optional sequences set in the inspector; Init detaches them from this transform, and each
    /// use in this class checks them for null.
    /// </summary>
    public USSequencer composeDirection;
    public USSequencer composeDirection_Sound;

    public UITexture bg_texture;

    InvenItemSourceSelectControl _composeSourceSelectControl;

    YesNoPopup _comfirmPopup;

    /// <summary>
    /// FinishDirection invokes this directly, so it must be non-null whenever composeDirection is
    /// assigned.
    /// </summary>
    Action<PbufEquipItem> _showResultAction;
    Action _closeListener;

    bool _isVisible;

    /// <summary>
    /// True only while the selection list holds at least one item; CheckEnableCompose combines it
    /// with the gold check.
    /// </summary>
    bool _isEnoughEquipItem;

    /// <summary>
    /// Kept from the last successful reply so that FinishDirection, which runs later when the
    /// sequence ends, can read the composed item.
    /// </summary>
    ResComposeEquipItem _resComposeEquipItem;

    /// <summary>
    /// The target is the item being composed into and the source is the item consumed; Hide clears
    /// both.
    /// </summary>
    public PbufEquipItem _targetItemInfo;
    public PbufEquipItem _sourceItemInfo;

    /// <summary>
    /// Must run before Show. Each child is found by path, so a renamed child makes FindChild return
    /// null and the following GetComponent call throw.
    /// </summary>
    public void Init(Action<PbufEquipItem> showResultAction, Action closeListener)
    {
        _showResultAction = showResultAction;
        _closeListener = closeListener;

        _itemSlot = transform.FindChild("inven_slot_item_Panel").GetComponent<CItemSlot>();

        _btnCompose = transform.FindChild("btn_compose").GetComponent<CButton>();
        _btnCompose.m_btnFun = ComposeButtonPressed;

        _lblPrice = transform.FindChild("Label_price").GetComponent<UILabel>();

        _lblPriceTypeText = transform.FindChild("Label_price_text").GetComponent<UILabel>();

        _lblItemName = transform.FindChild("Panel_top_info/label_name").GetComponent<UILabel>();

        _lblEquipType = transform.FindChild("Panel_top_info/label_equip_type").GetComponent<UILabel>();

        _lblItemLevel = transform.FindChild("Panel_top_info/label_Lv").GetComponent<UILabel>();

        _itemExpCtrl = transform.FindChild("Panel_top_info/Spr_lv_back/Spr_lv_bar").GetComponent<ItemExpCtrl>();

        _lblExpValue = transform.FindChild("Panel_top_info/Spr_lv_back/label_exp").GetComponent<UILabel>();

        _composeSourceSelectControl = transform.FindChild("ComposeSourceSelectControl").GetComponent<InvenItemSourceSelectControl>();
        // The control receives SelectItemListChanged as its selection callback and
        // CollectSourceItem as the provider of candidate items.
        _composeSourceSelectControl.Init(SelectItemListChanged, CollectSourceItem);
        _composeSourceSelectControl.ItemCheckMode = true;

        _targetItemSlot = transform.FindChild("Panel_compose_info/compose_target_item").GetComponent<CItemSlot>();

        _sourceItemSlot = transform.FindChild("Panel_compose_info/compose_source_item").GetComponent<CItemSlot>();

        _directionTargetItemSlot = transform.FindChild("panel_direction/item_slots/direction_item_slot_left").GetComponent<CItemSlot>();
        _directionSourceItemSlot = transform.FindChild("panel_direction/item_slots/direction_item_slot_right").GetComponent<CItemSlot>();

        _comfirmPopup = transform.FindChild("panel_yesno_popup").GetComponent<YesNoPopup>();
        _comfirmPopup.Init();

        _comfirmPopup.Hided(false);

        CButton btCancel = transform.FindChild("btn_exit").GetComponent<CButton>();
        btCancel.m_btnFun = CloseButtonPressed;

        bg_texture = transform.FindChild("panel_direction/bg_texture").GetComponent<UITexture>();

        // The finish handler is added here; calling Init twice would add it twice and run
        // FinishDirection twice for each playback.
        if (composeDirection != null)
            composeDirection.PlaybackFinished += delegate(USSequencer sequencer)
            {
                FinishDirection();
            };

        if (composeDirection != null)
        {
            // Making the sequence a root object keeps it active when Hide deactivates this popup's
            // GameObject.
            composeDirection.transform.SetParent(null);
        }

        if (composeDirection_Sound != null)
        {
            composeDirection_Sound.transform.SetParent(null);
        }
    }

    /// <summary>
    /// Runs on every activation: it loads the background and compose atlases and registers with
    /// KeyListener, and OnDisable reverses each step.
    /// </summary>
    void OnEnable()
    {
        bg_texture.mainTexture = Resources.Load("Textures/UIBG/3") as Texture;

        UIAtlasManager.Instance.LoadUIAtlasMat(E_ATLAS_TYPE.ComposeSequenceAtlas, false);
        UIAtlasManager.Instance.LoadUIAtlasMat(E_ATLAS_TYPE.ItemComposeAtlas, false);

        KeyListener.GetClass().AddPopupObj(gameObject);
    }

    void OnDisable()
    {
        // Guards against the atlas manager being null, for example when it is destroyed before
        // this popup.
        if (UIAtlasManager.Instance != null)
        {
            UIAtlasManager.Instance.UnLoadUIAtlasMat(E_ATLAS_TYPE.ComposeSequenceAtlas);
            UIAtlasManager.Instance.UnLoadUIAtlasMat(E_ATLAS_TYPE.ItemComposeAtlas);
        }

        // Unloads the texture loaded in OnEnable and drops the reference, so the next OnEnable
        // loads it again.
        Resources.UnloadAsset(bg_texture.mainTexture);
        bg_texture.mainTexture = null;

        KeyListener.GetClass().RemovePopup(gameObject);
    }

    /// <summary>
    /// SetActive(true) triggers OnEnable before the slots are filled. The source slot is cleared
    /// and the button disabled until a source is picked.
    /// </summary>
    public void Show(PbufEquipItem itemInfo)
    {
        _isVisible = true;
        gameObject.SetActive(true);

        _targetItemInfo = itemInfo;

        _itemSlot.SetItemID(_targetItemInfo, E_CATEGORY_TYPE.CATEGORY_EQUIP_ITEM, false);

        _targetItemSlot.SetItemID(_targetItemInfo, E_CATEGORY_TYPE.CATEGORY_EQUIP_ITEM, false);

        _sourceItemSlot.SetItemID(null, E_CATEGORY_TYPE.CATEGORY_EQUIP_ITEM, false);

        _composeSourceSelectControl.CollectSourceItems((int)E_EQUIPITEM_TYPE.WEAPON);

        UpdateBaseAbility();

        _btnCompose.SetActiveButton(false);

        _lblPriceTypeText.text = GameDataManager.GetClass().GetText(29330);

        // Added on each Show and removed in Hide, so Show and Hide must alternate to keep a single
        // subscription.
        MainGameManager.GetClass().UpdateMoneyEvent += MoneyUpdated;
    }

    /// <summary>
    /// Both items are cleared before the close listener runs, so the listener sees no selection.
    /// </summary>
    public void Hide()
    {
        _isVisible = false;
        _targetItemInfo = null;
        _sourceItemInfo = null;

        gameObject.SetActive(false);

        if (_closeListener != null)
            _closeListener();

        MainGameManager.GetClass().UpdateMoneyEvent -= MoneyUpdated;
    }

    /// <summary>
    /// Only the first entry is used as the source, however many are selected.
    /// </summary>
    public void SelectItemListChanged(List<object> selectItemList)
    {
        if (selectItemList.Count > 0)
        {
            _sourceItemInfo = selectItemList[0] as PbufEquipItem;
            _sourceItemSlot.SetItemID(_sourceItemInfo, E_CATEGORY_TYPE.CATEGORY_EQUIP_ITEM, false);

            _isEnoughEquipItem = true;
            CheckEnableCompose();
        }
        else
        {
            _isEnoughEquipItem = false;
            _sourceItemInfo = null;
            _sourceItemSlot.SetItemID(null, E_CATEGORY_TYPE.CATEGORY_EQUIP_ITEM, false);

            _btnCompose.SetActiveButton(false);
        }
    }

    /// <summary>
    /// The cost is read from the compose table by the target's grade. Example: with costValue 5000
    /// and 4999 gold, the price turns red and the button stays off; with 5000 gold and a source
    /// selected, it turns on.
    /// </summary>
    void CheckEnableCompose()
    {
        DTEquipItemInfo equipItemInfo = GameDataManager.GetClass().GetDTEquipItemInfo(_targetItemInfo.tid);

        DTItemComposeInfo composeInfo = GameDataManager.GetClass()
            .GetDtItemComponseInfo(E_CATEGORY_TYPE.CATEGORY_EQUIP_ITEM, equipItemInfo.m_grade);

        int myMoney = MainGameManager.GetClass().GetMoney(E_MONEY_TYPE.GOLD);

        if (myMoney >= composeInfo.costValue)
        {
            _lblPrice.color = Color.white;
        }
        else
        {
            _lblPrice.color = Color.red;
        }

        _lblPrice.text = UtilityEx.SetCountComma(composeInfo.costValue);

        _btnCompose.SetActiveButton(myMoney >= composeInfo.costValue && _isEnoughEquipItem);
    }

    /// <summary>
    /// Handles the server reply to RequestItemCompose. A null payload is ignored, which leaves the
    /// button disabled from the press.
    /// </summary>
    public void RecvEquipCompose(RequestIFun reqIFun)
    {
        if (reqIFun.m_objRecv == null)
            return;

        ResComposeEquipItem resComposeEquipItem = reqIFun.m_objRecv as ResComposeEquipItem;

        FunDebug.Log("Received an echo message: {0}", resComposeEquipItem.result);
        if (resComposeEquipItem.result == E_PROTO_RESULT.SUCCESS)
        {
            _resComposeEquipItem = resComposeEquipItem;

            PbufAccountInven accountInven = MainGameManager.GetClass().NetUserInfoMine.Inven;
            // Applies the server result locally: changed jewels are added, the composed item is
            // acquired, and each consumed uid is removed from new-item tracking and from the
            // inventory.
            accountInven.AcquireJewelItemList(resComposeEquipItem.change_jewel_items, false, false);

            accountInven.AcquireEquipItem(resComposeEquipItem.compose_item, true, true);

            foreach (
                string uid in
                    resComposeEquipItem.equip_item_uid)
            {
                MainGameManager.GetClass().RemoveNewEquipItem(uid);

                accountInven.RemoveEquipItem(uid);
            }

            MainGameManager.GetClass().UpdateMoney(resComposeEquipItem.money);
            LobbySubTopBarController.GetClass().UpdateMoney();

            QuestManager questManager = MainGameManager.GetClass().GetQuestManager();

            questManager.ComposeEquipItem(resComposeEquipItem.compose_item.tid);

            // With no direction sequence, FinishDirection never runs, so the result callback is
            // not invoked and the popup stays open.
            if (composeDirection != null)
            {
                _directionTargetItemSlot.SetItemID(_targetItemInfo, E_CATEGORY_TYPE.CATEGORY_EQUIP_ITEM, false);
                _directionSourceItemSlot.SetItemID(_sourceItemInfo, E_CATEGORY_TYPE.CATEGORY_EQUIP_ITEM, false);

                KeyListener.GetClass().isPlaySequence = true;
                // Calling Stop and then Play restarts the sequence.
                composeDirection.Stop();
                composeDirection.Play();
            }

            if (composeDirection_Sound != null)
            {
                composeDirection_Sound.Stop();
                composeDirection_Sound.Play();
            }

            MainGameManager.GetClass().GetQuestManager().UpdateCharacterAbilityValue();
        }
        else
        {
            // Any result other than success shows the result code and quits the application when
            // the popup is answered.
            OKPopup popup = SystemCommonPopupManager.Instance.GetPopup<OKPopup>(null);
            if (popup != null)
                popup.Show((bool b) => { Application.Quit(); }, GameDataManager.GetClass().GetText(29004), resComposeEquipItem.result.ToString(), string.Empty);
        }
    }

    /// <summary>
    /// The button is disabled first to block repeat presses while the request is pending. Matching
    /// equip types send the request at once. Differing types, which the grade-only filter in
    /// CollectSourceItem allows, ask for confirmation first, and declining turns the button back
    /// on.
    /// </summary>
    void ComposeButtonPressed()
    {
        if (_sourceItemInfo == null || _targetItemInfo == null)
            return;

        _btnCompose.SetActiveButton(false);

        DTEquipItemInfo sourceEquip = GameDataManager.GetClass().GetDTEquipItemInfo(_sourceItemInfo.tid);
        DTEquipItemInfo targetEquip = GameDataManager.GetClass().GetDTEquipItemInfo(_targetItemInfo.tid);

        var isSameEquipType = sourceEquip.m_equipType == targetEquip.m_equipType;
        if (isSameEquipType)
        {
            RequestItemCompose();
        }
        else
        {
            // If no YesNoPopup is available, nothing is sent and the button stays disabled.
            YesNoPopup popup = SystemCommonPopupManager.Instance.GetPopup<YesNoPopup>(null);
            if (popup != null)
                popup.Show((b) =>
                {
                    if (b)
                    {
                        RequestItemCompose();
                    }
                    else
                    {
                        _btnCompose.SetActiveButton(true);
                    }
                }, GameDataManager.GetClass().GetText(29004),
                GameDataManager.GetClass().GetText(29862), string.Empty);
        }
    }

    void CloseButtonPressed()
    {
        Hide();
    }

    /// <summary>
    /// Runs from the PlaybackFinished event added in Init.
    /// </summary>
    private void FinishDirection()
    {
        // composeDirection_Sound is checked for null here, like the guarded Play calls in
        // RecvEquipCompose.
        composeDirection.Stop();
        if (composeDirection_Sound != null)
            composeDirection_Sound.Stop();

        _showResultAction(_resComposeEquipItem.compose_item);

        Hide();
    }

    /// <summary>
    /// The bar shows progress from the current level's exp threshold to the next level's. Example:
    /// level 3 needs 100, level 4 needs 250, and the item has 175 exp. Then maxExp is 150 and
    /// presentExp is 75, so the ratio is 0.5 and SetExp receives 3.5.
    /// </summary>
    void UpdateBaseAbility()
    {
        DTEquipItemInfo equipItemInfo = GameDataManager.GetClass().GetDTEquipItemInfo(_targetItemInfo.tid);

        int maxLevel = equipItemInfo.nMaxLv;

        // The lower bound equals the value, so only the upper bound applies: at level 10 with a
        // maximum of 10, it gives 10 instead of 11. The two thresholds then match, maxExp becomes
        // 0 and the ratio is forced to 1.0.
        int clampLevel = Mathf.Clamp(_targetItemInfo.level + 1, _targetItemInfo.level + 1, maxLevel);

        var nextTargetLv = GameDataManager.GetClass().GetEquipItemLevelInfo(equipItemInfo.m_grade, clampLevel);

        int maxExp = nextTargetLv.nExpNeed;

        int presentExp = _targetItemInfo.exp;
        float expPercent = 0f;

        DTEquipItemLevelInfo equipItemLevel
            = GameDataManager.GetClass().GetEquipItemLevelInfo(equipItemInfo.m_grade, _targetItemInfo.level);

        maxExp -= equipItemLevel.nExpNeed;
        presentExp -= equipItemLevel.nExpNeed;
        // Exp below the current level's threshold counts as 0 instead of giving a negative ratio.
        if (presentExp < 0)
            presentExp = 0;
        expPercent = maxExp == 0 ? 1.0f : (float)presentExp / (float)maxExp;

        _lblItemName.text = GameDataManager.GetClass().GetText(equipItemInfo.nTidForName);
        _lblItemLevel.text = string.Format("{0}/{1}", _targetItemInfo.level, maxLevel);
        _itemExpCtrl.SetMaxLevel(maxLevel);
        _itemExpCtrl.SetExp(expPercent + _targetItemInfo.level, false);
        // The exp label reads MAX whatever the ratio is.
        _lblExpValue.text = "MAX";
        _lblEquipType.text = GameDataManager.GetClass().GetEnumText(equipItemInfo.m_equipType);

        // Ends with the cost check, so a money update refreshes both the bar and the button state.
        CheckEnableCompose();
    }

    void RequestItemCompose()
    {
        // The source uid goes first and the target uid second in the request list.
        Singleton<IFunNetworkManager>.Instance.RequestComposeEquipItem(new List<string>() { _sourceItemInfo.uid, _targetItemInfo.uid }, RecvEquipCompose);
    }

    /// <summary>
    /// Candidates are inventory items that are not the target (compared by reference), are not
    /// equipped, have a table entry, match the target's grade, and for which
    /// EquipItemIsMaxLevel(level, nMaxLv) returns true. Equip type is not compared here.
    /// </summary>
    List<object> CollectSourceItem()
    {
        List<object> sourceItemList = new List<object>();

        PbufAccountInven accountInven = MainGameManager.GetClass().NetUserInfoMine.Inven;

        var targetEquipInfo = GameDataManager.GetClass().GetDTEquipItemInfo(_targetItemInfo.tid);

        foreach (PbufEquipItem itemInfo in accountInven.inven_equip)
        {
            bool itemCheck = false;

            if (itemInfo != _targetItemInfo && !itemInfo.isEquipItem())
            {
                DTEquipItemInfo equipItemInfo = GameDataManager.GetClass().GetDTEquipItemInfo(itemInfo.tid);
                if (equipItemInfo != null)
                {
                    bool isSameEquipType = true;
                    isSameEquipType = targetEquipInfo.m_grade == equipItemInfo.m_grade;
                    bool isNoneMaxLevel = GameDataManager.GetClass().EquipItemIsMaxLevel(itemInfo.level, equipItemInfo.nMaxLv);
                    if (isSameEquipType && isNoneMaxLevel)
                    {
                        itemCheck = true;
                    }
                }
            }

            if (itemCheck)
            {
                sourceItemList.Add(itemInfo);
            }
        }

        return sourceItemList;
    }

    /// <summary>
    /// Each money change reruns the whole refresh, including the cost check.
    /// </summary>
    void MoneyUpdated()
    {
        UpdateBaseAbility();
    }
}
