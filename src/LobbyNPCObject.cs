/*
 * Drives a lobby NPC. It loads its DTNPCInfo by NPCTid, fills in the name labels, and plays its
 * motions in random order, switching when the controller's play rate passes a drawn count. Area
 * enter and exit messages from a LobbyArea show or hide a speech balloon when a Character walks
 * in. UpdateNPCQuestState sets the quest progress or complete marks, and those suppress the
 * balloon. ShowNPCDialog opens a quest talk popup or a menu/town text depending on NPC type, and
 * the quest completion callback chains into accepting the next sequence quest.
 */
using System.Collections.Generic;
using Fun;
using the_nine_define;
using the_nine_messages_result;
using the_nine_messages_game;
using the_nine_messages_game_quest;
using UnityEngine;

//NPC Animation 관련
//Animation List를 공통으로 가지고 있게함
//애니메이션 자체는 Action으로 동작
public class LobbyNPCObject : NPCObject
{
	public CAniMotionCtrl  m_aniMotionCtrl;
	public MotionStateInfo[] m_motionStateInfos;
	/// <summary>
	/// Collected so OnDestroy can destroy their materials along with the renderers.
	/// </summary>
	SkinnedMeshRenderer[] _skinMeshRenderer;
	Animation             _aniMation;

	/// <summary>
	/// -1 until a motion has started; otherwise the index of the playing entry in
	/// m_motionStateInfos.
	/// </summary>
	int                    m_nNowPlayIndex;
	/// <summary>
	/// Play-rate threshold for the current motion, redrawn as 2, 3 or 4 on each switch.
	/// </summary>
	int                    m_nPlayCountMax;

	//말풍선
	public UISprite m_sprMessageBallonBG;
	public UILabel m_lblMessageBallon;
	/// <summary>
	/// Set while the balloon is shown; HideMessageBallon clears it.
	/// </summary>
	bool _bOpen;

	public GameObject questProgressMark;
	public GameObject questCompleteMark;

	public int NPCTid;
	public DTNPCInfo dtNPCInfo;
	public E_CONTENT_TYPE eContentType;

	public UILabel lbl_npc_name;
	public UILabel lbl_npc_contents;
	public Transform meetNPCPos;

	/// <summary>
	/// Set by UpdateNPCQuestState when the NPC has progress missions; while true the speech balloon
	/// stays hidden.
	/// </summary>
	public bool isHaveQuest;

	void InitAniData()
	{
		m_nNowPlayIndex = -1;

		m_aniMotionCtrl = gameObject.GetComponent<CAniMotionCtrl>();
		m_motionStateInfos = gameObject.GetComponentsInChildren<MotionStateInfo>();

		for ( int i = 0; i < m_motionStateInfos.Length; i++ )
		{
			MotionStateInfo currMotionState = m_motionStateInfos[i];

			currMotionState.m_aniMotionCtrl = m_aniMotionCtrl;
			currMotionState.PreLoadFx();
		}

		_skinMeshRenderer = gameObject.GetComponentsInChildren<SkinnedMeshRenderer>();

		_aniMation = gameObject.GetComponent<Animation>();

		PlayRandomPlay();
	}

	private void OnDestroy()
	{
		if ( _skinMeshRenderer != null )
		{
			int k = 0;

			for ( k = 0; k < _skinMeshRenderer.Length; k++ )
			{
				// Reading material yields a per-renderer instance, so it is destroyed explicitly
				// along with the renderer.
				DestroyImmediate( _skinMeshRenderer[k].material );
				DestroyImmediate( _skinMeshRenderer[k] );
			}
		}

		m_aniMotionCtrl = null;
	}

	void ProcAni()
	{
		if ( m_nNowPlayIndex != -1 )
		{
			if ( ( m_motionStateInfos[m_nNowPlayIndex].m_bPlayMotion ) &&
				 ( m_aniMotionCtrl.GetNowAniPlayRate() >= m_nPlayCountMax ) )
			{
				PlayRandomPlay();
			}

			m_motionStateInfos[m_nNowPlayIndex].ProcMotionStateInfo();
		}
	}

