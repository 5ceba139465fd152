using System;
using System.Diagnostics;
using System.Security;
using System.Runtime.InteropServices;

using CenterSpace.NMath.Core;

namespace CenterSpace.NMath.Kernel
{
  /// <summary>
  /// Provides an implementation of <see cref="IBlasLikeKernel"/> that computes cross products in managed code
  /// and performs matrix transposition through the native library.
  /// </summary>
  [SuppressUnmanagedCodeSecurity]
  public class BlasLikeFunctions : KernelBase, IBlasLikeKernel
  {
    #region Private PInvoke functions

    #region transposition

    [DllImport( "nmath_native_x86.dll", CallingConvention = CallingConvention.Cdecl )]
    private static unsafe extern void mkl_domatcopy( char* ordering, char* trans, int* rows, int* cols, double* alpha, double* A, int* lda, double* B, int* ldb );

    [DllImport( "nmath_native_x86.dll", CallingConvention = CallingConvention.Cdecl )]
    private static unsafe extern void mkl_somatcopy( char* ordering, char* trans, int* rows, int* cols, float* alpha, float* A, int* lda, float* B, int* ldb );

    [DllImport( "nmath_native_x86.dll", CallingConvention = CallingConvention.Cdecl )]
    private static unsafe extern void mkl_comatcopy( char* ordering, char* trans, int* rows, int* cols, FloatComplex* alpha, FloatComplex* A, int* lda, FloatComplex* B, int* ldb );

    [DllImport( "nmath_native_x86.dll", CallingConvention = CallingConvention.Cdecl )]
    private static unsafe extern void mkl_zomatcopy( char* ordering, char* trans, int* rows, int* cols, DoubleComplex* alpha, DoubleComplex* A, int* lda, DoubleComplex* B, int* ldb );

    [DllImport( "nmath_native_x86.dll", CallingConvention = CallingConvention.Cdecl )]
    private static unsafe extern void mkl_dimatcopy( char* ordering, char* trans, int* rows, int* cols, double* alpha, double* AB, int* lda, int* ldb );

    [DllImport( "nmath_native_x86.dll", CallingConvention = CallingConvention.Cdecl )]
    private static unsafe extern void mkl_simatcopy( char* ordering, char* trans, int* rows, int* cols, float* alpha, float* AB, int* lda, int* ldb );

    [DllImport( "nmath_native_x86.dll", CallingConvention = CallingConvention.Cdecl )]
    private static unsafe extern void mkl_cimatcopy( char* ordering, char* trans, int* rows, int* cols, FloatComplex* alpha, FloatComplex* AB, int* lda, int* ldb );

    [DllImport( "nmath_native_x86.dll", CallingConvention = CallingConvention.Cdecl )]
    private static unsafe extern void mkl_zimatcopy( char* ordering, char* trans, int* rows, int* cols, DoubleComplex* alpha, DoubleComplex* AB, int* lda, int* ldb );

    #endregion

    #region matrix matrix add

    [DllImport( "nmath_native_x86.dll", CallingConvention = CallingConvention.Cdecl )]
    private static unsafe extern void mkl_somatadd( char* ordering, char* transa, char* transb, int* rows, int* cols, float* alpha, float* A, int* lda, float* beta, float* B, int* ldb, float* C, int* ldc );

    [DllImport( "nmath_native_x86.dll", CallingConvention = CallingConvention.Cdecl )]
    private static unsafe extern void mkl_domatadd( char* ordering, char* transa, char* transb, int* rows, int* cols, double* alpha, double* A, int* lda, double* beta, double* B, int* ldb, double* C, int* ldc );

    [DllImport( "nmath_native_x86.dll", CallingConvention = CallingConvention.Cdecl )]
    private static unsafe extern void mkl_comatadd( char* ordering, char* transa, char* transb, int* rows, int* cols, FloatComplex* alpha, FloatComplex* A, int* lda, FloatComplex* beta, FloatComplex* B, int* ldb, FloatComplex* C, int* ldc );

    [DllImport( "nmath_native_x86.dll", CallingConvention = CallingConvention.Cdecl )]
    private static unsafe extern void mkl_zomatadd( char* ordering, char* transa, char* transb, int* rows, int* cols, DoubleComplex* alpha, DoubleComplex* A, int* lda, DoubleComplex* beta, DoubleComplex* B, int* ldb, DoubleComplex* C, int* ldc );


    #endregion

    #endregion

    #region IBlasLikeKernel Members

