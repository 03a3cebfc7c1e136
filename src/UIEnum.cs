/// <summary>
/// Shared enumerations for UI, battle, scene, network and option state, with no behaviour of their
/// own. A member without an explicit value is one more than the member before it, so inserting or
/// reordering names shifts every later number wherever values are stored, sent or used as indexes.
/// Several enums give one number more than one name; Enum.ToString on such a value may return any
/// of those names, so compare values, not strings.
/// </summary>
public enum E_ATK_RANGE_MARK_STATE : int
{
	NONE = 0,
	START,
	STAY,
	END,
	STOP
}

public enum E_ATLAS_TYPE
{
  AbilityIconAtlas,
  ActionUIAtlas,
  AlarmBGAtlas,
  AlarmBGAtlas1,
  AlarmPopupEffectAtlas,
  AttendEffect,
  AutoBattleAtlas,
  BannerUI,
  Blood,
  BtnOkLightAtlas,
  BuffIconAtlas,
  ChallengePVPAtlas,
  ChallengePvpControllerAtlas,
  ChallengePvpEffectAtlas,
  ChangeCPPopupAtlas,
  CharacterIconAtlas,
  CharClickAtlas,
  CharSelbtn,
  CharSelectLobbyAtlas,
  CharSelectLobbyEffectAtlas,
  CommonBGAtlas,
  CommonEquipItemAtlas,
  ComposeSequenceAtlas,
  ConsumeEffectAtlas,
  ConsumeInvenAtlas,
  ConsumeItemIconAtlas,
  ConsumeItemIconAtlas1,
  DefencePopupAtlas,
  DefencePopupAtlas1,
  DefenceStageAtlas,
  ef_char_slot_lightline,
  ef_ground01,
  ef_light_big3,
  ef_mark,
  ef_pvp_gold,
  ef_pvp_gold1,
  ef_pvp_fire,
  Ef_slot_Unique,
  ef_slotcircle,
  effect_box_bg,
  effect_box_light,
  EffectCheckLightAtlas,
  EfJoin,
  EfJoinEffect,
  EfJoinEffect1,
  equipItemAtlas_00,
  equipItemAtlas_01,
  equipItemAtlas_02,
  equipItemAtlas_03,
  EventBanner,
  EventPopupForAttendMonth,
  EventUIAtlas,
  FriendUIAtlas,
  GameOptionControllerAtlas,
  GameStartEffectAtlas,
  GeneralItemInfoPopup,
  GeneralItemInfoPopup1,
  GoodsIconAtlas,
  GoodsIconAtlas1,
  GuildMarkIconAtlas,
  HunterQuestPopup,
  ImageEffect,
  ImageEffect1,
  InfinityTowerAtlas,
  InfinityTowerEffectAtlas,
  InGameAtlas,
  InGameBattleEffectAtlas,
  InvenAtlas,
  InvenJewelAtlas,
  ItemAcquireBroadcastUI,
  ItemBuyPopup,
  ItemComposeAtlas,
  ItemGradeupEffectAtlas,
  ItemGradeupSequenceAtlas,
  ItemLevelupAtlas,
  ItemLevelupEffectAtlas,
  ItemSlotLightEffect,
  ItemSlotLightEffect1,
  JewelItemIconAtlas,
  JewelManageAtlas,
  JoyPad,
  LeftfQuestNavi,
  LevelUpUIPopup,
  Light_Line_under,
  Light_Line_under1,
  LobbyAllMenu,
  LobbyAtlas,
  LobbyBaseController,
  LobbySubTopbar,
  LoginEffectAtlas,
  LoginEffectAtlas1,
  LogoAtlas,
  MailUIAtlas,
  MessageBalloon,
  NewAutoBattleAtlas,
  NewEventUIAtlas,
  NpcEventIconAtlas,
  OpenFieldZoneNameAtlas,
  PanelTextPopup,
  PartyRaidUIAtlas,
  PegwanTrainingAtlas,
  PegwanTrainingEffectAtlas,
  RankingBoardController,
  RealTimePvpPopupAtlas,
  RebirthAtlas,
  RebirthPopup,
  ScenarioQuestAtlas,
  ShopAtlas,
  ShopEffectAtlas,
  ShopIconControl,
  ShopIconControl1,
  ShopItemIcon_Atlas,
  ShopUIControl,
  simplechatuicontroller,
  sinsu_battle_Atlas,
  SkillBookIconAtlas,
  SkillBookLevelUpEffectAtlas,
  SkillIconAtlas,
  SkillInfoAtlas,
  SkillLearnEffectAtlas,
  SkillLearnEffectAtlas1,
  SpecialStageBattleReadyPopup,
  StageIconEffectAtlas,
  StageInfoPopup,
  StageItemIconEffectAtlas,
  StageItemIconEffectAtlas1,
  StageSelectAtlas,
  StageStarRewardListItem,
  StarRewardEffectAtlas,
  StoneSmashAtlas,
  StoneSmashEffectAtlas,
  SystemCommon_Atlas,
  SystemCommonEffect_Atlas,
  text_point,
  TitleAtlas,
  TrainingAtlas,
  TutorialAtlas,
  TutorialGuideUI,
  WeaponBlessingAtlas,
  z1_effect,
  zefsmallLight,
  zEventCoupon,
  zHP,
  zOpenFieldZoneNameAtlas,
  zTaOpenFieldZoneNameAtlas,

