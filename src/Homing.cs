using System.Collections.Generic;
using UnityEngine;
using the_nine_define;

/// <summary>
/// Steers a homing bullet: the heading m_fDirection (degrees about y) turns toward the target at
/// up to m_fASpeed degrees a second. Without a target it takes the nearest enemy within
/// m_fHomingActiveAngle of its heading (360: any direction). A HOMING_START_END bullet keeps the
/// target it started with and flies straight once that target is gone; a HOMING_CONTINUOUS one
/// finds the next.
/// </summary>
public class Homing : MonoBehaviour
{
	public float		m_fHomingActiveAngle = 360.0f;	// 유도 가능 각도
	public float		m_fASpeed = 180.0f;				// 회전 속도 (초당 각도)
	public float		m_fDirection = 0.0f;			// 현재 방향 (y축 각도)

	internal Character	m_charTarget = null;			// 유도 대상

	Bullet				m_bullet = null;
	bool				m_bHadTarget = false;

	void OnDisable()
	{
		m_charTarget = null;
		m_bHadTarget = false;
	}

	public void SetTarget(Character charTarget)
	{
		m_charTarget = charTarget;
		m_bHadTarget = (charTarget != null);
	}

	void Update()
	{
		if (m_bullet == null)
			m_bullet = GetComponent<Bullet>();

		if (CharacterManager.CheckTargetable(m_charTarget) == false)
		{
			m_charTarget = null;

			bool bFindNext = true;
			if (m_bullet != null && m_bullet.m_bulletType == E_BULLET_TYPE.HOMING_START_END && m_bHadTarget)
				bFindNext = false;

			if (bFindNext)
				SetTarget(FindTarget());
		}

		if (m_charTarget != null)
		{
			Vector3 dir = m_charTarget.transform.position - transform.position;
			dir.y = 0.0f;

			if (dir.sqrMagnitude > 0.0001f)
			{
				float fTargetDirection = Mathf.Atan2(dir.x, dir.z) * Mathf.Rad2Deg;
				float fDelta = Mathf.DeltaAngle(m_fDirection, fTargetDirection);
				float fMaxTurn = m_fASpeed * Time.deltaTime;

				m_fDirection += Mathf.Clamp(fDelta, -fMaxTurn, fMaxTurn);
			}
		}

		transform.rotation = Quaternion.Euler(0, m_fDirection, 0);

		if (m_bullet != null)
			m_bullet.m_fDirection = m_fDirection;
	}

	/// <summary>
	/// The nearest target of the bullet inside the active angle.
	/// </summary>
	Character FindTarget()
	{
		if (m_bullet == null)
			return null;

		List<Character> listTarget = m_bullet.GetTargetList();

		Character charNear = null;
		float fNearDistance = float.MaxValue;

		for (int i = 0; i < listTarget.Count; i++)
		{
			Vector3 dir = listTarget[i].transform.position - transform.position;
			dir.y = 0.0f;

			float fAngle = Mathf.Abs(Mathf.DeltaAngle(m_fDirection, Mathf.Atan2(dir.x, dir.z) * Mathf.Rad2Deg));
			if (fAngle > m_fHomingActiveAngle * 0.5f)
				continue;

			float fDistance = dir.magnitude;
			if (fDistance < fNearDistance)
			{
				fNearDistance = fDistance;
				charNear = listTarget[i];
			}
		}

		return charNear;
	}
}
