// Stand-in for the numeric library's dense matrices and vectors (Core), as the 004 kernel calls
// them: column-major views on a data block (element (i,j) at Offset + i*RowStride + j*ColStride).
using System;

namespace CenterSpace.NMath.Core
{
  /// <summary>Storage order of a matrix's data array.</summary>
  public enum StorageType { ColumnMajor, RowMajor }

  [Serializable]
  public class FloatMatrix
  {
    public FloatMatrix( int rows, int cols, float[] data, StorageType storage )
    {
      Rows = rows;
      Cols = cols;
      if ( storage == StorageType.ColumnMajor )
      {
        DataBlock = new FloatDataBlock( data, 0 );
      }
      else
      {
        float[] cm = new float[rows * cols];
        for ( int i = 0; i < rows; i++ )
          for ( int j = 0; j < cols; j++ )
            cm[i + j * rows] = data[i * cols + j];
        DataBlock = new FloatDataBlock( cm, 0 );
      }
      RowStride = 1;
      ColStride = rows;
    }

    /// <summary>A view of rows x cols elements of a data block with the given strides.</summary>
    public FloatMatrix( FloatDataBlock data, int rows, int cols, int rowStride, int colStride )
    {
      DataBlock = data;
      Rows = rows;
      Cols = cols;
      RowStride = rowStride;
      ColStride = colStride;
    }

    public int Rows { get; private set; }
    public int Cols { get; private set; }
    public int RowStride { get; private set; }
    public int ColStride { get; private set; }
    public FloatDataBlock DataBlock { get; private set; }

    /// <summary>True when the elements are stored column by column with no gaps.</summary>
    public bool IsCompactStride
    {
      get { return RowStride == 1 && ColStride == Rows; }
    }

    public float this[int i, int j]
    {
      get { return DataBlock.Data[DataBlock.Offset + i * RowStride + j * ColStride]; }
      set { DataBlock.Data[DataBlock.Offset + i * RowStride + j * ColStride] = value; }
    }
  }

  [Serializable]
  public class DoubleMatrix
  {
    public DoubleMatrix( int rows, int cols, double[] data, StorageType storage )
    {
      Rows = rows;
      Cols = cols;
      if ( storage == StorageType.ColumnMajor )
      {
        DataBlock = new DoubleDataBlock( data, 0 );
      }
      else
      {
        double[] cm = new double[rows * cols];
        for ( int i = 0; i < rows; i++ )
          for ( int j = 0; j < cols; j++ )
            cm[i + j * rows] = data[i * cols + j];
        DataBlock = new DoubleDataBlock( cm, 0 );
      }
      RowStride = 1;
      ColStride = rows;
    }

    /// <summary>A view of rows x cols elements of a data block with the given strides.</summary>
    public DoubleMatrix( DoubleDataBlock data, int rows, int cols, int rowStride, int colStride )
    {
      DataBlock = data;
      Rows = rows;
      Cols = cols;
      RowStride = rowStride;
      ColStride = colStride;
    }

    public int Rows { get; private set; }
    public int Cols { get; private set; }
    public int RowStride { get; private set; }
    public int ColStride { get; private set; }
    public DoubleDataBlock DataBlock { get; private set; }

    /// <summary>True when the elements are stored column by column with no gaps.</summary>
    public bool IsCompactStride
    {
      get { return RowStride == 1 && ColStride == Rows; }
    }

    public double this[int i, int j]
    {
      get { return DataBlock.Data[DataBlock.Offset + i * RowStride + j * ColStride]; }
      set { DataBlock.Data[DataBlock.Offset + i * RowStride + j * ColStride] = value; }
    }
  }

  [Serializable]
  public class FloatComplexMatrix
  {
    public FloatComplexMatrix( int rows, int cols, FloatComplex[] data, StorageType storage )
    {
      Rows = rows;
      Cols = cols;
      if ( storage == StorageType.ColumnMajor )
      {
        DataBlock = new FloatComplexDataBlock( data, 0 );
      }
      else
      {
        FloatComplex[] cm = new FloatComplex[rows * cols];
        for ( int i = 0; i < rows; i++ )
          for ( int j = 0; j < cols; j++ )
            cm[i + j * rows] = data[i * cols + j];
        DataBlock = new FloatComplexDataBlock( cm, 0 );
      }
      RowStride = 1;
      ColStride = rows;
    }

    /// <summary>A view of rows x cols elements of a data block with the given strides.</summary>
    public FloatComplexMatrix( FloatComplexDataBlock data, int rows, int cols, int rowStride, int colStride )
    {
      DataBlock = data;
      Rows = rows;
      Cols = cols;
      RowStride = rowStride;
      ColStride = colStride;
    }

    public int Rows { get; private set; }
    public int Cols { get; private set; }
    public int RowStride { get; private set; }
    public int ColStride { get; private set; }
    public FloatComplexDataBlock DataBlock { get; private set; }

    /// <summary>True when the elements are stored column by column with no gaps.</summary>
    public bool IsCompactStride
    {
      get { return RowStride == 1 && ColStride == Rows; }
    }

    public FloatComplex this[int i, int j]
    {
      get { return DataBlock.Data[DataBlock.Offset + i * RowStride + j * ColStride]; }
      set { DataBlock.Data[DataBlock.Offset + i * RowStride + j * ColStride] = value; }
    }
  }

  [Serializable]
  public class DoubleComplexMatrix
  {
    public DoubleComplexMatrix( int rows, int cols, DoubleComplex[] data, StorageType storage )
    {
      Rows = rows;
      Cols = cols;
      if ( storage == StorageType.ColumnMajor )
      {
        DataBlock = new DoubleComplexDataBlock( data, 0 );
      }
      else
      {
        DoubleComplex[] cm = new DoubleComplex[rows * cols];
        for ( int i = 0; i < rows; i++ )
          for ( int j = 0; j < cols; j++ )
            cm[i + j * rows] = data[i * cols + j];
        DataBlock = new DoubleComplexDataBlock( cm, 0 );
      }
      RowStride = 1;
      ColStride = rows;
    }

    /// <summary>A view of rows x cols elements of a data block with the given strides.</summary>
    public DoubleComplexMatrix( DoubleComplexDataBlock data, int rows, int cols, int rowStride, int colStride )
    {
      DataBlock = data;
      Rows = rows;
      Cols = cols;
      RowStride = rowStride;
      ColStride = colStride;
    }

    public int Rows { get; private set; }
    public int Cols { get; private set; }
    public int RowStride { get; private set; }
    public int ColStride { get; private set; }
    public DoubleComplexDataBlock DataBlock { get; private set; }

    /// <summary>True when the elements are stored column by column with no gaps.</summary>
    public bool IsCompactStride
    {
      get { return RowStride == 1 && ColStride == Rows; }
    }

    public DoubleComplex this[int i, int j]
    {
      get { return DataBlock.Data[DataBlock.Offset + i * RowStride + j * ColStride]; }
      set { DataBlock.Data[DataBlock.Offset + i * RowStride + j * ColStride] = value; }
    }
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
