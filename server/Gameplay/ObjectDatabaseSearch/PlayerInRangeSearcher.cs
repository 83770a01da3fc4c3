using CoreUtil.LuaCustomAttributes;
using CoreUtil.ShardEngineMath;

namespace Gameplay.ObjectDatabaseSearch
{
    /// <summary>
    /// Searchs for all players in the given range of the requester
    /// </summary>
    [LuaClass(Name = "SearchPlayerInRange")]
    public class PlayerInRangeSearcher : ObjectSearcher
    {
        float distance;
        Vec2 searchPos;
        bool includeCloaked;

        ThreadSafeObjectHandle sourceObj;

        /// <summary>
        /// The max search range of the searcher
        /// </summary>
        public override float SearchRange
        {
            get
            {
                return distance;
            }
        }

        /// <summary>
        /// Gets the center of the search point of the search
        /// </summary>
        public override Vec2 SearchCenter
        {
            get
            {
                return searchPos;
            }
        }

        /// <summary>
        /// Initializes a new instance of the PlayerInRangeSearcher class.
        /// </summary>
        /// <param name="_distance">The maximum distance to search for players.</param>
        /// <param name="_includeCloaked">Whether to include cloaked players in the search.</param>
        public PlayerInRangeSearcher(float _distance, bool _includeCloaked = false)
        {
            distance = _distance;
            includeCloaked = _includeCloaked;
        }

        /// <summary>
        /// Initializes the search for a new requester
        /// </summary>
        public override bool NewSearch(ThreadSafeObjectHandle _sourceObj)
        {
            Vec3? worldPos = ObjectHelpers.GetWorldPosition(_sourceObj);
            if (worldPos == null)
                return false;

            searchPos = new Vec2(worldPos.Value);
            sourceObj = _sourceObj;

            return true;

        }

        /// <summary>
        /// Checks whether the target is a valid result of the search
        /// </summary>
        public override bool Match(ThreadSafeObjectHandle _targetObj)
        {
            // Only objects with a user attached count as players.
            bool inUpdateNearby = (_targetObj.GetAttachedUser() != null);
            if (!inUpdateNearby)
                return false;

            if (!includeCloaked)
            {
                if (ObjectHelpers.CanBeSeen(_targetObj, sourceObj) == false)
                    return false;
            }

            Vec3? worldPos = ObjectHelpers.GetWorldPosition(_targetObj);
            if (worldPos == null)
                return false;

            if (searchPos.DistanceSquared(new Vec2(worldPos.Value)) > (distance * distance))
                return false;

            return true;
        }
    }

    /// <summary>
    /// Searchs for all players whose update range covers the requester
    /// </summary>
    [LuaClass(Name = "SearchPlayerInUpdateRange")]
    public class PlayerInUpdateRangeSearcher : ObjectSearcher
    {
        Vec2 searchPos;
        bool includeCloaked;

        ThreadSafeObjectHandle sourceObj;

        /// <summary>
        /// The max search range of the searcher
        /// </summary>
        public override float SearchRange
        {
            get
            {
                // Used only as the coarse search radius; Match applies each player's own
                // ObjectUpdateRange. A player whose range is larger than this default can be
                // missed.
                return User.c_defaultUpdateRange;
            }
        }

        /// <summary>
        /// Gets the center of the search point of the search
        /// </summary>
        public override Vec2 SearchCenter
        {
            get
            {
                return searchPos;
            }
        }

        /// <summary>
        /// Initializes a new instance of the PlayerInUpdateRangeSearcher class.
        /// </summary>
        /// <param name="_includeCloaked">Whether to include cloaked players in the search.</param>
        public PlayerInUpdateRangeSearcher(bool _includeCloaked = false)
        {
            includeCloaked = _includeCloaked;
        }

        /// <summary>
        /// Initializes the search for a new requester
        /// </summary>
        public override bool NewSearch(ThreadSafeObjectHandle _sourceObj)
        {
            Vec3? worldPos = ObjectHelpers.GetWorldPosition(_sourceObj);
            if (worldPos == null)
                return false;

            searchPos = new Vec2(worldPos.Value);
            sourceObj = _sourceObj;

            return true;

        }

        /// <summary>
        /// Checks whether the target is a valid result of the search
        /// </summary>
        public override bool Match(ThreadSafeObjectHandle _targetObj)
        {
            User attachedUser = _targetObj.GetAttachedUser();
            if (attachedUser == null)
                return false;

            // The test is whether the requester lies inside the target player's update range, not
            // a fixed distance from the requester.
            float updateRange = attachedUser.ObjectUpdateRange;

            if (!includeCloaked)
            {
                if (ObjectHelpers.CanBeSeen(_targetObj, sourceObj) == false)
                    return false;
            }

            Vec3? worldPos = ObjectHelpers.GetWorldPosition(_targetObj);
            if (worldPos == null)
                return false;

            if (searchPos.DistanceSquared(new Vec2(worldPos.Value)) > (updateRange * updateRange))
                return false;

            return true;
        }
    }
}
