using UnityEngine;
using System.Collections.Generic;
using the_nine_messages_game;
using the_nine_messages_game_skill;

/// <summary>
/// Scene-wide singleton of the skill preview: the player's character on the stage, tried out with
/// the skills of the preset being edited. A skill button locks the pad until that skill is over.
/// GetClass is null before Awake and after OnDestroy.
/// </summary>
public class SkillViewSceneManager : MonoBehaviour
{
	static SkillViewSceneManager s_instance = null;

	public SkillViewSceneUIController uiController;

	// 캐릭터 위치
	public Transform m_transformStart;

	bool m_bLockSkillIcon = false;

	public static SkillViewSceneManager GetClass()
	{
		return s_instance;
	}

	void Awake()
	{
		s_instance = this;
	}

	void OnDestroy()
	{
		uiController = null;
		s_instance = null;
	}

	void Start()
	{
		if (CharacterManager.GetClass() == null || m_transformStart == null)
		{
			return;
		}

		GameObject objChar = null;
		CharacterManager.GetClass().CreateMycharacter(out objChar, ref m_transformStart);
		if (objChar == null)
		{
			return;
		}

		Character myChar = objChar.GetComponent<Character>();
		myChar.SetActiveMesh(true);
		myChar.SetMotionState(E_CHAR_MOTION_STATE.IDEL, true, true);
		myChar.SetBoneCamTarget();
		myChar.m_skillFinishListener = UnlockSkillIcon;

		if (uiController != null)
		{
			uiController.Init(objChar);
		}
	}

	/// <summary>
	/// The preview character takes the preset's equipped skills, slot by slot.
	/// </summary>
	public void SelectPreset(PbufSkillPreset preset)
	{
		if (preset == null || CharacterManager.GetClass() == null || CharacterManager.GetClass().m_NowSelectChar == null)
		{
			return;
		}

		Character myChar = CharacterManager.GetClass().m_NowSelectChar;
		if (myChar.m_charStatus == null || myChar.m_charInfo == null)
		{
			return;
		}

		DTCharacterInfo dtCharInfo = GameDataManager.GetClass().GetDTCharacterInfo(myChar.m_charInfo.char_id);
		if (dtCharInfo == null)
		{
			return;
		}

		List<CharStatusSkillInfo> listSkill = CharacterManager.MakePresetSkillInfos(dtCharInfo, myChar.GetComponentsInChildren<MotionStateInfo>(true), preset);

		// The preview has no cooldowns.
		for (int i = 0; i < listSkill.Count; ++i)
		{
			listSkill[i].m_fMaxCoolTime = 0.0f;
		}

		myChar.SetNowSkillStateInfo(null);
		myChar.m_charStatus.m_listSkillInfos = listSkill;

		if (uiController != null)
		{
			uiController.UpdateSkillIcon();
		}
	}

	/// <summary>
	/// Skill buttons stay off while the tried skill plays.
	/// </summary>
	public void LockSkillIcon()
	{
		m_bLockSkillIcon = true;

		if (uiController != null && uiController.joyPad != null)
		{
			uiController.joyPad.ActiveSkillIcon(false);
		}
	}

	void UnlockSkillIcon()
	{
		if (m_bLockSkillIcon == false)
		{
			return;
		}

		m_bLockSkillIcon = false;

		if (uiController != null && uiController.joyPad != null)
		{
			uiController.joyPad.m_bFreeze = false;
			uiController.joyPad.ActiveSkillIcon(true);
		}
	}
}
