/*
 * Checks the peak record's byte serialization and the chromatogram detector against synthetic
 * traces built from known Gaussians. Trace samples ten minutes at ten points a second on a
 * baseline of 100 with linear drift per minute. Detect runs the detector with a fixed derivative
 * threshold and smoothing plus the given area, width and event settings, and confirms the reported
 * count matches the array. Event builds an integration event whose window is in minutes.
 */
using System;
using System.Linq;
using PeakDetection;
using Xunit;

public class PeakDetectionTests
{
    [Fact]
    public void PeakRecordRoundTripsThroughItsByteForm()
    {
        var peak = new CPeak { RTime = 1.5, Beg = 1.2, End = 1.9, Height = 42, Area = 310.25, Selectivity = 1.8, Width = 0.7, Name = "Uracil", Unit = "mAU", byType = 7 };
        peak.PType[0] = 'B'; peak.PType[1] = 'V';
        // The buffer holds only 3 bytes before the write offset, so the write must grow it; the
        // record adds 228 bytes, and the return value, the offset and the new length all land at
        // 231.
        var bytes = new byte[3];
        int offset = 3;

        int end = peak.PutToByteArray(ref bytes, ref offset);

        Assert.Equal(3 + 228, end);
        Assert.Equal(end, offset);
        Assert.Equal(end, bytes.Length);
        var back = new CPeak();
        int readAt = 3;
        Assert.True(back.GetFromByteArray(bytes, ref readAt));
        Assert.Equal(end, readAt);
        Assert.Equal(new[] { 1.5, 1.2, 1.9, 42, 310.25, 1.8, 0.7 }, new[] { back.RTime, back.Beg, back.End, back.Height, back.Area, back.Selectivity, back.Width });
        // Strings return padded with NUL characters, hence the trim.
        Assert.Equal("Uracil", back.Name.TrimEnd('\0'));
        Assert.Equal("mAU", back.Unit.TrimEnd('\0'));
        Assert.Equal(7, back.byType);
        Assert.Equal(new[] { 'B', 'V' }, new[] { back.PType[0], back.PType[1] });
    }

    [Fact]
    public void ShortBufferIsRefusedWithoutMovingTheOffset()
    {
        var bytes = new byte[100];
        int offset = 0;
        // 100 bytes is less than one 228-byte record.
        Assert.False(new CPeak().GetFromByteArray(bytes, ref offset));
        Assert.Equal(0, offset);
    }

    // 10 points a second, as the caller's step 1 / rate / 60 gives.
    const double Step = 1.0 / 10 / 60;

    // A ten-minute trace: drift plus Gaussian peaks given as (retention time, sigma, height).
    static double[] Trace(double drift, params (double rt, double sigma, double height)[] peaks)
    {
        var y = new double[6000];
        for (int i = 0; i < y.Length; i++)
            y[i] = 100 + drift * i * Step + peaks.Sum(p => p.height * Math.Exp(-Math.Pow(i * Step - p.rt, 2) / (2 * p.sigma * p.sigma)));
        return y;
    }

    static CPeak[] Detect(double[] data, bool noNegativePeaks = false, double minArea = 0, double minWidth = 0, params CIntegrationEvent[] events)
    {
        var param = new CChromPeaks.CDetectParam();
        // Init runs first so the settings below override its defaults.
        param.Init();
        param.IntegrEvents.AddRange(events);
        param.MinPeakArea = minArea;
        param.MinPeakWidth = minWidth;
        param.FDerivThresh = 50;
        param.SmoothPoints = 12;
        var peaks = new CChromPeaks();
        peaks.PeakDetection(ref data, Step, ref param, noNegativePeaks);
        Assert.Equal(peaks.GetPeaksNumber(), peaks.GetFoundPeaks().Length);
        return peaks.GetFoundPeaks();
    }

    static CIntegrationEvent Event(eIntegrationEvents kind, double start, double stop, double value = 0)
    {
        return new CIntegrationEvent { m_eIntEvent = kind, m_dStartMin = start, m_dStopMin = stop, m_dValue = value };
    }

