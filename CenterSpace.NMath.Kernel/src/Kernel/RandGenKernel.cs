/*
 * Wraps the random number routines of one native library in managed methods. Each method pins or
 * offsets a destination buffer, optionally logs, and forwards to a P/Invoke entry point. Every
 * distribution has two overloads: a managed-array one that pins the buffer with fixed for the
 * length of the call, and an IntPtr one that offsets unmanaged memory by startIndex elements. Both
 * overloads return the native integer status unchanged. The stream service methods create, copy,
 * skip, leapfrog, save, load and delete native stream handles, and turn the native status into
 * RandomNumberStream.StreamStatus through ConvertVSLErrorToStatus. NewAbstractStream builds a
 * stream fed by a managed Func<double>, returns an unmanaged seed buffer the caller frees with
 * FreeUnmanagedMemory, and keeps the callback delegate in a static map until DeleteBasicRngStream
 * removes it.
 */
using System;
using System.Runtime.InteropServices;
using System.Security;
using CenterSpace.NMath.Core;

namespace CenterSpace.NMath.Kernel
{
  /// <summary>
  /// When code access security is in force, this attribute removes the permission stack walk on
  /// calls into unmanaged code. It covers every DllImport declared in this class.
  /// </summary>
  [SuppressUnmanagedCodeSecurity]
  public class RandGenKernel : KernelBase, IRandGenKernel
  {
    #region Constants

    /// <summary>
    /// Every DllImport below names this library, so all generator and stream service entry points
    /// come from this one native module. Changing the name here moves all of them at once.
    /// </summary>
    private const string DllName = "nmath_native_x86.dll";

    /// <summary>
    /// The method constants are all 0. Several wrappers hand one of them to the native routine as
    /// its method argument, so the name only records which algorithm that call asks for. The native
    /// library decides what 0 selects for each distribution.
    /// </summary>
    private const int VSL_RNG_METHOD_GAUSSIANMV_BOXMULLER = 0;
    private const int VSL_RNG_METHOD_LAPLACE_ICDF = 0;
    private const int VSL_RNG_METHOD_CAUCHY_ICDF = 0;
    private const int VSL_RNG_METHOD_GUMBEL_ICDF = 0;
    private const int VSL_RNG_METHOD_UNIFORM_STD = 0;
    private const int VSL_RNG_METHOD_UNIFORMBITS_STD = 0;
    private const int VSL_RNG_METHOD_BERNOULLI_ICDF = 0;
    private const int VSL_RNG_METHOD_GEOMETRIC_ICDF = 0;
    private const int VSL_RNG_METHOD_BINOMIAL_BTPE = 0;
    private const int VSL_RNG_METHOD_HYPERGEOMETRIC_H2PE = 0;
    private const int VSL_RNG_METHOD_POISSONV_POISNORM = 0;
    private const int VSL_RNG_METHOD_NEGBINOMIAL_NBAR = 0;

    /// <summary>
    /// ConvertVSLErrorToStatus tells only these status codes apart. VSL_STATUS_OK maps to
    /// StreamStatus.OK, and any value not named here falls through to StreamStatus.Failure.
    /// </summary>
    private const int VSL_STATUS_OK = 0;
    private const int VSL_RNG_ERROR_INVALID_BRNG_INDEX = -1000;
    private const int VSL_RNG_ERROR_BAD_STREAM = -1006;
    /// <summary>
    /// Each of the four file codes gets its own StreamStatus. A caller of SaveStreamToFile or
    /// LoadStreamFromFile can therefore tell an open failure (NoFile) from a close, write or read
    /// failure.
    /// </summary>
    private const int VSL_RNG_ERROR_FILE_CLOSE = -1100;
    private const int VSL_RNG_ERROR_FILE_OPEN = -1101;
    private const int VSL_RNG_ERROR_FILE_WRITE = -1102;
    private const int VSL_RNG_ERROR_FILE_READ = -1103;

    #endregion

    #region PInvoke Methods

    #region VSL Methods

    #region Continuous Methods

    /// <summary>
    /// The generator imports share one shape. method picks the native algorithm, stream is a native
    /// handle made by the service imports, and n is how many values are written through x. The
    /// trailing scalars are the distribution parameters, passed by value. Cdecl must match how the
    /// native library exports these symbols; on 32-bit x86 a mismatch leaves the stack unbalanced
    /// after every call.
    /// </summary>
    [DllImport( DllName, EntryPoint = "vsRngUniform",
                 CallingConvention = CallingConvention.Cdecl )]
    protected static unsafe extern int vsRngUniform( int method,
                                                   IntPtr stream,
                                                   int n,
                                                   float* x,
                                                   float a,
                                                   float b );

    /// <summary>
    /// Float and double imports come in pairs that differ only in element type. FloatUniform calls
    /// vsRngUniform and DoubleUniform calls this one, and each continuous distribution below splits
    /// the same way.
    /// </summary>
    [DllImport( DllName, EntryPoint = "vdRngUniform",
                 CallingConvention = CallingConvention.Cdecl )]
    protected static unsafe extern int vdRngUniform( int method,
                                                   IntPtr stream,
                                                   int n,
                                                   double* x,
                                                   double a,
                                                   double b );

    /// <summary>
    /// a and sigma are passed in this order. Both are float, so swapping them at a call site still
    /// compiles and silently changes the output.
    /// </summary>
    [DllImport( DllName, EntryPoint = "vsRngGaussian",
                 CallingConvention = CallingConvention.Cdecl )]
    protected static unsafe extern int vsRngGaussian( int method,
                                                    IntPtr stream,
                                                    int n,
                                                    float* x,
                                                    float a,
                                                    float sigma );
    /// <summary>
    /// The double twin of vsRngGaussian. Only the widths of x, a and sigma change.
    /// </summary>
    [DllImport( DllName, EntryPoint = "vdRngGaussian",
                 CallingConvention = CallingConvention.Cdecl )]
    protected static unsafe extern int vdRngGaussian( int method,
                                                    IntPtr stream,
                                                    int n,
                                                    double* x,
                                                    double a,
                                                    double sigma );

    /// <summary>
    /// This import takes three pointers instead of scalar parameters: x for the n * dimen results,
    /// and a and t for the two input arrays laid out as the FloatGaussianMV summary describes. All
    /// three must stay fixed in memory for the whole call, so the wrappers pin a and t together
    /// with x.
    /// </summary>
    [DllImport( DllName, EntryPoint = "vsRngGaussianMV",
                 CallingConvention = CallingConvention.Cdecl )]
    protected static unsafe extern int vsRngGaussianMV( int method,
                                                      IntPtr stream,
                                                      int n,
                                                      float* x,
                                                      int dimen,
                                                      int mstorage,
                                                      float* a,
                                                      float* t );

    /// <summary>
    /// dimen and mstorage stay int here. Only the element type of x, a and t changes to double.
    /// </summary>
    [DllImport( DllName, EntryPoint = "vdRngGaussianMV",
                 CallingConvention = CallingConvention.Cdecl )]
    protected static unsafe extern int vdRngGaussianMV( int method,
                                                      IntPtr stream,
                                                      int n,
                                                      double* x,
                                                      int dimen,
                                                      int mstorage,
                                                      double* a,
                                                      double* t );

    /// <summary>
    /// The marshaller matches arguments by position, not by name. A wrapper must therefore pass a
    /// before beta exactly as declared here.
    /// </summary>
    [DllImport( DllName, EntryPoint = "vsRngExponential",
                 CallingConvention = CallingConvention.Cdecl )]
    protected static unsafe extern int vsRngExponential( int method,
                                                       IntPtr stream,
                                                       int n,
                                                       float* x,
                                                       float a,
                                                       float beta );
    /// <summary>
    /// Same positional rule as vsRngExponential, with double parameters and a double* buffer.
    /// </summary>
    [DllImport( DllName, EntryPoint = "vdRngExponential",
                 CallingConvention = CallingConvention.Cdecl )]
    protected static unsafe extern int vdRngExponential( int method,
                                                       IntPtr stream,
                                                       int n,
                                                       double* x,
                                                       double a,
                                                       double beta );

    /// <summary>
    /// Both Laplace wrappers supply VSL_RNG_METHOD_LAPLACE_ICDF as the method this import receives.
    /// </summary>
    [DllImport( DllName, EntryPoint = "vsRngLaplace",
                 CallingConvention = CallingConvention.Cdecl )]
    protected static unsafe extern int vsRngLaplace( int method,
                                                   IntPtr stream,
                                                   int n,
                                                   float* x,
                                                   float a,
                                                   float beta );
    /// <summary>
    /// The double Laplace import. Its two wrappers pass the same fixed method constant as the float
    /// ones.
    /// </summary>
    [DllImport( DllName, EntryPoint = "vdRngLaplace",
                 CallingConvention = CallingConvention.Cdecl )]
    protected static unsafe extern int vdRngLaplace( int method,
                                                   IntPtr stream,
                                                   int n,
                                                   double* x,
                                                   double a,
                                                   double beta );

    /// <summary>
    /// Three scalar parameters: alpha first, then a and beta. vsRngGamma uses the same order, and
    /// both wrapper families keep it.
    /// </summary>
    [DllImport( DllName, EntryPoint = "vsRngWeibull",
                 CallingConvention = CallingConvention.Cdecl )]
    protected static unsafe extern int vsRngWeibull( int method,
                                                   IntPtr stream,
                                                   int n,
                                                   float* x,
                                                   float alpha,
                                                   float a,
                                                   float beta );
    /// <summary>
    /// The double Weibull import, with alpha, a and beta all widened to double.
    /// </summary>
    [DllImport( DllName, EntryPoint = "vdRngWeibull",
                 CallingConvention = CallingConvention.Cdecl )]
    protected static unsafe extern int vdRngWeibull( int method,
                                                   IntPtr stream,
                                                   int n,
                                                   double* x,
                                                   double alpha,
                                                   double a,
                                                   double beta );

