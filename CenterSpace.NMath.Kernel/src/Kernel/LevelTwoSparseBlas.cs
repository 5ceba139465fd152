/*
 * Wraps native sparse BLAS routines that work on matrices in CSR form: matrix-vector products
 * (csrgemv, csrmv), sparse-sparse addition and multiplication (csradd, csrmultcsr, csrmultd), and
 * conversion between a dense array and CSR arrays (ddnscsr). Each public method pins its managed
 * arrays with fixed, passes every scalar by address, may log the call, and then invokes the
 * matching entry in nmath_native_x86.dll; the overload chosen by element type decides whether the
 * single, double, single-complex or double-complex routine runs. The native routine reads and
 * writes the pinned memory directly, so results land in caller-supplied arrays such as y, c, jc,
 * ic, acsr, aj and ai, and the only buffer allocated here is the byte copy of matdescra in csrmv.
 * The class declares no fields, and every native call sits inside the fixed blocks because the
 * pointers are valid only there. Methods whose native routine has an info output return that value
 * for the caller to check.
 */
using System;
using System.Runtime.InteropServices;

using CenterSpace.NMath.Core;
using CenterSpace.NMath.Matrix;

namespace CenterSpace.NMath.Kernel
{
  /// <summary>
  /// Level-Two sparse BLAS kernel wrapper class.
  /// </summary>
  public class LevelTwoSparseBlas : KernelBase, ILevelTwoSparseBlasKernel
  {
    //
    // Reference MKL DLL via P/Invoke.
    //
    #region P/Invoke MKL Sparse BLAS functions

    #region Interface file for the mkl_scsrgemv routine in single-precision

    [DllImport( "nmath_native_x86.dll", CallingConvention = CallingConvention.Cdecl )]
    unsafe private static extern void mkl_scsrgemv(
        char* transa,
        int* m,
        float* a,
        int* ia,
        int* ja,
        float* x,
        float* y );

    #endregion

    #region Interface file for the mkl_ccsrgemv routine in single-precision

    /// <summary>
    /// Every argument, scalars included, is declared as a pointer because the native routines take
    /// all arguments by reference; the wrappers below pass each scalar as the address of a
    /// parameter or local. FloatComplex arrays are handed over as raw pointers, so the native side
    /// reads their in-memory element layout as is.
    /// </summary>
    [DllImport( "nmath_native_x86.dll", CallingConvention = CallingConvention.Cdecl )]
    unsafe private static extern void mkl_ccsrgemv(
        char* transa,
        int* m,
        FloatComplex* a,
        int* ia,
        int* ja,
        FloatComplex* x,
        FloatComplex* y );

    #endregion

    #region Interface file for the mkl_dcsrgemv routine in double-precision

    /// <summary>
    /// Same argument list as the single-precision csrgemv entries; only the element type of a, x
    /// and y changes. All entries in this file use the Cdecl calling convention.
    /// </summary>
    [DllImport( "nmath_native_x86.dll", CallingConvention = CallingConvention.Cdecl )]
    unsafe private static extern void mkl_dcsrgemv(
        char* transa,
        int* m,
        double* a,
        int* ia,
        int* ja,
        double* x,
        double* y );

    #endregion

    #region Interface file for the mkl_zcsrgemv routine in double-precision

    /// <summary>
    /// Double-complex form; transa, m and the index arrays ia and ja keep the same meaning across
    /// all four csrgemv entries, so the public overloads differ only in the element type they pin.
    /// </summary>
    [DllImport( "nmath_native_x86.dll", CallingConvention = CallingConvention.Cdecl )]
    unsafe private static extern void mkl_zcsrgemv(
        char* transa,
        int* m,
        DoubleComplex* a,
        int* ia,
        int* ja,
        DoubleComplex* x,
        DoubleComplex* y );

    #endregion

    #region Interface file for the mkl_scsrmv routine in single-precision
    /// <summary>
    /// Unlike csrgemv, this entry takes a second dimension k, scaling factors alpha and beta, and
    /// separate row-begin (pntrb) and row-end (pntre) pointers; matdescra is declared as bytes, so
    /// the wrappers convert the managed char array before calling.
    /// </summary>
    [DllImport( "nmath_native_x86.dll", CallingConvention = CallingConvention.Cdecl )]
    unsafe private static extern void mkl_scsrmv(
        char* transa,
        int* m,
        int* k,
        float* alpha,
        byte* matdescra,
        float* val,
        int* indx,
        int* pntrb,
        int* pntre,
        float* x,
        float* beta,
        float* y );
    #endregion

    #region Interface file for the mkl_ccsrmv routine in single-precision
    /// <summary>
    /// Single-complex form of csrmv; alpha and beta are passed by address as FloatComplex values.
    /// </summary>
    [DllImport( "nmath_native_x86.dll", CallingConvention = CallingConvention.Cdecl )]
    unsafe private static extern void mkl_ccsrmv(
        char* transa,
        int* m,
        int* k,
        FloatComplex* alpha,
        byte* matdescra,
        FloatComplex* val,
        int* indx,
        int* pntrb,
        int* pntre,
        FloatComplex* x,
        FloatComplex* beta,
        FloatComplex* y );
    #endregion

