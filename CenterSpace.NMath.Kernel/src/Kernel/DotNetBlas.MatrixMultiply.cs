using System;
using CenterSpace.NMath.Core;

namespace CenterSpace.NMath.Kernel
{
  public partial class DotNetBlas : KernelBase, INMathKernel
  {
    #region Matrix multiplication

    /// <summary>
    /// True when C = op(A)*op(B) can go to gemm: unit row strides and leading dimensions that
    /// cover the stored rows, and a problem at least MATRIX_MULT_WITH_DOT_CUTOFF on every side.
    /// Smaller or strided problems use one dot product per element of C.
    /// </summary>
    private static bool UseGemm( int m, int n, int k, int aRows, int aRowStride, int aColStride,
      int bRowStride, int bColStride, int cRowStride, int cColStride )
    {
      return aRowStride == 1 && bRowStride == 1 && cRowStride == 1
        && aColStride >= Math.Max( 1, aRows ) && bColStride >= Math.Max( 1, k ) && cColStride >= Math.Max( 1, m )
        && Math.Min( m, Math.Min( n, k ) ) >= MATRIX_MULT_WITH_DOT_CUTOFF;
    }

    /// <summary>C = A * B; A is m by k, B is k by n, C is m by n. With useDotProducts every
    /// element of C is one dot product; otherwise gemm is used where UseGemm allows.</summary>
    public void Product( int m, int n, int k,
      FloatDataBlock a, int aRowStride, int aColStride,
      FloatDataBlock b, int bRowStride, int bColStride,
      FloatDataBlock c, int cRowStride, int cColStride, bool useDotProducts )
    {
      OpProduct( 'N', m, n, k, a, aRowStride, aColStride, b, bRowStride, bColStride,
        c, cRowStride, cColStride, useDotProducts );
    }

    /// <summary>C = A' * B; A is k by m, B is k by n, C is m by n. With useDotProducts every
    /// element of C is one dot product; otherwise gemm is used where UseGemm allows.</summary>
    public void TransposeProduct( int m, int n, int k,
      FloatDataBlock a, int aRowStride, int aColStride,
      FloatDataBlock b, int bRowStride, int bColStride,
      FloatDataBlock c, int cRowStride, int cColStride, bool useDotProducts )
    {
      OpProduct( 'T', m, n, k, a, aRowStride, aColStride, b, bRowStride, bColStride,
        c, cRowStride, cColStride, useDotProducts );
    }

    /// <summary>C = op(A) * B for Product (transa 'N', A is m by k) and TransposeProduct
    /// (transa 'T', A is k by m); B is k by n, C is m by n.</summary>
    private unsafe void OpProduct( char transa, int m, int n, int k,
      FloatDataBlock a, int aRowStride, int aColStride,
      FloatDataBlock b, int bRowStride, int bColStride,
      FloatDataBlock c, int cRowStride, int cColStride, bool useDotProducts )
    {
      if ( m <= 0 || n <= 0 ) return;
      bool ta = transa != 'N';
      if ( !useDotProducts && UseGemm( m, n, k, ta ? k : m, aRowStride, aColStride, bRowStride, bColStride, cRowStride, cColStride ) )
      {
        char transb = 'N';
        float alpha = 1f, beta = 0f;
        fixed ( float* pa = &a.Data[a.Offset], pb = &b.Data[b.Offset], pc = &c.Data[c.Offset] )
        {
          if ( NMathConfiguration.LogVerbose ) NMathConfiguration.Log( "Native call: sgemm" );
          Sgemm( &transa, &transb, &m, &n, &k, &alpha, pa, &aColStride, pb, &bColStride, &beta, pc, &cColStride );
        }
        return;
      }
      // One dot product per element: row i of op(A) with column j of B. Row i of A steps
      // aColStride between elements; row i of A' is column i of A and steps aRowStride.
      int aInc = ta ? aRowStride : aColStride, aStep = ta ? aColStride : aRowStride;
      for ( int i = 0; i < m; i++ )
      {
        int aStart = AdjustVectorOffset( k, aInc, a.Offset + i*aStep );
        for ( int j = 0; j < n; j++ )
        {
          int bStart = AdjustVectorOffset( k, bRowStride, b.Offset + j*bColStride );
          float sum = 0f;
          if ( k > 0 )
          {
            fixed ( float* pa = &a.Data[aStart], pb = &b.Data[bStart] )
            {
              if ( NMathConfiguration.LogVerbose ) NMathConfiguration.Log( "Native call: sdot" );
              sum = Sdot( &k, pa, &aInc, pb, &bRowStride );
            }
          }
          c.Data[c.Offset + i*cRowStride + j*cColStride] = sum;
        }
      }
    }

