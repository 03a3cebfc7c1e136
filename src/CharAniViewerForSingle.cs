/*
 * Builds one character model for display from a player's account data and plays a single motion
 * state on it. LoadData is called from outside once the tables are downloaded. It rents the body,
 * armor, weapons and wings from the resource pool, attaches them to bone links, applies item
 * grades and attributes, moves everything onto the configured layer and starts the lobby idle
 * state. Update then advances that state each frame. PlayCharacterAnimation or
 * PlayCharacterWinAnimation can switch states only after LoadData has built the model, and
 * DestroyObj destroys the built body.
 */
using UnityEngine;
using the_nine_define;
using the_nine_messages_game;
using the_nine_messages_game_item;

//------------------------------------------------------------------
public class CharAniViewerForSingle : MonoBehaviour
{
	//------------------------------------------------------------------
	public MotionStateInfo m_nowMotionStateInfo;

	/// <summary>
	/// Root of the built model; while it is non-null, further LoadData calls are ignored.
	/// </summary>
	UnityEngine.GameObject m_CharBases;

	/// <summary>
	/// Set at the end of LoadData; Update advances animation only after that.
	/// </summary>
	bool m_bInitData = false;

	//------------------------------------------------------------------
	[UnityEngine.HideInInspector]
	public E_CHAR_JOB_TYPE m_charJob = (E_CHAR_JOB_TYPE)100;

	/// <summary>
	/// Its integer value is used as the Unity layer for every object built here.
	/// </summary>
	public E_GAME_LAYER m_layer = E_GAME_LAYER.UI;

	/// <summary>
	/// Armor scale factor, applied only in the friend raid scene.
	/// </summary>
	public float addRate = 1f;
	//------------------------------------------------------------------
	void PlayMotionState( MotionStateInfo info )
	{
		// Only one state runs at a time; passing null stops the current state and starts nothing.
		StopMotionState();
		m_nowMotionStateInfo = info;

		if( m_nowMotionStateInfo != null )
		{
			m_nowMotionStateInfo.StartPlayMotion(0);
		}
	}
	//------------------------------------------------------------------
	void StopMotionState()
	{
		if( m_nowMotionStateInfo != null)
		{
			m_nowMotionStateInfo.StopMotionState();
		}
		
		m_nowMotionStateInfo = null;
	}
	//------------------------------------------------------------------
	void ProcAni()
	{
		if( m_nowMotionStateInfo != null )
		{
			m_nowMotionStateInfo.ProcMotionStateInfo();
		}
	}

	//------------------------------------------------------------------
	void Update()
	{
		if( m_bInitData == false )
		{
			return;
		}

		ProcAni();
	}

	//------------------------------------------------------------------
	public void DestroyObj()
	{
		// Destroys the body together with the parts parented beneath it.
		if( m_CharBases != null )
		{
			Object.Destroy( m_CharBases );
		}
	}

