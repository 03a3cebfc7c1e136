/*
 * Shows the result of an equipment item's level-up, grade-up or compose as a popup, then reports
 * the character's combat power change. Init must run first: it caches the child widgets, wires the
 * close button to Hide and detaches the result sequencer. Each Show method calls SetBaseInfo,
 * which activates the object (firing OnEnable to load atlases and register with KeyListener),
 * stores the item, refreshes name, level and exp, and restarts the sequencer. The Show method then
 * switches on only its own root, slot effect and tint. Hide runs the close callback and
 * deactivates the object, so OnDisable releases the textures and atlases.
 */
using UnityEngine;

public class ItemReinforceResultPopup : MonoBehaviour
{
    /// <summary>
    /// Inspector-set tints for the slot light sprite, one per result kind; each Show method applies
    /// the matching one.
    /// </summary>
    public Color LevelupEffectColor;
    public Color GradeUpEffectColor;
    public Color ComposeEffectColor;
    /// <summary>
    /// Background textures for the three result roots. Show methods load them from Resources and
    /// OnDisable nulls them, and Init overwrites any Inspector assignment with the child found by
    /// path.
    /// </summary>
    public UITexture bg_levelup;
    public UITexture bg_gradeup;
    public UITexture bg_compose;

    /// <summary>
    /// Combat power before and after the change, overwritten by every Show call and passed on to
    /// the combat power popup.
    /// </summary>
    int character_beforeCombatPower;
    int character_afterCombatPower;

    CItemSlot _targetItemSlot;
    UILabel _lblItemName;
    UILabel _lblItemLevel;
    UILabel _lblExpValue;
    UILabel _lblPressScreen;
    UISprite _sprExp;
    EquipItemAbilityControl _abilityControl;
    Transform _abilityControlPosLevelUp;
    Transform _abilityControlPosNormal;
    UISprite _sprEffect;
    GameObject _levelupSlotEffect;
    GameObject _gradeupSlotEffect;
    GameObject _composeSlotEffect;
    GameObject _levelupRoot;
    UILabel _lblPrevLevel;
    UILabel _lblCurrentLevel;
    GameObject _gradeupRoot;
    UILabel _lblPrevGrade;
    UILabel _lblCurrentGrade;
    GameObject _composeRoot;
    UILabel _lblCompose;

    /// <summary>
    /// Invoked first by Hide, while the popup is still active.
    /// </summary>
    System.Action _closeListener;

    /// <summary>
    /// Item being shown. SetBaseInfo sets it, and UpdateBaseAbility and the grade-up and compose
    /// paths read it afterwards, so those paths must run SetBaseInfo before reading it.
    /// </summary>
    the_nine_messages_game_item.PbufEquipItem _targetItemInfo;
    WellFired.USSequencer _direction;

    /// <summary>
    /// Must be called before any Show method, since every cached reference below stays null until
    /// then.
    /// </summary>
    public void Init(System.Action closeListener)
    {
        _closeListener = closeListener;

        CButton closeButton = transform.FindChild("common/btn_close").GetComponent<CButton>();
        closeButton.m_btnFun = Hide;

        _targetItemSlot = transform.FindChild("common/target_item_slot").GetComponent<CItemSlot>();
        _lblItemName = transform.FindChild("common/label_name").GetComponent<UILabel>();
        _lblItemLevel = transform.FindChild("common/label_Lv").GetComponent<UILabel>();
        _lblExpValue = transform.FindChild("common/label_exp").GetComponent<UILabel>();
        _lblPressScreen = transform.FindChild("deco/label_press_screen").GetComponent<UILabel>();
        _sprExp = transform.FindChild("common/Spr_lv_back/Spr_lv_bar").GetComponent<UISprite>();
        _abilityControlPosLevelUp = transform.FindChild("common/ability_slot_pos_levelup");
        _abilityControlPosNormal = transform.FindChild("common/ability_slot_pos_normal");
        _sprEffect = transform.FindChild("effect_group/item_slot_light").GetComponent<UISprite>();
        _levelupSlotEffect = transform.FindChild("effect_group/effect_slot/effect_level_up").gameObject;
        _gradeupSlotEffect = transform.FindChild("effect_group/effect_slot/effect_grade_up").gameObject;
        _composeSlotEffect = transform.FindChild("effect_group/effect_slot/effect_compose").gameObject;

        _abilityControl = transform.FindChild("common/panel_ability_slot").GetComponent<EquipItemAbilityControl>();
        _abilityControl.Init();

        _levelupRoot = transform.FindChild("level_up_root").gameObject;
        _lblPrevLevel = _levelupRoot.transform.FindChild("label_prev_level").GetComponent<UILabel>();
        _lblCurrentLevel = _levelupRoot.transform.FindChild("label_current_level").GetComponent<UILabel>();

        _gradeupRoot = transform.FindChild("grade_up_root").gameObject;
        _lblPrevGrade = _gradeupRoot.transform.FindChild("label_prev_grade").GetComponent<UILabel>();
        _lblCurrentGrade = _gradeupRoot.transform.FindChild("label_current_grade").GetComponent<UILabel>();

        _composeRoot = transform.FindChild("compose_root").gameObject;
        _lblCompose = _composeRoot.transform.FindChild("label_compose").GetComponent<UILabel>();

        _direction = transform.FindChild("Sequence_reinforce_result").GetComponent<WellFired.USSequencer>();
        bg_levelup = transform.FindChild("level_up_root/bg_levelup").GetComponent<UITexture>();
        bg_gradeup = transform.FindChild("grade_up_root/bg_gradeup").GetComponent<UITexture>();
        bg_compose = transform.FindChild("compose_root/bg_compose").GetComponent<UITexture>();
        // Detaching the sequencer to the scene root means deactivating this popup no longer
        // deactivates the sequencer object along with it.
        if (_direction != null)
        {
            // Sequence 부모 분리
            _direction.transform.SetParent(null);
        }
	}

