using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using the_nine_messages_game_skill;
using the_nine_messages_game_item;
using the_nine_define;
using the_nine_messages_game;
using UnityEngine.SceneManagement;

public class BattleTutorial : Singleton<BattleTutorial>
{
    public enum BATTLETUTORIALSTEP
    {
        BATTLE_TUTORIAL_START = 0,

        BATTLE_ASSASSIN_START,           // 전투 도적 시작
        BATTLE_ASSASSIN_END,             // 전투 도적 종료
        BATTLE_ASSASSIN_FADEOUT,         // 다음 진행을 위해 암전 상태

        BATTLE_WARRIOR_START,            // 전투 전사 시작
        BATTLE_WARRIOR_END,              // 전투 전사 종료
        BATTLE_WARRIOR_FADEOUT,          // 다음 진행을 위해 암전 상태

        BATTLE_SHAMAN_START,             // 전투 주술사 시작
        BATTLE_SHAMAN_END,               // 전투 주술사 종료
        BATTLE_SHAMAN_FADEOUT,           // 다음 진행을 위해 암전 상태

        BATTLE_BERSERKER_START,          // 전투 광전사 시작
        BATTLE_BERSERKER_END,            // 전투 광전사 종료
        BATTLE_BERSERKER_FADEOUT,        // 다음 진행을 위해 암전 상태

        BATTLE_BOSS,                     // 보스 등장
        BATTLE_BOSS_START,               // 보스전 시작
        BATTLE_BOSS_END,                 // 보스전 종료
        BATTLE_BOSS_FADEOUT,             // 다음 진행을 위해 암전 상태

        BATTLE_WIN,                      // 승리
        BATTLE_WIN_FADEOUT,              // 다음 진행을 위해 암전 상태
        BATTLE_TUTORIAL_END,             // 전투 튜토리얼 씬 끝

        BATTLE_MAX,
    };

    private Action[] eventTutorial;
    private Action eventSequence;
    private Panel_Battle_TutorialChar _panelTutorialChar;

    public const string KEY_BATTLE_TUTORIAL = "KEY_BATTLE_TUTORIAL";

    [SerializeField]
    private BATTLETUTORIALSTEP _eTutorialStep = BATTLETUTORIALSTEP.BATTLE_ASSASSIN_START; // 현재 진행 중인 이벤트 진행도.

    bool _BattleTutorialing;

    bool _IsTutorial;
    int _TalkStep;

    // 튜토링 진행을 위한 다이얼로그 인포 갯수와 체크 스텝.
    int _nAreaNum; 

    // 사제 -> 무사 -> 암살자 -> 도적. 의 순서로 캐릭터 인덱스를 가지고 있는다.
    // 어차피 튜토리얼에서는 한번에 해당하는 케릭터의 대사가 나오고, 버튼을 입력 받기 전까지 배틀이 멈추기 때문에, 정의해놓은 값으로 사용한다.
    int[] characterIdex = new int[4] { 3, 2, 4, 1 };

    public Dictionary<int, List<MapSkillSlotEntry>> _skills = new Dictionary<int, List<MapSkillSlotEntry>>();
    List<int> _listWawponTid = new List<int>();
    List<int> _listArmorTid = new List<int>();
    List<PbufEquipItem> _listequipWingItem = new List<PbufEquipItem>();
    List<PbufEquipItem> _listOriginWingItem = new List<PbufEquipItem>();

    List<Transform> _bossStart = new List<Transform>();
    List<Transform> _bossEnd = new List<Transform>();

    Vector3 _boosSpawnPos;
    Transform _camTrasn;

    public bool BattleTutorialing
    {
        set { this._BattleTutorialing = value; }
        get { return this._BattleTutorialing; }
    }

    public int AreaNum
    {
        set { this._nAreaNum = value; }
        get { return this._nAreaNum; }
    }

    void Awake()
    {
        this._IsTutorial = true;

        // The array is indexed by the step enum, so its entries must stay in the same order and
        // count as BATTLETUTORIALSTEP. Adding an enum value without a matching handler here either
        // fails the fixed-size initializer or shifts every later step onto the wrong handler.
        this.eventTutorial = new Action[(int)BATTLETUTORIALSTEP.BATTLE_MAX] {
            this.BattleTutorialStart,                   // Battle Start

            this.BattleStart,                           // Assasin Battle Start
            this.BattleEnd,                             // Assasin Battle End
            this.BattleFadeOut,                         // Assasin Battle FadeOut

            this.BattleStart,                           // Warrior Battle Start
            this.BattleEnd,                             // Warrior Battle End
            this.BattleFadeOut,                         // Warrior Battle FadeOut 

            this.BattleStart,                           // Shaman Battle Start
            this.BattleEnd,                             // Shaman Battle End
            this.BattleFadeOut,                         // Shaman Battle FadeOut

            this.BattleStart,                           // Berserker Battle Start
            this.BattleEnd,                             // Berserker Battle End
            this.BattleFadeOut,                         // Berserker Battle FadeOut

            this.BattleBoss,                            // BossAppear
            this.BattleBossStart,                       // BossBattle Start
            this.BattleEnd,                             // BossBattle End
            this.BattleFadeOut,                         // BossBattle FadeOut
            this.BattleWin,                             // BattleWin;
            this.BattleFadeOut,                         // BattleFadeOut
            this.BattleTutorialEnd                      // Battle Scene End
        };

        this.SetDontDestroyOnLoad();
    }

    void OnDestroy()
    {
        int index = 0;
        for (index = 0; index < this.eventTutorial.Length; ++index)
            this.eventTutorial[index] = null;
        this.eventSequence = null;

        Destroy(_panelTutorialChar);
        _BattleTutorialing = false;
        _IsTutorial = false;
        _skills.Clear();
        _listWawponTid.Clear();
        _listArmorTid.Clear();
        _listequipWingItem.Clear();
        _listOriginWingItem.Clear();
    }

