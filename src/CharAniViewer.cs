/*
 * Builds a preview of every character job once the game data tables finish downloading, then lets
 * the user pick a job and play any of its motion states through an immediate-mode GUI. Awake
 * starts the table load, and Update keeps calling InitData each frame until the download flag is
 * set. InitData instantiates each base prefab with its armor, weapons and wings, prepares every
 * MotionStateInfo on it, hides it, and selects the first job. After that, OnGUI draws the job
 * toggles and one button per motion state, SelectChar shows one model and swaps the state list and
 * camera target, and Update advances the playing state through ProcAni.
 */
using UnityEngine;
using the_nine_define;
using the_nine_messages_game;
using the_nine_messages_game_item;

//------------------------------------------------------------------
public class CharAniViewer : MonoBehaviour
{
	//------------------------------------------------------------------
	public MotionStateInfo[] m_nowCharMotionStateInfos;
	public CAniMotionCtrl m_nowCharAniCtrl;

	/// <summary>
	/// State currently playing; PlayMotionState replaces it and Update advances it each frame.
	/// </summary>
	public MotionStateInfo m_nowMotionStateInfo;

	/// <summary>
	/// Parallel arrays indexed by job value: entry i of the base, armor, weapon and wing arrays is
	/// used for job (E_CHAR_JOB_TYPE)i, so their lengths must match; a wing entry may be null to
	/// mean no wing.
	/// </summary>
	public UnityEngine.GameObject[] m_CharBasePrefabs;
	public UnityEngine.GameObject[] m_charArmorPrefabs;
	public UnityEngine.GameObject[] m_charWeaponPrefabs;
	public UnityEngine.GameObject[] m_charWingPrefabs;
	public MoveCamera m_cam;

	/// <summary>
	/// Filled by InitData with one slot per base prefab; a bone root stays null when that armor has
	/// no BoneLinks.
	/// </summary>
	UnityEngine.GameObject[] m_CharBases;
	UnityEngine.GameObject[] m_boneRoots;

	/// <summary>
	/// Attribute and grade handed to the weapon and wing effect controllers; the attribute also
	/// fills skill states whose skill has no attribute of its own.
	/// </summary>
	public E_ATTRIBUTE_TYPE m_attType;
	public E_ITEM_GRADE m_itemGrade;

	/// <summary>
	/// Set only at the end of InitData; until then OnGUI draws nothing and Update keeps retrying
	/// the load.
	/// </summary>
	bool m_bInitData = false;

	//------------------------------------------------------------------
	[UnityEngine.HideInInspector]
	public E_CHAR_JOB_TYPE m_charJob = (E_CHAR_JOB_TYPE)100;
	/// <summary>
	/// One flag per job toggle; after SelectChar only the chosen job's flag is set.
	/// </summary>
	public bool[] m_bCharSelectInfos = new bool[4];
	Vector2 m_scrollPos = Vector2.zero;

