/*
 * Wraps one native MKL DFTI descriptor behind IFFTManager. It creates the descriptor from a
 * precision, domain and list of lengths, then adjusts placement, strides, batch count and scale
 * factors through DftiSetValue, with a commit after each change. ConfigureFFTManager must run
 * before the setters, the getters or Clone, because they all pass descriptor_ to native calls and
 * the error path reads Length[0]. The managed fields precision_, domain_, dimension_ and lengths_
 * mirror the descriptor, so the class can pick a float or double scale buffer and describe the
 * setup in exceptions. The handle itself is not serialized: OnSerializing copies placement and
 * scales into fields, and OnDeserialized rebuilds and commits a fresh descriptor from them.
 */
using System;

using CenterSpace.NMath.Core;
using CenterSpace.NMath.Native;

namespace CenterSpace.NMath.Kernel
{
   /// <summary>
   /// An implementation of the <see cref='IFFTManager'/> instance
   /// based on the MKL FFT.
   /// </summary>
   [Serializable]
   [System.Security.SuppressUnmanagedCodeSecurity]
   public sealed class FFTManager : IFFTManager, ICloneable, IDisposable
   {
      #region Fields

      /// <summary>
      /// Native handle owned by this instance. It is marked NonSerialized because a pointer has no
      /// meaning in another process, so after deserialization it is IntPtr.Zero until
      /// OnDeserialized recreates it.
      /// </summary>
      [NonSerialized]
      IntPtr descriptor_;

      /// <summary>
      /// Managed copies of the configuration given to ConfigureFFTManager. They are serialized and
      /// used to rebuild the descriptor, to choose float or double when reading scales, and to
      /// describe the setup in FFTKernelException.
      /// </summary>
      FFTPrecision precision_;
      FFTDomain domain_;
      int dimension_;
      int[] lengths_;
      /// <summary>
      /// Snapshot fields written only by OnSerializing from the live descriptor and read only by
      /// OnDeserialized. Between those events they can be stale, so current values come from
      /// IsInPlace and the scale getters.
      /// </summary>
      bool inPLace_;
      double forwardScale_;
      double backwardScale_;

      /// <summary>
      /// Set by Dispose(bool) so that repeated Dispose calls free the descriptor at most once.
      /// </summary>
      bool disposed_ = false;
      #endregion // Fields

      #region Construction and destruction

      /// <summary>
      /// Creates an initialized instance of an MKL 
      /// transform class that implements the <see cref='IFFTManager'/>
      /// interface.
      /// </summary>
      public FFTManager()
      {}
      #endregion // Construction and destruction

      #region Deserialization

