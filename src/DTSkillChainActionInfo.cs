using System;

/// <summary>
/// A skill chain: up to ten skills that chain into each other, and how the chain applies.
/// </summary>
[Serializable]
public class DTSkillChainActionInfo
{
	public int _nTid;
	public the_nine_define.E_SKILL_CHAIN_ACTION_APPLY_TYPE m_applyType;
	public int[] m_skillTids;				// : 10 encoded skill ids

	public int nTid
	{
		get			{ return _nTid; }
	}

	public int GetskillTids(int index)
	{
		return Base64.SecureInt(m_skillTids[index]);
	}
}
