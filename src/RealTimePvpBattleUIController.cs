using UnityEngine;

/// <summary>
/// Battle screen of real-time PvP: the fighters' bars and the result popup.
/// </summary>
public class RealTimePvpBattleUIController : MonoBehaviour
{
	public PvpBattleUI m_battleUI;

	// 결과 팝업
	public GameObject m_resultPopup;
}
