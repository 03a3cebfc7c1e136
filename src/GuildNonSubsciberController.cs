using UnityEngine;

/// <summary>
/// The guild screen of a player without a guild: it offers to create one (GuildCreatePopup, which
/// sends the request and closes this screen on success).
/// </summary>
public class GuildNonSubsciberController : MonoBehaviour
{
	public CButton m_btnCreate;
	public GuildCreatePopup m_createPopup;

	public void Init()
	{
		if (m_createPopup != null)
		{
			m_createPopup.Init();
			m_createPopup.gameObject.SetActive(false);
		}

		if (m_btnCreate != null)
			m_btnCreate.m_btnFun = OnCreateGuild;
	}

	public void Show()
	{
		gameObject.SetActive(true);
	}

	public void Hide()
	{
		gameObject.SetActive(false);
	}

	void OnCreateGuild()
	{
		if (m_createPopup != null)
			m_createPopup.Show();
	}
}
