using UnityEngine;

/// <summary>
/// Maintain an item in the center of the scroll view.
/// Just attach this script to a child of the table, and you're set.
/// </summary>

[AddComponentMenu("NGUI/Interaction/Center Scroll View on Click")]
public class CentorRankInfo : MonoBehaviour
{
	/// <summary>
	/// Center the scroll view on us.
	/// </summary>

	public void SetCenterPosition ()
	{
        SetAction();
	}

    void SetAction()
    {
        UICenterOnChild center = NGUITools.FindInParents<UICenterOnChild>(gameObject);
        UIPanel panel = NGUITools.FindInParents<UIPanel>(gameObject);

        // A UICenterOnChild ancestor takes precedence; when it exists but is disabled, nothing
        // moves and the panel fallback is not tried.
        if (center != null)
        {
            if (center.enabled) center.CenterOn(transform);
        }
        else if (panel != null && panel.clipping != UIDrawCall.Clipping.None)
        {
            // Figure out the difference between the panel's position and this object's position
	        UIScrollView ctrl = panel.GetComponent<UIScrollView>();

            // Negated so that moving the panel by this offset brings this object to the panel
            // origin.
            Vector3 pos = -panel.cachedTransform.InverseTransformPoint(transform.position);

            // A locked axis keeps the panel's current position so that only scrollable axes
            // spring.
            if( ctrl.canMoveHorizontally == false )
            {
                pos.x = panel.cachedTransform.localPosition.x;
            }

		    if (ctrl.canMoveVertically == false)
		    {
                pos.y = panel.cachedTransform.localPosition.y;
            }

            // The value 6 is the spring strength; larger values settle faster.
            SpringPanel.Begin(panel.cachedGameObject, pos, 6f);
        }
    }
}
