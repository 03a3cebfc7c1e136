/*
 * Row of the rank list that shows one entry's rank, nickname and comma-formatted total damage, and
 * tints all three labels when the entry belongs to the logged-in user. Init must run before
 * SetData because it caches the labels and blanks them. SetData with null blanks them again.
 */
using UnityEngine;
using the_nine_messages;
using the_nine_messages_game_stone_smash;

public class StoneSmashRankSlot : MonoBehaviour 
{
	#region 변수

	private UILabel _lblRank;
	private UILabel _lblName;
	private UILabel _lblScore;

	#endregion

	public void Init() {
		_lblRank = transform.FindChild ("lbl_rank").GetComponent<UILabel> ();
		_lblName = transform.FindChild ("lbl_name").GetComponent<UILabel> ();
		_lblScore = transform.FindChild ("lbl_score").GetComponent<UILabel> ();

		_lblRank.text = string.Empty;
		_lblName.text = string.Empty;
		_lblScore.text = string.Empty;
	}


	public void SetData(PbufStoneSmashRankListUnit userData)
	{
        if (userData != null)
        {
            _lblRank.text = userData.rank + GameDataManager.GetClass().GetStaticText((int)the_nine_define.E_STATIC_TEXT_GROUP3.rank);
            _lblName.text = userData.nickname;
            _lblScore.text = UtilityEx.SetCountComma(userData.total_damage);


            string uid;
            uid = MainGameManager.GetClass().NetUserInfoMine.User.uid;
            // A CompareTo result of 0 between the two uids marks the player's own row.
            bool bMyData = uid.CompareTo(userData.user_uid) == 0 ? true : false;
            Color tempColor = new Color(255f, 255.0f, 255.0f, 0.8f); // 기본
            if(bMyData)
            {
                // The player's own row gets the highlight color, and every other row keeps the
                // default color set just above.
                tempColor = new Color(252 / 255f, 255f, 0 / 255f, 0.8f);
            }


            _lblRank.color = tempColor;
            _lblName.color = tempColor;
            _lblScore.color = tempColor;
        }
        else
        {
            _lblRank.text = string.Empty;
            _lblName.text = string.Empty;
            _lblScore.text = string.Empty;
        }


    }
}
