/*
 * Runs the party raid lobby screen as a three-step flow held in n_step: 0 is the dungeon list, 1
 * the detail panel of one dungeon with its boss preview, 2 party composition. Other panels reach
 * the live instance through GetClass, set in OnAwake and cleared in OnDestroy. Show rebuilds
 * today's stage lists from game data and initializes each dungeon card. The open, close, show and
 * hide methods and BossMobActive switch panels and the two top-bar backgrounds. OnBackBtn walks
 * one step back, or returns to the base lobby from step 0.
 */
using UnityEngine;
using System.Collections.Generic;

public class PartyRaidController : LobbyUIControllerBase
{
    static PartyRaidController s_instance;
    /// <summary>
    /// 0 : 기본ui
    /// 1 : 몇성 던전인지 확인하는 중 
    /// 2 : 선택한 던전정보 확인하고 시작시 파티 편성하는 ui
    /// </summary>
    public int n_step; //기본 0 1=> 파티정보 2=> 파티편성
    public GameObject obj_DungeonNotice;

    public GameObject obj_base; // 기본  레이드선택화면
    public PartyComposeBase m_partyCompose; // 파티 편성

    public PartyDungeonInfo m_infoDungeon; // 파티 레이드 세부 정보ui
    public PartyDungeonBase[] m_partyDungeon;

    //**--------------------------------------컨트롤
    //레이드 보스 모델 
    public GameObject m_objBossmob;

    /// <summary>
    /// Keyed by stage type and rebuilt on every Show; each value is the stage list of that type's
    /// group for the current server day.
    /// </summary>
    public Dictionary<int, List<DTAiPartyRaidStageInfo>> list_stageInfo = new Dictionary<int, List<DTAiPartyRaidStageInfo>>();
    public UITexture partyRaidBack;

    //-------------------------------------------------상속 프로퍼티 
    public override E_LOBBY_UI_SUB_TYPE UI_TYPE
    {
        get { return E_LOBBY_UI_SUB_TYPE.FRIEND_RAID; }
    }
    //***-----------------------------------------------------------클래스 인스턴스 

    public static PartyRaidController GetClass()
    {
        return s_instance;
    }


    private void OnDestroy()
    {
        s_instance = null;
		
    }

    private void OnDisable()
    {
        // Releases what OnEnable loaded: three atlas materials and the background texture taken
        // from Resources.
        if (UIAtlasManager.Instance != null)
        {
            UIAtlasManager.Instance.UnLoadUIAtlasMat(E_ATLAS_TYPE.InvenAtlas);
            UIAtlasManager.Instance.UnLoadUIAtlasMat(E_ATLAS_TYPE.PartyRaidUIAtlas);
            UIAtlasManager.Instance.UnLoadUIAtlasMat(E_ATLAS_TYPE.ef_light_big3);
        }

		Resources.UnloadAsset(partyRaidBack.mainTexture);
    }
    //**-----------------------------------------이벤트 및 프로퍼티
    private void OnEnable()
    {
        UIAtlasManager.Instance.LoadUIAtlasMat(E_ATLAS_TYPE.InvenAtlas);
        UIAtlasManager.Instance.LoadUIAtlasMat(E_ATLAS_TYPE.PartyRaidUIAtlas);
        UIAtlasManager.Instance.LoadUIAtlasMat(E_ATLAS_TYPE.ef_light_big3);

		// An unassigned background is looked up by the child name Sprite_back; the texture is
		// reloaded on each enable because OnDisable unloads it.
		if(partyRaidBack == null) partyRaidBack = transform.FindChild ("Sprite_back").gameObject.GetComponent<UITexture>();
			partyRaidBack.mainTexture = Resources.Load("Textures/UIBG/bg_party") as Texture;

    }
    protected override void OnAwake()
    {
        base.OnAwake();
        s_instance = this;
    }

    protected override void OnStart()
    {
        base.OnStart();
    }