    // 튜토리얼을 여러번 돌릴 수 없도록 한다.
    public void Clear()
    {
        PlayerPrefs.DeleteKey(KEY_BATTLE_TUTORIAL);
    }

    public void SetNetData()
    {
        NetUserInfo user = MainGameManager.GetClass().NetUserInfoMine;

        // Restoring runs only if every backup list has entries, so a tutorial that never started
        // leaves the inventory untouched. Every backup list holds one entry per character, even
        // when nothing was equipped, so index i always belongs to characters[i].
        if(user != null &&
           _listWawponTid.Count > 0 &&
           _listArmorTid.Count > 0 &&
           _listequipWingItem.Count > 0)
        {
            PbufAccountInven inven = user.Inven;

            for (int i = 0; i < user.User.characters.Count; i++)
            {
                PbufCharacter charInfo = user.User.characters[i];

                PbufEquipItem equip = inven.GetEquipItem(charInfo.class_type, E_EQUIP_TYPE.WEAPON, charInfo);
                // The restore is by position: entry i of each backup list belongs to
                // characters[i]. This only holds if the character list has the same order and
                // count as when TutorialStart filled the backups.
                if (equip != null)
                    equip.tid = _listWawponTid[i];

                equip = inven.GetEquipItem(charInfo.class_type, E_EQUIP_TYPE.ARMOR, charInfo);
                if (equip != null)
                    equip.tid = _listArmorTid[i];

                // This removes the wing that TutorialStart created and puts back the character's
                // own wing, if it had one. The map_equip_item entry added during setup is not
                // removed here.
                inven.inven_equip.Remove(_listequipWingItem[i]);
                if (_listOriginWingItem[i] != null)
                    inven.inven_equip.Add(_listOriginWingItem[i]);
                PbufSkillPreset skillPtr = charInfo.GetSkillPreset(E_SKILL_PRESET_TYPE.E_SKILL_PRESET_TYPE_MAP);
                if (skillPtr == null || _skills.ContainsKey(i) == false)
                    continue;

                List<MapSkillSlotEntry> originalSkillSlot = skillPtr.map_skill_preset;

                // This backup was stored under the same index i by TutorialAddSkill. If the skill
                // preset was null at setup, no key exists for i and the skills are left as they are.
                List<MapSkillSlotEntry> backUpSkillSlot = _skills[i];

                // Every slot is emptied before copying, including slots that TutorialAddSkill left
                // alone because they were inactive, so their skills come back only from the
                // backup.
                foreach(MapSkillSlotEntry originalSkill in originalSkillSlot)
                    originalSkill.value.skills.Clear();

                // This copies slot by slot from the deep-copied backup, which assumes the live
                // preset still has at least as many slots as the backup.
                for(int j = 0; j < backUpSkillSlot.Count; ++j)
                {
                    MapSkillSlotEntry originalSkillData = originalSkillSlot[j];

                    MapSkillSlotEntry backUPSkillData = backUpSkillSlot[j];

                    foreach(int originalData in backUPSkillData.value.skills)
                        originalSkillData.value.skills.Add(originalData);
                }
            }
        }
    }

    public bool TutorialStart()
    {
        // A missing key defaults to "1", so the tutorial runs on first launch. The key is set to
        // "0" before anything else, so a crash partway through does not replay it, and Clear
        // removes the key so the tutorial can run once more.
        string tutorialStarted = PlayerPrefs.GetString(KEY_BATTLE_TUTORIAL, "1");

        _IsTutorial = Value.GetBool(ref tutorialStarted);

        PlayerPrefs.SetString(KEY_BATTLE_TUTORIAL, "0");

        if(_IsTutorial)
        {
            // 튜토리얼 튜토리얼 전투씬에 진입했을때, 캐릭터 선택을 사제로 해놓는다.
            MainGameManager.GetClass().NetUserInfoMine.User.my_character_idx = 3;
            MainGameManager.GetClass().m_nNowSelectChapterTid = 101;
            MainGameManager.GetClass().m_nNowSelectStageTid = 10109;
            MainGameManager.GetClass().RunSceneChaneForCreateFade(E_SCENE_TYPE.BATTLE_NORMAL, "BattleSceneBase");
            _BattleTutorialing = true;

            NetUserInfo user = MainGameManager.GetClass().NetUserInfoMine;

            DTEquipItemInfo equipInfo = null;

            PbufAccountInven inven = user.Inven;

            for(int i = 0; i < user.User.characters.Count; i++)
            {
                DTCharacterInfo dtCharacter = null;

                PbufCharacter charInfo = user.User.characters[i];

                dtCharacter = GameDataManager.GetClass().GetDTCharacterInfo(charInfo.char_id);

                DTBattleTutorialCharacterInfo tutorialCharInfo = GameDataManager.GetClass().GetDTTutorialCharacterInfo(charInfo.class_type);

                PbufEquipItem equip = inven.GetEquipItem(charInfo.class_type, E_EQUIP_TYPE.ARMOR, charInfo);

                if (equip != null)
                {
                    _listArmorTid.Add(equip.tid);
                    equip.tid = tutorialCharInfo._nArmorTid;
                    equipInfo = GameDataManager.GetClass().GetDTEquipItemInfo(equip.tid);
                }
                else
                {
                    // A placeholder keeps the backup index aligned with the character list.
                    _listArmorTid.Add(0);
                    equipInfo = GameDataManager.GetClass().GetDTEquipItemInfo(dtCharacter.nBaseItemArmourTid);
                }

                equipInfo = null;

                equip = inven.GetEquipItem(charInfo.class_type, E_EQUIP_TYPE.WEAPON, charInfo);
                // As with armor, a placeholder keeps the backup index aligned when no weapon is
                // equipped.
                if (equip != null)
                {
                    _listWawponTid.Add(equip.tid);
                    equip.tid = tutorialCharInfo._nWeaponTid;
                }
                else
                    _listWawponTid.Add(0);
                equipInfo = null;

                equip = inven.GetEquipItem(charInfo.class_type, E_EQUIP_TYPE.WING, charInfo);

                // The character's own wing, if any, is taken out of the inventory list and kept in
                // _listOriginWingItem, and a new item is added and tracked in _listequipWingItem.
                // The uid and equipped fields are set to the char id so that the equip lookup finds
                // the item for this character.
                _listOriginWingItem.Add(equip);
                if(equip != null)
                    inven.inven_equip.Remove(equip);
                equip = new PbufEquipItem();

                equip.uid = charInfo.char_id.ToString();
                equip.tid = tutorialCharInfo._nWingTid;
                equip.equipped = charInfo.char_id;

                MapEquipEntry mee = new MapEquipEntry();
                mee.value = charInfo.char_id.ToString();
                charInfo.map_equip_item.Add(mee);

                inven.inven_equip.Add(equip);
                _listequipWingItem.Add(equip);

                TutorialAddSkill(charInfo, tutorialCharInfo, i); ;
            }
            return true;
        }
        return false;
    }

