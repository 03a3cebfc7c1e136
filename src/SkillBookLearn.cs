/*
 * Runs the panel for one skill's skill-book slot: it shows the book equipped in that slot, lists
 * the unequipped books of the same series that could go there, and sends an unequip request. Show
 * fills the header from the equipped book's table row, then asks SkillBookLearnScrollView to
 * rebuild the list for skillTid. Choosing a list entry goes from the scroll view to
 * SelectBookPopupInfo, which opens the detail popup. The popup calls back into
 * SelectBookAblityInfo, and that opens the learn-confirm popup. After a successful unequip, the
 * server reply updates character, inventory and money, then calls Show(null, ...) to redraw the
 * empty slot.
 */
using UnityEngine;
using the_nine_define;
using the_nine_messages_game;
using the_nine_messages_game_skillbook;

public class SkillBookLearn : MonoBehaviour
{
    private RewardIcon spr_skill_icon;

    private CButton btn_close;
    private CButton btn_levelUp;
    private CButton btn_unEquip;

    private UILabel lbl_skill_book_grade;
    private UILabel lbl_apply_book_desc;
    private UILabel lbl_skill_book;
    private UILabel lbl_empty_list;
    private UILabel lbl_skill_book_exp;

    private UISprite spr_exp_bar;

    /// <summary>
    /// The book currently in the slot, or null when the slot is empty; the unequip and level-up
    /// paths read it.
    /// </summary>
    private PbufSkillbook m_equipSkillBook;
    /// <summary>
    /// The book picked through the detail popup, which is handed to the confirm popup as the
    /// replacement.
    /// </summary>
    private PbufSkillbook m_selectSkillBook;
    private SkillBookLearnScrollView m_scrollview;
    private SkillBookDetailInfoPopup m_infoPopup;
    private int skillTid;
    /// <summary>
    /// True only after a book was confirmed through the detail popup (SelectBookAblityInfo with a
    /// non-null book); ClearSelectBookIcon checks it.
    /// </summary>
    private bool isSelect;

    private int skill_book_slot_index;

    /// <summary>
    /// Uid of the list entry whose detail popup is open; clicking that same entry again is treated
    /// as deselecting it.
    /// </summary>
    public string skill_book_Uid = string.Empty;

    public PegwanWarningPopup m_UnEquipPopup;

    /// <summary>
    /// Looks up child widgets by fixed path, so it must run before Show. It also registers
    /// SelectBookAblityInfo as the detail popup's selection callback.
    /// </summary>
    public void Init()
    {
        spr_skill_icon = transform.FindChild("spr_skill_icon").GetComponent<RewardIcon>();
        lbl_apply_book_desc = transform.FindChild("lbl_apply_book_desc").GetComponent<UILabel>();
        lbl_skill_book = transform.FindChild("lbl_book_name").GetComponent<UILabel>();
        lbl_skill_book_grade = transform.FindChild("lbl_skillbook_grade").GetComponent<UILabel>();
        lbl_skill_book_exp = transform.FindChild("label_exp").GetComponent<UILabel>();

        m_scrollview = transform.FindChild("Scrollview/Panel").GetComponent<SkillBookLearnScrollView>();
        m_infoPopup = transform.FindChild("SkillBookItemInfoPopup").GetComponent<SkillBookDetailInfoPopup>();
        m_infoPopup.Init(SelectBookAblityInfo);
        spr_exp_bar = transform.FindChild("Spr_lv_bar").GetComponent<UISprite>();

        btn_close = transform.FindChild("btn_exit").GetComponent<CButton>();
        btn_close.m_btnFun = Hide;
        btn_levelUp = transform.FindChild("btn_levelup").GetComponent<CButton>();
        btn_levelUp.m_btnFun = OnLevelUpButtonPressed;
        btn_unEquip = transform.FindChild("btn_unequip").GetComponent<CButton>();
        btn_unEquip.m_btnFun = OnUnEquipButtonPressed;
    }

    void OnEnable()
    {
        // Registers this panel with KeyListener while it is active, and the matching OnDisable
        // removes it.
        KeyListener.GetClass().AddPopupObj(gameObject);
    }

