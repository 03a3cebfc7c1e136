/*
 * Per-frame movement code for a character: crowd-control reactions (knock-back, flying knock-back,
 * airborne, drag, wall bounce, down, fall down), the death fade, ordinary movement, and a gravity
 * step. Each reaction handler fetches its HealthStateInfo by token type and moves
 * m_nowMotionStateInfo forward. Step 1 usually waits for the state to clear. Step 2 waits for the
 * motion to finish, then returns to IDEL, or hands over to ProcDie where HP is zero or below.
 * Displacement goes through CharMove, which picks the CharacterController or the NavMeshAgent by
 * scene, battle mode and character type. Whether m_navMesh is null also steers ProcMove and
 * setGravity.
 */
using UnityEngine;

// 캐릭터는 타입으로 유저인지 봇인지 몬스터인지 판단해서 로직을 수행한다.
//Charater기준 좌표계  ,          z+
//                              x-   x+
//                                z-

public partial class Character : MonoBehaviour
{
	#region Skill_rhythm_00빠른타격
	/// <summary>
	/// Called each frame during knock-back. While the KNOCK_BACK state lasts, it pushes the
	/// character along the stored direction at a speed that follows the state's m_fStep progress.
	/// </summary>
	public void ProcKnockBack()//KNOCKBACK속도감소(중간 강약 중간) 이동불가(이동속도가 0으로 바뀜), 있을 수 있는것, 평타, 바닥세우기, 넉백용 공격
	{

		//기존 motionStateInfo부터 처리.
		if (m_nowMotionStateInfo.m_nNowStep == 1)
		{
			// Step 1 lasts only as long as the KNOCK_BACK token exists. Once the token is gone,
			// step 2 lets the recovery motion play out before going back to IDEL.
			if (CheckHealthState(the_nine_define.E_CC_TOKEN_TYPE.KNOCK_BACK) == false)//KNOCKBACK이 풀림.
			{
				m_nowMotionStateInfo.GoNextStep();
			}
		}
		else if (m_nowMotionStateInfo.m_nNowStep == 2)
		{
			if (m_nowMotionStateInfo.m_bPlayMotion == false)
			{
				SetMotionState(E_CHAR_MOTION_STATE.IDEL, true);
			}
		}

		//Knock_back상황에 대한 처리
		if (CheckHealthState(the_nine_define.E_CC_TOKEN_TYPE.KNOCK_BACK) == true)
		{

			HealthStateInfo pHealthStateInfo = GetHealthState(the_nine_define.E_CC_TOKEN_TYPE.KNOCK_BACK);

			float fModSpeedNormalized = 0;

			// Above progress 0.6, this becomes (step - 0.6) / 0.4. It rises linearly from 0 at 0.6
			// to 1 at 1.0, so 0.8 gives 0.5.
			if (pHealthStateInfo.m_fStep >= 0.6f)
			{
				fModSpeedNormalized = 1.0f - pHealthStateInfo.m_fStep;
				fModSpeedNormalized = 0.4f - fModSpeedNormalized;
				fModSpeedNormalized = fModSpeedNormalized / 0.4f;
				if (fModSpeedNormalized >= 1)
					fModSpeedNormalized = 1;
			}


			float fModSpeed = 1;

			// Below 0.6 the factor above is 0, so the product in the speed formula is 0 whatever
			// this value is.
			if (pHealthStateInfo.m_fStep < 0.6f)
			{
				fModSpeed = pHealthStateInfo.m_fStep / 0.6f;
				if (fModSpeed >= 1)
					fModSpeed = 1;
			}

			// Full m_fSpeed up to progress 0.6, then linearly down to zero at 1.0. With m_fSpeed
			// 10 and progress 0.8, this gives 10 - 10 * 0.5 * 1 = 5 units per second.
			float fKnockBackSpeed = (pHealthStateInfo.m_fSpeed - (pHealthStateInfo.m_fSpeed * fModSpeedNormalized * fModSpeed));

			Vector3 vecDir = new Vector3(pHealthStateInfo.m_KnockBackDirectionX, pHealthStateInfo.m_KnockBackDirectionY, pHealthStateInfo.m_KnockBackDirectionZ);
			// The direction vector is not normalised here, so its stored length scales the push.
			Vector3 moveVec = vecDir * (fKnockBackSpeed) * Time.deltaTime;

			CharMove(moveVec);
		}
	}
	#endregion
	#region skill_type_rhythm_every_AirBorn_000연타

