/*
 * Prepares a Character for battle in one of two roles, monster or party AI, by filling the
 * Character fields that later battle code reads. Both paths follow the same order. They activate
 * all motion state infos, cache components and pick an HP gauge by battle mode and scene. They
 * then register each MotionStateInfo under its motion state, set the NavMeshAgent per mode, and
 * record the base collider and bone roots. They finish by hiding the mesh, storing the info list
 * and deactivating the infos again. The party path differs in a few ways: it takes its gauge from
 * the party UI, loads animation clips for the character's job type, and uses a fixed layer.
 */
using UnityEngine;
using System.Collections.Generic;

public partial class Character : MonoBehaviour
{
	/// <summary>
	/// Monster setup. A CAniMotionCtrl, CharacterController and CharStatus must exist on or under
	/// this object, because each one is dereferenced below without a null check.
	/// </summary>
	private void InitDataForMonster()
	{
		// This call is paired with the false call at the end of the method.
		// GetComponentsInChildren without includeInactive skips inactive objects, so the
		// MotionStateInfo search below relies on the state set here.
		SetActiveAllMotionStateInfo(true);

		this.m_bInitData = true;
		
		// Stiffen times are cleared, as are the sub-events and target further down, so a character
		// that is initialized again starts with no leftover timing or targeting state.
		m_listStiffenTime.Clear();
		
		// The light is looked up only once and kept in the field. It is switched off during setup
		// whether it was just found or already cached.
		if (m_lightForMotion == null)
			m_lightForMotion = (Light)this.GetComponentInChildren( typeof(Light));
		if (m_lightForMotion != null)
			m_lightForMotion.gameObject.SetActive(false);

		// These two lookups run only when the field is empty, so a reference assigned earlier
		// survives a re-init. The party path instead always reassigns them.
		if( this.m_aiController == null)
			this.m_aiController = this.GetComponent< AiController >();

		if( this.m_atkRangeMarkCtrl == null)
			this.m_atkRangeMarkCtrl = this.GetComponentInChildren< AtkRangeMarkCtrl >();
		
		
		this.m_listCharSubEvent.Clear();
		this.m_objTarget = null;
		this.m_aniMotionCtrl = this.gameObject.GetComponent< CAniMotionCtrl >();
		this.m_transform = this.gameObject.transform;
		this.m_dicMotionStateInfo = new Dictionary<E_CHAR_MOTION_STATE, MotionStateInfo>();		
		// This lookup replaces the value from the line above. GetComponentInChildren checks this
		// object first and then its children, so a controller on the object itself still wins.
		this.m_aniMotionCtrl = this.gameObject.GetComponentInChildren< CAniMotionCtrl >();
		m_aniMotionCtrl.m_animation = this.gameObject.GetComponentInChildren< Animation >();
		this.m_characterConteroller = this.gameObject.GetComponent< CharacterController >();
		this.m_charStatus = this.gameObject.GetComponent< CharStatus >();
		
        // The gauge is chosen only when none is set yet, so a second init keeps the first gauge.
        // Battle modes not listed in the switch leave it null.
        if (this.m_hpGauageCtrl == null)
        {
			if (BattleSceneManager.GetClass() != null)
            {
				switch (BattleSceneManager.GetClass().m_battleModeType)
                {
                    case E_BATTLE_MODE_TYPE.NORMAL:
                        {
                            this.m_hpGauageCtrl = this.gameObject.GetComponentInChildren<GauageCtrl>();
                        }
                        break;
                    case E_BATTLE_MODE_TYPE.PVP:
                        {
                            this.m_hpGauageCtrl = this.gameObject.GetComponentInChildren<GauageCtrl>();
                        }
                        break;
                    case E_BATTLE_MODE_TYPE.REAL_TIME_PVP:
                        {
                            this.m_hpGauageCtrl = this.gameObject.GetComponentInChildren<GauageCtrl>();
                        }
                        break;
                    case E_BATTLE_MODE_TYPE.SINSU_RAID:
                        {
                            this.m_hpGauageCtrl = this.gameObject.GetComponentInChildren<GauageCtrl>();
                        }
                        break;
                    case E_BATTLE_MODE_TYPE.FRIEND_RAID:
                        {
                            this.m_hpGauageCtrl = this.gameObject.GetComponentInChildren<GauageCtrl>();
                        }
                        break;
                    case E_BATTLE_MODE_TYPE.OPEN_FIELD:
                        {
                            this.m_hpGauageCtrl = this.gameObject.GetComponentInChildren<GauageCtrl>();
                        }
                        break;
                    // In the defense modes, a DEFENSE_TARGET character uses a gauge owned by the
                    // battle UI instead of one under its own object. Every other character uses
                    // its child gauge.
                    case E_BATTLE_MODE_TYPE.DEFENSE_STAGE:
                        {
                            if (this.m_charType == E_CHAR_TYPE.DEFENSE_TARGET)
                            {
                                this.m_hpGauageCtrl = BattleSceneUIManager.GetClass().m_defenseTargetGauageCtrl;
                            }
                            else
                            {
                                this.m_hpGauageCtrl = this.gameObject.GetComponentInChildren<GauageCtrl>();
                            }
                        }
                        break;

                    case E_BATTLE_MODE_TYPE.EVENT_BATTLE_DEFENSE:
                        {
                            if (this.m_charType == E_CHAR_TYPE.DEFENSE_TARGET)
                            {
                                this.m_hpGauageCtrl = BattleSceneUIManager.GetClass().m_eventDefenseUI;
                            }
                            else
                            {
                                this.m_hpGauageCtrl = this.gameObject.GetComponentInChildren<GauageCtrl>();
                            }
                        }
                        break;

                    case E_BATTLE_MODE_TYPE.EVENT_BATTLE_MOVING_DEFENSE:
                        {
                            if (this.m_charType == E_CHAR_TYPE.DEFENSE_TARGET)
                            {
                                this.m_hpGauageCtrl = BattleSceneUIManager.GetClass().m_eventDefenseUI;
                            }
                            else
                            {
                                this.m_hpGauageCtrl = this.gameObject.GetComponentInChildren<GauageCtrl>();
                            }
                        }
                        break;

                    case E_BATTLE_MODE_TYPE.INFINITI_TOWER:
                        {
                            this.m_hpGauageCtrl = this.gameObject.GetComponentInChildren<GauageCtrl>();
                        }
                        break;

                    case E_BATTLE_MODE_TYPE.ELITE_DUNGEON:
                        {
                            this.m_hpGauageCtrl = this.gameObject.GetComponentInChildren<GauageCtrl>();
                        }
                        break;

					case E_BATTLE_MODE_TYPE.WORLD_RAID:
						{
							this.m_hpGauageCtrl = this.gameObject.GetComponentInChildren<GauageCtrl>();
						}
						break;
                }
            }

			// This runs after the battle switch. In a skill-view scene the child gauge is found
			// and hidden, and it overrides any battle choice if both managers exist.
			if( SkillViewSceneManager.GetClass() !=  null)
			{
				m_hpGauageCtrl = this.gameObject.GetComponentInChildren<GauageCtrl>();
				if( m_hpGauageCtrl !=  null)
					m_hpGauageCtrl.gameObject.SetActive(false);
			}
        }
		
        // This second pass runs only when a gauge was found. So the monster name and the
        // first-target flag below are skipped for any character that has no gauge.
        if (this.m_hpGauageCtrl != null)
        {
			if (BattleSceneManager.GetClass() != null)
            {
				switch (BattleSceneManager.GetClass().m_battleModeType)
                {
                    case E_BATTLE_MODE_TYPE.NORMAL:
                        {
                        }
                        break;
                    case E_BATTLE_MODE_TYPE.PVP:
                        {
                        }
                        break;
                    case E_BATTLE_MODE_TYPE.REAL_TIME_PVP:
                        {
                        }
                        break;
                    case E_BATTLE_MODE_TYPE.SINSU_RAID:
                        {
                        }
                        break;
                    case E_BATTLE_MODE_TYPE.FRIEND_RAID:
                        {
                        }
                        break;
                    case E_BATTLE_MODE_TYPE.OPEN_FIELD:
                        {
							this.SetMonsterName();
                        }
                        break;
                    // In the three defense modes, every character that is not the defended target
                    // is flagged to need a first target. The target itself never gets the flag.
                    case E_BATTLE_MODE_TYPE.DEFENSE_STAGE:
                        {
                            if (this.m_charType != E_CHAR_TYPE.DEFENSE_TARGET)
                            {
                                this.m_bNeedSetFirstTarget = true;
                            }
                        }
                        break;

                    case E_BATTLE_MODE_TYPE.EVENT_BATTLE_DEFENSE:
                        {
                            if (this.m_charType != E_CHAR_TYPE.DEFENSE_TARGET)
                            {
                                this.m_bNeedSetFirstTarget = true;
                            }
                        }
                        break;

                    case E_BATTLE_MODE_TYPE.EVENT_BATTLE_MOVING_DEFENSE:
                        {
                            if (this.m_charType != E_CHAR_TYPE.DEFENSE_TARGET)
                            {
                                this.m_bNeedSetFirstTarget = true;
                            }
                        }
                        break;

                    case E_BATTLE_MODE_TYPE.INFINITI_TOWER:
                        {

                        }
                        break;
                    case E_BATTLE_MODE_TYPE.ELITE_DUNGEON:
                        {
                            this.SetMonsterName();
                        }
                        break;
                }
            }
            
        }
        
		// The dictionary skips state 0, UES_SKILL and OTHER. All other states are stored with the
		// indexer, so a second info with the same state replaces the first instead of throwing.
		// Every info, keyed or not, still receives the motion controller, InitData and effect
		// preloading.
		MotionStateInfo[] motionStateInfos = this.gameObject.GetComponentsInChildren< MotionStateInfo >();
		for( int i = 0; i < motionStateInfos.Length; ++i)
		{
			MotionStateInfo motionStateInfo = motionStateInfos[ i];
			if( motionStateInfo.m_charMotionState != 0 && 
				motionStateInfo.m_charMotionState != E_CHAR_MOTION_STATE.UES_SKILL && 
				motionStateInfo.m_charMotionState != E_CHAR_MOTION_STATE.OTHER) 
			{
				m_dicMotionStateInfo[ motionStateInfo.m_charMotionState] = motionStateInfo;
			}
			motionStateInfo.m_aniMotionCtrl = this.m_aniMotionCtrl;
			motionStateInfo.InitData();
			PerLoadFx( motionStateInfo);
		}
		
		// Dodge speed comes from the character's move speed. For example, a move speed of 4 gives
		// a dodge speed of 4 × 2.5 = 10. It is written into the dodge info's current MotionData,
		// so only that data entry changes.
		if( m_dicMotionStateInfo.ContainsKey( E_CHAR_MOTION_STATE.DODGE))
		{
			MotionStateInfo motionStateInfo = m_dicMotionStateInfo[ E_CHAR_MOTION_STATE.DODGE];
			MotionData motionData = motionStateInfo.GetNowMotionData();
			motionData.m_moveData.m_fSpeed = m_charStatus.m_fCha_MoveSpeed * 2.5f;
		}

		// A NavMeshAgent is required here, because its enabled flag is set without a null check.
		// It is off in SINSU_RAID and FRIEND_RAID and on in every other mode, and also on when no
		// battle manager exists. m_navMeshBuffer keeps the reference after m_navMesh is cleared.
		this.m_navMesh = this.GetComponent< NavMeshAgent >();
		m_navMeshBuffer = m_navMesh;
		if (BattleSceneManager.GetClass() != null)
        {
			if (BattleSceneManager.GetClass().m_battleModeType == E_BATTLE_MODE_TYPE.SINSU_RAID || 
		    BattleSceneManager.GetClass().m_battleModeType == E_BATTLE_MODE_TYPE.FRIEND_RAID)
			    this.m_navMesh.enabled = false;
            else
			    this.m_navMesh.enabled = true;
        }
        else
		    this.m_navMesh.enabled = true;
		
		// m_navMesh is left null here. It is set again only in a skill-view scene, while PVP
		// enables the agent and clears the field again.
		this.m_navMesh = null;
		
		if (BattleSceneManager.GetClass() != null && BattleSceneManager.GetClass().m_battleModeType == E_BATTLE_MODE_TYPE.PVP)
		{
			this.m_navMesh = this.GetComponent< NavMeshAgent >();
			this.m_navMesh.enabled = true;
			this.m_navMesh = null;
		}
        if (SkillViewSceneManager.GetClass() != null)
        {
			this.m_navMesh = this.GetComponent< NavMeshAgent >();
        }

        // The gauge is hidden in every mode except PVP and then shown again for a DEFENSE_TARGET
        // in the three defense modes. For example, in DEFENSE_STAGE the target's shared UI gauge
        // goes inactive and then active, while an ordinary monster's child gauge stays hidden.
        if (BattleSceneManager.GetClass() != null)
        {
            if (BattleSceneManager.GetClass().m_battleModeType != E_BATTLE_MODE_TYPE.PVP)
            {
                if (this.m_hpGauageCtrl != null)
                    this.m_hpGauageCtrl.gameObject.SetActive(false);
            }


            if (BattleSceneManager.GetClass().m_battleModeType == E_BATTLE_MODE_TYPE.DEFENSE_STAGE && this.m_charType == E_CHAR_TYPE.DEFENSE_TARGET)
            {
                if (this.m_hpGauageCtrl != null)
                    this.m_hpGauageCtrl.gameObject.SetActive(true);
            }
            else if (BattleSceneManager.GetClass().m_battleModeType == E_BATTLE_MODE_TYPE.EVENT_BATTLE_DEFENSE && this.m_charType == E_CHAR_TYPE.DEFENSE_TARGET)
            {
                if (this.m_hpGauageCtrl != null)
                    this.m_hpGauageCtrl.gameObject.SetActive(true);
            }
            else if (BattleSceneManager.GetClass().m_battleModeType == E_BATTLE_MODE_TYPE.EVENT_BATTLE_MOVING_DEFENSE && this.m_charType == E_CHAR_TYPE.DEFENSE_TARGET)
            {
                if (this.m_hpGauageCtrl != null)
                    this.m_hpGauageCtrl.gameObject.SetActive(true);
            }
        }

		// The gauge is refreshed only after the visibility decisions above, so it acts on
		// whichever gauge was finally chosen.
		SetHpGauage();
		
		if (this.m_capsuleCollider == null)
			this.m_capsuleCollider = this.GetComponent< CapsuleCollider >();
		
		this.m_skinnedMeshs = this.GetComponentsInChildren< SkinnedMeshRenderer >();
		this.m_meshs = this.GetComponentsInChildren< MeshRenderer >();
		// The base layer is the object's current layer at init time. The party path uses a fixed
		// layer instead.
		this.m_nBaseLayer = this.gameObject.layer;
		this.m_line = this.gameObject.GetComponent< LineRenderer >();
		if (m_line != null)
		{
			// The line renderer, if one exists, is given five vertices.
			m_line.SetVertexCount(5);
		}

		// The Animation object's local offset is reset to the origin, so the model sits exactly on
		// the character's transform.
		if( m_aniMotionCtrl.m_animation != null)
			m_aniMotionCtrl.m_animation.gameObject.transform.localPosition = Vector3.zero ;


		// The DynamicBone root comes from m_boneLinks when it exists. Otherwise it is the first
		// transform named "Bip001" in depth-first order, and it stays unchanged if there is none.
		// The component is left disabled either way.
		this.m_dynamicBone = this.GetComponent< DynamicBone >();
		if (this.m_dynamicBone != null)
		{
			if (this.m_boneLinks != null)
			{
				this.m_dynamicBone.m_Root = this.m_boneLinks.m_BipRoot;
			}
			else
			{
				Transform[] transforms = this.GetComponentsInChildren<Transform>();
				foreach (Transform transform in transforms)
				{
					if (transform.gameObject.name == "Bip001")
					{
						this.m_dynamicBone.m_Root = transform;
						break;
					}
				}
			}
			this.m_dynamicBone.enabled = false;
		}
		
		this.m_charHoldSkillTarget = null;
		this.m_bGodMod = false;
		
		// This search runs even when m_boneLinks exists, so m_transformForRoot is always taken
		// from the hierarchy. If no "Bip001" exists, the field keeps its earlier value.
		Transform[] rootTransforms = this.GetComponentsInChildren<Transform>();
		foreach (Transform transform in rootTransforms)
		{
			if (transform.gameObject.name == "Bip001")
			{
				m_transformForRoot = transform.gameObject.transform;
				break;
			}
		}
		
		// The collider's current radius, height and center are captured as the base values. The
		// block near the end of the method reads and writes the radius through these fields.
		this.m_fCharBaseRadius = this.m_characterConteroller.radius;
		this.m_fCharBaseHight = this.m_characterConteroller.height;
		this.m_charBaseCenter = this.m_characterConteroller.center;
		
		// Two shader color properties are set by name. The names must match the properties
		// SetShaderValueColor writes to.
		SetShaderValueColor("_HitColor", new Color(0.6f, 0.6f, 0.6f));
		SetShaderValueColor("_SuperArmorColor", new Color(0.3019f, 0.2039f, 0f));
		
		
		SettingBattleMark();
		
		// The array always has two slots. A slot stays null when its child is missing, and
		// Transform.FindChild only looks at direct children or a path, not deeper descendants.
		this.m_objPartyPos = new GameObject[ 2];
		if( this.transform.FindChild("PartyPos_0") != null)
			this.m_objPartyPos[ 0] = this.transform.FindChild("PartyPos_0").gameObject;
		if( this.transform.FindChild("PartyPos_1") != null)
			this.m_objPartyPos[ 1] = this.transform.FindChild("PartyPos_1").gameObject;

		
		
		if (BattleSceneManager.GetClass() != null)
        {
			if (BattleSceneManager.GetClass().m_battleModeType != E_BATTLE_MODE_TYPE.OPEN_FIELD)
            {
                    if (m_fCharBaseRadius != 0.0f)
                        this.m_characterConteroller.radius = m_fCharBaseRadius;
                    else
                        this.m_fCharBaseRadius = this.m_characterConteroller.radius;
            }
            // A DEFENSE_TARGET in the moving-defense event starts follow-target AI right away.
            // This needs m_aiController to have been found earlier.
            if (BattleSceneManager.GetClass().m_battleModeType == E_BATTLE_MODE_TYPE.EVENT_BATTLE_MOVING_DEFENSE && this.m_charType == E_CHAR_TYPE.DEFENSE_TARGET)
            {
                this.m_aiController.Play(AiController.E_AI_PLAY_TYPE.DEFENCE_MOVING_FOLLOW_TARGET_AI);
            }
        }
		
        
        // The mesh is hidden at the end of setup. The list is stored with the array gathered while
        // the infos were active, and then the infos are deactivated to close the bracket opened at
        // the start.
        SetActiveMesh(false);
		
		
		SetListMotionStateInfos(motionStateInfos);
		
		SetActiveAllMotionStateInfo(false);

	}
	
