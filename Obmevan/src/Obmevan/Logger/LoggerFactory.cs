/*
 * Creates UI loggers, each on its own tab page of a TabControl. Create builds a LoggerControl with
 * the given columns, adds its page on the control's UI thread and subscribes to the logger's
 * Closing event. OnLoggerClosing removes and disposes the view and then unsubscribes. The system
 * log is created once in the constructor.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;

namespace Obmevan.Logger
{
    public class LoggerFactory : ILoggerFactory
    {
        private readonly TabControl _control;
        private readonly ILogger _systemLogger;

        public LoggerFactory(TabControl control)
        {
            _control = control;
            _systemLogger = this.CreateSystemLog();
        }

        private ILogger CreateSystemLog()
        {
            return this.Create("System", new[] { "Information" } );
        } 

        public ILogger GetSystemLog()
        {
            return _systemLogger;
        }

        public ILogger Create(string displayName, string[] collumns)
        {

            Logger logger;
            {
                var page = new TabPage(displayName);

                var control = new LoggerControl()
                {
                    Dock = DockStyle.Fill
                };

                control.CreateColumns(collumns);

                page.Controls.Add(control);

                // From another thread both steps are queued with BeginInvoke in this order, so the
                // page is added before the columns are resized; the logger is returned before
                // either runs.
                if (_control.InvokeRequired)
                {
                    _control.BeginInvoke((Action)(() =>
                    {
                        _control.TabPages.Add(page);
                    }));

                    _control.BeginInvoke((Action)(() =>
                                                      {

                       control.SetAutoResizeColumns();
                    }));
                }
                else
                {
                    _control.TabPages.Add(page);
                    control.SetAutoResizeColumns();
                }
                logger = new Logger(control, displayName);
            }

            logger.Closing += this.OnLoggerClosing;

            return logger;
        }

        private void OnLoggerClosing(object sender, LoggerClosingArgs e)
        {
            var tmp = sender as Logger;


            // The cast relies on Create having placed the control directly inside a TabPage.
            if ( _control.InvokeRequired)
            {
               _control.BeginInvoke((Action)(() =>
                                                  {
                _control.TabPages.Remove( (TabPage) e.Control.Parent);
                                                      e.Control.Dispose();
            }));
            }
            else
            {
                _control.TabPages.Remove((TabPage) e.Control.Parent);
                e.Control.Dispose();
            }

            // After unsubscribing, a later Closing from the same logger no longer reaches this
            // factory.
            if (tmp != null) 
                tmp.Closing -= this.OnLoggerClosing;
        }
    }
}
