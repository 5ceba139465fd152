/*
 * Computes reductions and element-wise operations over strided vectors held in data blocks, where
 * each block pairs a backing array with a start offset and element i is read at Offset + i *
 * stride. The real-valued statistics and most single-precision complex arithmetic run as managed
 * unsafe loops that pin the array and walk a pointer. The remaining complex operations pin at an
 * index from AdjustVectorOffset and pass pointers to BLAS-style native routines, logging the
 * routine name first when NMathConfiguration.LogVerbose is set. Native index searches return
 * one-based positions, which are turned into zero-based ones before returning. Several methods
 * reuse others: Variance, Negate and NaNVariance call sibling methods here.
 */
using System;
using CenterSpace.NMath.Core;

namespace CenterSpace.NMath.Kernel
{
public partial class DotNetBlas : KernelBase, INMathKernel
{
/// <summary>
/// Adds n elements starting at Offset and stepping stride elements, so with stride 2 it sums
/// x[Offset], x[Offset+2] and so on; n of 0 returns 0.0.
/// </summary>
public unsafe double Sum( int n, DoubleDataBlock x, int stride )
{
  fixed ( double *b = &x.Data[x.Offset] )
  {
    double *temp = b;
    double sum = 0.0;

    for ( int i = 0; i < n; i ++ )
    {
      sum += *temp;
      temp += stride;
    }

    return sum;
  }
}
/// <summary>
/// Returns the zero-based position (counted in steps, not array indices) of the largest element;
/// the strict comparison keeps the first of equal maxima. With n of 0 or 1 the result is 0, and if
/// the first element is NaN every later comparison is false, so 0 is returned as well.
/// </summary>
public unsafe int MaxIndex( int n, DoubleDataBlock x, int stride )
{
  int pos = 0;
  fixed ( double *b = &x.Data[x.Offset] )
  {
    // The first element seeds the running maximum, so the loop starts at j = 1 and moves the
    // pointer before each read.
    double max = *b;
    double *temp = b;

    for ( int j = 1; j < n; j++ )
    {
      temp = temp + stride;

      if ( *temp > max )
      {
        pos = j;
        max = *temp;
      }
    }
    return pos;
  }
}
/// <summary>
/// Same walk as MaxIndex but returns the value; for values 3, 7, 7 it returns 7, and a NaN in the
/// first slot is returned unchanged because comparisons with NaN are false.
/// </summary>
public unsafe double MaxValue( int n, DoubleDataBlock x, int stride )
{
  fixed ( double *b = &x.Data[x.Offset] )
  {
    double max = *b;
    double *temp = b;

    for ( int j = 1; j < n; j++ )
    {
      temp += stride;
      if ( *temp > max )
      {
        max = *temp;
      }
    }
    return max;
  }
}
/// <summary>
/// Mirror of MaxIndex using a strict less-than, so the first of equal minima wins and the result is
/// 0 for n of 0 or 1.
/// </summary>
public unsafe int MinIndex( int n, DoubleDataBlock x, int stride )
{
  int pos = 0;
  fixed ( double *b = &x.Data[x.Offset] )
  {
    double min = *b;
    double *temp = b;

    for ( int j = 1; j < n; j++ )
    {
      temp += stride;

      if ( *temp < min )
      {
        pos = j;
        min = *temp;
      }
    }
    return pos;
  }
}
/// <summary>
/// Mirror of MaxValue returning the smallest value; it seeds from the first element and reads n-1
/// more.
/// </summary>
public unsafe double MinValue( int n, DoubleDataBlock x, int stride )
{
  fixed ( double *b = &x.Data[x.Offset] )
  {
    double min = *b;
    double *temp = b;

    for ( int j = 1; j < n; j++ )
    {
      temp += stride;
      if ( *temp < min )
      {
        min = *temp;
      }
    }
    return min;
  }
}
/// <summary>
/// Skips NaN entries and returns the step index of the largest remaining value, or -1 when n is 0
/// or every entry is NaN; for 2, NaN, 5 it returns 2.
/// </summary>
public unsafe int NaNMaxIndex( int n, DoubleDataBlock x, int stride )
{
  fixed ( double *b = &x.Data[x.Offset] )
  {
    int pos = -1;
    double max = double.MinValue;     // smallest value for a double
    double *temp = b;

    for ( int i = 0; i < n; i++ )
    {
      // NaN checking
      if ( !Double.IsNaN( *temp ) && *temp > max )
      {
        pos = i;
        max = *temp;
      }
      // The pointer advances after the test here because the loop starts at i = 0 with no seed
      // element, unlike MaxIndex.
      temp += stride;
    }
    return pos;
  }
}
/// <summary>
/// Seeds with the first element even if it is NaN; the IsNaN(max) test lets the first later non-NaN
/// value replace it. For NaN, 4, 1 the result is 4, and an all-NaN vector returns NaN.
/// </summary>
public unsafe double NaNMaxValue( int n, DoubleDataBlock x, int stride )
{
  fixed ( double *b = &x.Data[x.Offset] )
  {
    double *temp = b;
    double max = *b;

    for ( int j = 1; j < n; j++ )
    {
      temp += stride;
      // NaN checking
      if ( !Double.IsNaN( *temp ) )
      {
        // The NaNs should not be larger than other numbers
        if ( Double.IsNaN( max ) || (*temp) > max )
        {
          max = *temp;
        }
      }
    }
    return max;
  }                
}
/// <summary>
/// Mirror of NaNMaxIndex: NaNs are skipped, the first of equal minima wins, and -1 means no non-NaN
/// element was seen.
/// </summary>
public unsafe int NaNMinIndex( int n, DoubleDataBlock x, int stride )
{
  fixed ( double *b = &x.Data[x.Offset] )
  {
    int pos = -1;
    double min = double.MaxValue;     // max largest value for a double
    double *temp = b;

    for ( int i = 0; i < n; i++ )
    {
      // NaN checking
      if ( !Double.IsNaN( *temp ) && *temp < min )
      {
        pos = i;
        min = *temp;
      }
      temp += stride;
    }
    return pos;
  }
}
/// <summary>
/// Mirror of NaNMaxValue; a leading NaN is replaced by the first non-NaN element, so NaN, 4, 1
/// gives 1.
/// </summary>
public unsafe double NaNMinValue( int n, DoubleDataBlock x, int stride )
{
  fixed ( double *b = &x.Data[x.Offset] )
  {
    double *temp = b;
    double min = *b;

    for ( int j = 1; j < n; j++ )
    {
      temp += stride;
      // NaN checking
      if ( !Double.IsNaN( *temp ) )
      {
        // The NaNs should not be less than other numbers
        if ( Double.IsNaN( min ) || (*temp) < min )
        {
          min = *temp;
        }
      }
    }
    return min;
  }
}
/// <summary>
/// Multiplies n elements, seeding with the first so the loop runs n-1 times; for 2, 3, 4 the
/// product is 24.
/// </summary>
public unsafe double Product( int n, DoubleDataBlock x, int stride )
{
  fixed ( double *b = &x.Data[x.Offset] )
  {
    double *temp = b;
    double product = *b;

    for ( int i = 1; i < n; i++ )
    {
      temp += stride;
      product *= *temp;
    }
    return product;
  }
}
/// <summary>
/// Pins the block at its offset and passes the pointer, n and stride to SumSquaredDeviations, whose
/// result is returned unchanged.
/// </summary>
public unsafe double SumOfSquares( int n, DoubleDataBlock x, int stride )
{
  fixed ( double *b = &x.Data[x.Offset] )
  {
    return SumSquaredDeviations( n, b, stride );
  }
}
/// <summary>
/// Array overload: treats the whole array as a contiguous vector with stride 1 and length
/// data.Length.
/// </summary>
public unsafe double SumOfSquares( double[] data )
{
  fixed ( double *b = data )
  {
    return SumSquaredDeviations( data.Length, b, 1 );
  }
}
/// <summary>
/// Divides the SumOfSquares result by n (not n-1); n of 0 gives a floating-point division by zero.
/// </summary>
public double Variance( int n, DoubleDataBlock x, int stride )
{
  return ( SumOfSquares( n, x, stride ) / n );
}
/// <summary>
/// Counts the elements for which IsNaN is false, so the result is the number of non-NaN entries;
/// for 1, NaN, 3 it is 2.
/// </summary>
public unsafe int NaNCount( int n, DoubleDataBlock x, int stride )
{
  fixed ( double *a = &x.Data[x.Offset] )
  {
    int count = 0;
    double *temp = a;

    for ( int i = 0; i < n; i++ )
    {
      // NaN checking
      if ( !Double.IsNaN( *temp ) )
      {
          count++;
      }
      temp += stride;
    }
    return count;
  }
}
/// <summary>
/// Sums only the non-NaN entries; for 1, NaN, 3 it returns 4, and an all-NaN vector returns 0.
/// </summary>
public unsafe double NaNSum( int n, DoubleDataBlock x, int stride )  
{
  fixed ( double *a = &x.Data[x.Offset] )
  {
    double sum = 0;
    double *temp = a;

    for ( int i = 0; i < n; i++ )
    {        
      // NaN checking
      if ( !Double.IsNaN( *temp ) )
      {
          sum += *temp;
      }
      temp += stride; 
    }
    return sum;
  }
}
/// <summary>
/// Averages the non-NaN entries. If every entry is NaN, count stays 0 and the double division 0.0 /
/// 0 gives NaN rather than throwing.
/// </summary>
public unsafe double NaNMean( int n, DoubleDataBlock x, int stride )
{
  fixed ( double *a = &x.Data[x.Offset] )
  {
    double sum = 0;
    int count = 0;
    double *temp = a;
            
    for ( int i = 0; i < n; i++ )
    {        
      // NaN checking
      if ( !Double.IsNaN( *temp ) )
      {
          sum += *temp;
          count++;
      }
      temp += stride;
    }
    return sum/count;
  }
}
/// <summary>
/// Single pass that accumulates the sum and the sum of squares of non-NaN entries and combines them
/// with the identity below. For 1, 2, NaN, 3: sum 6, squares 14, count 3, giving 14 - 36 / 3 = 2.
/// </summary>
public unsafe double NaNSumOfSquares( int n, DoubleDataBlock x, int stride )
{
  fixed ( double *a = &x.Data[x.Offset] )
  {
    double sum_squared = 0;
    double sum = 0;
    int count = 0;
    double *temp = a;
            
    for ( int i = 0; i < n; i++ )
    {        
      // NaN checking
      if ( !Double.IsNaN( *temp ) )
      {
          sum += *temp;
          sum_squared += *temp * *temp;
          count++;
      }
      temp += stride;
    }
    // sum((x(i)-mean)^2) = sum(x(i)^2)-sum(x(i))^2/n
    return sum_squared - sum*sum/count;
  }   
}
/// <summary>
/// Two passes: NaNMean first, then the squared deviations of non-NaN entries divided by their
/// count. For 1, 2, 3 the mean is 2, the deviations squared are 1, 0, 1, and the result is 2 / 3.
/// </summary>
public unsafe double NaNVariance( int n, DoubleDataBlock x, int stride )
{
  double mean = NaNMean(n, x, stride);
            
  fixed ( double *a = &x.Data[x.Offset] )
  {
    double variance = 0;
    double diff = 0;
    int count = 0;
    double *temp = a;
            
    for ( int i = 0; i < n; i++ )
    {        
      // NaN checking
      if ( !Double.IsNaN( *temp ) )
      {
          diff = *temp - mean;
          variance += diff*diff;
          count++;
      }
      temp += stride;
    }
    return variance/count;
  } 
}
/// <summary>
/// Scales a single-precision complex vector in place by the real scalar a through the native csscal
/// routine; n, a and incx are passed by address, as the routine takes them by reference.
/// </summary>
public unsafe void ScaleFloatComplex( int n, float a, FloatComplexDataBlock x, int incx )
{
  int adjustedOffset = AdjustVectorOffset( n, incx, x.Offset );
  fixed ( FloatComplex *b = &x.Data[adjustedOffset] )
  {
    if ( NMathConfiguration.LogVerbose )
      NMathConfiguration.Log( "Native call: csscal" );
    Csscal( &n, &a, b, &incx );
  }
}
/// <summary>
/// Unconjugated complex dot product, sum of x[i] * y[i], written by cdotu into c through its
/// pointer; c starts at zero before the call.
/// </summary>
public unsafe FloatComplex DotFloatComplex( int n, FloatComplexDataBlock x, int incx,
  FloatComplexDataBlock y, int incy  )
{
  // optimized blas dot product

  int x_adjustedOffset = AdjustVectorOffset( n, incx, x.Offset );
  int y_adjustedOffset = AdjustVectorOffset( n, incy, y.Offset );

  fixed ( FloatComplex *px = &x.Data[x_adjustedOffset] )
  fixed ( FloatComplex *py = &y.Data[y_adjustedOffset] )
  {
    FloatComplex c = new FloatComplex(0.0, 0.0);
    if ( NMathConfiguration.LogVerbose )
      NMathConfiguration.Log( "Native call: cdotu" );
    Cdotu( &c, &n, px, &incx, py, &incy );    
    return c;
  }
}
/// <summary>
/// Conjugated dot product through cdotc, which conjugates the elements of x before multiplying by
/// y.
/// </summary>
public unsafe FloatComplex conjdot( int n, FloatComplexDataBlock x, int incx,
  FloatComplexDataBlock y, int incy )
{
  // optimized blas conjugate transpose dot product

  int x_adjustedOffset = AdjustVectorOffset( n, incx, x.Offset );
  int y_adjustedOffset = AdjustVectorOffset( n, incy, y.Offset );

  fixed ( FloatComplex *px = &x.Data[x_adjustedOffset] )
  fixed ( FloatComplex *py = &y.Data[y_adjustedOffset] )
  {
    FloatComplex c = new FloatComplex(0.0, 0.0);
    if ( NMathConfiguration.LogVerbose )
      NMathConfiguration.Log( "Native call: cdotc" );
    Cdotc( &c, &n, px, &incx, py, &incy );
    return c;
  }
}
/// <summary>
/// Returns the zero-based index of the element picked by icamax; subtracting 1 converts the
/// routine's one-based result.
/// </summary>
public unsafe int MaxAbsIndexFloatComplex( int n, FloatComplexDataBlock x, int incx )
{
  // optimized blas maxabs                                                       

  int x_adjustedOffset = AdjustVectorOffset( n, incx, x.Offset );
  
  fixed ( FloatComplex *px = &x.Data[x_adjustedOffset] )
  {
    if ( NMathConfiguration.LogVerbose )
      NMathConfiguration.Log( "Native call: icamax" );
    return Icamax( &n, px, &incx ) - 1;
  }
}
/// <summary>
/// Same pattern as MaxAbsIndexFloatComplex using icamin, with the one-based result shifted to
/// zero-based.
/// </summary>
public unsafe int MinAbsIndexFloatComplex( int n, FloatComplexDataBlock x, int incx )
{
  // optimized blas minabs                                                       

  int x_adjustedOffset = AdjustVectorOffset( n, incx, x.Offset );

  fixed ( FloatComplex *px = &x.Data[x_adjustedOffset] )
  {
    if ( NMathConfiguration.LogVerbose )
      NMathConfiguration.Log( "Native call: icamin" );
    return Icamin( &n, px, &incx ) - 1;
  }
}
/// <summary>
/// Finds the element with the smallest squared modulus re^2 + im^2; skipping the square root keeps
/// the same ordering. Returns 0 when length is 0, and the first of equal minima otherwise.
/// </summary>
public unsafe int aminL2( int length, FloatComplexDataBlock b, int stride )
{
  // optimized inline search for minabsL2
  // faster than search and select                                               

  double min = float.MaxValue;     // maximum value allowed for float
  int index = 0;
  double mag;

  fixed ( FloatComplex *block = &b.Data[b.Offset] )
  {
    // Views the complex block as interleaved floats, real then imaginary, so element i begins at
    // float offset 2 * i * stride.
    float *v = (float *) block; // cast precision
    int j;                      // avoid double multiplication in loop

    // don't use pointer, it's unmanaged struct
    // and there are massive performance issue with struct pointer
    for ( int i = 0; i<length; ++i )
    {
      // With stride 3 and i = 2, j is 12, so floats 12 and 13 are the real and imaginary parts of
      // the element six places past the start.
      j = 2 * i * stride;
      mag = v[j] * v[j] + v[j + 1] * v[j + 1];
      if ( mag < min )
      {
        min = mag;
        index = i;
      }
    }
  }
  return index;
}
/// <summary>
/// Native scasum sums |Re| + |Im| over the elements rather than the complex modulus, so 3+4i
/// contributes 7, not 5.
/// </summary>
public unsafe float SumAbsFloatComplex( int n, FloatComplexDataBlock x, int incx )
{
  // optimized blas asum

  float asum = 0.0f;

  int x_adjustedOffset = AdjustVectorOffset( n, incx, x.Offset );

  fixed ( FloatComplex *px = &x.Data[x_adjustedOffset] )
  {
    if ( NMathConfiguration.LogVerbose )
      NMathConfiguration.Log( "Native call: scasum" );
    asum = Scasum( &n, px, &incx );
  }
  return asum;
}
/// <summary>
/// Negates x in place by multiplying every element by -1 + 0i through the in-place Multiply.
/// </summary>
public void Negate( int n, FloatComplexDataBlock x, int incx )
{
  FloatComplex minusOne = new FloatComplex(-1.0, 0.0);
  Multiply(n, minusOne, x, incx);
}

/// <summary>
/// Writes -x into y using the two-block Multiply, leaving x unchanged.
/// </summary>
public void Negate( int n, FloatComplexDataBlock x, int incx, FloatComplexDataBlock y,
  int incy )
{
  FloatComplex minusOne = new FloatComplex(-1.0, 0.0);
  Multiply(n, minusOne, x, incx, y, incy);
}

/// <summary>
/// Works on the interleaved float view: each element's real part is at the pointer and its
/// imaginary part one float after. For a = i and x = 1 + 2i the new value is -2 + i.
/// </summary>
public unsafe void Multiply( int n, FloatComplex a, FloatComplexDataBlock x, 
  int xStride )
{
  // Multiplies complex vector x by complex scalar a, overwrites x.
  // Optimized - pointer arithmetic, no redundancy.
  
  fixed ( float *px = &x.Data[x.Offset].Real )
  {
    double re, im;    // better keep accuracy here
    float *dummy = px;
    for ( int i=0; i<n; i++ )
    {
      // get values               
      re = *dummy; 
      ++dummy; 
      im = *dummy;
      // Stepping back to the real part before writing keeps both new parts computed from the
      // original re and im read above.
      --dummy;
      // set new values
      *dummy = (float)(a.Real*re - a.Imag*im);
      ++dummy;
      *dummy = (float)(a.Real*im + a.Imag*re);
      --dummy;
      // move pointer positions
      dummy += (xStride<<1); // 2 * xStride
    }
  }  
}
/// <summary>
/// Same arithmetic as the in-place Multiply, but reads from x and writes to y with separate
/// strides; each stride is doubled because every complex element spans two floats.
/// </summary>
public unsafe void Multiply( int n, FloatComplex a, FloatComplexDataBlock x, 
  int incx, FloatComplexDataBlock y, int incy )
{
  // Element-wise multiply complex vector x with complex scalar a,
  // stores result in y.
  // Takes in account incx, incy strides.  Optimized unsafe.
  
  fixed ( float *px = &x.Data[x.Offset].Real ) fixed ( float *py = &y.Data[y.Offset].Real )
  {
    double re, im;    // better keep accuracy here
    float *dummyX = px;
    float *dummyY = py;
    for ( int i=0; i<n; i++ )
    {
      re = *dummyX; 
      ++dummyX; 
      im = *dummyX;
      --dummyX;
      *dummyY = (float)(a.Real*re - a.Imag*im);
      ++dummyY;
      *dummyY = (float)(a.Real*im + a.Imag*re);
      --dummyY;
      dummyX += (incx<<1);
      dummyY += (incy<<1);
    }
  }    
}
/// <summary>
/// Divides in place by the complex scalar a using (re + i im)(a.Real - i a.Imag) / |a|^2. For x = 2
/// + 4i and a = 1 + i: denom 2, real (2 + 4) / 2 = 3, imag (4 - 2) / 2 = 1, giving 3 + i.
/// </summary>
public unsafe void Divide( int n, FloatComplex a, FloatComplexDataBlock x, 
  int xStride )
{
  // Divides complex vector x elements by complex scalar a, overwrites x.
  
  fixed ( float *px = &x.Data[x.Offset].Real )
  {
    double re, im, denom;     // better keep accuracy here
    float *dummy = px;
    for ( int i=0; i<n; i++ )
    {
      re = *dummy; 
      ++dummy; 
      im = *dummy;
      --dummy;
      // The denominator depends only on a, so it is the same on every pass; a of zero makes it 0
      // and the double division yields infinities or NaN before the cast to float.
      denom = a.Real*a.Real + a.Imag*a.Imag;
      // set new values
      *dummy = (float)((re*a.Real + im*a.Imag)/denom);
      ++dummy;
      *dummy = (float)((im*a.Real - re*a.Imag)/denom);
      --dummy;
      // move pointer positions
      dummy += (xStride<<1); // 2 * xStride
    }
  }  
}
/// <summary>
/// Replaces each element by a / x[i], computed as a(re - i im) / (re^2 + im^2). For a = 2 and x = 1
/// + i: denom 2, giving 1 - i. A zero element makes denom 0 and the double division gives
/// infinities or NaN.
/// </summary>
public unsafe void Divide( int n, float a, FloatComplexDataBlock x, 
  int xStride )
{
  // Divides float scalar a by each complex vector x element, overwrites x.
  
  fixed ( float *px = &x.Data[x.Offset].Real )
  {
    double re, im, denom;   // better keep accuracy here
    float *dummy = px;
    for ( int i=0; i<n; i++ )
    {
      re = *dummy; 
      ++dummy; 
      im = *dummy;
      --dummy;
      denom = re*re + im*im;
      // set new values
      *dummy = (float)(a*re/denom);
      ++dummy;
      *dummy = (float)((-a*im)/denom);
      --dummy;
      // move pointer positions
      dummy += (xStride<<1); // 2 * xStride
    }
  }  
}
/// <summary>
/// Requires n of at least 1, since the first element is copied before the loop; y is written with
/// unit stride whatever the stride of x. For x = 1, 4, 9 the output is 1, 3, 5.
/// </summary>
public unsafe void Delta( int n, FloatComplexDataBlock x, int stride, 
  FloatComplexDataBlock y )
{
  // y[0] = x[0], y[i] = x[i] - x[i-1]; y is written contiguously.

  fixed ( FloatComplex *px=&x.Data[x.Offset], py=&y.Data[y.Offset] )
  {
    FloatComplex* copyTo = py;
    FloatComplex* copyFrom = px;
    FloatComplex prev;
    *copyTo = *copyFrom;
    for ( int i = 1; i < n; i++ )
    {
      // Keeping track of prev to avoid de-referencing copyFrom pointer. 

      prev = *copyFrom;
      copyFrom += stride; 
      ++copyTo;
      *copyTo = *copyFrom - prev; 
    }
  }      
}
/// <summary>
/// Seeds with the first element and accumulates in DoubleComplex, narrowing to float only on
/// return.
/// </summary>
public unsafe FloatComplex Sum( int n, FloatComplexDataBlock x, int stride )
{
  // Adds up vector of complex numbers.
  // Optimized unsafe, no redundancy.
  
  fixed ( FloatComplex *px = &x.Data[x.Offset] )
  {
    FloatComplex *dummy = px;
    DoubleComplex sum = (DoubleComplex)(*px);             // bump precision to double
    for ( int i=1; i<n; i++ )
    {
      dummy += stride;
      sum += (DoubleComplex)(*dummy);
    }
    return new FloatComplex(sum.Real, sum.Imag);
  }  
}
/// <summary>
/// Multiplies the elements together, seeded with the first, in DoubleComplex precision so
/// intermediate products keep double range before narrowing.
/// </summary>
public unsafe FloatComplex Product( int n, FloatComplexDataBlock x, int stride )
{
  // Multplies together vector of complex numbers.
  // Optimized unsafe, no redundancy.
  
  fixed ( FloatComplex *px = &x.Data[x.Offset] )
  {
    DoubleComplex product = (DoubleComplex)(*px);         // bump precision to double
    FloatComplex *dummy = px;
    for ( int i=1; i<n; i++ )
    {
      dummy += stride;
      product *= (DoubleComplex)(*dummy);  
    }
    return new FloatComplex(product.Real, product.Imag);
  }  
}
/// <summary>
/// One pass collecting the sum a and the sum b of complex squares x*x (not |x|^2), then returns b -
/// a^2 / n. For real values 1 and 3: a = 4, b = 10, result 10 - 16 / 2 = 2.
/// </summary>
public unsafe FloatComplex SumOfSquares( int n, FloatComplexDataBlock x, int stride )
{
  // Sums up squares of deviations of vector of complex numbers.
  // Optimized unsafe, no redundancy.
  
  fixed ( FloatComplex *px = &x.Data[x.Offset] )
  {
    DoubleComplex a = (DoubleComplex)0.0;              // bump precision to double
    DoubleComplex b = (DoubleComplex)0.0;              // bump precision to double
    FloatComplex *dummy = px;
    for ( int i=0; i<n; i++ )
    {                        
      a += (DoubleComplex)(*dummy);
      // The square is formed in FloatComplex before widening, so only the accumulation runs in
      // double precision.
      b += (DoubleComplex)(*dummy * *dummy);
      dummy += stride;
    }
    // n of 0 makes this a division by zero in double arithmetic.
    DoubleComplex SS = b - (a * a) / (double)n;
    return new FloatComplex(SS.Real, SS.Imag);
  }  
}
/// <summary>
/// Divides the complex SumOfSquares by n in double precision, then narrows each part to float.
/// </summary>
public FloatComplex Variance( int n, FloatComplexDataBlock x, int stride )
{
  DoubleComplex x2 = (DoubleComplex)SumOfSquares( n, x, stride );
  DoubleComplex result =  x2/(double)n;
  return new FloatComplex( (float)result.Real, (float)result.Imag );
}
/// <summary>
/// Native zcopy from x to y with their own increments; when n is 0 or less nothing is pinned or
/// copied.
/// </summary>
public unsafe void CopyDoubleComplex( int n, DoubleComplexDataBlock x, int incx, DoubleComplexDataBlock y, int incy  )
{
  // optimized blas copy
  if ( n > 0 )
  {
    int x_adjustedOffset = AdjustVectorOffset( n, incx, x.Offset );
    int y_adjustedOffset = AdjustVectorOffset( n, incy, y.Offset );

    fixed ( DoubleComplex *px = &x.Data[x_adjustedOffset] )
    fixed ( DoubleComplex *py = &y.Data[y_adjustedOffset] )
    {
      if ( NMathConfiguration.LogVerbose )
        NMathConfiguration.Log( "Native call: zcopy" );
      Zcopy( &n, px, &incx, py, &incy );
    }
  }
}
/// <summary>
/// Scales a double-precision complex vector in place by the real scalar a through native zdscal.
/// </summary>
public unsafe void ScaleDoubleComplex( int n, double a, DoubleComplexDataBlock x, int incx )
{
  // optimized blas scal C = a*C

  int x_adjustedOffset = AdjustVectorOffset( n, incx, x.Offset );
  
  fixed ( DoubleComplex *px = &x.Data[x_adjustedOffset] )
  {
    if ( NMathConfiguration.LogVerbose )
      NMathConfiguration.Log( "Native call: zdscal" );
    Zdscal( &n, &a, px, &incx );
  }
}
/// <summary>
/// Unconjugated double-precision complex dot product, sum of x[i] * y[i], written by zdotu into c.
/// </summary>
public unsafe DoubleComplex DotDoubleComplex( int n, DoubleComplexDataBlock x, int incx,
  DoubleComplexDataBlock y, int incy )
{
  // optimized blas dot product

  int x_adjustedOffset = AdjustVectorOffset( n, incx, x.Offset );
  int y_adjustedOffset = AdjustVectorOffset( n, incy, y.Offset );

  fixed ( DoubleComplex *px = &x.Data[x_adjustedOffset] )
  fixed ( DoubleComplex *py = &y.Data[y_adjustedOffset] )
  {
    DoubleComplex c = new DoubleComplex(0.0, 0.0);
    if ( NMathConfiguration.LogVerbose )
      NMathConfiguration.Log( "Native call: zdotu" );
    Zdotu( &c, &n, px, &incx, py, &incy );    
    return c;
  }
}
/// <summary>
/// Conjugated double-precision dot product through zdotc, which conjugates the elements of x.
/// </summary>
public unsafe DoubleComplex conjdot( int n, DoubleComplexDataBlock x, int incx,
  DoubleComplexDataBlock y, int incy )
{
  // optimized blas conjugate transpose dot product

  int x_adjustedOffset = AdjustVectorOffset( n, incx, x.Offset );
  int y_adjustedOffset = AdjustVectorOffset( n, incy, y.Offset );

  fixed ( DoubleComplex *px = &x.Data[x_adjustedOffset] )
  fixed ( DoubleComplex *py = &y.Data[y_adjustedOffset] )
  {
    DoubleComplex c = new DoubleComplex(0.0, 0.0);
    if ( NMathConfiguration.LogVerbose )
      NMathConfiguration.Log( "Native call: zdotc" );
    Zdotc( &c, &n, px, &incx, py, &incy );    
    return c;
  }
}
/// <summary>
/// Returns the izamax result shifted from one-based to zero-based.
/// </summary>
public unsafe int MaxAbsIndexDoubleComplex( int n, DoubleComplexDataBlock x, int incx )
{
  // optimized blas maxabs                                                       

  int x_adjustedOffset = AdjustVectorOffset( n, incx, x.Offset );

  fixed ( DoubleComplex *px = &x.Data[x_adjustedOffset] )
  {
    if ( NMathConfiguration.LogVerbose )
      NMathConfiguration.Log( "Native call: izamax" );
    return Izamax( &n, px, &incx ) - 1;
  }
}
/// <summary>
/// Finds the element with the largest squared modulus. Because max starts at 0.0 and the test is
/// strict, an all-zero vector or length 0 returns 0, and the first of equal maxima wins.
/// </summary>
public unsafe int amaxL2( int length, DoubleComplexDataBlock b, int stride )
{
  // optimized inline search for maxabsL2
  // faster than search and select                                               

  double max = 0.0;
  int index = 0;
  double mag;

  fixed ( DoubleComplex *block = &b.Data[b.Offset] )
  {
    double *v = (double *) block; // cast precision
    int j;

    // don't use pointer, it's unmanaged struct
    // and there are massive performance issue with struct pointer
    for ( int i = 0; i < length; ++i )
    {
      // Element i starts at double offset 2 * i * stride, and re and im are read from v[j] and v[j +
      // 1].
      j = 2 * i * stride;
      mag = v[j] * v[j] + v[j + 1] * v[j + 1];
      if ( mag > max )
      {
        max = mag;
        index = i;
      }
    }
  }
  return index;
}
/// <summary>
/// Treats the whole array as contiguous (increment 1) and searches its first n elements with
/// icamax; pinning &amp;x[0] throws on an empty array.
/// </summary>
public unsafe int MaxAbsIndexFloatComplexArray( int n, FloatComplex[] x )
{
  int incx = 1;
  
  // optimized blas maxabs                                                       

  fixed ( FloatComplex *px = &x[0] )
  {
    if ( NMathConfiguration.LogVerbose )
      NMathConfiguration.Log( "Native call: icamax" );
    return Icamax( &n, px, &incx ) - 1;
  }
}
/// <summary>
/// Double-precision counterpart of MaxAbsIndexFloatComplexArray using izamax, with the same
/// zero-based shift.
/// </summary>
public unsafe int MaxAbsIndexDoubleComplexArray( int n, DoubleComplex[] x )
{
  int incx = 1;
  // optimized blas maxabs                                                       

  fixed ( DoubleComplex *px = &x[0] )
  {
    if ( NMathConfiguration.LogVerbose )
      NMathConfiguration.Log( "Native call: izamax" );
    return Izamax( &n, px, &incx ) - 1;
  }
}
/// <summary>
/// Returns the izamin result on the block, shifted from one-based to zero-based.
/// </summary>
public unsafe int MinAbsIndexDoubleComplex( int n, DoubleComplexDataBlock x, int incx )
{
  // optimized blas minabs                                                       

  int x_adjustedOffset = AdjustVectorOffset( n, incx, x.Offset );

  fixed ( DoubleComplex *px = &x.Data[x_adjustedOffset] )
  {
    if ( NMathConfiguration.LogVerbose )
      NMathConfiguration.Log( "Native call: izamin" );
    return Izamin( &n, px, &incx ) - 1;
  }
}
/// <summary>
/// Double-precision counterpart of the float aminL2; min starts at double.MaxValue, and the first
/// of equal minima is returned.
/// </summary>
public unsafe int aminL2( int length, DoubleComplexDataBlock b, int stride )
{
  // optimized inline search for minabsL2
  // faster than search and select                                               

  double min = double.MaxValue;    // max value allowed for double
  int index = 0;
  double mag;

  fixed ( DoubleComplex *block = &b.Data[b.Offset] )
  {
    double *v = (double *) block;
    int j;

    // don't use pointer, it's unmanaged struct
    // and there are massive performance issue with struct pointer
    for ( int i = 0; i < length; ++i )
    {
      j = 2 * i * stride; 
      mag = v[j] * v[j] + v[j + 1] * v[j + 1];
      if ( mag < min )
      {
        min = mag;
        index = i;
      }
    }
  }
  return index;
}
/// <summary>
/// Contiguous array search through icamin, returning a zero-based index; an empty array fails at
/// the pin of &amp;x[0].
/// </summary>
public unsafe int MinAbsIndexFloatComplexArray( int n, FloatComplex[] x )
{
  int incx = 1;
  // optimized blas minabs                                                       

  fixed ( FloatComplex *px = &x[0] )
  {
    if ( NMathConfiguration.LogVerbose )
      NMathConfiguration.Log( "Native call: icamin" );
    return Icamin( &n, px, &incx ) - 1;
  }
}
/// <summary>
/// Contiguous double-precision array search through izamin, returning a zero-based index.
/// </summary>
public unsafe int MinAbsIndexDoubleComplexArray( int n, DoubleComplex[] x )
{
  int incx = 1;
  // optimized blas minabs                                                       

  fixed ( DoubleComplex *px = &x[0] )
  {
    if ( NMathConfiguration.LogVerbose )
      NMathConfiguration.Log( "Native call: izamin" );
    return Izamin( &n, px, &incx ) - 1;
  }
}
/// <summary>
/// Native dzasum sums |Re| + |Im| over the elements, so 3+4i adds 7 to the result.
/// </summary>
public unsafe double SumAbsDoubleComplex( int n, DoubleComplexDataBlock x, int incx )
{
  // optimized blas asum

  int x_adjustedOffset = AdjustVectorOffset( n, incx, x.Offset );
  
  fixed ( DoubleComplex *px = &x.Data[x_adjustedOffset] )
  {
    if ( NMathConfiguration.LogVerbose )
      NMathConfiguration.Log( "Native call: dzasum" );
    return Dzasum( &n, px, &incx );
  }
}
/// <summary>
/// Contiguous form of SumAbsFloatComplex over the first n elements of the array.
/// </summary>
public unsafe float SumAbsFloatComplexArray( int n, FloatComplex[] x )
{
  int incx = 1;
  // optimized blas asum

  fixed ( FloatComplex *px = &x[0] )
  {
    if ( NMathConfiguration.LogVerbose )
      NMathConfiguration.Log( "Native call: scasum" );
    return Scasum( &n, px, &incx );
  }
}
/// <summary>
/// Contiguous form of SumAbsDoubleComplex over the first n elements of the array.
/// </summary>
public unsafe double SumAbsDoubleComplexArray( int n, DoubleComplex[] x )
{
  int incx = 1;
  // optimized blas asum

  fixed ( DoubleComplex *px = &x[0] )
  {
    if ( NMathConfiguration.LogVerbose )
      NMathConfiguration.Log( "Native call: dzasum" );
    return Dzasum( &n, px, &incx );
  }
}
/// <summary>
/// Euclidean norm, the square root of the sum of |x[i]|^2, from native scnrm2. Pinning the array
/// itself rather than &amp;x[0] gives a null pointer for an empty array instead of throwing.
/// </summary>
public unsafe float Norm2FloatComplexArray( int n, FloatComplex[] x )
{
  int incx = 1;
  // optimized blas nrm2

  fixed ( FloatComplex *px = x )
  {
    if ( NMathConfiguration.LogVerbose )
      NMathConfiguration.Log( "Native call: scnrm2" );
    return Scnrm2( &n, px, &incx );
  }
}
/// <summary>
/// Double-precision Euclidean norm from native dznrm2, with the same array pinning as
/// Norm2FloatComplexArray.
/// </summary>
public unsafe double Norm2DoubleComplexArray( int n, DoubleComplex[] x )
{
  int incx = 1;
  // optimized blas nrm2

  fixed ( DoubleComplex *px = x )
  {
    if ( NMathConfiguration.LogVerbose )
      NMathConfiguration.Log( "Native call: dznrm2" );
    return Dznrm2( &n, px, &incx );
  }
}
}

}
