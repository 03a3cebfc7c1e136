/*
 * Drives a character's legacy Animation clips from MotionData and, each frame, applies the
 * motion-timed side effects that belong to the playing clip. PlayAnimation is the entry point: it
 * stops or fades out the previous motion's sounds and particles, starts the new clip, primes its
 * effect data and schedules back-idle movement timers. The UpdateLoop coroutine, started in
 * OnEnable, calls UpdateEx every frame, which reads the clip's normalizedTime to push forward
 * movement through the "CharMove" message, switch collision layers, fire delayed start sounds and
 * create effects. Pause and restart share buffered time and weight, and speed 0 is the signal that
 * halts all per-frame work.
 */
using UnityEngine;
using System;
using System.Collections;
public class CAniMotionCtrl : MonoBehaviour 
{	
	/// <summary>
	/// Filled lazily by UpdateEx from the children the first time a bone-linked effect needs a
	/// spawn position.
	/// </summary>
	public BoneLinks m_boneLinks;

	/// <summary>
	/// The motion UpdateEx works from; PlayAnimation replaces it, and StopAni and OnEnable clear
	/// it.
	/// </summary>
	public MotionData		m_nowMotionData;
	/// <summary>
	/// Holds whatever was current before the last PlayAnimation call; it supplies the layer
	/// restore, the stay-sound stop and the back-idle movement settings.
	/// </summary>
	public MotionData		m_beforeMotionData;
	public Animation		m_animation;

	public MoveCamera		m_directionCam;
	/// <summary>
	/// Read only by UpdateEx, where it gates the back-idle forward movement.
	/// </summary>
	public bool		m_bNowCharStateIdle;
	/// <summary>
	/// Turned on and off by the two one-shot timers that PlayAnimation schedules, and cleared by
	/// StopAni and OnEnable.
	/// </summary>
	public bool		m_bMoveActiveForBack;

	/// <summary>
	/// The clip time and weight saved by PauseAnimation, put back by ReStartAnimation, and zeroed
	/// whenever a new motion starts.
	/// </summary>
	public float	m_fBufferTime;
	public float	m_fBufferweight;

	/// <summary>
	/// Multiplies MotionData.m_aniSpeed when clip speed is set. Example: aniSpeed 1.2 with rate 0.5
	/// plays at 0.6. UpdateEx movement does not use it.
	/// </summary>
	public float	m_fPlaySpeedRate = 1;
	public GameObject		m_objTargetBuffer;

	/// <summary>
	/// Called at the very end of a successful PlayAnimation, after the clip and effects have
	/// started.
	/// </summary>
	public DeleFuncVoid m_funcChangeAni;

	public Character	m_charCtrl;

	/// <summary>
	/// Reset on every enable so the first PlayAnimation afterwards forces a hard play and shows the
	/// character mesh.
	/// </summary>
	bool		m_bFirstPlay = true;

	/// <summary>
	/// Kept so OnEnable can stop an earlier loop before it starts a new one, leaving only one
	/// UpdateEx running per frame.
	/// </summary>
	private Coroutine	m_baseLoopCorutine;

	void OnDestroy()
	{
		m_boneLinks = null;

		m_nowMotionData = null;
		m_beforeMotionData = null;
		m_animation = null;
		
		m_directionCam = null;
		
	  	
	  	m_objTargetBuffer = null;
	

		m_funcChangeAni = null;
		
		m_charCtrl = null;

		m_baseLoopCorutine = null;
	}
	
	/// <summary>
	/// Poses the model at fTime of the motion's clip through Animation.Sample. It does not change
	/// m_nowMotionData, so UpdateEx side effects are not triggered.
	/// </summary>
	public void SamplePlay(MotionData motion, float fTime)
	{
		if(m_animation == null)
		{
			m_animation = GetComponentInChildren<Animation>();
		}
		
		if(m_animation == null)
		{
			return;
		}
		
		AnimationState state = m_animation[motion.m_aniName];
		if ( state )
		{	
			state.wrapMode = motion.m_wrap;
			state.speed = motion.m_aniSpeed;	
			state.time = fTime;		
			state.enabled = true;
			
			m_animation.Sample();
		}
		
	}
	
