using System.Collections;
using UnityEngine;
using the_nine_define;

/// <summary>
/// The invitation to the one-to-one real-time PvP lobby. In the town-entry sequence
/// (StartPopupShow) it is shown once per session, and closing it moves the sequence on; from the
/// PvP NPC (PvpPopupFadeInOut) it fades in, or out when already shown. Entering checks that the
/// content is inside its time window.
/// </summary>
public class LobbyRealTimePvpPopup : MonoBehaviour
{
	public UIPanel m_panel;
	public CButton m_btnEnter;
	public CButton m_btnClose;
	public float m_fFadeTime = 0.3f;

	System.Action m_funcEnter;
	bool m_bStartPopup;

	void Awake()
	{
		if (m_btnEnter != null)
			m_btnEnter.m_btnFun = OnEnter;

		if (m_btnClose != null)
			m_btnClose.m_btnFun = Hide;
	}

	/// <summary>
	/// funcEnter runs when the player chooses to enter.
	/// </summary>
	public void StartPopupShow(System.Action funcEnter)
	{
		m_funcEnter = funcEnter;
		m_bStartPopup = true;
		MainGameManager.GetClass().bRealTimePvpEnterPopup = true;

		SetAlpha(1.0f);
		gameObject.SetActive(true);
	}

	public void PvpPopupFadeInOut()
	{
		StopAllCoroutines();

		if (gameObject.activeSelf)
		{
			StartCoroutine(FadeOut());
			return;
		}

		m_funcEnter = LobbyBaseController.GetClass().OnRealTimePvpLobby;
		m_bStartPopup = false;

		SetAlpha(0.0f);
		gameObject.SetActive(true);
		StartCoroutine(Fade(0.0f, 1.0f));
	}

	public void Hide()
	{
		StopAllCoroutines();
		gameObject.SetActive(false);

		// The town-entry sequence waits for this popup to close.
		if (m_bStartPopup)
		{
			m_bStartPopup = false;
			if (LobbySceneUIManager.GetClass() != null)
				LobbySceneUIManager.GetClass().GoNextStepStartPopup();
		}
	}

	void OnEnable()
	{
		UIAtlasManager.Instance.LoadUIAtlasMat(E_ATLAS_TYPE.RealTimePvpPopupAtlas);
		KeyListener.GetClass().AddPopupObj(gameObject);
	}

	void OnDisable()
	{
		if (UIAtlasManager.Instance != null)
			UIAtlasManager.Instance.UnLoadUIAtlasMat(E_ATLAS_TYPE.RealTimePvpPopupAtlas);

		KeyListener.GetClass().RemovePopup(gameObject);
	}

	void OnEnter()
	{
		if (GameDataManager.GetClass().InContentsTime(E_CONTENT_TYPE.E_CONTENT_PVP_REALTIME) == false)
		{
			DTContentInfo dtContent = GameDataManager.GetClass().GetDTContentInfoByType(E_CONTENT_TYPE.E_CONTENT_PVP_REALTIME);
			OKPopup popup = SystemCommonPopupManager.Instance.GetPopup<OKPopup>();
			if (popup != null && dtContent != null)
				popup.Show(null, GameDataManager.GetClass().GetText(29052), dtContent.GetLImitMessage(), string.Empty);
			return;
		}

		System.Action funcEnter = m_funcEnter;

		// Entering leaves town, so the sequence is not moved on.
		m_bStartPopup = false;
		Hide();

		if (funcEnter != null)
			funcEnter();
	}

	IEnumerator FadeOut()
	{
		yield return StartCoroutine(Fade(GetAlpha(), 0.0f));
		Hide();
	}

	IEnumerator Fade(float fFrom, float fTo)
	{
		float fTime = 0.0f;
		while (fTime < m_fFadeTime)
		{
			fTime += Time.deltaTime;
			SetAlpha(Mathf.Lerp(fFrom, fTo, fTime / m_fFadeTime));
			yield return null;
		}

		SetAlpha(fTo);
	}

	float GetAlpha()
	{
		return (m_panel != null) ? m_panel.alpha : 1.0f;
	}

	void SetAlpha(float fAlpha)
	{
		if (m_panel != null)
			m_panel.alpha = fAlpha;
	}
}
