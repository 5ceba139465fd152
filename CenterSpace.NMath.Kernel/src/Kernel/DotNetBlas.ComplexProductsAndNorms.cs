using System;
using CenterSpace.NMath.Core;
using CenterSpace.NMath.Native;

namespace CenterSpace.NMath.Kernel
{
  /// <summary>
  /// Kernel for .NET Blas functions.
  /// </summary>
  public partial class DotNetBlas : KernelBase, INMathKernel
  {
    #region Product

    public void Product(int m, int n,
      DoubleComplexDataBlock a, int aRowStride, int aColStride,
      DoubleComplexDataBlock x, int incx,
      DoubleComplexDataBlock y, int incy)
    {
      // When we send the arrays to the unmanaged code we have to make
      // sure there are no elements before the first element referenced.
      int xoffset = AdjustVectorOffset(n, incx, x.Offset);
      int yoffset = AdjustVectorOffset(m, incy, y.Offset);
      unsafe
      {
        fixed ( DoubleComplex * xptr = &x.Data[xoffset],
               yptr = &y.Data[yoffset] )
        {

          // if compact strides (stride 1 between consecutive rows, and
          // stride m between consecutive columns) use zgemv
          if ( IsCompactStride(m, aRowStride, aColStride) )
          {
            // There's no need to send the strides and dimensions to
            // the native call; they are determined by m and n.
            fixed( DoubleComplex * aptr = &a.Data[a.Offset] )
            {
              DoubleComplex alpha = new DoubleComplex(1.0, 0.0);
              DoubleComplex beta = new DoubleComplex(0.0, 0.0);
              char trans = 'N';
              if ( NMathConfiguration.LogVerbose )
              {
                NMathConfiguration.Log("Native call: zgemv");
              }
              // beta is 0, so y is overwritten with A*x, as the dot loop does. lda is m because
              // the compact layout has no padding between columns.
              Zgemv(&trans, &m, &n, &alpha, aptr, &m, xptr, &incx,
                    &beta, yptr, &incy);
            }
          }
          else
          {
            // gather all the non-compact cases into a dot loop
            ProductUsingZdotu(m, n, a, aRowStride, aColStride, x, incx, y, incy);
          }
        }
      }
    }


    public void ProductUsingZdotu(int m, int n,
      DoubleComplexDataBlock a, int aRowStride, int aColStride,
      DoubleComplexDataBlock x, int incx,
      DoubleComplexDataBlock y, int incy)
    {
      // When we send the arrays to the unmanaged code we have to make
      // sure there are no elements before the first element referenced.
      int xoffset = AdjustVectorOffset(n, incx, x.Offset);
      int yoffset = AdjustVectorOffset(m, incy, y.Offset);
      unsafe
      {
        fixed (DoubleComplex * xptr = &x.Data[xoffset],
               yptr = &y.Data[yoffset])
        {
          int columnOffset;
          for ( int i = 0; i < m; i++ )
          {
            columnOffset = AdjustVectorOffset(n, aColStride,
              a.Offset + i*aRowStride);
            fixed(DoubleComplex * aptr = &a.Data[columnOffset])
            {
              if ( NMathConfiguration.LogVerbose )
              {
                NMathConfiguration.Log("Native call: zdotu");
              }
              // This writes the dot product of row i of A (stepping by aColStride) with x into
              // element i of y. Each row gets its own pinned start, so a negative column stride is
              // handled per row.
              Zdotu(yptr + i*incy, &n, aptr, &aColStride, xptr, &incx);
            }
          }
        }
      }
    }

