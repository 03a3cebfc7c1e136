/*
 * Keeps an editable, serializable copy of the local player's user data for battle testing and
 * converts it both ways with the protobuf messages held in MainGameManager's NetUserInfoMine.
 * GetClass lazily creates the persistent instance and fills DummyUserData from the live data
 * through SetDummyCopy. ApplyDummyUserData and the parameterless AddPool build a fresh PbufUser
 * and account inventory from DummyUserData and replace the live ones. ApplyDummyUserData2 only
 * changes the selected character index. AddPool(ref NetUserInfo) walks a user's characters and
 * registers the resource paths of each body and its equipment with ResPoolManager.
 */
using UnityEngine;
using System.Collections.Generic;
using the_nine_messages_game;
using the_nine_messages_game_skill;
using the_nine_messages_game_item;

/// <summary>
/// Serializable mirror of PbufUser so it can be edited in the Unity inspector. m_weaponAttType is
/// not read or written by any conversion method in this file.
/// </summary>
[System.Serializable]
public class DevPbufUser {
	public	int								my_character_idx;
	public	List<DevPbufCharacter>			characters		= new List<DevPbufCharacter>();
	public	the_nine_define.E_ATTRIBUTE_TYPE m_weaponAttType;
}

/// <summary>
/// Mirror of PbufCharacter; active_skills maps to PbufCharacter.skills. Every list starts empty
/// rather than null, so the conversion loops can run on a newly built instance.
/// </summary>
[System.Serializable]
public class DevPbufCharacter {
	public int									char_id;
	public the_nine_define.E_CHAR_JOB_TYPE		class_type;
	public int									exp;
	public int									level;
	public List<DevPbufEquipItem>				inven_equip			= new List<DevPbufEquipItem>();
	public List<DevMapEquipEntry>				map_equip_item		= new List<DevMapEquipEntry>();
	public List<DevPbufSkill>					active_skills		= new List<DevPbufSkill>();
	public List<DevPbufSkill>					passive_skills		= new List<DevPbufSkill>();
	public List<DevMapSkillPresetEntry>			map_skill_preset	= new List<DevMapSkillPresetEntry>();
}

/// <summary>
/// Mirror of PbufEquipItem. uid is a string and is copied unchanged in both directions.
/// </summary>
[System.Serializable]
public class DevPbufEquipItem {
	public int						tid;
	public int						level;
	public int						exp;
	public int						equipped;
	public string					uid;

	public void MakeUID() {
	}
}

/// <summary>
/// Mirror of PbufSkill, used for both active and passive skills. map_equip_slot is carried over for
/// active skills only.
/// </summary>
[System.Serializable]
public class DevPbufSkill {
	public int									tid;
	public the_nine_define.E_SKILL_TYPE			type;
	public int									ability_type;
	public int									ability_value;
	public List<DevMapEquipSlotEntry>			map_equip_slot	= new List<DevMapEquipSlotEntry>();
};

/// <summary>
/// One key/value pair of a skill's equip-slot map. It is stored as a list entry because Unity's
/// serializer does not handle dictionaries.
/// </summary>
[System.Serializable]
public class DevMapEquipSlotEntry {
	public the_nine_define.E_SKILL_PRESET_TYPE	key;
	public int									value;
};

/// <summary>
/// Holds the slot entries of one skill preset.
/// </summary>
[System.Serializable]
public class DevPbufSkillPreset {
	public List<DevMapSkillSlotEntry>			map_skill_preset = new List<DevMapSkillSlotEntry>();
};

/// <summary>
/// Equip map entry pairing an integer key with a string value. It is copied unchanged to and from
/// MapEquipEntry.
/// </summary>
[System.Serializable]
public class DevMapEquipEntry {
	public				int						key;
	public				string					value;
};

/// <summary>
/// Pairs a preset type with its preset. value must be non-null when converted, because its slot
/// list is read directly.
/// </summary>
[System.Serializable]
public class DevMapSkillPresetEntry {
	public the_nine_define.E_SKILL_PRESET_TYPE key;
	public DevPbufSkillPreset	value;
};


/// <summary>
/// Component kept across scene loads. Awake sets the static s_instance and OnDestroy clears it, so
/// GetClass rebuilds the object after it is destroyed.
/// </summary>
public class DevBattleSceneUserData : MonoBehaviour {
	private static DevBattleSceneUserData	s_instance		= null;//!< 인스턴스(Singleton).