	void SelectChar(E_CHAR_JOB_TYPE type)
	{
		// Repeating the current job returns at once, which matters because OnGUI calls this every
		// frame for the toggle that is already on. Otherwise the scroll resets, the chosen model
		// is shown and the others hidden, and its motion controller and state list become current.
		// The loop indexes m_CharBases by the flag array's length, so at least four bases must
		// exist.
		if( type == m_charJob )
		{
			return;
		}

		m_scrollPos = Vector2.zero;
		m_charJob = type;

		m_nowCharMotionStateInfos = null;
		m_nowCharAniCtrl = null;

		for( int i=0; i<m_bCharSelectInfos.Length; ++i )
		{
			if( i == (int)m_charJob )
			{
				m_bCharSelectInfos[i] = true;
				m_CharBases[i].gameObject.SetActive( true );

				m_nowCharAniCtrl = m_CharBases[i].GetComponent< CAniMotionCtrl >();
				m_nowCharMotionStateInfos = m_CharBases[i].GetComponentsInChildren< MotionStateInfo >();
			}
			else
			{
				m_bCharSelectInfos[i] = false;
				m_CharBases[i].gameObject.SetActive( false );
			}
		}

		// The camera follows the chosen job's bone root, which is null when that armor had no
		// BoneLinks.
		m_cam.TargetObject = m_boneRoots[(int)m_charJob];
		switch( m_charJob )
		{
			case E_CHAR_JOB_TYPE.YUTIL:			break;
			case E_CHAR_JOB_TYPE.HEUKTIL:		break;
			case E_CHAR_JOB_TYPE.SITAL:			break;
			case E_CHAR_JOB_TYPE.LIELETTE:		break;
		}
	}
	//------------------------------------------------------------------
	void OnGUI()
	{
		// Toggle returns true while a box is checked, so the selected job's toggle calls
		// SelectChar every frame and is ignored there; checking another box switches jobs, and
		// unchecking the current one has no effect because its flag is still set on the next
		// frame.
		if( m_bInitData == false )
		{
			return;
		}

		//기본 캐릭터 정보들을 보여준다
		UnityEngine.GUILayout.BeginArea( new Rect( new Rect( 10f, 10f, 100, UnityEngine.Screen.height - 10) ) );
		UnityEngine.GUILayout.BeginVertical();
			UnityEngine.GUI.contentColor = new Color( 0f, 0f, 0f );

			if( UnityEngine.GUILayout.Toggle( m_bCharSelectInfos[(int)E_CHAR_JOB_TYPE.YUTIL], "청운" ) )
			{
				SelectChar( E_CHAR_JOB_TYPE.YUTIL );
			}
			if( UnityEngine.GUILayout.Toggle( m_bCharSelectInfos[(int)E_CHAR_JOB_TYPE.HEUKTIL], "패륵" ) )
			{
				SelectChar( E_CHAR_JOB_TYPE.HEUKTIL );
			}
			if( UnityEngine.GUILayout.Toggle( m_bCharSelectInfos[(int)E_CHAR_JOB_TYPE.SITAL], "비소운" ) )
			{
				SelectChar( E_CHAR_JOB_TYPE.SITAL );
			}
			if( UnityEngine.GUILayout.Toggle( m_bCharSelectInfos[(int)E_CHAR_JOB_TYPE.LIELETTE], "채가령" ) )
			{
				SelectChar( E_CHAR_JOB_TYPE.LIELETTE );
			}

		UnityEngine.GUILayout.EndVertical();
		UnityEngine.GUILayout.EndArea();

		UnityEngine.GUILayout.BeginArea( new Rect( new Rect( 100f, 10f, 150, UnityEngine.Screen.height - 10) ) );
		UnityEngine.GUI.contentColor = new Color( 0f, 0f, 0f );
		m_scrollPos = UnityEngine.GUILayout.BeginScrollView( m_scrollPos );
		// One button per motion state, labeled with its GameObject name; a click stops whatever is
		// playing and starts that state.
		foreach( MotionStateInfo state in m_nowCharMotionStateInfos )
		{
			UnityEngine.GUILayout.BeginHorizontal();
				if( UnityEngine.GUILayout.Button( state.gameObject.name ) == true )
				{
					PlayMotionState( state );
				}
			UnityEngine.GUILayout.EndHorizontal();
		}
		UnityEngine.GUILayout.EndScrollView();
		UnityEngine.GUILayout.EndArea();
	}

