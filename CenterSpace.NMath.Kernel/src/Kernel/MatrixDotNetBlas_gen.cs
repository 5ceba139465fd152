using System;
using CenterSpace.NMath.Matrix;
using CenterSpace.NMath.Core;

namespace CenterSpace.NMath.Kernel
{
  /// <summary>
  /// .NET  implementation of <see cref="IMatrixKernel"/>.
  /// </summary>
  /// <remarks>
  /// <para>
  /// .NET implementation of the kernel class for
  /// the <see cref="FloatComplexMatrix"/> type.
  /// </para>
  /// </remarks>
  ///
  public partial class MatrixDotNetBlas : KernelBase, IMatrixKernel
  {
    #region LAPACK SVD Wrappers

    /// <summary>
    /// Computes the singular value decomposition (SVD) of a real general matrix.
    /// </summary>
    ///
    /// <param name="jobz">'n' or 'N' - no vectors are computed <br />
    /// 'a' or 'A' - all m columns of U and all n rows of V
    ///       are computed <br />
    /// 's' or 'S' - the first min(m,n) columns of U and the
    ///       first min(m,n) rows of V are computed
    /// </param>
    /// <param name="m">number of rows</param>
    /// <param name="n">number of columns</param>
    /// <param name="a">column order matrix</param>
    /// <param name="lda">the leading dimension of the matrix a</param>
    /// <param name="s">vector contianing the singular values</param>
    /// <param name="u">if JobU = 'A', u contains the m by m orthogonal matrix.
    /// If JobU = 'S', u = the first min(m,n) columns of U. if JobU = 'N', u is
    /// not referenced.</param>
    /// <param name="ldu">the leading dimension of the matrix u</param>
    /// <param name="vt">if JobVT = 'A', VT contains the N by N orthogonal matrix V'.
    ///        If JobVT = 'S', VT = the first min(m,n) rows of V'.
    ///        If JobVT = 'N', VT is not referenced.</param>
    /// <param name="ldvt">leading dimension of matrix vt</param>
    /// <returns><c>0</c> for success, or <c>-i</c>, where <c>i</c> is the <c>i</c>-th
    /// argument descriptor.</returns>
    public unsafe int SVDFromGeneralDC(char jobz, int m, int n,
      DoubleDataBlock a, int lda, DoubleDataBlock s, DoubleDataBlock u,
      int ldu, DoubleDataBlock vt, int ldvt)
    {
      // The divide-and-conquer driver takes 8*min(m,n) integers; for m = 5, n = 3 that is 24. If m
      // or n is 0 the array is empty and pinning iwork[0] throws, so both must be at least 1.
      int[] iwork = new int[Math.Min(m, n)*8];

      // Every block is pinned at its offset, so each must have an element there even when the
      // routine will not read it. This includes u and vt when jobz is 'N'.
      fixed (double* mp = &vt.Data[vt.Offset])
      fixed (double* up = &u.Data[u.Offset])
      fixed (double* ap = &a.Data[a.Offset])
      fixed (double* sp = &s.Data[s.Offset])
      fixed (int* iwp = &iwork[0])
      {
        // When no vectors are requested, u and vt are not referenced, but their leading dimensions
        // must still be at least 1. Forcing 1 lets callers pass 0 here.
        if (jobz == 'N' || jobz == 'n')
        {
          ldu  = 1;
          ldvt = 1;
        }

        // This first call is a workspace query. With lwork = -1 the native routine only writes the
        // optimal work length into work[0] and does not decompose. The call below does the actual
        // work, and only its info is returned.
        Int32 lwork = -1;
        double[] work = new double[1];
        Int32 info;

        fixed(double* wp = work)
          SingularValueDecomposition(&jobz, &m, &n, ap, &lda, sp, up, &ldu, mp, &ldvt, wp, &lwork,
            iwp, &info);

        // optimal value
        lwork = (Int32) work[0];
        // The query reports the length as a double holding a whole number, so the cast gives the
        // exact count.
        work  = new double[lwork];

        fixed(double* wp = work)
          SingularValueDecomposition(&jobz, &m, &n, ap, &lda, sp, up, &ldu, mp, &ldvt, wp, &lwork,
            iwp, &info);

        return info;
      }
    }

    /// <summary>
    /// Computes the singular value decomposition (SVD) of a real general matrix.
    /// </summary>
    ///
    /// <param name="jobu">
    /// 'A' - all m columns of U are returned in array u <br />
    /// 'Q' - the first q columns of U are returned in the array u, where q is
    ///       the minimum of m on n <br />
    /// 'N' - no columns of U are computed
    /// </param>
    /// <param name="jobvt">
    /// 'A' - all n rows of V' are returned in the array vt <br />
    /// 'Q' - the first q rows of V' are returned in the array vt, where q is
    ///       the minimum of m on n
    /// </param>
    /// <param name="m">number of rows</param>
    /// <param name="n">number of columns</param>
    /// <param name="a">column order matrix</param>
    /// <param name="lda">the leading dimension of the matrix a</param>
    /// <param name="s">vector contianing the singular values</param>
    /// <param name="u">if JobU = 'A', u contains the m by m orthogonal matrix.
    /// If JobU = 'S', u = the first min(m,n) columns of U. if JobU = 'N', u is
    /// not referenced.</param>
    /// <param name="ldu">the leading dimension of the matrix u</param>
    /// <param name="vt">if JobVT = 'A', VT contains the N by N orthogonal matrix V'.
    ///        If JobVT = 'S', VT = the first min(m,n) rows of V'.
    ///        If JobVT = 'N', VT is not referenced.</param>
    /// <param name="ldvt">leading dimension of matrix vt</param>
    /// <returns><c>0</c> for success, or <c>-i</c>, where <c>i</c> is the <c>i</c>-th
    /// argument descriptor.</returns>
    public unsafe int SVDFromGeneral(char jobu, char jobvt, int m, int n,
      DoubleDataBlock a, int lda, DoubleDataBlock s,
      DoubleDataBlock u, int ldu, DoubleDataBlock vt, int ldvt)
    {
      fixed (double* up = &u.Data[u.Offset])
      fixed (double* vtp = &vt.Data[vt.Offset])
      fixed (double* ap = &a.Data[a.Offset])
      fixed (double* sp = &s.Data[s.Offset])
      {
        // With 'N' or 'O' the u array is not referenced, since 'O' writes the vectors into a
        // instead. Its leading dimension must still be at least 1.
        if (jobu == 'N' ||jobu == 'n' ||jobu == 'o' || jobu == 'O')
          ldu  = 1;

        // The same rule applies to vt: with 'N' or 'O' it is not referenced, but ldvt must be at
        // least 1.
        if(jobvt == 'N' ||jobvt == 'n' ||jobvt == 'o' || jobvt == 'O')
          ldvt = 1;

        // Workspace query: with lwork = -1 only the optimal length is written to work[0]. The info
        // from this call is overwritten by the second call.
        Int32 lwork = -1;
        Int32 info;
        double[] work = new double[1];

        fixed(double* wp = work)
          SingularValueDecompositionBridged(&jobu, &jobvt, &m, &n, ap, &lda, sp, up, &ldu, vtp, &ldvt,
            wp, &lwork, &info);

        // optimal value
        lwork = (Int32) work[0];
        work = new double[lwork];

        // The second call runs the decomposition with the queried length.
        fixed(double* wp = &work[0])
          SingularValueDecompositionBridged(&jobu, &jobvt, &m, &n, ap, &lda, sp, up, &ldu, vtp, &ldvt,
            wp, &lwork, &info);

        return info;
      }
    }
    #endregion

    #region LAPACK Gen Singular Value Decomposition

