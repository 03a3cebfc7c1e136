using System;
using UnityEngine;

/// <summary>
/// One cell of the active skill grid: the skill's icon, dimmed until learned, with marks for the
/// selection and for skills placed in the current preset. A tap reports the cell to the list; a
/// learned skill's icon is dragged onto a preset's slot.
/// </summary>
public class SkillListItem : MonoBehaviour
{
	UISprite _sprIcon;
	DraggableSkillIcon _dragIcon;
	GameObject _objLock;
	GameObject _objSelect;
	GameObject _objRegister;
	CButton _btnSelect;

	Action<SkillListItem> _selectListener;
	int _index;
	int _skillTid;

	/// <summary>Position of the cell in the list.</summary>
	public int Index
	{
		get { return _index; }
	}

	public int Skill_Tid
	{
		get { return _skillTid; }
	}

	public void Init(Action<SkillListItem> selectListener, int index)
	{
		_selectListener = selectListener;
		_index = index;

		_sprIcon = transform.FindChildComponent<UISprite>("spr_icon");
		_dragIcon = _sprIcon != null ? _sprIcon.GetComponent<DraggableSkillIcon>() : null;
		if (_dragIcon != null)
			_dragIcon.Init();
		_objLock = FindObject("spr_lock");
		_objSelect = FindObject("spr_select");
		_objRegister = FindObject("spr_register");

		_btnSelect = GetComponent<CButton>();
		if (_btnSelect != null)
			_btnSelect.m_btnFun = OnBtnSelect;

		SetSelect(false);
		SetRegisterSkill(false);
	}

	GameObject FindObject(string path)
	{
		Transform child = transform.Find(path);
		return child != null ? child.gameObject : null;
	}

	/// <summary>
	/// Shows the skill; one not yet learned carries the lock mark.
	/// </summary>
	public void SetItem(int skillTid, bool isLearned)
	{
		_skillTid = skillTid;

		if (_dragIcon != null)
		{
			_dragIcon.SetIcon(skillTid);
			_dragIcon.Block_Drag = !isLearned;
		}

		DTSkillInfo skillInfo = GameDataManager.GetClass().GetDTSkillInfo(skillTid);
		if (_sprIcon != null)
		{
			if (skillInfo != null)
			{
				UtilityEx.SetAtlasAndSpr(skillInfo.nResTIdForSkillIconAtlas, _sprIcon, skillInfo.strSkillIconName);
				_sprIcon.alpha = isLearned ? 1.0f : 0.5f;
			}
			else
			{
				_sprIcon.spriteName = string.Empty;
			}
		}

		if (_objLock != null)
			_objLock.SetActive(!isLearned);
	}

	/// <summary>
	/// Marks the skill as placed in a slot of the current preset.
	/// </summary>
	public void SetRegisterSkill(bool bRegister)
	{
		if (_objRegister != null)
			_objRegister.SetActive(bRegister);
	}

	public void SetSelect(bool bSelect)
	{
		if (_objSelect != null)
			_objSelect.SetActive(bSelect);
	}

	void OnBtnSelect()
	{
		if (_selectListener != null)
			_selectListener(this);
	}
}