      // this is called after deserialization is complete
      [System.Runtime.Serialization.OnDeserialized]
      public unsafe void OnDeserialized(System.Runtime.Serialization.StreamingContext cxt)
      {
         // Any dimension other than 1 takes the multidimensional path, where DFTI receives a
         // pointer to the whole lengths array; 1-D descriptors receive the single length as an
         // int. For example, lengths_ {64, 32} with dimension_ 2 gives a 64×32 transform.
         if (dimension_ != 1)
         {
            // Pinning the first element stops the garbage collector from moving lengths_ while the
            // native call reads it; an empty lengths_ would throw IndexOutOfRangeException here.
            fixed (int* lengthsPtr = &lengths_[0])
            {
               // Domain and precision together select one of four descriptor kinds; any precision
               // value other than Double is created as Single.
               if (domain_ == FFTDomain.Complex)
               {
                  if (precision_ == FFTPrecision.Double)
                  {
                     if (NMathConfiguration.LogVerbose)
                        NMathConfiguration.Log(
                           "Native call: DftiCreateDescriptor");
                     DftiNativeMethods.DftiCreateDescriptor(
                        ref descriptor_, ConfigValue.Double,
                        ConfigValue.Complex, dimension_, lengthsPtr);
                  }
                  else
                  {
                     if (NMathConfiguration.LogVerbose)
                        NMathConfiguration.Log(
                           "Native call: DftiCreateDescriptor");
                     DftiNativeMethods.DftiCreateDescriptor(
                        ref descriptor_, ConfigValue.Single,
                        ConfigValue.Complex, dimension_, lengthsPtr);
                  }
               }
               else
               {
                  if (precision_ == FFTPrecision.Double)
                  {
                     if (NMathConfiguration.LogVerbose)
                        NMathConfiguration.Log(
                           "Native call: DftiCreateDescriptor");
                     DftiNativeMethods.DftiCreateDescriptor(
                        ref descriptor_, ConfigValue.Double,
                        ConfigValue.Real, dimension_, lengthsPtr);
                  }
                  else
                  {
                     if (NMathConfiguration.LogVerbose)
                        NMathConfiguration.Log(
                           "Native call: DftiCreateDescriptor");
                     DftiNativeMethods.DftiCreateDescriptor(
                        ref descriptor_, ConfigValue.Single,
                        ConfigValue.Real, dimension_, lengthsPtr);
                  }
               }
            }
         }
         else
         {
            // For the 1-D case the length goes by value, taken from lengths_[0].
            if (domain_ == FFTDomain.Complex)
            {
               if (precision_ == FFTPrecision.Double)
               {
                  if (NMathConfiguration.LogVerbose)
                     NMathConfiguration.Log(
                        "Native call: DftiCreateDescriptor");
                  DftiNativeMethods.DftiCreateDescriptor(
                     ref descriptor_, ConfigValue.Double,
                     ConfigValue.Complex, dimension_, (int)lengths_[0]);
               }
               else
               {
                  if (NMathConfiguration.LogVerbose)
                     NMathConfiguration.Log(
                        "Native call: DftiCreateDescriptor");
                  DftiNativeMethods.DftiCreateDescriptor(
                     ref descriptor_, ConfigValue.Single,
                     ConfigValue.Complex, dimension_, (int)lengths_[0]);
               }
            }
            else
            {
               if (precision_ == FFTPrecision.Double)
               {
                  if (NMathConfiguration.LogVerbose)
                     NMathConfiguration.Log(
                        "Native call: DftiCreateDescriptor");
                  DftiNativeMethods.DftiCreateDescriptor(
                     ref descriptor_, ConfigValue.Double,
                     ConfigValue.Real, dimension_, (int)lengths_[0]);
               }
               else
               {
                  if (NMathConfiguration.LogVerbose)
                     NMathConfiguration.Log(
                        "Native call: DftiCreateDescriptor");
                  DftiNativeMethods.DftiCreateDescriptor(
                     ref descriptor_, ConfigValue.Single,
                     ConfigValue.Real, dimension_, (int)lengths_[0]);
               }
            }
         }

         // Settings are restored in the same order ConfigureFFTManager uses, extended by the
         // snapshot: packed format, then placement, then forward and backward scale, with one
         // checked commit at the end.
         if (NMathConfiguration.LogVerbose)
            NMathConfiguration.Log(
               "Native call: DftiSetValue");
         DftiNativeMethods.DftiSetValue(
            descriptor_, ConfigParam.PackedFormat,
            ConfigValue.PackFormat);


         // SetInPlace and SetOutOfPlace each commit the descriptor themselves, as do the scale
         // setters, so the descriptor is committed several times during this rebuild; only the
         // final commit's status is checked.
         if (inPLace_)
            SetInPlace();
         else
            SetOutOfPlace();

         // Restores the scale factors captured by OnSerializing; without this the new descriptor
         // would keep whatever scales a freshly created descriptor starts with.
         SetForwardScale(forwardScale_);
         SetBackwardScale(backwardScale_);

         if (NMathConfiguration.LogVerbose)
            NMathConfiguration.Log(
               "Native call: DftiCommitDescriptor");
         // HandleDft2Error throws FFTKernelException if the final commit fails, so a saved
         // configuration that DFTI rejects surfaces as an exception during deserialization.
         HandleDft2Error(DftiNativeMethods.DftiCommitDescriptor(descriptor_));
      }
      #endregion // Deserialization

