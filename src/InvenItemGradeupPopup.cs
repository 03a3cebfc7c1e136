/*
 * Runs a popup that promotes one equipment item by spending a required consume item and gold. Show
 * stores the target item, freezes the inventory tab, fills the info and cost panels, and
 * subscribes to money updates. Hide reverses those steps and calls the close listener. The
 * grade-up button checks the costs again, disables itself and sends the upgrade request. On
 * success the reply is applied to the inventory and stored, and the effect sequencer plays. When
 * playback finishes, FinishDirection hands the upgraded item to the result callback and hides the
 * popup.
 */
using UnityEngine;
using System;
using ProtoBuf;
using WellFired;
using Fun;
using the_nine_define;
using the_nine_messages_game;
using the_nine_messages_game_item;
using the_nine_messages_result;


public class InvenItemGradeupPopup : MonoBehaviour
{
    #region Member
    /// <summary>
    /// Effect sequence whose PlaybackFinished event ends the upgrade flow through FinishDirection.
    /// Init detaches it from this transform.
    /// </summary>
    public WellFired.USSequencer gradeUpDirection;
    /// <summary>
    /// Sound sequence that is stopped and played alongside the effect. It has no finish handler of
    /// its own.
    /// </summary>
    public WellFired.USSequencer gradeUpDirection_Sound;
	
    CButton _btnGradeUp;
    UILabel _lblPrice;
    UILabel _lblPriceTypeText;

    CItemSlot _itemSlot;
    UILabel _lblItemName;
    UILabel _lblEquipType;
    UILabel _lblItemLevel;
    ItemExpCtrl _itemExpCtrl;
    UILabel _lblExpValue;

    CItemSlot _consumeItem;
    UILabel _lblConsumeItemName;
    UILabel _lblNeedConsumeItemCount;
    UILabel _lblHaveConsumeItemCount;
    UILabel _lblHaveConsumeItemTitle;
    UISprite _sprNotEnoughLine;
    CButton _btnBuyConsumeItem;

    CItemSlot _directionItemSlot;
    UITexture _proMotionBG;
    System.Action _closeListener;

	/// <summary>
	/// Receives the upgraded item once the effect finishes. FinishDirection calls it directly, so
	/// Init must supply it before any upgrade can complete.
	/// </summary>
	System.Action<PbufEquipItem> _showResultAction;

    public bool IsVisible
    {
        get { return _isVisible; }
    }

    private bool _isVisible = false;
    /// <summary>
    /// Set in RequestItemGradeup before the request goes out. RecvEquipItemGradeup reads it to
    /// decide whether to equip the upgraded item.
    /// </summary>
    private bool isEquip = false;
    #endregion
	
    #region Data
    /// <summary>
    /// Last successful upgrade reply. FinishDirection reads its upgrade_item, so it is stored
    /// before the sequencer is played.
    /// </summary>
    private ResUpgradeEquipItem _resUpgradeEquipItem;
    /// <summary>
    /// Item passed to Show. Every table lookup here uses its tid, and its uid is what the upgrade
    /// request sends.
    /// </summary>
    private PbufEquipItem _targetItemInfo;
    #endregion