	/// <summary>
	/// Clears both motion references, so UpdateEx returns early from the next frame until
	/// PlayAnimation is called again.
	/// </summary>
	public void StopAni()
	{
		if(m_animation == null)
		{
			m_animation = GetComponentInChildren<Animation>();
		}
		m_nowMotionData = null;
		m_beforeMotionData = null;
		m_fPlaySpeedRate = 1;
		m_bMoveActiveForBack = false;
		m_animation.Stop();
	}
	
	/// <summary>
	/// Clears all motion state, looks up the Animation again and restarts the per-frame loop. It
	/// also takes the MoveCamera from the main camera when one exists.
	/// </summary>
	public void OnEnable()
	{
		if(Camera.main != null)
		{
			m_directionCam = Camera.main.gameObject.GetComponent<MoveCamera>();
		}
		else
		{
			m_directionCam = null;
		}
		
		m_bFirstPlay = true;
	
		m_nowMotionData = null;
		m_beforeMotionData = null;
		m_animation = null;
		m_fPlaySpeedRate = 1;
		m_bMoveActiveForBack = false;
		
		m_animation = GetComponentInChildren<Animation>();
		
		if(m_baseLoopCorutine != null)
		{
			StopCoroutine(m_baseLoopCorutine);
			m_baseLoopCorutine = null;
		}
		
		m_baseLoopCorutine = StartCoroutine(UpdateLoop());
	}

	public AnimationState GetAnimState(string animName)
	{
		if(m_animation != null)
		{
			return m_animation[animName];
		}
		return null;
	}

	/// <summary>
	/// Setting speed to 0 also makes UpdateEx return early, so movement, delayed sounds and effects
	/// stay frozen until ReStartAnimation.
	/// </summary>
	public void PauseAnimation()
	{
		if(m_nowMotionData != null)
		{
			if(m_animation[m_nowMotionData.m_aniName] != null)
			{
				m_animation[m_nowMotionData.m_aniName].speed = 0;
				m_fBufferweight = m_animation[m_nowMotionData.m_aniName].weight;
				m_fBufferTime = m_animation[m_nowMotionData.m_aniName].time;
				
				SoundFXManager.GetClass().StopFx(m_nowMotionData.m_nFxSoundIndexForStay);
			}
		}
	}
	
	/// <summary>
	/// Restores the speed (base times rate), weight and time saved by PauseAnimation, and loops the
	/// stay sound again.
	/// </summary>
	public void ReStartAnimation()
	{
		if(m_nowMotionData != null)
		{
			if(m_animation[m_nowMotionData.m_aniName] != null)
			{
				m_animation[m_nowMotionData.m_aniName].speed = m_nowMotionData.m_aniSpeed*m_fPlaySpeedRate;
				
				m_animation[m_nowMotionData.m_aniName].weight = m_fBufferweight;
				
				m_animation[m_nowMotionData.m_aniName].time = m_fBufferTime;
				
				
				SoundFXManager.GetClass().PlayFx(m_nowMotionData.m_nFxSoundIndexForStay, true);
			}
		}
	}
	
	/// <summary>
	/// Re-applies only the speed, and leaves the clip time and weight as they are.
	/// </summary>
	public void StartAnimation()
	{
		if(m_nowMotionData != null)
		{
			if(m_animation[m_nowMotionData.m_aniName] != null)
			{
				m_animation[m_nowMotionData.m_aniName].speed = m_nowMotionData.m_aniSpeed*m_fPlaySpeedRate;
			}
		}
	}
	
