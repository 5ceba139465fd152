using System;
using System.Linq;
using System.Security;
using CenterSpace.NMath.Core;
using CenterSpace.NMath.Matrix;

namespace CenterSpace.NMath.Kernel
{
  #region float Implementation

  /// <summary>
  /// Float wrapper of .NET Blas (dot netBlas)
  /// </summary>
  /// <remarks>
  /// This class is not meant to be used directly by end-users and may change
  /// in future releases of NMath.
  /// </remarks>
  [SuppressUnmanagedCodeSecurityAttribute]
  public partial class MatrixDotNetBlas : KernelBase, IMatrixKernel
  {
    #region Constructors

    public MatrixDotNetBlas()
      : base()
    {
    }

    #endregion


    #region Matrix-Specific Private Wrappers

    /// <summary>
    /// Multiplier for the workspace length in MultiplyByQFromQR, which scales it by max(m, n).
    /// </summary>
    private static int complexFactor = 64;

    #endregion

    #region IMatrixKernel Members

    #region Generalized Eigenvalue Problems

    // see Kernel Head for doc comments


    public int EigDecompNoPreCondition(
      char jobvl, char jobvr,
      int n, FloatDataBlock a, int lda,
      FloatDataBlock wr, FloatDataBlock wi,
      FloatDataBlock vl, int ldvl,
      FloatDataBlock vr, int ldvr )
    {
      // Allocate workspace.
      // The following is the minimal amount needed. More space can
      // make performance better. To do this automatically we'd need
      // a function something like sgeev_query_lwork.

      int lwork;
      // Minimal sizes: n = 10 gives 40 floats when either eigenvector set is requested and 31 when
      // neither is.
      if ( jobvl == 'V' || jobvr == 'V' )
        lwork = 4 * n;
      else
        lwork = 3 * n + 1;

      float[] work = new float[ lwork ];

      int info;

      unsafe
      {
        // vl and vr are pinned even when no eigenvectors are requested, so each needs an element
        // at its offset.
        fixed ( float* A = &a.Data[ a.Offset ], WR = &wr.Data[ wr.Offset ],
          WI = &wi.Data[ wi.Offset ], VR = &vr.Data[ vr.Offset ],
          VL = &vl.Data[ vl.Offset ], work_ = &work[ 0 ] )
        {
          SingleGeneralEigenBridgeCall( &jobvl, &jobvr, &n, A, &lda,
            WR, WI, VL, &ldvl, VR, &ldvr, work_, &lwork,
          &info );
        }
      }
      // A negative info flags a bad argument and is passed back unchanged; only the positive case
      // is remapped below.
      if ( info < 0 )
        return info;

      if ( info > 0 )
      {
        // There's been a convergence problem and some eigenvalues and eigenvectors
        // could not be calculated.
        // The converged eigenvalues are wr[info]...wr[n-1]; they are moved to the front.

        int ik = info;
        int idr = wr.Offset + ik;
        int idi = wi.Offset + ik;
        for ( int j = 0; j < n - ik; j++ )
        {
          wr.Data[ wr.Offset + j ] = wr.Data[ idr + j ];
          wi.Data[ wi.Offset + j ] = wi.Data[ idi + j ];
        }
        // Equals n - info; e.g. n = 10, info = 3 returns 7.
        return n - ( ik + 1 ) + 1;
      }
      return info;
    }


    public int GeneralEigDecomp(
      char balance, char jobvl, char jobvr, char sense,
      int n, FloatDataBlock a, int lda,
      FloatDataBlock wr, FloatDataBlock wi,
      FloatDataBlock vl, int ldvl,
      FloatDataBlock vr, int ldvr,
      FloatDataBlock rconde, FloatDataBlock rcondv )
    {
      // Allocate workspace.
      // The following is the minimal amount needed. More space can
      // make performance better. To do this automatically we'd need
      // a function something like sgeev_query_lwork.

      int lwork, liwork;
      liwork = 2 * n;
      // Sized from n alone: n = 10 gives 180 floats of work and 20 ints.
      lwork = n * (n + 8);
      float[] work = new float[ lwork ];
      int[] iwork = new int[ liwork ];

      int ilo, ihi, info;

      // scale and abnrm are outputs of the balancing step and are not passed back to the caller.
      float[] scale = new float[ n ];
      float abnrm;

      unsafe
      {
        fixed ( float* A = &a.Data[ a.Offset ], WR = &wr.Data[ wr.Offset ],
          WI = &wi.Data[ wi.Offset ], VR = &vr.Data[ vr.Offset ],
          VL = &vl.Data[ vl.Offset ], SCALE = &scale[ 0 ], RCONDE = &rconde.Data[ rconde.Offset ],
          RCONDV = &rcondv.Data[ rcondv.Offset ], work_ = &work[ 0 ] )
        fixed ( int* iwork_ = &iwork[ 0 ] )
        {
          SingleGeneralEigenExpert( &balance, &jobvl, &jobvr,
            &sense, &n, A, &lda, WR, WI, VL,
            &ldvl, VR, &ldvr, &ilo, &ihi,
            SCALE, &abnrm, RCONDE, RCONDV,
            work_, &lwork, iwork_, &info );
        }
      }

      if ( info < 0 )
        return info;


      if ( info > 0 )
      {
        // There's been a convergence problem and some eigenvalues and eigenvectors
        // could not be calculated.
        // The converged eigenvalues are wr[0]...wr[ilo-2] and wr[info]...wr[n-1]; the
        // second run is moved up behind the first.

        int ik = info;
        int idr = wr.Offset + ilo - 1;
        int idi = wi.Offset + ilo - 1;
        for ( int j = 0; j < n - info; j++ )
        {
          wr.Data[ idr + j ] = wr.Data[ wr.Offset + ik + j ];
          wi.Data[ idi + j ] = wi.Data[ wi.Offset + ik + j ];
        }
        // Example: ilo = 1, n = 10, info = 4 returns 6.
        return ( ilo - 1 ) + n - info;
      }

      return info;
    }