	/// <summary>
	/// Editable snapshot that ApplyDummyUserData and AddPool() use as their source. SetDummyCopy
	/// replaces it as a whole.
	/// </summary>
	public	DevPbufUser						DummyUserData;
	


	private int								_CurCharcterIndex;
	/// <summary>
	/// Zero-based character index. ApplyDummyUserData2 writes this value plus one into the live
	/// user data.
	/// </summary>
	public int CurCharacterIndex { 
		get 
		{
			return _CurCharcterIndex; 
		} 
		set { 
			_CurCharcterIndex = value; 
		} 
	}

	void OnDestroy() {
		s_instance			= null;
	}
	//-----------------------------------------
	public static DevBattleSceneUserData GetClass() {
		// AddComponent runs Awake at once on the new active object, so Awake already assigns
		// s_instance and keeps it across loads. SetDummyCopy then needs MainGameManager's User and
		// Inven to be populated.
		if( s_instance == null ) {
			GameObject		obj		= new GameObject ();
			s_instance				= obj.AddComponent<DevBattleSceneUserData> ();
			s_instance.SetDummyCopy();

			DontDestroyOnLoad(s_instance);
		}
		return s_instance;
	}

	//-----------------------------------------
	
	void Awake()
	{
		// Instances placed in a scene also claim the singleton here, overwriting any earlier one.
		s_instance = this;
		DontDestroyOnLoad(s_instance);
	}

	public void ApplyDummyUserData() {
		// Builds a whole new user instead of editing the live one, so the new User holds only what
		// DummyUserData describes.
		PbufUser					userData	=new PbufUser();
		userData.my_character_idx		=DummyUserData.my_character_idx;
		List<PbufCharacter>			chrList		=userData.characters;
		// The account inventory is reset once, before the loop, so every character's inven_equip
		// items land in the same new inventory. For example, two characters with 3 and 2 items
		// give 5 entries.
		MainGameManager.GetClass().NetUserInfoMine.Inven = new PbufAccountInven();

		foreach( DevPbufCharacter dChr in DummyUserData.characters) {
			PbufCharacter		chr				=new PbufCharacter();
			chr.char_id				=dChr.char_id;
			chr.class_type			=dChr.class_type;
			chr.exp					=dChr.exp;
			chr.level				=dChr.level;


			// 인벤
			foreach( DevPbufEquipItem devInven in dChr.inven_equip) {

				devInven.MakeUID();
				PbufEquipItem			inven			=new PbufEquipItem();
				inven.tid						=devInven.tid;
				inven.level						=devInven.level;
				inven.exp						=devInven.exp;
				inven.equipped					=devInven.equipped;
				inven.uid						=devInven.uid;
				MainGameManager.GetClass().NetUserInfoMine.Inven.inven_equip.Add(inven);
			}

			// 장착
			List<MapEquipEntry>		mapEquipList	=chr.map_equip_item;
			// Equip map entries are copied with key and value unchanged.
			foreach( DevMapEquipEntry devMapEquip in dChr.map_equip_item) {
				MapEquipEntry			mapEquip		=new MapEquipEntry();
				mapEquip.key					=devMapEquip.key;
				mapEquip.value					=devMapEquip.value;
				mapEquipList.Add(mapEquip);
			}

			// 스킬
			{
				List<PbufSkill>			skillList		=chr.skills;
				// Active skills go into PbufCharacter.skills along with their equip-slot map.
				foreach( DevPbufSkill devSkill in dChr.active_skills) {
					PbufSkill				skill			=new PbufSkill();
					skill.tid						=devSkill.tid;
					skill.type						=devSkill.type;
					skill.ability_type				=devSkill.ability_type;
					skill.ability_value				=devSkill.ability_value;

					{ // 슬롯
						List<MapEquipSlotEntry>		mapSlotList	=skill.map_equip_slot;
						foreach( DevMapEquipSlotEntry devMapSlot in devSkill.map_equip_slot) {
							MapEquipSlotEntry			mapSlot			=new MapEquipSlotEntry();
							mapSlot.key						=devMapSlot.key;
							mapSlot.value					=devMapSlot.value;

							mapSlotList.Add(mapSlot);
						}
					}
					skillList.Add(skill);
				}
			}

			// 패시브
			{
				List<PbufSkill>			skillList		=chr.passive_skills;
				// Passive skills copy only the four scalar fields; no slot map is carried.
				foreach( DevPbufSkill devSkill in dChr.passive_skills) {
					PbufSkill				skill			=new PbufSkill();
					skill.tid						=devSkill.tid;
					skill.type						=devSkill.type;
					skill.ability_type				=devSkill.ability_type;
					skill.ability_value				=devSkill.ability_value;

					skillList.Add(skill);
				}
			}

			{ // 65 스킬프리셋
				List<MapSkillPresetEntry>		mapPresetList	=chr.map_skill_preset;
				// Each preset gets a new PbufSkillPreset before its slot list is filled. Each
				// slot's skill list is appended with AddRange into a fresh PbufSkillSlot.
				foreach( DevMapSkillPresetEntry devPreset in dChr.map_skill_preset) {
					MapSkillPresetEntry			preset			=new MapSkillPresetEntry();
					preset.value					=new		PbufSkillPreset();
					preset.key						=devPreset.key;
					{// 슬롯
						List<MapSkillSlotEntry>		mapSlotList		= preset.value.map_skill_preset;
						foreach( DevMapSkillSlotEntry	devSlot in devPreset.value.map_skill_preset) {
							MapSkillSlotEntry			mapSlot			=new MapSkillSlotEntry();
							mapSlot.key						=devSlot.key;
							PbufSkillSlot				slot			=new PbufSkillSlot();
							slot.skills.AddRange(devSlot.value.skills);
							mapSlot.value					=slot;

							mapSlotList.Add(mapSlot);
						}
					}
					mapPresetList.Add(preset);
				}
			}

			chrList.Add(chr);
		}
		// The live User is swapped only after every character is built, whereas Inven was already
		// replaced at the start.
		MainGameManager.GetClass().NetUserInfoMine.User	= userData;
	}

