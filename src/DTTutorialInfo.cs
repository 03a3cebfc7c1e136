using System.Collections.Generic;

/// <summary>
/// Tutorial table row: the tutorial step tid and the resource tids of its sub-steps, zero cells
/// already left out.
/// </summary>
[System.Serializable]
public class DTTutorialInfo
{
	public int			_nTid;
	public List<int>	m_listDataTids = new List<int>();	// : 세부 단계 리소스 Tid들
	public int			_nStepCount;						// : 세부 단계 수

	public int nTid
	{
		get			{ return _nTid; }
	}

	public int nStepCount
	{
		get			{ return _nStepCount; }
	}

	/// <summary>
	/// -1 for a step past the listed ones, as the tutorial returns when it has no row.
	/// </summary>
	public int GetTutorialResourceTid(int step)
	{
		if (step < 0 || step >= m_listDataTids.Count)
			return -1;

		return m_listDataTids[step];
	}
}