    public void ConjTransposeProduct(int m, int n,
      DoubleComplexDataBlock a, int aRowStride, int aColStride,
      DoubleComplexDataBlock x, int incx,
      DoubleComplexDataBlock y, int incy)
    {
      // When we send the arrays to the unmanaged code we have to make
      // sure there are no elements before the first element referenced.
      int xoffset = AdjustVectorOffset(m, incx, x.Offset);
      int yoffset = AdjustVectorOffset(n, incy, y.Offset);
      unsafe
      {
        fixed (DoubleComplex * xptr = &x.Data[xoffset],
               yptr = &y.Data[yoffset] )
        {

          // if compact strides (stride 1 between consecutive rows, and
          // stride m between consecutive columns) use zgemv
          if ( IsCompactStride(m, aRowStride, aColStride) )
          {
            // There's no need to send the strides and dimensions to
            // the native call; they are determined by m and n.
            fixed (DoubleComplex * aptr = &a.Data[a.Offset])
            {
              DoubleComplex alpha = new DoubleComplex(1.0, 0.0);
              DoubleComplex beta = new DoubleComplex(0.0, 0.0);
              char trans = 'C';
              if ( NMathConfiguration.LogVerbose )
              {
                NMathConfiguration.Log("Native call: zgemv");
              }
              // With trans 'C', zgemv computes y = A^H*x, reading x as length m and writing y as
              // length n.
              Zgemv(&trans, &m, &n, &alpha, aptr, &m, xptr, &incx,
                    &beta, yptr, &incy);
            }
          }
          else
          {
            // gather all the non-compact cases into a dot loop
            int columnOffset;
            for ( int i = 0; i < n; i++ )
            {
              columnOffset = AdjustVectorOffset(m, aRowStride,
                a.Offset + i*aColStride);
              fixed(DoubleComplex * aptr = &a.Data[columnOffset])
              {
                if ( NMathConfiguration.LogVerbose )
                {
                  NMathConfiguration.Log("Native call: zdotc");
                }
                // zdotc conjugates its first vector argument, so each result is conj(column i of
                // A) dotted with x, which is one entry of A^H*x.
                Zdotc(yptr + i*incy, &m, aptr, &aRowStride, xptr, &incx);
              }
            }
          }
        }
      }
    }
    #endregion

    #region LU Factorization

    public int LUFactorization(int rows, int cols,
      DoubleComplexDataBlock a, int[] ipvt)
    {
      int info;
      unsafe
      {
        // When we send the arrays to the unmanaged code we have to make
        // sure there are no elements before the first element referenced.
        fixed ( DoubleComplex* aptr = &a.Data[a.Offset] )
        {
          fixed ( int* ipvtptr = ipvt )
          {
            BridgeKernel nativeKernel = (BridgeKernel)
              BridgeManager.Instance.CurrentBridgeKernel;
            nativeKernel.ComplexDoubleLuFactor(&rows, &cols, aptr, &rows, ipvtptr,
              &info);
          }
        }
      }
      // The native factorization returns 1-based pivot rows. They are converted to 0-based here,
      // and every native call that reads ipvt must convert them back first.
      AdjustIndicesDown(ipvt);

      return info;
    }

    public int LUInverse(int n, DoubleComplexDataBlock a, int lda, int[] ipvt)
    {
      // This converts the 0-based pivots back to 1-based for zgetri. AdjustIndicesDown below
      // restores them, so the two calls must stay paired or the caller's ipvt is left shifted.
      AdjustIndicesUp(ipvt);
      int lWork = -1;
      DoubleComplex[] workArray = new DoubleComplex[1];
      int info;
      // When we send the arrays to the unmanaged code we have to make
      // sure there are no elements before the first element referenced.
      unsafe
      {
        fixed ( DoubleComplex* aptr = &a.Data[a.Offset],
               work = workArray )
        {
          fixed ( int* ipvtptr = ipvt )
          {
            if ( NMathConfiguration.LogVerbose )
            {
              NMathConfiguration.Log("Native call: zgetri");
            }
            // With lWork = -1, this first call only queries the workspace size. The optimal length
            // comes back in the real part of workArray[0], and the matrix is not touched.
            Zgetri(&n, aptr, &lda, ipvtptr, work, &lWork, &info);
            lWork = (int)workArray[0].Real;
            DoubleComplex[] wArray = new DoubleComplex[lWork];
            fixed ( DoubleComplex* w = wArray )
            {
              if ( NMathConfiguration.LogVerbose )
              {
                NMathConfiguration.Log("Native call: zgetri");
              }
              // This second call does the inversion in place, using the workspace size reported by
              // the query.
              Zgetri(&n, aptr, &lda, ipvtptr, w, &lWork, &info);
            }
          }
        }
      }
      AdjustIndicesDown(ipvt);

      return info;
    }

