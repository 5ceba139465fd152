using System;
using CenterSpace.NMath.Core;
using CenterSpace.NMath.Native;

namespace CenterSpace.NMath.Kernel {
  /// <include file='../../Libraries/Bridge/NMath_Doc.xml' path='doc/class[@name="DotNetBlas"]/*' />
  public partial class DotNetBlas : KernelBase, INMathKernel {
    /// <summary>Negates each element in an array.</summary>
    public void Negate( int n, DoubleComplexDataBlock x, int incx ) {
      // A real -1 as a complex scalar, so negation reuses the in-place complex multiply rather
      // than a separate loop.
      DoubleComplex a = new DoubleComplex( -1.0, 0.0 );
      Multiply( n, a, x, incx );
    }
    /// <summary>Negates each element in an array.</summary>
    public void Negate( int n, DoubleComplexDataBlock x, int incx,
                        DoubleComplexDataBlock y, int incy ) {
      // Same as the in-place form, but the negated values go to y, which uses its own stride incy.
      DoubleComplex a = new DoubleComplex( -1.0, 0.0 );
      Multiply( n, a, x, incx, y, incy );
    }

    // int n, DoubleComplex a, const DoubleComplex* x, int, incx
    /// <summary>Multiplies the complex scalar <paramref name="a"/>
    /// by each element of
    /// <paramref name="x"/> and replaces the element in <paramref name="x"/>
    /// with the result.
    /// </summary>
    public unsafe void Multiply( int n, DoubleComplex a,
                                 DoubleComplexDataBlock x, int incx ) {
      // The pointer is taken to the Real field so the loop can walk the interleaved real/imaginary
      // doubles one at a time.
      fixed ( double* px = &x.Data[ x.Offset ].Real ) {
        double r, i;
        double* ppx = px;
        for ( int j = 0; j < n; j++ ) {
          // Both parts are read before either is written, because the imaginary result needs the
          // original real part and the real result needs the original imaginary part.
          r = *ppx;         ppx++;
          i = *ppx;         ppx--;

          *ppx = a.Real*r - a.Imag*i;   ppx++;
          *ppx = a.Real*i + a.Imag*r;   ppx--;

          // incx counts complex elements and each spans two doubles, so the pointer moves 2*incx
          // doubles. Example: incx = 3 skips 6 doubles.
          ppx += incx*2;
        } // for
      } // fixed

    }
    // int n, DoubleComplex a, DoubleComplexDataBlock x, int xStride
    /// <summary>
    /// Divides a scalar into each element.
    /// </summary>
    public unsafe void Divide( int n, DoubleComplex a,
                               DoubleComplexDataBlock x, int xStride ) {
      // Computes x[j] = x[j] / a in place, as x times conj(a) divided by |a|^2.
      fixed ( double* px = &x.Data[ x.Offset ].Real ) {
        double r, i, na;
        double* ppx = px;
        for ( int j = 0; j < n; j++ ) {
          r = *ppx;  ppx++;
          i = *ppx;  ppx--;

          // na is |a|^2. Example: x = 4+2i and a = 1+i give na = 2, real (4+2)/2 = 3 and imaginary
          // (2-4)/2 = -1, so the result is 3-i.
          na = a.Real*a.Real + a.Imag*a.Imag;
          *ppx = (r*a.Real + i*a.Imag)/na;  ppx++;
          *ppx = (i*a.Real - r*a.Imag)/na;  ppx--;

          // The stride is in complex elements, so the pointer moves two doubles per step.
          ppx += xStride*2;
        } // for
      } // fixed
    }
    // int n, double a, DoubleComplexDataBlock x, int xStride
    /// <summary>
    /// Divides a scalar into each element.
    /// </summary>
    public unsafe void Divide( int n, double a,
                               DoubleComplexDataBlock x, int xStride ) {
      // Here the real scalar is divided by each element, x[j] = a / x[j], computed as a times
      // conj(x) divided by |x|^2.
      fixed ( double* px = &x.Data[ x.Offset ].Real ) {
        double r, i,  foo;
        double* ppx = px;
        for ( int j = 0; j < n; j++ ) {
          r = *ppx;            ppx++;
          i = *ppx;            ppx--;

          // foo is |x[j]|^2. Example: a = 2 and x = 1+i give foo = 2, so the result is 2/2 - 2i/2
          // = 1-i.
          foo = r*r + i*i;
          *ppx = a*r/foo;      ppx++;
          *ppx = -a*i/foo;     ppx--;

          // Two doubles per complex element, as in the other strided loops.
          ppx += xStride*2;
        } // for
      } // fixed
    }

