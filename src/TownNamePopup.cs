using UnityEngine;

/// <summary>
/// The town's name shown large for a few seconds on entering town. The popup object stays active;
/// m_objContent is what shows and hides.
/// </summary>
public class TownNamePopup : MonoBehaviour
{
	public GameObject m_objContent;
	public UILabel m_lblTownName;
	public float m_fShowTime = 3.0f;

	public void Show(string strTownName)
	{
		if (m_lblTownName != null)
			m_lblTownName.text = strTownName;

		SetVisible(true);

		CancelInvoke("Hide");
		Invoke("Hide", m_fShowTime);
	}

	public void Hide()
	{
		CancelInvoke("Hide");
		SetVisible(false);
	}

	void SetVisible(bool bVisible)
	{
		if (m_objContent != null)
			m_objContent.SetActive(bVisible);
		else
			gameObject.SetActive(bVisible);
	}
}
