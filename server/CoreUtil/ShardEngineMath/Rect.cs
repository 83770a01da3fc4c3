/*
 * Box and rectangle types for placement tests on the ground plane. A Rect3 keeps eight explicit
 * corners, so it can be turned, moved and scaled one corner at a time. Flatten drops it to a Rect2
 * of its bottom face, which answers point-in-polygon and separating-axis overlap tests. The
 * Rect2's Bounds gives an AARect2 for cheap inclusive checks. All three are protobuf contracts.
 */
using System;
using System.Linq;
using ProtoBuf;

namespace CoreUtil.ShardEngineMath
{
    /// <summary>
    /// A box given by its 8 corners: 0-3 the bottom face (min, +X, +X+Z, +Z), 4-7 the same at the
    /// top. Text form: "minX minY minZ maxX maxY maxZ".
    /// </summary>
    [ProtoContract]
    public struct Rect3
    {
        [ProtoMember(1)] public Vec3[] Corners;

        public Rect3(Vec3[] _corners) { Corners = _corners; }

        public Rect3(Vec3 _min, Vec3 _max)
        {
            Corners = new Vec3[8];
            for (int i = 0; i < 8; i++)
            {
                // Index i%4 of 1 or 2 takes max X, i%4 of 2 or 3 takes max Z, and indices 4 to 7
                // take max Y; for example, corner 6 is (maxX, maxY, maxZ).
                bool x = i % 4 == 1 || i % 4 == 2, z = i % 4 >= 2, y = i >= 4;
                Corners[i] = new Vec3(x ? _max.X : _min.X, y ? _max.Y : _min.Y, z ? _max.Z : _min.Z);
            }
        }

        public Rect3(string _text) : this(FromText(_text)) { }

        private static Vec3[] FromText(string _text)
        {
            // The text "0 0 0 1 2 3" becomes min (0,0,0) and max (1,2,3); any count other than six
            // throws.
            float[] n = Vec3.ParseFloats(_text);
            if (n.Length != 6)
                throw new FormatException("Rect3 needs 6 numbers: " + _text);
            return new Rect3(new Vec3(n[0], n[1], n[2]), new Vec3(n[3], n[4], n[5])).Corners;
        }

        public static Rect3 Zero { get { return new Rect3(Vec3.Zero, Vec3.Zero); } }
        public static Rect3 UnitCube { get { return new Rect3(new Vec3(-0.5f, 0f, -0.5f), new Vec3(0.5f, 1f, 0.5f)); } }

        public Vec3 Center
        {
            get { Vec3 sum = Vec3.Zero; foreach (Vec3 c in Corners) sum = sum + c; return sum * (1f / Corners.Length); }
        }

        public float GetMaxY() { return Corners.Max(c => c.Y); }

        /// <summary>The box turned _degrees about the Y axis through the origin.</summary>
        public Rect3 Rotate(float _degrees) { return new Rect3(Corners.Select(c => c.RotateAroundY(_degrees)).ToArray()); }

        /// <summary>
        /// Rotate turns about the origin, so to turn a box in place, rotate first and Add the
        /// offset after.
        /// </summary>
        public Rect3 Add(Vec3 _offset) { return new Rect3(Corners.Select(c => c + _offset).ToArray()); }

        /// <summary>
        /// Multiplies each corner component-wise, so scaling is also about the origin.
        /// </summary>
        public Rect3 Scale(Vec3 _scale) { return new Rect3(Corners.Select(c => c * _scale).ToArray()); }

        /// <summary>The bottom face on the ground plane.</summary>
        public Rect2 Flatten() { return new Rect2(Corners.Take(4).Select(c => new Vec2(c)).ToArray()); }
    }

    /// <summary>A convex quadrilateral on the ground plane (a turned rectangle).</summary>
    [ProtoContract]
    public struct Rect2
    {
        [ProtoMember(1)] public Vec2[] Corners;

        public Rect2(Vec2[] _corners) { Corners = _corners; }
        /// <summary>
        /// Keeps only the bottom face; the top corners of a box lie over it and add nothing on the
        /// ground plane.
        /// </summary>
        public Rect2(Rect3 _rect) : this(_rect.Flatten().Corners) { }

