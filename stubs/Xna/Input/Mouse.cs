// Stand-in for XNA 4.0 (Microsoft.Xna.Framework.Input): the mouse, read from the game form: the cursor
// position in client coordinates, the buttons and the wheel from the form's mouse events.
namespace Microsoft.Xna.Framework.Input
{
    public enum ButtonState { Released = 0, Pressed = 1 }

    public struct MouseState
    {
        internal MouseState(int x, int y, int wheel, ButtonState left, ButtonState middle, ButtonState right)
        {
            X = x; Y = y; ScrollWheelValue = wheel;
            LeftButton = left; MiddleButton = middle; RightButton = right;
        }

        public int X { get; private set; }
        public int Y { get; private set; }
        public int ScrollWheelValue { get; private set; }
        public ButtonState LeftButton { get; private set; }
        public ButtonState MiddleButton { get; private set; }
        public ButtonState RightButton { get; private set; }
    }

    public static class Mouse
    {
        public static MouseState GetState() { return InputEvents.MouseState(); }
    }
}
