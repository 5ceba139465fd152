/*
 * Wraps LAPACK and BLAS routines in private static unsafe methods. Each method logs the routine's
 * name when verbose logging is on, then passes every pointer argument unchanged to LapackBindings.
 * Scalars are also passed as pointers, which matches the by-reference Fortran calling convention
 * these libraries use. Nothing is checked or copied here: results come back through output
 * pointers, or through the return value for the dot product. The tridiagonal and packed routines
 * work as sequences: a factor call fills arrays and pivots, and the later solve, condition or
 * inverse calls read them.
 */
using System;
using CenterSpace.NMath.Core;
using CenterSpace.NMath.Matrix;
using CenterSpace.NMath.Native;

namespace CenterSpace.NMath.Kernel
{
  public partial class MatrixDotNetBlas : KernelBase, IMatrixKernel
  {
    /// <summary>
    /// Computes the generalized SVD of a complex double pair, A (m by n) and B (p by n), through
    /// zggsvd, and overwrites A and B. k and l receive how the n columns split between the two
    /// parts of the result, and info is returned untouched for the caller to check.
    /// </summary>
    unsafe private static void
    ComplexDoubleGeneralizedSvd( char *jobu, char *jobv, char *jobq, int *m, int *n, int *p, int *k,
            int *l, DoubleComplex *a, int *lda, DoubleComplex *b, int *ldb,
            double *alpha, double *beta, DoubleComplex *u, int *ldu, DoubleComplex *v,
            int *ldv, DoubleComplex *q, int *ldq, DoubleComplex *work, double *rwork, int *iwork, int *info )
    {
      // The log line is written before the native call, so the message appears even when the call
      // fails.
      if (NMathConfiguration.LogVerbose)
        NMathConfiguration.Log("Native call: zggsvd");

      LapackBindings.Zggsvd( jobu, jobv, jobq, m, n, p, k,
                  l, a, lda, b, ldb,
                  alpha, beta, u, ldu, v,
                  ldv, q, ldq, work, rwork, iwork, info );
    }

    /// <summary>
    /// Single-precision complex version of the routine above, with float alpha and beta and float
    /// real workspace.
    /// </summary>
    unsafe private static void
    ComplexFloatGeneralizedSvd( char *jobu, char *jobv, char *jobq, int *m, int *n, int *p, int *k,
            int *l, FloatComplex *a, int *lda, FloatComplex *b, int *ldb,
            float *alpha, float *beta, FloatComplex *u, int *ldu, FloatComplex *v,
            int *ldv, FloatComplex *q, int *ldq, FloatComplex *work, float *rwork, int *iwork, int *info )
    {
      if (NMathConfiguration.LogVerbose)
        NMathConfiguration.Log("Native call: cggsvd");

      LapackBindings.Cggsvd( jobu, jobv, jobq, m, n, p, k,
                  l, a, lda, b, ldb,
                  alpha, beta, u, ldu, v,
                  ldv, q, ldq, work, rwork, iwork, info );

    }

    /// <summary>
    /// Computes y = sa*x + y in place on sy. For example, n = 3, sa = 2, x = (1,2,3) and y =
    /// (1,1,1) leave y = (3,5,7); the increments let x and y be strided views.
    /// </summary>
    unsafe private static void
    FloatAxpy( int *n, float *sa, float *sx, int *incx, float *sy, int *incy )
    {
      if (NMathConfiguration.LogVerbose)
        NMathConfiguration.Log("Native call: saxpy");

      LapackBindings.Saxpy( n, sa, sx, incx, sy, incy );
    }

    /// <summary>
    /// Computes y = alpha*A*x + beta*y, where symmetric A is stored packed in ap with the triangle
    /// chosen by uplo. For n = 3, ap holds n(n+1)/2 = 6 elements.
    /// </summary>
    unsafe private static void
    FloatSymmetricPackedMatVec( char *uplo, int *n, float *alpha, float *ap, float *x,
           int *incx, float *beta, float *y, int *incy )
    {
      if (NMathConfiguration.LogVerbose)
        NMathConfiguration.Log("Native call: sspmv");

      LapackBindings.Sspmv( uplo, n, alpha, ap, x, incx, beta, y, incy );

    }

