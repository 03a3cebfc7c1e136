/*
 * Shows a one-time lobby alert that names today's world raid boss, then fades its sprite in and
 * out until the popup hides itself. Show sets a shared flag on the game manager, so later calls do
 * nothing while the flag stays set. FadeIn and FadeOut schedule each other through tween callbacks
 * and Invoke, and count ends the loop.
 */
using UnityEngine;

public class LobbyWorldRaidPopup : MonoBehaviour {
    public UILabel lbl_popup_msg;
    public UISprite spr_popup;

    /// <summary>
    /// Number of fade-outs started since Show; the popup hides once a fade-out finishes with this
    /// at 3 or more.
    /// </summary>
    public int count = 0;
    /// <summary>
    /// Seconds used for each fade and for the pause between fades; with 1, the third fade-out ends
    /// about 11 seconds after Show.
    /// </summary>
    public float playTime;

    private void OnEnable()
    {
        UIAtlasManager.Instance.LoadUIAtlasMat(E_ATLAS_TYPE.DefenceStageAtlas, false);
    }

    private void OnDisable()
    {
        // Releases the atlas loaded in OnEnable, skipping the call when the manager instance is
        // null.
        if (UIAtlasManager.Instance != null)
        {
            UIAtlasManager.Instance.UnLoadUIAtlasMat(E_ATLAS_TYPE.DefenceStageAtlas);
        }
    }

    /// <summary>
    /// Returns early if the alert was already confirmed or the boss is dead, and otherwise marks
    /// the alert confirmed before showing it.
    /// </summary>
    public void Show()
    {
        if(MainGameManager.GetClass().m_nConfirmWorldRaidAlarm == true)
        {
            return;
        }

        if (MainGameManager.GetClass().m_bWorldBossDead == true)
        {
            return;
        }

        MainGameManager.GetClass().m_nConfirmWorldRaidAlarm = true;

        gameObject.SetActive(true);

        spr_popup.alpha = 0f;
        count = 0;

        // Picks the stage by the device's local day of week; if no stage matches, the label keeps
        // its old text and the stage id is not updated.
        var dayOfWeek = (int)System.DateTime.Now.DayOfWeek;
        var info = GameDataManager.GetClass().GetDTWorldRaidStageInfo((the_nine_define.E_DAY_TYPE)dayOfWeek);
        if (info != null)
        {
            // Wraps the boss name in NGUI color markup so it shows in red inside text 42001.
            var bossMonsterName = string.Format("{0}{1}{2}", "[FF4141]", GameDataManager.GetClass().GetDTMonsterInfo(info.nBossMonsterTid).GetName(), "[-]");
            lbl_popup_msg.text = string.Format(GameDataManager.GetClass().GetText(42001), bossMonsterName);

            MainGameManager.GetClass().m_nNowWorldRaidStageTid = info.nTid;
        }

        FadeIn();
    }

    private void FadeIn()
    {
        var tweenAlpha = spr_popup.GetComponent<TweenAlpha>();
        tweenAlpha.ResetToBeginning();
        tweenAlpha.from = 0f;
        tweenAlpha.to = 1f;
        tweenAlpha.duration = playTime;
        // After fading in, the sprite stays fully visible for playTime before FadeOut starts.
        tweenAlpha.SetOnFinished(() => {
            Invoke("FadeOut", playTime);
        });
        tweenAlpha.PlayForward();
    }

    private void FadeOut()
    {
        count++;

        var tweenAlpha = spr_popup.GetComponent<TweenAlpha>();
        tweenAlpha.ResetToBeginning();
        tweenAlpha.from = 1f;
        tweenAlpha.to = 0f;
        tweenAlpha.duration = playTime;
        tweenAlpha.SetOnFinished(() => {
            Invoke("FadeIn", playTime);

            // count is checked only when a fade-out finishes, so three full in-out cycles play
            // before Hide.
            if (count >= 3)
            {
                Hide();
            }
        });
        tweenAlpha.PlayForward();
    }

    private void Hide()
    {
        gameObject.SetActive(false);
    }
}
