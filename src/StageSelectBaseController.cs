/*
 * Lobby sub-screen controller for stage selection that stores itself as the static instance on
 * awake and clears it on destroy, so GetClass returns null outside that window. Init must run
 * before Show, Hide or ShowStageInfoPopup, because it resolves the StageSelectUI child and
 * initializes the info popup. Show plays the stage BGM and Hide switches back to the current
 * town's BGM. Opening a stage popup hides the selection UI after recording the chosen stage tid on
 * it.
 */
using UnityEngine;

public class StageSelectBaseController : LobbyUIControllerBase
{
    private static StageSelectBaseController s_instance = null;

    public StageInfoPopup m_stageInfoPopup;
    
	private StageSelectUI _stageSelectUI;

	public override E_LOBBY_UI_SUB_TYPE		UI_TYPE
	{
		get { return E_LOBBY_UI_SUB_TYPE.STAGE_SELECT; }
	}

    private bool m_bInit = false;

	void OnDestroy() {
		s_instance = null;
	}



    void OnEnable()
    {
        UIAtlasManager.Instance.LoadUIAtlasMat(E_ATLAS_TYPE.StageSelectAtlas, false);
        UIAtlasManager.Instance.LoadUIAtlasMat(E_ATLAS_TYPE.StageIconEffectAtlas, false);
    }

    void OnDisable()
    {
        if(UIAtlasManager.Instance != null)
        {
            UIAtlasManager.Instance.UnLoadUIAtlasMat(E_ATLAS_TYPE.StageSelectAtlas);
            UIAtlasManager.Instance.UnLoadUIAtlasMat(E_ATLAS_TYPE.StageIconEffectAtlas);
        }

        // Runs after the atlas materials are released so Unity can free assets that are no longer
        // referenced.
        Resources.UnloadUnusedAssets();
    }

    public static StageSelectBaseController		GetClass() {
        return s_instance;
    }

    protected override void OnAwake()
    {
        base.OnAwake();

		s_instance = this;
	}

	protected override void OnStart () {
        base.OnStart();
    }

    public override void Init()
    {
        m_stageInfoPopup.Init();

		_stageSelectUI = transform.FindChild("Anchor_c/StageSelectUI").GetComponent<StageSelectUI>();
		_stageSelectUI.Init();
		_stageSelectUI.Hide();
    }

    public override void Show()
    {
        base.Show();

		_stageSelectUI.Show();

		SoundBGMManager.GetClass().PlayBgm( (int)E_BGM_TYPE.STAGE);
     
    }

	public void ShowStageSelectUI() {
		_stageSelectUI.Show();
	}


    public override void Hide()
    {
        base.Hide();

		the_nine_messages_game_town.PbufTown tempBufTown = MainGameManager.GetClass().m_townInfo;

		if (tempBufTown != null) // 처음에는 NULL이라 아무 짓도 안함.
		{
			// The town tid from the server town info selects the data-table row whose BGM index is
			// played.
			DTTownInfo tempDTTownInfo = GameDataManager.GetClass().GetDTTownInfo(tempBufTown.town_tid);
			SoundBGMManager.GetClass().PlayBgm(tempDTTownInfo.nTowenBGM);
		}

        _stageSelectUI.Hide();

        m_stageInfoPopup.Hide();
    }

	/// <summary>
	/// 해당 챕터의 스테이지 팝업을 보여준다.
	/// </summary>
	public void ShowStageInfoPopup(the_nine_define.E_CHAPTER_LEVEL chapterLevel, int chapterNum, int stageTid)
	{
		_stageSelectUI.m_nLastShowedStageTid = stageTid;
		_stageSelectUI.Hide();

		m_stageInfoPopup.Show(chapterLevel, chapterNum, stageTid);
	}
}