	/// <summary>
	/// Called each frame while the character is thrown up. The horizontal push comes from the
	/// stored direction, and the height follows a three-point Bezier arc applied only to the
	/// animation object's local y.
	/// </summary>
	public void ProcAirborne() // 이벤트때매 강제로 공중으로 뜨는 상태일 때 연산
	{
		if(m_nowMotionStateInfo != null)
        {
			// A dead character at motion step 3 or later has its visual offsets snapped back to
			// the root before ProcDie runs. This keeps the death effect from playing in mid-air.
			if(m_charStatus != null && m_charStatus.m_lNowHp <= 0 && m_nowMotionStateInfo.m_nNowStep >= 3)
            {
				m_aniMotionCtrl.m_animation.gameObject.transform.localPosition = Vector3.zero;

				if(m_boneLinks != null && m_boneLinks.m_BipRoot != null)
				{
					m_boneLinks.transform.localPosition = Vector3.zero;
				}

				ProcDie();

				// ProcDie can lead to EndDie, which may clear the current motion state, so it is
				// checked again before use.
				if(m_nowMotionStateInfo == null)
                {
					return;
                }
			}

			// When the airborne motion has finished, the BOUNCE_UP token is removed here rather
			// than left to expire.
			if (m_nowMotionStateInfo.m_bPlayMotion == false)
			{
				SetMotionState(E_CHAR_MOTION_STATE.IDEL, true);
				DelHealthState(the_nine_define.E_CC_TOKEN_TYPE.BOUNCE_UP);
				return;
			}
		}

		HealthStateInfo pHealthStateInfo = GetHealthState(the_nine_define.E_CC_TOKEN_TYPE.BOUNCE_UP);

		if (pHealthStateInfo != null)
		{
			//KnockBack 수식은 일단 pdf상황에 맞춰 대충따왔고, 근원에 아래로 각도를 정한 다음 속도로 들어서 날림

			if (m_nowMotionStateInfo.m_fNowTotalPlayRateForCustom < 1.0f)
			{

				Vector3 vecDir = new Vector3(pHealthStateInfo.m_KnockBackDirectionX, pHealthStateInfo.m_KnockBackDirectionY, pHealthStateInfo.m_KnockBackDirectionZ);
				Vector3 moveVec = vecDir * (pHealthStateInfo.m_fSpeed * Time.deltaTime);

				// This goes straight to the CharacterController, skipping CharMove's HOLD, scene
				// and navmesh handling.
				CharMoveForecCharCtrl(moveVec);
			}

			// The time multiplier is 1 + |0.5 - progress|. It is 1.5 at the start and end and 1.0
			// at the midpoint, so the arc moves slowest around the apex.
			pHealthStateInfo.m_fNowAirboneMiddleStepPlayTime += Time.deltaTime * (1.0f + Mathf.Abs((0.5f - pHealthStateInfo.m_fAirboneStayStep)));

			// Progress is elapsed time over the configured middle-step time, clamped to 1. For
			// example, 0.3 s out of 0.6 s gives 0.5.
			pHealthStateInfo.m_fAirboneStayStep = (pHealthStateInfo.m_fNowAirboneMiddleStepPlayTime / pHealthStateInfo.m_fAirboneMiddleStepPlayTime);

			if (pHealthStateInfo.m_fAirboneStayStep >= 1)
			{
				pHealthStateInfo.m_fAirboneStayStep = 1;
			}

			//줄기 보간법: : Bezier Curve

			Vector3 posAirboneStart = new Vector3(pHealthStateInfo.m_posAirboneStartX, pHealthStateInfo.m_posAirboneStartY, pHealthStateInfo.m_posAirboneStartZ);
			Vector3 posAirboneMiddle = new Vector3(pHealthStateInfo.m_posAirboneMiddleX, pHealthStateInfo.m_posAirboneMiddleY, pHealthStateInfo.m_posAirboneMiddleZ);
			Vector3 posAirboneEnd = new Vector3(pHealthStateInfo.m_posAirboneEndX, pHealthStateInfo.m_posAirboneEndY, pHealthStateInfo.m_posAirboneEndZ);

			// Only the y of the curve point is used. x and z of the visual offset keep their
			// current values, because the horizontal motion comes from the controller move above.
			Vector3 posAirBone = UtilityEx.GetVector3Bezier3Curve(posAirboneStart, posAirboneMiddle, posAirboneEnd, (pHealthStateInfo.m_fAirboneStayStep));

			Vector3 vPosBone = m_aniMotionCtrl.m_animation.gameObject.transform.localPosition;
			vPosBone.y = posAirBone.y;


			m_aniMotionCtrl.m_animation.gameObject.transform.localPosition = vPosBone;

			// Step 1 advances only when the arc has reached its end point.
			if (m_nowMotionStateInfo.m_nNowStep == 1)
			{
				if (pHealthStateInfo.m_fAirboneStayStep >= 1)
				{
					m_nowMotionStateInfo.GoNextStep();
				}
			}
       }
        else
        {
			// Without a BOUNCE_UP state there is nothing to animate, so the character falls back
			// to idle.
			SetMotionState(E_CHAR_MOTION_STATE.IDEL, true);
		}
	}
	#endregion

	#region Skill_rhythm_000스턴
	/// <summary>
	/// Called each frame while a DRAG token exists. It uses the same step scheme as knock-back, but
	/// moves at a constant m_fSpeed along the drag direction.
	/// </summary>
	public void ProcDrag() //인력(당기기) 강.약.약 간,  //클 인이나. 넘에 뽑기!, 필요한 스교도... , PUll상태에서 DamageBySwitch, AddBahavior.
	{
		if (m_nowMotionStateInfo != null)
		{
			if (m_nowMotionStateInfo.m_nNowStep == 1)
			{
				if (CheckHealthState(the_nine_define.E_CC_TOKEN_TYPE.DRAG) == false)//인력이 풀림.
				{
					m_nowMotionStateInfo.GoNextStep();
				}
			}
			else if (m_nowMotionStateInfo.m_nNowStep == 2)
			{
				if (m_nowMotionStateInfo.m_bPlayMotion == false)
				{
					SetMotionState(E_CHAR_MOTION_STATE.IDEL, true);
				}
			}
		}

		if (CheckHealthState(the_nine_define.E_CC_TOKEN_TYPE.DRAG) == true)
		{
			HealthStateInfo pHealthStateInfo = GetHealthState(the_nine_define.E_CC_TOKEN_TYPE.DRAG);

			Vector3 vecDir = new Vector3(pHealthStateInfo.m_dragDirectionX, pHealthStateInfo.m_dragDirectionY, pHealthStateInfo.m_dragDirectionZ);
			// The distance per frame is m_fSpeed * deltaTime, with no easing, so the pull keeps a
			// uniform speed until the token clears.
			Vector3 moveVec = vecDir * (pHealthStateInfo.m_fSpeed * Time.deltaTime);

			CharMove(moveVec);
		}
	}
	#endregion

	#region Skill_rhythm_0001주먹 팔날리기

