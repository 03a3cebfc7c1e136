// The account's skills: the character's learned skills (each skill's book is the equipped book of
// its series, which gives the skill its ability option), the skill presets and the skill books; and
// the handlers of the skill screens' requests.
using System.Collections.Generic;
using the_nine_define;
using the_nine_messages_game;
using the_nine_messages_game_item;
using the_nine_messages_game_skill;
using the_nine_messages_game_skillbook;

namespace Example
{
	public static partial class Account
	{
		/// <summary>Four of the first job's five skills learned, the first with its book; a preset
		/// of each type (the fifth skill costs more than the default one has left); spare books of the
		/// first skill's series (one of a higher grade), a book of the fourth skill's series to learn
		/// it with and one of another job; bronze money, which taking a book out of a skill costs.</summary>
		static partial void CreateSkills(PbufCharacter character)
		{
			character.skill_cost = 8;
			Money(E_MONEY_TYPE.BRONZE_MONEY).count = 500;
			foreach (int tid in new[] { 1101, 1102, 1103, 1105 })
				character.skills.Add(new PbufSkill { tid = tid, type = E_SKILL_TYPE.ACTIVE, cost = GameDataManager.GetClass().GetDTSkillInfo(tid).nEquipCost });

			Inven.inven_skillbook.Add(new PbufSkillbook { uid = "sb1", tid = 3101, exp = 150, equipped = true });
			Inven.inven_skillbook.Add(new PbufSkillbook { uid = "sb2", tid = 3101 });
			Inven.inven_skillbook.Add(new PbufSkillbook { uid = "sb3", tid = 3101 });
			Inven.inven_skillbook.Add(new PbufSkillbook { uid = "sb4", tid = 3102 });
			Inven.inven_skillbook.Add(new PbufSkillbook { uid = "sb5", tid = 3110 });
			Inven.inven_skillbook.Add(new PbufSkillbook { uid = "sb6", tid = 3104 });
			Inven.inven_skillbook.Add(new PbufSkillbook { uid = "sb7", tid = 3101 });
			SetAbility(character.skills[0], Inven.inven_skillbook[0]);

			character.map_skill_preset.Add(Preset(E_SKILL_PRESET_TYPE.DEFAULT, new[] { 1101, 1102 }, new[] { 1103 }));
			character.map_skill_preset.Add(Preset(E_SKILL_PRESET_TYPE.PVP, new[] { 1103 }));
			EquipSlots(character);
		}

		/// <summary>A preset with the given skills in its slots, the four slots all there.</summary>
		static MapSkillPresetEntry Preset(E_SKILL_PRESET_TYPE type, params int[][] slots)
		{
			PbufSkillPreset preset = new PbufSkillPreset();
			for (int i = 0; i < 4; i++)
			{
				PbufSkillSlot slot = new PbufSkillSlot();
				if (i < slots.Length) slot.skills.AddRange(slots[i]);
				preset.map_skill_preset.Add(new MapSkillSlotEntry { key = i, value = slot });
			}
			return new MapSkillPresetEntry { key = type, value = preset };
		}

		/// <summary>Each learned skill's slot in each preset, from the presets.</summary>
		static void EquipSlots(PbufCharacter character)
		{
			foreach (PbufSkill skill in character.skills)
			{
				skill.map_equip_slot.Clear();
				foreach (MapSkillPresetEntry preset in character.map_skill_preset)
					foreach (MapSkillSlotEntry slot in preset.value.map_skill_preset)
						if (slot.value.skills.Contains(skill.tid))
							skill.map_equip_slot.Add(new MapEquipSlotEntry { key = preset.key, value = slot.key });
			}
		}

		/// <summary>The skill's ability option is its book's effect; none without a book.</summary>
		static void SetAbility(PbufSkill skill, PbufSkillbook book)
		{
			DTSkillbookInfo info = book == null ? null : GameDataManager.GetClass().GetDTSkillBookInfo(book.tid);
			skill.ability_type = info == null ? 0 : info.useEffectTid;
			skill.ability_value = info == null ? 0f : info.useEffectValue;
		}

		static PbufSkillbook Book(string uid)
		{
			return Inven.inven_skillbook.Find(b => b.uid == uid);
		}

		/// <summary>The book equipped in the skill of that tid, or null.</summary>
		static PbufSkillbook SkillsBook(int skillTid)
		{
			return Inven.inven_skillbook.Find(b => b.equipped && GameDataManager.GetClass().GetDTSkillBookInfo(b.tid).seriesId == skillTid);
		}

