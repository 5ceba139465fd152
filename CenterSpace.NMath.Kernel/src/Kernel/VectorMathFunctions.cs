using System;
using System.Runtime.InteropServices;
using System.Security;
using CenterSpace.NMath.Core;

namespace CenterSpace.NMath.Kernel
{
  /// <summary>
  /// Kernel implementation of <see cref="IVectorMathKernel"/>.
  /// </summary>
  ///
  [SuppressUnmanagedCodeSecurity()]
  public class VectorMathFunctions : KernelBase, IVectorMathKernel
  {
    #region PInvoke stuff
    /// <summary>
    /// The native entry points use the cdecl calling convention. A mismatch between the declared
    /// and actual convention would corrupt the stack on this 32-bit build.
    /// </summary>
    [DllImport("nmath_native_x86.dll", EntryPoint = "vdDiv",
       CallingConvention = CallingConvention.Cdecl)]
    private static extern void vdDiv(int n, 
      double[] a,
      double[] b,
      double[] result
      );

    [DllImport("nmath_native_x86.dll", EntryPoint = "vsDiv",
       CallingConvention = CallingConvention.Cdecl)]
    private static extern void vsDiv(int n,
      float[] a,
      float[] b,
      float[] result
      );

    [DllImport("nmath_native_x86.dll", EntryPoint = "vcDiv",
       CallingConvention = CallingConvention.Cdecl)]
    private static extern void vcDiv(int n,
      FloatComplex[] a,
      FloatComplex[] b,
      FloatComplex[] result
      );

    [DllImport("nmath_native_x86.dll", EntryPoint = "vzDiv",
       CallingConvention = CallingConvention.Cdecl)]
    private static extern void vzDiv(int n,
      DoubleComplex[] a,
      DoubleComplex[] b,
      DoubleComplex[] result
      );

    /// <summary>
    /// The pointer overloads take addresses that the callers have pinned with fixed. The native
    /// code must not keep these pointers after it returns, because the arrays can move once they
    /// are unpinned.
    /// </summary>
    [DllImport("nmath_native_x86.dll", EntryPoint = "vcAbs",
       CallingConvention = CallingConvention.Cdecl)]
    private static extern unsafe void vcAbs(
      [In]int n,
      [In]FloatComplex* a,
      [In][Out]float* result
      );

    [DllImport("nmath_native_x86.dll", EntryPoint = "vzAbs",
       CallingConvention = CallingConvention.Cdecl)]
    private static extern unsafe void vzAbs(
      [In]int n,
      [In]DoubleComplex* a,
      [In][Out]double* result
      );

    [DllImport("nmath_native_x86.dll", EntryPoint = "vdMul",
       CallingConvention = CallingConvention.Cdecl)]
    private static extern void vdMul(int n,
      double[] a,
      double[] b,
      double[] result
      );

    [DllImport("nmath_native_x86.dll", EntryPoint = "vsMul",
       CallingConvention = CallingConvention.Cdecl)]
    private static extern void vsMul(int n,
      float[] a,
      float[] b,
      float[] result
      );

    [DllImport("nmath_native_x86.dll", EntryPoint = "vcMul",
       CallingConvention = CallingConvention.Cdecl)]
    private static extern void vcMul(int n,
      FloatComplex[] a,
      FloatComplex[] b,
      FloatComplex[] result
      );

    [DllImport("nmath_native_x86.dll", EntryPoint = "vzMul",
       CallingConvention = CallingConvention.Cdecl)]
    private static extern void vzMul(int n,
      DoubleComplex[] a,
      DoubleComplex[] b,
      DoubleComplex[] result
      );

    [DllImport("nmath_native_x86.dll", EntryPoint = "vdSub",
       CallingConvention = CallingConvention.Cdecl)]
    private static extern void vdSub(int n,
      double[] a,
      double[] b,
      double[] result
      );

    [DllImport("nmath_native_x86.dll", EntryPoint = "vsSub",
       CallingConvention = CallingConvention.Cdecl)]
    private static extern void vsSub(int n,
      float[] a,
      float[] b,
      float[] result
      );

    [DllImport("nmath_native_x86.dll", EntryPoint = "vcSub",
       CallingConvention = CallingConvention.Cdecl)]
    private static extern void vcSub(int n,
      FloatComplex[] a,
      FloatComplex[] b,
      FloatComplex[] result
      );

    [DllImport("nmath_native_x86.dll", EntryPoint = "vzSub",
       CallingConvention = CallingConvention.Cdecl)]
    private static extern void vzSub(int n,
      DoubleComplex[] a,
      DoubleComplex[] b,
      DoubleComplex[] result
      );

    [DllImport("nmath_native_x86.dll", EntryPoint = "vdCos",
       CallingConvention = CallingConvention.Cdecl)]
    private static extern unsafe void vdCos(int n,
      double* a,
      double* result
      );

    [DllImport("nmath_native_x86.dll", EntryPoint = "vsCos",
       CallingConvention = CallingConvention.Cdecl)]
    private static extern unsafe void vsCos(int n,
      float* a,
      float* result
      );