    /// <summary>
    /// Computes y = alpha*op(A)*x + beta*y for an m by n band matrix with kl sub-diagonals and ku
    /// super-diagonals, held in band storage with leading dimension lda.
    /// </summary>
    unsafe private static void
    FloatGeneralBandMatVec( char *trans, int *m, int *n, int *kl, int *ku, float *alpha,
           float *a, int *lda, float *x, int *incx, float *beta,
           float *y, int *incy )
    {
      if (NMathConfiguration.LogVerbose)
        NMathConfiguration.Log("Native call: sgbmv");

      LapackBindings.Sgbmv( trans, m, n, kl, ku, alpha,
           a, lda, x, incx, beta,
           y, incy );

    }

    /// <summary>
    /// Returns the dot product of n strided elements of sx and sy.
    /// </summary>
    unsafe private static float FloatDot( int *n, float *sx, int *incx, float *sy, int *incy )
    {
      if (NMathConfiguration.LogVerbose)
        NMathConfiguration.Log("Native call: sdot");

      return LapackBindings.Sdot( n, sx, incx, sy, incy );
    }

    /// <summary>
    /// Symmetric band version of the product above, with k off-diagonals stored on the side that
    /// uplo names.
    /// </summary>
    unsafe private static void
    FloatSymmetricBandMatVec( char *uplo, int *n, int *k, float *alpha, float *a, int *lda,
           float *x, int *incx, float *beta, float *y, int *incy )
    {
      if (NMathConfiguration.LogVerbose)
        NMathConfiguration.Log("Native call: ssbmv");

      LapackBindings.Ssbmv( uplo, n, k, alpha, a, lda,
           x, incx, beta, y, incy );
    }

    /// <summary>
    /// LU-factors a tridiagonal matrix in place, overwriting dl, d and du and filling du2 and ipiv.
    /// All five arrays must reach the solve and condition calls below unchanged.
    /// </summary>
    unsafe private static void
    FloatGeneralTridiagFactor( int *n, float *dl, float *d, float *du, float *du2,
            int *ipiv, int *info )
    {
      if (NMathConfiguration.LogVerbose)
        NMathConfiguration.Log("Native call: sgttrf");

      LapackBindings.Sgttrf( n, dl, d, du, du2,
            ipiv, info );
    }

    /// <summary>
    /// Overwrites the nrhs right-hand sides in b with the solution, using the factored tridiagonal
    /// arrays; trans selects A or its transpose.
    /// </summary>
    unsafe private static void
    FloatGeneralTridiagSolve( char *trans, int *n, int *nrhs, float *dl, float *d, float *du, float *du2,
            int *ipiv, float *b, int *ldb, int *info )
    {
      if (NMathConfiguration.LogVerbose)
        NMathConfiguration.Log("Native call: sgttrs");

      LapackBindings.Sgttrs( trans, n, nrhs, dl, d, du, du2,
            ipiv, b, ldb, info );
    }

    /// <summary>
    /// Writes the reciprocal condition estimate to rcond. anorm must be the norm of the original
    /// matrix, taken before factoring overwrote it.
    /// </summary>
    unsafe private static void
    FloatGeneralTridiagCondition( char *norm, int *n, float *dl, float *d, float *du, float *du2,
            int *ipiv, float *anorm, float *rcond, float *work, int *iwork, int *info )
    {
      if (NMathConfiguration.LogVerbose)
        NMathConfiguration.Log("Native call: sgtcon");

      LapackBindings.Sgtcon( norm, n, dl, d, du, du2,
            ipiv, anorm, rcond, work, iwork, info );
    }

    /// <summary>
    /// Factors a positive definite tridiagonal matrix, with diagonal d and off-diagonal e, in
    /// place; a nonzero info reports failure.
    /// </summary>
    unsafe private static void
    FloatPositiveTridiagFactor( int *n, float *d, float *e, int *info )
    {
      if (NMathConfiguration.LogVerbose)
        NMathConfiguration.Log("Native call: spttrf");

      LapackBindings.Spttrf( n, d, e, info );
    }

    /// <summary>
    /// Solves using d and e exactly as the positive definite tridiagonal factorization left them.
    /// </summary>
    unsafe private static void
    FloatPositiveTridiagSolve( int *n, int *nrhs, float *d, float *e, float *b,
            int *ldb, int *info )
    {
      if (NMathConfiguration.LogVerbose)
        NMathConfiguration.Log("Native call: spttrs");

      LapackBindings.Spttrs( n, nrhs, d, e, b,
            ldb, info );
    }