    public void TutorialAddSkill(PbufCharacter charInfo, DTBattleTutorialCharacterInfo tid, int index)
    {
        PbufSkillPreset charSkillInfo = charInfo.GetSkillPreset(E_SKILL_PRESET_TYPE.E_SKILL_PRESET_TYPE_MAP);
        DTCharacterInfo dtCharInfo = GameDataManager.GetClass().GetDTCharacterInfo(charInfo.char_id);

        if (charSkillInfo != null)
        {
            PbufAccountInven inven = MainGameManager.GetClass().NetUserInfoMine.Inven;
            List<PbufEquipItem> dtEquip = inven.GetAllEquipItemList(charInfo);

            List<MapSkillSlotEntry> listSkillSlot = charSkillInfo.map_skill_preset;

            // Add throws if this index was already stored, so TutorialStart must not run twice in
            // one session. OnDestroy is the only place shown that clears _skills.
            _skills.Add(index, new List<MapSkillSlotEntry>());

            // A deep copy is kept, because the live slot lists are cleared and refilled below. The
            // restore in SetNetData reads only this copy.
            _skills[index] = (List<MapSkillSlotEntry>)UtilityEx.DeepCopy(listSkillSlot);

            for (int i = 0; i < listSkillSlot.Count; ++i)
            {
                // Inactive slots keep their skills. Slot i of the preset pairs with entry i of the
                // tutorial slot table, so that table needs at least as many entries as the preset
                // has active slots.
                if (listSkillSlot[i].CheckActive() == false)
                    continue;

                listSkillSlot[i].value.skills.Clear();

                List<DTBattleTutorialCharacterInfo.SLOTSKILLINFO> slotSkill = tid._listSlotSkills;

                DTBattleTutorialCharacterInfo.SLOTSKILLINFO slotInfo = slotSkill[i];

                for (int j = 0; j < slotInfo._listSKillNumber.Count; ++j)
                {
                    // Zero marks an empty position in the table and is skipped, not added as a
                    // skill.
                    if (slotInfo._listSKillNumber[j] == 0)
                        continue;
                    listSkillSlot[i].value.skills.Add(slotInfo._listSKillNumber[j]);
                }
            }
        }
    }

    public void TutorialCheckStep(int nAreaNum)
    {
        // The same area reported twice, or area 0, never advances the tutorial. Only areas that
        // have a tutorial character in the table move the step on.
        if (this._nAreaNum == nAreaNum)
            return;

        if (nAreaNum == 0) return;
        int tid = GameDataManager.GetClass().GetDTTutorialAreaCharacter(1, nAreaNum);
        if (tid != 0)
        {
            this._nAreaNum = nAreaNum;
            this.ProcTutorial();
        }
    }

    public void TutorialMapLoading()
    {
        SceneManager.LoadScene("Battle_Tutorial", LoadSceneMode.Additive);
    }

    public void Set_BossAppearSequence(Action eventSequence)
    {
        this.eventSequence = eventSequence;
    }

    public void InitUI()
    {
        // UI Atlas 세팅.
        UIAtlasManager.Instance.LoadUIAtlasMat(E_ATLAS_TYPE.TutorialAtlas, false);
        UIAtlasManager.Instance.LoadUIAtlasMat(E_ATLAS_TYPE.CharacterIconAtlas, false);
        UIAtlasManager.Instance.LoadUIAtlasMat(E_ATLAS_TYPE.InGameAtlas, false);
        UIAtlasManager.Instance.LoadUIAtlasMat(E_ATLAS_TYPE.ScenarioQuestAtlas, false);
        UIAtlasManager.Instance.LoadResourceAtlas(E_ATLAS_TYPE.TutorialGuideUI);

        _panelTutorialChar = NGUITools.AddChild(UIRoot.list[0].gameObject, Resources.Load("Prefabs/UI/Tutorial/Panel_Battle_TutorialChar") as GameObject).GetComponent<Panel_Battle_TutorialChar>();
        _panelTutorialChar.UpdateTutorialCharacter();

        _panelTutorialChar.OnBtnCallback(() =>
        {
            BattleTutorialEndCallback();
        });

        MainGameManager.GetClass().m_localSaveData.SetAutoBattle(true);
    }

    public void ProcTutorial()
    {
        ++this._eTutorialStep;
        // ProcTutorial increments before dispatching, so the step field always names the handler
        // that is running. Starting at BATTLE_ASSASSIN_START (the first character fights from the
        // battle's start, after the battle scene has run BattleTutorialStart), the first call runs
        // BATTLE_ASSASSIN_END. Calling this past BATTLE_TUTORIAL_END indexes past the array and
        // throws.
        this.eventTutorial[(int)this._eTutorialStep]();
    }
    private void BattleFadeOut()
    {
        StartCoroutine(this.coFadeInOut());
    }

