// Stand-in for XNA 4.0 (Microsoft.Xna.Framework): MathHelper constants and the scalar helpers the game calls.
using System;

namespace Microsoft.Xna.Framework
{
    public static class MathHelper
    {
        public const float Pi = (float)Math.PI;
        public const float TwoPi = (float)(Math.PI * 2.0);
        public const float PiOver2 = (float)(Math.PI / 2.0);
        public const float PiOver4 = (float)(Math.PI / 4.0);

        public static float Clamp(float value, float min, float max)
        {
            value = value > max ? max : value;
            return value < min ? min : value;
        }

        public static float Lerp(float value1, float value2, float amount) { return value1 + (value2 - value1) * amount; }

        public static float ToRadians(float degrees) { return (float)(degrees * (Math.PI / 180.0)); }
    }
}
