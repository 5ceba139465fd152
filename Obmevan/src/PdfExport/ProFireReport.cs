/*
 * Builds a two-page A4 PDF with PdfSharp from the values handed to the constructor. Page one draws
 * the title and a five-row label/value table, then the graphs bitmap at full text width and the
 * diagram at 80 % of that width. Page two draws a header row and, for each row of bars, a numbered
 * line of four coloured bars with their percentages. NewPage stamps each page's footer,
 * DrawPicture scales a bitmap and returns where the next item goes, and ReportFontResolver
 * supplies the font bytes for every XFont.
 */
using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.Globalization;
using System.IO;
using System.Linq;
using PdfSharp.Drawing;
using PdfSharp.Fonts;
using PdfSharp.Pdf;

namespace PdfExport
{
    /// <summary>
    /// The ALNOVIA run report as a PDF (A4): page 1 holds the run's data (program, file, sample,
    /// DNA, protein, start time), the chart of the run and the results diagram; page 2 the
    /// fractions, one row each, with a bar per share (conjugate 1, conjugate 2, DNA, residual)
    /// drawn in the fraction's colour. Each page's foot names the product version.
    /// </summary>
    public class ProFireReport
    {
        /// <summary>
        /// Margin in points on every side; the text width is the page width minus twice this value.
        /// </summary>
        private const double Margin = 40;
        /// <summary>
        /// The order here matches the index c into each row of _bars.
        /// </summary>
        private static readonly string[] FractionColumns = { "Conjugate 1", "Conjugate 2", "DNA", "Residual" };

        private readonly string _programName;
        private readonly string _file;
        private readonly string _sampleId;
        private readonly string _dna;
        private readonly string _protein;
        private readonly DateTime _startTime;
        /// <summary>
        /// _bars[i] holds four shares as fractions of 1, so 0.25 prints as 25.0% and fills a
        /// quarter of the bar length. Row i is coloured by _pens[i], so _pens must be at least as
        /// long as _bars.
        /// </summary>
        private readonly double[][] _bars;
        private readonly Color[] _pens;
        private readonly Bitmap _diagram;
        private readonly Bitmap _graphs;
        private readonly string _productVersion;

        static ProFireReport()
        {
            // The resolver is global to PdfSharp; setting it in the static constructor puts it in
            // place before Export creates its first XFont.
            GlobalFontSettings.FontResolver = new ReportFontResolver();
        }

        public ProFireReport(string programName, string file, string sampleId, string dna, string protein, DateTime startTime,
                             double[][] bars, Color[] pens, Bitmap diagram, Bitmap graphs, string productVersion)
        {
            _programName = programName;
            _file = file;
            _sampleId = sampleId;
            _dna = dna;
            _protein = protein;
            _startTime = startTime;
            _bars = bars;
            _pens = pens;
            _diagram = diagram;
            _graphs = graphs;
            _productVersion = productVersion;
        }