	// 팔 날리기와 같은 경공 계열의 경우 HP에 여유가 있을 경우 Die로 넘어가지 않고 Idle로 넘어가는 예외처리 필요
	public void ProcFlyingKnockBack() //날아가는ㄱ ㅓㄴ 아니고넉백.
	{
		// Same step handling as ProcKnockBack, except that at the end of step 2 a character with
		// HP zero or below goes to ProcDie instead of IDEL.
		if (m_nowMotionStateInfo.m_nNowStep == 1)
		{
			if (CheckHealthState(the_nine_define.E_CC_TOKEN_TYPE.FLYING_KNOCK_BACK) == false)//KNOCKBACK이 풀림.
			{
				m_nowMotionStateInfo.GoNextStep();
			}
		}
		else if (m_nowMotionStateInfo.m_nNowStep == 2)
		{
			if (m_nowMotionStateInfo.m_bPlayMotion == false)
			{
				if (m_charStatus.m_lNowHp <= 0)
				{
					ProcDie();
					return;
				}
				else
				{
					SetMotionState(E_CHAR_MOTION_STATE.IDEL, true);
				}
			}
		}

		//Knock_back상황에 대한 처리
		if (CheckHealthState(the_nine_define.E_CC_TOKEN_TYPE.FLYING_KNOCK_BACK) == true)
		{

			HealthStateInfo pHealthStateInfo = GetHealthState(the_nine_define.E_CC_TOKEN_TYPE.FLYING_KNOCK_BACK);

			float fModSpeedNormalized = 0;

			// The divisor here is 0.6, not 0.4, giving (step - 0.4) / 0.6. At progress 0.6 the
			// speed drops from full to two thirds, and at 0.7 it is half. It reaches zero at 1.0.
			if (pHealthStateInfo.m_fStep >= 0.6f)
			{
				fModSpeedNormalized = 1.0f - pHealthStateInfo.m_fStep;
				fModSpeedNormalized = 0.6f - fModSpeedNormalized;
				fModSpeedNormalized = fModSpeedNormalized / 0.6f;
				if (fModSpeedNormalized >= 1)
					fModSpeedNormalized = 1;
			}


			float fModSpeed = 1;

			if (pHealthStateInfo.m_fStep < 0.6f)
			{
				fModSpeed = pHealthStateInfo.m_fStep / 0.6f;
				if (fModSpeed >= 1)
					fModSpeed = 1;
			}

			float fKnockBackSpeed = (pHealthStateInfo.m_fSpeed - (pHealthStateInfo.m_fSpeed * fModSpeedNormalized * fModSpeed));

			Vector3 vecDir = new Vector3(pHealthStateInfo.m_KnockBackDirectionX, pHealthStateInfo.m_KnockBackDirectionY, pHealthStateInfo.m_KnockBackDirectionZ);
			Vector3 moveVec = vecDir * (fKnockBackSpeed) * Time.deltaTime;

			CharMove(moveVec);
		}
	}
	#endregion

	#region Skill_rhythm_000평타(벽 어그로)

	/// <summary>
	/// Called each frame after bouncing off a wall. It uses the same push and Bezier height arc as
	/// ProcAirborne, keyed on the WALL_BOUNCE token.
	/// </summary>
	public void ProcBounceWall()//벽에 튕김
	{
		// The end of the motion decides the outcome. A character with HP zero or below goes to
		// ProcDie. Otherwise it returns to idle and the WALL_BOUNCE token is removed.
		if (m_nowMotionStateInfo.m_bPlayMotion == false)
		{
			if (m_charStatus.m_lNowHp <= 0)
			{
				ProcDie();
				return;
			}

			SetMotionState(E_CHAR_MOTION_STATE.IDEL, true);
			DelHealthState(the_nine_define.E_CC_TOKEN_TYPE.WALL_BOUNCE);
			return;
		}

		HealthStateInfo pHealthStateInfo = GetHealthState(the_nine_define.E_CC_TOKEN_TYPE.WALL_BOUNCE);

		// A missing token only advances the step. Later frames return here until the motion stops
		// playing.
		if (pHealthStateInfo == null)
		{
			m_nowMotionStateInfo.GoNextStep();
			return;
		}


		//KnockBack 수식은 일단 pdf상황에 맞춰 대충따왔고, 근원에 아래로 각도를 정한 다음 속도로 들어서 날림

		if (m_nowMotionStateInfo.m_fNowTotalPlayRateForCustom < 1.0f)
		{

			Vector3 vecDir = new Vector3(pHealthStateInfo.m_KnockBackDirectionX, pHealthStateInfo.m_KnockBackDirectionY, pHealthStateInfo.m_KnockBackDirectionZ);
			Vector3 moveVec = vecDir * (pHealthStateInfo.m_fSpeed * Time.deltaTime);

			CharMoveForecCharCtrl(moveVec);
		}

		pHealthStateInfo.m_fNowAirboneMiddleStepPlayTime += Time.deltaTime * (1.0f + Mathf.Abs((0.5f - pHealthStateInfo.m_fAirboneStayStep)));

		pHealthStateInfo.m_fAirboneStayStep = (pHealthStateInfo.m_fNowAirboneMiddleStepPlayTime / pHealthStateInfo.m_fAirboneMiddleStepPlayTime);

		if (pHealthStateInfo.m_fAirboneStayStep >= 1)
		{
			pHealthStateInfo.m_fAirboneStayStep = 1;
		}

		//줄기 보간법: : Bezier Curve

		Vector3 posAirboneStart = new Vector3(pHealthStateInfo.m_posAirboneStartX, pHealthStateInfo.m_posAirboneStartY, pHealthStateInfo.m_posAirboneStartZ);
		Vector3 posAirboneMiddle = new Vector3(pHealthStateInfo.m_posAirboneMiddleX, pHealthStateInfo.m_posAirboneMiddleY, pHealthStateInfo.m_posAirboneMiddleZ);
		Vector3 posAirboneEnd = new Vector3(pHealthStateInfo.m_posAirboneEndX, pHealthStateInfo.m_posAirboneEndY, pHealthStateInfo.m_posAirboneEndZ);

		Vector3 posAirBone = UtilityEx.GetVector3Bezier3Curve(posAirboneStart, posAirboneMiddle, posAirboneEnd, (pHealthStateInfo.m_fAirboneStayStep));

		Vector3 vPosBone = m_aniMotionCtrl.m_animation.gameObject.transform.localPosition;
		vPosBone.y = posAirBone.y;


		m_aniMotionCtrl.m_animation.gameObject.transform.localPosition = vPosBone;


		// Only step 1 advances when the arc completes, so later steps just keep holding the final
		// height.
		if (m_nowMotionStateInfo.m_nNowStep == 1)
		{
            if (pHealthStateInfo.m_fAirboneStayStep >= 1)
            {
				m_nowMotionStateInfo.GoNextStep();
			}
		}
	}

