using CenterSpace.NMath.Core;

namespace CenterSpace.NMath.Kernel
{    
    /// <summary>
    /// Factory handing out transform kernels.
    /// </summary>
    public class FFTKernelInstantiator : IFFTKernelInstantiator 
    {
            /// <summary>
            /// Creates a floating point DFT kernel
            /// </summary>
            /// <returns>An FFT kernel</returns>
            public IFFTKernel CreateKernel()
        {
            // Each call yields a new kernel; none are shared.
            return new FFTKernel();
        }
    }
}
