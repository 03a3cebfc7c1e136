/*
 * Shows one item slot with an icon, a count, grade text and a grade background, for equipment,
 * consumables, jewels or skill books. Init finds the child widgets by fixed names. SetIcon calls
 * Init, reads the item's table row from GameDataManager by category and id, and stores the values
 * that the select button later passes to the item info popup.
 */
using UnityEngine;
using System.Collections.Generic;

public class ItemIcon : MonoBehaviour {

    UISprite _iconSprite;
    UILabel _itemCountLabel;
    UILabel _itemGradeLabel;

    List<UISprite> _sprGradeBgList = new List<UISprite>();

    CButton _btnSelect;

    the_nine_define.E_CATEGORY_TYPE _categoryType;
    int _itemTid;
    object _itemObject;

    /// <summary>
    /// Guards Init so that child lookup and button binding happen only on the first call.
    /// </summary>
    bool _needInit = true;

    public void Init() 
    {
        if (_needInit)
        {
            _iconSprite = transform.FindChild("spr_icon").GetComponent<UISprite>();
            _itemCountLabel = transform.FindChild("label_count").GetComponent<UILabel>();
            _itemGradeLabel = transform.FindChild("label_grade").GetComponent<UILabel>();

            // The loop expects a grade_bg/grade_i child for every grade, from 0 up to the enum's
            // field count minus 1.
            int itemTypeCount = UtilityEx.GetEnumFieldCount<the_nine_define.E_ITEM_GRADE>();

            for (int i = 0; i < itemTypeCount; ++i)
            {
                UISprite sprGradeBg = transform.FindChild("grade_bg/grade_" + i).GetComponent<UISprite>();
                sprGradeBg.gameObject.SetActive(false);
                _sprGradeBgList.Add(sprGradeBg);
            }

            _btnSelect = GetComponent<CButton>();
            _btnSelect.m_btnFun = new DeleFuncBtn(SelectButtonPressed);

            _needInit = false;
        }
    }

    public void SetIcon(the_nine_define.E_CATEGORY_TYPE categoryType, int tid, int itemCount, object itemObject)
    {
        Init();

        // Hides the previous item's background, so at most one grade background shows after the
        // branch below.
        for (int i = 0; i < _sprGradeBgList.Count; ++i)
        {
            _sprGradeBgList[i].gameObject.SetActive(false);
        }

        _itemObject = itemObject;
        int iconAtlasId = 0;
        string iconName = string.Empty;

        if (categoryType == the_nine_define.E_CATEGORY_TYPE.EQUIP)
        {
            DTEquipItemInfo info = GameDataManager.GetClass().GetDTEquipItemInfo(tid);

            iconAtlasId = info.nResIdForItemIconAtlas;
            iconName = info.strIconName;

            // The grade value is used both as a text id for the label and as an index into the
            // background list, so it must fall between 0 and the list count minus 1.
            _itemGradeLabel.text = string.Format("{0}{1}", UtilityEx.GetItemGradeColorText((int)info.m_grade), GameDataManager.GetClass().GetText((int)info.m_grade));

            _sprGradeBgList[(int)info.m_grade].gameObject.SetActive(true);
        }
        else if (categoryType == the_nine_define.E_CATEGORY_TYPE.CONSUME_ITEM)
        {
            DTConsumeItemInfo info = GameDataManager.GetClass().GetDTConsumeItemInfo(tid);

            iconAtlasId = info.nIconAtlasId;
            iconName = info.strIconName;

            _itemGradeLabel.text = string.Format("{0}{1}", UtilityEx.GetItemGradeColorText((int)info.m_grade), GameDataManager.GetClass().GetText((int)info.m_grade));

            _sprGradeBgList[(int)info.m_grade].gameObject.SetActive(true);
            _itemCountLabel.text = string.Format("x{0}", itemCount);
        }
        else if (categoryType == the_nine_define.E_CATEGORY_TYPE.JEWEL)
        {
            DTJewelInfo info = GameDataManager.GetClass().GetDTJewelInfo(tid);

            iconAtlasId = info.nResTIdForIconAtlas;
            iconName = info.strIconName;

            _itemGradeLabel.text = string.Format("{0}{1}", UtilityEx.GetItemGradeColorText((int)info.m_jewelGrade), GameDataManager.GetClass().GetText((int)info.m_jewelGrade));

            _sprGradeBgList[(int)info.m_jewelGrade].gameObject.SetActive(true);
        }
        else if (categoryType == the_nine_define.E_CATEGORY_TYPE.SKILL_BOOK)
        {
            DTSkillbookInfo info = GameDataManager.GetClass().GetDTSkillBookInfo(tid);

            iconAtlasId = info.itemIconAtlas;
            iconName = info.itemIconNameId;

            _itemGradeLabel.text = string.Format("{0}{1}", UtilityEx.GetItemGradeColorText((int)info.m_gradeType), GameDataManager.GetClass().GetText((int)info.m_gradeType));

            _sprGradeBgList[(int)info.m_gradeType].gameObject.SetActive(true);
        }

        // If no category matches, the atlas id stays 0, no grade background is shown and the grade
        // label keeps its old text.
        UtilityEx.SetAtlasAndSpr(iconAtlasId, _iconSprite, iconName);

        // Runs after the branches and replaces their text, so a consumable with a count of 3 shows
        // "3" and any count of 1 or less shows nothing.
        _itemCountLabel.text = itemCount > 1 ? itemCount.ToString() : string.Empty;

        // Stored for SelectButtonPressed, which opens the info popup for the last item set here.
        _categoryType = categoryType;
        _itemTid = tid;
    }

    void SelectButtonPressed() 
    {
        // item 정보 표시 창 화면에 보여주기
        SystemCommonPopupManager.Instance.GetPopup<GeneralItemInfoPopup>().Show(_itemTid, _categoryType, _itemObject);
    }
}