    /// <summary>
    /// Computes the generalized singular value decomposition (GSVD)
    /// of a real matrix pair (A,B).
    /// </summary>
    ///
    /// <remarks>
    /// GGSVD2 computes the generalized singular value decomposition
    /// (GSVD) of an M-by-N real matrix A and P-by-N real matrix B:
    ///
    /// U'*A*Q = D1*( 0 R ),    V'*B*Q = D2*( 0 R )
    ///
    /// where U, V and Q are orthogonal matrices, and Z' is the transpose of Z.  Let K+L = the effective numerical
    ///
    /// rank of the matrix (A',B')', then R is a K+L-by-K+L nonsingular upper
    /// triangular matrix, D1 and D2 are M-by-(K+L) and P-by-(K+L) "diagonal"
    /// matrices and of the following structures, respectively:
    ///
    /// If M-K-L >= 0,
    ///
    ///                     K  L
    ///        D1 =     K ( I  0 )
    ///                 L ( 0  C )
    ///             M-K-L ( 0  0 )
    ///
    ///                   K  L
    ///        D2 =   L ( 0  S )
    ///             P-L ( 0  0 )
    /// <pre>
    ///                 N-K-L  K    L
    ///   ( 0 R ) =   K (  0   R11  R12 )
    ///               L (  0    0   R22 )
    /// </pre>
    /// where <br />
    ///   C = diag( ALFA(K+1), ... , ALFA(K+L) ),  <br />
    ///   S = diag( BETA(K+1), ... , BETA(K+L) ),  <br />
    ///   C**2 + S**2 = I. <br />
    ///
    /// R is stored in A(1:K+L,N-K-L+1:N) on exit.
    ///
    /// If M-K-L < 0,
    ///
    /// <pre>
    ///                K M-K K+L-M
    ///     D1 =   K ( I  0    0   )
    ///          M-K ( 0  C    0   )
    /// </pre>
    ///
    /// <pre>
    ///                  K M-K K+L-M
    ///     D2 =   M-K ( 0  S    0  )
    ///           K+L-M ( 0  0    I  )
    ///             P-L ( 0  0    0  )
    ///
    ///                N-K-L  K   M-K  K+L-M
    /// ( 0 R ) =     K ( 0    R11   R12  R13  )
    ///             M-K ( 0     0    R22  R23  )
    ///           K+L-M ( 0     0     0   R33  )
    /// </pre>
    /// where <br />
    /// C = diag( ALFA(K+1), ... , ALFA(M) ), <br />
    /// S = diag( BETA(K+1), ... , BETA(M) ), <br />
    /// C**2 + S**2 = I. <br />
    ///
    /// R = ( R11 R12 R13 ) is stored in A(1:M, N-K-L+1:N), and R33 is stored in
    ///     (  0  R22 R23 )
    ///     (  0   0  R33 )
    /// in B(M-K+1:L,N+M-K-L+1:N).
    /// </remarks>
    ///
    /// <param name="jobu">'U' - compute U; <br />
    /// 'N' - don't compute U</param>
    /// <param name="jobv">'V' - compute V; <br />
    /// 'N' - don't compute V</param>
    /// <param name="jobq">'Q' - compute Q; <br />
    /// 'N' - don't compute Q</param>
    /// <param name="m">rows in matrix a</param>
    /// <param name="n">cols in matrices a and b</param>
    /// <param name="p">rows in matrix b</param>
    /// <param name="k">computed on exit; see remarks</param>
    /// <param name="l">computed on exit; see remarks</param>
    /// <param name="a">double array containing the matrix to decompose in column
    /// order form</param>
    /// <param name="b">double array containing the second matrix, q in column
    /// order form</param>
    /// <param name="lda">leading dimension of a</param>
    /// <param name="ldb">leading dimension of b</param>
    /// <param name="ldu">leading dimension of u</param>
    /// <param name="ldv">leading dimension of v</param>
    /// <param name="ldq">leading dimension of q</param>
    /// <param name="alpha">double array of dimension n that holds the diagonal
    /// entries of matrix c on exit</param>
    /// <param name="beta">double array of dimension n that holds the diagonal
    /// entries of matrix s on exit</param>
    /// <param name="u">double array of dimension ldu = m containing the
    /// orthogonal matrix U</param>
    /// <param name="v">doubole array of dimension ldv = p containing the
    /// orthogonal matrix V</param>
    /// <param name="q">double array of dimension ldq = N containing the
    /// orthogonal matrix Q</param>
    /// <returns>0 = succeed <br />
    /// -i = argument i had an illegal value</returns>
    public unsafe int GeneralizedSVD(char jobu, char jobv, char jobq, int m,
      int n, int p, double[] a, double[] b, int lda, int ldb, int ldu,
      int ldv, int ldq, ref int k, ref int l,
      double[] alpha, double[] beta, double[] u, double[] v, double[] q)
    {
      // The workspace is max(3n, m, p) + n doubles. For m = 5, n = 3, p = 4 that is max(9, 5, 4) +
      // 3 = 12.
      Int32 lwork = Math.Max(3*n, Math.Max(m,p)) + n;
      double[] work = new double[lwork];
      // max(1, n) keeps iwork non-empty, so iwork[0] can still be pinned when n is 0.
      Int32[] iwork = new Int32[Math.Max(1,n)];
      // Every array is pinned at element 0. So a, b, u, v, q, alpha and beta must each be
      // non-empty even when the matching job flag skips that output.
      fixed (double* wp = &work[0],
                   mp = &a[0],
                   mmp = &b[0],
                   up = &u[0],
                   vp = &v[0],
                   qp = &q[0],
                   apb = &alpha[0],
                   bapb = &beta[0])
      {
        Int32 info = 0;
        // k and l are pinned through their ref parameters, so the native routine writes K and L
        // directly into the caller's variables.
        fixed(int* kp = &k, lp = &l, iwp = &iwork[0])
        {
          DoubleGeneralizedSVD(&jobu, &jobv, &jobq, &m, &n, &p, kp, lp,
            mp, &lda, mmp, &ldb, apb, bapb, up, &ldu, vp, &ldv, qp, &ldq,
            wp, iwp, &info);
        }

        return info;
      }
    }
    #endregion

    #region LAPACK Packed Matrix Solvers

    /// <summary>
    /// Solves a real packed upper triangular system of linear equations with a unit
    /// triangular coefficient matrix.
    /// </summary>
    ///
    /// <param name="n">Order of the matrix.</param>
    /// <param name="nrhs">Number of right-hand sides to solve.</param>
    /// <param name="ap">Packed matrix internal array.</param>
    /// <param name="b">Right-hand side internal array data.</param>
    /// <param name="ldb">Leading dimension of the right-hand side matrix.</param>
    ///
    /// <returns>
    /// The value <c>0</c> for success, or <c>-i</c>, where <c>i</c> is the
    /// <c>i</c>-th argument descriptor.
    /// </returns>
    public unsafe int SolvePackedUpperTriSystem(int n, int nrhs,
      DoubleDataBlock ap, DoubleDataBlock b, int ldb)
    {
      fixed (double* ap_p = &ap.Data[ap.Offset])
      fixed (double* b_p = &b.Data[b.Offset])
      {
        char unit_tri = 'U';
        char trans = 'N';
        char uplo = 'N';
        Int32 info;

        SolveTriangularPacked(&unit_tri, &trans, &uplo, &n, &nrhs, ap_p, b_p, &ldb, &info);

        return info;
      }
    }
    /// <summary>
    /// Solves a real packed lower triangular system of linear equations with a unit
    /// triangular coefficient matrix.
    /// </summary>
    ///
    /// <param name="n">Order of the matrix.</param>
    /// <param name="nrhs">Number of right-hand sides to solve.</param>
    /// <param name="ap">Packed matrix internal array.</param>
    /// <param name="b">Right-hand side internal array data.</param>
    /// <param name="ldb">Leading dimension of the right-hand side matrix.</param>
    ///
    /// <returns>
    /// The value <c>0</c> for success, or <c>-i</c>, where <c>i</c> is the
    /// <c>i</c>-th argument descriptor.
    /// </returns>
    public unsafe int SolvePackedLowerTriSystem(int n, int nrhs,
      DoubleDataBlock ap, DoubleDataBlock b, int ldb)
    {
      fixed (double* ap_p = &ap.Data[ap.Offset])
      fixed (double* b_p = &b.Data[b.Offset])
      {
        char uplo = 'U';
        char trans = 'T';
        char unit_tri = 'N';
        Int32 info;

        SolveTriangularPacked(&uplo, &trans, &unit_tri, &n, &nrhs, ap_p, b_p, &ldb, &info);

        return info;
      }
    }
    /// <summary>
    /// Implements inverse for a periodic real packed upper triangular system.
    /// </summary>
    ///
    /// <param name="n">Order of the matrix (the number of rows).</param>
    /// <param name="ap">Packed array containing matrix data.</param>
    ///
    /// <returns>
    /// Status code. The value <c>0</c> for success, or <c>-i</c>, where <c>i</c> is the
    /// <c>i</c>-th argument descriptor.
    /// </returns>
    public unsafe int InverseOfPackedUpperTriSystem(int n, DoubleDataBlock ap)
    {
      fixed (double* ap_p = &ap.Data[ap.Offset])
      {
        char uplo = 'U';
        char diag = 'N';

        Int32 info;
        // The inverse overwrites ap in place.
        InvertPackedTriangular(&uplo, &diag, &n, ap_p, &info);

        return info;
      }
    }
    /// <summary>
    /// Implements inverse for a periodic real packed lower triangular system.
    /// </summary>
    ///
    /// <param name="n">Order of the matrix (the number of rows).</param>
    /// <param name="ap">Packed array containing matrix data.</param>
    ///
    /// <returns>
    /// Status code. The value <c>0</c> for success, or <c>-i</c>, where <c>i</c> is the
    /// <c>i</c>-th argument descriptor.
    /// </returns>
    public unsafe int InverseOfPackedLowerTriSystem(int n, DoubleDataBlock ap)
    {
      fixed (double* ap_p = &ap.Data[ap.Offset])
      {
        char uplo = 'U';
        char diag = 'N';

        Int32 info;
        // The inverse overwrites ap in place.
        InvertPackedTriangular(&uplo, &diag, &n, ap_p, &info);

        return info;
      }
    }
    /// <summary>
    /// Estimates the condition number of a packed real lower triangular matrix.
    /// </summary>
    ///
    /// <param name="norm">Norm type (<c>'o'</c> = one-norm;<c>'i'</c> = infinity-norm.</param>
    /// <param name="n">Number of rows and columns in the matrix.</param>
    /// <param name="ap">Packed internal matrix array.</param>
    ///
    /// <returns>
    /// If the return status is zero, the reciprocal of the condition number; otherwise
    /// <c>i</c>, where <c>i</c> is the <c>i</c>-th argument descriptor.
    /// </returns>
    public unsafe double ConditionNumOfPackedLowerTriMat(char norm, int n,
      DoubleDataBlock ap)
    {
      // This allocates 3n doubles and n integers of workspace. With n = 0 both arrays are empty
      // and pinning their first element throws, so n must be at least 1.
      double[] work = new double[3*n];
      Int32[] iwork = new Int32[n];
      fixed (double* ap_p = &ap.Data[ap.Offset])
      fixed (double* work_p = &work[0])
      fixed (int* iwork_p = &iwork[0])
      {
        char uplo = 'U';
        char unitdiag = 'N';

        Int32 info;
        double rcond;
        PackedTriangularConditionNumber(&norm, &uplo, &unitdiag, &n, ap_p, &rcond, work_p, iwork_p, &info);

        // A negative status is returned negated, as the positive index of the rejected argument,
        // in place of rcond.
        if (info < 0)
          return ((double)(-info));

        return rcond;
      }
    }
    /// <summary>
    /// Estimates the condition number of a packed real upper triangular matrix.
    /// </summary>
    ///
    /// <param name="norm">Norm type (<c>'o'</c> = one-norm;<c>'i'</c> = infinity-norm.</param>
    /// <param name="n">Number of rows and columns in the matrix.</param>
    /// <param name="ap">Packed internal matrix array.</param>
    ///
    /// <returns>
    /// If the return status is zero, the reciprocal of the condition number; otherwise
    /// <c>i</c>, where <c>i</c> is the <c>i</c>-th argument descriptor.
    /// </returns>
    public unsafe double ConditionNumOfPackedUpperTriMat(char norm, int n,
      DoubleDataBlock ap)
    {
      // This allocates 3n doubles and n integers of workspace. n must be at least 1 so their first
      // elements can be pinned.
      double[] work = new double[3*n];
      Int32[] iwork = new Int32[n];
      fixed (double* ap_p = &ap.Data[ap.Offset])
      fixed (double* work_p = &work[0])
      fixed (int* iwork_p = &iwork[0])
      {
        char uplo = 'U';
        char unitdiag = 'N';

        Int32 info;
        double rcond;
        PackedTriangularConditionNumber(&norm, &uplo, &unitdiag, &n, ap_p, &rcond, work_p, iwork_p, &info);

        // A negative status is returned negated, as the positive index of the rejected argument,
        // in place of rcond.
        if (info < 0)
          return ((double)(-info));

        return rcond;
      }
    }
    #endregion

