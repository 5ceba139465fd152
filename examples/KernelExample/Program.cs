// Runs the numeric kernel's jobs on small matrices whose results can be checked by hand.
// Matrices are column-major arrays; each line prints what the kernel returned.
using System;
using System.Linq;
using System.Text;
using CenterSpace.NMath.Core;
using CenterSpace.NMath.Kernel;

class Program
{
  static DoubleDataBlock D( params double[] x ) { return new DoubleDataBlock( x, 0 ); }
  static FloatDataBlock F( params float[] x ) { return new FloatDataBlock( x, 0 ); }
  static DoubleComplexDataBlock Z( params DoubleComplex[] x ) { return new DoubleComplexDataBlock( x, 0 ); }
  static FloatComplexDataBlock C( params FloatComplex[] x ) { return new FloatComplexDataBlock( x, 0 ); }
  static string S<T>( T[] x, int n = -1 )
  {
    return "[" + string.Join( " ", x.Take( n < 0 ? x.Length : n ).Select( v => v is double d ? Math.Round( d, 4 ).ToString() : v.ToString() ) ) + "]";
  }

  /// <summary>B = I, A = diag(1..n): (A - sigma*B) y = x is solved element by element.</summary>
  class DiagonalShiftInvert : IArnoldiShiftInvertOperations
  {
    public int ProblemSize { get; set; }
    public double Sigma { get; set; }
    public void MatrixVectorProduct( DoubleVector x, DoubleVector y )
    {
      for ( int i = 0; i < ProblemSize; i++ ) y.Data[y.Offset + i] = x[i];
    }
    public void SolveShiftedSystem( DoubleVector x, DoubleVector y )
    {
      for ( int i = 0; i < ProblemSize; i++ ) y.Data[y.Offset + i] = x[i] / ( i + 1 - Sigma );
    }
  }

