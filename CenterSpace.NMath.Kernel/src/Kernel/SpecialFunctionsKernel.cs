/*
 * Exposes native special-function routines (gamma, beta, Bessel, elliptic, hypergeometric, zeta,
 * polylogarithm, Airy and related functions) through the ISpecialFunctions interface by calling
 * into a Cdecl-convention native library with P/Invoke. Each public method follows the same path:
 * optionally write a log line when NMathConfiguration.LogVerbose is set, then forward its
 * arguments to a private or internal extern declaration and return the result. A few methods act
 * before or after the call: pole guards return NaN without entering native code, Zeta shifts the
 * native result by one, and Ellpk and Ellpe pass 1 - m instead of m. Methods with several outputs
 * pin their out parameters and hand their addresses to native code. The class keeps no state of
 * its own; only the static configuration flag and logger are shared.
 */
using System;
using System.Runtime.InteropServices;
using System.Security.Permissions;

using CenterSpace.NMath.Core;


namespace CenterSpace.NMath.Kernel
{
  /// <summary>
  /// Special Functions Kernel.
  /// </summary>
  public sealed class SpecialFunctionsKernel : ISpecialFunctions
  {
    #region Constructors

    /// <summary>
    /// Create a new SpecialFunctionsKernel instance.
    /// </summary>
    public SpecialFunctionsKernel()
    {
    }

    #endregion

    #region ISpecialFunctions Members

    /// <summary>
    /// The native "airy" routine writes its four results through pointers and returns an int
    /// status. This extern is internal, so code in the same assembly can call it directly and skip
    /// the logging in Airy.
    /// </summary>
    [DllImport( "nmath_sf_x86.dll", EntryPoint = "airy",
      CallingConvention = CallingConvention.Cdecl )]
    internal static extern unsafe int Airy2( double x, double* ai, double* aip, double* bi,
      double* bip );

    /// <summary>
    /// Returns the native status code unchanged and does not check it, so callers must read the
    /// returned int to tell whether ai, aip, bi and bip are meaningful.
    /// </summary>
    public unsafe int Airy( double x, out double ai, out double aip,
      out double bi, out double bip )
    {
      if ( NMathConfiguration.LogVerbose )
      {
        NMathConfiguration.Log( "Native call: airy" );
      }

      // An out parameter can refer to a field or an array element on the managed heap. Pinning all
      // four with fixed stops the garbage collector from moving them while native code writes
      // through the pointers.
      fixed ( double* ai_alias = &ai )
      fixed ( double* aip_alias = &aip )
      fixed ( double* bi_alias = &bi )
      fixed ( double* bip_alias = &bip )
      {
        int error = Airy2( x, ai_alias, aip_alias, bi_alias, bip_alias );
        return error;
      }
    }


    /// <summary>
    /// The managed name zeta is bound to the native entry point "zetac", so the value it returns is
    /// not the one Zeta hands back; see the adjustment in Zeta.
    /// </summary>
    [DllImport( "nmath_sf_x86.dll", EntryPoint = "zetac",
      CallingConvention = CallingConvention.Cdecl )]
    static extern double zeta( double x );

    public double Zeta( double x )
    {
      if ( NMathConfiguration.LogVerbose )
      {
        NMathConfiguration.Log( "Native call: zetac" );
      }
      // Zeta adds 1.0 to whatever the "zetac" entry returns. For example, a native result of 0.5
      // is returned as 1.5. Removing the addition would shift every result by one.
      return zeta( x ) + 1.0;
    }

    /// <summary>
    /// Without an EntryPoint, the runtime looks up the native symbol by the method name, "polylog".
    /// Renaming this extern would break that lookup. The same applies to beta, incbet and ellpj.
    /// </summary>
    [DllImport( "nmath_sf_x86.dll",
      CallingConvention = CallingConvention.Cdecl )]
    static extern double polylog( int n, double x );

    public double Polylog( int n, double x )
    {
      if ( NMathConfiguration.LogVerbose )
      {
        NMathConfiguration.Log( "Native call: polylog" );
      }
      return polylog( n, x );
    }

