/*
 * Implements the single-precision, double-precision and complex overloads of the sparse level-one
 * kernel by passing managed arrays to native routines in nmath_native_x86.dll. Each public method
 * pins its arrays with fixed, optionally logs the native routine's name, and makes one call whose
 * scalar arguments are passed by address. A sparse vector is a pair of arrays: x holds the nonzero
 * values and indx holds their positions in the dense vector y. The methods keep no state, so they
 * can be called in any order.
 */
using System;
using System.Security;
using System.Runtime.InteropServices;
using CenterSpace.NMath.Core;
using CenterSpace.NMath.Matrix;
using Float = System.Single;

namespace CenterSpace.NMath.Kernel
{
  /// <summary>
  /// Skips the runtime's unmanaged-code permission stack walk on each P/Invoke, which cuts the
  /// fixed cost of these small, frequent native calls.
  /// </summary>
  [SuppressUnmanagedCodeSecurity]
  public class LevelOneSparseBlas : KernelBase, ILevelOneSparseBlasKernel
  {
    #region ILevelOneSparseBlasKernel Members

    // y = a * x + y
    public unsafe void axpyi( Int32 nz, Float a, Float[] x, Int32[] indx, Float[] y,
      Int32 yOffset )
    {
      // Pinning starts at x[0] and y[yOffset], so an empty x or a yOffset outside y throws
      // IndexOutOfRangeException before any native code runs, even when nz is 0.
      fixed ( Float* px = &x[ 0 ], py = &y[ yOffset ] )
      {
        // indx is pinned as well, so the garbage collector cannot move it while native code reads
        // the positions.
        fixed ( Int32* pindx = &indx[ 0 ] )
        {
          // The log call is guarded so that, when verbose logging is off, each call costs only one
          // flag check.
          if ( NMathConfiguration.LogVerbose )
            NMathConfiguration.Log( "Native call: saxpyi" );
        
          // nz and a are by-value parameters stored on the stack, so their addresses are stable
          // without pinning and can be passed to the by-reference native signature.
          saxpyi( &nz, &a, px, pindx, py );

				}
			}
    }

    /// <summary>
    /// Cdecl tells the runtime that the caller clears the argument stack, as the native library's
    /// exports expect.
    /// </summary>
    [DllImport( "nmath_native_x86.dll", CallingConvention = CallingConvention.Cdecl )]
    private static extern unsafe void saxpyi( Int32* n, Float* a, Float* x, Int32* indx, Float* y );


    // y = a * x + y
    public unsafe void axpyi( Int32 nz, FloatComplex a, FloatComplex[] x, Int32[] indx, FloatComplex[] y,
      Int32 yOffset )
    {
      fixed ( FloatComplex* px = &x[ 0 ], py = &y[ yOffset ] )
      {
        fixed ( Int32* pindx = &indx[ 0 ] )
        {
          if ( NMathConfiguration.LogVerbose )
            NMathConfiguration.Log( "Native call: caxpyi" );
        
          // Under the Sparse BLAS convention, each of the nz entries adds a times x[i] to the y
          // element at position indx[i], counted from y[yOffset]. Entries of y not named in indx
          // keep their values.
          caxpyi( &nz, &a, px, pindx, py );

				}
			}
    }

    [DllImport( "nmath_native_x86.dll", CallingConvention = CallingConvention.Cdecl )]
    private static extern unsafe void caxpyi( Int32* n, FloatComplex* a, FloatComplex* x, Int32* indx, FloatComplex* y );


    /// <summary>
    /// Double-precision overload of the sparse update y = a * x + y. It pins and calls in the same
    /// way as the Float version, so the same edge cases apply.
    /// </summary>
    public unsafe void axpyi( Int32 nz, Double a, Double[] x, Int32[] indx, Double[] y,
      Int32 yOffset )
    {
      fixed ( Double* px = &x[ 0 ], py = &y[ yOffset ] )
      {
        fixed ( Int32* pindx = &indx[ 0 ] )
        {
          if ( NMathConfiguration.LogVerbose )
            NMathConfiguration.Log( "Native call: daxpyi" );
        
          // The pointer py is offset by yOffset, so the native routine treats y[yOffset] as the
          // start of its vector and resolves every index in indx from there.
          daxpyi( &nz, &a, px, pindx, py );

				}
			}
    }

    [DllImport( "nmath_native_x86.dll", CallingConvention = CallingConvention.Cdecl )]
    private static extern unsafe void daxpyi( Int32* n, Double* a, Double* x, Int32* indx, Double* y );