		static partial void ServeSkills(GameServer.Server server)
		{
			server.Handle("game_skill_ReqSaveSkillPreset", r =>
			{
				PbufCharacter character = User.characters[0];
				foreach (MapSkillPresetEntry preset in ((ReqSaveSkillPreset)r.Message).map_skill_preset)
				{
					character.map_skill_preset.RemoveAll(p => p.key == preset.key);
					character.map_skill_preset.Add(preset);
				}
				EquipSlots(character);
				((ResSaveSkillPreset)r.Reply).change_skill_list.AddRange(character.skills);
			});
			server.Handle("game_skill_ReqAutoEquipSkill", r =>
			{
				// The learned skills in order, one a slot while the skill cost lasts.
				PbufCharacter character = User.characters[0];
				List<int[]> slots = new List<int[]>();
				int cost = 0;
				foreach (PbufSkill skill in character.skills)
				{
					if (slots.Count == 4 || cost + skill.cost > character.skill_cost) continue;
					cost += skill.cost;
					slots.Add(new[] { skill.tid });
				}
				((ResAutoEquipSkill)r.Reply).map_skill_preset.Add(Preset(((ReqAutoEquipSkill)r.Message).preset_type, slots.ToArray()));
			});
			server.Handle("game_skill_ReqEquipSkillbook", r =>
			{
				ReqEquipSkillbook req = (ReqEquipSkillbook)r.Message;
				ResEquipSkillbook res = (ResEquipSkillbook)r.Reply;
				PbufCharacter character = User.characters[0];
				res.release_skillbook = SkillsBook(req.skill_tid);
				if (res.release_skillbook != null) res.release_skillbook.equipped = false;
				res.skillbook = Book(req.skillbook_uid);
				res.skillbook.equipped = true;

				res.skill = character.skills.Find(s => s.tid == req.skill_tid);
				if (res.skill == null)
				{
					res.skill = new PbufSkill { tid = req.skill_tid, type = E_SKILL_TYPE.ACTIVE, cost = GameDataManager.GetClass().GetDTSkillInfo(req.skill_tid).nEquipCost };
					character.skills.Add(res.skill);
				}
				SetAbility(res.skill, res.skillbook);
			});
			server.Handle("game_skill_ReqUnEquipSkillbook", r =>
			{
				ReqUnEquipSkillbook req = (ReqUnEquipSkillbook)r.Message;
				ResUnEquipSkillbook res = (ResUnEquipSkillbook)r.Reply;
				res.skillbook = Book(req.skillbook_uid);
				res.skillbook.equipped = false;
				DTSkillbookInfo info = GameDataManager.GetClass().GetDTSkillBookInfo(res.skillbook.tid);
				res.money = Money(info._m_releaseCostType);
				res.money.count -= info.m_nReleaseCostValue;
				res.skill = User.characters[0].skills.Find(s => s.tid == req.skill_tid);
				SetAbility(res.skill, null);
			});
			server.Handle("game_skill_ReqUpgradeSkillBook", r => UpgradeSkillBook((ReqUpgradeSkillBook)r.Message, (ResUpgradeSkillBook)r.Reply));
		}

		/// <summary>The materials go; each gives its sacrifice exp (twice for the book's own series)
		/// for its compose cost. Reaching the next grade's need turns the book into the next grade's
		/// book, the rest of the exp kept. A book in a skill gives the skill its new option.</summary>
		static void UpgradeSkillBook(ReqUpgradeSkillBook req, ResUpgradeSkillBook res)
		{
			PbufSkillbook book = Book(req.skillbook_uid);
			DTSkillbookInfo info = GameDataManager.GetClass().GetDTSkillBookInfo(book.tid);
			foreach (string uid in req.material_skillbook_uid)
			{
				PbufSkillbook material = Book(uid);
				DTSkillbookInfo materialInfo = GameDataManager.GetClass().GetDTSkillBookInfo(material.tid);
				book.exp += materialInfo.skillBookExpSacrifice * (materialInfo.seriesId == info.seriesId ? 2 : 1);
				res.money = Money(materialInfo.m_composeCostType);
				res.money.count -= materialInfo.composeCostValue;
				Inven.inven_skillbook.Remove(material);
				res.change_skillbook_uid.Add(uid);
			}

			DTSkillbookExp need = GameDataManager.GetClass().GetSkillbookExp((int)info.m_gradeType + 1);
			if (info.nextGradeSkillBookTid != 0 && need != null && book.exp >= need.skillBookExpNeed)
			{
				book.exp -= need.skillBookExpNeed;
				book.tid = info.nextGradeSkillBookTid;
			}
			res.skillbook = book;

			if (book.equipped)
			{
				res.skill = User.characters[0].skills.Find(s => s.tid == info.seriesId);
				SetAbility(res.skill, book);
			}
		}
	}
}
