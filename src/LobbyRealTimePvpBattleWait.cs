/*
 * Runs the real-time PvP matchmaking wait screen, from showing the player's own character through
 * matching, the intro animation and the countdown that hands control to the battle scene. Init
 * caches child widgets by path and must run before Show or MatchingSuccess, which write into them.
 * Show resets the match flag and fills in the player's stats, and MatchingSuccess fills in the
 * opponent and starts the intro sequence. CountDownForBattle then drives the countdown sprite
 * until the lobby state changes. OnEnable and OnDisable pair atlas loading and key-listener
 * registration with the object's active state.
 */
using UnityEngine;
using the_nine_messages_game;
using WellFired;

public class LobbyRealTimePvpBattleWait : MonoBehaviour {

	public USSequencer seq_battleStart;

	public GameObject m_charViewParents;
	public CharAniViewerForSingle m_charAniViewerMine;
	public CharAniViewerForSingle m_charAniViewerEnemy;
    
    /// <summary>
    /// Set only by MatchingSuccess and cleared by Show; while true, Hide ignores cancel requests.
    /// </summary>
    bool isMatchSuccess;

    CButton btnCancel;
    GameObject obj_matching;
	UISprite spr_countDown;

	UILabel lbl_my_name;
	UILabel lbl_my_add_win;
	UILabel lbl_my_atk;
    
	UILabel lbl_enemy_name;
	UILabel lbl_enemy_add_win;
	UILabel lbl_enemy_atk;
    
	public void Init () {
        
		lbl_my_name = transform.FindChild("StatusInfo/my_status_info/lbl_name").GetComponent<UILabel>();
		lbl_my_add_win = transform.FindChild("StatusInfo/victories_my_info/lbl_victories").GetComponent<UILabel>();
		lbl_my_atk = transform.FindChild("StatusInfo/my_status_info/lbl_value_0").GetComponent<UILabel>();
        
		lbl_enemy_name = transform.FindChild("EnemyStatusInfo/pUser_status_info/lbl_name").GetComponent<UILabel>();
		lbl_enemy_atk = transform.FindChild("EnemyStatusInfo/pUser_status_info/lbl_value_0").GetComponent<UILabel>();

        btnCancel = transform.FindChild("btnCancel").GetComponent<CButton>();
        // The cancel button calls Hide, which only sends a cancel request and leaves the screen
        // active.
        btnCancel.m_btnFun = Hide;

        obj_matching = transform.FindChild("lbl_matching").gameObject;

		spr_countDown = transform.FindChild("direction/spr_countDown").GetComponent<UISprite>();
		
        // Detaching the sequencer from this hierarchy keeps it active when this object is
        // deactivated, because a child of an inactive parent is inactive in Unity.
        if (seq_battleStart != null)
            seq_battleStart.transform.SetParent(null);
    }

	public void Show () {
		isMatchSuccess = false;
        this.gameObject.SetActive(true);

		m_charViewParents.SetActive(true);
        LobbySubTopBarController.GetClass().gameObject.SetActive(false);

		NetUserInfo playerInfo = MainGameManager.GetClass().NetUserInfoMine;
		m_charAniViewerMine.LoadData(playerInfo);
        var value = LobbyRealTimePvpController.GetClass().GetMyAddWinCount();
        
		// A win count of 0 hides the whole win-count group; any other value, such as 3, is
		// formatted into static text 30000822 and shown.
		if( value != 0 ){
			lbl_my_add_win.transform.parent.gameObject.SetActive(true);
			lbl_my_add_win.text = string.Format( GameDataManager.GetClass().GetStaticText(30000822) , value );
		}else{
			lbl_my_add_win.transform.parent.gameObject.SetActive(false);
		}

		PbufCharacter character = MainGameManager.GetClass().GetSelectedCharacter();
		uint atk = character.GetAtk(playerInfo, true);
		uint def = (uint)character.GetDef(playerInfo, true);
		long maxHp = character.GetMaxHp(playerInfo);
		uint commatPower = character.GetCombatPower(playerInfo);
		lbl_my_name.text = string.Format("LV {0}  {1}", character.level, character.name);
		// Static text 30000818 takes seven arguments in order: combat power, then a label and a
		// comma-grouped value for attack, defence and max HP.
		lbl_my_atk.text = string.Format( GameDataManager.GetClass().GetStaticText( 30000818 ) , 
			UtilityEx.SetCountComma(commatPower) , GameDataManager.GetClass().GetText(10045) ,
			UtilityEx.SetCountComma(atk) , GameDataManager.GetClass().GetText(10047) , 
			UtilityEx.SetCountComma(def) , GameDataManager.GetClass().GetText(10049) , 
			UtilityEx.SetCountComma(maxHp) );

        obj_matching.SetActive(true);
        btnCancel.gameObject.SetActive(true);
    }

    private void OnEnable()
    {
		UIAtlasManager.Instance.LoadUIAtlasMat(
			E_ATLAS_TYPE.ChallengePvpEffectAtlas, false);
		UIAtlasManager.Instance.LoadUIAtlasMat(
			E_ATLAS_TYPE.ChallengePvpControllerAtlas, false);
		UIAtlasManager.Instance.LoadUIAtlasMat(
			E_ATLAS_TYPE.InvenAtlas, false);
		UIAtlasManager.Instance.LoadUIAtlasMat(
			E_ATLAS_TYPE.Light_Line_under, false);

		// Registered while enabled and removed again in OnDisable, so the key listener only tracks
		// the popup while it is visible.
		KeyListener.GetClass().AddPopupObj(this.gameObject);
    }

