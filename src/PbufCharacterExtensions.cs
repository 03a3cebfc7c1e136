/*
 * Extension methods that read and update a PbufCharacter message held on the client, and derive
 * its combat numbers from it. Progress methods walk the nested map_clear_stages structure (chapter
 * number, then difficulty level, then stage list) to answer questions about cleared stages, open
 * stages and stars, and to pick the chapter the player stays on. Skill methods work on the active
 * and passive skill lists and on presets made of numbered slots that hold skill tids. Stat methods
 * combine the character table row, rebirth bonuses, equipped items from the inventory passed in,
 * set bonuses and optional stage item abilities, then cap the result with a table limit;
 * GetCombatPower weights and sums these stats. The remaining methods keep training time,
 * content-open bit flags, equip slots and soulstones on the same object and change it in place.
 */
using UnityEngine;
using the_nine_messages_game;
using System.Collections.Generic;
using the_nine_messages_game_skill;
using System.Linq;
using the_nine_messages_game_item;
using System;
using the_nine_messages_game_account;

/// <summary>
/// All methods are static and keep no state of their own. Every change lands in the PbufCharacter
/// passed in, and many methods also read the global GameDataManager tables or MainGameManager's own
/// user info.
/// </summary>
public static class PbufCharacterExtensions
{
    /// <summary>
    /// Returns the first stat entry whose key matches, or null when the character has no entry for
    /// that stat type. List.Find scans in order, so when keys repeat only the earliest entry is
    /// seen.
    /// </summary>
    public static MapCharacterAbilityEntry GetAbility(this PbufCharacter character, the_nine_define.E_CHAR_STAT_TYPE statType)
    {
        return character.map_character_stat.Find((MapCharacterAbilityEntry ability) => ability.key == statType);
    }

    /// <summary>
    /// Copies only the value into the existing entry that has the same key. A key that is not
    /// already present is ignored rather than added, so the list keeps its size and order and the
    /// passed object itself is never stored.
    /// </summary>
    public static void UpdateAbility(this PbufCharacter character, MapCharacterAbilityEntry updateValue)
    {
        MapCharacterAbilityEntry ability = character.map_character_stat.Find((MapCharacterAbilityEntry s) => s.key == updateValue.key);

        if (ability != null)
        {
            ability.value = updateValue.value;
        }
    }

    /// <summary>
    /// This setter and the three after it write the field as given. Nothing compares the value with
    /// max_level, the tables or the current value, so callers pass numbers they have already
    /// checked.
    /// </summary>
    public static void UpdateLevel(this PbufCharacter character, int level)
    {
        character.level = level;
    }

    public static void UpdateExp(this PbufCharacter character, long exp)
    {
        character.exp = exp;
    }

    public static void UpdateTotalLevel(this PbufCharacter character, int totalLevel)
    {
        character.total_level = totalLevel;
    }

    public static void UpdateMaxLevel(this PbufCharacter character, int maxLevel)
    {
        character.max_level = maxLevel;
    }

    /// <summary>
    /// Returns true when the stage is already cleared. Otherwise it returns true when the stage's
    /// table row has no limit, or when the limit type is eUNCANCLE and the stage named by
    /// limitStageTid is cleared. A stage without a table row is closed, and so is a stage whose
    /// limit is any other type or is not met yet. Example: stage 105 with eUNCANCLE and
    /// limitStageTid 104 opens as soon as 104 appears in map_clear_stages.
    /// </summary>
    public static bool CheckStageOpen(this PbufCharacter character, int stageTid)
    {
        // A cleared stage returns before the table lookup, so it stays open even when its table
        // row is missing.
        if (character.IsClearStage(stageTid))
        {
            return true;
        }

        DTStageInfo stageInfo = GameDataManager.GetClass().GetDTStageInfo(stageTid);
        if (stageInfo != null)
        {
            if (stageInfo.m_limitType ==the_nine_define.E_STAGE_LIMIT_TYPE.eNONE)
            {
                return true;
            }
            else if (stageInfo.m_limitType == the_nine_define.E_STAGE_LIMIT_TYPE.eUNCANCLE &&
                     character.IsClearStage(stageInfo.limitStageTid))
            {
                return true;
            }
        }

        return false;
    }

    /// <summary>
    /// Follows the same rule as CheckStageOpen, except that a stage already cleared returns false.
    /// The result is true only for a stage that is open and still uncleared, such as the next stage
    /// to play.
    /// </summary>
    public static bool IsActiveStage(this PbufCharacter character, int stageTid)
    {
        if (character.IsClearStage(stageTid))
        {
            return false;
        }

        DTStageInfo stageInfo = GameDataManager.GetClass().GetDTStageInfo(stageTid);
        if (stageInfo != null)
        {
            if (stageInfo.m_limitType ==the_nine_define.E_STAGE_LIMIT_TYPE.eNONE)
            {
                return true;
            }
            else if (stageInfo.m_limitType ==the_nine_define.E_STAGE_LIMIT_TYPE.eUNCANCLE &&
                   character.IsClearStage(stageInfo.limitStageTid))
            {
                return true;
            }
        }

        return false;
    }

    /// <summary>
    /// Linear search over every chapter, every difficulty and every stage. Any stage entry with
    /// this id counts as cleared, whatever its star_count, zero included. The cost grows with the
    /// total number of stored clears.
    /// </summary>
    public static bool IsClearStage(this PbufCharacter character, int stageTid)
    {
        for (int i = 0; i < character.map_clear_stages.Count; i++)
        {
            MapChapterEntry item = character.map_clear_stages[i];

            for (int j = 0; j < item.chapter.Count; j++)
            {
                MapStageEntry stageItem = item.chapter[j];

                for (int k = 0; k < stageItem.stages.Count; k++)
                {
                    PbufStage stage = stageItem.stages[k];
                    if (stage.stage_id == stageTid)
                    {
                        return true;
                    }
                }
            }
        }

        return false;
    }

    /// <summary>
    /// Records a clear result, creating the chapter entry and the difficulty entry when either is
    /// missing. A stage that is already present keeps its object and only takes the new star_count.
    /// A new stage stores the passed object itself, so later changes to updateStage show up in the
    /// list. Both table lookups are used without a null check, so the stage id needs rows in the
    /// stage table and the chapter table.
    /// </summary>
    public static void UpdateClearStage(this PbufCharacter character, PbufStage updateStage)
    {
        DTStageInfo stageInfo = GameDataManager.GetClass().GetDTStageInfo(updateStage.stage_id);
        DTChapterInfo chapterInfo =
            GameDataManager.GetClass().GetDTChapterInfoForStageTid(stageInfo.m_chapterLevel, stageInfo.nTid);

        // The outer key is the table chapter number, not the difficulty: one MapChapterEntry holds
        // every difficulty level that shares that chapter number.
        MapChapterEntry chapter = character.map_clear_stages.Find((MapChapterEntry e) => e.key == chapterInfo.nChapterNum);

        if (chapter == null)
        {
            chapter = new MapChapterEntry();
            chapter.key = chapterInfo.nChapterNum;
            // New chapter entries are appended, so the order of map_clear_stages follows the order
            // of first clears. GetStayChapterInfo depends on that order when it takes the last
            // entry of each difficulty.
            character.map_clear_stages.Add(chapter);
        }

        // The inner key is the difficulty taken from the chapter row, so Normal, Hero and Hard
        // clears of the same chapter number sit side by side in one chapter entry.
        MapStageEntry mapStageEntry = chapter.chapter.Find((MapStageEntry e) => { return e.key == chapterInfo.m_chapterLevel; });

        if (mapStageEntry == null)
        {
            mapStageEntry = new MapStageEntry();
            mapStageEntry.key = chapterInfo.m_chapterLevel;
            // New difficulty entries are also appended, so the inner order follows the order of
            // first clears.
            chapter.chapter.Add(mapStageEntry);
        }

        PbufStage stage = mapStageEntry.stages.Find((PbufStage s) => s.stage_id == updateStage.stage_id);

        // The star count is overwritten with the incoming value even when that value is lower than
        // the stored one.
        if (stage == null)
        {
            mapStageEntry.stages.Add(updateStage);
        }
        else
        {
            stage.star_count = updateStage.star_count;
        }
    }

    /// <summary>
    /// Works out the chapter and difficulty the player is at. The highest difficulty with any
    /// cleared stage wins, and its number of non-empty entries minus one is used as the chapter
    /// index. The method always returns true; the out values carry the result. Example: no Hard
    /// entries, three non-empty Hero entries, table last chapter 9, so className is 2. If the last
    /// stored stage equals the last stage of Hero chapter 2, the result is Hero chapter 3;
    /// otherwise it is Hero chapter 2.
    /// </summary>
    public static bool GetStayChapterInfo(this PbufCharacter character, out int chapterNum, out the_nine_define.E_CHAPTER_LEVEL chapterLevel)
    {
        chapterNum = 0;
        chapterLevel = the_nine_define.E_CHAPTER_LEVEL.Normal;

        // No cleared stage at all leaves the starting values set above: chapter 0 at Normal.
        if (character.map_clear_stages.Count == 0)
        {
            return true;
        }

        // Entries are grouped by difficulty. An entry with an empty stage list is skipped, so it
        // neither counts as a chapter nor becomes the last entry. Order inside each list follows
        // map_clear_stages and then each chapter's inner list.
        List<MapStageEntry> normalEntries = new List<MapStageEntry>();
        List<MapStageEntry> heroEntries = new List<MapStageEntry>();
        List<MapStageEntry> hardEntries = new List<MapStageEntry>();

        for (int i = 0, iLen = character.map_clear_stages.Count; i < iLen; ++i)
        {
            MapChapterEntry entry = character.map_clear_stages[i];

            for (int j = 0, jLen = entry.chapter.Count; j < jLen; ++j)
            {
                MapStageEntry stageEntry = entry.chapter[j];

                if (stageEntry.key ==the_nine_define.E_CHAPTER_LEVEL.Normal)
                {
                    if (stageEntry.stages.Count > 0)
                    {
                        normalEntries.Add(stageEntry);
                    }
                }
                else if(stageEntry.key==the_nine_define.E_CHAPTER_LEVEL.Hero)
                {
                    if (stageEntry.stages.Count > 0)
                    {
                        heroEntries.Add(stageEntry);
                    }
                }
                else if (stageEntry.key ==the_nine_define.E_CHAPTER_LEVEL.Hard)
                {
                    if (stageEntry.stages.Count > 0)
                    {
                        hardEntries.Add(stageEntry);
                    }
                }
            }
        }

        MapStageEntry lastStageEntry = null;
        // className holds a zero-based chapter index. With n non-empty entries at the chosen
        // difficulty it becomes n - 1, which counts chapters as cleared from 0 upward without
        // gaps.
        int className = 0;

        // Priority is Hard, then Hero, then Normal. Entries of a lower difficulty are not looked
        // at once a higher difficulty has any cleared stage.
        if (hardEntries.Count > 0)
        {
            lastStageEntry = hardEntries.Last<MapStageEntry>();
            className = hardEntries.Count - 1;
        }
        else if (heroEntries.Count > 0)
        {
            lastStageEntry = heroEntries.Last<MapStageEntry>();
            className = heroEntries.Count - 1;
        }
        else if (normalEntries.Count > 0)
        {
            lastStageEntry = normalEntries.Last<MapStageEntry>();
            className = normalEntries.Count - 1;
        }

        // The table's last chapter number is compared with className, so the branch below is taken
        // when the player's chapter index equals that value.
        int lastChapterNum = GameDataManager.GetClass().GetLastChapterNum();
        if (lastChapterNum == className)
        {
            // Once the last chapter of the Hard difficulty is reached, the player stays there. Any
            // lower difficulty stays there too until its final stage is cleared, then advances to
            // chapter 0 of the next level, which relies on the E_CHAPTER_LEVEL values being
            // consecutive.
            DTChapterInfo lastChapterInfo = null;
            GameDataManager.GetClass().GetDTChapterInfoByChapterNum(lastStageEntry.key, className, out lastChapterInfo);
            if (lastStageEntry.key == the_nine_define.E_CHAPTER_LEVEL.Hard
                || lastChapterInfo.GetStageTID(lastChapterInfo.GetStageCount() - 1) != lastStageEntry.stages.Last<PbufStage>().stage_id)
            {
                chapterNum = className;
                chapterLevel = lastStageEntry.key;
            }
            else
            {
                chapterNum = 0;
                chapterLevel = (the_nine_define.E_CHAPTER_LEVEL)((int)lastStageEntry.key + 1);
            }
        }
        else
        {
            DTChapterInfo chapterInfo = null;
            // The lookup uses className, and lastStageEntry is assumed non-null here.
            GameDataManager.GetClass().GetDTChapterInfoByChapterNum(lastStageEntry.key, className, out chapterInfo);
            // Last<PbufStage>() takes the stage appended most recently to that entry, which
            // UpdateClearStage adds in clear order. It is compared with the chapter's final stage
            // tid, read at index stageCount - 1.
            PbufStage jStage = lastStageEntry.stages.Last<PbufStage>();
            int stageCount = chapterInfo.GetStageCount();

            // Clearing the final stage moves the player one chapter forward at the same
            // difficulty, for example from index 2 to 3. Any other last stage keeps them on index
            // 2.
            if (chapterInfo.GetStageTID(stageCount - 1) == jStage.stage_id)
            {
                chapterLevel = lastStageEntry.key;
                chapterNum = className + 1;
            }
            else
            {
                chapterLevel = lastStageEntry.key;
                chapterNum = className;
            }
        }

        return true;
    }
    
