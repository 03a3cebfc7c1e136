namespace the_nine_define
{
	/// <summary>
	/// Normal means "no ability": DTEquipItemInfo skips ability slots that hold it. The item, set,
	/// jewel, buff and skill tables all carry these numbers, and each screen names them its own
	/// way, so every other name of an ability is an alias of its first name below.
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

		E_ABILITY_TYPE_REDUCE_DAMAGE_RATE = 30,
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

		// The buffs' end damage rates: the buff switch gives each of the four its own case.
		ENDMISSION_PLUS_DAMAGE_RATE = 81,
		ENDMISSION_PLUS_REDUCE_DAMAGE,
		ENDMISSION_PLUS_DAMAGE_RATE_ADD,
		ENDMISSION_PLUS_REDUCE_DAMAGE_ADD,

		// Flat attack, defence and HP, and their rates.
		E_ABILITY_TYPE_ATK = ATTACK_POWER,
		AtkAddValue = ATTACK_POWER,
		PLUS_ATK = ATTACK_POWER,
		E_ABILITY_TYPE_ATK_PER = ATTACK_POWER_PERCENT,
		AtkAddRate = ATTACK_POWER_PERCENT,
		PLURS_ATK_RATE = ATTACK_POWER_PERCENT,
		E_ABILITY_TYPE_DEF = INCREASE_DEF,
		DefAddValue = INCREASE_DEF,
		PLUS_DEF = INCREASE_DEF,
		E_ABILITY_TYPE_DEF_PER = DEFENSE_POWER_PERCENT,
		DefAddRate = DEFENSE_POWER_PERCENT,
		PLURS_DEF_RATE = DEFENSE_POWER_PERCENT,
		E_ABILITY_TYPE_HP = HP,
		MaxHpAdd = HP,
		PLUS_HP = HP,
		E_ABILITY_TYPE_HP_PER = HP_PERCENT,
		MaxHpAddRate = HP_PERCENT,
		PLUS_HP_RATE = HP_PERCENT,

		// Critical rate and damage: the stat screens' and the skill states' names.
		E_ABILITY_TYPE_CRITICAL_RATE = CRITICAL_RATE,
		CriticalRate = CRITICAL_RATE,
		CRITICAL = CRITICAL_RATE,
		CRICRIT = CRITICAL_RATE,
		ABILITY_TYPE_CRITICAL_ATTACK_RATE = CRITICAL_RATE,
		E_ABILITY_TYPE_CRITICAL_DAMAGE_RATE = CRITICAL_DAMAGE_RATE,
		CriticalDamage = CRITICAL_DAMAGE_RATE,
		CRITICAL_DAMAGE = CRITICAL_DAMAGE_RATE,
		CRICHT = CRITICAL_DAMAGE_RATE,
		ABILITY_TYPE_CRITICAL_ATTACK_ADD_DAMAGE_RATE = CRITICAL_DAMAGE_RATE,

		// Attack (motion) speed: the character screen shows it on its attack speed label.
		E_ABILITY_TYPE_ATK_SPEED = ATK_SPEED,
		AtkSpeed = ATK_SPEED,
		PLUS_MOTION_SPEED = ATK_SPEED,
		ABILITY_TYPE_BASIC_ATTACK_COOL_TIME_REDUCE_RATE = ATK_SPEED,

		E_ABILITY_TYPE_MOVE_SPEED = MOVE_SPEED,
		MoveAddRate = MOVE_SPEED,
		PLUS_MOVESPEED = MOVE_SPEED,
		ABILITY_TYPE_MOVE_SPEED = MOVE_SPEED,

		// Skill cool time reduction.
		E_ABILITY_TYPE_REDUCE_SKILL_COOL_TIME_PER = REDUCE_COOL_TIME_RATE,
		ReduceSkillCoolTime = REDUCE_COOL_TIME_RATE,
		REDUCE_SKILL_COOLTIME_RATE = REDUCE_COOL_TIME_RATE,
		SKILL_COOLTIME = REDUCE_COOL_TIME_RATE,
		ABILITY_TYPE_REDUCE_SKILL_COOL_TIME_RATE = REDUCE_COOL_TIME_RATE,

		ReduceDamageRate = E_ABILITY_TYPE_REDUCE_DAMAGE_RATE,
		REDUCE_DAMAGE_RATE = E_ABILITY_TYPE_REDUCE_DAMAGE_RATE,

		// Skill damage rate; a skill state's ALLATTPERCENT is added to the skill damage rate.
		AllSkillDamageAddRate = E_ABILITY_TYPE_ALL_SKILL_DAMAGE_RATE,
		ADD_SKILL_DAMAGE_RATE = E_ABILITY_TYPE_ALL_SKILL_DAMAGE_RATE,
		SKILL_DMG = E_ABILITY_TYPE_ALL_SKILL_DAMAGE_RATE,
		ABILITY_TYPE_ADD_SKILL_DAMAGE_RATE = E_ABILITY_TYPE_ALL_SKILL_DAMAGE_RATE,
		ALLATTPERCENT = E_ABILITY_TYPE_ALL_SKILL_DAMAGE_RATE,

		// All three element attack rates at once.
		AllAttDamageAddRate = E_ABILITY_TYPE_ALL_ATTRIBUTE_DAMAGE_RATE,
		PLUS_ALL_GATHER_RATE = E_ABILITY_TYPE_ALL_ATTRIBUTE_DAMAGE_RATE,
		ALLATT1 = E_ABILITY_TYPE_ALL_ATTRIBUTE_DAMAGE_RATE,

		// Raid and PvP damage, dealt and taken.
		RaidAddDamageRate = E_ABILITY_TYPE_DAMAGE_ADD_FOR_RAID,
		RAID_ADD_DAMAGE = E_ABILITY_TYPE_DAMAGE_ADD_FOR_RAID,
		RAIDDAMAGE = E_ABILITY_TYPE_DAMAGE_ADD_FOR_RAID,
		ABILITY_TYPE_RAID_ADD_DAMAGE_RATE = E_ABILITY_TYPE_DAMAGE_ADD_FOR_RAID,
		RaidReduceDamageRate = E_ABILITY_TYPE_DAMAGE_REDUCE_FOR_RAID,
		RAID_REDUCE_DAMAGE = E_ABILITY_TYPE_DAMAGE_REDUCE_FOR_RAID,
		ABILITY_TYPE_RAID_REDUCE_DAMAGE_RATE = E_ABILITY_TYPE_DAMAGE_REDUCE_FOR_RAID,
		PvpAddDamageRate = E_ABILITY_TYPE_DAMAGE_ADD_FOR_PVP,
		PVP_ADD_DAMAGE = E_ABILITY_TYPE_DAMAGE_ADD_FOR_PVP,
		PVPDAMAGE = E_ABILITY_TYPE_DAMAGE_ADD_FOR_PVP,
		ABILITY_TYPE_PVP_ADD_DAMAGE_RATE = E_ABILITY_TYPE_DAMAGE_ADD_FOR_PVP,
		PvpReduceDamageRate = E_ABILITY_TYPE_DAMAGE_REDUCE_FOR_PVP,
		PVP_REDUCE_DAMAGE = E_ABILITY_TYPE_DAMAGE_REDUCE_FOR_PVP,
		ABILITY_TYPE_PVP_REDUCE_DAMAGE_RATE = E_ABILITY_TYPE_DAMAGE_REDUCE_FOR_PVP,

		// Element attack rates (the buffs' "gather" rates, the skill states' element states).
		FireAtkAddRate = E_DAMAGE_ADD_FIRE_ATTRIBUTE,
		PLUS_GATHER_RATE_FIRE = E_DAMAGE_ADD_FIRE_ATTRIBUTE,
		FIRESTATE = E_DAMAGE_ADD_FIRE_ATTRIBUTE,
		FIRE_ATTACK = E_DAMAGE_ADD_FIRE_ATTRIBUTE,
		ABILITY_TYPE_FIRE_ATT_DMG_ADD_RATE = E_DAMAGE_ADD_FIRE_ATTRIBUTE,
		WaterAtkAddRate = E_DAMAGE_ADD_WATER_ATTRIBUTE,
		PLUS_GATHER_RATE_WATER = E_DAMAGE_ADD_WATER_ATTRIBUTE,
		WATERSTATE = E_DAMAGE_ADD_WATER_ATTRIBUTE,
		WATER_ATTACK = E_DAMAGE_ADD_WATER_ATTRIBUTE,
		ABILITY_TYPE_WATER_ATT_DMG_ADD_RATE = E_DAMAGE_ADD_WATER_ATTRIBUTE,
		ThunderAtkAddRate = E_DAMAGE_ADD_THUNDER_ATTRIBUTE,
		PLUS_GATHER_RATE_THUNDER = E_DAMAGE_ADD_THUNDER_ATTRIBUTE,
		THUNDERSTATE = E_DAMAGE_ADD_THUNDER_ATTRIBUTE,
		THUNDER_ATTACK = E_DAMAGE_ADD_THUNDER_ATTRIBUTE,
		ABILITY_TYPE_THUNDER_ATT_DMG_ADD_RATE = E_DAMAGE_ADD_THUNDER_ATTRIBUTE,

		// Element resistances (the buffs' "monster status" rates).
		FireDefAddRate = E_DAMAGE_ADD_FIRE_DEFECNCE,
		PLUS_MONSTER_STATUS_FIRE = E_DAMAGE_ADD_FIRE_DEFECNCE,
		ANTI_FIRE_ATTACK = E_DAMAGE_ADD_FIRE_DEFECNCE,
		ABILITY_TYPE_FIRE_ATT_DMG_REDUCE_RATE = E_DAMAGE_ADD_FIRE_DEFECNCE,
		WaterDefAddRate = E_DAMAGE_ADD_WATER_DEFECNCE,
		PLUS_MONSTER_STATUS_WATER = E_DAMAGE_ADD_WATER_DEFECNCE,
		ANTI_WATER_ATTACK = E_DAMAGE_ADD_WATER_DEFECNCE,
		ABILITY_TYPE_WATER_ATT_DMG_REDUCE_RATE = E_DAMAGE_ADD_WATER_DEFECNCE,
		ThunderDefAddRate = E_DAMAGE_ADD_THUNDER_DEFECNCE,
		PLUS_MONSTER_STATUS_THUNDER = E_DAMAGE_ADD_THUNDER_DEFECNCE,
		ANTI_THUNDER_ATTACK = E_DAMAGE_ADD_THUNDER_DEFECNCE,
		ABILITY_TYPE_THUNDER_ATT_DMG_REDUCE_RATE = E_DAMAGE_ADD_THUNDER_DEFECNCE
	}

	/// <summary>
	/// NONE is the default that GetEquipItemAttributeType returns when the weapon has no attribute.
	/// The skill and monster tables hold FIRE, WATER and THUNDER as 1 to 3.
	/// </summary>
	public enum E_ATTRIBUTE_TYPE
	{
		NONE = 0,
		FIRE,
		WATER,
		THUNDER,
		// The damage code's name of the third element: its hits take the thunder rates.
		DARK = THUNDER,

		// No attribute: the damage formula's, the skill effects' and the weapon's names.
		NOMAL = NONE,
		NON = NONE,
		E_ATTRIBUTE_TYPE_NONE = NONE,
		BASIC = NONE,

		// GetEquipItemAttributeType names the weapon's attribute after its soul stone (RED gives
		// DMG, BLUE DEFENCE, GREEN HP), and the fire bonus reads the RED (Attack) stone for a
		// weapon of attribute Fire: so DMG, DEFENCE and HP are the fire, water and thunder weapons.
		Fire = FIRE,
		FLAME = FIRE,
		DMG = FIRE,
		Water = WATER,
		RIVER = WATER,
		DEFENCE = WATER,
		Thunder = THUNDER,
		HP = THUNDER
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

		// An empty socket.
		E_BOJU_TYPE_NONE = NONE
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
		public const E_ABILITY_TYPE NONE = E_ABILITY_TYPE.Normal;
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

	/// <summary>
	/// The kind of an item, reward or price: the reward, shop and quest tables hold these numbers,
	/// and every screen names the kinds its own way, so the other names are aliases.
	/// </summary>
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
		// The friend screens show another player's equipment under this.
		SHOP = 21,

		// An empty slot.
		CATEGORY_NONE = NONE,
		EMPTY_SLOT = NONE,

		// Equipment: the equip slots show theirs as PARTS_ITEM.
		EQUIP_ITEM = EQUIP,
		EQUIPITEM = EQUIP,
		ITEM_EQUIP = EQUIP,
		PARTS_ITEM = EQUIP,
		CATEGORY_EQUIP = EQUIP,
		CATEGORY_EQUIP_ITEM = EQUIP,
		E_CATEGORY_TYPE_EQUIP = EQUIP,

		CONSUME_ITEM = CONSUMEITEM,
		CONSUM = CONSUMEITEM,
		CONSUMABLE = CONSUMEITEM,
		E_CATEGORY_TYPE_CONSUME = CONSUMEITEM,

		EQUIP_JEWEL = JEWEL,
		CATEGORY_JEWEL = JEWEL,
		E_CATEGORY_TYPE_JEWEL = JEWEL,
		E_JEWEL_CATE = JEWEL,

		SKILL_BOOK = SKILLBOOK,
		CATEGORY_SKILLBOOK = SKILLBOOK,
		CATEGORY_SKILL_BOOK = SKILLBOOK,

		// The reward icons' names for what the mail names GOLD (a money table row), BLESS (a
		// ticket table row) and RANDOM_BOX (a random item table row).
		MONEY = GOLD,
		TICKET = BLESS,
		RXGACHA = RANDOM_BOX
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
		FLY_SIGN = 16,
		FLY_DOWN,
		NO_DIE,
		BURN = 22,
		TREMBLING,

		// The motion code's names for the states the buff code sets; the airborne motion reads
		// its curve from the state as BOUNCE_UP.
		KNOCK_BACK = KNOCKBACK,
		BOUNCE_UP = AIRBORNE,
		FLYING_KNOCK_BACK = FLYING_KNOCKBACK,
		WALL_BOUNCE = BOUNCE_WALL,
		E_CC_TOKEN_TYPE_HOLD = HOLD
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
		// The four jobs by their roles, in the same order (the select scene's views, the quests'
		// and rebirths' per-job columns).
		WARRIOR = YUTIL,
		MAGE = HEUKTIL,
		ARCHER = SITAL,
		ELEMENTALER = LIELETTE,
		HUNTER = 8,
		TECHNICIAN,
		E_CHAR_JOB_TYPE_KNIGHT,
		E_CHAR_JOB_TYPE_ASSASSIN,
		E_CHAR_JOB_TYPE_DUALKNIGHT,
		E_CHAR_JOB_TYPE_ARCHMAGE,
		COMMON,

		// An item or quest of no one job, which every character may use: each is tested as
		// "the character's job, or this".
		CLASS_All = COMMON,
		E_CHAR_JOB_TYPE_ANY = COMMON,
		E_CHAR_JOB_TYPE_commonuse = COMMON,
		NONE = COMMON,
		JOB_TYPE_NONE = COMMON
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

	/// <summary>
	/// Bit flags: a character's open contents are OR-ed together (SetContentOpen, and the cheat that
	/// opens every value); ALL has every bit.
	/// </summary>
	public enum E_CONTENT_TYPE
	{
		NONE = 0,
		ALL = -1,
		RAID = 1,
		FRIEND_RAID = 2,
		STONE_SMASH = 4,
		OPEN_FIELD = 8,
		INFINITI = 16,
		STAGE = 32,
		DEFENSE_STAGE = 64,
		CHALLENGE_PVP = 128,
		WORLDBOSS = 256,
		E_CONTENT_PVP_REALTIME = 512,

		// The normal stages; the system buffs name them STORY.
		STORY = STAGE,
		// The lobby's, the battle buffs' and the stone smash scene's names.
		DEFENSE = DEFENSE_STAGE,
		E_CONTENT_DEFENSE = DEFENSE_STAGE,
		E_CT_DEFENSE = DEFENSE_STAGE,
		STONEDAMAGE = STONE_SMASH,
		E_CONTENT_STONESMASH = STONE_SMASH,
		// The world boss raid: its retry popup, lobby popup and ranking popup.
		WORLD_RAID = WORLDBOSS,
		E_CONTENT_WORLDBOSS = WORLDBOSS,
		SPQ_ATTACK = WORLDBOSS
	}

	public enum E_DAY_TYPE
	{
	}

	public enum E_DEFENSE_STAGE_LEVEL
	{
	}

	/// <summary>
	/// Equip slot. WEAPON is the first slot at 1: the equip slot lists walk from WEAPON (from 1)
	/// up to the count of distinct values and use the value as the slot index, leaving index 0
	/// unused.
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
		E_EQUIP_SHIELD = 13,
		EQUIP_RING = 20,

		// The weapon; the lobby reads the weapon's attribute through HAND.
		HAND = WEAPON,
		Weapon = WEAPON,
		E_EQUIP_WEAPON = WEAPON,
		E_EQUIP_TYPE_WEAPON = WEAPON,
		EQUIP_WEAPON = WEAPON,
		ARMOUR = ARMOR,
		E_EQUIP_TYPE_ARMOR = ARMOR,
		EQUIP_CLOTH = ARMOR,
		EQUIP_GLOVE = GLOVE,
		EQUIP_NECKLACE = NECKLACE,
		// The wing; the battle test scene loads its model as the accessory beside armour and
		// weapon.
		WINGS = WING,
		EQUIP_WING = WING,
		E_EQUIP_TYPE_ACC = WING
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
		// The skill books' top grade, past which no book levels up.
		ARA = GRADE_7,
		DEFAULT = 15,
		// No grade: the jewel lists' "every grade" filter (the first entry of their grade list).
		E_ITEM_GRADE_NONE = NONE,
		E_ITEM_GRADE_COMMON = NONE,
		E_ITEM_GRADE_NORMAL = NORMAL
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

		E_MONEY_GOLD = GOLD,
		E_MONEY_TYPE_GOLD = GOLD,
		// The bought currency: the top bar's crystal, the guild's diamond, the box's cash.
		E_MONEY_DIAMOND = MONEY,
		E_MONEY_TYPE_CASH = MONEY,
		E_MONEY_TYPE_FRIEND_POINT = EMT_FRIENDCASH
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

	/// <summary>
	/// A finished quest, its reward taken; the NPC talk and the achievement screen name it
	/// differently.
	/// </summary>
	public enum E_QUEST_STATE
	{
		COMPLETE,
		QUEST_STATE_COMPLETE = COMPLETE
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

		// The field (non-PvP) preset, which the battle tutorial lends its skills through.
		E_SKILL_PRESET_TYPE_MAP = DEFAULT
	}

	/// <summary>
	/// Any other value is a passive skill.
	/// </summary>
	public enum E_SKILL_TYPE
	{
		Active,

		ACTIVE = Active,
		E_SKILL_TYPE_ACTIVE = Active
	}

	/// <summary>
	/// The three soul stones (weapon blessings), by the blessing screen's names; the weapon
	/// blessing table holds them as 3 to 5. The other files list the same three in the same
	/// order: by colour, by the weapon attribute each gives (RED gives DMG, and the fire bonus
	/// reads the Attack stone) and by element.
	/// </summary>
	public enum E_SOULSTONE_TYPE
	{
		SHOUT = 3,
		SLEEP,
		BITE,

		RED = SHOUT,
		Attack = SHOUT,
		E_SOULSTONE_TYPE_FIRE = SHOUT,
		BLUE = SLEEP,
		Water = SLEEP,
		E_SOULSTONE_TYPE_WATER = SLEEP,
		GREEN = BITE,
		Thunder = BITE,
		E_SOULSTONE_TYPE_THUNDER = BITE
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
		Daccumulation_level = 30000951,
		Dcombo,
		Dscore,
		challenge2
	}

	/// <summary>
	/// Static text ids, read through GetStaticText((int)value).
	/// </summary>
	public enum E_STATIC_TEXT_GROUP3
	{
		rank = 30000955,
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
