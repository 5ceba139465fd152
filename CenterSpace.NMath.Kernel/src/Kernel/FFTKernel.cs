/*
 * Runs forward and backward FFTs through a native DFTI descriptor that belongs to an IFFTManager,
 * and implements IFFTKernel explicitly. Each entry point takes manager.DescriptorHandle and passes
 * it, with raw data pointers, to a ComputeForward or ComputeBackward overload. The native status
 * then goes to CheckForError, which turns failing codes into FFTKernelException. Those overloads
 * read the descriptor's placement and switch it to in-place for one pointer or out-of-place for
 * two, recommitting only when it changes. The descriptor therefore carries state from one call to
 * the next. The real-data entries configure the descriptor with PrepareRealFFT before computing
 * and with PrepareComplexToRealFFT afterwards.
 */
using System;
using CenterSpace.NMath.Core;
using CenterSpace.NMath.Native;

namespace CenterSpace.NMath.Kernel
{
    /// <summary>
    /// Declares no fields, so all state lives in the native descriptor behind each manager, and one
    /// instance can be used with any number of managers.
    /// </summary>
    public sealed class FFTKernel : IFFTKernel
    {
        public FFTKernel() { }

        #region IFFTKernel Members

        /// <summary>
        /// With one pointer the transform overwrites pSrcData, and ComputeForward puts the
        /// descriptor in in-place mode first.
        /// </summary>
        unsafe void IFFTKernel.ForwardComplexToComplex( IFFTManager manager, void* pSrcData )
        {
            LogExecutingFunction( manager );

            // The handle is owned by the manager, and none of the IFFTKernel entries here create
            // or free it.
            long error = ComputeForward( manager.DescriptorHandle,
                pSrcData );

            CheckForError( error, manager );
        }

        /// <summary>
        /// Reads pSrcData and writes the result to pDestData; the two-pointer ComputeForward
        /// switches the descriptor to not-in-place mode before computing.
        /// </summary>
        unsafe void IFFTKernel.ForwardComplexToComplex( IFFTManager manager,
                                                        void* pSrcData,
                                                        void* pDestData )
        {
            LogExecutingFunction( manager );

            long error = ComputeForward( manager.DescriptorHandle,
                pSrcData, pDestData );

            CheckForError( error, manager );
        }

        unsafe void IFFTKernel.ForwardRealToComplex( IFFTManager manager,
                                              void* pSrcData, int inputStride, int outputStride )
        {
            // Order matters here: PrepareRealFFT commits the stride-based settings before the
            // compute. PrepareComplexToRealFFT then resets the descriptor to one transform,
            // distance 0 and CCS packing, which is the configuration the next call on this manager
            // starts from.
            long complexError =
                PrepareRealFFT( manager.DescriptorHandle, manager.Length[ 0 ],
                inputStride, outputStride );
            long error = ComputeForward( manager.DescriptorHandle,
                pSrcData );
            long resetError = PrepareComplexToRealFFT( manager.DescriptorHandle );

            CheckForError( error, manager );
        }

        /// <summary>
        /// Follows the same in-place flow as the one-pointer forward entry, but runs the
        /// descriptor's backward transform.
        /// </summary>
        unsafe void IFFTKernel.BackwardComplexToComplex( IFFTManager manager, void* pSrcData )
        {
            LogExecutingFunction( manager );

            long error = ComputeBackward(
                manager.DescriptorHandle,
                pSrcData );

            CheckForError( error, manager );
        }

        unsafe void IFFTKernel.BackwardComplexToComplex( IFFTManager manager,
                                                  void* pSrcData, void* pDestData )
        {
            LogExecutingFunction( manager );

            long error = ComputeBackward(
                manager.DescriptorHandle,
                pSrcData, pDestData );

            CheckForError( error, manager );
        }

        unsafe void IFFTKernel.BackwardRealToComplex( IFFTManager manager,
                                               void* pSrcData,
                                               int inputStride, int outputStride )
        {
            // Mirrors ForwardRealToComplex: configure the strides, compute backward in place over
            // pSrcData, then restore the single-transform CCS configuration.
            long complexError =
                PrepareRealFFT( manager.DescriptorHandle, manager.Length[ 0 ],
                inputStride, outputStride );

            long error = ComputeBackward(
                manager.DescriptorHandle,
                pSrcData );

            long resetError = PrepareComplexToRealFFT( manager.DescriptorHandle );

            CheckForError( error, manager );
        }

