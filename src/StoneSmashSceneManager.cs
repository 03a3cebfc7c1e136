/*
 * Runs the stone smash minigame as a state machine over E_STATE. OnStart spawns the player's
 * character and half a second later moves to PREPARE, which spawns the stone and moves on to
 * POSSIBLE_START. PLAYING builds notes from five random skills, and a skill attack runs in
 * USE_SKILL. Damage from a turn adds up in _lTurnTotalDamage; when the skill finishes, the total
 * with its bonus is sent to the server and, on success, added to the global total before RESULT. A
 * successful end request sets isExit, and after that state changes are ignored.
 */
using UnityEngine;
using System.Collections.Generic;

public class StoneSmashSceneManager : Singleton<StoneSmashSceneManager>
{
	public enum E_STATE
	{
		NONE = 0,
		PREPARE = 1,
		POSSIBLE_START = 2,
		PLAYING = 3,
		USE_SKILL = 6,
		RESULT = 7,
	};

	private long _lTurnTotalDamage;
	/// <summary>
	/// Bonus percentage kept within 0 to 300 by AddDamageAddRate; unlike the turn damage, it
	/// carries over from turn to turn.
	/// </summary>
	private int _nAddDamageRate;

	public E_STATE Current_State;

	public Transform characterPosition;
	public Transform stonePosition;

	public PositionHolder CharacterPositionHolder;
	public PositionHolder StonePositionHolder;

	public StoneSmashUIController uiController;

	public bool useFixedSkill;

	private bool isExit = false;
	/// <summary>
	/// Moves to USE_SKILL, hands the chosen skills to the current character and starts the first
	/// one; the end of the skill arrives through FinishSkillUse.
	/// </summary>
	public void RunStoneAttack(List<int> skillList)
	{
		ChangeState(E_STATE.USE_SKILL);
		CharacterManager.GetClass().m_NowSelectChar.SetSkillForStoneSmash(skillList);
		CharacterManager.GetClass().m_NowSelectChar.RunUseSkill(0);
	}

	public long AddTurnDamage(long damage)
	{
		_lTurnTotalDamage += damage;

		return damage;
	}

	public long GetTurnTotalDamage()
	{
		// Adds the bonus as a percentage on top. With 1000 damage and rate 50 the result is 1000 +
		// (long)(1000 * 0.5) = 1500; at the cap of 300 it is four times the raw damage.
		return _lTurnTotalDamage + (long)(_lTurnTotalDamage * (_nAddDamageRate * 0.01f));
	}

	public long GetTurnDamage()
	{
		return _lTurnTotalDamage;
	}

	public int GetDamageAddRate()
	{
		return _nAddDamageRate;
	}

	public void AddDamageAddRate(int nAdd)
	{
		_nAddDamageRate = Mathf.Clamp(_nAddDamageRate + nAdd, 0, 300);
	}

	public void ResetTurnTotalDamage()
	{
		_lTurnTotalDamage = 0;
	}

	public void RequestEndStoneSmash()
	{
		Singleton<IFunNetworkManager>.Instance.RequestEndStoneSmash(RecvEndStoneSmash);
	}

	public void RequestSendStoneSmashDamage()
	{
		Singleton<IFunNetworkManager>.Instance.RequestSendStoneSmashDamage(GetTurnTotalDamage(), false,RecvSendStoneSmashDamage);
	}


	void RecvEndStoneSmash(RequestIFun reqIFun)
	{
		if (reqIFun.m_objRecv == null)
		{
			return;
		}

		the_nine_messages_game_stone_smash.ResEndStoneSmash p = reqIFun.m_objRecv as the_nine_messages_game_stone_smash.ResEndStoneSmash;

		Fun.FunDebug.Log("RecvEndStoneSmash Received an echo message: {0}", p.result);

		if (p.result == the_nine_messages_result.E_PROTO_RESULT.OK)
		{
			isExit = true;

			Singleton<IFunNetworkManager>.Instance.SendEnterTown(MainGameManager.GetClass().GetSelectedCharacter().town_tid);

			MainGameManager.GetClass().m_lobbyStartSubType = E_LOBBY_UI_SUB_TYPE.BASE;
		}
	}

