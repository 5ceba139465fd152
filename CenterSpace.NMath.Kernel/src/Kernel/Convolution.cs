/*
 * Wraps native one-dimensional convolution for four element types: double, DoubleComplex, float
 * and FloatComplex. Each type has two kinds of task. The X variants bind the x input when the task
 * is created and keep that array pinned through a static table keyed by task handle. The plain
 * variants take x, y and z at each execution. Callers create a task, run it any number of times,
 * and finish with ConvDeleteTask, which frees the native task and releases any pin; CheckError
 * turns every nonzero status from creation or execution into an NMathException.
 */
using System;
using System.Security;
using System.Collections.Generic;
using System.Runtime.InteropServices;

using CenterSpace.NMath.Core;
using CenterSpace.NMath.Native;

namespace CenterSpace.NMath.Kernel
{
  [SuppressUnmanagedCodeSecurity]
  public class Convolution : KernelBase, IConvolutionKernel
  {
    public Convolution()
    {
    }

    // Fixed-input arrays stay pinned while their native task exists.
    private static readonly Dictionary<IntPtr, GCHandle> PinnedInputs = new Dictionary<IntPtr, GCHandle>();

    // Called inside the fixed block that created the task, so x never moves in between.
    internal static void PinInput(IntPtr task, Array x)
    {
      // The table is static and shared by every Convolution instance, so each access takes this
      // lock. The GCHandle keeps x pinned after the caller's fixed block ends, because the native
      // task still holds px.
      lock (PinnedInputs)
      {
        PinnedInputs[task] = GCHandle.Alloc(x, GCHandleType.Pinned);
      }
    }

    internal static void UnpinInput(IntPtr task)
    {
      GCHandle pin;
      lock (PinnedInputs)
      {
        // Tasks from the NewConvTask1* methods never pinned anything, so a missing key does
        // nothing. The entry is removed before Free, so a second call for the same handle finds no
        // entry.
        if (PinnedInputs.TryGetValue(task, out pin))
        {
          PinnedInputs.Remove(task);
          pin.Free();
        }
      }
    }

    /// <summary>
    /// Binds x now; y and z come later through ExecuteX1DConvTask. When xstride is not 1, the
    /// caller's xshape is replaced by the count of strided elements from xoffset to the end of the
    /// array. For example, length 10, offset 1 and stride 2 give ceil(9 / 2.0) = 5, which are
    /// indices 1, 3, 5, 7 and 9.
    /// </summary>
    public IConvCorrManager NewConvTaskX1d(ConvolutionMode mode, Int32 xshape, 
      Int32 yshape, Int32 zshape, double[] x, int xstride, int xoffset)
    {
      // Starts as IntPtr.Zero; the native call fills it through ref.
      IntPtr task = new IntPtr();

      if (xstride != 1)
      {
        xshape = (int)Math.Ceiling((x.GetLength(0) - xoffset) / (double)xstride);
      }

      unsafe
      {
        // x stays pinned from task creation until the task is deleted.
        fixed (double* px = &x[xoffset])
        {
          if (NMathConfiguration.LogVerbose) NMathConfiguration.Log("Native call: vsldConvNewTaskX1D");
          // CheckError throws before PinInput when creation fails, so a failed task adds no entry
          // to the pin table.
          CheckError(NativeLapack.VslCorrNative.vsldConvNewTaskX1D(ref task, ((int)mode), xshape, yshape, zshape, px, xstride));
          PinInput(task, x);
        }
      }

      // When xstride is not 1, the manager carries the recomputed xshape instead of the caller's
      // value.
      return new ConvCorrManager(task, xshape, yshape, zshape);
    }

