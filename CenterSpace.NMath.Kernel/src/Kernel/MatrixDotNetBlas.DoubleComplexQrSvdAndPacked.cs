/*
 * Wraps complex LAPACK and BLAS routines for QR, SVD, packed triangular, banded and packed
 * Hermitian matrices in private static methods of the matrix kernel. Every argument is passed as a
 * pointer, so the native code reads sizes in place and writes its results and INFO back through
 * them. Methods that need scratch space allocate a managed work array and pin it with fixed for
 * the length of the native call. The Q-generation and SVD wrappers call twice: first with LWORK =
 * -1 so the routine reports the best work length in the first work element, then again with a
 * buffer of that length.
 */
using CenterSpace.NMath.Core;
using CenterSpace.NMath.Native;

namespace CenterSpace.NMath.Kernel
{
	public partial class MatrixDotNetBlas : KernelBase, Matrix.IMatrixKernel
	{
		private static unsafe void MultiplyByQ(  char* SIDE, char* TRANS, int* M, int* N, int* K, DoubleComplex* A, int* LDA, DoubleComplex* TAU, DoubleComplex* C, int* LDC, int* INFO )
		{
			int LWORK = -1;

			// Work length follows the dimension of C that the reflectors act across, scaled by
			// complexFactor: N columns when Q is applied from the left, M rows otherwise. No
			// workspace query is made here.
			if ( *SIDE == 'L' )
			{
				LWORK = *N * complexFactor;
			}
			else
			{
				LWORK = *M * complexFactor;
			}

			DoubleComplex[] _WORK = new DoubleComplex[LWORK];

			// Taking &_WORK[0] throws on an empty array, so LWORK must be positive by this point.
			fixed (DoubleComplex* WORK = &_WORK[0])
			{
				// Logging
				if (NMathConfiguration.LogVerbose) 
				{
					NMathConfiguration.Log("Native call: zunmqr");
				}

				// Native call
				LapackBindings.Zunmqr(  SIDE, TRANS, M, N, K, A, LDA, TAU, C, LDC, WORK, &LWORK, INFO );


			}
		}

		/// <summary>
		/// Overwrites A with the M-by-N matrix Q, built from the K reflectors held in A and their
		/// scalars in TAU.
		/// </summary>
		private static unsafe void GenerateQ(  int* M, int* N, int* K, DoubleComplex* A, int* LDA, DoubleComplex* TAU, int* INFO )
		{
			DoubleComplex[] _WORK_size = new DoubleComplex[1];
			// With LWORK = -1, zungqr only reports the best work length, in _WORK_size[0].Real.
			int LWORK = -1;


			fixed (DoubleComplex* WORK = _WORK_size)
			{
				// Logging
				if (NMathConfiguration.LogVerbose) 
				{
					NMathConfiguration.Log("Native call: zungqr");
				}

				// Native call
				LapackBindings.Zungqr(  M, N, K, A, LDA, TAU, WORK, &LWORK, INFO );


			}


			// The length comes back as a double in the real part. For example, 256.0 becomes LWORK
			// = 256, which the second call then receives as the actual buffer length.
			LWORK = (int)_WORK_size[0].Real;


			DoubleComplex[] _WORK = new DoubleComplex[LWORK];

			fixed (DoubleComplex* WORK = &_WORK[0])
			{
				// Logging
				if (NMathConfiguration.LogVerbose) 
				{
					NMathConfiguration.Log("Native call: zungqr");
				}

				// Native call
				LapackBindings.Zungqr(  M, N, K, A, LDA, TAU, WORK, &LWORK, INFO );


			}
		}

		/// <summary>
		/// Computes the SVD of A by divide and conquer, and A's contents are overwritten. JOBZ
		/// chooses how much of U and VT is formed. RWORK and IWORK come from the caller and are not
		/// sized here.
		/// </summary>
		private static unsafe void ComputeComplexSvd(  char* JOBZ, int* M, int* N, DoubleComplex* A, int* LDA, double* S, DoubleComplex* U, int* LDU, DoubleComplex* VT, int* LDVT, double* RWORK, int* IWORK, int* INFO )
		{
			int LWORK = -1;
			DoubleComplex[] _WORK_size = new DoubleComplex[1];

			fixed (DoubleComplex* WORK = _WORK_size)
			{
				// Logging
				if (NMathConfiguration.LogVerbose) 
				{
					NMathConfiguration.Log("Native call: zgesdd");
				}

				// Native call
				LapackBindings.Zgesdd(  JOBZ, M, N, A, LDA, S, U, LDU, VT, LDVT, WORK, &LWORK, RWORK, IWORK, INFO );


			}


			// Work size (LWORK) determined from numerical type (see declaration _WORK_size) previously
			LWORK = (int)_WORK_size[0].Real;


			// Work space to use
			DoubleComplex[] _WORK = new DoubleComplex[LWORK];

			fixed (DoubleComplex* WORK = &_WORK[0])
			{
				// Logging
				if (NMathConfiguration.LogVerbose) 
				{
					NMathConfiguration.Log("Native call: zgesdd");
				}

				// Native call
				LapackBindings.Zgesdd(  JOBZ, M, N, A, LDA, S, U, LDU, VT, LDVT, WORK, &LWORK, RWORK, IWORK, INFO );


			}
		}

