using System;
using System.Runtime.InteropServices;
using System.Security;
using CenterSpace.NMath.Core;
using CenterSpace.NMath.Matrix;
using CenterSpace.NMath.Native;

namespace CenterSpace.NMath.Native
{
	internal class AssemblyInfoAttribute : Attribute
	{
		public AssemblyInfoAttribute( string str )
		{
		}
	}
}

namespace CenterSpace.NMath.Kernel
{
  /// <summary>
  /// Class containing PInvoke declerations for calls to the C-interface of the ARPACK library.
  /// </summary>
  [SuppressUnmanagedCodeSecurity]
  public class ArpackKernel : KernelBase, IArpackKernelContract
  {
    /// <summary>
    /// Name of the Arpack dll.
    /// </summary>
    public const string NMATH_ARPACK_DLL = "arpack_win32.dll";

    /// <summary>
    /// Used to drive Arpack's double precision Arnoldi iteration.
    /// </summary>
    [DllImport( NMATH_ARPACK_DLL, EntryPoint = "dnaupd_", CallingConvention = CallingConvention.Cdecl )]
    unsafe private static extern void _dnaupd_( int* ido, byte* bmat, int* n, byte* which, int* nev, double* tol, double* resid, int* ncv, double* v, int* ldv, int* iparam, int* ipntr, double* workd, double* workl, int* lworkl, int* info );

    /// <summary>
    /// Used to obtain the eigenvalues of a nonsymmetric eigenvalue problem
    /// obtained with _dnaupd_.
    /// </summary>
    [DllImport( NMATH_ARPACK_DLL, EntryPoint = "dneupd_", CallingConvention = CallingConvention.Cdecl )]
    unsafe private static extern void _dneupd_( int* rvec, byte* howmny, int* select, double* dr, double* di, double* z, int* ldz, double* sigmar, double* sigmai, double* workev, byte* bmat, int* n, byte* which, int* nev, double* tol, double* resid, int* ncv, double* v, int* ldv, int* iparam, int* ipntr, double* workd, double* workl, int* lworkl, int* ierr );

    /// <summary>
    /// Used to drive Arpack's double precision Lanczos iteration
    /// </summary>
    [DllImport( NMATH_ARPACK_DLL, EntryPoint = "dsaupd_", CallingConvention = CallingConvention.Cdecl )]
    unsafe private static extern void _dsaupd_( int* ido, byte* bmat, int* n, byte* which, int* nev, double* tol, double* resid, int* ncv, double* v, int* ldv, int* iparam, int* ipntr, double* workd, double* workl, int* lworkl, int* info );

    /// <summary>
    /// Used to obtain the eigenvalues of a symmetric eigenvalue problem
    /// obtained with _dsaupd_.
    /// </summary>
    [DllImport( NMATH_ARPACK_DLL, EntryPoint = "dseupd_", CallingConvention = CallingConvention.Cdecl )]
    unsafe private static extern void _dseupd_( int* rvec, byte* howmny, int* select, double* dr, double* z, int* ldz, double *sigma, byte *bmat, int* n, byte* which, int* nev, double* tol, double* resid, int* ncv, double* v, int* ldv, int* iparam, int* ipntr, double* workd, double* workl, int* lworkl, int* ierr );





