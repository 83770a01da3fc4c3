/*
 * Value types for positions. Vec2 is a point on the ground plane named X and Z, and Vec3 adds the
 * height Y. Both share one heading convention, degrees clockwise from +Z seen from above, which
 * Heading computes and Project and RotateAroundY follow. Text forms use the invariant culture, and
 * protobuf contracts let the types be sent as they are. ShardRand and DateTimeHelpers are small
 * shared helpers.
 */
using System;
using System.Globalization;
using ProtoBuf;

namespace CoreUtil.ShardEngineMath
{
    /// <summary>A point on the ground plane (X, Z).</summary>
    [ProtoContract]
    public struct Vec2 : IEquatable<Vec2>
    {
        [ProtoMember(1)] public float X;
        [ProtoMember(2)] public float Z;

        public Vec2(float _x, float _z) { X = _x; Z = _z; }
        public Vec2(double _x, double _z) : this((float)_x, (float)_z) { }
        /// <summary>
        /// Takes x, y and z but keeps only x and z, so the height is dropped.
        /// </summary>
        public Vec2(float _x, float _y, float _z) : this(_x, _z) { }
        public Vec2(Vec3 _v) : this(_v.X, _v.Z) { }

        public static readonly Vec2 Zero = new Vec2(0f, 0f);

        public float DistanceSquared(Vec2 _o) { float dx = X - _o.X, dz = Z - _o.Z; return dx * dx + dz * dz; }
        public float Distance(Vec2 _o) { return (float)System.Math.Sqrt(DistanceSquared(_o)); }

        /// <summary>Heading from here to the target, degrees clockwise from +Z.</summary>
        public float YAngleTo(Vec2 _o) { return Vec3.Heading(_o.X - X, _o.Z - Z); }

        public Vec2 LerpTo(Vec2 _o, float _t) { return new Vec2(X + (_o.X - X) * _t, Z + (_o.Z - Z) * _t); }

        public static Vec2 operator +(Vec2 _a, Vec2 _b) { return new Vec2(_a.X + _b.X, _a.Z + _b.Z); }
        public static Vec2 operator -(Vec2 _a, Vec2 _b) { return new Vec2(_a.X - _b.X, _a.Z - _b.Z); }
        public static Vec2 operator *(Vec2 _a, float _s) { return new Vec2(_a.X * _s, _a.Z * _s); }
        /// <summary>
        /// Exact float equality with no tolerance, so values that differ only by rounding are
        /// unequal.
        /// </summary>
        public static bool operator ==(Vec2 _a, Vec2 _b) { return _a.X == _b.X && _a.Z == _b.Z; }
        public static bool operator !=(Vec2 _a, Vec2 _b) { return !(_a == _b); }
        public bool Equals(Vec2 _o) { return this == _o; }
        public override bool Equals(object _o) { return _o is Vec2 v && this == v; }
        public override int GetHashCode() { return HashCode.Combine(X, Z); }
        /// <summary>
        /// Writes two numbers only, so ConvertFrom, which needs three, cannot read it back.
        /// </summary>
        public override string ToString() { return X.ToString(CultureInfo.InvariantCulture) + "," + Z.ToString(CultureInfo.InvariantCulture); }
    }

    [ProtoContract]
    public struct Vec3 : IEquatable<Vec3>
    {
        [ProtoMember(1)] public float X;
        [ProtoMember(2)] public float Y;
        [ProtoMember(3)] public float Z;

        public Vec3(float _x, float _y, float _z) { X = _x; Y = _y; Z = _z; }
        public Vec3(double _x, double _y, double _z) : this((float)_x, (float)_y, (float)_z) { }
        /// <summary>
        /// Places the ground point at height 0.
        /// </summary>
        public Vec3(Vec2 _v) : this(_v.X, 0f, _v.Z) { }
        public Vec3(Vec3 _v) : this(_v.X, _v.Y, _v.Z) { }

        public static readonly Vec3 Zero = new Vec3(0f, 0f, 0f);
        public static readonly Vec3 One = new Vec3(1f, 1f, 1f);

        /// <summary>Parses "x,y,z" (commas or spaces).</summary>
        public static Vec3 ConvertFrom(string _text)
        {
            float[] n = ParseFloats(_text);
            if (n.Length != 3)
                throw new FormatException("Vec3 needs 3 numbers: " + _text);
            return new Vec3(n[0], n[1], n[2]);
        }

        internal static float[] ParseFloats(string _text)
        {
            // Commas and whitespace both split, and empty pieces are dropped, so "1, 2 ,3" gives
            // three numbers; any piece that is not a number makes float.Parse throw.
            string[] parts = _text.Split(new[] { ',', ' ', '\t', '\n', '\r' }, StringSplitOptions.RemoveEmptyEntries);
            return Array.ConvertAll(parts, p => float.Parse(p, CultureInfo.InvariantCulture));
        }

