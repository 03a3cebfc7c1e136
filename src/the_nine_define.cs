namespace the_nine_define
{
	/// <summary>
	/// Normal means "no ability": DTEquipItemInfo skips ability slots that hold it.
	/// </summary>
	public enum E_ABILITY_TYPE
	{
		Normal = 0,

		ATTACK_POWER,
		ATTACK_POWER_PERCENT,
		CRITICAL_RATE,
		CRITICAL_DAMAGE_RATE,
		ATK_SPEED,
		INCREASE_DEF,
		DEFENSE_POWER_PERCENT,
		HP_PERCENT,
		HP,
		MOVE_SPEED,
		REDUCE_COOL_TIME_RATE,
		STUN_RESISTANCE_RATE,
		PUSH_RESISTANCE_RATE,
		FLY_RESISTANCE_RATE,
		STIFFNESS_RESISTANCE_RATE,
		SLOW_RATE_RESISTANCE_RATE,
		OVERLAP_HARD_ATTACK_ABILITY_DOWN_RESISTANCE_RATE,
		GIGANTIC_DAMAGE_POWER,

		E_ABILITY_TYPE_HP,
		E_ABILITY_TYPE_HP_PER,
		E_ABILITY_TYPE_ATK,
		E_ABILITY_TYPE_ATK_PER,
		E_ABILITY_TYPE_DEF,
		E_ABILITY_TYPE_DEF_PER,
		E_ABILITY_TYPE_MOVE_SPEED,
		E_ABILITY_TYPE_ATK_SPEED,
		E_ABILITY_TYPE_CRITICAL_RATE,
		E_ABILITY_TYPE_CRITICAL_DAMAGE_RATE,
		E_ABILITY_TYPE_REDUCE_SKILL_COOL_TIME_PER,
		E_ABILITY_TYPE_REDUCE_DAMAGE_RATE,
		E_ABILITY_TYPE_ALL_SKILL_DAMAGE_RATE,
		E_ABILITY_TYPE_ALL_ATTRIBUTE_DAMAGE_RATE,
		E_ABILITY_TYPE_DAMAGE_ADD_FOR_RAID,
		E_ABILITY_TYPE_DAMAGE_REDUCE_FOR_RAID,
		E_ABILITY_TYPE_DAMAGE_ADD_FOR_PVP,
		E_ABILITY_TYPE_DAMAGE_REDUCE_FOR_PVP,
		E_DAMAGE_ADD_FIRE_ATTRIBUTE,
		E_DAMAGE_ADD_WATER_ATTRIBUTE,
		E_DAMAGE_ADD_THUNDER_ATTRIBUTE,
		E_DAMAGE_ADD_FIRE_DEFECNCE,
		E_DAMAGE_ADD_WATER_DEFECNCE,
		E_DAMAGE_ADD_THUNDER_DEFECNCE,

		MaxHpAdd,
		MaxHpAddRate,
		AtkAddValue,
		AtkAddRate,
		DefAddValue,
		DefAddRate,
		MoveAddRate,
		AtkSpeed,
		CriticalRate,
		CriticalDamage,
		AllAttDamageAddRate,
		FireAtkAddRate,
		WaterAtkAddRate,
		ThunderAtkAddRate,
		FireDefAddRate,
		WaterDefAddRate,
		ThunderDefAddRate,
		AllSkillDamageAddRate,
		ReduceSkillCoolTime,
		ReduceDamageRate,
		RaidAddDamageRate,
		RaidReduceDamageRate,
		PvpAddDamageRate,
		PvpReduceDamageRate,

		PLUS_ATK,
		PLURS_ATK_RATE,
		PLUS_DEF,
		PLURS_DEF_RATE,
		PLUS_HP,
		PLUS_HP_RATE,
		PLUS_MOVESPEED,
		PLUS_MOTION_SPEED,
		CRITICAL,
		CRITICAL_DAMAGE,
		REDUCE_DAMAGE_RATE,
		ADD_SKILL_DAMAGE_RATE,
		REDUCE_SKILL_COOLTIME_RATE,
		PLUS_ALL_GATHER_RATE,
		ENDMISSION_PLUS_DAMAGE_RATE,
		ENDMISSION_PLUS_REDUCE_DAMAGE,
		ENDMISSION_PLUS_DAMAGE_RATE_ADD,
		ENDMISSION_PLUS_REDUCE_DAMAGE_ADD,
		PLUS_GATHER_RATE_FIRE,
		PLUS_GATHER_RATE_WATER,
		PLUS_GATHER_RATE_THUNDER,
		PLUS_MONSTER_STATUS_FIRE,
		PLUS_MONSTER_STATUS_WATER,
		PLUS_MONSTER_STATUS_THUNDER,

		ALLATT1,
		FIRESTATE,
		WATERSTATE,
		THUNDERSTATE,
		ALLATTPERCENT,
		CRICRIT,
		CRICHT,
		PVPDAMAGE,
		RAIDDAMAGE,

		SKILL_DMG,
		SKILL_COOLTIME,
		FIRE_ATTACK,
		WATER_ATTACK,
		THUNDER_ATTACK,
		ANTI_FIRE_ATTACK,
		ANTI_WATER_ATTACK,
		ANTI_THUNDER_ATTACK,
		PVP_ADD_DAMAGE,
		PVP_REDUCE_DAMAGE,
		RAID_ADD_DAMAGE,
		RAID_REDUCE_DAMAGE,

		ABILITY_TYPE_CRITICAL_ATTACK_RATE,
		ABILITY_TYPE_CRITICAL_ATTACK_ADD_DAMAGE_RATE,
		ABILITY_TYPE_BASIC_ATTACK_COOL_TIME_REDUCE_RATE,
		ABILITY_TYPE_ADD_SKILL_DAMAGE_RATE,
		ABILITY_TYPE_MOVE_SPEED,
		ABILITY_TYPE_REDUCE_SKILL_COOL_TIME_RATE,
		ABILITY_TYPE_FIRE_ATT_DMG_ADD_RATE,
		ABILITY_TYPE_WATER_ATT_DMG_ADD_RATE,
		ABILITY_TYPE_THUNDER_ATT_DMG_ADD_RATE,
		ABILITY_TYPE_FIRE_ATT_DMG_REDUCE_RATE,
		ABILITY_TYPE_WATER_ATT_DMG_REDUCE_RATE,
		ABILITY_TYPE_THUNDER_ATT_DMG_REDUCE_RATE,
		ABILITY_TYPE_PVP_ADD_DAMAGE_RATE,
		ABILITY_TYPE_PVP_REDUCE_DAMAGE_RATE,
		ABILITY_TYPE_RAID_ADD_DAMAGE_RATE,
		ABILITY_TYPE_RAID_REDUCE_DAMAGE_RATE
	}

	/// <summary>
	/// NONE is the default that GetEquipItemAttributeType returns when the weapon has no attribute.
	/// </summary>
	public enum E_ATTRIBUTE_TYPE
	{
		NONE = 0,
		FIRE,
		WATER,
		THUNDER,
		DARK,
		Fire,
		Water,
		Thunder,
		NOMAL,
		FLAME,
		RIVER,
		NON,
		E_ATTRIBUTE_TYPE_NONE,
		BASIC,
		DMG,
		DEFENCE,
		HP
	}

	/// <summary>
	/// A town's entry limit; 0 (no member) is no limit.
	/// </summary>
	public enum E_BASIC_LIMIT_TYPE
	{
		LEVEL = 1,
		STAGE_CLEAR,
	}

	public enum E_BATTLE_READY_ITEM_TYPE
	{
	}

	public enum E_BOJU_OPTION_TYPE
	{
	}

	/// <summary>
	/// Jewel (socket) type. The jewel category tabs are cast straight to this type.
	/// </summary>
	public enum E_BOJU_TYPE
	{
		NONE = 0,
		E_BOJU_COMMON,
		E_BOJU_ATTACK,
		E_BOJU_DEFENCE,
		E_BOJU_SPEED,
		E_BOJU_TYPE_HEAD,
		E_BOJU_TYPE_NONE
	}

	public enum E_BOX_TYPE
	{
		COMMON,
		KEY
	}

	/// <summary>
	/// The buff table's empty ability slot, compared with E_ABILITY_TYPE.
	/// </summary>
	public static class E_BUFF_BASIC_ABILITY
	{
		public const E_ABILITY_TYPE NONE = (E_ABILITY_TYPE)0;
	}

	public enum E_BULLET_TYPE
	{
		STRAIGHT_MOVE,
		GROUND_AIMING,
		GRAVITY_THROW,
		HOMING_START_END,
		HOMING_CONTINUOUS,
		AREA_CIRCLE,
		AREA_ALL,
		AREA_THUNDER
	}

	public enum E_CATEGORY_TYPE
	{
		NONE = 0,
		EQUIP,
		CONSUMEITEM,
		JEWEL,
		SKILLBOOK,
		SKILL,
		GOLD,
		BLESS,
		RANDOM_BOX,
		EQUIP_ITEM,
		CONSUME_ITEM,
		SKILL_BOOK,
		CONSUM,
		MONEY,
		TICKET,
		RXGACHA,
		CONSUMABLE,
		EQUIP_JEWEL,
		EQUIPITEM,
		ITEM_EQUIP,
		PARTS_ITEM,
		SHOP,
		EMPTY_SLOT,
		CATEGORY_NONE,
		CATEGORY_EQUIP,
		CATEGORY_EQUIP_ITEM,
		CATEGORY_JEWEL,
		CATEGORY_SKILLBOOK,
		CATEGORY_SKILL_BOOK,
		E_CATEGORY_TYPE_EQUIP,
		E_CATEGORY_TYPE_CONSUME,
		E_CATEGORY_TYPE_JEWEL,
		E_JEWEL_CATE
	}

	/// <summary>
	/// Crowd control (health state) carried by a buff.
	/// </summary>
	public enum E_CC_TOKEN_TYPE
	{
		NONE = 0,
		STUN,
		CURSE,
		SLOW_DEBUF,
		SLOW_BUFF,
		DAMAGE_UP_DEBUF,
		BLEED,
		POISON,
		KNOCKBACK,
		AIRBORNE,
		DRAG,
		FLYING_KNOCKBACK,
		DOWN,
		HOLD,
		BOUNCE_WALL,
		KNOCK_BACK,
		FLY_SIGN,
		FLY_DOWN,
		NO_DIE,
		BOUNCE_UP,
		FLYING_KNOCK_BACK,
		WALL_BOUNCE,
		BURN,
		TREMBLING,
		E_CC_TOKEN_TYPE_HOLD
	}

	/// <summary>
	/// Difficulty, lowest first. The values must stay consecutive: GetStayChapterInfo moves to the
	/// next difficulty by adding one, and Hard is the last.
	/// </summary>
	public enum E_CHAPTER_LEVEL
	{
		Normal = 0,
		Hero,
		Hard
	}


	/// <summary>
	/// The playable jobs come first and run from 0: job values index the per-character arrays in
	/// character order, and a 1-based character id minus one gives its job. The class-free values
	/// follow; 100 (no member) stands for "no job".
	/// </summary>
	public enum E_CHAR_JOB_TYPE
	{
		YUTIL = 0,
		HEUKTIL,
		SITAL,
		LIELETTE,
		WARRIOR,
		MAGE,
		ARCHER,
		ELEMENTALER,
		HUNTER,
		TECHNICIAN,
		E_CHAR_JOB_TYPE_KNIGHT,
		E_CHAR_JOB_TYPE_ASSASSIN,
		E_CHAR_JOB_TYPE_DUALKNIGHT,
		E_CHAR_JOB_TYPE_ARCHMAGE,
		COMMON,
		CLASS_All,
		E_CHAR_JOB_TYPE_ANY,
		E_CHAR_JOB_TYPE_commonuse,
		NONE,
		JOB_TYPE_NONE
	}

	public enum E_CHAR_STAT_TYPE
	{
		E_CHAR_STAT_MAX_HP_LEVEL,
		E_CHAR_STAT_ATK_LEVEL,
		E_CHAR_STAT_DEF_LEVEL
	}

	public enum E_CONSUME_ITEM_TYPE
	{
	}

	public enum E_CONTENT_TYPE
	{
		NONE = 0,
		ALL,
		STORY,
		RAID,
		FRIEND_RAID,
		STONE_SMASH,
		OPEN_FIELD,
		DEFENSE,
		INFINITI,
		STAGE,
		DEFENSE_STAGE,
		CHALLENGE_PVP,
		WORLD_RAID,
		WORLDBOSS,
		SPQ_ATTACK,
		STONEDAMAGE,
		E_CONTENT_DEFENSE,
		E_CONTENT_WORLDBOSS,
		E_CONTENT_PVP_REALTIME,
		E_CONTENT_STONESMASH,
		E_CT_DEFENSE
	}

	public enum E_DAY_TYPE
	{
	}

	public enum E_DEFENSE_STAGE_LEVEL
	{
	}

	/// <summary>
	/// Equip slot. WEAPON is the first slot at 1: the equip slot lists walk from WEAPON (from 1)
	/// up to the field count and use the value as the slot index, leaving index 0 unused.
	/// </summary>
	public enum E_EQUIP_TYPE
	{
		WEAPON = 1,
		ARMOR,
		HELMET,
		GLOVE,
		NECKLACE,
		BOOTS,
		WING,
		HAND,
		ARMOUR,
		WINGS,
		Weapon,
		E_EQUIP_WEAPON,
		E_EQUIP_SHIELD,
		E_EQUIP_TYPE_WEAPON,
		E_EQUIP_TYPE_ARMOR,
		E_EQUIP_TYPE_ACC,
		EQUIP_WEAPON,
		EQUIP_CLOTH,
		EQUIP_GLOVE,
		EQUIP_RING,
		EQUIP_NECKLACE,
		EQUIP_WING
	}

	public enum E_EQUIPITEM_TYPE
	{
		WEAPON
	}

	public enum E_EVENT_TYPE
	{
	}

	public enum E_GACHA_TYPE
	{
	}

	public enum E_GAME_TICKET_TYPE
	{
	}

	public enum E_GUILD_JOIN_TYPE
	{
		E_GUILD_JOIN_ANYONE
	}

	public enum E_HIT_FX_TYPE
	{
		FIRE,
		WATER,
		THUNDER
	}

	public enum E_ITEM_CATEGORY
	{
		JEWEL,
		CONSUMABLE,
		MONEY,
		TICKET
	}

	/// <summary>
	/// Item grade. NONE is 0 and the grades count up from 1; the lottery card lights effect N for
	/// grade N (Normal 1 to Legend 6), a skill book of GRADE_N reads the exp row of grade N + 1,
	/// and GetGradeText gives the six grades' texts for GRADE_01 to GRADE_06.
	/// </summary>
	public enum E_ITEM_GRADE
	{
		NONE = 0,
		NORMAL,
		MAGIC,
		RARE,
		UNIQ,
		LEGEND,
		MYTH,

		None = 0,
		Normal = 1,
		Medium = 2,
		High = 3,
		Rare = 4,
		Unique = 5,
		Legend = 6,

		GRADE_1 = 1,
		GRADE_2 = 2,
		GRADE_3 = 3,
		GRADE_4 = 4,
		GRADE_5 = 5,
		GRADE_6 = 6,
		GRADE_7 = 7,

		GRADE_01 = 1,
		GRADE_02 = 2,
		GRADE_03 = 3,
		GRADE_04 = 4,
		GRADE_05 = 5,
		GRADE_06 = 6,
		ARA = 14,
		DEFAULT,
		E_ITEM_GRADE_NONE,
		E_ITEM_GRADE_COMMON,
		E_ITEM_GRADE_NORMAL
	}

	public enum E_ITEM_USE_CONDITION
	{
	}

	public enum E_ITEM_USE_TYPE
	{
	}

	/// <summary>
	/// Starts at 1: CharStatus.m_armourType is never assigned, so its default 0 must be a
	/// character with no special armour.
	/// </summary>
	public enum E_MOB_ARMOUR_TYPE
	{
		GOLD = 1,
		DIAMOND
	}

	public enum E_MONEY_TYPE
	{
		START,
		GOLD,
		MONEY,
		KEY,
		BRONZE_MONEY,
		EMT_FRIENDCASH,
		E_MONEY_GOLD,
		E_MONEY_DIAMOND,
		E_MONEY_TYPE_GOLD,
		E_MONEY_TYPE_CASH,
		E_MONEY_TYPE_FRIEND_POINT
	}

	public enum E_PARTY_RAID_LEVEL
	{
	}

	/// <summary>
	/// Unity layer numbers compared with GameObject.layer; they match E_GAME_LAYER's CHAR (8) and
	/// ENEMY (9).
	/// </summary>
	public enum E_PHYSICS_LAYER_DEFINE
	{
		PLAYER = 8,
		MONSTER = 9
	}

	public enum E_PVP_RESULT
	{
		WIN,
		LOSE,
		DRAW
	}

	public enum E_QUEST_GOAL_COUNT_TYPE
	{
	}

	/// <summary>
	/// Another name the achievement screen uses for quest goals.
	/// </summary>
	public static class E_QUEST_GOAL_TYPE
	{
		public const E_QUEST_GOALTYPE QUEST_GOAL_MAX_FATIGUE = E_QUEST_GOALTYPE.QUEST_GOAL_MAX_FATIGUE;
		public const E_QUEST_GOALTYPE QUEST_GOAL_MAX_ABILITY_VALUE = E_QUEST_GOALTYPE.QUEST_GOAL_MAX_ABILITY_VALUE;
		public const E_QUEST_GOALTYPE QUEST_GOAL_MAX_LUCKY_VALUE = E_QUEST_GOALTYPE.QUEST_GOAL_MAX_LUCKY_VALUE;
	}

	/// <summary>
	/// The quest table's goal column. QuestManager counts goals numbered from 0; the goals of the
	/// special screens (event battles, maximum stats) stand apart from 100.
	/// </summary>
	public enum E_QUEST_GOALTYPE
	{
		AREA_POINT,
		COLLECT,
		TALK,
		EVENT_DEFENSE = 100,
		EVENT_DEFENSE_MOVING,
		QUEST_GOAL_MAX_FATIGUE,
		QUEST_GOAL_MAX_ABILITY_VALUE,
		QUEST_GOAL_MAX_LUCKY_VALUE
	}

	public enum E_QUEST_LIMIT_TYPE
	{
	}

	public enum E_QUEST_STATE
	{
		COMPLETE,
		QUEST_STATE_COMPLETE
	}

	/// <summary>
	/// The quest table keeps one list per value (Enum.GetValues), so the values must stay distinct.
	/// </summary>
	public enum E_QUEST_TYPE
	{
		SEQUENCE,
		HUNT,
		CHANGE_CHAR_LEVEL,
		QUEST_SCANARIO,
		QUEST_TYPE_ACHIEVEMENT
	}

	public enum E_SHOP_CASH_ITEM_TYPE
	{
		NORMAL_PACKAGE,
		MONTH_PACKAGE,
		IMMEDIATE_PAYMENT
	}

	public enum E_SHOP_ITEM_DIVISION
	{
	}

	/// <summary>
	/// The shop table keeps one list per value (Enum.GetValues), so the values must stay distinct.
	/// </summary>
	public enum E_SHOP_TAB
	{
		KEY,
		STAGE,
		BATTLE_ITEM,
		TICKET,
		SHOP_TAB_4,
		GOODS_GEAR,
		USE_ITEmS_PARTYDEFENFSE,
		E_SHOP_TAB_PACKAGE,
		E_SHOP_TAB_PACKAGE_DIAMOND,
		E_SHOP_TAB_ETC
	}

	/// <summary>
	/// Index into a skill's three motion stages.
	/// </summary>
	public enum E_SKILL_ACTION_TYPE
	{
		PREPARE_ACTION,
		ACTION,
		END_ACTION
	}

	public enum E_SKILL_APPLY_CHECK_TARGET_TYPE
	{
		NONE = 0,
		DISTENCE_ANGLE,
		BOX,
		FORWARD_RECT,
		RING_RANGE,
		RECT_RANGE
	}

	public enum E_SKILL_APPLY_TARGET_TYPE
	{
	}

	public enum E_SKILL_APPLY_TYPE
	{
		NONE = 0,
		REAL_TIME,
		BULLET
	}

	public enum E_SKILL_BOOK_TYPE
	{
	}

	public enum E_SKILL_CHAIN_ACTION_APPLY_TYPE
	{
	}

	public enum E_SKILL_CONTROL_TYPE
	{
		NORMAL,
		STEP
	}

	/// <summary>
	/// The preset tabs are cast straight to this type.
	/// </summary>
	public enum E_SKILL_PRESET_TYPE
	{
		DEFAULT = 0,
		PVP,
		E_SKILL_PRESET_TYPE_MAP
	}

	public enum E_SKILL_TYPE
	{
		Active,
		ACTIVE,
		E_SKILL_TYPE_ACTIVE
	}

	public enum E_SOULSTONE_TYPE
	{
		RED,
		BLUE,
		GREEN,
		SHOUT,
		SLEEP,
		BITE,
		Attack,
		Water,
		Thunder,
		E_SOULSTONE_TYPE_FIRE,
		E_SOULSTONE_TYPE_WATER,
		E_SOULSTONE_TYPE_THUNDER
	}

	public enum E_STAGE_LIMIT_TYPE
	{
		eNONE = 0,
		eUNCANCLE
	}

	/// <summary>
	/// Static text ids, read through GetStaticText((int)value).
	/// </summary>
	public enum E_STATIC_TEXT_GROUP2
	{
		Daccumulation_level,
		Dcombo,
		Dscore,
		challenge2
	}

	/// <summary>
	/// Static text ids, read through GetStaticText((int)value).
	/// </summary>
	public enum E_STATIC_TEXT_GROUP3
	{
		rank,
		acc_dmg
	}

	public enum E_SYSTEM_BUFF_TYPE
	{
		DEFENCE_RATE,
		HEART_ADD
	}

	public enum E_TICKET_TYPE
	{
		STAGE,
		AI_PARTY_RAID_TICKET,
		FIELD_BATTLE
	}

	public enum E_USER_KICKOUT_REASON_TYPE
	{
		E_USER_KICKOUT_UPDATE,
		E_USER_KICKOUT_BLOCK,
		E_USER_KICKOUT_DUPLICATE,
		E_USER_KICKOUT_MAINTANENCE,
		E_USER_KICKOUT_ONESTORE_COUPON_PACKAGE_PAYMENT_FAIL
	}

	/// <summary>
	/// Another name the special stage popup uses for quest goals.
	/// </summary>
	public static class GOAL_TYPE
	{
		public const E_QUEST_GOALTYPE EVENT_DEFENSE = E_QUEST_GOALTYPE.EVENT_DEFENSE;
		public const E_QUEST_GOALTYPE EVENT_DEFENSE_MOVING = E_QUEST_GOALTYPE.EVENT_DEFENSE_MOVING;
	}


	/// <summary>
	/// The empty reward slot, compared with E_CATEGORY_TYPE.
	/// </summary>
	public static class itemCategory
	{
		public const E_CATEGORY_TYPE E_IC_NONE = E_CATEGORY_TYPE.NONE;
	}

	public enum SOUND_FX_IDX
	{
		EFF_LOBBY_NPC
	}
}
