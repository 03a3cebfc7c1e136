using UnityEngine;

/// <summary>
/// The lobby's full menu: one button per lobby screen (m_menuTypes[i] is the screen m_btnMenus[i]
/// opens) and the option button. Hide returns to the town view; SuperHide only closes the menu,
/// for when another screen is being selected.
/// </summary>
public class LobbyAllMenuPopup : MonoBehaviour
{
	public CButton[] m_btnMenus = new CButton[0];
	public E_LOBBY_UI_SUB_TYPE[] m_menuTypes = new E_LOBBY_UI_SUB_TYPE[0];
	public CButton m_btnClose;
	public CButton m_btnOption;

	void Awake()
	{
		if (m_btnClose != null)
			m_btnClose.m_btnFun = Hide;

		if (m_btnOption != null)
			m_btnOption.m_btnFun = OnOption;

		for (int i = 0; i < m_btnMenus.Length && i < m_menuTypes.Length; i++)
		{
			if (m_btnMenus[i] == null)
				continue;

			E_LOBBY_UI_SUB_TYPE type = m_menuTypes[i];
			m_btnMenus[i].m_btnFun = () => OnSelectMenu(type);
		}
	}

	public void Show()
	{
		gameObject.SetActive(true);
	}

	public void Hide()
	{
		SuperHide();

		// The menu is opened over the NONE screen, so closing it goes back to the town view.
		LobbySceneUIManager lobbyUI = LobbySceneUIManager.GetClass();
		if (lobbyUI != null && lobbyUI.m_nowSelectUISubType == E_LOBBY_UI_SUB_TYPE.NONE)
			lobbyUI.SetNowSelectUISubType(E_LOBBY_UI_SUB_TYPE.BASE);
	}

	public void SuperHide()
	{
		gameObject.SetActive(false);
	}

	void OnEnable()
	{
		KeyListener.GetClass().AddPopupObj(gameObject);
	}

	void OnDisable()
	{
		KeyListener.GetClass().RemovePopup(gameObject);
	}

	void OnSelectMenu(E_LOBBY_UI_SUB_TYPE type)
	{
		SuperHide();
		LobbySceneUIManager.GetClass().SetNowSelectUISubType(type);
	}

	void OnOption()
	{
		Hide();
		LobbySceneUIManager.GetClass().ShowOptionUI();
	}
}
