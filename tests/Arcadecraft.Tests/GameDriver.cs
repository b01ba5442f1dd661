using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using Microsoft.Xna.Framework;
using Xunit;
using XnaKeys = Microsoft.Xna.Framework.Input.Keys;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Arcadecraft.Tests
{
    // Runs the game as Program.Main builds it (new ArcadecraftGame(true), then Run) with one more game
    // component that plays a script: keys pressed on the game's form, waits on the game's own state, and
    // checks run on the game's thread. Each driver has its own save folder.
    public sealed class GameDriver : GameComponent
    {
        public readonly string SaveRoot;
        public ArcadecraftGame Arcade { get; private set; }
        private readonly List<Func<bool>> mSteps = new List<Func<bool>>();
        private int mStep;
        private double mNow, mStepStart;
        private Exception mFailure;

        private GameDriver(ArcadecraftGame game, string saveRoot) : base(game)
        {
            Arcade = game;
            SaveRoot = saveRoot;
        }

        public static GameDriver Create(string saveRoot = null)
        {
            saveRoot = saveRoot ?? Path.Combine(Path.GetTempPath(), "arcadecraft-tests-" + Guid.NewGuid().ToString("N"));
            Environment.SetEnvironmentVariable("ARCADECRAFT_SAVE_ROOT", saveRoot);
            Environment.CurrentDirectory = AppDomain.CurrentDomain.BaseDirectory;
            return new GameDriver(null, saveRoot);
        }

        public string SaveFile(string name) { return Path.Combine(SaveRoot, "Arcadecraft Save 1_0", name); }

        public GameDriver Then(Action<ArcadecraftGame> action) { mSteps.Add(() => { action(Arcade); return true; }); return this; }

        public GameDriver WaitFor(Func<ArcadecraftGame, bool> condition, double seconds = 30)
        {
            mSteps.Add(() =>
            {
                if (condition(Arcade)) return true;
                if (mNow - mStepStart > seconds) throw new TimeoutException("waited " + seconds + " s at step " + mStep + " in " + Arcade.GetGameState());
                return false;
            });
            return this;
        }

        public GameDriver Wait(double seconds) { mSteps.Add(() => mNow - mStepStart >= seconds); return this; }

        // Each key goes down and up on the game's form, then the script waits for the screen to take it.
        public GameDriver Press(params XnaKeys[] keys)
        {
            foreach (XnaKeys key in keys)
            {
                XnaKeys k = key;
                mSteps.Add(() => { SendKey(k); return true; });
                Wait(0.4);
            }
            return this;
        }

        // Presses the key every few seconds until the game reaches the condition (screens that ignore
        // input while they fade in take the next press).
        public GameDriver PressUntil(XnaKeys key, Func<ArcadecraftGame, bool> condition, double seconds = 30)
        {
            double lastPress = double.MinValue;
            mSteps.Add(() =>
            {
                if (condition(Arcade)) return true;
                if (mNow - mStepStart > seconds) throw new TimeoutException("pressed " + key + " for " + seconds + " s at step " + mStep + " in " + Arcade.GetGameState());
                if (mNow - lastPress >= 3) { lastPress = mNow; SendKey(key); }
                return false;
            });
            return this;
        }

        public GameDriver Type(string letters)
        {
            foreach (char c in letters.ToUpperInvariant()) Press((XnaKeys)c);
            return this;
        }

        private void SendKey(XnaKeys key)
        {
            // Posted to the form, so the key arrives with the window's messages before the next frame.
            Form form = (Form)Control.FromHandle(Arcade.Window.Handle);
            KeyEventArgs args = new KeyEventArgs((Keys)(int)key);
            form.BeginInvoke((Action)(() =>
            {
                typeof(Control).GetMethod("OnKeyDown", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(form, new object[] { args });
                typeof(Control).GetMethod("OnKeyUp", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(form, new object[] { args });
            }));
        }

        public override void Update(GameTime gameTime)
        {
            mNow = gameTime.TotalGameTime.TotalSeconds;
            try
            {
                while (mStep < mSteps.Count && mSteps[mStep]())
                {
                    mStep++;
                    mStepStart = mNow;
                }
            }
            catch (Exception e)
            {
                mFailure = e;
                Arcade.Exit();
                return;
            }
            if (mStep == mSteps.Count) Arcade.Exit();
        }

        // Builds the game on its own thread, as Program.Main does, and runs it until the script ends.
        public void Run()
        {
            Exception crash = null;
            Thread thread = new Thread(() =>
            {
                try
                {
                    Arcade = new ArcadecraftGame(true);
                    Arcade.Components.Add(this);
                    Arcade.Run();
                }
                catch (Exception e) { crash = e; }
                finally { if (Arcade != null) Arcade.Dispose(); }
            });
            thread.SetApartmentState(ApartmentState.STA);
            thread.Start();
            thread.Join();
            if (crash != null) throw new Exception("the game crashed", crash);
            if (mFailure != null) throw new Exception("script step " + mStep + " failed", mFailure);
            Assert.Equal(mSteps.Count, mStep);
        }
    }
}
