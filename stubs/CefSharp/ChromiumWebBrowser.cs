// Stand-in for CefSharp.WinForms.ChromiumWebBrowser: a plain Control, no renderer. It "loads" a
// page by reading the file and showing its address and text, raises FrameLoadEnd, keeps the
// objects registered with RegisterJsObject and prints every script sent to the page
// (ExecuteScriptAsync) on standard output, one a line. The page's calls are typed on standard
// input, one a line:
//   <service> <action> <callbackId> [<JSON array of arguments>]   the page's cordova.js calling
//                                                                  WindowsNotify.exec(...)
//   load <url or file>                                             navigate (history for Back)
//   <word> ...                                                     handed to the stand-in that
//                                                                  registered "stdin:<word>"
// Its own notes go to standard error, prefixed "[browser]".
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text.RegularExpressions;
using System.Threading;
using System.Windows.Forms;

namespace CefSharp.WinForms
{
    public class ChromiumWebBrowser : Control, IWebBrowser
    {
        private static readonly object _outLock = new object();
        private static Thread _inputReader;
        /// <summary>
        /// Only the most recently constructed browser receives the typed lines, because every
        /// constructor overwrites this shared field.
        /// </summary>
        private static ChromiumWebBrowser _page;

        private readonly Dictionary<string, KeyValuePair<object, bool>> _jsObjects = new Dictionary<string, KeyValuePair<object, bool>>();
        private readonly List<string> _history = new List<string>();
        private int _historyIndex = -1;
        private string _pageText = "";
        private Form _devTools;

        public ChromiumWebBrowser(string address)
        {
            Address = address;
            AllowDrop = true;
            BackColor = Color.White;
            _page = this;
        }

        public event EventHandler<FrameLoadEndEventArgs> FrameLoadEnd;

        public string Address { get; private set; }
        public BrowserSettings BrowserSettings { get; set; }
        public IContextMenuHandler MenuHandler { get; set; }
        public IDragHandler DragHandler { get; set; }
        public bool IsBrowserInitialized { get; private set; }
        public bool CanGoBack { get { return _historyIndex > 0; } }
        public bool CanGoForward { get { return _historyIndex < _history.Count - 1; } }

        public void RegisterJsObject(string name, object objectToBind, bool camelCaseJavascriptNames = true)
        {
            _jsObjects[name] = new KeyValuePair<object, bool>(objectToBind, camelCaseJavascriptNames);
        }

        public void ExecuteScriptAsync(string script)
        {
            lock (_outLock)
            {
                Console.Out.WriteLine(script);
                Console.Out.Flush();
            }
        }

        public void Load(string url)
        {
            _history.RemoveRange(_historyIndex + 1, _history.Count - _historyIndex - 1);
            _history.Add(url);
            _historyIndex = _history.Count - 1;
            LoadPage(url);
        }

        public void Back()
        {
            if (CanGoBack)
                LoadPage(_history[--_historyIndex]);
        }

        public void Forward()
        {
            if (CanGoForward)
                LoadPage(_history[++_historyIndex]);
        }

        public void Reload()
        {
            if (_historyIndex >= 0)
                LoadPage(_history[_historyIndex]);
        }

        /// <summary>
        /// Only notes the request on standard error and shows no print dialog, whereas CefSharp's
        /// Print prints the page.
        /// </summary>
        public void Print()
        {
            Console.Error.WriteLine("[browser] print {0}", Address);
        }

        /// <summary>
        /// In place of Chromium's developer tools, this shows a read-only window with the address,
        /// the bound object names and the page file's raw text. A call while that window is open
        /// only activates it.
        /// </summary>
        public void ShowDevTools()
        {
            Console.Error.WriteLine("[browser] developer tools shown");
            if (_devTools != null && !_devTools.IsDisposed)
            {
                _devTools.Activate();
                return;
            }
            var source = new TextBox { Multiline = true, ReadOnly = true, ScrollBars = ScrollBars.Both, Dock = DockStyle.Fill, Font = new Font(FontFamily.GenericMonospace, 9) };
            source.Text = "Address: " + Address + "\r\nObjects: " + string.Join(", ", _jsObjects.Keys) + "\r\n\r\n" + ReadPage(Address).Replace("\n", "\r\n");
            _devTools = new Form { Text = "Developer Tools - " + Address, Width = 800, Height = 500 };
            _devTools.Controls.Add(source);
            _devTools.Show();
            source.Select(0, 0);
        }