    /// <summary>
    /// Three nested Find calls: chapter by number, difficulty by level, stage by tid. A missing
    /// layer or a null stage list gives 0, so an uncleared stage and a cleared stage with zero
    /// stars return the same value.
    /// </summary>
    public static int GetStageStarCount(this PbufCharacter character, int chapterId, the_nine_define.E_CHAPTER_LEVEL level, int stageTid)
    {
        MapChapterEntry chapterEntry = character.map_clear_stages.Find((MapChapterEntry entry) => entry.key == chapterId);
        if (chapterEntry != null)
        {
            MapStageEntry stageEntry = chapterEntry.chapter.Find((MapStageEntry entry) => entry.key == level);
            if (stageEntry != null && stageEntry.stages != null)
            {
                PbufStage stageInfo = stageEntry.stages.Find((PbufStage s) => s.stage_id == stageTid);

                if (stageInfo != null)
                {
                    return stageInfo.star_count;
                }
            }
        }

        return 0;
    }

    /// <summary>
    /// Adds up star_count across every chapter, difficulty and stage, so stars from Normal, Hero
    /// and Hard all count together. An empty map gives 0. The sum is a plain int.
    /// </summary>
    public static int GetAcquireStageStarCount(this PbufCharacter character)
    {
        int starCount = 0;
        for (int i = 0; i < character.map_clear_stages.Count; i++)
        {
            MapChapterEntry entry = character.map_clear_stages[i];

            for (int j = 0; j < entry.chapter.Count; j++)
            {
                MapStageEntry stageEntry = entry.chapter[j];

                for (int k = 0; k < stageEntry.stages.Count; k++)
                {
                    starCount += stageEntry.stages[k].star_count;
                }
            }
        }

        return starCount;
    }

    /// <summary>
    /// Returns the preset's value object, or null when no entry has that type. Unlike
    /// GetMapSkillSlotEntry, it never adds a preset.
    /// </summary>
    public static PbufSkillPreset GetSkillPreset(this PbufCharacter character, the_nine_define.E_SKILL_PRESET_TYPE presetType)
    {
        MapSkillPresetEntry preset = character.map_skill_preset.Find((MapSkillPresetEntry entry) => entry.key == presetType);
        if(preset != null)
        {
            return preset.value;
        }

        return null;
    }

    /// <summary>
    /// Returns the wrapper entry, key and value together, so callers can inspect or replace the
    /// whole preset. Returns null when the preset is absent.
    /// </summary>
    public static MapSkillPresetEntry GetMapSkillPresetEntry (this PbufCharacter character, the_nine_define.E_SKILL_PRESET_TYPE presetType)
    {
        return character.map_skill_preset.Find((MapSkillPresetEntry preset) => preset.key == presetType);
    }

    /// <summary>
    /// Side effect: when the preset type is missing, an entry holding a new empty PbufSkillPreset
    /// is added to the character before the slot lookup. The slot itself is never created, so the
    /// result is null whenever no slot with that index exists.
    /// </summary>
    public static MapSkillSlotEntry GetMapSkillSlotEntry(this PbufCharacter character, the_nine_define.E_SKILL_PRESET_TYPE presetType, int slotIndex)
    {
        MapSkillPresetEntry presetEntry = character.map_skill_preset.Find((MapSkillPresetEntry preset) => preset.key == presetType);

        if (presetEntry == null)
        {
            presetEntry = new MapSkillPresetEntry();
            presetEntry.key = presetType;
            presetEntry.value = new PbufSkillPreset();
            character.map_skill_preset.Add(presetEntry);
        }

        MapSkillSlotEntry slotEntry = presetEntry.value.map_skill_preset.Find((MapSkillSlotEntry entry) => entry.key == slotIndex);

        return slotEntry;
    }

    /// <summary>
    /// Read-only counterpart of GetMapSkillSlotEntry. A missing preset, a null preset value or a
    /// missing slot all give null, and nothing is added.
    /// </summary>
    public static PbufSkillSlot GetSkillSlot(this PbufCharacter character, the_nine_define.E_SKILL_PRESET_TYPE presetType, int slotIndex)
    {
        MapSkillPresetEntry presetEntry = character.map_skill_preset.Find((MapSkillPresetEntry preset) => preset.key == presetType);
        if(presetEntry != null && presetEntry.value != null)
        {
            MapSkillSlotEntry slotEntry = presetEntry.value.map_skill_preset.Find((MapSkillSlotEntry entry) => entry.key == slotIndex);
            if(slotEntry != null)
            {
                return slotEntry.value;
            }
        }

        return null;
    }

    /// <summary>
    /// Empties the slot's list of skill tids but keeps the slot entry itself. A missing preset or
    /// slot makes the call a no-op. The slot's value must be non-null, because it is used directly.
    /// </summary>
    public static void ClearSkillSlot(this PbufCharacter character, the_nine_define.E_SKILL_PRESET_TYPE presetType, int slotIndex)
    {
        MapSkillPresetEntry presetEntry = character.map_skill_preset.Find((MapSkillPresetEntry preset) => preset.key == presetType);
        if (presetEntry != null && presetEntry.value != null)
        {
            MapSkillSlotEntry slotEntry = presetEntry.value.map_skill_preset.Find((MapSkillSlotEntry entry) => entry.key == slotIndex);
            if (slotEntry != null)
            {
                slotEntry.value.skills.Clear();
            }
        }
    }

    /// <summary>
    /// Counts the tids in the slot that are also among the character's learned active skills. Tids
    /// that are not learned, or are only passive, are not counted, and a missing preset or slot
    /// gives 0. A tid listed twice counts twice.
    /// </summary>
    public static int GetRegisteredSkillCount(this PbufCharacter character, the_nine_define.E_SKILL_PRESET_TYPE presetType, int slotIndex)
    {
        int count = 0;
        MapSkillPresetEntry presetEntry = character.map_skill_preset.Find((MapSkillPresetEntry preset) => preset.key == presetType);
        if (presetEntry != null && presetEntry.value != null)
        {
            MapSkillSlotEntry slotEntry = presetEntry.value.map_skill_preset.Find((MapSkillSlotEntry entry) => entry.key == slotIndex);
            if (slotEntry != null)
            {
                for (int i = 0; i < slotEntry.value.skills.Count; i++)
                {
                    if (character.IsLearnSkill(the_nine_define.E_SKILL_TYPE.Active, slotEntry.value.skills[i]))
                    {
                        count++;
                    }
                }
            }
        }

        return count;
    }

    /// <summary>
    /// Returns true when the preset has spare cost and some learned active skill is not equipped in
    /// that preset and fits into the spare cost. Example: skill_cost 10 with 7 used leaves 3, so an
    /// unequipped skill of cost 2 gives true and one of cost 4 does not. With no spare cost, zero
    /// or negative, it returns false without scanning.
    /// </summary>
    public static bool ExistUnusedSkill(this PbufCharacter character, the_nine_define.E_SKILL_PRESET_TYPE presetType)
    {
        int useSkillTotalCost = character.GetUseSkillTotalCost(presetType);
        int freeSkillCost = character.skill_cost - useSkillTotalCost;

        if (freeSkillCost > 0)
        {
            for (int i = 0; i < character.skills.Count; i++)
            {
                PbufSkill equipSkill = character.skills[i];

                // A skill counts as equipped in this preset when its own map_equip_slot has an
                // entry keyed by the preset type. The slot lists in map_skill_preset are not
                // consulted here.
                MapEquipSlotEntry mapEquipSlotEntry =
                    equipSkill.map_equip_slot.Find((MapEquipSlotEntry slot) => slot.key == presetType);

                if (mapEquipSlotEntry == null && equipSkill.cost <= freeSkillCost)
                {
                    return true;
                }
            }
        }

        return false;
    }

    /// <summary>
    /// Picks up to skillCount distinct tids at random from the learned active skills. A skill
    /// qualifies only when its table row exists and its CheckHoldSkill() is false; skills without a
    /// row are left out. Example: with 5 eligible skills and skillCount 3 it returns 3 random tids;
    /// with 2 eligible skills it returns both in random order.
    /// </summary>
    public static List<int> GetRandomSkills(this PbufCharacter character, int skillCount)
    {
        List<int> skills = character.skills.Select(skill => skill.tid).ToList<int>();

        List<int> removeRecoveryTypeSkilLList = new List<int>();
        for (int i = 0; i < skills.Count; ++i)
        {
            DTSkillInfo dtSkillInfo = GameDataManager.GetClass().GetDTSkillInfo(skills[i]);

            if (dtSkillInfo != null && !dtSkillInfo.CheckHoldSkill())
            {
                removeRecoveryTypeSkilLList.Add(skills[i]);
            }
        }

        // The count is clamped to the number of eligible skills so GetRange never reads past the
        // end. skillCount must not be negative, since GetRange throws on a negative count.
        int resultSkillCount = removeRecoveryTypeSkilLList.Count < skillCount ? removeRecoveryTypeSkilLList.Count : skillCount;
        // OrderBy computes the key once per element, so each tid gets one fresh Guid, and sorting
        // by those keys gives a random order before the first resultSkillCount are taken.
        removeRecoveryTypeSkilLList = removeRecoveryTypeSkilLList.OrderBy<int, Guid>(tid => Guid.NewGuid()).ToList<int>().GetRange(0, resultSkillCount);

        return removeRecoveryTypeSkilLList;
    }

