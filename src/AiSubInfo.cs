using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// One entry of an AI stage (AiInfo): what the fighter does until the entry ends (m_bEndAi), after
/// which the stage moves on. PlaySubAi starts the entry, UpdateEx runs it every frame.
/// - STAY: plays m_charMotionState for a random m_fStayTimeMIn..m_fStayTimeMax seconds.
/// - NORMAL_BATTLE: walks to the nearest enemy and uses skill slot m_nUseSkillSlotIndex (-1: the
///   basic attack); ends when that use is over.
/// - PARTY_BATTLE: as NORMAL_BATTLE, with the next ready skill when there is one.
/// - CHECK_SKILL_DELAY: walks to a random point near the enemy (m_skillDelayRandomPoint) and waits
///   there for the stay time (a hit ends it early).
/// - OPEN_FIELD_MOVE_NEXT_RANDOM_POINT: walks to a random point within m_fMoveRange of the home
///   position m_posBuffer.
/// - OPEN_FIELD_OTHER_USER_BATTLE: fights enemies within m_fChaseRange until it has killed a random
///   m_nKillCountStart..m_nKillCountEnd of them.
/// - FOLLOW_TARGET: walks after the player's character without end (the moving defense's target).
/// - WORLD_RAID_OTHER: chases and fights without end, going for the boss.
/// With m_bCheckChaseArea, enemies count only within m_fChaseRange, and with none left the fighter
/// waits m_fMaxStayTime and walks back toward a point within m_fMoveRange of m_posBuffer.
/// </summary>
[System.Serializable]
public class AiSubInfo
{
	const float k_fArriveDistance = 1.0f;		// 도착 판정 거리 (Character.RunTargetMove와 같음)
	const float k_fBaseAtkRange = 2.0f;			// 스킬 거리가 없을 때 공격 거리
	const float k_fSkillDelayMoveRange = 3.0f;	// 스킬 딜레이 중 이동 범위
	const float k_fRepathTime = 0.5f;			// 추격 경로 갱신 간격
	const float k_fFollowDistance = 3.0f;		// 따라가기 시작 거리

	public E_AI_TYPE			m_aiType = E_AI_TYPE.STAY;
	public bool					m_bLoopStart = false;		// 반복 시작 위치
	public bool					m_bSuperArmour = false;		// 실행 중 슈퍼 아머

	// STAY, CHECK_SKILL_DELAY
	public E_CHAR_MOTION_STATE	m_charMotionState = E_CHAR_MOTION_STATE.IDEL;
	public float				m_fStayTimeMIn = 1.0f;
	public float				m_fStayTimeMax = 1.0f;

	// NORMAL_BATTLE
	public int					m_nUseSkillSlotIndex = -1;

	// OPEN_FIELD_OTHER_USER_BATTLE
	public int					m_nKillCountStart = 1;
	public int					m_nKillCountEnd = 1;

	// 추격 범위
	public bool					m_bCheckChaseArea = false;
	public float				m_fChaseRange = 0.0f;		// 추격 거리
	public float				m_fMoveRange = 0.0f;		// 기준 위치에서 이동 범위
	public float				m_fMaxStayTime = 0.0f;		// 추격 대상이 없을 때 대기 시간

	public Character			m_charOwner = null;
	public Vector3				m_posBuffer;				// 기준 위치 (생성 위치)
	public Vector3				m_skillDelayRandomPoint;	// 스킬 딜레이 이동 위치

	public bool					m_bEndAi = false;

	float						m_fNowTime;
	float						m_fStayTime;
	float						m_fRepathTime;
	bool						m_bSkillStarted;
	int							m_nLastUseSkillSlot = -1;
	int							m_nKillCountGoal;

	public void PlaySubAi()
	{
		m_bEndAi = false;
		m_fNowTime = 0.0f;
		m_fRepathTime = 0.0f;
		m_bSkillStarted = false;
		m_fStayTime = Random.Range(m_fStayTimeMIn, m_fStayTimeMax);

		if (m_charOwner == null)
		{
			m_bEndAi = true;
			return;
		}

		switch (m_aiType)
		{
		case E_AI_TYPE.STAY:
			m_charOwner.SetMotionState(m_charMotionState, true);
			break;

		case E_AI_TYPE.CHECK_SKILL_DELAY:
			{
				Vector3 posCenter = m_charOwner.m_transform.position;
				Character charTarget = FindTarget();
				if (charTarget != null)
					posCenter = charTarget.transform.position;

				m_skillDelayRandomPoint = GetRandomPoint(posCenter, k_fSkillDelayMoveRange);
				m_charOwner.RunTargetMove(m_skillDelayRandomPoint);
			}
			break;

		case E_AI_TYPE.OPEN_FIELD_MOVE_NEXT_RANDOM_POINT:
			m_skillDelayRandomPoint = GetRandomPoint(m_posBuffer, m_fMoveRange);
			m_charOwner.RunTargetMove(m_skillDelayRandomPoint);
			break;

		case E_AI_TYPE.OPEN_FIELD_OTHER_USER_BATTLE:
			m_charOwner.ClearKillCount();
			m_nKillCountGoal = Random.Range(m_nKillCountStart, m_nKillCountEnd + 1);
			break;
		}
	}

