using System.Collections.Generic;
using System.Linq;
using CoreUtil.ShardEngineMath;

namespace Gameplay
{
    /// <summary>A named area of the world: the union of its bounds.</summary>
    public class GameRegion
    {
        public string RegionName;
        private List<Rect2> regionBounds = new List<Rect2>();
        private AARect2 outerBounds;

        public List<Rect2> RegionBounds
        {
            get { return regionBounds; }
            set
            {
                regionBounds = value;
                AARect2[] all = value.Select(r => r.Bounds).ToArray();
                outerBounds = new AARect2(new Vec2(all.Min(b => b.Min.X), all.Min(b => b.Min.Z)), new Vec2(all.Max(b => b.Max.X), all.Max(b => b.Max.Z)));
            }
        }

        /// <summary>The axis-aligned box around all the bounds.</summary>
        public AARect2 OuterBounds { get { return outerBounds; } }

        public bool Contains(Vec3 _location)
        {
            return outerBounds.Contains(_location) && regionBounds.Any(r => r.Contains(_location));
        }
    }
}
