/*
 * Gives the player a scene-dependent system buff and sets up a character's components, UI links
 * and animation data. GetSystemBuffActvieValue maps the requested scene type to a content type and
 * asks NineEventManager for a percentage, which it returns as a fraction. InitDataForMine caches
 * components, picks the HP gauge and HP text slot for the current battle mode, and keys every
 * MotionStateInfo in the hierarchy by its motion state. It loads animation clips and effects only
 * for the motions the current scene needs. It ends with the mesh hidden and all motion state infos
 * set inactive.
 */
using UnityEngine;
using System.Collections.Generic;
using the_nine_define;

/// <summary>
/// キャラクター基底クラス
/// </summary>
public partial class Character : MonoBehaviour
{
  // The fields this part uses are declared once, in Character.cs.

  public float GetSystemBuffActvieValue(E_SYSTEM_BUFF_TYPE buffType)
  {
    // Characters that are not players, and scene types that no case lists (lobby, for example),
    // keep this 0, so the method returns 0.
    float fRet = 0;

    if( m_charType == E_CHAR_TYPE.PLAYER )
    {
      switch( MainGameManager.GetClass().m_reqSceneType )
      {
        case E_SCENE_TYPE.BATTLE_NORMAL:
          // Normal battles read the STORY content buff, and so do both event defense cases below,
          // which have no content type of their own here.
          fRet = NineEventManager.Instance.GetSystemBuffValue( buffType, E_CONTENT_TYPE.STORY );
        break;

        case E_SCENE_TYPE.BATTLE_SINSU_BATTLE:
          fRet = NineEventManager.Instance.GetSystemBuffValue( buffType, E_CONTENT_TYPE.RAID );
        break;

        case E_SCENE_TYPE.FRIEND_RAID:
          fRet = NineEventManager.Instance.GetSystemBuffValue( buffType, E_CONTENT_TYPE.FRIEND_RAID );
        break;

        case E_SCENE_TYPE.STONESMASH:
          fRet = NineEventManager.Instance.GetSystemBuffValue( buffType, E_CONTENT_TYPE.STONE_SMASH );
        break;

        case E_SCENE_TYPE.OPEN_FIELD:
          fRet = NineEventManager.Instance.GetSystemBuffValue( buffType, E_CONTENT_TYPE.OPEN_FIELD );
        break;

        case E_SCENE_TYPE.DEFENSE_STAGE:
          fRet = NineEventManager.Instance.GetSystemBuffValue( buffType, E_CONTENT_TYPE.DEFENSE );
        break;

        case E_SCENE_TYPE.INFINITI_TOWER:
          fRet = NineEventManager.Instance.GetSystemBuffValue( buffType, E_CONTENT_TYPE.INFINITI );
        break;

		case E_SCENE_TYPE.EVENT_BATTLE_DEFENSE:
		  fRet = NineEventManager.Instance.GetSystemBuffValue(buffType, E_CONTENT_TYPE.STORY);
		break;

		case E_SCENE_TYPE.EVENT_BATTLE_MOVING_DEFENSE:
		  fRet = NineEventManager.Instance.GetSystemBuffValue(buffType, E_CONTENT_TYPE.STORY);
		break;
    	}
    }

    // The stored value is treated as a percentage, so a buff of 20 is returned as 0.2.
    return fRet * 0.01f;
  }

