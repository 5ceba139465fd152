/*
 * Binds managed names to routines in one native library through platform invoke. This gives the
 * rest of this partial class the MKL service calls, BLAS level 1 and level 3 kernels, LAPACK
 * factorizations and solvers, elementwise vector division and random-number streams. Every binding
 * is a private static extern with the cdecl convention, and none holds managed logic or state. The
 * Fortran-style entries take every argument, scalars included, by pointer, so callers work in
 * unsafe code and pass addresses of pinned column-major arrays or locals. Several routines need a
 * fixed call order: factor with a getrf routine before getri, getrs or gecon; run dgeqrf before
 * dormqr; create a random stream before drawing from it and delete it afterwards.
 */
using System;
using System.Runtime.InteropServices;
using CenterSpace.NMath.Core;

namespace CenterSpace.NMath.Kernel
{
    /// <summary>
    /// NMath kernel implementation that uses native intel MKL libraries.
    /// </summary>
    /// <include file="docs/kernel.xml" path='docs/doc[@for="NativeMklKernel"]'/>
    public partial class DotNetBlas : KernelBase, INMathKernel
    {
        /// <summary>
        /// Cutoff value for use of level 3 BLAS general matrix multiply.
        /// </summary>
        public const int MATRIX_MULT_WITH_DOT_CUTOFF = 40;

        #region MKL Specific Functions

        /// <summary>
        /// Binds mkl_free_buffers, which releases memory buffers that the library's memory manager
        /// keeps between calls; later calls allocate again as they need.
        /// </summary>
        [DllImport("nmath_native_x86.dll", EntryPoint = "mkl_free_buffers", CallingConvention = CallingConvention.Cdecl)]
        static extern void MklFreeBuffers2();

        /// <summary>
        /// Binds mkl_cbwr_set, the library's conditional numerical reproducibility control, which
        /// fixes the code branch that later calls take so results can repeat across runs; here the
        /// setting is passed through a pointer.
        /// </summary>
        [DllImport("nmath_native_x86.dll", EntryPoint = "mkl_cbwr_set", CallingConvention = CallingConvention.Cdecl)]
        static unsafe extern void MklCbwrSet( int* a_maybeOne );

        /// <summary>
        /// Binds mkl_set_num_threads, which caps how many threads later threaded library calls may
        /// use; the count is passed through a pointer here.
        /// </summary>
        [DllImport("nmath_native_x86.dll", EntryPoint = "mkl_set_num_threads", CallingConvention = CallingConvention.Cdecl)]
        static unsafe extern void MklSetNumThreads2( int* a_numThreads );

        [DllImport("nmath_native_x86.dll", EntryPoint = "MKL_Get_Version", CallingConvention = CallingConvention.Cdecl)]
        static extern StrideDescriptor MklGetVersion();

        #endregion MKL Specific Functions

        #region BLAS Level 1

        /// <summary>
        /// Returns the 1-based position of the element with the smallest absolute value among n
        /// elements read at stride inc, so callers subtract one for a C# index. For example, [3,
        /// -1, 2] with stride 1 returns 2, which is C# index 1.
        /// </summary>
        [DllImport("nmath_native_x86.dll", EntryPoint = "isamin_", CallingConvention = CallingConvention.Cdecl)]
        static unsafe extern int Isamin( int* a_n, float* a_vector, int* a_inc );

        [DllImport("nmath_native_x86.dll", EntryPoint = "idamin_", CallingConvention = CallingConvention.Cdecl)]
        static unsafe extern int Idamin( int* a_n, double* a_vector, int* a_inc );

        /// <summary>
        /// Complex variants compare |re| + |im|, not the modulus. For example, [(1.5,0), (1,1)]
        /// gives 1 because 1.5 &lt; 2, although the second element has the smaller modulus, about
        /// 1.41.
        /// </summary>
        [DllImport("nmath_native_x86.dll", EntryPoint = "icamin_", CallingConvention = CallingConvention.Cdecl)]
        static unsafe extern int Icamin( int* a_n, FloatComplex* a_vector, int* a_inc );

        [DllImport("nmath_native_x86.dll", EntryPoint = "izamin_", CallingConvention = CallingConvention.Cdecl)]
        static unsafe extern int Izamin( int* a_n, DoubleComplex* a_vector, int* a_inc );

        /// <summary>
        /// Computes y := a*x + y in place over n elements: x is read at stride incVector1 and
        /// vector2 is updated at stride incVector2. A negative stride walks the vector from its far
        /// end, and n &lt;= 0 leaves y untouched.
        /// </summary>
        [DllImport("nmath_native_x86.dll", EntryPoint = "caxpy_", CallingConvention = CallingConvention.Cdecl)]
        static unsafe extern int Caxpy( int* a_n, FloatComplex* a_a, FloatComplex* a_vector1,
            int* a_incVector1, FloatComplex* a_vector2, int* a_incVector2 );

        /// <summary>
        /// Computes y := a*x + b*y in place. For example, a = 2, x = [1, 2], b = 3 and y = [4, 5]
        /// leave y = [14, 19]; with b = 1 this matches the plain axpy form.
        /// </summary>
        [DllImport("nmath_native_x86.dll", EntryPoint = "caxpby_", CallingConvention = CallingConvention.Cdecl)]
        static unsafe extern int Caxpby( int* a_n, FloatComplex* a_a, FloatComplex* a_vector1,
            int* a_incVector1, FloatComplex* a_b, FloatComplex* a_vector2, int* a_incVector2 );

        /// <summary>
        /// Copies n elements from vector1 into vector2 at their own strides; each array must hold
        /// at least 1 + (n-1)*|inc| elements.
        /// </summary>
        [DllImport("nmath_native_x86.dll", EntryPoint = "ccopy_", CallingConvention = CallingConvention.Cdecl)]
        static unsafe extern int Ccopy( int* a_n, FloatComplex* a_vector1, int* a_incVector1, FloatComplex* a_vector2, int* a_incVector2 );

        /// <summary>
        /// Computes the conjugated dot product sum(conj(x_i)*y_i) and writes it through the result
        /// pointer instead of returning it, so callers pass the address of a local FloatComplex.
        /// For x = y = [(0,1)] the result is 1.
        /// </summary>
        [DllImport("nmath_native_x86.dll", EntryPoint = "cdotc_", CallingConvention = CallingConvention.Cdecl)]
        static unsafe extern void Cdotc( FloatComplex* result, int* a_n, FloatComplex* vector1,
            int* a_incVector1, FloatComplex* a_vector2, int* a_incVector2 );