    #region Interface file for the mkl_dcsrmv routine in double-precision
    /// <summary>
    /// Double-precision csrmv entry, with the same argument order as the float one.
    /// </summary>
    [DllImport( "nmath_native_x86.dll", CallingConvention = CallingConvention.Cdecl )]
    unsafe private static extern void mkl_dcsrmv(
        char* transa,
        int* m,
        int* k,
        double* alpha,
        byte* matdescra,
        double* val,
        int* indx,
        int* pntrb,
        int* pntre,
        double* x,
        double* beta,
        double* y );
    #endregion

    #region Interface file for the mkl_zcsrmv routine in double-precision
    /// <summary>
    /// Double-complex csrmv entry; the public wrapper pins its arrays the same way as the other
    /// three.
    /// </summary>
    [DllImport( "nmath_native_x86.dll", CallingConvention = CallingConvention.Cdecl )]
    unsafe private static extern void mkl_zcsrmv(
        char* transa,
        int* m,
        int* k,
        DoubleComplex* alpha,
        byte* matdescra,
        DoubleComplex* val,
        int* indx,
        int* pntrb,
        int* pntre,
        DoubleComplex* x,
        DoubleComplex* beta,
        DoubleComplex* y );
    #endregion

    #region Interface file for the uscadd routines for multiplying and adding sparse matrices

    #region Interface file for the mkl_scsradd routine in single-precision

    /// <summary>
    /// For the add entries, a, ja, ia describe the first matrix and b, jb, ib the second, beta is
    /// passed next to b, and c, jc, ic receive the result; request, sort and nnzmax are control
    /// values and info reports status back.
    /// </summary>
    [DllImport( "nmath_native_x86.dll", CallingConvention = CallingConvention.Cdecl )]
    unsafe private static extern void mkl_scsradd(
        char* transa,
        int* request,
        int* sort,
        int* m,
        int* k,
        float* a,
        int* ja,
        int* ia,
        float* beta,
        float* b,
        int* jb,
        int* ib,
        float* c,
        int* jc,
        int* ic,
        int* nnzmax,
        int* info );

    #endregion

    #region Interface file for the mkl_ccsradd routine in single-precision

    /// <summary>
    /// Single-complex add entry; only the value arrays and beta change type, and all index and
    /// control arguments stay int.
    /// </summary>
    [DllImport( "nmath_native_x86.dll", CallingConvention = CallingConvention.Cdecl )]
    unsafe private static extern void mkl_ccsradd(
        char* transa,
        int* request,
        int* sort,
        int* m,
        int* k,
        FloatComplex* a,
        int* ja,
        int* ia,
        FloatComplex* beta,
        FloatComplex* b,
        int* jb,
        int* ib,
        FloatComplex* c,
        int* jc,
        int* ic,
        int* nnzmax,
        int* info );

    #endregion

    #region Interface file for the mkl_dcsradd routine in double-precision

    /// <summary>
    /// Double-precision add entry, same argument order as the float one.
    /// </summary>
    [DllImport( "nmath_native_x86.dll", CallingConvention = CallingConvention.Cdecl )]
    unsafe private static extern void mkl_dcsradd(
        char* transa,
        int* request,
        int* sort,
        int* m,
        int* k,
        double* a,
        int* ja,
        int* ia,
        double* beta,
        double* b,
        int* jb,
        int* ib,
        double* c,
        int* jc,
        int* ic,
        int* nnzmax,
        int* info );

    #endregion

    #region Interface file for the mkl_zcsradd routine in double-precision

    /// <summary>
    /// Double-complex add entry.
    /// </summary>
    [DllImport( "nmath_native_x86.dll", CallingConvention = CallingConvention.Cdecl )]
    unsafe private static extern void mkl_zcsradd(
        char* transa,
        int* request,
        int* sort,
        int* m,
        int* k,
        DoubleComplex* a,
        int* ja,
        int* ia,
        DoubleComplex* beta,
        DoubleComplex* b,
        int* jb,
        int* ib,
        DoubleComplex* c,
        int* jc,
        int* ic,
        int* nnzmax,
        int* info );

    #endregion
    #endregion

    #region Interface file for the uscmultiply routines for multiplying sparse matrices

    #region Interface file for the mkl_scsrmultcsr routine in single-precision

    /// <summary>
    /// The CSR-times-CSR entries take three dimensions m, k and n and no beta; otherwise their
    /// argument list mirrors csradd, with the same request, sort, nnzmax and info controls.
    /// </summary>
    [DllImport( "nmath_native_x86.dll", CallingConvention = CallingConvention.Cdecl )]
    unsafe private static extern void mkl_scsrmultcsr(
        char* transa,
        int* request,
        int* sort,
        int* m,
        int* k,
        int* n,
        float* a,
        int* ja,
        int* ia,
        float* b,
        int* jb,
        int* ib,
        float* c,
        int* jc,
        int* ic,
        int* nnzmax,
        int* info );

    #endregion

    #region Interface file for the mkl_ccsrmultcsr routine in single-precision

    /// <summary>
    /// Single-complex CSR-times-CSR entry.
    /// </summary>
    [DllImport( "nmath_native_x86.dll", CallingConvention = CallingConvention.Cdecl )]
    unsafe private static extern void mkl_ccsrmultcsr(
        char* transa,
        int* request,
        int* sort,
        int* m,
        int* k,
        int* n,
        FloatComplex* a,
        int* ja,
        int* ia,
        FloatComplex* b,
        int* jb,
        int* ib,
        FloatComplex* c,
        int* jc,
        int* ic,
        int* nnzmax,
        int* info );

