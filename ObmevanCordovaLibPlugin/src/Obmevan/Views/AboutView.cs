using System.Drawing;
using System.Windows.Forms;

namespace Obmevan.Views
{
    /// <summary>
    /// Help / About: the program's name and version.
    /// </summary>
    public class AboutView : Form
    {
        public AboutView()
        {
            Text = "About " + Application.ProductName;
            FormBorderStyle = FormBorderStyle.FixedDialog;
            StartPosition = FormStartPosition.CenterParent;
            // Fixed dialog with no minimize, maximize or taskbar button; CenterParent takes effect
            // when shown with an owner.
            MinimizeBox = MaximizeBox = ShowInTaskbar = false;
            ClientSize = new Size(360, 140);
            var ok = new Button { Text = "OK", DialogResult = DialogResult.OK, Location = new Point(270, 100) };
            Controls.Add(new Label {
                Text = Application.ProductName + "\r\nVersion " + Application.ProductVersion,
                Location = new Point(16, 16),
                Size = new Size(330, 70)
            });
            Controls.Add(ok);
            // Enter clicks OK, whose DialogResult closes a modal dialog.
            AcceptButton = ok;
        }
    }
}
