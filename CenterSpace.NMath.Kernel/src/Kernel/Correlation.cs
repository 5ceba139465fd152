using System;

using CenterSpace.NMath.Core;
using CenterSpace.NMath.Native;

namespace CenterSpace.NMath.Kernel {
  /// <summary>
  /// Implements <see cref="ICorrelationKernel"/> for computing correlations between arrays
  /// using C++ DLLs.
  /// <para>
  /// This is the x86 version of <see cref="Correlation"/>.
  /// </para>
  /// </summary>
  /// <category>Data Analysis</category>
  /// <seealso cref="Convolution"/>
  /// <seealso cref="ConvCorrManager"/>
  /// <seealso cref="ICorrelationKernel">Examples</seealso>
  public class Correlation : ICorrelationKernel {
    /// <summary>
    /// Constructs an instance of <see cref="Correlation"/>.
    /// </summary>
    public Correlation() {
    }

    #region Double-Precision

    /// <overloads>
    /// <summary>
    /// Creates a <see cref="ConvCorrManager"/> for computing the correlation of
    /// a double-precision 1D arrays.
    /// </summary>
    /// <include file='CorrelationExamples.xml' path='CorrelationExamples/Doubles/SimpleRealCorrelationExample/*'/>
    /// </overloads>
    /// <summary>
    /// Creates a <see cref="ConvCorrManager"/> for computing the correlation of
    /// a double-precision 1D arrays.
    /// </summary>
    /// <param name="mode">The correlation mode.</param>
    /// <param name="xshape">The dimensions of <paramref name="x"/>.</param>
    /// <param name="yshape">The dimensions of the arrays which will serve
    /// as the correlation factor.</param>
    /// <param name="zshape">The dimensions of the correlation result, which
    /// can be either smaller than, equal to or bigger than <paramref name="xshape"/>.
    /// </param>
    /// <param name="x">An array, length at least <paramref name="xshape"/> . The
    /// computation ignores the input data of this array.</param>
    /// <param name="xstride">Interval between neighboring elements in <paramref name="x"/>.</param>
    /// <param name="xoffset">Index of the starting element in <paramref name="x"/>.</param>
    public unsafe IConvCorrManager NewCorrTaskX1d( CorrelationMode mode, int xshape,
      int yshape, int zshape, double[] x, int xstride, int xoffset ) {

      IntPtr taskDesc = IntPtr.Zero;

      // If x is only use hypothetically, don't let its array dimension
      // cause an error.
      if ( xstride != 1 ) {
        // Recompute xshape from the room x actually has when stepping by xstride from xoffset, so
        // the native task is sized to the strided view rather than the caller's figure. For
        // example, a length-10 array with xoffset 1 and xstride 3 gives ceil(9 / 3) = 3. With
        // xstride 1 the caller's xshape is kept unchanged.
        xshape = (int)Math.Ceiling( (double)( x.GetLength( 0 ) - xoffset ) / xstride );
      }

      // The fixed block pins x for the create call, and x stays pinned until the task is deleted. Taking
      // &x[xoffset] throws IndexOutOfRangeException if x is empty or xoffset lies outside the
      // array.
      fixed ( double* xPtr = &x[xoffset] ) {
        if ( NMathConfiguration.LogVerbose ) NMathConfiguration.Log( "Native call: vsldCorrNewTaskX1D" );
        // A nonzero native status becomes an NMathException, so no manager is built for a failed
        // task.
        nmCorrHandleError( VslCorrNative.vsldCorrNewTaskX1D( ref taskDesc, (int)mode, xshape,
          yshape, zshape, xPtr, xstride ) );
        Convolution.PinInput( taskDesc, x );
      }
      // The manager records the xshape actually passed to the native task, which may be the
      // recomputed value, not the argument.
      return new ConvCorrManager( taskDesc, xshape, yshape, zshape );
    }

