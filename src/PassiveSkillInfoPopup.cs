/*
 * Shows the passive skills of the currently selected character in a popup. Init resolves that
 * character's passive skill ids into skill data, skipping any id whose lookup returns null, and
 * wires the confirm button to hide the popup. Show activates the popup, rebuilds the draggable
 * list from the cached skills and selects the first one. Tapping a list item calls
 * SkillButtonPressed with its index, which fills the name and description labels. Init must run
 * before Show, since Show reads the labels, panel and list that Init sets up.
 */
using UnityEngine;
using System.Collections.Generic;

public class PassiveSkillInfoPopup : MonoBehaviour 
{
	private UILabel _lblSkillName;
	private UILabel _lblSkillDesc;

    private UIDraggablePanel2 _skillPanels;
	/// <summary>
	/// Built once in Init; a position here is the same index the list items report to
	/// SkillButtonPressed.
	/// </summary>
	private List<DTSkillInfo> _passiveSkillList;
	
	public void Init()
	{
		_lblSkillName = this.transform.FindChild("lbl_skill_name").GetComponent<UILabel>();
		_lblSkillDesc = this.transform.FindChild("lbl_skill_desc").GetComponent<UILabel>();

        _skillPanels = this.transform.FindChild("passive_skill_list_panel/Panel").GetComponent<UIDraggablePanel2>();

		CButton btnConfirm = this.transform.FindChild("btn_confirm").GetComponent<CButton>();
		btnConfirm.m_btnFun = new DeleFuncBtn(ConfirmButtonPressed);

		_passiveSkillList = new List<DTSkillInfo>();
		the_nine_messages_game.PbufCharacter selCharacter = MainGameManager.GetClass().GetSelectedCharacter();
		DTCharacterInfo characterInfo = GameDataManager.GetClass().GetDTCharacterInfo(selCharacter.char_id);
		foreach(int skillId in characterInfo._PassiveSkillTids)
		{
			DTSkillInfo dtSkillInfo = GameDataManager.GetClass().GetDTSkillInfo(skillId);
			if(dtSkillInfo != null)
			{
				_passiveSkillList.Add(dtSkillInfo);
			}
		}
	}
	
	public void Show()
	{
		this.gameObject.SetActive(true);

        SetPassiveSkillList();
		SkillButtonPressed(0);
	}
	
	public void Hide()
	{
		this.gameObject.SetActive(false);
	}

    void SetPassiveSkillList() 
	{
        // Show runs this on every opening, so existing items are cleared before the list is
        // rebuilt.
        _skillPanels.RemoveAll();

        int count = _passiveSkillList.Count;
        if (count > 0)
		{
            // The callback fills each item from the skill at its index and subscribes
            // SkillButtonPressed, so tapping item 2 shows the third skill's text.
            _skillPanels.Init(count, (item, index) => {
                SkillInfoListItem skillInfoListItem = item.Target.GetComponent<SkillInfoListItem>();
				DTSkillInfo dtSkillInfo = _passiveSkillList[index];
				if(dtSkillInfo != null)
				{
					skillInfoListItem.SetSkillID(dtSkillInfo.nTid, index);
					skillInfoListItem.SelectAction += SkillButtonPressed;
				}
				else
				{
					skillInfoListItem.SetSkillID(-1, index);
				}
            }
            , true);
        }
    }

	void ConfirmButtonPressed()
	{
		Hide();
	}

	void SkillButtonPressed(int index)
	{
		// Show always passes 0, so with no passive skills this branch blanks the labels instead of
		// indexing past the end.
		if(_passiveSkillList.Count == 0 || index >= _passiveSkillList.Count)
		{
			_lblSkillName.text = string.Empty;
			_lblSkillDesc.text = string.Empty;
		}
		else
		{
			DTSkillInfo dtSkillInfo = _passiveSkillList[index];
			_lblSkillName.text = dtSkillInfo.GetName();
			_lblSkillDesc.text = dtSkillInfo.GetDesc();
		}
	}
}