	/// <summary>
	/// Looping clips count as playing at any time. Other clips count as done once normalizedTime
	/// reaches 1, even while Animation.isPlaying is still true.
	/// </summary>
	public bool CheckNowAniPlaying()
	{
		if(m_nowMotionData == null)
		{
			return false;
		}
		
		if(m_animation == null)
		{
			return false;
		}
		
		if(m_animation.isPlaying == false)
		{
			return false;
		}
		
		if(m_animation[m_nowMotionData.m_aniName] == null)
		{
			return false;
		}
		
		if(m_animation[m_nowMotionData.m_aniName].wrapMode == WrapMode.Loop)
		{
			return true;
		}
		
		if(m_animation[m_nowMotionData.m_aniName].normalizedTime >= 1.0f)
		{
			return false;
		}
		
		return true;
	}
	
	/// <summary>
	/// Returns normalizedTime (0 to 1 for a single pass). It returns 0 when there is no clip, no
	/// motion or nothing playing.
	/// </summary>
	public float GetNowAniPlayRate()
	{
		float fValue = 0;
		
		if(m_animation != null)
		{
			if(m_nowMotionData != null)
			{
				if(m_animation.isPlaying == false)
				{
					return fValue;
				}
				
				AnimationState state = m_animation[m_nowMotionData.m_aniName];
				if(state != null)
				{
					fValue = state.normalizedTime;
				}
			}
		}
		
		return fValue;
	}
	
	/// <summary>
	/// Clip time in seconds, or 0 when there is no motion or nothing is playing.
	/// </summary>
	public float GetNowAniPlayTime()
	{
		float fValue = 0;
		{
			if(m_nowMotionData != null)
			{	
				if(m_animation.isPlaying == false)
				{
					return fValue;
				}
				{	
					fValue = m_animation[m_nowMotionData.m_aniName].time;
				}
			}
		}
		
		return fValue;
	}
	
	/// <summary>
	/// Full clip length in seconds rather than elapsed time; it uses the same early exits as
	/// GetNowAniPlayTime.
	/// </summary>
	public float GetAniPlayTime()
	{
		float fValue = 0;
		{
			if(m_nowMotionData != null)
			{	
				if(m_animation.isPlaying == false)
				{
					return fValue;
				}
				{	
					fValue = m_animation[m_nowMotionData.m_aniName].length;
				}
			}
		}
		
		return fValue;
	}
	
	public void StopSound()
	{
	}
	
