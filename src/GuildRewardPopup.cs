/*
 * Shows a one-item reward notice: an icon for a money type with an "x" count, a title and a
 * message. Pressing OK deactivates the object and then runs the optional callback passed to Show.
 */
using UnityEngine;
using the_nine_define;

public class GuildRewardPopup : MonoBehaviour 
{
    public RewardIcon icon;
    public UILabel lbl_msg;
    public UILabel lbl_title;

    public CButton btn_ok;

    private System.Action hideCallback;

	void Start () 
    {
        btn_ok.m_btnFun = Hide;
	}

    /// <summary>
    /// Only money.type is used, to look up the icon; the displayed amount comes from value, so
    /// value 50 shows "x50".
    /// </summary>
    public void Show(the_nine_messages_game_account.PbufMoney money, int value, string title, string msg,
        System.Action _hideCallback)
    {
        this.gameObject.SetActive(true);

        DTMoneyInfo dt = GameDataManager.GetClass().GetDTMoneyInfoByType(money.type);
        icon.SetMoneyItemInfo(dt);
        icon.lbl_count.text = string.Format("x{0}", value);
        lbl_title.text = title;
        lbl_msg.text = msg;

        hideCallback = _hideCallback;
    }

    /// <summary>
    /// The callback runs after deactivation, so OnDisable has already removed the KeyListener
    /// registration.
    /// </summary>
    public void Hide()
    {
        this.gameObject.SetActive(false);

        if (hideCallback != null)
        {
            hideCallback();
        }
    }

    void OnEnable()
    {
        KeyListener.GetClass().AddPopupObj(this.gameObject);
    }

    void OnDisable()
    {
        KeyListener.GetClass().RemovePopup(this.gameObject);
    }
}
