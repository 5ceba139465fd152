/*
 * Thin unsafe wrappers that forward pointer arguments to LAPACK and BLAS routines for
 * double-precision complex matrices stored in packed, banded or triangular form. Most of them log
 * the native routine name when verbose logging is on. Several allocate a managed workspace array
 * and pin it with fixed for the duration of the native call. The two QR-style methods make two
 * passes: a size query with lwork -1, then the real call with a buffer of the reported size.
 * Results come back only through the pointer arguments, with info carrying the routine's status.
 */
#pragma warning disable 1591

namespace CenterSpace.NMath.Kernel {
    using System;
    using System.Runtime.CompilerServices;
    using System.Security;
    using CenterSpace.NMath.Core;
    using CenterSpace.NMath.Matrix;
    using CenterSpace.NMath.Native;

    public partial class MatrixDotNetBlas : KernelBase, IMatrixKernel {
        /// <summary>
        /// zppcon estimates the reciprocal condition number from the Cholesky factor left in ap by
        /// zpptrf; anorm must be the norm of the original matrix, and rwork is supplied by the
        /// caller.
        /// </summary>
        private static unsafe void EstimateRcondPositivePacked(char* uplo, int* n, DoubleComplex* ap, double* anorm, double* rcond, double* rwork, int* info) {
            // Sized at 2*n, as zppcon requires. With *n of zero the array is empty, so &work[0]
            // throws IndexOutOfRangeException before any native call.
            DoubleComplex[] work = new DoubleComplex[*n * 2];
            fixed (DoubleComplex* workPtr = &work[0]) {
                if (NMathConfiguration.LogVerbose) {
                    NMathConfiguration.Log("Native call: zppcon");
                }
                LapackBindings.Zppcon(uplo, n, ap, anorm, rcond, workPtr, rwork, info);
            }
        }
        /// <summary>
        /// zhpcon expects ap and ipiv as produced by zhptrf; for n = 3 the workspace holds 6
        /// elements.
        /// </summary>
        private static unsafe void EstimateRcondHermitianPacked(char* uplo, int* n, DoubleComplex* ap, int* ipiv, double* anorm, double* rcond, int* info) {
            DoubleComplex[] work = new DoubleComplex[*n * 2];
            fixed (DoubleComplex* workPtr = &work[0]) {
                if (NMathConfiguration.LogVerbose) {
                    NMathConfiguration.Log("Native call: zhpcon");
                }
                int status = LapackBindings.Zhpcon(uplo, n, ap, ipiv, anorm, rcond, workPtr, info);
            }
        }
        /// <summary>
        /// zhptri overwrites the factor in ap with the inverse, in place, using the pivots from
        /// zhptrf; it needs n workspace elements.
        /// </summary>
        private static unsafe void InvertHermitianPacked(char* uplo, int* n, DoubleComplex* ap, int* ipiv, int* info) {
            DoubleComplex[] work = new DoubleComplex[*n];
            fixed (DoubleComplex* workPtr = &work[0]) {
                if (NMathConfiguration.LogVerbose) {
                    NMathConfiguration.Log("Native call: zhptri");
                }
                int status = LapackBindings.Zhptri(uplo, n, ap, ipiv, workPtr, info);
            }
        }
        /// <summary>
        /// zsptrf factors a complex symmetric matrix, which uses the plain transpose rather than
        /// the conjugate transpose used by zhptrf; the pivots go into ipiv.
        /// </summary>
        private static unsafe void FactorSymmetricPacked(char* uplo, int* n, DoubleComplex* ap, int* ipiv, int* info) {
            if (NMathConfiguration.LogVerbose) {
                NMathConfiguration.Log("Native call: zsptrf");
            }
            int status = LapackBindings.Zsptrf(uplo, n, ap, ipiv, info);
        }
        /// <summary>
        /// Uses the factor and ipiv from FactorSymmetricPacked; b is overwritten with the nrhs
        /// solution columns.
        /// </summary>
        private static unsafe void SolveSymmetricPacked(char* uplo, int* n, int* nrhs, DoubleComplex* ap, int* ipiv, DoubleComplex* b, int* ldb, int* info) {
            if (NMathConfiguration.LogVerbose) {
                NMathConfiguration.Log("Native call: zsptrs");
            }
            LapackBindings.Zsptrs(uplo, n, nrhs, ap, ipiv, b, ldb, info);
        }
        /// <summary>
        /// ap must already hold the Cholesky factor from zpptri's companion zpptrf; the inverse
        /// replaces it in place with no workspace.
        /// </summary>
        private static unsafe void InvertPositivePacked(char* uplo, int* n, DoubleComplex* ap, int* info) {
            if (NMathConfiguration.LogVerbose) {
                NMathConfiguration.Log("Native call: zpptri");
            }
            int status = LapackBindings.Zpptri(uplo, n, ap, info);
        }
        /// <summary>
        /// Computes y = alpha*A*x + beta*y, where A is Hermitian banded with k off-diagonals stored
        /// in rows of a, so lda must be at least k+1.
        /// </summary>
        private static unsafe void MultiplyHermitianBanded(char* uplo, int* n, int* k, DoubleComplex* alpha, DoubleComplex* a, int* lda, DoubleComplex* x, int* incx, DoubleComplex* beta, DoubleComplex* y, int* incy) {
            if (NMathConfiguration.LogVerbose) {
                NMathConfiguration.Log("Native call: zhbmv");
            }
            int status = LapackBindings.Zhbmv(uplo, n, k, alpha, a, lda, x, incx, beta, y, incy);
        }
        /// <summary>
        /// Bunch-Kaufman factorization of a Hermitian packed matrix; its ap and ipiv feed
        /// SolveHermitianPacked, InvertHermitianPacked and EstimateRcondHermitianPacked.
        /// </summary>
        private static unsafe void FactorHermitianPacked(char* uplo, int* n, DoubleComplex* ap, int* ipiv, int* info) {
            if (NMathConfiguration.LogVerbose) {
                NMathConfiguration.Log("Native call: zhptrf");
            }
            int status = LapackBindings.Zhptrf(uplo, n, ap, ipiv, info);
        }
        /// <summary>
        /// ap holds one triangle in n(n+1)/2 elements, for example 10 when n = 4; y is overwritten
        /// with alpha*A*x + beta*y.
        /// </summary>
        private static unsafe void MultiplyHermitianPacked(char* uplo, int* n, DoubleComplex* alpha, DoubleComplex* ap, DoubleComplex* x, int* incx, DoubleComplex* beta, DoubleComplex* y, int* incy) {
            if (NMathConfiguration.LogVerbose) {
                NMathConfiguration.Log("Native call: zhpmv");
            }
            LapackBindings.Zhpmv(uplo, n, alpha, ap, x, incx, beta, y, incy);
        }
        /// <summary>
        /// Solves with the factor and pivots from FactorHermitianPacked, overwriting b with the
        /// solution.
        /// </summary>
        private static unsafe void SolveHermitianPacked(char* uplo, int* n, int* nrhs, DoubleComplex* ap, int* ipiv, DoubleComplex* b, int* ldb, int* info) {
            if (NMathConfiguration.LogVerbose) {
                NMathConfiguration.Log("Native call: zhptrs");
            }
            int status = LapackBindings.Zhptrs(uplo, n, nrhs, ap, ipiv, b, ldb, info);
        }
        /// <summary>
        /// Symmetric counterpart of the Hermitian estimate; it needs the output of
        /// FactorSymmetricPacked and 2*n workspace.
        /// </summary>
        private static unsafe void EstimateRcondSymmetricPacked(char* uplo, int* n, DoubleComplex* ap, int* ipiv, double* anorm, double* rcond, int* info) {
            DoubleComplex[] work = new DoubleComplex[*n * 2];
            fixed (DoubleComplex* workPtr = &work[0]) {
                if (NMathConfiguration.LogVerbose) {
                    NMathConfiguration.Log("Native call: zspcon");
                }
                LapackBindings.Zspcon(uplo, n, ap, ipiv, anorm, rcond, workPtr, info);
            }
        }
        /// <summary>
        /// Inverts in place from the FactorSymmetricPacked output, with n workspace elements.
        /// </summary>
        private static unsafe void InvertSymmetricPacked(char* uplo, int* n, DoubleComplex* ap, int* ipiv, int* info) {
            DoubleComplex[] work = new DoubleComplex[*n];
            fixed (DoubleComplex* workPtr = &work[0]) {
                if (NMathConfiguration.LogVerbose) {
                    NMathConfiguration.Log("Native call: zsptri");
                }
                LapackBindings.Zsptri(uplo, n, ap, ipiv, workPtr, info);
            }
        }
        /// <summary>
        /// LU with partial pivoting of a banded matrix; ab needs ldab of at least 2*kl+ku+1 because
        /// the extra kl rows receive fill-in, for example 6 when kl = 1 and ku = 2.
        /// </summary>
        private static unsafe void FactorGeneralBanded(int* m, int* n, int* kl, int* ku, DoubleComplex* ab, int* ldab, int* ipiv, int* info) {
            if (NMathConfiguration.LogVerbose) {
                NMathConfiguration.Log("Native call: zgbtrf");
            }
            int status = LapackBindings.Zgbtrf(m, n, kl, ku, ab, ldab, ipiv, info);
        }
        /// <summary>
        /// Consumes ab and ipiv from FactorGeneralBanded; trans picks A, its transpose or its
        /// conjugate transpose.
        /// </summary>
        private static unsafe void SolveGeneralBanded(char* trans, int* n, int* kl, int* ku, int* nrhs, DoubleComplex* ab, int* ldab, int* ipiv, DoubleComplex* b, int* ldb, int* info) {
            if (NMathConfiguration.LogVerbose) {
                NMathConfiguration.Log("Native call: zgbtrs");
            }
            LapackBindings.Zgbtrs(trans, n, kl, ku, nrhs, ab, ldab, ipiv, b, ldb, info);
        }
        /// <summary>
        /// anorm must be the 1-norm or infinity-norm of the matrix before factoring, matching the
        /// norm character; the factor comes from FactorGeneralBanded.
        /// </summary>
        private static unsafe void EstimateRcondGeneralBanded(char* norm, int* n, int* kl, int* ku, DoubleComplex* ab, int* ldab, int* ipiv, double* anorm, double* rcond, double* rwork, int* info) {
            DoubleComplex[] work = new DoubleComplex[*n * 2];
            fixed (DoubleComplex* workPtr = &work[0]) {
                if (NMathConfiguration.LogVerbose) {
                    NMathConfiguration.Log("Native call: zgbcon");
                }
                int status = LapackBindings.Zgbcon(norm, n, kl, ku, ab, ldab, ipiv, anorm, rcond, workPtr, rwork, info);
            }
        }
        /// <summary>
        /// Cholesky factorization of a Hermitian positive-definite band matrix with kd
        /// off-diagonals, overwriting ab.
        /// </summary>
        private static unsafe void FactorPositiveBanded(char* uplo, int* n, int* kd, DoubleComplex* ab, int* ldab, int* info) {
            if (NMathConfiguration.LogVerbose) {
                NMathConfiguration.Log("Native call: zpbtrf");
            }
            LapackBindings.Zpbtrf(uplo, n, kd, ab, ldab, info);
        }
        /// <summary>
        /// Solves using the factor from FactorPositiveBanded; b receives the solution.
        /// </summary>
        private static unsafe void SolvePositiveBanded(char* uplo, int* n, int* kd, int* nrhs, DoubleComplex* ab, int* ldab, DoubleComplex* b, int* ldb, int* info) {
            if (NMathConfiguration.LogVerbose) {
                NMathConfiguration.Log("Native call: zpbtrs");
            }
            int status = LapackBindings.Zpbtrs(uplo, n, kd, nrhs, ab, ldab, b, ldb, info);
        }
        /// <summary>
        /// Overwrites x with op(A)*x for triangular A; with diag 'U' the diagonal of A is taken as
        /// ones and not read.
        /// </summary>
        private static unsafe void MultiplyTriangular(char* uplo, char* trans, char* diag, int* n, DoubleComplex* a, int* lda, DoubleComplex* x, int* incx) {
            if (NMathConfiguration.LogVerbose) {
                NMathConfiguration.Log("Native call: ztrmv");
            }
            LapackBindings.Ztrmv(uplo, trans, diag, n, a, lda, x, incx);
        }
        /// <summary>
        /// Runs the current bridge kernel's ComplexDoubleQrFactor twice. The first call passes
        /// lwork -1 and a one-element buffer, and the second passes a buffer of the size that call
        /// reported.
        /// </summary>
        private static unsafe void ExecuteWithSizedWorkspace(int* m, int* n, DoubleComplex* a, int* lda, DoubleComplex* tau, int* info) {
            DoubleComplex[] query = new DoubleComplex[1];
            int lwork = -1;
            fixed (DoubleComplex* queryPtr = query) {
                ((BridgeKernel)BridgeManager.Instance.CurrentBridgeKernel).ComplexDoubleQrFactor(m, n, a, lda, tau, queryPtr, &lwork, info);
            }
            // The reported size arrives as a complex value, so its real part is truncated to int.
            lwork = (int)query[0].Real;
            {
                DoubleComplex[] work = new DoubleComplex[lwork];
                fixed (DoubleComplex* workPtr = &work[0]) {
                    ((BridgeKernel)BridgeManager.Instance.CurrentBridgeKernel).ComplexDoubleQrFactor(m, n, a, lda, tau, workPtr, &lwork, info);
                }
            }
        }
        /// <summary>
        /// zgeqp3 computes a QR factorization with column pivoting. On entry, nonzero jpvt entries
        /// fix those columns to the front; on exit jpvt holds the permutation.
        /// </summary>
        private static unsafe void FactorQrPivoted(int* m, int* n, DoubleComplex* a, int* lda, int* jpvt, DoubleComplex* tau, double* rwork, int* info) {
            DoubleComplex[] query = new DoubleComplex[1];
            int lwork = -1;
            fixed (DoubleComplex* queryPtr = query) {
                if (NMathConfiguration.LogVerbose) {
                    NMathConfiguration.Log("Native call: zgeqp3");
                }
                // With lwork -1 the routine does no factoring and only writes the optimal
                // workspace size into query[0].
                int queryStatus = LapackBindings.Zgeqp3(m, n, a, lda, jpvt, tau, queryPtr, &lwork, rwork, info);
            }
            lwork = (int)query[0].Real;
            {
                DoubleComplex[] work = new DoubleComplex[lwork];
                fixed (DoubleComplex* workPtr = &work[0]) {
                    if (NMathConfiguration.LogVerbose) {
                        NMathConfiguration.Log("Native call: zgeqp3");
                    }
                    // This call does the factoring: a gets R on and above the diagonal and the
                    // reflectors below it, with their scalar factors in tau.
                    int status = LapackBindings.Zgeqp3(m, n, a, lda, jpvt, tau, workPtr, &lwork, rwork, info);
                }
            }
        }
    }
}
#pragma warning restore 1591
