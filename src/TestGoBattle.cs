using UnityEngine;

/// <summary>
/// Button that fades into the battle scene for the scene type chosen in the inspector.
/// </summary>
public class TestGoBattle : MonoBehaviour {
	private CButton							m_btn;
	//
	public E_SCENE_TYPE			m_sceneType				=E_SCENE_TYPE.EVENT_BATTLE_DEFENSE;
	// Use this for initialization
	void Start () {
		m_btn			=GetComponent<CButton>();
		// Needs a CButton on the same object, or Start throws.
		m_btn.m_btnFun	=new DeleFuncBtn( GoBattle);
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	void GoBattle() {
		// The scene type is a field, so one script serves several battle modes.
		MainGameManager.GetClass().RunSceneChaneForCreateFade( m_sceneType, "BattleSceneBase");
	}
}