  /// <summary>
  /// AtlasMax is 145, one past the last atlas at 144, so it fits as an array length and as an
  /// exclusive loop bound over all atlases.
  /// </summary>
  AtlasMax
}

public enum E_BATTLE_MODE_TYPE
{
  NORMAL = 0,
  SINSU_RAID,
  PVP,
  FRIEND_RAID,
  REAL_TIME_PVP,
  OPEN_FIELD,
  DEFENSE_STAGE,
  EVENT_BATTLE_DEFENSE,
  EVENT_BATTLE_MOVING_DEFENSE,
  ELITE_DUNGEON,
  INFINITI_TOWER,
  /// <summary>
  /// WORLD_RAID is 11, the last distinct value; SOLO, BASE and STAGE below all equal NORMAL (0), so
  /// a switch can have a case for only one of those four names.
  /// </summary>
  WORLD_RAID,
  // Other names the battle code uses for the normal stage battle.
  SOLO = NORMAL,
  BASE = NORMAL,
  STAGE = NORMAL
}

public enum E_BATTLE_STATE
{
  EMPTY,
  LOADING,
  START,
  PLAY,
  PAUSE,
  WIN,
  DIE,
  DRAW,
  RESULT,
  EVENT,
  CONNECT_WAIT
}


public enum E_BOTTOM_SUB_MENU_TYPE : int
{
	NONE = 0,
	TOTAL_CONSUME,
	GROWTH,
	SKILL_ETC,
	SHOP,
	/// <summary>
	/// COUNT is 5 and includes NONE, so the four real menus are 1 to 4.
	/// </summary>
	COUNT
}

public enum E_CAM_ZOOM_TYPE
{
	SHORT,
	NORMAL,
	LONG
}

public enum E_CHAR_MOTION_STATE : int
{
	STAND_BY = 0,
	APPEAR,
	IDEL,
	RUN,
	DASH,
	UES_SKILL,
	STUN,
	KNOCKBACK,
	HIT,
	AIRBORNE,
	DODGE,
	DIE,
	WIN,
	DRAG,
	FLYING_KNOCKBACK,
	BOUNCE_WALL,
	DOWN,
	FLYING_HIT,
	FALL_DOWN,
	REVIVAL,
	LOBBY_IDEL_1,
	LOBBY_IDEL_2,
	LOBBY_IDEL_3,
	LOBBY_IDEL_4,
	LOBBY_IDEL_5,
	HOLD,
	COLLECTING_1,
	COLLECTING_2,
	PVP_INTRO,
	LOBBY_TOWN_WARP,
	KO_START,
	/// <summary>
	/// OTHER jumps to 100, leaving 31 to 99 unnamed after KO_START (30); NONE and UNUSE below are
	/// both -1, so the named motions do not form one range.
	/// </summary>
	OTHER = 100,
	/// <summary>
	/// No state: never keyed as a motion.
	/// </summary>
	NONE = -1,
	UNUSE = NONE
}

