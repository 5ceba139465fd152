/*
 * Drives the HtmlToJpeg plugin the way the page does. Each test builds a ScriptNotifyObject over a
 * NativeExecution, sends one action with a callback id, and waits for the PluginResult that
 * carries that id. Picture results are JSON holding a base64 image and its size. Picture checks
 * and decodes them, and Shows then scans the image for the series colour. The report test reads
 * the written PDF back with PdfSharp. The error test checks the exact status and message each
 * action gives for empty or incomplete input.
 */
using System;
using System.Drawing;
using System.IO;
using System.Runtime.Serialization;
using System.Threading;
using System.Web.Script.Serialization;
using CefSharp.WinForms;
using Obmevan.CordovaLib;
using Obmevan.Logger;
using PdfSharp.Pdf.IO;
using Xunit;

namespace Tests
{
    /// <summary>
    /// HtmlToJpeg's jobs as the page calls them (WindowsNotify -> NativeExecution -> plugin): the
    /// views rendered by the OffScreen browser, the report written as a PDF.
    /// </summary>
    public class HtmlToJpegTests
    {
        private const string Series = "[{\"name\":\"UV 254\",\"color\":\"#009FE3\",\"data\":[[1,40],[2,10],[3,25]]}]";
        private static readonly Color SeriesColor = ColorTranslator.FromHtml("#009FE3");

        /// <summary>
        /// Every call builds its own logger factory, config and notify object, so nothing carries
        /// over from one call to the next.
        /// </summary>
        private static PluginResult PageCall(string action, string callbackId, string args)
        {
            var loggerFactory = new FakeLoggerFactory();
            var configHandler = new ConfigHandler();
            configHandler.LoadAppPackageConfig();
            // FormatterServices.GetUninitializedObject runs no constructor, so NativeExecution
            // gets a browser instance with no live browser behind it.
            var browser = (ChromiumWebBrowser) FormatterServices.GetUninitializedObject(typeof(ChromiumWebBrowser));
            var windowsNotify = new ScriptNotifyObject(new NativeExecution(browser, loggerFactory), configHandler, loggerFactory);
            PluginResult result = null;
            var done = new ManualResetEventSlim();
            // Results are matched on the callback id, so a result raised for another call does not
            // release the wait.
            EventHandler<PluginResult> caught = (s, r) => {
                if (r.CallbackId == callbackId) {
                    result = r;
                    done.Set();
                }
            };
            var plugin = CommandFactory.CreateByServiceName("HtmlToJpeg", loggerFactory);
            plugin.OnCommandResult += caught;
            try {
                windowsNotify.Exec("HtmlToJpeg", action, callbackId, args);
                // A missing result fails the test after 60 seconds instead of blocking it. The
                // handler is still detached in finally, so later calls never see it.
                Assert.True(done.Wait(TimeSpan.FromSeconds(60)), action + " gave no result");
            }
            finally {
                plugin.OnCommandResult -= caught;
            }
            return result;
        }

        private static Bitmap Picture(PluginResult result, int width, int height)
        {
            Assert.Equal(PluginResult.Status.OK, result.Result);
            // MaxJsonLength is raised to int.MaxValue because the base64 of a picture as large as
            // 1850 by 1240 can pass JavaScriptSerializer's default limit.
            var picture = new JavaScriptSerializer { MaxJsonLength = int.MaxValue }.Deserialize<PictureResult>(result.Message);
            // Width and height are compared as one pair, so a failure shows both numbers.
            Assert.Equal(new[] {width, height}, new[] {picture.width, picture.height});
            return new Bitmap(new MemoryStream(Convert.FromBase64String(picture.base64)));
        }

        private static bool Shows(Bitmap picture, Color color)
        {
            // Only every second column and row is sampled, a quarter of the pixels, and the first
            // exact ARGB match returns true. FromHtml gives an opaque colour, so a pixel blended
            // with the background does not count.
            for (var x = 0; x < picture.Width; x += 2)
                for (var y = 0; y < picture.Height; y += 2)
                    if (picture.GetPixel(x, y).ToArgb() == color.ToArgb())
                        return true;
            return false;
        }

