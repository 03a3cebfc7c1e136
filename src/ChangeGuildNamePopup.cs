/*
 * Drives a popup where the player enters a new guild name, which is handed back through a
 * callback. Init must run first: it finds the child widgets by path, wires the buttons and stores
 * the callback that receives the accepted name. Show displays the current name and the rename
 * price from the fixed-value table, and subscribes UpateMoney to money updates so the price turns
 * red while the balance is short. Hide removes that subscription. OnChangeGuildName validates the
 * typed name and checks the balance again, and only then hides the popup and calls the callback;
 * any failure opens a message popup instead.
 */
using UnityEngine;
using the_nine_define;
using the_nine_messages_result;
using the_nine_messages_game_guild;
using System.Text.RegularExpressions;
using System.Linq;

public class ChangeGuildNamePopup : MonoBehaviour
{
	private CButton btnClose;

    private CButton btnChange;

    private UIInput m_inputSearch;

    /// <summary>
    /// Receives the validated new name; set by Init and called only from OnChangeGuildName, after
    /// the balance check passes.
    /// </summary>
    private System.Action<string> clickCallback;

    private UILabel lbl_price;

    UILabel lbl_pre_guildName;

    string changeGuildName = string.Empty;

    /// <summary>
    /// Cost of a rename, read from the fixed-value table in Show; both the price colour and the
    /// final balance check compare against it.
    /// </summary>
    int need_changeName_value = 0;

    bool isNullName = false;



    public void Init(System.Action<string> _cickCallback)
    {
        btnClose = this.transform.FindChild("btnClose").GetComponent<CButton>();
        // The close button just hides the popup, which also drops the money subscription.
        btnClose.m_btnFun = Hide;

        btnChange = this.transform.FindChild("btn_change").GetComponent<CButton>();
        btnChange.m_btnFun = OnChangeGuildName;

		lbl_pre_guildName = this.transform.FindChild ("lbl_pre_guildName").GetComponent<UILabel>();
        lbl_price = this.transform.FindChild("Gold/lbl_price").GetComponent<UILabel>();
        m_inputSearch = this.transform.FindChild("input_guild_name").GetComponent<UIInput>();
        clickCallback = _cickCallback;
    }

    public void Show(string guildName)
    {
        this.gameObject.SetActive(true);
		lbl_pre_guildName.text = guildName;

        m_inputSearch.label.text = GameDataManager.GetClass().GetStaticText(30000759);
		need_changeName_value = GameDataManager.GetClass().m_dtFixValue.nChangeClanNameValue;
        lbl_price.text = need_changeName_value.SetCountComma();
        // Every Show adds a handler, so each Show must be matched by one Hide, which removes it.
        MainGameManager.GetClass().UpdateMoneyEvent += UpateMoney;
        // Called once directly so the price colour is right before any money event arrives.
        UpateMoney();      
    }

    /// <summary>
    /// Colours the price white when the balance in the configured currency covers the cost, red
    /// otherwise; a balance of 90 against a cost of 100 gives red.
    /// </summary>
    void UpateMoney()
    {
        int user_have_money = MainGameManager.GetClass().GetMoney(GameDataManager.GetClass().m_dtFixValue.m_nChangeClanNameMoneyType);
        if (user_have_money >= need_changeName_value)
        {
            lbl_price.color = Color.white;
        }
        else
        {
            lbl_price.color = Color.red;
        }
    }

    /// <summary>
    /// Enables the change button only for a non-empty name of two or more characters: "A" disables
    /// it and "AB" enables it. Length counts UTF-16 chars, so one Hangul syllable counts as one.
    /// </summary>
    public void NameCheck()
    {
        string guildName = m_inputSearch.value;
        isNullName = string.IsNullOrEmpty(guildName);
        bool lengthCheck = guildName.Length >= 2;
       
        if (!isNullName && lengthCheck)
        {
            btnChange.SetActiveButton(true);
        }
        else
        {
            btnChange.SetActiveButton(false);
        }
    }

