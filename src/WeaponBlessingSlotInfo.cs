/*
 * Shows one soul stone slot of the selected character and handles its equip and ready buttons.
 * SetSlotInfo reads the slot and soul stone for m_type and shows the lock or active panel. It
 * fills the name and description labels from the data table row for the current level, or level 1
 * when locked, and shows the equipped item. It then draws experience progress toward the next
 * level. Last, it labels the equip button by comparing the slot uid with the controller's selected
 * uid. OnBtnEquip relies on the slot and mode stored by the last SetSlotInfo call, so a refresh
 * must come before the button is used.
 */
using UnityEngine;

using the_nine_define;
using the_nine_messages_game;
using the_nine_messages_game_account;
using the_nine_messages_game_item;


public class WeaponBlessingSlotInfo : MonoBehaviour {

    /// <summary>
    /// Fixed per instance; it chooses the character slot, soul stone, data rows, texts and the type
    /// passed to both popups.
    /// </summary>
    public E_SOULSTONE_TYPE m_type;

    public TweenAnimationDelay obj_soulStoneAction;
    public UILabel m_labelMobName;
    public UILabel m_labelName;
    public UILabel m_labelDec1;
    public UILabel m_labelDec2;
    public CItemSlot m_itemSlot;

    public CButton m_btnGoReady;
    public CButton m_btnEquip;

    public UISprite m_sprExpBar;
    public UILabel m_labelExpRate;


    public GameObject m_objLockInfo;
    public GameObject m_objActiveInfo;

    /// <summary>
    /// Stored by SetSlotInfo and read by OnBtnEquip for its uid comparison.
    /// </summary>
    private PbufSoulStoneSlot m_slot = null;
    /// <summary>
    /// Copy of the controller's equip mode taken at the last refresh.
    /// </summary>
    private bool m_bEquipMode = false;

    // Use this for initialization
    void Start()
    {
        // Either button may be left unassigned; only assigned buttons get a handler.
        if (m_btnEquip != null)
        {
            m_btnEquip.m_btnFun = OnBtnEquip;
        }
        if (m_btnGoReady != null)
        {
            m_btnGoReady.m_btnFun = OnBtnReady;
        }
    }
	
	// Update is called once per frame
	void Update ()
    {
	
	}

