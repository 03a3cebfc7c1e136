/*
 * Shared records carried inside game messages: accounts, characters, inventories, stages and
 * rewards. Key/value lookups are stored as lists of Map...Entry objects, so keys are not checked
 * for uniqueness and a lookup is a linear scan. Clear-stage data nests two such lists:
 * PbufCharacter.map_clear_stages holds MapChapterEntry by int key, each of which holds
 * MapStageEntry by E_CHAPTER_LEVEL, each of which holds a PbufStage list matched by stage_id.
 */
using ProtoBuf;
using System.Collections.Generic;

namespace the_nine_messages_game
{
	[ProtoContract]
	public class MapChapterEntry : Extensible
	{
		[ProtoMember(1)] public int key { get; set; }
		/// <summary>
		/// Named chapter, but it holds MapStageEntry items, each keyed by an E_CHAPTER_LEVEL.
		/// </summary>
		[ProtoMember(2)] public List<MapStageEntry> chapter { get; } = new List<MapStageEntry>();
	}

	[ProtoContract]
	public class MapCharacterAbilityEntry : Extensible
	{
		[ProtoMember(1)] public the_nine_define.E_CHAR_STAT_TYPE key { get; set; }
		/// <summary>
		/// One stat value per entry; a character's stats are the whole map_character_stat list, and
		/// a repeated key is kept as a second entry.
		/// </summary>
		[ProtoMember(2)] public int value { get; set; }
	}

	[ProtoContract]
	public class MapStageEntry : Extensible
	{
		[ProtoMember(1)] public the_nine_define.E_CHAPTER_LEVEL key { get; set; }
		[ProtoMember(2)] public List<PbufStage> stages { get; } = new List<PbufStage>();
	}

	[ProtoContract]
	public class PbufAccountInven : Extensible
	{
		/// <summary>
		/// Inventory is split by kind into six lists; each starts empty and fills in wire order.
		/// </summary>
		[ProtoMember(1)] public List<the_nine_messages_game_item.PbufEquipItem> inven_equip { get; } = new List<the_nine_messages_game_item.PbufEquipItem>();
		[ProtoMember(2)] public List<the_nine_messages_game_item.PbufConsumeItem> inven_consume { get; } = new List<the_nine_messages_game_item.PbufConsumeItem>();
		[ProtoMember(3)] public List<the_nine_messages_game_item.PbufJewelItem> inven_jewel { get; } = new List<the_nine_messages_game_item.PbufJewelItem>();
		[ProtoMember(4)] public List<the_nine_messages_game_skillbook.PbufSkillbook> inven_skillbook { get; } = new List<the_nine_messages_game_skillbook.PbufSkillbook>();
		[ProtoMember(5)] public List<the_nine_messages_game_account.PbufMoney> moneys { get; } = new List<the_nine_messages_game_account.PbufMoney>();
		[ProtoMember(6)] public List<the_nine_messages_game_account.PbufTicket> tickets { get; } = new List<the_nine_messages_game_account.PbufTicket>();
	}

	/// <summary>
	/// The outcome of a master-mode chance; the money after the retry price is paid.
	/// </summary>
	[ProtoContract]
	public class PbufChanceResult : Extensible
	{
		/// <summary>
		/// retry_change_money is null when tag 1 is missing.
		/// </summary>
		[ProtoMember(1)] public the_nine_messages_game_account.PbufMoney retry_change_money { get; set; }
	}

	[ProtoContract]
	public class PbufCharacter : Extensible
	{
		[ProtoMember(1)] public int char_id { get; set; }
		[ProtoMember(2)] public the_nine_define.E_CHAR_JOB_TYPE class_type { get; set; }
		[ProtoMember(3)] public string name { get; set; }
		[ProtoMember(4)] public int level { get; set; }
		/// <summary>
		/// exp is a long here, while PbufSoulStone.exp is an int.
		/// </summary>
		[ProtoMember(5)] public long exp { get; set; }
		[ProtoMember(6)] public int max_level { get; set; }
		[ProtoMember(7)] public int total_level { get; set; }
		[ProtoMember(8)] public int rebirth_count { get; set; }
		[ProtoMember(9)] public List<MapCharacterAbilityEntry> map_character_stat { get; } = new List<MapCharacterAbilityEntry>();
		[ProtoMember(10)] public List<the_nine_messages_game_item.MapEquipEntry> map_equip_item { get; } = new List<the_nine_messages_game_item.MapEquipEntry>();
		/// <summary>
		/// skills and passive_skills share the PbufSkill type and differ only by tag, 11 versus 12.
		/// </summary>
		[ProtoMember(11)] public List<the_nine_messages_game_skill.PbufSkill> skills { get; } = new List<the_nine_messages_game_skill.PbufSkill>();
		[ProtoMember(12)] public List<the_nine_messages_game_skill.PbufSkill> passive_skills { get; } = new List<the_nine_messages_game_skill.PbufSkill>();
		[ProtoMember(13)] public List<the_nine_messages_game_skill.MapSkillPresetEntry> map_skill_preset { get; } = new List<the_nine_messages_game_skill.MapSkillPresetEntry>();
		[ProtoMember(14)] public int skill_cost { get; set; }
		/// <summary>
		/// A miss at any of the three lookups (chapter key, level key, stage_id) means there is no
		/// clear record for that stage.
		/// </summary>
		[ProtoMember(15)] public List<MapChapterEntry> map_clear_stages { get; } = new List<MapChapterEntry>();
		[ProtoMember(16)] public int stage_star_count { get; set; }
		/// <summary>
		/// soulstones hold level and exp per type, and soulstone_slots pair a type with an item uid
		/// string; only the shared type enum links the two lists.
		/// </summary>
		[ProtoMember(17)] public List<the_nine_messages_game_account.PbufSoulStone> soulstones { get; } = new List<the_nine_messages_game_account.PbufSoulStone>();
		[ProtoMember(18)] public List<the_nine_messages_game_account.PbufSoulStoneSlot> soulstone_slots { get; } = new List<the_nine_messages_game_account.PbufSoulStoneSlot>();
		[ProtoMember(19)] public long training_start { get; set; }
		[ProtoMember(20)] public int open_contents { get; set; }
		[ProtoMember(21)] public int challenge_win_count { get; set; }
		[ProtoMember(22)] public int challenge_win_reward { get; set; }
		[ProtoMember(23)] public int town_tid { get; set; }
	}

