/*
 * Renders HTML templates to images in an offscreen Chromium browser. Each command fills a template
 * by text substitution, sizes the browser and loads the HTML under a marker URL.
 * BrowserFrameLoadEnd then screenshots the page on a worker task and branches on that URL. Chart
 * and results requests end with a base64 PNG in JSON. A report request chains two renders and
 * builds a PDF from both screenshots. The browser, _callbackId, _ALNOVIAParams and _GraphsBmp are
 * shared, so a request started before the previous screenshot is taken overwrites the state the
 * handler reads.
 */
using org.json;
using System;
using System.Collections;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Threading;
using System.Threading.Tasks;
using Obmevan.CordovaLib.Commands;
using Obmevan.Logger;
using CefSharp.OffScreen;
using CefSharp;
using PdfExport;
using System.Collections.Generic;
using System.Web.Script.Serialization;

namespace Obmevan.CordovaLib.Plugin
{
    class HtmlToJpegPlugin : BaseCommand
    {
        /// <summary>
        /// Template paths are fixed at construction from the current working directory. The chart
        /// template serves getChartJpeg and also the first page of a report.
        /// </summary>
        readonly string HtmlTemplateFile = 
                    Path.Combine(new[] {Directory.GetCurrentDirectory()}) + @"\assets\assets.common\tpl\Report\chart.html";
        readonly string HtmlAlnoviaResultsFile = 
                    Path.Combine(new[] {Directory.GetCurrentDirectory()}) + @"\assets\assets.common\tpl\Report\alnoviaResults.html";
        /// <summary>
        /// Marker URLs passed to LoadHtml; the load handler compares browser.Address with them to
        /// decide what to do with each screenshot, so they must stay distinct, and stay const to
        /// serve as case labels.
        /// </summary>
        const string _simpleGraphUrl = "https://simple_graph/";
        const string _ALNOVIAGraphsUrl = "https://alnovia_graphs/";
        const string _ALNOVIADiagramUrl = "https://bds_diagram/";
        /// <summary>
        /// One browser serves every request; its Size decides the size of each screenshot.
        /// </summary>
        private ChromiumWebBrowser _browser;
        private readonly ILogger _logger;
        /// <summary>
        /// Screenshot of the report's graphs page, kept between the first and second render of a
        /// report.
        /// </summary>
        private Bitmap _GraphsBmp;
        /// <summary>
        /// Report parameters parsed in generateALNOVIAReport and read again by both later render
        /// phases in the load handler.
        /// </summary>
        private Dictionary<string,object> _ALNOVIAParams;
        /// <summary>
        /// Callback id of the latest request; every screenshot result or error is sent to it.
        /// </summary>
        private string _callbackId;
        
        public HtmlToJpegPlugin(ILoggerFactory loggerFactory) : base(loggerFactory)
        {
            _logger = loggerFactory.GetSystemLog();
            // Starts with an empty offscreen browser; success results are dispatched from
            // BrowserFrameLoadEnd, never from the command methods.
            _browser = new ChromiumWebBrowser("", null, null, true);
            _browser.FrameLoadEnd += BrowserFrameLoadEnd;
        }

        /// <summary>
        /// Same browser wiring without a logger factory; _logger is not assigned here.
        /// </summary>
        public HtmlToJpegPlugin()
        {
            _browser = new ChromiumWebBrowser("", null, null, true);
            _browser.FrameLoadEnd += BrowserFrameLoadEnd;
        }

        /// <summary>
        /// args[0] is the chart title and args[1] the series JSON; only the series is checked. The
        /// method returns once loading starts, and the OK result arrives later from
        /// BrowserFrameLoadEnd.
        /// </summary>
        public void getChartJpeg(string json)
        {
            var args = JsonToArray(json);
            _callbackId = GetCallbackId(args);
            var chartTitle = args[0];
            var jsonSeries = args[1];

            // Validate arguments
            if (string.IsNullOrWhiteSpace(args[1]) || string.IsNullOrWhiteSpace(jsonSeries))
            {
                DispatchCommandResult(new PluginResult(PluginResult.Status.ERROR, "Chart HTML is a required parameter"), _callbackId);
                return;
            }
            if (!File.Exists(HtmlTemplateFile))
            {
                DispatchCommandResult(new PluginResult(PluginResult.Status.ERROR, "Chart template does not exist"), _callbackId);
                return;
            }


            try
            {
                string template;
                using (TextReader reader = new StreamReader(File.OpenRead(HtmlTemplateFile)))
                {
                    template = reader.ReadToEnd();
                }
                // Plain Replace rather than string.Format, so braces elsewhere in the template's
                // markup or script stay untouched; the template must contain literal {0} and {1}
                // markers.
                template = template.Replace("{0}", chartTitle).Replace("{1}", jsonSeries);

                     // The viewport size fixes the screenshot size, here 1850 by 1240 pixels, and
                     // is set before LoadHtml.
                     _browser.Size = new Size(1850, 1240);
                     _browser.LoadHtml(template, _simpleGraphUrl);
                
            }
            catch (Exception e)
            {
                _logger.Debug("cannot create chart jpeg:" + e.Message);
                DispatchCommandResult(new PluginResult(PluginResult.Status.ERROR, "cannot create chart jpeg"), _callbackId);
            }
        }

