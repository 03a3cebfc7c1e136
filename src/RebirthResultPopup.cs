/*
 * Shows a character's rebirth count and level before and after a rebirth. Init must run before
 * Show, because it caches the confirm button and four labels from fixed child paths that Show then
 * fills from the selected character before playing the sequencer. While the popup is enabled, four
 * UI atlas materials stay loaded, and they are released on disable. The confirm button routes to
 * Hide, which sends a town-entry request and resets the lobby sub-type.
 */
using the_nine_messages_game;
using UnityEngine;
using WellFired;

public class RebirthResultPopup : MonoBehaviour
{
    public USSequencer m_sequencer;

    private CButton _btnConfirm;

    private UILabel _lblPrevRebirthCount;
    private UILabel _lblCurrentRebirthCount;
    private UILabel _lblPrevRebirthLevel;
    private UILabel _lblCurrentRebirthLevel;

    void OnEnable()
    {
        UIAtlasManager.Instance.LoadUIAtlasMat(E_ATLAS_TYPE.InvenAtlas, false);
        UIAtlasManager.Instance.LoadUIAtlasMat(E_ATLAS_TYPE.InGameAtlas, false);
        UIAtlasManager.Instance.LoadUIAtlasMat(E_ATLAS_TYPE.ItemLevelupEffectAtlas, false);
        UIAtlasManager.Instance.LoadUIAtlasMat(E_ATLAS_TYPE.ChallengePvpEffectAtlas, false);
    }

    void OnDisable()
    {
        // Unloading is skipped entirely when the atlas manager instance is null.
        if (UIAtlasManager.Instance != null)
        {
            UIAtlasManager.Instance.UnLoadUIAtlasMat(E_ATLAS_TYPE.InvenAtlas);
            UIAtlasManager.Instance.UnLoadUIAtlasMat(E_ATLAS_TYPE.InGameAtlas);
            UIAtlasManager.Instance.UnLoadUIAtlasMat(E_ATLAS_TYPE.ItemLevelupEffectAtlas);
            UIAtlasManager.Instance.UnLoadUIAtlasMat(E_ATLAS_TYPE.ChallengePvpEffectAtlas);
        }
    }
    
    public void Init()
    {
        _btnConfirm = transform.FindChild("panel_rebirth_count/btn_confirm").GetComponent<CButton>();
        // Pressing confirm calls Hide through this callback.
        _btnConfirm.m_btnFun = Hide;

        _lblPrevRebirthCount = transform.FindChild("panel_rebirth_count/lbl_prev_rebirth_count").GetComponent<UILabel>();
        _lblCurrentRebirthCount = transform.FindChild("panel_rebirth_count/lbl_current_rebirth_count").GetComponent<UILabel>();
        _lblPrevRebirthLevel = transform.FindChild("panel_rebirth_count/lbl_prev_rebirth_level").GetComponent<UILabel>();
        _lblCurrentRebirthLevel = transform.FindChild("panel_rebirth_count/lbl_current_rebirth_level").GetComponent<UILabel>();
    }

    public void Show()
    {
        gameObject.SetActive(true);

        PbufCharacter character = MainGameManager.GetClass().GetSelectedCharacter();

        // The previous count is derived as one less than the current count. For example,
        // rebirth_count 3 formats 2 here and 3 on the next line, using the same static text
        // template.
        _lblPrevRebirthCount.text = string.Format(GameDataManager.GetClass().GetStaticText(30000943), (character.rebirth_count - 1));
        _lblCurrentRebirthCount.text = string.Format(GameDataManager.GetClass().GetStaticText(30000943), character.rebirth_count);
        // The previous level is computed rather than stored. With rebirth_count 3 it is 100 + 10 *
        // 2 = 120.
        _lblPrevRebirthLevel.text = (100 + 10 * (character.rebirth_count - 1)).ToString();
        _lblCurrentRebirthLevel.text = character.level.ToString();

        // 연출 시작
        m_sequencer.Play();
    }

    public void Hide()
    {
        // The body runs only while the popup is active, so calling Hide on an inactive popup sends
        // no request.
        if (gameObject.activeSelf)
        {
            // 마을 원복을 위해 마을 입장 프로토콜 전송
            Singleton<IFunNetworkManager>.Instance.SendEnterTown(MainGameManager.GetClass().GetSelectedCharacter().town_tid);

            // 송신 카운팅을 방지하기 위해 기본값으로 변경하도록 함
            // (픽미업 UI 는 머티리얼 로딩을 방지하기 위해 송신 원복은 하지 않도록 함)
            MainGameManager.GetClass().m_lobbyStartSubType = E_LOBBY_UI_SUB_TYPE.BASE;
        }
    }
}
