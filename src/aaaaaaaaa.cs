/*
 * Each frame, points m_light opposite m_target's forward, offset by fValue1, fValue2 and fValue3
 * on x, y and z.
 */
using UnityEngine;

public class aaaaaaaaa : MonoBehaviour
{
	public GameObject m_light;
	public GameObject m_target;

	public float fValue1;
	public float fValue2;
	public float fValue3;

	void Start()
	{
	
	}

	void Update()
	{
		Vector3 forward = ( m_target.transform.forward * - 1.0f );
		forward.x += fValue1;
		forward.y += fValue2;
		forward.z += fValue3;

		m_light.transform.forward = forward;
	}
}
