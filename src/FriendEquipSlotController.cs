/*
 * Fills the friend's equipment panel. Show stores the NetUserInfo, activates the panel and calls
 * SetAllItemInfo. SetAllItemInfo walks each equip type from WEAPON up to the enum's field count,
 * filling slot i and set-name label i, then sets the level, name, attack, defense and HP labels.
 * Clicking a slot hands its item to FriendInfoController.SlotItemInfo.
 */
using UnityEngine;
using the_nine_define;
using the_nine_messages_game;
using the_nine_messages_game_item;

public class FriendEquipSlotController : MonoBehaviour
{
	public CItemSlot[] m_equipSlots;
	public UILabel[] m_lblSetName;

	public UILabel lbl_lv;
	public UILabel lbl_name;
	public UILabel lbl_guild;

	public UILabel m_labelAtkPower;
	public UILabel m_labelDefPower;
	public UILabel m_labelHp;

	/// <summary>
	/// Set by Show. SetAllItemInfo reads it, so Show must run first.
	/// </summary>
	private NetUserInfo info;
	
	void Start () 
	{
		for (int y = 0; y < m_equipSlots.Length; y++)
		{
			if (m_equipSlots[y] != null)
			{
				m_equipSlots[y].m_funcSelectWithInvenItemInfo = OnSelectSlot;
			}
		}
	}
	
	public void Show(NetUserInfo friend)
	{
		info = friend;

		gameObject.SetActive(true);

		SetAllItemInfo();
	}

	public void SetAllItemInfo()
	{
		PbufCharacter friendChar = info.User.GetSelectedCharacter();
		PbufAccountInven friendInven = info.Inven;

		int maxEquipType = UtilityEx.GetEnumFieldCount<E_EQUIP_TYPE>();

		// The loop indexes m_equipSlots and m_lblSetName by equip type value, so both arrays need
		// an entry for every value below the field count.
		for (int i = (int)E_EQUIP_TYPE.WEAPON; i < maxEquipType; i++)
		{
			PbufEquipItem friendEquip = friendInven.GetEquipItem(friendChar.class_type, (E_EQUIP_TYPE)i, friendChar);
			if (friendEquip!= null)
			{
				m_equipSlots[i].OtherUserSetItemID(friendEquip, friendChar, E_CATEGORY_TYPE.SHOP);
				System.Collections.Generic.List<PbufEquipItem> setList = friendChar.GetSetItemEntry( friendInven, friendEquip.tid );
				//세트 아이템 명 표시
				if (setList.Count > 1)
				{
					DTEquipItemInfo equipInfo = GameDataManager.GetClass().GetDTEquipItemInfo(friendEquip .tid);
					DTSetItemInfo setInfo = GameDataManager.GetClass().GetDTSetItemInfo(equipInfo.nSetItemTableTid );
					m_lblSetName[i].gameObject.SetActive( true );
					m_lblSetName[i].text = setInfo.GetName();
				}
				else
				{
					m_lblSetName[i].gameObject.SetActive( false );
				}
			}
			else
			{
				// Passing null clears a slot that previously showed an item.
				m_equipSlots[i].OtherUserSetItemID(null, friendChar, E_CATEGORY_TYPE.SHOP);
				m_lblSetName[i].gameObject.SetActive( false );
			}
		}

        uint atk = friendChar.GetAtk(info, false);
        uint def = (uint)friendChar.GetDef(info,false);
        long maxHp = friendChar.GetMaxHp(info);

        lbl_lv.text = "LV " + friendChar.level.ToString() + "/" +friendChar.max_level.ToString();
		lbl_name.text = info.User.nickname.ToString();
		// The guild label is always blank here.
		lbl_guild.text = string.Empty;
        m_labelAtkPower.text = UtilityEx.SetCountComma(atk);
        m_labelDefPower.text = UtilityEx.SetCountComma(def);
        m_labelHp.text = UtilityEx.SetCountComma(maxHp);
	}

    void OnSelectSlot(object value)
    {
        // The value is cast directly, so the slot callback must deliver a PbufEquipItem.
        PbufEquipItem equipItemInfo = (PbufEquipItem)value;

        FriendInfoController.GetClass().SlotItemInfo( equipItemInfo);
    }
}