    /// <overloads>
    /// <summary>
    /// Computes correlations of double-precision 1D arrays
    /// using a <see cref="ConvCorrManager"/>.
    /// </summary>
    /// </overloads>
    /// <summary>
    /// Computes correlations of double-precision 1D arrays
    /// using a <see cref="ConvCorrManager"/>.
    /// </summary>
    /// <param name="task">The <see cref="ConvCorrManager"/>. </param>
    /// <param name="y">The correlation kernel array.</param>
    /// <param name="ystride">Interval between neighboring elements in <paramref name="y"/>.</param>
    /// <param name="yoffset">Index of the starting element in <paramref name="y"/>.</param>
    /// <param name="z">The output array. Can share the same memory as  <paramref name="y"/>.
    /// </param>
    /// <param name="zstride">Interval between neighboring elements in <paramref name="z"/>.</param>
    /// <param name="zoffset">Index of the starting element in <paramref name="z"/>.</param>
    public unsafe void ExecuteCorrTaskX1Dd( IConvCorrManager task, double[] y, int ystride,
      int yoffset, double[] z, int zstride, int zoffset ) {

      // With a negative stride the pinned element must be the lowest index the walk touches, so
      // step back over the remaining YShape - 1 elements. For example, YShape 4, ystride -2 and
      // yoffset 10 give yoffset 10 - 3 * 2 = 4, which covers indices 4, 6, 8 and 10.
      if ( ystride < 0 )
        yoffset -= ( task.YShape - 1 ) * Math.Abs( ystride );

      // Same shift for z. Its extent comes from ZShape, so z must hold (ZShape - 1) * |zstride| +
      // 1 elements ending at the original zoffset.
      if ( zstride < 0 )
        zoffset -= ( task.ZShape - 1 ) * Math.Abs( zstride );

      // Both arrays stay pinned for the whole native call. If y and z are the same array, both
      // pointers refer to the one pinned object. A shifted offset below zero throws here, before
      // any native work.
      fixed ( double* yPtr = &y[yoffset], zPtr = &z[zoffset] ) {
        if ( NMathConfiguration.LogVerbose ) NMathConfiguration.Log( "Native call: vsldCorrExecX1D" );
        // The task descriptor must come from a matching double-precision X1D create call, because
        // the data array x was fixed at creation.
        nmCorrHandleError( VslCorrNative.vsldCorrExecX1D( task.TaskDescriptor, yPtr, ystride,
          zPtr, zstride ) );
      }
    }

    /// <overloads>
    /// <summary>
    /// Creates a <see cref="ConvCorrManager"/> for computing the correlation of
    /// a double-precision 1D arrays.
    /// </summary>
    /// <include file='CorrelationExamples.xml' path='CorrelationExamples/Doubles/SimpleRealCorrelationExample/*'/>
    /// </overloads>
    /// <summary>
    /// Creates a <see cref="ConvCorrManager"/> for computing the correlation of
    /// a double-precision 1D arrays.
    /// </summary>
    /// <param name="mode">The correlation mode.</param>
    /// <param name="xshape">The dimensions of the array which will serve
    /// as the data array</param>
    /// <param name="yshape">The dimensions of the arrays which will serve
    /// as the kernels.</param>
    /// <param name="zshape">The dimensions of the correlation result, which
    /// can be either smaller than, equal to or bigger than <paramref name="xshape"/>.
    /// </param>
    public IConvCorrManager NewCorrTask1d( CorrelationMode mode, int xshape,
      int yshape, int zshape ) {

      // Filled in by the native create call through ref; it stays zero only if creation fails.
      IntPtr taskDesc = IntPtr.Zero;

      if ( NMathConfiguration.LogVerbose ) NMathConfiguration.Log( "Native call: vsldCorrNewTask1D" );
      // The native status is checked before the manager is built, so a failed create throws rather
      // than returning a manager that wraps a zero descriptor.
      nmCorrHandleError( VslCorrNative.vsldCorrNewTask1D( ref taskDesc, (int)mode, xshape, yshape, zshape ) );

      // These shapes are the ones the Exec methods later use to shift offsets for negative
      // strides.
      return new ConvCorrManager( taskDesc, xshape, yshape, zshape );
    }