    /// <summary>
    /// Returns the tids of one preset slot in shuffled order, with duplicates kept. The preset and
    /// the slot must both exist, because neither lookup result is checked. ToList builds a new
    /// list, so the shuffle leaves the slot's own list untouched.
    /// </summary>
    public static List<int> GetTestSkills(this PbufCharacter character, the_nine_define.E_SKILL_PRESET_TYPE presetType, int slotIndex)
    {
        PbufSkillPreset presentSkillPreset = character.GetSkillPreset(presetType);
        MapSkillSlotEntry slotEntry = presentSkillPreset.map_skill_preset.Find((MapSkillSlotEntry slot) => slot.key == slotIndex);
        List<int> skills = slotEntry.value.skills.OrderBy<int, Guid>(tid => Guid.NewGuid()).ToList<int>();
        return skills;
    }

    /// <summary>
    /// Returns true when the current user's inventory holds a skill book for at least one active
    /// skill of this character's table row that the character has not learned yet. The inventory
    /// always comes from MainGameManager's own user info, not from a parameter.
    /// </summary>
    public static bool CheckPossibleLearnSkill(this PbufCharacter character)
    {
        //버프책 
        DTCharacterInfo dtCharacterInfo = GameDataManager.GetClass().GetDTCharacterInfo(character.char_id);
        int activeSkillCount = dtCharacterInfo.GetActiveSkillCount();


        PbufAccountInven inven = MainGameManager.GetClass().NetUserInfoMine.Inven;
        // Stops at the first owned book for an unlearned skill. Books for skills already learned
        // are passed over.
        for (int i=0;i<activeSkillCount; i++)
        {
            if(inven.HaveSkillBookItem(dtCharacterInfo.GetActiveSkillTid(i)))
            {
                bool bLearn = character.IsLearnSkill(the_nine_define.E_SKILL_TYPE.Active, dtCharacterInfo.GetActiveSkillTid(i));

                if (bLearn == false)
                    return true;
            }
        }

        return false;
    }

    /// <summary>
    /// Any type other than Active selects the passive list; this helper and the next three share
    /// that choice.
    /// </summary>
    public static int GetLearnSkillCount(this PbufCharacter character, the_nine_define.E_SKILL_TYPE skillType)
    {
        List<PbufSkill> listSkill = (skillType == the_nine_define.E_SKILL_TYPE.Active) ? character.skills : character.passive_skills;

        return listSkill.Count;
    }

    /// <summary>
    /// Returns the learned PbufSkill with that tid from the list chosen by type, or null.
    /// GetUseSkillTotalCost uses it to reach the cost of a tid stored in a slot.
    /// </summary>
    public static PbufSkill GetLearnSkillInfo(this PbufCharacter character, the_nine_define.E_SKILL_TYPE skillType, int tid)
    {
        List<PbufSkill> listSkill = (skillType == the_nine_define.E_SKILL_TYPE.Active) ? character.skills : character.passive_skills;

        return listSkill.Find((PbufSkill skill) => skill.tid == tid);
    }

    /// <summary>
    /// Adds a newly learned skill to the list picked by the skill's own type. A null skill is
    /// ignored, and a tid already present keeps the existing object, so repeated calls never add a
    /// duplicate.
    /// </summary>
    public static void LearnSkill(this PbufCharacter character, PbufSkill skill)
    {
        if (skill == null)
        {
            return;
        }

        List<PbufSkill> skillList = skill.type ==the_nine_define.E_SKILL_TYPE.Active ? character.skills : character.passive_skills;

        PbufSkill selectSkill = skillList.Find((s) => s.tid == skill.tid);
        if (selectSkill == null)
        {
            skillList.Add(skill);
        }
    }

    /// <summary>
    /// Removes any skill with the same tid and appends the passed object, so the upgraded skill
    /// moves to the end of its list. With no earlier entry it simply adds. The skill must not be
    /// null.
    /// </summary>
    public static void UpgradeSkill(this PbufCharacter character, PbufSkill skill)
    {
        List<PbufSkill> skillList = skill.type ==the_nine_define.E_SKILL_TYPE.Active ? character.skills : character.passive_skills;
        PbufSkill oldSkill = skillList.Find((s) => s.tid == skill.tid);  
        if(oldSkill != null)
        {
            skillList.Remove(oldSkill);
        }

        skillList.Add(skill);
    }

    /// <summary>
    /// Same remove-and-append as UpgradeSkill, but always on the active list, whatever skill.type
    /// says.
    /// </summary>
    public static void UpdateSkill(this PbufCharacter character, PbufSkill skill)
    {
        
        List<PbufSkill> skillList = character.skills;
            
        PbufSkill oldSkill = skillList.Find((s) => s.tid == skill.tid);

        if (oldSkill != null)
        {
            skillList.Remove(oldSkill);
        }

        skillList.Add(skill);
    }

    /// <summary>
    /// Membership test by tid in the active or passive list; level and cost are not considered.
    /// </summary>
    public static bool IsLearnSkill(this PbufCharacter character, the_nine_define.E_SKILL_TYPE skillType, int tid)
    {
        List<PbufSkill> listSkill = (skillType == the_nine_define.E_SKILL_TYPE.Active) ? character.skills : character.passive_skills;

        PbufSkill learnSkill = listSkill.Find((PbufSkill skill) => skill.tid == tid);

        return learnSkill == null ? false : true;
    }

    /// <summary>
    /// Removes the slot with the same key from an existing preset and appends updateSlot, or simply
    /// appends it when no such slot exists. The preset must already exist with a non-null value,
    /// because presetEntry is used unchecked.
    /// </summary>
    public static void UpdateSkillSlot(this PbufCharacter character, the_nine_define.E_SKILL_PRESET_TYPE preset, MapSkillSlotEntry updateSlot)
    {
        MapSkillPresetEntry presetEntry = character.map_skill_preset.Find((MapSkillPresetEntry entry) => entry.key == preset);
        List<MapSkillSlotEntry> slot = presetEntry.value.map_skill_preset;
        MapSkillSlotEntry oldSlotEntry = slot.Find((MapSkillSlotEntry entry) => entry.key == updateSlot.key);

        if (oldSlotEntry != null)
        {
            slot.Remove(oldSlotEntry);
        }

        slot.Add(updateSlot);
    }

    /// <summary>
    /// Removes the preset entry with the same key and appends the passed one, so it moves to the
    /// end of the list; the old entry object is dropped rather than updated. With no match the
    /// entry is simply added.
    /// </summary>
    public static void UpdateSkillPreset(this PbufCharacter character, MapSkillPresetEntry updatePreset)
    {
        List<MapSkillPresetEntry> presetList = character.map_skill_preset;
        MapSkillPresetEntry oldSlotEntry = presetList.Find((MapSkillPresetEntry entry) => entry.key == updatePreset.key);

        if(oldSlotEntry != null)
        {
            presetList.Remove(oldSlotEntry);
        }

        presetList.Add(updatePreset);
    }

    /// <summary>
    /// Sums the cost of every tid in every slot of the preset, looking each one up among the
    /// learned active skills. Tids that are not learned add 0, and a tid placed in two slots is
    /// counted twice. A missing preset gives 0.
    /// </summary>
    public static int GetUseSkillTotalCost(this PbufCharacter character, the_nine_define.E_SKILL_PRESET_TYPE presetType)
    {
        int totalCost = 0;

        PbufSkillPreset presetEntry = character.GetSkillPreset(presetType);
        if (presetEntry != null && presetEntry.map_skill_preset != null)
        {
            for (int i = 0; i < presetEntry.map_skill_preset.Count; i++)
            {
                MapSkillSlotEntry slotEntry = presetEntry.map_skill_preset[i];

                if (slotEntry.value != null)
                {
                    for (int j = 0; j < slotEntry.value.skills.Count; j++)
                    {
                        PbufSkill skill = character.GetLearnSkillInfo(the_nine_define.E_SKILL_TYPE.Active, slotEntry.value.skills[j]);

                        if (skill != null)
                        {
                            totalCost += skill.cost;
                        }
                    }
                }
            }
        }
        return totalCost;
    }

    /// <summary>
    /// Max HP is built in this order: the table base for char_id plus the total rebirth bonus, then
    /// each equipped item's flat value and percent rate, then set bonuses, then growth per level
    /// from the class_type row, and last the summed percent applied once to the whole total.
    /// Example: base 1000 + rebirth 200 + items 300 = 1500. Level 11 with nLvAddMaxHp 50 adds 500,
    /// giving 2000. A total rate of 10 becomes 0.1 and adds 200, giving 2200.
    /// </summary>
    public static long GetMaxHp(this PbufCharacter character, NetUserInfo netUserInfo)
    {
        long hp = 0;

        DTCharacterInfo charInfo = GameDataManager.GetClass().GetDTCharacterInfo(character.char_id);

        DTRebirthInfo.RebirthAddAbilityValue rebirthAbility = GameDataManager.GetClass().GetTotalRebirthAbility(character.class_type, character.rebirth_count);

        float fHpRate = 0f;
        hp = charInfo.nMaxHp + rebirthAbility.nHP;

        PbufAccountInven inven = netUserInfo.Inven;
        // Items come from the inventory of the netUserInfo passed in, not from MainGameManager;
        // GetAllEquipItemList decides which of them belong to this character.
        List<PbufEquipItem> equipList = inven.GetAllEquipItemList(character);

        for (int i = 0; i < equipList.Count; ++i)
        {
            PbufEquipItem item = equipList[i];

            hp += item.GetMaxHpForAddValue(inven);
            fHpRate += item.GetMaxHpForAddRate(inven);

            // GetSetItemEntry lists every equipped inventory item of the same set, this item
            // included, so a count above 1 means at least one other piece is equipped. The set
            // bonus is added inside the item loop, so it builds up once for each equipped piece of
            // that set.
            List<PbufEquipItem> setItemList = character.GetSetItemEntry(inven, item.tid);
            if (setItemList.Count > 1)
            {
                DTEquipItemInfo dtItem = GameDataManager.GetClass().GetDTEquipItemInfo(item.tid);
                DTSetItemInfo dtSetItemInfo = GameDataManager.GetClass().GetDTSetItemInfo(dtItem.nSetItemTableTid);

                float setMaxBonus = 0f;

                // With five or more matching pieces, the set row's nSetMaxEquipBonus is read as a
                // percent, turned into a fraction and passed to GetSetAbilityValue; with fewer
                // pieces 0 is passed. Example: nSetMaxEquipBonus 20 gives 0.2. The same rule
                // repeats in every stat method below.
                if (dtSetItemInfo != null && setItemList.Count >= 5)
                {
                    setMaxBonus = dtSetItemInfo.nSetMaxEquipBonus * 0.01f;
                }

                hp += (long)dtItem.GetSetAbilityValue(the_nine_define.E_ABILITY_TYPE.MaxHpAdd, 0, setMaxBonus);
                fHpRate += dtItem.GetSetAbilityValue(the_nine_define.E_ABILITY_TYPE.MaxHpAddRate, 0, setMaxBonus);
            }
        }

        // Level growth comes from the row for class_type, while the base came from the row for
        // char_id. At level 1 it adds nothing, and a missing class row skips growth.
        DTCharacterInfo dtCharInfo = GameDataManager.GetClass().GetDTCharacterInfo(character.class_type);
        if (dtCharInfo != null)
        {
            hp += (long)(character.level - 1) * dtCharInfo.nLvAddMaxHp;
        }

        // Rates are summed as percent points and divided by 100 only here, so every flat part
        // above, level growth included, is scaled. The cast drops the fraction.
        fHpRate *= 0.01f;
        hp += (long)(hp * fHpRate);
        
        return hp;
    }

