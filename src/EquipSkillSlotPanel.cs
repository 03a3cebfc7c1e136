/*
 * Runs a four-slot skill equip panel. Init finds the child widgets by path, binds the button
 * callbacks and selects the first preset tab. After that, tab changes set LobbySkillController's
 * preset type and refresh the slots, the cost label and, in the skill view scene, the previewed
 * preset. Slot edits go to the controller's character data. Confirm compares its DEFAULT and PVP
 * presets with MainGameManager's selected character and sends only the changed ones to the server.
 * After a save, the complete popup follows the first navigation flag that is set, then clears all
 * the flags.
 */
using System;
using System.Collections.Generic;
using the_nine_messages_game;
using the_nine_messages_game_skill;
using UnityEngine;

/// <summary>
/// 스킬 장착 슬롯 패널.
/// </summary>
public class EquipSkillSlotPanel : MonoBehaviour
{
    /// <summary>
    /// Vertical offset in local units between a slot and the sub slot below it; with the default
    /// 50, a slot at y=0 puts the sub slot at y=-50.
    /// </summary>
    public float subslotGap = 50f;
    /// <summary>
    /// Checked last in the save-complete popup callback, so it only triggers the back action when
    /// no navigation flag is set.
    /// </summary>
    public bool CloseWhenConfirmFinished;

    /// <summary>
    /// Makes the slot-3 centering path in SubSlotShow run once per showing; every other SubSlotShow
    /// call resets it.
    /// </summary>
    private bool isOnce;
    /// <summary>
    /// Changed only when SubSlotDataSetting repositions the sub slot; SubSlotShow reads it to
    /// detect the last slot.
    /// </summary>
    private int _slotIndex;

    //ModeChange
    [HideInInspector] public bool m_bGoSkillPreviewScene;
    /// <summary>
    /// These flags, with m_bGoSkillPreviewScene above, choose where ShowSkillSaveCompletePopup
    /// navigates; they are tested in declaration order and only the first true one acts.
    /// </summary>
    [HideInInspector] public bool m_bGoSkillEquipScene;
    [HideInInspector] public bool m_bGoLobbyBase;
    [HideInInspector] public bool m_bGoSkillBook;

    /// <summary>
    /// Filled by Init in order 0..3, so a list index equals the slot index used by
    /// SubSlotDataSetting and ClearSlotButtonPressed.
    /// </summary>
    private List<EquipSkillSlotControl> _slotControls = new List<EquipSkillSlotControl>();

    private EquipSkillSubSlotControl _subSlot;

    private UIGrid _grid;

    private CButton _btnRecommendSetting;
    private CButton _btnPreview;
    private CButton _btnClose;
    private CButton _btnConfirm;
    private CButton _btnTestSkillBook;

    private CRadioBtnCtrl _presetTabs;

    private UILabel _lblTotalCost;
    
    /// <summary>
    /// Starts as a no-op delegate so CloseButtonPressed can invoke it without a null check.
    /// </summary>
    private Action _closeListener = () => { };

    private void OnEnable()
    {
        UIAtlasManager.Instance.LoadUIAtlasMat(E_ATLAS_TYPE.SkillInfoAtlas, false);
        UIAtlasManager.Instance.LoadUIAtlasMat(E_ATLAS_TYPE.BuffIconAtlas, false);
        UIAtlasManager.Instance.LoadUIAtlasMat(E_ATLAS_TYPE.SkillIconAtlas, false);
    }

    /// <summary>
    /// Unloads the same three atlases OnEnable loads, but checks Instance for null first, unlike
    /// OnEnable.
    /// </summary>
    private void OnDisable()
    {
        if (UIAtlasManager.Instance != null)
        {
            UIAtlasManager.Instance.UnLoadUIAtlasMat(E_ATLAS_TYPE.SkillInfoAtlas);
            UIAtlasManager.Instance.UnLoadUIAtlasMat(E_ATLAS_TYPE.BuffIconAtlas);
            UIAtlasManager.Instance.UnLoadUIAtlasMat(E_ATLAS_TYPE.SkillIconAtlas);
        }
    }

    #region << 초기화 >>

