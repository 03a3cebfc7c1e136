/*
 * Fills one reward icon from a game data entry. Each Set method handles one item kind, records its
 * id and category for the info popup, and sets grade label and sprite, icon and name. Kinds
 * without a grade (money, ticket, random item) clear the grade text and show grade sprite 0. Every
 * setter except SetJewelIcon hides the whole icon when passed null. The atlas of spr_icon is
 * loaded and unloaded with the object's active state by parsing the atlas name as an E_ATLAS_TYPE
 * member.
 */
using UnityEngine;

public class RewardIcon : MonoBehaviour
{
    public UISprite spr_icon;
    public UISprite[] spr_grade;
    public UILabel lbl_grade;
    public UILabel lbl_name;
    public UILabel lbl_count;
    public UISprite spr_ablityType;

    private int tId;
    private the_nine_define.E_CATEGORY_TYPE eType;
    public CButton btn_info;//info 버튼


    private void OnDisable()
    {
        if (UIAtlasManager.Instance != null)
        {
            // The atlas name is read at each call, so disabling releases whatever atlas spr_icon
            // holds then; Enum.Parse throws ArgumentException for a name that is not an
            // E_ATLAS_TYPE member.
            UIAtlasManager.Instance.UnLoadUIAtlasMat((E_ATLAS_TYPE)System.Enum.Parse(typeof(E_ATLAS_TYPE), spr_icon.atlas.name));
        }
    }
    private void OnEnable()
    {
        UIAtlasManager.Instance.LoadUIAtlasMat((E_ATLAS_TYPE)System.Enum.Parse(typeof(E_ATLAS_TYPE), spr_icon.atlas.name));
    }

    private void Start()
    {
        // The info button is optional; without it the icon opens no popup.
        if (btn_info != null)
        {
            btn_info.m_btnFun = ShowInfo;
        }
    }

    private void ShowInfo()
    {

        // Uses the tId and eType recorded by the most recent Set call.
        SystemCommonPopupManager.Instance.GetPopup<GeneralItemInfoPopup>().Show(tId, eType);
    }

    public void SetJewelIcon(DTJewelInfo info)
    {
        // Unlike the other setters this neither checks for null nor activates the object; the
        // grade text is the grade's colour markup followed by its localized name.
        lbl_grade.text = UtilityEx.GetItemGradeColorText((int)info.m_jewelGrade) + GameDataManager.GetClass().GetEnumText(info.m_jewelGrade);
        GradeSetting((int)info.m_jewelGrade);

        tId = info.nTid;
        eType = the_nine_define.E_CATEGORY_TYPE.JEWEL;
        UtilityEx.SetAtlasAndSpr(info.nResTIdForIconAtlas, spr_icon, info.strIconName);
        if (lbl_name != null)
        {
            lbl_name.text = info.GetItemName();
        }
    }

    public void SetConsumeItemIcon(DTConsumeItemInfo info)
    {
        if (info != null)
        {
            this.gameObject.SetActive(true);
            tId = info.nTid;
            eType = the_nine_define.E_CATEGORY_TYPE.CONSUM;
            lbl_grade.text = UtilityEx.GetItemGradeColorText((int)info.m_grade) + GameDataManager.GetClass().GetEnumText(info.m_grade);
            GradeSetting((int)info.m_grade);
            UtilityEx.SetAtlasAndSpr(info.nIconAtlasId, spr_icon, info.strIconName);

            if (lbl_name != null)
            {
                lbl_name.text = info.GetItemName();
            }
        }
        else
            this.gameObject.SetActive(false);
    }