	public void UpdateEx()
	{
		if (m_bEndAi)
			return;

		if (m_charOwner == null)
		{
			m_bEndAi = true;
			return;
		}

		m_fNowTime += Time.deltaTime;

		switch (m_aiType)
		{
		case E_AI_TYPE.STAY:
			if (m_fNowTime >= m_fStayTime)
				m_bEndAi = true;
			break;

		case E_AI_TYPE.NORMAL_BATTLE:
			ProcBattle(m_nUseSkillSlotIndex, true);
			break;

		case E_AI_TYPE.PARTY_BATTLE:
			ProcBattle(GetReadySkillSlot(), true);
			break;

		case E_AI_TYPE.CHECK_SKILL_DELAY:
			if (CheckArrive(m_skillDelayRandomPoint) && m_charOwner.m_nowCharMotionState == E_CHAR_MOTION_STATE.RUN)
				m_charOwner.SetMotionState(m_charMotionState, true);

			if (m_fNowTime >= m_fStayTime)
				m_bEndAi = true;
			break;

		case E_AI_TYPE.OPEN_FIELD_MOVE_NEXT_RANDOM_POINT:
			// Arrived, or stopped walking (no way there).
			if (CheckArrive(m_skillDelayRandomPoint) || m_charOwner.m_nowCharMotionState != E_CHAR_MOTION_STATE.RUN)
				m_bEndAi = true;
			break;

		case E_AI_TYPE.OPEN_FIELD_OTHER_USER_BATTLE:
			if (m_charOwner.m_nNowKillCount >= m_nKillCountGoal)
			{
				m_bEndAi = true;
				break;
			}
			ProcBattle(GetReadySkillSlot(), false);
			break;

		case E_AI_TYPE.FOLLOW_TARGET:
			ProcFollow();
			break;

		case E_AI_TYPE.WORLD_RAID_OTHER:
			ProcBattle(GetReadySkillSlot(), false);
			break;
		}
	}

	/// <summary>
	/// Walks after the player's character once it is farther than k_fFollowDistance; the walk ends
	/// close to it (Character.RunTargetMove).
	/// </summary>
	void ProcFollow()
	{
		Character charLeader = CharacterManager.GetClass() != null ? CharacterManager.GetClass().m_NowSelectChar : null;
		if (CharacterManager.CheckTargetable(charLeader) == false || m_charOwner.m_nowCharMotionState == E_CHAR_MOTION_STATE.RUN)
			return;

		if (GetFlatDistance(m_charOwner.m_transform.position, charLeader.transform.position) > k_fFollowDistance)
			m_charOwner.RunTargetMove(charLeader.gameObject, string.Empty, k_fArriveDistance);
	}

	/// <summary>
	/// Uses nSkillSlot on the nearest enemy, walking into the skill's range first. With bEndAfterUse
	/// the entry ends once the use is over.
	/// </summary>
	void ProcBattle(int nSkillSlot, bool bEndAfterUse)
	{
		if (m_charOwner.m_nowCharMotionState == E_CHAR_MOTION_STATE.UES_SKILL)
		{
			m_bSkillStarted = true;
			return;
		}

		if (m_bSkillStarted)
		{
			m_bSkillStarted = false;

			if (bEndAfterUse)
			{
				m_bEndAi = true;
				return;
			}
		}

		Character charTarget = FindTarget();
		if (charTarget == null)
		{
			ProcNoTarget();
			return;
		}

		CharStatusSkillInfo skillInfo = m_charOwner.m_charStatus.GetSkillInfoBySlotIdx(nSkillSlot);
		if (skillInfo == null)
		{
			nSkillSlot = E_SKILL_SLOT.BASE;
			skillInfo = m_charOwner.m_charStatus.GetSkillInfoBySlotIdx(nSkillSlot);
		}

		if (skillInfo == null)
		{
			m_bEndAi = true;
			return;
		}

		float fRange = k_fBaseAtkRange;
		DTSkillInfo dtSkillInfo = skillInfo.GetNowDtSkillInfo();
		if (dtSkillInfo != null && dtSkillInfo.fApplyDistance > 0.0f)
			fRange = dtSkillInfo.fApplyDistance;

		if (GetFlatDistance(m_charOwner.m_transform.position, charTarget.transform.position) > fRange)
		{
			// The path is renewed now and then, as the target keeps moving.
			m_fRepathTime -= Time.deltaTime;
			if (m_charOwner.m_nowCharMotionState != E_CHAR_MOTION_STATE.RUN || m_fRepathTime <= 0.0f)
			{
				m_fRepathTime = k_fRepathTime;
				m_charOwner.RunTargetMove(charTarget.gameObject, string.Empty, fRange);
			}
			return;
		}

		m_charOwner.setLookPos(charTarget.transform.position);
		m_charOwner.RunUseSkill(nSkillSlot);

		if (nSkillSlot != E_SKILL_SLOT.BASE)
			m_nLastUseSkillSlot = nSkillSlot;
	}

