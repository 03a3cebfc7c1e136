using System;

/// <summary>
/// A boss that appears on an open field stage, with the texts shown when it appears and leaves.
/// </summary>
[Serializable]
public class DTOpenFieldBossInfo
{
	public int _nTid;
	public int _nOpenFieldStageTid;
	public int _nBossMonsterTid;
	public int _nAppearPosId;
	public string _fAppearTimeInterval;
	public int _nMsgStartTid;
	public int _nMsgEndTid;

	public int nTid
	{
		get			{ return _nTid; }
	}

	public int nOpenFieldStageTid
	{
		get			{ return Base64.SecureInt(_nOpenFieldStageTid); }
	}

	public int nBossMonsterTid
	{
		get			{ return Base64.SecureInt(_nBossMonsterTid); }
	}

	public int nMsgStartTid
	{
		get			{ return Base64.SecureInt(_nMsgStartTid); }
	}

	public int nMsgEndTid
	{
		get			{ return Base64.SecureInt(_nMsgEndTid); }
	}
}
