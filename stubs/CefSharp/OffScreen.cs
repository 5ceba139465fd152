// Stand-in for CefSharp.OffScreen.ChromiumWebBrowser, the windowless browser that renders a page
// into a bitmap. LoadHtml keeps the page under its address and raises FrameLoadEnd on a worker
// thread; ScreenshotAsync renders the page with Debian's headless chromium (package chromium) at
// the browser's Size and returns the picture (null when chromium gives none). Each rendering runs
// on its own new, empty profile, with chromium's networking extras off: it reaches no other host.
using System;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using System.Threading.Tasks;

namespace CefSharp
{
    public interface IRequestContext
    {
    }
}

namespace CefSharp.OffScreen
{
    public class ChromiumWebBrowser
    {
        private const string Chromium = "chromium";
        private const string ChromiumArgs = "--headless --no-sandbox --disable-gpu --disable-quic --no-first-run " +
            "--disable-background-networking --disable-component-update --disable-sync --hide-scrollbars";
        private string _html = "";

        public ChromiumWebBrowser(string address = "", BrowserSettings browserSettings = null, IRequestContext requestContext = null, bool automaticallyCreateBrowser = true)
        {
            Address = address;
            Size = new Size(1366, 768);
        }

        public event EventHandler<FrameLoadEndEventArgs> FrameLoadEnd;

        public string Address { get; private set; }
        public Size Size { get; set; }

        /// <summary>
        /// Loads the HTML as the page at the url; FrameLoadEnd follows on a worker thread.
        /// </summary>
        public void LoadHtml(string html, string url)
        {
            _html = html;
            Address = url;
            Task.Run(() =>
            {
                var handler = FrameLoadEnd;
                if (handler != null)
                    handler(this, new FrameLoadEndEventArgs(new WinForms.ChromiumWebBrowser.Browser(), new WinForms.ChromiumWebBrowser.Frame(url), 200));
            });
        }

        /// <summary>
        /// The page as it shows at the browser's Size.
        /// </summary>
        public Task<Bitmap> ScreenshotAsync()
        {
            var html = _html;
            var size = Size;
            return Task.Run(() => Render(html, size));
        }

        private static Bitmap Render(string html, Size size)
        {
            var dir = Path.Combine(Path.GetTempPath(), "offscreen-" + Guid.NewGuid().ToString("N"));
            var page = Path.Combine(dir, "page.html");
            var picture = Path.Combine(dir, "page.png");
            Directory.CreateDirectory(dir);
            try
            {
                File.WriteAllText(page, html);
                var start = new ProcessStartInfo(Chromium, string.Format("{0} --user-data-dir=\"{1}\" --window-size={2},{3} --screenshot=\"{4}\" \"{5}\"",
                    ChromiumArgs, Path.Combine(dir, "profile"), size.Width, size.Height, picture, new Uri(page).AbsoluteUri))
                {
                    UseShellExecute = false, RedirectStandardOutput = true, RedirectStandardError = true
                };
                using (var chromium = Process.Start(start))
                {
                    chromium.OutputDataReceived += (s, e) => { };
                    chromium.ErrorDataReceived += (s, e) => { };
                    chromium.BeginOutputReadLine();
                    chromium.BeginErrorReadLine();
                    chromium.WaitForExit();
                }
                if (!File.Exists(picture))
                    return null;
                using (var file = new Bitmap(picture))
                {
                    // A screen's resolution (the file names none).
                    var bitmap = new Bitmap(file);
                    bitmap.SetResolution(96, 96);
                    return bitmap;
                }
            }
            finally
            {
                Directory.Delete(dir, true);
            }
        }
    }
}
