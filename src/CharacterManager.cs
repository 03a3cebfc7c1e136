using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using the_nine_define;
using the_nine_messages_game;
using the_nine_messages_game_item;
using the_nine_messages_game_skill;

/// <summary>
/// Scene-wide singleton of the battle, lobby and stone-smash scenes: builds characters from a
/// user's data and the tables, keeps the two sides of the fight and the selected character.
/// GetClass is null before Awake and after OnDestroy.
/// </summary>
public class CharacterManager : MonoBehaviour
{
	static CharacterManager s_instance = null;

	// 내 캐릭터
	public Character m_NowSelectChar = null;

	// 아군 (내 캐릭터가 먼저, 그 다음 파티원)
	public List<Character> m_listPartyChars = new List<Character>();

	// 적군 (몬스터, 적 유저)
	public List<Character> m_listEnemys = new List<Character>();

	// Monsters get ids from 1 up, so each monster of a scene has its own m_uId.
	int m_nNextMonsterUid = 0;

	public static CharacterManager GetClass()
	{
		return s_instance;
	}

	void Awake()
	{
		s_instance = this;
	}

	void OnDestroy()
	{
		s_instance = null;
	}

	#region Create
	/// <summary>
	/// The local user's selected character at the given place, as the selected character of the
	/// scene.
	/// </summary>
	public void CreateMycharacter(out GameObject objChar, ref Transform trans)
	{
		NetUserInfo userInfo = MainGameManager.GetClass().NetUserInfoMine;

		objChar = MakeUserChar(userInfo, trans.position, trans.rotation, 0, E_CHAR_TYPE.MINE);

		if (objChar != null)
		{
			AddChar(objChar.GetComponent<Character>(), false);
			SetNowSelectChar(objChar);
		}
	}

	/// <summary>
	/// A user's selected character on the player's side. nIndex is the slot of its HP gauge.
	/// </summary>
	public void CreateChar(ref NetUserInfo userInfo, ref Transform trans, out GameObject objChar, int nIndex, E_CHAR_TYPE charType)
	{
		objChar = MakeUserChar(userInfo, trans.position, trans.rotation, nIndex, charType);

		if (objChar != null)
		{
			AddChar(objChar.GetComponent<Character>(), false);
		}
	}

	/// <summary>
	/// A user's selected character on the opposing side.
	/// </summary>
	public void CreateCharForEnemy(ref NetUserInfo userInfo, ref Transform trans, out GameObject objChar, int nIndex, E_CHAR_TYPE charType)
	{
		objChar = MakeUserChar(userInfo, trans.position, trans.rotation, nIndex, charType);

		if (objChar != null)
		{
			AddChar(objChar.GetComponent<Character>(), true);
		}
	}

	/// <summary>
	/// The tutorial swaps the player's character in place, so it passes the old position and
	/// rotation instead of a transform.
	/// </summary>
	public void BattleTutorialCreateChar(ref NetUserInfo userInfo, ref Vector3 vecPosition, ref Quaternion vecRotation, out GameObject objChar, int nIndex, E_CHAR_TYPE charType)
	{
		objChar = MakeUserChar(userInfo, vecPosition, vecRotation, nIndex, charType);

		if (objChar != null)
		{
			AddChar(objChar.GetComponent<Character>(), false);
		}
	}

	/// <summary>
	/// A monster of the monster table at the given place. objMob is null when the table or its
	/// resource is missing.
	/// </summary>
	public void CreateMonster(int nMobUid, ref Transform trans, out GameObject objMob, bool bFieldBoss)
	{
		objMob = MakeMonster(nMobUid, trans, bFieldBoss);
	}

	/// <summary>
	/// The defense modes' defended target: a monster of the table on the player's side, at its
	/// point. objTarget is null when the table or its resource is missing.
	/// </summary>
	public void CreateDefenseTarget(int nMobUid, Transform trans, out GameObject objTarget)
	{
		objTarget = MakeMonster(nMobUid, trans, false, E_CHAR_TYPE.DEFENSE_TARGET);
	}

	/// <summary>
	/// Same as CreateMonster, spread over frames: the monster is made on the next frame and handed
	/// to funcComplete with its wave entry. Nothing is handed over when it could not be made.
	/// </summary>
	public IEnumerator CreateMonsterAsync(WaveState state, int nMobUid, Transform trans, bool bFieldBoss, System.Action<WaveState, GameObject> funcComplete)
	{
		yield return null;

		GameObject objMob = MakeMonster(nMobUid, trans, bFieldBoss);

		if (objMob != null && funcComplete != null)
		{
			funcComplete(state, objMob);
		}
	}

