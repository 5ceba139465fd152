// Stand-in for CefSharp (the embedded Chromium browser's .NET binding): the settings, handler
// interfaces and event arguments the program uses. It renders nothing; see ChromiumWebBrowser.
using System;
using System.Collections.Generic;

namespace CefSharp
{
    public enum LogSeverity { Default, Verbose, Info, Warning, Error, Disable = 99 }

    public enum CefState { Default, Enabled, Disabled }

    public enum CefMenuCommand { Back = 100, Forward = 101, Reload = 102, Print = 131, ViewSource = 132 }

    [Flags]
    public enum DragOperationsMask : uint { None = 0, Copy = 1, Link = 2, Generic = 4, Private = 8, Move = 16, Delete = 32, Every = uint.MaxValue }

    public class CefCustomScheme
    {
        public string SchemeName { get; set; }
        public ISchemeHandlerFactory SchemeHandlerFactory { get; set; }
    }

    public class CefSettings
    {
        public CefSettings()
        {
            CefCommandLineArgs = new Dictionary<string, string>();
            CefCustomSchemes = new List<CefCustomScheme>();
        }

        public string UserAgent { get; set; }
        public IDictionary<string, string> CefCommandLineArgs { get; private set; }
        public string CachePath { get; set; }
        public string LogFile { get; set; }
        public LogSeverity LogSeverity { get; set; }
        public IList<CefCustomScheme> CefCustomSchemes { get; private set; }

        public void RegisterScheme(CefCustomScheme scheme)
        {
            CefCustomSchemes.Add(scheme);
        }
    }

    /// <summary>
    /// Global browser state: the settings given to Initialize (schemes, user agent).
    /// </summary>
    public static class Cef
    {
        public static CefSettings Settings { get; private set; }
        public static bool IsInitialized { get { return Settings != null; } }

        /// <summary>
        /// Only stores the settings and prints the user agent to standard error; CefSharp's
        /// Initialize starts the Chromium Embedded Framework, which this stub never does. A second
        /// call returns false and keeps the first settings.
        /// </summary>
        public static bool Initialize(CefSettings settings)
        {
            if (IsInitialized)
                return false;
            Settings = settings;
            Console.Error.WriteLine("[browser] initialized, user agent \"{0}\"", settings.UserAgent);
            return true;
        }
    }

    public class BrowserSettings
    {
        public CefState FileAccessFromFileUrls { get; set; }
    }

    public interface IWebBrowser
    {
        string Address { get; }
        bool IsBrowserInitialized { get; }
        bool CanGoBack { get; }
        bool CanGoForward { get; }
        void Load(string url);
        void ExecuteScriptAsync(string script);
    }

    public interface IBrowser
    {
        int Identifier { get; }
    }

    public interface IFrame
    {
        bool IsMain { get; }
        string Url { get; }
    }

    public interface IRequest
    {
        string Url { get; }
    }

    public interface IResourceHandler
    {
    }

    public interface ISchemeHandlerFactory
    {
        /// <summary>
        /// Called for a navigation to the registered scheme; a null handler cancels the load.
        /// </summary>
        IResourceHandler Create(IBrowser browser, IFrame frame, string schemeName, IRequest request);
    }

    public interface IContextMenuParams
    {
        int XCoord { get; }
        int YCoord { get; }
    }

    public interface IMenuModel
    {
        int Count { get; }
        bool Clear();
        bool AddItem(CefMenuCommand commandId, string label);
    }

    public interface IContextMenuHandler
    {
        void OnBeforeContextMenu(IWebBrowser browserControl, IBrowser browser, IFrame frame, IContextMenuParams parameters, IMenuModel model);
    }

    public interface IDragData
    {
        IList<string> FileNames { get; }
    }

    public class DraggableRegion
    {
    }

    public interface IDragHandler
    {
        bool OnDragEnter(IWebBrowser browserControl, IBrowser browser, IDragData dragData, DragOperationsMask mask);
        void OnDraggableRegionsChanged(IWebBrowser browserControl, IBrowser browser, IList<DraggableRegion> regions);
    }

    public class FrameLoadEndEventArgs : EventArgs
    {
        public FrameLoadEndEventArgs(IBrowser browser, IFrame frame, int httpStatusCode)
        {
            Browser = browser;
            Frame = frame;
            HttpStatusCode = httpStatusCode;
        }

        public IBrowser Browser { get; private set; }
        public IFrame Frame { get; private set; }
        public string Url { get { return Frame.Url; } }
        public int HttpStatusCode { get; private set; }
    }
}