    /// <summary>
    /// The native entry point "fac" takes an int. Any range checking on n, such as for negative
    /// values, happens in native code, not here.
    /// </summary>
    [DllImport( "nmath_sf_x86.dll", EntryPoint = "fac",
      CallingConvention = CallingConvention.Cdecl )]
    static extern double factorial( int n );

    public double Factorial( int n )
    {
      if ( NMathConfiguration.LogVerbose )
      {
        NMathConfiguration.Log( "Native call: fac" );
      }
      return factorial( n );
    }

    /// <summary>
    /// Internal, like Lgam, Rgamma, Igam, Igamc, Igami and Psi, so other code in the assembly can
    /// call the native routine directly without the logging in the public wrapper.
    /// </summary>
    [DllImport( "nmath_sf_x86.dll", EntryPoint = "gamma",
      CallingConvention = CallingConvention.Cdecl )]
    internal static extern double NativeGamma( double x );

    public double Gamma( double x )
    {
      if ( NMathConfiguration.LogVerbose )
      {
        NMathConfiguration.Log( "Native call: gamma" );
      }
      return NativeGamma( x );
    }

    [DllImport( "nmath_sf_x86.dll", EntryPoint = "lgam",
      CallingConvention = CallingConvention.Cdecl )]
    internal static extern double Lgam( double x );

    public double GammaLog( double x )
    {
      // Non-positive integers (0, -1, -2, ...) return NaN before any native call or log line. For
      // example, -2 gives NaN, while -2.5 goes to Lgam. Negative infinity also returns NaN,
      // because Math.Floor leaves it unchanged. NaN fails the <= test and is passed through to
      // native code.
      if ( x <= 0 && x == Math.Floor( x )  ) return double.NaN;

      if ( NMathConfiguration.LogVerbose )
      {
        NMathConfiguration.Log( "Native call: lgam" );
      }
      return Lgam( x );
    }

    [DllImport( "nmath_sf_x86.dll", EntryPoint = "rgamma",
      CallingConvention = CallingConvention.Cdecl )]
    internal static extern double Rgamma( double x );

    public double GammaReciprocal( double x )
    {
      if ( NMathConfiguration.LogVerbose )
      {
        NMathConfiguration.Log( "Native call: rgamma" );
      }
      return Rgamma( x );
    }

    [DllImport( "nmath_sf_x86.dll", EntryPoint = "igam",
      CallingConvention = CallingConvention.Cdecl )]
    internal static extern double Igam( double a, double x );

    public double GammaIncomplete( double a, double x )
    {
      if ( NMathConfiguration.LogVerbose )
      {
        NMathConfiguration.Log( "Native call: igam" );
      }
      return Igam( a, x );
    }

    [DllImport( "nmath_sf_x86.dll", EntryPoint = "igamc",
      CallingConvention = CallingConvention.Cdecl )]
    internal static extern double Igamc( double a, double x );

    public double GammaIncompleteComplemented( double a, double x )
    {
      if ( NMathConfiguration.LogVerbose )
      {
        NMathConfiguration.Log( "Native call: igamc" );
      }
      return Igamc( a, x );
    }

    [DllImport( "nmath_sf_x86.dll", EntryPoint = "igami",
      CallingConvention = CallingConvention.Cdecl )]
    internal static extern double Igami( double a, double p );

    public double GammaInverseIncompleteComplemented( double a, double p )
    {
      if ( NMathConfiguration.LogVerbose )
      {
        NMathConfiguration.Log( "Native call: igami" );
      }
      return Igami( a, p );
    }

    [DllImport( "nmath_sf_x86.dll", EntryPoint = "psi",
      CallingConvention = CallingConvention.Cdecl )]
    internal static extern double Psi( double x );

    public double Digamma( double x )
    {
      // Uses the same pole test as GammaLog. For example, Digamma(0) and Digamma(-3) return NaN
      // without calling Psi, while Digamma(-3.5) is evaluated natively.
      if ( x <= 0 && x == Math.Floor( x ) ) return double.NaN;

      if ( NMathConfiguration.LogVerbose )
      {
        NMathConfiguration.Log( "Native call: psi" );
      }
      return Psi( x );
    }