    // int n, const DoubleComplex* x, int incx
    /// <summary>Returns the sum of the elements <paramref name="x"/>
    /// [0], <paramref name="x"/>[<paramref name="incx"/>],
    /// <paramref name="x"/>[2*<paramref name="incx"/>], ...,
    /// <paramref name="x"/>[
    /// ((<paramref name="n"/>-1)*<paramref name="incx"/>)].
    /// </summary>
    public unsafe DoubleComplex Sum( int n,
                                     DoubleComplexDataBlock x,
                                     int stride ) {
      // The pointer is typed as DoubleComplex here, so stride counts whole elements and is not
      // doubled.
      fixed ( DoubleComplex* px = &x.Data[ x.Offset ] ) {
        // The sum starts from the first element and the loop begins at j = 1, so the first element
        // is counted once.
        DoubleComplex s = *px;
        DoubleComplex* ppx = px;
        for ( int j = 1; j < n; j++ ) {
          ppx += stride;
          s += *ppx;
        } // for
        return s;
      } // fixed
    }
    /// <summary>
    /// Returns the product of the strided elements. It starts from the first element, like Sum.
    /// </summary>
    public unsafe DoubleComplex Product( int n,
                                         DoubleComplexDataBlock x,
                                         int stride ) {
      fixed ( DoubleComplex* px = &x.Data[ x.Offset ] ) {
        DoubleComplex p = *px;
        DoubleComplex* ppx = px;
        for ( int j = 1; j < n; j++ ) {
          ppx += stride;
          p *= *ppx;
        } // for
        return p;
      } // fixed
    }

    // int n, const DoubleComplex* x, int incx
    /// <summary>Returns the sum of the squared deviations from the mean
    /// of the elements
    /// <paramref name="x"/>[0], <paramref name="x"/>[<paramref name="incx"/>],
    /// <paramref name="x"/>[2*<paramref name="incx"/>], ...,
    /// <paramref name="x"/>[
    /// ((<paramref name="n"/>-1)*<paramref name="incx"/>)].
    /// </summary>
    public unsafe DoubleComplex SumOfSquares( int n,
                                              DoubleComplexDataBlock x,
                                              int stride ) {

      // One pass collects both the sum and the sum of squares. The result is sum(x^2) - (sum x)^2
      // / n, which equals the sum of squared deviations from the mean.
      fixed ( DoubleComplex* px = &x.Data[ x.Offset ] ) {
        DoubleComplex sumSq = (DoubleComplex)0;
        DoubleComplex sum = (DoubleComplex)0;
        DoubleComplex* ppx = px;
        for ( int j = 0; j < n; j++ ) {
          sum += *ppx;
          // This squares the complex value itself, not its modulus.
          sumSq += *ppx * *ppx;
          ppx += stride;
        } // for
        // Example: x = 1, 2, 3 gives sumSq = 14 and sum = 6, so 14 - 36/3 = 2.
        DoubleComplex unCorrected = sumSq - sum*sum / (double)n;
        return unCorrected;
      } // fixed
    }
    /// <summary>Returns the variance
    /// of the elements <paramref name="x"/>[0],
    /// <paramref name="x"/>[<paramref name="incx"/>],
    /// <paramref name="x"/>[2*<paramref name="incx"/>], ...,
    /// <paramref name="x"/>[
    /// ((<paramref name="n"/>-1)*<paramref name="incx"/>)].
    /// </summary>
    public DoubleComplex Variance( int n,
                                   DoubleComplexDataBlock x,
                                   int stride ) {
      // This divides by n, not n-1, so it is the population variance. Example: 1, 2, 3 gives 2/3.
      return this.SumOfSquares( n, x, stride ) / (double)n;
    }

    /// <summary>
    /// Computes the inverse of a matrix using
    /// the LU factorization computed by
    /// FloatComplexMatrix.LUFactor.
    /// </summary>
    public unsafe int LUInverse( int n, FloatComplexDataBlock a, int lda, int[] ipvt ) {
      // The pivots are stored zero-based in ipvt and are converted to one-based for the native
      // routine. They are converted back before returning, so the caller's array ends up as it
      // started.
      AdjustIndicesUp( ipvt );

      // lWork = -1 asks the routine only for the optimal workspace size, which it writes into the
      // first work element.
      int lWork = -1;
      FloatComplex[] wkOptSize = new FloatComplex[ 1 ];
      int info;
      fixed ( FloatComplex* pa = &a.Data[ a.Offset ],
                            pwkOptSize = wkOptSize ) {
        fixed ( int* pipvt = ipvt ) {
          if ( NMathConfiguration.LogVerbose ) NMathConfiguration.Log( ("Native call: cgetri") );
          // workspace query
          Cgetri( &n, pa, &lda, pipvt, pwkOptSize, &lWork, &info );
          // The size comes back in the real part of a complex value.
          lWork = (int)wkOptSize[ 0 ].Real;

          // The second call does the actual inversion in place in a, using the workspace sized by
          // the query.
          FloatComplex[] w = new FloatComplex[ lWork ];
          fixed ( FloatComplex* pw = w ) {
            if ( NMathConfiguration.LogVerbose ) NMathConfiguration.Log( ("Native call: cgetri") );
            Cgetri( &n, pa, &lda, pipvt, pw, &lWork, &info );
          }
        } // fixed
      } // fixed

      // This restores zero-based pivots even though the inverse has already overwritten a.
      AdjustIndicesDown( ipvt );

      // info is the status of the second call.
      return info;
    }
    /// <summary>
    /// Computes the LU factorization of a general matrix.
    /// </summary>
    public unsafe int LUFactorization( int rows, int cols,
                                       FloatComplexDataBlock a,
                                       int[] ipvt ) {
      // Factors a in place. The native routine writes one-based pivots into ipvt.
      int info;
      fixed ( FloatComplex* pa = &a.Data[ a.Offset ] ) {
        fixed ( int* pipvt = ipvt ) {
          ((BridgeKernel)BridgeManager.Instance.CurrentBridgeKernel).ComplexSingleLuFactor( &rows, &cols,
                                                                                           pa, &rows,
                                                                                           pipvt, &info );
        } // fixed
      } // fixed
      // Converts the pivots to zero-based indices for the managed callers.
      AdjustIndicesDown( ipvt );
      return info;
    }

