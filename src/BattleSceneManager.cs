using System.Collections;
using UnityEngine;
using the_nine_messages_game;

/// <summary>
/// Scene-wide singleton of the battle scenes: the battle mode (from the requested scene), the
/// battle state, the battle camera and the play time. On start it puts the player's side on the
/// field and starts the areas. GetClass is null before Awake and after OnDestroy.
/// </summary>
public class BattleSceneManager : MonoBehaviour
{
	static BattleSceneManager s_instance = null;

	public E_BATTLE_MODE_TYPE m_battleModeType = E_BATTLE_MODE_TYPE.NORMAL;
	public E_BATTLE_STATE m_battleState = E_BATTLE_STATE.EMPTY;

	// 전투 카메라
	public MoveCamera m_cam;

	// 카메라와 캐릭터 사이를 가리는 오브젝트 처리
	public CharacterHideChecker m_characterHideChecker;

	// 이동 방향 지시 오브젝트
	public GameObject m_ObjMoveDriectionView;

	// 플레이 시간
	public bool m_bCheckPlayTime = false;
	public float m_fBattlePlayTime = 0.0f;

	// World raid: damage dealt to the boss since the last report, and the report interval.
	long m_lDamageBuffer = 0;
	float m_fNowWorldBossSendTime = 0.0f;
	const float WORLD_BOSS_SEND_GAP = 1.0f;

	public static BattleSceneManager GetClass()
	{
		return s_instance;
	}

	/// <summary>
	/// The mode comes from the requested scene; nothing else sets it.
	/// </summary>
	void Awake()
	{
		s_instance = this;

		m_battleModeType = GetBattleModeType(MainGameManager.GetClass().m_reqSceneType);
		m_battleState = E_BATTLE_STATE.LOADING;
	}

	void OnDestroy()
	{
		s_instance = null;
	}