    [DllImport( "nmath_sf_x86.dll", CallingConvention = CallingConvention.Cdecl )]
    static extern double beta( double a, double b );

    public double Beta( double a, double b )
    {
      // Each argument is checked on its own. For example, Beta(-1, 2.5) returns NaN because a is a
      // non-positive integer, even though b is valid. Neither check runs the logger.
      if ( a <= 0 && a == Math.Floor( a ) ) return double.NaN;
      if ( b <= 0 && b == Math.Floor( b ) ) return double.NaN;

      if ( NMathConfiguration.LogVerbose )
      {
        NMathConfiguration.Log( "Native call: beta" );
      }
      return beta( a, b );
    }

    [DllImport( "nmath_sf_x86.dll",
      CallingConvention = CallingConvention.Cdecl )]
    static extern double incbet( double a, double b, double x );

    /// <summary>
    /// The public argument order is (x, a, b), but the native incbet takes (a, b, x). The
    /// reordering on the return line must be kept if either signature changes.
    /// </summary>
    public double BetaIncomplete( double x, double a, double b )
    {
      if ( NMathConfiguration.LogVerbose )
      {
        NMathConfiguration.Log( "Native call: incbet" );
      }
      return incbet( a, b, x );
    }

    [DllImport( "nmath_sf_x86.dll", EntryPoint = "ellpk",
      CallingConvention = CallingConvention.Cdecl )]
    static extern double ellpk( double m );

    /// <summary>
    /// Ellpk and Ellpe take m but give the native routine its complement.
    /// </summary>
    public double Ellpk( double m )
    {
      if ( NMathConfiguration.LogVerbose )
      {
        NMathConfiguration.Log( "Native call: ellpk" );
      }
      // The native routine receives 1 - m. For example, m = 0.25 is sent as 0.75, and m = 1 is
      // sent as 0. Ellik and Ellie do not apply this conversion and pass m unchanged.
      var m1 = 1 - m;
      return ellpk( m1 );
    }

    [DllImport( "nmath_sf_x86.dll", EntryPoint = "ellpe",
      CallingConvention = CallingConvention.Cdecl )]
    static extern double ellpe( double m );

    public double Ellpe( double m )
    {
      if ( NMathConfiguration.LogVerbose )
      {
        NMathConfiguration.Log( "Native call: ellpe" );
      }
      // Uses the same complement as Ellpk. For example, m = 0 reaches native code as 1.
      var m1 = 1 - m;
      return ellpe( m1 );
    }

    [DllImport( "nmath_sf_x86.dll", EntryPoint = "ellik",
      CallingConvention = CallingConvention.Cdecl )]
    static extern double ellik( double phi, double m );

    public double Ellik( double phi, double m )
    {
      if ( NMathConfiguration.LogVerbose )
      {
        NMathConfiguration.Log( "Native call: ellik" );
      }
      return ellik( phi, m );
    }

    [DllImport( "nmath_sf_x86.dll", EntryPoint = "ellie",
      CallingConvention = CallingConvention.Cdecl )]
    static extern double ellie( double phi, double m );

    public double Ellie( double phi, double m )
    {
      if ( NMathConfiguration.LogVerbose )
      {
        NMathConfiguration.Log( "Native call: ellie" );
      }
      return ellie( phi, m );
    }

    /// <summary>
    /// Unlike Airy, this routine returns a double from native code while also writing sn, cn, dn
    /// and phi through pointers.
    /// </summary>
    [DllImport( "nmath_sf_x86.dll", CallingConvention = CallingConvention.Cdecl )]
    static extern unsafe double ellpj( double x, double m, double* sn,
      double* cn, double* dn, double* phi );