    /// <summary>
    /// Runs a fixed-input task on y and writes into z; only YShape and ZShape are read from the
    /// manager.
    /// </summary>
    public unsafe void ExecuteX1DConvTask(IConvCorrManager task, double[] y, int ystride, 
        int yoffset, double[] z, int zstride, int zoffset)
    {
      // If stride is negative, shift the offset to the beginning of the block.
      if (ystride < 0)
      {
        // For example, YShape 4, ystride -2 and yoffset 7 move the offset to 7 - 3 * 2 = 1, so the
        // pointer lands on the lowest element of the block spanning indices 1 to 7. An offset that
        // falls below zero makes the fixed statement below throw IndexOutOfRangeException.
        yoffset -= (task.YShape - 1) * Math.Abs(ystride);
      }
      if (zstride < 0)
      {
        zoffset -= (task.ZShape - 1) * Math.Abs(zstride);
      }

      // Pin managed memory
      fixed (double* py = &y[yoffset], pz = &z[zoffset])
      {
        // y and z stay pinned only for this native call, unlike the bound x of the task.
        if (NMathConfiguration.LogVerbose) NMathConfiguration.Log("Native call: vsldConvExecX1D");
        CheckError(NativeLapack.VslCorrNative.vsldConvExecX1D(task.TaskDescriptor, py, ystride, pz, zstride));
      }
    }

    /// <summary>
    /// Creates a task with no bound data; the three shapes are stored so that Execute1DConvTask can
    /// shift offsets for negative strides.
    /// </summary>
    public IConvCorrManager NewConvTask1d(ConvolutionMode mode, Int32 xshape, 
      Int32 yshape, Int32 zshape)
    {
      IntPtr task = new IntPtr();

      if (NMathConfiguration.LogVerbose) NMathConfiguration.Log("Native call: vsldConvNewTask1D");
      // The mode is passed as its integer value.
      CheckError(NativeLapack.VslCorrNative.vsldConvNewTask1D(ref task, ((int)mode), xshape, yshape, zshape));

      return new ConvCorrManager(task, xshape, yshape, zshape);
    }

    /// <summary>
    /// Runs a plain task. x, y and z are each pinned only for this call, and every negative stride
    /// shifts its offset by (shape - 1) * |stride|, using the shapes fixed at creation.
    /// </summary>
    public unsafe void Execute1DConvTask(
        IConvCorrManager task, 
        double[] x, int xstride, int xoffset, 
        double[] y, int ystride, int yoffset, 
        double[] z, int zstride, int zoffset)
    {
      // If stride is negative, shift the offset to the beginning of the block.
      if (xstride < 0)
      {
        // For example, XShape 3, xstride -1 and xoffset 5 give an offset of 5 - 2 = 3, so the
        // block covers indices 3 to 5.
        xoffset -= (task.XShape - 1) * Math.Abs(xstride);
      }
      if (ystride < 0)
      {
        yoffset -= (task.YShape - 1) * Math.Abs(ystride);
      }
      if (zstride < 0)
      {
        zoffset -= (task.ZShape - 1) * Math.Abs(zstride);
      }

      // Pin managed memory
      fixed (double* px = &x[xoffset], py = &y[yoffset], pz = &z[zoffset])
      {
        if (NMathConfiguration.LogVerbose) NMathConfiguration.Log("Native call: vsldConvExec1D");
        CheckError(NativeLapack.VslCorrNative.vsldConvExec1D(task.TaskDescriptor, px, xstride, py, ystride, pz, zstride));
      }
    }

    /// <summary>
    /// DoubleComplex counterpart of NewConvTaskX1d, with the same xshape recomputation and the same
    /// pinning of x until ConvDeleteTask.
    /// </summary>
    public unsafe IConvCorrManager NewConvTaskX1z(ConvolutionMode mode, Int32 xshape, 
      Int32 yshape, Int32 zshape, DoubleComplex[] x, int xstride, int xoffset)
    {
      IntPtr task = new IntPtr();

      if (xstride != 1)
      {
        xshape = (int)Math.Ceiling((x.GetLength(0) - xoffset) / (double)xstride);
      }

      unsafe
      {
        fixed (DoubleComplex* px = &x[xoffset])
        {
          if (NMathConfiguration.LogVerbose) NMathConfiguration.Log("Native call: vslzConvNewTaskX1D");
          CheckError(NativeLapack.VslCorrNative.vslzConvNewTaskX1D(ref task, ((int)mode), xshape, yshape, zshape, px, xstride));
          // Runs after CheckError, so a creation that throws pins nothing.
          PinInput(task, x);
        }
      }

      return new ConvCorrManager(task, xshape, yshape, zshape);
    }