	/// <summary>
	/// Party AI setup. It follows the monster path but differs in a few ways. It reassigns the AI
	/// controller and the attack mark every time and takes the gauge from the party UI. It loads
	/// animation clips through the job type's resource info and uses the CHAR_PARTY layer. It also
	/// disables LOD outside open field and never hides the gauge by mode.
	/// </summary>
	private void InitDataForPartyAi()
	{
		SetActiveAllMotionStateInfo(true);

		this.m_bInitData = true;
		
		m_listStiffenTime.Clear();
		
		if (m_lightForMotion == null)
			m_lightForMotion = (Light)this.GetComponentInChildren( typeof(Light));
		if (m_lightForMotion != null)
			m_lightForMotion.gameObject.SetActive(false);

		this.m_aiController = this.GetComponent< AiController >();
		this.m_atkRangeMarkCtrl = this.GetComponentInChildren< AtkRangeMarkCtrl >();
		
		
		this.m_listCharSubEvent.Clear();
		this.m_objTarget = null;
		this.m_aniMotionCtrl = this.gameObject.GetComponent< CAniMotionCtrl >();
		this.m_transform = this.gameObject.transform;
		this.m_dicMotionStateInfo = new Dictionary<E_CHAR_MOTION_STATE, MotionStateInfo>();
		this.m_aniMotionCtrl = this.gameObject.GetComponentInChildren< CAniMotionCtrl >();
		m_aniMotionCtrl.m_animation = this.gameObject.GetComponentInChildren< Animation >();
		this.m_characterConteroller = this.gameObject.GetComponent< CharacterController >();
		this.m_charStatus = this.gameObject.GetComponent< CharStatus >();
		
		
        // Only the modes listed here set a gauge. REAL_TIME_PVP, OPEN_FIELD and the other modes
        // leave it null when not in a skill-view scene.
        if (this.m_hpGauageCtrl == null)
        {
			if (BattleSceneManager.GetClass() != null)
            {
				switch (BattleSceneManager.GetClass().m_battleModeType)
                {
                    case E_BATTLE_MODE_TYPE.NORMAL:
                        {
                            this.m_hpGauageCtrl = this.gameObject.GetComponentInChildren<GauageCtrl>();
                        }
                        break;
                    case E_BATTLE_MODE_TYPE.PVP:
                        {
                            this.m_hpGauageCtrl = this.gameObject.GetComponentInChildren<GauageCtrl>();
                        }
                        break;
                    case E_BATTLE_MODE_TYPE.SINSU_RAID:
                        {
                            this.m_hpGauageCtrl = this.gameObject.GetComponentInChildren<GauageCtrl>();
                        }
                        break;
                    case E_BATTLE_MODE_TYPE.FRIEND_RAID:
                        {
                            if( BattleSceneUIManager.GetClass() != null)
                            {
                                // In friend raid and defense stage, the gauge is the party UI slot
                                // at m_nCharListIndex. The index must be inside that list.
                                this.m_hpGauageCtrl = BattleSceneUIManager.GetClass().m_listBattleCharInfoUi[ this.m_nCharListIndex].m_gaugeCtrl;
                            }
                        }
                        break;
                    
                    case E_BATTLE_MODE_TYPE.DEFENSE_STAGE:
                        {
                            if( BattleSceneUIManager.GetClass() != null)
                            {
                                this.m_hpGauageCtrl = BattleSceneUIManager.GetClass().m_listBattleCharInfoUi[ this.m_nCharListIndex].m_gaugeCtrl;
                            }
                        }
                        break;
                }
            }

			if( SkillViewSceneManager.GetClass() !=  null)
			{
				m_hpGauageCtrl = this.gameObject.GetComponentInChildren<GauageCtrl>();
				if( m_hpGauageCtrl !=  null)
					m_hpGauageCtrl.gameObject.SetActive(false);
			}
        }
        
		// Resource info is indexed by the job type cast to int, so that value must be a valid
		// index into m_charResPathInfos.
		CharResPathInfos charResPathInfos = CharResPathInfoManager.GetClass().m_charResPathInfos[ ( int)this.m_charStatus.m_charJobType];
		MotionStateInfo[] motionStateInfos = this.gameObject.GetComponentsInChildren< MotionStateInfo >();
		for( int i = 0; i < motionStateInfos.Length; ++i)
		{
			MotionStateInfo motionStateInfo = motionStateInfos[ i];
			// Dictionary keys follow the same rules as the monster path: 0, UES_SKILL and OTHER
			// are not stored, and a duplicate state overwrites the earlier entry.
			if( motionStateInfo.m_charMotionState != 0 && 
			    motionStateInfo.m_charMotionState != E_CHAR_MOTION_STATE.UES_SKILL && 
			    motionStateInfo.m_charMotionState != E_CHAR_MOTION_STATE.OTHER) 
			{
				m_dicMotionStateInfo[ motionStateInfo.m_charMotionState] = motionStateInfo;
			}
			motionStateInfo.m_aniMotionCtrl = this.m_aniMotionCtrl;
			motionStateInfo.InitData();
			// Lobby idle states 1 to 5 and OTHER get no clip loading and no effect preloading.
			// They still receive InitData and the camera-direction reset below.
			if( motionStateInfo.m_charMotionState != E_CHAR_MOTION_STATE.LOBBY_IDEL_1 &&
				motionStateInfo.m_charMotionState != E_CHAR_MOTION_STATE.LOBBY_IDEL_2 &&
				motionStateInfo.m_charMotionState != E_CHAR_MOTION_STATE.LOBBY_IDEL_3 &&
				motionStateInfo.m_charMotionState != E_CHAR_MOTION_STATE.LOBBY_IDEL_4 &&
				motionStateInfo.m_charMotionState != E_CHAR_MOTION_STATE.LOBBY_IDEL_5 &&
				motionStateInfo.m_charMotionState != E_CHAR_MOTION_STATE.OTHER)
			{
				
				// A skill info loads its clips and effects only when m_bUsingSkill is true. Every
				// other state loads one clip for each entry in m_motionDatas, by its animation
				// name, into the shared Animation component.
				if( motionStateInfo.m_charMotionState == E_CHAR_MOTION_STATE.UES_SKILL)
				{
					if( motionStateInfo.m_bUsingSkill == true)
					{
						for( int j = 0; j < motionStateInfo.m_motionDatas.Length; ++j)
						{
							charResPathInfos.LoadAniClip( motionStateInfo.m_aniMotionCtrl.m_animation, motionStateInfo.m_motionDatas[ j].m_aniName);
						}	
						PerLoadFx( motionStateInfo);
					}
				}
				else
				{
					for( int j = 0; j < motionStateInfo.m_motionDatas.Length; ++j)
					{
						charResPathInfos.LoadAniClip( motionStateInfo.m_aniMotionCtrl.m_animation, motionStateInfo.m_motionDatas[ j].m_aniName);
					}	
					PerLoadFx( motionStateInfo);
				}
			}
			
			// Camera-direction handling is turned off for each motion state info, whether it was
			// loaded or skipped.
			motionStateInfo.m_bActiveCamDirection = false;
		}

		// This uses the same dodge speed rule as the monster path, 2.5 × move speed. For example,
		// a move speed of 3 gives 7.5.
		if( m_dicMotionStateInfo.ContainsKey( E_CHAR_MOTION_STATE.DODGE))
		{
			MotionStateInfo motionStateInfo = m_dicMotionStateInfo[ E_CHAR_MOTION_STATE.DODGE];
			MotionData motionData = motionStateInfo.GetNowMotionData();
			motionData.m_moveData.m_fSpeed = m_charStatus.m_fCha_MoveSpeed * 2.5f;
		}

		// The agent is enabled or disabled by mode as in the monster path, but here no buffer copy
		// is kept. m_navMesh ends null except in a skill-view scene.
		this.m_navMesh = this.GetComponent< NavMeshAgent >();
		if (BattleSceneManager.GetClass() != null)
        {
			if (BattleSceneManager.GetClass().m_battleModeType == E_BATTLE_MODE_TYPE.SINSU_RAID || 
			    BattleSceneManager.GetClass().m_battleModeType == E_BATTLE_MODE_TYPE.FRIEND_RAID)
				this.m_navMesh.enabled = false;
            else
				this.m_navMesh.enabled = true;
        }
        else
			this.m_navMesh.enabled = true;

		this.m_navMesh = null;
		if (BattleSceneManager.GetClass() != null && BattleSceneManager.GetClass().m_battleModeType == E_BATTLE_MODE_TYPE.PVP)
		{
			this.m_navMesh = this.GetComponent< NavMeshAgent >();
			this.m_navMesh.enabled = true;
			this.m_navMesh = null;
		}

        if (SkillViewSceneManager.GetClass() != null)
        {
			this.m_navMesh = this.GetComponent< NavMeshAgent >();
        }

		
		
		// The gauge is refreshed with whatever the party UI or skill view supplied. Unlike
		// monsters, its visibility is not changed here.
		SetHpGauage();
		
		if (this.m_capsuleCollider == null)
			this.m_capsuleCollider = this.GetComponent< CapsuleCollider >();
		
		this.m_skinnedMeshs = this.GetComponentsInChildren< SkinnedMeshRenderer >();
		this.m_meshs = this.GetComponentsInChildren< MeshRenderer >();
		this.m_nBaseLayer = (int)E_GAME_LAYER.CHAR_PARTY;// 파티 기준 : 원정 map 에 사용하는 레이어 >> 몬스터의 기본 레이어는 바뀌어서 쓰이지 않는 게 나은 듯.
		this.m_line = this.gameObject.GetComponent< LineRenderer >();
		if (m_line != null)
		{
			m_line.SetVertexCount(5);
		}

		if( m_aniMotionCtrl.m_animation != null)
			m_aniMotionCtrl.m_animation.gameObject.transform.localPosition = Vector3.zero ;


		// The DynamicBone root is chosen the same way as in the monster path, with m_boneLinks
		// first and then the first "Bip001" transform. The component is left disabled.
		this.m_dynamicBone = this.GetComponent< DynamicBone >();
		if (this.m_dynamicBone != null)
		{
			if (this.m_boneLinks != null)
			{
				this.m_dynamicBone.m_Root = this.m_boneLinks.m_BipRoot;
			}
			else
			{
				Transform[] transforms = this.GetComponentsInChildren<Transform>();
				foreach (Transform transform in transforms)
				{
					if (transform.gameObject.name == "Bip001")
					{
						this.m_dynamicBone.m_Root = transform;
						break;
					}
				}
			}
			this.m_dynamicBone.enabled = false;
		}
		
		this.m_charHoldSkillTarget = null;
		this.m_bGodMod = false;
		
		// m_transformForRoot is found with the same name search as the monster path and keeps its
		// old value if nothing matches.
		Transform[] rootTransforms = this.GetComponentsInChildren<Transform>();
		foreach (Transform transform in rootTransforms)
		{
			if (transform.gameObject.name == "Bip001")
			{
				m_transformForRoot = transform.gameObject.transform;
				break;
			}
		}
		
		// The base collider values are recorded from the controller's current size. In this path
		// nothing later writes them back.
		this.m_fCharBaseRadius = this.m_characterConteroller.radius;
		this.m_fCharBaseHight = this.m_characterConteroller.height;
		this.m_charBaseCenter = this.m_characterConteroller.center;
		
		SetShaderValueColor("_HitColor", new Color(0.6f, 0.6f, 0.6f));
		SetShaderValueColor("_SuperArmorColor", new Color(0.3019f, 0.2039f, 0f));
		
		
		SettingBattleMark();
		
		this.m_objPartyPos = new GameObject[ 2];
		if( this.transform.FindChild("PartyPos_0") != null)
			this.m_objPartyPos[ 0] = this.transform.FindChild("PartyPos_0").gameObject;
		if( this.transform.FindChild("PartyPos_1") != null)
			this.m_objPartyPos[ 1] = this.transform.FindChild("PartyPos_1").gameObject;


		// Outside open field, any LODGroup is disabled and the animation controller's object is
		// activated. With LOD switching off, the model's visibility is not left to LOD.
		if (BattleSceneManager.GetClass() != null)
        {
			if (BattleSceneManager.GetClass().m_battleModeType != E_BATTLE_MODE_TYPE.OPEN_FIELD)
            {
                LODGroup objLODGroup = GetComponentInChildren<LODGroup>();
                if (objLODGroup != null)
                {
                    objLODGroup.enabled = false;
                    m_aniMotionCtrl.gameObject.SetActive(true);
                }
            }
        }

		
		// The closing sequence matches the monster path: hide the mesh, store the infos gathered
		// while active, and then deactivate them.
		SetActiveMesh(false);
		
		SetListMotionStateInfos(motionStateInfos);
		
		SetActiveAllMotionStateInfo(false);
	}
}
