/*
 * Shows the selected character's stats in a popup, each as a current total and as a bonus over the
 * character's base stats. OnEnable clears bInit and registers the popup with KeyListener, and the
 * next Update calls InitData once, so the labels are refilled each time the popup opens rather
 * than every frame. InitData reads the totals from PbufCharacter getters using the player's
 * NetUserInfo and writes them to the first group of labels. It then subtracts base values from the
 * character's DTCharacterInfo row to fill the m_labelUp labels. Start wires the exit button, and
 * every way of closing deactivates the object, which unregisters it in OnDisable.
 */
using UnityEngine;
using the_nine_define;
using the_nine_messages_game;

public class InvenCharInfoPopup : MonoBehaviour {

	/// <summary>
	/// Current totals, written by InitData.
	/// </summary>
	public UILabel m_labelLv;
	public UILabel m_labelCombatPower;
	public UILabel m_labelRebirth;
	public UILabel m_labelAtk; 
    public UILabel m_labelCritical;
    public UILabel m_labelCriticalDamage;          
	public UILabel m_labelAtkSpeed;           
    public UILabel m_labelSkillDmg;
	public UILabel m_labelDef;             
	public UILabel m_labelHp;
	public UILabel m_labelMoveSpeed;         
    public UILabel m_labelSkillCoolTime;
    public UILabel m_labelFireAtk;
    public UILabel m_labelWaterAtk;
    public UILabel m_labelThunderAtk;
    public UILabel m_labelFireDef;
    public UILabel m_labelWaterDef;
    public UILabel m_labelThunderDef;
    public UILabel m_labelPvpAtk;
    public UILabel m_labelPvpDef;
    public UILabel m_labelRaidAtk;
    public UILabel m_labelRaidDef;

    /// <summary>
    /// Differences between the totals and the base stats, each written with a leading "+".
    /// </summary>
    public UILabel m_labelUpAtk;
    public UILabel m_labelUpCritical;
    public UILabel m_labelUpCriticalDamage;
    public UILabel m_labelUpAtkSpeed;
    public UILabel m_labelUpSkillDmg;
    public UILabel m_labelUpDef;
    public UILabel m_labelUpHp;
    public UILabel m_labelUpMoveSpeed;
    public UILabel m_labelUpSkillCoolTime;
    public UILabel m_labelUpFireAtk;
    public UILabel m_labelUpWaterAtk;
    public UILabel m_labelUpThunderAtk;
    public UILabel m_labelUpFireDef;
    public UILabel m_labelUpWaterDef;
    public UILabel m_labelUpThunderDef;
    public UILabel m_labelUpPvpAtk;
    public UILabel m_labelUpPvpDef;
    public UILabel m_labelUpRaidAtk;
    public UILabel m_labelUpRaidDef;



    public CButton m_btnExit;
	
    /// <summary>
    /// False until InitData has run for the current activation; OnEnable resets it.
    /// </summary>
    bool bInit = false;	

	void Start()
	{
        m_btnExit.m_btnFun = this.OnBtnExit;
	}
	
	/// <summary>
	/// The check in Update defers the fill to the first frame after activation, and after InitData
	/// sets bInit each later frame does nothing.
	/// </summary>
	void Update()
	{
		
		if( bInit != true )
		{
			InitData();
		}
	}

    void OnEnable()
    {
        bInit = false;
        KeyListener.GetClass().AddPopupObj(this.gameObject);        
    }

    void OnDisable()
    {
        KeyListener.GetClass().RemovePopup(this.gameObject);
    }