      #region Public Properties

      /// <summary>
      /// Not used in this implementation.
      /// </summary>
      /// <value>Always returns System.IntPtr.Zero.</value>
      public IntPtr DeviceDataPointer
      {
         get { return IntPtr.Zero; }
      }

      /// <summary>
      /// Handle of the native MKL descriptor.
      /// </summary>
      /// <value>The descriptor handle.</value>
      public IntPtr DescriptorHandle
      {
         get 
         { 
            // The handle stays owned by this manager. It is IntPtr.Zero before ConfigureFFTManager
            // and must not be used after Dispose frees it.
            return descriptor_; 
         }
      }
      #endregion // Public Properties

      #region IFFTManager Members

      /// <summary>
      /// Returns a new initialized instance of IFFTManager.
      /// </summary>
      public IFFTManager GetInstance()
      {
         // The new manager holds no descriptor, so ConfigureFFTManager must be called on it before
         // any setting is changed.
         return new FFTManager();
      }

      /// <inheritdoc/>
      public object Clone()
      {
         // Produces an independent manager: DftiCopyDescriptor duplicates the native descriptor,
         // so the original and the copy can be configured and disposed separately.
         FFTManager managerCopy = new FFTManager();

         if (NMathConfiguration.LogVerbose)
            NMathConfiguration.Log(
               "Native call: DftiCopyDescriptor");
         // The copy's handle is written by ref straight into its descriptor_ field; this needs
         // this manager to have been configured already.
         DftiNativeMethods.DftiCopyDescriptor(descriptor_, ref managerCopy.descriptor_);

         if (NMathConfiguration.LogVerbose)
            NMathConfiguration.Log(
               "Native call: DftiCommitDescriptor");
         // HandleDft2Error runs on this instance, so a failure reports the source manager's
         // dimension, length, precision and domain; the copy's own fields are still at their
         // defaults at this point.
         HandleDft2Error(
            DftiNativeMethods.DftiCommitDescriptor(managerCopy.descriptor_));

         // Only the configuration fields are copied. Placement, strides and scales travel inside
         // the copied descriptor, while inPLace_, forwardScale_ and backwardScale_ stay at their
         // defaults until the copy is serialized.
         managerCopy.precision_ = this.precision_;
         managerCopy.domain_ = this.domain_;
         managerCopy.dimension_ = this.dimension_;

         // A new array is allocated so the copy does not share lengths_ with the original.
         managerCopy.lengths_ = new int[lengths_.Length];
         Array.Copy(this.lengths_, managerCopy.lengths_, lengths_.Length);

         return managerCopy;
      }

      /// <inheritdoc/>
      public void ConfigureFFTManager(FFTPrecision precision, FFTDomain domain,
                                      int[] length, int dimension, 
                                      int signalCount, int signalDist)
      {
         this.ConfigureFFTManager(precision, domain, length, dimension);
      }