    #region LAPACK Eigendecomposition
    /// <summary>
    /// Computes the eigenvalues and, optionally, the right and/or left eigenvectors of a complex
    /// general matrix.
    /// </summary>
    ///
    /// <param name="jobvl">
    /// <c>'N'</c> - left eigenvectors of A are not computed; <br />
    /// <c>'V'</c> - left eigenvectors of A are computed;
    /// </param>
    /// <param name="jobvr">
    /// <c>'N'</c> - right eigenvectors of A are not computed;<br />
    /// <c>'V'</c> - right eigenvectors of A are computed.
    /// </param>
    /// <param name="n">
    /// Order of the matrix.
    /// </param>
    /// <param name="a">
    /// Matrix internal array.
    /// </param>
    /// <param name="lda">
    /// Leading dimension of the matrix
    /// </param>
    /// <param name="w">
    /// On exit, contains the computed eigenvalues.
    /// </param>
    /// <param name="vl">
    /// On exit, contains the computed left eigenvectors.
    /// </param>
    /// <param name="ldvl">
    /// Leading dimension of vl.
    /// </param>
    /// <param name="vr">
    /// On exit, contains the computed right eigenvectors.
    /// </param>
    /// <param name="ldvr">
    /// Leading dimension of vr.
    /// </param>
    /// <returns>
    /// Returns the status code. The value <c>0</c> for success, or <c>-i</c>, where
    /// <c>i</c> is the <c>i</c>-th argument descriptor. A postive value indicates
    /// failure to compute eigenvalues.
    /// </returns>
    public unsafe int EigDecompNoPreCondition(char jobvl, char jobvr, int n,
      FloatComplexDataBlock a, int lda, FloatComplexDataBlock w,
      FloatComplexDataBlock vl, int ldvl, FloatComplexDataBlock vr, int ldvr)
    {
      // 2n+1 rather than 2n keeps work non-empty when n is 0, so work[0] can be pinned.
      int lwork = 2*n + 1;
      FloatComplex[] work = new FloatComplex[lwork];

      // The same +1 keeps rwork pinnable when n is 0.
      float[] rwork = new float[2*n + 1];

      int info;

      fixed(FloatComplex* ap = &a.Data[a.Offset],
                          wp = &w.Data[w.Offset],
                          vrp = &vr.Data[vr.Offset],
                          vlp = &vl.Data[vl.Offset],
                          work_ptr = &work[0])
      fixed(float* rwork_ptr = &rwork[0])
      {
        ComplexEigenDriver(&jobvl, &jobvr, &n, ap, &lda, wp, vlp, &ldvl, vrp, &ldvr, work_ptr,
          &lwork, rwork_ptr, &info);

        // do appropriate arrays shifting for Q eigenvalue wrapper
        if (info < 0)
          return info;

        if (info > 0)
        {
          int m = info;
          int target = w.Offset + m;
          for(int i=0; i<n - m; ++i)
          {
            w.Data[w.Offset + i] = w.Data[target + i];
          }

          return (n - (m+1) + 1);
        }

        return info;
      }
    }

    /// <summary>
    /// Computes the eigenvalues and, optionally, the left and/or right eigenvectors of a complex
    /// general pair of matrices plus optionally reciprocal condition numbers for eigenvalues and
    /// eigenvectors.
    /// </summary>
    ///
    /// <param name="balance">
    /// Specifies whether to balance the matrix (and in which order):
    /// <list type="bullet">
    ///  <item>'N': Do not diagonally scale or permute.</item>
    ///  <item>'P': Perform permutations to make the matrix more nearly triangular.</item>
    ///  <item>'S': Diagonally scale the matrix, i.e., replace A by inv(D)*A*D.</item>
    ///  <item>'B': Both diagonally scale and permute A.</item>
    /// </list>
    /// </param>
    /// <param name="jobvl">
    /// <list type="bullet">
    ///  <item>'N': Left eigenvectors of A are not computed.</item>
    ///  <item>'V': Left eigenvectors of A are computed.</item>
    /// </list>
    /// </param>
    /// <param name="jobvr">
    /// <list type="bullet">
    ///  <item>'N': Right eigenvectors of A are not computed.</item>
    ///  <item>'V': Right eigenvectors of A are computed.</item>
    /// </list>
    ///</param>
    /// <param name="sense">
    /// <list type="bullet">
    ///  <item>'N': None are computed;</item>
    ///  <item>'E': Computed for eigenvalues only;</item>
    ///  <item>'V': Computed for right eigenvectors only;</item>
    ///  <item>'B': Computed for eigenvalues and right eigenvectors.</item>
    /// </list>
    /// If <c>'E'</c> or <c>'B'</c>, both left and right eigenvectors must be computed.
    /// </param>
    /// <param name="n">Order of the matrix.</param>
    /// <param name="a">Matrix internal array. Data is destroyed on exit.</param>
    /// <param name="lda">Leading dimension of the matrix.</param>
    /// <param name="w">On exit, contains the computed eigenvalues.</param>
    /// <param name="vl">Contains left eigenvectors on exit.</param>
    /// <param name="ldvl">Leading dimension of the matrix vl.</param>
    /// <param name="vr">Contains right eigenvectors on exit.</param>
    /// <param name="ldvr">Leading dimension of the matrix vr.</param>
    /// <param name="rconde">On exit, contains the reciprocal condition numbers
    /// for the eigenvalues if requested in sense.</param>
    /// <param name="rcondv">On exit, contains the reciprocal condition numbers
    /// for the right eigenvectors, if requested in sense.</param>
    ///
    /// <returns>
    /// Status code is returned. The value <c>0</c> for success, <c>-i</c>, where
    /// <c>i</c> is the <c>i</c>-th argument descriptor, positive value if failed to compute
    /// eigenvalues.
    /// </returns>
    public unsafe int GeneralEigDecomp(char balance, char jobvl, char jobvr, char sense,
      int n, FloatComplexDataBlock a, int lda, FloatComplexDataBlock w,
      FloatComplexDataBlock vl, int ldvl, FloatComplexDataBlock vr, int ldvr,
      FloatDataBlock rconde, FloatDataBlock rcondv)
    {
      // 2(n+1) is at least 2, so rwork can be pinned for any n of 0 or more.
      int lwork = 2*(n+1);
      float[] rwork = new float[lwork];

      int ilo;
      int ihi;
      // scale has exactly n entries and its first element is pinned below, so n must be at least
      // 1.
      float[] scale = new float[n];
      float abnrm;
      int info;

      fixed (FloatComplex* ap = &a.Data[a.Offset],
                           wp = &w.Data[w.Offset],
                           vrp = &vr.Data[vr.Offset],
                           vlp = &vl.Data[vl.Offset])
      fixed (float* rcondep = &rconde.Data[rconde.Offset],
                    rcondvp = &rcondv.Data[rcondv.Offset],
                    rwork_ptr = &rwork[0],
                    scale_ptr = &scale[0])
      {
        ComplexEigenExpertDriver(&balance, &jobvl, &jobvr, &sense, &n, ap, &lda, wp,
          vlp, &ldvl, vrp, &ldvr, &ilo, &ihi, scale_ptr, &abnrm, rcondep, rcondvp,
          rwork_ptr, &info);

        // do appropriate arrays shifting for Q eigenvalue wrapper
        if (info < 0)
          return info;

        if (info > 0)
        {
          int m = w.Offset + info;
          int target = w.Offset + ilo - 1;
          for(int i=0; i<n - info; ++i)
          {
            w.Data[target + i] = w.Data[m + i];
          }

          return ilo - 1 + n - info;
        }
        return info;
      }
    }
    /// <summary>
    /// Computes all the eigenvalues, and optionally, the eigenvectors of a complex
    /// Hermitian matrix A stored in packed format.
    /// </summary>
    ///
    /// <param name="jobz">
    /// <c>'N'</c> - compute eigenvalues only;<br />
    /// <c>'V'</c> - compute eigenvalues and eigenvectors.
    /// </param>
    /// <param name="range">
    /// <c>'A'</c> - all eigenvalues will be found;<br />
    /// <c>'V'</c> - all eigenvalues in the half-open interval (vl,vu]
    /// will be found;<br />
    /// (vl,vu) - the interval to search for eigenvalues. Eigenvalues found
    /// will be in this interval.
    /// </param>
    /// <param name="n">Order of the matrix.</param>
    /// <param name="ap">Upper triangular part of the matrix A.</param>
    /// <param name="vl">Lower bound of the interval to be searched for
    /// eigenvalues.</param>
    /// <param name="vu">Upper bound of the interval to be searched for
    /// eigenvalues.</param>
    /// <param name="il">
    /// If range = <c>'I'</c>, the index of the smallest eigenvalue to be
    /// returned.
    /// </param>
    /// <param name="iu">
    /// If range = <c>'I'</c>, the index of the largest eigenvalue to be
    /// returned.
    /// </param>
    /// <param name="abstol">
    /// The absolute error tolerance for the eigenvalues. An approximate
    /// eigenvalue is accepted as converged when it is determined to lie in
    /// an interval [a,b] of width less than or equal to :<br />
    /// <c>abstol + eps * max( |a|,|b| ),</c><br />
    /// where eps is the machine precision. If abstol is less
    /// than or equal to zero, then eps*norm(T) will be used
    /// in its place.
    /// </param>
    /// <param name="w">
    /// On normal exit, the first m entries contain the selected eigenvalues
    /// of the matrix T in ascending order.
    /// </param>
    /// <param name="z">
    /// On normal exit, the first m columns of Z contain the orthonormal
    /// eigenvectors of the matrix T corresponding
    /// to the selected eigenvalues, with the i-th column of z holding the
    /// eigenvector associated with w[i]. If an eigenvector fails to converge,
    /// then that column of z contains the latest approximation to the eigenvector,
    /// and the index of the eigenvector is returned in ifail.
    /// </param>
    /// <param name="ldz">
    /// Leading dimension of the matrix z.
    /// </param>
    /// <param name="ifail">
    /// If jobz = <c>'V'</c>, then if info = 0, the first m elements of ifail are
    /// zero; if info > 0, then ifail contains the indices of eigenvalues that
    /// failed to converge.
    /// </param>
    public unsafe int SymmetricPackedEigDecomp(char jobz, char range,
      int n, FloatComplexDataBlock ap, float vl, float vu, int il, int iu,
      float abstol, FloatDataBlock w, FloatComplexDataBlock z, int ldz,
      Int32[] ifail)
    {
      // This allocates 5n integers for iwork and 7n floats for rwork. Both are pinned at element
      // 0, so n must be at least 1.
      int lrwork = 5*n;
      int[] iwork = new int[lrwork];

      int lwork = 7*n;
      float[] rwork = new float[lwork];

      int info;
      int m;
      // 'U' means ap holds the upper triangle in packed column order.
      char uplo = 'U';

      // ifail and w are pinned at their first element, so each needs at least one entry even when
      // jobz is 'N'.
      fixed(FloatComplex* ap_ptr = &ap.Data[ap.Offset],
                          z_ptr = &z.Data[z.Offset])
      fixed(float* rwork_ptr = &rwork[0],
                   w_ptr = &w.Data[w.Offset])
      fixed(Int32* ifail_ptr = &ifail[0],
                   iwork_ptr = &iwork[0])
      {
        HermitianPackedEigenExpert(&jobz, &range, &uplo, &n, ap_ptr, &vl, &vu, &il, &iu, &abstol,
          &m, w_ptr, z_ptr, &ldz, rwork_ptr, iwork_ptr, ifail_ptr, &info);
      }
      return info;
    }
    #endregion

