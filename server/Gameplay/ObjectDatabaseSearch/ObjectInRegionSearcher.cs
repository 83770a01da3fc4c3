using CoreUtil.LuaCustomAttributes;
using CoreUtil.ShardEngineMath;

namespace Gameplay.ObjectDatabaseSearch
{
    /// <summary>
    /// Searchs for all objects in the given region
    /// </summary>
    [LuaClass(Name = "SearchRegion")]
    public class ObjectInRegionSearcher : ObjectSearcher
    {
        string regionName;
        GameRegion regionRef;
        bool includeCloaked;

        ThreadSafeObjectHandle sourceObj;

        /// <summary>
        /// The max search range of the searcher
        /// </summary>
        public override float SearchRange
        {
            get
            {
                if (regionRef == null)
                    return 0;

                // Half the larger side plus one gives a circle radius around the bounds center.
                // For example, a 40 by 10 box gives 21. This covers the box edges but not its
                // corners; Contains makes the final decision.
                if (regionRef.OuterBounds.Height > regionRef.OuterBounds.Width)
                    return regionRef.OuterBounds.Height/2 + 1;
                else
                    return regionRef.OuterBounds.Width/2 + 1;
            }
        }

        /// <summary>
        /// Gets the center of the search point of the search
        /// </summary>
        public override Vec2 SearchCenter
        {
            get
            {
                if (regionRef == null)
                    return Vec2.Zero;

                return regionRef.OuterBounds.Center;
            }
        }

        /// <summary>
        /// Initializes a new instance of the ObjectInRegionSearcher class.
        /// </summary>
        /// <param name="_regionName">The name of the region</param>
        /// <param name="_includeCloaked">Whether to include cloaked objects in the search.</param>
        public ObjectInRegionSearcher(string _regionName, bool _includeCloaked = false)
        {
            regionName = _regionName;
            includeCloaked = _includeCloaked;
        }

        /// <summary>
        /// Initializes the search for a new requester
        /// </summary>
        public override bool NewSearch(ThreadSafeObjectHandle _sourceObj)
        {
            // The region is looked up again by name on every search, so a region that has been
            // renamed or removed makes NewSearch fail.
            regionRef = ObjectDatabase.Instance.WorldDataManagerRef.GetRegion(regionName);
            if(regionRef == null)
                return false;

            sourceObj = _sourceObj;
            return true;
        }

        /// <summary>
        /// Checks whether the target is a valid result of the search
        /// </summary>
        public override bool Match(ThreadSafeObjectHandle _targetObj)
        {
            // The cheap visibility test runs before the position read and the region containment
            // test.
            if (!includeCloaked)
            {
                if (ObjectHelpers.CanBeSeen(_targetObj, sourceObj) == false)
                    return false;
            }

            Vec3? worldPos = ObjectHelpers.GetWorldPosition(_targetObj);
            if (worldPos == null)
                return false;

            // regionRef is only set by a successful NewSearch, so Match must not run unless
            // NewSearch returned true.
            return regionRef.Contains(worldPos.Value);
        }
    }

    /// <summary>
    /// Searchs for all mobiles in the given region
    /// </summary>
    [LuaClass(Name = "SearchMobileInRegion")]
    public class MobileInRegionSearcher : ObjectSearcher
    {
        string regionName;
        GameRegion regionRef;

        bool includeCloaked;

        ThreadSafeObjectHandle sourceObj;

        /// <summary>
        /// The max search range of the searcher
        /// </summary>
        public override float SearchRange
        {
            get
            {
                if (regionRef == null)
                    return 0;

                if (regionRef.OuterBounds.Height > regionRef.OuterBounds.Width)
                    return regionRef.OuterBounds.Height / 2 + 1;
                else
                    return regionRef.OuterBounds.Width / 2 + 1;
            }
        }

        /// <summary>
        /// Gets the center of the search point of the search
        /// </summary>
        public override Vec2 SearchCenter
        {
            get
            {
                if (regionRef == null)
                    return Vec2.Zero;

                return regionRef.OuterBounds.Center;
            }
        }

        /// <summary>
        /// Initializes a new instance of the MobileInRegionSearcher class.
        /// </summary>
        /// <param name="_regionName">The name of the region</param>
        /// <param name="_includeCloaked">Whether to include cloaked mobiles in the search.</param>
        public MobileInRegionSearcher(string _regionName, bool _includeCloaked = false)
        {
            regionName = _regionName;
            includeCloaked = _includeCloaked;
        }

        /// <summary>
        /// Initializes the search for a new requester
        /// </summary>
        public override bool NewSearch(ThreadSafeObjectHandle _sourceObj)
        {
            regionRef = ObjectDatabase.Instance.WorldDataManagerRef.GetRegion(regionName);
            if (regionRef == null)
                return false;

            sourceObj = _sourceObj;

            return true;
        }

        /// <summary>
        /// Checks whether the target is a valid result of the search
        /// </summary>
        public override bool Match(ThreadSafeObjectHandle _targetObj)
        {
            // A mobile is identified here by having a mobile position component, not by
            // ObjectHelpers.IsMobile as in the range searchers.
            if (!_targetObj.HasComponentModelType(typeof(MobilePositionComponentModel)))
                return false;

            if (!includeCloaked)
            {
                if (ObjectHelpers.CanBeSeen(_targetObj, sourceObj) == false)
                    return false;
            }

            Vec3? worldPos = ObjectHelpers.GetWorldPosition(_targetObj);
            if (worldPos == null)
                return false;

            if (!regionRef.Contains(worldPos.Value))
                return false;

            return true;
        }
    }
}
