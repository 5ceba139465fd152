/*
 * Checks the vendor-only parts of the NMath kernel against small hand-worked cases, with every
 * expected number derived from A, IA and JA. The cases cover sparse level-one and level-two BLAS,
 * the PARDISO direct solver, trust-region least squares with its Jacobian, special functions,
 * in-place transposition, and the thread and buffer service calls. Near and its complex overload
 * come from KernelTests through the static using. Changing A, IA or JA means reworking every
 * number below.
 */
using System;
using System.Linq;
using CenterSpace.NMath.Analysis;
using CenterSpace.NMath.Core;
using CenterSpace.NMath.Kernel;
using Xunit;
using static KernelTests;

// The numeric kernel's vendor-only jobs: sparse BLAS, the sparse direct solver, trust region,
// special functions, in-place transposition and the service calls, through the kernel's classes.
// A = [1 0 2; 0 3 0; 4 0 5] in one-based CSR throughout.
public class KernelSparseTests
{
  /// <summary>
  /// Values row by row. IA holds the one-based position in A where each row starts, plus one past
  /// the end, so row 2 has 4 - 3 = 1 entry. JA holds the column of each value.
  /// </summary>
  static readonly double[] A = { 1, 2, 3, 4, 5 };
  static readonly int[] IA = { 1, 3, 4, 6 }, JA = { 1, 3, 2, 1, 3 };
  /// <summary>
  /// One level-two instance serves every test.
  /// </summary>
  static readonly LevelTwoSparseBlas L2 = new LevelTwoSparseBlas();


  [Fact]
  public void SparseVectorOps()
  {
    var l1 = new LevelOneSparseBlas();
    // y has six slots, which is room for the three scattered entries at offset 1.
    double[] x = { 1, 2, 3 }, y = { 0, 10, 10, 10, 10, 10 };
    int[] indx = { 0, 2, 4 };
    // indices count from the offset: y[1 + indx[i]]
    l1.axpyi( 3, 2.0, x, indx, y, 1 );
    // 2x lands on y[1], y[3] and y[5]: 10 + 2, 10 + 4 and 10 + 6.
    Near( new double[] { 0, 12, 10, 14, 10, 16 }, y );
    // doti reads y at the same offset: 1*12 + 2*14 + 3*16 = 88.
    Assert.Equal( 88.0, l1.doti( 3, x, indx, y, 1 ) );
    // The complex doti conjugates neither side: (1 + i)(1 - i) + 2 * i = 2 + 2i.
    Near( 2, 2, l1.doti( 2, new[] { new DoubleComplex( 1, 1 ), new DoubleComplex( 2, 0 ) }, new[] { 0, 1 },
      new[] { new DoubleComplex( 1, -1 ), new DoubleComplex( 0, 1 ) }, 0 ) );
    var fy = new float[] { 5, 6, 7 };
    var fx = new float[2];
    // gthrz copies fy[2] and fy[0] into fx, then zeroes those slots of fy, so only the 6 is left.
    l1.gthrz( 2, fy, 0, fx, new[] { 2, 0 } );
    Assert.Equal( new float[] { 7, 5 }, fx );
    Assert.Equal( new float[] { 0, 6, 0 }, fy );
    l1.scal( 2, 2f, fx, 1 );
    // After scaling, fx is {14, 10}, and sctr writes it back to slots 0 and 2.
    l1.sctr( 2, fx, new[] { 0, 2 }, fy );
    Assert.Equal( new float[] { 14, 6, 10 }, fy );
  }

