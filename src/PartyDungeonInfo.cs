/*
 * Shows the detail panel for one party raid dungeon and a 3D preview of its boss. Show picks the
 * panel variant for a dungeon type and fills the reward scroll view. The scroll view's
 * stage-selection callback, wired in Init, calls SetStageTid, which loads the stage name, the
 * boss's weak attribute and a pooled boss model placed under the controller's boss anchor. The
 * model stays in m_mobChar until the next stage choice, RestoreMob or Hide returns it to the pool.
 * StartBattle stores the chosen stage on MainGameManager and hands control to the party
 * composition screen through PartyRaidController.
 */
using UnityEngine;

public class PartyDungeonInfo : MonoBehaviour
{
    public GameObject[] spr_boss_bg;//0 : 보스 체력바 갯수 백그라운드 ..

    public GameObject[] obj_openday;
    public UILabel lbl_lv_name;//몬스터 이름 
    public UILabel lbl_dg_name;
    public UILabel lbl_ticket_count;
    public UILabel lbl_weak_attr;//약점 속성 
    public UISprite spr_weak_attr;
    public CButton btn_start;
    public CButton btn_close;
    public AiRaidRewardBojuScrollView _scrollView;  //보상 보주 스크롤 뷰
    public int stage_Tid;

    private GameObject m_objBossmob;
    private Character m_mobChar;
    private DTAiPartyRaidStageInfo stageInfo;
    public UITexture[] uiTextures;

    private void OnDisable()
    {
        // Unloads the three atlas materials that OnEnable loaded; the null check skips this when
        // the atlas manager instance no longer exists.
        if (UIAtlasManager.Instance != null)
        {
            UIAtlasManager.Instance.UnLoadUIAtlasMat(E_ATLAS_TYPE.Light_Line_under);
            UIAtlasManager.Instance.UnLoadUIAtlasMat(E_ATLAS_TYPE.RealTimePvpPopupAtlas);

            UIAtlasManager.Instance.UnLoadUIAtlasMat(E_ATLAS_TYPE.ItemLevelupEffectAtlas);
        }
    }
    //**-----------------------------------------이벤트 및 프로퍼티

    private void OnEnable()
    {
          UIAtlasManager.Instance.LoadUIAtlasMat(E_ATLAS_TYPE.Light_Line_under);
          UIAtlasManager.Instance.LoadUIAtlasMat(E_ATLAS_TYPE.RealTimePvpPopupAtlas);

          UIAtlasManager.Instance.LoadUIAtlasMat(E_ATLAS_TYPE.ItemLevelupEffectAtlas);
    }
    //**---------------------------------------초기화 담당 

    public void Init()
    {
        // Must run before stage picks matter: it routes the start button to StartBattle and makes
        // picks in the reward scroll view arrive at SetStageTid.
        btn_start.m_btnFun = StartBattle;
        _scrollView._stageIdCallback = SetStageTid;
    }

    public void Show(int boju_type)
    {

        // Step 1 makes the controller's back button return from this panel to the dungeon list.
        PartyRaidController.GetClass().n_step = 1;
        this.gameObject.SetActive(true);


        lbl_lv_name.gameObject.SetActive(true);		
        // boju_type is 1-based: only index boju_type - 1 of spr_boss_bg and obj_openday stays
        // active, so 2 shows index 1 and hides 0 and 2, and a value outside 1 to 3 hides all
        // three.
        for (int i = 1; i < 4; i++)
        {
            if(i==boju_type){
                spr_boss_bg[i - 1].SetActive(true);
                obj_openday[i - 1].SetActive(true);
            }else{
                spr_boss_bg[i - 1].SetActive(false);
                obj_openday[i - 1].SetActive(false);
            }
        }

        PartyRaidController.GetClass().BossMobActive(true);
        // Cached here because OnFuncCompleteCreateMob parents the boss model under this anchor.
        m_objBossmob = PartyRaidController.GetClass().m_objBossmob;

        _scrollView.ResetData(boju_type);

        Singleton<TutorialManager>.Instance.PlayTutorial(eMain_Tutorial_Steps.Party_Raid);
    }

