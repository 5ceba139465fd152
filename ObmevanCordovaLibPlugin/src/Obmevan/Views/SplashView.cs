using System;
using System.Drawing;
using System.Windows.Forms;

namespace Obmevan.Views
{
    /// <summary>
    /// Full-screen splash shown while the main window starts.
    /// </summary>
    public class SplashView : Form
    {
        public enum SplashType
        {
            Standard
        }

        public SplashView(SplashType type)
        {
            FormBorderStyle = FormBorderStyle.None;
            StartPosition = FormStartPosition.Manual;
            ShowInTaskbar = false;
            TopMost = true;
            BackColor = Color.White;
            Controls.Add(new Label {
                Text = Application.ProductName + "\r\n\r\nStarting...",
                Font = new Font(FontFamily.GenericSansSerif, 24),
                TextAlign = ContentAlignment.MiddleCenter,
                Dock = DockStyle.Fill
            });
        }

        /// <summary>
        /// Closes the splash from any thread.
        /// </summary>
        public void CloseEx()
        {
            if (InvokeRequired) {
                BeginInvoke((Action) Close);
                return;
            }
            Close();
        }

        /// <summary>
        /// Covers the whole primary screen again (after a display change).
        /// </summary>
        public void Maximize()
        {
            if (InvokeRequired) {
                BeginInvoke((Action) Maximize);
                return;
            }
            if (!IsDisposed)
                Bounds = Screen.PrimaryScreen.Bounds;
        }
    }
}
