using System;

/// <summary>
/// One quest of an open field quest group.
/// </summary>
[Serializable]
public class DTOpenFieldQuestGroupInfo
{
	public int _nTid;
	public int _nGroupID;
	public int _nQuestTid;

	public int nTid
	{
		get			{ return _nTid; }
	}

	public int nGroupID
	{
		get			{ return Base64.SecureInt(_nGroupID); }
	}
}
