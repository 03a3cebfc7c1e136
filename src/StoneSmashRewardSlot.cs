/*
 * Row of the reward table that shows a rank range and up to two rewards from a
 * DTStoneSmashRewardRankInfo. Each reward index i pairs sprIcon[i] with lbl_count[i]. ItemCategory
 * picks the data table by item category to set the icon atlas and sprite. A slot whose category is
 * none has the icon's parent object hidden.
 */
using UnityEngine;
using the_nine_messages;
using the_nine_messages_game_stone_smash;

public class StoneSmashRewardSlot : MonoBehaviour
{
    #region 변수

    public UISprite[] sprIcon;
    public UILabel[] lbl_count;
    public UILabel lbl_No;
    #endregion

    public void DataRankReward(DTStoneSmashRewardRankInfo data)
    {

        if (data == null) return;

        // With min 4 and max 4 this shows "4" plus the rank text; with min 4 and max 10 it shows
        // "4~10" plus the rank text.
        if (data.nRankRangeMin == data.nRankRangeMax)
            lbl_No.text = data.nRankRangeMin + GameDataManager.GetClass().GetStaticText((int)the_nine_define. E_STATIC_TEXT_GROUP3.rank);
        else
            lbl_No.text = data.nRankRangeMin +"~"+ data.nRankRangeMax + GameDataManager.GetClass().GetStaticText((int)the_nine_define. E_STATIC_TEXT_GROUP3.rank);

        // Fixed at two reward slots, so sprIcon, lbl_count and m_rewardCategoryType each need at
        // least two entries.
        for (int i = 0; i < 2; i++)
        {
            if (data.m_rewardCategoryType[i] != RewardCategoryType.DT_ITEM_CATEGORY_NONE)
            {
                lbl_count[i].text =UtilityEx.SetCountComma(data.GetnRewardValue(i));

                ItemCategory((int)data.m_rewardCategoryType[i], data.GetnRewardTid(i), i);

            }
            else
            {
                sprIcon[i].transform.parent.gameObject.SetActive(false);
            }
        }
    }

    void ItemCategory(int type, int tId, int index)
    {
        // Categories other than jewel, consumable, money and ticket leave the icon untouched,
        // although the count label was already set.
        switch (type)
        { 
            case (int)the_nine_define.E_ITEM_CATEGORY.JEWEL:
                DTJewelInfo tempDTJewelInfo =GameDataManager.GetClass().GetDTJewelInfo(tId);
                UtilityEx.SetAtlasAndSpr(tempDTJewelInfo.nResTIdForIconAtlas, sprIcon[index], tempDTJewelInfo.strIconName);
                break;

            case (int)the_nine_define.E_ITEM_CATEGORY.CONSUMABLE:
                DTConsumeItemInfo tempDTConsumeItemInfo =GameDataManager.GetClass().GetDTConsumeItemInfo(tId);
                UtilityEx.SetAtlasAndSpr(tempDTConsumeItemInfo.nIconAtlasId, sprIcon[index], tempDTConsumeItemInfo.strIconName);
                break;

            case (int)the_nine_define.E_ITEM_CATEGORY.MONEY:
                DTMoneyInfo temDiaMoney =GameDataManager.GetClass().GetDTMoneyInfo( tId);
                UtilityEx.SetAtlasAndSpr(temDiaMoney.nIconAtlasId01, sprIcon[index], temDiaMoney.strIconName01);
                break;

            case (int)the_nine_define.E_ITEM_CATEGORY.TICKET:
                DTTicketInfo temDTTicketInfo =GameDataManager.GetClass().GetDTTicketInfo( tId);
                UtilityEx.SetAtlasAndSpr(temDTTicketInfo.nIconAtlasId01, sprIcon[index], temDTTicketInfo.strIconName01);
                break;
        }
    }

}
