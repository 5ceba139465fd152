/*
 * Declares P/Invoke entry points into the native library named by
 * Kernel.KernelBase.NMATH_LAPACK_DLL for one-dimensional convolution and correlation in four
 * element types: float, double, FloatComplex and DoubleComplex, matched by the s, d, c and z
 * letter after the vsl prefix. A NewTask call writes a task handle into its ref IntPtr. An Exec
 * call then takes that handle by value together with raw pointers and strides, and a DeleteTask
 * call releases it. The X variants take x when the task is made, so their Exec takes only y and z.
 * The class holds no state, and NativeLapack.VslCorrNative exposes the same members under a second
 * name.
 */
using System;
using System.Runtime.InteropServices;
using System.Security;

using CenterSpace.NMath.Core;

namespace CenterSpace.NMath.Native
{
  /// <summary>
  /// Bindings of the native 1-D convolution and correlation tasks (create, execute, delete,
  /// precision). Each returns the native status, 0 on success.
  /// </summary>
  [SuppressUnmanagedCodeSecurity]
  internal class VslCorrNative
  {
    /// <summary>
    /// Protected so the class cannot be created from outside but can still be derived from, which
    /// NativeLapack.VslCorrNative does; every member is static, so no instance is ever needed.
    /// </summary>
    protected VslCorrNative() { }

    /// <summary>
    /// Cdecl has to match the calling convention of the native exports, or the stack is left
    /// unbalanced on 32-bit x86. The handle is passed by reference so the native side can write the
    /// new task into the caller's IntPtr; use it only after a zero status.
    /// </summary>
    [DllImport( Kernel.KernelBase.NMATH_LAPACK_DLL, CallingConvention = CallingConvention.Cdecl )]
    internal static extern int vslsConvNewTask1D( ref IntPtr task, int mode, int xshape, int yshape, int zshape );

    /// <summary>
    /// Makes a task with x given at creation. Because x is an unmanaged pointer, a managed float[]
    /// must be pinned, for example with fixed, for the duration of the call; xstride is the step
    /// between successive x values.
    /// </summary>
    [DllImport( Kernel.KernelBase.NMATH_LAPACK_DLL, CallingConvention = CallingConvention.Cdecl )]
    internal static unsafe extern int vslsConvNewTaskX1D( ref IntPtr task, int mode, int xshape, int yshape, int zshape, float* x, int xstride );

    /// <summary>
    /// Runs a task made by vslsConvNewTask1D on x and y and writes the output through z. No managed
    /// bounds check applies to raw pointers, so each buffer must be large enough for its shape and
    /// stride.
    /// </summary>
    [DllImport( Kernel.KernelBase.NMATH_LAPACK_DLL, CallingConvention = CallingConvention.Cdecl )]
    internal static unsafe extern int vslsConvExec1D( IntPtr task, float* x, int xstride, float* y, int ystride, float* z, int zstride );

    /// <summary>
    /// Exec for a task made by vslsConvNewTaskX1D: the signature has no x parameter, so the
    /// operation uses the x supplied when the task was created.
    /// </summary>
    [DllImport( Kernel.KernelBase.NMATH_LAPACK_DLL, CallingConvention = CallingConvention.Cdecl )]
    internal static unsafe extern int vslsConvExecX1D( IntPtr task, float* y, int ystride, float* z, int zstride );

    /// <summary>
    /// Double-precision counterparts of the float calls above, with the same parameter order and
    /// the same create/exec pairing.
    /// </summary>
    [DllImport( Kernel.KernelBase.NMATH_LAPACK_DLL, CallingConvention = CallingConvention.Cdecl )]
    internal static extern int vsldConvNewTask1D( ref IntPtr task, int mode, int xshape, int yshape, int zshape );

    [DllImport( Kernel.KernelBase.NMATH_LAPACK_DLL, CallingConvention = CallingConvention.Cdecl )]
    internal static unsafe extern int vsldConvNewTaskX1D( ref IntPtr task, int mode, int xshape, int yshape, int zshape, double* x, int xstride );

    [DllImport( Kernel.KernelBase.NMATH_LAPACK_DLL, CallingConvention = CallingConvention.Cdecl )]
    internal static unsafe extern int vsldConvExec1D( IntPtr task, double* x, int xstride, double* y, int ystride, double* z, int zstride );

    [DllImport( Kernel.KernelBase.NMATH_LAPACK_DLL, CallingConvention = CallingConvention.Cdecl )]
    internal static unsafe extern int vsldConvExecX1D( IntPtr task, double* y, int ystride, double* z, int zstride );