	#endregion

	#region Skill_rhythm_0001업어치기,메꽂기

	// 업어치기, 메꽂기 등은 클리어 진입 시 Die로 넘어가는 예외 처리 추가
	public void ProcDown() //꼬꾸라짐
	{
		// Step 1 waits for the DOWN token to clear. At that point a dead character goes to ProcDie
		// instead of advancing to the get-up step.
		if (m_nowMotionStateInfo.m_nNowStep == 1)
		{
			if (CheckHealthState(the_nine_define.E_CC_TOKEN_TYPE.DOWN) == false)
			{
				if (m_charStatus.m_lNowHp <= 0)
				{
					ProcDie();
					return;
				}

				m_nowMotionStateInfo.GoNextStep();
			}
		}
		else if (m_nowMotionStateInfo.m_nNowStep == 2)
		{
			// In step 2, ProcDie runs every frame while HP is zero or below, whether or not the
			// motion has finished.
			if (m_charStatus.m_lNowHp > 0)
			{
				if (m_nowMotionStateInfo.m_bPlayMotion == false)
				{
					SetMotionState(E_CHAR_MOTION_STATE.IDEL, true);
				}
			}
			else
			{
				ProcDie();
			}
		}
	}
	#endregion

	#region Skill_rhythm_0001업어치기,메꽂기

	public void ProcFallDown() // 자연 히트와 비슷하나 살짝 다른 상황. //제건히트와 유사함
	{

		// Unlike ProcDown, step 1 here never advances the step itself. It only diverts a dead
		// character to ProcDie.
		if (m_nowMotionStateInfo.m_nNowStep == 1)
		{
			if (m_charStatus.m_lNowHp <= 0)
			{
				ProcDie();
				return;
			}
		}
		else if (m_nowMotionStateInfo.m_nNowStep == 2)
		{
			if (m_charStatus.m_lNowHp > 0)
			{
				if (m_nowMotionStateInfo.m_bPlayMotion == false)
				{
					SetMotionState(E_CHAR_MOTION_STATE.IDEL, true);
				}

			}
			else
			{
				ProcDie();
			}
		}
	}

	#endregion

	#region Skill_rhythm_1.항공 평타 2.armType3.슈레더소드 스윙
	public void ProcFlyingHit()
	{
	}
	#endregion
	/// <summary>
	/// Called each frame while dying. Over 1.5 seconds it fades the die shader parameters, calls
	/// EndDie when done, and lowers any leftover vertical offset.
	/// </summary>
	public void ProcDie()
	{
		m_aniMotionCtrl.PauseAnimation();

		m_fNowTimeDieFx += Time.deltaTime;
		// Progress is elapsed time over 1.5 s, clamped to 1. At 0.75 s it is 0.5, giving
		// _die_eff_power = |2 - 1| = 1.
		float fFxStep = m_fNowTimeDieFx / 1.5f;
		if (fFxStep >= 1)
		{
			fFxStep = 1;
		}

		SetShaderValue("_die_effonoff", 1);
		// The power falls linearly from 2 at the start to 0 at the end.
		SetShaderValue("_die_eff_power", (Mathf.Abs((2 - (fFxStep * 2)))));


		//몬스터 사라지기 효과
		if (m_charType == E_CHAR_TYPE.MONSTER)
		{
			SetShaderValue("_Dissolve", (Mathf.Abs((2 - (fFxStep * 2)))));
		}


		// EndDie is called on every frame that reaches this point with progress at 1. Nothing here
		// stops repeat calls once the timer is full.
		if (fFxStep >= 1)
		{
			EndDie();
		}

		Vector3 vPosBone = m_aniMotionCtrl.m_animation.gameObject.transform.localPosition;

		if (vPosBone.y != 0)
		{
			// The Lerp factor is deltaTime * 15. At 60 fps that is 0.25, so a quarter of the
			// remaining offset is removed each frame.
			Vector3 posToPos = Vector3.Lerp(vPosBone, Vector3.zero, Time.deltaTime * 15);
			m_aniMotionCtrl.m_animation.gameObject.transform.localPosition = posToPos;
		}

	}

