/*
 * Wraps native linear-algebra routines for triangular, general, symmetric, positive definite,
 * tridiagonal and band matrices, plus Schur and QR decompositions, behind the IMatrixKernel
 * interface. Each method pins the arrays behind its arguments, starting at each data block's
 * Offset. It then allocates any scratch buffers, passes every argument to the native routine by
 * pointer, and returns the routine's info status or an estimate. Several methods call their
 * routine twice: first with a work length of -1 and a one-element buffer to learn the size it
 * wants from work[0], then with a buffer of that size. Pivot arrays from the tridiagonal, band and
 * pivoted QR factorizations are shifted down to 0-based after factoring; the tridiagonal and band
 * solve and estimate methods shift them up around each native call. The two general eigenvalue
 * methods move converged eigenvalues to the front when some fail and return how many were moved.
 */
using System;
using CenterSpace.NMath.Core;
using CenterSpace.NMath.Matrix;
using CenterSpace.NMath.Native;

namespace CenterSpace.NMath.Kernel
{
   public partial class MatrixDotNetBlas : KernelBase, IMatrixKernel
   {
      #region IMatrixKernel Members

      /// <summary>
      /// Estimates the reciprocal condition number of an n-by-n upper triangular matrix with a
      /// non-unit diagonal, stored in packed form in ap; norm selects the norm used. It allocates
      /// 3n floats and n ints of scratch on each call.
      /// </summary>
      public float ConditionNumOfPackedUpperTriMat(char norm, int n,
         FloatDataBlock ap)
      {
         float[] work = new float[3 * n];
         int[] iWork = new int[n];
         int info;
         float rcond;

         unsafe
         {
            // The fixed statements pin work and iWork at index 0, so n must be at least 1; pinning
            // the first element of an empty array throws IndexOutOfRangeException.
            fixed (float* pAp = &ap.Data[ap.Offset])
            fixed (float* pWork = &work[0])
            fixed (int* pIWork = &iWork[0])
            {
               char uplo = 'U';
               char diag = 'N';
               TriangularPackedConditionEstimate(&norm, &uplo, &diag, &n, pAp, &rcond,
                  pWork, pIWork, &info);
               // Unlike the double-precision estimates below, a negative info is returned here
               // with its sign flipped, in place of rcond.
               return info < 0 ? -info : rcond; // special return values
            }
         }
      }


      /// <summary>
      /// Runs the native least-squares solver on plain arrays rather than data blocks. a (m by n,
      /// leading dimension lda) and b (nrhs columns, leading dimension ldb) are pinned from index
      /// 0, and trans picks a or its transpose. b receives the results in place.
      /// </summary>
      public int GeneralLinearLeastSq(char trans, int m, int n, int nrhs, 
         double[] a, int lda, double[] b, int ldb)
      {
         // query for optimal work space
         int info;
         unsafe
         {
            fixed (double* pA = &a[0], pB = &b[0])
            {
               // A work length of -1 makes this first call only report the buffer size it needs in
               // work[0]; the real solve happens in the second call.
               int lwork = -1;
               double[] work = new double[1];
               fixed (double* pWork = &work[0])
               {
                  LeastSquaresSolve(&trans, &m, &n, &nrhs, pA, &lda,
                     pB, &ldb, pWork, &lwork, &info);
               }

               // The size arrives as a double and is truncated to int; for example, 132.0 yields a
               // 132-element buffer for the second call.
               lwork = (int)work[0];
               work = new double[lwork];
               fixed (double* pWork = &work[0])
               {
                  LeastSquaresSolve(&trans, &m, &n, &nrhs, pA, &lda,
                     pB, &ldb, pWork, &lwork, &info);
               }
               // Only the second call's info reaches the caller, because the query's info is
               // overwritten.
               return info;
            }
         }   
      }