    public double LUCond(char norm, int n, double anorm,
      DoubleComplexDataBlock a, int lda)
    {
      // When we send the arrays to the unmanaged code we have to make
      // sure there are no elements before the first element referenced.
      // Also, we need to make the arrays the expected size.
      DoubleComplex[] w1Array = new DoubleComplex[2 * n];
      double[] w2Array = new double[2 * n];
      double rcond;
      int info;
      unsafe
      {
        fixed (DoubleComplex* aptr = &a.Data[a.Offset],
               w1 = w1Array)
        {
          fixed (double* w2 = w2Array)
          {
            if ( NMathConfiguration.LogVerbose )
            {
              NMathConfiguration.Log("Native call: zgecon");
            }
            Zgecon(&norm, &n, aptr, &lda, &anorm, &rcond,
              w1, w2, &info);
          }
        }
      }
      // This is the reciprocal condition number estimate, near 0 for a nearly singular matrix.
      // anorm must be the norm of the original matrix, of the same type as norm, and a must
      // already hold its LU factors.
      return rcond;
    }
    #endregion

    #region ArrayOps

    // Conjugate transpose matrix-matrix product
    public void ConjTransposeProduct(int m, int n, int k,
      FloatComplexDataBlock a, int aRowStride, int aColStride,
      FloatComplexDataBlock b, int bRowStride, int bColStride,
      FloatComplexDataBlock c, int cRowStride, int cColStride)
    {
      ConjTransposeProduct(m, n, k, a, aRowStride, aColStride,
        b, bRowStride, bColStride, c, cRowStride, cColStride, false);
    }

    //  vector addition B += A
    public void Add(int rows, int cols,
      FloatComplexDataBlock AData, int ARowStride, int AColStride,
      FloatComplexDataBlock BData, int BRowStride, int BColStride)
    {
      // alpha 1 makes caxpy a plain B += A, column by column, since the columns need not be
      // contiguous.
      FloatComplex alpha = new FloatComplex(1f, 0f);
      int length = rows;
      int aoffset, boffset;

      // When we send the arrays to the unmanaged code we have to make
      // sure there are no elements before the first element referenced.
      for ( int j = 0; j < cols; j++ ) // for each column
      {
        // offset to start of column
        aoffset = AdjustVectorOffset(length, ARowStride,
          AData.Offset + j*AColStride);
        // Each column is pinned at its own adjusted start, so negative row strides work.
        boffset = AdjustVectorOffset(length, BRowStride,
          BData.Offset + j*BColStride);
        unsafe
        {
          fixed (FloatComplex* aptr = &AData.Data[aoffset],
                 bptr = &BData.Data[boffset] )
          {
            if ( NMathConfiguration.LogVerbose )
            {
              NMathConfiguration.Log("Native call: caxpy");
            }
            Caxpy(&length, &alpha, aptr, &ARowStride,
              bptr, &BRowStride);
          }
        }
      }
    }

    //  vector-scalar product A *= alpha
    public void Scale(int rows, int cols, FloatComplex a,
      FloatComplexDataBlock AData, int ARowStride, int AColStride)
    {
      int length = rows;
      int aoffset;

      // When we send the arrays to the unmanaged code we have to make
      // sure there are no elements before the first element referenced.
      for ( int j = 0; j < cols; j++ ) // for each column
      {
        // offset to start of column
        aoffset = AdjustVectorOffset(length, ARowStride,
          AData.Offset + j*AColStride);
        unsafe
        {
          fixed ( FloatComplex* aptr = &AData.Data[aoffset] )
          {
            if ( NMathConfiguration.LogVerbose )
            {
              NMathConfiguration.Log("Native call: cscal");
            }
            // The scalar is passed by address, so a must be a local copy that is held still for
            // the call.
            Cscal(&length, &a, aptr, &ARowStride);
          }
        }
      }
    }