    #endregion

    #region Packed Format Matrices


    // see Kernel Head for doc comments

    public int SymmetricPackedEigDecomp(
      char jobz, char range,
      int n,
      FloatDataBlock ap,
      float vl, float vu,
      int il, int iu,
      float abstol,
      FloatDataBlock w,
      FloatDataBlock z, int ldz, int[] ifail )
    {
      // Allocate workspace.
      // The following is the minimal amount needed. More space can
      // make performance better. To do this automatically we'd need
      // a function something like ssysv_query_lwork used in the Lapack
      // case.
      int lwork;
      // Fixed sizes from n: n = 10 gives 80 floats of work and 50 ints.
      lwork = 8 * n;
      float[] work = new float[ lwork ];

      int[] iwork = new int[ 5 * n ];

      int info, m;

      // ap must hold the upper triangle in packed form.
      char uplo = 'U';
      unsafe
      {
        fixed ( float* AP = &ap.Data[ ap.Offset ], W = &w.Data[ w.Offset ],
          Z = &z.Data[ z.Offset ], WORK = &work[ 0 ] )
        fixed ( int* IFAIL = &ifail[ 0 ], IWORK = &iwork[ 0 ] )
        {
          SingleSymmetricPackedEigenExpert( &jobz, &range, &uplo, &n,
            AP, &vl, &vu, &il, &iu, &abstol,
            &m, W, Z, &ldz, WORK, IWORK, IFAIL, &info );
        }
      }

      // Only info leaves this method; the count m of eigenvalues found is not returned.
      return info;
    }

    #endregion

    #region BLAS

    // see Kernel Head for doc comments

    public void LowerTriangularProduct( int n, FloatDataBlock ap, int incap,
      FloatDataBlock x, int incx, FloatDataBlock y )
    {
      unsafe
      {
        int inc = 1;
        // y is written as n consecutive floats from y.Offset, one per packed row.
        fixed ( float* Y = &y.Data[ y.Offset ] )
        {
          float* iY = Y;

          int ipap = 0;
          for ( int j = 0; j < n; j++ )
          {
            // Rows of the packed triangle start at 0, 1, 3, 6, ... (row j at j*(j+1)/2 elements,
            // times incap), so adding j before each row moves to the start of row j.
            ipap += j;
            // Data chunk to calculate this element of the output
            int cap = DotNetBlas.AdjustVectorOffset( inc, incap,
              ap.Offset + ipap * incap );
            int cx = DotNetBlas.AdjustVectorOffset( inc, incx, x.Offset );



            // Pinned inside the loop because the start of the packed slice moves every row.
            fixed ( float* X = &x.Data[ cx ], AP = &ap.Data[ cap ] )
            {
              *iY = FloatDot( &inc, AP, &incap, X, &incx );

              iY++;
              // inc is also the dot-product length, so row j multiplies j+1 packed elements by the
              // first j+1 elements of x.
              inc++;
            }
          }
        }
      }
    }
    #endregion

    #region Tridiagonal Systems

    // see Kernel Head for doc comments

    public int TriDiagLUFact( int n,
      FloatDataBlock dl, FloatDataBlock d, FloatDataBlock du, FloatDataBlock du2,
      int[] ipvt )
    {
      unsafe
      {
        fixed ( float* DL = &dl.Data[ dl.Offset ], DD = &d.Data[ d.Offset ],
          DU = &du.Data[ du.Offset ], DU2 = &du2.Data[ du2.Offset ] )
        fixed ( int* IPVT = &ipvt[ 0 ] )
        {
          int info;
          // dl, d, du and du2 are overwritten with the LU factors; du2 receives the second
          // superdiagonal of U, so it must be allocated before this call.
          FloatGeneralTridiagFactor( &n, DL, DD, DU, DU2, IPVT, &info );
          // Between calls this class keeps ipvt in the shifted-down form; every later solve or
          // condition estimate shifts it up first and down again afterwards.
          DotNetBlas.AdjustIndicesDown( ipvt );
          return info;
        }
      }
    }



