/*
 * Wraps double-precision complex LAPACK and BLAS routines for Schur and eigen decomposition,
 * banded, packed and triangular products, and tridiagonal and packed Cholesky factor, solve and
 * condition work. Every wrapper except the bridge one checks NMathConfiguration.LogVerbose, logs
 * the native routine name, and forwards its pointer arguments unchanged to LapackBindings, so the
 * caller must pin and size each array. Three wrappers allocate and pin their own complex workspace
 * instead of taking one from the caller. The factor wrappers' outputs feed the matching solve and
 * condition-estimate wrappers, so the factor call must run first on the same arrays.
 */
using System;
using System.Security;

using CenterSpace.NMath.Core;
using CenterSpace.NMath.Native;



namespace CenterSpace.NMath.Kernel
{
  #region MatrixDotNetBlas
  public partial class MatrixDotNetBlas
  {

    /// <summary>
    /// Computes the Schur form through zgees. The caller supplies work, lwork, rwork and bwork, and
    /// a, w and vs are overwritten in place.
    /// </summary>
    private static unsafe void ComplexSchurDecomposition(System.Char* jobvs, System.Char* sort, void* select, System.Int32* n, NMath.Core.DoubleComplex* a, System.Int32* lda, System.Int32* sdim, NMath.Core.DoubleComplex* w, NMath.Core.DoubleComplex* vs, System.Int32* ldvs, NMath.Core.DoubleComplex* work, System.Int32* lwork, System.Double* rwork, System.Int32* bwork, System.Int32* info)
    {

      if (NMath.Core.NMathConfiguration.LogVerbose)
        NMath.Core.NMathConfiguration.Log("Native call: zgees");
      int _result = LapackBindings.Zgees(jobvs, sort, select, n, a, lda, sdim, w, vs, ldvs, work, lwork, rwork, bwork, info);
    }

    private static unsafe void ComplexEigenSolverExpert(System.Char* balanc, System.Char* jobvl, System.Char* jobvr, System.Char* sense, System.Int32* n, NMath.Core.DoubleComplex* a, System.Int32* lda, NMath.Core.DoubleComplex* w, NMath.Core.DoubleComplex* vl, System.Int32* ldvl, NMath.Core.DoubleComplex* vr, System.Int32* ldvr, System.Int32* ilo, System.Int32* ihi, System.Double* dscale, System.Double* dabnrm, System.Double* rconde, System.Double* rcondv, System.Double* rwork, System.Int32* info)
    {

      // Workspace is n*(n+4) complex entries; for example, n = 3 gives 21. The same _Size is
      // passed as lwork, so the native routine is told exactly the length that was allocated.
      int _Size = *n * (*n + 4);
      NMath.Core.DoubleComplex[] _work = new NMath.Core.DoubleComplex[_Size];
      // Pinning keeps the managed array from moving during the native call. If *n is 0 the array
      // is empty, and taking &_work[0] throws IndexOutOfRangeException before zgeevx runs.
      fixed (NMath.Core.DoubleComplex* work = &_work[0])
      {
        if (NMath.Core.NMathConfiguration.LogVerbose)
          NMath.Core.NMathConfiguration.Log("Native call: zgeevx");
        int _result = LapackBindings.Zgeevx(balanc, jobvl, jobvr, sense, n, a, lda, w, vl, ldvl, vr, ldvr, ilo, ihi, dscale, dabnrm, rconde, rcondv, work, &_Size, rwork, info);
      }
    }

    /// <summary>
    /// Banded matrix-vector product in which kl and ku give the sub- and super-diagonal counts of
    /// the band stored in a; y is updated in place.
    /// </summary>
    private static unsafe void BandedMultiply(System.Char* trans, System.Int32* m, System.Int32* n, System.Int32* kl, System.Int32* ku, NMath.Core.DoubleComplex* alpha, NMath.Core.DoubleComplex* a, System.Int32* lda, NMath.Core.DoubleComplex* x, System.Int32* incx, NMath.Core.DoubleComplex* beta, NMath.Core.DoubleComplex* y, System.Int32* incy)
    {

      if (NMath.Core.NMathConfiguration.LogVerbose)
        NMath.Core.NMathConfiguration.Log("Native call: zgbmv");
      int _result = LapackBindings.Zgbmv(trans, m, n, kl, ku, alpha, a, lda, x, incx, beta, y, incy);
    }

