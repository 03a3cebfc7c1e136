/*
 * Shows stats and up to five condition icons for the sub slot. Init caches the child labels and
 * sprites by path, and SetData fills them from a value list and a list of buff ids.
 */
using System.Collections.Generic;
using UnityEngine;

public class EquipSkillSubSlotControl : MonoBehaviour
{
    private UILabel _lblCost;
    private UILabel _lblSkillAtk;
    private UILabel _lblCooltime;

    /// <summary>
    /// Five icon slots are fixed; any conditions beyond the fifth are not shown.
    /// </summary>
    private UISprite[] _sprCondition = new UISprite[5];

    public void Init()
    {
        for (int i = 0; i < _sprCondition.Length; ++i)
        {
            _sprCondition[i] = transform.FindChild(string.Format("condition_icon/skill_condition_{0}", i)).GetComponent<UISprite>();
        }

        _lblCost = transform.FindChild("lbl_cost").GetComponent<UILabel>();
        _lblSkillAtk = transform.FindChild("lbl_skill_atk").GetComponent<UILabel>();
        _lblCooltime = transform.FindChild("lbl_cooltime").GetComponent<UILabel>();
    }

    public void SetData(List<double> valueData, List<int> conditionData)
    {
        // valueData[0] is written with comma grouping, [1] as plain text and [2] with two
        // decimals, e.g. 1.5 becomes "1.50".
        _lblSkillAtk.text = UtilityEx.SetCountComma((float)valueData[0]);
        _lblCost.text = valueData[1].ToString();
        _lblCooltime.text = valueData[2].ToString("N2");

        for (int i = 0; i < _sprCondition.Length; i++)
        {
            // With two condition ids, icons 0 and 1 are shown with their buff's small icon, and
            // icons 2 to 4 are hidden.
            if (i < conditionData.Count)
            {
                _sprCondition[i].gameObject.SetActive(true);

                DTBuffInfo tBuff = GameDataManager.GetClass().GetDTBuffInfo(conditionData[i]);
                UtilityEx.SetAtlasAndSpr(tBuff.nResIdForItemIconAtlas, _sprCondition[i], tBuff.strSmallIconName, false);
            }
            else
            {
                _sprCondition[i].gameObject.SetActive(false);
            }
        }
    }
}