    #endregion

    #region Interface file for the mkl_dcsrmultcsr routine in double-precision

    /// <summary>
    /// Double-precision CSR-times-CSR entry.
    /// </summary>
    [DllImport( "nmath_native_x86.dll", CallingConvention = CallingConvention.Cdecl )]
    unsafe private static extern void mkl_dcsrmultcsr(
        char* transa,
        int* request,
        int* sort,
        int* m,
        int* k,
        int* n,
        double* a,
        int* ja,
        int* ia,
        double* b,
        int* jb,
        int* ib,
        double* c,
        int* jc,
        int* ic,
        int* nnzmax,
        int* info );

    #endregion

    #region Interface file for the mkl_zcsrmultcsr routine in double-precision

    /// <summary>
    /// Double-complex CSR-times-CSR entry.
    /// </summary>
    [DllImport( "nmath_native_x86.dll", CallingConvention = CallingConvention.Cdecl )]
    unsafe private static extern void mkl_zcsrmultcsr(
        char* transa,
        int* request,
        int* sort,
        int* m,
        int* k,
        int* n,
        DoubleComplex* a,
        int* ja,
        int* ia,
        DoubleComplex* b,
        int* jb,
        int* ib,
        DoubleComplex* c,
        int* jc,
        int* ic,
        int* nnzmax,
        int* info );

    #endregion

    #region Interface file for the mkl_scsrmultd routine in single-precision

    /// <summary>
    /// The csrmultd entries write a dense result into c with leading dimension ldc, so they have no
    /// request, nnzmax or info arguments, and their wrappers return void.
    /// </summary>
    [DllImport( "nmath_native_x86.dll", CallingConvention = CallingConvention.Cdecl )]
    unsafe private static extern void mkl_scsrmultd(
        char* transa,
        int* m,
        int* n,
        int* k,
        float* a,
        int* ja,
        int* ia,
        float* b,
        int* jb,
        int* ib,
        float* c,
        int* ldc );

    #endregion

    #region Interface file for the mkl_ccsrmultd routine in single-precision

    /// <summary>
    /// Single-complex dense-result entry.
    /// </summary>
    [DllImport( "nmath_native_x86.dll", CallingConvention = CallingConvention.Cdecl )]
    unsafe private static extern void mkl_ccsrmultd(
        char* transa,
        int* m,
        int* n,
        int* k,
        FloatComplex* a,
        int* ja,
        int* ia,
        FloatComplex* b,
        int* jb,
        int* ib,
        FloatComplex* c,
        int* ldc );

    #endregion

    #region Interface file for the mkl_dcsrmultd routine in double-precision

    /// <summary>
    /// Double-precision dense-result entry.
    /// </summary>
    [DllImport( "nmath_native_x86.dll", CallingConvention = CallingConvention.Cdecl )]
    unsafe private static extern void mkl_dcsrmultd(
        char* transa,
        int* m,
        int* n,
        int* k,
        double* a,
        int* ja,
        int* ia,
        double* b,
        int* jb,
        int* ib,
        double* c,
        int* ldc );

    #endregion

    #region Interface file for the mkl_zcsrmultd routine in double-precision

    /// <summary>
    /// Double-complex dense-result entry.
    /// </summary>
    [DllImport( "nmath_native_x86.dll", CallingConvention = CallingConvention.Cdecl )]
    unsafe private static extern void mkl_zcsrmultd(
        char* transa,
        int* m,
        int* n,
        int* k,
        DoubleComplex* a,
        int* ja,
        int* ia,
        DoubleComplex* b,
        int* jb,
        int* ib,
        DoubleComplex* c,
        int* ldc );

    #endregion
    #endregion

    #region Interface file for the uscudns routines for the dense to sparse conversion
    #region Interface file for the mkl_sdnscsr routine in single-precision
    /// <summary>
    /// For the conversion entries, job is a pointer into an int array of options, adns is the dense
    /// array with leading dimension lda, acsr, aj and ai are the three CSR arrays, and info is
    /// written by the routine.
    /// </summary>
    [DllImport( "nmath_native_x86.dll", CallingConvention = CallingConvention.Cdecl )]
    unsafe private static extern void mkl_sdnscsr(
      int* job,
      int* m,
      int* n,
      float* adns,
      int* lda,
      float* acsr,
      int* aj,
      int* ai,
      int* info );

    #endregion

    #region Interface file for the mkl_ddnscsr routine in double-precision
    /// <summary>
    /// Double-precision conversion entry; only real conversions are declared, so the public ddnscsr
    /// overloads cover float and double only.
    /// </summary>
    [DllImport( "nmath_native_x86.dll", CallingConvention = CallingConvention.Cdecl )]
    unsafe private static extern void mkl_ddnscsr(
      int* job,
      int* m,
      int* n,
      double* adns,
      int* lda,
      double* acsr,
      int* aj,
      int* ai,
      int* info );

    #endregion

    #endregion

    #endregion

    #region Constructors

    #region Public constructors

    /// <summary>
    /// Default constructor.
    /// </summary>
    public LevelTwoSparseBlas()
    {
    }

    #endregion

    #endregion

    #region Methods

    #region Computational routines

    #region SresveCSR Routines

    #region SresveCSR routines for multiplying CSR matrix by vector

