using System;
using System.Runtime.InteropServices;

namespace Obmevan.Views
{
    static class NativeMethods
    {
        /// <summary>
        /// Raises the main window and closes the splash screen (WM_APP + 1).
        /// </summary>
        public const int WM_SHOWME = 0x8001;

        /// <summary>
        /// cbSize must be set to the struct size (8) before the call, or GetLastInputInfo fails.
        /// </summary>
        [StructLayout(LayoutKind.Sequential)]
        public struct LASTINPUTINFO
        {
            public uint cbSize;
            public uint dwTime;
        }

        [DllImport("User32.dll")]
        public static extern bool GetLastInputInfo(ref LASTINPUTINFO plii);

        /// <summary>
        /// Queues the message and returns without waiting; false means it was not posted.
        /// </summary>
        [DllImport("User32.dll", EntryPoint = "PostMessageW")]
        public static extern bool PostMessage(IntPtr hWnd, int msg, IntPtr wParam, IntPtr lParam);
    }
}
