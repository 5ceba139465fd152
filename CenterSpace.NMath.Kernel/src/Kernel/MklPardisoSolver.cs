/*
 * Wraps the native PARDISO sparse direct solver for single and double precision, in real and
 * complex forms. A caller factors a sparse matrix (n, a, ia, ja) with Factor and then calls Solve
 * for one or more right-hand sides. Each public overload pins its managed arrays and passes raw
 * pointers to one of four private helpers, which call the native routine with a phase code: 11 and
 * 22 to factor, 33 to solve. Between calls the instance keeps the solver handle _pt, the parameter
 * array _iparm and the equation count. The finalizer uses these to release the native memory with
 * phase -1.
 */
using System;
using System.Runtime.InteropServices;
using CenterSpace.NMath.Core;
using CenterSpace.NMath.Matrix;

namespace CenterSpace.NMath.Kernel
{
  /// <summary>
  /// Each instance owns one native solver handle, so a factorization and the solves that use it
  /// must go through the same object.
  /// </summary>
  public class MklPardisoSolver : KernelBase, IMklPardisoSolverKernel
  {
    #region IntelPardiso Members

    /*************/
    /* CONSTANTS */
    /*************/

    private const int MklPardisoParameterSize = 64;

    /*************/
    /* VARIABLES */
    /*************/
    private int[] _iparm;
    /// <summary>
    /// Opaque handle that the native library fills on the first call and reads on later ones; it
    /// starts all zero and must stay unchanged between phases for the stored factorization to be
    /// found.
    /// </summary>
    private IntPtr[] _pt;
    /// <summary>
    /// Holds one factorization at most, and _mnum picks that single factorization (number 1) for
    /// every phase.
    /// </summary>
    private int _maxfct;
    private int _mnum;
    private int _msglvl;
    /// <summary>
    /// Matrix type code, passed unchanged on every phase call, including the release call in the
    /// finalizer.
    /// </summary>
    private int _matrixType;

    /// <summary>
    /// Every argument is a pointer, so each scalar is copied to a local before its address is
    /// taken.
    /// </summary>
    [DllImport( "nmath_native_x86.dll", EntryPoint = "pardiso_", CallingConvention = CallingConvention.Cdecl )]
    private static extern unsafe void _pardiso( IntPtr* pt, int* maxfct, int* mnum, int* mtype, int* phase,
      int* n, void* a, int* ia, int* ja, int* perm, int* nrhs, int* iparm, int* msglvl,
      void* b, void* x, int* error );

    /**********************/
    /* INIT and FINALIZE  */
    /**********************/

    public MklPardisoSolver() { }

    /// <summary>
    /// Both arrays are created here; an instance built with the parameterless constructor keeps a
    /// null _pt, so its finalizer skips the release call.
    /// </summary>
    public MklPardisoSolver( int msgLevel, int matrixType )
    {
      _maxfct = 1;
      _mnum = 1;
      _msglvl = msgLevel;
      _matrixType = matrixType;

      // The handle array is sized the same as iparm, at 64 entries.
      _iparm = new int[MklPardisoParameterSize];
      _pt = new IntPtr[MklPardisoParameterSize];

      // Sets every handle slot to zero, which the native routine reads as a new, empty solver.
      for ( int i = 0; i < MklPardisoParameterSize; ++i )
      {
        _pt[i] = new IntPtr();
        _iparm[i] = 0;
      }

      /* -------------------*/
      /* INIT PARAMETERS    */
      /* -------------------*/
      _iparm[0] = 0;
    }

    /// <summary>
    /// Factory form: each call returns a new instance with its own handle, separate from this one.
    /// </summary>
    public IMklPardisoSolverKernel GetInstance( int msgLevel, int matrixType )
    {
      return new MklPardisoSolver( msgLevel, matrixType );
    }

