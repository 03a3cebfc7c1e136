/*
 * Runs the lobby's weapon blessing screen, which holds one slot view per soul stone type and a
 * shared equip popup. The object registers itself as a static instance that the slots use to read
 * the selected uid and to open the popup. Show loads the background and swaps the sub top bar
 * backgrounds. It then refreshes every slot with the current equip mode, while OnEnable and
 * OnDisable load and release the screen's UI atlases. A slot's equip press goes through
 * ShowPopupEquipWeaponBlassing, which also stores the soul stone type that PlaySinsuSoud later
 * uses to pick a sound.
 */
using UnityEngine;
using System.Collections;

using the_nine_define;
using the_nine_messages_game_item;

public class WeaponBlessingBaseController : LobbyUIControllerBase
{
    /// <summary>
    /// Set in both OnAwake and Init and cleared in OnDestroy, so GetClass returns null once this
    /// object is destroyed.
    /// </summary>
    private static WeaponBlessingBaseController s_instance = null;

    /// <summary>
    /// InitData calls SetSlotInfo on every entry in array order, so each entry must be assigned.
    /// </summary>
    public WeaponBlessingSlotInfo[] m_slots;
    /// <summary>
    /// Passed to each slot by InitData; slots ignore equip button presses while it is false.
    /// </summary>
    public bool m_bEquipMode = false;
    /// <summary>
    /// Compared with each slot's soul stone slot uid; a match switches that slot's button label and
    /// makes its equip press open the popup in unequip mode.
    /// </summary>
    public string m_equipModeSelectItemUId = null;


    public PopupEquipWeaponBlessing m_popupEquip;
    /// <summary>
    /// Written only by ShowPopupEquipWeaponBlassing; until then it holds the enum's default value.
    /// </summary>
    E_SOULSTONE_TYPE e_WeaponBlassing_type;

    public UITexture Sprite_back;

    public override E_LOBBY_UI_SUB_TYPE UI_TYPE
    {
        get { return E_LOBBY_UI_SUB_TYPE.WEAPON_BLESSING; }
    }

    /// <summary>
    /// Drops slot and popup references and the static instance so slots calling GetClass afterwards
    /// get null.
    /// </summary>
    void OnDestroy()
    {
        for (int i = 0; i < m_slots.Length; i++)
        {
            m_slots[i] = null;
        }
        m_popupEquip = null;
        s_instance = null;
    }

    public static WeaponBlessingBaseController GetClass()
    {
        return s_instance;
    }


    protected override void OnAwake()
    {
        base.OnAwake();
        s_instance = this;
    }


    protected override void OnStart()
    {
        base.OnStart();
    }

    public override void Init()
    {
        s_instance = this;
    }

    public override void Show()
    {
        base.Show();

        // Loaded by path on each Show; OnDisable clears it before Resources.UnloadUnusedAssets so
        // the texture can be released.
        Sprite_back.mainTexture = Resources.Load("Textures/UIBG/bg_party") as Texture;

        if (LobbySubTopBarController.GetClass() != null)
        {
            // Index 0 is hidden and index 1 shown here; Hide reverses both.
            LobbySubTopBarController.GetClass().sub_bg[0].SetActive(false);
            LobbySubTopBarController.GetClass().sub_bg[1].SetActive(true);
            LobbySubTopBarController.GetClass().InitSubTypeInfo();
        }

        // Runs after the top bar setup so every slot shows the selected character's current soul
        // stone data.
        InitData();

        Singleton<TutorialManager>.Instance.PlayTutorial(eMain_Tutorial_Steps.Use_Soul_Stone);
    }

    /// <summary>
    /// Releases the same nine atlases OnEnable loads; unlike OnEnable it checks that the atlas
    /// manager exists.
    /// </summary>
    void OnDisable()
    {
        Sprite_back.mainTexture = null;

        if (UIAtlasManager.Instance != null)
        {
            UIAtlasManager.Instance.UnLoadUIAtlasMat(E_ATLAS_TYPE.GeneralItemInfoPopup);
            UIAtlasManager.Instance.UnLoadUIAtlasMat(E_ATLAS_TYPE.WeaponBlessingAtlas);
            UIAtlasManager.Instance.UnLoadUIAtlasMat(E_ATLAS_TYPE.ef_mark);
            UIAtlasManager.Instance.UnLoadUIAtlasMat(E_ATLAS_TYPE.ef_ground01);

            UIAtlasManager.Instance.UnLoadUIAtlasMat(E_ATLAS_TYPE.ItemLevelupEffectAtlas);
            UIAtlasManager.Instance.UnLoadUIAtlasMat(E_ATLAS_TYPE.ItemGradeupEffectAtlas);

            UIAtlasManager.Instance.UnLoadUIAtlasMat(E_ATLAS_TYPE.SkillBookLevelUpEffectAtlas);
            UIAtlasManager.Instance.UnLoadUIAtlasMat(E_ATLAS_TYPE.ItemGradeupSequenceAtlas);
            UIAtlasManager.Instance.UnLoadUIAtlasMat(E_ATLAS_TYPE.ConsumeEffectAtlas);

        }
        // Frees assets left unreferenced, including the background texture cleared above.
        Resources.UnloadUnusedAssets();

    }