	GameObject MakeUserChar(NetUserInfo userInfo, Vector3 pos, Quaternion rot, int nIndex, E_CHAR_TYPE charType)
	{
		if (userInfo == null || userInfo.User == null)
		{
			return null;
		}

		PbufCharacter charInfo = userInfo.User.GetSelectedCharacter();
		if (charInfo == null)
		{
			return null;
		}

		DTCharacterInfo dtCharInfo = GameDataManager.GetClass().GetDTCharacterInfo(charInfo.char_id);
		if (dtCharInfo == null)
		{
			return null;
		}

		DTResourcesInfo resInfo = GameDataManager.GetClass().GetDTResourcesInfo(dtCharInfo.nCharResTid);
		if (resInfo == null)
		{
			return null;
		}

		GameObject objChar = null;
		ResPoolManager.GetClass().RentResOutCharBody(ref resInfo, out objChar);
		if (objChar == null)
		{
			return null;
		}

		objChar.transform.position = pos;
		objChar.transform.rotation = rot;

		Character character = objChar.GetComponent<Character>();
		if (character == null)
		{
			character = objChar.AddComponent<Character>();
		}

		character.m_charType = charType;
		character.m_nCharListIndex = nIndex;
		character.m_charInfo = charInfo;
		character.m_userUid = userInfo.User.uid;
		character.m_uId = nIndex;

		objChar.SetActive(true);

		// Equipment first: the armour carries the animation and the bone links the setup reads.
		ResetCharEquips(userInfo, character);

		SetStatusChar(character, userInfo, true);

		character.InitData();
		character.SetActiveMesh(true);
		character.setLookDirection(rot.eulerAngles.y);

		return objChar;
	}

	GameObject MakeMonster(int nMobUid, Transform trans, bool bFieldBoss, E_CHAR_TYPE charType = E_CHAR_TYPE.MONSTER)
	{
		DTMonsterInfo dtMobInfo = GameDataManager.GetClass().GetDTMonsterInfo(nMobUid);
		if (dtMobInfo == null)
		{
			return null;
		}

		DTResourcesInfo resInfo = GameDataManager.GetClass().GetDTResourcesInfo(dtMobInfo.nMobResTid);
		if (resInfo == null)
		{
			return null;
		}

		GameObject objMob = null;
		ResPoolManager.GetClass().RentResOut(ref resInfo, out objMob);
		if (objMob == null)
		{
			return null;
		}

		if (trans != null)
		{
			objMob.transform.position = trans.position;
			objMob.transform.rotation = trans.rotation;
		}

		objMob.SetActive(true);

		Character character = objMob.GetComponent<Character>();
		if (character == null)
		{
			character = objMob.AddComponent<Character>();
		}

		m_nNextMonsterUid++;

		character.m_charType = charType;
		character.m_uId = m_nNextMonsterUid;
		character.m_nCharListIndex = 0;
		character.m_bFieldBoss = bFieldBoss;
		character.m_bornTransform = trans;

		SetStatusMonster(character, dtMobInfo);

		character.InitData();
		character.SetMonsterName();
		character.SetActiveMesh(true);

		// Monsters come in with their appear motion when they have one.
		if (character.m_dicMotionStateInfo != null && character.m_dicMotionStateInfo.ContainsKey(E_CHAR_MOTION_STATE.APPEAR))
			character.SetMotionState(E_CHAR_MOTION_STATE.APPEAR, true, true);
		else
			character.SetMotionState(E_CHAR_MOTION_STATE.IDEL, true, true);

		AddChar(character, charType == E_CHAR_TYPE.MONSTER);

		return objMob;
	}

	void AddChar(Character character, bool bEnemy)
	{
		if (character == null)
		{
			return;
		}

		List<Character> list = bEnemy ? m_listEnemys : m_listPartyChars;

		if (list.Contains(character) == false)
		{
			list.Add(character);
		}
	}
	#endregion

	#region Select / Remove
	public void SetNowSelectChar(GameObject objChar)
	{
		if (objChar == null)
		{
			m_NowSelectChar = null;
			return;
		}

		m_NowSelectChar = objChar.GetComponent<Character>();

		// The selected character always heads the own side.
		if (m_NowSelectChar != null)
		{
			m_listPartyChars.Remove(m_NowSelectChar);
			m_listPartyChars.Insert(0, m_NowSelectChar);
		}
	}

	/// <summary>
	/// Takes the character out of every list (and out of the selection), then gives its object
	/// back to the pool.
	/// </summary>
	public void RemoveChar(Character character)
	{
		if (character == null)
		{
			return;
		}

		m_listPartyChars.Remove(character);
		m_listEnemys.Remove(character);

		if (m_NowSelectChar == character)
		{
			m_NowSelectChar = null;
		}

		if (BattleAreaManager.GetClass() != null)
		{
			BattleAreaManager.GetClass().ClearTargetForPartyChars(character);
		}

		// Characters aiming at it lose their target.
		for (int i = 0; i < m_listPartyChars.Count; ++i)
		{
			if (m_listPartyChars[i] != null && m_listPartyChars[i].m_objTarget == character)
				m_listPartyChars[i].SetTarget(null);
		}

		for (int i = 0; i < m_listEnemys.Count; ++i)
		{
			if (m_listEnemys[i] != null && m_listEnemys[i].m_objTarget == character)
				m_listEnemys[i].SetTarget(null);
		}

		Debug.Log("CharacterManager: " + character.name + " leaves the field");
		character.RestoreEquipItemObject();
		ResPoolManager.GetClass().RestoreRes(character.gameObject);
	}

