/*
 * Single-precision wrappers pass pointer arguments straight to LAPACK and BLAS routines through
 * LapackBindings. When NMathConfiguration.LogVerbose is set, each LapackBindings wrapper first
 * logs the routine name and only then makes the native call, so the entry is written even if the
 * native call fails. QrFactor, QrFormQ and Svd take a different route: they cast
 * BridgeManager.Instance.CurrentBridgeKernel to BridgeKernel and do no logging. Every argument is
 * a pointer, including scalars, following the Fortran by-reference convention, so callers must pin
 * or stack-allocate each value for the duration of the call.
 */
namespace CenterSpace.NMath.Kernel
{
    using System;
    using CenterSpace.NMath.Core;
    using CenterSpace.NMath.Native;

    public partial class MatrixDotNetBlas : KernelBase, CenterSpace.NMath.Matrix.IMatrixKernel
    {
        /// <summary>
        /// Computes the LU factorization with partial pivoting of an M-by-N band matrix via sgbtrf.
        /// Band storage needs LDAB of at least 2*KL+KU+1, so KL=1 and KU=2 need at least 6 rows. A
        /// positive INFO flags an exactly zero diagonal entry of U.
        /// </summary>
        private unsafe static void BandLuFactor(Int32* pM, Int32* pN, Int32* pKL, Int32* pKU, Single* pAb, Int32* pLdab, Int32* pIpiv, Int32* pINFO)
        {
            if (NMathConfiguration.LogVerbose)
            {
                NMathConfiguration.Log("Native call: sgbtrf");
            }

            LapackBindings.Sgbtrf(pM , pN , pKL , pKU , pAb , pLdab , pIpiv , pINFO );
        }

        /// <summary>
        /// Solves with the factors and IPIV produced by BandLuFactor, so that call must come first
        /// with the same N, KL, KU and LDAB. B is overwritten with the solution.
        /// </summary>
        private unsafe static void BandLuSolve(Char* pTRANS, Int32* pN, Int32* pKL, Int32* pKU, Int32* pNRHS, Single* pAb, Int32* pLdab, Int32* pIpiv, Single* pB, Int32* pLdb, Int32* pINFO)
        {
            if (NMathConfiguration.LogVerbose)
            {
                NMathConfiguration.Log("Native call: sgbtrs");
            }

            LapackBindings.Sgbtrs(pTRANS , pN , pKL , pKU , pNRHS , pAb , pLdab , pIpiv , pB , pLdb , pINFO );
        }

        /// <summary>
        /// Estimates the reciprocal condition number from BandLuFactor output. ANORM must be the
        /// norm of the original, unfactored matrix, taken in the norm named by NORM.
        /// </summary>
        private unsafe static void BandLuConditionEstimate(Char* pNORM, Int32* pN, Int32* pKL, Int32* pKU, Single* pAb, Int32* pLdab, Int32* pIpiv, Single* pANORM, Single* pRCOND, Single* pWORK, Int32* pIWORK, Int32* pINFO)
        {
            if (NMathConfiguration.LogVerbose)
            {
                NMathConfiguration.Log("Native call: sgbcon");
            }

            LapackBindings.Sgbcon(pNORM , pN , pKL , pKU , pAb , pLdab , pIpiv , pANORM , pRCOND , pWORK , pIWORK , pINFO );
        }

        /// <summary>
        /// Cholesky-factors a symmetric positive definite band matrix with KD off-diagonals, in
        /// place. A positive INFO means the leading minor of that order is not positive definite.
        /// </summary>
        private unsafe static void BandCholeskyFactor(Char* pUPLO, Int32* pN, Int32* pKd, Single* pAb, Int32* pLdab, Int32* pINFO)
        {
            if (NMathConfiguration.LogVerbose)
            {
                NMathConfiguration.Log("Native call: spbtrf");
            }

            LapackBindings.Spbtrf(pUPLO , pN , pKd , pAb , pLdab , pINFO );
        }

