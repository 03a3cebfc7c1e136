/*
 * Runs the guild creation popup, where the player types a name, builds an emblem and pays the
 * grade-1 creation cost. The emblem parts are edited through the radio tabs and SymbolScrollView,
 * or all at once by OnRandomSymbol, and are summed into unity_symbolID the same way as in the
 * emblem-change popup. Show clears the name, resets the emblem and subscribes UpdateMoney, which
 * refreshes the price and the create button. OnCreateGuild validates the name, checks the diamond
 * balance and sends a create request; the popup stays open until RecvCreateGuild sees success.
 * OnEnable and OnDisable load and release the goods icon atlas and register with KeyListener.
 */
using UnityEngine;
using the_nine_define;
using the_nine_messages_result;
using the_nine_messages_game_guild;
using System.Text.RegularExpressions;
using System.Linq;
using System.Collections.Generic;

public class GuildCreatePopup : MonoBehaviour 
{
    private const int EMBLEM_TYPE_MAIN = 1;
    private const int EMBLEM_TYPE_COLOR = 2;
    private const int EMBLEM_TYPE_OUTLINE = 3;

    public int symbol_main = 11;
    public int symbol_bg = 1100;
    public int symbol_outline = 110000;

    /// <summary>
    /// Packed emblem id sent with the create request: color_tid * 1000000 + main + background +
    /// outline, which is 13111111 for the defaults.
    /// </summary>
    public int unity_symbolID;
    public int color_tid;

    public CRadioBtnCtrl m_radioTab;
    public SymbolScrollView m_scrollview;

    private CButton btnClose;
    private CButton btnCreate;
    private CButton btnRandomSymbol;

    public UISprite[] spr_symbol;

    UILabel lbl_create_price;

    UIInput m_inputSearch;

    private System.Action<int, int> endCallback;

    int symbol_type;

    string guild_name = string.Empty;

    /// <summary>
    /// Written by CheckGuildName and read by UpdateMoney to decide whether the create button is
    /// enabled; it starts false, so the button is enabled until the first check runs.
    /// </summary>
    bool isNullName = false;

    /// <summary>
    /// Must run before Show: it finds the child widgets by path and wires the tab and button
    /// handlers.
    /// </summary>
    public void Init()
    {
        m_radioTab.m_funcSelect = OnRadioChange;

        btnClose = transform.FindChild("Common/btnClose").GetComponent<CButton>();
        btnClose.m_btnFun = Hide;

        btnCreate = transform.FindChild("Common/btn_create").GetComponent<CButton>();
        btnCreate.m_btnFun = OnCreateGuild;

        btnRandomSymbol = transform.FindChild("Common/btn_random").GetComponent<CButton>();
        btnRandomSymbol.m_btnFun = OnRandomSymbol;

        lbl_create_price = transform.FindChild("Gold/lbl_price").GetComponent<UILabel>();
        lbl_create_price.text = string.Empty;

        m_inputSearch = transform.FindChild("input_guild_name").GetComponent<UIInput>();
    }

    void OnEnable()
    {
        // Keeps the goods icon atlas loaded while the popup is active; OnDisable releases it.
        UIAtlasManager.Instance.LoadUIAtlasMat(E_ATLAS_TYPE.GoodsIconAtlas);
        KeyListener.GetClass().AddPopupObj(this.gameObject);

    }

    void OnDisable()
    {
        // The check skips the unload when no atlas manager instance exists.
        if (UIAtlasManager.Instance != null)
        {
            UIAtlasManager.Instance.UnLoadUIAtlasMat(E_ATLAS_TYPE.GoodsIconAtlas);
        }
        KeyListener.GetClass().RemovePopup(this.gameObject);
    }

    public void Show()
    {
        this.gameObject.SetActive(true);

        MainGameManager.GetClass().UpdateMoneyEvent += UpdateMoney;
        // Clears the previous name; isNullName keeps its last value until CheckGuildName runs
        // again.
        m_inputSearch.value = string.Empty;

        // Called once directly so the price and button are right before any money event arrives.
        UpdateMoney();

        // Resets the emblem parts to the defaults each time: 13111111 = 13*1000000 + 11 + 1100 +
        // 110000.
        color_tid = 13;
        symbol_main = 11;
        symbol_bg = 1100;
        symbol_outline = 110000;
        unity_symbolID = 13111111;

        SetSymbolImage(unity_symbolID);

        // Selects the first tab without firing its callback, so the direct OnRadioChange call
        // resets the scroll view only once.
        m_radioTab.SetSelectWithOutCallback(EMBLEM_TYPE_MAIN);
        OnRadioChange(EMBLEM_TYPE_MAIN);
    }