    // y = a * x + y
    public unsafe void axpyi( Int32 nz, DoubleComplex a, DoubleComplex[] x, Int32[] indx, DoubleComplex[] y, Int32 yOffset )
    {
      fixed ( DoubleComplex* px = &x[ 0 ], py = &y[ yOffset ] )
      {
        fixed ( Int32* pindx = &indx[ 0 ] )
        {
          if ( NMathConfiguration.LogVerbose )
            NMathConfiguration.Log( "Native call: zaxpyi" );

          // x and indx must both hold at least nz entries, because native code reads them by
          // pointer with no length check on this side.
          zaxpyi( &nz, &a, px, pindx, py );
        }
      }
    }

    [DllImport( "nmath_native_x86.dll", CallingConvention = CallingConvention.Cdecl )]
    private static extern unsafe void zaxpyi( Int32* n, DoubleComplex* a, DoubleComplex* x, Int32* indx, DoubleComplex* y );



    // x = a * x
    public unsafe void scal( Int32 n, Float a, Float[] x, Int32 incx )
    {
      // Only x[0] is pinned, so every strided element the native routine touches must lie inside
      // x's bounds.
      fixed ( Float* px = &x[ 0 ] )
      {
        if ( NMathConfiguration.LogVerbose )
          NMathConfiguration.Log( "Native call: sscal" );
        
        // Under standard BLAS scal semantics, n elements spaced incx apart are scaled in place.
        // For example, n = 3 and incx = 2 scales x[0], x[2] and x[4], so x needs at least 1 + (n -
        // 1) * incx elements.
        sscal( &n, &a, px, &incx );
			}
    }

    [DllImport( "nmath_native_x86.dll", CallingConvention = CallingConvention.Cdecl )]
    private static extern unsafe void sscal( Int32* n, Float* a, Float* x, Int32* incx );


    // x = a * x
    public unsafe void scal( Int32 n, FloatComplex a, FloatComplex[] x, Int32 incx )
    {
      fixed ( FloatComplex* px = &x[ 0 ] )
      {
        if ( NMathConfiguration.LogVerbose )
          NMathConfiguration.Log( "Native call: cscal" );
        
        // The complex scalar a is passed by address. FloatComplex therefore has to match the
        // native layout of two adjacent single-precision parts.
        cscal( &n, &a, px, &incx );

      }
    }

    [DllImport( "nmath_native_x86.dll", CallingConvention = CallingConvention.Cdecl )]
    private static extern unsafe void cscal( Int32* n, FloatComplex* a, FloatComplex* x, Int32* incx );


    // x = a * x
    public unsafe void scal( Int32 n, Double a, Double[] x, Int32 incx )
    {
      fixed ( Double* px = &x[ 0 ] )
      {
        if ( NMathConfiguration.LogVerbose )
          NMathConfiguration.Log( "Native call: dscal" );
        
        // incx is a local parameter, so &incx stays valid for the duration of the call.
        dscal( &n, &a, px, &incx );

      }
    }

    [DllImport( "nmath_native_x86.dll", CallingConvention = CallingConvention.Cdecl )]
    private static extern unsafe void dscal( Int32* n, Double* a, Double* x, Int32* incx );


    // x = a * x
    public unsafe void scal( Int32 n, DoubleComplex a, DoubleComplex[] x, Int32 incx )
    {
      fixed ( DoubleComplex* px = &x[ 0 ] )
      {
        if ( NMathConfiguration.LogVerbose )
          NMathConfiguration.Log( "Native call: zscal" );
        
        // This is a dense scaling, not a sparse one: there is no index array, and the elements
        // touched depend only on n and incx.
        zscal( &n, &a, px, &incx );
      }
    }

    [DllImport( "nmath_native_x86.dll", CallingConvention = CallingConvention.Cdecl )]
    private static extern unsafe void zscal( Int32* n, DoubleComplex* a, DoubleComplex* x, Int32* incx );


    // returns x^T * y
    public unsafe Float doti( Int32 nnz, Float[] x, Int32[] indx, Float[] y, Int32
      yOffset )
    {
      // y is pinned from yOffset, so a dot product can run against a sub-vector that starts inside
      // a larger array.
      fixed ( Float* px = &x[ 0 ], py = &y[ yOffset ] )
      {
        fixed ( Int32* pindx = &indx[ 0 ] )
        {
          if ( NMathConfiguration.LogVerbose )
            NMathConfiguration.Log( "Native call: sdoti" );
        
          // The real-valued routine returns its sum directly. That return value crosses the Cdecl
          // boundary as a plain Float, and the method returns it while the arrays are still
          // pinned.
          return sdoti( &nnz, px, pindx, py );
        }
      }
    }