  static void Main()
  {
    var blas = new DotNetBlas();
    var lapack = new MatrixDotNetBlas();

    Console.WriteLine( "-- reductions and statistics of [1 2 3 4]" );
    var v = D( 1, 2, 3, 4 );
    Console.WriteLine( "double: sum {0} max at {1} min {2} product {3} variance {4}",
      blas.Sum( 4, v, 1 ), blas.MaxIndex( 4, v, 1 ), blas.MinValue( 4, v, 1 ), blas.Product( 4, v, 1 ), blas.Variance( 4, v, 1 ) );
    var fv = F( 1, 2, 3, 4 );
    Console.WriteLine( "float: sum {0} variance {1}", blas.Sum( 4, fv, 1 ), blas.Variance( 4, fv, 1 ) );
    var zv = Z( new DoubleComplex( 1, 1 ), new DoubleComplex( 3, -1 ) );
    Console.WriteLine( "complex: sum {0} product {1}", blas.Sum( 2, zv, 1 ), blas.Product( 2, zv, 1 ) );

    Console.WriteLine( "-- BLAS level 1" );
    Console.WriteLine( "ddot [1 2 3 4].[1 2 3 4] = {0}, sdot = {1}", blas.dot( 4, v, 1, v, 1 ), blas.dot( 4, fv, 1, fv, 1 ) );
    var zx = Z( new DoubleComplex( 1, 2 ), new DoubleComplex( 3, -1 ) );
    Console.WriteLine( "zdotu x.x = {0}, zdotc conj(x).x = {1}", blas.DotDoubleComplex( 2, zx, 1, zx, 1 ), blas.conjdot( 2, zx, 1, zx, 1 ) );
    var cx = C( new FloatComplex( 1f, 2f ), new FloatComplex( 3f, -1f ) );
    Console.WriteLine( "cdotu x.x = {0}, cdotc conj(x).x = {1}", blas.DotFloatComplex( 2, cx, 1, cx, 1 ), blas.conjdot( 2, cx, 1, cx, 1 ) );
    var w = D( 3, -7, 1, 5 );
    Console.WriteLine( "[3 -7 1 5]: nrm2 {0} asum {1} index of max |x| {2}, of min |x| {3}",
      blas.nrm2( 4, w.Data ), blas.asum( 4, w, 1 ), blas.amax( 4, w, 1 ), blas.amin( 4, w, 1 ) );
    var y = D( 1, 1, 1, 1 );
    blas.Add( 4, 1, v, 1, 4, y, 1, 4 );
    blas.Scale( 4, 2.0, y, 1 );
    Console.WriteLine( "2*([1 2 3 4] + 1) = {0}", S( y.Data ) );

    Console.WriteLine( "-- matrix products and norms; A = [1 2; 3 4], B = [5 6; 7 8]" );
    double[] a = { 1, 3, 2, 4 }, b = { 5, 7, 6, 8 };
    var c = new double[4];
    blas.Product( 2, 2, 2, D( a ), 1, 2, D( b ), 1, 2, D( c ), 1, 2 );
    Console.WriteLine( "A*B = {0}", S( c ) );
    blas.TransposeProduct( 2, 2, 2, D( a ), 1, 2, D( b ), 1, 2, D( c ), 1, 2 );
    Console.WriteLine( "A'*B = {0}", S( c ) );
    var cm = new DoubleMatrix( 2, 2, new double[4], StorageType.ColumnMajor );
    blas.GeneralMatrixMultiply( 'N', 'T', 2, 2, 2, new DoubleMatrix( 2, 2, a, StorageType.ColumnMajor ),
      new DoubleMatrix( 2, 2, b, StorageType.ColumnMajor ), cm );
    Console.WriteLine( "A*B' (gemm) = {0}", S( cm.DataBlock.Data ) );
    var fc = new float[4];
    blas.Product( 2, 2, 2, F( 1, 3, 2, 4 ), 1, 2, F( 5, 7, 6, 8 ), 1, 2, F( fc ), 1, 2 );
    Console.WriteLine( "float A*B = {0}", S( fc ) );
    var zc = new DoubleComplex[1];
    blas.ConjTransposeProduct( 1, 1, 2, zx, 1, 2, zx, 1, 2, Z( zc ), 1, 1 );
    Console.WriteLine( "x^H x = {0}", zc[0] );
    Console.WriteLine( "A: 1-norm {0}, inf-norm {1}, Frobenius {2}",
      blas.MatrixNorm( '1', 2, 2, 2, D( a ) ), blas.MatrixNorm( 'I', 2, 2, 2, D( a ) ), blas.FrobNorm( 2, 2, 2, D( a ) ) );

    Console.WriteLine( "-- LU, inverse, condition number; A = [4 3; 6 3]" );
    var lu = new double[] { 4, 6, 3, 3 };
    var ipvt = new int[2];
    int info = blas.LUFactorization( 2, 2, D( lu ), ipvt );
    Console.WriteLine( "LU info {0} pivots {1} factors {2}", info, S( ipvt ), S( lu ) );
    blas.LUInverse( 2, D( lu ), 2, ipvt );
    Console.WriteLine( "inverse {0}", S( lu ) );
    var flu = new float[] { 4, 6, 3, 3 };
    blas.LUFactorization( 2, 2, F( flu ), ipvt );
    Console.WriteLine( "float 1-norm condition {0}", 1 / blas.LUCond( '1', 2, 10f, F( flu ), 2 ) );
    var zlu = new[] { new DoubleComplex( 4, 0 ), new DoubleComplex( 6, 0 ), new DoubleComplex( 3, 0 ), new DoubleComplex( 3, 0 ) };
    blas.LUFactorization( 2, 2, Z( zlu ), ipvt );
    Console.WriteLine( "complex 1-norm condition {0}", 1 / blas.LUCond( '1', 2, 10.0, Z( zlu ), 2 ) );

    Console.WriteLine( "-- eigenvalues; A = [0 1; -2 -3], S = [2 1; 1 2]" );
    double[] wr = new double[2], wi = new double[2], vl = new double[4], vr = new double[4];
    info = lapack.EigDecompNoPreCondition( 'N', 'V', 2, D( 0, -2, 1, -3 ), 2, D( wr ), D( wi ), D( vl ), 2, D( vr ), 2 );
    Console.WriteLine( "general: info {0} eigenvalues {1} + i{2}", info, S( wr ), S( wi ) );
    double[] ev = new double[2], z = new double[4];
    info = lapack.SymmetricPackedEigDecomp( 'V', 'A', 2, D( 2, 1, 2 ), 0, 0, 0, 0, 0, D( ev ), D( z ), 2, new int[2] );
    Console.WriteLine( "symmetric packed: info {0} eigenvalues {1}", info, S( ev ) );
    double[] t = { 0, -2, 1, -3 }, zs = new double[4];
    info = lapack.SchurDecomp( 2, D( t ), 2, D( zs ), D( wr ), D( wi ) );
    Console.WriteLine( "Schur: info {0} T diagonal [{1} {2}] eigenvalues {3}", info, Math.Round( t[0], 4 ), Math.Round( t[3], 4 ), S( wr ) );

    Console.WriteLine( "-- QR; A = [3 1; 4 2]" );
    double[] qr = { 3, 4, 1, 2 }, tau = new double[2];
    info = lapack.QRDecomp( 2, 2, D( qr ), 2, D( tau ) );
    Console.WriteLine( "QR: info {0} R = [{1} {2}; 0 {3}]", info, qr[0], qr[2], Math.Round( qr[3], 4 ) );
    var qc = new double[] { 1, 0, 0, 1 };
    lapack.MultiplyByQFromQR( 'L', 'N', 2, 2, 2, D( qr ), 2, D( tau ), D( qc ), 2 );
    Console.WriteLine( "Q*I = {0}", S( qc ) );
    lapack.GetQFromQR( 2, 2, 2, D( qr ), 2, D( tau ) );
    Console.WriteLine( "Q = {0}", S( qr ) );
    double[] pq = { 3, 4, 1, 2 };
    var jpvt = new int[2];
    info = lapack.QRDecompWithPivoting( 2, 2, D( pq ), 2, jpvt, D( tau ) );
    Console.WriteLine( "pivoted QR: info {0} pivots {1} R11 {2}", info, S( jpvt ), pq[0] );

    Console.WriteLine( "-- SVD; A = [3 0; 0 -4]" );
    double[] sv = new double[2], u = new double[4], vt = new double[4];
    info = lapack.SVDFromGeneral( 'A', 'A', 2, 2, D( 3, 0, 0, -4 ), 2, D( sv ), D( u ), 2, D( vt ), 2 );
    Console.WriteLine( "gesvd: info {0} singular values {1}", info, S( sv ) );
    info = lapack.SVDFromGeneralDC( 'A', 2, 2, D( 3, 0, 0, -4 ), 2, D( sv ), D( u ), 2, D( vt ), 2 );
    Console.WriteLine( "gesdd: info {0} singular values {1}", info, S( sv ) );
    int k = 0, l = 0;
    double[] alpha = new double[2], beta = new double[2];
    info = lapack.GeneralizedSVD( 'N', 'N', 'N', 2, 2, 2, new double[] { 1, 0, 0, 1 }, new double[] { 2, 0, 0, 2 }, 2, 2, 1, 1, 1,
      ref k, ref l, alpha, beta, new double[1], new double[1], new double[1] );
    Console.WriteLine( "generalized SVD of (I, 2I): info {0} k {1} l {2} alpha/beta {3}", info, k, l,
      S( alpha.Zip( beta, ( p, q ) => p / q ).ToArray() ) );

    Console.WriteLine( "-- least squares: y = 1 + 2x through (0,1) (1,3) (2,5)" );
    var rhs = new double[] { 1, 3, 5 };
    info = lapack.GeneralLinearLeastSq( 'N', 3, 2, 1, new double[] { 1, 1, 1, 0, 1, 2 }, 3, rhs, 3 );
    Console.WriteLine( "info {0} coefficients {1}", info, S( rhs, 2 ) );

    Console.WriteLine( "-- structured solves, exact solution [1 1 1]" );
    double[] dl = { 1, 1 }, dd = { 2, 2, 2 }, du = { 1, 1 }, du2 = new double[1], bt = { 3, 4, 3 };
    var tp = new int[3];
    lapack.TriDiagLUFact( 3, D( dl ), D( dd ), D( du ), D( du2 ), tp );
    info = lapack.SolveTriDiagFromLUFact( 3, 1, D( dl ), D( dd ), D( du ), D( du2 ), tp, D( bt ), 3 );
    Console.WriteLine( "tridiagonal [2 1 0; 1 2 1; 0 1 2]: info {0} x {1}", info, S( bt ) );
    double[] ab = { 0, 0, 2, 1, 0, 1, 2, 1, 0, 1, 2, 0 }, bb = { 3, 4, 3 };
    var bp = new int[3];
    lapack.BandedFact( 3, 3, 1, 1, D( ab ), 4, bp );
    info = lapack.SolveFromBandFact( 'N', 3, 1, 1, 1, D( ab ), 4, bp, D( bb ), 3 );
    Console.WriteLine( "banded (kl = ku = 1), same matrix: info {0} x {1}", info, S( bb ) );
    double[] ap = { 2, 1, 2, 0, 1, 2 }, bs = { 3, 4, 3 };
    lapack.SymPDFact( 3, D( ap ) );
    info = lapack.SolveSymPDFromFact( 3, 1, D( ap ), D( bs ), 3 );
    Console.WriteLine( "packed SPD, same matrix: info {0} x {1}", info, S( bs ) );
    double[] ut = { 1, 2, 3, 4, 5, 6 }, bu = { 7, 8, 6 };
    info = lapack.SolvePackedUpperTriSystem( 3, 1, D( ut ), D( bu ), 3 );
    Console.WriteLine( "packed upper triangular [1 2 4; 0 3 5; 0 0 6]: info {0} x {1}", info, S( bu ) );
    lapack.InverseOfPackedUpperTriSystem( 3, D( ut ) );
    Console.WriteLine( "its inverse (packed) {0}", S( ut ) );

    Console.WriteLine( "-- Arnoldi: the 2 eigenvalues of diag(1..10) nearest the shift 2.2" );
    var arnoldi = new ArpackKernel().ShiftInvertModeGeneral( new DiagonalShiftInvert { ProblemSize = 10, Sigma = 2.2 },
      2, 1e-10, 0, 300, false, null, Encoding.ASCII.GetBytes( "LM" ) );
    Console.WriteLine( "info {0} eigenvalues {1}", arnoldi.Info,
      S( Enumerable.Range( 0, arnoldi.Eigenvalues.Length ).Select( i => arnoldi.Eigenvalues[i] ).ToArray() ) );

    VendorJobs.Run();
  }
}