        #endregion

        /// <summary>
        /// Returns normally only when DftiErrorClass reports the code in class ErrorClass.NoError. Any
        /// other code throws an FFTKernelException that carries the code, dimension, first length,
        /// precision and domain.
        /// </summary>
        private static void CheckForError( long error, IFFTManager manager )
        {
            if( NMathConfiguration.LogVerbose )
            {
                NMathConfiguration.Log( "Native call: DftiErrorClass" );
            }

            // DftiErrorClass answers whether the code belongs to the given class, and a code in
            // the NoError class returns without throwing.
            if( !DftiNativeMethods.DftiErrorClass( error,
                ErrorClass.NoError ) )
            {
                if( NMathConfiguration.LogVerbose )
                {
                    NMathConfiguration.Log( "Native call: DftiErrorClass" );
                }

                // Only codes in class ErrorClass.MemoryError get the "Memory Error" message. Every other
                // failing code falls through to the general internal error below.
                if( DftiNativeMethods.DftiErrorClass( error,
                    ErrorClass.MemoryError ) )
                {
                    throw new FFTKernelException( "Memory Error: ", (int)error,
                        manager.Dimension, manager.Length[ 0 ],
                        manager.Precision, manager.Domain );

                }

                throw new FFTKernelException( "Internal Error: Please contact " +
                    "support at CenterSpace.", (int)error, manager.Dimension,
                    manager.Length[ 0 ], manager.Precision, manager.Domain );
            }
        }

        private void LogExecutingFunction( IFFTManager manager )
        {
            // Everything here is skipped when bridge logging is off, so the name building, enum
            // parse and cast cost nothing in that case.
            if( BridgeManager.Instance.IsLoggingEnabled )
            {
                string functionName;
                // Single precision maps to the cfft prefix and every other precision to zfft. Any
                // dimension other than 1 gets the 2d suffix, so a three-dimensional
                // double-precision manager logs as zfft2d.
                if( manager.Precision == FFTPrecision.FFT_Single )
                {
                    functionName = "cfft" + ( manager.Dimension == 1 ? "1d" : "2d" );
                }
                else
                {
                    functionName = "zfft" + ( manager.Dimension == 1 ? "1d" : "2d" );
                }
                // Enum.Parse throws ArgumentException if BridgeFunctions has no member with the
                // built name.
                var bridgeFunction =
                    (BridgeFunctions)Enum.Parse( typeof( BridgeFunctions ), functionName );

                // The current bridge kernel must be a BridgeKernel, or the cast throws
                // InvalidCastException before logging starts.
                BridgeManager.Instance.BeginLogging(
                    ( (BridgeKernel)BridgeManager.Instance.CurrentBridgeKernel ).DeviceNumber,
                    bridgeFunction, manager.ManagerType, "Executing function" );
            }
        }

        #region Assorted Helper Functions

        /// <summary>
        /// Forwards precision, forward domain, dimension and length unchanged to
        /// DftiCreateDescriptor and returns its native status.
        /// </summary>
        private static long CreateDescriptor( IntPtr hand, ConfigValue precision,
            ConfigValue forwardDomain, int dimension, int length )
        {
            if( NMathConfiguration.LogVerbose )
            {
                NMathConfiguration.Log( "Native call: DftiCreateDescriptor" );
            }

            return DftiNativeMethods.DftiCreateDescriptor( ref hand,
                precision, forwardDomain, dimension, length );
        }

        /// <summary>
        /// Returns the status of DftiCommitDescriptor; a descriptor has to be committed after
        /// configuration changes before it can compute with them.
        /// </summary>
        private static long CommitDescriptor( IntPtr hand )
        {
            if( NMathConfiguration.LogVerbose )
            {
                NMathConfiguration.Log( "Native call: DftiCommitDescriptor" );
            }

            return DftiNativeMethods.DftiCommitDescriptor( hand );
        }