    /// <summary>
    /// Nothing is logged here, and the call goes to whatever kernel BridgeManager currently holds.
    /// The cast throws InvalidCastException if that kernel is not a BridgeKernel. Unlike the expert
    /// solver, this one takes work and lwork from the caller.
    /// </summary>
    private static unsafe void ComplexEigenSolverViaBridge(System.Char* jobvl, System.Char* jobvr, System.Int32* n, NMath.Core.DoubleComplex* a, System.Int32* lda, NMath.Core.DoubleComplex* w, NMath.Core.DoubleComplex* vl, System.Int32* ldvl, NMath.Core.DoubleComplex* vr, System.Int32* ldvr, NMath.Core.DoubleComplex* work, System.Int32* lwork, System.Double* rwork, System.Int32* info)
    {

      BridgeKernel _base = (BridgeKernel)BridgeManager.Instance.CurrentBridgeKernel;
      int _result = _base.ComplexDoubleEigen(jobvl, jobvr, n, a, lda, w, vl, ldvl, vr, ldvr, work, lwork, rwork, info);
    }

    /// <summary>
    /// Undoes balancing on the eigenvectors in v. The ilo, ihi and scale arguments should be the
    /// ones produced by the balancing step, such as the ilo, ihi and dscale outputs of
    /// ComplexEigenSolverExpert.
    /// </summary>
    private static unsafe void ComplexBackTransformEigenvectors(System.Char* job, System.Char* side, System.Int32* n, System.Int32* ilo, System.Int32* ihi, System.Double* scale, System.Int32* m, NMath.Core.DoubleComplex* v, System.Int32* ldv, System.Int32* info)
    {

      if (NMath.Core.NMathConfiguration.LogVerbose)
        NMath.Core.NMathConfiguration.Log("Native call: zgebak");
      int _result = LapackBindings.Zgebak(job, side, n, ilo, ihi, scale, m, v, ldv, info);
    }

    /// <summary>
    /// Hermitian packed eigen solver in which range selects all eigenvalues, a value interval (vl,
    /// vu) or an index interval (il, iu). The count found is written to m.
    /// </summary>
    private static unsafe void HermitianPackedEigenExpert(System.Char* jobz, System.Char* range, System.Char* uplo, System.Int32* n, NMath.Core.DoubleComplex* ap, System.Double* vl, System.Double* vu, System.Int32* il, System.Int32* iu, System.Double* abstol, System.Int32* m, System.Double* w, NMath.Core.DoubleComplex* z, System.Int32* ldz, System.Double* rwork, System.Int32* iwork, System.Int32* ifail, System.Int32* info)
    {

      // Workspace is 2n complex entries; for example, n = 5 gives 10. zhpevx takes no lwork, so
      // the length is implied by n, while rwork, iwork and ifail still come from the caller.
      int _Size = 2 * *n;
      NMath.Core.DoubleComplex[] _work = new NMath.Core.DoubleComplex[_Size];
      fixed (NMath.Core.DoubleComplex* work = &_work[0])
      {
        if (NMath.Core.NMathConfiguration.LogVerbose)
          NMath.Core.NMathConfiguration.Log("Native call: zhpevx");
        int _result = LapackBindings.Zhpevx(jobz, range, uplo, n, ap, vl, vu, il, iu, abstol, m, w, z, ldz, work, rwork, iwork, ifail, info);
      }
    }

    /// <summary>
    /// Multiplies x in place by a packed triangular matrix, overwriting x with the product.
    /// </summary>
    private static unsafe void TriangularPackedMultiply(System.Char* uplo, System.Char* trans, System.Char* diag, System.Int32* n, NMath.Core.DoubleComplex* ap, NMath.Core.DoubleComplex* x, System.Int32* incx)
    {

      if (NMath.Core.NMathConfiguration.LogVerbose)
        NMath.Core.NMathConfiguration.Log("Native call: ztpmv");
      int _result = LapackBindings.Ztpmv(uplo, trans, diag, n, ap, x, incx);
    }