    void OnDisable()
    {
        KeyListener.GetClass().RemovePopup(gameObject);
    }

    /// <summary>
    /// Activates the panel and refreshes it for the given skill and slot. A null book, or one with
    /// no table row, takes the empty-slot branch, which disables both buttons. The book list is
    /// always rebuilt at the end.
    /// </summary>
    public void Show(PbufSkillbook skillBook, int _skillTid, int slot_index)
    {
        gameObject.SetActive(true);

        m_equipSkillBook = skillBook;
        skill_book_slot_index = slot_index;

        PbufCharacter character = MainGameManager.GetClass().GetSelectedCharacter();
        DTSkillbookInfo pDTInfo = null;

        skillTid = _skillTid;
        if (m_equipSkillBook != null)
            pDTInfo = GameDataManager.GetClass().GetDTSkillBookInfo(skillBook.tid);

        // Selling a book from the detail popup refreshes the list through this callback.
        m_infoPopup._sellSkillBookCallback = BookInvenScrollViewShow;
        if (pDTInfo != null)
        {
            btn_unEquip.SetActiveButton(true);
            btn_levelUp.SetActiveButton(true);
            spr_skill_icon.SetSkillBookIcon(pDTInfo);

            string name = pDTInfo.GetItemName();
            lbl_skill_book.text = name;

            string text = GameDataManager.GetClass().GetAbilityOptionString((E_ABILITY_TYPE)pDTInfo.useEffectTid, pDTInfo.useEffectValue);
            lbl_apply_book_desc.text = text;

            lbl_skill_book_grade.text = GradeAndColorCode(pDTInfo.m_gradeType);

            // Below the top grade, progress is measured against the exp table row keyed one above
            // the grade's integer value.
            if (pDTInfo.m_gradeType != E_ITEM_GRADE.GRADE_7)
            {
                btn_levelUp.SetActiveButton(true);

                DTSkillbookExp expInfo = GameDataManager.GetClass().GetSkillbookExp((int)pDTInfo.m_gradeType + 1);

                float expNeed = expInfo.skillBookExpNeed;
                // The division is in float because expNeed is a float. For example, exp 50 with
                // expNeed 200 gives 0.25, so the bar is a quarter full and the label reads
                // "25.00%".
                float amount = skillBook.exp / expNeed;

                if (amount < 1.0f)
                {
                    spr_exp_bar.fillAmount = amount;
                    lbl_skill_book_exp.text = (100 * amount).ToString("0.00") + "%";
                }
            }
            else
            {
                // At the top grade the bar is shown full, the label reads MAX, and level-up is
                // disabled.
                spr_exp_bar.fillAmount = 1.0f;
                lbl_skill_book_exp.text = "MAX";
                btn_levelUp.SetActiveButton(false);
            }
        }
        else
        {
            btn_unEquip.SetActiveButton(false);
            btn_levelUp.SetActiveButton(false);
            spr_skill_icon.SetSkillBookIcon(null);
            lbl_skill_book_grade.text = "-";
            lbl_skill_book.text = GameDataManager.GetClass().GetStaticText(30000847);
            lbl_apply_book_desc.text = "-";
            spr_exp_bar.fillAmount = 0;
            lbl_skill_book_exp.text = "0%";
        }

        BookInvenScrollViewShow();
    }

    /// <summary>
    /// Prefixes the localized grade name with an NGUI colour tag chosen per grade; any grade
    /// outside GRADE_1..GRADE_7 stays white.
    /// </summary>
    string GradeAndColorCode(E_ITEM_GRADE grade)
    {
        string color = "[FFFFFF]";

        string str_grade = GameDataManager.GetClass().GetEnumText(grade);

        switch (grade)
        {
            case E_ITEM_GRADE.GRADE_1: color = "[FFFFFF]"; break;
            case E_ITEM_GRADE.GRADE_2: color = "[71D05B]"; break;
            case E_ITEM_GRADE.GRADE_3: color = "[5691FF]"; break;
            case E_ITEM_GRADE.GRADE_4: color = "[DDB43D]"; break;
            case E_ITEM_GRADE.GRADE_5: color = "[F78127]"; break;
            case E_ITEM_GRADE.GRADE_6: color = "[FF45E8]"; break;
            case E_ITEM_GRADE.GRADE_7: color = "[FF567D]"; break;
        }

        return color + str_grade;
    }

