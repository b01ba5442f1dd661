// Stand-in for XNA 4.0 (Microsoft.Xna.Framework): Vector3, a 3D float vector (right-handed, row vector: v * M).
using System;
using System.Globalization;

namespace Microsoft.Xna.Framework
{
    [Serializable]
    public struct Vector3 : IEquatable<Vector3>
    {
        public float X;
        public float Y;
        public float Z;

        public Vector3(float x, float y, float z) { X = x; Y = y; Z = z; }

        public static Vector3 Zero { get { return new Vector3(); } }
        public static Vector3 Up { get { return new Vector3(0f, 1f, 0f); } }
        public static Vector3 Backward { get { return new Vector3(0f, 0f, 1f); } }

        public float Length() { return (float)Math.Sqrt(X * X + Y * Y + Z * Z); }

        public void Normalize() { this = Normalize(this); }

        public static Vector3 Normalize(Vector3 value)
        {
            float f = 1f / value.Length();
            return new Vector3(value.X * f, value.Y * f, value.Z * f);
        }

        public static float Distance(Vector3 value1, Vector3 value2) { return (value1 - value2).Length(); }

        public static float Dot(Vector3 value1, Vector3 value2) { return value1.X * value2.X + value1.Y * value2.Y + value1.Z * value2.Z; }

        public static Vector3 Cross(Vector3 vector1, Vector3 vector2)
        {
            return new Vector3(vector1.Y * vector2.Z - vector1.Z * vector2.Y,
                               vector1.Z * vector2.X - vector1.X * vector2.Z,
                               vector1.X * vector2.Y - vector1.Y * vector2.X);
        }

        public static Vector3 Lerp(Vector3 value1, Vector3 value2, float amount)
        {
            return new Vector3(MathHelper.Lerp(value1.X, value2.X, amount), MathHelper.Lerp(value1.Y, value2.Y, amount), MathHelper.Lerp(value1.Z, value2.Z, amount));
        }

        // Position transform: (x, y, z, 1) * matrix, no division by w (as XNA).
        public static Vector3 Transform(Vector3 position, Matrix matrix)
        {
            return new Vector3(position.X * matrix.M11 + position.Y * matrix.M21 + position.Z * matrix.M31 + matrix.M41,
                               position.X * matrix.M12 + position.Y * matrix.M22 + position.Z * matrix.M32 + matrix.M42,
                               position.X * matrix.M13 + position.Y * matrix.M23 + position.Z * matrix.M33 + matrix.M43);
        }

        public static Vector3 TransformNormal(Vector3 normal, Matrix matrix)
        {
            return new Vector3(normal.X * matrix.M11 + normal.Y * matrix.M21 + normal.Z * matrix.M31,
                               normal.X * matrix.M12 + normal.Y * matrix.M22 + normal.Z * matrix.M32,
                               normal.X * matrix.M13 + normal.Y * matrix.M23 + normal.Z * matrix.M33);
        }

        // Rotation by a quaternion: q * v * conjugate(q).
        public static Vector3 Transform(Vector3 value, Quaternion rotation)
        {
            return TransformNormal(value, Matrix.CreateFromQuaternion(rotation));
        }

        public static Vector3 operator +(Vector3 value1, Vector3 value2) { return new Vector3(value1.X + value2.X, value1.Y + value2.Y, value1.Z + value2.Z); }
        public static Vector3 operator -(Vector3 value1, Vector3 value2) { return new Vector3(value1.X - value2.X, value1.Y - value2.Y, value1.Z - value2.Z); }
        public static Vector3 operator -(Vector3 value) { return new Vector3(-value.X, -value.Y, -value.Z); }
        public static Vector3 operator *(Vector3 value1, Vector3 value2) { return new Vector3(value1.X * value2.X, value1.Y * value2.Y, value1.Z * value2.Z); }
        public static Vector3 operator *(Vector3 value, float scaleFactor) { return new Vector3(value.X * scaleFactor, value.Y * scaleFactor, value.Z * scaleFactor); }
        public static Vector3 operator *(float scaleFactor, Vector3 value) { return value * scaleFactor; }
        public static Vector3 operator /(Vector3 value1, float divider) { float f = 1f / divider; return new Vector3(value1.X * f, value1.Y * f, value1.Z * f); }

        public static bool operator ==(Vector3 value1, Vector3 value2) { return value1.X == value2.X && value1.Y == value2.Y && value1.Z == value2.Z; }
        public static bool operator !=(Vector3 value1, Vector3 value2) { return !(value1 == value2); }

        public bool Equals(Vector3 other) { return this == other; }
        public override bool Equals(object obj) { return obj is Vector3 && this == (Vector3)obj; }
        /// <summary>
        /// Hash values differ from XNA's, which adds the three components' hash codes; here Y's and
        /// Z's hashes are scaled by 397 and 7919 and XORed in, and equal vectors still hash alike.
        /// </summary>
        public override int GetHashCode() { return X.GetHashCode() ^ (Y.GetHashCode() * 397) ^ (Z.GetHashCode() * 7919); }
        public override string ToString() { return string.Format(CultureInfo.CurrentCulture, "{{X:{0} Y:{1} Z:{2}}}", X, Y, Z); }
    }
}
