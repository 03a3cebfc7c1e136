/*
 * Shows a zone's name when the selected character enters its trigger, at most once every five
 * seconds per zone. BattleAreaManager assigns m_nZoneIndex, and the value -1 means unassigned, so
 * nothing is shown.
 */
using UnityEngine;

public class BattleAreaZone : MonoBehaviour {
	[HideInInspector]
	public int			m_nZoneIndex = -1;
	
	private bool		m_bEnableShowText = true;
	
	void Start () {
		
	}

	void Update () {
		
	}
	
	public void OnTriggerEnter(Collider other)
	{
		// Only the CHAR and EVADE layers count, and only for the currently selected character.
		if(other.gameObject.layer != (int)E_GAME_LAYER.CHAR && other.gameObject.layer != (int)E_GAME_LAYER.EVADE) return;

		if (CharacterManager.GetClass().m_NowSelectChar.gameObject != other.gameObject)
			return;

		ShowZoneName();
	}
	
	public void ShowZoneName() {
		if(m_nZoneIndex == -1)	return;
		
		if(!m_bEnableShowText) {
			return;
		}
		
		m_bEnableShowText = false;
		BattleSceneUIManager.GetClass().m_openFieldUI.ShowFieldZoneName(m_nZoneIndex);
		// Invoke calls EnableShowText by name after 5 seconds, which reopens the gate.
		Invoke("EnableShowText", 5.0f);
	}
	
	private void EnableShowText() {
		m_bEnableShowText = true;
	}
}
