/*
 * Lets the user edit a notice: Init looks up the buttons and input and stores a callback, Show
 * activates the popup prefilled with the current notice, and the change button validates the text
 * before hiding and handing it to the callback. Init must run before Show.
 */
using UnityEngine;
using System.Text.RegularExpressions;

public class ChangeNotiPopup : MonoBehaviour{

    UIInput m_inputSearch;

    CButton btn_close;
    CButton btn_ok;

    System.Action<string> cickCallback;

    string str_notice = string.Empty;

    public void Init(System.Action<string> _cickCallback)
    {
        btn_close = transform.FindChild("btnClose").GetComponent<CButton>();
        btn_close.m_btnFun = Hide;

        btn_ok = transform.FindChild("btn_change").GetComponent<CButton>();
        btn_ok.m_btnFun = OnChangeNotice;
        m_inputSearch = transform.FindChild("input_guild_name").GetComponent<UIInput>();

        cickCallback = _cickCallback;
    }

    public void Show(string notice)
    {
        this.gameObject.SetActive(true);
		m_inputSearch.value = notice;
    }

	void Hide()
    {
        this.gameObject.SetActive(false);
    }

	void OnChangeNotice()
	{
		str_notice = m_inputSearch.value;
		// Empty text or text under ten characters skips the pattern check and shows a message
		// popup.
		if (false == string.IsNullOrEmpty (str_notice) && str_notice.Length >= 10) {

            // The start of the text must be Hangul, Latin letters, digits, underscore, whitespace,
            // CJK ideographs, hyphens or brackets.
            Regex regex = new Regex("^(([가-힣\\s]|[a-zA-Z0-9_\\s]|[\\u4e00-\\u9fa5]|[\\-\\[\\]\\(\\)\\{\\}])+)");

            bool match = regex.IsMatch(str_notice);
            if (match)
            {
                // Hiding comes before the callback.
                Hide();
                cickCallback(str_notice);
            }
            else
            {
                OKPopup popup = SystemCommonPopupManager.Instance.GetPopup<OKPopup>();
                // A null popup leaves the rejection silent.
                if (null != popup)
                {
                    popup.Show(null, GameDataManager.GetClass().GetText(29004), GameDataManager.GetClass().GetText(29084), string.Empty);
                }
            }
		} else {
            OKPopup popup = SystemCommonPopupManager.Instance.GetPopup<OKPopup>();
            if (null != popup)
            {
                popup.Show(null, GameDataManager.GetClass().GetText(29004), GameDataManager.GetClass().GetStaticText(30000762), string.Empty);
            }
        }
	}
}
