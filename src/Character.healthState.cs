/*
 * Handles a character's crowd-control statuses, dodge, short invulnerability and being held by
 * another character. Status entries live in m_listHealthStateInfo. MakeHealthStateForRealTime
 * builds an entry from a skill's buff table row, and AddHealthState filters it through
 * AddHealthStateCheck, switches the motion state and flags conflicting entries. ProcHealthState
 * then updates live entries and removes flagged ones. Removal is deferred: DelHealthState and
 * AllDelHealthState only set m_bDestory, so the lookups that skip flagged entries change at once,
 * while cleanup such as stun effects or ReleaseHold waits for ProcHealthState. The EVADE layer set
 * by RunDodge and the m_bGodMod flag are both read by AddHealthStateCheck to refuse new statuses.
 */
using UnityEngine;
using System.Collections.Generic;

using the_nine_messages_game;
using the_nine_define;

public partial class Character : MonoBehaviour {

	public void RunDodge(float fDirection)
	{
		// A dodge already in progress is not restarted, so repeated calls cannot reset its
		// animation or direction.
		if(m_nowCharMotionState == E_CHAR_MOTION_STATE.DODGE)
		{
			return;
		}

		setLookDirection(fDirection);
		SetMotionState(E_CHAR_MOTION_STATE.DODGE);

		if(BattleSceneManager.GetClass() != null &&
		   BattleSceneManager.GetClass().m_battleModeType != E_BATTLE_MODE_TYPE.SINSU_RAID &&
		   BattleSceneManager.GetClass().m_battleModeType != E_BATTLE_MODE_TYPE.FRIEND_RAID &&
		   BattleSceneManager.GetClass().m_battleModeType != E_BATTLE_MODE_TYPE.WORLD_RAID)

		{
			// Layer EVADE makes AddHealthStateCheck reject crowd control for the dodge; raids keep
			// the normal layer, so dodging grants no immunity there.
			gameObject.layer = (int)E_GAME_LAYER.EVADE;
		}
		m_bDodgeMove = false;
		
		// Priority 49 is one below the 50 that StopDodge restores; NavMeshAgent treats lower
		// numbers as more important, so a dodging character pushes others aside during avoidance.
		GetComponent<NavMeshAgent>().avoidancePriority = 49;
		
		// The agent only accepts Stop when it is enabled and placed on a NavMesh, so both are
		// checked first; the dodge itself moves through CharMove in ProcDodge, not through the
		// agent.
		if(GetComponent<NavMeshAgent>().enabled == true && GetComponent<NavMeshAgent>().isOnNavMesh == true)
		{
			GetComponent<NavMeshAgent>().Stop();
		}
	}
	
	public void StopDodge()
	{
		GetComponent<NavMeshAgent>().avoidancePriority = 50;
		// Restores the layer that RunDodge may have changed to EVADE, even when that branch was
		// skipped.
		gameObject.layer = m_nBaseLayer ;

		SetMotionState (E_CHAR_MOTION_STATE.IDEL);

		// Only the locally controlled real-time character gets its camera re-aimed at the root
		// bone, and auto mode is turned back on if the saved settings ask for auto battle.
		if( m_charType == E_CHAR_TYPE.REAL_TIME &&
		   BattleSceneManager.GetClass() != null )
		{
			BattleSceneManager.GetClass().m_cam.TargetObject = m_boneLinks.m_BipRoot.gameObject;
			if(m_charInfo != null && MainGameManager.GetClass().m_localSaveData.IsAutoBattle() == true)
			{
				SetAutoMode(true);
			}
		}
	}
	
	/// <summary>
	/// Called while the dodge motion runs; it moves the character and decides when the dodge ends.
	/// </summary>
	public void ProcDodge()
	{
		float fDeltaTime = Time.deltaTime;
		
		// Movement is applied only between 10% and 95% of the motion's total play rate, at 15
		// units per second along the facing; for example, at 60 frames per second each frame moves
		// 0.25 units.
		if(	m_nowMotionStateInfo.m_fNowTotalPlayRate > 0.1f && 
		    m_nowMotionStateInfo.m_fNowTotalPlayRate < 0.95f)
		{
			Vector3 Offset = m_transform.forward * (15 * fDeltaTime);
			CharMove(Offset);
		}

		// The dodge ends only when the last motion step is reached and the animation has stopped
		// playing, which hands control back to StopDodge.
		int nEndIndex = m_nowMotionStateInfo.m_motionDatas.Length-1;
		if( nEndIndex ==  m_nowMotionStateInfo.m_nNowStep && 
		   m_aniMotionCtrl.CheckNowAniPlaying() == false)
		{
			StopDodge();
		}
	}
	
	void RunRateDodgeForAuto(GameObject objTarget)
	{
		if(objTarget == null)
		{
			return;
		}
		
		// Random.Range with ints returns 0 to 99, so with nProc at 100 the roll always passes and
		// only m_bActiveDodge decides whether a dodge happens.
		int nProc = 100;
		float fHpRate = (float)m_charStatus.m_lNowHp / (float)m_charStatus.m_lMaxHp;
		
		if(fHpRate <= 0.5f)
		{
			nProc = 100;
		}
		
		if(UnityEngine.Random.Range(0,100) < nProc &&
		   m_charStatus.m_bActiveDodge == true)
		{
			// With a roll of 0 to 99, values 61 to 99 (39%) dodge forward, 41 to 60 (20%) turn
			// +90, 21 to 40 (20%) turn -90, and 0 to 20 (21%) turn 180.
			int nProcDirection = UnityEngine.Random.Range(0,100);
			if(nProcDirection > 60)
			{
				//앞으로.
				RunDodge(m_fNowDirection);
			}
			else if(nProcDirection > 40)
			{
				//오른쪽
				RunDodge(m_fNowDirection+90);
			}
			else if(nProcDirection > 20)
			{
				//왼쪽
				RunDodge(m_fNowDirection-90);
			}
			else
			{
				//뒤로
				RunDodge(m_fNowDirection + 180);
			}
		}
	}
	