    /// <summary>
    /// c = alpha*op(a)*op(b) + beta*c with gemm, for matrices stored column by column without
    /// gaps (leading dimensions are the stored row counts).
    /// </summary>
    public unsafe void GeneralMatrixMultiply( char transa, char transb, int m, int n, int k,
      float alpha, FloatDataBlock a, FloatDataBlock b, float beta, FloatDataBlock c )
    {
      int lda = Math.Max( 1, ( transa == 'N' || transa == 'n' ) ? m : k );
      int ldb = Math.Max( 1, ( transb == 'N' || transb == 'n' ) ? k : n );
      int ldc = Math.Max( 1, m );
      fixed ( float* pa = &a.Data[a.Offset], pb = &b.Data[b.Offset], pc = &c.Data[c.Offset] )
      {
        if ( NMathConfiguration.LogVerbose ) NMathConfiguration.Log( "Native call: sgemm" );
        Sgemm( &transa, &transb, &m, &n, &k, &alpha, pa, &lda, pb, &ldb, &beta, pc, &ldc );
      }
    }

    /// <summary>
    /// c = op(a)*op(b) element by element, for matrices with any strides. op is selected by 'N',
    /// 'T' or 'C' as for gemm.
    /// </summary>
    public void SimpleMatrixMultiply( FloatMatrix a, FloatMatrix b, FloatMatrix c, char transa, char transb )
    {
      bool ta = transa != 'N' && transa != 'n', tb = transb != 'N' && transb != 'n';
      int k = ta ? a.Rows : a.Cols;
      float[] column = new float[c.Rows];
      for ( int j = 0; j < c.Cols; j++ )
      {
        for ( int i = 0; i < c.Rows; i++ )
        {
          float sum = 0f;
          for ( int l = 0; l < k; l++ )
          {
            float x = ta ? a[l, i] : a[i, l];
            float y = tb ? b[j, l] : b[l, j];
            sum = sum + x*y;
          }
          column[i] = sum;
        }
        for ( int i = 0; i < c.Rows; i++ )
          c[i, j] = column[i];
      }
    }

    /// <summary>C = A * B; A is m by k, B is k by n, C is m by n. With useDotProducts every
    /// element of C is one dot product; otherwise gemm is used where UseGemm allows.</summary>
    public void Product( int m, int n, int k,
      DoubleDataBlock a, int aRowStride, int aColStride,
      DoubleDataBlock b, int bRowStride, int bColStride,
      DoubleDataBlock c, int cRowStride, int cColStride, bool useDotProducts )
    {
      OpProduct( 'N', m, n, k, a, aRowStride, aColStride, b, bRowStride, bColStride,
        c, cRowStride, cColStride, useDotProducts );
    }

    /// <summary>C = A' * B; A is k by m, B is k by n, C is m by n. With useDotProducts every
    /// element of C is one dot product; otherwise gemm is used where UseGemm allows.</summary>
    public void TransposeProduct( int m, int n, int k,
      DoubleDataBlock a, int aRowStride, int aColStride,
      DoubleDataBlock b, int bRowStride, int bColStride,
      DoubleDataBlock c, int cRowStride, int cColStride, bool useDotProducts )
    {
      OpProduct( 'T', m, n, k, a, aRowStride, aColStride, b, bRowStride, bColStride,
        c, cRowStride, cColStride, useDotProducts );
    }

