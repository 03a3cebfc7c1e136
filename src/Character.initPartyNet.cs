/*
 * Prepares a Character for battle. It reads the character's components, rebuilds its motion-state
 * table, and preloads the animation clips and effects that each state needs. It then sets up the
 * HP gauge, navigation agent, bones, collider baseline and party anchors according to the battle
 * mode. InitDataForPartyNet and InitDataForEnemyAi run the same sequence. They differ in where the
 * HP gauge comes from in PVP and REAL_TIME_PVP, and in which layer is recorded as the base layer.
 * Each switches all motion-state infos on at the start and off at the end, and the steps in
 * between depend on that.
 */
using UnityEngine;
using System.Collections.Generic;

public partial class Character : MonoBehaviour
{
    /// <summary>
    /// PartyNet으로 전투시 사용한다.
    /// </summary>
    private void InitDataForPartyNet()
    {
        // Paired with the false call on the method's last line. GetComponentsInChildren without
        // includeInactive skips inactive objects, so the motion-state collection further down sees
        // only what is active while this setting is on.
        SetActiveAllMotionStateInfo(true);

        m_bInitData = true;
        // The stiffen times, sub events and target are emptied, so a repeated initialization
        // starts from empty lists and no target.
        m_listStiffenTime.Clear();

        // The light is looked up only once and then kept. Whether it was found now or earlier, it
        // is switched off here.
        if (m_lightForMotion == null)
        {
            m_lightForMotion = this.GetComponentInChildren<Light>();
        }
        if (m_lightForMotion != null)
        {
            m_lightForMotion.gameObject.SetActive(false);
        }
        m_aiController = GetComponent<AiController>();
        m_atkRangeMarkCtrl = GetComponentInChildren<AtkRangeMarkCtrl>();

        m_listCharSubEvent.Clear();
        m_objTarget = null;

        m_aniMotionCtrl = this.gameObject.GetComponent<CAniMotionCtrl>();

        m_transform = this.gameObject.transform;

        // A new dictionary is built on every call, so states registered by an earlier
        // initialization never remain.
        m_dicMotionStateInfo = new Dictionary<E_CHAR_MOTION_STATE, MotionStateInfo>();

        // Replaces the controller found two assignments above. GetComponentInChildren checks this
        // object first and then its children. The Animation is attached before the loop, which
        // hands this controller to every motion state and loads clips through it.
        m_aniMotionCtrl = this.gameObject.GetComponentInChildren<CAniMotionCtrl>();
        m_aniMotionCtrl.m_animation = this.gameObject.GetComponentInChildren<Animation>();

        // The CharacterController and CharStatus are both required later. The job type indexes the
        // resource table, and the controller's size is recorded near the end, so the method throws
        // if either component is absent.
        m_characterConteroller = this.gameObject.GetComponent<CharacterController>();

        m_charStatus = this.gameObject.GetComponent<CharStatus>();

        // The gauge is resolved only when none is set yet; an existing one is kept. Modes without
        // a case, such as OPEN_FIELD, leave it null unless the skill view scene applies below.
        if (m_hpGauageCtrl == null)
        {
			if (BattleSceneManager.GetClass() != null)
			{
				switch (BattleSceneManager.GetClass().m_battleModeType)
				{
                case E_BATTLE_MODE_TYPE.NORMAL:
                    {
						m_hpGauageCtrl = this.gameObject.GetComponentInChildren<GauageCtrl>();
                    }
                    break;
                case E_BATTLE_MODE_TYPE.PVP:
					{
						m_hpGauageCtrl = this.gameObject.GetComponentInChildren<GauageCtrl>();
                    }
                    break;
                case E_BATTLE_MODE_TYPE.SINSU_RAID:
                    {
						m_hpGauageCtrl = this.gameObject.GetComponentInChildren<GauageCtrl>();
                    }
                    break;
                case E_BATTLE_MODE_TYPE.FRIEND_RAID:
                    {
						m_hpGauageCtrl = this.gameObject.GetComponentInChildren<GauageCtrl>();
                    }
                    break;
                case E_BATTLE_MODE_TYPE.REAL_TIME_PVP:
                    {
						// The other fighter's HP is the real-time PvP screen's second bar.
						m_hpGauageCtrl = BattleSceneUIManager.GetClass().m_realTimePvpBattleUIController.m_battleUI.bar_aiHp.GetComponent<GauageCtrl>();
                    }
                    break;
				}
			}

			// In the skill view scene the child gauge is taken even if a battle case already chose
			// one, and it is hidden at once.
			if (SkillViewSceneManager.GetClass() != null)
			{
				m_hpGauageCtrl = this.gameObject.GetComponentInChildren<GauageCtrl>();
				if (m_hpGauageCtrl != null)
				{
					m_hpGauageCtrl.gameObject.SetActive(false);
				}
			}
        }

        // The job type, cast to int, indexes the per-job resource paths. A value outside the array
        // throws before any clip is loaded.
        CharResPathInfos charResPathInfo = CharResPathInfoManager.GetClass().m_charResPathInfos[(int)m_charStatus.m_charJobType];

        MotionStateInfo[] _motionStateInfos = this.gameObject.GetComponentsInChildren<MotionStateInfo>();

        for (int i = 0; i < _motionStateInfos.Length; ++i)
        {
            MotionStateInfo _motionStateInfo = _motionStateInfos[i];

            // NONE, UES_SKILL and OTHER are kept out of the lookup table, because it holds one
            // info per state. A later info with the same state overwrites an earlier one: two
            // DODGE infos leave only the second.
            if (_motionStateInfo.m_charMotionState != E_CHAR_MOTION_STATE.NONE
              && _motionStateInfo.m_charMotionState != E_CHAR_MOTION_STATE.UES_SKILL
              && _motionStateInfo.m_charMotionState != E_CHAR_MOTION_STATE.OTHER)
            {
                m_dicMotionStateInfo[_motionStateInfo.m_charMotionState] = _motionStateInfo;
            }

            // This must be assigned before InitData and before clip loading, since LoadAniClip
            // reads the Animation through this controller.
            _motionStateInfo.m_aniMotionCtrl = m_aniMotionCtrl;

            _motionStateInfo.InitData();

            // The lobby idle states and OTHER load nothing. A UES_SKILL info loads only when
            // m_bUsingSkill is set, and every other state, NONE included, loads all its clips. For
            // example, a state with three motion datas makes three LoadAniClip calls and then one
            // PerLoadFx.
            if (_motionStateInfo.m_charMotionState != E_CHAR_MOTION_STATE.LOBBY_IDEL_1
             && _motionStateInfo.m_charMotionState != E_CHAR_MOTION_STATE.LOBBY_IDEL_2
             && _motionStateInfo.m_charMotionState != E_CHAR_MOTION_STATE.LOBBY_IDEL_3
             && _motionStateInfo.m_charMotionState != E_CHAR_MOTION_STATE.LOBBY_IDEL_4
             && _motionStateInfo.m_charMotionState != E_CHAR_MOTION_STATE.LOBBY_IDEL_5
             && _motionStateInfo.m_charMotionState != E_CHAR_MOTION_STATE.OTHER)
            {
                if (_motionStateInfo.m_charMotionState == E_CHAR_MOTION_STATE.UES_SKILL)
                {
                    if (_motionStateInfo.m_bUsingSkill)
                    {
                        for (int j = 0; j < _motionStateInfo.m_motionDatas.Length; ++j)
                        {
                            charResPathInfo.LoadAniClip(_motionStateInfo.m_aniMotionCtrl.m_animation, _motionStateInfo.m_motionDatas[j].m_aniName);
                        }
                        PerLoadFx(_motionStateInfo);
                    }
                }
                else
                {
                    for (int j = 0; j < _motionStateInfo.m_motionDatas.Length; ++j)
                    {
                        charResPathInfo.LoadAniClip(_motionStateInfo.m_aniMotionCtrl.m_animation, _motionStateInfo.m_motionDatas[j].m_aniName);
                    }
                    PerLoadFx(_motionStateInfo);
                }
            }

            // Cleared for every info, whether or not it loaded anything.
            _motionStateInfo.m_bActiveCamDirection = false;
        }

        // A dodge moves at 2.5 times the character's move speed, so with m_fCha_MoveSpeed 4 the
        // dodge speed becomes 10. Only the motion data returned by GetNowMotionData is changed.
        if (m_dicMotionStateInfo.ContainsKey(E_CHAR_MOTION_STATE.DODGE) == true)
        {
            MotionStateInfo _dodgeMotioinInfo = m_dicMotionStateInfo[E_CHAR_MOTION_STATE.DODGE];
            MotionData _motionDataForDodge = _dodgeMotioinInfo.GetNowMotionData();
            _motionDataForDodge.m_moveData.m_fSpeed = m_charStatus.m_fCha_MoveSpeed * 2.5f;
        }

        /// <summary>
        ///Network Part
        /// 현재 NavMeshAgent은 만능이 아니다.
        /// 모든 경우의 수를 체크하지 않았으며. 일부분만 수정해 두었기 때문에 사용하지 않는다.
        /// 현재는 SetDestination에 의한 Move만 체크 임으로 "수정된" 이동이라면 사용해도 무방하다.
        ///
        /// 일부 변수세팅은 그대로 유지해 두었다.
        /// </summary>
        m_navMesh = this.GetComponent<UnityEngine.NavMeshAgent>();
        // The agent is disabled in SINSU_RAID and FRIEND_RAID, and enabled in every other mode and
        // when there is no battle scene. The object must carry a NavMeshAgent, or these
        // assignments throw.
        if (BattleSceneManager.GetClass() != null)
        {
            if (BattleSceneManager.GetClass().m_battleModeType == E_BATTLE_MODE_TYPE.SINSU_RAID
              || BattleSceneManager.GetClass().m_battleModeType == E_BATTLE_MODE_TYPE.FRIEND_RAID)
            {
                m_navMesh.enabled = false;
            }
            else
            {
                m_navMesh.enabled = true;
            }
        }
        else
        {
            m_navMesh.enabled = true;
        }

        // From here the character holds no reference to the agent, though the component stays
        // enabled or disabled as set above.
        m_navMesh = null;

        if (BattleSceneManager.GetClass() != null
            && BattleSceneManager.GetClass().m_battleModeType == E_BATTLE_MODE_TYPE.PVP)
        {
            // PVP enables the agent and drops the reference in the same way.
            m_navMesh = this.GetComponent<UnityEngine.NavMeshAgent>();
            m_navMesh.enabled = true;
            m_navMesh = null;
        }

        if (SkillViewSceneManager.GetClass() != null)
        {
            // Only the skill view scene leaves m_navMesh holding the agent.
            m_navMesh = this.GetComponent<UnityEngine.NavMeshAgent>();
        }

        // Inside a battle scene, every mode except PVP hides the gauge here, REAL_TIME_PVP's UI
        // bar included. SetHpGauage is then called on whatever m_hpGauageCtrl holds, even null.
        if (BattleSceneManager.GetClass() != null
          && BattleSceneManager.GetClass().m_battleModeType != E_BATTLE_MODE_TYPE.PVP
          && m_hpGauageCtrl != null)
        {
            m_hpGauageCtrl.gameObject.SetActive(false);
        }

        SetHpGauage();

        // The collider is fetched once and kept, while the renderer arrays are re-read on every
        // call.
        if (m_capsuleCollider == null)
            m_capsuleCollider = this.GetComponent<CapsuleCollider>();
        m_skinnedMeshs = GetComponentsInChildren<SkinnedMeshRenderer>();
        m_meshs = GetComponentsInChildren<MeshRenderer>();

        // The object's current layer is recorded as its base layer.
        m_nBaseLayer = this.gameObject.layer;

        m_line = this.gameObject.GetComponent<LineRenderer>();
        if (m_line != null)
        {
            m_line.SetVertexCount(5);
        }
        if (m_aniMotionCtrl.m_animation != null)
        {
            // Resets the animated child to the character's local origin.
            m_aniMotionCtrl.m_animation.gameObject.transform.localPosition = Vector3.zero;
        }

        m_dynamicBone = GetComponent<DynamicBone>();
        if (m_dynamicBone != null)
        {
            // The root comes from the bone links when they exist. Otherwise it is the first
            // transform named "Bip001", searching from this object down through its children. If
            // neither is found, the root is left unchanged. The component is disabled in every
            // case.
            if (m_boneLinks != null)
            {
                m_dynamicBone.m_Root = m_boneLinks.m_BipRoot;
            }
            else
            {
                var transforms = GetComponentsInChildren<Transform>();
                foreach (var transform in transforms)
                {
                    if (transform.gameObject.name == "Bip001")
                    {
                        m_dynamicBone.m_Root = transform;
                        break;
                    }
                }
            }
            m_dynamicBone.enabled = false;
        }
        m_charHoldSkillTarget = null;
        m_bGodMod = false;
        // The same "Bip001" search, repeated for m_transformForRoot. If no such transform exists,
        // the field keeps its previous value.
        Transform[] _transforms = GetComponentsInChildren<Transform>();
        foreach (var transform in _transforms)
        {
            if (transform.gameObject.name == "Bip001")
            {
                m_transformForRoot = transform.gameObject.transform;
                break;
            }
        }
        // Records the controller's radius, height and center as they are at initialization.
        m_fCharBaseRadius = m_characterConteroller.radius;
        m_fCharBaseHight = m_characterConteroller.height;
        m_charBaseCenter = m_characterConteroller.center;

        // Passes the hit and super-armor tint colors to the shader properties by name.
        SetShaderValueColor("_HitColor", new Color(153f / 255.0f, 153f / 255.0f, 153f / 255.0f));
        SetShaderValueColor("_SuperArmorColor", new Color(0.3019f, 0.2039f, 0f));

        SettingBattleMark();

        // Always a fresh two-slot array. A slot stays null when its PartyPos child is missing.
        // FindChild matches children of this transform by name.
        m_objPartyPos = new GameObject[2];

        if (this.transform.FindChild("PartyPos_0") != null)
        {
            m_objPartyPos[0] = this.transform.FindChild("PartyPos_0").gameObject;
        }
        if (this.transform.FindChild("PartyPos_1") != null)
        {
            m_objPartyPos[1] = this.transform.FindChild("PartyPos_1").gameObject;
        }


        // In a battle scene other than OPEN_FIELD, a LODGroup is disabled and the animation
        // controller's object is forced active. In OPEN_FIELD or outside battle, the LOD setup is
        // left as it is.
        if (BattleSceneManager.GetClass()!= null && 
            BattleSceneManager.GetClass().m_battleModeType != E_BATTLE_MODE_TYPE.OPEN_FIELD)
        {
            LODGroup _lodGroup = GetComponentInChildren<LODGroup>();
            if (_lodGroup != null)
            {
                _lodGroup.enabled = false;
                m_aniMotionCtrl.gameObject.SetActive(true);
            }
        }

        SetActiveMesh(false);

        // Stores the full array, including the NONE, UES_SKILL and OTHER infos that the dictionary
        // skipped.
        SetListMotionStateInfos(_motionStateInfos);

        // Switches the motion-state infos off again, closing the pairing started on the first
        // line.
        SetActiveAllMotionStateInfo(false);
    }

