// Runs the numeric kernel's jobs on small matrices whose results can be checked by hand.
// Matrices are column-major arrays; each line prints what the kernel returned.
using System;
using System.Linq;
using System.Text;
using CenterSpace.NMath.Analysis;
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
    // Only doubles are rounded; other element types print as they are.
    return "[" + string.Join( " ", x.Take( n < 0 ? x.Length : n ).Select( v => v is double d ? Math.Round( d, 4 ).ToString() : v.ToString() ) ) + "]";
  }

  /// <summary>B = I, A = diag(1..n): (A - sigma*B) y = x is solved element by element.</summary>
  class DiagonalShiftInvert : IArnoldiShiftInvertOperations
  {
    public int ProblemSize { get; set; }
    public double Sigma { get; set; }
    public void MatrixVectorProduct( DoubleVector x, DoubleVector y )
    {
      // y is written through its backing array starting at its offset, one element per step.
      for ( int i = 0; i < ProblemSize; i++ ) y.Data[y.Offset + i] = x[i];
    }
    public void SolveShiftedSystem( DoubleVector x, DoubleVector y )
    {
      // Applies (A − Sigma I)^-1 with A = diag(1..n). Sigma must not equal any of 1..ProblemSize,
      // or this division yields an infinity.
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
    // The unconjugated product is (1+2i)^2 + (3−i)^2 = 5 − 2i; the conjugated one is 5 + 10 = 15.
    Console.WriteLine( "zdotu x.x = {0}, zdotc conj(x).x = {1}", blas.DotDoubleComplex( 2, zx, 1, zx, 1 ), blas.conjdot( 2, zx, 1, zx, 1 ) );
    var cx = C( new FloatComplex( 1f, 2f ), new FloatComplex( 3f, -1f ) );
    Console.WriteLine( "cdotu x.x = {0}, cdotc conj(x).x = {1}", blas.DotFloatComplex( 2, cx, 1, cx, 1 ), blas.conjdot( 2, cx, 1, cx, 1 ) );
    var w = D( 3, -7, 1, 5 );
    Console.WriteLine( "[3 -7 1 5]: nrm2 {0} asum {1} index of max |x| {2}, of min |x| {3}",
      blas.nrm2( 4, w.Data ), blas.asum( 4, w, 1 ), blas.amax( 4, w, 1 ), blas.amin( 4, w, 1 ) );
    var y = D( 1, 1, 1, 1 );
    // y becomes [2 3 4 5], then [4 6 8 10]. Swapping the two calls would give [3 4 5 6].
    blas.Add( 4, 1, v, 1, 4, y, 1, 4 );
    blas.Scale( 4, 2.0, y, 1 );
    Console.WriteLine( "2*([1 2 3 4] + 1) = {0}", S( y.Data ) );

    Console.WriteLine( "-- matrix products and norms; A = [1 2; 3 4], B = [5 6; 7 8]" );
    double[] a = { 1, 3, 2, 4 }, b = { 5, 7, 6, 8 };
    var c = new double[4];
    // A*B = [19 22; 43 50], column-major [19 43 22 50]. c is overwritten by the next call.
    blas.Product( 2, 2, 2, D( a ), 1, 2, D( b ), 1, 2, D( c ), 1, 2 );
    Console.WriteLine( "A*B = {0}", S( c ) );
    // A'*B = [26 30; 38 44].
    blas.TransposeProduct( 2, 2, 2, D( a ), 1, 2, D( b ), 1, 2, D( c ), 1, 2 );
    Console.WriteLine( "A'*B = {0}", S( c ) );
    var cm = new DoubleMatrix( 2, 2, new double[4], StorageType.ColumnMajor );
    // A*B' = [17 23; 39 53].
    blas.GeneralMatrixMultiply( 'N', 'T', 2, 2, 2, new DoubleMatrix( 2, 2, a, StorageType.ColumnMajor ),
      new DoubleMatrix( 2, 2, b, StorageType.ColumnMajor ), cm );
    Console.WriteLine( "A*B' (gemm) = {0}", S( cm.DataBlock.Data ) );
    var fc = new float[4];
    blas.Product( 2, 2, 2, F( 1, 3, 2, 4 ), 1, 2, F( 5, 7, 6, 8 ), 1, 2, F( fc ), 1, 2 );
    Console.WriteLine( "float A*B = {0}", S( fc ) );
    var zc = new DoubleComplex[1];
    // With x as a 2 x 1 matrix, |1+2i|^2 + |3−i|^2 = 15.
    blas.ConjTransposeProduct( 1, 1, 2, zx, 1, 2, zx, 1, 2, Z( zc ), 1, 1 );
    Console.WriteLine( "x^H x = {0}", zc[0] );
    // The column sums are 4 and 6, the row sums 3 and 7, and the Frobenius norm is sqrt(30) =
    // 5.4772.
    Console.WriteLine( "A: 1-norm {0}, inf-norm {1}, Frobenius {2}",
      blas.MatrixNorm( '1', 2, 2, 2, D( a ) ), blas.MatrixNorm( 'I', 2, 2, 2, D( a ) ), blas.FrobNorm( 2, 2, 2, D( a ) ) );

    Console.WriteLine( "-- LU, inverse, condition number; A = [4 3; 6 3]" );
    var lu = new double[] { 4, 6, 3, 3 };
    var ipvt = new int[2];
    // Partial pivoting takes 6 as the first pivot, so U = [6 3; 0 1] and the multiplier 4/6 is
    // stored below it: lu becomes [6 0.6667 3 1].
    int info = blas.LUFactorization( 2, 2, D( lu ), ipvt );
    Console.WriteLine( "LU info {0} pivots {1} factors {2}", info, S( ipvt ), S( lu ) );
    // This overwrites lu with A^-1 = [-0.5 0.5; 1 -0.6667], column-major [-0.5 1 0.5 -0.6667].
    // ipvt must come from the factorization just made.
    blas.LUInverse( 2, D( lu ), 2, ipvt );
    Console.WriteLine( "inverse {0}", S( lu ) );
    var flu = new float[] { 4, 6, 3, 3 };
    blas.LUFactorization( 2, 2, F( flu ), ipvt );
    // 10 is the 1-norm of A, max(4 + 6, 3 + 3). LUCond returns a reciprocal, so its inverse is
    // printed; with ||A^-1||_1 = 1.5 the condition number is 15.
    Console.WriteLine( "float 1-norm condition {0}", 1 / blas.LUCond( '1', 2, 10f, F( flu ), 2 ) );
    var zlu = new[] { new DoubleComplex( 4, 0 ), new DoubleComplex( 6, 0 ), new DoubleComplex( 3, 0 ), new DoubleComplex( 3, 0 ) };
    blas.LUFactorization( 2, 2, Z( zlu ), ipvt );
    Console.WriteLine( "complex 1-norm condition {0}", 1 / blas.LUCond( '1', 2, 10.0, Z( zlu ), 2 ) );

    Console.WriteLine( "-- eigenvalues; A = [0 1; -2 -3], S = [2 1; 1 2]" );
    double[] wr = new double[2], wi = new double[2], vl = new double[4], vr = new double[4];
    // λ^2 + 3λ + 2 = 0 gives −1 and −2, with zero imaginary parts. 'N' skips the left vectors.
    info = lapack.EigDecompNoPreCondition( 'N', 'V', 2, D( 0, -2, 1, -3 ), 2, D( wr ), D( wi ), D( vl ), 2, D( vr ), 2 );
    Console.WriteLine( "general: info {0} eigenvalues {1} + i{2}", info, S( wr ), S( wi ) );
    double[] ev = new double[2], z = new double[4];
    // With range 'A' the bounds passed as 0 are not used. The eigenvalues are 1 and 3.
    info = lapack.SymmetricPackedEigDecomp( 'V', 'A', 2, D( 2, 1, 2 ), 0, 0, 0, 0, 0, D( ev ), D( z ), 2, new int[2] );
    Console.WriteLine( "symmetric packed: info {0} eigenvalues {1}", info, S( ev ) );
    double[] t = { 0, -2, 1, -3 }, zs = new double[4];
    // t is overwritten with T. Both eigenvalues are real, so T is upper triangular with −1 and −2
    // at t[0] and t[3].
    info = lapack.SchurDecomp( 2, D( t ), 2, D( zs ), D( wr ), D( wi ) );
    Console.WriteLine( "Schur: info {0} T diagonal [{1} {2}] eigenvalues {3}", info, Math.Round( t[0], 4 ), Math.Round( t[3], 4 ), S( wr ) );

    Console.WriteLine( "-- QR; A = [3 1; 4 2]" );
    double[] qr = { 3, 4, 1, 2 }, tau = new double[2];
    info = lapack.QRDecomp( 2, 2, D( qr ), 2, D( tau ) );
    // |R11| = 5, the norm of the first column (3, 4), and |R11 R22| = |det A| = 2, so |R22| = 0.4.
    Console.WriteLine( "QR: info {0} R = [{1} {2}; 0 {3}]", info, qr[0], qr[2], Math.Round( qr[3], 4 ) );
    var qc = new double[] { 1, 0, 0, 1 };
    lapack.MultiplyByQFromQR( 'L', 'N', 2, 2, 2, D( qr ), 2, D( tau ), D( qc ), 2 );
    Console.WriteLine( "Q*I = {0}", S( qc ) );
    lapack.GetQFromQR( 2, 2, 2, D( qr ), 2, D( tau ) );
    Console.WriteLine( "Q = {0}", S( qr ) );
    double[] pq = { 3, 4, 1, 2 };
    var jpvt = new int[2];
    // Zero entries leave both columns free to move. The first column, of norm 5 against sqrt(5),
    // leads.
    info = lapack.QRDecompWithPivoting( 2, 2, D( pq ), 2, jpvt, D( tau ) );
    Console.WriteLine( "pivoted QR: info {0} pivots {1} R11 {2}", info, S( jpvt ), pq[0] );

    Console.WriteLine( "-- SVD; A = [3 0; 0 -4]" );
    double[] sv = new double[2], u = new double[4], vt = new double[4];
    // A fresh input array is passed on each call because it is overwritten. The singular values
    // come out descending, [4 3].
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
    // The design matrix is column-major, with a column of ones and a column of x. rhs has 3 rows
    // and is overwritten; its first 2 entries become the coefficients [1 2].
    info = lapack.GeneralLinearLeastSq( 'N', 3, 2, 1, new double[] { 1, 1, 1, 0, 1, 2 }, 3, rhs, 3 );
    Console.WriteLine( "info {0} coefficients {1}", info, S( rhs, 2 ) );

    Console.WriteLine( "-- structured solves, exact solution [1 1 1]" );
    double[] dl = { 1, 1 }, dd = { 2, 2, 2 }, du = { 1, 1 }, du2 = new double[1], bt = { 3, 4, 3 };
    var tp = new int[3];
    // du2 holds the n − 2 = 1 second-superdiagonal entry created by pivoting. The factorization
    // overwrites dl, dd and du, which the solve then reads.
    lapack.TriDiagLUFact( 3, D( dl ), D( dd ), D( du ), D( du2 ), tp );
    info = lapack.SolveTriDiagFromLUFact( 3, 1, D( dl ), D( dd ), D( du ), D( du2 ), tp, D( bt ), 3 );
    Console.WriteLine( "tridiagonal [2 1 0; 1 2 1; 0 1 2]: info {0} x {1}", info, S( bt ) );
    // Band storage with kl = ku = 1 needs 2 kl + ku + 1 = 4 rows per column: a top row left free
    // for fill-in from pivoting, then the superdiagonal, the diagonal and the subdiagonal.
    double[] ab = { 0, 0, 2, 1, 0, 1, 2, 1, 0, 1, 2, 0 }, bb = { 3, 4, 3 };
    var bp = new int[3];
    lapack.BandedFact( 3, 3, 1, 1, D( ab ), 4, bp );
    info = lapack.SolveFromBandFact( 'N', 3, 1, 1, 1, D( ab ), 4, bp, D( bb ), 3 );
    Console.WriteLine( "banded (kl = ku = 1), same matrix: info {0} x {1}", info, S( bb ) );
    // The array is the upper triangle packed by columns: a11; a12 a22; a13 a23 a33.
    double[] ap = { 2, 1, 2, 0, 1, 2 }, bs = { 3, 4, 3 };
    lapack.SymPDFact( 3, D( ap ) );
    info = lapack.SolveSymPDFromFact( 3, 1, D( ap ), D( bs ), 3 );
    Console.WriteLine( "packed SPD, same matrix: info {0} x {1}", info, S( bs ) );
    // bu = U*[1 1 1], so the solution is [1 1 1].
    double[] ut = { 1, 2, 3, 4, 5, 6 }, bu = { 7, 8, 6 };
    info = lapack.SolvePackedUpperTriSystem( 3, 1, D( ut ), D( bu ), 3 );
    Console.WriteLine( "packed upper triangular [1 2 4; 0 3 5; 0 0 6]: info {0} x {1}", info, S( bu ) );
    // This overwrites ut with the packed inverse [1 -0.6667 0.3333 -0.1111 -0.2778 0.1667], so it
    // must follow the solve.
    lapack.InverseOfPackedUpperTriSystem( 3, D( ut ) );
    Console.WriteLine( "its inverse (packed) {0}", S( ut ) );

    Console.WriteLine( "-- Arnoldi: the 2 eigenvalues of diag(1..10) nearest the shift 2.2" );
    // The operator returns (A − 2.2 I)^-1 x, whose eigenvalues are 1/(λ − 2.2). "LM" takes the two
    // largest in magnitude: −5 for λ = 2 and 1.25 for λ = 3, ahead of −0.83 for λ = 1. The
    // selector is passed as ASCII bytes.
    var arnoldi = new ArpackKernel().ShiftInvertModeGeneral( new DiagonalShiftInvert { ProblemSize = 10, Sigma = 2.2 },
      2, 1e-10, 0, 300, false, null, Encoding.ASCII.GetBytes( "LM" ) );
    Console.WriteLine( "info {0} eigenvalues {1}", arnoldi.Info,
      S( Enumerable.Range( 0, arnoldi.Eigenvalues.Length ).Select( i => arnoldi.Eigenvalues[i] ).ToArray() ) );
    SparseTrustRegionAndSpecialFunctions();

    VendorJobs.Run();
  }

  static void SparseTrustRegionAndSpecialFunctions()
  {
    Console.WriteLine( "-- sparse vectors: x = [1 2 3] at indices [0 2 4] of y = [10 10 10 10 10]" );
    var l1 = new LevelOneSparseBlas();
    double[] sx = { 1, 2, 3 }, sy = { 10, 10, 10, 10, 10 };
    int[] indx = { 0, 2, 4 };
    // Only y[0], y[2] and y[4] change, so y becomes [12 10 14 10 16] and x.y = 12 + 28 + 48 = 88.
    l1.axpyi( 3, 2.0, sx, indx, sy, 0 );
    Console.WriteLine( "y += 2x: {0}; x.y = {1}", S( sy ), l1.doti( 3, sx, indx, sy, 0 ) );
    var zd = l1.doti( 2, new[] { new DoubleComplex( 1, 1 ), new DoubleComplex( 2, 0 ) }, new[] { 0, 1 },
      new[] { new DoubleComplex( 1, -1 ), new DoubleComplex( 0, 1 ) }, 0 );
    Console.WriteLine( "complex [1+i 2].[1-i i] = {0}", zd );
    // x receives [12 14 16] and those positions of y become 0. The scatter then restores y, and
    // scaling gives x = [36 42 48].
    l1.gthrz( 3, sy, 0, sx, indx );
    Console.WriteLine( "gather and zero: x {0} y {1}", S( sx ), S( sy ) );
    l1.sctr( 3, sx, indx, sy );
    l1.scal( 3, 3.0, sx, 1 );
    Console.WriteLine( "scatter back: y {0}; 3x = {1}", S( sy ), S( sx ) );

    Console.WriteLine( "-- CSR (one-based): A = [1 0 2; 0 3 0; 4 0 5], I = identity" );
    var l2 = new LevelTwoSparseBlas();
    double[] a = { 1, 2, 3, 4, 5 }, id = { 1, 1, 1 };
    int[] ia = { 1, 3, 4, 6 }, ja = { 1, 3, 2, 1, 3 }, iid = { 1, 2, 3, 4 }, jid = { 1, 2, 3 };
    var gy = new DoubleVector( 3 );
    // A*[1 1 1] gives the row sums [3 3 9]; with 'T' below it gives the column sums [5 3 7].
    l2.csrgemv( 'N', 3, a, ia, ja, new DoubleVector( D( 1, 1, 1 ), 3, 1 ), gy );
    Console.WriteLine( "A*[1 1 1] = {0}", S( gy.Data ) );
    l2.csrgemv( 'T', 3, a, ia, ja, new DoubleVector( D( 1, 1, 1 ), 3, 1 ), gy );
    Console.WriteLine( "A'*[1 1 1] = {0}", S( gy.Data ) );
    var my = new double[3];
    // This call takes column indices before row pointers, the reverse of csrgemv. A*[1 2 3] = [7 6
    // 19], and with beta 0 my is overwritten.
    l2.csrmv( 'N', 3, 3, 1.0, "G  F".ToCharArray(), a, ja, ia, new double[] { 1, 2, 3 }, 0, 0.0, my );
    Console.Write( "csrmv A*[1 2 3] = {0}", S( my ) );
    // Only the upper triangle of [2 1; 1 3] is stored. The product [3 4] fills 2 of my's 3
    // entries.
    l2.csrmv( 'N', 2, 2, 1.0, "SUNF".ToCharArray(), new double[] { 2, 1, 3 }, new[] { 1, 2, 2 }, new[] { 1, 3, 4 },
      new double[] { 1, 1 }, 0, 0.0, my );
    Console.WriteLine( ", symmetric [2 1; 1 3] (upper stored) * [1 1] = {0}", S( my, 2 ) );
    double[] c = new double[9];
    int[] jc = new int[9], ic = new int[4];
    // A + 2I keeps A's pattern, with values [3 2 5 4 7]. With one-based row pointers, ic[3] − 1 is
    // the nonzero count.
    int info = l2.csradd( 'N', 0, 0, 3, 3, a, ja, ia, 2.0, id, jid, iid, c, jc, ic, 9 );
    Console.WriteLine( "A + 2I: info {0} values {1} columns {2} rows {3}", info, S( c, ic[3] - 1 ), S( jc, ic[3] - 1 ), S( ic ) );
    // The first request passes no value or column arrays and fills only the row pointers in ic;
    // the second fills c and jc. A*A = [9 0 12; 0 9 0; 24 0 33], so there are 5 nonzeros with
    // values [9 12 9 24 33].
    l2.csrmultcsr( 'N', 1, 0, 3, 3, 3, a, ja, ia, a, ja, ia, null, null, ic, 0 );
    info = l2.csrmultcsr( 'N', 2, 0, 3, 3, 3, a, ja, ia, a, ja, ia, c, jc, ic, 9 );
    Console.WriteLine( "A*A in two requests: {0} nonzeros, values {1} columns {2}", ic[3] - 1, S( c, ic[3] - 1 ), S( jc, ic[3] - 1 ) );
    l2.csrmultd( 'T', 3, 3, 3, a, ja, ia, id, jid, iid, c, 3 );
    Console.WriteLine( "A'*I dense (column-major) = {0}", S( c ) );
    double[] acsr = new double[9];
    int[] aj = new int[9], ai = new int[4];
    // The dense array is A in column-major order, so the CSR output can be compared with a, ja and
    // ia.
    info = l2.ddnscsr( new[] { 0, 1, 1, 2, 9, 1 }, 3, 3, new double[] { 1, 0, 4, 0, 3, 0, 2, 0, 5 }, 3, acsr, aj, ai );
    Console.WriteLine( "dense A to CSR: info {0} values {1} columns {2} rows {3}", info, S( acsr, 5 ), S( aj, 5 ), S( ai ) );

    Console.WriteLine( "-- sparse direct solve (pardiso_ on UMFPACK)" );
    var soln = new double[3];
    var nonsym = new MklPardisoSolver( 0, 11 );
    // A*[1 1 1] = [3 3 9], so x = [1 1 1]. This solver takes row pointers before column indices.
    info = nonsym.Factor( 3, a, ia, ja );
    info += nonsym.Solve( 3, a, ia, ja, 1, new double[] { 3, 3, 9 }, soln );
    Console.WriteLine( "A x = [3 3 9]: error {0} x {1}", info, S( soln ) );
    // The solver made there is unreachable once the method returns. Collecting and then waiting
    // for pending finalizers makes its release run, and print, before the next line rather than at
    // some later time on the finalizer thread.
    SolveSymmetricPositiveDefinite();
    GC.Collect();
    GC.WaitForPendingFinalizers();
    Console.WriteLine( "(the finalizer released the SPD factorization: the phase -1 line above)" );
    var fsoln = new float[3];
    var single = new MklPardisoSolver( 0, 11 );
    float[] fa = { 1, 2, 3, 4, 5 };
    info = single.Factor( 3, fa, ia, ja ) + single.Solve( 3, fa, ia, ja, 1, new float[] { 3, 3, 9 }, fsoln );
    Console.WriteLine( "single precision, A x = [3 3 9]: error {0} x {1}", info, S( fsoln ) );
    var herm = new[] { new DoubleComplex( 2, 0 ), new DoubleComplex( 0, 1 ), new DoubleComplex( 2, 0 ) };
    var zsoln = new DoubleComplex[2];
    var hermitian = new MklPardisoSolver( 0, 4 );
    // The upper triangle of [2 i; -i 2] is stored. Its product with [1 1] is [2+i 2-i], so x = [1
    // 1].
    info = hermitian.Factor( 2, herm, new[] { 1, 3, 4 }, new[] { 1, 2, 2 } );
    info += hermitian.Solve( 2, herm, new[] { 1, 3, 4 }, new[] { 1, 2, 2 }, 1,
      new[] { new DoubleComplex( 2, 1 ), new DoubleComplex( 2, -1 ) }, zsoln );
    Console.WriteLine( "Hermitian [2 i; -i 2] x = [2+i 2-i]: error {0} x {1}", info, S( zsoln ) );

    Console.WriteLine( "-- trust region: F(x) = [10(x1 - x0^2), 1 - x0] from [-1.2 1]" );
    var tr = new TrustRegionKernel();
    double[] eps = { 1e-10, 1e-10, 1e-10, 1e-10, 1e-10, 1e-10 };
    TrustRegionFunction rosenbrock = x => new[] { 10 * ( x[1] - x[0] * x[0] ), 1 - x[0] };
    int iterations = 0, stop = 0;
    double r0 = 0, r1 = 0;
    var xr = new double[] { -1.2, 1 };
    tr.Solve( 2, 2, rosenbrock, xr, 0, null, eps, 1000, 100, 0, ref iterations, ref stop, ref r0, ref r1 );
    Console.WriteLine( "minimum {0} after {1} iterations, stop criterion {2}, residual {3} -> {4}", S( xr ), iterations, stop,
      Math.Round( r0, 4 ), Math.Round( r1, 10 ) );
    // Solve left the minimum in xr; without this reset the bounded run would start at the
    // solution.
    xr = new double[] { -1.2, 1 };
    // x0 ≤ 0.5 excludes the minimum [1 1]. F0 vanishes on x1 = x0^2 and |F1| = 1 − x0 is smallest
    // at x0 = 0.5, so the best point is [0.5 0.25], with a nonzero residual. The Jacobian lambda
    // lists dF0/dx0, dF1/dx0, dF0/dx1, dF1/dx1.
    tr.SolveWithBoundaryContraints( 2, 2, rosenbrock, xr, new double[] { -2, -2 }, new double[] { 0.5, 2 },
      x => new[] { -20 * x[0], -1, 10, 0 }, eps, 1000, 100, 0, ref iterations, ref stop, ref r0, ref r1 );
    Console.WriteLine( "with x0 <= 0.5: {0}, residual {1}", S( xr ), Math.Round( r1, 6 ) );
    var jac = new double[4];
    // The exact Jacobian is [2 0; 2 1], column-major [2 2 0 1]. Differences with step 1e-6 give it
    // only approximately.
    tr.ComputeJacobian( 2, 2, x => new[] { x[0] * x[0], x[0] * x[1] }, new double[] { 1, 2 }, ref jac, 1e-6 );
    Console.WriteLine( "Jacobian of [x0^2, x0 x1] at [1 2] (column-major) = {0}", S( jac ) );

    Console.WriteLine( "-- special functions (table values in brackets)" );
    var sf = new SpecialFunctionsKernel();
    Console.WriteLine( "Gamma(5) {0} [24], Gamma(0.5) {1} [1.7725], GammaLog(10) {2} [12.8018], Factorial(10) {3} [3628800]",
      sf.Gamma( 5 ), R( sf.Gamma( 0.5 ) ), R( sf.GammaLog( 10 ) ), sf.Factorial( 10 ) );
    Console.WriteLine( "Zeta(2) {0} [1.6449], Polylog(2, 0.5) {1} [0.5822], Digamma(1) {2} [-0.5772], Beta(2, 3) {3} [0.0833]",
      R( sf.Zeta( 2 ) ), R( sf.Polylog( 2, 0.5 ) ), R( sf.Digamma( 1 ) ), R( sf.Beta( 2, 3 ) ) );
    Console.WriteLine( "GammaIncomplete(1, 1) {0} [0.6321], BetaIncomplete(0.5, 2, 2) {1} [0.5], Ellpk(0.5) {2} [1.8541], Ellpe(0.5) {3} [1.3506]",
      R( sf.GammaIncomplete( 1, 1 ) ), R( sf.BetaIncomplete( 0.5, 2, 2 ) ), R( sf.Ellpk( 0.5 ) ), R( sf.Ellpe( 0.5 ) ) );
    Console.WriteLine( "J0(1) {0} [0.7652], Y0(1) {1} [0.0883], Jn(2, 1) {2} [0.1149], I0(1) {3} [1.2661], K0(1) {4} [0.4210], Jv(0.5, 1) {5} [0.6714]",
      R( sf.J0( 1 ) ), R( sf.Y0( 1 ) ), R( sf.Jn( 2, 1 ) ), R( sf.I0( 1 ) ), R( sf.K0( 1 ) ), R( sf.Jv( 0.5, 1 ) ) );
    double airyAi, airyAip, airyBi, airyBip, sn, cn, dn, phi;
    sf.Airy( 0, out airyAi, out airyAip, out airyBi, out airyBip );
    // With m = 0, sn = sin u and phi = u.
    sf.Ellpj( 0.5, 0, out sn, out cn, out dn, out phi );
    Console.WriteLine( "Airy(0): Ai {0} [0.3550] Bi {1} [0.6149]; Ellpj(0.5, m = 0): sn {2} [sin 0.5 = 0.4794] phi {3} [0.5]; Ei(1) {4} [1.8951]; Hyp2f1(1, 1, 2, 0.5) {5} [2 ln 2 = 1.3863]",
      R( airyAi ), R( airyBi ), R( sn ), R( phi ), R( sf.Ei( 1 ) ), R( sf.Hyp2f1( 1, 1, 2, 0.5 ) ) );

    Console.WriteLine( "-- in-place transpose and scale; library service calls" );
    var blasLike = new BlasLikeFunctions();
    var m23 = new DoubleMatrix( 2, 3, new double[] { 1, 4, 2, 5, 3, 6 }, StorageType.ColumnMajor );
    // [1 4; 2 5; 3 6] in column-major order is [1 2 3 4 5 6], then doubled.
    blasLike.InPlaceTranspositionAndScaling( 2.0, m23, ConjugateTransposeOption.Transpose );
    Console.WriteLine( "2 * [1 2 3; 4 5 6]' (column-major) = {0}", S( m23.DataBlock.Data ) );
    var zm = new DoubleComplexMatrix( 1, 2, new[] { new DoubleComplex( 1, 1 ), new DoubleComplex( 2, -1 ) }, StorageType.ColumnMajor );
    // A 1 x 2 becomes 2 x 1 with the same element order, so only the conjugation shows.
    blasLike.InPlaceTranspositionAndScaling( new DoubleComplex( 1, 0 ), zm, ConjugateTransposeOption.ConjugateTranspose );
    Console.WriteLine( "[1+i 2-i]^H = {0}", S( zm.DataBlock.Data ) );
    var blas = new DotNetBlas();
    blas.MklSetNumThreads( 2 );
    blas.MklSetCbwr( 1 );
    blas.MklFreeBuffers();
    Console.WriteLine( "native library version: {0}", blas.MKLGetVersion() );
  }

  /// <summary>With message level 1 the solver prints each phase; the finalizer releases it.</summary>
  static void SolveSymmetricPositiveDefinite()
  {
    // The upper triangle in one-based CSR holds (1,1) (1,2) (2,2) (2,3) (3,3). The exact solution
    // is [1 2 3].
    double[] spd = { 4, 1, 4, 1, 4 }, soln = new double[3];
    int[] sia = { 1, 3, 5, 6 }, sja = { 1, 2, 2, 3, 3 };
    var symmetric = new MklPardisoSolver( 1, 2 );
    int info = symmetric.Factor( 3, spd, sia, sja );
    info += symmetric.Solve( 3, spd, sia, sja, 1, new double[] { 6, 12, 14 }, soln );
    Console.WriteLine( "SPD [4 1 0; 1 4 1; 0 1 4] (upper stored) x = [6 12 14]: error {0} x {1}", info, S( soln ) );
  }

  static double R( double v ) { return Math.Round( v, 4 ); }
}
