// Stand-in for XNA 4.0 (Microsoft.Xna.Framework): Quaternion (X, Y, Z vector part, W scalar part) for rotations.
using System;
using System.Globalization;

namespace Microsoft.Xna.Framework
{
    [Serializable]
    public struct Quaternion : IEquatable<Quaternion>
    {
        public float X;
        public float Y;
        public float Z;
        public float W;

        public Quaternion(float x, float y, float z, float w) { X = x; Y = y; Z = z; W = w; }

        public static Quaternion Identity { get { return new Quaternion(0f, 0f, 0f, 1f); } }

        // Roll about Z, then pitch about X, then yaw about Y (as XNA).
        public static Quaternion CreateFromYawPitchRoll(float yaw, float pitch, float roll)
        {
            double sy = Math.Sin(yaw * 0.5), cy = Math.Cos(yaw * 0.5);
            double sp = Math.Sin(pitch * 0.5), cp = Math.Cos(pitch * 0.5);
            double sr = Math.Sin(roll * 0.5), cr = Math.Cos(roll * 0.5);
            return new Quaternion((float)(cy * sp * cr + sy * cp * sr),
                                  (float)(sy * cp * cr - cy * sp * sr),
                                  (float)(cy * cp * sr - sy * sp * cr),
                                  (float)(cy * cp * cr + sy * sp * sr));
        }

        // The rotation part of the matrix (assumed orthonormal, no scale) as a unit quaternion.
        public static Quaternion CreateFromRotationMatrix(Matrix matrix)
        {
            Matrix m = matrix;
            float trace = m.M11 + m.M22 + m.M33;
            if (trace > 0f)
            {
                float s = (float)Math.Sqrt(trace + 1f), h = 0.5f / s;
                return new Quaternion((m.M23 - m.M32) * h, (m.M31 - m.M13) * h, (m.M12 - m.M21) * h, s * 0.5f);
            }
            if (m.M11 >= m.M22 && m.M11 >= m.M33)
            {
                float s = (float)Math.Sqrt(1f + m.M11 - m.M22 - m.M33), h = 0.5f / s;
                return new Quaternion(s * 0.5f, (m.M12 + m.M21) * h, (m.M13 + m.M31) * h, (m.M23 - m.M32) * h);
            }
            if (m.M22 > m.M33)
            {
                float s = (float)Math.Sqrt(1f + m.M22 - m.M11 - m.M33), h = 0.5f / s;
                return new Quaternion((m.M21 + m.M12) * h, s * 0.5f, (m.M32 + m.M23) * h, (m.M31 - m.M13) * h);
            }
            {
                float s = (float)Math.Sqrt(1f + m.M33 - m.M11 - m.M22), h = 0.5f / s;
                return new Quaternion((m.M31 + m.M13) * h, (m.M32 + m.M23) * h, s * 0.5f, (m.M12 - m.M21) * h);
            }
        }

        public static Quaternion Normalize(Quaternion quaternion)
        {
            Quaternion q = quaternion;
            float f = 1f / (float)Math.Sqrt(q.X * q.X + q.Y * q.Y + q.Z * q.Z + q.W * q.W);
            return new Quaternion(q.X * f, q.Y * f, q.Z * f, q.W * f);
        }

        // Hamilton product: the rotation quaternion2 followed by quaternion1.
        public static Quaternion operator *(Quaternion quaternion1, Quaternion quaternion2)
        {
            Quaternion a = quaternion1, b = quaternion2;
            return new Quaternion(a.X * b.W + b.X * a.W + (a.Y * b.Z - a.Z * b.Y),
                                  a.Y * b.W + b.Y * a.W + (a.Z * b.X - a.X * b.Z),
                                  a.Z * b.W + b.Z * a.W + (a.X * b.Y - a.Y * b.X),
                                  a.W * b.W - (a.X * b.X + a.Y * b.Y + a.Z * b.Z));
        }

        public static bool operator ==(Quaternion a, Quaternion b) { return a.X == b.X && a.Y == b.Y && a.Z == b.Z && a.W == b.W; }
        public static bool operator !=(Quaternion a, Quaternion b) { return !(a == b); }

        public bool Equals(Quaternion other) { return this == other; }
        public override bool Equals(object obj) { return obj is Quaternion && this == (Quaternion)obj; }
        public override int GetHashCode() { return X.GetHashCode() ^ (Y.GetHashCode() * 397) ^ (Z.GetHashCode() * 7919) ^ (W.GetHashCode() * 65537); }
        public override string ToString() { return string.Format(CultureInfo.CurrentCulture, "{{X:{0} Y:{1} Z:{2} W:{3}}}", X, Y, Z, W); }
    }
}
