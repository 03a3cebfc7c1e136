/*
 * Shows one level-based reward row of a package. Init caches the child widgets and wires the
 * callbacks, and it must run before SetPiece or SetPieceimmediatePayment, because both setters use
 * those cached widgets. SetPiece picks one of three button states from the server's record for the
 * row's condition: reward already taken, reward claimable, or condition not yet reached. Pressing
 * the claim button sends a reward request. On success the reward sequence plays, and when it
 * finishes the complete mark is shown and the package shop list is refreshed.
 */
using UnityEngine;
using Fun;
using the_nine_define;
using the_nine_messages_game_market;
using WellFired;


public class LevelupPackagePopupPiece : MonoBehaviour
{

    private UILabel _lblName = null;
    private UILabel _lblLevel = null;
    private CItemSlot _itemSlot = null;
    private CButton _btnGetReward = null;
    private GameObject _btnDeco = null;
    private GameObject _btnComplete = null;
    private GameObject _completeMark = null;
    private GameObject _enableRewardEffect = null;

    public USSequencer RewardSequence;

    private NineMarketInfo _marketInfo = null;
    private NineMarketCondition _condition = null;

    public void Init()
    {
        _lblName = transform.FindChildComponent<UILabel>("lbl_name");
        _lblLevel = transform.FindChildComponent<UILabel>("lbl_level");
        _itemSlot = transform.FindChildComponent<CItemSlot>("item_slot");
        _itemSlot.m_funcSelectItemWithCategory = OnSelectItem;

        _btnGetReward = transform.FindChildComponent<CButton>("btn_get_reward");
        _btnGetReward.m_btnFun = OnGetRewardBtn;

        _btnDeco = transform.FindChild("btn_deco").gameObject;
        _btnComplete = transform.FindChild("btn_complete").gameObject;
        _completeMark = transform.FindChild("complete_mark").gameObject;
        _enableRewardEffect = transform.FindChild("enable_reward_effect").gameObject;

        // The sequencer becomes a scene-root object, so it is no longer moved, hidden or destroyed
        // with this row's hierarchy. Its finish callback, set on the line above, stays bound to
        // this piece.
        RewardSequence.PlaybackFinished = FinishRewardDirection;
        RewardSequence.transform.SetParent(null);
    }

    public void SetPiece(NineMarketInfo marketInfo, NineMarketCondition condition, bool haveItem)
    {
        _marketInfo = marketInfo;
        _condition = condition;

        // Only the first reward TID of the condition is displayed, so the condition must list at
        // least one reward or this indexing throws.
        DTEventRewardInfo dt = GameDataManager.GetClass().GetDTEventRewardInfo(_condition.RewardTID[0]);
        _lblName.text = UtilityEx.GetItemName(dt.m_eCategoryType, dt.nItemTid);
        int rebirthCount, level;
        // Condition is a level threshold that CalculateRebirthInfo splits into a rebirth count and
        // a level within that rebirth. With zero rebirths the raw condition follows the level
        // text. Otherwise the label shows the rebirth text and count, then the level text and the
        // split level.
        UtilityEx.CalculateRebirthInfo(_condition.Condition, out rebirthCount, out level);
        if (rebirthCount == 0)
            _lblLevel.text = string.Format("{0} {1}", GameDataManager.GetClass().GetText(29969), _condition.Condition);
        else
            _lblLevel.text = string.Format("{0}{1} {2}{3}", GameDataManager.GetClass().GetText(29968), rebirthCount, GameDataManager.GetClass().GetText(29969), level);

        _itemSlot.SetItemID(dt.m_eCategoryType, dt.nItemTid, dt.nCount);

        // The decoration is shown only while the package is not owned.
        _btnDeco.SetActive(!haveItem);

        if (haveItem)
        {
            // Progress comes from the server's goods record for this package, looked up by the
            // condition value, so each row maps to exactly one threshold.
            PbufMarketGoods marketGoodsInfo = Singleton<MarketManager>.Instance.GetMarketGoods(marketInfo.TID);
            PbufMakretCondition marketCondition = marketGoodsInfo.GetMarketCondition(_condition.Condition);
            if (marketCondition.complete)
            {
                if (marketCondition.receive_reward)
                {
                    // Reward already received: the claim button is hidden and the complete button
                    // and mark are shown.
                    _btnComplete.SetActive(true);
                    _completeMark.SetActive(true);
                    _btnGetReward.gameObject.SetActive(false);
                    _enableRewardEffect.SetActive(false);
                }
                else
                {
                    // Reached but not yet claimed: the claim button is live and the highlight
                    // effect is on.
                    _btnComplete.SetActive(false);
                    _completeMark.SetActive(false);
                    _btnGetReward.gameObject.SetActive(true);
                    _btnGetReward.SetActiveButton(true);
                    _enableRewardEffect.SetActive(true);
                }
            }
            else
            {
                // Not reached yet: the claim button stays visible but disabled, with no effect.
                _btnComplete.SetActive(false);
                _completeMark.SetActive(false);
                _btnGetReward.gameObject.SetActive(true);
                _btnGetReward.SetActiveButton(false);
                _enableRewardEffect.SetActive(false);
            }
        }
        else
        {
            // Not owned: neither the claim button nor the complete button is shown, and
            // _completeMark is not touched in this branch.
            _btnGetReward.gameObject.SetActive(false);
            _btnComplete.SetActive(false);
            _enableRewardEffect.SetActive(false);
        }
    }

