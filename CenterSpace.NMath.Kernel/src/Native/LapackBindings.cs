using System;
using System.Runtime.InteropServices;
using System.Security;
namespace CenterSpace.NMath.Native
{
	/// <summary>
	/// The attribute skips the runtime's unmanaged-code permission stack walk on each call into
	/// these externs, which matters for the many short BLAS calls. The class is sealed and declares
	/// only static externs, so it holds no state of its own.
	/// </summary>
	[SuppressUnmanagedCodeSecurityAttribute()]
	internal sealed class LapackBindings : CenterSpace.NMath.Kernel.KernelBase
	{
		/// <summary>
		/// y := alpha*x + y over n single complex elements, with y overwritten in place. Strides
		/// select elements: with n=3 and incx=2, x[0], x[2] and x[4] are read. When n is 0 or less,
		/// y is left untouched.
		/// </summary>
		[DllImport("nmath_native_x86.dll", EntryPoint="caxpy_", CallingConvention=CallingConvention.Cdecl)]
		internal static unsafe extern int Caxpy(
			int* n, 
			CenterSpace.NMath.Core.FloatComplex* alpha, 
			CenterSpace.NMath.Core.FloatComplex* x, 
			int* incx, 
			CenterSpace.NMath.Core.FloatComplex* y, 
			int* incy);
		
		/// <summary>
		/// Unconjugated complex dot product, the sum of x_i*y_i. The complex result is written
		/// through the first pointer instead of being returned, so the caller must supply storage
		/// for one FloatComplex.
		/// </summary>
		[DllImport("nmath_native_x86.dll", EntryPoint="cdotu_", CallingConvention=CallingConvention.Cdecl)]
		internal static unsafe extern void Cdotu(
			CenterSpace.NMath.Core.FloatComplex* result, 
			int* n, 
			CenterSpace.NMath.Core.FloatComplex* x, 
			int* incx, 
			CenterSpace.NMath.Core.FloatComplex* y, 
			int* incy);
		
		/// <summary>
		/// Estimates the reciprocal condition number of a band matrix from the LU factor and pivots
		/// that Cgbtrf left in ab and ipiv. anorm must be the 1-norm or infinity-norm (chosen by
		/// norm) of the original matrix, computed before factoring, because the factor overwrote
		/// it. work needs 2n elements and rwork needs n. An rcond near machine epsilon signals a
		/// nearly singular matrix.
		/// </summary>
		[DllImport("nmath_native_x86.dll", EntryPoint="cgbcon_", CallingConvention=CallingConvention.Cdecl)]
		internal static unsafe extern int Cgbcon(
			char* norm, 
			int* n, 
			int* kl, 
			int* ku, 
			CenterSpace.NMath.Core.FloatComplex* ab, 
			int* ldab, 
			int* ipiv, 
			float* anorm, 
			float* rcond, 
			CenterSpace.NMath.Core.FloatComplex* work, 
			float* rwork, 
			int* info);
		
		/// <summary>
		/// y := alpha*op(A)*x + beta*y for an m by n band matrix with kl sub- and ku
		/// superdiagonals. In band storage, element (i,j) sits at a[(ku+i-j) + j*lda], so lda must
		/// be at least kl+ku+1.
		/// </summary>
		[DllImport("nmath_native_x86.dll", EntryPoint="cgbmv_", CallingConvention=CallingConvention.Cdecl)]
		internal static unsafe extern int Cgbmv(
			char* trans, 
			int* m, 
			int* n, 
			int* kl, 
			int* ku, 
			CenterSpace.NMath.Core.FloatComplex* alpha, 
			CenterSpace.NMath.Core.FloatComplex* a, 
			int* lda, 
			CenterSpace.NMath.Core.FloatComplex* x, 
			int* incx, 
			CenterSpace.NMath.Core.FloatComplex* beta, 
			CenterSpace.NMath.Core.FloatComplex* y, 
			int* incy);
		
		/// <summary>
		/// LU factorization with partial pivoting of a band matrix in place. ldab must be at least
		/// 2*kl+ku+1 because the top kl rows are fill-in space: with kl=1 and ku=1 that is 4 rows,
		/// with the matrix itself starting at row kl. ipiv is 1-based, and a positive info i means
		/// U(i,i) is exactly zero.
		/// </summary>
		[DllImport("nmath_native_x86.dll", EntryPoint="cgbtrf_", CallingConvention=CallingConvention.Cdecl)]
		internal static unsafe extern int Cgbtrf(
			int* m, 
			int* n, 
			int* kl, 
			int* ku, 
			CenterSpace.NMath.Core.FloatComplex* ab, 
			int* ldab, 
			int* ipiv, 
			int* info);
		
		/// <summary>
		/// Solves op(A)*X = B using ab and ipiv exactly as Cgbtrf left them, with the same kl, ku
		/// and ldab. The nrhs right-hand sides in b are overwritten with the solution.
		/// </summary>
		[DllImport("nmath_native_x86.dll", EntryPoint="cgbtrs_", CallingConvention=CallingConvention.Cdecl)]
		internal static unsafe extern int Cgbtrs(
			char* trans, 
			int* n, 
			int* kl, 
			int* ku, 
			int* nrhs, 
			CenterSpace.NMath.Core.FloatComplex* ab, 
			int* ldab, 
			int* ipiv, 
			CenterSpace.NMath.Core.FloatComplex* b, 
			int* ldb, 
			int* info);
		
		/// <summary>
		/// Undoes the balancing that a gebal step applied, by transforming m eigenvector columns in
		/// v. ilo, ihi and scale must be the values the balancing step returned. side selects left
		/// or right vectors, and job must match the balancing job.
		/// </summary>
		[DllImport("nmath_native_x86.dll", EntryPoint="cgebak_", CallingConvention=CallingConvention.Cdecl)]
		internal static unsafe extern int Cgebak(
			char* job, 
			char* side, 
			int* n, 
			int* ilo, 
			int* ihi, 
			float* scale, 
			int* m, 
			CenterSpace.NMath.Core.FloatComplex* v, 
			int* ldv, 
			int* info);
		
		/// <summary>
		/// Schur factorization A = Z*T*Z^H, with T upper triangular overwriting a. select is a
		/// callback pointer that the routine consults only when sort requests ordering; sdim then
		/// returns how many eigenvalues it chose. bwork is likewise needed only for sorting, and
		/// rwork needs n reals. Passing lwork = -1 makes work[0] return the optimal workspace size
		/// without computing anything.
		/// </summary>
		[DllImport("nmath_native_x86.dll", EntryPoint="cgees_", CallingConvention=CallingConvention.Cdecl)]
		internal static unsafe extern int Cgees(
			char* jobvs, 
			char* sort, 
			void* select, 
			int* n, 
			CenterSpace.NMath.Core.FloatComplex* a, 
			int* lda, 
			int* sdim, 
			CenterSpace.NMath.Core.FloatComplex* w, 
			CenterSpace.NMath.Core.FloatComplex* vs, 
			int* ldvs, 
			CenterSpace.NMath.Core.FloatComplex* work, 
			int* lwork, 
			float* rwork, 
			int* bwork, 
			int* info);
		
		/// <summary>
		/// Eigenvalues and, optionally, left and right eigenvectors with balancing (balanc) and
		/// condition numbers (sense). ilo, ihi and scale describe the balancing that was applied,
		/// abnrm is the 1-norm of the balanced matrix, and rconde and rcondv give per-eigenvalue
		/// and per-eigenvector reciprocal conditions. a is destroyed; an lwork of -1 queries the
		/// workspace size.
		/// </summary>
		[DllImport("nmath_native_x86.dll", EntryPoint="cgeevx_", CallingConvention=CallingConvention.Cdecl)]
		internal static unsafe extern int Cgeevx(
			char* balanc, 
			char* jobvl, 
			char* jobvr, 
			char* sense, 
			int* n, 
			CenterSpace.NMath.Core.FloatComplex* a, 
			int* lda, 
			CenterSpace.NMath.Core.FloatComplex* w, 
			CenterSpace.NMath.Core.FloatComplex* vl, 
			int* ldvl, 
			CenterSpace.NMath.Core.FloatComplex* vr, 
			int* ldvr, 
			int* ilo, 
			int* ihi, 
			float* scale, 
			float* abnrm, 
			float* rconde, 
			float* rcondv, 
			CenterSpace.NMath.Core.FloatComplex* work, 
			int* lwork, 
			float* rwork, 
			int* info);
		
		/// <summary>
		/// Eigenvalues go to w and eigenvectors go to vl and vr; jobvl and jobvr of 'N' skip the
		/// corresponding vectors, and ldvl or ldvr can then be 1. rwork needs 2n reals. A positive
		/// info means the QR iteration failed, and only the eigenvalues after index info are then
		/// valid.
		/// </summary>
		[DllImport("nmath_native_x86.dll", EntryPoint="cgeev_", CallingConvention=CallingConvention.Cdecl)]
		internal static unsafe extern int Cgeev(
			char* jobvl, 
			char* jobvr, 
			int* n, 
			CenterSpace.NMath.Core.FloatComplex* a, 
			int* lda, 
			CenterSpace.NMath.Core.FloatComplex* w, 
			CenterSpace.NMath.Core.FloatComplex* vl, 
			int* ldvl, 
			CenterSpace.NMath.Core.FloatComplex* vr, 
			int* ldvr, 
			CenterSpace.NMath.Core.FloatComplex* work, 
			int* lwork, 
			float* rwork, 
			int* info);
		
		/// <summary>
		/// QR factorization with column pivoting. On input, a nonzero jpvt entry pins that column
		/// to the front and a zero entry leaves it free; on output, jpvt holds the 1-based
		/// permutation. rwork needs 2n reals, and an lwork of -1 queries the workspace size.
		/// </summary>
		[DllImport("nmath_native_x86.dll", EntryPoint="cgeqp3_", CallingConvention=CallingConvention.Cdecl)]
		internal static unsafe extern int Cgeqp3(
			int* m, 
			int* n, 
			CenterSpace.NMath.Core.FloatComplex* a, 
			int* lda, 
			int* jpvt, 
			CenterSpace.NMath.Core.FloatComplex* tau, 
			CenterSpace.NMath.Core.FloatComplex* work, 
			int* lwork, 
			float* rwork, 
			int* info);
		
		/// <summary>
		/// QR factorization in place: R fills the upper triangle and the Householder vectors fill
		/// the part below the diagonal, with their scalars in tau (min(m,n) entries). Cungqr and
		/// Cunmqr need that same a and tau afterwards.
		/// </summary>
		[DllImport("nmath_native_x86.dll", EntryPoint="cgeqrf_", CallingConvention=CallingConvention.Cdecl)]
		internal static unsafe extern int Cgeqrf(
			int* m, 
			int* n, 
			CenterSpace.NMath.Core.FloatComplex* a, 
			int* lda, 
			CenterSpace.NMath.Core.FloatComplex* tau, 
			CenterSpace.NMath.Core.FloatComplex* work, 
			int* lwork, 
			int* info);
		
		/// <summary>
		/// SVD by divide and conquer. jobz chooses how much of U and V^H to compute ('A', 'S', 'O'
		/// or 'N'). s receives min(m,n) singular values in descending order, and iwork needs
		/// 8*min(m,n) integers. It is usually faster than Cgesvd on large matrices.
		/// </summary>
		[DllImport("nmath_native_x86.dll", EntryPoint="cgesdd_", CallingConvention=CallingConvention.Cdecl)]
		internal static unsafe extern int Cgesdd(
			char* jobz, 
			int* m, 
			int* n, 
			CenterSpace.NMath.Core.FloatComplex* a, 
			int* lda, 
			float* s, 
			CenterSpace.NMath.Core.FloatComplex* u, 
			int* ldu, 
			CenterSpace.NMath.Core.FloatComplex* vt, 
			int* ldvt, 
			CenterSpace.NMath.Core.FloatComplex* work, 
			int* lwork, 
			float* rwork, 
			int* iwork, 
			int* info);
		
		/// <summary>
		/// SVD by QR iteration. jobu and jobvt choose all columns ('A'), the first min(m,n) ('S'),
		/// overwrite a ('O') or none ('N'); both may not be 'O'. rwork needs 5*min(m,n) reals, and
		/// a positive info counts superdiagonals that did not converge.
		/// </summary>
		[DllImport("nmath_native_x86.dll", EntryPoint="cgesvd_", CallingConvention=CallingConvention.Cdecl)]
		internal static unsafe extern int Cgesvd(
			char* jobu, 
			char* jobvt, 
			int* m, 
			int* n, 
			CenterSpace.NMath.Core.FloatComplex* a, 
			int* lda, 
			float* s, 
			CenterSpace.NMath.Core.FloatComplex* u, 
			int* ldu, 
			CenterSpace.NMath.Core.FloatComplex* vt, 
			int* ldvt, 
			CenterSpace.NMath.Core.FloatComplex* work, 
			int* lwork, 
			float* rwork, 
			int* info);
		
		/// <summary>
		/// Condition estimate for a tridiagonal matrix from Cgttrf's dl, d, du, du2 and ipiv. anorm
		/// must come from the unfactored matrix, and work needs 2n elements.
		/// </summary>
		[DllImport("nmath_native_x86.dll", EntryPoint="cgtcon_", CallingConvention=CallingConvention.Cdecl)]
		internal static unsafe extern int Cgtcon(
			char* norm, 
			int* n, 
			CenterSpace.NMath.Core.FloatComplex* dl, 
			CenterSpace.NMath.Core.FloatComplex* d, 
			CenterSpace.NMath.Core.FloatComplex* du, 
			CenterSpace.NMath.Core.FloatComplex* du2, 
			int* ipiv, 
			float* anorm, 
			float* rcond, 
			CenterSpace.NMath.Core.FloatComplex* work, 
			int* info);
		
		/// <summary>
		/// C := alpha*op(A)*op(B) + beta*C, where op(A) is m by k and op(B) is k by n. transa and
		/// transb pick 'N', 'T' or 'C'. When beta is zero, the incoming contents of c are not read.
		/// </summary>
		[DllImport("nmath_native_x86.dll", EntryPoint="cgemm_", CallingConvention=CallingConvention.Cdecl)]
		internal static unsafe extern int Cgemm(
			char* transa, 
			char* transb, 
			int* m, 
			int* n, 
			int* k, 
			CenterSpace.NMath.Core.FloatComplex* alpha, 
			CenterSpace.NMath.Core.FloatComplex* a, 
			int* lda, 
			CenterSpace.NMath.Core.FloatComplex* b, 
			int* ldb, 
			CenterSpace.NMath.Core.FloatComplex* beta, 
			CenterSpace.NMath.Core.FloatComplex* c, 
			int* ldc);
		
		/// <summary>
		/// LU factorization P*A = L*U with partial pivoting, in place. ipiv holds min(m,n) 1-based
		/// row swaps, so ipiv[0]=3 swaps rows 0 and 2 in zero-based terms. A positive info i means
		/// U(i,i) is zero: the factor is complete but singular, and solving with it would divide by
		/// zero.
		/// </summary>
		[DllImport("nmath_native_x86.dll", EntryPoint="cgetrf_", CallingConvention=CallingConvention.Cdecl)]
		internal static unsafe extern int Cgetrf(
			int* m, 
			int* n, 
			CenterSpace.NMath.Core.FloatComplex* a, 
			int* lda, 
			int* ipiv, 
			int* info);
		
