/*
 * Wraps LAPACK-style native routines for double-complex matrices. Each public method pins the
 * caller's data blocks at their offsets, passes every argument by pointer to a private native-call
 * wrapper and returns that routine's info code or estimate. Workspace arrays are allocated per
 * call and sized from the matrix dimensions. The private single- and double-precision wrappers log
 * the routine name when verbose logging is on, then forward their arguments unchanged to
 * LapackBindings or to the current bridge kernel.
 */
using System;
using CenterSpace.NMath.Core;
using CenterSpace.NMath.Native;

namespace CenterSpace.NMath.Kernel
{

  public partial class MatrixDotNetBlas : KernelBase, Matrix.IMatrixKernel
  {
    #region LAPACK

    #region Linear Equation Solving, Computational Routines Interface

    public unsafe int SolveFromSymPDBandFact(int n, int kd, int nrhs, DoubleComplexDataBlock ab, int ldab, DoubleComplexDataBlock b, int ldb)
    {
      // Pinning &Data[Offset] gives the native routine a stable pointer to the block's first
      // element, so element (0,0) starts at Offset rather than index 0; if Offset is not a valid
      // index the array access throws before any native call.
      fixed (DoubleComplex* ab_ptr = &(ab.Data[ab.Offset]))
      fixed (DoubleComplex* b_ptr = &(b.Data[b.Offset]))
      {
        // The factor in ab is always read as upper-triangular band storage; callers must have
        // stored the factorization that way.
        char uplo = 'U';
        int info;
        SolvePositiveBanded(&uplo, &n, &kd, &nrhs, ab_ptr, &ldab, b_ptr, &ldb, &info);
        return info;
      }
    }

    public unsafe double CondNumberFromSymPDBandFact(int n, int kd, DoubleComplexDataBlock ab, int ldab, double anorm)
    {
      // A work array of n doubles; for n = 0 it is empty and &work[0] throws
      // IndexOutOfRangeException before the native call.
      double[] work = new double[n];

      fixed (DoubleComplex* ab_ptr = &ab.Data[ab.Offset])
      fixed (double* work_ptr = &work[0])
      {
        char uplo = 'U';
        int info;
        double rcond;
        EstimateBandCholeskyCondition(&uplo, &n, &kd, ab_ptr, &ldab, &anorm, &rcond, work_ptr, &info);
        // A negative info is returned in place of rcond, so callers can tell an argument error
        // from a reciprocal condition estimate, which is never negative.
        return info < 0 ? info : rcond;
      }
    }

    #endregion

    #region Least Squares, Computational Routines Interface

    #region QR factorization

    public unsafe int QRDecomp(int m,
                              int n,
                              DoubleComplexDataBlock a,
                              int lda,
                              DoubleComplexDataBlock tau)
    {
      fixed (DoubleComplex* a_ptr = &(a.Data[a.Offset]))
      fixed (DoubleComplex* tau_ptr = &(tau.Data[tau.Offset]))
      {
        int info;
        // Any workspace comes from the wrapper, so this method passes only the matrix, tau and
        // info; a and tau are overwritten in place.
        ExecuteWithSizedWorkspace(&m, &n, a_ptr, &lda, tau_ptr, &info);
        return info;
      }
    }


    public unsafe int QRDecompWithPivoting(
      int m, int n, DoubleComplexDataBlock a, int lda, int[] jpvt,
      DoubleComplexDataBlock tau)
    {
      // 2 * n doubles of real workspace, for example 6 when n = 3.
      double[] work = new double[2 * n];

      fixed (DoubleComplex* pA = &a.Data[a.Offset])
      fixed (DoubleComplex* pTau = &tau.Data[tau.Offset])
      fixed (int* pJpvt = &jpvt[0])
      fixed (double* pWork = &work[0])
      {
        int info;
        FactorQrPivoted(&m, &n, pA, &lda, pJpvt, pTau, pWork, &info);
        // This runs after the native call returns, so it sees the pivot indices that call wrote
        // into the pinned jpvt array.
        DotNetBlas.AdjustIndicesDown(jpvt);
        return info;
      }
    }
    #endregion

    #region Routines for multiplying by the orthogonal matrix Q from the QR routines
    public unsafe int MultiplyByQFromQR(char side, char trans,
                                        int m, int n, int k,
                                        DoubleComplexDataBlock a, int lda, DoubleComplexDataBlock tau,
                                        DoubleComplexDataBlock c, int ldc)
    {
      fixed (DoubleComplex* pA = &a.Data[a.Offset])
      fixed (DoubleComplex* pC = &c.Data[c.Offset])
      fixed (DoubleComplex* pTau = &tau.Data[tau.Offset])
      {
        int info;
        // side and trans are forwarded unchanged, so their character codes must be ones the native
        // routine accepts; a and tau must hold the reflectors from the QR methods above.
        MultiplyByQ(
          &side, &trans, &m, &n, &k, pA, &lda, pTau, pC, &ldc, &info);
        return info;
      }
    }