    [DllImport( "nmath_native_x86.dll", CallingConvention = CallingConvention.Cdecl )]
    private static extern unsafe Float sdoti( Int32* n, Float* x, Int32* indx, Float*
      y );


    // returns x^T * y
    public unsafe FloatComplex doti( Int32 nnz, FloatComplex[] x, Int32[] indx,
      FloatComplex[] y, Int32 yOffset )
    {
      // The same pinning as in the real overload applies. Only the way the result comes back
      // differs.
      fixed ( FloatComplex* px = &x[ 0 ], py = &y[ yOffset ] )
      {
        fixed ( Int32* pindx = &indx[ 0 ] )
        {
          if ( NMathConfiguration.LogVerbose )
            NMathConfiguration.Log( "Native call: cdotui" );
        
          // The complex result is returned through a pointer rather than as a return value. The
          // native routine writes it into this stack local before it is read.
          FloatComplex result;
          // The u in cdotui marks the unconjugated form: the sum of x[i] times the y element at
          // indx[i], with no conjugate taken of x.
          cdotui( &result, &nnz, px, pindx, py );
          return result;
        }
      }
    }

    [DllImport( "nmath_native_x86.dll", CallingConvention = CallingConvention.Cdecl )]
    private static extern unsafe void cdotui( FloatComplex* result, Int32* n, FloatComplex* x, Int32* 
      indx, FloatComplex* y );


    // returns x^T * y
    public unsafe Double doti( Int32 nnz, Double[] x, Int32[] indx, Double[] y, Int32
      yOffset )
    {
      fixed ( Double* px = &x[ 0 ], py = &y[ yOffset ] )
      {
        fixed ( Int32* pindx = &indx[ 0 ] )
        {
          if ( NMathConfiguration.LogVerbose )
            NMathConfiguration.Log( "Native call: ddoti" );
        
          // If nnz is 0, the sum has no terms, and under the Sparse BLAS convention the result is
          // zero.
          return ddoti( &nnz, px, pindx, py );
        }
      }
    }

    [DllImport( "nmath_native_x86.dll", CallingConvention = CallingConvention.Cdecl )]
    private static extern unsafe Double ddoti( Int32* n, Double* x, Int32* indx, Double*
      y );


    // returns x^T * y
    public unsafe DoubleComplex doti( Int32 nnz, DoubleComplex[] x, Int32[] indx,
      DoubleComplex[] y, Int32 yOffset )
    {
      fixed ( DoubleComplex* px = &x[ 0 ], py = &y[ yOffset ] )
      {
        fixed ( Int32* pindx = &indx[ 0 ] )
        {
          if ( NMathConfiguration.LogVerbose )
            NMathConfiguration.Log( "Native call: zdotui" );

          DoubleComplex result;
          // zdotui fills result through its first argument, which mirrors cdotui in double
          // precision and keeps the complex struct out of the native return register.
          zdotui( &result, &nnz, px, pindx, py );
          return result;
        }
      }
    }

    /// <summary>
    /// The argument order puts the output pointer first, followed by the same inputs as the real
    /// dot product.
    /// </summary>
    [DllImport( "nmath_native_x86.dll", CallingConvention = CallingConvention.Cdecl )]
    private static extern unsafe void zdotui( DoubleComplex* result, Int32* n, DoubleComplex* x, Int32* indx,
      DoubleComplex* y );


    // x = y

    public unsafe void gthr( Int32 n, Float[] y, Int32 yOffset, Float[] x, Int32[] indx )
    {
      // gthr reads from the dense y and writes into the compact x. This is the reverse direction
      // from axpyi and sctr, so the roles of the two arrays swap.
      fixed ( Float* py = &y[ yOffset ], px = &x[ 0 ] )
      {
        fixed ( Int32* pindx = &indx[ 0 ] )
        {
          if ( NMathConfiguration.LogVerbose )
            NMathConfiguration.Log( "Native call: sgthr" );
        
          // Under the Sparse BLAS convention, this copies the y element at indx[i], counted from
          // y[yOffset], into x[i] for each of the n entries. y is left unchanged.
          sgthr( &n, py, px, pindx );
        }
      }
    }

    [DllImport( "nmath_native_x86.dll", CallingConvention = CallingConvention.Cdecl )]
    private static extern unsafe void sgthr( Int32* n, Float* y, Float* x, Int32* indx );


