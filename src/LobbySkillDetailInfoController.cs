/*
 * Shows the selected character's active skills as a scrollable list, with the chosen skill's name,
 * description and, if the skill is learned, its ability text. Init collects a skill data entry for
 * each active tid in the character's definition, skipping tids that have no data. Show rebuilds
 * the list, finds the entry whose tid equals SelectSkillId and selects it. Each list item reports
 * clicks back to SkillButtonPressed. Confirm returns the lobby to the SKILL sub type.
 */
using UnityEngine;
using System.Collections.Generic;

public class LobbySkillDetailInfoController : LobbyUIControllerBase
{
	UILabel _lblSkillName = null;
	UILabel _lblSkillDesc = null;
	UILabel _lblSkillAttr = null;
	UIDraggablePanel2 _skillPanels = null;

	/// <summary>
	/// Index into _activeSkillList of the shown skill, and also the index list items compare with
	/// to set their highlight.
	/// </summary>
	int _selectSlotIndex = 0;
	List<DTSkillInfo> _activeSkillList = new List<DTSkillInfo>();

	public override E_LOBBY_UI_SUB_TYPE UI_TYPE
	{
		get { return E_LOBBY_UI_SUB_TYPE.SKILL_DETAIL_INFO; }
	}

	/// <summary>
	/// Preset used to look up which slot each learned skill occupies when the list is built.
	/// </summary>
	public the_nine_define.E_SKILL_PRESET_TYPE SelectPrestType
	{
		get; set;
	}

	public int SelectSkillId
	{
		get; set;
	}

	protected override void OnAwake()
	{
		base.OnAwake();
	}

	protected override void OnStart()
	{
		base.OnStart();
	}

	public override void Init()
	{
		_lblSkillName = transform.FindChild("Anchor_BR/lbl_skill_name").GetComponent<UILabel>();
		_lblSkillDesc = transform.FindChild("Anchor_BR/lbl_skill_desc").GetComponent<UILabel>();
		_lblSkillAttr = transform.FindChild("Anchor_BR/lbl_skill_attr").GetComponent<UILabel>();
		_skillPanels = transform.FindChild("Anchor_C/panel_skill/Panel").gameObject.GetComponent<UIDraggablePanel2>();

		CButton btnConfirm = transform.FindChild("Anchor_BR/btn_confirm").GetComponent<CButton>();
		btnConfirm.m_btnFun = ConfirmButtonPressed;

		the_nine_messages_game.PbufCharacter playingCharacter = MainGameManager.GetClass().GetSelectedCharacter();
		DTCharacterInfo dtPlayingCharacterInfo = GameDataManager.GetClass().GetDTCharacterInfo(playingCharacter.char_id);
		// Order follows the character definition's tid list, and list item indices match positions
		// here.
		foreach(int skillTid in dtPlayingCharacterInfo._activeSkillTids)
		{
			DTSkillInfo activeDTSkillInfo = GameDataManager.GetClass().GetDTSkillInfo(skillTid);

			if(activeDTSkillInfo != null)
			{
				_activeSkillList.Add(activeDTSkillInfo);
			}
		}
	}

	public override void Show()
	{
		base.Show();
		SetSkillList();
		// Stays 0 when no tid matches, and the last match wins if several do. For example, with
		// tids [A, B, C] and SelectSkillId equal to C, index becomes 2.
		int index = 0;
		for( int i=0; i<_activeSkillList.Count; i++)
		{
			if( _activeSkillList[i].nTid == SelectSkillId)
				index = i;
		}
		
		SkillButtonPressed(index);
	}

	void ConfirmButtonPressed()
	{
		LobbySceneUIManager.GetClass().SetNowSelectUISubType(E_LOBBY_UI_SUB_TYPE.SKILL);	
	}

	void SkillButtonPressed(int index)
	{
		_selectSlotIndex = index;
		// An empty list or an out-of-range index blanks the name and description but leaves the
		// attribute label as it was.
		if( (_activeSkillList.Count == 0) ||(index >= _activeSkillList.Count))
		{
			_lblSkillName.text = string.Empty;
			_lblSkillDesc.text = string.Empty;
		}
		else
		{
			DTSkillInfo activeSkillInfo = _activeSkillList[index];
			_lblSkillName.text = activeSkillInfo.GetName();
			_lblSkillDesc.text = activeSkillInfo.GetDesc();

			// Cleared before the lookup so that an unlearned skill shows no attribute text.
			_lblSkillAttr.text = string.Empty;
			the_nine_messages_game.PbufCharacter character =MainGameManager.GetClass().GetSelectedCharacter();
			the_nine_messages_game_skill.PbufSkill skill = character.GetLearnSkillInfo( the_nine_define.E_SKILL_TYPE.ACTIVE, activeSkillInfo.nTid);

			if( skill != null)
			{
				string strAttr = GameDataManager.GetClass().GetAbilityOptionString((the_nine_define.E_ABILITY_TYPE)skill.ability_type, skill.ability_value);
				_lblSkillAttr.text = strAttr;
			}
		}

		// Each visible item is highlighted only if its stored Index equals the new selection.
		for(int i=0; i<_skillPanels.mList.Count; i++)
		{
			SkillInfoListItem listItem = _skillPanels.mList[i].Target.GetComponent<SkillInfoListItem>();
			listItem.SetSelect(listItem.Index == _selectSlotIndex);
		}
	}

	void SetSkillList()
	{
		// Old items are removed first, and an empty skill list leaves the panel empty with Init
		// not called.
		_skillPanels.RemoveAll();

		int infoCount = _activeSkillList.Count;
		if(infoCount > 0 ) {
			_skillPanels.Init(infoCount, (item, index) => {
				SkillInfoListItem skillInfoSlot = item.Target.GetComponent<SkillInfoListItem>();
				skillInfoSlot.Init();

				DTSkillInfo skillInfo = _activeSkillList[index];
				the_nine_messages_game_skill.PbufSkill learnSkill = MainGameManager.GetClass().GetSelectedCharacter().GetLearnSkillInfo(global::the_nine_define.E_SKILL_TYPE.ACTIVE, skillInfo.nTid);

				// Stays -1 for an unlearned skill, otherwise it takes the slot that the learned
				// skill holds in SelectPrestType.
				int containedSlot = -1;
				if( learnSkill != null)
				{
					containedSlot = learnSkill.GetContainedSlot(SelectPrestType);
				}

				skillInfoSlot.SetSkillID( skillInfo.nTid, index, containedSlot);
				skillInfoSlot.SelectAction += SkillButtonPressed;
				// Highlighting here uses the earlier selection, because Show calls
				// SkillButtonPressed only after the list is built.
				skillInfoSlot.SetSelect(index == _selectSlotIndex);
			}, true);
		}
	}
}
