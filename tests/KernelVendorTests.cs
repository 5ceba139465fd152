/*
 * Exercises the numeric kernel's wrappers through xUnit facts. Each fact builds its own FFT
 * manager, convolution or correlation task, vector call or random stream, runs it on a handful of
 * values and compares the output with results worked out by hand. The static helpers flatten
 * complex arrays, build real-valued complex inputs and configure FFT managers. The instance
 * helpers open seeded random streams through the shared generator field and fill arrays from them,
 * asserting each status so that a failure stops the test at its source.
 */
using System;
using System.IO;
using System.Linq;
using CenterSpace.NMath.Core;
using CenterSpace.NMath.Kernel;
using Xunit;

// The kernel's FFT, convolution and correlation, vector functions and random numbers
// through its own classes, on inputs small enough to check by hand.
public class KernelVendorTests
{
  /// <summary>
  /// xUnit makes a new class instance for each fact, so every test gets its own generator object
  /// while sharing it between its helper calls.
  /// </summary>
  readonly RandGenKernel rng = new RandGenKernel();

  /// <summary>
  /// Compares lengths first, then each element within an absolute tolerance; the message names the
  /// failing index. Single-precision checks pass 1e-6 in place of the 1e-9 default.
  /// </summary>
  static void Near( double[] expected, double[] actual, double tol = 1e-9 )
  {
    Assert.Equal( expected.Length, actual.Length );
    for ( int i = 0; i < expected.Length; i++ )
      Assert.True( Math.Abs( expected[i] - actual[i] ) <= tol, $"[{i}] expected {expected[i]}, got {actual[i]}" );
  }
  /// <summary>
  /// Interleaves real and imaginary parts, so {1+2i, 3} becomes {1, 2, 3, 0}; every expected
  /// complex result is written in this order.
  /// </summary>
  static double[] Flat( DoubleComplex[] z ) { return z.SelectMany( v => new[] { v.Real, v.Imag } ).ToArray(); }
  static DoubleComplex[] Z( params double[] re ) { return re.Select( r => new DoubleComplex( r, 0 ) ).ToArray(); }
  static FFTManager Manager( FFTPrecision precision, FFTDomain domain, params int[] lengths )
  {
    var m = new FFTManager();
    // The length count becomes the dimension count, so Manager(..., 4) is a 1-D transform of 4 and
    // Manager(..., 2, 2) is a 2×2 transform.
    m.ConfigureFFTManager( precision, domain, lengths, lengths.Length );
    return m;
  }
  IntPtr Stream( int seed )
  {
    IntPtr s = IntPtr.Zero;
    // The generator id and seed are passed as given; requiring OK keeps a zero pointer from
    // reaching later calls.
    Assert.Equal( RandomNumberStream.StreamStatus.OK, rng.NewBasicRngStream( ref s, 2097152, seed ) );
    return s;
  }
  double[] Uniform( IntPtr s, int n )
  {
    var x = new double[n];
    // A return of 0 is success; the values fall between the two bounds 0 and 1.
    Assert.Equal( 0, rng.DoubleUniform( 0, s, n, 0, x, 0, 1 ) );
    return x;
  }

  [Fact]
  public unsafe void ComplexFftForwardAndBack()
  {
    IFFTKernel fft = new FFTKernel();
    var m = Manager( FFTPrecision.Double, FFTDomain.Complex, 4 );
    var z = Z( 1, 2, 3, 4 );
    // Unscaled forward transform of 1,2,3,4: X0 = 10, X1 = 1 − 2i − 3 + 4i = −2 + 2i, X2 = 1 − 2 +
    // 3 − 4 = −2, X3 = −2 − 2i.
    fixed ( DoubleComplex* p = z ) fft.ForwardComplexToComplex( m, p );
    Near( new double[] { 10, 0, -2, 2, -2, 0, -2, -2 }, Flat( z ) );
    // out of place, scaled, from a clone that keeps the scale
    m.SetBackwardScale( 0.25 );
    var clone = (FFTManager)m.Clone();
    var back = new DoubleComplex[4];
    fixed ( DoubleComplex* p = z, q = back ) fft.BackwardComplexToComplex( clone, p, q );
    Near( new double[] { 1, 0, 2, 0, 3, 0, 4, 0 }, Flat( back ) );
    Assert.Equal( -2, z[1].Real ); // the input stays
    // 2-D, rows of 2
    var z2 = Z( 1, 2, 3, 4 );
    // Rows [1,2] and [3,4]: X00 = 10, X01 = (1−2)+(3−4) = −2, X10 = (1+2)−(3+4) = −4, X11 =
    // (1−2)−(3−4) = 0.
    fixed ( DoubleComplex* p = z2 ) fft.ForwardComplexToComplex( Manager( FFTPrecision.Double, FFTDomain.Complex, 2, 2 ), p );
    Near( new double[] { 10, 0, -2, 0, -4, 0, 0, 0 }, Flat( z2 ) );
    // single precision, every second element (offset 0, stride 2)
    var ms = Manager( FFTPrecision.FFT_Single, FFTDomain.Complex, 2 );
    // With stride 2 the transform reads elements 0 and 2 only; element 1 (9+9i) must come out
    // untouched. The sums are (1+i)+(3−i) = 4 and (1+i)−(3−i) = −2+2i.
    ms.DataStride = 2;
    var c = new[] { new FloatComplex( 1f, 1f ), new FloatComplex( 9f, 9f ), new FloatComplex( 3f, -1f ) };
    fixed ( FloatComplex* p = c ) fft.ForwardComplexToComplex( ms, p );
    Near( new double[] { 4, 0, 9, 9, -2, 2 }, c.SelectMany( v => new double[] { v.Real, v.Imag } ).ToArray(), 1e-6 );
  }