    /// <summary>
    /// Fills a row for an immediate-payment package, where ownership alone decides completion. When
    /// owned, the complete button and mark are shown; otherwise the decoration is shown. The claim
    /// button and effect are hidden in both cases, and the level label shows a fixed text instead
    /// of a threshold.
    /// </summary>
    public void SetPieceimmediatePayment(int rewardTid, bool haveItem)
    {
        if (haveItem)
        {
            _btnComplete.SetActive(true);
            _completeMark.SetActive(true);
            _btnDeco.SetActive(false);
        }
        else
        {
            _completeMark.SetActive(false);
            _btnComplete.SetActive(false);
            _btnDeco.SetActive(true);
        }

        _enableRewardEffect.SetActive(false);

        DTEventRewardInfo dt = GameDataManager.GetClass().GetDTEventRewardInfo(rewardTid);
        _lblName.text = UtilityEx.GetItemName(dt.m_eCategoryType, dt.nItemTid);
        _lblLevel.text = GameDataManager.GetClass().GetStaticText(30000891);

        _itemSlot.SetItemID(dt.m_eCategoryType, dt.nItemTid, dt.nCount);

        _btnGetReward.gameObject.SetActive(false);
    }

    private void OnGetRewardBtn()
    {
        // Claims the reward for this row's condition, so _marketInfo and _condition must already
        // have been set by SetPiece.
        Singleton<IFunNetworkManager>.Instance.RequestMarketGoodsReward(_marketInfo.UUID,
            _marketInfo.TID,
            _condition.Condition,
            RecvMarketGoodsReward);
    }

    private void OnSelectItem(E_CATEGORY_TYPE category, int itemTid)
    {
        SystemCommonPopupManager.Instance.GetPopup<GeneralItemInfoPopup>().Show(itemTid, category);
    }

    private void RecvMarketGoodsReward(RequestIFun reqIFun)
    {
        // With no response object there is nothing to act on, and the row stays as it is.
        if (reqIFun.m_objRecv == null)
            return;

        ResMarketGoodsReward resPacket = reqIFun.m_objRecv as ResMarketGoodsReward;
        FunDebug.Log("Received an echo message: {0}", resPacket.result);
        if (resPacket.result == the_nine_messages_result.E_PROTO_RESULT.PR_SUCCESS)
        {
            if (RewardSequence != null)
            {
                // Calling Stop before Play restarts the sequence from the start if it is already
                // running.
                RewardSequence.Stop();
                RewardSequence.Play();
            }
            // 메일 새로고침
            MainGameManager.GetClass().ShowNewMail(true);
        }
    }

    /// <summary>
    /// Runs when the reward sequence ends, so the complete mark appears after the animation rather
    /// than as soon as the response arrives.
    /// </summary>
    private void FinishRewardDirection(USSequencer seq)
    {
        _completeMark.SetActive(true);

        // 화면 갱신 (아이템 리스트 다시 보여준다)
        var packageUi = LobbySceneUIManager.GetClass().FindLobbySubUIObject<PackageShopUI>();
        packageUi.RefreshMargetGoodsList();
    }
}
