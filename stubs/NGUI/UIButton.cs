// Stand-in for NGUI's UIButton: a button's enabled state. A disabled button turns off its collider,
// so that nothing can hit it. The button's click handlers are the scripts beside it that receive
// the engine's OnClick message.
using UnityEngine;

public class UIButton : MonoBehaviour
{
	/// <summary>State changes show at once rather than fading (a stand-in shows them at once anyway).</summary>
	public static bool immediateTween;

	bool m_isEnabled = true;

	public bool isEnabled
	{
		get { return m_isEnabled; }
		set
		{
			m_isEnabled = value;
			Collider col = GetComponent<Collider>();
			if (col != null) col.enabled = value;
		}
	}
}