	/// <summary>
	/// Public, so it can also be called directly to refresh the labels while the popup is open; it
	/// sets bInit first, so Update will not redo the work.
	/// </summary>
	public void InitData()
	{
		bInit = true;

		NetUserInfo NetInfoMine = MainGameManager.GetClass().NetUserInfoMine;
		PbufCharacter Character = MainGameManager.GetClass().GetSelectedCharacter();	
		DTCharacterInfo dtCharInfo = GameDataManager.GetClass().GetDTCharacterInfo(Character.char_id);

        long MaxHp = Character.GetMaxHp(NetInfoMine);
        uint Atk = Character.GetAtk(NetInfoMine);
        // Critical rate is scaled by 0.01 here, and the base value in UpCritical is scaled the
        // same way so the two stay comparable.
        float Critical = Character.GetCriticalRate(NetInfoMine) * 0.01f;
        float CriticalDamage = Character.GetCriticalDamageRate(NetInfoMine);
        float AtkSpeed = Character.GetAtkSpeed(NetInfoMine);
        float SkillDamage = Character.GetAddSkillDamageRate(NetInfoMine);

        // 화수목금토 % 에서 100을 뺀다.
        float FireAtk = Character.GetFireAttDamageAddRate(NetInfoMine) - 100;
        float WaterAtk = Character.GetWaterAttDamageAddRate(NetInfoMine) - 100;
        float ThunderAtk = Character.GetThunderAttDamageAddRate(NetInfoMine) - 100;

        float MoveSpeed = Character.GetMoveSpeed(NetInfoMine);
        float SkillCoolDield = Character.GetReduceSkillCoolTimeRate(NetInfoMine);

        int Def = Character.GetDef(NetInfoMine);
        float FireDef = Character.GetFireAttDefAddRate(NetInfoMine);
        float WaterDef = Character.GetWaterAttDefAddRate(NetInfoMine);
        float ThunderDef = Character.GetThunderAttDefAddRate(NetInfoMine);

        float PvpAtk = Character.GetPvpAddDamageRate(NetInfoMine);
        float PvpDef = Character.GetPvpReduceDamageRate(NetInfoMine);
        float RaidAtk = Character.GetRaidAddDamageRate(NetInfoMine);
        float RaidDef = Character.GetRaidReduceDamageRate(NetInfoMine);
		
		// Level and rebirth count are written as plain integers, while combat power goes through
		// SetCountComma.
		m_labelLv.text = Character.level.ToString();		
		m_labelCombatPower.text = UtilityEx.SetCountComma(Character.GetCombatPower(NetInfoMine));
        m_labelRebirth.text = Character.rebirth_count.ToString();


		m_labelAtk.text = UtilityEx.SetCountComma(Atk);
        // GetMaxValueText is given the same value that is displayed, already scaled or shifted, and its
        // result is prefixed to the text.
        m_labelCritical.text
      = GameDataManager.GetClass().GetMaxValueText(E_ABILITY_TYPE.ABILITY_TYPE_CRITICAL_ATTACK_RATE, Critical)
      + UtilityEx.SetCountComma(Critical) + "%";

        m_labelCriticalDamage.text
          = GameDataManager.GetClass().GetMaxValueText(E_ABILITY_TYPE.ABILITY_TYPE_CRITICAL_ATTACK_ADD_DAMAGE_RATE, CriticalDamage)
          + UtilityEx.SetCountComma(CriticalDamage) + "%";


        // Attack speed is shown multiplied by 1000 with no percent sign, and UpAtkSpeed is scaled
        // the same way below. Example: 0.85 displays as 850.
        m_labelAtkSpeed.text
          = GameDataManager.GetClass().GetMaxValueText(E_ABILITY_TYPE.ABILITY_TYPE_BASIC_ATTACK_COOL_TIME_REDUCE_RATE, AtkSpeed)
          + (AtkSpeed * 1000).ToString();

        m_labelSkillDmg.text
          = GameDataManager.GetClass().GetMaxValueText(E_ABILITY_TYPE.ABILITY_TYPE_ADD_SKILL_DAMAGE_RATE, SkillDamage)
          + UtilityEx.SetCountComma(SkillDamage) + "%";

        m_labelDef.text = UtilityEx.SetCountComma(Def);

        m_labelHp.text = UtilityEx.SetCountComma(MaxHp);

        // Move speed is written with ToString and no percent sign, unlike the rate labels.
        m_labelMoveSpeed.text
          = GameDataManager.GetClass().GetMaxValueText(E_ABILITY_TYPE.ABILITY_TYPE_MOVE_SPEED, MoveSpeed)
          + MoveSpeed.ToString();

        m_labelSkillCoolTime.text
          = GameDataManager.GetClass().GetMaxValueText(E_ABILITY_TYPE.ABILITY_TYPE_REDUCE_SKILL_COOL_TIME_RATE, SkillCoolDield)
          + UtilityEx.SetCountComma(SkillCoolDield) + "%";

        m_labelFireAtk.text =
        GameDataManager.GetClass().GetMaxValueText(E_ABILITY_TYPE.ABILITY_TYPE_FIRE_ATT_DMG_ADD_RATE, FireAtk)
        + UtilityEx.SetCountComma(FireAtk) + "%";

        m_labelWaterAtk.text =
        GameDataManager.GetClass().GetMaxValueText(E_ABILITY_TYPE.ABILITY_TYPE_WATER_ATT_DMG_ADD_RATE, WaterAtk)
        + UtilityEx.SetCountComma(WaterAtk) + "%";

        m_labelThunderAtk.text =
        GameDataManager.GetClass().GetMaxValueText(E_ABILITY_TYPE.ABILITY_TYPE_THUNDER_ATT_DMG_ADD_RATE, ThunderAtk)
        + UtilityEx.SetCountComma(ThunderAtk) + "%";

        m_labelFireDef.text =
        GameDataManager.GetClass().GetMaxValueText(E_ABILITY_TYPE.ABILITY_TYPE_FIRE_ATT_DMG_REDUCE_RATE, FireDef)
        + UtilityEx.SetCountComma(FireDef) + "%";

        m_labelWaterDef.text =
        GameDataManager.GetClass().GetMaxValueText(E_ABILITY_TYPE.ABILITY_TYPE_WATER_ATT_DMG_REDUCE_RATE, WaterDef)
        + UtilityEx.SetCountComma(WaterDef) + "%";

        m_labelThunderDef.text =
        GameDataManager.GetClass().GetMaxValueText(E_ABILITY_TYPE.ABILITY_TYPE_THUNDER_ATT_DMG_REDUCE_RATE, ThunderDef)
        + UtilityEx.SetCountComma(ThunderDef) + "%";

        m_labelPvpAtk.text =
        GameDataManager.GetClass().GetMaxValueText(E_ABILITY_TYPE.ABILITY_TYPE_PVP_ADD_DAMAGE_RATE, PvpAtk)
        + UtilityEx.SetCountComma(PvpAtk) + "%";

        m_labelPvpDef.text =
        GameDataManager.GetClass().GetMaxValueText(E_ABILITY_TYPE.ABILITY_TYPE_PVP_REDUCE_DAMAGE_RATE, PvpDef)
        + UtilityEx.SetCountComma(PvpDef) + "%";

        m_labelRaidAtk.text =
        GameDataManager.GetClass().GetMaxValueText(E_ABILITY_TYPE.ABILITY_TYPE_RAID_ADD_DAMAGE_RATE, RaidAtk)
        + UtilityEx.SetCountComma(RaidAtk) + "%";

        m_labelRaidDef.text =
        GameDataManager.GetClass().GetMaxValueText(E_ABILITY_TYPE.ABILITY_TYPE_RAID_REDUCE_DAMAGE_RATE, RaidDef)
        + UtilityEx.SetCountComma(RaidDef) + "%";


        // 수치
        int UpAtk = (int)Atk - (dtCharInfo.nAtk + (Character.level - 1) * dtCharInfo.nLvAddAtk);
        // Stats with level growth use base = table base + (level - 1) × per-level add. Example:
        // nDef 50, nLvAddDef 5, level 3 and Def 75 give a base of 60 and a bonus of 15. Attack and
        // max HP follow the same pattern on the lines around this one.
        int UpDef = Def - (dtCharInfo.nDef + (Character.level - 1) * dtCharInfo.nLvAddDef);
        // Rate stats subtract only the table base, with no level term.
        float UpCritical = Critical - dtCharInfo.fCriticalRate * 0.01f;
        float UpCriticalDamage = CriticalDamage - dtCharInfo.fCriticalAddDamageRate;
        float UpAtkSpeed = AtkSpeed - dtCharInfo.fAtkSpeed;
        // Skill damage, PvP and raid rates have no base in DTCharacterInfo, so their whole value
        // is shown as the bonus.
        float UpSkillDamage = SkillDamage;
        long UpHp = MaxHp - (dtCharInfo.nMaxHp + (Character.level - 1) * dtCharInfo.nLvAddMaxHp);
        float UpMoveSpeed = MoveSpeed - dtCharInfo.fMoveSpeed;
        float UpSkillCoolTime = SkillCoolDield - dtCharInfo.fReduceSkillCoolTimeRate;

        // The table's element attack rates are shifted by 100 like the totals above, so the bonus
        // compares like with like. Example: a total of 130 and a table value of 110 give 30 - 10 =
        // 20.
        float UpFireAtk = FireAtk - (dtCharInfo.fFireAtkAddRate - 100);
        float UpWaterAtk = WaterAtk - (dtCharInfo.fWaterAtkAddRate - 100);
        float UpThunderAtk = ThunderAtk - (dtCharInfo.fThunderAtkAddRate - 100);
        float UpFireDef = FireDef - dtCharInfo.fFireDefAddRate;
        float UpWaterDef = WaterDef - dtCharInfo.fWaterDefAddRate;
        float UpThunderDef = ThunderDef - dtCharInfo.fThunderDefAddRate;

        float UpPvpAtk = PvpAtk;
        float UpPvpDef = PvpDef;
        float UpRaidAtk = RaidAtk;
        float UpRaidDef = RaidDef;

        m_labelUpAtk.text = string.Format("+{0}", UtilityEx.SetCountComma(UpAtk));
        m_labelUpCritical.text = string.Format("+{0}%", UtilityEx.SetCountComma(UpCritical));
        m_labelUpCriticalDamage.text = string.Format("+{0}%", UtilityEx.SetCountComma(UpCriticalDamage));
        // Multiplied by 1000 to match the attack speed label.
        m_labelUpAtkSpeed.text = string.Format("+{0}", UtilityEx.SetCountComma(UpAtkSpeed * 1000));
        m_labelUpSkillDmg.text = string.Format("+{0}%", UtilityEx.SetCountComma(UpSkillDamage));
        m_labelUpDef.text = string.Format("+{0}", UtilityEx.SetCountComma(UpDef));
        m_labelUpHp.text = string.Format("+{0}", UtilityEx.SetCountComma(UpHp));
        m_labelUpMoveSpeed.text = string.Format("+{0}", UtilityEx.SetCountComma(UpMoveSpeed));
        m_labelUpSkillCoolTime.text = string.Format("+{0}%", UtilityEx.SetCountComma(UpSkillCoolTime));
        m_labelUpFireAtk.text = string.Format("+{0}%", UtilityEx.SetCountComma(UpFireAtk));
        m_labelUpWaterAtk.text = string.Format("+{0}%", UtilityEx.SetCountComma(UpWaterAtk));
        m_labelUpThunderAtk.text = string.Format("+{0}%", UtilityEx.SetCountComma(UpThunderAtk));
        m_labelUpFireDef.text = string.Format("+{0}%", UtilityEx.SetCountComma(UpFireDef));
        m_labelUpWaterDef.text = string.Format("+{0}%", UtilityEx.SetCountComma(UpWaterDef));
        m_labelUpThunderDef.text = string.Format("+{0}%", UtilityEx.SetCountComma(UpThunderDef));
        m_labelUpPvpAtk.text = string.Format("+{0}%", UtilityEx.SetCountComma(UpPvpAtk));
        m_labelUpPvpDef.text = string.Format("+{0}%", UtilityEx.SetCountComma(UpPvpDef));
        m_labelUpRaidAtk.text = string.Format("+{0}%", UtilityEx.SetCountComma(UpRaidAtk));
        m_labelUpRaidDef.text = string.Format("+{0}%", UtilityEx.SetCountComma(UpRaidDef)); 
	}
	
	/// <summary>
	/// Exit button handler; deactivation triggers OnDisable, which removes the popup from
	/// KeyListener.
	/// </summary>
	void OnBtnExit()
	{
        gameObject.SetActive(false);
	}

	void Hide()
	{
        gameObject.SetActive(false);
	}
}