    /// <summary>
    /// Follows the same build order as GetMaxHp but as a uint: base plus rebirth, item flat values
    /// and rates, set bonuses, level growth, then the optional stage item rate, with the percent
    /// applied once at the end. The stage item AtkAddRate is added only when bUseStageItemAbility
    /// is true, and GetCombatPower leaves it false. Example: an attack of 400 with a rate of 25
    /// gives 400 + 100 = 500.
    /// </summary>
    public static uint GetAtk(this PbufCharacter character, NetUserInfo netUserInfo, bool bUseStageItemAbility = false)
    {
        uint atk = 0;

        DTCharacterInfo charInfo = GameDataManager.GetClass().GetDTCharacterInfo(character.char_id);

        DTRebirthInfo.RebirthAddAbilityValue rebirthAbility = GameDataManager.GetClass().GetTotalRebirthAbility(character.class_type, character.rebirth_count);

        float fAtkRate = 0f;
        atk = (uint)(charInfo.nAtk + rebirthAbility.nAtk);

        PbufAccountInven inven = netUserInfo.Inven;
        List<PbufEquipItem> equipList = inven.GetAllEquipItemList(character);

        for (int i = 0; i < equipList.Count; ++i)
        {
            PbufEquipItem item = equipList[i];

            atk += (uint)item.GetAtkForAddValue(inven);
            fAtkRate += item.GetAtkForAddRate(inven);

            List<PbufEquipItem> setItemList = character.GetSetItemEntry(inven, item.tid);
            if (setItemList.Count > 1)
            {
                DTEquipItemInfo dtItem = GameDataManager.GetClass().GetDTEquipItemInfo(item.tid);
                DTSetItemInfo dtSetItemInfo = GameDataManager.GetClass().GetDTSetItemInfo(dtItem.nSetItemTableTid);

                float setMaxBonus = 0f;

                if (dtSetItemInfo != null && setItemList.Count >= 5)
                {
                    setMaxBonus = dtSetItemInfo.nSetMaxEquipBonus * 0.01f;
                }

                atk += (uint)dtItem.GetSetAbilityValue(the_nine_define.E_ABILITY_TYPE.AtkAddValue, 0, setMaxBonus);
                fAtkRate += dtItem.GetSetAbilityValue(the_nine_define.E_ABILITY_TYPE.AtkAddRate, 0, setMaxBonus);
            }
        }

        DTCharacterInfo dtCharInfo = GameDataManager.GetClass().GetDTCharacterInfo(character.class_type);
        if (dtCharInfo != null)
        {
            // The product is computed as an int and then cast; at level 1 it is 0.
            atk += (uint)((character.level - 1) * dtCharInfo.nLvAddAtk);
        }

        if (bUseStageItemAbility)
        {
            // 옵션아이템 어빌 추가
            fAtkRate += MainGameManager.GetClass().GetStageItemAbilityValue(the_nine_define.E_ABILITY_TYPE.AtkAddRate);
        }

        fAtkRate *= 0.01f;
        atk += (uint)(atk * fAtkRate);
        return atk;
    }

    /// <summary>
    /// Same structure as GetAtk, computed as an int, using DefAddValue and DefAddRate for items,
    /// sets and the stage item. The final cast truncates toward zero. Example: a defense of 300
    /// with a rate of 10 gives 330.
    /// </summary>
    public static int GetDef(this PbufCharacter character, NetUserInfo netUserInfo, bool bUseStageItemAbility = false)
    {
        int def = 0;

        DTCharacterInfo charInfo = GameDataManager.GetClass().GetDTCharacterInfo(character.char_id);
        DTRebirthInfo.RebirthAddAbilityValue rebirthAbility = GameDataManager.GetClass().GetTotalRebirthAbility(character.class_type, character.rebirth_count);

        float fDefRate = 0f;
        def = charInfo.nDef + rebirthAbility.nDef;

        PbufAccountInven inven = netUserInfo.Inven;
        List<PbufEquipItem> equipList = inven.GetAllEquipItemList(character);

        for (int i = 0; i < equipList.Count; ++i)
        {
            PbufEquipItem item = equipList[i];

            def += item.GetDefForAddValue(inven);
            fDefRate += item.GetDefForAddRate(inven);

            List<PbufEquipItem> setItemList = character.GetSetItemEntry(inven, item.tid);
            if (setItemList.Count > 1)
            {
                DTEquipItemInfo dtItem = GameDataManager.GetClass().GetDTEquipItemInfo(item.tid);
                DTSetItemInfo dtSetItemInfo = GameDataManager.GetClass().GetDTSetItemInfo(dtItem.nSetItemTableTid);

                float setMaxBonus = 0f;

                if (dtSetItemInfo != null && setItemList.Count >= 5)
                {
                    setMaxBonus = dtSetItemInfo.nSetMaxEquipBonus * 0.01f;
                }

                def += (int)dtItem.GetSetAbilityValue(the_nine_define.E_ABILITY_TYPE.DefAddValue, 0, setMaxBonus);
                fDefRate += dtItem.GetSetAbilityValue(the_nine_define.E_ABILITY_TYPE.DefAddRate, 0, setMaxBonus);
            }
        }

        DTCharacterInfo dtCharInfo = GameDataManager.GetClass().GetDTCharacterInfo(character.class_type);
        if (dtCharInfo != null)
        {
            def += (character.level - 1) * dtCharInfo.nLvAddDef;
        }

        if (bUseStageItemAbility)
        {
            // 옵션아이템 어빌 추가
            fDefRate += MainGameManager.GetClass().GetStageItemAbilityValue(the_nine_define.E_ABILITY_TYPE.DefAddRate);
        }

        fDefRate *= 0.01f;
        def += (int)(def * fDefRate);

        return def;
    }

    /// <summary>
    /// Adds flat values only: the table speed, each item's move speed and each set's MoveAddRate
    /// value. There is no percent step, no rebirth part, no level part and no stage item option.
    /// Example: 5.0 + 0.5 + 0.3 gives 5.8, which becomes 5.5 if the limit is 5.5.
    /// </summary>
    public static float GetMoveSpeed(this PbufCharacter character, NetUserInfo netUserInfo)
    {
        float moveSpeed = 0;

        DTCharacterInfo charInfo = GameDataManager.GetClass().GetDTCharacterInfo(character.char_id);
        moveSpeed = charInfo.fMoveSpeed;

        PbufAccountInven inven = netUserInfo.Inven;
        List<PbufEquipItem> equipList = inven.GetAllEquipItemList(character);

        for (int i = 0; i < equipList.Count; ++i)
        {
            PbufEquipItem item = equipList[i];

            moveSpeed += item.GetMoveSpeed(inven);

            List<PbufEquipItem> setItemList = character.GetSetItemEntry(inven, item.tid);
            if (setItemList.Count > 1)
            {
                DTEquipItemInfo dtItem = GameDataManager.GetClass().GetDTEquipItemInfo(item.tid);
                DTSetItemInfo dtSetItemInfo = GameDataManager.GetClass().GetDTSetItemInfo(dtItem.nSetItemTableTid);

                float setMaxBonus = 0f;

                if (dtSetItemInfo != null && setItemList.Count >= 5)
                {
                    setMaxBonus = dtSetItemInfo.nSetMaxEquipBonus * 0.01f;
                }

                moveSpeed += dtItem.GetSetAbilityValue(the_nine_define.E_ABILITY_TYPE.MoveAddRate, 0, setMaxBonus);
            }
        }

        float fLimitValue = GameDataManager.GetClass().GetLimitValue(the_nine_define.E_ABILITY_TYPE.MoveAddRate);
        // Any value at or above the table limit becomes exactly the limit. There is no lower
        // bound, and every capped method below clamps the same way.
        if (moveSpeed >= fLimitValue)
        {
            moveSpeed = fLimitValue;
        }

        return moveSpeed;
    }

    /// <summary>
    /// Additive like GetMoveSpeed, but an optional stage item AtkSpeed bonus is added before the
    /// cap, so the cap bounds that bonus too.
    /// </summary>
    public static float GetAtkSpeed(this PbufCharacter character, NetUserInfo netUserInfo, bool bUseStageItemAbility = false)
    {
        float atkSpeed = 0;

        DTCharacterInfo charInfo = GameDataManager.GetClass().GetDTCharacterInfo(character.char_id);
        atkSpeed = charInfo.fAtkSpeed;

        PbufAccountInven inven = netUserInfo.Inven;
        List<PbufEquipItem> equipList = inven.GetAllEquipItemList(character);

        for (int i = 0; i < equipList.Count; ++i)
        {
            PbufEquipItem item = equipList[i];

            atkSpeed += item.GetAtkSpeed(inven);

            List<PbufEquipItem> setItemList = character.GetSetItemEntry(inven, item.tid);
            if (setItemList.Count > 1)
            {
                DTEquipItemInfo dtItem = GameDataManager.GetClass().GetDTEquipItemInfo(item.tid);
                DTSetItemInfo dtSetItemInfo = GameDataManager.GetClass().GetDTSetItemInfo(dtItem.nSetItemTableTid);

                float setMaxBonus = 0f;

                if (dtSetItemInfo != null && setItemList.Count >= 5)
                {
                    setMaxBonus = dtSetItemInfo.nSetMaxEquipBonus * 0.01f;
                }

                atkSpeed += dtItem.GetSetAbilityValue(the_nine_define.E_ABILITY_TYPE.AtkSpeed, 0, setMaxBonus);
            }
        }

        if (bUseStageItemAbility)
        {
            // 옵션아이템 어빌 추가
            atkSpeed += MainGameManager.GetClass().GetStageItemAbilityValue(the_nine_define.E_ABILITY_TYPE.AtkSpeed);
        }

        float fLimitValue = GameDataManager.GetClass().GetLimitValue(the_nine_define.E_ABILITY_TYPE.AtkSpeed);
        if (atkSpeed >= fLimitValue)
        {
            atkSpeed = fLimitValue;
        }

        return atkSpeed;
    }

    /// <summary>
    /// Adds the table base, item and set CriticalRate values and the optional stage item value
    /// directly, then applies the cap. No percent conversion happens here, so the unit is whatever
    /// the table and items use.
    /// </summary>
    public static float GetCriticalRate(this PbufCharacter character, NetUserInfo netUserInfo, bool bUseStageItemAbility = false)
    {
        float rate = 0;

        DTCharacterInfo charInfo = GameDataManager.GetClass().GetDTCharacterInfo(character.char_id);
        rate = charInfo.fCriticalRate;

        PbufAccountInven inven = netUserInfo.Inven;
        List<PbufEquipItem> equipList = inven.GetAllEquipItemList(character);

        for (int i = 0; i < equipList.Count; ++i)
        {
            PbufEquipItem item = equipList[i];

            rate += item.GetCriticalRate(inven);

            List<PbufEquipItem> setItemList = character.GetSetItemEntry(inven, item.tid);
            if (setItemList.Count > 1)
            {
                DTEquipItemInfo dtItem = GameDataManager.GetClass().GetDTEquipItemInfo(item.tid);
                DTSetItemInfo dtSetItemInfo = GameDataManager.GetClass().GetDTSetItemInfo(dtItem.nSetItemTableTid);

                float setMaxBonus = 0f;

                if (dtSetItemInfo != null && setItemList.Count >= 5)
                {
                    setMaxBonus = dtSetItemInfo.nSetMaxEquipBonus * 0.01f;
                }

                rate += dtItem.GetSetAbilityValue(the_nine_define.E_ABILITY_TYPE.CriticalRate, 0, setMaxBonus);
            }
        }

        if (bUseStageItemAbility)
        {
            // 옵션아이템 어빌 추가
            rate += MainGameManager.GetClass().GetStageItemAbilityValue(the_nine_define.E_ABILITY_TYPE.CriticalRate);
        }

        float fLimitValue = GameDataManager.GetClass().GetLimitValue(the_nine_define.E_ABILITY_TYPE.CriticalRate);
        if (rate >= fLimitValue)
        {
            rate = fLimitValue;
        }

        return rate;
    }