    /// <summary>
    /// Computes the vector cross product for single precision vectors.
    /// </summary>
    /// <param name="u">A stack of three floats (x, y and z coordinates of first vector).</param>
    /// <param name="uOffset">The offset of the first vector into the u stack.</param>
    /// <param name="v">A stack of three floats (x, y and z coordinates of second vector).</param>
    /// <param name="vOffset">The offset of the second vector into the v stack.</param>
    /// <param name="result">A stack for storing the result. </param>
    /// <param name="rOffset">The offset into the result stack.</param>
    public void cross( float[] u, int uOffset, float[] v, int vOffset, float[] result, int rOffset )
    {
      // The x component is u.y*v.z - u.z*v.y; the y and z lines follow the cyclic order. Example:
      // u = (1,0,0) and v = (0,1,0) give (0,0,1). Each array needs three elements from its offset
      // onward, or indexing throws.
      result[rOffset] = u[uOffset + 1] * v[vOffset + 2] - u[uOffset + 2] * v[vOffset + 1];
      // This line reads u.x and v.x, which the line above may already have overwritten if result
      // shares storage with an input, so the arrays must not overlap.
      result[rOffset + 1] = u[uOffset + 2] * v[vOffset] - u[uOffset] * v[vOffset + 2];
      result[rOffset + 2] = u[uOffset] * v[vOffset + 1] - u[uOffset + 1] * v[vOffset];
    }

    /// <summary>
    /// Computes the vector cross product for single precision vectors spaced by the given strides.
    /// </summary>
    /// <param name="u">A stack of three floats (x, y and z coordinates of first vector).</param>
    /// <param name="uStride">The stride between the x, y and z coordinates of the u vector.</param>
    /// <param name="uOffset">The offset of the first vector into the u stack.</param>
    /// <param name="v">A stack of three floats (x, y and z coordinates of second vector).</param>
    /// <param name="vStride">The stride between the x, y and z coordinates of the v vector.</param>
    /// <param name="vOffset">The offset of the second vector into the v stack.</param>
    /// <param name="result">A stack for storing the result. </param>
    /// <param name="rStride">The stride between the x, y and z coordinates of the result vector.</param>
    /// <param name="rOffset">The offset into the result stack.</param>
    public void cross( float[] u, int uStride, int uOffset, float[] v, int vStride, int vOffset,
      float[] result, int rStride, int rOffset )
    {
      // The component k sits at offset + k * stride, and stride << 1 is the index step for z.
      // Example: offset 1 with stride 4 reads x at 1, y at 5 and z at 9.
      result[rOffset] = u[uOffset + uStride] * v[vOffset + (vStride << 1)]
        - u[uOffset + (uStride << 1)] * v[vOffset + (vStride)];
      // The result is written one component at a time, so result must not overlap u or v.
      // Otherwise a component written here would change an input read by a later line.
      result[rOffset + rStride] = u[uOffset + (uStride << 1)] * v[vOffset]
        - u[uOffset] * v[vOffset + (vStride << 1)];
      result[rOffset + (rStride << 1)] = u[uOffset] * v[vOffset + (vStride)]
        - u[uOffset + uStride] * v[vOffset];
    }

    /// <summary>
    /// Computes the vector cross product for double precision vectors.
    /// </summary>
    /// <param name="u">A stack of three doubles (x, y and z coordinates of first vector).</param>
    /// <param name="uOffset">The offset of the first vector into the u stack.</param>
    /// <param name="v">A stack of three doubles (x, y and z coordinates of second vector).</param>
    /// <param name="vOffset">The offset of the second vector into the v stack.</param>
    /// <param name="result">A stack for storing the result. </param>
    /// <param name="rOffset">The offset into the result stack.</param>
    public void cross( double[] u, int uOffset, double[] v, int vOffset, double[] result, int rOffset )
    {
      // The x component is u.y*v.z - u.z*v.y; the y and z lines follow the cyclic order. Each
      // array needs three elements from its offset onward, or indexing throws.
      result[rOffset] = u[uOffset + 1] * v[vOffset + 2] - u[uOffset + 2] * v[vOffset + 1];
      // This line reads u.x and v.x, which the line above may already have overwritten if result
      // shares storage with an input, so the arrays must not overlap.
      result[rOffset + 1] = u[uOffset + 2] * v[vOffset] - u[uOffset] * v[vOffset + 2];
      result[rOffset + 2] = u[uOffset] * v[vOffset + 1] - u[uOffset + 1] * v[vOffset];
    }

