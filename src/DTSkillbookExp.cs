using System;

/// <summary>
/// Experience a skill book of one grade needs to level up.
/// </summary>
[Serializable]
public class DTSkillbookExp
{
	public int _nTid;
	public the_nine_define.E_ITEM_GRADE m_gradeType;
	public int _skillBookExpNeed;

	public int skillBookExpNeed
	{
		get			{ return Base64.SecureInt(_skillBookExpNeed); }
	}
}
