using UnityEngine;
using System.Collections.Generic;
using the_nine_define;
using the_nine_messages_result;
using the_nine_messages_game_friend;
using the_nine_messages_game_guild;
using the_nine_messages_game;
using the_nine_messages_game_item;

/// <summary>
/// entity 및 씬별 변경해야하는 데이터
/// </summary>
public class LobbySceneManager : MonoBehaviour {

    static LobbySceneManager s_instance;

    // 캐릭 정보 //
    public Transform m_transformStart;
    public Character m_char;

    // 카메라 //
    public SimpleCamera m_cam;

    // picker
    public ObjectPicker m_npcPicker;

    public FxCtrlForWeapon[] fxCtrlForWeapons;

    public GameObject m_npcObjectGroup = null;
    public GameObject m_npcTalkViewOjbectGroup = null;

    Dictionary<int, LobbyNPCObject> m_dicLobbyNPCTable = new Dictionary<int, LobbyNPCObject>();
    Dictionary<int, LobbyNPCTalkViewObject> m_dicLobbyNPCTalkViewObject = new Dictionary<int, LobbyNPCTalkViewObject>();
    
    ///////////////////////////
    private int _reserveTownID = 0;
    ///////////////////////////

    //
    static public LobbySceneManager GetClass()
    {
        return s_instance;
    }
    //
    void Awake()
    {
        s_instance = this;
    }
    //
	void Start () {
        if (m_cam == null)
        {
            m_cam = transform.FindChild("Main Camera").gameObject.GetComponent<SimpleCamera>();

#if UNITY_EDITOR
            Debug.LogError("m_cam is null");
#endif
        }
        // cam 세팅
        m_cam.minAngle = -23f;
        m_cam.minDistance = 2f;
	}
    /// <summary>
    /// 종료시 필요한것들 초기화
    /// </summary>
    void OnDestroy()
    {
        s_instance = null;
        m_char = null;

        for (int i = 0; i < fxCtrlForWeapons.Length; i++)
        {
            fxCtrlForWeapons[i] = null;
        }

        m_npcObjectGroup = null;
        m_npcTalkViewOjbectGroup = null;

        foreach (int key in new List<int>(m_dicLobbyNPCTable.Keys))
        {
            m_dicLobbyNPCTable[key] = null;
        }

        foreach (int key in new List<int>(m_dicLobbyNPCTalkViewObject.Keys))
        {
            m_dicLobbyNPCTalkViewObject[key] = null;
        }
    }

    public void InitWaitFriendList()
    {
        IFunNetworkManager.Instance.ReqAcceptFriendList(RecvAcceptFriendList);
    }

    public void InitFriendList()
    {
        if (MainGameManager.GetClass().m_listFriendInfo.Count == 0)
        {
            IFunNetworkManager.Instance.ReqFriendList(RecvFriendList);
        }
        else
        {
            MainGameManager.GetClass().SetUserCharacterName();
        }
    }

    void InitGuidInfo()
    {
        IFunNetworkManager.Instance.RequestGuildInfo(RecvGuildInfo);

        ChatManager.Instance.JoinGuildChannel(MainGameManager.GetClass().NetUserInfoMine.User.guild_uuid);
    }

    void InitGuildAwaiterList()
    {
        // 가입 대기자 목록
        IFunNetworkManager.Instance.RequestGuildAwaiterList(RecvGuildAwaiterList);
    }

    public void InitNewMail()
    {
        IFunNetworkManager.Instance.RequestGetMailList(RecvGetMailList);
    }