      /// <inheritdoc/>
      public unsafe void ConfigureFFTManager(FFTPrecision precision, FFTDomain domain,
                                      int[] length, int dimension)
      {
         // Only the first dimension entries of length are copied, so length may be longer than
         // dimension but not shorter, which would throw IndexOutOfRangeException. For example,
         // length {128, 64, 4} with dimension 2 gives lengths_ {128, 64}.
         this.lengths_ = new int[dimension];
         for (int i = 0; i < dimension; i++)
            lengths_[i] = length[i];

         // A descriptor from an earlier configuration is released before a new one is created.
         if (descriptor_ != IntPtr.Zero)
         {
            if (NMathConfiguration.LogVerbose)
               NMathConfiguration.Log(
                  "Native call: DftiFreeDescriptor");
            DftiNativeMethods.DftiFreeDescriptor(ref descriptor_);
            descriptor_ = IntPtr.Zero;
         }

         if (dimension != 1)
         {
            // Here fixed takes the whole array, which pins it for the native call; the {128, 64}
            // example passes both lengths.
            fixed (int* lengthsPtr = lengths_)
            {
               if (domain == FFTDomain.Complex)
               {
                  if (precision == FFTPrecision.Double)
                  {
                     if (NMathConfiguration.LogVerbose)
                        NMathConfiguration.Log(
                           "Native call: DftiCreateDescriptor");
                     DftiNativeMethods.DftiCreateDescriptor(
                        ref descriptor_, ConfigValue.Double,
                        ConfigValue.Complex, dimension, lengthsPtr);
                  }
                  else
                  {
                     if (NMathConfiguration.LogVerbose)
                        NMathConfiguration.Log(
                           "Native call: DftiCreateDescriptor");
                     DftiNativeMethods.DftiCreateDescriptor(
                        ref descriptor_, ConfigValue.Single,
                        ConfigValue.Complex,
                        dimension, lengthsPtr);
                  }
               }
               else
               {
                  if (precision == FFTPrecision.Double)
                  {
                     if (NMathConfiguration.LogVerbose)
                        NMathConfiguration.Log(
                           "Native call: DftiCreateDescriptor");
                     DftiNativeMethods.DftiCreateDescriptor(
                        ref descriptor_, ConfigValue.Double,
                        ConfigValue.Real, dimension, lengthsPtr);
                  }
                  else
                  {
                     if (NMathConfiguration.LogVerbose)
                        NMathConfiguration.Log(
                           "Native call: DftiCreateDescriptor");
                     DftiNativeMethods.DftiCreateDescriptor(
                        ref descriptor_, ConfigValue.Single,
                        ConfigValue.Real, dimension, lengthsPtr);
                  }
               }
            }
         }
         else
         {

            // For dimension 1 the length is passed by value; a 1024-point signal gives lengths_
            // {1024}.
            if (domain == FFTDomain.Complex)
            {
               if (precision == FFTPrecision.Double)
               {
                  if (NMathConfiguration.LogVerbose)
                     NMathConfiguration.Log(
                        "Native call: DftiCreateDescriptor");
                  DftiNativeMethods.DftiCreateDescriptor(
                     ref descriptor_, ConfigValue.Double,
                     ConfigValue.Complex, dimension, (int)lengths_[0]);
               }
               else
               {
                  if (NMathConfiguration.LogVerbose)
                     NMathConfiguration.Log(
                        "Native call: DftiCreateDescriptor");
                  DftiNativeMethods.DftiCreateDescriptor(
                     ref descriptor_, ConfigValue.Single,
                     ConfigValue.Complex, dimension, (int)lengths_[0]);
               }
            }
            else
            {
               if (precision == FFTPrecision.Double)
               {
                  if (NMathConfiguration.LogVerbose)
                     NMathConfiguration.Log(
                        "Native call: DftiCreateDescriptor");
                  DftiNativeMethods.DftiCreateDescriptor(
                     ref descriptor_, ConfigValue.Double,
                     ConfigValue.Real, dimension, (int)lengths_[0]);
               }
               else
               {
                  if (NMathConfiguration.LogVerbose)
                     NMathConfiguration.Log(
                        "Native call: DftiCreateDescriptor");
                  DftiNativeMethods.DftiCreateDescriptor(
                     ref descriptor_, ConfigValue.Single,
                     ConfigValue.Real, dimension, (int)lengths_[0]);
               }
            }
         }

         // Packed format is requested for every new descriptor, whatever its domain;
         // OnDeserialized sets the same value so rebuilt descriptors match.
         if (NMathConfiguration.LogVerbose)
            NMathConfiguration.Log(
               "Native call: DftiSetValue");
         DftiNativeMethods.DftiSetValue(
            descriptor_, ConfigParam.PackedFormat,
            ConfigValue.PackFormat);

         // The managed fields are updated after the descriptor exists but before the checked
         // commit, so an FFTKernelException from the commit reports the new precision, domain and
         // dimension.
         this.precision_ = precision;
         this.domain_ = domain;
         this.dimension_ = dimension;

         if (NMathConfiguration.LogVerbose)
            NMathConfiguration.Log(
               "Native call: DftiCommitDescriptor");
         // A freshly created descriptor has default placement, strides and scales until the
         // matching setters are called.
         HandleDft2Error(DftiNativeMethods.DftiCommitDescriptor(descriptor_));
      }

