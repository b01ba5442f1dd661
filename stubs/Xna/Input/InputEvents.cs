// Stand-in for XNA 4.0 input: collects the game form's key and mouse events, from which Keyboard and
// Mouse build their states. Keys stay down until their KeyUp (losing focus releases nothing), and a key
// pressed and released between two frames still reads as down for one frame (a tap is never lost);
// mouse buttons likewise.
using System.Collections.Generic;
using System.Windows.Forms;
using WinKeys = System.Windows.Forms.Keys;

namespace Microsoft.Xna.Framework.Input
{
    internal static class InputEvents
    {
        private static readonly object sLock = new object();
        private static readonly SortedSet<Keys> sKeys = new SortedSet<Keys>();
        private static readonly SortedSet<Keys> sTapped = new SortedSet<Keys>();
        private static MouseButtons sButtons, sClicked;
        private static int sWheel;
        private static readonly bool X11 = System.Environment.OSVersion.Platform == System.PlatformID.Unix;
        private static Form sForm;
        private static int sScan;

        internal static void Attach(Form form)
        {
            sForm = form;
            form.KeyPreview = true;
            form.KeyDown += (s, e) => SetKey(e, true);
            form.KeyUp += (s, e) => SetKey(e, false);
            form.MouseDown += (s, e) => { lock (sLock) { sButtons |= e.Button; sClicked |= e.Button; } };
            form.MouseUp += (s, e) => { lock (sLock) sButtons &= ~e.Button; };
            form.MouseWheel += (s, e) => { lock (sLock) sWheel += e.Delta; };
        }

        private static void SetKey(KeyEventArgs e, bool down)
        {
            Keys key = ToXna(e.KeyCode);
            lock (sLock)
            {
                if (!down) sKeys.Remove(key);
                else if (sKeys.Add(key)) sTapped.Add(key);
            }
        }

        // Called by the game form for each key message, before its KeyDown/KeyUp: keeps the hardware code
        // (lParam bits 16-24), which tells the left modifier keys from the right ones.
        internal static void KeyMessage(ref Message m)
        {
            if (m.Msg == 0x100 || m.Msg == 0x101 || m.Msg == 0x104 || m.Msg == 0x105)
                sScan = (int)((m.LParam.ToInt64() >> 16) & (X11 ? 0xFF : 0x1FF));
        }

        // XNA's Keys are virtual-key codes, as are WinForms' key codes; WinForms reports both Shift keys
        // (and both Control, both Alt keys) as one code, which XNA splits into left and right (the right
        // ones are 161, 163, 165). Mono on X11 passes the X key code (62, 105, 108 for the right keys),
        // Windows the scan code (0x36, extended 0x1D, extended 0x38).
        private static Keys ToXna(WinKeys code)
        {
            switch (code)
            {
                case WinKeys.ShiftKey: return sScan == (X11 ? 62 : 0x36) ? Keys.RightShift : Keys.LeftShift;
                case WinKeys.ControlKey: return sScan == (X11 ? 105 : 0x11D) ? (Keys)163 : Keys.LeftControl;
                case WinKeys.Menu: return (Keys)(sScan == (X11 ? 108 : 0x138) ? 165 : 164);
                default: return (Keys)(int)code;
            }
        }

        // Called by the game loop after each Update: presses from before it have now been seen.
        internal static void EndFrame()
        {
            lock (sLock)
            {
                sTapped.Clear();
                sClicked = MouseButtons.None;
            }
        }

        internal static Keys[] PressedKeys()
        {
            lock (sLock)
            {
                if (sKeys.Count == 0 && sTapped.Count == 0) return null;
                SortedSet<Keys> all = new SortedSet<Keys>(sKeys);
                all.UnionWith(sTapped);
                Keys[] keys = new Keys[all.Count];
                all.CopyTo(keys);
                return keys;
            }
        }

        internal static MouseState MouseState()
        {
            Form form = sForm;
            System.Drawing.Point p = Cursor.Position;
            if (form != null && !form.IsDisposed && form.IsHandleCreated) p = form.PointToClient(p);
            lock (sLock)
            {
                return new MouseState(p.X, p.Y, sWheel, Get(MouseButtons.Left), Get(MouseButtons.Middle), Get(MouseButtons.Right));
            }
        }

        private static ButtonState Get(MouseButtons b) { return ((sButtons | sClicked) & b) != 0 ? ButtonState.Pressed : ButtonState.Released; }
    }
}