    /// <summary>
    /// Estimates the condition number of a matrix using
    /// the LU factorization computed by FloatMatrix::LUFactor.
    /// </summary>
    /// <param name="norm">
    /// 'O' or '1' for 1-norm (max. col. sum)
    /// 'I' or 'I' for infinity-norm (max. row. sum)
    /// </param>
    /// <param name="n">The order of the matrix A. n>=0</param>
    /// <param name="anorm">
    /// If norm = '1' or 'O', the 1-norm of the original
    /// matrix A.
    /// If norm = 'I' or 'I', the infinity-norm of the original
    /// matrix A.
    /// </param>
    /// <param name="a">
    /// Minimum stride for dimension 1 is 1.
    /// Minimum stride for dimension 2 is n.</param>
    /// <param name="lda">
    /// 1st dimension of A, greater than or equal to max(1,n).
    /// </param>
    public unsafe float LUCond( char norm, int n, float anorm,
                                FloatComplexDataBlock a, int lda ) {
      // The complex condition estimator takes 2n complex and 2n real workspace entries.
      FloatComplex[] zwork = new FloatComplex[ 2*n ];
      float[] rwork = new float[ 2*n ];
      float rcond;
      int info;

      fixed ( FloatComplex* pa = &a.Data[ a.Offset ],
                            pzwork = zwork ) {
        fixed ( float* prwork = rwork ) {
          if ( NMathConfiguration.LogVerbose ) NMathConfiguration.Log( ("Native call: cgecon") );
          Cgecon( &norm, &n,
                  pa, &lda,
                  &anorm, &rcond,
                  pzwork, prwork, &info );

        } // fixed
      } // fixed

      // rcond is the reciprocal condition estimate, not the condition number itself.
      return rcond;
    }

    ///<summary>
    /// Copies the matrix A to B.   B = A
    ///</summary>
    public unsafe void Copy2( int rows, int cols,
                              FloatDataBlock AData,
                              int ARowOffset, int AColOffset,
                              int ARowStride, int AColStride,
                              FloatDataBlock BData,
                              int BRowOffset, int BColOffset,
                              int BRowStride, int BColStride ) {

      // Each column of A is copied into the matching column of B with one strided copy of m
      // elements.
      int m = rows;
      for ( int j = 0; j < cols; j++ ) {
        // The start index combines the block offset, the row and column offsets and the column
        // position, and is then adjusted for the row stride before the element address is taken.
        int astart = AdjustVectorOffset( m, ARowStride,
                                         AData.Offset + ARowOffset +
                                         AColOffset + j*AColStride );
        int bstart = AdjustVectorOffset( m, BRowStride,
                                         BData.Offset + BRowOffset +
                                         BColOffset + j*BColStride );
        fixed ( float* px = &AData.Data[ astart ],
              py = &BData.Data[ bstart ] ) {
          if ( NMathConfiguration.LogVerbose ) NMathConfiguration.Log( ("Native call: scopy") );
          Scopy( &m, px, &ARowStride,
                 py, &BRowStride );
        } // fixed
      } // for j
    }

    /// <summary>Subtracts B from A.   A = AData - BData</summary>
    /// <include file='NMath_static_doc.xml' path='*/node[@id="Subtract"]/*' />
    // int rows, int cols, FloatDataBlock AData,
    // int ARowStride, int AColStride, FloatDataBlock BData, int BRowStride, int BColStride
    /// <summary>A = AData - BData</summary>
    public unsafe void Subtract( int rows, int cols, FloatDataBlock AData,
                                 int ARowStride, int AColStride,
                                 FloatDataBlock BData,
                                 int BRowStride, int BColStride ) {
      // Subtraction is done as A += (-1)*B with saxpy, so B is the x argument and A is the
      // accumulated y argument.
      float z = -1.0f;
      int m = rows;
      for ( int j = 0; j < cols; j++ ) {
        // The start index for each column is adjusted for the row stride before the pointer into
        // the array is taken.
        int astart = AdjustVectorOffset( m, ARowStride,
                                         AData.Offset + j*AColStride );
        int bstart = AdjustVectorOffset( m, BRowStride,
                                         BData.Offset + j*BColStride );
        fixed ( float* px = &AData.Data[ astart ],
              py = &BData.Data[ bstart ] ) {
          if ( NMathConfiguration.LogVerbose ) NMathConfiguration.Log( ("Native call: saxpy") );
          Saxpy( &m, &z, py, &BRowStride,
                 px, &ARowStride );
        } // fixed
      } // for j
    }

