/*
 * Requests today's world boss ranking from the server and shows the player's own rank and total
 * damage in this popup. ShowMyWorldBossRanking picks the stage from the server clock's day of week
 * and sends the request. RecvWorldBossInfo handles the reply. It activates the popup when the
 * selected character's entry has a nonzero rank, and otherwise shows a shared OK popup with the
 * content's limit message.
 */
using UnityEngine;
using the_nine_define;
using the_nine_messages;
using the_nine_messages_game_world_boss;
using the_nine_messages_game;
using the_nine_messages_result;

public class LobbyWorldRaidRankingPopup : MonoBehaviour {

    public UILabel lbl_rank;
    public UILabel lbl_damage;
    public CButton btn_close;
    // Use this for initialization
    void Start () {
        // The close button deactivates this object; only a reply with a nonzero rank activates it
        // again.
        btn_close.m_btnFun = Hide;
    }

    void Hide()
    {
        gameObject.SetActive(false);
    }

    public void ShowMyWorldBossRanking()
    {
        // Uses server time rather than the device clock, so the day, and with it the stage,
        // follows the server.
        var nowTime = MainGameManager.GetClass().GetServerTime();
        var dayOfWeek = (int)nowTime.DayOfWeek;
        var info = GameDataManager.GetClass().GetDTWorldRaidStageInfo((the_nine_define.E_DAY_TYPE)dayOfWeek);
        if (info != null)
        {
            // If no stage is defined for today, no request is sent and nothing is shown.
            Singleton<IFunNetworkManager>.Instance.RequestWorldBossInfo(info.nTid, RecvWorldBossInfo);
        }
    }

    void RecvWorldBossInfo(RequestIFun reqIFun)
    {
        // An empty reply returns without showing any popup.
        if (reqIFun.m_objRecv                 == null)
        {
            return;
        }

        var res = reqIFun.m_objRecv as ResWorldBossInfo;
        if (res.result                        == E_PROTO_RESULT.SUCCESS)
        {
            PbufCharacter pbufCharacter = MainGameManager.GetClass().GetSelectedCharacter();
            if (res.ranks != null)
            {
                for (var i = 0; i < res.ranks.Count; i++)
                {
                    // Matches entries by nickname against the selected character's name; if no
                    // entry matches, nothing is shown at all.
                    if (res.ranks[i].nickname == pbufCharacter.name)
                    {
                        // A rank of 0 is treated like having no ranking and leads to the same OK
                        // popup used for failures.
                        if (res.ranks[i].rank != 0)
                        {
                            gameObject.SetActive(true);
                            // The rank uses static text 30000830 as its format, while the damage
                            // is shown as the formatted number alone.
                            lbl_rank.text = string.Format(GameDataManager.GetClass().GetStaticText(30000830), res.ranks[i].rank.SetCountComma());
                            lbl_damage.text = string.Format("{0}", res.ranks[i].total_damage.SetCountComma());
                        }
                        else
                        {
                            var dtContent = GameDataManager.GetClass().GetDTContentInfoByType(E_CONTENT_TYPE.SPQ_ATTACK);
                            var okPopup = SystemCommonPopupManager.Instance.GetPopup<OKPopup>();
                            if (okPopup != null)
                            {
                                okPopup.Show(null, GameDataManager.GetClass().GetText(29052), dtContent.GetLImitMessage(), string.Empty);
                            }
                        }
                    }
                }
            }
            else
            {
                // A successful reply with no ranks list shows the same notice, using title text
                // 29052 and the SPQ_ATTACK content's limit message.
                var dtContent = GameDataManager.GetClass().GetDTContentInfoByType(E_CONTENT_TYPE.SPQ_ATTACK);
                var okPopup = SystemCommonPopupManager.Instance.GetPopup<OKPopup>();
                if (okPopup != null)
                {
                    okPopup.Show(null, GameDataManager.GetClass().GetText(29052), dtContent.GetLImitMessage(), string.Empty);
                }
            }
        }
        else
        {
            // Any result other than SUCCESS also ends in this notice rather than a separate error
            // message.
            var dtContent = GameDataManager.GetClass().GetDTContentInfoByType(E_CONTENT_TYPE.SPQ_ATTACK);
            var okPopup = SystemCommonPopupManager.Instance.GetPopup<OKPopup>();
            if (okPopup != null)
            {
                okPopup.Show(null, GameDataManager.GetClass().GetText(29052), dtContent.GetLImitMessage(), string.Empty);
            }
        }
    }
}
