/*
 * Drives the lobby skill screen, which has a skill list, an equip slot panel, a skill info panel,
 * and skill book learn and level-up panels. Init finds each panel under this transform and routes
 * list clicks to SkillListItemSelect. Show takes a fresh copy of the selected character, refreshes
 * the list and opens the equip slot view on Preset_Type. Picking a skill swaps the equip panel for
 * the info panel, and SkillEquipSlotShow swaps it back. Leaving through the cancel methods asks a
 * yes/no question when the equip panel reports changed presets. Yes confirms them, and no discards
 * them and stops the question from coming back until the next Show.
 */
using UnityEngine;
using System;

public class LobbySkillController : LobbyUIControllerBase
{
	/// <summary>
	/// Returned by GetClass. It is set in OnAwake and again in Init, and cleared in OnDestroy, so
	/// GetClass gives null before wake-up or after destruction.
	/// </summary>
	static LobbySkillController s_instance = null;

	/// <summary>
	/// Rebuilt on each Show from UtilityEx.DeepCopy and cast with as, so it is null when the result
	/// is not a PbufCharacter. GetCharacterData hands it to other panels.
	/// </summary>
	the_nine_messages_game.PbufCharacter _copyCharacterData = null;

	/// <summary>
	/// Holds the tid most recently passed to SkillListItemSelect.
	/// </summary>
	int skill_id = 0;
	CButton _btnViewPassiveSkill = null;
	CButton _btnCancel = null;
	UISprite _sprNew = null;
	ActiveSkillListUI _activeSkillListUI = null;

	EquipSkillSlotPanel _equipSlotPanel = null;
	SkillInfoControl _skillInfoControl = null;
	SkillBookLearn _skillBookLearn = null;
	SkillLearnConfirmPopup m_learnConfirmPopup = null;

	SkillBookLevelUpController m_skillBookLevelUpController = null;

	public override E_LOBBY_UI_SUB_TYPE UI_TYPE
	{
		get{return E_LOBBY_UI_SUB_TYPE.SKILL;}
	}

	/// <summary>
	/// Tab that Show selects on the equip slot panel. RestoreUI resets it to 0.
	/// </summary>
	public the_nine_define.E_SKILL_PRESET_TYPE Preset_Type { get; set;}

	void OnDestroy() 
	{
		s_instance = null;
	}

	public static LobbySkillController GetClass()
	{
		return s_instance;
	}

	protected override void OnAwake()
	{
		base.OnAwake();
		s_instance = this;
	}

	protected override void OnStart()
	{
		base.OnStart();
	}

	public SkillBookLearn GetLearnController()
	{
		return _skillBookLearn;
	}

	public SkillLearnConfirmPopup GetConfirmPopup()
	{
		return m_learnConfirmPopup;
	}

	public SkillBookLevelUpController GetBookLeveupController()
	{
		return m_skillBookLevelUpController;
	}

	public the_nine_messages_game.PbufCharacter GetCharacterData()
	{
		return _copyCharacterData;
	}

	void OnEnable()
	{
		UIAtlasManager.Instance.LoadUIAtlasMat(E_ATLAS_TYPE.InvenAtlas);
		UIAtlasManager.Instance.LoadUIAtlasMat(E_ATLAS_TYPE.CommonBGAtlas);
		UIAtlasManager.Instance.LoadUIAtlasMat(E_ATLAS_TYPE.ItemGradeupSequenceAtlas);
	}

	void OnDisable()
	{
		// Checked for null because the manager may already be gone when this object is disabled
		// during teardown.
		if(UIAtlasManager.Instance != null)
		{
			UIAtlasManager.Instance.UnLoadUIAtlasMat(E_ATLAS_TYPE.InvenAtlas);
			UIAtlasManager.Instance.UnLoadUIAtlasMat(E_ATLAS_TYPE.CommonBGAtlas);
			UIAtlasManager.Instance.UnLoadUIAtlasMat(E_ATLAS_TYPE.ItemGradeupSequenceAtlas);
		}

		// The callback is assigned before FadeOutInAction starts, so unused assets are unloaded
		// once the fade finishes.
		FadeInOutManager.Instance.endCallback = () => 
		{
			Resources.UnloadUnusedAssets();
		};
		FadeInOutManager.Instance.FadeOutInAction();
	}