    [DllImport("nmath_native_x86.dll", EntryPoint = "vcCos",
       CallingConvention = CallingConvention.Cdecl)]
    private static extern unsafe void vcCos(int n,
      FloatComplex* a,
      FloatComplex* result
      );

    [DllImport("nmath_native_x86.dll", EntryPoint = "vzCos",
       CallingConvention = CallingConvention.Cdecl)]
    private static extern unsafe void vzCos(int n,
      DoubleComplex* a,
      DoubleComplex* result
      );

    [DllImport("nmath_native_x86.dll", EntryPoint = "vdExp",
       CallingConvention = CallingConvention.Cdecl)]
    private static extern unsafe void vdExp(int n,
      double* a,
      double* result
      );

    [DllImport("nmath_native_x86.dll", EntryPoint = "vsExp",
       CallingConvention = CallingConvention.Cdecl)]
    private static extern unsafe void vsExp(int n,
      float* a,
      float* result
      );

    [DllImport("nmath_native_x86.dll", EntryPoint = "vcExp",
       CallingConvention = CallingConvention.Cdecl)]
    private static extern unsafe void vcExp(int n,
      FloatComplex* a,
      FloatComplex* result
      );

    [DllImport("nmath_native_x86.dll", EntryPoint = "vzExp",
       CallingConvention = CallingConvention.Cdecl)]
    private static extern unsafe void vzExp(int n,
      DoubleComplex* a,
      DoubleComplex* result
      );

    [DllImport("nmath_native_x86.dll", EntryPoint = "vdLn",
       CallingConvention = CallingConvention.Cdecl)]
    private static extern unsafe void vdLn(int n,
      double* a,
      double* result
      );

    [DllImport("nmath_native_x86.dll", EntryPoint = "vsLn",
       CallingConvention = CallingConvention.Cdecl)]
    private static extern unsafe void vsLn(int n,
      float* a,
      float* result
      );

    [DllImport("nmath_native_x86.dll", EntryPoint = "vcLn",
       CallingConvention = CallingConvention.Cdecl)]
    private static extern unsafe void vcLn(int n,
      FloatComplex* a,
      FloatComplex* result
      );

    [DllImport("nmath_native_x86.dll", EntryPoint = "vzLn",
       CallingConvention = CallingConvention.Cdecl)]
    private static extern unsafe void vzLn(int n,
      DoubleComplex* a,
      DoubleComplex* result
      );

    /// <summary>
    /// Gathers n elements, starting at a and stepping by inca, into the contiguous managed array
    /// result. The caller must allocate result with room for n elements.
    /// </summary>
    [DllImport("nmath_native_x86.dll", EntryPoint = "vdPackI",
       CallingConvention = CallingConvention.Cdecl)]
    private static extern unsafe void vdPackI(int n,
      double *a,
      int inca,
      double[] result
      );

    [DllImport("nmath_native_x86.dll", EntryPoint = "vsPackI",
       CallingConvention = CallingConvention.Cdecl)]
    private static extern unsafe void vsPackI(int n,
      float *a,
      int inca,
      float[] result
      );

    /// <summary>
    /// The reverse of the pack routine. It reads n contiguous values from a and writes them to
    /// result, stepping by incr.
    /// </summary>
    [DllImport("nmath_native_x86.dll", EntryPoint = "vdUnpackI",
       CallingConvention = CallingConvention.Cdecl)]
    private static extern unsafe void vdUnpackI(int n,
      double *a,
      double *result,
      int incr
      );

    [DllImport("nmath_native_x86.dll", EntryPoint = "vsUnpackI",
       CallingConvention = CallingConvention.Cdecl)]
    private static extern unsafe void vsUnpackI(int n,
      float *a,
      float *result,
      int incr
      );
    #endregion
    #region Construction and destruction

    /// <summary>
    /// Construct a new <c>VectorMathFunctions</c> kernel.
    /// </summary>
    ///
    public VectorMathFunctions() { }
    #endregion
    #region IVectorMathKernel Members

    /// <summary>
    /// Vector division.
    /// </summary>
    ///
    /// <param name="n">Number of elements to divide.</param>
    /// <param name="a">First operand, input.</param>
    /// <param name="b">Second operand, input.</param>
    /// <param name="r">Result, output.</param>
    ///
    /// <remarks>
    /// Input locations <paramref name="a"/> and <paramref name="b"/>
    /// can be the same location, but no other locations can overlap.
    /// </remarks>
    ///
    public void Divide(int n,
      double[] a,
      double[] b,
      double[] r)
    {
      // The log check comes before the native call, so the message is written even if the call
      // then fails.
      if (NMathConfiguration.LogVerbose)
      {
        NMathConfiguration.Log("Native call: vdDiv");
      }

      // Arrays are passed whole, with no offset, so element 0 is always the start. a, b and r must
      // each hold at least n elements.
      vdDiv(n, a, b, r);
    }

