// Stand-in for NGUI's UIDrawCall: here only its kinds of clipping, which a panel names.
using UnityEngine;

public class UIDrawCall : MonoBehaviour
{
	/// <summary>How a panel cuts its content; None: not at all.</summary>
	public enum Clipping { None }
}
