/*
 * Shows one equipped-skill slot: four draggable icons, relation markers between adjacent skills,
 * and a toggle for a detail sub-panel on the owning EquipSkillSlotPanel. Init must run first: it
 * finds the child objects by name, gives each icon its slot and position, and wires the clear and
 * toggle buttons. UpdateUI reads this slot for the current preset through LobbySkillController,
 * fills the icons, and builds the summary lists. ShowHideOption and UpdateUI both hand these lists
 * to the panel. Opening the toggle first calls the panel's SlotHideOptionReset, then marks this
 * slot as open.
 */
using UnityEngine;
using System.Collections.Generic;

public class EquipSkillSlotControl : MonoBehaviour
{
	public EquipSkillSlotPanel manager_slotpanel;

	public bool isOptionOpen = false;
	/// <summary>
	/// Five relation icons and four lines: line i joins relation icons i and i+1.
	/// </summary>
	UITexture[] _spr_relation_icon = new UITexture[5];
	UITexture[] _spr_relation_line = new UITexture[4];

	UISprite _spr_line;

	GameObject obj_normal_dot;
	GameObject obj_pvp_dot;
	//--------------------------------------------------------------------------------------------------
	List<DraggableSkillIcon> _skillIcons = new List<DraggableSkillIcon>();
	/// <summary>
	/// Rebuilt by each UpdateUI call and passed unchanged by ShowHideOption, so opening before any
	/// UpdateUI passes null lists.
	/// </summary>
	List<double> list_skill_valueData;
	List<int> list_skill_conditionData;
	//--------------------------------------------------------------------------------------------------
	public UITexture[] uiTextures;
	CButton _btnClearSlot;
	CButton _btnHideOption;
	UILabel _lblSlotNum;

	int _index;
	/// <summary>
	/// The no-op default means a clear press before Init does nothing.
	/// </summary>
	System.Action<int> _clearSlotAction = (int a) => { };

	void OnDestroy()
	{
		// On destroy, clears the texture reference on each assigned entry.
		for(int i=0; i<uiTextures.Length; ++i)
		{
			if(uiTextures[i] != null)
			{
				uiTextures[i].mainTexture = null;
			}
		}
	}

	public void Init(int index, System.Action<int> clearSlotAction)
	{
		_index = index;
		_clearSlotAction = clearSlotAction;

		_btnClearSlot = this.transform.FindChild("btn_clear_slot").GetComponent<CButton>();
		_btnClearSlot.m_btnFun = ClearSlotButtonPressed;

		_btnHideOption = (this.transform.FindChild("btn_hideInfo")).GetComponent<CButton>();
		_btnHideOption.m_btnFun = ShowHideOption;

		_lblSlotNum = this.transform.FindChild("lbl_slot_num").GetComponent<UILabel>();
		// The label shows a 1-based slot number, e.g. index 0 shows "1".
		_lblSlotNum.text = (index + 1).ToString(); 

		_spr_line = this.transform.FindChild("line").GetComponent<UISprite>();
		obj_normal_dot = this.transform.FindChild("normal").gameObject;
		obj_pvp_dot = this.transform.FindChild("pvp").gameObject;


		// Exactly four icons, icon_0 to icon_3. Each Skill_Index equals its position in the slot's
		// skill list, which the drop logic depends on.
		for(int i = 0; i < 4; ++i)
		{
			DraggableSkillIcon skillIcon = this.transform.FindChild("skill_icon/icon_"+i).GetComponent<DraggableSkillIcon>();
			skillIcon.Init();
			skillIcon.Slot_Index = _index;
			skillIcon.Skill_Index = i;
			_skillIcons.Add(skillIcon);
		}

		for(int i = 0; i < _spr_relation_icon.Length; i++)
		{
			_spr_relation_icon[i] = this.transform.FindChild("skill_relation/skill_" + i).GetComponent<UITexture>();
			_spr_relation_icon[i].gameObject.SetActive(false);
		}

		for(int i = 0; i < _spr_relation_line.Length; i++)
		{
			_spr_relation_line[i] = this.transform.FindChild("skill_relation/skill_line_" + i).GetComponent<UITexture>();
			_spr_relation_line[i].gameObject.SetActive(false);
		}
	}