    /// <summary>
    /// Both float Cauchy wrappers send VSL_RNG_METHOD_CAUCHY_ICDF as the method argument.
    /// </summary>
    [DllImport( DllName, EntryPoint = "vsRngCauchy",
                 CallingConvention = CallingConvention.Cdecl )]
    protected static unsafe extern int vsRngCauchy( int method,
                                                  IntPtr stream,
                                                  int n,
                                                  float* x,
                                                  float a,
                                                  float beta );
    /// <summary>
    /// The double Cauchy import. DoubleCauchy passes the same method constant as the float
    /// wrappers.
    /// </summary>
    [DllImport( DllName, EntryPoint = "vdRngCauchy",
                 CallingConvention = CallingConvention.Cdecl )]
    protected static unsafe extern int vdRngCauchy( int method,
                                                  IntPtr stream,
                                                  int n,
                                                  double* x,
                                                  double a,
                                                  double beta );
    /// <summary>
    /// Same a, beta shape as vsRngExponential. The Rayleigh wrappers forward the method they are
    /// given, as the Uniform, Gaussian and Exponential wrappers do.
    /// </summary>
    [DllImport( DllName, EntryPoint = "vsRngRayleigh",
                 CallingConvention = CallingConvention.Cdecl )]
    protected static unsafe extern int vsRngRayleigh( int method,
                                                    IntPtr stream,
                                                    int n,
                                                    float* x,
                                                    float a,
                                                    float beta );
    /// <summary>
    /// The double Rayleigh import, called by both DoubleRayleigh overloads.
    /// </summary>
    [DllImport( DllName, EntryPoint = "vdRngRayleigh",
                 CallingConvention = CallingConvention.Cdecl )]
    protected static unsafe extern int vdRngRayleigh( int method,
                                                    IntPtr stream,
                                                    int n,
                                                    double* x,
                                                    double a,
                                                    double beta );

    /// <summary>
    /// The widest continuous import: four scalar parameters after the buffer, in the order a,
    /// sigma, b, beta. All four have the same type, so only their order guards against mix-ups.
    /// </summary>
    [DllImport( DllName, EntryPoint = "vsRngLognormal",
                 CallingConvention = CallingConvention.Cdecl )]
    protected static unsafe extern int vsRngLognormal( int method,
                                                     IntPtr stream,
                                                     int n,
                                                     float* x,
                                                     float a,
                                                     float sigma,
                                                     float b,
                                                     float beta );
    /// <summary>
    /// Double version of vsRngLognormal. The four parameters keep the same order.
    /// </summary>
    [DllImport( DllName, EntryPoint = "vdRngLognormal",
                 CallingConvention = CallingConvention.Cdecl )]
    protected static unsafe extern int vdRngLognormal( int method,
                                                     IntPtr stream,
                                                     int n,
                                                     double* x,
                                                     double a,
                                                     double sigma,
                                                     double b,
                                                     double beta );

    /// <summary>
    /// The Gumbel wrappers send VSL_RNG_METHOD_GUMBEL_ICDF as the method this import receives.
    /// </summary>
    [DllImport( DllName, EntryPoint = "vsRngGumbel",
                 CallingConvention = CallingConvention.Cdecl )]
    protected static unsafe extern int vsRngGumbel( int method,
                                                  IntPtr stream,
                                                  int n,
                                                  float* x,
                                                  float a,
                                                  float beta );
    /// <summary>
    /// Double Gumbel import, reached only through the two DoubleGumbel overloads.
    /// </summary>
    [DllImport( DllName, EntryPoint = "vdRngGumbel",
                 CallingConvention = CallingConvention.Cdecl )]
    protected static unsafe extern int vdRngGumbel( int method,
                                                  IntPtr stream,
                                                  int n,
                                                  double* x,
                                                  double a,
                                                  double beta );

    /// <summary>
    /// alpha, a and beta come in the same order as vsRngWeibull. The Gamma wrappers forward the
    /// caller's method along with them.
    /// </summary>
    [DllImport( DllName, EntryPoint = "vsRngGamma",
                 CallingConvention = CallingConvention.Cdecl )]
    protected static unsafe extern int vsRngGamma( int method,
                                                 IntPtr stream,
                                                 int n,
                                                 float* x,
                                                 float alpha,
                                                 float a,
                                                 float beta );
    /// <summary>
    /// Double Gamma import. Only the buffer and parameter widths differ from vsRngGamma.
    /// </summary>
    [DllImport( DllName, EntryPoint = "vdRngGamma",
                 CallingConvention = CallingConvention.Cdecl )]
    protected static unsafe extern int vdRngGamma( int method,
                                                 IntPtr stream,
                                                 int n,
                                                 double* x,
                                                 double alpha,
                                                 double a,
                                                 double beta );

    /// <summary>
    /// p, q, a and beta, in that order. FloatBeta passes all four straight through, together with
    /// the method it was given.
    /// </summary>
    [DllImport( DllName, EntryPoint = "vsRngBeta",
                 CallingConvention = CallingConvention.Cdecl )]
    protected static unsafe extern int vsRngBeta( int method,
                                                IntPtr stream,
                                                int n,
                                                float* x,
                                                float p,
                                                float q,
                                                float a,
                                                float beta );
    /// <summary>
    /// The double Beta import, with the same four parameters in the same order as vsRngBeta.
    /// </summary>
    [DllImport( DllName, EntryPoint = "vdRngBeta",
                 CallingConvention = CallingConvention.Cdecl )]
    protected static unsafe extern int vdRngBeta( int method,
                                                IntPtr stream,
                                                int n,
                                                double* x,
                                                double p,
                                                double q,
                                                double a,
                                                double beta );
    #endregion

    #region Discrete Methods

    /// <summary>
    /// The discrete imports write int values, so n counts int elements. Here the bounds a and b are
    /// int as well, while most other discrete imports take double parameters.
    /// </summary>
    [DllImport( DllName, EntryPoint = "viRngUniform",
                 CallingConvention = CallingConvention.Cdecl )]
    protected static unsafe extern int viRngUniform( int method,
                                                   IntPtr stream,
                                                   int n,
                                                   int* x,
                                                   int a,
                                                   int b );

    /// <summary>
    /// This import takes no distribution parameters, only the count and the destination. The
    /// managed side neither scales nor masks what the native routine writes.
    /// </summary>
    [DllImport( DllName, EntryPoint = "viRngUniformBits",
                 CallingConvention = CallingConvention.Cdecl )]
    protected static unsafe extern int viRngUniformBits( int method,
                                                       IntPtr stream,
                                                       int n,
                                                       int* x );

    /// <summary>
    /// The output is int* but p is double. Each argument is passed at its own width, so the
    /// declared types must match the native prototype exactly, or every later argument is read from
    /// the wrong place.
    /// </summary>
    [DllImport( DllName, EntryPoint = "viRngBernoulli",
                 CallingConvention = CallingConvention.Cdecl )]
    protected static unsafe extern int viRngBernoulli( int method,
                                                     IntPtr stream,
                                                     int n,
                                                     int* x,
                                                     double p );

    /// <summary>
    /// Same shape as viRngBernoulli: int output and one double p.
    /// </summary>
    [DllImport( DllName, EntryPoint = "viRngGeometric",
                 CallingConvention = CallingConvention.Cdecl )]
    protected static unsafe extern int viRngGeometric( int method,
                                                     IntPtr stream,
                                                     int n,
                                                     int* x,
                                                     double p );

    /// <summary>
    /// ntrial is int and p is double, in that order after the buffer.
    /// </summary>
    [DllImport( DllName, EntryPoint = "viRngBinomial",
                 CallingConvention = CallingConvention.Cdecl )]
    protected static unsafe extern int viRngBinomial( int method,
                                                    IntPtr stream,
                                                    int n,
                                                    int* x,
                                                    int ntrial,
                                                    double p );

    /// <summary>
    /// Three int parameters, l, s and m. The wrappers pass them in this declared order.
    /// </summary>
    [DllImport( DllName, EntryPoint = "viRngHypergeometric",
                 CallingConvention = CallingConvention.Cdecl )]
    protected static unsafe extern int viRngHypergeometric( int method,
                                                          IntPtr stream,
                                                          int n,
                                                          int* x,
                                                          int l,
                                                          int s,
                                                          int m );

    /// <summary>
    /// One scalar lambda applies to the whole call of n values.
    /// </summary>
    [DllImport( DllName, EntryPoint = "viRngPoisson",
                 CallingConvention = CallingConvention.Cdecl )]
    protected static unsafe extern int viRngPoisson( int method,
                                                   IntPtr stream,
                                                   int n,
                                                   int* x,
                                                   double lambda );

    /// <summary>
    /// lambda is a pointer here, not a value, so the wrappers pin a double array for it until the
    /// native routine returns.
    /// </summary>
    [DllImport( DllName, EntryPoint = "viRngPoissonV",
                 CallingConvention = CallingConvention.Cdecl )]
    protected static unsafe extern int viRngPoissonV( int method,
                                                    IntPtr stream,
                                                    int n,
                                                    int* x,
                                                    double* lambda );

    /// <summary>
    /// a and p are both double. Both Negbinomial wrappers send VSL_RNG_METHOD_NEGBINOMIAL_NBAR as
    /// the method.
    /// </summary>
    [DllImport( DllName, EntryPoint = "viRngNegbinomial",
                 CallingConvention = CallingConvention.Cdecl )]
    protected static unsafe extern int viRngNegbinomial( int method,
                                                       IntPtr stream,
                                                       int n,
                                                       int* x,
                                                       double a,
                                                       double p );

    #endregion

    #region Service methods

    /// <summary>
    /// stream is passed by ref, so the native routine writes the new handle into the caller's
    /// IntPtr. type and seed go in by value.
    /// </summary>
    [DllImport( DllName, EntryPoint = "vslNewStream",
                 CallingConvention = CallingConvention.Cdecl )]
    protected static extern int vslNewStream( ref IntPtr stream,
                                             int type,
                                             int seed );

    /// <summary>
    /// nskip is a 64-bit long. SkipAheadStream widens its product before this call, so counts
    /// beyond int range arrive intact.
    /// </summary>
    [DllImport( DllName, EntryPoint = "vslSkipAheadStream",
                 CallingConvention = CallingConvention.Cdecl )]
    protected static extern int vslSkipAheadStream( IntPtr stream,
                                                   long nskip );