    /// <summary>
    /// Runs on the finalizer thread and frees the native memory held by the handle; _numEquations
    /// is whatever the last Factor or Solve stored, or 0 if neither ran.
    /// </summary>
    ~MklPardisoSolver()
    {
      // Skips instances made with the parameterless constructor, whose _pt and _iparm are null.
      if ( _pt != null && _pt.Length > 0 )
      {
        unsafe
        {
          // Pins both arrays so the native call gets stable addresses, since the garbage collector
          // cannot move them while fixed.
          fixed ( IntPtr* pt = &_pt[0] )
          fixed ( int* iparm = &_iparm[0] )
          {
            int error = 0;
            /* -------------------------------------------------------------------- */
            /* .. Termination and release of memory. */
            /* -------------------------------------------------------------------- */
            int intDummy;
            double doubleDummy;
            int nrhs = 1;
            int phase = -1; /* Release internal memory. */
            // Fields cannot have their address taken without pinning, so each is copied to a stack
            // local first.
            int numEquations = _numEquations;
            int maxfct = _maxfct;
            int mnum = _mnum;
            int mtype = _matrixType;
            int msglvl = _msglvl;

            if ( NMathConfiguration.LogVerbose )
              NMathConfiguration.Log( "Native call: pardiso_" );

            // The matrix, permutation and vector slots are not read when releasing memory, so
            // addresses of dummy locals fill them; the error code is ignored.
            _pardiso( pt, &maxfct, &mnum, &mtype, &phase, &numEquations, &doubleDummy, &intDummy, &intDummy,
              &intDummy, &nrhs, iparm, &msglvl, &doubleDummy, &doubleDummy, &error );
          }
        }
      }
    }

    #endregion

    #region Factorization

    /// <summary>
    /// Returns the native error code, 0 on success. An empty a, ia or ja makes &amp;x[0] throw
    /// before the native call, and a null array throws as well.
    /// </summary>
    public int Factor( int numEquations, Single[] a, Int32[] ia, Int32[] ja )
    {
      // Kept for the release call in the finalizer.
      _numEquations = numEquations;

      unsafe
      {
        fixed ( float* c = &a[0] )
        fixed ( int* inRowIndex_r = &ia[0] )
        fixed ( int* inColIndex_r = &ja[0] )
        {
          // The float and int pointers stay pinned only inside this block, which lasts until the
          // helper returns.
          int fact = _pardisoFactor( numEquations, c, inRowIndex_r, inColIndex_r );

          return fact;
        }
      }
    }

    /// <summary>
    /// Complex single-precision overload; it goes through the same float helper as the real
    /// overload.
    /// </summary>
    public int Factor( int numEquations, FloatComplex[] a, Int32[] ia, Int32[] ja )
    {
      _numEquations = numEquations;

      unsafe
      {
        fixed ( FloatComplex* inComplex_r = &a[0] )
        fixed ( int* inRowIndex_r = &ia[0] )
        fixed ( int* inColIndex_r = &ja[0] )
        {
          FloatComplex* inComplex = inComplex_r;
          // The helper takes float*, so the complex pointer is reinterpreted as a pointer to
          // floats at the same address.
          float* c = (float*)inComplex;
          int* inRowIndex = inRowIndex_r;
          int* inColIndex = inColIndex_r;
          int fact = _pardisoFactor( numEquations, c, inRowIndex, inColIndex );
          return fact;
        }
      }
    }

