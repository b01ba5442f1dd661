// Stand-in for XNA 4.0 (Microsoft.Xna.Framework): the graphics device manager. It registers itself as the
// game's IGraphicsDeviceService, keeps the preferred settings, creates the (plain) GraphicsDevice with a
// back buffer of the preferred size, and sizes the game form to it: windowed (borderless when no window
// manager would draw a border, see X11Desktop), or borderless over the whole screen when full screen.
using System;
using System.Windows.Forms;
using Microsoft.Xna.Framework.Graphics;

namespace Microsoft.Xna.Framework
{
    public class GraphicsDeviceInformation
    {
        public PresentationParameters PresentationParameters { get; set; }
    }

    public class PreparingDeviceSettingsEventArgs : EventArgs
    {
        public PreparingDeviceSettingsEventArgs(GraphicsDeviceInformation graphicsDeviceInformation)
        {
            GraphicsDeviceInformation = graphicsDeviceInformation;
        }

        public GraphicsDeviceInformation GraphicsDeviceInformation { get; private set; }
    }

    public class GraphicsDeviceManager : IGraphicsDeviceService, IDisposable
    {
        private readonly Game mGame;
        private System.Drawing.Point? mWindowedLocation;

        public GraphicsDeviceManager(Game game)
        {
            if (game == null) throw new ArgumentNullException("game");
            mGame = game;
            PreferredBackBufferWidth = 800;
            PreferredBackBufferHeight = 480;
            PreferredBackBufferFormat = SurfaceFormat.Color;
            SynchronizeWithVerticalRetrace = true;
            game.Services.AddService(typeof(IGraphicsDeviceService), this);
        }

        public GraphicsDevice GraphicsDevice { get; private set; }
        public int PreferredBackBufferWidth { get; set; }
        public int PreferredBackBufferHeight { get; set; }
        public SurfaceFormat PreferredBackBufferFormat { get; set; }
        public bool IsFullScreen { get; set; }
        public bool SynchronizeWithVerticalRetrace { get; set; }

        public event EventHandler<PreparingDeviceSettingsEventArgs> PreparingDeviceSettings;

        // Creates the device, or gives it a new back buffer of the preferred settings; then sizes the form.
        public void ApplyChanges()
        {
            PresentationParameters parameters = new PresentationParameters
            {
                BackBufferWidth = PreferredBackBufferWidth,
                BackBufferHeight = PreferredBackBufferHeight,
                BackBufferFormat = PreferredBackBufferFormat,
                RenderTargetUsage = RenderTargetUsage.DiscardContents
            };
            GraphicsDeviceInformation info = new GraphicsDeviceInformation { PresentationParameters = parameters };
            EventHandler<PreparingDeviceSettingsEventArgs> handler = PreparingDeviceSettings;
            if (handler != null) handler(this, new PreparingDeviceSettingsEventArgs(info));
            parameters = info.PresentationParameters;

            if (GraphicsDevice == null) GraphicsDevice = new GraphicsDevice(mGame.Form, parameters);
            else GraphicsDevice.Reset(parameters);
            SizeForm(parameters);
        }

        public void ToggleFullScreen()
        {
            IsFullScreen = !IsFullScreen;
            ApplyChanges();
        }

        internal void EnsureDevice()
        {
            if (GraphicsDevice == null) ApplyChanges();
        }

        private void SizeForm(PresentationParameters parameters)
        {
            Form form = mGame.Form;
            if (form == null || form.IsDisposed) return;
            if (IsFullScreen)
            {
                if (mWindowedLocation == null) mWindowedLocation = form.Location;
                form.FormBorderStyle = FormBorderStyle.None;
                form.Bounds = Screen.PrimaryScreen.Bounds;
            }
            else
            {
                form.FormBorderStyle = X11Desktop.NoWindowManager ? FormBorderStyle.None : FormBorderStyle.FixedSingle;
                form.ClientSize = new System.Drawing.Size(parameters.BackBufferWidth, parameters.BackBufferHeight);
                if (mWindowedLocation != null) form.Location = mWindowedLocation.Value;
                mWindowedLocation = null;
            }
        }

        public void Dispose()
        {
            if (GraphicsDevice != null) GraphicsDevice.Dispose();
        }
    }
}
