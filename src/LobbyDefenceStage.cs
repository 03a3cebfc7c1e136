/*
 * Shows the lobby's defense stage popups: a start popup that scales in the first time, and a
 * continuous popup offered after that. MainGameManager's isDefensePopupRepeat links the two,
 * because the start popup sets it and the continuous popup appears only once it is set. Both show
 * methods require the content to be unlocked, the open hours, the town info, and an entry count
 * below the fixed play limit. Closing moves LobbySceneUIManager's start-popup chain forward, while
 * joining switches the lobby to the defense stage screen.
 */
using UnityEngine;

using the_nine_define;
using the_nine_messages_game;
using the_nine_messages_game_town;

public class LobbyDefenceStage : MonoBehaviour
{
    public GameObject obj_startPopup;
    public GameObject obj_continuousPopup;
    public CButton btn_close;
    public CButton btn_join;

    void Start()
    {
        btn_close.m_btnFun = Hide;
        btn_join.m_btnFun = GotoDefenceLobby;
    }


    public void DefenceStartPopupShow()
    {
        PbufCharacter character = MainGameManager.GetClass().GetSelectedCharacter();
        bool contentOpen = character.IsContentOpen( E_CONTENT_TYPE.DEFENSE_STAGE );
        if( contentOpen )
        {
            bool isOpenTime = GameDataManager.GetClass().InContentsTime( E_CONTENT_TYPE.DEFENSE_STAGE );
            PbufTown townInfo = MainGameManager.GetClass().m_townInfo;
            if( townInfo == null )
            {
                return;
            }
            // 도전횟수 제한
            bool playCount = townInfo.defense_stage_enter_count < GameDataManager.GetClass().m_dtFixValue.nDefenseStagePlayAbleCount;
            // Entries remain while the town's entry count is below the fixed limit, so 2 of 3 used
            // still passes. If either check fails, the lobby moves on to its next start popup; if
            // the repeat flag is already set, nothing happens.
            if( isOpenTime && playCount )
            {
                if( !MainGameManager.GetClass().isDefensePopupRepeat )
                {
                    obj_continuousPopup.SetActive( false );
                    ChangePopupSizeTween();
                }
            }
            else
            {
                LobbySceneUIManager.GetClass().GoNextStepStartPopup();
            }
        }
    }

    /// <summary>
    /// Closing takes the popup off KeyListener and hands control to the next lobby start popup.
    /// </summary>
    private void Hide()
    {
        KeyListener.GetClass().RemovePopup(this.gameObject);
        obj_startPopup.SetActive( false );
        LobbySceneUIManager.GetClass().GoNextStepStartPopup();
    }

    void OnEnable()
    {
        UIAtlasManager.Instance.LoadUIAtlasMat( E_ATLAS_TYPE.DefencePopupAtlas , false );
        UIAtlasManager.Instance.LoadUIAtlasMat( E_ATLAS_TYPE.ItemSlotLightEffect , false );
    }

    void OnDisable()
    {
        if( UIAtlasManager.Instance != null )
        {
            UIAtlasManager.Instance.UnLoadUIAtlasMat( E_ATLAS_TYPE.DefencePopupAtlas );
            UIAtlasManager.Instance.UnLoadUIAtlasMat( E_ATLAS_TYPE.ItemSlotLightEffect );
        }
    }

    public void DefenceContinuousPopupShow()
    {
        PbufCharacter character = MainGameManager.GetClass().GetSelectedCharacter();
        if( character.IsContentOpen( E_CONTENT_TYPE.DEFENSE_STAGE ) )
        {
            // 개방시간에만 보내야 하니까.
            bool isOpenTime = GameDataManager.GetClass().InContentsTime( E_CONTENT_TYPE.DEFENSE_STAGE );
            bool isDupest = MainGameManager.GetClass().isDefensePopupRepeat;
            PbufTown townInfo = MainGameManager.GetClass().m_townInfo;
            if( townInfo == null )
            {
                return;
            }
            bool isNoTutorial = LobbySceneUIManager.GetClass().m_nowSelectUISubType == E_LOBBY_UI_SUB_TYPE.BASE;
            // 도전횟수 제한
            bool playCount = townInfo.defense_stage_enter_count < GameDataManager.GetClass().m_dtFixValue.nDefenseStagePlayAbleCount;
            // The lobby must also be on its BASE screen. When the continuous popup appears, the
            // start popup is hidden and the object is taken off KeyListener.
            if( isOpenTime && playCount && isDupest && isNoTutorial )
            {
                obj_startPopup.SetActive( false );
                obj_continuousPopup.SetActive( true );
                KeyListener.GetClass().RemovePopup(this.gameObject);
            }            
        }
    }

    public void Hided()
    {
        obj_continuousPopup.SetActive( false );
        obj_startPopup.SetActive( false );
        this.gameObject.SetActive( false );
        KeyListener.GetClass().RemovePopup(this.gameObject);
    }

    /// <summary>
    /// Scales the start popup from 5 down to 1 over 0.1 seconds and registers it with KeyListener.
    /// It also sets the repeat flag, so later calls go to the continuous popup. Its only caller
    /// reaches it with the flag unset, so the popup is made active.
    /// </summary>
    void ChangePopupSizeTween()
    {
        // 처음 뛰워지는 것일 경우. 기존과 같이 Scale Up 5 -> 1
        bool repeat = MainGameManager.GetClass().isDefensePopupRepeat;
        obj_startPopup.SetActive( !repeat );
        obj_startPopup.AddComponent<TweenScale>();
        TweenScale tweenScale = obj_startPopup.GetComponent<TweenScale>();
        tweenScale.duration = 0.1f;
        tweenScale.from = new Vector3( 5f, 5f, 5f );
        tweenScale.to =  new Vector3( 1f, 1f, 1f );
        tweenScale.PlayForward();
        MainGameManager.GetClass().isDefensePopupRepeat = true;
        KeyListener.GetClass().AddPopupObj(this.gameObject);
    }

    /// <summary>
    /// Marks the start-popup chain done and opens the DEFENSE_STAGE sub type, the one
    /// DefenseStageController reports as its UI_TYPE.
    /// </summary>
    private void GotoDefenceLobby()
    {
        LobbySceneUIManager.GetClass().SetCompleteStartPopup( true );
        LobbySceneUIManager.GetClass().SetNowSelectUISubType( E_LOBBY_UI_SUB_TYPE.DEFENSE_STAGE );
    }
}