        /// <summary>
        /// Writes the report to dir/file.
        /// </summary>
        public void Export(string dir, string file)
        {
            var title = new XFont(ReportFontResolver.Family, 16, XFontStyleEx.Bold);
            var bold = new XFont(ReportFontResolver.Family, 10, XFontStyleEx.Bold);
            var text = new XFont(ReportFontResolver.Family, 10, XFontStyleEx.Regular);
            using (var document = new PdfDocument())
            {
                document.Info.Title = _programName;
                document.Info.Creator = _productVersion;

                var page = NewPage(document, text);
                var width = page.PageSize.Width - 2 * Margin;
                // y is a text baseline, since DrawString places text with its baseline at y, so
                // the 16-point title sits one font height below the top margin.
                var y = Margin + 16;
                page.DrawString(_programName, title, XBrushes.Black, Margin, y);
                y += 10;
                foreach (var row in new[] {
                    new[] { "File", _file }, new[] { "Sample ID", _sampleId }, new[] { "DNA", _dna }, new[] { "Protein", _protein },
                    new[] { "Start time", _startTime.ToString("yyyy-MM-dd HH:mm:ss", CultureInfo.InvariantCulture) } })
                {
                    y += 14;
                    page.DrawString(row[0], bold, XBrushes.Black, Margin, y);
                    // Values start 90 points to the right of their labels; a label wider than that
                    // would overlap its value.
                    page.DrawString(row[1], text, XBrushes.Black, Margin + 90, y);
                }
                // DrawPicture returns the bottom edge of the graphs, so the diagram starts 10
                // points below it.
                y = DrawPicture(page, _graphs, Margin, y + 14, width);
                DrawPicture(page, _diagram, Margin, y + 10, width * 0.8);
                // Disposing the XGraphics ends drawing on this page before the next page is
                // created.
                page.Dispose();

                page = NewPage(document, text);
                y = Margin + 16;
                page.DrawString("Fractions", title, XBrushes.Black, Margin, y);
                y += 24;
                // The left 60 points hold the row number and the rest is split into four equal
                // columns. For example, an A4 width of about 595 minus 80 for the margins gives
                // 515, minus 60 gives 455, so each column is about 113.75 points.
                var column = (width - 60) / FractionColumns.Length;
                for (var c = 0; c < FractionColumns.Length; c++)
                    page.DrawString(FractionColumns[c], bold, XBrushes.Black, Margin + 60 + c * column, y);
                for (var i = 0; i < _bars.Length; i++)
                {
                    y += 16;
                    var brush = new XSolidBrush(XColor.FromArgb(_pens[i].A, _pens[i].R, _pens[i].G, _pens[i].B));
                    page.DrawString((i + 1).ToString(CultureInfo.InvariantCulture), text, XBrushes.Black, Margin, y);
                    for (var c = 0; c < FractionColumns.Length; c++)
                    {
                        var x = Margin + 60 + c * column;
                        // A bar is (column - 50) times the share, leaving room for the percentage
                        // drawn 46 points before the column's end. A share of 0.5 in a
                        // 113.75-point column gives a bar of about 31.9 points. The bar top sits 9
                        // above the baseline and is 10 tall, so it spans the 10-point text.
                        page.DrawRectangle(brush, x, y - 9, (column - 50) * _bars[i][c], 10);
                        page.DrawString(_bars[i][c].ToString("0.0%", CultureInfo.InvariantCulture), text, XBrushes.Black, x + column - 46, y);
                    }
                }
                page.Dispose();

                // Save runs once both pages are finished; the using block then disposes the
                // document.
                document.Save(Path.Combine(dir, file));
            }
        }

        /// <summary>
        /// A new A4 page with the product version at its foot.
        /// </summary>
        private XGraphics NewPage(PdfDocument document, XFont font)
        {
            var page = document.AddPage();
            page.Size = PdfSharp.PageSize.A4;
            var graphics = XGraphics.FromPdfPage(page);
            // PageCount is read right after AddPage, so it is this page's own number (1, then 2).
            // The footer baseline sits half a margin, 20 points, above the bottom edge.
            graphics.DrawString(_productVersion + "    page " + document.PageCount, font, XBrushes.Gray, Margin, page.Height.Point - Margin / 2);
            return graphics;
        }

        /// <summary>
        /// Draws the picture at its aspect ratio, width wide; returns the y below it.
        /// </summary>
        private static double DrawPicture(XGraphics page, Bitmap picture, double x, double y, double width)
        {
            // Keeps the bitmap's aspect ratio: a 1200×600 bitmap drawn 515 points wide comes out
            // 257.5 points high.
            var height = width * picture.Height / picture.Width;
            using (var png = new MemoryStream())
            {
                // The bitmap is re-encoded as PNG in memory because XImage loads from that stream;
                // Position is reset so reading starts at the first byte.
                picture.Save(png, ImageFormat.Png);
                png.Position = 0;
                using (var image = XImage.FromStream(png))
                    page.DrawImage(image, x, y, width, height);
            }
            return y + height;
        }

        /// <summary>
        /// The report's one font family, regular and bold: Arial from the system's font folder
        /// (Windows), else DejaVu Sans (Debian's fonts-dejavu-core).
        /// </summary>
        private class ReportFontResolver : IFontResolver
        {
            public const string Family = "Arial";
            /// <summary>
            /// Each row lists the candidate files for one face, tried in order; row 0 is regular
            /// and row 1 is bold.
            /// </summary>
            private static readonly string[][] Files = {
                new[] { Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.Fonts), "arial.ttf"), "/usr/share/fonts/truetype/dejavu/DejaVuSans.ttf" },
                new[] { Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.Fonts), "arialbd.ttf"), "/usr/share/fonts/truetype/dejavu/DejaVuSans-Bold.ttf" },
            };

            public FontResolverInfo ResolveTypeface(string familyName, bool bold, bool italic)
            {
                // Every family name maps to the same face. Only boldness chooses the face name,
                // "0" for regular or "1" for bold, and italic is ignored.
                return new FontResolverInfo(bold ? "1" : "0");
            }

            public byte[] GetFont(string faceName)
            {
                // The face name is parsed back into an index into Files, and the first existing
                // path in that row is read; if neither file exists, First throws
                // InvalidOperationException.
                return File.ReadAllBytes(Files[int.Parse(faceName)].First(File.Exists));
            }
        }
    }
}
