using System;
using System.Collections.Generic;
using the_nine_define;

/// <summary>
/// Rebirth table row: the cost of one rebirth count and the stats it adds, one group per class.
/// </summary>
[Serializable]
public class DTRebirthInfo
{
	/// <summary>
	/// Attack, defense and hp added by rebirth. In the table rows the fields hold encoded values;
	/// GetAddAbilityValue hands out plain copies, and those (and their sums) are what nAtk, nDef and
	/// nHP read.
	/// </summary>
	[Serializable]
	public class RebirthAddAbilityValue
	{
		public int _nAtk;
		public int _nDef;
		public int _nHP;

		public int nAtk
		{
			get			{ return _nAtk; }
		}

		public int nDef
		{
			get			{ return _nDef; }
		}

		public int nHP
		{
			get			{ return _nHP; }
		}
	}

	public int _nTid;
	public int _nRebirthCount;									// : 평문

	public E_MONEY_TYPE m_eMoneyType01;
	public int _nMoneyValue01;
	public E_MONEY_TYPE m_eMoneyType02;
	public int _nMoneyValue02;

	/// <summary>
	/// Four groups in table order: WARRIOR, MAGE, ARCHER, ELEMENTALER.
	/// </summary>
	public List<RebirthAddAbilityValue> m_listAddAbilityValues = new List<RebirthAddAbilityValue>();

	public int nRebirthCount
	{
		get			{ return _nRebirthCount; }
	}

	/// <summary>
	/// The class's group with its values decoded, as a new object; all zero for a class that has
	/// no group.
	/// </summary>
	public RebirthAddAbilityValue GetAddAbilityValue(E_CHAR_JOB_TYPE eClassType)
	{
		RebirthAddAbilityValue value = new RebirthAddAbilityValue();

		int nIndex = -1;
		switch (eClassType)
		{
			case E_CHAR_JOB_TYPE.WARRIOR:		nIndex = 0; break;
			case E_CHAR_JOB_TYPE.MAGE:			nIndex = 1; break;
			case E_CHAR_JOB_TYPE.ARCHER:		nIndex = 2; break;
			case E_CHAR_JOB_TYPE.ELEMENTALER:	nIndex = 3; break;
		}

		if (nIndex >= 0 && nIndex < m_listAddAbilityValues.Count)
		{
			RebirthAddAbilityValue stored = m_listAddAbilityValues[nIndex];
			value._nAtk = Base64.SecureInt(stored._nAtk);
			value._nDef = Base64.SecureInt(stored._nDef);
			value._nHP = Base64.SecureInt(stored._nHP);
		}

		return value;
	}
}
