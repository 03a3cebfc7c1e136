
/// <summary>
/// One hit-stop: the owner's animation is paused on the first frame (m_bPlay) and restarted once
/// m_fNow reaches m_fStiffenTime, after which the entry is flagged for removal.
/// </summary>
public class StiffenInfo
{
	public float	m_fStiffenTime;		// 경직 시간
	public float	m_fNow;				// 경과 시간
	public bool		m_bPlay = false;
	public bool		m_bDestory = false;
}