        /// <summary>
        /// Computes the unconjugated sum(x_i*y_i), again written through result. For x = y =
        /// [(0,1)] this gives -1, where cdotc gives 1.
        /// </summary>
        [DllImport("nmath_native_x86.dll", EntryPoint = "cdotu_", CallingConvention = CallingConvention.Cdecl)]
        static unsafe extern void Cdotu( FloatComplex* result, int* a_n, FloatComplex* vector1,
            int* a_incVector1, FloatComplex* a_vector2, int* a_incVector2 );

        /// <summary>
        /// Multiplies each of n elements, read at stride incVector, by the complex factor in place.
        /// </summary>
        [DllImport("nmath_native_x86.dll", EntryPoint = "cscal_", CallingConvention = CallingConvention.Cdecl)]
        static unsafe extern int Cscal( int* a_n, FloatComplex* a_factor, FloatComplex* a_vector, int* a_incVector );

        /// <summary>
        /// Scales a complex vector by a real factor, which multiplies both parts of every element
        /// and skips the complex products that cscal would do with a zero imaginary part.
        /// </summary>
        [DllImport("nmath_native_x86.dll", EntryPoint = "csscal_", CallingConvention = CallingConvention.Cdecl)]
        static unsafe extern int Csscal( int* a_n, float* a_factor, FloatComplex* a_vector, int* a_incVector );

        /// <summary>
        /// Returns the sum of absolute values. The complex forms dzasum and scasum add |re| + |im|
        /// per element, so [(3,4)] gives 7, not 5.
        /// </summary>
        [DllImport("nmath_native_x86.dll", EntryPoint = "dasum_", CallingConvention = CallingConvention.Cdecl)]
        static unsafe extern double Dasum( int* a_n, double* a_vector, int* a_incVector );

        /// <summary>
        /// Double-precision y := a*x + y, with the same stride and empty-input rules as the complex
        /// single form.
        /// </summary>
        [DllImport("nmath_native_x86.dll", EntryPoint = "daxpy_", CallingConvention = CallingConvention.Cdecl)]
        static unsafe extern int Daxpy( int* a_n, double* a_a, double* a_vector1,
            int* a_incVector1, double* a_vector2, int* a_incVector2 );

        /// <summary>
        /// Double-precision y := a*x + b*y in place.
        /// </summary>
        [DllImport("nmath_native_x86.dll", EntryPoint = "daxpby_", CallingConvention = CallingConvention.Cdecl)]
        static unsafe extern int Daxpby( int* a_n, double* a_a, double* a_vector1,
            int* a_incVector1, double* a_b, double* a_vector2, int* a_incVector2 );

        [DllImport("nmath_native_x86.dll", EntryPoint = "dcopy_", CallingConvention = CallingConvention.Cdecl)]
        static unsafe extern int Dcopy( int* a_n, double* a_vector1, int* a_incVector1, double* a_vector2, int* a_incVector2 );

        /// <summary>
        /// Returns the real dot product of n elements at the given strides; n &lt;= 0 gives 0.
        /// </summary>
        [DllImport("nmath_native_x86.dll", EntryPoint = "ddot_", CallingConvention = CallingConvention.Cdecl)]
        static unsafe extern double Ddot( int* a_n, double* vector1, int* a_incVector1, double* a_vector2, int* a_incVector2 );

        [DllImport("nmath_native_x86.dll", EntryPoint = "dscal_", CallingConvention = CallingConvention.Cdecl)]
        static unsafe extern int Dscal( int* a_n, double* factor, double* vector, int* a_incVector );

        /// <summary>
        /// Returns the Euclidean norm sqrt(sum |x_i|^2), computed with scaling so that squaring
        /// large entries does not overflow; [(3,4)] gives 5.
        /// </summary>
        [DllImport("nmath_native_x86.dll", EntryPoint = "dznrm2_", CallingConvention = CallingConvention.Cdecl)]
        static unsafe extern double Dznrm2( int* a_n, DoubleComplex* a_vector, int* a_incVector );

        [DllImport("nmath_native_x86.dll", EntryPoint = "dzasum_", CallingConvention = CallingConvention.Cdecl)]
        static unsafe extern double Dzasum( int* a_n, DoubleComplex* a_vector, int* a_incVector );

        [DllImport("nmath_native_x86.dll", EntryPoint = "scnrm2_", CallingConvention = CallingConvention.Cdecl)]
        static unsafe extern float Scnrm2( int* a_n, FloatComplex* a_vector, int* a_incVector );

        /// <summary>
        /// Real Euclidean norm; [3, 4] gives 5, and n &lt; 1 gives 0.
        /// </summary>
        [DllImport("nmath_native_x86.dll", EntryPoint = "dnrm2_", CallingConvention = CallingConvention.Cdecl)]
        static unsafe extern double Dnrm2( int* a_n, double* a_vector, int* a_incVector );

        [DllImport("nmath_native_x86.dll", EntryPoint = "snrm2_", CallingConvention = CallingConvention.Cdecl)]
        static unsafe extern float Snrm2( int* a_n, float* a_vector, int* a_incVector );

        /// <summary>
        /// Returns the 1-based position of the largest |re| + |im|. Ties resolve to the first such
        /// element, and n &lt; 1 or a non-positive stride returns 0, so callers must handle that
        /// value before subtracting one.
        /// </summary>
        [DllImport("nmath_native_x86.dll", EntryPoint = "izamax_", CallingConvention = CallingConvention.Cdecl)]
        static unsafe extern int Izamax( int* a_n, DoubleComplex* a_vector, int* a_incVector );

        /// <summary>
        /// Real form of the index-of-largest-magnitude search: [1, -7, 7] returns 2 because the
        /// first of the tied elements wins.
        /// </summary>
        [DllImport("nmath_native_x86.dll", EntryPoint = "idamax_", CallingConvention = CallingConvention.Cdecl)]
        static unsafe extern int Idamax( int* a_n, double* a_vector, int* a_incVector );

        [DllImport("nmath_native_x86.dll", EntryPoint = "isamax_", CallingConvention = CallingConvention.Cdecl)]
        static unsafe extern int Isamax( int* a_n, float* a_vector, int* a_incVector );

        [DllImport("nmath_native_x86.dll", EntryPoint = "icamax_", CallingConvention = CallingConvention.Cdecl)]
        static unsafe extern int Icamax( int* a_n, FloatComplex* a_vector, int* a_incVector );

