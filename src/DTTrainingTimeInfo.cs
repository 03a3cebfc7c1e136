/// <summary>
/// Training time table row, one per character level. Values are stored plainly.
/// </summary>
[System.Serializable]
public class DTTrainingTimeInfo
{
	public int		_nTid;
	public int		_nLv;				// : 캐릭터 레벨
	public long		m_nExp;				// : 획득 경험치
	public int		_nTrainingTime;		// : 수련 시간(초)

	public int nLv
	{
		get			{ return _nLv; }
	}

	/// <summary>
	/// In seconds.
	/// </summary>
	public int nTrainingTime
	{
		get			{ return _nTrainingTime; }
	}
}
