/*
 * Wraps single-precision complex LAPACK and BLAS routines, plus one double-precision symmetric
 * eigen routine, as private static unsafe methods of the partial MatrixDotNetBlas kernel. Each
 * wrapper logs the routine name when NMathConfiguration.LogVerbose is set, then passes its pointer
 * arguments unchanged to the matching LapackBindings entry. Callers own every buffer behind those
 * pointers and must keep them pinned during the call. Three wrappers allocate their own complex
 * scratch array and pin it with fixed only for the native call. The cgeev wrapper goes through the
 * current bridge kernel instead of LapackBindings.
 */
using System;

using CenterSpace.NMath.Core;
using CenterSpace.NMath.Matrix;
using CenterSpace.NMath.Native;

namespace CenterSpace.NMath.Kernel
{
  public partial class MatrixDotNetBlas : KernelBase, IMatrixKernel
  {
    #region Matlab interface dspevx

    /// <summary>
    /// Takes double-precision pointers, unlike the rest of this file. Results reach the caller only
    /// through M, W, Z, IFAIL and INFO.
    /// </summary>
    private static unsafe void SymmetricPackedEigenDriver(char* JOBZ, char* RANGE, char* UPLO, int* N, double* AP, double* VL, double* VU, int* IL, int* IU, double* ABSTOL, int* M, double* W, double* Z, int* LDZ, double* WORK, int* IWORK, int* IFAIL, int* INFO)
    {
      // The log check runs before every native call, so verbose logging records a call even when
      // the native routine then fails through INFO.
      if (NMathConfiguration.LogVerbose) NMathConfiguration.Log("Native call: dspevx");
      LapackBindings.Dspevx(JOBZ,RANGE,UPLO,N,AP,VL,VU,IL,IU,ABSTOL,M,W,Z,LDZ,WORK,IWORK,IFAIL,INFO);
    }
    #endregion 
    #region Matlab interface cgeevx

    /// <summary>
    /// The complex workspace is built here, so the caller supplies only the real RWORK buffer.
    /// </summary>
    private static unsafe void ComplexEigenExpertDriver(char* BALANC, char* JOBVOL, char* JOBVOR, char* SENSE, int* N, FloatComplex* A, int* LDA, FloatComplex* W, FloatComplex* VL, int* LDVL, FloatComplex* VR, int* LDVR, int* ILO, int* IHI, float* SCALE, float* abnrm, float* RCONE, float* RCONV, float* RWORK, int* INFO)
    {
      // Workspace length is N*(N+4); for N = 3 that gives 3*7 = 21 elements. The length is passed
      // by address as LWORK, so the native routine sees exactly the size that was allocated.
      int lwork = *N * (*N + 4);
      FloatComplex[] work = new FloatComplex[lwork];
      // Pinning the array itself, not its first element, also works for N = 0: the pointer is then
      // null instead of an index error.
      fixed (FloatComplex* workPtr = work)
      {
        if (NMathConfiguration.LogVerbose) NMathConfiguration.Log("Native call: cgeevx");
        LapackBindings.Cgeevx(BALANC, JOBVOL, JOBVOR, SENSE, N, A, LDA, W, VL, LDVL, VR, LDVR, ILO, IHI, SCALE, abnrm, RCONE, RCONV, workPtr, &lwork, RWORK, INFO);
      }
     
    }
    #endregion
    #region Matlab interface cgeev

    /// <summary>
    /// Does no logging and does not call LapackBindings. The cast throws InvalidCastException if
    /// the current bridge kernel is not a BridgeKernel.
    /// </summary>
    private static unsafe void ComplexEigenDriver(char* JOBVL, char* JOBVR, int* N, FloatComplex* A, int* LDA, FloatComplex* W, FloatComplex* VL, int* LDVL, FloatComplex* VR, int* LDVR, FloatComplex* WORK, int* LWORK, float* RWORK, int* INFO)
    {
      ((BridgeKernel)BridgeManager.Instance.CurrentBridgeKernel).ComplexSingleEigen(JOBVL, JOBVR, N, A, LDA, W, VL, LDVL, VR, LDVR, WORK, LWORK, RWORK, INFO);
    }
    #endregion
    #region Matlab interface cgebak

    /// <summary>
    /// Applies the balancing recorded in SCALE, ILO and IHI (such as the outputs of the cgeevx
    /// wrapper) back to the M vectors stored in V.
    /// </summary>
    private static unsafe void ComplexBalanceBackTransform(char* JOB, char* SIDE, int* N, int* ILO, int* IHI, float* SCALE, int* M, FloatComplex* V, int* LDV, int* INFO)
    {
      if (NMathConfiguration.LogVerbose) NMathConfiguration.Log("Native call: cgebak");
      LapackBindings.Cgebak(JOB, SIDE, N, ILO, IHI, SCALE, M, V, LDV, INFO);
    }
    #endregion
    #region Matlab interface chpevx