    /// <summary>
    /// Single-precision factor: symbolic analysis (phase 11), then numerical factorization (phase
    /// 22), both on the same handle.
    /// </summary>
    unsafe int _pardisoFactor( int numEquations, float* c, int* ia, int* ja )
    {
      // Clears all 64 parameters first, so settings from an earlier call do not carry over.
      for ( int i = 0; i < _iparm.Length; ++i )
        _iparm[i] = 0;

      // With iparm[0] = 1, the native routine takes entries 1 to 63 from this array; zero entries
      // select default behaviour where the library defines it that way.
      _iparm[0] = 1; /* Solver default parameters overriden with provided by iparm */
      _iparm[27] = 1; // single precision

      fixed ( IntPtr* pt = &_pt[0] )
      fixed ( int* iparm = &_iparm[0] )
      {
        int nrhs = 1;
        int error = 0;
        int idum;
        float ddum;
        // Copies to locals so their addresses can be passed; the fields are not pinned.
        int maxfct = _maxfct;
        int mnum = _mnum;
        int mtype = _matrixType;
        int msglvl = _msglvl;

        /*****************/
        /* PHASE 11      */
        /*****************/

        if ( NMathConfiguration.LogVerbose )
          NMathConfiguration.Log( "Native call: pardiso_" );

        /* .. Reordering and Symbolic Factorization. This step also allocates all memory that is necessary for the factorization. */
        int phase = 11;
        // Permutation and vector slots are unused in this phase, so dummy addresses fill them.
        _pardiso( pt, &maxfct, &mnum, &mtype, &phase, &numEquations, c, ia, ja,
          &idum, &nrhs, iparm, &msglvl, &ddum, &ddum, &error );

        // A nonzero code from analysis stops the method here, so numerical factorization never
        // runs on a failed analysis.
        if ( error != 0 )
          return error;

        /****************/
        /* PHASE 22     */
        /****************/
        phase = 22; // Factor

        if ( NMathConfiguration.LogVerbose )
          NMathConfiguration.Log( "Native call: pardiso_" );

        // Sets the single-precision flag again just before the numerical phase.
        _iparm[27] = 1;
        /* .. Numerical Factorization. */
        _pardiso( pt, &maxfct, &mnum, &mtype, &phase, &numEquations, c, ia, ja,
          &idum, &nrhs, iparm, &msglvl, &ddum, &ddum, &error );

        // Returns the numerical-factorization code; 0 means the handle now holds a factorization
        // for later solves.
        return error;
      }
    }

    /// <summary>
    /// Double-precision overload; it pins a and the index arrays and returns the helper's error
    /// code unchanged.
    /// </summary>
    public int Factor( int numEquations, Double[] a, Int32[] ia, Int32[] ja )
    {
      _numEquations = numEquations;

      unsafe
      {
        fixed ( double* c = &a[0] )
        fixed ( int* inRowIndex_r = &ia[0] )
        fixed ( int* inColIndex_r = &ja[0] )
        {
          return _pardisoFactor( numEquations, c, inRowIndex_r, inColIndex_r );
        }
      }
    }

    /// <summary>
    /// Complex double-precision overload, sharing the double helper with the real overload.
    /// </summary>
    public int Factor( int numEquations, DoubleComplex[] a, Int32[] ia, Int32[] ja )
    {
      _numEquations = numEquations;

      unsafe
      {
        fixed ( DoubleComplex* inComplex_r = &a[0] )
        fixed ( int* inRowIndex_r = &ia[0] )
        fixed ( int* inColIndex_r = &ja[0] )
        {
          DoubleComplex* inComplex = inComplex_r;
          // Reinterpreted to double* at the same address so the shared double helper can take it.
          double* c = (double*)inComplex;
          int* inRowIndex = inRowIndex_r;
          int* inColIndex = inColIndex_r;
          int status = _pardisoFactor( numEquations, c, inRowIndex, inColIndex );
          return status;
        }
      }
    }

    /// <summary>
    /// Double-precision factor clears the precision flag in entry 27 and otherwise leaves iparm as
    /// the constructor or the last call set it.
    /// </summary>
    unsafe int _pardisoFactor( int numEquations, double* c, int* ia, int* ja )
    {
      _iparm[27] = 0; // double precision
      fixed ( IntPtr* pt = &_pt[0] )
      fixed ( int* iparm = &_iparm[0] )
      {
        /*****************/
        /* PHASE 11      */
        /*****************/
        int nrhs = 1;
        int error = 0;
        int idum;
        double ddum;
        int maxfct = _maxfct;
        int mnum = _mnum;
        int mtype = _matrixType;
        int msglvl = _msglvl;
        if ( NMathConfiguration.LogVerbose )
          NMathConfiguration.Log( "Native call: pardiso_" );
        /* .. Reordering and Symbolic Factorization. This step also allocates all memory that is necessary for the factorization. */
        int phase = 11;
        // Same analysis call as the single-precision path, but c points to doubles and flag 27 is
        // 0.
        _pardiso( pt, &maxfct, &mnum, &mtype, &phase, &numEquations, c, ia, ja,
          &idum, &nrhs, iparm, &msglvl, &ddum, &ddum, &error );

        // Analysis failure returns at once, as in the single-precision path.
        if ( error != 0 )
          return error;

        /****************/
        /* PHASE 22     */
        /****************/
        phase = 22; // Factor
        if ( NMathConfiguration.LogVerbose )
          NMathConfiguration.Log( "Native call: pardiso_" );

        /* .. Numerical Factorization. */
        _pardiso( pt, &maxfct, &mnum, &mtype, &phase, &numEquations, c, ia, ja,
            &idum, &nrhs, iparm, &msglvl, &ddum, &ddum, &error );

        // 0 means success; any other value is the native error code from factorization.
        return error;
      }
    }