	/// <summary>
	/// Starting god mode resets the elapsed time, so calling it again during god mode extends it to
	/// a full m_fMaxStayTimeForGodMode from now.
	/// </summary>
	public void ActiveGodMode()
	{
		m_bGodMod = true;
		
		m_fNowStayTimeForGodMode = 0;
	}
	
	void EndGodMode()
	{
		m_bGodMod = false;
		m_fNowStayTimeForGodMode = 0;
		// The flicker shader value is forced to 0 so the character does not stay tinted after god
		// mode ends.
		SetShaderValue("_SuperArmorColorPower", 0f);
	}
	
	/// <summary>
	/// Runs each frame: it counts elapsed time toward m_fMaxStayTimeForGodMode and makes the
	/// super-armour tint blink while god mode lasts.
	/// </summary>
	void ProcGodMode()
	{
		if(m_bGodMod == false)
		{
			return;
		}

		m_fNowStayTimeForGodMode += Time.deltaTime;
		
		
		if(m_fNowStayTimeForGodMode >= m_fMaxStayTimeForGodMode)
		{
			EndGodMode();
		}
		else
		{
			// The tint flips every 0.1 seconds of accumulated time, so the shader power alternates
			// between 1 and 0, giving about five on-off cycles per second.
			m_fNowTimeForGodModeColorValue += Time.deltaTime;
			if(m_fNowTimeForGodModeColorValue >= 0.1f)
			{
				m_bGodModeColorValue = !m_bGodModeColorValue;
				m_fNowTimeForGodModeColorValue = 0;
			}
			
			if(m_bGodModeColorValue == true)
			{
				SetShaderValue("_SuperArmorColorPower", 1f);
			}
			else
			{
				SetShaderValue("_SuperArmorColorPower", 0f);
			}
		}
	}

	/// <summary>
	/// Two passes: live entries are updated first, then every entry flagged m_bDestory is cleaned
	/// up and removed, including entries flagged during the first pass.
	/// </summary>
	void ProcHealthState()
	{
		//처리.
		for(int i = 0; i < m_listHealthStateInfo.Count; i++)
		{
			HealthStateInfo healthStateInfo = m_listHealthStateInfo[i];
			if(healthStateInfo.m_bDestory == true)
			{
				continue;
			}
			
			healthStateInfo.updateEx();
		}
		
		//삭제처리.
		for(int i = 0; i < m_listHealthStateInfo.Count; i++)
		{
			if(m_listHealthStateInfo[i].m_bDestory == true)
			{
				// Only STUN and HOLD need cleanup on removal; the other cases do nothing but are
				// listed explicitly.
				switch(m_listHealthStateInfo[i].m_healthState)
				{
				case E_CC_TOKEN_TYPE.STUN:
					{
							
							// Every effect slot of every stun motion step is deleted, including
							// the fire, water and thunder variants, so no stun visual outlives the
							// status.
							MotionData[] motionDatas = m_dicMotionStateInfo[E_CHAR_MOTION_STATE.STUN].m_motionDatas;
							for(int n = 0; n < motionDatas.Length; n++)
							{
								MotionData motionData = motionDatas[n];
								for(int k = 0; k <motionData.m_effectData.Length; k++ )
								{
									motionData.m_effectData[k].DeleteFx(true, false);
								}
								
								for(int k = 0; k <motionData.m_effectDataFire.Length; k++ )
								{
									motionData.m_effectDataFire[k].DeleteFx(true, false);
								}
								
								for(int k = 0; k <motionData.m_effectDataWater.Length; k++ )
								{
									motionData.m_effectDataWater[k].DeleteFx(true, false);
								}
								
								for(int k = 0; k <motionData.m_effectDataThunder.Length; k++ )
								{
									motionData.m_effectDataThunder[k].DeleteFx(true, false);
								}
							}
						}
					break;
					
				case E_CC_TOKEN_TYPE.CURSE:
					break;
				case E_CC_TOKEN_TYPE.SLOW_DEBUF:
					break;
				case E_CC_TOKEN_TYPE.SLOW_BUFF:
					break;
				case E_CC_TOKEN_TYPE.DAMAGE_UP_DEBUF:
					break;
				case E_CC_TOKEN_TYPE.BLEED:
					break;
				case E_CC_TOKEN_TYPE.POISON:
					break;
				case E_CC_TOKEN_TYPE.KNOCKBACK:
					break;
				case E_CC_TOKEN_TYPE.AIRBORNE:
					break;
				case E_CC_TOKEN_TYPE.DRAG:
					break;
				case E_CC_TOKEN_TYPE.FLYING_KNOCKBACK:
					break;
				case E_CC_TOKEN_TYPE.DOWN:
					break;
				case E_CC_TOKEN_TYPE.HOLD:
					// A HOLD entry leaving the list is what detaches the character from its
					// holder.
					ReleaseHold();
					break;
					
				}
				
				m_listHealthStateInfo.Remove(m_listHealthStateInfo[i]);
				
				// Remove shifts the later entries down, so the index is reset and the scan resumes
				// near the front of the shortened list instead of skipping the entry that moved
				// into slot i.
				i = 0;
			}
		}
		
	}