    /// <summary>
    /// Looks up children by fixed paths, so the hierarchy must contain slots/Grid/slot_0..slot_3,
    /// sub_slot and each named button; each call adds four more entries to _slotControls.
    /// </summary>
    public void Init()
    {
        for (int i = 0; i < 4; ++i)
        {
            var slot = transform.FindChild(string.Format("slots/Grid/slot_{0}", i)).GetComponent<EquipSkillSlotControl>();
            // Each slot gets its index and the clear callback, which receives that index back.
            slot.Init(i, ClearSlotButtonPressed);
            _slotControls.Add(slot);
        }

        _btnRecommendSetting = transform.FindChild("btn_recommend_setting").GetComponent<CButton>();
        _btnRecommendSetting.m_btnFun = RecommendSettingButtonPressed;

        _subSlot = transform.FindChild("slots/Grid/sub_slot").GetComponent<EquipSkillSubSlotControl>();

        _grid = transform.FindChild("slots/Grid").GetComponent<UIGrid>();
        
        _btnConfirm = transform.FindChild("btn_confirm").GetComponent<CButton>();
        _btnConfirm.m_btnFun = ConfirmButtonPressed;

        _btnTestSkillBook = transform.FindChild("btn_skillbook").GetComponent<CButton>();
        _btnTestSkillBook.m_btnFun = CheckChangeSkillForSkillBook;

        _lblTotalCost = transform.FindChild("lbl_total_cost").GetComponent<UILabel>();

        _presetTabs = transform.FindChild("preset_tab").GetComponent<CRadioBtnCtrl>();
        _presetTabs.m_funcSelect = PresetTabChanged;
        // Selects the first preset tab only after m_funcSelect is bound.
        _presetTabs.SetSelectIndex(0);

        // Must run before SubSlotDataSetting, because SetData writes into the labels and sprites
        // cached here.
        _subSlot.Init();

        _btnPreview = transform.FindChild("btn_preview").GetComponent<CButton>();
        _btnPreview.m_btnFun = CheckChangeSkillForSkillView;

        ResetGoValue();
    }

    /// <summary>
    /// 스킬북으로 갈때 변경된 정보 검사
    /// </summary>
    void CheckChangeSkillForSkillBook()
    {
        // Does nothing when no LobbySkillController exists; otherwise the controller receives
        // OnBtnSkillBookInven as the callback to run.
        if (LobbySkillController.GetClass() != null)
        {
            LobbySkillController.GetClass().CancelButtonPressedCallBack(OnBtnSkillBookInven, false, true);
        }
    }

    /// <summary>
    /// 스킬뷰로 갈때 변경된 정보 검사
    /// </summary>
    void CheckChangeSkillForSkillView()
    {
        if (LobbySkillController.GetClass() != null)
        {
            // Set before the call and passed into it, so if a save completes, the first branch of
            // ShowSkillSaveCompletePopup opens the preview scene.
            m_bGoSkillPreviewScene = true;
            LobbySkillController.GetClass().CancelButtonPressedCallBack(OnPreviewPressed, m_bGoSkillPreviewScene, false);
        }
    }

    /// <summary>
    /// 스킬카드버튼 누르면
    /// </summary>
    public void OnBtnSkillBookInven()
    {
        // In the lobby, this only switches the sub type. Elsewhere it sets the top bar's default
        // sub type and calls the first PvP controller found, challenge before real-time.
        if (LobbySceneUIManager.GetClass() != null)
        {
            LobbySceneUIManager.GetClass().SetNowSelectUISubType(E_LOBBY_UI_SUB_TYPE.SKILLBOOK);
        }
        else
        {
            LobbySubTopBarController.GetClass().default_ui_sub_type = E_LOBBY_UI_SUB_TYPE.SKILLBOOK;
            LobbySubTopBarController.GetClass().InitSubTypeInfo();
            //전장
            if (ChallengePvpController.GetClass() != null)
            {
                ChallengePvpController.GetClass().BtnSkillBookInven();
            }
            else if (LobbyRealTimePvpController.GetClass() != null)
            {
                LobbyRealTimePvpController.GetClass().OnSkillBook();
            }
        }
    }

    #endregion

    /// <summary>
    /// For slot 3 on the first show, it repositions the grid. If UICenterOnChild is disabled, it is
    /// switched on and then off again; if already enabled, it is just disabled. Hiding, or showing
    /// for any other slot, repositions and disables centering.
    /// </summary>
    public void SubSlotShow(bool b)
    {
        _subSlot.gameObject.SetActive(b);

        if (_slotIndex == 3 && b)
        {
            if (_subSlot.gameObject.GetComponent<UICenterOnChild>() && !isOnce)
            {
                isOnce = true;
                RepositionSlot();
                if (!_subSlot.gameObject.GetComponent<UICenterOnChild>().enabled)
                    _subSlot.gameObject.GetComponent<UICenterOnChild>().enabled = true;
                _subSlot.gameObject.GetComponent<UICenterOnChild>().enabled = false;
            }
        }
        else
        {
            isOnce = false;
            RepositionSlot();
            if (_subSlot.gameObject.GetComponent<UICenterOnChild>())
                _subSlot.gameObject.GetComponent<UICenterOnChild>().enabled = false;
        }
    }

