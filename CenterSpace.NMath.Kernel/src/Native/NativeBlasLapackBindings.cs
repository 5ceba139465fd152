/*
 * Declares managed entry points for a native BLAS and LAPACK library loaded from
 * nmath_native_x86.dll. The routines come in real single (s), real double (d), complex single (c)
 * and complex double (z) forms and cover dense, banded, tridiagonal, packed and triangular
 * matrices. Entries whose names end in an underscore follow the Fortran style and take every
 * argument by pointer, so callers must pin arrays and pass addresses of live local scalars. The
 * cula-prefixed entries take dimensions and option letters by value instead. Work is usually
 * chained: a trf factorization fills the matrix and ipiv, and the matching trs, con or tri entry
 * then reads those outputs unchanged, with status coming back through info, rcond or m.
 */
using System;
using System.Runtime.InteropServices;
using System.Security;
using CenterSpace.NMath.Core;
using CenterSpace.NMath.Kernel;

namespace CenterSpace.NMath.Native
{
  #region Native Kernel Implementation

  /// <summary>
  ///  A class that implements the NMath Native Kernel API.
  /// </summary>
  [SuppressUnmanagedCodeSecurity()]
  sealed class NativeBlasLapackBindings : KernelBase
  {
    #region Kernel Method Declarations
  #region caxpy_
  /// <summary>
  /// Computes y := alpha*x + y over n elements, stepping incx and incy through memory; with n = 3
  /// and incx = 2 it reads x[0], x[2] and x[4]. Every entry here is declared Cdecl, so the caller
  /// pops the arguments; the DllImport default on 32-bit Windows is StdCall, and a mismatch would
  /// unbalance the stack on each call.
  /// </summary>
  [DllImport("nmath_native_x86.dll", EntryPoint = "caxpy_", CallingConvention = CallingConvention.Cdecl)]
  unsafe internal extern static int caxpy(Int32* n, FloatComplex* alpha, FloatComplex* x, Int32* incx, FloatComplex* y, Int32* incy);
  #endregion
  #region cdotu_
  /// <summary>
  /// Forms the unconjugated complex dot product, the sum of x[i]*y[i], and writes it to *result
  /// instead of returning it, so result must point at a writable FloatComplex. For x = (1+i) and y
  /// = (1+i) the result is 2i, whereas the conjugated form would give 2.
  /// </summary>
  [DllImport("nmath_native_x86.dll", EntryPoint = "cdotu_", CallingConvention = CallingConvention.Cdecl)]
  unsafe internal extern static void cdotu(FloatComplex* result, Int32* n, FloatComplex* x, Int32* incx, FloatComplex* y, Int32* incy);
  #endregion
  #region cgbcon_
  /// <summary>
  /// Estimates the reciprocal condition number of a band matrix from the ab and ipiv left by
  /// cgbtrf, unchanged. anorm must be the 1-norm or infinity-norm, as chosen by norm, of the matrix
  /// before factoring, because the factored ab no longer holds it; an rcond near zero signals
  /// near-singularity.
  /// </summary>
  [DllImport("nmath_native_x86.dll", EntryPoint = "cgbcon_", CallingConvention = CallingConvention.Cdecl)]
  unsafe internal extern static Int32 cgbcon(Char* norm, Int32* n, Int32* kl, Int32* ku, FloatComplex* ab, Int32* ldab, Int32* ipiv, Single* anorm, Single* rcond, FloatComplex* work, Single* rwork, Int32* info);
  #endregion
  #region cgbmv_
  /// <summary>
  /// Computes y := alpha*op(A)*x + beta*y for a band matrix with kl subdiagonals and ku
  /// superdiagonals stored column by column, which needs lda &gt;= kl+ku+1; kl = 1 and ku = 2 give
  /// lda of at least 4. When beta is zero, y is not read before being overwritten.
  /// </summary>
  [DllImport("nmath_native_x86.dll", EntryPoint = "cgbmv_", CallingConvention = CallingConvention.Cdecl)]
  unsafe internal extern static Int32 cgbmv(Char* trans, Int32* m, Int32* n, Int32* kl, Int32* ku, FloatComplex* alpha, FloatComplex* a, Int32* lda, FloatComplex* x, Int32* incx, FloatComplex* beta, FloatComplex* y, Int32* incy);
  #endregion
  #region cgbtrf_
  /// <summary>
  /// LU-factors a band matrix in place. Row interchanges fill in kl extra superdiagonals, so ldab
  /// must be at least 2*kl+ku+1 with the top kl rows left as workspace; kl = 1 and ku = 2 need ldab
  /// &gt;= 5. ipiv receives 1-based row indices, and info &gt; 0 names the first exactly zero
  /// pivot.
  /// </summary>
  [DllImport("nmath_native_x86.dll", EntryPoint = "cgbtrf_", CallingConvention = CallingConvention.Cdecl)]
  unsafe internal extern static Int32 cgbtrf(Int32* m, Int32* n, Int32* kl, Int32* ku, FloatComplex* ab, Int32* ldab, Int32* ipiv, Int32* info);
  #endregion
  #region cgbtrs_
  /// <summary>
  /// Solves op(A)*X = B using the cgbtrf output; b holds nrhs right-hand-side columns, which are
  /// overwritten with the solutions, and ldb must be at least max(1, n).
  /// </summary>
  [DllImport("nmath_native_x86.dll", EntryPoint = "cgbtrs_", CallingConvention = CallingConvention.Cdecl)]
  unsafe internal extern static Int32 cgbtrs(Char* trans, Int32* n, Int32* kl, Int32* ku, Int32* nrhs, FloatComplex* ab, Int32* ldab, Int32* ipiv, FloatComplex* b, Int32* ldb, Int32* info);
  #endregion
  #region cgebak_
  /// <summary>
  /// Undoes balancing on computed eigenvectors, reading the ilo, ihi and scale produced by
  /// balancing and rescaling and permuting the m columns of v in place; side picks left or right
  /// eigenvectors.
  /// </summary>
  [DllImport("nmath_native_x86.dll", EntryPoint = "cgebak_", CallingConvention = CallingConvention.Cdecl)]
  unsafe internal extern static Int32 cgebak(Char* job, Char* side, Int32* n, Int32* ilo, Int32* ihi, Single* scale, Int32* m, FloatComplex* v, Int32* ldv, Int32* info);
  #endregion
  #region cgees_
  /// <summary>
  /// Computes a Schur factorization with eigenvalues in w and Schur vectors in vs. select is an
  /// untyped pointer to a native callback that is consulted only when sort asks for ordering; bwork
  /// then needs n entries, and sdim returns how many eigenvalues were selected.
  /// </summary>
  [DllImport("nmath_native_x86.dll", EntryPoint = "cgees_", CallingConvention = CallingConvention.Cdecl)]
  unsafe internal extern static Int32 cgees(Char* jobvs, Char* sort, void* select, Int32* n, FloatComplex* a, Int32* lda, Int32* sdim, FloatComplex* w, FloatComplex* vs, Int32* ldvs, FloatComplex* work, Int32* lwork, Single* rwork, Int32* bwork, Int32* info);
  #endregion
  #region cgeevx_
  /// <summary>
  /// Computes eigenvalues w and, as jobvl and jobvr request, left and right eigenvectors, with
  /// balancing chosen by balanc and condition estimates by sense. ilo, ihi, scale and abnrm are
  /// outputs. Passing lwork = -1 makes the call a workspace query that leaves the optimal size in
  /// work[0].
  /// </summary>
  [DllImport("nmath_native_x86.dll", EntryPoint = "cgeevx_", CallingConvention = CallingConvention.Cdecl)]
  unsafe internal extern static Int32 cgeevx(Char* balanc, Char* jobvl, Char* jobvr, Char* sense, Int32* n, FloatComplex* a, Int32* lda, FloatComplex* w, FloatComplex* vl, Int32* ldvl, FloatComplex* vr, Int32* ldvr, Int32* ilo, Int32* ihi, Single* scale, Single* abnrm, Single* rconde, Single* rcondv, FloatComplex* work, Int32* lwork, Single* rwork, Int32* info);
  #endregion
  #region culaCgeev
  /// <summary>
  /// Takes option letters and sizes by value and has no info parameter, so any status can only
  /// arrive through the Int32 return. A by-value Char with no CharSet on the DllImport is marshaled
  /// as a one-byte ANSI character.
  /// </summary>
  [DllImport("nmath_native_x86.dll", EntryPoint = "culaCgeev", CallingConvention = CallingConvention.Cdecl)]
  unsafe internal extern static Int32 culaCgeev(Char jobvl, Char jobvr, Int32 n, FloatComplex* a, Int32 lda, FloatComplex* w, FloatComplex* vl, Int32 ldvl, FloatComplex* vr, Int32 ldvr);
  #endregion
  #region cgeqp3_
  /// <summary>
  /// QR factorization with column pivoting. On input a nonzero jpvt[j] fixes column j at the front
  /// and zero leaves it free; on output jpvt[j] = k means column j of A*P was column k of A. tau
  /// receives min(m, n) scalars, and the complex form needs rwork of 2n reals.
  /// </summary>
  [DllImport("nmath_native_x86.dll", EntryPoint = "cgeqp3_", CallingConvention = CallingConvention.Cdecl)]
  unsafe internal extern static Int32 cgeqp3(Int32* m, Int32* n, FloatComplex* a, Int32* lda, Int32* jpvt, FloatComplex* tau, FloatComplex* work, Int32* lwork, Single* rwork, Int32* info);
  #endregion
  #region culaCgeqrf
  /// <summary>
  /// QR factorization without pivoting: R fills the upper triangle, the reflectors sit below it,
  /// and tau gets min(m, n) entries, so a 5 by 3 matrix yields 3.
  /// </summary>
  [DllImport("nmath_native_x86.dll", EntryPoint = "culaCgeqrf", CallingConvention = CallingConvention.Cdecl)]
  unsafe internal extern static Int32 culaCgeqrf(Int32 m, Int32 n, FloatComplex* a, Int32 lda, FloatComplex* tau);
  #endregion
  #region cgesdd_
  /// <summary>
  /// Computes the SVD by divide and conquer. jobz chooses all, economy, overwrite or no vectors,
  /// and s receives min(m, n) singular values in descending order. iwork needs 8*min(m, n) entries,
  /// which is 24 for a 5 by 3 matrix.
  /// </summary>
  [DllImport("nmath_native_x86.dll", EntryPoint = "cgesdd_", CallingConvention = CallingConvention.Cdecl)]
  unsafe internal extern static Int32 cgesdd(Char* jobz, Int32* m, Int32* n, FloatComplex* a, Int32* lda, Single* s, FloatComplex* u, Int32* ldu, FloatComplex* vt, Int32* ldvt, FloatComplex* work, Int32* lwork, Single* rwork, Int32* iwork, Int32* info);
  #endregion
  #region culaCgesvd
  /// <summary>
  /// Computes the SVD with separate jobu and jobvt letters passed by value; s is real Single even
  /// though the matrix is complex.
  /// </summary>
  [DllImport("nmath_native_x86.dll", EntryPoint = "culaCgesvd", CallingConvention = CallingConvention.Cdecl)]
  unsafe internal extern static Int32 culaCgesvd(Char jobu, Char jobvt, Int32 m, Int32 n, FloatComplex* a, Int32 lda, Single* s, FloatComplex* u, Int32 ldu, FloatComplex* vt, Int32 ldvt);
  #endregion
  #region cgtcon_
  /// <summary>
  /// Condition estimate for a tridiagonal matrix, taking dl, d, du, du2 and ipiv exactly as cgttrf
  /// left them; unlike cgbcon there is no real rwork argument.
  /// </summary>
  [DllImport("nmath_native_x86.dll", EntryPoint = "cgtcon_", CallingConvention = CallingConvention.Cdecl)]
  unsafe internal extern static Int32 cgtcon(Char* norm, Int32* n, FloatComplex* dl, FloatComplex* d, FloatComplex* du, FloatComplex* du2, Int32* ipiv, Single* anorm, Single* rcond, FloatComplex* work, Int32* info);
  #endregion
  #region culaCgemm
  /// <summary>
  /// Computes C := alpha*op(A)*op(B) + beta*C, where op(A) is m by k and op(B) is k by n; for m =
  /// 2, n = 3, k = 4 with transa 'N', A is 2 by 4 and lda &gt;= 2. alpha and beta are passed as
  /// FloatComplex values, so the struct layout must match the native two-float complex.
  /// </summary>
  [DllImport("nmath_native_x86.dll", EntryPoint = "culaCgemm", CallingConvention = CallingConvention.Cdecl)]
  unsafe internal extern static Int32 culaCgemm(Char transa, Char transb, Int32 m, Int32 n, Int32 k, FloatComplex alpha, FloatComplex* a, Int32 lda, FloatComplex* b, Int32 ldb, FloatComplex beta, FloatComplex* c, Int32 ldc);
  #endregion
  #region culaCgetrs
  /// <summary>
  /// Solves with the LU factors and ipiv from culaCgetrf; ipiv is still passed as a pointer because
  /// it is an array.
  /// </summary>
  [DllImport("nmath_native_x86.dll", EntryPoint = "culaCgetrs", CallingConvention = CallingConvention.Cdecl)]
  unsafe internal extern static Int32 culaCgetrs(Char trans, Int32 n, Int32 nrhs, FloatComplex* a, Int32 lda, Int32* ipiv, FloatComplex* b, Int32 ldb);
  #endregion
  #region culaCgetrf
  /// <summary>
  /// LU-factors an m by n matrix in place, writing min(m, n) pivot indices to ipiv.
  /// </summary>
  [DllImport("nmath_native_x86.dll", EntryPoint = "culaCgetrf", CallingConvention = CallingConvention.Cdecl)]
  unsafe internal extern static Int32 culaCgetrf(Int32 m, Int32 n, FloatComplex* a, Int32 lda, Int32* ipiv);
  #endregion
  #region cgttrf_
  /// <summary>
  /// LU-factors a tridiagonal matrix. For n = 5, dl and du hold 4 entries, d holds 5, and du2
  /// receives the 3 entries of the second superdiagonal that pivoting fills in; all four arrays are
  /// overwritten.
  /// </summary>
  [DllImport("nmath_native_x86.dll", EntryPoint = "cgttrf_", CallingConvention = CallingConvention.Cdecl)]
  unsafe internal extern static Int32 cgttrf(Int32* n, FloatComplex* dl, FloatComplex* d, FloatComplex* du, FloatComplex* du2, Int32* ipiv, Int32* info);
  #endregion
  #region cgttrs_
  /// <summary>
  /// Solves with all five arrays and ipiv exactly as cgttrf produced them.
  /// </summary>
  [DllImport("nmath_native_x86.dll", EntryPoint = "cgttrs_", CallingConvention = CallingConvention.Cdecl)]
  unsafe internal extern static Int32 cgttrs(Char* trans, Int32* n, Int32* nrhs, FloatComplex* dl, FloatComplex* d, FloatComplex* du, FloatComplex* du2, Int32* ipiv, FloatComplex* b, Int32* ldb, Int32* info);
  #endregion
  #region chbmv_
  /// <summary>
  /// Hermitian band matrix-vector product; only the uplo triangle with its k off-diagonals is
  /// stored, so lda &gt;= k+1.
  /// </summary>
  [DllImport("nmath_native_x86.dll", EntryPoint = "chbmv_", CallingConvention = CallingConvention.Cdecl)]
  unsafe internal extern static Int32 chbmv(Char* uplo, Int32* n, Int32* k, FloatComplex* alpha, FloatComplex* a, Int32* lda, FloatComplex* x, Int32* incx, FloatComplex* beta, FloatComplex* y, Int32* incy);
  #endregion
  #region chpcon_
  /// <summary>
  /// Condition estimate for a packed Hermitian matrix factored by chptrf. Packed storage holds
  /// n(n+1)/2 entries, which is 10 for n = 4.
  /// </summary>
  [DllImport("nmath_native_x86.dll", EntryPoint = "chpcon_", CallingConvention = CallingConvention.Cdecl)]
  unsafe internal extern static Int32 chpcon(Char* uplo, Int32* n, FloatComplex* ap, Int32* ipiv, Single* anorm, Single* rcond, FloatComplex* work, Int32* info);
  #endregion
  #region chpevx_
  /// <summary>
  /// Computes selected eigenvalues and eigenvectors of a packed Hermitian matrix. range 'A' gives
  /// all, 'V' those in the half-open interval (vl, vu], and 'I' the il-th through iu-th, 1-based. m
  /// returns the count, so only the first m entries of w and columns of z are valid; ifail lists
  /// vectors that failed to converge, and ap is destroyed.
  /// </summary>
  [DllImport("nmath_native_x86.dll", EntryPoint = "chpevx_", CallingConvention = CallingConvention.Cdecl)]
  unsafe internal extern static Int32 chpevx(Char* jobz, Char* range, Char* uplo, Int32* n, FloatComplex* ap, Single* vl, Single* vu, Int32* il, Int32* iu, Single* abstol, Int32* m, Single* w, FloatComplex* z, Int32* ldz, FloatComplex* work, Single* rwork, Int32* iwork, Int32* ifail, Int32* info);
  #endregion
  #region chpmv_
  /// <summary>
  /// Packed Hermitian matrix-vector product, y := alpha*A*x + beta*y.
  /// </summary>
  [DllImport("nmath_native_x86.dll", EntryPoint = "chpmv_", CallingConvention = CallingConvention.Cdecl)]
  unsafe internal extern static Int32 chpmv(Char* uplo, Int32* n, FloatComplex* alpha, FloatComplex* ap, FloatComplex* x, Int32* incx, FloatComplex* beta, FloatComplex* y, Int32* incy);
  #endregion
  #region chptrf_
  /// <summary>
  /// Factors a packed Hermitian matrix with symmetric pivoting; negative ipiv entries mark 2 by 2
  /// pivot blocks. chptrs, chpcon and chptri all read ap and ipiv in this form.
  /// </summary>
  [DllImport("nmath_native_x86.dll", EntryPoint = "chptrf_", CallingConvention = CallingConvention.Cdecl)]
  unsafe internal extern static Int32 chptrf(Char* uplo, Int32* n, FloatComplex* ap, Int32* ipiv, Int32* info);
  #endregion
  #region chptri_
  /// <summary>
  /// Overwrites ap with the inverse, working from the chptrf factors and ipiv; work needs n
  /// entries.
  /// </summary>
  [DllImport("nmath_native_x86.dll", EntryPoint = "chptri_", CallingConvention = CallingConvention.Cdecl)]
  unsafe internal extern static Int32 chptri(Char* uplo, Int32* n, FloatComplex* ap, Int32* ipiv, FloatComplex* work, Int32* info);
  #endregion
  #region chptrs_
  /// <summary>
  /// Solves for nrhs columns of b with the chptrf factors.
  /// </summary>
  [DllImport("nmath_native_x86.dll", EntryPoint = "chptrs_", CallingConvention = CallingConvention.Cdecl)]
  unsafe internal extern static Int32 chptrs(Char* uplo, Int32* n, Int32* nrhs, FloatComplex* ap, Int32* ipiv, FloatComplex* b, Int32* ldb, Int32* info);
  #endregion
  #region cpbcon_
  /// <summary>
  /// Condition estimate for a positive definite band matrix after cpbtrf, with anorm taken from the
  /// original matrix.
  /// </summary>
  [DllImport("nmath_native_x86.dll", EntryPoint = "cpbcon_", CallingConvention = CallingConvention.Cdecl)]
  unsafe internal extern static Int32 cpbcon(Char* uplo, Int32* n, Int32* kd, FloatComplex* ab, Int32* ldab, Single* anorm, Single* rcond, FloatComplex* work, Single* rwork, Int32* info);
  #endregion
  #region cpbtrf_
  /// <summary>
  /// Cholesky-factors a positive definite band matrix with ldab &gt;= kd+1; info &gt; 0 gives the
  /// order of the leading minor that is not positive definite.
  /// </summary>
  [DllImport("nmath_native_x86.dll", EntryPoint = "cpbtrf_", CallingConvention = CallingConvention.Cdecl)]
  unsafe internal extern static Int32 cpbtrf(Char* uplo, Int32* n, Int32* kd, FloatComplex* ab, Int32* ldab, Int32* info);
  #endregion
  #region cpbtrs_
  /// <summary>
  /// Solves with the cpbtrf factor; b is overwritten with the solutions.
  /// </summary>
  [DllImport("nmath_native_x86.dll", EntryPoint = "cpbtrs_", CallingConvention = CallingConvention.Cdecl)]
  unsafe internal extern static Int32 cpbtrs(Char* uplo, Int32* n, Int32* kd, Int32* nrhs, FloatComplex* ab, Int32* ldab, FloatComplex* b, Int32* ldb, Int32* info);
  #endregion
  #region cppcon_
  /// <summary>
  /// Condition estimate for a packed positive definite matrix after cpptrf.
  /// </summary>
  [DllImport("nmath_native_x86.dll", EntryPoint = "cppcon_", CallingConvention = CallingConvention.Cdecl)]
  unsafe internal extern static Int32 cppcon(Char* uplo, Int32* n, FloatComplex* ap, Single* anorm, Single* rcond, FloatComplex* work, Single* rwork, Int32* info);
  #endregion
  #region cpptrf_
  /// <summary>
  /// Cholesky-factors a packed positive definite matrix in place.
  /// </summary>
  [DllImport("nmath_native_x86.dll", EntryPoint = "cpptrf_", CallingConvention = CallingConvention.Cdecl)]
  unsafe internal extern static Int32 cpptrf(Char* uplo, Int32* n, FloatComplex* ap, Int32* info);
  #endregion
  #region cpptri_
  /// <summary>
  /// Replaces the cpptrf factor in ap with the inverse of the original matrix.
  /// </summary>
  [DllImport("nmath_native_x86.dll", EntryPoint = "cpptri_", CallingConvention = CallingConvention.Cdecl)]
  unsafe internal extern static Int32 cpptri(Char* uplo, Int32* n, FloatComplex* ap, Int32* info);
  #endregion
  #region cpptrs_
  /// <summary>
  /// Solves with the packed Cholesky factor from cpptrf.
  /// </summary>
  [DllImport("nmath_native_x86.dll", EntryPoint = "cpptrs_", CallingConvention = CallingConvention.Cdecl)]
  unsafe internal extern static Int32 cpptrs(Char* uplo, Int32* n, Int32* nrhs, FloatComplex* ap, FloatComplex* b, Int32* ldb, Int32* info);
  #endregion
  #region cptcon_
  /// <summary>
  /// Condition estimate for a positive definite tridiagonal matrix. d is real even in this complex
  /// form because a Hermitian diagonal is real, and e holds n-1 complex entries.
  /// </summary>
  [DllImport("nmath_native_x86.dll", EntryPoint = "cptcon_", CallingConvention = CallingConvention.Cdecl)]
  unsafe internal extern static Int32 cptcon(Int32* n, Single* d, FloatComplex* e, Single* anorm, Single* rcond, Single* rwork, Int32* info);
  #endregion
  #region cpttrf_
  /// <summary>
  /// Factors a positive definite tridiagonal matrix as L*D*L^H, with d of length n and e of length
  /// n-1; no pivoting, so there is no ipiv.
  /// </summary>
  [DllImport("nmath_native_x86.dll", EntryPoint = "cpttrf_", CallingConvention = CallingConvention.Cdecl)]
  unsafe internal extern static Int32 cpttrf(Int32* n, Single* d, FloatComplex* e, Int32* info);
  #endregion
  #region cpttrs_
  /// <summary>
  /// uplo states whether e holds the superdiagonal or the subdiagonal, which differ by conjugation
  /// in the complex case; the real dpttrs and spttrs take no uplo.
  /// </summary>
  [DllImport("nmath_native_x86.dll", EntryPoint = "cpttrs_", CallingConvention = CallingConvention.Cdecl)]
  unsafe internal extern static Int32 cpttrs(Char* uplo, Int32* n, Int32* nrhs, Single* d, FloatComplex* e, FloatComplex* b, Int32* ldb, Int32* info);
  #endregion
  #region cspmv_
  /// <summary>
  /// Packed complex symmetric product, not Hermitian: A^T = A with no conjugation, so for complex
  /// data the result differs from chpmv.
  /// </summary>
  [DllImport("nmath_native_x86.dll", EntryPoint = "cspmv_", CallingConvention = CallingConvention.Cdecl)]
  unsafe internal extern static Int32 cspmv(Char* uplo, Int32* n, FloatComplex* alpha, FloatComplex* ap, FloatComplex* x, Int32* incx, FloatComplex* beta, FloatComplex* y, Int32* incy);
  #endregion
  #region csptrf_
  /// <summary>
  /// Factors a packed complex symmetric matrix with symmetric pivoting, without conjugation;
  /// negative ipiv entries again mark 2 by 2 blocks.
  /// </summary>
  [DllImport("nmath_native_x86.dll", EntryPoint = "csptrf_", CallingConvention = CallingConvention.Cdecl)]
  unsafe internal extern static Int32 csptrf(Char* uplo, Int32* n, FloatComplex* ap, Int32* ipiv, Int32* info);
  #endregion
  #region csptrs_
  /// <summary>
  /// Solves with the csptrf factors and ipiv.
  /// </summary>
  [DllImport("nmath_native_x86.dll", EntryPoint = "csptrs_", CallingConvention = CallingConvention.Cdecl)]
  unsafe internal extern static Int32 csptrs(Char* uplo, Int32* n, Int32* nrhs, FloatComplex* ap, Int32* ipiv, FloatComplex* b, Int32* ldb, Int32* info);
  #endregion
  #region ctpcon_
  /// <summary>
  /// Condition estimate for a packed triangular matrix, which needs no prior factorization or
  /// anorm. diag 'U' treats the diagonal as all ones and does not read it.
  /// </summary>
  [DllImport("nmath_native_x86.dll", EntryPoint = "ctpcon_", CallingConvention = CallingConvention.Cdecl)]
  unsafe internal extern static Int32 ctpcon(Char* norm, Char* uplo, Char* diag, Int32* n, FloatComplex* ap, Single* rcond, FloatComplex* work, Single* rwork, Int32* info);
  #endregion
  #region ctpmv_
  /// <summary>
  /// Computes x := op(A)*x in place for a packed triangular A, so x loses its input values.
  /// </summary>
  [DllImport("nmath_native_x86.dll", EntryPoint = "ctpmv_", CallingConvention = CallingConvention.Cdecl)]
  unsafe internal extern static Int32 ctpmv(Char* uplo, Char* trans, Char* diag, Int32* n, FloatComplex* ap, FloatComplex* x, Int32* incx);
  #endregion
  #region ctptri_
  /// <summary>
  /// Inverts a packed triangular matrix in place; info &gt; 0 marks a zero diagonal entry.
  /// </summary>
  [DllImport("nmath_native_x86.dll", EntryPoint = "ctptri_", CallingConvention = CallingConvention.Cdecl)]
  unsafe internal extern static Int32 ctptri(Char* uplo, Char* diag, Int32* n, FloatComplex* ap, Int32* info);
  #endregion
  #region ctptrs_
  /// <summary>
  /// Triangular solve in packed storage; a zero diagonal entry makes info positive and no solution
  /// is computed.
  /// </summary>
  [DllImport("nmath_native_x86.dll", EntryPoint = "ctptrs_", CallingConvention = CallingConvention.Cdecl)]
  unsafe internal extern static Int32 ctptrs(Char* uplo, Char* trans, Char* diag, Int32* n, Int32* nrhs, FloatComplex* ap, FloatComplex* b, Int32* ldb, Int32* info);
  #endregion
  #region ctrmv_
  /// <summary>
  /// Full-storage triangular matrix-vector product; only the uplo triangle of a is referenced.
  /// </summary>
  [DllImport("nmath_native_x86.dll", EntryPoint = "ctrmv_", CallingConvention = CallingConvention.Cdecl)]
  unsafe internal extern static Int32 ctrmv(Char* uplo, Char* trans, Char* diag, Int32* n, FloatComplex* a, Int32* lda, FloatComplex* x, Int32* incx);
  #endregion
  #region cungqr_
  /// <summary>
  /// Builds the explicit m by n Q from k reflectors left in a and tau by a QR factorization such as
  /// culaCgeqrf or cgeqp3; the sizes must satisfy m &gt;= n &gt;= k.
  /// </summary>
  [DllImport("nmath_native_x86.dll", EntryPoint = "cungqr_", CallingConvention = CallingConvention.Cdecl)]
  unsafe internal extern static Int32 cungqr(Int32* m, Int32* n, Int32* k, FloatComplex* a, Int32* lda, FloatComplex* tau, FloatComplex* work, Int32* lwork, Int32* info);
  #endregion
  #region cunmqr_
  /// <summary>
  /// Applies Q or Q^H from the reflectors to c without forming Q: side 'L' gives op(Q)*C and 'R'
  /// gives C*op(Q). lwork = -1 queries the workspace size.
  /// </summary>
  [DllImport("nmath_native_x86.dll", EntryPoint = "cunmqr_", CallingConvention = CallingConvention.Cdecl)]
  unsafe internal extern static Int32 cunmqr(Char* side, Char* trans, Int32* m, Int32* n, Int32* k, FloatComplex* a, Int32* lda, FloatComplex* tau, FloatComplex* c, Int32* ldc, FloatComplex* work, Int32* lwork, Int32* info);
  #endregion
  #region daxpy_
  /// <summary>
  /// Real double form of caxpy; alpha is read through a pointer like every other scalar in the
  /// Fortran-style entries.
  /// </summary>
  [DllImport("nmath_native_x86.dll", EntryPoint = "daxpy_", CallingConvention = CallingConvention.Cdecl)]
  unsafe internal extern static Int32 daxpy(Int32* n, Double* alpha, Double* x, Int32* incx, Double* y, Int32* incy);
  #endregion
  #region ddot_
  /// <summary>
  /// Returns the real dot product directly as a Double, unlike the complex dot entries; x = (1, 2,
  /// 3) and y = (4, 5, 6) give 32.
  /// </summary>
  [DllImport("nmath_native_x86.dll", EntryPoint = "ddot_", CallingConvention = CallingConvention.Cdecl)]
  unsafe internal extern static Double ddot(Int32* n, Double* x, Int32* incx, Double* y, Int32* incy);
  #endregion
  #region dgbcon_
  /// <summary>
  /// Real band condition estimate; the real forms take an integer iwork of n entries where the
  /// complex ones take a real rwork, and work needs 3n.
  /// </summary>
  [DllImport("nmath_native_x86.dll", EntryPoint = "dgbcon_", CallingConvention = CallingConvention.Cdecl)]
  unsafe internal extern static Int32 dgbcon(Char* norm, Int32* n, Int32* kl, Int32* ku, Double* ab, Int32* ldab, Int32* ipiv, Double* anorm, Double* rcond, Double* work, Int32* iwork, Int32* info);
  #endregion
  #region dgbmv_
  /// <summary>
  /// Real band matrix-vector product, using the same band storage and lda rule as cgbmv.
  /// </summary>
  [DllImport("nmath_native_x86.dll", EntryPoint = "dgbmv_", CallingConvention = CallingConvention.Cdecl)]
  unsafe internal extern static Int32 dgbmv(Char* trans, Int32* m, Int32* n, Int32* kl, Int32* ku, Double* alpha, Double* a, Int32* lda, Double* x, Int32* incx, Double* beta, Double* y, Int32* incy);
  #endregion
  #region dgbtrf_
  /// <summary>
  /// In the factorization's band layout, A(i, j) lives in row kl+ku+1+i-j (1-based) of column j;
  /// with kl = ku = 1, A(2, 1) lands in row 4, and ldab must be at least 4.
  /// </summary>
  [DllImport("nmath_native_x86.dll", EntryPoint = "dgbtrf_", CallingConvention = CallingConvention.Cdecl)]
  unsafe internal extern static Int32 dgbtrf(Int32* m, Int32* n, Int32* kl, Int32* ku, Double* ab, Int32* ldab, Int32* ipiv, Int32* info);
  #endregion
  #region dgbtrs_
  /// <summary>
  /// Solves using dgbtrf's ab and ipiv unchanged.
  /// </summary>
  [DllImport("nmath_native_x86.dll", EntryPoint = "dgbtrs_", CallingConvention = CallingConvention.Cdecl)]
  unsafe internal extern static Int32 dgbtrs(Char* trans, Int32* n, Int32* kl, Int32* ku, Int32* nrhs, Double* ab, Int32* ldab, Int32* ipiv, Double* b, Int32* ldb, Int32* info);
  #endregion
  #region dgebak_
  /// <summary>
  /// Real back-transformation of eigenvectors after balancing.
  /// </summary>
  [DllImport("nmath_native_x86.dll", EntryPoint = "dgebak_", CallingConvention = CallingConvention.Cdecl)]
  unsafe internal extern static Int32 dgebak(Char* job, Char* side, Int32* n, Int32* ilo, Int32* ihi, Double* scale, Int32* m, Double* v, Int32* ldv, Int32* info);
  #endregion
  #region dgees_
  /// <summary>
  /// Real Schur factorization in which T is quasi-triangular; complex conjugate eigenvalue pairs
  /// occupy consecutive entries of wr and wi, with the positive imaginary part first, and
  /// correspond to 2 by 2 diagonal blocks.
  /// </summary>
  [DllImport("nmath_native_x86.dll", EntryPoint = "dgees_", CallingConvention = CallingConvention.Cdecl)]
  unsafe internal extern static Int32 dgees(Char* jobvs, Char* sort, void* select, Int32* n, Double* a, Int32* lda, Int32* sdim, Double* wr, Double* wi, Double* vs, Int32* ldvs, Double* work, Int32* lwork, Int32* bwork, Int32* info);
  #endregion
  #region dgeevx_
  /// <summary>
  /// For a complex pair at j and j+1, the eigenvector is split over columns j (real part) and j+1
  /// (imaginary part), and the partner eigenvalue's vector is its conjugate.
  /// </summary>
  [DllImport("nmath_native_x86.dll", EntryPoint = "dgeevx_", CallingConvention = CallingConvention.Cdecl)]
  unsafe internal extern static Int32 dgeevx(Char* balanc, Char* jobvl, Char* jobvr, Char* sense, Int32* n, Double* a, Int32* lda, Double* wr, Double* wi, Double* vl, Int32* ldvl, Double* vr, Int32* ldvr, Int32* ilo, Int32* ihi, Double* scale, Double* abnrm, Double* rconde, Double* rcondv, Double* work, Int32* lwork, Int32* iwork, Int32* info);
  #endregion
  #region culaDgeev
  /// <summary>
  /// Uses the same wr/wi split and paired-column vector layout as dgeevx, with sizes and letters
  /// passed by value.
  /// </summary>
  [DllImport("nmath_native_x86.dll", EntryPoint = "culaDgeev", CallingConvention = CallingConvention.Cdecl)]
  unsafe internal extern static Int32 culaDgeev(Char jobvl, Char jobvr, Int32 n, Double* a, Int32 lda, Double* wr, Double* wi, Double* vl, Int32 ldvl, Double* vr, Int32 ldvr);
  #endregion
  #region dgels_
  /// <summary>
  /// Least squares or minimum-norm solve by QR or LQ, assuming full rank. b must have ldb &gt;=
  /// max(m, n) because it holds both the m-row right-hand side and the n-row solution; for m = 5
  /// and n = 3, ldb &gt;= 5 and the solution fills the first 3 rows.
  /// </summary>
  [DllImport("nmath_native_x86.dll", EntryPoint = "dgels_", CallingConvention = CallingConvention.Cdecl)]
  unsafe internal extern static Int32 dgels(Char* trans, Int32* m, Int32* n, Int32* nrhs, Double* a, Int32* lda, Double* b, Int32* ldb, Double* work, Int32* lwork, Int32* info);
  #endregion
  #region dgelsd_
  /// <summary>
  /// Least squares by SVD with divide and conquer. Singular values s(i) &lt;= rcond*s(1) count as
  /// zero and rank reports how many remain; with s = (10, 0.5, 1e-9) and rcond = 1e-6 the cutoff is
  /// 1e-5, giving rank 2. A negative rcond uses machine precision.
  /// </summary>
  [DllImport("nmath_native_x86.dll", EntryPoint = "dgelsd_", CallingConvention = CallingConvention.Cdecl)]
  unsafe internal extern static Int32 dgelsd(Int32* m, Int32* n, Int32* nrhs, Double* a, Int32* lda, Double* b, Int32* ldb, Double* s, Double* rcond, Int32* rank, Double* work, Int32* lwork, Int32* iwork, Int32* info);
  #endregion
  #region dgelss_
  /// <summary>
  /// Least squares by the standard SVD, with the same rcond cutoff and rank output as dgelsd but no
  /// iwork.
  /// </summary>
  [DllImport("nmath_native_x86.dll", EntryPoint = "dgelss_", CallingConvention = CallingConvention.Cdecl)]
  unsafe internal extern static Int32 dgelss(Int32* m, Int32* n, Int32* nrhs, Double* a, Int32* lda, Double* b, Int32* ldb, Double* s, Double* rcond, Int32* rank, Double* work, Int32* lwork, Int32* info);
  #endregion
  #region dgelsx_
  /// <summary>
  /// Least squares by complete orthogonal factorization with jpvt as in geqp3. There is no lwork,
  /// so the caller must size work in advance with no query available.
  /// </summary>
  [DllImport("nmath_native_x86.dll", EntryPoint = "dgelsx_", CallingConvention = CallingConvention.Cdecl)]
  unsafe internal extern static Int32 dgelsx(Int32* m, Int32* n, Int32* nrhs, Double* a, Int32* lda, Double* b, Int32* ldb, Int32* jpvt, Double* rcond, Int32* rank, Double* work, Int32* info);
  #endregion
  #region dgelsy_
  /// <summary>
  /// Same inputs as dgelsx plus lwork, so this one supports the lwork = -1 workspace query.
  /// </summary>
  [DllImport("nmath_native_x86.dll", EntryPoint = "dgelsy_", CallingConvention = CallingConvention.Cdecl)]
  unsafe internal extern static Int32 dgelsy(Int32* m, Int32* n, Int32* nrhs, Double* a, Int32* lda, Double* b, Int32* ldb, Int32* jpvt, Double* rcond, Int32* rank, Double* work, Int32* lwork, Int32* info);
  #endregion
  #region culaDgemm
  /// <summary>
  /// Real double matrix multiply, with alpha and beta passed as Double values.
  /// </summary>
  [DllImport("nmath_native_x86.dll", EntryPoint = "culaDgemm", CallingConvention = CallingConvention.Cdecl)]
  unsafe internal extern static Int32 culaDgemm(Char transa, Char transb, Int32 m, Int32 n, Int32 k, Double alpha, Double* a, Int32 lda, Double* b, Int32 ldb, Double beta, Double* c, Int32 ldc);
  #endregion
  #region culaDgetrs
  /// <summary>
  /// Solves with culaDgetrf's factors and ipiv.
  /// </summary>
  [DllImport("nmath_native_x86.dll", EntryPoint = "culaDgetrs", CallingConvention = CallingConvention.Cdecl)]
  unsafe internal extern static Int32 culaDgetrs(Char trans, Int32 n, Int32 nrhs, Double* a, Int32 lda, Int32* ipiv, Double* b, Int32 ldb);
  #endregion
  #region dgeqp3_
  /// <summary>
  /// Real QR with column pivoting; the real forms need no rwork.
  /// </summary>
  [DllImport("nmath_native_x86.dll", EntryPoint = "dgeqp3_", CallingConvention = CallingConvention.Cdecl)]
  unsafe internal extern static Int32 dgeqp3(Int32* m, Int32* n, Double* a, Int32* lda, Int32* jpvt, Double* tau, Double* work, Int32* lwork, Int32* info);
  #endregion
  #region culaDgeqrf
  /// <summary>
  /// Real double QR without pivoting; tau gets min(m, n) entries.
  /// </summary>
  [DllImport("nmath_native_x86.dll", EntryPoint = "culaDgeqrf", CallingConvention = CallingConvention.Cdecl)]
  unsafe internal extern static Int32 culaDgeqrf(Int32 m, Int32 n, Double* a, Int32 lda, Double* tau);
  #endregion
  #region dgesdd_
  /// <summary>
  /// Real SVD by divide and conquer, with no rwork.
  /// </summary>
  [DllImport("nmath_native_x86.dll", EntryPoint = "dgesdd_", CallingConvention = CallingConvention.Cdecl)]
  unsafe internal extern static Int32 dgesdd(Char* jobz, Int32* m, Int32* n, Double* a, Int32* lda, Double* s, Double* u, Int32* ldu, Double* vt, Int32* ldvt, Double* work, Int32* lwork, Int32* iwork, Int32* info);
  #endregion
  #region culaDgesvd
  /// <summary>
  /// Real SVD, with letters and sizes passed by value.
  /// </summary>
  [DllImport("nmath_native_x86.dll", EntryPoint = "culaDgesvd", CallingConvention = CallingConvention.Cdecl)]
  unsafe internal extern static Int32 culaDgesvd(Char jobu, Char jobvt, Int32 m, Int32 n, Double* a, Int32 lda, Double* s, Double* u, Int32 ldu, Double* vt, Int32 ldvt);
  #endregion
  #region culaDgetrf
  /// <summary>
  /// ipiv is 1-based and applied in order: for a 3 by 3 matrix, ipiv = {3, 3, 3} swaps rows 1 and
  /// 3, then rows 2 and 3, then leaves row 3.
  /// </summary>
  [DllImport("nmath_native_x86.dll", EntryPoint = "culaDgetrf", CallingConvention = CallingConvention.Cdecl)]
  unsafe internal extern static Int32 culaDgetrf(Int32 m, Int32 n, Double* a, Int32 lda, Int32* ipiv);
  #endregion
  #region dgtcon_
  /// <summary>
  /// Real tridiagonal condition estimate; work needs 2n entries and iwork n.
  /// </summary>
  [DllImport("nmath_native_x86.dll", EntryPoint = "dgtcon_", CallingConvention = CallingConvention.Cdecl)]
  unsafe internal extern static Int32 dgtcon(Char* norm, Int32* n, Double* dl, Double* d, Double* du, Double* du2, Int32* ipiv, Double* anorm, Double* rcond, Double* work, Int32* iwork, Int32* info);
  #endregion
  #region dgttrf_
  /// <summary>
  /// Real tridiagonal LU, with the same array lengths as cgttrf.
  /// </summary>
  [DllImport("nmath_native_x86.dll", EntryPoint = "dgttrf_", CallingConvention = CallingConvention.Cdecl)]
  unsafe internal extern static Int32 dgttrf(Int32* n, Double* dl, Double* d, Double* du, Double* du2, Int32* ipiv, Int32* info);
  #endregion
  #region dgttrs_
  /// <summary>
  /// Solves with the dgttrf arrays and ipiv unchanged.
  /// </summary>
  [DllImport("nmath_native_x86.dll", EntryPoint = "dgttrs_", CallingConvention = CallingConvention.Cdecl)]
  unsafe internal extern static Int32 dgttrs(Char* trans, Int32* n, Int32* nrhs, Double* dl, Double* d, Double* du, Double* du2, Int32* ipiv, Double* b, Int32* ldb, Int32* info);
  #endregion
  #region culaDorgqr
  /// <summary>
  /// Forms Q in place from culaDgeqrf output; pass the same a and tau, with k reflectors and n
  /// columns of Q.
  /// </summary>
  [DllImport("nmath_native_x86.dll", EntryPoint = "culaDorgqr", CallingConvention = CallingConvention.Cdecl)]
  unsafe internal extern static Int32 culaDorgqr(Int32 m, Int32 n, Int32 k, Double* a, Int32 lda, Double* tau);
  #endregion
  #region dormqr_
  /// <summary>
  /// Applies the real Q or Q^T to c without forming it.
  /// </summary>
  [DllImport("nmath_native_x86.dll", EntryPoint = "dormqr_", CallingConvention = CallingConvention.Cdecl)]
  unsafe internal extern static Int32 dormqr(Char* side, Char* trans, Int32* m, Int32* n, Int32* k, Double* a, Int32* lda, Double* tau, Double* c, Int32* ldc, Double* work, Int32* lwork, Int32* info);
  #endregion
  #region dpbcon_
  /// <summary>
  /// Condition estimate for a positive definite band matrix after dpbtrf.
  /// </summary>
  [DllImport("nmath_native_x86.dll", EntryPoint = "dpbcon_", CallingConvention = CallingConvention.Cdecl)]
  unsafe internal extern static Int32 dpbcon(Char* uplo, Int32* n, Int32* kd, Double* ab, Int32* ldab, Double* anorm, Double* rcond, Double* work, Int32* iwork, Int32* info);
  #endregion
  #region dpbtrf_
  /// <summary>
  /// With uplo 'U', element A(i, j) of the band Cholesky layout is stored in row kd+1+i-j of ab.
  /// </summary>
  [DllImport("nmath_native_x86.dll", EntryPoint = "dpbtrf_", CallingConvention = CallingConvention.Cdecl)]
  unsafe internal extern static Int32 dpbtrf(Char* uplo, Int32* n, Int32* kd, Double* ab, Int32* ldab, Int32* info);
  #endregion
  #region dpbtrs_
  /// <summary>
  /// Solves with the dpbtrf band factor.
  /// </summary>
  [DllImport("nmath_native_x86.dll", EntryPoint = "dpbtrs_", CallingConvention = CallingConvention.Cdecl)]
  unsafe internal extern static Int32 dpbtrs(Char* uplo, Int32* n, Int32* kd, Int32* nrhs, Double* ab, Int32* ldab, Double* b, Int32* ldb, Int32* info);
  #endregion
  #region dpocon_
  /// <summary>
  /// Reads a Cholesky factor in the uplo triangle of a full matrix, such as the one dposv leaves
  /// behind, plus the original anorm.
  /// </summary>
  [DllImport("nmath_native_x86.dll", EntryPoint = "dpocon_", CallingConvention = CallingConvention.Cdecl)]
  unsafe internal extern static Int32 dpocon(Char* uplo, Int32* n, Double* a, Int32* lda, Double* anorm, Double* rcond, Double* work, Int32* iwork, Int32* info);
  #endregion
  #region dposv_
  /// <summary>
  /// Cholesky-factors and solves in one call: a ends up holding the factor and b the solutions.
  /// info &gt; 0 means A is not positive definite and no solution is computed.
  /// </summary>
  [DllImport("nmath_native_x86.dll", EntryPoint = "dposv_", CallingConvention = CallingConvention.Cdecl)]
  unsafe internal extern static Int32 dposv(Char* uplo, Int32* n, Int32* nrhs, Double* a, Int32* lda, Double* b, Int32* ldb, Int32* info);
  #endregion
  #region dposvx_
  /// <summary>
  /// Expert solve. fact 'F' reuses a factor already in af, 'N' factors a into af, and 'E' also
  /// equilibrates, writing equed and scale factors s. x receives the solution apart from b, and
  /// ferr and berr give per-column error bounds. info = n+1 means rcond is below machine precision
  /// even though x was computed.
  /// </summary>
  [DllImport("nmath_native_x86.dll", EntryPoint = "dposvx_", CallingConvention = CallingConvention.Cdecl)]
  unsafe internal extern static Int32 dposvx(Char* fact, Char* uplo, Int32* n, Int32* nrhs, Double* a, Int32* lda, Double* af, Int32* ldaf, Char* equed, Double* s, Double* b, Int32* ldb, Double* x, Int32* ldx, Double* rcond, Double* ferr, Double* berr, Double* work, Int32* iwork, Int32* info);
  #endregion
  #region dppcon_
  /// <summary>
  /// Condition estimate for a packed positive definite matrix after dpptrf.
  /// </summary>
  [DllImport("nmath_native_x86.dll", EntryPoint = "dppcon_", CallingConvention = CallingConvention.Cdecl)]
  unsafe internal extern static Int32 dppcon(Char* uplo, Int32* n, Double* ap, Double* anorm, Double* rcond, Double* work, Int32* iwork, Int32* info);
  #endregion
  #region dpptrf_
  /// <summary>
  /// In upper packed storage A(i, j) sits at 1-based position i + j(j-1)/2, so for n = 3, A(1, 3)
  /// is at position 4.
  /// </summary>
  [DllImport("nmath_native_x86.dll", EntryPoint = "dpptrf_", CallingConvention = CallingConvention.Cdecl)]
  unsafe internal extern static Int32 dpptrf(Char* uplo, Int32* n, Double* ap, Int32* info);
  #endregion
  #region dpptri_
  /// <summary>
  /// Replaces the packed Cholesky factor with the inverse.
  /// </summary>
  [DllImport("nmath_native_x86.dll", EntryPoint = "dpptri_", CallingConvention = CallingConvention.Cdecl)]
  unsafe internal extern static Int32 dpptri(Char* uplo, Int32* n, Double* ap, Int32* info);
  #endregion
  #region dpptrs_
  /// <summary>
  /// Solves with the dpptrf factor.
  /// </summary>
  [DllImport("nmath_native_x86.dll", EntryPoint = "dpptrs_", CallingConvention = CallingConvention.Cdecl)]
  unsafe internal extern static Int32 dpptrs(Char* uplo, Int32* n, Int32* nrhs, Double* ap, Double* b, Int32* ldb, Int32* info);
  #endregion
  #region dptcon_
  /// <summary>
  /// Condition estimate for a positive definite tridiagonal matrix from dpttrf's d and e; there is
  /// no ipiv because no pivoting occurs.
  /// </summary>
  [DllImport("nmath_native_x86.dll", EntryPoint = "dptcon_", CallingConvention = CallingConvention.Cdecl)]
  unsafe internal extern static Int32 dptcon(Int32* n, Double* d, Double* e, Double* anorm, Double* rcond, Double* work, Int32* info);
  #endregion
  #region dpttrf_
  /// <summary>
  /// Factors as L*D*L^T; info = k &gt; 0 means the leading minor of order k is not positive
  /// definite and the factorization stopped early.
  /// </summary>
  [DllImport("nmath_native_x86.dll", EntryPoint = "dpttrf_", CallingConvention = CallingConvention.Cdecl)]
  unsafe internal extern static Int32 dpttrf(Int32* n, Double* d, Double* e, Int32* info);
  #endregion
  #region dpttrs_
  /// <summary>
  /// Real tridiagonal solve, which needs no uplo because the sub- and superdiagonals are equal.
  /// </summary>
  [DllImport("nmath_native_x86.dll", EntryPoint = "dpttrs_", CallingConvention = CallingConvention.Cdecl)]
  unsafe internal extern static Int32 dpttrs(Int32* n, Int32* nrhs, Double* d, Double* e, Double* b, Int32* ldb, Int32* info);
  #endregion
  #region dsbmv_
  /// <summary>
  /// Real symmetric band matrix-vector product with lda &gt;= k+1.
  /// </summary>
  [DllImport("nmath_native_x86.dll", EntryPoint = "dsbmv_", CallingConvention = CallingConvention.Cdecl)]
  unsafe internal extern static Int32 dsbmv(Char* uplo, Int32* n, Int32* k, Double* alpha, Double* a, Int32* lda, Double* x, Int32* incx, Double* beta, Double* y, Int32* incy);
  #endregion
  #region dspcon_
  /// <summary>
  /// Condition estimate for a packed symmetric indefinite matrix after dsptrf.
  /// </summary>
  [DllImport("nmath_native_x86.dll", EntryPoint = "dspcon_", CallingConvention = CallingConvention.Cdecl)]
  unsafe internal extern static Int32 dspcon(Char* uplo, Int32* n, Double* ap, Int32* ipiv, Double* anorm, Double* rcond, Double* work, Int32* iwork, Int32* info);
  #endregion
  #region dspevx_
  /// <summary>
  /// Real packed symmetric eigen solver: work needs 8n, iwork 5n and ifail n entries. It follows
  /// the same range rules and valid-first-m output as chpevx.
  /// </summary>
  [DllImport("nmath_native_x86.dll", EntryPoint = "dspevx_", CallingConvention = CallingConvention.Cdecl)]
  unsafe internal extern static Int32 dspevx(Char* jobz, Char* range, Char* uplo, Int32* n, Double* ap, Double* vl, Double* vu, Int32* il, Int32* iu, Double* abstol, Int32* m, Double* w, Double* z, Int32* ldz, Double* work, Int32* iwork, Int32* ifail, Int32* info);
  #endregion
  #region dspmv_
  /// <summary>
  /// Real packed symmetric matrix-vector product.
  /// </summary>
  [DllImport("nmath_native_x86.dll", EntryPoint = "dspmv_", CallingConvention = CallingConvention.Cdecl)]
  unsafe internal extern static Int32 dspmv(Char* uplo, Int32* n, Double* alpha, Double* ap, Double* x, Int32* incx, Double* beta, Double* y, Int32* incy);
  #endregion
  #region dsptrf_
  /// <summary>
  /// Real packed symmetric factorization with 1 by 1 and 2 by 2 pivots.
  /// </summary>
  [DllImport("nmath_native_x86.dll", EntryPoint = "dsptrf_", CallingConvention = CallingConvention.Cdecl)]
  unsafe internal extern static Int32 dsptrf(Char* uplo, Int32* n, Double* ap, Int32* ipiv, Int32* info);
  #endregion
  #region dsptri_
  /// <summary>
  /// Inverts from the dsptrf factors; work needs n entries.
  /// </summary>
  [DllImport("nmath_native_x86.dll", EntryPoint = "dsptri_", CallingConvention = CallingConvention.Cdecl)]
  unsafe internal extern static Int32 dsptri(Char* uplo, Int32* n, Double* ap, Int32* ipiv, Double* work, Int32* info);
  #endregion
  #region dsptrs_
  /// <summary>
  /// Solves with the dsptrf factors and ipiv.
  /// </summary>
  [DllImport("nmath_native_x86.dll", EntryPoint = "dsptrs_", CallingConvention = CallingConvention.Cdecl)]
  unsafe internal extern static Int32 dsptrs(Char* uplo, Int32* n, Int32* nrhs, Double* ap, Int32* ipiv, Double* b, Int32* ldb, Int32* info);
  #endregion
  #region dtpcon_
  /// <summary>
  /// Real packed triangular condition estimate.
  /// </summary>
  [DllImport("nmath_native_x86.dll", EntryPoint = "dtpcon_", CallingConvention = CallingConvention.Cdecl)]
  unsafe internal extern static Int32 dtpcon(Char* norm, Char* uplo, Char* diag, Int32* n, Double* ap, Double* rcond, Double* work, Int32* iwork, Int32* info);
  #endregion
  #region dtpmv_
  /// <summary>
  /// Real packed triangular product, in place on x.
  /// </summary>
  [DllImport("nmath_native_x86.dll", EntryPoint = "dtpmv_", CallingConvention = CallingConvention.Cdecl)]
  unsafe internal extern static Int32 dtpmv(Char* uplo, Char* trans, Char* diag, Int32* n, Double* ap, Double* x, Int32* incx);
  #endregion
  #region dtptri_
  /// <summary>
  /// Real packed triangular inverse, in place.
  /// </summary>
  [DllImport("nmath_native_x86.dll", EntryPoint = "dtptri_", CallingConvention = CallingConvention.Cdecl)]
  unsafe internal extern static Int32 dtptri(Char* uplo, Char* diag, Int32* n, Double* ap, Int32* info);
  #endregion
  #region dtptrs_
  /// <summary>
  /// Real packed triangular solve.
  /// </summary>
  [DllImport("nmath_native_x86.dll", EntryPoint = "dtptrs_", CallingConvention = CallingConvention.Cdecl)]
  unsafe internal extern static Int32 dtptrs(Char* uplo, Char* trans, Char* diag, Int32* n, Int32* nrhs, Double* ap, Double* b, Int32* ldb, Int32* info);
  #endregion
  #region dtrcon_
  /// <summary>
  /// Full-storage triangular condition estimate with leading dimension lda.
  /// </summary>
  [DllImport("nmath_native_x86.dll", EntryPoint = "dtrcon_", CallingConvention = CallingConvention.Cdecl)]
  unsafe internal extern static Int32 dtrcon(Char* norm, Char* uplo, Char* diag, Int32* n, Double* a, Int32* lda, Double* rcond, Double* work, Int32* iwork, Int32* info);
  #endregion
  #region dtrmv_
  /// <summary>
  /// Full-storage real triangular product, in place on x.
  /// </summary>
  [DllImport("nmath_native_x86.dll", EntryPoint = "dtrmv_", CallingConvention = CallingConvention.Cdecl)]
  unsafe internal extern static Int32 dtrmv(Char* uplo, Char* trans, Char* diag, Int32* n, Double* a, Int32* lda, Double* x, Int32* incx);
  #endregion
  #region saxpy_
  /// <summary>
  /// Single-precision form of daxpy.
  /// </summary>
  [DllImport("nmath_native_x86.dll", EntryPoint = "saxpy_", CallingConvention = CallingConvention.Cdecl)]
  unsafe internal extern static Int32 saxpy(Int32* n, Single* alpha, Single* x, Int32* incx, Single* y, Int32* incy);
  #endregion
  #region sdot_
  /// <summary>
  /// Returns the single-precision dot product directly as a Single.
  /// </summary>
  [DllImport("nmath_native_x86.dll", EntryPoint = "sdot_", CallingConvention = CallingConvention.Cdecl)]
  unsafe internal extern static Single sdot(Int32* n, Single* x, Int32* incx, Single* y, Int32* incy);
  #endregion
  #region sgbcon_
  /// <summary>
  /// Single-precision band condition estimate with an integer iwork.
  /// </summary>
  [DllImport("nmath_native_x86.dll", EntryPoint = "sgbcon_", CallingConvention = CallingConvention.Cdecl)]
  unsafe internal extern static Int32 sgbcon(Char* norm, Int32* n, Int32* kl, Int32* ku, Single* ab, Int32* ldab, Int32* ipiv, Single* anorm, Single* rcond, Single* work, Int32* iwork, Int32* info);
  #endregion
  #region sgbmv_
  /// <summary>
  /// Single-precision band matrix-vector product.
  /// </summary>
  [DllImport("nmath_native_x86.dll", EntryPoint = "sgbmv_", CallingConvention = CallingConvention.Cdecl)]
  unsafe internal extern static Int32 sgbmv(Char* trans, Int32* m, Int32* n, Int32* kl, Int32* ku, Single* alpha, Single* a, Int32* lda, Single* x, Int32* incx, Single* beta, Single* y, Int32* incy);
  #endregion
  #region sgbtrf_
  /// <summary>
  /// Single-precision band LU, with the same 2*kl+ku+1 ldab rule.
  /// </summary>
  [DllImport("nmath_native_x86.dll", EntryPoint = "sgbtrf_", CallingConvention = CallingConvention.Cdecl)]
  unsafe internal extern static Int32 sgbtrf(Int32* m, Int32* n, Int32* kl, Int32* ku, Single* ab, Int32* ldab, Int32* ipiv, Int32* info);
  #endregion
  #region sgbtrs_
  /// <summary>
  /// Single-precision band solve using sgbtrf's output.
  /// </summary>
  [DllImport("nmath_native_x86.dll", EntryPoint = "sgbtrs_", CallingConvention = CallingConvention.Cdecl)]
  unsafe internal extern static Int32 sgbtrs(Char* trans, Int32* n, Int32* kl, Int32* ku, Int32* nrhs, Single* ab, Int32* ldab, Int32* ipiv, Single* b, Int32* ldb, Int32* info);
  #endregion
  #region sgebak_
  /// <summary>
  /// Single-precision eigenvector back-transformation.
  /// </summary>
  [DllImport("nmath_native_x86.dll", EntryPoint = "sgebak_", CallingConvention = CallingConvention.Cdecl)]
  unsafe internal extern static Int32 sgebak(Char* job, Char* side, Int32* n, Int32* ilo, Int32* ihi, Single* scale, Int32* m, Single* v, Int32* ldv, Int32* info);
  #endregion
  #region sgees_
  /// <summary>
  /// Single-precision real Schur form with the wr/wi pair layout.
  /// </summary>
  [DllImport("nmath_native_x86.dll", EntryPoint = "sgees_", CallingConvention = CallingConvention.Cdecl)]
  unsafe internal extern static Int32 sgees(Char* jobvs, Char* sort, void* select, Int32* n, Single* a, Int32* lda, Int32* sdim, Single* wr, Single* wi, Single* vs, Int32* ldvs, Single* work, Int32* lwork, Int32* bwork, Int32* info);
  #endregion
  #region sgeevx_
  /// <summary>
  /// Single-precision expert eigen solver; lwork = -1 queries the workspace size.
  /// </summary>
  [DllImport("nmath_native_x86.dll", EntryPoint = "sgeevx_", CallingConvention = CallingConvention.Cdecl)]
  unsafe internal extern static Int32 sgeevx(Char* balanc, Char* jobvl, Char* jobvr, Char* sense, Int32* n, Single* a, Int32* lda, Single* wr, Single* wi, Single* vl, Int32* ldvl, Single* vr, Int32* ldvr, Int32* ilo, Int32* ihi, Single* scale, Single* abnrm, Single* rconde, Single* rcondv, Single* work, Int32* lwork, Int32* iwork, Int32* info);
  #endregion
  #region culaSgeev
  /// <summary>
  /// Single-precision eigen solver with letters passed by value.
  /// </summary>
  [DllImport("nmath_native_x86.dll", EntryPoint = "culaSgeev", CallingConvention = CallingConvention.Cdecl)]
  unsafe internal extern static Int32 culaSgeev(Char jobvl, Char jobvr, Int32 n, Single* a, Int32 lda, Single* wr, Single* wi, Single* vl, Int32 ldvl, Single* vr, Int32 ldvr);
  #endregion
  #region sgeqp3_
  /// <summary>
  /// Single-precision pivoted QR.
  /// </summary>
  [DllImport("nmath_native_x86.dll", EntryPoint = "sgeqp3_", CallingConvention = CallingConvention.Cdecl)]
  unsafe internal extern static Int32 sgeqp3(Int32* m, Int32* n, Single* a, Int32* lda, Int32* jpvt, Single* tau, Single* work, Int32* lwork, Int32* info);
  #endregion
  #region culaSgeqrf
  /// <summary>
  /// Single-precision unpivoted QR.
  /// </summary>
  [DllImport("nmath_native_x86.dll", EntryPoint = "culaSgeqrf", CallingConvention = CallingConvention.Cdecl)]
  unsafe internal extern static Int32 culaSgeqrf(Int32 m, Int32 n, Single* a, Int32 lda, Single* tau);
  #endregion
  #region sgesdd_
  /// <summary>
  /// Single-precision divide-and-conquer SVD; iwork needs 8*min(m, n).
  /// </summary>
  [DllImport("nmath_native_x86.dll", EntryPoint = "sgesdd_", CallingConvention = CallingConvention.Cdecl)]
  unsafe internal extern static Int32 sgesdd(Char* jobz, Int32* m, Int32* n, Single* a, Int32* lda, Single* s, Single* u, Int32* ldu, Single* vt, Int32* ldvt, Single* work, Int32* lwork, Int32* iwork, Int32* info);
  #endregion
  #region culaSgemm
  /// <summary>
  /// Single-precision matrix multiply with alpha and beta passed by value.
  /// </summary>
  [DllImport("nmath_native_x86.dll", EntryPoint = "culaSgemm", CallingConvention = CallingConvention.Cdecl)]
  unsafe internal extern static Int32 culaSgemm(Char transa, Char transb, Int32 m, Int32 n, Int32 k, Single alpha, Single* a, Int32 lda, Single* b, Int32 ldb, Single beta, Single* c, Int32 ldc);
  #endregion
  #region culaSgetrf
  /// <summary>
  /// Single-precision LU with 1-based ipiv.
  /// </summary>
  [DllImport("nmath_native_x86.dll", EntryPoint = "culaSgetrf", CallingConvention = CallingConvention.Cdecl)]
  unsafe internal extern static Int32 culaSgetrf(Int32 m, Int32 n, Single* a, Int32 lda, Int32* ipiv);
  #endregion
  #region culaSgetrs
  /// <summary>
  /// Single-precision solve with culaSgetrf's output.
  /// </summary>
  [DllImport("nmath_native_x86.dll", EntryPoint = "culaSgetrs", CallingConvention = CallingConvention.Cdecl)]
  unsafe internal extern static Int32 culaSgetrs(Char trans, Int32 n, Int32 nrhs, Single* a, Int32 lda, Int32* ipiv, Single* b, Int32 ldb);
  #endregion
  #region culaSgesvd
  /// <summary>
  /// Single-precision SVD with letters passed by value.
  /// </summary>
  [DllImport("nmath_native_x86.dll", EntryPoint = "culaSgesvd", CallingConvention = CallingConvention.Cdecl)]
  unsafe internal extern static Int32 culaSgesvd(Char jobu, Char jobvt, Int32 m, Int32 n, Single* a, Int32 lda, Single* s, Single* u, Int32 ldu, Single* vt, Int32 ldvt);
  #endregion
  #region sgtcon_
  /// <summary>
  /// Single-precision tridiagonal condition estimate.
  /// </summary>
  [DllImport("nmath_native_x86.dll", EntryPoint = "sgtcon_", CallingConvention = CallingConvention.Cdecl)]
  unsafe internal extern static Int32 sgtcon(Char* norm, Int32* n, Single* dl, Single* d, Single* du, Single* du2, Int32* ipiv, Single* anorm, Single* rcond, Single* work, Int32* iwork, Int32* info);
  #endregion
  #region sgttrf_
  /// <summary>
  /// Single-precision tridiagonal LU, producing du2 with n-2 entries.
  /// </summary>
  [DllImport("nmath_native_x86.dll", EntryPoint = "sgttrf_", CallingConvention = CallingConvention.Cdecl)]
  unsafe internal extern static Int32 sgttrf(Int32* n, Single* dl, Single* d, Single* du, Single* du2, Int32* ipiv, Int32* info);
  #endregion
  #region sgttrs_
  /// <summary>
  /// Single-precision tridiagonal solve.
  /// </summary>
  [DllImport("nmath_native_x86.dll", EntryPoint = "sgttrs_", CallingConvention = CallingConvention.Cdecl)]
  unsafe internal extern static Int32 sgttrs(Char* trans, Int32* n, Int32* nrhs, Single* dl, Single* d, Single* du, Single* du2, Int32* ipiv, Single* b, Int32* ldb, Int32* info);
  #endregion
  #region culaSorgqr
  /// <summary>
  /// Forms Q in place from culaSgeqrf's a and tau.
  /// </summary>
  [DllImport("nmath_native_x86.dll", EntryPoint = "culaSorgqr", CallingConvention = CallingConvention.Cdecl)]
  unsafe internal extern static Int32 culaSorgqr(Int32 m, Int32 n, Int32 k, Single* a, Int32 lda, Single* tau);
  #endregion
  #region sormqr_
  /// <summary>
  /// Applies the single-precision Q or Q^T without forming it.
  /// </summary>
  [DllImport("nmath_native_x86.dll", EntryPoint = "sormqr_", CallingConvention = CallingConvention.Cdecl)]
  unsafe internal extern static Int32 sormqr(Char* side, Char* trans, Int32* m, Int32* n, Int32* k, Single* a, Int32* lda, Single* tau, Single* c, Int32* ldc, Single* work, Int32* lwork, Int32* info);
  #endregion
  #region spbcon_
  /// <summary>
  /// Single-precision band positive definite condition estimate.
  /// </summary>
  [DllImport("nmath_native_x86.dll", EntryPoint = "spbcon_", CallingConvention = CallingConvention.Cdecl)]
  unsafe internal extern static Int32 spbcon(Char* uplo, Int32* n, Int32* kd, Single* ab, Int32* ldab, Single* anorm, Single* rcond, Single* work, Int32* iwork, Int32* info);
  #endregion
  #region spbtrf_
  /// <summary>
  /// Single-precision band Cholesky.
  /// </summary>
  [DllImport("nmath_native_x86.dll", EntryPoint = "spbtrf_", CallingConvention = CallingConvention.Cdecl)]
  unsafe internal extern static Int32 spbtrf(Char* uplo, Int32* n, Int32* kd, Single* ab, Int32* ldab, Int32* info);
  #endregion
  #region spbtrs_
  /// <summary>
  /// Single-precision band Cholesky solve.
  /// </summary>
  [DllImport("nmath_native_x86.dll", EntryPoint = "spbtrs_", CallingConvention = CallingConvention.Cdecl)]
  unsafe internal extern static Int32 spbtrs(Char* uplo, Int32* n, Int32* kd, Int32* nrhs, Single* ab, Int32* ldab, Single* b, Int32* ldb, Int32* info);
  #endregion
  #region spocon_
  /// <summary>
  /// Condition estimate from a full-storage Cholesky factor.
  /// </summary>
  [DllImport("nmath_native_x86.dll", EntryPoint = "spocon_", CallingConvention = CallingConvention.Cdecl)]
  unsafe internal extern static Int32 spocon(Char* uplo, Int32* n, Single* a, Int32* lda, Single* anorm, Single* rcond, Single* work, Int32* iwork, Int32* info);
  #endregion
  #region sppcon_
  /// <summary>
  /// Packed positive definite condition estimate.
  /// </summary>
  [DllImport("nmath_native_x86.dll", EntryPoint = "sppcon_", CallingConvention = CallingConvention.Cdecl)]
  unsafe internal extern static Int32 sppcon(Char* uplo, Int32* n, Single* ap, Single* anorm, Single* rcond, Single* work, Int32* iwork, Int32* info);
  #endregion
  #region spptrf_
  /// <summary>
  /// Packed Cholesky factorization.
  /// </summary>
  [DllImport("nmath_native_x86.dll", EntryPoint = "spptrf_", CallingConvention = CallingConvention.Cdecl)]
  unsafe internal extern static Int32 spptrf(Char* uplo, Int32* n, Single* ap, Int32* info);
  #endregion
  #region spptri_
  /// <summary>
  /// Packed inverse from the spptrf factor.
  /// </summary>
  [DllImport("nmath_native_x86.dll", EntryPoint = "spptri_", CallingConvention = CallingConvention.Cdecl)]
  unsafe internal extern static Int32 spptri(Char* uplo, Int32* n, Single* ap, Int32* info);
  #endregion
  #region spptrs_
  /// <summary>
  /// Packed Cholesky solve.
  /// </summary>
  [DllImport("nmath_native_x86.dll", EntryPoint = "spptrs_", CallingConvention = CallingConvention.Cdecl)]
  unsafe internal extern static Int32 spptrs(Char* uplo, Int32* n, Int32* nrhs, Single* ap, Single* b, Int32* ldb, Int32* info);
  #endregion
  #region sptcon_
  /// <summary>
  /// Tridiagonal positive definite condition estimate from spttrf's output.
  /// </summary>
  [DllImport("nmath_native_x86.dll", EntryPoint = "sptcon_", CallingConvention = CallingConvention.Cdecl)]
  unsafe internal extern static Int32 sptcon(Int32* n, Single* d, Single* e, Single* anorm, Single* rcond, Single* work, Int32* info);
  #endregion
  #region spttrf_
  /// <summary>
  /// Tridiagonal L*D*L^T factorization.
  /// </summary>
  [DllImport("nmath_native_x86.dll", EntryPoint = "spttrf_", CallingConvention = CallingConvention.Cdecl)]
  unsafe internal extern static Int32 spttrf(Int32* n, Single* d, Single* e, Int32* info);
  #endregion
  #region spttrs_
  /// <summary>
  /// Tridiagonal solve with no uplo, as in dpttrs.
  /// </summary>
  [DllImport("nmath_native_x86.dll", EntryPoint = "spttrs_", CallingConvention = CallingConvention.Cdecl)]
  unsafe internal extern static Int32 spttrs(Int32* n, Int32* nrhs, Single* d, Single* e, Single* b, Int32* ldb, Int32* info);
  #endregion
  #region ssbmv_
  /// <summary>
  /// Single-precision symmetric band product.
  /// </summary>
  [DllImport("nmath_native_x86.dll", EntryPoint = "ssbmv_", CallingConvention = CallingConvention.Cdecl)]
  unsafe internal extern static Int32 ssbmv(Char* uplo, Int32* n, Int32* k, Single* alpha, Single* a, Int32* lda, Single* x, Int32* incx, Single* beta, Single* y, Int32* incy);
  #endregion
  #region sspcon_
  /// <summary>
  /// Packed symmetric indefinite condition estimate.
  /// </summary>
  [DllImport("nmath_native_x86.dll", EntryPoint = "sspcon_", CallingConvention = CallingConvention.Cdecl)]
  unsafe internal extern static Int32 sspcon(Char* uplo, Int32* n, Single* ap, Int32* ipiv, Single* anorm, Single* rcond, Single* work, Int32* iwork, Int32* info);
  #endregion
  #region sspevx_
  /// <summary>
  /// Selected eigenpairs of a packed symmetric matrix; only the first m results are valid.
  /// </summary>
  [DllImport("nmath_native_x86.dll", EntryPoint = "sspevx_", CallingConvention = CallingConvention.Cdecl)]
  unsafe internal extern static Int32 sspevx(Char* jobz, Char* range, Char* uplo, Int32* n, Single* ap, Single* vl, Single* vu, Int32* il, Int32* iu, Single* abstol, Int32* m, Single* w, Single* z, Int32* ldz, Single* work, Int32* iwork, Int32* ifail, Int32* info);
  #endregion
  #region sspmv_
  /// <summary>
  /// Packed symmetric product.
  /// </summary>
  [DllImport("nmath_native_x86.dll", EntryPoint = "sspmv_", CallingConvention = CallingConvention.Cdecl)]
  unsafe internal extern static Int32 sspmv(Char* uplo, Int32* n, Single* alpha, Single* ap, Single* x, Int32* incx, Single* beta, Single* y, Int32* incy);
  #endregion
  #region ssptrf_
  /// <summary>
  /// Packed symmetric indefinite factorization.
  /// </summary>
  [DllImport("nmath_native_x86.dll", EntryPoint = "ssptrf_", CallingConvention = CallingConvention.Cdecl)]
  unsafe internal extern static Int32 ssptrf(Char* uplo, Int32* n, Single* ap, Int32* ipiv, Int32* info);
  #endregion
  #region ssptri_
  /// <summary>
  /// Packed symmetric inverse from ssptrf's output.
  /// </summary>
  [DllImport("nmath_native_x86.dll", EntryPoint = "ssptri_", CallingConvention = CallingConvention.Cdecl)]
  unsafe internal extern static Int32 ssptri(Char* uplo, Int32* n, Single* ap, Int32* ipiv, Single* work, Int32* info);
  #endregion
  #region ssptrs_
  /// <summary>
  /// Packed symmetric solve.
  /// </summary>
  [DllImport("nmath_native_x86.dll", EntryPoint = "ssptrs_", CallingConvention = CallingConvention.Cdecl)]
  unsafe internal extern static Int32 ssptrs(Char* uplo, Int32* n, Int32* nrhs, Single* ap, Int32* ipiv, Single* b, Int32* ldb, Int32* info);
  #endregion
  #region stpcon_
  /// <summary>
  /// Packed triangular condition estimate.
  /// </summary>
  [DllImport("nmath_native_x86.dll", EntryPoint = "stpcon_", CallingConvention = CallingConvention.Cdecl)]
  unsafe internal extern static Int32 stpcon(Char* norm, Char* uplo, Char* diag, Int32* n, Single* ap, Single* rcond, Single* work, Int32* iwork, Int32* info);
  #endregion
  #region stpmv_
  /// <summary>
  /// Packed triangular product, in place.
  /// </summary>
  [DllImport("nmath_native_x86.dll", EntryPoint = "stpmv_", CallingConvention = CallingConvention.Cdecl)]
  unsafe internal extern static Int32 stpmv(Char* uplo, Char* trans, Char* diag, Int32* n, Single* ap, Single* x, Int32* incx);
  #endregion
  #region stptri_
  /// <summary>
  /// Packed triangular inverse.
  /// </summary>
  [DllImport("nmath_native_x86.dll", EntryPoint = "stptri_", CallingConvention = CallingConvention.Cdecl)]
  unsafe internal extern static Int32 stptri(Char* uplo, Char* diag, Int32* n, Single* ap, Int32* info);
  #endregion
  #region stptrs_
  /// <summary>
  /// Packed triangular solve.
  /// </summary>
  [DllImport("nmath_native_x86.dll", EntryPoint = "stptrs_", CallingConvention = CallingConvention.Cdecl)]
  unsafe internal extern static Int32 stptrs(Char* uplo, Char* trans, Char* diag, Int32* n, Int32* nrhs, Single* ap, Single* b, Int32* ldb, Int32* info);
  #endregion
  #region strcon_
  /// <summary>
  /// Full-storage triangular condition estimate.
  /// </summary>
  [DllImport("nmath_native_x86.dll", EntryPoint = "strcon_", CallingConvention = CallingConvention.Cdecl)]
  unsafe internal extern static Int32 strcon(Char* norm, Char* uplo, Char* diag, Int32* n, Single* a, Int32* lda, Single* rcond, Single* work, Int32* iwork, Int32* info);
  #endregion
  #region strmv_
  /// <summary>
  /// Full-storage triangular product.
  /// </summary>
  [DllImport("nmath_native_x86.dll", EntryPoint = "strmv_", CallingConvention = CallingConvention.Cdecl)]
  unsafe internal extern static Int32 strmv(Char* uplo, Char* trans, Char* diag, Int32* n, Single* a, Int32* lda, Single* x, Int32* incx);
  #endregion
  #region zaxpy_
  /// <summary>
  /// Double-complex axpy, where alpha points at a DoubleComplex.
  /// </summary>
  [DllImport("nmath_native_x86.dll", EntryPoint = "zaxpy_", CallingConvention = CallingConvention.Cdecl)]
  unsafe internal extern static Int32 zaxpy(Int32* n, DoubleComplex* alpha, DoubleComplex* x, Int32* incx, DoubleComplex* y, Int32* incy);
  #endregion
  #region zdotu_
  /// <summary>
  /// Unconjugated double-complex dot product delivered through *result, as in cdotu.
  /// </summary>
  [DllImport("nmath_native_x86.dll", EntryPoint = "zdotu_", CallingConvention = CallingConvention.Cdecl)]
  unsafe internal extern static void zdotu(DoubleComplex* result, Int32* n, DoubleComplex* x, Int32* incx, DoubleComplex* y, Int32* incy);
  #endregion
  #region zgbcon_
  /// <summary>
  /// Double-complex band condition estimate; rwork is real Double.
  /// </summary>
  [DllImport("nmath_native_x86.dll", EntryPoint = "zgbcon_", CallingConvention = CallingConvention.Cdecl)]
  unsafe internal extern static Int32 zgbcon(Char* norm, Int32* n, Int32* kl, Int32* ku, DoubleComplex* ab, Int32* ldab, Int32* ipiv, Double* anorm, Double* rcond, DoubleComplex* work, Double* rwork, Int32* info);
  #endregion
  #region zgbmv_
  /// <summary>
  /// Double-complex band matrix-vector product.
  /// </summary>
  [DllImport("nmath_native_x86.dll", EntryPoint = "zgbmv_", CallingConvention = CallingConvention.Cdecl)]
  unsafe internal extern static Int32 zgbmv(Char* trans, Int32* m, Int32* n, Int32* kl, Int32* ku, DoubleComplex* alpha, DoubleComplex* a, Int32* lda, DoubleComplex* x, Int32* incx, DoubleComplex* beta, DoubleComplex* y, Int32* incy);
  #endregion
  #region zgbtrf_
  /// <summary>
  /// Double-complex band LU, with ldab &gt;= 2*kl+ku+1.
  /// </summary>
  [DllImport("nmath_native_x86.dll", EntryPoint = "zgbtrf_", CallingConvention = CallingConvention.Cdecl)]
  unsafe internal extern static Int32 zgbtrf(Int32* m, Int32* n, Int32* kl, Int32* ku, DoubleComplex* ab, Int32* ldab, Int32* ipiv, Int32* info);
  #endregion
  #region zgbtrs_
  /// <summary>
  /// Double-complex band solve.
  /// </summary>
  [DllImport("nmath_native_x86.dll", EntryPoint = "zgbtrs_", CallingConvention = CallingConvention.Cdecl)]
  unsafe internal extern static Int32 zgbtrs(Char* trans, Int32* n, Int32* kl, Int32* ku, Int32* nrhs, DoubleComplex* ab, Int32* ldab, Int32* ipiv, DoubleComplex* b, Int32* ldb, Int32* info);
  #endregion
  #region zgebak_
  /// <summary>
  /// Last step of the eigenvector chain: given the ilo, ihi and scale that zgebal returned, it maps
  /// the ztrevc vectors back to the unbalanced matrix.
  /// </summary>
  [DllImport("nmath_native_x86.dll", EntryPoint = "zgebak_", CallingConvention = CallingConvention.Cdecl)]
  unsafe internal extern static Int32 zgebak(Char* job, Char* side, Int32* n, Int32* ilo, Int32* ihi, Double* scale, Int32* m, DoubleComplex* v, Int32* ldv, Int32* info);
  #endregion
  #region zgebal_
  /// <summary>
  /// Balances by permuting and, depending on job, scaling rows and columns. ilo and ihi bound the
  /// part not already isolated, and scale records the permutations and factors; the same ilo, ihi
  /// and scale must then go to zgehrd, zunghr, zhseqr and zgebak.
  /// </summary>
  [DllImport("nmath_native_x86.dll", EntryPoint = "zgebal_", CallingConvention = CallingConvention.Cdecl)]
  unsafe internal extern static Int32 zgebal(Char* job, Int32* n, DoubleComplex* a, Int32* lda, Int32* ilo, Int32* ihi, Double* scale, Int32* info);
  #endregion
  #region zgees_
  /// <summary>
  /// Complex Schur factorization; select is read only when sort asks for ordering.
  /// </summary>
  [DllImport("nmath_native_x86.dll", EntryPoint = "zgees_", CallingConvention = CallingConvention.Cdecl)]
  unsafe internal extern static Int32 zgees(Char* jobvs, Char* sort, void* select, Int32* n, DoubleComplex* a, Int32* lda, Int32* sdim, DoubleComplex* w, DoubleComplex* vs, Int32* ldvs, DoubleComplex* work, Int32* lwork, Double* rwork, Int32* bwork, Int32* info);
  #endregion
  #region zgeevx_
  /// <summary>
  /// Double-complex expert eigen solver with balancing and condition estimates.
  /// </summary>
  [DllImport("nmath_native_x86.dll", EntryPoint = "zgeevx_", CallingConvention = CallingConvention.Cdecl)]
  unsafe internal extern static Int32 zgeevx(Char* balanc, Char* jobvl, Char* jobvr, Char* sense, Int32* n, DoubleComplex* a, Int32* lda, DoubleComplex* w, DoubleComplex* vl, Int32* ldvl, DoubleComplex* vr, Int32* ldvr, Int32* ilo, Int32* ihi, Double* scale, Double* abnrm, Double* rconde, Double* rcondv, DoubleComplex* work, Int32* lwork, Double* rwork, Int32* info);
  #endregion
  #region culaZgeev
  /// <summary>
  /// Double-complex eigen solver with letters and sizes passed by value.
  /// </summary>
  [DllImport("nmath_native_x86.dll", EntryPoint = "culaZgeev", CallingConvention = CallingConvention.Cdecl)]
  unsafe internal extern static Int32 culaZgeev(Char jobvl, Char jobvr, Int32 n, DoubleComplex* a, Int32 lda, DoubleComplex* w, DoubleComplex* vl, Int32 ldvl, DoubleComplex* vr, Int32 ldvr);
  #endregion
  #region zgehrd_
  /// <summary>
  /// Reduces rows and columns ilo through ihi to upper Hessenberg form, with reflectors below the
  /// subdiagonal and n-1 scalars in tau. These are exactly the inputs zunghr needs.
  /// </summary>
  [DllImport("nmath_native_x86.dll", EntryPoint = "zgehrd_", CallingConvention = CallingConvention.Cdecl)]
  unsafe internal extern static Int32 zgehrd(Int32* n, Int32* ilo, Int32* ihi, DoubleComplex* a, Int32* lda, DoubleComplex* tau, DoubleComplex* work, Int32* lwork, Int32* info);
  #endregion
  #region zgeqp3_
  /// <summary>
  /// Double-complex pivoted QR; rwork needs 2n reals.
  /// </summary>
  [DllImport("nmath_native_x86.dll", EntryPoint = "zgeqp3_", CallingConvention = CallingConvention.Cdecl)]
  unsafe internal extern static Int32 zgeqp3(Int32* m, Int32* n, DoubleComplex* a, Int32* lda, Int32* jpvt, DoubleComplex* tau, DoubleComplex* work, Int32* lwork, Double* rwork, Int32* info);
  #endregion
  #region culaZgeqrf
  /// <summary>
  /// Double-complex unpivoted QR.
  /// </summary>
  [DllImport("nmath_native_x86.dll", EntryPoint = "culaZgeqrf", CallingConvention = CallingConvention.Cdecl)]
  unsafe internal extern static Int32 culaZgeqrf(Int32 m, Int32 n, DoubleComplex* a, Int32 lda, DoubleComplex* tau);
  #endregion
  #region zgesdd_
  /// <summary>
  /// Double-complex divide-and-conquer SVD with real singular values.
  /// </summary>
  [DllImport("nmath_native_x86.dll", EntryPoint = "zgesdd_", CallingConvention = CallingConvention.Cdecl)]
  unsafe internal extern static Int32 zgesdd(Char* jobz, Int32* m, Int32* n, DoubleComplex* a, Int32* lda, Double* s, DoubleComplex* u, Int32* ldu, DoubleComplex* vt, Int32* ldvt, DoubleComplex* work, Int32* lwork, Double* rwork, Int32* iwork, Int32* info);
  #endregion
  #region culaZgesvd
  /// <summary>
  /// Double-complex SVD with letters passed by value.
  /// </summary>
  [DllImport("nmath_native_x86.dll", EntryPoint = "culaZgesvd", CallingConvention = CallingConvention.Cdecl)]
  unsafe internal extern static Int32 culaZgesvd(Char jobu, Char jobvt, Int32 m, Int32 n, DoubleComplex* a, Int32 lda, Double* s, DoubleComplex* u, Int32 ldu, DoubleComplex* vt, Int32 ldvt);
  #endregion
  #region zgtcon_
  /// <summary>
  /// Double-complex tridiagonal condition estimate.
  /// </summary>
  [DllImport("nmath_native_x86.dll", EntryPoint = "zgtcon_", CallingConvention = CallingConvention.Cdecl)]
  unsafe internal extern static Int32 zgtcon(Char* norm, Int32* n, DoubleComplex* dl, DoubleComplex* d, DoubleComplex* du, DoubleComplex* du2, Int32* ipiv, Double* anorm, Double* rcond, DoubleComplex* work, Int32* info);
  #endregion
  #region culaZgemm
  /// <summary>
  /// Double-complex matrix multiply with alpha and beta passed as values.
  /// </summary>
  [DllImport("nmath_native_x86.dll", EntryPoint = "culaZgemm", CallingConvention = CallingConvention.Cdecl)]
  unsafe internal extern static Int32 culaZgemm(Char transa, Char transb, Int32 m, Int32 n, Int32 k, DoubleComplex alpha, DoubleComplex* a, Int32 lda, DoubleComplex* b, Int32 ldb, DoubleComplex beta, DoubleComplex* c, Int32 ldc);
  #endregion
  #region culaZgetrf
  /// <summary>
  /// Double-complex LU.
  /// </summary>
  [DllImport("nmath_native_x86.dll", EntryPoint = "culaZgetrf", CallingConvention = CallingConvention.Cdecl)]
  unsafe internal extern static Int32 culaZgetrf(Int32 m, Int32 n, DoubleComplex* a, Int32 lda, Int32* ipiv);
  #endregion
  #region culaZgetrs
  /// <summary>
  /// Double-complex solve with culaZgetrf's output.
  /// </summary>
  [DllImport("nmath_native_x86.dll", EntryPoint = "culaZgetrs", CallingConvention = CallingConvention.Cdecl)]
  unsafe internal extern static Int32 culaZgetrs(Char trans, Int32 n, Int32 nrhs, DoubleComplex* a, Int32 lda, Int32* ipiv, DoubleComplex* b, Int32 ldb);
  #endregion
  #region zgttrf_
  /// <summary>
  /// Double-complex tridiagonal LU.
  /// </summary>
  [DllImport("nmath_native_x86.dll", EntryPoint = "zgttrf_", CallingConvention = CallingConvention.Cdecl)]
  unsafe internal extern static Int32 zgttrf(Int32* n, DoubleComplex* dl, DoubleComplex* d, DoubleComplex* du, DoubleComplex* du2, Int32* ipiv, Int32* info);
  #endregion
  #region zgttrs_
  /// <summary>
  /// Double-complex tridiagonal solve.
  /// </summary>
  [DllImport("nmath_native_x86.dll", EntryPoint = "zgttrs_", CallingConvention = CallingConvention.Cdecl)]
  unsafe internal extern static Int32 zgttrs(Char* trans, Int32* n, Int32* nrhs, DoubleComplex* dl, DoubleComplex* d, DoubleComplex* du, DoubleComplex* du2, Int32* ipiv, DoubleComplex* b, Int32* ldb, Int32* info);
  #endregion
  #region zhbmv_
  /// <summary>
  /// Hermitian band product in double complex.
  /// </summary>
  [DllImport("nmath_native_x86.dll", EntryPoint = "zhbmv_", CallingConvention = CallingConvention.Cdecl)]
  unsafe internal extern static Int32 zhbmv(Char* uplo, Int32* n, Int32* k, DoubleComplex* alpha, DoubleComplex* a, Int32* lda, DoubleComplex* x, Int32* incx, DoubleComplex* beta, DoubleComplex* y, Int32* incy);
  #endregion
  #region zhpcon_
  /// <summary>
  /// Packed Hermitian condition estimate after zhptrf.
  /// </summary>
  [DllImport("nmath_native_x86.dll", EntryPoint = "zhpcon_", CallingConvention = CallingConvention.Cdecl)]
  unsafe internal extern static Int32 zhpcon(Char* uplo, Int32* n, DoubleComplex* ap, Int32* ipiv, Double* anorm, Double* rcond, DoubleComplex* work, Int32* info);
  #endregion
  #region zhpevx_
  /// <summary>
  /// Selected eigenpairs of a packed Hermitian matrix with real eigenvalues in w; the range rules
  /// match chpevx.
  /// </summary>
  [DllImport("nmath_native_x86.dll", EntryPoint = "zhpevx_", CallingConvention = CallingConvention.Cdecl)]
  unsafe internal extern static Int32 zhpevx(Char* jobz, Char* range, Char* uplo, Int32* n, DoubleComplex* ap, Double* vl, Double* vu, Int32* il, Int32* iu, Double* abstol, Int32* m, Double* w, DoubleComplex* z, Int32* ldz, DoubleComplex* work, Double* rwork, Int32* iwork, Int32* ifail, Int32* info);
  #endregion
  #region zhpmv_
  /// <summary>
  /// Packed Hermitian product.
  /// </summary>
  [DllImport("nmath_native_x86.dll", EntryPoint = "zhpmv_", CallingConvention = CallingConvention.Cdecl)]
  unsafe internal extern static Int32 zhpmv(Char* uplo, Int32* n, DoubleComplex* alpha, DoubleComplex* ap, DoubleComplex* x, Int32* incx, DoubleComplex* beta, DoubleComplex* y, Int32* incy);
  #endregion
  #region zhptrf_
  /// <summary>
  /// Packed Hermitian factorization.
  /// </summary>
  [DllImport("nmath_native_x86.dll", EntryPoint = "zhptrf_", CallingConvention = CallingConvention.Cdecl)]
  unsafe internal extern static Int32 zhptrf(Char* uplo, Int32* n, DoubleComplex* ap, Int32* ipiv, Int32* info);
  #endregion
  #region zhptri_
  /// <summary>
  /// Packed Hermitian inverse.
  /// </summary>
  [DllImport("nmath_native_x86.dll", EntryPoint = "zhptri_", CallingConvention = CallingConvention.Cdecl)]
  unsafe internal extern static Int32 zhptri(Char* uplo, Int32* n, DoubleComplex* ap, Int32* ipiv, DoubleComplex* work, Int32* info);
  #endregion
  #region zhptrs_
  /// <summary>
  /// Packed Hermitian solve.
  /// </summary>
  [DllImport("nmath_native_x86.dll", EntryPoint = "zhptrs_", CallingConvention = CallingConvention.Cdecl)]
  unsafe internal extern static Int32 zhptrs(Char* uplo, Int32* n, Int32* nrhs, DoubleComplex* ap, Int32* ipiv, DoubleComplex* b, Int32* ldb, Int32* info);
  #endregion
  #region zhseqr_
  /// <summary>
  /// Reduces the Hessenberg matrix to Schur form T. job 'E' gives eigenvalues only and 'S' also T;
  /// compz 'V' multiplies the Q from zunghr passed in z, so z ends up holding the Schur vectors of
  /// the balanced matrix. Copy the Hessenberg matrix before zunghr, since zunghr overwrites it.
  /// </summary>
  [DllImport("nmath_native_x86.dll", EntryPoint = "zhseqr_", CallingConvention = CallingConvention.Cdecl)]
  unsafe internal extern static Int32 zhseqr(Char* job, Char* compz, Int32* n, Int32* ilo, Int32* ihi, DoubleComplex* h, Int32* ldh, DoubleComplex* w, DoubleComplex* z, Int32* ldz, DoubleComplex* work, Int32* lwork, Int32* info);
  #endregion
  #region zpbcon_
  /// <summary>
  /// Double-complex band positive definite condition estimate.
  /// </summary>
  [DllImport("nmath_native_x86.dll", EntryPoint = "zpbcon_", CallingConvention = CallingConvention.Cdecl)]
  unsafe internal extern static Int32 zpbcon(Char* uplo, Int32* n, Int32* kd, DoubleComplex* ab, Int32* ldab, Double* anorm, Double* rcond, DoubleComplex* work, Double* rwork, Int32* info);
  #endregion
  #region zpbtrf_
  /// <summary>
  /// Double-complex band Cholesky.
  /// </summary>
  [DllImport("nmath_native_x86.dll", EntryPoint = "zpbtrf_", CallingConvention = CallingConvention.Cdecl)]
  unsafe internal extern static Int32 zpbtrf(Char* uplo, Int32* n, Int32* kd, DoubleComplex* ab, Int32* ldab, Int32* info);
  #endregion
  #region zpbtrs_
  /// <summary>
  /// Double-complex band Cholesky solve.
  /// </summary>
  [DllImport("nmath_native_x86.dll", EntryPoint = "zpbtrs_", CallingConvention = CallingConvention.Cdecl)]
  unsafe internal extern static Int32 zpbtrs(Char* uplo, Int32* n, Int32* kd, Int32* nrhs, DoubleComplex* ab, Int32* ldab, DoubleComplex* b, Int32* ldb, Int32* info);
  #endregion
  #region zppcon_
  /// <summary>
  /// Packed positive definite condition estimate.
  /// </summary>
  [DllImport("nmath_native_x86.dll", EntryPoint = "zppcon_", CallingConvention = CallingConvention.Cdecl)]
  unsafe internal extern static Int32 zppcon(Char* uplo, Int32* n, DoubleComplex* ap, Double* anorm, Double* rcond, DoubleComplex* work, Double* rwork, Int32* info);
  #endregion
  #region zpptrf_
  /// <summary>
  /// Packed Cholesky.
  /// </summary>
  [DllImport("nmath_native_x86.dll", EntryPoint = "zpptrf_", CallingConvention = CallingConvention.Cdecl)]
  unsafe internal extern static Int32 zpptrf(Char* uplo, Int32* n, DoubleComplex* ap, Int32* info);
  #endregion
  #region zpptri_
  /// <summary>
  /// Packed inverse from zpptrf.
  /// </summary>
  [DllImport("nmath_native_x86.dll", EntryPoint = "zpptri_", CallingConvention = CallingConvention.Cdecl)]
  unsafe internal extern static Int32 zpptri(Char* uplo, Int32* n, DoubleComplex* ap, Int32* info);
  #endregion
  #region zpptrs_
  /// <summary>
  /// Packed Cholesky solve.
  /// </summary>
  [DllImport("nmath_native_x86.dll", EntryPoint = "zpptrs_", CallingConvention = CallingConvention.Cdecl)]
  unsafe internal extern static Int32 zpptrs(Char* uplo, Int32* n, Int32* nrhs, DoubleComplex* ap, DoubleComplex* b, Int32* ldb, Int32* info);
  #endregion
  #region zptcon_
  /// <summary>
  /// Tridiagonal condition estimate with real d and complex e.
  /// </summary>
  [DllImport("nmath_native_x86.dll", EntryPoint = "zptcon_", CallingConvention = CallingConvention.Cdecl)]
  unsafe internal extern static Int32 zptcon(Int32* n, Double* d, DoubleComplex* e, Double* anorm, Double* rcond, Double* rwork, Int32* info);
  #endregion
  #region zpttrf_
  /// <summary>
  /// Tridiagonal L*D*L^H factorization.
  /// </summary>
  [DllImport("nmath_native_x86.dll", EntryPoint = "zpttrf_", CallingConvention = CallingConvention.Cdecl)]
  unsafe internal extern static Int32 zpttrf(Int32* n, Double* d, DoubleComplex* e, Int32* info);
  #endregion
  #region zpttrs_
  /// <summary>
  /// Tridiagonal solve; uplo tells which off-diagonal e holds.
  /// </summary>
  [DllImport("nmath_native_x86.dll", EntryPoint = "zpttrs_", CallingConvention = CallingConvention.Cdecl)]
  unsafe internal extern static Int32 zpttrs(Char* uplo, Int32* n, Int32* nrhs, Double* d, DoubleComplex* e, DoubleComplex* b, Int32* ldb, Int32* info);
  #endregion
  #region zspcon_
  /// <summary>
  /// Packed complex symmetric condition estimate, without conjugation.
  /// </summary>
  [DllImport("nmath_native_x86.dll", EntryPoint = "zspcon_", CallingConvention = CallingConvention.Cdecl)]
  unsafe internal extern static Int32 zspcon(Char* uplo, Int32* n, DoubleComplex* ap, Int32* ipiv, Double* anorm, Double* rcond, DoubleComplex* work, Int32* info);
  #endregion
  #region zspmv_
  /// <summary>
  /// Packed complex symmetric product.
  /// </summary>
  [DllImport("nmath_native_x86.dll", EntryPoint = "zspmv_", CallingConvention = CallingConvention.Cdecl)]
  unsafe internal extern static Int32 zspmv(Char* uplo, Int32* n, DoubleComplex* alpha, DoubleComplex* ap, DoubleComplex* x, Int32* incx, DoubleComplex* beta, DoubleComplex* y, Int32* incy);
  #endregion
  #region zsptrf_
  /// <summary>
  /// Packed complex symmetric factorization.
  /// </summary>
  [DllImport("nmath_native_x86.dll", EntryPoint = "zsptrf_", CallingConvention = CallingConvention.Cdecl)]
  unsafe internal extern static Int32 zsptrf(Char* uplo, Int32* n, DoubleComplex* ap, Int32* ipiv, Int32* info);
  #endregion
  #region zsptri_
  /// <summary>
  /// Packed complex symmetric inverse.
  /// </summary>
  [DllImport("nmath_native_x86.dll", EntryPoint = "zsptri_", CallingConvention = CallingConvention.Cdecl)]
  unsafe internal extern static Int32 zsptri(Char* uplo, Int32* n, DoubleComplex* ap, Int32* ipiv, DoubleComplex* work, Int32* info);
  #endregion
  #region zsptrs_
  /// <summary>
  /// Packed complex symmetric solve.
  /// </summary>
  [DllImport("nmath_native_x86.dll", EntryPoint = "zsptrs_", CallingConvention = CallingConvention.Cdecl)]
  unsafe internal extern static Int32 zsptrs(Char* uplo, Int32* n, Int32* nrhs, DoubleComplex* ap, Int32* ipiv, DoubleComplex* b, Int32* ldb, Int32* info);
  #endregion
  #region ztpcon_
  /// <summary>
  /// Packed triangular condition estimate.
  /// </summary>
  [DllImport("nmath_native_x86.dll", EntryPoint = "ztpcon_", CallingConvention = CallingConvention.Cdecl)]
  unsafe internal extern static Int32 ztpcon(Char* norm, Char* uplo, Char* diag, Int32* n, DoubleComplex* ap, Double* rcond, DoubleComplex* work, Double* rwork, Int32* info);
  #endregion
  #region ztpmv_
  /// <summary>
  /// Packed triangular product, in place.
  /// </summary>
  [DllImport("nmath_native_x86.dll", EntryPoint = "ztpmv_", CallingConvention = CallingConvention.Cdecl)]
  unsafe internal extern static Int32 ztpmv(Char* uplo, Char* trans, Char* diag, Int32* n, DoubleComplex* ap, DoubleComplex* x, Int32* incx);
  #endregion
  #region ztptri_
  /// <summary>
  /// Packed triangular inverse.
  /// </summary>
  [DllImport("nmath_native_x86.dll", EntryPoint = "ztptri_", CallingConvention = CallingConvention.Cdecl)]
  unsafe internal extern static Int32 ztptri(Char* uplo, Char* diag, Int32* n, DoubleComplex* ap, Int32* info);
  #endregion
  #region ztptrs_
  /// <summary>
  /// Packed triangular solve.
  /// </summary>
  [DllImport("nmath_native_x86.dll", EntryPoint = "ztptrs_", CallingConvention = CallingConvention.Cdecl)]
  unsafe internal extern static Int32 ztptrs(Char* uplo, Char* trans, Char* diag, Int32* n, Int32* nrhs, DoubleComplex* ap, DoubleComplex* b, Int32* ldb, Int32* info);
  #endregion
  #region ztrevc_
  /// <summary>
  /// Computes eigenvectors of the triangular T from zhseqr. howmny 'B' back-transforms the Schur
  /// vectors already in vl or vr, and 'S' uses the logical array at select, which can be
  /// IntPtr.Zero otherwise. mm is the number of columns available and m returns how many were used.
  /// </summary>
  [DllImport("nmath_native_x86.dll", EntryPoint = "ztrevc_", CallingConvention = CallingConvention.Cdecl)]
  unsafe internal extern static Int32 ztrevc(Char* side, Char* howmny, IntPtr select, Int32* n, DoubleComplex* t, Int32* ldt, DoubleComplex* vl, Int32* ldvl, DoubleComplex* vr, Int32* ldvr, Int32* mm, Int32* m, DoubleComplex* work, Double* rwork, Int32* info);
  #endregion
  #region ztrmv_
  /// <summary>
  /// Full-storage triangular product in double complex.
  /// </summary>
  [DllImport("nmath_native_x86.dll", EntryPoint = "ztrmv_", CallingConvention = CallingConvention.Cdecl)]
  unsafe internal extern static Int32 ztrmv(Char* uplo, Char* trans, Char* diag, Int32* n, DoubleComplex* a, Int32* lda, DoubleComplex* x, Int32* incx);
  #endregion
  #region zunghr_
  /// <summary>
  /// Overwrites a with the explicit unitary Q from zgehrd's reflectors and tau, using the same ilo
  /// and ihi.
  /// </summary>
  [DllImport("nmath_native_x86.dll", EntryPoint = "zunghr_", CallingConvention = CallingConvention.Cdecl)]
  unsafe internal extern static Int32 zunghr(Int32* n, Int32* ilo, Int32* ihi, DoubleComplex* a, Int32* lda, DoubleComplex* tau, DoubleComplex* work, Int32* lwork, Int32* info);
  #endregion
  #region zungqr_
  /// <summary>
  /// Builds the explicit Q from QR reflectors.
  /// </summary>
  [DllImport("nmath_native_x86.dll", EntryPoint = "zungqr_", CallingConvention = CallingConvention.Cdecl)]
  unsafe internal extern static Int32 zungqr(Int32* m, Int32* n, Int32* k, DoubleComplex* a, Int32* lda, DoubleComplex* tau, DoubleComplex* work, Int32* lwork, Int32* info);
  #endregion
  #region zunmqr_
  /// <summary>
  /// Applies Q or Q^H without forming it.
  /// </summary>
  [DllImport("nmath_native_x86.dll", EntryPoint = "zunmqr_", CallingConvention = CallingConvention.Cdecl)]
  unsafe internal extern static Int32 zunmqr(Char* side, Char* trans, Int32* m, Int32* n, Int32* k, DoubleComplex* a, Int32* lda, DoubleComplex* tau, DoubleComplex* c, Int32* ldc, DoubleComplex* work, Int32* lwork, Int32* info);
  #endregion
  #region sggsvd_
  /// <summary>
  /// Generalized SVD of the pair A (m by n) and B (p by n). k and l come back with k+l as the
  /// effective rank of A stacked on B; alpha(1..k) = 1 and beta(1..k) = 0, and alpha^2 + beta^2 = 1
  /// for entries k+1 through k+l. iwork needs n entries.
  /// </summary>
  [DllImport("nmath_native_x86.dll", EntryPoint = "sggsvd_", CallingConvention = CallingConvention.Cdecl)]
  unsafe internal extern static Int32 sggsvd(Char* jobu, Char* jobv, Char* jobq, Int32* m, Int32* n, Int32* p, Int32* k, Int32* l, Single* a, Int32* lda, Single* b, Int32* ldb, Single* alpha, Single* beta, Single* u, Int32* ldu, Single* v, Int32* ldv, Single* q, Int32* ldq, Single* work, Int32* iwork, Int32* info);
  #endregion
  #region cggsvd_
  /// <summary>
  /// Complex single generalized SVD, with real alpha and beta; the outcome is read from *info.
  /// </summary>
  [DllImport("nmath_native_x86.dll", EntryPoint = "cggsvd_", CallingConvention = CallingConvention.Cdecl)]
  unsafe internal extern static void cggsvd(Char* jobu, Char* jobv, Char* jobq, Int32* m, Int32* n, Int32* p, Int32* k, Int32* l, FloatComplex* a, Int32* lda, FloatComplex* b, Int32* ldb, Single* alpha, Single* beta, FloatComplex* u, Int32* ldu, FloatComplex* v, Int32* ldv, FloatComplex* q, Int32* ldq, FloatComplex* work, Single* rwork, Int32* iwork, Int32* info);
  #endregion
  #region zggsvd_
  /// <summary>
  /// Double-complex generalized SVD; the outcome is read from *info.
  /// </summary>
  [DllImport("nmath_native_x86.dll", EntryPoint = "zggsvd_", CallingConvention = CallingConvention.Cdecl)]
  unsafe internal extern static void zggsvd(Char* jobu, Char* jobv, Char* jobq, Int32* m, Int32* n, Int32* p, Int32* k, Int32* l, DoubleComplex* a, Int32* lda, DoubleComplex* b, Int32* ldb, Double* alpha, Double* beta, DoubleComplex* u, Int32* ldu, DoubleComplex* v, Int32* ldv, DoubleComplex* q, Int32* ldq, DoubleComplex* work, Double* rwork, Int32* iwork, Int32* info);
  #endregion
  #region dggsvd_
  /// <summary>
  /// Real double generalized SVD, with the same k, l, alpha and beta outputs as sggsvd.
  /// </summary>
  [DllImport("nmath_native_x86.dll", EntryPoint = "dggsvd_", CallingConvention = CallingConvention.Cdecl)]
  unsafe internal extern static void dggsvd(Char* jobu, Char* jobv, Char* jobq, Int32* m, Int32* n, Int32* p, Int32* k, Int32* l, Double* a, Int32* lda, Double* b, Int32* ldb, Double* alpha, Double* beta, Double* u, Int32* ldu, Double* v, Int32* ldv, Double* q, Int32* ldq, Double* work, Int32* iwork, Int32* info);
  #endregion
  /// <summary>
  /// Creates no state; every extern member is static and can be called without an instance.
  /// </summary>
  public NativeBlasLapackBindings() {}
  #endregion
  }
  #endregion
}
