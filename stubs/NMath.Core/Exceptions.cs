// Stand-in for the numeric library's exceptions (Core) that the numeric kernel throws.
using System;

namespace CenterSpace.NMath.Core
{
  [Serializable]
  public class NMathException : Exception
  {
    public NMathException( string message ) : base( message ) { }
    public NMathException( string message, Exception inner ) : base( message, inner ) { }
  }

  [Serializable]
  public class InvalidArgumentException : NMathException
  {
    public InvalidArgumentException( string message ) : base( message ) { }
  }

  [Serializable]
  public class FFTKernelException : NMathException
  {
    public FFTKernelException( string message, int error, int dimension, int length,
      FFTPrecision precision, FFTDomain domain )
      : base( string.Format( "{0}code {1}, dimension {2}, length {3}, {4} {5}", message, error, dimension, length, precision, domain ) )
    {
      ErrorCode = error;
    }

    public int ErrorCode { get; private set; }
  }
}