        /// <summary>
        /// Double-complex in-place scaling by a complex factor.
        /// </summary>
        [DllImport("nmath_native_x86.dll", EntryPoint = "zscal_", CallingConvention = CallingConvention.Cdecl)]
        static unsafe extern int Zscal( int* a_n, DoubleComplex* a_factor,
            DoubleComplex* a_vector, int* a_incVector );

        /// <summary>
        /// Scales a double-complex vector by a real factor, changing both parts of each element.
        /// </summary>
        [DllImport("nmath_native_x86.dll", EntryPoint = "zdscal_", CallingConvention = CallingConvention.Cdecl)]
        static unsafe extern int Zdscal( int* a_n, double* a_factor, DoubleComplex* a_vector, int* a_incVector );

        [DllImport("nmath_native_x86.dll", EntryPoint = "scasum_", CallingConvention = CallingConvention.Cdecl)]
        static unsafe extern float Scasum( int* a_n, FloatComplex* a_vector, int* a_incVector );

        /// <summary>
        /// Single-precision axpy, y := a*x + y in place.
        /// </summary>
        [DllImport("nmath_native_x86.dll", EntryPoint = "saxpy_", CallingConvention = CallingConvention.Cdecl)]
        static unsafe extern int Saxpy( int* a_n, float* a_a, float* a_vector1,
            int* a_incVector1, float* a_vector2, int* a_incVector2 );

        /// <summary>
        /// Single-precision axpby, y := a*x + b*y in place.
        /// </summary>
        [DllImport("nmath_native_x86.dll", EntryPoint = "saxpby_", CallingConvention = CallingConvention.Cdecl)]
        static unsafe extern int Saxpby( int* a_n, float* a_a, float* a_vector1,
            int* a_incVector1, float* a_b, float* a_vector2, int* a_incVector2 );

        [DllImport("nmath_native_x86.dll", EntryPoint = "sasum_", CallingConvention = CallingConvention.Cdecl)]
        static unsafe extern float Sasum( int* a_n, float* a_vector, int* a_incVector );

        [DllImport("nmath_native_x86.dll", EntryPoint = "scopy_", CallingConvention = CallingConvention.Cdecl)]
        static unsafe extern int Scopy( int* a_n, float* a_vector1, int* a_incVector1, float* a_vector2, int* a_incVector2 );

        [DllImport("nmath_native_x86.dll", EntryPoint = "sdot_", CallingConvention = CallingConvention.Cdecl)]
        static unsafe extern float Sdot( int* a_n, float* vector1, int* a_incVector1, float* a_vector2, int* a_incVector2 );

        [DllImport("nmath_native_x86.dll", EntryPoint = "sscal_", CallingConvention = CallingConvention.Cdecl)]
        static unsafe extern int Sscal( int* a_n, float* factor, float* vector, int* a_incVector );

        /// <summary>
        /// Double-complex axpy, y := a*x + y in place.
        /// </summary>
        [DllImport("nmath_native_x86.dll", EntryPoint = "zaxpy_", CallingConvention = CallingConvention.Cdecl)]
        static unsafe extern int Zaxpy( int* a_n, DoubleComplex* a_a,
            DoubleComplex* a_vector1, int* a_incVector1, DoubleComplex* a_vector2, int* a_incVector2 );

        /// <summary>
        /// Double-complex axpby, y := a*x + b*y in place.
        /// </summary>
        [DllImport("nmath_native_x86.dll", EntryPoint = "zaxpby_", CallingConvention = CallingConvention.Cdecl)]
        static unsafe extern int Zaxpby( int* a_n, DoubleComplex* a_a,
            DoubleComplex* a_vector1, int* a_incVector1, DoubleComplex* a_b, DoubleComplex* a_vector2, int* a_incVector2 );

        [DllImport("nmath_native_x86.dll", EntryPoint = "zcopy_", CallingConvention = CallingConvention.Cdecl)]
        static unsafe extern int Zcopy( int* a_n, DoubleComplex* a_vector1,
            int* a_incVector1, DoubleComplex* a_vector2, int* a_incVector2 );

        /// <summary>
        /// Double-complex conjugated dot product, written through result.
        /// </summary>
        [DllImport("nmath_native_x86.dll", EntryPoint = "zdotc_", CallingConvention = CallingConvention.Cdecl)]
        static unsafe extern void Zdotc( DoubleComplex* result, int* a_n,
            DoubleComplex* vector1, int* a_incVector1, DoubleComplex* a_vector2, int* a_incVector2 );

        /// <summary>
        /// Double-complex unconjugated dot product, written through result.
        /// </summary>
        [DllImport("nmath_native_x86.dll", EntryPoint = "zdotu_", CallingConvention = CallingConvention.Cdecl)]
        static unsafe extern void Zdotu( DoubleComplex* result, int* a_n, DoubleComplex* vector1,
            int* a_incVector1, DoubleComplex* a_vector2, int* a_incVector2 );

        #endregion

        #region BLAS Level 3

        /// <summary>
        /// Computes C := alpha*op(A)*op(B) + beta*C, where each trans character 'N', 'T' or 'C'
        /// picks the plain, transposed or conjugate-transposed operand. m and n are C's rows and
        /// columns, and k is the shared inner size. For A 2x3 and B 3x4 untransposed: m=2, n=4,
        /// k=3, lda&gt;=2, ldb&gt;=3, ldc&gt;=2. With beta zero, C's input is not read.
        /// </summary>
        [DllImport("nmath_native_x86.dll", EntryPoint = "cgemm_", CallingConvention = CallingConvention.Cdecl)]
        static unsafe extern int Cgemm(
            char* a_transA, char* transB, int* m, int* n, int* k, FloatComplex* alpha, FloatComplex* A,
            int* lda, FloatComplex* B, int* ldb, FloatComplex* beta, FloatComplex* c, int* ldc );

        /// <summary>
        /// Solves op(A)*X = alpha*B for side 'L', or X*op(A) = alpha*B for side 'R', and overwrites
        /// the m x n B with X. A is triangular (uplo 'U' or 'L'), m x m for 'L' and n x n for 'R'.
        /// diag 'U' assumes a unit diagonal and does not read it. A zero diagonal entry is not
        /// tested for.
        /// </summary>
        [DllImport("nmath_native_x86.dll", EntryPoint = "ctrsm_", CallingConvention = CallingConvention.Cdecl)]
        static unsafe extern int Ctrsm( char* a_sideA, char* uplo, char* a_transA, char* diag, int* m, int* n,
            FloatComplex* alpha, FloatComplex* a_a, int* lda, FloatComplex* a_b, int* ldb );

