/*
 * Runs the NMath kernel's BLAS and LAPACK wrappers in double, float and both complex types, on 2
 * by 2 and 3 by 3 cases whose answers can be worked by hand. xUnit creates the class anew for each
 * test, so the blas and lapack fields are fresh each time. The helpers D, F, Z and C wrap arrays
 * as data blocks, and the tests read the results straight from those arrays. Near and its overload
 * are internal so that KernelSparseTests can share them. DiagonalShiftInvert supplies the operator
 * for the Arnoldi test.
 */
using System;
using System.Linq;
using System.Text;
using CenterSpace.NMath.Core;
using CenterSpace.NMath.Kernel;
using Xunit;

// The numeric kernel's jobs through its own classes, on small column-major matrices.
public class KernelTests
{
  readonly DotNetBlas blas = new DotNetBlas();
  readonly MatrixDotNetBlas lapack = new MatrixDotNetBlas();

  /// <summary>
  /// The block helpers always start at offset 0; each call gives stride and layout separately.
  /// </summary>
  static DoubleDataBlock D( params double[] x ) { return new DoubleDataBlock( x, 0 ); }
  static FloatDataBlock F( params float[] x ) { return new FloatDataBlock( x, 0 ); }
  static DoubleComplexDataBlock Z( params DoubleComplex[] x ) { return new DoubleComplexDataBlock( x, 0 ); }
  static FloatComplexDataBlock C( params FloatComplex[] x ) { return new FloatComplexDataBlock( x, 0 ); }
  static DoubleComplex Zc( double re, double im ) { return new DoubleComplex( re, im ); }
  static FloatComplex Cc( double re, double im ) { return new FloatComplex( re, im ); }

  /// <summary>
  /// Checks each element against an absolute tolerance, 1e-9 unless given, so a failure names the
  /// index; the lengths must match first.
  /// </summary>
  internal static void Near( double[] expected, double[] actual, double tol = 1e-9 )
  {
    Assert.Equal( expected.Length, actual.Length );
    for ( int i = 0; i < expected.Length; i++ )
      Assert.True( Math.Abs( expected[i] - actual[i] ) <= tol, $"[{i}] expected {expected[i]}, got {actual[i]}" );
  }
  /// <summary>
  /// The real and imaginary parts must each lie within tol.
  /// </summary>
  internal static void Near( double re, double im, DoubleComplex z, double tol = 1e-9 )
  {
    Assert.True( Math.Abs( z.Real - re ) <= tol && Math.Abs( z.Imag - im ) <= tol, $"expected ({re},{im}), got {z}" );
  }
  /// <summary>
  /// Re and Dbl widen complex and float results to double arrays so one Near serves every type. Re
  /// drops the imaginary parts.
  /// </summary>
  static double[] Re( DoubleComplex[] z ) { return z.Select( v => v.Real ).ToArray(); }
  static double[] Re( FloatComplex[] z ) { return z.Select( v => (double)v.Real ).ToArray(); }
  static double[] Dbl( float[] x ) { return x.Select( v => (double)v ).ToArray(); }

  [Fact]
  public void ReductionsAndStatistics()
  {
    var x = D( 1, 2, 3, 4 );
    Assert.Equal( 10.0, blas.Sum( 4, x, 1 ) );
    Assert.Equal( 24.0, blas.Product( 4, x, 1 ) );
    // MaxIndex is zero-based: the 4 sits at index 3.
    Assert.Equal( 3, blas.MaxIndex( 4, x, 1 ) );
    // Variance divides by n. The mean is 2.5, the squared deviations 2.25, 0.25, 0.25 and 2.25 sum
    // to 5, and 5/4 = 1.25.
    Assert.Equal( 1.25, blas.Variance( 4, x, 1 ), 12 );
    Assert.Equal( 4.0, blas.Sum( 2, x, 2 ) ); // stride 2: 1 + 3
    Assert.Equal( 1.25f, blas.Variance( 4, F( 1, 2, 3, 4 ), 1 ), 5 );
    // equal values: exactly zero, without the one-pass rounding residue
    Assert.Equal( 0f, blas.Variance( 3, F( 0.1f, 0.1f, 0.1f ), 1 ) );
    // (1 + i)(3 - i) = 4 + 2i.
    Near( 4, 2, blas.Product( 2, Z( Zc( 1, 1 ), Zc( 3, -1 ) ), 1 ) );
    // (1 + i) + (3 - i) = 4 + 0i, both parts exact in float.
    FloatComplex cs = blas.Sum( 2, C( Cc( 1, 1 ), Cc( 3, -1 ) ), 1 );
    Assert.Equal( 4f, cs.Real );
    Assert.Equal( 0f, cs.Imag );
  }