    /// <summary>
    /// Forms a CSR matrix-vector product into y through mkl_scsrgemv. Only pointers cross the
    /// boundary, so the native routine learns sizes from m and the contents of ia alone: ia should
    /// hold m + 1 row pointers, and x and y must have room from their offsets for the vector
    /// lengths those imply.
    /// </summary>
    public unsafe void csrgemv( char transa, int m,
      float[] a, int[] ia, int[] ja, FloatVector x, FloatVector y )
    {
      // x and y honour their offsets; a is pinned from index 0. An empty array makes the &a[0]
      // pin throw IndexOutOfRangeException before any native call.
      fixed( float* xp = &x.Data[x.Offset], yp = &y.Data[y.Offset], ap = &a[0] )
      fixed( int* iaPtr = &ia[0], jaPtr = &ja[0] )
      {
        NMathConfiguration.Log( "Native call: mkl_scsrgemv" );
        // transa and m are parameters, so their addresses can be taken directly; transa is a
        // 16-bit C# char, and on little-endian x86 its low byte, which holds an ASCII letter's
        // code, comes first where a one-byte native char is read.
        mkl_scsrgemv( &transa, &m, ap, iaPtr, jaPtr, xp, yp );
      }
    }

    /// <summary>
    /// Single-complex overload; x and y are FloatComplexDataBlock values rather than vectors but
    /// are pinned the same way, from Data[Offset].
    /// </summary>
    public unsafe void csrgemv( char transa, int m, FloatComplex[] a, int[] ia, int[] ja,
      FloatComplexDataBlock x, FloatComplexDataBlock y )
    {
      // As in the float overload, a, ia and ja are pinned from element 0, so none of them may be
      // empty.
      fixed( FloatComplex* xp = &x.Data[x.Offset], yp = &y.Data[y.Offset], ap = &a[0] )
      fixed( int* iaPtr = &ia[0], jaPtr = &ja[0] )
      {
        if( NMathConfiguration.LogVerbose )
        {
          NMathConfiguration.Log( "Native call: mkl_ccsrgemv" );
        }
        mkl_ccsrgemv( &transa, &m, ap, iaPtr, jaPtr, xp, yp );
      }
    }

    /// <summary>
    /// Double-precision overload; same pinning and argument order as the float version.
    /// </summary>
    public unsafe void csrgemv( char transa, int m, double[] a, int[] ia, int[] ja,
      DoubleVector x, DoubleVector y )
    {
      fixed( double* xp = &x.Data[x.Offset], yp = &y.Data[y.Offset], ap = &a[0] )
      fixed( int* iaPtr = &ia[0], jaPtr = &ja[0] )
      {
        NMathConfiguration.Log( "Native call: mkl_dcsrgemv" );
        mkl_dcsrgemv( &transa, &m, ap, iaPtr, jaPtr, xp, yp );
      }

    }

    /// <summary>
    /// Double-complex overload; x and y are DoubleComplexDataBlock values pinned from Data[Offset].
    /// </summary>
    public unsafe void csrgemv( char transa, int m, DoubleComplex[] a, int[] ia, int[] ja,
      DoubleComplexDataBlock x, DoubleComplexDataBlock y )
    {
      fixed( DoubleComplex* xp = &x.Data[x.Offset], yp = &y.Data[y.Offset], ap = &a[0] )
      fixed( int* iaPtr = &ia[0], jaPtr = &ja[0] )
      {
        if( NMathConfiguration.LogVerbose )
        {
          NMathConfiguration.Log( "Native call: mkl_zcsrgemv" );
        }
        mkl_zcsrgemv( &transa, &m, ap, iaPtr, jaPtr, xp, yp );
      }
    }

    #endregion

    #region SresveCSR routines for general matrices in CSR format

    /// <summary>
    /// Computes an alpha- and beta-scaled CSR product through mkl_scsrmv, writing into y from index
    /// 0; m and k are the matrix dimensions, and matdescra is copied to bytes before the call.
    /// </summary>
    public unsafe void csrmv( char transa, int m, int k, float alpha, char[] matdescra,
      float[] val, int[] indx, int[] pntrb, float[] x, int xOffset, float beta, float[] y )
    {
      // The offset argument is applied to x: x is pinned from x[xOffset] while val, indx and y
      // are all pinned from index 0.
      fixed( float* pinVal = &val[0], pinX = &x[xOffset], pinY = &y[0] )
      fixed( int* pinIndx = &indx[0], pinPntrb = &pntrb[0], pinPntre = &pntrb[1] )
      {
        // A six-byte buffer: matdescra characters are copied in order and any position past
        // matdescra.Length stays zero. With a four-character matdescra, bytes 0 to 3 are set and
        // bytes 4 and 5 are 0; a matdescra longer than six makes the loop throw
        // IndexOutOfRangeException.
        byte[] byteMatdescr = new byte[6];
        for( int i = 0; i < matdescra.Length; i++ )
        {
          // Convert.ToByte(char) throws OverflowException for a character above 255; for any
          // smaller character the byte equals the character code.
          byteMatdescr[i] = Convert.ToByte( matdescra[i] );
        }

        // The byte buffer is a fresh managed array, so it needs its own fixed block before its
        // address can reach native code; it is pinned only for the duration of the call.
        fixed( byte* pinMatdescr = &byteMatdescr[0] )
        {
          if( NMathConfiguration.LogVerbose )
          {
            NMathConfiguration.Log( "Native call: mkl_scsrmv" );
          }
          // Passing pinPntrb and pinPntre one element apart lets a single array serve as both row
          // begins and row ends. With pntrb = {0, 2, 3, 5} and m = 3, row 0 spans entries 0 to 2,
          // row 1 spans 2 to 3 and row 2 spans 3 to 5, since each row ends where the next begins;
          // pntrb therefore needs m + 1 entries.
          mkl_scsrmv( &transa, &m, &k, &alpha, pinMatdescr, pinVal, pinIndx,
            pinPntrb, pinPntre, pinX, &beta, pinY );
        }
      }
    }