    void OnChangeGuildName()
    {
        // Reads the field again instead of relying on NameCheck, so the button state is not the
        // only guard.
        changeGuildName = m_inputSearch.value;

        if (!string.IsNullOrEmpty(changeGuildName))
        {
            // Accepts only ASCII letters, digits and precomposed Hangul syllables; "*" would also
            // match an empty string, but empty names never reach this point.
            Regex blinkReg = new Regex(@"^[a-zA-Z0-9가-힣]*$");
            bool bNameCheck = blinkReg.IsMatch(changeGuildName);
            bool nameSpecialCharacterCheck = CheckSpecialChar(changeGuildName);

			// When the language string contains "ta", the character-class pattern is not applied
			// and only the special-character and taboo checks run.
			if (GameDataManager.GetClass().m_strNowLangage.Contains ("ta")) {

				if(nameSpecialCharacterCheck)
				{
					bool bTabooWordsCheck = GameDataManager.GetClass().isTabooWord(changeGuildName);
					
					if(!bTabooWordsCheck)
					{
						// The balance is re-read at click time because it may have changed since
						// Show coloured the price.
						int user_have_money = MainGameManager.GetClass().GetMoney(GameDataManager.GetClass().m_dtFixValue.m_nChangeClanNameMoneyType);

						if (user_have_money >= need_changeName_value)
						{
							// Hide runs before the callback, so the money handler is already
							// removed when the caller acts on the name.
							Hide();
							clickCallback(changeGuildName);
						}
						else
						{
							// When money is short, asks whether to go to the shop; only a yes
							// answer opens the diamond package tab, and a no just closes the
							// question.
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
					bool bTabooWordsCheck = GameDataManager.GetClass().isTabooWord(changeGuildName);
					
					if(!bTabooWordsCheck)
					{
						int user_have_money = MainGameManager.GetClass().GetMoney(GameDataManager.GetClass().m_dtFixValue.m_nChangeClanNameMoneyType);
						if (user_have_money >= need_changeName_value)
						{
							Hide();
							clickCallback(changeGuildName);						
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
										SystemCommonPopupManager.Instance.ShowItemBuyPopup(E_SHOP_TAB.E_SHOP_TAB_PACKAGE_DIAMOND);
										return;
									}
								}, GameDataManager.GetClass().GetText(29004), GameDataManager.GetClass().GetStaticText(30000760), string.Empty);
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
            // An empty input gets its own message, separate from the generic failure shown by
            // CreateFailPopup.
            OKPopup ok_Popup = SystemCommonPopupManager.Instance.GetPopup<OKPopup>();
            
            if (ok_Popup != null)
            {
                ok_Popup.Show(null, GameDataManager.GetClass().GetText(29004), GameDataManager.GetClass().GetStaticText(30000761), string.Empty);
            }
        }
    }

    /// <summary>
    /// Shared failure message for a disallowed character or a taboo word; shows nothing if no OK
    /// popup is available.
    /// </summary>
    void CreateFailPopup()
    {
        OKPopup ok_Popup = SystemCommonPopupManager.Instance.GetPopup<OKPopup>();
        
        if (ok_Popup != null)
        {
			ok_Popup.Show(null, GameDataManager.GetClass().GetText(29004), GameDataManager.GetClass().GetText(29084), string.Empty);
        }
    }

	/// <summary>
	/// 특수문자 사용금지.
	/// </summary>
	private bool CheckSpecialChar(string msg)
	{
		// Returns false as soon as a hyphen, underscore or newline is found, so "ab_c" fails and
		// "abc" passes.
		string[] checkWord = new string[]{ "-","_","\n"};

		for (int i = 0; i < checkWord.Length; i++) {
			
			if(msg.Contains(checkWord[i]))
			{
				return false;
			}
		}

		return true;
	}

    /// <summary>
    /// Also used by the close button; removing the handler here balances the subscription added in
    /// Show.
    /// </summary>
    public void Hide()
    {
        this.gameObject.SetActive(false);
        MainGameManager.GetClass().UpdateMoneyEvent -= UpateMoney;
    }
}