    ///<summary>Add One to A   A = A + 1</summary>
    /// <include file='NMath_static_doc.xml' path='*/node[@id="Increment"]/*' />
    // int rows, int cols, FloatDataBlock AData,
    // int ARowStride, int AColStride
    /// <summary>A = A + 1</summary>
    public unsafe void Increment( int rows, int cols,
                                  FloatDataBlock AData,
                                  int ARowStride, int AColStride ) {
      // There is no single routine call for adding a constant, so each element is visited by its
      // row and column strides.
      int i, j;
      fixed ( float* data = &AData.Data[ AData.Offset ] ) {
        float* pData;
        for ( i = 0; i < rows; i++ ) {
          for ( j = 0; j < cols; j++ ) {
            // The address is computed from both strides, so any storage order with valid strides
            // works.
            pData = data + i*ARowStride + j*AColStride;
            *pData += 1.0f;
          } // for j
        } // for i
      } // fixed
    }

    // int rows, int cols, FloatDataBlock AData,
    // int ARowStride, int AColStride
    /// <summary>A = A - 1</summary>
    public unsafe void Decrement( int rows, int cols,
                                  FloatDataBlock AData,
                                  int ARowStride, int AColStride ) {
      // Same element walk as Increment, subtracting 1 instead.
      int i, j;
      fixed ( float* data = &AData.Data[ AData.Offset ] ) {
        float* pData;
        for ( i = 0; i < rows; i++ ) {
          for ( j = 0; j < cols; j++ ) {
            pData = data + i*ARowStride + j*AColStride;
            *pData -= 1.0f;
          } // for j
        } // for i
      } // fixed
    }


    ///<summary>Scale elements of A by a.  A = A*a</summary>
    /// <include file='NMath_static_doc.xml' path='*/node[@id="Scale"]/*' />
    /// <summary>A = A*a</summary>
    public unsafe void Scale( int rows, int cols, float a,
                              FloatDataBlock AData,
                              int ARowStride, int AColStride ) {
      // Scales one column at a time, with m elements apart by the row stride.
      int m = rows;
      for ( int j = 0; j < cols; j++ ) {
        int start = AdjustVectorOffset( m, ARowStride,
                                        AData.Offset + j*AColStride );
        fixed ( float* px = &AData.Data[ start ] ) {
          if ( NMathConfiguration.LogVerbose ) NMathConfiguration.Log( ("Native call: sscal") );
          Sscal( &m, &a,
                 px, &ARowStride );
        } // fixed
      } // for j
    }

    // int m, int n, int k,
    // FloatDataBlock a, int aRowStride, int aColStride,
    // FloatDataBlock b, int bRowStride, int bColStride,
    // FloatDataBlock c, int cRowStride, int cColStride
    /// <summary>C = A * B</summary>
    public void Product( int m, int n, int k,
                         FloatDataBlock a, int aRowStride, int aColStride,
                         FloatDataBlock b, int bRowStride, int bColStride,
                         FloatDataBlock c, int cRowStride, int cColStride ) {
      // Passes false for the trailing flag of the full overload.
      Product( m, n, k, a, aRowStride, aColStride, b, bRowStride, bColStride, c,
        cRowStride, cColStride, false );
    }

    // int m, int n, int k,
    // FloatDataBlock a, int aRowStride, int aColStride,
    // FloatDataBlock b, int bRowStride, int bColStride,
    // FloatDataBlock c, int cRowStride, int cColStride
    /// <summary>C = AT * B</summary>
    public void TransposeProduct( int m, int n, int k,
                                  FloatDataBlock a,
                                  int aRowStride, int aColStride,
                                  FloatDataBlock b,
                                  int bRowStride, int bColStride,
                                  FloatDataBlock c,
                                  int cRowStride, int cColStride ) {
      // Passes false for the trailing flag of the full overload.
      TransposeProduct( m, n, k, a, aRowStride, aColStride, b, bRowStride, bColStride, c,
        cRowStride, cColStride, false );
    }

    // int m, int n,
    // FloatDataBlock a, int aRowStride, int aColStride,
    // FloatDataBlock x, int incx, FloatDataBlock y, int incy
    /// <summary>y = A * x</summary>
    public unsafe void Product( int m, int n,
                                FloatDataBlock a,
                                int aRowStride, int aColStride,
                                FloatDataBlock x, int incx,
                                FloatDataBlock y, int incy ) {
      // The vector start indices are adjusted for their strides before pointers are taken. x has
      // n elements and y has m.
      int xStart = AdjustVectorOffset( n, incx, x.Offset );
      int yStart = AdjustVectorOffset( m, incy, y.Offset );
      fixed ( float* px = &x.Data[ xStart ],
                     py = &y.Data[ yStart ] ) {
        // Compact storage goes through one matrix-vector call with leading dimension m. Any other
        // layout falls back to one dot product per row.
        if ( IsCompactStride( m, aRowStride, aColStride ) ) {
          fixed ( float* pa = &a.Data[ a.Offset ] ) {
            // With beta = 0 the routine overwrites y with A*x.
            float alpha = 1.0f;
            float beta = 0.0f;
            char doTransA = 'N';
            if ( NMathConfiguration.LogVerbose ) NMathConfiguration.Log( ("Native call: sgemv") );
            Sgemv( &doTransA, &m, &n,
                   &alpha,
                   pa, &m, px, &incx,
                   &beta, py, &incy );
          } // fixed
        } // if
        else {
          int aStart;
          float sum = 0.0f;
          for ( int i = 0; i < m; i++ ) {
            // Row i starts at i*aRowStride, and its n entries are aColStride apart.
            aStart = AdjustVectorOffset( n, aColStride,
                                         a.Offset + i*aRowStride );
            fixed ( float* pa = &a.Data[ aStart ] ) {
              if ( NMathConfiguration.LogVerbose ) NMathConfiguration.Log( ("Native call: sdot") );
              sum = Sdot( &n, pa, &aColStride, px, &incx );
              // Each row's dot product is written to y at position i*incy.
              py[ i*incy ] = sum;
            } // fixed
          } // for
        } // else
      } // fixed
    }