	/// <summary>
	/// Puts the player's side on the field (real-time PvP brings every fighter from its own
	/// manager), points the camera at the player and starts the areas: nothing else calls
	/// StartCheckArea or CreateBattleUserChars. The fight starts, and its UI shows, once the scene
	/// change is over (in real-time PvP, once both fighters are ready).
	/// </summary>
	IEnumerator Start()
	{
		// The tutorial battle is fought on its own map (loaded over this scene by the next frame),
		// with its panels.
		if (Singleton<BattleTutorial>.Instance.BattleTutorialing)
		{
			Singleton<BattleTutorial>.Instance.TutorialMapLoading();
			yield return null;
			Singleton<BattleTutorial>.Instance.InitUI();
		}

		if (CharacterManager.GetClass() != null && BattleAreaManager.GetClass() != null)
		{
			if (m_battleModeType == E_BATTLE_MODE_TYPE.REAL_TIME_PVP)
			{
				if (RealTimeBattleManager.GetClass() != null)
				{
					RealTimeBattleManager.GetClass().CreateBattleUserChars();

					// The joypad steers the player's own fighter.
					if (BattleSceneUIManager.GetClass() != null && BattleSceneUIManager.GetClass().m_joyPad != null && CharacterManager.GetClass().m_NowSelectChar != null)
					{
						BattleSceneUIManager.GetClass().m_joyPad.SetTarget(CharacterManager.GetClass().m_NowSelectChar.gameObject);
					}
				}
			}
			else
			{
				NetUserInfo userInfo = MainGameManager.GetClass().NetUserInfoMine;
				GameObject objChar = null;

				CharacterManager.GetClass().CreateChar(ref userInfo, ref BattleAreaManager.GetClass().m_transformStart, out objChar, 0, E_CHAR_TYPE.MINE);

				if (objChar != null)
				{
					objChar.name = "MyCharacter";
					CharacterManager.GetClass().SetNowSelectChar(objChar);

					Character myChar = CharacterManager.GetClass().m_NowSelectChar;
					myChar.SetBoneCamTarget();
					myChar.SetMotionState(E_CHAR_MOTION_STATE.IDEL, true, true);
					myChar.SetAutoMode(MainGameManager.GetClass().m_localSaveData.IsAutoBattle());

					// The joypad steers the player's character.
					if (BattleSceneUIManager.GetClass() != null && BattleSceneUIManager.GetClass().m_joyPad != null)
					{
						BattleSceneUIManager.GetClass().m_joyPad.SetTarget(objChar);
					}
				}

				// The friends taken into the friend raid fight beside the player on their own, and so
				// do the characters chosen to defend the town.
				if (m_battleModeType == E_BATTLE_MODE_TYPE.FRIEND_RAID)
				{
					CreatePartyAiChars(MainGameManager.GetClass().m_listSelectPartyUserInfoForAiPartyRaid);
				}
				else if (m_battleModeType == E_BATTLE_MODE_TYPE.DEFENSE_STAGE)
				{
					CreatePartyAiChars(MainGameManager.GetClass().GetDefensePartyUserInfos());
				}

				// The defense modes' defended target stands at its point.
				int nDefenseTargetTid = GetDefenseTargetMonsterTid();
				if (nDefenseTargetTid != 0)
				{
					GameObject objTarget = null;
					CharacterManager.GetClass().CreateDefenseTarget(nDefenseTargetTid, BattleAreaManager.GetClass().m_transformDefenseTargetPoint, out objTarget);
				}
			}

			BattleAreaManager.GetClass().StartCheckArea();
		}

		SetBattleState(E_BATTLE_STATE.START);

		while (MainGameManager.GetClass().m_nowSceneType != MainGameManager.GetClass().m_reqSceneType)
		{
			yield return null;
		}

		// Real-time PvP: the player says it is ready, and the fight starts once both fighters are.
		if (m_battleModeType == E_BATTLE_MODE_TYPE.REAL_TIME_PVP && RealTimeBattleManager.GetClass().CheckBattleUserInfo())
		{
			RealTimeBattleManager.GetClass().CompleteReadyBattleUser(MainGameManager.GetClass().NetUserInfoMine.User.uid);

			while (RealTimeBattleManager.GetClass().CheckAllReady() == false)
			{
				yield return null;
			}

			RealTimeBattleManager.GetClass().m_bBattleStart = true;
		}

		// The tutorial's first talk holds the battle (PAUSE) until it is read to its end (START).
		if (Singleton<BattleTutorial>.Instance.BattleTutorialing)
		{
			Singleton<BattleTutorial>.Instance.BattleTutorialStart();
			while (m_battleState == E_BATTLE_STATE.PAUSE)
				yield return null;
		}

		SetBattleState(E_BATTLE_STATE.PLAY);

		if (BattleSceneUIManager.GetClass() != null)
		{
			BattleSceneUIManager.GetClass().ShowBaseUI(true);

			// The open field shows the quests under way; entered for a quest, the player walks to
			// its goal.
			if (m_battleModeType == E_BATTLE_MODE_TYPE.OPEN_FIELD)
			{
				BattleSceneUIManager.GetClass().m_openFieldQuestNavigationUI.UpdateNavigationUI();
				if (MainGameManager.GetClass().m_nHaveToGoOpenFieldQuestTid != -1)
					BattleSceneUIManager.GetClass().SetOpenFieldQuestAuto(true, MainGameManager.GetClass().m_nHaveToGoOpenFieldQuestTid);
			}
		}
	}

	/// <summary>
	/// One party AI character per user, at the party's start places (the player's start when there
	/// are fewer), each in the HP slot after the player's.
	/// </summary>
	void CreatePartyAiChars(System.Collections.Generic.List<NetUserInfo> listUserInfo)
	{
		Transform[] starts = BattleAreaManager.GetClass().m_transformStartForPartys;
		for (int i = 0; i < listUserInfo.Count; i++)
		{
			NetUserInfo userInfo = listUserInfo[i];
			Transform start = i < starts.Length ? starts[i] : BattleAreaManager.GetClass().m_transformStart;
			GameObject objChar = null;

			CharacterManager.GetClass().CreateChar(ref userInfo, ref start, out objChar, i + 1, E_CHAR_TYPE.PARTY_AI);
			if (objChar != null)
			{
				objChar.GetComponent<Character>().SetAutoMode(true);
			}
		}
	}

