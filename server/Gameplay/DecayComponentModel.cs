/*
 * Holds the time at which an object decays, as DateTime ticks, and sets it through
 * UpdateDecayDelayRequest as start time plus delay. Only decayTime is a proto member;
 * decayTimeStart is runtime-only and starts at 0.
 */
using System;
using ProtoBuf;
using CoreUtil;
using ShardsMessages;

namespace Gameplay
{
    [ProtoContract]
    [DynamicInstance]
    class DecayComponentModel : ObjectComponentModel
    {
        override public ObjectComponentModel.Category ModelCategory { get { return ObjectComponentModel.Category.Decay; } }

        [ProtoMember( 1 )]
        public Int64 decayTime;

        [NonSerialized]
        public Int64 decayTimeStart;
        
        public DecayComponentModel()
        {
            decayTimeStart = 0;
        }
    }

    class UpdateDecayDelayRequest : ComponentModelUpdateRequest
    {
        public TimeSpan DecayDelay;
        public bool RestartTimer;

        public override Type ComponentType { get { return typeof( DecayComponentModel ); } }
        public override bool BroadcastToUsers { get { return false; } }

        protected override void ExecuteComponentUpdate( ThreadSafeObjectHandle _objectHandle, ObjectComponentModel _componentModel, ref ComponentUpdateResponse _response )
        {
            var component = _componentModel as DecayComponentModel;
            if( RestartTimer )
            {
                component.decayTimeStart = DateTime.UtcNow.Ticks;
            }
            // A start T with a five-minute delay adds 3,000,000,000 ticks of 100 ns each. Without
            // RestartTimer the previous start is reused, and while that start is still 0 the
            // result is the bare delay.
            component.decayTime = (Int64)((UInt64)component.decayTimeStart + (UInt64)DecayDelay.Ticks);
        }
    }
}
