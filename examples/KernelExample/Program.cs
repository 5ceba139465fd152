using System;
using CenterSpace.NMath.Core;
using CenterSpace.NMath.Kernel;

class Program
{
  static void Main()
  {
    var blas = new DotNetBlas();
    var x = new DoubleComplexDataBlock( new[] { new DoubleComplex( 1, 2 ), new DoubleComplex( 3, -1 ) }, 0 );
    Console.WriteLine( "zdotu " + blas.DotDoubleComplex( 2, x, 1, x, 1 ) );
    var d = new DoubleDataBlock( new double[] { 3, -7, 1 }, 0 );
    Console.WriteLine( "amin " + blas.amin( 3, d, 1 ) );
  }
}