		/// <summary>
		/// Solves op(A)*X = B for a square n by n matrix using a and ipiv unchanged from Cgetrf. b
		/// holds nrhs columns and is overwritten with X.
		/// </summary>
		[DllImport("nmath_native_x86.dll", EntryPoint="cgetrs_", CallingConvention=CallingConvention.Cdecl)]
		internal static unsafe extern int Cgetrs(
			char* trans, 
			int* n, 
			int* nrhs, 
			CenterSpace.NMath.Core.FloatComplex* a, 
			int* lda, 
			int* ipiv, 
			CenterSpace.NMath.Core.FloatComplex* b, 
			int* ldb, 
			int* info);
		
		/// <summary>
		/// LU factorization of a tridiagonal matrix. dl and du hold n-1 entries each, d holds n,
		/// and du2 receives n-2 second-superdiagonal fill-in entries; for n=5 those sizes are 4, 5,
		/// 4 and 3. All four arrays and ipiv feed Cgttrs and Cgtcon.
		/// </summary>
		[DllImport("nmath_native_x86.dll", EntryPoint="cgttrf_", CallingConvention=CallingConvention.Cdecl)]
		internal static unsafe extern int Cgttrf(
			int* n, 
			CenterSpace.NMath.Core.FloatComplex* dl, 
			CenterSpace.NMath.Core.FloatComplex* d, 
			CenterSpace.NMath.Core.FloatComplex* du, 
			CenterSpace.NMath.Core.FloatComplex* du2, 
			int* ipiv, 
			int* info);
		
		/// <summary>
		/// Solves with the tridiagonal factor from Cgttrf. The dl, d, du, du2 and ipiv arrays must
		/// be passed back unchanged, and b is overwritten with the solution.
		/// </summary>
		[DllImport("nmath_native_x86.dll", EntryPoint="cgttrs_", CallingConvention=CallingConvention.Cdecl)]
		internal static unsafe extern int Cgttrs(
			char* trans, 
			int* n, 
			int* nrhs, 
			CenterSpace.NMath.Core.FloatComplex* dl, 
			CenterSpace.NMath.Core.FloatComplex* d, 
			CenterSpace.NMath.Core.FloatComplex* du, 
			CenterSpace.NMath.Core.FloatComplex* du2, 
			int* ipiv, 
			CenterSpace.NMath.Core.FloatComplex* b, 
			int* ldb, 
			int* info);
		
		/// <summary>
		/// y := alpha*A*x + beta*y for a Hermitian band matrix with k off-diagonals. Only the
		/// triangle named by uplo is read, and lda must be at least k+1.
		/// </summary>
		[DllImport("nmath_native_x86.dll", EntryPoint="chbmv_", CallingConvention=CallingConvention.Cdecl)]
		internal static unsafe extern int Chbmv(
			char* uplo, 
			int* n, 
			int* k, 
			CenterSpace.NMath.Core.FloatComplex* alpha, 
			CenterSpace.NMath.Core.FloatComplex* a, 
			int* lda, 
			CenterSpace.NMath.Core.FloatComplex* x, 
			int* incx, 
			CenterSpace.NMath.Core.FloatComplex* beta, 
			CenterSpace.NMath.Core.FloatComplex* y, 
			int* incy);
		
		/// <summary>
		/// Condition estimate for a Hermitian packed matrix using the factor and ipiv from Chptrf.
		/// anorm must be computed from the original matrix, and work needs 2n elements.
		/// </summary>
		[DllImport("nmath_native_x86.dll", EntryPoint="chpcon_", CallingConvention=CallingConvention.Cdecl)]
		internal static unsafe extern int Chpcon(
			char* uplo, 
			int* n, 
			CenterSpace.NMath.Core.FloatComplex* ap, 
			int* ipiv, 
			float* anorm, 
			float* rcond, 
			CenterSpace.NMath.Core.FloatComplex* work, 
			int* info);
		
		/// <summary>
		/// Selected eigenvalues and eigenvectors of a Hermitian packed matrix. range 'A' returns
		/// all; 'V' returns those in (vl, vu]; 'I' returns those with 1-based indices il..iu. m
		/// returns the count found. ifail lists eigenvectors that failed to converge when info is
		/// positive. ap is destroyed.
		/// </summary>
		[DllImport("nmath_native_x86.dll", EntryPoint="chpevx_", CallingConvention=CallingConvention.Cdecl)]
		internal static unsafe extern int Chpevx(
			char* jobz, 
			char* range, 
			char* uplo, 
			int* n, 
			CenterSpace.NMath.Core.FloatComplex* ap, 
			float* vl, 
			float* vu, 
			int* il, 
			int* iu, 
			float* abstol, 
			int* m, 
			float* w, 
			CenterSpace.NMath.Core.FloatComplex* z, 
			int* ldz, 
			CenterSpace.NMath.Core.FloatComplex* work, 
			float* rwork, 
			int* iwork, 
			int* ifail, 
			int* info);
		
		/// <summary>
		/// y := alpha*A*x + beta*y where A is Hermitian in packed form. With uplo 'U', element
		/// (i,j) with i&lt;=j sits at ap[i + j*(j+1)/2]; for n=3, (1,2) is at index 4.
		/// </summary>
		[DllImport("nmath_native_x86.dll", EntryPoint="chpmv_", CallingConvention=CallingConvention.Cdecl)]
		internal static unsafe extern int Chpmv(
			char* uplo, 
			int* n, 
			CenterSpace.NMath.Core.FloatComplex* alpha, 
			CenterSpace.NMath.Core.FloatComplex* ap, 
			CenterSpace.NMath.Core.FloatComplex* x, 
			int* incx, 
			CenterSpace.NMath.Core.FloatComplex* beta, 
			CenterSpace.NMath.Core.FloatComplex* y, 
			int* incy);
		
		/// <summary>
		/// Hermitian rank-1 update A := alpha*x*x^H + A on packed storage. alpha is real, not
		/// complex, because only a real scale keeps A Hermitian.
		/// </summary>
		[DllImport("nmath_native_x86.dll", EntryPoint="chpr_", CallingConvention=CallingConvention.Cdecl)]
		internal static unsafe extern int Chpr(
			char* uplo, 
			int* n, 
			float* alpha, 
			CenterSpace.NMath.Core.FloatComplex* x, 
			int* incx, 
			CenterSpace.NMath.Core.FloatComplex* ap);
		
		/// <summary>
		/// Bunch-Kaufman factorization of a Hermitian packed matrix in place. A negative ipiv entry
		/// marks a 2 by 2 pivot block, which Chptrs, Chptri and Chpcon decode from the same ipiv. A
		/// positive info means a zero diagonal block.
		/// </summary>
		[DllImport("nmath_native_x86.dll", EntryPoint="chptrf_", CallingConvention=CallingConvention.Cdecl)]
		internal static unsafe extern int Chptrf(
			char* uplo, 
			int* n, 
			CenterSpace.NMath.Core.FloatComplex* ap, 
			int* ipiv, 
			int* info);
		
		/// <summary>
		/// Overwrites the Chptrf factor in ap with the inverse of the original Hermitian matrix.
		/// work needs n elements, and the call fails with a positive info if the matrix is
		/// singular.
		/// </summary>
		[DllImport("nmath_native_x86.dll", EntryPoint="chptri_", CallingConvention=CallingConvention.Cdecl)]
		internal static unsafe extern int Chptri(
			char* uplo, 
			int* n, 
			CenterSpace.NMath.Core.FloatComplex* ap, 
			int* ipiv, 
			CenterSpace.NMath.Core.FloatComplex* work, 
			int* info);
		
		/// <summary>
		/// Solves A*X = B using ap and ipiv from Chptrf; b's nrhs columns are overwritten with X.
		/// </summary>
		[DllImport("nmath_native_x86.dll", EntryPoint="chptrs_", CallingConvention=CallingConvention.Cdecl)]
		internal static unsafe extern int Chptrs(
			char* uplo, 
			int* n, 
			int* nrhs, 
			CenterSpace.NMath.Core.FloatComplex* ap, 
			int* ipiv, 
			CenterSpace.NMath.Core.FloatComplex* b, 
			int* ldb, 
			int* info);
		
		/// <summary>
		/// Condition estimate for a positive definite band matrix from its Cpbtrf Cholesky factor.
		/// anorm must be the 1-norm of the original matrix; work needs 2n elements and rwork needs
		/// n.
		/// </summary>
		[DllImport("nmath_native_x86.dll", EntryPoint="cpbcon_", CallingConvention=CallingConvention.Cdecl)]
		internal static unsafe extern int Cpbcon(
			char* uplo, 
			int* n, 
			int* kd, 
			CenterSpace.NMath.Core.FloatComplex* ab, 
			int* ldab, 
			float* anorm, 
			float* rcond, 
			CenterSpace.NMath.Core.FloatComplex* work, 
			float* rwork, 
			int* info);
		
		/// <summary>
		/// Band Cholesky factorization in place, with ldab at least kd+1. For uplo 'U', element
		/// (i,j) sits at ab[(kd+i-j) + j*ldab]. A positive info i means the leading minor of order
		/// i is not positive definite.
		/// </summary>
		[DllImport("nmath_native_x86.dll", EntryPoint="cpbtrf_", CallingConvention=CallingConvention.Cdecl)]
		internal static unsafe extern int Cpbtrf(
			char* uplo, 
			int* n, 
			int* kd, 
			CenterSpace.NMath.Core.FloatComplex* ab, 
			int* ldab, 
			int* info);
		
		/// <summary>
		/// Solves A*X = B with the band Cholesky factor from Cpbtrf; kd, ldab and uplo must match
		/// that call.
		/// </summary>
		[DllImport("nmath_native_x86.dll", EntryPoint="cpbtrs_", CallingConvention=CallingConvention.Cdecl)]
		internal static unsafe extern int Cpbtrs(
			char* uplo, 
			int* n, 
			int* kd, 
			int* nrhs, 
			CenterSpace.NMath.Core.FloatComplex* ab, 
			int* ldab, 
			CenterSpace.NMath.Core.FloatComplex* b, 
			int* ldb, 
			int* info);
		
		/// <summary>
		/// Condition estimate for a positive definite packed matrix from the Cpptrf factor, with
		/// work of 2n elements and rwork of n.
		/// </summary>
		[DllImport("nmath_native_x86.dll", EntryPoint="cppcon_", CallingConvention=CallingConvention.Cdecl)]
		internal static unsafe extern int Cppcon(
			char* uplo, 
			int* n, 
			CenterSpace.NMath.Core.FloatComplex* ap, 
			float* anorm, 
			float* rcond, 
			CenterSpace.NMath.Core.FloatComplex* work, 
			float* rwork, 
			int* info);
		
		/// <summary>
		/// Packed Cholesky factorization in place. A positive info i means the leading minor of
		/// order i is not positive definite, and the factor is then incomplete.
		/// </summary>
		[DllImport("nmath_native_x86.dll", EntryPoint="cpptrf_", CallingConvention=CallingConvention.Cdecl)]
		internal static unsafe extern int Cpptrf(
			char* uplo, 
			int* n, 
			CenterSpace.NMath.Core.FloatComplex* ap, 
			int* info);
		
		/// <summary>
		/// Turns the Cpptrf factor in ap into the inverse of the original matrix, in place.
		/// </summary>
		[DllImport("nmath_native_x86.dll", EntryPoint="cpptri_", CallingConvention=CallingConvention.Cdecl)]
		internal static unsafe extern int Cpptri(
			char* uplo, 
			int* n, 
			CenterSpace.NMath.Core.FloatComplex* ap, 
			int* info);
		
		/// <summary>
		/// Solves A*X = B with the packed Cholesky factor from Cpptrf; uplo must match that call.
		/// </summary>
		[DllImport("nmath_native_x86.dll", EntryPoint="cpptrs_", CallingConvention=CallingConvention.Cdecl)]
		internal static unsafe extern int Cpptrs(
			char* uplo, 
			int* n, 
			int* nrhs, 
			CenterSpace.NMath.Core.FloatComplex* ap, 
			CenterSpace.NMath.Core.FloatComplex* b, 
			int* ldb, 
			int* info);
		
		/// <summary>
		/// Condition estimate for a Hermitian positive definite tridiagonal matrix. It takes d and
		/// e as factored by Cpttrf, and anorm from the original matrix.
		/// </summary>
		[DllImport("nmath_native_x86.dll", EntryPoint="cptcon_", CallingConvention=CallingConvention.Cdecl)]
		internal static unsafe extern int Cptcon(
			int* n, 
			float* d, 
			CenterSpace.NMath.Core.FloatComplex* e, 
			float* anorm, 
			float* rcond, 
			float* rwork, 
			int* info);
		
		/// <summary>
		/// L*D*L^H factorization of a positive definite tridiagonal matrix. d holds n real diagonal
		/// entries and e holds n-1 complex off-diagonal entries; both are overwritten by the
		/// factor.
		/// </summary>
		[DllImport("nmath_native_x86.dll", EntryPoint="cpttrf_", CallingConvention=CallingConvention.Cdecl)]
		internal static unsafe extern int Cpttrf(
			int* n, 
			float* d, 
			CenterSpace.NMath.Core.FloatComplex* e, 
			int* info);
		
		/// <summary>
		/// Solves with the Cpttrf factor. uplo says whether e holds the superdiagonal of U (for
		/// U^H*D*U) or the subdiagonal of L (for L*D*L^H); both describe the same factor.
		/// </summary>
		[DllImport("nmath_native_x86.dll", EntryPoint="cpttrs_", CallingConvention=CallingConvention.Cdecl)]
		internal static unsafe extern int Cpttrs(
			char* uplo, 
			int* n, 
			int* nrhs, 
			float* d, 
			CenterSpace.NMath.Core.FloatComplex* e, 
			CenterSpace.NMath.Core.FloatComplex* b, 
			int* ldb, 
			int* info);
		
		/// <summary>
		/// y := alpha*A*x + beta*y for a complex symmetric (not Hermitian) packed matrix, so no
		/// element is conjugated.
		/// </summary>
		[DllImport("nmath_native_x86.dll", EntryPoint="cspmv_", CallingConvention=CallingConvention.Cdecl)]
		internal static unsafe extern int Cspmv(
			char* uplo, 
			int* n, 
			CenterSpace.NMath.Core.FloatComplex* alpha, 
			CenterSpace.NMath.Core.FloatComplex* ap, 
			CenterSpace.NMath.Core.FloatComplex* x, 
			int* incx, 
			CenterSpace.NMath.Core.FloatComplex* beta, 
			CenterSpace.NMath.Core.FloatComplex* y, 
			int* incy);
		
		/// <summary>
		/// Bunch-Kaufman factorization of a complex symmetric packed matrix. This differs from
		/// Chptrf in that transposes are not conjugated. Negative ipiv entries mark 2 by 2 blocks.
		/// </summary>
		[DllImport("nmath_native_x86.dll", EntryPoint="csptrf_", CallingConvention=CallingConvention.Cdecl)]
		internal static unsafe extern int Csptrf(
			char* uplo, 
			int* n, 
			CenterSpace.NMath.Core.FloatComplex* ap, 
			int* ipiv, 
			int* info);
		
		/// <summary>
		/// Solves A*X = B with ap and ipiv from Csptrf.
		/// </summary>
		[DllImport("nmath_native_x86.dll", EntryPoint="csptrs_", CallingConvention=CallingConvention.Cdecl)]
		internal static unsafe extern int Csptrs(
			char* uplo, 
			int* n, 
			int* nrhs, 
			CenterSpace.NMath.Core.FloatComplex* ap, 
			int* ipiv, 
			CenterSpace.NMath.Core.FloatComplex* b, 
			int* ldb, 
			int* info);
		
