/*
 * Shows a popup listing a shop entry's own item, followed by the extra items the event manager
 * adds for that shop. Init must run first: it wires both buttons to Hide and prepares the scroll
 * list that Show fills. While the object is active, it stays registered with the key listener.
 */
using System.Collections.Generic;
using UnityEngine;
using the_nine_define;

public class PaymentEventItemInfoPopup : MonoBehaviour
{
  protected NGUIScrollList _scrollList = null;

  public PaymentEventItemInfoPopup()
  {
  }

  public void Init()
  {
    CButton close = this.transform.FindChildComponent<CButton>("btn_close");
    close.m_btnFun = new DeleFuncBtn(Hide);

    close = this.transform.FindChildComponent<CButton>("btn_confirm");
    close.m_btnFun = new DeleFuncBtn(Hide);

    _scrollList = this.transform.FindChildComponent<NGUIScrollList>("item_list");
    _scrollList.Init();
  }

  public void Show(int shopTid)
  {
    gameObject.SetActive(true);
    // Clears rows left from an earlier Show before the list is rebuilt for this shop.
    _scrollList.RemoveAllItems();

    DTShopInfo dt = GameDataManager.GetClass().GetDTShopInfo(shopTid);
    List<int> items = Singleton<NineEventManager>.Instance.GetPaymentAddItems(shopTid);
    // Row 0 holds the shop's own item and rows 1 to n hold the added items, so three added items
    // give four rows.
    _scrollList.AddItem(0, items.Count + 1, true);

    GameObject obj = null;
    PaymentEventItemInfoPiece piece = null;

    obj = _scrollList.GetItem(0);
    piece = obj.GetComponent<PaymentEventItemInfoPiece>();
    if (piece != null)
    {
      piece.Init();
      piece.SetPiece(dt.m_itemType, dt.itemTid, dt.itemAmountValue);
    }

    for(int i = 0, size = items.Count; i < size; ++i)
    {
      // Offset by one because row 0 already holds the shop's own item.
      obj = _scrollList.GetItem(i + 1);
      if(obj != null)
      {
        piece = obj.GetComponent<PaymentEventItemInfoPiece>();
        if (piece != null)
        {
          piece.Init();
          piece.SetPiece(items[i]);
        }
      }
    }

  }

  public void Hide()
  {
    gameObject.SetActive(false);
  }

  private void OnSelectItem(E_CATEGORY_TYPE category, int itemTid)
  {
    SystemCommonPopupManager.Instance.GetPopup<GeneralItemInfoPopup>().Show(itemTid, category, null);
  }

  void OnEnable()
  {
    // Registers only while visible; OnDisable removes it when Hide deactivates the object.
    KeyListener.GetClass().AddPopupObj(this.gameObject);
  }

  void OnDisable()
  {
    KeyListener.GetClass().RemovePopup(this.gameObject);
  }

}
