// Stand-in for the numeric library's data blocks (Core): an array and the offset at which a
// vector's or matrix's elements start.
using System;

namespace CenterSpace.NMath.Core
{
  /// <summary>The array and start offset that each typed data block below holds.</summary>
  [Serializable]
  public class DataBlock<T>
  {
    public T[] Data;
    public int Offset;
    public DataBlock( T[] data, int offset ) { Data = data; Offset = offset; }
  }

  [Serializable]
  public class FloatDataBlock : DataBlock<float>
  {
    public FloatDataBlock( float[] data, int offset ) : base( data, offset ) { }
  }

  [Serializable]
  public class DoubleDataBlock : DataBlock<double>
  {
    public DoubleDataBlock( double[] data, int offset ) : base( data, offset ) { }
  }

  [Serializable]
  public class FloatComplexDataBlock : DataBlock<FloatComplex>
  {
    public FloatComplexDataBlock( FloatComplex[] data, int offset ) : base( data, offset ) { }
  }

  [Serializable]
  public class DoubleComplexDataBlock : DataBlock<DoubleComplex>
  {
    public DoubleComplexDataBlock( DoubleComplex[] data, int offset ) : base( data, offset ) { }
  }
}
