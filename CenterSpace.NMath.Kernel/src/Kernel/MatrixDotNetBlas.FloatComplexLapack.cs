/*
 * Wraps native complex dense-algebra routines for the kernel. Each method pins its data blocks at
 * their Offset with fixed, passes every scalar by address, allocates any workspace the routine
 * needs, and returns the routine's info code or estimate. The single-precision methods cover QR,
 * SVD and packed triangular work, and the double-precision ones cover eigenvalues plus
 * tridiagonal, packed and banded factorizations. Factor methods overwrite their inputs in place,
 * so the matching solve, condition and inverse methods must later be given those same blocks and
 * pivot arrays. Pivot arrays from the tridiagonal, banded and pivoted-QR factorizations pass
 * through DotNetBlas.AdjustIndicesDown after factoring and AdjustIndicesUp before reuse.
 */
using System;
using System.Security;
using CenterSpace.NMath.Matrix;
using CenterSpace.NMath.Core;

namespace CenterSpace.NMath.Kernel
{
  public partial class MatrixDotNetBlas : KernelBase, IMatrixKernel
  {

    /// <summary>
    /// Factors the m-by-n block a in place through FactorComplexQR, with tau receiving the scalar
    /// factors. The resulting a and tau are what MultiplyByQFromQR and GetQFromQR take. No
    /// workspace is allocated here, and info is returned untouched.
    /// </summary>
    public unsafe int QRDecomp(int m, int n, FloatComplexDataBlock a, int lda,
            FloatComplexDataBlock tau)
    {
      // Pinning at Data[Offset] makes the native pointer start at the block's first element rather
      // than at the array's.
      fixed (FloatComplex* aPtr = &a.Data[a.Offset])
      {
        fixed (FloatComplex* tauPtr = &tau.Data[tau.Offset])
        {
          int info;
          FactorComplexQR(&m, &n, aPtr, &lda, tauPtr, &info);
          return info;
        }
      }
    }

    public unsafe int QRDecompWithPivoting(int m, int n, FloatComplexDataBlock a, int lda,
            int[] jpvt, FloatComplexDataBlock tau)
    {
      // The real workspace holds 2n floats. With n zero the array is empty, so the fixed on
      // &rwork[0] throws IndexOutOfRangeException.
      float[] rwork = new float[2 * n];

      fixed (FloatComplex* aPtr = &a.Data[a.Offset])
      {
        fixed (FloatComplex* tauPtr = &tau.Data[tau.Offset])
        {
          fixed (int* jpvtPtr = &jpvt[0])
          {
            fixed (float* rworkPtr = &rwork[0])
            {
              int info;
              // jpvt is handed over without any adjustment, so any values the caller placed in it
              // are seen by the native routine.
              FactorComplexQRPivoted(&m, &n, aPtr, &lda, jpvtPtr, tauPtr, rworkPtr, &info);
              // The returned pivot indices are shifted with DotNetBlas.AdjustIndicesDown before
              // info is returned, the same step the banded and tridiagonal factorizations take.
              DotNetBlas.AdjustIndicesDown(jpvt);
              return info;
            }
          }
        }
      }
    }

    /// <summary>
    /// Applies the factor held in a and tau, as left by QRDecomp, to c in place. side, trans and k
    /// are forwarded exactly as given.
    /// </summary>
    public unsafe int MultiplyByQFromQR(char side, char trans, int m, int n, int k,
            FloatComplexDataBlock a, int lda, FloatComplexDataBlock tau, FloatComplexDataBlock c,
            int ldc)
    {
      fixed (FloatComplex* aPtr = &a.Data[a.Offset])
      {
        fixed (FloatComplex* cPtr = &c.Data[c.Offset])
        {
          fixed (FloatComplex* tauPtr = &tau.Data[tau.Offset])
          {
            int info;
            FloatComplexMultiplyByQ(&side, &trans, &m, &n, &k, aPtr, &lda, tauPtr, cPtr, &ldc, &info);
            return info;
          }
        }
      }
    }

    /// <summary>
    /// Overwrites a with the explicit factor built from the QRDecomp output in a and tau. m, n and
    /// k go straight to FloatComplexGenerateQ.
    /// </summary>
    public unsafe int GetQFromQR(int m, int n, int k, FloatComplexDataBlock a, int lda,
            FloatComplexDataBlock tau)
    {
      fixed (FloatComplex* aPtr = &a.Data[a.Offset])
      {
        fixed (FloatComplex* tauPtr = &tau.Data[tau.Offset])
        {
          int info;
          FloatComplexGenerateQ(&m, &n, &k, aPtr, &lda, tauPtr, &info);
          return info;
        }
      }
    }