    #region Init
	/// <summary>
	/// 初始化装备升阶界面
	/// </summary>
    public void Init(System.Action<PbufEquipItem> showResultAction, System.Action closeListener)
    {
        // Init must run once before Show. It resolves child widgets by fixed hierarchy paths and
        // wires the exit, grade-up and buy buttons.
        _showResultAction = showResultAction;
        _closeListener = closeListener;
		
        CButton exitButton = transform.FindChild("btn_exit").GetComponent<CButton>();
        exitButton.m_btnFun = new DeleFuncBtn(CloseButtonPressed);
		
        _btnGradeUp = transform.FindChild("btn_Gradeup").GetComponent<CButton>();
        _btnGradeUp.m_btnFun = new DeleFuncBtn(GradeUpButtonPressed);
        // Starts disabled. Only UpdateNeedConsumeItemProperty enables it, once both material and
        // gold are sufficient.
        _btnGradeUp.SetActiveButton(false);

        _lblPrice = transform.FindChild("Label_price").GetComponent<UILabel>();
        _lblPrice.text = string.Empty;

		// 上面的信息panel
        _itemSlot = transform.FindChild("inven_slot_item_Panel").GetComponent<CItemSlot>();
        _lblItemName = transform.FindChild("Panel_top_info/label_name").GetComponent<UILabel>();
        _lblEquipType = transform.FindChild("Panel_top_info/label_equip_type").GetComponent<UILabel>();
        _lblItemLevel = transform.FindChild("Panel_top_info/label_Lv").GetComponent<UILabel>();
        _itemExpCtrl = transform.FindChild("Panel_top_info/Spr_lv_back/Spr_lv_bar").GetComponent<ItemExpCtrl>();
        _lblExpValue = transform.FindChild("Panel_top_info/Spr_lv_back/label_exp").GetComponent<UILabel>();

        _consumeItem = transform.FindChild("Panel_consume_item_info/consume_item_slot").GetComponent<CItemSlot>();
        _lblPriceTypeText = transform.FindChild("Label_price_text").GetComponent<UILabel>();
        _lblConsumeItemName = transform.FindChild("Panel_consume_item_info/label_consume_item_name").GetComponent<UILabel>();
        _lblNeedConsumeItemCount = transform.FindChild("Panel_consume_item_info/label_need_count").GetComponent<UILabel>();
        _lblHaveConsumeItemCount = transform.FindChild("Panel_consume_item_info/label_have_count").GetComponent<UILabel>();
        _lblHaveConsumeItemTitle = transform.FindChild("Panel_consume_item_info/label_have").GetComponent<UILabel>();
        _btnBuyConsumeItem = transform.FindChild("Panel_consume_item_info/btn_consume_item_buy").GetComponent<CButton>();
        _btnBuyConsumeItem.m_btnFun = new DeleFuncBtn(BuyGradeUpConsumeItemPressed);

        _directionItemSlot = transform.FindChild("panel_direction/direction_item_slot").GetComponent<CItemSlot>();
        _proMotionBG = transform.Find("panel_direction/bg_texture").GetComponent<UITexture>();

        if (gradeUpDirection != null)
        {
            // C# events keep every handler added, so calling Init twice would run FinishDirection
            // twice per playback.
            gradeUpDirection.PlaybackFinished += (WellFired.USSequencer sequencer) =>
            {
                FinishDirection();
            };

            // With no parent the sequencer is a root object. Deactivating this popup's GameObject
            // in Hide therefore does not deactivate it.
            gradeUpDirection.transform.SetParent(null);
        }

        if (gradeUpDirection_Sound != null)
            gradeUpDirection_Sound.transform.SetParent(null);
    }
    #endregion
	
    #region MonoBehaviour
    /// <summary>
    /// Loads the three atlas materials the upgrade effects use and registers the popup with
    /// KeyListener. OnDisable undoes both.
    /// </summary>
    void OnEnable()
    {
        UIAtlasManager.Instance.LoadUIAtlasMat(E_ATLAS_TYPE.ItemGradeupEffectAtlas);
        UIAtlasManager.Instance.LoadUIAtlasMat(E_ATLAS_TYPE.ItemGradeupSequenceAtlas);
        UIAtlasManager.Instance.LoadUIAtlasMat(E_ATLAS_TYPE.ComposeSequenceAtlas);

        KeyListener.GetClass().AddPopupObj(this.gameObject);
    }
	
    void OnDisable()
    {
        // OnDisable can also run during teardown, so the atlas manager instance is checked before
        // unloading.
        if (UIAtlasManager.Instance != null)
        {
            UIAtlasManager.Instance.UnLoadUIAtlasMat(E_ATLAS_TYPE.ItemGradeupEffectAtlas);
            UIAtlasManager.Instance.UnLoadUIAtlasMat(E_ATLAS_TYPE.ItemGradeupSequenceAtlas);
            UIAtlasManager.Instance.UnLoadUIAtlasMat(E_ATLAS_TYPE.ComposeSequenceAtlas);
        }

        KeyListener.GetClass().RemovePopup(this.gameObject);
    }
    #endregion