        /// <summary>
        /// The char parameters are two-byte C# chars, but the native side reads one byte; on
        /// little-endian machines the low byte comes first and holds an ASCII letter's code, so a
        /// local such as 'N' is read correctly.
        /// </summary>
        [DllImport("nmath_native_x86.dll", EntryPoint = "dgemm_", CallingConvention = CallingConvention.Cdecl)]
        static unsafe extern int Dgemm(
            char* a_transA, char* transB, int* m, int* n, int* k, double* alpha, double* A,
            int* lda, double* B, int* ldb, double* beta, double* c, int* ldc );

        /// <summary>
        /// Double-precision triangular solve with multiple right-hand sides; X replaces B.
        /// </summary>
        [DllImport("nmath_native_x86.dll", EntryPoint = "dtrsm_", CallingConvention = CallingConvention.Cdecl)]
        static unsafe extern int Dtrsm( char* a_sideA, char* uplo, char* a_transA, char* diag, int* m, int* n,
            double* alpha, double* a_a, int* lda, double* a_b, int* ldb );

        /// <summary>
        /// Single-precision general matrix multiply with the same argument rules as the complex
        /// form.
        /// </summary>
        [DllImport("nmath_native_x86.dll", EntryPoint = "sgemm_", CallingConvention = CallingConvention.Cdecl)]
        static unsafe extern int Sgemm(
            char* a_transA, char* transB, int* m, int* n, int* k, float* alpha, float* A,
            int* lda, float* B, int* ldb, float* beta, float* c, int* ldc );

        [DllImport("nmath_native_x86.dll", EntryPoint = "strsm_", CallingConvention = CallingConvention.Cdecl)]
        static unsafe extern int Strsm( char* a_sideA, char* uplo, char* a_transA, char* diag, int* m, int* n,
            float* alpha, float* a_a, int* lda, float* a_b, int* ldb );

        /// <summary>
        /// Double-complex general matrix multiply.
        /// </summary>
        [DllImport("nmath_native_x86.dll", EntryPoint = "zgemm_", CallingConvention = CallingConvention.Cdecl)]
        static unsafe extern int Zgemm(
            char* a_transA, char* transB, int* m, int* n, int* k, DoubleComplex* alpha,
            DoubleComplex* A, int* lda, DoubleComplex* B, int* ldb, DoubleComplex* beta,
            DoubleComplex* c, int* ldc );

        /// <summary>
        /// Double-complex triangular solve; X replaces B.
        /// </summary>
        [DllImport("nmath_native_x86.dll", EntryPoint = "ztrsm_", CallingConvention = CallingConvention.Cdecl)]
        static unsafe extern int Ztrsm( char* a_sideA, char* uplo, char* a_transA, char* diag, int* m, int* n,
            DoubleComplex* alpha, DoubleComplex* a_a, int* lda, DoubleComplex* a_b, int* ldb );

        #endregion

        #region LAPACK

        /// <summary>
        /// Solves A*X = B for symmetric positive definite A by Cholesky factorization.
        /// a_matrixStorage 'U' or 'L' selects the triangle that is read, and that triangle is
        /// overwritten by the factor; B, of size order x numOfRHS, is overwritten by X. info &gt; 0
        /// means the leading minor of that order is not positive definite, and no solution is
        /// computed.
        /// </summary>
        [DllImport("nmath_native_x86.dll", EntryPoint = "dposv_", CallingConvention = CallingConvention.Cdecl)]
        static unsafe extern void Dposv( char* a_matrixStorage, int* a_order, int* numOfRHS,
            double* a_matrix, int* orderA, double* a_solutions, int* orderS, int* info );

        /// <summary>
        /// Solves the generalized Sylvester pair A*R - L*B = scale*C and D*R - L*E = scale*F, where
        /// (A,D) and (B,E) are in generalized Schur form. R and L overwrite C and F. scale in (0,1]
        /// shrinks the right side to avoid overflow, and a nonzero ijob adds to rdsum and rdscal
        /// for a separation estimate. Unlike the real forms, the complex forms take no iwork or pq.
        /// </summary>
        [DllImport( "nmath_native_x86.dll", EntryPoint = "ctgsy2_", CallingConvention = CallingConvention.Cdecl )]
        static unsafe extern int Ctgsy2( char* a_trans, int* a_ijob, int* m, int* n,
            FloatComplex* a_A, int* lda, FloatComplex* a_B, int* ldb, FloatComplex* a_C, int* ldc, FloatComplex* a_D,
            int* ldd, FloatComplex* a_E, int* lde, FloatComplex* a_F, int* ldf, float* scale, float* rdsum, float* rdscal, int* info );

        /// <summary>
        /// Estimates the reciprocal condition number from the LU factors that cgetrf leaves in
        /// a_matrix. anorm must be the original matrix's norm in the same norm ('1'/'O' or 'I'), so
        /// clange must run before cgetrf overwrites the matrix. work needs 2n entries and rwork 2n.
        /// For example, anorm 10 and an estimated inverse norm of 100 give rcond 0.001.
        /// </summary>
        [DllImport( "nmath_native_x86.dll", EntryPoint = "cgecon_", CallingConvention = CallingConvention.Cdecl )]
        static unsafe extern int Cgecon( char* a_norm, int* a_order, FloatComplex* a_matrix,
            int* lda, float* anorm, float* rcond, FloatComplex* work, float* rwork, int* info );

        /// <summary>
        /// Finds the minimum-norm least-squares solution by complete orthogonal factorization with
        /// column pivoting. Columns marked nonzero in jpvt move to the front, and jpvt returns the
        /// permutation. rank is the largest leading block whose estimated condition stays below
        /// 1/rcond. b needs ldb &gt;= max(m,n) because the n-row solution overwrites it. lwork = -1
        /// asks for the optimal workspace size in work[0].
        /// </summary>
        [DllImport( "nmath_native_x86.dll", EntryPoint = "cgelsy_", CallingConvention = CallingConvention.Cdecl )]
        static unsafe extern int Cgelsy( int* m, int* n, int* nrhs, FloatComplex* a, int* lda,
            FloatComplex* b, int* ldb, int* jpvt, float* rcond, int* rank, FloatComplex* work, int* lwork, float* rwork, int* info );