        /// <summary>Degrees clockwise from +Z, in [0, 360).</summary>
        internal static float Heading(float _dx, float _dz)
        {
            // Atan2 gets dx first and dz second, so the angle is measured from +Z toward +X: dx=1,
            // dz=0 gives 90, and dx=0, dz=-1 gives 180.
            float angle = (float)(System.Math.Atan2(_dx, _dz) * 180.0 / System.Math.PI);
            // Atan2 returns values in (-180, 180]; negatives are shifted up, so dx=-1, dz=0 gives
            // -90 and then 270.
            return angle < 0 ? angle + 360f : angle;
        }

        /// <summary>
        /// False when any component is NaN or either infinity.
        /// </summary>
        public bool IsValid() { return float.IsFinite(X) && float.IsFinite(Y) && float.IsFinite(Z); }

        public float DistanceSquared(Vec3 _o) { float dx = X - _o.X, dy = Y - _o.Y, dz = Z - _o.Z; return dx * dx + dy * dy + dz * dz; }
        public float Distance(Vec3 _o) { return (float)System.Math.Sqrt(DistanceSquared(_o)); }

        /// <summary>Squared distance on the ground plane.</summary>
        public float Distance2Squared(Vec3 _o) { float dx = X - _o.X, dz = Z - _o.Z; return dx * dx + dz * dz; }

        public float YAngleTo(Vec3 _o) { return Heading(_o.X - X, _o.Z - Z); }

        /// <summary>
        /// A t of 0 gives this vector and 1 gives _o; values outside 0 to 1 extrapolate.
        /// </summary>
        public Vec3 LerpTo(Vec3 _o, float _t) { return this + (_o - this) * _t; }

        /// <summary>The point _distance away along the heading _yAngle (degrees clockwise from +Z).</summary>
        public Vec3 Project(float _yAngle, float _distance)
        {
            double rad = _yAngle * System.Math.PI / 180.0;
            // Sine moves X and cosine moves Z, matching Heading: from the origin, Project(90, 2)
            // gives (2, Y, 0). Y is kept.
            return new Vec3(X + (float)(System.Math.Sin(rad) * _distance), Y, Z + (float)(System.Math.Cos(rad) * _distance));
        }

        /// <summary>Turns the vector _degrees clockwise (seen from above) about the Y axis.</summary>
        public Vec3 RotateAroundY(float _degrees)
        {
            double rad = _degrees * System.Math.PI / 180.0;
            float c = (float)System.Math.Cos(rad), s = (float)System.Math.Sin(rad);
            // For (0, 0, 1) turned 90 degrees, c is about 0 and s is 1, giving (1, 0, 0): +Z turns
            // to +X, the same way headings grow.
            return new Vec3(X * c + Z * s, Y, Z * c - X * s);
        }

        public static Vec3 operator +(Vec3 _a, Vec3 _b) { return new Vec3(_a.X + _b.X, _a.Y + _b.Y, _a.Z + _b.Z); }
        public static Vec3 operator -(Vec3 _a, Vec3 _b) { return new Vec3(_a.X - _b.X, _a.Y - _b.Y, _a.Z - _b.Z); }
        public static Vec3 operator *(Vec3 _a, float _s) { return new Vec3(_a.X * _s, _a.Y * _s, _a.Z * _s); }
        /// <summary>
        /// Component-wise product, used by Rect3.Scale.
        /// </summary>
        public static Vec3 operator *(Vec3 _a, Vec3 _b) { return new Vec3(_a.X * _b.X, _a.Y * _b.Y, _a.Z * _b.Z); }
        public static bool operator ==(Vec3 _a, Vec3 _b) { return _a.X == _b.X && _a.Y == _b.Y && _a.Z == _b.Z; }
        public static bool operator !=(Vec3 _a, Vec3 _b) { return !(_a == _b); }
        public bool Equals(Vec3 _o) { return this == _o; }
        public override bool Equals(object _o) { return _o is Vec3 v && this == v; }
        public override int GetHashCode() { return HashCode.Combine(X, Y, Z); }
        public override string ToString()
        {
            // Comma-separated in the invariant culture, the form ConvertFrom reads.
            return string.Join(",", X.ToString(CultureInfo.InvariantCulture), Y.ToString(CultureInfo.InvariantCulture), Z.ToString(CultureInfo.InvariantCulture));
        }
    }

    public static class ShardRand
    {
        private static readonly Random random = new Random();

        /// <summary>
        /// System.Random is not thread-safe, so every call locks the one shared instance.
        /// </summary>
        public static double NextDouble() { lock (random) return random.NextDouble(); }
    }

    public static class DateTimeHelpers
    {
        public static long ToUnixTime(this DateTime _time)
        {
            // ToUniversalTime treats a time of unspecified kind as local; the result is whole
            // seconds since the Unix epoch.
            return new DateTimeOffset(_time.ToUniversalTime()).ToUnixTimeSeconds();
        }
    }
}
