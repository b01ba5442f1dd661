// Stand-in for XNA 4.0 (Microsoft.Xna.Framework): the game host. A real WinForms form (titled with
// Window.Title, by default the exe's name) on which Run shows the frames; Run creates the device,
// calls Initialize (components, then LoadContent) and runs a fixed- or variable-step loop of
// DoEvents, Update, Draw and Present on the form's thread until Exit or the user closes the form.
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;

namespace Microsoft.Xna.Framework
{
    public class GameWindow
    {
        private readonly Form mForm;

        internal GameWindow(Form form) { mForm = form; }

        public IntPtr Handle { get { return mForm.Handle; } }

        public string Title
        {
            get { return mForm.Text; }
            set { mForm.Text = value; }
        }
    }

    // The game's form: paints the last frame, and lets every key (arrows, Tab) through to KeyDown.
    internal sealed class GameForm : Form
    {
        internal Func<GraphicsDevice> DeviceSource;

        internal GameForm()
        {
            SetStyle(ControlStyles.AllPaintingInWmPaint | ControlStyles.UserPaint | ControlStyles.Opaque, true);
            BackColor = System.Drawing.Color.Black;
            FormBorderStyle = X11Desktop.NoWindowManager ? FormBorderStyle.None : FormBorderStyle.FixedSingle;
            if (X11Desktop.NoWindowManager) Margin = Padding.Empty;   // no border around the client area
            MaximizeBox = false;
            StartPosition = FormStartPosition.CenterScreen;
            ClientSize = new System.Drawing.Size(800, 480);
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            GraphicsDevice device = DeviceSource == null ? null : DeviceSource();
            if (device != null && !device.IsDisposed) device.PaintTo(e.Graphics);
        }

        protected override bool IsInputKey(System.Windows.Forms.Keys keyData) { return true; }

        protected override void WndProc(ref Message m)
        {
            InputEvents.KeyMessage(ref m);
            base.WndProc(ref m);
        }
    }

    public class Game : IDisposable
    {
        private static Cursor sBlankCursor;
        private readonly GameForm mForm;
        private IGraphicsDeviceService mDeviceService;
        private bool mExitRequested, mClosingByGame, mResetElapsed, mMouseVisible, mDisposed;

        public Game()
        {
            mForm = new GameForm();
            Window = new GameWindow(mForm);
            Window.Title = DefaultTitle();
            Services = new GameServiceContainer();
            Components = new GameComponentCollection(this);
            Content = new ContentManager(Services);
            IsFixedTimeStep = true;
            TargetElapsedTime = TimeSpan.FromTicks(166667L);
            mForm.DeviceSource = () => GraphicsDevice;
            mForm.FormClosing += OnFormClosing;
            InputEvents.Attach(mForm);
            mForm.Cursor = BlankCursor();
        }

        internal Form Form { get { return mForm; } }
        internal bool ComponentsInitialized { get; private set; }

        public GameWindow Window { get; private set; }
        public GameServiceContainer Services { get; private set; }
        public GameComponentCollection Components { get; private set; }
        public ContentManager Content { get; set; }
        public bool IsFixedTimeStep { get; set; }
        public TimeSpan TargetElapsedTime { get; set; }

        public GraphicsDevice GraphicsDevice
        {
            get
            {
                if (mDeviceService == null)
                    mDeviceService = Services.GetService(typeof(IGraphicsDeviceService)) as IGraphicsDeviceService;
                return mDeviceService == null ? null : mDeviceService.GraphicsDevice;
            }
        }

        // Active while the form is shown and not minimised (focus is not required).
        public bool IsActive
        {
            get
            {
                // XNA's IsActive is false whenever the game window lacks focus. Here a shown,
                // unminimised window counts as active even while another window has focus.
                return !mExitRequested && !mForm.IsDisposed && mForm.Visible
                    && mForm.WindowState != FormWindowState.Minimized;
            }
        }

        // Hidden means the cursor is blank over the game form, as in XNA; elsewhere it stays.
        public bool IsMouseVisible
        {
            get { return mMouseVisible; }
            set
            {
                if (mMouseVisible == value) return;
                mMouseVisible = value;
                if (!mForm.IsDisposed) mForm.Cursor = value ? Cursors.Default : BlankCursor();
            }
        }

        public event EventHandler<EventArgs> Exiting;