  [Fact]
  public unsafe void RealFftPackedForwardAndBack()
  {
    IFFTKernel fft = new FFTKernel();
    var m = Manager( FFTPrecision.Double, FFTDomain.Real, 4 );
    var r = new double[] { 1, 2, 3, 4 };
    // Even length 4 packs into four reals: X0 = 10, Re X1 = −2, Im X1 = 2, then the real X2 = −2.
    fixed ( double* p = r ) fft.ForwardRealToComplex( m, p, 1, 1 );
    Near( new double[] { 10, -2, 2, -2 }, r );
    m.SetBackwardScale( 0.25 );
    // The same manager runs in place on the packed form; scale 0.25 undoes the forward pass.
    fixed ( double* p = r ) fft.BackwardRealToComplex( m, p, 1, 1 );
    Near( new double[] { 1, 2, 3, 4 }, r );
    // odd length: the last imaginary part is kept
    var f = new float[] { 0, 1, 0 };
    // For 0,1,0, X0 = 1 and X1 = e^(−2πi/3) = −0.5 − i√3/2; with no Nyquist term the three reals
    // are X0, Re X1, Im X1.
    fixed ( float* p = f ) fft.ForwardRealToComplex( Manager( FFTPrecision.FFT_Single, FFTDomain.Real, 3 ), p, 1, 1 );
    Near( new double[] { 1, -0.5, -Math.Sqrt( 3 ) / 2 }, f.Select( v => (double)v ).ToArray(), 1e-6 );
    // 2-D: X00, Re X01, Im X01; X10, Re X11, Im X11
    var m2 = Manager( FFTPrecision.Double, FFTDomain.Real, 2, 3 );
    var r2 = new double[] { 1, 2, 3, 4, 5, 6 };
    // Rows [1,2,3] and [4,5,6]: X00 = 21, X01 = −3 + i√3 (each row gives −1.5 + i√3/2), X10 = 6 −
    // 15 = −9, X11 = 0.
    fixed ( double* p = r2 ) fft.ForwardRealToComplex( m2, p, 1, 1 );
    Near( new double[] { 21, -3, Math.Sqrt( 3 ), -9, 0, 0 }, r2 );
    // 1/6 is one over the 2×3 points.
    m2.SetBackwardScale( 1 / 6.0 );
    fixed ( double* p = r2 ) fft.BackwardRealToComplex( m2, p, 1, 1 );
    Near( new double[] { 1, 2, 3, 4, 5, 6 }, r2 );
  }

  [Fact]
  public void FftConfigurationErrorsAreReported()
  {
    // A zero length fails inside ConfigureFFTManager, so the exception comes out of the helper
    // itself.
    var e = Assert.Throws<FFTKernelException>( () => Manager( FFTPrecision.Double, FFTDomain.Complex, 0 ) );
    Assert.StartsWith( "Invalid FFT Configuration", e.Message );
    // several transforms need a distance between them
    var m = Manager( FFTPrecision.Double, FFTDomain.Complex, 4 );
    m.SignalCount = 2;
    // Setting SignalCount alone does not throw; the check runs at CommitConfiguration.
    Assert.Throws<FFTKernelException>( () => m.CommitConfiguration() );
    // A stride of 4, equal to the length, lays the two signals back to back, and the value
    // survives the commit.
    m.SignalStride = 4;
    m.CommitConfiguration();
    Assert.Equal( 4, m.SignalStride );
  }