    private void OnDisable()
    {
		// Checked for null so that disabling still works when the atlas manager no longer exists.
		if (UIAtlasManager.Instance != null) {
			UIAtlasManager.Instance.UnLoadUIAtlasMat(
				E_ATLAS_TYPE.ChallengePvpControllerAtlas);
			UIAtlasManager.Instance.UnLoadUIAtlasMat(
				E_ATLAS_TYPE.InvenAtlas);
			UIAtlasManager.Instance.UnLoadUIAtlasMat(
				E_ATLAS_TYPE.Light_Line_under);
			UIAtlasManager.Instance.UnLoadUIAtlasMat(
				E_ATLAS_TYPE.ChallengePvpEffectAtlas);
		}

		KeyListener.GetClass().RemovePopup(this.gameObject);
    }

	/// <summary>
	/// Unlike Hide, this actually closes the screen, restores the top bar and destroys both
	/// character viewers.
	/// </summary>
	public void Hided(){
        this.gameObject.SetActive(false);
        
		m_charViewParents.SetActive(false);
        LobbySubTopBarController.GetClass().gameObject.SetActive(true);
        
		m_charAniViewerMine.DestroyObj();
		m_charAniViewerEnemy.DestroyObj();
    }
    
    public void MatchingSuccess()
    {
		// Nothing happens unless exactly two battle users are listed; in that case isMatchSuccess
		// also stays false, so cancelling still works.
		if( RealTimeBattleManager.GetClass().m_listBattleUserInfos.Count == 2 )
        {
			isMatchSuccess = true;

            obj_matching.SetActive(false);
            btnCancel.gameObject.SetActive(false);

            RealTimeUserInfo enemyInfo = RealTimeBattleManager.GetClass().m_battleUserInfoEnemy;
			m_charAniViewerEnemy.LoadData(enemyInfo.m_userInfo);

			PbufCharacter character = enemyInfo.m_userInfo.User.GetSelectedCharacter();
			uint atk = character.GetAtk(enemyInfo.m_userInfo, true);
			uint def = (uint)character.GetDef(enemyInfo.m_userInfo, true);
			uint commatPower = character.GetCombatPower(enemyInfo.m_userInfo);
			long maxHp = character.GetMaxHp(enemyInfo.m_userInfo);
			lbl_enemy_name.text = string.Format("LV {0}  {1}", character.level, character.name);
			lbl_enemy_atk.text = string.Format( GameDataManager.GetClass().GetStaticText( 30000818 ) , 
				UtilityEx.SetCountComma(commatPower) , GameDataManager.GetClass().GetText(10045) ,
				UtilityEx.SetCountComma(atk) , GameDataManager.GetClass().GetText(10047) , 
				UtilityEx.SetCountComma(def) , GameDataManager.GetClass().GetText(10049) , 
				UtilityEx.SetCountComma(maxHp) );

			// Only the yaw is replaced (100 for the player, 250 for the enemy); the x and z
			// rotations are kept.
			Vector3 temp_vec3 = m_charAniViewerMine.transform.eulerAngles;
			temp_vec3.y = 100;
			m_charAniViewerMine.transform.eulerAngles = temp_vec3;

			temp_vec3 = m_charAniViewerEnemy.transform.eulerAngles;
			temp_vec3.y = 250;
			m_charAniViewerEnemy.transform.eulerAngles = temp_vec3;

			m_charAniViewerMine.PlayCharacterAnimation( E_CHAR_MOTION_STATE.PVP_INTRO );
			m_charAniViewerEnemy.PlayCharacterAnimation( E_CHAR_MOTION_STATE.PVP_INTRO );

            BattleStartSequence();
        }
    }

	public void PopupCancel(){
        // Whatever bool the callback receives, it calls Hide, which does nothing once a match has
        // succeeded.
        YesNoPopup popup = SystemCommonPopupManager.Instance.GetPopup<YesNoPopup>(null);
        
		if( popup != null ){
			popup.Show
			((b) =>{
				Hide();
			}
			 , GameDataManager.GetClass().GetText(29004)
			 , GameDataManager.GetClass().GetText(29316),string.Empty);
		}
	}

	public void Hide()
    {
		// After a successful match the cancel request is no longer sent.
		if (isMatchSuccess) 
			return;

		Singleton<IFunNetworkManager>.Instance.SendSyncPvpMatchCancel();
    }

	public void BattleStartSequence(){
		// Stopping first makes Play restart the sequence from its beginning even if it is already
		// running.
		seq_battleStart.Stop();
		seq_battleStart.Play();
	}

	public void CountDownForBattle(int countdown)
	{
		if (countdown != 0) 
		{
            // A countdown of 3, for example, selects the sprite "count_3".
            spr_countDown.spriteName = "count_" + countdown;
        }
        else
        {
            // At zero, the lobby moves to the battle scene only if both users are still listed.
            if( RealTimeBattleManager.GetClass().m_listBattleUserInfos.Count == 2 )
            {
                PvpRealTimeLobbyController.GetClass().SetState(E_REAL_TIME_PVP_LOBBY_STATE.ENTER_BATTLE_SCENE);
            }
        }
    }

    void Update()
    {
        // Pressing the "1" key restarts the battle start sequence at any time.
        if (Input.GetKeyDown("1"))
        {
            BattleStartSequence();
        }
    }
}