    // matrix-matrix product C = A * B, A is (m by k), B is (k by n)
    public void Product(int m, int n, int k,
      FloatComplexDataBlock a, int aRowStride, int aColStride,
      FloatComplexDataBlock b, int bRowStride, int bColStride,
      FloatComplexDataBlock c, int cRowStride, int cColStride)
    {
      Product(m, n, k, a, aRowStride, aColStride, b, bRowStride, bColStride,
        c, cRowStride, cColStride, false);
    }

    // matrix-matrix transpose product C = A' * B,
    // A is (k by m), B is (k by n)
    public void TransposeProduct(int m, int n, int k,
      FloatComplexDataBlock a, int aRowStride, int aColStride,
      FloatComplexDataBlock b, int bRowStride, int bColStride,
      FloatComplexDataBlock c, int cRowStride, int cColStride)
    {
      TransposeProduct(m, n, k, a, aRowStride, aColStride, b, bRowStride,
        bColStride, c, cRowStride, cColStride, false);
    }

    // A[i,j] = 0, if A[i,j] < 0
    public unsafe void MakeNonNegative(int rows, int cols, DoubleDataBlock AData,
      int ARowStride, int AColStride)
    {
      int i, j;
      fixed ( double* adata = &AData.Data[AData.Offset] )
      {
        for ( i = 0; i < rows; i++ )
        {
          for ( j = 0; j < cols; j++ )
          {
            // NaN fails the < 0 test and is left as is, and so is -0.0.
            double val = *(adata + i*ARowStride + j*AColStride);
            if ( val < 0.0 )
            {
              *(adata + i*ARowStride + j*AColStride) = 0.0;
            }
          }
        }
      }
    }

    // Divides each component of one double array by the corresponding
    // component of another, setting it equal to some small value if
    // the divisor is zero
    public unsafe void SafeDivide(int len, Double[] a, Double[] b, Double[] c)
    {
      // All three arrays must hold at least len elements. They also must not be empty even when
      // len is 0, because &a[0] is taken below.
      if ( ( len > b.Length ) || ( len > c.Length ) || (len > a.Length) )
      {
        throw new ArgumentException("Arrays do not have enough elements.");
      }

      // C[i] = A[i] / B[i], subject to B[i] != 0

      // The idea here is to avoid B[i] = 0 by setting B[i] to a
      // very small number.  Unfortunately, we can't use Double.Epsilon for
      // this purpose because if the numerator is also epsilon we'll get a
      // zero divide in places like f/f' in NLS, etc.
      fixed ( double* adata = &a[0], bdata = &b[0], cdata = &c[0] )
      {
        for ( int i = 0; i < len; i++ )
        {
          double cVal = *(bdata + i);
          // -0.0 also equals 0 and is replaced. A NaN divisor is not replaced and yields NaN.
          double ai = cVal == 0 ? ZeroReplacement : cVal;
          *(cdata + i) = *(adata + i) / ai;
        }
      }
    }

    #endregion

    #region MatrixNorms

    // Frobenius matrix norm
    public double FrobNorm(int m, int n, int lda, DoubleDataBlock a)
    {
      char norm = 'F';
      return MatrixNorm(norm, m, n, lda, a);
    }

    // Frobenius matrix norm
    public float FrobNorm(int m, int n, int lda, FloatDataBlock a)
    {
      char norm = 'F';
      return MatrixNorm(norm, m, n, lda, a);
    }

    // Frobenius matrix norm
    public double FrobNorm(int m, int n, int lda, DoubleComplexDataBlock a)
    {
      char norm = 'F';
      return MatrixNorm(norm, m, n, lda, a);
    }

     // Frobenius matrix norm
    public float FrobNorm(int m, int n, int lda, FloatComplexDataBlock a)
    {
      char norm = 'F';
      return MatrixNorm(norm, m, n, lda, a);
    }

    //  one (column sum) norm
    public double OneNorm(int m, int n, int lda, DoubleDataBlock a)
    {
      char norm = '1';
      return MatrixNorm(norm, m, n, lda, a);
    }

