/*
 * Supplies the kernel-side implementation of the core library's bridge kernel factory interface.
 * It keeps no state and hands each request straight to the native BridgeKernel constructor.
 */
using System;
using System.Collections.Generic;

using CenterSpace.NMath.Core;

namespace CenterSpace.NMath.Kernel
{
   public class BridgeKernelFactory : NMathKernel.IBridgeKernelFactory
   {
      #region Public Constructors

      /// <summary>
      /// Constructs a BridgeKernelFactory.
      /// </summary>
      public BridgeKernelFactory()
      {       
      }
      #endregion
      #region Public methods

      public IBridgeKernel GetBridgeKernel(IComputeDevice device, 
         BridgeManager.ProcessorBinding binding,
         Dictionary<BridgeFunctions, int> crossovers)
      {
         // Device, binding and crossover table pass through unchanged, and each call builds a new
         // kernel instance.
         return new CenterSpace.NMath.Native.BridgeKernel(device, binding, crossovers);
      }
      #endregion
   }
}