        /// <summary>
        /// Uses the BandCholeskyFactor result with the same UPLO and KD, overwriting B with the
        /// solution.
        /// </summary>
        private unsafe static void BandCholeskySolve(Char* pUPLO, Int32* pN, Int32* pKd, Int32* pNRHS, Single* pAb, Int32* pLdab, Single* pB, Int32* pLdb, Int32* pINFO)
        {
            if (NMathConfiguration.LogVerbose)
            {
                NMathConfiguration.Log("Native call: spbtrs");
            }

            LapackBindings.Spbtrs(pUPLO , pN , pKd , pNRHS , pAb , pLdab , pB , pLdb , pINFO );
        }

        /// <summary>
        /// Runs sgees for a real Schur form. pSelect is a native function pointer that is used only
        /// when SORT requests ordering, and SDIM returns how many eigenvalues it selected. Complex
        /// eigenvalues appear as pairs in WR and WI.
        /// </summary>
        private unsafe static void SchurDecompose(Char* pJOBVS, Char* pSORT, void* pSelect, Int32* pN, Single* pA, Int32* pLda, Int32* pSdim, Single* pWR, Single* pWI, Single* pVs, Int32* pLdvs, Single* pWork, Int32* pLwork, Int32* pBwork, Int32* pINFO)
        {
            if (NMathConfiguration.LogVerbose)
            {
                NMathConfiguration.Log("Native call: sgees");
            }

            LapackBindings.Sgees(pJOBVS , pSORT , pSelect , pN , pA , pLda , pSdim , pWR , pWI , pVs , pLdvs , pWork , pLwork , pBwork , pINFO );
        }

        /// <summary>
        /// Expects A to already hold the Cholesky factor. ANORM must be the norm of the original
        /// matrix.
        /// </summary>
        private unsafe static void CholeskyConditionEstimate(Char* pUPLO, Int32* pN, Single* pA, Int32* pLda, Single* pANORM, Single* pRCOND, Single* pWork, Int32* pIWork, Int32* pINFO)
        {
            if (NMathConfiguration.LogVerbose)
            {
                NMathConfiguration.Log("Native call: spocon");
            }

            LapackBindings.Spocon(pUPLO , pN , pA , pLda , pANORM , pRCOND , pWork , pIWork , pINFO );
        }

        /// <summary>
        /// Overwrites X with op(A)*X for triangular A. INCX is the stride between the elements of
        /// X.
        /// </summary>
        private unsafe static void TriangularMultiply(Char* pUplo, Char* pTrans, Char* pDiag, Int32* pN, Single* pA, Int32* pLda, Single* pX, Int32* pIncx)
        {
            if (NMathConfiguration.LogVerbose)
            {
                NMathConfiguration.Log("Native call: strmv");
            }

            LapackBindings.Strmv(pUplo , pTrans , pDiag , pN , pA , pLda , pX , pIncx );
        }

        /// <summary>
        /// Routes through the bridge kernel rather than LapackBindings and writes no log entry. The
        /// result is the same pointer-based QR factor shape that QrApplyQ and QrFormQ consume.
        /// </summary>
        private unsafe static void QrFactor(Int32* pM, Int32* pN, Single* pA, Int32* pLda, Single* pTau, Single* pWork, Int32* pLwork, Int32* pInfo)
        {
            ((BridgeKernel) BridgeManager.Instance.CurrentBridgeKernel).SingleQrFactor(pM , pN , pA , pLda , pTau , pWork , pLwork , pInfo );
        }

        /// <summary>
        /// Performs QR with column pivoting. On input, a nonzero JPVT entry pins that column to the
        /// front; on output, JPVT records the column permutation applied.
        /// </summary>
        private unsafe static void QrPivotedFactor(Int32* pM, Int32* pN, Single* pA, Int32* pLda, Int32* pJpvt, Single* pTau, Single* pWork, Int32* pLwork, Int32* pInfo)
        {
            if (NMathConfiguration.LogVerbose)
            {
                NMathConfiguration.Log("Native call: sgeqp3");
            }

            LapackBindings.Sgeqp3(pM , pN , pA , pLda , pJpvt , pTau , pWork , pLwork , pInfo );
        }

