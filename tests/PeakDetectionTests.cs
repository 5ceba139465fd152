using PeakDetection;
using Xunit;

public class PeakDetectionTests
{
    [Fact]
    public void PeakRecordRoundTripsThroughItsByteForm()
    {
        var peak = new CPeak { RTime = 1.5, Beg = 1.2, End = 1.9, Height = 42, Area = 310.25, Width = 0.7, Name = "Uracil", Unit = "mAU", byType = 7 };
        peak.PType[0] = 'B'; peak.PType[1] = 'V';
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
        Assert.Equal(new[] { 1.5, 1.2, 1.9, 42, 310.25, 0.7 }, new[] { back.RTime, back.Beg, back.End, back.Height, back.Area, back.Width });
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
        Assert.False(new CPeak().GetFromByteArray(bytes, ref offset));
        Assert.Equal(0, offset);
    }
}
