using UnityEngine;

/// <summary>
/// The challenge (asynchronous) PvP lobby, a scene of its own without the town's UI manager. It
/// owns its sub screens (skill, skill book; m_subControllers, found by UI_TYPE) and the weapon
/// blessing view, and shows its own view (the player's challenge win count) when they close.
/// </summary>
public class ChallengePvpController : MonoBehaviour
{
	static ChallengePvpController s_instance;

	public GameObject m_objLobbyView;
	public UILabel m_lblWinCount;
	public LobbyUIControllerBase[] m_subControllers = new LobbyUIControllerBase[0];
	// opened over this lobby from the item info popup
	public GameObject m_weaponBlessingView;

	public static ChallengePvpController GetClass()
	{
		return s_instance;
	}

	void Awake()
	{
		s_instance = this;
	}

	void OnDestroy()
	{
		if (s_instance == this)
			s_instance = null;
	}

	void Start()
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
		HideSubControllers();

		if (m_weaponBlessingView != null)
			m_weaponBlessingView.SetActive(false);

		if (m_objLobbyView != null)
			m_objLobbyView.SetActive(true);

		if (m_lblWinCount != null)
			m_lblWinCount.text = MainGameManager.GetClass().GetSelectedCharacter().challenge_win_count.ToString();
	}

	public void BtnSkillBookInven()
	{
		ShowSubController(E_LOBBY_UI_SUB_TYPE.SKILLBOOK);
	}

	void ShowSubController(E_LOBBY_UI_SUB_TYPE eType)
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

	void HideSubControllers()
	{
		for (int i = 0; i < m_subControllers.Length; i++)
		{
			if (m_subControllers[i] != null && m_subControllers[i].gameObject.activeSelf)
				m_subControllers[i].Hide();
		}
	}
}
