using System;
using System.Collections.Generic;

/// <summary>
/// The package shop's goods as the server's market data lists them (JSON).
/// </summary>
[System.Serializable]
public class NineMarketList
{
    public List<NineMarketInfo> Markets = new List<NineMarketInfo>();

    /// <summary>
    /// Expects non-null JSON; surrounding whitespace is dropped before parsing.
    /// </summary>
    public static NineMarketList ParseData(string jsonString)
    {
        NineMarketList result = JsonFx.Json.JsonReader.Deserialize<NineMarketList>(jsonString.Trim());
        if (result == null)
            result = new NineMarketList();
        return result;
    }
}

/// <summary>
/// One package of the shop: its cash shop tid (TID), name, icon address, how many a user may buy
/// (-1 no limit), sale period, the rewards paid at once (Items) and the rewards paid when a
/// condition is met (Conditions).
/// </summary>
[System.Serializable]
public class NineMarketInfo
{
    public string UUID;
    public int TID;
    public string Title;
    public string File_Url;
    public int Limit = -1;
    public NineMarketPeriod Period = new NineMarketPeriod();
    public List<int> Items = new List<int>();
    public List<NineMarketCondition> Conditions = new List<NineMarketCondition>();

    /// <summary>
    /// On sale at the given time: from the start up to, not including, the end.
    /// </summary>
    public bool InPeriod(DateTime time)
    {
        if (Period == null)
            return true;

        return Period.StartDateTime <= time && time < Period.EndDateTime;
    }
}

[System.Serializable]
public class NineMarketPeriod
{
    public DateTime StartDateTime = DateTime.MinValue;
    public DateTime EndDateTime = DateTime.MaxValue;
}

/// <summary>
/// A reward of a level-up package: paid once Condition (a level counted over rebirths) is
/// reached; RewardTID holds event reward tids.
/// </summary>
[System.Serializable]
public class NineMarketCondition
{
    public int Condition;
    public List<int> RewardTID = new List<int>();
}