	/// <summary>
	/// Level-up display: its root, slot effect and tint are enabled and the other two kinds are
	/// hidden, so a popup reused across kinds never shows stale sections.
	/// </summary>
	public void ShowLevelupResult(the_nine_messages_game_item.PbufEquipItem itemInfo, int prevLevel, int currentLevel)
    {
        bg_levelup.mainTexture = Resources.Load("Textures/UIBG/1") as Texture;

        KeyListener.GetClass().isPlaySequence = false;

        SetBaseInfo(itemInfo);
        _levelupRoot.SetActive(true);
        _gradeupRoot.SetActive(false);
        _composeRoot.SetActive(false);

        _levelupSlotEffect.SetActive(true);
        _gradeupSlotEffect.SetActive(false);
        _composeSlotEffect.SetActive(false);
        _sprEffect.color = LevelupEffectColor;

        // Runs after SetBaseInfo, which set the ability base from the item's own level, so this
        // replaces it with prevLevel before applying currentLevel as the raised value.
        _abilityControl.SetBaseInfo(prevLevel);
        _abilityControl.SetLevelUpValue(currentLevel);

        _lblPrevLevel.text = string.Format(GameDataManager.GetClass().GetText(29025), prevLevel);
        // The current level gets an NGUI white color tag prepended; the previous level keeps the
        // label's own color.
        _lblCurrentLevel.text = "[ffffff]" + string.Format(GameDataManager.GetClass().GetText(29025), currentLevel);

        _abilityControl.transform.localPosition = _abilityControlPosLevelUp.localPosition;

        // 전투력 연산
        character_beforeCombatPower = InvenBaseController.GetClass().m_equipCtrl.
            GetCharacterCombatPower();

        var _character = MainGameManager.GetClass().GetSelectedCharacter();
        character_afterCombatPower = (int)_character.GetCombatPower(MainGameManager.GetClass().NetUserInfoMine);

        // Before comes from the equipment controller, after from the selected character against
        // the player's own user info. The popup receives the before value, the unsigned gap and a
        // direction flag: before 1200 and after 1150 give diff 50 with isUp false, while equal
        // values give diff 0 with isUp true.
        int diffCombatPower = Mathf.Abs(character_afterCombatPower - character_beforeCombatPower);
        bool isUp = character_afterCombatPower >= character_beforeCombatPower ? true : false;

        // If the popup manager returns no popup, the change is simply not shown.
        PopupChangeCombatPower popup = SystemCommonPopupManager.Instance.GetPopup<PopupChangeCombatPower>();
        if (popup != null)
        {
            popup.Show(character_beforeCombatPower, diffCombatPower, isUp);
        }
    }

