namespace CenterSpace.NMath.Kernel
{
    using System;
    using CenterSpace.NMath.Core;
    using CenterSpace.NMath.Native;

    public partial class MatrixDotNetBlas : KernelBase, CenterSpace.NMath.Matrix.IMatrixKernel
    {
        // Real double-precision wrappers called by the double drivers. Like the other
        // wrappers they pass the pinned pointers straight through; failures come back in info.

        /// <summary>
        /// Least squares solution of a full-rank system by QR or LQ; b is overwritten with the solution.
        /// </summary>
        private static unsafe void LeastSquaresSolve(char* trans, int* m, int* n, int* nrhs, double* a, int* lda, double* b, int* ldb, double* work, int* lwork, int* info)
        {
            if (NMathConfiguration.LogVerbose)
            {
                NMathConfiguration.Log("Native call: dgels");
            }

            LapackBindings.Dgels(trans, m, n, nrhs, a, lda, b, ldb, work, lwork, info);
        }

        /// <summary>
        /// Eigenvalues, eigenvectors, balancing and condition numbers of a general matrix.
        /// </summary>
        private static unsafe void EigenDecompositionExpert(char* balanc, char* jobvl, char* jobvr, char* sense, int* n, double* a, int* lda, double* wr, double* wi, double* vl, int* ldvl, double* vr, int* ldvr, int* ilo, int* ihi, double* scale, double* abnrm, double* rconde, double* rcondv, double* work, int* lwork, int* iwork, int* info)
        {
            if (NMathConfiguration.LogVerbose)
            {
                NMathConfiguration.Log("Native call: dgeevx");
            }

            LapackBindings.Dgeevx(balanc, jobvl, jobvr, sense, n, a, lda, wr, wi, vl, ldvl, vr, ldvr, ilo, ihi, scale, abnrm, rconde, rcondv, work, lwork, iwork, info);
        }

        /// <summary>
        /// Reciprocal condition number of a Cholesky-factored band matrix; anorm is the 1-norm of the original.
        /// </summary>
        private static unsafe void BandedCholeskyConditionNumber(char* uplo, int* n, int* kd, double* ab, int* ldab, double* anorm, double* rcond, double* work, int* iwork, int* info)
        {
            if (NMathConfiguration.LogVerbose)
            {
                NMathConfiguration.Log("Native call: dpbcon");
            }

            LapackBindings.Dpbcon(uplo, n, kd, ab, ldab, anorm, rcond, work, iwork, info);
        }

        /// <summary>
        /// Real Schur form T = Z'AZ; a is overwritten by T, vs receives Z.
        /// </summary>
        private static unsafe void SchurDecomposition(char* jobvs, char* sort, void* select, int* n, double* a, int* lda, int* sdim, double* wr, double* wi, double* vs, int* ldvs, double* work, int* lwork, int* bwork, int* info)
        {
            if (NMathConfiguration.LogVerbose)
            {
                NMathConfiguration.Log("Native call: dgees");
            }

            LapackBindings.Dgees(jobvs, sort, select, n, a, lda, sdim, wr, wi, vs, ldvs, work, lwork, bwork, info);
        }

        /// <summary>
        /// QR factorization with column pivoting; jpvt receives the (one-based) permutation.
        /// </summary>
        private static unsafe void PivotedQrFactorization(int* m, int* n, double* a, int* lda, int* jpvt, double* tau, double* work, int* lwork, int* info)
        {
            if (NMathConfiguration.LogVerbose)
            {
                NMathConfiguration.Log("Native call: dgeqp3");
            }

            LapackBindings.Dgeqp3(m, n, a, lda, jpvt, tau, work, lwork, info);
        }

