using System;
using CenterSpace.NMath.Core;
using CenterSpace.NMath.Analysis;
using System.Runtime.InteropServices;
using System.Security;

namespace CenterSpace.NMath.Kernel
{

#if USE_UNSAFE_CODE
  [SuppressUnmanagedCodeSecurity]
  public class TrustRegionKernel : KernelBase, ITrustRegionKernel
  {
    [DllImport("nmath_native_x86.dll", CallingConvention = CallingConvention.Cdecl)]
    
    extern
    unsafe
    static
    int dtrnlsp_init_(ref System.IntPtr dtrnlsp,
    ref int n,
    ref int m,
    double* x,
    double* eps,
    ref int max_iterations,
    ref int max_trial_step_iterations,
    ref double initial_step_bound);

    [DllImport("nmath_native_x86.dll", CallingConvention = CallingConvention.Cdecl)]
    extern
    unsafe
    static
    int dtrnlsp_check_(ref System.IntPtr dtrnlsp,
    ref int n,
    ref int m,
    double* x,
    double* fx,
    double* eps,
    int* stop_criterion);

    [DllImport("nmath_native_x86.dll", CallingConvention = CallingConvention.Cdecl)]
    extern
    unsafe
    static
    int dtrnlsp_solve_(ref System.IntPtr dtrnlsp,
    double* fx,
    double* jacx,
    ref int request);

    [DllImport("nmath_native_x86.dll", CallingConvention = CallingConvention.Cdecl)]
    extern
    static
    int dtrnlsp_get_(ref System.IntPtr dtrnlsp,
    ref int num_iterations,
    ref int stop_criterion,
    ref double initial_residual,
    ref double final_residual);

    [DllImport("nmath_native_x86.dll", CallingConvention = CallingConvention.Cdecl)]
    extern
    static
    int dtrnlsp_delete_(ref System.IntPtr dtrnlsp);

    [DllImport("nmath_native_x86.dll", CallingConvention = CallingConvention.Cdecl)]
    extern
    unsafe
    static
    int dtrnlspbc_init_(ref System.IntPtr dtrnlspbc,
    ref int n,
    ref int m,
    double* x,
    double* xl,
    double* xu,
    double* eps,
    ref int max_iterations,
    ref int max_trial_step_iterations,
    ref double initial_step_bound);

    [DllImport("nmath_native_x86.dll", CallingConvention = CallingConvention.Cdecl)]
    extern
    unsafe
    static
    int dtrnlspbc_check_(ref System.IntPtr dtrnlspbc,
    ref int n,
    ref int m,
    double* x,
    double* fx,
    double* xl,
    double* xu,
    double* eps,
    int* stop_criterion);

    [DllImport("nmath_native_x86.dll", CallingConvention = CallingConvention.Cdecl)]
    extern
    unsafe
    static
    int dtrnlspbc_solve_(ref System.IntPtr dtrnlspbc,
    double* fx,
    double* jacx,
    ref int request);

    [DllImport("nmath_native_x86.dll", CallingConvention = CallingConvention.Cdecl)]
    extern
    static
    int dtrnlspbc_get_(ref System.IntPtr dtrnlspbc,
    ref int num_iterations,
    ref int stop_criterion,
    ref double initial_residual,
    ref double final_residual);

    [DllImport("nmath_native_x86.dll", CallingConvention = CallingConvention.Cdecl)]
    extern
    static
    int dtrnlspbc_delete_(ref System.IntPtr dtrnlspbc);

    [DllImport("nmath_native_x86.dll", CallingConvention = CallingConvention.Cdecl)]
    extern
    unsafe
    static
    int djacobi_init_(ref System.IntPtr djacobi,
    ref int n,
    ref int m,
    double* x,
    double* jac_x,
    ref double eps);

    [DllImport("nmath_native_x86.dll", CallingConvention = CallingConvention.Cdecl)]
    extern
    unsafe
    static
    int djacobi_solve_(ref System.IntPtr djacobi,
    double* fx,
    double* fj,
    ref int request);