	/// <summary>
	/// Each FindChild path must exist, or GetComponent on a null child throws. The confirm popup is
	/// only looked up, and no Init is called on it.
	/// </summary>
	public override void Init()
	{
		s_instance = this;
	
		_activeSkillListUI = transform.FindChild("panel_skill_list").GetComponent<ActiveSkillListUI>();
		_activeSkillListUI.Init(SkillListItemSelect);

		_equipSlotPanel = transform.FindChild("panel_equip_slot").GetComponent<EquipSkillSlotPanel>();
		_equipSlotPanel.Init();

		_skillInfoControl = transform.FindChild("panel_skill_info").GetComponent<SkillInfoControl>();
		_skillInfoControl.Init();

		_skillBookLearn = transform.FindChild("panel_book_learn").GetComponent<SkillBookLearn>();
		_skillBookLearn.Init();

		m_learnConfirmPopup = transform.FindChild("panel_learn_confirm").GetComponent<SkillLearnConfirmPopup>();

		m_skillBookLevelUpController = transform.FindChild("panel_book_levelUp").GetComponent<SkillBookLevelUpController>();
		m_skillBookLevelUpController.Init();

		// The marker sits under the skill book button of the equip slot panel.
		_sprNew = transform.FindChild("panel_equip_slot/btn_skillbook/spr_new").GetComponent<UISprite>();
	}

	/// <summary>
	/// Set when the player declines to save preset changes, so the next ExistChangePreset call
	/// returns false instead of asking again. Show clears it, so each visit checks again.
	/// </summary>
	bool _ignoreExistPresetCheck = false;
	public override void Show()
	{
		base.Show();
		_ignoreExistPresetCheck = false;
		// The copy is taken before the panels refresh, so that they can read it through
		// GetCharacterData.
		_copyCharacterData = UtilityEx.DeepCopy(MainGameManager.GetClass().GetSelectedCharacter()) as the_nine_messages_game.PbufCharacter;


		_activeSkillListUI.UpdateUI();

		_equipSlotPanel.SelectTab(Preset_Type);
		_equipSlotPanel.SlotHideOptionReset();
		_equipSlotPanel.SubSlotShow(false);
		
		SkillEquipSlotShow();

		m_skillBookLevelUpController.Hide();


		bool newIcon = MainGameManager.GetClass().m_newItemType[9];
		// Uses the same flag that UpdateNewIcon reads.
		_sprNew.gameObject.SetActive(newIcon);

		TutorialManager.Instance.PlayTutorial(eMain_Tutorial_Steps.Equip_Skill2);
	}

	public void ActiveSkillListUIShow(bool b)
	{
		_activeSkillListUI.gameObject.SetActive(b);
	}
	
	public void UpdateUI()
	{
		_activeSkillListUI.UpdateUI();
		_equipSlotPanel.UpdateUI();
	}

	public void UpdateNewIcon()
	{
		if(MainGameManager.GetClass().m_newItemType[9])
		{
			_sprNew.gameObject.SetActive(true);
		}
		else
		{
			_sprNew.gameObject.SetActive(false);
		}
	}

	public void UpdateAtiveSkillUI()
	{
		_activeSkillListUI.UpdateUI();
	}

	public override void Hide()
	{
		base.Hide();
		// Cleared so that a close requested by a cancel path does not carry into the next visit.
		_equipSlotPanel.CloseWhenConfirmFinished = false;
		MainGameManager.GetClass().m_lobbyStartSubType = E_LOBBY_UI_SUB_TYPE.BASE;
		TutorialManager.Instance.HideTutorialGuide();
	}

