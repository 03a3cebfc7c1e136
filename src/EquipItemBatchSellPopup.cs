/*
 * Lets the player sell inventory equipment in bulk by checking item grades and equipment parts.
 * Init finds the checkboxes, label and buttons under this object and wires them, so it must run
 * before Show. Every checkbox click reruns UpdateCost, which rebuilds the list of item uids to
 * sell and the total price from the player's inventory. The sell button asks for confirmation
 * through a YesNoPopup and sends that list to the server. RecvSellEquipItem then applies the reply
 * to the local inventory, money, quests and screens before hiding the popup.
 */
using UnityEngine;
using the_nine_messages_game;
using the_nine_messages_result;
using Fun;
using the_nine_define;
using System.Collections.Generic;
using ProtoBuf;
using the_nine_messages_game_item;

public class EquipItemBatchSellPopup : MonoBehaviour
{
    SimpleSelectButton _checkBoxNormal;
    SimpleSelectButton _checkBoxMagic;
    SimpleSelectButton _checkBoxRare;

    SimpleSelectButton _checkBoxWeapon;
    SimpleSelectButton _checkBoxCloth;
    SimpleSelectButton _checkBoxAcc;
    SimpleSelectButton _checkBoxWing;

    UILabel _lblCost;
    CButton _sellBtn;

    /// <summary>
    /// UpdateCost sets this when any item in the current selection reports UseJewelItem();
    /// SellBtnPressed then shows a different confirmation text.
    /// </summary>
    bool _useJewelItem = false;
    /// <summary>
    /// Uids of the items that match the current checkboxes; UpdateCost clears and refills it, and
    /// it is sent as the sale request.
    /// </summary>
    List<string> _sellItemUids = new List<string>();

    public void Init()
    {
        _checkBoxNormal = transform.FindChild("panel_grade/btn_0").GetComponent<SimpleSelectButton>();
        _checkBoxMagic = transform.FindChild("panel_grade/btn_1").GetComponent<SimpleSelectButton>();
        _checkBoxRare = transform.FindChild("panel_grade/btn_2").GetComponent<SimpleSelectButton>();

        _checkBoxWeapon = transform.FindChild("panel_parts/btn_0").GetComponent<SimpleSelectButton>();
        _checkBoxCloth = transform.FindChild("panel_parts/btn_1").GetComponent<SimpleSelectButton>();
        _checkBoxAcc = transform.FindChild("panel_parts/btn_2").GetComponent<SimpleSelectButton>();
        _checkBoxWing = transform.FindChild("panel_parts/btn_3").GetComponent<SimpleSelectButton>();

        _checkBoxNormal.clickCallback = UpdateCost;
        _checkBoxMagic.clickCallback = UpdateCost;
        _checkBoxRare.clickCallback = UpdateCost;
        _checkBoxWeapon.clickCallback = UpdateCost;
        _checkBoxCloth.clickCallback = UpdateCost;
        _checkBoxAcc.clickCallback = UpdateCost;
        _checkBoxWing.clickCallback = UpdateCost;

        _lblCost = transform.FindChild("spr_gold/lbl_price").GetComponent<UILabel>();

        CButton btnClose = transform.FindChild("btn_close").GetComponent<CButton>();
        btnClose.m_btnFun = CloseButtonPressed;

        _sellBtn = transform.FindChild("btn_sell").GetComponent<CButton>();
        _sellBtn.m_btnFun = SellBtnPressed;
    }

    /// <summary>
    /// Unchecks all seven boxes and puts the static text with id 30000773 in the price label
    /// instead of a computed total.
    /// </summary>
    public void Show()
    {
        gameObject.SetActive(true);
        _checkBoxNormal.SelectButton(false);
        _checkBoxMagic.SelectButton(false);
        _checkBoxRare.SelectButton(false);
        _checkBoxWeapon.SelectButton(false);
        _checkBoxCloth.SelectButton(false);
        _checkBoxAcc.SelectButton(false);
        _checkBoxWing.SelectButton(false);
        _lblCost.text = GameDataManager.GetClass().GetStaticText(30000773);
    }

    /// <summary>
    /// Registration follows activation, so a popup hidden through Hide or the close button is also
    /// removed from KeyListener in OnDisable.
    /// </summary>
    void OnEnable()
    {
        KeyListener.GetClass().AddPopupObj(this.gameObject);

    }

    void OnDisable()
    {
        KeyListener.GetClass().RemovePopup(this.gameObject);
    }

    public void Hide()
    {
        gameObject.SetActive(false);
    }

    void SellBtnPressed()
    {
        // Nothing is matched, so no confirmation is shown and no request is made.
        if (_sellItemUids.Count == 0)
        {
            return;
        }

        if (_useJewelItem)
        {
            YesNoPopup yesNoPopup = SystemCommonPopupManager.Instance.GetPopup<YesNoPopup>();

            // The lambda reads _sellItemUids when the player answers, so the request carries the
            // list as it stands at that moment.
            yesNoPopup.Show((b) =>
            {
                if (b)
                {
                    Singleton<IFunNetworkManager>.Instance.RequestSellEquipItem(_sellItemUids, RecvSellEquipItem);
                }
                
            },
                GameDataManager.GetClass().GetText(29048),
                GameDataManager.GetClass().GetText(29912),
                string.Empty
            );
        }
        else
        {
            // Same request as the branch above; only the message text id differs.
            YesNoPopup yesNoPopup = SystemCommonPopupManager.Instance.GetPopup<YesNoPopup>();

            yesNoPopup.Show((b) =>
            {
                if (b)
                {
                    Singleton<IFunNetworkManager>.Instance.RequestSellEquipItem(_sellItemUids, RecvSellEquipItem);
                }

            },
                GameDataManager.GetClass().GetText(29048),
                GameDataManager.GetClass().GetText(29045),
                string.Empty
            );
        }

        
    }