    #region Show Hide
    /// <summary>
    /// 显示装备升阶界面
    /// </summary>
    /// <param name="itemInfo">自身装备信息</param>
    public void Show(PbufEquipItem itemInfo)
    {
        _isVisible = true;
        gameObject.SetActive(true);

        // Must be set before UpdateBaseAbility and UpdateNeedConsumeItemProperty, which both read
        // it.
        _targetItemInfo = itemInfo;
		
        _itemSlot.SetItemID(itemInfo, E_CATEGORY_TYPE.E_CATEGORY_TYPE_EQUIP, false);
		
        // The inventory tab stays frozen while this popup is open, and Hide melts it again. Each
        // Show needs a matching Hide.
        InvenBaseController.GetClass().m_invenItemController.FreezeTab();
        _lblPriceTypeText.text = GameDataManager.GetClass().GetText(29331);
        _proMotionBG.mainTexture = InvenBaseController.GetClass().promotion_BG;
		
        UpdateBaseAbility();
        UpdateNeedConsumeItemProperty();
        // Keeps the price colour and button state current while gold changes. Showing twice
        // without Hide would subscribe MoneyUpdated twice.
        MainGameManager.GetClass().UpdateMoneyEvent += MoneyUpdated;
    }
	
    /// <summary>
    /// 隐藏装备升阶界面
    /// </summary>
    public void Hide()
    {
		
        // The close listener runs before the popup deactivates and before the tab is melted.
        if (_closeListener != null)
            _closeListener();
		
		
        _isVisible = false;
        gameObject.SetActive(false);
        _proMotionBG.mainTexture = null;
		
        InvenBaseController.GetClass().m_invenItemController.MeltTab();
        MainGameManager.GetClass().UpdateMoneyEvent -= MoneyUpdated;
    }
	
    private void CloseButtonPressed()
    {
        Hide();
    }
    #endregion


    #region SelectEvent
	/// <summary>
	/// 点击按扭，升阶
	/// </summary>
    private void GradeUpButtonPressed()
    {
        // Material and gold are checked again at press time, because they can change between the
        // last panel refresh and the press.
        if (CheckGradeUpCondition() == false)
            return;  //不满足条件则不能升阶

        // Disabling first prevents a second press from sending a duplicate request. Only
        // UpdateNeedConsumeItemProperty turns it back on.
        _btnGradeUp.SetActiveButton(false);
        RequestItemGradeup();
    }
    #endregion
    #region SelectEvent - Item Info
	/// <summary>
	/// 点击 材料栏 ，跳转到商店
	/// </summary>
    private void BuyGradeUpConsumeItemPressed()
    {
        // Opens the shop on its etc tab. The material panel is refreshed only when the callback
        // reports a purchase.
        SystemCommonPopupManager.Instance.ShowItemBuyPopup(E_SHOP_TAB.E_SHOP_TAB_ETC, (bool bBuyItem) =>
        {
            if (bBuyItem)
                UpdateNeedConsumeItemProperty();
        });
    }
    #endregion