      /// <summary>
      /// Computes eigenvalues of the general n-by-n matrix a into wr and wi, with eigenvector
      /// output in vl and vr as jobvl and jobvr request. It goes through the current bridge kernel
      /// with a fixed work size of 4n and makes no size query. The cast throws InvalidCastException
      /// if that kernel is not a BridgeKernel.
      /// </summary>
      public int EigDecompNoPreCondition(
         char jobvl, char jobvr, int n, DoubleDataBlock a, int lda,
         DoubleDataBlock wr, DoubleDataBlock wi, 
         DoubleDataBlock vl, int ldvl, DoubleDataBlock vr, int ldvr)
      {
         int optWorkSize = 4 * n;
         double[] work = new double[optWorkSize];
         int info;
         unsafe
         {
            // vl and vr are pinned at their offsets whatever jobvl and jobvr say, so each block
            // needs at least one element at its Offset even when no vectors are wanted.
            fixed (double* pA = &a.Data[a.Offset])
            fixed (double* pWR = &wr.Data[wr.Offset])
            fixed (double* pWI = &wi.Data[wi.Offset])
            fixed (double* pVR = &vr.Data[vr.Offset])
            fixed (double* pVL = &vl.Data[vl.Offset])
            fixed (double* pWork = &work[0])
            {
               ((BridgeKernel)BridgeManager.Instance.CurrentBridgeKernel).DoubleEigen(
                  &jobvl, &jobvr, &n, pA, &lda, pWR, pWI, pVL,
                  &ldvl, pVR, &ldvr, pWork, &optWorkSize, &info);
               // A zero info returns 0 untouched; a negative info is returned as is, with wr and
               // wi left as the routine wrote them.
               if (info > 0)
               {
                  // Not all eigenvalues converged.  Eigenvalues that have
                  // converged are entries info+1, ..., n.
                  int newZeroIndex = info;
                  int wrOldZero = wr.Offset + newZeroIndex;
                  int wiOldZero = wi.Offset + newZeroIndex;
                  // Worked example: with n = 5 and info = 2, entries 2, 3 and 4 of wr and wi move
                  // to positions 0, 1 and 2, relative to each Offset. Copying upward is sound
                  // despite the overlap because every source index lies ahead of its destination.
                  for (int ii = 0; ii < n - newZeroIndex; ii++)
                  {
                     wr.Data[wr.Offset + ii] = wr.Data[wrOldZero + ii];
                     wi.Data[wi.Offset + ii] = wi.Data[wiOldZero + ii];
                  }

                  // The positive info becomes the count of converged eigenvalues now at the front;
                  // for n = 5 and info = 2 the method returns 3. Entries after them keep stale
                  // values.
                  info = n - (info + 1) + 1; // shifted range is 1 to n-info
               }
               return info;
            }
         }
      }


      /// <summary>
      /// Expert eigenvalue driver. Besides wr, wi, vl and vr, it fills rconde and rcondv with
      /// condition estimates as sense requests, and balance chooses any balancing. Work is sized
      /// n(n + 8) doubles plus 2n ints with no size query; for n = 4 that is 48 doubles and 8 ints.
      /// </summary>
      public int GeneralEigDecomp(char balance, char jobvl, char jobvr, char sense,
         int n, DoubleDataBlock a, int lda, DoubleDataBlock wr, DoubleDataBlock wi, 
         DoubleDataBlock vl, int ldvl, DoubleDataBlock vr, int ldvr, 
         DoubleDataBlock rconde, DoubleDataBlock rcondv)
      {
         int optWorkSize = n * (n + 8);  

         double[] work = new double[optWorkSize];
         int leftIndex;
         int rightIndex;
         // scale must hold n entries for the balancing factors the routine writes, even though
         // they are never passed back.
         double[] scale = new double[n];
         double abnrm;
         int info;
         int nTwice = 2 * n;
         int[] iWork = new int[nTwice];

         unsafe
         {
            fixed (double * pA = &a.Data[a.Offset])
            fixed (double* pWR = &wr.Data[wr.Offset])
            fixed (double* pWI = &wi.Data[wi.Offset])
            fixed (double* pVR = &vr.Data[vr.Offset])
            fixed (double* pVL = &vl.Data[vl.Offset])
            fixed (double* pRConde = &rconde.Data[rconde.Offset])
            fixed (double* pRCondv = &rcondv.Data[rcondv.Offset])
            fixed (double* pWork = &work[0])
            fixed (double* pScale = &scale[0])
            fixed (int* pIWork = &iWork[0])
            {
               // leftIndex and rightIndex receive the balancing range; leftIndex is used below to
               // place the converged eigenvalues. scale and abnrm receive balancing output that is
               // not returned.
               EigenDecompositionExpert(
                  &balance, &jobvl, &jobvr, &sense, &n, 
                  pA, &lda, 
                  pWR, pWI, pVL, &ldvl, pVR, &ldvr, 
                  &leftIndex, &rightIndex, pScale, &abnrm,
                  pRConde, pRCondv,
                  pWork, &optWorkSize, pIWork, &info);
               if (info > 0)
               {
                  // Not all eigenvalues converged.  Eigenvalues that have
                  // converged are entries 1, ..., leftIndex - 1 and info + 1,
                  // ..., n; the second run is moved up behind the first.
                  int begE = info; // offset into eigenvalue arrays
                  // leftIndex is 1-based, so the moved run starts at offset leftIndex - 1. With
                  // leftIndex = 2 it starts at offset 1, directly after the one converged entry at
                  // offset 0.
                  int begWR = wr.Offset + leftIndex - 1;
                  int begWI = wi.Offset + leftIndex - 1;
                  // Copies n - info entries starting at offset info; with n = 6 and info = 3,
                  // entries 3 to 5 go to offsets 1 to 3.
                  for (int ii = 0; ii < n - info; ii++)
                  {
                     wr.Data[begWR + ii] = wr.Data[wr.Offset + begE + ii];
                     wi.Data[begWI + ii] = wi.Data[wi.Offset + begE + ii];
                  }

                  // Worked example: n = 6, leftIndex = 2 and info = 3 return 1 + 3 = 4.
                  info = leftIndex - 1 + n - info;
               }
               return info;
            }
         }
      }


