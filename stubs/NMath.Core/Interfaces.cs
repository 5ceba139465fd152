// Stand-in for the numeric library's kernel interfaces (Core, Matrix, Analysis) that the numeric
// kernel implements or calls. Interfaces whose members the kernel never calls stay empty.
using System;

namespace CenterSpace.NMath.Core
{
  public interface INMathKernel { }
  public interface IBlasLikeKernel { }
  public interface IConvolutionKernel { }
  public interface ICorrelationKernel { }
  public interface IVectorMathKernel { }
  public interface ISpecialFunctions { }
  public interface IRandGenKernel { }
  public interface IArpackKernelContract { }
  public interface IBridgeKernel { }

  public interface IComputeDevice
  {
    int DeviceNumber { get; }
  }

  public interface IHardwareConfiguration
  {
    IComputeDevice CPU { get; }
  }

  public interface IConvCorrManager
  {
    IntPtr TaskDescriptor { get; }
    int XShape { get; }
    int YShape { get; }
    int ZShape { get; }
  }

  public interface IFFTManager
  {
    IntPtr DescriptorHandle { get; }
    int Dimension { get; }
    FFTDomain Domain { get; }
    int[] Length { get; }
    ProcessorType ManagerType { get; }
    FFTPrecision Precision { get; }
    IFFTManager GetInstance();
  }

  public unsafe interface IFFTKernel
  {
    void ForwardComplexToComplex( IFFTManager manager, void* pSrcData );
    void ForwardComplexToComplex( IFFTManager manager, void* pSrcData, void* pDestData );
    void ForwardRealToComplex( IFFTManager manager, void* pSrcData, int inputStride, int outputStride );
    void BackwardComplexToComplex( IFFTManager manager, void* pSrcData );
    void BackwardComplexToComplex( IFFTManager manager, void* pSrcData, void* pDestData );
    void BackwardRealToComplex( IFFTManager manager, void* pSrcData, int inputStride, int outputStride );
  }

  public interface IFFTKernelInstantiator
  {
    IFFTKernel CreateKernel();
  }

  /// <summary>The operator a shift-invert Arnoldi solve works with.</summary>
  public interface IArnoldiShiftInvertOperations
  {
    int ProblemSize { get; }
    double Sigma { get; }
    /// <summary>y = B*x.</summary>
    void MatrixVectorProduct( DoubleVector x, DoubleVector y );
    /// <summary>Solves (A - Sigma*B) y = x.</summary>
    void SolveShiftedSystem( DoubleVector x, DoubleVector y );
  }

  /// <summary>A compute device's base.</summary>
  [Serializable]
  public abstract class DeviceBase { }

  /// <summary>The bridge a device is attached to.</summary>
  public class Bridge { }

  /// <summary>Result of an Arnoldi eigenvalue solve.</summary>
  public class ArnoldiEigenvalueSolution
  {
    public int ArnoldiUpdateIterations { get; set; }
    public int NumCovergedRitzValues { get; set; }
    public int Info { get; set; }
    public DoubleVector Eigenvalues { get; set; }
    public DoubleVector Residuals { get; set; }
    public DoubleMatrix Eigenvectors { get; set; }
    public bool EigenvectorsComputed { get; set; }
  }
}

namespace CenterSpace.NMath.Matrix
{
  public interface IMatrixKernel { }
  public interface IMklPardisoSolverKernel { }
  public interface ILevelOneSparseBlasKernel { }
  public interface ILevelTwoSparseBlasKernel { }
}

namespace CenterSpace.NMath.Analysis
{
  public delegate double[] TrustRegionFunction( double[] x );
  public interface ITrustRegionKernel { }
}