    public unsafe int GetQFromQR(int m, int n, int k, DoubleComplexDataBlock a, int lda, DoubleComplexDataBlock tau)
    {
      fixed (DoubleComplex* pA = &a.Data[a.Offset])
      fixed (DoubleComplex* pTau = &tau.Data[tau.Offset])
      {
        int info;
        // Overwrites a in place with the generated Q, built from the first k reflectors and their
        // tau scalars.
        GenerateQ(&m, &n, &k, pA, &lda, pTau, &info);
        return info;
      }
    }
    #endregion

    #endregion

    #region Singular Value Decomposition, Computational Routines Interface

    public unsafe int SVDFromGeneralDC(char jobz,
                                      int m,
                                      int n,
                                      DoubleComplexDataBlock a,
                                      int lda,
                                      DoubleDataBlock s,
                                      DoubleComplexDataBlock u,
                                      int ldu,
                                      DoubleComplexDataBlock vt,
                                      int ldvt)
    {
      int info;
      // Workspace sizes depend only on min(m, n); for m = 4, n = 3, mn is 3.
      int mn = (m < n) ? m : n;
      int lwork;

      if (jobz == 'N' || jobz == 'n')
      {
        // With no singular vectors requested, rwork needs 7 * mn doubles, which is 21 when mn = 3.
        lwork = 7 * mn;
      }
      else
      {
        // When vectors are requested, 5 * mn * mn + 5 * mn doubles are allocated, which is 45 + 15
        // = 60 when mn = 3.
        lwork = 5 * mn * mn + 5 * mn;
      }

      double[] rwork = new double[lwork];
      // Integer workspace of 8 * mn, 24 when mn = 3; when m or n is zero both arrays are empty and
      // pinning element 0 throws.
      int[] iwork = new int[8 * mn];

      // u and vt are pinned even when jobz is 'N', so both blocks must still have a valid element
      // at their offsets.
      fixed (DoubleComplex* pA = &a.Data[a.Offset])
      fixed (double* ps = &s.Data[s.Offset])
      fixed (double* prwork = &rwork[0])
      fixed (DoubleComplex* pvt = &vt.Data[vt.Offset])
      fixed (DoubleComplex* pU = &u.Data[u.Offset])
      fixed (int* piwork = &iwork[0])
      {
        // The same case-insensitive test used to size rwork decides whether the leading dimensions
        // of u and vt are overridden.
        if (jobz == 'N' || jobz == 'n')
        {
          // No vectors are written in this mode, so leading dimensions of 1 are passed; only the
          // local parameters change.
          ldu = 1;
          ldvt = 1;
        }

        ComputeComplexSvd(&jobz, &m, &n, pA, &lda, ps,
                                                     pU, &ldu, pvt, &ldvt,
                                                     prwork, piwork, &info);

        return info;
      }
    }

    public unsafe int GeneralizedSVD(char jobu, char jobv, char jobq,
                                  int m, int n, int p,
                                  DoubleComplex[] a, DoubleComplex[] b,
                                  int lda, int ldb, int ldu, int ldv,
                                  int ldq, ref int k, ref int l, double[] alpha, double[] beta,
                                  DoubleComplex[] u, DoubleComplex[] v, DoubleComplex[] q)
    {
      // For m=5, n=3, p=2: max(9, 5) + 3 = 12 complex elements.
      int lwork = System.Math.Max(3 * n, System.Math.Max(m, p)) + n;
      DoubleComplex[] work = new DoubleComplex[lwork];
      // Max(1, ...) keeps both arrays at least one element long, so &iwork[0] and &rwork[0] stay
      // valid when n is zero.
      int[] iwork = new int[System.Math.Max(1, n)];
      double[] rwork = new double[System.Math.Max(1, 2 * n)];
      // Initialised because C# requires a definite value before &info can be taken; the native
      // call then overwrites it.
      int info = 0;

      fixed (DoubleComplex* pwork = &work[0])
      fixed (DoubleComplex* pa = &a[0])
      fixed (DoubleComplex* pb = &b[0])
      fixed (DoubleComplex* pu = &u[0])
      fixed (DoubleComplex* pv = &v[0])
      fixed (DoubleComplex* pq = &q[0])
      fixed (double* palpha = &alpha[0])
      fixed (double* pbeta = &beta[0])
      fixed (double* prwork = &rwork[0])
      fixed (int* kp = &k, lp = &l, iworkp = &iwork[0])
      {
        ComplexDoubleGeneralizedSvd(&jobu, &jobv, &jobq,
                    &m, &n, &p, kp, lp, pa, &lda,
                    pb, &ldb, palpha, pbeta, pu, &ldu, pv, &ldv,
                    pq, &ldq, pwork, prwork, iworkp, &info);
      }

      return info;
    }
    #endregion

