// Stand-in for XNA 4.0 (Microsoft.Xna.Framework.Graphics): the graphics device. A plain renderer: it keeps
// its states, holds the back buffer as a bitmap (Frame) that Clear fills and SpriteBatch.DrawString writes
// on, and Present shows that bitmap on the game form. Drawing into a render target leaves the frame alone.
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Imaging;
using System.Runtime.InteropServices;
using System.Windows.Forms;

namespace Microsoft.Xna.Framework.Graphics
{
    public interface IGraphicsDeviceService
    {
        GraphicsDevice GraphicsDevice { get; }
    }

    public class PresentationParameters
    {
        public int BackBufferWidth { get; set; }
        public int BackBufferHeight { get; set; }
        public SurfaceFormat BackBufferFormat { get; set; }
        public int MultiSampleCount { get; set; }
        public RenderTargetUsage RenderTargetUsage { get; set; }

        internal PresentationParameters Clone() { return (PresentationParameters)MemberwiseClone(); }
    }

    public class GraphicsDevice : IDisposable
    {
        // Guards Frame and FrameGraphics: the game draws and presents from its loading thread too.
        internal readonly object FrameLock = new object();
        internal Bitmap Frame;
        internal System.Drawing.Graphics FrameGraphics;
        private readonly Form mForm;
        private RenderTarget2D mRenderTarget;
        private bool mPresentQueued;

        internal GraphicsDevice(Form form, PresentationParameters parameters)
        {
            mForm = form;
            BlendState = BlendState.Opaque;
            DepthStencilState = DepthStencilState.Default;
            RasterizerState = RasterizerState.CullCounterClockwise;
            SamplerStates = new SamplerStateCollection();
            Reset(parameters);
        }

        public PresentationParameters PresentationParameters { get; private set; }
        public Viewport Viewport { get; set; }
        public BlendState BlendState { get; set; }
        public DepthStencilState DepthStencilState { get; set; }
        public RasterizerState RasterizerState { get; set; }
        public SamplerStateCollection SamplerStates { get; private set; }
        public bool IsDisposed { get; private set; }

        // True while drawing goes to the back buffer (no render target set).
        internal bool DrawsToFrame { get { return mRenderTarget == null && !IsDisposed; } }

        // Makes a new back buffer of the parameters' size (black) and resets the viewport to it.
        internal void Reset(PresentationParameters parameters)
        {
            PresentationParameters = parameters;
            int w = Math.Max(1, parameters.BackBufferWidth), h = Math.Max(1, parameters.BackBufferHeight);
            lock (FrameLock)
            {
                if (FrameGraphics != null) FrameGraphics.Dispose();
                if (Frame != null) Frame.Dispose();
                Frame = new Bitmap(w, h, PixelFormat.Format32bppArgb);
                FrameGraphics = System.Drawing.Graphics.FromImage(Frame);
                FrameGraphics.Clear(System.Drawing.Color.Black);
            }
            Viewport = new Viewport(0, 0, w, h);
        }

        public void Clear(Color color)
        {
            Clear(ClearOptions.Target | ClearOptions.DepthBuffer | ClearOptions.Stencil, color, 1f, 0);
        }

        public void Clear(ClearOptions options, Color color, float depth, int stencil)
        {
            if ((options & ClearOptions.Target) == 0) return;
            lock (FrameLock)
            {
                if (!DrawsToFrame) return;
                FrameGraphics.ResetTransform();
                FrameGraphics.Clear(System.Drawing.Color.FromArgb(color.A, color.R, color.G, color.B));
            }
        }

        public void SetRenderTarget(RenderTarget2D renderTarget)
        {
            mRenderTarget = renderTarget;
            if (renderTarget != null)
                Viewport = new Viewport(0, 0, renderTarget.Width, renderTarget.Height);
            else
                Viewport = new Viewport(0, 0, Frame.Width, Frame.Height);
        }

        // Copies the back buffer out as XNA Color values: a Color per pixel, or packed (R in the low byte)
        // for an int/uint array.
        public void GetBackBufferData<T>(T[] data) where T : struct
        {
            int[] argb;
            lock (FrameLock)
            {
                System.Drawing.Rectangle all = new System.Drawing.Rectangle(0, 0, Frame.Width, Frame.Height);
                BitmapData bits = Frame.LockBits(all, ImageLockMode.ReadOnly, PixelFormat.Format32bppArgb);
                argb = new int[Frame.Width * Frame.Height];
                try
                {
                    for (int y = 0; y < Frame.Height; y++)
                        Marshal.Copy(bits.Scan0 + y * bits.Stride, argb, y * Frame.Width, Frame.Width);
                }
                finally { Frame.UnlockBits(bits); }
            }
            int n = Math.Min(data.Length, argb.Length);
            if (typeof(T) == typeof(Color))
            {
                Color[] colors = (Color[])(object)data;
                for (int i = 0; i < n; i++)
                {
                    int p = argb[i];
                    colors[i] = new Color((p >> 16) & 255, (p >> 8) & 255, p & 255, (p >> 24) & 255);
                }
                return;
            }
            int[] packed = new int[n];
            for (int i = 0; i < n; i++)
            {
                int p = argb[i];
                packed[i] = (p & unchecked((int)0xFF00FF00)) | ((p >> 16) & 255) | ((p & 255) << 16);
            }
            Buffer.BlockCopy(packed, 0, data, 0, Math.Min(n * 4, Buffer.ByteLength(data)));
        }

        // Shows the frame on the form; from another thread than the form's it is marshalled.
        public void Present()
        {
            if (IsDisposed || mForm == null || mForm.IsDisposed || !mForm.IsHandleCreated) return;
            if (mForm.InvokeRequired)
            {
                if (mPresentQueued) return;
                mPresentQueued = true;
                try { mForm.BeginInvoke((MethodInvoker)delegate { mPresentQueued = false; PresentNow(); }); }
                catch (InvalidOperationException) { mPresentQueued = false; }
                return;
            }
            PresentNow();
        }

        private void PresentNow()
        {
            if (IsDisposed || mForm.IsDisposed || !mForm.Visible) return;
            using (System.Drawing.Graphics g = mForm.CreateGraphics()) PaintTo(g);
        }

        // Draws the frame over the form's client area (scaled when the sizes differ).
        internal void PaintTo(System.Drawing.Graphics g)
        {
            Size client = mForm.ClientSize;
            lock (FrameLock)
            {
                if (IsDisposed) return;
                g.CompositingMode = CompositingMode.SourceCopy;
                if (client.Width == Frame.Width && client.Height == Frame.Height)
                    g.DrawImageUnscaled(Frame, 0, 0);
                else
                    g.DrawImage(Frame, new System.Drawing.Rectangle(System.Drawing.Point.Empty, client));
            }
        }

        public void Dispose()
        {
            lock (FrameLock)
            {
                if (IsDisposed) return;
                IsDisposed = true;
                FrameGraphics.Dispose();
                Frame.Dispose();
            }
        }
    }
}