        /// <summary>
        /// Computes y := alpha*op(A)*x + beta*y for the m x n stored A. With trans 'N', x has n
        /// entries and y has m; with 'T' or 'C' these lengths swap.
        /// </summary>
        [DllImport( "nmath_native_x86.dll", EntryPoint = "cgemv_", CallingConvention = CallingConvention.Cdecl )]
        static unsafe extern int Cgemv( char* a_trans, int* a_m, int* a_n, FloatComplex* a_alpha, FloatComplex* a_a, int* a_lda,
            FloatComplex* a_x, int* a_incx, FloatComplex* a_beta, FloatComplex* a_y, int* a_incy );

        /// <summary>
        /// Factors P*A = L*U with partial pivoting in place: unit-lower L lies below the diagonal
        /// and U on and above it. ipiv is 1-based, so row i was swapped with row ipiv[i]-1 in C#
        /// terms. info &gt; 0 marks an exactly zero U(i,i); the factorization finishes, but a later
        /// solve or inverse would divide by zero.
        /// </summary>
        [DllImport( "nmath_native_x86.dll", EntryPoint = "cgetrf_", CallingConvention = CallingConvention.Cdecl )]
        static unsafe extern int Cgetrf( int* a_m, int* a_n, FloatComplex* a_a, int* a_lda, int* a_ipiv, int* a_info );

        /// <summary>
        /// Overwrites the getrf factors in a_a with the inverse, using the same ipiv. lwork = -1
        /// returns the optimal work size in a_work[0]; otherwise lwork must be at least n.
        /// </summary>
        [DllImport( "nmath_native_x86.dll", EntryPoint = "cgetri_", CallingConvention = CallingConvention.Cdecl )]
        static unsafe extern int Cgetri( int* a_n, FloatComplex* a_a, int* a_lda, int* a_ipiv,
            FloatComplex* a_work, int* a_lwork, int* a_info );

        /// <summary>
        /// Solves op(A)*X = B from a getrf factorization and its ipiv, overwriting B. Reusing one
        /// factorization for many right-hand sides avoids refactoring.
        /// </summary>
        [DllImport( "nmath_native_x86.dll", EntryPoint = "cgetrs_", CallingConvention = CallingConvention.Cdecl )]
        static unsafe extern int Cgetrs( char* a_trans, int* a_n, int* a_nrhs, FloatComplex* a_a,
            int* a_lda, int* a_ipiv, FloatComplex* a_b, int* a_ldb, int* a_info );

        /// <summary>
        /// Adds to the rdsum and rdscale estimates from an LU factorization with complete pivoting;
        /// ipiv holds the row swaps and jpiv the column swaps, and ijob picks how the right-hand
        /// side is chosen.
        /// </summary>
        [DllImport("nmath_native_x86.dll", EntryPoint = "clatdf_", CallingConvention = CallingConvention.Cdecl)]
        static unsafe extern int Clatdf( int* a_ijob, int* a_n, FloatComplex* a_Z, int* a_ldz, FloatComplex* a_rhs,
            float* a_rdsum, float* a_rdscale, int* a_ipiv, int* a_jpiv );

        /// <summary>
        /// Double reciprocal condition estimate from dgetrf factors. work needs 4n entries and
        /// iwork n, and anorm must come from dlange on the unfactored matrix.
        /// </summary>
        [DllImport("nmath_native_x86.dll", EntryPoint = "dgecon_", CallingConvention = CallingConvention.Cdecl)]
        static unsafe extern int Dgecon( char* a_norm, int* n, double* A, int* lda, double* anorm, double* rcond, double* work,
            int* iwork, int* info );

        /// <summary>
        /// Solves full-rank least-squares problems: QR for m &gt;= n and minimum-norm LQ for m &lt;
        /// n. b needs ldb &gt;= max(m,n). info &gt; 0 means a triangular factor has an exactly zero
        /// diagonal, so the matrix lacks full rank and no solution is computed.
        /// </summary>
        [DllImport("nmath_native_x86.dll", EntryPoint = "dgels_", CallingConvention = CallingConvention.Cdecl)]
        static unsafe extern int Dgels( char* a_trans, int* a_m, int* a_n, int* a_nrhs, double* a_a,
            int* a_lda, double* a_b, int* a_ldb, double* a_work, int* a_lwork, int* a_info );

        /// <summary>
        /// Least squares by SVD with divide and conquer. s receives the singular values in
        /// decreasing order; values at or below rcond*s[0] count as zero, and a negative rcond uses
        /// machine precision. rank reports how many values remain.
        /// </summary>
        [DllImport("nmath_native_x86.dll", EntryPoint = "dgelsd_", CallingConvention = CallingConvention.Cdecl)]
        static unsafe extern int Dgelsd( int* a_m, int* a_n, int* a_nhrs, double* a_a, int* a_lda,
            double* a_b, int* a_ldb, double* a_s, double* a_rcond, int* a_rank, double* a_work, int* a_lwork, int* a_iwork,
            int* a_info );

        /// <summary>
        /// SVD-based least squares without divide and conquer, so no integer workspace is needed;
        /// the first min(m,n) rows of a are overwritten with right singular vectors.
        /// </summary>
        [DllImport("nmath_native_x86.dll", EntryPoint = "dgelss_", CallingConvention = CallingConvention.Cdecl)]
        static unsafe extern int Dgelss( int* a_m, int* a_n, int* a_nhrs, double* a_a, int* a_lda,
            double* a_b, int* a_ldb, double* a_s, double* a_rcond, int* a_rank, double* a_work, int* a_lwork,
            int* a_info );

        /// <summary>
        /// Pivoted least-squares solver with no lwork argument, so no workspace query is possible;
        /// callers size work themselves.
        /// </summary>
        [DllImport("nmath_native_x86.dll", EntryPoint = "dgelsx_", CallingConvention = CallingConvention.Cdecl)]
        static unsafe extern int Dgelsx( int* a_m, int* a_n, int* a_nhrs, double* a_a, int* a_lda,
            double* a_b, int* a_ldb, int* a_jpvt, double* a_rcond, int* a_rank, double* a_work, int* a_info );