    private static unsafe void HermitianPackedEigenExpert(char* JOBZ, char* RANGE, char* UPLO, int* N, FloatComplex* AP, float* VL, float* VU, int* IL, int* IU, float* ABSTOL, int* M, float* W, FloatComplex* Z, int* LDZ, float* WORK, int* IWORK, int* IFAIL, int* INFO)
    {
      // The complex scratch length is twice the order; for N = 4 it holds 8 elements.
      int zSize = 2 * *N;
      FloatComplex[] tmp = new FloatComplex[zSize];
      // Taking &tmp[0] needs N of at least 1, because indexing an empty array throws
      // IndexOutOfRangeException.
      fixed (FloatComplex* work = &tmp[0])
      {
        if (NMathConfiguration.LogVerbose) NMathConfiguration.Log("Native call: chpevx");
        // The internal complex buffer goes in before the caller's float WORK, so the caller's
        // buffer serves as the real workspace.
        LapackBindings.Chpevx(JOBZ,RANGE,UPLO,N,AP,VL,VU,IL,IU,ABSTOL,M,W,Z,LDZ,work,WORK,IWORK,IFAIL,INFO);
      }
    }
    #endregion
    #region Matlab interface ctpmv

    /// <summary>
    /// The product overwrites X in place, so the caller's input vector is lost after the call.
    /// </summary>
    private static unsafe void ComplexTriangularPackedMultiply(char* UPLO, char* TRANS, char* DIAG, int* N, FloatComplex* AP, FloatComplex* X, int* INCX)
    {
      if (NMathConfiguration.LogVerbose) NMathConfiguration.Log("Native call: ctpmv");
      LapackBindings.Ctpmv(UPLO,TRANS,DIAG,N,AP,X,INCX);
    }
    #endregion
    #region Matlab interface caxpy

    /// <summary>
    /// Only Y is updated, as Y += ALPHA*X, and X is read-only.
    /// </summary>
    private static unsafe void ComplexScaledAdd(int* N, FloatComplex* ALPHA, FloatComplex* X, int* INCX, FloatComplex* Y, int* INCY)
    {
      if (NMathConfiguration.LogVerbose) NMathConfiguration.Log("Native call: caxpy");
      LapackBindings.Caxpy(N, ALPHA, X, INCX, Y, INCY);
    }
    #endregion
    #region Matlab interface cspmv

    /// <summary>
    /// Symmetric here means AP holds one triangle of a complex symmetric matrix, without
    /// conjugation. UPLO selects which triangle.
    /// </summary>
    private static unsafe void ComplexSymmetricPackedMultiply(char* UPLO, int* N, FloatComplex* ALPHA, FloatComplex* AP, FloatComplex* X, int* INCX, FloatComplex* BETA, FloatComplex* Y,  int* INCY)
    {
      if (NMathConfiguration.LogVerbose) NMathConfiguration.Log("Native call: cspmv");
      LapackBindings.Cspmv(UPLO,N,ALPHA,AP,X,INCX,BETA,Y,INCY);

    }
    #endregion
    #region Matlab interface cgees
    // Matrix Lapack functions
    // These are implementation for the lapack type functions.
    private static unsafe void ComplexSchurDecomposition(char* JOBVS, char* SORT, void* SELECT, int* N, FloatComplex* A, int* LDA, int* SDIM, FloatComplex* W, FloatComplex* VS, int* LDVS, FloatComplex* WORK, int* LWORK, float* RWORK, int* BWORK, int* INFO)
    {
      if (NMathConfiguration.LogVerbose) NMathConfiguration.Log("Native call: cgees");
      LapackBindings.Cgees(JOBVS, SORT, SELECT, N, A, LDA, SDIM, W, VS, LDVS, WORK, LWORK, RWORK, BWORK, INFO);
    }
    #endregion  

    #region Matlab interface cgbmv

    /// <summary>
    /// KL and KU give the sub- and super-diagonal counts of the band stored in A with leading
    /// dimension LDA.
    /// </summary>
    private static unsafe void ComplexBandMultiply(char* TRANS, int* M, int* N, int* KL, int* KU, FloatComplex* ALPHA, FloatComplex* A, int* LDA, FloatComplex* X, int* INCX, FloatComplex* BETA, FloatComplex* Y, int* INCY)
    {
      if (NMathConfiguration.LogVerbose) NMathConfiguration.Log("Native call: cgbmv");
      LapackBindings.Cgbmv(TRANS, M, N, KL, KU, ALPHA, A, LDA, X, INCX, BETA, Y, INCY);

    }
    #endregion
    #region Matlab interface cdotu

