/*
 * Matches objects whose flattened world position lies inside a Rect2 area, leaving the test to
 * Rect2.Contains. The caller is given a bounding circle at the area's Center whose radius is half
 * its Diagonal. Equality and hashing follow the area alone.
 */
namespace Gameplay.ObjectDatabaseSearch
{
    using CoreUtil;
    using CoreUtil.ShardEngineMath;
    using System;
    using CoreUtil.LuaCustomAttributes;

    [LuaClass(Name="SearchRect")]
    public class RectSearcher : ObjectSearcher
    {
        private Rect2 area;

        public RectSearcher(Rect2 _area)
        {
            this.area = _area;
        }

        public override bool Equals(object obj)
        {
            RectSearcher searcher = obj as RectSearcher;
            if (searcher == null)
            {
                return false;
            }
            return this.area.Equals(searcher.area);
        }

        public override int GetHashCode()
        {
            return this.area.GetHashCode();
        }

        public override bool Match(ThreadSafeObjectHandle _targetObj)
        {
            Vec3? worldPosition = _targetObj.GetWorldPosition();
            // The containment test runs only when the object has a world position; without one the
            // match fails.
            return (worldPosition.HasValue && this.area.Contains(new Vec2(worldPosition.Value)));
        }

        public override float SearchRange
        {
            get
            {
                return (this.area.Diagonal / 2f);
            }
        }

        public override Vec2 SearchCenter
        {
            get
            {
                return this.area.Center;
            }
        }
    }
}
