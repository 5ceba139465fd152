namespace CenterSpace.NMath.Kernel
{
  #region Using Directives

  using System;
  using System.Security;
  using System.Runtime.InteropServices;

  using CenterSpace.NMath.Core;

  #endregion

  /// <summary>
  /// BLAS and other support functions.
  /// </summary>
  public partial class DotNetBlas : KernelBase, INMathKernel
  {
    /// <summary>
    /// Initializes a new instance of the <see cref="DotNetBlas"/> class.
    /// </summary>
    public DotNetBlas()
    {
    }

    #region Memory allocation and routines
    private static double ZeroReplacement = 1e-9;

    /// <summary>
    /// Free MKL buffers allocated by MKL.
    /// </summary>
    [SecuritySafeCritical]
    public void MklFreeBuffers()
    {
      MklFreeBuffers2();
    }

    /// <summary>
    /// Get version the version of MKL library.
    /// </summary>
    /// <returns>A string containing the version number.</returns>
    [SecuritySafeCritical]
    public unsafe string MKLGetVersion()
    {
      StrideDescriptor v = MklGetVersion();
      // The native version record reuses StrideDescriptor fields: Length, Stride and Rank hold the
      // version numbers, and EndPointer points to an ANSI build string.
      string platform = Marshal.PtrToStringAnsi( new IntPtr( v.EndPointer ) );
      return String.Format( "{0}.{1} Update {2}; Build {3}", v.Length,
                            v.Stride, v.Rank, platform );

    }

    /// <summary>
    /// Set the number of threads that the internal function will use.
    /// </summary>
    /// <param name="i">Number of threads</param>
    [SecuritySafeCritical]
    public unsafe void MklSetNumThreads( int i )
    {
      // The native entry takes the thread count by pointer, so the address of the local parameter
      // is passed.
      MklSetNumThreads2( &i );
    }

    /// <summary>
    /// Set CBWR compatibility mode and branches.
    /// </summary>
    /// <param name="i">Can be one of the following
    /// 0: CNR ON; Vendor specific mode, Auto Branch
    /// 1: Bit - CNR on; Vendor specific mode, Auto Branch
    /// 2: Bit - CNR off; Vendor specific mode, Auto Branch
    /// 3: Bit - CNR off; Vendor specific mode, No Branch
    /// 4: Bit - CNR on; Vendor specific mode, Auto Branch
    /// 5: Bit - CNR on; Vendor specific mode, No Branch
    /// -1 to disable all CBWR functionality    
    /// </param>
    [SecuritySafeCritical]
    public unsafe void MklSetCbwr( int i )
    {
      MklCbwrSet( &i );
    }
    #endregion // Memory allocation and routines

    #region MKL/BLAS calls and wrappers


    /// <summary>
    /// Matrix multiplication.
    /// </summary>
    /// <param name="transa">Specifies the form of op( a ) used in 
    /// the matrix multiplication: 
    /// If it equals 'N', then op(a)=a. 
    /// If it equals 'T', then op(a)=a'. 
    /// If it equals 'C', then op(a)=conjg(a').</param>
    /// <param name="transb">Specifies the form of op(b) used in 
    /// the matrix multiplication: 
    /// If it equals 'N', then op(b)=b. 
    /// If it equals 'T', then op(b)=b'. 
    /// If it equals 'C', then op(b)=conjg(b').</param>
    /// <param name="m">On entry, m specifies the number of rows of
    /// the matrix op(a) and the number of rows of the matrix c.</param>
    /// <param name="n">n specifies the number of columns of the matrix op(b) 
    /// and the number of columns of the matrix c.</param>
    /// <param name="k">k specifies the number of columns of the matrix op(a) 
    /// and the number of rows of the matrix op(b).</param>
    /// <param name="a">a contains the rectangular matrix a.</param>
    /// <param name="b">b contains the rectangular matrix b.</param>
    /// <param name="c">c contains the rectangular matrix c.</param>
    public void GeneralMatrixMultiply( char transa, char transb, int m, int n,
                                       int k, DoubleMatrix a,
                                       DoubleMatrix b, DoubleMatrix c )
    {
      // The native path needs all three matrices stored contiguously. If any has gaps, the managed
      // multiply is used instead.
      if ( a.IsCompactStride && b.IsCompactStride && c.IsCompactStride )
      {
        double alpha = 1.0;
        // alpha = 1 and beta = 0 give C = op(A)·op(B). Whatever c held before is discarded, not
        // accumulated.
        double beta = 0.0;
        GeneralMatrixMultiply( transa, transb, m, n, k, alpha,
                               a.DataBlock, b.DataBlock, beta, c.DataBlock );
      }
      else
      {
        SimpleMatrixMultiply( a, b, c, transa, transb );
      }
    }

    /// <summary>
    /// Matrix multiplication.
    /// </summary>
    /// <param name="transa">Specifies the form of op( a ) used in 
    /// the matrix multiplication: 
    /// If it equals 'N', then op(a)=a. 
    /// If it equals 'T', then op(a)=a'. 
    /// If it equals 'C', then op(a)=conjg(a').</param>
    /// <param name="transb">Specifies the form of op(b) used in 
    /// the matrix multiplication: 
    /// If it equals 'N', then op(b)=b. 
    /// If it equals 'T', then op(b)=b'. 
    /// If it equals 'C', then op(b)=conjg(b').</param>
    /// <param name="m">On entry, m specifies the number of rows of
    /// the matrix op(a) and the number of rows of the matrix c.</param>
    /// <param name="n">n specifies the number of columns of the matrix op(b) 
    /// and the number of columns of the matrix c.</param>
    /// <param name="k">k specifies the number of columns of the matrix op(a) 
    /// and the number of rows of the matrix op(b).</param>
    /// <param name="a">a contains the rectangular matrix a.</param>
    /// <param name="b">b contains the rectangular matrix b.</param>
    /// <param name="c">c contains the rectangular matrix c.</param>
    public void GeneralMatrixMultiply( char transa, char transb, int m, int n,
                                       int k, DoubleComplexMatrix a,
                                       DoubleComplexMatrix b, DoubleComplexMatrix c )
    {
      if ( a.IsCompactStride && b.IsCompactStride && c.IsCompactStride )
      {
        DoubleComplex alpha = 1.0;
        DoubleComplex beta = 0.0;
        GeneralMatrixMultiply( transa, transb, m, n, k, alpha,
                               a.DataBlock, b.DataBlock, beta, c.DataBlock );
      }
      else
      {
        SimpleMatrixMultiply( a, b, c, transa, transb );
      }
    }

    /// <summary>
    /// Matrix multiplication.
    /// </summary>
    /// <param name="transa">Specifies the form of op( a ) used in 
    /// the matrix multiplication: 
    /// If it equals 'N', then op(a)=a. 
    /// If it equals 'T', then op(a)=a'. 
    /// If it equals 'C', then op(a)=conjg(a').</param>
    /// <param name="transb">Specifies the form of op(b) used in 
    /// the matrix multiplication: 
    /// If it equals 'N', then op(b)=b. 
    /// If it equals 'T', then op(b)=b'. 
    /// If it equals 'C', then op(b)=conjg(b').</param>
    /// <param name="m">On entry, m specifies the number of rows of
    /// the matrix op(a) and the number of rows of the matrix c.</param>
    /// <param name="n">n specifies the number of columns of the matrix op(b) 
    /// and the number of columns of the matrix c.</param>
    /// <param name="k">k specifies the number of columns of the matrix op(a) 
    /// and the number of rows of the matrix op(b).</param>
    /// <param name="a">a contains the rectangular matrix a.</param>
    /// <param name="b">b contains the rectangular matrix b.</param>
    /// <param name="c">c contains the rectangular matrix c.</param>
    public void GeneralMatrixMultiply( char transa, char transb, int m, int n,
                                       int k, FloatComplexMatrix a,
                                       FloatComplexMatrix b, FloatComplexMatrix c )
    {
      if ( a.IsCompactStride && b.IsCompactStride && c.IsCompactStride )
      {
        FloatComplex alpha = 1.0f;
        FloatComplex beta = 0.0f;
        GeneralMatrixMultiply( transa, transb, m, n, k, alpha,
                               a.DataBlock, b.DataBlock, beta, c.DataBlock );
      }
      else
      {
        SimpleMatrixMultiply( a, b, c, transa, transb );

      }
    }

    /// <summary>
    /// Matrix multiplication.
    /// </summary>
    /// <param name="transa">Specifies the form of op( a ) used in 
    /// the matrix multiplication: 
    /// If it equals 'N', then op(a)=a. 
    /// If it equals 'T', then op(a)=a'. 
    /// If it equals 'C', then op(a)=conjg(a').</param>
    /// <param name="transb">Specifies the form of op(b) used in 
    /// the matrix multiplication: 
    /// If it equals 'N', then op(b)=b. 
    /// If it equals 'T', then op(b)=b'. 
    /// If it equals 'C', then op(b)=conjg(b').</param>
    /// <param name="m">On entry, m specifies the number of rows of
    /// the matrix op(a) and the number of rows of the matrix c.</param>
    /// <param name="n">n specifies the number of columns of the matrix op(b) 
    /// and the number of columns of the matrix c.</param>
    /// <param name="k">k specifies the number of columns of the matrix op(a) 
    /// and the number of rows of the matrix op(b).</param>
    /// <param name="a">a contains the rectangular matrix a.</param>
    /// <param name="b">b contains the rectangular matrix b.</param>
    /// <param name="c">c contains the rectangular matrix c.</param>
    public void GeneralMatrixMultiply( char transa, char transb, int m, int n,
                                       int k, FloatMatrix a,
                                       FloatMatrix b, FloatMatrix c )
    {
      if ( a.IsCompactStride && b.IsCompactStride && c.IsCompactStride )
      {
        float alpha = 1.0f;
        float beta = 0.0f;
        GeneralMatrixMultiply( transa, transb, m, n, k, alpha,
                               a.DataBlock, b.DataBlock, beta, c.DataBlock );
      }
      else
      {
        SimpleMatrixMultiply( a, b, c, transa, transb );
      }
    }

    #region Pseudo-Random Number Generators

    /// <summary>
    /// Generate uniform random numbers using MKL.
    /// </summary>
    /// <param name="seed">Seed to use.</param>
    /// <param name="min">Minimum value for random numbers.</param>
    /// <param name="max">Maximum value for random numbers.</param>
    /// <param name="deviants">Output array.</param>
    [SecuritySafeCritical]
    public unsafe void UniformRandomNumbers( int seed, double min, double max, double[] deviants )
    {
      IntPtr stream = new IntPtr();
      // The same basic generator id is used in NormalRandomNumbers, so equal seeds give repeatable
      // sequences across calls.
      int brng = 2097152;
      int status;

      // Initialize random number generator
      if ( NMathConfiguration.LogVerbose )
        NMathConfiguration.Log( "Native call: vslNewStream" );
      // A new stream is created and deleted on every call, so each call restarts from the seed.
      // Two calls with the same seed return the same numbers.
      status = VslNewStream( &stream, brng, (uint)seed );

      // Generate random number into deviants
      fixed ( double* res = deviants )
      {
        if ( NMathConfiguration.LogVerbose )
          NMathConfiguration.Log( "Native call: vdRngUniform" );

        VdRngUniform( (int)UniformRandomNumberGenerationMethod.Standard,
                      stream.ToPointer(), deviants.Length, res, min, max );
      }
      // De-initialize random number generator
      if ( NMathConfiguration.LogVerbose )
        NMathConfiguration.Log( "Native call: vslDeleteStream" );
      // The stream is freed after generation. The status codes from the native calls are stored
      // but never checked.
      status = VslDeleteStream( &stream );
    }

    /// <summary>
    /// Generate normal random numbers using MKL.
    /// </summary>
    /// <param name="seed">Seed to use.</param>
    /// <param name="mean">Mean of normal distribution.</param>
    /// <param name="stdDeviation">Standard deviation of normal distribution.</param>
    /// <param name="deviants">Output array.</param>
    [SecuritySafeCritical]
    public unsafe void NormalRandomNumbers( int seed, double mean, double stdDeviation, double[] deviants )
      {
      IntPtr stream = new IntPtr();
      int brng = 2097152;
      int status;

      // Initialize random number generator
      if ( NMathConfiguration.LogVerbose )
        NMathConfiguration.Log( "Native call: vslNewStream" );
      VslNewStream( &stream, brng, (uint)seed );
      // Method id passed to the Gaussian generator. It is fixed, so output depends only on the
      // seed, mean and standard deviation.
      int method = 1;

      // Generate random number into deviants
      fixed ( double* res = deviants )
      {
        if ( NMathConfiguration.LogVerbose )
          NMathConfiguration.Log( "Native call: vdRngGaussian" );
        status = VdRngGaussian( method, stream.ToPointer(), deviants.Length, res, mean, stdDeviation );
      }
      // De-initialize random number generator
      if ( NMathConfiguration.LogVerbose )
        NMathConfiguration.Log( "Native call: vslDeleteStream" );
      status = VslDeleteStream( &stream );
    }
    #endregion // Pseudo-Random Number Generators

    #region BLAS Level 1 calls

    #region Float support

    #region BLAS Level 1

    /// <summary>
    /// Singe precision scale.
    /// </summary>
    /// <param name="n">Number of elements to scale.</param>
    /// <param name="a">Scale value.</param>
    /// <param name="x">Vector to scale.</param>
    /// <param name="incx">Stride of vector to scale.</param>
    [SecuritySafeCritical]
    public void Scale( int n, float a, FloatDataBlock x, int incx )
    {
      // n below 1 returns before AdjustVectorOffset or the fixed statement run, so an empty vector
      // never indexes x.Data and never reaches the native call.
      if ( n < 1 )
        return;

      // The pinned address is the element at xOffset, not x.Offset, so a negative stride starts
      // from the position AdjustVectorOffset returns for n and incx.
      int xOffset = AdjustVectorOffset( n, incx, x.Offset );

      unsafe
      {
        fixed ( float* xx = &x.Data[xOffset] )
        {
          if ( NMathConfiguration.LogVerbose )
            NMathConfiguration.Log( "Native call: sscal" );
          Sscal( &n, &a, xx, &incx );
        }
      }
    }


    /// <summary>
    /// Single precision dot product.
    /// </summary>
    /// <param name="n">Number of elements to multiply.</param>
    /// <param name="x">First vector.</param>
    /// <param name="incx">Stride of first vector.</param>
    /// <param name="y">Second vector.</param>
    /// <param name="incy">Stride of second vector.</param>
    /// <returns>The dot product of the two vectors.</returns>
    [SecuritySafeCritical]
    public unsafe float dot( int n, FloatDataBlock x, int incx, FloatDataBlock y, int incy )
    {
      int xOffset = AdjustVectorOffset( n, incx, x.Offset );
      int yOffset = AdjustVectorOffset( n, incy, y.Offset );

      float sum = 0.0f;

      fixed ( float* xx = &x.Data[xOffset],
        yy = &y.Data[yOffset] )
      {
        if ( NMathConfiguration.LogVerbose )
          NMathConfiguration.Log( "Native call: sdot" );
        sum = Sdot( &n, xx, &incx, yy, &incy );
      }

      return sum;
    }

    /// <summary>
    /// Find the index of the element with the first maximum absolute value.
    /// </summary>
    /// <param name="n">Number of elements to examine.</param>
    /// <param name="x">Vector to search.</param>
    /// <param name="incx">Stride of vector to search.</param>
    /// <returns>Index of element with largest absolute value in vector.</returns>
    [SecuritySafeCritical]
    public unsafe int amax( int n, FloatDataBlock x, int incx )
    {
      int xOffset = AdjustVectorOffset( n, incx, x.Offset );
      int maxIndex;

      fixed ( float* xx = &x.Data[xOffset] )
      {
        if ( NMathConfiguration.LogVerbose )
          NMathConfiguration.Log( "Native call: isamax" );
        // The native search gets the absolute stride; when incx is negative the code below maps
        // the returned position back to the caller's ordering.
        int nincx = Math.Abs( incx );
        maxIndex = Isamax( &n, xx, &nincx );
      }

      // If incx>0 then that's all that we have to do, 
      // because Netlib returns the same index we do.
      if ( incx > 0 )
      {
        // The native routine returns a 1-based index; subtracting 1 gives the 0-based index
        // callers use.
        return maxIndex - 1;
      }

      // Turns the 1-based native result into a 0-based position before it is used as an element
      // offset below.
      maxIndex--;
      // Otherwise we have to mimic the fortran behavior.
      incx *= -1; // so incx is positive again.

      // Start looking at the last element of valid vector.
      // Reset i to be offset in data not index in vector.
      for ( int i = x.Offset; i > xOffset; i-=incx )
      {
        // Check to see if data member i is where fortran routine 
        // predicted maxIndex.
        if ( x.Data[i] == x.Data[maxIndex * incx + xOffset] )
        {
          // Converts a data offset back to a vector index counted from x.Offset, so the first
          // matching value in the caller's order wins among equal magnitudes.
          return ( x.Offset - i ) / incx;
        }
      }

      // Reached when no element in the loop range matches; maps the position found with the
      // positive stride onto the reversed order. Example: n = 5, maxIndex = 1 gives 5 - 1 - 1 = 3.
      return n - maxIndex - 1;
    }

    /// <summary>
    /// Find the index of the factor with the maximum L2 norm within a
    /// complex matrix.
    /// </summary>
    /// <param name="length">Number of elements to consider.</param>
    /// <param name="b">Vector to analyze.</param>
    /// <param name="stride">Stride of the vector to analyze.</param>
    /// <returns>Index of the element with the largest L2 norm (e.g.
    /// |Re + Im|.</returns>
    [SecuritySafeCritical]
    public unsafe int amaxL2( int length, FloatComplexDataBlock b, int stride )
    {
      // Starts at 0, so index 0 is returned when length is 0 or every element is zero. The strict
      // comparison below keeps the first of equal squared magnitudes.
      double maxL2 = 0.0;
      int maxIndex = 0;
      double l2;

      fixed ( FloatComplex* bb = &b.Data[b.Offset] )
      {
        // Treats each complex value as two adjacent floats, real then imaginary. Because stride
        // counts complex elements, it is doubled here so the offset below counts floats.
        float* p = (float*)bb;
        int offset;
        for ( int i = 0; i < length; i++ )
        {
          offset = 2 * i * stride;
          // Squared magnitude Re² + Im², with no square root; the ordering is the same, so the
          // index found does not change. Example: 3 + 4i gives 25.
          l2 = p[offset] * p[offset] + p[offset + 1] * p[offset + 1];
          if ( l2 > maxL2 )
          {
            maxL2 = l2;
            maxIndex = i;
          }
        }
      }
      return maxIndex;
    }

    /// <summary>
    /// Find the index of the element with the first minimum absolute value.
    /// </summary>
    /// <param name="n">Number of elements to examine.</param>
    /// <param name="x">Vector to search.</param>
    /// <param name="incx">Stride of vector to search.</param>
    /// <returns>Index of element with first smallest absolute value in vector.</returns>
    [SecuritySafeCritical]
    public unsafe int amin( int n, FloatDataBlock x, int incx )
    {
      int xOffset = AdjustVectorOffset( n, incx, x.Offset );

      unsafe
      {
        fixed ( float* xx = &x.Data[xOffset] )
        {
          if ( NMathConfiguration.LogVerbose )
            NMathConfiguration.Log( "Native call: isamin" );
          // Unlike amax, incx goes to the native routine unchanged, and the 1-based result is
          // lowered by 1 to a 0-based index.
          return ( Isamin( &n, xx, &incx ) - 1 );
        }
      }
    }

    /// <summary>
    /// Single precision sum of absolute values.
    /// </summary>
    /// <param name="n">Number of elements to sum.</param>
    /// <param name="x">Vector to sum.</param>
    /// <param name="incx">Stride of vector to sum.</param>
    /// <returns>Sum of absolute values.</returns>
    [SecuritySafeCritical]
    public unsafe float asum( int n, FloatDataBlock x, int incx )
    {
      int xOffset = AdjustVectorOffset( n, incx, x.Offset );

      fixed ( float* xx = &x.Data[xOffset] )
      {
        if ( NMathConfiguration.LogVerbose )
          NMathConfiguration.Log( "Native call: sasum" );
        return Sasum( &n, xx, &incx );
      }
    }

    /// <summary>
    /// Computes the sum of two vectors.
    /// </summary>
    /// <param name="n">Number of elements to add.</param>
    /// <param name="x">First vector.</param>
    /// <param name="incx">Stride of first vector.</param>
    /// <param name="y">Second vector.</param>
    /// <param name="incy">Stride of second vector.</param>
    [SecuritySafeCritical]
    public void Add( int n, FloatDataBlock x, int incx, FloatDataBlock y, int incy )
    {
      int xOffset = AdjustVectorOffset( n, incx, x.Offset );
      int yOffset = AdjustVectorOffset( n, incy, y.Offset );

      unsafe
      {
        fixed ( float* xx = &x.Data[xOffset],
          yy = &y.Data[yOffset] )
        {
          // The native axpy computes y = a*x + y, so with a = 1 the sum is written into y and x is
          // left unchanged.
          float a = 1.0f;
          if ( NMathConfiguration.LogVerbose )
            NMathConfiguration.Log( "Native call: saxpy" );
          Saxpy( &n, &a, xx, &incx, yy, &incy );
        }
      }
    }
    #endregion // BLAS Level 1


    /// <summary>
    /// Negation.
    /// </summary>
    /// <param name="n">Number of elements to scale.</param>
    /// <param name="x">Vector to scale.</param>
    /// <param name="incx">Stride of vector to scale.</param>
    public void Negate( int n, FloatDataBlock x, int incx )
    {
      // Negation is scaling by -1, so it follows every rule of Multiply for stride and offset.
      Multiply( n, -1.0f, x, incx );
    }

    /// <summary>
    /// Negation.
    /// </summary>
    /// <param name="n">Number of elements to scale.</param>
    /// <param name="x">Vector to scale.</param>
    /// <param name="incx">Stride of vector to scale.</param>
    /// <param name="y">Destination.</param>
    /// <param name="incy">Stride of destination vector.</param>
    public void Negate( int n, FloatDataBlock x, int incx, FloatDataBlock y, int incy )
    {
      Multiply( n, -1.0f, x, incx, y, incy );
    }

    /// <summary>
    /// Adds 1 to all elements.
    /// </summary>
    /// <param name="n">Length of vector.</param>
    /// <param name="x">Input vector.</param>
    /// <param name="stride">Stride of input vector.</param>
    [SecuritySafeCritical]
    public unsafe void Increment( int n, FloatDataBlock x, int stride )
    {
      // Starts from x.Offset and steps by stride. Unlike the native wrappers, there is no offset
      // adjustment, so a negative stride walks backward from x.Offset.
      fixed ( float* xx = &x.Data[x.Offset] )
      {
        float* p;
        p = xx;
        for ( int i = 0; i < n; i++ )
        {
          *( p ) = *( p ) + 1.0f;
          p += stride;
        }
      }
    }

    /// <summary>
    /// Subtracts 1 from all elements.
    /// </summary>
    /// <param name="n">Length of vector.</param>
    /// <param name="x">Input vector.</param>
    /// <param name="stride">Stride of input vector.</param>
    [SecuritySafeCritical]
    public unsafe void Decrement( int n, FloatDataBlock x, int stride )
    {
      fixed ( float* xx = &x.Data[x.Offset] )
      {
        float* p;
        p = xx;
        for ( int i = 0; i < n; i++ )
        {
          *( p ) = *( p ) - 1.0f;
          p += stride;
        }
      }
    }

    /// <summary>
    /// Scale all elements by a floating point scalar.
    /// </summary>
    /// <param name="n">Length of vector.</param>
    /// <param name="s">Scaling factor.</param>
    /// <param name="x">Input vector.</param>
    /// <param name="incx">Stride of input vector.</param>
    [SecuritySafeCritical]
    public unsafe void Multiply( int n, float s, FloatDataBlock x, int incx )
    {
      int xOffset = AdjustVectorOffset( n, incx, x.Offset );

      fixed ( float* xx = &x.Data[xOffset] )
      {
        if ( NMathConfiguration.LogVerbose )
          NMathConfiguration.Log( "Native call: sscal" );
        Sscal( &n, &s, xx, &incx );
      }
    }

    /// <summary>
    /// Scale all elements by a floating point scalar.
    /// </summary>
    /// <param name="n">Length of vector.</param>
    /// <param name="s">Scaling factor.</param>
    /// <param name="x">Input vector.</param>
    /// <param name="incx">Stride of input vector.</param>
    /// <param name="y">Output vector.</param>
    /// <param name="incy">Stride of output vector.</param>
    [SecuritySafeCritical]
    public unsafe void Multiply( int n, float s, FloatDataBlock x, int incx, FloatDataBlock y, int incy )
    {
      int xOffset = AdjustVectorOffset( n, incx, x.Offset );
      int yOffset = AdjustVectorOffset( n, incy, y.Offset );

      fixed ( float* xx = &x.Data[xOffset],
        yy = &y.Data[yOffset] )
      {
        if ( NMathConfiguration.LogVerbose )
          NMathConfiguration.Log( "Native call: scopy" );
        // The source is copied into y first, then y is scaled in place, so x is never changed. The
        // order matters: scaling before the copy would have the copy overwrite the result.
        Scopy( &n, xx, &incx, yy, &incy );
        if ( NMathConfiguration.LogVerbose )
          NMathConfiguration.Log( "Native call: sscal" );
        Sscal( &n, &s, yy, &incy );
      }
    }

    /// <summary>
    /// Performs element-wise division of the first vector by the second.
    /// </summary>
    /// <param name="n">Length of vector.</param>
    /// <param name="x">First vector multiplicand.</param>
    /// <param name="xStride">Stride of first vector.</param>
    /// <param name="y">Second vector multiplicand.</param>
    /// <param name="yStride">Stride of second vector.</param>
    [SecuritySafeCritical]
    public unsafe void Divide( int n, FloatDataBlock x, int xStride, FloatDataBlock y, int yStride )
    {
      // Divides each element of x by the matching element of y in place. Division by zero follows
      // IEEE rules and gives infinity or NaN, with no exception.
      fixed ( float* xx = &x.Data[x.Offset],
        yy = &y.Data[y.Offset] )
      {
        float* p = xx;
        float* q = yy;

        for ( int i = 0; i < n; i++ )
        {
          *( p ) = *( p ) / *( q );
          p += xStride;
          q += yStride;
        }
      }
    }

    /// <summary>
    /// Sum of all elements.
    /// </summary>
    /// <param name="n">Length of vector.</param>
    /// <param name="x">Input vector.</param>
    /// <param name="stride">Stride of input vector.</param>
    /// <returns>Sum of all elements in vector.</returns>
    [SecuritySafeCritical]
    public unsafe float Sum( int n, FloatDataBlock x, int stride )
    {
      float sum = 0.0f;
      fixed ( float* xx = &x.Data[x.Offset] )
      {
        float* p = xx;
        for ( int i = 0; i < n; ++i )
        {
          sum += *( p );
          p += stride;
        }
      }
      return sum;
    }

    /// <summary>
    /// Return the index of the first occurance of the maximum value
    /// within a vector.
    /// </summary>
    /// <param name="n">Length of vector.</param>
    /// <param name="x">Input vector.</param>
    /// <param name="stride">Stride of input vector.</param>
    /// <returns>Index of first occurance of maximum value within vector.</returns>
    [SecuritySafeCritical]
    public unsafe int MaxIndex( int n, FloatDataBlock x, int stride )
    {
      fixed ( float* xx = &x.Data[x.Offset] )
      {
        int index = 0;
        // The first element is read before the loop, so n must be at least 1. The strict
        // comparison keeps the first index among equal maxima.
        float maxSoFar = *( xx );

        float* p = xx;

        for ( int i = 1; i < n; i++ )
        {
          p += stride;

          if ( *( p ) > maxSoFar )
          {
            index = i;
            maxSoFar = *( p );
          }
        }

        return index;
      }
    }


    /// <summary>
    /// Return the first maximum value within a vector.
    /// </summary>
    /// <param name="n">Length of vector.</param>
    /// <param name="x">Input vector.</param>
    /// <param name="stride">Stride of input vector.</param>
    /// <returns>First maximum value within vector.</returns>
    [SecuritySafeCritical]
    public unsafe float MaxValue( int n, FloatDataBlock x, int stride )
    {
      fixed ( float* xx = &x.Data[x.Offset] )
      {
        // Reads the first element unconditionally, so n must be at least 1. A NaN first element
        // stays the result, because every comparison against NaN is false.
        float largest = *( xx );

        float* p = xx;
        for ( int i = 1; i < n; ++i )
        {
          p += stride;

          if ( *( p ) > largest )
          {
            largest = *( p );
          }
        }

        return largest;
      }
    }

    /// <summary>
    /// Return the index of the first occurance of the minimum value
    /// within a vector.
    /// </summary>
    /// <param name="n">Length of vector.</param>
    /// <param name="x">Input vector.</param>
    /// <param name="stride">Stride of input vector.</param>
    /// <returns>Index of first occurance of minimum value within vector.</returns>
    [SecuritySafeCritical]
    public unsafe int MinIndex( int n, FloatDataBlock x, int stride )
    {
      fixed ( float* xx = &x.Data[x.Offset] )
      {
        int index = 0;
        float smallestSoFar = *( xx );

        float* p = xx;

        for ( int i = 1; i < n; i++ )
        {
          p += stride;

          if ( *( p ) < smallestSoFar )
          {
            index = i;
            smallestSoFar = *( p );
          }
        }

        return index;
      }
    }


    /// <summary>
    /// Return the first minimum value within a vector.
    /// </summary>
    /// <param name="n">Length of vector.</param>
    /// <param name="x">Input vector.</param>
    /// <param name="stride">Stride of input vector.</param>
    /// <returns>First minimum value within vector.</returns>
    [SecuritySafeCritical]
    public unsafe float MinValue( int n, FloatDataBlock x, int stride )
    {
      fixed ( float* xx = &x.Data[x.Offset] )
      {
        float smallest = *( xx );

        float* p = xx;

        for ( int i = 1; i < n; ++i )
        {
          p += stride;

          if ( *( p ) < smallest )
          {
            smallest = *( p );
          }
        }

        return smallest;
      }
    }


    /// <summary>
    /// Return the index of the first not NaN occurance of the maximum value
    /// within a vector.
    /// </summary>
    /// <param name="n">Length of vector.</param>
    /// <param name="x">Input vector.</param>
    /// <param name="stride">Stride of input vector.</param>
    /// <returns>Index of first occurance of maximum value within vector.</returns>
    [SecuritySafeCritical]
    public unsafe int NaNMaxIndex( int n, FloatDataBlock x, int stride )
    {
      fixed ( float* xx = &x.Data[x.Offset] )
      {
        // Returns -1 when n is 0 or every element is NaN. Seeding with float.MinValue means an
        // element equal to float.MinValue is never selected, since the comparison is strict.
        int index = -1;
        float maxSoFar = float.MinValue;

        float* p = xx;

        for ( int i = 0; i < n; i++ )
        {
          if ( !Double.IsNaN( *p ) && *( p ) > maxSoFar )
          {
            index = i;
            maxSoFar = *( p );
          }
          p += stride;
        }

        return index;
      }
    }


    /// <summary>
    /// Return the first maximum value within a vector.
    /// </summary>
    /// <param name="n">Length of vector.</param>
    /// <param name="x">Input vector.</param>
    /// <param name="stride">Stride of input vector.</param>
    /// <returns>First maximum value within vector.</returns>
    [SecuritySafeCritical]
    public unsafe float NaNMaxValue( int n, FloatDataBlock x, int stride )
    {
      fixed ( float* xx = &x.Data[x.Offset] )
      {
        // A NaN first element is replaced by the first non-NaN value. The result is NaN only when
        // every element is NaN.
        float largest = *( xx );

        float* p = xx;
        for ( int i = 1; i < n; ++i )
        {
          p += stride;

          if ( !Double.IsNaN( *p ) &&
               ( Double.IsNaN( largest ) || *( p ) > largest ) )
          {
            largest = *( p );
          }
        }

        return largest;
      }
    }

    /// <summary>
    /// Return the index of the first not Nan occurance of the minimum value
    /// within a vector.
    /// </summary>
    /// <param name="n">Length of vector.</param>
    /// <param name="x">Input vector.</param>
    /// <param name="stride">Stride of input vector.</param>
    /// <returns>Index of first occurance of minimum value within vector.</returns>
    [SecuritySafeCritical]
    public unsafe int NaNMinIndex( int n, FloatDataBlock x, int stride )
    {
      fixed ( float* xx = &x.Data[x.Offset] )
      {
        // Returns -1 when n is 0 or every element is NaN. An element equal to float.MaxValue is
        // never selected, since the comparison is strict.
        int index = -1;
        float* p = xx;
        float smallestSoFar = float.MaxValue;


        for ( int i = 0; i < n; i++ )
        {
          if ( !Double.IsNaN( *p ) && *( p ) < smallestSoFar )
          {
            index = i;
            smallestSoFar = *( p );
          }
          p += stride;
        }

        return index;
      }
    }


    /// <summary>
    /// Return the first minimum value within a vector.
    /// </summary>
    /// <param name="n">Length of vector.</param>
    /// <param name="x">Input vector.</param>
    /// <param name="stride">Stride of input vector.</param>
    /// <returns>First minimum value within vector.</returns>
    [SecuritySafeCritical]
    public unsafe float NaNMinValue( int n, FloatDataBlock x, int stride )
    {
      fixed ( float* xx = &x.Data[x.Offset] )
      {
        // A NaN first element is replaced by the first non-NaN value. The result is NaN only when
        // all elements are NaN.
        float smallest = *( xx );

        float* p = xx;

        for ( int i = 1; i < n; ++i )
        {
          p += stride;

          if ( !Double.IsNaN( *p ) &&
              ( Double.IsNaN( smallest ) || *( p ) < smallest ) )
          {
            smallest = *( p );
          }
        }

        return smallest;
      }
    }


    /// <summary>
    /// Product of all elements.
    /// </summary>
    /// <param name="n">Length of vector.</param>
    /// <param name="x">Input vector.</param>
    /// <param name="stride">Stride of input vector.</param>
    /// <returns>Product of all elements in vector.</returns>
    [SecuritySafeCritical]
    public unsafe float Product( int n, FloatDataBlock x, int stride )
    {
      fixed ( float* xx = &x.Data[x.Offset] )
      {
        // Seeded from the first element, so n must be at least 1. With n = 1 the result is that
        // element itself.
        float product = *( xx );

        float* p = xx;

        for ( int i = 1; i < n; ++i )
        {
          p += stride;
          product *= *( p );
        }

        return product;
      }
    }

    /// <summary>
    /// Calculates the sum of the squared deviations from the mean
    /// for all elements in a vector.
    /// </summary>
    /// <param name="n">Number of elements in vector.</param>
    /// <param name="x">Data block pointing to the beginning of the vector.</param>
    /// <param name="stride">Stride of elements on the vector.</param>
    /// <returns>The sum of the squared deviations from the mean.</returns>
    [SecuritySafeCritical]
    public float SumOfSquares( int n, FloatDataBlock x, int stride )
    {
      unsafe
      {
        fixed ( float* xx = &x.Data[x.Offset] )
        {
          return SumSquaredDeviations( n, xx, stride );
        }
      }
    }

    /// <summary>
    /// Calculates the sum of the squared deviations from the mean
    /// for all elements in a vector.
    /// </summary>
    /// <param name="data">Array of data.</param>
    /// <returns>The sum of the squared deviations from the mean.</returns>
    [SecuritySafeCritical]
    public float SumOfSquares( float[] data )
    {
      int n = data.Length;
      int stride = 1;

      unsafe
      {
        fixed ( float* xx = data )
        {
          return SumSquaredDeviations( n, xx, stride );
        }
      }
    }

    /// <summary>
    /// Computes the variance of the elements in a given vector.
    /// </summary>
    /// <param name="n">Number of elements in the array.</param>
    /// <param name="x">Vector.</param>
    /// <param name="stride">Stride of the vector.</param>
    /// <returns>The variance.</returns>
    public float Variance( int n, FloatDataBlock x, int stride )
    {
      // Divides by n, not n - 1, giving the population variance. Example: {1, 2, 3} has squared
      // deviations summing to 2, so the result is 2/3.
      return SumOfSquares( n, x, stride ) / ( n );
    }

    /// <summary>
    /// Count the number of elements in a vector that are not NaN.
    /// </summary>
    /// <param name="n">Length of vector.</param>
    /// <param name="x">A vector.</param>
    /// <param name="stride">Stride of the vector.</param>
    /// <returns>Count of the number of elements in a vector that are not NaN.</returns>
    [SecuritySafeCritical]
    public unsafe int NaNCount( int n, FloatDataBlock x, int stride )
    {
      fixed ( float* xx = &x.Data[x.Offset] )
      {
        int counted = 0;
        float* p = xx;
        for ( int i = 0; i < n; ++i )
        {
          // Float values are widened to double for the NaN test; NaN stays NaN after widening, so
          // the count is unaffected.
          if ( !Double.IsNaN( *p ) )
          {
            counted++;
          }
          p += stride;

        } // for i

        return counted;
      }
    }

    /// <summary>
    /// Computes the sum of all not NaN elements in a vector.
    /// </summary>
    /// <param name="n">Length of vector.</param>
    /// <param name="x">A vector.</param>
    /// <param name="stride">Stride of the vector.</param>
    /// <returns>Sum of all not NaN elements in a vector.</returns>
    [SecuritySafeCritical]
    public unsafe float NaNSum( int n, FloatDataBlock x, int stride )
    {
      fixed ( float* xx = &x.Data[x.Offset] )
      {
        float sum = 0.0F;
        float* p = xx;
        for ( int i = 0; i < n; ++i )
        {
          if ( !Double.IsNaN( *p ) )
          {
            sum += *p;
          }
          p += stride;
        } // for i

        return sum;
      }
    }

    /// <summary>
    /// Computes the mean of all not NaN elements in a vector.
    /// </summary>
    /// <param name="n">Length of vector.</param>
    /// <param name="x">A vector.</param>
    /// <param name="stride">Stride of the vector.</param>
    /// <returns>Mean of all not NaN elements in a vector.</returns>
    [SecuritySafeCritical]
    public unsafe float NaNMean( int n, FloatDataBlock x, int stride )
    {
      fixed ( float* xx = &x.Data[x.Offset] )
      {
        float sum = 0.0F;
        int nNanValues = 0;
        float* p = xx;

        for ( int i = 0; i < n; ++i )
        {
          if ( !Double.IsNaN( *p ) )
          {
            sum += *p;
            nNanValues++;
          }
          p += stride;
        } // for i

        // nNanValues actually counts the non-NaN elements. If every element is NaN it is 0, and
        // 0/0 gives NaN, not an exception.
        return sum / nNanValues;
      }
    }

    /// <summary>
    /// Computes the square sum of all not NaN elements in a vector.
    /// </summary>
    /// <param name="n">Length of vector.</param>
    /// <param name="x">A vector.</param>
    /// <param name="stride">Stride of the vector.</param>
    /// <returns>Square sum of all not NaN elements in a vector.</returns>
    [SecuritySafeCritical]
    public unsafe float NaNSumOfSquares( int n, FloatDataBlock x, int stride )
    {
      fixed ( float* xx = &x.Data[x.Offset] )
      {
        // Sums are kept in double to limit float rounding error. The result is Σx² - (Σx)²/count.
        // Example: {1, 2, 3} gives 14 - 36/3 = 2.
        double square_sum = 0.0F;
        double sum = 0.0F;
        int summed = 0;
        float* p = xx;
        for ( int i = 0; i < n; ++i )
        {
          if ( !Single.IsNaN( *p ) )
          {
            sum += *p;
            square_sum += ( *p ) * ( *p );
            summed++;
          }
          p += stride;
        } // for i

        // With no non-NaN elements, summed is 0, the double division gives NaN, and NaN is
        // returned.
        return (float)( square_sum - ( sum * sum ) / summed );
      }
    }

    /// <summary>
    /// Computes the variance of all non-NaN elements in
    /// a given vector.
    /// </summary>
    /// <param name="n">Length of vector.</param>
    /// <param name="x">A vector.</param>
    /// <param name="stride">Stride of the vector.</param>
    /// <returns>Variance of all non-NaN elements in a vector.</returns>
    [SecuritySafeCritical]
    public unsafe float NaNVariance( int n, FloatDataBlock x, int stride )
    {
      // The mean is computed in a first pass, so the second pass subtracts an exact mean instead
      // of relying on a one-pass formula.
      float mean = NaNMean( n, x, stride );

      fixed ( float* xx = &x.Data[x.Offset] )
      {
        float var = 0.0F;
        float dif = 0.0F;
        float* p = xx;
        int nNanValues = 0;

        for ( int i = 0; i < n; ++i )
        {
          if ( !Double.IsNaN( *p ) )
          {
            dif = *p - mean;
            var += dif * dif;
            nNanValues++;
          }
          p += stride;
        } // for i

        // Divides by the count of non-NaN values, giving the population variance; an all-NaN
        // vector gives NaN.
        return var / nNanValues;
      } // fixed
    }

    #endregion // Float support

    #region Double support

    /// <summary>
    /// Vectorized copy.
    /// </summary>
    /// <param name="n">Number of elements to copy.</param>
    /// <param name="x">Source.</param>
    /// <param name="xOffset">Source offset.</param>
    /// <param name="incx">Source stride.</param>
    /// <param name="y">Destination.</param>
    /// <param name="yOffset">Destination offset</param>
    /// <param name="incy">Destination stride.</param>
    [SecuritySafeCritical]
    public unsafe void copy( int n, DoubleDataBlock x, int xOffset, int incx,
                             DoubleDataBlock y, int yOffset, int incy )
    {
      if ( n <= 0 )
        return;

      // The caller's xOffset is added on top of the block offset and the stride adjustment, so it
      // is relative to x.Offset.
      xOffset += AdjustVectorOffset( n, incx, x.Offset );
      yOffset += AdjustVectorOffset( n, incy, y.Offset );

      unsafe
      {
        fixed ( double* xx = &x.Data[xOffset],
          yy = &y.Data[yOffset] )
        {
          if ( NMathConfiguration.LogVerbose )
            NMathConfiguration.Log( "Native call: dcopy" );
          Dcopy( &n, xx, &incx, yy, &incy );
        }
      }

    }

    /// <summary>
    /// Vectorized copy.
    /// </summary>
    /// <param name="n">Number of elements to copy.</param>
    /// <param name="x">Source.</param>
    /// <param name="incx">Source stride.</param>
    /// <param name="y">Destination.</param>
    /// <param name="incy">Destination stride.</param>
    [SecuritySafeCritical]
    public unsafe void copy( int n, DoubleDataBlock x, int incx,
                             DoubleDataBlock y, int incy )
    {
      // n of zero or less returns before any array indexing, so empty blocks are not pinned.
      if ( n <= 0 )
        return;

      int xOffset = AdjustVectorOffset( n, incx, x.Offset );
      int yOffset = AdjustVectorOffset( n, incy, y.Offset );

      unsafe
      {
        fixed ( double* xx = &x.Data[xOffset],
          yy = &y.Data[yOffset] )
        {
          if ( NMathConfiguration.LogVerbose )
            NMathConfiguration.Log( "Native call: dcopy" );
          Dcopy( &n, xx, &incx, yy, &incy );
        }
      }
    }

    #region BLAS Level 1

    /// <summary>
    /// Double precision scale.
    /// </summary>
    /// <param name="n">Number of elements to scale.</param>
    /// <param name="a">Scalar.</param>
    /// <param name="x">Vector to scale.</param>
    /// <param name="incx">Stride of vector to scale.</param>
    [SecuritySafeCritical]
    public unsafe void Scale( int n, double a, DoubleDataBlock x, int incx )
    {
      if ( n < 1 )
        return;


      int xOffset = AdjustVectorOffset( n, incx, x.Offset );

      unsafe
      {
        fixed ( double* xx = &x.Data[xOffset] )
        {
          if ( NMathConfiguration.LogVerbose )
            NMathConfiguration.Log( "Native call: dscal" );
          Dscal( &n, &a, xx, &incx );
        }
      }
    }

    /// <summary>
    /// Double precision dot product.
    /// </summary>
    /// <param name="n">Number of elements to multiply.</param>
    /// <param name="x">First vector.</param>
    /// <param name="incx">Stride of first vector.</param>
    /// <param name="y">Second vector.</param>
    /// <param name="incy">Stride of second vector.</param>
    /// <returns>The dot product of the two vectors.</returns>
    [SecuritySafeCritical]
    public unsafe double dot( int n, DoubleDataBlock x, int incx, DoubleDataBlock y, int incy )
    {
      int xOffset = AdjustVectorOffset( n, incx, x.Offset );
      int yOffset = AdjustVectorOffset( n, incy, y.Offset );

      fixed ( double* xx = &x.Data[xOffset] )
      {
        fixed ( double* yy = &y.Data[yOffset] )
        {
          if ( NMathConfiguration.LogVerbose )
            NMathConfiguration.Log( "Native call: ddot" );
          return ( Ddot( &n, xx, &incx, yy, &incy ) );
        }
      }
    }

    /// <summary>
    /// Find the index of the element with the first maximum absolute value.
    /// </summary>
    /// <param name="n">Number of elements to examine.</param>
    /// <param name="x">Vector to search.</param>
    /// <param name="incx">Stride of vector to search.</param>
    /// <returns>Index of element with first largest absolute value in vector.</returns>
    [SecuritySafeCritical]
    public unsafe int amax( int n, DoubleDataBlock x, int incx )
    {
      int xOffset = AdjustVectorOffset( n, incx, x.Offset );
      int maxIndex;

      fixed ( double* xx = &x.Data[xOffset] )
      {
        if ( NMathConfiguration.LogVerbose )
          NMathConfiguration.Log( "Native call: idamax" );

        // Same negative-stride handling as the float overload: the search uses the absolute
        // stride, and the mapping below restores the caller's order.
        int nincx = Math.Abs( incx );
        maxIndex = Idamax( &n, xx, &nincx );
      }

      // If incx>0 then that's all that we have to do, 
      // because Netlib returns the same index we do.
      if ( incx > 0 )
      {
        return maxIndex - 1;
      }

      maxIndex--;
      // Otherwise we have to mimic the fortran behavior.
      incx *= -1; // so incx is positive again.

      // Start looking at the last element of valid vector.
      // Reset i to be offset in data not index in vector.
      for ( int i = x.Offset; i > xOffset; i -= incx )
      {
        // Check to see if data member i is where fortran routine 
        // predicted maxIndex.
        if ( x.Data[i] == x.Data[maxIndex * incx + xOffset] )
        {
          return ( x.Offset - i ) / incx;
        }
      }

      return n - maxIndex - 1;
    }

    /// <summary>
    /// Find the index of the element with the first maximum absolute value.
    /// </summary>
    /// <param name="n">Number of elements to examine.</param>
    /// <param name="x">Vector to search.</param>
    /// <returns>Index of element with first largest absolute value in vector.</returns>
    [SecuritySafeCritical]
    public unsafe int amax( int n, float[] x )
    {
      // &x[0] throws on an empty array, so x must have at least one element even when n is 0.
      fixed ( float* xx = &x[0] )
      {
        int incx = 1;

        unsafe
        {
          if ( NMathConfiguration.LogVerbose )
            NMathConfiguration.Log( "Native call: isamax" );
          int maxIndex = Isamax( &n, xx, &incx );
          return maxIndex - 1;
        }
      }
    }

    /// <summary>
    /// Find the index of the element with the first maximum absolute value.
    /// </summary>
    /// <param name="n">Number of elements to examine.</param>
    /// <param name="x">Vector to search.</param>
    /// <returns>Index of element with first largest absolute value in vector.</returns>
    [SecuritySafeCritical]
    public unsafe int amax( int n, double[] x )
    {
      fixed ( double* xx = &x[0] )
      {
        int incx = 1;

        unsafe
        {
          if ( NMathConfiguration.LogVerbose )
            NMathConfiguration.Log( "Native call: idamax" );
          int maxIndex = Idamax( &n, xx, &incx );
          return maxIndex - 1;
        }
      }
    }

    /// <summary>
    /// Find the index of the element with the first minimum absolute value.
    /// </summary>
    /// <param name="n">Number of elements to examine.</param>
    /// <param name="x">Vector to search.</param>
    /// <param name="incx">Stride of vector to search.</param>
    /// <returns>Index of element with first smallest absolute value in vector.</returns>
    [SecuritySafeCritical]
    public unsafe int amin( int n, DoubleDataBlock x, int incx )
    {
      int xOffset = AdjustVectorOffset( n, incx, x.Offset );

      unsafe
      {
        fixed ( double* xx = &x.Data[xOffset] )
        {
          if ( NMathConfiguration.LogVerbose )
            NMathConfiguration.Log( "Native call: idamin" );
          return ( Idamin( &n, xx, &incx ) - 1 );
        }
      }
    }

    /// <summary>
    /// Find the index of the element with the first minimum absolute value.
    /// </summary>
    /// <param name="n">Number of elements to examine.</param>
    /// <param name="x">Vector to search.</param>
    /// <returns>Index of element with first smallest absolute value in vector.</returns>
    [SecuritySafeCritical]
    public unsafe int amin( int n, float[] x )
    {
      fixed ( float* xx = &x[0] )
      {
        int incx = 1;

        unsafe
        {
          if ( NMathConfiguration.LogVerbose )
            NMathConfiguration.Log( "Native call: isamin" );
          return ( Isamin( &n, xx, &incx ) - 1 );
        }
      }
    }

    /// <summary>
    /// Find the index of the element with the first minimum absolute value.
    /// </summary>
    /// <param name="n">Number of elements to examine.</param>
    /// <param name="x">Vector to search.</param>
    /// <returns>Index of element with first smallest absolute value in vector.</returns>
    [SecuritySafeCritical]
    public unsafe int amin( int n, double[] x )
    {
      fixed ( double* xx = &x[0] )
      {
        int incx = 1;

        unsafe
        {
          if ( NMathConfiguration.LogVerbose )
            NMathConfiguration.Log( "Native call: idamin" );
          return ( Idamin( &n, xx, &incx ) - 1 );
        }
      }
    }

    /// <summary>
    /// Double precision sum of absolute values.
    /// </summary>
    /// <param name="n">Number of elements to sum.</param>
    /// <param name="x">Vector to sum.</param>
    /// <param name="incx">Stride of vector to sum.</param>
    /// <returns>Sum of absolute values.</returns>
    [SecuritySafeCritical]
    public unsafe double asum( int n, DoubleDataBlock x, int incx )
    {
      int xOffset = AdjustVectorOffset( n, incx, x.Offset );

      fixed ( double* xx = &x.Data[xOffset] )
      {
        if ( NMathConfiguration.LogVerbose )
          NMathConfiguration.Log( "Native call: dasum" );
        return ( Dasum( &n, xx, &incx ) );
      }
    }

    /// <summary>
    /// Single precision sum of absolute values.
    /// </summary>
    /// <param name="n">Number of elements to sum.</param>
    /// <param name="x">Vector to sum.</param>
    /// <returns>Sum of absolute values.</returns>
    [SecuritySafeCritical]
    public unsafe float asum( int n, float[] x )
    {
      fixed ( float* xx = &x[0] )
      {
        int incx = 1;
        if ( NMathConfiguration.LogVerbose )
          NMathConfiguration.Log( "Native call: sasum" );
        return Sasum( &n, xx, &incx );
      }
    }

    /// <summary>
    /// Double precision sum of absolute values.
    /// </summary>
    /// <param name="n">Number of elements to sum.</param>
    /// <param name="x">Vector to sum.</param>
    /// <returns>Sum of absolute values.</returns>
    [SecuritySafeCritical]
    public unsafe double asum( int n, double[] x )
    {
      fixed ( double* xx = &x[0] )
      {
        int incx = 1;
        if ( NMathConfiguration.LogVerbose )
          NMathConfiguration.Log( "Native call: dasum" );
        return Dasum( &n, xx, &incx );
      }
    }

    /// <summary>
    /// Double precision version of nrm2 (Euclidean norm) for flat one-dimensional
    /// array.
    /// </summary>
    /// <param name="n">Number of elements used in summation.</param>
    /// <param name="x">Array with the N components.</param>
    /// <returns>Euclidean norm of n-component vector x.</returns>
    [SecuritySafeCritical]
    public unsafe double nrm2( int n, double[] x )
    {
      // Pinning the whole array gives a null pointer for an empty array, unlike the &x[0] form
      // used in amax.
      fixed ( double* xx = x )
      {
        int incx = 1;
        if ( NMathConfiguration.LogVerbose )
          NMathConfiguration.Log( "Native call: dnrm2" );
        return Dnrm2( &n, xx, &incx );
      }
    }

    /// <summary>
    /// Singe precision version of nrm2 (Euclidean norm) for flat one-dimensional
    /// array.
    /// </summary>
    /// <param name="n">Number of elements used in summation.</param>
    /// <param name="x">Array with the N components.</param>
    /// <returns>Euclidean norm of n-component vector x.</returns>
    [SecuritySafeCritical]
    public unsafe float nrm2( int n, float[] x )
    {
      fixed ( float* xx = x )
      {
        int incx = 1;
        if ( NMathConfiguration.LogVerbose )
          NMathConfiguration.Log( "Native call: dnrm2" );
        // The log text names the double routine, but Snrm2, the single-precision routine, is the
        // one called.
        return Snrm2( &n, xx, &incx );
      }
    }
    #endregion // BLAS Level 1

    /// <summary>
    /// Negation.
    /// </summary>
    /// <param name="n">Number of elements to scale.</param>
    /// <param name="x">Vector to scale.</param>
    /// <param name="incx">Stride of vector to scale.</param>
    public void Negate( int n, DoubleDataBlock x, int incx )
    {
      Multiply( n, -1.0, x, incx );
    }

    /// <summary>
    /// Negation.
    /// </summary>
    /// <param name="n">Number of elements to scale.</param>
    /// <param name="x">Vector to scale.</param>
    /// <param name="incx">Stride of vector to scale.</param>
    /// <param name="y">Destination.</param>
    /// <param name="incy">Stride of destination vector.</param>
    public void Negate( int n, DoubleDataBlock x, int incx, DoubleDataBlock y, int incy )
    {
      Multiply( n, -1.0, x, incx, y, incy );
    }

    /// <summary>
    /// Adds 1 to all elements.
    /// </summary>
    /// <param name="n">Length of vector.</param>
    /// <param name="x">Input vector.</param>
    /// <param name="stride">Stride of input vector.</param>
    [SecuritySafeCritical]
    public unsafe void Increment( int n, DoubleDataBlock x, int stride )
    {
      fixed ( double* xx = &x.Data[x.Offset] )
      {
        double* p = xx;
        for ( int i = 0; i < n; i++ )
        {
          *( p ) = *( p ) + 1.0;
          p += stride;
        }
      }
    }

    /// <summary>
    /// Subtracts 1 from all elements.
    /// </summary>
    /// <param name="n">Length of vector.</param>
    /// <param name="x">Input vector.</param>
    /// <param name="stride">Stride of input vector.</param>
    [SecuritySafeCritical]
    public unsafe void Decrement( int n, DoubleDataBlock x, int stride )
    {
      fixed ( double* xx = &x.Data[x.Offset] )
      {
        double* p = xx;
        for ( int i = 0; i < n; i++ )
        {
          *( p ) = *( p ) - 1.0;
          p += stride;
        }
      }
    }

    /// <summary>
    /// Scale all elements by a floating point scalar.
    /// </summary>
    /// <param name="n">Length of vector.</param>
    /// <param name="s">Scaling factor.</param>
    /// <param name="x">Input vector.</param>
    /// <param name="incx">Stride of input vector.</param>
    [SecuritySafeCritical]
    public unsafe void Multiply( int n, double s,
                                 DoubleDataBlock x, int incx )
    {
      int xOffset = AdjustVectorOffset( n, incx, x.Offset );

      fixed ( double* xx = &x.Data[xOffset] )
      {
        if ( NMathConfiguration.LogVerbose )
          NMathConfiguration.Log( "Native call: dscal" );
        Dscal( &n, &s, xx, &incx );
      }
    }
    #endregion
    #endregion
    #endregion

  }
}