    /// <summary>
    /// FloatComplex counterparts. The native code reads and writes these elements through plain
    /// pointers, so the in-memory layout of FloatComplex is what it sees.
    /// </summary>
    [DllImport( Kernel.KernelBase.NMATH_LAPACK_DLL, CallingConvention = CallingConvention.Cdecl )]
    internal static extern int vslcConvNewTask1D( ref IntPtr task, int mode, int xshape, int yshape, int zshape );

    [DllImport( Kernel.KernelBase.NMATH_LAPACK_DLL, CallingConvention = CallingConvention.Cdecl )]
    internal static unsafe extern int vslcConvNewTaskX1D( ref IntPtr task, int mode, int xshape, int yshape, int zshape, FloatComplex* x, int xstride );

    [DllImport( Kernel.KernelBase.NMATH_LAPACK_DLL, CallingConvention = CallingConvention.Cdecl )]
    internal static unsafe extern int vslcConvExec1D( IntPtr task, FloatComplex* x, int xstride, FloatComplex* y, int ystride, FloatComplex* z, int zstride );

    [DllImport( Kernel.KernelBase.NMATH_LAPACK_DLL, CallingConvention = CallingConvention.Cdecl )]
    internal static unsafe extern int vslcConvExecX1D( IntPtr task, FloatComplex* y, int ystride, FloatComplex* z, int zstride );

    /// <summary>
    /// DoubleComplex counterparts, following the same pattern as the FloatComplex calls above.
    /// </summary>
    [DllImport( Kernel.KernelBase.NMATH_LAPACK_DLL, CallingConvention = CallingConvention.Cdecl )]
    internal static extern int vslzConvNewTask1D( ref IntPtr task, int mode, int xshape, int yshape, int zshape );

    [DllImport( Kernel.KernelBase.NMATH_LAPACK_DLL, CallingConvention = CallingConvention.Cdecl )]
    internal static unsafe extern int vslzConvNewTaskX1D( ref IntPtr task, int mode, int xshape, int yshape, int zshape, DoubleComplex* x, int xstride );

    [DllImport( Kernel.KernelBase.NMATH_LAPACK_DLL, CallingConvention = CallingConvention.Cdecl )]
    internal static unsafe extern int vslzConvExec1D( IntPtr task, DoubleComplex* x, int xstride, DoubleComplex* y, int ystride, DoubleComplex* z, int zstride );

    [DllImport( Kernel.KernelBase.NMATH_LAPACK_DLL, CallingConvention = CallingConvention.Cdecl )]
    internal static unsafe extern int vslzConvExecX1D( IntPtr task, DoubleComplex* y, int ystride, DoubleComplex* z, int zstride );

    /// <summary>
    /// Correlation tasks follow the same create, execute and delete pattern and parameter order as
    /// the convolution calls, in the same four element types.
    /// </summary>
    [DllImport( Kernel.KernelBase.NMATH_LAPACK_DLL, CallingConvention = CallingConvention.Cdecl )]
    internal static extern int vslsCorrNewTask1D( ref IntPtr task, int mode, int xshape, int yshape, int zshape );

    [DllImport( Kernel.KernelBase.NMATH_LAPACK_DLL, CallingConvention = CallingConvention.Cdecl )]
    internal static unsafe extern int vslsCorrNewTaskX1D( ref IntPtr task, int mode, int xshape, int yshape, int zshape, float* x, int xstride );

    [DllImport( Kernel.KernelBase.NMATH_LAPACK_DLL, CallingConvention = CallingConvention.Cdecl )]
    internal static unsafe extern int vslsCorrExec1D( IntPtr task, float* x, int xstride, float* y, int ystride, float* z, int zstride );

    [DllImport( Kernel.KernelBase.NMATH_LAPACK_DLL, CallingConvention = CallingConvention.Cdecl )]
    internal static unsafe extern int vslsCorrExecX1D( IntPtr task, float* y, int ystride, float* z, int zstride );

    [DllImport( Kernel.KernelBase.NMATH_LAPACK_DLL, CallingConvention = CallingConvention.Cdecl )]
    internal static extern int vsldCorrNewTask1D( ref IntPtr task, int mode, int xshape, int yshape, int zshape );

    [DllImport( Kernel.KernelBase.NMATH_LAPACK_DLL, CallingConvention = CallingConvention.Cdecl )]
    internal static unsafe extern int vsldCorrNewTaskX1D( ref IntPtr task, int mode, int xshape, int yshape, int zshape, double* x, int xstride );

