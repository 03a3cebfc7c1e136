using UnityEngine;

/// <summary>
/// Turns a touch on the 3D view into a pick of the nearest PickableObject under it. Picks happen only
/// while IsRunning; the lobby turns it on once the player's character stands in town.
/// </summary>
public class ObjectPicker : MonoBehaviour
{
	// the camera the touch is cast from (the main camera when unset)
	public Camera m_camera;
	public float m_fPickDistance = 1000.0f;

	public bool IsRunning { get; set; }

	void Update()
	{
		if (IsRunning == false)
			return;

		// NGUI keeps the mouse (and the first finger) as pointer -1.
		if (Input.GetMouseButtonDown(0))
			PickAt(UICamera.GetTouch(-1).pos);
	}

	void PickAt(Vector3 screenPos)
	{
		Camera cam = (m_camera != null) ? m_camera : Camera.main;
		if (cam == null)
			return;

		RaycastHit[] hits = Physics.RaycastAll(cam.ScreenPointToRay(screenPos), m_fPickDistance);

		PickableObject nearest = null;
		float fNearest = float.MaxValue;
		for (int i = 0; i < hits.Length; i++)
		{
			PickableObject pickable = hits[i].collider.gameObject.GetComponentInParent<PickableObject>();
			if (pickable == null)
				continue;

			float fDis = Vector3.Distance(cam.transform.position, pickable.transform.position);
			if (fDis < fNearest)
			{
				fNearest = fDis;
				nearest = pickable;
			}
		}

		if (nearest != null)
			nearest.SendMessage("OnPick", SendMessageOptions.DontRequireReceiver);
	}
}
