/*
 * Draws a half-unit cube gizmo in the set color at this object's position.
 */
using UnityEngine;

public class PositionView : MonoBehaviour
{
    public Color m_Color = new Color(1, 0, 0, 0.7f);

    void OnDrawGizmos()
    {
        Gizmos.color = m_Color;
        Gizmos.DrawCube(transform.position, new Vector3(0.5f, 0.5f, 0.5f));
    }
}
