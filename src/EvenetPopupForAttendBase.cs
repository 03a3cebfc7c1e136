using UnityEngine;

/// <summary>
/// An attendance popup of the lobby's popup sequence (month, week or continuous attendance). A tap
/// anywhere (OnBtnScreen, also the back key) closes it and moves the sequence on. In start mode,
/// when shown on entering town, today's attendance stamp is played; reopened from the lobby it only
/// shows the record.
/// </summary>
public abstract class EvenetPopupForAttendBase : MonoBehaviour
{
	public bool m_bStartMode = true;
	public CButton m_btnScreen;
	public GameObject m_objTodayStamp;

	protected virtual void OnEnable()
	{
		UIAtlasManager.Instance.LoadUIAtlasMat(E_ATLAS_TYPE.AttendEffect);

		if (m_btnScreen != null)
			m_btnScreen.m_btnFun = OnBtnScreen;

		if (m_objTodayStamp != null)
			m_objTodayStamp.SetActive(m_bStartMode);
	}

	protected virtual void OnDisable()
	{
		if (UIAtlasManager.Instance != null)
			UIAtlasManager.Instance.UnLoadUIAtlasMat(E_ATLAS_TYPE.AttendEffect);
	}

	public void OnBtnScreen()
	{
		gameObject.SetActive(false);

		if (LobbySceneUIManager.GetClass() != null)
			LobbySceneUIManager.GetClass().GoNextStepStartPopup();
	}
}
