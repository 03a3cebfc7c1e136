using UnityEngine;

/// <summary>
/// The card of another player met in town. Init readies it closed, with its close button.
/// </summary>
public class LobbyUserPopup : MonoBehaviour
{
	public CButton m_btnClose;

	public void Init()
	{
		if (m_btnClose != null)
			m_btnClose.m_btnFun = Hide;

		gameObject.SetActive(false);
	}

	public void Hide()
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
}
