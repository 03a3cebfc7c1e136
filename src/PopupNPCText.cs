/*
 * Runs an NPC dialogue popup. A show call does five things: it looks up the NPC's data record,
 * closes other lobby popups, fills in the portrait, name and spoken line, plays a voice effect,
 * and sets up the selectable buttons. Init must run once first so that each button has its
 * callback. A pressed button reports an action type and an integer parameter. DistractSelected
 * routes that to the NPC's content action or to a mission quest talk popup, then closes the popup.
 * The NPC record, its content types and the voice effect id stay in fields between the show call,
 * the button callbacks and Hide.
 */
using UnityEngine;
using System.Collections.Generic;
using the_nine_messages_game;
using the_nine_define;

/// <summary>
/// Both show methods can be called again while the popup is already open, because they hide every
/// button before refilling them.
/// </summary>
public class PopupNPCText : MonoBehaviour {

	public UILabel m_labelName;
	public UILabel m_labelText;
	public CButton m_btnClose;
	public UITexture m_npcPortraitTexture;
	
	public ChildTransformAligner distracterBtnAligner;
	
	/// <summary>
	/// Quest buttons, filled by position: the i-th in-progress mission quest from this NPC goes on
	/// the i-th button.
	/// </summary>
	public DistracterSelectButton[] btn_distracterSelect;
	/// <summary>
	/// The enabled content button calls DistractSelected. The disabled variant calls
	/// ShowContentLockMessage, so its press only explains why the content is locked.
	/// </summary>
	public DistracterSelectButton btn_contentsSelect;
	public DistracterSelectButton btn_contentsSelectDisable;

	int _nNPCTid;

	/// <summary>
	/// Id of the voice effect last started, kept so Hide can stop that same effect.
	/// </summary>
	int _playSoundFxID;

	DTNPCInfo _dtNPCInfo;
	/// <summary>
	/// Only ShowFromMenuNPC assigns this field. DistractSelected and ShowContentLockMessage read
	/// whatever value it holds at the time.
	/// </summary>
	E_CONTENT_TYPE[] _contentTypes;

	/// <summary>
	/// Null entries in the quest button array are skipped. The two content buttons and the close
	/// button are used without a null check.
	/// </summary>
	public void Init()
	{		
		for(int i = 0; i < btn_distracterSelect.Length; i++)
		{
			DistracterSelectButton btn = btn_distracterSelect[i];
			if(btn != null)
				btn.Init( DistractSelected );
		}
		
		btn_contentsSelect.Init(DistractSelected);
		btn_contentsSelectDisable.Init(ShowContentLockMessage);
		
		m_btnClose.m_btnFun = Hide;
	}
	