    /// <summary>
    /// Computes the LU factorization of a general matrix.
    /// </summary>
    public unsafe int LUFactorization( int rows, int cols,
                                       FloatDataBlock a,
                                       int[] ipvt ) {
      // Factors a in place. The pivots come back one-based.
      int info;
      fixed ( float* pa = &a.Data[ a.Offset ] ) {
        fixed ( int* pipvt = ipvt ) {
          ((BridgeKernel)BridgeManager.Instance.CurrentBridgeKernel).SingleLuFactor( &rows, &cols,
                                                                                    pa, &rows,
                                                                                    pipvt, &info );
        } // fixed
      } // fixed
      // Converts the pivots to zero-based indices.
      AdjustIndicesDown( ipvt );
      return info;
    }

    /// <summary>
    /// Computes the inverse of a matrix using
    /// the LU factorization computed by
    /// FloatMatrix.LUFactor.
    /// </summary>
    public unsafe int LUInverse( int n, FloatDataBlock a, int lda, int[] ipvt ) {
      // Pivots are converted to one-based for the call and back afterwards.
      AdjustIndicesUp( ipvt );

      // This is a workspace-size query; the optimal size is returned in workOptSize[0].
      int lWork = -1;
      float[] workOptSize = new float[ 1 ];

      int info;
      fixed ( float* pa = &a.Data[ a.Offset ],
                     pwork = workOptSize ) {
        fixed ( int* pipvt = ipvt ) {
          if ( NMathConfiguration.LogVerbose ) NMathConfiguration.Log( ("Native call: sgetri") );
          // workspace query
          Sgetri( &n, pa, &lda, pipvt, pwork, &lWork, &info );
          // The size is returned as a float and truncated to int.
          lWork = (int)workOptSize[ 0 ];

          float[] work = new float[ lWork ];
          fixed ( float* pw = work ) {
            if ( NMathConfiguration.LogVerbose ) NMathConfiguration.Log( ("Native call: sgetri") );
            // The actual inversion, overwriting a.
            Sgetri( &n, pa, &lda, pipvt, pw, &lWork, &info );
          } // fixed
        } // fixed
      } // fixed

      // Restores the zero-based pivots.
      AdjustIndicesDown( ipvt );
      return info;
    }

    /// <summary>
    /// Estimates the condition number of a matrix using
    /// the LU factorization computed by
    /// FloatMatrixAccess::LUFactor().
    /// </summary>
    public unsafe float LUCond( char norm, int n, float anorm,
                                FloatDataBlock a, int lda ) {
      //minimum stride for dimension 1 is 1; minimum stride
      //for dimension 2 is n.
      int[] iwork = new int[ n ];
      // The real condition estimator takes 4n float and n int workspace entries.
      float[] work = new float[ 4*n ];
      float rcond;
      int info;

      fixed ( float* pa = &a.Data[ a.Offset ],
              pwork = work ) {
        fixed ( int* piwork = iwork ) {
          if ( NMathConfiguration.LogVerbose ) NMathConfiguration.Log( ("Native call: sgecon") );
          Sgecon( &norm, &n, pa, &lda, &anorm, &rcond, pwork, piwork,
            &info );
        } // fixed
      } // fixed

      // This is the reciprocal condition estimate.
      return rcond;
    }

    ///<summary>
    /// Copies the matrix A to B.   B = A
    ///</summary>
    public unsafe void Copy2( int rows, int cols,
                              DoubleDataBlock AData,
                              int ARowOffset, int AColOffset,
                              int ARowStride, int AColStride,
                              DoubleDataBlock BData,
                              int BRowOffset, int BColOffset,
                              int BRowStride, int BColStride ) {

      // Copies column by column with a strided copy, as in the float version.
      int m = rows;
      for ( int j = 0; j < cols; j++ ) {
        int astart = AdjustVectorOffset( m, ARowStride,
                                         AData.Offset + ARowOffset +
                                         AColOffset + j*AColStride );
        int bstart = AdjustVectorOffset( m, BRowStride,
                                         BData.Offset + BRowOffset +
                                         BColOffset + j*BColStride );
        fixed ( double* px = &AData.Data[ astart ],
              py = &BData.Data[ bstart ] ) {
          if ( NMathConfiguration.LogVerbose ) NMathConfiguration.Log( ("Native call: dcopy") );
          Dcopy( &m, px, &ARowStride,
                 py, &BRowStride );
        }
      }
    } // Copy2

