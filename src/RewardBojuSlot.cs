/*
 * One reward row in the raid stage list: it marks the stage's level among five slots, shows that
 * stage's jewel rewards and reports its stage id through _stageIdCallBack when its button is
 * pressed.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

 public class RewardBojuSlot : MonoBehaviour 
 {
     //spr_mark, spr_bg, lbl_stage_lv
     public UISprite[] spr_mark = new UISprite[5];
     public UISprite[] spr_bg = new UISprite[5];
     public UILabel[] lbl_stage_lv = new UILabel[5];
     public RewardIcon[] slot_reward = new RewardIcon[3];
     public CButton btn_icon;
     public System.Action<int> _stageIdCallBack;
     private int stageTid;

     private int stagelevel;


     public void DataInit(int stageId, List<DTJewelInfo> jewelInfo)
     {
         stageTid = stageId;
         btn_icon.m_btnFun = OnButtonClick;

         DTAiPartyRaidStageInfo info = GameDataManager.GetClass().GetDTAiPartyRaidStageInfo(stageId);

         // m_nlevel is 1-based, so level 3 becomes index 2 and shows only the third mark, label
         // and background; levels must be 1 to 5 to fit the five-slot arrays.
         stagelevel = (int)info.m_nlevel - 1;
         //단계 세팅
         SetLevel(stagelevel);

         //단계 배경 세팅
         for (int i = 0; i < spr_bg.Length; ++i)
         {
             if (i == stagelevel)
             {
                 spr_bg[i].gameObject.SetActive(true);
             }
             else
             {
                 spr_bg[i].gameObject.SetActive(false);
             }
         }

         // jewelInfo must hold at least as many entries as slot_reward has icons.
         for (int i = 0; i < slot_reward.Length; ++i)
         {
             slot_reward[i].SetJewelIcon(jewelInfo[i]);
         }
     }

     private void SetLevel(int elevel)
     {
         for (int i = 0; i < 5; ++i)
         {
             if (i == elevel)
             {
                 spr_mark[i].gameObject.SetActive(true);
                 lbl_stage_lv[i].gameObject.SetActive(true);
             }
             else
             {
                 spr_mark[i].gameObject.SetActive(false);
                 lbl_stage_lv[i].gameObject.SetActive(false);
             }
         }
     }

     public void SetMarkIcon(bool b)
     {
         // Toggles only the mark for the level stored by DataInit, so DataInit must run first.
         spr_mark[stagelevel].gameObject.SetActive(b);
     }


     public void OnButtonClick()
     {
         if (_stageIdCallBack != null)
             _stageIdCallBack(this.stageTid);
     }
 }