        /// <summary>
        /// Double form of the complete-orthogonal-factorization least-squares solver; unlike the
        /// complex forms, it needs no rwork.
        /// </summary>
        [DllImport( "nmath_native_x86.dll", EntryPoint = "dgelsy_", CallingConvention = CallingConvention.Cdecl )]
        static unsafe extern int Dgelsy( int* a_m, int* a_n, int* a_nrhs, double* a_a, int* a_lda,
            double* a_b, int* a_ldb, int* a_jpvt, double* a_rcond, int* a_rank, double* a_work, int* a_lwork, int* a_info );

        [DllImport( "nmath_native_x86.dll", EntryPoint = "dgemv_", CallingConvention = CallingConvention.Cdecl )]
        static unsafe extern int Dgemv( char* a_trans, int* a_m, int* a_n, double* a_alpha, double* a_a, int* a_lda,
            double* a_x, int* a_incx, double* a_beta, double* a_y, int* a_incy );

        /// <summary>
        /// Factors A = Q*R: R lies on and above the diagonal, and Q is kept as min(m,n) Householder
        /// reflectors below it, with their scalars in tau. dormqr needs this same a and tau to
        /// apply Q.
        /// </summary>
        [DllImport( "nmath_native_x86.dll", EntryPoint = "dgeqrf_", CallingConvention = CallingConvention.Cdecl )]
        static unsafe extern int Dgeqrf( int* a_m, int* a_n, double* a_a, int* a_lda,
            double* a_tau, double* a_work, int* a_lwork, int* a_info );

        /// <summary>
        /// Factors and solves in one call. a is left holding the LU factors and ipiv, so dgetrs or
        /// dgecon can reuse them, and b holds the solution.
        /// </summary>
        [DllImport("nmath_native_x86.dll", EntryPoint = "dgesv_", CallingConvention = CallingConvention.Cdecl)]
        static unsafe extern int Dgesv( int* a_n, int* a_nrhs, double* a_a, int* a_lda, int* a_ipiv,
            double* a_b, int* a_ldb, int* a_info );

        /// <summary>
        /// Computes A = U*S*V^T. jobu and jobvt each take 'A' for all vectors, 'S' for the first
        /// min(m,n), 'O' to overwrite a, or 'N' for none; both may not be 'O'. s gets min(m,n)
        /// values in decreasing order, and info &gt; 0 means the iteration did not converge.
        /// </summary>
        [DllImport("nmath_native_x86.dll", EntryPoint = "dgesvd_", CallingConvention = CallingConvention.Cdecl)]
        static unsafe extern int Dgesvd( char* a_jobu, char* a_jobvt, int* a_m, int* a_n, double* a_a,
            int* a_lda, double* a_s, double* a_u, int* a_ldu, double* a_vt, int* a_ldvt, double* a_work,
            int* a_lwork, int* a_info );

        /// <summary>
        /// Expert solver: fact 'N' factors into af/ipiv, 'F' reuses supplied factors, and 'E'
        /// equilibrates first. equed reports the scaling applied using r and c. The solution lands
        /// in x, not b. rcond and per-column ferr/berr bound the error. info = n+1 means rcond is
        /// below machine precision, but x is still computed.
        /// </summary>
        [DllImport("nmath_native_x86.dll", EntryPoint = "dgesvx_", CallingConvention = CallingConvention.Cdecl)]
        static unsafe extern int Dgesvx( char* a_fact, char* a_trans, int* a_n, int* a_nrhs, double* a_a,
            int* a_lda, double* a_af, int* a_ldaf, int* a_ipiv, char* a_equed, double* a_r, double* a_c,
            double* a_b, int* a_ldb, double* a_x, int* a_ldx, double* a_rcond, double* a_ferr, double* a_berr,
            double* a_work, int* a_iwork, int* a_info );

        /// <summary>
        /// Double LU with partial pivoting; a rectangular m x n input is allowed, and ipiv gets
        /// min(m,n) 1-based entries.
        /// </summary>
        [DllImport("nmath_native_x86.dll", EntryPoint = "dgetrf_", CallingConvention = CallingConvention.Cdecl)]
        static unsafe extern int Dgetrf( int* m, int* n, double* a, int* lda, int* ipiv, int* info );

        [DllImport("nmath_native_x86.dll", EntryPoint = "dgetri_", CallingConvention = CallingConvention.Cdecl)]
        static unsafe extern int Dgetri( int* n, double* a, int* lda, int* ipiv,
            double* work, int* lwork, int* info );

        /// <summary>
        /// Double solve from dgetrf factors; trans 'N', 'T' or 'C' selects A, its transpose or its
        /// conjugate transpose.
        /// </summary>
        [DllImport("nmath_native_x86.dll", EntryPoint = "dgetrs_", CallingConvention = CallingConvention.Cdecl)]
        static unsafe extern int Dgetrs( char* trans, int* n, int* nrhs, double* a,
            int* lda, int* ipiv, double* b, int* ldb, int* info );

        /// <summary>
        /// Solves a tridiagonal system given sub-diagonal dl (n-1), diagonal d (n) and
        /// super-diagonal du (n-1), all overwritten during elimination with partial pivoting. b
        /// becomes the solution, and info &gt; 0 marks an exactly zero pivot.
        /// </summary>
        [DllImport("nmath_native_x86.dll", EntryPoint = "dgtsv_", CallingConvention = CallingConvention.Cdecl)]
        static unsafe extern int Dgtsv( int* a_n, int* a_nrhs, double* a_dl, double* a_d,
            double* a_du, double* a_b, int* a_ldb, int* a_info );

        /// <summary>
        /// Expert tridiagonal solver. dlf, df, duf and du2 (n-2 entries) hold the factorization,
        /// computed when fact is 'N' and reused when it is 'F'. The solution goes to x, with rcond,
        /// ferr and berr as in dgesvx.
        /// </summary>
        [DllImport("nmath_native_x86.dll", EntryPoint = "dgtsvx_", CallingConvention = CallingConvention.Cdecl)]
        static unsafe extern int Dgtsvx( char* a_fact, char* a_trans, int* a_n, int* a_nrhs, double* a_dl,
            double* a_d, double* a_du, double* a_dlf, double* a_df, double* a_duf, double* a_du2, int* a_ipiv,
            double* a_b, int* a_ldb, double* a_x, int* a_ldx, double* a_rcond, double* a_ferr, double* a_berr,
            double* a_work, int* a_iwork, int* a_info );

