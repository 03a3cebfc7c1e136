// Stand-in for NGUI's UISprite: a widget showing one sprite of an atlas, by name, with its border
// (the edges that keep their size when a sliced sprite is stretched) and its fill amount.
using UnityEngine;

public class UISprite : UIWidget
{
	public UIAtlas atlas;
	public string spriteName;
	/// <summary>Left, bottom, right and top border widths.</summary>
	public Vector4 border = Vector4.zero;

	float m_fillAmount = 1f;

	/// <summary>How much of the sprite shows, from 0 to 1.</summary>
	public float fillAmount
	{
		get { return m_fillAmount; }
		set { m_fillAmount = Mathf.Clamp01(value); }
	}
}