    /// <summary>
    /// Add A to B.   B = AData + BData
    /// </summary>
    public unsafe void Add( int rows, int cols,
                            DoubleDataBlock AData,
                            int ARowStride, int AColStride,
                            DoubleDataBlock BData,
                            int BRowStride, int BColStride ) {
      // Addition is done as B += 1*A with daxpy, so the result lands in B.
      double z = 1.0;
      int m = rows;
      for ( int j = 0; j < cols; j++ ) {
        int astart = AdjustVectorOffset( m, ARowStride,
                                         AData.Offset + j*AColStride );
        int bstart = AdjustVectorOffset( m, BRowStride,
                                         BData.Offset + j*BColStride );
        fixed ( double* px = &AData.Data[ astart ],
              py = &BData.Data[ bstart ] ) {
          if ( NMathConfiguration.LogVerbose ) NMathConfiguration.Log( ("Native call: daxpy") );
          Daxpy( &m, &z, px, &ARowStride, py, &BRowStride );
        } // fixed
      } // for j
    } // Add

    ///<summary>
    ///Add One to A.   A = A + 1
    ///</summary>
    public unsafe void Increment( int rows, int cols,
                                  DoubleDataBlock AData,
                                  int ARowStride, int AColStride ) {
      // Visits each element by its row and column strides, because no routine adds a constant.
      int i, j;
      fixed ( double* data = &AData.Data[ AData.Offset ] ) {
        double* pData;
        for ( i = 0; i < rows; i++ ) {
          for ( j = 0; j < cols; j++ ) {
            pData = data + i*ARowStride + j*AColStride;
            *pData += 1.0;
          } // for j
        } // for i
      } // fixed
    } // Increment

    ///<summary>
    ///Subtract One from A.   A = A - 1
    ///</summary>
    public unsafe void Decrement( int rows, int cols,
                                  DoubleDataBlock AData,
                                  int ARowStride, int AColStride ) {
      // Same walk as Increment, subtracting 1.
      int i, j;
      fixed ( double* data = &AData.Data[ AData.Offset ] ) {
        double* pData;
        for ( i = 0; i < rows; i++ ) {
          for ( j = 0; j < cols; j++ ) {
            pData = data + i*ARowStride + j*AColStride;
            *pData -= 1.0;
          } // for j
        } // for i
      } // fixed
    }

    ///<summary>
    ///Scale elements of A by a.  A = A*a
    ///</summary>
    /// <include file='NMath_static_doc.xml' path='*/node[@id="Scale"]/*' />
    /// <summary>A = A*a</summary>
    public unsafe void Scale( int rows, int cols, double a,
                              DoubleDataBlock AData,
                              int ARowStride, int AColStride ) {
      // One scaling call per column, m elements with the row stride.
      int m = rows;
      for ( int j = 0; j < cols; j++ ) {
        int start = AdjustVectorOffset( m, ARowStride,
                                        AData.Offset + j*AColStride );
        fixed ( double* px = &AData.Data[ start ] ) {
          if ( NMathConfiguration.LogVerbose ) NMathConfiguration.Log( ("Native call: dscal") );
          Dscal( &m, &a, px, &ARowStride );
        } // fixed
      } // for j
    }

    // int m, int n, int k,
    // DoubleDataBlock a, int aRowStride, int aColStride,
    // DoubleDataBlock b, int bRowStride, int bColStride,
    // DoubleDataBlock c, int cRowStride, int cColStride
    /// <summary>C = A * B</summary>
    public void Product( int m, int n, int k,
                         DoubleDataBlock a, int aRowStride, int aColStride,
                         DoubleDataBlock b, int bRowStride, int bColStride,
                         DoubleDataBlock c, int cRowStride, int cColStride ) {
      // Passes false for the trailing flag of the full overload.
      Product( m, n, k, a, aRowStride, aColStride, b, bRowStride, bColStride, c,
        cRowStride, cColStride, false );
    }

    // int m, int n, int k,
    // DoubleDataBlock a, int aRowStride, int aColStride,
    // DoubleDataBlock b, int bRowStride, int bColStride,
    // DoubleDataBlock c, int cRowStride, int cColStride
    /// <summary>C = AT * B</summary>
    public void TransposeProduct( int m, int n, int k,
                                  DoubleDataBlock a,
                                  int aRowStride, int aColStride,
                                  DoubleDataBlock b,
                                  int bRowStride, int bColStride,
                                  DoubleDataBlock c,
                                  int cRowStride, int cColStride ) {
      // Passes false for the trailing flag of the full overload.
      TransposeProduct( m, n, k, a, aRowStride, aColStride, b, bRowStride, bColStride, c,
        cRowStride, cColStride, false );
    }

    /// <summary>
    /// Computes the LU factorization of a general matrix.
    /// </summary>
    public unsafe int LUFactorization( int rows, int cols,
                                       DoubleDataBlock a,
                                       int[] ipvt ) {
      // Factors a in place. The pivots come back one-based and are made zero-based below.
      int info;
      fixed ( double* pa = &a.Data[ a.Offset ] ) {
        fixed ( int* pipvt = ipvt ) {
          ((BridgeKernel)BridgeManager.Instance.CurrentBridgeKernel).DoubleLuFactor( &rows, &cols,
                                                                                    pa, &rows,
                                                                                    pipvt, &info );
        } // fixed
      } // fixed
      // Converts the pivots to zero-based indices.
      AdjustIndicesDown( ipvt );
      return info;
    }

