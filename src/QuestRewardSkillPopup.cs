using UnityEngine;
using the_nine_define;

/// <summary>
/// Shows the skill a completed quest gave the player's class (the quest's reward skill for that
/// class), until closed.
/// </summary>
public class QuestRewardSkillPopup : MonoBehaviour
{
	public UISprite m_sprSkillIcon;
	public UILabel m_lblSkillName;
	public CButton m_btnClose;

	public void Init()
	{
		if (m_btnClose != null)
			m_btnClose.m_btnFun = Hide;

		gameObject.SetActive(false);
	}

	/// <summary>
	/// Shows nothing when the quest has no reward skill for the selected character's class.
	/// </summary>
	public void Show(int nQuestTid)
	{
		DTQuestInfo dtQuest = GameDataManager.GetClass().GetDTQuestInfo(nQuestTid);
		if (dtQuest == null)
			return;

		// The reward skills are kept one per class, in this class order.
		int nSkillIndex = -1;
		switch (MainGameManager.GetClass().GetSelectedCharacter().class_type)
		{
			case E_CHAR_JOB_TYPE.WARRIOR:		nSkillIndex = 0; break;
			case E_CHAR_JOB_TYPE.MAGE:			nSkillIndex = 1; break;
			case E_CHAR_JOB_TYPE.ARCHER:		nSkillIndex = 2; break;
			case E_CHAR_JOB_TYPE.ELEMENTALER:	nSkillIndex = 3; break;
		}

		if (nSkillIndex < 0 || nSkillIndex >= dtQuest.m_rewardSkills.Length)
			return;

		DTSkillInfo dtSkill = GameDataManager.GetClass().GetDTSkillInfo(Base64.SecureInt(dtQuest.m_rewardSkills[nSkillIndex]));
		if (dtSkill == null)
			return;

		if (m_lblSkillName != null)
			m_lblSkillName.text = GameDataManager.GetClass().GetText(dtSkill.nTidForName);

		if (m_sprSkillIcon != null)
			UtilityEx.SetAtlasAndSpr(dtSkill.nResTIdForSkillIconAtlas, m_sprSkillIcon, dtSkill.strSkillIconName);

		gameObject.SetActive(true);
	}

	public void Hide()
	{
		gameObject.SetActive(false);
	}

	void OnEnable()
	{
		KeyListener.GetClass().AddPopupObj(gameObject);
	}

	void OnDisable()
	{
		KeyListener.GetClass().RemovePopup(gameObject);
	}
}