    /// <overloads>
    /// <summary>
    /// Computes correlations of double-precision 1D arrays
    /// using a <see cref="ConvCorrManager"/>.
    /// </summary>
    /// </overloads>
    /// <summary>
    /// Computes correlations of double-precision 1D arrays
    /// using a <see cref="ConvCorrManager"/>.
    /// </summary>
    /// <param name="task">The <see cref="ConvCorrManager"/>. </param>
    /// <param name="x">The data array.</param>
    /// <param name="xstride">Interval between neighboring elements in <paramref name="x"/>.</param>
    /// <param name="xoffset">Index of the starting element in <paramref name="x"/>.</param>
    /// <param name="y">The correlation kernel array.</param>
    /// <param name="ystride">Interval between neighboring elements in <paramref name="y"/>.</param>
    /// <param name="yoffset">Index of the starting element in <paramref name="y"/>.</param>
    /// <param name="z">The output array.
    /// </param>
    /// <param name="zstride">Interval between neighboring elements in <paramref name="z"/>.</param>
    /// <param name="zoffset">Index of the starting element in <paramref name="z"/>.</param>
    public unsafe void ExecuteCorrTask1Dd( IConvCorrManager task, double[] x, int xstride, int xoffset,
      double[] y, int ystride, int yoffset, double[] z, int zstride, int zoffset ) {

      // Each of x, y and z is shifted on its own, using its own shape from the task. Positive
      // strides leave the offsets as given.
      if ( xstride < 0 )
        xoffset -= ( task.XShape - 1 ) * Math.Abs( xstride );

      if ( ystride < 0 )
        yoffset -= ( task.YShape - 1 ) * Math.Abs( ystride );

      if ( zstride < 0 )
        zoffset -= ( task.ZShape - 1 ) * Math.Abs( zstride );

      // All three arrays stay pinned only for the duration of this block. Any offset outside its
      // array throws before the native call.
      fixed ( double* xPtr = &x[xoffset], yPtr = &y[yoffset], zPtr = &z[zoffset] ) {
        if ( NMathConfiguration.LogVerbose ) NMathConfiguration.Log( "Native call: vsldCorrExec1D" );
        // Native failures, such as shapes that do not match the arrays, come back as status codes
        // and are turned into NMathException.
        nmCorrHandleError( VslCorrNative.vsldCorrExec1D( task.TaskDescriptor, xPtr, xstride, yPtr,
          ystride, zPtr, zstride ) );
      }
    }
    #endregion

    #region Single-Precision

    /// <overloads>
    /// <summary>
    /// Creates a <see cref="ConvCorrManager"/> for computing the correlation of
    /// a single-precision 1D arrays.
    /// </summary>
    /// <include file='CorrelationExamples.xml' path='CorrelationExamples/Doubles/SimpleRealCorrelationExample/*'/>
    /// </overloads>
    ///  <summary>
    /// Creates a <see cref="ConvCorrManager"/> for computing the correlation of
    /// a single-precision 1D arrays.
    /// </summary>
    /// <param name="mode">Convolution mode</param>
    /// <param name="xshape">The dimensions of the array which has been padded with 0s</param>
    /// <param name="yshape">The dimensions of the arrays which will serve as the filter</param>
    /// <param name="zshape">The dimensions of the correlation product</param>
    /// <param name="x">A dummy array to capture internal memory alignment for computation optimization </param>
    /// <param name="xstride">xstride</param>
    /// <param name="xoffset">xoffset</param>
    public unsafe IConvCorrManager NewCorrTaskX1s( CorrelationMode mode, int xshape,
      int yshape, int zshape, float[] x, int xstride, int xoffset ) {

      // Single-precision counterpart of NewCorrTaskX1d; the same sizing rules apply.
      IntPtr taskDesc = IntPtr.Zero;

      // If x is only use hypothetically, don't let its array dimension
      // cause an error.
      if ( xstride != 1 ) {
        // Same strided-length calculation as the double version. For example, length 8, xoffset 0
        // and xstride 2 give ceil(8 / 2) = 4.
        xshape = (int)Math.Ceiling( (double)( x.GetLength( 0 ) - xoffset ) / xstride );
      }

      // The pointer is valid only inside the fixed block, and the native create call happens here.
      fixed ( float* xPtr = &x[xoffset] ) {
        if ( NMathConfiguration.LogVerbose ) NMathConfiguration.Log( "Native call: vslsCorrNewTaskX1D" );
        nmCorrHandleError( VslCorrNative.vslsCorrNewTaskX1D( ref taskDesc, (int)mode, xshape,
          yshape, zshape, xPtr, xstride ) );
        Convolution.PinInput( taskDesc, x );
      }
      // Returns the manager with the xshape passed to native, which may differ from the argument.
      return new ConvCorrManager( taskDesc, xshape, yshape, zshape );
    }