	/// <summary>
	/// bForce skips the cross-fade and restarts the clip hard. The first call after enable forces
	/// it regardless of the argument.
	/// </summary>
	public void PlayAnimation(MotionData motion, bool bForce = false)
	{
		if(m_bFirstPlay)
		{
			bForce = true;
			
			m_bFirstPlay = false;
			
			Character characterCtrl = this.GetComponent<Character>();
			if(characterCtrl != null)
			{
				characterCtrl.SetActiveMesh(true);
			}
			
			if(m_animation == null)
			{
				m_animation = GetComponentInChildren<Animation>();
			}
		}
		
		
		// Done before the null check, so a null motion still copies the current motion into
		// m_beforeMotionData while m_nowMotionData stays as it was.
		m_beforeMotionData = m_nowMotionData;
		
		if(motion == null)
		{
			return;
		}
		
		m_fBufferTime =0;
		m_fBufferweight = 0;
		
	
		// Stops the outgoing motion's stay particles, including their children, before the new
		// motion's particles start.
		if(m_nowMotionData != null)
		{
			if(m_nowMotionData.m_stayEffect != null)
			{
				var stay = m_nowMotionData.m_stayEffect.GetComponentsInChildren<ParticleSystem>();
				for (var i = 0; i < stay.Length; i++)
				{
					stay[i].Stop(true);
				}
			}
		}
		
	
		// When the outgoing motion may have moved the object to the collision-ignoring layer, the
		// object goes back to the Character's base layer.
		if(m_beforeMotionData != null)
		{
			if(m_beforeMotionData.m_moveData.m_bIgnoreCollider)
			{
				Character component = this.gameObject.GetComponent<Character>();
				if(component != null)
				{
					this.gameObject.layer = component.m_nBaseLayer;
				}
			}

			SoundFXManager.GetClass().StopFx(m_beforeMotionData.m_nFxSoundIndexForStay);
		}
		
		// Sound defaults to on when no Character is assigned.
		bool bSound = true;
		if(m_charCtrl != null)
		{
			bSound = m_charCtrl.m_bEnableSound;
		}
		
		if(bSound)
		{
			if(motion.m_nFxSoundIndexForStarts != null)
			{
				if(motion.m_bFxSoundRandomPlayForStarts)
				{
					// The int Random.Range excludes the max, so n picks one valid index from 0 to
					// Length-1.
					int n = UnityEngine.Random.Range(0, motion.m_nFxSoundIndexForStarts.Length);
					SoundFXManager.GetClass().PlayFx(motion.m_nFxSoundIndexForStarts[n], true);
				}
				else
				{
					// With no delays, every start sound plays now. Otherwise a fresh false flag
					// array is made, and UpdateEx plays each sound once when its delay is reached.
					if(motion.m_fFxSoundIndexForStartdelays.Length == 0)
					{
						for(int i = 0; i < motion.m_nFxSoundIndexForStarts.Length; i++)
						{
							SoundFXManager.GetClass().PlayFx(motion.m_nFxSoundIndexForStarts[i], true);
						}
					}
					else
					{
						motion.m_bFxSoundIndexForStartdelays = new bool[motion.m_fFxSoundIndexForStartdelays.Length];
					}
				}
			}
			
			SoundFXManager.GetClass().PlayFx(motion.m_nFxSoundIndexForStay, true, true);
		}
		
		SetNowMotionData(motion);
		
		if(m_animation == null)
		{
			return;
		}
		
		Animation anim = m_animation;
		
		if(anim[motion.m_aniName] == null)
		{
			return;
		}
		
		// True when the same MotionData is played again; stopping first makes the clip restart
		// from the beginning.
		if(m_beforeMotionData == m_nowMotionData)
		{
			anim.Stop();
		}
		
		anim[motion.m_aniName].wrapMode = motion.m_wrap;	
		
		SetAnimationSpeed(m_nowMotionData);
		// Rewinds the clip so a cross-fade into it also starts at frame zero.
		anim[motion.m_aniName].normalizedTime = 0;
		
		// A cross-fade of 0.16 seconds is used only when something is already playing and play is
		// not forced; otherwise the clip is stopped and played.
		if(motion.m_bCrossFade)
		{	
			if(bForce)
			{
				anim.Stop();
				anim.Play(motion.m_aniName);
			}
			else
			{
				if(anim.isPlaying)
				{
					anim.CrossFade(motion.m_aniName, 0.16f);
				}
				else
				{
					anim.Play(motion.m_aniName);
				}
			}
		}
		else
		{
			anim.Stop();
			anim.Play(motion.m_aniName);
		}
		
		// Primes all four effect sets with the Character, because UpdateEx picks one set per frame
		// by attribute type.
		if(motion.m_effectData != null)	
		{
			for(int i = 0; i < motion.m_effectData.Length; i++)
			{
				if(motion.m_effectData[i] != null)
				{
					motion.m_effectData[i].InitEffectData(m_charCtrl);
				}
			}
		}


		if(motion.m_effectDataFire != null)	
		{
			for(int i = 0; i < motion.m_effectDataFire.Length; i++)
			{
				if(motion.m_effectDataFire[i] != null)
				{
					motion.m_effectDataFire[i].InitEffectData(m_charCtrl);
				}
			}
		}
	
		if(motion.m_effectDataWater != null)	
		{
			for(int i = 0; i < motion.m_effectDataWater.Length; i++)
			{
				if(motion.m_effectDataWater[i] != null)
				{
					motion.m_effectDataWater[i].InitEffectData(m_charCtrl);
				}
			}
		}
		
		if(motion.m_effectDataThunder != null)	
		{
			for(int i = 0; i < motion.m_effectDataThunder.Length; i++)
			{
				if(motion.m_effectDataThunder[i] != null)
				{
					motion.m_effectDataThunder[i].InitEffectData(m_charCtrl);
				}
			}
		}
			
		//stay
		if(motion.m_stayEffect)
		{
			// Activates the new motion's stay-effect object and every child particle system before
			// playing them.
			motion.m_stayEffect.gameObject.SetActive(true);
			var stay = motion.m_stayEffect.GetComponentsInChildren<ParticleSystem>();
			for (var i = 0; i < stay.Length; i++)
			{
				stay[i].gameObject.SetActive(true);
				stay[i].Play();
			}
		}

		// Schedules two one-shot timers from the previous motion's back-idle data, which switch
		// m_bMoveActiveForBack on at m_fStartTime and off at m_fEndTime.
		if(m_beforeMotionData != null)
		{
			if(m_beforeMotionData.m_moveDataForBackIdle.m_bIgnoreMove == false)
			{
				if(m_beforeMotionData.m_moveDataForBackIdle.m_bMove)
				{
					TimerExInfo timeInfo = new TimerExInfo();
					timeInfo.m_nMaxCallCount = 1;
					timeInfo.m_OnCallBack = SetActiveBackMotionMove;
					timeInfo.m_fDelayTime = m_beforeMotionData.m_moveDataForBackIdle.m_fStartTime;
					TimerEx.GetClass().AddTimerExInfo(timeInfo);
					
					TimerExInfo timeInfoEnd = new TimerExInfo();
					timeInfoEnd.m_nMaxCallCount = 1;
					timeInfoEnd.m_OnCallBack = SetNoneActiveBackMotionMove;
					timeInfoEnd.m_fDelayTime = m_beforeMotionData.m_moveDataForBackIdle.m_fEndTime;
					TimerEx.GetClass().AddTimerExInfo(timeInfoEnd);
				}
			}
		}
		if(m_funcChangeAni != null)
		{
			m_funcChangeAni();
		}
	}
	
