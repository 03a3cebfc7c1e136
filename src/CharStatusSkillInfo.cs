/*
 * Holds one skill's step state, cooldowns and the ability modifiers of each step, for display and
 * use in play. Modifiers come from three per-step lists plus a dictionary keyed by step index.
 * SetSelfAbilityStateInfo fills the dictionary from each step's self-buff table entry, and
 * GetSkillAbilityStateInfoValue totals all four sources for one ability type. Serializable lets
 * Unity show and store the fields.
 */
using UnityEngine;
using System.Collections.Generic;
using System;
using the_nine_define;
using the_nine_messages;


[Serializable]
public class CharStatusSkillInfo
{
	public int							m_nNowStep;
	public bool							m_bNowStepChange = true;
	public bool 						m_bGoNextSkill;
	public float						m_fNowCoolTime;
	public float						m_fMaxCoolTime;
	
	public int							m_nSkillCount;
	
	public List<AbilityStateInfo>		m_listSkillAbilityInfo1 = new List<AbilityStateInfo>();
	public List<AbilityStateInfo>		m_listSkillAbilityInfo2 = new List<AbilityStateInfo>();
	public List<AbilityStateInfo>		m_listSkillAbilityInfo3 = new List<AbilityStateInfo>();
	
	
	
	public Dictionary<int, List<AbilityStateInfo>>		m_dicSkillAbilityInfo = new  Dictionary<int, List<AbilityStateInfo>>();
	
	public DTSkillInfo[] 				m_dtSkillInfos;
	public MotionStateInfo[]			m_motionStateInfos;

	public bool 						m_bAcitveSkill;

	public bool							m_bPlay;
	

	public int 							m_nIngameUseBtnSlotIndex = -1;
	
	/// <summary>
	/// m_nNowStep must be a valid index into m_dtSkillInfos.
	/// </summary>
	public DTSkillInfo GetNowDtSkillInfo()
	{
		return m_dtSkillInfos[m_nNowStep];
	}
	
	/// <summary>
	/// Adds the matching values from all four sources for step nIndex. Example: list1 Attack 10,
	/// list3 Attack 5 and dictionary Attack 3 give 18. Each of the three lists must have an entry
	/// at nIndex.
	/// </summary>
	public float GetSkillAbilityStateInfoValue(int nIndex, E_ABILITY_TYPE type)
	{	
		float fValue = 0;
		
		if(m_listSkillAbilityInfo1[nIndex].m_abilitType == type)
		{
			fValue +=m_listSkillAbilityInfo1[nIndex].m_fApplyValue;
		}
		
		if(m_listSkillAbilityInfo2[nIndex].m_abilitType == type)
		{
			fValue +=m_listSkillAbilityInfo2[nIndex].m_fApplyValue;
		}
		
		if(m_listSkillAbilityInfo3[nIndex].m_abilitType == type)
		{
			fValue +=m_listSkillAbilityInfo3[nIndex].m_fApplyValue;
		}
		
		if(m_dicSkillAbilityInfo.ContainsKey(nIndex))
		{
			for(int i = 0; i < m_dicSkillAbilityInfo[nIndex].Count; i++)
			{
				if(m_dicSkillAbilityInfo[nIndex][i].m_abilitType == type)
				{
					fValue +=m_dicSkillAbilityInfo[nIndex][i].m_fApplyValue;
				}
			}
		}
		
		
		return fValue;
	}
	
	/// <summary>
	/// Rebuilds the dictionary entry for each step. A step whose self-buff is not in the table gets
	/// three entries of ability type 0 with default values, so the dictionary keeps an entry for
	/// every step.
	/// </summary>
	public void SetSelfAbilityStateInfo()
	{
		if(m_dtSkillInfos == null)
		{
			return;
		}
		
		for(int i = 0; i < m_dtSkillInfos.Length; i++)
		{
			DTSkillInfo	dtSkill = m_dtSkillInfos[i];
			
			m_dicSkillAbilityInfo[i] = new List<AbilityStateInfo>();		
			
			DTBuffInfo	dtInfo = GameDataManager.GetClass().GetDTBuffInfo(dtSkill.nBuffTidForSelf);
	
			if(dtInfo != null)
			{
				for(int j = 0; j < dtInfo.m_abilityTypes.Length; j++)
				{
					AbilityStateInfo abilityInfo = new AbilityStateInfo();
					abilityInfo.m_abilitType = dtInfo.m_abilityTypes[j];
					abilityInfo.m_fApplyValue = dtInfo.GetAbilityValue(j);
					
					m_dicSkillAbilityInfo[i].Add(abilityInfo);
				}
			}
			else
			{
				for(int j = 0; j < 3; j++)
				{
					AbilityStateInfo abilityInfo = new AbilityStateInfo();
					abilityInfo.m_abilitType = 0;
					
					m_dicSkillAbilityInfo[i].Add(abilityInfo);
				}
			}
		}
	}
}
