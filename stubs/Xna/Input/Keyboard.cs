// Stand-in for XNA 4.0 (Microsoft.Xna.Framework.Input): the keyboard, read from the game form's
// KeyDown/KeyUp events (see InputEvents). XNA's key values are Windows virtual-key codes, like WinForms'.
using System.Collections.Generic;

namespace Microsoft.Xna.Framework.Input
{
    public enum Keys
    {
        Back = 8, Tab = 9, Enter = 13, Escape = 27, Space = 32,
        Left = 37, Up = 38, Right = 39, Down = 40,
        D0 = 48, D1 = 49, D2 = 50, D3 = 51, D4 = 52, D5 = 53, D6 = 54, D7 = 55, D8 = 56, D9 = 57,
        A = 65, B = 66, C = 67, D = 68, E = 69, F = 70, G = 71, H = 72, I = 73, J = 74, K = 75, L = 76, M = 77,
        N = 78, O = 79, P = 80, Q = 81, R = 82, S = 83, T = 84, U = 85, V = 86, W = 87, X = 88, Y = 89, Z = 90,
        F1 = 112, F2 = 113, F3 = 114, F4 = 115,
        LeftShift = 160, RightShift = 161, LeftControl = 162,
        OemOpenBrackets = 219
    }

    public struct KeyboardState
    {
        // Pressed keys, sorted; null means none.
        private readonly Keys[] mKeys;

        internal KeyboardState(Keys[] keys) { mKeys = keys; }

        public bool IsKeyDown(Keys key) { return mKeys != null && System.Array.IndexOf(mKeys, key) >= 0; }

        public bool IsKeyUp(Keys key) { return !IsKeyDown(key); }

        public Keys[] GetPressedKeys() { return mKeys == null ? new Keys[0] : (Keys[])mKeys.Clone(); }

        public static bool operator ==(KeyboardState a, KeyboardState b)
        {
            Keys[] x = a.GetPressedKeys(), y = b.GetPressedKeys();
            if (x.Length != y.Length) return false;
            for (int i = 0; i < x.Length; i++) if (x[i] != y[i]) return false;
            return true;
        }

        public static bool operator !=(KeyboardState a, KeyboardState b) { return !(a == b); }

        public override bool Equals(object obj) { return obj is KeyboardState && this == (KeyboardState)obj; }

        public override int GetHashCode()
        {
            int h = 0;
            foreach (Keys k in GetPressedKeys()) h = h * 31 + (int)k;
            return h;
        }
    }

    public static class Keyboard
    {
        public static KeyboardState GetState() { return new KeyboardState(InputEvents.PressedKeys()); }
    }
}