	/// <summary>
	/// Writes the speed only when it differs. Example: aniSpeed 2, rate 1 gives 2, so the write is
	/// skipped if the clip already runs at 2.
	/// </summary>
	private void SetAnimationSpeed(MotionData data)
	{
		if(data == null)
		{
			return ;
		}
		
		if(m_animation == null)
		{
			return;
		}
		
		if(m_animation[data.m_aniName].speed != data.m_aniSpeed * m_fPlaySpeedRate)
		{
			m_animation[data.m_aniName].speed = data.m_aniSpeed * m_fPlaySpeedRate;
		}
	}
 
 
 	private void SetNowMotionData(MotionData data)
	{
		m_nowMotionData = data;
	}
 
 	private void SetActiveBackMotionMove()
	{
		m_bMoveActiveForBack = true;
	}
	
	private void SetNoneActiveBackMotionMove()
	{
		m_bMoveActiveForBack = false;
	}
 
	/// <summary>
	/// Calls UpdateEx once per frame, because yield return null resumes on the next frame.
	/// </summary>
	private IEnumerator UpdateLoop()
	{
		
		while (true)
		{

			UpdateEx();
			
			yield return null;
		}
	}
	/// <summary>
	/// Per-frame work for the current motion, timed by the clip's normalizedTime.
	/// </summary>
	void UpdateEx()
	{
		if(m_animation == null)
		{
			return;
		}
		
		if(m_nowMotionData == null)
		{
			return;
		}
		
		// A paused clip has speed 0, so this exit freezes all movement, sound and effect triggers
		// while paused.
		if(m_animation[m_nowMotionData.m_aniName] == null 
				|| m_animation[m_nowMotionData.m_aniName].speed == 0)
		{
			return;
		}
		
		// Inside the normalized window the object is pushed forward. Outside the window, motions
		// that ignore colliders go back to the base layer.
		if(m_nowMotionData.m_moveData.m_bMove)
		{
			float normalizedTime = m_animation[m_nowMotionData.m_aniName].normalizedTime;
			
			if(m_nowMotionData.m_moveData.m_fStartNormal <= normalizedTime
				&& m_nowMotionData.m_moveData.m_fEndNormal >= normalizedTime
				)
			{
				if(m_nowMotionData.m_moveData.m_bIgnoreCollider)
				{
					this.gameObject.layer = 15;
				}
				
				// Example: speed 2, aniSpeed 1.5 and deltaTime 0.02 give 0.06 units along forward.
				// DontRequireReceiver means nothing happens if no component handles CharMove.
				Vector3 moveVec = this.gameObject.transform.forward* ( m_nowMotionData.m_moveData.m_fSpeed *m_nowMotionData.m_aniSpeed * Time.deltaTime);
				gameObject.SendMessage("CharMove", moveVec, SendMessageOptions.DontRequireReceiver);	
			}
			else
			{
				if(m_nowMotionData.m_moveData.m_bIgnoreCollider)
				{
					if(m_charCtrl != null)
					{
						this.gameObject.layer = m_charCtrl.m_nBaseLayer;
					}
				}
			}
		}
		
		// Each extra MoveInfo applies its own window and speed independently, so overlapping
		// windows add their movement within the same frame.
		for(int i = 0; i < m_nowMotionData.m_moveDatas.Length; i++)
		{
			MoveInfo info = m_nowMotionData.m_moveDatas[i];
			
			if(info.m_bMove)
			{
				float normalizedTime = m_animation[m_nowMotionData.m_aniName].normalizedTime;
				
				if(info.m_fStartNormal <= normalizedTime
					&& info.m_fEndNormal >= normalizedTime
					)
				{
					if(info.m_bIgnoreCollider)
					{
						this.gameObject.layer = 15;
					}
					
					Vector3 moveVec = this.gameObject.transform.forward* ( info.m_fSpeed *m_nowMotionData.m_aniSpeed * Time.deltaTime);
					gameObject.SendMessage("CharMove", moveVec, SendMessageOptions.DontRequireReceiver);	
				}
				else
				{
					if(info.m_bIgnoreCollider)
					{
						if(m_charCtrl != null)
						{
							this.gameObject.layer = m_charCtrl.m_nBaseLayer;
						}
					}
				}
			}
		}
		
		
 		// The back-idle move uses the previous motion's settings, so it only runs while
 		// m_beforeMotionData is set.
 		if(m_bNowCharStateIdle)
      	{	
			if(m_bMoveActiveForBack && m_beforeMotionData != null)
			{
				Vector3 moveVec = Vector3.zero;
				
				moveVec = this.gameObject.transform.forward* ( m_beforeMotionData.m_moveDataForBackIdle.m_fSpeed * Time.deltaTime);
				
				gameObject.SendMessage("CharMove", moveVec, SendMessageOptions.DontRequireReceiver);	
			}
		}


		bool bSound = true;
		if(m_charCtrl != null)
		{
			bSound = m_charCtrl.m_bEnableSound;
		}
		
		if(bSound)
		{
		
		
			//FxSoundForStart
			if(   m_nowMotionData.m_nFxSoundIndexForStarts != null
				&& m_nowMotionData.m_bFxSoundRandomPlayForStarts == false
				    && m_nowMotionData.m_fFxSoundIndexForStartdelays.Length > 0
				&& m_nowMotionData.m_nFxSoundIndexForStarts.Length == m_nowMotionData.m_fFxSoundIndexForStartdelays.Length)
			{
				// Runs only when the start sounds and delays match one to one and random play is
				// off. Example: delays {0.2, 0.5} at normalizedTime 0.3 play sound 0 once, and
				// sound 1 waits for 0.5.
				float normalizedTime = m_animation[m_nowMotionData.m_aniName].normalizedTime;
				
				for(int i = 0; i < m_nowMotionData.m_fFxSoundIndexForStartdelays.Length; i++)
				{
					if(m_nowMotionData.m_bFxSoundIndexForStartdelays == null)
					{
						m_nowMotionData.m_bFxSoundIndexForStartdelays = new bool[m_nowMotionData.m_fFxSoundIndexForStartdelays.Length];
					}
					
					if(m_nowMotionData.m_bFxSoundIndexForStartdelays.Length != m_nowMotionData.m_fFxSoundIndexForStartdelays.Length)
					{
						m_nowMotionData.m_bFxSoundIndexForStartdelays = new bool[m_nowMotionData.m_fFxSoundIndexForStartdelays.Length];
					}
	 
					// The flag keeps each delayed sound to a single play per motion start;
					// PlayAnimation resets the flags.
					if(m_nowMotionData.m_bFxSoundIndexForStartdelays[i] == false && m_nowMotionData.m_fFxSoundIndexForStartdelays[i] <= normalizedTime)
					{
						SoundFXManager.GetClass().PlayFx(m_nowMotionData.m_nFxSoundIndexForStarts[i], true);
						m_nowMotionData.m_bFxSoundIndexForStartdelays[i] = true;
					}
				}
			}
		}


		// Shared trigger time for every effect created this frame.
		float nowPlayRate = m_animation[m_nowMotionData.m_aniName].normalizedTime;	
		
		EffectData[]	currentEffectDatas = null;
		
		// When the attribute check is on, one of the four effect sets is chosen by the motion's
		// attribute type. Any other value leaves the set null, and no effects start.
		if(m_nowMotionData.m_bCheckFxAttribute)
		{
			switch(m_nowMotionData.m_fxAttributeType)
			{
			case the_nine_define.E_ATTRIBUTE_TYPE.NONE:
			{
				currentEffectDatas = m_nowMotionData.m_effectData;
			}
			break;
			case the_nine_define.E_ATTRIBUTE_TYPE.FIRE:
			{
				currentEffectDatas = m_nowMotionData.m_effectDataFire;
			}
			break;
			case the_nine_define.E_ATTRIBUTE_TYPE.WATER:
			{
				currentEffectDatas = m_nowMotionData.m_effectDataWater;
			}
			break;
			case the_nine_define.E_ATTRIBUTE_TYPE.THUNDER:
			{
				currentEffectDatas = m_nowMotionData.m_effectDataThunder;
			}
			break;
			};
		}
		else
		{
			currentEffectDatas = m_nowMotionData.m_effectData;	
		}
		
		if(currentEffectDatas != null)
		{	
			if(m_nowMotionData.m_bActiveFx)
			{
				for(int i = 0; i < currentEffectDatas.Length; i++)
				{
					EffectData effectData = currentEffectDatas[i];
	
					
					// Entries already flagged complete, and bullet or bullet-marker entries, are
					// skipped here.
					if(effectData.m_bCompleteCreate)
					{
						continue;
					}
					
					if(effectData.m_bBullet)
					{
						continue;
					}
					
					if(effectData.m_bBulletMarker)
					{
						continue;
					}
					
					// Effects start once the clip passes their delay. Example: a delay of 0.4
					// triggers on the first frame that reaches normalizedTime 0.4 or more.
					if(nowPlayRate >= effectData.m_fDelayNormalRate)
					{
						if(effectData.m_bUseBoneLink)
						{
							if(m_boneLinks == null)
							{
								m_boneLinks = gameObject.GetComponentInChildren<BoneLinks>();
							}
							
							if(m_boneLinks != null)
							{
								// Spawns at the BoneLinks position chosen by the effect's index,
								// and falls back to a null position when no BoneLinks is found.
								effectData.StartCreateEffect(m_boneLinks.m_otherFxPos[effectData.m_nBoneLinkPosIndex], m_nowMotionData.m_aniSpeed);
							}
							else
							{
								effectData.StartCreateEffect(null, m_nowMotionData.m_aniSpeed);
							}
							
						}
						else
						{
							effectData.StartCreateEffect(null, m_nowMotionData.m_aniSpeed);
						}
					}
				}
			}
		}
	}
}