  [Fact]
  public void BlasLevelOne()
  {
    var x = D( 3, -7, 1, 5 );
    Assert.Equal( 30.0, blas.dot( 4, D( 1, 2, 3, 4 ), 1, D( 1, 2, 3, 4 ), 1 ) );
    Assert.Equal( 30f, blas.dot( 4, F( 1, 2, 3, 4 ), 1, F( 1, 2, 3, 4 ), 1 ) );
    // 9 + 49 + 1 + 25 = 84.
    Assert.Equal( Math.Sqrt( 84 ), blas.nrm2( 4, x.Data ), 12 );
    Assert.Equal( 16.0, blas.asum( 4, x, 1 ) );
    // amax and amin are zero-based: |-7| sits at 1 and |1| at 2. asum is 3 + 7 + 1 + 5.
    Assert.Equal( 1, blas.amax( 4, x, 1 ) );
    Assert.Equal( 2, blas.amin( 4, x, 1 ) );
    Assert.Equal( 2, blas.amin( 4, F( 3, -7, 1, 5 ), 1 ) );
    // complex dots go through the result-pointer form
    var z = Z( Zc( 1, 2 ), Zc( 3, -1 ) );
    // DotDoubleComplex conjugates neither side: (1 + 2i)^2 + (3 - i)^2 = (-3 + 4i) + (8 - 6i) = 5
    // - 2i. conjdot gives the squared moduli 5 + 10 = 15.
    Near( 5, -2, blas.DotDoubleComplex( 2, z, 1, z, 1 ) );
    Near( 15, 0, blas.conjdot( 2, z, 1, z, 1 ) );
    var c = C( Cc( 1, 2 ), Cc( 3, -1 ) );
    // The float complex results are cast to DoubleComplex for Near, with a looser 1e-5 tolerance.
    Near( 5, -2, (DoubleComplex)blas.DotFloatComplex( 2, c, 1, c, 1 ), 1e-5 );
    Near( 15, 0, (DoubleComplex)blas.conjdot( 2, c, 1, c, 1 ), 1e-5 );
    // |1+2i| = 3 is the largest, |0.5-0.5i| = 1 the smallest by |re| + |im|
    var w = Z( Zc( 1, 2 ), Zc( 0.5, -0.5 ), Zc( -2, 0 ) );
    Assert.Equal( 0, blas.MaxAbsIndexDoubleComplex( 3, w, 1 ) );
    Assert.Equal( 1, blas.MinAbsIndexDoubleComplex( 3, w, 1 ) );
    // by squared modulus, each element's real and imaginary part read together
    Assert.Equal( 1, blas.amaxL2( 2, Z( Zc( 1, 0 ), Zc( 0, 3 ) ), 1 ) );
    Assert.Equal( 0, blas.aminL2( 2, Z( Zc( 0, 1 ), Zc( 3, 0 ) ), 1 ) );
    Assert.Equal( 1, blas.amaxL2( 2, C( Cc( 1, 0 ), Cc( 0, 3 ) ), 1 ) );
    Assert.Equal( 0, blas.aminL2( 2, C( Cc( 0, 1 ), Cc( 3, 0 ) ), 1 ) );
    // axpy and scale
    var y = D( 1, 1, 1, 1 );
    // y += x gives [2 3 4 5], and doubling then gives [4 6 8 10].
    blas.Add( 4, 1, D( 1, 2, 3, 4 ), 1, 4, y, 1, 4 );
    blas.Scale( 4, 2.0, y, 1 );
    Near( new double[] { 4, 6, 8, 10 }, y.Data );
    var yy = new double[2];
    // Multiply overwrites y with 3x rather than adding to it.
    blas.Multiply( 2, 3.0, D( 1, 2 ), 1, D( yy ), 1 );
    Near( new double[] { 3, 6 }, yy );
    var zz = new DoubleComplex[1];
    // i(1 + 2i) = -2 + i.
    blas.Multiply( 1, Zc( 0, 1 ), Z( Zc( 1, 2 ) ), 1, Z( zz ), 1 );
    Near( -2, 1, zz[0] );
  }

  // A = [1 2; 3 4], B = [5 6; 7 8]
  static readonly double[] A = { 1, 3, 2, 4 }, B = { 5, 7, 6, 8 };