	/// <summary>
	/// Reads the live NetUserInfoMine, which must have both User and Inven set, and rebuilds
	/// DummyUserData from scratch.
	/// </summary>
	public void	SetDummyCopy() {
		DummyUserData		=new	DevPbufUser();
		NetUserInfo				userInfo					= MainGameManager.GetClass().NetUserInfoMine;
		DummyUserData.my_character_idx						=userInfo.User.my_character_idx;

		foreach( PbufCharacter chr in userInfo.User.characters) {
			DevPbufCharacter dChr = new DevPbufCharacter();
			dChr.char_id				=chr.char_id;
			dChr.class_type			=chr.class_type;
			// Experience and level are not copied: each dummy character starts at exp 0 and level
			// 1.
			dChr.exp					=0;
			dChr.level				=1;


			// 인벤
			foreach( PbufEquipItem inven in userInfo.Inven.inven_equip) {
				if( DummyUserData.characters.Count > 0) break;
				DevPbufEquipItem			devInven			=new DevPbufEquipItem();
				devInven.MakeUID();
				devInven.tid						=inven.tid;
				devInven.level						=inven.level;
				devInven.exp						=inven.exp;
				devInven.equipped					=inven.equipped;
				devInven.uid						=inven.uid;
				dChr.inven_equip.Add(devInven);
			}

			// 장착
			List<DevMapEquipEntry>		devMapEquipList	=dChr.map_equip_item;
			foreach( MapEquipEntry mapEquip in chr.map_equip_item) {
				DevMapEquipEntry			devMapEquip			=new DevMapEquipEntry();
				devMapEquip.key					=mapEquip.key;
				devMapEquip.value					=mapEquip.value;
				devMapEquipList.Add(devMapEquip);
			}

			// 스킬
			{
				List<DevPbufSkill>			devSkillList		=dChr.active_skills;
				foreach( PbufSkill skill in chr.skills) {
					DevPbufSkill				devSkill			=new DevPbufSkill();
					devSkill.tid						=skill.tid;
					devSkill.type						=skill.type;
					devSkill.ability_type				=skill.ability_type;
					// ability_value needs an explicit cast to the int stored in DevPbufSkill,
					// while the reverse assignment in ApplyDummyUserData needs none.
					devSkill.ability_value				=(int)skill.ability_value;

					{ // 슬롯
						List<DevMapEquipSlotEntry>		devMapSlotList	=devSkill.map_equip_slot;
						foreach( MapEquipSlotEntry mapSlot in skill.map_equip_slot) {
							DevMapEquipSlotEntry			devMapSlot			=new DevMapEquipSlotEntry();
							devMapSlot.key						=mapSlot.key;
							devMapSlot.value					=mapSlot.value;

							devMapSlotList.Add(devMapSlot);
						}
					}
					devSkillList.Add(devSkill);
				}
			}

			// 패시브
			{
				List<DevPbufSkill>			devSkillList		= dChr.passive_skills;
				// As in the forward direction, passive skills bring no slot map into the dummy
				// copy.
				foreach( PbufSkill skill in chr.passive_skills) {
					DevPbufSkill				devSkill			=new DevPbufSkill();
					devSkill.tid						=skill.tid;
					devSkill.type						=skill.type;
					devSkill.ability_type				=skill.ability_type;
					devSkill.ability_value				=(int)skill.ability_value;

					devSkillList.Add(devSkill);
				}
			}

			{ // 65 스킬프리셋
				List<DevMapSkillPresetEntry>	devMapPresetList		= dChr.map_skill_preset;
				// Presets are rebuilt as Dev types with a fresh DevPbufSkillPreset per entry,
				// mirroring the conversion in ApplyDummyUserData.
				foreach( MapSkillPresetEntry mapPreset in chr.map_skill_preset) {
					DevMapSkillPresetEntry			devPreset			=new DevMapSkillPresetEntry();
					devPreset.value					=new		DevPbufSkillPreset();
					devPreset.key						=mapPreset.key;
					{// 슬롯
						List<DevMapSkillSlotEntry>			devMapSlotList		= devPreset.value.map_skill_preset;
						foreach( MapSkillSlotEntry	mapSlot in mapPreset.value.map_skill_preset) {
							DevMapSkillSlotEntry				devMapSlot			=new DevMapSkillSlotEntry();
							devMapSlot.key						=mapSlot.key;
							DevPbufSkillSlot					devSlot					=new DevPbufSkillSlot();
							devSlot.skills.AddRange(mapSlot.value.skills);
							devMapSlot.value					=devSlot;

							devMapSlotList.Add(devMapSlot);
						}
					}
					devMapPresetList.Add(devPreset);
				}
			}

			DummyUserData.characters.Add(dChr);
		}
	}
	/// <summary>
	/// Changes only the selected character and leaves the rest of the user untouched. For example,
	/// CurCharacterIndex 0 becomes my_character_idx 1. User must already be set.
	/// </summary>
	public	void	ApplyDummyUserData2() {

		 MainGameManager.GetClass().NetUserInfoMine.User.my_character_idx		= _CurCharcterIndex + 1;
	}