    #endregion

    #region Single

    /// <summary>
    /// Solves with the factorization already in the handle; soln receives the result and rhs is
    /// passed as the input vectors. nrhs tells the native side how many vectors rhs and soln hold.
    /// </summary>
    public int Solve( int numEquations, float[] a, int[] ia, int[] ja, int nrhs, float[] rhs, float[] soln )
    {
      _numEquations = numEquations;
      unsafe
      {
        // Five arrays are pinned together; each must have at least one element, or &x[0] throws.
        fixed ( float* c = &a[0] )
        fixed ( float* rhsf = &rhs[0] )
        fixed ( float* solnf = &soln[0] )
        fixed ( int* inRowIndex_r = &ia[0] )
        fixed ( int* inColIndex_r = &ja[0] )
        {
          int status = _pardisoSolve( numEquations, c, inRowIndex_r, inColIndex_r, nrhs,
            rhsf, solnf );

          return status;
        }
      }
    }

    /// <summary>
    /// The DataBlock variant pins rhs.Data at rhs.Offset, so the native side reads the right-hand
    /// sides from that element onward.
    /// </summary>
    public int Solve( int numEquations, Single[] a, Int32[] ia, Int32[] ja, Int32 nrhs,
      FloatDataBlock rhs, Single[] soln )
    {
      _numEquations = numEquations;
      unsafe
      {
        fixed ( float* c = &a[0] )
        fixed ( float* rhsf = &rhs.Data[rhs.Offset] )
        fixed ( float* solnf = &soln[0] )
        fixed ( int* inRowIndex_r = &ia[0] )
        fixed ( int* inColIndex_r = &ja[0] )
        {
          int status = _pardisoSolve( numEquations, c, inRowIndex_r, inColIndex_r, nrhs,
            rhsf, solnf );

          return status;
        }
      }
    }

    /// <summary>
    /// Complex single-precision solve; all three complex arrays are reinterpreted as float pointers
    /// for the shared helper.
    /// </summary>
    public int Solve( Int32 numEquations, FloatComplex[] a, Int32[] ia, Int32[] ja, Int32 nrhs,
      FloatComplex[] rhs, FloatComplex[] soln )
    {
      _numEquations = numEquations;

      unsafe
      {
        fixed ( FloatComplex* inComplex_r = &a[0] )
        fixed ( FloatComplex* rhsCIn_r = &rhs[0] )
        fixed ( FloatComplex* solnCOut_r = &soln[0] )
        fixed ( int* inRowIndex_r = &ia[0] )
        fixed ( int* inColIndex_r = &ja[0] )
        {
          FloatComplex* inComplex = inComplex_r;
          FloatComplex* rhsCIn = rhsCIn_r;
          FloatComplex* solnCOut = solnCOut_r;

          // The reinterpret keeps the address; only the pointer type changes to match the helper.
          float* c = (float*)inComplex;
          float* rhsf = (float*)rhsCIn;
          float* solnf = (float*)solnCOut;

          int status = _pardisoSolve( numEquations, c, inRowIndex_r, inColIndex_r, nrhs, rhsf, solnf );

          return status;
        }
      }
    }