    /// <summary>C = op(A) * B for Product (transa 'N', A is m by k) and TransposeProduct
    /// (transa 'T', A is k by m); B is k by n, C is m by n. Without gemm, ProductWithTranspose
    /// computes one dot product per element.</summary>
    private unsafe void OpProduct( char transa, int m, int n, int k,
      DoubleDataBlock a, int aRowStride, int aColStride,
      DoubleDataBlock b, int bRowStride, int bColStride,
      DoubleDataBlock c, int cRowStride, int cColStride, bool useDotProducts )
    {
      if ( m <= 0 || n <= 0 ) return;
      if ( !useDotProducts && UseGemm( m, n, k, transa == 'N' ? m : k, aRowStride, aColStride, bRowStride, bColStride, cRowStride, cColStride ) )
      {
        char transb = 'N';
        double alpha = 1.0, beta = 0.0;
        fixed ( double* pa = &a.Data[a.Offset], pb = &b.Data[b.Offset], pc = &c.Data[c.Offset] )
        {
          if ( NMathConfiguration.LogVerbose ) NMathConfiguration.Log( "Native call: dgemm" );
          Dgemm( &transa, &transb, &m, &n, &k, &alpha, pa, &aColStride, pb, &bColStride, &beta, pc, &cColStride );
        }
        return;
      }
      ProductWithTranspose( m, n, k, transa, 'N', a, aRowStride, aColStride, b, bRowStride, bColStride,
        c, cRowStride, cColStride );
    }

    /// <summary>
    /// c = alpha*op(a)*op(b) + beta*c with gemm, for matrices stored column by column without
    /// gaps (leading dimensions are the stored row counts).
    /// </summary>
    public unsafe void GeneralMatrixMultiply( char transa, char transb, int m, int n, int k,
      double alpha, DoubleDataBlock a, DoubleDataBlock b, double beta, DoubleDataBlock c )
    {
      int lda = Math.Max( 1, ( transa == 'N' || transa == 'n' ) ? m : k );
      int ldb = Math.Max( 1, ( transb == 'N' || transb == 'n' ) ? k : n );
      int ldc = Math.Max( 1, m );
      fixed ( double* pa = &a.Data[a.Offset], pb = &b.Data[b.Offset], pc = &c.Data[c.Offset] )
      {
        if ( NMathConfiguration.LogVerbose ) NMathConfiguration.Log( "Native call: dgemm" );
        Dgemm( &transa, &transb, &m, &n, &k, &alpha, pa, &lda, pb, &ldb, &beta, pc, &ldc );
      }
    }

    /// <summary>
    /// c = op(a)*op(b) element by element, for matrices with any strides. op is selected by 'N',
    /// 'T' or 'C' as for gemm.
    /// </summary>
    public void SimpleMatrixMultiply( DoubleMatrix a, DoubleMatrix b, DoubleMatrix c, char transa, char transb )
    {
      bool ta = transa != 'N' && transa != 'n', tb = transb != 'N' && transb != 'n';
      int k = ta ? a.Rows : a.Cols;
      double[] column = new double[c.Rows];
      for ( int j = 0; j < c.Cols; j++ )
      {
        for ( int i = 0; i < c.Rows; i++ )
        {
          double sum = 0.0;
          for ( int l = 0; l < k; l++ )
          {
            double x = ta ? a[l, i] : a[i, l];
            double y = tb ? b[j, l] : b[l, j];
            sum = sum + x*y;
          }
          column[i] = sum;
        }
        for ( int i = 0; i < c.Rows; i++ )
          c[i, j] = column[i];
      }
    }