    /// <summary>
    /// Vector multiplication.
    /// </summary>
    ///
    /// <param name="n">Number of elements to multiply.</param>
    /// <param name="a">First operand, input.</param>
    /// <param name="b">Second operand, input.</param>
    /// <param name="r">Result, output.</param>
    ///
    /// <remarks>
    /// Input locations <paramref name="a"/> and <paramref name="b"/>
    /// can be the same location, but no other locations can overlap.
    /// </remarks>
    ///
    public void Multiply(int n,
      double[] a,
      double[] b,
      double[] r)
    {
      if (NMathConfiguration.LogVerbose)
      {
        NMathConfiguration.Log("Native call: vdMul");
      }

      // Same whole-array rule as Divide. Only a and b may alias each other; r must not overlap
      // either input.
      vdMul(n, a, b, r);
    }

    /// <summary>
    /// Absolute part of complex vectors
    /// </summary>
    /// 
    /// <param name="n">Number of vector elements</param>
    /// <param name="a">Vector containing NumberOfElements 
    ///    elements of the complex vector A</param>
    /// <param name="y">Output vector yContaining NumberOfElements 
    ///    elements of the complex vector Y</param>
    /// 
    public unsafe void Abs(int n, int a_offset, DoubleComplex[] a, int y_offset, double[] y)
    {
      // The DoubleComplex array is pinned at a_offset, and the double output at y_offset. The
      // native routine writes n magnitudes starting there, so y needs n free slots past y_offset.
      fixed(DoubleComplex* a_ptr = &a[a_offset])
      {
        fixed(double* y_ptr = &y[y_offset])
        {
          if(NMathConfiguration.LogVerbose)
          {
            NMathConfiguration.Log("Native call: vzAbs");
          }
          // The input is complex and the output is real, so the two arrays have different element
          // sizes. Only n lines them up.
          vzAbs(n, a_ptr, y_ptr);
        }
      }
    }

    /// <summary>
    /// Absolute part of complex vectors
    /// </summary>
    /// 
    /// <param name="n">Number of vector elements</param>
    /// <param name="a">Vector containing NumberOfElements 
    ///    elements of the complex vector A</param>
    /// <param name="y">Output vector yContaining NumberOfElements 
    ///    elements of the complex vector Y</param>
    /// 
    public unsafe void Abs(int n, int a_offset, FloatComplex[] a, int y_offset, float[] y)
    {
      // Single-precision counterpart of the complex Abs above, with the same layout rule of n
      // slots from each offset.
      fixed(FloatComplex* a_ptr = &a[a_offset])
      {
        fixed(float* y_ptr = &y[y_offset])
        {
          if (NMathConfiguration.LogVerbose)
          {
            NMathConfiguration.Log("Native call: vcAbs");
          }
          vcAbs(n, a_ptr, y_ptr);
        }
      }
    }


    /// <summary>
    /// Vector subtraction.
    /// </summary>
    ///
    /// <param name="n">Number of elements to subtract.</param>
    /// <param name="a">First operand, input.</param>
    /// <param name="b">Second operand, input.</param>
    /// <param name="r">Result, output.</param>
    ///
    /// <remarks>
    /// Input locations <paramref name="a"/> and <paramref name="b"/>
    /// can be the same location, but no other locations can overlap.
    /// </remarks>
    ///
    public void Subtract(int n,
      double[] a,
      double[] b,
      double[] r)
    {
      if (NMathConfiguration.LogVerbose)
      {
        NMathConfiguration.Log("Native call: vdSub");
      }

      // The elements are taken in the order a minus b. The whole-array and no-overlap rules are
      // the same as for Divide.
      vdSub(n, a, b, r);
    }

    /// <summary>
    /// Copies any operand whose stride is not 1 into a new contiguous array of length N, because
    /// the native cos, exp and ln entry points take only unit-stride pointers. For example, N = 3,
    /// a_inc = 2 and a_offset = 1 gather a[1], a[3] and a[5] into a2[0..2].
    /// </summary>
    private unsafe static void CopyAndPack(
        Int32 N,
        Int32 a_inc,
        Int32 a_offset,
        double[] a,
        Int32 y_inc,
        Int32 y_offset,
        double[] y,
        ref double[] a2,
        ref double[] y2,
        ref bool a_packed,
        ref bool y_packed)
    {
      // Both flags are reset before anything else, so a caller can rely on them even when it
      // passes in stale values. A false flag means the matching ref array was left untouched and
      // must not be read.
      y_packed = false;
      a_packed = false;

      // A stride of exactly 1 is the only case that skips the copy. Any other value, including 0
      // or a negative stride, is handed to the native packer as it stands.
      if (a_inc != 1)
      {
        // The buffer holds exactly N elements. Callers must index it from 0, never from a_offset.
        a2 = new double[N];
        // The pin stays in place only for the length of the native call. &a[a_offset] throws
        // IndexOutOfRangeException when a is empty or the offset is past the end, even when N is
        // 0.
        fixed (double* a_ptr = &a[a_offset])
        {
          if (NMathConfiguration.LogVerbose)
          {
            NMathConfiguration.Log("Native call: vdPackI");
          }

          vdPackI(N, a_ptr, a_inc, a2);
        }

        // The flag is set only after the pack call returns, so an exception thrown by the pin
        // leaves it false.
        a_packed = true;
      }

      // y is also gathered, even though it is only an output. Its packed buffer then becomes the
      // contiguous target, and the caller scatters it back with y_inc.
      if (y_inc != 1)
      {
        // The callers unpack exactly N elements from this array, so its length must stay equal to
        // N.
        y2 = new double[N];
        fixed (double* y_ptr = &y[y_offset])
        {
          if (NMathConfiguration.LogVerbose)
          {
            NMathConfiguration.Log("Native call: vdPackI");
          }

          vdPackI(N, y_ptr, y_inc, y2);
        }

        y_packed = true;
      }
    }

