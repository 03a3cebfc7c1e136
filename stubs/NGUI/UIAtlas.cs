// Stand-in for NGUI's UIAtlas: the sprite sheet's material, which holds its texture.
using UnityEngine;

public class UIAtlas : MonoBehaviour
{
	public Material spriteMaterial;
}
