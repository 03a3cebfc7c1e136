using UnityEngine;

/// <summary>
/// Lobby camera: orbits target at distance, with Angle as (horizontal, vertical) degrees. The
/// vertical angle and distance never go below their minimums; stayBehindTarget swings the
/// horizontal angle round behind the target while it walks somewhere on its own.
/// </summary>
public class SimpleCamera : MonoBehaviour
{
	public Transform target;

	public float distance = 9.5f;
	public float minDistance = 2.0f;
	public float minAngle = -23.0f;

	public bool stayBehindTarget = false;

	// 따라가는 속도
	public float followSpeed = 5.0f;

	// x: horizontal, y: vertical
	Vector2 m_angle = new Vector2(0.0f, 21.1f);

	float m_fNowDistance = 9.5f;
	Vector2 m_nowAngle = new Vector2(0.0f, 21.1f);

	public Vector2 Angle
	{
		get { return m_angle; }
		set
		{
			m_angle = value;
			if (m_angle.y < minAngle)
			{
				m_angle.y = minAngle;
			}
		}
	}

	void LateUpdate()
	{
		if (target == null)
		{
			return;
		}

		if (distance < minDistance)
		{
			distance = minDistance;
		}

		if (stayBehindTarget)
		{
			m_angle.x = target.eulerAngles.y;
		}

		float t = followSpeed * Time.deltaTime;
		m_fNowDistance = Mathf.Lerp(m_fNowDistance, distance, t);
		m_nowAngle.x = Mathf.LerpAngle(m_nowAngle.x, m_angle.x, t);
		m_nowAngle.y = Mathf.LerpAngle(m_nowAngle.y, Mathf.Max(minAngle, m_angle.y), t);

		Quaternion rot = Quaternion.Euler(m_nowAngle.y, m_nowAngle.x, 0.0f);
		transform.position = target.position + rot * new Vector3(0.0f, 0.0f, -m_fNowDistance);
		transform.LookAt(target.position);
	}
}