	/// <summary>
	/// Same conversion as ApplyDummyUserData, except that my_character_idx is fixed at 3 instead of
	/// copied from DummyUserData. Like that method, it replaces both the live Inven and the live
	/// User.
	/// </summary>
	public void AddPool(){

		PbufUser userData	=new PbufUser();
		userData.my_character_idx = 3;

		List<PbufCharacter>			chrList		=userData.characters;
		// Inventory is reset here, so items from all dummy characters collect in one new
		// PbufAccountInven.
		MainGameManager.GetClass().NetUserInfoMine.Inven = new PbufAccountInven();
		foreach( DevPbufCharacter dChr in DummyUserData.characters) {
			PbufCharacter		chr				= new PbufCharacter();
			chr.char_id				= dChr.char_id;
			chr.class_type			= dChr.class_type;
			chr.exp					= dChr.exp;
			chr.level				= dChr.level;


			// 인벤
			foreach( DevPbufEquipItem devInven in dChr.inven_equip) {

				devInven.MakeUID();
				PbufEquipItem			inven			=new PbufEquipItem();
				inven.tid						=devInven.tid;
				inven.level						=devInven.level;
				inven.exp						=devInven.exp;
				inven.equipped					=devInven.equipped;
				inven.uid						=devInven.uid;
				MainGameManager.GetClass().NetUserInfoMine.Inven.inven_equip.Add(inven);
			}

			// 장착
			List<MapEquipEntry>		mapEquipList	=chr.map_equip_item;
			foreach( DevMapEquipEntry devMapEquip in dChr.map_equip_item) {
				MapEquipEntry			mapEquip		=new MapEquipEntry();
				mapEquip.key					=devMapEquip.key;
				mapEquip.value					=devMapEquip.value;
				mapEquipList.Add(mapEquip);
			}

			// 스킬
			{
				List<PbufSkill>			skillList		=chr.skills;
				foreach( DevPbufSkill devSkill in dChr.active_skills) {
					PbufSkill				skill			=new PbufSkill();
					skill.tid						=devSkill.tid;
					skill.type						=devSkill.type;
					skill.ability_type				=devSkill.ability_type;
					skill.ability_value				=devSkill.ability_value;

					{ // 슬롯
						List<MapEquipSlotEntry>		mapSlotList	= skill.map_equip_slot;
						foreach( DevMapEquipSlotEntry devMapSlot in devSkill.map_equip_slot) {
							MapEquipSlotEntry			mapSlot			=new MapEquipSlotEntry();
							mapSlot.key						=devMapSlot.key;
							mapSlot.value					=devMapSlot.value;

							mapSlotList.Add(mapSlot);
						}
					}
					skillList.Add(skill);
				}
			}

			// 패시브
			{
				// Passive skills again copy only the scalar fields.
				List<PbufSkill>			skillList		= chr.passive_skills;
				foreach( DevPbufSkill devSkill in dChr.passive_skills) {
					PbufSkill				skill			=new PbufSkill();
					skill.tid						=devSkill.tid;
					skill.type						=devSkill.type;
					skill.ability_type				=devSkill.ability_type;
					skill.ability_value				=devSkill.ability_value;

					skillList.Add(skill);
				}
			}

			{ // 65 스킬프리셋
				List<MapSkillPresetEntry> mapPresetList	= chr.map_skill_preset;
				foreach( DevMapSkillPresetEntry devPreset in dChr.map_skill_preset) {
					MapSkillPresetEntry			preset			=new MapSkillPresetEntry();
					preset.value					=new		PbufSkillPreset();
					preset.key						=devPreset.key;
					{// 슬롯
						List<MapSkillSlotEntry>		mapSlotList		= preset.value.map_skill_preset;
						foreach( DevMapSkillSlotEntry	devSlot in devPreset.value.map_skill_preset) {
							MapSkillSlotEntry			mapSlot			=new MapSkillSlotEntry();
							mapSlot.key						=devSlot.key;
							PbufSkillSlot				slot			=new PbufSkillSlot();
							slot.skills.AddRange(devSlot.value.skills);
							mapSlot.value					=slot;

							mapSlotList.Add(mapSlot);
						}
					}
					mapPresetList.Add(preset);
				}
			}

			chrList.Add(chr);
		}

		// User is replaced last, after all characters are built.
		MainGameManager.GetClass().NetUserInfoMine.User	= userData;

	}