    public int SolveTriDiagFromLUFact( int n, int nrhs,
      FloatDataBlock dl, FloatDataBlock d, FloatDataBlock du, FloatDataBlock du2,
      int[] ipvt, FloatDataBlock b, int ldb )
    {
      // Pivots are shifted up before the native solve and back down after it, undoing the shift
      // done in TriDiagLUFact; both calls must stay, or the caller's ipvt is left in the wrong
      // form for the next call.
      DotNetBlas.AdjustIndicesUp( ipvt );
      unsafe
      {
        fixed ( float* DL = &dl.Data[ dl.Offset ], DD = &d.Data[ d.Offset ],
          DU = &du.Data[ du.Offset ], DU2 = &du2.Data[ du2.Offset ],
          B = &b.Data[ b.Offset ] )
        fixed ( int* IPVT = &ipvt[ 0 ] )
        {
          int info;
          char trans = 'N';
          FloatGeneralTridiagSolve( &trans, &n, &nrhs, DL, DD, DU, DU2, IPVT,
            B, &ldb, &info );
          DotNetBlas.AdjustIndicesDown( ipvt );
          return info;
        }
      }
    }


    public float CondNumberFromTriDiagLU( char norm, int n,
      FloatDataBlock dl, FloatDataBlock d, FloatDataBlock du, FloatDataBlock du2,
      int[] ipvt, float anorm )
    {
      DotNetBlas.AdjustIndicesUp( ipvt );
      // With n = 0 these arrays are empty and &work[0] throws IndexOutOfRangeException before the
      // native call; the other methods that size work from n behave the same.
      float[] work = new float[ 2 * n ]; // work array
      int[] iwork = new int[ n ];        // integer work array

      int info;
      float rcond;
      unsafe
      {
        fixed ( int* IPVT = &ipvt[ 0 ], IWORK = &iwork[ 0 ] )
        fixed ( float* DL = &dl.Data[ dl.Offset ], DD = &d.Data[ d.Offset ],
          DU = &du.Data[ du.Offset ], DU2 = &du2.Data[ du2.Offset ],
          WORK = &work[ 0 ] )
        {
          FloatGeneralTridiagCondition( &norm, &n, DL, DD, DU, DU2, IPVT, &anorm,
            &rcond, WORK, IWORK, &info );
        }
      }

      // Shifted back before info is checked, so ipvt is restored on the error path too.
      DotNetBlas.AdjustIndicesDown( ipvt );
      // A negative result is a negative info from an argument check; a reciprocal condition
      // estimate is never negative, so callers can tell the two apart.
      if ( info < 0 )
        return info;
      return rcond;
    }

    #endregion

    #region Tridiagonal Symmetric Positive Definite Systems

    // see Kernel Head for doc comments
    
    public int SymPDTriDiagFact(
      int n,
      FloatDataBlock d,
      FloatDataBlock e )
    {
      unsafe
      {
        fixed ( float* D = &d.Data[ d.Offset ], E = &e.Data[ e.Offset ] )
        {
          int info;
          // d and e are overwritten with the factor that the solve and condition methods below
          // expect.
          FloatPositiveTridiagFactor( &n, D, E, &info );
          return info;
        }
      }
    }


    public int SolveSymPDTriDiagFromFact(
      int n, int nrhs,
      FloatDataBlock d, FloatDataBlock e,
      FloatDataBlock b, int ldb )
    {
      unsafe
      {
        fixed ( float* D = &d.Data[ d.Offset ], E = &e.Data[ e.Offset ],
          B = &b.Data[ b.Offset ] )
        {

          int info;
          FloatPositiveTridiagSolve( &n, &nrhs, D, E, B, &ldb, &info );
          return info;
        }
      }
    }


    public float CondNumberFromSymPDTriDiagFact(
      int n,
      FloatDataBlock d, FloatDataBlock e,
      float anorm )
    {
      float[] work = new float[ n ];

      unsafe
      {
        fixed ( float* D = &d.Data[ d.Offset ], E = &e.Data[ e.Offset ],
          WORK = &work[ 0 ] )
        {
          int info;
          float rcond;
          FloatPositiveTridiagCondition( &n, D, E, &anorm, &rcond, WORK, &info );
          if ( info < 0 )
            return info;

          return rcond;
        }
      }
    }
    #endregion

    #region General Symmetric Positive Definite Systems in Packed Storage Mode

    // see Kernel Head for doc comments

