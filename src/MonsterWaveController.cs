/*
 * Runs the monster waves for one battle area. StartWave builds a list of MonsterWaveInfo entries
 * from the game data tables for the current battle mode. GoNextWave expands the next entry into
 * one pending WaveState per monster in m_listCreateBuffer. Update then turns those pending entries
 * into live monsters in m_listMonster, limited by a create delay and a cap on live monsters. When
 * the waves run out or a boss is removed, WaveIsEnd sends the mode's clear request, and the Recv
 * handlers apply rewards and schedule RunGameWin. m_bPlay, m_bEndWave and m_nNowWaveCount are the
 * state all of these paths read and change, and Update does nothing until StartWave, PlayWave or
 * StartMasterModeBattle sets m_bPlay.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using the_nine_messages_game;
using the_nine_messages_game_friend;
using the_nine_messages_game_town;
using Fun;
using System;

public partial class MonsterWaveController : MonoBehaviour
{
    /// <summary>
    /// Used only in EVENT_BATTLE_DEFENSE mode: the number of seconds after which the next wave is
    /// forced even while monsters are still alive. It is compared with m_fNowNextWaveGapTime.
    /// </summary>
    [HideInInspector]
    public float   m_fGoNextWaveGapTime;
    /// <summary>
    /// Accumulator for the forced-wave timer. It grows by Time.fixedDeltaTime on each Update in
    /// event defense mode and goes back to 0 when it forces a wave.
    /// </summary>
    private float  m_fNowNextWaveGapTime;
    /// <summary>
    /// Area number used to look up wave data in open field, defense, event defense, infinity tower
    /// and world raid modes. In open field, monsters are created only while it equals
    /// BattleAreaManager's current area.
    /// </summary>
    [HideInInspector]
    public int     m_nAreaNum;

    /// <summary>
    /// Index into m_listMonsterWaveInfo of the wave now running. Awake sets it to -1, so the first
    /// GoNextWave moves it to 0. It is stepped back by one after running past the end and again in
    /// WaveIsEnd.
    /// </summary>
    public int     m_nNowWaveCount;
    /// <summary>
    /// Overwritten with each state's index while the raid-style builders run, so it ends as the
    /// index of the last state of the last wave built (DEFENSE_STAGE stores that index minus one).
    /// GoNextWave compares the wave count with this value minus one to show the wave alarm.
    /// </summary>
    public int     m_nBossWaveNum;
    /// <summary>
    /// StartWave resets this to 0; nothing else in this class changes it.
    /// </summary>
    public int     m_nNowKillCount;

    /// <summary>
    /// Monsters currently alive and tracked by this area. Its Count is checked against
    /// m_nLimitMonsterCount, and entries leave it through RemoveMonsterForListEx or
    /// AllDeleteMonster.
    /// </summary>
    public List<GameObject> m_listMonster;
    /// <summary>
    /// One entry per wave. The open field and world raid builders merge all their rows into a
    /// single entry. An entry can be null, or have null m_waveStates, and GoNextWave skips such
    /// entries.
    /// </summary>
    public List<MonsterWaveInfo> m_listMonsterWaveInfo;
    /// <summary>
    /// Pending spawns. The same WaveState object is added m_nMobCount times, so List.Remove
    /// consumes one copy at a time, and flags set on the object apply to every copy still queued.
    /// </summary>
    public List<WaveState> m_listCreateBuffer;

    /// <summary>
    /// Minimum number of seconds between two spawns. Start sets it to 0 in FRIEND_RAID mode.
    /// </summary>
    public float m_fCreateDelayTime = 0.5f;
    /// <summary>
    /// Grows by Time.deltaTime while spawning is allowed. It is set to 999 or 9999 to force an
    /// immediate first spawn, because both values are far larger than the 0.5 default delay.
    /// </summary>
    public float m_fNowCreateDelayTime;
    /// <summary>
    /// Once m_listMonster.Count reaches this value, all three spawn loops wait and create nothing.
    /// </summary>
    public int   m_nLimitMonsterCount = 7;
    public int   m_nStartWave = -99;

    /// <summary>
    /// Found among this object's children in Awake. WaveState.m_nCreatePosIndex indexes its
    /// m_listAppearPointInfo list, and every spawn path returns early when it is null.
    /// </summary>
    public MonsterAppearPointList m_mobAppearPointList;

    private UnityEngine.Object[] m_objWaveBullets = new UnityEngine.Object[1];

    /// <summary>
    /// Update returns at once while this is false. StartWave, PlayWave and StartMasterModeBattle
    /// set it. PauseWave clears it, and so does GoNextWave once the wave definitions are empty.
    /// </summary>
    public bool m_bPlay;
    /// <summary>
    /// Once true, StartWave, PlayWave and AddOpenFieldWave return at once, and the mode loops stop
    /// spawning or advancing. It is set when the waves run out or a boss is removed, and only
    /// StartMasterModeBattle clears it.
    /// </summary>
    public bool m_bEndWave;

    /// <summary>
    /// When true, GoNextWave keeps replaying the last wave definition after the list is exhausted,
    /// instead of ending the area.
    /// </summary>
    public bool  m_bInfinityWave;
    public bool  m_bStartSetting;

    private float m_fNowWaveBulletCreateDelayTime;
    /// <summary>
    /// Set in Awake when the parent area's type is AREA_TYPE.END. WaveIsEnd sends a stage clear
    /// only when this is true.
    /// </summary>
    private bool  m_bEndCheck;

    /// <summary>
    /// Appear point index of the last boss state found while building waves. StartMasterModeBattle
    /// creates its master monster at this point.
    /// </summary>
    [HideInInspector]
    public int m_nBossCreatePointIndex;

    /// <summary>
    /// Set true just before WaveIsEnd is scheduled and cleared at the end of WaveIsEnd. On boss
    /// death it is cleared first and then set again by StartEndProc.
    /// </summary>
    private bool m_bRunEndProc;
    /// <summary>
    /// Latched true when a boss leaves m_listMonster and read through BossDie. Nothing in this
    /// class resets it.
    /// </summary>
    private bool m_bBossDie;
    /// <summary>
    /// Chooses the batch-spawn branch in ProcBaseMode and ProcEventBattleDefenseMode. Start clears
    /// it for every mode except DEFENSE_STAGE, and the batch branches clear it after use.
    /// </summary>
    private bool m_bFirstCreate = true;

    #region Network Processing

    /// <summary>
    /// Handles the server reply to the BASE-mode clear request sent by WaveIsEnd. On success it
    /// stores the stars and the cleared stage on the selected character, fills the clear popup and
    /// resets the revival count. It then either plays the scenario quest talk and schedules
    /// RunGameWin when that popup closes, or schedules RunGameWin after one second. On failure it
    /// sends the player back to town.
    /// </summary>
    private void RecvClearStage(RequestIFun reqIFun)
    {
        // With no payload nothing is applied and RunGameWin is never scheduled, so the battle
        // stays in whatever state it had.
        if (reqIFun.m_objRecv == null)
        {
            return;
        }

        var Recv = reqIFun.m_objRecv as ResClearStage;

        FunDebug.Log("Received an RecvClearStage message: {0}", Recv.result);
        if (Recv.result == the_nine_messages_result.E_PROTO_RESULT.RESULT_SUCCESS)
        {
            // The same character object is changed in place, so later reads see the new star count
            // and cleared stage.
            PbufCharacter giCharInfo = MainGameManager.GetClass().GetSelectedCharacter();

            giCharInfo.stage_star_count = Recv.total_star_count;
            giCharInfo.UpdateClearStage(Recv.stage);

            //UI초기화 처리
            BattleSceneUIManager.GetClass().m_popupStageClear.SetClearStageData(Recv);

            MainGameManager.GetClass().ClearBattleRevivalCount();

            //battle scene 로드 할시 dialog 재생시킨다.
            if (BattleSceneManager.GetClass().NeedScenarioQuestTalk())
            {
                // Finds the scenario quest whose goal is this stage for the character's class. It
                // is used for the closing talk and to queue the next quest.
                DTQuestInfo dtScenarioQuest = GameDataManager.GetClass().GetDTScenarioQuestInfoByGoalTypeValue(giCharInfo.class_type, MainGameManager.GetClass().m_nNowSelectStageTid);

                // A nonzero nTalkEnd means there is a closing talk, so its background music starts
                // before the popup is shown.
                if (dtScenarioQuest.nTalkEnd != 0)
                {
                    SoundBGMManager.GetClass().PlayBgm(dtScenarioQuest.nBGMResourceTid);
                }

                MainGameManager.GetClass().GetQuestManager().AddNextScenarioQuest(dtScenarioQuest.nTid);
                // The delegate runs when the talk popup closes. It stops the music and only then
                // schedules RunGameWin, so the win motion never starts while the talk is on
                // screen.
                BattleSceneUIManager.GetClass().ShowQuestTalkPopup(dtScenarioQuest.nTid, dtScenarioQuest.nTalkEnd, false, delegate ()
                    {
                        SoundBGMManager.GetClass().StopBGM();
                        Invoke("RunGameWin", 1.0f);
                    }
                );
            }
            else
            {
                Invoke("RunGameWin", 1.0f);
            }

            // Runs in the same call as the branch above. The quest counter is updated immediately,
            // before the delayed RunGameWin fires.
            MainGameManager.GetClass().GetQuestManager().ClearStageCount(MainGameManager.GetClass().m_nNowSelectStageTid);

            // Only the stage whose id equals this value unlocks a platform achievement; other
            // stages skip it.
            if (Recv.stage.stage_id == 10110)
            {
                NativePlatformManager.GetClass().UnlockGoogleAchievement("ACHIEVEMENT_ID_PLACEHOLDER");
            }

            // 스테이지 클리어
        }
        else
        {
            // 스테이지 실패
            Singleton<IFunNetworkManager>.Instance.SendEnterTown(MainGameManager.GetClass().GetSelectedCharacter().town_tid);
        }
    }


    /// <summary>
    /// Handles the reply to the SINSU_RAID clear request. On success it saves the soul stone the
    /// character had before, then stores the new soul stone and ticket. On the first clear it shows
    /// the first-get effect popup; otherwise it schedules RunGameWin. Quest updates run only when
    /// the soul stone levelled up.
    /// </summary>
    private void RecvSinsuBattleClearStage(RequestIFun reqIFun)
    {
        if (reqIFun.m_objRecv == null)
        {
            return;
        }

        var Recv = reqIFun.m_objRecv as ResClearWeaponBlessingStage;
        FunDebug.Log("Received an ResClearWeaponBlessingStage message: {0}", Recv.result);

        if (Recv.result == the_nine_messages_result.E_PROTO_RESULT.RESULT_SUCCESS)
        {
            PbufCharacter giCharInfo = MainGameManager.GetClass().GetSelectedCharacter();

            //이전 soulstone정보 갱신
            MainGameManager.GetClass().m_beforeSoulStone = giCharInfo.GetSoulStone(MainGameManager.GetClass().m_nowSoulStoneType);

            //첫받기는 Effect띄우고 그 다음 결과창
            if (MainGameManager.GetClass().m_bNewCheckSinsuBattle == true)
                BattleSceneUIManager.GetClass().ShowPopupSinsuFirstGetFx(true);
            else
                Invoke("RunGameWin", 1.0f);

            // Writes the server's soul stone and ticket after the snapshot above, so any screen
            // comparing the two sees the change.
            giCharInfo.SetSoulStone(Recv.soulstone);
            MainGameManager.GetClass().UpdateTicket(Recv.ticket);

            // The first-clear flag is cleared only after it has been read above, so later clears
            // go straight to RunGameWin.
            MainGameManager.GetClass().m_bNewCheckSinsuBattle = false;

            if (Recv.soulstone_levelup == true)
            {
                QuestManager questMng = MainGameManager.GetClass().GetQuestManager();
                questMng.SoulStoneLevel(Recv.soulstone.type, giCharInfo.class_type, Recv.soulstone.level);
                questMng.ClearSinsuStage(Recv.soulstone.type);
            }
        }
        else
        {
            // On failure this handler only logs. It schedules no RunGameWin and does not return to
            // town.
            FunDebug.Log("Fail Stage Clear Request!!" + Recv.result);
        }
    }

    /// <summary>
    /// Handles the reply to the master-encounter result. On success it applies the money value the
    /// server sent and schedules RunMasterModeClear by name after one second. On failure it returns
    /// to town.
    /// </summary>
    private void RecvEncounterMasterResult(RequestIFun reqIFun)
    {
        if (reqIFun.m_objRecv == null)
        {
            return;
        }

        var Recv = reqIFun.m_objRecv as ResEncounterMasterResult;
        FunDebug.Log("Received an RecvClearChance message: {0}", Recv.result);

        //돈 검증
        if (Recv.result == the_nine_messages_result.E_PROTO_RESULT.RESULT_SUCCESS)
        {
            // The money from the reply is passed straight to UpdateMoney; no amount is computed
            // here.
            MainGameManager.GetClass().UpdateMoney(Recv.chance_result.retry_change_money);

            Invoke("RunMasterModeClear", 1.0f);
        }
        else
        {
            Singleton<IFunNetworkManager>.Instance.SendEnterTown(MainGameManager.GetClass().GetSelectedCharacter().town_tid);
        }
    }

    /// <summary>
    /// Handles the reply to the FRIEND_RAID clear request. RunGameWin is scheduled first, but
    /// because Invoke waits one second, the revival reset, the jewel reward and the quest update
    /// below all finish in this call before it fires. On failure it only logs.
    /// </summary>
    private void RecvFriendRaidClearStage(RequestIFun reqIFun)
    {
        if (reqIFun.m_objRecv == null)
        {
            return;
        }

        var Recv = reqIFun.m_objRecv as ResClearPartyRaidStage;
        FunDebug.Log("Received an ResClearPartyRaidStage message: {0}", Recv.result);

        if (Recv.result == the_nine_messages_result.E_PROTO_RESULT.RESULT_SUCCESS)
        {
            // 스테이지 클리어
            Invoke("RunGameWin", 1.0f);

            MainGameManager.GetClass().ClearBattleRevivalCount();

            // The reward jewel is added to the player's own inventory before it is shown in the
            // raid UI.
            MainGameManager.GetClass().NetUserInfoMine.Inven.AcquireJewelItem(Recv.reward, true);

            // The raid reward panel is filled only when the battle UI manager exists; the
            // inventory change above happens either way.
            if (BattleSceneUIManager.GetClass() != null)
            {
                BattleSceneUIManager.GetClass().m_raidBattleUIController.SetStageReward(Recv.reward);
            }

            MainGameManager.GetClass().GetQuestManager().ClearPartyRaid();
        }
        else
        {
            // 스테이지 실패
            FunDebug.Log("Fail Stage Clear Request!!" + Recv.result);
        }
    }

    /// <summary>
    /// Handles the reply to the DEFENSE_STAGE clear request. It acts only when the result is
    /// success and a reward object is present; otherwise nothing happens, with no town return and
    /// no win. It hides the battle UI, shows the result popup and applies each reward category.
    /// </summary>
    private void RecvClearDefneseStage(RequestIFun reqIFun)
    {
        if (reqIFun.m_objRecv == null)
        {
            return;
        }

        var Recv = reqIFun.m_objRecv as ResClearDefenseStage;
        FunDebug.Log("Received an resClearDefenseStage message: {0}", Recv.result);
        if (Recv.result == the_nine_messages_result.E_PROTO_RESULT.RESULT_SUCCESS && Recv.reward != null)
        {
            // Without the battle UI manager nothing is applied, including rewards and the enter
            // count.
            if (BattleSceneUIManager.GetClass() == null)
                    return;

            Invoke("RunGameWin", 1.0f);

            BattleSceneUIManager.GetClass().ShowBaseUI(false);
            BattleSceneUIManager.GetClass().m_raidBattleUIController.BattleUIShowHide(false);
            BattleSceneUIManager.GetClass().m_defenseTargetGauageCtrl.gameObject.SetActive(false);

            // From each reward list only the first element is shown and added to the inventory;
            // any further elements are ignored here.
            PopupDefenseResult m_defenseResultPopup = BattleSceneUIManager.GetClass().m_defenseResult;
            m_defenseResultPopup.Show(true);

            // Stores the server's count of defense stage entries on the town info as sent.
            MainGameManager.GetClass().m_townInfo.defense_stage_enter_count = Recv.defense_stage_enter_count;

            if(Recv.reward.money != null)
                MainGameManager.GetClass().UpdateMoney(Recv.reward.money);

            if (Recv.reward.inven_jewel != null && Recv.reward.inven_jewel.Count > 0)
            {
                m_defenseResultPopup.SetReward(the_nine_define.E_CATEGORY_TYPE.EQUIP_JEWEL, Recv.reward.inven_jewel[0].tid, 1, Recv.reward.inven_jewel[0]);

                MainGameManager.GetClass().NetUserInfoMine.Inven.AcquireJewelItem(Recv.reward.inven_jewel[0], true);
            }

            if (Recv.reward.inven_equip != null && Recv.reward.inven_equip.Count > 0)
            {
                m_defenseResultPopup.SetReward(the_nine_define.E_CATEGORY_TYPE.EQUIP, Recv.reward.inven_equip[0].tid, 1, Recv.reward.inven_equip[0]);

                MainGameManager.GetClass().NetUserInfoMine.Inven.AcquireEquipItem(Recv.reward.inven_equip[0], true);
            }

            if (Recv.reward.inven_consume != null && Recv.reward.inven_consume.Count > 0)
            {
                // The current count is read before AcquireConsumeItem changes it, so the popup
                // shows num minus the count held. For example, holding 3 with num 5 shows a gain
                // of 2.
                int nOldValue = MainGameManager.GetClass().NetUserInfoMine.Inven.GetConsumeItemCount(Recv.reward.inven_consume[0].tid);
                int nAddValue = Recv.reward.inven_consume[0].num;

                m_defenseResultPopup.SetReward(the_nine_define.E_CATEGORY_TYPE.CONSUMABLE, Recv.reward.inven_consume[0].tid, nAddValue-nOldValue, Recv.reward.inven_consume[0]);

                MainGameManager.GetClass().NetUserInfoMine.Inven.AcquireConsumeItem(Recv.reward.inven_consume[0]);
            }

            if(Recv.reward.inven_skillbook != null && Recv.reward.inven_skillbook.Count > 0)
            {
                m_defenseResultPopup.SetReward(the_nine_define.E_CATEGORY_TYPE.SKILLBOOK, Recv.reward.inven_skillbook[0].tid, 1, Recv.reward.inven_skillbook[0]);

                MainGameManager.GetClass().NetUserInfoMine.Inven.AcquireSkillBookItem(Recv.reward.inven_skillbook[0]);
            }

            // Experience is replaced with the server value, not added to, and only when that value
            // is positive.
            if (Recv.reward.Exp > 0)
           		MainGameManager.GetClass().GetSelectedCharacter().exp = Recv.reward.Exp;

            // Finds the defense table row for the current town and level, whose tid the
            // level-specific quest update below needs.
            the_nine_define.E_DEFENSE_STAGE_LEVEL _nowLevel = MainGameManager.GetClass().m_eNowSelectDefenseLevel;
            int _nowTownTid = MainGameManager.GetClass().m_townInfo.town_tid;
            DTDefenseStageInfo dt = GameDataManager.GetClass().GetDTDefenseStageInfo(_nowTownTid, _nowLevel);

            MainGameManager.GetClass().GetQuestManager().ClearDefenseStage();
            MainGameManager.GetClass().GetQuestManager().ClearDefenseStageLevel(dt.nTid);
        }
        
    }

    #endregion

    /// <summary>
    /// Entry point for an area's waves. It returns if the waves already ended or are playing.
    /// Outside test mode it clears tracked monsters and wave definitions and rebuilds them for the
    /// battle mode; in test mode the list set in the Inspector is kept. It then arms an immediate
    /// first spawn and starts play.
    /// </summary>
    public void StartWave()
    {
        if (m_bEndWave == true)
            return;

        if (m_bPlay == true)
            return;

        m_bStartSetting = true;

        if (MainGameManager.GetClass().m_bTestMode == false)
        {
            m_nNowKillCount = 0;
            AllDeleteMonster();
            m_listMonsterWaveInfo.Clear();

            // Modes with no branch here, such as PVP, build no waves, so the empty-list check
            // below ends the area at once.
            E_BATTLE_MODE_TYPE eModeType = BattleSceneManager.GetClass().m_battleModeType;

            if (eModeType == E_BATTLE_MODE_TYPE.BASE)
            {
                // During the battle tutorial the raid-style builder is used with the wave tid from
                // tutorial stage row 1, not with the normal chapter and stage tables.
                if (Singleton<BattleTutorial>.Instance.BattleTutorialing)
                {
                    DTBattleTutorialStageInfo dtTutorialStage = GameDataManager.GetClass().GetDTTutorialStageInfo(1);
                    StartWaveSinsuRaid(dtTutorialStage._nMonsterWaveInfo);
                }
                else
                {
                    StartWaveNormal();
                }
            }
            else if (eModeType == E_BATTLE_MODE_TYPE.SINSU_RAID)
            {
                StartWaveSinsuRaid(-1);
            }
            else if (eModeType == E_BATTLE_MODE_TYPE.FRIEND_RAID)
            {
                StartWaveFirendRaid();
            }
            else if (eModeType == E_BATTLE_MODE_TYPE.OPEN_FIELD)
            {
                StartWaveOpenField();
            }
            else if (eModeType == E_BATTLE_MODE_TYPE.DEFENSE_STAGE)
            {
                StartWaveDefenseStage();
            }
            else if (eModeType == E_BATTLE_MODE_TYPE.EVENT_BATTLE_DEFENSE)
            {
                StartWaveEventDefenseStage();
            }
            else if (eModeType == E_BATTLE_MODE_TYPE.EVENT_BATTLE_MOVING_DEFENSE)
            {
                StartWaveEventDefenseMovingStage();
            }
            else if (eModeType == E_BATTLE_MODE_TYPE.INFINITI_TOWER)
            {
                StartWaveInfinitiTower();
            }
            else if (eModeType == E_BATTLE_MODE_TYPE.WORLD_RAID)
            {
                StartWaveWorldRaid();
            }
        }

        m_fNowCreateDelayTime = 999.0f;
        m_bPlay = true;

        // With no wave definitions, GoNextWave takes its end path at once. In open field mode it
        // ends only if nothing is waiting in the create buffer.
        if (m_listMonsterWaveInfo.Count == 0)
            GoNextWave();
    }

    /// <summary>
    /// Builds BASE-mode waves from the table keyed by chapter, stage and current area. Each table
    /// wave becomes one MonsterWaveInfo. The mob tid array is read as zero-terminated: a first pass
    /// counts the entries and sizes the array, and a second pass fills it. Waves with no entries
    /// are not added.
    /// </summary>
    private void StartWaveNormal()
    {
        int nChapterTid = MainGameManager.GetClass().m_nNowSelectChapterTid;
        int nStageTid = MainGameManager.GetClass().m_nNowSelectStageTid;
        int nAreaNum = BattleAreaManager.GetClass().m_nNowAreaNum;

        BattleWaveAreaInfo areaWaveInfo = GameDataManager.GetClass().GetBattleWaveAreaInfo(nChapterTid, nStageTid, nAreaNum);
        if (areaWaveInfo == null)
            return;

        List<DTBattleWaveInfo> listWaves = areaWaveInfo.m_listDTBattleWaveInfos;
        for (int nWave = 0; nWave < listWaves.Count; nWave++)
        {
            DTBattleWaveInfo dtWave = listWaves[nWave];
            MonsterWaveInfo info = new MonsterWaveInfo();

            // Counting stops at the first zero tid. For example, tids {11, 12, 0, 13} give a count
            // of 2, and 13 is never read.
            int nStateCount = 0;
            for (int i = 0; i < dtWave.m_BattleWaveStateMobTids.Length; i++)
            {
                if (dtWave.m_BattleWaveStateMobTids[i] == 0)
                    break;

                nStateCount++;
            }

            if (nStateCount != 0)
                info.m_waveStates = new WaveState[nStateCount];

            for (int i = 0; i < dtWave.m_BattleWaveStateMobTids.Length; i++)
            {
                if (dtWave.m_BattleWaveStateMobTids[i] == 0)
                    break;

                DTBattleWaveMonsterInfo dtMob = GameDataManager.GetClass().GetDTBattleWaveMonsterInfo(dtWave.m_BattleWaveStateMobTids[i]);

                WaveState state = new WaveState();
                state.m_nMobUid = dtMob.m_nMobTID;
                state.m_nMobCount = dtMob.m_nMobCount;
                state.m_bBoss = dtMob.m_bBoss;
                // m_CreatePosIndex is read at the same index as the mob tid, so the two arrays are
                // treated as parallel.
                state.m_nCreatePosIndex = dtWave.m_CreatePosIndex[i];

                if (dtMob.m_bBoss)
                {
                    // Every boss found overwrites this, so the last boss in the last wave decides
                    // where a master monster will later appear.
                    m_nBossCreatePointIndex = dtWave.m_CreatePosIndex[i];
                    info.m_bBossWave = true;
                }

                info.m_waveStates[i] = state;
            }

            if (nStateCount != 0)
                m_listMonsterWaveInfo.Add(info);
        }
    }

    /// <summary>
    /// Raid-style builder for SINSU_RAID, also used by the tutorial. A waveTid of -1 means the tid
    /// from the selected stage row is used; any other value is used directly. Unlike
    /// StartWaveNormal, every table wave is added even when it has no mobs, leaving m_waveStates
    /// null, and GoNextWave spawns nothing for such a wave.
    /// </summary>
    private void StartWaveSinsuRaid(int waveTid = -1)
    {
        int nStageTid = MainGameManager.GetClass().m_nNowSelectSinsuBattleStageTid;
        int nAreaNum = BattleAreaManager.GetClass().m_nNowAreaNum;

        DTWeaponBlessingStageInfo dtStage = GameDataManager.GetClass().GetDTWeaponBlessingStageInfo(nStageTid);
        RaidBattleWaveAreaInfo areaWaveInfo = GameDataManager.GetClass().GetRaidBattleWaveAreaInfo(waveTid == -1 ? dtStage.nRaidBattleWaveTid : waveTid, nAreaNum);
        if (areaWaveInfo == null)
            return;

        List<DTRaidBattleWaveInfo> listWaves = areaWaveInfo.m_listDTRaidBattleWaveInfos;
        for (int nWave = 0; nWave < listWaves.Count; nWave++)
        {
            DTRaidBattleWaveInfo dtWave = listWaves[nWave];
            MonsterWaveInfo info = new MonsterWaveInfo();

            int nStateCount = 0;
            for (int i = 0; i < dtWave.m_BattleWaveStateMobTids.Length; i++)
            {
                if (dtWave.GetBattleWaveStateMobTids(i) == 0)
                    break;

                nStateCount++;
            }

            if (nStateCount != 0)
                info.m_waveStates = new WaveState[nStateCount];

            for (int i = 0; i < dtWave.m_BattleWaveStateMobTids.Length; i++)
            {
                if (dtWave.GetBattleWaveStateMobTids(i) == 0)
                    break;

                DTBattleWaveMonsterInfo dtMob = GameDataManager.GetClass().GetDTBattleWaveMonsterInfo(dtWave.GetBattleWaveStateMobTids(i));

                WaveState state = new WaveState();
                state.m_nMobUid = dtMob.m_nMobTID;
                state.m_nMobCount = dtMob.m_nMobCount;
                state.m_bBoss = dtMob.m_bBoss;
                state.m_nCreatePosIndex = dtWave.GetCreatePosIndex(i);

                // Overwritten on every state, so after building it holds the last state index of
                // the last wave.
                m_nBossWaveNum = i;

                if (dtMob.m_bBoss)
                {
                    m_nBossCreatePointIndex = dtWave.GetCreatePosIndex(i);
                    info.m_bBossWave = true;
                }

                info.m_waveStates[i] = state;
            }

            m_listMonsterWaveInfo.Add(info);
        }
    }

    /// <summary>
    /// Same build as the SINSU_RAID builder, but the wave tid comes from the selected AI party raid
    /// stage and the area is the current one.
    /// </summary>
    private void StartWaveFirendRaid()
    {
        int nStageTid = MainGameManager.GetClass().m_nNowSelectAiPartyRaidStageTid;
        int nAreaNum = BattleAreaManager.GetClass().m_nNowAreaNum;

        DTAiPartyRaidStageInfo dtStage = GameDataManager.GetClass().GetDTAiPartyRaidStageInfo(nStageTid);
        RaidBattleWaveAreaInfo areaWaveInfo = GameDataManager.GetClass().GetRaidBattleWaveAreaInfo(dtStage.nAiPartyRaidBattleWaveTid, nAreaNum);
        if (areaWaveInfo == null)
            return;

        List<DTRaidBattleWaveInfo> listWaves = areaWaveInfo.m_listDTRaidBattleWaveInfos;
        for (int nWave = 0; nWave < listWaves.Count; nWave++)
        {
            DTRaidBattleWaveInfo dtWave = listWaves[nWave];
            MonsterWaveInfo info = new MonsterWaveInfo();

            int nStateCount = 0;
            for (int i = 0; i < dtWave.m_BattleWaveStateMobTids.Length; i++)
            {
                if (dtWave.GetBattleWaveStateMobTids(i) == 0)
                    break;

                nStateCount++;
            }

            if (nStateCount != 0)
                info.m_waveStates = new WaveState[nStateCount];

            for (int i = 0; i < dtWave.m_BattleWaveStateMobTids.Length; i++)
            {
                if (dtWave.GetBattleWaveStateMobTids(i) == 0)
                    break;

                DTBattleWaveMonsterInfo dtMob = GameDataManager.GetClass().GetDTBattleWaveMonsterInfo(dtWave.GetBattleWaveStateMobTids(i));

                WaveState state = new WaveState();
                state.m_nMobUid = dtMob.m_nMobTID;
                state.m_nMobCount = dtMob.m_nMobCount;
                state.m_bBoss = dtMob.m_bBoss;
                state.m_nCreatePosIndex = dtWave.GetCreatePosIndex(i);

                m_nBossWaveNum = i;

                if (dtMob.m_bBoss)
                {
                    m_nBossCreatePointIndex = dtWave.GetCreatePosIndex(i);
                    info.m_bBossWave = true;
                }

                info.m_waveStates[i] = state;
            }

            m_listMonsterWaveInfo.Add(info);
        }
    }

    /// <summary>
    /// Builds open field waves by merging every table wave into one MonsterWaveInfo, so GoNextWave
    /// queues all of them together. It uses this controller's m_nAreaNum rather than the current
    /// area. m_bBoss is not assigned here, so these spawns skip the boss camera path in
    /// CreateMonster.
    /// </summary>
    private void StartWaveOpenField()
    {
        int nStageTid = MainGameManager.GetClass().m_nNowSelectOpenFieldStageTid;
        int nAreaNum = m_nAreaNum;

        DTOpenFieldStage dtStage = GameDataManager.GetClass().GetDTOpenFieldStage(nStageTid);
        RaidBattleWaveAreaInfo areaWaveInfo = GameDataManager.GetClass().GetRaidBattleWaveAreaInfo(dtStage.nRaidBattleWaveGroupTid, nAreaNum);
        if (areaWaveInfo == null)
            return;

        // info stays null when no table wave has any mob.
        MonsterWaveInfo info = null;
        List<DTRaidBattleWaveInfo> listWaves = areaWaveInfo.m_listDTRaidBattleWaveInfos;

        int nStateCount = 0;
        for (int nWave = 0; nWave < listWaves.Count; nWave++)
        {
            for (int i = 0; i < listWaves[nWave].m_BattleWaveStateMobTids.Length; i++)
            {
                if (listWaves[nWave].GetBattleWaveStateMobTids(i) == 0)
                    break;

                nStateCount++;
            }
        }

        if (nStateCount != 0)
        {
            if (info == null)
                info = new MonsterWaveInfo();

            info.m_waveStates = new WaveState[nStateCount];
        }

        // nStateIndex runs across all waves. For example, waves with 2 and 3 mobs fill slots 0–1
        // and then 2–4 of a 5-slot array.
        int nStateIndex = 0;
        for (int nWave = 0; nWave < listWaves.Count; nWave++)
        {
            DTRaidBattleWaveInfo dtWave = listWaves[nWave];

            for (int i = 0; i < dtWave.m_BattleWaveStateMobTids.Length; i++)
            {
                if (dtWave.GetBattleWaveStateMobTids(i) == 0)
                    break;

                DTBattleWaveMonsterInfo dtMob = GameDataManager.GetClass().GetDTBattleWaveMonsterInfo(dtWave.GetBattleWaveStateMobTids(i));

                WaveState state = new WaveState();
                state.m_nMobUid = dtMob.m_nMobTID;
                state.m_nMobCount = dtMob.m_nMobCount;
                state.m_nCreatePosIndex = dtWave.GetCreatePosIndex(i);

                info.m_waveStates[nStateIndex] = state;
                nStateIndex++;
            }
        }

        // Added whenever table rows exist. If every row is empty, info is null, and GoNextWave
        // skips null entries.
        if (listWaves.Count != 0)
            m_listMonsterWaveInfo.Add(info);
    }

    /// <summary>
    /// Builds DEFENSE_STAGE waves from the row for the current town and selected defense level, one
    /// MonsterWaveInfo per table wave.
    /// </summary>
    private void StartWaveDefenseStage()
    {
        the_nine_define.E_DEFENSE_STAGE_LEVEL eLevel = MainGameManager.GetClass().m_eNowSelectDefenseLevel;
        int nTownTid = MainGameManager.GetClass().m_townInfo.town_tid;
        int nAreaNum = m_nAreaNum;

        DTDefenseStageInfo dtStage = GameDataManager.GetClass().GetDTDefenseStageInfo(nTownTid, eLevel);
        RaidBattleWaveAreaInfo areaWaveInfo = GameDataManager.GetClass().GetRaidBattleWaveAreaInfo(dtStage.nRaidBattleWaveTid, nAreaNum);
        if (areaWaveInfo == null)
            return;

        List<DTRaidBattleWaveInfo> listWaves = areaWaveInfo.m_listDTRaidBattleWaveInfos;
        for (int nWave = 0; nWave < listWaves.Count; nWave++)
        {
            DTRaidBattleWaveInfo dtWave = listWaves[nWave];
            MonsterWaveInfo info = new MonsterWaveInfo();

            int nStateCount = 0;
            for (int i = 0; i < dtWave.m_BattleWaveStateMobTids.Length; i++)
            {
                if (dtWave.GetBattleWaveStateMobTids(i) == 0)
                    break;

                nStateCount++;
            }

            if (nStateCount != 0)
                info.m_waveStates = new WaveState[nStateCount];

            for (int i = 0; i < dtWave.m_BattleWaveStateMobTids.Length; i++)
            {
                if (dtWave.GetBattleWaveStateMobTids(i) == 0)
                    break;

                DTBattleWaveMonsterInfo dtMob = GameDataManager.GetClass().GetDTBattleWaveMonsterInfo(dtWave.GetBattleWaveStateMobTids(i));

                WaveState state = new WaveState();
                state.m_nMobUid = dtMob.m_nMobTID;
                state.m_nMobCount = dtMob.m_nMobCount;
                state.m_bBoss = dtMob.m_bBoss;
                state.m_nCreatePosIndex = dtWave.GetCreatePosIndex(i);

                // Here the stored value is the state index minus one. GoNextWave subtracts one
                // more before comparing it with the wave count.
                m_nBossWaveNum = i - 1;

                if (dtMob.m_bBoss)
                {
                    m_nBossCreatePointIndex = dtWave.GetCreatePosIndex(i);
                    info.m_bBossWave = true;
                }

                info.m_waveStates[i] = state;
            }

            m_listMonsterWaveInfo.Add(info);
        }
    }

    /// <summary>
    /// Builds EVENT_BATTLE_DEFENSE waves from the selected event stage, using this controller's
    /// m_nAreaNum.
    /// </summary>
    private void StartWaveEventDefenseStage()
    {
        int nAreaNum = m_nAreaNum;

        DTStageEventDefenceInfo dtStage = GameDataManager.GetClass().GetDTStageEventDefenceInfo(MainGameManager.GetClass().m_nNowSelectEventDefenseStageTid);
        RaidBattleWaveAreaInfo areaWaveInfo = GameDataManager.GetClass().GetRaidBattleWaveAreaInfo(dtStage.nRaidBattleWaveTid, nAreaNum);
        if (areaWaveInfo == null)
            return;

        List<DTRaidBattleWaveInfo> listWaves = areaWaveInfo.m_listDTRaidBattleWaveInfos;
        for (int nWave = 0; nWave < listWaves.Count; nWave++)
        {
            DTRaidBattleWaveInfo dtWave = listWaves[nWave];
            MonsterWaveInfo info = new MonsterWaveInfo();

            int nStateCount = 0;
            for (int i = 0; i < dtWave.m_BattleWaveStateMobTids.Length; i++)
            {
                if (dtWave.GetBattleWaveStateMobTids(i) == 0)
                    break;

                nStateCount++;
            }

            if (nStateCount != 0)
                info.m_waveStates = new WaveState[nStateCount];

            for (int i = 0; i < dtWave.m_BattleWaveStateMobTids.Length; i++)
            {
                if (dtWave.GetBattleWaveStateMobTids(i) == 0)
                    break;

                DTBattleWaveMonsterInfo dtMob = GameDataManager.GetClass().GetDTBattleWaveMonsterInfo(dtWave.GetBattleWaveStateMobTids(i));

                WaveState state = new WaveState();
                state.m_nMobUid = dtMob.m_nMobTID;
                state.m_nMobCount = dtMob.m_nMobCount;
                state.m_bBoss = dtMob.m_bBoss;
                state.m_nCreatePosIndex = dtWave.GetCreatePosIndex(i);

                m_nBossWaveNum = i;

                if (dtMob.m_bBoss)
                {
                    m_nBossCreatePointIndex = dtWave.GetCreatePosIndex(i);
                    info.m_bBossWave = true;
                }

                info.m_waveStates[i] = state;
            }

            m_listMonsterWaveInfo.Add(info);
        }
    }

    /// <summary>
    /// Builds EVENT_BATTLE_MOVING_DEFENSE waves from the selected escort stage row, using the
    /// current area number.
    /// </summary>
    private void StartWaveEventDefenseMovingStage()
    {
        int nStageTid = MainGameManager.GetClass().m_nNowSelectEventDefenseMovingStageTid;
        int nAreaNum = BattleAreaManager.GetClass().m_nNowAreaNum;

        DTStageEventEscortInfo dtStage = GameDataManager.GetClass().GetDTStageEventEscortInfo(nStageTid);
        RaidBattleWaveAreaInfo areaWaveInfo = GameDataManager.GetClass().GetRaidBattleWaveAreaInfo(dtStage.nRaidBattleWaveTid, nAreaNum);
        if (areaWaveInfo == null)
            return;

        List<DTRaidBattleWaveInfo> listWaves = areaWaveInfo.m_listDTRaidBattleWaveInfos;
        for (int nWave = 0; nWave < listWaves.Count; nWave++)
        {
            DTRaidBattleWaveInfo dtWave = listWaves[nWave];
            MonsterWaveInfo info = new MonsterWaveInfo();

            int nStateCount = 0;
            for (int i = 0; i < dtWave.m_BattleWaveStateMobTids.Length; i++)
            {
                if (dtWave.GetBattleWaveStateMobTids(i) == 0)
                    break;

                nStateCount++;
            }

            if (nStateCount != 0)
                info.m_waveStates = new WaveState[nStateCount];

            for (int i = 0; i < dtWave.m_BattleWaveStateMobTids.Length; i++)
            {
                if (dtWave.GetBattleWaveStateMobTids(i) == 0)
                    break;

                DTBattleWaveMonsterInfo dtMob = GameDataManager.GetClass().GetDTBattleWaveMonsterInfo(dtWave.GetBattleWaveStateMobTids(i));

                WaveState state = new WaveState();
                state.m_nMobUid = dtMob.m_nMobTID;
                state.m_nMobCount = dtMob.m_nMobCount;
                state.m_bBoss = dtMob.m_bBoss;
                state.m_nCreatePosIndex = dtWave.GetCreatePosIndex(i);

                m_nBossWaveNum = i;

                if (dtMob.m_bBoss)
                {
                    m_nBossCreatePointIndex = dtWave.GetCreatePosIndex(i);
                    info.m_bBossWave = true;
                }

                info.m_waveStates[i] = state;
            }

            m_listMonsterWaveInfo.Add(info);
        }
    }

    /// <summary>
    /// Builds INFINITI_TOWER waves from the selected tower stage, using this controller's
    /// m_nAreaNum. The last state index also drives the wave alarm in GoNextWave.
    /// </summary>
    private void StartWaveInfinitiTower()
    {
        int nAreaNum = m_nAreaNum;

        DTStageTowerInfo dtStage = GameDataManager.GetClass().GetDTStageTowerInfoForTid(MainGameManager.GetClass().m_nNowSelectInfinityTowerStageTid);
        RaidBattleWaveAreaInfo areaWaveInfo = GameDataManager.GetClass().GetRaidBattleWaveAreaInfo(dtStage.raidBattleWaveGroupTid, nAreaNum);
        if (areaWaveInfo == null)
            return;

        List<DTRaidBattleWaveInfo> listWaves = areaWaveInfo.m_listDTRaidBattleWaveInfos;
        for (int nWave = 0; nWave < listWaves.Count; nWave++)
        {
            DTRaidBattleWaveInfo dtWave = listWaves[nWave];
            MonsterWaveInfo info = new MonsterWaveInfo();

            int nStateCount = 0;
            for (int i = 0; i < dtWave.m_BattleWaveStateMobTids.Length; i++)
            {
                if (dtWave.GetBattleWaveStateMobTids(i) == 0)
                    break;

                nStateCount++;
            }

            if (nStateCount != 0)
                info.m_waveStates = new WaveState[nStateCount];

            for (int i = 0; i < dtWave.m_BattleWaveStateMobTids.Length; i++)
            {
                if (dtWave.GetBattleWaveStateMobTids(i) == 0)
                    break;

                DTBattleWaveMonsterInfo dtMob = GameDataManager.GetClass().GetDTBattleWaveMonsterInfo(dtWave.GetBattleWaveStateMobTids(i));

                WaveState state = new WaveState();
                state.m_nMobUid = dtMob.m_nMobTID;
                state.m_nMobCount = dtMob.m_nMobCount;
                state.m_bBoss = dtMob.m_bBoss;
                state.m_nCreatePosIndex = dtWave.GetCreatePosIndex(i);

                m_nBossWaveNum = i;

                if (dtMob.m_bBoss)
                {
                    m_nBossCreatePointIndex = dtWave.GetCreatePosIndex(i);
                    info.m_bBossWave = true;
                }

                info.m_waveStates[i] = state;
            }

            m_listMonsterWaveInfo.Add(info);
        }
    }

    /// <summary>
    /// Builds WORLD_RAID waves by merging every table wave into one entry, as the open field
    /// builder does, but it also copies m_bBoss. WORLD_RAID falls through to ProcBaseMode, so the
    /// boss is created through OnCreateMonsterAsync, which sets its HP from the shared world boss
    /// HP.
    /// </summary>
    private void StartWaveWorldRaid()
    {
        int nStageTid = MainGameManager.GetClass().m_nNowWorldRaidStageTid;
        int nAreaNum = m_nAreaNum;

        DTWorldRaidStageInfo dtStage = GameDataManager.GetClass().GetDTWorldRaidStageInfo(nStageTid);
        RaidBattleWaveAreaInfo areaWaveInfo = GameDataManager.GetClass().GetRaidBattleWaveAreaInfo(dtStage.nRaidBattleWaveTid, nAreaNum);
        if (areaWaveInfo == null)
            return;

        MonsterWaveInfo info = null;
        List<DTRaidBattleWaveInfo> listWaves = areaWaveInfo.m_listDTRaidBattleWaveInfos;

        int nStateCount = 0;
        for (int nWave = 0; nWave < listWaves.Count; nWave++)
        {
            for (int i = 0; i < listWaves[nWave].m_BattleWaveStateMobTids.Length; i++)
            {
                if (listWaves[nWave].GetBattleWaveStateMobTids(i) == 0)
                    break;

                nStateCount++;
            }
        }

        if (nStateCount != 0)
        {
            if (info == null)
                info = new MonsterWaveInfo();

            info.m_waveStates = new WaveState[nStateCount];
        }

        int nStateIndex = 0;
        for (int nWave = 0; nWave < listWaves.Count; nWave++)
        {
            DTRaidBattleWaveInfo dtWave = listWaves[nWave];

            for (int i = 0; i < dtWave.m_BattleWaveStateMobTids.Length; i++)
            {
                if (dtWave.GetBattleWaveStateMobTids(i) == 0)
                    break;

                DTBattleWaveMonsterInfo dtMob = GameDataManager.GetClass().GetDTBattleWaveMonsterInfo(dtWave.GetBattleWaveStateMobTids(i));

                WaveState state = new WaveState();
                state.m_nMobUid = dtMob.m_nMobTID;
                state.m_nMobCount = dtMob.m_nMobCount;
                state.m_nCreatePosIndex = dtWave.GetCreatePosIndex(i);
                state.m_bBoss = dtMob.m_bBoss;

                info.m_waveStates[nStateIndex] = state;
                nStateIndex++;
            }
        }

        if (listWaves.Count != 0)
            m_listMonsterWaveInfo.Add(info);
    }

    /// <summary>
    /// Queues one extra monster of the given tid at a random appear point. It is ignored once the
    /// waves have ended. Random.Range with ints excludes the upper bound, so the index is in [0,
    /// Count).
    /// </summary>
    public void AddOpenFieldWave(int nMobTid)
    {
        if (m_bEndWave == true)
            return;

        WaveState state = new WaveState();
        state.m_nMobUid = nMobTid;
        state.m_nMobCount = 1;
        state.m_nCreatePosIndex = UnityEngine.Random.Range(0, m_mobAppearPointList.m_listAppearPointInfo.Count);

        m_listCreateBuffer.Add(state);
    }

    // Use this for initialization

    void Awake()
    {
        // The wave count starts at -1 so the first GoNextWave selects wave 0. The parent object
        // must carry a BattleAreaInfo, whose type decides whether this area sends the stage clear.
        m_mobAppearPointList = this.gameObject.GetComponentInChildren<MonsterAppearPointList>();

        m_nNowWaveCount = -1;

        BattleAreaInfo areaInfo = transform.parent.gameObject.GetComponent<BattleAreaInfo>();

        if (areaInfo.m_eAreaType == AREA_TYPE.END)
            m_bEndCheck = true;

        m_fNowCreateDelayTime = 999.0f;

        // In test mode the Inspector-filled wave list is kept, so StartWave can run it without the
        // game tables.
        if (MainGameManager.GetClass().m_bTestMode == false)
            m_listMonsterWaveInfo.Clear();
    }

    /// <summary>
    /// Applies mode-specific spawn settings: FRIEND_RAID spawns with no delay, and only
    /// DEFENSE_STAGE keeps the batch-spawn path on.
    /// </summary>
    void Start()
    {
        if (BattleSceneManager.GetClass() != null)
        {
            if (BattleSceneManager.GetClass().m_battleModeType == E_BATTLE_MODE_TYPE.FRIEND_RAID)
            {
                m_fCreateDelayTime = 0.0f;
            }

            if (BattleSceneManager.GetClass().m_battleModeType != E_BATTLE_MODE_TYPE.DEFENSE_STAGE)
            {
                m_bFirstCreate = false;
            }
        }
    }

    // Update is called once per frame
    void Update()
    {
        // While the game is paused or this area is not playing, no timers advance and nothing
        // spawns.
        if (MainGameManager.GetClass().m_bPause == true)
        {
            return;
        }

        if (m_bPlay == false)
        {
            return;
        }

		// OPEN_FIELD and EVENT_BATTLE_DEFENSE have their own loops; every other mode uses
		// ProcBaseMode.
		if (BattleSceneManager.GetClass().m_battleModeType == E_BATTLE_MODE_TYPE.OPEN_FIELD) 
		{
			ProcOpenFieldMode ();
		}
		else if( BattleSceneManager.GetClass().m_battleModeType == E_BATTLE_MODE_TYPE.EVENT_BATTLE_DEFENSE )
        {
            ProcEventBattleDefenseMode();
        }
        else
        {
            ProcBaseMode();	
        }
    }


    /// <summary>
    /// Per-frame spawn loop for most modes, running only in the PLAY state with no area event
    /// playing. It moves to the next wave when nothing is alive or pending, or when a lone boss is
    /// the only monster left and nothing is pending. Otherwise, if under the cap, it spawns from
    /// the front of the buffer through the async coroutine.
    /// </summary>
    void ProcBaseMode() 
	{
		if (BattleSceneManager.GetClass().m_battleState != E_BATTLE_STATE.PLAY)
			return;

		// During an area event neither the delay timer nor the waves advance.
		if (BattleAreaManager.GetClass().GetNowAreaInfo ().CheckAreaEventPlaying ())
			return;
		//EndCheck
		if (m_bEndWave == true) {
		}
		else 
		{
			// For example, with the buffer empty and only the boss alive, the next wave's monsters
			// are queued while the boss stays.
			if (m_listMonster.Count == 0 && m_listCreateBuffer.Count == 0) {
				GoNextWave ();
			}
			//보스 무시,  다 쓰러트렸으면 다음 단계
			else if (m_listMonster.Count == 1 &&
				m_listCreateBuffer.Count == 0 &&
				m_listMonster [0].gameObject.GetComponent<Character> ().m_bBoss) {
				GoNextWave ();
			}
			//몬스터가 규정치 이상으로 많으면 쉰다
			else if (m_nLimitMonsterCount <= m_listMonster.Count) {
			}
			else
			{
				// Both branches look only at the first buffer entry because of the break. An entry
				// already loading is not started again; OnCreateMonsterAsync removes it when
				// loading finishes. Copies of the same WaveState share m_bCreateing, so they spawn
				// one after another.
				if (m_fNowCreateDelayTime >= m_fCreateDelayTime) {
					// The batch branch resets the delay every time it runs, even when the front
					// entry was already loading. It stays on until the buffer is empty.
					if (m_bFirstCreate) 
					{
						for (int i = 0; i < m_listCreateBuffer.Count; i++) {
							WaveState state = m_listCreateBuffer [i];
							if (!state.m_bCreateing) {
								state.m_bCreateing = true;
								StartCoroutine (CreateMonsterAsync (state));
							}

							break;
						}

						m_fNowCreateDelayTime = 0.0f;

						if (m_listCreateBuffer.Count == 0) {
							m_bFirstCreate = false;
						}
					} else {
						// After the batch phase, the timer is reset only when a spawn is actually
						// attempted.
						for (int i = 0; i < m_listCreateBuffer.Count; i++) {
							WaveState state = m_listCreateBuffer [i];
							if (m_fNowCreateDelayTime >= m_fCreateDelayTime) {
								m_fNowCreateDelayTime = 0.0f;
								if (!state.m_bCreateing) {
									state.m_bCreateing = true;
									StartCoroutine (CreateMonsterAsync (state));
								}
							}

							break;
						}
					}
				}

				// The timer keeps growing while spawning waits, so the next spawn is not delayed
				// further once a slot opens.
				m_fNowCreateDelayTime += Time.deltaTime;
			}
		}
    }

	/// <summary>
	/// Open field spawn loop. It has no battle-state or area-event check and uses the synchronous
	/// CreateMonster. It spawns only while this controller's area is the current one. A pending
	/// entry is removed only when creation succeeds, so a failed spawn is retried after the next
	/// delay.
	/// </summary>
	void ProcOpenFieldMode() 
	{
		if (m_bEndWave == true) {
		} else {
			if (m_listMonster.Count == 0 && m_listCreateBuffer.Count == 0) {
				GoNextWave ();
				return;
			}
			else if (m_nLimitMonsterCount <= m_listMonster.Count) 
			{
			}
			else
			{
				// This returns before the timer increment, so the delay clock stops while the
				// player is in another area.
				if(m_nAreaNum != BattleAreaManager.GetClass().m_nNowAreaNum)
				{	
					return;
				}
					
				for(int i = 0 ; i < m_listCreateBuffer.Count ; i++)
				{
					WaveState state = m_listCreateBuffer[i];
					if(m_fNowCreateDelayTime >= m_fCreateDelayTime)
					{
						m_fNowCreateDelayTime = 0.0f;
						if(CreateMonster(state))
						{
							m_listCreateBuffer.Remove(state);
						}	
					}

					break;
				}

				m_fNowCreateDelayTime += Time.deltaTime;
			}
		}
	}

    /// <summary>
    /// EVENT_BATTLE_DEFENSE loop, running in the PLAY or EVENT state. Besides moving on when
    /// everything is cleared, it forces the next wave when the gap timer expires, even with
    /// monsters alive. The first wave can be spawned as a synchronous batch up to the cap; later
    /// spawns come one per delay from the front of the buffer.
    /// </summary>
    void ProcEventBattleDefenseMode()
    {
        if (BattleSceneManager.GetClass().m_battleState != E_BATTLE_STATE.PLAY && 
            BattleSceneManager.GetClass().m_battleState != E_BATTLE_STATE.EVENT )
            return;

        if (BattleAreaManager.GetClass().GetNowAreaInfo().CheckAreaEventPlaying())
            return;


        if (m_bEndWave == false)
        {
            if (m_listMonster.Count == 0 && m_listCreateBuffer.Count == 0)
            {
                GoNextWave();
            }
            else
            {
                // This uses fixedDeltaTime, not deltaTime, so the gap counts Updates rather than
                // real time. For example, a gap of 30 with a fixedDeltaTime of 0.02 forces a wave
                // after 1500 Updates at any frame rate.
                m_fNowNextWaveGapTime += Time.fixedDeltaTime;
                if (m_fNowNextWaveGapTime >= m_fGoNextWaveGapTime)
                {
                    GoNextWave();
                    m_fNowNextWaveGapTime = 0.0f;
                }
                else if (m_nLimitMonsterCount <= m_listMonster.Count)
                {

                }
                else
                {
                    if (m_fNowCreateDelayTime >= m_fCreateDelayTime)
                    {
                        // The batch creates monsters from the buffer in order until the cap is
                        // reached. It then removes as many leading buffer entries as there are
                        // live monsters.
                        if (m_bFirstCreate)
                        {
                            if (m_fNowCreateDelayTime >= m_fCreateDelayTime)
                            {
                                for (int i = 0; i < m_listCreateBuffer.Count; i++)
                                {
                                    WaveState state = m_listCreateBuffer[i];

                                    CreateMonster(state);

                                    if (m_nLimitMonsterCount <= m_listMonster.Count)
                                        break;
                                }

                                m_listCreateBuffer.RemoveRange(0, m_listMonster.Count);

                                m_fNowCreateDelayTime = 0.0f;


                                m_bFirstCreate = false;
                            }
                        }
                        else
                        {
                            // After the batch, one spawn per delay from the front entry. The entry
                            // is removed only on success.
                            for (int i = 0; i < m_listCreateBuffer.Count; i++)
                            {
                                WaveState state = m_listCreateBuffer[i];
                                if (m_fNowCreateDelayTime >= m_fCreateDelayTime)
                                {
                                    m_fNowCreateDelayTime = 0.0f;
                                    if (CreateMonster(state))
                                    {
                                        m_listCreateBuffer.Remove(state);
                                    }
                                }

                                break;
                            }
                        }
                    }

                    m_fNowCreateDelayTime += Time.deltaTime;
                }
            }
        }
    }

    /// <summary>
    /// True from the moment a boss leaves m_listMonster through RemoveMonsterForListEx.
    /// </summary>
    public bool BossDie
    {
        get
        {
            return m_bBossDie;
        }
    }

    /// <summary>
    /// Moves to the next wave. With no wave definitions at all, it ends the area; open field also
    /// waits for an empty buffer. Otherwise it increments the wave count and adds each state of
    /// that wave to the buffer once per mob. Past the last wave, infinite mode reuses the last
    /// definition; otherwise the area ends only when no monster is alive, and the count is stepped
    /// back.
    /// </summary>
    public void GoNextWave()
    {
        if (m_listMonsterWaveInfo.Count == 0)
        {
			if (BattleSceneManager.GetClass ().m_battleModeType == E_BATTLE_MODE_TYPE.OPEN_FIELD) {
				if (m_listCreateBuffer.Count == 0) {
					m_bPlay = false;
					m_bEndWave = true;
					m_bRunEndProc = true;
					// WaveIsEnd is scheduled with Invoke rather than called directly, so it runs
					// after this call returns and then decrements the wave count.
					Invoke ("WaveIsEnd", 0.0f);

					BattleAreaManager.GetClass ().GetNowAreaInfo ().EndArea ();

					return;
				}
			}
			else
			{
				m_bPlay = false;
				m_bEndWave = true;
				m_bRunEndProc = true;
				Invoke ("WaveIsEnd", 0.0f);

				BattleAreaManager.GetClass ().GetNowAreaInfo ().EndArea ();

				return;
			}
        }

        // Arms an immediate first spawn for the new wave; 9999 exceeds any delay set in this
        // class.
        m_fNowCreateDelayTime = 9999.0f;
        m_nNowWaveCount++;


        if (BattleSceneManager.GetClass().m_battleModeType == E_BATTLE_MODE_TYPE.DEFENSE_STAGE ||
            BattleSceneManager.GetClass().m_battleModeType == E_BATTLE_MODE_TYPE.INFINITI_TOWER)
        {
            // For example, with m_nBossWaveNum 4 the alarm text shows when the wave count becomes
            // 3.
            if (m_nNowWaveCount == m_nBossWaveNum-1)
            {
                BattleSceneUIManager.GetClass().ShowWaveAlarm(1, GameDataManager.GetClass().GetText(29382), string.Empty);
            }
        }
        MonsterWaveInfo info = null;

        //info가 null값이 들어있으면 지금까지 나온 몬스터가 멈춘다. -1을 하지 않으면 bossKill이 되질않음
        if (m_nNowWaveCount >= m_listMonsterWaveInfo.Count)
        {
            if (m_bInfinityWave == true)
            {
                info = m_listMonsterWaveInfo[m_listMonsterWaveInfo.Count - 1];
            }
            else
            {
                // If monsters are still alive, nothing ends. With a lone boss left, ProcBaseMode
                // calls this again each frame and takes this path until the boss is removed.
                if (m_listMonster.Count == 0)
                {
					if (BattleSceneManager.GetClass ().m_battleModeType == E_BATTLE_MODE_TYPE.OPEN_FIELD) {
						if (m_listCreateBuffer.Count == 0) {
							m_bRunEndProc = true;
							m_bEndWave = true;
							Invoke ("WaveIsEnd", 0.0f);

							BattleAreaManager.GetClass ().GetNowAreaInfo ().EndArea ();
						}
					}
                    else
                    {
                        m_bRunEndProc = true;
                        m_bEndWave = true;
                        Invoke("WaveIsEnd", 0.0f);

                        BattleAreaManager.GetClass().GetNowAreaInfo().EndArea();
                    }
                }

                //없는 몬스터 정보를 넘어가지 않기 위해
                m_nNowWaveCount--;
                return;
            }
        }

        // Takes the definition at the new index unless the infinite-wave branch already chose the
        // last one.
        if (info == null)
            info = m_listMonsterWaveInfo[m_nNowWaveCount];

        if (info != null && info.m_waveStates != null)
        {
            for (int i = 0; i < info.m_waveStates.Length; i++)
            {
                WaveState state = info.m_waveStates[i];

                if (state != null)
                {
                    // The same state object is added m_nMobCount times. For example, a count of 3
                    // gives three buffer entries that refer to one object.
                    for (int j = 0; j < state.m_nMobCount; j++)
                    {
                        m_listCreateBuffer.Add(state);
                    }
                }
            }
        }
    }

    /// <summary>
    /// Synchronously creates the monster for one state at its appear point and configures it: boss
    /// or master camera, AI start and facing toward the selected player character. It then adds the
    /// monster to m_listMonster. It returns false without changing anything when there are no
    /// appear points or nothing was created. Callers, not this method, remove the state from the
    /// buffer.
    /// </summary>
    public bool CreateMonster(WaveState state)
    {
        if (m_mobAppearPointList == null)
        {
            return false;
        }

        GameObject objMob = null;

		// The appear point's transform is passed by ref, so CharacterManager can replace that
		// field on the shared appear point entry.
		CharacterManager.GetClass().CreateMonster(state.m_nMobUid, ref m_mobAppearPointList.m_listAppearPointInfo[state.m_nCreatePosIndex].m_trans, out objMob, false);

        if (objMob == null)
        {
            return false;
        }

        Character character = objMob.GetComponent<Character>();
        // The creation transform is recorded on the character.
        character.m_bornTransform = m_mobAppearPointList.m_listAppearPointInfo[state.m_nCreatePosIndex].m_trans;

        if (state.m_bBoss)
        {
            character.m_bBoss = true;

            // The boss intro camera is used only in these modes; open field, infinity tower and
            // world raid bosses get only the flag here.
            if (BattleSceneManager.GetClass().m_battleModeType == E_BATTLE_MODE_TYPE.BASE
                || BattleSceneManager.GetClass().m_battleModeType == E_BATTLE_MODE_TYPE.FRIEND_RAID
                || BattleSceneManager.GetClass().m_battleModeType == E_BATTLE_MODE_TYPE.SINSU_RAID
                || BattleSceneManager.GetClass().m_battleModeType == E_BATTLE_MODE_TYPE.DEFENSE_STAGE
                || BattleSceneManager.GetClass().m_battleModeType == E_BATTLE_MODE_TYPE.EVENT_BATTLE_DEFENSE
                || BattleSceneManager.GetClass().m_battleModeType == E_BATTLE_MODE_TYPE.EVENT_BATTLE_MOVING_DEFENSE)
            {
                // The area's boss appear sequence takes priority. Otherwise the camera follows the
                // BipRoot bone when the character has one, and the object itself if not.
                if(BattleAreaManager.GetClass().GetNowAreaInfo().m_bossAppearSequence != null)
                {
                    BattleAreaManager.GetClass().GetNowAreaInfo().MakeBossAppearSequence(character);
                }
                else
                {
                    if (character.m_boneLinks == null)
                    {
                        BattleAreaManager.GetClass().GetNowAreaInfo().SetCamProperty(CAM_USE_TYPE.BOSS_EVENT, objMob, character);
                    }
                    else
                    {
                        if (character.m_boneLinks.m_BipRoot == null)
                        {
                            BattleAreaManager.GetClass().GetNowAreaInfo().SetCamProperty(CAM_USE_TYPE.BOSS_EVENT, objMob, character);
                        }
                        else
                        {
                            BattleAreaManager.GetClass().GetNowAreaInfo().SetCamProperty(CAM_USE_TYPE.BOSS_EVENT, character.m_boneLinks.m_BipRoot.gameObject, character);
                        }
                    }
                }
            }
        }
        else if (state.m_bMaster)
        {
            //카메라를 자기 자신으로 셋팅
            if (character.m_boneLinks == null)
            {
                // Master camera targeting uses the same BipRoot-or-object choice as the boss path.
                BattleAreaManager.GetClass().GetNowAreaInfo().SetCamProperty(CAM_USE_TYPE.MASTER_EVENT, objMob, character);
            }
            else
            {
                if (character.m_boneLinks.m_BipRoot == null)
                {
                    BattleAreaManager.GetClass().GetNowAreaInfo().SetCamProperty(CAM_USE_TYPE.MASTER_EVENT, objMob, character);
                }
                else
                {
                    BattleAreaManager.GetClass().GetNowAreaInfo().SetCamProperty(CAM_USE_TYPE.MASTER_EVENT, character.m_boneLinks.m_BipRoot.gameObject, character);
                }
            }

            // Because a master also gets m_bBoss, RemoveMonsterForListEx treats its removal as a
            // boss death, ending the wave and killing the rest.
            character.m_bBoss = true;
            character.m_bMaster = true;
        }
        else
        {
            character.m_bBoss = false;
        }

        AiController ai = objMob.GetComponent<AiController>();

        if (ai != null)
        {
            // Open field only: turns on the chase-area check, and marks monsters that are targets
            // of the open field quest with a red battle mark. Every monster's name is shown in
            // white.
            if (BattleSceneManager.GetClass().m_battleModeType == E_BATTLE_MODE_TYPE.OPEN_FIELD)
            {
                ai.ActiveCheckChaseArea();

                int nMobTid = character.m_charStatus.m_dtMonsterInfo.nTid;

                if (MainGameManager.GetClass().GetQuestManager().ContainsOpenfieldTargetMonster(nMobTid) == true)
                {
                    character.ShowBattleMark(true, Color.red);
                    character.SetDisplayNameColor(Color.white);
                }
                else
                {
                    character.SetDisplayNameColor(Color.white);                    
                }
            }

            ai.Play(AiController.E_AI_PLAY_TYPE.NORMAL);
        }
        
        //캐릭터 신규 생성하면서 방향 고정하기
        Vector3 direction = CharacterManager.GetClass().m_NowSelectChar.transform.position - objMob.transform.position;
        // The vector from monster to player is normalised before its y is zeroed, so it is no
        // longer unit length. LookRotation uses only its direction, which now turns the monster
        // around the vertical axis only.
        direction.Normalize();
        direction.y = 0;
        Quaternion lookRotation = Quaternion.LookRotation(direction);
        objMob.transform.rotation = lookRotation;

        // The yaw just applied is also passed to the character's own direction state.
        character.SetDirection(objMob.transform.eulerAngles.y);

        // Only non-boss monsters get their _Dissolve value set to 0 here; bosses keep theirs.
        if( !character.m_bBoss )
            character.SetShaderValue("_Dissolve", 0.0f);

        m_listMonster.Add(objMob);

        return true;
    }

    /// <summary>
    /// Callback that CharacterManager.CreateMonsterAsync invokes when a queued monster has loaded.
    /// It does the same setup as CreateMonster, and in WORLD_RAID it also loads the shared boss HP.
    /// It then removes one copy of the state from the buffer and clears m_bCreateing so the next
    /// copy can start. objMob is used without a null check.
    /// </summary>
    public void OnCreateMonsterAsync(WaveState state, GameObject objMob)
    {
        Character character = objMob.GetComponent<Character>();
        character.m_bornTransform = m_mobAppearPointList.m_listAppearPointInfo[state.m_nCreatePosIndex].m_trans;

        if (state.m_bBoss)
        {
            character.m_bBoss = true;

            if (BattleSceneManager.GetClass().m_battleModeType == E_BATTLE_MODE_TYPE.BASE
                || BattleSceneManager.GetClass().m_battleModeType == E_BATTLE_MODE_TYPE.FRIEND_RAID
                || BattleSceneManager.GetClass().m_battleModeType == E_BATTLE_MODE_TYPE.SINSU_RAID
                || BattleSceneManager.GetClass().m_battleModeType == E_BATTLE_MODE_TYPE.DEFENSE_STAGE
                || BattleSceneManager.GetClass().m_battleModeType == E_BATTLE_MODE_TYPE.EVENT_BATTLE_DEFENSE
                || BattleSceneManager.GetClass().m_battleModeType == E_BATTLE_MODE_TYPE.EVENT_BATTLE_MOVING_DEFENSE)
            {
                if (BattleAreaManager.GetClass().GetNowAreaInfo().m_bossAppearSequence != null)
                {
                    BattleAreaManager.GetClass().GetNowAreaInfo().MakeBossAppearSequence(character);
                }
                else
                {
                    if (character.m_boneLinks == null)
                    {
                        BattleAreaManager.GetClass().GetNowAreaInfo().SetCamProperty(CAM_USE_TYPE.BOSS_EVENT, objMob, character);
                    }
                    else
                    {
                        if (character.m_boneLinks.m_BipRoot == null)
                        {
                            BattleAreaManager.GetClass().GetNowAreaInfo().SetCamProperty(CAM_USE_TYPE.BOSS_EVENT, objMob, character);
                        }
                        else
                        {
                            BattleAreaManager.GetClass().GetNowAreaInfo().SetCamProperty(CAM_USE_TYPE.BOSS_EVENT, character.m_boneLinks.m_BipRoot.gameObject, character);
                        }
                    }
                }
            }
            else if (BattleSceneManager.GetClass().m_battleModeType == E_BATTLE_MODE_TYPE.WORLD_RAID)
            {
                // A world boss starts from the shared remaining HP held by MainGameManager, not
                // from full HP.
                character.m_charStatus.m_lNowHp = MainGameManager.GetClass().m_nNowWorldBossRemainHp;
                character.SetHpGauage();

                // The ratio is computed in double because HP is a long, clamped to 1, and shown as
                // 0.9999 when HP is not exactly max. For example, 999,999,999 of 1,000,000,000
                // rounds to 1.0f as a float, so it shows 0.9999 and the bar never looks full.
                float fValue = (float)((double)character.m_charStatus.m_lNowHp / (double)character.m_charStatus.m_lMaxHp);
                if (fValue >= 1.0f)
                {
                    fValue = 1.0f;

                    if (character.m_charStatus.m_lNowHp != character.m_charStatus.m_lMaxHp)
                    {
                        fValue = 0.9999f;
                    }
                }
                BattleSceneUIManager.GetClass().SetBossHpRate(BossHpInfo.E_HP_TYPE.WORLD_BOSS, fValue);
            }
        }
        else if (state.m_bMaster)
        {
            //카메라를 자기 자신으로 셋팅
            if (character.m_boneLinks == null)
            {
                BattleAreaManager.GetClass().GetNowAreaInfo().SetCamProperty(CAM_USE_TYPE.MASTER_EVENT, objMob, character);
            }
            else
            {
                if (character.m_boneLinks.m_BipRoot == null)
                {
                    BattleAreaManager.GetClass().GetNowAreaInfo().SetCamProperty(CAM_USE_TYPE.MASTER_EVENT, objMob, character);
                }
                else
                {
                    BattleAreaManager.GetClass().GetNowAreaInfo().SetCamProperty(CAM_USE_TYPE.MASTER_EVENT, character.m_boneLinks.m_BipRoot.gameObject, character);
                }
            }

            character.m_bBoss = true;
            character.m_bMaster = true;
        }
        else
        {
            character.m_bBoss = false;
        }

        AiController ai = objMob.GetComponent<AiController>();

        if (ai != null)
        {
            if (BattleSceneManager.GetClass().m_battleModeType == E_BATTLE_MODE_TYPE.OPEN_FIELD)
            {
                ai.ActiveCheckChaseArea();

                int nMobTid = character.m_charStatus.m_dtMonsterInfo.nTid;

                if (MainGameManager.GetClass().GetQuestManager().ContainsOpenfieldTargetMonster(nMobTid) == true)
                {
                    character.ShowBattleMark(true, Color.red);
                    character.SetDisplayNameColor(Color.white);
                }
                else
                {
                    character.SetDisplayNameColor(Color.white);
                }
            }

            ai.Play(AiController.E_AI_PLAY_TYPE.NORMAL);
        }

        //캐릭터 신규 생성하면서 방향 고정하기
        Vector3 direction = CharacterManager.GetClass().m_NowSelectChar.transform.position - objMob.transform.position;
        direction.Normalize();
        direction.y = 0;
        Quaternion lookRotation = Quaternion.LookRotation(direction);
        objMob.transform.rotation = lookRotation;

        character.SetDirection(objMob.transform.eulerAngles.y);

        if (!character.m_bBoss)
            character.SetShaderValue("_Dissolve", 0.0f);

        m_listMonster.Add(objMob);

        // Remove takes out the first entry that refers to this state object, which is one of its
        // copies, and resetting the flag lets ProcBaseMode start the next copy.
        m_listCreateBuffer.Remove(state);
        state.m_bCreateing = false;
    }

    /// <summary>
    /// Coroutine that waits for CharacterManager's async creation. That coroutine receives
    /// OnCreateMonsterAsync as the callback that finishes setup and updates the buffer.
    /// </summary>
    public IEnumerator CreateMonsterAsync(WaveState state)
    {
        if (m_mobAppearPointList == null)
        {
            yield break;
        }

        yield return StartCoroutine(CharacterManager.GetClass().CreateMonsterAsync(state, state.m_nMobUid, m_mobAppearPointList.m_listAppearPointInfo[state.m_nCreatePosIndex].m_trans, false, OnCreateMonsterAsync));
    }


    /// <summary>
    /// Stops tracking a monster. Objects not in m_listMonster are ignored, so a second call for the
    /// same object returns at the check. It clears party targets and bullet targets first. A boss
    /// removal latches BossDie, kills the rest, ends the wave and schedules StartEndProc. Monsters
    /// flagged with m_bAddWaveInfo queue a replacement of the same tid.
    /// </summary>
    public void RemoveMonsterForListEx(GameObject mob)
    {
		bool bContains = false;
		// A linear scan over the whole list that keeps going after a match; only the flag matters.
		for(int i = 0 ; i < m_listMonster.Count ; i++)
		{
		
			if(m_listMonster[i] == mob)
			{
				bContains = true;
			}	
		}

		if(!bContains)
		{
			return;
		}

        Character character = mob.GetComponent<Character>();

        if (character.m_bBoss)
        {
            SoundBGMManager.GetClass().StopFadeBGM();
            m_bBossDie = true;
        }
        else if (character.m_bMaster)
        {
            SoundBGMManager.GetClass().StopFadeBGM();
        }

        // Party members and bullets stop targeting the character before it leaves the list.
        ClearTargetForPartyCharsEx(character);
        BulletManager.GetClass().ClearBulletTarget(mob);

        m_listMonster.Remove(mob);

        if (character.m_bBoss)
        {
            // Kills every remaining monster. The boss is already out of the list, so only the
            // other monsters are affected.
            AllKillMob();

            m_bEndWave = true;
            m_bRunEndProc = false;
            // Ending is delayed 1.5 seconds through StartEndProc; m_bEndWave is set now, so the
            // spawn loops stop at once.
            Invoke("StartEndProc", 1.5f);
        }


        // When a boss just ended the wave, AddOpenFieldWave returns without queuing because
        // m_bEndWave is already true.
        if (character.m_bAddWaveInfo == true)
        {
            AddOpenFieldWave(character.m_charStatus.m_dtMonsterInfo.nTid);
        }
    }

    /// <summary>
    /// Delayed end after a boss death, doing the same final steps as GoNextWave's end path.
    /// </summary>
    void StartEndProc()
    {
        m_bRunEndProc = true;
        Invoke("WaveIsEnd", 0.0f);

        BattleAreaManager.GetClass().GetNowAreaInfo().EndArea();
    }

    // bool 몬스터 리스트 0  and  Wave수 최대.
    public bool CheckWaveEnd()
    {
        // Returns only the end flag; it does not itself check the monster count or the wave count.
        return m_bEndWave;
    }

    /// <summary>
    /// Only clears the references; no GameObject is destroyed or killed here.
    /// </summary>
    public void AllDeleteMonster()
    {
        m_listMonster.Clear();
    }

    /// <summary>
    /// Returns null when the wave count is outside [0, Count), for example -1 before the first
    /// wave.
    /// </summary>
    public MonsterWaveInfo GetNowWaveInfo()
    {
        if (m_nNowWaveCount >= m_listMonsterWaveInfo.Count)
            return null;

        if (m_nNowWaveCount < 0)
            return null;

        MonsterWaveInfo info = m_listMonsterWaveInfo[m_nNowWaveCount];

        return info;
    }

    /// <summary>
    /// Ends the battle as a win. The first party member plays the win motion and the others go idle
    /// after the delay. The base UI is hidden, the battle state is set to WIN and every remaining
    /// monster is killed. Once the state is WIN, WaveIsEnd no longer sends clear requests.
    /// </summary>
    public void RunGameWin(float fDelay)
    {
        for (int i = 0; i < CharacterManager.GetClass().m_listPartyChars.Count; i++)
        {
            if (i == 0)
            {
                CharacterManager.GetClass().m_listPartyChars[i].RunWinMotionDelay(fDelay);
            }
            else
            {
                CharacterManager.GetClass().m_listPartyChars[i].RunIdleMotionDelay(fDelay);
            }
        }

        BattleSceneUIManager.GetClass().ShowBaseUI(false);

        BattleSceneManager.GetClass().SetBattleState(E_BATTLE_STATE.WIN);

        AllKillMob();
    }

    /// <summary>
    /// Parameterless form used by the Invoke("RunGameWin", …) calls in this class, which cannot
    /// pass a delay.
    /// </summary>
    public void RunGameWin()
    {
        RunGameWin(0.0f);
    }

    /// <summary>
    /// Replaces the wave list with a single wave holding one master monster at the boss appear
    /// point. It resets the wave count to -1, clears the end flag and starts play. It does not
    /// queue anything itself: the next ProcBaseMode frame with no monsters and an empty buffer
    /// calls GoNextWave, which picks this wave at index 0.
    /// </summary>
    public void StartMasterModeBattle(int nMobUid)
    {
        DTMonsterInfo dtMonsterInfo = GameDataManager.GetClass().GetDTMonsterInfo(nMobUid);

        if (dtMonsterInfo == null)
        {
            // A missing monster row is only logged, and the wave is still built with this tid.
            Debug.LogError("Mob Tid : " + nMobUid + "NULL DTMonsterInfo");
        }
        m_nNowWaveCount = -1;

        m_bEndWave = false;
        m_bPlay = true;

        AllDeleteMonster();
        m_listMonsterWaveInfo.Clear();

        {
            MonsterWaveInfo info = new MonsterWaveInfo();
            int nMobCount = 1;
            info.m_waveStates = new WaveState[nMobCount];

            info.m_bBossWave = true;


            for (int j = 0; j < nMobCount; j++)
            {
                WaveState state = new WaveState();

                state.m_nMobUid = nMobUid;
                state.m_nMobCount = 1;
                // m_bBoss is false and m_bMaster is true, so CreateMonster takes the master camera
                // branch and then marks the character as both boss and master.
                state.m_bBoss = false;
                state.m_bMaster = true;

                state.m_nCreatePosIndex = m_nBossCreatePointIndex;

                info.m_waveStates[j] = state;
            }

            m_listMonsterWaveInfo.Add(info);
        }
    }

    /// <summary>
    /// Kills monsters from the front until the list is empty. It relies on each Kill causing that
    /// monster to leave m_listMonster; the loop stops only when Count reaches 0.
    /// </summary>
    public void AllKillMob()
    {
        while (true)
        {
            if (m_listMonster.Count == 0)
            {
                break;
            }

            m_listMonster[0].GetComponent<Character>().Kill();
        }
    }

	/// <summary>
	/// Clears the target of every party member whose current target is the given character.
	/// </summary>
	public void ClearTargetForPartyCharsEx(Character _char)
	{
		for(int i = 0 ; i < CharacterManager.GetClass().m_listPartyChars.Count ; i++)
		{
			Character ch = CharacterManager.GetClass().m_listPartyChars[i];

			if(ch.m_objTarget == _char)
			{
				ch.SetTarget(null);
			}
		}
	}

    /// <summary>
    /// Final step for an area. It undoes the extra wave-count increment. Only in END areas, and
    /// only if the battle is not already won, it marks play time as stopped and finishes the stage
    /// by mode: BASE computes stars and sends the clear, the raid and defense modes send their
    /// clear requests, event and tower modes win locally, and PVP and open field do nothing. Test
    /// mode skips all of it.
    /// </summary>
    void WaveIsEnd()
    {
        m_nNowWaveCount--;

        if (BattleSceneManager.GetClass().m_battleState != E_BATTLE_STATE.WIN && m_bEndCheck)
        {
			//테스트 모드일때는 다음 스테이지로 인계 처리 없음
			if (MainGameManager.GetClass ().m_bTestMode)
				return;
            
            BattleSceneManager.GetClass().m_bCheckPlayTime = false;

            if (BattleSceneManager.GetClass().m_battleModeType == E_BATTLE_MODE_TYPE.BASE)
            {
                if (Singleton<BattleTutorial>.Instance.BattleTutorialing)
                {
                    Singleton<BattleTutorial>.Instance.ProcTutorial();
                }
				else {
                    int nStageTid = MainGameManager.GetClass().m_nNowSelectStageTid;
                    float nPlayTime = BattleSceneManager.GetClass().m_fBattlePlayTime;
                    DTStageInfo dt = GameDataManager.GetClass().GetDTStageInfo(nStageTid);

                    // Stars from play time: within nStarLimitTime3 gives 3, within nStarLimitTime2
                    // gives 2, otherwise 1. For example, limits of 60 and 90 with a play time of
                    // 75 give 2.
                    int nStarCount = 1;
                    if (dt.nStarLimitTime3 >= nPlayTime)
                    {
                        nStarCount = 3;
                    }
                    else if (dt.nStarLimitTime2 >= nPlayTime)
                    {
                        nStarCount = 2;
                    }

                    PbufCharacter charInfo = MainGameManager.GetClass().GetSelectedCharacter();

                    // Level and exp are captured before the request, so the clear popup has the
                    // values from before the server reply updates them.
                    BattleSceneUIManager.GetClass().m_popupStageClear.CharacterGetLevelInitData(charInfo.level, charInfo.exp);

                    Singleton<IFunNetworkManager>.Instance.RequestClearStage(true, nStarCount, RecvClearStage);
					
                }
            }
            else if (BattleSceneManager.GetClass().m_battleModeType == E_BATTLE_MODE_TYPE.SINSU_RAID)
            {
                Singleton<IFunNetworkManager>.Instance.RequestClearSinsuStage(MainGameManager.GetClass().m_nowSoulStoneType, MainGameManager.GetClass().m_nNowSelectSinsuBattleStageTid,
                                                                         true, RecvSinsuBattleClearStage);
            }
            else if (BattleSceneManager.GetClass().m_battleModeType == E_BATTLE_MODE_TYPE.PVP)
            {
                
            }
            else if (BattleSceneManager.GetClass().m_battleModeType == E_BATTLE_MODE_TYPE.FRIEND_RAID)
            {
                Singleton<IFunNetworkManager>.Instance.ReqClearPartyRaidStage(true, RecvFriendRaidClearStage);
            }
            else if (BattleSceneManager.GetClass().m_battleModeType == E_BATTLE_MODE_TYPE.REAL_TIME_PVP)
            {
                
            }
			else if (BattleSceneManager.GetClass ().m_battleModeType == E_BATTLE_MODE_TYPE.OPEN_FIELD) 
			{
			}
            else if (BattleSceneManager.GetClass().m_battleModeType == E_BATTLE_MODE_TYPE.DEFENSE_STAGE)
            {
                Singleton<IFunNetworkManager>.Instance.RequestClearDefenseStage(true, RecvClearDefneseStage);
            }
            else if (BattleSceneManager.GetClass().m_battleModeType == E_BATTLE_MODE_TYPE.EVENT_BATTLE_DEFENSE)
            {
				// The event defense modes finish without a server request: the quest is updated
				// and the win runs immediately.
				MainGameManager.GetClass().GetQuestManager().ClearEventStage();
				RunGameWin ();
            }
			else if (BattleSceneManager.GetClass().m_battleModeType == E_BATTLE_MODE_TYPE.EVENT_BATTLE_MOVING_DEFENSE)
			{
				MainGameManager.GetClass().GetQuestManager().ClearEventStage();
				RunGameWin ();
			}
            else if (BattleSceneManager.GetClass().m_battleModeType == E_BATTLE_MODE_TYPE.INFINITI_TOWER)
            {
                RunGameWin();
            }
        }

        // Cleared on every path, including the early test-mode return and areas that are not END.
        m_bRunEndProc = false;
    }

    /// <summary>
    /// Ends an area without any server request: after undoing the wave increment, an END area that
    /// is not yet won stops the play time and schedules RunGameWin after one second.
    /// </summary>
    void OffLineMoveWaveEnd()
    {
        m_nNowWaveCount--;

        if (BattleSceneManager.GetClass().m_battleState != E_BATTLE_STATE.WIN && m_bEndCheck)
        {
            BattleSceneManager.GetClass().m_bCheckPlayTime = false;

            Invoke("RunGameWin", 1.0f);
        }
    }

    /// <summary>
    /// Resumes spawning and advancing unless the waves have already ended.
    /// </summary>
    public void PlayWave()
    {
        if (m_bEndWave == true)
            return;

        m_bPlay = true;
    }

    /// <summary>
    /// Only stops this controller's spawning and wave progress; live monsters are not touched here.
    /// </summary>
    public void PauseWave()
    {
        m_bPlay = false;
    }

    /// <summary>
    /// Shows or hides every tracked monster by activating or deactivating its GameObject.
    /// </summary>
    public void ShowMonster(bool bShow)
    {
        for (int i = 0; i < m_listMonster.Count; i++)
        {
            m_listMonster[i].SetActive(bShow);
        }
    }

    /// <summary>
    /// Returns the appear point at nIndex, or null when this area has no appear point list.
    /// </summary>
    public AppearPointInfo GetCreateInfo(int nIndex)
    {
        if (m_mobAppearPointList == null)
            return null;

        return m_mobAppearPointList.m_listAppearPointInfo[nIndex];
    }
}