		/// <summary>
		/// Uses the same two-pass query as ComputeComplexSvd, but hands the SVD to the current
		/// bridge kernel, with separate JOBU and JOBVT options, no IWORK and no logging. The cast
		/// throws if that kernel is not a BridgeKernel.
		/// </summary>
		private static unsafe void ComputeSvdViaBridge(  char* JOBU, char* JOBVT, int* M, int* N, DoubleComplex* A, int* LDA, double* S, DoubleComplex* U, int* LDU, DoubleComplex* VT, int* LDVT, double* RWORK, int* INFO )
		{
			int LWORK = -1;
			DoubleComplex[] _WORK_size = new DoubleComplex[1];


			fixed (DoubleComplex* WORK = _WORK_size)
			{
				((BridgeKernel)BridgeManager.Instance.CurrentBridgeKernel).ComplexDoubleSvd(  JOBU, JOBVT, M, N, A, LDA, S, U, LDU, VT, LDVT, WORK, &LWORK, RWORK, INFO );
			}


			// Work size (LWORK) determined from numerical type (see declaration _WORK_size) previously
			LWORK = (int)_WORK_size[0].Real;


			// Work space to use
			DoubleComplex[] _WORK = new DoubleComplex[LWORK];


			fixed (DoubleComplex* WORK = &_WORK[0])
			{
				((BridgeKernel)BridgeManager.Instance.CurrentBridgeKernel).ComplexDoubleSvd(  JOBU, JOBVT, M, N, A, LDA, S, U, LDU, VT, LDVT, WORK, &LWORK, RWORK, INFO );
			}

		}

		/// <summary>
		/// Solves op(A)·X = B for a packed triangular A and overwrites B with X. An INFO greater
		/// than zero marks a zero diagonal element, meaning A is singular.
		/// </summary>
		private static unsafe void SolveTriangularPacked(  char* UPLO, char* TRANS, char* DIAG, int* N, int* NRHS, DoubleComplex* AP, DoubleComplex* B, int* LDB, int* INFO )
		{
			// Logging
			if (NMathConfiguration.LogVerbose) 
			{
				NMathConfiguration.Log("Native call: ztptrs");
			}

			// Native call
			LapackBindings.Ztptrs(  UPLO, TRANS, DIAG, N, NRHS, AP, B, LDB, INFO );

		}

		/// <summary>
		/// Writes to RCOND the reciprocal condition number of a packed triangular matrix, in the
		/// norm that NORM selects. Values near zero mean A is ill-conditioned.
		/// </summary>
		private static unsafe void EstimateTriangularPackedCondition(  char* NORM, char* UPLO, char* DIAG, int* N, DoubleComplex* AP, double* RCOND, double* RWORK, int* INFO )
		{
			// ztpcon needs a complex work array of length 2N.
			DoubleComplex[] _WORK = new DoubleComplex[(*N) * 2];

			fixed (DoubleComplex* WORK = &_WORK[0])
			{
				// Logging
				if (NMathConfiguration.LogVerbose) 
				{
					NMathConfiguration.Log("Native call: ztpcon");
				}

				// Native call
				LapackBindings.Ztpcon(  NORM, UPLO, DIAG, N, AP, RCOND, WORK, RWORK, INFO );


			}
		}

		/// <summary>
		/// Inverts the packed triangular matrix in place. INFO reports a singular matrix.
		/// </summary>
		private static unsafe void InvertTriangularPacked(  char* UPLO, char* DIAG, int* N, DoubleComplex* A, int* INFO )
		{
			// Logging
			if (NMathConfiguration.LogVerbose) 
			{
				NMathConfiguration.Log("Native call: ztptri");
			}

			// Native call
			LapackBindings.Ztptri(  UPLO, DIAG, N, A, INFO );

		}

		/// <summary>
		/// Estimates RCOND for a banded Hermitian positive-definite matrix from its Cholesky factor
		/// in AB. ANORM must hold the norm of the original matrix.
		/// </summary>
		private static unsafe void EstimateBandCholeskyCondition(  char* UPLO, int* N, int* KD, DoubleComplex* AB, int* LDAB, double* ANORM, double* RCOND, double* RWORK, int* INFO )
		{
			DoubleComplex[] _WORK = new DoubleComplex[(*N) * 2];

			fixed (DoubleComplex* WORK = &_WORK[0])
			{
				// Logging
				if (NMathConfiguration.LogVerbose) 
				{
					NMathConfiguration.Log("Native call: zpbcon");
				}

				// Native call
				LapackBindings.Zpbcon(  UPLO, N, KD, AB, LDAB, ANORM, RCOND, WORK, RWORK, INFO );


			}
		}

		/// <summary>
		/// Applies the single-precision rank-one update AP := ALPHA·x·xᴴ + AP to a packed Hermitian
		/// matrix. ALPHA is real, so the result stays Hermitian.
		/// </summary>
		private static unsafe void HermitianRankOnePackedFloat(  char* UPLO, int* N, float* ALPHA, FloatComplex* X, int* INCX, FloatComplex* AP )
		{
			// Logging
			if (NMathConfiguration.LogVerbose) 
			{
				NMathConfiguration.Log("Native call: chpr");
			}

			// Native call
			LapackBindings.Chpr(  UPLO, N, ALPHA, X, INCX, AP );

		}

		/// <summary>
		/// Double-precision counterpart of the packed Hermitian rank-one update above.
		/// </summary>
		private static unsafe void HermitianRankOnePackedDouble(  char* UPLO, int* N, double* ALPHA, DoubleComplex* X, int* INCX, DoubleComplex* AP )
		{
			// Logging
			if (NMathConfiguration.LogVerbose) 
			{
				NMathConfiguration.Log("Native call: zhpr");
			}

			// Native call
			LapackBindings.Zhpr(  UPLO, N, ALPHA, X, INCX, AP );

		}

	}
}