	void ClearSlotButtonPressed()
	{
		_clearSlotAction(_index);
	}

	public void HideButtonRotationReset()
	{
		_spr_line.gameObject.SetActive(true);
		_btnHideOption.transform.localRotation = Quaternion.Euler(0, 0, 0);
	}

	void ShowHideOption()
	{
		// Opening calls SlotHideOptionReset before setting the flag, so this slot ends up open
		// even if that reset closes slots.
		if(isOptionOpen == true)
		{
			isOptionOpen = false;
		}
		else
		{
			manager_slotpanel.SlotHideOptionReset();
			isOptionOpen = true;
		}

		if(isOptionOpen)
		{
			_spr_line.gameObject.SetActive(false);
			// The toggle is rotated 180 degrees while open. HideButtonRotationReset restores the
			// closed look without changing isOptionOpen.
			_btnHideOption.transform.localRotation = Quaternion.Euler(0, 0, 180);

			manager_slotpanel.SubSlotDataSetting(_index,list_skill_valueData,list_skill_conditionData,false);
			manager_slotpanel.SubSlotShow(true);
		}
		else
		{
			_spr_line.gameObject.SetActive(true);
			_btnHideOption.transform.localRotation = Quaternion.Euler(0, 0, 0);

			manager_slotpanel.SubSlotShow(false);
		}
	}
	
	//--------------------------------------------------------------------------------------------------
	public void UpdateUI()
	{
		the_nine_messages_game.PbufCharacter character = LobbySkillController.GetClass().GetCharacterData();
		the_nine_messages_game_skill.PbufSkillSlot skillSlot = character.GetSkillSlot(LobbySkillController.GetClass().Preset_Type, _index);

		List<int> skillTids = new List<int>();
		int SkillCount = 0;
		if(skillSlot != null)
		{
			skillTids = skillSlot.skills;
		}

		list_skill_conditionData = new List<int>();
		list_skill_valueData     = new List<double>();

		int sumEquipCost          = 0;
		float sumBuffRate         = 0.0f;
		float sumCoolTime         = 0.0f;


		for(int i = 0; i < _skillIcons.Count; ++i)
		{
			// A position beyond the list, or holding -1, shows an empty icon with dragging
			// blocked.
			if(i < skillTids.Count && skillTids[i] != -1)
			{
				_skillIcons[i].SetIcon(skillTids[i]);
				_skillIcons[i].Block_Drag = false;

				// Assumes info exists for every tid in the slot.
				DTSkillInfo skillInfo = GameDataManager.GetClass().GetDTSkillInfo(skillTids[i]);
				sumEquipCost   += skillInfo.nEquipCost;
				sumCoolTime    += skillInfo.fMaxCoolTime;

				// Adds the damage rates up to and including the first zero buff tid, and records
				// the last non-zero tid before it. For example, tids [5,7,0,0] with rates
				// [a,b,c,d] give a+b+c and record 7. With no zero, the final tid is recorded. A
				// zero at index 0 records nothing.
				for(int j = 0; j < skillInfo.m_damageValueRates.Length; ++j)
				{
					sumBuffRate += skillInfo.GetdamageValueRates(j);

					if(skillInfo.GetnBuffTids(j) == 0)
					{
						if(j > 0 && skillInfo.GetnBuffTids(j-1) != 0)
						{
							list_skill_conditionData.Add(skillInfo.GetnBuffTids(j-1));
						}

						break;
					}

					if(j == skillInfo.m_damageValueRates.Length -1)
					{
						list_skill_conditionData.Add(skillInfo.GetnBuffTids(j));
					}
				}

				SkillCount += 1;
			}
			else
			{
				_skillIcons[i].SetIcon(-1);
				_skillIcons[i].Block_Drag = true;
			}
		}

		// Fixed order that the panel reads: rate sum, cost sum, average cool time.
		list_skill_valueData.Add(sumBuffRate);
		list_skill_valueData.Add(sumEquipCost);

		// The average counts only filled positions: cool times 10 and 6 give 8. An empty slot
		// yields 0 instead of dividing by zero.
		if(SkillCount != 0)
		{
			list_skill_valueData.Add(sumCoolTime/SkillCount);
		}
		else
		{
			list_skill_valueData.Add(0.0f);
		}

		// Pushes the new data to an already open sub-panel.
		if(isOptionOpen)
		{
			manager_slotpanel.SubSlotDataSetting(_index,list_skill_valueData,list_skill_conditionData,true);
			manager_slotpanel.SubSlotShow(true);
		}

		UpdateSlotSkillRelationUI(skillTids);

		// The button color and the visible dot mark the default preset versus any other preset.
		if(LobbySkillController.GetClass().Preset_Type == the_nine_define.E_SKILL_PRESET_TYPE.DEFAULT)
		{
			_btnHideOption.gameObject.GetComponent<UISprite>().color = new Color(171f/255f,135f/255f,107f/255f);
			obj_normal_dot.SetActive(true);
			obj_pvp_dot.SetActive(false);
		}
		else
		{
			_btnHideOption.gameObject.GetComponent<UISprite>().color = new Color(163/255f,121/255f,124/255f);
			obj_normal_dot.SetActive(false);
			obj_pvp_dot.SetActive(true);
		}
	}