	public void ShowFromMenuNPC ( int nNPCTid )
	{
		// Activating the object first triggers OnEnable, which loads the atlas and registers with
		// KeyListener before any content is filled in.
		gameObject.SetActive(true);
		
		if(LobbySceneUIManager.GetClass() != null)
		{
			GameObject HuntQuestPopup = LobbySceneUIManager.GetClass().transform.FindChild("UI Root/Camera/HuntQuestPopup").gameObject;
			
			if(HuntQuestPopup.activeSelf == true)
			{
				HuntQuestPopup.GetComponent<HuntQuestPopup>().Hide();				
			}
			
			if(LobbySceneUIManager.GetClass().m_lobbyAllMenuPopup.gameObject.activeSelf == true)
			{	
				LobbySceneUIManager.GetClass().m_lobbyAllMenuPopup.Hide();	
			}
				
			if(GameOptionController.GetClass() != null)
				GameOptionController.GetClass().Hide();
		}
		
		_nNPCTid = nNPCTid;
		_dtNPCInfo = GameDataManager.GetClass().GetDTNPCInfo (_nNPCTid);
		_contentTypes = _dtNPCInfo.m_contentsType;

		GetPortraitTexture ();
			
		LobbySceneManager.GetClass().SetVisibleNPCTalkViewObject(_dtNPCInfo.nTid, true);
		
		m_labelName.text = _dtNPCInfo.GetName();
		
		HideAllDistracteSelectBtn();
		
		// IsPositiveCondition can be false only for training and rebirth NPCs; every other type
		// takes this branch.
		if( IsPositiveCondition() == true )
		{
			m_labelText.text = _dtNPCInfo.GetPositiveMent();

			PbufCharacter pbufChar = MainGameManager.GetClass().GetSelectedCharacter ();
			bool bEnter = false;
			// bEnter turns true at the first content type, skipping ALL, that the character has
			// open and that is either not time-limited or inside its time window. For example,
			// with types [ALL, X], where X is open and not time-limited, the loop skips ALL,
			// reaches X, sets bEnter and breaks.
			for (int i = 0, numType = _contentTypes.Length; i < numType; i++) {
				if( _contentTypes[i] == E_CONTENT_TYPE.ALL) continue;

				if( pbufChar.IsContentOpen(_contentTypes[i]) == true)
				{	
					if( _contentTypes[i].IsTimeLimitContent() == true )
					{
						if( GameDataManager.GetClass().InContentsTime( _contentTypes[i] ) == true)
						{
							bEnter = true;
							break;
						}
					}
					else
					{
						bEnter = true;
						break;
					}				
				}
			}

			// An NPC without a content limit is always enterable, whatever the loop decided.
			if(_dtNPCInfo.HaveContentLimit() == false)
			{
				bEnter = true;
			}

			// Only one of the two content buttons stays visible. Both carry parameter 0 and the
			// NPC's job menu text.
			if( bEnter == true )
			{
				_playSoundFxID = _dtNPCInfo.GetRandomPositiveSound();
				SoundFXManager.GetClass().PlayFx(_playSoundFxID, true);

				btn_contentsSelect.gameObject.SetActive(true);
				btn_contentsSelect.SetBtnColor(Color.white);		
				btn_contentsSelect.SetButtonData( DistracterSelectButton.E_ACTION_TYPE.NPC_ACTION, 0, _dtNPCInfo.GetJobMenuText());
				
				btn_contentsSelectDisable.gameObject.SetActive(false);
			}
			else
			{
				_playSoundFxID = _dtNPCInfo.GetRandomNagativeSound();
				SoundFXManager.GetClass().PlayFx(_playSoundFxID, true);

				btn_contentsSelectDisable.gameObject.SetActive(true);
				btn_contentsSelectDisable.SetButtonData( DistracterSelectButton.E_ACTION_TYPE.NPC_ACTION, 0, _dtNPCInfo.GetJobMenuText());
				
				btn_contentsSelect.gameObject.SetActive(false);
			}

			// Each nonzero town id rewrites the same enabled content button. The button therefore
			// carries the last nonzero town id and its short name, and it is shown even when
			// bEnter is false. A closed town turns the button half-grey and half-transparent.
			if( _dtNPCInfo.m_eNPCType == E_NPC_TYPE.TOWN_WARP)
			{
				int nShowCount = 0;

				for(int i = 0; i < _dtNPCInfo.m_nTownTids.Count; i++)
				{
					if (_dtNPCInfo.m_nTownTids[i] != 0) 
					{
						DTTownInfo dtTownInfo = GameDataManager.GetClass().GetDTTownInfo(_dtNPCInfo.m_nTownTids[i]);

						btn_contentsSelect.gameObject.SetActive(true);				
						btn_contentsSelect.SetButtonData (DistracterSelectButton.E_ACTION_TYPE.NPC_ACTION, _dtNPCInfo.m_nTownTids[i], GameDataManager.GetClass().GetText(dtTownInfo.nTownNameShort));

						nShowCount++;

						if(dtTownInfo.TownIsOpen () == false)
						{
							btn_contentsSelect.SetBtnColor(new Color(0.5f, 0.5f, 0.5f, 0.5f));
						}					
					}
				}
			}

			// Open-field groups come from the town the player is currently in, not from the NPC
			// record. Each nonzero group id, when bEnter is true, rewrites the enabled button's
			// parameter and label.
			if( _dtNPCInfo.m_eNPCType == E_NPC_TYPE.OPEN_FIELD_NPC )
			{
				DTTownInfo dtTownInfo = GameDataManager.GetClass().GetDTTownInfo( MainGameManager.GetClass().m_townInfo.town_tid );

				for(int i = 0; i<dtTownInfo.m_nOopenFieldStageGroupTid.Length; i++)
				{
					if(dtTownInfo.GetnOopenFieldStageGroupTid(i) != 0 && bEnter == true)
					{
						DTOpenFieldGroup dtOpenData = GameDataManager.GetClass().GetDTOpenFieldGroup( dtTownInfo.GetnOopenFieldStageGroupTid(i) );				
						btn_contentsSelect.gameObject.SetActive(true);				
						btn_contentsSelect.SetButtonData (DistracterSelectButton.E_ACTION_TYPE.NPC_ACTION, dtTownInfo.GetnOopenFieldStageGroupTid(i), dtOpenData.GetGroupName());
					}
				}
			}

			if( _dtNPCInfo.m_eNPCType == E_NPC_TYPE.ASYNC_PVP_NPC )
			{
				
			}

			// Each quest button gets the QUEST action with the quest's tid as parameter, which
			// DistractSelected passes on to the quest talk popup.
			List<UserQuestData> missionQuestList = MainGameManager.GetClass().GetQuestManager().GetProgressMissionQuestFromNPC ( _dtNPCInfo.nTid );
			int questCount = missionQuestList.Count;
			
			DTQuestInfo dtQuestInfo = null;
			
			for(int i = 0; i < questCount; i++)
			{
				dtQuestInfo = GameDataManager.GetClass().GetDTQuestInfo ( missionQuestList[i].nTid );
				
				btn_distracterSelect[i].gameObject.SetActive(true);
				btn_distracterSelect[i].SetButtonData( DistracterSelectButton.E_ACTION_TYPE.QUEST, dtQuestInfo.nTid, dtQuestInfo.GetTarget());
			}

			// The content button's sprite depends only on whether this NPC has any in-progress
			// mission quests.
			if ( questCount != 0 ) 
			{
				btn_contentsSelect.gameObject.GetComponent<UISprite>().spriteName = "btn_02";
			}
			else
			{
				btn_contentsSelect.gameObject.GetComponent<UISprite>().spriteName = "btn_01";
			}

		}
		else
		{
			// In the negative case the NPC still lists its mission quests, but only the disabled
			// content button is shown.
			_playSoundFxID = _dtNPCInfo.GetRandomNagativeSound();
			SoundFXManager.GetClass().PlayFx(_playSoundFxID, true);

			m_labelText.text = GetNegativeConditionText();
			
			List<UserQuestData> missionQuestList = MainGameManager.GetClass().GetQuestManager().GetProgressMissionQuestFromNPC ( _dtNPCInfo.nTid );
			int questCount = missionQuestList.Count;
			
			DTQuestInfo dtQuestInfo = null;
			
			for(int i = 0; i < questCount; i++)
			{
				dtQuestInfo = GameDataManager.GetClass().GetDTQuestInfo ( missionQuestList[i].nTid );
				
				btn_distracterSelect[i].gameObject.SetActive(true);
				btn_distracterSelect[i].SetButtonData( DistracterSelectButton.E_ACTION_TYPE.QUEST, dtQuestInfo.nTid, dtQuestInfo.GetTarget());
			}

			
			if ( questCount != 0 ) 
			{
				btn_contentsSelect.gameObject.GetComponent<UISprite>().spriteName = "btn_01";
			}
			else
			{
				btn_contentsSelect.gameObject.GetComponent<UISprite>().spriteName = "btn_01";
			}
			
			btn_contentsSelectDisable.gameObject.SetActive(true);		
			btn_contentsSelectDisable.SetButtonData( DistracterSelectButton.E_ACTION_TYPE.NPC_ACTION, 0, _dtNPCInfo.GetJobMenuText());
		}
	}
	