    void SetMyCharacterName()
    {
        Color grad_name_col = new Color(8.0f/255.0f, 240.0f/255.0f, 0.0f/255.0f);

        bool noGuild = string.IsNullOrEmpty (MainGameManager.GetClass().NetUserInfoMine.User.guild_uuid);
        string guildName = MainGameManager.GetClass().NetUserInfoMine.User.guild;

        if (noGuild == false)
        {
            // avoid info 문제시
            var guildInfo = MainGameManager.GetClass().NetUserInfoMine.Guild;
            if (string.IsNullOrEmpty (guildName) || guildInfo == null)
            {
                InitGuidInfo();
            }
            else
            {
                m_char.gameObject.GetComponent<LobbyUserObject>().SetUserUIData(guildName, MainGameManager.GetClass().NetUserInfoMine.User.nickname, string.Empty, grad_name_col);

                // 가입 대기자 리스트
                if (MainGameManager.GetClass().NetUserInfoMine.Guild.master_name == MainGameManager.GetClass().NetUserInfoMine.User.nickname)
                {
                    InitGuildAwaiterList();
                }
            }
        }
        else
        {
            m_char.gameObject.GetComponent<LobbyUserObject>().SetUserUIData(string.Empty, MainGameManager.GetClass().NetUserInfoMine.User.nickname, string.Empty, grad_name_col);
        }
    }
    //
    //
    public void InitData()
    {
        bool bColdMove = false;

        Vector3 v3PrevPos = Vector3.zero;
        if (m_char != null)
        {
            v3PrevPos = m_char.transform.localPosition;
            m_transformStart.localPosition = v3PrevPos;

            Destroy(m_char.gameObject);
            m_char = null;
            bColdMove = true;
        }
        else
        {
            TreasureBoxManager.GetClass().CreateTreasurBox();
            RealTimeTownManager.GetClass().CreateUserCharsAtOnce();
        }
        //
        GameObject goMe = null;
        CharacterManager.GetClass().CreateMycharacter(out goMe, ref m_transformStart);
        m_char = goMe.GetComponent<Character>();
        m_char.SetMotionState(E_CHAR_MOTION_STATE.IDEL, true, true);
        //
        m_cam.target = goMe.transform;
        //
        SetMyCharacterName();

        // 콜드무브
        if (bColdMove == true)
        {
            m_char.transform.localPosition = v3PrevPos;
            m_char.m_transform.localPosition = v3PrevPos;
            m_char.m_beforePosForRealTime = v3PrevPos;
        }

        // 마을 내 NPC 정보 수집
        CollectNPCObjectInfo();
        // NPC와 대사 진행 중일 때 NPC에게 도전하기 전투할 경우 대사 위치로 유저 위치 이동
        bool bTownGoStartTalkPos = true;
        // moveState init
        if (MainGameManager.GetClass().m_nLastMeetNPCTid != -1)
        {
            if (GetClass() != null)
            {
                DTNPCInfo dtNPCInfo = GameDataManager.GetClass().GetDTNPCInfo(MainGameManager.GetClass().m_nLastMeetNPCTid);
                if (dtNPCInfo != null)
                {
                    if (dtNPCInfo.m_eNPCType != E_NPC_TYPE.TOWN_WARP)
                    {
                        bTownGoStartTalkPos = false;

                        LobbyNPCObject LobbyNPCObject = GetClass().GetNPCObject(dtNPCInfo.nTid);
                        if (LobbyNPCObject != null)
                        {
                            Vector3 v3Pos = LobbyNPCObject.GetNPCMeetPos();
                            m_char.transform.position = v3Pos;

                            Vector3 v3Rot = LobbyNPCObject.transform.forward;
                            m_char.transform.rotation = Quaternion.Euler(v3Rot.x, -v3Rot.y, v3Rot.z);
                            
                            m_char.GetComponent<UnityEngine.NavMeshAgent>().Warp(v3Pos);

                            m_cam.distance = 11.0f;
                        }
                    }
                }
            }
            MainGameManager.GetClass().m_nLastMeetNPCTid = -1;
        }
        {
            {
                if (LobbySceneUIManager.GetClass() != null)
                    LobbySceneUIManager.GetClass().m_joyPad.SetTarget(goMe);
            }
        }

        // 픽킹 ON
        if (m_npcPicker) m_npcPicker.IsRunning = true;

        fxCtrlForWeapons = goMe.GetComponentsInChildren<FxCtrlForWeapon>();

        if (bColdMove == false && bTownGoStartTalkPos == true)
        {
            StartCamAni();          //위치잡은 뒤 카메라 연출

            IFunNetworkManager.Instance.SendTownMove(m_char.transform.position);
            // 주기적인 신고 위치 저장
            m_char.SetTransformDataForTownOpenField(m_char.transform.position);
        }
        else
        {
            if (!bColdMove)
            {
                LobbySceneUIManager.GetClass().GoNextStepStartPopupDelay(1.0f);
            }

            m_cam.distance = 9.5f;
        }

        MainGameManager.GetClass().GetQuestManager().RequestMissionQuestList();
        UpdateNPCObjectQuestState();

        {
            NativePlatformManager.GetClass().RequestRetryTransaction();
        }
    }