	//------------------------------------------------------------------
	void PlayMotionState( MotionStateInfo info )
	{
		// Stopping first keeps at most one state running; a null info leaves nothing playing.
		// Playback starts at motion index 0.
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
	void Awake()
	{
		// Starts the table load; InitData waits for its completion flag.
		GameDataManager.GetClass().StartLoadDataTables();
	}

	//------------------------------------------------------------------
	void Start()
	{

	}

	//------------------------------------------------------------------
	void Update()
	{
		// Polled once per frame: InitData returns early until the download completes, and ProcAni
		// runs from the frame after it succeeds.
		if( m_bInitData == false )
		{
			InitData();
			return;
		}

		ProcAni();
	}

	//------------------------------------------------------------------
	void InitData()
	{
		// Until the tables are downloaded this returns without touching anything, so Update can
		// call it repeatedly.
		if( GameDataManager.GetClass().m_bDownloadComplete == false )
		{
			return;
		}

		m_CharBases = new GameObject[m_CharBasePrefabs.Length];
		m_boneRoots = new GameObject[m_CharBasePrefabs.Length];

		//각 케릭터 캐릭터 기본모양 생성해 놓는다.
		for( int i=0; i<m_CharBasePrefabs.Length; ++i )
		{
			// Job values are taken as prefab indices, so prefab i must belong to job
			// (E_CHAR_JOB_TYPE)i.
			DTCharacterInfo charInfo = GameDataManager.GetClass().GetDTCharacterInfo( (E_CHAR_JOB_TYPE)i );

			m_CharBases[i] = GameObject.Instantiate( m_CharBasePrefabs[i], Vector3.zero, Quaternion.identity );
			
			m_CharBases[i].gameObject.SetActive( true );
			m_CharBases[i].transform.parent = this.gameObject.transform;
			m_CharBases[i].transform.localPosition = Vector3.zero;
			m_CharBases[i].transform.localScale = new Vector3( 1f, 1f, 1f );
			m_CharBases[i].transform.localRotation = Quaternion.identity;

			//기존 스크립팅 제거
			m_CharBases[i].GetComponent<Character>().enabled = false;
			// The gameplay components stay disabled so that only this viewer moves and animates
			// the model; each lookup expects the prefab to carry that component.
			m_CharBases[i].GetComponent<AiController>().enabled = false;
			m_CharBases[i].GetComponent<CharacterController>().enabled = false;
			m_CharBases[i].GetComponent<NavMeshAgent>().enabled = false;
			m_CharBases[i].GetComponent<CharStatus>().enabled = false;

			//기본 갑옷 주입
			GameObject armor = GameObject.Instantiate( m_charArmorPrefabs[i], Vector3.zero, Quaternion.identity );
			// Armor becomes a child of the base, and its BoneLinks supply the camera root and the
			// weapon and wing mount points.
			armor.transform.parent = m_CharBases[i].transform;
			armor.transform.localPosition = Vector3.zero;
			armor.transform.localScale = new Vector3( 1f, 1f, 1f );
			armor.transform.localRotation = Quaternion.identity;

			BoneLinks boneinfos = armor.GetComponent<BoneLinks>();

			if( boneinfos != null )
			{
				m_boneRoots[i] = boneinfos.m_BipRoot.gameObject;
				// The same weapon prefab is instantiated once for each hand that has a link, so
				// armor with both links gets two copies.
				if( boneinfos.m_weaponLinkRight != null )
				{
					GameObject weapon = GameObject.Instantiate( m_charWeaponPrefabs[i], Vector3.zero, Quaternion.identity );
					weapon.transform.parent = boneinfos.m_weaponLinkRight;
					weapon.transform.localPosition = Vector3.zero;
					weapon.transform.localScale = new Vector3( 1f, 1f, 1f );
					weapon.transform.localRotation = Quaternion.identity;

					FxCtrlForWeapon weaponCtrl = weapon.GetComponent<FxCtrlForWeapon>();
					if( weaponCtrl != null )
					{
						weaponCtrl.SetWeaponInfo( m_attType, m_itemGrade );
					}	
				}

				if( boneinfos.m_weaponLinkLeft != null )
				{
					GameObject weapon = GameObject.Instantiate( m_charWeaponPrefabs[i], Vector3.zero, Quaternion.identity );
					weapon.transform.parent = boneinfos.m_weaponLinkLeft;
					weapon.transform.localPosition = Vector3.zero;
					weapon.transform.localScale = new Vector3( 1f, 1f, 1f );
					weapon.transform.localRotation = Quaternion.identity;

					FxCtrlForWeapon weaponCtrl = weapon.GetComponent<FxCtrlForWeapon>();
					if( weaponCtrl != null )
					{
						weaponCtrl.SetWeaponInfo( m_attType, m_itemGrade );
					}
				}
			}

			// The wing is parented and given its grade only when BoneLinks exists.
			if( m_charWingPrefabs[i] != null )
			{
				GameObject wing = GameObject.Instantiate( m_charWingPrefabs[i], Vector3.zero, Quaternion.identity );
				if( boneinfos != null )
				{
					wing.transform.parent = boneinfos.m_wingPos;
					wing.transform.localPosition = Vector3.zero;
					wing.transform.localScale = Vector3.one;
					wing.transform.localRotation = Quaternion.identity;

					FxCtrlForWing wingCtrl = wing.GetComponent<FxCtrlForWing>();
					if( wingCtrl != null )
					{
						wingCtrl.SetInfo( m_itemGrade );
					}
				}				
			}

			//캐릭터 애니메이션 로드
			CharResPathInfos charRes = CharResPathInfoManager.GetClass().m_charResPathInfos[i];
			// Each motion state under the base is prepared here; the name of its parent object
			// decides how its phase speeds are set.
			MotionStateInfo[] motionInfos = m_CharBases[i].GetComponentsInChildren<MotionStateInfo>();
			foreach( MotionStateInfo info in motionInfos )
			{
				string parentName = info.gameObject.transform.parent.gameObject.name;
				string infoObjName = info.gameObject.name;
				int idx = -1;

				if( parentName == "MotionStateInfosBaseSkill" )
				{
					// Drops the first six characters of the object name and reads a slot index
					// from the rest, which selects the skill inside the character's base chain.
					string tem = infoObjName.Remove(0, 6 ); //Base 지움

					idx = Value.GetInt( ref tem );

					DTSkillChainActionInfo skillInfo = GameDataManager.GetClass().GetDTSkillChainActionInfo( charInfo.nBaseChainActionTid );
					DTSkillInfo info2 = GameDataManager.GetClass().GetDTSkillInfo( skillInfo.GetskillTids( idx ) );

					// Each phase speed is the character's attack speed plus the matching skill
					// time; for example, an attack speed of 1.0 and a cast time of 0.2 give a
					// prepare speed of 1.2.
					info.m_motionDatas[(int)E_SKILL_ACTION_TYPE.PREPARE_ACTION].m_aniSpeed = charInfo.fAtkSpeed + info2.fCastTime;
					info.m_motionDatas[(int)E_SKILL_ACTION_TYPE.ACTION].m_aniSpeed = charInfo.fAtkSpeed + info2.fActionTime;
					info.m_motionDatas[(int)E_SKILL_ACTION_TYPE.END_ACTION].m_aniSpeed = charInfo.fAtkSpeed + info2.fEndActionTime;

					// A skill with no attribute of its own takes the viewer's m_attType for its
					// effects.
					if( info2.m_attType == E_ATTRIBUTE_TYPE.NONE )
					{
						info.m_fxAttributeType = m_attType;
					}
				}
				else if( parentName == "MotionStateInfosSkill" )
				{
					// Active skills are looked up by slot through the character info rather than
					// through the base chain.
					string tem = infoObjName.Remove(0, 6 ); //SKILL지움

					idx = Value.GetInt( ref tem );

					DTSkillInfo info2 = GameDataManager.GetClass().GetDTSkillInfo( charInfo.GetActiveSkillTid(idx) );

					info.m_motionDatas[(int)E_SKILL_ACTION_TYPE.PREPARE_ACTION].m_aniSpeed = charInfo.fAtkSpeed + info2.fCastTime;
					info.m_motionDatas[(int)E_SKILL_ACTION_TYPE.ACTION].m_aniSpeed = charInfo.fAtkSpeed + info2.fActionTime;
					info.m_motionDatas[(int)E_SKILL_ACTION_TYPE.END_ACTION].m_aniSpeed = charInfo.fAtkSpeed + info2.fEndActionTime;

					if( info2.m_attType == E_ATTRIBUTE_TYPE.NONE )
					{
						info.m_fxAttributeType = m_attType;
					}
				}
				
				// Every state, skill or not, gets the camera and the base's motion controller and
				// has its effects preloaded.
				info.m_directionCam = m_cam;
				info.m_aniMotionCtrl = m_CharBases[i].GetComponent<CAniMotionCtrl>();
				//이펙트 미리 로드
				info.PreLoadFx( null );

				// The controller plays clips on the armor's Animation component, so each named
				// clip is loaded into it from the job's resource paths.
				info.m_aniMotionCtrl.m_animation = armor.GetComponent<Animation>();
				//애니메이션 어떤걸 쓸지 유방향은 하드 전환이라..

				foreach( MotionData motionData in info.m_motionDatas )
				{
					if( motionData != null )
					{
						charRes.LoadAniClip( info.m_aniMotionCtrl.m_animation, motionData.m_aniName );
					}
				}
				
				// States with two or more motions hold the last frame of every motion through
				// ClampForever.
				if( info.m_motionDatas.Length >= 2 )
				{
					foreach( MotionData mData in info.m_motionDatas )
					{
						if( mData != null )
						{
							mData.m_wrap = WrapMode.ClampForever;	
						}
					}
				}
			}

			// Bases are hidden after setup, and SelectChar later shows only the chosen one.
			m_CharBases[i].gameObject.SetActive( false );
		}

		// Selecting the first job fills the state list before the flag lets OnGUI iterate it.
		SelectChar( E_CHAR_JOB_TYPE.YUTIL );


		m_bInitData = true;
	}
}
