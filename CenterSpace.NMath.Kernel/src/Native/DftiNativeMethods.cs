/*
 * Declares the P/Invoke entry points of a native discrete Fourier transform library. Callers hold
 * an opaque descriptor handle as an nint: the create and copy calls write it through a ref
 * parameter, and the set, get, commit and compute calls take it by value. Every call returns an
 * int status, which can be classified by DftiErrorClass.
 */
using System.Runtime.InteropServices;
namespace CenterSpace.NMath.Native {
    internal sealed class DftiNativeMethods {
        /// <summary>
        /// One-dimensional form, where the single length is passed by value.
        /// </summary>
        [DllImport("nmath_native_x86.dll", CallingConvention = CallingConvention.Cdecl, EntryPoint = "DftiCreateDescriptor")]
        internal static extern int DftiCreateDescriptor(ref nint descriptor, ConfigValue precision, ConfigValue domain, int dimension, int length);
        /// <summary>
        /// Multi-dimensional form, where lengths points to the per-dimension sizes and must stay
        /// pinned for the call.
        /// </summary>
        [DllImport("nmath_native_x86.dll", CallingConvention = CallingConvention.Cdecl, EntryPoint = "DftiCreateDescriptor")]
        internal static unsafe extern int DftiCreateDescriptor(ref nint descriptor, ConfigValue precision, ConfigValue domain, int dimension, int* lengths);
        [DllImport("nmath_native_x86.dll", CallingConvention = CallingConvention.Cdecl, EntryPoint = "DftiCommitDescriptor")]
        internal static extern int DftiCommitDescriptor(nint descriptor);
        [DllImport("nmath_native_x86.dll", CallingConvention = CallingConvention.Cdecl, EntryPoint = "DftiCopyDescriptor")]
        internal static extern int DftiCopyDescriptor(nint original, ref nint copy);
        /// <summary>
        /// Takes the handle by ref, so the native call can write to the caller's handle variable.
        /// </summary>
        [DllImport("nmath_native_x86.dll", CallingConvention = CallingConvention.Cdecl, EntryPoint = "DftiFreeDescriptor")]
        internal static extern int DftiFreeDescriptor(ref nint descriptor);
        /// <summary>
        /// All DftiSetValue overloads bind to one entry point and differ only in the managed type
        /// of the third argument. The overload chosen decides what goes on the cdecl stack, so it
        /// must match the native type of the parameter being set. For example, a long is 8 bytes on
        /// x86 and an int is 4.
        /// </summary>
        [DllImport("nmath_native_x86.dll", CallingConvention = CallingConvention.Cdecl, EntryPoint = "DftiSetValue")]
        internal static extern int DftiSetValue(nint descriptor, ConfigParam parameter, ConfigValue value);
        /// <summary>
        /// Pointer overloads pass the address of caller memory rather than a value, so that memory
        /// must stay fixed until the call returns.
        /// </summary>
        [DllImport("nmath_native_x86.dll", CallingConvention = CallingConvention.Cdecl, EntryPoint = "DftiSetValue")]
        internal static unsafe extern int DftiSetValue(nint descriptor, ConfigParam parameter, int* value);
        [DllImport("nmath_native_x86.dll", CallingConvention = CallingConvention.Cdecl, EntryPoint = "DftiSetValue")]
        internal static extern int DftiSetValue(nint descriptor, ConfigParam parameter, int value);
        [DllImport("nmath_native_x86.dll", CallingConvention = CallingConvention.Cdecl, EntryPoint = "DftiSetValue")]
        internal static unsafe extern int DftiSetValue(nint descriptor, ConfigParam parameter, long* value);
        [DllImport("nmath_native_x86.dll", CallingConvention = CallingConvention.Cdecl, EntryPoint = "DftiSetValue")]
        internal static extern int DftiSetValue(nint descriptor, ConfigParam parameter, long value);
        [DllImport("nmath_native_x86.dll", CallingConvention = CallingConvention.Cdecl, EntryPoint = "DftiSetValue")]
        internal static extern int DftiSetValue(nint descriptor, ConfigParam parameter, double value);
        [DllImport("nmath_native_x86.dll", CallingConvention = CallingConvention.Cdecl, EntryPoint = "DftiSetValue")]
        internal static extern int DftiSetValue(nint descriptor, ConfigParam parameter, float value);
        /// <summary>
        /// The getters mirror the setters: the native side writes through the ref or pointer
        /// argument, so the type chosen must match the parameter's native type.
        /// </summary>
        [DllImport("nmath_native_x86.dll", CallingConvention = CallingConvention.Cdecl, EntryPoint = "DftiGetValue")]
        internal static extern int DftiGetValue(nint descriptor, ConfigParam parameter, ref ConfigValue value);
        [DllImport("nmath_native_x86.dll", CallingConvention = CallingConvention.Cdecl, EntryPoint = "DftiGetValue")]
        internal static unsafe extern int DftiGetValue(nint descriptor, ConfigParam parameter, int* value);
        [DllImport("nmath_native_x86.dll", CallingConvention = CallingConvention.Cdecl, EntryPoint = "DftiGetValue")]
        internal static unsafe extern int DftiGetValue(nint descriptor, ConfigParam parameter, long* value);
        [DllImport("nmath_native_x86.dll", CallingConvention = CallingConvention.Cdecl, EntryPoint = "DftiGetValue")]
        internal static extern int DftiGetValue(nint descriptor, ConfigParam parameter, ref double value);
        [DllImport("nmath_native_x86.dll", CallingConvention = CallingConvention.Cdecl, EntryPoint = "DftiGetValue")]
        internal static extern int DftiGetValue(nint descriptor, ConfigParam parameter, ref float value);
        /// <summary>
        /// The bool return uses the default marshalling, a 4-byte native boolean.
        /// </summary>
        [DllImport("nmath_native_x86.dll", CallingConvention = CallingConvention.Cdecl, EntryPoint = "DftiErrorClass")]
        private static extern bool DftiErrorClassNative(int status, ErrorClass errorClass);
        /// <summary>
        /// Accepts a long status and truncates it with an unchecked cast. Values in int range pass
        /// through unchanged, so -5 stays -5, while 0x100000005 becomes 5 instead of throwing.
        /// </summary>
        internal static bool DftiErrorClass(long status, ErrorClass errorClass) => DftiErrorClassNative(unchecked((int)status), errorClass);
        /// <summary>
        /// Two-buffer form: reads input and writes output, which must not be moved during the call.
        /// </summary>
        [DllImport("nmath_native_x86.dll", CallingConvention = CallingConvention.Cdecl, EntryPoint = "DftiComputeForward")]
        internal static unsafe extern int DftiComputeForward(nint descriptor, [In] void *input, [Out] void *output);
        /// <summary>
        /// Single-buffer form: the buffer is marked both In and Out because the result is written
        /// back into it.
        /// </summary>
        [DllImport("nmath_native_x86.dll", CallingConvention = CallingConvention.Cdecl, EntryPoint = "DftiComputeForward")]
        internal static unsafe extern int DftiComputeForward(nint descriptor, [In, Out] void *data);
        /// <summary>
        /// The backward overloads follow the same two-buffer and single-buffer pattern as the
        /// forward ones.
        /// </summary>
        [DllImport("nmath_native_x86.dll", CallingConvention = CallingConvention.Cdecl, EntryPoint = "DftiComputeBackward")]
        internal static unsafe extern int DftiComputeBackward(nint descriptor, [In] void *input, [Out] void *output);
        [DllImport("nmath_native_x86.dll", CallingConvention = CallingConvention.Cdecl, EntryPoint = "DftiComputeBackward")]
        internal static unsafe extern int DftiComputeBackward(nint descriptor, [In, Out] void *data);
    }
}