      /// <summary>
      /// Computes selected eigenvalues of a symmetric matrix in upper packed storage ap into w, and
      /// eigenvectors into z with leading dimension ldz when jobz asks. range, together with the
      /// double bounds vl and vu or the indices il and iu, limits which eigenvalues are wanted;
      /// abstol is the tolerance. Scratch is 8n doubles and 5n ints.
      /// </summary>
      public int SymmetricPackedEigDecomp(char jobz, char range, int n, 
         DoubleDataBlock ap, double vl, double vu, int il, int iu, 
         double abstol, DoubleDataBlock w, DoubleDataBlock z, int ldz, 
         int[] ifail)
      {
         int eightN = 8 * n;
         double[] work = new double[eightN];
         int fiveN = 5 * n;
         int[] iWork = new int[fiveN];
         // numFound receives how many eigenvalues were found, but it is not passed back; callers
         // see only info.
         int numFound, info;
         char uplo = 'U';
         
         unsafe
         {
            fixed (double * pAp = &ap.Data[ap.Offset])
            fixed (double* pW = &w.Data[w.Offset])
            fixed (double* pZ = &z.Data[z.Offset])
            fixed (double* pWork = &work[0])
            fixed (int* pIfail = &ifail[0])
            fixed (int* pIWork = &iWork[0])
            {
               SymmetricPackedEigenDriver(
                  &jobz, &range, &uplo, &n, pAp, &vl, &vu, 
                  &il, &iu, &abstol, &numFound, pW, pZ,
                  &ldz, pWork, pIWork, pIfail, &info);
               return info;
            }
         }
      }


      /// <summary>
      /// Factors a general tridiagonal matrix given by sub-diagonal dl, diagonal d and
      /// super-diagonal du, filling du2 and ipvt. These five arrays form the input that
      /// SolveTriDiagFromLUFact and CondNumberFromTriDiagLU expect.
      /// </summary>
      public int TriDiagLUFact(int n, DoubleDataBlock dl,
           DoubleDataBlock d, DoubleDataBlock du, DoubleDataBlock du2,
           int[] ipvt)
      {
         unsafe
         {
            fixed (double* pDL = &dl.Data[dl.Offset])
            fixed (double* pD = &d.Data[d.Offset])
            fixed (double* pDU = &du.Data[du.Offset])
            fixed (double* pDU2 = &du2.Data[du2.Offset])
            fixed (int* pIpvt = &ipvt[0])
            {
               int info;
               GeneralTridiagonalFactor(&n, pDL, pD, pDU, pDU2, pIpvt, &info);
               // Shifts pivots down to 0-based, so a native pivot of 1 is stored as 0. The solve
               // and estimate methods shift them back up before their native calls, so callers
               // must leave ipvt in this form between calls.
               DotNetBlas.AdjustIndicesDown(ipvt);
               return info;
            }
         }
      }


      public int SolveTriDiagFromLUFact(int n, int nrhs, DoubleDataBlock dl, DoubleDataBlock d, DoubleDataBlock du,
         DoubleDataBlock du2, int[] ipvt, DoubleDataBlock b, int ldb)
      {
         // Restores the 1-based pivots the native routine reads. The change is made in place on
         // the caller's array, so ipvt must not be in use elsewhere during the call.
         DotNetBlas.AdjustIndicesUp(ipvt);
         unsafe
         {
            fixed (double* pDL = &dl.Data[dl.Offset])
            fixed (double* pD = &d.Data[d.Offset])
            fixed (double* pDU = &du.Data[du.Offset])
            fixed (double* pDU2 = &du2.Data[du2.Offset])
            fixed (double* pB = &b.Data[b.Offset])
            fixed (int* pIpvt = &ipvt[0])
            {
               int info;
               char trans = 'N';
               // 'N' solves with the factored matrix itself, not its transpose; b holds nrhs
               // right-hand sides with leading dimension ldb and receives the solutions.
               GeneralTridiagonalSolve(&trans, &n, &nrhs, pDL, pD, pDU, pDU2,
                  pIpvt, pB, &ldb, &info);
               // Shifting back down returns ipvt to the form the caller passed in, ready for the
               // next solve or estimate.
               DotNetBlas.AdjustIndicesDown(ipvt);
               return info;
            }
         }
      }


