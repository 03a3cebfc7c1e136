/*
 * Handles the Escape/back key as a DontDestroyOnLoad singleton. Popups register with AddPopupObj,
 * and the open list forms a stack. When the stack is empty (isBaseCondition), a back press runs
 * the action for the current scene type, such as an exit popup, a lobby back button or a battle
 * back action. Otherwise it hides the most recently added popup. isPlaySequence and the tutorial's
 * back-button block suppress the key completely.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

//BackBtn 처리
public class KeyListener : MonoBehaviour
{
	/// <summary>
	/// Cached instance that GetClass returns. OnDestroy clears it, so a later GetClass searches the
	/// scene again instead of returning a destroyed object.
	/// </summary>
	private static KeyListener s_instance;
	public bool isPlaySequence;

	private void OnDestroy()
	{
		s_instance = null;
	}

	/// <summary>
	/// Lazy accessor. It first looks for an existing KeyListener in the scene and only creates a
	/// new one when none is found.
	/// </summary>
	public static KeyListener GetClass()
	{
		if ( s_instance == null )
		{
			s_instance = FindObjectOfType( typeof( KeyListener ) ) as KeyListener;
		}

		if ( s_instance == null )
		{
			//Singleton instance create
			GameObject obj = new GameObject( "KeyListener" );
			s_instance = obj.AddComponent( typeof( KeyListener ) ) as KeyListener;
			// The created object survives scene loads, so the popup list and key handling persist
			// across scenes.
			DontDestroyOnLoad( obj );
		}

		return s_instance;
	}

	/// <summary>
	/// Lets a KeyListener placed in a scene claim the singleton slot and persist, replacing
	/// whatever GetClass had cached.
	/// </summary>
	public void Init()
	{
		s_instance = this;

		DontDestroyOnLoad( gameObject );
	}

	/// <summary>
	/// Dispatches on MainGameManager's current scene. Scene types not listed here do nothing on
	/// back. In most cases an open popup is closed first, and the scene action runs only when no
	/// popup is registered.
	/// </summary>
	public void Call_BackBtnAction()
	{
		switch ( MainGameManager.GetClass().m_nowSceneType )
		{
			case E_SCENE_TYPE.TITLE:
				NativePlatformManager.GetClass().ShowExitPopup();
				break;
			case E_SCENE_TYPE.SELECT_CHAR:
				// On character select, back with no popup open asks to exit the app, the same as
				// on the title screen.
				if ( isBaseCondition() )
				{
					NativePlatformManager.GetClass().ShowExitPopup();
				}
				else
				{
					DeletePopupObj();
				}

				break;
			case E_SCENE_TYPE.LOBBY:
				if ( isBaseCondition() )
				{
					// In the lobby, an event popup that is running gets the back key first. Only
					// without one does the sub top bar go back and the NPC text hide.
					if ( LobbySceneUIManager.GetClass().CheckRunEventPopup() )
					{
						LobbySceneUIManager.GetClass().OnBackKey();
					}
					else
					{
						if ( LobbySubTopBarController.GetClass() != null )
						{
							LobbySubTopBarController.GetClass().OnBtnBack();
						}

						if ( LobbySceneUIManager.GetClass() != null )
						{
							LobbySceneUIManager.GetClass().m_npcText.Hide();
						}
					}
				}
				else
				{
					DeletePopupObj();
				}

				break;
			case E_SCENE_TYPE.BATTLE_NORMAL:
				if ( isBaseCondition() )
				{
					BattleSceneUIManager.GetClass().BattleBackAction();
				}
				else
				{
					DeletePopupObj();
				}

				break;
			case E_SCENE_TYPE.BATTLE_SINSU_BATTLE:
				if ( isBaseCondition() )
				{
					BattleSceneUIManager.GetClass().BattleBackAction();
				}
				else
				{
					DeletePopupObj();
				}

				break;
			case E_SCENE_TYPE.FRIEND_RAID:
				if ( isBaseCondition() )
				{
					BattleSceneUIManager.GetClass().BattleBackAction();
				}
				else
				{
					DeletePopupObj();
				}

				break;
			case E_SCENE_TYPE.INFINITI_TOWER:
				if ( isBaseCondition() )
				{
					BattleSceneUIManager.GetClass().BattleBackAction();
				}
				else
				{
					DeletePopupObj();
				}
				break;
			case E_SCENE_TYPE.DEFENSE_STAGE:
				if ( isBaseCondition() )
				{
					BattleSceneUIManager.GetClass().BattleBackAction();
				}
				else
				{
					DeletePopupObj();
				}

				break;
			case E_SCENE_TYPE.PVP_1_1:
				// In 1:1 PvP, the challenge lobby being visible changes the back action to giving
				// up instead of the generic battle back action.
				if ( BattleSceneUIManager.GetClass().m_challengePvpBattleUIController.m_challengePvpBattleLobby.gameObject
					.activeSelf )
				{
					if ( isBaseCondition() )
					{
						BattleSceneUIManager.GetClass().m_challengePvpBattleUIController.m_challengePvpBattleLobby
							.BtnGiveUp();
					}
					else
					{
						DeletePopupObj();
					}
				}
				else
				{
					if ( isBaseCondition() )
					{
						BattleSceneUIManager.GetClass().BattleBackAction();
					}
					else
					{
						DeletePopupObj();
					}
				}

				break;
			case E_SCENE_TYPE.LOBBY_REBIRTH:
				if ( isBaseCondition() )
				{
					LobbySubTopBarController.GetClass().OnBtnBack();
				}
				else
				{
					DeletePopupObj();
				}

				break;
			case E_SCENE_TYPE.LOBBY_SINSU:
				if ( isBaseCondition() )
				{
					LobbySubTopBarController.GetClass().OnBtnBack();
				}
				else
				{
					DeletePopupObj();
				}

				break;
			case E_SCENE_TYPE.LOBBY_TRAINING:
				if ( isBaseCondition() )
				{
					LobbySubTopBarController.GetClass().OnBtnBack();
				}
				else
				{
					DeletePopupObj();
				}

				break;
			case E_SCENE_TYPE.LOBBY_PVP:
				if ( isBaseCondition() )
				{
					LobbySubTopBarController.GetClass().OnBtnBack();
				}
				else
				{
					DeletePopupObj();
				}

				break;
			case E_SCENE_TYPE.REAL_TIME_PVP_LOBBY_1_1:
				if ( isBaseCondition() )
				{
					LobbySubTopBarController.GetClass().OnBtnBack();
				}
				else
				{
					DeletePopupObj();
				}

				break;
			case E_SCENE_TYPE.LOBBY_FRIEND_RAID:
				if ( isBaseCondition() )
				{
					LobbySubTopBarController.GetClass().OnBtnBack();
				}
				else
				{
					DeletePopupObj();
				}

				break;
			case E_SCENE_TYPE.STONESMASH:
				if ( isBaseCondition() )
				{
					Singleton<StoneSmashSceneManager>.Instance.uiController.OnBackKeyPress();
				}
				else
				{
					DeletePopupObj();
				}

				break;
			case E_SCENE_TYPE.LOBBY_DEFENSE_STAGE:
				if ( isBaseCondition() )
				{
					LobbySubTopBarController.GetClass().OnBtnBack();
				}
				else
				{
					DeletePopupObj();
				}

				break;
			case E_SCENE_TYPE.OPEN_FIELD:
				if ( isBaseCondition() )
				{
					BattleSceneUIManager.GetClass().BattleBackAction();
				}
				else
				{
					DeletePopupObj();
				}

				break;
			case E_SCENE_TYPE.SKILL_VIEW:
				if ( isBaseCondition() )
				{
					LobbySubTopBarController.GetClass().OnBtnBack();
				}
				else
				{
					DeletePopupObj();
				}
				break;
			case E_SCENE_TYPE.EVENT_BATTLE_DEFENSE:
				if ( isBaseCondition() )
				{
					BattleSceneUIManager.GetClass().BattleBackAction();
				}
				else
				{
					DeletePopupObj();
				}
				break;
			case E_SCENE_TYPE.EVENT_BATTLE_MOVING_DEFENSE:
				if ( isBaseCondition() )
				{
					BattleSceneUIManager.GetClass().BattleBackAction();
				}
				else
				{
					DeletePopupObj();
				}
				break;
			case E_SCENE_TYPE.LOBBY_INFINITY_TOWER:
				if ( isBaseCondition() )
				{
					LobbySubTopBarController.GetClass().OnBtnBack();
				}
				else
				{
					DeletePopupObj();
				}
				break;
			case E_SCENE_TYPE.LOBBY_GUILD:
				if ( isBaseCondition() )
				{
					LobbySubTopBarController.GetClass().OnBtnBack();
				}
				else
				{
					DeletePopupObj();
				}
				break;
			case E_SCENE_TYPE.REAL_TIME_PVP_1_1:
				// Real-time PvP ignores back unless no popup is registered, a battle scene manager
				// exists and the result popup is showing. There is no popup-closing branch here.
				if ( ( isBaseCondition() )
					 && ( BattleSceneManager.GetClass() != null )
					 && ( BattleSceneUIManager.GetClass().m_realTimePvpBattleUIController.m_resultPopup.gameObject
						  .activeSelf ) )
				{
					BattleSceneUIManager.GetClass().BattleBackAction();
				}
				break;
            case E_SCENE_TYPE.WORLD_RAID_LOBBY:
                if (isBaseCondition())
                {
                    LobbySubTopBarController.GetClass().OnBtnBack();
                }
                else
                {
                    DeletePopupObj();
                }
                break;
            case E_SCENE_TYPE.WORLD_RAID:
                if (isBaseCondition())
                {
                    BattleSceneUIManager.GetClass().BattleBackAction();
                }
                else
                {
                    DeletePopupObj();
                }
                break;
		}
	}

	/// <summary>
	/// 게임 종료
	/// </summary>
	public void QuitGame()
	{
		// Asks for confirmation with a yes/no popup, and the game exits only when the player
		// answers yes. If no YesNoPopup is available, nothing happens.
		YesNoPopup popup = SystemCommonPopupManager.Instance.GetPopup<YesNoPopup>();
		if ( popup != null )
		{
			popup.Show(
				delegate ( bool b )
				{
					if ( b )
					{
						MainGameManager.GetClass().RunGameExit();
					}
				}
				,
				GameDataManager.GetClass().GetStaticText( 30000921 ) ,
				GameDataManager.GetClass().GetText( 29001 ) );
		}
	}

	//팝업 추가시 리스트 저장
	public void AddPopupObj( GameObject obj )
	{
		// Ignores duplicates, so a popup registered twice still needs only one back press to be
		// hidden.
		if ( listOpenObj.Contains( obj ) == false )
		{
			listOpenObj.Add( obj );
		}
	}


	/// <summary>
	/// Handles back while popups are open, acting only on the last entry added.
	/// </summary>
	public void DeletePopupObj()
	{
		if ( isPlaySequence == true )
		{
			return;
		}

		if ( listOpenObj.Count == 0 )
		{
			return;
		}

		// A destroyed popup compares equal to null in Unity. Its entry is dropped without hiding
		// anything, so this press only cleans the stack.
		if ( listOpenObj[( listOpenObj.Count - 1 )] == null )
		{
			listOpenObj.RemoveAt( listOpenObj.Count - 1 );
		}
		else
		{
			// Hides the live top popup but does not remove it from listOpenObj here. Without a
			// receiver the message is silently ignored because of DontRequireReceiver.
			listOpenObj[( listOpenObj.Count - 1 )].SendMessage( "Hide" , SendMessageOptions.DontRequireReceiver );
		}
	}


	/// <summary>
	/// Unregisters a popup. Passing an object that is not in the list has no effect.
	/// </summary>
	public void RemovePopup( GameObject obj )
	{
		if ( listOpenObj.Contains( obj ) )
		{
			listOpenObj.Remove( obj );
		}
	}

	public void Clear()
	{
		listOpenObj.Clear();
	}

	/// <summary>
	/// True only when no popup is registered, which is what selects the scene-level back action.
	/// </summary>
	public bool isBaseCondition()
	{
		bool btmp = false;

		if ( listOpenObj.Count == 0 )
		{
			btmp = true;
		}

		return btmp;
	}

	private void Update()
	{
		// 빽버튼(ESC)
		if ( Input.GetKeyUp( KeyCode.Escape ) )
		{
			// Back presses are swallowed entirely while the tutorial blocks the back button.
			if ( Singleton<TutorialManager>.Instance.CheckBackBtnBlock() )
			{
				return;
			}

			// GetKeyUp fires once per release, so holding Escape triggers only one back action.
			if ( isPlaySequence == false ) Call_BackBtnAction();
		}
	}

	//the list of popup objects currently open on the screen
	public List<GameObject> listOpenObj = new List<GameObject>();
}
