/// <summary>
/// An item that can be taken into battle from the ready screen and the ability it raises.
/// </summary>
[System.Serializable]
public class DTBattleReadyItemInfo
{
	public int											_nTid;
	public the_nine_define.E_BATTLE_READY_ITEM_TYPE	m_eItemType;
	public the_nine_define.E_ABILITY_TYPE				m_eAbilityType;
	public string										_fAbilityValue;
}