    #region Misc LAPACK Methods

    /// <summary>
    /// Implements product of an complex upper triangular matrix and a vector.
    /// </summary>
    ///
    /// <param name="n">Order of matrix a (order of matrix x)</param>
    /// <param name="ap">Packed array containing matrix data.</param>
    /// <param name="x">Array containing second matrix data.</param>
    /// <param name="incx">The increment of array x.</param>
    public unsafe void UpperTriangularProduct(int n, FloatComplexDataBlock ap,
      FloatComplexDataBlock x, int incx)
    {
      char uplo = 'U';
      char trans = 'N';
      char unit_tri = 'N';

      // x is pinned at the offset returned by AdjustVectorOffset, not at x.Offset. The product
      // overwrites x in place.
      int newOffset = DotNetBlas.AdjustVectorOffset(n, incx, x.Offset);

      fixed (FloatComplex* xp = &x.Data[newOffset], ap_p = &ap.Data[ap.Offset])
      {
        ComplexTriangularPackedMultiply(&uplo, &trans, &unit_tri, &n, ap_p, xp, &incx);
      }
    }

    /// <summary>
    /// On exit, imag(m[i,i]) = 0 for 0 &lt;= i &lt; n
    /// <br />Packed array.<br />
    /// </summary>
    /// <param name="n">Order</param>
    /// <param name="m">Array</param>
    /// <param name="incm">Array increment value</param>
    public unsafe void PackedMakeDiagonalReal(int n, FloatComplexDataBlock m, int incm)
    {
      fixed (FloatComplex* mp = &m.Data[m.Offset])
      {
        FloatComplex* mptr = mp;
        for (int i = 0; i < n; ++i)
        {
          mptr->Imag = 0;
          // In upper packed column order the diagonal of column i sits at index i*(i+3)/2, so the
          // step to the next diagonal is i+2 elements. For n = 4 the diagonals are at 0, 2, 5 and
          // 9. Multiplying by incm keeps the same walk over strided data. After the last pass the
          // pointer has moved past the final diagonal, but nothing is read there.
          mptr += ((i + 2)*incm);
        }
      }
    }

    /// <summary>
    /// On exit, imag(m[i,i]) = 0 for 0 &lt;= i &lt; n
    /// <br />Banded array.<br />
    /// </summary>
    /// <param name="n">Order</param>
    /// <param name="m">Array</param>
    /// <param name="incm">Array increment value</param>
    /// <param name="hb">Half bandwidth</param>
    public unsafe void BandedMakeDiagonalReal(int n, FloatComplexDataBlock m, int incm, int hb)
    {
      fixed (FloatComplex* mp = &m.Data[m.Offset])
      {
        FloatComplex* mptr = mp;
        // Each band column holds hb+1 elements with the diagonal in the last of them, so the first
        // diagonal is hb elements in.
        mptr += (hb * incm);
        for (int i = 0; i < n; ++i)
        {
          mptr->Imag = 0;
          // Advancing one full column, hb+1 elements, lands on the next diagonal. With hb = 2 the
          // diagonals are at 2, 5 and 8, each scaled by incm.
          mptr += ((hb + 1) * incm);
        }
      }
    }

    /// <summary>
    /// Computes the conjugate transpose of a packed matrix, leaving the diagonal
    /// elements unconjugated.
    /// </summary>
    /// <param name="n">Number of elements to copy.</param>
    /// <param name="m">Source matrix.</param>
    /// <param name="incm">Source matrix data increment.</param>
    /// <param name="t">Destination matrix data.</param>
    ///
    public unsafe void Transpose(int n, FloatComplexDataBlock m, int incm, FloatComplexDataBlock t)
    {
      fixed (FloatComplex* tp = &t.Data[t.Offset], mp = &m.Data[m.Offset])
      {
        FloatComplex* tptr = tp;
        FloatComplex* mptr = mp;

        // nrm holds the packed index of the next diagonal element, and i counts the diagonals
        // already passed. nrm runs 0, 2, 5, 9, ..., the same walk as in PackedMakeDiagonalReal.
        // Here n counts packed elements, not the matrix order: a 3-by-3 upper packed matrix has n
        // = 6.
        int nrm = 0;
        int i = 0;

        for (int j = 0; j < n; ++j)
        {
          FloatComplex temp = *mptr;

          // Diagonal entries are copied unchanged; every other element has its imaginary part
          // negated.
          if (j == nrm)
          {
            nrm += (i+2);
            i++;
          }
          else
          {
            temp.Imag = -mptr->Imag;
          }

          *tptr = temp;

          // The source advances by incm and the destination by one, so t receives a contiguous
          // packed copy whatever the source stride.
          mptr += incm;
          tptr++;
        }
      }
    }