    /// <summary>
    /// Runs FloatComplexSvd on a, writing singular values to s. Unless jobz is 'N' or 'n', it also
    /// writes vectors to u and vt. The real and integer workspace are sized from minmn = min(m, n)
    /// and jobz.
    /// </summary>
    public unsafe int SVDFromGeneralDC(char jobz, int m, int n, FloatComplexDataBlock a,
            int lda, FloatDataBlock s, FloatComplexDataBlock u, int ldu, FloatComplexDataBlock vt,
            int ldvt)
    {
      int info;
      int minmn = m < n ? m : n;
      int lrwork;
      // Example: m = 4, n = 3 gives minmn = 3. rwork then holds 21 floats for jobz 'N' and 5*9 +
      // 5*3 = 60 otherwise, and iwork holds 8*3 = 24 ints either way.
      if (jobz == 'N' || jobz == 'n')
      {
        lrwork = 7 * minmn;
      }
      else
      {
        lrwork = 5 * minmn * minmn + 5 * minmn;
      }

      float[] rwork = new float[lrwork];
      int[] iwork = new int[8 * minmn];

      fixed (FloatComplex* aPtr = &a.Data[a.Offset])
      {
        fixed (float* sPtr = &s.Data[s.Offset])
        {
          fixed (float* rworkPtr = &rwork[0])
          {
            fixed (FloatComplex* vtPtr = &vt.Data[vt.Offset])
            {
              fixed (FloatComplex* uPtr = &u.Data[u.Offset])
              {
                fixed (int* iworkPtr = &iwork[0])
                {
                  // With no vectors requested, the leading dimensions are forced to 1 and the
                  // caller's ldu and ldvt are ignored. u and vt are still pinned above, so each
                  // must still hold an element at its Offset.
                  if (jobz == 'N' || jobz == 'n')
                  {
                    ldu = 1;
                    ldvt = 1;
                  }
                  FloatComplexSvd(&jobz, &m, &n, aPtr, &lda, sPtr, uPtr, &ldu, vtPtr, &ldvt,
                      rworkPtr, iworkPtr, &info);
                  return info;
                }
              }
            }
          }
        }
      }
    }

    /// <summary>
    /// Unlike the DataBlock methods, this one pins raw arrays from index 0. a, b, u, v, q, alpha
    /// and beta must therefore each be non-empty, whatever the job flags ask for.
    /// </summary>
    public unsafe int GeneralizedSVD(char jobu, char jobv, char jobq, int m, int n, int p,
            FloatComplex[] a, FloatComplex[] b, int lda, int ldb, int ldu, int ldv, int ldq,
            ref int k, ref int l, float[] alpha, float[] beta, FloatComplex[] u, FloatComplex[] v,
            FloatComplex[] q)
    {
      int info = 0;
      float[] rwork =
          new float[System.Math.Max(1, 2 * n)];
      // Example: m = 5, n = 3, p = 2 gives lwork = max(9, 5) + 3 = 12 complex entries, with rwork
      // at 6 floats and iwork at 3 ints. Max(1, ...) keeps rwork and iwork non-empty when n is
      // zero.
      int lwork = System.Math.Max(3 * n,
              System.Math.Max(m, p)) + n;
      FloatComplex[] work = new FloatComplex[lwork];
      int[] iwork = new int[System.Math.Max(1, n)];

      fixed (FloatComplex* workPtr = &work[0])
      {
        fixed (FloatComplex* aPtr = &a[0])
        {
          fixed (FloatComplex* bPtr = &b[0])
          {
            fixed (FloatComplex* uPtr = &u[0])
            {
              fixed (FloatComplex* vPtr = &v[0])
              {
                fixed (FloatComplex* qPtr = &q[0])
                {
                  fixed (float* rworkPtr = &rwork[0])
                  {
                    fixed (float* alphaPtr = &alpha[0])
                    {
                      fixed (float* betaPtr = &beta[0])
                      {
                        // k and l are ref parameters, so pinning them lets
                        // ComplexFloatGeneralizedSvd write its two output counts straight into the
                        // caller's variables.
                        fixed (int* kPtr = &k, lPtr = &l, iworkPtr = &iwork[0])
                        {
                          ComplexFloatGeneralizedSvd(&jobu, &jobv, &jobq, &m, &n, &p, kPtr, lPtr, aPtr, &lda,
                              bPtr, &ldb, alphaPtr, betaPtr, uPtr, &ldu, vPtr, &ldv, qPtr,
                              &ldq, workPtr, rworkPtr, iworkPtr, &info);
                        }
                        // info is read after the innermost fixed block ends, by which point the
                        // native call has already stored it.
                        return info;
                      }
                    }
                  }
                }
              }
            }
          }
        }
      }
    }