	void PlayAni( int nIndex )
	{
		if ( m_nNowPlayIndex != -1 )
		{
			m_motionStateInfos[m_nNowPlayIndex].StopMotionState();
		}

		m_nNowPlayIndex = nIndex;

		m_motionStateInfos[nIndex].StartPlayMotion();
	}

	void PlayRandomPlay()
	{
		if ( m_aniMotionCtrl == null )
		{
			return;
		}

		if ( m_motionStateInfos.Length == 0 )
		{
			return;
		}

		while ( true )
		{
			int nIndex = UnityEngine.Random.Range( 0 , m_motionStateInfos.Length );

			// Redraws until the pick differs from the current motion, except when only one motion
			// exists, which would otherwise loop forever.
			if ( ( nIndex == m_nNowPlayIndex ) &&
				 ( m_motionStateInfos.Length != 1 ) )
			{
				continue;
			}
			else
			{
				PlayAni( nIndex );
				break;
			}
		}

		m_nPlayCountMax = UnityEngine.Random.Range( 2 , 5 );
	}

	void ShowMessageBallon()
	{
		if ( ( m_lblMessageBallon == null ) || ( m_sprMessageBallonBG == null ) )
		{
			return;
		}

		// A quest mark takes the balloon's place, so an NPC with quests shows no balloon.
		if ( isHaveQuest ) return;

		if ( dtNPCInfo != null && dtNPCInfo.HaveMessageBallonText() )
		{
			_bOpen = true;

			m_sprMessageBallonBG.gameObject.SetActive( true );
			m_lblMessageBallon.gameObject.SetActive( true );

			// set random balloon text
			SetRandomBallonText();
		}
	}

	void HideMessageBallon()
	{
		if ( m_sprMessageBallonBG )
		{
			m_sprMessageBallonBG.gameObject.SetActive( false );
		}

		if ( m_lblMessageBallon )
		{
			m_lblMessageBallon.gameObject.SetActive( false );
		}


		if ( _bOpen )
		{
			_bOpen = false;
		}
	}

	/// <summary>
	/// Sizes the background to the label plus the sprite's horizontal and vertical borders. For
	/// example, borders x=10 and z=12 with a label 100 wide give a width of 122.
	/// </summary>
	void SetRandomBallonText()
	{
		m_lblMessageBallon.text = dtNPCInfo.GetRandomMessageBallonText();
		m_lblMessageBallon.AssumeNaturalSize();

		float f = m_lblMessageBallon.width;
		float j = m_lblMessageBallon.height;

		m_sprMessageBallonBG.width = (int)( m_sprMessageBallonBG.border.x + m_sprMessageBallonBG.border.z + f );
		m_sprMessageBallonBG.height = (int)( m_sprMessageBallonBG.border.y + m_sprMessageBallonBG.border.w + j );
	}

    public void UpdateNPCQuestState()
	{
		if ( dtNPCInfo == null )
		{
			return;
		}

		// Temporary NPCs are shown or hidden according to whether the quest manager still needs
		// them.
		if ( dtNPCInfo.m_eNPCType2 == E_NPC_TYPE2.TEMPORARY )
		{
            bool create = MainGameManager.GetClass().GetQuestManager().NeedCreateNPCObject( dtNPCInfo.nTid );
            gameObject.SetActive(create);
		}

		// Both marks are cleared first, so an NPC without progress missions ends up showing
		// neither.
		if ( questProgressMark )
		{
			questProgressMark.SetActive( false );
		}

		if ( questCompleteMark )
		{
			questCompleteMark.SetActive( false );
		}

        List<UserQuestData> paraList = MainGameManager.GetClass().GetQuestManager().GetProgressMissionQuestFromNPC( dtNPCInfo.nTid );

		if ( paraList.Count > 0 )
		{
			PbufCharacter pbufCharacter = MainGameManager.GetClass().GetSelectedCharacter();

			bool bHaveComplete = false;

			DTQuestInfo dtQuest = null;

			for ( int i = 0; i < paraList.Count; i++ )
			{
				UserQuestData data = paraList[i];

				dtQuest = GameDataManager.GetClass().GetDTQuestInfo( data.nTid );

				// One quest with a reward for the selected character's class is enough to show the
				// complete mark.
				if ( dtQuest.HaveQuestReward( pbufCharacter.class_type ) )
				{
					bHaveComplete = true;
				}
			}

			//target quest가 없으면 progress에 할당할 quest가 없다. complete 처리
			if ( !dtQuest.HaveNextQuest() )
			{
				bHaveComplete = true;
			}

			if ( bHaveComplete )
			{
				if ( questProgressMark )
				{
					questProgressMark.SetActive( false );
				}

				if ( questCompleteMark )
				{
					questCompleteMark.SetActive( true );
				}
			}
			else
			{
				if ( questProgressMark )
				{
					questProgressMark.SetActive( true );
				}

				if ( questCompleteMark )
				{
					questCompleteMark.SetActive( false );
				}
			}

			isHaveQuest = true;
		}
		else
		{
			isHaveQuest = false;
		}
	}