    public unsafe double Ellpj( double x, double m, out double sn,
      out double cn, out double dn, out double phi )
    {
      if ( NMathConfiguration.LogVerbose )
      {
        NMathConfiguration.Log( "Native call: ellpj" );
      }
      // These four out parameters are pinned for the same reason as in Airy. The native return
      // value is passed straight back to the caller.
      fixed ( double* sn_alias = &sn )
      fixed ( double* cn_alias = &cn )
      fixed ( double* dn_alias = &dn )
      fixed ( double* phi_alias = &phi )
      {
        return ellpj( x, m, sn_alias, cn_alias, dn_alias, phi_alias );
      }
    }

    [DllImport( "nmath_sf_x86.dll", EntryPoint = "i0",
      CallingConvention = CallingConvention.Cdecl )]
    static extern double bessel_i0( double x );

    public double I0( double x )
    {
      if ( NMathConfiguration.LogVerbose )
      {
        NMathConfiguration.Log( "Native call: i0" );
      }
      return bessel_i0( x );
    }

    [DllImport( "nmath_sf_x86.dll", EntryPoint = "i1",
      CallingConvention = CallingConvention.Cdecl )]
    static extern double bessel_i1( double x );

    public double I1( double x )
    {
      if ( NMathConfiguration.LogVerbose )
      {
        NMathConfiguration.Log( "Native call: i1" );
      }
      return bessel_i1( x );
    }

    /// <summary>
    /// The order v is a double, so non-integer orders are allowed. Jv and Yv follow the same
    /// pattern, while Jn, Kn and Yn take an int order.
    /// </summary>
    [DllImport( "nmath_sf_x86.dll", EntryPoint = "iv",
      CallingConvention = CallingConvention.Cdecl )]
    static extern double bessel_iv( double v, double x );

    public double Iv( double n, double x )
    {
      if ( NMathConfiguration.LogVerbose )
      {
        NMathConfiguration.Log( "Native call: iv" );
      }
      return bessel_iv( n, x );
    }

    [DllImport( "nmath_sf_x86.dll", EntryPoint = "j0",
      CallingConvention = CallingConvention.Cdecl )]
    static extern double bessel_j0( double x );

    public double J0( double x )
    {
      if ( NMathConfiguration.LogVerbose )
      {
        NMathConfiguration.Log( "Native call: j0" );
      }
      return bessel_j0( x );
    }

    [DllImport( "nmath_sf_x86.dll", EntryPoint = "j1",
      CallingConvention = CallingConvention.Cdecl )]
    static extern double bessel_j1( double x );

    public double J1( double x )
    {
      if ( NMathConfiguration.LogVerbose )
      {
        NMathConfiguration.Log( "Native call: j1" );
      }
      return bessel_j1( x );
    }

    /// <summary>
    /// The order n comes before x, matching the native signature. Swapping them would still compile
    /// whenever the values happen to convert, because the types differ only by an implicit
    /// int-to-double conversion in the double-order overloads.
    /// </summary>
    [DllImport( "nmath_sf_x86.dll", EntryPoint = "jn",
      CallingConvention = CallingConvention.Cdecl )]
    static extern double bessel_jn( int n, double x );

    public double Jn( int n, double x )
    {
      if ( NMathConfiguration.LogVerbose )
      {
        NMathConfiguration.Log( "Native call: jn" );
      }
      return bessel_jn( n, x );
    }

    [DllImport( "nmath_sf_x86.dll", EntryPoint = "jv",
      CallingConvention = CallingConvention.Cdecl )]
    static extern double bessel_jv( double v, double x );

    public double Jv( double n, double x )
    {
      if ( NMathConfiguration.LogVerbose )
      {
        NMathConfiguration.Log( "Native call: jv" );
      }
      return bessel_jv( n, x );
    }

    [DllImport( "nmath_sf_x86.dll", EntryPoint = "k0",
      CallingConvention = CallingConvention.Cdecl )]
    static extern double bessel_k0( double x );

    public double K0( double x )
    {
      if ( NMathConfiguration.LogVerbose )
      {
        NMathConfiguration.Log( "Native call: k0" );
      }
      return bessel_k0( x );
    }

    [DllImport( "nmath_sf_x86.dll", EntryPoint = "k1",
      CallingConvention = CallingConvention.Cdecl )]
    static extern double bessel_k1( double x );