        /// <summary>
        /// Writes 1 to ConfigParam.NumberOfTransforms, 0 to ConfigParam.InputDistance and ConfigValue.CcsFormat to ConfigParam.PackedFormat, then
        /// commits. Only the commit result is returned; the results of the three DftiSetValue calls
        /// are discarded.
        /// </summary>
        private static long PrepareComplexToRealFFT( IntPtr hand )
        {
            if( NMathConfiguration.LogVerbose )
            {
                NMathConfiguration.Log( "Native call: DftiSetValue" );
            }

            // When verbose logging is on, each setting is logged just before its native call, so
            // the log shows the three sets and the commit in order.
            int managed_error = DftiNativeMethods.DftiSetValue( hand,
               ConfigParam.NumberOfTransforms, 1 );

            if( NMathConfiguration.LogVerbose )
            {
                NMathConfiguration.Log( "Native call: DftiSetValue" );
            }

            DftiNativeMethods.DftiSetValue( hand,
               ConfigParam.InputDistance, 0 );

            if( NMathConfiguration.LogVerbose )
            {
                NMathConfiguration.Log( "Native call: DftiSetValue" );
            }

            DftiNativeMethods.DftiSetValue( hand,
               ConfigParam.PackedFormat,
               ConfigValue.CcsFormat );

            if( NMathConfiguration.LogVerbose )
            {
                NMathConfiguration.Log( "Native call: DftiCommitDescriptor" );
            }

            // The commit is what makes the restored settings active for the next compute on this
            // descriptor.
            return DftiNativeMethods.DftiCommitDescriptor( hand );
        }

        /// <summary>
        /// Returns the native status of DftiFreeDescriptor.
        /// </summary>
        private static long FreeDescriptor( IntPtr hand )
        {
            if( NMathConfiguration.LogVerbose )
            {
                NMathConfiguration.Log( "Native call: DftiFreeDescriptor" );
            }

            return DftiNativeMethods.DftiFreeDescriptor( ref hand );
        }

        /// <summary>
        /// Writes inputStride to ConfigParam.NumberOfTransforms, outputStride to ConfigParam.InputDistance and ConfigValue.PackFormat to
        /// ConfigParam.PackedFormat, then commits. The length parameter is not used, and only the commit result
        /// is returned.
        /// </summary>
        private static long PrepareRealFFT( IntPtr hand, int length,
                                            int inputStride, int outputStride )
        {
            if( NMathConfiguration.LogVerbose )
            {
                NMathConfiguration.Log( "Native call: DftiSetValue" );
            }

            int managed_error = DftiNativeMethods.DftiSetValue( hand,
               ConfigParam.NumberOfTransforms,
               inputStride );

            if( NMathConfiguration.LogVerbose )
            {
                NMathConfiguration.Log( "Native call: DftiSetValue" );
            }

            managed_error = DftiNativeMethods.DftiSetValue( hand,
               ConfigParam.InputDistance,
               outputStride );

            if( NMathConfiguration.LogVerbose )
            {
                NMathConfiguration.Log( "Native call: DftiSetValue" );
            }

            managed_error = DftiNativeMethods.DftiSetValue( hand,
               ConfigParam.PackedFormat,
               ConfigValue.PackFormat );

            if( NMathConfiguration.LogVerbose )
            {
                NMathConfiguration.Log( "Native call: DftiCommitDescriptor" );
            }

            // This commit makes the new stride and packing values active for the compute that the
            // real-data entries run next.
            return DftiNativeMethods.DftiCommitDescriptor( hand );
        }

        #endregion

        /// <summary>
        /// The one-pointer overload makes sure ConfigParam.Placement holds ConfigValue.InPlace before
        /// computing, changing and recommitting the descriptor only when it does not. Consecutive
        /// calls of the same kind therefore skip the extra native calls.
        /// </summary>
        private static unsafe long ComputeForward( IntPtr hand, void* pSrcData )
        {
            // Placement is read from the native descriptor on every call rather than cached, so it
            // reflects changes made by any code path that shares the handle.
            if( !GetInPlace( hand ) )
            {
                SetInPlace( hand );
            }

            if( NMathConfiguration.LogVerbose )
            {
                NMathConfiguration.Log( "Native call: DftiComputeForward" );
            }

            // In in-place mode the input and the output share the buffer at pSrcData.
            return DftiNativeMethods.DftiComputeForward( hand,
                pSrcData );
        }