    /// <summary>
    /// Computes the L*U factorization of an n-by-n tridiagonal matrix A (with
    /// row interchanges).
    /// </summary>
    ///
    /// <param name="n">Number of rows and columns in matrix.</param>
    /// <param name="dl">Data in the subdiagonal of the matrix A. On exit, overwritten with
    /// the multipliers that define the matrix L from the LU factorization
    /// of matrix A.</param>
    /// <param name="d">Data in the diagonal of the matrix A. On exit, overwritten with the
    /// diagonal elements of matrix U from the LU factorization of matrix
    /// A.</param>
    /// <param name="du">Data in the superdiagonal of the matrix A. On exit, overwritten with
    /// the elements of the first superdiagonal of matrix U from the LU
    /// factorization of matrix A.</param>
    /// <param name="du2">On exit, contains the elements of the second
    /// superdiagonal of U.</param>
    /// <param name="ipvt">On exit, the pivot indicies.</param>
    ///
    /// <returns>
    /// The value <c>0</c> for success, or <c>-k</c>, where <c>k</c> is the
    /// <c>k</c>-th argument descriptor.
    /// <para>
    /// A positive value indicates that the matrix A is singular.
    /// INFO = i, indicates that U(i,i) is exactly zero, and all
    /// solutions (if any) will fail. Otherwise L(i,i) is set to zero, which
    /// avoids overflow when solving with U. This condition can be checked
    /// using the value returned by rcond, which will be set to zero.
    /// </para>
    /// </returns>
    public unsafe int TriDiagLUFact(int n, FloatComplexDataBlock dl,
      FloatComplexDataBlock d, FloatComplexDataBlock du, FloatComplexDataBlock du2,
      Int32[] ipvt)
    {
      // ipvt is pinned at element 0, so it must be non-empty. The factorization overwrites dl, d
      // and du and fills du2.
      fixed(FloatComplex* dlp = &dl.Data[dl.Offset],
                          dp = &d.Data[d.Offset],
                          dup = &du.Data[du.Offset],
                          du2p = &du2.Data[du2.Offset])
      fixed(int* ipvtp = &ipvt[0])
      {
        Int32 info;

        ComplexTridiagonalFactor(&n, dlp, dp, dup, du2p, ipvtp, &info);

        // The pivots are passed through AdjustIndicesDown before returning. The solve and
        // condition routines for this factor call AdjustIndicesUp before the native call and
        // AdjustIndicesDown after it. Between calls ipvt therefore stays in this shifted
        // numbering, and callers must not shift it themselves.
        DotNetBlas.AdjustIndicesDown(ipvt);

        return info;
      }
    }

    /// <summary>
    /// Solves one of the following systems of linear equations:<br />
    /// <para>
    /// <c>A * X = B,</c> or<br />
    ///
    /// <c>C' * X = B.</c><br />
    /// </para>
    /// where <c>A</c> is an n-by-n tridiagonal matrix, represented by its LU
    /// factorization, <c>C'</c> is
    /// the conjugate transpose of <c>A</c>, <c>X</c> is the solution matrix,
    /// and <c>B</c> is the right-hand side matrix.
    /// </summary>
    ///
    /// <param name="n">Order of the factored tridiagnoal matrix A.</param>
    /// <param name="nrhs">The number of right hand sides, which is the
    /// number of columns of the matrix B.</param>
    /// <param name="dl">Contains the multipliers that define the matrix
    /// L from the LU factorization of A.</param>
    /// <param name="d">Contains the diagonal of the matrix U of the LU
    /// factorization from the LU factorization of A.</param>
    /// <param name="du">Contains the first superdiagonal of the matrix
    /// U of the LU factorization from the LU factorization of matrix A.</param>
    /// <param name="du2">Contains the second superdiagonal of the
    /// matrix U of the LU factorization from the LU factorizaiton of matrix A.</param>
    /// <param name="ipvt">Permutation vector from the original LU factorization
    /// of matrix A.</param>
    /// <param name="b">On entry, the right-hand side matrix B. On exit, the
    /// solution matrix X.</param>
    /// <param name="ldb">Leading dimension of the matrix B.</param>
    /// <returns>
    /// The value <c>0</c> for success, or <c>-k</c>, where <c>k</c> is the
    /// <c>k</c>-th argument descriptor.
    /// </returns>
    public unsafe int SolveTriDiagFromLUFact (int n, int nrhs, FloatComplexDataBlock dl,
      FloatComplexDataBlock d, FloatComplexDataBlock du, FloatComplexDataBlock du2, Int32[] ipvt,
      FloatComplexDataBlock b, int ldb)
    {
      // This shifts the pivots back to the numbering the native routine produced, before it reads
      // them.
      DotNetBlas.AdjustIndicesUp(ipvt);
      fixed(FloatComplex* dlp = &dl.Data[dl.Offset],
                          dp = &d.Data[d.Offset],
                          dup = &du.Data[du.Offset],
                          du2p = &du2.Data[du2.Offset],
                          bp = &b.Data[b.Offset])
      fixed(int* ipvtp = &ipvt[0])
      {
        Int32 info;
        char trans = 'N';

        ComplexTridiagonalSolve(&trans, &n, &nrhs, dlp, dp, dup, du2p, ipvtp, bp, &ldb, &info);

        // This restores ipvt to the numbering TriDiagLUFact returned. It runs whatever info is, so
        // ipvt is restored even when an argument is rejected.
        DotNetBlas.AdjustIndicesDown(ipvt);

        return info;
      }
    }

    /// <summary>
    /// Estimates the reciprocal of the condition number of a complex
    /// tridiagonal matrix using the <c>LU</c> factorization as computed by
    /// the <see cref="TriDiagLUFact">TriDiagLUFact</see> method.
    /// </summary>
    ///
    /// <param name="norm">
    /// Specifies whether the 1-norm condition number or the infinity-norm
    /// condition number is required:
    /// <list type="bullet">
    ///  <item>'O' or 'o': 1-norm;</item>
    ///  <item>'I' or 'i': Infinity-norm.</item>
    /// </list>
    /// </param>
    /// <param name="n">The order of the matrix A.</param>
    /// <param name="dl">Contains the (n-1) multipliers that define the matrix
    /// L from the LU factorization of A.</param>
    /// <param name="d">Contains the diagonal of the matrix U from the LU
    /// factorization of A.</param>
    /// <param name="du">Contains the first superdiagonal of the matrix U
    /// from the LU factorization of A.</param>
    /// <param name="du2">Contains the second superdiagonal of the matrix U
    /// from the LU factorization of A.</param>
    /// <param name="ipvt">The pivot indices; for 1 &lt;= i &lt;= n, row i of the
    /// matrix was interchanged with row ipiv(i).</param>
    /// <param name="anorm">If norm = 'O', the 1-norm of the original matrix
    /// A. If norm = 'I', the infinity-norm of the original matrix
    /// A.</param>
    /// <returns>
    /// Estimate of the reciprocal of the condition number of the matrix A.
    /// If the estimate is near machine precision, the matrix is singular
    /// to working precision.
    /// <para>If anorm is zero or less, <c>0</c> is returned.</para>
    /// <para>If result is less then zero based on the value <c>-i</c>,
    /// <c>i</c> is the <c>i</c>-th argument descriptor.</para>
    /// </returns>
    public unsafe float CondNumberFromTriDiagLU (char norm, int n,
      FloatComplexDataBlock dl, FloatComplexDataBlock d, FloatComplexDataBlock du,
      FloatComplexDataBlock du2, Int32[] ipvt, float anorm)
    {
      // The pivots are shifted back to the native numbering for the estimate.
      DotNetBlas.AdjustIndicesUp(ipvt);
      fixed(int* ipvtp = &ipvt[0])
      fixed(FloatComplex* dlp = &dl.Data[dl.Offset],
                          dp = &d.Data[d.Offset],
                          dup = &du.Data[du.Offset],
                          du2p = &du2.Data[du2.Offset])
      {
        Int32 info;
        float result;

        ComplexTridiagonalConditionEstimate(&norm, &n, dlp, dp, dup, du2p, ipvtp, &anorm,
          &result, &info);

        // ipvt is restored before info is checked, so it is restored on every return path.
        DotNetBlas.AdjustIndicesDown(ipvt);

        // A negative info is returned unchanged as a float. A reciprocal condition estimate is
        // never negative, so callers can tell the two apart by sign.
        if (info < 0)
          return ((float)info);

        return result;
      }
    }

    /// <summary>
    /// Computes the Cholesky factorization of a complex Hermitian positive
    /// definite tridiagonal matrix A.
    /// </summary>
    ///
    /// <param name="n">The order of the matrix A.</param>
    /// <param name="d">Contains the diagonal of the matrix A, which must be
    /// real. Overridden by this method with the set of diagonal elements of
    /// the matrix D from A = LDL'.</param>
    /// <param name="e">Contains the (n-1) subdiagonal elements of the matrix
    /// A. Overridden by this method with the (n-1) off-diagonal elements of
    /// the unit bidiagonal matrix L from A = LDL' on exit.</param>
    /// <returns>
    /// In the case of success, 0 is returned. The matrix is not positive
    /// definite if return status is <c>i</c>. i is returned if leading minor
    /// of order i is not positive definite, and the factorization could not be
    /// completed.
    /// </returns>
    public unsafe int SymPDTriDiagFact(int n, FloatDataBlock d, FloatComplexDataBlock e)
    {
      fixed(float* dp = &d.Data[d.Offset])
      fixed(FloatComplex* ep = &e.Data[e.Offset])
      {
        Int32 info;

        // d and e are overwritten with D and L of A = LDL'. d is a real block because the diagonal
        // of a Hermitian positive definite matrix is real.
        HermitianTridiagonalFactor(&n, dp, ep, &info);

        return info;
      }
    }

