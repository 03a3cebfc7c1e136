// Stand-in for NGUI's UITexture: a widget showing a whole texture, with the part of it shown (uvRect)
// and an extra offset of the texture coordinates (uvAdd) that a mask image scrolls by.
using UnityEngine;

public class UITexture : UIWidget
{
	public Texture mainTexture;
	public Rect uvRect = new Rect(0f, 0f, 1f, 1f);
	public Vector2 uvAdd = Vector2.zero;
}
