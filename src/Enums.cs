public enum AREA_TYPE { START, END }

public enum CAM_USE_TYPE { DEFAULT, START_EVENT, BOSS_EVENT, BOSS_DIE, MASTER_EVENT, MASTER_DIE, CLEAR_EVENT, FAIL_EVENT }

/// <summary>
/// Unity layer numbers, as E_GAME_LAYER gives them.
/// </summary>
public enum CHARACTER_LAYER { PLAYER = 8, MONSTER = 9 }

public enum E_AI_TYPE { STAY, NORMAL_BATTLE, FOLLOW_TARGET, PARTY_BATTLE, CHECK_SKILL_DELAY, OPEN_FIELD_MOVE_NEXT_RANDOM_POINT, OPEN_FIELD_OTHER_USER_BATTLE, WORLD_RAID_OTHER }

public enum E_AREA_EVENT_TYPE { TEXT_VIEW, SEQUENCE_ANI }

public enum E_BGM_TYPE { STAGE }

/// <summary>
/// The joypad's name for the player's own character.
/// </summary>
public static class E_CHARACTER_TYPE { public const E_CHAR_TYPE HERO = E_CHAR_TYPE.MINE; }

public enum E_COLLISION_LAYER { UI_CHECK_LAYER = 5 }

/// <summary>
/// Unity layer numbers: real-time players' characters stand on E_GAME_LAYER.IGNORE_RIPPLE_RAYCAST.
/// </summary>
public enum E_LAYER_NUM { CHARACTER = 8, REMOTE_CHARACTER = 25 }

/// <summary>
/// The treasure box's name for "no other lobby screen open": the town's view.
/// </summary>
public static class E_LOBBY_SCENE_UI_SUB_TYPE { public const E_LOBBY_UI_SUB_TYPE NONE = E_LOBBY_UI_SUB_TYPE.BASE; }

public enum E_SIMPLE_TEXT_ENUM { ITEM_INFO_ATK, ITEM_INFO_DEF }

/// <summary>
/// Skill slot indexes: -1 is the basic attack chain (Character.RunUseSkill).
/// </summary>
public static class E_SKILL_SLOT { public const int BASE = -1; }

public enum E_TRASURE_BOX_MOTION_TYPE { IDLE, OPEN_0, OPEN_1 }

/// <summary>
/// The chat screen shows the normal messages as Common and the small chat's group tab the guild's
/// as Circle.
/// </summary>
public enum eChat_Message_Group { Normal, Guild = 2, BroadCast_Acquire_Item = 4, Common = Normal, Circle = Guild }

/// <summary>
/// Flags: the chat lists filter by OR-ed types (ChatItem.GetMessages), and Normal, 0, passes every
/// filter. Chat and Guild_Chat are the chat screen's names for the normal and guild messages.
/// </summary>
[System.Flags]
public enum eChat_Message_Type { Normal = 0, Whisper = 1, Guild = 2, System_Noti = 4, Channel_Changed = 8, Get_Equip_Item = 16, Get_Jewel_Item = 32, Get_SkillBook_Item = 64, Chat = Normal, Guild_Chat = Guild }

public enum eChat_Tab { Normal, Guild }

public enum eMain_Tutorial_Steps { Scenario, Equip_Skill2, Use_Jewel, Use_Soul_Stone, Weapon_Levelup, Party_Raid }

public enum eTutorial_Condition { Scene_Type, Lobby_Sub_UI_Type, Battle_Mode_Type, Battle_State, Progress_Quest, Complete_Quest }

public enum ePortraitPosition { Center, Right }
