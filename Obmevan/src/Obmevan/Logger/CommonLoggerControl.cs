/*
 * Shows log rows in a list view that keeps at most a fixed number of rows, dropping the oldest,
 * with a button to pause logging, a button to clear, and an auto-scroll checkbox. AddItem can be
 * called from any thread: it first checks the pause flag, then hands the row to the UI thread
 * before AddInternalItem touches the list.
 */
using System;
using System.Diagnostics;
using System.Windows.Forms;
using Obmevan.CordovaLib;

namespace Obmevan.Logger
{
    public class LoggerClosingArgs : EventArgs
    {
        public LoggerClosingArgs(LoggerControl control)
        {
            Control = control;
        }
        public LoggerControl Control { get; set; }
    }
    public partial class LoggerControl : UserControl
    {
        private static uint _Max_Items = 100;
        public LoggerControl()
        {
            InitializeComponent();
            ConfigStorage.GetValueT<uint>("Dev.Tools.Memory");
        }

        private bool _isCanAdd = true;
        private void LoggingStateBtnClick(object sender, EventArgs e)
        {
            _isCanAdd = !_isCanAdd;
            LoggingStateBtn.Text = (_isCanAdd) ? "Stop logging" : "Continue";
        }

        public void CreateColumns(string[] collumns)
        {
            foreach (string col in collumns)
            {
                LogView.Columns.Add(col);
            }
        }
        public void SetAutoResizeColumns()
        {
            // Needs CreateColumns to have added at least one column first, or indexing column 0
            // fails.
            LogView.Columns[0].Width = 1196;
        }

        public void AddItem(ListViewItem item)
        {
            // While paused, incoming rows are dropped, not queued.
            if (!_isCanAdd)
            {
                return;
            }
            if (InvokeRequired)
            {
                BeginInvoke((Action)(() => AddInternalItem(item)));
                return;
            }
            AddInternalItem(item);
        }

        private void AddInternalItem(ListViewItem item)
        {
            LogView.Items.Add(item);
            // With the cap of 100, adding the 101st row removes row 0, bringing the count back to
            // 100.
            if (LogView.Items.Count > _Max_Items)
            {
                var i0 = LogView.Items[0];
                LogView.Items.Remove(i0);
                i0 = null;
            }
            if (AutoScroll.Checked)
            {
                // The last index is always valid because a row was just added.
                LogView.Items[LogView.Items.Count - 1].EnsureVisible();
            }
        }

        private void ClearBtn_Click(object sender, EventArgs e)
        {
            try
            {
                LogView.Items.Clear();
            }
            catch (Exception ex)
            {
                Debug.WriteLine(ex.Message);
            }
        }
    }
}
