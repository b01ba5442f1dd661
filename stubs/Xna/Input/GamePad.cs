// Stand-in for XNA 4.0 (Microsoft.Xna.Framework.Input): game pads. No pad is connected here, so every
// state is disconnected, released and centred, and vibration is refused.
namespace Microsoft.Xna.Framework.Input
{
    [System.Flags]
    public enum Buttons
    {
        DPadUp = 1, DPadDown = 2, DPadLeft = 4, DPadRight = 8, Start = 16, Back = 32,
        LeftStick = 64, RightStick = 128, LeftShoulder = 256, RightShoulder = 512,
        A = 4096, B = 8192, X = 16384, Y = 32768,
        LeftThumbstickLeft = 2097152, RightTrigger = 4194304, LeftTrigger = 8388608,
        RightThumbstickRight = 67108864, LeftThumbstickUp = 268435456, LeftThumbstickDown = 536870912
    }

    public struct GamePadButtons
    {
        private readonly Buttons mButtons;

        internal GamePadButtons(Buttons buttons) { mButtons = buttons; }

        public ButtonState A { get { return Get(Buttons.A); } }
        public ButtonState Start { get { return Get(Buttons.Start); } }

        internal ButtonState Get(Buttons b) { return (mButtons & b) == b ? ButtonState.Pressed : ButtonState.Released; }
    }

    public struct GamePadThumbSticks
    {
        public Vector2 Left { get; internal set; }
        public Vector2 Right { get; internal set; }
    }

    public struct GamePadTriggers
    {
        public float Left { get; internal set; }
        public float Right { get; internal set; }
    }

    public struct GamePadState
    {
        public bool IsConnected { get; internal set; }
        public GamePadButtons Buttons { get; internal set; }
        public GamePadThumbSticks ThumbSticks { get; internal set; }
        public GamePadTriggers Triggers { get; internal set; }

        public bool IsButtonDown(Buttons button) { return Buttons.Get(button) == ButtonState.Pressed; }

        public bool IsButtonUp(Buttons button) { return !IsButtonDown(button); }
    }

    public static class GamePad
    {
        public static GamePadState GetState(PlayerIndex playerIndex) { return new GamePadState(); }

        /// <summary>
        /// Both motor values and the player are ignored here; XNA sets the motors of a connected
        /// pad and then returns true.
        /// </summary>
        public static bool SetVibration(PlayerIndex playerIndex, float leftMotor, float rightMotor) { return false; }
    }
}