    #region Linear Equation Solving, Auxiliary Routines Interface

    public unsafe int SolvePackedUpperTriSystem(
      int n,
      int nrhs,
      DoubleComplexDataBlock ap,
      DoubleComplexDataBlock b,
      int ldb)
    {
      fixed (DoubleComplex* a = &ap.Data[ap.Offset])
      fixed (DoubleComplex* b_ = &b.Data[b.Offset])
      {
        // Packed storage is always read as upper triangle with a non-unit diagonal.
        char uplo = 'U';
        char trans = 'N';
        char diag = 'N';
        int info;
        // b is overwritten with the solution for all nrhs columns.
        SolveTriangularPacked(&uplo, &trans, &diag, &n, &nrhs, a, b_, &ldb, &info);
        return info;
      }

    }

    public unsafe int SolvePackedLowerTriSystem(
      int n,
      int nrhs,
      DoubleComplexDataBlock ap,
      DoubleComplexDataBlock b,
      int ldb)
    {
      fixed (DoubleComplex* a = &ap.Data[ap.Offset])
      fixed (DoubleComplex* b_ = &b.Data[b.Offset])
      {
        // Same upper packed storage as the upper solve; only trans differs, 'T' here against 'N'
        // there.
        char uplo = 'U';
        char trans = 'T';
        char diag = 'N';
        int info;
        SolveTriangularPacked(&uplo, &trans, &diag, &n, &nrhs, a, b_, &ldb, &info);
        return info;
      }
    }


    #endregion

    #region Matrix Inversion, Auxiliary Routines Interface

    public unsafe int InverseOfPackedUpperTriSystem(int n, DoubleComplexDataBlock ap)
    {
      fixed (DoubleComplex* a = &ap.Data[ap.Offset])
      {
        char uplo = 'U';
        char diag = 'N';
        int info;
        // The inverse replaces the packed contents of ap in place; a positive info from LAPACK
        // marks a zero diagonal element.
        InvertTriangularPacked(&uplo, &diag, &n, a, &info);
        return info;
      }
    }

    public unsafe int InverseOfPackedLowerTriSystem(int n, DoubleComplexDataBlock ap)
    {
      fixed (DoubleComplex* a = &ap.Data[ap.Offset])
      {
        // Passes the same 'U' and 'N' codes as InverseOfPackedUpperTriSystem, so both methods make
        // the same native call.
        char uplo = 'U';
        char diag = 'N';
        int info;
        InvertTriangularPacked(&uplo, &diag, &n, a, &info);
        return info;
      }
    }

    #endregion

    #region Condition Number, Auxiliary Routines Interface
    public unsafe double ConditionNumOfPackedLowerTriMat(char norm, int n, DoubleComplexDataBlock ap)
    {
      // n doubles of real workspace; norm is forwarded unchanged and selects the norm used for the
      // estimate.
      double[] work = new double[n];

      fixed (DoubleComplex* a = &ap.Data[ap.Offset])
      fixed (double* p_work = &work[0])
      {
        char uplo = 'U';
        char diag = 'N';
        int info;
        double rcond;
        EstimateTriangularPackedCondition(&norm, &uplo, &diag, &n, a, &rcond, p_work, &info);
        // Unlike CondNumberFromSymPDBandFact, a negative info is negated before return, so an
        // argument error comes back as a positive number.
        return (info < 0) ? -info : rcond;
      }
    }

    public unsafe double ConditionNumOfPackedUpperTriMat(char norm, int n, DoubleComplexDataBlock ap)
    {
      double[] work = new double[n];

      fixed (DoubleComplex* a = &ap.Data[ap.Offset])
      fixed (double* p_work = &work[0])
      {
        char uplo = 'U';
        char diag = 'N';
        int info;
        double rcond;
        // Makes the same native call with the same fixed 'U' and 'N' codes as
        // ConditionNumOfPackedLowerTriMat.
        EstimateTriangularPackedCondition(&norm, &uplo, &diag, &n, a, &rcond, p_work, &info);
        return (info < 0) ? -info : rcond;
      }
    }

    #endregion
    #endregion

    #region Native Call Wrappers