	/// <summary>
	/// Server reply to a quest completion. On S_OK it marks the quest complete and, if a next
	/// sequence quest exists, requests its acceptance with RecvQuestAccept as the callback.
	/// </summary>
	void RecvQuestComplete( RequestIFun reqIFun )
	{
		if ( reqIFun.m_objRecv == null )
		{
			return;
		}

		ResQuestCompleted resQuestComplete = reqIFun.m_objRecv as ResQuestCompleted;
		FunDebug.Log( "Received an echo message: {0}" , resQuestComplete.result );
		if ( resQuestComplete.result == E_PROTO_RESULT.S_OK )
		{
			QuestManager questManager = MainGameManager.GetClass().GetQuestManager();

			questManager.SetQuestState( E_QUEST_TYPE.SEQUENCE , resQuestComplete.quest.quest_tid ,
				E_QUEST_STATE.COMPLETE );

			DTQuestInfo processed = GameDataManager.GetClass().GetDTQuestInfo( resQuestComplete.quest.quest_tid );

			DTQuestInfo next = processed.GetNextSequenceQuest();
			if ( next != null )
			{
				Singleton<IFunNetworkManager>.Instance.RequestQuestAccept( next.m_eQuestType , next.nTid , next.nNpcTid ,
					new DeleFuncIFun( RecvQuestAccept ) );
			}
		}
	}

	/// <summary>
	/// On S_OK, registers the accepted quest and refreshes the quest UI. A null reply is ignored.
	/// </summary>
	void RecvQuestAccept( RequestIFun reqIFun )
	{
		if ( reqIFun.m_objRecv == null )
		{
			return;
		}

		ResQuestAccept resQuestAccept = reqIFun.m_objRecv as ResQuestAccept;
		FunDebug.Log( "Received an echo message: {0}" , resQuestAccept.result );
		if ( resQuestAccept.result == E_PROTO_RESULT.S_OK )
		{
			MainGameManager.GetClass().GetQuestManager().QuestAccepted( E_QUEST_TYPE.SEQUENCE , resQuestAccept.quest );
			MainGameManager.GetClass().GetQuestManager().UpdateQuestStateUI();
		}
	}

	/// <summary>
	/// Init must run first because it loads dtNPCInfo, which later balloon and quest calls depend
	/// on. The balloon then starts hidden.
	/// </summary>
	private void Start()
	{
		Init();
		InitAniData();
		HideMessageBallon();
	}

	private void Update()
	{
		ProcAni();
	}

	void Init()
	{
		// A missing table entry leaves dtNPCInfo null. The name labels are then not set, the NPC
		// cannot be picked, and it shows no dialog.
		dtNPCInfo = GameDataManager.GetClass().GetDTNPCInfo( NPCTid );

		if ( dtNPCInfo == null )
		{
			return;
		}

		if ( questProgressMark )
		{
			questProgressMark.SetActive( false );
		}

		if ( questCompleteMark )
		{
			questCompleteMark.SetActive( false );
		}

		string name = dtNPCInfo.GetName();
		if ( lbl_npc_name != null )
		{
			lbl_npc_name.text = string.Format( "{0}" , name );
		}

		// Only menu NPCs show a contents line, wrapped in angle brackets; the others have it
		// cleared.
		if ( dtNPCInfo.m_eNPCType2 == E_NPC_TYPE2.MENU )
		{
			string contents = dtNPCInfo.GetContentsName();

			if ( lbl_npc_contents != null )
			{
				lbl_npc_contents.text = string.Format( "<{0}>" , contents );
			}
		}
		else
		{
			if ( lbl_npc_contents != null )
			{
				lbl_npc_contents.text = string.Empty;
			}
		}
	}