    /// <summary>
    /// Rebuilds the list for the current skillTid, and through InitViewData this also clears any
    /// selection.
    /// </summary>
    public void BookInvenScrollViewShow()
    {
        m_scrollview.ResetData(skillTid);
    }


    /// <summary>
    /// Does nothing unless a book was confirmed through the popup.
    /// </summary>
    public void ClearSelectBookIcon()
    {
        if (isSelect == true)
        {
            SelectBookAblityInfo(null);
        }
    }


    /// <summary>
    /// Acts as the detail popup's callback. With null it resets every selection field and hides all
    /// list marks; otherwise it stores the book and goes straight on to the confirm step.
    /// </summary>
    public void SelectBookAblityInfo(PbufSkillbook selectBook)
    {
        if (selectBook == null)
        {
            isSelect = false;
            skill_book_Uid = string.Empty;
            m_selectSkillBook = null;
            m_scrollview.CheckDisAble();
            return;
        }
        isSelect = true;

        m_selectSkillBook = selectBook;

        OnUseButtonPressed();
    }

    /// <summary>
    /// Works as a toggle. A second click on the entry whose popup is open goes to
    /// ClearSelectBookIcon instead of reopening the popup.
    /// </summary>
    public void SelectBookPopupInfo(PbufSkillbook pbufBook)
    {
        if (skill_book_Uid == pbufBook.uid)
        {
            ClearSelectBookIcon();
            return;
        } 

        m_infoPopup.Show(pbufBook);
        skill_book_Uid = pbufBook.uid;
    }

    public void AllCheckDisActive()
    {
        m_scrollview.CheckDisAble();
        skill_book_Uid = string.Empty;
    }

    /// <summary>
    /// Re-selects this skill in the lobby skill list, if that controller exists, before
    /// deactivating the panel and closing the detail popup.
    /// </summary>
    public void Hide()
    {
        if (LobbySkillController.GetClass() != null)
        {
            LobbySkillController.GetClass().SkillListItemSelect(skillTid);
        }

        gameObject.SetActive(false);
        m_infoPopup.Hide();
    }

    /// <summary>
    /// Reads m_equipSkillBook.tid, so this relies on the button being disabled for an empty slot.
    /// With enough bronze money it shows the cost warning that leads to UnEquipSkillBook; otherwise
    /// a yes/no prompt offers the shop.
    /// </summary>
    void OnUnEquipButtonPressed()
    {
        if (m_UnEquipPopup != null)
        {
            int money = MainGameManager.GetClass().GetMoney(E_MONEY_TYPE.BRONZE_MONEY);
            DTSkillbookInfo pDTInfo = GameDataManager.GetClass().GetDTSkillBookInfo(m_equipSkillBook.tid);

            if (money >= pDTInfo.m_nReleaseCostValue)
            {
                m_UnEquipPopup.Show(
                    GameDataManager.GetClass().GetText(29004),
                    GameDataManager.GetClass().GetText(29964),
                    pDTInfo.m_nReleaseCostValue,
                    pDTInfo._m_releaseCostType,
                    UnEquipSkillBook
                );
            }
            else
            {
                YesNoPopup popup = SystemCommonPopupManager.Instance.GetPopup<YesNoPopup>();
                if (popup != null)
                {
                    popup.Show((b) => {
                        if (b)
                        {
                            SystemCommonPopupManager.Instance.ShowItemBuyPopup(E_SHOP_TAB.SHOP_TAB_4);
                        }
                    },
                    GameDataManager.GetClass().GetText(29004),
                    string.Format("{0}{1}", GameDataManager.GetClass().GetEnumText(E_MONEY_TYPE.BRONZE_MONEY), GameDataManager.GetClass().GetStaticText(30000738)),
                    string.Empty
                    );
                }
            }
        }
    }