		/// <summary>
		/// Estimates the reciprocal condition of a packed triangular matrix directly, so unlike the
		/// other con routines it needs no anorm. With diag 'U', the diagonal is taken as ones and
		/// is not read. work needs 2n elements and rwork needs n.
		/// </summary>
		[DllImport("nmath_native_x86.dll", EntryPoint="ctpcon_", CallingConvention=CallingConvention.Cdecl)]
		internal static unsafe extern int Ctpcon(
			char* norm, 
			char* uplo, 
			char* diag, 
			int* n, 
			CenterSpace.NMath.Core.FloatComplex* ap, 
			float* rcond, 
			CenterSpace.NMath.Core.FloatComplex* work, 
			float* rwork, 
			int* info);
		
		/// <summary>
		/// x := op(A)*x in place for a packed triangular matrix; with diag 'U', the stored diagonal
		/// is ignored.
		/// </summary>
		[DllImport("nmath_native_x86.dll", EntryPoint="ctpmv_", CallingConvention=CallingConvention.Cdecl)]
		internal static unsafe extern int Ctpmv(
			char* uplo, 
			char* trans, 
			char* diag, 
			int* n, 
			CenterSpace.NMath.Core.FloatComplex* ap, 
			CenterSpace.NMath.Core.FloatComplex* x, 
			int* incx);
		
		/// <summary>
		/// Inverts a packed triangular matrix in place. A positive info i means A(i,i) is zero and
		/// no inverse is formed.
		/// </summary>
		[DllImport("nmath_native_x86.dll", EntryPoint="ctptri_", CallingConvention=CallingConvention.Cdecl)]
		internal static unsafe extern int Ctptri(
			char* uplo, 
			char* diag, 
			int* n, 
			CenterSpace.NMath.Core.FloatComplex* ap, 
			int* info);
		
		/// <summary>
		/// Solves op(A)*X = B for a packed triangular A by substitution, without any factorization
		/// step. A positive info flags a zero diagonal entry.
		/// </summary>
		[DllImport("nmath_native_x86.dll", EntryPoint="ctptrs_", CallingConvention=CallingConvention.Cdecl)]
		internal static unsafe extern int Ctptrs(
			char* uplo, 
			char* trans, 
			char* diag, 
			int* n, 
			int* nrhs, 
			CenterSpace.NMath.Core.FloatComplex* ap, 
			CenterSpace.NMath.Core.FloatComplex* b, 
			int* ldb, 
			int* info);
		
		/// <summary>
		/// x := op(A)*x for a triangular matrix in full storage with leading dimension lda; the
		/// other triangle is not read.
		/// </summary>
		[DllImport("nmath_native_x86.dll", EntryPoint="ctrmv_", CallingConvention=CallingConvention.Cdecl)]
		internal static unsafe extern int Ctrmv(
			char* uplo, 
			char* trans, 
			char* diag, 
			int* n, 
			CenterSpace.NMath.Core.FloatComplex* a, 
			int* lda, 
			CenterSpace.NMath.Core.FloatComplex* x, 
			int* incx);
		
		/// <summary>
		/// Builds the m by n matrix Q with orthonormal columns from the first k reflectors that
		/// Cgeqrf left in a and tau, overwriting a. It needs m &gt;= n &gt;= k; an lwork of -1
		/// queries the workspace size.
		/// </summary>
		[DllImport("nmath_native_x86.dll", EntryPoint="cungqr_", CallingConvention=CallingConvention.Cdecl)]
		internal static unsafe extern int Cungqr(
			int* m, 
			int* n, 
			int* k, 
			CenterSpace.NMath.Core.FloatComplex* a, 
			int* lda, 
			CenterSpace.NMath.Core.FloatComplex* tau, 
			CenterSpace.NMath.Core.FloatComplex* work, 
			int* lwork, 
			int* info);
		
		/// <summary>
		/// Applies Q or Q^H from the Cgeqrf reflectors to c from the left or right, without forming
		/// Q. a and tau must come from that call, and k is the number of reflectors.
		/// </summary>
		[DllImport("nmath_native_x86.dll", EntryPoint="cunmqr_", CallingConvention=CallingConvention.Cdecl)]
		internal static unsafe extern int Cunmqr(
			char* side, 
			char* trans, 
			int* m, 
			int* n, 
			int* k, 
			CenterSpace.NMath.Core.FloatComplex* a, 
			int* lda, 
			CenterSpace.NMath.Core.FloatComplex* tau, 
			CenterSpace.NMath.Core.FloatComplex* c, 
			int* ldc, 
			CenterSpace.NMath.Core.FloatComplex* work, 
			int* lwork, 
			int* info);
		
		/// <summary>
		/// y := alpha*x + y in double precision; with n &lt;= 0, y is left as it is.
		/// </summary>
		[DllImport("nmath_native_x86.dll", EntryPoint="daxpy_", CallingConvention=CallingConvention.Cdecl)]
		internal static unsafe extern int Daxpy(
			int* n, 
			double* alpha, 
			double* x, 
			int* incx, 
			double* y, 
			int* incy);
		
		/// <summary>
		/// Dot product returned directly as a double, unlike the complex dotu bindings, which write
		/// through a result pointer. With n = 0, the result is 0.
		/// </summary>
		[DllImport("nmath_native_x86.dll", EntryPoint="ddot_", CallingConvention=CallingConvention.Cdecl)]
		internal static unsafe extern double Ddot(
			int* n, 
			double* x, 
			int* incx, 
			double* y, 
			int* incy);
		
		/// <summary>
		/// Condition estimate for a band matrix from Dgbtrf's ab and ipiv. anorm must come from the
		/// original matrix; work needs 3n elements and iwork needs n.
		/// </summary>
		[DllImport("nmath_native_x86.dll", EntryPoint="dgbcon_", CallingConvention=CallingConvention.Cdecl)]
		internal static unsafe extern int Dgbcon(
			char* norm, 
			int* n, 
			int* kl, 
			int* ku, 
			double* ab, 
			int* ldab, 
			int* ipiv, 
			double* anorm, 
			double* rcond, 
			double* work, 
			int* iwork, 
			int* info);
		
		/// <summary>
		/// Double-precision band matrix-vector product; band element (i,j) is at a[(ku+i-j) +
		/// j*lda], and lda must be at least kl+ku+1.
		/// </summary>
		[DllImport("nmath_native_x86.dll", EntryPoint="dgbmv_", CallingConvention=CallingConvention.Cdecl)]
		internal static unsafe extern int Dgbmv(
			char* trans, 
			int* m, 
			int* n, 
			int* kl, 
			int* ku, 
			double* alpha, 
			double* a, 
			int* lda, 
			double* x, 
			int* incx, 
			double* beta, 
			double* y, 
			int* incy);
		
		/// <summary>
		/// Band LU factorization in place, with ldab at least 2*kl+ku+1 to leave room for pivoting
		/// fill-in. ipiv is 1-based.
		/// </summary>
		[DllImport("nmath_native_x86.dll", EntryPoint="dgbtrf_", CallingConvention=CallingConvention.Cdecl)]
		internal static unsafe extern int Dgbtrf(
			int* m, 
			int* n, 
			int* kl, 
			int* ku, 
			double* ab, 
			int* ldab, 
			int* ipiv, 
			int* info);
		
		/// <summary>
		/// Solves with the Dgbtrf band factor; ab, ipiv, kl, ku and ldab must match that call.
		/// </summary>
		[DllImport("nmath_native_x86.dll", EntryPoint="dgbtrs_", CallingConvention=CallingConvention.Cdecl)]
		internal static unsafe extern int Dgbtrs(
			char* trans, 
			int* n, 
			int* kl, 
			int* ku, 
			int* nrhs, 
			double* ab, 
			int* ldab, 
			int* ipiv, 
			double* b, 
			int* ldb, 
			int* info);
		
		/// <summary>
		/// Back-transforms eigenvectors in v after balancing, using the ilo, ihi and scale the
		/// balancing step produced.
		/// </summary>
		[DllImport("nmath_native_x86.dll", EntryPoint="dgebak_", CallingConvention=CallingConvention.Cdecl)]
		internal static unsafe extern int Dgebak(
			char* job, 
			char* side, 
			int* n, 
			int* ilo, 
			int* ihi, 
			double* scale, 
			int* m, 
			double* v, 
			int* ldv, 
			int* info);
		
		/// <summary>
		/// Real Schur factorization. T is quasi-triangular, so complex eigenvalue pairs appear as 2
		/// by 2 diagonal blocks, with wr and wi holding the real and imaginary parts. select and
		/// bwork matter only when sort requests ordering; an lwork of -1 queries the workspace
		/// size.
		/// </summary>
		[DllImport("nmath_native_x86.dll", EntryPoint="dgees_", CallingConvention=CallingConvention.Cdecl)]
		internal static unsafe extern int Dgees(
			char* jobvs, 
			char* sort, 
			void* select, 
			int* n, 
			double* a, 
			int* lda, 
			int* sdim, 
			double* wr, 
			double* wi, 
			double* vs, 
			int* ldvs, 
			double* work, 
			int* lwork, 
			int* bwork, 
			int* info);
		
		/// <summary>
		/// Real eigenproblem with balancing and condition numbers. Complex pairs are stored as
		/// consecutive entries j and j+1, with wi[j] &gt; 0 and wi[j+1] = -wi[j]. iwork is used
		/// only when condition numbers for eigenvectors are requested.
		/// </summary>
		[DllImport("nmath_native_x86.dll", EntryPoint="dgeevx_", CallingConvention=CallingConvention.Cdecl)]
		internal static unsafe extern int Dgeevx(
			char* balanc, 
			char* jobvl, 
			char* jobvr, 
			char* sense, 
			int* n, 
			double* a, 
			int* lda, 
			double* wr, 
			double* wi, 
			double* vl, 
			int* ldvl, 
			double* vr, 
			int* ldvr, 
			int* ilo, 
			int* ihi, 
			double* scale, 
			double* abnrm, 
			double* rconde, 
			double* rcondv, 
			double* work, 
			int* lwork, 
			int* iwork, 
			int* info);
		
		/// <summary>
		/// Real eigenvalues in wr and wi. When wi[j] is nonzero, eigenvalues j and j+1 are a
		/// conjugate pair, and eigenvector columns j and j+1 hold the real and imaginary parts of a
		/// single vector. a is destroyed.
		/// </summary>
		[DllImport("nmath_native_x86.dll", EntryPoint="dgeev_", CallingConvention=CallingConvention.Cdecl)]
		internal static unsafe extern int Dgeev(
			char* jobvl, 
			char* jobvr, 
			int* n, 
			double* a, 
			int* lda, 
			double* wr, 
			double* wi, 
			double* vl, 
			int* ldvl, 
			double* vr, 
			int* ldvr, 
			double* work, 
			int* lwork, 
			int* info);
		
		/// <summary>
		/// Least squares or minimum-norm solve by QR or LQ, assuming A has full rank. b must have
		/// max(m,n) rows because the solution is returned in its first n rows when m &lt; n. With
		/// m=5 and n=3, the residual information sits in rows 3 to 4.
		/// </summary>
		[DllImport("nmath_native_x86.dll", EntryPoint="dgels_", CallingConvention=CallingConvention.Cdecl)]
		internal static unsafe extern int Dgels(
			char* trans, 
			int* m, 
			int* n, 
			int* nrhs, 
			double* a, 
			int* lda, 
			double* b, 
			int* ldb, 
			double* work, 
			int* lwork, 
			int* info);
		
		/// <summary>
		/// Rank-revealing least squares through the SVD by divide and conquer. Singular values s(i)
		/// &lt;= rcond*s(1) count as zero: with rcond=1e-10 and s(1)=5, anything at or below 5e-10
		/// is dropped, and rank returns the rest. A negative rcond uses machine precision instead.
		/// </summary>
		[DllImport("nmath_native_x86.dll", EntryPoint="dgelsd_", CallingConvention=CallingConvention.Cdecl)]
		internal static unsafe extern int Dgelsd(
			int* m, 
			int* n, 
			int* nrhs, 
			double* a, 
			int* lda, 
			double* b, 
			int* ldb, 
			double* s, 
			double* rcond, 
			int* rank, 
			double* work, 
			int* lwork, 
			int* iwork, 
			int* info);
		
		/// <summary>
		/// Same rank rule as Dgelsd but uses the plain SVD; a is overwritten with the right
		/// singular vectors.
		/// </summary>
		[DllImport("nmath_native_x86.dll", EntryPoint="dgelss_", CallingConvention=CallingConvention.Cdecl)]
		internal static unsafe extern int Dgelss(
			int* m, 
			int* n, 
			int* nrhs, 
			double* a, 
			int* lda, 
			double* b, 
			int* ldb, 
			double* s, 
			double* rcond, 
			int* rank, 
			double* work, 
			int* lwork, 
			int* info);
		
		/// <summary>
		/// Rank-revealing least squares by complete orthogonal factorization. jpvt fixes and
		/// returns the column order as in Dgeqp3. work has a fixed size and no lwork, so there is
		/// no workspace query.
		/// </summary>
		[DllImport("nmath_native_x86.dll", EntryPoint="dgelsx_", CallingConvention=CallingConvention.Cdecl)]
		internal static unsafe extern int Dgelsx(
			int* m, 
			int* n, 
			int* nrhs, 
			double* a, 
			int* lda, 
			double* b, 
			int* ldb, 
			int* jpvt, 
			double* rcond, 
			int* rank, 
			double* work, 
			int* info);
		
		/// <summary>
		/// Complete orthogonal factorization least squares, with the same jpvt and rcond roles as
		/// Dgelsx; the lwork argument allows an lwork of -1 query.
		/// </summary>
		[DllImport("nmath_native_x86.dll", EntryPoint="dgelsy_", CallingConvention=CallingConvention.Cdecl)]
		internal static unsafe extern int Dgelsy(
			int* m, 
			int* n, 
			int* nrhs, 
			double* a, 
			int* lda, 
			double* b, 
			int* ldb, 
			int* jpvt, 
			double* rcond, 
			int* rank, 
			double* work, 
			int* lwork, 
			int* info);
		
		/// <summary>
		/// C := alpha*op(A)*op(B) + beta*C in double precision; c is not read when beta is zero.
		/// </summary>
		[DllImport("nmath_native_x86.dll", EntryPoint="dgemm_", CallingConvention=CallingConvention.Cdecl)]
		internal static unsafe extern int Dgemm(
			char* transa, 
			char* transb, 
			int* m, 
			int* n, 
			int* k, 
			double* alpha, 
			double* a, 
			int* lda, 
			double* b, 
			int* ldb, 
			double* beta, 
			double* c, 
			int* ldc);
		
		/// <summary>
		/// QR with column pivoting. A nonzero input jpvt entry keeps that column in front, and the
		/// output jpvt is the 1-based permutation.
		/// </summary>
		[DllImport("nmath_native_x86.dll", EntryPoint="dgeqp3_", CallingConvention=CallingConvention.Cdecl)]
		internal static unsafe extern int Dgeqp3(
			int* m, 
			int* n, 
			double* a, 
			int* lda, 
			int* jpvt, 
			double* tau, 
			double* work, 
			int* lwork, 
			int* info);
		
		/// <summary>
		/// Double QR factorization: R goes in the upper triangle and the reflectors go below the
		/// diagonal with tau, for later use by Dorgqr and Dormqr.
		/// </summary>
		[DllImport("nmath_native_x86.dll", EntryPoint="dgeqrf_", CallingConvention=CallingConvention.Cdecl)]
		internal static unsafe extern int Dgeqrf(
			int* m, 
			int* n, 
			double* a, 
			int* lda, 
			double* tau, 
			double* work, 
			int* lwork, 
			int* info);
		