    /// <summary>
    /// Single-complex csrmv; alpha and beta are FloatComplex and are passed by address like the
    /// real scalars.
    /// </summary>
    public unsafe void csrmv( char transa, int m, int k, FloatComplex alpha, char[] matdescra,
      FloatComplex[] val, int[] indx, int[] pntrb, FloatComplex[] x, int xOffset,
      FloatComplex beta, FloatComplex[] y )
    {
      // This uses the same pinning pattern as the float overload: the offset is applied to x,
      // and pntre is taken as pntrb[1].
      fixed( FloatComplex* pinVal = &val[0], pinX = &x[xOffset], pinY = &y[0] )
      fixed( int* pinIndx = &indx[0], pinPntrb = &pntrb[0], pinPntre = &pntrb[1] )
      {
        // Each csrmv overload builds the same six-byte matdescra buffer, so changing the buffer
        // size or the conversion means changing all four.
        byte[] byteMatdescr = new byte[6];
        for( int i = 0; i < matdescra.Length; i++ )
        {
          byteMatdescr[i] = Convert.ToByte( matdescra[i] );
        }

        fixed( byte* pinMatdescr = &byteMatdescr[0] )
        {
          if( NMathConfiguration.LogVerbose )
          {
            NMathConfiguration.Log( "Native call: mkl_ccsrmv" );
          }
          // x enters at x[xOffset], while y is written from y[0], so any offset into y must be
          // handled by the caller.
          mkl_ccsrmv( &transa, &m, &k, &alpha, pinMatdescr, pinVal, pinIndx,
                     pinPntrb, pinPntre, pinX, &beta, pinY );
        }
      }
    }

    /// <summary>
    /// Double-precision csrmv with the same pinning and matdescra conversion as the float overload.
    /// </summary>
    public unsafe void csrmv( char transa, int m, int k, double alpha, char[] matdescra,
      double[] val, int[] indx, int[] pntrb, double[] x, int xOffset, double beta, double[] y )
    {
      // This uses the same pinning pattern as the float overload: the offset is applied to x,
      // and pntre is taken as pntrb[1].
      fixed( double* pinVal = &val[0], pinX = &x[xOffset], pinY = &y[0] )
      fixed( int* pinIndx = &indx[0], pinPntrb = &pntrb[0], pinPntre = &pntrb[1] )
      {
        byte[] byteMatdescr = new byte[6];
        for( int i = 0; i < matdescra.Length; i++ )
        {
          byteMatdescr[i] = Convert.ToByte( matdescra[i] );
        }

        fixed( byte* pinMatdescr = &byteMatdescr[0] )
        {
          if( NMathConfiguration.LogVerbose )
          {
            NMathConfiguration.Log( "Native call: mkl_dcsrmv" );
          }
          // pinPntre points at pntrb[1], so the same shifted-array layout as in the float overload
          // applies here.
          mkl_dcsrmv( &transa, &m, &k, &alpha, pinMatdescr, pinVal, pinIndx,
                     pinPntrb, pinPntre, pinX, &beta, pinY );
        }
      }
    }

    /// <summary>
    /// Double-complex csrmv; the same preconditions apply: matdescra of at most six single-byte
    /// characters and pntrb of at least m + 1 entries.
    /// </summary>
    public unsafe void csrmv( char transa, int m, int k, DoubleComplex alpha, char[] matdescra,
      DoubleComplex[] val, int[] indx, int[] pntrb, DoubleComplex[] x, int xOffset,
      DoubleComplex beta, DoubleComplex[] y )
    {
      // This uses the same pinning pattern as the float overload: the offset is applied to x,
      // and pntre is taken as pntrb[1].
      fixed( DoubleComplex* pinVal = &val[0], pinX = &x[xOffset], pinY = &y[0] )
      fixed( int* pinIndx = &indx[0], pinPntrb = &pntrb[0], pinPntre = &pntrb[1] )
      {
        byte[] byteMatdescr = new byte[6];
        for( int i = 0; i < matdescra.Length; i++ )
        {
          byteMatdescr[i] = Convert.ToByte( matdescra[i] );
        }

        fixed( byte* pinMatdescr = &byteMatdescr[0] )
        {
          if( NMathConfiguration.LogVerbose )
          {
            NMathConfiguration.Log( "Native call: mkl_zcsrmv" );
          }
          mkl_zcsrmv( &transa, &m, &k, &alpha, pinMatdescr, pinVal, pinIndx,
                     pinPntrb, pinPntre, pinX, &beta, pinY );
        }
      }
    }
    #endregion

    #endregion

    #region XAdd Routines

    #region CSR format conversion routines for adding sparce matrices in CSR format

