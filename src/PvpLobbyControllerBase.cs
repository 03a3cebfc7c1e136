using UnityEngine;

/// <summary>
/// What the two PvP lobby scenes (challenge and real-time) share: the lobby's own view with the
/// player's win count, the sub screens it opens (skill, skill book; m_subControllers, found by
/// UI_TYPE) and the weapon blessing view opened over it from the item info popup.
/// </summary>
public abstract class PvpLobbyControllerBase : MonoBehaviour
{
	public GameObject m_objLobbyView;
	public UILabel m_lblWinCount;
	public LobbyUIControllerBase[] m_subControllers = new LobbyUIControllerBase[0];
	public GameObject m_weaponBlessingView;

	/// <summary>
	/// The win count the lobby's view shows.
	/// </summary>
	protected abstract int GetWinCount();

	protected virtual void Start()
	{
		for (int i = 0; i < m_subControllers.Length; i++)
		{
			if (m_subControllers[i] == null)
				continue;

			m_subControllers[i].Init();
			m_subControllers[i].gameObject.SetActive(false);
		}

		Show();
	}

	/// <summary>
	/// Back to this lobby's own view from a sub screen.
	/// </summary>
	public void Show()
	{
		for (int i = 0; i < m_subControllers.Length; i++)
		{
			if (m_subControllers[i] != null && m_subControllers[i].gameObject.activeSelf)
				m_subControllers[i].Hide();
		}

		if (m_weaponBlessingView != null)
			m_weaponBlessingView.SetActive(false);

		if (m_objLobbyView != null)
			m_objLobbyView.SetActive(true);

		if (m_lblWinCount != null)
			m_lblWinCount.text = GetWinCount().ToString();
	}

	protected void ShowSubController(E_LOBBY_UI_SUB_TYPE eType)
	{
		if (m_objLobbyView != null)
			m_objLobbyView.SetActive(false);

		for (int i = 0; i < m_subControllers.Length; i++)
		{
			LobbyUIControllerBase controller = m_subControllers[i];
			if (controller == null)
				continue;

			if (controller.UI_TYPE == eType)
				controller.Show();
			else if (controller.gameObject.activeSelf)
				controller.Hide();
		}
	}
}