    #region UI 更新
	/// <summary>
	/// 更新装备 基本属性信息
	/// </summary>
    private void UpdateBaseAbility()
    {
        var targetInfo = GameDataManager.GetClass().GetDTEquipItemInfo(_targetItemInfo.tid);
        int maxLevel = targetInfo.nMaxLv;
        var nextLevelInfo = GameDataManager.GetClass().GetEquipItemLevelInfo(targetInfo.m_grade, Mathf.Clamp(_targetItemInfo.level + 1, _targetItemInfo.level + 1, maxLevel));
        int maxExp = nextLevelInfo.nExpNeed;
        int currentExp = _targetItemInfo.exp;

        var currentLevelInfo = GameDataManager.GetClass().GetEquipItemLevelInfo(targetInfo.m_grade, _targetItemInfo.level);
        maxExp -= currentLevelInfo.nExpNeed;
        currentExp -= currentLevelInfo.nExpNeed;

        if (currentExp < 0)
            currentExp = 0;

        // The level label reads current over table maximum, for example 3/10 for level 3 with
        // nMaxLv 10.
        _lblItemName.text = GameDataManager.GetClass().GetText(targetInfo.nTidForName);
        _lblItemLevel.text = string.Format("{0}/{1}", _targetItemInfo.level, maxLevel);
        _itemExpCtrl.SetMaxLevel(maxLevel);
        _itemExpCtrl.SetExp(maxLevel, false);
        _lblExpValue.text = "MAX";
        _lblEquipType.text = GameDataManager.GetClass().GetEnumText(targetInfo.m_equipType);
    }
	/// <summary>
	/// 更新升阶需要的消耗品信息
	/// </summary>
	private void UpdateNeedConsumeItemProperty()
    {
        // Compares the table's material tid, required count and gold cost against the live
        // inventory and gold. The results drive the labels, colours and both buttons.
        PbufAccountInven inven = MainGameManager.GetClass().NetUserInfoMine.Inven;
        var itemInfo = GameDataManager.GetClass().GetDTEquipItemInfo(_targetItemInfo.tid);
        var consumeItemInfo = GameDataManager.GetClass().GetDTConsumeItemInfo(itemInfo.nPromotionUpGradeNeedConsumeItemTid);

        _lblConsumeItemName.text = GameDataManager.GetClass().GetText(consumeItemInfo.nTidForName);
        _consumeItem.SetItemID(E_CATEGORY_TYPE.E_CATEGORY_TYPE_CONSUME, itemInfo.nPromotionUpGradeNeedConsumeItemTid);

        int needConsumeItemCount = itemInfo.nPromotionUpGradeNeedConsumeItemCount;
        int haveConsumeItemCount = inven.GetConsumeItemCount(itemInfo.nPromotionUpGradeNeedConsumeItemTid);
        int totalMoney = MainGameManager.GetClass().GetMoney(E_MONEY_TYPE.E_MONEY_TYPE_GOLD);

        // Both checks use >=, so holding exactly the required count passes. For example, needing 5
        // and holding 3 fails, even when there is enough gold.
        bool bHaveConsumeItemCount = haveConsumeItemCount >= needConsumeItemCount;
        bool bHaveMoney = totalMoney >= itemInfo.nPromotionUpGradeCost;

        _lblNeedConsumeItemCount.text = needConsumeItemCount.ToString();

        // The price is shown in every case; only its colour signals whether gold is short.
        if (bHaveMoney)
            _lblPrice.color = Color.white;
        else
            _lblPrice.color = Color.red;

        if (bHaveConsumeItemCount)
        {
            // The bracketed prefix is an NGUI colour tag that colours the held count. The shortage
            // branch uses a different tag and title text.
            _lblHaveConsumeItemCount.text = string.Format("[76fe41]{0}", haveConsumeItemCount);
            _lblHaveConsumeItemTitle.text = string.Format(GameDataManager.GetClass().GetStaticText(30000777));
            _lblPrice.text = itemInfo.nPromotionUpGradeCost.SetCountComma().ToString();
        }
        else
        {
            _lblHaveConsumeItemCount.text = string.Format("[ff7a46]{0}", haveConsumeItemCount);
            _lblHaveConsumeItemTitle.text = string.Format(GameDataManager.GetClass().GetStaticText(30000918));
            _lblPrice.text = itemInfo.nPromotionUpGradeCost.SetCountComma().ToString();
        }

        // For example, material enough but gold short gives a disabled grade-up button and a
        // hidden buy button.
        _btnGradeUp.SetActiveButton(bHaveConsumeItemCount && bHaveMoney);
        _btnBuyConsumeItem.gameObject.SetActive(!bHaveConsumeItemCount);
    }
	