	/// <summary>
	/// Hides every marker, then checks each adjacent pair of tids. Both icons and the line between
	/// them light up when the second skill's m_addDamageRateType equals the cc token type of the
	/// first skill's last buff, or when the second is BURN and that token is TREMBLING. Pairs with
	/// missing skill or buff info, such as -1, are skipped.
	/// </summary>
	public void UpdateSlotSkillRelationUI(List<int> skillTid)
	{
		for(int i = 0; i < _spr_relation_icon.Length; i++)
		{
			_spr_relation_icon[i].gameObject.SetActive(false);
		}

		for(int i = 0; i < _spr_relation_line.Length; i++)
		{
			_spr_relation_line[i].gameObject.SetActive(false);
		}

		// Count-1 keeps i+1 in range, so an empty or one-element list lights nothing.
		for(int i = 0; i < skillTid.Count-1; i++)
		{
			DTSkillInfo skillInfo_1 = GameDataManager.GetClass().GetDTSkillInfo(skillTid[i+0]);
			DTSkillInfo skillInfo_2 = GameDataManager.GetClass().GetDTSkillInfo(skillTid[i+1]);
			if(skillInfo_1 == null || skillInfo_2 == null) continue;

			DTBuffInfo lastBuff = GameDataManager.GetClass().GetDTBuffInfo(skillInfo_1.GetLastBuffTid());
			if(lastBuff == null) continue;

			if( skillInfo_2.m_addDamageRateType ==   the_nine_define.E_CC_TOKEN_TYPE.BURN
			 && lastBuff.m_ccTokenType          ==   the_nine_define.E_CC_TOKEN_TYPE.TREMBLING
			 )
			{
				_spr_relation_icon[i+0].gameObject.SetActive(true);
				_spr_relation_icon[i+1].gameObject.SetActive(true);

				_spr_relation_line[i].gameObject.SetActive(true);
			}

			if(skillInfo_2.m_addDamageRateType == lastBuff.m_ccTokenType)
			{
				_spr_relation_icon[i+0].gameObject.SetActive(true);
				_spr_relation_icon[i+1].gameObject.SetActive(true);

				_spr_relation_line[i].gameObject.SetActive(true);
			}
		}
	}
}