	public override void ShowNPCDialog()
	{
		// Dialogs open only from the main or no lobby sub-screen, so tapping an NPC while another
		// lobby UI is open does nothing.
		if ( LobbySceneUIManager.GetClass().m_nowSelectUISubType == E_LOBBY_UI_SUB_TYPE.MAIN
		     || LobbySceneUIManager.GetClass().m_nowSelectUISubType == E_LOBBY_UI_SUB_TYPE.NONE )
		{
			if ( dtNPCInfo == null )
			{
				return;
			}

			// 자동길찾기(퀘스트)중일시 퀘스트 대화창부터 우선 띄워준다
			UserQuestData quest = MainGameManager.GetClass().GetQuestManager().GetQuickMoveQuest( dtNPCInfo.nTid );

			if ( quest != null )
			{
				// 임의의 대화창 보여줌
				LobbySceneUIManager.GetClass().ShowMissionQuestTalkPopup( quest.nTid );
			}
			else
			{
				if ( dtNPCInfo.m_eNPCType2 == E_NPC_TYPE2.MENU )
				{
					// 랭킹 게시판 한시적으로 이벤트 트리거로 변경 
					if ( dtNPCInfo.nTid == 1019 ||
					     dtNPCInfo.nTid == 2019 )
					{
						if ( LobbySceneUIManager.GetClass() != null )
						{
							LobbySceneUIManager.GetClass().HideTownName();
							LobbySceneUIManager.GetClass().m_defenceUIController.Hided();

							LobbySceneUIManager.GetClass().SetNowSelectUISubType( E_LOBBY_UI_SUB_TYPE.RANKING_BOARD );
						}
					}
					else
					{
					LobbySceneUIManager.GetClass().m_npcText.ShowFromMenuNPC( dtNPCInfo.nTid );
				}
				}
				else if ( dtNPCInfo.m_eNPCType2 == E_NPC_TYPE2.TOWN )
				{
					LobbySceneUIManager.GetClass().m_npcText.ShowFromTownNPC( dtNPCInfo.nTid );
				}
				else if ( dtNPCInfo.m_eNPCType2 == E_NPC_TYPE2.TEMPORARY )
				{
					UserQuestData quest2 = MainGameManager.GetClass().GetQuestManager().GetProgressMissionQuestFromCreateNPC( dtNPCInfo.nTid );

					if ( quest2 != null )
					{
						LobbySceneUIManager.GetClass().ShowMissionQuestTalkPopup( quest2.nTid );
					}
				}
			}

			// Cleared after any dialog attempt on the main screen, including when nothing was
			// shown, so the quick-move target is used only once.
			MainGameManager.GetClass().GetQuestManager().QuickMoveQuestTid = 0;
		}
	}

	public override void OnEnterArea( GameObject go )
	{
		// Only objects that carry a Character component trigger the balloon; other colliders in
		// the area are ignored.
		if ( ( go != null ) && ( go.GetComponent<Character>() != null ) )
		{
			ShowMessageBallon();
		}
	}

	public override void OnExitArea( GameObject go )
	{
		if ( ( go != null ) && ( go.GetComponent<Character>() != null ) )
		{
			HideMessageBallon();
		}
	}

	/// <summary>
	/// The NPC can be picked only when its table data was found.
	/// </summary>
	public override bool ActivePick()
	{
		if ( dtNPCInfo == null )
		{
			return false;
		}

		return true;
	}

	/// <summary>
	/// Where a character should stand to meet the NPC: meetNPCPos if assigned, otherwise one unit
	/// in front of the NPC.
	/// </summary>
	public Vector3 GetNPCMeetPos()
	{
		if ( meetNPCPos != null )
		{
			return meetNPCPos.position;
		}

		return ( transform.position + transform.forward );
	}
}