    public void OnAutoBattleBtn()
    {
        for (int i = 0; i < CharacterManager.GetClass().m_listPartyChars.Count; i++)
        {
            //캐릭터 auto value가 메인 컨트롤에 관계없이 동작하도록
            CharacterManager.GetClass().m_listPartyChars[i].SetAutoMode(MainGameManager.GetClass().m_localSaveData.IsAutoBattle());
        }
    }

    

    /// <summary>
    /// 실제로 보여지는 몬스터 대사 및 튜토리얼 설명
    /// </summary>
    public void BattleTutorialStart()
    {
        // 배틀을 정지 시켜 놓는다.
        BattleSceneManager.GetClass().SetBattleState(E_BATTLE_STATE.PAUSE);

        // 몬스터의 대사 정보.
        DTBattleTutorialStageInfo monsterInfo = GameDataManager.GetClass().GetDTTutorialStageInfo(1);

        int tutorialCharTblId = GameDataManager.GetClass().GetDTTutorialAreaCharacter(1, 0);                 // 튜토리얼 진행중인 캐릭터 id.

        DTBattleTutorialCharacterInfo tutorialCharInfo = GameDataManager.GetClass().GetDTTutorialCharacterInfo(tutorialCharTblId);           // 튜토리얼 진행중인 캐릭터 정보.

        Panel_Battle_Tutorial panelBattleTutorial = NGUITools.AddChild(UIRoot.list[0].gameObject, Resources.Load("Prefabs/UI/Tutorial/Panel_Battle_Tutorial") as GameObject).GetComponent<Panel_Battle_Tutorial>();

        // A job enum value plus one is used as the character id. CreateCharacter uses the same
        // mapping for my_character_idx.
        DTCharacterInfo charInfo = GameDataManager.GetClass().GetDTCharacterInfo((int)tutorialCharInfo._eJob + 1);

        DTBattleTutorialStageInfo.AREAINFO nowAreaInfo = GameDataManager.GetClass().GetDTTutorialAreaInfo(1, this._nAreaNum);                    // 여기서 다이얼로그 파일 인덱스 번호를 받아온다.
        DTBattleTutorialTalk dtBattleTalk = GameDataManager.GetClass().GetDTTutorialTalkInfo(nowAreaInfo._nAreaDialogue);        // 해당 다이얼로그 파일을 파싱해 가지고 온다.

        panelBattleTutorial.SetTutorialData(dtBattleTalk._listAppearTalk[this._TalkStep],             // 여기서는 가지고 온 다이얼로그 가지고 온 다이얼로그의 첫번째 string값을 가지고 온다.
                                             () =>                                          // 마지막 텍스트가 들어갈 시점에 호출될 메서드가 들어가 있는 Action.
        {
            if (this.TalkNextStep(dtBattleTalk, panelBattleTutorial) == false)                                // 다이얼로그가 끝이 났음을 알려야한다.
            {
                // The talk step is shared by every dialogue, so it must go back to 0 before the
                // next character's dialogue opens.
                this._TalkStep = 0;                                                         // 다음 케릭터의 다이얼로그 신호에 영향을 주지 않도록 하기 위해 다시 초기화 한다.
                BattleSceneManager.GetClass().SetBattleState(E_BATTLE_STATE.START);                        // 배틀 상태를 다시 정상화 해준다.
                BattleSceneUIManager.GetClass().SetAutoBattle(MainGameManager.GetClass().m_localSaveData.IsAutoBattle());
                Destroy(panelBattleTutorial.gameObject);                                      // 다이얼로그 창을 파괴해준다.
            }
        });

        // Four boss start and end markers are collected and hidden. BattleBoss uses start 0 for
        // the player and 1 to 3 for the others, and BattleWin uses one end point per party member,
        // so the party must not grow past four.
        for (int i = 0; i < 4; ++i)
        {
            GameObject bossStart = GameObject.Find("Boss_Start_Point_" + (i + 1));
            GameObject bossEnd = GameObject.Find("Boss_End_Point_" + (i + 1));

            this._bossStart.Add(bossStart.transform);
            this._bossEnd.Add(bossEnd.transform);

            bossStart.SetActive(false);
            bossEnd.SetActive(false);
        }

        GameObject camEnd = GameObject.Find("End_Cam_Point");
        _camTrasn = camEnd.transform;
        camEnd.SetActive(false);

        _boosSpawnPos = GameObject.Find("GT_8").transform.position;

        JoyPadInit();

        // 초기는 사제이기 때문에 워리어, 도적, 암살자 순으로 처리한다.
        PoolInit();
    }

    private void PoolInit()
    {
        int nowCharIndex = MainGameManager.GetClass().NetUserInfoMine.User.my_character_idx;       //현재 항상 사제임.

        // 초기는 사제이기 때문에 워리어, 도적, 암살자 순으로 처리한다.
        for (int i = 1; i < 4; ++i)
        {
            MainGameManager.GetClass().NetUserInfoMine.User.my_character_idx = characterIdex[i];

            NetUserInfo userInfo = MainGameManager.GetClass().NetUserInfoMine;
            Transform startTrans = BattleAreaManager.GetClass().m_transformStart;			// 시작 위치 트랜스폼
            GameObject objCharBase;

            CharacterManager.GetClass().CreateChar(ref userInfo, ref BattleAreaManager.GetClass().m_transformStart, out objCharBase, i + 1, E_CHAR_TYPE.PARTY_AI);

            Character character = objCharBase.GetComponent<Character>();

            if (objCharBase.GetComponentInChildren<BoneLinks>() != null)
            {
                objCharBase.GetComponentInChildren<BoneLinks>().SetWing();
            }

            character.gameObject.layer = 19; // BattleTutorialLayerMask
            character.SetMotionState(E_CHAR_MOTION_STATE.IDEL, true, true);

            CharacterManager.GetClass().RemoveChar(character);
        }
        // The selected index is put back so that later code still sees the starting character.
        MainGameManager.GetClass().NetUserInfoMine.User.my_character_idx = nowCharIndex;
    }