    [DllImport( Kernel.KernelBase.NMATH_LAPACK_DLL, CallingConvention = CallingConvention.Cdecl )]
    internal static unsafe extern int vsldCorrExec1D( IntPtr task, double* x, int xstride, double* y, int ystride, double* z, int zstride );

    [DllImport( Kernel.KernelBase.NMATH_LAPACK_DLL, CallingConvention = CallingConvention.Cdecl )]
    internal static unsafe extern int vsldCorrExecX1D( IntPtr task, double* y, int ystride, double* z, int zstride );

    [DllImport( Kernel.KernelBase.NMATH_LAPACK_DLL, CallingConvention = CallingConvention.Cdecl )]
    internal static extern int vslcCorrNewTask1D( ref IntPtr task, int mode, int xshape, int yshape, int zshape );

    [DllImport( Kernel.KernelBase.NMATH_LAPACK_DLL, CallingConvention = CallingConvention.Cdecl )]
    internal static unsafe extern int vslcCorrNewTaskX1D( ref IntPtr task, int mode, int xshape, int yshape, int zshape, FloatComplex* x, int xstride );

    [DllImport( Kernel.KernelBase.NMATH_LAPACK_DLL, CallingConvention = CallingConvention.Cdecl )]
    internal static unsafe extern int vslcCorrExec1D( IntPtr task, FloatComplex* x, int xstride, FloatComplex* y, int ystride, FloatComplex* z, int zstride );

    [DllImport( Kernel.KernelBase.NMATH_LAPACK_DLL, CallingConvention = CallingConvention.Cdecl )]
    internal static unsafe extern int vslcCorrExecX1D( IntPtr task, FloatComplex* y, int ystride, FloatComplex* z, int zstride );

    [DllImport( Kernel.KernelBase.NMATH_LAPACK_DLL, CallingConvention = CallingConvention.Cdecl )]
    internal static extern int vslzCorrNewTask1D( ref IntPtr task, int mode, int xshape, int yshape, int zshape );

    [DllImport( Kernel.KernelBase.NMATH_LAPACK_DLL, CallingConvention = CallingConvention.Cdecl )]
    internal static unsafe extern int vslzCorrNewTaskX1D( ref IntPtr task, int mode, int xshape, int yshape, int zshape, DoubleComplex* x, int xstride );

    [DllImport( Kernel.KernelBase.NMATH_LAPACK_DLL, CallingConvention = CallingConvention.Cdecl )]
    internal static unsafe extern int vslzCorrExec1D( IntPtr task, DoubleComplex* x, int xstride, DoubleComplex* y, int ystride, DoubleComplex* z, int zstride );

    [DllImport( Kernel.KernelBase.NMATH_LAPACK_DLL, CallingConvention = CallingConvention.Cdecl )]
    internal static unsafe extern int vslzCorrExecX1D( IntPtr task, DoubleComplex* y, int ystride, DoubleComplex* z, int zstride );

    /// <summary>
    /// Delete entry for convolution handles; correlation handles have their own vslCorrDeleteTask
    /// below. The handle is taken by reference, as in the NewTask calls.
    /// </summary>
    [DllImport( Kernel.KernelBase.NMATH_LAPACK_DLL, CallingConvention = CallingConvention.Cdecl )]
    internal static extern int vslConvDeleteTask( ref IntPtr task );

    [DllImport( Kernel.KernelBase.NMATH_LAPACK_DLL, CallingConvention = CallingConvention.Cdecl )]
    internal static extern int vslCorrDeleteTask( ref IntPtr task );

    /// <summary>
    /// Takes the handle by value, as the Exec calls do, plus an int precision code. Only a Conv
    /// form is declared here, so no precision call is bound for correlation tasks.
    /// </summary>
    [DllImport( Kernel.KernelBase.NMATH_LAPACK_DLL, CallingConvention = CallingConvention.Cdecl )]
    internal static extern int vslConvSetInternalPrecision( IntPtr task, int precision );
  }

  /// <summary>
  /// The native bindings as Convolution names them (NativeLapack.VslCorrNative); the members are
  /// those of VslCorrNative.
  /// </summary>
  internal static class NativeLapack
  {
    /// <summary>
    /// Sealed and nested in a static class so callers can write
    /// NativeLapack.VslCorrNative.vsldConvExec1D and similar. C# resolves inherited static members
    /// through the derived name, and the DllImport targets remain those of the base class.
    /// </summary>
    internal sealed class VslCorrNative : CenterSpace.NMath.Native.VslCorrNative
    {
      /// <summary>
      /// Private so the derived name serves only as a path to the inherited static members and is
      /// never instantiated.
      /// </summary>
      private VslCorrNative() { }
    }
  }
}
