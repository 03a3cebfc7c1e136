using UnityEngine;

/// <summary>
/// Name of the skill being used, shown for a moment when a slot skill starts.
/// </summary>
public class SkillNameViewer : MonoBehaviour
{
	public UILabel m_lblSkillName;

	// 표시 시간
	public float m_fShowTime = 1.5f;

	float m_fNowTime = 0.0f;
	bool m_bPlay = false;

	public void SkillNameSetting(int nTidForName)
	{
		if (m_lblSkillName != null)
		{
			m_lblSkillName.text = GameDataManager.GetClass().GetText(nTidForName);
		}
	}

	/// <summary>
	/// Shows the name again from the start; it hides itself after m_fShowTime.
	/// </summary>
	public void StartMotion()
	{
		m_fNowTime = 0.0f;
		m_bPlay = true;
		gameObject.SetActive(true);
	}

	void Update()
	{
		if (m_bPlay == false)
		{
			return;
		}

		m_fNowTime += Time.deltaTime;
		if (m_fNowTime >= m_fShowTime)
		{
			m_bPlay = false;
			gameObject.SetActive(false);
		}
	}
}
