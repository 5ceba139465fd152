// Stand-in for the numeric library's dense matrices and vectors (Core), as the numeric kernel calls
// them: column-major views on a data block (element (i,j) at Offset + i*RowStride + j*ColStride).
using System;

namespace CenterSpace.NMath.Core
{
  /// <summary>Storage order of a matrix's data array.</summary>
  public enum StorageType { ColumnMajor, RowMajor }

  /// <summary>The shape, strides, data block and element access that each typed matrix below has.</summary>
  [Serializable]
  public abstract class DenseMatrix<T, TBlock> where TBlock : DataBlock<T>
  {
    /// <summary>A view of rows x cols elements of a data block with the given strides.</summary>
    protected DenseMatrix( TBlock data, int rows, int cols, int rowStride, int colStride )
    {
      DataBlock = data;
      Rows = rows;
      Cols = cols;
      RowStride = rowStride;
      ColStride = colStride;
    }

    /// <summary>The elements column by column: data itself, or a column-major copy of row-major data.</summary>
    protected static T[] ColumnMajor( int rows, int cols, T[] data, StorageType storage )
    {
      if ( storage == StorageType.ColumnMajor )
        return data;
      T[] cm = new T[rows * cols];
      for ( int i = 0; i < rows; i++ )
        for ( int j = 0; j < cols; j++ )
          cm[i + j * rows] = data[i * cols + j];
      return cm;
    }

    public int Rows { get; private set; }
    public int Cols { get; private set; }
    public int RowStride { get; private set; }
    public int ColStride { get; private set; }
    public TBlock DataBlock { get; private set; }

    /// <summary>True when the elements are stored column by column with no gaps.</summary>
    public bool IsCompactStride
    {
      get { return RowStride == 1 && ColStride == Rows; }
    }

    public T this[int i, int j]
    {
      get { return DataBlock.Data[DataBlock.Offset + i * RowStride + j * ColStride]; }
      set { DataBlock.Data[DataBlock.Offset + i * RowStride + j * ColStride] = value; }
    }
  }

  [Serializable]
  public class FloatMatrix : DenseMatrix<float, FloatDataBlock>
  {
    public FloatMatrix( int rows, int cols, float[] data, StorageType storage )
      : base( new FloatDataBlock( ColumnMajor( rows, cols, data, storage ), 0 ), rows, cols, 1, rows ) { }

    /// <summary>A view of rows x cols elements of a data block with the given strides.</summary>
    public FloatMatrix( FloatDataBlock data, int rows, int cols, int rowStride, int colStride )
      : base( data, rows, cols, rowStride, colStride ) { }
  }

  [Serializable]
  public class DoubleMatrix : DenseMatrix<double, DoubleDataBlock>
  {
    public DoubleMatrix( int rows, int cols, double[] data, StorageType storage )
      : base( new DoubleDataBlock( ColumnMajor( rows, cols, data, storage ), 0 ), rows, cols, 1, rows ) { }

    /// <summary>A view of rows x cols elements of a data block with the given strides.</summary>
    public DoubleMatrix( DoubleDataBlock data, int rows, int cols, int rowStride, int colStride )
      : base( data, rows, cols, rowStride, colStride ) { }
  }

  [Serializable]
  public class FloatComplexMatrix : DenseMatrix<FloatComplex, FloatComplexDataBlock>
  {
    public FloatComplexMatrix( int rows, int cols, FloatComplex[] data, StorageType storage )
      : base( new FloatComplexDataBlock( ColumnMajor( rows, cols, data, storage ), 0 ), rows, cols, 1, rows ) { }

    /// <summary>A view of rows x cols elements of a data block with the given strides.</summary>
    public FloatComplexMatrix( FloatComplexDataBlock data, int rows, int cols, int rowStride, int colStride )
      : base( data, rows, cols, rowStride, colStride ) { }
  }

  [Serializable]
  public class DoubleComplexMatrix : DenseMatrix<DoubleComplex, DoubleComplexDataBlock>
  {
    public DoubleComplexMatrix( int rows, int cols, DoubleComplex[] data, StorageType storage )
      : base( new DoubleComplexDataBlock( ColumnMajor( rows, cols, data, storage ), 0 ), rows, cols, 1, rows ) { }

    /// <summary>A view of rows x cols elements of a data block with the given strides.</summary>
    public DoubleComplexMatrix( DoubleComplexDataBlock data, int rows, int cols, int rowStride, int colStride )
      : base( data, rows, cols, rowStride, colStride ) { }
  }

  [Serializable]
  public class DoubleVector
  {
    public DoubleVector( int length ) : this( new DoubleDataBlock( new double[length], 0 ), length, 1 ) { }

    public DoubleVector( DoubleDataBlock data, int length, int stride )
    {
      DataBlock = data;
      Length = length;
      Stride = stride;
    }

    public DoubleDataBlock DataBlock { get; private set; }
    public double[] Data { get { return DataBlock.Data; } }
    public int Offset { get { return DataBlock.Offset; } }
    public int Length { get; private set; }
    public int Stride { get; private set; }

    public double this[int i]
    {
      get { return DataBlock.Data[DataBlock.Offset + i * Stride]; }
    }
  }

  [Serializable]
  public class FloatVector
  {
    public FloatVector( FloatDataBlock data, int length, int stride )
    {
      DataBlock = data;
      Length = length;
      Stride = stride;
    }

    public FloatDataBlock DataBlock { get; private set; }
    public float[] Data { get { return DataBlock.Data; } }
    public int Offset { get { return DataBlock.Offset; } }
    public int Length { get; private set; }
    public int Stride { get; private set; }
  }
}