	/// <summary>
	/// Looks the record up again by _nNPCTid, so that field must be set before this call. A missing
	/// record leaves the previous texture in place.
	/// </summary>
	void GetPortraitTexture()
	{		
		DTNPCInfo dtNpcInfo = GameDataManager.GetClass().GetDTNPCInfo (_nNPCTid);		
		if (dtNpcInfo != null) {			
			m_npcPortraitTexture.mainTexture = dtNpcInfo.GetPortraitTexture();			
		}
	}
	
	/// <summary>
	/// Unlike ShowFromMenuNPC, this path skips the content checks. It always uses the positive line
	/// and sound, positions and scales the portrait from NPC data, and shows only quest buttons.
	/// _contentTypes is not updated here.
	/// </summary>
	public void ShowFromTownNPC ( int nNPCTid )
	{
		gameObject.SetActive(true);
		

		if(LobbySceneUIManager.GetClass() != null)
		{
			GameObject HuntQuestPopup = LobbySceneUIManager.GetClass().transform.FindChild("UI Root/Camera/HuntQuestPopup").gameObject;
			
				if(HuntQuestPopup.activeSelf == true)
				{
					HuntQuestPopup.GetComponent<HuntQuestPopup>().Hide();				
				}
			
				if(LobbySceneUIManager.GetClass().m_lobbyAllMenuPopup.gameObject.activeSelf == true)
				{	
					LobbySceneUIManager.GetClass().m_lobbyAllMenuPopup.Hide();	
				}
				
				if(GameOptionController.GetClass() != null)
					GameOptionController.GetClass().Hide();
		}
		_nNPCTid = nNPCTid;
		_dtNPCInfo = GameDataManager.GetClass().GetDTNPCInfo (_nNPCTid);

		GetPortraitTexture ();
		
		LobbySceneManager.GetClass().SetVisibleNPCTalkViewObject(_dtNPCInfo.nTid, true);
		
		m_labelName.text = _dtNPCInfo.GetName();
		
		_playSoundFxID = _dtNPCInfo.GetRandomPositiveSound();
		SoundFXManager.GetClass().PlayFx(_playSoundFxID, true);


		m_npcPortraitTexture.transform.localPosition = new Vector3(-640 + _dtNPCInfo.fPortraitX, -360, 0);
		m_npcPortraitTexture.transform.localScale = Vector3.one * _dtNPCInfo.fPortraitScale;

		HideAllDistracteSelectBtn();

		m_labelText.text = _dtNPCInfo.GetPositiveMent();
		
		List<UserQuestData> missionQuestList = MainGameManager.GetClass().GetQuestManager().GetProgressMissionQuestFromNPC ( _dtNPCInfo.nTid );
		int questCount = missionQuestList.Count;
		
		DTQuestInfo dtQuestInfo = null;
		
		for(int i = 0; i < questCount; i++)
		{
			dtQuestInfo = GameDataManager.GetClass().GetDTQuestInfo ( missionQuestList[i].nTid );
			
			// Only this path calls SetActiveButton(true) on the quest buttons before showing them.
			btn_distracterSelect[i].SetActiveButton(true);
			btn_distracterSelect[i].gameObject.SetActive(true);
			btn_distracterSelect[i].SetButtonData( DistracterSelectButton.E_ACTION_TYPE.QUEST, dtQuestInfo.nTid, dtQuestInfo.GetTarget());
		}
		
		if ( questCount != 0 ) 
		{
			btn_contentsSelect.gameObject.GetComponent<UISprite>().spriteName = "btn_02";
		}
		else
		{
			btn_contentsSelect.gameObject.GetComponent<UISprite>().spriteName = "btn_01";
		}
	}
	