  [Fact]
  public void ConvolutionInEachPrecision()
  {
    var conv = new Convolution();
    // Lengths 3 and 3 give a full result of 3 + 3 − 1 = 5. For x = 1,2,3 and y = 0,1,0.5: z1 =
    // 1·1, z2 = 1·0.5 + 2·1 = 2.5, z3 = 2·0.5 + 3·1 = 4, z4 = 3·0.5 = 1.5.
    var t = conv.NewConvTask1d( ConvolutionMode.Auto, 3, 3, 5 );
    var z = new double[5];
    conv.Execute1DConvTask( t, new double[] { 1, 2, 3 }, 1, 0, new double[] { 0, 1, 0.5 }, 1, 0, z, 1, 0 );
    Assert.Equal( 0, conv.ConvDeleteTask( t ) );
    Near( new double[] { 0, 1, 2.5, 4, 1.5 }, z );
    // x fixed in the task; y read backwards (negative stride), z shorter than the full result
    var tx = conv.NewConvTaskX1s( ConvolutionMode.FFT, 3, 3, 3, new float[] { 1, 2, 3 }, 1, 0 );
    var zs = new float[3];
    // Read from index 2 with stride −1, y becomes 0, 1, 0.5, the same y as above, and z keeps the
    // first three of the five full values.
    conv.sExecuteX1DConvTask( tx, new float[] { 0.5f, 1, 0 }, -1, 2, zs, 1, 0 );
    Near( new double[] { 0, 1, 2.5 }, zs.Select( v => (double)v ).ToArray(), 1e-6 );
    conv.SetPrecisionHigh( tx );
    conv.ConvDeleteTask( tx );
    var tz = conv.NewConvTask1z( ConvolutionMode.Direct, 2, 2, 3 );
    var zz = new DoubleComplex[3];
    // x = 1+i, 2 and y = i, 1: z0 = (1+i)·i = −1+i, z1 = (1+i)·1 + 2·i = 1+3i, z2 = 2·1 = 2.
    conv.Execute1DConvTaskz( tz, new[] { new DoubleComplex( 1, 1 ), new DoubleComplex( 2, 0 ) }, 1, 0,
      new[] { new DoubleComplex( 0, 1 ), new DoubleComplex( 1, 0 ) }, 1, 0, zz, 1, 0 );
    Near( new double[] { -1, 1, 1, 3, 2, 0 }, Flat( zz ) );
    // an unknown mode is refused with the native code
    var e = Assert.Throws<NMathException>( () => conv.NewConvTask1d( (ConvolutionMode)7, 3, 3, 5 ) );
    // The test checks only that the native status number appears in the message.
    Assert.Contains( "-2102", e.Message );
  }

  [Fact]
  public void CorrelationInEachPrecision()
  {
    var corr = new Correlation();
    var t = corr.NewCorrTask1d( CorrelationMode.Direct, 3, 3, 5 );
    var z = new double[5];
    // With y all ones each entry is a window sum of x, running from its last element alone: 3,
    // 2+3, 1+2+3, 1+2, 1.
    corr.ExecuteCorrTask1Dd( t, new double[] { 1, 2, 3 }, 1, 0, new double[] { 1, 1, 1 }, 1, 0, z, 1, 0 );
    Near( new double[] { 3, 5, 6, 3, 1 }, z );
    // a task without a fixed x cannot run as one with it
    Assert.Throws<NMathException>( () => corr.ExecuteCorrTaskX1Dd( t, new double[] { 1, 1, 1 }, 1, 0, z, 1, 0 ) );
    Assert.Equal( 0, corr.CorrDeleteTask( t ) );
    var tc = corr.NewCorrTaskX1c( CorrelationMode.Auto, 2, 2, 3,
      new[] { new FloatComplex( 1f, 1f ), new FloatComplex( 2f, 0f ) }, 1, 0 );
    var zc = new FloatComplex[3];
    // No conjugate is taken: the middle entry is (1+i)·i + 2·1 = 1+i, and the ends are 2·i and
    // (1+i)·1.
    corr.ExecuteCorrTaskX1Dc( tc, new[] { new FloatComplex( 0f, 1f ), new FloatComplex( 1f, 0f ) }, 1, 0, zc, 1, 0 );
    corr.CorrDeleteTask( tc );
    Near( new double[] { 0, 2, 1, 1, 1, 1 }, zc.SelectMany( v => new double[] { v.Real, v.Imag } ).ToArray(), 1e-6 );
  }

