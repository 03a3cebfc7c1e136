/// <summary>
/// Total experience needed to reach a character level, keyed by level.
/// </summary>
[System.Serializable]
public class DTCharacterExpInfo
{
	public int			m_nLevel;
	public long			m_lExp;
}