  [Fact]
  public void CsrMatrixVectorProducts()
  {
    var y = new DoubleVector( 3 );
    // csrgemv takes the row pointers before the column indices. Transposed, it gives the column
    // sums of A: 1 + 4, 3 and 2 + 5.
    L2.csrgemv( 'T', 3, A, IA, JA, new DoubleVector( new DoubleDataBlock( new double[] { 1, 1, 1 }, 0 ), 3, 1 ), y );
    Near( new double[] { 5, 3, 7 }, y.Data );
    // general, zero-based: y = 2 A x + y
    var yy = new double[] { 1, 1, 1 };
    // csrmv takes the column indices before the row pointers. The 'C' in the descriptor marks
    // zero-based indices, which is why both arrays are shifted down by one. A x = [7, 6, 19], so 2
    // A x + 1 = [15, 13, 39].
    L2.csrmv( 'N', 3, 3, 2.0, "G  C".ToCharArray(), A, JA.Select( j => j - 1 ).ToArray(), IA.Select( i => i - 1 ).ToArray(),
      new double[] { 1, 2, 3 }, 0, 1.0, yy );
    Near( new double[] { 15, 13, 39 }, yy );
    // lower triangle of A with a unit diagonal: [1 0 0; 0 1 0; 4 0 1]
    L2.csrmv( 'N', 3, 3, 1.0, "TLUF".ToCharArray(), A, JA, IA, new double[] { 1, 2, 3 }, 0, 0.0, yy );
    // With beta 0 the earlier contents of yy are dropped: [1, 2, 4*1 + 3] = [1, 2, 7].
    Near( new double[] { 1, 2, 7 }, yy );
    // x read from its offset
    L2.csrmv( 'N', 3, 3, 1.0, "G  F".ToCharArray(), A, JA, IA, new double[] { 9, 1, 2, 3 }, 1, 0.0, yy );
    // Offset 1 skips the 9, so x is [1, 2, 3] and the product is A x again.
    Near( new double[] { 7, 6, 19 }, yy );
    // Hermitian [2 i; -i 3] from its upper triangle, conjugate-transposed: the same matrix
    var z = new DoubleComplex[2];
    // Only (1,1) = 2, (1,2) = i and (2,2) = 3 are stored. Times [1, 1], the full matrix gives [2 +
    // i, -i + 3].
    L2.csrmv( 'C', 2, 2, new DoubleComplex( 1, 0 ), "HUNF".ToCharArray(),
      new[] { new DoubleComplex( 2, 0 ), new DoubleComplex( 0, 1 ), new DoubleComplex( 3, 0 ) }, new[] { 1, 2, 2 }, new[] { 1, 3, 4 },
      new[] { new DoubleComplex( 1, 0 ), new DoubleComplex( 1, 0 ) }, 0, new DoubleComplex( 0, 0 ), z );
    Near( 2, 1, z[0] );
    Near( 3, -1, z[1] );
  }

  [Fact]
  public void CsrAdditionProductsAndConversion()
  {
    double[] c = new double[9], id = { 1, 1, 1 };
    int[] jc = new int[9], ic = new int[4], jid = { 1, 2, 3 }, iid = { 1, 2, 3, 4 };
    // A' + 2I, sorted by column
    Assert.Equal( 0, L2.csradd( 'T', 0, 0, 3, 3, A, JA, IA, 2.0, id, jid, iid, c, jc, ic, 9 ) );
    Assert.Equal( new[] { 1, 3, 4, 6 }, ic );
    Assert.Equal( new[] { 1, 3, 2, 1, 3 }, jc.Take( 5 ) );
    Near( new double[] { 3, 4, 5, 2, 7 }, c.Take( 5 ).ToArray() );
    // A * A: row pointers first, then the entries
    L2.csrmultcsr( 'N', 1, 0, 3, 3, 3, A, JA, IA, A, JA, IA, null, null, ic, 0 );
    Assert.Equal( new[] { 1, 3, 4, 6 }, ic );
    // Request 2 then fills c and jc using the ic left by the previous call.
    Assert.Equal( 0, L2.csrmultcsr( 'N', 2, 0, 3, 3, 3, A, JA, IA, A, JA, IA, c, jc, ic, 9 ) );
    Near( new double[] { 9, 12, 9, 24, 33 }, c.Take( 5 ).ToArray() );
    var d = new double[9];
    // csrmultd writes a dense column-major result with leading dimension 3, so the first three
    // values are column 1: 9, 0, 24.
    L2.csrmultd( 'N', 3, 3, 3, A, JA, IA, A, JA, IA, d, 3 );
    Near( new double[] { 9, 0, 24, 0, 9, 0, 12, 0, 33 }, d );
    // room for 2 entries: row 2 does not fit
    Assert.Equal( 2, L2.csradd( 'N', 0, 0, 3, 3, A, JA, IA, 0.0, A, JA, IA, c, jc, ic, 2 ) );
    // dense (row-major, zero-based) upper triangle to one-based CSR, then back to dense
    double[] acsr = new double[9], dense = { 1, 0, 2, 0, 3, 0, 4, 0, 5 };
    int[] aj = new int[9], ai = new int[4];
    // The upper triangle keeps 1, 2, 3 and 5, so the rows hold 2, 1 and 1 entries.
    Assert.Equal( 0, L2.ddnscsr( new[] { 0, 0, 1, 1, 9, 1 }, 3, 3, dense, 3, acsr, aj, ai ) );
    Assert.Equal( new[] { 1, 3, 4, 5 }, ai );
    Assert.Equal( new[] { 1, 3, 2, 3 }, aj.Take( 4 ) );
    // A first job entry of 1 runs the conversion back to dense. The 4 below the diagonal is not in
    // the CSR, so it comes back as 0.
    L2.ddnscsr( new[] { 1, 0, 1, 1, 9, 1 }, 3, 3, dense, 3, acsr, aj, ai );
    Near( new double[] { 1, 0, 2, 0, 3, 0, 0, 0, 5 }, dense );
    // Whole matrix with room for 2: dense now has four nonzeros, row 1 uses both slots, and row 2
    // is reported.
    Assert.Equal( 2, L2.ddnscsr( new[] { 0, 0, 1, 2, 2, 1 }, 3, 3, dense, 3, acsr, aj, ai ) );
  }