	/// <summary>
	/// Only live entries count; an entry flagged by DelHealthState reports false here at once, even
	/// though it stays in the list until ProcHealthState.
	/// </summary>
	public bool CheckHealthState(E_CC_TOKEN_TYPE state)
	{

		for(int i = 0; i < m_listHealthStateInfo.Count; i++)
		{
			HealthStateInfo healthStateInfo = m_listHealthStateInfo[i];
			if(healthStateInfo.m_bDestory == false &&  healthStateInfo.m_healthState == state)
			{
				return true;
			}
		}

		return false;
	}

	/// <summary>
	/// Unlike CheckHealthState, this also matches flagged entries, so it stays true until
	/// ProcHealthState actually removes the entry.
	/// </summary>
	public bool CheckHealthStateForIgnoreDestoryValue(E_CC_TOKEN_TYPE state)
	{
		for(int i = 0; i < m_listHealthStateInfo.Count; i++)
		{
			HealthStateInfo healthStateInfo = m_listHealthStateInfo[i];
			if(healthStateInfo.m_healthState == state)
			{
				return true;
			}
		}
		
		return false;
	}

	/// <summary>
	/// Returns the first live entry of the given type, or null when none exists. AddHealthState
	/// keeps at most one live entry per type by flagging the old one.
	/// </summary>
	public HealthStateInfo GetHealthState(E_CC_TOKEN_TYPE state)
	{
		for(int i = 0; i < m_listHealthStateInfo.Count; i++)
		{
			HealthStateInfo healthStateInfo = m_listHealthStateInfo[i];
			if(healthStateInfo.m_bDestory == false &&  healthStateInfo.m_healthState == state)
			{
				return healthStateInfo;
			}
		}
		
		return null;
	}

	/// <summary>
	/// Decides whether a new status may land; each gate returns false on the first match, and true
	/// is returned only when all of them pass.
	/// </summary>
	public bool AddHealthStateCheck(HealthStateInfo info)
	{
		// In the open field, characters driven by another network client never accept statuses
		// through this path.
		if(MainGameManager.GetClass().m_reqSceneType == E_SCENE_TYPE.OPEN_FIELD && m_charType == E_CHAR_TYPE.REAL_TIME_OTHER_NET)
		{
			return false;
		}
		if(m_bGodMod == true)
		{
			return false;
		}
		
		if(m_bIgnoreDamageWhenOpenFieldQuestMove == true)
		{
			return false;
		}
		
		if(m_nowCharMotionState == E_CHAR_MOTION_STATE.DODGE)
		{
			return false;
		}
		
		if(m_nowCharMotionState == E_CHAR_MOTION_STATE.DIE)
		{
			return false;
		}
		
		if(m_nowCharMotionState == E_CHAR_MOTION_STATE.APPEAR)
		{
			return false;
		}
		
		if(info == null)
		{
			return false;
		}
		
		if(m_charType == E_CHAR_TYPE.STONE)
		{
			return false;
		}

		// Super-armour rules are skipped while the character is held, and when there is no battle
		// scene manager.
		if( m_nowCharMotionState != E_CHAR_MOTION_STATE.HOLD &&
		    BattleSceneManager.GetClass() != null )
		{
			// In PVP, if the character is using a base-slot skill, super armour blocks only
			// statuses from base-slot attacks; during any other skill, or with no skill selected,
			// super armour blocks everything.
			if(BattleSceneManager.GetClass().m_battleModeType == E_BATTLE_MODE_TYPE.PVP)
			{
				//현재 사용중인 스킬.
				if(m_nowSelectSkillInfo != null)
				{
					//인게임 슬롯이 아니면.
					if(m_nowSelectSkillInfo.m_nIngameUseBtnSlotIndex == E_SKILL_SLOT.BASE)
					{
						if(info.m_nSkillSlot == E_SKILL_SLOT.BASE && m_bNowSuperArmour == true)
						{
							return false;
						}
					}
					else
					{
						//어쨋든 슈퍼 아머면 무시.
						if(m_bNowSuperArmour == true)
						{
							return false;
						}
					}
				}
				else
				{
					if(m_bNowSuperArmour == true)
					{
						return false;
					}
				}
			}
			else
			{
				// m_bBoss on the info is copied by MakeHealthStateForRealTime from the receiving
				// character. For such an entry, super armour does not block while the receiver is
				// using a base-slot skill, but it does during other skills or with no skill
				// selected.
				if(info.m_bBoss == true)
				{
					//기본 공격은 보스몹 슈퍼 아머 무시해라.
					if(m_nowSelectSkillInfo != null)
					{
						if(m_nowSelectSkillInfo.m_nIngameUseBtnSlotIndex != E_SKILL_SLOT.BASE && m_bNowSuperArmour == true)
						{
							return false;
						}
					}
					else
					{
						if(m_bNowSuperArmour == true)
						{
							return false;
						}
					}
				}
				else
				{
					if(m_bNowSuperArmour == true)
					{
						return false;
					}
				}
				
				// Outside PVP the secondary super-armour flag blocks every status, regardless of
				// the rules above.
				if(m_bSubSuperArmour == true)
				{
					return false;
				}
			}
		}
		
		// EVADE is the layer RunDodge sets outside raid modes, so a dodging character is
		// excluded here even if the motion state has already changed.
		if(gameObject.layer == (int)E_GAME_LAYER.EVADE)
		{
			return false;
		}
		
		// The current AI sub-step can grant its own super armour, which blocks statuses in every
		// mode.
		if(m_aiController != null && m_aiController.m_NowAiInfo != null && 
		   m_aiController.m_NowAiInfo.m_nowAiSubInfo != null && m_aiController.m_NowAiInfo.m_nowAiSubInfo.m_bSuperArmour == true)
		{
			return false;
		}
		
		// Gold armour refuses only the three lifting or grabbing statuses (airborne, hold and
		// flying knockback); diamond armour refuses every status.
		if(m_charStatus.m_armourType == E_MOB_ARMOUR_TYPE.GOLD)
		{
			if(info.m_healthState == E_CC_TOKEN_TYPE.AIRBORNE || info.m_healthState == E_CC_TOKEN_TYPE.HOLD || info.m_healthState == E_CC_TOKEN_TYPE.FLYING_KNOCKBACK)
			{
				return false;
			}
		}
		
		else if(m_charStatus.m_armourType == E_MOB_ARMOUR_TYPE.DIAMOND)
		{
			return false;
		}
		
		// A held character accepts only flying knockback, which is the status that throws it free;
		// everything else is refused.
		if(m_nowCharMotionState == E_CHAR_MOTION_STATE.HOLD && info.m_healthState != E_CC_TOKEN_TYPE.FLYING_KNOCKBACK)
		{
			return false;
		}

		return true;
	}