    public void SetSlotInfo(bool bEquipMode)
    {
        m_bEquipMode = bEquipMode;

        PbufAccountInven pAccInven = MainGameManager.GetClass().NetUserInfoMine.Inven;
        PbufCharacter pCharacter = MainGameManager.GetClass().GetSelectedCharacter();
        PbufSoulStoneSlot pSlot = PbufCharacterExtensions.GetWeaponBlessingSlot(pCharacter, m_type);
        PbufSoulStone pSoul = PbufCharacterExtensions.GetSoulStone(pCharacter, m_type);

        DTWeaponBlessingInfo curData = null;
        DTWeaponBlessingInfo nextWeaponBlassing = null;
        m_slot = pSlot;

        // Level 0 means the stone is locked: the lock panel is shown and the item slot is left as
        // it was.
        if (pSoul.level == 0)
        {
            m_objLockInfo.SetActive(true);
            m_objActiveInfo.SetActive(false);
        }
        else
        {
            m_objLockInfo.SetActive(false);
            m_objActiveInfo.SetActive(true);
            obj_soulStoneAction.DelayPlayAction();

            PbufEquipItem pEquipItem = pAccInven.FindEquipItemFromAllItemList(pSlot.uid);

            // The item slot is hidden when no inventory item matches the slot uid.
            if (pEquipItem == null)
            {
                m_itemSlot.gameObject.SetActive(false);
            }
            else
            {
                m_itemSlot.gameObject.SetActive(true);
            }
        }


        // The three cases differ only in their text ids; any other type skips label and item
        // setup.
        switch (m_type)
        {
            case E_SOULSTONE_TYPE.SHOUT:
                if (pSoul.level == 0)
                {
                    // A locked stone still shows level 1 data, so the name reads as that level.
                    curData = GameDataManager.GetClass().GetDTWeaponBlessingInfo(m_type, 1);
                }
                else
                {
                    curData = GameDataManager.GetClass().GetDTWeaponBlessingInfo(m_type, pSoul.level);
                }
                m_labelName.text = GameDataManager.GetClass().GetText(curData.nTidForName) + " Lv " + curData.nLv.ToString();
                m_labelDec1.text = GameDataManager.GetClass().GetStaticText(30000866);
                // The ability value is truncated to an int and wrapped in green color markup, so
                // 12.7 shows as 12.
                m_labelDec2.text = GameDataManager.GetClass().GetStaticText(30000867) + "[00ff00]" + ((int)curData.fAbilityValue) +"[-] % " +GameDataManager.GetClass().GetStaticText(30000741);

                PbufEquipItem pSlotItemShout = pAccInven.FindEquipItemFromAllItemList(pSlot.uid);
                if (pSlotItemShout != null)
                {
                    // An item with tid 0 is shown as an empty slot; when the lookup finds nothing,
                    // SetItemID is not called at all.
                    if(pSlotItemShout.tid != 0)
                    {
                        m_itemSlot.SetItemID(pSlotItemShout, E_CATEGORY_TYPE.ITEM_EQUIP);
                    }
                    else
                    {
                        m_itemSlot.SetItemID(null, E_CATEGORY_TYPE.ITEM_EQUIP);
                    }
                }
                break;

            case E_SOULSTONE_TYPE.SLEEP:
                if (pSoul.level == 0)
                {
                    curData = GameDataManager.GetClass().GetDTWeaponBlessingInfo(m_type, 1);
                }
                else
                {
                    curData = GameDataManager.GetClass().GetDTWeaponBlessingInfo(m_type, pSoul.level);
                }
                m_labelName.text = GameDataManager.GetClass().GetText(curData.nTidForName) + " Lv " + curData.nLv.ToString();
                m_labelDec1.text = GameDataManager.GetClass().GetStaticText(30000868);
                m_labelDec2.text = GameDataManager.GetClass().GetStaticText(30000869) + "[00ff00]" + ((int)curData.fAbilityValue) + "[-] % " + GameDataManager.GetClass().GetStaticText(30000741);

                PbufEquipItem pSlotSleep = pAccInven.FindEquipItemFromAllItemList(pSlot.uid);
                if (pSlotSleep != null)
                {
                    if (pSlotSleep.tid != 0)
                    {
                        m_itemSlot.SetItemID(pSlotSleep, E_CATEGORY_TYPE.ITEM_EQUIP);
                    }
                    else
                    {
                        m_itemSlot.SetItemID(null, E_CATEGORY_TYPE.ITEM_EQUIP);
                    }
                }
                break;
            case E_SOULSTONE_TYPE.BITE:
                if (pSoul.level == 0)
                {
                    curData = GameDataManager.GetClass().GetDTWeaponBlessingInfo(m_type, 1);
                }
                else
                {
                    curData = GameDataManager.GetClass().GetDTWeaponBlessingInfo(m_type, pSoul.level);
                }
                m_labelName.text = GameDataManager.GetClass().GetText(curData.nTidForName) + " Lv " + curData.nLv.ToString();
                m_labelDec1.text = GameDataManager.GetClass().GetStaticText(30000870);
                m_labelDec2.text = GameDataManager.GetClass().GetStaticText(30000871) + "[00ff00]" + ((int)curData.fAbilityValue) + "[-] % " + GameDataManager.GetClass().GetStaticText(30000741);

                PbufEquipItem pSlotBite = pAccInven.FindEquipItemFromAllItemList(pSlot.uid);
                if (pSlotBite != null)
                {
                    if (pSlotBite.tid != 0)
                    {
                        m_itemSlot.SetItemID(pSlotBite, E_CATEGORY_TYPE.ITEM_EQUIP);
                    }
                    else
                    {
                        m_itemSlot.SetItemID(null, E_CATEGORY_TYPE.ITEM_EQUIP);
                    }
                }
                break;
        }


        int nNeedEXPForLvUp = 0;
        int nNowCurExp = pSoul.exp;

        // No row for the next level means max level: the bar is full, the label reads MAX, and no
        // rate is computed.
        nextWeaponBlassing = GameDataManager.GetClass().GetDTWeaponBlessingInfo(m_type, pSoul.level + 1);

        if (nextWeaponBlassing == null)
        {
            m_labelExpRate.text = "MAX";
            m_sprExpBar.fillAmount = 1;

            nextWeaponBlassing = curData;
        }
        else
        {
            // Both thresholds are taken as cumulative, so progress is measured within the current
            // level. With a current-level threshold of 100, a next-level threshold of 250 and 175
            // exp, the gap is 150, the exp into the level is 75, and the bar is at 0.5.
            nNeedEXPForLvUp = nextWeaponBlassing.nNeedExpForLvUp - curData.nNeedExpForLvUp;
            nNowCurExp = nNowCurExp - curData.nNeedExpForLvUp;

            float fPercent = (float)((double)nNowCurExp / nNeedEXPForLvUp);
            // Only the upper end is capped; a ratio above 1 becomes a full bar.
            if (fPercent >= 1.0f)
                fPercent = 1.0f;

            // When both the exp and the gap are 0, the double division gives NaN, which is not
            // caught by the cap above; this check turns it into an empty bar.
            if (nNowCurExp == 0)
            {
                fPercent = 0;
            }

            m_sprExpBar.fillAmount = fPercent;
            // One decimal place using the current culture, so 0.5 becomes 50.0%.
            string strPercent = string.Format("{0:F1}", (fPercent * 100)) + "%";

            m_labelExpRate.text = strPercent;
        }

        // In the lobby the label is set only while the weapon blessing sub screen is selected; a
        // missing lobby UI manager returns before touching it.
        if (MainGameManager.GetClass().m_nowSceneType == E_SCENE_TYPE.LOBBY)
        {
            if (LobbySceneUIManager.GetClass() == null)
            {
                return;
            }
            if (LobbySceneUIManager.GetClass().m_nowSelectUISubType == E_LOBBY_UI_SUB_TYPE.WEAPON_BLESSING)
            {
                // The same uid match that picks this label decides unequip mode in OnBtnEquip, so
                // the label and the popup mode agree.
                if (m_slot.uid == WeaponBlessingBaseController.GetClass().m_equipModeSelectItemUId)
                {
                    UILabel label = m_btnEquip.transform.FindChild("Label").GetComponent<UILabel>();
                    label.text = GameDataManager.GetClass().GetStaticText(30000872);
                }
                else
                {
                    UILabel label = m_btnEquip.transform.FindChild("Label").GetComponent<UILabel>();
                    label.text = GameDataManager.GetClass().GetStaticText(30000873);
                }
            }
        }
        else if (MainGameManager.GetClass().m_nowSceneType == E_SCENE_TYPE.LOBBY_PVP || MainGameManager.GetClass().m_nowSceneType == E_SCENE_TYPE.REAL_TIME_PVP_LOBBY_1_1)
        {
            if (m_slot.uid == WeaponBlessingBaseController.GetClass().m_equipModeSelectItemUId)
            {
                UILabel label = m_btnEquip.transform.FindChild("Label").GetComponent<UILabel>();
                label.text = GameDataManager.GetClass().GetStaticText(30000872);
            }
            else
            {
                UILabel label = m_btnEquip.transform.FindChild("Label").GetComponent<UILabel>();
                label.text = GameDataManager.GetClass().GetStaticText(30000873);
            }
        }
    }