  [Fact]
  public void SparseDirectSolve()
  {
    var x = new double[6];
    // 11 is PARDISO's real unsymmetric matrix type; the 6 below is its complex symmetric one.
    var solver = new MklPardisoSolver( 0, 11 );
    // a single-precision solve first, on the same solver
    var fa = A.Select( v => (float)v ).ToArray();
    var fx = new float[3];
    // Factor and Solve are checked through their summed return. The right-hand side is A [1 1 1]',
    // so x is all ones within single-precision tolerance.
    Assert.Equal( 0, solver.Factor( 3, fa, IA, JA ) + solver.Solve( 3, fa, IA, JA, 1, new float[] { 3, 3, 9 }, fx ) );
    Near( new double[] { 1, 1, 1 }, fx.Select( v => (double)v ).ToArray(), 1e-6 );
    Assert.Equal( 0, solver.Factor( 3, A, IA, JA ) );
    // two right-hand sides: A [1 1 1]' and A [1 2 3]'
    Assert.Equal( 0, solver.Solve( 3, A, IA, JA, 2, new double[] { 3, 3, 9, 7, 6, 19 }, x ) );
    Near( new double[] { 1, 1, 1, 1, 2, 3 }, x );
    // complex symmetric [1 i; i 2] from its upper triangle
    var zx = new DoubleComplex[2];
    var za = new[] { new DoubleComplex( 1, 0 ), new DoubleComplex( 0, 1 ), new DoubleComplex( 2, 0 ) };
    var complexSymmetric = new MklPardisoSolver( 0, 6 );
    // Here Factor and Solve take row pointers before column indices. [1 i; i 2] [1 1]' = [1 + i, i
    // + 2].
    Assert.Equal( 0, complexSymmetric.Factor( 2, za, new[] { 1, 3, 4 }, new[] { 1, 2, 2 } ) );
    Assert.Equal( 0, complexSymmetric.Solve( 2, za, new[] { 1, 3, 4 }, new[] { 1, 2, 2 }, 1,
      new[] { new DoubleComplex( 1, 1 ), new DoubleComplex( 2, 1 ) }, zx ) );
    Near( 1, 0, zx[0] );
    Near( 1, 0, zx[1] );
    // a singular matrix [1 1; 1 1] is refused, and so is a solve before any factorization
    Assert.Equal( -4, new MklPardisoSolver( 0, 11 ).Factor( 2, new double[] { 1, 1, 1, 1 }, new[] { 1, 3, 5 }, new[] { 1, 2, 1, 2 } ) );
    Assert.Equal( -1, new MklPardisoSolver( 0, 11 ).Solve( 3, A, IA, JA, 1, new double[] { 3, 3, 9 }, x ) );
  }