	[ProtoContract]
	public class PbufOtherCharacterInfo : Extensible
	{
		/// <summary>
		/// Named account_uuid, where PbufUser uses uid.
		/// </summary>
		[ProtoMember(1)] public string account_uuid { get; set; }
		[ProtoMember(2)] public int char_id { get; set; }
		[ProtoMember(3)] public int level { get; set; }
		[ProtoMember(4)] public List<MapCharacterAbilityEntry> map_character_stat { get; } = new List<MapCharacterAbilityEntry>();
		/// <summary>
		/// Unlike PbufCharacter, equipment here is a flat PbufEquipItem list, and there is one soul
		/// stone rather than a list.
		/// </summary>
		[ProtoMember(5)] public List<the_nine_messages_game_item.PbufEquipItem> equip_item { get; } = new List<the_nine_messages_game_item.PbufEquipItem>();
		[ProtoMember(6)] public the_nine_messages_game_account.PbufSoulStone soulstone { get; set; }
		[ProtoMember(7)] public string nickname { get; set; }
	}

	[ProtoContract]
	public class PbufStage : Extensible
	{
		[ProtoMember(1)] public int stage_id { get; set; }
		[ProtoMember(2)] public int star_count { get; set; }
	}

	/// <summary>
	/// What a stage clear, quest or treasure box gives.
	/// </summary>
	[ProtoContract]
	public class PbufStageReward : Extensible
	{
		/// <summary>
		/// Exp is capitalized, unlike the other fields; the wire uses tag 1, so renaming the
		/// property leaves the bytes unchanged.
		/// </summary>
		[ProtoMember(1)] public long Exp { get; set; }
		/// <summary>
		/// A single money record, null when absent; the other rewards come as lists.
		/// </summary>
		[ProtoMember(2)] public the_nine_messages_game_account.PbufMoney money { get; set; }
		[ProtoMember(3)] public List<the_nine_messages_game_item.PbufEquipItem> inven_equip { get; } = new List<the_nine_messages_game_item.PbufEquipItem>();
		[ProtoMember(4)] public List<the_nine_messages_game_item.PbufConsumeItem> inven_consume { get; } = new List<the_nine_messages_game_item.PbufConsumeItem>();
		[ProtoMember(5)] public List<the_nine_messages_game_item.PbufJewelItem> inven_jewel { get; } = new List<the_nine_messages_game_item.PbufJewelItem>();
		[ProtoMember(6)] public List<the_nine_messages_game_skillbook.PbufSkillbook> inven_skillbook { get; } = new List<the_nine_messages_game_skillbook.PbufSkillbook>();
		[ProtoMember(7)] public List<the_nine_messages_game_account.PbufTicket> ticket { get; } = new List<the_nine_messages_game_account.PbufTicket>();
	}

	[ProtoContract]
	public class PbufUser : Extensible
	{
		[ProtoMember(1)] public string uid { get; set; }
		[ProtoMember(2)] public string name { get; set; }
		[ProtoMember(3)] public string nickname { get; set; }
		[ProtoMember(4)] public List<PbufCharacter> characters { get; } = new List<PbufCharacter>();
		/// <summary>
		/// my_character_idx is an int beside the characters list; nothing in this type keeps it
		/// within that list's range.
		/// </summary>
		[ProtoMember(5)] public int my_character_idx { get; set; }
		/// <summary>
		/// tutorial_step is the same int that ResGMCommandTutorialResult returns.
		/// </summary>
		[ProtoMember(6)] public int tutorial_step { get; set; }
		[ProtoMember(7)] public string guild_uuid { get; set; }
		[ProtoMember(8)] public string guild { get; set; }
		[ProtoMember(9)] public bool buy_shop_item { get; set; }
	}
}