    /// <summary>
    /// Same add-then-cap pattern for critical damage, starting from the table's
    /// fCriticalAddDamageRate.
    /// </summary>
    public static float GetCriticalDamageRate(this PbufCharacter character, NetUserInfo netUserInfo, bool bUseStageItemAbility = false)
    {
        float rate = 0;

        DTCharacterInfo charInfo = GameDataManager.GetClass().GetDTCharacterInfo(character.char_id);
        rate = charInfo.fCriticalAddDamageRate;

        PbufAccountInven inven = netUserInfo.Inven;
        List<PbufEquipItem> equipList = inven.GetAllEquipItemList(character);

        for (int i = 0; i < equipList.Count; ++i)
        {
            PbufEquipItem item = equipList[i];

            rate += item.GetCriticalDamageRate(inven);

            List<PbufEquipItem> setItemList = character.GetSetItemEntry(inven, item.tid);
            if (setItemList.Count > 1)
            {
                DTEquipItemInfo dtItem = GameDataManager.GetClass().GetDTEquipItemInfo(item.tid);
                DTSetItemInfo dtSetItemInfo = GameDataManager.GetClass().GetDTSetItemInfo(dtItem.nSetItemTableTid);

                float setMaxBonus = 0f;

                if (dtSetItemInfo != null && setItemList.Count >= 5)
                {
                    setMaxBonus = dtSetItemInfo.nSetMaxEquipBonus * 0.01f;
                }

                rate += dtItem.GetSetAbilityValue(the_nine_define.E_ABILITY_TYPE.CriticalDamage, 0, setMaxBonus);
            }
        }

        if (bUseStageItemAbility)
        {
            // 옵션아이템 어빌 추가
            rate += MainGameManager.GetClass().GetStageItemAbilityValue(the_nine_define.E_ABILITY_TYPE.CriticalDamage);
        }

        float fLimitValue = GameDataManager.GetClass().GetLimitValue(the_nine_define.E_ABILITY_TYPE.CriticalDamage);
        if (rate >= fLimitValue)
        {
            rate = fLimitValue;
        }

        return rate;
    }

    /// <summary>
    /// Fire attack bonus: the table base, plus each item's fire-specific bonus and its
    /// all-attribute bonus, plus both set ability types for set pieces, then the optional stage
    /// item value, then the weapon blessing, then the cap.
    /// </summary>
    public static float GetFireAttDamageAddRate(this PbufCharacter character, NetUserInfo netUserInfo, bool bUseStageItemAbility = false)
    {
        float rate = 0;

        DTCharacterInfo charInfo = GameDataManager.GetClass().GetDTCharacterInfo(character.char_id);
        rate = charInfo.fFireAtkAddRate;

        PbufAccountInven inven = netUserInfo.Inven;
        List<PbufEquipItem> equipList = inven.GetAllEquipItemList(character);
        

        for (int i = 0; i < equipList.Count; ++i)
        {
            PbufEquipItem item = equipList[i];

            rate += item.GetAddFireAttDamageRate(inven);
            rate += item.GetAddAllAttDamage(inven);

            List<PbufEquipItem> setItemList = character.GetSetItemEntry(inven, item.tid);
            if (setItemList.Count > 1)
            {
                DTEquipItemInfo dtItem = GameDataManager.GetClass().GetDTEquipItemInfo(item.tid);
                DTSetItemInfo dtSetItemInfo = GameDataManager.GetClass().GetDTSetItemInfo(dtItem.nSetItemTableTid);

                float setMaxBonus = 0f;

                if (dtSetItemInfo != null && setItemList.Count >= 5)
                {
                    setMaxBonus = dtSetItemInfo.nSetMaxEquipBonus * 0.01f;
                }

                rate += dtItem.GetSetAbilityValue(the_nine_define.E_ABILITY_TYPE.FireAtkAddRate, 0, setMaxBonus);
                rate += dtItem.GetSetAbilityValue(the_nine_define.E_ABILITY_TYPE.AllAttDamageAddRate, 0, setMaxBonus);
            }
        }

        if (bUseStageItemAbility)
        {
            // 옵션아이템 어빌 추가
            rate += MainGameManager.GetClass().GetStageItemAbilityValue(the_nine_define.E_ABILITY_TYPE.FireAtkAddRate);
        }

        //무기 속성 추가
        the_nine_define.E_ATTRIBUTE_TYPE eweaponAttribute = inven.GetEquipItemAttributeType(character, the_nine_define.E_EQUIP_TYPE.Weapon);

        // The blessing counts only when the equipped weapon's attribute is Fire. Its value comes
        // from the weapon blessing row for the Attack soulstone type at that soulstone's level,
        // and it is added before the cap, so the cap bounds it too.
        if(eweaponAttribute==the_nine_define.E_ATTRIBUTE_TYPE.Fire)
        {
            PbufSoulStone soulstone = character.GetSoulStone(the_nine_define.E_SOULSTONE_TYPE.Attack);
            if (soulstone != null)
            {
                DTWeaponBlessingInfo dtWeaponBlessing = GameDataManager.GetClass().GetDTWeaponBlessingInfo(the_nine_define.E_SOULSTONE_TYPE.Attack, soulstone.level);
                if (dtWeaponBlessing != null)
                {
                    rate += (float)dtWeaponBlessing.fAbilityValue;
                }
            }
        }

        float fLimitValue = GameDataManager.GetClass().GetLimitValue(the_nine_define.E_ABILITY_TYPE.FireAtkAddRate);
        if (rate >= fLimitValue)
        {
            rate = fLimitValue;
        }

        return rate;
    }

    /// <summary>
    /// Same as the fire method, with water-specific item and set values, the shared all-attribute
    /// bonus, and the Water soulstone's blessing when the weapon attribute is Water.
    /// </summary>
    public static float GetWaterAttDamageAddRate(this PbufCharacter character, NetUserInfo netUserInfo, bool bUseStageItemAbility = false)
    {
        float rate = 0;

        DTCharacterInfo charInfo = GameDataManager.GetClass().GetDTCharacterInfo(character.char_id);
        rate = charInfo.fWaterAtkAddRate;

        PbufAccountInven inven = netUserInfo.Inven;
        List<PbufEquipItem> equipList = inven.GetAllEquipItemList(character);


        for (int i = 0; i < equipList.Count; ++i)
        {
            PbufEquipItem item = equipList[i];

            rate += item.GetAddWaterAttDamageRate(inven);
            rate += item.GetAddAllAttDamage(inven);

            List<PbufEquipItem> setItemList = character.GetSetItemEntry(inven, item.tid);
            if (setItemList.Count > 1)
            {
                DTEquipItemInfo dtItem = GameDataManager.GetClass().GetDTEquipItemInfo(item.tid);
                DTSetItemInfo dtSetItemInfo = GameDataManager.GetClass().GetDTSetItemInfo(dtItem.nSetItemTableTid);

                float setMaxBonus = 0f;

                if (dtSetItemInfo != null && setItemList.Count >= 5)
                {
                    setMaxBonus = dtSetItemInfo.nSetMaxEquipBonus * 0.01f;
                }

                rate += dtItem.GetSetAbilityValue(the_nine_define.E_ABILITY_TYPE.WaterAtkAddRate, 0, setMaxBonus);
                rate += dtItem.GetSetAbilityValue(the_nine_define.E_ABILITY_TYPE.AllAttDamageAddRate, 0, setMaxBonus);
            }
        }

        if (bUseStageItemAbility)
        {
            // 옵션아이템 어빌 추가
            rate += MainGameManager.GetClass().GetStageItemAbilityValue(the_nine_define.E_ABILITY_TYPE.WaterAtkAddRate);
        }

        //무기 속성 추가
        the_nine_define.E_ATTRIBUTE_TYPE eweaponAttribute = inven.GetEquipItemAttributeType(character, the_nine_define.E_EQUIP_TYPE.Weapon);

        if (eweaponAttribute == the_nine_define.E_ATTRIBUTE_TYPE.Water)
        {
            PbufSoulStone soulstone = character.GetSoulStone(the_nine_define.E_SOULSTONE_TYPE.Water);
            if (soulstone != null)
            {
                DTWeaponBlessingInfo dtWeaponBlessing = GameDataManager.GetClass().GetDTWeaponBlessingInfo(the_nine_define.E_SOULSTONE_TYPE.Water, soulstone.level);
                if (dtWeaponBlessing != null)
                {
                    rate += dtWeaponBlessing.fAbilityValue;
                }
            }
        }

        float fLimitValue = GameDataManager.GetClass().GetLimitValue(the_nine_define.E_ABILITY_TYPE.WaterAtkAddRate);
        if (rate >= fLimitValue)
        {
            rate = fLimitValue;
        }

        return rate;
    }

    /// <summary>
    /// Same as the fire method, with thunder-specific values and the Thunder soulstone's blessing
    /// when the weapon attribute is Thunder.
    /// </summary>
    public static float GetThunderAttDamageAddRate(this PbufCharacter character, NetUserInfo netUserInfo, bool bUseStageItemAbility = false)
    {
        float rate = 0;

        DTCharacterInfo charInfo = GameDataManager.GetClass().GetDTCharacterInfo(character.char_id);
        rate = charInfo.fThunderAtkAddRate;

        PbufAccountInven inven = netUserInfo.Inven;
        List<PbufEquipItem> equipList = inven.GetAllEquipItemList(character);

        for (int i = 0; i < equipList.Count; ++i)
        {
            PbufEquipItem item = equipList[i];

            rate += item.GetAddThunderAttDamageRate(inven);
            rate += item.GetAddAllAttDamage(inven);

            List<PbufEquipItem> setItemList = character.GetSetItemEntry(inven, item.tid);
            if (setItemList.Count > 1)
            {
                DTEquipItemInfo dtItem = GameDataManager.GetClass().GetDTEquipItemInfo(item.tid);
                DTSetItemInfo dtSetItemInfo = GameDataManager.GetClass().GetDTSetItemInfo(dtItem.nSetItemTableTid);

                float setMaxBonus = 0f;

                if (dtSetItemInfo != null && setItemList.Count >= 5)
                {
                    setMaxBonus = dtSetItemInfo.nSetMaxEquipBonus * 0.01f;
                }

                rate += dtItem.GetSetAbilityValue(the_nine_define.E_ABILITY_TYPE.ThunderAtkAddRate, 0, setMaxBonus);
                rate += dtItem.GetSetAbilityValue(the_nine_define.E_ABILITY_TYPE.AllAttDamageAddRate, 0, setMaxBonus);
            }
        }

        if (bUseStageItemAbility)
        {
            // 옵션아이템 어빌 추가
            rate += MainGameManager.GetClass().GetStageItemAbilityValue(the_nine_define.E_ABILITY_TYPE.ThunderAtkAddRate);
        }

        //무기 속성 추가
        the_nine_define.E_ATTRIBUTE_TYPE eweaponAttribute = inven.GetEquipItemAttributeType(character, the_nine_define.E_EQUIP_TYPE.Weapon);

        if (eweaponAttribute == the_nine_define.E_ATTRIBUTE_TYPE.Thunder)
        {
            PbufSoulStone soulstone = character.GetSoulStone(the_nine_define.E_SOULSTONE_TYPE.Thunder);
            if (soulstone != null)
            {
                DTWeaponBlessingInfo dtWeaponBlessing = GameDataManager.GetClass().GetDTWeaponBlessingInfo(the_nine_define.E_SOULSTONE_TYPE.Thunder, soulstone.level);
                if (dtWeaponBlessing != null)
                {
                    rate += dtWeaponBlessing.fAbilityValue;
                }
            }
        }

        float fLimitValue = GameDataManager.GetClass().GetLimitValue(the_nine_define.E_ABILITY_TYPE.ThunderAtkAddRate);
        if (rate >= fLimitValue)
        {
            rate = fLimitValue;
        }

        return rate;
    }

