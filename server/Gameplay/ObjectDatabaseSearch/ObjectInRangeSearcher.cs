using CoreUtil.LuaCustomAttributes;
using CoreUtil.ShardEngineMath;

namespace Gameplay.ObjectDatabaseSearch
{
    /// <summary>
    /// Searchs for all objects in the given range of the requester
    /// </summary>
    [LuaClass(Name = "SearchObjectInRange")]
    public class ObjectInRangeSearcher : ObjectSearcher
    {
        float distance;
        float distanceSquared;

        Vec2 searchPos;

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
        /// Use this setter to change the range, because it keeps distanceSquared consistent with
        /// distance.
        /// </summary>
        public float Distance 
        {
            set {
                distance = value;
                distanceSquared = value * value;
            }
        }

        /// <summary>
        /// Initializes a new instance of the ObjectInRangeSearcher class.
        /// </summary>
        /// <param name="_distance">The maximum distance to search for objects.</param>
        public ObjectInRangeSearcher(float _distance)
        {
            distance = _distance;
            distanceSquared = _distance * _distance;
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

            return true;
        }

        /// <summary>
        /// Checks whether the target is a valid result of the search
        /// </summary>
        public override bool Match(ThreadSafeObjectHandle _targetObj)
        {
            // A zero range matches nothing, not even objects at exactly the search position.
            if (distanceSquared == 0)
                return false;

            Vec3? worldPos = ObjectHelpers.GetWorldPosition(_targetObj);
            if (worldPos == null)
                return false;

            Vec2 targetPos = new Vec2(worldPos.Value);

            if (searchPos.DistanceSquared(targetPos) > distanceSquared)
                return false;

            return true;
        }
    }


}