    void CloseButtonPressed()
    {
        Hide();
    }

    void CheckBoxStateChange(bool b)
    {
        UpdateCost();
    }

    void UpdateCost()
    {
        // Starts from an empty selection each time, so unchecking a box drops its items on the
        // next click.
        _useJewelItem = false;
        _sellItemUids.Clear();

        List<E_ITEM_GRADE> selectGrades;
        List<E_EQUIP_TYPE> selectParts;

        GetCheckOptions(out selectGrades, out selectParts);

        int cost = 0;

        PbufAccountInven inven = MainGameManager.GetClass().NetUserInfoMine.Inven;

        // An item is counted only when both its grade and its part are checked, so with no grade
        // or no part checked the total is 0 and the list stays empty. Items with no data entry and
        // items for which isEquipItem() is true are skipped. Example: with Normal and Weapon
        // checked, an unequipped normal weapon priced 100, an unequipped normal ring priced 50 and
        // an equipped normal weapon priced 200 give a cost of 100 and one uid.
        for (int i = 0; i < inven.inven_equip.Count; i++)
        {
            DTEquipItemInfo conItem = GameDataManager.GetClass().GetDTEquipItemInfo(inven.inven_equip[i].tid);

            if (conItem == null || !selectGrades.Contains(conItem.m_grade) || !selectParts.Contains(conItem.m_equipType) || inven.inven_equip[i].isEquipItem())
            {
                continue;
            }
                
            cost += conItem.nSellPrice;
            _sellItemUids.Add(inven.inven_equip[i].uid);

            if (inven.inven_equip[i].UseJewelItem())
            {
                _useJewelItem = true;
            }
                
        }

        // Static text 30000774 is used as a format string, with the total in place of {0}.
        _lblCost.text = string.Format(
            GameDataManager.GetClass().GetStaticText(30000774),
            cost.ToString()
        );

    }

    void GetCheckOptions(out List<E_ITEM_GRADE> selectGrades, out List<E_EQUIP_TYPE> selectParts)
    {
        selectGrades = new List<E_ITEM_GRADE>();
        selectParts = new List<E_EQUIP_TYPE>();
        
        if (_checkBoxNormal.isSelect)
        {
            selectGrades.Add(E_ITEM_GRADE.NORMAL);
        }
        if (_checkBoxMagic.isSelect)
        {
            selectGrades.Add(E_ITEM_GRADE.MAGIC);
        }
        if (_checkBoxRare.isSelect)
        {
            selectGrades.Add(E_ITEM_GRADE.RARE);
        }
        if (_checkBoxWeapon.isSelect)
        {
            selectParts.Add(E_EQUIP_TYPE.EQUIP_WEAPON);
        }
        if (_checkBoxCloth.isSelect)
        {
            selectParts.Add(E_EQUIP_TYPE.EQUIP_CLOTH);
        }
        // The accessory checkbox covers three equipment types: glove, ring and necklace.
        if (_checkBoxAcc.isSelect)
        {
            selectParts.Add(E_EQUIP_TYPE.EQUIP_GLOVE);
            selectParts.Add(E_EQUIP_TYPE.EQUIP_RING); 
            selectParts.Add(E_EQUIP_TYPE.EQUIP_NECKLACE);            
            
        }
        if (_checkBoxWing.isSelect)
        {
           selectParts.Add(E_EQUIP_TYPE.EQUIP_WING);            
        }
    }

    void RecvSellEquipItem(RequestIFun reqIFun)
    {
        // A reply with no payload is ignored and the popup stays open.
        if (reqIFun.m_objRecv == null)
        {
            return;
        }
        the_nine_messages_game_item.ResSellEquipItem recv = reqIFun.m_objRecv as the_nine_messages_game_item.ResSellEquipItem;

        FunDebug.Log("Received an echo message: {0}", recv.result);

        // Only RESULT_OK is handled; any other result changes nothing and leaves the popup shown.
        switch (recv.result)
        {
            case E_PROTO_RESULT.RESULT_OK:
                PbufAccountInven inven = MainGameManager.GetClass().NetUserInfoMine.Inven;
                QuestManager questMgr = MainGameManager.GetClass().GetQuestManager();

                for (int i = 0; i < recv.sell_item_uid.Count; i++)
                {
                    // The item is looked up before RemoveEquipItem so its tid can still be passed
                    // to the quest manager; reversing the two calls would lose the item before the
                    // lookup.
                    PbufEquipItem item = inven.FindEquipItemFromAllItemList(recv.sell_item_uid[i]);

                    questMgr.SellEquipItem(item.tid);

                    inven.RemoveEquipItem(recv.sell_item_uid[i]);
                }


                // The money value from the reply goes to UpdateMoney, and the top bar and
                // inventory views are then refreshed.
                MainGameManager.GetClass().UpdateMoney(recv.money);

                LobbySubTopBarController.GetClass().UpdateMoney();

                InvenBaseController.GetClass().Refresh();

                Hide();
                break;
        }
    }
}
