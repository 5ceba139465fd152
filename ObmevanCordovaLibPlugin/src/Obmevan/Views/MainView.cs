/*
 * Hosts a Cordova web app in a borderless, full-screen CefSharp browser window and ties it to
 * Windows system events. The constructor shows a splash screen and starts a background task that
 * waits on a cancellation token; the splash closes only when BringToFrontEx cancels that token,
 * which happens when the window receives WM_SHOWME. The Load handler initialises CEF, loads
 * assets\index.html, and exposes a script bridge object to the page. After that, lock/unlock
 * events and monitor on/off changes become Cordova pause/resume events. Two timers dim the display
 * on idle tablets and log memory and power figures.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms;
using Obmevan.CordovaLib;
using Obmevan.Logger;
using Microsoft.Win32;
using Microsoft.WindowsAPICodePack.ApplicationServices;
using CefSharp;
using CefSharp.WinForms;
using LogLevel = Obmevan.Logger.LogLevel;
using System.ComponentModel;

namespace Obmevan.Views
{
    public partial class MainView : Form
    {
        /// <summary>
        /// Shared between the splash-wait task and BringToFrontEx: cancelling it is what ends the
        /// splash screen.
        /// </summary>
        private readonly CancellationTokenSource _ts = new CancellationTokenSource();
        private ChromiumWebBrowser _webView;
        private ConfigHandler _configHandler;
        private SplashView _splashScreen;
        private ILogger _logger;

        /// <summary>
        /// Filled by the splash task with the id of the first CefSharp.BrowserSubprocess found
        /// after the splash closes; it stays 0 if none is running then. memUsageTimer_Tick reads
        /// it.
        /// </summary>
        private int CefSharpProcessId;
        /// <summary>
        /// False while the developer tools are hidden. SetActiveStateDevToolBar flips it after each
        /// toggle.
        /// </summary>
        private bool _devToolsState;

        /// <summary>
        /// Script run in the page to raise Cordova's pause channel; NativeResume raises the resume
        /// channel. Both are sent on session lock/unlock and on monitor off/on.
        /// </summary>
        const string NativePause = "require('cordova/channel').onPause.fire();";
        const string NativeResume = "require('cordova/channel').onResume.fire();";
        /// <summary>
        /// Brightness values act only as selectors in SetBrightness: 80 picks the max power scheme
        /// and 0 the min scheme.
        /// </summary>
        const uint MAX_BRIGHTNESS_LEVEL_AC = 80;
        const uint MIN_BRIGHTNESS_LEVEL = 0;
        /// <summary>
        /// Idle timer periods in milliseconds. The current Interval also records the mode: 10 s
        /// means the screen is bright and being watched for idleness, 1 s means it is dimmed and
        /// being watched for input.
        /// </summary>
        const int TIMER_INTERVAL_LOW = 10000;
        const int TIMER_INTERVAL_HI = 1000; 
        const int SM_TABLETPC = 86;
        /// <summary>
        /// Seconds of no input before dimming. frmMain_Load overwrites it from the Display.Dim
        /// setting, given in minutes.
        /// </summary>
        private uint IDLE_TIMEOUT_SEC = 300; // default 5 min

        public MainView() {
            #region splash screen
            {
                // support for Win7
                if (Environment.OSVersion.Version.Major >= 6 && Environment.OSVersion.Version.Minor > 1) {
                    // The rotation lock is requested only when the OS version has Major >= 6 and
                    // Minor > 1. For example, 6.2 passes and 6.1 does not.
                    SetDisplayAutoRotationPreferences(ORIENTATION_PREFERENCE.ORIENTATION_PREFERENCE_LANDSCAPE |
                                                      ORIENTATION_PREFERENCE.ORIENTATION_PREFERENCE_LANDSCAPE_FLIPPED);
                }

                SystemEvents.DisplaySettingsChanged += SystemEvents_DisplaySettingsChanged;

                _splashScreen = new SplashView(SplashView.SplashType.Standard) {
                    Bounds = Screen.PrimaryScreen.Bounds
                };
                _splashScreen.Show();

                var ct = _ts.Token;
                // This task only waits: it spins until the token is cancelled, so it holds a
                // thread-pool thread for the whole time the splash is shown.
                Task.Factory.StartNew(() =>
                {
                    do {
                    } while (!ct.IsCancellationRequested);

                    // CloseEx is called from the worker thread, not the UI thread.
                    _splashScreen.CloseEx();

                    var tmp = Process.GetProcessesByName("CefSharp.BrowserSubprocess");
                    if (tmp.Length > 0) {
                        CefSharpProcessId = tmp[0].Id;
                    }
                }, ct);
            }
            #endregion

            // The form starts minimised and stays hidden behind the splash until BringToFrontEx
            // maximises it.
            WindowState = FormWindowState.Minimized;

            {
                InitializeComponent();

                // Hides the debug pane (tabs, status strip, close button) at startup.
                // SetActiveStateDevToolBar reveals it again.
                if (!DesignMode) {
                    splitMini.Panel2.Visible = false;
                    splitMini.Panel2Collapsed = true;
                }
            }

            // These handlers are removed again in Application_ApplicationExit.
            SystemEvents.SessionSwitch += SystemEventsOnSessionSwitch;
            PowerManager.IsMonitorOnChanged += OnMonitorStateChanged;
            PowerManager.MonitorRequired = true;
            
            Bounds = Screen.PrimaryScreen.Bounds;
        }

        private void frmMain_Load(object sender, EventArgs e) {
            // Counts running processes that share this executable's file name. Since the current
            // process is one of them, a count of 2 or more means another copy is already open.
            if (Process.GetProcessesByName(Path.GetFileNameWithoutExtension(Assembly.GetEntryAssembly().Location)).Count() > 1) {
                var cancellation = new CancelEventArgs {Cancel = true};
                MessageBox.Show("Only one instance of Mobile Control can be started. You need to close active instance of application first by pressing Alt + F4");
                Application.Exit(cancellation);
                return;
            }

            // Win+F12 works as a global hotkey that toggles the developer tools, even when the
            // window is not focused.
            var globalKey = new ManagedWinapi.Hotkey {
                KeyCode = Keys.F12,
                WindowsKey = true,
                Enabled = true
            };
            globalKey.HotkeyPressed += (s, args) => {
                SetActiveStateDevToolBar();
            };

            ILoggerFactory logger = null;
            // The user agent tells the page whether it runs on a tablet, for example "windows8 -
            // tablet".
            var cefSettings = new CefSettings {UserAgent = "windows8 - " + (IsRunningOnTablet() ? "tablet" : "desktop")};
            cefSettings.CefCommandLineArgs.Add("disable-pinch", "1");
            cefSettings.CefCommandLineArgs.Add("no-proxy-server", "1");
            // The CEF cache path and console log file are set only when UI.Console.Log is on. The
            // log folder is created first so CEF can write the file.
            if (ConfigStorage.GetValueT<bool>("UI.Console.Log")) {
                cefSettings.CachePath = Path.Combine(PathHelper.ObmevanDataPath, @"Cache\MC");
                Directory.CreateDirectory(PathHelper.ObmevanMCLog);
                cefSettings.LogFile = Path.Combine(PathHelper.ObmevanMCLog, @"Console.log");
                cefSettings.LogSeverity = LogSeverity.Default;
            }
            cefSettings.CefCommandLineArgs.Add("disable-gpu", "1");

            // mailto: links are routed to MailToSchemeHandlerFactory instead of CEF's default
            // handling.
            var customScheme = new CefCustomScheme {
                SchemeName = "mailto",
                SchemeHandlerFactory = new MailToSchemeHandlerFactory()
            };
            cefSettings.RegisterScheme(customScheme);

            // Everything that needs the browser is built only when CEF initialises. If it does
            // not, _webView, _configHandler and logger stay null.
            if (Cef.Initialize(cefSettings)) {
                _webView = new ChromiumWebBrowser($@"{Path.Combine(Directory.GetCurrentDirectory(), "assets")}\index.html") {
                    BrowserSettings = new BrowserSettings {
                        FileAccessFromFileUrls = CefState.Enabled
                    },
                    Dock = DockStyle.Fill
                };

                _webView.FrameLoadEnd += WebViewLoadCompleted;
                _webView.MenuHandler = new MenuHandler();
                _webView.DragHandler = new DragDropHandler();

                _configHandler = new ConfigHandler();
                _configHandler.LoadAppPackageConfig();

                var loggingByTab = ConfigStorage.GetValueT<bool>("Dev.Tools.Log");
                // With Dev.Tools.Log on, log output goes to the Tabs control in the debug pane.
                // Otherwise FakeLoggerFactory is used.
                logger = loggingByTab ? new LoggerFactory(Tabs) : (ILoggerFactory) new FakeLoggerFactory();
                // Registers the object that page script reaches as WindowsNotify. It shares one
                // logger factory with the NativeExecution it wraps.
                _webView.RegisterJsObject("WindowsNotify", new ScriptNotifyObject(new NativeExecution(_webView, logger), _configHandler, logger), true);
                pnlBrowser.Controls.Add(_webView);
            }

            _logger = logger.Create("Main View", LogLevel.Information);

            Application.ApplicationExit += Application_ApplicationExit;
            try {
                // Errors from the power-scheme setup are only logged, so startup continues.
                PowerSchemeManager.Workaround(IsRunningOnTablet());
            }
            catch (Exception ex) {
                if (_logger != null) {
                    _logger.Debug("PowerSchemeManager throw an exception: " + ex.Message);
                }
            }

            FormBorderStyle = FormBorderStyle.Sizable;
            FormBorderStyle = FormBorderStyle.None;

            {
                // Idle dimming runs only on tablets with Display.Dim above zero. For example, Dim
                // = 5 gives a 300 s timeout, checked every 10 s.
                uint dim = ConfigStorage.GetValueT<uint>("Display.Dim");
                if (IsRunningOnTablet() && dim > 0) {
                    IDLE_TIMEOUT_SEC = dim * 60;
                    idleTimer.Interval = TIMER_INTERVAL_LOW;
                    idleTimer.Enabled = true;
                }
            }
        }

        /// <summary>
        /// Toggles the developer tools. A call with close = true, as from the pane's close button,
        /// skips the Dev.Tools check. When Dev.Tools.Log is on, it also switches the border, menu,
        /// status strip and debug pane, which are shown on opening and hidden on closing.
        /// </summary>
        private void SetActiveStateDevToolBar(bool close = false) {
            if (!ConfigStorage.GetValueT<bool>("Dev.Tools") && !close) return;
            if (ConfigStorage.GetValueT<bool>("Dev.Tools.Log")) {
                FormBorderStyle = _devToolsState ? FormBorderStyle.None : FormBorderStyle.Sizable;
                splitMini.Panel2Collapsed = _devToolsState;
                Menu.Visible = statusStrip.Visible = splitMini.Panel2.Visible = !_devToolsState;
            }
            // Opening needs an initialised browser. If it is not ready, the state still flips, so
            // the next toggle will try to close.
            if (_devToolsState)
                _webView.CloseDevTools();
            else if (_webView.IsBrowserInitialized) {
                _webView.ShowDevTools();
                WindowState = FormWindowState.Maximized;
            }

            _devToolsState = !_devToolsState;
        }

        /// <summary>
        /// Reverses the constructor's subscriptions and restores the default power scheme when the
        /// application exits.
        /// </summary>
        void Application_ApplicationExit(object sender, EventArgs e) {
            CommandFactory.DisposeCommands();
            SystemEvents.SessionSwitch -= SystemEventsOnSessionSwitch;
            PowerManager.IsMonitorOnChanged -= OnMonitorStateChanged;
            PowerSchemeManager.ActivateDefaultScheme();
        }

        /// <summary>
        /// Runs at the end of each frame load. It enables the navigation menu items that the
        /// history allows and raises Cordova's onPluginsReady in the page.
        /// </summary>
        private void WebViewLoadCompleted(object sender, FrameLoadEndEventArgs args) {
            if (_webView.CanGoBack)
                mnuNavigationBack.Enabled = true;

            if (_webView.CanGoForward)
                mnuNavigationForward.Enabled = true;

            try {
                _webView.ExecuteScriptAsync("require('cordova/channel').onPluginsReady.fire();");
            }
            catch (Exception) { }
            // The watchdog timer logs memory every 10 s once a frame has loaded, if
            // Driver.WatchDog is set.
            if (ConfigStorage.GetValueT<bool>("Driver.WatchDog")) {
                memUsageTimer.Enabled = true;
            }
        }

        private void frmMain_ResizeEnd(object sender, EventArgs e) { }

        private void mnuFilePrint_Click(object sender, EventArgs e) {
            _webView.Print();
        }

        private void mnuNavigationBack_Click(object sender, EventArgs e) {
            _webView.Back();
        }

        private void mnuNavigationForward_Click(object sender, EventArgs e) {
            _webView.Forward();
        }

        private void mnuNavigationHome_Click(object sender, EventArgs e) { }

        private void mnuFileExit_Click(object sender, EventArgs e) {
            Application.Exit();
        }

        private void mnuNavigationAbout_Click(object sender, EventArgs e) {
            new AboutView().ShowDialog();
        }

        private void mnuDeveloperShowDeveloperTools_Click(object sender, EventArgs e) {
            _webView.ShowDevTools();
        }

        private void mnuDeveloperRefresh_Click(object sender, EventArgs e) {
            _webView.Reload();
        }

        private void pnlBrowser_Paint(object sender, PaintEventArgs e) { }

        private void mnuDeveloperClearOutput_Click(object sender, EventArgs e) { }

        private void CloseDebugPanelBtnClick(object sender, EventArgs e) {
            SetActiveStateDevToolBar(true);
        }

        public class DragDropHandler : IDragHandler {
            public bool OnDragEnter(IWebBrowser browserControl, IBrowser browser, IDragData dragData, DragOperationsMask mask) {
                return true; // disable OS drag&drop 
                // You have to disable OS DragDrop for HTML5 DragDrop to work in CEF
            }

            public void OnDraggableRegionsChanged(IWebBrowser browserControl, IBrowser browser, IList<DraggableRegion> regions) { }
        }

        /// <summary>
        /// Only lock and unlock are acted on: lock sends pause and unlock sends resume. Other
        /// switch reasons leave nativeCode null and send nothing.
        /// </summary>
        private void SystemEventsOnSessionSwitch(object sender, SessionSwitchEventArgs sessionSwitchEventArgs) {
            string nativeCode = null;
            if (sessionSwitchEventArgs.Reason.Equals(SessionSwitchReason.SessionLock))
                nativeCode = NativePause;
            else if (sessionSwitchEventArgs.Reason.Equals(SessionSwitchReason.SessionUnlock))
                nativeCode = NativeResume;

            if (nativeCode != null) {
                try {
                    _webView.ExecuteScriptAsync(nativeCode);
                }
                catch (Exception) { }
            }
        }

        /// <summary>
        /// Monitor off sends pause and monitor on sends resume, the same signals used for session
        /// lock and unlock.
        /// </summary>
        private void OnMonitorStateChanged(object sender, EventArgs e) {
            var nativeCode = PowerManager.IsMonitorOn ? NativeResume : NativePause;
            try {
                _webView.ExecuteScriptAsync(nativeCode);
            }
            catch (Exception) { }
        }

        [DllImport("User32.dll", EntryPoint = "SetDisplayAutoRotationPreferences")]
        public static extern bool SetDisplayAutoRotationPreferences(ORIENTATION_PREFERENCE pref);

        [DllImport("User32.dll", EntryPoint = "GetSystemMetrics")]
        private static extern int GetSystemMetrics(int nIndex);

        /// <summary>
        /// SM_TABLETPC (86) returns nonzero when the system reports itself as a Tablet PC.
        /// </summary>
        protected bool IsRunningOnTablet() {
            return GetSystemMetrics(SM_TABLETPC) != 0;
        }

        /// <summary>
        /// Computes idle seconds from the last input tick. Unsigned subtraction keeps the
        /// difference right even after the tick counter wraps. If GetLastInputInfo fails, idle time
        /// is taken as 0.
        /// </summary>
        private void idleTimer_Tick(object sender, EventArgs e) {
            uint idleTime = 0;
            var lastInput = new NativeMethods.LASTINPUTINFO();
            lastInput.cbSize = (uint) Marshal.SizeOf(lastInput);
            lastInput.dwTime = 0;

            uint envTicks = (uint) Environment.TickCount;
            if (NativeMethods.GetLastInputInfo(ref lastInput)) {
                uint lastInputTick = lastInput.dwTime;
                idleTime = envTicks - lastInputTick;
            }
            idleTime = (idleTime > 0) ? (idleTime/1000) : 0; // sec

            // Example with a 300 s timeout: in 10 s mode, 301 s idle dims the screen and switches
            // to 1 s checks. In 1 s mode, any input that brings idle time under 300 s restores
            // brightness and goes back to 10 s checks.
            if (idleTimer.Interval == TIMER_INTERVAL_LOW) {
                if (idleTime > IDLE_TIMEOUT_SEC) {
                    SetBrightness(MIN_BRIGHTNESS_LEVEL);
                    idleTimer.Interval = TIMER_INTERVAL_HI;
                }
            }
            else {
                if (idleTime < IDLE_TIMEOUT_SEC) {
                    SetBrightness(MAX_BRIGHTNESS_LEVEL_AC);
                    idleTimer.Interval = TIMER_INTERVAL_LOW;
                }
            }
        }

        /// <summary>
        /// Accepts only the two brightness constants, each mapped to a power scheme. Any other
        /// value returns false and changes nothing.
        /// </summary>
        private bool SetBrightness(uint brLevel) {
            bool b = true;
            if (brLevel == MAX_BRIGHTNESS_LEVEL_AC) {
                PowerSchemeManager.ActivateMaxScheme();
            } else if (brLevel == MIN_BRIGHTNESS_LEVEL) {
                PowerSchemeManager.ActivateMinScheme();
            }
            else {
                return false;
            }

            return b;
        }

        /// <summary>
        /// Bit flags for SetDisplayAutoRotationPreferences. The constructor combines LANDSCAPE
        /// (0x1) and LANDSCAPE_FLIPPED (0x4) to allow only landscape.
        /// </summary>
        public enum ORIENTATION_PREFERENCE
        {
            ORIENTATION_PREFERENCE_NONE = 0,
            ORIENTATION_PREFERENCE_LANDSCAPE = 0x1,
            ORIENTATION_PREFERENCE_PORTRAIT = 0x2,
            ORIENTATION_PREFERENCE_LANDSCAPE_FLIPPED = 0x4,
            ORIENTATION_PREFERENCE_PORTRAIT_FLIPPED = 0x8
        }

        delegate void BringToFrontCallback(bool delay);
        /// <summary>
        /// Can be called from any thread: off the UI thread, it re-invokes itself through Invoke
        /// and returns.
        /// </summary>
        private void BringToFrontEx(bool delay) {
            if (this.InvokeRequired) {
                var d = new BringToFrontCallback(BringToFrontEx);
                this.Invoke(d, new object[] {delay});
                return;
            }

            if (delay) Thread.Sleep(50);

            WindowState = FormWindowState.Maximized;
            FormBorderStyle = FormBorderStyle.None;

            // Setting TopMost and then restoring it raises the window without leaving it
            // always-on-top.
            var temp = TopMost;
            TopMost = true; // trigger to bring our window on top
            TopMost = temp;

            _ts.Cancel(); // close splash screen asap
        }

        protected override void WndProc(ref Message m) {
            // A WParam of 1 asks for a 50 ms pause before the window is raised.
            if (m.Msg == NativeMethods.WM_SHOWME) {
                BringToFrontEx((int) m.WParam == 1);
            }
            base.WndProc(ref m);
        }

        /// <summary>
        /// The splash is re-maximised whenever the display settings change, for example when the
        /// screen rotates or its resolution changes.
        /// </summary>
        void SystemEvents_DisplaySettingsChanged(object sender, EventArgs e) {
            _splashScreen.Maximize();
        }

        private void memUsageTimer_Tick(object sender, EventArgs e) {
            var obmevan = Process.GetCurrentProcess();
            // Sizes are shown in kilobytes with group separators. For example, 123456789 bytes
            // becomes 123456789/1024 = 120563, shown as 120,563K.
            var memory = string.Format("{0} WorkingSet: {1}K, Peak: {2}K", obmevan.ProcessName, (obmevan.WorkingSet64 / 1024).ToString("N0"), (obmevan.PeakWorkingSet64 / 1024).ToString("N0"));
            _logger.Debug(memory);

            Process cef = null;
            try {
                // GetProcessById throws ArgumentException when no process has that id, for example
                // after the subprocess exits. In that case the CEF line is skipped.
                cef = Process.GetProcessById(CefSharpProcessId);
            }
            catch (ArgumentException) { }
            if (cef != null) {
                memory = string.Format("{0} WorkingSet: {1}K, Peak: {2}K", cef.ProcessName, (cef.WorkingSet64 / 1024).ToString("N0"), (cef.PeakWorkingSet64 / 1024).ToString("N0"));
                _logger.Debug(memory);
            }

            try {
                var power = SystemInformation.PowerStatus;
                // BatteryLifePercent is a fraction from 0 to 1, so 0.75 is logged as 75%.
                var power_string = String.Format("BatteryLife: {0}%, PowerLine: {1}", power.BatteryLifePercent * 100, power.PowerLineStatus);
                _logger.Debug(power_string);
            }
            catch (NotImplementedException) { } // Mono's WinForms on X11 has no power status
        }
    }
}