    public void ShowGradeupResult(the_nine_messages_game_item.PbufEquipItem itemInfo)
    {
        bg_gradeup.mainTexture = Resources.Load("Textures/UIBG/2") as Texture;

        KeyListener.GetClass().isPlaySequence = false;

        SetBaseInfo(itemInfo);

        _sprEffect.color = GradeUpEffectColor;
        _levelupRoot.SetActive(false);
        _gradeupRoot.SetActive(true);
        _composeRoot.SetActive(false);

        _levelupSlotEffect.SetActive(false);
        _gradeupSlotEffect.SetActive(true);
        _composeSlotEffect.SetActive(false);

        // Reads _targetItemInfo, which SetBaseInfo just replaced with itemInfo, so this line
        // depends on that call coming first.
        DTEquipItemInfo equipInfo = GameDataManager.GetClass().GetDTEquipItemInfo(_targetItemInfo.tid);

        // The previous grade is taken as the enum member one below the item's current grade,
        // treating adjacent enum values as adjacent grades.
        the_nine_define.E_ITEM_GRADE prevGrade = equipInfo.m_grade - 1;

        _lblPrevGrade.text = GameDataManager.GetClass().GetGradeText(prevGrade);
        _lblCurrentGrade.text = GameDataManager.GetClass().GetEnumText(equipInfo.m_grade);

        _abilityControl.transform.localPosition = _abilityControlPosNormal.localPosition;

        // 전투력 연산
        character_beforeCombatPower = InvenBaseController.GetClass().m_equipCtrl.
            GetCharacterCombatPower();
        
       var _character = MainGameManager.GetClass().GetSelectedCharacter();
        character_afterCombatPower = (int)_character.GetCombatPower(MainGameManager.GetClass().NetUserInfoMine);

        int diffCombatPower = Mathf.Abs(character_afterCombatPower - character_beforeCombatPower);
        bool isUp = character_afterCombatPower >= character_beforeCombatPower ? true : false;

        PopupChangeCombatPower popup =
            SystemCommonPopupManager.Instance.GetPopup<PopupChangeCombatPower>();
        if (popup != null)
        {
            popup.Show(character_beforeCombatPower, diffCombatPower, isUp);
        }

        // Grade-up and compose, unlike level-up, also refresh the character view's equipped items
        // and, when a lobby manager exists, the lobby data.
        InvenBaseController.GetClass().m_charView.RunEquipItemsForNormal(-1);

        if (LobbySceneManager.GetClass() != null)
            LobbySceneManager.GetClass().InitData();
    }

    public void ShowComposeResult(the_nine_messages_game_item.PbufEquipItem itemInfo)
    {
        bg_compose.mainTexture = Resources.Load("Textures/UIBG/3") as Texture;

        KeyListener.GetClass().isPlaySequence = false;

        SetBaseInfo(itemInfo);

        _sprEffect.color = ComposeEffectColor;
        _levelupRoot.SetActive(false);
        _gradeupRoot.SetActive(false);
        _composeRoot.SetActive(true);

        _levelupSlotEffect.SetActive(false);
        _gradeupSlotEffect.SetActive(false);
        _composeSlotEffect.SetActive(true);

        DTEquipItemInfo equipInfo = GameDataManager.GetClass().GetDTEquipItemInfo(_targetItemInfo.tid);

        // Text 29024 is a format string whose placeholder receives the item's display name.
        _lblCompose.text = string.Format(GameDataManager.GetClass().GetText(29024),
            GameDataManager.GetClass().GetText(equipInfo.nTidForName));

        _abilityControl.transform.localPosition = _abilityControlPosNormal.localPosition;

        // 전투력 연산
        character_beforeCombatPower = InvenBaseController.GetClass().m_equipCtrl.
            GetCharacterCombatPower();
        var _character = MainGameManager.GetClass().GetSelectedCharacter();
        character_afterCombatPower = (int)_character.GetCombatPower(MainGameManager.GetClass().NetUserInfoMine);

        int diffCombatPower = Mathf.Abs(character_afterCombatPower - character_beforeCombatPower);
        bool isUp = character_afterCombatPower >= character_beforeCombatPower ? true : false;

        PopupChangeCombatPower popup =
            SystemCommonPopupManager.Instance.GetPopup<PopupChangeCombatPower>();
        if (popup != null)
        {
            popup.Show(character_beforeCombatPower, diffCombatPower, isUp);
        }

        InvenBaseController.GetClass().m_charView.RunEquipItemsForNormal(-1);

        if (LobbySceneManager.GetClass() != null)
            LobbySceneManager.GetClass().InitData();
    }

    /// <summary>
    /// Shared first step of all three Show methods. Activating the object here fires OnEnable,
    /// which loads the atlases before the slot and labels are filled. The sequencer is stopped
    /// before Play so a display that is still running is halted first.
    /// </summary>
    void SetBaseInfo(the_nine_messages_game_item.PbufEquipItem itemInfo)
    {
        gameObject.SetActive(true);
        _lblPressScreen.text = GameDataManager.GetClass().GetText(29017);//Touch the screen
        _targetItemInfo = itemInfo;
        _targetItemSlot.SetItemID(_targetItemInfo, the_nine_define.E_CATEGORY_TYPE.EQUIP_ITEM, false);

        _abilityControl.SetItemInfo(itemInfo.tid);
        // Sets the ability base to the item's stored level; ShowLevelupResult later overrides it
        // with prevLevel.
        _abilityControl.SetBaseInfo(itemInfo.level);

        UpdateBaseAbility();
        _direction.Stop();
        _direction.Play();
    }