    /// <summary>C = A * B; A is m by k, B is k by n, C is m by n. With useDotProducts every
    /// element of C is one dot product; otherwise gemm is used where UseGemm allows.</summary>
    public void Product( int m, int n, int k,
      FloatComplexDataBlock a, int aRowStride, int aColStride,
      FloatComplexDataBlock b, int bRowStride, int bColStride,
      FloatComplexDataBlock c, int cRowStride, int cColStride, bool useDotProducts )
    {
      OpProduct( 'N', m, n, k, a, aRowStride, aColStride, b, bRowStride, bColStride,
        c, cRowStride, cColStride, useDotProducts );
    }

    /// <summary>C = A' * B; A is k by m, B is k by n, C is m by n. With useDotProducts every
    /// element of C is one dot product; otherwise gemm is used where UseGemm allows.</summary>
    public void TransposeProduct( int m, int n, int k,
      FloatComplexDataBlock a, int aRowStride, int aColStride,
      FloatComplexDataBlock b, int bRowStride, int bColStride,
      FloatComplexDataBlock c, int cRowStride, int cColStride, bool useDotProducts )
    {
      OpProduct( 'T', m, n, k, a, aRowStride, aColStride, b, bRowStride, bColStride,
        c, cRowStride, cColStride, useDotProducts );
    }

    /// <summary>C = conj(A') * B; A is k by m, B is k by n, C is m by n. With useDotProducts every
    /// element of C is one dot product; otherwise gemm is used where UseGemm allows.</summary>
    public void ConjTransposeProduct( int m, int n, int k,
      FloatComplexDataBlock a, int aRowStride, int aColStride,
      FloatComplexDataBlock b, int bRowStride, int bColStride,
      FloatComplexDataBlock c, int cRowStride, int cColStride, bool useDotProducts )
    {
      OpProduct( 'C', m, n, k, a, aRowStride, aColStride, b, bRowStride, bColStride,
        c, cRowStride, cColStride, useDotProducts );
    }

    /// <summary>C = op(A) * B for Product (transa 'N', A is m by k), TransposeProduct (transa 'T',
    /// A is k by m) and ConjTransposeProduct (transa 'C', A is k by m); B is k by n, C is m by n.</summary>
    private unsafe void OpProduct( char transa, int m, int n, int k,
      FloatComplexDataBlock a, int aRowStride, int aColStride,
      FloatComplexDataBlock b, int bRowStride, int bColStride,
      FloatComplexDataBlock c, int cRowStride, int cColStride, bool useDotProducts )
    {
      if ( m <= 0 || n <= 0 ) return;
      bool ta = transa != 'N';
      if ( !useDotProducts && UseGemm( m, n, k, ta ? k : m, aRowStride, aColStride, bRowStride, bColStride, cRowStride, cColStride ) )
      {
        char transb = 'N';
        FloatComplex alpha = new FloatComplex( 1f, 0f ), beta = new FloatComplex( 0f, 0f );
        fixed ( FloatComplex* pa = &a.Data[a.Offset], pb = &b.Data[b.Offset], pc = &c.Data[c.Offset] )
        {
          if ( NMathConfiguration.LogVerbose ) NMathConfiguration.Log( "Native call: cgemm" );
          Cgemm( &transa, &transb, &m, &n, &k, &alpha, pa, &aColStride, pb, &bColStride, &beta, pc, &cColStride );
        }
        return;
      }
      // One dot product per element: row i of op(A) with column j of B (dotc conjugates A for 'C'). Row i
      // of A steps aColStride between elements; row i of A' is column i of A and steps aRowStride.
      int aInc = ta ? aRowStride : aColStride, aStep = ta ? aColStride : aRowStride;
      for ( int i = 0; i < m; i++ )
      {
        int aStart = AdjustVectorOffset( k, aInc, a.Offset + i*aStep );
        for ( int j = 0; j < n; j++ )
        {
          int bStart = AdjustVectorOffset( k, bRowStride, b.Offset + j*bColStride );
          FloatComplex sum = new FloatComplex( 0f, 0f );
          if ( k > 0 )
          {
            fixed ( FloatComplex* pa = &a.Data[aStart], pb = &b.Data[bStart] )
            {
              if ( transa == 'C' )
              {
                if ( NMathConfiguration.LogVerbose ) NMathConfiguration.Log( "Native call: cdotc" );
                Cdotc( &sum, &k, pa, &aInc, pb, &bRowStride );
              }
              else
              {
                if ( NMathConfiguration.LogVerbose ) NMathConfiguration.Log( "Native call: cdotu" );
                Cdotu( &sum, &k, pa, &aInc, pb, &bRowStride );
              }
            }
          }
          c.Data[c.Offset + i*cRowStride + j*cColStride] = sum;
        }
      }
    }

