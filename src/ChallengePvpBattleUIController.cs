using UnityEngine;

/// <summary>
/// Battle screen of the challenge (asynchronous) PvP: the fighters' bars and the lobby panel shown
/// before and between the rounds.
/// </summary>
public class ChallengePvpBattleUIController : MonoBehaviour
{
	public PvpBattleUI m_challengePvpBattleUI;
	public ChallengePvpBattleLobby m_challengePvpBattleLobby;
}
