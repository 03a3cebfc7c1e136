/// <summary>
/// Base data of a playable character: job, names and icons, base equipment, base stats with their
/// growth per level, and skills. The stats are encoded and read through their properties.
/// </summary>
[System.Serializable]
public class DTCharacterInfo
{
	public int								_nTid;				// : 캐릭터 Tid (plain; job + 1)
	public the_nine_define.E_CHAR_JOB_TYPE	m_charJobType;
	public int								_nTidCharName;
	public int								_nCharResTid;

	public int								_nIconAtlasResTid;
	public string							_strIconName01;
	public string							_strIconName02;
	public string							_strIconName03;

	public int								_nBaseItemWeaponTid;
	public int								_nBaseItemArmourTid;
	public int								_nBaseChainActionTid;

	// Base stats; the LvAdd values are added once per level above 1.
	public int								_nMaxHp;
	public int								_nAtk;
	public int								_nDef;
	public int								_nLvAddMaxHp;
	public int								_nLvAddAtk;
	public int								_nLvAddDef;
	public string							_fCriticalRate;
	public string							_fCriticalAddDamageRate;
	public string							_fAtkSpeed;
	public string							_fMoveSpeed;
	public string							_fReduceSkillCoolTimeRate;
	public string							_fFireAtkAddRate;
	public string							_fWaterAtkAddRate;
	public string							_fThunderAtkAddRate;
	public string							_fFireDefAddRate;
	public string							_fWaterDefAddRate;
	public string							_fThunderDefAddRate;

	/// <summary>
	/// Skill tids, kept plain because callers iterate these arrays directly; 0 marks an empty
	/// entry. _activeSkillSlotNums parallels _activeSkillTids and is encoded (GetActiveSkillSlotNum).
	/// </summary>
	public int[]							_activeSkillTids;
	public int[]							_activeSkillSlotNums;
	public int[]							_PassiveSkillTids;

	// Equipment sets shown in the character select cutscene, encoded, indexed by set number.
	public int[]							_charSelectSceneItemArmourTids;
	public int[]							_charSelectSceneItemWeaponTids;
	public int[]							_charSelectSceneItemWingTids;

	public int nTidCharName
	{
		get			{ return Base64.SecureInt(_nTidCharName); }
	}

	public int nCharResTid
	{
		get			{ return Base64.SecureInt(_nCharResTid); }
	}

	public int nIconAtlasResTid
	{
		get			{ return Base64.SecureInt(_nIconAtlasResTid); }
	}

	public string strIconName01
	{
		get			{ return Base64.Decode(_strIconName01); }
	}

	public string strIconName02
	{
		get			{ return Base64.Decode(_strIconName02); }
	}

	public string strIconName03
	{
		get			{ return Base64.Decode(_strIconName03); }
	}

	public int nBaseItemWeaponTid
	{
		get			{ return Base64.SecureInt(_nBaseItemWeaponTid); }
	}

	public int nBaseItemArmourTid
	{
		get			{ return Base64.SecureInt(_nBaseItemArmourTid); }
	}

	public int nBaseChainActionTid
	{
		get			{ return Base64.SecureInt(_nBaseChainActionTid); }
	}

	public int nMaxHp
	{
		get			{ return Base64.SecureInt(_nMaxHp); }
	}

	public int nAtk
	{
		get			{ return Base64.SecureInt(_nAtk); }
	}

	public int nDef
	{
		get			{ return Base64.SecureInt(_nDef); }
	}

	public int nLvAddMaxHp
	{
		get			{ return Base64.SecureInt(_nLvAddMaxHp); }
	}

	public int nLvAddAtk
	{
		get			{ return Base64.SecureInt(_nLvAddAtk); }
	}

	public int nLvAddDef
	{
		get			{ return Base64.SecureInt(_nLvAddDef); }
	}

	public float fCriticalRate
	{
		get			{ return Base64.GetSecureFloat(_fCriticalRate); }
	}

	public float fCriticalAddDamageRate
	{
		get			{ return Base64.GetSecureFloat(_fCriticalAddDamageRate); }
	}

	public float fAtkSpeed
	{
		get			{ return Base64.GetSecureFloat(_fAtkSpeed); }
	}

	public float fMoveSpeed
	{
		get			{ return Base64.GetSecureFloat(_fMoveSpeed); }
	}

	public float fReduceSkillCoolTimeRate
	{
		get			{ return Base64.GetSecureFloat(_fReduceSkillCoolTimeRate); }
	}

	public float fFireAtkAddRate
	{
		get			{ return Base64.GetSecureFloat(_fFireAtkAddRate); }
	}

	public float fWaterAtkAddRate
	{
		get			{ return Base64.GetSecureFloat(_fWaterAtkAddRate); }
	}

	public float fThunderAtkAddRate
	{
		get			{ return Base64.GetSecureFloat(_fThunderAtkAddRate); }
	}

	public float fFireDefAddRate
	{
		get			{ return Base64.GetSecureFloat(_fFireDefAddRate); }
	}

	public float fWaterDefAddRate
	{
		get			{ return Base64.GetSecureFloat(_fWaterDefAddRate); }
	}

	public float fThunderDefAddRate
	{
		get			{ return Base64.GetSecureFloat(_fThunderDefAddRate); }
	}

	public int GetActiveSkillCount()
	{
		return _activeSkillTids.Length;
	}

	/// <summary>
	/// Throws if index is outside _activeSkillTids.
	/// </summary>
	public int GetActiveSkillTid(int index)
	{
		return _activeSkillTids[index];
	}

	/// <summary>
	/// The skill list slot that active skill index is shown in; -1 shows it nowhere.
	/// </summary>
	public int GetActiveSkillSlotNum(int index)
	{
		return Base64.SecureInt(_activeSkillSlotNums[index]);
	}

	public int GetCharSelectSceneItemArmourTids(int index)
	{
		return Base64.SecureInt(_charSelectSceneItemArmourTids[index]);
	}

	public int GetCharSelectSceneItemWeaponTids(int index)
	{
		return Base64.SecureInt(_charSelectSceneItemWeaponTids[index]);
	}

	public int GetCharSelectSceneItemWingTids(int index)
	{
		return Base64.SecureInt(_charSelectSceneItemWingTids[index]);
	}
}
