using System;
using UnityEngine;

/// <summary>
/// One row of a skill list in the skill detail screens: icon and name, with the preset slot the
/// skill sits in when it is placed. A tap reports the row's index through SelectAction.
/// </summary>
public class SkillInfoListItem : MonoBehaviour
{
	UISprite _sprIcon;
	UILabel _lblName;
	UILabel _lblSlot;
	GameObject _objSelect;
	CButton _btnSelect;
	bool _needInit = true;

	int _index;
	int _skillTid = -1;

	/// <summary>Handlers run with the row's index on a tap.</summary>
	public Action<int> SelectAction;

	public int Index
	{
		get { return _index; }
	}

	/// <summary>
	/// Looks the row's parts up once; rows are reused, so later calls do nothing.
	/// </summary>
	public void Init()
	{
		if (!_needInit)
			return;

		_needInit = false;

		_sprIcon = transform.FindChildComponent<UISprite>("spr_icon");
		_lblName = transform.FindChildComponent<UILabel>("lbl_name");
		_lblSlot = transform.FindChildComponent<UILabel>("lbl_slot");
		Transform select = transform.Find("spr_select");
		_objSelect = select != null ? select.gameObject : null;

		_btnSelect = GetComponent<CButton>();
		if (_btnSelect != null)
			_btnSelect.m_btnFun = OnBtnSelect;
	}

	/// <summary>
	/// Shows the skill at the given list index. containedSlot is the preset slot holding the skill,
	/// -1 when it is not placed; a skill tid of -1 leaves the row empty.
	/// </summary>
	public void SetSkillID(int skillTid, int index, int containedSlot = -1)
	{
		Init();

		_skillTid = skillTid;
		_index = index;

		DTSkillInfo skillInfo = skillTid != -1 ? GameDataManager.GetClass().GetDTSkillInfo(skillTid) : null;

		if (_sprIcon != null)
		{
			_sprIcon.gameObject.SetActive(skillInfo != null);
			if (skillInfo != null)
				UtilityEx.SetAtlasAndSpr(skillInfo.nResTIdForSkillIconAtlas, _sprIcon, skillInfo.strSkillIconName);
		}

		if (_lblName != null)
			_lblName.text = skillInfo != null ? skillInfo.GetName() : string.Empty;

		if (_lblSlot != null)
			_lblSlot.text = containedSlot >= 0 ? (containedSlot + 1).ToString() : string.Empty;
	}

	public void SetSelect(bool bSelect)
	{
		if (_objSelect != null)
			_objSelect.SetActive(bSelect);
	}

	void OnBtnSelect()
	{
		if (_skillTid == -1)
			return;

		if (SelectAction != null)
			SelectAction(_index);
	}
}
