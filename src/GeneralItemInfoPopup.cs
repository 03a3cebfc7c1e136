using UnityEngine;
using the_nine_define;
using the_nine_messages_game_item;

/// <summary>
/// Shows what an item of any category is: its name in its grade's colour, its grade, what it does,
/// and the count or the held item's level. "GeneralItemInfoPopup/btn_close" closes it.
/// </summary>
public class GeneralItemInfoPopup : SystemCommonPopupBase
{
	public UILabel lbl_name;
	public UILabel lbl_grade;
	public UILabel lbl_desc;
	public UILabel lbl_count;
	public CButton btn_close;

	public override void Init()
	{
		base.Init();
		btn_close.m_btnFun = Hide;
	}

	/// <summary>
	/// itemObject is the held item when there is one (its level shows for equipment); nCount, when
	/// above 0, shows as the count.
	/// </summary>
	public void Show(int nTid, E_CATEGORY_TYPE category, object itemObject = null, int nCount = 0)
	{
		E_ITEM_GRADE grade;
		string strDesc;
		string strName = Describe(category, nTid, out grade, out strDesc);

		lbl_name.text = (grade != E_ITEM_GRADE.NONE) ? UtilityEx.GetItemGradeColorText((int)grade) + strName + "[-]" : strName;
		lbl_grade.text = (grade != E_ITEM_GRADE.NONE) ? GameDataManager.GetClass().GetEnumText(grade) : string.Empty;
		lbl_desc.text = strDesc;

		PbufEquipItem equipItem = itemObject as PbufEquipItem;
		if (equipItem != null)
			lbl_count.text = string.Format("Lv.{0}", equipItem.level);
		else if (nCount > 0)
			lbl_count.text = string.Format("x{0}", nCount);
		else
			lbl_count.text = string.Empty;

		Show();
		Debug.Log("GeneralItemInfoPopup: " + strName + " | " + strDesc);
	}

	/// <summary>The table name of an item of any category; empty when the table has no such row.</summary>
	internal static string GetItemName(E_CATEGORY_TYPE category, int nTid)
	{
		E_ITEM_GRADE grade;
		string strDesc;
		return Describe(category, nTid, out grade, out strDesc);
	}

	/// <summary>
	/// The table row of an item of any category (each category has several names): its name, and its
	/// grade and what it does where the row has them (NONE and empty otherwise).
	/// </summary>
	static string Describe(E_CATEGORY_TYPE category, int nTid, out E_ITEM_GRADE grade, out string strDesc)
	{
		GameDataManager data = GameDataManager.GetClass();
		grade = E_ITEM_GRADE.NONE;
		strDesc = string.Empty;
		switch (category)
		{
			case E_CATEGORY_TYPE.EQUIP:
				DTEquipItemInfo equip = data.GetDTEquipItemInfo(nTid);
				if (equip == null)
					break;
				grade = equip.m_grade;
				strDesc = data.GetEnumText(equip.m_equipType);
				return equip.GetItemName();
			case E_CATEGORY_TYPE.CONSUMEITEM:
				DTConsumeItemInfo consume = data.GetDTConsumeItemInfo(nTid);
				if (consume == null)
					break;
				grade = consume.m_grade;
				strDesc = consume.GetDesc();
				return consume.GetItemName();
			case E_CATEGORY_TYPE.JEWEL:
				DTJewelInfo jewel = data.GetDTJewelInfo(nTid);
				if (jewel == null)
					break;
				grade = jewel.m_jewelGrade;
				strDesc = jewel.GetMainOptionString();
				return jewel.GetItemName();
			case E_CATEGORY_TYPE.SKILLBOOK:
				DTSkillbookInfo book = data.GetDTSkillBookInfo(nTid);
				if (book == null)
					break;
				grade = book.m_gradeType;
				strDesc = data.GetAbilityOptionString((E_ABILITY_TYPE)book.useEffectTid, book.useEffectValue);
				return book.GetItemName();
			case E_CATEGORY_TYPE.SKILL:
				DTSkillInfo skill = data.GetDTSkillInfo(nTid);
				if (skill == null)
					break;
				strDesc = skill.GetDesc();
				return skill.GetName();
			case E_CATEGORY_TYPE.GOLD:
				DTMoneyInfo money = data.GetDTMoneyInfo(nTid);
				return money != null ? money.GetName() : string.Empty;
			case E_CATEGORY_TYPE.BLESS:
				DTTicketInfo ticket = data.GetDTTicketInfo(nTid);
				return ticket != null ? ticket.GetName() : string.Empty;
			case E_CATEGORY_TYPE.RANDOM_BOX:
				DTRandomItemInfo box = data.GetDTRandomItemInfo(nTid);
				return box != null ? box.GetItemName() : string.Empty;
		}
		return string.Empty;
	}
}
