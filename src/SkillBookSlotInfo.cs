/*
 * Drives one skill-book slot in the skill screen. It shows the book's icon and effect text, or a
 * placeholder when the slot is empty. The equip button opens the learn panel through
 * LobbySkillController with this slot's book and index. The select button toggles a local flag and
 * reports (book, index), or (null, 0) on deselect, to equipClickCallback.
 */
using UnityEngine;
using the_nine_messages_game;
using the_nine_messages_game_skillbook;
using the_nine_define;

public class SkillBookSlotInfo : MonoBehaviour
{
    public int m_nSlot_index;
    public RewardIcon m_reward;
    public UILabel  lbl_desc;
    public CButton btn_equip;

    int skill_tId;
    PbufSkillbook m_skillBook;

    public CButton btn_select;
    public GameObject[] obj_select_etc;

    bool isSelect;

    public System.Action<PbufSkillbook, int> equipClickCallback;

	// Use this for initialization
	void Start ()
    {
        // Either button may be left unassigned; only the assigned ones get handlers.
        if (btn_equip)
        {
            btn_equip.m_btnFun = OnEquipButtonPressed;
        }

        if (btn_select)
        {
            btn_select.m_btnFun = OnSlotButtonPressed;
        }
	}

    void OnEquipButtonPressed()
    {
        LobbySkillController.GetClass().SkillBooKLearnPopupShow(m_skillBook, m_nSlot_index);       
    }

    /// <summary>
    /// Toggles the selection. The callback may be unset, and deselecting reports null with slot 0.
    /// </summary>
    void OnSlotButtonPressed()
    {
        if (isSelect)
        {
            isSelect = false;
            if (equipClickCallback != null)
            {
                equipClickCallback(null, 0);
            }
        }
        else 
        {
            isSelect = true;

            if (equipClickCallback != null)
            {
                equipClickCallback(m_skillBook, m_nSlot_index);
            }
        }
    }

    /// <summary>
    /// Needs at least two objects: index 0 is shown while the slot is selected, and index 1
    /// otherwise.
    /// </summary>
    public void SlotSelected(bool b)
    {
        obj_select_etc[0].SetActive(b);
        obj_select_etc[1].SetActive(!b);
    }

    /// <summary>
    /// Resets the selection flag. When a book is present, the equip button is enabled regardless of
    /// isHave. With no book, the icon and labels are cleared and the same static text Show uses for
    /// an empty slot is displayed.
    /// </summary>
    public void SetData(PbufSkillbook info, bool isHave)
    {
        m_skillBook = info;

        if (btn_equip)
        {
            btn_equip.SetActiveButton(isHave);
        }

        isSelect = false;

        if (info != null)
        {
            var dtSkill = GameDataManager.GetClass().GetDTSkillBookInfo(info.tid);

            m_reward.SetSkillBookIcon(dtSkill);
            skill_tId = dtSkill.seriesId;

            string text = GameDataManager.GetClass().GetAbilityOptionString((E_ABILITY_TYPE)dtSkill.useEffectTid, dtSkill.useEffectValue);
            lbl_desc.text = text;

            if (btn_equip)
            {
                btn_equip.SetActiveButton(true);
            }
        }
        else
        {
            m_reward.SetSkillBookIcon(null);
            m_reward.lbl_grade.text = string.Empty;
            m_reward.lbl_name.text = string.Empty;
            lbl_desc.text = GameDataManager.GetClass().GetStaticText(30000847);
        }
    }
}