    [DllImport("nmath_native_x86.dll", CallingConvention = CallingConvention.Cdecl)]
    extern
    static
    int djacobi_delete_(ref System.IntPtr djacobi);


    static int OK = 1501;

    public void Solve
    (
      int n,
      int m,
      TrustRegionFunction objective_function,
      double[] x,
      int xOffset,
      TrustRegionFunction jacobian_function,
      double[] eps,
      int max_iterations,
      int max_trial_step_iterations,
      double initial_step_bound,
      ref int num_iterations,
      ref int stop_criterion,
      ref double initial_residual,
      ref double final_residual
    )
    {
      double[] fx = new double[m];
      double[] jacx = new double[m * n];
      System.IntPtr p_dtrnlsp = new System.IntPtr();

      unsafe
      {
        fixed(
          double* p_x = &x[xOffset], 
          p_eps = eps, 
          p_fx = fx, 
          p_jacx = jacx
        )
        {
          if(NMathConfiguration.LogVerbose) NMathConfiguration.Log("Native call: dtrnlsp_init");
          int result = dtrnlsp_init_
            ( ref p_dtrnlsp,
            ref n,
            ref m,
            p_x,
            p_eps,
            ref max_iterations,
            ref max_trial_step_iterations, ref initial_step_bound );
          if(result != OK)
            throw new System.Exception(String.Format("Error in dtrnlsp_init. Result = {0}.", result));

          try
          {
            int request = 0;
            while (true)
            {
              if(NMathConfiguration.LogVerbose) NMathConfiguration.Log("Native call: dtrnlsp_solve");
              if( dtrnlsp_solve_( ref p_dtrnlsp, p_fx, p_jacx, ref request ) != OK)
                throw new System.Exception("Error in dtrnlsp_solve");

              if (request == -1 ||
                request == -2 ||
                request == -3 ||
                request == -4 ||
                request == -5 ||
                request == -6)
              {
                break;
              }
              else if (request == 1) // evaluate function
              {
                double[] fr = objective_function( x );
                System.Array.Copy( fr, fx, fx.Length );
              }
              else if (request == 2)  // evaluate jacobian
              {
                if (jacobian_function != null)
                {
                  double[] jac = jacobian_function( x );
                  System.Array.Copy( jac, jacx, jacx.Length );
                }
                else
                {
                  double[] xs = new double[n];
                  System.Array.Copy( x, xOffset, xs, 0, n );
                  ComputeJacobian( n, m, delegate( double[] v ) { System.Array.Copy( v, 0, x, xOffset, n ); return objective_function( x ); }, (double[])xs.Clone(), ref jacx, eps[0] );
                  System.Array.Copy( xs, 0, x, xOffset, n );
                }
              }
            }

            if(NMathConfiguration.LogVerbose) NMathConfiguration.Log("Native call: dtrnlsp_get");
            result = dtrnlsp_get_(ref p_dtrnlsp, ref num_iterations, 
              ref stop_criterion, ref initial_residual, ref final_residual);
            if(result != OK)
              throw new System.Exception("Error in dtrnlsp_get");
          }
          finally
          {
            if(NMathConfiguration.LogVerbose) NMathConfiguration.Log("Native call: dtrnlsp_delete");
            if( dtrnlsp_delete_(ref p_dtrnlsp) != OK )
              throw new System.Exception("Error in dtrnlsp_delete");
          }
        }
      }
    }