    /// <summary>
    /// Condition estimate for the factored positive definite tridiagonal matrix, with anorm taken
    /// from the unfactored matrix.
    /// </summary>
    unsafe private static void
    FloatPositiveTridiagCondition( int *n, float *d, float *e, float *anorm, float *rcond, float *work,
            int *info )
    {
      if (NMathConfiguration.LogVerbose)
        NMathConfiguration.Log("Native call: sptcon");

      LapackBindings.Sptcon( n, d, e, anorm, rcond, work,
            info );
    }

    /// <summary>
    /// Cholesky-factors the packed matrix in ap in place. The same uplo must be passed to the later
    /// solve, condition and inverse calls.
    /// </summary>
    unsafe private static void FloatPositivePackedFactor( char *uplo, int *n, float *ap, int *info )
    {
      if (NMathConfiguration.LogVerbose)
        NMathConfiguration.Log("Native call: spptrf");

      LapackBindings.Spptrf( uplo, n, ap, info );
    }

    /// <summary>
    /// Overwrites b with the solution, using the packed Cholesky factor produced by the factor call
    /// above.
    /// </summary>
    unsafe private static void
    FloatPositivePackedSolve( char *uplo, int *n, int *nrhs, float *ap, float *b, int *ldb, int *info )
    {
      if (NMathConfiguration.LogVerbose)
        NMathConfiguration.Log("Native call: spptrs");

      LapackBindings.Spptrs( uplo, n, nrhs, ap, b, ldb, info );
    }

    /// <summary>
    /// Condition estimate from the packed Cholesky factor, with anorm taken from the unfactored
    /// matrix.
    /// </summary>
    unsafe private static void
    FloatPositivePackedCondition( char *uplo, int *n, float *ap, float *anorm, float *rcond, float *work,
            int *iwork, int *info )
    {
      if (NMathConfiguration.LogVerbose)
        NMathConfiguration.Log("Native call: sppcon");

      LapackBindings.Sppcon( uplo, n, ap, anorm, rcond, work,
            iwork, info );
    }

    /// <summary>
    /// Factors a packed symmetric, possibly indefinite, matrix with pivoting; ipiv must be kept for
    /// the solve, condition and inverse calls.
    /// </summary>
    unsafe private static void
    FloatSymmetricPackedFactor( char *uplo, int *n, float *ap, int *ipiv, int *info )
    {
      if (NMathConfiguration.LogVerbose)
        NMathConfiguration.Log("Native call: ssptrf");

      LapackBindings.Ssptrf( uplo, n, ap, ipiv, info );
    }

    /// <summary>
    /// Solves using the packed symmetric factor and its pivots.
    /// </summary>
    unsafe private static void
    FloatSymmetricPackedSolve( char *uplo, int *n, int *nrhs, float *ap, int *ipiv, float *b, int *ldb,
            int *info )
    {
      if (NMathConfiguration.LogVerbose)
        NMathConfiguration.Log("Native call: ssptrs");

      LapackBindings.Ssptrs( uplo, n, nrhs, ap, ipiv, b, ldb, info );
    }

    /// <summary>
    /// Replaces the packed Cholesky factor in ap with the inverse of the original matrix.
    /// </summary>
    unsafe private static void FloatPositivePackedInverse( char *uplo, int *n, float *ap, int *info )
    {
      if (NMathConfiguration.LogVerbose)
        NMathConfiguration.Log("Native call: spptri");

      LapackBindings.Spptri( uplo, n, ap, info );
    }

    /// <summary>
    /// Condition estimate for the pivoted packed symmetric factor, using ipiv.
    /// </summary>
    unsafe private static void
    FloatSymmetricPackedCondition( char *uplo, int *n, float *ap, int *ipiv, float *anorm,
            float *rcond, float *work, int *iwork, int *info )
    {
      if (NMathConfiguration.LogVerbose)
        NMathConfiguration.Log("Native call: sspcon");

      LapackBindings.Sspcon( uplo, n, ap, ipiv, anorm,
            rcond, work, iwork, info );
    }

    /// <summary>
    /// Replaces the pivoted packed factor in ap with the inverse, using work as scratch space.
    /// </summary>
    unsafe private static void
    FloatSymmetricPackedInverse( char *uplo, int *n, float *ap, int *ipiv, float *work, int *info )
    {
      if (NMathConfiguration.LogVerbose)
        NMathConfiguration.Log("Native call: ssptri");

      LapackBindings.Ssptri( uplo, n, ap, ipiv, work, info );
    }
  }
}