	/// <summary>
	/// The first living boss among the enemies, or null.
	/// </summary>
	public Character GetBoss()
	{
		for (int i = 0; i < m_listEnemys.Count; ++i)
		{
			Character enemy = m_listEnemys[i];

			if (enemy != null && enemy.m_bBoss && enemy.m_bMaster == false)
				return enemy;
		}

		return null;
	}

	/// <summary>
	/// The living defended target of the defense modes, or null.
	/// </summary>
	public Character GetDefenseTarget()
	{
		for (int i = 0; i < m_listPartyChars.Count; ++i)
		{
			if (m_listPartyChars[i] != null && m_listPartyChars[i].m_charType == E_CHAR_TYPE.DEFENSE_TARGET && CheckTargetable(m_listPartyChars[i]))
				return m_listPartyChars[i];
		}

		return null;
	}

	/// <summary>
	/// Shows or hides the boss monsters (during a boss event the boss waits hidden).
	/// </summary>
	public void SetVisibleBossMonster(bool bVisible)
	{
		for (int i = 0; i < m_listEnemys.Count; ++i)
		{
			Character enemy = m_listEnemys[i];

			if (enemy != null && enemy.m_bBoss)
			{
				enemy.gameObject.SetActive(bVisible);
			}
		}
	}

	/// <summary>
	/// Shows or hides the defended target of the defense modes.
	/// </summary>
	public void SetVisibleDefenseNpc(bool bVisible)
	{
		for (int i = 0; i < m_listPartyChars.Count; ++i)
		{
			Character partyChar = m_listPartyChars[i];

			if (partyChar != null && partyChar.m_charType == E_CHAR_TYPE.DEFENSE_TARGET)
			{
				partyChar.gameObject.SetActive(bVisible);
			}
		}

		for (int i = 0; i < m_listEnemys.Count; ++i)
		{
			Character enemy = m_listEnemys[i];

			if (enemy != null && enemy.m_charType == E_CHAR_TYPE.DEFENSE_TARGET)
			{
				enemy.gameObject.SetActive(bVisible);
			}
		}
	}
	#endregion

	#region Status / Equip
	/// <summary>
	/// Fills the character's status from the user's selected character: stats with equipment and
	/// abilities (bUseStageItemAbility adds the stage items' abilities), and the basic attack chain
	/// and equipped skills of the preset the current mode uses.
	/// </summary>
	public void SetStatusChar(Character character, NetUserInfo userInfo, bool bUseStageItemAbility)
	{
		if (character == null || userInfo == null || userInfo.User == null)
		{
			return;
		}

		PbufCharacter charInfo = userInfo.User.GetSelectedCharacter();
		if (charInfo == null)
		{
			return;
		}

		character.m_charInfo = charInfo;

		CharStatus status = character.GetComponent<CharStatus>();
		if (status == null)
		{
			status = character.gameObject.AddComponent<CharStatus>();
		}
		character.m_charStatus = status;

		status.m_charJobType = charInfo.class_type;
		status.m_dtMonsterInfo = null;

		status.m_lMaxHp = charInfo.GetMaxHp(userInfo);
		status.m_lNowHp = status.m_lMaxHp;
		status.m_nCha_Atk = charInfo.GetAtk(userInfo, bUseStageItemAbility);
		status.m_nCha_Def = charInfo.GetDef(userInfo, bUseStageItemAbility);
		status.m_fCha_MoveSpeed = charInfo.GetMoveSpeed(userInfo);
		status.m_fCha_AtkSpeed = charInfo.GetAtkSpeed(userInfo, bUseStageItemAbility);
		status.m_fCha_Critical = charInfo.GetCriticalRate(userInfo, bUseStageItemAbility);
		status.m_fCha_CriticalDamage = charInfo.GetCriticalDamageRate(userInfo, bUseStageItemAbility);

		status.m_fCha_FireAtkAddRate = charInfo.GetFireAttDamageAddRate(userInfo, bUseStageItemAbility);
		status.m_fCha_WaterAtkAddRate = charInfo.GetWaterAttDamageAddRate(userInfo, bUseStageItemAbility);
		status.m_fCha_ThunderAtkAddRate = charInfo.GetThunderAttDamageAddRate(userInfo, bUseStageItemAbility);
		status.m_fCha_FireDefAddRate = charInfo.GetFireAttDefAddRate(userInfo, bUseStageItemAbility);
		status.m_fCha_WaterDefAddRate = charInfo.GetWaterAttDefAddRate(userInfo, bUseStageItemAbility);
		status.m_fCha_ThunderDefAddRate = charInfo.GetThunderAttDefAddRate(userInfo, bUseStageItemAbility);

		status.m_fAddSkillDamageRate = charInfo.GetAddSkillDamageRate(userInfo, bUseStageItemAbility);
		status.m_fReduceSkillCoolTimeRate = charInfo.GetReduceSkillCoolTimeRate(userInfo, bUseStageItemAbility);
		status.m_fReduceDamageRate = charInfo.GetReduceDamageRate(userInfo);

		// The end rates add the mode's own bonus: raids and PvP each have one.
		status.m_fEndAddDamageRate = 0;
		status.m_fEndReduceDamageRate = 0;
		if (BattleSceneManager.GetClass() != null)
		{
			switch (BattleSceneManager.GetClass().m_battleModeType)
			{
				case E_BATTLE_MODE_TYPE.SINSU_RAID:
				case E_BATTLE_MODE_TYPE.FRIEND_RAID:
				case E_BATTLE_MODE_TYPE.WORLD_RAID:
					status.m_fEndAddDamageRate = charInfo.GetRaidAddDamageRate(userInfo);
					status.m_fEndReduceDamageRate = charInfo.GetRaidReduceDamageRate(userInfo);
					break;

				case E_BATTLE_MODE_TYPE.PVP:
				case E_BATTLE_MODE_TYPE.REAL_TIME_PVP:
					status.m_fEndAddDamageRate = charInfo.GetPvpAddDamageRate(userInfo);
					status.m_fEndReduceDamageRate = charInfo.GetPvpReduceDamageRate(userInfo);
					break;
			}
		}

		SetSkillInfos(character, status, charInfo);
	}

