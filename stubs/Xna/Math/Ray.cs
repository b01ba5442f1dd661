// Stand-in for XNA 4.0 (Microsoft.Xna.Framework): Ray (Position, Direction) and its box test, used for mouse picking.
using System;
using System.Globalization;

namespace Microsoft.Xna.Framework
{
    [Serializable]
    public struct Ray : IEquatable<Ray>
    {
        public Vector3 Position;
        public Vector3 Direction;

        public Ray(Vector3 position, Vector3 direction) { Position = position; Direction = direction; }

        // Slab method: the ray parameter t (point = Position + t * Direction) where it enters the box,
        // 0 when it starts inside, null when it misses or the box lies behind it.
        public float? Intersects(BoundingBox box)
        {
            float tMin = 0f, tMax = float.MaxValue;
            if (!Slab(Position.X, Direction.X, box.Min.X, box.Max.X, ref tMin, ref tMax)) return null;
            if (!Slab(Position.Y, Direction.Y, box.Min.Y, box.Max.Y, ref tMin, ref tMax)) return null;
            if (!Slab(Position.Z, Direction.Z, box.Min.Z, box.Max.Z, ref tMin, ref tMax)) return null;
            return tMin;
        }

        private static bool Slab(float origin, float direction, float min, float max, ref float tMin, ref float tMax)
        {
            if (Math.Abs(direction) < 1e-6f) return origin >= min && origin <= max;
            float inv = 1f / direction;
            float t1 = (min - origin) * inv, t2 = (max - origin) * inv;
            if (t1 > t2) { float t = t1; t1 = t2; t2 = t; }
            if (t1 > tMin) tMin = t1;
            if (t2 < tMax) tMax = t2;
            return tMin <= tMax;
        }

        public static bool operator ==(Ray a, Ray b) { return a.Position == b.Position && a.Direction == b.Direction; }
        public static bool operator !=(Ray a, Ray b) { return !(a == b); }

        public bool Equals(Ray other) { return this == other; }
        public override bool Equals(object obj) { return obj is Ray && this == (Ray)obj; }
        public override int GetHashCode() { return Position.GetHashCode() ^ (Direction.GetHashCode() * 397); }
        public override string ToString() { return string.Format(CultureInfo.CurrentCulture, "{{Position:{0} Direction:{1}}}", Position, Direction); }
    }
}