    /// <summary>
    /// The handle goes in by value here. The call changes the native stream it points at, not the
    /// caller's IntPtr.
    /// </summary>
    [DllImport( DllName, EntryPoint = "vslLeapfrogStream",
                 CallingConvention = CallingConvention.Cdecl )]
    protected static extern int vslLeapfrogStream( IntPtr stream,
                                                  int k,
                                                  int nstreams );

    /// <summary>
    /// parameters is an int[] and is marshalled as a pointer to its first element for the call.
    /// nparams tells the native routine how many entries to read from it.
    /// </summary>
    [DllImport( DllName, EntryPoint = "vslNewStreamEx",
                 CallingConvention = CallingConvention.Cdecl )]
    protected static extern int vslNewStreamEx( ref IntPtr stream,
                                               int type,
                                               int nparams,
                                               int[] parameters );

    /// <summary>
    /// The handle is taken by ref, so the native call may rewrite the caller's variable.
    /// DeleteBasicRngStream therefore uses the handle before making this call.
    /// </summary>
    [DllImport( DllName, EntryPoint = "vslDeleteStream",
                 CallingConvention = CallingConvention.Cdecl )]
    protected static extern int vslDeleteStream( ref IntPtr stream );

    /// <summary>
    /// newstream receives the copy's handle through ref. srcstream is passed by value.
    /// </summary>
    [DllImport( DllName, EntryPoint = "vslCopyStream",
                 CallingConvention = CallingConvention.Cdecl )]
    protected static extern int vslCopyStream( ref IntPtr newstream,
                                              IntPtr srcstream );

    /// <summary>
    /// buff, a and b are followed by a raw function pointer. The callback reaches native code only
    /// as an address, so nothing on the native side keeps the managed delegate behind it alive.
    /// </summary>
    [DllImport( DllName, EntryPoint = "vsldNewAbstractStream",
                 CallingConvention = CallingConvention.Cdecl )]
    protected static extern unsafe int vsldNewAbstractStream(
      ref IntPtr stream,
      int n,
      double* buff,
      double a,
      double b,
      IntPtr callback );

    /// <summary>
    /// filename is a plain string and the attribute names no CharSet, so it is marshalled with the
    /// DllImport default, which is ANSI.
    /// </summary>
    [DllImport( DllName, EntryPoint = "vslSaveStreamF",
                 CallingConvention = CallingConvention.Cdecl )]
    protected static extern int vslSaveStreamF( IntPtr stream,
                                               string filename );

    /// <summary>
    /// Loads into a handle passed by ref, so the new handle is written into the caller's variable.
    /// </summary>
    [DllImport( DllName, EntryPoint = "vslLoadStreamF",
                 CallingConvention = CallingConvention.Cdecl )]
    protected static extern int vslLoadStreamF( ref IntPtr stream,
                                               string filename );
    #endregion

    #endregion


    #endregion

    #region Constructor

    /// <summary>
    /// Instances hold no state of their own. The only field, streamCallbacks_, is static, so a
    /// callback registered through one kernel instance can be released through another.
    /// </summary>
    public RandGenKernel()
    {
    }
    #endregion

    #region Public functions

    /// <summary>
    /// The array overloads pin x for the length of the native call. The native routine writes n
    /// floats starting at x[startIndex], so x must hold at least startIndex + n elements. The
    /// native status is returned as it comes.
    /// </summary>
    public unsafe int FloatUniform( int method,
                                  IntPtr stream,
                                  int n,
                                  int startIndex,
                                  float[] x,
                                  float a,
                                  float b )

    {

      // fixed takes the address of x[startIndex]. A null x throws NullReferenceException, and a
      // startIndex outside the array throws IndexOutOfRangeException, both before anything native
      // runs. An empty array fails even with startIndex 0 and n 0.
      fixed (float* pinnedx = &x[startIndex])
      {
        // Logging happens only when LogVerbose is on. The message names the native entry point, so
        // a verbose trace shows which routine each wrapper reached.
        if ( NMathConfiguration.LogVerbose )
          NMathConfiguration.Log( "Native call: vsRngUniform" );

        // The call returns inside the fixed block because the pin ends with the block. The native
        // routine must be finished with pinnedx when it returns.
        return vsRngUniform( method, stream, n, pinnedx, a, b );
      }
    }

    /// <summary>
    /// The unmanaged overload treats x as the start of native memory the caller owns. Nothing is
    /// pinned, because that memory does not move.
    /// </summary>
    public unsafe int FloatUniform( int method,
                                  IntPtr stream,
                                  int n,
                                  int startIndex,
                                  IntPtr x,
                                  float a,
                                  float b )

    {


      // Pointer arithmetic on float* scales by element size. startIndex 5 moves px 5 floats past
      // x, which is 20 bytes, not 5. From there the memory must hold n floats.
      float* px = (float*)x.ToPointer() + startIndex;

      if ( NMathConfiguration.LogVerbose )
        NMathConfiguration.Log( "Native call: vsRngUniform" );

      // px is the only buffer pointer passed. The native routine gets the same kind of address as
      // on the pinned-array path.
      return vsRngUniform( method, stream, n, px, a, b );
    }


    /// <summary>
    /// Same pattern as FloatUniform with doubles: n values land from x[startIndex] onward, bounded
    /// by a and b.
    /// </summary>
    public unsafe int DoubleUniform( int method,
                                   IntPtr stream,
                                   int n,
                                   int startIndex,
                                   double[] x,
                                   double a,
                                   double b )

    {

      // An x of length 10 with startIndex 7 can take at most n 3, which fills x[7], x[8] and x[9].
      // startIndex 10 throws here even for n 0.
      fixed (double* pinnedx = &x[startIndex])
      {
        if ( NMathConfiguration.LogVerbose )
          NMathConfiguration.Log( "Native call: vdRngUniform" );

        return vdRngUniform( method, stream, n, pinnedx, a, b );
      }
    }

    /// <summary>
    /// The raw-memory twin of the array overload above. startIndex counts doubles, not bytes.
    /// </summary>
    public unsafe int DoubleUniform( int method,
                                   IntPtr stream,
                                   int n,
                                   int startIndex,
                                   IntPtr x,
                                   double a,
                                   double b )

    {
      // double* arithmetic moves in 8-byte steps, so startIndex 3 places px 24 bytes past x.
      double* px = (double*)x.ToPointer() + startIndex;

      if ( NMathConfiguration.LogVerbose )
        NMathConfiguration.Log( "Native call: vdRngUniform" );

      return vdRngUniform( method, stream, n, px, a, b );
    }

    /// <summary>
    /// Pins x and forwards method, a and sigma to vsRngGaussian unchanged.
    /// </summary>
    public unsafe int FloatGaussian( int method,
                                   IntPtr stream,
                                   int n,
                                   int startIndex,
                                   float[] x,
                                   float a,
                                   float sigma )

    {

      // The pin on x[startIndex] lasts only until this block ends, and that also bounds the native
      // call.
      fixed (float* pinnedx = &x[startIndex])
      {
        if ( NMathConfiguration.LogVerbose )
          NMathConfiguration.Log( "Native call: vsRngGaussian" );

        return vsRngGaussian( method, stream, n, pinnedx, a, sigma );
      }
    }
    /// <summary>
    /// The IntPtr version: only the address computation differs from the array overload.
    /// </summary>
    public unsafe int FloatGaussian( int method,
                                   IntPtr stream,
                                   int n,
                                   int startIndex,
                                   IntPtr x,
                                   float a,
                                   float sigma )

    {

      // startIndex is in floats, so 4 means 16 bytes into the block at x.
      float* px = (float*)x.ToPointer() + startIndex;
      if ( NMathConfiguration.LogVerbose )
        NMathConfiguration.Log( "Native call: vsRngGaussian" );

      return vsRngGaussian( method, stream, n, px, a, sigma );
    }

    /// <summary>
    /// Doubles go to vdRngGaussian, and the caller's method is passed through.
    /// </summary>
    public unsafe int DoubleGaussian( int method,
                                    IntPtr stream,
                                    int n,
                                    int startIndex,
                                    double[] x,
                                    double a,
                                    double sigma )

    {

      // The destination x must hold startIndex + n doubles. For example, startIndex 2 and n 8 need
      // a length of at least 10.
      fixed (double* pinnedx = &x[startIndex])
      {
        if ( NMathConfiguration.LogVerbose )
          NMathConfiguration.Log( "Native call: vdRngGaussian" );

        return vdRngGaussian( method, stream, n, pinnedx, a, sigma );
      }
    }

    /// <summary>
    /// The unmanaged-buffer path. n doubles are written starting at px.
    /// </summary>
    public unsafe int DoubleGaussian( int method,
                                    IntPtr stream,
                                    int n,
                                    int startIndex,
                                    IntPtr x,
                                    double a,
                                    double sigma )

    {

      // With startIndex 0, px equals x and the native routine writes from the very start of the
      // block.
      double* px = (double*)x.ToPointer() + startIndex;

      if ( NMathConfiguration.LogVerbose )
        NMathConfiguration.Log( "Native call: vdRngGaussian" );

      return vdRngGaussian( method, stream, n, px, a, sigma );
    }

    /// <summary>
    /// The multivariate overloads fill n vectors of dimen values each, so the output must hold n *
    /// dimen elements from startIndex. For example, n = 10 and dimen = 3 need 30 slots. a is the
    /// mean vector (dimen values) and t the lower triangular Cholesky factor T of the covariance
    /// (T times its transpose), stored as mstorage says: 0 all dimen x dimen values row by row, 1
    /// the lower triangle packed by rows, 2 the diagonal only.
    /// </summary>
    public unsafe int FloatGaussianMV( int method,
                                     IntPtr stream,
                                     int n,
                                     int startIndex,
                                     float[] x,
                                     int dimen,
                                     int mstorage,
                                     float[] a,
                                     float[] t )
    {
      // One fixed statement pins x at startIndex and a and t at their first elements, so an empty
      // a or t throws IndexOutOfRangeException. With dimen 3, t needs 9 values for mstorage 0, 6
      // for mstorage 1 (3 * 4 / 2) and 3 for mstorage 2.
      fixed (float* pinnedx = &x[startIndex], pa = &a[0], pt = &t[0])
      {
        if ( NMathConfiguration.LogVerbose )
          NMathConfiguration.Log( "Native call: vsRngGaussianMV" );

        // The native call receives VSL_RNG_METHOD_GAUSSIANMV_BOXMULLER as its method argument.
        return vsRngGaussianMV( VSL_RNG_METHOD_GAUSSIANMV_BOXMULLER, stream, n, pinnedx, dimen, mstorage, pa, pt );
      }
    }