	/// <summary>
	/// Rebuilds the equipment models of the character from the user's equipped items (the class's
	/// base armour and weapon when none is equipped): armour under the body, weapons on the armour's
	/// weapon links, the wing on its wing link.
	/// </summary>
	public void ResetCharEquips(NetUserInfo userInfo, Character character)
	{
		if (userInfo == null || userInfo.User == null || character == null)
		{
			return;
		}

		PbufCharacter charInfo = character.m_charInfo;
		if (charInfo == null)
		{
			charInfo = userInfo.User.GetSelectedCharacter();
		}
		if (charInfo == null)
		{
			return;
		}

		DTCharacterInfo dtCharInfo = GameDataManager.GetClass().GetDTCharacterInfo(charInfo.char_id);
		if (dtCharInfo == null)
		{
			return;
		}

		character.RestoreEquipItemObject();

		PbufAccountInven inven = userInfo.Inven;

		GameObject objArmour = null;
		GameObject objWeaponLeft = null;
		GameObject objWeaponRight = null;
		GameObject objWing = null;

		// 갑옷
		E_ITEM_GRADE armourGrade = E_ITEM_GRADE.NORMAL;
		DTEquipItemInfo equipInfo = GetEquipInfo(inven, charInfo, E_EQUIP_TYPE.ARMOR, dtCharInfo.nBaseItemArmourTid);
		if (equipInfo != null)
		{
			armourGrade = equipInfo.m_grade;
			DTResourcesInfo resInfo = GameDataManager.GetClass().GetDTResourcesInfo(equipInfo.nResIdForItem);
			if (resInfo != null)
			{
				ResPoolManager.GetClass().RentResOut(ref resInfo, out objArmour);
			}
		}

		BoneLinks boneLinks = null;
		if (objArmour != null)
		{
			AttachTo(objArmour, character.transform);
			objArmour.layer = character.gameObject.layer;

			FxCtrlForArmour armourFx = objArmour.GetComponentInChildren<FxCtrlForArmour>();
			if (armourFx != null)
			{
				armourFx.SetInfo(armourGrade);
			}

			boneLinks = objArmour.GetComponent<BoneLinks>();
			if (boneLinks == null)
			{
				boneLinks = objArmour.GetComponentInChildren<BoneLinks>();
			}

			// The armour model carries the animation the motions play on.
			if (character.m_aniMotionCtrl != null)
			{
				character.m_aniMotionCtrl.m_animation = objArmour.GetComponentInChildren<Animation>();
			}
		}

		character.m_boneLinks = boneLinks;

		// 무기 (equipped weapons bring their attribute; the base weapon has none)
		equipInfo = GetEquipInfo(inven, charInfo, E_EQUIP_TYPE.WEAPON, dtCharInfo.nBaseItemWeaponTid);
		if (equipInfo != null && boneLinks != null)
		{
			E_ATTRIBUTE_TYPE weaponAttType = E_ATTRIBUTE_TYPE.NONE;
			if (inven != null && inven.GetEquipItem(charInfo.class_type, E_EQUIP_TYPE.WEAPON, charInfo) != null)
			{
				weaponAttType = inven.GetEquipItemAttributeType(charInfo, E_EQUIP_TYPE.WEAPON);
			}

			DTResourcesInfo weaponResInfo = GameDataManager.GetClass().GetDTResourcesInfo(equipInfo.nResIdForItem);
			if (weaponResInfo != null)
			{
				ResPoolManager.GetClass().RentResOut(ref weaponResInfo, out objWeaponRight);
				SetWeapon(objWeaponRight, boneLinks.m_weaponLinkRight, weaponAttType, equipInfo.m_grade, character.gameObject.layer);
			}

			// These classes hold the sub weapon in the left hand.
			if (charInfo.class_type == E_CHAR_JOB_TYPE.SITAL || charInfo.class_type == E_CHAR_JOB_TYPE.HEUKTIL)
			{
				DTResourcesInfo subResInfo = GameDataManager.GetClass().GetDTResourcesInfo(equipInfo.nResIdForItemSub);
				if (subResInfo != null)
				{
					ResPoolManager.GetClass().RentResOut(ref subResInfo, out objWeaponLeft);
					SetWeapon(objWeaponLeft, boneLinks.m_weaponLinkLeft, weaponAttType, equipInfo.m_grade, character.gameObject.layer);
				}
			}
		}

		// 날개 (only an equipped wing; there is no base wing)
		PbufEquipItem wingItem = (inven != null) ? inven.GetEquipItem(charInfo.class_type, E_EQUIP_TYPE.WING, charInfo) : null;
		if (wingItem != null && boneLinks != null)
		{
			DTEquipItemInfo wingInfo = GameDataManager.GetClass().GetDTEquipItemInfo(wingItem.tid);
			if (wingInfo != null)
			{
				DTResourcesInfo wingResInfo = GameDataManager.GetClass().GetDTResourcesInfo(wingInfo.nResIdForItem);
				if (wingResInfo != null)
				{
					ResPoolManager.GetClass().RentResOut(ref wingResInfo, out objWing);

					if (objWing != null)
					{
						AttachTo(objWing, boneLinks.m_wingPos);
						objWing.layer = character.gameObject.layer;

						FxCtrlForWing wingFx = objWing.GetComponent<FxCtrlForWing>();
						if (wingFx != null)
						{
							wingFx.SetInfo(wingInfo.m_grade);
						}
					}
				}
			}
		}

		character.SetEquipItemObject(ref objArmour, ref objWeaponLeft, ref objWeaponRight, ref objWing);
	}

