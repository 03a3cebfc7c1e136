/*
 * Lobby screen for the stone smash content: it shows the player's character, level and damage
 * summary, fetches the server rank list, and handles the challenge, reward-claim and reward-list
 * buttons. Init must run first because it looks up the labels by child path and assigns the button
 * handlers, while the public buttons and scroll views come from the inspector. Each Show refills
 * the character info and requests the rank list. That callback stores the list, writes total
 * damage into MainGameManager and calls ArrayUserData to choose between the ranked and empty
 * panels.
 */
using UnityEngine;
using the_nine_messages_game_stone_smash;

public class StoneSmashController : LobbyUIControllerBase
{
    public CButton btn_challenge;
    public CButton btn_recvReward;
    public CButton btn_rewardlist;


    private CButton btn_close;



    public UISprite spr_myCharacterIcon;
    private UILabel lbl_my_name;
    private UILabel lbl_my_level;
    private UILabel lbl_my_totalDmg;
    private UILabel lbl_accumulation_level;
    private UILabel lbl_my_combo;
    private UILabel lbl_my_rank;

    public GameObject [] obj_showUser_panel;

    public StoneSmashUserScrollView m_scrollview_userInfo;
    public StoneSmashRewardListScrollView m_scrollvie_rewardList;

    System.Collections.Generic.List<PbufStoneSmashRankListUnit> m_userList;

	public override E_LOBBY_UI_SUB_TYPE		UI_TYPE
	{
		get { return E_LOBBY_UI_SUB_TYPE.STONESMASH; }
	}

	protected override void OnAwake()
	{
        base.OnAwake();
	}

	protected override void OnStart()
	{
        base.OnStart();
    }

    public override void Init()
    { 
        lbl_my_name = transform.FindChild("my_info/lbl_name").GetComponent<UILabel>();
        lbl_my_level = transform.FindChild("my_info/lbl_level").GetComponent<UILabel>();
        lbl_accumulation_level = transform.FindChild("my_info/lbl_accumulation_level").GetComponent<UILabel>();
        lbl_my_combo = transform.FindChild("my_info/lbl_combo").GetComponent<UILabel>();
        lbl_my_rank = transform.FindChild("my_ranking_info/lbl_my_rank ").GetComponent<UILabel>();
        lbl_my_totalDmg = transform.FindChild("my_dmg_info/lbl_total_dmg").GetComponent<UILabel>();


        // The close button sits inside the reward list panel, so its handler hides that panel
        // rather than the whole screen.
        btn_close = transform.FindChild("RewardList_Panel/btn_ok").GetComponent<CButton>();


        btn_recvReward.m_btnFun = OnReceiveReward;
        btn_rewardlist.m_btnFun = ShowRewardList;
        btn_challenge.m_btnFun = OnChallengeStart;


        btn_close.m_btnFun = CloseRewardList;
    }

    public override void Show()
    {
        base.Show();
        CallPeriodically();
        
    }

    public override void Hide()
    {
        base.Hide();

    }
    /// <summary>
    /// Character fields are refreshed at once, while the rank data arrives later through
    /// RecvGetStoneSmashRankList.
    /// </summary>
    private void CallPeriodically()
    { 
        CharacterInfoInit();
        RequestUserData();

    }

    private void RequestUserData()
    {
        Singleton<IFunNetworkManager>.Instance.RequestGetStoneSmashRankList(RecvGetStoneSmashRankList);
    }

    void CharacterInfoInit()
    {
        // Nickname comes from the account user, while the icon and levels come from the selected
        // character and its data-table row.
        the_nine_messages_game.PbufUser tempPbufUser = MainGameManager.GetClass().NetUserInfoMine.User;
        the_nine_messages_game.PbufCharacter tempPbufCharacter = MainGameManager.GetClass().GetSelectedCharacter();
        DTCharacterInfo tempDTCharacterInfo = GameDataManager.GetClass().GetDTCharacterInfo(tempPbufCharacter.char_id);
        UtilityEx.SetAtlasAndSpr(tempDTCharacterInfo.nIconAtlasResTid, spr_myCharacterIcon, tempDTCharacterInfo.strIconName01);

        lbl_my_name.text = tempPbufUser.nickname;
        lbl_my_level.text = "LV : "+tempPbufCharacter.level +"/"+tempPbufCharacter.max_level;
        lbl_accumulation_level.text = GameDataManager.GetClass().GetStaticText((int)the_nine_define.E_STATIC_TEXT_GROUP2.Daccumulation_level) + tempPbufCharacter.total_level;
        
        
    }

