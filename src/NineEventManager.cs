using UnityEngine;
using System;
using System.Collections.Generic;
using the_nine_define;
using the_nine_messages_game_event;

/// <summary>
/// The running events as the server's event data lists them (JSON).
/// </summary>
[System.Serializable]
public class NineEventList
{
    public List<NineEventData> Events = new List<NineEventData>();

    /// <summary>
    /// Expects non-null JSON; surrounding whitespace is dropped before parsing.
    /// </summary>
    public static NineEventList ParseData(string jsonString)
    {
        NineEventList result = JsonFx.Json.JsonReader.Deserialize<NineEventList>(jsonString.Trim());
        if (result == null)
            result = new NineEventList();
        return result;
    }
}

/// <summary>
/// One running event: its kind and period; UUID keys the user's progress in it. A payment event
/// adds RewardTID (event reward tids) to every purchase of ShopTid; a system buff event raises
/// BuffType by BuffValue percent in ContentType; an attendance (login) event gives RewardTID[n-1]
/// on day n (the user's condition n), shown by the attendance popup of its AttendType.
/// </summary>
[System.Serializable]
public class NineEventData
{
    public enum E_NINE_EVENT_TYPE
    {
        NONE = 0,
        // Rewards for logging in (attendance), shown by the start popups.
        LOGIN,
        // Rewards for conditions met (level, play), shown in the event screen.
        CONDITION,
        PAYMENT,
        SYSTEM_BUFF,
    }

    /// <summary>
    /// The attendance popups: monthly, weekly, continuous.
    /// </summary>
    public enum E_ATTEND_TYPE
    {
        NONE = 0,
        MONTH,
        WEEK,
        CONTINUITY,
    }

    public string UUID;
    public E_NINE_EVENT_TYPE EventType;
    public E_ATTEND_TYPE AttendType;
    public DateTime StartDateTime = DateTime.MinValue;
    public DateTime EndDateTime = DateTime.MaxValue;

    public int ShopTid;
    public List<int> RewardTID = new List<int>();

    public E_SYSTEM_BUFF_TYPE BuffType;
    public E_CONTENT_TYPE ContentType;
    public float BuffValue;

    public bool InPeriod(DateTime time)
    {
        return StartDateTime <= time && time < EndDateTime;
    }
}

/// <summary>
/// Events: which run (the event data the server publishes, downloaded like the banners) and how
/// far the user is in each (asked of the game server). Reward marks and event buffs come from here.
/// </summary>
public class NineEventManager : Singleton<NineEventManager>
{
    NineEventList _eventList;
    Dictionary<string, PbufEvent> _userEventTable = new Dictionary<string, PbufEvent>();
    Action _finishListener;
    // A login reward waits; the attendance popups clear it when they open.
    bool _rewardInLoginTypes = false;

    protected override void OnStart()
    {
        base.OnStart();

        SetDontDestroyOnLoad();
    }

    /// <summary>
    /// Loads the event data, then the user's progress; finishListener runs once both are in (also
    /// when the download failed, with no events).
    /// </summary>
    public void Init(Action finishListener)
    {
        _finishListener = finishListener;
        NineJsonDataDownloader downloader = this.transform.GetOrAddComponent<NineJsonDataDownloader>();
        downloader.Download(NineJsonDataDownloader.eKeyType.Event, EventJsonDownloadComplete);
    }

    void EventJsonDownloadComplete(NineJsonDataDownloader.eDownLoadResult result, bool keyChanged, string value)
    {
        if (result == NineJsonDataDownloader.eDownLoadResult.Complete_Cached ||
            result == NineJsonDataDownloader.eDownLoadResult.Complete_Download)
        {
            _eventList = NineEventList.ParseData(value);
        }

        RequestEventList(CallInitFinish);
    }