    /// <summary>
    /// Solves against the packed upper-triangular ap with no transpose and a non-unit diagonal,
    /// overwriting the nrhs right-hand sides in b with the result.
    /// </summary>
    public unsafe int SolvePackedUpperTriSystem(int n, int nrhs, FloatComplexDataBlock ap,
            FloatComplexDataBlock b, int ldb)
    {
      fixed (FloatComplex* apPtr = &ap.Data[ap.Offset])
      {
        fixed (FloatComplex* bPtr = &b.Data[b.Offset])
        {
          char uplo = 'U';
          char trans = 'N';
          char diag = 'N';
          int info;
          FloatComplexTriangularPackedSolve(&uplo, &trans, &diag, &n, &nrhs, apPtr, bPtr, &ldb, &info);
          return info;
        }
      }
    }

    public unsafe int SolvePackedLowerTriSystem(int n, int nrhs, FloatComplexDataBlock ap,
            FloatComplexDataBlock b, int ldb)
    {
      fixed (FloatComplex* apPtr = &ap.Data[ap.Offset])
      {
        fixed (FloatComplex* bPtr = &b.Data[b.Offset])
        {
          // Also passes uplo 'U', but with trans 'T', so the stored packed upper triangle is
          // applied transposed. ap must therefore hold the same upper-packed form the upper solve
          // reads.
          char uplo = 'U';
          char trans = 'T';
          char diag = 'N';
          int info;
          FloatComplexTriangularPackedSolve(&uplo, &trans, &diag, &n, &nrhs, apPtr, bPtr, &ldb, &info);
          return info;
        }
      }
    }

    /// <summary>
    /// ap is overwritten in place by FloatComplexTriangularPackedInverse, and that routine's info
    /// is returned.
    /// </summary>
    public unsafe int InverseOfPackedUpperTriSystem(int n, FloatComplexDataBlock ap)
    {
      fixed (FloatComplex* apPtr = &ap.Data[ap.Offset])
      {
        char uplo = 'U';
        char diag = 'N';
        int info;
        FloatComplexTriangularPackedInverse(&uplo, &diag, &n, apPtr, &info);
        return info;
      }
    }

    public unsafe int InverseOfPackedLowerTriSystem(int n, FloatComplexDataBlock ap)
    {
      fixed (FloatComplex* apPtr = &ap.Data[ap.Offset])
      {
        // Passes the same 'U' and 'N' arguments as InverseOfPackedUpperTriSystem, so both methods
        // do identical work on ap.
        char uplo = 'U';
        char diag = 'N';
        int info;
        FloatComplexTriangularPackedInverse(&uplo, &diag, &n, apPtr, &info);
        return info;
      }
    }

    /// <summary>
    /// Estimates a reciprocal condition number in the chosen norm, using n floats of workspace. An
    /// n of zero leaves rwork empty, and the fixed statement then throws.
    /// </summary>
    public unsafe float ConditionNumOfPackedLowerTriMat(char norm, int n, FloatComplexDataBlock ap)
    {
      float[] rwork = new float[n];

      fixed (FloatComplex* apPtr = &ap.Data[ap.Offset])
      {
        fixed (float* rworkPtr = &rwork[0])
        {
          // Uses uplo 'U', just like ConditionNumOfPackedUpperTriMat, so both methods read ap as
          // packed upper.
          char uplo = 'U';
          char diag = 'N';
          int info;
          float rcond;
          FloatComplexTriangularPackedConditionEstimate(&norm, &uplo, &diag, &n, apPtr, &rcond, rworkPtr, &info);
          // A negative info is negated and returned as a positive float; for example, info = -3
          // returns 3.0f. Otherwise the estimate rcond is returned, and a zero or positive info is
          // not reported.
          if (info < 0)
          {
            return -info;
          }
          else
          {
            return rcond;
          }
        }
      }
    }

    public unsafe float ConditionNumOfPackedUpperTriMat(char norm, int n, FloatComplexDataBlock ap)
    {
      float[] rwork = new float[n];

      fixed (FloatComplex* apPtr = &ap.Data[ap.Offset])
      {
        fixed (float* rworkPtr = &rwork[0])
        {
          char uplo = 'U';
          char diag = 'N';
          int info;
          float rcond;
          FloatComplexTriangularPackedConditionEstimate(&norm, &uplo, &diag, &n, apPtr, &rcond, rworkPtr, &info);
          // Same sign handling as the lower variant: -info when the call rejects an argument,
          // otherwise rcond.
          if (info < 0)
          {
            return -info;
          }
          else
          {
            return rcond;
          }
        }
      }
    }

