using System;
using System.Collections.Generic;
using System.Linq;

namespace CenterSpace.NMath.Native
{
   /// <summary>
   /// Process-wide device list. With only the CPU added, Devices has exactly one entry, numbered
   /// -1.
   /// </summary>
   internal sealed class HardwareConfiguration : CenterSpace.NMath.Core.IHardwareConfiguration
   {
      #region Private fields
      CenterSpace.NMath.Core.IComputeDevice[] m_Devices;
      CenterSpace.NMath.Core.IComputeDevice m_Cpu;
      #endregion

      #region Constructors, destructors, initializeres

      // Singleton pattern.
      private HardwareConfiguration()
      {
         List<ComputeDevice> devices = new List<ComputeDevice>();
         // The CPU has to be set before Devices is built, because the same object is stored in
         // both properties.
         CPU = new CenterSpace.NMath.Kernel.CPUDevice();
         devices.Add((ComputeDevice)CPU);
         Devices = devices.ToArray();
      }

      /// <summary>
      /// The singleton instance.
      /// </summary>
      static readonly HardwareConfiguration m_Instance = new HardwareConfiguration();

      /// <summary>
      /// The singleton instance.
      /// </summary>
      public static HardwareConfiguration Instance
      {
         get { return m_Instance; }
      }
      #endregion

      #region Internal properties

      /// <summary>
      /// An array containing descriptions of the devices internal to this system.
      /// </summary>
      /// <remarks>
      /// <para>Index 0 of the <c>Devices</c> will be the CPU and will have a 
      /// device number of -1. The remaining elements of the <c>Devices</c> array
      /// describes the GPU devices installed on this system. GPU devices are
      /// numbered starting at 0.</para>
      /// </remarks>
      public CenterSpace.NMath.Core.IComputeDevice[] Devices
      {
         get { return m_Devices; }
         internal set { m_Devices = value; }
      }

      /// <summary>
      /// The CPU device for this system.
      /// </summary>
      public CenterSpace.NMath.Core.IComputeDevice CPU
      {
         get { return m_Cpu; }
         internal set { m_Cpu = value; }
      }
      #endregion

      #region Public properties
      public int NumberOfGPUDevices
      {
         // This assumes exactly one CPU entry. With only the CPU present, 1 - 1 gives 0, so
         // IsGpuInstalled is false.
         get { return Devices.Length - 1; }
      }
      /// <summary>
      /// Indicates whether a GPU is installed on this system.
      /// </summary>
      public bool IsGpuInstalled
      {
         get { return NumberOfGPUDevices >= 1; }
      }
      #endregion

      #region Public Methods

      /// <summary>
      /// Invalid numbers throw here, whereas GetDevice returns null for them.
      /// </summary>
      public CenterSpace.NMath.Core.ProcessorType GetProcessorClass(int deviceNumber)
      {
         if (!IsDeviceNumberValid(deviceNumber))
         {
            throw new CenterSpace.NMath.Core.InvalidArgumentException(
               String.Format("The device number {0} does not correspond to any known" +
                                " installed device.", deviceNumber));
         }

         // The class is decided by the number alone: -1 is CPU and anything from 0 upward is GPU.
         if (deviceNumber > -1)
         {
            return 
               CenterSpace.NMath.Core.ProcessorType.GPU;
         }
         return CenterSpace.NMath.Core.ProcessorType.CPU;
      }
      /// <summary>
      /// Returns the compute device given the device number.
      /// </summary>
      /// <param name="deviceNumber">The device number.</param>
      /// <returns>The compute device.</returns>
      public CenterSpace.NMath.Core.IComputeDevice GetDevice(int deviceNumber)
      {
         if (IsDeviceNumberValid(deviceNumber))
         {
            // Single cannot throw here, because the validity check has already confirmed exactly
            // one match.
            return Devices.Single(device => device.DeviceNumber == deviceNumber);
         }
         return null;
      }

      /// <summary>
      /// Determines whether or not a device number corresponds to a device
      /// installed on this system.
      /// </summary>
      /// <returns>true if deviceNumber is a valid device number; otherwise, false</returns>
      public bool IsDeviceNumberValid(int deviceNumber)
      {
         // Numbers below -1 are rejected without scanning the list.
         if (deviceNumber < -1)
         {
            return false;
         }

         // The number must match exactly one device. A duplicate number fails validation, so
         // GetDevice then returns null for it.
         if (Devices.Count(device => device.DeviceNumber == deviceNumber) == 1)
         {
            return true;
         }
         return false;
      }
      #endregion
   }
}