        /// <summary>
        /// Multiplies C by Q or its transpose, from the side given by SIDE. Q is defined by the K
        /// reflectors in A and TAU from a prior QR factorization.
        /// </summary>
        private unsafe static void QrApplyQ(Char* pSIDE, Char* pTRANS, Int32* pM, Int32* pN, Int32* pK, Single* pA, Int32* pLda, Single* pTAU, Single* pC, Int32* pLdc, Single* pWork, Int32* pLwork, Int32* pINFO)
        {
            if (NMathConfiguration.LogVerbose)
            {
                NMathConfiguration.Log("Native call: sormqr");
            }

            LapackBindings.Sormqr(pSIDE , pTRANS , pM , pN , pK , pA , pLda , pTAU , pC , pLdc , pWork , pLwork , pINFO );
        }

        /// <summary>
        /// Builds the explicit Q from the A and TAU of a QR factorization, via the bridge kernel
        /// and with no logging.
        /// </summary>
        private unsafe static void QrFormQ(Int32* pM, Int32* pN, Int32* pK, Single* pA, Int32* pLda, Single* pTau, Single* pWork, Int32* pLwork, Int32* pInfo)
        {
            ((BridgeKernel) BridgeManager.Instance.CurrentBridgeKernel).SingleFormQ(pM , pN , pK , pA , pLda , pTau , pWork , pLwork , pInfo );
        }

        /// <summary>
        /// Runs a divide-and-conquer SVD. JOBZ controls how many singular vectors go to U and VT,
        /// and the contents of A are destroyed. IWORK needs 8*min(M,N) entries, so M=5, N=3 needs
        /// 24.
        /// </summary>
        private unsafe static void SvdDivideConquer(Char* pJobz, Int32* pM, Int32* pN, Single* pA, Int32* pLda, Single* pS, Single* pU, Int32* pLdu, Single* pVt, Int32* pLdvt, Single* pWork, Int32* pLwork, Int32* pIwork, Int32* pInfo)
        {
            if (NMathConfiguration.LogVerbose)
            {
                NMathConfiguration.Log("Native call: sgesdd");
            }

            LapackBindings.Sgesdd(pJobz , pM , pN , pA , pLda , pS , pU , pLdu , pVt , pLdvt , pWork , pLwork , pIwork , pInfo );
        }

        /// <summary>
        /// Computes a standard SVD through the bridge kernel rather than LapackBindings, so no
        /// verbose log entry is written. JOBU and JOBVT select the vectors computed for each side
        /// independently.
        /// </summary>
        private unsafe static void Svd(Char* pJobu, Char* pJobvt, Int32* pM, Int32* pN, Single* pA, Int32* pLda, Single* pS, Single* pU, Int32* pLdu, Single* pVt, Int32* pLdvt, Single* pWork, Int32* pLwork, Int32* pInfo)
        {
            ((BridgeKernel) BridgeManager.Instance.CurrentBridgeKernel).SingleSvd(pJobu , pJobvt , pM , pN , pA , pLda , pS , pU , pLdu , pVt , pLdvt , pWork , pLwork , pInfo );
        }

        /// <summary>
        /// Solves with a triangular matrix held in packed storage of N*(N+1)/2 entries, so N=4 uses
        /// 10 values. A positive INFO means a zero diagonal entry, and no solution is computed.
        /// </summary>
        private unsafe static void TriangularPackedSolve(Char* pUPLO, Char* pTRANS, Char* pDIAG, Int32* pN, Int32* pNRHS, Single* pAP, Single* pB, Int32* pLDB, Int32* pINFO)
        {
            if (NMathConfiguration.LogVerbose)
            {
                NMathConfiguration.Log("Native call: stptrs");
            }

            LapackBindings.Stptrs(pUPLO , pTRANS , pDIAG , pN , pNRHS , pAP , pB , pLDB , pINFO );
        }

