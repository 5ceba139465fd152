/*
 * Forwards the double-precision packed, band and tridiagonal matrix operations of the kernel to
 * native BLAS and LAPACK routines through LapackBindings. Each method first optionally logs the
 * native routine's name, then passes its pointer arguments through unchanged, so callers must pin
 * managed arrays and supply sizes and leading dimensions that the native routine accepts. The
 * factor, solve, condition-estimate and inverse wrappers are meant to be chained: the arrays and
 * pivot indices written by a factor call are the inputs to the later calls. Results and error
 * codes come back only through the pointed-to outputs.
 */
using System;
using System.Security;

using CenterSpace.NMath.Core;
using CenterSpace.NMath.Native;


namespace CenterSpace.NMath.Kernel
{
  // ==================================================
  public partial class MatrixDotNetBlas : KernelBase,
    CenterSpace.NMath.Matrix.IMatrixKernel
  {
    // ==================================================
    unsafe private static void SymmetricPackedMultiply(char* uplo, int* n, double* alpha, double* ap, double* x, int* incx, double* beta, double* y, int* incy)
    {
      // The verbose flag is read on every call, so turning logging on or off takes effect on the
      // next native call.
      if(NMathConfiguration.LogVerbose)
      {
        // The name is logged before the native call, so if the native routine faults, this line is
        // the last log entry.
        NMathConfiguration.Log("Native call: dspmv");
      }
      // Computes y := alpha*A*x + beta*y, where the symmetric A is stored packed as one triangle
      // of n(n+1)/2 values; for n = 3, ap holds 6 doubles.
      LapackBindings.Dspmv(uplo, n, alpha, ap, x, incx, beta, y, incy);
    }
    // --------------------------------------------------
    unsafe private static void GeneralBandMultiply(char* trans, int* m, int* n, int* kl, int* ku, double* alpha, double* a, int* lda, double* x, int* incx, double* beta, double* y, int* incy)
    {
      if(NMathConfiguration.LogVerbose)
      {
        NMathConfiguration.Log("Native call: dgbmv");
      }
      // A general m-by-n band matrix with kl sub-diagonals and ku super-diagonals occupies lda >=
      // kl+ku+1 rows in band storage, so kl = 1 and ku = 2 need lda of at least 4.
      LapackBindings.Dgbmv(trans, m, n, kl, ku, alpha, a, lda, x, incx, beta, y, incy);
    }
    // --------------------------------------------------
    unsafe private static double DotProduct(int* n, double* x, int* incx, double* y, int* incy)
    {
      if(NMathConfiguration.LogVerbose)
      {
        NMathConfiguration.Log("Native call: ddot");
      }
      // This is the only wrapper here that returns its result directly instead of writing through
      // a pointer.
      return LapackBindings.Ddot(n, x, incx, y, incy);
    }
    // --------------------------------------------------
    unsafe private static void SymmetricBandMultiply(char* uplo, int* n, int* k, double* alpha, double* a, int* lda, double* x, int* incx, double* beta, double* y, int* incy)
    {
      if(NMathConfiguration.LogVerbose)
      {
        NMathConfiguration.Log("Native call: dsbmv");
      }
      // Only the uplo triangle's k off-diagonals are read from the band storage, so lda must be at
      // least k+1.
      LapackBindings.Dsbmv(uplo, n, k, alpha, a, lda, x, incx, beta, y, incy);
    }
    // --------------------------------------------------
    unsafe private static void GeneralTridiagonalFactor(int* n, double* dl, double* d, double* du, double* du2, int* ipiv, int* info)
    {
      if(NMathConfiguration.LogVerbose)
      {
        NMathConfiguration.Log("Native call: dgttrf");
      }
      // For n = 4, dl and du hold 3 values each and du2 receives 2 fill-in values; all four arrays
      // and ipiv are overwritten with the LU factors.
      LapackBindings.Dgttrf(n, dl, d, du, du2, ipiv, info);
    }
    // --------------------------------------------------
    unsafe private static void GeneralTridiagonalSolve(char* trans, int* n, int* nrhs, double* dl, double* d, double* du, double* du2, int* ipiv, double* b, int* ldb, int* info)
    {
      if(NMathConfiguration.LogVerbose)
      {
        NMathConfiguration.Log("Native call: dgttrs");
      }
      // The dl, d, du, du2 and ipiv arrays must be the unmodified output of the factor call; b is
      // overwritten with the solution for all nrhs right-hand sides.
      LapackBindings.Dgttrs(trans, n, nrhs, dl, d, du, du2, ipiv, b, ldb, info);
    }
    // --------------------------------------------------
    unsafe private static void GeneralTridiagonalConditionEstimate(char* norm, int* n, double* dl, double* d, double* du, double* du2, int* ipiv, double* anorm, double* rcond, double* work, int* iwork, int* info)
    {
      if(NMathConfiguration.LogVerbose)
      {
        NMathConfiguration.Log("Native call: dgtcon");
      }
      // anorm must be the norm of the original matrix, taken before factoring, because the
      // factored arrays no longer hold it; rcond receives the reciprocal condition estimate, with
      // work sized 2n and iwork n.
      LapackBindings.Dgtcon(norm, n, dl, d, du, du2, ipiv, anorm, rcond, work, iwork, info);
    }
    // --------------------------------------------------
    unsafe private static void PositiveDefiniteTridiagonalFactor(int* n, double* d, double* e, int* info)
    {
      if(NMathConfiguration.LogVerbose)
      {
        NMathConfiguration.Log("Native call: dpttrf");
      }
      // info > 0 reports that the matrix is not positive definite; d and e are replaced by the
      // diagonal and subdiagonal of the L*D*L' factors.
      LapackBindings.Dpttrf(n, d, e, info);
    }
    // --------------------------------------------------
    unsafe private static void PositiveDefiniteTridiagonalSolve(int* n, int* nrhs, double* d, double* e, double* b, int* ldb, int* info)
    {
      if(NMathConfiguration.LogVerbose)
      {
        NMathConfiguration.Log("Native call: dpttrs");
      }
      // d and e must be the output of the positive definite tridiagonal factor call, not the
      // original matrix.
      LapackBindings.Dpttrs(n, nrhs, d, e, b, ldb, info);
    }
    // --------------------------------------------------
    unsafe private static void PositiveDefiniteTridiagonalConditionEstimate(int* n, double* d, double* e, double* anorm, double* rcond, double* work, int* info)
    {
      if(NMathConfiguration.LogVerbose)
      {
        NMathConfiguration.Log("Native call: dptcon");
      }
      // work needs n doubles; a small rcond signals a nearly singular matrix.
      LapackBindings.Dptcon(n, d, e, anorm, rcond, work, info);
    }
    // --------------------------------------------------
    unsafe private static void PositiveDefinitePackedFactor(char* uplo, int* n, double* ap, int* info)
    {
      if(NMathConfiguration.LogVerbose)
      {
        NMathConfiguration.Log("Native call: dpptrf");
      }
      // Overwrites ap with the Cholesky factor in the same packed layout; info > 0 gives the order
      // of the leading minor that is not positive definite.
      LapackBindings.Dpptrf(uplo, n, ap, info);
    }
    // --------------------------------------------------
    unsafe private static void PositiveDefinitePackedSolve(char* uplo, int* n, int* nrhs, double* ap, double* b, int* ldb, int* info)
    {
      if(NMathConfiguration.LogVerbose)
      {
        NMathConfiguration.Log("Native call: dpptrs");
      }
      LapackBindings.Dpptrs(uplo, n, nrhs, ap, b, ldb, info);
    }
    // --------------------------------------------------
    unsafe private static void PositiveDefinitePackedConditionEstimate(char* uplo, int* n, double* ap, double* anorm, double* rcond, double* work, int* iwork, int* info)
    {
      if(NMathConfiguration.LogVerbose)
      {
        NMathConfiguration.Log("Native call: dppcon");
      }
      LapackBindings.Dppcon(uplo, n, ap, anorm, rcond, work, iwork, info);
    }
    // --------------------------------------------------
    unsafe private static void SymmetricPackedFactor(char* uplo, int* n, double* ap, int* ipiv, int* info)
    {
      if(NMathConfiguration.LogVerbose)
      {
        NMathConfiguration.Log("Native call: dsptrf");
      }
      // ipiv records the 1-by-1 and 2-by-2 pivot blocks, and the solve, condition-estimate and
      // inverse calls below all need it.
      LapackBindings.Dsptrf(uplo, n, ap, ipiv, info);
    }
    // --------------------------------------------------
    unsafe private static void SymmetricPackedSolve(char* uplo, int* n, int* nrhs, double* ap, int* ipiv, double* b, int* ldb, int* info)
    {
      if(NMathConfiguration.LogVerbose)
      {
        NMathConfiguration.Log("Native call: dsptrs");
      }
      LapackBindings.Dsptrs(uplo, n, nrhs, ap, ipiv, b, ldb, info);
    }
    // --------------------------------------------------
    unsafe private static void PositiveDefinitePackedInverse(char* uplo, int* n, double* ap, int* info)
    {
      if(NMathConfiguration.LogVerbose)
      {
        NMathConfiguration.Log("Native call: dpptri");
      }
      // ap must already hold the Cholesky factor from the packed factor call; it is replaced in
      // place by the packed inverse.
      LapackBindings.Dpptri(uplo, n, ap, info);
    }
    // --------------------------------------------------
    unsafe private static void SymmetricPackedConditionEstimate(char* uplo, int* n, double* ap, int* ipiv, double* anorm, double* rcond, double* work, int* iwork, int* info)
    {
      if(NMathConfiguration.LogVerbose)
      {
        NMathConfiguration.Log("Native call: dspcon");
      }
      LapackBindings.Dspcon(uplo, n, ap, ipiv, anorm, rcond, work, iwork, info);
    }
    // --------------------------------------------------
    unsafe private static void SymmetricPackedInverse(char* uplo, int* n, double* ap, int* ipiv, double* work, int* info)
    {
      if(NMathConfiguration.LogVerbose)
      {
        NMathConfiguration.Log("Native call: dsptri");
      }
      // work needs n doubles, and ap and ipiv must come from the symmetric packed factor call.
      LapackBindings.Dsptri(uplo, n, ap, ipiv, work, info);
    }
    // --------------------------------------------------
    unsafe private static void GeneralBandFactor(int* m, int* n, int* kl, int* ku, double* ab, int* ldab, int* ipiv, int* info)
    {
      if(NMathConfiguration.LogVerbose)
      {
        NMathConfiguration.Log("Native call: dgbtrf");
      }
      // The extra kl rows hold fill-in from pivoting, so ldab >= 2*kl+ku+1; kl = 1 and ku = 2 give
      // at least 6.
      LapackBindings.Dgbtrf(m, n, kl, ku, ab, ldab, ipiv, info);
    }
    // --------------------------------------------------
    unsafe private static void GeneralBandSolve(char* trans, int* n, int* kl, int* ku, int* nrhs, double* ab, int* ldab, int* ipiv, double* b, int* ldb, int* info)
    {
      if(NMathConfiguration.LogVerbose)
      {
        NMathConfiguration.Log("Native call: dgbtrs");
      }
      // ab and ipiv must be unchanged since the band factor call, with the same kl and ku.
      LapackBindings.Dgbtrs(trans, n, kl, ku, nrhs, ab, ldab, ipiv, b, ldb, info);
    }
    // --------------------------------------------------
    unsafe private static void GeneralBandConditionEstimate(char* norm, int* n, int* kl, int* ku, double* ab, int* ldab, int* ipiv, double* anorm, double* rcond, double* work, int* iwork, int* info)
    {
      if(NMathConfiguration.LogVerbose)
      {
        NMathConfiguration.Log("Native call: dgbcon");
      }
      LapackBindings.Dgbcon(norm, n, kl, ku, ab, ldab, ipiv, anorm, rcond, work, iwork, info);
    }
    // --------------------------------------------------
    unsafe private static void PositiveDefiniteBandFactor(char* uplo, int* n, int* kd, double* ab, int* ldab, int* info)
    {
      if(NMathConfiguration.LogVerbose)
      {
        NMathConfiguration.Log("Native call: dpbtrf");
      }
      // ldab must be at least kd+1; on success ab holds the Cholesky factor in the same band
      // layout.
      LapackBindings.Dpbtrf(uplo, n, kd, ab, ldab, info);
    }
    // --------------------------------------------------
    unsafe private static void PositiveDefiniteBandSolve(char* uplo, int* n, int* kd, int* nrhs, double* ab, int* ldab, double* b, int* ldb, int* info)
    {
      if(NMathConfiguration.LogVerbose)
      {
        NMathConfiguration.Log("Native call: dpbtrs");
      }
      // b is overwritten with the solutions, using the factor that the positive definite band
      // factor call left in ab.
      LapackBindings.Dpbtrs(uplo, n, kd, nrhs, ab, ldab, b, ldb, info);
    }
  }
}
