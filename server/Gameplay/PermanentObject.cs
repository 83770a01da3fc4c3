using System;
using System.Collections.Generic;

using CoreUtil.ShardEngineMath;

namespace Gameplay
{
    /// <summary>
    /// Saved state of a persistent object, captured when it despawned so it can be respawned as it
    /// was.
    /// </summary>
    public struct PermanentObject
    {
        /// <summary>
        /// Shared static field, not readonly: assigning to it or its fields changes it for every
        /// user. Its StateEntries is null.
        /// </summary>
        public static PermanentObject Empty = new PermanentObject();

        public uint PermanentId; //< The Internal Unique Identify for the Local Permanent Object
        public uint ClientId; //< The Client ID for the Unique Permanent Object
        public string CustomAssetBundle; //< If not null or empty, use this as the asset bundle when spawning an element instead of the bundle inside the SMT.
        public Vec3 WorldPosition; //< The Last Position of the Permanent Object when it despawned
        public Vec3 Rotation; //< The Last Rotation of the Permanent Object when it despawned
        public Vec3 Scale; //< The Last Scale of the Permanent Object when it despawned
        public uint StateIndex; //< The Last State Index of the Permanent Object when it despawned
        public Dictionary<string, object> StateEntries; //< The Last State Entry Data of the Permanent Object when it despawned

    }//End of Struct PermanentObject
}//End of Namespace Gameplay
