/*
 * Runs a character's scripted AI by stepping through an ordered array of AiInfo phases, each of
 * which walks its own AiSubInfo steps. OnEnable starts a coroutine that calls UpdateEx every
 * frame. UpdateEx drops out while a popup is open, while the battle state or the character's
 * motion state should freeze it, or when the character is dead. Otherwise it either advances to
 * the next phase or lets the current phase update. m_bPlayAi gates all of this, and Play is the
 * method here that sets it after rewriting data and calling InitData. When the last phase reports
 * m_bGoNext, play switches off.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class AiController : MonoBehaviour {

	/// <summary>
	/// Selects which data-building branch Play runs before initialising; NONE and NORMAL leave
	/// m_aiInfos as configured.
	/// </summary>
	public enum E_AI_PLAY_TYPE
	{
		NONE = 0,
		NORMAL,
		PARTY_AI,						// 파티 AI
		OPEN_FIELD_OTHER_AI,			// 오픈필드 다른 유저 AI
		DEFENCE_MOVING_FOLLOW_TARGET_AI,//추격자 AI
		WORLD_RAID_OTHER_AI,			// 월드레이드 다른 유저 Ai
	};

	public Character m_ownerChar;

	/// <summary>
	/// Ordered phases indexed by m_nNowAiStep; after the last phase ends, the step equals Length
	/// and play stops.
	/// </summary>
	public AiInfo[] m_aiInfos;
	public AiInfo m_NowAiInfo;
	public int m_nNowAiStep;

	public bool m_bPlayAi;

	/// <summary>
	/// These three values are copied into every sub-step by ActiveCheckChaseArea; the third becomes
	/// each sub-step's m_fMaxStayTime.
	/// </summary>
	public float m_fChaseRange;
	public float m_fMoveRange;
	public float m_fChaseRamdomMoveDelayTime;

	/// <summary>
	/// Template whose sub-steps replace the first phase's list in OPEN_FIELD_OTHER_AI mode, if it
	/// has any.
	/// </summary>
	public AiInfo m_aiInfoOpenFieldOtherUser;//오픈필드 유저 Ai

	/// <summary>
	/// Kept so that re-enabling stops the previous loop before starting a new one; otherwise each
	/// enable would add another per-frame update.
	/// </summary>
	Coroutine m_baseLoopCorutine;

	void Awake () 
	{
		m_NowAiInfo = null;
		m_ownerChar = GetComponent<Character> ();
	}
	
	void Start () 
	{
		
	}

	void OnEnable()
	{
		if (m_baseLoopCorutine != null) 
		{
			StopCoroutine(m_baseLoopCorutine);
			m_baseLoopCorutine = null;
		}

		m_baseLoopCorutine = StartCoroutine(UpdateLoop());
	}

	/// <summary>
	/// yield return null resumes on the next frame, so UpdateEx runs once per frame while the
	/// coroutine lives.
	/// </summary>
	IEnumerator UpdateLoop()
	{
		while (true) 
		{
			UpdateEx ();

			yield return null;
		}
	}

	void UpdateEx () 
	{		
		if (BattleSceneUIManager.GetClass() != null && BattleSceneUIManager.GetClass().m_bRunPopup) return;

		if (BattleSceneManager.GetClass() == null) return;
		if (!m_bPlayAi) return;
		if (m_ownerChar == null) return;
		// A coroutine keeps running when its component is disabled, so this check is what pauses
		// the AI when the character's controller is turned off.
		if (m_ownerChar.m_aiController != null && !m_ownerChar.m_aiController.enabled) return;

		if (BattleSceneManager.GetClass() != null)
		{
			// In PVP the AI waits for the selected character's appear motion to finish, and it
			// holds during EVENT, START and LOADING; any other state, PLAY included, lets it run.
			if (BattleSceneManager.GetClass().m_battleModeType == E_BATTLE_MODE_TYPE.PVP)
			{
				if (CharacterManager.GetClass().m_NowSelectChar.m_nowCharMotionState == E_CHAR_MOTION_STATE.APPEAR) return;
				if (BattleSceneManager.GetClass().m_battleState != E_BATTLE_STATE.PLAY &&
					(BattleSceneManager.GetClass().m_battleState == E_BATTLE_STATE.EVENT || BattleSceneManager.GetClass().m_battleState == E_BATTLE_STATE.START ||
						BattleSceneManager.GetClass().m_battleState == E_BATTLE_STATE.LOADING)) return;
			}
			else if (BattleSceneManager.GetClass().m_battleModeType == E_BATTLE_MODE_TYPE.FRIEND_RAID)
			{
				// In FRIEND_RAID and the three defence modes, monsters act in PLAY and EVENT,
				// while every other character type acts only in PLAY.
				if (m_ownerChar.m_charType == E_CHAR_TYPE.MONSTER)
				{
					if (BattleSceneManager.GetClass().m_battleState != E_BATTLE_STATE.PLAY &&
						BattleSceneManager.GetClass().m_battleState != E_BATTLE_STATE.EVENT) return;
				}
				else
				{
					if (BattleSceneManager.GetClass().m_battleState != E_BATTLE_STATE.PLAY) return;
				}
			}
			else if (BattleSceneManager.GetClass().m_battleModeType == E_BATTLE_MODE_TYPE.DEFENSE_STAGE)
			{
				if (m_ownerChar.m_charType == E_CHAR_TYPE.MONSTER)
				{
					if (BattleSceneManager.GetClass().m_battleState != E_BATTLE_STATE.PLAY &&
						BattleSceneManager.GetClass().m_battleState != E_BATTLE_STATE.EVENT) return;
				}
				else
				{
					if (BattleSceneManager.GetClass().m_battleState != E_BATTLE_STATE.PLAY) return;
				}
			}
			else if (BattleSceneManager.GetClass().m_battleModeType == E_BATTLE_MODE_TYPE.EVENT_BATTLE_DEFENSE)
			{
				if (m_ownerChar.m_charType == E_CHAR_TYPE.MONSTER)
				{
					if (BattleSceneManager.GetClass().m_battleState != E_BATTLE_STATE.PLAY &&
						BattleSceneManager.GetClass().m_battleState != E_BATTLE_STATE.EVENT) return;
				}
				else
				{
					if (BattleSceneManager.GetClass().m_battleState != E_BATTLE_STATE.PLAY) return;
				}
			}
			else if (BattleSceneManager.GetClass().m_battleModeType == E_BATTLE_MODE_TYPE.EVENT_BATTLE_MOVING_DEFENSE)
			{
				if (m_ownerChar.m_charType == E_CHAR_TYPE.MONSTER)
				{
					if (BattleSceneManager.GetClass().m_battleState != E_BATTLE_STATE.PLAY &&
						BattleSceneManager.GetClass().m_battleState != E_BATTLE_STATE.EVENT) return;
				}
				else
				{
					if (BattleSceneManager.GetClass().m_battleState != E_BATTLE_STATE.PLAY) return;
				}
			}
			else
			{
				// Every mode not listed above runs the AI in both PLAY and EVENT.
				if (BattleSceneManager.GetClass().m_battleState != E_BATTLE_STATE.PLAY &&
					BattleSceneManager.GetClass().m_battleState != E_BATTLE_STATE.EVENT) return;
			}
		}

		if (m_ownerChar.m_charType == E_CHAR_TYPE.MONSTER && m_ownerChar.m_nowCharMotionState == E_CHAR_MOTION_STATE.APPEAR) return;
		
		// These are reactive states that the character does not control, so no new step is issued
		// until it returns to a normal motion.
		if (m_ownerChar.m_nowCharMotionState == E_CHAR_MOTION_STATE.DIE ||
			m_ownerChar.m_nowCharMotionState == E_CHAR_MOTION_STATE.KNOCKBACK ||
			m_ownerChar.m_nowCharMotionState == E_CHAR_MOTION_STATE.STUN ||
			m_ownerChar.m_nowCharMotionState == E_CHAR_MOTION_STATE.FLYING_KNOCKBACK ||
			m_ownerChar.m_nowCharMotionState == E_CHAR_MOTION_STATE.DRAG ||
			m_ownerChar.m_nowCharMotionState == E_CHAR_MOTION_STATE.DOWN ||
			m_ownerChar.m_nowCharMotionState == E_CHAR_MOTION_STATE.AIRBORNE ||
			m_ownerChar.m_nowCharMotionState == E_CHAR_MOTION_STATE.BOUNCE_WALL ||
			m_ownerChar.m_nowCharMotionState == E_CHAR_MOTION_STATE.FLYING_HIT ||
			m_ownerChar.m_nowCharMotionState == E_CHAR_MOTION_STATE.FALL_DOWN ||		
			m_ownerChar.m_nowCharMotionState == E_CHAR_MOTION_STATE.REVIVAL ||			
			m_ownerChar.m_nowCharMotionState == E_CHAR_MOTION_STATE.DODGE ||
			m_ownerChar.m_nowCharMotionState == E_CHAR_MOTION_STATE.HOLD ||
			m_ownerChar.m_nowCharMotionState == E_CHAR_MOTION_STATE.HIT)
		{
			return;
		}

		// HP below 1, such as 0, counts as dead.
		if (m_ownerChar.m_charStatus.m_lNowHp < 1) return;

		// The first tick after Play finds no current phase and starts phase 0 through GoNext.
		if (m_NowAiInfo == null) 
		{
			GoNext ();
		}
		else 
		{
			// A phase without an owner has not been through InitData, so Play in NORMAL mode
			// re-initialises everything and, for bosses, shows the HP bar again.
			if (m_NowAiInfo.m_ownerChar == null) 
			{
				Play(AiController.E_AI_PLAY_TYPE.NORMAL);
			}
			else 
			{
				// The phase raises m_bGoNext when owner HP drops under its limit.
				if (m_NowAiInfo.m_bGoNext)
				{
					GoNext ();
				}
				else 
				{
					m_NowAiInfo.UpdateEx ();
				}
			}
		}
	}

	/// <summary>
	/// Example: with 3 phases at step 2, the step becomes 3, which is not below 3, so it is clamped
	/// to 3 and m_bPlayAi is cleared. m_NowAiInfo stays on the last phase, but UpdateEx returns
	/// early from then on.
	/// </summary>
	public void GoNext ()
	{
		if (m_NowAiInfo == null)
		{
			SetNowAiInfo (0);
		}
		else 
		{
			m_nNowAiStep++;
			if (m_nNowAiStep >= m_aiInfos.Length)
			{
				m_nNowAiStep = m_aiInfos.Length;
				m_bPlayAi = false;
			}
			else 
			{
				SetNowAiInfo (m_nNowAiStep);
			}
		}
	}

	/// <summary>
	/// No bounds check is made, so the index must lie inside m_aiInfos. PlayAi resets the phase's
	/// sub-step cursor, so the phase starts over.
	/// </summary>
	public void SetNowAiInfo (int nAiStep)
	{
		m_nNowAiStep = nAiStep;

		AiInfo info = m_aiInfos [m_nNowAiStep];

		m_NowAiInfo = info;
		m_NowAiInfo.PlayAi ();
	}

	/// <summary>
	/// Resets to the state before the first phase and stamps the owning character on every phase
	/// and every sub-step list, including the random hit and miss lists, because those objects read
	/// the owner when they run.
	/// </summary>
	public void InitData ()
	{			
		m_bPlayAi = false;
		m_nNowAiStep = 0;
		m_NowAiInfo = null;

		m_ownerChar = GetComponent<Character> ();

		for (int i = 0; i < m_aiInfos.Length; i++) 
		{
			AiInfo info = m_aiInfos [i];
			info.m_ownerChar = m_ownerChar;

			for (int j = 0; j < info.m_aiSubInfos.Length; j++) 
			{
				AiSubInfo sub = info.m_aiSubInfos [j];
				sub.m_charOwner = m_ownerChar;

				// Only the main list's sub-steps take the spawn position as their anchor; steps in
				// the random sets keep their own m_posBuffer.
				if (m_ownerChar.m_bornTransform != null)
					sub.m_posBuffer = m_ownerChar.m_bornTransform.position;
			}

			for (int j = 0; j < info.m_aiSubInfosExForRandom.Length; j++)
			{
				AiSubInfosEx ex = info.m_aiSubInfosExForRandom[j];

				for (int k = 0; k < ex.m_aiSubInfos.Length; k++)
				{
					AiSubInfo sub = ex.m_aiSubInfos[k];
					sub.m_charOwner = m_ownerChar;
				}

				for (int k = 0; k < ex.m_aiSubInfosForHit.Length; k++)
				{
					AiSubInfo sub = ex.m_aiSubInfosForHit[k];
					sub.m_charOwner = m_ownerChar;
				}

				for (int k = 0; k < ex.m_aiSubInfosForMiss.Length; k++)
				{
					AiSubInfo sub = ex.m_aiSubInfosForMiss[k];
					sub.m_charOwner = m_ownerChar;
				}
			}
		}
	}

	/// <summary>
	/// The order matters: the Make builders replace m_aiInfos, so InitData must come after them for
	/// the new objects to get their owner.
	/// </summary>
	public void Play (AiController.E_AI_PLAY_TYPE aiPlayType = E_AI_PLAY_TYPE.NORMAL)
	{		
		// Turns the first NORMAL_BATTLE step of each phase into PARTY_BATTLE. The change is
		// written into the shared array and persists; later NORMAL_BATTLE steps in the same phase
		// are left alone.
		if (aiPlayType == E_AI_PLAY_TYPE.PARTY_AI)
		{
			for (int i = 0; i < m_aiInfos.Length; i++)
			{
				if (m_aiInfos [i] != null)
				{
					for (int j = 0; j < m_aiInfos [i].m_aiSubInfos.Length; j++)
					{
						if (m_aiInfos [i].m_aiSubInfos [j].m_aiType == E_AI_TYPE.NORMAL_BATTLE)
						{
							m_aiInfos [i].m_aiSubInfos [j].m_aiType = E_AI_TYPE.PARTY_BATTLE;
							break;
						}
					}
				}
			}
		}
		else if (aiPlayType == E_AI_PLAY_TYPE.OPEN_FIELD_OTHER_AI)
		{
			MakeOpenFieldOtherUIAIData ();
		}
		else if (aiPlayType == E_AI_PLAY_TYPE.DEFENCE_MOVING_FOLLOW_TARGET_AI)
		{
			MakeFollowTargetAIData ();
		}
		else if (aiPlayType == E_AI_PLAY_TYPE.WORLD_RAID_OTHER_AI)
		{
			MakeWorldRaidOtherAIData ();
		}

		InitData ();

		m_bPlayAi = true;

		if (m_ownerChar.m_charType == E_CHAR_TYPE.MONSTER && m_ownerChar.m_bBoss)
		{		
			// COUNT acts as "no bar": boss modes not listed below, such as PVP, show no HP bar.
			BossHpInfo.E_HP_TYPE type = BossHpInfo.E_HP_TYPE.COUNT;

			if (BattleSceneManager.GetClass().m_battleModeType == E_BATTLE_MODE_TYPE.SINSU_RAID)
				type = BossHpInfo.E_HP_TYPE.SINSU;
			else if (BattleSceneManager.GetClass().m_battleModeType == E_BATTLE_MODE_TYPE.STAGE) 
			{
				type = BossHpInfo.E_HP_TYPE.NORMAL_BOSS;
			}
			else if (BattleSceneManager.GetClass().m_battleModeType == E_BATTLE_MODE_TYPE.FRIEND_RAID)
				type = BossHpInfo.E_HP_TYPE.FRIEND_BOSS;
			else if (BattleSceneManager.GetClass().m_battleModeType == E_BATTLE_MODE_TYPE.DEFENSE_STAGE)
			{
				type = BossHpInfo.E_HP_TYPE.DEFENS_BOSS;
			}
			else if (BattleSceneManager.GetClass().m_battleModeType == E_BATTLE_MODE_TYPE.INFINITI_TOWER)
				type = BossHpInfo.E_HP_TYPE.TOWER_BOSS;
			else if (BattleSceneManager.GetClass().m_battleModeType == E_BATTLE_MODE_TYPE.WORLD_RAID)
				type = BossHpInfo.E_HP_TYPE.WORLD_BOSS;

			if (type != BossHpInfo.E_HP_TYPE.COUNT)
				BattleSceneUIManager.GetClass().ShowBossHpInfo (type, true, GameDataManager.GetClass().GetText(m_ownerChar.m_charStatus.m_dtMonsterInfo.nTidForName));
		}
	}

	/// <summary>
	/// This only sets the flag. The random set is chosen in AiInfo.InitData, so the change takes
	/// effect when a phase is next started.
	/// </summary>
	public void ActiveRandomMode()
	{
		for (int i = 0; i < m_aiInfos.Length; i++)
		{
			AiInfo info = m_aiInfos[i];
			info.m_bUseRandomMode = true;
		}
	}

	/// <summary>
	/// After this call m_aiInfos is null, so SetAiInfo must come before Play or any method that
	/// reads the array.
	/// </summary>
	public void ClearAiInfo ()
	{
		m_aiInfos = null;
		m_NowAiInfo = null;
	}

	/// <summary>
	/// This replaces the phases and wires their owners, but it does not set m_bPlayAi.
	/// </summary>
	public void SetAiInfo (AiInfo[] infos)
	{
		m_aiInfos = infos;
		m_NowAiInfo = null;
		m_nNowAiStep = 0;

		InitData ();
	}

	/// <summary>
	/// Editor view: green shows the chase radius around the character, blue the move radius around
	/// the anchor, and red a 0.5 marker at the anchor or at the skill-delay random point.
	/// </summary>
	void OnDrawGizmos()
	{
		if (m_NowAiInfo == null || m_NowAiInfo.m_nowAiSubInfo == null || !m_NowAiInfo.m_nowAiSubInfo.m_bCheckChaseArea) return;

		//타겟 추격범위
		Gizmos.color = Color.green;	
		Gizmos.DrawWireSphere (m_NowAiInfo.m_ownerChar.transform.position, m_NowAiInfo.m_nowAiSubInfo.m_fChaseRange);		
		Gizmos.color = Color.blue;	
		Gizmos.DrawWireSphere (m_NowAiInfo.m_nowAiSubInfo.m_posBuffer, m_NowAiInfo.m_nowAiSubInfo.m_fMoveRange);	
		if (m_NowAiInfo.m_nowAiSubInfo.m_aiType == E_AI_TYPE.NORMAL_BATTLE)
		{			
			Gizmos.color = Color.red;
			Gizmos.DrawWireSphere (m_NowAiInfo.m_nowAiSubInfo.m_posBuffer, 0.5f);
		}
		else if(m_NowAiInfo.m_nowAiSubInfo.m_aiType == E_AI_TYPE.CHECK_SKILL_DELAY)
		{
			Gizmos.color = Color.red;
			Gizmos.DrawWireSphere (m_NowAiInfo.m_nowAiSubInfo.m_skillDelayRandomPoint, 0.5f);
		}
	}

	/// <summary>
	/// Phases that are null are skipped; only each phase's current m_aiSubInfos list receives the
	/// values.
	/// </summary>
	public void ActiveCheckChaseArea ()
	{
		for (int i = 0; i < m_aiInfos.Length; i++)
		{
			AiInfo info = m_aiInfos [i];
			if (info != null) 
			{
				info.ActiveCheckChaseArea (m_fChaseRange, m_fMoveRange, m_fChaseRamdomMoveDelayTime);
			}
		}
	}

	/// <summary>
	/// Overwrites only the first phase's steps; the template's array reference is assigned, so both
	/// share one array.
	/// </summary>
	void MakeOpenFieldOtherUIAIData()
	{		
		if (m_aiInfoOpenFieldOtherUser.m_aiSubInfos.Length > 0)
		{
			m_aiInfos [0].m_aiSubInfos = m_aiInfoOpenFieldOtherUser.m_aiSubInfos;
		}
		else
		{			
			// Default loop: fight with chase range 5 and kill counts 2 to 5, move to a random
			// point, then idle for 2 to 5 seconds. The first step is the loop start.
			AiSubInfo[] subInfos = new AiSubInfo[3];
			subInfos [0] = new AiSubInfo ();
			subInfos [1] = new AiSubInfo ();
			subInfos [2] = new AiSubInfo ();

			subInfos [0].m_aiType = E_AI_TYPE.OPEN_FIELD_OTHER_USER_BATTLE;
			subInfos [0].m_fChaseRange = 5.0f;
			subInfos [0].m_nKillCountStart = 2;
			subInfos [0].m_nKillCountEnd = 5;

			subInfos [0].m_bLoopStart = true;

			subInfos [1].m_aiType = E_AI_TYPE.OPEN_FIELD_MOVE_NEXT_RANDOM_POINT;

			subInfos [2].m_aiType = E_AI_TYPE.STAY;
			subInfos [2].m_charMotionState = E_CHAR_MOTION_STATE.IDEL;
			subInfos [2].m_fStayTimeMIn = 2;
			subInfos [2].m_fStayTimeMax = 5;

			m_aiInfos [0].m_aiSubInfos = subInfos;
		}
	}

	/// <summary>
	/// Builds one phase with one looping FOLLOW_TARGET step. SetAiInfo initialises it here, and
	/// Play runs InitData again afterwards.
	/// </summary>
	public void MakeFollowTargetAIData()
	{
		// 초기화
		AiInfo[] infos = new AiInfo[1];
		infos[0] = new AiInfo();
		infos[0].m_aiSubInfos = new AiSubInfo[1];
		infos[0].m_aiSubInfos[0] = new AiSubInfo();

		// TargetFollow
		infos[0].m_aiSubInfos[0].m_aiType = E_AI_TYPE.FOLLOW_TARGET;
		infos[0].m_aiSubInfos[0].m_bLoopStart = true;

		SetAiInfo(infos);
	}

	/// <summary>
	/// Same shape as MakeFollowTargetAIData, with a single looping WORLD_RAID_OTHER step.
	/// </summary>
	public void MakeWorldRaidOtherAIData()
	{
		// 초기화
		AiInfo[] infos = new AiInfo[1];
		infos[0] = new AiInfo();
		infos[0].m_aiSubInfos = new AiSubInfo[1];
		infos[0].m_aiSubInfos[0] = new AiSubInfo();

		infos[0].m_aiSubInfos[0].m_aiType = E_AI_TYPE.WORLD_RAID_OTHER;
		infos[0].m_aiSubInfos[0].m_bLoopStart = true;

		SetAiInfo(infos);
	}

	/// <summary>
	/// This touches only the first step of the first phase, and only while it is NORMAL_BATTLE;
	/// after a PARTY_AI conversion it has no effect.
	/// </summary>
	public void SetUseSkillSlotIndex (int nUseSkillSlotIndex)
	{
		if (m_aiInfos [0].m_aiSubInfos [0].m_aiType == E_AI_TYPE.NORMAL_BATTLE) 
		{
			m_aiInfos [0].m_aiSubInfos [0].m_nUseSkillSlotIndex = nUseSkillSlotIndex;
		}
	}
}
