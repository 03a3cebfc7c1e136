/*
 * Holds attachment points on a character rig and shows or hides the wing point according to the
 * wing view option.
 */
using UnityEngine;

public class BoneLinks : MonoBehaviour {

	public Transform m_weaponLinkRight;
	public Transform m_weaponLinkLeft;
	public Transform m_BipRoot;

	public Transform m_dodgeFixedPos;
	public Transform[] m_bulletLinks;
	public Transform[] m_otherFxPos;

	public Transform m_holdLinkPos;  // 잡혔을때 위치
	public Transform m_damageFontPos;
	public Transform m_wingPos;

	public void SetWing()
	{
		if (MainGameManager.GetClass().GetViewWingOption() == E_OPTION_VIEW_WING_STATE.HIDE_ALL)
		{
			m_wingPos.gameObject.SetActive(false);
		}
		else if (MainGameManager.GetClass().GetViewWingOption() == E_OPTION_VIEW_WING_STATE.VIEW_MINI)
		{
			// In mini view, only a character whose parent's name contains "MyCharacter" keeps its
			// wing, and this check needs a parent transform.
			if (gameObject.transform.parent.name.Contains("MyCharacter"))
			{
				m_wingPos.gameObject.SetActive(true);
			}
			else
			{
				m_wingPos.gameObject.SetActive(false);
			}
		}
		else
		{
			if (!m_wingPos.gameObject.activeSelf)
			{
				m_wingPos.gameObject.SetActive(true);
			}
		}
	}
}