    private void JoyPadInit()
    {
        JoyPadEx joyPad = BattleSceneUIManager.GetClass().m_joyPad;

        for(int i= 0; i < 4; ++i)
            joyPad.SetAllSkillIcon(i);

        foreach (UISprite sprite in joyPad.m_sprMasks)
            sprite.fillAmount = 0;
    }

    private bool TalkNextStep(DTBattleTutorialTalk charInfo, Panel_Battle_Tutorial panelBattleTutorial)
    {
        this._TalkStep += 1;
        // The dialogue ends either at the end of the list or at the first entry whose text id is
        // 0, which acts as a terminator.
        if (charInfo._listAppearTalk.Count > this._TalkStep)
        {
            if (charInfo._listAppearTalk[this._TalkStep]._Dialogue_text == 0)
            {
                return false;
            }
            else
            {
                panelBattleTutorial.SetTalk(charInfo._listAppearTalk[this._TalkStep]);
                return true;
            }
        }
        else
            return false;
    }

    private void BattleStart()
    {
        this.CreateCharacter();
    }

    private void BattleBoss()
    {
        BattleSceneManager.GetClass().SetBattleState(E_BATTLE_STATE.PAUSE);

        CharacterManager.GetClass().m_NowSelectChar.SetAutoMode(false);
        CharacterManager.GetClass().m_NowSelectChar.RunTargetMove(CharacterManager.GetClass().m_NowSelectChar.transform.position);

        if (_panelTutorialChar != null)
            _panelTutorialChar.HideTopMenu();

        CharacterManager.GetClass().m_NowSelectChar.transform.position = this._bossStart[0].position;
        CharacterManager.GetClass().m_NowSelectChar.setLookPos(this._boosSpawnPos);

        // Allies take characterIdex 0 to 2 as the party companions. For each one, the selected
        // index is changed briefly, because CreateChar reads it from userInfo. The last assignment
        // is left in place after the loop.
        for (int i = 0; i < 3; ++i)
        {
            MainGameManager.GetClass().NetUserInfoMine.User.my_character_idx = characterIdex[i];

            Transform objMainBase = CharacterManager.GetClass().m_NowSelectChar.transform;
            // This replaces the reference before it is used, so each ally spawns at boss start
            // point i + 1, not at the player's position.
            objMainBase = this._bossStart[i + 1];

            NetUserInfo userInfo = MainGameManager.GetClass().NetUserInfoMine;
            Transform startTrans = BattleAreaManager.GetClass().m_transformStart;			// 시작 위치 트랜스폼
            GameObject objCharBase;

            CharacterManager.GetClass().CreateChar(ref userInfo, ref objMainBase, out objCharBase, i + 1, E_CHAR_TYPE.PARTY_AI);

            Character character = objCharBase.GetComponent<Character>();

            if (objCharBase.GetComponentInChildren<BoneLinks>() != null)
            {
                objCharBase.GetComponentInChildren<BoneLinks>().SetWing();
            }

            character.gameObject.layer = 19; // BattleTutorialLayerMask
            character.SetMotionState(E_CHAR_MOTION_STATE.IDEL, true, true);
            character.setLookPos(this._boosSpawnPos);
        }

        Panel_Battle_Tutorial panelBattleTutorial = NGUITools.AddChild(UIRoot.list[0].gameObject, Resources.Load("Prefabs/UI/Tutorial/Panel_Battle_Tutorial") as GameObject).GetComponent<Panel_Battle_Tutorial>();

        DTBattleTutorialStageInfo.AREAINFO nowAreaInfo = GameDataManager.GetClass().GetDTTutorialAreaInfo(1, this._nAreaNum);                    // 여기서 다이얼로그 파일 인덱스 번호를 받아온다.
        DTBattleTutorialTalk dtBattleTalk = GameDataManager.GetClass().GetDTTutorialTalkInfo(nowAreaInfo._nAreaDialogue);        // 해당 다이얼로그 파일을 파싱해 가지고 온다.

        panelBattleTutorial.SetTutorialData(dtBattleTalk._listAppearTalk[this._TalkStep],             // 여기서는 가지고 온 다이얼로그 가지고 온 다이얼로그의 첫번째 string값을 가지고 온다.
                                             () =>                                          // 마지막 텍스트가 들어갈 시점에 호출될 메서드가 들어가 있는 Action.
        {
            if (this.TalkNextStep(dtBattleTalk, panelBattleTutorial) == false)                                // 다이얼로그가 끝이 났음을 알려야한다.
            {
                this._TalkStep = 0;                                                         // 다음 케릭터의 다이얼로그 신호에 영향을 주지 않도록 하기 위해 다시 초기화 한다.

                // The boss appearance is handed off to the sequence set through
                // Set_BossAppearSequence. If none was set, nothing advances the step after the
                // dialogue.
                if (this.eventSequence != null)
                    this.eventSequence();

                Destroy(panelBattleTutorial.gameObject);                                      // 다이얼로그 창을 파괴해준다.
            }
        });
    }

    private void BattleEnd()
    {
        CharacterManager.GetClass().m_NowSelectChar.SetAutoMode(false);
        CharacterManager.GetClass().m_NowSelectChar.RunTargetMove(CharacterManager.GetClass().m_NowSelectChar.transform.position);

        // BattleEnd advances at once, so every END step falls straight through to the FADEOUT
        // handler that follows it. That handler then advances again halfway through its fade.
        this.ProcTutorial();
    }

    private void BattleBossStart()
    {
        // 플레이어 캐릭터를 AI 능력 동작 시킨다.
        StartCoroutine(this.coBattleBoss());
    }

