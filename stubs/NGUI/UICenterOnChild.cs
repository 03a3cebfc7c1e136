// Stand-in for NGUI's UICenterOnChild: centres its scroll view (the panel above it) on a child.
// When enabled it centres on the child of this object nearest the panel's centre; CenterOn centres
// on a given one. The move is a SpringPanel; a locked axis of the scroll view stays put.
using UnityEngine;

public class UICenterOnChild : MonoBehaviour
{
	public float springStrength = 8f;

	void OnEnable()
	{
		UIPanel panel = NGUITools.FindInParents<UIPanel>(gameObject);
		if (panel == null) return;
		Transform nearest = null;
		float best = float.MaxValue;
		foreach (Transform child in transform)
		{
			if (!child.gameObject.activeSelf) continue;
			float d = panel.cachedTransform.InverseTransformPoint(child.position).sqrMagnitude;
			if (d < best) { best = d; nearest = child; }
		}
		if (nearest != null) CenterOn(nearest);
	}

	public void CenterOn(Transform target)
	{
		UIPanel panel = NGUITools.FindInParents<UIPanel>(gameObject);
		if (panel == null || target == null) return;
		Transform pt = panel.cachedTransform;
		Vector3 offset = pt.InverseTransformPoint(target.position);
		Vector3 pos = pt.localPosition - Vector3.Scale(offset, pt.localScale);
		UIScrollView view = panel.GetComponent<UIScrollView>();
		if (view != null)
		{
			if (!view.canMoveHorizontally) pos.x = pt.localPosition.x;
			if (!view.canMoveVertically) pos.y = pt.localPosition.y;
		}
		pos.z = pt.localPosition.z;
		SpringPanel.Begin(panel.cachedGameObject, pos, springStrength);
	}
}