		/// <summary>
		/// Divide-and-conquer SVD; iwork needs 8*min(m,n) integers, and s comes back in descending
		/// order.
		/// </summary>
		[DllImport("nmath_native_x86.dll", EntryPoint="dgesdd_", CallingConvention=CallingConvention.Cdecl)]
		internal static unsafe extern int Dgesdd(
			char* jobz, 
			int* m, 
			int* n, 
			double* a, 
			int* lda, 
			double* s, 
			double* u, 
			int* ldu, 
			double* vt, 
			int* ldvt, 
			double* work, 
			int* lwork, 
			int* iwork, 
			int* info);
		
		/// <summary>
		/// QR-iteration SVD with the same jobu and jobvt options as Cgesvd. On a positive info, the
		/// work array holds the unconverged superdiagonal.
		/// </summary>
		[DllImport("nmath_native_x86.dll", EntryPoint="dgesvd_", CallingConvention=CallingConvention.Cdecl)]
		internal static unsafe extern int Dgesvd(
			char* jobu, 
			char* jobvt, 
			int* m, 
			int* n, 
			double* a, 
			int* lda, 
			double* s, 
			double* u, 
			int* ldu, 
			double* vt, 
			int* ldvt, 
			double* work, 
			int* lwork, 
			int* info);
		
		/// <summary>
		/// Double LU with partial pivoting. A positive info i signals an exactly zero U(i,i).
		/// </summary>
		[DllImport("nmath_native_x86.dll", EntryPoint="dgetrf_", CallingConvention=CallingConvention.Cdecl)]
		internal static unsafe extern int Dgetrf(
			int* m, 
			int* n, 
			double* a, 
			int* lda, 
			int* ipiv, 
			int* info);
		
		/// <summary>
		/// Tridiagonal condition estimate from Dgttrf output; work needs 2n elements and iwork
		/// needs n, and anorm comes from the unfactored matrix.
		/// </summary>
		[DllImport("nmath_native_x86.dll", EntryPoint="dgtcon_", CallingConvention=CallingConvention.Cdecl)]
		internal static unsafe extern int Dgtcon(
			char* norm, 
			int* n, 
			double* dl, 
			double* d, 
			double* du, 
			double* du2, 
			int* ipiv, 
			double* anorm, 
			double* rcond, 
			double* work, 
			int* iwork, 
			int* info);
		
		/// <summary>
		/// Tridiagonal LU. du2 receives n-2 fill-in values, and all outputs must be kept together
		/// for Dgttrs and Dgtcon.
		/// </summary>
		[DllImport("nmath_native_x86.dll", EntryPoint="dgttrf_", CallingConvention=CallingConvention.Cdecl)]
		internal static unsafe extern int Dgttrf(
			int* n, 
			double* dl, 
			double* d, 
			double* du, 
			double* du2, 
			int* ipiv, 
			int* info);
		
		/// <summary>
		/// Solves with the Dgttrf factor; trans selects A or A^T.
		/// </summary>
		[DllImport("nmath_native_x86.dll", EntryPoint="dgttrs_", CallingConvention=CallingConvention.Cdecl)]
		internal static unsafe extern int Dgttrs(
			char* trans, 
			int* n, 
			int* nrhs, 
			double* dl, 
			double* d, 
			double* du, 
			double* du2, 
			int* ipiv, 
			double* b, 
			int* ldb, 
			int* info);
		
		/// <summary>
		/// Solves with a and ipiv left by Dgetrf; it requires the same n and lda.
		/// </summary>
		[DllImport("nmath_native_x86.dll", EntryPoint="dgetrs_", CallingConvention=CallingConvention.Cdecl)]
		internal static unsafe extern int Dgetrs(
			char* trans, 
			int* n, 
			int* nrhs, 
			double* a, 
			int* lda, 
			int* ipiv, 
			double* b, 
			int* ldb, 
			int* info);
		
		/// <summary>
		/// Forms the explicit orthogonal Q from Dgeqrf reflectors in place; an lwork of -1 queries
		/// the workspace size.
		/// </summary>
		[DllImport("nmath_native_x86.dll", EntryPoint="dorgqr_", CallingConvention=CallingConvention.Cdecl)]
		internal static unsafe extern int Dorgqr(
			int* m, 
			int* n, 
			int* k, 
			double* a, 
			int* lda, 
			double* tau, 
			double* work, 
			int* lwork, 
			int* info);
		
		/// <summary>
		/// Applies Q or Q^T from Dgeqrf to c without building Q, which is cheaper when only the
		/// product is needed, as in least squares.
		/// </summary>
		[DllImport("nmath_native_x86.dll", EntryPoint="dormqr_", CallingConvention=CallingConvention.Cdecl)]
		internal static unsafe extern int Dormqr(
			char* side, 
			char* trans, 
			int* m, 
			int* n, 
			int* k, 
			double* a, 
			int* lda, 
			double* tau, 
			double* c, 
			int* ldc, 
			double* work, 
			int* lwork, 
			int* info);
		
		/// <summary>
		/// Condition estimate for a positive definite band matrix from the Dpbtrf factor; work
		/// needs 3n elements and iwork needs n.
		/// </summary>
		[DllImport("nmath_native_x86.dll", EntryPoint="dpbcon_", CallingConvention=CallingConvention.Cdecl)]
		internal static unsafe extern int Dpbcon(
			char* uplo, 
			int* n, 
			int* kd, 
			double* ab, 
			int* ldab, 
			double* anorm, 
			double* rcond, 
			double* work, 
			int* iwork, 
			int* info);
		
		/// <summary>
		/// Band Cholesky factorization; ldab must be at least kd+1, and a positive info marks the
		/// first leading minor that is not positive definite.
		/// </summary>
		[DllImport("nmath_native_x86.dll", EntryPoint="dpbtrf_", CallingConvention=CallingConvention.Cdecl)]
		internal static unsafe extern int Dpbtrf(
			char* uplo, 
			int* n, 
			int* kd, 
			double* ab, 
			int* ldab, 
			int* info);
		
		/// <summary>
		/// Solves with the Dpbtrf band Cholesky factor, using matching uplo, kd and ldab.
		/// </summary>
		[DllImport("nmath_native_x86.dll", EntryPoint="dpbtrs_", CallingConvention=CallingConvention.Cdecl)]
		internal static unsafe extern int Dpbtrs(
			char* uplo, 
			int* n, 
			int* kd, 
			int* nrhs, 
			double* ab, 
			int* ldab, 
			double* b, 
			int* ldb, 
			int* info);
		
		/// <summary>
		/// Condition estimate for a positive definite matrix. a must already hold its Cholesky
		/// factor, such as the one Dposv leaves in a. work needs 3n elements and iwork needs n.
		/// </summary>
		[DllImport("nmath_native_x86.dll", EntryPoint="dpocon_", CallingConvention=CallingConvention.Cdecl)]
		internal static unsafe extern int Dpocon(
			char* uplo, 
			int* n, 
			double* a, 
			int* lda, 
			double* anorm, 
			double* rcond, 
			double* work, 
			int* iwork, 
			int* info);
		
		/// <summary>
		/// Cholesky factorization and solve in one call. a is overwritten with the factor and b
		/// with X, so a can be passed to Dpocon afterwards.
		/// </summary>
		[DllImport("nmath_native_x86.dll", EntryPoint="dposv_", CallingConvention=CallingConvention.Cdecl)]
		internal static unsafe extern int Dposv(
			char* uplo, 
			int* n, 
			int* nrhs, 
			double* a, 
			int* lda, 
			double* b, 
			int* ldb, 
			int* info);
		
		/// <summary>
		/// Expert positive definite solver. fact 'N' factors a into af, 'F' takes an existing af,
		/// and 'E' equilibrates first using the scale factors in s, with equed reporting whether
		/// scaling was applied. The solution goes to x, not b, and ferr and berr give per-column
		/// error bounds. A positive info of n+1 means the matrix is singular to working precision,
		/// yet a solution is still returned.
		/// </summary>
		[DllImport("nmath_native_x86.dll", EntryPoint="dposvx_", CallingConvention=CallingConvention.Cdecl)]
		internal static unsafe extern int Dposvx(
			char* fact, 
			char* uplo, 
			int* n, 
			int* nrhs, 
			double* a, 
			int* lda, 
			double* af, 
			int* ldaf, 
			char* equed, 
			double* s, 
			double* b, 
			int* ldb, 
			double* x, 
			int* ldx, 
			double* rcond, 
			double* ferr, 
			double* berr, 
			double* work, 
			int* iwork, 
			int* info);
		
		/// <summary>
		/// Condition estimate from the Dpptrf packed factor; work needs 3n elements and iwork needs
		/// n.
		/// </summary>
		[DllImport("nmath_native_x86.dll", EntryPoint="dppcon_", CallingConvention=CallingConvention.Cdecl)]
		internal static unsafe extern int Dppcon(
			char* uplo, 
			int* n, 
			double* ap, 
			double* anorm, 
			double* rcond, 
			double* work, 
			int* iwork, 
			int* info);
		
		/// <summary>
		/// Packed Cholesky factorization. In lower packed storage, (i,j) with i&gt;=j sits at ap[i
		/// + j*(2n-j-1)/2]; for n=3, (2,1) is at index 4.
		/// </summary>
		[DllImport("nmath_native_x86.dll", EntryPoint="dpptrf_", CallingConvention=CallingConvention.Cdecl)]
		internal static unsafe extern int Dpptrf(
			char* uplo, 
			int* n, 
			double* ap, 
			int* info);
		
		/// <summary>
		/// Replaces the Dpptrf factor with the inverse of the original matrix.
		/// </summary>
		[DllImport("nmath_native_x86.dll", EntryPoint="dpptri_", CallingConvention=CallingConvention.Cdecl)]
		internal static unsafe extern int Dpptri(
			char* uplo, 
			int* n, 
			double* ap, 
			int* info);
		
		/// <summary>
		/// Solves A*X = B with the Dpptrf packed factor.
		/// </summary>
		[DllImport("nmath_native_x86.dll", EntryPoint="dpptrs_", CallingConvention=CallingConvention.Cdecl)]
		internal static unsafe extern int Dpptrs(
			char* uplo, 
			int* n, 
			int* nrhs, 
			double* ap, 
			double* b, 
			int* ldb, 
			int* info);
		
		/// <summary>
		/// Condition estimate for a positive definite tridiagonal matrix from the Dpttrf d and e;
		/// work needs n elements.
		/// </summary>
		[DllImport("nmath_native_x86.dll", EntryPoint="dptcon_", CallingConvention=CallingConvention.Cdecl)]
		internal static unsafe extern int Dptcon(
			int* n, 
			double* d, 
			double* e, 
			double* anorm, 
			double* rcond, 
			double* work, 
			int* info);
		
		/// <summary>
		/// L*D*L^T factorization of a symmetric positive definite tridiagonal matrix, with d of
		/// length n and e of length n-1. A positive info means the matrix is not positive definite.
		/// </summary>
		[DllImport("nmath_native_x86.dll", EntryPoint="dpttrf_", CallingConvention=CallingConvention.Cdecl)]
		internal static unsafe extern int Dpttrf(
			int* n, 
			double* d, 
			double* e, 
			int* info);
		
		/// <summary>
		/// Solves with the Dpttrf factor. Unlike the complex Cpttrs and Zpttrs bindings it takes no
		/// uplo, because the real symmetric factor needs none.
		/// </summary>
		[DllImport("nmath_native_x86.dll", EntryPoint="dpttrs_", CallingConvention=CallingConvention.Cdecl)]
		internal static unsafe extern int Dpttrs(
			int* n, 
			int* nrhs, 
			double* d, 
			double* e, 
			double* b, 
			int* ldb, 
			int* info);
		
		/// <summary>
		/// Symmetric band matrix-vector product; only the uplo triangle is read, and lda must be at
		/// least k+1.
		/// </summary>
		[DllImport("nmath_native_x86.dll", EntryPoint="dsbmv_", CallingConvention=CallingConvention.Cdecl)]
		internal static unsafe extern int Dsbmv(
			char* uplo, 
			int* n, 
			int* k, 
			double* alpha, 
			double* a, 
			int* lda, 
			double* x, 
			int* incx, 
			double* beta, 
			double* y, 
			int* incy);
		
		/// <summary>
		/// Condition estimate from the Dsptrf factor and ipiv; work needs 2n elements and iwork
		/// needs n.
		/// </summary>
		[DllImport("nmath_native_x86.dll", EntryPoint="dspcon_", CallingConvention=CallingConvention.Cdecl)]
		internal static unsafe extern int Dspcon(
			char* uplo, 
			int* n, 
			double* ap, 
			int* ipiv, 
			double* anorm, 
			double* rcond, 
			double* work, 
			int* iwork, 
			int* info);
		
		/// <summary>
		/// Selected eigenpairs of a symmetric packed matrix, chosen by range 'A', 'V' or 'I'. il
		/// and iu are 1-based. work needs 8n elements, iwork 5n and ifail n. m returns how many
		/// eigenvalues were found, and z must have room for that many columns.
		/// </summary>
		[DllImport("nmath_native_x86.dll", EntryPoint="dspevx_", CallingConvention=CallingConvention.Cdecl)]
		internal static unsafe extern int Dspevx(
			char* jobz, 
			char* range, 
			char* uplo, 
			int* n, 
			double* ap, 
			double* vl, 
			double* vu, 
			int* il, 
			int* iu, 
			double* abstol, 
			int* m, 
			double* w, 
			double* z, 
			int* ldz, 
			double* work, 
			int* iwork, 
			int* ifail, 
			int* info);
		
		/// <summary>
		/// Symmetric packed matrix-vector product, y := alpha*A*x + beta*y.
		/// </summary>
		[DllImport("nmath_native_x86.dll", EntryPoint="dspmv_", CallingConvention=CallingConvention.Cdecl)]
		internal static unsafe extern int Dspmv(
			char* uplo, 
			int* n, 
			double* alpha, 
			double* ap, 
			double* x, 
			int* incx, 
			double* beta, 
			double* y, 
			int* incy);
		
		/// <summary>
		/// Bunch-Kaufman factorization of a symmetric packed matrix. Negative ipiv entries mark 2
		/// by 2 pivot blocks.
		/// </summary>
		[DllImport("nmath_native_x86.dll", EntryPoint="dsptrf_", CallingConvention=CallingConvention.Cdecl)]
		internal static unsafe extern int Dsptrf(
			char* uplo, 
			int* n, 
			double* ap, 
			int* ipiv, 
			int* info);
		
		/// <summary>
		/// Inverts the original symmetric matrix from the Dsptrf factor in place; work needs n
		/// elements.
		/// </summary>
		[DllImport("nmath_native_x86.dll", EntryPoint="dsptri_", CallingConvention=CallingConvention.Cdecl)]
		internal static unsafe extern int Dsptri(
			char* uplo, 
			int* n, 
			double* ap, 
			int* ipiv, 
			double* work, 
			int* info);
		
		/// <summary>
		/// Solves A*X = B from the Dsptrf factor and ipiv.
		/// </summary>
		[DllImport("nmath_native_x86.dll", EntryPoint="dsptrs_", CallingConvention=CallingConvention.Cdecl)]
		internal static unsafe extern int Dsptrs(
			char* uplo, 
			int* n, 
			int* nrhs, 
			double* ap, 
			int* ipiv, 
			double* b, 
			int* ldb, 
			int* info);
		
		/// <summary>
		/// Triangular packed condition estimate computed without an anorm argument; work needs 3n
		/// elements and iwork needs n.
		/// </summary>
		[DllImport("nmath_native_x86.dll", EntryPoint="dtpcon_", CallingConvention=CallingConvention.Cdecl)]
		internal static unsafe extern int Dtpcon(
			char* norm, 
			char* uplo, 
			char* diag, 
			int* n, 
			double* ap, 
			double* rcond, 
			double* work, 
			int* iwork, 
			int* info);
		
