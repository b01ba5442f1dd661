// Stand-in for DPSF (Dynamic Particle System Framework): the helpers the particle systems use: random numbers,
// colour and vector helpers, and orientation arithmetic on quaternions.
using System;
using Microsoft.Xna.Framework;

namespace DPSF
{
    public class RandomNumbers : Random
    {
        // A random value between the two values (in either order).
        public float Between(float fValue1, float fValue2)
        {
            return fValue1 + (fValue2 - fValue1) * (float)NextDouble();
        }

        // A random value from 0 up to (not including) 1.
        public float NextFloat()
        {
            return (float)NextDouble();
        }
    }

    public static class DPSFHelper
    {
        private static readonly RandomNumbers mcRandom = new RandomNumbers();

        // Adds the elapsed time to the time since the last update. True once 1/iUpdatesPerSecond has passed (at
        // every call when it is 0), with fElapsedTimeInSeconds then holding the whole time since the last update.
        internal static bool IsUpdateDue(int iUpdatesPerSecond, ref float fTimeSinceLastUpdate, ref float fElapsedTimeInSeconds)
        {
            if (iUpdatesPerSecond <= 0)
                return true;
            fTimeSinceLastUpdate += fElapsedTimeInSeconds;
            if (fTimeSinceLastUpdate + 0.0001f < 1f / iUpdatesPerSecond)
                return false;
            fElapsedTimeInSeconds = fTimeSinceLastUpdate;
            fTimeSinceLastUpdate = 0f;
            return true;
        }

        public static Color LerpColor(Color c1, Color c2, float fLerpAmount)
        {
            return new Color((int)MathHelper.Lerp(c1.R, c2.R, fLerpAmount), (int)MathHelper.Lerp(c1.G, c2.G, fLerpAmount),
                             (int)MathHelper.Lerp(c1.B, c2.B, fLerpAmount), (int)MathHelper.Lerp(c1.A, c2.A, fLerpAmount));
        }

        // An opaque colour with random red, green and blue.
        public static Color RandomColor()
        {
            return new Color(mcRandom.Next(0, 256), mcRandom.Next(0, 256), mcRandom.Next(0, 256));
        }

        // A direction of length 1, uniformly spread over the sphere.
        public static Vector3 RandomNormalizedVector()
        {
            float fZ = mcRandom.Between(-1f, 1f);
            float fAngle = mcRandom.Between(0f, MathHelper.TwoPi);
            float fRadius = (float)Math.Sqrt(1f - fZ * fZ);
            return new Vector3(fRadius * (float)Math.Cos(fAngle), fRadius * (float)Math.Sin(fAngle), fZ);
        }
    }

    public static class Orientation3D
    {
        // Turns the orientation by the rotation, about the orientation's own axes.
        public static Quaternion Rotate(Matrix sRotationMatrix, Quaternion sOrientation)
        {
            return Quaternion.Normalize(sOrientation * Quaternion.CreateFromRotationMatrix(sRotationMatrix));
        }

        // The orientation whose front (Backward) is the given direction and whose up is as close as possible to sUp.
        internal static Quaternion FromBackwardAndUp(Vector3 sBackward, Vector3 sUp)
        {
            Vector3 sRight = Perpendicular(Vector3.Cross(sUp, sBackward), sBackward);
            return FromAxes(sRight, Vector3.Cross(sBackward, sRight), sBackward);
        }

        // The orientation whose right is the given direction and whose front is as close as possible to sBackward.
        internal static Quaternion FromRightAndBackward(Vector3 sRight, Vector3 sBackward)
        {
            Vector3 sUp = Perpendicular(Vector3.Cross(sBackward, sRight), sRight);
            return FromAxes(sRight, sUp, Vector3.Cross(sRight, sUp));
        }

        // The orientation whose Right, Up and Backward are the given orthonormal directions.
        private static Quaternion FromAxes(Vector3 sRight, Vector3 sUp, Vector3 sBackward)
        {
            Matrix sRotation = Matrix.Identity;
            sRotation.M11 = sRight.X; sRotation.M12 = sRight.Y; sRotation.M13 = sRight.Z;
            sRotation.M21 = sUp.X; sRotation.M22 = sUp.Y; sRotation.M23 = sUp.Z;
            sRotation.M31 = sBackward.X; sRotation.M32 = sBackward.Y; sRotation.M33 = sBackward.Z;
            return Quaternion.Normalize(Quaternion.CreateFromRotationMatrix(sRotation));
        }

        // sCandidate normalised, or when it is (nearly) zero any unit direction perpendicular to sAxis.
        private static Vector3 Perpendicular(Vector3 sCandidate, Vector3 sAxis)
        {
            if (sCandidate.Length() < 0.0001f)
                sCandidate = Vector3.Cross(sAxis, Math.Abs(sAxis.X) < 0.9f ? new Vector3(1f, 0f, 0f) : Vector3.Up);
            return Vector3.Normalize(sCandidate);
        }
    }
}