    /// <summary>
    /// Single-precision twin of the double overload above. The two must stay in step, because every
    /// float Cos, Exp and Ln relies on the same flag and buffer contract.
    /// </summary>
    private unsafe static void CopyAndPack(
        Int32 N,
        Int32 a_inc,
        Int32 a_offset,
        float[] a,
        Int32 y_inc,
        Int32 y_offset,
        float[] y,
        ref float[] a2,
        ref float[] y2,
        ref bool a_packed,
        ref bool y_packed)
    {
      y_packed = false;
      a_packed = false;

      // As in the double version, only a stride of 1 avoids allocating and copying.
      if (a_inc != 1)
      {
        a2 = new float[N];
        fixed (float* a_ptr = &a[a_offset])
        {
          if (NMathConfiguration.LogVerbose)
          {
            NMathConfiguration.Log("Native call: vsPackI");
          }

          vsPackI(N, a_ptr, a_inc, a2);
        }

        a_packed = true;
      }

      // The output is gathered here too, so the float kernels write into a contiguous buffer that
      // is scattered back afterwards.
      if (y_inc != 1)
      {
        y2 = new float[N];
        fixed (float* y_ptr = &y[y_offset])
        {
          if (NMathConfiguration.LogVerbose)
          {
            NMathConfiguration.Log("Native call: vsPackI");
          }

          vsPackI(N, y_ptr, y_inc, y2);
        }

        y_packed = true;
      }
    }
    /// <summary> 
    /// Cosine of real vector elements 
    /// </summary>
    /// 
    /// <param name="n">Number of vector elements.</param>
    /// <param name="a">Vector containing n elements.</param>
    /// <param name="y">Output vector containing <paramref name="n"/> elements.</param>
    /// 
    public unsafe void Cos(int n, int a_inc, int a_offset, double[] a, int y_inc, int y_offset, double[] y)
    {
      double[] a_packed = null;
      double[] y_packed = null;
      bool was_a_packed = false;
      bool was_y_packed = false;

      // After this call, a_packed and y_packed are non-null only when their flag is true. Each
      // branch below pins either the caller's array at its offset or the packed copy from index 0,
      // never both.
      CopyAndPack(n, a_inc, a_offset, a, y_inc, y_offset, y, ref a_packed, ref y_packed, ref was_a_packed, ref was_y_packed);

      // With both strides equal to 1, the native routine reads and writes the caller's arrays in
      // place, with no allocation.
      if (!was_a_packed && !was_y_packed)
      {
        // neither is packed, just call the function as intended 
        fixed (double* a_ptr = &a[a_offset], y_ptr = &y[y_offset])
        {
          if (NMathConfiguration.LogVerbose)
          {
            NMathConfiguration.Log("Native call: vdCos");
          }

          vdCos(n, a_ptr, y_ptr);
        }
      }
      else if (was_a_packed && !was_y_packed)
      {
        // if a was packed, call the function with the packed values 
        fixed (double* a_ptr = &a_packed[0], y_ptr = &y[y_offset])
        {
          if (NMathConfiguration.LogVerbose)
          {
            NMathConfiguration.Log("Native call: vdCos");
          }

          vdCos(n, a_ptr, y_ptr);
        }
      }
      else if (!was_a_packed && was_y_packed != false)
      {
        // The result lands in the temporary buffer first. y itself is not written until the unpack
        // step below.
        fixed (double* a_ptr = &a[a_offset], y_ptr = &y_packed[0])
        {
          if (NMathConfiguration.LogVerbose)
          {
            NMathConfiguration.Log("Native call: vdCos");
          }

          vdCos(n, a_ptr, y_ptr);
        }
      }
      else
      {
        // Both operands were strided, so the native routine sees only the two packed buffers.
        // Their shared length n is what keeps the call in bounds.
        fixed (double* a_ptr = &a_packed[0], y_ptr = &y_packed[0])
        {
          if (NMathConfiguration.LogVerbose)
          {
            NMathConfiguration.Log("Native call: vdCos");
          }

          vdCos(n, a_ptr, y_ptr);
        }
      }

      // Finally, unpack y if it was packed to start with.
      if (was_y_packed)
      {
        // The contiguous results are scattered back into y, starting at y_offset and stepping by
        // y_inc. For example, n = 3, y_offset = 0 and y_inc = 2 write y[0], y[2] and y[4]. This
        // has to run after the compute branch, or y would receive stale values.
        fixed (double* y_ptr = &y_packed[0], output = &y[y_offset])
        {
          if (NMathConfiguration.LogVerbose)
          {
            NMathConfiguration.Log("Native call: vdUnpackI");
          }

          vdUnpackI(n, y_ptr, output, y_inc);
        }
      }
    }