    /// <overloads>
    /// <summary>
    /// Computes correlations of single-precision 1D arrays
    /// using a <see cref="ConvCorrManager"/>.
    /// </summary>
    /// </overloads>
    /// <summary>
    /// Computes correlations of single-precision 1D arrays
    /// using a <see cref="ConvCorrManager"/>.
    /// </summary>
    /// <param name="task">The <see cref="ConvCorrManager"/>. </param>
    /// <param name="y">The correlation kernel array.</param>
    /// <param name="ystride">Interval between neighboring elements in <paramref name="y"/>.</param>
    /// <param name="yoffset">Index of the starting element in <paramref name="y"/>.</param>
    /// <param name="z">The output array. Can share the same memory as  <paramref name="y"/>.
    /// </param>
    /// <param name="zstride">Interval between neighboring elements in <paramref name="z"/>.</param>
    /// <param name="zoffset">Index of the starting element in <paramref name="z"/>.</param>
    public unsafe void ExecuteCorrTaskX1Ds( IConvCorrManager task, float[] y, int ystride,
      int yoffset, float[] z, int zstride, int zoffset ) {

      // A negative stride moves the pinned start to the lowest index touched. For example, YShape
      // 3 and ystride -1 from yoffset 5 give yoffset 3.
      if ( ystride < 0 )
        yoffset -= ( task.YShape - 1 ) * Math.Abs( ystride );

      if ( zstride < 0 )
        zoffset -= ( task.ZShape - 1 ) * Math.Abs( zstride );

      // y and z stay pinned during the native execution. An offset outside either array throws
      // first.
      fixed ( float* yPtr = &y[yoffset], zPtr = &z[zoffset] ) {
        if ( NMathConfiguration.LogVerbose ) NMathConfiguration.Log( "Native call: vslsCorrExecX1D" );
        nmCorrHandleError( VslCorrNative.vslsCorrExecX1D( task.TaskDescriptor, yPtr, ystride,
          zPtr, zstride ) );
      }
    }

    /// <summary>
    /// Creates a single-precision task without a fixed data array. x is then supplied on each
    /// ExecuteCorrTask1Ds call.
    /// </summary>
    public IConvCorrManager NewCorrTask1s( CorrelationMode mode, int xshape,
      int yshape, int zshape ) {

      IntPtr taskDesc = IntPtr.Zero;

      if ( NMathConfiguration.LogVerbose ) NMathConfiguration.Log( "Native call: vslsCorrNewTask1D" );
      // A nonzero status throws, so no manager is built.
      nmCorrHandleError( VslCorrNative.vslsCorrNewTask1D( ref taskDesc, (int)mode, xshape, yshape, zshape ) );

      return new ConvCorrManager( taskDesc, xshape, yshape, zshape );
    }

    /// <overloads>
    /// <summary>
    /// Computes correlations of single-precision 1D arrays
    /// using a <see cref="ConvCorrManager"/>.
    /// </summary>
    /// </overloads>
    /// <summary>
    /// Computes correlations of single-precision 1D arrays
    /// using a <see cref="ConvCorrManager"/>.
    /// </summary>
    /// <param name="task">The <see cref="ConvCorrManager"/>. </param>
    /// <param name="x">The data array.</param>
    /// <param name="xstride">Interval between neighboring elements in <paramref name="x"/>.</param>
    /// <param name="xoffset">Index of the starting element in <paramref name="x"/>.</param>
    /// <param name="y">The correlation kernel array.</param>
    /// <param name="ystride">Interval between neighboring elements in <paramref name="y"/>.</param>
    /// <param name="yoffset">Index of the starting element in <paramref name="y"/>.</param>
    /// <param name="z">The output array.
    /// </param>
    /// <param name="zstride">Interval between neighboring elements in <paramref name="z"/>.</param>
    /// <param name="zoffset">Index of the starting element in <paramref name="z"/>.</param>
    public unsafe void ExecuteCorrTask1Ds( IConvCorrManager task, float[] x, int xstride, int xoffset,
      float[] y, int ystride, int yoffset, float[] z, int zstride, int zoffset ) {

      // The shifts for negative strides use the shapes stored in the task, which must therefore
      // match the arrays passed here.
      if ( xstride < 0 )
        xoffset -= ( task.XShape - 1 ) * Math.Abs( xstride );

      if ( ystride < 0 )
        yoffset -= ( task.YShape - 1 ) * Math.Abs( ystride );

      if ( zstride < 0 )
        zoffset -= ( task.ZShape - 1 ) * Math.Abs( zstride );

      // Pinning lasts only through the native call; the pointers must not escape this block.
      fixed ( float* xPtr = &x[xoffset], yPtr = &y[yoffset], zPtr = &z[zoffset] ) {
        if ( NMathConfiguration.LogVerbose ) NMathConfiguration.Log( "Native call: vslsCorrExec1D" );
        nmCorrHandleError( VslCorrNative.vslsCorrExec1D( task.TaskDescriptor, xPtr, xstride, yPtr,
          ystride, zPtr, zstride ) );
      }
    }
    #endregion

    #region Complex Double-Precision