    /// <summary>
    /// Computes the matrix-matrix product C = A * B.
    /// </summary>
    private unsafe void ProductWithTranspose( int m, int n, int k,
                                              char aTrans, char bTrans,
                                              DoubleDataBlock a,
                                              int aRowStride, int aColStride,
                                              DoubleDataBlock b,
                                              int bRowStride, int bColStride,
                                              DoubleDataBlock c,
                                              int cRowStride, int cColStride ) {
      // For real matrix A: M-by-N Transpose(A) matrix is actually
      // the N-by-M row-major matrix. So transpose of A is just the
      // column major matrix if we switch N and M. Our core code
      // assumes column major storage - This requires the A matrix
      // to have the right dimensionality, but also that its data appear in
      // the same order.
      int rowCount = m;
      // The dot length is captured before any swaps, so it keeps the caller's k.
      int dotLength = k;
      // Transposing A is done by swapping its strides and dimensions, without moving any data.
      if ( aTrans == 'T' || aTrans == 't' ) {
        SwapIntPairs( &m, &k, &aRowStride, &aColStride );
        rowCount = k;
      }
      int colCount = n;
      // B is transposed the same way, by swapping its strides.
      if ( bTrans == 'T' || bTrans == 't' ) {
        SwapIntPairs( &k, &n, &bRowStride, &bColStride );
        colCount = k;
      }

      fixed ( double* pc = &c.Data[ c.Offset ] ) {
        for ( int i = 0; i < rowCount; i++ ) {
          // Row i of the effective A starts at i*aRowStride, and its elements are aColStride
          // apart.
          int astart = AdjustVectorOffset( k, aColStride,
                                           a.Offset + i*aRowStride );
          for ( int j = 0; j < colCount;
                j++ ) {
            // Column j of the effective B starts at j*bColStride, and its elements are bRowStride
            // apart.
            int bstart = AdjustVectorOffset( k, bRowStride,
                                             j*bColStride + b.Offset );

            fixed( double* pa = &a.Data[ astart ] )
            fixed( double* pb = &b.Data[ bstart ] ){
              if ( NMathConfiguration.LogVerbose ) NMathConfiguration.Log( ("Native call: ddot") );
              // Each C entry is one dot product, written through both of C's strides.
              pc[ i*cRowStride + j*cColStride ] = Ddot( &dotLength,
                                                        pa, &aColStride,
                                                        pb, &bRowStride );
            }
          }
        }
      }
    }

    /// <summary>
    /// Computes the inverse of a matrix using
    /// the LU factorization computed by
    /// DoubleMatrix.LUFactor.
    /// </summary>
    public unsafe int LUInverse( int n, DoubleDataBlock a, int lda, int[] ipvt ) {
      // Pivots are converted to one-based here and back to zero-based at the end.
      AdjustIndicesUp( ipvt );

      // lWork = -1 makes the first call a workspace-size query.
      int lWork = -1;
      double[] workOptSize = new double[ 1 ];
      int info;
      fixed ( double* pa = &a.Data[ a.Offset ],
                             pwork = workOptSize ) {
        fixed ( int* pipvt = ipvt ) {
          if ( NMathConfiguration.LogVerbose ) NMathConfiguration.Log( ("Native call: dgetri") );
          // workspace query
          Dgetri( &n, pa, &lda, pipvt, pwork, &lWork, &info );
          // The optimal workspace size, truncated to int.
          lWork = (int)workOptSize[ 0 ];

          double[] work = new double[ lWork ];
          fixed ( double* pw = work ) {
            if ( NMathConfiguration.LogVerbose ) NMathConfiguration.Log( ("Native call: dgetri") );
            // The actual in-place inversion.
            Dgetri( &n, pa, &lda, pipvt, pw, &lWork, &info );
          } // fixed
        } // fixed
      } // fixed

      // Restores the zero-based pivots.
      AdjustIndicesDown( ipvt );

      return info;
    }

    // int rows, int cols,
    // DoubleComplexDataBlock AData, int ARowStride, int AColStride,
    // DoubleComplexDataBlock BData, int BRowStride, int BColStride
    /// <summary>Adds A to B.   B = AData + BData</summary>
    public unsafe void Add( int rows, int cols,
                            DoubleComplexDataBlock AData,
                            int ARowStride, int AColStride,
                            DoubleComplexDataBlock BData,
                            int BRowStride, int BColStride ) {
      // This is B += (1+0i)*A using the complex axpy.
      DoubleComplex z = new DoubleComplex( 1.0, 0.0 );
      int m = rows;
      for ( int j = 0; j < cols; j++ ) {
        int astart = AdjustVectorOffset( m, ARowStride,
                                         AData.Offset + j*AColStride );
        int bstart = AdjustVectorOffset( m, BRowStride,
                                         BData.Offset + j*BColStride );
        fixed ( DoubleComplex* px = &AData.Data[ astart ],
                               py = &BData.Data[ bstart ] ) {
          if ( NMathConfiguration.LogVerbose ) NMathConfiguration.Log( ("Native call: zaxpy") );
          Zaxpy( &m, &z, px, &ARowStride, py, &BRowStride );
        } // fixed
      } // for j
    }