    /// <summary>
    /// DoubleComplex counterpart of ExecuteX1DConvTask; it pairs with tasks from NewConvTaskX1z.
    /// </summary>
    public unsafe void ExecuteX1DConvTaskz(IConvCorrManager task, DoubleComplex[] y, int ystride, 
        int yoffset, DoubleComplex[] z, int zstride, int zoffset)
    {
      // If stride is negative, shift the offset to the beginning of the block.
      if (ystride < 0)
      {
        yoffset -= (task.YShape - 1) * Math.Abs(ystride);
      }
      if (zstride < 0)
      {
        zoffset -= (task.ZShape - 1) * Math.Abs(zstride);
      }

      // Pin managed memory
      fixed (DoubleComplex* py = &y[yoffset], pz = &z[zoffset])
      {
        if (NMathConfiguration.LogVerbose) NMathConfiguration.Log("Native call: vslzConvExecX1D");
        CheckError(NativeLapack.VslCorrNative.vslzConvExecX1D(task.TaskDescriptor, py, ystride, pz, zstride));
      }
    }

    /// <summary>
    /// DoubleComplex counterpart of NewConvTask1d; nothing is pinned, so ConvDeleteTask only frees
    /// the native task.
    /// </summary>
    public IConvCorrManager NewConvTask1z(ConvolutionMode mode, Int32 xshape, 
      Int32 yshape, Int32 zshape)
    {
      IntPtr task = new IntPtr();

      if (NMathConfiguration.LogVerbose) NMathConfiguration.Log("Native call: vslzConvNewTask1D");
      CheckError(NativeLapack.VslCorrNative.vslzConvNewTask1D(ref task, ((int)mode), xshape, yshape, zshape));

      return new ConvCorrManager(task, xshape, yshape, zshape);
    }

    /// <summary>
    /// DoubleComplex counterpart of Execute1DConvTask, with the same negative-stride offset shifts.
    /// </summary>
    public unsafe void Execute1DConvTaskz(
        IConvCorrManager task, 
        DoubleComplex[] x, int xstride, int xoffset, 
        DoubleComplex[] y, int ystride, int yoffset, 
        DoubleComplex[] z, int zstride, int zoffset)
    {
      // If stride is negative, shift the offset to the beginning of the block.
      if (xstride < 0)
      {
        xoffset -= (task.XShape - 1) * Math.Abs(xstride);
      }
      if (ystride < 0)
      {
        yoffset -= (task.YShape - 1) * Math.Abs(ystride);
      }
      if (zstride < 0)
      {
        zoffset -= (task.ZShape - 1) * Math.Abs(zstride);
      }

      // Pin managed memory
      fixed (DoubleComplex* px = &x[xoffset], py = &y[yoffset], pz = &z[zoffset])
      {
        if (NMathConfiguration.LogVerbose) NMathConfiguration.Log("Native call: vslzConvExec1D");
        CheckError(NativeLapack.VslCorrNative.vslzConvExec1D(task.TaskDescriptor, px, xstride, py, ystride, pz, zstride));
      }
    }

    /// <summary>
    /// float counterpart of NewConvTaskX1d; the shape arithmetic is still done in double before
    /// Math.Ceiling.
    /// </summary>
    public unsafe IConvCorrManager NewConvTaskX1s(ConvolutionMode mode, Int32 xshape, 
      Int32 yshape, Int32 zshape, float[] x, int xstride, int xoffset)
    {
      IntPtr task = new IntPtr();

      if (xstride != 1)
      {
        xshape = (int)Math.Ceiling((x.GetLength(0) - xoffset) / (double)xstride);
      }

      unsafe
      {
        fixed (float* px = &x[xoffset])
        {
          if (NMathConfiguration.LogVerbose) NMathConfiguration.Log("Native call: vslsConvNewTaskX1D");
          CheckError(NativeLapack.VslCorrNative.vslsConvNewTaskX1D(ref task, ((int)mode), xshape, yshape, zshape, px, xstride));
          PinInput(task, x);
        }
      }

      return new ConvCorrManager(task, xshape, yshape, zshape);
    }