        /// <summary>
        /// Renders the results template with args[0] at {0}. It uses the simple graph marker, so
        /// the handler answers with the same base64 JSON as getChartJpeg, at 1220 by 550 pixels.
        /// </summary>
        public void getALNOVIAResults(string json)
        {
            var args = JsonToArray(json);
            _callbackId = GetCallbackId(args);
            
            // Validate arguments
            if (string.IsNullOrWhiteSpace(args[0]))
            {
                DispatchCommandResult(new PluginResult(
                    PluginResult.Status.ERROR, "Legend HTML is a required parameter"), 
                    _callbackId);
                return;
            }

            var jsonSeries = args[0];

            if (!File.Exists(HtmlAlnoviaResultsFile))
            {
                DispatchCommandResult(new PluginResult(
                    PluginResult.Status.ERROR,
                    "Chart template does not exist"), 
                    _callbackId);
                return;
            }


            try
            {
                string template;
                using (TextReader reader = new StreamReader(File.OpenRead(HtmlAlnoviaResultsFile)))
                {
                    template = reader.ReadToEnd();
                }
                template = template.Replace("{0}", jsonSeries);
                // hack for change color of circle for legend
                // because transparency don't work in OffScreen mode.
                template = template.Replace("#DDD","#EEE");

                _browser.Size = new Size(1220, 550);
                _browser.LoadHtml(template, _simpleGraphUrl);
                
            }
            catch (Exception e)
            {
                _logger.Debug("cannot create chart jpeg:" + e.Message);
                DispatchCommandResult(new PluginResult(
                    PluginResult.Status.ERROR,
                    "cannot create chart jpeg"),
                    _callbackId);
            }
        }

        /// <summary>
        /// Starts the two-step PDF report: args[0] is a JSON object of report parameters. Both
        /// templates are checked up front, because the results template is only read later inside
        /// the load handler.
        /// </summary>
        public void generateALNOVIAReport(string json)
        {
            var args = JsonToArray(json);
            _callbackId = GetCallbackId(args);

            // Validate arguments
            if (string.IsNullOrWhiteSpace(args[0]))
            {
                DispatchCommandResult(new PluginResult(
                    PluginResult.Status.ERROR,
                    "Report parameters are empty"),
                    _callbackId);
                return;
            }

            
            if (!File.Exists(HtmlAlnoviaResultsFile))
            {
                DispatchCommandResult(new PluginResult(
                    PluginResult.Status.ERROR,
                    "ALNOVIA Result template does not exist"),
                    _callbackId);
                return;
            }

            if (!File.Exists(HtmlTemplateFile))
            {
                DispatchCommandResult(new PluginResult(
                    PluginResult.Status.ERROR,
                    "Chart template does not exist"),
                    _callbackId);
                return;
            }


            try
            { // parse json
                var jsonSerializer = new JavaScriptSerializer();
                // Malformed JSON or a missing legendHtml or chartHtml key throws here, and the
                // catch below turns that into an ERROR result.
                _ALNOVIAParams = jsonSerializer.Deserialize<Dictionary<string, Object>>(args[0]);
                string template;
                using (TextReader reader = new StreamReader(File.OpenRead(HtmlTemplateFile)))
                {
                    template = reader.ReadToEnd();
                }
                template = template.Replace("{0}", _ALNOVIAParams["legendHtml"].ToString())
                                   .Replace("{1}", _ALNOVIAParams["chartHtml"].ToString());

                _browser.Size = new Size(1850, 1250);
                // Loading under the graphs marker makes the handler store this screenshot and
                // start the diagram render instead of answering.
                _browser.LoadHtml(template, _ALNOVIAGraphsUrl);

            }
            catch (Exception e)
            {
                _logger.Debug("cannot create chart jpeg:" + e.Message);
                DispatchCommandResult(new PluginResult(
                    PluginResult.Status.ERROR,
                    "cannot create chart jpeg"),
                    _callbackId);
            }
        }