	/// <summary>
	/// Adds the entry and applies its effect immediately. A refused entry is not added and false is
	/// returned, so callers can tell whether the status landed.
	/// </summary>
	public bool AddHealthState(HealthStateInfo info)
	{
		if(AddHealthStateCheck(info) == false)
		{
			return false;
		}
		
		
		//같은 상태있으면 꺼줘라.
		HealthStateInfo findInfo = GetHealthState(info.m_healthState);
		if(findInfo != null)
		{
			// The older entry of the same type is only flagged, so the new entry replaces it in
			// lookups at once and the old one is removed by the next ProcHealthState.
			findInfo.m_bDestory = true;
		}

		// The new entry is in the list before the DelHealthState calls below, so any
		// DelHealthState for its own type would flag it too.
		m_listHealthStateInfo.Add(info);
		switch(info.m_healthState)
		{
		case E_CC_TOKEN_TYPE.STUN:
		{

				// Stun clears every movement status (knockback, airborne, drag, flying knockback
				// and down), so only one body state drives the motion.
				SetMotionState(E_CHAR_MOTION_STATE.STUN);
				DelHealthState(E_CC_TOKEN_TYPE.KNOCKBACK);
				DelHealthState(E_CC_TOKEN_TYPE.AIRBORNE);
				DelHealthState(E_CC_TOKEN_TYPE.DRAG);
				DelHealthState(E_CC_TOKEN_TYPE.FLYING_KNOCKBACK);
				DelHealthState(E_CC_TOKEN_TYPE.DOWN);

			}
			break;
			
		case E_CC_TOKEN_TYPE.CURSE:
			break;
		case E_CC_TOKEN_TYPE.SLOW_DEBUF:
			break;
		case E_CC_TOKEN_TYPE.SLOW_BUFF:
			break;
		case E_CC_TOKEN_TYPE.DAMAGE_UP_DEBUF:
			break;
		case E_CC_TOKEN_TYPE.BLEED:
			break;
		case E_CC_TOKEN_TYPE.POISON:
			break;
		case E_CC_TOKEN_TYPE.KNOCKBACK:
			{
				// A knockback landing on a downed character is recorded, but it does not change
				// the motion or clear other statuses.
				if(CheckHealthState(E_CC_TOKEN_TYPE.DOWN) == false)
				{
					SetMotionState(E_CHAR_MOTION_STATE.KNOCKBACK);
					DelHealthState(E_CC_TOKEN_TYPE.STUN);
					DelHealthState(E_CC_TOKEN_TYPE.AIRBORNE);
					DelHealthState(E_CC_TOKEN_TYPE.DRAG);
					DelHealthState(E_CC_TOKEN_TYPE.FLYING_KNOCKBACK);
					DelHealthState(E_CC_TOKEN_TYPE.DOWN);
				}
			}
			break;

		case E_CC_TOKEN_TYPE.AIRBORNE:
			{

				SetMotionState(E_CHAR_MOTION_STATE.AIRBORNE, true, false);
				
				// The animation object's local position is the arc start. The end is the origin,
				// and the midpoint is the start raised by m_fAirboneHight; for example, a start at
				// y 0.5 with height 3 gives a midpoint at y 3.5.
				info.m_posAirboneStartX = m_aniMotionCtrl.m_animation.gameObject.transform.localPosition.x;
				info.m_posAirboneStartY = m_aniMotionCtrl.m_animation.gameObject.transform.localPosition.y;
				info.m_posAirboneStartZ = m_aniMotionCtrl.m_animation.gameObject.transform.localPosition.z;
				
				info.m_posAirboneEndX = 0;
				info.m_posAirboneEndY = 0;
				info.m_posAirboneEndZ = 0;
				
				info.m_posAirboneMiddleX = info.m_posAirboneStartX;
				info.m_posAirboneMiddleY = info.m_posAirboneStartY;
				info.m_posAirboneMiddleZ = info.m_posAirboneStartZ;
				info.m_posAirboneMiddleY += info.m_fAirboneHight;
				
				info.m_fAirboneStayStep = 0.3333f;
				
				//모든 이상 상태메세지 꺼야함.
				DelHealthState(E_CC_TOKEN_TYPE.STUN);
				DelHealthState(E_CC_TOKEN_TYPE.KNOCKBACK);
				DelHealthState(E_CC_TOKEN_TYPE.DRAG);
				DelHealthState(E_CC_TOKEN_TYPE.FLYING_KNOCKBACK);
				DelHealthState(E_CC_TOKEN_TYPE.DOWN);
			}
			break;

		case E_CC_TOKEN_TYPE.DRAG:
			{

				SetMotionState(E_CHAR_MOTION_STATE.DRAG);
				DelHealthState(E_CC_TOKEN_TYPE.STUN);
				DelHealthState(E_CC_TOKEN_TYPE.KNOCKBACK);
				DelHealthState(E_CC_TOKEN_TYPE.AIRBORNE);
				DelHealthState(E_CC_TOKEN_TYPE.FLYING_KNOCKBACK);
				DelHealthState(E_CC_TOKEN_TYPE.DOWN);

			}
			break;
		case E_CC_TOKEN_TYPE.FLYING_KNOCKBACK:
			{

				SetMotionState(E_CHAR_MOTION_STATE.FLYING_KNOCKBACK);
				DelHealthState(E_CC_TOKEN_TYPE.HOLD);
				DelHealthState(E_CC_TOKEN_TYPE.STUN);
				DelHealthState(E_CC_TOKEN_TYPE.KNOCKBACK);
				DelHealthState(E_CC_TOKEN_TYPE.AIRBORNE);
				DelHealthState(E_CC_TOKEN_TYPE.DRAG);
				DelHealthState(E_CC_TOKEN_TYPE.DOWN);
			}
			break;

		case E_CC_TOKEN_TYPE.DOWN:
			{

				//공중일때.
				if(m_nowCharMotionState == E_CHAR_MOTION_STATE.AIRBORNE)
				{
					// Because the new DOWN entry is already listed, DelHealthState(DOWN) here
					// flags it as well, so a character hit while airborne plays FALL_DOWN and the
					// DOWN entry is removed on the next ProcHealthState.
					SetMotionState(E_CHAR_MOTION_STATE.FALL_DOWN);
					DelHealthState(E_CC_TOKEN_TYPE.STUN);
					DelHealthState(E_CC_TOKEN_TYPE.KNOCKBACK);
					DelHealthState(E_CC_TOKEN_TYPE.AIRBORNE);
					DelHealthState(E_CC_TOKEN_TYPE.DRAG);
					DelHealthState(E_CC_TOKEN_TYPE.FLYING_KNOCKBACK);
					DelHealthState(E_CC_TOKEN_TYPE.DOWN);
				}
				else
				{
					// On the ground, DOWN is not passed to DelHealthState, so the new entry stays
					// live for its lifetime.
					SetMotionState(E_CHAR_MOTION_STATE.DOWN);
					DelHealthState(E_CC_TOKEN_TYPE.STUN);
					DelHealthState(E_CC_TOKEN_TYPE.KNOCKBACK);
					DelHealthState(E_CC_TOKEN_TYPE.AIRBORNE);
					DelHealthState(E_CC_TOKEN_TYPE.DRAG);
					DelHealthState(E_CC_TOKEN_TYPE.FLYING_KNOCKBACK);
				}
			}
			break;

		case E_CC_TOKEN_TYPE.BOUNCE_WALL:
			{
				
				// Wall bounce reuses the airborne arc set-up, with the same start, midpoint and
				// 0.3333 stay step.
				SetMotionState(E_CHAR_MOTION_STATE.BOUNCE_WALL, true, false);
				
				info.m_posAirboneStartX = m_aniMotionCtrl.m_animation.gameObject.transform.localPosition.x;
				info.m_posAirboneStartY = m_aniMotionCtrl.m_animation.gameObject.transform.localPosition.y;
				info.m_posAirboneStartZ = m_aniMotionCtrl.m_animation.gameObject.transform.localPosition.z;
				
				info.m_posAirboneEndX = 0;
				info.m_posAirboneEndY = 0;
				info.m_posAirboneEndZ = 0;
				
				info.m_posAirboneMiddleX = info.m_posAirboneStartX;
				info.m_posAirboneMiddleY = info.m_posAirboneStartY;
				info.m_posAirboneMiddleZ = info.m_posAirboneStartZ;
				info.m_posAirboneMiddleY += info.m_fAirboneHight;
				
				info.m_fAirboneStayStep = 0.3333f;
				
				//모든 이상 상태메세지 꺼야함.
				DelHealthState(E_CC_TOKEN_TYPE.STUN);
				DelHealthState(E_CC_TOKEN_TYPE.KNOCKBACK);
				DelHealthState(E_CC_TOKEN_TYPE.DRAG);
				DelHealthState(E_CC_TOKEN_TYPE.FLYING_KNOCKBACK);
				DelHealthState(E_CC_TOKEN_TYPE.DOWN);
			}
			break;

		case E_CC_TOKEN_TYPE.HOLD:
			{

				// Other statuses are cleared before the HOLD motion starts. The animation object
				// is then snapped to its local origin so the character sits exactly on the hold
				// bone.
				DelHealthState(E_CC_TOKEN_TYPE.KNOCKBACK);
				DelHealthState(E_CC_TOKEN_TYPE.STUN);
				DelHealthState(E_CC_TOKEN_TYPE.AIRBORNE);
				DelHealthState(E_CC_TOKEN_TYPE.DRAG);
				DelHealthState(E_CC_TOKEN_TYPE.FLYING_KNOCKBACK);
				DelHealthState(E_CC_TOKEN_TYPE.DOWN);

				SetMotionState(E_CHAR_MOTION_STATE.HOLD, true, false);
				m_aniMotionCtrl.m_animation.gameObject.transform.localPosition = Vector3.zero;
			}
			break;

		}

		return true;
	}

