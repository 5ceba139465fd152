using System;

namespace CenterSpace.NMath.Kernel
{
  /// <summary>
  /// Base class for NMath kernel/interop classes.
  /// </summary>
  public class KernelBase
  {

    /// <summary>
    /// Name of the x86 native LAPACK dll.
    /// </summary>
    public const string NMATH_LAPACK_DLL = "nmath_native_x86.dll";
    /// <summary>
    /// Name of the x86 special functions dll.
    /// Used by Bessel functions
    /// </summary>
    public const string NMATH_SF_DLL = "nmath_sf_x86.dll";

	/// <summary>
	/// Runs once, before the first use of any member, so the variable is set before the native
	/// libraries read it.
	/// </summary>
	static KernelBase()
	{
		// Disable the thread affinity of the native libraries.
		System.Environment.SetEnvironmentVariable( "KMP_AFFINITY", "disabled" );
	}
  }
}
