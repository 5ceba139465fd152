using System;

namespace CenterSpace.NMath.Kernel
{
   /// <summary>
   /// Kernel-side factory method to create singleton-based HardwareConfiguration.
   /// </summary>
   public class HardwareConfigurationInstantiator : CenterSpace.NMath.Core.NMathKernel.IHardwareConfigurationInstantiator
   {
      /// <summary>
      /// Constructs a HardwareConfigurationInstantiator.
      /// </summary>
      public HardwareConfigurationInstantiator() 
      {
      }

      /// <summary>
      /// Gets the HardwareConfiguration. 
      /// </summary>
      /// <remarks>
      /// Does the equivalent of HardwareConfiguration.Instance
      /// </remarks>
      public CenterSpace.NMath.Core.IHardwareConfiguration GetInstance()
      {
         // Every call returns the same shared instance, so changes made through its internal
         // setters are seen by all callers.
         return CenterSpace.NMath.Native.HardwareConfiguration.Instance;
      }
   }
}