        /// <summary>
        /// Returns a matrix norm chosen by a_norm: 'M' for the largest |a_ij|, '1'/'O' for the
        /// maximum column sum, 'I' for the maximum row sum, 'F'/'E' for Frobenius. For
        /// [[1,-2],[3,4]] these are 4, 6, 7 and sqrt(30). work is read only for 'I' and needs m
        /// entries.
        /// </summary>
        [DllImport("nmath_native_x86.dll", EntryPoint = "dlange_", CallingConvention = CallingConvention.Cdecl)]
        static unsafe extern double Dlange( char* a_norm, int* a_m, int* a_n, double* a_a,
            int* a_lda, double* a_work );

        /// <summary>
        /// Complex norm with a real result and a real workspace.
        /// </summary>
        [DllImport("nmath_native_x86.dll", EntryPoint = "clange_", CallingConvention = CallingConvention.Cdecl)]
        static unsafe extern float Clange( char* a_norm, int* a_m, int* a_n, FloatComplex* a_a,
            int* a_lda, float* a_work );

        [DllImport("nmath_native_x86.dll", EntryPoint = "zlange_", CallingConvention = CallingConvention.Cdecl)]
        static unsafe extern double Zlange( char* a_norm, int* a_m, int* a_n, DoubleComplex* a_a,
            int* a_lda, double* a_work );

        [DllImport( "nmath_native_x86.dll", EntryPoint = "dlatdf_", CallingConvention = CallingConvention.Cdecl )]
        static unsafe extern int Dlatdf( int* a_ijob, int* a_n, double* a_Z, int* a_ldz, double* a_rhs,
            double* a_rdsum, double* a_rdscale, int* a_ipiv, int* a_jpiv );

        /// <summary>
        /// Applies Q from dgeqrf to C in place: side 'L' gives Q*C, or Q^T*C with trans 'T', and
        /// 'R' multiplies from the right. k is the number of reflectors. Following Q^T*b with a
        /// triangular solve on R yields a least-squares solution. lwork = -1 queries the workspace
        /// size.
        /// </summary>
        [DllImport( "nmath_native_x86.dll", EntryPoint = "dormqr_", CallingConvention = CallingConvention.Cdecl )]
        static unsafe extern int Dormqr( char* a_side, char* a_trans, int* a_m, int* a_n,
            int* a_k, double* a_a, int* a_lda, double* a_tau, double* a_c, int* a_ldc, double* a_work,
            int* a_lwork, int* a_info );

        /// <summary>
        /// Real Sylvester solver. iwork needs m+n+2 entries, and pq returns the number of
        /// subsystems solved.
        /// </summary>
        [DllImport( "nmath_native_x86.dll", EntryPoint = "dtgsy2_", CallingConvention = CallingConvention.Cdecl )]
        static unsafe extern int Dtgsy2( char* a_trans, int* a_ijob, int* a_m, int* a_n,
            double* a_A, int* a_lda, double* a_B, int* a_ldb, double* a_C, int* a_ldc, double* a_D, int* a_ldd,
            double* a_E, int* a_lde, double* a_F, int* a_ldf, double* a_scale, double* a_rdsum, double* a_rdscal,
            int* a_iwork, int* a_pq, int* a_info );

        [DllImport("nmath_native_x86.dll", EntryPoint = "slange_", CallingConvention = CallingConvention.Cdecl)]
        static unsafe extern float Slange( char* a_norm, int* a_m, int* a_n, float* a_a,
            int* a_lda, float* a_work );

        [DllImport( "nmath_native_x86.dll", EntryPoint = "slatdf_", CallingConvention = CallingConvention.Cdecl )]
        static unsafe extern int Slatdf( int* a_ijob, int* a_n, float* a_Z, int* a_ldz, float* a_rhs,
            float* a_rdsum, float* a_rdscale, int* a_ipiv, int* a_jpiv );

        /// <summary>
        /// Single reciprocal condition estimate from sgetrf factors, with anorm taken from slange
        /// before factoring.
        /// </summary>
        [DllImport( "nmath_native_x86.dll", EntryPoint = "sgecon_", CallingConvention = CallingConvention.Cdecl )]
        static unsafe extern int Sgecon( char* a_norm, int* a_m, float* a_a, int* a_lda,
            float* a_anorm, float* rcond, float* work, int* a_iwork, int* a_info );

        /// <summary>
        /// Single least squares by complete orthogonal factorization, with the same jpvt, rank and
        /// workspace query rules as the complex form.
        /// </summary>
        [DllImport( "nmath_native_x86.dll", EntryPoint = "sgelsy_", CallingConvention = CallingConvention.Cdecl )]
        static unsafe extern int Sgelsy( int* m, int* n, int* nrhs, float* a, int* lda,
            float* b, int* ldb, int* jpvt, float* rcond, int* rank, float* work, int* lwork, int* info );

        [DllImport( "nmath_native_x86.dll", EntryPoint = "sgemv_", CallingConvention = CallingConvention.Cdecl )]
        static unsafe extern int Sgemv( char* a_trans, int* a_m, int* a_n, float* a_alpha, float* a_a, int* a_lda,
            float* a_x, int* a_incx, float* a_beta, float* a_y, int* a_incy );

        /// <summary>
        /// Single LU with partial pivoting; ipiv is 1-based.
        /// </summary>
        [DllImport("nmath_native_x86.dll", EntryPoint = "sgetrf_", CallingConvention = CallingConvention.Cdecl)]
        static unsafe extern int Sgetrf( int* a_m, int* a_n, float* a_a, int* a_lda, int* a_ipiv, int* a_info );

        /// <summary>
        /// Single inverse from sgetrf factors; lwork = -1 queries the size.
        /// </summary>
        [DllImport("nmath_native_x86.dll", EntryPoint = "sgetri_", CallingConvention = CallingConvention.Cdecl)]
        static unsafe extern int Sgetri( int* a_n, float* a_a, int* a_lda, int* a_ipiv,
            float* a_work, int* a_lwork, int* a_info );

        /// <summary>
        /// Single solve from sgetrf factors; B is overwritten.
        /// </summary>
        [DllImport("nmath_native_x86.dll", EntryPoint = "sgetrs_", CallingConvention = CallingConvention.Cdecl)]
        static unsafe extern int Sgetrs( char* a_trans, int* a_n, int* a_nrhs, float* a_a,
            int* a_lda, int* a_ipiv, float* a_b, int* a_ldb, int* a_info );