	DTEquipItemInfo GetEquipInfo(PbufAccountInven inven, PbufCharacter charInfo, E_EQUIP_TYPE equipType, int nBaseTid)
	{
		DTEquipItemInfo equipInfo = null;

		if (inven != null)
		{
			PbufEquipItem item = inven.GetEquipItem(charInfo.class_type, equipType, charInfo);
			if (item != null)
			{
				equipInfo = GameDataManager.GetClass().GetDTEquipItemInfo(item.tid);
			}
		}

		if (equipInfo == null)
		{
			equipInfo = GameDataManager.GetClass().GetDTEquipItemInfo(nBaseTid);
		}

		return equipInfo;
	}

	void SetWeapon(GameObject objWeapon, Transform link, E_ATTRIBUTE_TYPE attType, E_ITEM_GRADE grade, int nLayer)
	{
		if (objWeapon == null)
		{
			return;
		}

		AttachTo(objWeapon, link);
		objWeapon.layer = nLayer;

		FxCtrlForWeapon weaponFx = objWeapon.GetComponent<FxCtrlForWeapon>();
		if (weaponFx != null)
		{
			weaponFx.SetWeaponInfo(attType, grade);
		}
	}

	static void AttachTo(GameObject obj, Transform parent)
	{
		obj.transform.parent = parent;
		obj.transform.localPosition = Vector3.zero;
		obj.transform.localScale = Vector3.one;
		obj.transform.localRotation = Quaternion.identity;
		obj.SetActive(true);
	}

