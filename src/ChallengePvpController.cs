/// <summary>
/// The challenge (asynchronous) PvP lobby, a scene of its own without the town's UI manager. Its
/// view shows the player's challenge win count.
/// </summary>
public class ChallengePvpController : PvpLobbyControllerBase
{
	static ChallengePvpController s_instance;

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

	protected override int GetWinCount()
	{
		return MainGameManager.GetClass().GetSelectedCharacter().challenge_win_count;
	}

	public void BtnSkillBookInven()
	{
		ShowSubController(E_LOBBY_UI_SUB_TYPE.SKILLBOOK);
	}
}
