using UnityEngine;

/// <summary>
/// The skill list button of the skill preview screen: it shows the open look while the list is
/// closed and the close look while it is open.
/// </summary>
public class SkillViewSkillOpenButton : MonoBehaviour
{
	public GameObject m_objOpen;
	public GameObject m_objClose;

	public void Init()
	{
		OnStateChange(false);
	}

	/// <summary>
	/// bOpen is whether the skill list is now open.
	/// </summary>
	public void OnStateChange(bool bOpen)
	{
		if (m_objOpen != null)
			m_objOpen.SetActive(!bOpen);

		if (m_objClose != null)
			m_objClose.SetActive(bOpen);
	}
}
