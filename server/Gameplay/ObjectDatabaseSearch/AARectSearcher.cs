/*
 * Matches objects whose world position, flattened to two dimensions, lies inside an axis-aligned
 * AARect2 area. The search bounds it reports are a circle centred on the area's Center with a
 * radius of half its Diagonal. Equality and hashing depend only on the area, so two searchers over
 * the same rectangle compare equal.
 */
namespace Gameplay.ObjectDatabaseSearch
{
    using CoreUtil;
    using CoreUtil.ShardEngineMath;
    using System;
    using CoreUtil.LuaCustomAttributes;

    [LuaClass(Name="SearchAARect")]
    public class AARectSearcher : ObjectSearcher
    {
        private AARect2 area;

        public AARectSearcher(AARect2 _area)
        {
            this.area = _area;
        }

        public override bool Equals(object obj)
        {
            AARectSearcher searcher = obj as AARectSearcher;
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
            // An object without a world position is rejected; otherwise its Vec3 position is
            // reduced to a Vec2 before the containment test.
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