    /// <summary>
    /// Computes the vector cross product for double precision vectors spaced by the given strides.
    /// </summary>
    /// <param name="u">A stack of three doubles (x, y and z coordinates of first vector).</param>
    /// <param name="uStride">The stride between the x, y and z coordinates of the u vector.</param>
    /// <param name="uOffset">The offset of the first vector into the u stack.</param>
    /// <param name="v">A stack of three doubles (x, y and z coordinates of second vector).</param>
    /// <param name="vStride">The stride between the x, y and z coordinates of the v vector.</param>
    /// <param name="vOffset">The offset of the second vector into the v stack.</param>
    /// <param name="result">A stack for storing the result. </param>
    /// <param name="rStride">The stride between the x, y and z coordinates of the result vector.</param>
    /// <param name="rOffset">The offset into the result stack.</param>
    public void cross( double[] u, int uStride, int uOffset, double[] v, int vStride, int vOffset,
      double[] result, int rStride, int rOffset )
    {
      // The component k sits at offset + k * stride, and stride << 1 is the index step for z.
      // Example: offset 0 with stride 3 reads x at 0, y at 3 and z at 6.
      result[rOffset] = u[uOffset + uStride] * v[vOffset + (vStride << 1)]
        - u[uOffset + (uStride << 1)] * v[vOffset + (vStride)];
      // The result is written one component at a time, so result must not overlap u or v.
      // Otherwise a component written here would change an input read by a later line.
      result[rOffset + rStride] = u[uOffset + (uStride << 1)] * v[vOffset]
        - u[uOffset] * v[vOffset + (vStride << 1)];
      result[rOffset + (rStride << 1)] = u[uOffset] * v[vOffset + (vStride)]
        - u[uOffset + uStride] * v[vOffset];
    }

    /// <summary>
    /// Transposes and scales a matrix.
    /// </summary>
    /// <remarks>
    /// This method performs an in-place in-memory transposition of a matrix. The function
    /// permutes the rows and columns of A and stores the result in its transposed, scaled form.
    /// </remarks>
    /// <param name="alpha">Scaling factor.</param>
    /// <param name="A">Matrix to transpose.</param>
    /// <param name="conjTransOpt">Specifies whether to transpose the matrix.</param>
    public unsafe void InPlaceTranspositionAndScaling( double alpha, DoubleMatrix A,
      ConjugateTransposeOption conjTransOpt )
    {
      char ordering = 'C';
      char trans = GetCharForConjTransOpt( conjTransOpt );
      int lda = A.Rows;
      // Ordering 'C' is column-major, so a column holds A.Rows elements and lda is A.Rows. After a
      // transpose ('T' or 'C') the result has A.Cols rows, so its leading dimension becomes
      // A.Cols. For 'N' or 'R' the shape is unchanged and ldb stays A.Rows. Example: a 3x5 matrix
      // gives lda 3 and ldb 5 when transposed, or 3 and 3 when only conjugated.
      int ldb = (conjTransOpt == ConjugateTransposeOption.Transpose
        || conjTransOpt == ConjugateTransposeOption.ConjugateTranspose) ? A.Cols : A.Rows;
      int rows = A.Rows;
      int cols = A.Cols;

      // Pinning the managed array keeps the garbage collector from moving it while the native
      // routine holds the pointer. The pointer starts at the block offset, so the native call sees
      // only this matrix's data and works on it in place.
      fixed( double* a = &A.DataBlock.Data[A.DataBlock.Offset] )
      {
        // Logging happens before the call, so a native crash still leaves the routine name in the
        // verbose log.
        if( NMathConfiguration.LogVerbose ) { NMathConfiguration.Log( "Native call: mkl_dimatcopy" ); }

        // Every argument goes by address, including scalars, because the native entry point takes
        // all parameters by reference. That is why the chars and ints are copied into locals
        // first.
        mkl_dimatcopy( &ordering, &trans, &rows, &cols, &alpha, a, &lda, &ldb );
      }
    }

    /// <summary>
    /// Transposes and scales a matrix.
    /// </summary>
    /// <remarks>
    /// This method performs an in-place in-memory transposition of a matrix. The function
    /// permutes the rows and columns of A and stores the result in its transposed, scaled form.
    /// </remarks>
    /// <param name="alpha">Scaling factor.</param>
    /// <param name="A">Matrix to transpose.</param>
    /// <param name="conjTransOpt">Specifies whether to transpose the matrix.</param>
    public unsafe void InPlaceTranspositionAndScaling( float alpha, FloatMatrix A,
      ConjugateTransposeOption conjTransOpt )
    {
      char ordering = 'C';
      char trans = GetCharForConjTransOpt( conjTransOpt );
      int lda = A.Rows;
      // Same leading-dimension rule as the double version: A.Cols for either transposing option
      // and A.Rows otherwise.
      int ldb = (conjTransOpt == ConjugateTransposeOption.Transpose
        || conjTransOpt == ConjugateTransposeOption.ConjugateTranspose) ? A.Cols : A.Rows;
      int rows = A.Rows;
      int cols = A.Cols;

      fixed( float* a = &A.DataBlock.Data[A.DataBlock.Offset] )
      {
        if( NMathConfiguration.LogVerbose ) { NMathConfiguration.Log( "Native call: mkl_simatcopy" ); }

        mkl_simatcopy( &ordering, &trans, &rows, &cols, &alpha, a, &lda, &ldb );
      }
    }

