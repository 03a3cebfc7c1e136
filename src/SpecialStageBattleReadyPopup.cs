/*
 * A pre-battle popup that prepares entry either to a quest's event stage or to an open field
 * group. Each Show method sets a PlayerPrefs key prefix, fills the labels and shows only its own
 * enter button, then SetStageItemIcon restores the saved battle-item picks that current gold and
 * crystal can still pay for. Tapping an icon recomputes _totalGold and _totalCrystal, saves the
 * picks, rebuilds MainGameManager's stage item list, and CheckStageItemCanBuy recolors the price
 * labels. Entering sends a buy request for the checked items and starts the stage or open-field
 * entry without waiting for RecvBuyShopItems, then sets _lockBtn so the close and enter handlers
 * return early.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using the_nine_define;
using the_nine_messages_game;
using the_nine_messages_result;
using Fun;

// 이벤트 몬스터 잡기 출격 준비 팝업

public class SpecialStageBattleReadyPopup : SystemCommonPopupBase
{
    #region Init

    /// <summary>
    /// Must run before either Show method, since they use these cached widgets and icons.
    /// </summary>
    public override void Init()
    {
        _btnEnterEventStage = transform.FindChildComponent<CButton>("btn_enter_event_stage");
        _btnEnterEventStage.m_btnFun = OnBtnEnterEventStage;

        _btnEnterOpenfield = transform.FindChildComponent<CButton>("btn_enter_openfield");
        _btnEnterOpenfield.m_btnFun = OnBtnEnterOpenField;

        _btnClose = transform.FindChildComponent<CButton>("btn_close");
        _btnClose.m_btnFun = OnBtnClose;

        _lblTitle = transform.FindChildComponent<UILabel>("lbl_title");
        _lblDescOpenField = transform.FindChildComponent<UILabel>("lbl_desc_openField");
        _lblDescQuest = transform.FindChildComponent<UILabel>("lbl_desc_quest");
        _lblBtnText = transform.FindChildComponent<UILabel>("btn_enter_openfield/lbl_title");
        _lblTicketCount = transform.FindChildComponent<UILabel>("btn_enter_openfield/lbl_ticket_count");

        for (int i = 0; i < _stageItemIcons.Length; ++i)
        {
            // Slot paths are 1-based, so i = 0 finds "stage_item_icons/icon_1".
            _stageItemIcons[i] = transform.FindChildComponent<StageItemIcon>(string.Format("stage_item_icons/icon_{0}", i + 1));
            _stageItemIcons[i].Init();
            _stageItemIcons[i].SelectAction = StageItemIconPressed;
        }

    }

    #endregion

    #region Win event stage

    // 이벤트 스테이지 출격준비
    public void ShowForQuest(int questTid)
    {
        Show();

        m_nBattleItemCount = 0;
        // With this prefix, shop tid 101 is saved under "EventStage_101", so picks made here are
        // kept apart from the open-field picks ("OpenField_101").
        _contentTypeString = "EventStage_";

        _questTid = questTid;

        DTQuestInfo questInfo = GameDataManager.GetClass().GetDTQuestInfo(_questTid);

        _lblTitle.text = questInfo.GetTitle();
        // Builds the line as text 29961, then " : ", then the quest target.
        _lblDescQuest.text = string.Format("{0}{1}{2}", GameDataManager.GetClass().GetText(29961), " : ", questInfo.GetTarget());

        _lblDescQuest.gameObject.SetActive(true);
        _lblDescOpenField.gameObject.SetActive(false);

        _btnEnterEventStage.gameObject.SetActive(true);
        _btnEnterOpenfield.gameObject.SetActive(false);

        // Clears MainGameManager's stage item list and re-adds the saved picks that are still
        // affordable.
        SetStageItemIcon();
    }

    // 이벤트 스테이지 입장
    void EnterEventStage()
    {
        DTQuestInfo questInfo = GameDataManager.GetClass().GetDTQuestInfo(_questTid);

        // Only these two goal types change scene, and the goal value is used as the stage tid; any
        // other goal type just hides the popup.
        if (questInfo.m_eGoalType == GOAL_TYPE.EVENT_DEFENSE)
        {
            MainGameManager.GetClass().m_nNowSelectEventDefenseStageTid = questInfo.nGoalTypeValue;
            MainGameManager.GetClass().m_nEventStageQuestTid = questInfo.nTid;

            MainGameManager.GetClass().RunSceneChaneForCreateFade(E_SCENE_TYPE.EVENT_BATTLE_DEFENSE, "BattleSceneBase");
        }
        if (questInfo.m_eGoalType == GOAL_TYPE.EVENT_DEFENSE_MOVING)
        {
            MainGameManager.GetClass().m_nNowSelectEventDefenseMovingStageTid = questInfo.nGoalTypeValue;
            MainGameManager.GetClass().m_nEventStageQuestTid = questInfo.nTid;

            MainGameManager.GetClass().RunSceneChaneForCreateFade(E_SCENE_TYPE.EVENT_BATTLE_MOVING_DEFENSE, "BattleSceneBase");
        }

        Hide();
    }

    #endregion

    #region Win openfield

    // 오픈 필드 출격준비
    public void ShowForOpenField(int openFieldTid, int questTid = -1)
    {
        // questTid defaults to -1 and is later handed on unchanged as
        // m_nHaveToGoOpenFieldQuestTid.
        Show();

        m_nBattleItemCount = 0;
        _contentTypeString = ("OpenField_");

        _openFieldTid = openFieldTid;
        _questTid = questTid;

        DTOpenFieldGroup openfieldGroup = GameDataManager.GetClass().GetDTOpenFieldGroup(_openFieldTid);

        _lblTitle.text = openfieldGroup.GetGroupName();
        _lblDescOpenField.text = openfieldGroup.GetBattleReadyText();

        _lblDescOpenField.gameObject.SetActive(true);
        _lblDescQuest.gameObject.SetActive(false);
        _btnEnterEventStage.gameObject.SetActive(false);
        _btnEnterOpenfield.gameObject.SetActive(true);

        // Static text 30000877 is used as the format string, with the group name filling {0}.
        _lblBtnText.text = string.Format(GameDataManager.GetClass().GetStaticText(30000877), openfieldGroup.GetGroupName());
        // A ticket count of 3 shows as "x3".
        _lblTicketCount.text = string.Format("x{0}", openfieldGroup.nTicketCount);

        SetStageItemIcon();
    }

    public override void Hide()
    {
        base.Hide();

        // SetStageItemIcon adds to these totals without zeroing them, so without this reset,
        // reopening the popup would count the restored picks twice.
        _totalGold = 0;
        _totalCrystal = 0;
    }

    #endregion

    void OnBtnClose()
    {
        // After an enter button has been pressed, closing is ignored.
        if (_lockBtn == true)
            return;

        Hide();
    }

    #region StageItem

    void StageItemIconPressed(StageItemIcon icon)
    {
        if (KeyListener.GetClass().isPlaySequence == true)
            return;

        // The totals are rebuilt from scratch by the loop after the check change.
        _totalGold = 0;
        _totalCrystal = 0;

        // Unchecking is always allowed; checking needs the price to fit into the money left after
        // the other checked items, e.g. 500 gold with a 300-gold item checked leaves 200, so a
        // 250-gold item stays unchecked.
        if (icon.IsChecked == true)
        {
            icon.SetCheck(false);
        }
        else
        {
            int currentGold = MainGameManager.GetClass().GetMoney(E_MONEY_TYPE.GOLD);
            int currentCrystal = MainGameManager.GetClass().GetMoney(E_MONEY_TYPE.MONEY);

            // 체크 표시가 된 것들 소비량 빼줌.
            for (int i = 0; i < _stageItemIcons.Length; ++i)
            {
                if (_stageItemIcons[i].IsChecked == true)
                {
                    DTShopInfo checkInfo = GameDataManager.GetClass().GetDTShopInfo(_stageItemIcons[i].Shop_Tid);

                    if (checkInfo.m_priceType == E_MONEY_TYPE.GOLD)
                        currentGold -= checkInfo.priceValue;
                    else if (checkInfo.m_priceType == E_MONEY_TYPE.MONEY)
                        currentCrystal -= checkInfo.priceValue;
                }
            }

            DTShopInfo info = GameDataManager.GetClass().GetDTShopInfo(icon.Shop_Tid);

            if (info.m_priceType == E_MONEY_TYPE.GOLD)
            {
                if (currentGold >= info.priceValue)
                {
                    // 새로운 스테이지 아이템 체크
                    icon.SetCheck(true);
                }
                else
                {
                    icon.SetCheck(false);
                }
            }
            else if (info.m_priceType == E_MONEY_TYPE.MONEY)
            {
                if (currentCrystal >= info.priceValue)
                {
                    // 새로운 스테이지 아이템 체크
                    icon.SetCheck(true);
                }
                else
                {
                    icon.SetCheck(false);
                }
            }
        }

        // Clearing and re-adding every checked item keeps MainGameManager's list equal to the
        // checked icons.
        MainGameManager.GetClass().ClearStageItem();

        for (int i = 0; i < _stageItemIcons.Length; ++i)
        {
            bool isChecked = _stageItemIcons[i].IsChecked;

            // Stores 1 or 0 per shop tid under the current prefix; SetStageItemIcon reads these
            // keys back on the next show.
            PlayerPrefs.SetInt(string.Format(_contentTypeString + "{0}", _stageItemIcons[i].Shop_Tid), (isChecked == true) ? 1 : 0);

            if (isChecked == true)
            {
                DTShopInfo info = GameDataManager.GetClass().GetDTShopInfo(_stageItemIcons[i].Shop_Tid);

                if (info.m_priceType == E_MONEY_TYPE.GOLD)
                    _totalGold += info.priceValue;
                else if (info.m_priceType == E_MONEY_TYPE.MONEY)
                    _totalCrystal += info.priceValue;

                MainGameManager.GetClass().AddStageItem(info.itemTid);
            }
        }

        // 스테이지 아이템 구입 여부 체크.
        CheckStageItemCanBuy();
    }

    // 출격 준비 스테이지 아이템
    void SetStageItemIcon()
    {
        // The first five entries of the shop tab map to the slots in order; any extra entries are
        // ignored, and slots with no entry get tid -1.
        List<DTShopInfo> entries = GameDataManager.GetClass().GetDTShopInfoByTab(_eShopTab);

        int currentGold = MainGameManager.GetClass().GetMoney(E_MONEY_TYPE.GOLD);
        int currentCrystal = MainGameManager.GetClass().GetMoney(E_MONEY_TYPE.MONEY);

        MainGameManager.GetClass().ClearStageItem();

        for (int i = 0; i < _stageItemIcons.Length; ++i)
        {
            StageItemIcon icon = _stageItemIcons[i];

            if (i < entries.Count)
            {
                DTShopInfo info = entries[i];

                bool isActivation = false;

                // A saved pick is only activated if it is still affordable, and each activated
                // price comes out of the local copies, e.g. with 400 gold, saved picks of 300 and
                // 200 gold activate only the first.
                bool itemOn = (PlayerPrefs.GetInt(string.Format(_contentTypeString + "{0}", info.nTid), 0) != 0) ? true : false;

                // The tutorial turns all picks off for display without changing the saved keys.
                if (Singleton<TutorialManager>.Instance.IS_PLAYING == true)
                    itemOn = false;

                if (itemOn == true)
                {
                    if (info.m_priceType == E_MONEY_TYPE.GOLD && currentGold >= info.priceValue)
                    {
                        isActivation = true;
                        currentGold -= info.priceValue;

                        _totalGold += info.priceValue;

                        MainGameManager.GetClass().AddStageItem(info.itemTid);
                    }

                    if (info.m_priceType == E_MONEY_TYPE.MONEY && currentCrystal >= info.priceValue)
                    {
                        isActivation = true;
                        currentCrystal -= info.priceValue;

                        _totalCrystal += info.priceValue;

                        MainGameManager.GetClass().AddStageItem(info.itemTid);
                    }
                }

                // The icon is shown checked only when isActivation is true.
                icon.SetItem(info.nTid, isActivation);
            }
            else
            {
                icon.SetItem(-1, false);
            }
        }

        // 스테이지 아이템 구입 여부 체크.
        CheckStageItemCanBuy();
    }

    // 스테이지 아이템을 현재 구입가능여부
    void CheckStageItemCanBuy()
    {
        // Checked icons always get the affordable color; an unchecked icon is compared with money
        // minus the checked totals, e.g. 100 crystal minus 60 checked leaves 40, so a 50-crystal
        // item is marked unaffordable.
        int currentGold = MainGameManager.GetClass().GetMoney(E_MONEY_TYPE.GOLD);
        int currentCrystal = MainGameManager.GetClass().GetMoney(E_MONEY_TYPE.MONEY);

        for (int i = 0; i < _stageItemIcons.Length; ++i)
        {
            bool isChecked = _stageItemIcons[i].IsChecked;

            DTShopInfo info = GameDataManager.GetClass().GetDTShopInfo(_stageItemIcons[i].Shop_Tid);

            if (isChecked == true)
            {
                _stageItemIcons[i].ChangePriceLabelColor(true);
            }
            else if (info.m_priceType == E_MONEY_TYPE.GOLD)
            {
                if (currentGold - _totalGold >= info.priceValue)
                {
                    _stageItemIcons[i].ChangePriceLabelColor(true);
                }
                else
                {
                    _stageItemIcons[i].ChangePriceLabelColor(false);
                }
            }
            else if (info.m_priceType == E_MONEY_TYPE.MONEY)
            {
                if (currentCrystal - _totalCrystal >= info.priceValue)
                {
                    _stageItemIcons[i].ChangePriceLabelColor(true);
                }
                else
                {
                    _stageItemIcons[i].ChangePriceLabelColor(false);
                }
            }
        }
    }

    // 스테이지 아이템 구입
    void OnBtnEnterEventStage()
    {
        if (_lockBtn == true)
            return;

        // The buffer is reused, so it is cleared before collecting the shop tids of the checked
        // icons.
        _useStageItem.Clear();

        for (int i = 0; i < _stageItemIcons.Length; ++i)
        {
            if (_stageItemIcons[i].IsChecked == true)
            {
                _useStageItem.Add(_stageItemIcons[i].Shop_Tid);
            }
        }

        // The scene change starts right after the request; if the purchase fails, RecvBuyShopItems
        // only clears the stage item list.
        Singleton<IFunNetworkManager>.Instance.RequestBuyShopItems(_useStageItem, E_SHOP_TAB.BATTLE_ITEM, RecvBuyShopItems);

        EnterEventStage();
        _lockBtn = true;
    }

    void OnEnable()
    {
        // OnDisable pairs with this, unloading the same two atlases and removing the popup from
        // KeyListener.
        UIAtlasManager.Instance.LoadResourceAtlas(E_ATLAS_TYPE.SpecialStageBattleReadyPopup);
        UIAtlasManager.Instance.LoadResourceAtlas(E_ATLAS_TYPE.StageItemIconEffectAtlas1);

        KeyListener.GetClass().AddPopupObj(gameObject);
    }

    void OnDisable()
    {
        if (UIAtlasManager.Instance != null)
        {
            UIAtlasManager.Instance.UnLoadUIAtlasMat(E_ATLAS_TYPE.SpecialStageBattleReadyPopup);
            UIAtlasManager.Instance.UnLoadUIAtlasMat(E_ATLAS_TYPE.StageItemIconEffectAtlas1);
        }

        KeyListener.GetClass().RemovePopup(gameObject);
    }

    void RecvBuyShopItems(RequestIFun reqIFun)
    {
        // A null response leaves money, inventory and stage items unchanged.
        if (reqIFun.m_objRecv == null)
            return;

        ResBuyShopItems information = reqIFun.m_objRecv as ResBuyShopItems;

        FunDebug.Log("Received an echo message: {0}", information.result);

        // On success, money, tickets and the inventory lists are updated from the response; on any
        // other result, the chosen stage items are dropped.
        if (information.result == E_PROTO_RESULT.RESULT_SUCCESS)
        {
            PbufAccountInven accountInven = MainGameManager.GetClass().NetUserInfoMine.Inven;
            MainGameManager main = MainGameManager.GetClass();

            main.UpdateMoneyList(information.money);
            main.UpdateMoneyList(information.buy_moneys);
            main.UpdateTicketList(information.tickets);

            accountInven.AcquireConsumeItemList(information.consumes);
            accountInven.AcquireEquipItemList(information.equips);
            accountInven.AcquireJewelItemList(information.jewels);
        }
        else
        {
            MainGameManager.GetClass().ClearStageItem();
        }
    }

    #endregion

    #region EnterOpenField 
    void OnBtnEnterOpenField()
    {
        if (_lockBtn == true)
            return;
        
        // 입장권이 존재하지 않을 시
        TicketDataInfo ticketDate = MainGameManager.GetClass().GetTicket(E_TICKET_TYPE.FIELD_BATTLE);
        // With no FIELD_BATTLE ticket entry at all, the press does nothing, and the lock stays
        // off.
        if (ticketDate == null)
            return;

        // Clears the open-field data, then records the checked shop tids that
        // EachBuyShopBattleItem sends in its buy request.
        MainGameManager.GetClass().ClearOpenFieldAllRealTimeUser();
        MainGameManager.GetClass().ClearOpenFieldReadyItemShopTid();

        for (int i = 0; i < _stageItemIcons.Length; ++i)
        {
            if (_stageItemIcons[i].IsChecked == true)
            {
                MainGameManager.GetClass().AddOpenFieldReadyItemShopTid(_stageItemIcons[i].Shop_Tid);
            }
        }

        // 입장권 보유량 체크
        DTOpenFieldGroup groupInfo = GameDataManager.GetClass().GetDTOpenFieldGroup(_openFieldTid);
        TicketDataInfo groupTicket = MainGameManager.GetClass().GetTicket(groupInfo.m_ticketType);
        // A missing ticket entry for the group's ticket type counts as zero.
        int ticketCount = (groupTicket != null) ? groupTicket.count : 0;

        // 입장권이 모자랄 시
        if (ticketCount < groupInfo.nTicketCount)
        {          
            // When tickets are short, a yes/no prompt is offered; "yes" deactivates this popup,
            // which runs OnDisable, and opens the ticket shop, whose callback reactivates it
            // whatever isChanged is. The lock is not set, so the user can try again.
            YesNoPopup popup = SystemCommonPopupManager.Instance.GetPopup<YesNoPopup>();

            if (popup != null)
            {
                popup.Show(
                (yesOrNo) =>
                {
                    if (yesOrNo == true)
                    {
                        gameObject.SetActive(false);

                        SystemCommonPopupManager.Instance.ShowItemBuyPopup(E_SHOP_TAB.TICKET,
                            (isChanged) =>
                            {
                                gameObject.SetActive(true);
                            }
                        );
                    }
                },
                GameDataManager.GetClass().GetText(29004),
                GameDataManager.GetClass().GetEnumText(E_TICKET_TYPE.FIELD_BATTLE) + GameDataManager.GetClass().GetStaticText(30000738),
                String.Empty);
            }
        }
        else
        {
            // With enough tickets, the purchase and entry are sent, and the lock blocks further
            // presses.
            EachBuyShopBattleItem();
            _lockBtn = true;
        }
    }

    void EachBuyShopBattleItem()
    {
        // 필드 전투 준비물 구매
        Singleton<IFunNetworkManager>.Instance.RequestBuyShopItems(MainGameManager.GetClass().OpenFieldReadyItemShopTids, E_SHOP_TAB.BATTLE_ITEM, RecvBuyShopItems);

        // 오픈 필드 입장 준비 시작
        DTOpenFieldGroup groupInfo = GameDataManager.GetClass().GetDTOpenFieldGroup(_openFieldTid);

        // 입장권을 사용하여 입장
        MainGameManager.GetClass().m_nNowSelectOpenFieldGroupTid = groupInfo.nTid;
        // Entry always targets the group's first stage, and gate index -1 is assigned here;
        // _questTid may still be -1 from ShowForOpenField's default.
        MainGameManager.GetClass().m_nNowSelectOpenFieldStageTid = groupInfo.GetopenFieldStageTids(0);
        MainGameManager.GetClass().m_nTargetOpenFieldStageGateIndex = -1;
        MainGameManager.GetClass().m_nHaveToGoOpenFieldQuestTid = _questTid;

        //지금 월드에 어떤 그룹 스테이지가 있는지 조사하여
        //거기에 따라서 패킷을 두종류로 나눠서 보낸다.
        DTTownInfo entireTown = GameDataManager.GetClass().GetDTTownInfo(MainGameManager.GetClass().m_townInfo.town_tid);
        // If the current town holds the group, the open field is entered directly; otherwise the
        // town containing the group is looked up and a combined enter-town-and-open-field request
        // is sent.
        bool containsGroup = entireTown.ContainsOpenFieldGroup(groupInfo.nTid);

        if (containsGroup)
        {
            Singleton<IFunNetworkManager>.Instance.SendEnterOpenField(MainGameManager.GetClass().m_nNowSelectOpenFieldGroupTid);
        }
        else
        {
            DTTownInfo curTown = GameDataManager.GetClass().GetContainOpenFieldTownInfo(groupInfo.nTid);
            Singleton<IFunNetworkManager>.Instance.SendEnterTownAndEnterOpenField(curTown.nTid, groupInfo.nTid);
        }
        
    }
    #endregion

    /// <summary>
    /// These hold the summed prices of the checked items per currency, which CheckStageItemCanBuy
    /// subtracts from current money.
    /// </summary>
    int _totalGold;
    int _totalCrystal;

    #region Variables

    CButton _btnEnterEventStage;
    CButton _btnEnterOpenfield;
    CButton _btnClose;

    UILabel _lblTitle;
    UILabel _lblDescOpenField;
    UILabel _lblDescQuest;
    UILabel _lblBtnText;
    UILabel _lblTicketCount;

    int m_nBattleItemCount;

    /// <summary>
    /// -1 means no quest or open field has been set yet.
    /// </summary>
    int _questTid = -1;
    int _openFieldTid = -1;

    /// <summary>
    /// Five fixed slots, filled by Init.
    /// </summary>
    StageItemIcon[] _stageItemIcons = new StageItemIcon[5];
    List<int> _useStageItem = new List<int>();

    string _contentTypeString = string.Empty;

    /// <summary>
    /// Set true after an enter succeeds; the close and enter handlers return early while it is set.
    /// </summary>
    bool _lockBtn = false;
    #endregion

    /// <summary>
    /// The shop tab that SetStageItemIcon lists items from.
    /// </summary>
    E_SHOP_TAB _eShopTab = E_SHOP_TAB.BATTLE_ITEM;
}