		/// <summary>
		/// In-place packed triangular product x := op(A)*x.
		/// </summary>
		[DllImport("nmath_native_x86.dll", EntryPoint="dtpmv_", CallingConvention=CallingConvention.Cdecl)]
		internal static unsafe extern int Dtpmv(
			char* uplo, 
			char* trans, 
			char* diag, 
			int* n, 
			double* ap, 
			double* x, 
			int* incx);
		
		/// <summary>
		/// In-place inverse of a packed triangular matrix; a positive info marks a zero diagonal
		/// entry.
		/// </summary>
		[DllImport("nmath_native_x86.dll", EntryPoint="dtptri_", CallingConvention=CallingConvention.Cdecl)]
		internal static unsafe extern int Dtptri(
			char* uplo, 
			char* diag, 
			int* n, 
			double* ap, 
			int* info);
		
		/// <summary>
		/// Packed triangular solve by substitution. A positive info i means A(i,i) is zero and
		/// nothing is solved.
		/// </summary>
		[DllImport("nmath_native_x86.dll", EntryPoint="dtptrs_", CallingConvention=CallingConvention.Cdecl)]
		internal static unsafe extern int Dtptrs(
			char* uplo, 
			char* trans, 
			char* diag, 
			int* n, 
			int* nrhs, 
			double* ap, 
			double* b, 
			int* ldb, 
			int* info);
		
		/// <summary>
		/// Condition estimate of a full-storage triangular matrix. norm chooses the 1-norm ('1' or
		/// 'O') or the infinity-norm ('I'). work needs 3n elements and iwork needs n.
		/// </summary>
		[DllImport("nmath_native_x86.dll", EntryPoint="dtrcon_", CallingConvention=CallingConvention.Cdecl)]
		internal static unsafe extern int Dtrcon(
			char* norm, 
			char* uplo, 
			char* diag, 
			int* n, 
			double* a, 
			int* lda, 
			double* rcond, 
			double* work, 
			int* iwork, 
			int* info);
		
		/// <summary>
		/// In-place full-storage triangular product x := op(A)*x.
		/// </summary>
		[DllImport("nmath_native_x86.dll", EntryPoint="dtrmv_", CallingConvention=CallingConvention.Cdecl)]
		internal static unsafe extern int Dtrmv(
			char* uplo, 
			char* trans, 
			char* diag, 
			int* n, 
			double* a, 
			int* lda, 
			double* x, 
			int* incx);
		
		/// <summary>
		/// Single-precision y := alpha*x + y with strides incx and incy.
		/// </summary>
		[DllImport("nmath_native_x86.dll", EntryPoint="saxpy_", CallingConvention=CallingConvention.Cdecl)]
		internal static unsafe extern int Saxpy(
			int* n, 
			float* alpha, 
			float* x, 
			int* incx, 
			float* y, 
			int* incy);
		
		/// <summary>
		/// Single-precision dot product returned as a float.
		/// </summary>
		[DllImport("nmath_native_x86.dll", EntryPoint="sdot_", CallingConvention=CallingConvention.Cdecl)]
		internal static unsafe extern float Sdot(
			int* n, 
			float* x, 
			int* incx, 
			float* y, 
			int* incy);
		
		/// <summary>
		/// Band condition estimate from Sgbtrf output; work needs 3n elements and iwork needs n.
		/// </summary>
		[DllImport("nmath_native_x86.dll", EntryPoint="sgbcon_", CallingConvention=CallingConvention.Cdecl)]
		internal static unsafe extern int Sgbcon(
			char* norm, 
			int* n, 
			int* kl, 
			int* ku, 
			float* ab, 
			int* ldab, 
			int* ipiv, 
			float* anorm, 
			float* rcond, 
			float* work, 
			int* iwork, 
			int* info);
		
		/// <summary>
		/// Single-precision band matrix-vector product with lda at least kl+ku+1.
		/// </summary>
		[DllImport("nmath_native_x86.dll", EntryPoint="sgbmv_", CallingConvention=CallingConvention.Cdecl)]
		internal static unsafe extern int Sgbmv(
			char* trans, 
			int* m, 
			int* n, 
			int* kl, 
			int* ku, 
			float* alpha, 
			float* a, 
			int* lda, 
			float* x, 
			int* incx, 
			float* beta, 
			float* y, 
			int* incy);
		
		/// <summary>
		/// Single band LU; ldab must be at least 2*kl+ku+1 for the fill-in rows.
		/// </summary>
		[DllImport("nmath_native_x86.dll", EntryPoint="sgbtrf_", CallingConvention=CallingConvention.Cdecl)]
		internal static unsafe extern int Sgbtrf(
			int* m, 
			int* n, 
			int* kl, 
			int* ku, 
			float* ab, 
			int* ldab, 
			int* ipiv, 
			int* info);
		
		/// <summary>
		/// Solves with the Sgbtrf factor and pivots.
		/// </summary>
		[DllImport("nmath_native_x86.dll", EntryPoint="sgbtrs_", CallingConvention=CallingConvention.Cdecl)]
		internal static unsafe extern int Sgbtrs(
			char* trans, 
			int* n, 
			int* kl, 
			int* ku, 
			int* nrhs, 
			float* ab, 
			int* ldab, 
			int* ipiv, 
			float* b, 
			int* ldb, 
			int* info);
		
		/// <summary>
		/// Back-transforms eigenvectors using the balancing ilo, ihi and scale.
		/// </summary>
		[DllImport("nmath_native_x86.dll", EntryPoint="sgebak_", CallingConvention=CallingConvention.Cdecl)]
		internal static unsafe extern int Sgebak(
			char* job, 
			char* side, 
			int* n, 
			int* ilo, 
			int* ihi, 
			float* scale, 
			int* m, 
			float* v, 
			int* ldv, 
			int* info);
		
		/// <summary>
		/// Single real Schur factorization; complex pairs show up as 2 by 2 blocks of T, with parts
		/// in wr and wi.
		/// </summary>
		[DllImport("nmath_native_x86.dll", EntryPoint="sgees_", CallingConvention=CallingConvention.Cdecl)]
		internal static unsafe extern int Sgees(
			char* jobvs, 
			char* sort, 
			void* select, 
			int* n, 
			float* a, 
			int* lda, 
			int* sdim, 
			float* wr, 
			float* wi, 
			float* vs, 
			int* ldvs, 
			float* work, 
			int* lwork, 
			int* bwork, 
			int* info);
		
		/// <summary>
		/// Single real eigenproblem with balancing and condition numbers; conjugate pairs occupy
		/// consecutive wr and wi slots.
		/// </summary>
		[DllImport("nmath_native_x86.dll", EntryPoint="sgeevx_", CallingConvention=CallingConvention.Cdecl)]
		internal static unsafe extern int Sgeevx(
			char* balanc, 
			char* jobvl, 
			char* jobvr, 
			char* sense, 
			int* n, 
			float* a, 
			int* lda, 
			float* wr, 
			float* wi, 
			float* vl, 
			int* ldvl, 
			float* vr, 
			int* ldvr, 
			int* ilo, 
			int* ihi, 
			float* scale, 
			float* abnrm, 
			float* rconde, 
			float* rcondv, 
			float* work, 
			int* lwork, 
			int* iwork, 
			int* info);
		
		/// <summary>
		/// Single real eigenvalues and eigenvectors. For a pair with wi[j] &gt; 0, columns j and
		/// j+1 hold the real and imaginary parts of the eigenvector.
		/// </summary>
		[DllImport("nmath_native_x86.dll", EntryPoint="sgeev_", CallingConvention=CallingConvention.Cdecl)]
		internal static unsafe extern int Sgeev(
			char* jobvl, 
			char* jobvr, 
			int* n, 
			float* a, 
			int* lda, 
			float* wr, 
			float* wi, 
			float* vl, 
			int* ldvl, 
			float* vr, 
			int* ldvr, 
			float* work, 
			int* lwork, 
			int* info);
		
		/// <summary>
		/// Single QR with column pivoting; jpvt works on input and output as in Dgeqp3.
		/// </summary>
		[DllImport("nmath_native_x86.dll", EntryPoint="sgeqp3_", CallingConvention=CallingConvention.Cdecl)]
		internal static unsafe extern int Sgeqp3(
			int* m, 
			int* n, 
			float* a, 
			int* lda, 
			int* jpvt, 
			float* tau, 
			float* work, 
			int* lwork, 
			int* info);
		
		/// <summary>
		/// Single QR with reflectors stored below the diagonal and in tau, for Sorgqr and Sormqr.
		/// </summary>
		[DllImport("nmath_native_x86.dll", EntryPoint="sgeqrf_", CallingConvention=CallingConvention.Cdecl)]
		internal static unsafe extern int Sgeqrf(
			int* m, 
			int* n, 
			float* a, 
			int* lda, 
			float* tau, 
			float* work, 
			int* lwork, 
			int* info);
		
		/// <summary>
		/// Single divide-and-conquer SVD; iwork needs 8*min(m,n) integers.
		/// </summary>
		[DllImport("nmath_native_x86.dll", EntryPoint="sgesdd_", CallingConvention=CallingConvention.Cdecl)]
		internal static unsafe extern int Sgesdd(
			char* jobz, 
			int* m, 
			int* n, 
			float* a, 
			int* lda, 
			float* s, 
			float* u, 
			int* ldu, 
			float* vt, 
			int* ldvt, 
			float* work, 
			int* lwork, 
			int* iwork, 
			int* info);
		
		/// <summary>
		/// Single-precision C := alpha*op(A)*op(B) + beta*C.
		/// </summary>
		[DllImport("nmath_native_x86.dll", EntryPoint="sgemm_", CallingConvention=CallingConvention.Cdecl)]
		internal static unsafe extern int Sgemm(
			char* transa, 
			char* transb, 
			int* m, 
			int* n, 
			int* k, 
			float* alpha, 
			float* a, 
			int* lda, 
			float* b, 
			int* ldb, 
			float* beta, 
			float* c, 
			int* ldc);
		
		/// <summary>
		/// Single LU with partial pivoting; ipiv is 1-based.
		/// </summary>
		[DllImport("nmath_native_x86.dll", EntryPoint="sgetrf_", CallingConvention=CallingConvention.Cdecl)]
		internal static unsafe extern int Sgetrf(
			int* m, 
			int* n, 
			float* a, 
			int* lda, 
			int* ipiv, 
			int* info);
		
		/// <summary>
		/// Solves with the Sgetrf factor and pivots.
		/// </summary>
		[DllImport("nmath_native_x86.dll", EntryPoint="sgetrs_", CallingConvention=CallingConvention.Cdecl)]
		internal static unsafe extern int Sgetrs(
			char* trans, 
			int* n, 
			int* nrhs, 
			float* a, 
			int* lda, 
			int* ipiv, 
			float* b, 
			int* ldb, 
			int* info);
		
		/// <summary>
		/// Single QR-iteration SVD; s holds min(m,n) values in descending order.
		/// </summary>
		[DllImport("nmath_native_x86.dll", EntryPoint="sgesvd_", CallingConvention=CallingConvention.Cdecl)]
		internal static unsafe extern int Sgesvd(
			char* jobu, 
			char* jobvt, 
			int* m, 
			int* n, 
			float* a, 
			int* lda, 
			float* s, 
			float* u, 
			int* ldu, 
			float* vt, 
			int* ldvt, 
			float* work, 
			int* lwork, 
			int* info);
		
		/// <summary>
		/// Single tridiagonal condition estimate from Sgttrf output.
		/// </summary>
		[DllImport("nmath_native_x86.dll", EntryPoint="sgtcon_", CallingConvention=CallingConvention.Cdecl)]
		internal static unsafe extern int Sgtcon(
			char* norm, 
			int* n, 
			float* dl, 
			float* d, 
			float* du, 
			float* du2, 
			int* ipiv, 
			float* anorm, 
			float* rcond, 
			float* work, 
			int* iwork, 
			int* info);
		
		/// <summary>
		/// Single tridiagonal LU with du2 fill-in of length n-2.
		/// </summary>
		[DllImport("nmath_native_x86.dll", EntryPoint="sgttrf_", CallingConvention=CallingConvention.Cdecl)]
		internal static unsafe extern int Sgttrf(
			int* n, 
			float* dl, 
			float* d, 
			float* du, 
			float* du2, 
			int* ipiv, 
			int* info);
		
		/// <summary>
		/// Solves with the Sgttrf factor.
		/// </summary>
		[DllImport("nmath_native_x86.dll", EntryPoint="sgttrs_", CallingConvention=CallingConvention.Cdecl)]
		internal static unsafe extern int Sgttrs(
			char* trans, 
			int* n, 
			int* nrhs, 
			float* dl, 
			float* d, 
			float* du, 
			float* du2, 
			int* ipiv, 
			float* b, 
			int* ldb, 
			int* info);
		
		/// <summary>
		/// Forms Q from the Sgeqrf reflectors in place.
		/// </summary>
		[DllImport("nmath_native_x86.dll", EntryPoint="sorgqr_", CallingConvention=CallingConvention.Cdecl)]
		internal static unsafe extern int Sorgqr(
			int* m, 
			int* n, 
			int* k, 
			float* a, 
			int* lda, 
			float* tau, 
			float* work, 
			int* lwork, 
			int* info);
		
		/// <summary>
		/// Applies Q or Q^T from Sgeqrf to c without forming Q.
		/// </summary>
		[DllImport("nmath_native_x86.dll", EntryPoint="sormqr_", CallingConvention=CallingConvention.Cdecl)]
		internal static unsafe extern int Sormqr(
			char* side, 
			char* trans, 
			int* m, 
			int* n, 
			int* k, 
			float* a, 
			int* lda, 
			float* tau, 
			float* c, 
			int* ldc, 
			float* work, 
			int* lwork, 
			int* info);
		
		/// <summary>
		/// Single band positive definite condition estimate from the Spbtrf factor.
		/// </summary>
		[DllImport("nmath_native_x86.dll", EntryPoint="spbcon_", CallingConvention=CallingConvention.Cdecl)]
		internal static unsafe extern int Spbcon(
			char* uplo, 
			int* n, 
			int* kd, 
			float* ab, 
			int* ldab, 
			float* anorm, 
			float* rcond, 
			float* work, 
			int* iwork, 
			int* info);
		
		/// <summary>
		/// Single band Cholesky factorization; ldab must be at least kd+1.
		/// </summary>
		[DllImport("nmath_native_x86.dll", EntryPoint="spbtrf_", CallingConvention=CallingConvention.Cdecl)]
		internal static unsafe extern int Spbtrf(
			char* uplo, 
			int* n, 
			int* kd, 
			float* ab, 
			int* ldab, 
			int* info);
		
		/// <summary>
		/// Solves with the Spbtrf factor.
		/// </summary>
		[DllImport("nmath_native_x86.dll", EntryPoint="spbtrs_", CallingConvention=CallingConvention.Cdecl)]
		internal static unsafe extern int Spbtrs(
			char* uplo, 
			int* n, 
			int* kd, 
			int* nrhs, 
			float* ab, 
			int* ldab, 
			float* b, 
			int* ldb, 
			int* info);
		
		/// <summary>
		/// Single condition estimate for a positive definite matrix already holding its Cholesky
		/// factor.
		/// </summary>
		[DllImport("nmath_native_x86.dll", EntryPoint="spocon_", CallingConvention=CallingConvention.Cdecl)]
		internal static unsafe extern int Spocon(
			char* uplo, 
			int* n, 
			float* a, 
			int* lda, 
			float* anorm, 
			float* rcond, 
			float* work, 
			int* iwork, 
			int* info);
		