	//리얼타임으로 스킬하나를 입력받아서.
	public HealthStateInfo MakeHealthStateForRealTime(CharStatusSkillInfo skillInfo, DamageInfo damageInfo,   Character charOnwer, int nAtkIndex, float fReleaseTimeForHold)
	{
		//스킬에서 버프 찾아서.
		int nBuffTid = skillInfo.m_dtSkillInfos[skillInfo.m_nNowStep].GetnBuffTids(nAtkIndex);
		DTBuffInfo dtBuffData = GameDataManager.GetClass().GetDTBuffInfo(nBuffTid);
		if(dtBuffData != null)
		{
			for(int j = 0; j < dtBuffData.m_abilityTypes.Length; j++)
			{
				// NONE slots in the ability list are skipped; each other slot becomes its own
				// AbilityStateInfo with that slot's duration and value.
				if(	dtBuffData.m_abilityTypes[j] == E_BUFF_BASIC_ABILITY.NONE)
				{
					continue;
				}
				
				AbilityStateInfo buffAbilityInfo = new AbilityStateInfo();
				buffAbilityInfo.m_abilitType = dtBuffData.m_abilityTypes[j];
				buffAbilityInfo.m_fLifeTime = dtBuffData.GetAbilityDuration(j);
				buffAbilityInfo.m_fApplyValue = dtBuffData.GetAbilityValue(j);
				
				AddAbilityStateInfo(buffAbilityInfo);
			}
			
			HealthStateInfo healthStateInfoForReturn = new HealthStateInfo();
			healthStateInfoForReturn.m_healthState = dtBuffData.m_ccTokenType;
			healthStateInfoForReturn.m_nSkillSlot = skillInfo.m_nIngameUseBtnSlotIndex;
			healthStateInfoForReturn.m_bBoss = m_bBoss;
			
			
			switch(dtBuffData.m_ccTokenType)
			{
			case E_CC_TOKEN_TYPE.NONE:
				break;

			case E_CC_TOKEN_TYPE.STUN:
				healthStateInfoForReturn.m_fLifeTime = dtBuffData.fCcTokenDuration;
				break;
				
			case E_CC_TOKEN_TYPE.CURSE:
				healthStateInfoForReturn.m_fLifeTime = dtBuffData.fCcTokenDuration;
				break;
			case E_CC_TOKEN_TYPE.SLOW_DEBUF:
				healthStateInfoForReturn.m_fLifeTime = dtBuffData.fCcTokenDuration;
				break;
			case E_CC_TOKEN_TYPE.SLOW_BUFF:
				healthStateInfoForReturn.m_fLifeTime = dtBuffData.fCcTokenDuration;
				healthStateInfoForReturn.m_nApplyValue = dtBuffData.nCcTokenValue;
				break;
			case E_CC_TOKEN_TYPE.DAMAGE_UP_DEBUF:
				healthStateInfoForReturn.m_fLifeTime = dtBuffData.fCcTokenDuration;
				break;
			case E_CC_TOKEN_TYPE.BLEED:
				healthStateInfoForReturn.m_fLifeTime = dtBuffData.fCcTokenDuration;
				healthStateInfoForReturn.m_nApplyValue = dtBuffData.nCcTokenValue;
				healthStateInfoForReturn.m_fTickTime = dtBuffData.nCcTokenBuffTick;
				break;
			case E_CC_TOKEN_TYPE.POISON:
				healthStateInfoForReturn.m_fLifeTime = dtBuffData.fCcTokenDuration;
				healthStateInfoForReturn.m_nApplyValue = dtBuffData.nCcTokenValue;
				healthStateInfoForReturn.m_fTickTime = dtBuffData.nCcTokenBuffTick;
				break;
				
				
				
				//공중에서 날아감.
			case E_CC_TOKEN_TYPE.KNOCKBACK:
				healthStateInfoForReturn.m_fLifeTime = dtBuffData.fCcTokenDuration;
				healthStateInfoForReturn.m_fKnockBackLenght = dtBuffData.fCcTokenValue1;
				
				{
					// The push direction points from the attacker to this character, flattened
					// onto the ground plane. The speed spreads the distance over the lifetime; for
					// example, length 4 over 0.5 seconds gives speed 8.
					Vector3 pos = (m_transform.position - charOnwer.m_transform.position);
					pos.y = 0f;
					pos.Normalize();
					healthStateInfoForReturn.m_KnockBackDirectionX = pos.x;
					healthStateInfoForReturn.m_KnockBackDirectionY = pos.y;
					healthStateInfoForReturn.m_KnockBackDirectionZ = pos.z;
					
					healthStateInfoForReturn.m_fSpeed = healthStateInfoForReturn.m_fKnockBackLenght / healthStateInfoForReturn.m_fLifeTime;
				}
				
				break;
				//공중에서 뜸
			case E_CC_TOKEN_TYPE.AIRBORNE:
				// A lifetime of 999 keeps the entry from expiring by time; the rise uses the table
				// duration as the midpoint play time, and the speed is computed from that duration
				// rather than from m_fLifeTime.
				healthStateInfoForReturn.m_fLifeTime = 999;	//걍 딜레이 없이 넣자.
				healthStateInfoForReturn.m_fAirboneMiddleStepPlayTime = dtBuffData.fCcTokenDuration;
				healthStateInfoForReturn.m_fKnockBackLenght = dtBuffData.fCcTokenValue1;
				healthStateInfoForReturn.m_fAirboneHight = dtBuffData.fCcTokenValue2;
				
				{
					Vector3 pos = (m_transform.position - charOnwer.m_transform.position);
					pos.y = 0f;
					pos.Normalize();
					healthStateInfoForReturn.m_KnockBackDirectionX = pos.x;
					healthStateInfoForReturn.m_KnockBackDirectionY = pos.y;
					healthStateInfoForReturn.m_KnockBackDirectionZ = pos.z;
					
					healthStateInfoForReturn.m_fSpeed = healthStateInfoForReturn.m_fKnockBackLenght / dtBuffData.fCcTokenDuration;
				}
				
				break;
				
				//당김
			case E_CC_TOKEN_TYPE.DRAG:
				healthStateInfoForReturn.m_fLifeTime = dtBuffData.fCcTokenDuration;
				healthStateInfoForReturn.m_fDragLenght = dtBuffData.fCcTokenValue1;
				
				{
					// Drag reverses the vector so the direction points from this character toward
					// the attacker, pulling it in.
					Vector3 pos = ( charOnwer.m_transform.position - m_transform.position);
					pos.y = 0f;
					pos.Normalize();
					healthStateInfoForReturn.m_dragDirectionX = pos.x;
					healthStateInfoForReturn.m_dragDirectionY = pos.y;
					healthStateInfoForReturn.m_dragDirectionZ = pos.z;
					healthStateInfoForReturn.m_fSpeed = healthStateInfoForReturn.m_fDragLenght / healthStateInfoForReturn.m_fLifeTime;
				}
				
				break;
				
				
			case E_CC_TOKEN_TYPE.FLYING_KNOCKBACK:
				healthStateInfoForReturn.m_fLifeTime = dtBuffData.fCcTokenDuration;
				// The open field shortens the throw to 40% but later multiplies the speed by 2.2;
				// for example, value 10 over 1 second becomes length 4 and speed 8.8.
				if(MainGameManager.GetClass().m_nowSceneType == E_SCENE_TYPE.OPEN_FIELD)
				{
					healthStateInfoForReturn.m_fKnockBackLenght = dtBuffData.fCcTokenValue1 * 0.4f;
				}
				else
				{
					healthStateInfoForReturn.m_fKnockBackLenght = dtBuffData.fCcTokenValue1;
				}

				{
					Vector3 pos = (m_transform.position - charOnwer.m_transform.position);
					// A held character is parented to the holder, so its own forward replaces the
					// attacker-to-target vector, which would be near zero.
					if(m_nowCharMotionState == E_CHAR_MOTION_STATE.HOLD)
					{
						pos = m_transform.forward;
					}

					pos.y = 0f;
					pos.Normalize();
					healthStateInfoForReturn.m_KnockBackDirectionX = pos.x;
					healthStateInfoForReturn.m_KnockBackDirectionY = pos.y;
					healthStateInfoForReturn.m_KnockBackDirectionZ = pos.z;
					
					healthStateInfoForReturn.m_fSpeed = healthStateInfoForReturn.m_fKnockBackLenght / healthStateInfoForReturn.m_fLifeTime;

					if(MainGameManager.GetClass().m_nowSceneType == E_SCENE_TYPE.OPEN_FIELD)
					{
						healthStateInfoForReturn.m_fSpeed *= 2.2f;
					}

					healthStateInfoForReturn.m_damageInfo = damageInfo;
					if(this == charOnwer.m_charHoldSkillTarget)
					{
						m_charHoldSkillTarget = null;
					}
					
					// The character controller's radius, height and center are restored to the
					// stored base values so the thrown body collides with its normal shape.
					if(m_characterConteroller.radius != m_fCharBaseRadius)
					{
						m_characterConteroller.radius =  m_fCharBaseRadius;
					}
					if(m_characterConteroller.height != m_fCharBaseHight)
					{
						m_characterConteroller.height =  m_fCharBaseHight;
					}
					if(m_characterConteroller.center != m_charBaseCenter)
					{
						m_characterConteroller.center =  m_charBaseCenter;
					}
				}
				break;
				
				
			case E_CC_TOKEN_TYPE.DOWN:
				healthStateInfoForReturn.m_fLifeTime = dtBuffData.fCcTokenDuration;
				break;
				
				
			case E_CC_TOKEN_TYPE.HOLD:
				// A lifetime of -1 marks a hold that ends through ReleaseHold rather than by time;
				// the parent is the holder's hold link bone.
				healthStateInfoForReturn.m_fLifeTime = -1;
				healthStateInfoForReturn.m_holdParent = charOnwer.m_boneLinks.m_holdLinkPos;
				
				
				//잡히기 전에, 잡히기체크 한번해보자.
				if(this.AddHealthStateCheck(healthStateInfoForReturn) == false)
				{
					//잡힘을 시전하지말자.
					charOnwer.m_charHoldSkillTarget = null;
					charOnwer.CancelNowSkillGoNext();
				}
				break;
			}

			if(BattleSceneManager.GetClass() != null &&
			   BattleSceneManager.GetClass().m_battleModeType == E_BATTLE_MODE_TYPE.REAL_TIME_PVP)
			{

				string strTargetUid = RealTimeBattleManager.GetClass().GetBattleUserUid(this);

				if(dtBuffData.m_ccTokenType == E_CC_TOKEN_TYPE.HOLD)
				{
					// In real-time PVP, ReleaseHold is scheduled after fReleaseTimeForHold seconds
					// by method name, but only when the skill step has a last buff index of zero
					// or more.
					int nEndAtkIndex = skillInfo.m_dtSkillInfos[skillInfo.m_nNowStep].GetLastBuffIndex();
					if(nEndAtkIndex >= 0)
					{
						Invoke("ReleaseHold", fReleaseTimeForHold);
					}
				}
			}
			
			return healthStateInfoForReturn;
		}
		
		return null;
	}