    /// <summary>
    /// c = alpha*op(a)*op(b) + beta*c with gemm, for matrices stored column by column without
    /// gaps (leading dimensions are the stored row counts).
    /// </summary>
    public unsafe void GeneralMatrixMultiply( char transa, char transb, int m, int n, int k,
      FloatComplex alpha, FloatComplexDataBlock a, FloatComplexDataBlock b, FloatComplex beta, FloatComplexDataBlock c )
    {
      int lda = Math.Max( 1, ( transa == 'N' || transa == 'n' ) ? m : k );
      int ldb = Math.Max( 1, ( transb == 'N' || transb == 'n' ) ? k : n );
      int ldc = Math.Max( 1, m );
      fixed ( FloatComplex* pa = &a.Data[a.Offset], pb = &b.Data[b.Offset], pc = &c.Data[c.Offset] )
      {
        if ( NMathConfiguration.LogVerbose ) NMathConfiguration.Log( "Native call: cgemm" );
        Cgemm( &transa, &transb, &m, &n, &k, &alpha, pa, &lda, pb, &ldb, &beta, pc, &ldc );
      }
    }

    /// <summary>
    /// c = op(a)*op(b) element by element, for matrices with any strides. op is selected by 'N',
    /// 'T' or 'C' as for gemm.
    /// </summary>
    public void SimpleMatrixMultiply( FloatComplexMatrix a, FloatComplexMatrix b, FloatComplexMatrix c, char transa, char transb )
    {
      bool ta = transa != 'N' && transa != 'n', tb = transb != 'N' && transb != 'n';
      bool ca = transa == 'C' || transa == 'c', cb = transb == 'C' || transb == 'c';
      int k = ta ? a.Rows : a.Cols;
      FloatComplex[] column = new FloatComplex[c.Rows];
      for ( int j = 0; j < c.Cols; j++ )
      {
        for ( int i = 0; i < c.Rows; i++ )
        {
          FloatComplex sum = new FloatComplex( 0f, 0f );
          for ( int l = 0; l < k; l++ )
          {
            FloatComplex x = ta ? a[l, i] : a[i, l];
            FloatComplex y = tb ? b[j, l] : b[l, j];
            if ( ca ) x = new FloatComplex( x.Real, -x.Imag );
            if ( cb ) y = new FloatComplex( y.Real, -y.Imag );
            sum = sum + x*y;
          }
          column[i] = sum;
        }
        for ( int i = 0; i < c.Rows; i++ )
          c[i, j] = column[i];
      }
    }

    /// <summary>C = A * B; A is m by k, B is k by n, C is m by n. With useDotProducts every
    /// element of C is one dot product; otherwise gemm is used where UseGemm allows.</summary>
    public void Product( int m, int n, int k,
      DoubleComplexDataBlock a, int aRowStride, int aColStride,
      DoubleComplexDataBlock b, int bRowStride, int bColStride,
      DoubleComplexDataBlock c, int cRowStride, int cColStride, bool useDotProducts )
    {
      OpProduct( 'N', m, n, k, a, aRowStride, aColStride, b, bRowStride, bColStride,
        c, cRowStride, cColStride, useDotProducts );
    }

    /// <summary>C = A' * B; A is k by m, B is k by n, C is m by n. With useDotProducts every
    /// element of C is one dot product; otherwise gemm is used where UseGemm allows.</summary>
    public void TransposeProduct( int m, int n, int k,
      DoubleComplexDataBlock a, int aRowStride, int aColStride,
      DoubleComplexDataBlock b, int bRowStride, int bColStride,
      DoubleComplexDataBlock c, int cRowStride, int cColStride, bool useDotProducts )
    {
      OpProduct( 'T', m, n, k, a, aRowStride, aColStride, b, bRowStride, bColStride,
        c, cRowStride, cColStride, useDotProducts );
    }