    /// <summary>
    /// Solves for X the system of linear equations A*X = B-<c>B</c> with a
    /// <c>A</c> complex Hermitian positive definite tridiagonal matrix, and
    /// the <c>B</c> is an N-by-nrhs matrix.
    /// </summary>
    ///
    /// <param name="n">Order of the tridiagonal matrix</param>
    /// <param name="nrhs">The number of right-hand sides, which is the number
    /// of columns of the matrix B.</param>
    /// <param name="d">Contains the n diagonal elements of the diagonal matrix
    /// from the factorized system A = LDL'.</param>
    /// <param name="e">Contains the (n-1) off-diagonal elements of the unit
    /// bidiagonal matrix L from the factorized system A = LDL'.</param>
    /// <param name="b">On entry, the N-by-nrhs right hand side matrix B. On
    /// exit, B is overwritten by the solution matrix X.</param>
    /// <param name="ldb">Leading dimension of the matrix B.</param>
    /// <returns>
    /// Result code is returned. <c>0</c> indicates success, and result values
    /// less than zero <c>-i</c>, <c>i</c> is the <c>i</c>-th
    /// argument descriptor.
    /// </returns>
    public unsafe int SolveSymPDTriDiagFromFact (int n, int nrhs, FloatDataBlock d,
      FloatComplexDataBlock e, FloatComplexDataBlock b, int ldb)
    {
      fixed(float* dp = &d.Data[d.Offset])
      fixed(FloatComplex* ep = &e.Data[e.Offset],
                          bp = &b.Data[b.Offset])
      {
        Int32 info;
        // 'L' matches the factor from SymPDTriDiagFact, where e holds the off-diagonal of the unit
        // lower bidiagonal L.
        char uplo = 'L';

        HermitianTridiagonalSolve(&uplo, &n, &nrhs, dp, ep, bp, &ldb, &info);

        return info;
      }
    }

    /// <summary>
    /// Estimates the reciprocal of the condition number of a complex Hermitian
    /// positive definite tridiagonal matrix using the factorization A =
    /// LDL'as computed by the <see cref="SymPDTriDiagFact">SymPDTriDiagFact
    /// method</see>.
    /// </summary>
    ///
    /// <param name="n">The order of the matrix A.</param>
    /// <param name="d">Diagonal elements of D from factorization.</param>
    /// <param name="e">Off diagonal elements of L from factorization.</param>
    /// <param name="anorm">The 1-norm of the original matrix A.</param>
    /// <returns>
    /// Estimate of the reciprocal of the condition number of the matrix A.
    /// If the estimate is near machine precision, the matrix is singular
    /// to working precision.
    /// <para>If anorm is zero or less, <c>0</c> is returned.</para>
    /// <para>If result is less then zero based on the value <c>-i</c>,
    /// <c>i</c> is the <c>i</c>-th argument descriptor.</para>
    /// </returns>
    public unsafe float CondNumberFromSymPDTriDiagFact(int n,
      FloatDataBlock d, FloatComplexDataBlock e, float anorm)
    {
      // The workspace has n floats and its first element is pinned, so n must be at least 1.
      float[] work = new float[n];
      fixed(float* dp = &d.Data[d.Offset], workp = &work[0])
      fixed(FloatComplex* ep = &e.Data[e.Offset])
      {
        Int32 info;
        float result;

        HermitianTridiagonalConditionEstimate(&n, dp, ep, &anorm, &result, workp, &info);

        // A negative info is returned unchanged as a float, which is distinct from any
        // non-negative estimate.
        if (info < 0)
          return ((float)info);

        return result;
      }
    }

    /// <summary>
    /// Computes the Cholesky factorization of an n-by-n complex Hermitian
    /// positive definite matrix in packed format.
    /// </summary>
    ///
    /// <param name="n">Order of the matrix.</param>
    /// <param name="ap">Packed Hermitian matrix.</param>
    /// <returns>
    /// A return value of 0 indicates successful completion. A return value
    /// of <c>-i</c> indicates the <c>i</c>-th argument descriptor is invalid.
    /// A postive value result indicates the leading minor of order <c>i</c> is
    /// not positive definite and the factorization could not be completed.
    /// </returns>
    public unsafe int SymPDFact(int n, FloatComplexDataBlock ap)
    {
      fixed(FloatComplex* apPtr = &ap.Data[ap.Offset])
      {
        Int32 info;
        // 'U' means the Cholesky factor is written into the upper packed triangle.
        // SolveSymPDFromFact, CondNumberFromSymPDFact and InverseFromSymPDFact also pass 'U', so
        // all four must agree.
        char uplo = 'U';

        HermitianPackedCholeskyFactor(&uplo, &n, apPtr, &info);

        return info;
      }
    }

    /// <summary>
    /// Solves for X the system of linear equations A*X = B, with the <c>A</c>
    /// symmetric positive definite and stored in packed format.
    /// </summary>
    ///
    /// <param name="n">Order of the matrix</param>
    /// <param name="nrhs">The number of right-hand sides, which is the number
    /// of columns of the matrix B.</param>
    /// <param name="ap">Cholesky factorization U of A in packed format. On exit, B is
    /// overwritten by the solution matrix X.</param>
    /// <param name="b">Input matrix right-hand side</param>
    /// <param name="ldb">Lead to dimension of matrix B</param>
    /// <returns>
    /// Result code is returned. A return value of <c>0</c> indicates a normal return
    /// result. A return value of <c>-i</c> indicates the i-th argument descriptor
    /// is incorrect.
    /// </returns>
    public unsafe int SolveSymPDFromFact(int n, int nrhs, FloatComplexDataBlock ap, FloatComplexDataBlock b,
      int ldb)
    {
      fixed(FloatComplex* apPtr = &ap.Data[ap.Offset], bp = &b.Data[b.Offset])
      {
        Int32 info;
        // This must match the 'U' that SymPDFact used to store the factor.
        char uplo = 'U';

        SolveCholeskyPacked(&uplo, &n, &nrhs, apPtr, bp, &ldb, &info);

        return info;
      }
    }

    /// <summary>
    /// Estimates the reciprocal of the condition number of a complex Hermitian
    /// positive definite matrix using the factorization computed by the
    /// <see cref="SymPDFact">SymPDFact</see> method.
    /// </summary>
    ///
    /// <param name="n">The order of the matrix A.</param>
    /// <param name="ap">The Cholesky factorization of the matrix A, stored as
    /// returned by the the <see cref="SymPDFact">SymPDFact method</see>.</param>
    /// <param name="anorm">The anorm The 1-norm of the original matrix A.</param>
    /// <returns>
    /// Estimate of the reciprocal of the condition number of the matrix A.
    /// If the estimate is near machine precision, the matrix is singular
    /// to working precision.
    /// <para>If anorm is zero or less, <c>0</c> is returned.</para>
    /// <para>If result is less then zero based on the value <c>-i</c>,
    /// <c>i</c> is the <c>i</c>-th argument descriptor.</para>
    /// </returns>
    public unsafe float CondNumberFromSymPDFact(int n,
      FloatComplexDataBlock ap, float anorm)
    {
      // The workspace has n floats and its first element is pinned, so n must be at least 1.
      float[] work = new float[n];
      fixed(FloatComplex* apPtr = &ap.Data[ap.Offset])
      fixed(float* wp = &work[0])
      {
        Int32 info;
        float result;
        // This must match the 'U' that SymPDFact used to store the factor.
        char uplo = 'U';

        EstimateCholeskyPackedCondition(&uplo, &n, apPtr, &anorm, &result, wp, &info);

        // A negative info is returned unchanged as a float, which is distinct from any
        // non-negative estimate.
        if (info < 0)
          return ((float)info);

        return result;
      }
    }

    /// <summary>
    /// Computes the inverse of a complex Hermitian
    /// positive definite matrix using the factorization computed by the
    /// <see cref="SymPDFact">SymPDFact</see> method.
    /// </summary>
    ///
    /// <param name="n">The order of the matrix.</param>
    /// <param name="ap">The Cholesky factorization of the matrix A, stored as
    /// returned by the the <see cref="SymPDFact">SymPDFact method</see>.</param>
    ///
    /// <returns>
    /// If result is greater than zero, D(i,i) is exactly zero. A value of zero
    /// indicates success. A value less than zero indicates that the <c>i</c>-th
    /// argument descriptor was invalid.
    /// </returns>
    public unsafe int InverseFromSymPDFact(int n,
      FloatComplexDataBlock ap)
    {
      fixed(FloatComplex* apPtr = &ap.Data[ap.Offset])
      {
        Int32 info;
        // This must match the 'U' that SymPDFact used. The inverse overwrites ap in place.
        char uplo = 'U';

        InvertCholeskyPacked(&uplo, &n, apPtr, &info);

        return info;
      }
    }

    /// <summary>
    /// Computes the factorization of a complex symmetric matrix A using the
    /// Bunch-Kaufman diagonal pivoting method.
    /// </summary>
    ///
    /// <param name="n">Order of the matrix</param>
    /// <param name="a">Reference to the symmetric matrix as a 2-dimensional rectangular
    /// array.</param>
    /// <param name="ipiv">Details of the interchanges and the block structure of D. If
    /// ipiv[k] is greater than zero, then rows and columns k and ipiv[k] were interchanged and
    /// D(k,k) is a 1-by-1 diagonal block. If uplo = 'U' and ipiv[k] =
    /// ipiv[k-1] = -m,
    /// then rows and columns k-1 and m were interchanged and D(k-1:k, k-1:k)
    /// is a 2-by-2 diagonal block.</param>
    /// <returns>
    /// A value of 0 indicates successful completion. A value less than 0 indicates
    /// that the <c>i</c>-th argument descriptor value was incorrect. If a value greater than
    /// 0 occurs D(i,i) is exactly zero. The factorization has been completed, but
    /// the block diagonal matrix D is exactly singular, so the solution
    /// could not be computed.
    /// </returns>
    public unsafe int SymFact(int n,
      FloatComplexDataBlock a, Int32[] ipiv)
    {
      fixed(FloatComplex* ap = &a.Data[a.Offset])
      fixed(int* ipivp = &ipiv[0])
      {
        Int32 info;
        // 'U' means the factor is written into the upper packed triangle. SolveSymFromFact,
        // CondNumberFromSymFact and InverseFromSymFact also pass 'U' to read the same layout, so
        // all four must change together.
        char uplo = 'U';

        // Unlike TriDiagLUFact and BandedFact, this routine does not adjust ipiv afterward.
        // SolveSymFromFact, CondNumberFromSymFact and InverseFromSymFact pass it through unchanged
        // as well, so ipiv stays in the native numbering across all four calls.
        FactorHermitianPacked(&uplo, &n, ap, ipivp, &info);

        return info;
      }
    }