	void RecvSendStoneSmashDamage(RequestIFun reqIFun)
	{
		if (reqIFun.m_objRecv == null)
		{
			return;
		}

		the_nine_messages_game_stone_smash.ResSendStoneSmashDamage p = reqIFun.m_objRecv as the_nine_messages_game_stone_smash.ResSendStoneSmashDamage;

		Fun.FunDebug.Log("RecvSendStoneSmashDamage Received an echo message: {0}", p.result);

		if (p.result == the_nine_messages_result.E_PROTO_RESULT.OK)
		{
			// The total is read with the current bonus before the note judgement adds more, so a
			// newly earned rate counts only from the next turn.
			long damage = GetTurnTotalDamage();
			MainGameManager.GetClass().AddStoneSmashTotalDamage(damage);

			if(p.ticket != null)
				MainGameManager.GetClass().UpdateTicket(p.ticket);
			uiController.UpdateTicketInfo();

			QuestManager qm = MainGameManager.GetClass().GetQuestManager();
			// Zero damage skips the damage sequence, the bonus update and the reset; the
			// accumulated total is cast to int for the quest score.
			if(damage > 0)
			{
				long accDamage = MainGameManager.GetClass().total_damage;

				uiController.DamageSequence();
				qm.StoneSmashTotalScore((int)accDamage);

				int rate = uiController.noteJudgementUI.GetDamageAddRate();
				Singleton<StoneSmashSceneManager>.Instance.AddDamageAddRate(rate);
				uiController.UpdateStoneSmashDamageInfo(accDamage,GetDamageAddRate(),true);

				ResetTurnTotalDamage();

			}

			ChangeState(E_STATE.RESULT);

			qm.TryStoneSmash();
		}
	}

	protected override void OnStart()
	{
		SystemCommonPopupManager.Instance.ShowSceneCover();


		GameObject charObj;
		CharacterManager.GetClass().CreateMycharacter(out charObj, ref characterPosition);

		// 카메라 
		MoveCamera cam = Camera.main.GetComponent<MoveCamera>();
		cam.TargetObject = CharacterManager.GetClass().m_NowSelectChar.m_boneLinks.m_BipRoot.gameObject;

		MotionStateInfo[] statelist = CharacterManager.GetClass().m_NowSelectChar.GetComponentsInChildren<MotionStateInfo>();
		for (int i = 0; i < statelist.Length; ++i)
		{
			statelist[i].m_directionCam = cam;
		}

		charObj.GetComponent<Character>().m_skillChangeListener = uiController.ChangeSkill;
		
		charObj.GetComponent<Character>().m_comboListener = uiController.SetCombo;
		charObj.GetComponent<Character>().m_skillFinishListener = FinishSkillUse;

		CharacterPositionHolder.StartHold(charObj.transform, characterPosition);
	
		// Invoked by name, so the string must match MovetoPrepareState.
		Invoke("MovetoPrepareState",0.5f);
	}

	public void ChangeState(E_STATE nextState)
	{
		// Once an end request has succeeded, no further state change is accepted. Asking for the
		// current state also does nothing, so the handlers run only on real transitions.
		if (isExit)
		{
			return;
		}

		if (Current_State == nextState)
		{
			return;
		}

		Current_State = nextState;

		switch (Current_State)
		{
			case E_STATE.PREPARE:
				PrepareGame();
				break;
			
			case E_STATE.POSSIBLE_START:
				break;

			case E_STATE.PLAYING:
				MakeNoteAndSkill();
				uiController.StartJudgementDirectoin();
				break;

			case E_STATE.RESULT:
				break;
		}

		// PrepareGame itself switches to POSSIBLE_START, so the PREPARE call reaches this line
		// after the nested call and reads POSSIBLE_START again from the field.
		uiController.UpdateButtonState(Current_State);
	}

	public bool EnableExitState()
	{
		// Exit is allowed in every state except PLAYING.
		if(Current_State != E_STATE.PLAYING)
		{
			return true;
		}

		return false;
	}

	private void MovetoPrepareState()
	{
		ChangeState(E_STATE.PREPARE);
	}
	private void PrepareGame()
	{
		uiController.Init();
		uiController.UpdateStoneSmashDamageInfo(MainGameManager.GetClass().total_damage,0,false);
		
		ResPoolManager.GetClass().AddResForMob(9000000);
		GameObject stoneObj;
		// The stone is created as a monster, set to idle, tagged STONE and held at stonePosition
		// by its holder.
		CharacterManager.GetClass().CreateMonster(9000000, ref stonePosition, out stoneObj,false);
		Character stoneChar = stoneObj.GetComponent<Character>();
		stoneChar.SetMotionState(E_CHAR_MOTION_STATE.IDEL, true, true);
		stoneChar.m_charType = E_CHAR_TYPE.STONE;
		StonePositionHolder.StartHold(stoneChar.transform, stonePosition);

		ChangeState(E_STATE.POSSIBLE_START);

		Singleton<TutorialManager>.Instance.PlayTimeLimitContentTutorial(the_nine_define.E_CONTENT_TYPE.STONEDAMAGE);
	}
	

	private void FinishSkillUse()
	{
		// While any bullets remain, the damage report waits 1.5 seconds; otherwise it is sent at
		// once. Both paths go through RequestSendStoneSmashDamage.
		if(BulletManager.GetClass() != null && BulletManager.GetClass().GetBulletCount() > 0)
			Invoke("RequestSendStoneSmashDamage",1.5f);
		else
			RequestSendStoneSmashDamage();
	}

	private void MakeNoteAndSkill()
	{
		List<int> skillList = MainGameManager.GetClass().GetSelectedCharacter().GetRandomSkills(5);

		uiController.MakeNote(skillList);
	}

}