    /// <summary>
    /// Compute a general set of eigenvalues (real and complex) and
    /// corresponding eigenvectors (corresponding to the complex eigenpairs
    /// will be scaled versions of the conjugate eigenvector) of an
    /// unsymmetric matrix A in the shift-invert mode.
    /// </summary>
    /// <param name="matrixOps">Matrix operations implementation, <see cref="IArnoldiShiftInvertOperations"/></param>
    /// <param name="numEigenvalues">Number of eigenvalues.</param>
    /// <param name="tolerance">Stopping criterion: the relative accuracy of the Ritz value
    /// is considered acceptable if BOUNDS(I) is less than or equal to TOLERANCE times ABS(Ritz_i), 
    /// where ABS(Ritz_i) is the magnitude when Ritz_i is complex.</param>
    /// <param name="ncv">Maximal size of the Arnoldi process. Can use zero for the ARPACK default.</param>
    /// <param name="maxIterations">Maximum number of Arnoldi update iterations.</param>
    /// <param name="computeEigenvectors">Whether or not to compute eigenvectors in addition to eigenvalues.</param>
    /// <param name="selectedEigenVectors">Array indicating which eigenvectors to compute.  Can be null.</param>
    /// <param name="which">Two-letter string specifying the spectrum region.</param>
    /// <param name="initialResiduals">An initial residual vector.  Can be null.</param>
    /// <returns>An <see cref="ArnoldiEigenvalueSolution"/> structure.</returns>
    public unsafe ArnoldiEigenvalueSolution ShiftInvertModeGeneral( IArnoldiShiftInvertOperations matrixOps, int numEigenvalues, double tolerance, int ncv, int maxIterations, bool computeEigenvectors, bool[] selectedEigenVectors, byte[] which, DoubleVector initialResiduals = null )
    {
      // Processing mode.
      int ido = 0;
      // 'G' makes ARPACK work in the B inner product, which the shift-invert mode 3 request below
      // relies on.
      byte bmat = Convert.ToByte( 'G' ); // Generalized Ax = lBx
      byte[] spectrumRegion = which;

      // Dimension of the eigenproblem.
      int n = matrixOps.ProblemSize;
      int nev = numEigenvalues;

      // At least nev + 1 and at most n.
      if ( ncv <= 0 )
        ncv = Math.Min( Math.Max( 2 * nev + 1, 20 ), n );

      // Arnoldi basis vectors.
      double[] v = new double[n * ncv];
      int ldv = n;

      // ipntr, workd, and workl are used to store input/output
      // and working space for Arnoldi.
      int[] ipntr = new int[14];
      // According to documentation:
      // ---->  The user should be cautious about using ipntr(12) to 
      //        ipntr(14) because they are used by the ARPACK
      //        eigenvalue subroutines.

      // Work arrays (3*ncv*(ncv+2) should be more than enough space)
      double[] workd = new double[3 * n];
      // For example ncv = 20 gives 3*20*22 = 1320 doubles.
      int lworkl = 3 * ncv * (ncv + 2);
      double[] workl = new double[lworkl];

      // Starting vector settings.
      int info = 0;
      // One element longer than n; only the first n are passed to or copied from the solver.
      double[] resid = new double[n + 1];
      if (initialResiduals != null)
      {
        // An empty vector is treated like null, so info stays 0 and ARPACK picks its own random
        // start.
        if (initialResiduals.Length > 0)
        {
          // length check
          if (initialResiduals.Length < n)
          {
            string msg = String.Format( "Invalid length for initial residuals vector. Expected {0}, found {1}", n, initialResiduals.Length );
            throw new InvalidArgumentException( msg );
          }
          // Nonzero info on entry tells dsaupd_ to start from resid; on return the same variable
          // carries the status.
          info = 1; // Use resid as the starting vector

          // Stride 1 means the values are contiguous from Offset, so one block copy is enough.
          if (initialResiduals.Stride == 1)
          {
            Array.Copy( initialResiduals.DataBlock.Data, initialResiduals.DataBlock.Offset, resid, 0, n );
          }
          else
          {
            for (int i = 0; i < n; ++i)
              resid[i] = initialResiduals[i];
          }
        }
      }

      // Iparams used in the reverse communication algorithm.
      // See Arpack documentation.
      int[] iupd = new int[11];
      // iparam is zero-based here, so iupd[0], iupd[2] and iupd[6] are ARPACK's IPARAM(1), (3) and
      // (7).
      iupd[0] = 1; // Exact shifts
      // On return this slot holds the number of update iterations actually taken.
      iupd[2] = maxIterations;
      iupd[6] = 3; // Shift invert mode 

      ArnoldiEigenvalueSolution result = new ArnoldiEigenvalueSolution();
      DoubleDataBlock dblock = null;
      DoubleVector xvec = null;
      DoubleVector yvec = new DoubleVector( n );
      DoubleVector tempi = new DoubleVector( n );

      // Iterate until ido says there is no more work to do.
      fixed (byte* pWhich = spectrumRegion)
      fixed (double* pWorkd = workd, pWorkl = workl, pV = v, pResid = resid)
      fixed (int* pIparam = iupd, pIpntr = ipntr)
      {
        do
        {
          _dsaupd_( &ido, &bmat, &n, pWhich, &nev, &tolerance, pResid, &ncv, pV, &ldv, pIparam, pIpntr, pWorkd, pWorkl, &lworkl, &info );

          switch (ido)
          {
            // ido -1 asks for y = OP*x with OP = inv(A - sigma*B)*B; this path forms B*x first,
            // then solves the shifted system.
            case -1:
              {
                // ARPACK pointers are one-based Fortran indices into workd, so one is subtracted
                // for the zero-based offset.
                dblock = new DoubleDataBlock( workd, ipntr[0] - 1 );
                xvec = new DoubleVector( dblock, n, 1 );
                matrixOps.MatrixVectorProduct( xvec, tempi );
                matrixOps.SolveShiftedSystem( tempi, yvec );
                // The result must be written back into workd at ipntr[1] before the next call, or
                // ARPACK continues with stale data.
                Array.Copy( yvec.DataBlock.Data, 0, workd, ipntr[1] - 1, n );
                break;
              }
            // ido 1 supplies B*x already at ipntr[2], so only the shifted solve is needed;
            // skipping the product here avoids a second B multiply.
            case 1:
              {
                dblock = new DoubleDataBlock( workd, ipntr[2] - 1 );
                xvec = new DoubleVector( dblock, n, 1 );
                matrixOps.SolveShiftedSystem( xvec, yvec );
                Array.Copy( yvec.DataBlock.Data, 0, workd, ipntr[1] - 1, n );
                break;
              }
            // ido 2 asks for y = B*x alone, which ARPACK uses for the B inner product.
            case 2:
              {
                dblock = new DoubleDataBlock( workd, ipntr[0] - 1 );
                xvec = new DoubleVector( dblock, n, 1 );
                matrixOps.MatrixVectorProduct( xvec, yvec );
                Array.Copy( yvec.DataBlock.Data, 0, workd, ipntr[1] - 1, n );
                break;
              }
            default:
              // Any value other than -1, 1, 2 or 99 would leave the loop waiting on a request it
              // cannot serve, so it throws.
              if (ido != 99)
                throw new NMathException( "Invalid ido number in ARPACK RCI." );
              break;
          }
        }
        while (ido != 99);
      }

      // Saved before dseupd_ reuses info, so a failure in the iteration is not overwritten.
      int dsaupdInfo = info;

      // Copy results from Arpack work arrays into an
      // ArnoldiEigenvalueSolution structure.
      result.ArnoldiUpdateIterations = iupd[2];
      // iparam(5) holds the count of converged Ritz values after dsaupd_.
      result.NumCovergedRitzValues = iupd[4];

      // Additional args used in call to dseupd_.
      // See Arpack documentation.
      int rvec = computeEigenvectors ? 1 : 0;
      // howmny 'S' uses select; an empty array falls back to 'A', all vectors.
      bool computeSelected = selectedEigenVectors != null && selectedEigenVectors.Length > 0;
      byte howmny = computeSelected ? Convert.ToByte( 'S' ) : Convert.ToByte( 'A' );
      // Sized to ncv because dseupd_ also uses select as workspace.
      int[] select = new int[ncv];

      // copy selected eigenvalues first
      if (selectedEigenVectors != null)
      {
        // A length other than numEigenvalues leaves select all zero while howmny may still be 'S'.
        if (selectedEigenVectors.Length == numEigenvalues)
        {
          for (int i = 0; i < numEigenvalues; ++i)
            select[i] = (selectedEigenVectors[i] ? 1 : 0);
        }
      }

      // d receives the nev Ritz values; only the first nev are copied out.
      double[] d = new double[nev + 1];
      int ldz = n;
      double sigma = matrixOps.Sigma;

      // Call Arpack dseupd_ to determine Ritz values and
      // corresponding Ritz vectors corresponding to the solution of the
      // symmetric eigenproblem using the results passed from
      // the previous call to dsaupd_().
      fixed (byte* pWhich = spectrumRegion)
      fixed (double* pWorkd = workd, pWorkl = workl, pV = v, pResid = resid, pD = d, pZ = v)
      fixed (int* pIparam = iupd, pIpntr = ipntr, pSelect = select)
      {
        // z aliases v, so eigenvectors overwrite the first nev columns of the Arnoldi basis in
        // place.
        _dseupd_( &rvec, &howmny, pSelect, pD, pZ, &ldz, &sigma, &bmat, &n, pWhich, &nev, &tolerance, pResid, &ncv, pV, &ldv, pIparam, pIpntr, pWorkd, pWorkl, &lworkl, &info );
      }

      int dseupdInfo = info;

      double[] dtemp = new double[nev];
      Array.Copy( d, 0, dtemp, 0, nev );
      DoubleDataBlock eigenvaluesBlock = new DoubleDataBlock( dtemp, 0 );
      result.Eigenvalues = new DoubleVector( eigenvaluesBlock, nev, 1 );

      double[] dday = new double[n];
      Array.Copy( resid, dday, n );
      DoubleDataBlock residualBlock = new DoubleDataBlock( dday, 0 );
      result.Residuals = new DoubleVector( residualBlock, n, 1 );

      if (computeEigenvectors)
      {
        // Reads the first n*nev entries of v column-major, matching ldz = n.
        result.Eigenvectors = new DoubleMatrix( n, nev, v, StorageType.ColumnMajor );
        result.EigenvectorsComputed = true;
      }
      else
        result.EigenvectorsComputed = false;

      // A nonzero iteration status takes precedence over the extraction status.
      if (dsaupdInfo != 0)
        result.Info = dsaupdInfo;
      else
        result.Info = dseupdInfo;

      return result;
    }
  }
}
