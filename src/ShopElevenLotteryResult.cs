/*
 * Shows the eleven-card lottery result. Init finds card_1 to card_11 and binds the buttons, and
 * Show fills the cards and shows the Open button. SetEnableOpen sets every card to ENABLE_OPEN and
 * arms the Open button. The Open button starts a coroutine that opens each openable card in turn.
 * Each finished card calls CardIsOpen, and the eleventh swaps Open for Close, which calls the hide
 * listener and destroys the popup.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class ShopElevenLotteryResult : MonoBehaviour
{
	private CButton _btnOpen;
	private CButton _btnClose;

	/// <summary>
	/// Counts cards whose open sequence has finished; when it passes 10, the Close button replaces
	/// the Open button.
	/// </summary>
	private int _cardOpenCount;

	public float fCardOpenDelay = 0.2f;

	private System.Action _hideLIstener;

	/// <summary>
	/// Set only by SetEnableOpen; until then the Open button does nothing.
	/// </summary>
	private bool _recvEnableOpen;

	private List<LotteryCardObject> _cardObjectList = new List<LotteryCardObject>();

	public void Init(System.Action hideLIstener)
	{
		this._hideLIstener = hideLIstener;

		Transform itemInfoRoot = transform.FindChild("UI Root/Camera/ItemInfoPopupRoot");
		
		// i runs from 1 to 11, so the list holds eleven cards.
		for (int i = 1; i < 12; ++i)
		{
			LotteryCardObject card = transform.FindChildComponent<LotteryCardObject>(string.Format("UI Root/Camera/Lottery_Direction_Card_Eleven/eleven_card_open/card_{0}",i));
			card.Init(CardIsOpen, itemInfoRoot);
			_cardObjectList.Add(card);
		}

		_btnOpen = transform.FindChildComponent<CButton>("UI Root/Camera/Lottery_Direction_Card_Eleven/btn_open");
		_btnOpen.m_btnFun = (OnOpenBtn);
		_btnClose = transform.FindChildComponent<CButton>("UI Root/Camera/Lottery_Direction_Card_Eleven/btn_close");
		_btnClose.m_btnFun = (OnCloseBtn);
	}

	void OnEnable()
	{
		// Each atlas loaded here is unloaded in OnDisable, so the two sets must stay matched.
		UIAtlasManager.Instance.LoadUIAtlasMat(E_ATLAS_TYPE.ScenarioQuestAtlas);
		UIAtlasManager.Instance.LoadUIAtlasMat(E_ATLAS_TYPE.ItemLevelupEffectAtlas);
		UIAtlasManager.Instance.LoadUIAtlasMat(E_ATLAS_TYPE.ShopEffectAtlas);
		UIAtlasManager.Instance.LoadUIAtlasMat(E_ATLAS_TYPE.ShopAtlas);
		UIAtlasManager.Instance.LoadUIAtlasMat(E_ATLAS_TYPE.GeneralItemInfoPopup);

		KeyListener.GetClass().AddPopupObj(gameObject);
	}

	void OnDisable()
	{
		// When the atlas manager instance no longer exists, unloading is skipped.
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

	public void Show(the_nine_define.E_CATEGORY_TYPE category, List<int> itemList, List<object> itemObjectList)
	{
		gameObject.SetActive(true);

		KeyListener.GetClass().isPlaySequence = true;

		_btnOpen.gameObject.SetActive(true);
		_btnClose.gameObject.SetActive(false);

		// Items past the eleventh are ignored, and cards past the item count keep their earlier
		// contents and active state.
		for (int i = 0; i < itemList.Count && i < _cardObjectList.Count; ++i)
		{
			_cardObjectList[i].gameObject.SetActive(true);
			_cardObjectList[i].SetItem(category, itemList[i], itemObjectList[i]);
		}
	}

	private void Hide()
	{
		// Closes only once the Close button is showing, that is after all cards have opened.
		if (_btnClose.gameObject.activeSelf)
			OnCloseBtn();
	}

	private void OnOpenBtn()
	{
		if(_recvEnableOpen)
		{
			KeyListener.GetClass().isPlaySequence = true;
			_btnOpen.gameObject.SetActive(false);

			StartCoroutine(Coroutine_FinishBoxAnimation());
		}
	}

	private void OnCloseBtn()
	{
		if (this._hideLIstener != null)
			_hideLIstener();
		
		// Destroy takes effect at the end of the frame, so the camera call below still runs.
		Destroy(gameObject);

		if (LobbySceneManager.GetClass() != null)
		{
			LobbySceneManager.GetClass().SetCameraActive(true);
		}
	}

	void CardIsOpen()
	{
		_cardOpenCount++;

		// For example, the eleventh finished card raises the count to 11, which is more than 10.
		if (_cardOpenCount > 10)
		{
			_btnOpen.gameObject.SetActive(false);
			_btnClose.gameObject.SetActive(true);
		}
	}

	IEnumerator Coroutine_FinishBoxAnimation()
	{
		foreach (LotteryCardObject card in _cardObjectList)
		{
			// Cards that are already opening or opened are skipped without the delay.
			if (card.State == LotteryCardObject.E_CARD_STATE.ENABLE_OPEN)
			{
				card.Open();
				yield return new WaitForSeconds(fCardOpenDelay);
			}
		}
		// The flag is cleared once the last Open call is made, not when the card animations
		// finish.
		KeyListener.GetClass().isPlaySequence = false;
	}
	
	//data받기전에 실행되면 안됨.
	public void SetEnableOpen()
	{
		// Sets the state of every card, including cards Show did not fill.
		for (int i = 0; i < _cardObjectList.Count; ++i)
		{
			_cardObjectList[i].State = LotteryCardObject.E_CARD_STATE.ENABLE_OPEN;
		}
		_recvEnableOpen = true;
	}
}