    void ArrayUserData(long total_dmg, int combo)
    {
        // Zero total damage is treated as no record: panel 1 replaces the list panel and the rank,
        // combo and damage labels get placeholders.
        if (total_dmg != 0)
        {
            obj_showUser_panel[0].SetActive(true);
            obj_showUser_panel[1].SetActive(false);

          
            lbl_my_combo.text = GameDataManager.GetClass().GetStaticText((int)the_nine_define.E_STATIC_TEXT_GROUP2.Dcombo) + combo;
            lbl_my_totalDmg.text = UtilityEx.SetCountComma(total_dmg);

            the_nine_messages_game.PbufUser tempPbufUser = MainGameManager.GetClass().NetUserInfoMine.User;

            // Stays 0 when the player's uid is not in the list, so the first row gets the
            // highlight and lbl_my_rank keeps its previous text.
            int nMyIndex=0;
            for (int i = 0; i < m_userList.Count; i++)
            {
                if (tempPbufUser.uid == m_userList[i].user_uid)
               {
                   nMyIndex = i;
                    // Rank, the score static text and the percentage are concatenated; rank 3 at
                    // 12.5 yields 3, then the text, then "12.5%)".
                    lbl_my_rank.text = m_userList[i].rank + GameDataManager.GetClass().GetStaticText((int)the_nine_define.E_STATIC_TEXT_GROUP2.Dscore) + m_userList[i].percentage+ "%)";
                    break;
                }
            }

            // nMyIndex is a list index, not the rank value.
            m_scrollview_userInfo.ResetData(m_userList,nMyIndex);
            
  
        }
        else
        {
            obj_showUser_panel[0].SetActive(false);
            obj_showUser_panel[1].SetActive(true);

          
            lbl_my_rank.text = "-";
            lbl_my_combo.text = GameDataManager.GetClass().GetStaticText((int)the_nine_define.E_STATIC_TEXT_GROUP2.Dcombo) + "0";
            lbl_my_totalDmg.text = "-";
        }

        
    }

    void OnChallengeStart()
    {
        // Outside the content's open time an OK popup explains this and nothing is sent; the
        // popup's callback does nothing.
        bool bOpenContents = GameDataManager.GetClass().InContentsTime(the_nine_define. E_CONTENT_TYPE.STONE_SMASH);
        if (bOpenContents == false)
        {
            OKPopup tempOKPopup = SystemCommonPopupManager.Instance.GetPopup<OKPopup>();
            if (tempOKPopup != null)
            {
                tempOKPopup.Show(
                    (bool bSuccess) => {
                    }
                , GameDataManager.GetClass().GetStaticText((int)the_nine_define.E_STATIC_TEXT_GROUP2.challenge2), GameDataManager.GetClass().GetText(29035), string.Empty);
            }
        }
        else
        {
            Singleton<IFunNetworkManager>.Instance.RequestStartStoneSmash();
        }
    }

    void OnReceiveReward()
    { 
        Singleton<IFunNetworkManager>.Instance.RequestGetStoneSmashReward(RecvGetStoneSmashReward);
    }

    void ShowRewardList()
    {
        m_scrollvie_rewardList.gameObject.SetActive(true);
        // Activated before ResetData, so the list is rebuilt on a visible object each time it is
        // opened.
        m_scrollvie_rewardList.ResetData();
    }
    
    void CloseRewardList()
    { 
        m_scrollvie_rewardList.gameObject.SetActive(false);

    }
 
    void RecvGetStoneSmashRankList(RequestIFun reqIFun)
    {
         // A missing response leaves the screen unchanged, and a non-zero result code is ignored
         // the same way.
         if (reqIFun.m_objRecv == null)
         {
             return;
         }

        ResGetStoneSmashRankList ResInfo = reqIFun.m_objRecv as ResGetStoneSmashRankList;
        if (ResInfo.result == 0)
        {
            m_userList = ResInfo.rank_list.rank_list;

            // Total damage is written to MainGameManager first and then read back for
            // ArrayUserData.
            MainGameManager.GetClass().total_damage= ResInfo.rank_list.total_damage;
            // The claim button is enabled only when the server reports is_get_reward as true.
            btn_recvReward.SetActiveButton(ResInfo.rank_list.is_get_reward);

            // Combo is passed as 0, so with non-zero damage the combo label shows its static text
            // followed by 0.
            int combo = 0;

            ArrayUserData(MainGameManager.GetClass().total_damage, combo);

        }
     }

    void RecvStartStoneSmash(RequestIFun reqIFun)
    {
         if (reqIFun.m_objRecv == null)
         {
             return;
         }

         ResStartStoneSmash ResInfo = reqIFun.m_objRecv as ResStartStoneSmash;
         if (ResInfo.result == 0)
         {
             E_SCENE_TYPE tempNextSceneType;

             tempNextSceneType = E_SCENE_TYPE.STONESMASH;

             // On success the scene changes to stone smash through a fade.
             MainGameManager.GetClass().RunSceneChaneForCreateFade(tempNextSceneType,"StoneSmash");
        
         }
     }

    void RecvGetStoneSmashReward(RequestIFun reqIFun)
    {
         if (reqIFun.m_objRecv == null)
         {
             return;
         }

         ResGetStoneSmashReward ResInfo = reqIFun.m_objRecv as ResGetStoneSmashReward;
         if (ResInfo.result == 0)
         {
             the_nine_messages_game.PbufAccountInven inven = MainGameManager.GetClass().NetUserInfoMine.Inven;
             MainGameManager.GetClass().UpdateMoney(ResInfo.reward.money);
             MainGameManager.GetClass().UpdateTicketList(ResInfo.reward.ticket);
             inven.AcquireConsumeItemList(ResInfo.reward.inven_consume);
             inven.AcquireJewelItemList(ResInfo.reward.inven_jewel);
             // Disabled after a successful claim, and re-enabled only by a later rank list
             // response that reports the reward as available.
             btn_recvReward.SetActiveButton(false);
         }
     }


}
