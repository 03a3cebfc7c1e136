// Stand-in for NGUI's UISprite: a sprite of an atlas, by name.
using UnityEngine;

public class UISprite : MonoBehaviour
{
	public UIAtlas atlas;
	public string spriteName;
}