        /// <summary>
        /// Completion handler for every LoadHtml in this class; what it does with the screenshot
        /// depends on the address the page was loaded under.
        /// </summary>
        private void BrowserFrameLoadEnd(object sender, FrameLoadEndEventArgs e)
        {
            var browser = sender as ChromiumWebBrowser;
            // This event is fired for the main frame and iframes
            if (e.Frame.IsMain)
            {
                // Work runs on a separate task so the screenshot wait and PDF export do not block
                // the thread that raised the event.
                Action task = () =>
                {
                    try
                    {
                        Thread.Sleep(500); //Wait a bit extra for images to load
                        var screenshotTask = browser.ScreenshotAsync();
                        screenshotTask.Wait();
                        var bitmap = screenshotTask.Result;

                        // A null screenshot ends this render with an error; for a report, the
                        // chain of renders stops here.
                        if (bitmap == null)
                        {
                            DispatchCommandResult(new PluginResult(
                                PluginResult.Status.ERROR,
                                "Failed to obtain a screenshot"), 
                                _callbackId);
                            return;
                        }


                        var memoryStream = new MemoryStream();
                        // Copying onto a white canvas of the same size and resolution makes
                        // transparent pixels white in the PNG.
                        var bitmapNew = new Bitmap(bitmap.Width, bitmap.Height);
                        bitmapNew.SetResolution(bitmap.HorizontalResolution, bitmap.VerticalResolution);
                        using (var graphics = Graphics.FromImage(bitmapNew))
                        {
                            graphics.Clear(Color.White);
                            graphics.DrawImageUnscaled(bitmap, 0, 0);
                        }
                        bitmapNew.Save(memoryStream, ImageFormat.Png);
                        // The branch is picked by comparing browser.Address with the marker URL
                        // the command passed to LoadHtml; an address matching none of them is
                        // answered with an error.
                        switch (browser.Address) {
                            case _simpleGraphUrl:
                                // The JSON result holds the base64 PNG bytes plus the screenshot's
                                // width and height in pixels.
                                var imgData = memoryStream.ToArray();
                                var imgMime = Convert.ToBase64String(imgData);
                                var result = new JSONObject();
                                result.accumulate("base64", imgMime);
                                result.accumulate("width", bitmap.Width);
                                result.accumulate("height", bitmap.Height);
                                DispatchCommandResult(new PluginResult(
                                    PluginResult.Status.OK,
                                    result.toString()), 
                                    _callbackId);
                                break;
                            case _ALNOVIAGraphsUrl:
                                 // Copied because bitmapNew is disposed when this task ends, and
                                 // the graphs image must survive until the diagram render
                                 // completes.
                                 _GraphsBmp = new Bitmap(bitmapNew);
                                String template;
                                using (TextReader reader = new StreamReader(File.OpenRead(HtmlAlnoviaResultsFile)))
                                {
                                    template = reader.ReadToEnd();
                                }
                                template = template.Replace("{0}", _ALNOVIAParams["alnoviaResultsHtml"].ToString());
                                // hack for change color of circle for legend
                                // because transparency don't work in OffScreen mode.
                                template = template.Replace("#DDD", "#EEE");
                                _browser.Size = new Size(1220, 550);
                                // This load raises FrameLoadEnd again and that run takes the
                                // diagram branch; no result is dispatched before then.
                                _browser.LoadHtml(template, _ALNOVIADiagramUrl);


                                break;
                            case _ALNOVIADiagramUrl:
                                // get data fro ALNOVIA program bars
                                ArrayList list = new ArrayList();
                                ArrayList pen = new ArrayList(); 
                                // decimal fractions
                                var alnoviaFractions = (ArrayList)_ALNOVIAParams["alnoviaFractions"];
                                foreach (Dictionary<string, Object> row in alnoviaFractions) {
                                    // Each row yields one bar of four parts in the order
                                    // conjugate1, conjugate2, dna, residual, each a percentage
                                    // scaled to a fraction, e.g. 40 becomes 0.4. Each row also
                                    // yields one colour, so bars and pens stay index-aligned.
                                    var alnovia1 = (Convert.ToDouble(row["conjugate1"]))/100;
                                    var alnovia2 = (Convert.ToDouble(row["conjugate2"]))/100;
                                    var dnaPP = (Convert.ToDouble(row["dna"]))/100;
                                    var residual = (Convert.ToDouble(row["residual"]))/100;
                                    list.Add(new[]{alnovia1, alnovia2, dnaPP, residual});
                                    // Known colour names map to fixed hex colours; any other value
                                    // gets #a5a5a5, the same as grey.
                                    switch (row["color"].ToString())
                                    {
                                        case "grey":
                                            pen.Add(ColorTranslator.FromHtml("#a5a5a5"));
                                            break;
                                        case "blue":
                                            pen.Add(ColorTranslator.FromHtml("#009FE3"));
                                            break;
                                        case "orange":
                                            pen.Add(ColorTranslator.FromHtml("#ed7d31"));
                                            break;
                                        case "black":
                                            pen.Add(ColorTranslator.FromHtml("#000000"));
                                            break;
                                        default:
                                            pen.Add(ColorTranslator.FromHtml("#a5a5a5"));
                                            break;
                                    }
                                }
                                // ArrayList.ToArray with an element type yields the typed arrays
                                // the report takes; an empty alnoviaFractions list gives empty
                                // arrays.
                                var bars = (double[][]) list.ToArray(typeof (double[]));
                                var pens = (Color[]) pen.ToArray(typeof (Color));

                                var reportName = _ALNOVIAParams["fileName"].ToString();
                                var reportDir = _ALNOVIAParams["dir"].ToString();

                                // Crops an 890 by 520 region at (16,16) from the 1220 by 550
                                // diagram screenshot, i.e. columns 16 to 905 and rows 16 to 535,
                                // and draws it at the canvas origin.
                                var roi = new Rectangle(new Point(16,16), new Size(890, 520));
                                var bmpFullReport = new Bitmap(roi.Width, roi.Height);
                                Graphics g = Graphics.FromImage(bmpFullReport);
                                g.DrawImage(bitmapNew, 0, 0, roi, GraphicsUnit.Pixel);
                                // The report receives fileName plus .h5 as the data file name, the
                                // bars and pens, the cropped diagram and the graphs screenshot
                                // from the first render.
                                var rep = new ProFireReport(_ALNOVIAParams["programName"].ToString(), reportName + ".h5",
                                                            _ALNOVIAParams["sampleId"].ToString(),
                                                            _ALNOVIAParams["dna"].ToString(),
                                                            _ALNOVIAParams["protein"].ToString(),
                                                            Convert.ToDateTime(_ALNOVIAParams["startTime"]),
                                                            bars,
                                                            pens,
                                                            bmpFullReport, _GraphsBmp,
                                                            _ALNOVIAParams["productVersion"].ToString()
                                                            );
                                // The PDF is written as fileName plus .pdf in dir, and that
                                // combined path is the OK result; e.g. dir reports and fileName
                                // run1 give reports\run1.pdf.
                                reportName += ".pdf";
                                rep.Export(reportDir, reportName);
                                DispatchCommandResult(new PluginResult(
                                    PluginResult.Status.OK,
                                    Path.Combine(reportDir, reportName)),
                                    _callbackId);
                                break;
                            default:
                                DispatchCommandResult(new PluginResult(
                                    PluginResult.Status.ERROR,
                                    "Wrong screenshot url"),
                                    _callbackId);
                                break;
                        }
                        
                        // Reached only when nothing threw; the graphs branch has already taken its
                        // own copy of the image.
                        bitmap.Dispose();
                        bitmapNew.Dispose();
                        memoryStream.Close();
                        
                    }
                    catch (Exception ex)
                    {
                        // Any failure, such as a missing parameter key, a bad cast or a failed
                        // export, is reported as ERROR with the exception message to the current
                        // callback id.
                        DispatchCommandResult(new PluginResult(
                            PluginResult.Status.ERROR, ex.Message), 
                            _callbackId);
                        return;
                    }
                };
                // The task is started and not awaited, so the event handler returns at once.
                var t = new Task(task);
                t.Start();
            }  
        }
    }
}