    /// <summary>
    /// Solves a system of linear equations A*X = B
    /// with a complex symmetric matrix A using the diagonal pivoting method computed
    /// by the <see cref="SymFact">SymFact</see> method.
    /// </summary>
    ///
    /// <param name="n">Order of the matrix.</param>
    /// <param name="nrhs">The number of right-hand sides, which is the number of
    /// columns of the matrix B (i.e. nrhs).</param>
    /// <param name="ap">Matrix returned from symetric factorization.</param>
    /// <param name="ipiv">Contains the permutation vector of the matrix.</param>
    /// <param name="b">Right-hand side matrix.</param>
    /// <param name="ldb">Leading dimension of the matrix B.</param>
    /// <returns>
    /// Result code is returned. The value <c>0</c> indicates success. A value of
    /// <c>-i</c> indicates the i-th argument descriptor is incorrect.
    /// </returns>
    public unsafe int SolveSymFromFact(int n, int nrhs,
      FloatComplexDataBlock ap, Int32[] ipiv, FloatComplexDataBlock b, int ldb)
    {
      fixed(FloatComplex* apPtr = &ap.Data[ap.Offset], bPtr =
        &b.Data[b.Offset])
      fixed(int* ipivp = &ipiv[0])
      {
        Int32 info;
        // This must match the 'U' that SymFact used to store the factorization.
        char uplo = 'U';

        SolveHermitianPacked(&uplo, &n, &nrhs, apPtr, ipivp, bPtr, &ldb, &info);

        return info;
      }
    }

    /// <summary>
    /// Estimates the reciprocal of the condition number of a complex symmetric
    /// using the factorization computed by the
    /// <see cref="SymFact">SymFact</see> method.
    /// </summary>
    ///
    /// <param name="n">The order of the matrix A.</param>
    /// <param name="ap">The symmtric factorization of the matrix A, stored as
    /// returned by the the <see cref="SymFact">SymFact method</see>.</param>
    /// <param name="ipiv">Pivot indices of how rows and columns were interchanged and/
    /// or the block structure of the matrix A.</param>
    /// <param name="anorm">The anorm for matrix A.</param>
    /// <returns>
    /// Estimate of the reciprocal of the condition number of the matrix A.
    /// A value less than zero, <c>-i</c>, indicates that the <c>i</c>-th
    /// argument descriptor was invalid.
    /// </returns>
    public unsafe float CondNumberFromSymFact(int n,
      FloatComplexDataBlock ap, Int32[] ipiv, float anorm)
    {
      fixed(FloatComplex* apPtr = &ap.Data[ap.Offset])
      fixed(int* ipivp = &ipiv[0])
      {
        Int32 info;
        float result;
        // This must match the 'U' that SymFact used to store the factorization.
        char uplo = 'U';

        EstimateHermitianPackedCondition(&uplo, &n, apPtr, ipivp, &anorm, &result, &info);

        // A negative info is returned unchanged as a float, which is distinct from any
        // non-negative estimate.
        if (info < 0)
          return ((float)info);

        return result;
      }
    }

    /// <summary>
    /// Computes the inverse of a complex symmetric matrix using the
    /// diagonal pivoting method computed by the
    /// <see cref="SymFact">SymFact</see> method.
    /// </summary>
    ///
    /// <param name="n">Order of the matrix.</param>
    /// <param name="ap">The symmtric factorization of the matrix A, stored as
    /// returned by the the <see cref="SymFact">SymFact method</see>.</param>
    /// <param name="ipiv">Pivot indices of how rows and columns were interchanged and/
    /// or the block structure of the matrix A.</param>
    /// <returns>
    /// If result is greater than zero, D(i,i) is exactly zero. A value of zero
    /// indicates success. A value less than zero indicates that the <c>i</c>-th
    /// argument descriptor was invalid.
    /// </returns>
    public unsafe int InverseFromSymFact (int n,
      FloatComplexDataBlock ap, Int32[] ipiv)
    {
      fixed(FloatComplex* apPtr = &ap.Data[ap.Offset])
      fixed(int* ipivp = &ipiv[0])
      {
        Int32 info;
        // This must match the 'U' that SymFact used. The inverse overwrites ap in place.
        char uplo = 'U';

        InvertHermitianPacked(&uplo, &n, apPtr, ipivp, &info);

        return info;
      }
    }

    /// <summary>
    /// Computes an LU factorization of a general m-by-n band matrix using partial
    /// pivoting with row interchanges.
    /// </summary>
    ///
    /// <param name="m">The number of rows of the matrix A.</param>
    /// <param name="n">The number of columns of the matrix A.</param>
    /// <param name="kl">The number of subdiagonals within the band of A.</param>
    /// <param name="ku">The number of superdiagonals within the band of A.</param>
    /// <param name="ab">On entry, the matrix A in band storage, in rows
    /// kl+1 to (2*kl + ku+1) of the matrix data in column order. On exit,
    /// details of the factorization: U is stored as an upper triangular
    /// band matrix with kl+ku superdiagonals in rows 1 to kl+ku+1, and the
    /// multipliers used during the factorization are stored in rows kl+ku+2
    /// to 2*kl+ku+1.</param>
    /// <param name="ldab">The leading dimension of B.</param>
    /// <param name="ipiv">Pivot indices of how the rows of A were interchanged; for
    /// 1 &lt;= i &lt;= min (m,n), row i of the matrix was interchanged with row
    /// ipiv[i].</param>
    ///
    /// <returns>
    /// Result code is returned. The value <c>0</c> indicates success. A value of
    /// <c>-i</c> indicates the i-th argument descriptor is incorrect. If result
    /// greater than 0, U(k,k) is exactly zero. The factorization has been
    /// completed, but the matrix is singular. Division by 0 will occur if you
    /// use the returned factorization to solve a system of equations.
    /// </returns>
    public unsafe int BandedFact(int m, int n,
      int kl, int ku, FloatComplexDataBlock ab,
      int ldab, Int32[] ipiv)
    {
      fixed(FloatComplex* abPtr = &ab.Data[ab.Offset])
      fixed(int* ipivp = &ipiv[0])
      {
        Int32 info;

        // The native routine needs ldab of at least 2*kl + ku + 1, because the extra kl rows take
        // the fill-in from row interchanges. For kl = 1 and ku = 2 that is at least 5.
        FactorComplexBanded(&m, &n, &kl, &ku, abPtr, &ldab, ipivp, &info);
        // The pivots are shifted the same way as in TriDiagLUFact. SolveFromBandFact and
        // CondNumberFromBandFact shift them up before use and back down after.
        DotNetBlas.AdjustIndicesDown(ipiv);

        return info;
      }
    }

    /// <summary>
    /// Solves a system of linear equations <c>op(A)*X=B</c> with a
    /// general band matrix using the LU factorization as computed by the
    /// <see cref="BandedFact">BandedFact</see> method.
    /// </summary>
    ///
    /// <param name="trans">
    /// <list type="bullet">
    ///  <item>'N': Solves A * X = B for X. Indicates that the system is not
    /// transposed.</item>
    ///  <item>'T': Solves A' * X = B for X. Indicates that the system is
    /// transposed.</item>
    ///  <item>'C': Solves conjugate(A') * X = B for X. Indicates that the
    /// system is conjugate transposed.</item>
    /// </list>
    /// </param>
    /// <param name="n">The order of the matrix A.</param>
    /// <param name="kl">The number of subdiagonals within the band of A.</param>
    /// <param name="ku">Contains the number of superdiagonals within the band of A.</param>
    /// <param name="nrhs">The number of right-hand sides.</param>
    /// <param name="ab">On entry, the matrix A in band storage, in
    /// rows 0 to kd of the matrix data in column order. Rows
    /// kl to 2*kl + ku contain details of the factorization: U is stored
    /// as an upper triangular band matrix with kl + ku superdiagonals in
    /// rows 0 to kl + ku, and the multipliers used during the
    /// factorization are stored in rows kl + ku + 1 to 2*kl + ku. See
    /// <see cref="BandedFact">BandedFact</see>.</param>
    /// <param name="ldab">The leading dimension of the array AB.</param>
    /// <param name="ipiv">Pivot indices from factorization.</param>
    /// <param name="b">On entry, the n-by-nrhs matrix. On exit, the n-by-nrhs
    /// solution matrix <c>X</c>.</param>
    /// <param name="ldb">Leading dimension of the matrix B.</param>
    ///
    /// <returns>
    /// Result code is returned. The value <c>0</c> indicates success. A value of
    /// <c>-i</c> indicates the i-th argument descriptor is incorrect.
    /// </returns>
    public unsafe int SolveFromBandFact(char trans, int n, int kl, int ku, int nrhs,
      FloatComplexDataBlock ab, int ldab, Int32[] ipiv, FloatComplexDataBlock b, int ldb)
    {
      // This shifts ipiv back to the native numbering before the solve reads it.
      DotNetBlas.AdjustIndicesUp(ipiv);
      fixed(FloatComplex* abPtr = &ab.Data[ab.Offset])
      fixed(FloatComplex* bPtr = &b.Data[b.Offset])
      fixed(int* ipivp = &ipiv[0])
      {
        Int32 info;

        SolveComplexBanded(&trans, &n, &kl, &ku, &nrhs, abPtr, &ldab, ipivp,
          bPtr, &ldb, &info);
        // ipiv is restored whatever info is, so it is left as BandedFact returned it.
        DotNetBlas.AdjustIndicesDown(ipiv);

        return info;
      }
    }