    /// <summary>
    /// x is raw memory in this overload, but a and t are still managed arrays and need pinning.
    /// </summary>
    public unsafe int FloatGaussianMV( int method,
                                     IntPtr stream,
                                     int n,
                                     int startIndex,
                                     IntPtr x,
                                     int dimen,
                                     int mstorage,
                                     float[] a,
                                     float[] t )
    {
      // px is computed outside the fixed block because unmanaged memory needs no pin. It must
      // point at a run of n * dimen floats, so n 10 and dimen 3 need 30 floats past startIndex.
      float* px = (float*)x.ToPointer() + startIndex;

      // Only a and t are pinned here, and they stay in place until the native call returns.
      fixed (float* pa = &a[0], pt = &t[0])
      {
        if ( NMathConfiguration.LogVerbose )
          NMathConfiguration.Log( "Native call: vsRngGaussianMV" );

        return vsRngGaussianMV( VSL_RNG_METHOD_GAUSSIANMV_BOXMULLER, stream, n, px, dimen, mstorage, pa, pt );
      }
    }

    /// <summary>
    /// Double version of FloatGaussianMV. Its output, mean and matrix sizing rules are the same,
    /// counted in doubles.
    /// </summary>
    public unsafe int DoubleGaussianMV( int method,
                                      IntPtr stream,
                                      int n,
                                      int startIndex,
                                      double[] x,
                                      int dimen,
                                      int mstorage,
                                      double[] a,
                                      double[] t )
    {

      // All three arrays are pinned at once. x must have n * dimen doubles free from startIndex,
      // and a must have dimen values.
      fixed (double* pinnedx = &x[startIndex], pa = &a[0], pt = &t[0])
      {
        if ( NMathConfiguration.LogVerbose )
          NMathConfiguration.Log( "Native call: vdRngGaussianMV" );

        // The method argument again comes from VSL_RNG_METHOD_GAUSSIANMV_BOXMULLER.
        return vdRngGaussianMV( VSL_RNG_METHOD_GAUSSIANMV_BOXMULLER, stream, n, pinnedx, dimen, mstorage, pa, pt );
      }
    }

    /// <summary>
    /// Unmanaged output with managed mean and matrix arrays, in double precision.
    /// </summary>
    public unsafe int DoubleGaussianMV( int method,
                                      IntPtr stream,
                                      int n,
                                      int startIndex,
                                      IntPtr x,
                                      int dimen,
                                      int mstorage,
                                      double[] a,
                                      double[] t )
    {
      // startIndex counts doubles: 6 puts px 48 bytes past x.
      double* px = (double*)x.ToPointer() + startIndex;
      // a and t are pinned in one statement, so a null in either throws before the native call.
      fixed (double* pa = &a[0], pt = &t[0])
      {
        if ( NMathConfiguration.LogVerbose )
          NMathConfiguration.Log( "Native call: vdRngGaussianMV" );

        return vdRngGaussianMV( VSL_RNG_METHOD_GAUSSIANMV_BOXMULLER, stream, n, px, dimen, mstorage, pa, pt );
      }
    }

    /// <summary>
    /// Forwards the caller's method along with a and beta to the float exponential import.
    /// </summary>
    public unsafe int FloatExponential( int method,
                                      IntPtr stream,
                                      int n,
                                      int startIndex,
                                      float[] x,
                                      float a,
                                      float beta )

    {

      // If x is the right length but startIndex + n exceeds it, nothing here stops the native
      // routine from writing on, so callers must size x before calling.
      fixed (float* pinnedx = &x[startIndex])
      {
        if ( NMathConfiguration.LogVerbose )
          NMathConfiguration.Log( "Native call: vsRngExponential" );

        return vsRngExponential( method, stream, n, pinnedx, a, beta );
      }
    }

    /// <summary>
    /// Raw-memory variant. The caller keeps ownership of x, and this method neither allocates nor
    /// frees it.
    /// </summary>
    public unsafe int FloatExponential( int method,
                                      IntPtr stream,
                                      int n,
                                      int startIndex,
                                      IntPtr x,
                                      float a,
                                      float beta )

    {

      // px is x advanced by startIndex floats; startIndex 8 is 32 bytes.
      float* px = (float*)x.ToPointer() + startIndex;

      if ( NMathConfiguration.LogVerbose )
        NMathConfiguration.Log( "Native call: vsRngExponential" );

      return vsRngExponential( method, stream, n, px, a, beta );
    }

    /// <summary>
    /// The double exponential wrapper, forwarding method, a and beta in that order.
    /// </summary>
    public unsafe int DoubleExponential( int method,
                                       IntPtr stream,
                                       int n,
                                       int startIndex,
                                       double[] x,
                                       double a,
                                       double beta )

    {

      // Pinning by element address means any array type with a double element works directly, with
      // no copy made.
      fixed (double* pinnedx = &x[startIndex])
      {
        if ( NMathConfiguration.LogVerbose )
          NMathConfiguration.Log( "Native call: vdRngExponential" );

        return vdRngExponential( method, stream, n, pinnedx, a, beta );
      }
    }

    /// <summary>
    /// Raw-memory double exponential. n values are written from px.
    /// </summary>
    public unsafe int DoubleExponential( int method,
                                       IntPtr stream,
                                       int n,
                                       int startIndex,
                                       IntPtr x,
                                       double a,
                                       double beta )

    {

      // startIndex is added after the cast, so the offset is in doubles, not bytes.
      double* px = (double*)x.ToPointer() + startIndex;

      if ( NMathConfiguration.LogVerbose )
        NMathConfiguration.Log( "Native call: vdRngExponential" );

      return vdRngExponential( method, stream, n, px, a, beta );
    }

    /// <summary>
    /// The float Laplace wrapper over a managed array.
    /// </summary>
    public unsafe int FloatLaplace( int method,
                                  IntPtr stream,
                                  int n,
                                  int startIndex,
                                  float[] x,
                                  float a,
                                  float beta )

    {

      fixed (float* pinnedx = &x[startIndex])
      {
        if ( NMathConfiguration.LogVerbose )
          NMathConfiguration.Log( "Native call: vsRngLaplace" );

        // The native call receives VSL_RNG_METHOD_LAPLACE_ICDF as method, so the algorithm is the
        // same on every call. a and beta follow in order.
        return vsRngLaplace( VSL_RNG_METHOD_LAPLACE_ICDF, stream, n, pinnedx, a, beta );
      }
    }

    /// <summary>
    /// Unmanaged float buffer. Only the pointer setup differs from the array overload.
    /// </summary>
    public unsafe int FloatLaplace( int method,
                                  IntPtr stream,
                                  int n,
                                  int startIndex,
                                  IntPtr x,
                                  float a,
                                  float beta )

    {

      float* px = (float*)x.ToPointer() + startIndex;

      if ( NMathConfiguration.LogVerbose )
        NMathConfiguration.Log( "Native call: vsRngLaplace" );

      // The same fixed method constant as the array path, so both overloads produce draws by the
      // same native algorithm.
      return vsRngLaplace( VSL_RNG_METHOD_LAPLACE_ICDF, stream, n, px, a, beta );
    }

    /// <summary>
    /// Double Laplace over a managed array, with x pinned from startIndex.
    /// </summary>
    public unsafe int DoubleLaplace( int method,
                                   IntPtr stream,
                                   int n,
                                   int startIndex,
                                   double[] x,
                                   double a,
                                   double beta )

    {

      fixed (double* pinnedx = &x[startIndex])
      {
        if ( NMathConfiguration.LogVerbose )
          NMathConfiguration.Log( "Native call: vdRngLaplace" );

        // VSL_RNG_METHOD_LAPLACE_ICDF is passed here as well.
        return vdRngLaplace( VSL_RNG_METHOD_LAPLACE_ICDF, stream, n, pinnedx, a, beta );
      }
    }

    /// <summary>
    /// Double Laplace into unmanaged memory.
    /// </summary>
    public unsafe int DoubleLaplace( int method,
                                   IntPtr stream,
                                   int n,
                                   int startIndex,
                                   IntPtr x,
                                   double a,
                                   double beta )

    {

      double* px = (double*)x.ToPointer() + startIndex;

      if ( NMathConfiguration.LogVerbose )
        NMathConfiguration.Log( "Native call: vdRngLaplace" );

      // vdRngLaplace writes n doubles starting at px, using the fixed Laplace method constant.
      return vdRngLaplace( VSL_RNG_METHOD_LAPLACE_ICDF, stream, n, px, a, beta );
    }

    /// <summary>
    /// Three distribution parameters follow the buffer: alpha, a and beta.
    /// </summary>
    public unsafe int FloatWeibull( int method,
                                  IntPtr stream,
                                  int n,
                                  int startIndex,
                                  float[] x,
                                  float alpha,
                                  float a,
                                  float beta )

    {

      fixed (float* pinnedx = &x[startIndex])
      {
        if ( NMathConfiguration.LogVerbose )
          NMathConfiguration.Log( "Native call: vsRngWeibull" );

        // alpha, a and beta are forwarded in the declared order of vsRngWeibull, together with the
        // caller's method.
        return vsRngWeibull( method, stream, n, pinnedx, alpha, a, beta );
      }
    }

    /// <summary>
    /// Raw-memory float Weibull. The caller supplies memory for startIndex + n floats from x.
    /// </summary>
    public unsafe int FloatWeibull( int method,
                                  IntPtr stream,
                                  int n,
                                  int startIndex,
                                  IntPtr x,
                                  float alpha,
                                  float a,
                                  float beta )