public enum E_CHAR_TYPE
{
	MINE,
	MONSTER,
	PARTY_AI,
	PARTY_NET,
	ENEMY_AI,
	REAL_TIME_OTHER_NET,
	STONE,
	OPEN_FIELD_OTHER,
  DEFENSE_TARGET,
  WORLD_RAID_OTHER,
  // Other names the code uses: the player's own character, real-time players.
  USER = MINE,
  OWNER = MINE,
  PLAYER = MINE,
  MASTER = MINE,
  /// <summary>
  /// PARTY is 0 like MINE, not PARTY_AI (2) or PARTY_NET (3); REAL_TIME below is 5, the same as
  /// REAL_TIME_OTHER_NET.
  /// </summary>
  PARTY = MINE,
  REAL_TIME = REAL_TIME_OTHER_NET
}

public enum E_CLEAR_DIRECTION_SUB_INFO_TYPE : int
{
	ACTIVE = 0,
	CREATE
}

public enum E_COMPLETE_STATE : int
{
  UNCOMPLETE = 0,
  COMPLETE,
  ACCEPTED
}

public enum E_CONTENT_LIMIT_UI_STATE : int
{
  NONE,
  HIDE,
  DISABLE
}


public enum E_CREATE_QUEST_OBJECT_TYPE : int
{
	NONE = 0,
	NPC,
	COLLECT_OBJECT
}

public enum E_CUSTOM_OPTION : int
{
	HDR = 0,
	BLOOM,
	MOTION_BLUR,
	SHADOW,
	FRAME_RATE,
	RESOLUTION,
	BRIGHTNESS,
	HIT_FX,
	SKILL_FX
}

public enum E_CUSTOM_OPTION_UI_TYPE
{
	TWO_BUTTON,
	THREE_BUTTON,
	SLIDER
}

public enum E_DAMAGE_TYPE : int
{
	NORMAL,
	CRITICAL,
	EVADE,
	BLOCK
}

public enum E_FRIEND_TAP : int
{
	MY_FRIEND = 0,
	RECOMMEND_FRIEND,
	ACCEPT_FRIEND,
	REQUEST_FRIEND
}

public enum E_FX_CONTROLLER_TYPE
{
	ALPHA,
	UV,
	/// <summary>
	/// ALPHA_RATE is 0 like ALPHA; E_FX_EVENT below gives ALPHA and UV the same numbers, so a cast
	/// between the two enums keeps the names matched.
	/// </summary>
	ALPHA_RATE = ALPHA
}
public enum E_FX_EVENT
{
	ALPHA,
	UV
}

public enum E_GAME_LAYER
{
	/// <summary>
	/// Read as Unity layer indexes, which run from 0 to 31, a mask bit is 1 &lt;&lt; value: CHAR
	/// (8) gives 256, and CHAR plus ENEMY gives 768. Layers 0 to 4, 6, 7 and 26 to 31 have no name
	/// here.
	/// </summary>
	UI = 5,
	CHAR = 8,
	ENEMY = 9,
	FX = 10,
	GROUND = 11,
	WALL = 12,
	CHAR_BULLET = 13,
	ENEMY_BULLET = 14,
	EVADE = 15,
	CAM = 16,
	NPC = 17,
	TREASURE_BOX = 18,
	CHAR_PARTY = 19,
	DUMMY_BLOCK = 20,
	COLLECT_OBJECT = 21,
	GROUND_BASE = 22,
	LOTTERY_UI = 23,
	CHAR_VIEW = 24,
	IGNORE_RIPPLE_RAYCAST = 25
}

public enum E_GUILD_POSITION
{
	NONE,
	NORMAL,
	MANAGER,
	SUB_MASTER,
	MASTER,
	WAITING
}

public enum E_GUILD_SCROLL_TYPE
{
	NONE,
	RECOMMANG,
	WAITING,
	MEMBER,
	MEMBER_WAITING
}