	/// <summary>
	/// Paired with OnDisable: the text popup atlas is loaded and the popup is registered with
	/// KeyListener for as long as the object is active.
	/// </summary>
	void OnEnable()
	{
		UIAtlasManager.Instance.LoadUIAtlasMat(E_ATLAS_TYPE.PanelTextPopup);

		KeyListener.GetClass().AddPopupObj( gameObject );
	}
	
	void OnDisable()
	{
		// The atlas manager may already be gone when this object is disabled, so it is checked
		// before unloading.
		if(UIAtlasManager.Instance != null)
			UIAtlasManager.Instance.UnLoadUIAtlasMat(E_ATLAS_TYPE.PanelTextPopup);

		KeyListener.GetClass().RemovePopup( gameObject );
	}
	
	/// <summary>
	/// Deactivating the object runs OnDisable before the sound, portrait and talk view are cleared.
	/// </summary>
	public void Hide()
	{
		gameObject.SetActive(false);

		SoundFXManager.GetClass().StopFx(_playSoundFxID); 


		m_npcPortraitTexture.mainTexture = null;
		
		// Guards a Hide call that comes before any show call has set the NPC record.
		if( _dtNPCInfo != null )
			LobbySceneManager.GetClass().SetVisibleNPCTalkViewObject(_dtNPCInfo.nTid, false);
		
		LobbySceneManager.GetClass().m_char.RunTargetMove(null, string.Empty, 2.0f);
	}

	/// <summary>
	/// Stage, spirit-beast (SINSU), async PvP and all unlisted types are always positive. Training
	/// and rebirth NPCs depend on the selected character's state.
	/// </summary>
	bool IsPositiveCondition ()
	{
		if( _dtNPCInfo.m_eNPCType == E_NPC_TYPE.STAGE_NPC)
		{
			return true;
		}
		
		if( _dtNPCInfo.m_eNPCType == E_NPC_TYPE.SINSU_NPC )
		{
			return true;
		}

		if( _dtNPCInfo.m_eNPCType == E_NPC_TYPE.ASYNC_PVP_NPC )
		{
			return true;
		}		

		if( _dtNPCInfo.m_eNPCType == E_NPC_TYPE.TRAINING_NPC )
		{
			return MainGameManager.GetClass().GetSelectedCharacter().TrainingIsPossible();
		}		

		if( _dtNPCInfo.m_eNPCType == E_NPC_TYPE.REBIRTH_NPC )
		{
			return MainGameManager.GetClass().GetSelectedCharacter().RebirthIsPossible();
		}
		
		return true;
	}