    void OnEnable()
    {
        UIAtlasManager.Instance.LoadUIAtlasMat(E_ATLAS_TYPE.GeneralItemInfoPopup);
        UIAtlasManager.Instance.LoadUIAtlasMat(E_ATLAS_TYPE.WeaponBlessingAtlas);
        UIAtlasManager.Instance.LoadUIAtlasMat(E_ATLAS_TYPE.ef_mark);
        UIAtlasManager.Instance.LoadUIAtlasMat(E_ATLAS_TYPE.ef_ground01);

        UIAtlasManager.Instance.LoadUIAtlasMat(E_ATLAS_TYPE.ItemLevelupEffectAtlas);
        UIAtlasManager.Instance.LoadUIAtlasMat(E_ATLAS_TYPE.ItemGradeupEffectAtlas);

        UIAtlasManager.Instance.LoadUIAtlasMat(E_ATLAS_TYPE.SkillBookLevelUpEffectAtlas);
        UIAtlasManager.Instance.LoadUIAtlasMat(E_ATLAS_TYPE.ItemGradeupSequenceAtlas);
        UIAtlasManager.Instance.LoadUIAtlasMat(E_ATLAS_TYPE.ConsumeEffectAtlas);

    }

    public override void Hide()
    {
        base.Hide();

        KeyListener.GetClass().isPlaySequence = false;

        if (LobbySubTopBarController.GetClass() != null)
        {
            LobbySubTopBarController.GetClass().sub_bg[0].SetActive(true);
            LobbySubTopBarController.GetClass().sub_bg[1].SetActive(false);
        }

        // Only in the lobby scene, and only when the inventory was the sub screen before this one,
        // selection returns to the inventory.
        if (MainGameManager.GetClass().m_nowSceneType == E_SCENE_TYPE.LOBBY)
        {

            if (LobbySceneUIManager.GetClass().m_beforeSelectUISubType == E_LOBBY_UI_SUB_TYPE.INVEN)
            {
                LobbySceneUIManager.GetClass().SetNowSelectUISubType(E_LOBBY_UI_SUB_TYPE.INVEN);
            }
        }
    }

    public void InitData()
    {
        for (int i = 0; i < m_slots.Length; i++)
        {
            m_slots[i].SetSlotInfo(m_bEquipMode);
        }
    }

    /// <summary>
    /// Plays a sound for the type last passed to ShowPopupEquipWeaponBlassing; any type other than
    /// the three checked plays nothing.
    /// </summary>
    public void PlaySinsuSoud()
    {
        if (e_WeaponBlassing_type == E_SOULSTONE_TYPE.SHOUT)
        {
            SoundFXManager.GetClass().PlayFx(54000010, true);
        }
        else if (e_WeaponBlassing_type == E_SOULSTONE_TYPE.SLEEP)
        {
            SoundFXManager.GetClass().PlayFx(59200110, true);
        }
        else if (e_WeaponBlassing_type == E_SOULSTONE_TYPE.BITE)
        {
            SoundFXManager.GetClass().PlayFx(59300100, true);
        }
    }



    public void SetEquipItemInfo(DTEquipItemInfo itemInfo)
    {
        m_popupEquip.m_itemInfo = itemInfo;
    }

    /// <summary>
    /// Stores the type for both the popup and PlaySinsuSoud even when bShow is false, so hiding
    /// also overwrites the stored type and unequip flag.
    /// </summary>
    public void ShowPopupEquipWeaponBlassing(bool bShow, E_SOULSTONE_TYPE type, bool bUnEquip)
    {
        e_WeaponBlassing_type = type;
        m_popupEquip.m_soulStoneType = type;
        m_popupEquip.m_bUnEquip = bUnEquip;
        m_popupEquip.gameObject.SetActive(bShow);
    }

    /// <summary>
    /// Waits one second and then ends without any other effect.
    /// </summary>
    IEnumerator SetOrderActive()
    {
        yield return new WaitForSeconds(1.0f);
    }
}