    public void SlotHideOptionReset()
    {
        for (int i = 0; i < _slotControls.Count; i++)
        {
            _slotControls[i].isOptionOpen = false;
            _slotControls[i].HideButtonRotationReset();
        }
    }

    /// <summary>
    /// When needReposition is true, the position and _slotIndex are kept and only names and data
    /// change. Renaming frees slot_{slotIndex+1} for the sub slot. Example, slotIndex=1: slot_0,
    /// slot_1, sub slot named slot_2, then the slots at list indices 2 and 3 become slot_3 and
    /// slot_4.
    /// </summary>
    public void SubSlotDataSetting(int slotIndex, List<double> valueData, List<int> conditionData, bool needReposition)
    {
        if (needReposition == false)
        {
            _slotIndex = slotIndex;
            // Going through Vector2 drops z, so the sub slot is placed at z=0.
            Vector2 pos = _slotControls[slotIndex].transform.localPosition;
            pos.y -= subslotGap;
            _subSlot.transform.localPosition = pos;
        }
        _subSlot.name = "slot_" + (slotIndex + 1);

        for (int i = 0; i < _slotControls.Count; i++)
        {
            if (i == slotIndex)
            {
                _slotControls[i].gameObject.name = "slot_" + slotIndex;
            }
            else if (i < slotIndex)
            {
                _slotControls[i].gameObject.name = "slot_" + i;
            }
            else
            {
                _slotControls[i].gameObject.name = "slot_" + (i + 1);
            }
        }

        // valueData must hold at least three entries; SetData indexes 0 to 2.
        _subSlot.SetData(valueData, conditionData);
    }

    public void RepositionSlot()
    {
        if (_grid != null)
            _grid.Reposition();
    }

    /// <summary>
    /// Unlike PresetTabChanged, it does not assign Preset_Type, so UpdateUI shows whatever preset
    /// the controller already holds.
    /// </summary>
    public void SelectTab(the_nine_define.E_SKILL_PRESET_TYPE presetType)
    {
        _presetTabs.SetSelectWithOutCallback((int)presetType);
        UpdateUI();
    }

    /// <summary>
    /// The scene-type check limits the preset push to the skill view scene; the slots, the
    /// controller's active skill UI and the cost refresh in every scene.
    /// </summary>
    public void UpdateUI()
    {
        if (MainGameManager.GetClass().m_nowSceneType == E_SCENE_TYPE.SKILL_VIEW)
        {
            PbufCharacter pbufData = LobbySkillController.GetClass().GetCharacterData();
            PbufSkillPreset skillPresetData = pbufData.GetSkillPreset(LobbySkillController.GetClass().Preset_Type);
            if (SkillViewSceneManager.GetClass() != null)
            {
                SkillViewSceneManager.GetClass().SelectPreset(skillPresetData);
            }
        }

        UpdateSkillSlots();
        LobbySkillController.GetClass().UpdateAtiveSkillUI();
        UpdateCost();
    }

    public void UpdateSkillSlots()
    {
        for (int i = 0; i < _slotControls.Count; i++)
        {
            _slotControls[i].UpdateUI();
        }
    }

    public void UpdateCost()
    {
        var myData = LobbySkillController.GetClass().GetCharacterData();

        int maxCost = myData.skill_cost;
        int totalCost = myData.GetUseSkillTotalCost(LobbySkillController.GetClass().Preset_Type);

        // Shows the used cost over the limit for the current preset, e.g. "7/10".
        _lblTotalCost.text = string.Format("{0}/{1}", totalCost, maxCost);
    }

