using System;
using System.Windows.Forms;
using Obmevan.Views;

namespace Obmevan
{
    static class Program
    {
        /// <summary>
        /// Runs the main window. Once it is shown, WM_SHOWME (WParam 1: after a short pause)
        /// maximises it and closes the splash screen.
        /// </summary>
        [STAThread]
        static void Main()
        {
            Application.EnableVisualStyles();
            Application.SetCompatibleTextRenderingDefault(false);
            var mainView = new MainView();
            mainView.Shown += (s, e) => NativeMethods.PostMessage(mainView.Handle, NativeMethods.WM_SHOWME, (IntPtr) 1, IntPtr.Zero);
            try {
                Application.Run(mainView);
            }
            catch (ObjectDisposedException) when (mainView.IsDisposed) {
                // A second copy closes its window while loading (after its message); Mono then
                // still tries to show the disposed window.
            }
        }
    }
}
