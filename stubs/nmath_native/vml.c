/*
 * Stand-in for the vendor library's element-wise vector functions (v?Div, v?Mul, v?Sub, v?Abs,
 * v?Cos, v?Exp, v?Ln, v?PackI, v?UnpackI, vddiv) as the numeric kernel's VectorMathFunctions and
 * DotNetBlas bind them: plain loops over C99 real and complex arithmetic and libm.
 * Prefixes: s float, d double, c float complex, z double complex (two reals, real part first).
 */
#include <complex.h>
#include <math.h>

#define BINARY(name, T, OP)                                                        \
  void name(int n, const T *a, const T *b, T *r)                                   \
  {                                                                                \
    for (int i = 0; i < n; i++) r[i] = a[i] OP b[i];                               \
  }
#define UNARY(name, T, R, F)                                                       \
  void name(int n, const T *a, R *r)                                               \
  {                                                                                \
    for (int i = 0; i < n; i++) r[i] = F(a[i]);                                    \
  }
#define ALL_TYPES(op, OP)                                                          \
  BINARY(vs##op, float, OP) BINARY(vd##op, double, OP)                             \
  BINARY(vc##op, float complex, OP) BINARY(vz##op, double complex, OP)
#define ALL_FUNCTIONS(op, fs, fd, fc, fz)                                          \
  UNARY(vs##op, float, float, fs) UNARY(vd##op, double, double, fd)                \
  UNARY(vc##op, float complex, float complex, fc)                                  \
  UNARY(vz##op, double complex, double complex, fz)

ALL_TYPES(Div, /)
ALL_TYPES(Mul, *)
ALL_TYPES(Sub, -)
ALL_FUNCTIONS(Cos, cosf, cos, ccosf, ccos)
ALL_FUNCTIONS(Exp, expf, exp, cexpf, cexp)
ALL_FUNCTIONS(Ln, logf, log, clogf, clog)
UNARY(vcAbs, float complex, float, cabsf)
UNARY(vzAbs, double complex, double, cabs)

/* Gather n elements a step of inc apart into a contiguous y, and scatter them back. */
#define PACK(name, T)                                                              \
  void name(int n, const T *a, int inc, T *y)                                      \
  {                                                                                \
    for (int i = 0; i < n; i++) y[i] = a[(long)i * inc];                           \
  }
#define UNPACK(name, T)                                                            \
  void name(int n, const T *a, T *y, int inc)                                      \
  {                                                                                \
    for (int i = 0; i < n; i++) y[(long)i * inc] = a[i];                           \
  }
PACK(vsPackI, float)
PACK(vdPackI, double)
UNPACK(vsUnpackI, float)
UNPACK(vdUnpackI, double)

/* Division with the length by pointer, as DotNetBlas binds it. */
void vddiv(const int *n, const double *a, const double *b, double *c) { vdDiv(*n, a, b, c); }
