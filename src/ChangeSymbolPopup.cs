/*
 * Runs the popup for choosing a new guild emblem and returns the packed emblem id through a
 * callback. The emblem is kept as four parts: main mark, background, outline and colour id. The
 * radio tabs and SymbolScrollView edit these one at a time, and OnRandomSymbol sets them all at
 * once. After every change the parts are summed into unity_symbolID and the sprites are redrawn
 * from the mark table. Show resets to the default emblem and subscribes to money updates, Hide
 * unsubscribes, and OnChangeSymbol hands the id to the callback only when the balance covers the
 * price.
 */
using UnityEngine;
using the_nine_define;
using the_nine_messages_result;
using System.Collections.Generic;

public class ChangeSymbolPopup : MonoBehaviour
{
    /// <summary>
    /// Tab values passed by m_radioTab and on to SymbolScrollView; EMBLEM_TYPE_COLOR is also
    /// compared against the mark table's nType.
    /// </summary>
    private const int EMBLEM_TYPE_MAIN = 1;
    private const int EMBLEM_TYPE_COLOR = 2;
    private const int EMBLEM_TYPE_OUTLINE = 3;

    public int symbol_main = 11;
    public int symbol_bg = 1100;
    public int symbol_outline = 110000;

    /// <summary>
    /// Packed emblem id: color_tid * 1000000 + symbol_main + symbol_bg + symbol_outline. The
    /// defaults give 13*1000000 + 11 + 1100 + 110000 = 13111111.
    /// </summary>
    public int unity_symbolID;
    public int color_tid;

    public CRadioBtnCtrl m_radioTab;
    public SymbolScrollView m_scrollview;

    private CButton btnClose;
    private CButton btnCreate;
    private CButton btnInputName;
    private CButton btnRandomSymbol;

    /// <summary>
    /// Drawn in the order main, background, outline; SetSymbolImage indexes a three-item list, so
    /// this array holds at most three sprites.
    /// </summary>
    public UISprite[] spr_symbol;

    UILabel lbl_change_price;

    private System.Action<int> clickCallback;

    int change_price = 0;

    int symbol_type;

    public void Init(System.Action<int> _clickCallback)
    {
        m_radioTab.m_funcSelect = OnRadioChange;

        btnClose = transform.FindChild("Common/btnClose").GetComponent<CButton>();
        btnClose.m_btnFun = Hide;

        btnCreate = transform.FindChild("Common/btn_change").GetComponent<CButton>();
        btnCreate.m_btnFun = OnChangeSymbol;

        btnRandomSymbol = transform.FindChild("Common/btn_random").GetComponent<CButton>();
        btnRandomSymbol.m_btnFun = OnRandomSymbol;

        lbl_change_price = transform.FindChild("Gold/lbl_price").GetComponent<UILabel>();
        lbl_change_price.text = string.Empty;

        clickCallback = _clickCallback;
    }

    void OnEnable()
    {
        // Registers with KeyListener whenever the object becomes active, so the SetActive calls in
        // Show and Hide also drive this registration.
        KeyListener.GetClass().AddPopupObj(this.gameObject);
    }

    void OnDisable()
    {
        KeyListener.GetClass().RemovePopup(this.gameObject);
    }

    public void Show()
    {
        this.gameObject.SetActive(true);
        MainGameManager.GetClass().UpdateMoneyEvent += UpdateMoney;

        // Restores the default emblem each time, discarding any earlier unconfirmed choice;
        // 13111111 is the sum of these defaults.
        color_tid = 13;
        symbol_main = 11;
        symbol_bg = 1100;
        symbol_outline = 110000;
        unity_symbolID = 13111111;

        UpdateMoney();  
		SetSymbolImage(unity_symbolID);
        change_price = GameDataManager.GetClass().m_dtFixValue.nChangeClanMarkValue;

        lbl_change_price.text = string.Format("{0}", change_price.SetCountComma());
        // Selects the first tab without firing its callback, then calls OnRadioChange directly, so
        // the scroll view is reset exactly once.
        m_radioTab.SetSelectWithOutCallback(EMBLEM_TYPE_MAIN);
        OnRadioChange(EMBLEM_TYPE_MAIN);
    }

    void UpdateMoney()
    {
        int user_have_money = MainGameManager.GetClass().GetMoney(GameDataManager.GetClass().m_dtFixValue.m_nChangeClanMarkMoneyType);

        if (user_have_money >= change_price)
        {
            lbl_change_price.color = Color.white;
        }
        else
        {
            lbl_change_price.color = Color.red;
        }
    }

    void Hide()
    {       
        MainGameManager.GetClass().UpdateMoneyEvent -= UpdateMoney;
        this.gameObject.SetActive(false);
    }