  [Fact]
  public void MatrixProductsAndNorms()
  {
    var c = new double[4];
    // The arguments are m, n and k, then each matrix with its row and column stride. Stride 1 down
    // a column and 2 across reads {1, 3, 2, 4} as [1 2; 3 4]. AB = [19 22; 43 50] comes back
    // column-major.
    blas.Product( 2, 2, 2, D( A ), 1, 2, D( B ), 1, 2, D( c ), 1, 2 );
    Near( new double[] { 19, 43, 22, 50 }, c );
    // A' B = [1 3; 2 4] B = [26 30; 38 44].
    blas.TransposeProduct( 2, 2, 2, D( A ), 1, 2, D( B ), 1, 2, D( c ), 1, 2 );
    Near( new double[] { 26, 38, 30, 44 }, c );
    var f = new float[4];
    blas.Product( 2, 2, 2, F( 1, 3, 2, 4 ), 1, 2, F( 5, 7, 6, 8 ), 1, 2, F( f ), 1, 2 );
    Near( new double[] { 19, 43, 22, 50 }, Dbl( f ) );
    blas.TransposeProduct( 2, 2, 2, F( 1, 3, 2, 4 ), 1, 2, F( 5, 7, 6, 8 ), 1, 2, F( f ), 1, 2 );
    Near( new double[] { 26, 38, 30, 44 }, Dbl( f ) );
    // row-major storage (row stride 2, column stride 1) of the same A times B
    blas.Product( 2, 2, 2, D( 1, 2, 3, 4 ), 2, 1, D( B ), 1, 2, D( c ), 1, 2 );
    Near( new double[] { 19, 43, 22, 50 }, c );

    // complex: A = [i 1; 0 2], B = [1 0; i 1]
    var za = Z( Zc( 0, 1 ), 0, 1, 2 );
    var zb = Z( 1, Zc( 0, 1 ), 0, 1 );
    var zc = new DoubleComplex[4];
    // AB = [i + i, 1; 2i, 2] = [2i 1; 2i 2].
    blas.Product( 2, 2, 2, za, 1, 2, zb, 1, 2, Z( zc ), 1, 2 );
    Near( 0, 2, zc[0] ); Near( 0, 2, zc[1] ); Near( 1, 0, zc[2] ); Near( 2, 0, zc[3] );
    // A^H = [-i 0; 1 2], so A^H B = [-i 0; 1 + 2i 2].
    blas.ConjTransposeProduct( 2, 2, 2, za, 1, 2, zb, 1, 2, Z( zc ), 1, 2 );
    Near( 0, -1, zc[0] ); Near( 1, 2, zc[1] ); Near( 0, 0, zc[2] ); Near( 2, 0, zc[3] );
    var cc = new FloatComplex[4];
    // The plain transpose keeps i unconjugated: A' B = [i 0; 1 + 2i 2].
    blas.TransposeProduct( 2, 2, 2, C( Cc( 0, 1 ), 0, 1, 2 ), 1, 2, C( 1, Cc( 0, 1 ), 0, 1 ), 1, 2, C( cc ), 1, 2 );
    Near( 0, 1, (DoubleComplex)cc[0], 1e-6 ); Near( 1, 2, (DoubleComplex)cc[1], 1e-6 );
    Near( 0, 0, (DoubleComplex)cc[2], 1e-6 ); Near( 2, 0, (DoubleComplex)cc[3], 1e-6 );

    // matrix times vector overwrites y: [1 2; 3 4; 5 6] [1 1] = [3 7 11], y stepping backwards
    var fy = new float[] { 9, 9, 9 };
    // The shorter overload is matrix times vector: m 3, n 2, A with strides 1 and 3, x with stride
    // 1, then y.
    blas.Product( 3, 2, F( 1, 3, 5, 2, 4, 6 ), 1, 3, F( 1, 1 ), 1, new FloatDataBlock( fy, 2 ), -1 );
    Near( new double[] { 11, 7, 3 }, Dbl( fy ) );
    var zy = new[] { Zc( 9, 9 ), Zc( 9, 9 ) };
    // A [1 1]' = [i + 1, 2]; below, A^H [1 1]' = [-i, 1 + 2].
    blas.Product( 2, 2, za, 1, 2, Z( 1, 1 ), 1, Z( zy ), 1 );
    Near( 1, 1, zy[0] ); Near( 2, 0, zy[1] );
    blas.ConjTransposeProduct( 2, 2, za, 1, 2, Z( 1, 1 ), 1, Z( zy ), 1 );
    Near( 0, -1, zy[0] ); Near( 3, 0, zy[1] );

    // The 1-norm is the largest column sum, max(1 + 3, 2 + 4) = 6. The infinity norm is the
    // largest row sum, max(1 + 2, 3 + 4) = 7.
    Assert.Equal( 6.0, blas.MatrixNorm( '1', 2, 2, 2, D( A ) ) );
    Assert.Equal( 7.0, blas.MatrixNorm( 'I', 2, 2, 2, D( A ) ) );
    // 1 + 4 + 9 + 16 = 30.
    Assert.Equal( Math.Sqrt( 30 ), blas.FrobNorm( 2, 2, 2, D( A ) ), 12 );
    // A 1 by 2 row [3, 4i] with leading dimension 1: sqrt(9 + 16) = 5.
    Assert.Equal( 5f, blas.FrobNorm( 1, 2, 1, C( Cc( 3, 0 ), Cc( 0, 4 ) ) ), 5 );
  }

