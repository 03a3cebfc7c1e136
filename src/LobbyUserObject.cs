using UnityEngine;

/// <summary>
/// The name plate and speech balloon over a character in town: guild name, nickname and title,
/// and the last chat line for a few seconds.
/// </summary>
public class LobbyUserObject : MonoBehaviour
{
	public UILabel m_lblGuildName;
	public UILabel m_lblNickName;
	public UILabel m_lblTitle;

	// speech balloon
	public UISprite m_sprMessageBallonBG;
	public UILabel m_lblMessageBallon;
	public float m_fMessageBallonTime = 3.0f;

	/// <summary>
	/// An empty guild name or title hides that line.
	/// </summary>
	public void SetUserUIData(string strGuildName, string strNickName, string strTitle, Color nameColor)
	{
		if (m_lblGuildName != null)
		{
			m_lblGuildName.text = string.IsNullOrEmpty(strGuildName) ? string.Empty : string.Format("<{0}>", strGuildName);
			m_lblGuildName.gameObject.SetActive(!string.IsNullOrEmpty(strGuildName));
		}

		if (m_lblNickName != null)
		{
			m_lblNickName.text = strNickName;
			m_lblNickName.color = nameColor;
		}

		if (m_lblTitle != null)
		{
			m_lblTitle.text = strTitle;
			m_lblTitle.gameObject.SetActive(!string.IsNullOrEmpty(strTitle));
		}
	}

	/// <summary>
	/// A new line replaces the shown one and restarts its time.
	/// </summary>
	public void ShowMessageBallon(string strMessage)
	{
		if (m_lblMessageBallon == null || m_sprMessageBallonBG == null)
			return;

		m_sprMessageBallonBG.gameObject.SetActive(true);
		m_lblMessageBallon.gameObject.SetActive(true);

		m_lblMessageBallon.text = strMessage;
		m_lblMessageBallon.AssumeNaturalSize();

		// The background wraps the text plus the sprite's borders, as the NPC balloons do.
		m_sprMessageBallonBG.width = (int)(m_sprMessageBallonBG.border.x + m_sprMessageBallonBG.border.z + m_lblMessageBallon.width);
		m_sprMessageBallonBG.height = (int)(m_sprMessageBallonBG.border.y + m_sprMessageBallonBG.border.w + m_lblMessageBallon.height);

		CancelInvoke("HideMessageBallon");
		Invoke("HideMessageBallon", m_fMessageBallonTime);
	}

	void HideMessageBallon()
	{
		if (m_sprMessageBallonBG != null)
			m_sprMessageBallonBG.gameObject.SetActive(false);

		if (m_lblMessageBallon != null)
			m_lblMessageBallon.gameObject.SetActive(false);
	}

	void Start()
	{
		HideMessageBallon();
	}
}