    public void SetSkillBookIcon(DTSkillbookInfo info)
    {
        if (info != null)
        {
            this.gameObject.SetActive(true);
            tId = info.nTid;
            eType = the_nine_define.E_CATEGORY_TYPE.SKILLBOOK;
            lbl_grade.text = UtilityEx.GetItemGradeColorText((int)info.m_gradeType) + GameDataManager.GetClass().GetEnumText(info.m_gradeType);
            GradeSetting((int)info.m_gradeType);
            UtilityEx.SetAtlasAndSpr(info.itemIconAtlas, spr_icon, info.itemIconNameId);
            if (lbl_name != null)
            {
                lbl_name.text = info.GetItemName();
            }

            // Skill books also show an ability-type icon, chosen by casting useEffectTid to
            // E_ABILITY_TYPE; icons without spr_ablityType skip it.
            if (spr_ablityType != null)
            {
                spr_ablityType.gameObject.SetActive(true);
                DTAbilityTextInfo abilityInfo = GameDataManager.GetClass().GetDTAbilityTextInfo((the_nine_define.E_ABILITY_TYPE)info.useEffectTid);
                UtilityEx.SetAtlasAndSpr(abilityInfo.nResIdForItemIconAtlas, spr_ablityType, abilityInfo.strIconName);
            }

        }
        else
            this.gameObject.SetActive(false);
    }

    public void SetEquipItemInfo(DTEquipItemInfo info)
    {
        if (info != null)
        {
            this.gameObject.SetActive(true);
            tId = info.nTid;
            eType = the_nine_define.E_CATEGORY_TYPE.EQUIP;
            lbl_grade.text = UtilityEx.GetItemGradeColorText((int)info.m_grade) + GameDataManager.GetClass().GetEnumText(info.m_grade);
            GradeSetting((int)info.m_grade);
            UtilityEx.SetAtlasAndSpr(info.nResIdForItemIconAtlas, spr_icon, info.strIconName);

            if (lbl_name != null)
            {
                lbl_name.text = info.GetItemName();
            }
        }
        else
            this.gameObject.SetActive(false);
    }

    public void SetMoneyItemInfo(DTMoneyInfo info)
    {
        if (info != null)
        {
            this.gameObject.SetActive(true);
            tId = info.nTid;
            eType = the_nine_define.E_CATEGORY_TYPE.MONEY;

            // Currencies carry no grade, so the label is cleared and GradeSetting(0) leaves only
            // spr_grade[0] visible.
            lbl_grade.text = string.Empty;
            GradeSetting(0);
            UtilityEx.SetAtlasAndSpr(info.nIconAtlasId02, spr_icon, info.strIconName02);

            if (lbl_name != null)
            {
                lbl_name.text = info.GetName();
            }
        }
        else
            this.gameObject.SetActive(false);
    }
    public void SetTicketItemInfo(DTTicketInfo info)
    {
        if (info != null)
        {
            this.gameObject.SetActive(true);
            tId = info.nTid;
            eType = the_nine_define.E_CATEGORY_TYPE.TICKET;

            lbl_grade.text = string.Empty;
            GradeSetting(0);
            UtilityEx.SetAtlasAndSpr(info.nIconAtlasId02, spr_icon, info.strIconName02);

            if (lbl_name != null)
            {
                lbl_name.text = info.GetName();
            }
        }
        else
            this.gameObject.SetActive(false);
    }

    public void SetGachaItemInfo(DTRandomItemInfo info)
    {
        if (info != null)
        {
            this.gameObject.SetActive(true);
            tId = info.nTid;
            eType = the_nine_define.E_CATEGORY_TYPE.RXGACHA;

            lbl_grade.text = string.Empty;
            GradeSetting(0);

            if (lbl_name != null)
            {
                lbl_name.text = info.GetItemName();
            }
            UtilityEx.SetAtlasAndSpr(info.nResIDForItemIconAtlas, spr_icon, info.strIconName);

        }
        else
            this.gameObject.SetActive(false);
    }

    private void GradeSetting(int grade)
    {
        // Activates only spr_grade[grade]: grade 3 with five sprites shows index 3 and hides the
        // rest, and a grade at or beyond the array length hides them all.
        for (int i = 0; i < spr_grade.Length; ++i)
        {
            if (grade == i)
            {
                spr_grade[i].gameObject.SetActive(true);
            }
            else
            {
                spr_grade[i].gameObject.SetActive(false);
            }
        }
    }
 }