    public double InfinityNorm(int m, int n, int lda, DoubleDataBlock a)
    {
      char norm = 'I';
      return MatrixNorm(norm, m, n, lda, a);
    }


    // matrix norms
    public double MatrixNorm(char normType, int m, int n, int lda,
      DoubleDataBlock a)
    {

      double[] work = null;
      // Only the infinity norm uses workspace, one entry per row, and m+1 leaves one spare. For
      // the other norm types work stays null, and fixed on a null array yields a null pointer,
      // which the norm routine does not read.
      if (normType == 'I' || normType == 'i')
      {
        work = new double[m+1];
      }

      double retVal = 0.0;
      // When we send the arrays to the unmanaged code we have to make
      // sure there are no elements before the first element referenced.
      unsafe
      {
        fixed ( double* adata = &a.Data[a.Offset],
               wdata = work )
        {
          if ( NMathConfiguration.LogVerbose )
          {
            NMathConfiguration.Log("Native call: dlange");
          }
          retVal = Dlange(&normType, &m, &n, adata, &lda, wdata);
        }
      }

      return retVal;
    }


    // matrix norms
    public float MatrixNorm(char normType, int m, int n, int lda, FloatDataBlock a)
    {
      float[] work = null;
      if (normType == 'I' || normType == 'i')
      {
        work = new float[m+1];
      }

      float retVal = 0.0f;
      // When we send the arrays to the unmanaged code we have to make
      // sure there are no elements before the first element referenced.
      unsafe
      {
        fixed ( float* adata = &a.Data[a.Offset],
               wdata = work ) 
        {
          if ( NMathConfiguration.LogVerbose )
          {
            NMathConfiguration.Log("Native call: slange");
          }
          retVal = Slange(&normType, &m, &n, adata, &lda, wdata);
        }
      }

      return retVal;
    }


    // matrix norms
    public float MatrixNorm(char normType, int m, int n, int lda,
      FloatComplexDataBlock a)
    {
      float[] work = null;
      if (normType == 'I' || normType == 'i')
      {
        work = new float[m+1];
      }

      float retVal = 0.0f;
      // When we send the arrays to the unmanaged code we have to make
      // sure there are no elements before the first element referenced.
      unsafe
      {
        fixed ( FloatComplex* adata = &a.Data[a.Offset] )
        {
          fixed ( float* wdata = work ) 
          {
            if ( NMathConfiguration.LogVerbose )
            {
              NMathConfiguration.Log("Native call: clange");
            }
            retVal = Clange(&normType, &m, &n, adata, &lda, wdata);
          }
        }
      }

      return retVal;
    }

    // matrix norms
    public double MatrixNorm(char normType, int m, int n, int lda,
      DoubleComplexDataBlock a)
    {
      double[] work = null;
      if (normType == 'I' || normType == 'i')
      {
        work = new double[m+1];
      }

      double retVal = 0.0;
      // When we send the arrays to the unmanaged code we have to make
      // sure there are no elements before the first element referenced.
      unsafe
      {
        fixed ( DoubleComplex* adata = &a.Data[a.Offset] )
        {
          fixed ( double* wdata = work )
          {
            if ( NMathConfiguration.LogVerbose )
            {
              NMathConfiguration.Log("Native call: zlange");
            }
            retVal = Zlange(&normType, &m, &n, adata, &lda, wdata);
          }
        }
      }

      return retVal;
    }

    #endregion

    /// <summary>
    /// BLAS routines with a negative increment expect the pointer to the lowest-addressed element,
    /// which is the logically last one. This moves the offset back to it. For example, n=4, inc=-2,
    /// offset=10 gives 10 + 3*(-2) = 4. With a non-negative increment the offset is returned
    /// unchanged.
    /// </summary>
    public static int AdjustVectorOffset(int n, int inc, int offset)
    {
      // correction for negative increment
      return inc >= 0 ? offset : offset + ( n - 1 ) * inc;
    }

