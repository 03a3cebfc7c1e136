using UnityEngine;

/// <summary>
/// Keeps a character on its spot: after StartHold the target is put back on the holder position
/// every frame (skill motions that move the body do not carry it away).
/// </summary>
public class PositionHolder : MonoBehaviour
{
	Transform m_target;
	Transform m_holdPosition;

	public void StartHold(Transform target, Transform holdPosition)
	{
		m_target = target;
		m_holdPosition = holdPosition;

		Hold();
	}

	void LateUpdate()
	{
		Hold();
	}

	void Hold()
	{
		if (m_target == null || m_holdPosition == null)
		{
			return;
		}

		m_target.position = m_holdPosition.position;
	}
}
