using UnityEngine;

/// <summary>
/// The server the player will enter, shown on the title. "m_btnServerList" opens the full server
/// list to choose another.
/// </summary>
public class NowSeverPopup : MonoBehaviour
{
	public UILabel m_lblServerName = null;
	public CButton m_btnServerList = null;

	/// <summary>
	/// Shows the chosen server (the platform manager's choice: the saved one, else the test, the
	/// recommended or the first server).
	/// </summary>
	public void InitData()
	{
		m_btnServerList.m_btnFun = OnBtnServerList;

		ServerListInfo info = NativePlatformManager.GetClass().GetSelectServerInfo();
		m_lblServerName.text = (info != null) ? string.Format("{0} {1}", info.m_strSeverIDForUI, info.m_strName).Trim() : string.Empty;
	}

	void OnBtnServerList()
	{
		TitleSceneUIManager.GetClass().m_serverListUIBase.SetServerListUIStep(E_SERVER_LIST_UI_STEP.SERVER_LIST);
	}
}
