using System;
using the_nine_define;

/// <summary>
/// Skill book row. A book's series id is the skill it trains; its use effect says which ability of
/// that skill it raises and by how much.
/// </summary>
[Serializable]
public class DTSkillbookInfo
{
	public int _nTid;
	public int _nTidForName;
	public E_CHAR_JOB_TYPE m_classType;
	public E_SKILL_BOOK_TYPE m_skillBookType;
	public E_ITEM_GRADE m_gradeType;
	public int _seriesId;
	public E_ITEM_USE_CONDITION m_usePossibleDefineTid;
	public int _usePossibleTid;
	public E_ITEM_USE_TYPE m_useEffectDefineTid;
	public int _useEffectTargetTid;
	public int _useEffectTid;
	public string _useEffectValue;
	public int _nextGradeSkillBookTid;
	public int _skillBookExpSacrifice;

	public E_MONEY_TYPE m_composeCostType;
	public int _composeCostValue;
	public int _CombatPower;
	public E_MONEY_TYPE _m_releaseCostType;
	public int _releaseCostValue;

	public bool m_sellEnable;
	public int _sellPrice;
	public int _itemIconAtlas;
	public string _itemIconNameId;
	public int _desId;

	public int nTid
	{
		get			{ return _nTid; }
	}

	public int seriesId
	{
		get			{ return Base64.SecureInt(_seriesId); }
	}

	public int useEffectTid
	{
		get			{ return Base64.SecureInt(_useEffectTid); }
	}

	public float useEffectValue
	{
		get			{ return Base64.GetSecureFloat(_useEffectValue); }
	}

	public int nextGradeSkillBookTid
	{
		get			{ return Base64.SecureInt(_nextGradeSkillBookTid); }
	}

	public int skillBookExpSacrifice
	{
		get			{ return Base64.SecureInt(_skillBookExpSacrifice); }
	}

	public int composeCostValue
	{
		get			{ return Base64.SecureInt(_composeCostValue); }
	}

	public int m_nCombatPower
	{
		get			{ return Base64.SecureInt(_CombatPower); }
	}

	public int m_nReleaseCostValue
	{
		get			{ return Base64.SecureInt(_releaseCostValue); }
	}

	public int itemIconAtlas
	{
		get			{ return Base64.SecureInt(_itemIconAtlas); }
	}

	public string itemIconNameId
	{
		get			{ return Base64.Decode(_itemIconNameId); }
	}

	/// <summary>
	/// The skill the book trains, which is its series id.
	/// </summary>
	public int GetSkillTid()
	{
		return seriesId;
	}

	public string GetItemName()
	{
		return GameDataManager.GetClass().GetText(Base64.SecureInt(_nTidForName));
	}
}