    /// <overloads>
    /// <summary>
    /// Creates a <see cref="ConvCorrManager"/> for computing the correlation of
    /// a double-precision complex 1D arrays.
    /// </summary>
    /// <include file='CorrelationExamples.xml' path='CorrelationExamples/Doubles/SimpleRealCorrelationExample/*'/>
    /// </overloads>
    /// <summary>
    /// Creates a <see cref="ConvCorrManager"/> for computing the correlation of
    /// a <see cref="DoubleComplex">double-precision complex</see> 1D or 1D arrays.
    /// </summary>
    /// <param name="mode">The correlation mode.</param>
    /// <param name="xshape">The dimensions of the array which will serve
    /// as the data array</param>
    /// <param name="yshape">The dimensions of the arrays which will serve
    /// as the kernels.</param>
    /// <param name="zshape">The dimensions of the correlation result, which
    /// can be either smaller than, equal to or bigger than <paramref name="xshape"/>.
    /// </param>
    /// <param name="x">An array, length at least <paramref name="xshape"/> . The
    /// computation ignores the input data of this array.</param>
    /// <param name="xstride">Interval between neighboring elements in <paramref name="x"/>.</param>
    /// <param name="xoffset">Index of the starting element in <paramref name="x"/>.</param>
    public unsafe IConvCorrManager NewCorrTaskX1z( CorrelationMode mode, int xshape,
      int yshape, int zshape, DoubleComplex[] x, int xstride, int xoffset ) {

      // Double-precision complex counterpart of NewCorrTaskX1d.
      IntPtr taskDesc = IntPtr.Zero;

      // If x is only use hypothetically, don't let its array dimension
      // cause an error.
      if ( xstride != 1 ) {
        // Same strided-length calculation, counted in DoubleComplex elements rather than doubles.
        xshape = (int)Math.Ceiling( (double)( x.GetLength( 0 ) - xoffset ) / xstride );
      }

      // Indexing counts whole complex elements, so xoffset and xstride are in DoubleComplex units.
      fixed ( DoubleComplex* xPtr = &x[xoffset] ) {
        if ( NMathConfiguration.LogVerbose ) NMathConfiguration.Log( "Native call: vslzCorrNewTaskX1D" );
        // The returned status is stored in a local and passed through nmCorrHandleError.
        int status = VslCorrNative.vslzCorrNewTaskX1D( ref taskDesc, (int)mode, xshape,
          yshape, zshape, xPtr, xstride );
        nmCorrHandleError( status );
        Convolution.PinInput( taskDesc, x );
      }
      // The manager wraps whatever descriptor the native call left in taskDesc.
      return new ConvCorrManager( taskDesc, xshape, yshape, zshape );
    }

    /// <overloads>
    /// <summary>
    /// Computes correlations of double-precision 1D arrays
    /// using a <see cref="ConvCorrManager"/>.
    /// </summary>
    /// </overloads>
    /// <summary>
    /// Computes correlation of <see cref="DoubleComplex"/>-precision 1D arrays
    /// using a <see cref="ConvCorrManager"/>.
    /// </summary>
    /// <param name="task">The <see cref="ConvCorrManager"/>. </param>
    /// <param name="y">The correlation kernel array.</param>
    /// <param name="ystride">Interval between neighboring elements in <paramref name="y"/>.</param>
    /// <param name="yoffset">Index of the starting element in <paramref name="y"/>.</param>
    /// <param name="z">The output array. Can share the same memory as  <paramref name="y"/>.
    /// </param>
    /// <param name="zstride">Interval between neighboring elements in <paramref name="z"/>.</param>
    /// <param name="zoffset">Index of the starting element in <paramref name="z"/>.</param>
    public unsafe void ExecuteCorrTaskX1Dz( IConvCorrManager task, DoubleComplex[] y, int ystride,
      int yoffset, DoubleComplex[] z, int zstride, int zoffset ) {

      // Offset shifts are counted in whole DoubleComplex elements.
      if ( ystride < 0 )
        yoffset -= ( task.YShape - 1 ) * Math.Abs( ystride );

      if ( zstride < 0 )
        zoffset -= ( task.ZShape - 1 ) * Math.Abs( zstride );

      // y and z stay pinned only during the native call.
      fixed ( DoubleComplex* yPtr = &y[yoffset], zPtr = &z[zoffset] ) {
        if ( NMathConfiguration.LogVerbose ) NMathConfiguration.Log( "Native call: vslzCorrExecX1D" );
        nmCorrHandleError( VslCorrNative.vslzCorrExecX1D( task.TaskDescriptor, yPtr, ystride,
          zPtr, zstride ) );
      }
    }