    [Fact]
    public void CleanGaussianOnDriftingBaselineGivesItsRetentionTimeAreaAndWidth()
    {
        var peak = Assert.Single(Detect(Trace(20, (3.0004, 0.05, 1000))));

        Assert.Equal(3.0004, peak.RTime, 4);
        // A Gaussian's area is height·σ·√(2π) = 1000·0.05·2.5066 ≈ 125.3; drift of 20 per minute
        // must fall under the baseline.
        Assert.Equal(1000 * 0.05 * Math.Sqrt(2 * Math.PI), peak.Area, 0);
        Assert.InRange(peak.Height, 995, 1001);
        // 2.3548σ is the full width at half height, about 0.118 minutes.
        Assert.Equal(2.3548 * 0.05, peak.Width, 3);
        Assert.InRange(peak.Beg, 2.7, 2.9);
        Assert.InRange(peak.End, 3.1, 3.3);
        Assert.True(peak.IsBB());
        Assert.Equal(100, peak.AreaPrc, 6);
        Assert.Equal(100, peak.HeightPrc, 6);
    }

    [Fact]
    public void TwoClosePeaksAreSplitAtTheValleyOverOneBaseline()
    {
        var peaks = Detect(Trace(0, (3.0, 0.05, 1000), (3.2, 0.05, 500)));

        Assert.Equal(2, peaks.Length);
        Assert.True(peaks[0].IsBP());
        Assert.True(peaks[1].IsPB());
        Assert.Equal(peaks[0].End, peaks[1].Beg);
        Assert.InRange(peaks[0].End, 3.1, 3.2);
        Assert.Equal(3.0, peaks[0].RTime, 2);
        Assert.Equal(3.2, peaks[1].RTime, 2);
        // Equal σ makes the area ratio follow the 1000:500 heights, about 2.
        Assert.InRange(peaks[0].Area / peaks[1].Area, 1.8, 2.2);
        Assert.Equal(100, peaks[0].AreaPrc + peaks[1].AreaPrc, 6);
    }

    [Fact]
    public void PeaksUnderTheMinimumAreaOrWidthAreDropped()
    {
        // The peaks at 2.2 and 5 have areas of about 3.8 and 2.5, below 5; the one at 8 has area
        // 12.5 but a half-height width near 0.012, below 0.05.
        var data = Trace(0, (2, 0.05, 1000), (2.2, 0.05, 30), (5, 0.05, 20), (8, 0.005, 1000));
        var all = Detect(data);
        Assert.Equal(4, all.Length);
        // The peak at 2 is BP because the one at 2.2 shares its baseline; once that one is
        // dropped, the peak is expected to be BB.
        Assert.True(all[0].IsBP());

        var peak = Assert.Single(Detect(data, minArea: 5, minWidth: 0.05));
        Assert.Equal(2, peak.RTime, 2);
        Assert.True(peak.IsBB());
    }

    [Fact]
    public void NegativePeakIsKeptUnlessSwitchedOff()
    {
        var data = Trace(0, (3, 0.05, 1000), (6, 0.05, -400));

        var peaks = Detect(data);
        Assert.Equal(2, peaks.Length);
        Assert.Equal(6, peaks[1].RTime, 2);
        Assert.InRange(peaks[1].Height, -401, -397);
        Assert.True(peaks[1].Area < 0);
        Assert.Single(Detect(data, noNegativePeaks: true));
        Assert.Single(Detect(data, events: Event(eIntegrationEvents.IE_ALLOW_NEGATIVE_PEAKS, 5, 7)));
    }

    [Fact]
    public void IntegrationEventsActInTheirTimeWindowOnly()
    {
        // Every peak has area about 125, so the 1000 minimum in the 1–3 minute window removes the
        // peak at 2, and the inhibit window covers the one at 8.
        var data = Trace(0, (2, 0.05, 1000), (5, 0.05, 1000), (8, 0.05, 1000), (9.5, 0.05, 1000));

        var peak = Assert.Single(Detect(data, events: new[] {
            Event(eIntegrationEvents.IE_SET_MIN_A, 1, 3, 1000),
            Event(eIntegrationEvents.IE_INHIBIT_INTEGR, 7.5, 8.5),
            Event(eIntegrationEvents.IE_FORCE_PEAK_START, 0, 9) }));
        Assert.Equal(5, peak.RTime, 2);
    }
}