    /// <summary> 
    /// Cosine of real vector elements 
    /// </summary>
    /// 
    /// <param name="n">Number of vector elements.</param>
    /// <param name="a">Vector containing n elements.</param>
    /// <param name="y">Output vector containing <paramref name="n"/> elements.</param>
    /// 
    public unsafe void Cos(int n, int a_inc, int a_offset, float[] a, int y_inc, int y_offset, float[] y)
    {
      float[] a_packed = null;
      float[] y_packed = null;
      bool was_a_packed = false;
      bool was_y_packed = false;

      // Same four-way dispatch as the double overload. The packed arrays always start at index 0,
      // while the caller's arrays start at their offsets.
      CopyAndPack(n, a_inc, a_offset, a, y_inc, y_offset, y, ref a_packed, ref y_packed, ref was_a_packed, ref was_y_packed);

      if (!was_a_packed && !was_y_packed)
      {
        // neither is packed, just call the function with the input A, output y 
        fixed (float* a_ptr = &a[a_offset], y_ptr = &y[y_offset])
        {
          if (NMathConfiguration.LogVerbose)
          {
            NMathConfiguration.Log("Native call: vsCos");
          }

          vsCos(n, a_ptr, y_ptr);
        }
      }
      else if (was_a_packed && !was_y_packed)
      {
        // if a was packed, call the function with the packed values 
        fixed (float* a_ptr = &a_packed[0], y_ptr = &y[y_offset])
        {
          if (NMathConfiguration.LogVerbose)
          {
            NMathConfiguration.Log("Native call: vsCos");
          }

          vsCos(n, a_ptr, y_ptr);
        }
      }
      else if (!was_a_packed && was_y_packed != false)
      {
        // if y was packed, call the function with the packed values 
        fixed (float* a_ptr = &a[a_offset], y_ptr = &y_packed[0])
        {
          if (NMathConfiguration.LogVerbose)
          {
            NMathConfiguration.Log("Native call: vsCos");
          }

          vsCos(n, a_ptr, y_ptr);
        }
      }
      else
      {
        // if both packed, call the function with the packed values
        fixed (float* a_ptr = &a_packed[0], y_ptr = &y_packed[0])
        {
          if (NMathConfiguration.LogVerbose)
          {
            NMathConfiguration.Log("Native call: vsCos");
          }

          vsCos(n, a_ptr, y_ptr);
        }
      }

      // Finally, unpack y if it was packed to start with.
      if (was_y_packed)
      {
        // Writes the float results back with y_inc. Elements of y that lie between the strided
        // positions are left unchanged.
        fixed (float* y_ptr = &y_packed[0], output = &y[y_offset])
        {
          if (NMathConfiguration.LogVerbose)
          {
            NMathConfiguration.Log("Native call: vsUnpackI");
          }

          vsUnpackI(n, y_ptr, output, y_inc);
        }
      }
    }

    /// <summary> 
    /// Cosine of complex vector elements 
    /// </summary>
    /// 
    /// <param name="n">Number of vector elements</param>
    /// <param name="a">Vector containing <paramref name="n"/> elements</param>
    /// <param name="y">Output vector containing <paramref name="n"/> elements</param>
    /// 
    public unsafe void Cos(int n, int a_offset, DoubleComplex[] a, int y_offset, DoubleComplex[] y)
    {
      // Complex Cos has no stride parameters, so both arrays are taken as contiguous from their
      // offsets.
      fixed (DoubleComplex* a_ptr = &a[a_offset], y_ptr = &y[y_offset])
      {
        if (NMathConfiguration.LogVerbose)
        {
          NMathConfiguration.Log("Native call: vzCos");
        }

        vzCos(n, a_ptr, y_ptr);
      }
    }

    /// <summary> 
    /// Cosine of complex vector elements 
    /// </summary>
    /// 
    /// <param name="n">Number of vector elements</param>
    /// <param name="a">Vector containing <paramref name="n"/> elements</param>
    /// <param name="y">Output vector containing <paramref name="n"/> elements</param>
    /// 
    public unsafe void Cos(int n, int a_offset, FloatComplex[] a, int y_offset, FloatComplex[] y)
    {
      // Contiguous-only, like the double complex overload. Each array needs n elements past its
      // offset.
      fixed (FloatComplex* a_ptr = &a[a_offset], y_ptr = &y[y_offset])
      {
        if (NMathConfiguration.LogVerbose)
        {
          NMathConfiguration.Log("Native call: vcCos");
        }

        vcCos(n, a_ptr, y_ptr);
      }
    }

