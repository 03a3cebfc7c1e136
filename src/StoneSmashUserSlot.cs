/*
 * Row of the stone smash user list that shows an entry's character icon, rank, nickname and
 * accumulated damage, plus a selection sprite that Selected toggles. DataInit returns without
 * changes for null data.
 */
using UnityEngine;
using the_nine_messages_game_stone_smash;
using the_nine_messages_game;

public class StoneSmashUserSlot : MonoBehaviour
{
    #region 변수
    public UISprite sprIcon;
    public UISprite sprSelect;
    public UILabel lbl_name;
    public UILabel lbl_rank;
    public UILabel lbl_acc_dmg;

    #endregion


    public void DataInit(PbufStoneSmashRankListUnit userData)
    {


        if (userData == null) return;
        



        PbufUser tempPbufUser = MainGameManager.GetClass().NetUserInfoMine.User;
        PbufCharacter tempPbufCharacter;
        DTCharacterInfo tempDTCharacterInfo;
        // For the player's own row the icon follows the currently selected character rather than
        // the entry's char_id.
        if (userData.user_uid == tempPbufUser.uid)
        {
              tempPbufCharacter = MainGameManager.GetClass().GetSelectedCharacter();
              tempDTCharacterInfo = GameDataManager.GetClass().GetDTCharacterInfo(tempPbufCharacter.char_id);
        }
        else
        { 
              tempDTCharacterInfo = GameDataManager.GetClass().GetDTCharacterInfo(userData.char_id);
        }

        // Uses the second icon name of the character's data row.
        UtilityEx.SetAtlasAndSpr(tempDTCharacterInfo.nIconAtlasResTid, sprIcon, tempDTCharacterInfo.strIconName02);
       
        lbl_rank.text = userData.rank + GameDataManager.GetClass().GetStaticText((int)the_nine_define. E_STATIC_TEXT_GROUP3.rank);
        lbl_name.text = userData.nickname;
        // Damage is prefixed with the acc_dmg static text and comma-formatted by SetCountComma.
        lbl_acc_dmg.text = GameDataManager.GetClass().GetStaticText((int)the_nine_define. E_STATIC_TEXT_GROUP3.acc_dmg) + UtilityEx.SetCountComma(userData.total_damage);
    }

    public void Selected(bool b)
    {
        sprSelect.gameObject.SetActive(b);
    }

}
