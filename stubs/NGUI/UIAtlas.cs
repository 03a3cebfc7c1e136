// Stand-in for NGUI's UIAtlas: a sprite sheet: the material holding its texture and the names of
// the sprites it holds (as its asset file lists them).
using System.Collections.Generic;
using UnityEngine;

public class UIAtlas : MonoBehaviour
{
	public Material spriteMaterial;
	public List<string> spriteNames = new List<string>();
}
