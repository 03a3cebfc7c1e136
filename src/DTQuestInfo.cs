using System;
using System.Collections.Generic;
using the_nine_define;

/// <summary>
/// Quest table row. Ids and values are kept encoded and read back through the properties.
/// </summary>
[Serializable]
public class DTQuestInfo
{
	// Basic
	public int _nTid;
	public E_QUEST_TYPE m_eQuestType;
	public int _nGroup;
	public int _nStep;
	public int _nNextQuest;							// : 다음 퀘스트 Tid, 0이면 없음
	public E_CHAR_JOB_TYPE m_eLimitClass;

	// 퀘스트 가능 조건 (3개)
	public E_QUEST_LIMIT_TYPE[] m_eLimits = new E_QUEST_LIMIT_TYPE[3];
	public int[] m_nLimitValues = new int[3];

	public int _nNpcTid;
	public int _nGuideResourceTid;

	public int _nTitleTid;
	public int _nDescTid;
	public int _nTargetTid;

	public E_QUEST_TALK_ACTION_TYPE m_eFastGoType;
	public int _nFastGo;

	public int _nFastgoStageTidForOpenField;
	public int _nFastgoAreaNumForOpenField;
	public bool m_bShowOpenField;

	public int _nTalkStart;
	public int _nTalkStartTownName;
	public int _nTalkStartSubTitle;
	public int _nTalkEnd;
	public int _nTalkEndTownName;
	public int _nTalkEndSubTitle;

	// Talk
	public E_QUEST_TALK_ACTION_TYPE m_eTalkAfterType;
	public int _nTalkAfter;

	// Goal
	public E_QUEST_GOALTYPE m_eGoalType;
	public int _nGoalTypeValue;
	public int _nGoalValue;

	public E_QUEST_GOAL_COUNT_TYPE m_eQuestGoalCountType;
	public E_CREATE_QUEST_OBJECT_TYPE m_eCreateObjectType;
	public int _nCreateNPC;
	public E_CATEGORY_TYPE m_eRequestItemType;
	public int _nRequestItemTid;
	public int _nRequestItemValue;

	// NextAction
	public int _nActive;

	public int _nBGMResourceTid;

	// OpenContents
	public int _nOpenContentTid;

	// Reward
	public List<int> m_listReward = new List<int>();	// : 3 encoded reward ids
	public int _nExp;
	/// <summary>
	/// One encoded skill id per class, in the order WARRIOR, MAGE, ARCHER, ELEMENTALER.
	/// </summary>
	public int[] m_rewardSkills = new int[4];

	public int _difficulty;
	public string _difficultyImg;

	public int nTid
	{
		get			{ return _nTid; }
	}

	public int nGroup
	{
		get			{ return Base64.SecureInt(_nGroup); }
	}

	public int nStep
	{
		get			{ return Base64.SecureInt(_nStep); }
	}

	public int nNpcTid
	{
		get			{ return Base64.SecureInt(_nNpcTid); }
	}

	public int nFastgoStageTidForOpenField
	{
		get			{ return Base64.SecureInt(_nFastgoStageTidForOpenField); }
	}

	public int nFastgoAreaNumForOpenField
	{
		get			{ return Base64.SecureInt(_nFastgoAreaNumForOpenField); }
	}

	public int nTalkEnd
	{
		get			{ return Base64.SecureInt(_nTalkEnd); }
	}

	public int nGoalTypeValue
	{
		get			{ return Base64.SecureInt(_nGoalTypeValue); }
	}

	public int nBGMResourceTid
	{
		get			{ return Base64.SecureInt(_nBGMResourceTid); }
	}

	public string GetTitle()
	{
		return GameDataManager.GetClass().GetText(Base64.SecureInt(_nTitleTid));
	}

	public string GetTarget()
	{
		return GameDataManager.GetClass().GetText(Base64.SecureInt(_nTargetTid));
	}

	public bool HaveNextQuest()
	{
		return Base64.SecureInt(_nNextQuest) != 0;
	}

	/// <summary>
	/// The quest that follows this one, or null when there is none.
	/// </summary>
	public DTQuestInfo GetNextSequenceQuest()
	{
		if (HaveNextQuest() == false)
			return null;

		return GameDataManager.GetClass().GetDTQuestInfo(Base64.SecureInt(_nNextQuest));
	}

	/// <summary>
	/// True when finishing the quest gives the class anything: a reward id, experience, or the
	/// class's reward skill.
	/// </summary>
	public bool HaveQuestReward(E_CHAR_JOB_TYPE eClassType)
	{
		for (int i = 0; i < m_listReward.Count; i++)
		{
			if (Base64.SecureInt(m_listReward[i]) != 0)
				return true;
		}

		if (Base64.SecureInt(_nExp) > 0)
			return true;

		int nSkillIndex = -1;
		switch (eClassType)
		{
			case E_CHAR_JOB_TYPE.WARRIOR:		nSkillIndex = 0; break;
			case E_CHAR_JOB_TYPE.MAGE:			nSkillIndex = 1; break;
			case E_CHAR_JOB_TYPE.ARCHER:		nSkillIndex = 2; break;
			case E_CHAR_JOB_TYPE.ELEMENTALER:	nSkillIndex = 3; break;
		}

		return nSkillIndex >= 0 && Base64.SecureInt(m_rewardSkills[nSkillIndex]) != 0;
	}
}