    private void BattleWin()
    {
        SoundFXManager.GetClass().PlayFx(55001, true, false);

        for (int i=0; i < CharacterManager.GetClass().m_listPartyChars.Count; ++i)
        {
            CharacterManager.GetClass().m_listPartyChars[i].SetMotionState(E_CHAR_MOTION_STATE.WIN, true, true);
            // The party list is indexed into _bossEnd, so more than four party members throws
            // here.
            CharacterManager.GetClass().m_listPartyChars[i].transform.position = _bossEnd[i].position;
        }

        BattleSceneUIManager.GetClass().ShowBaseUI(false);

        if (_panelTutorialChar != null)
            Destroy(_panelTutorialChar.gameObject);

        Panel_Battle_Tutorial panelBattleTutorial = NGUITools.AddChild(UIRoot.list[0].gameObject, Resources.Load("Prefabs/UI/Tutorial/Panel_Battle_Tutorial") as GameObject).GetComponent<Panel_Battle_Tutorial>();

        panelBattleTutorial.SetQuitEvent(() =>
            {
                this.ProcTutorial();
            }
        );

        BattleSceneManager.GetClass().m_cam.TargetObject = null;
        Camera.main.transform.position = this._camTrasn.position;
        // The camera is unlinked from its target first, so the follow camera does not pull it back
        // from the fixed victory shot.
        Camera.main.transform.rotation = Quaternion.Euler(0, 180, 0);
    }

    public void BattleTutorialEnd()
    {
        //관련 UI 아틀라스 해제.
        if (UIAtlasManager.Instance != null)
        {
            UIAtlasManager.Instance.UnLoadUIAtlasMat(E_ATLAS_TYPE.TutorialAtlas);
            UIAtlasManager.Instance.UnLoadUIAtlasMat(E_ATLAS_TYPE.CharacterIconAtlas);
            UIAtlasManager.Instance.UnLoadUIAtlasMat(E_ATLAS_TYPE.InGameAtlas);
            UIAtlasManager.Instance.UnLoadUIAtlasMat(E_ATLAS_TYPE.ScenarioQuestAtlas);
            UIAtlasManager.Instance.UnLoadUIAtlasMat(E_ATLAS_TYPE.TutorialGuideUI);
        }

        // Equipment and skills are restored before the party is removed, while the account data
        // still matches the backup lists.
        SetNetData();
        this._BattleTutorialing = false;
        this._IsTutorial = false;

        // This iterates forward while RemoveChar may shrink m_listPartyChars, in which case every
        // other member would be skipped.
        for (int i = 0; i < CharacterManager.GetClass().m_listPartyChars.Count; ++i)
            CharacterManager.GetClass().RemoveChar(CharacterManager.GetClass().m_listPartyChars[i]);

        MainGameManager.GetClass().NetUserInfoMine.User.my_character_idx = 4;

        // The tutorial scene is unloaded and the character select scene is loaded only once the
        // screen has faded out.
        FadeInOutManager.Instance.endCallback = () =>
            {
                // 서브 씬인 튜토리얼 맵을 제거한다.  
                SceneManager.UnloadScene("Battle_Tutorial");

                MainGameManager.GetClass().RunSceneChaneForCreateFade(E_SCENE_TYPE.SELECT_CHAR, "CharSelect");

                Resources.UnloadUnusedAssets();
            };

        FadeInOutManager.Instance.FadeOutInAction();
    }

    public void BattleTutorialEndCallback()
    {
        YesNoPopup okPOpup = SystemCommonPopupManager.Instance.GetPopup<YesNoPopup>();

        // The battle is paused whether or not a popup was found. If there is none, nothing
        // unpauses it.
        if(okPOpup != null)
            okPOpup.Show((bool b) =>
                {
                    if(b == true)
                        this.BattleTutorialEnd();
                    else
                    {
                        // Cancelling resumes with PLAY, while the dialogue handlers resume with
                        // START or PLAY.
                        BattleSceneManager.GetClass().SetBattleState(E_BATTLE_STATE.PLAY);
                        okPOpup.Hide();
                    }
                },
                GameDataManager.GetClass().GetStaticText(30000685),                 // 튜토리얼 나가기
                GameDataManager.GetClass().GetText(29900),                         // 본 화면을 나가려 하시나요?
                string.Empty);

        BattleSceneManager.GetClass().SetBattleState(E_BATTLE_STATE.PAUSE);
    }

    IEnumerator coFadeInOut()
    {
        GameObject objStartFade = new GameObject("FadeObject");

        FadeInOutEx fade = objStartFade.AddComponent<FadeInOutEx>();
        fade.fadeSpeed = 0.5f;
        fade.fadeOnStart = false;
        fade.sceneChange = false;

        Texture2D tex = Resources.Load("Textures/Common/blackdot_2", typeof(Texture2D)) as Texture2D;
        fade.fadeOutTexture = tex;

        fade.fadeOut();

        // This wait should match the fade duration, so that the step runs only once the screen is
        // black. Changing fadeSpeed without changing both waits shows the swap or cuts the fade
        // short.
        yield return new WaitForSeconds(0.5f);

        // The next step is run while the screen is fully dark, so character swaps and teleports
        // made by that step happen out of sight. The fade-in starts only after the step has
        // returned.
        this.ProcTutorial();

        fade.fadeIn();

        yield return new WaitForSeconds(0.5f);

        Destroy(objStartFade);
    }

