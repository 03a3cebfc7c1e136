/*
 * Fills a friend's stat popup from a NetUserInfo. Show activates the popup and calls InitData.
 * InitData reads every stat of the selected character into locals once and writes them to the
 * left-hand labels. It then subtracts the character table's base values from those same locals to
 * fill the "Up" labels with the gain over a plain character. Any scaling applied to a stat (×0.01,
 * −100, ×1000) is repeated on its table base, so the two blocks must be changed together.
 * OnBtnExit only hides the popup.
 */
using UnityEngine;
using the_nine_define;
using the_nine_messages_game;

public class FriendDetailInfo : MonoBehaviour
{
	// 좌측 캐릭터 정보
	public UILabel m_labelLv; // lv
	public UILabel m_labelCombatPower; // 전투력
	public UILabel m_labelRebirth; // 환생
	// 능력치
	public UILabel m_labelAtk; // 공격력
	public UILabel m_labelCritical; //치명타 확률
	public UILabel m_labelCriticalDamage; // 치명타 피해 추가
	public UILabel m_labelAtkSpeed; // 공격속도
	public UILabel m_labelSkillDmg; // 스킬 공격력
	public UILabel m_labelDef; // 방어력
	public UILabel m_labelHp; // 체력
	public UILabel m_labelMoveSpeed; // 이동 속도
	public UILabel m_labelSkillCoolTime; // 스킬 쿨다운 
	public UILabel m_labelFireAtk; // 화염 공격력
	public UILabel m_labelWaterAtk; // 수압
	public UILabel m_labelThunderAtk; //번개 공격력
	public UILabel m_labelFireDef; // 화염 방어력
	public UILabel m_labelWaterDef; // 수압저항
	public UILabel m_labelThunderDef; //번개저항
	public UILabel m_labelPvpAtk; // PVP 가감
	public UILabel m_labelPvpDef; // PVP 가피	
	public UILabel m_labelRaidAtk; // 레이드 가감	
	public UILabel m_labelRaidDef; // 레이드 가피	

	//기본 플레이어 보다 증가 수치
	public UILabel m_labelUpAtk; // 공격력
	/// <summary>
	/// Each Up label gets a literal "+" prefix in front of the difference between the computed stat
	/// and the table base for the character.
	/// </summary>
	public UILabel m_labelUpCritical; //치명타 확률
	public UILabel m_labelUpCriticalDamage; // 치명타 피해 추가
	public UILabel m_labelUpAtkSpeed; // 공격속도
	public UILabel m_labelUpSkillDmg; // 스킬 공격력
	public UILabel m_labelUpDef; // 방어력
	public UILabel m_labelUpHp; // 체력
	public UILabel m_labelUpMoveSpeed; // 이동 속도
	public UILabel m_labelUpSkillCoolTime; // 스킬 쿨다운 
	public UILabel m_labelUpFireAtk; // 화염 공격력
	public UILabel m_labelUpWaterAtk; // 수압
	public UILabel m_labelUpThunderAtk; //번개 공격력
	public UILabel m_labelUpFireDef; // 화염 방어력
	public UILabel m_labelUpWaterDef; // 수압저항
	public UILabel m_labelUpThunderDef; //번개저항
	public UILabel m_labelUpPvpAtk; // PVP 가감
	public UILabel m_labelUpPvpDef; // PVP 가피	
	public UILabel m_labelUpRaidAtk; // 레이드 가감	
	public UILabel m_labelUpRaidDef; // 레이드 가피	
	
	/// <summary>
	/// The popup is activated before the labels are filled, and the data is read afresh on every
	/// call, so the labels follow whichever userInfo was passed last.
	/// </summary>
	public void Show(NetUserInfo friendInfo)
	{
		gameObject.SetActive(true);
		
		InitData(friendInfo);
	}
	