	/// <summary>
	/// Preloads resources for a user. For each character that has a DTCharacterInfo row, it hands
	/// ResPoolManager the body path and the paths of its armour, weapon and accessory models. A
	/// null userInfo or null characters are skipped, and characters without table data add nothing.
	/// </summary>
	public void AddPool(ref NetUserInfo userInfo) {


		if(userInfo != null)
		{
			foreach( PbufCharacter chr in userInfo.User.characters) {
				if(chr == null)
					continue;

			
				DTCharacterInfo				dataChr			=null;
				dataChr =GameDataManager.GetClass().GetDTCharacterInfo(chr.char_id);
				if(dataChr != null){



					DTResourcesInfo				dataRes			=null;
					the_nine_define.E_ATTRIBUTE_TYPE weaponAttType;
					the_nine_define.E_ITEM_GRADE	weaponGrade;
					the_nine_define.E_ITEM_GRADE	amourGrade;
					the_nine_define.E_ITEM_GRADE	accGrade;

					DTEquipItemInfo				dataItem		= null;

					dataRes =GameDataManager.GetClass().GetDTResourcesInfo(dataChr.nCharResTid);

					GameObject	objChr			= null;
					GameObject	objArmor		= null;
					GameObject	objWeaponMain	= null;
					GameObject	objWeaponSub	= null;
					
					
					BoneLinks outBoneLink = null;
					string strResPath = "";

					/// ****************** 캐릭터.
					strResPath				= string.Format("{0}{1}", dataRes.StrPath, dataRes.StrFileName);
					// Resource paths join StrPath and StrFileName with nothing between them; for
					// example, "A/" and "B" give "A/B".
					ResPoolManager.GetClass().AddRes(strResPath,null);


					the_nine_messages_game.PbufAccountInven			inven			= userInfo.Inven;

					// For armour, the equipped item found for this class and character is used if
					// present; otherwise the character's base armour from the table is used.
					the_nine_messages_game_item.PbufEquipItem		equipItemArmour	= PbufAccountInvenExtensions.GetEquipItem(inven, chr.class_type, the_nine_define.E_EQUIP_TYPE.E_EQUIP_TYPE_ARMOR,chr);
					if( equipItemArmour != null) {
						dataItem			=GameDataManager.GetClass().GetDTEquipItemInfo(equipItemArmour.tid);

						if(dataItem != null) {
							amourGrade = dataItem.m_grade;
						}
					}
					else
					{
						dataItem			=GameDataManager.GetClass().GetDTEquipItemInfo(dataChr.nBaseItemArmourTid);

						if(dataItem != null) {
							amourGrade = dataItem.m_grade;
						}
					}

					dataRes = GameDataManager.GetClass().GetDTResourcesInfo(dataItem.nResIdForItem);
					strResPath				= string.Format("{0}{1}", dataRes.StrPath, dataRes.StrFileName);
					ResPoolManager.GetClass().AddRes(strResPath,null);


					
					/// 무기.
					dataItem			=null;
					
					// The weapon follows the same equipped-or-base choice. Its item row can name a
					// main and a sub resource, and each is registered only when its resource row
					// exists.
					the_nine_messages_game_item.PbufEquipItem		equipItemWeapon	= PbufAccountInvenExtensions.GetEquipItem(inven, chr.class_type, the_nine_define.E_EQUIP_TYPE.E_EQUIP_TYPE_WEAPON,chr);
					if( equipItemWeapon != null) {
						dataItem			=GameDataManager.GetClass().GetDTEquipItemInfo(equipItemWeapon.tid);
						
						if(dataItem != null) {
							// The attribute type comes from the equipped weapon; a base weapon is
							// treated as having none.
							weaponAttType		= PbufAccountInvenExtensions.GetEquipItemAttributeType(inven, chr, the_nine_define.E_EQUIP_TYPE.E_EQUIP_TYPE_WEAPON);
							weaponGrade = dataItem.m_grade;
						}					
					}
					else
					{
						dataItem			=GameDataManager.GetClass().GetDTEquipItemInfo(dataChr.nBaseItemWeaponTid);
						
						if(dataItem != null) {
							weaponAttType		= the_nine_define.E_ATTRIBUTE_TYPE.E_ATTRIBUTE_TYPE_NONE;
							weaponGrade = dataItem.m_grade;
						}
					}

					DTResourcesInfo				dtWeaponMain			= GameDataManager.GetClass().GetDTResourcesInfo( dataItem.nResIdForItem);
					DTResourcesInfo				dtWeaponSub			= GameDataManager.GetClass().GetDTResourcesInfo( dataItem.nResIdForItemSub);			
					if(dtWeaponMain != null) {
						strResPath				= string.Format("{0}{1}", dtWeaponMain.StrPath, dtWeaponMain.StrFileName);
						ResPoolManager.GetClass().AddRes(strResPath,null);
					}

					if(dtWeaponSub != null)
					{
						strResPath = string.Format("{0}{1}", dtWeaponSub.StrPath, dtWeaponSub.StrFileName);
						ResPoolManager.GetClass().AddRes(strResPath,null);
					}
				
					
					/// 악세사리.
					dataItem			=null;
					
					// The accessory is registered only when one is equipped, with no fallback to a
					// base item. A missing item row or resource row is skipped.
					the_nine_messages_game_item.PbufEquipItem		equipItemAcc		= PbufAccountInvenExtensions.GetEquipItem(inven, chr.class_type, the_nine_define.E_EQUIP_TYPE.E_EQUIP_TYPE_ACC,chr);
					if( equipItemAcc != null) {
						dataItem			=GameDataManager.GetClass().GetDTEquipItemInfo(equipItemAcc.tid);
					
						if(dataItem != null) {
							
							dataRes				=GameDataManager.GetClass().GetDTResourcesInfo(dataItem.nResIdForItem);
							accGrade = dataItem.m_grade;
							if(dataRes != null) {
								strResPath				= string.Format("{0}{1}", dataRes.StrPath, dataRes.StrFileName);
								ResPoolManager.GetClass().AddRes(strResPath,null);
							}					
						}					
					}
				}
			}
		}
		

	}






}