	string GetNegativeConditionText()
	{
		if( _dtNPCInfo.m_eNPCType == E_NPC_TYPE.REBIRTH_NPC )
		{
			PbufCharacter pbufChar = MainGameManager.GetClass().GetSelectedCharacter ();

			if( pbufChar.IsMaxLevel () == false )
			{
				return _dtNPCInfo.GetNagativeMent01();
			}
			else
			{
				if( pbufChar.IsMaxRebirthCount() == false )
				{
					return _dtNPCInfo.GetNagativeMent03();
				}
			}
		}	
		
		return _dtNPCInfo.GetNagativeMent01();
	}
	
	/// <summary>
	/// NPC_ACTION checks again whether the content is open, using the whole content-type array,
	/// unless the NPC has no content limit. NPC_ACTION2 skips that check. Hide runs for every
	/// action type, even when the action is refused.
	/// </summary>
	void DistractSelected( DistracterSelectButton.E_ACTION_TYPE eActionType, int nParam )
	{
		if( eActionType == DistracterSelectButton.E_ACTION_TYPE.NPC_ACTION )
		{
			PbufCharacter curChar =  MainGameManager.GetClass().GetSelectedCharacter();

			bool bEnter = curChar.IsContentOpen(_contentTypes);
			if(_dtNPCInfo.HaveContentLimit() == false)
			{
				bEnter = true;
			}			 

			if( bEnter == true )
			{
				ExcuteNPCAction( nParam );
			}
		}
		else if( eActionType == DistracterSelectButton.E_ACTION_TYPE.NPC_ACTION2 )
		{
			ExcuteNPCAction( nParam );
		}
		else if( eActionType == DistracterSelectButton.E_ACTION_TYPE.QUEST )
		{
			LobbySceneUIManager.GetClass().ShowMissionQuestTalkPopup( nParam );
		}
		else if ( eActionType == DistracterSelectButton.E_ACTION_TYPE.CANCEL )
		{
			
		}
		
		Hide();
	}

	/// <summary>
	/// Finds the first content type that is either locked, or open but outside its time window, and
	/// shows that content's limit message in an OK popup with title text 29052. If no type matches,
	/// eContentType stays 0 and the lookup uses that value.
	/// </summary>
	void ShowContentLockMessage( DistracterSelectButton.E_ACTION_TYPE eActionType, int nParam )
	{		
		PbufCharacter curChar =  MainGameManager.GetClass().GetSelectedCharacter();
		E_CONTENT_TYPE eContentType = 0; 

		for(int i = 0; i<_contentTypes.Length; i++)
		{
			if(curChar.IsContentOpen(_contentTypes[i]) == true)
			{
				if(GameDataManager.GetClass().InContentsTime(_contentTypes[i]) == false)
				{
					eContentType = _contentTypes[i];
					break;
				}
			}
			else
			{
				eContentType = _contentTypes[i];
				break;
			}
		}

		DTContentInfo dtContentData = GameDataManager.GetClass().GetDTContentInfoByType( eContentType );
		
		if( dtContentData != null )
		{
			OKPopup popup = SystemCommonPopupManager.Instance.GetPopup<OKPopup>();
			if( popup != null ) popup.Show(null, GameDataManager.GetClass().GetText(29052), dtContentData.GetLImitMessage(), string.Empty );			
		}		
	}
	
	/// <summary>
	/// Clears leftovers from a previous NPC. Both show methods call this before activating the
	/// buttons they need.
	/// </summary>
	void HideAllDistracteSelectBtn()
	{
		foreach( DistracterSelectButton btn in btn_distracterSelect )
		{
			if( btn != null )
				btn.gameObject.SetActive(false);
		}
		
		btn_contentsSelect.gameObject.SetActive(false);
		btn_contentsSelectDisable.gameObject.SetActive(false);
	}
	