  [Fact]
  public void LargeProductsUseGemmAndAgreeWithDotProducts()
  {
    // n is the kernel's cutoff constant. The call with the trailing true gives the result that the
    // default call must match.
    const int n = DotNetBlas.MATRIX_MULT_WITH_DOT_CUTOFF;
    // The entries are small integers, -3..3 and -2..2, so every sum is exact in double and (0,0)
    // can be checked with Equal.
    var a = Enumerable.Range( 0, n * n ).Select( i => (double)( i % 7 - 3 ) ).ToArray();
    var b = Enumerable.Range( 0, n * n ).Select( i => (double)( i % 5 - 2 ) ).ToArray();
    double[] byGemm = new double[n * n], byDot = new double[n * n];
    blas.Product( n, n, n, D( a ), 1, n, D( b ), 1, n, D( byGemm ), 1, n );
    blas.Product( n, n, n, D( a ), 1, n, D( b ), 1, n, D( byDot ), 1, n, true );
    Near( byDot, byGemm );
    // element (0,0) by hand
    Assert.Equal( Enumerable.Range( 0, n ).Sum( l => a[l * n] * b[l] ), byGemm[0] );

    // Both factors get nonzero imaginary parts, so conjugating the left one changes the result.
    var za = a.Select( v => Zc( v, 1 ) ).ToArray();
    var zb = b.Select( v => Zc( 1, v ) ).ToArray();
    DoubleComplex[] zg = new DoubleComplex[n * n], zd = new DoubleComplex[n * n];
    blas.ConjTransposeProduct( n, n, n, Z( za ), 1, n, Z( zb ), 1, n, Z( zg ), 1, n );
    blas.ConjTransposeProduct( n, n, n, Z( za ), 1, n, Z( zb ), 1, n, Z( zd ), 1, n, true );
    // Real and imaginary parts are compared separately because Near takes double arrays.
    Near( Re( zd ), Re( zg ) );
    Near( zd.Select( v => v.Imag ).ToArray(), zg.Select( v => v.Imag ).ToArray() );
  }

  [Fact]
  public void GeneralMatrixMultiplyCompactAndStrided()
  {
    var c = new DoubleMatrix( 2, 2, new double[4], StorageType.ColumnMajor );
    // 'N' with 'T' gives A B' = [1 2; 3 4] [5 7; 6 8] = [17 23; 39 53].
    blas.GeneralMatrixMultiply( 'N', 'T', 2, 2, 2, new DoubleMatrix( 2, 2, A, StorageType.ColumnMajor ),
      new DoubleMatrix( 2, 2, B, StorageType.ColumnMajor ), c );
    Near( new double[] { 17, 39, 23, 53 }, c.DataBlock.Data );

    // A as every other element of a longer block (not compact): the managed multiply
    var spread = new DoubleMatrix( new DoubleDataBlock( new double[] { 1, 0, 3, 0, 2, 0, 4, 0 }, 0 ), 2, 2, 2, 4 );
    Assert.False( spread.IsCompactStride );
    // A' B = [26 30; 38 44].
    blas.GeneralMatrixMultiply( 'T', 'N', 2, 2, 2, spread, new DoubleMatrix( 2, 2, B, StorageType.ColumnMajor ), c );
    Near( new double[] { 26, 38, 30, 44 }, c.DataBlock.Data );

    // conjugate transpose on the managed path: x^H x for x = [1+2i; 3-i]
    var x = new DoubleComplexMatrix( new DoubleComplexDataBlock( new[] { Zc( 1, 2 ), 0, Zc( 3, -1 ), 0 }, 0 ), 2, 1, 2, 4 );
    var r = new DoubleComplexMatrix( 1, 1, new DoubleComplex[1], StorageType.ColumnMajor );
    blas.GeneralMatrixMultiply( 'C', 'N', 1, 1, 2, x, x, r );
    Near( 15, 0, r[0, 0] );
    var fr = new FloatMatrix( 2, 2, new float[4], StorageType.ColumnMajor );
    blas.GeneralMatrixMultiply( 'N', 'N', 2, 2, 2, new FloatMatrix( 2, 2, new float[] { 1, 3, 2, 4 }, StorageType.ColumnMajor ),
      new FloatMatrix( 2, 2, new float[] { 5, 7, 6, 8 }, StorageType.ColumnMajor ), fr );
    Near( new double[] { 19, 43, 22, 50 }, Dbl( fr.DataBlock.Data ) );
  }