    /// <summary>
    /// From here on the methods work in double precision. This one computes eigenvalues into w and,
    /// as jobvl and jobvr request, vectors into vl and vr, with work and rwork each sized 2n + 1.
    /// </summary>
    public unsafe int EigDecompNoPreCondition(char jobvl, char jobvr, int n,
            DoubleComplexDataBlock a, int lda, DoubleComplexDataBlock w, DoubleComplexDataBlock vl,
            int ldvl, DoubleComplexDataBlock vr, int ldvr)
    {
      int lwork = 2 * n + 1;
      DoubleComplex[] work = new DoubleComplex[lwork];
      double[] rwork = new double[2 * n + 1];
      int info;

      fixed (DoubleComplex* aPtr = &a.Data[a.Offset])
      {
        fixed (DoubleComplex* wPtr = &w.Data[w.Offset])
        {
          fixed (DoubleComplex* vrPtr = &vr.Data[vr.Offset])
          {
            fixed (DoubleComplex* vlPtr = &vl.Data[vl.Offset])
            {
              fixed (DoubleComplex* workPtr = &work[0])
              {
                fixed (double* rworkPtr = &rwork[0])
                {
#pragma warning disable 612, 618
                  ComplexEigenSolverViaBridge(&jobvl, &jobvr, &n, aPtr, &lda, wPtr, vlPtr, &ldvl, vrPtr,
                      &ldvr, workPtr, &lwork, rworkPtr, &info);
#pragma warning restore 612, 618
                  int numCopies;
                  int idx, i;
                  if (info < 0)
                  {
                    return info;
                  }
                  else if (info > 0)
                  {
                    // A positive info is treated as the number of leading w entries to drop, so
                    // the last n - info values move to the front. Example: n = 5, info = 2 copies
                    // w[2..4] to w[0..2] and returns 3, while w[3..4] keep their old values.
                    numCopies = info;
                    idx = w.Offset + numCopies;
                    for (i = 0; i < n - numCopies; i++)
                    {
                      w.Data[w.Offset + i] = w.Data[idx + i];
                    }
                    return n - numCopies;
                  }
                  else
                  {
                    // Success returns 0, while the partial path above returns a count of values
                    // kept.
                    return info;
                  }
                }
              }
            }
          }
        }
      }
    }

    /// <summary>
    /// Expert eigen solve that also fills rconde and rcondv. ilo, ihi, scale and abnrm are written
    /// by the native routine but not passed back; ilo is used only to place the partial results
    /// below.
    /// </summary>
    public unsafe int GeneralEigDecomp(char balance, char jobvl, char jobvr,
            char sense, int n, DoubleComplexDataBlock a, int lda, DoubleComplexDataBlock w,
            DoubleComplexDataBlock vl, int ldvl,
            DoubleComplexDataBlock vr, int ldvr, DoubleDataBlock rconde, DoubleDataBlock rcondv)
    {
      // work is real doubles of length 2(n + 1), e.g. 8 for n = 3. scale gets n entries, so when n
      // is zero it is empty and pinning it throws.
      int lwork = 2 * (n + 1);
      double[] work = new double[lwork];
      int ilo, ihi;
      double[] scale = new double[n];
      double abnrm;
      int info;
      fixed (DoubleComplex* aPtr = &a.Data[a.Offset])
      {
        fixed (DoubleComplex* wPtr = &w.Data[w.Offset])
        {
          fixed (DoubleComplex* vrPtr = &vr.Data[vr.Offset])
          {
            fixed (DoubleComplex* vlPtr = &vl.Data[vl.Offset])
            {
              fixed (double* rcondePtr = &rconde.Data[rconde.Offset])
              {
                fixed (double* rcondvPtr = &rcondv.Data[rcondv.Offset])
                {
                  fixed (double* workPtr = &work[0])
                  {
                    fixed (double* scalePtr = &scale[0])
                    {
                      ComplexEigenSolverExpert(&balance, &jobvl, &jobvr, &sense, &n, aPtr, &lda, wPtr, vlPtr,
                          &ldvl, vrPtr, &ldvr, &ilo, &ihi, scalePtr, &abnrm, rcondePtr,
                          rcondvPtr, workPtr, &info);
                      int numCopies;
                      int idx, i;
                      if (info < 0)
                      {
                        return info;
                      }
                      else if (info > 0)
                      {
                        // numCopies holds a source index, not a count. Example: n = 6, ilo = 2,
                        // info = 3 copies w[3..5] to w[1..3] (all plus w.Offset) and returns 1 + 6
                        // - 3 = 4.
                        numCopies = w.Offset + info;
                        idx = w.Offset + ilo - 1;
                        for (i = 0; i < n - info; i++)
                        {
                          w.Data[idx + i] = w.Data[numCopies + i];
                        }
                        return ilo - 1 + n - info;
                      }
                      else
                      {
                        return info;
                      }
                    }
                  }
                }
              }
            }
          }
        }
      }
    }

