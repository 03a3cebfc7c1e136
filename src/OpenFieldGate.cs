using UnityEngine;

/// <summary>
/// Gate of an open field to another field stage: once the areas start it is active, and the
/// player's character walking in moves to m_nTargetOpenFieldStageTid, the field's warp stage of
/// the gate's index (DTOpenFieldStage).
/// </summary>
public class OpenFieldGate : MonoBehaviour
{
	public bool m_bAcitveGate = false;
	public int m_nTargetOpenFieldStageTid = 0;
	public int m_nWarpIndex = 0;

	void Awake()
	{
		DTOpenFieldStage stage = GameDataManager.GetClass().GetDTOpenFieldStage(MainGameManager.GetClass().m_nNowSelectOpenFieldStageTid);
		if (stage != null && m_nWarpIndex < stage.m_nWarpStageTids.Length)
		{
			m_nTargetOpenFieldStageTid = stage.GetnWarpStageTids(m_nWarpIndex);
		}
	}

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
