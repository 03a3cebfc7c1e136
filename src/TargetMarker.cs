using UnityEngine;

/// <summary>
/// A marker effect showing where an attack will land. It lives m_fLifeTime seconds (-1 keeps it
/// until it is removed) and RunDestory ends it: m_bDelete tells the effect controller on the
/// object that the marker is done, and without one the marker returns itself to the pool.
/// </summary>
public class TargetMarker : MonoBehaviour
{
	public float	m_fLifeTime = -1f;		// 유지 시간 (-1 : 무한)
	public bool		m_bDelete = false;

	float			m_fLifeTimeBase;
	float			m_fNowTime;

	void Awake()
	{
		m_fLifeTimeBase = m_fLifeTime;
	}

	/// <summary>
	/// Pooled markers are reused, so each enable starts a fresh life with the configured time.
	/// </summary>
	void OnEnable()
	{
		m_fLifeTime = m_fLifeTimeBase;
		m_fNowTime = 0.0f;
		m_bDelete = false;
	}

	void Update()
	{
		if (m_bDelete)
			return;

		if (m_fLifeTime < 0.0f)
			return;

		m_fNowTime += Time.deltaTime;
		if (m_fNowTime >= m_fLifeTime)
		{
			RunDestory();
		}
	}

	public void RunDestory()
	{
		if (m_bDelete)
			return;

		m_bDelete = true;

		// An effect controller removes the object once nothing plays; a bare marker goes back to
		// the pool here.
		if (GetComponent<FxCtrlForResPool>() == null)
		{
			ResPoolManager.GetClass().RestoreRes(gameObject);
		}
	}
}