    /// <overloads>
    /// <summary>
    /// Creates a <see cref="ConvCorrManager"/> for computing the correlation of
    /// a double-precision complex 1D arrays.
    /// </summary>
    /// <include file='CorrelationExamples.xml' path='CorrelationExamples/Doubles/SimpleRealCorrelationExample/*'/>
    /// </overloads>
    /// <summary>
    /// Creates a <see cref="ConvCorrManager"/> for computing the correlation of
    /// a <see cref="DoubleComplex">double-precision complex</see> 1D arrays.
    /// </summary>
    /// <param name="mode">The correlation mode.</param>
    /// <param name="xshape">The dimensions of the array which will serve
    /// as the data array</param>
    /// <param name="yshape">The dimensions of the arrays which will serve
    /// as the kernels.</param>
    /// <param name="zshape">The dimensions of the correlation result, which
    /// can be either smaller than, equal to or bigger than <paramref name="xshape"/>.
    /// </param>
    public IConvCorrManager NewCorrTask1z( CorrelationMode mode, int xshape,
      int yshape, int zshape ) {

      // Filled in by the native create call through ref.
      IntPtr taskDesc = IntPtr.Zero;

      if ( NMathConfiguration.LogVerbose ) NMathConfiguration.Log( "Native call: vslzCorrNewTask1D" );
      // The status is stored in a local and passed through nmCorrHandleError.
      int status = VslCorrNative.vslzCorrNewTask1D( ref taskDesc, (int)mode, xshape, yshape, zshape );
      nmCorrHandleError( status );

      return new ConvCorrManager( taskDesc, xshape, yshape, zshape );
    }

    /// <overloads>
    /// <summary>
    /// Computes correlations of double-precision 1D arrays
    /// using a <see cref="ConvCorrManager"/>.
    /// </summary>
    /// </overloads>
    /// <summary>
    /// Computes correlation of <see cref="DoubleComplex"/>-precision 1D arrays
    /// using a <see cref="ConvCorrManager"/>.
    /// </summary>
    /// <param name="task">The <see cref="ConvCorrManager"/>. </param>
    /// <param name="x">The data array.</param>
    /// <param name="xstride">Interval between neighboring elements in <paramref name="x"/>.</param>
    /// <param name="xoffset">Index of the starting element in <paramref name="x"/>.</param>
    /// <param name="y">The correlation kernel array.</param>
    /// <param name="ystride">Interval between neighboring elements in <paramref name="y"/>.</param>
    /// <param name="yoffset">Index of the starting element in <paramref name="y"/>.</param>
    /// <param name="z">The output array.
    /// </param>
    /// <param name="zstride">Interval between neighboring elements in <paramref name="z"/>.</param>
    /// <param name="zoffset">Index of the starting element in <paramref name="z"/>.</param>
    public unsafe void ExecuteCorrTask1Dz( IConvCorrManager task, DoubleComplex[] x, int xstride, int xoffset,
      DoubleComplex[] y, int ystride, int yoffset, DoubleComplex[] z, int zstride, int zoffset ) {

      // x, y and z are each shifted by their own shape times the absolute value of their stride
      // when that stride is negative.
      if ( xstride < 0 )
        xoffset -= ( task.XShape - 1 ) * Math.Abs( xstride );

      if ( ystride < 0 )
        yoffset -= ( task.YShape - 1 ) * Math.Abs( ystride );

      if ( zstride < 0 )
        zoffset -= ( task.ZShape - 1 ) * Math.Abs( zstride );

      // All three complex arrays stay pinned for the native call; offsets outside an array throw
      // first.
      fixed ( DoubleComplex* xPtr = &x[xoffset], yPtr = &y[yoffset], zPtr = &z[zoffset] ) {
        if ( NMathConfiguration.LogVerbose ) NMathConfiguration.Log( "Native call: vslzCorrExec1D" );
        nmCorrHandleError( VslCorrNative.vslzCorrExec1D( task.TaskDescriptor, xPtr, xstride, yPtr,
          ystride, zPtr, zstride ) );
      }
    }
    #endregion

    #region Complex Single-Precision

