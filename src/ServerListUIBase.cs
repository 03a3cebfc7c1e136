/*
 * Switches between the current-server popup and the server list popup according to a step value.
 * It also passes the game-start button to the title scene's login flow.
 */
using UnityEngine;

public class ServerListUIBase : MonoBehaviour
{
	public NowSeverPopup m_nowServerPopup = null;
	public SeverListPopup m_serverListPopup = null;

	public CButton m_btnGameStart = null;
	public CButton m_btnFindChar = null;
		
	public E_SERVER_LIST_UI_STEP m_nowServerListUIStep;
	
	
	void Start()
	{
		m_btnGameStart.m_btnFun = OnBtnGameStart;
	}
	
	
	public void SetServerListUIStep( E_SERVER_LIST_UI_STEP step )
	{
		m_nowServerListUIStep = step;
		// START changes nothing, so both popups keep their current active state.
		switch ( m_nowServerListUIStep )
		{
		case E_SERVER_LIST_UI_STEP.START:
			break;
		case E_SERVER_LIST_UI_STEP.NOW_SERVER:
			ShowNowSeverPopup();
			break;
		case E_SERVER_LIST_UI_STEP.SERVER_LIST:
			ShowServerListPopup();
			break;
		}
	}
	
	
	public void OnBtnGameStart()
	{
		// A click outside the SELECT_SERVER_LIST login step is ignored, so the step moves to
		// CHECK_SEVER_INFO only once.
		if ( TitleSceneUIManager.GetClass().m_nowLoginStep != E_LOGIN_STEP.SELECT_SERVER_LIST )
			return;
		
		TitleSceneUIManager.GetClass().SetLoginStep( E_LOGIN_STEP.CHECK_SEVER_INFO );
	}
	
	
	private void ShowNowSeverPopup()
	{
		m_nowServerPopup.gameObject.SetActive( true );
		m_serverListPopup.gameObject.SetActive( false );

		// InitData runs after the popup is activated.
		m_nowServerPopup.InitData();
	}
	
	private void ShowServerListPopup()
	{
		m_nowServerPopup.gameObject.SetActive( false );
		m_serverListPopup.gameObject.SetActive( true );
	}
}