  [Fact]
  public void VectorFunctions()
  {
    var vm = new VectorMathFunctions();
    var r = new double[3];
    vm.Divide( 3, new double[] { 1, 4, 9 }, new double[] { 1, 2, 3 }, r );
    Near( new double[] { 1, 2, 3 }, r );
    vm.Multiply( 3, new double[] { 1, 4, 9 }, new double[] { 1, 2, 3 }, r );
    Near( new double[] { 1, 8, 27 }, r );
    vm.Subtract( 3, new double[] { 1, 4, 9 }, new double[] { 1, 2, 3 }, r );
    Near( new double[] { 0, 2, 6 }, r );
    var a = new float[2];
    // Moduli: |3+4i| = 5 and |−2i| = 2.
    vm.Abs( 2, 0, new[] { new FloatComplex( 3f, 4f ), new FloatComplex( 0f, -2f ) }, 0, a );
    Near( new double[] { 5, 2 }, a.Select( v => (double)v ).ToArray(), 1e-6 );
    // strided on both sides: packed, computed, unpacked
    var y = new double[6];
    // Inputs 0, π and π/2 sit at the even slots between the 9s; their cosines 1, −1 and about
    // 6e-17 land at output slots 0, 2 and 4, and the odd slots stay 0.
    vm.Cos( 3, 2, 0, new double[] { 0, 9, Math.PI, 9, Math.PI / 2, 9 }, 2, 0, y );
    Near( new double[] { 1, 0, -1, 0, 0, 0 }, y );
    // Offset 1 skips the 9, so e^0 = 1 and e^ln2 = 2 fill y[0] and y[1]; the rest of y keeps the
    // cosine results.
    vm.Exp( 2, 1, 1, new double[] { 9, 0, Math.Log( 2 ) }, 1, 0, y );
    Near( new double[] { 1, 2 }, y.Take( 2 ).ToArray() );
    var z = new DoubleComplex[1];
    // The principal logarithm of −1 is iπ.
    vm.Ln( 1, 0, new[] { new DoubleComplex( -1, 0 ) }, 0, z );
    Near( new double[] { 0, Math.PI }, Flat( z ) );
  }

  [Fact]
  public void DistributionsHaveTheirMoments()
  {
    IntPtr s = Stream( 3 );
    const int n = 50000;
    var x = new double[n];
    var k = new int[n];
    Func<double[], double> mean = v => v.Average();
    Func<double[], double> variance = v => { double m = v.Average(); return v.Sum( e => ( e - m ) * ( e - m ) ) / ( v.Length - 1 ); };
    // Mean 1 with spread 2 gives a variance of 4, so the ranges allow about 5% on 50,000 draws.
    Assert.Equal( 0, rng.DoubleGaussian( 0, s, n, 0, x, 1, 2 ) );
    Assert.InRange( mean( x ), 0.95, 1.05 );
    Assert.InRange( variance( x ), 3.8, 4.2 );
    // vectors of 2 with mean [1 -1] and covariance T T' = [4 2; 2 2], T packed by rows (2; 1 1)
    Assert.Equal( 0, rng.DoubleGaussianMV( 0, s, n / 2, 0, x, 2, 1, new double[] { 1, -1 }, new double[] { 2, 1, 1 } ) );
    double[] first = x.Where( ( v, i ) => i % 2 == 0 ).ToArray(), second = x.Where( ( v, i ) => i % 2 == 1 ).ToArray();
    Assert.InRange( mean( first ), 0.95, 1.05 );
    Assert.InRange( mean( second ), -1.05, -0.95 );
    Assert.InRange( variance( first ), 3.8, 4.2 );
    Assert.InRange( variance( second ), 1.9, 2.1 );
    // The averaged product of deviations estimates the off-diagonal covariance, 2.
    Assert.InRange( first.Zip( second, ( f, g ) => ( f - 1 ) * ( g + 1 ) ).Average(), 1.9, 2.1 );
    Assert.Equal( 0, rng.DoubleGamma( 0, s, n, 0, x, 2, 1, 3 ) );
    Assert.InRange( mean( x ), 6.8, 7.2 );
    // 10 trials at 0.3 have mean 3.
    Assert.Equal( 0, rng.IntBinomial( 0, s, n, 0, k, 10, 0.3 ) );
    Assert.InRange( mean( k.Select( v => (double)v ).ToArray() ), 2.95, 3.05 );
    Assert.Equal( 0, rng.IntUniform( 0, s, n, 0, k, 2, 5 ) );
    Assert.Equal( 2, k.Min() );
    // The bounds 2 and 5 yield only 2 to 4, so the upper bound is never drawn.
    Assert.Equal( 4, k.Max() );
    // a bad argument is refused, and the output is left alone
    x[0] = 42;
    Assert.NotEqual( 0, rng.DoubleGaussian( 0, s, 1, 0, x, 0, -1 ) );
    Assert.Equal( 42, x[0] );
    rng.DeleteBasicRngStream( ref s );
    // Deleting through ref also zeroes the caller's pointer.
    Assert.Equal( IntPtr.Zero, s );
    // the dense kernel's own draws: a new stream from the seed each call
    var blas = new DotNetBlas();
    double[] u = new double[1000], again = new double[1000];
    blas.UniformRandomNumbers( 5, 2, 4, u );
    blas.UniformRandomNumbers( 5, 2, 4, again );
    // Each call reseeds from 5, so two calls give identical arrays.
    Assert.Equal( u, again );
    Assert.True( u.Min() >= 2 && u.Max() < 4 );
    // This fills all 50,000 entries of x.
    blas.NormalRandomNumbers( 5, 10, 1, x );
    Assert.InRange( mean( x ), 9.95, 10.05 );
  }