    /// <summary>
    /// Gives the scroll view the tab and the part currently chosen for it so it can mark the
    /// selection; the outline tab passes symbol_outline, not symbol_bg.
    /// </summary>
    private void OnRadioChange(int value)
    {
        symbol_type = value;

        int current_symbolID = 0;

        if (symbol_type == EMBLEM_TYPE_MAIN)
        {
            current_symbolID = symbol_main;
        }
        else if (symbol_type == EMBLEM_TYPE_COLOR)
        {
            current_symbolID = color_tid;
        }
        else if (symbol_type == EMBLEM_TYPE_OUTLINE)
        {
            current_symbolID = symbol_outline;
        }

        m_scrollview.ResetData(value, current_symbolID, CallbackSymbolID);
    }

    /// <summary>
    /// Expects at least one id, and two for the outline tab (background first, then outline); a
    /// shorter list throws.
    /// </summary>
    public void CallbackSymbolID(List<int> listTid)
    {
        if (symbol_type == EMBLEM_TYPE_MAIN)
        {
            symbol_main = listTid[0];
        }
        else if (symbol_type == EMBLEM_TYPE_COLOR)
        {
            color_tid = listTid[0];
        }
        else if (symbol_type == EMBLEM_TYPE_OUTLINE)
        {
            symbol_bg = listTid[0];
            symbol_outline = listTid[1];
        }

        // Recomputes the packed id from all four parts; for example, main 12 with the other
        // defaults gives 13111112.
        unity_symbolID = symbol_main+symbol_bg+symbol_outline+color_tid*1000000;
        print(string.Format(GameDataManager.GetClass().GetStaticText(30000763), color_tid, symbol_main, symbol_bg, symbol_outline));
        print(string.Format(GameDataManager.GetClass().GetStaticText(30000764), unity_symbolID));
        SetSymbolImage(unity_symbolID);
    }

    /// <summary>
    /// Draws from the part fields, not from the argument. Any mark whose table type is the colour
    /// type is tinted with color_tid's RGB, and a null RGB leaves it untinted.
    /// </summary>
    private void SetSymbolImage(int emblem)
    {
        List<int> listTid = new List<int>();
        listTid.Add(symbol_main);
        listTid.Add(symbol_bg);
        listTid.Add(symbol_outline);

        for (int i = 0; i < spr_symbol.Length; i++)
        {
            DTClanMark dt = GameDataManager.GetClass().GetDTClanMarkInfo(listTid[i]);

            UtilityEx.SetAtlasAndSpr(dt.nIconAtlasResTid, spr_symbol[i], dt.nIconName);

            if (dt.nType == EMBLEM_TYPE_COLOR)
            {
                List<int> rgb = GameDataManager.GetClass().GetColorRGB(color_tid);

                if (rgb != null)
                {
                    UtilityEx.SetTextureColor(rgb, spr_symbol[i]);
                }     
            }
        }
    }

    void OnChangeSymbol()
    {
        int user_have_money = MainGameManager.GetClass().GetMoney(GameDataManager.GetClass().m_dtFixValue.m_nChangeClanMarkMoneyType);
        if (user_have_money >= change_price)
        {
            // Hide runs before the callback, so the money handler is gone when the caller uses the
            // id.
            Hide();
            clickCallback(unity_symbolID);
        }
        else
        {
            // When money is short, a yes answer opens the diamond package tab of the shop.
            YesNoPopup youknot_Popup = SystemCommonPopupManager.Instance.GetPopup<YesNoPopup>();
            
            if (youknot_Popup != null)
            {
                //패키지 상점으로 이동합시다. 확인 팝업
                youknot_Popup.Show(delegate(bool b)
                                   {
                    if (b)
                    {
                        SystemCommonPopupManager.Instance.ShowItemBuyPopup(E_SHOP_TAB.E_SHOP_TAB_PACKAGE_DIAMOND);
                        return;
                    }
                }, GameDataManager.GetClass().GetText(29004), GameDataManager.GetClass().GetStaticText(30000760), string.Empty);
            }
        }    
    }

    void OnRandomSymbol()
    {
        symbol_main = GameDataManager.GetClass().RandomSybolID(EMBLEM_TYPE_MAIN,0);
        symbol_outline = GameDataManager.GetClass().RandomSybolID(EMBLEM_TYPE_OUTLINE,0);
        // The background is derived from the outline id by integer division; for example, 110000 /
        // 100 = 1100.
        symbol_bg = symbol_outline / 100;
        color_tid = GameDataManager.GetClass().RandomColorTid();

        unity_symbolID = color_tid * 1000000 + symbol_main + symbol_bg + symbol_outline;
        SetSymbolImage(unity_symbolID);  
    }
}