  [Fact]
  public void LuInverseAndConditionNumber()
  {
    // A = [4 3; 6 3]: inverse [-1/2 1/2; 1 -2/3], 1-norm condition 10 * 1.5 = 15
    var ipvt = new int[2];
    var a = new double[] { 4, 6, 3, 3 };
    // Pivots come back zero-based. Column 1 brings up row 1 (the 6), and the second pivot keeps
    // its row.
    Assert.Equal( 0, blas.LUFactorization( 2, 2, D( a ), ipvt ) );
    Assert.Equal( new[] { 1, 1 }, ipvt );
    // The inverse overwrites the factors. det = 12 - 18 = -6, so A^-1 = [3 -3; -6 4] / -6.
    Assert.Equal( 0, blas.LUInverse( 2, D( a ), 2, ipvt ) );
    Near( new double[] { -0.5, 1, 0.5, -2.0 / 3 }, a );

    var f = new float[] { 4, 6, 3, 3 };
    blas.LUFactorization( 2, 2, F( f ), ipvt );
    // LUCond takes the 1-norm of A, 10 (column sums 10 and 6), and returns the reciprocal
    // condition. With ||A^-1||_1 = 1.5, that is 1 / (10 * 1.5).
    Assert.Equal( 15f, 1 / blas.LUCond( '1', 2, 10f, F( f ), 2 ), 3 );
    blas.LUInverse( 2, F( f ), 2, ipvt );
    Near( new double[] { -0.5, 1, 0.5, -2.0 / 3 }, Dbl( f ), 1e-6 );

    // The same real values as complex; only the real parts of the inverse are checked.
    var z = new DoubleComplex[] { 4, 6, 3, 3 };
    blas.LUFactorization( 2, 2, Z( z ), ipvt );
    Assert.Equal( 15.0, 1 / blas.LUCond( '1', 2, 10.0, Z( z ), 2 ), 9 );
    blas.LUInverse( 2, Z( z ), 2, ipvt );
    Near( new double[] { -0.5, 1, 0.5, -2.0 / 3 }, Re( z ) );

    var c = new FloatComplex[] { 4f, 6f, 3f, 3f };
    blas.LUFactorization( 2, 2, C( c ), ipvt );
    Assert.Equal( 15f, 1 / blas.LUCond( '1', 2, 10f, C( c ), 2 ), 3 );
    blas.LUInverse( 2, C( c ), 2, ipvt );
    Near( new double[] { -0.5, 1, 0.5, -2.0 / 3 }, Re( c ), 1e-6 );

    // singular: U(2,2) = 0 is reported, and so is the failed inverse
    var s = new double[] { 1, 2, 2, 4 };
    // [1 2; 2 4] has rank 1. The return is the one-based index of the zero pivot, and LUInverse
    // reports the same.
    Assert.Equal( 2, blas.LUFactorization( 2, 2, D( s ), ipvt ) );
    Assert.Equal( 2, blas.LUInverse( 2, D( s ), 2, ipvt ) );
  }

  [Fact]
  public void EigenvaluesAndSchur()
  {
    double[] wr = new double[2], wi = new double[2], vl = new double[4], vr = new double[4];
    // Column-major [0 1; -2 -3]: lambda^2 + 3 lambda + 2 = 0 gives -1 and -2. 'N' with 'V' asks
    // for right eigenvectors only.
    Assert.Equal( 0, lapack.EigDecompNoPreCondition( 'N', 'V', 2, D( 0, -2, 1, -3 ), 2, D( wr ), D( wi ), D( vl ), 2, D( vr ), 2 ) );
    Near( new double[] { -1, -2 }, wr );
    // eigenvector of -1 is along [1 -1]
    Assert.Equal( -vr[0], vr[1], 9 );

    // rotation [0 -1; 1 0]: +-i
    Assert.Equal( 0, lapack.EigDecompNoPreCondition( 'N', 'N', 2, D( 0, 1, -1, 0 ), 2, D( wr ), D( wi ), D( vl ), 1, D( vr ), 1 ) );
    Near( new double[] { 0, 0 }, wr );
    // wi holds the imaginary parts of the conjugate pair, +1 first.
    Near( new double[] { 1, -1 }, wi );

    float[] fr = new float[2], fi = new float[2];
    // No vectors are asked for, so vl and vr get one-element arrays with leading dimension 1.
    lapack.EigDecompNoPreCondition( 'N', 'N', 2, F( 0, -2, 1, -3 ), 2, F( fr ), F( fi ), F( new float[1] ), 1, F( new float[1] ), 1 );
    Near( new double[] { -1, -2 }, Dbl( fr ), 1e-5 );

    var w = new DoubleComplex[2];
    lapack.EigDecompNoPreCondition( 'N', 'N', 2, Z( 0, 1, -1, 0 ), 2, Z( w ), Z( new DoubleComplex[1] ), 1, Z( new DoubleComplex[1] ), 1 );
    // The test does not fix the order of the complex eigenvalues, so they are sorted by imaginary
    // part before checking.
    w = w.OrderBy( v => v.Imag ).ToArray();
    Near( 0, -1, w[0] ); Near( 0, 1, w[1] );

    // symmetric [2 1; 1 2] packed upper: 1 and 3
    double[] ev = new double[2], z = new double[4];
    // The packed upper form of [2 1; 1 2] is 2, 1, 2. The eigenvalues come back ascending, with
    // the vectors in z.
    Assert.Equal( 0, lapack.SymmetricPackedEigDecomp( 'V', 'A', 2, D( 2, 1, 2 ), 0, 0, 0, 0, 0, D( ev ), D( z ), 2, new int[2] ) );
    Near( new double[] { 1, 3 }, ev );

    // Schur of [0 1; -2 -3]: triangular T with the eigenvalues on its diagonal, Z orthogonal
    double[] t = { 0, -2, 1, -3 }, zs = new double[4];
    Assert.Equal( 0, lapack.SchurDecomp( 2, D( t ), 2, D( zs ), D( wr ), D( wi ) ) );
    // t is overwritten by T. Both eigenvalues are real, so its subdiagonal t[1] is zero and its
    // diagonal equals wr.
    Assert.Equal( 0.0, t[1], 12 );
    Near( wr, new[] { t[0], t[3] } );
    Near( new double[] { -1, -2 }, wr.OrderByDescending( v => v ).ToArray() );
    // The first column of Z has unit length.
    Assert.Equal( 1.0, zs[0] * zs[0] + zs[1] * zs[1], 12 );
  }