    private void CreateCharacter()
    {
        int tutorialCharTblId = GameDataManager.GetClass().GetDTTutorialAreaCharacter(1, this._nAreaNum);                 // 튜토리얼 진행중인 캐릭터 id.
        DTBattleTutorialCharacterInfo tutorialCharInfo = GameDataManager.GetClass().GetDTTutorialCharacterInfo(tutorialCharTblId);           // 튜토리얼 진행중인 캐릭터 정보.

        // The selected index is set before creation, because BattleTutorialCreateChar reads the
        // character from userInfo. The old character's position and rotation are captured before
        // it is removed.
        MainGameManager.GetClass().NetUserInfoMine.User.my_character_idx = (int)tutorialCharInfo._eJob + 1;

        Vector3 vecPosition = CharacterManager.GetClass().m_NowSelectChar.transform.position;               // 사제 캐릭터의 x, y, z 좌표를 가지고 온다.
        Quaternion vecRotation = CharacterManager.GetClass().m_NowSelectChar.transform.rotation;                       // 사제 캐릭터의 x, y, z, w 좌표를 가지고 온다.
      
        // 캐릭터 매니져가 가지고 있는 여러개의 리스트에서 모두 삭제처리를 한다.
        CharacterManager.GetClass().RemoveChar(CharacterManager.GetClass().m_NowSelectChar);

        NetUserInfo userInfo = MainGameManager.GetClass().NetUserInfoMine;
        GameObject objCharBase;

        CharacterManager.GetClass().BattleTutorialCreateChar(ref userInfo, ref vecPosition, ref vecRotation, out objCharBase, 0, E_CHAR_TYPE.MINE);
        objCharBase.name = "MyCharacter";

        if (objCharBase.GetComponentInChildren<BoneLinks>() != null)
        {
            objCharBase.GetComponentInChildren<BoneLinks>().SetWing();
        }

        Color hpBarColor = new Color(0.03137255f, 0.9411765f, 0f);
        string guildName = string.Empty;
        if (userInfo.Guild != null)
        {
            guildName = userInfo.Guild.info.name;
        }
        BattleSceneUIManager.GetClass().m_openFieldUI.ExpUpdate();
        CharacterManager.GetClass().SetNowSelectChar(objCharBase);
        CharacterManager.GetClass().m_NowSelectChar.SetBoneCamTarget();       // the camera and the pad follow the new character
        BattleSceneUIManager.GetClass().m_joyPad.SetTarget(objCharBase);
        CharacterManager.GetClass().m_NowSelectChar.SetMotionState(E_CHAR_MOTION_STATE.IDEL, true, true);

        this._panelTutorialChar.UpdateTutorialCharacter();

        BattleSceneManager.GetClass().SetBattleState(E_BATTLE_STATE.PAUSE);

        Panel_Battle_Tutorial panelBattleTutorial = NGUITools.AddChild(UIRoot.list[0].gameObject, Resources.Load("Prefabs/UI/Tutorial/Panel_Battle_Tutorial") as GameObject).GetComponent<Panel_Battle_Tutorial>();

        DTCharacterInfo charInfo = GameDataManager.GetClass().GetDTCharacterInfo((int)tutorialCharInfo._eJob + 1);

        DTBattleTutorialStageInfo.AREAINFO nowAreaInfo = GameDataManager.GetClass().GetDTTutorialAreaInfo(1, this._nAreaNum);                    // 여기서 다이얼로그 파일 인덱스 번호를 받아온다.
        DTBattleTutorialTalk dtBattleTalk = GameDataManager.GetClass().GetDTTutorialTalkInfo(nowAreaInfo._nAreaDialogue);        // 해당 다이얼로그 파일을 파싱해 가지고 온다.

        panelBattleTutorial.SetTutorialData(dtBattleTalk._listAppearTalk[this._TalkStep],             // 여기서는 가지고 온 다이얼로그 가지고 온 다이얼로그의 첫번째 string값을 가지고 온다.
                                             () =>                                          // 마지막 텍스트가 들어갈 시점에 호출될 메서드가 들어가 있는 Action.
                                             {
                                                 if (this.TalkNextStep(dtBattleTalk, panelBattleTutorial) == false)                                // 다이얼로그가 끝이 났음을 알려야한다.
                                                 {
                                                     this._TalkStep = 0;                                                         // 다음 케릭터의 다이얼로그 신호에 영향을 주지 않도록 하기 위해 다시 초기화 한다.
                                                     BattleSceneManager.GetClass().SetBattleState(E_BATTLE_STATE.PLAY);                        // 배틀 상태를 다시 정상화 해준다.
                                                     BattleSceneUIManager.GetClass().SetAutoBattle(MainGameManager.GetClass().m_localSaveData.IsAutoBattle());
                                                     Destroy(panelBattleTutorial.gameObject);                                      // 다이얼로그 창을 파괴해준다.
                                                 }
                                             });

        CharacterManager.GetClass().m_NowSelectChar.m_objTargetGateDirection = BattleSceneManager.GetClass().m_ObjMoveDriectionView;   // 주인공 캐릭터에게 이동 방향 지시 오브젝트의 주소를 넘겨준다.
        CharacterManager.GetClass().m_NowSelectChar.setLookPosSlerp(BattleSceneManager.GetClass().m_ObjMoveDriectionView.transform.position);                  // 이동 방향 지시 오브젝트를 바라보도록 설정해준다.

        this.JoyPadInit();
    }

    private IEnumerator coBattleBoss()
    {
        BattleSceneUIManager.GetClass().SetAutoBattle(MainGameManager.GetClass().m_localSaveData.IsAutoBattle());

        yield return null;

        for (int i = 0; i < CharacterManager.GetClass().m_listPartyChars.Count; ++i)
        {
            // Party slot 0 follows the player's auto setting, and every ally always fights
            // automatically. The one-frame yield lets SetAutoBattle apply before the per-character
            // modes are set.
            CharacterManager.GetClass().m_listPartyChars[i].SetAutoMode((i == 0) ? MainGameManager.GetClass().m_localSaveData.IsAutoBattle() : true);
        }
    }

