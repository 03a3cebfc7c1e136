using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Bullet spawn data for one attack point of a motion step: one entry per bullet, null where the
/// position is decided only when the bullet is fired.
/// </summary>
public class BulletPosInfo
{
	public List<BulletPosSubInfo>	m_listBulletPosSubInfo = new List<BulletPosSubInfo>();
}

/// <summary>
/// A bullet's precomputed spawn and end positions, and the marker effect shown there until the
/// bullet lands.
/// </summary>
public class BulletPosSubInfo
{
	public Vector3		m_posMake;		// 생성 위치
	public Vector3		m_posEnd;		// 도착 위치
	public GameObject	m_objFx;		// 위치 표시 이펙트
}