    /// <summary>
    /// Reads the grade-1 cost on every call, writes it to the label, and colours it white when the
    /// balance in that grade's money type covers it, red otherwise. The button state here depends
    /// only on isNullName; the two-character rule is applied only in CheckGuildName.
    /// </summary>
    void UpdateMoney()
    {
        DTClanGrade dtClanGrade = GameDataManager.GetClass().GetDTClanGrade(1);
        lbl_create_price.text = string.Format("{0}", dtClanGrade.nCostValue01.SetCountComma());

        int user_have_money = MainGameManager.GetClass().GetMoney(dtClanGrade.m_nMoneyType01);
        if (user_have_money >= dtClanGrade.nCostValue01)
        {
            lbl_create_price.color = Color.white;
        }
        else
        {
            lbl_create_price.color = Color.red;
        }

        bool bTwoWordName = isNullName? false : true;

        btnCreate.SetActiveButton(bTwoWordName);
    }

    void Hide()
    {
        this.gameObject.SetActive(false);
        MainGameManager.GetClass().UpdateMoneyEvent -= UpdateMoney;
    }

    /// <summary>
    /// Stores the scroll view's pick in the part for the active tab: one id for main or colour, two
    /// (background, then outline) for the outline tab. It then recomputes the packed id and redraws
    /// the emblem.
    /// </summary>
    private void SetSymbolIcon(List<int> listTid)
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
        // For example, picking colour 14 with the other defaults gives 14111111.
        unity_symbolID = symbol_main+symbol_bg+symbol_outline+color_tid*1000000;
        print(string.Format(GameDataManager.GetClass().GetStaticText(30000763), color_tid, symbol_main, symbol_bg, symbol_outline));
        print(string.Format(GameDataManager.GetClass().GetStaticText(30000764), unity_symbolID));
        SetSymbolImage(unity_symbolID);
    }

    /// <summary>
    /// Uses the part fields rather than the argument, and indexes a three-item list, so spr_symbol
    /// holds at most three sprites.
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

            // Only marks whose table type is the colour type are tinted; a null RGB leaves the
            // sprite as loaded.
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

    /// <summary>
    /// Passes the tab and the part currently chosen for it (the outline tab sends symbol_outline);
    /// the new pick comes back through CallbackSymbolID.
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
    /// Enables create only for a non-empty name of at least two characters: "A" disables it and
    /// "AB" enables it.
    /// </summary>
    public void CheckGuildName()
    {
        string guildName = m_inputSearch.value;
        isNullName = string.IsNullOrEmpty(guildName);

        bool lengthCheck = guildName.Length >= 2;
       
        if (!isNullName && lengthCheck)
        {
            btnCreate.SetActiveButton(true);
        }
        else
        {
            btnCreate.SetActiveButton(false);
        }
    }

    public void CallbackSymbolID(List<int> id)
    {
        SetSymbolIcon(id);
    }

    /// <summary>
    /// Returns false on the first hyphen, underscore or newline found, so "my-guild" fails and
    /// "myguild" passes.
    /// </summary>
    private bool CheckSpecialChar(string msg)
    {
        string[] checkWord = new string[]{ "-","_","\n"};

        for (int i = 0; i < checkWord.Length; i++) {

            if(msg.Contains(checkWord[i]))
            {
                return false;
            }
        }

        return true;
    }

    void OnCreateGuild()
    {
        // Re-reads the field so validation does not depend on the button state.
        guild_name = m_inputSearch.value;

        if (!string.IsNullOrEmpty(guild_name))
        {       
			// Allows only ASCII letters, digits and precomposed Hangul syllables.
			Regex blinkReg = new Regex(@"^[a-zA-Z0-9가-힣]*$");

			bool bNameCheck = blinkReg.IsMatch(guild_name);
			bool nameSpecialCharacterCheck = CheckSpecialChar(guild_name);

			// When the language string contains "ta", the pattern above is skipped and only the
			// special-character and taboo checks apply.
			if (GameDataManager.GetClass().m_strNowLangage.Contains ("ta")) {
				if(nameSpecialCharacterCheck)
				{
					bool bTabooWordsCheck = GameDataManager.GetClass().isTabooWord(guild_name);
					
					if(!bTabooWordsCheck)
					{
						// The cost comes from grade 1, the same row UpdateMoney shows, but this
						// check always reads the diamond balance.
						DTClanGrade dtClanGrade = GameDataManager.GetClass().GetDTClanGrade(1);
						
						int Take_Dia = dtClanGrade.nCostValue01;
						
						//돈을 체크하자.
						int user_have_money = MainGameManager.GetClass().GetMoney(E_MONEY_TYPE.E_MONEY_DIAMOND);
						
						if (user_have_money >= Take_Dia)
						{
							// Sends the name, an empty second string, the packed emblem id and the
							// anyone-join type. The popup stays open until RecvCreateGuild handles
							// the reply.
							Singleton<IFunNetworkManager>.Instance.RequestCreateGuild(guild_name, string.Empty, unity_symbolID, E_GUILD_JOIN_TYPE.E_GUILD_JOIN_ANYONE, RecvCreateGuild);
						}
						else
						{
							// When diamonds are short, a yes answer opens the package tab of the
							// shop, not the diamond package tab used by the rename popup.
							YesNoPopup youknot_Popup = SystemCommonPopupManager.Instance.GetPopup<YesNoPopup>();
							
							if (youknot_Popup != null)
							{
								//패키지 상점으로 이동합시다. 확인 팝업
								youknot_Popup.Show(delegate(bool b)
								                   {
									if (b)
									{
										SystemCommonPopupManager.Instance.ShowItemBuyPopup(E_SHOP_TAB.E_SHOP_TAB_PACKAGE);
										return;
									}
								}, GameDataManager.GetClass().GetText(29004), GameDataManager.GetClass().GetStaticText(30000765), string.Empty);
							}
						}	
					}
					else
					{
						CreateFailPopup();
					}
				}
				else
				{
					CreateFailPopup();
				}
			} else {  //공통.
				if(bNameCheck && nameSpecialCharacterCheck)
				{
					bool bTabooWordsCheck = GameDataManager.GetClass().isTabooWord(guild_name);
					
					if(!bTabooWordsCheck)
					{
						DTClanGrade dtClanGrade = GameDataManager.GetClass().GetDTClanGrade(1);
						
						int Take_Dia = dtClanGrade.nCostValue01;
						
						//돈을 체크하자.
						int user_have_money = MainGameManager.GetClass().GetMoney(E_MONEY_TYPE.E_MONEY_DIAMOND);
						
						if (user_have_money >= Take_Dia)
						{
							Singleton<IFunNetworkManager>.Instance.RequestCreateGuild(guild_name, string.Empty, unity_symbolID, E_GUILD_JOIN_TYPE.E_GUILD_JOIN_ANYONE, RecvCreateGuild);
						}
						else
						{
							YesNoPopup youknot_Popup = SystemCommonPopupManager.Instance.GetPopup<YesNoPopup>();
							
							if (youknot_Popup != null)
							{
								//패키지 상점으로 이동합시다. 확인 팝업
								youknot_Popup.Show(delegate(bool b)
								                   {
									if (b)
									{
										SystemCommonPopupManager.Instance.ShowItemBuyPopup(E_SHOP_TAB.E_SHOP_TAB_PACKAGE);
										return;
									}
								}, GameDataManager.GetClass().GetText(29004), GameDataManager.GetClass().GetStaticText(30000765), string.Empty);
							}
						}	
					}
					else
					{
						CreateFailPopup();
					}
				}
				else
				{
					CreateFailPopup();
				}
			}
		}
        else
        {
            // An empty name gets its own message instead of the generic failure.
            OKPopup ok_Popup = SystemCommonPopupManager.Instance.GetPopup<OKPopup>();
            
            if (ok_Popup != null)
            {
                ok_Popup.Show(null, GameDataManager.GetClass().GetText(29004), GameDataManager.GetClass().GetStaticText(30000766), string.Empty);
            }
        }
    }

    /// <summary>
    /// Shared message for a disallowed character or a taboo word; nothing is shown if no OK popup
    /// is available.
    /// </summary>
    void CreateFailPopup()
    {
        OKPopup ok_Popup = SystemCommonPopupManager.Instance.GetPopup<OKPopup>();
        
        if (ok_Popup != null)
        {
            ok_Popup.Show(null, GameDataManager.GetClass().GetText(29004), GameDataManager.GetClass().GetText(29084), string.Empty);
        }
    }

    void OnRandomSymbol()
    {
        symbol_main = GameDataManager.GetClass().RandomSybolID(EMBLEM_TYPE_MAIN,0);
        symbol_outline = GameDataManager.GetClass().RandomSybolID(EMBLEM_TYPE_OUTLINE,0);
        // The background follows from the outline by integer division; for example, 110000 / 100 =
        // 1100.
        symbol_bg = symbol_outline / 100;
        color_tid = GameDataManager.GetClass().RandomColorTid();

        // Same sum as in SetSymbolIcon, written in a different order.
        unity_symbolID = color_tid * 1000000 + symbol_main + symbol_bg + symbol_outline;
        SetSymbolImage(unity_symbolID);
    }

    /// <summary>
    /// Ignores a reply with no payload. On a success result it hides the popup, applies the
    /// returned money, refreshes the top bar and hides GuildController's m_nonSubController. Any
    /// other result leaves the popup open with no message.
    /// </summary>
    private void RecvCreateGuild(RequestIFun reqIFun)
    {
        if (reqIFun.m_objRecv == null)
        {
            return;
        }

        ResCreateGuild resCreateGuild = reqIFun.m_objRecv as ResCreateGuild;

        if (resCreateGuild.result == E_PROTO_RESULT.RESULT_SUCCESSS)
        {
            Hide();
            // The balance is taken from the server reply rather than reduced locally.
            MainGameManager.GetClass().UpdateMoney(resCreateGuild.money);
            LobbySubTopBarController.GetClass().UpdateMoney();
            GuildController.GetClass().m_nonSubController.Hide();
        }
    }
}