    private DTMonsterInfo dtMobInfo;
    public void SetStageTid(int stageTid)
    {
        // Also re-entered from PartyRaidController.OnBackBtn with the stored stage_Tid to rebuild
        // the preview; an unknown id blanks the dungeon name and leaves the weak attribute and
        // current model untouched.
        stage_Tid = stageTid;
        stageInfo = GameDataManager.GetClass().GetDTAiPartyRaidStageInfo(stage_Tid);
        if (stageInfo != null)
        {
            lbl_dg_name.text = GameDataManager.GetClass().GetText(stageInfo.nTidName);

            dtMobInfo = GameDataManager.GetClass().GetRaidBossMonsterInfo(stageInfo.nAiPartyRaidBattleWaveTid);
            // Label text 29852 is followed by two spaces and the localized name of the boss's weak
            // attribute.
            lbl_weak_attr.text = string.Format("{0}  {1}", GameDataManager.GetClass().GetText(29852),
                                                           GameDataManager.GetClass().GetEnumText(dtMobInfo.m_weakAttribute));
            spr_weak_attr.spriteName = UtilityEx.GetAttrIconSpriteName(dtMobInfo.m_weakAttribute);
            // The icon is hidden when the boss has no weak attribute (NONE), though its sprite
            // name is still assigned.
            spr_weak_attr.gameObject.SetActive((dtMobInfo.m_weakAttribute == the_nine_define.E_ATTRIBUTE_TYPE.NONE) ? false : true);
            BossMonsterSetting(dtMobInfo);
        }
        else
            lbl_dg_name.text = string.Empty;
    }

    //레이드 보스 프리뷰 ui 데이터 ; 기존 mob에서 모델 뺏음
    private void BossMonsterSetting(DTMonsterInfo dtMobInfo)
    {

        // Any model from an earlier stage goes back to the pool before a new one is rented, so
        // switching stages leaves one preview under the anchor; the name label is set even when no
        // model is found.
        if (m_mobChar != null)
        {
            ResPoolManager.GetClass().RestoreRes(m_mobChar.gameObject); // 기존 mob 반환 
        }
        m_mobChar = null;

        if (dtMobInfo != null)
        {
            DTResourcesInfo dtResInfo = GameDataManager.GetClass().GetDTResourcesInfo(dtMobInfo.nMobResTid);
            if (dtResInfo != null)
            {
                
                GameObject objMob = null;
                ResPoolManager.GetClass().RentResOut(ref dtResInfo, out objMob);

                if (objMob != null)
                {
                    OnFuncCompleteCreateMob(objMob);
                }
            }
            lbl_lv_name.text = GameDataManager.GetClass().GetText(dtMobInfo.nTidForName);
        }
    }

    private void StartBattle()
    {
        // -1 marks that no stage has been selected.
        if (stage_Tid != -1)
        {
            MainGameManager.GetClass().m_nNowSelectAiPartyRaidStageTid = stage_Tid;
            // Order matters: Hide goes through the controller's back button, which at step 1
            // reopens the dungeon list and returns the boss model; the next two calls then close
            // that list and open party composition.
            Hide();
            PartyRaidController.GetClass().DungeonBaseUIClose();
            PartyRaidController.GetClass().PartyComposeUIShow();
        }
    }

    private void OnFuncCompleteCreateMob(GameObject mob)
    {
        // Relies on stageInfo from SetStageTid for rotation, position and scale; scale is uniform,
        // so nBossPreviewScale 1.5 gives (1.5, 1.5, 1.5).
        m_mobChar = mob.GetComponent<Character>();
        m_mobChar.transform.parent = m_objBossmob.transform;
        m_mobChar.transform.localEulerAngles = stageInfo.GetBossPreviewRotation();

        float scale = stageInfo.nBossPreviewScale;
        m_mobChar.transform.localScale = new Vector3(scale,scale,scale);

        m_mobChar.transform.localPosition = stageInfo.GetBossPreviewPosition();
        m_mobChar.gameObject.SetActive(true);

        m_mobChar.InitData();

        // AI, navigation and the health gauge are turned off so the model stands as a still
        // preview in its idle motion instead of acting as a live mob.
        AiController ai = mob.GetComponent<AiController>();
        if (ai != null)
        {
            ai.enabled = false;
        }

        NavMeshAgent nav = mob.GetComponent<NavMeshAgent>();
        if (nav != null)
        {
            nav.enabled = false;
        }

        GauageCtrl gauge = mob.GetComponentInChildren<GauageCtrl>();
        if (gauge != null)
        {
            gauge.gameObject.SetActive(false);
        }

        m_mobChar.SetMotionState(E_CHAR_MOTION_STATE.IDEL, true);
    }

    public void RestoreMob()
    {
        // Called by the controller whenever the boss anchor is hidden; m_mobChar is cleared either
        // way so the next BossMonsterSetting starts empty.
        if (m_mobChar != null)
        {
            ResPoolManager.GetClass().RestoreRes(m_mobChar.gameObject);
        }
        m_mobChar = null;
    }
    private void Hide()
    {
        PartyRaidController.GetClass().OnBackBtn();
        RestoreMob();
    }
}
