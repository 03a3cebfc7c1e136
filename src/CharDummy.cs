/*
 * Builds a display copy of the currently selected character. It rents the same pooled body as that
 * character's bone-link object and hides the placeholder equip. It then sets the armour effect
 * grade from the account's equipped armour and rents weapon objects with the selected character's
 * weapon attribute and grade. The copy's Animation is handed to the linked CAniMotionCtrl, so
 * motions played there animate this copy, and the selected character itself is moved to x =
 * -100000. DisableWeapon later hides the rented weapons.
 */
using UnityEngine;

public class CharDummy : MonoBehaviour 
{	
	public CAniMotionCtrl		m_aniCtrl;
	
	public GameObject			m_objDummEquip;
	
	private GameObject			m_objWeaponRight;
	private GameObject			m_objWeaponLeft;
	
	/// <summary>
	/// Set before any lookup succeeds, so after the first call with a manager present, later calls
	/// do nothing even if that call equipped nothing.
	/// </summary>
	bool		m_bEquiped = false;
	
	
	public void RunEquipItem()
	{
		if(CharacterManager.GetClass() == null){return;}
		
		if(m_bEquiped){return;}
		m_bEquiped = true;
		
		if(CharacterManager.GetClass().m_NowSelectChar != null
			&& CharacterManager.GetClass().m_NowSelectChar.m_boneLinks != null)
		{
			ResPoolKey resKey = CharacterManager.GetClass().m_NowSelectChar.m_boneLinks.gameObject.GetComponent<ResPoolKey>();
			
			if(resKey != null)
			{	
				m_objDummEquip.gameObject.SetActive(false);
				
				
				GameObject currentEquip = null;
				ResPoolManager.GetClass().RentResOut(ref resKey.m_strResPoolKey, out currentEquip);
				
				currentEquip.transform.parent = this.transform;
				currentEquip.transform.localPosition = Vector3.zero;
				currentEquip.transform.localScale = Vector3.one;
				currentEquip.transform.localRotation = Quaternion.identity;
				
				currentEquip.SetActive(true);

				// Defaults to the normal grade when no armour is equipped or its table entry is
				// missing.
				the_nine_define.E_ITEM_GRADE equipGrade = the_nine_define.E_ITEM_GRADE.E_ITEM_GRADE_NORMAL;		
				the_nine_messages_game.PbufAccountInven accountInven = MainGameManager.GetClass().NetUserInfoMine.Inven;
				the_nine_messages_game.PbufCharacter character = MainGameManager.GetClass().GetSelectedCharacter();
					
				the_nine_messages_game_item.PbufEquipItem	equipItem = accountInven.GetEquipItem(CharacterManager.GetClass().m_NowSelectChar.m_charInfo.class_type, the_nine_define.E_EQUIP_TYPE.ARMOR, character);

				if(equipItem != null)
				{
						
					DTEquipItemInfo dtEquipInfo = GameDataManager.GetClass().GetDTEquipItemInfo(equipItem.tid);
					
					if(dtEquipInfo != null)
					{
						equipGrade = dtEquipInfo.m_grade;
					}
				}
				
				
				FxCtrlForArmour armourFx = currentEquip.GetComponentInChildren<FxCtrlForArmour>();
				
				if(armourFx != null)
				{
					armourFx.SetInfo(equipGrade);	
				}
			
				GameObject objWeaponRight = null; 
				GameObject objWeaponLeft = null; 
			
			
				BoneLinks boneLinks = currentEquip.GetComponent<BoneLinks>();
				
				the_nine_define.E_CHAR_JOB_TYPE classType = CharacterManager.GetClass().m_NowSelectChar.m_charInfo.class_type;	
				
			
				FxCtrlForWeapon originWeaponEffect = CharacterManager.GetClass().m_NowSelectChar.m_boneLinks.gameObject.GetComponentInChildren<FxCtrlForWeapon>();
			
				// The weapon pool key, attribute type and grade all come from the selected
				// character's current weapon, so the copy matches it.
				string strResKey = originWeaponEffect.gameObject.GetComponent<ResPoolKey>().m_strResPoolKey;

				the_nine_define.E_ATTRIBUTE_TYPE _attType = originWeaponEffect.m_weaponAttType;
				the_nine_define.E_ITEM_GRADE _grade = originWeaponEffect.m_itemGrade;
				
				// Hunter and Technician rent the weapon twice, once for each hand; every other
				// class gets only a right-hand weapon, so m_objWeaponLeft stays null.
				if(classType == the_nine_define.E_CHAR_JOB_TYPE.HUNTER
					|| classType == the_nine_define.E_CHAR_JOB_TYPE.TECHNICIAN
					)
				{
					
					
					ResPoolManager.GetClass().RentResOut(ref strResKey, out objWeaponRight);
					
					// Without BoneLinks on the rented body, the weapon is rented but not parented
					// or activated.
					if(boneLinks != null)
					{
						objWeaponRight.transform.parent = boneLinks.m_weaponLinkRight.transform;
						objWeaponRight.transform.localPosition = Vector3.zero;
						objWeaponRight.transform.localScale = Vector3.one;
						objWeaponRight.transform.localRotation = Quaternion.identity;
						
						FxCtrlForWeapon fxCtrl = objWeaponRight.GetComponent<FxCtrlForWeapon>();
 						if(fxCtrl !=null){fxCtrl.SetWeaponInfo(_attType, _grade);}
 						
						objWeaponRight.SetActive(true);
					}
					
					
					ResPoolManager.GetClass().RentResOut(ref strResKey, out objWeaponLeft);
					
					if(boneLinks != null)
					{
						objWeaponLeft.transform.parent = boneLinks.m_weaponLinkLeft.transform;
						objWeaponLeft.transform.localPosition = Vector3.zero;
						objWeaponLeft.transform.localScale = Vector3.one;
						objWeaponLeft.transform.localRotation = Quaternion.identity;

						FxCtrlForWeapon fxCtrl = objWeaponLeft.GetComponent<FxCtrlForWeapon>();
 						if(fxCtrl !=null){fxCtrl.SetWeaponInfo(_attType, _grade);}
 
						objWeaponLeft.SetActive(true);
					}
				}
				else
				{
					ResPoolManager.GetClass().RentResOut(ref strResKey, out objWeaponRight);
					
					if(boneLinks != null)
					{
					
						objWeaponRight.transform.parent = boneLinks.m_weaponLinkRight.transform;
						objWeaponRight.transform.localPosition = Vector3.zero;
						objWeaponRight.transform.localScale = Vector3.one;
						objWeaponRight.transform.localRotation = Quaternion.identity;
						
						FxCtrlForWeapon fxCtrl = objWeaponRight.GetComponent<FxCtrlForWeapon>();
 						if(fxCtrl !=null){fxCtrl.SetWeaponInfo(_attType, _grade);}
					
						objWeaponRight.SetActive(true);
					}
				}
				
				m_objWeaponRight = objWeaponRight;
				m_objWeaponLeft = objWeaponLeft;
				
				Animation animation = currentEquip.GetComponent<Animation>();
				// From here on, CAniMotionCtrl plays motions on this copy's Animation.
				m_aniCtrl.m_animation = animation;
				
				//move under
				CharacterManager.GetClass().m_NowSelectChar.gameObject.transform.position = new Vector3(-100000, 0, 0);
			}
		}
	}
	
	/// <summary>
	/// Only hides the weapons; they stay parented and are not returned to the pool.
	/// </summary>
	public void DisableWeapon()
	{
		if(m_objWeaponRight != null)
		{
			m_objWeaponRight.gameObject.SetActive(false);
		}
		
		if(m_objWeaponLeft != null)
		{
			m_objWeaponLeft.gameObject.SetActive(false);
		}
	}
}