    /// <summary>
    /// Fire defense rate: the table base, item and set FireDefAddRate values and the optional stage
    /// item value, then the cap. Unlike the attack methods there is no all-attribute part and no
    /// weapon blessing.
    /// </summary>
    public static float GetFireAttDefAddRate(this PbufCharacter character, NetUserInfo netUserInfo, bool bUseStageItemAbility = false)
    {
        float rate = 0;

        DTCharacterInfo charInfo = GameDataManager.GetClass().GetDTCharacterInfo(character.char_id);
        rate = charInfo.fFireDefAddRate;

        PbufAccountInven inven = netUserInfo.Inven;
        List<PbufEquipItem> equipList = inven.GetAllEquipItemList(character);

        for (int i = 0; i < equipList.Count; ++i)
        {
            PbufEquipItem item = equipList[i];

            rate += item.GetFireAttDefRate(inven);

            List<PbufEquipItem> setItemList = character.GetSetItemEntry(inven, item.tid);
            if (setItemList.Count > 1)
            {
                DTEquipItemInfo dtItem = GameDataManager.GetClass().GetDTEquipItemInfo(item.tid);
                DTSetItemInfo dtSetItemInfo = GameDataManager.GetClass().GetDTSetItemInfo(dtItem.nSetItemTableTid);

                float setMaxBonus = 0f;

                if (dtSetItemInfo != null && setItemList.Count >= 5)
                {
                    setMaxBonus = dtSetItemInfo.nSetMaxEquipBonus * 0.01f;
                }

                rate += dtItem.GetSetAbilityValue(the_nine_define.E_ABILITY_TYPE.FireDefAddRate, 0, setMaxBonus);
            }
        }

        if (bUseStageItemAbility)
        {
            // 옵션아이템 어빌 추가
            rate += MainGameManager.GetClass().GetStageItemAbilityValue(the_nine_define.E_ABILITY_TYPE.FireDefAddRate);
        }

        float fLimitValue = GameDataManager.GetClass().GetLimitValue(the_nine_define.E_ABILITY_TYPE.FireDefAddRate);
        if (rate >= fLimitValue)
        {
            rate = fLimitValue;
        }

        return rate;
    }

    /// <summary>
    /// Water counterpart of GetFireAttDefAddRate, starting from fWaterDefAddRate.
    /// </summary>
    public static float GetWaterAttDefAddRate(this PbufCharacter character, NetUserInfo netUserInfo, bool bUseStageItemAbility = false)
    {
        float rate = 0;

        DTCharacterInfo charInfo = GameDataManager.GetClass().GetDTCharacterInfo(character.char_id);
        rate = charInfo.fWaterDefAddRate;

        PbufAccountInven inven = netUserInfo.Inven;
        List<PbufEquipItem> equipList = inven.GetAllEquipItemList(character);

        for (int i = 0; i < equipList.Count; ++i)
        {
            PbufEquipItem item = equipList[i];

            rate += item.GetAddWaterAttDefRate(inven);

            List<PbufEquipItem> setItemList = character.GetSetItemEntry(inven, item.tid);
            if (setItemList.Count > 1)
            {
                DTEquipItemInfo dtItem = GameDataManager.GetClass().GetDTEquipItemInfo(item.tid);
                DTSetItemInfo dtSetItemInfo = GameDataManager.GetClass().GetDTSetItemInfo(dtItem.nSetItemTableTid);

                float setMaxBonus = 0f;

                if (dtSetItemInfo != null && setItemList.Count >= 5)
                {
                    setMaxBonus = dtSetItemInfo.nSetMaxEquipBonus * 0.01f;
                }

                rate += dtItem.GetSetAbilityValue(the_nine_define.E_ABILITY_TYPE.WaterDefAddRate, 0, setMaxBonus);
            }
        }

        if (bUseStageItemAbility)
        {
            // 옵션아이템 어빌 추가
            rate += MainGameManager.GetClass().GetStageItemAbilityValue(the_nine_define.E_ABILITY_TYPE.WaterDefAddRate);
        }

        float fLimitValue = GameDataManager.GetClass().GetLimitValue(the_nine_define.E_ABILITY_TYPE.WaterDefAddRate);
        if (rate >= fLimitValue)
        {
            rate = fLimitValue;
        }

        return rate;
    }

    /// <summary>
    /// Thunder counterpart of GetFireAttDefAddRate, starting from fThunderDefAddRate.
    /// </summary>
    public static float GetThunderAttDefAddRate(this PbufCharacter character, NetUserInfo netUserInfo, bool bUseStageItemAbility = false)
    {
        float rate = 0;

        DTCharacterInfo charInfo = GameDataManager.GetClass().GetDTCharacterInfo(character.char_id);
        rate = charInfo.fThunderDefAddRate;

        PbufAccountInven inven = netUserInfo.Inven;
        List<PbufEquipItem> equipList = inven.GetAllEquipItemList(character);

        for (int i = 0; i < equipList.Count; ++i)
        {
            PbufEquipItem item = equipList[i];

            rate += item.GetAddThunderAttDefRate(inven);

            List<PbufEquipItem> setItemList = character.GetSetItemEntry(inven, item.tid);
            if (setItemList.Count > 1)
            {
                DTEquipItemInfo dtItem = GameDataManager.GetClass().GetDTEquipItemInfo(item.tid);
                DTSetItemInfo dtSetItemInfo = GameDataManager.GetClass().GetDTSetItemInfo(dtItem.nSetItemTableTid);

                float setMaxBonus = 0f;

                if (dtSetItemInfo != null && setItemList.Count >= 5)
                {
                    setMaxBonus = dtSetItemInfo.nSetMaxEquipBonus * 0.01f;
                }

                rate += dtItem.GetSetAbilityValue(the_nine_define.E_ABILITY_TYPE.ThunderDefAddRate, 0, setMaxBonus);
            }
        }

        if (bUseStageItemAbility)
        {
            // 옵션아이템 어빌 추가
            rate += MainGameManager.GetClass().GetStageItemAbilityValue(the_nine_define.E_ABILITY_TYPE.ThunderDefAddRate);
        }

        float fLimitValue = GameDataManager.GetClass().GetLimitValue(the_nine_define.E_ABILITY_TYPE.ThunderDefAddRate);
        if (rate >= fLimitValue)
        {
            rate = fLimitValue;
        }

        return rate;
    }

    /// <summary>
    /// Has no table base: it starts at 0, sums item and set AllSkillDamageAddRate values plus the
    /// optional stage item value, then applies the cap. With no equipment and the flag off, the
    /// result is 0.
    /// </summary>
    public static float GetAddSkillDamageRate(this PbufCharacter character, NetUserInfo netUserInfo, bool bUseStageItemAbility = false)
    {
        float rate = 0;

        PbufAccountInven inven = netUserInfo.Inven;
        List<PbufEquipItem> equipList = inven.GetAllEquipItemList(character);

        for (int i = 0; i < equipList.Count; ++i)
        {
            PbufEquipItem item = equipList[i];

            rate += item.GetAddAllSkillDamageRate(inven);

            List<PbufEquipItem> setItemList = character.GetSetItemEntry(inven, item.tid);
            if (setItemList.Count > 1)
            {
                DTEquipItemInfo dtItem = GameDataManager.GetClass().GetDTEquipItemInfo(item.tid);
                DTSetItemInfo dtSetItemInfo = GameDataManager.GetClass().GetDTSetItemInfo(dtItem.nSetItemTableTid);

                float setMaxBonus = 0f;

                if (dtSetItemInfo != null && setItemList.Count >= 5)
                {
                    setMaxBonus = dtSetItemInfo.nSetMaxEquipBonus * 0.01f;
                }

                rate += dtItem.GetSetAbilityValue(the_nine_define.E_ABILITY_TYPE.AllSkillDamageAddRate, 0, setMaxBonus);
            }
        }

        if (bUseStageItemAbility)
        {
            // 옵션아이템 어빌 추가
            rate += MainGameManager.GetClass().GetStageItemAbilityValue(the_nine_define.E_ABILITY_TYPE.AllSkillDamageAddRate);
        }

        float fLimitValue = GameDataManager.GetClass().GetLimitValue(the_nine_define.E_ABILITY_TYPE.AllSkillDamageAddRate);
        if (rate >= fLimitValue)
        {
            rate = fLimitValue;
        }
        return rate;
    }

    /// <summary>
    /// Starts from the table's fReduceSkillCoolTimeRate, then adds item, set and optional stage
    /// item values before the cap. Fetching the equip list before the table lookup does not change
    /// the result.
    /// </summary>
    public static float GetReduceSkillCoolTimeRate(this PbufCharacter character, NetUserInfo netUserInfo, bool bUseStageItemAbility = false)
    {
        float rate = 0;

        PbufAccountInven inven = netUserInfo.Inven;
        List<PbufEquipItem> equipList = inven.GetAllEquipItemList(character);

        DTCharacterInfo charInfo = GameDataManager.GetClass().GetDTCharacterInfo(character.char_id);
        rate = charInfo.fReduceSkillCoolTimeRate;

        for (int i = 0; i < equipList.Count; ++i)
        {
            PbufEquipItem item = equipList[i];

            rate += item.GetReduceAllSkillCoolTime(inven);

            List<PbufEquipItem> setItemList = character.GetSetItemEntry(inven, item.tid);
            if (setItemList.Count > 1)
            {
                DTEquipItemInfo dtItem = GameDataManager.GetClass().GetDTEquipItemInfo(item.tid);
                DTSetItemInfo dtSetItemInfo = GameDataManager.GetClass().GetDTSetItemInfo(dtItem.nSetItemTableTid);

                float setMaxBonus = 0f;

                if (dtSetItemInfo != null && setItemList.Count >= 5)
                {
                    setMaxBonus = dtSetItemInfo.nSetMaxEquipBonus * 0.01f;
                }

                rate += dtItem.GetSetAbilityValue(the_nine_define.E_ABILITY_TYPE.ReduceSkillCoolTime, 0, setMaxBonus);
            }
        }

        if (bUseStageItemAbility)
        {
            // 옵션아이템 어빌 추가
            rate += MainGameManager.GetClass().GetStageItemAbilityValue(the_nine_define.E_ABILITY_TYPE.ReduceSkillCoolTime);
        }

        float fLimitValue = GameDataManager.GetClass().GetLimitValue(the_nine_define.E_ABILITY_TYPE.ReduceSkillCoolTime);
        if (rate >= fLimitValue)
        {
            rate = fLimitValue;
        }

        return rate;
    }