        public void Run()
        {
            if (mDisposed) throw new ObjectDisposedException(GetType().Name);
            GraphicsDeviceManager manager = Services.GetService(typeof(IGraphicsDeviceService)) as GraphicsDeviceManager;
            if (manager != null) manager.EnsureDevice();
            mForm.Show();
            mForm.Activate();
            Application.DoEvents();
            bool focused = X11Desktop.Focus(mForm);
            Initialize();

            Stopwatch clock = Stopwatch.StartNew();
            TimeSpan total = TimeSpan.Zero, last = TimeSpan.Zero;
            while (!mExitRequested)
            {
                Application.DoEvents();
                if (mExitRequested) break;
                if (!focused && total.Ticks < TimeSpan.TicksPerSecond) focused = X11Desktop.Focus(mForm);
                TimeSpan now = clock.Elapsed;
                if (mResetElapsed)
                {
                    mResetElapsed = false;
                    last = now;
                }
                TimeSpan step = TargetElapsedTime;
                // With a variable step and vertical sync on, this loop sleeps to TargetElapsedTime
                // between frames. XNA waits for the display's vertical retrace instead.
                bool paced = IsFixedTimeStep || (manager != null && manager.SynchronizeWithVerticalRetrace);
                if (paced && now - last < step)
                {
                    Thread.Sleep((int)(step - (now - last)).TotalMilliseconds);
                    continue;
                }
                TimeSpan elapsed = IsFixedTimeStep ? step : now - last;
                // The next frame is due one step after this one; a loop that fell behind does not catch up.
                last = paced && now - last < step + step ? last + step : now;
                total += elapsed;
                GameTime gameTime = new GameTime(total, elapsed);

                Update(gameTime);
                InputEvents.EndFrame();
                if (mExitRequested) break;
                if (mForm.WindowState != FormWindowState.Minimized && GraphicsDevice != null && !GraphicsDevice.IsDisposed)
                {
                    Draw(gameTime);
                    GraphicsDevice.Present();
                }
            }

            OnExiting(this, EventArgs.Empty);
            UnloadContent();
            mClosingByGame = true;
            if (!mForm.IsDisposed) mForm.Close();
            Application.DoEvents();
        }

        public void Exit() { mExitRequested = true; }

        public void ResetElapsedTime() { mResetElapsed = true; }

        protected virtual void Initialize()
        {
            for (int i = 0; i < Components.Count; i++) Components[i].Initialize();
            ComponentsInitialized = true;
            LoadContent();
        }

        protected virtual void LoadContent() { }

        protected virtual void UnloadContent() { }

        protected virtual void Update(GameTime gameTime)
        {
            List<IUpdateable> list = new List<IUpdateable>();
            foreach (IGameComponent c in Components)
            {
                IUpdateable u = c as IUpdateable;
                if (u != null) list.Add(u);
            }
            foreach (IUpdateable u in Sorted(list, u => u.UpdateOrder))
                if (u.Enabled) u.Update(gameTime);
        }

        protected virtual void Draw(GameTime gameTime)
        {
            List<IDrawable> list = new List<IDrawable>();
            foreach (IGameComponent c in Components)
            {
                IDrawable d = c as IDrawable;
                if (d != null) list.Add(d);
            }
            foreach (IDrawable d in Sorted(list, d => d.DrawOrder))
                if (d.Visible) d.Draw(gameTime);
        }

        protected virtual void OnExiting(object sender, EventArgs args)
        {
            EventHandler<EventArgs> handler = Exiting;
            if (handler != null) handler(this, args);
        }

        public void Dispose()
        {
            if (mDisposed) return;
            mDisposed = true;
            foreach (IGameComponent c in new List<IGameComponent>(Components))
            {
                IDisposable d = c as IDisposable;
                if (d != null) d.Dispose();
            }
            if (Content != null) Content.Dispose();
            IDisposable service = Services.GetService(typeof(IGraphicsDeviceService)) as IDisposable;
            if (service != null) service.Dispose();
            mClosingByGame = true;
            if (!mForm.IsDisposed) mForm.Dispose();
        }

        // A stable sort by the order key, keeping the collection's order for equal keys.
        private static List<T> Sorted<T>(List<T> items, Func<T, int> order)
        {
            List<KeyValuePair<int, T>> keyed = new List<KeyValuePair<int, T>>();
            for (int i = 0; i < items.Count; i++) keyed.Add(new KeyValuePair<int, T>(i, items[i]));
            keyed.Sort((a, b) =>
            {
                int c = order(a.Value).CompareTo(order(b.Value));
                return c != 0 ? c : a.Key.CompareTo(b.Key);
            });
            return keyed.ConvertAll(k => k.Value);
        }

        private void OnFormClosing(object sender, FormClosingEventArgs e)
        {
            if (mClosingByGame) return;
            e.Cancel = true;
            Exit();
        }

        private static string DefaultTitle()
        {
            Assembly entry = Assembly.GetEntryAssembly();
            return entry == null ? "Game" : Path.GetFileNameWithoutExtension(entry.Location);
        }

        // A fully transparent 32x32 cursor, built as an in-memory .cur file.
        private static Cursor BlankCursor()
        {
            if (sBlankCursor != null) return sBlankCursor;
            byte[] cur = new byte[6 + 16 + 40 + 8 + 128 + 128];
            cur[2] = 2; cur[4] = 1;                                 // cursor file, one image
            cur[6] = 32; cur[7] = 32;                               // 32x32, hot spot 0,0
            BitConverter.GetBytes(40 + 8 + 256).CopyTo(cur, 14);    // image size
            BitConverter.GetBytes(22).CopyTo(cur, 18);              // image offset
            BitConverter.GetBytes(40).CopyTo(cur, 22);              // BITMAPINFOHEADER
            BitConverter.GetBytes(32).CopyTo(cur, 26);
            BitConverter.GetBytes(64).CopyTo(cur, 30);              // XOR and AND masks
            cur[34] = 1; cur[36] = 1;                               // one plane, 1 bit per pixel
            cur[66] = 255; cur[67] = 255; cur[68] = 255;            // palette: black, white
            for (int i = 6 + 16 + 40 + 8 + 128; i < cur.Length; i++) cur[i] = 255; // AND mask: transparent
            try { sBlankCursor = new Cursor(new MemoryStream(cur)); }
            catch (Exception) { sBlankCursor = Cursors.Default; }
            return sBlankCursor;
        }
    }
}
