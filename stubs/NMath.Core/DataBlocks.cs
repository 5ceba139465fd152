// Stand-in for the numeric library's data blocks (Core): an array and the offset at which a
// vector's or matrix's elements start.
using System;

namespace CenterSpace.NMath.Core
{
  [Serializable]
  public class FloatDataBlock
  {
    public float[] Data;
    public int Offset;
    public FloatDataBlock( float[] data, int offset ) { Data = data; Offset = offset; }
  }

  [Serializable]
  public class DoubleDataBlock
  {
    public double[] Data;
    public int Offset;
    public DoubleDataBlock( double[] data, int offset ) { Data = data; Offset = offset; }
  }

  [Serializable]
  public class FloatComplexDataBlock
  {
    public FloatComplex[] Data;
    public int Offset;
    public FloatComplexDataBlock( FloatComplex[] data, int offset ) { Data = data; Offset = offset; }
  }

  [Serializable]
  public class DoubleComplexDataBlock
  {
    public DoubleComplex[] Data;
    public int Offset;
    public DoubleComplexDataBlock( DoubleComplex[] data, int offset ) { Data = data; Offset = offset; }
  }
}