        /// <summary>
        /// Estimates the reciprocal condition number of a packed triangular matrix, which needs no
        /// separate ANORM argument.
        /// </summary>
        private unsafe static void TriangularPackedConditionEstimate(Char* pNORM, Char* pUPLO, Char* pDIAG, Int32* pN, Single* pAP, Single* pRCOND, Single* pWORK, Int32* pIWORK, Int32* pINFO)
        {
            if (NMathConfiguration.LogVerbose)
            {
                NMathConfiguration.Log("Native call: stpcon");
            }

            LapackBindings.Stpcon(pNORM , pUPLO , pDIAG , pN , pAP , pRCOND , pWORK , pIWORK , pINFO );
        }

        /// <summary>
        /// Inverts the packed triangular matrix in place. A positive INFO reports a singular
        /// matrix.
        /// </summary>
        private unsafe static void TriangularPackedInverse(Char* pUPLO, Char* pDIAG, Int32* pN, Single* pAP, Int32* pINFO)
        {
            if (NMathConfiguration.LogVerbose)
            {
                NMathConfiguration.Log("Native call: stptri");
            }

            LapackBindings.Stptri(pUPLO , pDIAG , pN , pAP , pINFO );
        }

        /// <summary>
        /// Provides the full-storage counterpart of TriangularPackedConditionEstimate, which reads
        /// A with leading dimension LDA.
        /// </summary>
        private unsafe static void TriangularConditionEstimate(Char* pNORM, Char* pUPLO, Char* pDIAG, Int32* pN, Single* pA, Int32* pLDA, Single* pRCOND, Single* pWORK, Int32* pIWORK, Int32* pINFO)
        {
            if (NMathConfiguration.LogVerbose)
            {
                NMathConfiguration.Log("Native call: strcon");
            }

            LapackBindings.Strcon(pNORM , pUPLO , pDIAG , pN , pA , pLDA , pRCOND , pWORK , pIWORK , pINFO );
        }
        /// <summary>
        /// Expects the band Cholesky factor from BandCholeskyFactor together with the norm of the
        /// original matrix.
        /// </summary>
        private unsafe static void SymmetricBandConditionEstimate(Char* pUPLO, Int32* pN, Int32* pKd, Single* pAb, Int32* pLdab, Single* pANorm, Single* pRCond, Single* pWork, Int32* pIWork, Int32* pInfo)
        {
            if (NMathConfiguration.LogVerbose)
            {
                NMathConfiguration.Log("Native call: spbcon");
            }

            LapackBindings.Spbcon(pUPLO , pN , pKd , pAb , pLdab , pANorm , pRCond , pWork , pIWork , pInfo );
        }

        /// <summary>
        /// Takes Double arrays rather than Single and overwrites X with op(AP)*X, where AP is a
        /// packed triangular matrix.
        /// </summary>
        private unsafe static void DoubleTriangularPackedMultiply(Char* pUPLO, Char* pTRANS, Char* pDIAG, Int32* pN, Double* pAP, Double* pX, Int32* pINCX)
        {
            if (NMathConfiguration.LogVerbose)
            {
                NMathConfiguration.Log("Native call: dtpmv");
            }

            LapackBindings.Dtpmv(pUPLO , pTRANS , pDIAG , pN , pAP , pX , pINCX );
        }

        /// <summary>
        /// Adds DA times DX to DY in double precision, using strides INCX and INCY, and leaves DX
        /// unchanged.
        /// </summary>
        private unsafe static void DoubleAxpy(Int32* pN, Double* pDA, Double* pDX, Int32* pINCX, Double* pDY, Int32* pINCY)
        {
            if (NMathConfiguration.LogVerbose)
            {
                NMathConfiguration.Log("Native call: daxpy");
            }

            LapackBindings.Daxpy(pN , pDA , pDX , pINCX , pDY , pINCY );
        }

    }
}