	/// <summary>
	/// Monster status straight from its table row.
	/// </summary>
	void SetStatusMonster(Character character, DTMonsterInfo dtMobInfo)
	{
		CharStatus status = character.GetComponent<CharStatus>();
		if (status == null)
		{
			status = character.gameObject.AddComponent<CharStatus>();
		}
		character.m_charStatus = status;

		status.m_dtMonsterInfo = dtMobInfo;
		status.m_armourType = dtMobInfo.m_mobArmourType;

		status.m_lMaxHp = dtMobInfo._lHp;
		status.m_lNowHp = status.m_lMaxHp;
		status.m_nCha_Atk = (uint)Mathf.Max(0, Base64.SecureInt(dtMobInfo._nAtk));
		status.m_nCha_Def = Base64.SecureInt(dtMobInfo._nDef);
		status.m_fCha_MoveSpeed = Base64.GetSecureFloat(dtMobInfo._fMoveSpeed);
		status.m_fCha_AtkSpeed = Base64.GetSecureFloat(dtMobInfo._fAtkSpeed);
		status.m_fCha_Critical = Base64.GetSecureFloat(dtMobInfo._fCriticalRate);
		status.m_fCha_CriticalDamage = Base64.GetSecureFloat(dtMobInfo._fCriticalAddDamageRate);

		status.m_fCha_FireAtkAddRate = Base64.GetSecureFloat(dtMobInfo._fFireAtkAddRate);
		status.m_fCha_WaterAtkAddRate = Base64.GetSecureFloat(dtMobInfo._fWaterAtkAddRate);
		status.m_fCha_ThunderAtkAddRate = Base64.GetSecureFloat(dtMobInfo._fThunderAtkAddRate);
		status.m_fCha_FireDefAddRate = Base64.GetSecureFloat(dtMobInfo._fFireDefAddRate);
		status.m_fCha_WaterDefAddRate = Base64.GetSecureFloat(dtMobInfo._fWaterDefAddRate);
		status.m_fCha_ThunderDefAddRate = Base64.GetSecureFloat(dtMobInfo._fThunderDefAddRate);

		// A monster's skills sit under its skill motions in table order; its first skill is its
		// basic attack.
		MotionStateInfo[] motions = character.GetComponentsInChildren<MotionStateInfo>(true);
		List<MotionStateInfo> skillMotions = new List<MotionStateInfo>();
		for (int i = 0; i < motions.Length; ++i)
		{
			if (motions[i].m_charMotionState == E_CHAR_MOTION_STATE.UES_SKILL)
				skillMotions.Add(motions[i]);
		}

		status.m_listSkillInfos = new List<CharStatusSkillInfo>();
		status.m_baseSkillInfo = null;

		int nSkill = 0;
		for (int i = 0; dtMobInfo.m_skillTids != null && i < dtMobInfo.m_skillTids.Length; ++i)
		{
			DTSkillInfo dtSkill = GameDataManager.GetClass().GetDTSkillInfo(Base64.SecureInt(dtMobInfo.m_skillTids[i]));
			if (dtSkill == null)
				continue;

			CharStatusSkillInfo skillInfo = MakeSkillInfo(new DTSkillInfo[] { dtSkill },
				new MotionStateInfo[] { (nSkill < skillMotions.Count) ? skillMotions[nSkill] : null });

			if (nSkill == 0)
			{
				skillInfo.m_nIngameUseBtnSlotIndex = E_SKILL_SLOT.BASE;
				status.m_baseSkillInfo = skillInfo;
				status.m_baseSkillMotionStateInfos = skillInfo.m_motionStateInfos;
			}
			else
			{
				skillInfo.m_nIngameUseBtnSlotIndex = nSkill - 1;
				status.AddSkill(skillInfo);
			}

			nSkill++;
		}

		status.m_skillMotionStateInfos = skillMotions.ToArray();
	}

	/// <summary>
	/// Basic attack chain from the class's chain table, skills from the preset's slots; each skill
	/// step plays the motion of the same skill under the body.
	/// </summary>
	void SetSkillInfos(Character character, CharStatus status, PbufCharacter charInfo)
	{
		DTCharacterInfo dtCharInfo = GameDataManager.GetClass().GetDTCharacterInfo(charInfo.char_id);
		if (dtCharInfo == null)
		{
			return;
		}

		// Motions of the body: "MotionStateInfosBaseSkill/Base__N" and "MotionStateInfosSkill/Skill_N".
		Dictionary<int, MotionStateInfo> baseMotions = new Dictionary<int, MotionStateInfo>();
		List<MotionStateInfo> allSkillMotions = new List<MotionStateInfo>();

		MotionStateInfo[] motions = character.GetComponentsInChildren<MotionStateInfo>(true);
		for (int i = 0; i < motions.Length; ++i)
		{
			MotionStateInfo info = motions[i];
			if (info.transform.parent == null)
				continue;

			string parentName = info.transform.parent.gameObject.name;
			if (parentName == "MotionStateInfosSkill")
			{
				allSkillMotions.Add(info);
			}
			else if (parentName == "MotionStateInfosBaseSkill" && info.gameObject.name.Length > 6)
			{
				string strIndex = info.gameObject.name.Remove(0, 6);
				baseMotions[Value.GetInt(ref strIndex)] = info;
			}
		}

		// 기본 공격
		List<DTSkillInfo> listBase = new List<DTSkillInfo>();
		List<MotionStateInfo> listBaseMotion = new List<MotionStateInfo>();

		DTSkillChainActionInfo chainInfo = GameDataManager.GetClass().GetDTSkillChainActionInfo(dtCharInfo.nBaseChainActionTid);
		if (chainInfo != null)
		{
			for (int i = 0; i < chainInfo.m_skillTids.Length; ++i)
			{
				int nSkillTid = chainInfo.GetskillTids(i);
				if (nSkillTid == 0)
					break;

				DTSkillInfo dtSkill = GameDataManager.GetClass().GetDTSkillInfo(nSkillTid);
				if (dtSkill == null)
					break;

				listBase.Add(dtSkill);
				listBaseMotion.Add(baseMotions.ContainsKey(i) ? baseMotions[i] : null);
			}
		}

		status.m_baseSkillInfo = MakeSkillInfo(listBase.ToArray(), listBaseMotion.ToArray());
		status.m_baseSkillInfo.m_nIngameUseBtnSlotIndex = E_SKILL_SLOT.BASE;
		status.m_baseSkillMotionStateInfos = status.m_baseSkillInfo.m_motionStateInfos;

		// 장착 스킬
		status.m_listSkillInfos = MakePresetSkillInfos(dtCharInfo, motions, charInfo.GetSkillPreset(GetBattlePresetType()));

		for (int i = 0; i < status.m_listSkillInfos.Count; ++i)
		{
			CharStatusSkillInfo skillInfo = status.m_listSkillInfos[i];
			skillInfo.m_fMaxCoolTime *= Mathf.Max(0f, 1.0f - status.m_fReduceSkillCoolTimeRate * 0.01f);

			// Equipped skills are the ones whose clips are preloaded outside the stone smash and
			// skill view scenes.
			for (int j = 0; j < skillInfo.m_motionStateInfos.Length; ++j)
			{
				if (skillInfo.m_motionStateInfos[j] != null)
					skillInfo.m_motionStateInfos[j].m_bUsingSkill = true;
			}
		}

		status.m_skillMotionStateInfos = allSkillMotions.ToArray();
	}