      /// <summary>
      /// Estimates the reciprocal condition number from the tridiagonal factors; anorm is supplied
      /// by the caller as the chosen norm of the unfactored matrix. Pivots are shifted up and down
      /// around the call like the solve, with 2n doubles and n ints of scratch.
      /// </summary>
      public double CondNumberFromTriDiagLU(char norm, int n, DoubleDataBlock dl,
           DoubleDataBlock d, DoubleDataBlock du, DoubleDataBlock du2,
           int[] ipvt, double anorm)
      {
         double[] work = new double[2 * n];
         int[] iWork = new int[n];
         int info;
         double rcond;
         DotNetBlas.AdjustIndicesUp(ipvt);
         unsafe
         {
            fixed (int* pIpvt = &ipvt[0])
            fixed (int* pIWork = &iWork[0])
            fixed (double* pDL = &dl.Data[dl.Offset])
            fixed (double* pD = &d.Data[d.Offset])
            fixed (double* pDU = &du.Data[du.Offset])
            fixed (double* pDU2 = &du2.Data[du2.Offset])
            fixed (double* pWork = &work[0])
            {
               GeneralTridiagonalConditionEstimate(&norm, &n, pDL, pD, pDU, pDU2, pIpvt,
                  &anorm, &rcond, pWork, pIWork, &info);
               DotNetBlas.AdjustIndicesDown(ipvt);
               // A negative info is returned as a negative double; otherwise rcond is returned.
               return info < 0 ? info : rcond; // special return values
            }
         }
      }



      /// <summary>
      /// Factors a symmetric positive definite tridiagonal matrix from diagonal d and off-diagonal
      /// e with no pivot array. The factored d and e feed SolveSymPDTriDiagFromFact and
      /// CondNumberFromSymPDTriDiagFact.
      /// </summary>
      public int SymPDTriDiagFact(int n, DoubleDataBlock d,
         DoubleDataBlock e)
      {
         unsafe
         {
            fixed (double* pD = &d.Data[d.Offset])
            fixed (double* pE = &e.Data[e.Offset])
            {
               int info;
               PositiveDefiniteTridiagonalFactor(&n, pD, pE, &info);
               return info;
            }
         }
      }


      public int SolveSymPDTriDiagFromFact(int n, int nrhs, 
         DoubleDataBlock d, DoubleDataBlock e, DoubleDataBlock b, int ldb)
      {
         unsafe
         {
            fixed (double* pD = &d.Data[d.Offset])
            fixed (double* pE = &e.Data[e.Offset])
            fixed (double* pB = &b.Data[b.Offset])
            {
               int info;
               // b holds nrhs right-hand sides with leading dimension ldb and is overwritten with
               // the solutions.
               PositiveDefiniteTridiagonalSolve(&n, &nrhs, pD, pE, pB, &ldb, &info);
               return info;
            }
         }
      }


      /// <summary>
      /// Estimates the reciprocal condition number from the factored d and e, with anorm supplied
      /// by the caller. Unlike the other estimates, it needs only n doubles of scratch and no int
      /// buffer.
      /// </summary>
      public double CondNumberFromSymPDTriDiagFact(int n,
         DoubleDataBlock d, DoubleDataBlock e, double anorm)
      {
         double[] work = new double[n];
         int info;
         double rcond;

         unsafe
         {
            fixed (double* pD = &d.Data[d.Offset])
            fixed (double* pE = &e.Data[e.Offset])
            fixed (double* pWork = &work[0])
            {
               PositiveDefiniteTridiagonalConditionEstimate(&n, pD, pE, &anorm, &rcond, pWork, &info);
               // A negative info comes back as a negative double instead of the estimate.
               return info < 0 ? info : rcond; // special return values
            }
         }
      }



      /// <summary>
      /// Factors a symmetric positive definite matrix held in packed form in ap; for n = 3 that is
      /// 6 values. SymPDFact, SolveSymPDFromFact, CondNumberFromSymPDFact and InverseFromSymPDFact
      /// all pass 'U', so ap must hold the upper triangle throughout.
      /// </summary>
      public int SymPDFact(int n, DoubleDataBlock ap)
      {
         unsafe
         {
            fixed (double* pAp = &ap.Data[ap.Offset])
            {
               int info;
               char uplo = 'U';
               PositiveDefinitePackedFactor(&uplo, &n, pAp, &info);
               return info;
            }
         }
      }


      /// <summary>
      /// Solves with the packed factor from SymPDFact; b holds nrhs columns with leading dimension
      /// ldb and receives the solutions.
      /// </summary>
      public int SolveSymPDFromFact(int n, int nrhs, DoubleDataBlock ap, DoubleDataBlock b, int ldb)
      {
         unsafe
         {
            fixed (double* pAp = &ap.Data[ap.Offset])
            fixed (double* pB = &b.Data[b.Offset])
            {
               int info;
               char uplo = 'U';
               PositiveDefinitePackedSolve(&uplo, &n, &nrhs, pAp, pB, &ldb, &info);
               return info;
            }
         }
      }