    /// <summary>
    /// weapon parameter setting by equipitem
    /// </summary>
    public void ResetCharWeaponAttribute()
    {
        E_ATTRIBUTE_TYPE eAttributeType = E_ATTRIBUTE_TYPE.NONE;
        E_ITEM_GRADE eWeaponGradeType = E_ITEM_GRADE.NORMAL;

        PbufAccountInven pbufAccountInven = MainGameManager.GetClass().NetUserInfoMine.Inven;
        PbufCharacter pbufcharSelect = MainGameManager.GetClass().NetUserInfoMine.User.GetSelectedCharacter();

        PbufEquipItem pbufUseEquip = pbufAccountInven.GetEquipItem(pbufcharSelect.class_type, E_EQUIP_TYPE.WEAPON, pbufcharSelect);

        DTCharacterInfo dtCharInfo = null;
        DTResourcesInfo dtResInfo = null;

        dtCharInfo = GameDataManager.GetClass().GetDTCharacterInfo(pbufcharSelect.char_id);

        pbufUseEquip = pbufAccountInven.GetEquipItem(pbufcharSelect.class_type, E_EQUIP_TYPE.HAND, pbufcharSelect);

        if (pbufUseEquip != null)
        {
            DTEquipItemInfo dtEquipInfo = GameDataManager.GetClass().GetDTEquipItemInfo(pbufUseEquip.tid);
            if (dtEquipInfo != null)
            {
                dtResInfo = GameDataManager.GetClass().GetDTResourcesInfo(dtEquipInfo.nResIdForItem);
                eAttributeType = pbufAccountInven.GetEquipItemAttributeType(pbufcharSelect, E_EQUIP_TYPE.HAND);
                eWeaponGradeType = dtEquipInfo.m_grade;
            }
        }
        else
        {
            DTEquipItemInfo dtWeaponEquipInfo = GameDataManager.GetClass().GetDTEquipItemInfo(dtCharInfo.nBaseItemWeaponTid);   // 기본 아이템
            if (dtWeaponEquipInfo != null)
            {
                dtResInfo = GameDataManager.GetClass().GetDTResourcesInfo(dtWeaponEquipInfo.nResIdForItem);
                eAttributeType = E_ATTRIBUTE_TYPE.NONE;
                eWeaponGradeType = dtWeaponEquipInfo.m_grade;
            }
        }

        for (int i = 0; i < fxCtrlForWeapons.Length; i++)
		{
			if( fxCtrlForWeapons[i] != null ) 
			{
                fxCtrlForWeapons[i].SetWeaponInfo(eAttributeType, eWeaponGradeType);
			}
        }
    }

    public void StartCamAni()
    {
        Vector2 v2Angle = m_cam.Angle;
        v2Angle.x += 180; v2Angle.y = 2.0f;
        m_cam.Angle = v2Angle;
        m_cam.distance = 4f;
        Invoke("EndCamAni" , 3.0f);// 3초 시전
        CustomInputController.GetClass().SetPause(true);
        LobbySceneUIManager.GetClass().SetVisibleBlockPanel(true);
    }

    private void EndCamAni()
    {
        Vector2 v2Angle = m_cam.Angle;
        v2Angle.x -= 180f; v2Angle.y = 21.1f;
        m_cam.Angle = v2Angle;
        m_cam.distance = 9.5f;
        CustomInputController.GetClass().SetPause(false);
        LobbySceneUIManager.GetClass().m_bVisibleTownName = true;

        LobbySceneUIManager.GetClass().GoNextStepStartPopup();

        LobbySceneUIManager.GetClass().SetVisibleBlockPanel(false);
    }

    public LobbyNPCObject GetNPCObject(int nNPCTid)
    {
        if (m_dicLobbyNPCTable.ContainsKey(nNPCTid))
        {
            return m_dicLobbyNPCTable[nNPCTid];
        }
        return null;
    }

    public void GetNPCObjectByType(E_NPC_TYPE npcType, out LobbyNPCObject npcObj)
    {
        npcObj = null;

        var Enumer = m_dicLobbyNPCTable.GetEnumerator();
        while (Enumer.MoveNext() && npcObj == null)
        {
            if (Enumer.Current.Value.dtNPCInfo != null)
            {
                if (Enumer.Current.Value.dtNPCInfo.m_eNPCType == npcType)
                {
                    npcObj = Enumer.Current.Value;
                }
            }
        }
    }

    public void SetVisibleNPCTalkViewObject(int nNPCTid, bool bVisible)
    {
        if (m_dicLobbyNPCTalkViewObject.ContainsKey(nNPCTid))
        {
            m_dicLobbyNPCTalkViewObject[nNPCTid].gameObject.SetActive(bVisible);
        }
        
    }


