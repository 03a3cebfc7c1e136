// Stand-in for NGUI's UIPanel: the group that draws its child widgets, with its alpha, its depth
// (draw order against other panels) and its clipping. Nothing is drawn; the panel keeps its state.
using UnityEngine;

public class UIPanel : MonoBehaviour
{
	public int depth;
	public UIDrawCall.Clipping clipping = UIDrawCall.Clipping.None;

	float m_alpha = 1f;

	public float alpha
	{
		get { return m_alpha; }
		set { m_alpha = Mathf.Clamp01(value); }
	}

	public Transform cachedTransform { get { return transform; } }
	public GameObject cachedGameObject { get { return gameObject; } }
}