    /// <summary>
    /// Computes y = a*x + y over n elements with strides incx and incy, updating y in place.
    /// </summary>
    private static unsafe void ComplexScaledAdd(System.Int32* n, NMath.Core.DoubleComplex* a, NMath.Core.DoubleComplex* x, System.Int32* incx, NMath.Core.DoubleComplex* y, System.Int32* incy)
    {

      if (NMath.Core.NMathConfiguration.LogVerbose)
        NMath.Core.NMathConfiguration.Log("Native call: zaxpy");
      int _result = LapackBindings.Zaxpy(n, a, x, incx, y, incy);
    }

    /// <summary>
    /// Uses symmetric rather than Hermitian packed storage and computes y = alpha*A*x + beta*y.
    /// </summary>
    private static unsafe void SymmetricPackedMultiply(System.Char* uplo, System.Int32* n, NMath.Core.DoubleComplex* alpha, NMath.Core.DoubleComplex* ap, NMath.Core.DoubleComplex* x, System.Int32* incx, NMath.Core.DoubleComplex* beta, NMath.Core.DoubleComplex* y, System.Int32* incy)
    {

      if (NMath.Core.NMathConfiguration.LogVerbose)
        NMath.Core.NMathConfiguration.Log("Native call: zspmv");
      LapackBindings.Zspmv(uplo, n, alpha, ap, x, incx, beta, y, incy);
    }

    /// <summary>
    /// Unconjugated dot product, the sum of x[i]*y[i]; the value is written through result rather
    /// than returned.
    /// </summary>
    private static unsafe void ComplexDotUnconjugated(NMath.Core.DoubleComplex* result, System.Int32* n, NMath.Core.DoubleComplex* x, System.Int32* incx, NMath.Core.DoubleComplex* y, System.Int32* incy)
    {

      if (NMath.Core.NMathConfiguration.LogVerbose)
        NMath.Core.NMathConfiguration.Log("Native call: zdotu");
      LapackBindings.Zdotu(result, n, x, incx, y, incy);
    }

    /// <summary>
    /// LU factorization of a tridiagonal matrix with partial pivoting. It overwrites dl, d and du
    /// and fills du2 and ipiv, and all five must be passed unchanged to TridiagonalSolve or
    /// TridiagonalConditionEstimate.
    /// </summary>
    private static unsafe void TridiagonalLuFactor(System.Int32* n, NMath.Core.DoubleComplex* dl, NMath.Core.DoubleComplex* d, NMath.Core.DoubleComplex* du, NMath.Core.DoubleComplex* du2, System.Int32* ipiv, System.Int32* info)
    {

      if (NMath.Core.NMathConfiguration.LogVerbose)
        NMath.Core.NMathConfiguration.Log("Native call: zgttrf");
      int _result = LapackBindings.Zgttrf(n, dl, d, du, du2, ipiv, info);
    }

    /// <summary>
    /// On entry b holds nrhs right-hand sides, and on exit it holds the solutions; trans picks A,
    /// its transpose or its conjugate transpose.
    /// </summary>
    private static unsafe void TridiagonalSolve(System.Char* trans, System.Int32* n, System.Int32* nrhs, NMath.Core.DoubleComplex* dl, NMath.Core.DoubleComplex* d, NMath.Core.DoubleComplex* du, NMath.Core.DoubleComplex* du2, System.Int32* ipiv, NMath.Core.DoubleComplex* b, System.Int32* ldb, System.Int32* info)
    {

      if (NMath.Core.NMathConfiguration.LogVerbose)
        NMath.Core.NMathConfiguration.Log("Native call: zgttrs");
      int _result = LapackBindings.Zgttrs(trans, n, nrhs, dl, d, du, du2, ipiv, b, ldb, info);
    }

