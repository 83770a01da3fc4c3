/*
 * Constants for the world-state file suffix and a default move speed, with enums for how a mobile
 * is frozen and how it moves.
 */
namespace CoreUtil
{
    /// <summary>Constants and enums shared by the region server and its peers.</summary>
    public static class ShardShared
    {
        public const string c_worldStateFileExt = ".worldstate.db";
        public const float c_DefaultMoveSpeedFeetPerSecond = 5.0f;

        public enum MobileFrozenState
        {
            /// <summary>
            /// Members are numbered from 0 in the order listed, so NotFrozen is 0 and the default
            /// value.
            /// </summary>
            NotFrozen,
            MoveFrozen,
            MoveAndTurnFrozen,
            PermanentFrozen,
            BACKWARD,
        }

        public enum MobileMovementType
        {
            Standard,
            MoveTo,
            PushTo,
            PlayerMove,
            PlayerPath,
            PathWithoutClientInput,
            SwitchPlayers,
        }
    }
}
