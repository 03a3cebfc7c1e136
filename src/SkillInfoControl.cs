using UnityEngine;
using the_nine_define;
using the_nine_messages_game;
using the_nine_messages_game_skill;
using the_nine_messages_game_skillbook;

/// <summary>
/// Skill information panel of the lobby skill screen: icon, name, description, equip cost and,
/// for a learned skill, its ability option; the skill's book slot ("book_slot": the equipped book
/// of the skill's series) and the button to the skill detail screen ("btn_detail").
/// </summary>
public class SkillInfoControl : MonoBehaviour
{
	UISprite _sprIcon;
	UILabel _lblName;
	UILabel _lblDesc;
	UILabel _lblCost;
	UILabel _lblAttr;
	SkillBookSlotInfo _bookSlot;

	/// <summary>Tid of the skill shown, 0 before any.</summary>
	public int _skillTid = 0;

	public void Init()
	{
		_sprIcon = transform.FindChildComponent<UISprite>("spr_icon");
		_lblName = transform.FindChildComponent<UILabel>("lbl_name");
		_lblDesc = transform.FindChildComponent<UILabel>("lbl_desc");
		_lblCost = transform.FindChildComponent<UILabel>("lbl_cost");
		_lblAttr = transform.FindChildComponent<UILabel>("lbl_attr");
		_bookSlot = transform.FindChildComponent<SkillBookSlotInfo>("book_slot");

		CButton btnDetail = transform.FindChildComponent<CButton>("btn_detail");
		if (btnDetail != null)
			btnDetail.m_btnFun = OnBtnDetail;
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
		Debug.Log("SkillInfoControl: " + skillInfo.GetName() + (skill != null ? " | " + _lblAttr.text : " | not learned"));

		// The slot's equip button opens the book screen; an empty slot only when a spare book of
		// the skill's series is at hand.
		if (_bookSlot != null)
		{
			PbufAccountInven inven = MainGameManager.GetClass().NetUserInfoMine.Inven;
			PbufSkillbook book = inven.inven_skillbook.Find((PbufSkillbook b) => b.equipped && GameDataManager.GetClass().GetDTSkillBookInfo(b.tid).seriesId == skillTid);
			_bookSlot.SetData(book, inven.HaveSkillBook(skillTid));
		}
	}

	/// <summary>
	/// Opens the lobby's skill detail screen on this skill and the preset being edited.
	/// </summary>
	void OnBtnDetail()
	{
		LobbySceneUIManager lobbyUI = LobbySceneUIManager.GetClass();
		if (lobbyUI == null)
			return;

		LobbySkillDetailInfoController detail = lobbyUI.FindLobbySubUIObject<LobbySkillDetailInfoController>();
		detail.SelectSkillId = _skillTid;
		detail.SelectPrestType = LobbySkillController.GetClass().Preset_Type;
		lobbyUI.SetNowSelectUISubType(E_LOBBY_UI_SUB_TYPE.SKILL_DETAIL_INFO);
	}

	static void SetText(UILabel label, string text)
	{
		if (label != null)
			label.text = text;
	}
}
