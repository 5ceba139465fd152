// Stand-in for ManagedWinapi.Hotkey (a system-wide hotkey). There is no global hotkey here, so
// the key is caught inside the program's own windows: a message filter watches key presses and
// raises HotkeyPressed when the key comes with the wanted modifiers (the Windows key is tracked
// by its own key-down and key-up messages, and under X11, where Mono gives it no key code, read
// from the keyboard state as Super).
using System;
using System.Runtime.InteropServices;
using System.Windows.Forms;

namespace ManagedWinapi
{
    public class Hotkey : IDisposable, IMessageFilter
    {
        private const int WM_KEYDOWN = 0x100, WM_KEYUP = 0x101, WM_SYSKEYDOWN = 0x104, WM_SYSKEYUP = 0x105;
        private bool _enabled;
        private bool _windowsKeyDown;

        public event EventHandler HotkeyPressed;

        public Keys KeyCode { get; set; }
        public bool WindowsKey { get; set; }
        public bool Ctrl { get; set; }
        public bool Alt { get; set; }
        public bool Shift { get; set; }

        public bool Enabled
        {
            get { return _enabled; }
            set
            {
                if (value == _enabled)
                    return;
                _enabled = value;
                if (value)
                    Application.AddMessageFilter(this);
                else
                    Application.RemoveMessageFilter(this);
            }
        }

        public bool PreFilterMessage(ref Message m)
        {
            if (m.Msg != WM_KEYDOWN && m.Msg != WM_KEYUP && m.Msg != WM_SYSKEYDOWN && m.Msg != WM_SYSKEYUP)
                return false;
            var key = (Keys)((int)m.WParam & 0xFFFF);
            var down = m.Msg == WM_KEYDOWN || m.Msg == WM_SYSKEYDOWN;
            if (key == Keys.LWin || key == Keys.RWin)
            {
                _windowsKeyDown = down;
                return false;
            }
            var modifiers = Control.ModifierKeys;
            if (!down || key != KeyCode || WindowsKey != (_windowsKeyDown || SuperDown()) || Ctrl != ((modifiers & Keys.Control) != 0)
                || Alt != ((modifiers & Keys.Alt) != 0) || Shift != ((modifiers & Keys.Shift) != 0))
                return false;
            var handler = HotkeyPressed;
            if (handler != null)
                handler(this, EventArgs.Empty);
            return true;
        }

        [DllImport("libX11.so.6")]
        private static extern IntPtr XOpenDisplay(IntPtr name);
        [DllImport("libX11.so.6")]
        private static extern int XQueryKeymap(IntPtr display, byte[] keys);
        [DllImport("libX11.so.6")]
        private static extern byte XKeysymToKeycode(IntPtr display, IntPtr keysym);

        private static IntPtr _display;

        /// <summary>
        /// Whether Super_L or Super_R is held, read from the X server (false off X11).
        /// </summary>
        private static bool SuperDown()
        {
            if (Environment.GetEnvironmentVariable("DISPLAY") == null)
                return false;
            if (_display == IntPtr.Zero)
                _display = XOpenDisplay(IntPtr.Zero);
            var keys = new byte[32];
            if (_display == IntPtr.Zero || XQueryKeymap(_display, keys) == 0)
                return false;
            foreach (var keysym in new[] { 0xffeb, 0xffec })
            {
                int code = XKeysymToKeycode(_display, (IntPtr)keysym);
                if (code != 0 && (keys[code / 8] & (1 << (code % 8))) != 0)
                    return true;
            }
            return false;
        }

        public void Dispose()
        {
            Enabled = false;
        }
    }
}
