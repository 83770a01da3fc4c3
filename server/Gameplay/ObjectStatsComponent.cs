/*
 * Stat values for objects, serialized polymorphically through ObjectStatsEntry with subtype tags 1
 * and 2. The base entry reads 0 and ignores writes, and the simple entry stores a plain value. The
 * regenerating entry derives its current value from the last written value, the time of that write
 * and a regen rate, clamped to the range 0 to MaxValue.
 */
using System;
using System.Linq;
using ProtoBuf;
using ShardsMessages;
using CoreUtil;
using ShardsMessages.RegionToClient;

namespace Gameplay
{
    [ProtoContract]
    [ProtoInclude( 1, typeof( SimpleObjectStatsEntry ) )]
    [ProtoInclude( 2, typeof( RegeneratingObjectStatsEntry ) )]
    public class ObjectStatsEntry
    {
        virtual public float CurValue
        {
            get { return 0; }
            set { }
        }
    };

    [ProtoContract]
    public class SimpleObjectStatsEntry : ObjectStatsEntry
    {
        [ProtoMember( 10 )]
        float StatValue;
        override public float CurValue
        {
            get { return StatValue; }
            set { StatValue = value; }
        }
    };

    [ProtoContract]
    public class RegeneratingObjectStatsEntry : ObjectStatsEntry
    {
        [ProtoMember( 20 )]
        public float LastValue;

        [ProtoMember( 21 )]
        public ulong LastValueTimeStamp;

        [ProtoMember( 22 )]
        public float MaxValue = float.MaxValue;

        [ProtoMember( 23 )]
        public float RegenRate; // in points per second

        override public float CurValue
        {
            get
            {
                if( RegenRate == 0.0f )
                    return Math.Max( 0, Math.Min( MaxValue, LastValue ) );

                ulong curTime = ShardsSimulationTime.TimeMS;
                // The guard keeps elapsed at 0 if the stored stamp is ahead of the clock, instead
                // of letting the unsigned subtraction wrap around.
                ulong elapsed = curTime > LastValueTimeStamp ? curTime - LastValueTimeStamp : 0;
                // With LastValue 40, RegenRate 2.5 and 3700 ms elapsed, the regen is floor(9.25) =
                // 9, so the result is 49, or MaxValue if that is lower.
                var regenAmt = (float) Math.Floor( (elapsed * RegenRate) / 1000.0f );
                return Math.Max( 0, Math.Min( MaxValue, LastValue + regenAmt ) );
            }
            set
            {
                // Writes store the raw value without clamping and restart regeneration from the
                // current time.
                LastValue = value;
                LastValueTimeStamp = ShardsSimulationTime.TimeMS;
            }
        }
    };
}
