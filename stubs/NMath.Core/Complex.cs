// Stand-in for the numeric library's complex number types (Core), as the numeric kernel calls them.
// Both are blittable, sequential structs (real part first) because the kernel passes them to
// native BLAS/LAPACK by pointer.
using System;
using System.Runtime.InteropServices;

namespace CenterSpace.NMath.Core
{
  [Serializable]
  [StructLayout( LayoutKind.Sequential )]
  public struct FloatComplex
  {
    public float Real;
    public float Imag;

    public FloatComplex( float real, float imag ) { Real = real; Imag = imag; }
    public FloatComplex( double real, double imag ) { Real = (float)real; Imag = (float)imag; }

    public static implicit operator FloatComplex( float x ) { return new FloatComplex( x, 0f ); }
    public static explicit operator DoubleComplex( FloatComplex x ) { return new DoubleComplex( x.Real, x.Imag ); }
    public static explicit operator FloatComplex( DoubleComplex x ) { return new FloatComplex( (float)x.Real, (float)x.Imag ); }

    public static FloatComplex operator +( FloatComplex a, FloatComplex b ) { return new FloatComplex( a.Real + b.Real, a.Imag + b.Imag ); }
    public static FloatComplex operator -( FloatComplex a, FloatComplex b ) { return new FloatComplex( a.Real - b.Real, a.Imag - b.Imag ); }
    public static FloatComplex operator *( FloatComplex a, FloatComplex b )
    {
      return new FloatComplex( a.Real * b.Real - a.Imag * b.Imag, a.Real * b.Imag + a.Imag * b.Real );
    }
    /// <summary>
    /// Division here is only by a real scalar, whereas NMath's complex types also divide by a
    /// complex number.
    /// </summary>
    public static FloatComplex operator /( FloatComplex a, float b ) { return new FloatComplex( a.Real / b, a.Imag / b ); }

    public override string ToString() { return "(" + Real + "," + Imag + ")"; }
  }

  [Serializable]
  [StructLayout( LayoutKind.Sequential )]
  public struct DoubleComplex
  {
    public double Real;
    public double Imag;

    public DoubleComplex( double real, double imag ) { Real = real; Imag = imag; }

    public static implicit operator DoubleComplex( double x ) { return new DoubleComplex( x, 0.0 ); }
    public static implicit operator DoubleComplex( int x ) { return new DoubleComplex( x, 0.0 ); }

    public static DoubleComplex operator +( DoubleComplex a, DoubleComplex b ) { return new DoubleComplex( a.Real + b.Real, a.Imag + b.Imag ); }
    public static DoubleComplex operator -( DoubleComplex a, DoubleComplex b ) { return new DoubleComplex( a.Real - b.Real, a.Imag - b.Imag ); }
    public static DoubleComplex operator *( DoubleComplex a, DoubleComplex b )
    {
      return new DoubleComplex( a.Real * b.Real - a.Imag * b.Imag, a.Real * b.Imag + a.Imag * b.Real );
    }
    public static DoubleComplex operator /( DoubleComplex a, double b ) { return new DoubleComplex( a.Real / b, a.Imag / b ); }

    public override string ToString() { return "(" + Real + "," + Imag + ")"; }
  }
}