        /// <summary>
        /// The two-pointer overload switches the descriptor to ConfigValue.NotInPlace when it currently
        /// reads InPlace. Switching back and forth between the one-pointer and two-pointer overloads
        /// costs a set and a commit on every change.
        /// </summary>
        private static unsafe long ComputeForward( IntPtr hand, void* pSrcData,
                                                  void* pDestData )
        {
            if( GetInPlace( hand ) )
            {
                SetNotInPlace( hand );
            }

            if( NMathConfiguration.LogVerbose )
            {
                NMathConfiguration.Log( "Native call: DftiComputeForward" );
            }

            return DftiNativeMethods.DftiComputeForward( hand,
                pSrcData, pDestData );
        }

        /// <summary>
        /// Uses the same placement check as the one-pointer ComputeForward, so the backward entry
        /// points can rely on pSrcData being overwritten.
        /// </summary>
        private static unsafe long ComputeBackward( IntPtr hand, void* pSrcData )
        {
            if( !GetInPlace( hand ) )
            {
                SetInPlace( hand );
            }

            if( NMathConfiguration.LogVerbose )
            {
                NMathConfiguration.Log( "Native call: DftiComputeBackward" );
            }

            return DftiNativeMethods.DftiComputeBackward( hand,
                pSrcData );
        }

        /// <summary>
        /// Mirrors the two-pointer ComputeForward and leaves the descriptor not-in-place, so a
        /// later one-pointer call pays for switching back.
        /// </summary>
        private static unsafe long ComputeBackward( IntPtr hand, void* pSrcData,
                                                   void* pDestData )
        {
            if( GetInPlace( hand ) )
            {
                SetNotInPlace( hand );
            }

            if( NMathConfiguration.LogVerbose )
            {
                NMathConfiguration.Log( "Native call: DftiComputeBackward" );
            }

            return DftiNativeMethods.DftiComputeBackward( hand,
                pSrcData, pDestData );
        }

        #region Assorted Helper Functions

        /// <summary>
        /// Reads ConfigParam.Placement and reports whether it equals ConfigValue.InPlace. The status of
        /// DftiGetValue is ignored, so if the read fails, placement keeps its default value.
        /// </summary>
        private static bool GetInPlace( IntPtr hand )
        {
            ConfigValue placement = default( ConfigValue );

            if( NMathConfiguration.LogVerbose )
            {
                NMathConfiguration.Log( "Native call: DftiGetValue" );
            }

            DftiNativeMethods.DftiGetValue( hand,
                ConfigParam.Placement, ref placement );

            // Any placement other than InPlace, NotInPlace included, gives false, which makes the
            // one-pointer compute paths switch the descriptor.
            return ( placement == ConfigValue.InPlace );
        }

        private static void SetInPlace( IntPtr hand )
        {
            if( NMathConfiguration.LogVerbose )
            {
                NMathConfiguration.Log( "Native call: DftiSetValue" );
            }

            // The commit must follow this set so that the compute called next runs with the new
            // placement.
            int managed_error = DftiNativeMethods.DftiSetValue( hand,
               ConfigParam.Placement,
               ConfigValue.InPlace );

            if( NMathConfiguration.LogVerbose )
            {
                NMathConfiguration.Log( "Native call: DftiCommitDescriptor" );
            }

            long error = DftiNativeMethods.DftiCommitDescriptor( hand );
        }

        private static void SetNotInPlace( IntPtr hand )
        {
            if( NMathConfiguration.LogVerbose )
            {
                NMathConfiguration.Log( "Native call: DftiSetValue" );
            }

            // Uses the same set-then-commit pair as SetInPlace, but writes NotInPlace for the
            // two-pointer compute paths.
            int managed_error = DftiNativeMethods.DftiSetValue( hand,
               ConfigParam.Placement,
               ConfigValue.NotInPlace );

            if( NMathConfiguration.LogVerbose )
            {
                NMathConfiguration.Log( "Native call: DftiCommitDescriptor" );
            }

            long error = DftiNativeMethods.DftiCommitDescriptor( hand );
        }

        #endregion
    }
}