	/// <summary>
	/// The preset's active slots as skills (the slot key as their button slot), each step with the
	/// motion of the same skill among motions.
	/// </summary>
	public static List<CharStatusSkillInfo> MakePresetSkillInfos(DTCharacterInfo dtCharInfo, MotionStateInfo[] motions, PbufSkillPreset preset)
	{
		List<CharStatusSkillInfo> listSkillInfo = new List<CharStatusSkillInfo>();
		if (preset == null)
		{
			return listSkillInfo;
		}

		for (int i = 0; i < preset.map_skill_preset.Count; ++i)
		{
			MapSkillSlotEntry slot = preset.map_skill_preset[i];
			if (slot == null || slot.value == null || slot.CheckActive() == false)
				continue;

			List<DTSkillInfo> listSkill = new List<DTSkillInfo>();
			List<MotionStateInfo> listMotion = new List<MotionStateInfo>();

			for (int j = 0; j < slot.value.skills.Count; ++j)
			{
				DTSkillInfo dtSkill = GameDataManager.GetClass().GetDTSkillInfo(slot.value.skills[j]);
				if (dtSkill == null)
					continue;

				listSkill.Add(dtSkill);
				listMotion.Add(FindSkillMotion(dtCharInfo, motions, dtSkill.nTid));
			}

			if (listSkill.Count == 0)
				continue;

			CharStatusSkillInfo skillInfo = MakeSkillInfo(listSkill.ToArray(), listMotion.ToArray());
			skillInfo.m_nIngameUseBtnSlotIndex = slot.key;
			listSkillInfo.Add(skillInfo);
		}

		return listSkillInfo;
	}

	/// <summary>
	/// The motion of a class skill among motions: "Skill_N", N its place in the class's active
	/// skill list; null when there is none.
	/// </summary>
	public static MotionStateInfo FindSkillMotion(DTCharacterInfo dtCharInfo, MotionStateInfo[] motions, int nSkillTid)
	{
		for (int i = 0; i < dtCharInfo.GetActiveSkillCount(); ++i)
		{
			if (dtCharInfo.GetActiveSkillTid(i) != nSkillTid)
				continue;

			string strName = "Skill_" + i;
			for (int j = 0; j < motions.Length; ++j)
			{
				if (motions[j].gameObject.name == strName)
					return motions[j];
			}
		}

		return null;
	}

	/// <summary>
	/// A ready skill of these steps, its cooldown the first step's; three ability lists with one
	/// zero entry per step, then the self buffs of each step.
	/// </summary>
	public static CharStatusSkillInfo MakeSkillInfo(DTSkillInfo[] dtSkillInfos, MotionStateInfo[] motionStateInfos)
	{
		CharStatusSkillInfo skillInfo = new CharStatusSkillInfo();

		skillInfo.m_dtSkillInfos = dtSkillInfos;
		skillInfo.m_motionStateInfos = motionStateInfos;
		skillInfo.m_bAcitveSkill = true;
		skillInfo.m_fMaxCoolTime = (dtSkillInfos.Length > 0) ? dtSkillInfos[0].fMaxCoolTime : 0;

		for (int i = 0; i < dtSkillInfos.Length; ++i)
		{
			skillInfo.m_listSkillAbilityInfo1.Add(new AbilityStateInfo());
			skillInfo.m_listSkillAbilityInfo2.Add(new AbilityStateInfo());
			skillInfo.m_listSkillAbilityInfo3.Add(new AbilityStateInfo());
		}
		skillInfo.SetSelfAbilityStateInfo();

		return skillInfo;
	}