	/// <summary>
	/// Public and usable without Show to refresh an already visible popup. Every label is
	/// overwritten on each call.
	/// </summary>
	public void InitData(NetUserInfo userInfo)
	{
		// All stats below come from this selected character, computed against the whole userInfo.
		PbufCharacter selectCharacter = userInfo.User.GetSelectedCharacter();
		
		// This table row supplies only the base values used in the second block; the first block
		// does not read it.
		DTCharacterInfo characterInfo = GameDataManager.GetClass().GetDTCharacterInfo(selectCharacter.char_id);
		
		uint combat_power = selectCharacter.GetCombatPower( userInfo );
        long maxHp = selectCharacter.GetMaxHp(userInfo);
		// Most getters take the same false flag, so the absolute values and the base differences
		// are computed the same way.
		uint atk = selectCharacter.GetAtk( userInfo, false );
		// Scaled by 0.01 here and again for the table base at the difference step: a getter result
		// of 1500 shows as 15%.
		float criticalRate = selectCharacter.GetCriticalRate( userInfo, false ) * 0.01f;
		float criticalDamageRate = selectCharacter.GetCriticalDamageRate( userInfo, false );
		float atkSpeed = selectCharacter.GetAtkSpeed( userInfo, false );
		float skillDmg = selectCharacter.GetAddSkillDamageRate( userInfo, false );
		// The three attack rates have 100 subtracted, so a rate of 120 shows as 20%. The defense
		// rates read just below are shown as returned, with no offset.
		float fireAtk = selectCharacter.GetFireAttDamageAddRate( userInfo, false ) - 100.0f;
		float waterAtk = selectCharacter.GetWaterAttDamageAddRate( userInfo, false ) - 100.0f;
		float thunderAtk = selectCharacter.GetThunderAttDamageAddRate( userInfo, false ) - 100.0f;
		float moveSpeed = selectCharacter.GetMoveSpeed( userInfo );
		float reduceSkillCoolTime = selectCharacter.GetReduceSkillCoolTimeRate( userInfo, false );
		int def = selectCharacter.GetDef( userInfo, false );
		float fireDef = selectCharacter.GetFireAttDefAddRate( userInfo, false );
		float waterDef = selectCharacter.GetWaterAttDefAddRate( userInfo, false );
		float thunderDef = selectCharacter.GetThunderAttDefAddRate( userInfo, false );
		float pvpAtk = selectCharacter.GetPvpAddDamageRate( userInfo );
		float pvpDef = selectCharacter.GetPvpReduceDamageRate( userInfo );
		float raidAtk = selectCharacter.GetRaidAddDamageRate( userInfo );
		float raidDef = selectCharacter.GetRaidReduceDamageRate( userInfo );

		//캐릭터 정보 표시
		{
			m_labelLv.text = selectCharacter.level.ToString();
			m_labelCombatPower.text = UtilityEx.SetCountComma( combat_power );
			m_labelRebirth.text = selectCharacter.rebirth_count.ToString();
			
			//능력치 표시
			m_labelAtk.text = UtilityEx.SetCountComma( atk );
			
			// GetMaxValueText returns a prefix string that is prepended to the value, so each capped
			// stat passes its own ability type along with the already scaled value.
			string head  = GameDataManager.GetClass().GetMaxValueText(E_ABILITY_TYPE.CRITICAL, criticalRate);
			m_labelCritical.text = head + UtilityEx.SetCountComma(criticalRate) + "%";
			
			string head1  = GameDataManager.GetClass().GetMaxValueText(E_ABILITY_TYPE.CRITICAL_DAMAGE, criticalDamageRate);
			m_labelCriticalDamage.text = head1 + UtilityEx.SetCountComma(criticalDamageRate) + "%"; 
			
			//공격속도 예외처리
			string head2  = GameDataManager.GetClass().GetMaxValueText(E_ABILITY_TYPE.ATK_SPEED, atkSpeed);
			// Attack speed is multiplied by 1000 and printed with plain ToString, without comma
			// grouping or a percent sign: a value of 0.5 shows as 500.
			m_labelAtkSpeed.text = head2 + ( atkSpeed * 1000 ).ToString();
			
			string head3  = GameDataManager.GetClass().GetMaxValueText(E_ABILITY_TYPE.SKILL_DMG, skillDmg);
			m_labelSkillDmg.text = head3 + UtilityEx.SetCountComma(skillDmg) + "%";
			
			m_labelDef.text = UtilityEx.SetCountComma( def );
			m_labelHp.text = UtilityEx.SetCountComma( maxHp );
			
			//이동속도 예외처리
			string head4  = GameDataManager.GetClass().GetMaxValueText(E_ABILITY_TYPE.MOVE_SPEED, moveSpeed);
			// Move speed is printed unscaled with plain ToString, with no percent sign.
			m_labelMoveSpeed.text = head4 + moveSpeed.ToString();
			
			//스킬 감소 시간 예외처리
			string head5  = GameDataManager.GetClass().GetMaxValueText(E_ABILITY_TYPE.SKILL_COOLTIME, reduceSkillCoolTime);
			m_labelSkillCoolTime.text = head5 + UtilityEx.SetCountComma(reduceSkillCoolTime) + "%"; // 0 ~ FLT_MAX
			
			string head6  = GameDataManager.GetClass().GetMaxValueText(E_ABILITY_TYPE.FIRE_ATTACK, fireAtk);
			m_labelFireAtk.text = head6 + UtilityEx.SetCountComma(fireAtk) + "%";
			
			string head7  = GameDataManager.GetClass().GetMaxValueText(E_ABILITY_TYPE.WATER_ATTACK, waterAtk);
			m_labelWaterAtk.text = head7 + UtilityEx.SetCountComma(waterAtk) + "%";
			
			string head8  = GameDataManager.GetClass().GetMaxValueText(E_ABILITY_TYPE.THUNDER_ATTACK, thunderAtk);
			m_labelThunderAtk.text = head8 + UtilityEx.SetCountComma(thunderAtk) + "%";
			
			string head9  = GameDataManager.GetClass().GetMaxValueText(E_ABILITY_TYPE.ANTI_FIRE_ATTACK, fireDef);
			m_labelFireDef.text = head9 + UtilityEx.SetCountComma(fireDef) + "%";
			
			string head10  = GameDataManager.GetClass().GetMaxValueText(E_ABILITY_TYPE.ANTI_WATER_ATTACK, waterDef);
			m_labelWaterDef.text = head10 + UtilityEx.SetCountComma(waterDef) + "%";
			
			string head11  = GameDataManager.GetClass().GetMaxValueText(E_ABILITY_TYPE.ANTI_THUNDER_ATTACK, thunderDef);
			m_labelThunderDef.text = head11 + UtilityEx.SetCountComma(thunderDef) + "%";
			
			string head12  = GameDataManager.GetClass().GetMaxValueText(E_ABILITY_TYPE.PVP_ADD_DAMAGE, pvpAtk);
			m_labelPvpAtk.text = head12 + UtilityEx.SetCountComma(pvpAtk) + "%";
			
			string head13  = GameDataManager.GetClass().GetMaxValueText(E_ABILITY_TYPE.PVP_REDUCE_DAMAGE, pvpDef);
			m_labelPvpDef.text = head13 + UtilityEx.SetCountComma(pvpDef) + "%";
			
			string head14  = GameDataManager.GetClass().GetMaxValueText(E_ABILITY_TYPE.RAID_ADD_DAMAGE, raidAtk);
			m_labelRaidAtk.text = head14 + UtilityEx.SetCountComma(raidAtk) + "%";
			
			string head15  = GameDataManager.GetClass().GetMaxValueText(E_ABILITY_TYPE.RAID_REDUCE_DAMAGE, raidDef);
			m_labelRaidDef.text = head15 + UtilityEx.SetCountComma(raidDef) + "%";
		}
		
		// 캐릭터 기본 스텟 차이 표시 
		{
			// 기본 스텟
			int nBaseAtk = (int)atk - ( characterInfo.nAtk + ( selectCharacter.level -1) * characterInfo.nLvAddAtk);
			// Same level formula as attack, using the defense columns.
			int nBaseDef = def - ( characterInfo.nDef + ( selectCharacter.level -1) * characterInfo.nLvAddDef);
			// 일반 + 퍼센트
			float fBaseCritical = criticalRate - characterInfo.fCriticalRate * 0.01f;
			float fBaseCriticalDamage = criticalDamageRate - characterInfo.fCriticalAddDamageRate;
			float fBaseAtkSpeed = atkSpeed - characterInfo.fAtkSpeed;
			float fBaseSkillDmg = skillDmg - 0; // 현재 캐릭터 기본 스킬 Dmg 정보 없음
			// HP uses the same level formula, computed as long to match maxHp.
			long lBaseMaxHp = maxHp - ( characterInfo.nMaxHp + ( selectCharacter.level -1) * characterInfo.nLvAddMaxHp);
			float fBaseMoveSpeed = moveSpeed - characterInfo.fMoveSpeed;
			float fBaseReduceSkillCoolTime = reduceSkillCoolTime - characterInfo.fReduceSkillCoolTimeRate;
			// The table rate gets the same −100 offset as the absolute value: computed 130 gives
			// 30 and table 110 gives 10, so the label shows +20%.
			float fBaseFireAtk = fireAtk - (characterInfo.fFireAtkAddRate - 100.0f);
			float fBaseWaterAtk = waterAtk - (characterInfo.fWaterAtkAddRate - 100.0f);
			float fBaseThunderAtk = thunderAtk - (characterInfo.fThunderAtkAddRate - 100.0f);
			float fBaseFireDef = fireDef - characterInfo.fFireDefAddRate;
			float fBaseWaterDef = waterDef - characterInfo.fWaterDefAddRate;
			float fBaseThunderDef = thunderDef - characterInfo.fThunderDefAddRate;
			// PVP and raid rates have no table base subtracted, so their Up labels repeat the
			// absolute values.
			float fBasePvpAtk = pvpAtk;
			float fBasePvpDef = pvpDef;
			float fBaseRaidAtk = raidAtk;
			float fBaseRaidDef = raidDef;
			
			// Attack, attack speed, defense, HP and move speed differences have no percent sign.
			// The rest append "%".
			m_labelUpAtk.text = string.Format( "+{0}", UtilityEx.SetCountComma(nBaseAtk)); // int
			m_labelUpCritical.text = string.Format( "+{0}%", UtilityEx.SetCountComma(fBaseCritical)); //치명타 확률
			m_labelUpCriticalDamage.text = string.Format( "+{0}%", UtilityEx.SetCountComma(fBaseCriticalDamage)); // 치명타 피해 추가
			// The attack speed difference is scaled by 1000 like its absolute label, but here it
			// goes through SetCountComma instead of plain ToString.
			m_labelUpAtkSpeed.text = string.Format( "+{0}", UtilityEx.SetCountComma(fBaseAtkSpeed*1000.0f)); // 공격속도
			m_labelUpSkillDmg.text = string.Format( "+{0}%", UtilityEx.SetCountComma(fBaseSkillDmg)); // 스킬 공격력
			m_labelUpDef.text = string.Format( "+{0}", UtilityEx.SetCountComma(nBaseDef)); // int // 방어력
			m_labelUpHp.text = string.Format( "+{0}", UtilityEx.SetCountComma(lBaseMaxHp)); // 체력
			m_labelUpMoveSpeed.text = string.Format( "+{0}", UtilityEx.SetCountComma(fBaseMoveSpeed)); // 이동 속도
			m_labelUpSkillCoolTime.text = string.Format( "+{0}%", UtilityEx.SetCountComma(fBaseReduceSkillCoolTime)); // 스킬 쿨다운 
			m_labelUpFireAtk.text = string.Format( "+{0}%", UtilityEx.SetCountComma(fBaseFireAtk)); // 화염 공격력
			m_labelUpWaterAtk.text = string.Format( "+{0}%", UtilityEx.SetCountComma(fBaseWaterAtk)); // 수압
			m_labelUpThunderAtk.text = string.Format( "+{0}%", UtilityEx.SetCountComma(fBaseThunderAtk)); //번개 공격력
			m_labelUpFireDef.text = string.Format( "+{0}%", UtilityEx.SetCountComma(fBaseFireDef)); // 화염 방어력
			m_labelUpWaterDef.text = string.Format( "+{0}%", UtilityEx.SetCountComma(fBaseWaterDef)); // 수압저항
			m_labelUpThunderDef.text = string.Format( "+{0}%", UtilityEx.SetCountComma(fBaseThunderDef)); //번개저항
			m_labelUpPvpAtk.text = string.Format( "+{0}%", UtilityEx.SetCountComma(fBasePvpAtk)); // PVP 가감
			m_labelUpPvpDef.text = string.Format( "+{0}%", UtilityEx.SetCountComma(fBasePvpDef)); // PVP 가피	
			m_labelUpRaidAtk.text = string.Format( "+{0}%", UtilityEx.SetCountComma(fBaseRaidAtk)); // 레이드 가감	
			m_labelUpRaidDef.text = string.Format( "+{0}%", UtilityEx.SetCountComma(fBaseRaidDef)); // 레이드 가피	
		}
	}
	
	/// <summary>
	/// Only deactivates the popup. The labels keep their text until the next InitData call.
	/// </summary>
	void OnBtnExit()
	{
		gameObject.SetActive(false);
	}
	
	void Start () {}
}