    /// <summary>
    /// This preloads each character's body, armor, weapon and wing into the resource pool. It falls
    /// back to the base armor or weapon when nothing is equipped. The lookups that follow expect an
    /// equip table entry to exist for the armor and weapon.
    /// </summary>
    public void AddPool(ref NetUserInfo userInfo)
    {
        if (userInfo != null)
        {
            foreach (PbufCharacter charbaseInfo in userInfo.User.characters)
            {
                if (charbaseInfo != null)
                {
                    DTCharacterInfo dtCharInfo = null;
                    dtCharInfo = GameDataManager.GetClass().GetDTCharacterInfo(charbaseInfo.char_id);

                    if (dtCharInfo != null)
                    {
                        DTResourcesInfo resInfo = null;

                        E_ATTRIBUTE_TYPE attrType = E_ATTRIBUTE_TYPE.E_ATTRIBUTE_TYPE_NONE;
                        E_ITEM_GRADE w_eGrade = E_ITEM_GRADE.E_ITEM_GRADE_NONE;
                        E_ITEM_GRADE a_eGrade = E_ITEM_GRADE.E_ITEM_GRADE_NONE;
                        E_ITEM_GRADE wing_eGrade = E_ITEM_GRADE.E_ITEM_GRADE_NONE;
                        DTEquipItemInfo dtEquipInfo = null;
                        GameObject original = null;
                        GameObject clone = null;
                        GameObject clonewing = null;
                        GameObject clonewing1 = null;
                        BoneLinks bone = null;
                        string strRef;
                        resInfo = GameDataManager.GetClass().GetDTResourcesInfo(dtCharInfo.nCharResTid);         // 리소스 정보 가지고 옴
                        strRef = string.Format("{0}{1}", resInfo.StrPath, resInfo.StrFileName);
                        ResPoolManager.GetClass().AddRes(strRef, null, 1);

                        // 캐릭터 방어구 정보를 가지고 온다.
                        PbufAccountInven inven = userInfo.Inven;
                        PbufEquipItem invenequipInfo = inven.GetEquipItem(charbaseInfo.class_type, E_EQUIP_TYPE.ARMOR, charbaseInfo);
                        if (invenequipInfo != null)
                        {
                            dtEquipInfo = GameDataManager.GetClass().GetDTEquipItemInfo(invenequipInfo.tid);
                            if (dtEquipInfo != null)
                                a_eGrade = dtEquipInfo.m_grade;
                        }
                        else
                        {
                            dtEquipInfo = GameDataManager.GetClass().GetDTEquipItemInfo(dtCharInfo.nBaseItemArmourTid);
                            if (dtEquipInfo != null)
                                a_eGrade = dtEquipInfo.m_grade;
                        }
                        resInfo = GameDataManager.GetClass().GetDTResourcesInfo(dtEquipInfo.nResIdForItem);        // 아머 , 등등의 리소스 정보를 가지고 온다. DTCharacterInfo 참조.
                        strRef = string.Format("{0}{1}", resInfo.StrPath, resInfo.StrFileName);
                        ResPoolManager.GetClass().AddRes(strRef, null, 1);

                        // 캐릭터 무기 정보를 가지고 온다.
                        dtEquipInfo = null;
                        invenequipInfo = inven.GetEquipItem(charbaseInfo.class_type, E_EQUIP_TYPE.WEAPON, charbaseInfo);
                        if (invenequipInfo != null)
                        {
                            dtEquipInfo = GameDataManager.GetClass().GetDTEquipItemInfo(invenequipInfo.tid);
                            if (dtEquipInfo != null)
                            {
                                attrType = inven.GetEquipItemAttributeType(charbaseInfo, E_EQUIP_TYPE.WEAPON);
                                w_eGrade = dtEquipInfo.m_grade;
                            }
                        }
                        else
                        {
                            dtEquipInfo = GameDataManager.GetClass().GetDTEquipItemInfo(dtCharInfo.nBaseItemWeaponTid);
                            if (dtEquipInfo != null)
                            {
                                attrType = E_ATTRIBUTE_TYPE.E_ATTRIBUTE_TYPE_NONE;
                                w_eGrade = dtEquipInfo.m_grade;
                            }

                        }
                        resInfo = GameDataManager.GetClass().GetDTResourcesInfo(dtEquipInfo.nResIdForItem);        // 무기의 리소스 정보를 가지고 온다.
                        DTResourcesInfo resInfoSub = GameDataManager.GetClass().GetDTResourcesInfo(dtEquipInfo.nResIdForItemSub);
                        if (resInfo != null)
                        {
                            strRef = string.Format("{0}{1}", resInfo.StrPath, resInfo.StrFileName);
                            ResPoolManager.GetClass().AddRes(strRef, null, 1);
                        }
                        if (resInfoSub != null)
                        {
                            strRef = string.Format("{0}{1}", resInfoSub.StrPath, resInfoSub.StrFileName);
                            ResPoolManager.GetClass().AddRes(strRef, null, 1);
                        }

                        //날개아이템 무기등급.	 
                        dtEquipInfo = null;

                        invenequipInfo = inven.GetEquipItem(charbaseInfo.class_type, E_EQUIP_TYPE.WING, charbaseInfo);
                        if (invenequipInfo != null)
                        {
                            dtEquipInfo = GameDataManager.GetClass().GetDTEquipItemInfo(invenequipInfo.tid);

                            if (dtEquipInfo != null)
                            {
                                resInfo = GameDataManager.GetClass().GetDTResourcesInfo(dtEquipInfo.nResIdForItem);        // 날개의 리소스 정보를 가지고 온다.
                                wing_eGrade = dtEquipInfo.m_grade;
                                if (resInfo != null)
                                {
                                    strRef = string.Format("{0}{1}", resInfo.StrPath, resInfo.StrFileName);
                                    ResPoolManager.GetClass().AddRes(strRef, null, 1);
                                }
                            }
                        }
                    }
                }
            }
        }
    }
}