    {

      // startIndex 12 here moves px 48 bytes past x.
      float* px = (float*)x.ToPointer() + startIndex;

      if ( NMathConfiguration.LogVerbose )
        NMathConfiguration.Log( "Native call: vsRngWeibull" );

      return vsRngWeibull( method, stream, n, px, alpha, a, beta );
    }

    /// <summary>
    /// The double Weibull wrapper over a managed array.
    /// </summary>
    public unsafe int DoubleWeibull( int method,
                                   IntPtr stream,
                                   int n,
                                   int startIndex,
                                   double[] x,
                                   double alpha,
                                   double a,
                                   double beta )

    {

      // x is pinned only for the duration of the call, so the garbage collector may move the array
      // again afterwards.
      fixed (double* pinnedx = &x[startIndex])
      {
        if ( NMathConfiguration.LogVerbose )
          NMathConfiguration.Log( "Native call: vdRngWeibull" );

        return vdRngWeibull( method, stream, n, pinnedx, alpha, a, beta );
      }
    }

    /// <summary>
    /// Double Weibull into unmanaged memory.
    /// </summary>
    public unsafe int DoubleWeibull( int method,
                                   IntPtr stream,
                                   int n,
                                   int startIndex,
                                   IntPtr x,
                                   double alpha,
                                   double a,
                                   double beta )

    {

      // The offset is in doubles: startIndex 1 is 8 bytes.
      double* px = (double*)x.ToPointer() + startIndex;

      if ( NMathConfiguration.LogVerbose )
        NMathConfiguration.Log( "Native call: vdRngWeibull" );

      return vdRngWeibull( method, stream, n, px, alpha, a, beta );
    }

    /// <summary>
    /// The float Cauchy wrapper over a managed array.
    /// </summary>
    public unsafe int FloatCauchy( int method,
                                 IntPtr stream,
                                 int n,
                                 int startIndex,
                                 float[] x,
                                 float a,
                                 float beta )

    {

      fixed (float* pinnedx = &x[startIndex])
      {
        if ( NMathConfiguration.LogVerbose )
          NMathConfiguration.Log( "Native call: vsRngCauchy" );

        // VSL_RNG_METHOD_CAUCHY_ICDF is the method argument the native routine receives, followed
        // by a and beta.
        return vsRngCauchy( VSL_RNG_METHOD_CAUCHY_ICDF, stream, n, pinnedx, a, beta );
      }
    }

    /// <summary>
    /// Unmanaged float Cauchy. The same method constant is used.
    /// </summary>
    public unsafe int FloatCauchy( int method,
                                 IntPtr stream,
                                 int n,
                                 int startIndex,
                                 IntPtr x,
                                 float a,
                                 float beta )

    {

      float* px = (float*)x.ToPointer() + startIndex;

      if ( NMathConfiguration.LogVerbose )
        NMathConfiguration.Log( "Native call: vsRngCauchy" );

      // n floats are written from px, using the fixed Cauchy method constant.
      return vsRngCauchy( VSL_RNG_METHOD_CAUCHY_ICDF, stream, n, px, a, beta );
    }

    /// <summary>
    /// Double Cauchy over a managed array.
    /// </summary>
    public unsafe int DoubleCauchy( int method,
                                  IntPtr stream,
                                  int n,
                                  int startIndex,
                                  double[] x,
                                  double a,
                                  double beta )

    {

      fixed (double* pinnedx = &x[startIndex])
      {
        if ( NMathConfiguration.LogVerbose )
          NMathConfiguration.Log( "Native call: vdRngCauchy" );

        // Forwards a and beta after VSL_RNG_METHOD_CAUCHY_ICDF.
        return vdRngCauchy( VSL_RNG_METHOD_CAUCHY_ICDF, stream, n, pinnedx, a, beta );
      }
    }

    /// <summary>
    /// Double Cauchy into unmanaged memory.
    /// </summary>
    public unsafe int DoubleCauchy( int method,
                                  IntPtr stream,
                                  int n,
                                  int startIndex,
                                  IntPtr x,
                                  double a,
                                  double beta )

    {

      double* px = (double*)x.ToPointer() + startIndex;

      if ( NMathConfiguration.LogVerbose )
        NMathConfiguration.Log( "Native call: vdRngCauchy" );

      // The native routine fills n doubles from px.
      return vdRngCauchy( VSL_RNG_METHOD_CAUCHY_ICDF, stream, n, px, a, beta );
    }

    /// <summary>
    /// The float Rayleigh wrapper, which forwards the caller's method.
    /// </summary>
    public unsafe int FloatRayleigh( int method,
                                   IntPtr stream,
                                   int n,
                                   int startIndex,
                                   float[] x,
                                   float a,
                                   float beta )

    {

      // startIndex must be a valid index of x even when n is 0, because fixed reads the address of
      // x[startIndex].
      fixed (float* pinnedx = &x[startIndex])
      {
        if ( NMathConfiguration.LogVerbose )
          NMathConfiguration.Log( "Native call: vsRngRayleigh" );

        // method, a and beta go through unchanged.
        return vsRngRayleigh( method, stream, n, pinnedx, a, beta );
      }
    }

    /// <summary>
    /// Unmanaged float Rayleigh.
    /// </summary>
    public unsafe int FloatRayleigh( int method,
                                   IntPtr stream,
                                   int n,
                                   int startIndex,
                                   IntPtr x,
                                   float a,
                                   float beta )

    {

      float* px = (float*)x.ToPointer() + startIndex;

      if ( NMathConfiguration.LogVerbose )
        NMathConfiguration.Log( "Native call: vsRngRayleigh" );

      // n floats are written from px.
      return vsRngRayleigh( method, stream, n, px, a, beta );
    }

    /// <summary>
    /// Double Rayleigh over a managed array.
    /// </summary>
    public unsafe int DoubleRayleigh( int method,
                                    IntPtr stream,
                                    int n,
                                    int startIndex,
                                    double[] x,
                                    double a,
                                    double beta )

    {

      // The pin covers only the call that follows, which is all the native routine needs.
      fixed (double* pinnedx = &x[startIndex])
      {
        if ( NMathConfiguration.LogVerbose )
          NMathConfiguration.Log( "Native call: vdRngRayleigh" );

        return vdRngRayleigh( method, stream, n, pinnedx, a, beta );
      }
    }

    /// <summary>
    /// Double Rayleigh into unmanaged memory.
    /// </summary>
    public unsafe int DoubleRayleigh( int method,
                                    IntPtr stream,
                                    int n,
                                    int startIndex,
                                    IntPtr x,
                                    double a,
                                    double beta )

    {

      double* px = (double*)x.ToPointer() + startIndex;

      if ( NMathConfiguration.LogVerbose )
        NMathConfiguration.Log( "Native call: vdRngRayleigh" );

      return vdRngRayleigh( method, stream, n, px, a, beta );
    }

    /// <summary>
    /// Lognormal takes four parameters after the buffer: a, sigma, b and beta.
    /// </summary>
    public unsafe int FloatLognormal( int method,
                                    IntPtr stream,
                                    int n,
                                    int startIndex,
                                    float[] x,
                                    float a,
                                    float sigma,
                                    float b,
                                    float beta )

    {

      fixed (float* pinnedx = &x[startIndex])
      {
        if ( NMathConfiguration.LogVerbose )
          NMathConfiguration.Log( "Native call: vsRngLognormal" );

        // All four parameters are forwarded in declared order with the caller's method. Swapping
        // any two of them still compiles.
        return vsRngLognormal( method, stream, n, pinnedx, a, sigma, b, beta );
      }
    }

    /// <summary>
    /// Unmanaged float Lognormal. Only the pointer setup differs.
    /// </summary>
    public unsafe int FloatLognormal( int method,
                                    IntPtr stream,
                                    int n,
                                    int startIndex,
                                    IntPtr x,
                                    float a,
                                    float sigma,
                                    float b,
                                    float beta )

    {

      // startIndex 3 puts px 12 bytes past x.
      float* px = (float*)x.ToPointer() + startIndex;

      if ( NMathConfiguration.LogVerbose )
        NMathConfiguration.Log( "Native call: vsRngLognormal" );

      return vsRngLognormal( method, stream, n, px, a, sigma, b, beta );
    }

    /// <summary>
    /// Double Lognormal over a managed array.
    /// </summary>
    public unsafe int DoubleLognormal( int method,
                                     IntPtr stream,
                                     int n,
                                     int startIndex,
                                     double[] x,
                                     double a,
                                     double sigma,
                                     double b,
                                     double beta )

    {

      // For n 100 from startIndex 0, x needs at least 100 elements.
      fixed (double* pinnedx = &x[startIndex])
      {
        if ( NMathConfiguration.LogVerbose )
          NMathConfiguration.Log( "Native call: vdRngLognormal" );

        return vdRngLognormal( method, stream, n, pinnedx, a, sigma, b, beta );
      }
    }

    /// <summary>
    /// Double Lognormal into unmanaged memory.
    /// </summary>
    public unsafe int DoubleLognormal( int method,
                                     IntPtr stream,
                                     int n,
                                     int startIndex,
                                     IntPtr x,
                                     double a,
                                     double sigma,
                                     double b,
                                     double beta )

    {

      double* px = (double*)x.ToPointer() + startIndex;

      if ( NMathConfiguration.LogVerbose )
        NMathConfiguration.Log( "Native call: vdRngLognormal" );

      // a, sigma, b and beta reach vdRngLognormal in this order.
      return vdRngLognormal( method, stream, n, px, a, sigma, b, beta );
    }

    /// <summary>
    /// The float Gumbel wrapper over a managed array.
    /// </summary>
    public unsafe int FloatGumbel( int method,
                                 IntPtr stream,
                                 int n,
                                 int startIndex,
                                 float[] x,
                                 float a,
                                 float beta )

    {

      fixed (float* pinnedx = &x[startIndex])
      {
        if ( NMathConfiguration.LogVerbose )
          NMathConfiguration.Log( "Native call: vsRngGumbel" );

        // The native call uses VSL_RNG_METHOD_GUMBEL_ICDF as its method, followed by a and beta.
        return vsRngGumbel( VSL_RNG_METHOD_GUMBEL_ICDF, stream, n, pinnedx, a, beta );
      }
    }
    /// <summary>
    /// Unmanaged float Gumbel.
    /// </summary>
    public unsafe int FloatGumbel( int method,
                                 IntPtr stream,
                                 int n,
                                 int startIndex,
                                 IntPtr x,
                                 float a,
                                 float beta )