		/// <summary>
		/// Single packed positive definite condition estimate from the Spptrf factor.
		/// </summary>
		[DllImport("nmath_native_x86.dll", EntryPoint="sppcon_", CallingConvention=CallingConvention.Cdecl)]
		internal static unsafe extern int Sppcon(
			char* uplo, 
			int* n, 
			float* ap, 
			float* anorm, 
			float* rcond, 
			float* work, 
			int* iwork, 
			int* info);
		
		/// <summary>
		/// Single packed Cholesky factorization; a positive info marks a leading minor that is not
		/// positive definite.
		/// </summary>
		[DllImport("nmath_native_x86.dll", EntryPoint="spptrf_", CallingConvention=CallingConvention.Cdecl)]
		internal static unsafe extern int Spptrf(
			char* uplo, 
			int* n, 
			float* ap, 
			int* info);
		
		/// <summary>
		/// Inverse of the original matrix from the Spptrf factor, in place.
		/// </summary>
		[DllImport("nmath_native_x86.dll", EntryPoint="spptri_", CallingConvention=CallingConvention.Cdecl)]
		internal static unsafe extern int Spptri(
			char* uplo, 
			int* n, 
			float* ap, 
			int* info);
		
		/// <summary>
		/// Solves with the Spptrf factor.
		/// </summary>
		[DllImport("nmath_native_x86.dll", EntryPoint="spptrs_", CallingConvention=CallingConvention.Cdecl)]
		internal static unsafe extern int Spptrs(
			char* uplo, 
			int* n, 
			int* nrhs, 
			float* ap, 
			float* b, 
			int* ldb, 
			int* info);
		
		/// <summary>
		/// Single tridiagonal positive definite condition estimate from the Spttrf d and e.
		/// </summary>
		[DllImport("nmath_native_x86.dll", EntryPoint="sptcon_", CallingConvention=CallingConvention.Cdecl)]
		internal static unsafe extern int Sptcon(
			int* n, 
			float* d, 
			float* e, 
			float* anorm, 
			float* rcond, 
			float* work, 
			int* info);
		
		/// <summary>
		/// Single L*D*L^T tridiagonal factorization; d has n entries and e has n-1.
		/// </summary>
		[DllImport("nmath_native_x86.dll", EntryPoint="spttrf_", CallingConvention=CallingConvention.Cdecl)]
		internal static unsafe extern int Spttrf(
			int* n, 
			float* d, 
			float* e, 
			int* info);
		
		/// <summary>
		/// Solves with the Spttrf factor; no uplo is needed for the real case.
		/// </summary>
		[DllImport("nmath_native_x86.dll", EntryPoint="spttrs_", CallingConvention=CallingConvention.Cdecl)]
		internal static unsafe extern int Spttrs(
			int* n, 
			int* nrhs, 
			float* d, 
			float* e, 
			float* b, 
			int* ldb, 
			int* info);
		
		/// <summary>
		/// Single symmetric band matrix-vector product.
		/// </summary>
		[DllImport("nmath_native_x86.dll", EntryPoint="ssbmv_", CallingConvention=CallingConvention.Cdecl)]
		internal static unsafe extern int Ssbmv(
			char* uplo, 
			int* n, 
			int* k, 
			float* alpha, 
			float* a, 
			int* lda, 
			float* x, 
			int* incx, 
			float* beta, 
			float* y, 
			int* incy);
		
		/// <summary>
		/// Single symmetric packed condition estimate from Ssptrf.
		/// </summary>
		[DllImport("nmath_native_x86.dll", EntryPoint="sspcon_", CallingConvention=CallingConvention.Cdecl)]
		internal static unsafe extern int Sspcon(
			char* uplo, 
			int* n, 
			float* ap, 
			int* ipiv, 
			float* anorm, 
			float* rcond, 
			float* work, 
			int* iwork, 
			int* info);
		
		/// <summary>
		/// Single selected eigenpairs of a packed symmetric matrix; range, il, iu and ifail behave
		/// as in Dspevx.
		/// </summary>
		[DllImport("nmath_native_x86.dll", EntryPoint="sspevx_", CallingConvention=CallingConvention.Cdecl)]
		internal static unsafe extern int Sspevx(
			char* jobz, 
			char* range, 
			char* uplo, 
			int* n, 
			float* ap, 
			float* vl, 
			float* vu, 
			int* il, 
			int* iu, 
			float* abstol, 
			int* m, 
			float* w, 
			float* z, 
			int* ldz, 
			float* work, 
			int* iwork, 
			int* ifail, 
			int* info);
		
		/// <summary>
		/// Single symmetric packed matrix-vector product.
		/// </summary>
		[DllImport("nmath_native_x86.dll", EntryPoint="sspmv_", CallingConvention=CallingConvention.Cdecl)]
		internal static unsafe extern int Sspmv(
			char* uplo, 
			int* n, 
			float* alpha, 
			float* ap, 
			float* x, 
			int* incx, 
			float* beta, 
			float* y, 
			int* incy);
		
		/// <summary>
		/// Single Bunch-Kaufman packed factorization; negative ipiv entries mark 2 by 2 blocks.
		/// </summary>
		[DllImport("nmath_native_x86.dll", EntryPoint="ssptrf_", CallingConvention=CallingConvention.Cdecl)]
		internal static unsafe extern int Ssptrf(
			char* uplo, 
			int* n, 
			float* ap, 
			int* ipiv, 
			int* info);
		
		/// <summary>
		/// Single in-place inverse from the Ssptrf factor.
		/// </summary>
		[DllImport("nmath_native_x86.dll", EntryPoint="ssptri_", CallingConvention=CallingConvention.Cdecl)]
		internal static unsafe extern int Ssptri(
			char* uplo, 
			int* n, 
			float* ap, 
			int* ipiv, 
			float* work, 
			int* info);
		
		/// <summary>
		/// Solves with the Ssptrf factor.
		/// </summary>
		[DllImport("nmath_native_x86.dll", EntryPoint="ssptrs_", CallingConvention=CallingConvention.Cdecl)]
		internal static unsafe extern int Ssptrs(
			char* uplo, 
			int* n, 
			int* nrhs, 
			float* ap, 
			int* ipiv, 
			float* b, 
			int* ldb, 
			int* info);
		
		/// <summary>
		/// Single packed triangular condition estimate, taking no anorm.
		/// </summary>
		[DllImport("nmath_native_x86.dll", EntryPoint="stpcon_", CallingConvention=CallingConvention.Cdecl)]
		internal static unsafe extern int Stpcon(
			char* norm, 
			char* uplo, 
			char* diag, 
			int* n, 
			float* ap, 
			float* rcond, 
			float* work, 
			int* iwork, 
			int* info);
		
		/// <summary>
		/// Single in-place packed triangular product.
		/// </summary>
		[DllImport("nmath_native_x86.dll", EntryPoint="stpmv_", CallingConvention=CallingConvention.Cdecl)]
		internal static unsafe extern int Stpmv(
			char* uplo, 
			char* trans, 
			char* diag, 
			int* n, 
			float* ap, 
			float* x, 
			int* incx);
		
		/// <summary>
		/// Single in-place packed triangular inverse.
		/// </summary>
		[DllImport("nmath_native_x86.dll", EntryPoint="stptri_", CallingConvention=CallingConvention.Cdecl)]
		internal static unsafe extern int Stptri(
			char* uplo, 
			char* diag, 
			int* n, 
			float* ap, 
			int* info);
		
		/// <summary>
		/// Single packed triangular solve.
		/// </summary>
		[DllImport("nmath_native_x86.dll", EntryPoint="stptrs_", CallingConvention=CallingConvention.Cdecl)]
		internal static unsafe extern int Stptrs(
			char* uplo, 
			char* trans, 
			char* diag, 
			int* n, 
			int* nrhs, 
			float* ap, 
			float* b, 
			int* ldb, 
			int* info);
		
		/// <summary>
		/// Single full-storage triangular condition estimate.
		/// </summary>
		[DllImport("nmath_native_x86.dll", EntryPoint="strcon_", CallingConvention=CallingConvention.Cdecl)]
		internal static unsafe extern int Strcon(
			char* norm, 
			char* uplo, 
			char* diag, 
			int* n, 
			float* a, 
			int* lda, 
			float* rcond, 
			float* work, 
			int* iwork, 
			int* info);
		
		/// <summary>
		/// Single full-storage triangular product x := op(A)*x.
		/// </summary>
		[DllImport("nmath_native_x86.dll", EntryPoint="strmv_", CallingConvention=CallingConvention.Cdecl)]
		internal static unsafe extern int Strmv(
			char* uplo, 
			char* trans, 
			char* diag, 
			int* n, 
			float* a, 
			int* lda, 
			float* x, 
			int* incx);
		
		/// <summary>
		/// Double complex y := alpha*x + y.
		/// </summary>
		[DllImport("nmath_native_x86.dll", EntryPoint="zaxpy_", CallingConvention=CallingConvention.Cdecl)]
		internal static unsafe extern int Zaxpy(
			int* n, 
			CenterSpace.NMath.Core.DoubleComplex* alpha, 
			CenterSpace.NMath.Core.DoubleComplex* x, 
			int* incx, 
			CenterSpace.NMath.Core.DoubleComplex* y, 
			int* incy);
		
		/// <summary>
		/// Double complex unconjugated dot product, written through result rather than returned, as
		/// with Cdotu.
		/// </summary>
		[DllImport("nmath_native_x86.dll", EntryPoint="zdotu_", CallingConvention=CallingConvention.Cdecl)]
		internal static unsafe extern void Zdotu(
			CenterSpace.NMath.Core.DoubleComplex* result, 
			int* n, 
			CenterSpace.NMath.Core.DoubleComplex* x, 
			int* incx, 
			CenterSpace.NMath.Core.DoubleComplex* y, 
			int* incy);
		
		/// <summary>
		/// Double complex band condition estimate from Zgbtrf output; work needs 2n elements and
		/// rwork needs n.
		/// </summary>
		[DllImport("nmath_native_x86.dll", EntryPoint="zgbcon_", CallingConvention=CallingConvention.Cdecl)]
		internal static unsafe extern int Zgbcon(
			char* norm, 
			int* n, 
			int* kl, 
			int* ku, 
			CenterSpace.NMath.Core.DoubleComplex* ab, 
			int* ldab, 
			int* ipiv, 
			double* anorm, 
			double* rcond, 
			CenterSpace.NMath.Core.DoubleComplex* work, 
			double* rwork, 
			int* info);
		
		/// <summary>
		/// Double complex band matrix-vector product; trans 'C' uses the conjugate transpose.
		/// </summary>
		[DllImport("nmath_native_x86.dll", EntryPoint="zgbmv_", CallingConvention=CallingConvention.Cdecl)]
		internal static unsafe extern int Zgbmv(
			char* trans, 
			int* m, 
			int* n, 
			int* kl, 
			int* ku, 
			CenterSpace.NMath.Core.DoubleComplex* alpha, 
			CenterSpace.NMath.Core.DoubleComplex* a, 
			int* lda, 
			CenterSpace.NMath.Core.DoubleComplex* x, 
			int* incx, 
			CenterSpace.NMath.Core.DoubleComplex* beta, 
			CenterSpace.NMath.Core.DoubleComplex* y, 
			int* incy);
		
		/// <summary>
		/// Double complex band LU with 2*kl+ku+1 rows of storage.
		/// </summary>
		[DllImport("nmath_native_x86.dll", EntryPoint="zgbtrf_", CallingConvention=CallingConvention.Cdecl)]
		internal static unsafe extern int Zgbtrf(
			int* m, 
			int* n, 
			int* kl, 
			int* ku, 
			CenterSpace.NMath.Core.DoubleComplex* ab, 
			int* ldab, 
			int* ipiv, 
			int* info);
		
		/// <summary>
		/// Solves with the Zgbtrf factor.
		/// </summary>
		[DllImport("nmath_native_x86.dll", EntryPoint="zgbtrs_", CallingConvention=CallingConvention.Cdecl)]
		internal static unsafe extern int Zgbtrs(
			char* trans, 
			int* n, 
			int* kl, 
			int* ku, 
			int* nrhs, 
			CenterSpace.NMath.Core.DoubleComplex* ab, 
			int* ldab, 
			int* ipiv, 
			CenterSpace.NMath.Core.DoubleComplex* b, 
			int* ldb, 
			int* info);
		
		/// <summary>
		/// Final step of the eigenvector pipeline. It maps eigenvectors of the balanced matrix back
		/// to the original, using the ilo, ihi and scale from Zgebal; job and side must match the
		/// balancing job and which vectors were computed.
		/// </summary>
		[DllImport("nmath_native_x86.dll", EntryPoint="zgebak_", CallingConvention=CallingConvention.Cdecl)]
		internal static unsafe extern int Zgebak(
			char* job, 
			char* side, 
			int* n, 
			int* ilo, 
			int* ihi, 
			double* scale, 
			int* m, 
			CenterSpace.NMath.Core.DoubleComplex* v, 
			int* ldv, 
			int* info);
		
		/// <summary>
		/// Balances a by permutation and/or diagonal scaling, chosen by job. ilo and ihi bound the
		/// part that still needs work, and scale records the permutations and factors. All three
		/// must reach Zgehrd, Zunghr, Zhseqr and Zgebak unchanged.
		/// </summary>
		[DllImport("nmath_native_x86.dll", EntryPoint="zgebal_", CallingConvention=CallingConvention.Cdecl)]
		internal static unsafe extern int Zgebal(
			char* job, 
			int* n, 
			CenterSpace.NMath.Core.DoubleComplex* a, 
			int* lda, 
			int* ilo, 
			int* ihi, 
			double* scale, 
			int* info);
		
		/// <summary>
		/// Double complex Schur factorization, with select and bwork needed only when sorting.
		/// </summary>
		[DllImport("nmath_native_x86.dll", EntryPoint="zgees_", CallingConvention=CallingConvention.Cdecl)]
		internal static unsafe extern int Zgees(
			char* jobvs, 
			char* sort, 
			void* select, 
			int* n, 
			CenterSpace.NMath.Core.DoubleComplex* a, 
			int* lda, 
			int* sdim, 
			CenterSpace.NMath.Core.DoubleComplex* w, 
			CenterSpace.NMath.Core.DoubleComplex* vs, 
			int* ldvs, 
			CenterSpace.NMath.Core.DoubleComplex* work, 
			int* lwork, 
			double* rwork, 
			int* bwork, 
			int* info);
		
		/// <summary>
		/// Double complex eigenproblem with balancing and condition numbers; rwork needs 2n reals.
		/// </summary>
		[DllImport("nmath_native_x86.dll", EntryPoint="zgeevx_", CallingConvention=CallingConvention.Cdecl)]
		internal static unsafe extern int Zgeevx(
			char* balanc, 
			char* jobvl, 
			char* jobvr, 
			char* sense, 
			int* n, 
			CenterSpace.NMath.Core.DoubleComplex* a, 
			int* lda, 
			CenterSpace.NMath.Core.DoubleComplex* w, 
			CenterSpace.NMath.Core.DoubleComplex* vl, 
			int* ldvl, 
			CenterSpace.NMath.Core.DoubleComplex* vr, 
			int* ldvr, 
			int* ilo, 
			int* ihi, 
			double* scale, 
			double* abnrm, 
			double* rconde, 
			double* rcondv, 
			CenterSpace.NMath.Core.DoubleComplex* work, 
			int* lwork, 
			double* rwork, 
			int* info);
		
