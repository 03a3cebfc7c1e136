using UnityEngine;

/// <summary>
/// Gate of an open field to another field stage: once the areas start it is active, and the
/// player's character walking in moves to m_nTargetOpenFieldStageTid.
/// </summary>
public class OpenFieldGate : MonoBehaviour
{
	public bool m_bAcitveGate = false;
	public int m_nTargetOpenFieldStageTid = 0;

	public void OnTriggerEnter(Collider other)
	{
		if (m_bAcitveGate == false)
		{
			return;
		}

		if (CharacterManager.GetClass() == null || CharacterManager.GetClass().m_NowSelectChar == null)
		{
			return;
		}

		if (CharacterManager.GetClass().m_NowSelectChar.gameObject != other.gameObject)
		{
			return;
		}

		if (GameDataManager.GetClass().GetDTOpenFieldStage(m_nTargetOpenFieldStageTid) == null)
		{
			return;
		}

		// Used once: the next field's scene brings its own gates.
		m_bAcitveGate = false;

		MainGameManager.GetClass().ClearOpenFieldAllRealTimeUser();
		MainGameManager.GetClass().m_nNowSelectOpenFieldStageTid = m_nTargetOpenFieldStageTid;
		MainGameManager.GetClass().RunSceneChaneForCreateFade(E_SCENE_TYPE.OPEN_FIELD, "BattleSceneBase");
	}
}
