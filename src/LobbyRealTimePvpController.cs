using the_nine_define;

/// <summary>
/// The one-to-one real-time PvP lobby screen: the player's win streak and the match button (which
/// starts matching through PvpRealTimeLobbyController).
/// </summary>
public class LobbyRealTimePvpController : PvpLobbyControllerBase
{
	static LobbyRealTimePvpController s_instance;

	// Consecutive real-time wins this session. The lobby reloads after every battle, so the count
	// is kept across loads and taken from the result the battle leaves in RealTimeBattleManager.
	static int s_nMyAddWinCount = 0;

	public CButton m_btnMatch;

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

	protected override void Start()
	{
		CountLastBattleResult();

		if (m_btnMatch != null)
			m_btnMatch.m_btnFun = OnMatch;

		base.Start();
	}

	public int GetMyAddWinCount()
	{
		return s_nMyAddWinCount;
	}

	protected override int GetWinCount()
	{
		return s_nMyAddWinCount;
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
}