    public void SolveWithBoundaryContraints
    (
      int n,
      int m,
      TrustRegionFunction objective_function,
      double[] x,
      double[] lower_bounds,
      double[] upper_bounds,
      TrustRegionFunction jacobian_function,
      double[] eps,
      int max_iterations,
      int max_trial_step_iterations,
      double initial_step_bound,
      ref int num_iterations,
      ref int stop_criterion,
      ref double initial_residual,
      ref double final_residual
    )
    {
      double[] fx = new double[m];
      double[] jacx = new double[m * n];
      System.IntPtr p_dtrnlspbc = new System.IntPtr();

      unsafe
      {
        fixed(
          double* p_x = x, 
          p_xl = lower_bounds, 
          p_xu = upper_bounds, 
          p_eps = eps, 
          p_fx = fx, 
          p_jacx = jacx
        )
        {

          if(NMathConfiguration.LogVerbose) NMathConfiguration.Log("Native call: dtrnlspbc_init");
          if(dtrnlspbc_init_( ref p_dtrnlspbc, ref n, ref m, p_x, p_xl, p_xu, p_eps, ref max_iterations, 
            ref max_trial_step_iterations, ref initial_step_bound) != OK)
            throw new System.Exception("Error in dtrnlspbc_init");

          try
          {
            int request = 0;
            while (true)
            {
              if(NMathConfiguration.LogVerbose) NMathConfiguration.Log("Native call: dtrnlspbc_solve");
              if( dtrnlspbc_solve_(ref p_dtrnlspbc, p_fx, p_jacx, ref request) != OK)
                throw new System.Exception("Error in dtrnlspbc_solve");

              if(request == -1 || request == -2 || request == -3 || request == -4 || 
                request == -5 || request == -6)
              {
                break;
              }
              else if (request == 1)
              {
                double[] fr = objective_function( x );
                System.Array.Copy( fr, fx, fx.Length );
              }
              else if (request == 2)
              {
                if (jacobian_function != null)
                {
                  double[] jac = jacobian_function( x );
                  System.Array.Copy( jac, jacx, jacx.Length );
                }
                else
                {
                  ComputeJacobian( n, m, objective_function, x, ref jacx, eps[0] ); 
                }
              }
            }
            if(NMathConfiguration.LogVerbose) NMathConfiguration.Log("Native call: dtrnlspbc_get");
            if(dtrnlspbc_get_(ref p_dtrnlspbc, ref num_iterations, 
              ref stop_criterion, ref initial_residual, ref final_residual) != OK)
              throw new System.Exception("Error in dtrnlspbc_get");
          }
          finally
          {
            if(NMathConfiguration.LogVerbose) NMathConfiguration.Log("Native call: dtrnlspbc_delete");
            if( dtrnlspbc_delete_(ref p_dtrnlspbc) != OK)
              throw new System.Exception("Error in dtrnlspbc_delete");
          }
        }
      }
    }

    public void ComputeJacobian
    (
      int n,
      int m,
      TrustRegionFunction objective_function,
      double[] x,
      ref double[] jacx,
      double tolerance
    )
    {
      System.IntPtr p_djacobi = new System.IntPtr();

        unsafe
        {
          fixed(double* p_x = x, p_jacx = jacx)
          {
            double[] fvec = new double[m];
            double[] jacrow = new double[m];
    
            fixed(double* p_fvec = fvec, p_jacrow = jacrow)
            {

              if(NMathConfiguration.LogVerbose) NMathConfiguration.Log("Native call: djacobi_init");
              int result = djacobi_init_( ref p_djacobi, ref n, ref m, p_x, p_jacx, ref tolerance);
              if(result != OK)
                throw new System.Exception(String.Format("Error: {0}, in djacobi_init", result));

              try
              {
                int request = 0;
                while (true)
                {
                  if(NMathConfiguration.LogVerbose) NMathConfiguration.Log("Native call: djacobi_solve");  
                  if( djacobi_solve_(ref p_djacobi, p_fvec, p_jacrow, ref request) != OK)
                    throw new System.Exception("Error in djacobi_solve");
                  
                  if(request == 1)
                  {
                    double[] fr = objective_function( x );
                    System.Array.Copy( fr, fvec, fvec.Length );
                  }
                  else if(request == 2)
                  {
                    double[] fr = objective_function( x );
                    System.Array.Copy( fr, jacrow, jacrow.Length );
                  }
                  else if(request == 0)
                  {
                    // we are done with our task and the jacobian has been calculated.
                    break;
                  }
                }
              }
              finally
              {
                // Clean up.
                if(NMathConfiguration.LogVerbose) NMathConfiguration.Log("Native call: djacobi_delete");
                if( djacobi_delete_(ref p_djacobi) != OK )
                  throw new System.Exception("Error in djacobi_delete");
              }
            }
          }
        }
    }



  }

#endif
}
