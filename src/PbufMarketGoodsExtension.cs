public static class PbufMarketGoodsExtension {
    /// <summary>
    /// 获取满足条件且没有领奖的条件
    /// </summary>
    /// <returns>The enable reward conditions.</returns>
    /// <param name="goods">Goods.</param>
    public static System.Collections.Generic.List<int> GetEnableRewardConditions(this the_nine_messages_game_market.PbufMarketGoods goods) {
        // Empty when no condition is both complete and unclaimed.
        System.Collections.Generic.List<int> result = new System.Collections.Generic.List<int>();
        for (int i = 0, length = goods.market_condition.Count; i < length; i++) {
            if (goods.market_condition[i].complete && !goods.market_condition[i].receive_reward) {
                result.Add(goods.market_condition[i].condition);
            }
        }
        return result;
    }
    /// <summary>
    /// 是否存在可领取的条件
    /// </summary>
    /// <returns><c>true</c>, if reward condition was existed, <c>false</c> otherwise.</returns>
    /// <param name="goods">Goods.</param>
    public static bool ExistRewardCondition(this the_nine_messages_game_market.PbufMarketGoods goods) {
        for (int i = 0, length = goods.market_condition.Count; i < length; i++) {
            // Uses the same complete-and-unclaimed rule as GetEnableRewardConditions, so both
            // agree on which conditions count.
            if (PbufMakretConditionExtension.EnableReceiveReward(goods.market_condition[i])) {
                return true;
            }
        }
        return false;
    }
    /// <summary>
    /// 获取过期时间
    /// </summary>
    /// <returns>The expire time.</returns>
    /// <param name="goods">Goods.</param>
    public static System.DateTime GetExpireTime(this the_nine_messages_game_market.PbufMarketGoods goods) {
        // Seconds are added to the UTC epoch and the instant is then converted to local time, so
        // the result is a local date; e.g. expire_at 86400 gives one day past the epoch instant.
        return new System.DateTime(1970, 1, 1, 0, 0, 0, System.DateTimeKind.Utc).AddSeconds(goods.expire_at).ToLocalTime();
    }
    /// <summary>
    /// 获取市场的条件
    /// </summary>
    /// <returns>The market condition.</returns>
    /// <param name="goods">Goods.</param>
    /// <param name="condition">Condition.</param>
    public static the_nine_messages_game_market.PbufMakretCondition GetMarketCondition(this the_nine_messages_game_market.PbufMarketGoods goods, int condition) {
        for (int i = 0, length = goods.market_condition.Count; i < length; i++) {
            if (goods.market_condition[i].condition == condition) {
                return goods.market_condition[i];
            }
        }
        // Returns null when no condition has this id, so callers must check before using the
        // result.
        return null;
    }
    /// <summary>
    /// 领取和条件匹配的奖励
    /// </summary>
    /// <param name="goods">Goods.</param>
    /// <param name="condition">Condition.</param>
    public static void ReceiveReward(this the_nine_messages_game_market.PbufMarketGoods goods, int condition) {
        for (int i = 0, length = goods.market_condition.Count; i < length; i++) {
            if (goods.market_condition[i].condition == condition) {
                // Only changes the local copy; the loop does not stop early, so every entry
                // sharing this id is marked.
                goods.market_condition[i].receive_reward = true;
            }
        }
    }
}
