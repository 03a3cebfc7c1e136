// Stand-in for NGUI's UIDragDropItem: an object that can be dragged and dropped. The engine sends
// OnDragStart, OnDrag (the pointer's move) and OnDragEnd (with the object it was dropped on, or
// none). A disabled item does not start a drag. On release the item goes back to where it was;
// subclasses act on the drop in OnDragDropRelease.
using UnityEngine;

public class UIDragDropItem : MonoBehaviour
{
	bool m_dragging;
	Vector3 m_startPosition;

	protected virtual void OnDragDropStart()
	{
		m_dragging = true;
		m_startPosition = transform.localPosition;
	}

	protected virtual void OnDragDropRelease(GameObject surface)
	{
		m_dragging = false;
		transform.localPosition = m_startPosition;
	}

	void OnDragStart()
	{
		if (enabled && !m_dragging) OnDragDropStart();
	}

	void OnDrag(Vector2 delta)
	{
		if (m_dragging) transform.localPosition += (Vector3)delta;
	}

	void OnDragEnd(GameObject surface)
	{
		if (m_dragging) OnDragDropRelease(surface);
	}
}
