/*
 * Fills a character equipment panel. Start hooks up the info button and the selection callback of
 * each non-null slot. SetAllItemInfo reads the selected character and the inventory, puts each
 * equipped item into the slot indexed by its equip type, and shows a set name when needed. It then
 * writes the attack, defense, HP, combat power, level, name and experience labels. Selecting a
 * slot opens an item info popup for it, and the computed combat power is cached for
 * GetCharacterCombatPower.
 */
using UnityEngine;

public class EquipSlotController : MonoBehaviour {

	public CItemSlot[] m_equipSlots;
	public UILabel[] m_lblSetName;	
	public CButton m_btnShowCharInfo;

	public UILabel m_labelAtkPower;
    public UILabel m_labelDefPower;
	public UILabel m_labelHp;
	public UILabel m_combatPower;
	public UILabel m_labelLv;
	public UILabel m_labelName;
	public UILabel m_labelExp;

	/// <summary>
	/// Holds the value from the last SetAllItemInfo call, and stays 0 until that call runs.
	/// </summary>
	int character_combatPower = 0;

	void Start(){

		m_btnShowCharInfo.m_btnFun = OnBtnShowCharInfo;
		
		for(int i = 0; i < m_equipSlots.Length; i++){
			
			if(m_equipSlots[i] != null){
				 
				m_equipSlots[i].m_funcSelectWithInvenItemInfo = OnSelectSlot;
			}
		}
	}

	public int GetCharacterCombatPower()
	{
		return character_combatPower;
	}

	public void SetAllItemInfo(){
		
		var userinfo = MainGameManager.GetClass().NetUserInfoMine;

		var char_info = MainGameManager.GetClass().GetSelectedCharacter();
		
		var equip_count = UtilityEx.GetEnumFieldCount<the_nine_define.E_EQUIP_TYPE>();
		
		var inven = MainGameManager.GetClass().NetUserInfoMine.Inven;
		
		// Starts at 1, so enum value 0 gets no slot. m_equipSlots and m_lblSetName are indexed
		// directly by equip type, so each needs at least equip_count entries.
		for(int equip_type = 1; equip_type < equip_count; equip_type++ ){
			
			var equipped_item = inven.GetEquipItem(char_info.class_type, (the_nine_define.E_EQUIP_TYPE)equip_type, char_info);
			 
			if(equipped_item != null){
				
				m_equipSlots[equip_type].SetItemID(equipped_item, the_nine_define.E_CATEGORY_TYPE.PARTS_ITEM, false);
				
				var set_items = char_info.GetSetItemEntry(inven, equipped_item.tid);
				
				// The set name shows only when the set entry list has two or more items; with one
				// item the label is hidden.
				if(set_items.Count > 1){
					
					var data = GameDataManager.GetClass().GetDTEquipItemInfo(equipped_item.tid);
					var set_data = GameDataManager.GetClass().GetDTSetItemInfo(data.nSetItemTableTid);
					
					m_lblSetName[equip_type].gameObject.SetActive(true);
					m_lblSetName[equip_type].text = set_data.GetName();
				}
				else{
					
					m_lblSetName[equip_type].gameObject.SetActive(false);
				}
			}
			else{
				
				m_equipSlots[equip_type].SetItemID(null, the_nine_define.E_CATEGORY_TYPE.PARTS_ITEM, false);
				m_lblSetName[equip_type].gameObject.SetActive(false);
			}
		}
		
		MainGameManager.GetClass().UpdatePartsCombatPower();

		var atk = char_info.GetAtk(userinfo, false);
		var def = (uint)char_info.GetDef(userinfo, false);
		var max_hp = char_info.GetMaxHp(userinfo);

		// Cached here so GetCharacterCombatPower returns what the panel last displayed.
		character_combatPower = (int)char_info.GetCombatPower(userinfo);
		
		m_labelAtkPower.text = atk.SetCountComma();
		m_labelDefPower.text = def.SetCountComma();
	
		m_labelHp.text = max_hp.SetCountComma();
		m_combatPower.text = string.Format(GameDataManager.GetClass().GetStaticText(30000920), character_combatPower.SetCountComma());

		m_labelLv.text = string.Format("LV {0}", char_info.level);
		m_labelName.text = string.Format("{0}", char_info.name);

		bool is_max_level = char_info.level == char_info.max_level;

		var exp_info = GameDataManager.GetClass().GetDTCharacterExpInfo(char_info.level);
		var next_exp_info = GameDataManager.GetClass().GetDTCharacterExpInfo(char_info.level + 1);
		
		if(is_max_level == false){
			
			// Progress is measured within the current level. For example, with a level threshold
			// of 1000, a next threshold of 1500 and exp of 1200, this gives 200/500, shown as 40.0
			// through "N1".
			var exp = char_info.exp - exp_info.m_lExp;
			var next_exp = next_exp_info.m_lExp - exp_info.m_lExp;
			
			var exp_rate = ((float)exp/next_exp * 100).ToString("N1");
			
			m_labelExp.text = string.Format(GameDataManager.GetClass().GetStaticText(30000775), exp_rate);
		}
		else{
			
			m_labelExp.text = GameDataManager.GetClass().GetStaticText(30000776);
		}
	}

	void OnBtnShowCharInfo()
	{
		InvenBaseController.GetClass().ShowInvenCharInfoPopup();
	}

	void OnSelectSlot(object value)
	{
		// The value must be a PbufEquipItem; any other type makes this cast throw
		// InvalidCastException.
		var slot = (the_nine_messages_game_item.PbufEquipItem)value;
		
		InvenBaseController.GetClass().ShowItemInfoPopupForEquip(slot);
	}
}