    /// <summary>
    /// Uses equipment and set values only, with no table base and no stage item option, capped by
    /// the ReduceDamageRate limit.
    /// </summary>
    public static float GetReduceDamageRate(this PbufCharacter character, NetUserInfo netUserInfo)
    {
        float rate = 0;

        PbufAccountInven inven = netUserInfo.Inven;
        List<PbufEquipItem> equipList = inven.GetAllEquipItemList(character);

        for (int i = 0; i < equipList.Count; ++i)
        {
            PbufEquipItem item = equipList[i];

            rate += item.GetReduceDamageRate(inven);

            List<PbufEquipItem> setItemList = character.GetSetItemEntry(inven, item.tid);
            if (setItemList.Count > 1)
            {
                DTEquipItemInfo dtItem = GameDataManager.GetClass().GetDTEquipItemInfo(item.tid);
                DTSetItemInfo dtSetItemInfo = GameDataManager.GetClass().GetDTSetItemInfo(dtItem.nSetItemTableTid);

                float setMaxBonus = 0f;

                if (dtSetItemInfo != null && setItemList.Count >= 5)
                {
                    setMaxBonus = dtSetItemInfo.nSetMaxEquipBonus * 0.01f;
                }

                rate += dtItem.GetSetAbilityValue(the_nine_define.E_ABILITY_TYPE.ReduceDamageRate, 0, setMaxBonus);
            }
        }

        float fLimitValue = GameDataManager.GetClass().GetLimitValue(the_nine_define.E_ABILITY_TYPE.ReduceDamageRate);
        if (rate >= fLimitValue)
        {
            rate = fLimitValue;
        }

        return rate;
    }
    /// <summary>
    /// Same equipment-only pattern for extra raid damage, capped by the RaidAddDamageRate limit.
    /// </summary>
    public static float GetRaidAddDamageRate(this PbufCharacter character, NetUserInfo netUserInfo)
    {
        float rate = 0;

        PbufAccountInven inven = netUserInfo.Inven;
        List<PbufEquipItem> equipList = inven.GetAllEquipItemList(character);

        for (int i = 0; i < equipList.Count; ++i)
        {
            PbufEquipItem item = equipList[i];

            rate += item.GetAddDamageRateForRaid(inven);

            List<PbufEquipItem> setItemList = character.GetSetItemEntry(inven, item.tid);
            if (setItemList.Count > 1)
            {
                DTEquipItemInfo dtItem = GameDataManager.GetClass().GetDTEquipItemInfo(item.tid);
                DTSetItemInfo dtSetItemInfo = GameDataManager.GetClass().GetDTSetItemInfo(dtItem.nSetItemTableTid);

                float setMaxBonus = 0f;

                if (dtSetItemInfo != null && setItemList.Count >= 5)
                {
                    setMaxBonus = dtSetItemInfo.nSetMaxEquipBonus * 0.01f;
                }

                rate += dtItem.GetSetAbilityValue(the_nine_define.E_ABILITY_TYPE.RaidAddDamageRate, 0, setMaxBonus);
            }
        }

        float fLimitValue = GameDataManager.GetClass().GetLimitValue(the_nine_define.E_ABILITY_TYPE.RaidAddDamageRate);
        if (rate >= fLimitValue)
        {
            rate = fLimitValue;
        }

        return rate;
    }

    /// <summary>
    /// Same equipment-only pattern for raid damage reduction.
    /// </summary>
    public static float GetRaidReduceDamageRate(this PbufCharacter character, NetUserInfo netUserInfo)
    {
        float rate = 0;

        PbufAccountInven inven = netUserInfo.Inven;
        List<PbufEquipItem> equipList = inven.GetAllEquipItemList(character);

        for (int i = 0; i < equipList.Count; ++i)
        {
            PbufEquipItem item = equipList[i];

            rate += item.GetReduceDamageRateForRaid(inven);

            List<PbufEquipItem> setItemList = character.GetSetItemEntry(inven, item.tid);
            if (setItemList.Count > 1)
            {
                DTEquipItemInfo dtItem = GameDataManager.GetClass().GetDTEquipItemInfo(item.tid);
                DTSetItemInfo dtSetItemInfo = GameDataManager.GetClass().GetDTSetItemInfo(dtItem.nSetItemTableTid);

                float setMaxBonus = 0f;

                if (dtSetItemInfo != null && setItemList.Count >= 5)
                {
                    setMaxBonus = dtSetItemInfo.nSetMaxEquipBonus * 0.01f;
                }

                rate += dtItem.GetSetAbilityValue(the_nine_define.E_ABILITY_TYPE.RaidReduceDamageRate, 0, setMaxBonus);
            }
        }

        float fLimitValue = GameDataManager.GetClass().GetLimitValue(the_nine_define.E_ABILITY_TYPE.RaidReduceDamageRate);
        if (rate >= fLimitValue)
        {
            rate = fLimitValue;
        }

        return rate;
    }


    /// <summary>
    /// Same equipment-only pattern for extra PvP damage.
    /// </summary>
    public static float GetPvpAddDamageRate(this PbufCharacter character, NetUserInfo netUserInfo)
    {
        float rate = 0;

        PbufAccountInven inven = netUserInfo.Inven;
        List<PbufEquipItem> equipList = inven.GetAllEquipItemList(character);

        for (int i = 0; i < equipList.Count; ++i)
        {
            PbufEquipItem item = equipList[i];

            rate += item.GetAddDamageRateForPvp(inven);

            List<PbufEquipItem> setItemList = character.GetSetItemEntry(inven, item.tid);
            if (setItemList.Count > 1)
            {
                DTEquipItemInfo dtItem = GameDataManager.GetClass().GetDTEquipItemInfo(item.tid);
                DTSetItemInfo dtSetItemInfo = GameDataManager.GetClass().GetDTSetItemInfo(dtItem.nSetItemTableTid);

                float setMaxBonus = 0f;

                if (dtSetItemInfo != null && setItemList.Count >= 5)
                {
                    setMaxBonus = dtSetItemInfo.nSetMaxEquipBonus * 0.01f;
                }

                rate += dtItem.GetSetAbilityValue(the_nine_define.E_ABILITY_TYPE.PvpAddDamageRate, 0, setMaxBonus);
            }
        }

        float fLimitValue = GameDataManager.GetClass().GetLimitValue(the_nine_define.E_ABILITY_TYPE.PvpAddDamageRate);
        if (rate >= fLimitValue)
        {
            rate = fLimitValue;
        }

        return rate;
    }

    /// <summary>
    /// Same equipment-only pattern for PvP damage reduction.
    /// </summary>
    public static float GetPvpReduceDamageRate(this PbufCharacter character, NetUserInfo netUserInfo)
    {
        float rate = 0;

        PbufAccountInven inven = netUserInfo.Inven;
        List<PbufEquipItem> equipList = inven.GetAllEquipItemList(character);

        for (int i = 0; i < equipList.Count; ++i)
        {
            PbufEquipItem item = equipList[i];

            rate += item.GetReduceDamageRateForPvp(inven);

            List<PbufEquipItem> setItemList = character.GetSetItemEntry(inven, item.tid);
            if (setItemList.Count > 1)
            {
                DTEquipItemInfo dtItem = GameDataManager.GetClass().GetDTEquipItemInfo(item.tid);
                DTSetItemInfo dtSetItemInfo = GameDataManager.GetClass().GetDTSetItemInfo(dtItem.nSetItemTableTid);

                float setMaxBonus = 0f;

                if (dtSetItemInfo != null && setItemList.Count >= 5)
                {
                    setMaxBonus = dtSetItemInfo.nSetMaxEquipBonus * 0.01f;
                }

                rate += dtItem.GetSetAbilityValue(the_nine_define.E_ABILITY_TYPE.PvpReduceDamageRate, 0, setMaxBonus);
            }
        }

        float fLimitValue = GameDataManager.GetClass().GetLimitValue(the_nine_define.E_ABILITY_TYPE.PvpReduceDamageRate);
        if (rate >= fLimitValue)
        {
            rate = fLimitValue;
        }

        return rate;
    }

    /// <summary>
    /// Returns the first slot whose type matches, or null. The break stops at that first match, so
    /// any later slot of the same type is never returned.
    /// </summary>
    public static the_nine_messages_game_account.PbufSoulStoneSlot GetWeaponBlessingSlot(this PbufCharacter character, the_nine_define.E_SOULSTONE_TYPE type)
    {
        the_nine_messages_game_account.PbufSoulStoneSlot slot = null;
        for (int i = 0; i < character.soulstone_slots.Count; ++i)
        {
            the_nine_messages_game_account.PbufSoulStoneSlot _slot = character.soulstone_slots[i];

            if (_slot.type == type)
            {
                slot = _slot;
                break;
            }
        }

        return slot;
    }

    /// <summary>
    /// Same first-match search, keyed by uid with ordinal string equality.
    /// </summary>
    public static the_nine_messages_game_account.PbufSoulStoneSlot GetWeaponBlessingSlot(this PbufCharacter character, string strUid)
    {
        the_nine_messages_game_account.PbufSoulStoneSlot slot = null;
        for (int i = 0; i < character.soulstone_slots.Count; ++i)
        {
            the_nine_messages_game_account.PbufSoulStoneSlot _slot = character.soulstone_slots[i];

            if (_slot.uid == strUid)
            {
                slot = _slot;
                break;
            }
        }

        return slot;
    }

    /// <summary>
    /// Overwrites the first slot of the same type with the passed object. When no slot has that
    /// type, nothing is added and the passed slot is not stored.
    /// </summary>
    public static void SetWeaponBlessingSlot(this PbufCharacter character, the_nine_messages_game_account.PbufSoulStoneSlot slot)
    {
        for (int i = 0; i < character.soulstone_slots.Count; ++i)
        {
            if (character.soulstone_slots[i].type == slot.type)
            {
                character.soulstone_slots[i] = slot;
                break;
            }
        }
    }

    /// <summary>
    /// 현재 캐릭터가 수련중 
    /// </summary>
    /// <param name="character"></param>
    /// <returns></returns>
    public static bool InTraining(this PbufCharacter character)
    {
        // Any nonzero training_start, a negative one included, counts as training; 0 means not
        // training.
        return !(character.training_start == 0);
    }

    /// <summary>
    /// 현재 유저의 다른 캐릭터 중 수련 완료한 캐릭터가 있는가 
    /// </summary>
    /// <param name="character"></param>
    /// <returns></returns>
    public static bool TraingCompleteOtherCharacter(this PbufCharacter character)
    {
        // Reads the local user's character list from MainGameManager, so the check covers the
        // logged-in user whatever character is passed. Characters are told apart by char_id.
        NetUserInfo userInfo = MainGameManager.GetClass().NetUserInfoMine;

        for (int i = 0; i < userInfo.User.characters.Count; ++i)
        {
            if (userInfo.User.characters[i].char_id != character.char_id && userInfo.User.characters[i].TrainingComplete())
            {
                return true;
            }
        }

        return false;
    }

    /// <summary>
    /// 현재 캐릭터가 수련 완료 상태(InTraining  이 true일때 사용)
    /// </summary>
    /// <returns></returns>
    public static bool TrainingComplete(this PbufCharacter character)
    {
        if (!character.InTraining())
        {
            return false;
        }

        // The training length comes from the table row for the character's current level, so a
        // level change during training changes the computed end time.
        DTTrainingTimeInfo dtInfo = GameDataManager.GetClass().GetDTTrainingTimeInfoByLevel(character.level);
        // training_start is taken as seconds after 1970-01-01 UTC, converted to local time, so the
        // end time is compared against local DateTime.Now. For example, a start value of 1000 plus
        // a training time of 3600 gives an end 4600 seconds after the epoch.
        DateTime PrevTime = new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc).AddSeconds(character.training_start).ToLocalTime();
        PrevTime = PrevTime.AddSeconds(dtInfo.nTrainingTime);
        TimeSpan timeSpan = PrevTime - DateTime.Now;