    /// <summary>
    /// EnemyAi로 전투시 사용한다.
    /// </summary>
    private void InitDataForEnemyAi()
    {
        // As in the PartyNet setup, the motion-state infos stay switched on until the last line,
        // so the collection below can find them.
        SetActiveAllMotionStateInfo(true);

        m_bInitData = true;
        m_listStiffenTime.Clear();

        if (m_lightForMotion == null)
        {
            m_lightForMotion = this.GetComponentInChildren<Light>();
        }
        if (m_lightForMotion != null)
        {
            m_lightForMotion.gameObject.SetActive(false);
        }
        m_aiController = GetComponent<AiController>();
        m_atkRangeMarkCtrl = GetComponentInChildren<AtkRangeMarkCtrl>();

        m_listCharSubEvent.Clear();
        m_objTarget = null;

        // The controller is read twice, as in the PartyNet setup, and the second lookup, including
        // children, decides the value.
        m_aniMotionCtrl = this.gameObject.GetComponent<CAniMotionCtrl>();

        m_transform = this.gameObject.transform;

        m_dicMotionStateInfo = new Dictionary<E_CHAR_MOTION_STATE, MotionStateInfo>();

        m_aniMotionCtrl = this.gameObject.GetComponentInChildren<CAniMotionCtrl>();
        m_aniMotionCtrl.m_animation = this.gameObject.GetComponentInChildren<Animation>();

        m_characterConteroller = this.gameObject.GetComponent<CharacterController>();

        m_charStatus = this.gameObject.GetComponent<CharStatus>();

        // Here PVP takes the gauge from the challenge PvP UI bar, and only when
        // BattleSceneUIManager exists. There is no REAL_TIME_PVP case, so that mode leaves the
        // gauge null unless the skill view scene applies.
        if (m_hpGauageCtrl == null)
        {
            if (BattleSceneManager.GetClass() != null)
            {
                switch (BattleSceneManager.GetClass().m_battleModeType)
                {
                    case E_BATTLE_MODE_TYPE.NORMAL:
                        {
                            m_hpGauageCtrl = this.gameObject.GetComponentInChildren<GauageCtrl>();
                        }
                        break;
                    case E_BATTLE_MODE_TYPE.PVP:
                        {
                            if (BattleSceneUIManager.GetClass() != null)
                            {
                                m_hpGauageCtrl = BattleSceneUIManager.GetClass().m_challengePvpBattleUIController.m_challengePvpBattleUI.bar_aiHp.GetComponent<GauageCtrl>();
                            }
                        }
                        break;
                    case E_BATTLE_MODE_TYPE.SINSU_RAID:
                        {
                            m_hpGauageCtrl = this.gameObject.GetComponentInChildren<GauageCtrl>();
                        }
                        break;
                    case E_BATTLE_MODE_TYPE.FRIEND_RAID:
                        {
                            m_hpGauageCtrl = this.gameObject.GetComponentInChildren<GauageCtrl>();
                        }
                        break;
                }
            }

            if (SkillViewSceneManager.GetClass() != null)
            {
                m_hpGauageCtrl = this.gameObject.GetComponentInChildren<GauageCtrl>();
                if (m_hpGauageCtrl != null)
                {
                    m_hpGauageCtrl.gameObject.SetActive(false);
                }
            }
        }

        // Same per-job table lookup; an out-of-range job type throws here.
        CharResPathInfos charResPathInfo = CharResPathInfoManager.GetClass().m_charResPathInfos[(int)m_charStatus.m_charJobType];

        MotionStateInfo[] _motionStateInfos = this.gameObject.GetComponentsInChildren<MotionStateInfo>();

        for (int i = 0; i < _motionStateInfos.Length; ++i)
        {
            MotionStateInfo _motionStateInfo = _motionStateInfos[i];

            // Same table rule: one info per state with the last one winning, and NONE, UES_SKILL
            // and OTHER excluded.
            if (_motionStateInfo.m_charMotionState != E_CHAR_MOTION_STATE.NONE
              && _motionStateInfo.m_charMotionState != E_CHAR_MOTION_STATE.UES_SKILL
              && _motionStateInfo.m_charMotionState != E_CHAR_MOTION_STATE.OTHER)
            {
                m_dicMotionStateInfo[_motionStateInfo.m_charMotionState] = _motionStateInfo;
            }

            _motionStateInfo.m_aniMotionCtrl = m_aniMotionCtrl;

            _motionStateInfo.InitData();

            // Same loading filter: lobby idles and OTHER are skipped, skills load only when in
            // use, and all remaining states load every clip and then their effects.
            if (_motionStateInfo.m_charMotionState != E_CHAR_MOTION_STATE.LOBBY_IDEL_1
                && _motionStateInfo.m_charMotionState != E_CHAR_MOTION_STATE.LOBBY_IDEL_2
                && _motionStateInfo.m_charMotionState != E_CHAR_MOTION_STATE.LOBBY_IDEL_3
                && _motionStateInfo.m_charMotionState != E_CHAR_MOTION_STATE.LOBBY_IDEL_4
                && _motionStateInfo.m_charMotionState != E_CHAR_MOTION_STATE.LOBBY_IDEL_5
                && _motionStateInfo.m_charMotionState != E_CHAR_MOTION_STATE.OTHER)
            {
                if (_motionStateInfo.m_charMotionState == E_CHAR_MOTION_STATE.UES_SKILL)
                {
                    if (_motionStateInfo.m_bUsingSkill)
                    {
                        for (int j = 0; j < _motionStateInfo.m_motionDatas.Length; ++j)
                        {
                            charResPathInfo.LoadAniClip(_motionStateInfo.m_aniMotionCtrl.m_animation, _motionStateInfo.m_motionDatas[j].m_aniName);
                        }
                        PerLoadFx(_motionStateInfo);
                    }
                }
                else
                {
                    for (int j = 0; j < _motionStateInfo.m_motionDatas.Length; ++j)
                    {
                        charResPathInfo.LoadAniClip(_motionStateInfo.m_aniMotionCtrl.m_animation, _motionStateInfo.m_motionDatas[j].m_aniName);
                    }
                    PerLoadFx(_motionStateInfo);
                }
            }

            _motionStateInfo.m_bActiveCamDirection = false;
        }

        // Same dodge rule: 2.5 times the move speed on the current dodge motion data.
        if (m_dicMotionStateInfo.ContainsKey(E_CHAR_MOTION_STATE.DODGE) == true)
        {
            MotionStateInfo _dodgeMotioinInfo = m_dicMotionStateInfo[E_CHAR_MOTION_STATE.DODGE];
            MotionData _motionDataForDodge = _dodgeMotioinInfo.GetNowMotionData();
            _motionDataForDodge.m_moveData.m_fSpeed = m_charStatus.m_fCha_MoveSpeed * 2.5f;
        }

        /// <summary>
        ///Network Part
        /// 현재 NavMeshAgent은 만능이 아니다.
        /// 모든 경우의 수를 체크하지 않았으며. 일부분만 수정해 두었기 때문에 사용하지 않는다.
        /// 현재는 SetDestination에 의한 Move만 체크 임으로 "수정된" 이동이라면 사용해도 무방하다.
        ///
        /// 일부 변수세팅은 그대로 유지해 두었다.
        /// </summary>
        m_navMesh = this.GetComponent<UnityEngine.NavMeshAgent>();
        // Same navigation rules: disabled in the two raid modes and enabled elsewhere. A
        // NavMeshAgent must be present.
        if (BattleSceneManager.GetClass() != null)
        {
            if (BattleSceneManager.GetClass().m_battleModeType == E_BATTLE_MODE_TYPE.SINSU_RAID
                || BattleSceneManager.GetClass().m_battleModeType == E_BATTLE_MODE_TYPE.FRIEND_RAID)
            {
                m_navMesh.enabled = false;
            }
            else
            {
                m_navMesh.enabled = true;
            }
        }
        else
        {
            m_navMesh.enabled = true;
        }

        m_navMesh = null;

        if (BattleSceneManager.GetClass() != null
            && BattleSceneManager.GetClass().m_battleModeType == E_BATTLE_MODE_TYPE.PVP)
        {
            m_navMesh = this.GetComponent<UnityEngine.NavMeshAgent>();
            m_navMesh.enabled = true;
            m_navMesh = null;
        }

        if (SkillViewSceneManager.GetClass() != null)
        {
            m_navMesh = this.GetComponent<UnityEngine.NavMeshAgent>();
        }

        // Outside PVP the gauge is hidden. In PVP the challenge UI bar chosen above stays visible
        // before SetHpGauage runs.
        if (BattleSceneManager.GetClass() != null
            && BattleSceneManager.GetClass().m_battleModeType != E_BATTLE_MODE_TYPE.PVP
            && m_hpGauageCtrl != null)
        {
            m_hpGauageCtrl.gameObject.SetActive(false);
        }

        SetHpGauage();

        if (m_capsuleCollider == null)
            m_capsuleCollider = this.GetComponent<CapsuleCollider>();
        m_skinnedMeshs = GetComponentsInChildren<SkinnedMeshRenderer>();
        m_meshs = GetComponentsInChildren<MeshRenderer>();

        // The object's own layer is not kept: the base layer is ENEMY.
        m_nBaseLayer = (int)E_GAME_LAYER.ENEMY;

        m_line = this.gameObject.GetComponent<LineRenderer>();
        if (m_line != null)
        {
            m_line.SetVertexCount(5);
        }
        if (m_aniMotionCtrl.m_animation != null)
        {
            m_aniMotionCtrl.m_animation.gameObject.transform.localPosition = Vector3.zero;
        }

        // Same root choice: the bone links first, then the first "Bip001" transform, and the
        // component is disabled afterwards.
        m_dynamicBone = GetComponent<DynamicBone>();
        if (m_dynamicBone != null)
        {
            if (m_boneLinks != null)
            {
                m_dynamicBone.m_Root = m_boneLinks.m_BipRoot;
            }
            else
            {
                var transforms = GetComponentsInChildren<Transform>();
                foreach (var transform in transforms)
                {
                    if (transform.gameObject.name == "Bip001")
                    {
                        m_dynamicBone.m_Root = transform;
                        break;
                    }
                }
            }
            m_dynamicBone.enabled = false;
        }
        m_charHoldSkillTarget = null;
        m_bGodMod = false;
        Transform[] _transforms = GetComponentsInChildren<Transform>();
        foreach (var transform in _transforms)
        {
            if (transform.gameObject.name == "Bip001")
            {
                m_transformForRoot = transform.gameObject.transform;
                break;
            }
        }
        // Snapshot of the controller's radius, height and center at this point.
        m_fCharBaseRadius = m_characterConteroller.radius;
        m_fCharBaseHight = m_characterConteroller.height;
        m_charBaseCenter = m_characterConteroller.center;

        SetShaderValueColor("_HitColor", new Color(153f / 255.0f, 153f / 255.0f, 153f / 255.0f));
        SetShaderValueColor("_SuperArmorColor", new Color(0.3019f, 0.2039f, 0f));

        SettingBattleMark();

        // Fresh two-slot anchor array. A missing PartyPos child leaves its slot null.
        m_objPartyPos = new GameObject[2];

        if (this.transform.FindChild("PartyPos_0") != null)
        {
            m_objPartyPos[0] = this.transform.FindChild("PartyPos_0").gameObject;
        }
        if (this.transform.FindChild("PartyPos_1") != null)
        {
            m_objPartyPos[1] = this.transform.FindChild("PartyPos_1").gameObject;
        }


        // The same LOD handling applies: disabled outside OPEN_FIELD within a battle scene.
        if (BattleSceneManager.GetClass() != null &&
            BattleSceneManager.GetClass().m_battleModeType != E_BATTLE_MODE_TYPE.OPEN_FIELD)
        {
            LODGroup _lodGroup = GetComponentInChildren<LODGroup>();
            if (_lodGroup != null)
            {
                _lodGroup.enabled = false;
                m_aniMotionCtrl.gameObject.SetActive(true);
            }
        }

        SetActiveMesh(false);

        // Stores every collected info, including those left out of the dictionary, before the
        // infos are switched off.
        SetListMotionStateInfos(_motionStateInfos);

        SetActiveAllMotionStateInfo(false);
    }
}
