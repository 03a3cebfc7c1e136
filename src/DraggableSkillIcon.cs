/*
 * Drag-and-drop skill icon that sits either in the owned-skill list or in an equipped slot, and
 * edits the active skill preset when dropped. Init must run first to cache the sprite that SetIcon
 * and Block_Drag use. On release, OnDragDropRelease looks at the surface the icon landed on and,
 * based on both icons' types, adds, removes, swaps or replaces skills in the preset that
 * LobbySkillController returns for its Preset_Type. It then asks the controller to refresh the UI.
 * While a tutorial plays, a drag can start only from the control the tutorial marks active.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

//==================================================================================================
public class DraggableSkillIcon : UIDragDropItem
{
	public enum eIconType
	{
		None, 
		Skill_List, 
		Equip_Skill
	}
	public eIconType IconType;
	/// <summary>
	/// Depth given to the icon's own UIPanel while it is dragged, so it draws above the other
	/// widgets.
	/// </summary>
	public int AdjustDepthWhenDragging = 20;

	private UISprite _sprIcon;

	public System.Action ClickListener = () => { };

	[SerializeField]
	private int _skillTid = -1;
	public int Skill_Tid{ get { return _skillTid; } }

	[SerializeField]
	private int _slotIndex = -1;
	public int Slot_Index{ get{ return _slotIndex; } set{ _slotIndex = value; } }

	[SerializeField]
	private int _skillIndex = -1;
	public int Skill_Index{ get{ return _skillIndex; } set{ _skillIndex = value; } }

	/// <summary>
	/// Pair of (slot, position within slot), which ReplaceSkill uses to address the target icon.
	/// </summary>
	public KeyValuePair<int,int> GetLocation()
	{
		return new KeyValuePair<int, int>(Slot_Index,Skill_Index);
	}

	public bool Block_Drag
	{
		// Write-only. True dims the icon to 0.3 alpha and disables this component so it cannot be
		// dragged; false restores full alpha and re-enables it. Needs Init to have run.
		set
		{
			if(value)
			{
				_sprIcon.alpha = 0.3f;
			}
			else
			{
				_sprIcon.alpha = 1.0f;
			}
			this.enabled = !value;
		}
	}

	//--------------------------------------------------------------------------------------------------
	public void Init()
	{
		_sprIcon = this.GetComponent<UISprite>();
	}

	public void SetIcon(int skillTid)
	{
		// The tid is stored even when no skill info exists, for example -1 for an empty position,
		// and the sprite name is then cleared.
		_skillTid = skillTid;

		DTSkillInfo skillInfo = GameDataManager.GetClass().GetDTSkillInfo(_skillTid);
		if(skillInfo != null)
		{
			_sprIcon.alpha = 1.0f;
			UtilityEx.SetAtlasAndSpr(skillInfo.nResTIdForSkillIconAtlas, _sprIcon, skillInfo.strSkillIconName);
		}
		else
		{
			_sprIcon.spriteName = string.Empty;
		}
	}

	protected override void OnDragDropStart()
	{
		// Returning before the base call means a blocked icon never starts dragging and gets no
		// drag panel.
		if(BlockOnTutorial())return;

		base.OnDragDropStart();
		// A panel added here stays on the object and is reused by later drags.
		UIPanel myPanel = this.gameObject.GetComponent<UIPanel>();
		if(myPanel == null)
		{
			myPanel = this.gameObject.AddComponent<UIPanel>();
		}
		myPanel.depth = AdjustDepthWhenDragging;
	}

	protected override void OnDragDropRelease(GameObject surface)
	{
		base.OnDragDropRelease(surface);

		if(IconType == eIconType.Skill_List)
		{
			if(surface != null)
			{
				DraggableSkillIcon targetIcon = surface.GetComponent<DraggableSkillIcon>();
				if(targetIcon != null && targetIcon.IconType == eIconType.Equip_Skill)
				{
					// The target's tid is passed so its cost counts as freed when this skill would
					// replace it.
					if(EnoughSkillCost(targetIcon.Skill_Tid))
					{
						// During the tutorial, only a drop on slot 0, position 1 is accepted, and
						// it advances the tutorial. Any other target returns before the preset
						// changes and before UpdateUI runs.
						if(TutorialManager.Instance.IS_PLAYING)
						{
							if(targetIcon.Slot_Index == 0 &&
							   targetIcon.Skill_Index == 1)
							{
								TutorialManager.Instance.PlayTutorial(eMain_Tutorial_Steps.Equip_Skill2);
							}
							else return;
						}

						the_nine_messages_game.PbufCharacter character = LobbySkillController.GetClass().GetCharacterData();
						the_nine_messages_game_skill.PbufSkillPreset skillPreset = character.GetSkillPreset(LobbySkillController.GetClass().Preset_Type);

						KeyValuePair<int,int> prevSkill;
						// The skill is already equipped, so this is a move: into an empty target
						// it is removed and then appended to the target's slot; otherwise the two
						// skills swap.
						if(skillPreset.GetSkillLocation(_skillTid, out prevSkill))
						{
							if(targetIcon.Skill_Tid == -1)
							{
								skillPreset.RemoveSkill(_skillTid);
								skillPreset.AddSkillTail(targetIcon.Slot_Index, _skillTid);
							}
							else
							{
								skillPreset.SwapSkill(_skillTid, targetIcon.Skill_Tid);
							}
						}
						else
						{
							// Not yet equipped: it is appended to the target's slot if that
							// position is empty, or it takes the target skill's place.
							if(targetIcon.Skill_Tid == -1)
							{
								skillPreset.AddSkillTail(targetIcon.Slot_Index, _skillTid);
							}
							else
							{
								skillPreset.ReplaceSkill(targetIcon.GetLocation(), _skillTid);
							}
						}
					}
					else
					{
						// Cost too high: an OK popup with two static texts is shown and the preset
						// is left unchanged.
						OKPopup popup = SystemCommonPopupManager.Instance.GetPopup<OKPopup>();
						if(popup != null)
						{
							popup.Show(null, GameDataManager.GetClass().GetStaticText(30000844),
									   GameDataManager.GetClass().GetStaticText(30000845), string.Empty);
						}
					}
				}
			}
		}
		else if(IconType == eIconType.Equip_Skill)
		{
			the_nine_messages_game.PbufCharacter character = LobbySkillController.GetClass().GetCharacterData();
			the_nine_messages_game_skill.PbufSkillPreset skillPreset = character.GetSkillPreset(LobbySkillController.GetClass().Preset_Type);

			if(surface == null)
			{
				skillPreset.RemoveSkill(_skillTid);
			}
			else
			{
				DraggableSkillIcon targetIcon = surface.GetComponent<DraggableSkillIcon>();
				if(targetIcon != null)
				{
					if(targetIcon.IconType == eIconType.Skill_List)
					{
						skillPreset.RemoveSkill(_skillTid);
					}
					else if(targetIcon.IconType == eIconType.Equip_Skill)
					{
						// Dropping an equipped icon onto its own position changes nothing.
						if(targetIcon.Slot_Index != Slot_Index ||
						   targetIcon.Skill_Index != Skill_Index)
						{
							if(targetIcon.Skill_Tid == -1)
							{
								skillPreset.RemoveSkill(_skillTid);
								skillPreset.AddSkillTail(targetIcon.Slot_Index, _skillTid);
							}
							else
							{
								skillPreset.SwapSkill(_skillTid, targetIcon.Skill_Tid);
							}
						}
					}
				}
				else
				{
					// A surface that is not an icon unequips the skill, unless that surface has a
					// SkillIconSafeArea.
					SkillIconSafeArea safeArea = surface.GetComponent<SkillIconSafeArea>();
					if(safeArea == null)
					{
						skillPreset.RemoveSkill(_skillTid);
					}
				}
			}
		}

		// Runs after every release that did not return early, including no-op drops, so all icons
		// match the preset again.
		LobbySkillController.GetClass().UpdateUI();
	}

	//--------------------------------------------------------------------------------------------------
	bool EnoughSkillCost()
	{
		return EnoughSkillCost(-1);
	}

	/// <summary>
	/// Equipping a skill that is already equipped is a move and is always allowed. Otherwise
	/// remaining = skill_cost - used + replaced cost. For example, a budget of 10 with 8 used and a
	/// replaced skill of cost 3 leaves 5, so a cost-5 skill fits and a cost-6 skill does not. If
	/// the skill's info is missing, the result is false.
	/// </summary>
	bool EnoughSkillCost(int replacedTid)
	{
		the_nine_messages_game.PbufCharacter character = LobbySkillController.GetClass().GetCharacterData();
		the_nine_messages_game_skill.PbufSkillPreset skillPreset = character.GetSkillPreset(LobbySkillController.GetClass().Preset_Type);

		KeyValuePair<int,int> prevSkill;
		if(skillPreset.GetSkillLocation(_skillTid, out prevSkill))
		{
			return true;
		}

		int remainCost = character.skill_cost - character.GetUseSkillTotalCost(LobbySkillController.GetClass().Preset_Type);
		DTSkillInfo replacedInfo = (replacedTid != -1) ? GameDataManager.GetClass().GetDTSkillInfo(replacedTid) : null;
		if(replacedInfo != null)
		{
			remainCost += replacedInfo.nEquipCost;
		}
		DTSkillInfo skillInfo = GameDataManager.GetClass().GetDTSkillInfo(Skill_Tid);
		if(skillInfo != null)
		{
			if(skillInfo.nEquipCost <= remainCost)
			{
				return true;
			}
		}
		return false;
	}

	//--------------------------------------------------------------------------------------------------
	void OnClick()
	{
		ClickListener();
	}
	//--------------------------------------------------------------------------------------------------
	bool BlockOnTutorial()
	{
		// Never blocks outside a tutorial. During one, it blocks every icon except the one whose
		// hierarchy path the tutorial reports as the active control.
		if(TutorialManager.Instance.IS_PLAYING)
		{
			string myPath = NGUITools.GetHierarchy2(this.gameObject);
			if(TutorialManager.Instance.IsTutorialActiveControl(myPath))
			{
				return false;
			}
			return true;
		}
		return false;
	}
}