  [Fact]
  public void StreamsCopySaveLoadSkipAndLeapfrog()
  {
    IntPtr s = Stream( 7 ), copy = IntPtr.Zero, loaded = IntPtr.Zero;
    // A second stream from the same seed supplies the reference sequence seq[0..5].
    var seq = Uniform( Stream( 7 ), 6 );
    Assert.Equal( RandomNumberStream.StreamStatus.OK, rng.CopyBasicRngStream( ref copy, s ) );
    // The copy is taken before s has drawn anything, so it starts at seq[0], and drawing from it
    // does not move s.
    Assert.Equal( seq.Take( 2 ), Uniform( copy, 2 ) );
    Assert.Equal( seq.Take( 1 ), Uniform( s, 1 ) );
    string file = Path.GetTempFileName();
    try
    {
      // s has drawn one value, so the saved state resumes at seq[1].
      Assert.Equal( RandomNumberStream.StreamStatus.OK, rng.SaveStreamToFile( s, file ) );
      Assert.Equal( RandomNumberStream.StreamStatus.OK, rng.LoadStreamFromFile( ref loaded, file ) );
      Assert.Equal( seq.Skip( 1 ).Take( 2 ), Uniform( loaded, 2 ) );
      File.WriteAllText( file, "not a stream" );
      Assert.Equal( RandomNumberStream.StreamStatus.FileRead, rng.LoadStreamFromFile( ref loaded, file ) );
    }
    finally { File.Delete( file ); }
    Assert.Equal( RandomNumberStream.StreamStatus.NoFile, rng.LoadStreamFromFile( ref loaded, file ) );
    IntPtr bad = IntPtr.Zero;
    // Generator id 0 is refused with its own status.
    Assert.Equal( RandomNumberStream.StreamStatus.BrngNotSupported, rng.NewBasicRngStream( ref bad, 0, 1 ) );
    // skip 2 x 2 values; stream 1 of 2 takes every second value from the second on
    IntPtr skip = Stream( 7 ), leap = Stream( 7 );
    rng.SkipAheadStream( skip, 2, 2 );
    Assert.Equal( seq.Skip( 4 ).Take( 1 ), Uniform( skip, 1 ) );
    rng.LeapfrogStream( leap, 1, 2 );
    Assert.Equal( new[] { seq[1], seq[3], seq[5] }, Uniform( leap, 3 ) );
  }

  [Fact]
  public void AbstractStreamCallsBackAfterACollection()
  {
    int next = 0;
    IntPtr s = IntPtr.Zero;
    // The callback yields 0.1, 0.2, and so on. Forcing full collections before the first draw
    // checks that the callback still runs after a GC; bounds 0 and 10 scale it to 1..5.
    IntPtr buffer = rng.NewAbstractStream( ref s, 2, 0, 1, () => ++next / 10.0 );
    GC.Collect();
    GC.WaitForPendingFinalizers();
    GC.Collect();
    var x = new double[5];
    Assert.Equal( 0, rng.DoubleUniform( 0, s, 5, 0, x, 0, 10 ) );
    Near( new double[] { 1, 2, 3, 4, 5 }, x, 1e-12 );
    rng.DeleteBasicRngStream( ref s );
    // The buffer is freed only after the stream using it is deleted.
    rng.FreeUnmanagedMemory( buffer );
  }
}