	E_SKILL_PRESET_TYPE GetBattlePresetType()
	{
		if (BattleSceneManager.GetClass() != null)
		{
			if (BattleSceneManager.GetClass().m_battleModeType == E_BATTLE_MODE_TYPE.PVP ||
				BattleSceneManager.GetClass().m_battleModeType == E_BATTLE_MODE_TYPE.REAL_TIME_PVP)
			{
				return E_SKILL_PRESET_TYPE.PVP;
			}
		}

		// The battle tutorial lends its skills through the map preset.
		if (BattleTutorial.Instance != null && BattleTutorial.Instance.BattleTutorialing)
		{
			return E_SKILL_PRESET_TYPE.E_SKILL_PRESET_TYPE_MAP;
		}

		return E_SKILL_PRESET_TYPE.DEFAULT;
	}
	#endregion

	#region Targets
	/// <summary>
	/// The opponents of owner within fDistance of pos and inside the step's attack angle
	/// (fApplyDistanceWidth, in degrees, centred on the owner's facing; 0 or 360 means all
	/// around), nearest first.
	/// </summary>
	public List<Character> GetDistanceTargetListForSkillAngle(Character owner, CharStatusSkillInfo skillInfo, Vector3 pos, float fDistance)
	{
		List<Character> listTarget = new List<Character>();
		List<float> listDistance = new List<float>();

		float fAngle = 360.0f;
		if (skillInfo != null && skillInfo.m_dtSkillInfos != null && skillInfo.m_nNowStep < skillInfo.m_dtSkillInfos.Length)
		{
			fAngle = skillInfo.m_dtSkillInfos[skillInfo.m_nNowStep].fApplyDistanceWidth;
			if (fAngle <= 0f)
				fAngle = 360.0f;
		}

		List<Character> listOpponent = GetOpponents(owner);
		for (int i = 0; i < listOpponent.Count; ++i)
		{
			Character target = listOpponent[i];
			if (CheckTargetable(target) == false)
				continue;

			Vector3 targetPos = target.transform.position;
			Vector3 dir = targetPos - pos;
			dir.y = 0f;

			// The target's own radius counts, so big monsters are hit at their edge.
			float fRadius = (target.m_characterConteroller != null) ? target.m_characterConteroller.radius : 0f;
			float fDis = dir.magnitude - fRadius;
			if (fDis > fDistance)
				continue;

			if (fAngle < 360.0f && dir.sqrMagnitude > 0.0001f && owner != null)
			{
				Vector3 forward = owner.transform.forward;
				forward.y = 0f;
				if (Vector3.Angle(forward, dir) > fAngle * 0.5f)
					continue;
			}

			InsertByDistance(listTarget, listDistance, target, fDis);
		}

		return listTarget;
	}

	/// <summary>
	/// The opponents of owner standing inside the attack box collider, nearest first.
	/// </summary>
	public List<Character> GetTargetListForSkillBox(Character owner, CharStatusSkillInfo skillInfo, BoxCollider box)
	{
		List<Character> listTarget = new List<Character>();
		List<float> listDistance = new List<float>();

		if (box == null)
		{
			return listTarget;
		}

		Transform boxTrans = box.transform;
		Vector3 halfSize = Vector3.Scale(box.size, boxTrans.lossyScale) * 0.5f;

		List<Character> listOpponent = GetOpponents(owner);
		for (int i = 0; i < listOpponent.Count; ++i)
		{
			Character target = listOpponent[i];
			if (CheckTargetable(target) == false)
				continue;

			// The target in the box's space: inside when every axis is within the half size.
			Vector3 local = boxTrans.InverseTransformPoint(target.transform.position) - box.center;
			local = Vector3.Scale(local, boxTrans.lossyScale);

			float fRadius = (target.m_characterConteroller != null) ? target.m_characterConteroller.radius : 0f;
			if (Mathf.Abs(local.x) > halfSize.x + fRadius || Mathf.Abs(local.z) > halfSize.z + fRadius)
				continue;

			float fDis = Vector3.Distance(boxTrans.position, target.transform.position);
			InsertByDistance(listTarget, listDistance, target, fDis);
		}

		return listTarget;
	}

	/// <summary>
	/// The side opposing owner: enemies for the player's side, the player's side for enemies.
	/// </summary>
	public List<Character> GetOpponents(Character owner)
	{
		if (owner != null && m_listEnemys.Contains(owner))
		{
			return m_listPartyChars;
		}

		return m_listEnemys;
	}

	/// <summary>
	/// A character that can be aimed at: present, alive and not in its death motion.
	/// </summary>
	public static bool CheckTargetable(Character target)
	{
		if (target == null || target.gameObject.activeInHierarchy == false)
			return false;

		if (target.m_charStatus == null || target.m_charStatus.m_lNowHp <= 0)
			return false;

		if (target.m_nowCharMotionState == E_CHAR_MOTION_STATE.DIE)
			return false;

		return true;
	}

	static void InsertByDistance(List<Character> listTarget, List<float> listDistance, Character target, float fDis)
	{
		int nInsert = listDistance.Count;
		for (int i = 0; i < listDistance.Count; ++i)
		{
			if (fDis < listDistance[i])
			{
				nInsert = i;
				break;
			}
		}

		listTarget.Insert(nInsert, target);
		listDistance.Insert(nInsert, fDis);
	}
	#endregion
}