        [DllImport( "nmath_native_x86.dll", EntryPoint = "stgsy2_", CallingConvention = CallingConvention.Cdecl )]
        static unsafe extern int Stgsy2( char* a_trans, int* a_ijob, int* a_m, int* a_n,
            float* a_A, int* a_lda, float* a_B, int* a_ldb, float* a_C, int* a_ldc, float* a_D, int* a_ldd,
            float* a_E, int* a_lde, float* a_F, int* a_ldf, float* a_scale, float* a_rdsum, float* a_rdscal,
            int* a_iwork, int* a_pq, int* a_info );

        /// <summary>
        /// Divides element by element, c[i] = a[i]/b[i] for length entries; length is passed by
        /// pointer here. For example, a = [6, 1] and b = [3, 4] give c = [2, 0.25].
        /// </summary>
        [DllImport("nmath_native_x86.dll", EntryPoint = "vddiv", CallingConvention = CallingConvention.Cdecl)]
        static unsafe extern void Vddiv( int* length, double* a, double* b, double* c );

        /// <summary>
        /// Double-complex least squares by complete orthogonal factorization; rwork needs 2n
        /// entries.
        /// </summary>
        [DllImport( "nmath_native_x86.dll", EntryPoint = "zgelsy_", CallingConvention = CallingConvention.Cdecl )]
        static unsafe extern int Zgelsy( int* m, int* n, int* nrhs, DoubleComplex* a,
            int* lda, DoubleComplex* b, int* ldb, int* jpvt, double* rcond, int* rank, DoubleComplex* work, int* lwork, double* rwork, int* info );

        [DllImport( "nmath_native_x86.dll", EntryPoint = "ztgsy2_", CallingConvention = CallingConvention.Cdecl )]
        static unsafe extern int Ztgsy2( char* a_trans, int* a_ijob, int* m, int* n,
            DoubleComplex* a_A, int* lda, DoubleComplex* a_B, int* ldb, DoubleComplex* a_C, int* ldc, DoubleComplex* a_D,
            int* ldd, DoubleComplex* a_E, int* lde, DoubleComplex* a_F, int* ldf, double* scale, double* rdsum, double* rdscal, int* info );

        /// <summary>
        /// Double-complex condition estimate from zgetrf factors; work and rwork each need 2n
        /// entries.
        /// </summary>
        [DllImport( "nmath_native_x86.dll", EntryPoint = "zgecon_", CallingConvention = CallingConvention.Cdecl )]
        static unsafe extern int Zgecon( char* a_norm, int* a_order, DoubleComplex* a_matrix,
            int* lda, double* anorm, double* rcond, DoubleComplex* work, double* rwork, int* info );

        [DllImport( "nmath_native_x86.dll", EntryPoint = "zgemv_", CallingConvention = CallingConvention.Cdecl )]
        static unsafe extern int Zgemv( char* a_trans, int* a_m, int* a_n, DoubleComplex* a_alpha, DoubleComplex* a_a, int* a_lda,
            DoubleComplex* a_x, int* a_incx, DoubleComplex* a_beta, DoubleComplex* a_y, int* a_incy );

        /// <summary>
        /// Double-complex LU with partial pivoting in place.
        /// </summary>
        [DllImport("nmath_native_x86.dll", EntryPoint = "zgetrf_", CallingConvention = CallingConvention.Cdecl)]
        static unsafe extern int Zgetrf( int* a_m, int* a_n, DoubleComplex* a_a, int* a_lda,
            int* a_ipiv, int* a_info );

        /// <summary>
        /// Double-complex inverse from zgetrf factors.
        /// </summary>
        [DllImport("nmath_native_x86.dll", EntryPoint = "zgetri_", CallingConvention = CallingConvention.Cdecl)]
        static unsafe extern int Zgetri( int* a_n, DoubleComplex* a_a, int* a_lda, int* a_ipiv,
            DoubleComplex* a_work, int* a_lwork, int* a_info );

        /// <summary>
        /// Double-complex solve from zgetrf factors.
        /// </summary>
        [DllImport("nmath_native_x86.dll", EntryPoint = "zgetrs_", CallingConvention = CallingConvention.Cdecl)]
        static unsafe extern int Zgetrs( char* a_trans, int* a_n, int* a_nrhs,
            DoubleComplex* a_a, int* a_lda, int* a_ipiv, DoubleComplex* a_b, int* a_ldb, int* a_info );

        [DllImport("nmath_native_x86.dll", EntryPoint = "zlatdf_", CallingConvention = CallingConvention.Cdecl)]
        static unsafe extern int Zlatdf( int* a_ijob, int* a_n, DoubleComplex* a_Z, int* a_ldz, DoubleComplex* a_rhs,
            double* a_rdsum, double* a_rdscale, int* a_ipiv, int* a_jpiv );

        #endregion LAPACK

        #region VML

        /// <summary>
        /// Creates a random stream and writes its handle through a_stream. a_brng picks the basic
        /// generator and a_seed its start state, so the same pair repeats the same sequence. A zero
        /// return means success.
        /// </summary>
        [DllImport("nmath_native_x86.dll", EntryPoint = "vslNewStream", CallingConvention = CallingConvention.Cdecl)]
        static unsafe extern int VslNewStream( IntPtr* a_stream, int a_brng, uint a_seed );

        /// <summary>
        /// Fills r with a_n doubles uniform on [a, b) from the stream. This takes the handle value
        /// itself, unlike creation and deletion, which take the handle's address.
        /// </summary>
        [DllImport("nmath_native_x86.dll", EntryPoint = "vdRngUniform", CallingConvention = CallingConvention.Cdecl)]
        static unsafe extern int VdRngUniform( int a_method, void* a_stream, int a_n,
            double* r, double a, double b );

        /// <summary>
        /// Fills r with a_n normal draws of mean a and standard deviation sigma; a_method picks the
        /// transform.
        /// </summary>
        [DllImport("nmath_native_x86.dll", EntryPoint = "vdRngGaussian", CallingConvention = CallingConvention.Cdecl)]
        static unsafe extern int VdRngGaussian( int a_method, void* a_stream, int a_n,
            double* r, double a, double sigma );

        /// <summary>
        /// Releases the stream through the handle's address; afterwards the handle must not reach a
        /// generator call.
        /// </summary>
        [DllImport("nmath_native_x86.dll", EntryPoint = "vslDeleteStream", CallingConvention = CallingConvention.Cdecl)]
        static unsafe extern int VslDeleteStream( IntPtr* a_stream );

        #endregion VML
    }
}
