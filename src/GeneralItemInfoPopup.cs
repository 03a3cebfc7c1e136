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
		E_ITEM_GRADE grade = GetItemGrade(category, nTid);
		string strName = GetItemName(category, nTid);

		lbl_name.text = (grade != E_ITEM_GRADE.NONE) ? UtilityEx.GetItemGradeColorText((int)grade) + strName + "[-]" : strName;
		lbl_grade.text = (grade != E_ITEM_GRADE.NONE) ? GameDataManager.GetClass().GetEnumText(grade) : string.Empty;
		lbl_desc.text = GetItemDesc(category, nTid);

		PbufEquipItem equipItem = itemObject as PbufEquipItem;
		if (equipItem != null)
			lbl_count.text = string.Format("Lv.{0}", equipItem.level);
		else if (nCount > 0)
			lbl_count.text = string.Format("x{0}", nCount);
		else
			lbl_count.text = string.Empty;

		Show();
		Debug.Log("GeneralItemInfoPopup: " + strName + " | " + lbl_desc.text);
	}

	/// <summary>The table name of an item of any category; empty when the table has no such row.</summary>
	internal static string GetItemName(E_CATEGORY_TYPE category, int nTid)
	{
		GameDataManager data = GameDataManager.GetClass();
		switch (category)
		{
			case E_CATEGORY_TYPE.EQUIP:
			case E_CATEGORY_TYPE.EQUIP_ITEM:
			case E_CATEGORY_TYPE.EQUIPITEM:
			case E_CATEGORY_TYPE.ITEM_EQUIP:
			case E_CATEGORY_TYPE.CATEGORY_EQUIP:
			case E_CATEGORY_TYPE.CATEGORY_EQUIP_ITEM:
			case E_CATEGORY_TYPE.E_CATEGORY_TYPE_EQUIP:
				DTEquipItemInfo equip = data.GetDTEquipItemInfo(nTid);
				return equip != null ? equip.GetItemName() : string.Empty;
			case E_CATEGORY_TYPE.CONSUMEITEM:
			case E_CATEGORY_TYPE.CONSUME_ITEM:
			case E_CATEGORY_TYPE.CONSUM:
			case E_CATEGORY_TYPE.CONSUMABLE:
			case E_CATEGORY_TYPE.E_CATEGORY_TYPE_CONSUME:
				DTConsumeItemInfo consume = data.GetDTConsumeItemInfo(nTid);
				return consume != null ? consume.GetItemName() : string.Empty;
			case E_CATEGORY_TYPE.JEWEL:
			case E_CATEGORY_TYPE.EQUIP_JEWEL:
			case E_CATEGORY_TYPE.CATEGORY_JEWEL:
			case E_CATEGORY_TYPE.E_CATEGORY_TYPE_JEWEL:
			case E_CATEGORY_TYPE.E_JEWEL_CATE:
				DTJewelInfo jewel = data.GetDTJewelInfo(nTid);
				return jewel != null ? jewel.GetItemName() : string.Empty;
			case E_CATEGORY_TYPE.SKILLBOOK:
			case E_CATEGORY_TYPE.SKILL_BOOK:
			case E_CATEGORY_TYPE.CATEGORY_SKILLBOOK:
			case E_CATEGORY_TYPE.CATEGORY_SKILL_BOOK:
				DTSkillbookInfo book = data.GetDTSkillBookInfo(nTid);
				return book != null ? book.GetItemName() : string.Empty;
			case E_CATEGORY_TYPE.SKILL:
				DTSkillInfo skill = data.GetDTSkillInfo(nTid);
				return skill != null ? skill.GetName() : string.Empty;
			case E_CATEGORY_TYPE.GOLD:
			case E_CATEGORY_TYPE.MONEY:
				DTMoneyInfo money = data.GetDTMoneyInfo(nTid);
				return money != null ? money.GetName() : string.Empty;
			case E_CATEGORY_TYPE.BLESS:
			case E_CATEGORY_TYPE.TICKET:
				DTTicketInfo ticket = data.GetDTTicketInfo(nTid);
				return ticket != null ? ticket.GetName() : string.Empty;
			case E_CATEGORY_TYPE.RANDOM_BOX:
			case E_CATEGORY_TYPE.RXGACHA:
				DTRandomItemInfo box = data.GetDTRandomItemInfo(nTid);
				return box != null ? box.GetItemName() : string.Empty;
		}
		return string.Empty;
	}

	static E_ITEM_GRADE GetItemGrade(E_CATEGORY_TYPE category, int nTid)
	{
		GameDataManager data = GameDataManager.GetClass();
		switch (category)
		{
			case E_CATEGORY_TYPE.EQUIP:
			case E_CATEGORY_TYPE.EQUIP_ITEM:
			case E_CATEGORY_TYPE.EQUIPITEM:
			case E_CATEGORY_TYPE.ITEM_EQUIP:
			case E_CATEGORY_TYPE.CATEGORY_EQUIP:
			case E_CATEGORY_TYPE.CATEGORY_EQUIP_ITEM:
			case E_CATEGORY_TYPE.E_CATEGORY_TYPE_EQUIP:
				DTEquipItemInfo equip = data.GetDTEquipItemInfo(nTid);
				return equip != null ? equip.m_grade : E_ITEM_GRADE.NONE;
			case E_CATEGORY_TYPE.CONSUMEITEM:
			case E_CATEGORY_TYPE.CONSUME_ITEM:
			case E_CATEGORY_TYPE.CONSUM:
			case E_CATEGORY_TYPE.CONSUMABLE:
			case E_CATEGORY_TYPE.E_CATEGORY_TYPE_CONSUME:
				DTConsumeItemInfo consume = data.GetDTConsumeItemInfo(nTid);
				return consume != null ? consume.m_grade : E_ITEM_GRADE.NONE;
			case E_CATEGORY_TYPE.JEWEL:
			case E_CATEGORY_TYPE.EQUIP_JEWEL:
			case E_CATEGORY_TYPE.CATEGORY_JEWEL:
			case E_CATEGORY_TYPE.E_CATEGORY_TYPE_JEWEL:
			case E_CATEGORY_TYPE.E_JEWEL_CATE:
				DTJewelInfo jewel = data.GetDTJewelInfo(nTid);
				return jewel != null ? jewel.m_jewelGrade : E_ITEM_GRADE.NONE;
			case E_CATEGORY_TYPE.SKILLBOOK:
			case E_CATEGORY_TYPE.SKILL_BOOK:
			case E_CATEGORY_TYPE.CATEGORY_SKILLBOOK:
			case E_CATEGORY_TYPE.CATEGORY_SKILL_BOOK:
				DTSkillbookInfo book = data.GetDTSkillBookInfo(nTid);
				return book != null ? book.m_gradeType : E_ITEM_GRADE.NONE;
		}
		return E_ITEM_GRADE.NONE;
	}

	static string GetItemDesc(E_CATEGORY_TYPE category, int nTid)
	{
		GameDataManager data = GameDataManager.GetClass();
		switch (category)
		{
			case E_CATEGORY_TYPE.EQUIP:
			case E_CATEGORY_TYPE.EQUIP_ITEM:
			case E_CATEGORY_TYPE.EQUIPITEM:
			case E_CATEGORY_TYPE.ITEM_EQUIP:
			case E_CATEGORY_TYPE.CATEGORY_EQUIP:
			case E_CATEGORY_TYPE.CATEGORY_EQUIP_ITEM:
			case E_CATEGORY_TYPE.E_CATEGORY_TYPE_EQUIP:
				DTEquipItemInfo equip = data.GetDTEquipItemInfo(nTid);
				return equip != null ? data.GetEnumText(equip.m_equipType) : string.Empty;
			case E_CATEGORY_TYPE.CONSUMEITEM:
			case E_CATEGORY_TYPE.CONSUME_ITEM:
			case E_CATEGORY_TYPE.CONSUM:
			case E_CATEGORY_TYPE.CONSUMABLE:
			case E_CATEGORY_TYPE.E_CATEGORY_TYPE_CONSUME:
				DTConsumeItemInfo consume = data.GetDTConsumeItemInfo(nTid);
				return consume != null ? consume.GetDesc() : string.Empty;
			case E_CATEGORY_TYPE.JEWEL:
			case E_CATEGORY_TYPE.EQUIP_JEWEL:
			case E_CATEGORY_TYPE.CATEGORY_JEWEL:
			case E_CATEGORY_TYPE.E_CATEGORY_TYPE_JEWEL:
			case E_CATEGORY_TYPE.E_JEWEL_CATE:
				DTJewelInfo jewel = data.GetDTJewelInfo(nTid);
				return jewel != null ? jewel.GetMainOptionString() : string.Empty;
			case E_CATEGORY_TYPE.SKILLBOOK:
			case E_CATEGORY_TYPE.SKILL_BOOK:
			case E_CATEGORY_TYPE.CATEGORY_SKILLBOOK:
			case E_CATEGORY_TYPE.CATEGORY_SKILL_BOOK:
				DTSkillbookInfo book = data.GetDTSkillBookInfo(nTid);
				return book != null ? data.GetAbilityOptionString((E_ABILITY_TYPE)book.useEffectTid, book.useEffectValue) : string.Empty;
			case E_CATEGORY_TYPE.SKILL:
				DTSkillInfo skill = data.GetDTSkillInfo(nTid);
				return skill != null ? skill.GetDesc() : string.Empty;
		}
		return string.Empty;
	}
}
