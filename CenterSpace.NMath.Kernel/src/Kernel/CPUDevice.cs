/*
 * Describes the host CPU as a compute device. It fixes the device number, the name and the
 * processor class, and it formats these into a framed text block. The base ComputeDevice stores
 * the number and name that the block prints.
 */
using System;
using System.Text;

using CenterSpace.NMath.Native;

namespace CenterSpace.NMath.Kernel
{
   [Serializable]
   [CLSCompliant(false)]
   [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Performance", "CA1812:AvoidUninstantiatedInternalClasses")]
   internal class CPUDevice : ComputeDevice
   {
      #region Constructors
      /// <summary>
      /// The CPU takes device number -1, so GPU-style numbering from 0 stays free. The base class
      /// keeps the label "CPU", which DeviceName returns.
      /// </summary>
      public CPUDevice()
         : base(-1, "CPU")
      {
      }
      #endregion
      #region Public properties
      public override CenterSpace.NMath.Core.ProcessorType ProcessorClass
      {
         get { return CenterSpace.NMath.Core.ProcessorType.CPU; }
      }
      #endregion

      #region Object overrides

      [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", 
         "CA1062:ValidateArgumentsOfPublicMethods")]
      public override string ToString()
      {
         // For this device the result is a rule line, "Device Name: CPU", "Device Number: -1",
         // another rule line and a trailing blank line.
         string nl = Environment.NewLine;
         StringBuilder sb = new StringBuilder();
         sb.Append("============================================").Append(nl);
         sb.Append(String.Format("Device Name: {0}", DeviceName)).Append(nl);
         sb.Append(String.Format("Device Number: {0}", DeviceNumber)).Append(nl);
         sb.Append("============================================").Append(nl);
         sb.Append(nl);
         return sb.ToString();
      }
      #endregion

   }
}