	public void SkillListSelectDafault()
	{
		_activeSkillListUI.SelectDefaultItem();
	}

	public void SkillListItemSelect( int skillTid)
	{
		// Clicks are ignored while a tutorial plays, so the equip view stays in place for the
		// guide.
		if ( TutorialManager.Instance.IS_PLAYING)
			return;

		skill_id = skillTid;
		SkillDetailInfoShow();
		_skillInfoControl.SetSkill(skillTid);
	}

	public void SkillLearnScrollView()
	{
		_skillBookLearn.BookInvenScrollViewShow();
	}

	public void SkillBooKLearnPopupShow(the_nine_messages_game_skillbook.PbufSkillbook skillBook, int slot_index)
	{
		// Passes the tid held by the info control, not skill_id, so the book is learned for
		// whichever skill the info panel shows.
		_skillBookLearn.Show(skillBook, _skillInfoControl._skillTid, slot_index);
	}

	/// <summary>
	/// On yes, endCallback runs only in the plain back case, right after confirming. The preview
	/// and skill book branches leave the next step to the equip panel's flags. On no, or when
	/// nothing changed, endCallback runs at once, so it must not be null.
	/// </summary>
	public void CancelButtonPressedCallBack(System.Action endCallback, bool bGoSkillPreviewScene = false, bool bGoSkillBook = false)
	{
		if ( ExistChangePreset())
		{
			YesNoPopup popup = SystemCommonPopupManager.Instance.GetPopup<YesNoPopup>();
			popup.Show
				(
					(b) =>
				   	{
						if(b)
						{
							if (bGoSkillPreviewScene)
							{
								// Each flag is set before ConfirmButtonPressed so that the panel
								// can read it when confirming.
								_equipSlotPanel.CloseWhenConfirmFinished = true;
								_equipSlotPanel.ConfirmButtonPressed();
							}
							else if(bGoSkillBook)
							{
								_equipSlotPanel.m_bGoSkillBook = true;
								_equipSlotPanel.ConfirmButtonPressed();
							}
							else
							{
								// bGoSkillPrev가 false면 뒤로가기로 보고 콜백을 날림
								_equipSlotPanel.CloseWhenConfirmFinished = true;
								_equipSlotPanel.ConfirmButtonPressed();
								endCallback.Invoke();
							}
						}
						else
						{
							// restoreUI를 하는 경우에 다시 이 팝업을 호출함 따라서 체크하지 않는다는 플래그를 넣어줌
							_ignoreExistPresetCheck = true;
							endCallback.Invoke();
						}
					},
					GameDataManager.GetClass().GetText(29004),
					GameDataManager.GetClass().GetText(29050),
					string.Empty
				);
		}
		else
		{
			// 변경된게 없으면 바로 호출
			endCallback.Invoke();
		}
	}