    /// <summary>
    /// float counterpart of ExecuteX1DConvTask, for tasks from NewConvTaskX1s.
    /// </summary>
    public unsafe void sExecuteX1DConvTask(IConvCorrManager task, float[] y, int ystride, 
        int yoffset, float[] z, int zstride, int zoffset)
    {
      // If stride is negative, shift the offset to the beginning of the block.
      if (ystride < 0)
      {
        yoffset -= (task.YShape - 1) * Math.Abs(ystride);
      }
      if (zstride < 0)
      {
        zoffset -= (task.ZShape - 1) * Math.Abs(zstride);
      }

      // Pin managed memory
      fixed (float* py = &y[yoffset], pz = &z[zoffset])
      {
        if (NMathConfiguration.LogVerbose) NMathConfiguration.Log("Native call: vslsConvExecX1D");
        CheckError(NativeLapack.VslCorrNative.vslsConvExecX1D(task.TaskDescriptor, py, ystride, pz, zstride));
      }
    }

    /// <summary>
    /// float plain-task creation, which pairs with sExecute1DConvTask.
    /// </summary>
    public IConvCorrManager NewConvTask1s(ConvolutionMode mode, Int32 xshape, 
      Int32 yshape, Int32 zshape)
    {
      IntPtr task = new IntPtr();

      if (NMathConfiguration.LogVerbose) NMathConfiguration.Log("Native call: vslsConvNewTask1D");
      CheckError(NativeLapack.VslCorrNative.vslsConvNewTask1D(ref task, ((int)mode), xshape, yshape, zshape));

      return new ConvCorrManager(task, xshape, yshape, zshape);
    }

    /// <summary>
    /// float plain execution. Offsets and strides count elements, as the shift arithmetic below
    /// assumes.
    /// </summary>
    public unsafe void sExecute1DConvTask(
        IConvCorrManager task, 
        float[] x, int xstride, int xoffset, 
        float[] y, int ystride, int yoffset, 
        float[] z, int zstride, int zoffset)
    {
      // If stride is negative, shift the offset to the beginning of the block.
      if (xstride < 0)
      {
        xoffset -= (task.XShape - 1) * Math.Abs(xstride);
      }
      if (ystride < 0)
      {
        yoffset -= (task.YShape - 1) * Math.Abs(ystride);
      }
      if (zstride < 0)
      {
        zoffset -= (task.ZShape - 1) * Math.Abs(zstride);
      }

      // Pin managed memory
      fixed (float* px = &x[xoffset], py = &y[yoffset], pz = &z[zoffset])
      {
        if (NMathConfiguration.LogVerbose) NMathConfiguration.Log("Native call: vslsConvExec1D");
        CheckError(NativeLapack.VslCorrNative.vslsConvExec1D(task.TaskDescriptor, px, xstride, py, ystride, pz, zstride));
      }
    }

    /// <summary>
    /// FloatComplex fixed-input creation, which pairs with sExecuteX1DConvTaskc; x stays pinned
    /// until ConvDeleteTask.
    /// </summary>
    public unsafe IConvCorrManager NewConvTaskX1c(ConvolutionMode mode, Int32 xshape, 
      Int32 yshape, Int32 zshape, FloatComplex[] x, int xstride, int xoffset)
    {
      IntPtr task = new IntPtr();

      if (xstride != 1)
      {
        xshape = (int)Math.Ceiling((x.GetLength(0) - xoffset) / (double)xstride);
      }

      unsafe
      {
        fixed (FloatComplex* px = &x[xoffset])
        {
          if (NMathConfiguration.LogVerbose) NMathConfiguration.Log("Native call: vslcConvNewTaskX1D");
          CheckError(NativeLapack.VslCorrNative.vslcConvNewTaskX1D(ref task, ((int)mode), xshape, yshape, zshape, px, xstride));
          PinInput(task, x);
        }
      }

      return new ConvCorrManager(task, xshape, yshape, zshape);
    }

    /// <summary>
    /// FloatComplex counterpart of ExecuteX1DConvTask.
    /// </summary>
    public unsafe void sExecuteX1DConvTaskc(IConvCorrManager task, FloatComplex[] y, int ystride, 
        int yoffset, FloatComplex[] z, int zstride, int zoffset)
    {
      // If stride is negative, shift the offset to the beginning of the block.
      if (ystride < 0)
      {
        yoffset -= (task.YShape - 1) * Math.Abs(ystride);
      }
      if (zstride < 0)
      {
        zoffset -= (task.ZShape - 1) * Math.Abs(zstride);
      }

      // Pin managed memory
      fixed (FloatComplex* py = &y[yoffset], pz = &z[zoffset])
      {
        if (NMathConfiguration.LogVerbose) NMathConfiguration.Log("Native call: vslcConvExecX1D");
        CheckError(NativeLapack.VslCorrNative.vslcConvExecX1D(task.TaskDescriptor, py, ystride, pz, zstride));
      }
    }