    //**------------------------------------기능 함수 
    public override void Show()
    {
        base.Show();


        DungeonBaseUIOpen();


        //*-----------------정보가 들어갈 곳

        LobbySubTopBarController.GetClass().sub_bg[0].SetActive(false);
        LobbySubTopBarController.GetClass().sub_bg[1].SetActive(true);

        list_stageInfo = new Dictionary<int, List<DTAiPartyRaidStageInfo>>();

        List<DTAiPartyRaidStageGroupInfo> listGroupStageInfo = new List<DTAiPartyRaidStageGroupInfo>();
        // DayOfWeek counts from Sunday as 0, and the server's clock is used, not the device's, so
        // groups change with the server day.
        int nDay = (int)MainGameManager.GetClass().GetServerTime().DayOfWeek;
        listGroupStageInfo = GameDataManager.GetClass().GetDTAiPartyRaidStageGroupList(nDay);
        for (int i = 0; i < listGroupStageInfo.Count; ++i)
        {
            // Stage type is a 1-based index into m_partyDungeon, so type 1 initializes
            // m_partyDungeon[0]; two groups of one type on the same day would make Dictionary.Add
            // throw ArgumentException.
            int nStageType = GameDataManager.GetClass().GetDTAiPartyRaidStageType(listGroupStageInfo[i].m_nGroupIndex);
            list_stageInfo.Add(nStageType, listGroupStageInfo[i].m_listStageInfo);
            m_partyDungeon[nStageType - 1].Init();
        }

        m_partyCompose.Init();
        obj_DungeonNotice.SetActive(true);

        // 튜토리얼
        Singleton<TutorialManager>.Instance.PlayTutorial(eMain_Tutorial_Steps.Party_Raid);

    }

    ////레이드 3종류 나오는 화면 ON
    public void DungeonBaseUIOpen()
    {
        obj_base.SetActive(true);
        obj_DungeonNotice.SetActive(true);
        for (int i = 0; i < m_partyDungeon.Length; ++i)
        {
            m_partyDungeon[i].Show();
        }
    }

    //// 레이들 선택화면 OFF
    public void DungeonBaseUIClose()
    {
        obj_base.SetActive(false);
        obj_DungeonNotice.SetActive(false);
        for (int i = 0; i < m_partyDungeon.Length; ++i)
        {
            m_partyDungeon[i].Hide();
        }
    }


    // 파티 편성 화면 강제 열기
    public void PartyComposeUIShow()
    {
        // sub_bg[0] is shown on the detail and composition steps and sub_bg[1] on the dungeon
        // list; every switch sets both so exactly one is active.
        LobbySubTopBarController.GetClass().sub_bg[0].SetActive(true);
        LobbySubTopBarController.GetClass().sub_bg[1].SetActive(false);
        m_partyCompose.Show();

        // 튜토리얼
        Singleton<TutorialManager>.Instance.PlayTutorial(eMain_Tutorial_Steps.Party_Raid);
    }

    // 파티 편성 화면 강제 닫기
    public void PartyComposeUIHide()
    {
        m_partyCompose.Hide();
        LobbySubTopBarController.GetClass().sub_bg[0].SetActive(false);
        LobbySubTopBarController.GetClass().sub_bg[1].SetActive(true);
    }

    // 인포 던전 화면 열기/닫기
    public void PratyDungeonInfoShowHide(bool b)
    {
        if (b)
        {
            LobbySubTopBarController.GetClass().sub_bg[0].SetActive(true);
            LobbySubTopBarController.GetClass().sub_bg[1].SetActive(false);
        }
        else
        {
            LobbySubTopBarController.GetClass().sub_bg[0].SetActive(false);
            LobbySubTopBarController.GetClass().sub_bg[1].SetActive(true);
        }

        m_infoDungeon.gameObject.SetActive(b);
    }

    // 보스 모델 ON/OFF
    public void BossMobActive(bool b)
    {
        // Turning off also hides the anchor's parent and returns the pooled model via
        // m_infoDungeon.RestoreMob; turning on shows only the anchor, and a model appears once
        // SetStageTid runs.
        m_objBossmob.SetActive(b);
        m_objBossmob.transform.parent.gameObject.SetActive(b);

        if (!b)
        {
            m_infoDungeon.RestoreMob();
        }
    }

    public void OnBackBtn()
    {
        // Each branch undoes one step: from 2 the detail panel returns and SetStageTid is re-run
        // with the stored stage to rent the boss model again, from 1 the model is returned and the
        // dungeon list reopens, and from 0 the lobby switches to its base screen if the manager
        // exists.
        if (n_step == 0)
        {
            if (LobbySceneUIManager.GetClass() != null)
            {
                LobbySceneUIManager.GetClass().SetNowSelectUISubType(E_LOBBY_UI_SUB_TYPE.BASE);
            }
        }
        else if (n_step == 1)
        {
            n_step = 0;
            PratyDungeonInfoShowHide(false);
            DungeonBaseUIOpen();
            BossMobActive(false);
        }
        else if (n_step == 2)
        {
            n_step = 1;
            PartyComposeUIHide();
            PratyDungeonInfoShowHide(true);
            BossMobActive(true);
            m_infoDungeon.SetStageTid(m_infoDungeon.stage_Tid);
        }
    }


}