    /// <summary>
    /// Combines the complex reinterpret with the DataBlock offset; the rhs pointer starts at
    /// rhs.Data[rhs.Offset].
    /// </summary>
    public int Solve( Int32 numEquations, FloatComplex[] a,
      Int32[] ia, Int32[] ja, Int32 nrhs, FloatComplexDataBlock rhs, FloatComplex[] soln )
    {
      _numEquations = numEquations;

      unsafe
      {
        fixed ( FloatComplex* inComplex = &a[0] )
        fixed ( FloatComplex* rhsCIn = &rhs.Data[rhs.Offset] )
        fixed ( FloatComplex* solnCOut = &soln[0] )
        fixed ( int* inRowIndex_r = &ia[0] )
        fixed ( int* inColIndex_r = &ja[0] )
        {
          // Pinned complex pointers are cast straight to float*, without the intermediate locals
          // the array overload uses.
          float* c = (float*)inComplex;
          float* rhsf = (float*)rhsCIn;
          float* solnf = (float*)solnCOut;

          int status = _pardisoSolve( numEquations, c, inRowIndex_r, inColIndex_r, nrhs,
            rhsf, solnf );

          return status;
        }
      }
    }

    /// <summary>
    /// Single-precision solve (phase 33); it relies on the factorization that an earlier
    /// single-precision Factor left in the handle.
    /// </summary>
    unsafe int _pardisoSolve( int numEquations, float* c, int* ia, int* ja, int nrhs,
      float* rhsf, float* solnf )
    {
      // Resets iparm to the same settings the single-precision factor used, so solve settings
      // match the factorization.
      for ( int i = 0; i < _iparm.Length; ++i )
        _iparm[i] = 0;

      _iparm[0] = 1; /* Solver default parameters overriden with provided by iparm */
      _iparm[27] = 1;

      /* -------------------------------------------------------------------- */
      /* .. pardiso_solve() */
      /* -------------------------------------------------------------------- */
      /*****************/
      /* PHASE 33      */
      /*****************/
      fixed ( IntPtr* pt = &_pt[0] )
      fixed ( int* iparm = &_iparm[0] )
      {
        // Copied to locals so their addresses can be passed.
        int maxfct = _maxfct;
        int mnum = _mnum;
        int mtype = _matrixType;
        int msglvl = _msglvl;
        int idum;
        int error = 0;
        int phase = 33; // Solve

        if ( NMathConfiguration.LogVerbose )
          NMathConfiguration.Log( "Native call: pardiso_" );

        // Only here are real rhs and solution pointers passed; the permutation slot still gets a
        // dummy address.
        _pardiso( pt, &maxfct, &mnum, &mtype, &phase, &numEquations,
          c, ia, ja, &idum, &nrhs, iparm, &msglvl,
          rhsf, solnf, &error );

        // Returns the solve error code; 0 means soln holds the result.
        return error;
      }
    }

    #endregion

    #region Double

    /// <summary>
    /// Double-precision solve over plain arrays; it needs an earlier double-precision Factor on
    /// this instance.
    /// </summary>
    public int Solve( int numEquations, double[] a,
      Int32[] ia, Int32[] ja, Int32 nrhs, double[] rhs, double[] soln )
    {
      _numEquations = numEquations;

      unsafe
      {
        fixed ( double* c = &a[0] )
        fixed ( double* rhsf = &rhs[0] )
        fixed ( double* solnf = &soln[0] )
        fixed ( int* inRowIndex_r = &ia[0] )
        fixed ( int* inColIndex_r = &ja[0] )
        {
          int status = _pardisoSolve( numEquations, c, inRowIndex_r, inColIndex_r, nrhs,
            rhsf, solnf );

          return status;
        }
      }
    }

    /// <summary>
    /// Like the array overload, but the right-hand sides start at rhs.Data[rhs.Offset].
    /// </summary>
    public int Solve( Int32 numEquations, Double[] a, Int32[] ia,
      Int32[] ja, Int32 nrhs, DoubleDataBlock rhs, Double[] soln )
    {
      _numEquations = numEquations;

      unsafe
      {
        fixed ( double* c = &a[0] )
        fixed ( double* rhsf = &rhs.Data[rhs.Offset] )
        fixed ( double* solnf = &soln[0] )
        fixed ( int* inRowIndex_r = &ia[0] )
        fixed ( int* inColIndex_r = &ja[0] )
        {
          int status = _pardisoSolve( numEquations, c, inRowIndex_r, inColIndex_r, nrhs,
            rhsf, solnf );
          return status;
        }
      }
    }