    /// <summary>C = conj(A') * B; A is k by m, B is k by n, C is m by n. With useDotProducts every
    /// element of C is one dot product; otherwise gemm is used where UseGemm allows.</summary>
    public void ConjTransposeProduct( int m, int n, int k,
      DoubleComplexDataBlock a, int aRowStride, int aColStride,
      DoubleComplexDataBlock b, int bRowStride, int bColStride,
      DoubleComplexDataBlock c, int cRowStride, int cColStride, bool useDotProducts )
    {
      OpProduct( 'C', m, n, k, a, aRowStride, aColStride, b, bRowStride, bColStride,
        c, cRowStride, cColStride, useDotProducts );
    }

    /// <summary>C = op(A) * B for Product (transa 'N', A is m by k), TransposeProduct (transa 'T',
    /// A is k by m) and ConjTransposeProduct (transa 'C', A is k by m); B is k by n, C is m by n.</summary>
    private unsafe void OpProduct( char transa, int m, int n, int k,
      DoubleComplexDataBlock a, int aRowStride, int aColStride,
      DoubleComplexDataBlock b, int bRowStride, int bColStride,
      DoubleComplexDataBlock c, int cRowStride, int cColStride, bool useDotProducts )
    {
      if ( m <= 0 || n <= 0 ) return;
      bool ta = transa != 'N';
      if ( !useDotProducts && UseGemm( m, n, k, ta ? k : m, aRowStride, aColStride, bRowStride, bColStride, cRowStride, cColStride ) )
      {
        char transb = 'N';
        DoubleComplex alpha = new DoubleComplex( 1.0, 0.0 ), beta = new DoubleComplex( 0.0, 0.0 );
        fixed ( DoubleComplex* pa = &a.Data[a.Offset], pb = &b.Data[b.Offset], pc = &c.Data[c.Offset] )
        {
          if ( NMathConfiguration.LogVerbose ) NMathConfiguration.Log( "Native call: zgemm" );
          Zgemm( &transa, &transb, &m, &n, &k, &alpha, pa, &aColStride, pb, &bColStride, &beta, pc, &cColStride );
        }
        return;
      }
      // One dot product per element: row i of op(A) with column j of B (dotc conjugates A for 'C'). Row i
      // of A steps aColStride between elements; row i of A' is column i of A and steps aRowStride.
      int aInc = ta ? aRowStride : aColStride, aStep = ta ? aColStride : aRowStride;
      for ( int i = 0; i < m; i++ )
      {
        int aStart = AdjustVectorOffset( k, aInc, a.Offset + i*aStep );
        for ( int j = 0; j < n; j++ )
        {
          int bStart = AdjustVectorOffset( k, bRowStride, b.Offset + j*bColStride );
          DoubleComplex sum = new DoubleComplex( 0.0, 0.0 );
          if ( k > 0 )
          {
            fixed ( DoubleComplex* pa = &a.Data[aStart], pb = &b.Data[bStart] )
            {
              if ( transa == 'C' )
              {
                if ( NMathConfiguration.LogVerbose ) NMathConfiguration.Log( "Native call: zdotc" );
                Zdotc( &sum, &k, pa, &aInc, pb, &bRowStride );
              }
              else
              {
                if ( NMathConfiguration.LogVerbose ) NMathConfiguration.Log( "Native call: zdotu" );
                Zdotu( &sum, &k, pa, &aInc, pb, &bRowStride );
              }
            }
          }
          c.Data[c.Offset + i*cRowStride + j*cColStride] = sum;
        }
      }
    }