        public void CloseDevTools()
        {
            if (_devTools != null && !_devTools.IsDisposed)
            {
                _devTools.Close();
                Console.Error.WriteLine("[browser] developer tools closed");
            }
            _devTools = null;
        }

        protected override void OnHandleCreated(EventArgs e)
        {
            base.OnHandleCreated(e);
            if (IsBrowserInitialized)
                return;
            // IsBrowserInitialized becomes true at once when the handle is made, and the first
            // load runs synchronously here. In CefSharp it becomes true later, once the browser
            // has been created.
            IsBrowserInitialized = true;
            Load(Address);
            if (_inputReader == null)
            {
                _inputReader = new Thread(ReadInput) { IsBackground = true, Name = "page input" };
                _inputReader.Start();
            }
        }

        private static string ToLocalPath(string url)
        {
            var path = url.StartsWith("file://") ? new Uri(url).LocalPath : url;
            return Path.DirectorySeparatorChar == '/' ? path.Replace('\\', '/') : path;
        }

        private static string ReadPage(string url)
        {
            var path = ToLocalPath(url);
            return File.Exists(path) ? File.ReadAllText(path) : "";
        }

        private void LoadPage(string url)
        {
            var colon = url.IndexOf(':');
            var scheme = colon > 1 ? url.Substring(0, colon) : "";
            var custom = Cef.Settings == null ? null : Cef.Settings.CefCustomSchemes.FirstOrDefault(s => s.SchemeName == scheme);
            // The handler the factory returns never produces the page: only a null result matters,
            // and it stops the load. Otherwise the text still comes from the local file, whereas
            // in CefSharp the handler supplies the response.
            if (custom != null)
            {
                if (custom.SchemeHandlerFactory.Create(new Browser(), new Frame(url), scheme, new Request(url)) == null)
                    return;
            }
            Address = url;
            var path = ToLocalPath(url);
            var found = File.Exists(path);
            var html = found ? File.ReadAllText(path) : "";
            var title = Regex.Match(html, "<title>(.*?)</title>", RegexOptions.IgnoreCase | RegexOptions.Singleline);
            var body = Regex.Replace(Regex.Replace(html, "<(script|style|title)[^>]*>.*?</\\1>", "", RegexOptions.IgnoreCase | RegexOptions.Singleline), "<[^>]+>", "");
            _pageText = (title.Success ? title.Groups[1].Value.Trim() + "\n\n" : "") + Regex.Replace(body, "\\s*\\n\\s*", "\n").Trim();
            Console.Error.WriteLine("[browser] {0} {1}", found ? "loaded" : "not found:", path);
            Invalidate();
            // FrameLoadEnd is raised synchronously on the caller's thread, with status 200 or 404
            // depending on whether the file exists. CefSharp raises it on its own CEF UI thread.
            var handler = FrameLoadEnd;
            if (handler != null)
                handler(this, new FrameLoadEndEventArgs(new Browser(), new Frame(url), found ? 200 : 404));
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            e.Graphics.DrawString(Address, Font, Brushes.Gray, 4, 4);
            using (var font = new Font(Font.FontFamily, 14))
                e.Graphics.DrawString(_pageText, font, Brushes.Black, new RectangleF(16, 32, Width - 32, Height - 40));
        }

        protected override void OnMouseUp(MouseEventArgs e)
        {
            base.OnMouseUp(e);
            if (e.Button != MouseButtons.Right)
                return;
            var model = new MenuModel();
            model.AddItem(CefMenuCommand.Back, "Back");
            model.AddItem(CefMenuCommand.Forward, "Forward");
            model.AddItem(CefMenuCommand.Reload, "Reload");
            model.AddItem(CefMenuCommand.Print, "Print...");
            if (MenuHandler != null)
                MenuHandler.OnBeforeContextMenu(this, new Browser(), new Frame(Address), new MenuParams(e.X, e.Y), model);
            if (model.Count == 0)
                return;
            var menu = new ContextMenuStrip();
            foreach (var item in model.Items)
            {
                var command = item.Key;
                menu.Items.Add(item.Value, null, (s, a) =>
                {
                    if (command == CefMenuCommand.Back) Back();
                    else if (command == CefMenuCommand.Forward) Forward();
                    else if (command == CefMenuCommand.Reload) Reload();
                    else if (command == CefMenuCommand.Print) Print();
                });
            }
            menu.Show(this, e.Location);
        }