	/// <summary>
	/// The defended target's monster of the stage played in a defense mode; 0 in the other modes.
	/// </summary>
	int GetDefenseTargetMonsterTid()
	{
		MainGameManager main = MainGameManager.GetClass();

		if (m_battleModeType == E_BATTLE_MODE_TYPE.DEFENSE_STAGE)
		{
			DTDefenseStageInfo dtStage = GameDataManager.GetClass().GetDTDefenseStageInfo(main.m_townInfo.town_tid, main.m_eNowSelectDefenseLevel);
			return dtStage != null ? dtStage.nDefenseTargetMonsterTid : 0;
		}
		else if (m_battleModeType == E_BATTLE_MODE_TYPE.EVENT_BATTLE_DEFENSE)
		{
			DTStageEventDefenceInfo dtStage = GameDataManager.GetClass().GetDTStageEventDefenceInfo(main.m_nNowSelectEventDefenseStageTid);
			return dtStage != null ? dtStage.nDefenseTargetMonsterTid : 0;
		}
		else if (m_battleModeType == E_BATTLE_MODE_TYPE.EVENT_BATTLE_MOVING_DEFENSE)
		{
			DTStageEventEscortInfo dtStage = GameDataManager.GetClass().GetDTStageEventEscortInfo(main.m_nNowSelectEventDefenseMovingStageTid);
			return dtStage != null ? dtStage.nDefenseTargetMonsterTid : 0;
		}

		return 0;
	}

	/// <summary>
	/// The play time that the wave end reads counts here, and the world raid damage is reported.
	/// </summary>
	void Update()
	{
		if (m_battleState != E_BATTLE_STATE.PLAY)
		{
			return;
		}

		if (m_bCheckPlayTime)
		{
			m_fBattlePlayTime += Time.deltaTime;
		}

		// World raid damage goes out once a second while the fight lasts.
		if (m_battleModeType == E_BATTLE_MODE_TYPE.WORLD_RAID)
		{
			m_fNowWorldBossSendTime += Time.deltaTime;
			if (m_fNowWorldBossSendTime >= WORLD_BOSS_SEND_GAP)
			{
				m_fNowWorldBossSendTime = 0.0f;
				SendAttackWorldBoss(true);
			}
		}
	}

	/// <summary>
	/// The play time runs from the first PLAY and stops at the end of the battle (WIN, DIE, DRAW,
	/// RESULT). A won raid and a lost defense show their result.
	/// </summary>
	public void SetBattleState(E_BATTLE_STATE state)
	{
		bool bNowLost = (state == E_BATTLE_STATE.DIE && m_battleState != E_BATTLE_STATE.DIE);
		m_battleState = state;

		switch (state)
		{
			case E_BATTLE_STATE.START:
				m_fBattlePlayTime = 0.0f;
				m_bCheckPlayTime = true;
				break;

			case E_BATTLE_STATE.WIN:
			case E_BATTLE_STATE.DIE:
			case E_BATTLE_STATE.DRAW:
			case E_BATTLE_STATE.RESULT:
				m_bCheckPlayTime = false;
				break;
		}

		// The raids and the event stages have no result popup of their own: the raid screen shows
		// the won battle, and the soul stone battle's loss too.
		if ((state == E_BATTLE_STATE.WIN && (m_battleModeType == E_BATTLE_MODE_TYPE.SINSU_RAID || m_battleModeType == E_BATTLE_MODE_TYPE.FRIEND_RAID ||
			m_battleModeType == E_BATTLE_MODE_TYPE.EVENT_BATTLE_DEFENSE || m_battleModeType == E_BATTLE_MODE_TYPE.EVENT_BATTLE_MOVING_DEFENSE) ||
			(bNowLost && m_battleModeType == E_BATTLE_MODE_TYPE.SINSU_RAID)) &&
			BattleSceneUIManager.GetClass() != null && BattleSceneUIManager.GetClass().m_raidBattleUIController != null)
		{
			BattleSceneUIManager.GetClass().m_raidBattleUIController.ShowResult();
		}

		// A lost defense shows its result: the town defense's popup, the event defenses' panel.
		if (bNowLost && BattleSceneUIManager.GetClass() != null)
		{
			if (m_battleModeType == E_BATTLE_MODE_TYPE.DEFENSE_STAGE)
				BattleSceneUIManager.GetClass().m_defenseResult.Show(false);
			else if (m_battleModeType == E_BATTLE_MODE_TYPE.EVENT_BATTLE_DEFENSE || m_battleModeType == E_BATTLE_MODE_TYPE.EVENT_BATTLE_MOVING_DEFENSE)
				BattleSceneUIManager.GetClass().m_eventDefenseUI.ResultState(E_BATTLE_STATE.DIE, 0.0f);
		}
	}