    /// <summary>
    /// Passes ap as packed upper, together with the bounds vl, vu, il, iu and abstol. Values go to
    /// w, and vectors to z and ifail. numFound is written by the call but dropped, so callers learn
    /// only info, not how many values w now holds.
    /// </summary>
    public unsafe int SymmetricPackedEigDecomp(char jobz, char range, int n,
            DoubleComplexDataBlock ap, double vl, double vu, int il, int iu, double abstol,
            DoubleDataBlock w, DoubleComplexDataBlock z, int ldz, int[] ifail)
    {
      // iwork holds 5n ints and work holds 7n doubles. ifail is pinned from index 0 and must be
      // non-empty.
      int[] iwork = new int[5 * n];
      double[] work = new double[7 * n];
      int numFound;
      int info;
      char uplo = 'U';

      fixed (DoubleComplex* apPtr = &ap.Data[ap.Offset])
      {
        fixed (DoubleComplex* zPtr = &z.Data[z.Offset])
        {
          fixed (double* wPtr = &w.Data[w.Offset])
          {
            fixed (double* workPtr = &work[0])
            {
              fixed (int* ifailPtr = &ifail[0])
              {
                fixed (int* iworkPtr = &iwork[0])
                {
#pragma warning disable 612, 618
                  HermitianPackedEigenExpert(&jobz, &range, &uplo, &n, apPtr, &vl, &vu, &il, &iu, &abstol,
                      &numFound, wPtr, zPtr, &ldz, workPtr, iworkPtr, ifailPtr, &info);
#pragma warning restore 612, 618
                  return info;
                }
              }
            }
          }
        }
      }
    }

    /// <summary>
    /// Accumulates into y from the packed upper-triangular ap and x, one column at a time. Pass i
    /// hands ComplexScaledAdd four things: the length i + 1, the current x element, packed column i
    /// with stride incap, and y with stride 1. Nothing here zeroes y, so its prior contents take
    /// part.
    /// </summary>
    public unsafe void UpperTriangularProduct(int n, DoubleComplexDataBlock ap, int incap,
            DoubleComplexDataBlock x, int incx, DoubleComplexDataBlock y)
    {
      int incy = 1;

      fixed (DoubleComplex* xPtr = &x.Data[x.Offset], yPtr = &y.Data[y.Offset])
      {
        int subMatStart;
        int xStart = 1;
        int diagDistance = 0;
        DoubleComplex* xp = xPtr;

        // diagDistance runs 0, 1, 3, 6 for i = 0..3, which is where column i starts in
        // column-major packed upper storage. xStart = i + 1 is that column's length, so i = 2
        // covers packed entries 3, 4 and 5.
        for (int i = 0; i < n; ++i, ++xStart)
        {
          // Diagonal entries for upper triang packed matrix are
          // 1, 1 + 2, 1 + 2 + 3, ... after initial element
          diagDistance += i;
          // Go to start of submatrix
          subMatStart = DotNetBlas.AdjustVectorOffset(xStart, incap,
                  ap.Offset + diagDistance * incap);
          // Offset of left most nonzero element of the submatrix
          fixed (DoubleComplex* subPtr = &ap.Data[subMatStart])
          {
            ComplexScaledAdd(&xStart, xp, subPtr, &incap, yPtr, &incy);
            // xp advances by incx per column, while subPtr is re-pinned on each pass from the
            // newly computed start.
            xp += incx;
          }
        }
      }
    }

    /// <summary>
    /// Zeroes the imaginary part of each diagonal entry of a packed upper matrix. After entry i the
    /// pointer steps (i + 2) * incm, so with incm = 1 it visits 0, 2, 5, 9. After the last entry it
    /// points past the diagonal but is not read.
    /// </summary>
    public unsafe void PackedMakeDiagonalReal(int n, DoubleComplexDataBlock m, int incm)
    {
      fixed (DoubleComplex* mPtr = &m.Data[m.Offset])
      {
        DoubleComplex* ptr = mPtr;
        for (int i = 0; i < n; ++i)
        {
          (*ptr).Imag = 0.0;
          ptr += (i + 2) * incm;
        }
      }
    }

    /// <summary>
    /// Zeroes imaginary parts along the diagonal in band storage. The first diagonal entry sits hb
    /// * incm in, and each next one lies hb + 1 elements later; for example, hb = 2 and incm = 1
    /// give offsets 2, 5, 8.
    /// </summary>
    public unsafe void BandedMakeDiagonalReal(int n, DoubleComplexDataBlock m,
            int incm, int hb)
    {
      fixed (DoubleComplex* mPtr = &m.Data[m.Offset])
      {
        DoubleComplex* ptr = mPtr;
        ptr += hb * incm;
        for (int i = 0; i < n; ++i)
        {
          (*ptr).Imag = 0.0;
          ptr += (hb + 1) * incm;
        }
      }
    }

