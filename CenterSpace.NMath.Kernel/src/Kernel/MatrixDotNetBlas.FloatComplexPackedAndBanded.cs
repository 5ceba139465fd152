/*
 * Wraps single-precision complex LAPACK and BLAS routines for packed and banded matrices, plus QR
 * factorization, as static members of the MatrixDotNetBlas partial class. Each method forwards its
 * raw pointers unchanged, first writing a log line when verbose logging is on. Results and error
 * status come back through those pointers, chiefly info. Where a routine needs complex scratch
 * space, the method allocates a managed array and pins it with fixed for the length of the native
 * call. Factor methods fill ap or ab and ipiv, and the matching solve, invert and condition
 * methods then read them with the same uplo, n and storage layout.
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
         /// Expects ap to already hold the packed Cholesky factor in the triangle chosen by uplo,
         /// which is n*(n+1)/2 elements (10 for n = 4); b is overwritten with the solutions for
         /// nrhs right-hand sides.
         /// </summary>
         static unsafe void SolveCholeskyPacked(char* uplo, int* n, int* nrhs, FloatComplex* ap, FloatComplex* b, int* ldb, int* info) {
            if (NMathConfiguration.LogVerbose) 
            {
               NMathConfiguration.Log("Native call: cpptrs");
            }

            int rc = LapackBindings.Cpptrs(uplo,n,nrhs,ap,b,ldb,info);
         }
         static unsafe void EstimateCholeskyPackedCondition(char* uplo, int* n, FloatComplex* ap, float* anorm, float* rcond, float* work, int* info) {
            // cppcon needs a complex workspace of 2n elements, so n = 5 allocates 10; the caller's
            // float work is the separate real workspace. With n = 0 the array is empty, and taking
            // &workarray[0] throws before any native call.
            FloatComplex[] workarray = new FloatComplex[((*n)*2)];
            // Pinning stops the garbage collector from moving the array while native code writes
            // into it, and pwork is valid only inside this block.
            fixed (FloatComplex* pwork = &workarray[0]) {
            if (NMathConfiguration.LogVerbose) 
            {
               NMathConfiguration.Log("Native call: cppcon");
            }

            int rc = LapackBindings.Cppcon(uplo,n,ap,anorm,rcond,pwork,work,info);
         }
         }
         static unsafe void EstimateHermitianPackedCondition(char* uplo, int* n, FloatComplex* ap, int* ipiv, float* anorm, float* rcond, int* info) {
            // anorm must be the norm of the original matrix, and ap and ipiv must be the output of
            // FactorHermitianPacked; the 2n buffer is sized as in EstimateCholeskyPackedCondition.
            FloatComplex[] workarray = new FloatComplex[((*n)*2)];
            fixed (FloatComplex* pwork = &workarray[0]) {
            if (NMathConfiguration.LogVerbose) 
            {
               NMathConfiguration.Log("Native call: chpcon");
            }

            int rc = LapackBindings.Chpcon(uplo,n,ap,ipiv,anorm,rcond,pwork,info);
         }
         }
         static unsafe void InvertHermitianPacked(char* uplo, int* n, FloatComplex* ap, int* ipiv, int* info) {
            // chptri needs only n workspace elements, half of what the condition estimators
            // allocate; on success ap holds the packed inverse.
            FloatComplex[] workarray = new FloatComplex[(*n)];
            fixed (FloatComplex* pwork = &workarray[0]) {
            if (NMathConfiguration.LogVerbose) 
            {
               NMathConfiguration.Log("Native call: chptri");
            }

            int rc = LapackBindings.Chptri(uplo,n,ap,ipiv,pwork,info);
         }
         }
         /// <summary>
         /// This is the complex symmetric (not Hermitian) Bunch-Kaufman factorization, so its ap
         /// and ipiv belong with SolveSymmetricPacked and not with the Hermitian solve.
         /// </summary>
         static unsafe void FactorSymmetricPacked(char* uplo, int* n, FloatComplex* ap, int* ipiv, int* info) {
            if (NMathConfiguration.LogVerbose) 
            {
               NMathConfiguration.Log("Native call: csptrf");
            }

            int rc = LapackBindings.Csptrf(uplo,n,ap,ipiv,info);
         }
         static unsafe void SolveSymmetricPacked(char* uplo, int* n, int* nrhs, FloatComplex* ap, int* ipiv, FloatComplex* b, int* ldb, int* info) {
            if (NMathConfiguration.LogVerbose) 
            {
               NMathConfiguration.Log("Native call: csptrs");
            }

            LapackBindings.Csptrs(uplo,n,nrhs,ap,ipiv,b,ldb,info);
         }
         static unsafe void InvertCholeskyPacked(char* uplo, int* n, FloatComplex* ap, int* info) {
            if (NMathConfiguration.LogVerbose) 
            {
               NMathConfiguration.Log("Native call: cpptri");
            }

            int rc = LapackBindings.Cpptri(uplo,n,ap,info);
         }
         /// <summary>
         /// Computes y = alpha*A*x + beta*y for a Hermitian A with k off-diagonals in band storage,
         /// where lda must be at least k+1.
         /// </summary>
         static unsafe void MultiplyHermitianBanded(char* uplo, int* n, int* k, FloatComplex* alpha, FloatComplex* a, int* lda, FloatComplex* x, int* incx, FloatComplex* beta, FloatComplex* y, int* incy) {
            if (NMathConfiguration.LogVerbose) 
            {
               NMathConfiguration.Log("Native call: chbmv");
            }

            LapackBindings.Chbmv(uplo,n,k,alpha,a,lda,x,incx,beta,y,incy);
         }
         /// <summary>
         /// The ap and ipiv written here are the inputs to SolveHermitianPacked,
         /// InvertHermitianPacked and EstimateHermitianPackedCondition, which must receive the same
         /// uplo.
         /// </summary>
         static unsafe void FactorHermitianPacked(char* uplo, int* n, FloatComplex* ap, int* ipiv, int* info) {
            if (NMathConfiguration.LogVerbose) 
            {
               NMathConfiguration.Log("Native call: chptrf");
            }

            LapackBindings.Chptrf(uplo,n,ap,ipiv,info);
         }
         /// <summary>
         /// Performs the same update as MultiplyHermitianBanded, but A is packed, so no leading
         /// dimension is passed.
         /// </summary>
         static unsafe void MultiplyHermitianPacked(char* uplo, int* n, FloatComplex* alpha, FloatComplex* ap, FloatComplex* x, int* incx, FloatComplex* beta, FloatComplex* y, int* incy) {
            if (NMathConfiguration.LogVerbose) 
            {
               NMathConfiguration.Log("Native call: chpmv");
            }

            LapackBindings.Chpmv(uplo,n,alpha,ap,x,incx,beta,y,incy);
         }
         static unsafe void SolveHermitianPacked(char* uplo, int* n, int* nrhs, FloatComplex* ap, int* ipiv, FloatComplex* b, int* ldb, int* info) {
            if (NMathConfiguration.LogVerbose) 
            {
               NMathConfiguration.Log("Native call: chptrs");
            }

            LapackBindings.Chptrs(uplo,n,nrhs,ap,ipiv,b,ldb,info);
         }
         /// <summary>
         /// ab needs kl extra rows for fill-in from row interchanges, so ldab must be at least
         /// 2*kl+ku+1; kl = 1 and ku = 2 give 6. The result feeds SolveComplexBanded and
         /// EstimateComplexBandedCondition.
         /// </summary>
         static unsafe void FactorComplexBanded(int* m, int* n, int* kl, int* ku, FloatComplex* ab, int* ldab, int* ipiv, int* info) {
            if (NMathConfiguration.LogVerbose) 
            {
               NMathConfiguration.Log("Native call: cgbtrf");
            }

            int rc = LapackBindings.Cgbtrf(m,n,kl,ku,ab,ldab,ipiv,info);
         }
         /// <summary>
         /// trans chooses whether the system uses A, its transpose or its conjugate transpose,
         /// solved with the LU factors and pivots from FactorComplexBanded.
         /// </summary>
         static unsafe void SolveComplexBanded(char* trans, int* n, int* kl, int* ku, int* nrhs, FloatComplex* ab, int* ldab, int* ipiv, FloatComplex* b, int* ldb, int* info) {
            if (NMathConfiguration.LogVerbose) 
            {
               NMathConfiguration.Log("Native call: cgbtrs");
            }

            int rc = LapackBindings.Cgbtrs(trans,n,kl,ku,nrhs,ab,ldab,ipiv,b,ldb,info);
         }
         /// <summary>
         /// Uses the same 2n complex workspace as the packed estimators; norm must name the norm
         /// that anorm was computed in.
         /// </summary>
         static unsafe void EstimateComplexBandedCondition(char* norm, int* n, int* kl, int* ku, FloatComplex* ab, int* ldab, int* ipiv, float* anorm, float* rcond, float* work, int* info) {
            FloatComplex[] workarray = new FloatComplex[((*n)*2)];
            fixed (FloatComplex* pwork = &workarray[0]) {
            if (NMathConfiguration.LogVerbose) 
            {
               NMathConfiguration.Log("Native call: cgbcon");
            }

            int rc = LapackBindings.Cgbcon(norm,n,kl,ku,ab,ldab,ipiv,anorm,rcond,pwork,work,info);
         }
         }
         /// <summary>
         /// Overwrites ab with the banded Cholesky factor that SolveCholeskyBanded expects with the
         /// same uplo and kd.
         /// </summary>
         static unsafe void FactorCholeskyBanded(char* uplo, int* n, int* kd, FloatComplex* ab, int* ldab, int* info) {
            if (NMathConfiguration.LogVerbose) 
            {
               NMathConfiguration.Log("Native call: cpbtrf");
            }

            int rc = LapackBindings.Cpbtrf(uplo,n,kd,ab,ldab,info);
         }
         static unsafe void SolveCholeskyBanded(char* uplo, int* n, int* kd, int* nrhs, FloatComplex* ab, int* ldab, FloatComplex* b, int* ldb, int* info) {
            if (NMathConfiguration.LogVerbose) 
            {
               NMathConfiguration.Log("Native call: cpbtrs");
            }

            int rc = LapackBindings.Cpbtrs(uplo,n,kd,nrhs,ab,ldab,b,ldb,info);
         }
         /// <summary>
         /// Overwrites x in place with op(A)*x, and diag tells whether the diagonal is taken as all
         /// ones.
         /// </summary>
         static unsafe void MultiplyTriangularComplex(char* uplo, char* trans, char* diag, int* n, FloatComplex* a, int* lda, FloatComplex* x, int* incx) {
            if (NMathConfiguration.LogVerbose) 
            {
               NMathConfiguration.Log("Native call: ctrmv");
            }

            int rc = LapackBindings.Ctrmv(uplo,trans,diag,n,a,lda,x,incx);
         }
         /// <summary>
         /// Unlike the other methods, this one goes through the current bridge kernel instead of
         /// LapackBindings and logs nothing; it calls twice, first to size the workspace and then
         /// to factor.
         /// </summary>
         static unsafe void FactorComplexQR(int* m, int* n, FloatComplex* a, int* lda, FloatComplex* tau, int* info) {
            // A length of -1 makes the first call only report the optimal workspace size in the
            // real part of the first work element, without factoring.
            int tmplw = -1;
            FloatComplex[] tmpwork = new FloatComplex[1];
            fixed (FloatComplex* pwork = tmpwork) {
               ((BridgeKernel)BridgeManager.Instance.CurrentBridgeKernel).ComplexSingleQrFactor(m, n, a, lda, tau, pwork, &tmplw, info);
            }
            // The size arrives as a float and the cast truncates it to an int.
            tmplw = (int)tmpwork[0].Real;

            {
               // The buffer length and tmplw both come from the query, so the size passed to the
               // second call matches the array. If the query reports 0, taking &workarray[0]
               // throws IndexOutOfRangeException.
               FloatComplex[] workarray = new FloatComplex[tmplw];
               fixed (FloatComplex* pworkarray = &workarray[0]) {
                  ((BridgeKernel)BridgeManager.Instance.CurrentBridgeKernel).ComplexSingleQrFactor(m, n, a, lda, tau, pworkarray, &tmplw, info);
               }
            }
         }
         /// <summary>
         /// Uses the same two-call workspace query as FactorComplexQR but through LapackBindings;
         /// jpvt carries column pivots in and out, and both calls share the caller's real workspace
         /// work.
         /// </summary>
         static unsafe void FactorComplexQRPivoted(int* m, int* n, FloatComplex* a, int* lda, int* jpvt, FloatComplex* tau, float* work, int* info) {
            // get the lwork size
            FloatComplex[] tmpsize = new FloatComplex[1];
            int lwork = -1;
            fixed (FloatComplex* ptmpsize = tmpsize) {
               if (NMathConfiguration.LogVerbose) 
               {
                  NMathConfiguration.Log("Native call: cgeqp3");
               }

               int rc = LapackBindings.Cgeqp3(m,n,a,lda,jpvt,tau,ptmpsize,&lwork,work,info);
            }
            // The second call must use this size, since it matches the allocated array length
            // exactly.
            lwork = (int)tmpsize[0].Real; // now we have the lwork size.

            {
               FloatComplex[] worksize = new FloatComplex[lwork];
               fixed (FloatComplex* pworksize = &worksize[0]) {
                  if (NMathConfiguration.LogVerbose) 
                  {
                     NMathConfiguration.Log("Native call: cgeqp3");
                  }

                  int rc = LapackBindings.Cgeqp3(m,n,a,lda,jpvt,tau,pworksize,&lwork,work,info);
               }
            }
         }
		}
	}