    /// <summary>
    /// Adds two CSR matrices into c, jc and ic through mkl_scsradd and returns the native info
    /// value. The parameter n is passed in the native m position.
    /// </summary>
    public unsafe int csradd( char transa, int request, int sort, int n, int k, float[] a, int[] ja, int[] ia,
      float beta, float[] b, int[] jb, int[] ib, float[] c, int[] jc, int[] ic, int nnzmax )
    {
      // info is not initialised; taking its address in the native call counts as an assignment in
      // C#, and whatever the routine writes is returned unchanged.
      int info;

      // c (and jc on the next line) are pinned as whole arrays, not through element 0, so a null
      // or empty array yields a null pointer instead of an exception; a, b, ja, ia, jb, ib and ic
      // must each hold at least one element.
      fixed( float* AVal = &a[0], BVal = &b[0], CVal = c )
      fixed( int* AColInd = &ja[0], ALoc = &ia[0], BColInd = &jb[0], BLoc = &ib[0], CColInd = jc, CLoc = &ic[0] )
      {
        if( NMathConfiguration.LogVerbose )
        {
          NMathConfiguration.Log( "Native call: mkl_scsradd" );
        }
        // Arguments follow the native order: values, then column indices (ja), then row locations
        // (ia) for each matrix, which is the reverse of the ia-before-ja order in csrgemv.
        mkl_scsradd( &transa, &request, &sort, &n, &k, AVal, AColInd, ALoc, &beta,
          BVal, BColInd, BLoc, CVal, CColInd, CLoc, &nnzmax, &info );

        // Returning from inside the fixed block is allowed; the pins are released as control
        // leaves it, after the native call has finished writing.
        return info;
      }
    }

    /// <summary>
    /// Single-complex csradd; same pinning rules, with c and jc allowed to be null or empty and the
    /// remaining arrays required to be non-empty.
    /// </summary>
    public unsafe int csradd( char transa, int request, int sort, int n, int k, FloatComplex[] a, int[] ja, int[] ia,
      FloatComplex beta, FloatComplex[] b, int[] jb, int[] ib, FloatComplex[] c, int[] jc, int[] ic, int nnzmax )
    {
      int info;

      fixed( FloatComplex* AVal = &a[0], BVal = &b[0], CVal = c )
      fixed( int* AColInd = &ja[0], ALoc = &ia[0], BColInd = &jb[0], BLoc = &ib[0], CColInd = jc, CLoc = &ic[0] )
      {
        if( NMathConfiguration.LogVerbose )
        {
          NMathConfiguration.Log( "Native call: mkl_ccsradd" );
        }
        mkl_ccsradd( &transa, &request, &sort, &n, &k, AVal, AColInd, ALoc, &beta,
          BVal, BColInd, BLoc, CVal, CColInd, CLoc, &nnzmax, &info );

        return info;
      }
    }

    /// <summary>
    /// Double-precision csradd; the parameter n again feeds the native m argument.
    /// </summary>
    public unsafe int csradd( char transa, int request, int sort, int n, int k, double[] a, int[] ja, int[] ia,
      double beta, double[] b, int[] jb, int[] ib, double[] c, int[] jc, int[] ic, int nnzmax )
    {
      int info;

      fixed( double* AVal = &a[0], BVal = &b[0], CVal = c )
      fixed( int* AColInd = &ja[0], ALoc = &ia[0], BColInd = &jb[0], BLoc = &ib[0], CColInd = jc, CLoc = &ic[0] )
      {
        if( NMathConfiguration.LogVerbose )
        {
          NMathConfiguration.Log( "Native call: mkl_dcsradd" );
        }
        mkl_dcsradd( &transa, &request, &sort, &n, &k, AVal, AColInd, ALoc, &beta,
          BVal, BColInd, BLoc, CVal, CColInd, CLoc, &nnzmax, &info );

        return info;
      }
    }

    /// <summary>
    /// Double-complex csradd; info is passed by address and returned as written by mkl_zcsradd.
    /// </summary>
    public unsafe int csradd( char transa, int request, int sort, int n, int k, DoubleComplex[] a, int[] ja, int[] ia,
      DoubleComplex beta, DoubleComplex[] b, int[] jb, int[] ib, DoubleComplex[] c, int[] jc, int[] ic, int nnzmax )
    {
      int info;

      fixed( DoubleComplex* AVal = &a[0], BVal = &b[0], CVal = c )
      fixed( int* AColInd = &ja[0], ALoc = &ia[0], BColInd = &jb[0], BLoc = &ib[0], CColInd = jc, CLoc = &ic[0] )
      {
        if( NMathConfiguration.LogVerbose )
        {
          NMathConfiguration.Log( "Native call: mkl_zcsradd" );
        }
        mkl_zcsradd( &transa, &request, &sort, &n, &k, AVal, AColInd, ALoc, &beta,
          BVal, BColInd, BLoc, CVal, CColInd, CLoc, &nnzmax, &info );

        return info;
      }
    }

    #endregion

    #endregion

    #region Uscmultiply routines

    #region CSRMULTCSR

