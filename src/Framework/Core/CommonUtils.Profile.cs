using System;
using System.Linq;
using Gameplay.Net;

public partial class CommonUtils
{
    public enum E_TimeType { Local, Server }

    /// <summary>The current time, by the device's clock or by the game server's, in local time.</summary>
    public static DateTime GetCurTime(E_TimeType type)
    {
        ulong ms = type == E_TimeType.Server ? NetManager.Instance.ServerTimeMS : TimeUtils.GetTimestampMilliseconds();
        return DateTimeOffset.FromUnixTimeMilliseconds((long)ms).LocalDateTime;
    }

    /// <summary>A Unix time in seconds as local time.</summary>
    public static DateTime GetTimeByTimestamp(long seconds) => DateTimeOffset.FromUnixTimeSeconds(seconds).LocalDateTime;

    /// <summary>The bits below index (exclusive) as a number; with lower false, the bits from index up.</summary>
    public static int GetIntBitByIndex(uint value, int index, bool lower) =>
        (int)(lower ? value & ((1u << index) - 1) : value >> index);

    /// <summary>Back to the main screen: every open window closes.</summary>
    public static void HomeToMain()
    {
        foreach (var window in UIManager.Instance.OpenWindows.Reverse().ToList()) window.CloseWindow();
    }

}