	/// <summary>
	/// Flags every entry of the type, live or already flagged; nothing leaves the list here, so
	/// STUN effect cleanup and the HOLD release happen later in ProcHealthState.
	/// </summary>
	public void DelHealthState(E_CC_TOKEN_TYPE state)
	{
		
		for(int i = 0; i < m_listHealthStateInfo.Count; i++)
		{
			HealthStateInfo healthStateInfo = m_listHealthStateInfo[i];
			if(healthStateInfo.m_healthState == state)
			{
				healthStateInfo.m_bDestory = true;
			}
		}

		return;
	}
	
	/// <summary>
	/// Flags every entry, so all cleanup runs on the next ProcHealthState.
	/// </summary>
	public void AllDelHealthState()
	{
		for(int i = 0; i < m_listHealthStateInfo.Count; i++)
		{
			m_listHealthStateInfo[i].m_bDestory = true;
		}
		
		return;
	}
	
	/// <summary>
	/// Requires a live HOLD entry: GetHealthState returns null without one, and reading
	/// m_holdParent would then throw.
	/// </summary>
	void StartHold()
	{
		if(m_dynamicBone != null)
		{
			m_dynamicBone.enabled = true;
		}
		
		HealthStateInfo healthInfo = GetHealthState(E_CC_TOKEN_TYPE.HOLD);
		
		// The character is attached to the hold bone with a zero local offset and rotation, so it
		// follows the holder's animation exactly.
		m_transform.parent = healthInfo.m_holdParent;
		m_transform.localPosition = Vector3.zero;
		m_transform.localRotation = Quaternion.identity;
		
		//잡혔을때 정지.
		m_aniMotionCtrl.PauseAnimation();
		
		if(BattleSceneManager.GetClass() != null &&
		   BattleSceneManager.GetClass().m_battleModeType == E_BATTLE_MODE_TYPE.REAL_TIME_PVP)
		{
			// Only the locally controlled character sends the holder's battle uid, so that other
			// clients can parent it the same way.
			if(m_charType == E_CHAR_TYPE.REAL_TIME)
			{

				Character charTarget = healthInfo.m_holdParent.GetComponentInParent<Character>();

				string strUid = RealTimeBattleManager.GetClass().GetBattleUserUid(charTarget);
				RealTimeBattleManager.GetClass().SendMyDataSetParent(strUid);
			}

			if(BattleSceneManager.GetClass() != null)
			{
				BattleSceneManager.GetClass().m_cam.m_bSetTargetAngleForRaidMode =false;
			}
		}
	}
	/// <summary>
	/// Attaches to an explicit transform without a HOLD entry and sends nothing over the network,
	/// but still pauses the animation and turns off the raid camera angle.
	/// </summary>
	public void StartHold(Transform transParent)
	{
		if(m_dynamicBone != null)
		{
			m_dynamicBone.enabled = true;
		}
		
		m_transform.parent = transParent;
		m_transform.localPosition = Vector3.zero;
		m_transform.localRotation = Quaternion.identity;
		
		//잡혔을때 정지.
		m_aniMotionCtrl.PauseAnimation();
	
		if(BattleSceneManager.GetClass() != null)
		{
			BattleSceneManager.GetClass().m_cam.m_bSetTargetAngleForRaidMode = false;
		}
	}
	