    /// <summary>
    /// Multiplies two CSR matrices into the CSR arrays c, jc and ic through mkl_scsrmultcsr and
    /// returns info. The parameters are named n, k, m but go to the native m, k, n positions, so
    /// the first int after sort reaches the native m and the last reaches native n; callers must
    /// order them by position, not by name.
    /// </summary>
    public unsafe int csrmultcsr( char transa, int request, int sort, int n, int k, int m,
      float[] a, int[] ja, int[] ia, float[] b, int[] jb, int[] ib,
      float[] c, int[] jc, int[] ic, int nnzmax )
    {
      int info;

      // As in csradd, c and jc are pinned as whole arrays and may be null or empty without
      // throwing; every other array needs at least one element.
      fixed( float* AVal = &a[0], BVal = &b[0], CVal = c )
      fixed( int* AColInd = &ja[0], ALoc = &ia[0], BColInd = &jb[0], BLoc = &ib[0],
        CColInd = jc, CLoc = &ic[0] )
      {
        if( NMathConfiguration.LogVerbose )
        {
          NMathConfiguration.Log( "Native call: mkl_scsrmultcsr" );
        }
        // The value, column-index and row-location arrays are passed in the same order as in
        // csradd: a, ja, ia, then b, jb, ib.
        mkl_scsrmultcsr( &transa, &request, &sort, &n, &k, &m, AVal, AColInd, ALoc, BVal,
          BColInd, BLoc, CVal, CColInd, CLoc, &nnzmax, &info );

        return info;
      }
    }

    /// <summary>
    /// Single-complex csrmultcsr, with the same n, k, m to m, k, n mapping as the float overload.
    /// </summary>
    public unsafe int csrmultcsr( char transa, int request, int sort, int n, int k, int m,
      FloatComplex[] a, int[] ja, int[] ia, FloatComplex[] b, int[] jb, int[] ib,
      FloatComplex[] c, int[] jc, int[] ic, int nnzmax )
    {
      int info;

      fixed( FloatComplex* AVal = &a[0], BVal = &b[0], CVal = c )
      fixed( int* AColInd = &ja[0], ALoc = &ia[0], BColInd = &jb[0], BLoc = &ib[0],
        CColInd = jc, CLoc = &ic[0] )
      {
        if( NMathConfiguration.LogVerbose )
        {
          NMathConfiguration.Log( "Native call: mkl_ccsrmultcsr" );
        }
        mkl_ccsrmultcsr( &transa, &request, &sort, &n, &k, &m, AVal, AColInd, ALoc, BVal,
          BColInd, BLoc, CVal, CColInd, CLoc, &nnzmax, &info );

        return info;
      }
    }

    /// <summary>
    /// Double-precision csrmultcsr; same mapping and pinning.
    /// </summary>
    public unsafe int csrmultcsr( char transa, int request, int sort, int n, int k, int m,
      double[] a, int[] ja, int[] ia, double[] b, int[] jb, int[] ib,
      double[] c, int[] jc, int[] ic, int nnzmax )
    {
      int info;

      fixed( double* AVal = &a[0], BVal = &b[0], CVal = c )
      fixed( int* AColInd = &ja[0], ALoc = &ia[0], BColInd = &jb[0], BLoc = &ib[0],
        CColInd = jc, CLoc = &ic[0] )
      {
        if( NMathConfiguration.LogVerbose )
        {
          NMathConfiguration.Log( "Native call: mkl_dcsrmultcsr" );
        }
        mkl_dcsrmultcsr( &transa, &request, &sort, &n, &k, &m, AVal, AColInd, ALoc, BVal,
          BColInd, BLoc, CVal, CColInd, CLoc, &nnzmax, &info );

        return info;
      }
    }

    /// <summary>
    /// Double-complex csrmultcsr; returns info from mkl_zcsrmultcsr unchanged.
    /// </summary>
    public unsafe int csrmultcsr( char transa, int request, int sort, int n, int k, int m,
      DoubleComplex[] a, int[] ja, int[] ia, DoubleComplex[] b, int[] jb, int[] ib,
      DoubleComplex[] c, int[] jc, int[] ic, int nnzmax )
    {
      int info;

      fixed( DoubleComplex* AVal = &a[0], BVal = &b[0], CVal = c )
      fixed( int* AColInd = &ja[0], ALoc = &ia[0], BColInd = &jb[0], BLoc = &ib[0],
        CColInd = jc, CLoc = &ic[0] )
      {
        if( NMathConfiguration.LogVerbose )
        {
          NMathConfiguration.Log( "Native call: mkl_zcsrmultcsr" );
        }
        mkl_zcsrmultcsr( &transa, &request, &sort, &n, &k, &m, AVal, AColInd, ALoc, BVal,
          BColInd, BLoc, CVal, CColInd, CLoc, &nnzmax, &info );

        return info;
      }
    }

    #endregion

    #region CSRMULTD

    /// <summary>
    /// Multiplies two CSR matrices into the dense array c with leading dimension ldc through
    /// mkl_scsrmultd. Here m, n and k are passed in the same order as the native signature.
    /// </summary>
    public unsafe void csrmultd( char transa, int m, int n, int k,
      float[] a, int[] ja, int[] ia, float[] b, int[] jb, int[] ib, float[] c, int ldc )
    {
      // c is pinned at element 0, so unlike csrmultcsr it must be non-empty; it must also be large
      // enough for the dense result laid out with stride ldc.
      fixed( float* AVal = &a[0], BVal = &b[0], CVal = &c[0] )
      fixed( int* AColInd = &ja[0], ALoc = &ia[0], BColInd = &jb[0], BLoc = &ib[0] )
      {
        if( NMathConfiguration.LogVerbose )
        {
          NMathConfiguration.Log( "Native call: mkl_scsrmultd" );
        }
        // The native entry has no info argument, so this method has nothing to return and is void.
        mkl_scsrmultd( &transa, &m, &n, &k, AVal, AColInd, ALoc, BVal, BColInd, BLoc, CVal, &ldc );
      }
    }