	//------------------------------------------------------------------
	public void LoadData( NetUserInfo userInfo )
	{
		// Returns without effect while tables are still downloading or once a model exists, so a
		// caller must retry after the download and gets one model per instance.
		if( GameDataManager.GetClass().m_bDownloadComplete == false )
		{
			return;
		}

		if( m_CharBases != null )
		{
			return;
		}

		//리소스 로드
		PbufCharacter charUserInfo = userInfo.User.GetSelectedCharacter();
		
		// The selected character's class decides the weapon layout and the animation resource
		// index.
		m_charJob = charUserInfo.class_type;
		
		DTCharacterInfo charInfo = null;
		DTResourcesInfo resInfo = null;
		E_ATTRIBUTE_TYPE attType = E_ATTRIBUTE_TYPE.NONE;
		E_ITEM_GRADE armGrade = E_ITEM_GRADE.DEFAULT;
		E_ITEM_GRADE weaponGrade = E_ITEM_GRADE.DEFAULT;
		E_ITEM_GRADE wingGrade = E_ITEM_GRADE.DEFAULT;
		
		// The character's resource record gives the body prefab rented next.
		charInfo = GameDataManager.GetClass().GetDTCharacterInfo( charUserInfo.char_id );
		resInfo = GameDataManager.GetClass().GetDTResourcesInfo( charInfo.nCharResTid );
		
		string anidate = string.Empty;
		
		UnityEngine.GameObject baseObj = null;
		UnityEngine.GameObject armObj = null;
		UnityEngine.GameObject weaponObj = null;
		UnityEngine.GameObject weapon2Obj = null;
		UnityEngine.GameObject wingObj = null;
		
		BoneLinks boneinfos = null;
		
		DTEquipItemInfo equipInfo = null;
		
		//캐릭터 베이스 생성
		ResPoolManager.GetClass().RentResOutCharBody( ref resInfo, out baseObj ); 
		
		// The body sits at this object's origin with unit scale, so the preview is placed by
		// moving this object.
		baseObj.transform.parent = this.gameObject.transform;
		baseObj.transform.localPosition = Vector3.zero;
		baseObj.transform.localScale = Vector3.one;
		baseObj.transform.localRotation = Quaternion.identity;
		
		PbufAccountInven invenInfo = userInfo.Inven;
		// Equipped armor is used when present, otherwise the character's base armor; resInfo and
		// the grade change only when an item record is found.
		PbufEquipItem equipData = PbufAccountInvenExtensions.GetEquipItem( invenInfo, charUserInfo.class_type, E_EQUIP_TYPE.ARMOR, charUserInfo );
		
		//기본 갑옷 주입
		if( equipData != null )
		{
			equipInfo = GameDataManager.GetClass().GetDTEquipItemInfo( equipData.tid );
			if( equipInfo != null )
			{
				resInfo = GameDataManager.GetClass().GetDTResourcesInfo( equipInfo.nResIdForItem );
				armGrade = equipInfo.m_grade;
			}
		}
		else
		{
			equipInfo = GameDataManager.GetClass().GetDTEquipItemInfo( charInfo.nBaseItemArmourTid );
			if( equipInfo != null )
			{
				resInfo = GameDataManager.GetClass().GetDTResourcesInfo( equipInfo.nResIdForItem );
				armGrade = equipInfo.m_grade;
			}
		}

		// Armor goes under the body, and its BoneLinks are read later for mount points and the
		// camera target.
		ResPoolManager.GetClass().RentResOut( ref resInfo, out armObj );
		armObj.transform.parent = baseObj.transform;
		armObj.transform.localPosition = Vector3.zero;

		FxCtrlForArmour armFx = armObj.GetComponentInChildren<FxCtrlForArmour>();
		if( armFx != null )
		{
			armFx.SetInfo( armGrade );
		}

		// In friend raid the armor is scaled by addRate, so 1.5 gives (1.5, 1.5, 1.5); the two 1v1
		// PVP scenes and all other scenes keep the rented scale.
		if( MainGameManager.GetClass().m_nowSceneType == E_SCENE_TYPE.PVP_1_1 
		   || MainGameManager.GetClass().m_nowSceneType == E_SCENE_TYPE.REAL_TIME_PVP_LOBBY_1_1 )
		{

		}
		else if( MainGameManager.GetClass().m_nowSceneType == E_SCENE_TYPE.FRIEND_RAID )
		{
			armObj.transform.localScale = Vector3.one * addRate;
		}
		armObj.transform.localRotation = Quaternion.identity;

		//무기정보 가져옴
		equipData = PbufAccountInvenExtensions.GetEquipItem( invenInfo, charUserInfo.class_type, E_EQUIP_TYPE.WEAPON, charUserInfo );
		// An equipped weapon takes its attribute from the inventory, while the base weapon falls
		// back to no attribute; both set the grade used by the weapon effects.
		if( equipData != null )
		{
			equipInfo = GameDataManager.GetClass().GetDTEquipItemInfo( equipData.tid );
			if( equipInfo != null )
			{
				attType = PbufAccountInvenExtensions.GetEquipItemAttributeType( invenInfo, charUserInfo, E_EQUIP_TYPE.WEAPON );
				weaponGrade = equipInfo.m_grade;
			}
		}
		else
		{
			equipInfo = GameDataManager.GetClass().GetDTEquipItemInfo( charInfo.nBaseItemWeaponTid );
			if( equipInfo != null )
			{
				attType = E_ATTRIBUTE_TYPE.NONE;
				weaponGrade = equipInfo.m_grade;
			}
		}

		// Main and sub resources both come from the chosen weapon item; only the two-weapon jobs
		// below use the sub one.
		resInfo = GameDataManager.GetClass().GetDTResourcesInfo( equipInfo.nResIdForItem );
		DTResourcesInfo weaponSubResInfo = GameDataManager.GetClass().GetDTResourcesInfo( equipInfo.nResIdForItemSub );

		boneinfos = armObj.GetComponent<BoneLinks>();
		
		// The real-time 1v1 PVP lobby keeps its own camera target; in every other scene the main
		// camera follows the bone root.
		if( boneinfos != null && MainGameManager.GetClass().m_nowSceneType != E_SCENE_TYPE.REAL_TIME_PVP_LOBBY_1_1 )
		{
			Camera.main.GetComponent<MoveCamera>().TargetObject = boneinfos.m_BipRoot.gameObject;
		}

		//여기는 서브 무기가 없기 때문에 양손에 전부 무기를 착용
		if( charUserInfo.class_type == E_CHAR_JOB_TYPE.SITAL || charUserInfo.class_type == E_CHAR_JOB_TYPE.HEUKTIL )
		{
			// SITAL and HEUKTIL mount the main resource on the right hand and the sub resource on
			// the left, each only when its record exists; other jobs get a single right-hand
			// weapon.
			if( resInfo != null )
			{
				ResPoolManager.GetClass().RentResOut( ref resInfo, out weaponObj );

				if( boneinfos != null )
				{
					weaponObj.transform.parent = boneinfos.m_weaponLinkRight.transform;
					weaponObj.transform.localPosition = Vector3.zero;
					weaponObj.transform.localScale = Vector3.one;
					weaponObj.transform.localRotation = Quaternion.identity;
					
					FxCtrlForWeapon weaponCtrl = weaponObj.GetComponent<FxCtrlForWeapon>();
					if( weaponCtrl != null )
					{
						weaponCtrl.SetWeaponInfo( attType, weaponGrade );
					}	
				}
			}
			
			if( weaponSubResInfo != null )
			{
				ResPoolManager.GetClass().RentResOut( ref weaponSubResInfo, out weapon2Obj );
				
				if( boneinfos != null )
				{
					weapon2Obj.transform.parent = boneinfos.m_weaponLinkLeft.transform;
					weapon2Obj.transform.localPosition = Vector3.zero;
					weapon2Obj.transform.localScale = Vector3.one;
					weapon2Obj.transform.localRotation = Quaternion.identity;
					
					FxCtrlForWeapon weaponCtrl = weapon2Obj.GetComponent<FxCtrlForWeapon>();
					if( weaponCtrl != null )
					{
						weaponCtrl.SetWeaponInfo( attType, weaponGrade );
					}
				}
			}
		}
		else
		{
			ResPoolManager.GetClass().RentResOut( ref resInfo, out weaponObj );
			if( boneinfos != null )
			{
				weaponObj.transform.parent = boneinfos.m_weaponLinkRight.transform;
				weaponObj.transform.localPosition = Vector3.zero;
				weaponObj.transform.localScale = Vector3.one;
				weaponObj.transform.localRotation = Quaternion.identity;
				
				FxCtrlForWeapon weaponCtrl = weaponObj.GetComponent<FxCtrlForWeapon>();
				if( weaponCtrl != null )
				{
					weaponCtrl.SetWeaponInfo( attType, weaponGrade );
				}	

				if( MainGameManager.GetClass().m_nowSceneType != E_SCENE_TYPE.REAL_TIME_PVP_LOBBY_1_1 )
				{
					Camera.main.GetComponent<MoveCamera>().TargetObject = boneinfos.m_BipRoot.gameObject;
				}
			}
		}
		
		// Clearing resInfo means a wing is created only for an equipped wing item, with no
		// base-wing fallback.
		resInfo = null;
		
		//날개 정보 가져옴
		equipData = PbufAccountInvenExtensions.GetEquipItem( invenInfo, charUserInfo.class_type, E_EQUIP_TYPE.WINGS, charUserInfo );
		if( equipData != null )
		{
			equipInfo = GameDataManager.GetClass().GetDTEquipItemInfo( equipData.tid );
			if( equipInfo != null )
			{
				resInfo = GameDataManager.GetClass().GetDTResourcesInfo( equipInfo.nResIdForItem );
				wingGrade = equipInfo.m_grade;
			}
		}

		if( resInfo != null )
		{
			ResPoolManager.GetClass().RentResOut( ref resInfo, out wingObj );

			if( boneinfos != null )
			{

				wingObj.transform.parent = boneinfos.m_wingPos;
				wingObj.transform.localPosition = Vector3.zero;
				wingObj.transform.localScale = Vector3.one;
				wingObj.transform.localRotation = Quaternion.identity;
				
				FxCtrlForWing wingCtrl = wingObj.GetComponent<FxCtrlForWing>();
				if( wingCtrl != null )
				{
					wingCtrl.SetInfo( wingGrade );
				}
			}
		}
		
		//Layer 설정
		armObj.layer = (int)m_layer;
		// Each part is moved to the layer and activated; the later loop also covers their
		// descendants.
		armObj.SetActive( true );
		
		if( weaponObj != null )
		{
			weaponObj.layer = (int)m_layer;
			weaponObj.SetActive( true );
		}
		
		if( weapon2Obj != null )
		{
			weapon2Obj.layer = (int)m_layer;
			weapon2Obj.SetActive( true );
		}
		
		if( wingObj != null )
		{
			wingObj.layer = (int)m_layer;
			wingObj.SetActive( true );
		}
		
		baseObj.layer = (int)m_layer;
		baseObj.SetActive( true );
		
		// Wing skinned meshes get a fixed render queue and the UI sorting layer with order 5.
		if( wingObj != null )
		{
			wingObj.layer = (int)m_layer;
			wingObj.SetActive( true );

			SkinnedMeshRenderer[] skinnedMeshList = wingObj.GetComponentsInChildren<SkinnedMeshRenderer>();
			for (int j = 0; j < skinnedMeshList.Length; j++)
			{
				for (int k = 0; k < skinnedMeshList[j].materials.Length; k++)
				{
					skinnedMeshList[j].sharedMaterial.renderQueue = 3026;
					skinnedMeshList[j].sortingLayerName = "UI";
					skinnedMeshList[j].sortingOrder = 5;
				}
			}
		}
		
		//기존 스크립팅 제거
		baseObj.GetComponent<Character>().enabled = false;
		// The gameplay components on the body stay disabled so that only this component drives it.
		baseObj.GetComponent<AiController>().enabled = false;
		baseObj.GetComponent<CharacterController>().enabled = false;
		baseObj.GetComponent<NavMeshAgent>().enabled = false;
		baseObj.GetComponent<CharStatus>().enabled = false;
		
		// Stored before PlayCharacterAnimation, which reads it to find the motion states.
		m_CharBases = baseObj;
		
		PlayCharacterAnimation();
		
		// Applies the layer to every descendant, including bones and meshes inside each part that
		// the per-part assignments above do not reach.
		Transform[] all = this.gameObject.GetComponentsInChildren<Transform>();
		foreach (Transform trans in all) {
			trans.gameObject.layer = (int)m_layer;
		} 
		
		m_bInitData = true;
	}
	//------------------------------------------------------------------
	public void PlayCharacterAnimation( E_CHAR_MOTION_STATE motionState = E_CHAR_MOTION_STATE.LOBBY_IDEL_3 )
	{
		// Requires m_CharBases from LoadData. Every state gets the body's motion controller, but
		// only states matching motionState get effects preloaded and clips loaded. If several
		// match, the last one plays; if none match, the current state is stopped and nothing
		// starts.
		CharResPathInfos charRes = CharResPathInfoManager.GetClass().m_charResPathInfos[(int)m_charJob];
		MotionStateInfo idelState = null;
		
		//캐릭터 애니메이션 로드
		MotionStateInfo[] motionInfos = m_CharBases.GetComponentsInChildren<MotionStateInfo>();
		foreach( MotionStateInfo info in motionInfos )
		{
			info.m_aniMotionCtrl = m_CharBases.GetComponent<CAniMotionCtrl>();
			if( info.m_charMotionState == motionState )
			{
				info.PreLoadFx( null );
				for( int j=0; j<info.m_motionDatas.Length; ++j )
				{
					charRes.LoadAniClip( info.m_aniMotionCtrl.m_animation, info.m_motionDatas[j].m_aniName );
				}
				
				idelState = info;
			}
		}
		
		PlayMotionState( idelState );
	}

	//------------------------------------------------------------------
	public void PlayCharacterWinAnimation( )
	{
		// Same steps as PlayCharacterAnimation, with the motion state fixed to WIN.
		CharResPathInfos charRes = CharResPathInfoManager.GetClass().m_charResPathInfos[(int)m_charJob];
		MotionStateInfo idelState = null;
		
		//캐릭터 애니메이션 로드
		MotionStateInfo[] motionInfos = m_CharBases.GetComponentsInChildren<MotionStateInfo>();
		foreach( MotionStateInfo info in motionInfos )
		{
			info.m_aniMotionCtrl = m_CharBases.GetComponent<CAniMotionCtrl>();
			if( info.m_charMotionState == E_CHAR_MOTION_STATE.WIN )
			{
				info.PreLoadFx( null );
				for( int j=0; j<info.m_motionDatas.Length; ++j )
				{
					charRes.LoadAniClip( info.m_aniMotionCtrl.m_animation, info.m_motionDatas[j].m_aniName );
				}
				
				idelState = info;
			}
		}
		
		PlayMotionState( idelState );
	}
}