  [Fact]
  public void QrPivotedQrAndQ()
  {
    // A = [3 1; 4 2]: R = [-5 -2.2; 0 0.4], Q = [-0.6 -0.8; -0.8 0.6]
    double[] a = { 3, 4, 1, 2 }, tau = new double[2];
    // R sits in the upper triangle of a, with the Householder vectors below it. Column 1 has norm
    // 5, so R11 = -5 and R12 = -(3*1 + 4*2)/5 = -2.2. |R22| = |det A| / 5 = 2/5, and its sign is
    // left open.
    Assert.Equal( 0, lapack.QRDecomp( 2, 2, D( a ), 2, D( tau ) ) );
    Near( new double[] { -5, -2.2, 0.4 }, new[] { a[0], a[2], Math.Abs( a[3] ) } );
    var qc = new double[] { 1, 0, 0, 1 };
    // Applying Q to the identity gives Q itself.
    Assert.Equal( 0, lapack.MultiplyByQFromQR( 'L', 'N', 2, 2, 2, D( a ), 2, D( tau ), D( qc ), 2 ) );
    Near( new double[] { -0.6, -0.8, -0.8, 0.6 }, qc );
    // GetQFromQR overwrites a with the explicit Q, so a no longer holds R afterwards.
    Assert.Equal( 0, lapack.GetQFromQR( 2, 2, 2, D( a ), 2, D( tau ) ) );
    Near( new double[] { -0.6, -0.8, -0.8, 0.6 }, a );

    // pivoting brings the longer second column first
    double[] p = { 1, 0, 3, 4 };
    var jpvt = new int[2];
    Assert.Equal( 0, lapack.QRDecompWithPivoting( 2, 2, D( p ), 2, jpvt, D( tau ) ) );
    Assert.Equal( new[] { 1, 0 }, jpvt );
    Assert.Equal( 5.0, Math.Abs( p[0] ), 12 );

    float[] f = { 3, 4, 1, 2 }, ftau = new float[2];
    Assert.Equal( 0, lapack.QRDecomp( 2, 2, F( f ), 2, F( ftau ) ) );
    Assert.Equal( -5f, f[0], 5 );
    // The same real values as complex; only the modulus of R11 is checked.
    var z = new DoubleComplex[] { 3, 4, 1, 2 };
    var ztau = new DoubleComplex[2];
    Assert.Equal( 0, lapack.QRDecomp( 2, 2, Z( z ), 2, Z( ztau ) ) );
    Assert.Equal( 5.0, Math.Sqrt( z[0].Real * z[0].Real + z[0].Imag * z[0].Imag ), 9 );
  }

  [Fact]
  public void SvdAndGeneralizedSvd()
  {
    double[] s = new double[2], u = new double[4], vt = new double[4];
    // diag(3, -4) has singular values 4 and 3, largest first.
    Assert.Equal( 0, lapack.SVDFromGeneral( 'A', 'A', 2, 2, D( 3, 0, 0, -4 ), 2, D( s ), D( u ), 2, D( vt ), 2 ) );
    Near( new double[] { 4, 3 }, s );
    Assert.Equal( 0, lapack.SVDFromGeneralDC( 'A', 2, 2, D( 3, 0, 0, -4 ), 2, D( s ), D( u ), 2, D( vt ), 2 ) );
    Near( new double[] { 4, 3 }, s );
    // u * diag(s) * vt gives A back
    Assert.Equal( -4.0, u[1] * s[0] * vt[2] + u[3] * s[1] * vt[3], 9 );

    float[] fs = new float[2];
    // 'N' computes the values only, so u and vt get one-element arrays with leading dimension 1.
    Assert.Equal( 0, lapack.SVDFromGeneralDC( 'N', 2, 2, F( 3, 0, 0, -4 ), 2, F( fs ), F( new float[1] ), 1, F( new float[1] ), 1 ) );
    Near( new double[] { 4, 3 }, Dbl( fs ), 1e-5 );
    // The complex routine returns its singular values into a real block: diag(3, 4i) gives 4 and
    // 3.
    Assert.Equal( 0, lapack.SVDFromGeneralDC( 'N', 2, 2, Z( 3, 0, 0, Zc( 0, 4 ) ), 2, D( s ), Z( new DoubleComplex[1] ), 1, Z( new DoubleComplex[1] ), 1 ) );
    Near( new double[] { 4, 3 }, s );

    // (I, 2I): every generalized singular value is 1/2
    int k = 0, l = 0;
    double[] alpha = new double[2], beta = new double[2];
    Assert.Equal( 0, lapack.GeneralizedSVD( 'N', 'N', 'N', 2, 2, 2, new double[] { 1, 0, 0, 1 }, new double[] { 2, 0, 0, 2 }, 2, 2, 1, 1, 1,
      ref k, ref l, alpha, beta, new double[1], new double[1], new double[1] ) );
    Assert.Equal( 2, k + l );
    Near( new double[] { 0.5, 0.5 }, alpha.Zip( beta, ( x, y ) => x / y ).ToArray() );
  }

