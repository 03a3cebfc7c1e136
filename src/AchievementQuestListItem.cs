/*
 * Declares a quest list item that inherits all DailyQuestListItem behavior and adds no members of
 * its own.
 */
using UnityEngine;
using the_nine_define;
using the_nine_messages_game;


public class AchievementQuestListItem : DailyQuestListItem
{
}
