// The kernel's FFT, convolution and correlation, vector functions and random numbers, on inputs
// whose results can be checked by hand; random numbers are shown by their sample moments.
using System;
using System.IO;
using System.Linq;
using CenterSpace.NMath.Core;
using CenterSpace.NMath.Kernel;

static class VendorJobs
{
  /// <summary>
  /// Formats each value rounded to four decimals inside brackets, so outputs that should be
  /// integers print cleanly (for example 10 rather than 9.99999999). The other overloads convert to
  /// double or DoubleComplex and reuse this form.
  /// </summary>
  static string S( params double[] x ) { return "[" + string.Join( " ", x.Select( v => Math.Round( v, 4 ) ) ) + "]"; }
  static string S( float[] x ) { return S( x.Select( v => (double)v ).ToArray() ); }
  static string S( DoubleComplex[] z ) { return string.Join( " ", z.Select( v => "(" + Math.Round( v.Real, 4 ) + "," + Math.Round( v.Imag, 4 ) + ")" ) ); }
  static string S( FloatComplex[] z ) { return S( z.Select( v => (DoubleComplex)v ).ToArray() ); }
  /// <summary>
  /// Builds complex inputs with zero imaginary parts, so Z(1, 2, 3, 4) gives 1+0i … 4+0i.
  /// </summary>
  static DoubleComplex[] Z( params double[] re ) { return re.Select( r => new DoubleComplex( r, 0 ) ).ToArray(); }
  static string Moments( double[] x, double mean, double variance )
  {
    // The variance divides by Length - 1, giving the unbiased sample variance that is compared
    // with the distribution's exact variance.
    double m = x.Average(), v = x.Select( e => ( e - m ) * ( e - m ) ).Sum() / ( x.Length - 1 );
    return string.Format( "mean {0:F3} (expected {1:F3}) variance {2:F3} (expected {3:F3})", m, mean, v, variance );
  }

