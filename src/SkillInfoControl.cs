using UnityEngine;
using the_nine_define;
using the_nine_messages_game;
using the_nine_messages_game_skill;

/// <summary>
/// Skill information panel of the lobby skill screen: icon, name, description, equip cost and,
/// for a learned skill, its ability option.
/// </summary>
public class SkillInfoControl : MonoBehaviour
{
	UISprite _sprIcon;
	UILabel _lblName;
	UILabel _lblDesc;
	UILabel _lblCost;
	UILabel _lblAttr;

	/// <summary>Tid of the skill shown, 0 before any.</summary>
	public int _skillTid = 0;

	public void Init()
	{
		_sprIcon = transform.FindChildComponent<UISprite>("spr_icon");
		_lblName = transform.FindChildComponent<UILabel>("lbl_name");
		_lblDesc = transform.FindChildComponent<UILabel>("lbl_desc");
		_lblCost = transform.FindChildComponent<UILabel>("lbl_cost");
		_lblAttr = transform.FindChildComponent<UILabel>("lbl_attr");
	}

	public void SetSkill(int skillTid)
	{
		_skillTid = skillTid;

		DTSkillInfo skillInfo = GameDataManager.GetClass().GetDTSkillInfo(skillTid);
		if (skillInfo == null)
		{
			SetText(_lblName, string.Empty);
			SetText(_lblDesc, string.Empty);
			SetText(_lblCost, string.Empty);
			SetText(_lblAttr, string.Empty);
			return;
		}

		if (_sprIcon != null)
			UtilityEx.SetAtlasAndSpr(skillInfo.nResTIdForSkillIconAtlas, _sprIcon, skillInfo.strSkillIconName);

		SetText(_lblName, skillInfo.GetName());
		SetText(_lblDesc, skillInfo.GetDesc());
		SetText(_lblCost, skillInfo.nEquipCost.ToString());

		// Only a learned skill has a rolled ability option.
		PbufCharacter character = MainGameManager.GetClass().GetSelectedCharacter();
		PbufSkill skill = character.GetLearnSkillInfo(E_SKILL_TYPE.ACTIVE, skillTid);
		SetText(_lblAttr, skill != null ? GameDataManager.GetClass().GetAbilityOptionString((E_ABILITY_TYPE)skill.ability_type, skill.ability_value) : string.Empty);
	}

	static void SetText(UILabel label, string text)
	{
		if (label != null)
			label.text = text;
	}
}