      /// <summary>
      ///  Serialization routine to record state prior to serialization.
      /// </summary>
      /// <param name="cxt"></param>
      [System.Runtime.Serialization.OnSerializing]
      public void OnSerializing(System.Runtime.Serialization.StreamingContext cxt)
      {
         // Runs before the serializer writes the fields. The descriptor itself is not serialized,
         // so its current placement and scale factors are copied into the snapshot fields here,
         // which requires a configured descriptor.
         inPLace_ = IsInPlace();
         backwardScale_ = GetBackwardScaleFactor();
         forwardScale_ = GetForwardScaleFactor();
      }
      #endregion // IFFTManager Members

      #region IFFTFunctions Methods

      /// <inheritdoc/>
      public ProcessorType ManagerType
      {
         get 
         {
            return ProcessorType.MKL;
         }
      }

      /// <inheritdoc/>
      public int[] Length
      {
         // Returns the internal array, not a copy, so changing its entries alters what Clone and
         // serialization use without touching the live descriptor.
         get { return lengths_; }
      }

      /// <inheritdoc/>
      public FFTPrecision Precision
      {
         get { return precision_; }
      }

      /// <inheritdoc/>
      public FFTDomain Domain
      {
         get { return domain_; }
      }

      /// <inheritdoc/>
      public int Dimension
      {
         get { return dimension_; }
      }

      /// <inheritdoc/>
      public bool IsInPlace()
      {
         // The value starts at 0 and is compared only with InPlace, so any other placement,
         // including NotInPlace, yields false.
         ConfigValue value = 0;
         if (NMathConfiguration.LogVerbose)
            NMathConfiguration.Log(
               "Native call: DftiGetValue");
         int result =
            DftiNativeMethods.DftiGetValue(descriptor_, ConfigParam.Placement, ref value);
         if (value == ConfigValue.InPlace)
            return true;
         return false;
      }

      /// <summary>
      /// Data stride within a signal for performing FFTs.
      /// </summary>
      /// <value>The current data stride setting.</value>
      public unsafe int DataStride
      {
         set
         {
            // For a 1-D transform, DFTI's InputStrides is a two-entry array {offset, stride}. This
            // setter reads the current offset first so that only the stride changes; offset 4 with
            // a new stride of 2 sends {4, 2}.
            int[] values = new int[2];
            values[0] = this.DataOffset;
            values[1] = value;

            fixed (int* valuesPtr = &values[0])
            {
               if (NMathConfiguration.LogVerbose)
                  NMathConfiguration.Log(
                     "Native call: DftiSetValue");
               DftiNativeMethods.DftiSetValue(descriptor_, ConfigParam.InputStrides,
                                              valuesPtr);
            }

            if (NMathConfiguration.LogVerbose)
               NMathConfiguration.Log(
                  "Native call: DftiCommitDescriptor");
            // Committing right after the change makes the new stride part of the configuration
            // used by the next transform.
            DftiNativeMethods.DftiCommitDescriptor(descriptor_);
         }

         get
         {
            int[] values = new int[2];

            fixed (int* valuesPtr = values)
            {
               if (NMathConfiguration.LogVerbose)
                  NMathConfiguration.Log(
                     "Native call: DftiGetValue");
               DftiNativeMethods.DftiGetValue(descriptor_, ConfigParam.InputStrides,
                                              valuesPtr);
            }

            // Both entries are fetched; element 1 is the stride.
            return values[1];
         }
      }