    /// <overloads>
    /// <summary>
    /// Creates a <see cref="ConvCorrManager"/> for computing the correlation of
    /// a single-precision complex 1D arrays.
    /// </summary>
    /// <include file='CorrelationExamples.xml' path='CorrelationExamples/Complex/SimpleComplexCorrelationExample/*'/>
    /// </overloads>
    /// <summary>
    /// Creates a <see cref="ConvCorrManager"/> for computing the correlation of
    /// a <see cref="FloatComplex">single-precision complex</see> 1D arrays.
    /// </summary>
    /// <param name="mode">The correlation mode.</param>
    /// <param name="xshape">The dimensions of the array which will serve
    /// as the data array</param>
    /// <param name="yshape">The dimensions of the arrays which will serve
    /// as the kernels.</param>
    /// <param name="zshape">The dimensions of the correlation result, which
    /// can be either smaller than, equal to or bigger than <paramref name="xshape"/>.
    /// </param>
    /// <param name="x">An array, length at least <paramref name="xshape"/> . The
    /// computation ignores the input data of this array.</param>
    /// <param name="xstride">Interval between neighboring elements in <paramref name="x"/>.</param>
    /// <param name="xoffset">Index of the starting element in <paramref name="x"/>.</param>
    public unsafe IConvCorrManager NewCorrTaskX1c( CorrelationMode mode, int xshape,
      int yshape, int zshape, FloatComplex[] x, int xstride, int xoffset ) {

      // Single-precision complex counterpart of NewCorrTaskX1d.
      IntPtr taskDesc = IntPtr.Zero;

      // If x is only use hypothetically, don't let its array dimension
      // cause an error.
      if ( xstride != 1 ) {
        // Same calculation, counted in FloatComplex elements.
        xshape = (int)Math.Ceiling( (double)( x.GetLength( 0 ) - xoffset ) / xstride );
      }

      fixed ( FloatComplex* xPtr = &x[xoffset] ) {
        if ( NMathConfiguration.LogVerbose ) NMathConfiguration.Log( "Native call: vslcCorrNewTaskX1D" );
        // A nonzero native status becomes an NMathException.
        nmCorrHandleError( VslCorrNative.vslcCorrNewTaskX1D( ref taskDesc, (int)mode, xshape,
          yshape, zshape, xPtr, xstride ) );
        Convolution.PinInput( taskDesc, x );
      }
      // The manager wraps the descriptor written through ref by the native call.
      return new ConvCorrManager( taskDesc, xshape, yshape, zshape );
    }

    /// <overloads>
    /// <summary>
    /// Computes correlations of single-precision 1D arrays
    /// using a <see cref="ConvCorrManager"/>.
    /// </summary>
    /// </overloads>
    /// <summary>
    /// Computes correlation of <see cref="FloatComplex"/>-precision 1D arrays
    /// using a <see cref="ConvCorrManager"/>.
    /// </summary>
    /// <param name="task">The <see cref="ConvCorrManager"/>. </param>
    /// <param name="y">The correlation kernel array.</param>
    /// <param name="ystride">Interval between neighboring elements in <paramref name="y"/>.</param>
    /// <param name="yoffset">Index of the starting element in <paramref name="y"/>.</param>
    /// <param name="z">The output array. Can share the same memory as  <paramref name="y"/>.
    /// </param>
    /// <param name="zstride">Interval between neighboring elements in <paramref name="z"/>.</param>
    /// <param name="zoffset">Index of the starting element in <paramref name="z"/>.</param>
    public unsafe void ExecuteCorrTaskX1Dc( IConvCorrManager task, FloatComplex[] y, int ystride,
      int yoffset, FloatComplex[] z, int zstride, int zoffset ) {

      // The shift for a negative stride is counted in FloatComplex elements.
      if ( ystride < 0 )
        yoffset -= ( task.YShape - 1 ) * Math.Abs( ystride );

      if ( zstride < 0 )
        zoffset -= ( task.ZShape - 1 ) * Math.Abs( zstride );

      // y and z stay pinned only while the native call runs.
      fixed ( FloatComplex* yPtr = &y[yoffset], zPtr = &z[zoffset] ) {
        if ( NMathConfiguration.LogVerbose ) NMathConfiguration.Log( "Native call: vslcCorrExecX1D" );
        nmCorrHandleError( VslCorrNative.vslcCorrExecX1D( task.TaskDescriptor, yPtr, ystride,
          zPtr, zstride ) );
      }
    }

    /// <overloads>
    /// <summary>
    /// Creates a <see cref="ConvCorrManager"/> for computing the correlation of
    /// a single-precision complex 1D arrays.
    /// </summary>
    /// <include file='CorrelationExamples.xml' path='CorrelationExamples/Complex/SimpleComplexCorrelationExample/*'/>
    /// </overloads>
    /// <summary>
    /// Creates a <see cref="ConvCorrManager"/> for computing the correlation of
    /// a <see cref="FloatComplex">single-precision complex</see> 1D arrays.
    /// </summary>
    /// <param name="mode">The correlation mode.</param>
    /// <param name="xshape">The dimensions of the array which will serve
    /// as the data array</param>
    /// <param name="yshape">The dimensions of the arrays which will serve
    /// as the kernels.</param>
    /// <param name="zshape">The dimensions of the correlation result, which
    /// can be either smaller than, equal to or bigger than <paramref name="xshape"/>.
    /// </param>
    public IConvCorrManager NewCorrTask1c( CorrelationMode mode, int xshape,
      int yshape, int zshape ) {

      // Filled in by the native create call through ref.
      IntPtr taskDesc = IntPtr.Zero;

      if ( NMathConfiguration.LogVerbose ) NMathConfiguration.Log( "Native call: vslcCorrNewTask1D" );
      // The status is kept in a local and passed through nmCorrHandleError.
      int status = VslCorrNative.vslcCorrNewTask1D( ref taskDesc, (int)mode, xshape, yshape, zshape );
      nmCorrHandleError( status );

      return new ConvCorrManager( taskDesc, xshape, yshape, zshape );
    }