    /// <summary>
    /// Asks the server for the user's progress in every event. Before login there is nothing to
    /// ask: the listener runs at once.
    /// </summary>
    public void RequestEventList(Action finishListener)
    {
        IFunNetworkManager network = Singleton<IFunNetworkManager>.Instance;
        if (network == null || network.IsLogin == false)
        {
            if (finishListener != null)
                finishListener();
            return;
        }

        network.RequestGetEventList((RequestIFun reqIFun) =>
        {
            ResGetEventList res = reqIFun.m_objRecv as ResGetEventList;
            if (res != null && res.result == the_nine_messages_result.E_PROTO_RESULT.SUCCESS)
            {
                _userEventTable.Clear();
                for (int i = 0; i < res.event_list.Count; i++)
                {
                    if (res.event_list[i].value != null)
                        _userEventTable[res.event_list[i].key] = res.event_list[i].value;
                }

                if (HaveReward(NineEventData.E_NINE_EVENT_TYPE.LOGIN))
                    _rewardInLoginTypes = true;
            }

            if (finishListener != null)
                finishListener();
        });
    }

    /// <summary>
    /// The extra rewards (event reward tids) running payment events add to a purchase of the shop
    /// item; empty when there are none.
    /// </summary>
    public List<int> GetPaymentAddItems(int shopTid)
    {
        List<int> items = new List<int>();

        foreach (NineEventData data in GetRunningEvents(NineEventData.E_NINE_EVENT_TYPE.PAYMENT))
        {
            if (data.ShopTid == shopTid)
                items.AddRange(data.RewardTID);
        }

        return items;
    }

    /// <summary>
    /// The percent running buff events add to the buff in the content (15 for 15%).
    /// </summary>
    public float GetSystemBuffValue(E_SYSTEM_BUFF_TYPE buffType, E_CONTENT_TYPE contentType)
    {
        float value = 0f;

        foreach (NineEventData data in GetRunningEvents(NineEventData.E_NINE_EVENT_TYPE.SYSTEM_BUFF))
        {
            if (data.BuffType == buffType && data.ContentType == contentType)
                value += data.BuffValue;
        }

        return value;
    }

    /// <summary>
    /// The running attendance event its popup shows, or null.
    /// </summary>
    public NineEventData GetAttendEvent(NineEventData.E_ATTEND_TYPE attendType)
    {
        return GetRunningEvents(NineEventData.E_NINE_EVENT_TYPE.LOGIN).Find(data => data.AttendType == attendType);
    }

    /// <summary>
    /// The user's progress in the event, or null when the server sent none.
    /// </summary>
    public PbufEvent GetUserEvent(string uuid)
    {
        PbufEvent userEvent = null;
        if (uuid != null)
            _userEventTable.TryGetValue(uuid, out userEvent);
        return userEvent;
    }

    public void SetRewardInLoginTypes(bool b)
    {
        _rewardInLoginTypes = b;
    }

    public bool HaveRewardInLoginTypes()
    {
        return _rewardInLoginTypes;
    }

    /// <summary>
    /// A condition event of the event screen has a reward to take.
    /// </summary>
    public bool HaveRewardInEventUI()
    {
        return HaveReward(NineEventData.E_NINE_EVENT_TYPE.CONDITION);
    }

    bool HaveReward(NineEventData.E_NINE_EVENT_TYPE eventType)
    {
        foreach (NineEventData data in GetRunningEvents(eventType))
        {
            PbufEvent userEvent = null;
            if (data.UUID != null && _userEventTable.TryGetValue(data.UUID, out userEvent) &&
                userEvent.ExistEnableReceiveRewardConditions())
            {
                return true;
            }
        }

        return false;
    }

    /// <summary>
    /// The events of a kind running now by server time.
    /// </summary>
    List<NineEventData> GetRunningEvents(NineEventData.E_NINE_EVENT_TYPE eventType)
    {
        if (_eventList == null)
            return new List<NineEventData>();

        DateTime now = MainGameManager.GetClass().GetServerTime();
        return _eventList.Events.FindAll(data => data.EventType == eventType && data.InPeriod(now));
    }

    /// <summary>
    /// The listener runs at most once.
    /// </summary>
    void CallInitFinish()
    {
        if (_finishListener != null)
        {
            _finishListener();
            _finishListener = null;
        }
    }
}
