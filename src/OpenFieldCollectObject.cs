using UnityEngine;

/// <summary>
/// Something to collect in an open field (m_nCollectTid, a row of the collect table). The
/// player's character walking up to it starts collecting; after m_fCollectTime it is taken and
/// comes back after m_fRespawnTime.
/// </summary>
public class OpenFieldCollectObject : MonoBehaviour
{
	public int m_nCollectTid;
	public DTCollectInfo _dtCollectInfo;

	public float m_fCollectTime = 2.0f;
	public float m_fRespawnTime = 10.0f;

	// The model, hidden while taken (this object stays active to bring it back).
	public GameObject m_objModel;

	Character m_collector;

	public bool IsCollectable
	{
		get { return m_collector == null && (m_objModel == null || m_objModel.activeSelf); }
	}

	void Awake()
	{
		if (_dtCollectInfo == null && GameDataManager.GetClass().m_listDTCollectInfo.ContainsKey(m_nCollectTid))
		{
			_dtCollectInfo = GameDataManager.GetClass().m_listDTCollectInfo[m_nCollectTid];
		}
	}

	/// <summary>
	/// Sent by the character that walked here for a collect quest.
	/// </summary>
	public void StartCollect()
	{
		if (IsCollectable == false || CharacterManager.GetClass() == null)
		{
			return;
		}

		m_collector = CharacterManager.GetClass().m_NowSelectChar;
		if (m_collector == null)
		{
			return;
		}

		m_collector.SetCollectTarget(this);
		Invoke("EndCollect", m_fCollectTime);
	}

	void EndCollect()
	{
		if (m_collector != null)
		{
			if (m_collector.m_collectTarget == this)
			{
				m_collector.SetCollectTarget(null);
				m_collector.SetMotionState(E_CHAR_MOTION_STATE.IDEL, true);
			}
			m_collector = null;
		}

		if (m_objModel != null)
		{
			m_objModel.SetActive(false);
		}

		Invoke("Respawn", m_fRespawnTime);
	}

	void Respawn()
	{
		if (m_objModel != null)
		{
			m_objModel.SetActive(true);
		}
	}
}