	/// <summary>
	/// The death-motion counterpart of ProcDie. It ends by animation play rate instead of a fixed
	/// timer, and adds a boss knock-back slide and a PVP camera turn.
	/// </summary>
	public void ProcDieBase()
	{
		bool bEndDie = false;
		// PVP ends the death earlier, at 50% of the motion, against 95% in other modes.
		if (BattleSceneManager.GetClass().m_battleModeType == E_BATTLE_MODE_TYPE.PVP)
		{
			if (m_nowMotionStateInfo.m_fNowTotalPlayRate >= 0.5f)
			{
				bEndDie = true;
			}
		}
		else
		{
			if (m_nowMotionStateInfo.m_fNowTotalPlayRate >= 0.95f)
			{
				bEndDie = true;
			}
		}

		if (bEndDie == true)
		{
			EndDie();
		}

		if (BattleSceneManager.GetClass()!=null && BattleSceneManager.GetClass().m_battleModeType != E_BATTLE_MODE_TYPE.SINSU_RAID && m_bBoss == true && m_nowMotionStateInfo != null)
		{
			float fTotalPlayRate = m_nowMotionStateInfo.m_fNowTotalPlayRate;
			float fPlayRateSettingValue = 0.3f;

			// The ratio is below 1 while the play rate is under 0.3. During the first 30% of the
			// death motion, a boss outside SINSU_RAID slides backwards at its move speed.
			if (fTotalPlayRate / fPlayRateSettingValue < 1.0f)
			{
				float fDT = Time.deltaTime;

				Vector3 moveVec = m_transform.forward * (m_charStatus.m_fCha_MoveSpeed * fDT) * (-1);
				CharMove(moveVec);
			}
		}

		if (BattleSceneManager.GetClass().m_battleModeType == E_BATTLE_MODE_TYPE.PVP && m_charType == E_CHAR_TYPE.USER)
		{
			// In PVP the user character turns to face the camera while dying.
			setLookPosSlerp(BattleSceneManager.GetClass().m_cam.transform.position);
		}

		Vector3 vPosBone = m_aniMotionCtrl.m_animation.gameObject.transform.localPosition;

		if (vPosBone.y != 0)
		{
			Vector3 posToPos = Vector3.Lerp(vPosBone, Vector3.zero, Time.deltaTime * 15);
			m_aniMotionCtrl.m_animation.gameObject.transform.localPosition = posToPos;
		}
	}

	/// <summary>
	/// Flat distance between the current position and the position last stored in m_posBefore.
	/// </summary>
	public float GetBeforeLenght()
	{
		return UtilityEx.GetDistance(m_posBefore, m_transform.position);
	}