    // int rows, int cols,
    // DoubleComplex a,
    // DoubleComplexDataBlock AData, int ARowStride, int AColStride
    /// <summary>Scales elements of A by a.  A = A*a</summary>
    public unsafe void Scale( int rows, int cols, DoubleComplex a,
                              DoubleComplexDataBlock AData,
                              int ARowStride, int AColStride ) {
      // Scales A in place, one column at a time.
      int m = rows;
      for ( int j = 0; j < cols; j++ ) {
        int start = AdjustVectorOffset( m, ARowStride,
                                        AData.Offset + j*AColStride );
        fixed ( DoubleComplex* px = &AData.Data[ start ] ) {
          if ( NMathConfiguration.LogVerbose ) NMathConfiguration.Log( ("Native call: zscal") );
          Zscal( &m, &a, px, &ARowStride );

        } // fixed
      } // for j
    }

    // int rows, int cols, DoubleComplex a,
    // DoubleComplexDataBlock AData, int ARowStride, int AColStride,
    // DoubleComplexDataBlock BData, int BRowStride, int BColStride
    /// <summary>Scales elements of A by a  B = a*A</summary>
    public unsafe void Scale( int rows, int cols,
                              DoubleComplex a,
                              DoubleComplexDataBlock AData,
                              int ARowStride, int AColStride,
                              DoubleComplexDataBlock BData,
                              int BRowStride, int BColStride ) {
      // B = a*A is done per column as a copy into B followed by an in-place scale of B. The copy
      // must come first, and A is left unchanged.
      int m = rows;
      for ( int j = 0; j < cols; j++ ) {
        int astart = AdjustVectorOffset( m, ARowStride,
                                         AData.Offset + j*AColStride );
        int bstart = AdjustVectorOffset( m, BRowStride,
                                         BData.Offset + j*BColStride );
        fixed ( DoubleComplex* px = &AData.Data[ astart ],
                               py = &BData.Data[ bstart ] ) {
          if ( NMathConfiguration.LogVerbose ) NMathConfiguration.Log( ("Native call: zcopy") );
          // Copies the column of A into B.
          Zcopy( &m, px, &ARowStride, py, &BRowStride );
          if ( NMathConfiguration.LogVerbose ) NMathConfiguration.Log( ("Native call: zscal") );
          // Scales only B's column.
          Zscal( &m, &a, py, &BRowStride );
        } // fixed
      } // for j
    }

    // int m, int n, int k,
    // DoubleComplexDataBlock a,int aRowStride, int aColStride,
    // DoubleComplexDataBlock b, int bRowStride, int bColStride,
    // DoubleComplexDataBlock c, int cRowStride, int cColStride
    /// <summary>C = A * B</summary>
    public void Product( int m, int n, int k,
                         DoubleComplexDataBlock a, int aRowStride, int aColStride,
                         DoubleComplexDataBlock b, int bRowStride, int bColStride,
                         DoubleComplexDataBlock c, int cRowStride, int cColStride ) {
      // Passes false for the trailing flag of the full overload.
      Product( m, n, k, a, aRowStride, aColStride, b, bRowStride, bColStride, c,
        cRowStride, cColStride, false );
    }

    // int m, int n, int k,
    // DoubleComplexDataBlock a, int aRowStride, int aColStride,
    // DoubleComplexDataBlock b, int bRowStride, int bColStride,
    // DoubleComplexDataBlock c, int cRowStride, int cColStride
    /// <summary>C = AT * B</summary>
    public void TransposeProduct( int m, int n, int k,
                                  DoubleComplexDataBlock a,
                                  int aRowStride, int aColStride,
                                  DoubleComplexDataBlock b,
                                  int bRowStride, int bColStride,
                                  DoubleComplexDataBlock c,
                                  int cRowStride, int cColStride ) {
      // Passes false for the trailing flag of the full overload.
      TransposeProduct( m, n, k, a, aRowStride, aColStride, b, bRowStride, bColStride, c,
        cRowStride, cColStride, false );
    }

    // int m, int n, int k,
    // DoubleComplexDataBlock a, int aRowStride, int aColStride,
    // DoubleComplexDataBlock b, int bRowStride, int bColStride,
    // DoubleComplexDataBlock c, int cRowStride, int cColStride
    /// <summary>C = AH * B</summary>
    public void ConjTransposeProduct( int m, int n, int k,
                                      DoubleComplexDataBlock a,
                                      int aRowStride, int aColStride,
                                      DoubleComplexDataBlock b,
                                      int bRowStride, int bColStride,
                                      DoubleComplexDataBlock c,
                                      int cRowStride, int cColStride ) {
      // Passes false for the trailing flag of the full overload.
      ConjTransposeProduct( m, n, k, a, aRowStride, aColStride, b, bRowStride, bColStride, c,
        cRowStride, cColStride, false );
    }
  }

}
