using UnityEngine;

/// <summary>
/// A fill gauge (HP bar) of the battle UI or over a character's head: SetFillValue shows a rate
/// from 0 to 1 on the fill sprite, DisAppearGuage takes the gauge away (its owner died).
/// </summary>
public class GauageCtrl : MonoBehaviour
{
	UISprite m_sprFill;

	/// <summary>
	/// The fill sprite is the sprite on this object, or else the last sprite below it (a bar's fill
	/// is drawn over its background).
	/// </summary>
	UISprite GetFillSprite()
	{
		if (m_sprFill != null)
			return m_sprFill;

		m_sprFill = GetComponent<UISprite>();

		if (m_sprFill == null)
		{
			UISprite[] sprites = GetComponentsInChildren<UISprite>(true);
			if (sprites.Length > 0)
				m_sprFill = sprites[sprites.Length - 1];
		}

		return m_sprFill;
	}

	public void SetFillValue(float fValue)
	{
		UISprite sprFill = GetFillSprite();
		if (sprFill == null)
			return;

		sprFill.fillAmount = Mathf.Clamp01(fValue);
	}

	public void DisAppearGuage()
	{
		SetFillValue(0.0f);
		gameObject.SetActive(false);
	}
}