    /// <summary>
    /// Only the DEFAULT and PVP presets are compared, so the result has zero, one or two entries.
    /// The controller's copy is the one returned, because it holds the unsaved edits.
    /// </summary>
    public List<MapSkillPresetEntry> GetChangePresetList()
    {
        List<MapSkillPresetEntry> ret = new List<MapSkillPresetEntry>();

        PbufCharacter originData = MainGameManager.GetClass().GetSelectedCharacter();
        PbufCharacter dataForSave = LobbySkillController.GetClass().GetCharacterData();

        MapSkillPresetEntry originPreset = originData.GetMapSkillPresetEntry(the_nine_define.E_SKILL_PRESET_TYPE.DEFAULT);
        MapSkillPresetEntry dataForSavePreset = dataForSave.GetMapSkillPresetEntry(the_nine_define.E_SKILL_PRESET_TYPE.DEFAULT);
        if (originPreset.CompareData(dataForSavePreset) == false)
            ret.Add(dataForSavePreset);

        originPreset = originData.GetMapSkillPresetEntry(the_nine_define.E_SKILL_PRESET_TYPE.PVP);
        dataForSavePreset = dataForSave.GetMapSkillPresetEntry(the_nine_define.E_SKILL_PRESET_TYPE.PVP);
        if (originPreset.CompareData(dataForSavePreset) == false)
            ret.Add(dataForSavePreset);

        return ret;
    }

    /// <summary>
    /// 추천 입력 버튼이 눌렸을 때
    /// </summary>
    void RecommendSettingButtonPressed()
    {
        string strTitle = GameDataManager.GetClass().GetText(29004);
        string strMsg = GameDataManager.GetClass().GetStaticText(30000846);

        var yesNoPopup = SystemCommonPopupManager.Instance.GetPopup<YesNoPopup>();
        if (yesNoPopup != null)
        {
            yesNoPopup.Show((bRes) =>
            {
                if (bRes == true)
                {
                    // Auto-equip is requested for whichever preset the controller currently holds.
                    IFunNetworkManager.Instance.RequestAutoEquipSkill(LobbySkillController.GetClass().Preset_Type, RecvAutoEquipSkill);
                }
            }, strTitle, strMsg);
        }
    }

    void CloseButtonPressed()
    {
        _closeListener();
    }

    void PresetTabChanged(int value)
    {
        // The tab index is cast directly to the enum, so tab order must match the enum's values.
        LobbySkillController.GetClass().Preset_Type = (the_nine_define.E_SKILL_PRESET_TYPE)value;
        UpdateUI();
    }

    void ClearSlotButtonPressed(int index)
    {
        PbufCharacter myData = LobbySkillController.GetClass().GetCharacterData();
        // Clears only the controller's character data; nothing reaches the server until Confirm
        // sends the changed presets.
        myData.ClearSkillSlot(LobbySkillController.GetClass().Preset_Type, index);
        UpdateSkillSlots();
        UpdateCost();

        UpdateUI();
    }
    
    void RecvAutoEquipSkill(RequestIFun reqIFun)
    {
        // A null response returns without any popup or refresh.
        if (reqIFun.m_objRecv == null)
            return;

        the_nine_messages_game_skill.ResAutoEquipSkill kRet = reqIFun.m_objRecv as the_nine_messages_game_skill.ResAutoEquipSkill;
        Fun.FunDebug.Log("Received an echo message: {0}", kRet.result);

        if (kRet.result == the_nine_messages_result.E_PROTO_RESULT.PROTO_RESULT_SUCCESS)
        {
            PbufCharacter myData = LobbySkillController.GetClass().GetCharacterData();

            // Each returned preset replaces the matching one in the editing copy before slots and
            // cost are redrawn.
            for (int nCnt = 0; nCnt < kRet.map_skill_preset.Count; nCnt++)
                myData.UpdateSkillPreset(kRet.map_skill_preset[nCnt]);

            LobbySkillController.GetClass().UpdateUI();
            UpdateSkillSlots();
            UpdateCost();
        }
        else
        {
            // Any non-success result shows an OK popup whose callback quits the application.
            var targetPopup = SystemCommonPopupManager.Instance.GetPopup<OKPopup>();
            if (targetPopup != null)
            {
                targetPopup.Show((bRes) =>
                {
                    Application.Quit();
                }, GameDataManager.GetClass().GetStaticText(30000921), kRet.result.ToString());
            }
        }
    }

    /// <summary>
    /// 확인 버튼이 눌렸을 때
    /// </summary>
    public void ConfirmButtonPressed()
    {
        // With no changes, the complete popup still opens, so pending navigation flags are
        // honoured. The tutorial step plays whether or not a request was sent.
        List<MapSkillPresetEntry> changPresetEntry = GetChangePresetList();
        if (changPresetEntry.Count > 0)
        {
            IFunNetworkManager.Instance.RequestSaveSkillPreset(changPresetEntry, RecvSavePreset);
        }
        else
        {
            ShowSkillSaveCompletePopup();
        }

        Singleton<TutorialManager>.Instance.PlayTutorial(eMain_Tutorial_Steps.Equip_Skill2);
    }