    #endregion

    #region Service Control
    /// <summary>
    /// 请求 装备升阶 基本数据
    /// </summary>
    private void RequestItemGradeup()
    {
        var currentCharacterInfo = MainGameManager.GetClass().GetSelectedCharacter();
        var currentDtinfo = GameDataManager.GetClass().GetDTEquipItemInfo(_targetItemInfo.tid);

        // The upgraded item is re-equipped only if it is currently equipped and its class matches
        // the selected character's class. A table class of ANY counts as a match.
        bool isMatchWithClass = currentDtinfo.m_classType == currentCharacterInfo.class_type;
        if (currentDtinfo.m_classType == E_CHAR_JOB_TYPE.E_CHAR_JOB_TYPE_ANY)
            isMatchWithClass = true;

        isEquip = _targetItemInfo.isEquipItem() && isMatchWithClass;


        // The reply arrives in RecvEquipItemGradeup, which reads isEquip as computed just above.
        Singleton<IFunNetworkManager>.Instance.RequestUpgradeEquipItem(_targetItemInfo.uid, RecvEquipItemGradeup);
    }

    private void EquipGradeUpItem(string EquipItemUid)
    {
        // The reply is handled in RecvEquipItem.
        Singleton<IFunNetworkManager>.Instance.RequestEquipItem(EquipItemUid, RecvEquipItem);
    }

    #endregion

    #region Direction
    private void FinishDirection()
    {
        // Stop is called on the effect sequencer that raised this, and on the sound sequencer
        // when one is configured.
        gradeUpDirection.Stop();
        if (gradeUpDirection_Sound != null)
            gradeUpDirection_Sound.Stop();
        // Uses the upgrade_item stored by RecvEquipItemGradeup. Hide then runs the close listener
        // and deactivates the popup.
        _showResultAction(_resUpgradeEquipItem.upgrade_item);
        Hide();
    }
    #endregion

    #region Command Receive
    /// <summary>
    /// 响应 装备升阶
    /// </summary>
    public void RecvEquipItemGradeup(RequestIFun reqIFun)
    {
        // With no reply body nothing is updated and no effect plays.
        if (reqIFun.m_objRecv == null)
            return;

        ResUpgradeEquipItem rs = reqIFun.m_objRecv as ResUpgradeEquipItem;
        FunDebug.Log("Received an echo message: {0}", rs.result);

        if (rs.result == E_PROTO_RESULT.E_PROTO_RESULT_SUCCESS)
        {
            MainGameManager.GetClass().RemoveNewEquipItem(rs.equip_item_uid);


            // Applies the changed jewel list, adds the upgraded item, then removes the consumed
            // item by its old uid. The upgrade reply carries the old and new items as separate
            // entries.
            PbufAccountInven inven = MainGameManager.GetClass().NetUserInfoMine.Inven;
            inven.AcquireJewelItemList(rs.change_jewel_items, false, false);
            inven.AcquireEquipItem(rs.upgrade_item, false, true);
            inven.RemoveEquipItem(rs.equip_item_uid);

            // Applies the material's new count. If that count reaches zero, the tid's new-item
            // marker is cleared too.
            inven.AcquireConsumeItem(rs.evolution_item);

            if (rs.evolution_item.num == 0)
                MainGameManager.GetClass().RemoveNewConsumeTid(rs.evolution_item.tid);


            MainGameManager.GetClass().UpdateMoney(rs.money);
            LobbySubTopBarController.GetClass().UpdateMoney();
            // The effect slot shows the item data held before the upgrade.
            _directionItemSlot.SetItemID(_targetItemInfo, E_CATEGORY_TYPE.E_CATEGORY_TYPE_EQUIP, false);

            _resUpgradeEquipItem = rs;

            if (gradeUpDirection != null)
            {
                KeyListener.GetClass().isPlaySequence = true;
                gradeUpDirection.Stop();
                gradeUpDirection.Play();
            }
            if (gradeUpDirection_Sound != null)
            {
                gradeUpDirection_Sound.Stop();
                gradeUpDirection_Sound.Play();
            }

            MainGameManager.GetClass().GetQuestManager().UpdateCharacterAbilityValue();

            // Uses the upgraded item's uid, because the old uid was removed from the inventory
            // above.
            if (isEquip)
            {
                EquipGradeUpItem(rs.upgrade_item.uid);
            }

            MainGameManager.GetClass().GetQuestManager().GradeupEquipItem(rs.upgrade_item.tid);
        }
        else
        {
            // On any non-success result, an OK popup shows the result code, and confirming it
            // quits the application.
            OKPopup msgPopup = SystemCommonPopupManager.Instance.GetPopup<OKPopup>();
            if (msgPopup != null)
            {
                msgPopup.Show((bool b) => { Application.Quit(); },
                              GameDataManager.GetClass().GetStaticText(30000921), rs.result.ToString(), string.Empty);
            }
        }
    }
	
