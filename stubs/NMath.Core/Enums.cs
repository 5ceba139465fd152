// Stand-in for the numeric library's enumerations (Core) that the numeric kernel uses. Values that
// reach native code match what those calls expect.
using System;

namespace CenterSpace.NMath.Core
{
  /// <summary>How a matrix argument is transposed and/or conjugated.</summary>
  public enum ConjugateTransposeOption { None, Transpose, Conjugate, ConjugateTranspose }

  /// <summary>Precision of an FFT; COMPLEX_SINGLE and FFT_Single name the same value.</summary>
  public enum FFTPrecision { FFT_Single = 0, COMPLEX_SINGLE = FFT_Single, Double = 1 }

  /// <summary>Domain of an FFT; Complex and COMPLEX name the same value.</summary>
  public enum FFTDomain { Complex = 0, COMPLEX = Complex, Real = 1 }

  /// <summary>Class of a compute device.</summary>
  public enum ProcessorType { CPU, GPU, MKL }

  /// <summary>
  /// The functions the bridge kernel routes. The cfft/zfft names are the ones the FFT kernel
  /// builds for logging.
  /// </summary>
  public enum BridgeFunctions
  {
    SINGLE_GEMM, DOUBLE_GEMM, COMPLEX_GEMM, DOUBLE_COMPLEX_GEMM,
    SINGLE_GEQRF, DOUBLE_GEQRF, COMPLEX_GEQRF, DOUBLE_COMPLEX_GEQRF,
    SINGLE_GETRF, DOUBLE_GETRF, COMPLEX_GETRF, DOUBLE_COMPLEX_GETRF,
    SINGLE_SVD, DOUBLE_SVD, COMPLEX_SVD, DOUBLE_COMPLEX_SVD,
    SINGLE_EIGENVALUE, DOUBLE_EIGENVALUE, COMPLEX_EIGENVALUE, DOUBLE_COMPLEX_EIGENVALUE,
    SINGLE_ORGQR, DOUBLE_ORGQR,
    SINGLE_FFT, DOUBLE_FFT, SINGLE_COMPLEX_2D_FFT, DOUBLE_COMPLEX_2D_FFT,
    cfft1d = SINGLE_FFT, zfft1d = DOUBLE_FFT, cfft2d = SINGLE_COMPLEX_2D_FFT, zfft2d = DOUBLE_COMPLEX_2D_FFT
  }

  /// <summary>Convolution algorithm (native mode value).</summary>
  public enum ConvolutionMode { Auto = 0, Direct = 1, FFT = 2 }

  /// <summary>Correlation algorithm (native mode value).</summary>
  public enum CorrelationMode { Auto = 0, Direct = 1, FFT = 2 }

  /// <summary>Method of uniform random number generation (native method value).</summary>
  public enum UniformRandomNumberGenerationMethod { Standard = 0 }

  /// <summary>A random number stream; only its status values are used by the kernel.</summary>
  public class RandomNumberStream
  {
    public enum StreamStatus { OK, BadUpdate, BrngNotSupported, Failure, FileClose, FileRead, FileWrite, NoFile }
  }
}