	// 自身に保持するデータ初期化
	void InitDataForMine()
	{
    // 全てのモーションパラメータ初期化
    SetActiveAllMotionStateInfo( true );
    // Cleared so that running initialisation again does not keep stiffen entries from the previous
    // run.
    m_listStiffenTime.Clear();

    // ライトを取得
    if( m_lightForMotion == null )
    {
      // Looked up only once; a light already cached is kept.
      m_lightForMotion = GetComponentInChildren<Light>();
    }

    // ライトを無効化
    if( m_lightForMotion != null )
    {
      m_lightForMotion.gameObject.SetActive( false );
    }

    // Ai制御クラス
    m_aiController = GetComponent<AiController>();
    if( m_aiController != null )
    {
      // The AI controller is found but left disabled, so initialisation never starts AI control by
      // itself.
      m_aiController.enabled = false;
    }

		m_atkRangeMarkCtrl = GetComponentInChildren<AtkRangeMarkCtrl>();

		m_listCharSubEvent.Clear();

		m_objTarget = null;

		m_aniMotionCtrl = gameObject.GetComponent<CAniMotionCtrl>();

		m_transform = gameObject.transform;

		// DICの初期化
		m_dicMotionStateInfo = new Dictionary<E_CHAR_MOTION_STATE, MotionStateInfo>();

		// アニメーションコントローラ
    m_aniMotionCtrl = gameObject.GetComponentInChildren<CAniMotionCtrl>();
    // The Animation found in the children is the target of every LoadAniClip call below. This line
    // throws if the hierarchy has no CAniMotionCtrl.
    m_aniMotionCtrl.m_animation = gameObject.GetComponentInChildren<Animation>();

    // キャラクターコントローラ
    m_characterConteroller = gameObject.GetComponent<CharacterController>();

		// ステータスデータ
		m_charStatus = gameObject.GetComponent<CharStatus>();

    // HPゲージ
    if( m_hpGauageCtrl == null )
    {
    // バウトルシーンでの情報
      if( BattleSceneManager.GetClass() != null &&
          BattleSceneUIManager.GetClass() != null )
      {
				// 通常戦闘の時
        switch( BattleSceneManager.GetClass().m_battleModeType )
        {
					case E_BATTLE_MODE_TYPE.NORMAL:
          // The list UI slot is picked by m_nCharListIndex, which must be a valid index into
          // m_listBattleCharInfoUi.
          m_hpGauageCtrl = BattleSceneUIManager.GetClass().m_listBattleCharInfoUi[m_nCharListIndex].m_gaugeCtrl;
					break;

					// PVPバトルシーンモード
					case E_BATTLE_MODE_TYPE.PVP:
          // PVP uses its own HP bar rather than a slot in the character list UI.
          m_hpGauageCtrl = BattleSceneUIManager.GetClass().m_challengePvpBattleUIController.m_challengePvpBattleUI.bar_myHp.GetComponent<GauageCtrl>();
					break;

					// 神獣レイド
					case E_BATTLE_MODE_TYPE.SINSU_RAID:
          m_hpGauageCtrl = BattleSceneUIManager.GetClass().m_listBattleCharInfoUi[m_nCharListIndex].m_gaugeCtrl;
					break;

					// フレンドレイド
					case E_BATTLE_MODE_TYPE.FRIEND_RAID:
          m_hpGauageCtrl = BattleSceneUIManager.GetClass().m_listBattleCharInfoUi[m_nCharListIndex].m_gaugeCtrl;
					break;

					// オープンフィールド
					case E_BATTLE_MODE_TYPE.OPEN_FIELD:
          m_hpGauageCtrl = BattleSceneUIManager.GetClass().m_listBattleCharInfoUi[m_nCharListIndex].m_gaugeCtrl;
					break;

					// ディフェンスステージ
					case E_BATTLE_MODE_TYPE.DEFENSE_STAGE:
					m_hpGauageCtrl = BattleSceneUIManager.GetClass().m_listBattleCharInfoUi[m_nCharListIndex].m_gaugeCtrl;
					break;

				// イベントディフェンス
				case E_BATTLE_MODE_TYPE.EVENT_BATTLE_DEFENSE:
          m_hpGauageCtrl = BattleSceneUIManager.GetClass().m_listBattleCharInfoUi[m_nCharListIndex].m_gaugeCtrl;
				break;

				//イベントムービングディフェンス
				case E_BATTLE_MODE_TYPE.EVENT_BATTLE_MOVING_DEFENSE:
				m_hpGauageCtrl = BattleSceneUIManager.GetClass().m_listBattleCharInfoUi[m_nCharListIndex].m_gaugeCtrl;
        break;

					// リアルタイムPvp
					case E_BATTLE_MODE_TYPE.REAL_TIME_PVP:
		  m_hpGauageCtrl = BattleSceneUIManager.GetClass().m_realTimePvpBattleUIController.m_battleUI.bar_myHp.GetComponent<GauageCtrl>();
					break;

					// 無限ダンジョン
					case E_BATTLE_MODE_TYPE.INFINITI_TOWER:
		  m_hpGauageCtrl = BattleSceneUIManager.GetClass().m_listBattleCharInfoUi[m_nCharListIndex].m_gaugeCtrl;
					break;
					// A battle mode with no case here leaves m_hpGauageCtrl null.
					case E_BATTLE_MODE_TYPE.WORLD_RAID:
		  m_hpGauageCtrl = BattleSceneUIManager.GetClass().m_listBattleCharInfoUi[m_nCharListIndex].m_gaugeCtrl;
					break;

				}
      }

      // スキルビューシーンでの情報
      if( SkillViewSceneManager.GetClass() != null )
      {
        // This check runs after the battle block, so in the skill view the gauge comes from the
        // character's own children and is then hidden.
        m_hpGauageCtrl = gameObject.GetComponentInChildren<GauageCtrl>();
        if( m_hpGauageCtrl != null )
        {
          m_hpGauageCtrl.gameObject.SetActive( false );
        }
      }
    }

		// 職業ごとのリソースパス情報を取得
		CharResPathInfos resPathInfo = CharResPathInfoManager.GetClass().m_charResPathInfos[(int)m_charStatus.m_charJobType];

		// mono動作クラスの取得
		MotionStateInfo[] motionStateInfo = gameObject.GetComponentsInChildren<MotionStateInfo>();

		// リストに入れておく
		SetListMotionStateInfos( motionStateInfo );

		// DIC型に放り込んでおく
		for( int nIndex = 0; nIndex < motionStateInfo.Length; ++ nIndex )
		{
      // GetComponentsInChildren without includeInactive skips components on inactive objects, so
      // only infos on active objects reach this loop.
      MotionStateInfo info = motionStateInfo[nIndex];

			// アニメーション
			if( info.m_charMotionState != E_CHAR_MOTION_STATE.UNUSE &&
				info.m_charMotionState != E_CHAR_MOTION_STATE.UES_SKILL &&
        info.m_charMotionState != E_CHAR_MOTION_STATE.OTHER )
			{
				// UNUSE, UES_SKILL and OTHER are never keyed. If two infos share a state, the
				// later one replaces the earlier.
				m_dicMotionStateInfo[info.m_charMotionState] = info;
			}

			// コンポーネントの初期化
			info.m_aniMotionCtrl = m_aniMotionCtrl;

			// 各motionに渡して初期化させる
			info.InitData();

			// Test mode marks every motion as a used skill. It also forces the scene type to
			// BATTLE_NORMAL, which changes the branch below and the content type chosen by
			// GetSystemBuffActvieValue.
			if( MainGameManager.GetClass().m_bTestMode == true )
			{
				info.m_bUsingSkill = true;
				MainGameManager.GetClass().m_reqSceneType = E_SCENE_TYPE.BATTLE_NORMAL;
			}

			// The counter is reset before each loop because each loop continues from the current
			// value of nLoopNum.
			int nLoopNum = 0;

      //  アニメーションクリップをここで読み込ませようかと
      if( MainGameManager.GetClass().m_reqSceneType == E_SCENE_TYPE.LOBBY ||
          MainGameManager.GetClass().m_reqSceneType == E_SCENE_TYPE.SELECT_CHAR ||
          MainGameManager.GetClass().m_reqSceneType == E_SCENE_TYPE.LOBBY_REBIRTH ||
          MainGameManager.GetClass().m_reqSceneType == E_SCENE_TYPE.LOBBY_TRAINING )
      {
        // ロビー系だけ別で管理
        if( info.m_charMotionState == E_CHAR_MOTION_STATE.IDEL ||
            info.m_charMotionState == E_CHAR_MOTION_STATE.RUN ||
            info.m_charMotionState == E_CHAR_MOTION_STATE.LOBBY_IDEL_1 ||
            info.m_charMotionState == E_CHAR_MOTION_STATE.LOBBY_IDEL_2 ||
            info.m_charMotionState == E_CHAR_MOTION_STATE.LOBBY_IDEL_3 ||
            info.m_charMotionState == E_CHAR_MOTION_STATE.LOBBY_IDEL_4 ||
            info.m_charMotionState == E_CHAR_MOTION_STATE.LOBBY_IDEL_5 ||
            info.m_charMotionState == E_CHAR_MOTION_STATE.LOBBY_TOWN_WARP ||
            info.m_charMotionState == E_CHAR_MOTION_STATE.OTHER )
        {
		// In lobby scenes only idle, run, lobby idle, town warp and OTHER motions load anything,
		// and they load from all four data arrays. Attack and skill motions load no clips there.
		nLoopNum = 0;
		for( ; nLoopNum < info.m_motionDatas.Length; ++ nLoopNum )
		{
		  resPathInfo.LoadAniClip( info.m_aniMotionCtrl.m_animation, info.m_motionDatas[nLoopNum].m_aniName );
		}

		nLoopNum = 0;
		for( ; nLoopNum < info.m_motionDatasForLobby.Length; ++ nLoopNum )
		{
		  resPathInfo.LoadAniClip( info.m_aniMotionCtrl.m_animation, info.m_motionDatasForLobby[nLoopNum].m_aniName );
		}

		nLoopNum = 0;
		for( ; nLoopNum < info.m_motionDatasForLobbyRandom.Length; ++ nLoopNum )
		{
		  resPathInfo.LoadAniClip( info.m_aniMotionCtrl.m_animation, info.m_motionDatasForLobbyRandom[nLoopNum].m_aniName );
		}

		nLoopNum = 0;
		for( ; nLoopNum < info.m_motionDatasForRandom.Length; ++ nLoopNum )
		{
		  resPathInfo.LoadAniClip( info.m_aniMotionCtrl.m_animation, info.m_motionDatasForRandom[nLoopNum].m_aniName );
		}

		    // Effects are preloaded for the same info once its clips are in.
		    PerLoadFx( info );
        }
      }
      else
      {
        // ロビー系以外
        if( info.m_charMotionState != E_CHAR_MOTION_STATE.LOBBY_IDEL_1 &&
            info.m_charMotionState != E_CHAR_MOTION_STATE.LOBBY_IDEL_2 &&
            info.m_charMotionState != E_CHAR_MOTION_STATE.LOBBY_IDEL_3 &&
            info.m_charMotionState != E_CHAR_MOTION_STATE.LOBBY_IDEL_4 &&
            info.m_charMotionState != E_CHAR_MOTION_STATE.LOBBY_IDEL_5 &&
            info.m_charMotionState != E_CHAR_MOTION_STATE.LOBBY_TOWN_WARP &&
            info.m_charMotionState != E_CHAR_MOTION_STATE.OTHER )
        {
	  // Outside the lobby, the lobby-only states and OTHER load nothing. Skill motions depend on
	  // the scene type.
	  if( info.m_charMotionState == E_CHAR_MOTION_STATE.UES_SKILL )
	  {
	    switch( MainGameManager.GetClass().m_reqSceneType )
	    {
	      // Stone smash and the skill view load skill clips whether or not m_bUsingSkill is set.
	      case E_SCENE_TYPE.STONESMASH:
		nLoopNum = 0;
		for( ; nLoopNum < info.m_motionDatas.Length; ++ nLoopNum )
		{
		  resPathInfo.LoadAniClip( info.m_aniMotionCtrl.m_animation, info.m_motionDatas[nLoopNum].m_aniName );
		}

		PerLoadFx( info );
	      break;

	      case E_SCENE_TYPE.SKILL_VIEW:
		nLoopNum = 0;
		for( ; nLoopNum < info.m_motionDatas.Length; ++ nLoopNum )
		{
		  resPathInfo.LoadAniClip( info.m_aniMotionCtrl.m_animation, info.m_motionDatas[nLoopNum].m_aniName );
		}

		PerLoadFx( info );
	      break;

        default:
		// In every other scene, a skill motion whose m_bUsingSkill is false loads no clips and no
		// effects.
		if( info.m_bUsingSkill == true )
                  {
		nLoopNum = 0;
		for( ; nLoopNum < info.m_motionDatas.Length; ++ nLoopNum )
		{
		  resPathInfo.LoadAniClip( info.m_aniMotionCtrl.m_animation, info.m_motionDatas[nLoopNum].m_aniName );
		}

		PerLoadFx( info );
                  }
	      break;
	    }
	  }
	  else
	  {
	    // Non-skill battle motions load only m_motionDatas, never the lobby or random arrays.
	    nLoopNum = 0;
	    for( ; nLoopNum < info.m_motionDatas.Length; ++ nLoopNum )
	    {
	      resPathInfo.LoadAniClip( info.m_aniMotionCtrl.m_animation, info.m_motionDatas[nLoopNum].m_aniName );
	    }

	    PerLoadFx( info );
	  }
	}
      }
    }    // 回避は速度を変更
    // Dodge speed is derived from the character's move speed: a move speed of 4 gives a dodge
    // speed of 10. Only the MotionData returned by GetNowMotionData is changed.
    if( m_dicMotionStateInfo.ContainsKey( E_CHAR_MOTION_STATE.DODGE ) == true )
    {
      MotionStateInfo info = m_dicMotionStateInfo[E_CHAR_MOTION_STATE.DODGE];
      MotionData data = info.GetNowMotionData();
      data.m_moveData.m_fSpeed = m_charStatus.m_fCha_MoveSpeed * 2.5f;
    }

    // ナビメッシュ
    m_navMesh = GetComponent<NavMeshAgent>();
    // In PVP the agent is enabled, and then the field is cleared, so this character keeps no agent
    // reference. The enable call throws if no NavMeshAgent is attached.
    if( BattleSceneManager.GetClass() != null &&
		BattleSceneManager.GetClass().m_battleModeType == E_BATTLE_MODE_TYPE.PVP )
    {
      m_navMesh = GetComponent<NavMeshAgent>();
      m_navMesh.enabled = true;

			// PvPの場合は使わない
			m_navMesh = null;
    }

		// The skill view fetches the agent again after the PVP step.
		if( SkillViewSceneManager.GetClass() != null )
		{
      m_navMesh = GetComponent<NavMeshAgent>();
		}

		// HPゲージを設定
		SetHpGauage();

		// カプセルコライダー
		if( m_capsuleCollider == null )
		{
			// Looked up only when none is cached yet.
			m_capsuleCollider = GetComponent<CapsuleCollider>();
		}

		// スキンメッシュ
		m_skinnedMeshs = GetComponentsInChildren<SkinnedMeshRenderer>();
		m_meshs = GetComponentsInChildren<MeshRenderer>();

		// レイヤー設定
		m_nBaseLayer = gameObject.layer;

		// 線を設定
		m_line = gameObject.GetComponent<LineRenderer>();
		// With five vertices the line can hold up to five points.
		if( m_line != null )
		{
			// ５個までポイントを置ける感じに
			m_line.SetVertexCount( 5 );
		}

		// UI側の情報を変更
    if( BattleSceneUIManager.GetClass() != null )
		{
			// Builds the HP text as the current HP and the maximum HP, each passed through
			// SetCountComma and joined by a slash.
			string szHpAll = string.Format( "{0}{1}{2}",
										    UtilityEx.SetCountComma( m_charStatus.m_lNowHp ),
										    "/",
										    UtilityEx.SetCountComma( m_charStatus.m_lMaxHp ) );

			// バトルモードによって書き換える
			switch( BattleSceneManager.GetClass().m_battleModeType )
			{
				// This block calls BattleSceneManager.GetClass() without a null check, so a
				// BattleSceneManager must exist whenever a BattleSceneUIManager does. Most modes
				// write the text to slot 0.
				case E_BATTLE_MODE_TYPE.NORMAL:
            BattleSceneUIManager.GetClass().SetCharHpInfo(0, szHpAll);
				break;

				// 神獣レイド
				case E_BATTLE_MODE_TYPE.SINSU_RAID:
				BattleSceneUIManager.GetClass().SetCharHpInfo(0, szHpAll);
				break;

				// リアルタイムPvp
				case E_BATTLE_MODE_TYPE.REAL_TIME_PVP:
				BattleSceneUIManager.GetClass().SetCharHpInfo(0, szHpAll);
				break;

				// フレンドレイド
				case E_BATTLE_MODE_TYPE.FRIEND_RAID:
				// Friend raid writes to this character's own slot, so each party member updates
				// its own HP text.
				BattleSceneUIManager.GetClass().SetCharHpInfo(m_nCharListIndex, szHpAll);
				break;

				// オープンフィールド
				case E_BATTLE_MODE_TYPE.OPEN_FIELD:
				BattleSceneUIManager.GetClass().SetCharHpInfo(0, szHpAll);
				break;

				// ディフェンスステージ
				case E_BATTLE_MODE_TYPE.DEFENSE_STAGE:
				BattleSceneUIManager.GetClass().SetCharHpInfo(0, szHpAll);
				break;

				// イベントディフェンス
				case E_BATTLE_MODE_TYPE.EVENT_BATTLE_DEFENSE:
				BattleSceneUIManager.GetClass().SetCharHpInfo(0, szHpAll);
				break;

				// イベントムービングディフェンス
				case E_BATTLE_MODE_TYPE.EVENT_BATTLE_MOVING_DEFENSE:
				BattleSceneUIManager.GetClass().SetCharHpInfo(0, szHpAll);
				break;

				// 無限ダンジョン
				case E_BATTLE_MODE_TYPE.INFINITI_TOWER:
				BattleSceneUIManager.GetClass().SetCharHpInfo(0, szHpAll);
				break;

				case E_BATTLE_MODE_TYPE.WORLD_RAID:
				BattleSceneUIManager.GetClass().SetCharHpInfo(0, szHpAll);
				break;

			}

	    // The battle UI joypad is handed to the status so that the character can take pad input.
	    m_charStatus.m_joyPadTarget = BattleSceneUIManager.GetClass().m_joyPad;
    }

		// anmCtrlに登録されているanimationの位置を0に戻す
    if( m_aniMotionCtrl.m_animation != null )
		{
      // Moves the animated model back onto the character's origin.
      m_aniMotionCtrl.m_animation.gameObject.transform.localPosition = Vector3.zero;
		}

		// ダイナミックボーン取得
		m_dynamicBone = GetComponent<DynamicBone>();
		if( m_dynamicBone != null )
		{
      // The bone links give the root directly. Without them, the root is the first transform named
      // Bip001 found in hierarchy order, and it stays unset if none exists.
      if( m_boneLinks != null )
      {
	m_dynamicBone.m_Root = m_boneLinks.m_BipRoot;
      }
      else
      {
        // ダイナミックボーンの処理で必要な情報をセットする
	Transform[] childTransforms = GetComponentsInChildren<Transform>();
	foreach( Transform trans in childTransforms )
	{
	  // BIP
	  if( trans.gameObject.name == "Bip001" )
	  {
	    // ルートを設定
	    m_dynamicBone.m_Root = trans;
	    break;
	  }
	}
      }

      // The dynamic bone is set up but left disabled.
      m_dynamicBone.enabled = false;
		}

    m_charHoldSkillTarget = null;
    m_bGodMod = false;

    // This search runs whether or not a DynamicBone exists. If no Bip001 is found,
    // m_transformForRoot keeps its previous value.
    Transform[] bipChildTransforms = GetComponentsInChildren<Transform>();
    foreach( Transform trans in bipChildTransforms )
    {
      // BIP
      if( trans.gameObject.name == "Bip001" )
      {
	// BIPを設定
	m_transformForRoot = trans.gameObject.transform;
	break;
      }
    }

    // The CharacterController's radius, height and center are saved as base values. This throws if
    // no CharacterController is attached.
    m_fCharBaseRadius = m_characterConteroller.radius;
    m_fCharBaseHight = m_characterConteroller.height;

    m_charBaseCenter = m_characterConteroller.center;

    // Sets the shader colours used for hit flashes and super armor.
    SetShaderValueColor( "_HitColor", new Color( 0.6f, 0.6f, 0.6f ) );
    SetShaderValueColor( "_SuperArmorColor", new Color( 0.3019f, 0.2039f, 0.0000f ) );

    SettingBattleMark();

		// 味方用の情報を作ろう
		m_objPartyPos = new GameObject[2];

		// Two party position slots; a child that is missing leaves its slot null.
		if( transform.FindChild( "PartyPos_0" ) != null )
		{
      m_objPartyPos[0] = m_transform.FindChild( "PartyPos_0" ).gameObject;
		}

		if( transform.FindChild( "PartyPos_1" ) != null )
		{
      m_objPartyPos[1] = m_transform.FindChild( "PartyPos_1" ).gameObject;
		}

		// バトルシーンだけ別処理
    if (BattleSceneManager.GetClass() != null)
    {
      // In real-time PVP, every animation change is also passed to SendAniMotionData.
      if (BattleSceneManager.GetClass().m_battleModeType == E_BATTLE_MODE_TYPE.REAL_TIME_PVP)
      {
        // リアルタイムPvp
		m_aniMotionCtrl.m_funcChangeAni = SendAniMotionData;
      }
      else if ( BattleSceneManager.GetClass().m_battleModeType == E_BATTLE_MODE_TYPE.NORMAL )
      {
	// Normal battles attach a start camera controller, loaded from Resources, as a child of the
	// character with no offset and no rotation.
	GameObject obj = Instantiate( Resources.Load( "StartCamDirection/StartCamCtrlForStage" ), m_transform ) as GameObject;
	obj.transform.localPosition = Vector3.zero;
	obj.transform.localRotation = Quaternion.identity;
        m_startCamCtrl = obj.GetComponent<StartCamCtrl>();
      }
    }

    // デフォルトに表示しない
    SetActiveMesh( false );
    // ここでもいちおう設定
    SetListMotionStateInfos( motionStateInfo );
    // ここでInActiveに
    SetActiveAllMotionStateInfo( false );
  }
}
