// Stand-in for XNA 4.0 (Microsoft.Xna.Framework.Graphics): the display adapter. Its current mode is the
// real screen's size; its modes are that mode plus the common 16:9 modes not larger than it.
using System;
using System.Collections;
using System.Collections.Generic;

namespace Microsoft.Xna.Framework.Graphics
{
    public class DisplayMode
    {
        internal DisplayMode(int width, int height, SurfaceFormat format)
        {
            Width = width; Height = height; Format = format;
        }

        public int Width { get; private set; }
        public int Height { get; private set; }
        public SurfaceFormat Format { get; private set; }
        public float AspectRatio { get { return Height == 0 ? 0f : (float)Width / Height; } }

        public static bool operator ==(DisplayMode left, DisplayMode right)
        {
            if (ReferenceEquals(left, right)) return true;
            if ((object)left == null || (object)right == null) return false;
            return left.Width == right.Width && left.Height == right.Height && left.Format == right.Format;
        }

        public static bool operator !=(DisplayMode left, DisplayMode right) { return !(left == right); }

        public override bool Equals(object obj) { return this == obj as DisplayMode; }

        public override int GetHashCode() { return (Width * 7919 + Height) * 31 + (int)Format; }

        public override string ToString() { return "{Width:" + Width + " Height:" + Height + " Format:" + Format + "}"; }
    }

    public class DisplayModeCollection : IEnumerable<DisplayMode>
    {
        private readonly List<DisplayMode> mModes;

        internal DisplayModeCollection(List<DisplayMode> modes) { mModes = modes; }

        public IEnumerator<DisplayMode> GetEnumerator() { return mModes.GetEnumerator(); }

        IEnumerator IEnumerable.GetEnumerator() { return GetEnumerator(); }
    }

    public sealed class GraphicsAdapter
    {
        private static readonly int[,] sCommonModes =
            { { 1280, 720 }, { 1366, 768 }, { 1600, 900 }, { 1920, 1080 }, { 2560, 1440 }, { 3840, 2160 } };
        private static GraphicsAdapter sDefault;

        private GraphicsAdapter() { }

        public static GraphicsAdapter DefaultAdapter
        {
            get { return sDefault ?? (sDefault = new GraphicsAdapter()); }
        }

        public DisplayMode CurrentDisplayMode
        {
            get
            {
                System.Drawing.Rectangle b = System.Windows.Forms.Screen.PrimaryScreen.Bounds;
                return new DisplayMode(b.Width, b.Height, SurfaceFormat.Color);
            }
        }

        // Sorted from the smallest to the largest mode, as the game expects its largest mode last.
        public DisplayModeCollection SupportedDisplayModes
        {
            get
            {
                DisplayMode current = CurrentDisplayMode;
                List<DisplayMode> modes = new List<DisplayMode> { current };
                // Only the current screen size and those fixed 16:9 sizes that fit inside it are
                // listed, whatever the hardware supports, unlike XNA, which asks the adapter for
                // its modes; a common size equal to the current one is listed once.
                for (int i = 0; i < sCommonModes.GetLength(0); i++)
                {
                    int w = sCommonModes[i, 0], h = sCommonModes[i, 1];
                    if (w <= current.Width && h <= current.Height && (w != current.Width || h != current.Height))
                        modes.Add(new DisplayMode(w, h, SurfaceFormat.Color));
                }
                modes.Sort((a, b) => a.Width != b.Width ? a.Width.CompareTo(b.Width) : a.Height.CompareTo(b.Height));
                return new DisplayModeCollection(modes);
            }
        }
    }

    public class NoSuitableGraphicsDeviceException : Exception
    {
        public NoSuitableGraphicsDeviceException() { }
    }
}