	/////////////////////////////////////////////////////////////////////////////////
	///
	/// 마을내 엔피씨 서버 타입 종류별로 찾을경우 사용
	///
	/////////////////////////////////////////////////////////////////////////////////
    void CollectNPCObjectInfo()
    {
        //
        if (m_npcObjectGroup != null)
        {
            m_dicLobbyNPCTable.Clear();

            LobbyNPCObject[] lobbyNPCObjList = m_npcObjectGroup.transform.GetComponentsInChildren<LobbyNPCObject>();

            for (int i = 0; i < lobbyNPCObjList.Length; i++)
            {
                if (lobbyNPCObjList[i] != null)
                {
                    if (!m_dicLobbyNPCTable.ContainsKey(lobbyNPCObjList[i].NPCTid))
                    {
                        m_dicLobbyNPCTable.Add(lobbyNPCObjList[i].NPCTid, lobbyNPCObjList[i]);
                    }
                }
            }
        }
        
        //
        if (m_npcTalkViewOjbectGroup != null)
        {
            m_dicLobbyNPCTalkViewObject.Clear();

            LobbyNPCTalkViewObject[] lobbyNPCTalkViewObjList = m_npcTalkViewOjbectGroup.transform.GetComponentsInChildren<LobbyNPCTalkViewObject>();


            for (int i = 0; i < lobbyNPCTalkViewObjList.Length; i++)
            {
                if (lobbyNPCTalkViewObjList[i] != null)
                {
                    if (!m_dicLobbyNPCTalkViewObject.ContainsKey(lobbyNPCTalkViewObjList[i].nNPCTid))
                    {
                        m_dicLobbyNPCTalkViewObject.Add(lobbyNPCTalkViewObjList[i].nNPCTid, lobbyNPCTalkViewObjList[i]);
                    }
                }
            }
        }   
    }
    
    public void UpdateNPCObjectQuestState()
    {
        foreach (KeyValuePair<int, LobbyNPCObject> pair in m_dicLobbyNPCTable)
        {
            if (pair.Value != null)
            {
                pair.Value.UpdateNPCQuestState();
            }
        }
    }

    /// <summary>
    /// 퀘스트 예약행동 확인 UpdateQuestState 후 사용 
    /// </summary>
    public void CheckQuestReserveActionDelay(float delay)
    {
        Invoke("CheckQuestReserveAction", delay);
    }
    public void CheckQuestReserveAction()
    {
        //튜토리얼 진행 중일 때는 퀘스트 퀵 수행 그냥 종료 
        {
            if (Singleton<TutorialManager>.Instance.IS_PLAYING == true)
            {
                // 시나리오 튜토리얼이 아닐도 실행하지 않음
                if (Singleton<TutorialManager>.Instance.IsScenarioQuestTutorial() == false)
                {
                    MainGameManager.GetClass().GetQuestManager().CompleteNotiQuickMoveQuestTid = 0;
                    return;
                }
            }
        }

        // 시나리오 퀘스트 팝업
        if (MainGameManager.GetClass().GetQuestManager().OpenScenarioQuest)
        {
            MainGameManager.GetClass().GetQuestManager().OpenScenarioQuest = false;

            // 퀘스트 팝업 오픈
            QuestUIController questUiCtrl = LobbySceneUIManager.GetClass().FindLobbySubUIObject<QuestUIController>();
            questUiCtrl.Reserve_Tab = QuestUIController.eTab.Scenario;
            questUiCtrl.CloseListener = LobbyBaseController.GetClass().UpdateQuestNotiMark;

            MainGameManager.GetClass().m_lobbyStartSubType = E_LOBBY_UI_SUB_TYPE.QUEST_INFO;
            LobbySceneUIManager.GetClass().SetNowSelectUISubType(E_LOBBY_UI_SUB_TYPE.QUEST_INFO);
        }
        else if (MainGameManager.GetClass().GetQuestManager().CompleteNotiQuickMoveQuestTid != 0)
        {
            DTQuestInfo dtQuestInfo = GameDataManager.GetClass().GetDTQuestInfo(MainGameManager.GetClass().GetQuestManager().CompleteNotiQuickMoveQuestTid);
            MainGameManager.GetClass().GetQuestManager().CompleteNotiQuickMoveQuestTid = 0;

            if (dtQuestInfo.m_eQuestType == E_QUEST_TYPE.CHANGE_CHAR_LEVEL)
            {
                MainGameManager.GetClass().GetQuestManager().FastGoQuest(dtQuestInfo);
            }
            else if (dtQuestInfo.m_eQuestType == E_QUEST_TYPE.HUNT)
            {
                LobbySceneUIManager.GetClass().ShowHuntQuestPopup();
            }
        }
        else
        {
            // The hunt under way, if any, is shown on the town's view.
            LobbySceneUIManager.GetClass().ShowHuntQuestPopup();
        }
    }

