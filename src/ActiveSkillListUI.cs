/*
 * Shows the selected character's active skills in a fixed grid of 15 list items and reports which
 * one the player picks. Init binds each child item to SelectItem once. UpdateUI then fills the
 * items from the character's data table and marks each as learned or equipped. SelectItem stores
 * the choice, passes its skill tid to the listener and moves the highlight. _selectedItem survives
 * UpdateUI, so SelectDefaultItem can restore the last pick or fall back to the first item. The
 * skill info atlas stays loaded while the component is enabled.
 */
using System;
using System.Collections.Generic;
using UnityEngine;


public class ActiveSkillListUI : MonoBehaviour
{
	/// <summary>
	/// No-op default so SelectItem can invoke it even before Init supplies a listener.
	/// </summary>
	private Action<int> _itemSelectListener = (obj) => { };
	private readonly int PAGE_PER_ITEM = 15;
	private int _maxPage;
	private List<SkillListItem> _skillList = new List<SkillListItem>();
	private SkillListItem _selectedItem;

	void OnEnable()
	{
		UIAtlasManager.Instance.LoadUIAtlasMat(E_ATLAS_TYPE.SkillInfoAtlas);
	}
	void OnDisable()
	{
		if (UIAtlasManager.Instance != null)
		{
			UIAtlasManager.Instance.UnLoadUIAtlasMat(E_ATLAS_TYPE.SkillInfoAtlas);
		}
	}

	public void Init(Action<int> itemSelectListener)
	{
		_itemSelectListener = itemSelectListener;

		for (int i = 0; i < PAGE_PER_ITEM; i++)
		{
			// Expects children named skill_list/item_0 through item_14; the loop index becomes the
			// item's Index, which SelectItem compares to move the highlight.
			SkillListItem skItem = transform.FindChild(string.Format("skill_list/item_{0}", i)).GetComponent<SkillListItem>();
			skItem.Init(SelectItem, i);
			_skillList.Add(skItem);
		}
	}

    public void SelectDefaultItem()
    {
		if (_selectedItem != null)
		{
			SelectItem(_selectedItem);
		}
        else
    	{
	        // Needs Init to have filled _skillList first.
	        SelectItem(_skillList[0]);
    	}
    }

	public void UpdateUI()
	{
		the_nine_messages_game.PbufCharacter selectedChar = MainGameManager.GetClass().GetSelectedCharacter();

		// 장착중인 스킬리스트 Tid
		List<int> slot_list = new List<int>();

		DTCharacterInfo dtChar = GameDataManager.GetClass().GetDTCharacterInfo(selectedChar.char_id);
		//로비, 전투 프리셋을 가진다    장착중인 Slot Tid를 리턴
		// 4개의 장착 슬롯
		for (int i = 0; i < 4; ++i)
		{
			// Collects tids from the four slots of the current preset and skips null slots; if
			// none exist, slot_list is empty and every item is marked unequipped.
			the_nine_messages_game_skill.PbufSkillSlot skillSlotPbuf = LobbySkillController.GetClass().GetCharacterData().GetSkillSlot(LobbySkillController.GetClass().Preset_Type, i);

			if (skillSlotPbuf != null)
			{
				//장착 가능한 슬롯의 Tid가 넣어지는 곳
				for (int j = 0; j < skillSlotPbuf.skills.Count; j++)
				{
					slot_list.Add(skillSlotPbuf.skills[j]);
				}
			}
		}
		

		//정해진 마스터스킬 갯수 15개
		for (int i = 0; i < PAGE_PER_ITEM; ++i)
		{
			if (i < dtChar._activeSkillSlotNums.Length)
			{
				// The data table maps entry i to a grid position; -1 or a position beyond the 15
				// items leaves the entry out.
				int slotIndex = dtChar.GetActiveSkillSlotNum(i);
				if (slotIndex != -1 && slotIndex < _skillList.Count)
				{

					int skillTid = dtChar.GetActiveSkillTid(i);
					the_nine_messages_game_skill.PbufSkill netSkill = selectedChar.GetLearnSkillInfo(the_nine_define.E_SKILL_TYPE.E_SKILL_TYPE_ACTIVE, skillTid);
					// A skill counts as learned when the character holds a learn record for it.
					bool isLearned = !(netSkill == null);


					_skillList[slotIndex].gameObject.SetActive(true);
					_skillList[slotIndex].SetItem(skillTid, isLearned);

					//장착하고 있는 스킬 체크
					if (slot_list.Contains(skillTid))
					{
						_skillList[slotIndex].SetRegisterSkill(true);
					}
					else
					{
						_skillList[slotIndex].SetRegisterSkill(false);
					}
				}
				else
				{
					_skillList[i].gameObject.SetActive(false);
				}
			}
			else
			{
				_skillList[i].gameObject.SetActive(false);
			}
		}
    }

	private void SelectItem(SkillListItem selectItem)
	{
		_selectedItem = selectItem;
		_itemSelectListener.Invoke(selectItem.Skill_Tid);

		for (int i = 0; i < _skillList.Count; i++)
		{
			// Only the item whose Index matches the chosen one stays highlighted.
			_skillList[i].SetSelect(_skillList[i].Index == selectItem.Index);
		}
	}

	public void ClearSelectItem()
	{
		_selectedItem = null;	
		for (int i = 0; i < _skillList.Count; i++)
		{
			_skillList[i].SetSelect(false);
		}
	}
}
