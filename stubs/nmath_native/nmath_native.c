/*
 * Stand-in for the vendor native library "nmath_native_x86.dll" that the numeric kernel binds.
 * The standard BLAS/LAPACK entry points are mapped by dllmap straight to Debian's LAPACK/BLAS;
 * this library holds the entry points whose form Debian's BLAS does not have:
 *   - the complex dot products, bound by the kernel with the result pointer first
 *     (void cdotc_(FloatComplex *result, n, x, incx, y, incy)), while gfortran's BLAS returns
 *     the value in registers;
 *   - the index of the element of least magnitude (i?amin_), which reference BLAS lacks.
 * The functions are named nmath_* so that they never stand in for BLAS's own symbols inside
 * LAPACK; the dllmap points each kernel entry name at its nmath_* function.
 */
#include <math.h>

typedef struct { float re, im; } fcomplex;
typedef struct { double re, im; } dcomplex;

/* Start of a vector in BLAS terms: with a negative increment the last element comes first. */
#define START(n, inc) ((inc) < 0 ? (long)(1 - (n)) * (inc) : 0L)

#define COMPLEX_DOT(name, T, ACC, CONJ)                                            \
  void name(T *result, const int *n, const T *x, const int *incx,                  \
            const T *y, const int *incy)                                           \
  {                                                                                \
    ACC re = 0, im = 0;                                                            \
    long ix = START(*n, *incx), iy = START(*n, *incy);                             \
    for (int i = 0; i < *n; i++, ix += *incx, iy += *incy) {                       \
      ACC xr = x[ix].re, xi = CONJ x[ix].im, yr = y[iy].re, yi = y[iy].im;          \
      re += xr * yr - xi * yi;                                                     \
      im += xr * yi + xi * yr;                                                     \
    }                                                                              \
    result->re = re;                                                               \
    result->im = im;                                                               \
  }

COMPLEX_DOT(nmath_cdotu, fcomplex, float, +)
COMPLEX_DOT(nmath_cdotc, fcomplex, float, -)
COMPLEX_DOT(nmath_zdotu, dcomplex, double, +)
COMPLEX_DOT(nmath_zdotc, dcomplex, double, -)

/* One-based index of the first element of least |x| (|re|+|im| for complex), as i?amax_ does
 * for the largest; 0 when n < 1 or incx <= 0. */
#define IAMIN(name, T, ABS)                                                        \
  int name(const int *n, const T *x, const int *incx)                              \
  {                                                                                \
    if (*n < 1 || *incx <= 0) return 0;                                            \
    int best = 1;                                                                  \
    double min = ABS(x[0]);                                                        \
    for (int i = 1; i < *n; i++) {                                                 \
      double v = ABS(x[(long)i * *incx]);                                          \
      if (v < min) { min = v; best = i + 1; }                                      \
    }                                                                              \
    return best;                                                                   \
  }

#define RABS(v) fabs((double)(v))
#define CABS1(v) (fabs((double)(v).re) + fabs((double)(v).im))

IAMIN(nmath_isamin, float, RABS)
IAMIN(nmath_idamin, double, RABS)
IAMIN(nmath_icamin, fcomplex, CABS1)
IAMIN(nmath_izamin, dcomplex, CABS1)