	/// <summary>
	/// Works like CancelButtonPressedCallBack, but it picks the destination itself. For example,
	/// with bGoLobbyBase true and the answer yes, the panel gets CloseWhenConfirmFinished and
	/// m_bGoLobbyBase set, then confirms.
	/// </summary>
	public void CancelButtonPressed(bool bGoSkillEquipScene = false, bool bGoLobbyBase = false)
	{
		if ( ExistChangePreset())
		{
			YesNoPopup popup = SystemCommonPopupManager.Instance.GetPopup<YesNoPopup>();
			popup.Show
			(
				(b) =>
				{
					if(b)
					{
						if(bGoSkillEquipScene)
						{
							_equipSlotPanel.CloseWhenConfirmFinished = true;
							_equipSlotPanel.m_bGoSkillEquipScene = true;
							_equipSlotPanel.ConfirmButtonPressed();
						}
						else if(bGoLobbyBase)
						{
							_equipSlotPanel.CloseWhenConfirmFinished = true;
							_equipSlotPanel.m_bGoLobbyBase = true;
							_equipSlotPanel.ConfirmButtonPressed();
						}
						else
						{
							_equipSlotPanel.CloseWhenConfirmFinished = true;
							_equipSlotPanel.ConfirmButtonPressed();
							if(SkillViewSceneManager.GetClass() != null)
								SkillViewSceneManager.GetClass().uiController.SceneChangeAction();
							//스킬룸 놈들 제외 싸그리 돌아 가라
							if(LobbySceneUIManager.GetClass() != null)
								LobbySceneUIManager.GetClass().SetNowSelectUISubType(E_LOBBY_UI_SUB_TYPE.BASE);
						}
					}
					else
					{
						// restoreUI를 하는 경우에 다시 이 팝업을 호출함 따라서 체크하지 않는다는 플래그를 넣어줌
						RestoreUI();
						_ignoreExistPresetCheck = true;
						if(SkillViewSceneManager.GetClass() != null)
						{
							SkillViewSceneManager.GetClass().uiController.SceneChangeAction();
						}
						else if (LobbySceneUIManager.GetClass() != null)
						{
							LobbySceneUIManager.GetClass().SetNowSelectUISubType(E_LOBBY_UI_SUB_TYPE.BASE);
						}
						else if(ChallengePvpController.GetClass() != null)
						{
							Hide();
							ChallengePvpController.GetClass().Show();
							// The PvP branches reset the sub top bar so that it shows no skill sub
							// type after the switch.
							LobbySubTopBarController.GetClass().default_ui_sub_type = E_LOBBY_UI_SUB_TYPE.NONE;
							LobbySubTopBarController.GetClass().InitSubTypeInfo();
						}
						else if(LobbyRealTimePvpController.GetClass() != null)
						{
							Hide();
							LobbyRealTimePvpController.GetClass().Show();
							LobbySubTopBarController.GetClass().default_ui_sub_type = E_LOBBY_UI_SUB_TYPE.NONE;
							LobbySubTopBarController.GetClass().InitSubTypeInfo();
						}
					}
				},
				GameDataManager.GetClass().GetText(29004),
				GameDataManager.GetClass().GetText(29050),
				string.Empty
			);
		}
		else
		{
			// With no pending changes there is nothing to confirm, so the top bar's back action
			// runs directly.
			LobbySubTopBarController.GetClass().OnBtnBack();
		}
	}

	/// <summary>
	/// Returns to the equip slot view on preset 0 with no list selection and the info panel hidden.
	/// </summary>
	public void RestoreUI()
	{
		Preset_Type = 0;
		_equipSlotPanel.gameObject.SetActive(true);
		_skillInfoControl.gameObject.SetActive(false);
		_activeSkillListUI.ClearSelectItem();
	}

	public void EquipOrInfoPanelChange(bool b)
	{
		_skillInfoControl.gameObject.SetActive(b); 
	}

	public bool ExistChangePreset()
	{
		if (_ignoreExistPresetCheck)
		{
			return false;
		}
		
		// True when the equip panel's list of changed presets holds at least one entry.
		return _equipSlotPanel.GetChangePresetList().Count > 0;
	}

	public void SkillDetailInfoShow()
	{
		_skillInfoControl.gameObject.SetActive(true);
		// In the SKILL_VIEW scene the equip panel stays visible beside the info panel, and
		// elsewhere the two take turns.
		if(MainGameManager.GetClass().m_nowSceneType != E_SCENE_TYPE.SKILL_VIEW)
			_equipSlotPanel.gameObject.SetActive(false);
	}

	public void SkillDetailInfoHide()
	{
		_skillInfoControl.gameObject.SetActive(false);
	}

	public void SkillEquipSlotShow()
	{
		// The selection is cleared first, so no list item stays highlighted while the info panel
		// is closed.
		_activeSkillListUI.ClearSelectItem();
		_skillInfoControl.gameObject.SetActive(false);
		_equipSlotPanel.gameObject.SetActive(true);
	}
}
