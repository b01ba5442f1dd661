// Stand-in for XNA 4.0 hosting: on X11 without a window manager (Xvfb) nothing gives a new window the
// keyboard focus, so Mono's Form.ActiveForm stays null and keys go to whatever is under the pointer.
// The game form takes the input focus itself once it is shown, as a window manager would give it.
using System;
using System.Runtime.InteropServices;
using System.Windows.Forms;

namespace Microsoft.Xna.Framework
{
    internal static class X11Focus
    {
        private delegate int ErrorHandler(IntPtr display, IntPtr errorEvent);

        [DllImport("libX11.so.6")] private static extern IntPtr XOpenDisplay(IntPtr name);
        [DllImport("libX11.so.6")] private static extern int XCloseDisplay(IntPtr display);
        [DllImport("libX11.so.6")] private static extern int XSetInputFocus(IntPtr display, IntPtr window, int revertTo, IntPtr time);
        [DllImport("libX11.so.6")] private static extern int XSync(IntPtr display, bool discard);
        [DllImport("libX11.so.6")] private static extern IntPtr XSetErrorHandler(IntPtr handler);

        private static readonly ErrorHandler sIgnore = (d, e) => 0;
        private static bool sUnavailable;

        // Focuses the form when no form is active; true once the form is the active one.
        internal static bool FocusIfNoneActive(Form form)
        {
            if (Form.ActiveForm == form) return true;
            if (sUnavailable || Form.ActiveForm != null || !form.IsHandleCreated) return false;
            if (Environment.OSVersion.Platform != PlatformID.Unix || Environment.GetEnvironmentVariable("DISPLAY") == null)
            {
                sUnavailable = true;
                return false;
            }
            try
            {
                IntPtr display = XOpenDisplay(IntPtr.Zero);
                if (display == IntPtr.Zero) return false;
                // A window not yet viewable gives BadMatch: ignore X errors for this request only.
                IntPtr previous = XSetErrorHandler(Marshal.GetFunctionPointerForDelegate(sIgnore));
                XSetInputFocus(display, form.Handle, 1 /* RevertToPointerRoot */, IntPtr.Zero);
                XSync(display, false);
                XSetErrorHandler(previous);
                XCloseDisplay(display);
            }
            catch (Exception)
            {
                sUnavailable = true;
            }
            return false;
        }
    }
}