    /// <summary>
    /// Factors the tridiagonal system given by dl, d and du in place, filling du2 and ipvt.
    /// SolveTriDiagFromLUFact and CondNumberFromTriDiagLU must be given these same arrays.
    /// </summary>
    public unsafe int TriDiagLUFact(int n, DoubleComplexDataBlock dl, DoubleComplexDataBlock d,
            DoubleComplexDataBlock du, DoubleComplexDataBlock du2, int[] ipvt)
    {
      fixed (DoubleComplex* dlPtr = &dl.Data[dl.Offset])
      {
        fixed (DoubleComplex* dPtr = &d.Data[d.Offset])
        {
          fixed (DoubleComplex* duPtr = &du.Data[du.Offset])
          {
            fixed (DoubleComplex* du2Ptr = &du2.Data[du2.Offset])
            {
              fixed (int* ipvtPtr = &ipvt[0])
              {
                int info;
                TridiagonalLuFactor(&n, dlPtr, dPtr, duPtr, du2Ptr, ipvtPtr, &info);
                // Pivots are adjusted only after the native call. The companion methods apply
                // AdjustIndicesUp before they reuse ipvt.
                DotNetBlas.AdjustIndicesDown(ipvt);
                return info;
              }
            }
          }
        }
      }
    }

    public unsafe int SolveTriDiagFromLUFact(int n, int nrhs, DoubleComplexDataBlock dl,
            DoubleComplexDataBlock d, DoubleComplexDataBlock du, DoubleComplexDataBlock du2,
            int[] ipvt, DoubleComplexDataBlock b, int ldb)
    {
      // Paired with the AdjustIndicesDown after the call, which is the same adjustment
      // TriDiagLUFact applied before returning.
      DotNetBlas.AdjustIndicesUp(ipvt);

      fixed (DoubleComplex* dlPtr = &dl.Data[dl.Offset])
      {
        fixed (DoubleComplex* dPtr = &d.Data[d.Offset])
        {
          fixed (DoubleComplex* duPtr = &du.Data[du.Offset])
          {
            fixed (DoubleComplex* du2Ptr = &du2.Data[du2.Offset])
            {
              fixed (DoubleComplex* bPtr = &b.Data[b.Offset])
              {
                fixed (int* ipvtPtr = &ipvt[0])
                {
                  int info;
                  // Always solves with the untransposed factors.
                  char trans = 'N';
                  TridiagonalSolve(&trans, &n, &nrhs, dlPtr, dPtr, duPtr, du2Ptr, ipvtPtr,
                      bPtr, &ldb, &info);
                  DotNetBlas.AdjustIndicesDown(ipvt);
                  return info;
                }
              }
            }
          }
        }
      }
    }

    /// <summary>
    /// A negative info is returned as is, as a negative double; otherwise the reciprocal estimate
    /// is returned. anorm is forwarded by address unchanged.
    /// </summary>
    public unsafe double CondNumberFromTriDiagLU(char norm, int n, DoubleComplexDataBlock dl,
            DoubleComplexDataBlock d, DoubleComplexDataBlock du, DoubleComplexDataBlock du2,
            int[] ipvt, double anorm)
    {
      DotNetBlas.AdjustIndicesUp(ipvt);
      fixed (int* ipvtPtr = &ipvt[0])
      {
        fixed (DoubleComplex* dlPtr = &dl.Data[dl.Offset])
        {
          fixed (DoubleComplex* dPtr = &d.Data[d.Offset])
          {
            fixed (DoubleComplex* duPtr = &du.Data[du.Offset])
            {
              fixed (DoubleComplex* du2Ptr = &du2.Data[du2.Offset])
              {
                int info;
                double returnRCond;
                TridiagonalConditionEstimate(&norm, &n, dlPtr, dPtr, duPtr, du2Ptr, ipvtPtr, &anorm,
                    &returnRCond, &info);
                // Runs before the info check, so both return paths see ipvt after the same
                // adjustment TriDiagLUFact made.
                DotNetBlas.AdjustIndicesDown(ipvt);
                if (info < 0)
                {
                  return info;
                }
                else
                {
                  return returnRCond;
                }
              }
            }
          }
        }
      }
    }

    /// <summary>
    /// Factors in place, with d holding real doubles and e complex ones.
    /// </summary>
    public unsafe int SymPDTriDiagFact(int n, DoubleDataBlock d, DoubleComplexDataBlock
            e)
    {
      fixed (double* dPtr = &d.Data[d.Offset])
      {
        fixed (DoubleComplex* ePtr = &e.Data[e.Offset])
        {
          int info;
          PositiveDefiniteTridiagonalFactor(&n, dPtr, ePtr, &info);
          return info;
        }
      }
    }

