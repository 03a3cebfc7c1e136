/*
 * Looks up and filters an event's conditions by reward state, using the condition tests from
 * PbufConditionExtensions, scanning event_condition in order.
 */
using System.Collections.Generic;
using the_nine_messages_game_event;

public static class PbufEventExtensions
{
    /// <summary>
    /// Linear search returning the first condition with a matching id, or null when none matches.
    /// </summary>
    public static PbufCondition GetCondition(this PbufEvent e, long condition)
    {
        for (int i = 0, length = e.event_condition.Count; i < length; i++)
        {
            if (e.event_condition[i].condition == condition)
                return e.event_condition[i];
        }
        
        return null;
    }
    
    /// <summary>
    /// Collects claimable condition ids in list order; with none, the list is empty, not null.
    /// </summary>
    public static List<long> GetEnableReceiveRewardConditions(this PbufEvent e)
    {
        List<long> enableReceiveRewardConditions = new List<long>();
        for (int i = 0, length = e.event_condition.Count; i < length; i++)
        {
            if(e.event_condition[i].EnableReceiveReward())
            {
                enableReceiveRewardConditions.Add(e.event_condition[i].condition);
            }
        }
        
        return enableReceiveRewardConditions;
    }

    /// <summary>
    /// Stops at the first claimable condition, without allocating a list.
    /// </summary>
    public static bool ExistEnableReceiveRewardConditions(this PbufEvent e)
    {
        for (int i = 0, length = e.event_condition.Count; i < length; i++)
        {
            if (e.event_condition[i].EnableReceiveReward())
                return true;
        }

        return false;
    }
    
    /// <summary>
    /// True for an event with no conditions.
    /// </summary>
    public static bool AllCompleteReward(this PbufEvent e)
    {
        for (int i = 0, length = e.event_condition.Count; i < length; i++)
        {
            if (!e.event_condition[i].IsCompleteReward())
                return false;
        }

        return true;
    }
}
