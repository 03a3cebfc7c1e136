using UnityEngine;
using the_nine_define;

/// <summary>
/// The one-to-one real-time PvP lobby screen: the player's win streak, the match button (which
/// starts matching through PvpRealTimeLobbyController), and its sub screens (skill, skill book;
/// m_subControllers, found by UI_TYPE) and the weapon blessing view.
/// </summary>
public class LobbyRealTimePvpController : MonoBehaviour
{
	static LobbyRealTimePvpController s_instance;

	// Consecutive real-time wins this session. The lobby reloads after every battle, so the count
	// is kept across loads and taken from the result the battle leaves in RealTimeBattleManager.
	static int s_nMyAddWinCount = 0;

	public GameObject m_objLobbyView;
	public UILabel m_lblWinCount;
	public CButton m_btnMatch;
	public LobbyUIControllerBase[] m_subControllers = new LobbyUIControllerBase[0];
	// opened over this lobby from the item info popup
	public GameObject m_weaponBlessingView;

	public static LobbyRealTimePvpController GetClass()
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
		CountLastBattleResult();

		if (m_btnMatch != null)
			m_btnMatch.m_btnFun = OnMatch;

		for (int i = 0; i < m_subControllers.Length; i++)
		{
			if (m_subControllers[i] == null)
				continue;

			m_subControllers[i].Init();
			m_subControllers[i].gameObject.SetActive(false);
		}

		Show();
	}

	public int GetMyAddWinCount()
	{
		return s_nMyAddWinCount;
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
			m_lblWinCount.text = s_nMyAddWinCount.ToString();
	}

	public void OnSkillBook()
	{
		ShowSubController(E_LOBBY_UI_SUB_TYPE.SKILLBOOK);
	}

	/// <summary>
	/// A win adds to the streak, a loss or draw ends it; the battle's user data is then cleared for
	/// the next match, so each result counts once.
	/// </summary>
	void CountLastBattleResult()
	{
		RealTimeBattleManager battle = RealTimeBattleManager.GetClass();
		if (battle.m_battleUserInfoMine == null)
			return;

		if (battle.m_battleUserInfoMine.m_pvpResult == E_PVP_RESULT.WIN)
			s_nMyAddWinCount++;
		else
			s_nMyAddWinCount = 0;

		battle.ResetUserData();
	}

	void OnMatch()
	{
		if (PvpRealTimeLobbyController.GetClass() != null)
			PvpRealTimeLobbyController.GetClass().SetState(E_REAL_TIME_PVP_LOBBY_STATE.MATCH);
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
