/*
 * Shows a battle tutorial speech panel that displays a character line with either an atlas sprite
 * icon or a portrait texture, and forwards Next and Quit button presses to callbacks the caller
 * supplies. Both SetTutorialData overloads open the talk box, set the text and register the Next
 * callback, while SetQuitEvent reveals and wires the quit button. buffIconName remembers the
 * sprite loaded since the panel was enabled, so the same icon is not loaded twice and OnDisable
 * unloads an atlas only when one was loaded. Portraits come from Resources or from an asset
 * bundle, depending on the game's local loading mode.
 */
using UnityEngine;
using System;

public class Panel_Battle_Tutorial : MonoBehaviour
{
    [SerializeField] UISprite _sprCharIcon;
    [SerializeField] UILabel _lblCharTalk;
    [SerializeField] CButton _btnNext;
    [SerializeField] CButton _btnQuit;
    [SerializeField] GameObject _goCharTalk;
    [SerializeField] UITexture _texCharIcon;
    [SerializeField] UITexture _texCenterCharIcon;
	[SerializeField] GameObject _goCharIconWrap;

    Action eventNext;
    Action eventQuit;

    /// <summary>
    /// Empty means no icon atlas has been loaded since OnEnable; a non-empty value names the sprite
    /// currently shown.
    /// </summary>
    string buffIconName = string.Empty;

    void OnEnable()
    {
        // Clearing this on enable makes the next SetTutorialData load the atlas again, since
        // OnDisable unloads it.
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
    /// 튜토리얼 데이터 셋팅
    /// </summary>
    /// <param name="talk"></param>
    /// <param name="dtcharInfo"></param>
    /// <param name="eventNext"></param>
    public void SetTutorialData(String talk, DTCharacterInfo dtcharInfo, Action eventNext)
    {
        _goCharTalk.SetActive(true);
        _lblCharTalk.text = talk;

        // Skips the atlas load when the same icon is asked for again, as with two lines in a row
        // from one character.
        if (!buffIconName.Equals(dtcharInfo.strIconName02))
        {
            var dtResourceInfo = GameDataManager.GetClass().GetDTResourcesInfo(dtcharInfo.nIconAtlasResTid);

            UIAtlas atlas = null;
            // atlas starts null and is filled through the ref argument.
            UIAtlasManager.Instance.LoadUIAtlasMatCopyString(dtResourceInfo.StrFileName, ref atlas);

            _sprCharIcon.atlas = atlas;
            _sprCharIcon.spriteName = dtcharInfo.strIconName02;

            buffIconName = dtcharInfo.strIconName02;
        }

        // Each call rebinds the button and replaces eventNext, so only the latest callback runs.
        _btnNext.m_btnFun = OnBtnBattleNext;
        this.eventNext = eventNext;
    }

    /// <summary>
    /// 튜토리얼 데이터 셋팅
    /// </summary>
    /// <param name="dtData"></param>
    /// <param name="eventNext"></param>
    public void SetTutorialData(DTBattleTutorialTalk.CharacterAppearTalk dtData, Action eventNext)
    {
        _goCharTalk.SetActive(true);
        SetTalk(dtData);

        _btnNext.m_btnFun = OnBtnBattleNext;
        this.eventNext = eventNext;
    }

    /// <summary>
    /// 튜토리얼 종료 이벤트 셋팅
    /// </summary>
    /// <param name="eventQuit"></param>
    public void SetQuitEvent(Action eventQuit)
    {
        _btnQuit.gameObject.SetActive(true);
        _btnQuit.m_btnFun = OnBtnBattleQuit;

        this.eventQuit = eventQuit;
    }

    public void SetTalk(String talk)
    {
        _lblCharTalk.text = talk;
    }

    public void SetTalk(DTBattleTutorialTalk.CharacterAppearTalk dtData)
    {
		// Turns the side wrap on and both single icons off, so the switch below only has to enable
		// the one variant it needs.
		_goCharIconWrap.SetActive (true);
        _texCenterCharIcon.gameObject.SetActive(false);
        _sprCharIcon.gameObject.SetActive(false);

        GameDataManager GDM = GameDataManager.GetClass();
        _lblCharTalk.text = GDM.GetText(dtData._Dialogue_text);
        // Both textures get the same portrait, which loads it twice, so either placement is ready.
        _texCharIcon.mainTexture = GetPortraitTexture(dtData._PortraitTextureTid);
        _texCenterCharIcon.mainTexture = GetPortraitTexture(dtData._PortraitTextureTid);

		// Scale (1,1,1) leaves the side portrait as drawn; Right mirrors it with x = -1. Center
		// hides the wrap and shows the centre texture, leaving the scale at 1.
		Vector3 p = new Vector3 (1f, 1f, 1f);
        switch (dtData._PortraitPos)
        {
		case (int)ePortraitPosition.Center:
            _goCharIconWrap.SetActive(false);
            _texCenterCharIcon.gameObject.SetActive(true);
            break;
		case (int)ePortraitPosition.Right:
			p = new Vector3 (-1f, 1f, 1f);
            break;
        }
		_goCharIconWrap.transform.localScale = p;
    }

    /// <summary>
    /// Returns null when the resource info is missing, when the load finds nothing, or when the
    /// object is not a Texture, because of the as cast.
    /// </summary>
    public Texture GetPortraitTexture(int nPortraitResTid)
    {
        DTResourcesInfo info = GameDataManager.GetClass().GetDTResourcesInfo(nPortraitResTid);
        if (info != null)
        {
            if (MainGameManager.GetClass().m_bLocalResLoadMode)
            {
                var resObj = Resources.Load(info.GetResourceFullPath());
                if (resObj != null) return resObj as Texture;
            }
            else
            {
                var obj = AssetBundleManager.GetClass().LoadObj(info.StrAsserBundlName, info.StrFileName);
                if (obj != null) return obj as Texture;
            }
        }
        return null;
    }

    void OnBtnBattleNext()
    {
        if (eventNext != null) eventNext();
    }

    void OnBtnBattleQuit()
    {
        if (eventQuit != null) eventQuit();
    }

    /// <summary>
    /// 파괴될때 초기화한다
    /// </summary>
    void OnDestroy()
    {
        // Drops the callbacks and texture references held by the panel when it is destroyed.
        eventNext = null;
        eventQuit = null;
        _texCenterCharIcon.mainTexture = null;
        _texCharIcon.mainTexture = null;
    }
}