    /// <summary> 
    /// Exponent of real vector elements 
    /// </summary>
    /// 
    /// <param name="n">Number of vector elements</param>
    /// <param name="a">Vector containing <paramref name="n"/> elements</param>
    /// <param name="y">Output vector containing <paramref name="n"/> elements</param>
    /// 
    public unsafe void Exp(int n, int a_inc, int a_offset, double[] a, int y_inc, int y_offset, double[] y)
    {
      double[] a_packed = null;
      double[] y_packed = null;
      bool was_a_packed = false;
      bool was_y_packed = false;

      // Exp follows the same pack, compute and unpack sequence as Cos. Any change to the contract
      // of CopyAndPack has to be reflected here too.
      CopyAndPack(n, a_inc, a_offset, a, y_inc, y_offset, y, ref a_packed, ref y_packed, ref was_a_packed, ref was_y_packed);

      if (!was_a_packed && !was_y_packed)
      {
        // neither is packed, just call the function with the input A, output y 
        fixed (double* a_ptr = &a[a_offset], y_ptr = &y[y_offset])
        {
          if (NMathConfiguration.LogVerbose)
          {
            NMathConfiguration.Log("Native call: vdExp");
          }

          vdExp(n, a_ptr, y_ptr);
        }
      }
      else if (was_a_packed && !was_y_packed)
      {
        // if a was packed, call the function with the packed values 
        fixed (double* a_ptr = &a_packed[0], y_ptr = &y[y_offset])
        {
          if (NMathConfiguration.LogVerbose)
          {
            NMathConfiguration.Log("Native call: vdExp");
          }

          vdExp(n, a_ptr, y_ptr);
        }
      }
      else if (!was_a_packed && was_y_packed != false)
      {
        // if y was packed, call the function with the packed values 
        fixed (double* a_ptr = &a[a_offset], y_ptr = &y_packed[0])
        {
          if (NMathConfiguration.LogVerbose)
          {
            NMathConfiguration.Log("Native call: vdExp");
          }

          vdExp(n, a_ptr, y_ptr);
        }
      }
      else
      {
        // if both packed, call the function with the packed values 
        fixed (double* a_ptr = &a_packed[0], y_ptr = &y_packed[0])
        {
          if (NMathConfiguration.LogVerbose)
          {
            NMathConfiguration.Log("Native call: vdExp");
          }

          vdExp(n, a_ptr, y_ptr);
        }
      }

      // Finally, unpack y if it was packed to start with. 
      if (was_y_packed)
      {
        // Unpacking has to follow the exp computation. Skipping it would leave y untouched
        // whenever y_inc is not 1.
        fixed (double* y_ptr = &y_packed[0], output = &y[y_offset])
        {
          if (NMathConfiguration.LogVerbose)
          {
            NMathConfiguration.Log("Native call: vdUnpackI");
          }

          vdUnpackI(n, y_ptr, output, y_inc);
        }
      }
    }

    /// <summary> 
    /// Exponent of real vector elements 
    /// </summary>
    /// 
    /// <param name="n">Number of vector elements</param>
    /// <param name="a">Vector containing <paramref name="n"/> elements</param>
    /// <param name="y">Output vector containing <paramref name="n"/> elements</param>
    /// 
    public unsafe void Exp(int n, int a_inc, int a_offset, float[] a, int y_inc, int y_offset, float[] y)
    {
      float[] a_packed = null;
      float[] y_packed = null;
      bool was_a_packed = false;
      bool was_y_packed = false;

      // Float Exp uses the same packing scheme, with vsPackI behind CopyAndPack.
      CopyAndPack(n, a_inc, a_offset, a, y_inc, y_offset, y, ref a_packed, ref y_packed, ref was_a_packed, ref was_y_packed);

      if (!was_a_packed && !was_y_packed)
      {
        // neither is packed, just call the function with the input A, output y 
        fixed (float* a_ptr = &a[a_offset], y_ptr = &y[y_offset])
        {
          if (NMathConfiguration.LogVerbose)
          {
            NMathConfiguration.Log("Native call: vsExp");
          }

          vsExp(n, a_ptr, y_ptr);
        }
      }
      else if (was_a_packed && !was_y_packed)
      {
        // if a was packed, call the function with the packed values 
        fixed (float* a_ptr = &a_packed[0], y_ptr = &y[y_offset])
        {
          if (NMathConfiguration.LogVerbose)
          {
            NMathConfiguration.Log("Native call: vsExp");
          }

          vsExp(n, a_ptr, y_ptr);
        }
      }
      else if (!was_a_packed && was_y_packed != false)
      {
        // if y was packed, call the function with the packed values 
        fixed (float* a_ptr = &a[a_offset], y_ptr = &y_packed[0])
        {
          if (NMathConfiguration.LogVerbose)
          {
            NMathConfiguration.Log("Native call: vsExp");
          }

          vsExp(n, a_ptr, y_ptr);
        }
      }
      else
      {
        // if both packed, call the function with the packed values 
        fixed (float* a_ptr = &a_packed[0], y_ptr = &y_packed[0])
        {
          if (NMathConfiguration.LogVerbose)
          {
            NMathConfiguration.Log("Native call: vsExp");
          }

          vsExp(n, a_ptr, y_ptr);
        }
      }

      // Finally, unpack y if it was packed to start with. 
      if (was_y_packed)
      {
        // The scatter back into y uses the original y_offset and y_inc.
        fixed (float* y_ptr = &y_packed[0], output = &y[y_offset])
        {
          if (NMathConfiguration.LogVerbose)
          {
            NMathConfiguration.Log("Native call: vsUnpackI");
          }

          vsUnpackI(n, y_ptr, output, y_inc);
        }
      }
    }

