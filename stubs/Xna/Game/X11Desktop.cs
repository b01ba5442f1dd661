// Stand-in for XNA 4.0 hosting on X11 without a window manager (Xvfb): there nothing decorates windows
// or gives a new window the keyboard focus, so Mono's Form.ActiveForm stays null and keys go to whatever
// is under the pointer. The game form then has no border (its client area is the whole window, as shown)
// and takes the input focus itself once shown, as a window manager would give it.
using System;
using System.Runtime.InteropServices;
using System.Windows.Forms;

namespace Microsoft.Xna.Framework
{
    internal static class X11Desktop
    {
        private delegate int ErrorHandler(IntPtr display, IntPtr errorEvent);

        [DllImport("libX11.so.6")] private static extern IntPtr XOpenDisplay(IntPtr name);
        [DllImport("libX11.so.6")] private static extern int XCloseDisplay(IntPtr display);
        [DllImport("libX11.so.6")] private static extern IntPtr XDefaultRootWindow(IntPtr display);
        [DllImport("libX11.so.6")] private static extern IntPtr XInternAtom(IntPtr display, string name, bool onlyIfExists);
        [DllImport("libX11.so.6")] private static extern int XGetWindowProperty(IntPtr display, IntPtr window, IntPtr property,
            IntPtr offset, IntPtr length, bool delete, IntPtr type, out IntPtr actualType, out int actualFormat,
            out IntPtr items, out IntPtr bytesAfter, out IntPtr data);
        [DllImport("libX11.so.6")] private static extern int XFree(IntPtr data);
        [DllImport("libX11.so.6")] private static extern int XSetInputFocus(IntPtr display, IntPtr window, int revertTo, IntPtr time);
        [DllImport("libX11.so.6")] private static extern int XSync(IntPtr display, bool discard);
        [DllImport("libX11.so.6")] private static extern IntPtr XSetErrorHandler(IntPtr handler);

        private static readonly ErrorHandler sIgnore = (d, e) => 0;
        private static bool? sNoWindowManager;

        // True on an X display whose root window names no window manager (_NET_SUPPORTING_WM_CHECK).
        internal static bool NoWindowManager
        {
            get
            {
                if (sNoWindowManager == null) sNoWindowManager = Query(display =>
                {
                    IntPtr atom = XInternAtom(display, "_NET_SUPPORTING_WM_CHECK", false), type, items, after, data;
                    int format;
                    XGetWindowProperty(display, XDefaultRootWindow(display), atom, IntPtr.Zero, new IntPtr(1), false,
                        IntPtr.Zero, out type, out format, out items, out after, out data);
                    if (data != IntPtr.Zero) XFree(data);
                    return items == IntPtr.Zero;
                });
                return sNoWindowManager.Value;
            }
        }

        // Gives the form the input focus when there is no window manager; true once it is the active form.
        internal static bool Focus(Form form)
        {
            if (Form.ActiveForm == form) return true;
            if (!NoWindowManager || !form.IsHandleCreated) return false;
            IntPtr window = form.Handle;
            Query(display =>
            {
                // A window not yet viewable gives BadMatch: X errors are ignored for this request only.
                IntPtr previous = XSetErrorHandler(Marshal.GetFunctionPointerForDelegate(sIgnore));
                XSetInputFocus(display, window, 1 /* RevertToPointerRoot */, IntPtr.Zero);
                XSync(display, false);
                XSetErrorHandler(previous);
                return true;
            });
            return false;
        }

        // Runs a request on a connection of its own; false when there is no X display.
        private static bool Query(Func<IntPtr, bool> request)
        {
            if (Environment.OSVersion.Platform != PlatformID.Unix || Environment.GetEnvironmentVariable("DISPLAY") == null)
                return false;
            try
            {
                IntPtr display = XOpenDisplay(IntPtr.Zero);
                if (display == IntPtr.Zero) return false;
                try { return request(display); }
                finally { XCloseDisplay(display); }
            }
            catch (Exception)
            {
                return false;
            }
        }
    }
}