    public int SymPDFact( int n, FloatDataBlock ap )
    {
      unsafe
      {
        fixed ( float* AP = &ap.Data[ ap.Offset ] )
        {
          int info;
          char uplo = 'U';
          // uplo 'U' must match the 'U' used by SolveSymPDFromFact, CondNumberFromSymPDFact and
          // InverseFromSymPDFact, since they all read this same packed factor.
          FloatPositivePackedFactor( &uplo, &n, AP, &info );
          return info;
        }
      }
    }


    public int SolveSymPDFromFact( int n, int nrhs,
      FloatDataBlock ap, FloatDataBlock b, int ldb )
    {
      unsafe
      {
        fixed ( float* AP = &ap.Data[ ap.Offset ], B = &b.Data[ b.Offset ] )
        {
          int info;
          char uplo = 'U';
          FloatPositivePackedSolve( &uplo, &n, &nrhs, AP, B, &ldb, &info );
          return info;
        }
      }
    }



    public float CondNumberFromSymPDFact( int n,
      FloatDataBlock ap, float anorm )
    {
      int info;
      char uplo = 'U';
      float rcond;

      float[] work = new float[ 3 * n ];
      int[] iwork = new int[ n ];

      unsafe
      {
        fixed ( float* AP = &ap.Data[ ap.Offset ], WORK = &work[ 0 ] )
        fixed ( int* IWORK = &iwork[ 0 ] )
        {
          FloatPositivePackedCondition( &uplo, &n, AP, &anorm, &rcond,
            WORK, IWORK, &info );
          if ( info < 0 )
            return info;

          return rcond;
        }
      }
    }



    public int InverseFromSymPDFact( int n, FloatDataBlock ap )
    {
      unsafe
      {
        fixed ( float* AP = &ap.Data[ ap.Offset ] )
        {
          int info;
          char uplo = 'U';
          FloatPositivePackedInverse( &uplo, &n, AP, &info );
          return info;
        }
      }
    }

    #endregion

    #region General Symmetric Matrices

      
    public int SymFact( int n, FloatDataBlock a, int[] ipiv )
    {
      unsafe
      {
        fixed ( float* A = &a.Data[ a.Offset ] )
        fixed( int* IPIV = &ipiv[0] )
        {
          char uplo = 'U';
          int info;
          // ipiv stays in native form here; SolveSymFromFact, CondNumberFromSymFact and
          // InverseFromSymFact pass it on unshifted, unlike the band and tridiagonal methods.
          FloatSymmetricPackedFactor( &uplo, &n, A, IPIV, &info );
          return info;
        }
      }
    }


    public int SolveSymFromFact( int n, int nrhs, FloatDataBlock ap,
      int[] ipiv, FloatDataBlock b, int ldb )
    {
      unsafe
      {
        fixed ( float* AP = &ap.Data[ ap.Offset ], B = &b.Data[ b.Offset ] )
        fixed ( int* IPIV = &ipiv[ 0 ] )
        {
          char uplo = 'U';
          int info;
          FloatSymmetricPackedSolve( &uplo, &n, &nrhs, AP, IPIV, B, &ldb,
            &info );
          return info;
        }
      }
    }
      


    public float CondNumberFromSymFact( int n, FloatDataBlock ap,
      int[] ipiv, float anorm )
    {

      float[] work = new float[ 2 * n ];
      int[] iwork = new int[ n ];
      unsafe
      {
        fixed ( float* AP = &ap.Data[ ap.Offset ], WORK = &work[ 0 ] )
        fixed ( int* IPIV = &ipiv[ 0 ], IWORK = &iwork[ 0 ] )
        {
          char uplo = 'U';
          int info;
          float rcond;
          FloatSymmetricPackedCondition( &uplo, &n, AP, IPIV, &anorm, &rcond,
              WORK, IWORK, &info );

          if ( info < 0 )
            return info;
          return rcond;
        }
      }
    }



    public int InverseFromSymFact( int n, FloatDataBlock ap, 
      int[] ipiv )
    {
      float[] work = new float[ n ];
      unsafe
      {
        fixed ( float* AP = &ap.Data[ ap.Offset ], WORK = &work[ 0 ] )
        fixed ( int* IPIV = &ipiv[ 0 ] )
        {
          char uplo = 'U';
          int info;
          FloatSymmetricPackedInverse( &uplo, &n, AP, IPIV, WORK, &info );
          return info;
        }
      }
    }

    #endregion

    #region Band Matrices