  [Fact]
  public void TrustRegionLeastSquaresAndJacobian()
  {
    var tr = new TrustRegionKernel();
    var eps = Enumerable.Repeat( 1e-10, 6 ).ToArray();
    // Rosenbrock residuals; both vanish only at (1, 1).
    TrustRegionFunction rosenbrock = x => new[] { 10 * ( x[1] - x[0] * x[0] ), 1 - x[0] };
    int iterations = 0, stop = 0;
    double r0 = 0, r1 = 0;
    var xs = new double[] { -1.2, 1 };
    tr.Solve( 2, 2, rosenbrock, xs, 0, null, eps, 1000, 100, 0, ref iterations, ref stop, ref r0, ref r1 );
    Near( new double[] { 1, 1 }, xs, 1e-6 );
    // r0 is the residual norm at the start: at (-1.2, 1) the residuals are 10(1 - 1.44) = -4.4 and
    // 1 + 1.2 = 2.2.
    Assert.Equal( Math.Sqrt( 4.4 * 4.4 + 2.2 * 2.2 ), r0, 9 );
    // Only the range 1 to 6 of stop is checked, not which value is returned.
    Assert.True( r1 < 1e-8 && iterations > 0 && stop >= 1 && stop <= 6 );
    // the unknowns from an offset, the Jacobian taken there
    xs = new double[] { 9, -1.2, 1 };
    // The function gets the whole array and indexes from 1, and xs[0] = 9 is left unchanged.
    tr.Solve( 2, 2, x => new[] { 10 * ( x[2] - x[1] * x[1] ), 1 - x[1] }, xs, 1, null, eps, 1000, 100, 0, ref iterations, ref stop, ref r0, ref r1 );
    Near( new double[] { 9, 1, 1 }, xs, 1e-6 );
    // y = x0 + x1 t through (0,1) (1,3) (2,5) with x1 <= 1.5: x0 = 1.5
    xs = new double[] { 0, 0 };
    // The bounds are -10 below and 10 and 1.5 above. With x1 held at 1.5, the residuals are x0 -
    // 1, x0 - 1.5 and x0 - 2, whose squares sum least at their mean, 1.5.
    tr.SolveWithBoundaryContraints( 2, 3, x => new[] { x[0] - 1, x[0] + x[1] - 3, x[0] + 2 * x[1] - 5 }, xs,
      new double[] { -10, -10 }, new double[] { 10, 1.5 }, null, eps, 1000, 100, 0, ref iterations, ref stop, ref r0, ref r1 );
    Near( new double[] { 1.5, 1.5 }, xs, 1e-6 );
    var jac = new double[6];
    // jac is filled column by column, three residuals per unknown. At (1, 2), d/dx0 = [2 x0, x1,
    // 0] = [2, 2, 0] and d/dx1 = [0, x0, cos x1] = [0, 1, cos 2]. The step is 1e-8.
    tr.ComputeJacobian( 2, 3, x => new[] { x[0] * x[0], x[0] * x[1], Math.Sin( x[1] ) }, new double[] { 1, 2 }, ref jac, 1e-8 );
    Near( new double[] { 2, 2, 0, 0, 1, Math.Cos( 2 ) }, jac, 1e-7 );
    // fewer residuals than unknowns, and an empty box, are refused by the native init
    var e = Assert.Throws<Exception>( () => tr.Solve( 2, 1, x => new[] { x[0] }, new double[2], 0, null, eps, 10, 10, 0,
      ref iterations, ref stop, ref r0, ref r1 ) );
    // The message carries the native init's result code as it stands.
    Assert.Equal( "Error in dtrnlsp_init. Result = 1502.", e.Message );
    e = Assert.Throws<Exception>( () => tr.SolveWithBoundaryContraints( 1, 1, x => x, new double[1], new double[] { 1 },
      new double[] { 0 }, null, eps, 10, 10, 0, ref iterations, ref stop, ref r0, ref r1 ) );
    // Here the lower bound 1 lies above the upper bound 0.
    Assert.Equal( "Error in dtrnlspbc_init", e.Message );
  }

