using UnityEngine;

public class PartyDungeonBase : MonoBehaviour {
    public GameObject obj_open_effect;
    public GameObject obj_lockDg;
    public CButton btn_enter;
    public UILabel lbl_title_name;

    /// <summary>
    /// Stage index used by Show to look up the title text and by ShowInfo to choose which stage the
    /// info panel opens; it defaults to 0.
    /// </summary>
    public int boju_type = 0;

    void Start() {
        // Clicking the enter button calls ShowInfo.
        btn_enter.m_btnFun = ShowInfo;

        PartyRaidController.GetClass().m_infoDungeon.Init();
    }

    public void Init() {
        obj_lockDg.SetActive(false);
        // Shows the entry as unlocked by hiding the lock overlay and turning on the open effect.
        obj_open_effect.SetActive(true);
    }

    public void Hide() {
        gameObject.SetActive(false);
    }

    public void Show() {
        gameObject.SetActive(true);

        string text = GameDataManager.GetClass().GetDTAiPartyRaidStageName(boju_type);
        lbl_title_name.text = text;
    }

    private void ShowInfo() {
        // Shows the first sub top bar background and hides the second, then closes the dungeon
        // list and opens the info panel for this stage.
        LobbySubTopBarController.GetClass().sub_bg[0].SetActive(true);
        LobbySubTopBarController.GetClass().sub_bg[1].SetActive(false);

        PartyRaidController.GetClass().DungeonBaseUIClose();
        PartyRaidController.GetClass().m_infoDungeon.Show(boju_type);
    }
}