    /// <summary>
    /// Single-complex csrmultd; same argument order and pinning as the float overload.
    /// </summary>
    public unsafe void csrmultd( char transa, int m, int n, int k,
      FloatComplex[] a, int[] ja, int[] ia, FloatComplex[] b, int[] jb, int[] ib,
      FloatComplex[] c, int ldc )
    {
      fixed( FloatComplex* AVal = &a[0], BVal = &b[0], CVal = &c[0] )
      fixed( int* AColInd = &ja[0], ALoc = &ia[0], BColInd = &jb[0], BLoc = &ib[0] )
      {
        if( NMathConfiguration.LogVerbose )
        {
          NMathConfiguration.Log( "Native call: mkl_ccsrmultd" );
        }
        mkl_ccsrmultd( &transa, &m, &n, &k, AVal, AColInd, ALoc, BVal, BColInd, BLoc, CVal, &ldc );
      }
    }

    /// <summary>
    /// Double-precision csrmultd.
    /// </summary>
    public unsafe void csrmultd( char transa, int m, int n, int k,
      double[] a, int[] ja, int[] ia, double[] b, int[] jb, int[] ib, double[] c, int ldc )
    {
      fixed( double* AVal = &a[0], BVal = &b[0], CVal = &c[0] )
      fixed( int* AColInd = &ja[0], ALoc = &ia[0], BColInd = &jb[0], BLoc = &ib[0] )
      {
        if( NMathConfiguration.LogVerbose )
        {
          NMathConfiguration.Log( "Native call: mkl_dcsrmultd" );
        }
        mkl_dcsrmultd( &transa, &m, &n, &k, AVal, AColInd, ALoc, BVal, BColInd, BLoc, CVal, &ldc );
      }
    }

    /// <summary>
    /// Double-complex csrmultd; the dense result is written straight into c.
    /// </summary>
    public unsafe void csrmultd( char transa, int m, int n, int k,
      DoubleComplex[] a, int[] ja, int[] ia, DoubleComplex[] b, int[] jb, int[] ib,
      DoubleComplex[] c, int ldc )
    {
      fixed( DoubleComplex* AVal = &a[0], BVal = &b[0], CVal = &c[0] )
      fixed( int* AColInd = &ja[0], ALoc = &ia[0], BColInd = &jb[0], BLoc = &ib[0] )
      {
        if( NMathConfiguration.LogVerbose )
        {
          NMathConfiguration.Log( "Native call: mkl_zcsrmultd" );
        }
        mkl_zcsrmultd( &transa, &m, &n, &k, AVal, AColInd, ALoc, BVal, BColInd, BLoc, CVal, &ldc );
      }
    }

    #endregion

    #endregion

    #region Uscudns routines

    #region DDNSCSR
    /// <summary>
    /// This float overload calls mkl_sdnscsr to convert between the dense array adns and the CSR
    /// arrays acsr, aj and ai, and returns the native info value.
    /// </summary>
    public unsafe int ddnscsr( int[] job, int m, int n, float[] adns, int lda,
      float[] acsr, int[] aj, int[] ai )
    {
      // info starts at 0, and the native routine writes its status through the address passed in
      // the call.
      int info = 0;

      // job is pinned and its element pointer jb is passed directly, not the address of a local,
      // because the native job argument is an int array; job, aj, ai, adns and acsr each need at
      // least one element.
      fixed( int* jb = &job[0], jPtr = &aj[0], iPtr = &ai[0] )
      fixed( float* dnvalptr = &adns[0], csrvalptr = &acsr[0] )
      {
        if( NMathConfiguration.LogVerbose )
        {
          NMathConfiguration.Log( "Native call: mkl_sdnscsr" );
        }
        // m, n and lda are passed by address like all other scalars; which arrays are read and
        // which are written is decided by the job values inside the native routine.
        mkl_sdnscsr( jb, &m, &n, dnvalptr, &lda, csrvalptr, jPtr, iPtr, &info );

        return info;
      }
    }
    /// <summary>
    /// Double-precision overload of ddnscsr; same arguments and preconditions, calling mkl_ddnscsr.
    /// </summary>
    public unsafe int ddnscsr( int[] job, int m, int n, double[] adns, int lda,
      double[] acsr, int[] aj, int[] ai )
    {
      int info = 0;

      // Pinning is identical to the float overload, with adns and acsr as double arrays.
      fixed( int* jb = &job[0], jPtr = &aj[0], iPtr = &ai[0] )
      fixed( double* dnvalptr = &adns[0], csrvalptr = &acsr[0] )
      {
        if( NMathConfiguration.LogVerbose )
        {
          NMathConfiguration.Log( "Native call: mkl_ddnscsr" );
        }
        mkl_ddnscsr( jb, &m, &n, dnvalptr, &lda, csrvalptr, jPtr, iPtr, &info );

        // The native info value is returned as written; it starts at 0 before the call.
        return info;
      }
    }
    #endregion

    #endregion

    #endregion

    #endregion
  }
}