  [Fact]
  public void LeastSquares()
  {
    // y = 1 + 2x through (0,1) (1,3) (2,6): normal equations give 5/6 + 5/2 x
    var b = new double[] { 1, 3, 6 };
    // Column-major design matrix [1 0; 1 1; 1 2]. A'A = [3 3; 3 5] and A'b = [10 15], so 2 x1 = 5
    // and 3 x0 = 10 - 7.5. The solution overwrites the first two entries of b.
    Assert.Equal( 0, lapack.GeneralLinearLeastSq( 'N', 3, 2, 1, new double[] { 1, 1, 1, 0, 1, 2 }, 3, b, 3 ) );
    Near( new double[] { 5.0 / 6, 2.5 }, b.Take( 2 ).ToArray() );
  }

  [Fact]
  public void StructuredSolves()
  {
    // [2 1 0; 1 2 1; 0 1 2] x = [3 4 3] has x = [1 1 1]
    double[] dl = { 1, 1 }, d = { 2, 2, 2 }, du = { 1, 1 }, du2 = new double[1], b = { 3, 4, 3 };
    var ip = new int[3];
    // du2 receives the fill-in on the second superdiagonal and ip the pivots, both needed by the
    // solve, which overwrites b with x.
    Assert.Equal( 0, lapack.TriDiagLUFact( 3, D( dl ), D( d ), D( du ), D( du2 ), ip ) );
    Assert.Equal( 0, lapack.SolveTriDiagFromLUFact( 3, 1, D( dl ), D( d ), D( du ), D( du2 ), ip, D( b ), 3 ) );
    Near( new double[] { 1, 1, 1 }, b );

    double[] sd = { 2, 2, 2 }, se = { 1, 1 }, sb = { 3, 4, 3 };
    // The factorization overwrites sd and se, which are then passed as they are to the solve.
    Assert.Equal( 0, lapack.SymPDTriDiagFact( 3, D( sd ), D( se ) ) );
    Assert.Equal( 0, lapack.SolveSymPDTriDiagFromFact( 3, 1, D( sd ), D( se ), D( sb ), 3 ) );
    Near( new double[] { 1, 1, 1 }, sb );

    // band storage with kl = ku = 1 and room for the fill-in row (ldab = 4)
    double[] ab = { 0, 0, 2, 1, 0, 1, 2, 1, 0, 1, 2, 0 }, bb = { 3, 4, 3 };
    // Each column holds a fill row, the superdiagonal, the diagonal and the subdiagonal. Column 1
    // is 0, 0, 2, 1, with nothing above it, and column 3 is 0, 1, 2, 0.
    Assert.Equal( 0, lapack.BandedFact( 3, 3, 1, 1, D( ab ), 4, ip ) );
    Assert.Equal( 0, lapack.SolveFromBandFact( 'N', 3, 1, 1, 1, D( ab ), 4, ip, D( bb ), 3 ) );
    Near( new double[] { 1, 1, 1 }, bb );

    // SPD band (kd = 1, upper)
    double[] pb = { 0, 2, 1, 2, 1, 2 }, pbb = { 3, 4, 3 };
    // Upper band with kd = 1 and two rows per column: the superdiagonal (0 in column 1) above the
    // diagonal.
    Assert.Equal( 0, lapack.SymPDBandFact( 3, 1, D( pb ), 2 ) );
    Assert.Equal( 0, lapack.SolveFromSymPDBandFact( 3, 1, 1, D( pb ), 2, D( pbb ), 3 ) );
    Near( new double[] { 1, 1, 1 }, pbb );

    // packed SPD (upper)
    double[] ap = { 2, 1, 2, 0, 1, 2 }, pbs = { 3, 4, 3 };
    // Packed upper by columns: [2], [1 2], [0 1 2].
    Assert.Equal( 0, lapack.SymPDFact( 3, D( ap ) ) );
    Assert.Equal( 0, lapack.SolveSymPDFromFact( 3, 1, D( ap ), D( pbs ), 3 ) );
    Near( new double[] { 1, 1, 1 }, pbs );
    // not positive definite: the failing leading minor is reported
    Assert.Equal( 2, lapack.SymPDFact( 2, D( 1, 2, 1 ) ) );

    // packed upper triangular [1 2 4; 0 3 5; 0 0 6]
    double[] ut = { 1, 2, 3, 4, 5, 6 }, bu = { 7, 8, 6 };
    // ut packs the columns [1], [2 3] and [4 5 6], and the matrix times [1 1 1]' is [7 8 6].
    Assert.Equal( 0, lapack.SolvePackedUpperTriSystem( 3, 1, D( ut ), D( bu ), 3 ) );
    Near( new double[] { 1, 1, 1 }, bu );
    // The inverse overwrites ut in the same packing. The diagonal is 1, 1/3 and 1/6; (1,2) = -2/3,
    // (2,3) = -5/18 and (1,3) = (2*5 - 4*3)/18 = -1/9.
    Assert.Equal( 0, lapack.InverseOfPackedUpperTriSystem( 3, D( ut ) ) );
    Near( new double[] { 1, -2.0 / 3, 1.0 / 3, -1.0 / 9, -5.0 / 18, 1.0 / 6 }, ut );
    // 1-norm condition of diag(1, 4) = 4
    Assert.Equal( 0.25, lapack.ConditionNumOfPackedUpperTriMat( '1', 2, D( 1, 0, 4 ) ), 12 );
    // a zero on the diagonal is reported as singular
    Assert.Equal( 2, lapack.SolvePackedUpperTriSystem( 2, 1, D( 1, 2, 0 ), D( 1, 1 ), 2 ) );

    float[] fu = { 1, 2, 3, 4, 5, 6 }, fb = { 7, 8, 6 };
    // The float overload of the same solve.
    Assert.Equal( 0, lapack.SolvePackedUpperTriSystem( 3, 1, F( fu ), F( fb ), 3 ) );
    Near( new double[] { 1, 1, 1 }, Dbl( fb ), 1e-6 );
  }