    public unsafe int SolveSymPDTriDiagFromFact(int n, int nrhs, DoubleDataBlock d,
            DoubleComplexDataBlock e, DoubleComplexDataBlock b, int ldb)
    {

      fixed (double* dPtr = &d.Data[d.Offset])
      {
        fixed (DoubleComplex* ePtr = &e.Data[e.Offset])
        {
          fixed (DoubleComplex* bPtr = &b.Data[b.Offset])
          {
            int info;
            // Uses uplo 'L' for how e is read, unlike the packed methods below, which use 'U'.
            char uplo = 'L';
            PositiveDefiniteTridiagonalSolve(&uplo, &n, &nrhs, dPtr, ePtr, bPtr, &ldb, &info);
            return info;
          }
        }
      }
    }

    /// <summary>
    /// rwork holds n doubles; an n of zero makes it empty, and the fixed statement then throws.
    /// </summary>
    public unsafe double CondNumberFromSymPDTriDiagFact(int n, DoubleDataBlock d,
            DoubleComplexDataBlock e, double anorm)
    {
      double[] rwork = new double[n];
      fixed (double* dPtr = &d.Data[d.Offset])
      {
        fixed (double* rworkPtr = &rwork[0])
        {
          fixed (DoubleComplex* ePtr = &e.Data[e.Offset])
          {
            int info;
            double returnRCond;
            PositiveDefiniteTridiagonalConditionEstimate(&n, dPtr, ePtr, &anorm, &returnRCond, rworkPtr, &info);
            if (info < 0)
            {
              return info;
            }
            else
            {
              return returnRCond;
            }
          }
        }
      }
    }

    /// <summary>
    /// Packed factorization in upper storage. SolveSymPDFromFact, CondNumberFromSymPDFact and
    /// InverseFromSymPDFact pass the same 'U' and must be given the ap this method overwrote.
    /// </summary>
    public unsafe int SymPDFact(int n, DoubleComplexDataBlock ap)
    {
      fixed (DoubleComplex* apPtr = &ap.Data[ap.Offset])
      {
        int info;
        char uplo = 'U';
        PackedCholeskyFactor(&uplo, &n, apPtr, &info);
        return info;
      }
    }

    public unsafe int SolveSymPDFromFact(int n, int nrhs, DoubleComplexDataBlock ap,
              DoubleComplexDataBlock b, int ldb)
    {
      fixed (DoubleComplex* apPtr = &ap.Data[ap.Offset])
      {
        fixed (DoubleComplex* bPtr = &b.Data[b.Offset])
        {
          int info;
          char uplo = 'U';
          PackedCholeskySolve(&uplo, &n, &nrhs, apPtr, bPtr, &ldb, &info);
          return info;
        }
      }
    }

    public unsafe double CondNumberFromSymPDFact(int n, DoubleComplexDataBlock ap,
            double anorm)
    {
      // This method follows the same pattern as the other condition estimates: n doubles of
      // workspace, and a negative info returned unchanged.
      double[] rwork = new double[n];

      fixed (DoubleComplex* apPtr = &ap.Data[ap.Offset])
      {
        fixed (double* rworkPtr = &rwork[0])
        {
          int info;
          char uplo = 'U';
          double returnRCond;
          EstimateRcondPositivePacked(&uplo, &n, apPtr, &anorm, &returnRCond, rworkPtr, &info);
          if (info < 0)
          {
            return info;
          }
          else
          {
            return returnRCond;
          }
        }
      }
    }

    public unsafe int InverseFromSymPDFact(int n, DoubleComplexDataBlock ap)
    {
      fixed (DoubleComplex* apPtr = &ap.Data[ap.Offset])
      {
        int info;
        char uplo = 'U';
        InvertPositivePacked(&uplo, &n, apPtr, &info);
        return info;
      }
    }

    /// <summary>
    /// Factors the packed ap with FactorHermitianPacked. Unlike in the banded and tridiagonal
    /// factorizations, ipiv is not adjusted afterward.
    /// </summary>
    public unsafe int SymFact(int n, DoubleComplexDataBlock a, int[] ipiv)
    {
      fixed (DoubleComplex* aPtr = &a.Data[a.Offset])
      {
        fixed (int* ipivPtr = &ipiv[0])
        {
          char uplo = 'U';
          int info;
          FactorHermitianPacked(&uplo, &n, aPtr, ipivPtr, &info);
          return info;
        }
      }
    }

