using System;

/// <summary>
/// Boss difficulty band for a range of character levels: the boss's attack, defense and hp are
/// raised by the rates of the band the level falls in.
/// </summary>
[Serializable]
public class DTOpenFieldBossBalanceInfo
{
	public int _nTid;
	public int _nCharLvMin;
	public int _nCharLvMax;
	public int _nAttAddRate;
	public int _nDefAddRate;
	public int _nHpAddRate;

	public int nTid
	{
		get			{ return _nTid; }
	}

	public int nCharLvMin
	{
		get			{ return Base64.SecureInt(_nCharLvMin); }
	}

	public int nCharLvMax
	{
		get			{ return Base64.SecureInt(_nCharLvMax); }
	}
}