    private static unsafe void SingleGeneralEigenExpert(char* balanc, char* jobvl, char* jobvr, char* sense, int* n,
      float* a, int* lda, float* wr, float* wi, float* vl, int* ldvl, float* vr, int* ldvr, int* ilo, int* ihi,
      float* scale, float* abnrm, float* rconde, float* rcondv, float* work, int* lwork, int* iwork, int* info)
    {
      // Logging is checked on each call, so a change to LogVerbose takes effect on the next call.
      if (NMathConfiguration.LogVerbose)
      {
        NMathConfiguration.Log("Native call: sgeevx");
      }
      LapackBindings.Sgeevx(balanc, jobvl, jobvr, sense, n, a, lda, wr, wi, vl, ldvl, vr, ldvr, ilo, ihi,
        scale, abnrm, rconde, rcondv, work, lwork, iwork, info);
    }

    /// <summary>
    /// The cast throws InvalidCastException if the current bridge kernel is not a BridgeKernel;
    /// this wrapper logs nothing.
    /// </summary>
    private static unsafe void SingleGeneralEigenBridgeCall(char* jobvl, char* jobvr, int* n, float* a, int* lda,
      float* wr, float* wi, float* vl, int* ldvl, float* vr, int* ldvr, float* work, int* lwork, int* info)
    {
      ((BridgeKernel)BridgeManager.Instance.CurrentBridgeKernel).SingleEigen(jobvl, jobvr, n, a, lda,
        wr, wi, vl, ldvl, vr, ldvr, work, lwork, info);
    }

    private static unsafe void SingleBalanceBackTransform(char* job, char* side, int* n, int* ilo, int* ihi,
      float* scale, int* m, float* v, int* ldv, int* info)
    {
      if (NMathConfiguration.LogVerbose)
      {
        NMathConfiguration.Log("Native call: sgebak");
      }
      // Arguments go through unchanged, and v is transformed in place by the native routine.
      LapackBindings.Sgebak(job, side, n, ilo, ihi, scale, m, v, ldv, info);
    }

    private static unsafe void SingleSymmetricPackedEigenExpert(char* jobz, char* range, char* uplo, int* n,
      float* ap, float* vl, float* vu, int* il, int* iu, float* abstol, int* m, float* w, float* z, int* ldz,
      float* work, int* iwork, int* ifail, int* info)
    {
      if (NMathConfiguration.LogVerbose)
      {
        NMathConfiguration.Log("Native call: sspevx");
      }
      // The number of eigenvalues found comes back through m, and ifail reports which eigenvectors
      // did not converge.
      LapackBindings.Sspevx(jobz, range, uplo, n, ap, vl, vu, il, iu, abstol, m, w, z, ldz,
        work, iwork, ifail, info);
    }

    private static unsafe void SingleTriangularPackedMultiply(char* uplo, char* trans, char* diag, int* n,
      float* ap, float* x, int* incx)
    {
      if (NMathConfiguration.LogVerbose)
      {
        NMathConfiguration.Log("Native call: stpmv");
      }
      // x is overwritten in place with the product of the packed triangular matrix and x.
      LapackBindings.Stpmv(uplo, trans, diag, n, ap, x, incx);
    }

    private static unsafe void SingleGeneralizedSVD(char* jobu, char* jobv, char* jobq, int* m, int* n, int* p,
      int* k, int* l, float* a, int* lda, float* b, int* ldb, float* alpha, float* beta, float* u, int* ldu,
      float* v, int* ldv, float* q, int* ldq, float* work, int* iwork, int* info)
    {
      if (NMathConfiguration.LogVerbose)
      {
        NMathConfiguration.Log("Native call: sggsvd");
      }
      // k and l are written back through their pointers, as in the double-complex GeneralizedSVD
      // above.
      LapackBindings.Sggsvd(jobu, jobv, jobq, m, n, p, k, l, a, lda, b, ldb, alpha, beta, u, ldu,
        v, ldv, q, ldq, work, iwork, info);
    }

    private static unsafe void DoubleGeneralizedSVD(char* jobu, char* jobv, char* jobq, int* m, int* n, int* p,
      int* k, int* l, double* a, int* lda, double* b, int* ldb, double* alpha, double* beta, double* u, int* ldu,
      double* v, int* ldv, double* q, int* ldq, double* work, int* iwork, int* info)
    {
      if (NMathConfiguration.LogVerbose)
      {
        NMathConfiguration.Log("Native call: dggsvd");
      }
      // Matches SingleGeneralizedSVD argument for argument, with double in place of float.
      LapackBindings.Dggsvd(jobu, jobv, jobq, m, n, p, k, l, a, lda, b, ldb, alpha, beta, u, ldu,
        v, ldv, q, ldq, work, iwork, info);
    }

    #endregion
  }
}