        [Fact]
        public void ChartOfTheSeriesComesBackAsPng()
        {
            // The chart action takes a label and then the series JSON, and answers with a 1850 by
            // 1240 picture.
            var picture = Picture(PageCall("getChartJpeg", "HtmlToJpeg1", "[\"UV\"," + Series + "]"), 1850, 1240);
            Assert.True(Shows(picture, SeriesColor));
        }

        [Fact]
        public void AlnoviaResultsComeBackAsPng()
        {
            // The results action takes only the series, and answers with 1220 by 550.
            var picture = Picture(PageCall("getALNOVIAResults", "HtmlToJpeg2", "[" + Series + "]"), 1220, 550);
            Assert.True(Shows(picture, SeriesColor));
        }

        [Fact]
        public void AlnoviaReportIsWrittenAsPdf()
        {
            // A directory named by a 32-digit Guid keeps runs apart. It is deleted with its
            // contents in finally, whatever the outcome.
            var dir = Path.Combine(Path.GetTempPath(), "HtmlToJpegTests-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(dir);
            try {
                // The anonymous object becomes the report's single JSON parameter. The property
                // dir takes the variable's name, and the chart and results fields carry the series
                // JSON.
                var parameters = new JavaScriptSerializer().Serialize(new {
                    legendHtml = "UV 254", chartHtml = Series, alnoviaResultsHtml = Series,
                    alnoviaFractions = new[] {new {conjugate1 = 40, conjugate2 = 10, dna = 30, residual = 20, color = "blue"}},
                    fileName = "run1", dir, programName = "Program 1", sampleId = "S-01", dna = "pUC19", protein = "BSA",
                    startTime = "2026-12-14T04:00:00", productVersion = "1.0.0"
                });
                var result = PageCall("generateALNOVIAReport", "HtmlToJpeg3", "[" + parameters + "]");
                Assert.Equal(PluginResult.Status.OK, result.Result);
                // The message is the full path of the written file: fileName plus .pdf, inside
                // dir.
                Assert.Equal(Path.Combine(dir, "run1.pdf"), result.Message);
                // Import mode is enough to read the page count and the title, which the report
                // takes from programName.
                using (var report = PdfReader.Open(result.Message, PdfDocumentOpenMode.Import)) {
                    Assert.Equal(2, report.PageCount);
                    Assert.Equal("Program 1", report.Info.Title);
                }
            }
            finally {
                Directory.Delete(dir, true);
            }
        }

        [Fact]
        public void EmptyOrMissingInputsGetTheirErrors()
        {
            // The series argument here is an empty string.
            var empty = PageCall("getChartJpeg", "HtmlToJpeg4", "[\"UV\",\"\"]");
            Assert.Equal(new object[] {PluginResult.Status.ERROR, "Chart HTML is a required parameter"}, new object[] {empty.Result, empty.Message});
            // A single space is rejected too, and the results action names its first input legend
            // HTML.
            empty = PageCall("getALNOVIAResults", "HtmlToJpeg5", "[\" \"]");
            Assert.Equal(new object[] {PluginResult.Status.ERROR, "Legend HTML is a required parameter"}, new object[] {empty.Result, empty.Message});
            empty = PageCall("generateALNOVIAReport", "HtmlToJpeg6", "[\"\"]");
            Assert.Equal(new object[] {PluginResult.Status.ERROR, "Report parameters are empty"}, new object[] {empty.Result, empty.Message});
            // Parameters that carry only legendHtml pass the empty check, but the chart picture
            // then cannot be made.
            var missing = PageCall("generateALNOVIAReport", "HtmlToJpeg7", "[{\"legendHtml\":\"UV 254\"}]");
            Assert.Equal(new object[] {PluginResult.Status.ERROR, "cannot create chart jpeg"}, new object[] {missing.Result, missing.Message});
        }

        /// <summary>
        /// Shape of the picture JSON; the lowercase property names follow its keys.
        /// </summary>
        private class PictureResult
        {
            public string base64 { get; set; }
            public int width { get; set; }
            public int height { get; set; }
        }
    }
}