    /// <summary>
    /// Complex double-precision solve through the shared double helper.
    /// </summary>
    public int Solve( Int32 numEquations, DoubleComplex[] a,
      Int32[] ia, Int32[] ja, Int32 nrhs, DoubleComplex[] rhs, DoubleComplex[] soln )
    {
      _numEquations = numEquations;

      unsafe
      {
        fixed ( DoubleComplex* inComplex_r = &a[0] )
        fixed ( DoubleComplex* rhsCIn_r = &rhs[0] )
        fixed ( DoubleComplex* solnCOut_r = &soln[0] )
        fixed ( int* inRowIndex_r = &ia[0] )
        fixed ( int* inColIndex_r = &ja[0] )
        {
          DoubleComplex* inComplex = inComplex_r;
          DoubleComplex* rhsCIn = rhsCIn_r;
          DoubleComplex* solnCOut = solnCOut_r;

          double* c = (double*)inComplex;
          double* rhsf = (double*)rhsCIn;
          double* solnf = (double*)solnCOut;

          int status = _pardisoSolve( numEquations, c, inRowIndex_r, inColIndex_r, nrhs, rhsf, solnf );

          return status;
        }
      }
    }

    /// <summary>
    /// Complex double-precision solve with an offset DataBlock for the right-hand sides.
    /// </summary>
    public int Solve( int numEquations, DoubleComplex[] a,
      Int32[] ia, Int32[] ja, Int32 nrhs, DoubleComplexDataBlock rhs, DoubleComplex[] soln )
    {
      _numEquations = numEquations;

      unsafe
      {
        fixed ( DoubleComplex* inComplex = &a[0] )
        fixed ( DoubleComplex* rhsCIn = &rhs.Data[rhs.Offset] )
        fixed ( DoubleComplex* solnCOut = &soln[0] )
        fixed ( int* inRowIndex_r = &ia[0] )
        fixed ( int* inColIndex_r = &ja[0] )
        {
          double* c = (double*)inComplex;
          double* rhsf = (double*)rhsCIn;
          double* solnf = (double*)solnCOut;

          int status = _pardisoSolve( numEquations, c, inRowIndex_r, inColIndex_r, nrhs,
           rhsf, solnf );

          return status;
        }
      }
    }

    /// <summary>
    /// Double-precision solve clears only the precision flag in entry 27, so the other settings are
    /// those the last factor or solve on this instance left in place.
    /// </summary>
    unsafe int _pardisoSolve( int numEquations, double* c, int* ia, int* ja, int nrhs,
      double* rhsf, double* solnf )
    {
      // Unlike the single-precision solve, the other 63 entries are not reset, so entry 0 stays 0
      // if no single-precision call has run since construction.
      _iparm[27] = 0; // double precision
      fixed ( IntPtr* pt = &_pt[0] )
      fixed ( int* iparm = &_iparm[0] )
      {
        /*****************/
        /* PHASE 33      */
        /*****************/
        int maxfct = _maxfct;
        int mnum = _mnum;
        int mtype = _matrixType;
        int msglvl = _msglvl;
        int idum;
        int error = 0;
        int phase = 33;
        if ( NMathConfiguration.LogVerbose )
          NMathConfiguration.Log( "Native call: pardiso_" );
        // Phase 33 with real rhs and solution pointers; the handle must hold a factorization of
        // this matrix.
        _pardiso( pt, &maxfct, &mnum, &mtype, &phase, &numEquations,
          c, ia, ja, &idum, &nrhs, iparm, &msglvl,
          rhsf, solnf, &error );
        // The native error code is passed back unchanged.
        return error;
      }
    }

    #endregion
    #region IntPtrSize Members

    /// <summary>
    /// Set by every Factor and Solve; the finalizer passes it to the release call.
    /// </summary>
    private int _numEquations;

    #endregion
  }
}