  [Fact]
  public void SpecialFunctionsMatchTables()
  {
    var sf = new SpecialFunctionsKernel();
    // the true gamma (libm's gamma() would be the log-gamma), zeta from zetac + 1
    Assert.Equal( 24.0, sf.Gamma( 5 ), 10 );
    Assert.Equal( Math.Sqrt( Math.PI ), sf.Gamma( 0.5 ), 12 );
    Assert.Equal( Math.PI * Math.PI / 6, sf.Zeta( 2 ), 12 );
    Assert.Equal( 3628800.0, sf.Factorial( 10 ) );
    // Li2(1/2) has the closed form pi^2/12 - (ln 2)^2/2, and Li3(1) is zeta(3).
    Assert.Equal( Math.PI * Math.PI / 12 - Math.Log( 2 ) * Math.Log( 2 ) / 2, sf.Polylog( 2, 0.5 ), 12 );
    Assert.Equal( 1.2020569031595943, sf.Polylog( 3, 1 ), 12 );
    // ellpk gets 1 - m: K(0) = pi/2; incbet gets (a, b, x): I_0.25(1, 2) = 1 - 0.75^2
    Assert.Equal( Math.PI / 2, sf.Ellpk( 0 ), 12 );
    // K at m = 0.5.
    Assert.Equal( 1.8540746773013719, sf.Ellpk( 0.5 ), 10 );
    Assert.Equal( 0.4375, sf.BetaIncomplete( 0.25, 1, 2 ), 12 );
    Assert.Equal( 1 - Math.Exp( -1 ), sf.GammaIncomplete( 1, 1 ), 12 );
    // Q(1, x) = e^-x, so the complemented inverse of e^-1 at a = 1 is 1.
    Assert.Equal( 1.0, sf.GammaInverseIncompleteComplemented( 1, Math.Exp( -1 ) ), 9 );
    Assert.Equal( 0.7651976865579666, sf.J0( 1 ), 12 );
    Assert.Equal( 0.4210244382407083, sf.K0( 1 ), 12 );
    // Order 1/2 has the closed form sqrt(2/(pi x)) sin x, at x = 1.
    Assert.Equal( Math.Sqrt( 2 / Math.PI ) * Math.Sin( 1 ), sf.Jv( 0.5, 1 ), 12 );
    // 1F1(a; a; x) = e^x, so (1, 1, 1) gives e.
    Assert.Equal( Math.E, sf.Hyperg( 1, 1, 1 ), 12 );
    Assert.Equal( 1.8951178163559368, sf.Ei( 1 ), 12 );
    double ai, aip, bi, bip, sn, cn, dn, phi;
    // Airy and Ellpj return 0 and hand back their values through out parameters.
    Assert.Equal( 0, sf.Airy( 0, out ai, out aip, out bi, out bip ) );
    Assert.Equal( 0.3550280538878172, ai, 12 );
    // With m = 0 the Jacobi functions reduce to sin and cos, and the amplitude equals u.
    Assert.Equal( 0, sf.Ellpj( 4, 0, out sn, out cn, out dn, out phi ) );
    Assert.Equal( Math.Sin( 4 ), sn, 12 );
    Assert.Equal( 4.0, phi, 12 ); // the amplitude goes past pi
    // -2 is a pole of gamma, and GammaLog is expected to give NaN there.
    Assert.True( double.IsNaN( sf.GammaLog( -2 ) ) );
  }

  [Fact]
  public void InPlaceTranspositionAndServiceCalls()
  {
    var blasLike = new BlasLikeFunctions();
    // Column-major data of [1 2 3; 4 5 6].
    var m = new FloatMatrix( 2, 3, new float[] { 1, 4, 2, 5, 3, 6 }, StorageType.ColumnMajor );
    blasLike.InPlaceTranspositionAndScaling( 2f, m, ConjugateTransposeOption.Transpose );
    // The 3 by 2 transpose times 2, stored column-major in the same block: columns [2 4 6] and [8
    // 10 12].
    Assert.Equal( new float[] { 2, 4, 6, 8, 10, 12 }, m.DataBlock.Data );
    var z = new DoubleComplexMatrix( 2, 1, new[] { new DoubleComplex( 1, 1 ), new DoubleComplex( 2, -1 ) }, StorageType.ColumnMajor );
    // Each entry becomes i times its conjugate: i(1 - i) = 1 + i and i(2 + i) = -1 + 2i.
    blasLike.InPlaceTranspositionAndScaling( new DoubleComplex( 0, 1 ), z, ConjugateTransposeOption.Conjugate );
    Near( 1, 1, z.DataBlock.Data[0] );
    Near( -1, 2, z.DataBlock.Data[1] );
    var blas = new DotNetBlas();
    blas.MklSetNumThreads( 2 );
    blas.MklSetCbwr( 1 );
    blas.MklFreeBuffers();
    // The service calls return nothing that is checked; only the pattern of the version string is
    // matched.
    Assert.Matches( @"^3\.\d+ Update \d+; Build nmath_native", blas.MKLGetVersion() );
  }
}
