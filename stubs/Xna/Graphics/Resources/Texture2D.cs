// Stand-in for XNA 4.0 textures (Texture, Texture2D, RenderTarget2D, RenderTargetUsage). A texture keeps its
// size, format and pixel data (SetData as XNA's Color or packed int) and writes a
// real JPEG of that data with System.Drawing. Nothing is uploaded or drawn.
using System;
using System.Drawing.Imaging;
using System.IO;
using System.Runtime.InteropServices;

namespace Microsoft.Xna.Framework.Graphics
{
    public abstract class Texture : GraphicsResource
    {
        internal Texture(GraphicsDevice graphicsDevice, SurfaceFormat format) : base(graphicsDevice)
        {
            Format = format;
        }

        public SurfaceFormat Format { get; private set; }
    }

    public class Texture2D : Texture
    {
        // Pixels in XNA's packed Color layout (R in the low byte, A in the high byte); made on first use.
        private uint[] mPixels;

        public Texture2D(GraphicsDevice graphicsDevice, int width, int height)
            : this(graphicsDevice, width, height, false, SurfaceFormat.Color)
        {
        }

        public Texture2D(GraphicsDevice graphicsDevice, int width, int height, bool mipmap, SurfaceFormat format)
            : base(graphicsDevice, format)
        {
            if (width <= 0) throw new ArgumentOutOfRangeException("width");
            if (height <= 0) throw new ArgumentOutOfRangeException("height");
            Width = width;
            Height = height;
        }

        public int Width { get; private set; }
        public int Height { get; private set; }

        private uint[] Pixels
        {
            get
            {
                if (IsDisposed) throw new ObjectDisposedException(GetType().Name);
                if (mPixels == null) mPixels = new uint[Width * Height];
                return mPixels;
            }
        }

        public void SetData<T>(T[] data) where T : struct
        {
            if (data == null) throw new ArgumentNullException("data");
            uint[] pixels = Pixels;
            object array = data;
            if (array is Color[])
            {
                Color[] colors = (Color[])array;
                CheckCount(colors.Length, pixels.Length);
                for (int i = 0; i < pixels.Length; i++) pixels[i] = Pack(colors[i]);
            }
            else if (array is int[])
            {
                int[] ints = (int[])array;
                CheckCount(ints.Length, pixels.Length);
                for (int i = 0; i < pixels.Length; i++) pixels[i] = unchecked((uint)ints[i]);
            }
            else
            {
                throw new ArgumentException("The type " + typeof(T).Name + " does not match the texture format " + Format + ".");
            }
        }

        /// <summary>Writes the texture's pixels as a JPEG image of the given size (scaled by nearest pixel when it differs).</summary>
        public void SaveAsJpeg(Stream stream, int width, int height)
        {
            if (stream == null) throw new ArgumentNullException("stream");
            if (width <= 0) throw new ArgumentOutOfRangeException("width");
            if (height <= 0) throw new ArgumentOutOfRangeException("height");
            uint[] pixels = Pixels;
            // GDI's 32bpp RGB holds B, G, R in memory order; XNA's packed Color holds R, G, B, A. JPEG keeps no alpha.
            int[] row = new int[width];
            using (System.Drawing.Bitmap image = new System.Drawing.Bitmap(width, height, PixelFormat.Format32bppRgb))
            {
                BitmapData bits = image.LockBits(new System.Drawing.Rectangle(0, 0, width, height), ImageLockMode.WriteOnly, PixelFormat.Format32bppRgb);
                try
                {
                    for (int y = 0; y < height; y++)
                    {
                        int sourceRow = (int)((long)y * Height / height) * Width;
                        for (int x = 0; x < width; x++)
                        {
                            uint p = pixels[sourceRow + (int)((long)x * Width / width)];
                            row[x] = unchecked((int)(0xFF000000u | (p & 0x0000FF00u) | ((p & 0xFFu) << 16) | ((p >> 16) & 0xFFu)));
                        }
                        Marshal.Copy(row, 0, bits.Scan0 + y * bits.Stride, width);
                    }
                }
                finally
                {
                    image.UnlockBits(bits);
                }
                image.Save(stream, ImageFormat.Jpeg);
            }
        }

        protected override void Dispose(bool disposing)
        {
            mPixels = null;
            base.Dispose(disposing);
        }

        private static void CheckCount(int given, int needed)
        {
            if (given < needed)
                throw new ArgumentException("The array holds " + given + " elements; the texture needs " + needed + ".");
        }

        private static uint Pack(Color c)
        {
            return (uint)c.R | ((uint)c.G << 8) | ((uint)c.B << 16) | ((uint)c.A << 24);
        }
    }

    public enum RenderTargetUsage
    {
        DiscardContents = 0,
        PreserveContents = 1,
        PlatformContents = 2
    }

    public class RenderTarget2D : Texture2D
    {
        public RenderTarget2D(GraphicsDevice graphicsDevice, int width, int height, bool mipMap, SurfaceFormat preferredFormat,
                              DepthFormat preferredDepthFormat, int preferredMultiSampleCount, RenderTargetUsage usage)
            : base(graphicsDevice, width, height, mipMap, preferredFormat)
        {
        }
    }
}