    {

      float* px = (float*)x.ToPointer() + startIndex;

      if ( NMathConfiguration.LogVerbose )
        NMathConfiguration.Log( "Native call: vsRngGumbel" );

      // This uses the same fixed method constant as the array overload.
      return vsRngGumbel( VSL_RNG_METHOD_GUMBEL_ICDF, stream, n, px, a, beta );
    }

    /// <summary>
    /// Double Gumbel over a managed array.
    /// </summary>
    public unsafe int DoubleGumbel( int method,
                                  IntPtr stream,
                                  int n,
                                  int startIndex,
                                  double[] x,
                                  double a,
                                  double beta )

    {

      fixed (double* pinnedx = &x[startIndex])
      {
        if ( NMathConfiguration.LogVerbose )
          NMathConfiguration.Log( "Native call: vdRngGumbel" );

        // VSL_RNG_METHOD_GUMBEL_ICDF is passed here too.
        return vdRngGumbel( VSL_RNG_METHOD_GUMBEL_ICDF, stream, n, pinnedx, a, beta );
      }
    }

    /// <summary>
    /// Double Gumbel into unmanaged memory.
    /// </summary>
    public unsafe int DoubleGumbel( int method,
                                  IntPtr stream,
                                  int n,
                                  int startIndex,
                                  IntPtr x,
                                  double a,
                                  double beta )

    {

      double* px = (double*)x.ToPointer() + startIndex;

      if ( NMathConfiguration.LogVerbose )
        NMathConfiguration.Log( "Native call: vdRngGumbel" );

      // n doubles are written from px.
      return vdRngGumbel( VSL_RNG_METHOD_GUMBEL_ICDF, stream, n, px, a, beta );
    }

    /// <summary>
    /// The float Gamma wrapper, with alpha, a and beta after the buffer.
    /// </summary>
    public unsafe int FloatGamma( int method,
                                IntPtr stream,
                                int n,
                                int startIndex,
                                float[] x,
                                float alpha,
                                float a,
                                float beta )

    {

      fixed (float* pinnedx = &x[startIndex])
      {
        if ( NMathConfiguration.LogVerbose )
          NMathConfiguration.Log( "Native call: vsRngGamma" );

        // The caller's method goes through together with alpha, a and beta in order.
        return vsRngGamma( method, stream, n, pinnedx, alpha, a, beta );
      }
    }

    /// <summary>
    /// Unmanaged float Gamma.
    /// </summary>
    public unsafe int FloatGamma( int method,
                                IntPtr stream,
                                int n,
                                int startIndex,
                                IntPtr x,
                                float alpha,
                                float a,
                                float beta )

    {

      // startIndex is added in float units.
      float* px = (float*)x.ToPointer() + startIndex;

      if ( NMathConfiguration.LogVerbose )
        NMathConfiguration.Log( "Native call: vsRngGamma" );

      return vsRngGamma( method, stream, n, px, alpha, a, beta );
    }

    /// <summary>
    /// Double Gamma over a managed array.
    /// </summary>
    public unsafe int DoubleGamma( int method,
                                 IntPtr stream,
                                 int n,
                                 int startIndex,
                                 double[] x,
                                 double alpha,
                                 double a,
                                 double beta )

    {

      fixed (double* pinnedx = &x[startIndex])
      {
        if ( NMathConfiguration.LogVerbose )
          NMathConfiguration.Log( "Native call: vdRngGamma" );

        // This forwards the same arguments as the float path, widened to double.
        return vdRngGamma( method, stream, n, pinnedx, alpha, a, beta );
      }
    }

    /// <summary>
    /// Double Gamma into unmanaged memory.
    /// </summary>
    public unsafe int DoubleGamma( int method,
                                 IntPtr stream,
                                 int n,
                                 int startIndex,
                                 IntPtr x,
                                 double alpha,
                                 double a,
                                 double beta )

    {

      double* px = (double*)x.ToPointer() + startIndex;

      if ( NMathConfiguration.LogVerbose )
        NMathConfiguration.Log( "Native call: vdRngGamma" );

      return vdRngGamma( method, stream, n, px, alpha, a, beta );
    }

    /// <summary>
    /// The float Beta wrapper, with p, q, a and beta after the buffer.
    /// </summary>
    public unsafe int FloatBeta( int method,
                               IntPtr stream,
                               int n,
                               int startIndex,
                               float[] x,
                               float p,
                               float q,
                               float a,
                               float beta )

    {

      fixed (float* pinnedx = &x[startIndex])
      {
        if ( NMathConfiguration.LogVerbose )
          NMathConfiguration.Log( "Native call: vsRngBeta" );

        // All four parameters and the caller's method reach vsRngBeta in declared order.
        return vsRngBeta( method, stream, n, pinnedx, p, q, a, beta );
      }
    }

    /// <summary>
    /// Unmanaged float Beta.
    /// </summary>
    public unsafe int FloatBeta( int method,
                               IntPtr stream,
                               int n,
                               int startIndex,
                               IntPtr x,
                               float p,
                               float q,
                               float a,
                               float beta )

    {

      float* px = (float*)x.ToPointer() + startIndex;

      if ( NMathConfiguration.LogVerbose )
        NMathConfiguration.Log( "Native call: vsRngBeta" );

      // n floats are written from px.
      return vsRngBeta( method, stream, n, px, p, q, a, beta );
    }

    /// <summary>
    /// Double Beta over a managed array.
    /// </summary>
    public unsafe int DoubleBeta( int method,
                                IntPtr stream,
                                int n,
                                int startIndex,
                                double[] x,
                                double p,
                                double q,
                                double a,
                                double beta )

    {

      fixed (double* pinnedx = &x[startIndex])
      {
        if ( NMathConfiguration.LogVerbose )
          NMathConfiguration.Log( "Native call: vdRngBeta" );

        // p, q, a and beta are forwarded as given.
        return vdRngBeta( method, stream, n, pinnedx, p, q, a, beta );
      }
    }

    /// <summary>
    /// Double Beta into unmanaged memory.
    /// </summary>
    public unsafe int DoubleBeta( int method,
                                IntPtr stream,
                                int n,
                                int startIndex,
                                IntPtr x,
                                double p,
                                double q,
                                double a,
                                double beta )

    {

      double* px = (double*)x.ToPointer() + startIndex;

      if ( NMathConfiguration.LogVerbose )
        NMathConfiguration.Log( "Native call: vdRngBeta" );

      return vdRngBeta( method, stream, n, px, p, q, a, beta );
    }

    /// <summary>
    /// Integer uniform over a managed int array, with int bounds a and b.
    /// </summary>
    public unsafe int IntUniform( int method,
                                IntPtr stream,
                                int n,
                                int startIndex,
                                int[] x,
                                int a,
                                int b )

    {

      // x must hold startIndex + n ints. A null or too-short x fails here for startIndex, but not
      // for n.
      fixed (int* pinnedx = &x[startIndex])
      {
        if ( NMathConfiguration.LogVerbose )
          NMathConfiguration.Log( "Native call: viRngUniform" );

        // The native call receives VSL_RNG_METHOD_UNIFORM_STD as its method, then a and b.
        return viRngUniform( VSL_RNG_METHOD_UNIFORM_STD, stream, n, pinnedx, a, b );
      }
    }

    /// <summary>
    /// Unmanaged int buffer version of IntUniform.
    /// </summary>
    public unsafe int IntUniform( int method,
                                IntPtr stream,
                                int n,
                                int startIndex,
                                IntPtr x,
                                int a,
                                int b )

    {

      // int* arithmetic moves 4 bytes per step: startIndex 10 is 40 bytes past x.
      int* px = (int*)x.ToPointer() + startIndex;

      if ( NMathConfiguration.LogVerbose )
        NMathConfiguration.Log( "Native call: viRngUniform" );

      // The same fixed method constant as the array overload.
      return viRngUniform( VSL_RNG_METHOD_UNIFORM_STD, stream, n, px, a, b );
    }

    /// <summary>
    /// Fills n ints from the stream. There are no distribution parameters, only the buffer.
    /// </summary>
    public unsafe int IntUniformBits( int method,
                                    IntPtr stream,
                                    int n,
                                    int startIndex,
                                    int[] x )

    {

      fixed (int* pinnedx = &x[startIndex])
      {
        if ( NMathConfiguration.LogVerbose )
          NMathConfiguration.Log( "Native call: viRngUniformBits" );

        // VSL_RNG_METHOD_UNIFORMBITS_STD is the method argument here.
        return viRngUniformBits( VSL_RNG_METHOD_UNIFORMBITS_STD, stream, n, pinnedx );
      }
    }
    /// <summary>
    /// Unmanaged int buffer version of IntUniformBits.
    /// </summary>
    public unsafe int IntUniformBits( int method,
                                    IntPtr stream,
                                    int n,
                                    int startIndex,
                                    IntPtr x )

    {

      int* px = (int*)x.ToPointer() + startIndex;

      if ( NMathConfiguration.LogVerbose )
        NMathConfiguration.Log( "Native call: viRngUniformBits" );

      // n ints are written from px, with the same fixed method constant.
      return viRngUniformBits( VSL_RNG_METHOD_UNIFORMBITS_STD, stream, n, px );
    }

    /// <summary>
    /// Bernoulli output into a managed int array, with a double probability p.
    /// </summary>
    public unsafe int IntBernoulli( int method,
                                  IntPtr stream,
                                  int n,
                                  int startIndex,
                                  int[] x,
                                  double p )

    {

      fixed (int* pinnedx = &x[startIndex])
      {
        if ( NMathConfiguration.LogVerbose )
          NMathConfiguration.Log( "Native call: viRngBernoulli" );

        // The native call receives VSL_RNG_METHOD_BERNOULLI_ICDF as its method, then p.
        return viRngBernoulli( VSL_RNG_METHOD_BERNOULLI_ICDF, stream, n, pinnedx, p );
      }
    }