    public static void AdjustIndicesDown(int[] indices)
    {
      for ( int i = 0; i < indices.Length; i++ )
      {
        indices[i]--;
      }
    }

    public static void AdjustIndicesUp(int[] indices)
    {
      for ( int i = 0; i < indices.Length; i++ )
      {
        indices[i]++;
      }
    }

    // stride 1 between consecutive rows and stride numRows between
    // consecutive columns
    public static bool IsCompactStride(int numRows, int rowStride, int colStride)
    {
      // This is column-major storage with leading dimension equal to the row count. Only then can
      // the whole matrix be handed to zgemv with lda = m.
      return rowStride == 1 && colStride == numRows;
    }

    // exchanges *a with *b and *c with *d
    private static unsafe void SwapIntPairs(int* a, int* b, int* c, int* d)
    {
      // The two pairs are swapped independently. If a and b point to the same int, nothing
      // changes.
      int temp = *a;
      *a = *b;
      *b = temp;
      temp = *c;
      *c = *d;
      *d = temp;
    }

    // sum of squared deviations from the mean of n strided values
    private static unsafe float SumSquaredDeviations(int n, float* x, int inc)
    {
      // For n of 0 or 1, varies stays false and 0 is returned, which also avoids dividing by n = 0
      // below.
      float sumOfSquares = 0f;
      float sum = 0f;
      float previous = 0f;
      bool varies = false;
      for ( int i = 0; i < n; i++ )
      {
        float value = x[i*inc];
        if ( !varies && i > 0 && value != previous )
        {
          varies = true;
        }
        previous = value;
        sum += value;
        sumOfSquares += value*value;
      }
      // If every value is the same, the answer is exactly 0. The one-pass formula could leave a
      // small rounding residue here.
      if ( !varies )
      {
        return 0f;
      }

      // This is the one-pass form sum(x^2) - (sum x)^2/n. For example, 1, 2, 3 gives 14 - 36/3 =
      // 2.
      float result = sumOfSquares - sum*sum/n;
      if ( result >= 0f )
      {
        return result;
      }

      // rounding made the one-pass result negative; use two passes
      float total = 0f;
      // The two-pass method recomputes the mean and sums squared deviations. It cannot cancel
      // catastrophically, and Max only guards the sign.
      for ( int i = 0; i < n; i++ )
      {
        total += x[i*inc];
      }
      float mean = total/n;
      result = 0f;
      for ( int i = 0; i < n; i++ )
      {
        float deviation = x[i*inc] - mean;
        result += deviation*deviation;
      }
      return Math.Max(0f, result);
    }

    // sum of squared deviations from the mean of n strided values
    private static unsafe double SumSquaredDeviations(int n, double* x, int inc)
    {
      double sumOfSquares = 0.0;
      double sum = 0.0;
      double previous = 0.0;
      bool varies = false;
      for ( int i = 0; i < n; i++ )
      {
        double value = x[i*inc];
        if ( !varies && i > 0 && value != previous )
        {
          varies = true;
        }
        previous = value;
        sum += value;
        sumOfSquares += value*value;
      }
      if ( !varies )
      {
        return 0.0;
      }

      // This is the same one-pass form as the float overload, with the same example: 1, 2, 3 gives
      // 14 - 36/3 = 2.
      double result = sumOfSquares - sum*sum/n;
      if ( result >= 0.0 )
      {
        return result;
      }

      // rounding made the one-pass result negative; use two passes
      double total = 0.0;
      // As in the float overload, the two-pass recomputation is used only when rounding drove the
      // one-pass result negative.
      for ( int i = 0; i < n; i++ )
      {
        total += x[i*inc];
      }
      double mean = total/n;
      result = 0.0;
      for ( int i = 0; i < n; i++ )
      {
        double deviation = x[i*inc] - mean;
        result += deviation*deviation;
      }
      return Math.Max(0.0, result);
    }

    private unsafe struct StrideDescriptor
    {
      public int Length;
      public int Stride;
      public int Rank;
      public byte* BasePointer;
      public byte* EndPointer;
      public byte* CursorPointer;
      public byte* MarkerPointer;
    }
  }
}
