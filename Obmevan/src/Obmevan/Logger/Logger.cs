/*
 * ILogger that shows each entry as a row in a LoggerControl and mirrors its first value to
 * FileLogger's Misc section; Dispose raises Closing so the owner can remove the view.
 */
using System;
using System.Windows.Forms;


namespace Obmevan.Logger
{
    public class Logger : ILogger
    {
        public event EventHandler<LoggerClosingArgs> Closing;

        private readonly LoggerControl _view;
        private readonly string _prefix;

        public Logger(LoggerControl view, string caption)
        {
            _view = view;
            _prefix = caption;
        }

        public void Debug(params string[] values)
        {
            // Without a color the row takes the view's own background color.
            this.Debug(_view.BackColor, values);
        }

        public void Debug(System.Drawing.Color color, params string[] values)
        {
            AddLog(color, values);
        }

        public void Error(params string[] values)
        {
            AddLog(System.Drawing.Color.Red, values);
        }

        /// <summary>
        /// values[0] becomes the row text and later values become subitems, so at least one value
        /// is needed; only the first reaches the file log.
        /// </summary>
        private void AddLog(System.Drawing.Color color, string[] values)
        {
            var item = new ListViewItem()
                           {
                               BackColor = color,
                               Text = values[0]

                           };

            for (int i = 1; i < values.Length; i++)
            {
                var s = values[i];
                item.SubItems.Add(s);
            }

            _view.AddItem(item);

            FileLogger.Log(_prefix + ": " + item.Text, FileLogger.LogSection.Misc);
        }

        public void Dispose()
        {
            // Closing is raised only while the view exists and is not disposed, so Dispose after
            // the view is gone does nothing.
            if (_view != null && !_view.IsDisposed)
            {
                var handler = Closing;
                if (handler != null)
                {
                    handler(this, new LoggerClosingArgs(this._view));
                }
            }
        }
    }
}