	/// <summary>
	/// Called each frame while moving. The source of movement is chosen in order: no navmesh, chase
	/// target, area target, escort target, and finally a plain forward run. m_fCha_MoveSpeed is
	/// floored at 1 unit per second.
	/// </summary>
	private void ProcMove()     // 출발지점부터 끝 지점까지 이동하는 함수.
	{
		float fDT = Time.deltaTime;

		float fModSpeed = m_charStatus.m_fCha_MoveSpeed;

		if (fModSpeed <= 1)
			fModSpeed = 1;

		if (m_navMesh == null)
		{

			if (m_bMoveTargetPosition == true)
			{
				// Heights are zeroed so arrival is judged on the ground plane only. The move ends
				// within 1 unit of the target.
				Vector3 targetPos = m_targetPositionForMove;
				Vector3 nowMePos = m_transform.position;

				targetPos.y = 0;
				nowMePos.y = 0;

				Vector3 vDir = (targetPos - nowMePos).normalized;
				float	fTargetDis = UtilityEx.GetDistance(targetPos, nowMePos);

				if (fTargetDis <= 1.0f)
				{
					SetMotionState(E_CHAR_MOTION_STATE.IDEL, true);
					m_bMoveTargetPosition = false;
				}
				else
				{
					CharMove(vDir * (fModSpeed * fDT));
				}

			}
			else
			{
				Vector3 moveVec = m_transform.forward *(fModSpeed * fDT);

				Vector3 posBefore = m_transform.position;

				CharMove(moveVec);

				// If the forward move advanced 0.01 units or less, the character is nudged up by
				// 0.03. This can lift it over a small step or lip that blocked the controller.
				float fDis =  Vector3.Distance(posBefore, m_transform.position);

				if (fDis <= 0.01f)
				{
					posBefore = m_transform.position;
					posBefore.y += 0.03f;
					m_transform.position = posBefore;
				}
			}
		}
		//end of navMesh==null
		else if (m_objTarget != null)
		{
			// An agent that is not on the navmesh is turned off, teleported by up to 4 units on x
			// and z, and turned back on. The move then stops for this frame so the next call can
			// retry from the new spot.
			if (m_navMesh.isOnNavMesh == false)
			{
				m_navMesh.enabled = false;

				Vector3 posBefore = m_transform.position;
				Vector3 posNew = posBefore;

				float x = UnityEngine.Random.RandomRange(-4f, 4f);
				float z = UnityEngine.Random.RandomRange(-4f, 4f);

				posNew.x += x;
				posNew.z += z;

				m_transform.position = posNew;     // 캐릭터 포지션 조정

				m_navMesh.enabled = true;

				SetMotionState(E_CHAR_MOTION_STATE.IDEL, true);

				return;
			}

			if (m_navMesh.isOnNavMesh == true)
			{
				m_navMesh.Resume();
			}
			
			if (m_navMesh.enabled == false)
			{
				m_navMesh.enabled = true;
			}

			m_navMesh.speed = fModSpeed;


			//에이전트가 갈 수 있는(베이크 된) 범위를 벗어난 경우 FALSE
			if (m_navMesh.SetDestination(m_objTarget.m_transform.position) == false)
			{
				//CalculatePath : 새로운 경로를 에이전트에 할당해 Path를 계산할 수 없다면 FALSE. 계산 자체는 false일 경우에도 가능하겠지만.
				NavMeshPath path = new NavMeshPath();
				m_navMesh.CalculatePath(m_objTarget.m_transform.position, path);
				m_navMesh.SetPath(path);
				m_navMesh.SetDestination(m_objTarget.m_transform.position);
			}

			//gohome 상태일 때 설정 타겟 vec3 값이 (0,0,0)으로 설정이 되는데, m_nav가 온전하게 켜지지 않는 상황인지 판단은 hasPath 함수로 한다.

			if (m_navMesh.hasPath == false)
			{
				// The state is swapped through the dictionary and StartPlayMotion, not
				// SetMotionState. This keeps the agent and targets untouched while only the
				// animation changes between idle and run.
				if (m_nowMotionStateInfo.m_charMotionState != E_CHAR_MOTION_STATE.IDEL)
				{
					m_nowMotionStateInfo = m_dicMotionStateInfo[E_CHAR_MOTION_STATE.IDEL];
					m_nowMotionStateInfo.StartPlayMotion();
				}
			}
			else
			{
				if (m_nowMotionStateInfo.m_charMotionState != E_CHAR_MOTION_STATE.RUN)
				{
					m_nowMotionStateInfo = m_dicMotionStateInfo[E_CHAR_MOTION_STATE.RUN];
					m_nowMotionStateInfo.StartPlayMotion();
				}
			}
		}


		else if (m_objAreaTargetForMove != null) //2800대 미션에 사용
		{
			// The destination for the area target is set once in RunAreaMove. This branch only
			// keeps the agent enabled, updates its speed, and checks arrival within 0.5 units.
			if (m_navMesh.enabled == false)
			{
				m_navMesh.enabled = true;
			}

			m_navMesh.speed = fModSpeed;

			Vector3 targetPos = m_objAreaTargetForMove.transform.position;
			Vector3 nowMePos = m_transform.position;

			targetPos.y = 0;
			nowMePos.y = 0;

			float fTargetDis = UtilityEx.GetDistance(targetPos, nowMePos);

			//대상에 도달했으때.
			if (fTargetDis <= 0.5f)
			{
				SetMotionState(E_CHAR_MOTION_STATE.IDEL, true);
			}

			// Current and target facing are both set to the present yaw, so separate turning logic
			// does not fight the agent's own rotation.
			m_fNowDirection = m_transform.eulerAngles.y;
			m_fTargetDirection = m_transform.eulerAngles.y;
		}
		else if (m_objTargetForMove != null)
		{
			bool bMoveEnd = false;

			if (m_navMesh.isOnNavMesh == false)
			{
				m_navMesh.enabled = false;

				Vector3 posBefore = m_transform.position;
				Vector3 posNew = posBefore;

				float x = UnityEngine.Random.RandomRange(-4f, 4f);
				float z = UnityEngine.Random.RandomRange(-4f, 4f);

				posNew.x += x;
				posNew.z += z;

				m_transform.position = posNew;     // 캐릭터 포지션 조정

				m_navMesh.enabled = true;

				SetMotionState(E_CHAR_MOTION_STATE.IDEL, true);

				return;
			}
			if (m_navMesh.enabled == false)
			{
				m_navMesh.enabled = true;
			}

			m_navMesh.speed = fModSpeed;

			if (m_navMesh.isOnNavMesh == true)
			{
				m_navMesh.Resume();
			}

			//에이전트가 갈 수 있는(베이크 된) 범위를 벗어난 경우 FALSE
			if (m_navMesh.SetDestination(m_objTargetForMove.transform.position) == false)
			{
				//CalculatePath : 새로운 경로를 에이전트에 할당해 Path를 계산할 수 없다면 FALSE. 계산 자체는 false일 경우에도 가능하겠지만.
				NavMeshPath path = new NavMeshPath();
				m_navMesh.CalculatePath(m_objTargetForMove.transform.position, path);
				m_navMesh.SetPath(path);
				m_navMesh.SetDestination(m_objTargetForMove.transform.position);
			}

			//gohome 상태일 때 설정 타겟 vec3 값이 (0,0,0)으로 설정이 되는데, m_nav가 온전하게 켜지지 않는 상황인지 판단은 hasPath 함수로 한다.

			if (m_navMesh.hasPath == false)
			{
				if (m_nowMotionStateInfo.m_charMotionState != E_CHAR_MOTION_STATE.IDEL)
				{
					m_nowMotionStateInfo = m_dicMotionStateInfo[E_CHAR_MOTION_STATE.IDEL];
					m_nowMotionStateInfo.StartPlayMotion();
				}
			}
			else
			{
				if (m_nowMotionStateInfo.m_charMotionState != E_CHAR_MOTION_STATE.RUN)
				{
					m_nowMotionStateInfo = m_dicMotionStateInfo[E_CHAR_MOTION_STATE.RUN];
					m_nowMotionStateInfo.StartPlayMotion();
				}
			}

			Vector3 targetPos = m_objTargetForMove.transform.position;
			Vector3 nowMePos = m_transform.position;

			targetPos.y = 0;
			nowMePos.y = 0;

			float fTargetDis = UtilityEx.GetDistance(targetPos, nowMePos);
			
			//Escort보다 수호 타인 경우가 조금 더 가까이서 끝났으면 좋겠다는 의견이 있어서... 그렇게 고침
			float fFixDis = 2.0f;

			// A defense target ends its escort at 1 unit instead of 2.
			if(m_charType == E_CHAR_TYPE.DEFENSE_TARGET)
            {
				fFixDis = 1.0f;
			}


			if (fTargetDis <= fFixDis)
			{
				bMoveEnd = true;
			}

			//대상에 도달했으때.
			if (bMoveEnd == true)
			{
				// Setting the destination to its own position stops the agent before the idle
				// state is applied.
				m_navMesh.SetDestination(m_transform.position);

				//네비가 끄지고, 메달렸던 객체 pos로 이동
				SetMotionState(E_CHAR_MOTION_STATE.IDEL, true, false);
				//메달려 있던 객체 이동.
				if (m_strTargetForMoveEndFunc.Length > 0)
				{
					// The end function is named by a string and sent with SendMessage to the
					// followed object. An empty name skips the call.
					m_objTargetForMove.SendMessage(m_strTargetForMoveEndFunc);
				}
				RunTargetMove(null, string.Empty, 2);//grounding
			}

			m_fNowDirection = m_transform.eulerAngles.y;
			m_fTargetDirection = m_transform.eulerAngles.y;

		}
		else
		{

			// This last branch is reached only with an agent but no target of any kind. CharMove
			// then moves it through the agent.
			if (m_nowMotionStateInfo.m_charMotionState != E_CHAR_MOTION_STATE.RUN)
			{
				m_nowMotionStateInfo = m_dicMotionStateInfo[E_CHAR_MOTION_STATE.RUN];
				m_nowMotionStateInfo.StartPlayMotion();
			}

			Vector3 moveVec = m_transform.forward * (fModSpeed * fDT);

			CharMove(moveVec);

		}
	}