		/// <summary>
		/// Double complex eigenvalues and eigenvectors; rwork needs 2n reals, and a is destroyed.
		/// </summary>
		[DllImport("nmath_native_x86.dll", EntryPoint="zgeev_", CallingConvention=CallingConvention.Cdecl)]
		internal static unsafe extern int Zgeev(
			char* jobvl, 
			char* jobvr, 
			int* n, 
			CenterSpace.NMath.Core.DoubleComplex* a, 
			int* lda, 
			CenterSpace.NMath.Core.DoubleComplex* w, 
			CenterSpace.NMath.Core.DoubleComplex* vl, 
			int* ldvl, 
			CenterSpace.NMath.Core.DoubleComplex* vr, 
			int* ldvr, 
			CenterSpace.NMath.Core.DoubleComplex* work, 
			int* lwork, 
			double* rwork, 
			int* info);
		
		/// <summary>
		/// Reduces a to upper Hessenberg form between ilo and ihi from Zgebal. Reflectors stay
		/// below the subdiagonal with tau, for Zunghr to turn into Q.
		/// </summary>
		[DllImport("nmath_native_x86.dll", EntryPoint="zgehrd_", CallingConvention=CallingConvention.Cdecl)]
		internal static unsafe extern int Zgehrd(
			int* n, 
			int* ilo, 
			int* ihi, 
			CenterSpace.NMath.Core.DoubleComplex* a, 
			int* lda, 
			CenterSpace.NMath.Core.DoubleComplex* tau, 
			CenterSpace.NMath.Core.DoubleComplex* work, 
			int* lwork, 
			int* info);
		
		/// <summary>
		/// Double complex QR with column pivoting; rwork needs 2n reals.
		/// </summary>
		[DllImport("nmath_native_x86.dll", EntryPoint="zgeqp3_", CallingConvention=CallingConvention.Cdecl)]
		internal static unsafe extern int Zgeqp3(
			int* m, 
			int* n, 
			CenterSpace.NMath.Core.DoubleComplex* a, 
			int* lda, 
			int* jpvt, 
			CenterSpace.NMath.Core.DoubleComplex* tau, 
			CenterSpace.NMath.Core.DoubleComplex* work, 
			int* lwork, 
			double* rwork, 
			int* info);
		
		/// <summary>
		/// Double complex QR with reflectors below the diagonal and in tau.
		/// </summary>
		[DllImport("nmath_native_x86.dll", EntryPoint="zgeqrf_", CallingConvention=CallingConvention.Cdecl)]
		internal static unsafe extern int Zgeqrf(
			int* m, 
			int* n, 
			CenterSpace.NMath.Core.DoubleComplex* a, 
			int* lda, 
			CenterSpace.NMath.Core.DoubleComplex* tau, 
			CenterSpace.NMath.Core.DoubleComplex* work, 
			int* lwork, 
			int* info);
		
		/// <summary>
		/// Double complex divide-and-conquer SVD; s is real and in descending order.
		/// </summary>
		[DllImport("nmath_native_x86.dll", EntryPoint="zgesdd_", CallingConvention=CallingConvention.Cdecl)]
		internal static unsafe extern int Zgesdd(
			char* jobz, 
			int* m, 
			int* n, 
			CenterSpace.NMath.Core.DoubleComplex* a, 
			int* lda, 
			double* s, 
			CenterSpace.NMath.Core.DoubleComplex* u, 
			int* ldu, 
			CenterSpace.NMath.Core.DoubleComplex* vt, 
			int* ldvt, 
			CenterSpace.NMath.Core.DoubleComplex* work, 
			int* lwork, 
			double* rwork, 
			int* iwork, 
			int* info);
		
		/// <summary>
		/// Double complex QR-iteration SVD; rwork needs 5*min(m,n) reals.
		/// </summary>
		[DllImport("nmath_native_x86.dll", EntryPoint="zgesvd_", CallingConvention=CallingConvention.Cdecl)]
		internal static unsafe extern int Zgesvd(
			char* jobu, 
			char* jobvt, 
			int* m, 
			int* n, 
			CenterSpace.NMath.Core.DoubleComplex* a, 
			int* lda, 
			double* s, 
			CenterSpace.NMath.Core.DoubleComplex* u, 
			int* ldu, 
			CenterSpace.NMath.Core.DoubleComplex* vt, 
			int* ldvt, 
			CenterSpace.NMath.Core.DoubleComplex* work, 
			int* lwork, 
			double* rwork, 
			int* info);
		
		/// <summary>
		/// Double complex tridiagonal condition estimate from Zgttrf output.
		/// </summary>
		[DllImport("nmath_native_x86.dll", EntryPoint="zgtcon_", CallingConvention=CallingConvention.Cdecl)]
		internal static unsafe extern int Zgtcon(
			char* norm, 
			int* n, 
			CenterSpace.NMath.Core.DoubleComplex* dl, 
			CenterSpace.NMath.Core.DoubleComplex* d, 
			CenterSpace.NMath.Core.DoubleComplex* du, 
			CenterSpace.NMath.Core.DoubleComplex* du2, 
			int* ipiv, 
			double* anorm, 
			double* rcond, 
			CenterSpace.NMath.Core.DoubleComplex* work, 
			int* info);
		
		/// <summary>
		/// Double complex C := alpha*op(A)*op(B) + beta*C.
		/// </summary>
		[DllImport("nmath_native_x86.dll", EntryPoint="zgemm_", CallingConvention=CallingConvention.Cdecl)]
		internal static unsafe extern int Zgemm(
			char* transa, 
			char* transb, 
			int* m, 
			int* n, 
			int* k, 
			CenterSpace.NMath.Core.DoubleComplex* alpha, 
			CenterSpace.NMath.Core.DoubleComplex* a, 
			int* lda, 
			CenterSpace.NMath.Core.DoubleComplex* b, 
			int* ldb, 
			CenterSpace.NMath.Core.DoubleComplex* beta, 
			CenterSpace.NMath.Core.DoubleComplex* c, 
			int* ldc);
		
		/// <summary>
		/// Double complex LU with partial pivoting; a positive info marks a zero pivot.
		/// </summary>
		[DllImport("nmath_native_x86.dll", EntryPoint="zgetrf_", CallingConvention=CallingConvention.Cdecl)]
		internal static unsafe extern int Zgetrf(
			int* m, 
			int* n, 
			CenterSpace.NMath.Core.DoubleComplex* a, 
			int* lda, 
			int* ipiv, 
			int* info);
		
		/// <summary>
		/// Solves with the Zgetrf factor; trans 'C' solves with A^H.
		/// </summary>
		[DllImport("nmath_native_x86.dll", EntryPoint="zgetrs_", CallingConvention=CallingConvention.Cdecl)]
		internal static unsafe extern int Zgetrs(
			char* trans, 
			int* n, 
			int* nrhs, 
			CenterSpace.NMath.Core.DoubleComplex* a, 
			int* lda, 
			int* ipiv, 
			CenterSpace.NMath.Core.DoubleComplex* b, 
			int* ldb, 
			int* info);
		
		/// <summary>
		/// Double complex tridiagonal LU with du2 fill-in.
		/// </summary>
		[DllImport("nmath_native_x86.dll", EntryPoint="zgttrf_", CallingConvention=CallingConvention.Cdecl)]
		internal static unsafe extern int Zgttrf(
			int* n, 
			CenterSpace.NMath.Core.DoubleComplex* dl, 
			CenterSpace.NMath.Core.DoubleComplex* d, 
			CenterSpace.NMath.Core.DoubleComplex* du, 
			CenterSpace.NMath.Core.DoubleComplex* du2, 
			int* ipiv, 
			int* info);
		
		/// <summary>
		/// Solves with the Zgttrf factor.
		/// </summary>
		[DllImport("nmath_native_x86.dll", EntryPoint="zgttrs_", CallingConvention=CallingConvention.Cdecl)]
		internal static unsafe extern int Zgttrs(
			char* trans, 
			int* n, 
			int* nrhs, 
			CenterSpace.NMath.Core.DoubleComplex* dl, 
			CenterSpace.NMath.Core.DoubleComplex* d, 
			CenterSpace.NMath.Core.DoubleComplex* du, 
			CenterSpace.NMath.Core.DoubleComplex* du2, 
			int* ipiv, 
			CenterSpace.NMath.Core.DoubleComplex* b, 
			int* ldb, 
			int* info);
		
		/// <summary>
		/// Double complex Hermitian band matrix-vector product.
		/// </summary>
		[DllImport("nmath_native_x86.dll", EntryPoint="zhbmv_", CallingConvention=CallingConvention.Cdecl)]
		internal static unsafe extern int Zhbmv(
			char* uplo, 
			int* n, 
			int* k, 
			CenterSpace.NMath.Core.DoubleComplex* alpha, 
			CenterSpace.NMath.Core.DoubleComplex* a, 
			int* lda, 
			CenterSpace.NMath.Core.DoubleComplex* x, 
			int* incx, 
			CenterSpace.NMath.Core.DoubleComplex* beta, 
			CenterSpace.NMath.Core.DoubleComplex* y, 
			int* incy);
		
		/// <summary>
		/// Double complex Hermitian packed condition estimate from Zhptrf.
		/// </summary>
		[DllImport("nmath_native_x86.dll", EntryPoint="zhpcon_", CallingConvention=CallingConvention.Cdecl)]
		internal static unsafe extern int Zhpcon(
			char* uplo, 
			int* n, 
			CenterSpace.NMath.Core.DoubleComplex* ap, 
			int* ipiv, 
			double* anorm, 
			double* rcond, 
			CenterSpace.NMath.Core.DoubleComplex* work, 
			int* info);
		
		/// <summary>
		/// Double complex Hermitian packed selected eigenpairs; w is real, and rwork needs 7n reals
		/// and iwork 5n integers.
		/// </summary>
		[DllImport("nmath_native_x86.dll", EntryPoint="zhpevx_", CallingConvention=CallingConvention.Cdecl)]
		internal static unsafe extern int Zhpevx(
			char* jobz, 
			char* range, 
			char* uplo, 
			int* n, 
			CenterSpace.NMath.Core.DoubleComplex* ap, 
			double* vl, 
			double* vu, 
			int* il, 
			int* iu, 
			double* abstol, 
			int* m, 
			double* w, 
			CenterSpace.NMath.Core.DoubleComplex* z, 
			int* ldz, 
			CenterSpace.NMath.Core.DoubleComplex* work, 
			double* rwork, 
			int* iwork, 
			int* ifail, 
			int* info);
		
		/// <summary>
		/// Double complex Hermitian packed matrix-vector product.
		/// </summary>
		[DllImport("nmath_native_x86.dll", EntryPoint="zhpmv_", CallingConvention=CallingConvention.Cdecl)]
		internal static unsafe extern int Zhpmv(
			char* uplo, 
			int* n, 
			CenterSpace.NMath.Core.DoubleComplex* alpha, 
			CenterSpace.NMath.Core.DoubleComplex* ap, 
			CenterSpace.NMath.Core.DoubleComplex* x, 
			int* incx, 
			CenterSpace.NMath.Core.DoubleComplex* beta, 
			CenterSpace.NMath.Core.DoubleComplex* y, 
			int* incy);
		
		/// <summary>
		/// Hermitian packed rank-1 update with a real alpha.
		/// </summary>
		[DllImport("nmath_native_x86.dll", EntryPoint="zhpr_", CallingConvention=CallingConvention.Cdecl)]
		internal static unsafe extern int Zhpr(
			char* uplo, 
			int* n, 
			double* alpha, 
			CenterSpace.NMath.Core.DoubleComplex* x, 
			int* incx, 
			CenterSpace.NMath.Core.DoubleComplex* ap);
		
		/// <summary>
		/// Double complex Hermitian Bunch-Kaufman packed factorization.
		/// </summary>
		[DllImport("nmath_native_x86.dll", EntryPoint="zhptrf_", CallingConvention=CallingConvention.Cdecl)]
		internal static unsafe extern int Zhptrf(
			char* uplo, 
			int* n, 
			CenterSpace.NMath.Core.DoubleComplex* ap, 
			int* ipiv, 
			int* info);
		
		/// <summary>
		/// Inverse of the original Hermitian matrix from the Zhptrf factor.
		/// </summary>
		[DllImport("nmath_native_x86.dll", EntryPoint="zhptri_", CallingConvention=CallingConvention.Cdecl)]
		internal static unsafe extern int Zhptri(
			char* uplo, 
			int* n, 
			CenterSpace.NMath.Core.DoubleComplex* ap, 
			int* ipiv, 
			CenterSpace.NMath.Core.DoubleComplex* work, 
			int* info);
		
		/// <summary>
		/// Solves with the Zhptrf factor and ipiv.
		/// </summary>
		[DllImport("nmath_native_x86.dll", EntryPoint="zhptrs_", CallingConvention=CallingConvention.Cdecl)]
		internal static unsafe extern int Zhptrs(
			char* uplo, 
			int* n, 
			int* nrhs, 
			CenterSpace.NMath.Core.DoubleComplex* ap, 
			int* ipiv, 
			CenterSpace.NMath.Core.DoubleComplex* b, 
			int* ldb, 
			int* info);
		
		/// <summary>
		/// Runs the QR algorithm on the Hessenberg matrix from Zgehrd. job 'E' gives eigenvalues
		/// only, and 'S' also leaves the Schur form T in h for Ztrevc. With compz 'V', z must hold
		/// Q from Zunghr on input and comes out as the Schur vectors of the balanced matrix.
		/// </summary>
		[DllImport("nmath_native_x86.dll", EntryPoint="zhseqr_", CallingConvention=CallingConvention.Cdecl)]
		internal static unsafe extern int Zhseqr(
			char* job, 
			char* compz, 
			int* n, 
			int* ilo, 
			int* ihi, 
			CenterSpace.NMath.Core.DoubleComplex* h, 
			int* ldh, 
			CenterSpace.NMath.Core.DoubleComplex* w, 
			CenterSpace.NMath.Core.DoubleComplex* z, 
			int* ldz, 
			CenterSpace.NMath.Core.DoubleComplex* work, 
			int* lwork, 
			int* info);
		
		/// <summary>
		/// Double complex band positive definite condition estimate from Zpbtrf.
		/// </summary>
		[DllImport("nmath_native_x86.dll", EntryPoint="zpbcon_", CallingConvention=CallingConvention.Cdecl)]
		internal static unsafe extern int Zpbcon(
			char* uplo, 
			int* n, 
			int* kd, 
			CenterSpace.NMath.Core.DoubleComplex* ab, 
			int* ldab, 
			double* anorm, 
			double* rcond, 
			CenterSpace.NMath.Core.DoubleComplex* work, 
			double* rwork, 
			int* info);
		
		/// <summary>
		/// Double complex band Cholesky factorization; ldab must be at least kd+1.
		/// </summary>
		[DllImport("nmath_native_x86.dll", EntryPoint="zpbtrf_", CallingConvention=CallingConvention.Cdecl)]
		internal static unsafe extern int Zpbtrf(
			char* uplo, 
			int* n, 
			int* kd, 
			CenterSpace.NMath.Core.DoubleComplex* ab, 
			int* ldab, 
			int* info);
		
		/// <summary>
		/// Solves with the Zpbtrf factor.
		/// </summary>
		[DllImport("nmath_native_x86.dll", EntryPoint="zpbtrs_", CallingConvention=CallingConvention.Cdecl)]
		internal static unsafe extern int Zpbtrs(
			char* uplo, 
			int* n, 
			int* kd, 
			int* nrhs, 
			CenterSpace.NMath.Core.DoubleComplex* ab, 
			int* ldab, 
			CenterSpace.NMath.Core.DoubleComplex* b, 
			int* ldb, 
			int* info);
		
