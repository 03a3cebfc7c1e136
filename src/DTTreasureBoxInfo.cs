/// <summary>
/// Treasure box table row. Values are stored plainly.
/// </summary>
[System.Serializable]
public class DTTreasureBoxInfo
{
	public int								_nTid;
	public the_nine_define.E_BOX_TYPE		m_boxType;				// : 상자 타입
	public int								_nGrade;				// : 등급 (상자 모델 인덱스)
	public int								_nNeedKey;				// : 필요 열쇠 수
	public int								_nRandomTreasureTid;	// : 랜덤 보상 Tid
	public int								_nResTid;				// : 리소스 Tid

	public int nTid
	{
		get			{ return _nTid; }
	}

	public int nGrade
	{
		get			{ return _nGrade; }
	}

	public int nNeedKey
	{
		get			{ return _nNeedKey; }
	}

	public int nResTid
	{
		get			{ return _nResTid; }
	}
}