    /// <summary>
    /// Transposes and scales a matrix.
    /// </summary>
    /// <remarks>
    /// This method performs an in-place in-memory transposition of a matrix. The function
    /// permutes the rows and columns of A and stores the result in its transposed, scaled form.
    /// </remarks>
    /// <param name="alpha">Scaling factor.</param>
    /// <param name="A">Matrix to transpose.</param>
    /// <param name="conjTransOpt">Specifies whether to transpose the matrix.</param>
    public unsafe void InPlaceTranspositionAndScaling( FloatComplex alpha, FloatComplexMatrix A,
      ConjugateTransposeOption conjTransOpt )
    {
      char ordering = 'C';
      char trans = GetCharForConjTransOpt( conjTransOpt );
      int lda = A.Rows;
      // Same leading-dimension rule as the double version: A.Cols for either transposing option
      // and A.Rows otherwise.
      int ldb = (conjTransOpt == ConjugateTransposeOption.Transpose
        || (conjTransOpt == ConjugateTransposeOption.ConjugateTranspose)) ? A.Cols : A.Rows;
      int rows = A.Rows;
      int cols = A.Cols;

      fixed( FloatComplex* a = &A.DataBlock.Data[A.DataBlock.Offset] )
      {
        if( NMathConfiguration.LogVerbose ) { NMathConfiguration.Log( "Native call: mkl_cimatcopy" ); }

        mkl_cimatcopy( &ordering, &trans, &rows, &cols, &alpha, a, &lda, &ldb );
      }
    }

    /// <summary>
    /// Transposes and scales a matrix.
    /// </summary>
    /// <remarks>
    /// This method performs an in-place in-memory transposition of a matrix. The function
    /// permutes the rows and columns of A and stores the result in its transposed, scaled form.
    /// </remarks>
    /// <param name="alpha">Scaling factor.</param>
    /// <param name="A">Matrix to transpose.</param>
    /// <param name="conjTransOpt">Specifies whether to transpose the matrix.</param>
    public unsafe void InPlaceTranspositionAndScaling( DoubleComplex alpha, DoubleComplexMatrix A,
      ConjugateTransposeOption conjTransOpt )
    {
      char ordering = 'C';
      char trans = GetCharForConjTransOpt( conjTransOpt );
      int lda = A.Rows;
      // Same leading-dimension rule as the double version: A.Cols for either transposing option
      // and A.Rows otherwise.
      int ldb = (conjTransOpt == ConjugateTransposeOption.Transpose
        || conjTransOpt == ConjugateTransposeOption.ConjugateTranspose) ? A.Cols : A.Rows;
      int rows = A.Rows;
      int cols = A.Cols;

      fixed( DoubleComplex* a = &A.DataBlock.Data[A.DataBlock.Offset] )
      {
        if( NMathConfiguration.LogVerbose ) { NMathConfiguration.Log( "Native call: mkl_zimatcopy" ); }

        mkl_zimatcopy( &ordering, &trans, &rows, &cols, &alpha, a, &lda, &ldb );
      }
    }

    #endregion

    /// <summary>
    /// Maps the option to the trans character the native routine expects: 'R' conjugates without
    /// transposing, 'C' conjugates and transposes, 'T' only transposes, and 'N' leaves the layout
    /// as is.
    /// </summary>
    private static char GetCharForConjTransOpt( ConjugateTransposeOption conjTransOpt )
    {
      switch( conjTransOpt )
      {
        case ConjugateTransposeOption.Conjugate:
          return 'R';
        case ConjugateTransposeOption.ConjugateTranspose:
          return 'C';
        case ConjugateTransposeOption.Transpose:
          return 'T';
        default:
          // Only None should reach this branch. In a release build the assert is gone, so any
          // other value also yields 'N'.
          Debug.Assert( conjTransOpt == ConjugateTransposeOption.None );
          return 'N';
      }
    }
  }
}