    /// <summary>
    /// Unmanaged Bernoulli output.
    /// </summary>
    public unsafe int IntBernoulli( int method,
                                  IntPtr stream,
                                  int n,
                                  int startIndex,
                                  IntPtr x,
                                  double p )

    {

      int* px = (int*)x.ToPointer() + startIndex;

      if ( NMathConfiguration.LogVerbose )
        NMathConfiguration.Log( "Native call: viRngBernoulli" );

      // This uses the same fixed method constant and p as the array overload.
      return viRngBernoulli( VSL_RNG_METHOD_BERNOULLI_ICDF, stream, n, px, p );
    }

    /// <summary>
    /// Geometric output into a managed int array, with a double p.
    /// </summary>
    public unsafe int IntGeometric( int method,
                                  IntPtr stream,
                                  int n,
                                  int startIndex,
                                  int[] x,
                                  double p )

    {

      fixed (int* pinnedx = &x[startIndex])
      {
        if ( NMathConfiguration.LogVerbose )
          NMathConfiguration.Log( "Native call: viRngGeometric" );

        // VSL_RNG_METHOD_GEOMETRIC_ICDF is the method argument.
        return viRngGeometric( VSL_RNG_METHOD_GEOMETRIC_ICDF, stream, n, pinnedx, p );
      }
    }

    /// <summary>
    /// Unmanaged geometric output. startIndex counts ints.
    /// </summary>
    public unsafe int IntGeometric( int method,
                                  IntPtr stream,
                                  int n,
                                  int startIndex,
                                  IntPtr x,
                                  double p )

    {

      int* px = (int*)x.ToPointer() + startIndex;

      if ( NMathConfiguration.LogVerbose )
        NMathConfiguration.Log( "Native call: viRngGeometric" );

      // n ints are written from px.
      return viRngGeometric( VSL_RNG_METHOD_GEOMETRIC_ICDF, stream, n, px, p );
    }

    /// <summary>
    /// Binomial output: ntrial is int and p is double.
    /// </summary>
    public unsafe int IntBinomial( int method,
                                 IntPtr stream,
                                 int n,
                                 int startIndex,
                                 int[] x,
                                 int ntrial,
                                 double p )

    {

      fixed (int* pinnedx = &x[startIndex])
      {
        if ( NMathConfiguration.LogVerbose )
          NMathConfiguration.Log( "Native call: viRngBinomial" );

        // The native call receives VSL_RNG_METHOD_BINOMIAL_BTPE as its method, then ntrial and p.
        return viRngBinomial( VSL_RNG_METHOD_BINOMIAL_BTPE, stream, n, pinnedx, ntrial, p );
      }
    }

    /// <summary>
    /// Unmanaged binomial output.
    /// </summary>
    public unsafe int IntBinomial( int method,
                                 IntPtr stream,
                                 int n,
                                 int startIndex,
                                 IntPtr x,
                                 int ntrial,
                                 double p )

    {

      int* px = (int*)x.ToPointer() + startIndex;

      if ( NMathConfiguration.LogVerbose )
        NMathConfiguration.Log( "Native call: viRngBinomial" );

      // This passes the same method constant and parameters as the array path.
      return viRngBinomial( VSL_RNG_METHOD_BINOMIAL_BTPE, stream, n, px, ntrial, p );
    }

    /// <summary>
    /// Hypergeometric output with three int parameters, l, s and m.
    /// </summary>
    public unsafe int IntHypergeometric( int method,
                                       IntPtr stream,
                                       int n,
                                       int startIndex,
                                       int[] x,
                                       int l,
                                       int s,
                                       int m )

    {

      fixed (int* pinnedx = &x[startIndex])
      {
        if ( NMathConfiguration.LogVerbose )
          NMathConfiguration.Log( "Native call: viRngHypergeometric" );

        // VSL_RNG_METHOD_HYPERGEOMETRIC_H2PE is the method argument, followed by l, s and m in
        // order.
        return viRngHypergeometric( VSL_RNG_METHOD_HYPERGEOMETRIC_H2PE, stream, n, pinnedx, l, s, m );
      }
    }

    /// <summary>
    /// Unmanaged hypergeometric output.
    /// </summary>
    public unsafe int IntHypergeometric( int method,
                                       IntPtr stream,
                                       int n,
                                       int startIndex,
                                       IntPtr x,
                                       int l,
                                       int s,
                                       int m )

    {

      int* px = (int*)x.ToPointer() + startIndex;

      if ( NMathConfiguration.LogVerbose )
        NMathConfiguration.Log( "Native call: viRngHypergeometric" );

      // n ints are written from px.
      return viRngHypergeometric( VSL_RNG_METHOD_HYPERGEOMETRIC_H2PE, stream, n, px, l, s, m );
    }

    /// <summary>
    /// Poisson output with one scalar lambda. The caller's method is forwarded.
    /// </summary>
    public unsafe int IntPoisson( int method,
                                IntPtr stream,
                                int n,
                                int startIndex,
                                int[] x,
                                double lambda )

    {

      fixed (int* pinnedx = &x[startIndex])
      {
        if ( NMathConfiguration.LogVerbose )
          NMathConfiguration.Log( "Native call: viRngPoisson" );

        // Unlike most discrete wrappers, this one passes the method parameter through unchanged.
        return viRngPoisson( method, stream, n, pinnedx, lambda );
      }
    }


    /// <summary>
    /// Unmanaged Poisson output.
    /// </summary>
    public unsafe int IntPoisson( int method,
                                IntPtr stream,
                                int n,
                                int startIndex,
                                IntPtr x,
                                double lambda )

    {

      int* px = (int*)x.ToPointer() + startIndex;

      if ( NMathConfiguration.LogVerbose )
        NMathConfiguration.Log( "Native call: viRngPoisson" );

      // The method, n and lambda are forwarded as given.
      return viRngPoisson( method, stream, n, px, lambda );
    }

    /// <summary>
    /// Poisson output where lambda is an array passed by pointer rather than a single value.
    /// </summary>
    public unsafe int IntPoissonV( int method,
                                 IntPtr stream,
                                 int n,
                                 int startIndex,
                                 int[] x,
                                 double[] lambda )
    {


      // The outer fixed pins x from startIndex. The inner one pins lambda, so both stay in place
      // for the call.
      fixed (int* pinnedx = &x[startIndex])
      {
        // lambda is pinned at its first element, so a null lambda throws NullReferenceException
        // and an empty one throws IndexOutOfRangeException.
        fixed (double* pinnedlambda = &lambda[0])
        {
          if ( NMathConfiguration.LogVerbose )
            NMathConfiguration.Log( "Native call: viRngPoissonV" );

          // The native call receives VSL_RNG_METHOD_POISSONV_POISNORM as its method, along with
          // both pinned pointers.
          return viRngPoissonV( VSL_RNG_METHOD_POISSONV_POISNORM, stream, n, pinnedx, pinnedlambda );
        }
      }
    }

    /// <summary>
    /// Unmanaged output with a managed lambda array.
    /// </summary>
    public unsafe int IntPoissonV( int method,
                                 IntPtr stream,
                                 int n,
                                 int startIndex,
                                 IntPtr x,
                                 double[] lambda )
    {

      // px needs no pin. Only lambda is managed memory here.
      int* px = (int*)x.ToPointer() + startIndex;

      // lambda stays pinned until the native call returns.
      fixed (double* pinnedlambda = &lambda[0])
      {
        if ( NMathConfiguration.LogVerbose )
          NMathConfiguration.Log( "Native call: viRngPoissonV" );

        return viRngPoissonV( VSL_RNG_METHOD_POISSONV_POISNORM, stream, n, px, pinnedlambda );
      }
    }

    /// <summary>
    /// Negative binomial output with double parameters a and p.
    /// </summary>
    public unsafe int IntNegbinomial( int method,
                                    IntPtr stream,
                                    int n,
                                    int startIndex,
                                    int[] x,
                                    double a,
                                    double p )

    {

      fixed (int* pinnedx = &x[startIndex])
      {
        if ( NMathConfiguration.LogVerbose )
          NMathConfiguration.Log( "Native call: viRngNegbinomial" );

        // VSL_RNG_METHOD_NEGBINOMIAL_NBAR is the method argument, followed by a and p.
        return viRngNegbinomial( VSL_RNG_METHOD_NEGBINOMIAL_NBAR, stream, n, pinnedx, a, p );
      }
    }

    /// <summary>
    /// Unmanaged negative binomial output.
    /// </summary>
    public unsafe int IntNegbinomial( int method,
                                    IntPtr stream,
                                    int n,
                                    int startIndex,
                                    IntPtr x,
                                    double a,
                                    double p )

    {

      int* px = (int*)x.ToPointer() + startIndex;

      if ( NMathConfiguration.LogVerbose )
        NMathConfiguration.Log( "Native call: viRngNegbinomial" );

      // This uses the same fixed method constant as the array path.
      return viRngNegbinomial( VSL_RNG_METHOD_NEGBINOMIAL_NBAR, stream, n, px, a, p );
    }


    /// <summary>
    /// Creates a native stream from a type and a seed. The new handle comes back through the ref
    /// argument, and the native status becomes a StreamStatus.
    /// </summary>
    public RandomNumberStream.StreamStatus NewBasicRngStream( ref IntPtr stream,
                                                            int type,
                                                            int seed )

    {
      if ( NMathConfiguration.LogVerbose )
        NMathConfiguration.Log( "Native call: vslNewStream" );

      // On success stream holds the new handle. DeleteBasicRngStream releases it.
      int status = vslNewStream( ref stream, type, seed );
      // A code such as VSL_RNG_ERROR_INVALID_BRNG_INDEX becomes BrngNotSupported, and codes with
      // no case become Failure.
      return ConvertVSLErrorToStatus( status );
    }

    /// <summary>
    /// Variant that takes an int array of start parameters instead of a single seed.
    /// </summary>
    public RandomNumberStream.StreamStatus NewBasicRngStream( ref IntPtr stream,
                                                            int type,
                                                            int nparams,
                                                            int[] parameters )
    {
      if ( NMathConfiguration.LogVerbose )
        NMathConfiguration.Log( "Native call: vslNewStreamEx" );

      // nparams and parameters are passed straight through, so keep nparams no larger than
      // parameters.Length. A count of 3 with a 2-element array asks for more values than exist.
      int status = vslNewStreamEx( ref stream, type, nparams, parameters );
      return ConvertVSLErrorToStatus( status );
    }