	/// <summary>
	/// The scenario talk plays at the end of a normal stage when the selected character's scenario
	/// quest for this stage is not completed yet.
	/// </summary>
	public bool NeedScenarioQuestTalk()
	{
		if (m_battleModeType != E_BATTLE_MODE_TYPE.NORMAL)
		{
			return false;
		}

		PbufCharacter charInfo = MainGameManager.GetClass().GetSelectedCharacter();
		if (charInfo == null)
		{
			return false;
		}

		DTQuestInfo dtScenarioQuest = GameDataManager.GetClass().GetDTScenarioQuestInfoByGoalTypeValue(charInfo.class_type, MainGameManager.GetClass().m_nNowSelectStageTid);
		if (dtScenarioQuest == null)
		{
			return false;
		}

		return MainGameManager.GetClass().GetQuestManager().IsCompleteQuest(dtScenarioQuest.nTid) == false;
	}

	/// <summary>
	/// Party damage to the world boss, kept until the next report.
	/// </summary>
	public void AddDamageBuffer(long lDamage)
	{
		if (lDamage <= 0)
		{
			return;
		}

		m_lDamageBuffer += lDamage;
	}

	/// <summary>
	/// Reports the buffered world boss damage: it comes off the boss's remaining HP and the boss
	/// gauge. bContinue false is the last report of this fight (the player fell or left).
	/// </summary>
	public void SendAttackWorldBoss(bool bContinue)
	{
		long lDamage = m_lDamageBuffer;
		m_lDamageBuffer = 0;

		if (lDamage > 0)
		{
			long lRemain = MainGameManager.GetClass().m_nNowWorldBossRemainHp - lDamage;
			if (lRemain < 0)
			{
				lRemain = 0;
			}
			MainGameManager.GetClass().m_nNowWorldBossRemainHp = lRemain;

			if (CharacterManager.GetClass() != null)
			{
				Character boss = CharacterManager.GetClass().GetBoss();
				if (boss != null && boss.m_charStatus != null && boss.m_charStatus.m_lMaxHp > 0)
				{
					boss.m_charStatus.m_lNowHp = lRemain;
					boss.SetHpGauage();

					if (BattleSceneUIManager.GetClass() != null)
					{
						BattleSceneUIManager.GetClass().SetBossHpRate(BossHpInfo.E_HP_TYPE.WORLD_BOSS, (float)((double)lRemain / (double)boss.m_charStatus.m_lMaxHp));
					}
				}
			}

			if (lRemain == 0)
			{
				MainGameManager.GetClass().m_bWorldBossDead = true;
			}
		}

		if (bContinue == false)
		{
			m_fNowWorldBossSendTime = 0.0f;
			m_bCheckPlayTime = false;
		}
	}

	/// <summary>
	/// The mode each battle scene is played in.
	/// </summary>
	static E_BATTLE_MODE_TYPE GetBattleModeType(E_SCENE_TYPE sceneType)
	{
		switch (sceneType)
		{
			case E_SCENE_TYPE.BATTLE_SINSU_BATTLE:			return E_BATTLE_MODE_TYPE.SINSU_RAID;
			case E_SCENE_TYPE.PVP_1_1:						return E_BATTLE_MODE_TYPE.PVP;
			case E_SCENE_TYPE.FRIEND_RAID:					return E_BATTLE_MODE_TYPE.FRIEND_RAID;
			case E_SCENE_TYPE.REAL_TIME_PVP_1_1:			return E_BATTLE_MODE_TYPE.REAL_TIME_PVP;
			case E_SCENE_TYPE.OPEN_FIELD:					return E_BATTLE_MODE_TYPE.OPEN_FIELD;
			case E_SCENE_TYPE.DEFENSE_STAGE:				return E_BATTLE_MODE_TYPE.DEFENSE_STAGE;
			case E_SCENE_TYPE.EVENT_BATTLE_DEFENSE:			return E_BATTLE_MODE_TYPE.EVENT_BATTLE_DEFENSE;
			case E_SCENE_TYPE.EVENT_BATTLE_MOVING_DEFENSE:	return E_BATTLE_MODE_TYPE.EVENT_BATTLE_MOVING_DEFENSE;
			case E_SCENE_TYPE.ELITE_DUNGEON:				return E_BATTLE_MODE_TYPE.ELITE_DUNGEON;
			case E_SCENE_TYPE.INFINITI_TOWER:				return E_BATTLE_MODE_TYPE.INFINITI_TOWER;
			case E_SCENE_TYPE.WORLD_RAID:					return E_BATTLE_MODE_TYPE.WORLD_RAID;
		}

		return E_BATTLE_MODE_TYPE.NORMAL;
	}
}