public enum E_LOBBY_UI_SUB_TYPE
{
	NONE = -1,
	BASE,
	/// <summary>
	/// MAIN is 0 like BASE, and INVEN continues from it at 1; NONE at -1 lies outside the 0 to
	/// COUNT-1 range.
	/// </summary>
	MAIN = BASE,
	INVEN,
	STAGE_SELECT,
	WEAPON_BLESSING,
	CONSUME_ITEM_INVEN,
	SKILL,
	SKILLBOOK,
	JEWEL_ITEM_INVEN,
	SINSU_BATTLE,
	CALLENGE_PVP,
	STONESMASH,
	REALTIME_USER_INFO,
	FRIEND,
	FRIEND_INFO,
	RANKING_BOARD,
	FRIEND_RAID,
	POST_BOX,
	QUEST_INFO,
	SHOP,
	PACKAGE_SHOP,
	EVENT,
	DEFENSE_STAGE,
	REBIRTH,
	TRAINING,
	POINT_PVP,
  INFINITI_TOWER,
	GUILD,
	// The skill screen's detail screen.
	SKILL_DETAIL_INFO,
  /// <summary>
  /// WORLD_RAID is pinned at 28, right after SKILL_DETAIL_INFO (27); COUNT is 29.
  /// </summary>
  WORLD_RAID = 28,
  COUNT
}

public enum E_LOGIN_STEP : int
{
	STAND = 0,
	RES_CHECK,
	RES_DOWN,
	LOAD_DATA_TABLE,
	LOAD_BGM_SOUND_DATA,
	LOAD_FX_SOUND_DATA,
	SELECT_SERVER_LIST,
	CHECK_SEVER_INFO,
	CLOUD_LOGIN,
	CHECK_SEVER_HEALTH,
	CONNECT_GAMESEVER,
	CHECK_PROTOCOL_VERSION,
	CHECK_PROTOCOL_VERSION_END,
	/// <summary>
	/// Steps run from STAND (0) to GAME_LOGIN (13) in declaration order, so comparing two steps
	/// numerically follows this order.
	/// </summary>
	GAME_LOGIN
}

public enum E_MARKET_TYPE
{
  //--------------------
  // 마켓 타입
  GOOGLE = 0,
  ONE,
  IOS,
  GOOGLE_MARKET = GOOGLE,
}

public enum E_MOTION_CAM_TYPE
{
	BASE,
	SHAKE,
	BLACK,
	TARGET,
	TIME_SCALE,
	LIGHT,
	SHADER_VALUE,
	MOTION_BLUR
}

public enum E_MOVER_MOTION_TYPE
{
	IDLE,
	RUN
}

public enum E_NINE_NET_SESSION_TYPE
{
	TOWN,
	PVP,
	OPEN_FIELD
}

public enum E_NPC_TYPE
{
	/// <summary>
	/// Values step by tens, with 61 and 62 after 60. Casting any other int still compiles and
	/// yields an unnamed value for which Enum.IsDefined is false. INVALID_NPC is int.MaxValue,
	/// above every other type.
	/// </summary>
	NAME_LESS_NPC		= 0,
	STAGE_NPC			= 10,
	SINSU_NPC			= 20,
	ASYNC_PVP_NPC		= 30,
	TRAINING_NPC		= 40,
	REBIRTH_NPC			= 50,
	MAX_LEVEL_DUNGEON	= 60,
	INFINITY_TOWER		= 61,
	RANKING_BOARD		= 62,
	TOWN_WARP			= 70,
	FISHER				= 80,
	PARTY_RAID_NPC		= 90,
	OPEN_FIELD_NPC		= 100,
	INVALID_NPC			= int.MaxValue
}

public enum E_NPC_TYPE2
{
	NONE = 0,
	MENU,
	TOWN,
	SCENARIO,
	TEMPORARY,
	OPEN_FIELD
}

public enum E_OPTION_GRAPIC_STATE : int
{
	LOW = 0,
	NORMAL,
	HIGH,
	CUSTOM
}

public enum E_OPTION_STATE : int
{
	SYSTEM = 0,
	OPTION
}

public enum E_OPTION_VIEW_WING_STATE : int
{
	VIEW_MINE = 0,
	HIDE_ALL,
	VIEW_ALL,
	VIEW_MINI = VIEW_MINE
}

public enum E_QUEST_TALK_ACTION_TYPE
{
	NONE = 0,
	NPC,
	COLLECT,
	UI,
	STAGE,
	OPEN_FIELD_STAGE,
	NEXT_STAGE
}

