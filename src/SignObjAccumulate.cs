/*
 * Builds an accumulated sign-in object from actor data and the sign table. The constructor decodes
 * one stored count into a table position and a day count. It copies that row's rewards into
 * ItemList and keeps the row. IsNeedToShow then compares the row's time property with the current
 * server day, whose boundary is 05:00. CreateObj is the only way to build one.
 */
using System;
using System.Collections.Generic;
using cfg.ActorCfg;
using cfg.item;
using Gameplay;
using Gameplay.Net;
using PhxhSDK;

/// <summary>
/// 签到对象
/// </summary>
public class SignObjAccumulate : SignObjBase
{
    public DataSign Cfg => _cfg;
    public List<ItemCounts> ItemList => _itemList;
    public int AccumulateCount => _signDay;

    public bool IsNeedToShow
    {
        get { return _CheckIsTimeToday(); }
    }

    public int CycleCount => _cycleCount;
    public int TotalCount => _totalCount;

    private readonly DataSign _cfg;
    private int _accumulateCount;
    private int _signIndex;
    private int _signDay;
    private int _cycleCount;
    private readonly List<ItemCounts> _itemList;
    private bool _isNeedShowSign;
    private int _totalCount;

    private SignObjAccumulate()
    {
        _itemList = new List<ItemCounts>();
        _ParseCount();
        var dataList = Singlenton<TableManager>.Instance.Tables.SignCfg.DataList;
        // _signIndex is used as a list position, not looked up by id; a count of 20003 gives
        // position 2 and day 3.
        var signData = dataList[_signIndex];
        _cfg = signData;
        _totalCount = signData.Rewards.Count;
        for (int i = 0; i < signData.Rewards.Count; i++)
        {
            var itemCount = signData.Rewards[i];
            _itemList.Add(itemCount);
        }
    }

    private int _ParseCount(uint inputData, out bool isNeedSign)
    {
        // Values above int.MaxValue have bit 31 set, which marks a pending sign-in.
        isNeedSign = inputData > int.MaxValue;
        var count = CommonUtils.GetIntBitByIndex(inputData, 31, true);
        return count;
    }

    private void _ParseCount()
    {
        var count = (int)Actor.Instance.Logic.GetCount((uint)PropertyID.SevenDaySignCount);
        _signIndex = count / 10000; //取整对应doubleSign.xlsx表中的id
        _signDay = count - _signIndex * 10000; //累积签到天数
    }


    public static SignObjAccumulate CreateObj()
    {
        return new SignObjAccumulate();
    }

    private bool _CheckIsTimeToday()
    {
        DateTime currentDateTime = CommonUtils.GetCurTime(CommonUtils.E_TimeType.Server);
        // The sign-in day turns over at 05:00 server time, not at midnight.
        DateTime today = new DateTime(currentDateTime.Year, currentDateTime.Month, currentDateTime.Day, 5, 0, 0);
        DateTimeOffset dailyTime = new DateTimeOffset(today);
        DateTimeOffset current = new DateTimeOffset(currentDateTime);
        var todaySkipTime = (uint)dailyTime.ToUnixTimeSeconds();
        var yesterdayTime = todaySkipTime - 1 * 24 * 3600;
        var actorValue = Actor.Instance.Logic.GetCount((uint)_cfg.TimeID);
        // Example: with today's boundary T, a stored time of T minus two days is below T minus
        // 86400 and returns true; a time at or after T returns false.
        if (actorValue < yesterdayTime) //今日签到
        {
            return true;
        }
        else if (actorValue < todaySkipTime) // 第二天，跳过签到，重置计数
        {
            // Anything after yesterday's 05:00 belongs to the previous sign-in day, so the reward is
            // due again. A value exactly equal to yesterdayTime falls through and returns true.
            if (actorValue > yesterdayTime) //昨天已签到
            {
                return true;
            }

            return true; //补签
        }

        //已签到
        return false;
    }

    public void SetIsNeedShow(bool state)
    {
        _isNeedShowSign = state;
    }
}