    public unsafe void gthr( Int32 n, FloatComplex[] y, Int32 yOffset, FloatComplex[] x,
      Int32[] indx )
    {
      fixed ( FloatComplex* py = &y[ yOffset ], px = &x[ 0 ] )
      {
        fixed ( Int32* pindx = &indx[ 0 ] )
        {
          if ( NMathConfiguration.LogVerbose )
            NMathConfiguration.Log( "Native call: cgthr" );
        
          // x must have room for n entries, because the gathered values are written into it
          // sequentially from x[0].
          cgthr( &n, py, px, pindx );
        }
      }
    }

    [DllImport( "nmath_native_x86.dll", CallingConvention = CallingConvention.Cdecl )]
    private static extern unsafe void cgthr( Int32* n, FloatComplex* y, FloatComplex* x,
      Int32* indx );


    public unsafe void gthr( Int32 n, Double[] y, Int32 yOffset, Double[] x, Int32[] indx )
    {
      fixed ( Double* py = &y[ yOffset ], px = &x[ 0 ] )
      {
        fixed ( Int32* pindx = &indx[ 0 ] )
        {
          if ( NMathConfiguration.LogVerbose )
            NMathConfiguration.Log( "Native call: dgthr" );
        
          // The arguments are passed in native order: count, dense source, compact destination,
          // positions.
          dgthr( &n, py, px, pindx );
        }
      }
    }

    [DllImport( "nmath_native_x86.dll", CallingConvention = CallingConvention.Cdecl )]
    private static extern unsafe void dgthr( Int32* n, Double* y, Double* x, Int32* indx );


    public unsafe void gthr( Int32 n, DoubleComplex[] y, Int32 yOffset, DoubleComplex[] x,
      Int32[] indx )
    {
      fixed ( DoubleComplex* py = &y[ yOffset ], px = &x[ 0 ] )
      {
        fixed ( Int32* pindx = &indx[ 0 ] )
        {
          if ( NMathConfiguration.LogVerbose )
            NMathConfiguration.Log( "Native call: zgthr" );

          // Double-complex gather. The pinning order and the offset meaning are the same as in the
          // Float overload.
          zgthr( &n, py, px, pindx );
        }
      }
    }

    [DllImport( "nmath_native_x86.dll", CallingConvention = CallingConvention.Cdecl )]
    private static extern unsafe void zgthr( Int32* n, DoubleComplex* y, DoubleComplex* x,
      Int32* indx );




    // x = y
    public unsafe void gthrz( Int32 n, Float[] y, Int32 yOffset, Float[] x, Int32[] indx )
    {
      fixed ( Float* py = &y[ yOffset ], px = &x[ 0 ] )
      {
        fixed ( Int32* pindx = &indx[ 0 ] )
        {
          if ( NMathConfiguration.LogVerbose )
            NMathConfiguration.Log( "Native call: sgthrz" );

					// gthrz gathers like gthr but, under the Sparse BLAS convention, also sets
					// each gathered y element to zero. Calling it twice on the same y therefore
					// fills x with zeros the second time.
					sgthrz( &n, py, px, pindx );
				}
			}
    }

    [DllImport( "nmath_native_x86.dll", CallingConvention = CallingConvention.Cdecl )]
    private static extern unsafe void sgthrz( Int32* n, Float* y, Float* x, Int32* indx );


    public unsafe void gthrz( Int32 n, FloatComplex[] y, Int32 yOffset, FloatComplex[] x,
      Int32[] indx )
    {
      fixed ( FloatComplex* py = &y[ yOffset ], px = &x[ 0 ] )
      {
        fixed ( Int32* pindx = &indx[ 0 ] )
        {
          if ( NMathConfiguration.LogVerbose )
            NMathConfiguration.Log( "Native call: cgthrz" );

          // Because y is modified here, it must not be pinned memory that other code is reading
          // concurrently.
          cgthrz( &n, py, px, pindx );
				}
			}
    }

    [DllImport( "nmath_native_x86.dll", CallingConvention = CallingConvention.Cdecl )]
    private static extern unsafe void cgthrz( Int32* n, FloatComplex* y, FloatComplex* x,
      Int32* indx );


    public unsafe void gthrz( Int32 n, Double[] y, Int32 yOffset, Double[] x, Int32[] indx )
    {
      fixed ( Double* py = &y[ yOffset ], px = &x[ 0 ] )
      {
        fixed ( Int32* pindx = &indx[ 0 ] )
        {
          if ( NMathConfiguration.LogVerbose )
            NMathConfiguration.Log( "Native call: dgthrz" );

          // A gthrz followed by an sctr with the same indx moves the values out of y and back in.
          // Entries outside indx are untouched throughout.
          dgthrz( &n, py, px, pindx );
        }
      }
    }