	/// <summary>
	/// Applies a displacement for this frame. It does nothing in HOLD, without a
	/// CharacterController, or in the STONESMASH scene. Otherwise the scene and m_navMesh decide
	/// between CharacterController.Move and NavMeshAgent.Move.
	/// </summary>
	public void CharMove(Vector3 pos)
	{
		if (m_nowCharMotionState == E_CHAR_MOTION_STATE.HOLD)
		{
			return;
		}

		if (m_characterConteroller == null)
		{
			return;
		}

		if (MainGameManager.GetClass().m_nowSceneType == E_SCENE_TYPE.STONESMASH)
		{
			return;
		}

		if (LobbySceneManager.GetClass() == null)//로비씬이 아닐 경우에.
		{
			// In battle with m_navMesh null, each mode adjusts the agent component's enabled flag
			// and then sets m_navMesh back to null. The field stays null, so ProcMove and
			// setGravity keep their no-navmesh paths, and the move goes through the controller.
			if (m_navMesh == null)
			{
				if (BattleSceneManager.GetClass() != null)
				{
					if (BattleSceneManager.GetClass().m_battleModeType == E_BATTLE_MODE_TYPE.PVP)//pvp일 경우.
					{
						m_navMesh = GetComponent<NavMeshAgent>();
						if (m_navMesh.enabled == false)
						{
							m_navMesh.enabled = true;
						}
						else
						{
							if (m_navMesh.isOnNavMesh == true)
							{
								// An enabled agent on the navmesh is stopped so it does not keep
								// steering while the controller moves the character.
								m_navMesh.Stop();//저건 한번만 해주면된다 -> 해객체에 네비메쉬가 켜져잇는 한번만...
							}

						}

                        // While dodging in PVP the agent is disabled, leaving the dodge entirely
                        // to the controller.
                        if (m_nowCharMotionState == E_CHAR_MOTION_STATE.DODGE)
                        {
                            m_navMesh.enabled = false;
                        }

						m_navMesh = null;

						m_characterConteroller.Move(pos);

					}
					else if (BattleSceneManager.GetClass().m_battleModeType == E_BATTLE_MODE_TYPE.SINSU_RAID)
					{
						// In SINSU_RAID the user keeps its agent enabled, while every other type
						// has it disabled.
						if (m_charType == E_CHAR_TYPE.USER)
						{
							m_navMesh = GetComponent<NavMeshAgent>();

							if (m_navMesh.enabled == false)
							{
								m_navMesh.enabled = true;
							}
							m_navMesh = null;
						}
						else
						{
							m_navMesh = GetComponent<NavMeshAgent>();
							if (m_navMesh.enabled)
							{
								m_navMesh.enabled = false;
							}
							m_navMesh = null;

						}

						m_characterConteroller.Move(pos);

					}
					else if (BattleSceneManager.GetClass().m_battleModeType == E_BATTLE_MODE_TYPE.FRIEND_RAID)
					{
						if (m_charType == E_CHAR_TYPE.USER || m_charType == E_CHAR_TYPE.PARTY_AI)
						{

							m_navMesh = GetComponent<NavMeshAgent>();
							if (m_navMesh.enabled == false)
							{
								m_navMesh.enabled = true;
							}
							else
							{
								if (m_navMesh.isOnNavMesh == true)
								{
									m_navMesh.Stop();//저건 한번만 해주면된다 -> 해객체에 네비메쉬가 켜져잇는 한번만...
								}
							}

							m_navMesh = null;
						}
						else
						{
							m_navMesh = GetComponent<NavMeshAgent>();
							if (m_navMesh.enabled)
							{
								m_navMesh.enabled = false;
							}
							m_navMesh = null;

						}

						m_characterConteroller.Move(pos);

					}
					else if (BattleSceneManager.GetClass().m_battleModeType == E_BATTLE_MODE_TYPE.OPEN_FIELD)
					{
						if (m_charType == E_CHAR_TYPE.USER || m_charType == E_CHAR_TYPE.OPEN_FIELD_OTHER || m_charType == E_CHAR_TYPE.MONSTER)
						{
							// A character held by a skill target keeps its agent state unchanged,
							// but is still moved by the controller.
							if (m_charHoldSkillTarget == null)
							{
								m_navMesh = GetComponent<NavMeshAgent>();
								if (m_navMesh.enabled)
								{
									m_navMesh.enabled = false;
								}
								m_navMesh = null;
							}
						}

						m_characterConteroller.Move(pos);

					}
					else if (BattleSceneManager.GetClass().m_battleModeType == E_BATTLE_MODE_TYPE.WORLD_RAID)
					{
						if (m_charType == E_CHAR_TYPE.USER || m_charType == E_CHAR_TYPE.OPEN_FIELD_OTHER || m_charType == E_CHAR_TYPE.MONSTER || m_charType == E_CHAR_TYPE.WORLD_RAID_OTHER)
						{
							if (m_charHoldSkillTarget == null)
							{
								m_navMesh = GetComponent<NavMeshAgent>();
								if (m_navMesh.enabled)
								{
									m_navMesh.enabled = false;
								}
								m_navMesh = null;
							}

							m_characterConteroller.Move(pos);
						}
						else
						{
							m_characterConteroller.Move(pos);
						}



					}
					else
					{
						if (m_charType == E_CHAR_TYPE.USER || m_charType == E_CHAR_TYPE.PARTY_AI || m_charType == E_CHAR_TYPE.MONSTER)
						{
							if (m_charHoldSkillTarget == null)
							{
								m_navMesh = GetComponent<NavMeshAgent>();
								if (m_navMesh.enabled)
								{
									m_navMesh.enabled = false;
								}
								m_navMesh = null;
							}

						}

						m_characterConteroller.Move(pos);


					}

				}
				else
				{
					m_characterConteroller.Move(pos);
				}
			}
			else
			{
				// With m_navMesh set, the agent is enabled and stopped, then moved directly. The
				// CharacterController is not used on this path.
				if (m_navMesh.enabled == false)
				{
					m_navMesh.enabled = true;
				}

				m_navMesh.Stop();
				m_navMesh.Move(pos);

			}
		}
		else//로비씬일 경우에
		{
			// In the lobby the agent is always used. After the first call it stays cached in
			// m_navMesh, and the two branches otherwise do the same thing.
			if (m_navMesh == null)
			{
				m_navMesh = GetComponent<NavMeshAgent>();
				if (m_navMesh.enabled == false)
				{
					m_navMesh.enabled = true;
				}

				m_navMesh.Move(pos);
				// The destination is reset to the character's own position after each manual move,
				// so the agent has no other destination to steer towards.
				m_navMesh.SetDestination(m_transform.position);//45도 회전으로 이동에 크기가 날라가는 문제...
			}
			else
			{
				if (m_navMesh.enabled == false)
				{
					m_navMesh.enabled = true;
				}

				m_navMesh.Move(pos);
				m_navMesh.SetDestination(m_transform.position);//45도 회전으로 이동에 크기가 날라가는 문제...
			}
		}
	}