    void OnEnable()
    {
        // Loads the four atlases the popup's widgets use; OnDisable unloads the same four, so
        // loads and unloads stay paired per enable cycle.
        UIAtlasManager.Instance.LoadUIAtlasMat(E_ATLAS_TYPE.ItemLevelupAtlas, false);
        UIAtlasManager.Instance.LoadUIAtlasMat(E_ATLAS_TYPE.ImageEffect, false);
        UIAtlasManager.Instance.LoadUIAtlasMat(E_ATLAS_TYPE.AttendEffect, false);
        UIAtlasManager.Instance.LoadUIAtlasMat(E_ATLAS_TYPE.ItemComposeAtlas, false);

        // Registers the popup with KeyListener while it is open; OnDisable removes it.
        KeyListener.GetClass().AddPopupObj(gameObject);
    }

    void OnDisable()
    {
        // Drops the Resources-loaded backgrounds while the popup is hidden; the next Show call
        // loads them again.
        bg_levelup.mainTexture = null;
        bg_gradeup.mainTexture = null;
        bg_compose.mainTexture = null;

        // Guarded so disabling still completes when the atlas manager instance is absent.
        if (UIAtlasManager.Instance != null)
        {
            UIAtlasManager.Instance.UnLoadUIAtlasMat(E_ATLAS_TYPE.ItemLevelupAtlas);
            UIAtlasManager.Instance.UnLoadUIAtlasMat(E_ATLAS_TYPE.ImageEffect);
            UIAtlasManager.Instance.UnLoadUIAtlasMat(E_ATLAS_TYPE.AttendEffect);
            UIAtlasManager.Instance.UnLoadUIAtlasMat(E_ATLAS_TYPE.ItemComposeAtlas);
        }

        KeyListener.GetClass().RemovePopup(gameObject);
    }

    /// <summary>
    /// Close button handler set by Init. The close callback runs first, then deactivation triggers
    /// the OnDisable cleanup. After that the sequence background is reset and any reserved
    /// quest-complete notice is shown.
    /// </summary>
    public void Hide()
    {
        _closeListener();
        gameObject.SetActive(false);

        if (InvenBaseController.GetClass() != null)
        {
            InvenBaseController.GetClass().SetSequenceBG(-1);
        }

        SystemCommonPopupManager.Instance.ShowReservedQuestCompleteNoti();
    }

    // 강화 전 정보에 대해서 갱신
    void UpdateBaseAbility()
    {
        // Exp thresholds are treated as cumulative, so the bar shows progress from the current
        // level's threshold to the next. For example, thresholds 300 and 500 with exp 400 give 100
        // of 200, a 0.5 fill and "50.00%".
        DTEquipItemInfo equipInfo = GameDataManager.GetClass().GetDTEquipItemInfo(_targetItemInfo.tid);
        int maxLevel = equipInfo.nMaxLv;

        // Clamp's minimum equals the value, so it only caps at maxLevel. At level 10 with max 10,
        // Clamp(11, 11, 10) yields 10, so the same row is read twice, totalNeedExp becomes 0 and
        // the bar shows full.
        DTEquipItemLevelInfo levelInfo = GameDataManager.GetClass().GetEquipItemLevelInfo(equipInfo.m_grade, Mathf.Clamp(_targetItemInfo.level + 1, _targetItemInfo.level + 1, maxLevel));
        int totalNeedExp = levelInfo.nExpNeed;
        int currentExp = _targetItemInfo.exp;

        DTEquipItemLevelInfo currentLevelInfo = GameDataManager.GetClass().GetEquipItemLevelInfo(equipInfo.m_grade, _targetItemInfo.level);
        totalNeedExp -= currentLevelInfo.nExpNeed;
        currentExp -= currentLevelInfo.nExpNeed;

        // Exp below the current threshold is floored to 0 so the fill never goes negative.
        if (currentExp < 0)
            currentExp = 0;

        // A zero span, as in the max-level case, counts as a full bar instead of dividing by zero.
        float fillValue = totalNeedExp == 0 ? 1f : (float)currentExp / (float)totalNeedExp;

        _lblItemName.text = GameDataManager.GetClass().GetText(equipInfo.nTidForName);

        string str = GameDataManager.GetClass().GetText(29026);//Lv : {0}/{1}
        _lblItemLevel.text = string.Format(str, _targetItemInfo.level, maxLevel);
        _lblExpValue.text = string.Format("{0}%", (fillValue * 100f).ToString("0.00"));
        _sprExp.fillAmount = fillValue;
    }
}
