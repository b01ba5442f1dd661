// Stand-in for XNA 4.0 (Microsoft.Xna.Framework): Color, a packed 32-bit RGBA colour (R in the lowest byte, as XNA's
// PackedValue), with the constructors and named colours (non-premultiplied, A = 255) the game uses.
using System;
using System.Globalization;

namespace Microsoft.Xna.Framework
{
    [Serializable]
    public struct Color : IEquatable<Color>
    {
        private uint packedValue;

        public Color(int r, int g, int b) : this(r, g, b, 255) { }

        public Color(int r, int g, int b, int alpha)
        {
            packedValue = (uint)Clamp(r) | ((uint)Clamp(g) << 8) | ((uint)Clamp(b) << 16) | ((uint)Clamp(alpha) << 24);
        }

        private static int Clamp(int value) { return value < 0 ? 0 : (value > 255 ? 255 : value); }

        public uint PackedValue { get { return packedValue; } set { packedValue = value; } }

        public byte R { get { return (byte)packedValue; } set { packedValue = (packedValue & 0xFFFFFF00u) | value; } }
        public byte G { get { return (byte)(packedValue >> 8); } set { packedValue = (packedValue & 0xFFFF00FFu) | ((uint)value << 8); } }
        public byte B { get { return (byte)(packedValue >> 16); } set { packedValue = (packedValue & 0xFF00FFFFu) | ((uint)value << 16); } }
        public byte A { get { return (byte)(packedValue >> 24); } set { packedValue = (packedValue & 0x00FFFFFFu) | ((uint)value << 24); } }

        public static Color Lerp(Color value1, Color value2, float amount)
        {
            return new Color((int)MathHelper.Lerp(value1.R, value2.R, amount), (int)MathHelper.Lerp(value1.G, value2.G, amount),
                             (int)MathHelper.Lerp(value1.B, value2.B, amount), (int)MathHelper.Lerp(value1.A, value2.A, amount));
        }

        public static Color Transparent { get { return new Color(0, 0, 0, 0); } }
        public static Color Black { get { return new Color(0, 0, 0); } }
        public static Color White { get { return new Color(255, 255, 255); } }
        public static Color Red { get { return new Color(255, 0, 0); } }
        public static Color Green { get { return new Color(0, 128, 0); } }
        public static Color Blue { get { return new Color(0, 0, 255); } }
        public static Color Yellow { get { return new Color(255, 255, 0); } }
        public static Color Orange { get { return new Color(255, 165, 0); } }
        public static Color DarkGray { get { return new Color(169, 169, 169); } }
        public static Color DimGray { get { return new Color(105, 105, 105); } }
        public static Color LightGray { get { return new Color(211, 211, 211); } }
        public static Color SlateBlue { get { return new Color(106, 90, 205); } }

        public static bool operator ==(Color a, Color b) { return a.packedValue == b.packedValue; }
        public static bool operator !=(Color a, Color b) { return a.packedValue != b.packedValue; }

        public bool Equals(Color other) { return packedValue == other.packedValue; }
        public override bool Equals(object obj) { return obj is Color && Equals((Color)obj); }
        public override int GetHashCode() { return packedValue.GetHashCode(); }
        public override string ToString() { return string.Format(CultureInfo.CurrentCulture, "{{R:{0} G:{1} B:{2} A:{3}}}", R, G, B, A); }
    }
}
