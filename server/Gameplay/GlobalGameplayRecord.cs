/*
 * Holds world-wide gameplay state that IWorldStateStorage writes and reads back as one record.
 */
using System;

namespace Gameplay
{
    public struct GlobalGameplayRecord
    {
        public int SeedObjectVersion;
        public UInt64 NextObjectId;
        public UInt64 LastObjectId;
        public UInt32[] PermanentIds;
        public byte[] PermanentStates;
    } // struct GlobalGameplayRecord
}
