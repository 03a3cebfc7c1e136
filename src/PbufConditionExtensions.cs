/*
 * Two reward-state tests on an event condition: complete but not yet received, and complete and
 * already received.
 */
using the_nine_messages_game_event;

public static class PbufConditionExtensions
{
    public static bool EnableReceiveReward(this PbufCondition condition)
    {
        return condition.complete && !condition.receive_reward;
    }

    public static bool IsCompleteReward(this PbufCondition condition)
    {
        bool completeReceiveReward = true;
        return condition.complete && condition.receive_reward == completeReceiveReward;
    }
}