      /// <summary>
      /// Offset to first element of signal data within data array.
      /// </summary>
      /// <value>The current data offset setting.</value>
      public unsafe int DataOffset
      {
         set
         {
            int[] values = new int[2];
            values[0] = value;
            // Mirrors DataStride's setter: the current stride is read back so that setting the
            // offset keeps it. A stride of 3 with a new offset of 10 sends {10, 3}.
            values[1] = this.DataStride;

            fixed (int* valuesPtr = &values[0])
            {
               if (NMathConfiguration.LogVerbose)
                  NMathConfiguration.Log(
                     "Native call: DftiSetValue");
               DftiNativeMethods.DftiSetValue(descriptor_, ConfigParam.InputStrides,
                                              valuesPtr);
            }
            if (NMathConfiguration.LogVerbose)
               NMathConfiguration.Log(
                  "Native call: DftiCommitDescriptor");
            DftiNativeMethods.DftiCommitDescriptor(descriptor_);
         }
         get
         {
            int[] values = new int[2];

            fixed (int* valuesPtr = &values[0])
            {
               if (NMathConfiguration.LogVerbose)
                  NMathConfiguration.Log(
                     "Native call: DftiGetValue");
               DftiNativeMethods.DftiGetValue(descriptor_, ConfigParam.InputStrides,
                                              valuesPtr);
            }

            // Element 0 of the InputStrides pair is the offset.
            return values[0];
         }
      }

      /// <inheritdoc/>
      public unsafe int SignalCount
      {
         set
         {
            if (NMathConfiguration.LogVerbose)
               NMathConfiguration.Log(
                  "Native call: DftiSetValue");
            // NumberOfTransforms sets how many signals one compute call processes; SignalStride
            // gives the distance between consecutive signals.
            DftiNativeMethods.DftiSetValue(
               descriptor_, ConfigParam.NumberOfTransforms,
               value);

            if (NMathConfiguration.LogVerbose)
               NMathConfiguration.Log(
                  "Native call: DftiCommitDescriptor");
            DftiNativeMethods.DftiCommitDescriptor(descriptor_);
         }
         get
         {
            // Starts at -1, which is returned unchanged if the native call does not write n.
            int n = -1;

            if (NMathConfiguration.LogVerbose)
               NMathConfiguration.Log(
                  "Native call: DftiGetValue");
            DftiNativeMethods.DftiGetValue(
               descriptor_, ConfigParam.NumberOfTransforms,
               &n);

            return n;
         }
      }

      /// <summary>
      /// Stride between signals for performing FFTs.
      /// </summary>
      /// <value>The current signal stride setting.</value>
      public unsafe int SignalStride
      {
         set
         {
            if (NMathConfiguration.LogVerbose)
               NMathConfiguration.Log(
                  "Native call: DftiSetValue");
            // InputDistance counts elements from the start of one signal to the start of the next;
            // 8 signals of 256 points stored back to back use a distance of 256.
            int result =
               DftiNativeMethods.DftiSetValue(
                  descriptor_, ConfigParam.InputDistance,
                  value);

            if (NMathConfiguration.LogVerbose)
               NMathConfiguration.Log(
                  "Native call: DftiCommitDescriptor");
            DftiNativeMethods.DftiCommitDescriptor(descriptor_);
         }
         get
         {
            // Same -1 starting value as SignalCount's getter.
            int n = -1;

            if (NMathConfiguration.LogVerbose)
               NMathConfiguration.Log(
                  "Native call: DftiGetValue");
            int result =
               DftiNativeMethods.DftiGetValue(
                  descriptor_, ConfigParam.InputDistance, &n);

            return n;
         }
      }