        /// <summary>
        /// Overwrites c with Q*c, Q'*c, c*Q or c*Q', Q given by the reflectors of a QR factorization.
        /// </summary>
        private static unsafe void MultiplyByQFromQr(char* side, char* trans, int* m, int* n, int* k, double* a, int* lda, double* tau, double* c, int* ldc, double* work, int* lwork, int* info)
        {
            if (NMathConfiguration.LogVerbose)
            {
                NMathConfiguration.Log("Native call: dormqr");
            }

            LapackBindings.Dormqr(side, trans, m, n, k, a, lda, tau, c, ldc, work, lwork, info);
        }

        /// <summary>
        /// Singular value decomposition by divide and conquer.
        /// </summary>
        private static unsafe void SingularValueDecomposition(char* jobz, int* m, int* n, double* a, int* lda, double* s, double* u, int* ldu, double* vt, int* ldvt, double* work, int* lwork, int* iwork, int* info)
        {
            if (NMathConfiguration.LogVerbose)
            {
                NMathConfiguration.Log("Native call: dgesdd");
            }

            LapackBindings.Dgesdd(jobz, m, n, a, lda, s, u, ldu, vt, ldvt, work, lwork, iwork, info);
        }

        /// <summary>
        /// Inverts a packed triangular matrix in place.
        /// </summary>
        private static unsafe void InvertPackedTriangular(char* uplo, char* diag, int* n, double* ap, int* info)
        {
            if (NMathConfiguration.LogVerbose)
            {
                NMathConfiguration.Log("Native call: dtptri");
            }

            LapackBindings.Dtptri(uplo, diag, n, ap, info);
        }

        /// <summary>
        /// Reciprocal condition number of a packed triangular matrix.
        /// </summary>
        private static unsafe void PackedTriangularConditionNumber(char* norm, char* uplo, char* diag, int* n, double* ap, double* rcond, double* work, int* iwork, int* info)
        {
            if (NMathConfiguration.LogVerbose)
            {
                NMathConfiguration.Log("Native call: dtpcon");
            }

            LapackBindings.Dtpcon(norm, uplo, diag, n, ap, rcond, work, iwork, info);
        }

        /// <summary>
        /// Solves with a packed triangular matrix; b is overwritten with the solution.
        /// </summary>
        private static unsafe void SolveTriangularPacked(char* uplo, char* trans, char* diag, int* n, int* nrhs, double* ap, double* b, int* ldb, int* info)
        {
            if (NMathConfiguration.LogVerbose)
            {
                NMathConfiguration.Log("Native call: dtptrs");
            }

            LapackBindings.Dtptrs(uplo, trans, diag, n, nrhs, ap, b, ldb, info);
        }

        /// <summary>
        /// Hands the double-precision QR factorization to the active bridge kernel, which logs and routes it.
        /// </summary>
        private static unsafe void QrFactorizationBridged(int* m, int* n, double* a, int* lda, double* tau, double* work, int* lwork, int* info)
        {
            ((BridgeKernel) BridgeManager.Instance.CurrentBridgeKernel).DoubleQrFactor(m, n, a, lda, tau, work, lwork, info);
        }

        /// <summary>
        /// Hands the forming of Q from a double-precision QR factorization to the active bridge kernel.
        /// </summary>
        private static unsafe void FormQFromQrBridged(int* m, int* n, int* k, double* a, int* lda, double* tau, double* work, int* lwork, int* info)
        {
            ((BridgeKernel) BridgeManager.Instance.CurrentBridgeKernel).DoubleFormQ(m, n, k, a, lda, tau, work, lwork, info);
        }

        /// <summary>
        /// Hands the double-precision SVD to the active bridge kernel.
        /// </summary>
        private static unsafe void SingularValueDecompositionBridged(char* jobu, char* jobvt, int* m, int* n, double* a, int* lda, double* s, double* u, int* ldu, double* vt, int* ldvt, double* work, int* lwork, int* info)
        {
            ((BridgeKernel) BridgeManager.Instance.CurrentBridgeKernel).DoubleSvd(jobu, jobvt, m, n, a, lda, s, u, ldu, vt, ldvt, work, lwork, info);
        }
    }
}
