/*
 * Shows the player's character in a tutorial panel, with its name, a tip description and an icon
 * sprite, and passes the quit button press to a callback set through OnBtnCallback.
 * UpdateTutorialCharacter loads the icon atlas only when the icon changed, then calls
 * UpdateCharTutorial to fill the labels and cache charInfo. buffIconName works with OnEnable and
 * OnDisable so an atlas is unloaded on disable only if one was loaded. GetCharName returns an
 * empty string until UpdateCharTutorial has run.
 */
using UnityEngine;
using System;
using the_nine_define;

public class Panel_Battle_TutorialChar : MonoBehaviour
{
    [SerializeField] UILabel _lblCharName;
    [SerializeField] UILabel _lblCharDesc;
    [SerializeField] CButton _btnQuit;
    [SerializeField] UISprite _sprCharIcon;
    [SerializeField] GameObject _goTopMenu;

    DTCharacterInfo charInfo;
    private Action eventQuit;

    string buffIconName = string.Empty;

    // Use this for initialization
    void Start()
    {
        // The button is bound once here; the callback can arrive later, and until then
        // OnBtnTutorialQuit does nothing.
        _btnQuit.m_btnFun = OnBtnTutorialQuit;
    }

    void OnEnable()
    {
        buffIconName = string.Empty;
    }

    void OnDisable()
    {
        if (UIAtlasManager.Instance != null && buffIconName.Length > 0)
        {
            // Enum.Parse needs the atlas name to equal an E_ATLAS_TYPE member name, otherwise it
            // throws.
            UIAtlasManager.Instance.UnLoadUIAtlasMat((E_ATLAS_TYPE)Enum.Parse(typeof(E_ATLAS_TYPE), _sprCharIcon.atlas.name));
        }
    }

    /// <summary>
    /// 캐릭터 타입에 따라서 테이블 데이터를 갱신
    /// </summary>
    public void UpdateTutorialCharacter()
    {
        // 나의 캐릭터 정보 불러오기
        NetUserInfo netUserInfo = MainGameManager.GetClass().NetUserInfoMine;

        // The icon uses the selected character's char_id, whereas the labels in UpdateCharTutorial
        // use my_character_idx.
        var pbufChar = netUserInfo.User.GetSelectedCharacter();
        var dtChar = GameDataManager.GetClass().GetDTCharacterInfo(pbufChar.char_id);

        // Reloads the atlas only when strIconName03 differs from the icon already loaded since
        // enable.
        if (!buffIconName.Equals(dtChar.strIconName03))
        {
            var dtResourceInfo = GameDataManager.GetClass().GetDTResourcesInfo(dtChar.nIconAtlasResTid);

            UIAtlas atlas = null;
            UIAtlasManager.Instance.LoadUIAtlasMatCopyString(dtResourceInfo.StrFileName, ref atlas);

            _sprCharIcon.atlas = atlas;
            _sprCharIcon.spriteName = dtChar.strIconName03;

            buffIconName = dtChar.strIconName03;
        }

        UpdateCharTutorial();
    }

    /// <summary>
    /// 캐릭터에 따라서 튜토리얼 캐릭터 정보를 갱신한다
    /// </summary>
    public void UpdateCharTutorial()
    {
        // 나의 이름을 출력할 때 기본 캐릭터 정보(char) 로부터 캐릭터 명을 얻는다.
        E_CHAR_JOB_TYPE eID = (E_CHAR_JOB_TYPE)(MainGameManager.GetClass().NetUserInfoMine.User.my_character_idx - 1);
        // The job type is the index minus one, so index 1 maps to enum value 0, while the
        // character info on the next line uses the index unchanged.
        DTBattleTutorialCharacterInfo dtBasicInfo = GameDataManager.GetClass().GetDTTutorialCharacterInfo(eID);

        charInfo = GameDataManager.GetClass().GetDTCharacterInfo(MainGameManager.GetClass().NetUserInfoMine.User.my_character_idx);
        _lblCharName.text = GameDataManager.GetClass().GetText(charInfo.nTidCharName);
        _lblCharDesc.text = GameDataManager.GetClass().GetText(dtBasicInfo._nTipDesc);
    }

    /// <summary>
    /// 종료 이벤트를 맴버 변수에 저장한다
    /// </summary>
    public void OnBtnCallback(Action eventQuit)
    {
        this.eventQuit = eventQuit;
    }

    public void OnBtnTutorialQuit()
    {
        if (eventQuit != null) eventQuit();
    }

    /// <summary>
    /// charInfo is null until UpdateCharTutorial has run.
    /// </summary>
    public string GetCharName() {
        if (charInfo == null)
            return string.Empty;
        return GameDataManager.GetClass().GetText(charInfo.nTidCharName);
    }

    public void HideCharacterDesc()
    {
        _lblCharDesc.gameObject.SetActive(false);
    }

    public void ShowCharacterDesc()
    {
        _lblCharDesc.gameObject.SetActive(true);
    }

    public void HideTopMenu()
    {
        _goTopMenu.SetActive(false);
    }
}