      /// <inheritdoc/>
      public void SetInPlace()
      {
         if (NMathConfiguration.LogVerbose)
            NMathConfiguration.Log(
               "Native call: DftiSetValue");
         // Placement decides whether the transform overwrites its input or writes to a separate
         // output; the change is committed at once.
         DftiNativeMethods.DftiSetValue(
            descriptor_, ConfigParam.Placement, ConfigValue.InPlace);
         if (NMathConfiguration.LogVerbose)
            NMathConfiguration.Log(
               "Native call: DftiCommitDescriptor");
         DftiNativeMethods.DftiCommitDescriptor(descriptor_);
      }

      /// <inheritdoc/>
      public void SetOutOfPlace()
      {
         if (NMathConfiguration.LogVerbose)
            NMathConfiguration.Log(
               "Native call: DftiSetValue");
         DftiNativeMethods.DftiSetValue(
            descriptor_, ConfigParam.Placement, ConfigValue.NotInPlace);
         if (NMathConfiguration.LogVerbose)
            NMathConfiguration.Log(
               "Native call: DftiCommitDescriptor");
         DftiNativeMethods.DftiCommitDescriptor(descriptor_);
      }

      /// <inheritdoc/>
      public void SetForwardScale(double scale)
      {
         if (NMathConfiguration.LogVerbose)
            NMathConfiguration.Log(
               "Native call: DftiSetValue");
         // The forward scale multiplies the forward transform's result; for n = 256, a scale of
         // 1/256 is 0.00390625.
         DftiNativeMethods.DftiSetValue(
            descriptor_, ConfigParam.ForwardScale, scale);
         if (NMathConfiguration.LogVerbose)
            NMathConfiguration.Log(
               "Native call: DftiCommitDescriptor");
         DftiNativeMethods.DftiCommitDescriptor(descriptor_);
      }

      /// <inheritdoc/>
      public double GetForwardScaleFactor()
      {
         // The read buffer type follows precision_, because a single-precision descriptor stores
         // its scale as a float. The float is widened on return, so 0.5f returns 0.5.
         if (precision_ == FFTPrecision.Double)
         {
            double scale = 0.0;

            if (NMathConfiguration.LogVerbose)
               NMathConfiguration.Log(
                  "Native call: DftiGetValue");
            int result =
               DftiNativeMethods.DftiGetValue(
                  descriptor_, ConfigParam.ForwardScale, ref scale);
            return scale;
         }
         else
         {
            float scale = 0.0F;

            if (NMathConfiguration.LogVerbose)
               NMathConfiguration.Log(
                  "Native call: DftiGetValue");
            int result =
               DftiNativeMethods.DftiGetValue(
                  descriptor_, ConfigParam.ForwardScale, ref scale);
            return (double)scale;
         }
      }

      /// <inheritdoc/>
      public void SetBackwardScale(double scale)
      {
         if (NMathConfiguration.LogVerbose)
            NMathConfiguration.Log(
               "Native call: DftiSetValue");
         // The backward scale multiplies the backward transform's result. With n = 256, forward
         // scale 1 and backward scale 1/256, a forward transform followed by a backward one
         // returns the original signal.
         DftiNativeMethods.DftiSetValue(
            descriptor_, ConfigParam.BackwardScale, scale);
         if (NMathConfiguration.LogVerbose)
            NMathConfiguration.Log(
               "Native call: DftiCommitDescriptor");
         DftiNativeMethods.DftiCommitDescriptor(descriptor_);
      }

      /// <inheritdoc/>
      public double GetBackwardScaleFactor()
      {
         // Same precision-driven choice of buffer as GetForwardScaleFactor.
         if (precision_ == FFTPrecision.Double)
         {
            double scale = 0.0;

            if (NMathConfiguration.LogVerbose)
               NMathConfiguration.Log(
                  "Native call: DftiGetValue");
            DftiNativeMethods.DftiGetValue(
               descriptor_, ConfigParam.BackwardScale, ref scale);

            return scale;
         }
         else
         {
            float scale = 0.0F;

            if (NMathConfiguration.LogVerbose)
               NMathConfiguration.Log(
                  "Native call: DftiGetValue");
            DftiNativeMethods.DftiGetValue(
               descriptor_, ConfigParam.BackwardScale, ref scale);

            return (double)scale;
         }
      }


