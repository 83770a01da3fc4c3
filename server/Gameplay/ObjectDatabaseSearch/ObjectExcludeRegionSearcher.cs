/*
 * Keeps objects whose world position lies outside a named region and rejects those inside it.
 * NewSearch looks up the region by name and must return true before Match is called, because Match
 * reads the stored region. The search area is unbounded, so only the region test narrows results.
 */
using ServerShared;
using CoreUtil.LuaCustomAttributes;
using CoreUtil.ShardEngineMath;

namespace Gameplay.ObjectDatabaseSearch
{
    [LuaClass(Name = "SearchExcludeRegion")]
    public class ObjectExcludeRegionSearcher : ObjectSearcher
    {
        string regionName;
        GameRegion regionRef;
        ThreadSafeObjectHandle sourceObj;

        /// <summary>
        /// Range is the largest float, so distance from the center rejects no candidate.
        /// </summary>
        public override float SearchRange
        {
            get { return float.MaxValue; }
        }

        public override Vec2 SearchCenter
        {
            get { return Vec2.Zero; }
        }

        public ObjectExcludeRegionSearcher(string _regionName)
        {
            regionName = _regionName;
        }

        public override bool NewSearch(ThreadSafeObjectHandle _sourceObj)
        {
            //look up the named region
            regionRef = ObjectDatabase.Instance.WorldDataManagerRef.GetRegion(regionName);

            // An unknown region name ends setup with false rather than leaving a search with no
            // region.
            if (regionRef == null)
                return false;

            sourceObj = _sourceObj;
            return true;
        }

        public override bool Match(ThreadSafeObjectHandle _targetObj)
        {
            Vec3? tmpLoc = ObjectHelpers.GetWorldPosition(_targetObj);

            // An object with no world position cannot be inside the region, so it is kept.
            if (tmpLoc == null)
                return true;

            //if the target is in the region, exclude it
            if (regionRef.Contains(tmpLoc.Value))
                return false;

            return true;
        }
    }
}