      /// <summary>
      /// Estimates the reciprocal condition number from the packed factor, with 3n doubles and n
      /// ints of scratch; a negative info replaces the estimate.
      /// </summary>
      public double CondNumberFromSymPDFact(int n, DoubleDataBlock ap, 
         double anorm)
      {
         double[] work = new double[3 * n];
         int[] iWork = new int[n];

         unsafe
         {
            fixed (double* pAp = &ap.Data[ap.Offset])
            fixed (double* pWork = &work[0])
            fixed (int* pIWork = &iWork[0])
            {
               int info;
               char uplo = 'U';
               double rcond;
               PositiveDefinitePackedConditionEstimate(&uplo, &n, pAp, &anorm, &rcond, pWork, 
                  pIWork, &info);
               return info < 0 ? info : rcond; // special return values
            }
         }
      }


      /// <summary>
      /// Hands the packed factor in ap to the native inverse routine, which works on ap in place.
      /// </summary>
      public int InverseFromSymPDFact(int n, DoubleDataBlock ap)
      {
         unsafe
         {
            fixed (double* pAp = &ap.Data[ap.Offset])
            {
               int info;
               char uplo = 'U';
               PositiveDefinitePackedInverse(&uplo, &n, pAp, &info);
               return info;
            }
         }
      }


      /// <summary>
      /// Factors a symmetric matrix in upper packed storage with pivoting. Unlike the tridiagonal
      /// and band pivots, ipiv is never shifted, so it keeps the routine's own form.
      /// SolveSymFromFact, CondNumberFromSymFact and InverseFromSymFact receive it unchanged.
      /// </summary>
      public int SymFact(int n, DoubleDataBlock a, int[] ipiv)
      {
         unsafe
         {
            fixed (double* pA = &a.Data[a.Offset])
            fixed (int* pIpiv = &ipiv[0])
            {
               char uplo = 'U';
               int info;
               SymmetricPackedFactor(&uplo, &n, pA, pIpiv, &info);
               return info;
            }
         }
      }


      /// <summary>
      /// Solves with the packed factor and the unshifted ipiv from SymFact; b is overwritten with
      /// the solutions.
      /// </summary>
      public int SolveSymFromFact(int n, int nrhs, DoubleDataBlock ap, int[] ipiv, DoubleDataBlock b, int ldb)
      {
         unsafe
         {
            fixed (double* pA = &ap.Data[ap.Offset])
            fixed (double* pB = &b.Data[b.Offset])
            fixed (int* pIpiv = &ipiv[0])
            {
               char uplo = 'U';
               int info;
               SymmetricPackedSolve(&uplo, &n, &nrhs, pA, pIpiv, pB, &ldb, &info);
               return info;
            }
         }
      }


      /// <summary>
      /// Estimates the reciprocal condition number from SymFact's output using 2n doubles and n
      /// ints of scratch; a negative info is returned instead of rcond.
      /// </summary>
      public double CondNumberFromSymFact(int n, DoubleDataBlock ap, 
         int[] ipiv, double anorm)
      {
         double[] work = new double[2 * n];
         int[] iWork = new int[n];

         unsafe
         {
            fixed (double* pAp = &ap.Data[ap.Offset])
            fixed (int* pIpiv = &ipiv[0])
            fixed (int* pIWork = &iWork[0])
            fixed (double* pWork = &work[0])
            {
               int info;
               char uplo = 'U';
               double rcond;

               SymmetricPackedConditionEstimate(&uplo, &n, pAp, pIpiv, &anorm, &rcond, 
                  pWork, pIWork, &info);
               return info < 0 ? info : rcond; // special return values
            }
         }
      }


      /// <summary>
      /// Passes the packed factor and unshifted ipiv to the native inverse routine with n doubles
      /// of scratch; the routine works on ap in place.
      /// </summary>
      public int InverseFromSymFact(int n, DoubleDataBlock ap, int[] ipiv)
      {
         double[] work = new double[n];

         unsafe
         {
            fixed (double* pAp = &ap.Data[ap.Offset])
            fixed (int* pIpiv = &ipiv[0])
            fixed (double* pWork = &work[0])
            {
               int info;
               char uplo = 'U';
               SymmetricPackedInverse(&uplo, &n, pAp, pIpiv, pWork, &info);
               return info;
            }
         }
      }


      /// <summary>
      /// Factors an m-by-n band matrix with kl sub- and ku super-diagonals, stored by diagonals in
      /// ab with leading dimension ldab. The row interchanges in ipiv are shifted down to 0-based
      /// afterwards.
      /// </summary>
      public int BandedFact(int m, int n, int kl, int ku,
         DoubleDataBlock ab, int ldab, int[] ipiv)
      {
         unsafe
         {
            fixed (double* pAB = &ab.Data[ab.Offset])
            fixed (int* pIpiv = &ipiv[0])
            {
               int  info;
               GeneralBandFactor(&m, &n, &kl, &ku, pAB, &ldab, pIpiv, 
                  &info);
               DotNetBlas.AdjustIndicesDown(ipiv);
               return info;
            }
         }
      }


