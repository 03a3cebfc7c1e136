/*
 * Shows a popup with a title, a message and a comma-formatted sell price, then hides itself and
 * reports the choice through a callback: true for OK, false for close. It is registered with
 * KeyListener only while active.
 */
using System;
using UnityEngine;

public class SimpleSellPopup : MonoBehaviour
{
    public UILabel _lblTitle;
    public UILabel _lblMsg;

    public UILabel _lblSellPrice;

    public CButton _btnOk;
    public CButton _btnClose;

    /// <summary>
    /// Show sets this, and both button handlers invoke it, so Show must run before either button is
    /// pressed.
    /// </summary>
    private Action<bool> callback = null;

    private void Start()
    {
        _btnOk.m_btnFun = new DeleFuncBtn(OnPressOk);
        _btnClose.m_btnFun = new DeleFuncBtn(Hided);
    }

    public void Show(Action<bool> _callback, string str_title, string msg, int _sellPirce)
    {
        this.gameObject.SetActive(true);

        this.callback = _callback;

        this._lblTitle.text = str_title;
        this._lblMsg.text = msg;
        this._lblSellPrice.text = UtilityEx.SetCountComma(_sellPirce);
    }

    private void OnPressOk()
    {
        Hide();

        // Hide runs before the callback, so a callback that calls Show again leaves the popup
        // open.
        callback(true);
    }

    private void Hided()
    {
        Hide();

        callback(false);
    }

    private void OnEnable()
    {
        KeyListener.GetClass().AddPopupObj(gameObject);
    }

    private void OnDisable()
    {
        KeyListener.GetClass().RemovePopup(gameObject);
    }

    private void Hide()
    {
        this.gameObject.SetActive(false);
    }
}
