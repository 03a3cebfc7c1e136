using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Lobby popup paging through the event banners that BannerManager downloaded. A banner's
/// UserAction, when set, names the lobby screen its button opens. Closing the popup runs the
/// listener given to Show, which moves the lobby's start-up sequence on.
/// </summary>
public class BannerUI : MonoBehaviour
{
	public UITexture m_texBanner;
	public UILabel m_lblDesc;
	public UILabel m_lblPage;
	public CButton m_btnClose;
	public CButton m_btnPrev;
	public CButton m_btnNext;
	public CButton m_btnGo;

	List<NineBannerData> m_listBanner = new List<NineBannerData>();
	int m_nNowIndex = 0;
	Action m_closeListener = null;

	public void Init()
	{
		if (m_btnClose != null)
			m_btnClose.m_btnFun = OnBtnClose;

		if (m_btnPrev != null)
			m_btnPrev.m_btnFun = OnBtnPrev;

		if (m_btnNext != null)
			m_btnNext.m_btnFun = OnBtnNext;

		if (m_btnGo != null)
			m_btnGo.m_btnFun = OnBtnGo;

		gameObject.SetActive(false);
	}

	/// <summary>
	/// Opens on the first banner. With no banner to show, the popup stays closed and the listener
	/// runs at once.
	/// </summary>
	public void Show(Action closeListener)
	{
		m_closeListener = closeListener;
		m_nNowIndex = 0;

		LoadBannerList();

		if (m_listBanner.Count == 0)
		{
			CallCloseListener();
			return;
		}

		gameObject.SetActive(true);
		ShowBanner();
	}

	/// <summary>
	/// Reloads the banner list and redraws the banner shown, keeping the page where possible.
	/// </summary>
	public void UpdateBannerInfo()
	{
		LoadBannerList();

		if (m_listBanner.Count == 0)
		{
			OnBtnClose();
			return;
		}

		m_nNowIndex = Mathf.Clamp(m_nNowIndex, 0, m_listBanner.Count - 1);
		ShowBanner();
	}

	void LoadBannerList()
	{
		m_listBanner.Clear();

		List<NineBannerData> list;
		BannerManager.Instance.GetBannerData(NineBannerData.E_BANNER_TYPE.E_BANNER_EVENT, 0, out list);
		if (list != null)
			m_listBanner = list;
	}

	void ShowBanner()
	{
		NineBannerData data = m_listBanner[m_nNowIndex];

		if (m_texBanner != null)
			m_texBanner.mainTexture = BannerManager.Instance.GetBannerTexture(data.FileName);

		if (m_lblDesc != null)
			m_lblDesc.text = data.Descripts;

		if (m_lblPage != null)
			m_lblPage.text = string.Format("{0}/{1}", m_nNowIndex + 1, m_listBanner.Count);

		if (m_btnPrev != null)
			m_btnPrev.gameObject.SetActive(m_listBanner.Count > 1);

		if (m_btnNext != null)
			m_btnNext.gameObject.SetActive(m_listBanner.Count > 1);

		if (m_btnGo != null)
			m_btnGo.gameObject.SetActive(data.UserAction > 0);
	}

	void OnBtnPrev()
	{
		if (m_listBanner.Count == 0)
			return;

		m_nNowIndex = (m_nNowIndex + m_listBanner.Count - 1) % m_listBanner.Count;
		ShowBanner();
	}

	void OnBtnNext()
	{
		if (m_listBanner.Count == 0)
			return;

		m_nNowIndex = (m_nNowIndex + 1) % m_listBanner.Count;
		ShowBanner();
	}

	/// <summary>
	/// Closes the popup and opens the lobby screen the banner names.
	/// </summary>
	void OnBtnGo()
	{
		if (m_listBanner.Count == 0)
			return;

		int userAction = m_listBanner[m_nNowIndex].UserAction;
		OnBtnClose();

		if (userAction > 0 && userAction < (int)E_LOBBY_UI_SUB_TYPE.COUNT && LobbySceneUIManager.GetClass() != null)
			LobbySceneUIManager.GetClass().SetNowSelectUISubType((E_LOBBY_UI_SUB_TYPE)userAction);
	}

	void OnBtnClose()
	{
		if (m_texBanner != null)
			m_texBanner.mainTexture = null;

		gameObject.SetActive(false);
		CallCloseListener();
	}

	/// <summary>
	/// The listener runs once per Show.
	/// </summary>
	void CallCloseListener()
	{
		Action listener = m_closeListener;
		m_closeListener = null;

		if (listener != null)
			listener();
	}
}