	/// <summary>
	/// 装备  其它装备 返回包
	/// </summary>
	private void RecvEquipItem(RequestIFun reqIFun)
    {
        if (reqIFun.m_objRecv == null)
            return;
        
        ResEquipItem rs = reqIFun.m_objRecv as ResEquipItem;
        FunDebug.Log("Received an echo message: {0}", rs.result);
        
        if (rs.result == E_PROTO_RESULT.E_PROTO_RESULT_SUCCESS)
        {
            // For each returned entry, updates the inventory copy and then sets or clears the
            // character's slot for that entry's equip type. An entry that is not equipped leaves
            // its slot empty.
            PbufCharacter character = MainGameManager.GetClass().GetSelectedCharacter();
            PbufAccountInven inven = MainGameManager.GetClass().NetUserInfoMine.Inven;
            for (int i = 0; i < rs.equip_item.Count; ++i)
            {
                inven.UpdateEquip(rs.equip_item[i]);
                var itemInfo = GameDataManager.GetClass().GetDTEquipItemInfo(rs.equip_item[i].tid);
                if (rs.equip_item[i].isEquipItem())
                {
                    character.SetEquipItem(itemInfo.m_equipType, rs.equip_item[i].uid);
                }
                else
                {
                    character.SetEquipItem(itemInfo.m_equipType, string.Empty);

                }
            }

            // Recalculates character ability values for quests after the slot changes.
            MainGameManager.GetClass().GetQuestManager().UpdateCharacterAbilityValue();
        }
    }
    #endregion

    #region Delegate
    /// <summary>
    /// Subscribed in Show and removed in Hide, so the cost panel refreshes on every money change
    /// while the popup is open.
    /// </summary>
    private void MoneyUpdated()
    {
        UpdateNeedConsumeItemProperty();
    }
	#endregion

    /// <summary>
    /// 检查是否满足升阶条件
    /// </summary>
    private bool CheckGradeUpCondition()
    {
        // Repeats the comparisons from UpdateNeedConsumeItemProperty against live data. For
        // example, a cost of 1000 with exactly 1000 gold passes because >= is used.
        PbufAccountInven inven = MainGameManager.GetClass().NetUserInfoMine.Inven;
        var itemInfo = GameDataManager.GetClass().GetDTEquipItemInfo(_targetItemInfo.tid);

        int needConsumeItemCount = itemInfo.nPromotionUpGradeNeedConsumeItemCount;
        int haveConsumeItemCount = inven.GetConsumeItemCount(itemInfo.nPromotionUpGradeNeedConsumeItemTid);
        int totalMoney = MainGameManager.GetClass().GetMoney(E_MONEY_TYPE.E_MONEY_TYPE_GOLD);

        bool bHaveConsumeItemCount = haveConsumeItemCount >= needConsumeItemCount;
        bool bHaveMoney = totalMoney >= itemInfo.nPromotionUpGradeCost;

        if (bHaveConsumeItemCount && bHaveMoney)
            return true;

        return false;
    }
}