        // TotalMinutes <= 0 holds once the end time has been reached or passed. Any time left,
        // even a fraction of a minute, still counts as not complete.
        return timeSpan.TotalMinutes <= 0;
    }

    /// <summary>
    /// 현재 수련의 남은 종료시간 
    /// 수련시간이 절대값으로 흐르기때문에 서버에서 올려주는 값에 따라 계산해야함 
    /// </summary>
    /// <param name="character"></param>
    /// <returns></returns>
    public static int RemainTrainigSeconds(this PbufCharacter character)
    {
        // A character that is not training gives 0, the same value as a training that ends right
        // now.
        if (!character.InTraining())
        {
            return 0;
        }

        DTTrainingTimeInfo dtInfo = GameDataManager.GetClass().GetDTTrainingTimeInfoByLevel(character.level);
        DateTime PrevTime = new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc).AddSeconds(character.training_start).ToLocalTime();
        PrevTime = PrevTime.AddSeconds(dtInfo.nTrainingTime);
        TimeSpan timeSpan = PrevTime - DateTime.Now;

        // Whole seconds, truncated toward zero; once training is past its end the value is zero or
        // negative.
        return (int)timeSpan.TotalSeconds;
    }

    /// <summary>
    /// 캐릭터 수련시작후 일정시간 지나면 서버에서 호출되는 곳 
    /// </summary>
    /// <param name="character"></param>
    /// <param name="time"></param>
    public static void SetTrainingTime(this PbufCharacter character, long time)
    {
        // Stores the start time as received. InTraining and both end-time calculations read this
        // field, and setting it to 0 ends training.
        character.training_start = time;
    }

    public static void SetRebirthCount(this PbufCharacter character, int rebirthCount)
    {
        character.rebirth_count = rebirthCount;
    }

    public static bool RebirthIsPossible(this PbufCharacter character)
    {
        // Rebirth is possible only while rebirth_count is below the table maximum and the level
        // equals max_level exactly. The count is checked first.
        if(character.rebirth_count >= GameDataManager.GetClass().m_nRebirthMaxCount)
        {
            return false;
        }
        
        if(character.level == character.max_level)
        {
            return true;
        }

        return false;
    }

    public static bool IsMaxLevel(this PbufCharacter character)
    {
        // Uses equality, so a level above max_level reports false.
        return character.level == character.max_level;

    }

    public static bool IsMaxRebirthCount(this PbufCharacter character)
    {
        // Compares with the literal 83 rather than with the table maximum that RebirthIsPossible
        // reads. Because only equality is tested, any other count, higher or lower, gives false.
        return character.rebirth_count == 83;
    }

    public static bool TrainingIsPossible(this PbufCharacter character)
    {
        int enablePostingMinLevel = GameDataManager.GetClass().GetEnableTraningMinLevel();
        // The level is compared with the table minimum, and a character exactly at that level may
        // train.
        return character.level >= enablePostingMinLevel;
    }

    /// <summary>
    /// Collects every equipped item in inven_equip whose set row has the same nTid as the set of
    /// the given item tid; the given item is included when it is equipped. Items with equipped ==
    /// 0, items without an item row and items without a set row are skipped. An unknown tid, or an
    /// item that belongs to no set, gives an empty list, which keeps the callers' count &gt; 1 test
    /// false.
    /// </summary>
    public static List<PbufEquipItem> GetSetItemEntry(this PbufCharacter character, PbufAccountInven inven, int nEquipItemTid )
    {
        List<PbufEquipItem> result = new List<PbufEquipItem>();

        DTEquipItemInfo dtItemInfo = GameDataManager.GetClass().GetDTEquipItemInfo(nEquipItemTid);

        if (dtItemInfo == null)
        {
            return result;
        }

        DTSetItemInfo dtSetItemInfo = GameDataManager.GetClass().GetDTSetItemInfo(dtItemInfo.nSetItemTableTid);
        if (dtSetItemInfo == null)
            return result;


        // Only the equipped flag is tested, so every equipped item in the inventory list is
        // considered.
        for (int i = 0; i < inven.inven_equip.Count; ++i)
        {
            PbufEquipItem invenInfo = inven.inven_equip[i];
            if (invenInfo.equipped == 0)
                continue;

            DTEquipItemInfo invenDtInfo = GameDataManager.GetClass().GetDTEquipItemInfo(invenInfo.tid);

            if(invenDtInfo == null)
            {
                continue;
            }

            DTSetItemInfo tempSetInfo = GameDataManager.GetClass().GetDTSetItemInfo(invenDtInfo.nSetItemTableTid);
            if (tempSetInfo == null)
                continue;

            if(tempSetInfo.nTid == dtSetItemInfo.nTid) //해드,숄더 등등 ..
            {
                result.Add(invenInfo);
            }
        }

        return result;
    }

    /// <summary>
    /// 컨텐츠 오픈했는지 여부를 서버에 설정함
    /// </summary>
    /// <param name="character"></param>
    /// <param name="openContentType"></param>
    public static void SetContentOpen(this PbufCharacter character, the_nine_define.E_CONTENT_TYPE openContentType)
    {
        if (character == null)
        {
            return;
        }

        // E_CONTENT_TYPE values are used as bit masks OR-ed into open_contents, so setting a type
        // twice changes nothing. Example: open_contents 1 with type 4 becomes 5. A null character
        // is ignored.
        character.open_contents |= (int)openContentType;
    }
    
    public static bool IsContentOpen(this PbufCharacter character, the_nine_define.E_CONTENT_TYPE openContentType)
    {
        if (character == null)
        {
            return false;
        }

        // Every bit of the mask must be set. With open_contents 5, type 4 gives true and type 2
        // gives false. A null character gives false.
        return ((character.open_contents & (int)openContentType) == (int)openContentType);
    }

    /// <summary>
    /// 컨텐츠 코드 2개 이상인 컨텐츠 중 오픈 여부 확인을 위해 사용 
    /// </summary>
    /// <param name="contentList"></param>
    /// <returns></returns>
    public static bool IsContentOpen(this PbufCharacter character, the_nine_define.E_CONTENT_TYPE[] contentList)
    {
        // Returns true if any listed type other than NONE is open. An empty array, or one holding
        // only NONE, gives false.
        if(character == null)
        {
            return false;
        }

        for (int i = 0;i< contentList.Length; ++i)
        {
            if (contentList[i] == the_nine_define.E_CONTENT_TYPE.NONE)
            {
                continue;
            }

            if ( character.IsContentOpen(contentList[i]))
            {
                return true;
            }
        }

        return false;
    }


    /// <summary>
    /// Searches the uid of every equip slot without checking the slot key, so a uid found in any
    /// slot gives true.
    /// </summary>
    public static bool CheckEquipItem(this PbufCharacter character, string strEquipUid)
    {
        for (int i = 0; i < character.map_equip_item.Count; ++i)
        {
            if (character.map_equip_item[i].value == strEquipUid)
            {
                return true;
            }
        }

        return false;
    }

    /// <summary>
    /// Updates by equip type: an existing slot gets the new uid; otherwise a new entry is appended.
    /// No entry is ever removed here.
    /// </summary>
    public static void SetEquipItem(this PbufCharacter character, the_nine_define.E_EQUIP_TYPE eEquipType, string strEquipUid)
    {
        MapEquipEntry oldEquip = character.map_equip_item.Find((MapEquipEntry item) => item.key == (int)eEquipType);

        if (oldEquip != null)
        {
            oldEquip.value = strEquipUid;
        }
        else
        {
            oldEquip = new MapEquipEntry();
            oldEquip.key = (int)eEquipType;
            oldEquip.value = strEquipUid;
            character.map_equip_item.Add(oldEquip);
        }
    }

    public static PbufSoulStone GetSoulStone(this PbufCharacter character, the_nine_define.E_SOULSTONE_TYPE stoneType)
    {
        // Returns the first soulstone of that type, or null.
        return character.soulstones.Find((PbufSoulStone stone) => stone.type == stoneType);
    }

    /// <summary>
    /// Replaces every entry of the same type, not only the first. When no entry matches, the stone
    /// is not added.
    /// </summary>
    public static void SetSoulStone(this PbufCharacter character, PbufSoulStone stone)
    {
        for (int i = 0;i< character.soulstones.Count; ++i)
        {
            if (character.soulstones[i].type == stone.type)
            {
                character.soulstones[i] = stone;
            }
        }
    }

    /// <summary>
    /// Changes level and exp in place through PbufSoulStone.UpdateSoulStone; a missing type makes
    /// the call a no-op.
    /// </summary>
    public static void UpdateSoulStone(this PbufCharacter character, the_nine_define.E_SOULSTONE_TYPE soulStoneType, int level, int exp)
    {
        PbufSoulStone soulStoneTest = character.soulstones.Find((PbufSoulStone stone) => stone.type == soulStoneType);

        if (soulStoneTest != null)
        {
            soulStoneTest.UpdateSoulStone(level, exp);
        }
    }

    /// <summary>
    /// Combat power is a weighted sum of the stats above, each computed without stage item
    /// abilities, plus each learned active skill's GetSkillBookCombatPower. The elemental attack
    /// rates have 100 subtracted before their weight of 15; the defense rates do not. Example
    /// parts: attack 500 gives 1500, defense 200 gives 1800, HP 10000 gives 1000, and a fire attack
    /// rate of 110 gives 150. The float total is truncated to a uint on return.
    /// </summary>
    public static uint GetCombatPower(this PbufCharacter character, NetUserInfo netUserInfo)
    {
        float score = 0;

        float atk = character.GetAtk(netUserInfo) * 3f;
        float criticalRate = character.GetCriticalRate(netUserInfo) * 0.1f;
        float criticalDamageRate = character.GetCriticalDamageRate(netUserInfo) * 1.5f;
        // Attack speed carries the largest weight, 2500, so small changes in it move the score
        // more than any other stat. Move speed is weighted 50.
        float atkSpeed = character.GetAtkSpeed(netUserInfo) * 2500;
        float def = character.GetDef(netUserInfo) * 9f;
        float hp = character.GetMaxHp(netUserInfo) * 0.1f;

        float skillCoolTimeRate = character.GetReduceSkillCoolTimeRate(netUserInfo) * 27f;

        float fireAttRate = (character.GetFireAttDamageAddRate(netUserInfo) - 100f) * 15;
        float waterAttRate = (character.GetWaterAttDamageAddRate(netUserInfo)-100f) * 15;
        float thunderAttRate = (character.GetThunderAttDamageAddRate(netUserInfo)-100f) * 15;

        float fireAttDefRate = character.GetFireAttDefAddRate(netUserInfo) * 15;
        float waterAttDefRate = character.GetWaterAttDefAddRate(netUserInfo) * 15;
        float thunderAttDefRate = character.GetThunderAttDefAddRate(netUserInfo) * 15;


        float moveSpeedRate = character.GetMoveSpeed(netUserInfo) * 50;
        float skillDamageRate = character.GetAddSkillDamageRate(netUserInfo) * 30;


        // Only the active skill list is summed; passive_skills add nothing to the score.
        int skillPowerRate = 0;
        for (int i=0;i< character.skills.Count; ++i)
        {
            skillPowerRate += character.skills[i].GetSkillBookCombatPower();
        }

        score = atk + criticalRate +criticalDamageRate + atkSpeed+def + hp + skillCoolTimeRate + 
                fireAttRate + waterAttRate + thunderAttRate +
                fireAttDefRate + waterAttDefRate + thunderAttDefRate +
                moveSpeedRate+ skillDamageRate + skillPowerRate;

        return (uint)score;
    }

}