		/// <summary>
		/// Double complex packed positive definite condition estimate from Zpptrf.
		/// </summary>
		[DllImport("nmath_native_x86.dll", EntryPoint="zppcon_", CallingConvention=CallingConvention.Cdecl)]
		internal static unsafe extern int Zppcon(
			char* uplo, 
			int* n, 
			CenterSpace.NMath.Core.DoubleComplex* ap, 
			double* anorm, 
			double* rcond, 
			CenterSpace.NMath.Core.DoubleComplex* work, 
			double* rwork, 
			int* info);
		
		/// <summary>
		/// Double complex packed Cholesky factorization.
		/// </summary>
		[DllImport("nmath_native_x86.dll", EntryPoint="zpptrf_", CallingConvention=CallingConvention.Cdecl)]
		internal static unsafe extern int Zpptrf(
			char* uplo, 
			int* n, 
			CenterSpace.NMath.Core.DoubleComplex* ap, 
			int* info);
		
		/// <summary>
		/// Inverse of the original matrix from the Zpptrf factor, in place.
		/// </summary>
		[DllImport("nmath_native_x86.dll", EntryPoint="zpptri_", CallingConvention=CallingConvention.Cdecl)]
		internal static unsafe extern int Zpptri(
			char* uplo, 
			int* n, 
			CenterSpace.NMath.Core.DoubleComplex* ap, 
			int* info);
		
		/// <summary>
		/// Solves with the Zpptrf factor.
		/// </summary>
		[DllImport("nmath_native_x86.dll", EntryPoint="zpptrs_", CallingConvention=CallingConvention.Cdecl)]
		internal static unsafe extern int Zpptrs(
			char* uplo, 
			int* n, 
			int* nrhs, 
			CenterSpace.NMath.Core.DoubleComplex* ap, 
			CenterSpace.NMath.Core.DoubleComplex* b, 
			int* ldb, 
			int* info);
		
		/// <summary>
		/// Double complex tridiagonal positive definite condition estimate from the Zpttrf d and e.
		/// </summary>
		[DllImport("nmath_native_x86.dll", EntryPoint="zptcon_", CallingConvention=CallingConvention.Cdecl)]
		internal static unsafe extern int Zptcon(
			int* n, 
			double* d, 
			CenterSpace.NMath.Core.DoubleComplex* e, 
			double* anorm, 
			double* rcond, 
			double* rwork, 
			int* info);
		
		/// <summary>
		/// Double complex L*D*L^H tridiagonal factorization; d is real and e is complex.
		/// </summary>
		[DllImport("nmath_native_x86.dll", EntryPoint="zpttrf_", CallingConvention=CallingConvention.Cdecl)]
		internal static unsafe extern int Zpttrf(
			int* n, 
			double* d, 
			CenterSpace.NMath.Core.DoubleComplex* e, 
			int* info);
		
		/// <summary>
		/// Solves with the Zpttrf factor; uplo tells whether e is read as the superdiagonal or the
		/// subdiagonal of the bidiagonal factor.
		/// </summary>
		[DllImport("nmath_native_x86.dll", EntryPoint="zpttrs_", CallingConvention=CallingConvention.Cdecl)]
		internal static unsafe extern int Zpttrs(
			char* uplo, 
			int* n, 
			int* nrhs, 
			double* d, 
			CenterSpace.NMath.Core.DoubleComplex* e, 
			CenterSpace.NMath.Core.DoubleComplex* b, 
			int* ldb, 
			int* info);
		
		/// <summary>
		/// Double complex symmetric (unconjugated) packed condition estimate from Zsptrf.
		/// </summary>
		[DllImport("nmath_native_x86.dll", EntryPoint="zspcon_", CallingConvention=CallingConvention.Cdecl)]
		internal static unsafe extern int Zspcon(
			char* uplo, 
			int* n, 
			CenterSpace.NMath.Core.DoubleComplex* ap, 
			int* ipiv, 
			double* anorm, 
			double* rcond, 
			CenterSpace.NMath.Core.DoubleComplex* work, 
			int* info);
		
		/// <summary>
		/// Double complex symmetric packed matrix-vector product without conjugation.
		/// </summary>
		[DllImport("nmath_native_x86.dll", EntryPoint="zspmv_", CallingConvention=CallingConvention.Cdecl)]
		internal static unsafe extern int Zspmv(
			char* uplo, 
			int* n, 
			CenterSpace.NMath.Core.DoubleComplex* alpha, 
			CenterSpace.NMath.Core.DoubleComplex* ap, 
			CenterSpace.NMath.Core.DoubleComplex* x, 
			int* incx, 
			CenterSpace.NMath.Core.DoubleComplex* beta, 
			CenterSpace.NMath.Core.DoubleComplex* y, 
			int* incy);
		
		/// <summary>
		/// Double complex symmetric Bunch-Kaufman packed factorization.
		/// </summary>
		[DllImport("nmath_native_x86.dll", EntryPoint="zsptrf_", CallingConvention=CallingConvention.Cdecl)]
		internal static unsafe extern int Zsptrf(
			char* uplo, 
			int* n, 
			CenterSpace.NMath.Core.DoubleComplex* ap, 
			int* ipiv, 
			int* info);
		
		/// <summary>
		/// Inverse of the original complex symmetric matrix from the Zsptrf factor.
		/// </summary>
		[DllImport("nmath_native_x86.dll", EntryPoint="zsptri_", CallingConvention=CallingConvention.Cdecl)]
		internal static unsafe extern int Zsptri(
			char* uplo, 
			int* n, 
			CenterSpace.NMath.Core.DoubleComplex* ap, 
			int* ipiv, 
			CenterSpace.NMath.Core.DoubleComplex* work, 
			int* info);
		
		/// <summary>
		/// Solves with the Zsptrf factor.
		/// </summary>
		[DllImport("nmath_native_x86.dll", EntryPoint="zsptrs_", CallingConvention=CallingConvention.Cdecl)]
		internal static unsafe extern int Zsptrs(
			char* uplo, 
			int* n, 
			int* nrhs, 
			CenterSpace.NMath.Core.DoubleComplex* ap, 
			int* ipiv, 
			CenterSpace.NMath.Core.DoubleComplex* b, 
			int* ldb, 
			int* info);
		
		/// <summary>
		/// Double complex packed triangular condition estimate, taking no anorm.
		/// </summary>
		[DllImport("nmath_native_x86.dll", EntryPoint="ztpcon_", CallingConvention=CallingConvention.Cdecl)]
		internal static unsafe extern int Ztpcon(
			char* norm, 
			char* uplo, 
			char* diag, 
			int* n, 
			CenterSpace.NMath.Core.DoubleComplex* ap, 
			double* rcond, 
			CenterSpace.NMath.Core.DoubleComplex* work, 
			double* rwork, 
			int* info);
		
		/// <summary>
		/// Double complex in-place packed triangular product.
		/// </summary>
		[DllImport("nmath_native_x86.dll", EntryPoint="ztpmv_", CallingConvention=CallingConvention.Cdecl)]
		internal static unsafe extern int Ztpmv(
			char* uplo, 
			char* trans, 
			char* diag, 
			int* n, 
			CenterSpace.NMath.Core.DoubleComplex* ap, 
			CenterSpace.NMath.Core.DoubleComplex* x, 
			int* incx);
		
		/// <summary>
		/// Double complex in-place packed triangular inverse.
		/// </summary>
		[DllImport("nmath_native_x86.dll", EntryPoint="ztptri_", CallingConvention=CallingConvention.Cdecl)]
		internal static unsafe extern int Ztptri(
			char* uplo, 
			char* diag, 
			int* n, 
			CenterSpace.NMath.Core.DoubleComplex* ap, 
			int* info);
		
		/// <summary>
		/// Double complex packed triangular solve.
		/// </summary>
		[DllImport("nmath_native_x86.dll", EntryPoint="ztptrs_", CallingConvention=CallingConvention.Cdecl)]
		internal static unsafe extern int Ztptrs(
			char* uplo, 
			char* trans, 
			char* diag, 
			int* n, 
			int* nrhs, 
			CenterSpace.NMath.Core.DoubleComplex* ap, 
			CenterSpace.NMath.Core.DoubleComplex* b, 
			int* ldb, 
			int* info);
		
		/// <summary>
		/// Computes eigenvectors of the upper triangular Schur matrix t from Zhseqr. howmny 'B'
		/// back-transforms with the Schur vectors already in vl or vr, 'A' returns vectors of T
		/// itself, and 'S' uses select, which is why select is a raw IntPtr that may be zero
		/// otherwise. mm is the column capacity of vl and vr, and m returns the columns used. work
		/// needs 2n elements and rwork needs n.
		/// </summary>
		[DllImport("nmath_native_x86.dll", EntryPoint="ztrevc_", CallingConvention=CallingConvention.Cdecl)]
		internal static unsafe extern int Ztrevc(
			char* side, 
			char* howmny, 
			IntPtr select, 
			int* n, 
			CenterSpace.NMath.Core.DoubleComplex* t, 
			int* ldt, 
			CenterSpace.NMath.Core.DoubleComplex* vl, 
			int* ldvl, 
			CenterSpace.NMath.Core.DoubleComplex* vr, 
			int* ldvr, 
			int* mm, 
			int* m, 
			CenterSpace.NMath.Core.DoubleComplex* work, 
			double* rwork, 
			int* info);
		
		/// <summary>
		/// Double complex full-storage triangular product x := op(A)*x.
		/// </summary>
		[DllImport("nmath_native_x86.dll", EntryPoint="ztrmv_", CallingConvention=CallingConvention.Cdecl)]
		internal static unsafe extern int Ztrmv(
			char* uplo, 
			char* trans, 
			char* diag, 
			int* n, 
			CenterSpace.NMath.Core.DoubleComplex* a, 
			int* lda, 
			CenterSpace.NMath.Core.DoubleComplex* x, 
			int* incx);
		
		/// <summary>
		/// Builds the unitary Q from the Zgehrd reflectors in a and tau, with the same ilo and ihi.
		/// The result is meant to be passed as z to Zhseqr with compz 'V'.
		/// </summary>
		[DllImport("nmath_native_x86.dll", EntryPoint="zunghr_", CallingConvention=CallingConvention.Cdecl)]
		internal static unsafe extern int Zunghr(
			int* n, 
			int* ilo, 
			int* ihi, 
			CenterSpace.NMath.Core.DoubleComplex* a, 
			int* lda, 
			CenterSpace.NMath.Core.DoubleComplex* tau, 
			CenterSpace.NMath.Core.DoubleComplex* work, 
			int* lwork, 
			int* info);
		
		/// <summary>
		/// Builds the Q with orthonormal columns from the Zgeqrf reflectors in place.
		/// </summary>
		[DllImport("nmath_native_x86.dll", EntryPoint="zungqr_", CallingConvention=CallingConvention.Cdecl)]
		internal static unsafe extern int Zungqr(
			int* m, 
			int* n, 
			int* k, 
			CenterSpace.NMath.Core.DoubleComplex* a, 
			int* lda, 
			CenterSpace.NMath.Core.DoubleComplex* tau, 
			CenterSpace.NMath.Core.DoubleComplex* work, 
			int* lwork, 
			int* info);
		
		/// <summary>
		/// Applies Q or Q^H from Zgeqrf to c without forming Q.
		/// </summary>
		[DllImport("nmath_native_x86.dll", EntryPoint="zunmqr_", CallingConvention=CallingConvention.Cdecl)]
		internal static unsafe extern int Zunmqr(
			char* side, 
			char* trans, 
			int* m, 
			int* n, 
			int* k, 
			CenterSpace.NMath.Core.DoubleComplex* a, 
			int* lda, 
			CenterSpace.NMath.Core.DoubleComplex* tau, 
			CenterSpace.NMath.Core.DoubleComplex* c, 
			int* ldc, 
			CenterSpace.NMath.Core.DoubleComplex* work, 
			int* lwork, 
			int* info);
		
		/// <summary>
		/// Generalized SVD of A (m by n) and B (p by n). k and l return the split of the effective
		/// rank k+l, and alpha and beta each hold n values, with alpha(i)^2 + beta(i)^2 = 1 for the
		/// k+l computed pairs. jobu, jobv and jobq choose which of U, V and Q to compute. work has
		/// a fixed size with no lwork, and iwork returns sorting information.
		/// </summary>
		[DllImport("nmath_native_x86.dll", EntryPoint="sggsvd_", CallingConvention=CallingConvention.Cdecl)]
		internal static unsafe extern int Sggsvd(
			char* jobu, 
			char* jobv, 
			char* jobq, 
			int* m, 
			int* n, 
			int* p, 
			int* k, 
			int* l, 
			float* a, 
			int* lda, 
			float* b, 
			int* ldb, 
			float* alpha, 
			float* beta, 
			float* u, 
			int* ldu, 
			float* v, 
			int* ldv, 
			float* q, 
			int* ldq, 
			float* work, 
			int* iwork, 
			int* info);
		
		/// <summary>
		/// Single complex generalized SVD. alpha and beta are real, and rwork needs 2n reals.
		/// Unlike Sggsvd, the binding is declared void.
		/// </summary>
		[DllImport("nmath_native_x86.dll", EntryPoint="cggsvd_", CallingConvention=CallingConvention.Cdecl)]
		internal static unsafe extern void Cggsvd(
			char* jobu, 
			char* jobv, 
			char* jobq, 
			int* m, 
			int* n, 
			int* p, 
			int* k, 
			int* l, 
			CenterSpace.NMath.Core.FloatComplex* a, 
			int* lda, 
			CenterSpace.NMath.Core.FloatComplex* b, 
			int* ldb, 
			float* alpha, 
			float* beta, 
			CenterSpace.NMath.Core.FloatComplex* u, 
			int* ldu, 
			CenterSpace.NMath.Core.FloatComplex* v, 
			int* ldv, 
			CenterSpace.NMath.Core.FloatComplex* q, 
			int* ldq, 
			CenterSpace.NMath.Core.FloatComplex* work, 
			float* rwork, 
			int* iwork, 
			int* info);
		
		/// <summary>
		/// Double complex generalized SVD with real alpha and beta and rwork of 2n reals.
		/// </summary>
		[DllImport("nmath_native_x86.dll", EntryPoint="zggsvd_", CallingConvention=CallingConvention.Cdecl)]
		internal static unsafe extern void Zggsvd(
			char* jobu, 
			char* jobv, 
			char* jobq, 
			int* m, 
			int* n, 
			int* p, 
			int* k, 
			int* l, 
			CenterSpace.NMath.Core.DoubleComplex* a, 
			int* lda, 
			CenterSpace.NMath.Core.DoubleComplex* b, 
			int* ldb, 
			double* alpha, 
			double* beta, 
			CenterSpace.NMath.Core.DoubleComplex* u, 
			int* ldu, 
			CenterSpace.NMath.Core.DoubleComplex* v, 
			int* ldv, 
			CenterSpace.NMath.Core.DoubleComplex* q, 
			int* ldq, 
			CenterSpace.NMath.Core.DoubleComplex* work, 
			double* rwork, 
			int* iwork, 
			int* info);
		
		/// <summary>
		/// Double real generalized SVD. k, l, alpha and beta play the same roles as in Sggsvd, and
		/// a and b are overwritten with the triangular factors.
		/// </summary>
		[DllImport("nmath_native_x86.dll", EntryPoint="dggsvd_", CallingConvention=CallingConvention.Cdecl)]
		internal static unsafe extern void Dggsvd(
			char* jobu, 
			char* jobv, 
			char* jobq, 
			int* m, 
			int* n, 
			int* p, 
			int* k, 
			int* l, 
			double* a, 
			int* lda, 
			double* b, 
			int* ldb, 
			double* alpha, 
			double* beta, 
			double* u, 
			int* ldu, 
			double* v, 
			int* ldv, 
			double* q, 
			int* ldq, 
			double* work, 
			int* iwork, 
			int* info);
	}
}