    /// <summary>
    /// Computes an LU factorization with partial pivoting of an m X n band matrix.
    /// </summary>
    /// <param name="m">In: Number rows.</param>
    /// <param name="n">In: Number columns.</param>
    /// <param name="kl">In: Number of subdiagonals.</param>
    /// <param name="ku">In: Number of superdiagonals.</param>
    /// <param name="ab">
    /// In: <paramref name="ldab"/> X <paramref name="n"/> matrix columns contain
    /// <paramref name="ab"/>.
    /// Out: Factorization.
    /// </param>
    /// <param name="ldab">
    /// In: Leading dimension of <paramref name="ab"/> (
    /// <paramref name="ldab"/> must be &gt;= 2*<paramref name="kl"/> + <paramref name="ku"/> + 1).
    /// </param>
    /// <param name="ipiv">
    /// Out: Pivot indices
    /// </param>
    /// <returns>
    /// info:
    ///    = 0:  successful exit
    /// </returns>
    public int BandedFact( int m, int n, int kl, int ku, FloatDataBlock ab,
      int ldab, int[] ipiv )
    {
      unsafe
      {
        fixed ( float* AB = &ab.Data[ ab.Offset ] )
        fixed( int* IPIV = &ipiv[ 0 ])
        {
          int info;
          BandLuFactor( &m, &n, &kl, &ku, AB, &ldab, IPIV, &info );
          // Same pivot convention as TriDiagLUFact; SolveFromBandFact and CondNumberFromBandFact
          // undo and redo this shift.
          DotNetBlas.AdjustIndicesDown( ipiv );
          return info;
        }
      }
    }


    /// <summary>
    /// Solves a system with a band matrix using the LU factorization computed by
    /// BandedFact().
    /// </summary>
    /// <param name="trans">
    /// In: Specifies the form of the system of equations.
    /// </param>
    /// <param name="n">In: Number rows/columns of band matrix ab.</param>
    /// <param name="kl">In: Number of subdiagonals.</param>
    /// <param name="ku">In: Number of superdiagonals.</param>
    /// <param name="nrhs">In: Number of right hand sides.</param>
    /// <param name="ab">
    /// In: Band matrix.
    /// </param>
    /// <param name="ldab">
    /// In: Leading dimension of <paramref name="ab"/> (
    /// <paramref name="ldab"/> must be &gt;= 2*<paramref name="kl"/> + <paramref name="ku"/> + 1).
    /// </param>
    /// <param name="ipiv">
    /// In: Pivot indices.
    /// </param>
    /// <param name="b">
    /// In/Out: RHS <paramref name="b"/> on input, solution x on output
    /// </param>
    /// <param name="ldb">
    /// In: Leading dimension of <paramref name="b"/> (<paramref name="ldb"/> must
    /// be &gt;= <paramref name="n"/>).
    /// </param>
    /// <returns>
    /// info:
    ///    = 0:  successful exit
    /// </returns>
    public int SolveFromBandFact( char trans, int n, int kl, int ku, int nrhs,
      FloatDataBlock ab, int ldab, int[] ipiv, FloatDataBlock b, int ldb )
    {
      DotNetBlas.AdjustIndicesUp( ipiv );
      unsafe
      {
        fixed ( float* AB = &ab.Data[ ab.Offset ], B = &b.Data[ b.Offset ] )
        fixed ( int* IPIV = &ipiv[ 0 ] )
        {
          int info;
          BandLuSolve( &trans, &n, &kl, &ku, &nrhs, AB, &ldab,
            IPIV, B, &ldb, &info );
          DotNetBlas.AdjustIndicesDown( ipiv );
          return info;
        }
      }
    }



    public float CondNumberFromBandFact( char norm, int n, int kl, int ku,
      FloatDataBlock ab, int ldab, int[] ipiv, float anorm )
    {
      DotNetBlas.AdjustIndicesUp( ipiv );
      float[] work = new float[ 3 * n ];
      int[] iwork = new int[ n ];

      unsafe
      {
        fixed ( float* AB = &ab.Data[ ab.Offset ], WORK = &work[ 0 ] )
        fixed ( int* IPIV = &ipiv[ 0 ], IWORK = &iwork[ 0 ] )
        {
          float rcond;
          int info;

          BandLuConditionEstimate( &norm, &n, &kl, &ku, AB, &ldab, IPIV,
            &anorm, &rcond, WORK, IWORK, &info );
          // Restored before info is checked, so an argument error still leaves ipiv in its stored
          // form.
          DotNetBlas.AdjustIndicesDown( ipiv );

          if ( info < 0 )
            return info;

          return rcond;
        }
      }
    }


    // See kernel head for documentation
    public int SymPDBandFact( int n, int kd, FloatDataBlock ab, int ldab )
    {
      unsafe
      {
        fixed ( float* AB = &ab.Data[ ab.Offset ] )
        {
          int info;
          char uplo = 'U';
          // The factor is kept in the upper band, which SolveFromSymPDBandFact and
          // CondNumberFromSymPDBandFact read with the same uplo.
          BandCholeskyFactor( &uplo, &n, &kd, AB, &ldab, &info );
          return info;
        }
      }
    }

