using UnityEngine;

/// <summary>
/// The matching steps of the real-time PvP lobby: STAND (in the lobby), MATCH (searching, with the
/// wait screen up), ENTER_ROOM (an opponent is found; the wait screen shows both fighters and
/// counts down) and ENTER_BATTLE_SCENE (the battle scene loads).
/// </summary>
public class PvpRealTimeLobbyController : MonoBehaviour
{
	static PvpRealTimeLobbyController s_instance;

	public LobbyRealTimePvpBattleWait m_battleWait;

	E_REAL_TIME_PVP_LOBBY_STATE m_eState = E_REAL_TIME_PVP_LOBBY_STATE.STAND;

	public static PvpRealTimeLobbyController GetClass()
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
		if (m_battleWait != null)
		{
			m_battleWait.Init();
			m_battleWait.gameObject.SetActive(false);
		}
	}

	/// <summary>
	/// Setting the state it is already in does nothing.
	/// </summary>
	public void SetState(E_REAL_TIME_PVP_LOBBY_STATE eState)
	{
		if (m_eState == eState)
			return;

		m_eState = eState;

		switch (eState)
		{
			case E_REAL_TIME_PVP_LOBBY_STATE.STAND:
				if (m_battleWait != null && m_battleWait.gameObject.activeSelf)
					m_battleWait.Hided();
				break;
			case E_REAL_TIME_PVP_LOBBY_STATE.MATCH:
				if (m_battleWait != null)
					m_battleWait.Show();
				Singleton<IFunNetworkManager>.Instance.SendSyncPvpMatch();
				break;
			case E_REAL_TIME_PVP_LOBBY_STATE.ENTER_ROOM:
				if (m_battleWait != null)
					m_battleWait.MatchingSuccess();
				break;
			case E_REAL_TIME_PVP_LOBBY_STATE.ENTER_BATTLE_SCENE:
				MainGameManager.GetClass().RunSceneChaneForCreateFade(E_SCENE_TYPE.REAL_TIME_PVP_1_1, "BattleSceneBase");
				break;
		}
	}
}