      /// <summary>
      /// Solves with the band factors for nrhs right-hand sides in b. trans picks the matrix or its
      /// transpose, and ipiv is shifted up before and down after the native call.
      /// </summary>
      public int SolveFromBandFact(char trans, int n, int kl, int ku, 
         int nrhs, DoubleDataBlock ab, int ldab, int[] ipiv, DoubleDataBlock b, 
         int ldb)
      {
         DotNetBlas.AdjustIndicesUp(ipiv);  // adjust for 1-based indexing
         unsafe
         {
            fixed (double* pAB = &ab.Data[ab.Offset])
            fixed (double* pB = &b.Data[b.Offset])
            fixed (int* pIpiv = &ipiv[0])
            {
               int info;
               GeneralBandSolve(&trans, &n, &kl, &ku, &nrhs, pAB, 
                  &ldab, pIpiv, pB, &ldb, &info);
               DotNetBlas.AdjustIndicesDown(ipiv);
               return info;
            }
         }
      }


      /// <summary>
      /// Estimates the reciprocal condition number from the band factors, with anorm from the
      /// caller and 3n doubles plus n ints of scratch. Pivots are shifted around the call as in the
      /// solve.
      /// </summary>
      public double CondNumberFromBandFact(char norm, int n, int kl, int ku, 
         DoubleDataBlock ab, int ldab, int[] ipiv, double anorm)
      {
         double[] work = new double[3 * n];
         int[] iWork = new int[n];

         DotNetBlas.AdjustIndicesUp(ipiv); // adjust for 1-based indexing

         unsafe
         {
            fixed (double* pAB = &ab.Data[ab.Offset])
            fixed (double* pWork = &work[0])
            fixed (int* pIpiv = &ipiv[0])
            fixed (int* pIWork = &iWork[0])
            {
               double rcond;
               int info;
               GeneralBandConditionEstimate(&norm, &n, &kl, &ku, pAB, &ldab, pIpiv,
                  &anorm, &rcond, pWork, pIWork, &info);
               DotNetBlas.AdjustIndicesDown(ipiv);
               return info < 0 ? info : rcond; // special return values
            }
         }
      }


      /// <summary>
      /// Factors a symmetric positive definite band matrix with kd super-diagonals, stored as the
      /// upper band in ab with leading dimension ldab. The solve and estimate below also pass 'U',
      /// so all three agree on storage.
      /// </summary>
      public int SymPDBandFact(int n, int kd, DoubleDataBlock ab, int ldab)
      {
         unsafe
         {
            fixed (double* pAB = &ab.Data[ab.Offset])
            {
               int info;
               char uplo = 'U';
               PositiveDefiniteBandFactor(&uplo, &n, &kd, pAB, &ldab, &info);
               return info;
            }
         }
      }


      /// <summary>
      /// Solves with the band factor from SymPDBandFact; b holds nrhs columns with leading
      /// dimension ldb and is overwritten.
      /// </summary>
      public int SolveFromSymPDBandFact(int n, int kd, int nrhs, 
         DoubleDataBlock ab, int ldab, DoubleDataBlock b, int ldb)
      {
         unsafe
         {
            fixed (double* pAB = &ab.Data[ab.Offset])
            fixed (double* pB = &b.Data[b.Offset])
            {
               int info;
               char uplo = 'U';
               PositiveDefiniteBandSolve(&uplo, &n, &kd, &nrhs, pAB, &ldab, pB, 
                  &ldb, &info);
               return info;
            }
         }
      }


      /// <summary>
      /// Estimates the reciprocal condition number from the band factor of SymPDBandFact, with
      /// anorm from the caller.
      /// </summary>
      public double CondNumberFromSymPDBandFact(int n, int kd, 
         DoubleDataBlock ab, int ldab, double anorm)
      {
         double[] work = new double[3 * n];
         int[] iWork = new int[n];

         unsafe
         {
            fixed (double* pAB = &ab.Data[ab.Offset])
            fixed (double* pWork = &work[0])
            fixed (int* pIWork = &iWork[0])
            {
               int info;
               double rcond;

               char uplo = 'U';
               BandedCholeskyConditionNumber(&uplo, &n, &kd, pAB, &ldab, &anorm, 
                  &rcond, pWork, pIWork, &info);

               return info < 0 ? info : rcond; // special return values
            }
         }
      }