    public double K1( double x )
    {
      if ( NMathConfiguration.LogVerbose )
      {
        NMathConfiguration.Log( "Native call: k1" );
      }
      return bessel_k1( x );
    }

    [DllImport( "nmath_sf_x86.dll", EntryPoint = "kn",
      CallingConvention = CallingConvention.Cdecl )]
    static extern double bessel_kn( int n, double x );

    public double Kn( int n, double x )
    {
      if ( NMathConfiguration.LogVerbose )
      {
        NMathConfiguration.Log( "Native call: kn" );
      }
      return bessel_kn( n, x );
    }

    [DllImport( "nmath_sf_x86.dll", EntryPoint = "yn",
      CallingConvention = CallingConvention.Cdecl )]
    static extern double bessel_yn( int n, double x );

    public double Yn( int n, double x )
    {
      if ( NMathConfiguration.LogVerbose )
      {
        NMathConfiguration.Log( "Native call: yn" );
      }
      return bessel_yn( n, x );
    }

    [DllImport( "nmath_sf_x86.dll", EntryPoint = "y0",
      CallingConvention = CallingConvention.Cdecl )]
    static extern double bessel_y0( double x );

    public double Y0( double x )
    {
      if ( NMathConfiguration.LogVerbose )
      {
        NMathConfiguration.Log( "Native call: y0" );
      }
      return bessel_y0( x );
    }

    [DllImport( "nmath_sf_x86.dll", EntryPoint = "y1",
      CallingConvention = CallingConvention.Cdecl )]
    static extern double bessel_y1( double x );

    public double Y1( double x )
    {
      if ( NMathConfiguration.LogVerbose )
      {
        NMathConfiguration.Log( "Native call: y1" );
      }
      return bessel_y1( x );
    }

    [DllImport( "nmath_sf_x86.dll", EntryPoint = "yv",
      CallingConvention = CallingConvention.Cdecl )]
    static extern double bessel_yv( double v, double x );

    public double Yv( double v, double x )
    {
      if ( NMathConfiguration.LogVerbose )
      {
        NMathConfiguration.Log( "Native call: yv" );
      }
      return bessel_yv( v, x );
    }

    /// <summary>
    /// The three double arguments a, b and x are passed in the same order the native hyperg
    /// expects. Nothing is checked here, so invalid parameter combinations are handled, or not, by
    /// native code.
    /// </summary>
    [DllImport( "nmath_sf_x86.dll", EntryPoint = "hyperg",
      CallingConvention = CallingConvention.Cdecl )]
    static extern double hyperg( double a, double b, double x );

    public double Hyperg( double a, double b, double x )
    {
      if ( NMathConfiguration.LogVerbose )
      {
        NMathConfiguration.Log( "Native call: hyperg" );
      }
      return hyperg( a, b, x );
    }

    /// <summary>
    /// Takes four doubles in native order (a, b, c, x) with no managed checks. Any poles in c are
    /// left to the native routine.
    /// </summary>
    [DllImport( "nmath_sf_x86.dll", EntryPoint = "hyp2f1",
      CallingConvention = CallingConvention.Cdecl )]
    static extern double hyp2f1( double a, double b, double c, double x );

    public double Hyp2f1( double a, double b, double c, double x )
    {
      if ( NMathConfiguration.LogVerbose )
      {
        NMathConfiguration.Log( "Native call: hyp2f1" );
      }
      return hyp2f1( a, b, c, x );
    }

    /// <summary>
    /// Forwards to the native "ei" entry point with no argument checks, so the behavior at x = 0
    /// and for negative x is whatever native code returns.
    /// </summary>
    [DllImport( "nmath_sf_x86.dll", EntryPoint = "ei",
      CallingConvention = CallingConvention.Cdecl )]
    static extern double ei( double x );

    public double Ei( double x )
    {
      if ( NMathConfiguration.LogVerbose )
      {
        NMathConfiguration.Log( "Native call: ei" );
      }
      return ei( x );
    }

    #endregion

  }
}