    /// <summary>
    /// Advances the stream by k * nskip positions, not by nskip alone.
    /// </summary>
    public RandomNumberStream.StreamStatus SkipAheadStream(
      IntPtr stream,
      int nskip,
      int k )
    {
      // Casting k to long before the multiply keeps the product from overflowing int. k 3 and
      // nskip 1,000,000,000 give 3,000,000,000, which is past int.MaxValue (2,147,483,647) but
      // fits in a long. A negative factor gives a negative product, which is sent on as is.
      long actualnskip = (long)k * nskip;

      if ( NMathConfiguration.LogVerbose )
        NMathConfiguration.Log( "Native call: vslSkipAheadStream" );

      // The native routine takes the widened count as its 64-bit nskip.
      int status = vslSkipAheadStream( stream, actualnskip );
      return ConvertVSLErrorToStatus( status );
    }

    /// <summary>
    /// Passes k and nstreams to the native leapfrog routine unchanged and translates its status.
    /// </summary>
    public RandomNumberStream.StreamStatus LeapfrogStream(
      IntPtr stream,
      int k,
      int nstreams )
    {
      if ( NMathConfiguration.LogVerbose )
        NMathConfiguration.Log( "Native call: vslLeapfrogStream" );

      // The handle is passed by value, so the caller's IntPtr keeps the same value after this
      // call.
      int status = vslLeapfrogStream( stream, k, nstreams );
      return ConvertVSLErrorToStatus( status );
    }

    /// <summary>
    /// Releases a native stream and any abstract-stream callback stored for it.
    /// </summary>
    public RandomNumberStream.StreamStatus DeleteBasicRngStream(
      ref IntPtr stream )

    {
      if ( NMathConfiguration.LogVerbose )
        NMathConfiguration.Log( "Native call: vslDeleteStream" );

      // The callback is removed first, using the handle value held on entry, because the
      // dictionary is keyed by that value and vslDeleteStream takes stream by ref and may rewrite
      // it. Streams not made by NewAbstractStream have no entry, and TryRemove simply returns
      // false.
      streamCallbacks_.TryRemove( stream, out _ );
      // stream is passed by ref, so any change the native routine makes to the handle shows up in
      // the caller's variable.
      int status = vslDeleteStream( ref stream );
      return ConvertVSLErrorToStatus( status );
    }

    /// <summary>
    /// Creates a second native stream from sourceStream. The copy's handle comes back in newStream.
    /// </summary>
    public RandomNumberStream.StreamStatus CopyBasicRngStream( ref IntPtr newStream,
      IntPtr sourceStream )
    {

      if ( NMathConfiguration.LogVerbose )
        NMathConfiguration.Log( "Native call: vslCopyStream" );

      // The status is translated the same way as for every other service call.
      int status = vslCopyStream( ref newStream, sourceStream );
      return ConvertVSLErrorToStatus( status );
    }

    /// <summary>
    /// Writes the stream's state to filename and maps the native file errors to their own statuses.
    /// This method and LoadStreamFromFile write no log line.
    /// </summary>
    public RandomNumberStream.StreamStatus SaveStreamToFile( IntPtr stream,
                                                           string filename )

    {
      // filename is marshalled with the default ANSI conversion of its DllImport.
      int status = vslSaveStreamF( stream, filename );
      return ConvertVSLErrorToStatus( status );
    }

    /// <summary>
    /// Creates a stream from a state file. On success stream holds the new handle, and it is
    /// released like any other with DeleteBasicRngStream.
    /// </summary>
    public RandomNumberStream.StreamStatus LoadStreamFromFile( ref IntPtr stream,
                                                             string filename )

    {
      // An open failure, VSL_RNG_ERROR_FILE_OPEN, comes back as NoFile.
      int status = vslLoadStreamF( ref stream, filename );
      return ConvertVSLErrorToStatus( status );
    }

    /// <summary>
    /// Maps a native status to the managed enum by exact value, with one case for each named
    /// constant and a default.
    /// </summary>
    private RandomNumberStream.StreamStatus ConvertVSLErrorToStatus(
      int vslerrorcode )
    {
      switch ( vslerrorcode )
      {
        // 0 is the only value that reports success.
        case VSL_STATUS_OK:
          return RandomNumberStream
              .StreamStatus.OK;
        // An unknown generator index becomes BrngNotSupported.
        case VSL_RNG_ERROR_INVALID_BRNG_INDEX:
          return RandomNumberStream
              .StreamStatus.BrngNotSupported;
        // A bad stream is reported as BadUpdate, because the enum has no separate bad-stream value
        // in this mapping.
        case VSL_RNG_ERROR_BAD_STREAM:
          return RandomNumberStream
              .StreamStatus.BadUpdate;
        // The file codes map one to one onto FileClose, NoFile, FileWrite and FileRead.
        case VSL_RNG_ERROR_FILE_CLOSE:
          return RandomNumberStream
              .StreamStatus.FileClose;
        case VSL_RNG_ERROR_FILE_OPEN:
          return RandomNumberStream
              .StreamStatus.NoFile;
        case VSL_RNG_ERROR_FILE_WRITE:
          return RandomNumberStream
              .StreamStatus.FileWrite;
        case VSL_RNG_ERROR_FILE_READ:
          return RandomNumberStream
              .StreamStatus.FileRead;
        // Any other code, positive or negative, becomes Failure, so callers cannot tell apart
        // native errors outside this list.
        default:
          return RandomNumberStream
              .StreamStatus.Failure;
      }
    }

    /// <summary>
    /// Builds a native stream that draws from a managed Func&lt;double&gt;. It fills a seed buffer,
    /// registers a callback that refills it, and returns the buffer, which the caller frees later
    /// with FreeUnmanagedMemory.
    /// </summary>
    public unsafe IntPtr NewAbstractStream( ref IntPtr stream, int n,
      double a, double b,
      Func<double> randomNumbers )
    {
      // The size is n * sizeof(double) bytes, so n 1000 asks for 8000. The product is an int, so n
      // must keep it within int range.
      IntPtr buffPtr = Marshal.AllocHGlobal( n * sizeof( double ) );
      // The buffer is viewed as doubles so the loop below can index it directly.
      double* buff = (double*)buffPtr.ToPointer();
      // The whole buffer is filled up front by calling randomNumbers n times, in order. These
      // first n values are taken from the delegate before the native stream exists.
      for ( int i = 0; i < n; i++ )
        buff[i] = randomNumbers();

      // The closure holds the Func, so the callback can keep drawing from the same source after
      // this method returns.
      RandomNumberClosure closure = new RandomNumberClosure( randomNumbers );
      // The delegate binds to closure.GenerateValues, so the closure stays reachable for as long
      // as the delegate does.
      StreamCallbackDelegate cb = new StreamCallbackDelegate( closure.GenerateValues );

      // The native routine gets the buffer's address, the bounds a and b, and the delegate's
      // function pointer. The new handle is written into stream, which then serves as the key
      // below.
      vsldNewAbstractStream( ref stream, n, buff,
        a, b, Marshal.GetFunctionPointerForDelegate( cb ) );
      // The delegate is kept with its stream, or the collector could free it while the native
      // side still calls it; DeleteBasicRngStream lets it go.
      streamCallbacks_[stream] = cb;

      // The buffer is returned rather than freed, because the native stream was given its address.
      // Free it once with FreeUnmanagedMemory after the stream is no longer in use.
      return buffPtr;
    }

    /// <summary>
    /// Call this once for each pointer returned by NewAbstractStream. FreeHGlobal frees only memory
    /// from AllocHGlobal.
    /// </summary>
    public void FreeUnmanagedMemory( IntPtr unmanagedMemoryPtr )
    {
      Marshal.FreeHGlobal( unmanagedMemoryPtr );
    }

    #region Native callback implementations

    /// <summary>
    /// Wraps the caller's Func&lt;double&gt; in an object whose instance method can become the
    /// native callback.
    /// </summary>
    private class RandomNumberClosure
    {
      /// <summary>
      /// The value source the callback draws from each time native code asks for values.
      /// </summary>
      private Func<double> randomNumbers;

      public RandomNumberClosure( Func<double> randomNumbers )
      {
        this.randomNumbers = randomNumbers;
      }

      /// <summary>
      /// Called from native code with pointers to ints. *n is used as the buffer length for
      /// wrap-around, *idx as the first slot to write, and *max as how many values to write. Each
      /// written value comes from a fresh call to randomNumbers.
      /// </summary>
      public unsafe int GenerateValues( IntPtr stream, int* n,
        double* buff, int* min, int* max, int* idx )
      {
        // The index wraps modulo *n: with n 4, idx 3 and max 2 it writes buff[3], then buff[0]. If
        // *n is 0 and *max is positive, the modulo throws DivideByZeroException inside the
        // callback.
        for ( int i = 0; i < *max; i++ )
          buff[( *idx + i ) % *n] = randomNumbers();
        // Returns the number of values written, which is the value of *max.
        return *max;
      }
    }

    /// <summary>
    /// The parameter list and return type must match what the native library passes to an
    /// abstract-stream callback. Changing any pointer or int here changes how native code reads the
    /// stack.
    /// </summary>
    /// <summary>
    /// The callbacks of the abstract streams, by stream handle, for as long as the stream lives.
    /// </summary>
    private static readonly System.Collections.Concurrent.ConcurrentDictionary<IntPtr, StreamCallbackDelegate>
      streamCallbacks_ = new System.Collections.Concurrent.ConcurrentDictionary<IntPtr, StreamCallbackDelegate>();

    /// <summary>
    /// Instances are created only in NewAbstractStream, each bound to a new RandomNumberClosure, so
    /// no two abstract streams share a delegate.
    /// </summary>
    private unsafe delegate int StreamCallbackDelegate( IntPtr stream, int* n,
      double* buff, int* min, int* max, int* idx );
    #endregion

    #endregion
  }
}