    public unsafe int SolveSymFromFact(int n, int nrhs, DoubleComplexDataBlock ap,
              int[] ipiv, DoubleComplexDataBlock b, int ldb)
    {
      fixed (DoubleComplex* apPtr = &ap.Data[ap.Offset])
      {
        fixed (DoubleComplex* bPtr = &b.Data[b.Offset])
        {
          fixed (int* ipivPtr = &ipiv[0])
          {
            char uplo = 'U';
            int info;
            // ipiv is passed back exactly as SymFact left it.
            SolveHermitianPacked(&uplo, &n, &nrhs, apPtr, ipivPtr, bPtr, &ldb, &info);
            return info;
          }
        }
      }
    }

    public unsafe double CondNumberFromSymFact(int n, DoubleComplexDataBlock ap, int[] ipiv,
              double anorm)
    {
      fixed (DoubleComplex* apPtr = &ap.Data[ap.Offset])
      {
        fixed (int* ipivPtr = &ipiv[0])
        {
          char uplo = 'U';
          int info;
          double rCond;
          // No workspace is allocated for this estimate. A negative info is returned as a negative
          // double; otherwise rCond is returned.
          EstimateRcondSymmetricPacked(&uplo, &n, apPtr, ipivPtr, &anorm, &rCond, &info);
          if (info < 0)
          {
            return info;
          }
          else
          {
            return rCond;
          }
        }
      }
    }

    public unsafe int InverseFromSymFact(int n, DoubleComplexDataBlock ap, int[] ipiv)
    {
      fixed (DoubleComplex* apPtr = &ap.Data[ap.Offset])
      {
        fixed (int* ipivPtr = &ipiv[0])
        {
          char uplo = 'U';
          int info;
          // Overwrites ap in place using the same unadjusted ipiv that SymFact produced.
          InvertSymmetricPacked(&uplo, &n, apPtr, ipivPtr, &info);
          return info;
        }
      }
    }

    public unsafe int BandedFact(int m, int n, int kl, int ku, DoubleComplexDataBlock ab, int
          ldab, int[] ipiv)
    {
      fixed (DoubleComplex* abPtr = &ab.Data[ab.Offset])
      {
        fixed (int* ipivPtr = &ipiv[0])
        {
          int info;
          FactorGeneralBanded(&m, &n, &kl, &ku, abPtr, &ldab, ipivPtr, &info);
          // Shifts ipiv after the banded factorization, as TriDiagLUFact does for ipvt.
          DotNetBlas.AdjustIndicesDown(ipiv);
          return info;
        }
      }
    }

    public unsafe int SolveFromBandFact(char trans, int n, int kl, int ku, int nrhs,
            DoubleComplexDataBlock ab, int ldab, int[] ipiv, DoubleComplexDataBlock b, int ldb)
    {
      // Paired with the AdjustIndicesDown after the call, mirroring the step BandedFact applied.
      DotNetBlas.AdjustIndicesUp(ipiv);

      fixed (DoubleComplex* abPtr = &ab.Data[ab.Offset])
      {
        fixed (DoubleComplex* bPtr = &b.Data[b.Offset])
        {
          fixed (int* ipivPtr = &ipiv[0])
          {
            int info;
            SolveGeneralBanded(&trans, &n, &kl, &ku, &nrhs, abPtr, &ldab, ipivPtr, bPtr, &ldb,
                &info);
            DotNetBlas.AdjustIndicesDown(ipiv);
            return info;
          }
        }
      }
    }

    public unsafe double CondNumberFromBandFact(char norm, int n, int kl,
            int ku, DoubleComplexDataBlock ab, int ldab, int[] ipiv,
            double anorm)
    {
      // ipiv is adjusted before rwork is allocated, and AdjustIndicesDown runs right after the
      // call, so both return paths see the same array state.
      DotNetBlas.AdjustIndicesUp(ipiv);
      double[] rwork = new double[n];
      fixed (DoubleComplex* abPtr = &ab.Data[ab.Offset])
      {
        fixed (int* ipivPtr = &ipiv[0])
        {
          fixed (double* rworkPtr = &rwork[0])
          {
            double rCond;
            int info;
            EstimateRcondGeneralBanded(&norm, &n, &kl, &ku, abPtr, &ldab, ipivPtr, &anorm, &rCond,
                rworkPtr, &info);
            DotNetBlas.AdjustIndicesDown(ipiv);
            if (info < 0)
            {
              return info;
            }
            else
            {
              return rCond;
            }
          }
        }
      }
    }

    /// <summary>
    /// Factors ab in place via FactorPositiveBanded with uplo 'U', passing kd through. There is no
    /// pivot array, and info is returned directly.
    /// </summary>
    public unsafe int SymPDBandFact(int n, int kd, DoubleComplexDataBlock ab, int ldab)
    {
      fixed (DoubleComplex* abPtr = &ab.Data[ab.Offset])
      {
        int info;
        char uplo = 'U';
        FactorPositiveBanded(&uplo, &n, &kd, abPtr, &ldab, &info);
        return info;
      }
    }
  }
}
