/// <summary>
/// Reports whether a market condition is complete and its reward still unclaimed.
/// </summary>
public static class PbufMakretConditionExtension {
	public static bool EnableReceiveReward(this the_nine_messages_game_market.PbufMakretCondition condition){
		// A claimed reward gives false even when the condition is complete.
		return condition.complete && !condition.receive_reward;
	}
}
