using UnityEngine;

/// <summary>
/// Forward movement carried by a motion. Within [m_fStartNormal, m_fEndNormal] of the clip the
/// owner moves forward at m_fSpeed; the back-idle move instead runs on timers (m_fStartTime,
/// m_fEndTime, in seconds) once the motion has been left, unless m_bIgnoreMove holds it.
/// </summary>
[System.Serializable]
public class MoveInfo
{
	public bool		m_bMove = false;			// 이동 사용
	public float	m_fSpeed = 0.0f;			// 이동 속도
	public float	m_fStartNormal = 0.0f;		// 이동 시작 (normalized time)
	public float	m_fEndNormal = 1.0f;		// 이동 끝 (normalized time)
	public bool		m_bIgnoreCollider = false;	// 이동 중 충돌 무시

	public float	m_fStartTime = 0.0f;		// 백 아이들 이동 시작 시간
	public float	m_fEndTime = 0.0f;			// 백 아이들 이동 끝 시간
	public bool		m_bIgnoreMove = false;		// 백 아이들 이동 막음
}