    /// <summary>
    /// c = alpha*op(a)*op(b) + beta*c with gemm, for matrices stored column by column without
    /// gaps (leading dimensions are the stored row counts).
    /// </summary>
    public unsafe void GeneralMatrixMultiply( char transa, char transb, int m, int n, int k,
      DoubleComplex alpha, DoubleComplexDataBlock a, DoubleComplexDataBlock b, DoubleComplex beta, DoubleComplexDataBlock c )
    {
      int lda = Math.Max( 1, ( transa == 'N' || transa == 'n' ) ? m : k );
      int ldb = Math.Max( 1, ( transb == 'N' || transb == 'n' ) ? k : n );
      int ldc = Math.Max( 1, m );
      fixed ( DoubleComplex* pa = &a.Data[a.Offset], pb = &b.Data[b.Offset], pc = &c.Data[c.Offset] )
      {
        if ( NMathConfiguration.LogVerbose ) NMathConfiguration.Log( "Native call: zgemm" );
        Zgemm( &transa, &transb, &m, &n, &k, &alpha, pa, &lda, pb, &ldb, &beta, pc, &ldc );
      }
    }

    /// <summary>
    /// c = op(a)*op(b) element by element, for matrices with any strides. op is selected by 'N',
    /// 'T' or 'C' as for gemm.
    /// </summary>
    public void SimpleMatrixMultiply( DoubleComplexMatrix a, DoubleComplexMatrix b, DoubleComplexMatrix c, char transa, char transb )
    {
      bool ta = transa != 'N' && transa != 'n', tb = transb != 'N' && transb != 'n';
      bool ca = transa == 'C' || transa == 'c', cb = transb == 'C' || transb == 'c';
      int k = ta ? a.Rows : a.Cols;
      DoubleComplex[] column = new DoubleComplex[c.Rows];
      for ( int j = 0; j < c.Cols; j++ )
      {
        for ( int i = 0; i < c.Rows; i++ )
        {
          DoubleComplex sum = new DoubleComplex( 0.0, 0.0 );
          for ( int l = 0; l < k; l++ )
          {
            DoubleComplex x = ta ? a[l, i] : a[i, l];
            DoubleComplex y = tb ? b[j, l] : b[l, j];
            if ( ca ) x = new DoubleComplex( x.Real, -x.Imag );
            if ( cb ) y = new DoubleComplex( y.Real, -y.Imag );
            sum = sum + x*y;
          }
          column[i] = sum;
        }
        for ( int i = 0; i < c.Rows; i++ )
          c[i, j] = column[i];
      }
    }

    #endregion

    #region Scaling into a second vector

    /// <summary>y = s*x, x unchanged.</summary>
    [System.Security.SecuritySafeCritical]
    public unsafe void Multiply( int n, double s, DoubleDataBlock x, int incx, DoubleDataBlock y, int incy )
    {
      int xOffset = AdjustVectorOffset( n, incx, x.Offset );
      int yOffset = AdjustVectorOffset( n, incy, y.Offset );

      fixed ( double* xx = &x.Data[xOffset], yy = &y.Data[yOffset] )
      {
        if ( NMathConfiguration.LogVerbose )
          NMathConfiguration.Log( "Native call: dcopy" );
        Dcopy( &n, xx, &incx, yy, &incy );
        if ( NMathConfiguration.LogVerbose )
          NMathConfiguration.Log( "Native call: dscal" );
        Dscal( &n, &s, yy, &incy );
      }
    }

    /// <summary>y = a*x for a complex scalar a, x unchanged.</summary>
    public void Multiply( int n, DoubleComplex a, DoubleComplexDataBlock x, int incx,
      DoubleComplexDataBlock y, int incy )
    {
      int xi = x.Offset, yi = y.Offset;
      for ( int i = 0; i < n; i++ )
      {
        DoubleComplex v = x.Data[xi];
        y.Data[yi] = new DoubleComplex( a.Real*v.Real - a.Imag*v.Imag, a.Real*v.Imag + a.Imag*v.Real );
        xi += incx;
        yi += incy;
      }
    }

    #endregion
  }
}
