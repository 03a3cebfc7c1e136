/*
 * Popup that warns about the stone smash content. Init wires its two buttons. Show activates it,
 * stores a callback and sets a flag on MainGameManager. Hiding deactivates it and then runs that
 * callback. While enabled it holds the GeneralItemInfoPopup atlas and is registered with
 * KeyListener as a popup, and OnDisable releases both, so that pairing follows the GameObject's
 * active state.
 */
using UnityEngine;

public class LobbyStoneSmashAlarmPopup : MonoBehaviour 
{
	private UILabel _lblTitle;
	private UILabel _lblText;

	/// <summary>
	/// Set by Show and invoked after each Hide; null means nothing is notified.
	/// </summary>
	System.Action _hideListener = null;

	public void Init() 
	{
		_lblTitle = transform.FindChildComponent<UILabel>("lbl_title");
		_lblText = transform.FindChildComponent<UILabel>("lbl_text");

		CButton tempCButton = transform.FindChildComponent<CButton>("btn_hide");
		tempCButton.m_btnFun = OnBtnHide;
		tempCButton = transform.FindChildComponent<CButton>("btn_go_stone_smash");
		tempCButton.m_btnFun = OnBtnGoStoneSmash;
	}

	void OnEnable() 
	{
		UIAtlasManager.Instance.LoadUIAtlasMat(E_ATLAS_TYPE.GeneralItemInfoPopup, false);
		KeyListener.GetClass().AddPopupObj(gameObject);
	}

	void OnDisable() 
	{
		if (UIAtlasManager.Instance != null)
		{
			UIAtlasManager.Instance.UnLoadUIAtlasMat(E_ATLAS_TYPE.GeneralItemInfoPopup);
		}
		KeyListener.GetClass().RemovePopup(gameObject);
	}

	public void Show(System.Action hideListener)
	{
		gameObject.SetActive(true);

		_hideListener = hideListener;

		MainGameManager.GetClass().isStoneSmashAlarmPopupShown = true;
	}

	private void Hide()
	{
		gameObject.SetActive(false);

		if (_hideListener != null)
		{
			_hideListener();
		}
	}

	#region 버튼 이벤트 리스너

	void OnBtnGoStoneSmash()
	{
		LobbySceneUIManager.GetClass().SetCompleteStartPopup(true);

		Singleton<IFunNetworkManager>.Instance.RequestStartStoneSmash();
	}

	void OnBtnHide() 
	{
		Hide();
	}

	#endregion
}
