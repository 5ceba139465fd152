// Stand-in for Microsoft.WindowsAPICodePack.ApplicationServices.PowerManager (monitor state and
// "keep the display on"). There is no monitor power state to read here, so the state is set by a
// typed line on standard input: "monitor off" or "monitor on" (the browser stand-in reads the
// lines and hands those starting with "monitor" here). A change raises IsMonitorOnChanged.
using System;

namespace Microsoft.WindowsAPICodePack.ApplicationServices
{
    public static class PowerManager
    {
        private static bool _isMonitorOn = true;

        static PowerManager()
        {
            AppDomain.CurrentDomain.SetData("stdin:monitor", (Action<string>)(state => SetMonitorOn(state.Trim() != "off")));
        }

        public static event EventHandler IsMonitorOnChanged;

        public static bool IsMonitorOn
        {
            get { return _isMonitorOn; }
        }

        /// <summary>
        /// Asks that the display stay on while the program runs.
        /// </summary>
        public static bool MonitorRequired { get; set; }

        private static void SetMonitorOn(bool on)
        {
            if (on == _isMonitorOn)
                return;
            _isMonitorOn = on;
            Console.Error.WriteLine("[power] monitor {0}", on ? "on" : "off");
            var handler = IsMonitorOnChanged;
            if (handler != null)
                handler(null, EventArgs.Empty);
        }
    }
}