    /// <summary> 
    /// Exponent of complex vector elements 
    /// </summary>
    /// 
    /// <param name="n">Number of vector elements</param>
    /// <param name="a">Vector containing <paramref name="n"/> elements</param>
    /// <param name="y">Output vector containing <paramref name="n"/> elements</param>
    /// 
    public unsafe void Exp(int n, int a_offset, DoubleComplex[] a, int y_offset, DoubleComplex[] y)
    {
      // Complex Exp is contiguous from each offset, with no packing.
      fixed (DoubleComplex* a_ptr = &a[a_offset], y_ptr = &y[y_offset])
      {
        if (NMathConfiguration.LogVerbose)
        {
          NMathConfiguration.Log("Native call: vzExp");
        }

        vzExp(n, a_ptr, y_ptr);
      }
    }

    /// <summary> 
    /// Exponent of complex vector elements 
    /// </summary>
    /// 
    /// <param name="n">Number of vector elements</param>
    /// <param name="a">Vector containing <paramref name="n"/> elements</param>
    /// <param name="y">Output vector containing <paramref name="n"/> elements</param>
    /// 
    public unsafe void Exp(int n, int a_offset, FloatComplex[] a, int y_offset, FloatComplex[] y)
    {
      // Single-precision complex Exp. It is contiguous, with n elements needed past each offset.
      fixed (FloatComplex* a_ptr = &a[a_offset], y_ptr = &y[y_offset])
      {
        if (NMathConfiguration.LogVerbose)
        {
          NMathConfiguration.Log("Native call: vcExp");
        }

        vcExp(n, a_ptr, y_ptr);
      }
    }

    /// <summary>
    /// Compute y[i] = ln(a[i]), i=0 to n-1.
    /// </summary>
    /// <param name="n">Number of vector elements</param>
    /// <param name="a">Vector containing <paramref name="n"/> elements</param>
    /// <param name="y">Output vector containing <paramref name="n"/> elements</param>
    ///     
    public unsafe void Ln(int n, int a_inc, int a_offset, double[] a, int y_inc, int y_offset, double[] y)
    {
      double[] a_packed = null;
      double[] y_packed = null;
      bool was_a_packed = false;
      bool was_y_packed = false;

      // Ln reuses the packing scheme. Whatever the native routine returns for zero or negative
      // inputs is copied back into y unchanged.
      CopyAndPack(n, a_inc, a_offset, a, y_inc, y_offset, y, ref a_packed, ref y_packed, ref was_a_packed, ref was_y_packed);

      if (!was_a_packed && !was_y_packed)
      {
        // neither is packed, just call the function with the input A, output y 
        fixed (double* a_ptr = &a[a_offset], y_ptr = &y[y_offset])
        {
          if (NMathConfiguration.LogVerbose)
          {
            NMathConfiguration.Log("Native call: vdLn");
          }

          vdLn(n, a_ptr, y_ptr);
        }
      }
      else if (was_a_packed && !was_y_packed)
      {
        // if a was packed, call the function with the packed values 
        fixed (double* a_ptr = &a_packed[0], y_ptr = &y[y_offset])
        {
          if (NMathConfiguration.LogVerbose)
          {
            NMathConfiguration.Log("Native call: vdLn");
          }

          vdLn(n, a_ptr, y_ptr);
        }
      }
      else if (!was_a_packed && was_y_packed != false)
      {
        // if y was packed, call the function with the packed values 
        fixed (double* a_ptr = &a[a_offset], y_ptr = &y_packed[0])
        {
          if (NMathConfiguration.LogVerbose)
          {
            NMathConfiguration.Log("Native call: vdLn");
          }

          vdLn(n, a_ptr, y_ptr);
        }
      }
      else
      {
        // if both packed, call the function with the packed values 
        fixed (double* a_ptr = &a_packed[0], y_ptr = &y_packed[0])
        {
          if (NMathConfiguration.LogVerbose)
          {
            NMathConfiguration.Log("Native call: vdLn");
          }

          vdLn(n, a_ptr, y_ptr);
        }
      }

      // Finally, unpack y if it was packed to start with. 
      if (was_y_packed)
      {
        // Results are scattered from the packed buffer into y at y_offset with step y_inc.
        fixed (double* y_ptr = &y_packed[0], output = &y[y_offset])
        {
          if (NMathConfiguration.LogVerbose)
          {
            NMathConfiguration.Log("Native call: vdUnpackI");
          }

          vdUnpackI(n, y_ptr, output, y_inc);
        }
      }
    }