    void OnBtnEquip()
    {
        // Presses do nothing outside equip mode or while the stone is locked.
        if (m_bEquipMode == false)
            return;

        PbufCharacter pCharacter = MainGameManager.GetClass().GetSelectedCharacter();
        PbufSoulStone pSoul = PbufCharacterExtensions.GetSoulStone(pCharacter, m_type);

        if (pSoul.level == 0)
        {
            return;
        }

        bool bUnEquip = false;
        // Pressing the slot whose uid is the currently selected one opens the popup to unequip.
        if (m_slot.uid == WeaponBlessingBaseController.GetClass().m_equipModeSelectItemUId)
        {
            bUnEquip = true;
        }


        // With a lobby UI manager present, the popup opens only on the weapon blessing sub screen;
        // without one, it opens through the controller if the controller exists.
        if (LobbySceneUIManager.GetClass() != null)
        {
            if (LobbySceneUIManager.GetClass().m_nowSelectUISubType == E_LOBBY_UI_SUB_TYPE.WEAPON_BLESSING)
            {
                WeaponBlessingBaseController.GetClass().ShowPopupEquipWeaponBlassing(true, m_type, bUnEquip);
            }
        }
        else if (WeaponBlessingBaseController.GetClass() != null)
        {
            WeaponBlessingBaseController.GetClass().ShowPopupEquipWeaponBlassing(true, m_type, bUnEquip);
        }

        Singleton<TutorialManager>.Instance.PlayTutorial(eMain_Tutorial_Steps.Use_Soul_Stone);
    }

    void OnBtnReady()
    {
        // Opens the ready popup for this slot's type and then calls ActiveAction with false.
        SinsuBattleBaseController.GetClass().ShowPopupSinsuBattleReady(true, m_type);
        SinsuBattleBaseController.GetClass().ActiveAction(false);
    }
}