    /// <overloads>
    /// <summary>
    /// Computes correlations of single-precision 1D arrays
    /// using a <see cref="ConvCorrManager"/>.
    /// </summary>
    /// </overloads>
    /// <summary>
    /// Computes correlations of <see cref="FloatComplex"/>-precision 1D arrays
    /// using a <see cref="ConvCorrManager"/>.
    /// </summary>
    /// <param name="task">The <see cref="ConvCorrManager"/>. </param>
    /// <param name="x">The data array.</param>
    /// <param name="xstride">Interval between neighboring elements in <paramref name="x"/>.</param>
    /// <param name="xoffset">Index of the starting element in <paramref name="x"/>.</param>
    /// <param name="y">The correlation kernel array.</param>
    /// <param name="ystride">Interval between neighboring elements in <paramref name="y"/>.</param>
    /// <param name="yoffset">Index of the starting element in <paramref name="y"/>.</param>
    /// <param name="z">The output array.
    /// </param>
    /// <param name="zstride">Interval between neighboring elements in <paramref name="z"/>.</param>
    /// <param name="zoffset">Index of the starting element in <paramref name="z"/>.</param>
    public unsafe void ExecuteCorrTask1Dc( IConvCorrManager task, FloatComplex[] x, int xstride, int xoffset,
      FloatComplex[] y, int ystride, int yoffset, FloatComplex[] z, int zstride, int zoffset ) {

      // Each array is shifted by its own shape, read from the task.
      if ( xstride < 0 )
        xoffset -= ( task.XShape - 1 ) * Math.Abs( xstride );

      if ( ystride < 0 )
        yoffset -= ( task.YShape - 1 ) * Math.Abs( ystride );

      if ( zstride < 0 )
        zoffset -= ( task.ZShape - 1 ) * Math.Abs( zstride );

      // All three arrays stay pinned only during the native call.
      fixed ( FloatComplex* xPtr = &x[xoffset], yPtr = &y[yoffset], zPtr = &z[zoffset] ) {
        if ( NMathConfiguration.LogVerbose ) NMathConfiguration.Log( "Native call: vslcCorrExec1D" );
        nmCorrHandleError( VslCorrNative.vslcCorrExec1D( task.TaskDescriptor, xPtr, xstride, yPtr,
          ystride, zPtr, zstride ) );
      }
    }
    #endregion

    /// <overloads>
    /// <summary>
    /// Destroys a correlation task descriptor and frees any memory allocated
    /// to it. 
    /// </summary>
    /// </overloads>
    /// <summary>
    /// Destroys a correlation task descriptor and frees any memory allocated
    /// to it. 
    /// </summary>
    /// <param name="task">The <see cref="ConvCorrManager"/> to destroy.</param>
    public int CorrDeleteTask( IConvCorrManager task ) {
      // td is a local copy; the native delete receives it by ref, so task.TaskDescriptor itself is
      // not changed by this method.
      IntPtr td = task.TaskDescriptor;
      // A zero descriptor is treated as nothing to delete, and the method returns 0 without
      // calling into native code.
      if ( td == IntPtr.Zero ) return 0;

      if ( NMathConfiguration.LogVerbose ) NMathConfiguration.Log( "Native call: vslCorrDeleteTask" );
      // The native status is returned to the caller rather than thrown.
      int status = VslCorrNative.vslCorrDeleteTask( ref td );
      Convolution.UnpinInput( task.TaskDescriptor );

      return status;
    }

    /// <summary>
    /// Turns a native status into an exception. Zero means success and returns normally; any other
    /// code throws.
    /// </summary>
    private static void nmCorrHandleError( int errorCode ) {
      if ( errorCode != 0 ) {
        string errorString = errorCode.ToString();
        // The inner exception carries only the numeric code as text, so callers can read it
        // without parsing the outer message.
        Exception inner = new Exception( errorString );
        throw new NMathException( string.Format(
          "Internal correlation kernel exception, error code = {0}.", errorCode ), inner );
      }
    }
  } // class Correlation
} // namespace CenterSpace.NMath.Kernel