    /// <summary>
    /// FloatComplex plain-task creation, which pairs with sExecute1DConvTaskc.
    /// </summary>
    public IConvCorrManager NewConvTask1c(ConvolutionMode mode, Int32 xshape, 
      Int32 yshape, Int32 zshape)
    {
      IntPtr task = new IntPtr();

      if (NMathConfiguration.LogVerbose) NMathConfiguration.Log("Native call: vslcConvNewTask1D");
      CheckError(NativeLapack.VslCorrNative.vslcConvNewTask1D(ref task, ((int)mode), xshape, yshape, zshape));

      return new ConvCorrManager(task, xshape, yshape, zshape);
    }

    /// <summary>
    /// FloatComplex counterpart of Execute1DConvTask.
    /// </summary>
    public unsafe void sExecute1DConvTaskc(
        IConvCorrManager task, 
        FloatComplex[] x, int xstride, int xoffset, 
        FloatComplex[] y, int ystride, int yoffset, 
        FloatComplex[] z, int zstride, int zoffset)
    {
      // If stride is negative, shift the offset to the beginning of the block.
      if (xstride < 0)
      {
        xoffset -= (task.XShape - 1) * Math.Abs(xstride);
      }
      if (ystride < 0)
      {
        yoffset -= (task.YShape - 1) * Math.Abs(ystride);
      }
      if (zstride < 0)
      {
        zoffset -= (task.ZShape - 1) * Math.Abs(zstride);
      }

      // Pin managed memory
      fixed (FloatComplex* px = &x[xoffset], py = &y[yoffset], pz = &z[zoffset])
      {
        if (NMathConfiguration.LogVerbose) NMathConfiguration.Log("Native call: vslcConvExec1D");
        CheckError(NativeLapack.VslCorrNative.vslcConvExec1D(task.TaskDescriptor, px, xstride, py, ystride, pz, zstride));
      }
    }

    /// <summary>
    /// Frees the native task, then releases any pin for it. The status is returned instead of being
    /// passed to CheckError, so a failed delete does not throw and the pin is still released.
    /// </summary>
    public Int32 ConvDeleteTask(IConvCorrManager task)
    {
      // A copy is passed by ref, so the native call can write to it. UnpinInput below reads
      // task.TaskDescriptor, the same key PinInput stored.
      IntPtr taskPtr = task.TaskDescriptor;
      if (NMathConfiguration.LogVerbose) NMathConfiguration.Log("Native call: vslConvDeleteTask");
      Int32 status = NativeLapack.VslCorrNative.vslConvDeleteTask(ref taskPtr);
      UnpinInput(task.TaskDescriptor);
      return status;
    }

    /// <summary>
    /// Passes the value 2 to the native internal-precision setting of this task.
    /// </summary>
    public void SetPrecisionHigh(IConvCorrManager task)
    {
     if (NMathConfiguration.LogVerbose) NMathConfiguration.Log("Native call: vslConvSetInternalPrecision");
     Int32 status = NativeLapack.VslCorrNative.vslConvSetInternalPrecision(task.TaskDescriptor, 
         2);
    }

    /// <summary>
    /// Same call as SetPrecisionHigh, but with the value 1.
    /// </summary>
    public void SetPrecisionLow(IConvCorrManager task)
    {
     if (NMathConfiguration.LogVerbose) NMathConfiguration.Log("Native call: vslConvSetInternalPrecision");
     Int32 status = NativeLapack.VslCorrNative.vslConvSetInternalPrecision(task.TaskDescriptor, 
         1);
    }

    /// <summary>
    /// A zero status returns at once. A nonzero status becomes an NMathException whose message
    /// contains the code, with an inner exception whose message is the code alone.
    /// </summary>
    private static void CheckError(int errorCode)
    {
      if (errorCode != 0)
      {
        string msg = errorCode.ToString();
        Exception ex = new Exception(msg);
        string text = String.Format("Internal convolution kernel exception, error code = {0}.",
          errorCode);
        throw new NMathException(text, ex);
      }
    }

  }
}
