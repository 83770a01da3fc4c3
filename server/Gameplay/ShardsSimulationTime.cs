using System;

namespace Gameplay
{
    /// <summary>
    /// TimeSecs counts whole seconds since 1970 (Unix time, which a uint holds until 2106);
    /// TimeMS counts whole milliseconds since the start of DateTime ticks.
    /// </summary>
    public static class ShardsSimulationTime
    {
        // A helper to read the current UTC time in seconds and milliseconds.
        public static uint TimeSecs
        {
            get { return (uint)DateTimeOffset.UtcNow.ToUnixTimeSeconds(); }
        }
        public static UInt64 TimeMS
        {
            get { return (UInt64)(DateTime.UtcNow.Ticks / TimeSpan.TicksPerMillisecond); }
        }
    }
}