    public int SolveFromSymPDBandFact( int n, int kd, int nrhs, FloatDataBlock ab,
      int ldab, FloatDataBlock b, int ldb )
    {
      unsafe
      {
        fixed ( float* AB = &ab.Data[ ab.Offset ], B = &b.Data[ b.Offset ] )
        {
          int info;
          char uplo = 'U';
          BandCholeskySolve( &uplo, &n, &kd, &nrhs, AB, &ldab, B, &ldb,
            &info );
          return info;
        }
      }
    }

    // See kernel head for documentation
    public float CondNumberFromSymPDBandFact( int n, int kd, FloatDataBlock ab,
      int ldab, float anorm )
    {
      float[] work = new float[ 3 * n ];
      int[] iwork = new int[ n ];
      unsafe
      {
        fixed ( int* IWORK = &iwork[ 0 ] )
        fixed ( float* AB = &ab.Data[ ab.Offset ], WORK = &work[ 0 ] )
        {
          int info;
          float rcond;
          char uplo = 'U';
          SymmetricBandConditionEstimate( &uplo, &n, &kd, AB, &ldab, &anorm,
            &rcond, WORK, IWORK, &info );
          if ( info < 0 )
            return info;
          return rcond;
        }
      }
    }
    #endregion

    #region QR Decomposition

    // See kernel head for documentation

    public int QRDecomp( int m, int n, FloatDataBlock a, int lda,
      FloatDataBlock tau )
    {
      // Calculate optimum work size
      float[] sizeInfo = new float[ 1 ];
      // An lwork of -1 makes the first call only report the optimal workspace size in sizeInfo[0];
      // the second call does the work with a buffer of that size.
      int lwork = -1;
      int info;
      unsafe
      {
        fixed ( float* A = &a.Data[ a.Offset ], TAU = &tau.Data[ tau.Offset ],
          SIZEINFO = &sizeInfo[ 0 ] )
        {
          QrFactor( &m, &n, A, &lda, TAU, SIZEINFO, &lwork, &info );
        }
      }

      // The size comes back as a float and is truncated to int.
      lwork = (int) sizeInfo[ 0 ];

      float[] work = new float[ lwork ];
      unsafe
      {
        fixed ( float* A = &a.Data[ a.Offset ], TAU = &tau.Data[ tau.Offset ],
          WORK = work )
        {
          QrFactor( &m, &n, A, &lda, TAU, WORK, &lwork, &info );
        }
      }

      return info;
    }

    // See kernel head for documentation

    public int QRDecompWithPivoting( int m, int n, FloatDataBlock a, int lda,
      int[] jpvt, FloatDataBlock tau )
    {
      // Calculate optimum work size
      float[] sizeInfo = new float[ 1 ];
      int lwork = -1;
      int info;
      unsafe
      {
        fixed ( float* A = &a.Data[ a.Offset ], TAU = &tau.Data[ tau.Offset ],
          SIZEINFO = &sizeInfo[ 0 ] )
        fixed ( int* JPVT = &jpvt[ 0 ] )
        {
          QrPivotedFactor( &m, &n, A, &lda, JPVT, TAU, SIZEINFO,
            &lwork, &info );
        }
      }

      lwork = (int) sizeInfo[ 0 ];

      float[] work = new float[ lwork ];
      unsafe
      {
        fixed ( float* A = &a.Data[ a.Offset ], TAU = &tau.Data[ tau.Offset ],
          WORK = &work[ 0 ] )
        fixed ( int* JPVT = &jpvt[ 0 ] )
        {
          QrPivotedFactor( &m, &n, A, &lda, JPVT, TAU, WORK,
            &lwork, &info );
        }
      }

      // Shifted only after the call, so jpvt ends in the same form as the other pivot arrays this
      // class returns.
      DotNetBlas.AdjustIndicesDown( jpvt );
      return info;
    }


    // See kernel head for documentation

    public int MultiplyByQFromQR( char side, char trans, int m, int n, int k,
      FloatDataBlock a, int lda, FloatDataBlock tau, FloatDataBlock c, int ldc )
    {
      // This workspace is not queried but fixed at max(m, n) times complexFactor; e.g. m = 100, n
      // = 30 gives 6400 floats.
      int lwork = Math.Max( m, n ) * complexFactor;
      float[] work = new float[ lwork ];

      unsafe
      {
        fixed ( float* A = &a.Data[ a.Offset ], TAU = &tau.Data[ tau.Offset ],
          C = &c.Data[ c.Offset ], WORK = &work[ 0 ] )
        {
          int info;
          QrApplyQ( &side, &trans, &m, &n, &k, A,
            &lda, TAU, C, &ldc, WORK, &lwork, &info );
          return info;
        }
      }
    }


    // See kernel head for documentation

