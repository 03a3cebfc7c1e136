using UnityEngine;

/// <summary>
/// One attack point of a motion step. A point attack fires once when the clip's normalized time
/// reaches m_fCheckNormal; a section attack may fire on any frame between m_fCheckNormal and
/// m_fEndCheckNormal. m_bCheck marks it done for the current play.
/// </summary>
[System.Serializable]
public class AttackInfo
{
	public bool		m_bCheckSection = false;	// 구간 체크
	public float	m_fCheckNormal = 0.0f;		// 체크 시작 (normalized time)
	public float	m_fEndCheckNormal = 1.0f;	// 구간 체크 끝 (normalized time)

	public bool		m_bCheck = false;			// 이번 재생에서 처리 완료
}
