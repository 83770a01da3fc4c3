using System;

namespace Gameplay
{
    /// <summary>
    /// Both values count whole units since the start of DateTime ticks, with any fraction dropped.
    /// </summary>
    public static class ShardsSimulationTime
    {
        // A helper to read the current UTC time in seconds and milliseconds.
        public static uint TimeSecs
        {
            get { return (uint)(DateTime.UtcNow.Ticks / TimeSpan.TicksPerSecond); }
        }
        public static UInt64 TimeMS
        {
            get { return (UInt64)(DateTime.UtcNow.Ticks / TimeSpan.TicksPerMillisecond); }
        }
    }
}