    /// <summary>
    /// Estimates the reciprocal of the condition number of a general band
    /// matrix , in either the <c>1</c>-norm or the infinity-norm, using
    /// the LU factorization computed by <see cref="BandedFact">BandedFact</see>.
    /// </summary>
    ///
    /// <param name="norm">
    /// Specifies whether the 1-norm condition number or the infinity-norm
    /// condition number is required:
    /// <list type="bullet">
    ///  <item>'O' or 'o': 1-norm;</item>
    ///  <item>'I' or 'i': Infinity-norm.</item>
    /// </list>
    /// </param>
    /// <param name="n">The order of the matrix A.</param>
    /// <param name="kl">The number of subdiagonals within the band of A.</param>
    /// <param name="ku">The number of superdiagonals within the band of A.</param>
    /// <param name="ab">The factored band matrix.</param>
    /// <param name="ldab">The leading dimension of the factored band matrix.</param>
    /// <param name="ipiv">Pivot indices from the factorization.</param>
    /// <param name="anorm">The norm of the matrix A.</param>
    /// <returns>
    /// Estimate of the reciprocal of the condition number of the matrix A.
    /// A value less than zero, <c>-i</c>, indicates that the <c>i</c>-th
    /// argument descriptor was invalid.
    /// </returns>
    public unsafe float CondNumberFromBandFact(char norm, int n, int kl, int ku,
      FloatComplexDataBlock ab, int ldab, Int32[] ipiv, float anorm)
    {
      // The workspace has n floats and its first element is pinned, so n must be at least 1.
      float[] work = new float[n];

      // ipiv is shifted back to the native numbering for the estimate.
      DotNetBlas.AdjustIndicesUp(ipiv);

      fixed(FloatComplex* abPtr = &ab.Data[ab.Offset])
      fixed(int* ipivp = &ipiv[0])
      fixed(float* wp = &work[0])
      {
        Int32 info;
        float result;

        EstimateComplexBandedCondition(&norm, &n, &kl, &ku, abPtr, &ldab, ipivp,
          &anorm, &result, wp, &info);

        // ipiv is restored before info is checked, so it comes back unchanged on every return
        // path.
        DotNetBlas.AdjustIndicesDown(ipiv);

        // A negative info is returned unchanged as a float, which is distinct from any
        // non-negative estimate.
        if (info < 0)
          return ((float)info);

        return result;
      }
    }

    /// <summary>
    /// Computes the Cholesky factorization of a real symmetric positive definite
    /// band matrix <c>A</c>.
    /// </summary>
    ///
    /// <param name="n">The order of the matrix A.</param>
    /// <param name="kd">The number of superdiagonals of the matrix A
    /// if uplo = <c>U</c>, or the number of subdiagonals if uplo = <c>L</c>.</param>
    /// <param name="ab">On entry, which contains the upper triangle of ,
    /// except for the first row the
    /// upper triangular part of the matrix A (elements kd to 2*kd+1)
    /// <c>F(kd+i,j) = A(i,j)</c> for <c>max(1;j ?kd) * i * j</c><br />
    /// The first row only the main diagonal is stored and overwritten by
    /// the diagonal of Cholesky factor U overwritten<br />
    /// Unreferenced array elements.</param>
    /// <param name="ldab">The leading dimension of AB (ldab = kd+1)</param>
    /// <returns>
    /// 0 : normal return<br />
    /// i) <c>i+1</c> : return status is i&lt;0, the i-th argument descriptor had
    /// an illegal value<br />
    /// ii) <c>i+1</c> : The factorization could not be completed, because the
    /// updated element <c>A(i,i)</c> was negative; the matrix <c>A</c> is
    /// not positive definite.
    /// </returns>
    public unsafe int SymPDBandFact(int n, int kd, FloatComplexDataBlock ab, int ldab)
    {
      fixed(FloatComplex* abPtr = &ab.Data[ab.Offset])
      {
        Int32 info;
        // 'U' means ab holds the upper band, with the diagonal in row kd of each column, so ldab
        // must be at least kd+1. For kd = 2, ldab must be at least 3. The solve and condition
        // estimate below pass 'U' to read the same factor.
        char uplo = 'U';

        FactorCholeskyBanded(&uplo, &n, &kd, abPtr, &ldab, &info);

        return info;
      }
    }

    /// <summary>
    /// Solves a real symmetric positive definite band system of linear
    /// equations <c>A*X=B</c> using a Cholesky factorization computed by
    /// <see cref="SymPDBandFact">SymPDBandFact</see>.
    /// </summary>
    ///
    /// <param name="n">
    /// Order of the Cholesky factor (order of matrix A).
    /// Constraint: <c>n</c> &gt;= <c>0</c>.<br />
    /// </param>
    /// <param name="kd">
    /// Number of super-diagonals of the matrix A if uplo = 'U', or the
    /// number of sub-diagonals if uplo = 'L'.<br />
    /// Constraint: <c>kd</c> &gt;= <c>0</c>.
    /// </param>
    /// <param name="nrhs">
    /// Number of right-hand sides (number of columns of the matrix B).<br />
    /// Constraint: <c>nrhs</c> &gt;= <c>0</c>.<br />
    /// </param>
    /// <param name="ab">
    /// A reference to an array where the first argument is the band width of
    /// which contains the factorized matrix A.<br />
    /// </param>
    /// <param name="ldab">
    /// The leading dimension of AB (ldab = kd+1).<br />
    /// </param>
    /// <param name="b">
    /// The n by r right hand side matrix B.
    /// </param>
    /// <param name="ldb">
    /// The leading dimension of B.
    /// </param>
    /// <returns>
    /// A return value of <c>0</c> indicates successful exit. Return value of <c>-i</c>
    /// indicates that <c>i</c>-th argument descriptor had an illegal value.
    /// </returns>
    public unsafe int SolveFromSymPDBandFact(int n, int kd, int nrhs, FloatComplexDataBlock ab,
      int ldab, FloatComplexDataBlock b, int ldb)
    {
      fixed(FloatComplex* abPtr = &ab.Data[ab.Offset], bPtr =
        &b.Data[b.Offset])
      {
        Int32 info;
        // This must match the 'U' that SymPDBandFact used to store the factor.
        char uplo = 'U';

        SolveCholeskyBanded(&uplo, &n, &kd, &nrhs, abPtr, &ldab, bPtr, &ldb, &info);

        return info;
      }
    }

    /// <summary>
    /// Estimates the reciprocal of the condition number of a complex Hermitian
    /// positive definite band matrix <c>A</c>,
    /// using the banded Cholesky factorization of A computed by
    /// <see cref="SymPDBandFact">SymPDBandFact</see>.
    /// </summary>
    ///
    /// <param name="n">
    /// The order of the Cholesky factor (order of matrix A).
    /// Constraint: <c>n</c> &gt;= <c>0</c>.<br />
    /// </param>
    /// <param name="kd">
    /// The number of super-diagonals of the matrix A if uplo = 'U', or the
    /// number of sub-diagonals if uplo = 'L'.<br />
    /// Constraint: <c>kd</c> &gt;= <c>0</c>.
    /// </param>
    /// <param name="ab">
    /// A reference to an array where the first argument is the band width of
    /// which contains the Cholesky factorization of the matrix A as
    /// returned by <see cref="SymPDBandFact">SymPDBandFact</see>.<br />
    /// </param>
    /// <param name="ldab">
    /// The leading dimension of AB (ldab = kd+1).<br />
    /// </param>
    /// <param name="anorm">
    /// The norm of the matrix A.
    /// </param>
    /// <returns>
    /// Estimate of the reciprocal of the condition number of the matrix A.
    /// Return value of <c>-i</c>
    /// indicates that <c>i</c>-th argument descriptor had an illegal value.
    /// </returns>
    public unsafe float CondNumberFromSymPDBandFact(int n, int kd, FloatComplexDataBlock ab,
      int ldab, float anorm)
    {
      // The workspace has n floats and its first element is pinned, so n must be at least 1.
      float[] work = new float[n];

      fixed(FloatComplex* abPtr = &ab.Data[ab.Offset])
      fixed(float* wp = &work[0])
      {
        Int32 info;
        float result;
        // This must match the 'U' that SymPDBandFact used to store the factor.
        char uplo = 'U';

        FloatComplexPosDefBandConditionEstimate(&uplo, &n, &kd, abPtr, &ldab, &anorm,
          &result, wp, &info);

        // A negative info is returned unchanged as a float, which is distinct from any
        // non-negative estimate.
        if (info < 0)
          return ((float)info);

        return result;
      }
    }

    #endregion
  }
}
