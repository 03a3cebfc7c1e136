/*
 * Button script that, on press of the CButton on the same object, fades into the
 * REAL_TIME_PVP_LOBBY_1_1 scene type using the PvpRealTimeLobby scene.
 */
using UnityEngine;

public class TestGoRealTimePvp : MonoBehaviour {
	private CButton							m_btnGo;
	// Use this for initialization
	void Start () {
		m_btnGo						=GetComponent<CButton>();
		m_btnGo.m_btnFun			=new DeleFuncBtn( GoRealTimePvp);
	}
	
	void GoRealTimePvp() {
		MainGameManager.GetClass().RunSceneChaneForCreateFade( E_SCENE_TYPE.REAL_TIME_PVP_LOBBY_1_1, "PvpRealTimeLobby");
	}
}