      /// <summary>
      /// Computes a real Schur decomposition in single precision: t is handed over in place, z
      /// receives the Schur vectors, and wr and wi receive the eigenvalue parts. The routine is
      /// called twice, first to learn the work size and then to do the work.
      /// </summary>
      public int SchurDecomp(int n, FloatDataBlock t, int lda, FloatDataBlock z,
         FloatDataBlock wr, FloatDataBlock wi)
      {
         // query for optimal work space         
         unsafe
         {
            fixed (float* pT = &t.Data[t.Offset], pZ = &z.Data[z.Offset],
               pWR = &wr.Data[wr.Offset], pWI = &wi.Data[wi.Offset])
            {
               float[] work = new float[1];
               int lwork = -1, sdim = 0, bwork = 0, info;
               // 'V' requests Schur vectors; 'N' skips eigenvalue ordering, which is why the
               // selection function is null and sdim and bwork serve only as placeholders.
               char jobvs = 'V', sort = 'N';
                  
               fixed (float* pWork = work)
               {
                  SchurDecompose(&jobvs, &sort, null, &n, pT, &lda, &sdim, 
                     pWR, pWI, pZ, &n, pWork, &lwork, &bwork,
                     &info);
               }
               // The query leaves the wanted length in work[0] as a float, truncated here; the
               // second call then runs with that buffer.
               lwork = (int)work[0];
               work = new float[lwork];
               fixed (float* pWork = work)
               {
                  SchurDecompose(&jobvs, &sort, null, &n, pT, &lda, &sdim, 
                     pWR, pWI, pZ, &n, pWork, &lwork, &bwork,
                     &info);
               }
               return info;
            }
         }
      }
   
   
      /// <summary>
      /// Double-precision form of the real Schur decomposition above, with the same two-call
      /// sequence and z's leading dimension fixed at n.
      /// </summary>
      public int SchurDecomp(int n, DoubleDataBlock t, int lda, DoubleDataBlock z,
         DoubleDataBlock wr, DoubleDataBlock wi)
      {
         unsafe
         {

            fixed (double* pT = &t.Data[t.Offset], pZ = &z.Data[z.Offset],
               pWR = &wr.Data[wr.Offset], pWI = &wi.Data[wi.Offset])
            {
               double[] work = new double[1];
               int lwork = -1, sdim = 0, bwork = 0, info;
               char jobvs = 'V', sort = 'N';
               fixed (double* pWork = work)
               {
                  SchurDecomposition(&jobvs, &sort, null, &n, pT, &lda, &sdim,
                     pWR, pWI, pZ, &n, pWork, &lwork, &bwork, 
                     &info);
               }
               lwork = (int)work[0];
               work = new double[lwork];
               fixed (double* pWork = work)
               {
                  SchurDecomposition(&jobvs, &sort, null, &n, pT, &lda, &sdim,
                     pWR, pWI, pZ, &n, pWork, &lwork, &bwork,
                     &info);
               }
               return info;
            }
         }
      }


      /// <summary>
      /// Single-precision complex Schur decomposition: w receives the eigenvalues as complex
      /// numbers, not split into real and imaginary parts. rwork of n floats is allocated once and
      /// reused by both calls.
      /// </summary>
      public int SchurDecomp(int n, FloatComplexDataBlock t, int lda,
         FloatComplexDataBlock z, FloatComplexDataBlock w)
      {
         // query for optimal work space         
         unsafe
         {
            fixed (FloatComplex* pT = &t.Data[t.Offset],
               pZ = &z.Data[z.Offset], pW = &w.Data[w.Offset])
            {
               FloatComplex[] work = new FloatComplex[1];
               int lwork = -1, sdim = 0, bwork = 0, info;
               char jobvs = 'V', sort = 'N';
               float[] rwork = new float[n];
               fixed (FloatComplex* pWork = work)
               fixed (float* pRWork = rwork)
               {
                  ComplexSchurDecomposition(&jobvs, &sort, null, &n, pT, &lda, &sdim, pW,
                     pZ, &n, pWork, &lwork, pRWork, &bwork, 
                     &info);
               }
               // For complex work arrays the requested length is read from the real part of
               // work[0].
               lwork = (int)work[0].Real;
               work = new FloatComplex[lwork];
               fixed (FloatComplex* pWork = work)
               fixed (float* pRWork = rwork)
               {
                  ComplexSchurDecomposition(&jobvs, &sort, null, &n, pT, &lda, &sdim, pW,
                     pZ, &n, pWork, &lwork, pRWork, &bwork, 
                     &info);
               }
               return info;
            }
         }
      }


      /// <summary>
      /// Double-precision complex Schur decomposition with the same sequence: query, size from
      /// work[0].Real, then the real call.
      /// </summary>
      public int SchurDecomp(int n, DoubleComplexDataBlock t, int lda,
         DoubleComplexDataBlock z, DoubleComplexDataBlock w)
      {
         // query for optimal work space         
         unsafe
         {
            fixed (DoubleComplex* pT = &t.Data[t.Offset],
               pZ = &z.Data[z.Offset], pW = &w.Data[w.Offset])
            {
               DoubleComplex[] work = new DoubleComplex[1];
               int lwork = -1, sdim = 0, bwork = 0, info;
               char jobvs = 'V', sort = 'N';
               double[] rwork = new double[n];  
               fixed (DoubleComplex* pWork = work)
               fixed (double* pRWork = rwork)
               {
                  ComplexSchurDecomposition(&jobvs, &sort, null, &n, pT, &lda, &sdim,
                     pW, pZ, &n, pWork, &lwork, pRWork, &bwork, 
                     &info);
               }
               lwork = (int)work[0].Real;
               work = new DoubleComplex[lwork];
               fixed (DoubleComplex* pWork = work)
               fixed (double* pRWork = rwork)
               {
                  ComplexSchurDecomposition(&jobvs, &sort, null, &n, pT, &lda, &sdim,
                     pW, pZ, &n, pWork, &lwork, pRWork, &bwork, 
                     &info);
               }
               return info;
            }
         }
      }


