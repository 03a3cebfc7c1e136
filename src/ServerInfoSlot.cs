/*
 * Shows one row of the server list. Awake finds the child widgets and Start binds the row's
 * button. InitData fills the name, status text and marks from a ServerListInfo, and highlights the
 * row when it is the platform's selected server. A click marks the row and then calls m_funcSelect
 * with the slot index and m_funcSelectNone.
 */
using UnityEngine;

public class ServerInfoSlot : MonoBehaviour
{
	public UILabel m_labelServerName = null;
	public UILabel m_labelServerState = null;
	public CButton m_btnSelect = null;
	public UISprite m_sprSelectMark = null;

	public UISprite m_sprMarkBast = null;
	public UISprite m_sprMarkNew = null;
	public UILabel m_labelMakeChar = null;
	public UILabel m_labelCurServer = null;

	// 슬롯 선택한 경우 인덱스 넘겨주기
	public System.Action<int> m_funcSelect = null;
	public System.Action m_funcSelectNone = null;

	public ServerListInfo m_serverInfo = null;

	public int m_nSlotIndex;

	/// <summary>
	/// Awake replaces any references set in the inspector with children found by name; a missing
	/// child makes FindChild return null and the lookup throws.
	/// </summary>
	void Awake()
	{
		m_labelServerName = gameObject.transform.FindChild( "lbl_name" ).gameObject.GetComponent<UILabel>();
		m_labelServerState = gameObject.transform.FindChild( "lbl_state" ).gameObject.GetComponent<UILabel>();
		m_btnSelect = gameObject.GetComponent<CButton>();
		m_sprSelectMark = gameObject.transform.FindChild( "spr_select_mark" ).gameObject.GetComponent<UISprite>();

		m_sprMarkBast = gameObject.transform.FindChild( "recommend" ).gameObject.GetComponent<UISprite>();
		m_sprMarkNew = gameObject.transform.FindChild( "new" ).gameObject.GetComponent<UISprite>();
		m_labelMakeChar = gameObject.transform.FindChild( "mine" ).gameObject.GetComponent<UILabel>();
		m_labelCurServer = gameObject.transform.FindChild( "curServerLabel" ).gameObject.GetComponent<UILabel>();
	}


	// Use this for initialization
	void Start()
	{
		m_btnSelect.m_btnFun = OnBtnSelect;
	}

	/// <summary>
	/// This uses the labels that Awake finds, so it must run after Awake.
	/// </summary>
	public void InitData( ServerListInfo info, int nSlotIndex )
	{
		m_nSlotIndex = nSlotIndex;
		m_serverInfo = info;

		m_labelServerName.text = m_serverInfo.m_strName;

		// A status code outside 0 to 3 leaves the state label and the new mark as they were.
		switch ( m_serverInfo.m_nStatus )
		{
			case 0: 		// 오픈예정
				m_labelServerState.text = GameDataManager.GetClass().GetStaticText(30000933);
				m_sprMarkNew.gameObject.SetActive( false );
				break;
				
			case 1: 		// 점검중
				m_labelServerState.text = GameDataManager.GetClass().GetStaticText(30000935);
				m_sprMarkNew.gameObject.SetActive( false );
				break;
			case 2: 		// 서버진행중(정상)
				m_labelServerState.text = GameDataManager.GetClass().GetStaticText(30000934);
				// best == 0 일때 신규
				if ( m_serverInfo.m_nBest == 0 )
					m_sprMarkNew.gameObject.SetActive( true );
				else
					m_sprMarkNew.gameObject.SetActive( false );

				break;
			case 3: 		// 서버 종료
				m_labelServerState.text = GameDataManager.GetClass().GetStaticText(30000936);
				m_sprMarkNew.gameObject.SetActive( false );
				break;
		}

		// best == 1 일때 추천서버
		if ( m_serverInfo.m_nBest == 0 )
			m_sprMarkBast.gameObject.SetActive( false );
		else
			m_sprMarkBast.gameObject.SetActive( true );

		m_labelServerName.text = m_serverInfo.m_strName;
		// !! 아직 캐릭터 추가 기능은 없어서 일단 가림.
		m_labelMakeChar.gameObject.SetActive( false );
		
		// 내가 선택한 슬롯이면 셀렉트 마크 
		ServerListInfo NowSelectSeverInfo = NativePlatformManager.GetClass().GetSelectServerInfo();
		// This is a reference comparison, so the row is marked only when the platform returns this
		// same object.
		if ( NowSelectSeverInfo == m_serverInfo )
		{
			this.SetSelect( true );
		}
		else {
			this.SetSelect( false );
		}
	}

	
	/// <summary>
	/// Only this row's mark is set here; SeverListPopup binds m_funcSelect to OnSelectSlot, which
	/// updates the marks on every row.
	/// </summary>
	public void OnBtnSelect()
	{
		// 선택 마크 표시
		SetSelect( true );

		// 선택한 슬롯에게 통보 
		if ( m_funcSelect != null )
			m_funcSelect( m_nSlotIndex );
		
		// 나에게 통보
		if ( m_funcSelectNone != null )
		    m_funcSelectNone();
	}

	/// <summary>
	/// The selection mark and the current-server label are always shown or hidden together.
	/// </summary>
	public void SetSelect( bool bSelect )
	{
		m_sprSelectMark.gameObject.SetActive( bSelect );
		m_labelCurServer.gameObject.SetActive( bSelect );
	}
}
