/*
 * Shows the single-card lottery result. Init finds the card and the buttons, and Show fills the
 * card and shows the Open button. SetEnableOpen arms the card, and the Open button starts its open
 * sequence. When the card finishes, CardIsOpen clears the sequence flag and swaps in the Close
 * button. Close calls the hide listener and returns the popup to the resource pool.
 */
using UnityEngine;

public class ShopOneLotteryResult : MonoBehaviour
{
	private CButton _btnOpen;
	private CButton _btnClose;

	private LotteryCardObject _cardObject;

	private System.Action _hideLIstener;
	
	public void Init(System.Action hideLIstener)
	{
		Transform itemInfoRoot = transform.FindChild("UI Root/Camera/ItemInfoPopupRoot");

		this._hideLIstener = hideLIstener;
		_cardObject = transform.FindChildComponent<LotteryCardObject>("UI Root/Camera/Lottery_Direction_Card_One/one_card_open");
		// CardIsOpen is passed as the card's listener, so it runs when the open sequence finishes.
		_cardObject.Init(CardIsOpen, itemInfoRoot);

		_btnOpen = transform.FindChildComponent<CButton>("UI Root/Camera/Lottery_Direction_Card_One/btn_open");
		_btnOpen.m_btnFun = (OnOpenBtn);
		_btnClose = transform.FindChildComponent<CButton>("UI Root/Camera/Lottery_Direction_Card_One/btn_close");
		_btnClose.m_btnFun = (Hide);
	}

	public void Show(the_nine_define.E_CATEGORY_TYPE category, int itemTid, object itemObject)
	{
		// The flag set here is cleared in CardIsOpen once the card has opened.
		KeyListener.GetClass().isPlaySequence = true;
		gameObject.SetActive(true);
		
		_cardObject.gameObject.SetActive(true);
		_cardObject.SetItem(category, itemTid, itemObject);

		_btnOpen.gameObject.SetActive(true);
		_btnClose.gameObject.SetActive(false);
	}
	
	
	/// <summary>
	/// Loads the same atlases as the eleven-card popup and releases them in OnDisable.
	/// </summary>
	void OnEnable()
	{
		UIAtlasManager.Instance.LoadUIAtlasMat(E_ATLAS_TYPE.ScenarioQuestAtlas);
		UIAtlasManager.Instance.LoadUIAtlasMat(E_ATLAS_TYPE.ItemLevelupEffectAtlas);
		UIAtlasManager.Instance.LoadUIAtlasMat(E_ATLAS_TYPE.ShopEffectAtlas);
		UIAtlasManager.Instance.LoadUIAtlasMat(E_ATLAS_TYPE.ShopAtlas);
		UIAtlasManager.Instance.LoadUIAtlasMat(E_ATLAS_TYPE.GeneralItemInfoPopup);

		KeyListener.GetClass().AddPopupObj(gameObject);
	}

	void OnDisable()
	{
		if (UIAtlasManager.Instance != null)
		{
			UIAtlasManager.Instance.UnLoadUIAtlasMat(E_ATLAS_TYPE.ScenarioQuestAtlas);
			UIAtlasManager.Instance.UnLoadUIAtlasMat(E_ATLAS_TYPE.ItemLevelupEffectAtlas);
			UIAtlasManager.Instance.UnLoadUIAtlasMat(E_ATLAS_TYPE.ShopEffectAtlas);
			UIAtlasManager.Instance.UnLoadUIAtlasMat(E_ATLAS_TYPE.ShopAtlas);
			UIAtlasManager.Instance.UnLoadUIAtlasMat(E_ATLAS_TYPE.GeneralItemInfoPopup);
		}

		KeyListener.GetClass().RemovePopup(gameObject);
	}

	void OnOpenBtn()
	{
		// The gate here is the card's own state, so taps before SetEnableOpen, while the card is
		// READY, are ignored.
		if(_cardObject.State == LotteryCardObject.E_CARD_STATE.ENABLE_OPEN)
		{
			_btnOpen.gameObject.SetActive(false);
			_cardObject.Open();
		}
	}
	
	void Hide()
	{
		if (this._hideLIstener != null)
			_hideLIstener();

		// The popup goes back to ResPoolManager instead of being destroyed as the eleven-card
		// popup is.
		ResPoolManager.GetClass().RestoreRes(gameObject);

		if (LobbySceneManager.GetClass() != null)
		{
			LobbySceneManager.GetClass().SetCameraActive(true);
		}
	}
	
	void CardIsOpen()
	{
		KeyListener.GetClass().isPlaySequence = false;
		_btnOpen.gameObject.SetActive(false);
		_btnClose.gameObject.SetActive(true);
	}

	//data받기전에 실행되면 안됨.
	public void SetEnableOpen()
	{
		// Show calls SetItem, which resets the state to READY, so this must run after Show.
		_cardObject.State = LotteryCardObject.E_CARD_STATE.ENABLE_OPEN;
	}
}
