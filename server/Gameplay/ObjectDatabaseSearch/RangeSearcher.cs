/*
 * Matches objects within a horizontal radius of a center point, comparing squared distances so no
 * square root is taken. A Vec3 center is flattened to Vec2, both in the constructor and in the
 * Center setter. Range and Center can only be written, while SearchRange and SearchCenter read
 * back the same stored values. Equality and hashing combine range and center.
 */
namespace Gameplay.ObjectDatabaseSearch
{
    using CoreUtil;
    using CoreUtil.ShardEngineMath;
    using System;
    using CoreUtil.LuaCustomAttributes;

    [LuaClass(Name="SearchRange")]
    public class RangeSearcher : ObjectSearcher
    {
        private float range;
        private Vec2 center;

        public RangeSearcher(Vec3 _center, float _range)
        {
            this.range = _range;
            this.center = new Vec2(_center);
        }

        public RangeSearcher(Vec2 _center, float _range)
        {
            this.range = _range;
            this.center = _center;
        }

        public override bool Equals(object obj)
        {
            RangeSearcher searcher = obj as RangeSearcher;
            if (searcher == null)
            {
                return false;
            }
            return ((this.range == searcher.range) && (this.center == searcher.center));
        }

        public override int GetHashCode()
        {
            return (this.range.GetHashCode() ^ this.center.GetHashCode());
        }

        public override bool Match(ThreadSafeObjectHandle _targetObj)
        {
            // A zero range matches nothing, not even an object standing exactly on the center.
            if (this.range == 0f)
            {
                return false;
            }
            Vec3? worldPosition = _targetObj.GetWorldPosition();
            // Example: center (0,0), range 5 and a flattened position (3,4) give a squared
            // distance of 25, which is at most 25, so the object matches; an object with no
            // position never does.
            return (worldPosition.HasValue && (this.center.DistanceSquared(new Vec2(worldPosition.Value)) <= (this.range * this.range)));
        }

        public float Range
        {
            set
            {
                this.range = value;
            }
        }

        public Vec3 Center
        {
            set
            {
                this.center = new Vec2(value);
            }
        }

        public override float SearchRange
        {
            get
            {
                return this.range;
            }
        }

        public override Vec2 SearchCenter
        {
            get
            {
                return this.center;
            }
        }
    }
}