      /// <summary>
      /// QR-factors the m-by-n matrix a in place, with tau receiving one scalar per elementary
      /// reflector. a and tau together are the input that GetQFromQR and MultiplyByQFromQR expect.
      /// </summary>
      public int QRDecomp(int m, int n, DoubleDataBlock a, int lda,
         DoubleDataBlock tau)
      {
         // query for optimal work space
         unsafe
         {
            fixed (double* pa = &a.Data[a.Offset], ptau = &tau.Data[tau.Offset])
            {
               double[] work = new double[1];
               int lWork = -1, info;
               fixed (double* pWork = work)
               {
                  QrFactorizationBridged(&m, &n, pa, &lda, ptau, pWork, &lWork,
                     &info);
               }
               // For example, a reported size of 96.0 becomes a 96-element buffer for the second
               // call.
               lWork = (int)work[0];
               work = new double[lWork];
               fixed (double* pWork = work)
               {
                  QrFactorizationBridged(&m, &n, pa, &lda, ptau, pWork, &lWork,
                     &info);
               }
               return info;
            }
         }
      }


      /// <summary>
      /// Column-pivoted QR factorization. jpvt is passed to the native routine exactly as the
      /// caller gave it, and the resulting column order is shifted down to 0-based afterwards.
      /// </summary>
      public int QRDecompWithPivoting(int m, int n, DoubleDataBlock a, int lda,
         int[] jpvt, DoubleDataBlock tau)
      {
         // query for optimal work space
         int info;
         unsafe
         {
            fixed (double* pa = &a.Data[a.Offset], ptau = &tau.Data[tau.Offset])
            fixed (int* pjpvt = &jpvt[0])
            {
               double[] work = new double[1];
               int lWork = -1;
               fixed (double* pWork = &work[0])
               {
                  PivotedQrFactorization(&m, &n, pa, &lda, pjpvt, ptau, pWork, 
                     &lWork, &info);
               }
               lWork = (int)work[0];
               work = new double[lWork];
               fixed (double* pWork = &work[0])
               {
                  PivotedQrFactorization(&m, &n, pa, &lda, pjpvt, ptau, pWork, 
                     &lWork, &info);
               }
               // Only the output is shifted; no upward shift happens before the calls.
               DotNetBlas.AdjustIndicesDown(jpvt);
               return info;
            }
         }
      }


      /// <summary>
      /// Applies Q from a QR factorization, given by the reflectors in a and tau, to c. side
      /// chooses left or right, and trans chooses Q or its transpose. No size query is made: work
      /// has max(m, n) times complexFactor entries and that length is passed as the work size, so m
      /// = 4 and n = 3 give 4 * complexFactor.
      /// </summary>
      public int MultiplyByQFromQR(char side, char trans, int m, int n,
         int k, DoubleDataBlock a, int lda, DoubleDataBlock tau, 
         DoubleDataBlock c, int ldc)
      {
         int maxDim = Math.Max(m, n);
         int optWork = maxDim * complexFactor;
         double[] work = new double[optWork];

         unsafe
         {
            fixed (double* pA = &a.Data[a.Offset], ptau = &tau.Data[tau.Offset])
            fixed (double* pC = &c.Data[c.Offset], pWork = &work[0])
            {
               int info;
               MultiplyByQFromQr(&side, &trans, &m, &n, &k, pA, &lda,
                  ptau, pC, &ldc, pWork, &optWork, &info);
               return info;
            }
         }
      }


      /// <summary>
      /// Overwrites a with the explicit m-by-n matrix Q built from the first k reflectors stored in
      /// a and tau. It uses the same query-then-run sequence for the work buffer.
      /// </summary>
      public int GetQFromQR(int m, int n, int k, DoubleDataBlock a, int lda,
         DoubleDataBlock tau)
      {
         // query for optimal work space
         unsafe
         {
            fixed (double* pa = &a.Data[a.Offset], ptau = &tau.Data[tau.Offset])
            {
               double[] work = new double[1];
               int lWork = -1, info;
               fixed (double* pWork = &work[0])
               {
                  FormQFromQrBridged(&m, &n, &k, pa, &lda, ptau, pWork, &lWork,
                     &info);
               }
               // The second call runs with the reported length and does the work; only its info is
               // returned.
               lWork = (int)work[0];
               work = new double[lWork];
               fixed (double* pWork = &work[0])
               {
                  FormQFromQrBridged(&m, &n, &k, pa, &lda, ptau, pWork, &lWork,
                     &info);
               }
               return info;
            }
         }
      }

      #endregion
   }
}