      /// <inheritdoc/>
      public void CommitConfiguration()
      {
         if (NMathConfiguration.LogVerbose)
            NMathConfiguration.Log(
               "Native call: DftiCommitDescriptor");
         // Unlike the individual setters, this commit's status goes through HandleDft2Error, so a
         // rejected configuration throws.
         int result = DftiNativeMethods.DftiCommitDescriptor(descriptor_);
         HandleDft2Error(result);
      }

      /// <summary>
      /// Handle an error code returned by MKL.
      /// </summary>
      /// <param name="error">
      /// Error code returned by MKL.
      /// </param>
      void HandleDft2Error(long error)
      {
         if (NMathConfiguration.LogVerbose)
            NMathConfiguration.Log(
               "Native call: DftiErrorClass");
         // DFTI status codes are classified with DftiErrorClass rather than compared directly.
         // NoError returns at once; otherwise one of three FFTKernelException messages is chosen.
         if (DftiNativeMethods.DftiErrorClass(error, ErrorClass.NoError))
         {
            return;
         }
         else
         {
            if (NMathConfiguration.LogVerbose)
               NMathConfiguration.Log(
                  "Native call: DftiErrorClass");
            // Each exception carries the raw code plus Dimension, Length[0], Precision and Domain,
            // so lengths_ must hold at least one entry whenever an error is reported.
            if (
               DftiNativeMethods.DftiErrorClass(error, ErrorClass.MemoryError))
            {
               throw new FFTKernelException("Memory Error: ",
                                            (int)error, this.Dimension, this.Length[0],
                                            this.Precision, this.Domain);
            }

            if (NMathConfiguration.LogVerbose)
               NMathConfiguration.Log(
                  "Native call: DftiErrorClass");
            // A bad descriptor and an inconsistent configuration are both reported as an invalid
            // configuration.
            if (
               DftiNativeMethods.DftiErrorClass(
                  error, ErrorClass.BadDescriptor) ||
                  DftiNativeMethods.DftiErrorClass(
                     error, ErrorClass.InconsistentConfiguration))
            {
               throw new FFTKernelException("Invalid FFT Configuration: ",
                                            (int)error, this.Dimension, this.Length[0],
                                            this.Precision, this.Domain);
            }
            else
            {
               // Any other error class falls through to this generic internal-error message.
               throw new FFTKernelException("Internal Error: " +
                                            "Please contact support at CenterSpace."
                                            , (int)error, this.Dimension, this.Length[0],
                                            this.Precision, this.Domain);
            }
         }
      }
      #endregion // IFFTFunctions Methods

      #region IDisposable Members

      /// <summary>
      /// Releases resources
      /// </summary>
      ~FFTManager()
      {
         // Runs only when Dispose was not called, because Dispose suppresses finalization; passing
         // false marks the call as coming from the finalizer.
         Dispose(false);
         GC.SuppressFinalize(this);
      }

      /// <summary>
      /// Releases resources.
      /// </summary>
      public void Dispose()
      {
         Dispose(true);
         // Suppressing finalization here keeps the finalizer from running again after an explicit
         // Dispose.
         GC.SuppressFinalize(this);
      }

      void Dispose(bool disposing)
      {
         // Guard so the descriptor is freed at most once across repeated Dispose calls.
         if (disposed_) return;

         // An unconfigured manager has a zero handle, so nothing is freed. The disposing flag does
         // not change what is released, because the only resource is the native descriptor.
         if (descriptor_ != IntPtr.Zero)
         {
            if (NMathConfiguration.LogVerbose)
               NMathConfiguration.Log(
                  "Native call: DftiFreeDescriptor");
            DftiNativeMethods.DftiFreeDescriptor(ref descriptor_);
         }

         disposed_ = true;
      }
      #endregion // IDisposable Members
   }
}