	/// <summary>
	/// Dispatches on the NPC type. nParam matters only for TOWN_WARP, where it is a town tid, and
	/// OPEN_FIELD_NPC, where it is an open-field group tid.
	/// </summary>
	void ExcuteNPCAction ( int nParam )
	{
		if( _dtNPCInfo.m_eNPCType == E_NPC_TYPE.STAGE_NPC)
		{
			LobbySceneUIManager.GetClass().SetNowSelectUISubType(E_LOBBY_UI_SUB_TYPE.STAGE_SELECT);
		}
		else if( _dtNPCInfo.m_eNPCType == E_NPC_TYPE.SINSU_NPC)
		{
			LobbySceneUIManager.GetClass().SetNowSelectUISubType(E_LOBBY_UI_SUB_TYPE.SINSU_BATTLE);
		}
		else if( _dtNPCInfo.m_eNPCType == E_NPC_TYPE.INFINITY_TOWER)
		{
			LobbySceneUIManager.GetClass().SetNowSelectUISubType(E_LOBBY_UI_SUB_TYPE.INFINITI_TOWER);
		}
		else if( _dtNPCInfo.m_eNPCType == E_NPC_TYPE.ASYNC_PVP_NPC)
		{
			LobbySceneUIManager.GetClass().m_realTimePvpePopup.PvpPopupFadeInOut();
		}
		else if( _dtNPCInfo.m_eNPCType == E_NPC_TYPE.TRAINING_NPC )
		{
			MainGameManager.GetClass().RunSceneChaneForCreateFade( E_SCENE_TYPE.LOBBY_TRAINING, "Lobby_Training");
		}
		else if( _dtNPCInfo.m_eNPCType == E_NPC_TYPE.REBIRTH_NPC )
		{
			MainGameManager.GetClass().RunSceneChaneForCreateFade( E_SCENE_TYPE.LOBBY_REBIRTH, "Lobby_Rebirth");
		}
		else if( _dtNPCInfo.m_eNPCType == E_NPC_TYPE.TOWN_WARP )
		{
			DTTownInfo townData = GameDataManager.GetClass().GetDTTownInfo(nParam);

			if( townData != null )
			{
				if(townData.TownIsOpen () == true)
				{	
					// The lobby sub type the player starts in is reset to BASE before the warp.
					MainGameManager.GetClass().m_lobbyStartSubType = E_LOBBY_UI_SUB_TYPE.BASE;

					// The warp motion's length is read before the motion starts and becomes the
					// delay before the town move, so the move waits for the animation.
					float f_WarpDelayTimeTemp = LobbySceneManager.GetClass().m_char.GetMotionPlayTime(E_CHAR_MOTION_STATE.LOBBY_TOWN_WARP);
					LobbySceneManager.GetClass().m_char.SetMotionState( E_CHAR_MOTION_STATE.LOBBY_TOWN_WARP, true, true );
					LobbySceneManager.GetClass().DelayTownMove(nParam ,f_WarpDelayTimeTemp);

				}
				else
				{
					// A closed town is not entered; its limit message appears in the same OK popup
					// style as locked content.
					OKPopup popup = SystemCommonPopupManager.Instance.GetPopup<OKPopup>();
					if( popup != null ) popup.Show(null, GameDataManager.GetClass().GetText(29052), townData.GetLimitMsg(), string.Empty );	
				}
			}
		}
		else if( _dtNPCInfo.m_eNPCType == E_NPC_TYPE.PARTY_RAID_NPC )
		{
			LobbySceneUIManager.GetClass().SetNowSelectUISubType(E_LOBBY_UI_SUB_TYPE.FRIEND_RAID);
		}
		else if( _dtNPCInfo.m_eNPCType == E_NPC_TYPE.OPEN_FIELD_NPC )
		{
			DTOpenFieldGroup dtOpenData = GameDataManager.GetClass().GetDTOpenFieldGroup(nParam);

			if(dtOpenData != null)
			{
				SpecialStageBattleReadyPopup popup =  SystemCommonPopupManager.Instance.GetPopup<SpecialStageBattleReadyPopup>();
				popup.ShowForOpenField(dtOpenData.nTid);
			}

			// Parameter 0 comes from the plain job-menu button and switches to the WORLD_RAID sub
			// type. A nonzero group id opens the battle-ready popup for that group.
			if(nParam == 0)
				LobbySceneUIManager.GetClass().SetNowSelectUISubType(E_LOBBY_UI_SUB_TYPE.WORLD_RAID);
		}

		// The NPC is recorded as last met for every type, including a refused warp to a closed
		// town.
		MainGameManager.GetClass().SetLastMeetTownNPC( _dtNPCInfo.nTid );

	}
}