    /// <summary>
    /// The dot product is returned through ret_val rather than as a return value. It is
    /// unconjugated.
    /// </summary>
    private static unsafe void ComplexDotProduct(FloatComplex* ret_val, int* N, FloatComplex* X, int* INCX, FloatComplex* Y, int* INCY)
    {
      if (NMathConfiguration.LogVerbose) NMathConfiguration.Log("Native call: cdotu");
      LapackBindings.Cdotu(ret_val, N, X, INCX, Y, INCY);

    }
    #endregion
    #region Matlab interface cgttrf

    /// <summary>
    /// Overwrites DL, D and DU in place and fills DU2 and IPIV. The tridiagonal solve and
    /// condition-estimate wrappers below expect these same arrays.
    /// </summary>
    private static unsafe void ComplexTridiagonalFactor(int* N, FloatComplex* DL, FloatComplex* D,FloatComplex* DU, FloatComplex* DU2, int* IPIV, int* INFO)
    {
      if (NMathConfiguration.LogVerbose) NMathConfiguration.Log("Native call: cgttrf");
      LapackBindings.Cgttrf(N, DL, D, DU, DU2, IPIV, INFO);

    }
    #endregion

    #region Matlab interface cgttrs

    private static unsafe void ComplexTridiagonalSolve(char* TRANS, int* N, int* NRHS, FloatComplex* DL, FloatComplex* D, FloatComplex* DU, FloatComplex* DU2, int* IPIV, FloatComplex* B, int* LDB, int* INFO)
    {
      if (NMathConfiguration.LogVerbose) NMathConfiguration.Log("Native call: cgttrs");
      // Must follow the factor call on the same DL, D, DU, DU2 and IPIV. B is overwritten with the
      // solution.
      LapackBindings.Cgttrs(TRANS, N, NRHS, DL, D, DU, DU2, IPIV, B, LDB, INFO);

    }
    #endregion
    #region Matlab interface cgtcon

    private static unsafe void ComplexTridiagonalConditionEstimate(char* NORM, int* N, FloatComplex* DL, FloatComplex* D, FloatComplex* DU, FloatComplex* DU2, int* IPIV, float* ANORM, float* RCOND , int* INFO)
    {
      // Allocates 2N complex scratch elements and pins the first one, so N must be at least 1 here
      // as well.
      FloatComplex[] work = new FloatComplex[*N*2];
      fixed(FloatComplex*  workPtr = &work[0])
      {
        if (NMathConfiguration.LogVerbose) NMathConfiguration.Log("Native call: cgtcon");
        // ANORM must be the norm of the matrix before factoring. RCOND receives the reciprocal
        // condition estimate.
        LapackBindings.Cgtcon(NORM, N, DL, D, DU, DU2, IPIV, ANORM, RCOND, workPtr, INFO);
      }
    }
    #endregion
    #region Matlab interface cpttrf

    /// <summary>
    /// The Hermitian positive definite tridiagonal matrix has a real diagonal D and a complex
    /// off-diagonal E. Both are overwritten by the factors.
    /// </summary>
    private static unsafe void HermitianTridiagonalFactor(int* N, float* D, FloatComplex* E, int* INFO)
    {
      if (NMathConfiguration.LogVerbose) NMathConfiguration.Log("Native call: cpttrf");
      LapackBindings.Cpttrf(N, D, E, INFO);

    }
    #endregion
    #region Matlab interface cpttrs

    /// <summary>
    /// UPLO tells the solver how the factored E from the previous wrapper is interpreted. B is
    /// overwritten with the solution.
    /// </summary>
    private static unsafe void HermitianTridiagonalSolve(char* UPLO, int* N, int* NRHS, float* D, FloatComplex* E, FloatComplex* B, int* LDB, int* INFO)
    {
      if (NMathConfiguration.LogVerbose) NMathConfiguration.Log("Native call: cpttrs");
      LapackBindings.Cpttrs(UPLO, N, NRHS, D, E, B, LDB, INFO);
    }
    #endregion
    #region Matlab interface cptcon

    /// <summary>
    /// Unlike cgtcon, the caller supplies the real WORK buffer here.
    /// </summary>
    private static unsafe void HermitianTridiagonalConditionEstimate(int* N, float* D, FloatComplex* E,float* ANORM, float* RCOND, float* WORK, int* INFO)
    {
      if (NMathConfiguration.LogVerbose) NMathConfiguration.Log("Native call: cptcon");
      LapackBindings.Cptcon(N, D, E, ANORM, RCOND, WORK, INFO);

    }
    #endregion
    #region Matlab interface cpptrf

    /// <summary>
    /// AP is overwritten with the packed Cholesky factor, in the triangle selected by UPLO.
    /// </summary>
    private static unsafe void HermitianPackedCholeskyFactor(char* UPLO, int* N, FloatComplex* AP, int* INFO)
    {
      if (NMathConfiguration.LogVerbose) NMathConfiguration.Log("Native call: cpptrf");
      LapackBindings.Cpptrf(UPLO, N, AP, INFO);

    }
    #endregion
  }
}