    /// <summary>
    /// Only a yes answer sends the request; the reply is handled in RecvUnEquipSkillbook.
    /// </summary>
    void UnEquipSkillBook(bool yes)
    {
        if (yes)
        {//장착해제 보내기
            IFunNetworkManager.Instance.ReqUnEquipSkillbook(skillTid, m_equipSkillBook.uid, skill_book_slot_index,
                RecvUnEquipSkillbook);
        }
    }

    void OnLevelUpButtonPressed()
    {
        // Hide does not clear m_equipSkillBook, so it can still be passed to the level-up
        // controller after the panel closes.
        Hide();

        SkillBookLevelUpController levelupController = LobbySkillController.GetClass().GetBookLeveupController();
        levelupController.Show(m_equipSkillBook);
    }

    /// <summary>
    /// Passes the equipped book (which may be null), the chosen book and the slot to the confirm
    /// popup. It then clears the uid and marks so the list shows no selection while the popup is
    /// open.
    /// </summary>
    void OnUseButtonPressed()
    {
        if (m_selectSkillBook != null)
        {
            SkillLearnConfirmPopup confirmPopup = LobbySkillController.GetClass().GetConfirmPopup();
            confirmPopup.Init(m_equipSkillBook, m_selectSkillBook, skill_book_slot_index);
            confirmPopup.WarningConfirmPopupShow();

            skill_book_Uid = string.Empty;
            m_scrollview.CheckDisAble();
        }
        else
        {
            OKPopup popup = SystemCommonPopupManager.Instance.GetPopup<OKPopup>();
            if (popup != null)
            {
                popup.Show((b) => { },
                    GameDataManager.GetClass().GetText(29004),
                    GameDataManager.GetClass().GetStaticText(30000848),
                    string.Empty
                    );
            }
        }
    }

    /// <summary>
    /// Returns without action when there is no received object. Any result other than OK only gets
    /// logged.
    /// </summary>
    void RecvUnEquipSkillbook(RequestIFun reqIFun)
    {        
        if(reqIFun.m_objRecv == null)
        {
            return;
        }

        the_nine_messages_game_skill.ResUnEquipSkillbook recvMessage = reqIFun.m_objRecv as the_nine_messages_game_skill.ResUnEquipSkillbook; 
        Fun.FunDebug.Log("Received an echo message: {0}", recvMessage.result);

        if (recvMessage.result == the_nine_messages_result.E_PROTO_RESULT.OK)
        {
            PbufCharacter pChar = MainGameManager.GetClass().GetSelectedCharacter();
            // Combat power is read before UpdateSkill, so the popup compares the value from before
            // the unequip.
            var currentCombatPower = (int)pChar.GetCombatPower(MainGameManager.GetClass().NetUserInfoMine);

            pChar.UpdateSkill(recvMessage.skill);
            // m_equipSkillBook still refers to the removed book here; the Show call at the end
            // replaces it with null.
            DTSkillbookInfo pDT = GameDataManager.GetClass().GetDTSkillBookInfo(m_equipSkillBook.tid);
            int nextCombatPower = pDT.m_nCombatPower;
            // The change is always reported as a decrease, with the removed book's table combat
            // power as the second value.
            bool is_increase = false;
            PopupChangeCombatPower changeCombatPower = SystemCommonPopupManager.Instance.GetPopup<PopupChangeCombatPower>();
            if (changeCombatPower != null)
            {
                changeCombatPower.Show(currentCombatPower, nextCombatPower, is_increase);
            }

            PbufAccountInven inven = MainGameManager.GetClass().NetUserInfoMine.Inven;
            inven.UpdateSkillBookItem(recvMessage.skillbook);

            MainGameManager.GetClass().UpdateMoney(recvMessage.money);
            if (LobbySubTopBarController.GetClass() != null)
            {
                LobbySubTopBarController.GetClass().UpdateMoney();
            }

            // Redraws the slot as empty and rebuilds the list, which now includes the unequipped
            // book.
            Show(null, skillTid, skill_book_slot_index);
        }
    }
}