        protected override void OnDragEnter(DragEventArgs e)
        {
            base.OnDragEnter(e);
            var files = e.Data.GetData(DataFormats.FileDrop) as string[];
            var blocked = DragHandler != null && DragHandler.OnDragEnter(this, new Browser(), new DragData(files ?? new string[0]), (DragOperationsMask)e.AllowedEffect);
            e.Effect = blocked ? DragDropEffects.None : DragDropEffects.Copy;
        }

        /// <summary>
        /// Reads the typed lines (see the file's header) until standard input ends.
        /// </summary>
        private static void ReadInput()
        {
            string line;
            while ((line = Console.In.ReadLine()) != null)
            {
                try
                {
                    var parts = line.Trim().Split(new[] { ' ', '\t' }, 4, StringSplitOptions.RemoveEmptyEntries);
                    if (parts.Length == 0)
                        continue;
                    var other = AppDomain.CurrentDomain.GetData("stdin:" + parts[0]) as Action<string>;
                    if (parts[0] == "load" && parts.Length > 1)
                        _page.Invoke((Action)(() => _page.Load(line.Trim().Substring(5).Trim())));
                    else if (other != null)
                        other(line.Trim().Substring(parts[0].Length).Trim());
                    else if (parts.Length >= 3)
                        _page.CallFromPage("WindowsNotify", "exec", parts[0], parts[1], parts[2], parts.Length > 3 ? parts[3] : "[]");
                    else
                        Console.Error.WriteLine("[browser] not understood: {0}", line);
                }
                catch (Exception ex)
                {
                    Console.Error.WriteLine("[browser] {0}", (ex is TargetInvocationException ? ex.InnerException : ex).Message);
                }
            }
        }

        /// <summary>
        /// Calls a method of a registered object as the page's script does (JS names are
        /// camel-cased when the object was registered so).
        /// </summary>
        private void CallFromPage(string objectName, string jsMethod, params string[] args)
        {
            KeyValuePair<object, bool> bound;
            if (!_jsObjects.TryGetValue(objectName, out bound))
            {
                Console.Error.WriteLine("[browser] {0} is not defined", objectName);
                return;
            }
            // A method is matched only by name and parameter count, gets every argument as a
            // string and runs on the input thread. CefSharp converts JavaScript values to the
            // parameter types.
            var method = bound.Key.GetType().GetMethods().FirstOrDefault(m =>
                (bound.Value ? char.ToLowerInvariant(m.Name[0]) + m.Name.Substring(1) : m.Name) == jsMethod && m.GetParameters().Length == args.Length);
            if (method == null)
            {
                Console.Error.WriteLine("[browser] {0}.{1} is not a function", objectName, jsMethod);
                return;
            }
            method.Invoke(bound.Key, args);
        }

        internal class Browser : IBrowser
        {
            public int Identifier { get { return 1; } }
        }

        internal class Frame : IFrame
        {
            public Frame(string url) { Url = url; }
            public bool IsMain { get { return true; } }
            public string Url { get; private set; }
        }

        private class Request : IRequest
        {
            public Request(string url) { Url = url; }
            public string Url { get; private set; }
        }

        private class MenuParams : IContextMenuParams
        {
            public MenuParams(int x, int y) { XCoord = x; YCoord = y; }
            public int XCoord { get; private set; }
            public int YCoord { get; private set; }
        }

        private class MenuModel : IMenuModel
        {
            public readonly List<KeyValuePair<CefMenuCommand, string>> Items = new List<KeyValuePair<CefMenuCommand, string>>();
            public int Count { get { return Items.Count; } }
            public bool Clear() { Items.Clear(); return true; }
            public bool AddItem(CefMenuCommand commandId, string label) { Items.Add(new KeyValuePair<CefMenuCommand, string>(commandId, label)); return true; }
        }

        private class DragData : IDragData
        {
            public DragData(IList<string> fileNames) { FileNames = fileNames; }
            public IList<string> FileNames { get; private set; }
        }
    }
}