  /// <summary>B = I, A = diag(1..n).</summary>
  class DiagonalShiftInvert : IArnoldiShiftInvertOperations
  {
    public int ProblemSize { get; set; }
    public double Sigma { get; set; }
    /// <summary>
    /// With B = I, y is a copy of x, written at y's offset into its data array.
    /// </summary>
    public void MatrixVectorProduct( DoubleVector x, DoubleVector y )
    {
      for ( int i = 0; i < ProblemSize; i++ ) y.Data[y.Offset + i] = x[i];
    }
    public void SolveShiftedSystem( DoubleVector x, DoubleVector y )
    {
      // Solves the shifted diagonal system: entry i is divided by (i + 1) - Sigma. No value in
      // 1..10 equals 6.6, so no divisor is zero.
      for ( int i = 0; i < ProblemSize; i++ ) y.Data[y.Offset + i] = x[i] / ( i + 1 - Sigma );
    }
  }

  [Fact]
  public void ArnoldiEigenvaluesNearAShift()
  {
    // Shift-invert turns each eigenvalue lambda into 1/(lambda - 6.6). That gives 2.5 for 7 and
    // -1.67 for 6, the two largest in magnitude, ahead of 0.71 for 8 and -0.63 for 5.
    var ops = new DiagonalShiftInvert { ProblemSize = 10, Sigma = 6.6 };
    // Asks for two eigenvalues, taken by largest magnitude of the inverted operator ('LM'), with
    // tolerance 1e-10 and eigenvectors requested.
    var r = new ArpackKernel().ShiftInvertModeGeneral( ops, 2, 1e-10, 0, 300, true, null, Encoding.ASCII.GetBytes( "LM" ) );
    Assert.Equal( 0, r.Info );
    // The two come back in no fixed order, so they are sorted.
    Near( new double[] { 6, 7 }, Enumerable.Range( 0, 2 ).Select( i => r.Eigenvalues[i] ).OrderBy( v => v ).ToArray(), 1e-8 );
    Assert.True( r.EigenvectorsComputed );
    // the eigenvector of 7 is +-e7
    int col = Math.Abs( r.Eigenvalues[0] - 7 ) < 1e-6 ? 0 : 1;
    Assert.Equal( 1.0, Math.Abs( r.Eigenvectors[6, col] ), 8 );

    // a starting vector shorter than the problem is refused
    Assert.Throws<InvalidArgumentException>( () => new ArpackKernel().ShiftInvertModeGeneral( ops, 2, 1e-10, 0, 300, false, null,
      Encoding.ASCII.GetBytes( "LM" ), new DoubleVector( 5 ) ) );
  }
}