    private static unsafe void TridiagonalConditionEstimate(System.Char* norm, System.Int32* n, NMath.Core.DoubleComplex* dl, NMath.Core.DoubleComplex* d, NMath.Core.DoubleComplex* du, NMath.Core.DoubleComplex* du2, System.Int32* ipiv, System.Double* anorm, System.Double* rcond, System.Int32* info)
    {

      // Workspace is 2n complex entries; for example, n = 4 gives 8. anorm must be the norm of the
      // matrix before factoring, because the factor call overwrites dl, d and du.
      int _Size = *n * 2;
      NMath.Core.DoubleComplex[] _work = new NMath.Core.DoubleComplex[_Size];
      fixed (NMath.Core.DoubleComplex* work = &_work[0])
      {
        if (NMath.Core.NMathConfiguration.LogVerbose)
          NMath.Core.NMathConfiguration.Log("Native call: zgtcon");
        int _result = LapackBindings.Zgtcon(norm, n, dl, d, du, du2, ipiv, anorm, rcond, work, info);
      }
    }

    /// <summary>
    /// Factors a Hermitian positive definite tridiagonal matrix in place, with its real diagonal in
    /// d and complex off-diagonal in e.
    /// </summary>
    private static unsafe void PositiveDefiniteTridiagonalFactor(System.Int32* n, System.Double* d, NMath.Core.DoubleComplex* e, System.Int32* info)
    {

      if (NMath.Core.NMathConfiguration.LogVerbose)
        NMath.Core.NMathConfiguration.Log("Native call: zpttrf");
      int _result = LapackBindings.Zpttrf(n, d, e, info);
    }

    /// <summary>
    /// Uses the d and e factors from PositiveDefiniteTridiagonalFactor; uplo says whether e is read
    /// as the super- or sub-diagonal.
    /// </summary>
    private static unsafe void PositiveDefiniteTridiagonalSolve(System.Char* uplo, System.Int32* n, System.Int32* nrhs, System.Double* d, NMath.Core.DoubleComplex* e, NMath.Core.DoubleComplex* b, System.Int32* ldb, System.Int32* info)
    {

      if (NMath.Core.NMathConfiguration.LogVerbose)
        NMath.Core.NMathConfiguration.Log("Native call: zpttrs");
      LapackBindings.Zpttrs(uplo, n, nrhs, d, e, b, ldb, info);
    }

    /// <summary>
    /// Estimates the reciprocal condition number from the factored d and e. Real workspace comes
    /// from the caller, so nothing is allocated here.
    /// </summary>
    private static unsafe void PositiveDefiniteTridiagonalConditionEstimate(System.Int32* n, System.Double* d, NMath.Core.DoubleComplex* e, System.Double* anorm, System.Double* rcond, System.Double* rwork, System.Int32* info)
    {

      if (NMath.Core.NMathConfiguration.LogVerbose)
        NMath.Core.NMathConfiguration.Log("Native call: zptcon");
      int _result = LapackBindings.Zptcon(n, d, e, anorm, rcond, rwork, info);
    }

    /// <summary>
    /// Cholesky factorization of a Hermitian positive definite matrix in packed storage,
    /// overwriting ap with the factor of the triangle that uplo selects.
    /// </summary>
    private static unsafe void PackedCholeskyFactor(System.Char* uplo, System.Int32* n, NMath.Core.DoubleComplex* ap, System.Int32* info)
    {

      if (NMath.Core.NMathConfiguration.LogVerbose)
        NMath.Core.NMathConfiguration.Log("Native call: zpptrf");
      int _result = LapackBindings.Zpptrf(uplo, n, ap, info);
    }

    /// <summary>
    /// ap must hold the factor from PackedCholeskyFactor with the same uplo, and b is overwritten
    /// with the solutions.
    /// </summary>
    private static unsafe void PackedCholeskySolve(System.Char* uplo, System.Int32* n, System.Int32* nrhs, NMath.Core.DoubleComplex* ap, NMath.Core.DoubleComplex* b, System.Int32* ldb, System.Int32* info)
    {

      if (NMath.Core.NMathConfiguration.LogVerbose)
        NMath.Core.NMathConfiguration.Log("Native call: zpptrs");
      LapackBindings.Zpptrs(uplo, n, nrhs, ap, b, ldb, info);
    }

  }
  #endregion
}
