/*
 * Wraps native LAPACK routines. The single-precision complex methods cover QR products, SVD,
 * packed triangular solve, inverse and condition estimates, and band condition estimates. The
 * double-precision complex methods cover balancing, Hessenberg reduction, Schur eigenvalues and
 * triangular eigenvectors. Seven of the methods call the routine twice. The first call passes
 * LWORK = -1 and a one-element buffer, the size is read from the Real part of that element, and
 * the second call repeats the same arguments with a buffer of that size. Results and INFO come
 * back only through the caller's pointers, and each LapackBindings call is logged first when
 * verbose logging is on.
 */
using System;
using CenterSpace.NMath.Core;
using CenterSpace.NMath.Matrix;
using CenterSpace.NMath.Native;

namespace CenterSpace.NMath.Kernel
{

  public unsafe partial class MatrixDotNetBlas : KernelBase, IMatrixKernel
  {

/// <summary>
/// Applies the Q held as reflectors in A and TAU to C through cunmqr, on the side named by SIDE. If
/// the query reports a size of 0, it falls back to N * complexFactor when SIDE is 'L' and M *
/// complexFactor otherwise. For example, with SIDE 'L' and N = 5 the buffer gets 5 * complexFactor
/// elements. The fallback exists because taking &amp;WORK_tmp[0] of an empty array throws.
/// </summary>
static unsafe void FloatComplexMultiplyByQ(char* SIDE, char* TRANS, int* M, int* N, int* K, 
				  FloatComplex* A, int* LDA, 
				  FloatComplex* TAU, 
				  FloatComplex* C, int* LDC, 
				  int* INFO)
{
  FloatComplex[] qLWORK_tmp = new FloatComplex[1];
  // LWORK = -1 makes the routine write the size it wants into the first WORK element instead of
  // computing anything.
  int qLWORK = -1;
  fixed( FloatComplex* qLWORK_tmp2 = &qLWORK_tmp[0] )
  {
    if ( NMathConfiguration.LogVerbose )
    {
      NMathConfiguration.Log( "Native call: cunmqr" );
    }

    LapackBindings.Cunmqr( SIDE, TRANS, M, N, K, 
			A, LDA, 
			TAU, 
			C, LDC, 
			qLWORK_tmp2, &qLWORK, INFO );
  }
  // The size arrives as a complex value, so its real part is cast to int, and any fraction is cut
  // off.
  qLWORK = (int) qLWORK_tmp[0].Real;
  if(qLWORK == 0)
  { 
    if(*SIDE == 'L')
    {  qLWORK = (*N) * complexFactor; }
    else 
    {  qLWORK = (*M) * complexFactor; }
  }
  {
    FloatComplex[] WORK_tmp = new FloatComplex[qLWORK]; 
    fixed( FloatComplex* WORK_tmp2 = &WORK_tmp[ 0 ] )
    {
      if ( NMathConfiguration.LogVerbose )
      {
        NMathConfiguration.Log( "Native call: cunmqr" );
      }

      LapackBindings.Cunmqr( SIDE, TRANS, M, N, K, 
			    A, LDA, 
			    TAU, 
			    C, LDC, 
			    WORK_tmp2, &qLWORK, INFO );
    }
  }
}

/// <summary>
/// Uses cungqr to overwrite A with N columns of Q, built from the K reflectors and scalars in TAU
/// that a QR factorization left there. This method uses the queried size as it is and has no zero
/// fallback.
/// </summary>
static unsafe void FloatComplexGenerateQ(int* M, int* N, int* K, 
				  FloatComplex* A, int* LDA, 
				  FloatComplex* TAU, 
				  int* INFO)
{
  FloatComplex[] qLWORK_tmp = new FloatComplex[1];
  int qLWORK = -1;
  fixed( FloatComplex* qLWORK_tmp2 = &qLWORK_tmp[0] )
  {
    if ( NMathConfiguration.LogVerbose )
    {
      NMathConfiguration.Log( "Native call: cungqr" );
    }

    LapackBindings.Cungqr( M, N, K, 
			A, LDA, 
			TAU, 
			qLWORK_tmp2, &qLWORK, INFO );
  }
  qLWORK = (int) qLWORK_tmp[0].Real;
  {
    FloatComplex[] WORK_tmp = new FloatComplex[qLWORK]; 
    fixed( FloatComplex* WORK_tmp2 = &WORK_tmp[ 0 ] )
    {
      if ( NMathConfiguration.LogVerbose )
      {
        NMathConfiguration.Log( "Native call: cungqr" );
      }

      LapackBindings.Cungqr( M, N, K, 
			    A, LDA, 
			    TAU, 
			    WORK_tmp2, &qLWORK, INFO );
    }
  }
}

/// <summary>
/// Computes a divide-and-conquer SVD with cgesdd. JOBZ decides which parts of U and VT are written,
/// and S receives the singular values. RWORK and IWORK are supplied by the caller, so only the
/// complex WORK buffer is sized here.
/// </summary>
static unsafe void FloatComplexSvd(char* JOBZ, int* M, int* N, 
				  FloatComplex* A, int* LDA, 
				  float* S, 
				  FloatComplex* U, int* LDU, 
				  FloatComplex* VT, int* LDVT, 
				  float* RWORK, 
				  int* IWORK, 
				  int* INFO)
{
  int LWORK = -1;
  FloatComplex[] optWORK = new FloatComplex[1];
  fixed( FloatComplex* optWORK_tmp = optWORK )
  {
    if ( NMathConfiguration.LogVerbose )
    {
      NMathConfiguration.Log( "Native call: cgesdd" );
    }

    LapackBindings.Cgesdd( JOBZ, M, N, 
			A, LDA, 
			S, 
			U, LDU, 
			VT, LDVT, 
			optWORK_tmp, &LWORK, 
			RWORK, 
			IWORK, 
			INFO );
  }
  // The second call below runs with the same A, so the query must not have changed it.
  LWORK = (int) optWORK[0].Real;
  {
    FloatComplex[] WORK_tmp = new FloatComplex[LWORK]; 
    fixed( FloatComplex* WORK_tmp2 = &WORK_tmp[ 0 ] )
    {
      if ( NMathConfiguration.LogVerbose )
      {
        NMathConfiguration.Log( "Native call: cgesdd" );
      }

			LapackBindings.Cgesdd( JOBZ, M, N, 
				A, LDA, 
				S, 
				U, LDU, 
				VT, LDVT, 
				WORK_tmp2, &LWORK, 
				RWORK, 
				IWORK, 
				INFO );
    }
  }
}

/// <summary>
/// Follows the same query-then-run sequence, but sends both calls to ComplexSingleSvd on the
/// current bridge kernel rather than LapackBindings. It takes separate JOBU and JOBVT flags, has no
/// IWORK, and logs nothing. The cast throws InvalidCastException if the current kernel is not a
/// BridgeKernel.
/// </summary>
static unsafe void FloatComplexSvdBridge(char* JOBU, char* JOBVT, int* M, int* N, 
				  FloatComplex* A, int* LDA, 
				  float* S, 
				  FloatComplex* U, int* LDU, 
				  FloatComplex* VT, int* LDVT, 
				  float* RWORK, 
				  int* INFO)
{
  int LWORK = -1;
  FloatComplex[] optWORK = new FloatComplex[1];
  fixed( FloatComplex* optWORK_tmp = optWORK )
  {
    ((BridgeKernel) BridgeManager.Instance.CurrentBridgeKernel).ComplexSingleSvd( JOBU, JOBVT, M, N, 
			A, LDA, 
			S, 
			U, LDU, 
			VT, LDVT, 
			optWORK_tmp, &LWORK, 
			RWORK, 
			INFO );
  }
  LWORK = (int) optWORK[0].Real;
  {
    FloatComplex[] WORK_tmp = new FloatComplex[LWORK]; 
    fixed( FloatComplex* WORK_tmp2 = &WORK_tmp[ 0 ] )
    {
      ((BridgeKernel) BridgeManager.Instance.CurrentBridgeKernel).ComplexSingleSvd( JOBU, JOBVT, M, N, 
			    A, LDA, 
			    S, 
			    U, LDU, 
			    VT, LDVT, 
			    WORK_tmp2, &LWORK, 
			    RWORK, 
			    INFO );
    }
  }
}

/// <summary>
/// Uses ctptrs to solve a packed triangular system for NRHS right-hand sides, overwriting B with
/// the solution. It needs no workspace and makes a single call.
/// </summary>
static unsafe void FloatComplexTriangularPackedSolve(char* UPLO, char* TRANS, char* DIAG, int* N, int* NRHS, 
				  FloatComplex* AP, 
				  FloatComplex* B, int* LDB, 
				  int* INFO)
{
  if ( NMathConfiguration.LogVerbose )
  {
    NMathConfiguration.Log( "Native call: ctptrs" );
  }

  LapackBindings.Ctptrs( UPLO, TRANS, DIAG, N, NRHS, 
			AP, 
			B, LDB, INFO );
}

/// <summary>
/// Uses ctpcon to estimate the reciprocal condition number of a packed triangular matrix in the
/// norm chosen by NORM, writing it to RCOND.
/// </summary>
static unsafe void FloatComplexTriangularPackedConditionEstimate(char* NORM, char* UPLO, char* DIAG, int* N, 
				  FloatComplex* AP, 
				  float* RCOND, 
				  float* RWORK, 
				  int* INFO)
{
  // The complex workspace is sized at 2N elements without a query, so N = 4 gives 8. RWORK comes
  // from the caller.
  FloatComplex[] WORK_tmp = new FloatComplex[(*N) * 2];
  fixed( FloatComplex* WORK_tmp2 = &WORK_tmp[0] )
  {
    if ( NMathConfiguration.LogVerbose )
    {
      NMathConfiguration.Log( "Native call: ctpcon" );
    }

    LapackBindings.Ctpcon( NORM, UPLO, DIAG, N, 
			  AP, 
			  RCOND, 
			  WORK_tmp2, 
			  RWORK, INFO );
  }
}

/// <summary>
/// Uses ctptri to invert a packed triangular matrix in place in AP. A singular diagonal is reported
/// through INFO.
/// </summary>
static unsafe void FloatComplexTriangularPackedInverse(char* UPLO, char* DIAG, int* N, FloatComplex* AP, int* INFO)
{
  if ( NMathConfiguration.LogVerbose )
  {
    NMathConfiguration.Log( "Native call: ctptri" );
  }

  LapackBindings.Ctptri(UPLO, DIAG, N, AP, INFO);
}

/// <summary>
/// Uses cpbcon to estimate the reciprocal condition number of a positive-definite band matrix from
/// the factor stored in AB. ANORM must be the norm of the matrix before it was factored.
/// </summary>
static unsafe void FloatComplexPosDefBandConditionEstimate(char* UPLO, int* N, int* KD, FloatComplex* AB, int* LDAB, 
				float* ANORM, 
				float* RCOND, 
				float* RWORK, 
				int* INFO)
{
  FloatComplex[] WORK_tmp = new FloatComplex[(*N)*2];
  fixed( FloatComplex* WORK_tmp2 = &WORK_tmp[ 0 ] )
  {
    if ( NMathConfiguration.LogVerbose )
    {
      NMathConfiguration.Log( "Native call: cpbcon" );
    }

    LapackBindings.Cpbcon( UPLO, N, KD, AB, LDAB, 
			ANORM, 
			RCOND, 
			WORK_tmp2, RWORK, INFO );
  }
}

/// <summary>
/// Uses zgebal to balance A in place. It writes ILO and IHI, the same kind of bounds the Hessenberg
/// and Schur methods below accept, and records the permutations and scalings in SCALE.
/// </summary>
static unsafe void DoubleComplexBalance(char* JOB, int* N, DoubleComplex* A, int* LDA, int* ILO, int* IHI, double* SCALE, int* INFO)
{
  if ( NMathConfiguration.LogVerbose )
  {
    NMathConfiguration.Log( "Native call: zgebal" );
  }

  LapackBindings.Zgebal( JOB, N, A, LDA, ILO, IHI, SCALE, INFO );
}

/// <summary>
/// Uses zgehrd to reduce rows and columns ILO through IHI of A to upper Hessenberg form. The
/// reflectors are left below the subdiagonal of A and their scalars in TAU.
/// </summary>
static unsafe void DoubleComplexHessenbergReduce(int* N, int* ILO, int* IHI, DoubleComplex* A, int* LDA, 
				  DoubleComplex* TAU, 
				  int* INFO)
{
  DoubleComplex[] LWORK_tmp = new DoubleComplex[1];
  int qLWORK = -1;
  fixed( DoubleComplex* qLWORK_tmp = LWORK_tmp )
  {
    if ( NMathConfiguration.LogVerbose )
    {
      NMathConfiguration.Log( "Native call: zgehrd" );
    }

    LapackBindings.Zgehrd(N, ILO, IHI, A, LDA, 
			TAU, 
			qLWORK_tmp, &qLWORK, INFO );
  }
  qLWORK = (int) LWORK_tmp[0].Real;
  {
    DoubleComplex[] WORK_tmp = new DoubleComplex[qLWORK];
    fixed ( DoubleComplex* WORK_tmp2 = &WORK_tmp[ 0 ] )
    {
      if ( NMathConfiguration.LogVerbose )
      {
        NMathConfiguration.Log( "Native call: zgehrd" );
      }

      LapackBindings.Zgehrd(N, ILO, IHI, A, LDA, 
			  TAU, 
			  WORK_tmp2, &qLWORK, INFO );
    }
  }
}

/// <summary>
/// Uses zunghr to overwrite A, which must hold zgehrd output with the same ILO, IHI and TAU, with
/// the unitary matrix Q.
/// </summary>
static unsafe void DoubleComplexGenerateHessenbergQ(int* N, int* ILO, int* IHI, DoubleComplex* A, int* LDA, 
				  DoubleComplex* TAU, 
				  int* INFO)
{  
  DoubleComplex[] LWORK_tmp = new DoubleComplex[1];
  int qLWORK = -1;
  fixed( DoubleComplex* qLWORK_tmp = &LWORK_tmp[0] )
  {
    if ( NMathConfiguration.LogVerbose )
    {
      NMathConfiguration.Log( "Native call: zunghr" );
    }

    LapackBindings.Zunghr(N, ILO, IHI, A, LDA, 
			TAU, 
			qLWORK_tmp, &qLWORK, INFO );
  }
  qLWORK = (int) LWORK_tmp[0].Real;
  {
    DoubleComplex[] WORK_tmp = new DoubleComplex[qLWORK]; 
    fixed( DoubleComplex* WORK_tmp2 = &WORK_tmp[ 0 ] )
    {
      if ( NMathConfiguration.LogVerbose )
      {
        NMathConfiguration.Log( "Native call: zunghr" );
      }

      LapackBindings.Zunghr(N, ILO, IHI, A, LDA, 
			  TAU, 
			  WORK_tmp2, &qLWORK, INFO );
    }
  }
}

/// <summary>
/// Uses zhseqr to compute the eigenvalues of the Hessenberg matrix H into W. JOB decides whether H
/// is also replaced by its Schur form, and COMPZ decides whether Z is left alone, initialised or
/// updated with the Schur vectors.
/// </summary>
static unsafe void DoubleComplexSchurEigenvalues(char* JOB, char* COMPZ, int* N, int* ILO, int* IHI, DoubleComplex* H, int* LDH, DoubleComplex *Z, DoubleComplex* W, int* LDZ, int* INFO)
{
  DoubleComplex[] LWORK_tmp = new DoubleComplex[1];
  int qLWORK = -1;

  fixed( DoubleComplex* qLWORK_tmp = &LWORK_tmp[0] )
  {
    if ( NMathConfiguration.LogVerbose )
    {
      NMathConfiguration.Log( "Native call: zhseqr" );
    }

    // Both calls take W ahead of LDZ, in that argument order.
    LapackBindings.Zhseqr(JOB, COMPZ, N, ILO, IHI, H, LDH, Z, W, LDZ, qLWORK_tmp, &qLWORK, INFO );
  }
  qLWORK = (int) LWORK_tmp[0].Real;

  {
    DoubleComplex[] WORK_tmp = new DoubleComplex[qLWORK];
    fixed ( DoubleComplex* WORK_tmp2 = &WORK_tmp[ 0 ] )
    {
      if ( NMathConfiguration.LogVerbose )
      {
        NMathConfiguration.Log( "Native call: zhseqr" );
      }

      LapackBindings.Zhseqr(JOB, COMPZ, N, ILO, IHI, H, LDH, Z, W, LDZ, WORK_tmp2, &qLWORK, INFO );
    }
  }
}

/// <summary>
/// Uses ztrevc to compute eigenvectors of the upper triangular matrix T into VL, VR or both, as
/// SIDE selects. HOWMNY and SELECT choose which ones are computed. MM is the number of columns
/// available and M receives the number used.
/// </summary>
static unsafe void DoubleComplexTriangularEigenvectors(char* SIDE, char *HOWMNY, IntPtr SELECT, int* N, DoubleComplex* T, int* LDT, DoubleComplex* VL, int* LDVL, DoubleComplex* VR, int* LDVR, int* MM, int* M, int* INFO)
{
  // Both workspaces are sized from N without a query: N doubles for RWORK and 2N complex values
  // for WORK.
  double[] RWORK_TMP = new double[*N];
  DoubleComplex[] WORK_TMP = new DoubleComplex[2*(*N)];

  fixed (double* RWORK_TMP2 = &RWORK_TMP[0]) 
  {
    fixed (DoubleComplex* WORK_TMP2 = &WORK_TMP[0])
    {
      if ( NMathConfiguration.LogVerbose )
      {
        NMathConfiguration.Log( "Native call: ztrevc" );
      }

      LapackBindings.Ztrevc(SIDE, HOWMNY, SELECT, N, T, LDT, VL, LDVL, VR, LDVR, MM, M, WORK_TMP2, RWORK_TMP2, INFO);
    }
  }
}
  }
}
