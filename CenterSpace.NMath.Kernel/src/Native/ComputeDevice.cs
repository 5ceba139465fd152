/*
 * Abstract base for compute devices. It holds a fixed device number, a display label and an
 * assignable active bridge, and subclasses supply only the processor class.
 */
using System;

using CenterSpace.NMath.Core;

namespace CenterSpace.NMath.Native
{
   internal abstract class ComputeDevice : DeviceBase, IComputeDevice
   {
      #region Private fields
      /// <summary>
      /// The number is readonly and set once by the constructor, while the label is protected so
      /// subclasses can alter it.
      /// </summary>
      private readonly int m_DeviceNumber;
      protected string label;
      private Bridge m_Bridge;
      #endregion

      #region Constructors

      public ComputeDevice(int deviceNumber, string name)
      {
         label = name;
         m_DeviceNumber = deviceNumber;
         // No bridge is attached at construction, and ActiveBridge returns null until one is
         // assigned through its setter.
         m_Bridge = null;
      }

      #endregion

      #region Public members

      #region IComputeDevice Members

      public abstract ProcessorType ProcessorClass { get; }

      #endregion

      public int DeviceNumber
      {
         get { return m_DeviceNumber; }
      }

      public string DeviceName
      {
         get { return label; }
      }

      public Bridge ActiveBridge
      {
         get { return m_Bridge; }
         set { m_Bridge = value; }
      }

      #endregion
   }
}