	/// <summary>
	/// Moves through the CharacterController with none of CharMove's state, scene or navmesh
	/// checks. It requires m_characterConteroller to be set.
	/// </summary>
	public void CharMoveForecCharCtrl(Vector3 pos)
	{
		m_characterConteroller.Move(pos);
	}

	/// <summary>
	/// Applies a constant downward speed of num units per second when the controller is not
	/// grounded. It is skipped in the lobby, when m_navMesh is set, when the agent component is
	/// enabled outside the FRIEND_RAID scene, or when the controller is disabled.
	/// </summary>
	private void setGravity(int num)
	{
		if (MainGameManager.GetClass().m_nowSceneType == E_SCENE_TYPE.LOBBY)
		{
			return;
		}

		if (m_navMesh != null)
		{
			return;
		}

		if (MainGameManager.GetClass().m_nowSceneType != E_SCENE_TYPE.FRIEND_RAID
			&& gameObject.GetComponent<NavMeshAgent>().enabled == true)
		{

			// In the BATTLE_SINSU_BATTLE scene an enabled agent also gets its path cleared and a
			// zero move before the method returns.
			if (MainGameManager.GetClass().m_nowSceneType == E_SCENE_TYPE.BATTLE_SINSU_BATTLE)
			{
				gameObject.GetComponent<NavMeshAgent>().ResetPath();
				gameObject.GetComponent<NavMeshAgent>().Move(Vector3.zero);
			}

			//만약 navmesh가 켜져잇을 경우 함수 진입안되야함.

			return;

		}

		//캐릭터 충돌체가 없을 때 중력을 실행하면, 엄청난 속도로 캐릭터가 절벽 아래로 추락하므로 해당 코드 추가.
		if (m_characterConteroller.enabled == false)
		{
			return;
		}

		// A zero move refreshes isGrounded before it is read.
		m_characterConteroller.Move(Vector3.zero);
		if (!m_characterConteroller.isGrounded)    // 캐릭터 컨트롤 밑바닥에 Collider가 닿지 않았을 때 : 지면에 닿지 않았을 때.
		{
			// With num 10 and a 0.02 s frame, this moves the character 0.2 units down.
			float fNum = -(num * Time.deltaTime);
			Vector3 vDir = new Vector3(0, fNum, 0);
			m_characterConteroller.Move(vDir);

			// With m_bGroundPosSetting on, the height is then pinned to m_fGoundPosY + 0.075,
			// whatever the fall step produced.
			if (m_bGroundPosSetting == true)
			{
				Vector3 pos = transform.position;
				pos.y = m_fGoundPosY + 0.075f;
				transform.position = pos;
			}
		}
	}


	//점령해야하는 미션으로 target이 선택되었을 때 
	public void RunAreaMove(GameObject objAreaTarget)
	{
		// A repeated call with the same object is ignored. Because the stored value can be
		// replaced by the area's base position below, repeating the original area object can pass
		// this check and restart the move.
		if (m_objAreaTargetForMove == objAreaTarget)
		{
			return;
		}

		m_objAreaTargetForMove = objAreaTarget;

		if (objAreaTarget != null)
		{

			BattleAreaInfo battleArea = objAreaTarget.GetComponent<BattleAreaInfo>();
			if (battleArea != null && battleArea.m_areaMoveBasePos != null)
			{
				m_objAreaTargetForMove = battleArea.m_areaMoveBasePos;
			}

			// The agent is enabled and given the destination once here. ProcMove's area branch
			// then only watches for arrival.
			m_navMesh = GetComponent<NavMeshAgent>();
			SetMotionState(E_CHAR_MOTION_STATE.RUN, true);
			m_navMesh.enabled = true;
			m_navMesh.Resume();
			m_navMesh.SetDestination(m_objAreaTargetForMove.transform.position);
		}
		else
		{
			// Passing null stops an active agent and clears m_navMesh, so ProcMove and CharMove go
			// back to their no-navmesh paths. The agent component itself stays enabled.
			if(m_navMesh != null && m_navMesh.enabled == true)
            {
				if (m_navMesh.isOnNavMesh == true)
				{
					m_navMesh.Stop();
				}
			}
			
			m_navMesh = null;

			//  stop후에 움직이려면 resume 호출
		}
	}
}