	/// <summary>
	/// No enemy in reach: the player's side heads for the next area when there is one; inside the
	/// chase area the fighter waits m_fMaxStayTime, then walks back toward its home area; otherwise
	/// it idles.
	/// </summary>
	void ProcNoTarget()
	{
		// The player's side walks on to the next area of the battle once this one is clear.
		if (m_charOwner.m_charType != E_CHAR_TYPE.MONSTER && BattleAreaManager.GetClass() != null &&
			BattleSceneManager.GetClass().m_battleModeType != E_BATTLE_MODE_TYPE.OPEN_FIELD)
		{
			Transform target = BattleAreaManager.GetClass().GetMoveBaseTarget();
			if (target != null)
			{
				m_charOwner.RunAreaMove(target.gameObject);
				return;
			}
		}

		if (m_bCheckChaseArea && GetFlatDistance(m_charOwner.m_transform.position, m_posBuffer) > m_fMoveRange)
		{
			if (m_charOwner.m_nowCharMotionState == E_CHAR_MOTION_STATE.RUN)
				return;

			m_fRepathTime -= Time.deltaTime;
			if (m_fRepathTime > -m_fMaxStayTime)
				return;

			m_fRepathTime = 0.0f;
			m_charOwner.RunTargetMove(GetRandomPoint(m_posBuffer, m_fMoveRange));
			return;
		}

		if (m_charOwner.m_nowCharMotionState == E_CHAR_MOTION_STATE.RUN)
			m_charOwner.SetMotionState(E_CHAR_MOTION_STATE.IDEL, true);
	}

	/// <summary>
	/// The next ready skill after the last one used, or the basic attack (-1).
	/// </summary>
	int GetReadySkillSlot()
	{
		if (m_charOwner.m_charStatus.m_listSkillInfos == null)
			return -1;

		return m_charOwner.m_charStatus.GetActiveSkillSlotIndex(m_nLastUseSkillSlot);
	}

	/// <summary>
	/// The world raid fighter goes for the boss. Otherwise the current target while it lives and
	/// stays in reach, else the nearest live enemy of the owner's side (within m_fChaseRange when
	/// the chase area is on).
	/// </summary>
	Character FindTarget()
	{
		if (CharacterManager.GetClass() == null)
			return null;

		if (m_aiType == E_AI_TYPE.WORLD_RAID_OTHER)
		{
			Character charBoss = CharacterManager.GetClass().GetBoss();
			if (CheckTarget(charBoss))
				return charBoss;
		}

		if (CheckTarget(m_charOwner.m_objTarget))
			return m_charOwner.m_objTarget;

		// A defense mode's attacker goes for the defended target first (Character.m_bNeedSetFirstTarget).
		Character charDefenseTarget = CharacterManager.GetClass().GetDefenseTarget();
		if (m_charOwner.m_bNeedSetFirstTarget && CheckTarget(charDefenseTarget))
			return charDefenseTarget;

		List<Character> listTarget = CharacterManager.GetClass().GetOpponents(m_charOwner);

		Character charNear = null;
		float fNearDistance = float.MaxValue;

		for (int i = 0; i < listTarget.Count; i++)
		{
			if (CheckTarget(listTarget[i]) == false)
				continue;

			float fDistance = GetFlatDistance(m_charOwner.m_transform.position, listTarget[i].transform.position);
			if (fDistance < fNearDistance)
			{
				fNearDistance = fDistance;
				charNear = listTarget[i];
			}
		}

		return charNear;
	}

	bool CheckTarget(Character charTarget)
	{
		if (charTarget == m_charOwner || CharacterManager.CheckTargetable(charTarget) == false)
			return false;

		if (m_bCheckChaseArea || m_aiType == E_AI_TYPE.OPEN_FIELD_OTHER_USER_BATTLE)
		{
			if (GetFlatDistance(m_charOwner.m_transform.position, charTarget.transform.position) > m_fChaseRange)
				return false;
		}

		return true;
	}

	bool CheckArrive(Vector3 pos)
	{
		return GetFlatDistance(m_charOwner.m_transform.position, pos) <= k_fArriveDistance;
	}

	static float GetFlatDistance(Vector3 posA, Vector3 posB)
	{
		posA.y = 0.0f;
		posB.y = 0.0f;

		return Vector3.Distance(posA, posB);
	}

	static Vector3 GetRandomPoint(Vector3 posCenter, float fRange)
	{
		Vector2 offset = Random.insideUnitCircle * fRange;

		return new Vector3(posCenter.x + offset.x, posCenter.y, posCenter.z + offset.y);
	}
}