public enum E_QUSET_TALK_UI_ACTION
{
	NONE = 0,
	/// <summary>
	/// Numbering skips 1 and 12: STAGE starts at 2, SISNU through STONE_SMASH are 3 to 11, and
	/// PARTY_RAID resumes at 13, so DEFENSE_LOBBY is 14 and INFINITY_TOWER 15.
	/// </summary>
	STAGE = 2,
	SISNU,
	CHALLENGE_PVP,
	TRAINING,
	REBIRTH,
	SKILL,
	EQUIP_INVEN,
	JEWEL_INVEN,
	CONSUME_INVEN,
	STONE_SMASH,
	PARTY_RAID = 13,
	DEFENSE_LOBBY,
	INFINITY_TOWER
}

public enum E_RANKING_BOARD_TYPE : int
{
	COMBATPOWER	= 0,
	LEVEL		= 1,
}
/// <summary>
/// Matches E_RANKING_BOARD_TYPE for combat power (0) and level (1); GUILD_RANKING (2) has no
/// counterpart there.
/// </summary>
public enum E_RANKING_TYPE
{
	COMBAT_POWER,
	LEVEL,
	GUILD_RANKING
}

public enum E_REAL_TIME_DATA_TYPE : int
{
	COMPLETE_READY = 0,
	TRANSFORM,
	ANI_MOTION,
	DAMAGE_INFO,
	HEALTH_STATE_INFO,
	HEIGHT,
	SET_PARENT,
	RELEASE_PARENT,
	MAKE_BULLET,
	DEL_BULLET,
	HP_INFO,
	PLAY_TIME,
	TIME_OUT,
	/// <summary>
	/// CHAT_MESSAGE is 13; because the numbers follow declaration order, appending keeps earlier
	/// codes unchanged while inserting renumbers them.
	/// </summary>
	CHAT_MESSAGE
}

public enum E_REAL_TIME_PVP_LOBBY_STATE
{
	STAND,
	MATCH,
	ENTER_ROOM,
	ENTER_BATTLE_SCENE
}

public enum E_REQUEST_STATE : int
{
	WAIT = 0,
	SEND,
	RECV,
	COMPLETE
}

public enum E_REQUEST_TYPE : int
{
	LOGIN = 0,
	REWARD_STAGE_CLEAR,
	ITEM_LEVEL_UP,
	ITEM_GRADE_UP,
	ITEM_COMPOSE,
	WEAPON_BLASSING_EQUIP,
	CONSUME_ITEM_COMPOSE,
	CONSUME_ITEM_USE
}

public enum E_SCENE_TYPE : int
{
  LOGO = 0,
  TITLE,
  SELECT_CHAR,
  LOBBY,
  LOBBY_STAGE_MODE,
  LOBBY_SINSU,
  LOBBY_PVP,
  LOBBY_TRAINING,
  LOBBY_REBIRTH,
  LOBBY_INFINITY_TOWER,
  INVEN,
  STAGE_SELECT,
  STAGE_READY,
  BATTLE_NORMAL,
  PVP_1_1,
  BATTLE_SINSU_BATTLE,
  STONESMASH,
  FRIEND_RAID,
  LOBBY_FRIEND_RAID,
  REAL_TIME_PVP_1_1,
  SKILL_VIEW,
  OPEN_FIELD,
  DEFENSE_STAGE,
  LOBBY_DEFENSE_STAGE,
  EVENT_BATTLE_DEFENSE,
  EVENT_BATTLE_MOVING_DEFENSE,
  ELITE_DUNGEON,
  INFINITI_TOWER,
	REAL_TIME_PVP_LOBBY_1_1,
  LOBBY_GUILD,

  /// <summary>
  /// LOBBY_GUILD is 29, so WORLD_RAID is 30 and WORLD_RAID_LOBBY 31.
  /// </summary>
  WORLD_RAID,
  WORLD_RAID_LOBBY,

}

public enum E_SERVER_ADDRESS_TYPE
{
  DEV,
  QA,
  STABLE
}

public enum E_SERVER_LIST_UI_STEP
{
	NONE,
	START,
	NOW_SERVER,
	SERVER_LIST
}

public enum E_SHOP_SELL_MARKET_TYPE
{
	//--------------------
	// 마켓 타입
	E_SHOP_SELL_MARKET_TYPE_ANDROID = 1,
	E_SHOP_SELL_MARKET_TYPE_IOS = 2
}