  public static unsafe void Run()
  {
    IFFTKernel fft = new FFTKernel();
    Console.WriteLine( "-- FFT: forward sum x[j] e^(-2 pi i jk/n), backward with the sign +" );
    var m = new FFTManager();
    m.ConfigureFFTManager( FFTPrecision.Double, FFTDomain.Complex, new[] { 4 }, 1 );
    var z = Z( 1, 2, 3, 4 );
    // fixed pins the array so the native transform can use the pointer; the in-place forward DFT
    // of [1 2 3 4] leaves 10, -2+2i, -2, -2-2i in z.
    fixed ( DoubleComplex* p = z ) fft.ForwardComplexToComplex( m, p );
    Console.WriteLine( "complex [1 2 3 4] forward in place: {0}", S( z ) );
    // A scale of 1/n undoes the factor n that the unscaled backward transform adds, so back
    // returns to [1 2 3 4].
    m.SetBackwardScale( 0.25 );
    var back = new DoubleComplex[4];
    fixed ( DoubleComplex* p = z, q = back ) fft.BackwardComplexToComplex( m, p, q );
    Console.WriteLine( "backward out of place, scale 1/4: {0}", S( back ) );
    var copy = (FFTManager)m.Clone();
    Console.WriteLine( "clone keeps the backward scale: {0}", copy.GetBackwardScaleFactor() );

    var m2 = new FFTManager();
    // Configures two dimensions of length 2 in row-major order. For [1 2; 3 4] the forward result
    // is X00 = 10, X01 = (1-2)+(3-4) = -2, X10 = (1+2)-(3+4) = -4 and X11 = 1-2-3+4 = 0.
    m2.ConfigureFFTManager( FFTPrecision.Double, FFTDomain.Complex, new[] { 2, 2 }, 2 );
    var z2 = Z( 1, 2, 3, 4 );
    fixed ( DoubleComplex* p = z2 ) fft.ForwardComplexToComplex( m2, p );
    Console.WriteLine( "2-D complex [1 2; 3 4] forward: {0}", S( z2 ) );

    var ms = new FFTManager();
    // This manager is configured for single precision, so its buffer must be FloatComplex. For
    // [1+i, 3-i] the result is X0 = 4 and X1 = (1+i)-(3-i) = -2+2i.
    ms.ConfigureFFTManager( FFTPrecision.FFT_Single, FFTDomain.Complex, new[] { 2 }, 1 );
    var c = new[] { new FloatComplex( 1f, 1f ), new FloatComplex( 3f, -1f ) };
    fixed ( FloatComplex* p = c ) fft.ForwardComplexToComplex( ms, p );
    Console.WriteLine( "single complex [1+i 3-i] forward: {0}", S( c ) );

    var mr = new FFTManager();
    mr.ConfigureFFTManager( FFTPrecision.Double, FFTDomain.Real, new[] { 4 }, 1 );
    var r = new double[] { 1, 2, 3, 4 };
    // For the real input [1 2 3 4], the half-spectrum is X0 = 10, X1 = -2+2i, X2 = -2. In the
    // printed order R0 R1 I1 R2 that is 10 -2 2 -2, all held in the same four doubles.
    fixed ( double* p = r ) fft.ForwardRealToComplex( mr, p, 1, 1 );
    Console.WriteLine( "real [1 2 3 4] forward, packed R0 R1 I1 R2: {0}", S( r ) );
    mr.SetBackwardScale( 0.25 );
    fixed ( double* p = r ) fft.BackwardRealToComplex( mr, p, 1, 1 );
    Console.WriteLine( "and backward, scale 1/4: {0}", S( r ) );
    var m2r = new FFTManager();
    m2r.ConfigureFFTManager( FFTPrecision.Double, FFTDomain.Real, new[] { 2, 3 }, 2 );
    var r2 = new double[] { 1, 2, 3, 4, 5, 6 };
    // The column sums are 5, 7 and 9, so X01 = 5 + 7w + 9w² = -3 + 1.7321i with w = e^(-2πi/3).
    // The row sums 6 and 15 give X10 = -9, and X11 = 0. With X00 = 21, the printed layout reads 21
    // -3 1.7321; -9 0 0.
    fixed ( double* p = r2 ) fft.ForwardRealToComplex( m2r, p, 1, 1 );
    Console.WriteLine( "2-D real [1 2 3; 4 5 6] forward, packed X00 Re X01 Im X01; X10 Re X11 Im X11: {0}", S( r2 ) );
    // The scale is 1/6 because the 2×3 transform has six points; the backward pass then restores
    // [1 2 3 4 5 6].
    m2r.SetBackwardScale( 1 / 6.0 );
    fixed ( double* p = r2 ) fft.BackwardRealToComplex( m2r, p, 1, 1 );
    Console.WriteLine( "and backward, scale 1/6: {0}", S( r2 ) );
    var mf = new FFTManager();
    mf.ConfigureFFTManager( FFTPrecision.FFT_Single, FFTDomain.Real, new[] { 5 }, 1 );
    var rf = new float[] { 1, 0, 0, 0, 0 };
    // A unit impulse has every bin equal to 1+0i, so the packed R0 R1 I1 R2 I2 is 1 1 0 1 0.
    fixed ( float* p = rf ) fft.ForwardRealToComplex( mf, p, 1, 1 );
    Console.WriteLine( "single real impulse of 5 forward, packed R0 R1 I1 R2 I2: {0}", S( rf ) );

    Console.WriteLine( "-- convolution and correlation, x = [1 2 3], y = [0 1 0.5] and [1 1 1]" );
    var conv = new Convolution();
    // Loops over every ConvolutionMode value. Each mode must give the same full convolution: 0, 1,
    // 0.5+2, 1+3, 1.5 = [0 1 2.5 4 1.5].
    foreach ( ConvolutionMode mode in Enum.GetValues( typeof( ConvolutionMode ) ) )
    {
      // An output length of 5 is 3 + 3 - 1, the full length. Each task is freed with
      // ConvDeleteTask as soon as it has run.
      var t = conv.NewConvTask1d( mode, 3, 3, 5 );
      var zc = new double[5];
      conv.Execute1DConvTask( t, new double[] { 1, 2, 3 }, 1, 0, new double[] { 0, 1, 0.5 }, 1, 0, zc, 1, 0 );
      conv.ConvDeleteTask( t );
      Console.WriteLine( "double convolution, mode {0}: {1}", mode, S( zc ) );
    }
    // Here the first input is stored in the task, so the execute call passes only y. The result is
    // the same [0 1 2.5 4 1.5].
    var tx = conv.NewConvTaskX1s( ConvolutionMode.Direct, 3, 3, 5, new float[] { 1, 2, 3 }, 1, 0 );
    var zs = new float[5];
    conv.sExecuteX1DConvTask( tx, new float[] { 0, 1, 0.5f }, 1, 0, zs, 1, 0 );
    conv.ConvDeleteTask( tx );
    Console.WriteLine( "float convolution, x fixed in the task: {0}", S( zs ) );
    var tz = conv.NewConvTask1z( ConvolutionMode.FFT, 2, 2, 3 );
    var zz = new DoubleComplex[3];
    // (1+i)·i = -1+i, then (1+i)·1 + 2·i = 1+3i, then 2·1 = 2; the result prints as (-1,1) (1,3)
    // (2,0).
    conv.Execute1DConvTaskz( tz, new[] { new DoubleComplex( 1, 1 ), new DoubleComplex( 2, 0 ) }, 1, 0,
      new[] { new DoubleComplex( 0, 1 ), new DoubleComplex( 1, 0 ) }, 1, 0, zz, 1, 0 );
    conv.ConvDeleteTask( tz );
    Console.WriteLine( "complex convolution [1+i 2] * [i 1]: {0}", S( zz ) );
    var tcc = conv.NewConvTask1c( ConvolutionMode.Auto, 2, 2, 3 );
    var zcc = new FloatComplex[3];
    conv.sExecute1DConvTaskc( tcc, new[] { new FloatComplex( 1f, 1f ), new FloatComplex( 2f, 0f ) }, 1, 0,
      new[] { new FloatComplex( 0f, 1f ), new FloatComplex( 1f, 0f ) }, 1, 0, zcc, 1, 0 );
    conv.ConvDeleteTask( tcc );
    Console.WriteLine( "single complex, same: {0}", S( zcc ) );

    var corr = new Correlation();
    var td = corr.NewCorrTask1d( CorrelationMode.Direct, 3, 3, 5 );
    var zr = new double[5];
    // Correlating with ones sums the overlapping part of x at each lag. The middle entry, lag 0,
    // is 1+2+3 = 6, and the others are the partial sums 1, 1+2, 2+3 and 3.
    corr.ExecuteCorrTask1Dd( td, new double[] { 1, 2, 3 }, 1, 0, new double[] { 1, 1, 1 }, 1, 0, zr, 1, 0 );
    corr.CorrDeleteTask( td );
    Console.WriteLine( "double correlation, lags -2..2: {0}", S( zr ) );
    var tf = corr.NewCorrTaskX1s( CorrelationMode.FFT, 3, 3, 5, new float[] { 1, 2, 3 }, 1, 0 );
    var zf = new float[5];
    corr.ExecuteCorrTaskX1Ds( tf, new float[] { 1, 1, 1 }, 1, 0, zf, 1, 0 );
    corr.CorrDeleteTask( tf );
    Console.WriteLine( "float correlation, x fixed in the task: {0}", S( zf ) );
    var tzc = corr.NewCorrTask1z( CorrelationMode.Auto, 2, 2, 3 );
    var zzc = new DoubleComplex[3];
    corr.ExecuteCorrTask1Dz( tzc, new[] { new DoubleComplex( 1, 1 ), new DoubleComplex( 2, 0 ) }, 1, 0,
      new[] { new DoubleComplex( 0, 1 ), new DoubleComplex( 1, 0 ) }, 1, 0, zzc, 1, 0 );
    corr.CorrDeleteTask( tzc );
    Console.WriteLine( "complex correlation [1+i 2] with [i 1]: {0}", S( zzc ) );
    var tcr = corr.NewCorrTask1c( CorrelationMode.Direct, 2, 2, 3 );
    var zcr = new FloatComplex[3];
    corr.ExecuteCorrTask1Dc( tcr, new[] { new FloatComplex( 1f, 1f ), new FloatComplex( 2f, 0f ) }, 1, 0,
      new[] { new FloatComplex( 0f, 1f ), new FloatComplex( 1f, 0f ) }, 1, 0, zcr, 1, 0 );
    corr.CorrDeleteTask( tcr );
    Console.WriteLine( "single complex, same: {0}", S( zcr ) );

    Console.WriteLine( "-- vector functions" );
    var vm = new VectorMathFunctions();
    var r3 = new double[3];
    // Expected results: division gives [1 2 3], multiplication [1 8 27], subtraction [0 2 6].
    vm.Divide( 3, new double[] { 1, 4, 9 }, new double[] { 1, 2, 3 }, r3 );
    Console.WriteLine( "[1 4 9] / [1 2 3] = {0}", S( r3 ) );
    vm.Multiply( 3, new double[] { 1, 4, 9 }, new double[] { 1, 2, 3 }, r3 );
    Console.WriteLine( "[1 4 9] * [1 2 3] = {0}", S( r3 ) );
    vm.Subtract( 3, new double[] { 1, 4, 9 }, new double[] { 1, 2, 3 }, r3 );
    Console.WriteLine( "[1 4 9] - [1 2 3] = {0}", S( r3 ) );
    var abs = new double[2];
    // Magnitudes are sqrt(3²+4²) = 5 and 2.
    vm.Abs( 2, 0, new[] { new DoubleComplex( 3, 4 ), new DoubleComplex( 0, -2 ) }, 0, abs );
    Console.WriteLine( "|3+4i| |-2i| = {0}", S( abs ) );
    var y = new double[6];
    // With a stride of 2 on both sides, only the even slots 0, π and π/2 are read; the 9s are
    // filler and are not read. y[0], y[2] and y[4] receive 1, -1 and 0, while the odd slots stay
    // 0.
    vm.Cos( 3, 2, 0, new double[] { 0, 9, Math.PI, 9, Math.PI / 2, 9 }, 2, 0, y );
    Console.WriteLine( "cos [0 pi pi/2] (every other element, both sides) = {0}", S( y ) );
    vm.Exp( 3, 1, 0, new double[] { 0, 1, Math.Log( 2 ) }, 1, 0, y );
    // Only the first three entries are printed, because y[3..5] still hold what the cosine call
    // left; the expected values are 1, 2.7183 and 2.
    Console.WriteLine( "exp [0 1 ln2] = {0}", S( y.Take( 3 ).ToArray() ) );
    var yf = new float[3];
    vm.Ln( 3, 1, 0, new float[] { 1, (float)Math.E, 100 }, 1, 0, yf );
    Console.WriteLine( "float ln [1 e 100] = {0}", S( yf ) );
    var ze = new DoubleComplex[1];
    vm.Exp( 1, 0, new[] { new DoubleComplex( 0, Math.PI ) }, 0, ze );
    Console.WriteLine( "exp(i pi) = {0}", S( ze ) );
    // ln(-1) gives the principal value, 0 + πi, printed as (0,3.1416); exp(iπ) above prints as
    // (-1,0) after rounding.
    vm.Ln( 1, 0, new[] { new DoubleComplex( -1, 0 ) }, 0, ze );
    Console.WriteLine( "ln(-1) = {0}", S( ze ) );

    Console.WriteLine( "-- random numbers: 100000 draws of each distribution (stream seed 1)" );
    var rng = new RandGenKernel();
    IntPtr s = IntPtr.Zero;
    rng.NewBasicRngStream( ref s, 2097152, 1 );
    const int n = 100000;
    var x = new double[n];
    var k = new int[n];
    Func<int[], double[]> D = a => a.Select( v => (double)v ).ToArray();
    rng.DoubleUniform( 0, s, n, 0, x, 0, 1 );
    Console.WriteLine( "uniform(0, 1): {0}", Moments( x, 0.5, 1 / 12.0 ) );
    rng.DoubleGaussian( 0, s, n, 0, x, 1, 2 );
    Console.WriteLine( "gaussian(1, 2): {0}", Moments( x, 1, 4 ) );
    // n/2 vectors of two entries fill all n slots of x, so Moments still covers the whole array.
    rng.DoubleGaussianMV( 0, s, n / 2, 0, x, 2, 0, new double[] { 1, 1 }, new double[] { 2, 0, 0, 2 } );
    Console.WriteLine( "gaussian vectors of 2, 1 + 2 N(0,1): {0}", Moments( x, 1, 4 ) );
    rng.DoubleExponential( 0, s, n, 0, x, 0, 2 );
    Console.WriteLine( "exponential(0, 2): {0}", Moments( x, 2, 4 ) );
    rng.DoubleLaplace( 0, s, n, 0, x, 0, 1 );
    Console.WriteLine( "laplace(0, 1): {0}", Moments( x, 0, 2 ) );
    rng.DoubleWeibull( 0, s, n, 0, x, 1, 0, 2 );
    Console.WriteLine( "weibull(1, 0, 2): {0}", Moments( x, 2, 4 ) );
    // Cauchy has no finite mean or variance, so the sorted sample is checked by its median and
    // quartiles, which are -1 and 1 for scale 1.
    rng.DoubleCauchy( 0, s, n, 0, x, 0, 1 );
    Array.Sort( x );
    Console.WriteLine( "cauchy(0, 1): median {0:F3} (expected 0), quartiles {1:F3} {2:F3} (expected -1 1)", x[n / 2], x[n / 4], x[3 * n / 4] );
    rng.DoubleRayleigh( 0, s, n, 0, x, 0, 1 );
    Console.WriteLine( "rayleigh(0, 1): {0}", Moments( x, Math.Sqrt( Math.PI ) / 2, 1 - Math.PI / 4 ) );
    rng.DoubleLognormal( 0, s, n, 0, x, 0, 0.5, 0, 1 );
    // For lognormal with mu 0 and sigma 0.5, the mean is e^(0.25/2) and the variance is (e^0.25 -
    // 1)·e^0.25.
    Console.WriteLine( "lognormal(0, 0.5, 0, 1): {0}", Moments( x, Math.Exp( 0.125 ), ( Math.Exp( 0.25 ) - 1 ) * Math.Exp( 0.25 ) ) );
    rng.DoubleGumbel( 0, s, n, 0, x, 0, 1 );
    Console.WriteLine( "gumbel(0, 1): {0}", Moments( x, 0.5772, Math.PI * Math.PI / 6 ) );
    rng.DoubleGamma( 0, s, n, 0, x, 2, 0, 3 );
    Console.WriteLine( "gamma(2, 0, 3): {0}", Moments( x, 6, 18 ) );
    // For beta(2, 3), the mean is 2/5 and the variance is 2·3 / (5²·6) = 0.04.
    rng.DoubleBeta( 0, s, n, 0, x, 2, 3, 0, 1 );
    Console.WriteLine( "beta(2, 3, 0, 1): {0}", Moments( x, 0.4, 0.04 ) );
    var xf = new float[n];
    rng.FloatUniform( 0, s, n, 0, xf, -1, 1 );
    Console.WriteLine( "float uniform(-1, 1): {0}", Moments( xf.Select( v => (double)v ).ToArray(), 0, 1 / 3.0 ) );
    // The upper bound is excluded, giving 0..9: mean 4.5 and variance (10² - 1)/12 = 8.25.
    rng.IntUniform( 0, s, n, 0, k, 0, 10 );
    Console.WriteLine( "integer uniform 0..9: {0}", Moments( D( k ), 4.5, 8.25 ) );
    rng.IntUniformBits( 0, s, n, 0, k );
    Console.WriteLine( "uniform bits, share of ones: {0:F3} (expected 0.500)",
      k.Sum( v => (double)Convert.ToString( v, 2 ).Count( b => b == '1' ) ) / ( 32.0 * n ) );
    rng.IntBernoulli( 0, s, n, 0, k, 0.3 );
    Console.WriteLine( "bernoulli(0.3): {0}", Moments( D( k ), 0.3, 0.21 ) );
    // The expected values 3 and 12 are (1-p)/p and (1-p)/p² at p = 0.25.
    rng.IntGeometric( 0, s, n, 0, k, 0.25 );
    Console.WriteLine( "geometric(0.25): {0}", Moments( D( k ), 3, 12 ) );
    rng.IntBinomial( 0, s, n, 0, k, 10, 0.3 );
    Console.WriteLine( "binomial(10, 0.3): {0}", Moments( D( k ), 3, 2.1 ) );
    rng.IntHypergeometric( 0, s, n, 0, k, 20, 5, 8 );
    // The mean is 5·8/20 = 2. The variance is 5·0.4·0.6 times the finite-population factor
    // (20-5)/(20-1).
    Console.WriteLine( "hypergeometric(lot 20, 5 drawn, 8 marked): {0}", Moments( D( k ), 2, 5 * 0.4 * 0.6 * 15 / 19 ) );
    rng.IntPoisson( 0, s, n, 0, k, 4 );
    Console.WriteLine( "poisson(4): {0}", Moments( D( k ), 4, 4 ) );
    // Even indexes get lambda 1 and odd ones lambda 5, so the overall mean is (1+5)/2 = 3.
    rng.IntPoissonV( 0, s, n, 0, k, Enumerable.Range( 0, n ).Select( i => i % 2 == 0 ? 1.0 : 5.0 ).ToArray() );
    Console.WriteLine( "poisson, lambda 1 and 5 by turns: mean {0:F3} (expected 3.000)", k.Average() );
    rng.IntNegbinomial( 0, s, n, 0, k, 3, 0.5 );
    Console.WriteLine( "negative binomial(3, 0.5): {0}", Moments( D( k ), 3, 6 ) );

    var blas = new DotNetBlas();
    blas.NormalRandomNumbers( 5, 10, 1, x );
    Console.WriteLine( "dense kernel normal(10, 1), seed 5: {0}", Moments( x, 10, 1 ) );
    // The interval (2, 4) has mean 3 and variance 2²/12 = 1/3.
    blas.UniformRandomNumbers( 5, 2, 4, x );
    Console.WriteLine( "dense kernel uniform(2, 4), seed 5: {0}", Moments( x, 3, 1 / 3.0 ) );

    Console.WriteLine( "-- streams" );
    IntPtr c1 = IntPtr.Zero, c2 = IntPtr.Zero;
    // The copy starts at the same position as s, so the next three draws from each must match.
    rng.CopyBasicRngStream( ref c1, s );
    double[] a3 = new double[3], b3 = new double[3];
    rng.DoubleUniform( 0, s, 3, 0, a3, 0, 1 );
    rng.DoubleUniform( 0, c1, 3, 0, b3, 0, 1 );
    Console.WriteLine( "stream {0} and its copy {1}", S( a3 ), S( b3 ) );
    string file = Path.Combine( Path.GetTempPath(), "KernelExample.stream" );
    Console.WriteLine( "save: {0}", rng.SaveStreamToFile( s, file ) );
    // s advances past the saved point, and the stream loaded from the file starts there too, so
    // both print the same three values.
    rng.DoubleUniform( 0, s, 3, 0, a3, 0, 1 );
    Console.WriteLine( "load: {0}", rng.LoadStreamFromFile( ref c2, file ) );
    rng.DoubleUniform( 0, c2, 3, 0, b3, 0, 1 );
    Console.WriteLine( "after the save {0}, from the loaded stream {1}", S( a3 ), S( b3 ) );
    File.Delete( file );
    var seq = new double[6];
    rng.NewBasicRngStream( ref c1, 2097152, 7 );
    rng.DoubleUniform( 0, c1, 6, 0, seq, 0, 1 );
    rng.NewBasicRngStream( ref c2, 2097152, 7 );
    // The printed label expects the skip to pass 2×2 = 4 draws, so the single draw that follows
    // should equal seq[4] from the unskipped seed-7 stream.
    rng.SkipAheadStream( c2, 2, 2 );
    rng.DoubleUniform( 0, c2, 1, 0, a3, 0, 1 );
    Console.WriteLine( "seed 7: {0}; skipped ahead 2x2, the 5th: {1}", S( seq ), S( a3[0] ) );
    // c2 is deleted before it is made again for the leapfrog demonstration.
    rng.DeleteBasicRngStream( ref c2 );
    rng.NewBasicRngStream( ref c2, 2097152, 7 );
    // Taking stream 1 of 2 keeps every second draw starting at index 1, so a3 should equal seq[1],
    // seq[3] and seq[5].
    rng.LeapfrogStream( c2, 1, 2 );
    rng.DoubleUniform( 0, c2, 3, 0, a3, 0, 1 );
    Console.WriteLine( "leapfrog, stream 1 of 2: {0}", S( a3 ) );
    foreach ( var h in new[] { s, c1, c2 } )
    {
      // A foreach iteration variable cannot be passed by ref, so each handle is copied into d
      // before it is deleted.
      var d = h;
      rng.DeleteBasicRngStream( ref d );
    }
    int next = 0;
    IntPtr abstractStream = IntPtr.Zero;
    // The pre-increment makes the callback yield 0.1, 0.2, 0.3 …. The returned buffer stays
    // allocated until FreeUnmanagedMemory, after the stream is deleted.
    IntPtr buffer = rng.NewAbstractStream( ref abstractStream, 4, 0, 1, () => ++next / 10.0 );
    var u = new double[6];
    // Six draws exceed the four-entry buffer, so it is refilled once. Mapping u to 0 + 10u turns
    // 0.1 … 0.6 into 1 … 6.
    rng.DoubleUniform( 0, abstractStream, 6, 0, u, 0, 10 );
    Console.WriteLine( "abstract stream of 0.1, 0.2 ... (buffer of 4, refilled), uniform(0, 10): {0}", S( u ) );
    rng.DeleteBasicRngStream( ref abstractStream );
    rng.FreeUnmanagedMemory( buffer );
  }
}