    public int GetQFromQR( int m, int n, int k, FloatDataBlock a, int lda,
      FloatDataBlock tau )
    {
      // Calculate optimum work size
      float[] sizeInfo = new float[ 1 ];
      int lwork = -1;
      int info;
      unsafe
      {
        fixed ( float* A = &a.Data[ a.Offset ], TAU = &tau.Data[ tau.Offset ],
          SIZEINFO = &sizeInfo[ 0 ] )
        {
          QrFormQ( &m, &n, &k, A, &lda, TAU, SIZEINFO,
            &lwork, &info );
        }
      }

      lwork = (int) sizeInfo[ 0 ];

      float[] work = new float[ lwork ];
      unsafe
      {
        fixed ( float* A = &a.Data[ a.Offset ], TAU = &tau.Data[ tau.Offset ],
          WORK = &work[ 0 ] )
        {
          QrFormQ( &m, &n, &k, A, &lda, TAU, WORK,
            &lwork, &info );
        }
      }

      return info;
    }
    #endregion

    #region Singular Value Decomposition

    // See kernel head for documenttion

    public int SVDFromGeneralDC( char jobz, int m, int n,
      FloatDataBlock a, int lda,
      FloatDataBlock s,
       FloatDataBlock u, int ldu,
      FloatDataBlock vt, int ldvt )
    {
      int distinctMin = ( m < n ) ? m : n;
      int[] iwork = new int[ distinctMin * 8 ];

      unsafe
      {
        // DGESDD requires valid pointers even for unused singular vectors
        // specified by user.
        fixed ( float* U = &u.Data[ u.Offset ], VT = &vt.Data[ vt.Offset ],
          A = &a.Data[ a.Offset ], S = &s.Data[ s.Offset ] )
        fixed ( int* IWORK = &iwork[ 0 ] )
        {
          // u and vt are pinned whatever jobz is, so each must still have an element at its offset
          // even when no vectors are wanted.
          if ( jobz == 'N' || jobz == 'n' )
          {
            ldu = 1;
            ldvt = 1;
          }

          int lwork = -1;
          double[] tmpWork = new double[ 1 ];
          int info;
          // Every matrix pointer in this call is null, so it must remain a size query with lwork =
          // -1; the count it reports sizes the float buffer below.
          fixed ( double* TMP = tmpWork )
          {
            double* X = null;
            SingularValueDecomposition( &jobz, &m, &n, X, &lda, X,
              X, &ldu, X, &ldvt, TMP, &lwork, IWORK, &info );
          }
          lwork = (int)tmpWork[ 0 ];

          float[] work = new float[ lwork ];

          fixed ( float* WORK = work )
          {
            SvdDivideConquer( &jobz, &m, &n, A, &lda, S, U, &ldu, VT, &ldvt, WORK, &lwork,
            IWORK, &info );
          }

          return info;
        }
      }
    }

    // See kernel head for documenttion

    public int SVDFromGeneral( char jobu, char jobvt, int m, int n,
      FloatDataBlock a, int lda,
      FloatDataBlock s,
      FloatDataBlock u,
      int ldu,
      FloatDataBlock vt, int ldvt )
    {
      unsafe
      {
        // These Lapack subroutines require valid vectors even if the user
        // doesn't want singular vectors. Therefore we assign these
        // pointers to valid memory. We also change ldu and ldvt to
        // '1' to insure Lapack doesn't use U or VT.


        fixed ( float* U = &u.Data[ u.Offset ], VT = &vt.Data[ vt.Offset ],
          A = &a.Data[ a.Offset ], S = &s.Data[ s.Offset ] )
        {
          switch ( jobu )
          {
            case 'N':
            case 'n':
            // With 'O' the vectors are written over a instead of u, so u is unused in that case as
            // well and the same dummy leading dimension applies.
            case 'O':
            case 'o':
              ldu = 1;  // Set ldu to a dummy value so memory for U won't be
              // accessed if jobu = 'N'.
              break;
          }
          switch ( jobvt )
          {
            case 'N':
            case 'n':
            case 'O':
            case 'o':
              ldvt = 1;  // Set ldvt to a dummy value so memory for vt won't be
              // accessed if jobvt = 'N'.
              break;
          }
          // The size query runs with the real pinned arrays and the adjusted leading dimensions,
          // so both calls see the same arguments apart from lwork.
          int lwork = -1;
          float[] tmpWork = new float[ 1 ];
          int info;
          fixed ( float* TMP = tmpWork )
          {
            Svd( &jobu, &jobvt, &m, &n, A, &lda, S, U,
              &ldu, VT, &ldvt, TMP, &lwork, &info );
          }
          lwork = (int)tmpWork[ 0 ];

          float[] work = new float[ lwork ];


          fixed ( float* WORK = &work[ 0 ] )
          {
            Svd( &jobu, &jobvt, &m, &n, A, &lda,
              S, U, &ldu, VT, &ldvt, WORK, &lwork, &info );
          }

          return info;
        }
      }
    }