        public Vec2 Center
        {
            get { Vec2 sum = Vec2.Zero; foreach (Vec2 c in Corners) sum = sum + c; return sum * (1f / Corners.Length); }
        }

        /// <summary>The length of the diagonal of the axis-aligned box around it.</summary>
        public float Diagonal { get { return Bounds.Diagonal; } }

        public AARect2 Bounds
        {
            // Min and max over the corners, so a turned rectangle gets the axis-aligned box that
            // encloses it.
            get { return new AARect2(new Vec2(Corners.Min(c => c.X), Corners.Min(c => c.Z)), new Vec2(Corners.Max(c => c.X), Corners.Max(c => c.Z))); }
        }

        public bool Contains(Vec2 _p)
        {
            // Holds the sign of the first edge the point is not in line with; every later non-zero
            // sign must match it, which works for either winding of the corners.
            int sign = 0;
            for (int i = 0; i < Corners.Length; i++)
            {
                Vec2 a = Corners[i], b = Corners[(i + 1) % Corners.Length];
                // 2D cross product of the edge and the vector to the point. For the square
                // (0,0),(1,0),(1,1),(0,1) and the point (0.5,0.5), the first edge gives 1*0.5 -
                // 0*0.5 = 0.5 and the second gives 0*0.5 - 1*(-0.5) = 0.5, so all signs agree and
                // the point is inside.
                float cross = (b.X - a.X) * (_p.Z - a.Z) - (b.Z - a.Z) * (_p.X - a.X);
                int s = System.Math.Sign(cross);
                if (s != 0 && sign != 0 && s != sign)
                    return false;
                // A zero cross means the point lies on the edge's line and is skipped, so points
                // on the boundary count as inside; an empty corner array contains every point.
                if (s != 0) sign = s;
            }
            return true;
        }

        public bool Contains(Vec3 _p) { return Contains(new Vec2(_p)); }

        /// <summary>Separating-axis test of two convex polygons.</summary>
        public bool Intersects(Rect2 _o) { return !Separated(Corners, _o.Corners) && !Separated(_o.Corners, Corners); }

        private static bool Separated(Vec2[] _a, Vec2[] _b)
        {
            for (int i = 0; i < _a.Length; i++)
            {
                Vec2 e = _a[(i + 1) % _a.Length] - _a[i];
                // The edge's normal; its length does not matter, since both polygons are projected
                // onto the same axis.
                Vec2 axis = new Vec2(-e.Z, e.X);
                float aMin = float.MaxValue, aMax = float.MinValue, bMin = float.MaxValue, bMax = float.MinValue;
                foreach (Vec2 p in _a) { float d = p.X * axis.X + p.Z * axis.Z; aMin = System.Math.Min(aMin, d); aMax = System.Math.Max(aMax, d); }
                foreach (Vec2 p in _b) { float d = p.X * axis.X + p.Z * axis.Z; bMin = System.Math.Min(bMin, d); bMax = System.Math.Max(bMax, d); }
                // The comparisons are strict, so polygons that only touch are not separated and
                // count as intersecting.
                if (aMax < bMin || bMax < aMin)
                    return true;
            }
            return false;
        }
    }

    /// <summary>An axis-aligned rectangle on the ground plane.</summary>
    [ProtoContract]
    public struct AARect2
    {
        [ProtoMember(1)] public Vec2 Min;
        [ProtoMember(2)] public Vec2 Max;

        public AARect2(Vec2 _min, Vec2 _max) { Min = _min; Max = _max; }

        public Vec2 Center { get { return Min.LerpTo(Max, 0.5f); } }
        public float Diagonal { get { return Max.Distance(Min); } }
        public float Width { get { return Max.X - Min.X; } }
        public float Height { get { return Max.Z - Min.Z; } }

        /// <summary>
        /// Edges are inclusive, as in Intersects, so rectangles that share a side intersect.
        /// </summary>
        public bool Contains(Vec2 _p) { return _p.X >= Min.X && _p.X <= Max.X && _p.Z >= Min.Z && _p.Z <= Max.Z; }
        public bool Contains(Vec3 _p) { return Contains(new Vec2(_p)); }

        public bool Intersects(AARect2 _o) { return Min.X <= _o.Max.X && _o.Min.X <= Max.X && Min.Z <= _o.Max.Z && _o.Min.Z <= Max.Z; }
    }
}