    public int GetNPCObjectTid(E_NPC_TYPE npcType)
    {
        foreach (LobbyNPCObject pair in m_dicLobbyNPCTable.Values)
        {
            if (pair.dtNPCInfo != null)
            {
                if (pair.dtNPCInfo.m_eNPCType == npcType)
                {
                    return pair.dtNPCInfo.nTid;
                }
            }
        }

        return -1;
    }
    #region NetworkReceiver
    void RecvFriendList(RequestIFun reqIFun)
    {
        if(reqIFun.m_objRecv == null) return;
        ResFriendList resFriendList = reqIFun.m_objRecv as ResFriendList;

        if(resFriendList.result == E_PROTO_RESULT.RESULT_SUCCESS && resFriendList.list != null)
        {
            MainGameManager.GetClass().b_newFriendPointCount = 0;

            for (int i = 0; i < resFriendList.list.friend_list.Count; i++ )
            {
                if (resFriendList.list.friend_list[i].receive_point == true)
                {
                    MainGameManager.GetClass().b_newFriendPoint = true;
                    MainGameManager.GetClass().b_newFriendPointCount = MainGameManager.GetClass().b_newFriendPointCount + 1;
                }
            }

            FriendController.GetClass().ForceVisibleNewFriendPoint();
            MainGameManager.GetClass().m_listFriendInfo = resFriendList.list.friend_list;

            MainGameManager.GetClass().SetUserCharacterName();
        }
    }

    void RecvAcceptFriendList(RequestIFun reqIFun)
    {
        if(reqIFun.m_objRecv == null) return;
        ResAcceptFriendList resAcceptFriendList = reqIFun.m_objRecv as ResAcceptFriendList;

        if(resAcceptFriendList.result == E_PROTO_RESULT.RESULT_SUCCESS && resAcceptFriendList.friend_list != null)
        {
            MainGameManager.GetClass().m_listRequestFriendInfo = resAcceptFriendList.friend_list;
            MainGameManager.GetClass().b_newAcceptFriend = resAcceptFriendList.friend_list.Count > 0;
        }
    }

    void RecvGuildInfo(RequestIFun reqIFun)
    {
        if(reqIFun.m_objRecv == null) return;
        ResGuildInfo resGuildInfo = reqIFun.m_objRecv as ResGuildInfo;

        if (resGuildInfo.result == E_PROTO_RESULT.RESULT_SUCCESS) {

            MainGameManager.GetClass().NetUserInfoMine.Guild = resGuildInfo.guild;
            MainGameManager.GetClass().NetUserInfoMine.GuilMemberInfoMine = resGuildInfo.my_info;

            Color grad_name_col = new Color(8.0f/255.0f, 240.0f/255.0f, 0.0f/255.0f);

            string strGuildName = string.Empty;
            if(MainGameManager.GetClass().NetUserInfoMine.Guild != null)
            {
                strGuildName = MainGameManager.GetClass().NetUserInfoMine.Guild.info.name;

                // 가입 대기자 리스트
                if (MainGameManager.GetClass().NetUserInfoMine.Guild.master_name == MainGameManager.GetClass().NetUserInfoMine.User.nickname)
                {
                    InitGuildAwaiterList();
                }
            }

            m_char.gameObject.GetComponent<LobbyUserObject>().SetUserUIData(strGuildName, MainGameManager.GetClass().NetUserInfoMine.User.nickname, string.Empty, grad_name_col);
        }
    }

    void RecvGetMailList(RequestIFun reqIFun)
    {
        if(reqIFun.m_objRecv == null) return;
        var resMailList = reqIFun.m_objRecv as the_nine_messages_game_mail.ResGetMailList;

        if (resMailList.result == E_PROTO_RESULT.RESULT_SUCCESS)
        {
            MainGameManager.GetClass().ShowNewMail(resMailList.mail_list.Count > 0);
        }
    }

    void RecvGuildAwaiterList(RequestIFun reqIFun)
    {
        if(reqIFun.m_objRecv == null) return;

        var resGuildWaitList = reqIFun.m_objRecv as ResGuildAwaiterList;
        if (resGuildWaitList.result == E_PROTO_RESULT.RESULT_SUCCESS)
        {
            MainGameManager.GetClass().bNewGuildAwaiter = resGuildWaitList.awaiters.Count != 0;
        }
    }
    #endregion

    public void SetCameraActive(bool active)
    {
        if (m_cam)
        {
            m_cam.gameObject.SetActive(active);
        }
    }

    public void DelayTownMove(int townTid, float delay)
    {
        _reserveTownID = townTid;
        LobbySceneUIManager.GetClass().SetVisibleBlockPanel(true);
        Invoke("OnEnterTown" ,delay);
    }

    private void OnEnterTown()
    {
        IFunNetworkManager.Instance.SendEnterTown(_reserveTownID);
    }
}
