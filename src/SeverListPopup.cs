/*
 * Builds a scrolling list of ServerInfoSlot rows from the platform's server list when it starts,
 * and binds each row's selection callback to OnSelectSlot. OnSelectSlot writes the chosen server
 * ID into the local user info and updates the selection mark on every row. Refresh asks the
 * platform for the list again, and Exit returns to the current-server step.
 */
using UnityEngine;

public class SeverListPopup : MonoBehaviour
{
	public CButton m_btnRefresh = null;
	public CButton m_BtnExit = null;


	public int m_nNowSelectSlotIndex;

	public UIDraggablePanel2 m_dragPanel = null;

	// Use this for initialization
	void Start()
	{
		m_btnRefresh.m_btnFun = OnBtnRefresh;
		m_BtnExit.m_btnFun = OnBtnExit;

		ServerListInfo NowSelectSeverInfo = NativePlatformManager.GetClass().GetSelectServerInfo();

		var nDataCount = NativePlatformManager.GetClass().m_listSeverListInfo.Count;
		// The index of the currently selected server is worked out before the rows are built; it
		// is used for the scroll and the first selection below.
		int nNowSelectSlotIndex = NativePlatformManager.GetClass().GetSelectServerIndex( NowSelectSeverInfo );
		m_dragPanel.Init( nDataCount, (item, index) =>
		{
			// Each row the panel supplies is filled from the data entry at the given index and
			// then switched on.
			ServerListInfo info = NativePlatformManager.GetClass().m_listSeverListInfo[index];
			ServerInfoSlot slot = item.Target.GetComponent<ServerInfoSlot>();

			slot.InitData( info, index );
			slot.m_funcSelect = OnSelectSlot;

			slot.gameObject.SetActive( true );
		}, true );

		// When the selected index is 4 or more, the panel jumps to its end position before the
		// selection is marked.
		if ( nNowSelectSlotIndex >= 4 ) m_dragPanel.GoEndPos();
		// OnSelectSlot indexes the server list directly, so the index from GetSelectServerIndex
		// must lie inside the list.
		OnSelectSlot( nNowSelectSlotIndex );
	}


	public void OnBtnExit()
	{
		TitleSceneUIManager.GetClass().m_serverListUIBase.SetServerListUIStep( E_SERVER_LIST_UI_STEP.NOW_SERVER );
	}


	public void OnBtnRefresh()
	{
		NativePlatformManager.GetClass().RequestServerList();
	}


	/// nSlotNum 선택한 슬롯 index
	/// 슬롯에게 선택이 되었다고 알려주고, 자신에게도 알림.
	public void OnSelectSlot( int nSlotNum )
	{
		// The marks below compare each row against the platform's selected server, not against
		// nSlotNum.
		MainGameManager.GetClass().m_nineLocalUserInfo.m_strServerID = NativePlatformManager.GetClass().m_listSeverListInfo[nSlotNum].m_strSeverID;

		// 내가 선택한 슬롯이면 셀렉트 마크 
		ServerListInfo NowSelectSeverInfo = NativePlatformManager.GetClass().GetSelectServerInfo();

		var nDataCount = NativePlatformManager.GetClass().m_listSeverListInfo.Count;
		
		for ( int i = 0; i < m_dragPanel.mList.Count; i++ )
		{
			ServerInfoSlot slot = m_dragPanel.mList[i].Target.GetComponent<ServerInfoSlot>();

			if ( NowSelectSeverInfo == slot.m_serverInfo )
			{
				// i is a position in the panel's row list, and that position is stored here rather
				// than nSlotNum.
				m_nNowSelectSlotIndex = i;
				slot.SetSelect( true );
			}
			else {
				slot.SetSelect( false );
			}
		}			
	}

	private void OnDestroy()
	{
		// Passes destruction on to the panel so it can release its rows.
		m_dragPanel.OnDestroy();
	}
}
