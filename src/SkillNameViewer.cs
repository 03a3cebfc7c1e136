using UnityEngine;

/// <summary>
/// Name of the skill being used, shown for a moment when a slot skill starts.
/// </summary>
public class SkillNameViewer : MonoBehaviour
{
	public UILabel m_lblSkillName;

	// 표시 시간
	public float m_fShowTime = 1.5f;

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
		gameObject.SetActive(true);
		CancelInvoke("Hide");
		Invoke("Hide", m_fShowTime);
	}

	void Hide()
	{
		gameObject.SetActive(false);
	}
}