    /// <summary> 
    /// Natural logarithm of real vector elements 
    /// </summary>
    /// 
    /// <param name="n">Number of vector elements</param>
    /// <param name="a">Vector containing <paramref name="n"/> elements</param>
    /// <param name="y">Output vector containing <paramref name="n"/> elements</param>
    ///     
    public unsafe void Ln(int n, int a_inc, int a_offset, float[] a, int y_inc, int y_offset, float[] y)
    {
      float[] a_packed = null;
      float[] y_packed = null;
      bool was_a_packed = false;
      bool was_y_packed = false;

      // Float Ln uses the same scheme, so the packed buffers hold exactly n floats.
      CopyAndPack(n, a_inc, a_offset, a, y_inc, y_offset, y, ref a_packed, ref y_packed, ref was_a_packed, ref was_y_packed);

      if (!was_a_packed && !was_y_packed)
      {
        // neither is packed, just call the function with the input A, output y 
        fixed (float* a_ptr = &a[a_offset], y_ptr = &y[y_offset])
        {
          if (NMathConfiguration.LogVerbose)
          {
            NMathConfiguration.Log("Native call: vsLn");
          }

          vsLn(n, a_ptr, y_ptr);
        }
      }
      else if (was_a_packed && !was_y_packed)
      {
        // if a was packed, call the function with the packed values 
        fixed (float* a_ptr = &a_packed[0], y_ptr = &y[y_offset])
        {
          if (NMathConfiguration.LogVerbose)
          {
            NMathConfiguration.Log("Native call: vsLn");
          }

          vsLn(n, a_ptr, y_ptr);
        }
      }
      else if (!was_a_packed && was_y_packed != false)
      {
        // if y was packed, call the function with the packed values 
        fixed (float* a_ptr = &a[a_offset], y_ptr = &y_packed[0])
        {
          if (NMathConfiguration.LogVerbose)
          {
            NMathConfiguration.Log("Native call: vsLn");
          }

          vsLn(n, a_ptr, y_ptr);
        }
      }
      else
      {
        // if both packed, call the function with the packed values 
        fixed (float* a_ptr = &a_packed[0], y_ptr = &y_packed[0])
        {
          if (NMathConfiguration.LogVerbose)
          {
            NMathConfiguration.Log("Native call: vsLn");
          }

          vsLn(n, a_ptr, y_ptr);
        }
      }

      // Finally, unpack y if it was packed to start with. 
      if (was_y_packed)
      {
        // Writes the float logarithms back into the strided output.
        fixed (float* y_ptr = &y_packed[0], output = &y[y_offset])
        {
          if (NMathConfiguration.LogVerbose)
          {
            NMathConfiguration.Log("Native call: vsUnpackI");
          }

          vsUnpackI(n, y_ptr, output, y_inc);
        }
      }
    }

    /// <summary> 
    /// Natural logarithm of complex vector elements 
    /// </summary>
    /// 
    /// <param name="n">Number of vector elements</param>
    /// <param name="a">Vector containing <paramref name="n"/> elements</param>
    /// <param name="y">Output vector containing <paramref name="n"/> elements</param>
    ///     
    public unsafe void Ln(int n, int a_offset, DoubleComplex[] a, int y_offset, DoubleComplex[] y)
    {
      // Complex Ln is contiguous from each offset. Results for inputs at zero come from the native
      // routine as they stand.
      fixed (DoubleComplex* a_ptr = &a[a_offset], y_ptr = &y[y_offset])
      {
        if (NMathConfiguration.LogVerbose)
        {
          NMathConfiguration.Log("Native call: vzLn");
        }

        vzLn(n, a_ptr, y_ptr);
      }
    }

    /// <summary> 
    /// Natural logarithm of complex vector elements 
    /// </summary>
    /// 
    /// <param name="n">Number of vector elements</param>
    /// <param name="a">Vector containing <paramref name="n"/> elements</param>
    /// <param name="y">Output vector containing <paramref name="n"/> elements</param>
    ///     
    public unsafe void Ln(int n, int a_offset, FloatComplex[] a, int y_offset, FloatComplex[] y)
    {
      // Single-precision complex Ln, with the same contiguous layout.
      fixed (FloatComplex* a_ptr = &a[a_offset], y_ptr = &y[y_offset])
      {
        if (NMathConfiguration.LogVerbose)
        {
          NMathConfiguration.Log("Native call: vcLn");
        }

        vcLn(n, a_ptr, y_ptr);
      }
    }
    #endregion
  }
}