    #endregion

    #region Generalized SVD

    public int GeneralizedSVD( char jobu, char jobv, char jobq,
      int m, int n, int p,
      float[] a, float[] b,
      int lda, int ldb, int ldu, int ldv, int ldq,
      ref int k, ref int l,
      float[] alpha, float[] beta,
      float[] u, float[] v, float[] q )
    {

      // Workspace is max(3n, m, p) + n; e.g. m = 6, n = 4, p = 2 gives 16 floats.
      int lwork = Math.Max( 3 * n, Math.Max( m, p ) ) + n;
      float[] work = new float[ lwork ];

      // At least one element, so &iwork[0] is valid when n is 0.
      int[] iwork = new int[ Math.Max( 1, n ) ];

      unsafe
      {
        fixed ( float* WORK = &work[ 0 ] )
        fixed ( float* A = &a[ 0 ], B = &b[ 0 ] )
        fixed ( float* U = &u[ 0 ], V = &v[ 0 ], Q = &q[ 0 ], ALPHA = &alpha[ 0 ],
          BETA = &beta[ 0 ] )
        fixed ( int* K = &k, L = &l, IWORK = &iwork[ 0 ] )
        {
          int info = 0;
          // k and l are ref parameters that may live inside a movable object, so they are pinned;
          // the native routine writes both through these pointers.
          SingleGeneralizedSVD( &jobu, &jobv, &jobq, &m, &n, &p,
            K, L, A, &lda, B, &ldb, ALPHA, BETA, U, &ldu, V, &ldv,
            Q, &ldq, WORK, IWORK, &info );
          return info;
        }
      }
    }

    #endregion

    #region Matrix Inversion

    // see Kernel Head for doc comments

    public int SolvePackedUpperTriSystem( int n, int nrhs, FloatDataBlock ap, FloatDataBlock b,
      int ldb )
    {
      unsafe
      {
        fixed ( float* AP = &ap.Data[ ap.Offset ], B = &b.Data[ b.Offset ] )
        {
          char uplo = 'U';
          char trans = 'N';
          char diag = 'N';
          int info;
          TriangularPackedSolve( &uplo, &trans, &diag, &n, &nrhs,
            AP, B, &ldb, &info );
          return info;
        }
      }
    }


    public int SolvePackedLowerTriSystem( int n, int nrhs, FloatDataBlock ap, FloatDataBlock b,
      int ldb )
    {
      unsafe
      {
        fixed ( float* AP = &ap.Data[ ap.Offset ], B = &b.Data[ b.Offset ] )
        {
          char uplo = 'U';
          // A lower triangle packed row by row has the same layout as its transpose packed upper
          // by column, so 'U' with trans 'T' solves with the lower matrix.
          char trans = 'T';
          char diag = 'N';
          int info;
          TriangularPackedSolve( &uplo, &trans, &diag, &n, &nrhs,
            AP, B, &ldb, &info );
          return info;
        }
      }
    }


    public int InverseOfPackedUpperTriSystem( int n, FloatDataBlock ap )
    {
      unsafe
      {
        fixed ( float* AP = &ap.Data[ ap.Offset ] )
        {
          char uplo = 'U';
          char diag = 'N';
          int info;
          TriangularPackedInverse( &uplo, &diag, &n, AP, &info );
          return info;
        }
      }
    }


    public int InverseOfPackedLowerTriSystem( int n, FloatDataBlock ap )
    {
      unsafe
      {
        fixed ( float* AP = &ap.Data[ ap.Offset ] )
        {
          // Same layout rule as SolvePackedLowerTriSystem: inverting the upper transpose in place
          // leaves the transpose of the lower inverse, which is the lower inverse read row by row.
          char uplo = 'U';
          char diag = 'N';
          int info;
          TriangularPackedInverse( &uplo, &diag, &n, AP, &info );
          return info;
        }
      }
    }
    #endregion


    #region Norms

    public float ConditionNumOfPackedLowerTriMat( char norm, int n, FloatDataBlock ap )
    {
      float[] work = new float[ 3 * n ];
      int[] iwork = new int[ n ];

      unsafe
      {
        fixed ( float* AP = &ap.Data[ ap.Offset ], WORK = &work[ 0 ] )
        fixed ( int* IWORK = &iwork[ 0 ] )
        {
          // The packed lower matrix is read as its upper transpose, as in the solve and inverse
          // above.
          char uplo = 'U';
          char diag = 'N';
          int info;
          float rcond;

          TriangularPackedConditionEstimate( &norm, &uplo, &diag, &n, AP, &rcond,
            WORK, IWORK, &info );

          if ( info < 0 )
            return -info;

          return rcond;
        }
      }
    }
    #endregion

    #endregion
  }
  #endregion
}
