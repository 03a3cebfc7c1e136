using UnityEngine;

/// <summary>
/// Combo count of the battle screen: shows the count while a combo runs and hides at 0.
/// </summary>
public class ComboViewer : MonoBehaviour
{
	public GameObject m_objRoot;
	public UILabel m_lblCombo;

	public void ShowComboView(int nComboCount)
	{
		GameObject root = (m_objRoot != null) ? m_objRoot : gameObject;

		if (nComboCount <= 0)
		{
			root.SetActive(false);
			return;
		}

		root.SetActive(true);

		if (m_lblCombo != null)
		{
			m_lblCombo.text = nComboCount.ToString();
		}
	}
}
