// Stand-in for NGUI's UIScrollView: which ways the view's content may move.
using UnityEngine;

public class UIScrollView : MonoBehaviour
{
	public bool canMoveHorizontally = true;
	public bool canMoveVertically = true;
}
