// Stand-in for NGUI's UIRoot: the top object of a user interface. Every active root is in list, in
// the order they became active.
using System.Collections.Generic;
using UnityEngine;

public class UIRoot : MonoBehaviour
{
	public static List<UIRoot> list = new List<UIRoot>();

	void OnEnable() { list.Add(this); }
	void OnDisable() { list.Remove(this); }
}