	public void ReleaseHold()
	{
		// Without a parent there is no hold to release, so repeated calls do nothing.
		if(m_transform.parent == null)
		{
			return;
		}
		
		if(m_dynamicBone != null)
		{
			m_dynamicBone.enabled = false;
		}
		
		Vector3 posParent = Vector3.zero;
				
		Character charParent = null;
		
		if(m_transform.parent != null)
		{
			// The holder is found by searching up from the hold bone, and its world position is
			// remembered before detaching.
			charParent = m_transform.parent.gameObject.GetComponentInParent<Character>();
			if(charParent != null)
			{
				posParent = charParent.m_transform.position;
			}
		}
		
		// Setting parent to null keeps the current world position; after that only the yaw is
		// kept, so the released character stands upright.
		m_transform.parent = null;
		
		Vector3 eulerAngles = m_transform.localEulerAngles;
		eulerAngles.x = 0;
		eulerAngles.z = 0;
		m_transform.localEulerAngles = eulerAngles;
		
		// The character is moved 2 units above the holder only when a holder was found and none of
		// its coordinates is exactly zero; for example, a holder at (5, 0, 3) leaves the character
		// where detaching put it.
		if(charParent != null && posParent.x != 0 && posParent.y != 0 && posParent.z != 0)
		{
			posParent.y += 2f;
			m_transform.position = posParent;
		}
		
		//끝나면.
		m_charHoldSkillTarget = null;

		if(BattleSceneManager.GetClass() != null &&
		   BattleSceneManager.GetClass().m_battleModeType == E_BATTLE_MODE_TYPE.REAL_TIME_PVP)
		{
			// In real-time PVP, only a character driven by another client has its paused animation
			// restarted here; the local character's branch is empty.
			if(m_charType == E_CHAR_TYPE.REAL_TIME)
			{
			}
			else if(m_charType == E_CHAR_TYPE.REAL_TIME_OTHER_NET)
			{
				m_aniMotionCtrl.ReStartAnimation();
			}
		}

		// Scale is reset to 1 because the character may have inherited a different scale while it
		// was parented to the bone.
		m_transform.localScale = new Vector3(1f, 1f, 1f);

		if(BattleSceneManager.GetClass() != null)
		{
			BattleSceneManager.GetClass().m_cam.m_bSetTargetAngleForRaidMode = true;
		}
	}
	
	public void Kill()
	{
		// A character at 0 HP or below is left alone, so the die motion is not restarted.
		if(m_charStatus.m_lNowHp <= 0)
		{
			return;
		}

		m_charStatus.m_lNowHp = 0;
		SetMotionState(E_CHAR_MOTION_STATE.DIE);
	}
}