    void OnPreviewPressed()
    {
        MainGameManager.GetClass().RunSceneChaneForCreateFade(E_SCENE_TYPE.SKILL_VIEW, "SkillView");
    }

    void RecvSavePreset(RequestIFun reqIFun)
    {
        if (reqIFun.m_objRecv == null)
            return;

        the_nine_messages_game_skill.ResSaveSkillPreset kRet = reqIFun.m_objRecv as the_nine_messages_game_skill.ResSaveSkillPreset;
        Fun.FunDebug.Log("Received an echo message: {0}", kRet.result);

        if (kRet.result == the_nine_messages_result.E_PROTO_RESULT.PROTO_RESULT_SUCCESS)
        {
            // Results are written to the selected character, the baseline GetChangePresetList
            // compares against, so the saved presets no longer count as changed.
            the_nine_messages_game.PbufCharacter myData = MainGameManager.GetClass().GetSelectedCharacter();

            // Each skill in change_skill_list is passed to UpgradeSkill before the presets are
            // applied.
            foreach (var skill in kRet.change_skill_list)
            {
                myData.UpgradeSkill(skill);
            }

            Fun.FunDebug.Log("Recv Save Preset : ");
            for (int nCnt = 0; nCnt < kRet.map_skill_preset.Count; nCnt++)
            {
                myData.UpdateSkillPreset(kRet.map_skill_preset[nCnt]);
                Fun.FunDebug.Log(MapSkillPresetEntryExtensions.ToStringEx(kRet.map_skill_preset[nCnt]));
            }

            ShowSkillSaveCompletePopup();
        }
        else
        {
            var targetPopup = SystemCommonPopupManager.Instance.GetPopup<OKPopup>();
            if (targetPopup != null)
            {
                targetPopup.Show((bRes) =>
                {
                    Application.Quit();
                }, GameDataManager.GetClass().GetStaticText(30000921), kRet.result.ToString());
            }
        }
    }

    /// <summary>
    /// The equip-scene and lobby-base branches run identical actions. If no OKPopup is returned,
    /// nothing runs and the flags stay set.
    /// </summary>
    void ShowSkillSaveCompletePopup()
    {
        var popup = SystemCommonPopupManager.Instance.GetPopup<OKPopup>();
        if (popup != null)
        {
            popup.Show((bRes) =>
                {
                    if (m_bGoSkillPreviewScene == true)
                    {
                        OnPreviewPressed();
                    }
                    else if (m_bGoSkillEquipScene == true)
                    {
                        if (SkillViewSceneManager.GetClass() != null)
                        {
                            SkillViewSceneManager.GetClass().uiController.SceneChangeAction();
                        }

                        if (LobbySceneUIManager.GetClass() != null)
                        {
                            LobbySceneUIManager.GetClass().SetNowSelectUISubType(E_LOBBY_UI_SUB_TYPE.BASE);
                        }
                    }
                    else if (m_bGoLobbyBase == true)
                    {
                        if (SkillViewSceneManager.GetClass() != null)
                        {
                            SkillViewSceneManager.GetClass().uiController.SceneChangeAction();
                        }

                        if (LobbySceneUIManager.GetClass() != null)
                        {
                            LobbySceneUIManager.GetClass().SetNowSelectUISubType(E_LOBBY_UI_SUB_TYPE.BASE);
                        }
                    }
                    else if (m_bGoSkillBook == true)
                    {
                        OnBtnSkillBookInven();
                    }
                    else if (CloseWhenConfirmFinished == true)
                    {
                        LobbySubTopBarController.GetClass().OnBtnBack();
                    }
                    // Clears every flag after any branch, so the next confirm starts without a
                    // destination.
                    ResetGoValue();
                }, GameDataManager.GetClass().GetText(29047), GameDataManager.GetClass().GetText(29049));
        }
    }

    /// <summary>
    /// Clears the close flag and all four navigation flags.
    /// </summary>
    public void ResetGoValue()
    {
        CloseWhenConfirmFinished = false;
        m_bGoSkillPreviewScene = false;
        m_bGoSkillEquipScene = false;
        m_bGoLobbyBase = false;
        m_bGoSkillBook = false;
    }
}