    [DllImport( "nmath_native_x86.dll", CallingConvention = CallingConvention.Cdecl )]
    private static extern unsafe void dgthrz( Int32* n, Double* y, Double* x, Int32* indx );


    public unsafe void gthrz( Int32 n, DoubleComplex[] y, Int32 yOffset, DoubleComplex[] x,
      Int32[] indx )
    {
      fixed ( DoubleComplex* py = &y[ yOffset ], px = &x[ 0 ] )
      {
        fixed ( Int32* pindx = &indx[ 0 ] )
        {
          if ( NMathConfiguration.LogVerbose )
            NMathConfiguration.Log( "Native call: zgthrz" );

          // The zeroing writes fall within y starting from yOffset, at the same positions that are
          // read.
          zgthrz( &n, py, px, pindx );
        }
      }
    }

    [DllImport( "nmath_native_x86.dll", CallingConvention = CallingConvention.Cdecl )]
    private static extern unsafe void zgthrz( Int32* n, DoubleComplex* y, DoubleComplex* x,
      Int32* indx );


    // y = x
    public unsafe void sctr( Int32 n, Float[] x, Int32[] indx, Float[] y )
    {
      // Unlike axpyi, doti and gthr, sctr has no yOffset: y is pinned from element 0, so every
      // index in indx is resolved against the whole array.
      fixed ( Float* px = &x[ 0 ], py = &y[ 0 ] )
      {
        fixed ( Int32* pindx = &indx[ 0 ] )
        {
          if ( NMathConfiguration.LogVerbose )
            NMathConfiguration.Log( "Native call: ssctr" );

          // Under the Sparse BLAS convention, each x[i] is written to the y element at indx[i]. If
          // indx repeats a position, later entries overwrite earlier ones, and y elements not
          // named in indx keep their values.
          ssctr( &n, px, pindx, py );
        }
      }
    }

    [DllImport( "nmath_native_x86.dll", CallingConvention = CallingConvention.Cdecl )]
    private static extern unsafe void ssctr( Int32* n, Float* x, Int32* indx, Float* y );


    public unsafe void sctr( Int32 n, FloatComplex[] x, Int32[] indx, FloatComplex[] y )
    {
      fixed ( FloatComplex* px = &x[ 0 ], py = &y[ 0 ] )
      {
        fixed ( Int32* pindx = &indx[ 0 ] )
        {
          if ( NMathConfiguration.LogVerbose )
            NMathConfiguration.Log( "Native call: csctr" );

          // y must be long enough to hold the largest position named in indx, because the native
          // side writes by pointer with no bounds check.
          csctr( &n, px, pindx, py );
        }
      }
    }

    [DllImport( "nmath_native_x86.dll", CallingConvention = CallingConvention.Cdecl )]
    private static extern unsafe void csctr( Int32* n, FloatComplex* x, Int32* indx,
      FloatComplex* y );


    public unsafe void sctr( Int32 n, Double[] x, Int32[] indx, Double[] y )
    {
      fixed ( Double* px = &x[ 0 ], py = &y[ 0 ] )
      {
        fixed ( Int32* pindx = &indx[ 0 ] )
        {
          if ( NMathConfiguration.LogVerbose )
            NMathConfiguration.Log( "Native call: dsctr" );

          // The argument order differs from gthr: here the compact x comes before indx, and the
          // dense y comes last as the destination.
          dsctr( &n, px, pindx, py );
        }
      }
    }

    [DllImport( "nmath_native_x86.dll", CallingConvention = CallingConvention.Cdecl )]
    private static extern unsafe void dsctr( Int32* n, Double* x, Int32* indx, Double* y );


    public unsafe void sctr( Int32 n, DoubleComplex[] x, Int32[] indx, DoubleComplex[] y )
    {
      fixed ( DoubleComplex* px = &x[ 0 ], py = &y[ 0 ] )
      {
        fixed ( Int32* pindx = &indx[ 0 ] )
        {
          if ( NMathConfiguration.LogVerbose )
            NMathConfiguration.Log( "Native call: zsctr" );

          // An empty y throws at the pin even when n is 0, because &y[0] is evaluated first.
          zsctr( &n, px, pindx, py );
        }
      }
    }

    [DllImport( "nmath_native_x86.dll", CallingConvention = CallingConvention.Cdecl )]
    private static extern unsafe void zsctr( Int32* n, DoubleComplex* x, Int32* indx,
      DoubleComplex* y );


    #endregion
  }
}
